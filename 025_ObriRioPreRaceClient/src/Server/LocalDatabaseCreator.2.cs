/*
 * Builds a LocalCompetitionData snapshot of the current day from the competition database, plus
 * club names from an optional runner register database. CreateLocalDb reads, inside one try block,
 * the competition header, courses, teams (only for team races), persons, categories, controlpoints
 * and the competition numbers of all days; any failure there is logged and the whole result
 * becomes null. Persons are stored by card number, and those with no card or a card already stored
 * get their own negative keys. Runner register clubs are loaded in a separate step whose failure
 * is only logged, so the snapshot is still returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.PluginInterfaces;
using ObriRio.PluginInterfaces.ServiceProvider;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// Class that creates an in-memory copy of the competition data of the current day.
    /// </summary>
    public class LocalDatabaseCreator
    {
        /// <summary>
        /// May be null, in which case Log drops messages without writing them.
        /// </summary>
        private ILogProvider log;

        public LocalDatabaseCreator(ILogProvider log)
        {
            this.log = log;
        }

        /// <summary>
        /// read from database and create a LocalCompetitionData containing all competition data
        /// </summary>
        /// <param name="db">primary db</param>
        /// <param name="licenseDb">license db</param>
        /// <param name="userRightsOwner">usr rights owner name</param>
        /// <param name="applicationStartupPath">application startup path</param>
        /// <param name="demo">demo or production server</param>
        /// <returns>LocalCompetitionData with all data of current day</returns>
        public LocalCompetitionData CreateLocalDb(CompetitionDatabase db, RunnerRegisterDatabase licenseDb, string userRightsOwner, string applicationStartupPath, bool demo)
        {
            // Load all data to memory.
            LocalCompetitionData ret = null;
            try
            {
                //Save data to local variables (for easier read later on)
                Competition comp = db.GetCompetition();
                // The result is created only after GetCompetition has succeeded, so a failure
                // there returns null without a partial object.
                ret = new LocalCompetitionData();
                ret.competitionId = comp.Id;
                ret.competitionType = comp.CompetitionType;
                ret.competitionName = comp.Name;
                ret.competitionDate = comp.CompetitionDate;
                ret.location = comp.Place;
                ret.organizer = comp.Organizer;
                ret.competitionStarttime = comp.StartTime;
                ret.timingAccuracy = comp.GetTimingAccuracy();
                ret.userRightsOwner = userRightsOwner;
                ret.demo = demo;
                ret.competitionId = comp.Id;
                ret.dayCount = db.GetDayCount();

                //Load courses
                Course[] courses = db.GetCoursesOfCurrentDay();
                if (courses != null)
                {
                    foreach (Course c in courses)
                    {
                        ret.courses.Add(c.Id, c);
                    }
                }

                //get team data
                Dictionary<int, List<int>> teams = new Dictionary<int, List<int>>();
                Dictionary<int, int> p2teams = new Dictionary<int, int>();
                Dictionary<int, int> p2leg = new Dictionary<int, int>();
                List<Team> teamList = new List<Team>();
                // Team relations are fetched only for team races. For other types the lookup
                // dictionaries stay empty, so no personTeamData is added later.
                if (ret.competitionType == (int)Database.CompetitionType.TeamRace)
                {
                    db.GetTeamPersonRelations(0, out teams, out p2teams, out p2leg, out teamList);
                    foreach (Team t in teamList)
                    {
                        ret.teams.Add(t.Id, t);
                    }
                }

                //get competitors
                ret.competitorCount = 0;
                // Persons with card 0, or with a card that ContainsCard already reports, are
                // stored under -1, then -2 and so on. Each of them gets its own key rather than
                // overwriting the entry under their card.
                int cardNoToInsert = -1;                

                Person[] persons = db.GetAllPersonsOfCurrentDay();
                if (persons != null)
                {
                    ret.competitorCount = persons.Length;
                    foreach (Person person in persons)
                    {
                        // Each club name is recorded once, whatever the number of its persons.
                        if (!ret.competitionClubs.Contains(person.Club)) ret.competitionClubs.Add(person.Club);

                        if (ret.ContainsCard(person.CardNo) || person.CardNo == 0)
                        {
                            ret.AddPerson(cardNoToInsert, person);
                            cardNoToInsert--;
                        }
                        else
                            ret.AddPerson(person.CardNo, person);


                        //store used competition numbers per category
                        try
                        {
                            // Competition numbers are collected per category without duplicates.
                            // An error here is swallowed, so it only skips that person's number.
                            if (ret.competitionNumbersPerCategory.ContainsKey(person.CategoryId))
                            {
                                List<int> compNoesPerCategory = ret.competitionNumbersPerCategory[person.CategoryId];
                                if (!compNoesPerCategory.Contains(person.CompNo))
                                    compNoesPerCategory.Add(person.CompNo);
                            }
                            else
                            {
                                List<int> compNosPerCategory = new List<int>();
                                compNosPerCategory.Add(person.CompNo);
                                ret.competitionNumbersPerCategory.Add(person.CategoryId, compNosPerCategory);
                            }
                        }
                        catch
                        {
                        }

                        if (ret.competitionType == (int)Database.CompetitionType.TeamRace
                            && p2teams.ContainsKey(person.Id) && p2leg.ContainsKey(person.Id) && teams.ContainsKey(p2teams[person.Id]))
                        {
                            // A person gets team data only when all three lookups know them: the
                            // team id, the leg number and the member list of that team.
                            ret.personTeamData.Add(person.Id, new PersonTeamData(p2teams[person.Id], p2leg[person.Id], teams[p2teams[person.Id]]));

                        }
                    }
                }
                //sort comp nos in list//
                try
                {
                    // Each category's numbers are sorted ascending. If sorting fails the whole map
                    // is set to null, so readers of competitionNumbersPerCategory must allow null.
                    foreach (List<int> compNosPerCategory in ret.competitionNumbersPerCategory.Values)
                    {
                        compNosPerCategory.Sort();
                    }
                }
                catch
                {
                    ret.competitionNumbersPerCategory = null;
                }

                //read terminated competitor numbers from file
                try
                {
                    // Numbers loaded from a file under the startup path are added once each. On
                    // failure the list is set to null rather than left partial.
                    int[] unusedCompetitorNumbers = UnusedCompetitionNumbers.LoadNumbers(applicationStartupPath);
                    if (unusedCompetitorNumbers != null && unusedCompetitorNumbers.Length > 0)
                    {
                        foreach (int i in unusedCompetitorNumbers)
                        {
                            if (!ret.unusableCompetitorNumbers.Contains(i))
                                ret.unusableCompetitorNumbers.Add(i);
                        }
                    }
                }
                catch
                {
                    ret.unusableCompetitorNumbers = null;
                }

                //get categories
                Category[] categories = db.GetCategoriesOfCurrentDay();
                if (categories != null)
                {
                    foreach (Category cat in categories)
                    {
                        ret.categories.Add(cat.Id, cat);
                    }
                }

                //get controlpoints
                ret.controlpoints = new List<Controlpoint>();
                // controlpoints is always a list, and it stays empty when the day has no
                // controlpoints.
                Controlpoint[] cps = db.GetAllControlpointsOfCurrentDay();
                if (cps != null && cps.Length > 0)
                    ret.controlpoints.AddRange(cps);

                //get all unique competition numbers from all comps for validation
                ret.allCompetitionNumbersOfAllDays = db.GetAllCompetitionNumbers();

            }
            catch (Exception e)
            {
                // Any failure in the steps above discards everything gathered so far and returns
                // null.
                Log("DataHandler::CreateLocalDb()2: " + e.Message);
                return null;
            }
            if (ret == null)
                return null;


            try
            {
                // The runner register database is optional. Clubs are stored as acronym to full
                // name, and a failure here is only logged so the competition data is still
                // returned.
                if (licenseDb != null)
                {
                    //get license club data
                    RunnerRegisterClub[] clubs = licenseDb.GetAllClubsFromLDB();
                    if (clubs != null && clubs.Length > 0)
                        foreach (RunnerRegisterClub c in clubs)
                        {
                            ret.runnerRegisterClubs.Add(c.Acronym, c.FullName);
                        }
                }
            }
            catch (Exception e)
            {
                Log("DataHandler::CreateLocalDb() " + e.Message);
            }

            return ret;
        }

        private void Log(string message)
        {
            if (log != null)
            {
                log.FireLog(message);
            }
        }
    }
}
