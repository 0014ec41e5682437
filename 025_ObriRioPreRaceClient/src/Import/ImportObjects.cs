/*
 * Holds the import options, the result tallies and an abstract base class that drives a team
 * import from a delimited file into the competition database. A caller gets a concrete importer
 * from CreateImporter and calls Start. Start stores the observer, settings, database and language
 * provider, builds the category and course lookup tables only if the subclass asks for them, and
 * then hands control to the subclass's Read. Line events reach OnLineReadEvent, which trims
 * content lines and passes them to ManageLineContent; on the finishing event the subclass
 * processes what it collected before the observer gets the report. The Report helpers add
 * localized messages to the shared ImportReport and raise its counters, while AddNewTeam applies
 * an optional cap on team count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Import
{

    /// <summary>
    /// Instances come only from CreateDefaultSettings because the constructor is private; callers
    /// then change the properties they need.
    /// </summary>
    public class ImportSettings
    {
        public string Delimiter { get; set; }
        public Encoding Encoding { get; set; }
        public bool FirstNameFirst { get; set; }
        /// <summary>
        /// Null or empty means every category is imported; otherwise HandleCategory accepts only
        /// the categories in this list.
        /// </summary>
        public List<Category> Categories { get; set; }

        public static ImportSettings CreateDefaultSettings()
        {
            // Categories is left null, so by default HandleCategory accepts every category.
            return new ImportSettings { Encoding = Encoding.Default, Delimiter = ",", FirstNameFirst = true};
        }

        private ImportSettings()
        {
        }
    }

    /// <summary>
    /// The counters are raised by the importer's Report helpers and by AddNewTeam as teams are
    /// added, skipped or rejected.
    /// </summary>
    public class ImportReport
    {
        public List<string> ReportLines { get; private set; }
        public int AddedTeams { get; set; }
        public int NotAddedTeams { get; set; }
        public int InvalidTeams { get; set; }
        public int ModifiedTeams { get; set; }

        public ImportReport()
        {
            ReportLines = new List<string>();
        }
    }

    public abstract class TeamImporter : ITeamImport
    {
        public enum ImportTypes { EPirilaFormat, ECoursesImporter, EETimingFormat }
        /// <summary>
        /// Zero means there is no cap on the number of teams.
        /// </summary>
        private const int DEMO_NOT_SET = 0;
        /// <summary>
        /// Set once the cap has been reached and reported; from then on AddNewTeam adds nothing.
        /// </summary>
        private const int DEMO_REPORTED = -1;

        protected ITeamImportObserver _observer;
        protected Dictionary<string, Category> _categoriesByName;
        protected Dictionary<int, Category> _categoriesById;
        protected Dictionary<string, Course> _coursesByName;
        private CompetitionDatabase _db;
        protected ImportSettings _settings;
        protected List<ImportTeamContainer> _teams;
        protected ILanguageProvider _language;
        protected ImportReport _report;
        private int _demoTeamCount;

        /// <summary>
        /// Its result becomes the return value of Start.
        /// </summary>
        protected abstract bool Read();
        protected abstract void ManageLineContent(string[] split, int lineNumber);
        /// <summary>
        /// The returned flag is handed to the observer as the cancel argument of Finished.
        /// </summary>
        protected abstract bool ProcessCollectedContent();
        protected abstract bool NeedCategories();
        protected abstract bool NeedCourses();

        protected TeamImporter()
        {
            _teams = new List<ImportTeamContainer>();
            _report = new ImportReport();
        }

        /// <summary>
        /// Returns null for any value outside the three enum members.
        /// </summary>
        public static ITeamImport CreateImporter(ImportTypes importerType)
        {
            switch(importerType)
            {
                case ImportTypes.EPirilaFormat:
                    return new TeamImporterPirila();
                case ImportTypes.ECoursesImporter:
                    return new TeamCoursesImporter();
                case ImportTypes.EETimingFormat:
                    return new TeamImporterETiming();
            }
            return null;
        }

        public bool Start(ITeamImportObserver observer, ImportSettings settings, CompetitionDatabase db, ILanguageProvider language, int demoTeamCount)
        {
            // The four references are required, while demoTeamCount may be any integer.
            if(observer == null || settings == null || db == null || language == null)
                throw new NullReferenceException("Start() parameters must not be null in TeamImporter");

            _observer = observer;
            _settings = settings;
            _db = db;
            _language = language;
            _demoTeamCount = demoTeamCount;
            // A negative cap is treated as 0, which means no cap.
            if(_demoTeamCount < 0)
                _demoTeamCount = 0;
            // The lookup tables are built before Read so that they are in place when line events
            // start arriving.
            PrepareCategories();
            PrepareCourses();
            return Read();
        }

        protected void PrepareCourses()
        {
            if (!NeedCourses())
                return;
            _coursesByName = new Dictionary<string, Course>();
            Course[] courses = _db.GetAllCourses();
            if (courses != null)
            {
                foreach (Course course in courses)
                {
                    // Dictionary.Add throws ArgumentException if two courses share a name.
                    _coursesByName.Add(course.Name, course);
                }
            }
        }

        protected void PrepareCategories()
        {
            if (!NeedCategories())
                return;
            _categoriesByName = new Dictionary<string, Category>();
            _categoriesById = new Dictionary<int, Category>();
            Category[] categories = _db.GetAllCategories();
            if(categories != null)
            {
                foreach(Category category in categories)
                {
                    // Names are keyed in lower case, so lookups must lowercase the name too; two
                    // names that differ only in case make Add throw.
                    _categoriesByName.Add(category.Name.ToLower(), category);
                    _categoriesById.Add(category.Id, category);
                }
            }
        }

        protected void OnLineReadEvent(object sender, LineEventArgs args)
        {
            switch(args.EventType)
            {
                case LineEventArgs.EventTypes.LineContent:
                    _observer.Step();
                    // The subclass always receives trimmed fields, through Trim below.
                    ManageLineContent(Trim(args.Split), args.LineNumber);
                    break;
                case LineEventArgs.EventTypes.EmptyLine:
                    _observer.Step();
                    // Empty lines still reach the subclass, with a null split, and still advance
                    // the progress count.
                    ManageLineContent(null, args.LineNumber);
                    break;
                case LineEventArgs.EventTypes.LineCount:
                    // Gives the observer the total step count before the per-line Step calls.
                    _observer.Steps(args.LineCount);
                    break;
                case LineEventArgs.EventTypes.Error:
                    _observer.Error(args.Exception);
                    break;
                case LineEventArgs.EventTypes.FinishedReading:
                    // Runs once all lines have been delivered, so the subclass can act on
                    // everything it collected.
                    bool cancel = ProcessCollectedContent();
                    _observer.Finished(_report, cancel);
                    break;
            }
        }

        /// <summary>
        /// Entries that are null or only whitespace are kept as they are and the rest are trimmed,
        /// so {" A ", "  ", null} becomes {"A", "  ", null}; a null array returns null.
        /// </summary>
        private string[] Trim(string[] split)
        {
            if (split == null)
                return null;
            List<string> trimmed = new List<string>();
            foreach (string s in split)
            {
                if (String.IsNullOrWhiteSpace(s))
                    trimmed.Add(s);
                else
                    trimmed.Add(s.Trim());
            }
            return trimmed.ToArray();
        }

        /// <summary>
        /// Holds one parsed team, its category and its people until the subclass writes it to the
        /// database.
        /// </summary>
        protected class ImportTeamContainer
        {
            public Category Category { get; private set; }
            public int LegCount { get; private set; }
            public Team Team { get; private set; }
            public List<Person> Legs { get; private set; }
            public int TeamLine { get; private set; }
            public int Leg { get; private set; } // used with single leg

            /// <summary>
            /// Returns null when Create rejects the club name or leg is negative; the one person
            /// goes straight into Legs.
            /// </summary>
            public static ImportTeamContainer CreateOneForEachLine(Category cat, string clubName, string compNo, string teamNo, int leg, Person person, int line)
            {
                ImportTeamContainer container = Create(cat, clubName, compNo, teamNo, line);
                if(container == null || leg < 0)
                    return null;
                
                container.Leg = leg;
                container.Legs.Add(person);
                return container;
            }

            /// <summary>
            /// cat and clubName must not be null. Club names longer than 50 characters are cut to
            /// 50, and an empty club name returns null. A compNo that does not parse becomes 0 and
            /// a teamNo that does not parse becomes 1, so "12a" and "" give CompNo 0 and TeamNo 1.
            /// </summary>
            public static ImportTeamContainer Create(Category cat, string clubName, string compNo, string teamNo, int line)
            {
                ImportTeamContainer container = new ImportTeamContainer();
                container.Team.CategoryId = cat.Id;
                if (clubName.Length > 50)
                    container.Team.ClubName = clubName.Substring(0, 50);
                else if (clubName.Length > 0)
                    container.Team.ClubName = clubName;
                else
                    return null;

                int tno;
                if (!int.TryParse(compNo, out tno))
                    tno = 0;
                int tmno;
                if (!int.TryParse(teamNo, out tmno))
                    tmno = 1;

                container.Team.CompNo = tno;
                container.Team.TeamNo = tmno;

                // The category's relay leg amount caps how many people AddLeg accepts.
                container.LegCount = cat.RelayLegAmount;
                container.Category = cat;
                container.TeamLine = line;
                return container;
            }

            /// <summary>
            /// Calls past LegCount are ignored, so with LegCount 3 the fourth call does nothing.
            /// Names longer than 50 characters are cut to 50, which changes the Person passed in.
            /// </summary>
            public void AddLeg(Person p)
            {
                if (Legs.Count < LegCount)
                {
                    if (p.Name.Length > 50)
                        p.Name = p.Name.Substring(0, 50);

                    Legs.Add(p);
                }
            }

            private ImportTeamContainer()
            {
                Team = new Team();
                Legs = new List<Person>();
            }
        }

        protected void ReportInvalidTeam(int line)
        {
            DoInvalidLineReport(GetString("IMPORT_INVALID_TEAM.Text"), line);
        }

        protected void ReportInvalidTeamCompNo(int line)
        {
            DoInvalidLineReport(GetString("INCORRECT_TEAM_NUMBER.Text"), line);
        }

        protected void ReportInvalidNumberOfCourses(int line)
        {
            DoInvalidLineReport(GetString("INCORRECT_COURSE_COUNT.Text"), line);
        }

        protected void ReportNoCourseSetNeeded(int line)
        {
            DoInvalidLineReport(GetString("INCORRECT_COURSE_COUNT2.Text"), line);
        }

        protected void ReportInvalidCourse(int line)
        {
            DoInvalidLineReport(GetString("INCORRECT_COURSE.Text"), line);
        }

        protected void ReportNotValidCategory(int line)
        {
            DoInvalidLineReport(GetString("CATEGORY_NOT_SELECTED.Text"), line);
        }

        /// <summary>
        /// The message gets the line, club name, team number and category name in that order, and
        /// the team counts as not added.
        /// </summary>
        protected void ReportTeamAlreadyExists(ImportTeamContainer container)
        {
            string File_AlreadyExisting = string.Format(GetString("IMPORT_TEAM_ALREADY_EXISTS.Text"),
            container.TeamLine, container.Team.ClubName, container.Team.TeamNo, container.Category.Name);

            _report.ReportLines.Add(File_AlreadyExisting);
            _report.NotAddedTeams++;
        }

        /// <summary>
        /// Counts the team as not added, like an existing team.
        /// </summary>
        protected void ReportInvalidNumberOfCompetitors(ImportTeamContainer container)
        {
            string File_AlreadyExisting = string.Format(GetString("IMPORT_WRONG_LEG_DATA.Text"), container.TeamLine);
            _report.ReportLines.Add(File_AlreadyExisting);
            _report.NotAddedTeams++;
        }

        protected void ReportCardAlreadyFound(ImportTeamContainer container, int leg)
        {
            ReportCardAlreadyFound(container.TeamLine, leg);
        }

        /// <summary>
        /// Adds a message only and leaves every counter unchanged, as do the name-not-set and
        /// line-error reports.
        /// </summary>
        protected void ReportCardAlreadyFound(int line, int leg)
        {
            string File_PersonAlreadyExisting = string.Format(GetString("IMPORT_CARD_ALREADY_FOUND.Text"), line, leg);
            _report.ReportLines.Add(File_PersonAlreadyExisting);
        }

        protected void ReportNameNotSet(ImportTeamContainer container, int leg)
        {
            ReportNameNotSet(container.TeamLine, leg);
        }

        protected void ReportNameNotSet(int lineNumber, int leg)
        {
            string localTemp = string.Format(GetString("IMPORT_NAME_NOT_SET.Text"), lineNumber, leg);
            _report.ReportLines.Add(localTemp);
        }

        protected void ReportLineError(int line)
        {
            string error = string.Format(GetString("UNKNOWN_ERROR.Text"), line);
            _report.ReportLines.Add(error);
        }

        private void ReportDemoLimit()
        {
            string limit = string.Format(GetString("DEMO_VERSION2.Text"), _demoTeamCount);
            _report.ReportLines.Add(limit);
        }

        /// <summary>
        /// Every ReportInvalid helper above goes through here, so each one adds a message carrying
        /// the line number and counts one invalid team.
        /// </summary>
        private void DoInvalidLineReport(string name, int line)
        {
            string Error_Team = string.Format(GetString(name), line);
            _report.ReportLines.Add(Error_Team);
            _report.InvalidTeams++;
        }

        private string GetString(string name)
        {
            return _language.GetString(name);
        }

        protected bool FindTeam(int categoryId, string clubName, int teamNo)
        {
            return _db.FindTeam(categoryId, clubName, teamNo);
        }

        /// <summary>
        /// When a cap is set, the database count is checked before each add. With a cap of 10 and
        /// 10 teams already stored, the limit is reported once and the cap is set to DEMO_REPORTED,
        /// so this call and every later call return false without querying. The team is counted in
        /// AddedTeams only when it is written.
        /// </summary>
        protected bool AddNewTeam(Team team, int legCount)
        {
            if(_demoTeamCount > 0)
            {
                int count = _db.GetTeamCount();
                if(count >= _demoTeamCount)
                {
                    ReportDemoLimit();
                    _demoTeamCount = DEMO_REPORTED;
                }
            }

            if (_demoTeamCount != DEMO_REPORTED)
            {
                _db.AddNewTeam(team, legCount);
                _report.AddedTeams++;
                return true;
            }
            return false;
        }

        protected List<Person> GetPersonsOfTeam(int teamId)
        {
            return _db.GetPersonsOfTeam(teamId);
        }

        protected void ModifyPerson(Person p)
        {
            _db.ModifyPerson(p, false);
        }

        protected void ModifyPersons(List<Person> persons)
        {
            _db.ModifyPersons(persons.ToArray());
        }

        protected Person[] GetPersonsWithCardNumber(int cardNo)
        {
            return _db.GetPersonsWithCardNumber(cardNo);
        }

        protected Team GetTeamWithTeamCompNo(int teamCompNo)
        {
            return _db.GetTeamWithTeamCompNo(teamCompNo);
        }

        /// <summary>
        /// List.Contains compares by Category's Equals, so the filter must hold matching instances.
        /// </summary>
        protected bool HandleCategory(Category cat)
        {
            if (_settings.Categories == null || _settings.Categories.Count < 1 || _settings.Categories.Contains(cat))
                return true;
            else
                return false;
        }
    }
}
