/*
 * Imports relay teams from a delimited timing-system export in which each line is one team member.
 * Read feeds every line to ManageLineContent, which checks the class, leg, name, chip number, club
 * and course, and collects one container per valid line. ProcessCollectedContent then groups the
 * collected lines by class, club and team number, and AddTeam stores each group as a team with its
 * members in leg order. Lines that fail a check are reported and left out, and a team with a
 * missing or repeated leg is rejected as a whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Import
{
    /// <summary>
    /// The settings, observer, report methods and class and course lookups used here come from the
    /// TeamImporter base class.
    /// </summary>
    internal class TeamImporterETiming : TeamImporter
    {
        private const int COLUMN_CATEGORY = 22;
        private const int COLUMN_CLUB_NAME = 3;
        private const int COLUMN_TEAM_COMPETITION_NUMBER = 6;
        private const int COLUMN_TEAM_NUMBER = 10;
        private const int COLUMN_COMPETITOR_FIRST_NAME = 0;
        private const int COLUMN_COMPETITOR_LAST_NAME = 1;
        private const int COLUMN_COMPETITOR_CARD_NUMBER = 7;
        private const int COLUMN_COMPETITOR_LEG_NUMBER = 11;
        private const int COLUMN_LEG_COURSE_NAME = 4;
        /// <summary>
        /// One more than the highest column index read (the class column, 22), so a line with fewer
        /// columns is ignored without a report.
        /// </summary>
        private const int COLUMN_MINIMUM_NUMBER_OF_COLUMNS_NEEDED = 23;

        /// <summary>
        /// Holds one container per accepted line; it is filled by ManageLineContent, read by
        /// ProcessCollectedContent, and reset on every Read.
        /// </summary>
        private List<ImportTeamContainer> _importedLines;

        protected override bool NeedCategories() { return true; }
        protected override bool NeedCourses() { return true; }

        protected override bool Read()
        {
            _importedLines = new List<ImportTeamContainer>();
            CsvFileReader reader = new CsvFileReader(OnLineReadEvent, _settings.Encoding, _settings.Delimiter, true);
            string filePath = _observer.GetFileToProcess();
            // With no file given by the observer, the user is asked to choose one.
            if (filePath == null || filePath == "")
                return reader.QueryFileAndRead("eTiming (*.csv) | *.csv|eTiming (*.txt) | *.txt");
            else
                return reader.Read(filePath);
        }

        protected override void ManageLineContent(string[] split, int lineNumber)
        {
            try
            {
                if (split == null || split.Length < COLUMN_MINIMUM_NUMBER_OF_COLUMNS_NEEDED)
                    return;
                
                // Class names are looked up in lower case, so the lookup is assumed to be keyed in
                // lower case.
                string categoryName = split[COLUMN_CATEGORY] ?? "";
                Category category;                
                if (_categoriesByName.TryGetValue(categoryName.ToLower(), out category))
                {
                    // A missing or invalid course gives 0, and the line is still imported with
                    // that value.
                    int courseId = GetCourseId(split, lineNumber, category);
                    int leg = GetLeg(split, lineNumber, category);
                    // GetLeg has already reported a leg outside 1 to the class leg count, so the
                    // line is simply dropped here.
                    if (leg < 1)
                        return;
                    string firstName = split[0] ?? "";
                    string lastName = split[1] ?? "";
                    // With FirstNameFirst, "Anna" and "Berg" give "Anna Berg", otherwise "Berg
                    // Anna"; if both are empty the result is a single space, which counts as
                    // blank.
                    string name = _settings.FirstNameFirst ? firstName + " " + lastName : lastName + " " + firstName;                    
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        ReportNameNotSet(lineNumber, leg);
                        return;
                    }
                    // The chip check compares against lines collected so far, so a duplicate chip
                    // number is only found on the later of the two lines.
                    int cardNumber = GetCardNumber(split, lineNumber, leg);
                    string clubName = GetClubName(split, lineNumber);
                    if (string.IsNullOrWhiteSpace(clubName))
                        return;
                    Person person = new Person(Database.CurrentCompetitionDay) { CardNo = cardNumber, Name = name, CourseId = courseId };
                    string relayTeamName = split[COLUMN_TEAM_COMPETITION_NUMBER];
                    string relayTeamNumber = split[COLUMN_TEAM_NUMBER];
                    // Every line makes its own container; lines of the same team are joined only
                    // later, by grouping.
                    ImportTeamContainer container = ImportTeamContainer.CreateOneForEachLine(category, clubName, relayTeamName, relayTeamNumber, leg, person, lineNumber);
                    if (container != null)
                        _importedLines.Add(container);
                    else
                        ReportLineError(lineNumber);
                }
                else
                {
                    ReportNotValidCategory(lineNumber);
                }                
            }
            catch (Exception ex)
            {
                // Any unexpected error rejects only this line and is logged, and reading carries
                // on.
                ReportLineError(lineNumber);
                _observer.Log("TeamImporterETiming::ManageLineContent", ex);
            }
        }

        protected override bool ProcessCollectedContent()
        {
            try
            {
                // A team is identified by class, club name and team number together, so equal team
                // numbers in different clubs make separate teams.
                foreach (var categoryGroup in _importedLines.GroupBy(team => team.Category))
                {
                    foreach (var clubGroup in categoryGroup.GroupBy(team => team.Team.ClubName))
                    {
                        foreach (var teamNumberGroup in clubGroup.GroupBy(team => team.Team.TeamNo))
                        {
                            AddTeam(teamNumberGroup, categoryGroup.Key);   
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _observer.Log("TeamImporterETiming::ProcessCollectedContent", ex);
                return false;
            }
        }

        /// <summary>
        /// Stores one team only if it has exactly one line per leg; otherwise it reports the team
        /// and stores nothing.
        /// </summary>
        private void AddTeam(IGrouping<int, ImportTeamContainer> personsOfTeam, Category category)
        {            
            int personCount = personsOfTeam.Count();
            // Example: with a leg count of 3, lines for legs 1, 2 and 2 pass this count check, but
            // leg 2 is then found twice and the team is rejected.
            if (personCount == category.RelayLegAmount && personCount > 0)
            {
                // Collects the members in leg order, whatever order their lines had in the file.
                List<Person> correctOrderList = new List<Person>();
                for (int leg = 1; leg <= category.RelayLegAmount; leg++)
                {
                    int countOfLegs = personsOfTeam.Count(container => container.Leg == leg);
                    if (countOfLegs == 1)
                    {
                        correctOrderList.Add(personsOfTeam.Single(container => container.Leg == leg).Legs.First());
                    }                    
                    else if (countOfLegs > 1)
                    {
                        ReportInvalidNumberOfCompetitors(personsOfTeam.First(container=>container.Leg == leg));
                        return;
                    }
                    else
                    {
                        // No line for this leg: the report points at the first line of the team.
                        ReportInvalidNumberOfCompetitors(personsOfTeam.First());
                        return;
                    }
                }
                ImportTeamContainer container2 = personsOfTeam.First();
                // The first container supplies the team's class, club and number for the whole
                // group.
                Team team = container2.Team;

                if (FindTeam(team.CategoryId, team.ClubName, team.TeamNo) != null)
                {
                    ReportTeamAlreadyExists(container2);
                    return;
                }
                else
                {
                    // AddNewTeam creates the team and its member records; the members are then
                    // filled in from the file below.
                    if (!AddNewTeam(team, container2.LegCount))
                        return;
                }

                List<Person> persons = GetPersonsOfTeam(team.Id);
                int legInOrder = 1;
                foreach (Person correctOrderPerson in correctOrderList)
                {
                    // The stored members are matched by position, so the first stored member gets
                    // leg 1's name, chip and course.
                    Person personToBeUpdated = persons[legInOrder - 1];
                    personToBeUpdated.Name = correctOrderPerson.Name;
                    personToBeUpdated.CardNo = correctOrderPerson.CardNo;
                    personToBeUpdated.CourseId = correctOrderPerson.CourseId;
                    ModifyPerson(personToBeUpdated);
                    legInOrder++;
                }                
            }
            else
            {
                ReportInvalidNumberOfCompetitors(personsOfTeam.First());
            }                
        }

        /// <summary>
        /// Returns the leg from the line if it lies between 1 and the class leg count, otherwise
        /// reports the line and returns 0.
        /// </summary>
        private int GetLeg(string[] split, int lineNumber, Category category)
        {
            int cardNumber;
            // A failed parse leaves the out value at 0, which is the number used in the report
            // below.
            if (int.TryParse(split[COLUMN_COMPETITOR_LEG_NUMBER] ?? "0", out cardNumber))
            {
                if (cardNumber < 1 || cardNumber > category.RelayLegAmount)
                {
                    ReportNameNotSet(lineNumber, cardNumber);
                }
                else
                {
                    return cardNumber;
                }
            }
            else
            {
                ReportNameNotSet(lineNumber, cardNumber);
            }

            return 0;
        }

        /// <summary>
        /// Returns the course id only if the named course exists and belongs to the class's first
        /// sub-class; a blank name gives 0 without a report.
        /// </summary>
        private int GetCourseId(string[] split, int lineNumber, Category category)
        {
            string courseName = split[COLUMN_LEG_COURSE_NAME];
            if (string.IsNullOrWhiteSpace(courseName))
                return 0;
            if (_coursesByName.ContainsKey(courseName))
            {
                Course course = _coursesByName[courseName];
                if (category.SubCategories.Values[0].CourseIdList.Contains(course.Id))
                {   
                    return course.Id;
                }
                else
                {
                    ReportInvalidCourse(lineNumber);
                }
            }
            else
            {
                ReportInvalidCourse(lineNumber);
            }
            return 0;            
        }

        /// <summary>
        /// Returns the chip number, or 0 when it is blank, not a number, below 1, or already used
        /// by a collected line.
        /// </summary>
        private int GetCardNumber(string[] split, int lineNumber, int leg)
        {
            int cardNumber;
            string cardNumberStr = split[COLUMN_COMPETITOR_CARD_NUMBER];
            if (string.IsNullOrWhiteSpace(cardNumberStr))
            {
                return 0;
            }
            if (int.TryParse(cardNumberStr, out cardNumber))
            {
                if (cardNumber < 1)
                {
                    return 0;
                }
                else if (_importedLines.SelectMany(team => team.Legs).Any(person => person.CardNo == cardNumber))
                {
                    ReportCardAlreadyFound(lineNumber, leg);
                }
                else
                {
                    return cardNumber;
                }
            }
            return 0;
        }

        private string GetClubName(string[] split, int lineNumber)
        {
            // The club name is returned even when blank; the caller uses the blank result to drop
            // the line after it has been reported here.
            string clubName = split[COLUMN_CLUB_NAME];
            if (string.IsNullOrWhiteSpace(clubName))
            {
                ReportInvalidTeam(lineNumber);
            }
            return clubName;            
        }
    }
}
