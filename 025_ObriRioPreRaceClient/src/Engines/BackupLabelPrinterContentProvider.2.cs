/*
 * Builds the list of label entries for backup label printing, one per person of the current
 * competition day. ResolveContent reads the competition type and hands the shared result list to
 * either the relay or the individual path. Each path loads the day's categories, courses and
 * persons, orders the persons by the chosen sort, and maps each one to a BackupLabelContent
 * through the GetCard, GetCategory and GetCourse helpers. The relay path takes the club name and
 * competition number from the person's team, while the individual path takes them from the person.
 * An exception is logged and ends the work early, but the entries added so far are still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Engines
{
    public static class BackupLabelPrinterContentProvider
    {
        /// <summary>
        /// A competition whose CompetitionType equals this value goes to the relay path; every
        /// other value goes to the individual path.
        /// </summary>
        private const int COMPETITION_TYPE_RELAY = 3;

        public enum SortTypes
        {
            StartAndStartTime = 0,
            StartTime = 1,
            Club = 2,
        }

        /// <summary>
        /// Never returns null. Because retval is filled in place by the path methods, a failure
        /// part way through returns the entries built before it. If GetCompetition returns null,
        /// the exception is caught and the list comes back empty. The log argument may be null, and
        /// the error is then dropped.
        /// </summary>
        public static List<BackupLabelContent> ResolveContent(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, ILogProvider log)
        {
            List<BackupLabelContent> retval = new List<BackupLabelContent>();

            try
            {
                if (db.GetCompetition().CompetitionType == COMPETITION_TYPE_RELAY)
                {
                    ResolveContentForRelayCompetition(db, sortBy, language, retval);
                }
                else
                {
                    ResolveContentForIndividualCompetition(db, sortBy, language, retval);
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.FireLog("BackupLabelPrinterContentProvider::ResolveContent() : " + ex.Message);
                }
            }
            return retval;
        }

        private static void ResolveContentForRelayCompetition(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, List<BackupLabelContent> retval)
        {
            Dictionary<int, int> personsTeam;
            Dictionary<int, List<int>> teamsPersons;
            Dictionary<int, int> relayLegs;
            List<Team> teams;

            // personsTeam maps a person id to a team id, and teams holds the team objects matched
            // against it below.
            db.GetTeamPersonRelations(0, out teamsPersons, out personsTeam, out relayLegs, out teams);
            Dictionary<int, Category> categoriesOfDay = db.GetCategoriesOfCurrentDayById();
            Dictionary<int, Course> coursesOfDay = db.GetCoursesOfCurrentDayById();
            Person[] persons = db.GetAllPersonsOfCurrentDay();
            int timingAccuracy = db.GetCompetition().GetTimingAccuracy();
            if (persons != null)
            {
                IOrderedEnumerable<Person> orderedPersons = GetOrderedPersonsRelay(sortBy, persons, categoriesOfDay, personsTeam, teams);
                foreach (Person person in orderedPersons)
                {
                    string clubName = "";
                    string competitionNumber = "";
                    // A person with no team entry, or whose team id has no match in teams, gets an
                    // empty club name and competition number.
                    if (personsTeam.ContainsKey(person.Id))
                    {
                        Team team = teams.FirstOrDefault(t => t.Id == personsTeam[person.Id]);
                        if (team != null)
                        {
                            clubName = team.ClubName;
                            // The team number is appended only when it is positive. For example,
                            // club "Ski" with team 2 gives "Ski 2", and team 0 gives just "Ski".
                            if (team.TeamNo > 0)
                                clubName += " " + team.TeamNo.ToString();
                            competitionNumber = team.CompNo.ToString();
                        }
                    }
                    retval.Add(new BackupLabelContent()
                    {
                        Card = GetCard(language, person),
                        Name = person.Name,
                        ClubName = clubName,
                        CategoryName = GetCategory(categoriesOfDay, person),
                        CourseName = GetCourse(categoriesOfDay, coursesOfDay, person),
                        StartTime = Utilities.FormatStartTime(true, person.StartTime),
                        CompetitionNumber = competitionNumber
                    });
                }
            }
        }

        private static void ResolveContentForIndividualCompetition(CompetitionDatabase db, SortTypes sortBy, ILanguageProvider language, List<BackupLabelContent> retval)
        {
            Dictionary<int, Category> categoriesOfDay = db.GetCategoriesOfCurrentDayById();
            Dictionary<int, Course> coursesOfDay = db.GetCoursesOfCurrentDayById();
            Person[] persons = db.GetAllPersonsOfCurrentDay();
            int timingAccuracy = db.GetCompetition().GetTimingAccuracy();
            if (persons != null)
            {
                IOrderedEnumerable<Person> orderedPersons = GetOrderedPersonsIndividual(sortBy, persons, categoriesOfDay);
                foreach (Person person in orderedPersons)
                {
                    retval.Add(new BackupLabelContent() 
                    {
                        Card = GetCard(language, person),
                        Name = person.Name,
                        ClubName = person.Club,
                        CategoryName = GetCategory(categoriesOfDay, person),
                        CourseName = GetCourse(categoriesOfDay, coursesOfDay, person),
                        StartTime = Utilities.FormatStartTime(true, person.StartTime),
                        CompetitionNumber = person.CompNo.ToString()
                    });
                }
            }
        }

        /// <summary>
        /// Club and StartTime sorts break ties by name, and StartAndStartTime sorts by the person's
        /// start and then by start time. Any enum value not listed sorts by name alone.
        /// </summary>
        private static IOrderedEnumerable<Person> GetOrderedPersonsIndividual(SortTypes sortBy, Person[] personsOfDay, Dictionary<int, Category> allCategoriesOfDay)
        {
            switch (sortBy)
            {
                case SortTypes.Club:
                    return personsOfDay.OrderBy(p => p.Club).ThenBy(p => p.Name);
                case SortTypes.StartTime:
                    return personsOfDay.OrderBy(p => p.StartTime).ThenBy(p => p.Name);
                case SortTypes.StartAndStartTime:
                    return personsOfDay.OrderBy(p => p.GetPersonsStart(allCategoriesOfDay)).ThenBy(p => p.StartTime);
                default:
                    return personsOfDay.OrderBy(p => p.Name);
            }
        }

        /// <summary>
        /// Differs from the individual ordering in two ways: the club sort uses the person's team
        /// name, and the start-time sort uses the start time of the person's category rather than
        /// the person's own time.
        /// </summary>
        private static IOrderedEnumerable<Person> GetOrderedPersonsRelay(SortTypes sortBy, Person[] personsOfDay, Dictionary<int, Category> allCategoriesOfDay, Dictionary<int, int> personsTeam, List<Team> teams)
        {
            switch (sortBy)
            {
                case SortTypes.Club: return personsOfDay.OrderBy(p => p.GetPersonsTeamName(personsTeam, teams)).ThenBy(p => p.Name);
                case SortTypes.StartTime: return personsOfDay.OrderBy(p => p.GetPersonsStartTimeOfCategory(allCategoriesOfDay)).ThenBy(p => p.Name);
                case SortTypes.StartAndStartTime: return personsOfDay.OrderBy(p => p.GetPersonsStart(allCategoriesOfDay)).ThenBy(p => p.StartTime);
                default: return personsOfDay.OrderBy(p => p.Name);
            }
        }

        private static string GetCourse(Dictionary<int, Category> allCategoriesOfDay, Dictionary<int, Course> allCoursesOfDay, Person person)
        {
            Course course = person.GetPersonsCourse(allCategoriesOfDay, allCoursesOfDay);
            // Returns an empty string when the person has no resolvable course, so the label field
            // is blank rather than null.
            string retval = course != null ? course.Name : "";
            return retval;
        }

        private static string GetCategory(Dictionary<int, Category> allCategoriesOfDay, Person person)
        {
            // An unknown category id gives an empty name instead of a KeyNotFoundException.
            string retval = allCategoriesOfDay.ContainsKey(person.CategoryId) ? allCategoriesOfDay[person.CategoryId].Name : "";
            return retval;
        }

        private static string GetCard(ILanguageProvider language, Person person)
        {
             // A loan card is prefixed with the localized loan letter. For example, a loan card
             // 12345 prints as that letter followed by "12345", and an own card prints as "12345".
             // A card number of 0 still prints as "0".
             string retval = (person.LoanCard ? language.GetString("LOAN_LETTER.Text") : "");
             retval += person.CardNo.ToString();
             return retval;        
        }
    }
}
