/*
 * Holds one category's competitors, or one subcategory's or one course's, sorted into five status
 * lists: did not start, did not finish, disqualified, ok and open. With them it keeps each
 * person's punch results, the course control codes, the online split points and the relay team
 * maps, and derives counts, positions, prize cut-offs, split rankings and multi-day totals for
 * printing. Read and ReadByCourse fill an instance from a CompetitionDatabase: they clear the
 * lists, load the courses, then load persons one status at a time with their results. Change calls
 * such as NewResult, NewSplitTime, ModifyPerson and RemovePerson then move or edit persons in
 * place and refresh TimeStamp. PrepareSplitTimes must run before the split getters, and
 * CombinobriRio must run before PrepareDayResults.
 */
using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using System.Windows.Forms;           
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.CalculationManager.Relay;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// Equality and the == and != operators compare only categoryId and subCategoryId, so two
    /// instances for the same category compare equal whatever their lists hold.
    /// </summary>
    [Serializable]
    public class CategoryPrints
    {
        #region IN/OUTPUT

        /// <summary>
        /// Keyed by person id; each value is that person's Results array as returned by the
        /// database. ReadResults, NewResult and AddRange fill it, and PrepareSplitTimes reads it to
        /// build split data.
        /// </summary>
        public Dictionary<int, Results[]> Results
        {
            get { return results; }
        }

        /// <summary>
        /// Outer key is the course id; inner key is the 1-based order of a control on that course
        /// as counted while reading. The number of outer keys decides HasMultipleCourses.
        /// </summary>
        public Dictionary<int, Dictionary<int, PunchData>> CourseCodes
        {
            get { return courseCodes; }
        }

        /// <summary>
        /// Stays -1 until a read finds the course or courses. Methods that handle split and control
        /// data fall back to it for persons whose own CourseId is below 1.
        /// </summary>
        public int CategoryCourseId
        {
            get { return categoryCourseId; }
            set { categoryCourseId = value; }
        }

        public double LateFee
        {
            get { return lateFee; }
        }

        public double Fee
        {
            get { return fee; }
        }

        public int CategoryGender
        {
            get { return categoryGender; }
        }

        public int Penalty
        {
            get { return penalty; }
        }

        public int TimingType
        {
            get { return timingType; }
        }

        public bool IsSubcategory
        {
            get { return isSubcategory; }
        }

        public int CategoryId
        {
            get { return categoryId; }
        }

        public int SubCategoryId
        {
            get { return subCategoryId; }
        }

        /// <summary>
        /// Returns the raw setting: positive is a fixed prize count, negative is a percentage and
        /// zero means no prizes. Prizes holds the count that CalculatePrizeAmount derives from it.
        /// </summary>
        public int PrizeSetting
        {
            get { return categoryPrizeAmount; }
        }

        /// <summary>
        /// True for any nonzero setting, so a negative percentage setting also counts as defined.
        /// </summary>
        public bool HasPrizesDefined
        {
            get
            {
                if (categoryPrizeAmount == 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Zero until CalculatePrizeAmount runs. A setting of zero or below -100 leaves the value
        /// from the previous calculation in place.
        /// </summary>
        public int Prizes
        {
            get { return prizes; }
        }

        /// <summary>
        /// A local time packed by SetTimeStamp into the decimal digits of year, month, day, hour,
        /// minute and second. Within that fixed-width format a later second gives a larger number,
        /// so callers can compare values to spot changes.
        /// </summary>
        public long TimeStamp
        {
            get { return timeStamp; }
        }

        public TimeSpan CategoryStartTime
        {
            get { return categoryStartTime; }
        }

        public DateTime CompetitionStartTime
        {
            get { return competitionStartTime; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns the length of the first course met while enumerating courseData, which is the
        /// only course in the single-course case. It returns 0 when courseData is empty, and also
        /// after CombinobriRio, which sets courseData to null.
        /// </summary>
        public double Length
        {
            get
            {
                if (courseData != null)
                {
                    if (courseData.Count > 0)
                    {
                        foreach (CourseData cd in courseData.Values)
                            return cd.Length;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Uses the same first-course rule and the same zero fallback as Length.
        /// </summary>
        public int Climb
        {
            get
            {
                if (courseData != null)
                {
                    if (courseData.Count > 0)
                    {
                        foreach (CourseData cd in courseData.Values)
                            return cd.Climb;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Counts DIDNOTCHECKIN persons held in the ok list. Reads set it, NewResult and
        /// RemovePerson adjust it by one, and AddRange raises it.
        /// </summary>
        public int DisqProposalCount
        {
            get { return disqProposalCount; }
        }

        public int DnfCount
        {
            get
            {
                if (didNotFinish == null)
                    return 0;
                return didNotFinish.Count;
            }
        }

        public int DisqualifiedCount
        {
            get
            {
                if (disqualified == null)
                    return 0;
                return disqualified.Count;
            }
        }

        public int DnsCount
        {
            get
            {
                if (didNotStart == null)
                    return 0;
                return didNotStart.Count;
            }
        }

        /// <summary>
        /// AddTemp moves the temp person from open into ok. The extra one keeps that person counted
        /// as open while they sit in ok, so TotalCount includes them in both OkCount and OpenCount.
        /// </summary>
        public int OpenCount
        {
            get
            {
                if (open == null)
                    return 0;
                int count = open.Count;
                if (tempPerson != null)
                    count++;
                return count;
            }
        }

        public int OkCount
        {
            get
            {
                if (ok == null)
                    return 0;
                return ok.Count;
            }
        }

        /// <summary>
        /// Every person with a settled status, DNS included; open persons are left out.
        /// </summary>
        public int FinishedCount
        {
            get
            {
                return this.DnfCount + this.DisqualifiedCount + this.DnsCount + this.OkCount;
            }
        }

        /// <summary>
        /// Only DNF, disqualified and ok persons count as started; DNS and open persons do not.
        /// </summary>
        public int StartedCount
        {
            get
            {
                return this.DnfCount + this.DisqualifiedCount + this.OkCount;
            }
        }

        /// <summary>
        /// The sum of every status count; through OpenCount it includes the temp person a second
        /// time while one is set.
        /// </summary>
        public int TotalCount
        {
            get { return this.DnfCount + this.DisqualifiedCount + this.DnsCount + this.OkCount + this.OpenCount; }
        }

        public List<Person> DidNotStart
        {
            get { return didNotStart; }
        }

        public List<Person> DidNotFinish
        {
            get { return didNotFinish; }
        }

        public List<Person> Disqualified
        {
            get { return disqualified; }
        }

        public List<Person> OK
        {
            get { return ok; }
        }

        public List<Person> Open
        {
            get { return open; }
        }

        /// <summary>
        /// Relay only. Maps a leg number to the persons of that leg. ReadRelayContent builds it
        /// from persons already present in the status lists.
        /// </summary>
        public Dictionary<int, List<Person>> PersonsByLeg { get; private set; }

        /// <summary>
        /// Relay only. Maps a person id to a team id; UpdatePersonClub, GetTeamName and GetPerson
        /// use it to find the team.
        /// </summary>
        public Dictionary<int, int> PersonsTeams { get; private set; }

        public List<Team> Teams { get; private set; }

        public bool IsRelay { get; private set; }

        /// <summary>
        /// ResolveCategorysDays fills it with each day number from 1 to the day count on which a
        /// category of the same name exists; a single-day competition gives just day 1.
        /// </summary>
        public List<int> CategoryDays { get; private set; } // For casesses when the category has competitors of several days

        #endregion IN/OUTPUT

        #region Internal_Variables

        private TimeSpan categoryStartTime;
        private DateTime competitionStartTime;
        private long timeStamp;
        private int prizes;
        private int categoryPrizeAmount;
        private bool isSubcategory;
        private int disqProposalCount;
        private int penalty;
        /// <summary>
        /// First start number of the subcategory, copied during Read and returned by
        /// GetStartNumber.
        /// </summary>
        private int startNumber;
        /// <summary>
        /// The person AddTemp moved from open to ok for provisional ranking. GetOpen and OpenCount
        /// still treat this person as open until RestoreTemp clears the field.
        /// </summary>
        private Person tempPerson;
        /// <summary>
        /// Keys run 1, 2, 3 and so on, in the order online controls are met across all loaded
        /// courses. The lookup loops walk them from 1 to Count.
        /// </summary>
        private Dictionary<int, SplitPoint> splitPoints;
        /// <summary>
        /// Newest event first, because AddNewResultEvent inserts at index 0; GetNewResults depends
        /// on that order.
        /// </summary>
        private List<NewResultEventWrapper> newResults;
        private int categoryGender;
        private double lateFee;
        private double fee;

        private List<Person> didNotStart;
        private List<Person> disqualified;
        private List<Person> didNotFinish;
        private List<Person> ok;
        private List<Person> open;
        /// <summary>
        /// Null until CombinobriRio runs. It then holds the ok persons lacking a complete multi-day
        /// result, and PrepareDayResults adds them back to ok.
        /// </summary>
        private List<Person> currentDayOkPersons;

        private Dictionary<int, Results[]> results;
        private Dictionary<int, Dictionary<int, PunchData>> courseCodes;
        private Dictionary<int, CourseData> courseData;
        /// <summary>
        /// Person id to control order to split data. It is null until PrepareSplitTimes builds it,
        /// so every split getter needs that call first.
        /// </summary>
        private Dictionary<int, Dictionary<int, PersonSplitTimeData>> personSplitData;

        private int categoryId = -1; // id of the category
        private int subCategoryId = -1; // id of the subcategory
        private int categoryCourseId = -1; // id of the course of the category

        /// <summary>
        /// Only Read updates it from the database. Every database call passes dayCount &gt; 1 as
        /// its multi-day flag.
        /// </summary>
        private int dayCount = 1;

        private string name = ""; // name of the category
        /// <summary>
        /// Used to format split times and to size the finish tolerance in PrepareSplitTimes.
        /// </summary>
        private DataAccessLayer.Competition.TimingAccuracy timingAccuracy = 
            DataAccessLayer.Competition.TimingAccuracy.MILLI; // timing accuracy // default value of the competition
        private int timingType = Category.TIMING_MODE_NORMAL;

        #endregion Internal_Variables

        #region Internal_Constructors

        /// <summary>
        /// Used only by Combine. It creates the lists but not results, courseCodes, courseData,
        /// splitPoints or newResults, which stay null on a combined instance.
        /// </summary>
        private CategoryPrints()
        {
            this.Construct();
        }

        /// <summary>
        /// Creates the prints of the specified category and subcategory.
        /// </summary>
        /// <param name="catId">Primary key of the category</param>
        /// <param name="subCatId"></param>
        public CategoryPrints(int catId, int subCatId)
        {
            // Read may overwrite subCatId with the only subcategory's id when the category has
            // just one.
            this.categoryId = catId;
            this.subCategoryId = subCatId;
            this.Construct();
            this.results = new Dictionary<int, Results[]>();
            this.courseCodes = new Dictionary<int, Dictionary<int, PunchData>>();
            this.courseData = new Dictionary<int, CourseData>();
            this.splitPoints = new Dictionary<int, SplitPoint>();
            this.newResults = new List<NewResultEventWrapper>();
        }

        /// <summary>
        /// Creates the status lists, relay maps and day list that both constructors need.
        /// </summary>
        private void Construct()
        {
            this.didNotStart = new List<Person>();
            this.disqualified = new List<Person>();
            this.didNotFinish = new List<Person>();
            this.ok = new List<Person>();
            this.open = new List<Person>();
            this.PersonsByLeg = new Dictionary<int, List<Person>>();
            this.PersonsTeams = new Dictionary<int, int>();
            this.Teams = new List<Team>();
            this.CategoryDays = new List<int>();
        }
        #endregion Internal_Constructors

        #region Public_Methods

        /// <summary>
        /// Here categoryId is used as a course primary key, so the print covers every person on
        /// that course across the categories that use it.
        /// </summary>
        public void ReadByCourse(CompetitionDatabase db)
        {
            try
            {
                // Clears the status lists and results only; course codes, course data and split
                // points are kept.
                this.ClearLists();

                Competition comp = db.GetCompetition();
                DateTime date = comp.CompetitionDate;
                TimeSpan time = comp.StartTime;
                // Combines the calendar date of CompetitionDate with the hours, minutes and
                // seconds of StartTime; any fraction of a second is dropped.
                this.competitionStartTime =
                    new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
                this.timingAccuracy = comp.GetTimingAccuracy();

                // Relay team data is read before any persons, so PersonsTeams and Teams exist when
                // ReadPersonsByCourse rewrites relay clubs. The persons are not loaded yet at this
                // point, so this call adds nobody to PersonsByLeg.
                if (comp.CompetitionType == (int)CompetitionTypes.RELAY)
                {
                    IsRelay = true;
                    ReadRelayContent(db, true);
                }
                else
                {
                    IsRelay = false;
                }

                // A null course skips the course data, but the person reads below still run.
                Course course = db.GetCourseByPrimaryKey(this.categoryId);
                if (course != null)
                {
                    try
                    {
                        this.name = course.Name;
                        this.categoryCourseId = course.Id;

                        Course cat = course;

                        Dictionary<int, PunchData> courseCodeD = new Dictionary<int, PunchData>();
                        // order is the 1-based position of a control in ControlPoints.Values and
                        // is the key used in SplitLengths, ControlpointInfos and the PunchData
                        // map. sPointIndex numbers only the online controls.
                        int sPointIndex = 1;
                        int order = 1;
                        Course.ControlpointInfo cInfo;
                        foreach (Controlpoint cp in cat.ControlPoints.Values)
                        {
                            double length = 0;
                            // A control without a split length keeps length 0, because the lookup
                            // failure is swallowed.
                            try
                            {
                                length = cat.SplitLengths[order];
                            }
                            catch { }

                            // If ControlpointInfos has no entry for this order, the control is
                            // left out of courseCodeD. The key sequence then has a gap, and later
                            // loops that walk 1..Count stop at it.
                            try
                            {
                                cInfo = cat.ControlpointInfos[order];
                                courseCodeD.Add(order,
                                    new PunchData(cp.Punchcodes, length, cp.Controlcode, Convert.ToBoolean(cInfo.IsMeaningful)));

                                // A positive IsOnlinepoint makes the control an online split
                                // point; ReadPersons and NewSplitTime later register persons at
                                // it.
                                if (cInfo.IsOnlinepoint > 0)
                                {
                                    this.splitPoints.Add(sPointIndex,
                                        new SplitPoint(cInfo.OnlinepointName, cat, sPointIndex));
                                    ++sPointIndex;
                                }
                            }
                            catch
                            {
                            }

                            ++order;
                        }
                        // Add throws if the course id is already present; the surrounding catch
                        // swallows that and the rest of this course setup.
                        this.courseCodes.Add(cat.Id,courseCodeD);
                        this.courseData.Add(cat.Id, new CourseData(cat));
                    }
                    catch
                    {
                    }
                }

                // Each status is loaded with its own pass; ReadPersonsByCourse filters the
                // current-day persons of every category on the course. Results are loaded for the
                // DNF, disqualified and ok lists, but not for DNS or open persons.
                this.ReadPersonsByCourse(didNotStart, Person.CHECKING_STATUS_DNS, db);
                this.ReadPersonsByCourse(didNotFinish, Person.CHECKING_STATUS_DNF, db);
                this.ReadResults(didNotFinish, db, Database.CurrentCompetitionDay);

                // DIDNOTCHECKIN persons go into the ok list together with OK persons;
                // disqProposalCount is what tells them apart.
                this.ReadPersonsByCourse(ok, Person.CHECKING_STATUS_DIDNOTCHECKIN, db);
                this.ReadResults(ok, db, Database.CurrentCompetitionDay);

                this.ReadPersonsByCourse(disqualified, Person.CHECKING_STATUS_DQ, db);
                this.ReadResults(disqualified, db, Database.CurrentCompetitionDay);

                this.ReadPersonsByCourse(ok, Person.CHECKING_STATUS_OK, db);
                this.ReadResults(ok, db, Database.CurrentCompetitionDay);

                this.ReadPersonsByCourse(open, Person.CHECKING_STATUS_OPEN, db);          
                
                // Clears the event list, so result events only cover changes made after this read.
                this.ReadNewResultsList();
            }
            catch(Exception e)
            {
                // Errors are traced and swallowed, so a failed read can leave the instance partly
                // filled.
                ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Query the database for comprehensive listing of all competitors who belong to one
        /// of the competition groups supplied in the parameter array. 
        /// The data will be grouped by competition status in the order OK, DNF, DNS, DIS and OPEN
        /// </summary>
        public void Read(CompetitionDatabase db)
        {
            // A null competition makes Read fetch it from the database; the day defaults to
            // Database.CurrentCompetitionDay.
            this.Read(db, null);
        }

        /// <summary>
        /// Query the database for comprehensive listing of all competitors who belong to one
        /// of the competition groups supplied in the parameter array. 
        /// The data will be grouped by competition status in the order OK, DNF, DNS, DIS and OPEN
        /// </summary>
        public void Read(CompetitionDatabase db, Competition comp)
        {
            // Uses the current competition day.
            this.Read(db, comp, Database.CurrentCompetitionDay);
        }/// <summary>
        /// Query the database for comprehensive listing of all competitors who belong to one
        /// of the competition groups supplied in the parameter array. 
        /// The data will be grouped by competition status in the order OK, DNF, DNS, DIS and OPEN
        /// </summary>
        public void Read(CompetitionDatabase db, Competition comp, Day competitionDay)
        {
            try
            {
                this.ClearLists();

                // If the category is missing the method returns with the lists already cleared, so
                // the print shows no competitors.
                Category cat = db.GetCategoryByPrimayKey(this.categoryId);
                if (cat == null)
                    return;

                this.categoryGender = cat.Gender;
                this.penalty = cat.Penalty;
                this.timingType = cat.TimingMode;
                this.lateFee = cat.LateFeeAmount;
                this.fee = cat.FeeAmount;
                // The day count is read before ResolveCategorysDays and before any person query,
                // because both depend on it.
                this.dayCount = db.GetDayCount();

                // Stamped before the persons load, so the stamp marks when the read began.
                this.SetTimeStamp();

                // With more than one subcategory the print covers just the subcategory keyed by
                // subCategoryId. Its name becomes "category-subcategory". A missing key throws,
                // which the outer catch traces.
                if (cat.SubCategories.Count > 1)
                {
                    this.isSubcategory = true;
                    this.name = cat.Name + "-" + cat.SubCategories[this.subCategoryId].Name;
                    this.categoryStartTime = cat.SubCategories[this.subCategoryId].FirstStartTime;
                    this.startNumber = cat.SubCategories[this.subCategoryId].StartNumber;
                }
                else
                {
                    this.isSubcategory = false;
                    // With a single subcategory, subCategoryId is replaced by that subcategory's
                    // id, whatever the constructor was given.
                    this.subCategoryId = cat.SubCategories.Values[0].Id;
                    this.categoryStartTime = cat.SubCategories.Values[0].FirstStartTime;
                    this.name = cat.Name;
                    this.startNumber = cat.SubCategories.Values[0].StartNumber;
                }

                // Must follow the name assignment above, because ResolveCategorysDays looks
                // categories up by this.Name.
                this.ResolveCategorysDays(db);

                // A competition passed in avoids a second database query.
                if (comp == null)
                {
                    comp = db.GetCompetition();
                }
                DateTime date = comp.CompetitionDate;
                TimeSpan time = comp.StartTime;
                this.competitionStartTime =
                    new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
                this.timingAccuracy = comp.GetTimingAccuracy();

                // With exactly one course, split point keys and the index passed to SplitPoint are
                // the same count. With several courses they differ; see the loop below.
                Course[] courses = db.GetCoursesOfSubcategory(this.subCategoryId);
                if (courses != null && courses.Length == 1)
                {
                    try
                    {
                        this.categoryCourseId = courses[0].Id;

                        Course cat2 = courses[0];

                        Dictionary<int, PunchData> courseCodeD = new Dictionary<int, PunchData>();
                        int sPointIndex = 1;
                        int order = 1;
                        // Same control walk as in ReadByCourse: a missing split length gives 0,
                        // and a missing ControlpointInfos entry drops the control from the map.
                        foreach (Controlpoint cp in cat2.ControlPoints.Values)
                        {
                            double length = 0;
                            try
                            {
                                length = cat2.SplitLengths[order];
                            }
                            catch { }

                            try
                            {                               
                            Course.ControlpointInfo cInfo = cat2.ControlpointInfos[order];
                            courseCodeD.Add(order,
                                new PunchData(cp.Punchcodes, length, cp.Controlcode, Convert.ToBoolean(cInfo.IsMeaningful)));

                                if (cInfo.IsOnlinepoint > 0)
                                {
                                    this.splitPoints.Add(sPointIndex,
                                        new SplitPoint(cInfo.OnlinepointName, cat2, sPointIndex));
                                    ++sPointIndex;
                                }
                            }
                            catch
                            {
                            }

                            ++order;
                        }
                        this.courseCodes.Add(cat2.Id, courseCodeD);
                        this.courseData.Add(cat2.Id, new CourseData(cat2));
                    }
                    catch
                    {
                    }
                }
                else if(courses != null)
                {
                    try
                    {
                        // sPointIndex runs across all courses so splitPoints keys stay unique.
                        // coursePointIndex restarts for each course and is what SplitPoint
                        // receives. Example: course A with two online controls and course B with
                        // one give keys 1, 2, 3 and per-course indices 1, 2, 1.
                        int sPointIndex = 1;
                        for(int n=0;n<courses.Length; ++n)
                        {
                            Course cat2 = courses[n];

                            Dictionary<int, PunchData> courseCodeD = new Dictionary<int, PunchData>();
                            int coursePointIndex = 1;
                            int order = 1;
                            foreach (Controlpoint cp in cat2.ControlPoints.Values)
                            {
                                double length = 0;
                                try
                                {
                                    length = cat2.SplitLengths[order];
                                }
                                catch { }

                                try
                                {
                            Course.ControlpointInfo cInfo = cat2.ControlpointInfos[order];
                            courseCodeD.Add(order,
                                new PunchData(cp.Punchcodes, length, cp.Controlcode, Convert.ToBoolean(cInfo.IsMeaningful)));

                                    if (cInfo.IsOnlinepoint > 0)
                                    {
                                        this.splitPoints.Add(sPointIndex,
                                            new SplitPoint(cInfo.OnlinepointName, cat2, coursePointIndex));
                                        ++sPointIndex;
                                        ++coursePointIndex;
                                    }
                                }
                                catch
                                {
                                }

                                ++order;
                            }
                            // An exception in any course stops the rest of the multi-course setup,
                            // because the catch wraps the whole loop.
                            this.courseCodes.Add(cat2.Id, courseCodeD);
                            this.courseData.Add(cat2.Id, new CourseData(cat2));
                        }
                    }
                    catch
                    {
                    }
                }

                // The subcategory form of the query has a fourth placeholder for SUBCATEGORYID.
                // Passing true tells ReadPersons to format four arguments: status, category id,
                // subcategory id and competition day. The other form takes three.
                if (cat.SubCategories.Count > 1)
                {
                    this.ReadPersons(didNotStart, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_DNS, db, (dayCount > 1), competitionDay);
                    this.ReadPersons(didNotFinish, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " + 
                        "WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_DNF, db, (dayCount > 1), competitionDay);
                    // Results are loaded after each list is filled, so they cover only the persons
                    // read so far.
                    this.ReadResults(didNotFinish, db, competitionDay);

                    this.ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_DIDNOTCHECKIN, db, (dayCount > 1), competitionDay);
                    this.ReadResults(ok, db, competitionDay);

                    this.ReadPersons(disqualified, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  " + 
                        "WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_DQ, db, (dayCount > 1), competitionDay);
                    this.ReadResults(disqualified, db, competitionDay);

                    this.ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_OK, db, (dayCount > 1), competitionDay);
                    this.ReadResults(ok, db, competitionDay);

                    this.ReadPersons(open, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID",
                        true, Person.CHECKING_STATUS_OPEN, db, (dayCount > 1), competitionDay);
                }
                else
                {
                    this.ReadPersons(didNotStart, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_DNS, db, (dayCount > 1), competitionDay);                 
                    this.ReadPersons(didNotFinish, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_DNF, db, (dayCount > 1), competitionDay);                    
                    this.ReadResults(didNotFinish, db, competitionDay);

                    this.ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_DIDNOTCHECKIN, db, (dayCount > 1), competitionDay);                   
                    this.ReadResults(ok, db, competitionDay);

                    this.ReadPersons(disqualified, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_DQ, db, (dayCount > 1), competitionDay);                  
                    this.ReadResults(disqualified, db, competitionDay);

                    this.ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_OK, db, (dayCount > 1), competitionDay);                   
                    this.ReadResults(ok, db, competitionDay);

                    this.ReadPersons(open, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID",
                        false, Person.CHECKING_STATUS_OPEN, db, (dayCount > 1), competitionDay);
                }

                // Stored after the persons are read; CalculatePrizeAmount uses it later.
                this.categoryPrizeAmount = cat.PrizeAmount;

                this.ReadNewResultsList();

                // Unlike ReadByCourse, relay content is read here after the persons, so
                // PersonsByLeg can be built from the filled lists. Clubs are not rewritten in this
                // path.
                if (comp.CompetitionType == (int)CompetitionTypes.RELAY)
                {
                    IsRelay = true;
                    ReadRelayContent(db, false);
                }
                else
                {
                    IsRelay = false;
                }
            }
            catch(Exception e)
            {
                ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Fills the SQL template with integer arguments, appends the fetched persons to the list,
        /// and then registers each person now in the list with the matching online split points.
        /// The multiDay flag goes through to the database call.
        /// </summary>
        private void ReadPersons(List<Person> persons, string sqlFormat, bool subCategory, int checkStatus, CompetitionDatabase db, bool multiDay, Day competitionDay)
        {
            Person[] fetchedPersons = null;
            if (subCategory)
            {
                string sql = string.Format(sqlFormat, checkStatus, categoryId, subCategoryId,
                    competitionDay.CompetitionDay);
                fetchedPersons = db.GetPersonsBySql(sql, multiDay);
            }
            else
            {
                string sql = string.Format(sqlFormat, checkStatus, categoryId, competitionDay.CompetitionDay);
                fetchedPersons = db.GetPersonsBySql(sql, multiDay);
            }

            if (fetchedPersons != null && fetchedPersons.Length > 0)
            {
                persons.AddRange(fetchedPersons);
                // Assigned from the number fetched by this call; each read runs the DIDNOTCHECKIN
                // query once.
                if (checkStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN)
                    disqProposalCount = fetchedPersons.Length;

                // Split registration runs only when online split points exist; each person's
                // online results are fetched for the given day.
                if (splitPoints != null)
                {
                    if (splitPoints.Count > 0)
                    {
                        foreach (Person p in persons)
                        {
                            PersonOnlineResult[] rlts = db.GetPersonOnlinobriRio(p.Id, competitionDay);
                            if (rlts != null)
                            {
                                if (rlts.Length > 0)
                                {
                                    // A person with a course is matched only to split points of
                                    // that course. For each split point, the first online result
                                    // whose order number equals the split point's order is added,
                                    // and the inner loop then breaks.
                                    if (p.CourseId > 0)
                                    {
                                        for (int index = 1; index <= this.splitPoints.Count; index++)
                                        {
                                            if (this.splitPoints.ContainsKey(index))
                                            {
                                                foreach (PersonOnlineResult r in rlts)
                                                {
                                                    if (r.OrderNumber == this.splitPoints[index].SplitPointOrder
                                                        && this.splitPoints[index].CourseId == p.CourseId)
                                                    {
                                                        this.splitPoints[index].AddPerson(
                                                            new OpenPerson(p, r.Result));
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // With no course on the person, split points are matched
                                        // on order number alone, so a multi-course print can match
                                        // points of any course.
                                        for (int n = 1; n <= this.splitPoints.Count; n++)
                                        {
                                            if (this.splitPoints.ContainsKey(n))
                                            {
                                                foreach (PersonOnlineResult r in rlts)
                                                {
                                                    if (r.OrderNumber == this.splitPoints[n].SplitPointOrder)
                                                    {
                                                        this.splitPoints[n].AddPerson(
                                                            new OpenPerson(p, r.Result));
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Treats categoryId as a course id. For each category on that course it fetches the
        /// current day's persons, then keeps those with the wanted status whose CourseId is unset
        /// (below 1) or equals this course. It runs once per status, so the categories are fetched
        /// again on each call.
        /// </summary>
        private void ReadPersonsByCourse(List<Person> list, int checkStatus, CompetitionDatabase db)
        {
            Category[] cats = db.GetCategoriesOfCourse(this.categoryId);
            if (cats != null)
            {
                if (cats.Length > 0)
                {
                    foreach (Category cat in cats)
                    {
                        Person[] currentDayPersons = db.GetPersonsOfCurrentDay(cat.Id, "", false, (dayCount > 1));
                        if (currentDayPersons != null)
                        {
                            if (currentDayPersons.Length > 0)
                            {
                                for (int n = 0; n < currentDayPersons.Length; ++n)
                                {
                                    Person p = currentDayPersons[n];

                                    if (p.CheckingStatus == checkStatus)
                                    {
                                        if (p.CourseId < 1 || p.CourseId == categoryId)
                                        {
                                            if (IsRelay)
                                            {
                                                // For relays, the person's club is replaced by the
                                                // team name before the person is added.
                                                UpdatePersonClub(p);
                                            }

                                            list.Add(p);
                                        }
                                    }                                    
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// A person's existing entry is replaced when the database returns an array; a null return
        /// leaves any earlier entry untouched.
        /// </summary>
        private void ReadResults(List<Person> persons, CompetitionDatabase db, Day competitionDay)
        {
            if (persons == null)
            {
                return;
            }
            foreach (Person p in persons)
            {
                Results[] results = db.GetResultsOfPerson(p.Id, competitionDay);
                if (results != null)
                {
                    if(this.results.ContainsKey(p.Id))
                        this.results[p.Id] = results;
                    else
                        this.results.Add(p.Id, results);
                }
            }
        }

        /// <summary>
        /// Uses a probe Person with only Id set, so the lookup depends on Person equality matching
        /// by Id. Lists are checked in the order open, ok, disqualified, DNF, DNS; only the first
        /// list holding the person loses them, and the stamp is refreshed only when something was
        /// removed.
        /// </summary>
        public void RemovePerson(int personId)
        {
            Person find = new Person(Database.CurrentCompetitionDay);
            find.Id = personId;
            if (this.open.Contains(find))
            {
                this.open.Remove(find);
                this.SetTimeStamp();
            }
            else if (this.ok.Contains(find))
            {
                Person p = ok[ok.IndexOf(find)];
                // Removing a DIDNOTCHECKIN person from ok also lowers the proposal count, which
                // keeps DisqProposalCount in step.
                if (p.CheckingStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN)
                    --this.disqProposalCount;
                this.ok.Remove(find);
                this.SetTimeStamp();
            }
            else if (this.disqualified.Contains(find))
            {
                this.disqualified.Remove(find);
                this.SetTimeStamp();
            }
            else if (this.didNotFinish.Contains(find))
            {
                this.didNotFinish.Remove(find);
                this.SetTimeStamp();
            }
            else if (this.didNotStart.Contains(find))
            {
                this.didNotStart.Remove(find);
                this.SetTimeStamp();
            }
        }
        
        /// <summary>
        /// categoryName is always this print's name, and courseName stays empty unless the person
        /// is added. A subcategory print accepts only its own subcategory; any other print accepts
        /// only persons whose SubCategoryId is 0 or below. Open is not checked for the person
        /// first.
        /// </summary>
        public bool AddNewOpenPerson(Person p, out string categoryName, out string courseName)
        {
            categoryName = this.name;
            courseName = "";
            
            if (this.categoryId == p.CategoryId)
            {
                if (this.isSubcategory)
                {
                    if (this.subCategoryId == p.SubCategoryId)
                    {
                        this.open.Add(p);
                        SetTimeStamp();
                        courseName = GetCourseOfPerson(p);
                        return true;
                    }
                }
                else if (p.SubCategoryId <= 0)
                {
                    this.open.Add(p);
                    SetTimeStamp();
                    courseName = GetCourseOfPerson(p);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Swaps each stored person for a fresh database copy at the same index. Every person stays
        /// in the list they were in, even if their status changed in the database; a null fetch
        /// keeps the old object.
        /// </summary>
        public void ModifyAllPersonsBasicData(CompetitionDatabase db)
        {
            try
            {
                if (this.ok.Count > 0)
                {
                    for (int n = 0; n < this.ok.Count; ++n)
                    {
                        Person p = this.ok[n];
                        Person updated = db.GetPersonByPrimaryKey(p.Id, (dayCount > 1));
                        if (updated != null)
                            ok[n] = updated;
                    }
                }
                if(this.disqualified.Count > 0)
                {
                    for (int n = 0; n < this.disqualified.Count; ++n)
                    {
                        Person p = this.disqualified[n];
                        Person updated = db.GetPersonByPrimaryKey(p.Id, (dayCount > 1));
                        if (updated != null)
                            disqualified[n] = updated;
                    }
                }
                if (this.didNotFinish.Count > 0)
                {
                    for (int n = 0; n < this.didNotFinish.Count; ++n)
                    {
                        Person p = this.didNotFinish[n];
                        Person updated = db.GetPersonByPrimaryKey(p.Id, (dayCount > 1));
                        if (updated != null)
                            didNotFinish[n] = updated;
                    }
                }
                if (this.didNotStart.Count > 0)
                {
                    for (int n = 0; n < this.didNotStart.Count; ++n)
                    {
                        Person p = this.didNotStart[n];
                        Person updated = db.GetPersonByPrimaryKey(p.Id, (dayCount > 1));
                        if (updated != null)
                            didNotStart[n] = updated;
                    }
                    
                }
                if (this.open.Count > 0)
                {
                    for (int n = 0; n < this.open.Count; ++n)
                    {
                        Person p = this.open[n];
                        Person updated = db.GetPersonByPrimaryKey(p.Id, (dayCount > 1));
                        if (updated != null)
                            open[n] = updated;
                    }
                }

                // Relays reread their team data so names and team maps follow the refreshed
                // persons.
                if(IsRelay)
                {
                    ReadRelayContent(db, false);
                }

                this.SetTimeStamp();
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
        }
        
        /// <summary>
        /// Searches disqualified, DNF, DNS, ok and open in that order and edits the stored object
        /// in place. Its status and list do not change. The parameter name hides the field, so only
        /// find.Name is set.
        /// </summary>
        public bool ModifyPerson(int personId, int cardNo, bool loanCard, int outside, int compNo, int license,
            string name, string club, TimeSpan startTime)
        {
            try
            {
                bool found = false;

                Person find = new Person(Database.CurrentCompetitionDay);
                find.Id = personId;
                if (this.disqualified.Contains(find))
                {
                    find = this.disqualified[this.disqualified.IndexOf(find)];
                    found = true;
                }
                else if (this.didNotFinish.Contains(find))
                {
                    find = this.didNotFinish[this.didNotFinish.IndexOf(find)];
                    found = true;
                }
                else if (this.didNotStart.Contains(find))
                {
                    find = this.didNotStart[this.didNotStart.IndexOf(find)];
                    found = true;
                }
                else if (this.ok.Contains(find))
                {
                    find = this.ok[this.ok.IndexOf(find)];
                    found = true;
                }
                else if (this.open.Contains(find))
                {
                    find = this.open[this.open.IndexOf(find)];
                    found = true;
                }

                if (found == true)
                {
                    find.CardNo = cardNo;
                    find.LoanCard = loanCard;
                    find.Outsider = outside;
                    find.CompNo = compNo;
                    find.License = license;
                    find.Name = name;
                    find.Club = club;
                    find.StartTime = startTime;
                    if (IsRelay)
                    {
                        this.NewRelayPersonModify(find);
                    }
                    this.SetTimeStamp();
                }
                // False only when no list holds the person; when an exception is traced, the
                // method returns true.
                return found;
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                return true;
            }
        }

        /// <summary>
        /// When the person is present, NewResult reloads them from the database and files them
        /// under their current status. courseName then comes from GetCourseOfPerson on the object
        /// found before that reload.
        /// </summary>
        public bool ModifyCourse(int personId, CompetitionDatabase db, out string newCourseName)
        {
            newCourseName = "";
            try
            {
                bool found = false;
                Person find = new Person(Database.CurrentCompetitionDay);
                find.Id = personId;
                if (this.disqualified.Contains(find))
                {
                    find = this.disqualified[this.disqualified.IndexOf(find)];
                    found = true;
                }
                else if (this.didNotFinish.Contains(find))
                {
                    find = this.didNotFinish[this.didNotFinish.IndexOf(find)];
                    found = true;
                }
                else if (this.didNotStart.Contains(find))
                {
                    find = this.didNotStart[this.didNotStart.IndexOf(find)];
                    found = true;
                }
                else if (this.ok.Contains(find))
                {
                    find = this.ok[this.ok.IndexOf(find)];
                    found = true;
                }
                else if (this.open.Contains(find))
                {
                    find = this.open[this.open.IndexOf(find)];
                    found = true;
                }

                if (!found)
                {
                    return false;
                }
                this.NewResult(personId, db);
                newCourseName = GetCourseOfPerson(find);
                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                return true;
            }            
        }
        
        /// <summary>
        /// The person is loaded from the database, not from the lists. A person with a course gets
        /// the first split point of that course whose order equals splitOrder. A person without a
        /// course uses splitOrder directly as the splitPoints key. Errors are swallowed.
        /// </summary>
        public void NewSplitTime(int personId, int splitOrder, int time, CompetitionDatabase db)
        {
            try
            {
                if (this.splitPoints != null)
                {
                    if (this.splitPoints.Count > 0)
                    {
                        Person p = db.GetPersonByPrimaryKey(personId, (dayCount > 1));
                        if (p != null)
                        {
                            if(p.CourseId>0)
                            {
                                for(int n=1;n<=this.splitPoints.Count;++n)
                                {
                                    if(this.splitPoints.ContainsKey(n))
                                    {
                                        if(this.splitPoints[n].CourseId == p.CourseId)
                                        {
                                            if(this.splitPoints[n].SplitPointOrder==splitOrder)
                                            {
                                                this.SetTimeStamp();
                                                this.splitPoints[n].AddPerson(new OpenPerson(p, time));
                                                break;
                                            }
                                        }                                        
                                    }
                                }
                            }
                            else if (splitPoints.ContainsKey(splitOrder))
                            {
                                this.splitPoints[splitOrder].AddPerson(new OpenPerson(p, time));
                                SetTimeStamp();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        
        public void NewResult(int personId, CompetitionDatabase db)
        {
            Person p;
            Results[] resultsArray;
            // Convenience form that drops the reloaded person and results.
            NewResult(personId, db, out p, out resultsArray);
        }
        /// <summary>
        /// Reloads the person and their results, removes the person from every status list, then
        /// adds them to the list matching their new status. Unlike the other lookups, all five
        /// lists are checked, so someone found in several lists ends up removed from all of them.
        /// </summary>
        public void NewResult(int personId, CompetitionDatabase db, out Person p, out Results[] reslts)
        {
            Person previous = null;
            p = null;
            reslts = null;
            try
            {
                p = db.GetPersonByPrimaryKey(personId, (dayCount > 1));
                if (p == null)
                {
                    return;
                }
                this.SetTimeStamp();

                // This call passes no competition day, unlike ReadResults, which is given one.
                reslts = db.GetResultsOfPerson(p.Id);
                if (reslts != null)
                {
                    if (this.results.ContainsKey(p.Id))
                        this.results[p.Id] = reslts;
                    else
                        this.results.Add(p.Id, reslts);
                }
                
                // previous ends up as the entry from the last list that held the person, checked
                // in the order disqualified, DNF, DNS, open, ok.
                if (this.disqualified.Contains(p))
                {
                    int index = this.disqualified.IndexOf(p);
                    previous = this.disqualified[index];
                    this.disqualified.Remove(p);
                }
                if (this.didNotFinish.Contains(p))
                {
                    int index = this.didNotFinish.IndexOf(p);
                    previous = this.didNotFinish[index];
                    this.didNotFinish.Remove(p);
                }
                if (this.didNotStart.Contains(p))
                {
                    int index = this.didNotStart.IndexOf(p);
                    previous = this.didNotStart[index];
                    this.didNotStart.Remove(p);
                }
                if (this.open.Contains(p))
                {
                    int index = this.open.IndexOf(p);
                    previous = this.open[index];
                    this.open.Remove(p);
                }
                if (this.ok.Contains(p))
                {
                    int index = this.ok.IndexOf(p);
                    previous = this.ok[index];
                    // The proposal count drops here and rises again below if the person is still
                    // DIDNOTCHECKIN, so the net change is zero in that case.
                    if (this.ok[index].CheckingStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN)
                        --this.disqProposalCount;
                    this.ok.Remove(p);
                }

                // A status outside these six leaves the person out of every list after the
                // removals above.
                switch (p.CheckingStatus)
                {
                    case Person.CHECKING_STATUS_DQ:
                        this.disqualified.Add(p);
                        break;
                    case Person.CHECKING_STATUS_DIDNOTCHECKIN:
                        this.ok.Add(p);
                        ++this.disqProposalCount;
                        break;
                    case Person.CHECKING_STATUS_DNF:
                        this.didNotFinish.Add(p);
                        break;
                    case Person.CHECKING_STATUS_DNS:
                        this.didNotStart.Add(p);
                        break;
                    case Person.CHECKING_STATUS_OK:
                        this.ok.Add(p);
                        break;
                    case Person.CHECKING_STATUS_OPEN:
                        this.open.Add(p);
                        break;
                }

                // An event is recorded only for a person already in this print whose result time
                // or status changed; a person added for the first time gets no event.
                if (previous != null && (previous.ResultTime != p.ResultTime || previous.CheckingStatus != p.CheckingStatus))
                    this.AddNewResultEvent(p);

                // For relays, the person moves to the end of their leg list; see NewRelayResult.
                if (IsRelay)
                {
                    this.NewRelayResult(p);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
        }

        public void NewStartTime(int personId, TimeSpan newStartTime)
        {
            // Lists are searched in the order ok, DNF, disqualified, open, DNS. The first match is
            // updated in place and the method returns, so later lists are not searched.
            List<Person>[] lists = { this.ok, this.didNotFinish, this.disqualified, this.open, this.didNotStart };
            foreach (List<Person> list in lists)
            {
                foreach (Person p in list)
                {
                    if (p.Id == personId)
                    {
                        p.StartTime = newStartTime;
                        this.SetTimeStamp();
                        return;
                    }
                }
            }
        }

        public void NewTeamResult(int teamId, int result, int checkingStatus)
        {
            // The probe Team has only Id set, so IndexOf depends on Team equality matching by Id.
            // The stamp changes only when the team is found.
            Team team = new Team();
            team.Id = teamId;
            int index = Teams.IndexOf(team);
            if (index >= 0)
            {
                team = Teams[index];
                team.ResultTime = result;
                team.CheckingStatus = checkingStatus;
                this.SetTimeStamp();
            }
        }
        
        /// <summary>
        /// Edits club name, competition number and team number in place. The stamp is refreshed
        /// even when the team is not found.
        /// </summary>
        public bool ModifyTeam(int teamId, string clubName, int teamNo, int compNo, string country)
        {
            try
            {
                bool found = false;

                Team find = new Team();
                find.Id = teamId;
                int index = this.Teams.IndexOf(find);
                if (index >= 0)
                {
                    found = true;
                    find = this.Teams[index];
                    find.ClubName = clubName;
                    find.CompNo = compNo;
                    find.TeamNo = teamNo;                    
                }
                this.SetTimeStamp();
                return found;
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                return true;
            }
        }

        /// <summary>
        /// Returns true if this category has competitors from previous competition days
        /// and thus results can be combined.
        /// </summary>
        /// <param name="currentDay"></param>
        /// <returns></returns>
        public bool ResultsCanBeCombined(int currentDay)
        {
            // Example: with CategoryDays {1, 3}, day 3 returns true because day 1 is earlier. Day
            // 2 returns false because 2 is not in the list. A category held on one day only always
            // returns false.
            if (currentDay > 1 && CategoryDays.Count > 1 && CategoryDays.Contains(currentDay))
            {
                foreach (int day in CategoryDays)
                {
                    if (day < currentDay)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With several courses it returns the person's own course controls, and null when the
        /// person has no course or the course is unknown (the lookup exception is caught).
        /// Otherwise it returns the values of the first course map.
        /// </summary>
        public PunchData[] GetPunchData(Person p)
        {
            try
            {
                if (this.HasMultipleCourses())
                {
                    if (p.CourseId <= 0)
                        return null;
                    Dictionary<int, PunchData> m = this.courseCodes[p.CourseId];
                    PunchData[] pd = new PunchData[m.Count];
                    m.Values.CopyTo(pd, 0);
                    return pd;
                }
                foreach (Dictionary<int, PunchData> m in this.courseCodes.Values)
                {
                    PunchData[] pd = new PunchData[m.Count];
                    m.Values.CopyTo(pd, 0);
                    return pd;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the same name as Read, straight from the database, without changing any state.
        /// </summary>
        public string GetName(CompetitionDatabase db)
        {
            Category cat = db.GetCategoryByPrimayKey(categoryId);
            if (cat == null)
                return "";
            if (cat.SubCategories.Count > 1)
            {
                return cat.Name + "-" + cat.SubCategories[subCategoryId].Name;
            }
            return cat.Name;
        }
        #endregion Public_Methods

        #region New_CategoryPrint_Methods

        /// <summary>
        /// Started means ok, disqualified and DNF, the same lists as StartedCount. Outsider &gt; 0
        /// and Outsider &lt; 1 split every integer value, so this count and the next always add up
        /// to StartedCount.
        /// </summary>
        public int OutsidersStartedCount()
        {
            int outsiders = 0;

            foreach (Person p in this.ok)
            {
                if (p.Outsider > 0)
                    ++outsiders;
            }

            foreach (Person p in this.disqualified)
            {
                if (p.Outsider > 0)
                    ++outsiders;
            }

            foreach (Person p in this.didNotFinish)
            {
                if (p.Outsider > 0)
                    ++outsiders;
            }

            return outsiders;
        }

        public int NonOutsidersStartedCount()
        {
            int nonOutsiders = 0;

            foreach (Person p in this.ok)
            {
                if (p.Outsider < 1)
                    ++nonOutsiders;
            }

            foreach (Person p in this.disqualified)
            {
                if (p.Outsider < 1)
                    ++nonOutsiders;
            }

            foreach (Person p in this.didNotFinish)
            {
                if (p.Outsider < 1)
                    ++nonOutsiders;
            }

            return nonOutsiders;
        }

        /// <summary>
        /// Returns a new list; the ok list's own order is not changed. Ok subsets are sorted by
        /// TimeComparer(false), and the DNF, disqualified and DNS subsets below by name.
        /// </summary>
        public List<Person> GetOutsidersOkSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    if (p.Outsider > 0)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new TimeComparer(false));
                }
            }
            return sorted;
        }

        public List<Person> GetNonOutsidersOkSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    if (p.Outsider < 1)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new TimeComparer(false));
                }
            }
            return sorted;
        }

        public List<Person> GetOutsidersDnfSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.didNotFinish.Count > 0)
            {
                foreach (Person p in this.didNotFinish)
                {
                    if (p.Outsider > 0)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public List<Person> GetNonOutsidersDnfSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.didNotFinish.Count > 0)
            {
                foreach (Person p in this.didNotFinish)
                {
                    if (p.Outsider < 1)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public List<Person> GetOutsidersDisqSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.disqualified.Count > 0)
            {
                foreach (Person p in this.disqualified)
                {
                    if (p.Outsider > 0)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public List<Person> GetNonOutsidersDisqSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.disqualified.Count > 0)
            {
                foreach (Person p in this.disqualified)
                {
                    if (p.Outsider < 1)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public List<Person> GetOutsidersDnsSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.didNotStart.Count > 0)
            {
                foreach (Person p in this.didNotStart)
                {
                    if (p.Outsider > 0)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public List<Person> GetNonOutsidersDnsSorted()
        {
            List<Person> sorted = new List<Person>();

            if (this.didNotStart.Count > 0)
            {
                foreach (Person p in this.didNotStart)
                {
                    if (p.Outsider < 1)
                        sorted.Add(p);
                }
                if (sorted.Count > 0)
                {
                    sorted.Sort(new NameComparer());
                }
            }
            return sorted;
        }

        public int OutsidersDnfCount()
        {
            int count = 0;

            foreach (Person p in this.didNotFinish)
            {
                if (p.Outsider > 0)
                    ++count;
            }

            return count;
        }

        public int NonOutsidersDnfCount()
        {
            int count = 0;

            foreach (Person p in this.didNotFinish)
            {
                if (p.Outsider < 1)
                    ++count;
            }

            return count;
        }

        /// <summary>
        /// Search order is ok, open, disqualified, DNF, DNS. updated is the stored instance, which
        /// may be a different object from the argument when equality matches by id.
        /// </summary>
        public bool Contains(Person p, out Person updated)
        {
            updated = null;

            int index = this.ok.IndexOf(p);
            if (index >= 0)
            {
                updated = ok[index];
                return true;
            }

            index = this.open.IndexOf(p);
            if (index >= 0)
            {
                updated = open[index];
                return true;
            }

            index = this.disqualified.IndexOf(p);
            if (index >= 0)
            {
                updated = disqualified[index];
                return true;
            }

            index = this.didNotFinish.IndexOf(p);
            if (index >= 0)
            {
                updated = didNotFinish[index];
                return true;
            }

            index = this.didNotStart.IndexOf(p);
            if (index >= 0)
            {
                updated = didNotStart[index];
                return true;
            }

            return false;
        }

        public bool Contains(Person p)
        {
            if (this.ok.Contains(p))
                return true;

            if (this.open.Contains(p))
                return true;

            if (this.disqualified.Contains(p))
                return true;

            if (this.didNotFinish.Contains(p))
                return true;

            if (this.didNotStart.Contains(p))
                return true;

            return false;
        }

        public int OutsidersDisqCount()
        {
            int count = 0;

            foreach (Person p in this.disqualified)
            {
                if (p.Outsider > 0)
                    ++count;
            }

            return count;
        }

        public int NonOutsidersDisqCount()
        {
            int count = 0;

            foreach (Person p in this.disqualified)
            {
                if (p.Outsider < 1)
                    ++count;
            }

            return count;
        }

        #region PrintSettings

        /// <summary>
        /// A positive prize setting is a threshold, zero disables all prizes and
        /// a negative value represents a percentage of the official competitors.
        /// </summary>
        /// <param name="includeOutsidersInResults"></param>
        public void CalculatePrizeAmount(bool includeOutsidersInResults)
        {
            // Example: a setting of -10 with 23 official competitors gives 10 / 100 * 23 = 2.3,
            // plus 0.5 is 2.8, truncated to 2 prizes. A setting of -50 with 5 gives 2.5 + 0.5 = 3,
            // so halves round up.
            if (this.categoryPrizeAmount > 0)
            {
                // threshold
                this.prizes = this.categoryPrizeAmount;
            }
            else if (this.categoryPrizeAmount < 0 && this.categoryPrizeAmount > -101) // -1...-100
            {
                double percentage = -this.categoryPrizeAmount;
                // The official count covers all five lists, open and DNS persons included, so the
                // percentage is of everyone entered and not only of finishers.
                int officialCompetitors = this.GetOfficialCount(includeOutsidersInResults);
                this.prizes = (int)(1.0 * percentage / 100 * officialCompetitors + 0.5);
            }

        }       

        #endregion PrintSettings
        
        public int GetStartNumber()
        {
            return this.startNumber;
        }

        /// <summary>
        /// With several courses it returns the name of the person's own course, or "" when the
        /// person has none or it is unknown. With one course, a person with a positive CourseId
        /// gets "", and anyone else gets the single course's name. Exceptions give "".
        /// </summary>
        public string GetCourseOfPerson(Person p)
        {
            try
            {
                if (this.HasMultipleCourses())
                {
                    if (p.CourseId < 1)
                        return "";
                    return this.courseData[p.CourseId].Name;
                }
                if (p.CourseId > 0)
                    return "";
                foreach (CourseData cd in this.courseData.Values)
                {
                    return cd.Name;
                }
            }
            catch
            {
            }
            return "";
        }
        
        /// <summary>
        /// Moves an open person into ok so ranking methods treat them as finished. Afterwards
        /// RestoreTemp must be called with the same person. Only one temp person is tracked; a
        /// second call replaces the field.
        /// </summary>
        public void AddTemp(Person p)
        {
            if (this.open.Contains(p))
            {
                this.open.Remove(p);
                this.ok.Add(p);
                this.tempPerson = p;
            }
        }
        
        /// <summary>
        /// Reverses AddTemp only when the person is in ok; otherwise tempPerson stays set.
        /// </summary>
        public void RestoreTemp(Person p)
        {
            if (this.ok.Contains(p))
            {
                this.ok.Remove(p);
                this.open.Add(p);
                this.tempPerson = null;
            }
        }
        
        /// <summary>
        /// Ids come in list order ok, DNF, DNS, disqualified, matching the lists FinishedCount
        /// uses; open persons are left out.
        /// </summary>
        public List<int> GetFinishedIds()
        {
            List<int> list = new List<int>();
            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    list.Add(p.Id);
                }
            }

            if (this.didNotFinish.Count > 0)
            {
                foreach (Person p in this.didNotFinish)
                {
                    list.Add(p.Id);
                }
            }
            
            if (this.didNotStart.Count > 0)
            {
                foreach (Person p in this.didNotStart)
                {
                    list.Add(p.Id);
                }
            }

            if (this.disqualified.Count > 0)
            {
                foreach (Person p in this.disqualified)
                {
                    list.Add(p.Id);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds new Controlpoint objects keyed by control order and fills in only control code
        /// and punch codes. With one course it uses categoryCourseId; with several it uses the
        /// person's course. An unknown course gives an empty list.
        /// </summary>
        public SortedList<int, Controlpoint> GetPersonControlpoints(Person p)
        {
            SortedList<int, Controlpoint> controlpoints = new SortedList<int, Controlpoint>();
            Dictionary<int, PunchData> codes = null;
            if (this.HasMultipleCourses())
                this.courseCodes.TryGetValue(p.CourseId, out codes);
            else
                this.courseCodes.TryGetValue(this.categoryCourseId, out codes);

            if (codes != null && codes.Count > 0)
            {
                foreach (int order in codes.Keys)
                {
                    PunchData pd = codes[order];
                    Controlpoint cp = new Controlpoint(Database.CurrentCompetitionDay);
                    cp.Controlcode = pd.ControlCode;
                    cp.Punchcodes = pd.PunchCodes;
                    controlpoints.Add(order, cp);
                }
            }
            return controlpoints;
        }

        public Results[] GetPersonResults(Person p)
        {
            return this.GetPersonResults(p.Id);
        }

        /// <summary>
        /// Null when no results were loaded for this id.
        /// </summary>
        public Results[] GetPersonResults(int id)
        {
            Results[] personResults = null;
            this.results.TryGetValue(id, out personResults);
            return personResults;
        }

        public bool PersonHasResults(Person p)
        {
            Results[] personResults = null;
            if (this.results.TryGetValue(p.Id, out personResults) && personResults != null && personResults.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// With several courses it returns 0 for a person with no course or an unknown course;
        /// otherwise it falls back to Length.
        /// </summary>
        public double GetCourseLength(Person p)
        {
            if (this.HasMultipleCourses())
            {
                if (p.CourseId <= 0)
                    return 0;
                CourseData cd;
                if (this.courseData.TryGetValue(p.CourseId, out cd))
                    return cd.Length;
                return 0;
            }
            return this.Length;
        }

        /// <summary>
        /// Checks every person except open ones. It returns false only when none of them has a
        /// start time with a nonzero seconds part, so empty lists give false. An exception keeps
        /// the true default.
        /// </summary>
        public bool StartTimesHaveSeconds()
        {
            bool hasSeconds = true;
            try
            {
                List<Person> persons = new List<Person>();
                persons.AddRange(this.ok);
                persons.AddRange(this.didNotFinish);
                persons.AddRange(this.disqualified);
                persons.AddRange(this.didNotStart);

                bool found = false;
                foreach (Person p in persons)
                {
                    if (p.StartTime.HasValue && p.StartTime.Value.Seconds > 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    hasSeconds = false;
            }
            catch
            {
            }
            return hasSeconds;
        }

        /// <summary>
        /// Looks only in ok; any other person, or an unknown id, gives 0.
        /// </summary>
        public int GetPersonResultTime(int personId)
        {
            foreach (Person p in this.ok)
            {
                if (p.Id == personId)
                    return p.ResultTime;
            }
            return 0;
        }

        /// <summary>
        /// All current competitors are combined with ok competitors from all previous
        /// competiton days. Results are combined by updating the results correspondingly.
        /// Competitors who did not start or are disqualified or have not finished are removed
        /// from the sorted lists and their results are zeroized.
        /// </summary>
        /// <param name="day"></param>
        public void CombinobriRio(int day, bool acceptDisqProposals)
        {
            // A fresh list on each call, so PrepareDayResults only ever sees the persons held back
            // by the latest combine.
            this.currentDayOkPersons = new List<Person>();

            for (int n = 0; n < this.ok.Count; ++n)
            {
                bool allFinished = true;
                int result = 0;

                // Walks days from the given day down to day 1. Each day needs a nonzero result and
                // a recorded status, and the status must be OK, or DIDNOTCHECKIN when
                // acceptDisqProposals is true. Example: day 2 with 3600 on day 1 and 3700 on day
                // 2, both OK, gives 7300.
                for (int m = day; m > 0; --m)
                {
                    if (ok[n].ResultsOfDays == null ||
                        !ok[n].ResultsOfDays.ContainsKey(m) ||
                        ok[n].ResultsOfDays[m] == 0 ||
                        ok[n].CheckingStatusOfDays == null ||
                        !ok[n].CheckingStatusOfDays.ContainsKey(m))
                    {
                        allFinished = false;
                        break;
                    }

                    if (ok[n].CheckingStatusOfDays[m] == Person.CHECKING_STATUS_OK
                        ||
                        (acceptDisqProposals && ok[n].CheckingStatusOfDays[m] == Person.CHECKING_STATUS_DIDNOTCHECKIN))
                    {
                        result += ok[n].ResultsOfDays[m];
                    }
                    else
                    {
                        allFinished = false;
                        break;
                    }

                }
                // A complete person gets the summed time and zero penalties. Anyone else gets time
                // 0 and moves to currentDayOkPersons; --n keeps the loop on the element that
                // shifted into the removed slot.
                if (allFinished)
                {
                    ok[n].ResultTime = result;
                    ok[n].PenaltyCount = 0;
                }
                else
                {
                    ok[n].ResultTime = 0;
                    this.currentDayOkPersons.Add(this.ok[n]);
                    this.ok.RemoveAt(n);
                    --n;
                }
            }
            // After combining, courseData is null, so Length and Climb return 0 and course-length
            // lookups treat the print as having no course data.
            this.courseData = null;
        }

        /// <summary>
        /// Remove competitors in a certain competitor status
        /// </summary>
        /// <param name="checkingStatus"></param>
        public void ClearCompetitors(int checkingStatus)
        {
            // Only DQ, DNF, DNS and open lists can be cleared; any other status, OK included,
            // leaves everything unchanged.
            switch (checkingStatus)
            {
                case Person.CHECKING_STATUS_DQ:
                    {
                        this.Disqualified.Clear();
                    }
                    break;
                case Person.CHECKING_STATUS_DNF:
                    {
                        this.DidNotFinish.Clear();
                    }
                    break;
                case Person.CHECKING_STATUS_DNS:
                    {
                        this.DidNotStart.Clear();
                    }
                    break;
                case Person.CHECKING_STATUS_OPEN:
                    {
                        this.Open.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs PrepareSplitTimes first, and reads keys 1 to Count, so every one of those keys
        /// must be present in the person's split data. Returns null for a person without split
        /// data.
        /// </summary>
        public int[] GetPersonSplitTotalTimes(Person p)
        {
            int[] ret = null;
            Dictionary<int, PersonSplitTimeData> data;
            if (this.personSplitData.TryGetValue(p.Id, out data))
            {
                ret = new int[data.Count];
                for (int n = 1; n <= data.Count; ++n)
                {
                    ret[n - 1] = data[n].TotalTime;
                }
            }
            return ret;
        }

        /// <summary>
        /// Split times come in the dictionary's key order; null when the person has none.
        /// </summary>
        public int[] GetPersonSplitTimes(Person p)
        {
            List<int> splitTimes = new List<int>();
            Dictionary<int, PersonSplitTimeData> data;
            if (this.personSplitData.TryGetValue(p.Id, out data))
            {
                foreach (int key in data.Keys)
                {
                    splitTimes.Add(data[key].SplitTime);
                }
            }
            if (splitTimes.Count < 1)
                return null;
            return splitTimes.ToArray();
        }

        /// <summary>
        /// Null when the key is missing or no split points exist.
        /// </summary>
        public SplitPoint GetSplitPoint(int index)
        {
            if (this.splitPoints != null && this.splitPoints.ContainsKey(index))
            {
                return this.splitPoints[index];
            }
            return null;
        }

        /// <summary>
        /// Walks keys 1 to Count and skips any that are missing.
        /// </summary>
        public List<string> GetSplitPointsInOrder()
        {
            List<string> list = new List<string>();
            if (this.splitPoints != null)
            {
                if (this.splitPoints.Count > 0)
                {
                    for (int n = 1; n <= this.splitPoints.Count; ++n)
                    {
                        if(this.splitPoints.ContainsKey(n))
                            list.Add(this.splitPoints[n].Name);
                    }
                }
            }
            return list;
        }
                
        /// <summary>
        /// Unsorted, in the order ok, open, DNF, DNS, disqualified.
        /// </summary>
        public List<Person> GetAll()
        {
            List<Person> list = new List<Person>();
            list.AddRange(this.ok);
            list.AddRange(this.open);
            list.AddRange(this.didNotFinish);
            list.AddRange(this.didNotStart);
            list.AddRange(this.disqualified);
            return list;
        }
        
        public List<Person> GetAllSorted()
        {
            List<Person> list = new List<Person>();
            list.AddRange(this.ok);
            list.AddRange(this.open);
            list.AddRange(this.didNotFinish);
            list.AddRange(this.didNotStart);
            list.AddRange(this.disqualified);
            list.Sort(new NameComparer());
            return list;
        }

        public List<Person> GetSplitPersonsWithCourseIdSorted(int courseId, bool onlyOk, bool includeDns, bool includeOutsidersInResults)
        {
            // With one course, courseId is ignored. The list is ok by time, then disqualified by
            // name, then DNF by name, and DNS by name when includeDns is set.
            if (!this.HasMultipleCourses())
            {
                List<Person> persons = new List<Person>();
                persons.AddRange(this.ok);
                persons.Sort(new TimeComparer(!includeOutsidersInResults));

                if (!onlyOk)
                {
                    List<Person> ret = new List<Person>();
                    ret.AddRange(this.disqualified);
                    ret.Sort(new NameComparer());
                    List<Person> temp = new List<Person>();
                    temp.AddRange(this.didNotFinish);
                    temp.Sort(new NameComparer());
                    ret.AddRange(temp);
                    if (includeDns)
                    {
                        temp = new List<Person>();
                        temp.AddRange(this.didNotStart);
                        temp.Sort(new NameComparer());
                        ret.AddRange(temp);
                    }
                    persons.AddRange(ret);
                }
                return persons;
            }

            // With several courses only persons on courseId are kept. DNF and disqualified are
            // sorted together by name, and includeDns has no effect in this branch.
            List<Person> okPersons = new List<Person>();
            foreach (Person p in this.ok)
            {
                if (p.CourseId == courseId)
                    okPersons.Add(p);
            }

            okPersons.Sort(new TimeComparer(!includeOutsidersInResults));
            if (!onlyOk)
            {
                List<Person> others = new List<Person>();
                foreach (Person p in this.didNotFinish)
                {
                    if (p.CourseId == courseId)
                        others.Add(p);
                }
                foreach (Person p in this.disqualified)
                {
                    if (p.CourseId == courseId)
                        others.Add(p);
                }

                others.Sort(new NameComparer());
                okPersons.AddRange(others);
            }

            return okPersons;         
        }
        
        /// <summary>
        /// Awards are ready when nobody is open, or when the best time an open runner could still
        /// achieve would place below the prize positions and no DIDNOTCHECKIN person sits within
        /// those positions. Example: 3 prizes and a best open time worth 5th place give true,
        /// unless a proposal is in the top 3.
        /// </summary>
        public bool ReadyForAwards(TimeSpan competitionStartTime, TimeSpan currentTime, bool includeOutsidersInResults)
        {
            this.CalculatePrizeAmount(includeOutsidersInResults);
            if (this.prizes > 0)
            {
                if(this.open.Count<1)
                    return true;

                int unCountedTime = this.GetBestPossibleUpcomingTime(competitionStartTime, 
                    currentTime, includeOutsidersInResults);
                if (unCountedTime > 0)
                {
                    // Passing true sorts ok here, and the walk below relies on that order to stop
                    // at the first person outside the prizes.
                    int position = this.GetPositionForTime(unCountedTime, true, includeOutsidersInResults);
                    if (position > this.prizes)
                    {
                        for (int n = 0; n < this.ok.Count; ++n)
                        {
                            Person p = this.ok[n];
                            if (p.CheckingStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN)
                                return false; // Prizes will be allocated only after disq proposal decisions.
                            int pPosition = this.GetPositionForTime(p.ResultTime, false, includeOutsidersInResults);
                            if (pPosition > this.prizes)
                            {
                                break;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// GetOpen returns the open runners sorted by OpenPersonComparer; this returns the first
        /// eligible runner's possible time in that order. It returns -1 when the timing mode is
        /// new, when nobody is open, when any possible time is below 1, or when no runner is
        /// eligible.
        /// </summary>
        public int GetBestPossibleUpcomingTime(TimeSpan competitionStartTime, TimeSpan currentTime, bool includeOutsidersInResults)
        {
            bool bestPossibleTimeAvailable;
            List<OpenPerson> open = this.GetOpen(competitionStartTime, currentTime, out bestPossibleTimeAvailable);
            if (open != null && open.Count > 0)
            {
                if (bestPossibleTimeAvailable)
                {
                    foreach (OpenPerson p in open)
                    {
                        if (includeOutsidersInResults)
                            return p.TimeWouldBe;
                        else if (p.Person.Outsider < 1)
                            return p.TimeWouldBe;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Walks ok in order, sorting it first when sortNeeded is true. The walk stops at the first
        /// outsider met when outsiders are excluded, or at the first position beyond the prize
        /// count. Ties share a position, so with 3 prizes and times 100, 110, 110, 110, 120 the
        /// positions are 1, 2, 2, 2, 5 and four persons are awarded.
        /// </summary>
        public List<Person> GetAwarded(bool sortNeeded, bool includeOutsidersInResults)
        {
            List<Person> awarded = new List<Person>();

            this.CalculatePrizeAmount(includeOutsidersInResults);
            if (this.prizes > 0)
            {
                if (sortNeeded)
                    SortOkByResultsTime(!includeOutsidersInResults);
                for (int n = 0; n < ok.Count; ++n)
                {
                    Person p = this.ok[n];
                    if (p.Outsider > 0 && !includeOutsidersInResults)
                        break;

                    int position = this.GetPositionForTime(p.ResultTime, false, includeOutsidersInResults);
                    if (position > this.prizes)
                        break;
                    awarded.Add(p);
                }
            }
            return awarded;
        }
        
        public OpenPerson GetOpenPerson(TimeSpan competitionStartTime, TimeSpan currentTime, Person p)
        {
            // A negative possible time becomes 0, which GetOpen reads as not yet computable.
            int wouldBe = CalculationsHandler.CalculateWouldBeTime(competitionStartTime,
                currentTime, p.StartTime, this.timingAccuracy);
            if (wouldBe < 0)
            {
                return new OpenPerson(p, 0);
            }
            return new OpenPerson(p, wouldBe);
        }

        // Check that the current committed time is less than the best open time.
        //
        //        <True/False> bestPossibleTimeAvailable This boolean variable is true if best 
        //        possible next time would not get computed using timestamps (Non-normal timing)
        //        and thus can be proposed. If it is false, and prizes must be calculated we can
        //        not yet calculate them.
        public List<OpenPerson> GetOpen(TimeSpan competitionStartTime, TimeSpan currentTime,
            out bool bestPossibleTimeAvailable)
        {
            bestPossibleTimeAvailable = false;
            // The new timing mode gives no open list at all, so callers get null rather than an
            // empty list.
            if (this.timingType == Category.TIMING_MODE_NEW)
                return null;

            List<OpenPerson> list = new List<OpenPerson>();
            bool added = false;
            bool utc = false;
            foreach (Person p in this.open)
            {
                OpenPerson op = GetOpenPerson(competitionStartTime, currentTime, p);
                if (op != null)
                {
                    if (op.TimeWouldBe < 1)
                        utc = true;
                    list.Add(op);
                    // The temp person has been moved into ok, so they are normally not in open;
                    // the flag stops them being added twice if they are still there.
                    if (this.tempPerson != null && this.tempPerson == p)
                    {
                        added = true;
                    }
                }
            }

            if (this.tempPerson != null && !added)
            {
                OpenPerson op = GetOpenPerson(competitionStartTime, currentTime, this.tempPerson);
                if (op != null)
                {
                    if (op.TimeWouldBe < 1)
                        utc = true;
                    list.Add(op);
                }
            }

            // One unknown possible time among the runners makes the whole best-time estimate
            // unavailable.
            if (list.Count > 0 && !utc)
                bestPossibleTimeAvailable = true;
            list.Sort(new OpenPersonComparer());
            return list;
        }

        public bool HasTempPerson()
        {
            if (this.tempPerson != null)
                return true;
            return false;
        }
        
        public void SortLists()
        {
            // Ok is sorted by time with outsiders not handled separately, and the other lists by
            // name.
            this.SortLists(false, false);
        }
        
        public void SortLists(bool alphabetical, bool handleOutsiders)
        {
            if (alphabetical)
            {
                this.ok.Sort(new NameComparer());
                this.open.Sort(new NameComparer());
                this.didNotFinish.Sort(new NameComparer());
                this.didNotStart.Sort(new NameComparer());
                this.disqualified.Sort(new NameComparer());
            }
            else
            {
                this.ok.Sort(new TimeComparer(handleOutsiders));
                this.open.Sort(new NameComparer());
                this.didNotFinish.Sort(new NameComparer());
                this.didNotStart.Sort(new NameComparer());
                this.disqualified.Sort(new NameComparer());
            }
        }

        /// <summary>
        /// Ranks one day's results for the ok competitors plus those held back by CombinobriRio.
        /// It then appends the held-back ones to ok, so it must follow CombinobriRio and run once
        /// per combine.
        /// </summary>
        public Dictionary<int, Result> PrepareDayResults(Day day, bool handleOutsiders)
        {
            // Ranks by the given day's time, using the competition rule that ties share a position
            // and the next one skips. Example: 3000, 3000, 3100 give positions 1, 1, 3 and
            // differences 0, 0, 100.
            Dictionary<int, Result> dict = new Dictionary<int, Result>();
            List<Person> sortList = new List<Person>();
            sortList.AddRange(ok);
            // Throws when CombinobriRio has not run, because currentDayOkPersons is still null.
            sortList.AddRange(this.currentDayOkPersons);
            sortList.Sort(new DayTimeComparer(day.CompetitionDay, handleOutsiders));
            int dayPos = 1;
            int officialPos = 1;
            int currentTime = 0;
            int previousTime = 0;
            foreach (Person p in sortList)
            {
                // Persons with no time for this day get no entry in the returned dictionary.
                if (p.ResultsOfDays != null && p.ResultsOfDays.ContainsKey(day.CompetitionDay))
                {
                    int myTime = p.ResultsOfDays[day.CompetitionDay];
                    // A handled outsider gets position 0 and an empty position text. previousTime
                    // is set only by the first official time, so the difference is to the best
                    // official time, or the outsider's whole time if no official has been ranked
                    // yet.
                    if (handleOutsiders && p.Outsider > 0)
                    {
                        int timeDiff = myTime - previousTime;
                        if (timeDiff < 0)
                            timeDiff = 0;

                        dict.Add(p.Id, new Result(myTime, timeDiff, 0, ""));
                    }
                    else
                    {
                        // dayPos counts every ranked official; officialPos is the position shared
                        // by the current group of tied times.
                        if (currentTime == 0) // first time
                        {
                            currentTime = myTime;
                            previousTime = myTime;
                            dict.Add(p.Id, new Result(myTime, 0, officialPos, Utilities.FormatPosition(officialPos)));
                            ++dayPos;
                        }
                        else if (currentTime == myTime)
                        {
                            dict.Add(p.Id, new Result(myTime, myTime - previousTime, officialPos, Utilities.FormatPosition(officialPos)));
                            ++dayPos;
                        }
                        else
                        {
                            currentTime = myTime;
                            dict.Add(p.Id, new Result(myTime, myTime - previousTime, dayPos, Utilities.FormatPosition(dayPos)));
                            officialPos = dayPos;
                            ++dayPos;
                        }
                    }
                }
            }
            // dict.Add throws if the same id appears twice in ok and the held-back list combined.
            this.currentDayOkPersons.Sort(new DayTimeComparer(day.CompetitionDay, handleOutsiders));
            this.ok.AddRange(this.currentDayOkPersons);
            return dict;
        }
        
        /// <summary>
        /// The largest number of controls on any loaded course; 0 when none are loaded.
        /// </summary>
        public int GetMaxControlpointsNumber()
        {
            int max = 0;
            try
            {               
                foreach(int k in this.courseCodes.Keys)
                {
                    int count = this.courseCodes[k].Count;
                    if (count > max)
                        max = count;
                }
                
            }
            catch
            {
                
            }
            
            return max;
        }

        /// <summary>
        /// Throws when the course id is unknown, and cannot be used after CombinobriRio has cleared
        /// courseData.
        /// </summary>
        public CourseData GetCourseData(int courseId)
        {
            return this.courseData[courseId];
        }
        
        public List<CourseData> GetCourses()
        {
            List<CourseData> list = new List<CourseData>();
            if (courseData.Values.Count > 0)
            {
                list.AddRange(courseData.Values);
            }
            return list;
        }
        
        /// <summary>
        /// Each entry pairs a control code with the total time formatted at the competition's
        /// accuracy, or "-----" when the split time is not positive. Returns null for a person
        /// without split data.
        /// </summary>
        public List<string[]> GetPersonsPunchData(Person p)
        {
            List<string[]> l = null;
            if (this.personSplitData.ContainsKey(p.Id))
            {
                l = new List<string[]>();
                Dictionary<int, PersonSplitTimeData> pt = this.personSplitData[p.Id];
                foreach(PersonSplitTimeData pstd in pt.Values)
                {
                    string[] arr = new string[2];
                    arr[0] = pstd.ControlCode;
                    if (pstd.SplitTime > 0)
                    {
                        arr[1] = Utilities.GetTime(pstd.TotalTime, (int)this.timingAccuracy, true);
                    }
                    else
                    {
                        arr[1] = "-----";
                    }
                    l.Add(arr);
                }
            }
            return l;
        }

        /// <summary>
        /// True only when every stored split entry has a positive split time. Entries for
        /// non-meaningful controls are never stored, so those controls do not count. A person
        /// without split data gives false.
        /// </summary>
        public bool CompetitorHasAllPunches(Person p)
        {
            if (this.personSplitData.ContainsKey(p.Id))
            {
                Dictionary<int, PersonSplitTimeData> pt = this.personSplitData[p.Id];
                foreach (PersonSplitTimeData pstd in pt.Values)
                {
                    if (pstd == null || pstd.SplitTime <= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null when the course or the order is unknown.
        /// </summary>
        public PunchData GetPunchData(int courseId, int order)
        {
            PunchData pd = null;
            try
            {
                pd = this.courseCodes[courseId][order];
            }
            catch
            { }
            return pd;
        }

	    public void PrepareSplitTimes(bool onlyOk, bool includeOutsidersInResults)
	    {
            // Passing -1 means the best-only filter is off.
            this.PrepareSplitTimes(onlyOk, -1, includeOutsidersInResults);
	    }

        /// <summary>
        /// Works in two phases. First it turns each person's punch results into per-control split
        /// data. Then, for each meaningful control of each course, it ranks total and split times
        /// among the chosen persons. best &gt; 0 limits the ok persons to those placed at or above
        /// that position, ties included.
        /// </summary>
        public void PrepareSplitTimes(bool onlyOk, int best, bool includeOutsidersInResults)
        {
            this.personSplitData = new Dictionary<int, Dictionary<int, PersonSplitTimeData>>();
            List<Person> persons = new List<Person>();
            
            if (onlyOk)
            {
                if(best>0)
                    persons.AddRange(GetBest(best, includeOutsidersInResults));
                else
                    persons.AddRange(this.ok);
            }
            else
            {
                persons.AddRange(this.ok);
                persons.AddRange(this.didNotFinish);
                persons.AddRange(this.disqualified);
            }
            foreach (Person p in persons)
            {                
                Dictionary<int, PersonSplitTimeData> pt = new Dictionary<int, PersonSplitTimeData>();
                try
                {
                    Results[] res = null;
                    // Persons without results, or without a usable course, are skipped before
                    // their entry is added, so personSplitData has no key for them.
                    if (!this.results.TryGetValue(p.Id, out res))
                        continue;

                    int pCourseId = p.CourseId;
                    if (pCourseId < 1)
                    {
                        pCourseId = this.categoryCourseId;
                    }
                    if (pCourseId < 1)
                        continue;

                    Dictionary<int, PunchData> codes = null;
                    if (!this.courseCodes.TryGetValue(pCourseId, out codes))
                    {
                        continue;
                    }

                    // index starts at 1, so the first Results entry is never matched against a
                    // control. The walk goes through course controls in order and stops at the
                    // first gap in the control keys or when the results run out.
                    int index = 1;
                    int starRelief = 0;
                    int unMeaningfulControlPointSum = 0;
                    int prevControlPointTime = 0;
                    for (int n = 1; n <= codes.Count; ++n)
                    {
                        PunchData pd = null;
                        if (!codes.TryGetValue(n, out pd))
                        {
                            break;
                        }
                        if (index >= res.Length)
                        {
                            break;
                        }
                        Results r = res[index];
                        // A result with FixedTime 0 is skipped without using up a control; --n
                        // keeps n on the same control for the next result.
                        if (r.FixedTime == 0)
                        {
                            --n;
                            ++index;
                            continue;
                        }
                        if (pd.PunchCodes.Contains(r.PunchCode))
                        {
                            // Time spent reaching a non-meaningful control is added to starRelief
                            // and taken out of later totals. Example: meaningful control 1 at 300,
                            // non-meaningful 2 at 500, meaningful 3 at 800 give relief 200, total
                            // 600 at control 3, and split 300 measured from 500.
                            if (!pd.IsMeaningful)
                            {
                                if (n == 1)
                                {
                                    starRelief = r.FixedTime;
                                }
                                else
                                {
                                    starRelief += r.FixedTime - unMeaningfulControlPointSum;
                                }
                                prevControlPointTime = r.FixedTime;
                                ++index;
                                continue;
                            }
                            
                            // Records this control's time as the base for the next non-meaningful
                            // control's relief.
                            unMeaningfulControlPointSum = r.FixedTime;

                            PersonSplitTimeData data = new PersonSplitTimeData(pd.ControlCode);
                            data.TotalTime = r.FixedTime - starRelief;
                            if (n == 1)
                            {
                                data.SplitTime = r.FixedTime;
                                prevControlPointTime = r.FixedTime;
                            }
                            else
                            {
                                // A zero previous time means the control before was missed, so no
                                // split can be measured and it is stored as 0.
                                if (prevControlPointTime == 0)
                                {
                                    data.SplitTime = 0;
                                    prevControlPointTime = r.FixedTime;
                                }
                                else if (n == codes.Count)
                                {
                                    // At the last control, a total within the tolerance of the
                                    // official result time is snapped to that result time. The
                                    // tolerance is 2 in MILLI units converted to the competition's
                                    // accuracy, so the last split is measured against the official
                                    // result.
                                    int finalTimeWithRelief = r.FixedTime - starRelief;
                                    int diff = r.FixedTime - starRelief - p.ResultTime;
                                    int zeroizeAccuracy = CalculationsHandler.ConvertTime(2, DataAccessLayer.Competition.TimingAccuracy.MILLI,
                                        this.timingAccuracy);
                                    int minusZeroizeAccuracy = -zeroizeAccuracy;
                                    if (diff <= zeroizeAccuracy && diff >= minusZeroizeAccuracy)
                                    {
                                        finalTimeWithRelief = p.ResultTime;
                                        data.TotalTime = p.ResultTime;
                                    }
                                    data.SplitTime = finalTimeWithRelief - (prevControlPointTime - starRelief);
                                    prevControlPointTime = r.FixedTime;
                                }
                                else
                                {
                                    data.SplitTime = r.FixedTime - prevControlPointTime;
                                    prevControlPointTime = r.FixedTime;
                                }
                                if (data.SplitTime < 0)
                                    data.SplitTime = 0;
                                if (data.TotalTime < 0)
                                    data.TotalTime = 0;
                            }

                            pt.Add(n, data);
                        }
                        else
                        {
                            unMeaningfulControlPointSum = r.FixedTime;
                            PersonSplitTimeData data = new PersonSplitTimeData(pd.ControlCode);
                            
                            pt.Add(n, data);
                            prevControlPointTime = 0;
                            continue;
                        }
                        ++index;                        
                    }

                }
                catch(Exception e)
                {
                }
                // The entry is stored even when an exception cut the walk short, so a person can
                // have split data for only the first controls.
                this.personSplitData.Add(p.Id, pt);
            }
            
            if (this.courseCodes.Count > 0)
            {
                foreach (int courseId in this.courseCodes.Keys)
                {
                    for (int n = 1; n <= this.courseCodes[courseId].Count; ++n)
                    {
                        List<int> diskProposalIds = new List<int>();

                        Dictionary<int, PunchData> cCodes = this.courseCodes[courseId];
                        PunchData pd = cCodes[n];
                        // Only meaningful controls are ranked; cCodes[n] assumes the course's keys
                        // run from 1 to Count without gaps.
                        if (pd.IsMeaningful)
                        {
                            // split, total
                            List<int> personIdsToNeglect = new List<int>();
                            List<int> totalTimes = new List<int>();
                            List<int> splitTimes = new List<int>();

                            List<Person> personsList = new List<Person>();
                            if (onlyOk)
                            {
                                if (best > 0)
                                    personsList.AddRange(GetBest(best, includeOutsidersInResults));
                                else
                                    personsList.AddRange(this.ok);
                            }
                            else
                            {
                                personsList.AddRange(this.ok);
                                personsList.AddRange(this.disqualified);
                                personsList.AddRange(this.didNotFinish);
                            }
                            foreach (Person p in personsList)
                            {
                                // Persons on another course are recorded so the assignment loop
                                // below skips them; persons with no course count for every course.
                                if (p.CourseId > 0 && p.CourseId != courseId)
                                {
                                    personIdsToNeglect.Add(p.Id);
                                    continue;
                                }

                                Dictionary<int, PersonSplitTimeData> pt = null;                                
                                
                                if (this.personSplitData.TryGetValue(p.Id, out pt) && pt.ContainsKey(n))
                                {
                                    PersonSplitTimeData pstd = pt[n];
                                    if (pstd.TotalTime != 0)
                                    {
                                        // An OK person's total always counts. Anyone else counts
                                        // only when every control up to this one has a positive
                                        // total. Failing persons are kept out of total positions.
                                        if (p.CheckingStatus == Person.CHECKING_STATUS_OK)
                                            totalTimes.Add(pstd.TotalTime);
                                        else if (this.IsPersonsTotalTimeCountableForSplits(n, pt))
                                            totalTimes.Add(pstd.TotalTime);

                                        else
                                            diskProposalIds.Add(p.Id);
                                    }
                                    if (pstd.SplitTime != 0)
                                        splitTimes.Add(pstd.SplitTime);
                                }
                            }
                            totalTimes.Sort();
                            splitTimes.Sort();
                            int bestTotalTime = -1;
                            if (totalTimes.Count > 0)
                            {
                                bestTotalTime = totalTimes[0];
                            }
                            int bestSplitTime = -1;
                            if (splitTimes.Count > 0)
                            {
                                bestSplitTime = splitTimes[0];
                            }

                            SplitTimes st = new SplitTimes();
                            int pos = 1;
                            int prevTime=-1;
                            // Totals are sorted, and each distinct time maps to the position of
                            // its first occurrence, so totals 300, 300, 310 map to positions 1 and
                            // 3.
                            for (int m = 0; m < totalTimes.Count; ++m)
                            {
                                int totalTime = totalTimes[m];
                                if (totalTime == prevTime)
                                {
                                    ++pos;
                                    continue;
                                }

                                if (!st.totalTimes.ContainsKey(totalTime))
                                {
                                    st.totalTimes.Add(totalTime, pos);                                    
                                }
                                ++pos;
                            }
                            pos = 1;
                            prevTime = -1;
                            for (int m = 0; m < splitTimes.Count; ++m)
                            {
                                int splitTime = splitTimes[m];
                                if (splitTime == prevTime)
                                {
                                    ++pos;
                                    continue;
                                }

                                if (!st.splitTimes.ContainsKey(splitTime))
                                {
                                    st.splitTimes.Add(splitTime, pos);
                                }
                                ++pos;
                            }

                            // Positions are written to every person with split data on this
                            // control except those on other courses, which includes persons
                            // outside the best-only filter.
                            foreach (int id in this.personSplitData.Keys)
                            {
                                if (personIdsToNeglect.Contains(id))
                                    continue;

                                Dictionary<int, PersonSplitTimeData> pt = this.personSplitData[id];
                                try
                                {
                                    if (pt.ContainsKey(n))
                                    {
                                        PersonSplitTimeData pstd = pt[n];
                                        int thisPos;
                                        if (st.totalTimes.TryGetValue(pstd.TotalTime, out thisPos)
                                            && !diskProposalIds.Contains(id))
                                        {
                                            pstd.TotalPosition = thisPos;
                                            // The total difference is set only when both the best
                                            // and this person's total are positive.
                                            if(bestTotalTime > 0 && pstd.TotalTime>0)
                                                pstd.TotalDiffToBest = pstd.TotalTime - bestTotalTime;
                                        }
                                        if (pstd.SplitTime != 0)
                                        {
                                            if (st.splitTimes.TryGetValue(pstd.SplitTime, out thisPos))
                                            {
                                                pstd.SplitPosition = thisPos;                                                
                                            }
                                            pstd.SplitDiffToBest = pstd.SplitTime - bestSplitTime;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience form that drops the difference arrays.
        /// </summary>
        public bool GetSplits(Person p, out int[] totalPositions, out int[] splitPositions, out int[] totalTimes, out int[] splitTimes)
        {
            int[] totalDiffToBest = null;
            int[] splitDiffToBest = null;
            return this.GetSplits(p, out totalPositions, out splitPositions, out totalTimes, out splitTimes, out totalDiffToBest, out splitDiffToBest);
        }

        /// <summary>
        /// The arrays hold one entry per meaningful control on the person's course, or on
        /// categoryCourseId when the person has none. A control without split data gives 0 for
        /// times and positions and -1 for differences. Needs PrepareSplitTimes; open and DNS
        /// persons, missing data or an unknown course give false.
        /// </summary>
        public bool GetSplits(Person p, out int[] totalPositions, out int[] splitPositions,
            out int[] totalTimes, out int[] splitTimes, out int[] totalDiffToBest, out int[] splitDiffToBest)
        {
            totalPositions = null;
            splitPositions = null;
            totalTimes = null;
            splitTimes = null;
            totalDiffToBest = null;
            splitDiffToBest = null;

            if (p.CheckingStatus == Person.CHECKING_STATUS_OPEN 
                || p.CheckingStatus == Person.CHECKING_STATUS_DNS)
            {
                return false;
            }
            try
            {
                Dictionary<int, PersonSplitTimeData> data = null;
                if (!this.personSplitData.TryGetValue(p.Id, out data))
                    return false;

                
                Dictionary<int, PunchData> punches;
                int punchCount;
                if (p.CourseId > 0)
                {
                    punches = this.courseCodes[p.CourseId];
                    punchCount = this.courseCodes[p.CourseId].Count;
                }
                else
                {
                    punches = this.courseCodes[this.categoryCourseId];
                    punchCount = this.courseCodes[this.categoryCourseId].Count;
                }
                
                List<int> tPos = new List<int>();
                List<int> sPos = new List<int>();
                List<int> total = new List<int>();
                List<int> split = new List<int>();
                List<int> totalDifference = new List<int>();
                List<int> splitDifference = new List<int>();

                for (int n = 1; n <= punchCount; ++n )
                {
                    if(punches[n].IsMeaningful)
                    {
                        if (data.ContainsKey(n))
                        {
                            PersonSplitTimeData pst = data[n];
                            tPos.Add(pst.TotalPosition);
                            total.Add(pst.TotalTime);
                            totalDifference.Add(pst.TotalDiffToBest);
                            sPos.Add(pst.SplitPosition);
                            split.Add(pst.SplitTime);                            
                            splitDifference.Add(pst.SplitDiffToBest);
                        }
                        else
                        {
                            tPos.Add(0);
                            total.Add(0);
                            totalDifference.Add(-1);
                            sPos.Add(0);
                            split.Add(0);
                            splitDifference.Add(-1);
                        }
                    }
                }
                totalPositions = tPos.ToArray();
                splitPositions = sPos.ToArray();
                totalTimes = total.ToArray();
                splitTimes = split.ToArray();
                totalDiffToBest = totalDifference.ToArray();
                splitDiffToBest = splitDifference.ToArray();                
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// For an outsider, counts the ok persons with a strictly lower time after sorting ok with
        /// outsiders not separated. Anyone else always gets 1.
        /// </summary>
        public int GetWouldHaveBeenPositionForOutsider(Person person)
        {
            int position = 1;
            if (person.Outsider > 0)
            {
                this.SortOkByResultsTime(false);
                foreach (Person p in this.ok)
                {
                    if (person.ResultTime <= p.ResultTime)
                        break;
                    ++position;
                }
            }
            return position;        
        }

        /// <summary>
        /// Position is 1 plus the number of leading ok persons with a strictly lower time. The
        /// count stops at the first time not lower, or at an outsider when outsiders are excluded,
        /// so equal times share a position. Example: times 100, 110 and query 110 give 2.
        /// </summary>
        public int GetPositionForTime(int time, bool sortNeeded, bool includeOutsidersInResults)
        {
            int position = 1;
            if (sortNeeded)
                this.SortOkByResultsTime(!includeOutsidersInResults);
            foreach (Person p in this.ok)
            {
                if (time <= p.ResultTime || (p.Outsider > 0 && !includeOutsidersInResults))
                {
                    break;
                }
                ++position;
            }
            return position;
        }

        /// <summary>
        /// Null rather than an empty list when there are no proposals.
        /// </summary>
        public List<int> GetDisqProposals()
        {
            List<int> list = new List<int>();

            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    if (p.CheckingStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN)
                        list.Add(p.Id);
                }
            }
            if (list.Count > 0)
                return list;
            return null;
        }
        
        /// <summary>
        /// ids must not be null. With includePenalty set, OK persons who have penalties are
        /// returned too; null when nothing matches.
        /// </summary>
        public Person[] GetDisqProposalsNotInList(List<int> ids, bool includePenalty)
        {
            List<Person> list = new List<Person>();
            
            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    if (!ids.Contains(p.Id))
                    {
                        if (p.CheckingStatus == Person.CHECKING_STATUS_DIDNOTCHECKIN
                            || (includePenalty && p.CheckingStatus == Person.CHECKING_STATUS_OK && p.PenaltyCount > 0))
                            list.Add(p);
                    }
                }
            }
            if(list.Count>0)
                return list.ToArray();
            return null;
        }

        /// <summary>
        /// Walks split points in key order and wraps each recorded person missing from the caller's
        /// list under the same key. A key absent from the caller's dictionary returns all its
        /// persons; null when nothing is missing.
        /// </summary>
        public SplitWrapper[] GetSplitTimesNotInList(Dictionary<int, List<SplitWrapper>> splitsList)
        {
            if (splitsList == null)
            {
                return null;
            }

            List<SplitWrapper> list = new List<SplitWrapper>();

            for (int n = 1; n <= splitPoints.Count; ++n)
            {
                if (splitPoints.ContainsKey(n))
                {
                    SplitPoint sp = this.splitPoints[n];
                    List<Person> persons = sp.GetPersons();
                    if (persons != null)
                    {
                        if (persons.Count > 0)
                        {
                            foreach (Person p in persons)
                            {
                                if (splitsList.ContainsKey(n))
                                {
                                    bool found = false;
                                    foreach (SplitWrapper sw in splitsList[n])
                                    {
                                        if (sw.PersonId == p.Id)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found)
                                        list.Add(new SplitWrapper(p, n, sp.Name));
                                }
                                else
                                {
                                    list.Add(new SplitWrapper(p, n, sp.Name));
                                }
                            }
                        }
                    }
                }
            }
            if (list.Count > 0)
                return list.ToArray();
            return null;
        }

        /// <summary>
        /// Returns 0 for an excluded outsider or a person not recorded at the split point.
        /// Positions follow competition ranking, so times 50, 50, 60 give 1, 1, 3, and difference
        /// is the gap to the first time after sorting.
        /// </summary>
        public int GetPersonSplitPosition(SplitWrapper sw, bool includeOutsidersInResults, out int difference)
        {
            difference = 0;
            int position = 0;

            if (sw.Competitor.Outsider > 0 && !includeOutsidersInResults)
                return position;

            if (this.splitPoints.ContainsKey(sw.SplitPointOrder))
            {
                List<Person> sorted = this.splitPoints[sw.SplitPointOrder].GetPersons();
                if (sorted.Contains(sw.Competitor))
                {
                    sorted.Sort(new TimeComparer(!includeOutsidersInResults));
                    int bestTime = 0;
                    int pos = 1;
                    int prevTime = 0;
                    for (int n = 0; n < sorted.Count; ++n)
                    {
                        Person p = sorted[n];
                        if (n == 0)
                            bestTime = p.ResultTime;

                        if (p.ResultTime != prevTime)
                            pos = n + 1;

                        prevTime = p.ResultTime;
                        if (sw.Competitor == p)
                        {
                            difference = sw.Competitor.ResultTime - bestTime;
                            position = pos;
                            break;
                        }
                    }
                }
            }
            return position;
        }
        
        /// <summary>
        /// newResults is newest first. When the caller already has events, only entries with a
        /// TimeStamp later than the caller's last one are taken. Either way the result is oldest
        /// first. Example: stored ticks 30, 20, 10 and a caller's last 15 return 20 then 30.
        /// </summary>
        public List<NewResultEventWrapper> GetNewResults(List<NewResultEventWrapper> currentPersons)
        {
            List<NewResultEventWrapper> list = new List<NewResultEventWrapper>();
            if (currentPersons.Count > 0)
            {
                NewResultEventWrapper w = currentPersons[currentPersons.Count - 1];
                for (int n = 0; n < this.newResults.Count; ++n)
                {
                    NewResultEventWrapper w2 = this.newResults[n];
                    if (w2.TimeStamp <= w.TimeStamp)
                    {
                        break;
                    }
                    list.Insert(0, w2);
                }
            }
            else
            {
                for (int n = 0; n < this.newResults.Count; ++n)
                {
                    NewResultEventWrapper w = this.newResults[n];
                    list.Insert(0, w);
                }
            }
            return list;
        }
        
        /// <summary>
        /// Open persons are never returned; null when every other person is in ids.
        /// </summary>
        public Person[] GetPersonsNotInList(List<int> ids)
        {
            List<Person> list = new List<Person>();
            if (this.ok.Count > 0)
            {
                foreach (Person p in this.ok)
                {
                    if (!ids.Contains(p.Id))
                        list.Add(p);
                }
            }
            if (this.didNotFinish.Count > 0)
            {
                foreach (Person p in this.didNotFinish)
                {
                    if (!ids.Contains(p.Id))
                        list.Add(p);
                }
            }
            if (this.didNotStart.Count > 0)
            {
                foreach (Person p in this.didNotStart)
                {
                    if (!ids.Contains(p.Id))
                        list.Add(p);
                }
            }
            if (this.disqualified.Count > 0)
            {
                foreach (Person p in this.disqualified)
                {
                    if (!ids.Contains(p.Id))
                        list.Add(p);
                }
            }

            if (list.Count > 0)
                return list.ToArray();
            return null;
        }

        public int GetPersonPosition(Person p, bool includeOutsidersInResults)
        {
            int difference;
            // int.MinValue marks an excluded outsider or a person not in ok, and is turned into 0
            // here.
            int position = this.GetPersonPosition(p, p.ResultTime, includeOutsidersInResults, false, out difference);
            if (int.MinValue == position)
                position = 0;
            return position;
        }

        /// <summary>
        /// Sorts ok, then ranks with shared positions for equal times; difference is the gap to the
        /// first time. Persons not in ok, and excluded outsiders, get int.MinValue for both
        /// outputs.
        /// </summary>
        public int GetPersonPosition(Person p, int personResultTime, bool includeOutsidersInResults, 
            bool calculateNegativeDifference, out int difference)
        {
            difference = int.MinValue;
            int position = int.MinValue;

            if (p.Outsider > 0 && !includeOutsidersInResults)
                return position;

            if (this.ok.Contains(p))
            {
                this.SortOkByResultsTime(!includeOutsidersInResults);
                int bestTime = 0;
                int pos = 1;
                int prevTime = 0;
                for (int n = 0; n < this.ok.Count; ++n)
                {
                    Person p2 = ok[n];
                    if (n == 0)
                        bestTime = p2.ResultTime;

                    if (p2.ResultTime != prevTime)
                        pos = n + 1;

                    prevTime = p2.ResultTime;
                    if (p == p2)
                    {
                        difference = personResultTime - bestTime;
                        position = pos;
                        // For the leader, when calculateNegativeDifference is set and someone
                        // follows, difference becomes the gap to the next person. Example: leader
                        // 100 and next 110 give -10; a tied second gives 0.
                        if (difference != 0 || !calculateNegativeDifference || ok.Count <= n+1)
                            break;

                        // if diff == 0 calc with next competitor.
                        difference = personResultTime - ok[n + 1].ResultTime;
                        break;
                    }
                }
            }
            return position;
        }

        /// <summary>
        /// The gap to the first ok person after sorting; 0 for a person not in ok or an excluded
        /// outsider.
        /// </summary>
        public int GetDiffToBest(Person p, bool includeOutsidersInResults)
        {
            int diff = 0;
            if (this.ok.Contains(p))
            {
                if(p.Outsider < 1 || includeOutsidersInResults)
                {
                    this.SortOkByResultsTime(!includeOutsidersInResults);
                    diff = p.ResultTime - this.ok[0].ResultTime;
                }
            }
            return diff;
        }

        public void SortOkByResultsTime(bool handleOutsiders)
        {
            if (this.OK.Count < 1)
                return;
            this.OK.Sort(new TimeComparer(handleOutsiders));
        }

        /// <summary>
        /// Passes true, so outsiders are handled separately by the comparer.
        /// </summary>
        public void SortOkByResultTime()
        {
            SortOkByResultsTime(true);
        }
        
        /// <summary>
        /// Decided by how many courses were loaded into courseCodes; a combined instance has no map
        /// and counts as single-course.
        /// </summary>
        public bool HasMultipleCourses()
        {
            if (this.courseCodes == null)
                return false;
            if (this.courseCodes.Keys.Count > 1)
                return true;
            return false;
        }

        /// <summary>
        /// Null when courseCodes is null, because the exception is caught.
        /// </summary>
        public int[] GetCourseIds()
        {
            int[] ids = null;
            try
            {
                ids = new int[this.courseCodes.Keys.Count];
                int index = 0;
                foreach (int n in this.courseCodes.Keys)
                {
                    ids[index] = n;
                    ++index;
                }
            }
            catch
            {                
            }
            return ids;
        }        
        #endregion New_CategoryPrint_Methods

        #region Combine_Copy_Methods

        /// <summary>
        /// The copy gets the scalar settings and the five lists, each person passed through the
        /// Person(Person) constructor. Results, course maps, split points, relay data,
        /// CategoryDays, timeStamp and dayCount start empty or at their defaults.
        /// </summary>
        public static CategoryPrints Copy(CategoryPrints cp)
        {
            CategoryPrints copy = new CategoryPrints(cp.categoryId, cp.subCategoryId);

            copy.categoryCourseId = cp.categoryCourseId;
            copy.name = cp.name;
            copy.categoryStartTime = cp.categoryStartTime;
            copy.competitionStartTime = cp.competitionStartTime;
            copy.timingAccuracy = cp.timingAccuracy;

            copy.prizes = cp.prizes;
            copy.categoryPrizeAmount = cp.categoryPrizeAmount;
            copy.isSubcategory = cp.isSubcategory;
            copy.disqProposalCount = cp.disqProposalCount;
            copy.timingType = cp.timingType;
            copy.penalty = cp.penalty;

            copy.startNumber = cp.startNumber;
            copy.categoryGender = cp.categoryGender;
            copy.lateFee = cp.lateFee;
            copy.fee = cp.fee;

            // Lists
            copy.didNotStart.AddRange(CopyList(cp.DidNotStart));
            copy.disqualified.AddRange(CopyList(cp.Disqualified));
            copy.didNotFinish.AddRange(CopyList(cp.didNotFinish));
            copy.ok.AddRange(CopyList(cp.OK));
            copy.open.AddRange(CopyList(cp.Open));

            return copy;
        }

        private static List<Person> CopyList(List<Person> list)
        {
            List<Person> copy = new List<Person>();

            if (list != null)
            {
                foreach (Person p in list)
                {
                    copy.Add(new Person(p));
                }
            }

            return copy;
        }

        /// <summary>
        /// Returns null for a null or empty array. The persons are added by reference into a fresh
        /// instance whose ids are -1 and whose result and course dictionaries are null, so only
        /// list-based members work on it.
        /// </summary>
        public static CategoryPrints Combine(CategoryPrints[] catsToCombine)
        {
            if (catsToCombine == null || catsToCombine.Length < 1)
                return null;

            CategoryPrints combined = new CategoryPrints();

            // Lists
            foreach (CategoryPrints cp in catsToCombine)
            {
                if (cp.DidNotFinish.Count > 0)
                    combined.DidNotFinish.AddRange(cp.DidNotFinish);
                if (cp.DidNotStart.Count > 0)
                    combined.DidNotStart.AddRange(cp.DidNotStart);
                if (cp.Disqualified.Count > 0)
                    combined.Disqualified.AddRange(cp.Disqualified);
                if (cp.OK.Count > 0)
                    combined.OK.AddRange(cp.OK);
                if (cp.Open.Count > 0)
                    combined.Open.AddRange(cp.Open);
            }

            return combined;
        }

        private void UpdatePersonClub(Person p)
        {
            // The club becomes the team's club name, followed by a space and the team number when
            // that is positive; team number 2 appends " 2".
            if (PersonsTeams.ContainsKey(p.Id))
            {
                Team t = new Team();
                t.Id = PersonsTeams[p.Id];
                int index = Teams.IndexOf(t);
                if (index >= 0)
                {
                    t = Teams[index];
                    p.Club = t.ClubName;
                    if (t.TeamNo > 0)
                    {
                        p.Club = p.Club + " " + t.TeamNo.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Determines inside of which days this category competed.
        /// With Multiday competitors categories are created for each day which contains them.
        /// These days are then stored to the CategoryDays List. In normal competition this List will contain
        /// Only one day.
        /// </summary>
        /// <param name="db"></param>
        private void ResolveCategorysDays(CompetitionDatabase db)
        {
            // Each day is checked by looking up a category with this print's name, so Name must
            // already be set. A single-day competition adds day 1 without a query.
            if (this.dayCount > 1)
            {
                for (int day = 1; day <= this.dayCount; ++day)
                {
                    Category c = db.GetCategoryByNameOfDay(this.Name, Day.CreateDay(day, day, null));
                    if (c != null)
                        this.CategoryDays.Add(day);
                }
            }
            else
            {
                this.CategoryDays.Add(1);
            }
        }

        #endregion Combine_Copy_Methods

        #region ResultEvent_Methods

        private void AddNewResultEvent(Person p)
        {
            // Timestamped with local DateTime ticks; GetNewResults compares callers' wrappers
            // against these values.
            NewResultEventWrapper w =
                new NewResultEventWrapper(DateTime.Now.Ticks, p);
            this.newResults.Insert(0, w);
        }

        private void ClearLists()
        {
            // Only the status lists and results are cleared; course data, split points, relay maps
            // and CategoryDays are kept.
            this.didNotStart.Clear();
            this.disqualified.Clear();
            this.didNotFinish.Clear();
            this.ok.Clear();
            this.open.Clear();
            this.results.Clear();
        }

        private void SetTimeStamp()
        {
            DateTime time = DateTime.Now;
            // Year, then two digits each for month, day, hour, minute and second, parsed as one
            // long; the resolution is one second.
            string value = String.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}",time.Year,  time.Month, time.Day,
                time.Hour, time.Minute, time.Second);
            this.timeStamp = Convert.ToInt64(value);
        }

        private void ReadNewResultsList()
        {
            // Only clears the event list.
            this.newResults.Clear();
        }

        #endregion ResultEvent_Methods
        
        private int GetOfficialCount(bool includeOutsidersInResult)
        {
            // Counts all five status lists, open and DNS included, leaving out outsiders unless
            // they are included in results.
            int officialCompetitors = 0;

            if (this.ok.Count > 0)
            {
                if (includeOutsidersInResult)
                    officialCompetitors += ok.Count;
                else
                {
                    foreach (Person p in this.ok)
                    {
                        if (p.Outsider < 1)
                            ++officialCompetitors;
                    }
                }
            }
            if (this.didNotFinish.Count > 0)
            {
                if (includeOutsidersInResult)
                    officialCompetitors += didNotFinish.Count;
                else
                {
                    foreach (Person p in this.didNotFinish)
                    {
                        if (p.Outsider < 1)
                            ++officialCompetitors;
                    }
                }
            }
            if (this.didNotStart.Count > 0)
            {
                if (includeOutsidersInResult)
                    officialCompetitors += didNotStart.Count;
                else
                {
                    foreach (Person p in this.didNotStart)
                    {
                        if (p.Outsider < 1)
                            ++officialCompetitors;
                    }
                }
            }
            if (this.disqualified.Count > 0)
            {
                if (includeOutsidersInResult)
                    officialCompetitors += disqualified.Count;
                else
                {
                    foreach (Person p in this.disqualified)
                    {
                        if (p.Outsider < 1)
                            ++officialCompetitors;
                    }
                }
            }
            if (this.open.Count > 0)
            {
                if (includeOutsidersInResult)
                    officialCompetitors += open.Count;
                else
                {
                    foreach (Person p in this.open)
                    {
                        if (p.Outsider < 1)
                            ++officialCompetitors;
                    }
                }
            }
            return officialCompetitors;
        }


            /// <summary>
            /// True only when the person has an entry with a positive total for every control from
            /// 1 to controlPointOrder. PrepareSplitTimes never stores entries for non-meaningful
            /// controls, so one before this order makes the check false.
            /// </summary>
            private bool IsPersonsTotalTimeCountableForSplits(int controlPointOrder, Dictionary<int, PersonSplitTimeData> splitTimeData)
            {
                for (int i = 1; i <= controlPointOrder; ++i)
                {
                    if (!splitTimeData.ContainsKey(i))
                    {
                        return false;
                    }
                    if (splitTimeData[i].TotalTime <= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// Sorts ok, then takes leading persons until a position exceeds maxPosition, ties at
            /// the cut included. The walk stops at the first outsider when outsiders are excluded.
            /// </summary>
            private List<Person> GetBest(int maxPosition, bool includeOutsidersInResults)
            {
                List<Person> list = new List<Person>();
                this.SortOkByResultsTime(!includeOutsidersInResults);
                foreach (Person p in this.ok)
                {
                    if(p.Outsider>0 && !includeOutsidersInResults)
                        break;

                    int position = this.GetPositionForTime(p.ResultTime, false, includeOutsidersInResults);
                    if (position > maxPosition)
                        break;
                    list.Add(p);
                }
                return list;
            }

        /// <summary>
        /// Dictionary.Add throws when the same id is present in two lists.
        /// </summary>
        private Dictionary<int, Person> GetPersonsById()
        {
            Dictionary<int, Person> personsById = new Dictionary<int, Person>();

            AddToDictionary(this.ok, personsById);
            AddToDictionary(this.disqualified, personsById);
            AddToDictionary(this.didNotFinish, personsById);
            AddToDictionary(this.didNotStart, personsById);
            AddToDictionary(this.open, personsById);

            return personsById;
        }

        private void AddToDictionary(List<Person> persons, Dictionary<int, Person> personsByIds)
        {
            foreach (Person p in persons)
            {
                personsByIds.Add(p.Id, p);
            }
        }

        /// <summary>
        /// Passing true sends 0 as the category id. The team maps and team list are replaced, and
        /// teams are sorted alphabetically. Each person found in the status lists is then appended
        /// to their leg's list; persons not loaded are skipped.
        /// </summary>
        private void ReadRelayContent(CompetitionDatabase db, bool byCourses)
        {
            Dictionary<int, List<int>> catsAndCourses = null;
            Dictionary<int, int> personTeamIds, personLegIds;
            List<Team> teams;
            int catId = this.categoryId;
            if (byCourses)
            {
                catId = 0;
            }
            db.GetTeamPersonRelations(catId, out catsAndCourses, out personTeamIds,
                out personLegIds, out teams);

            this.PersonsTeams = personTeamIds;
            this.Teams = teams;
            this.Teams.Sort(TeamSorter.CreateAlphabeticalSorter());

            Dictionary<int, Person> personsById = GetPersonsById();

            foreach (int pId in personLegIds.Keys)
            {
                if (personsById.ContainsKey(pId))
                {
                    Person p = personsById[pId];
                    int leg = personLegIds[pId];
                    if (this.PersonsByLeg.ContainsKey(leg))
                    {
                        this.PersonsByLeg[leg].Add(p);
                    }
                    else
                    {
                        List<Person> persons = new List<Person>();
                        persons.Add(p);
                        this.PersonsByLeg.Add(leg, persons);
                    }
                }
            } 
        }

        /// <summary>
        /// Moves the person to the end of the first leg list holding them. When Person equality
        /// matches by id, the refreshed object takes the place of the old one.
        /// </summary>
        private void NewRelayResult(Person p)
        {
            // move to other end of the list
            foreach (int leg in this.PersonsByLeg.Keys)
            {
                if (this.PersonsByLeg[leg].Contains(p))
                {
                    this.PersonsByLeg[leg].Remove(p);
                    this.PersonsByLeg[leg].Add(p);
                    break;
                }
            }
        }

        private void NewRelayPersonModify(Person p)
        {
        }

        public List<TeamLegResult> GetTeamLegResults(int leg, bool resultsByTeam)
        {
            List<TeamLegResult> ret = new List<TeamLegResult>();
            if (this.PersonsByLeg.ContainsKey(leg))
            {
                // The leg count passed on is the number of leg keys.
                RelayLegResultsCalculator rlrc = new RelayLegResultsCalculator(null);
                ret = rlrc.CalculateRelayLegResults(this.PersonsByLeg, this.PersonsTeams,
                    this.Teams, leg, this.PersonsByLeg.Keys.Count, resultsByTeam);
            }
            return ret;
        }

        public List<TeamFinalResult> GetTeamFinalResults()
        {
            List<TeamFinalResult> ret = new List<TeamFinalResult>();

            RelayFinalResultsCalculator rfrc = new RelayFinalResultsCalculator(null);
            ret = rfrc.CalculateRelayFinalResults(this.PersonsByLeg, this.PersonsTeams, Teams);
           
            return ret;
        }

        public List<Team> GetTeams()
        {
            return this.Teams;
        }
        
        public string GetTeamName(Person p)
        {
            if (this.PersonsTeams.ContainsKey(p.Id))
            {
                int id = this.PersonsTeams[p.Id];
                Team check = new Team();
                check.Id = id;

                int index = Teams.IndexOf(check);
                if (index >= 0)
                {
                    check = Teams[index];
                    string name = check.ClubName;
                    if(check.TeamNo>0)
                    {
                        name += " " + check.TeamNo;
                    }
                    return name;

                }

            }
            return "";
        }

        public Person GetPerson(int leg, Team team)
        {
            Person teamPerson = null;    
            if (this.PersonsByLeg.ContainsKey(leg))
            {
                List<Person> persons = this.PersonsByLeg[leg];
                foreach(Person p in persons)
                {
                    if (this.PersonsTeams.ContainsKey(p.Id) && this.PersonsTeams[p.Id]== team.Id)
                    {
                        teamPerson = p;
                        break;
                    }
                }
            }
            return teamPerson;
        }

        public List<double> GetCourseLengthsOfLegs()
        {
            List<double> data = new List<double>();
            bool allZero = true;
            // Each leg's length is the longest course among its persons. If any leg has no
            // persons, or every length is 0, the result is an empty list. Example: legs with 5.2
            // and 0 give [5.2, 0].
            foreach (int leg in this.PersonsByLeg.Keys)
            {
                double legLength = 0;
                if (this.PersonsByLeg[leg].Count > 0)
                {
                    foreach (Person p in this.PersonsByLeg[leg])
                    {
                        if (p.CourseId > 0 && this.courseData.ContainsKey(p.CourseId))
                        {
                            double tempLength = this.courseData[p.CourseId].Length;
                            if (tempLength > legLength)
                                legLength = tempLength;
                        }
                    }
                    data.Add(legLength);
                    if (legLength > 0)
                        allZero = false;
                }
            }
            if (data.Count != this.PersonsByLeg.Keys.Count || allZero)
            {
                //reset
                data = new List<double>();
            }
            return data;
        }

        /// <summary>
        /// The longest course among the leg's persons; 0 for an unknown leg or when no person has a
        /// known course.
        /// </summary>
        public double GetCourseLengthOfLeg(int leg)
        {
            double result = 0;
            if (this.PersonsByLeg.ContainsKey(leg))
			{
                if (this.PersonsByLeg[leg].Count > 0)
                {
                    foreach (Person p in this.PersonsByLeg[leg])
                    {
                        if (p.CourseId > 0 && this.courseData.ContainsKey(p.CourseId))
                        {
                            double tempLength = this.courseData[p.CourseId].Length;
                            if (tempLength > result)
                                result = tempLength;
                        }
                    }                    
                }
            }
            return result;
        }

        public int GetLegCount()
        {
            return this.PersonsByLeg.Keys.Count;
        }

        public override bool Equals(object o)
        {
            // DBNull gives false. Any other argument is cast to CategoryPrints, so a different
            // type fails the cast.
            if (DBNull.Value.Equals(o))
            {
                return false;
            }
            if (this.categoryId == ((CategoryPrints)o).categoryId && this.subCategoryId == ((CategoryPrints)o).subCategoryId)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public static bool operator ==(CategoryPrints cp1, CategoryPrints cp2)
        {
            // Two null operands are equal; exactly one null operand is unequal.
            if ((object)cp1 == null && (object)cp2 != null)
                return false;
            if ((object)cp2 == null && (object)cp1 != null)
                return false;

            if ((object)cp1 == null && (object)cp2 == null)
                return true;

            if (cp1.categoryId == cp2.categoryId && cp1.subCategoryId == cp2.subCategoryId)
                return true;
            return false;
        }

        public static bool operator !=(CategoryPrints cp1, CategoryPrints cp2)
        {
            if ((object)cp1 == null && (object)cp2 != null)
                return true;
            if ((object)cp2 == null && (object)cp1 != null)
                return true;

            if ((object)cp1 == null && (object)cp2 == null)
                return false;

            if (cp1.categoryId != cp2.categoryId || cp1.subCategoryId != cp2.subCategoryId)
                return true;
            return false;
        }

        /// <summary>
        /// Sorts each person into a list by status, counting DIDNOTCHECKIN persons as proposals in
        /// ok. An unknown status adds no one. A person's results are taken only when none are
        /// stored yet, and the stamp is not refreshed.
        /// </summary>
        public void AddRange(IEnumerable<Person> persons, Dictionary<int, Results[]> results)
        {
            foreach (Person p in persons)
            {
                switch (p.CheckingStatus)
                {
                    case Person.CHECKING_STATUS_OK:
                        this.OK.Add(p);
                        break;
                    case Person.CHECKING_STATUS_DIDNOTCHECKIN:
                        this.OK.Add(p);
                        ++this.disqProposalCount;
                        break;
                    case Person.CHECKING_STATUS_DQ:
                        this.Disqualified.Add(p);
                        break;
                    case Person.CHECKING_STATUS_DNF:
                        this.DidNotFinish.Add(p);
                        break;
                    case Person.CHECKING_STATUS_DNS:
                        this.DidNotStart.Add(p);
                        break;
                    case Person.CHECKING_STATUS_OPEN:
                        this.Open.Add(p);
                        break;
                }

                if (results.ContainsKey(p.Id) && !this.results.ContainsKey(p.Id))
                {
                    this.results.Add(p.Id, results[p.Id]);                    
                }
            }
        }
    }
}
