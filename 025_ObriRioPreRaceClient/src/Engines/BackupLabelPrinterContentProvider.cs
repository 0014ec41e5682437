/*
 * Builds the content of backup labels for the current day's competitors. Competitions of type 3
 * take the relay path and all others take the individual path, and each path orders the persons by
 * the requested sort. Relay labels take the club and competition number from the person's team
 * through the person-to-team map. Individual labels take them from the person. Shared helpers
 * resolve the card text, category, course and start time for both paths. Any exception is logged,
 * and the labels built up to that point are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Engines
{
    public static class BackupLabelPrinterContentProvider
    {
        /// <summary>
        /// Club sorts by club, or by team name for relays, then by name; StartTime sorts by a start
        /// time then by name; StartAndStartTime sorts by the resolved start, then by start time.
        /// </summary>
        public enum SortTypes { StartAndStartTime, StartTime, Club }

        /// <summary>
        /// Never throws: the helpers fill retval in place, so a failure part-way returns the labels
        /// added before it. log may be null.
        /// </summary>
        public static List<BackupLabelContent> ResolveContent(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, ILogProvider log)
        {
            var retval = new List<BackupLabelContent>();

            try
            {
                // Any competition type other than 3 is treated as individual.
                if (db.GetCompetition().CompetitionType == 3)
                {
                    // we have a relay competition
                    ResolveContentForRelayCompetition(db, sortBy, language, retval);
                }
                else
                {
                    ResolveContentForIndividualCompetition(db, sortBy, language, retval);
                }
            }
            catch (Exception ex)
            {
                if (log != null) log.FireLog("BackupLabelPrinterContentProvider::ResolveContent() : " + ex.Message);
            }

            return retval;
        }

        private static void ResolveContentForRelayCompetition(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, List<BackupLabelContent> retval)
        {
            Dictionary<int, int> personsTeam;
            Dictionary<int, List<int>> teamsPersons;
            Dictionary<int, int> personLeg;
            List<Team> teams;
            // Only personsTeam and teams are used below. personsTeam maps a person id to the id of
            // that person's team.
            db.GetTeamPersonRelations(0, out teamsPersons, out personsTeam, out personLeg, out teams);

            Dictionary<int, Category> allCategoriesOfDay = db.GetCategoriesOfCurrentDayById();
            Dictionary<int, Course> allCoursesOfDay = db.GetCoursesOfCurrentDayById();
            Person[] personsOfDay = db.GetAllPersonsOfCurrentDay();

            db.GetCompetition().GetTimingAccuracy();

            if (personsOfDay != null)
            {
                foreach (Person person in GetOrderedPersonsRelay(sortBy, personsOfDay, allCategoriesOfDay, personsTeam, teams))
                {
                    string club = "";
                    string comp = "";
                    // A person missing from the team map, or whose team id matches no team, gets
                    // an empty club and competition number.
                    if (personsTeam.ContainsKey(person.Id))
                    {
                        Team foundTeam = teams.FirstOrDefault(t => t.Id == personsTeam[person.Id]);
                        if (foundTeam != null)
                        {
                            club = foundTeam.ClubName;
                            // Example: club "Forest OK" with TeamNo 2 gives "Forest OK 2"; a
                            // TeamNo of 0 or less leaves just the club name.
                            if (foundTeam.TeamNo > 0)
                            {
                                club = club + " " + foundTeam.TeamNo;
                            }
                            // The relay competition number is the team's, so every leg runner of a
                            // team shows the same number.
                            comp = foundTeam.CompNo.ToString();
                        }
                    }

                    retval.Add(new BackupLabelContent()
                    {
                        Card = GetCard(language, person),
                        Name = person.Name,
                        ClubName = club,
                        CategoryName = GetCategory(allCategoriesOfDay, person),
                        CourseName = GetCourse(allCategoriesOfDay, allCoursesOfDay, person),
                        StartTime = Utilities.FormatStartTime(true, person.StartTime),
                        CompetitionNumber = comp
                    });
                }
            }
        }

        private static void ResolveContentForIndividualCompetition(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, List<BackupLabelContent> retval)
        {
            Dictionary<int, Category> allCategoriesOfDay = db.GetCategoriesOfCurrentDayById();
            Dictionary<int, Course> allCoursesOfDay = db.GetCoursesOfCurrentDayById();
            Person[] personsOfDay = db.GetAllPersonsOfCurrentDay();

            db.GetCompetition().GetTimingAccuracy();

            if (personsOfDay != null)
            {
                foreach (Person person in GetOrderedPersonsIndividual(sortBy, personsOfDay, allCategoriesOfDay))
                {
                    retval.Add(new BackupLabelContent()
                    {
                        Card = GetCard(language, person),
                        Name = person.Name,
                        ClubName = person.Club,
                        CategoryName = GetCategory(allCategoriesOfDay, person),
                        CourseName = GetCourse(allCategoriesOfDay, allCoursesOfDay, person),
                        StartTime = Utilities.FormatStartTime(true, person.StartTime),
                        CompetitionNumber = person.CompNo.ToString()
                    });
                }
            }
        }

        #region Helpers

        private static IOrderedEnumerable<Person> GetOrderedPersonsIndividual(SortTypes sortBy, Person[] personsOfDay, Dictionary<int, Category> allCategoriesOfDay)
        {
            switch (sortBy)
            {
                case SortTypes.Club:
                    return personsOfDay.OrderBy(p => p.Club).ThenBy(p => p.Name);
                case SortTypes.StartTime:
                    // The individual StartTime sort uses each person's own StartTime.
                    return personsOfDay.OrderBy(p => p.StartTime).ThenBy(p => p.Name);
                case SortTypes.StartAndStartTime:
                    // Ties on start are broken by StartTime, not by name. LINQ OrderBy is stable,
                    // so persons equal on both keep their array order.
                    return personsOfDay.OrderBy(p => CompetitionDataResolver.GetPersonsStart(p, allCategoriesOfDay)).ThenBy(p => p.StartTime);
                // Reached only for values outside the defined enum members, such as a cast
                // integer.
                default:
                    return personsOfDay.OrderBy(p => p.Name);
            }
        }

        private static IOrderedEnumerable<Person> GetOrderedPersonsRelay(SortTypes sortBy, Person[] personsOfDay, Dictionary<int, Category> allCategoriesOfDay, Dictionary<int, int> personsTeam, List<Team> teams)
        {
            switch (sortBy)
            {
                case SortTypes.Club:
                    return personsOfDay.OrderBy(p => CompetitionDataResolver.GetPersonsTeamName(p, personsTeam, teams)).ThenBy(p => p.Name);
                case SortTypes.StartTime:
                    // In relays the StartTime sort uses a time resolved from the person's
                    // category, not person.StartTime.
                    return personsOfDay.OrderBy(p => CompetitionDataResolver.GetPersonsStartTimeOfCategory(p, allCategoriesOfDay)).ThenBy(p => p.Name);
                case SortTypes.StartAndStartTime:
                    return personsOfDay.OrderBy(p => CompetitionDataResolver.GetPersonsStart(p, allCategoriesOfDay)).ThenBy(p => p.StartTime);
                default:
                    return personsOfDay.OrderBy(p => p.Name);
            }
        }

        private static string GetCourse(Dictionary<int, Category> allCategoriesOfDay, Dictionary<int, Course> allCoursesOfDay, Person person)
        {
            // The course is resolved from the person together with the category and course maps of
            // the day; when no course is found, the label shows an empty string.
            Course course = CompetitionDataResolver.GetPersonsCourse(person, allCategoriesOfDay, allCoursesOfDay);
            if (course == null) return "";

            return course.Name;
        }

        private static string GetCategory(Dictionary<int, Category> allCategoriesOfDay, Person person)
        {
            // A category id not in the current day's map yields an empty category name.
            if (!allCategoriesOfDay.ContainsKey(person.CategoryId)) return "";
            return allCategoriesOfDay[person.CategoryId].Name;
        }

        private static string GetCard(ILanguageProvider language, Person person)
        {
            // Example: loan card 12345 gives the language's loan letter followed by "12345"; an
            // own card gives just "12345".
            return (person.LoanCard ? language.GetString("LOAN_LETTER.Text") : "") + person.CardNo;
        }
        #endregion
    }
}
