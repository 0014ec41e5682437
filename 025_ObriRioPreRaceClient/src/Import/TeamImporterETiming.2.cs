/*
 * Imports relay teams from a delimited text file in two phases. Read resets the line buffer and
 * starts a CsvFileReader with OnLineReadEvent as its callback. ManageLineContent checks one line's
 * columns and buffers an ImportTeamContainer, or reports the line and drops it.
 * ProcessCollectedContent then groups the buffered lines by category, club name and team number.
 * For each group, AddTeam checks that every leg is filled exactly once, creates the team, and
 * copies name, card and course onto the persons stored for it. Read must run first, because it
 * creates the buffer that the other steps use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Import
{
    /// <summary>
    /// Support Manual / Imports / Teammen / Eksempel på timingfil
    /// </summary>
    internal class TeamImporterETiming : TeamImporter
    {
        /// <summary>
        /// The column indexes are zero-based positions within one split line.
        /// </summary>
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
        /// Set to one more than the highest index used (category at 22), so every indexed access
        /// below stays within the array.
        /// </summary>
        private const int COLUMN_MINIMUM_NUMBER_OF_COLUMNS_NEEDED = 23; // 0-based
        /// <summary>
        /// Filled by ManageLineContent and read by ProcessCollectedContent. GetCardNumber also
        /// reads it to find duplicate cards among the lines read so far.
        /// </summary>
        List<ImportTeamContainer> _importedLines;

        /// <summary>
        /// Both overrides return true, and this importer looks up names in _categoriesByName and
        /// _coursesByName.
        /// </summary>
        protected override bool NeedCategories()
        {
            return true;
        }

        protected override bool NeedCourses()
        {
            return true;
        }

        protected override bool Read()
        {
            _importedLines = new List<ImportTeamContainer>();
            ObriRio.UtilityClasses.CsvFileReader csvReader = new UtilityClasses.CsvFileReader(OnLineReadEvent, _settings.Encoding, _settings.Delimiter, true);
            string fileName = _observer.GetFileToProcess();

            // A null or empty file name lets the user pick the file through a dialog limited to
            // .csv and .txt files.
            if (fileName == null || fileName == "")
                return csvReader.QueryFileAndRead("eTiming (*.csv) | *.csv|eTiming (*.txt) | *.txt");
            return csvReader.Read(fileName);
        }

        protected override void ManageLineContent(string[] split, int lineNumber)
        {
            try
            {
                // A short or null line is skipped without any report.
                if (split == null || split.Length < COLUMN_MINIMUM_NUMBER_OF_COLUMNS_NEEDED)
                    return;
                string category = split[COLUMN_CATEGORY] ?? "";
                Category cat;
                // The category name is lower-cased before the lookup. An unknown category is
                // reported and the line is dropped.
                if (!_categoriesByName.TryGetValue(category.ToLower(), out cat))
                {
                    ReportNotValidCategory(lineNumber);
                    return;
                }
                // An empty or invalid course gives 0, and the line is still kept.
                int courseID = GetCourseId(split, lineNumber, cat);
                int leg = GetLeg(split, lineNumber, cat);
                // GetLeg has already reported a bad leg, so here the line is only dropped.
                if (leg < 1)
                    return;
                string firstName = split[COLUMN_COMPETITOR_FIRST_NAME] ?? "";
                string lastName = split[COLUMN_COMPETITOR_LAST_NAME] ?? "";
                // With "Kari" and "Nordmann", FirstNameFirst gives "Kari Nordmann" and otherwise
                // "Nordmann Kari". When both are empty the name is a single space, which the check
                // below rejects.
                string name = _settings.FirstNameFirst ? firstName + " " + lastName : lastName + " " + firstName;
                if (String.IsNullOrWhiteSpace(name))
                {
                    ReportNameNotSet(lineNumber, leg);
                    return;
                }
                // A missing, invalid or duplicate card gives 0, and the line is still kept.
                int cardNumber = GetCardNumber(split, lineNumber, leg);
                string clubName = GetClubName(split, lineNumber);
                // GetClubName has already reported a blank club, so the line is just dropped here.
                if (string.IsNullOrWhiteSpace(clubName))
                    return;

                Person person = new Person(Database.CurrentCompetitionDay);
                person.CardNo = cardNumber;
                person.Name = name;
                person.CourseId = courseID;
                string competitionNumber = split[COLUMN_TEAM_COMPETITION_NUMBER];
                string teamNumber = split[COLUMN_TEAM_NUMBER];
                // The competition and team numbers are passed as the raw column text. A null
                // result means the container could not be built, and the line is reported.
                ImportTeamContainer importLine = ImportTeamContainer.CreateOneForEachLine(cat, clubName, competitionNumber, teamNumber, leg, person, lineNumber);
                if (importLine != null)
                {
                    _importedLines.Add(importLine);
                }
                else
                {
                    ReportLineError(lineNumber);
                }
            }
            catch (Exception ex)
            {
                // Every exception from this line is reported and logged here and goes no further.
                ReportLineError(lineNumber);
                _observer.Log("TeamImporterETiming::ManageLineContent", ex);
            }
        }

        /// <summary>
        /// Returns false only when an exception escapes. Teams rejected inside AddTeam are
        /// reported, but the method still returns true.
        /// </summary>
        protected override bool ProcessCollectedContent()
        {
            try
            {
                // First group by categeory
                var categories = from teamInfo in _importedLines
                                 group teamInfo by teamInfo.Category;

                foreach (var category in categories)
                {
                    var clubs = from t in category
                                group t by t.Team.ClubName;

                    foreach (var club in clubs)
                    {
                        var noTeamsInClub = from t in club
                                            group t by t.Team.TeamNo;

                        foreach (var oneTeamInClub in noTeamsInClub)
                        {
                            AddTeam(oneTeamInClub, category.Key);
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
        /// The group is rejected unless its size equals the category's leg count and each leg from
        /// 1 to that count appears exactly once. For example, with 3 legs, lines for legs 1, 1 and
        /// 3 pass the count check. The loop then finds two lines for leg 1 and reports the first of
        /// them.
        /// </summary>
        private void AddTeam(IGrouping<int, ImportTeamContainer> personsOfTeam, Category category)
        {
            int countPersons = personsOfTeam.Count();
            if (countPersons != category.RelayLegAmount || countPersons <= 0)
            {
                ReportInvalidNumberOfCompetitors(personsOfTeam.First());
                return;
            }

            // Assembly all persons of the team according to the leg. Refuse if not valid or contained all legs.
            List<Person> persons = new List<Person>(); // We need this list for persons, since the PErson class from the tim file does not contain the id !!

            for (int leg = 1; leg <= category.RelayLegAmount; ++leg)
            {
                int countCompetitors = personsOfTeam.Count(container => container.Leg == leg);
                if (countCompetitors == 1)
                {
                    // Each buffered line holds a single person, its first entry in Legs.
                    persons.Add((personsOfTeam.Single(container => container.Leg == leg)).Legs.First());
                }
                else if (countCompetitors > 1)
                {
                    ReportInvalidNumberOfCompetitors(personsOfTeam.First(container => container.Leg == leg));
                    return;
                }
                else
                {
                    ReportInvalidNumberOfCompetitors(personsOfTeam.First());
                    return;

                }
            }

            ImportTeamContainer start = personsOfTeam.First();
            Team team = start.Team;
            // A team with the same category, club name and team number is reported, and the team
            // is not created.
            if (FindTeam(team.CategoryId, team.ClubName, team.TeamNo))
            {
                ReportTeamAlreadyExists(start);
                return;
            }
            if (!AddNewTeam(team, start.LegCount))
            {
                return;
            }

            // The imported person for leg n is copied onto element n−1 of the stored team's
            // persons, so that list is used in leg order.
            List<Person> personsOfTeam2 = GetPersonsOfTeam(team.Id);
            int leg2 = 1;
            foreach (Person personFromImport in persons)
            {
                Person person = personsOfTeam2[leg2 - 1];
                person.Name = personFromImport.Name;
                person.CardNo = personFromImport.CardNo;
                person.CourseId = personFromImport.CourseId;
                ModifyPerson(person);
                ++leg2;
            }
        }

        /// <summary>
        /// Returns a leg between 1 and the category's leg count. Anything else is reported and
        /// gives 0. For example, with 4 legs, both "5" and "abc" give 0.
        /// </summary>
        private int GetLeg(string[] split, int lineNumber, Category category)
        {
            string legAsString = split[COLUMN_COMPETITOR_LEG_NUMBER] ?? "0";
            int leg;

            if (int.TryParse(legAsString, out leg))
            {
                if (leg < 1 || leg > category.RelayLegAmount)
                {
                    ReportNameNotSet(lineNumber, leg);
                }
                else
                {
                    return leg;
                }
            }
            else
            {
                ReportNameNotSet(lineNumber, leg);
            }

            return 0;
        }

        /// <summary>
        /// A course is accepted only if its id is in the CourseIdList of the first entry of the
        /// category's SubCategories. An unknown or disallowed course name is reported, and both
        /// that case and a blank name return 0.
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
                    return course.Id;
                else
                    ReportInvalidCourse(lineNumber);
            }
            else
                ReportInvalidCourse(lineNumber);
            return 0;
        }

        /// <summary>
        /// Get and test the card number
        /// </summary>
        /// <returns>The valid card number, or 0 if not valid.</returns>
        private int GetCardNumber(string[] split, int lineNumber, int leg)
        {
            // A blank, non-numeric or non-positive number gives 0 without a report. Only a
            // duplicate is reported, and it is checked just against lines already buffered from
            // this file.
            string cardNumberAsString = split[COLUMN_COMPETITOR_CARD_NUMBER];
            if (string.IsNullOrWhiteSpace(cardNumberAsString))
                return 0;

            int cardNumber;
            if (int.TryParse(cardNumberAsString, out cardNumber))
            {
                if (cardNumber < 1)
                    return 0;

                IEnumerable<Person> allExisting = _importedLines.SelectMany(team => team.Legs);
                if (allExisting.Any(person => person.CardNo == cardNumber))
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

        /// <summary>
        /// The club name is returned even when blank, after the report, and the caller then drops
        /// the line.
        /// </summary>
        private string GetClubName(string[] split, int lineNumber)
        {
            string clubName = split[COLUMN_CLUB_NAME];
            if (string.IsNullOrWhiteSpace(clubName))
                ReportInvalidTeam(lineNumber);
            return clubName;
        }
    }
}
