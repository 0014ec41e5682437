/*
 * Recomputes relay team results from the leg results of their members and collects the affected
 * database Team objects. It then pushes new results and team detail changes into per-category
 * print objects. UpdateTeamResults expands persons with new results to every leg person of their
 * teams and loads those persons in one SQL query. GetTimeAndStatus sums the leg times and combines
 * the statuses, and each team is written back through the database. Teams named in changedResults
 * are added to the same output list, which UpdateCategoryPrints then routes, together with
 * modified team details, to the CategoryPrints entry found by category name.
 */
using System;
using System.Collections.Generic;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// Updates team results.
    /// </summary>
    public class TeamResultsUpdater
    {
        /// <summary>
        /// Only these two combined statuses keep a summed team time; any other status sets it to
        /// zero in GetTimeAndStatus.
        /// </summary>
        private const int StatusChecked = 1;
        private const int StatusManuallyChecked = 4;

        /// <summary>
        /// Updates results of teams that are affected by
        /// new results or changes in results or
        /// if persons have been added to different legs of teams
        /// modifiedTeams gives databases Teams objects that are currently in PreRaceClient database
        /// </summary>
        /// <param name="personIdsWithNewResult">old result updates (persons)</param> 
        /// <param name="changedResults">changed results (teams)</param> 
        public static void UpdateTeamResults(List<int> personIdsWithNewResult, List<TeamChangedResultWrapper> changedResults, DataAccessLayer.CompetitionDatabase db, DataAccessLayer.LocalCompetitionData localDb, out List<DataAccessLayer.Team> modifiedTeams)
        {
            // The out list is always created, so callers get an empty list rather than null when
            // there is nothing to update.
            modifiedTeams = new List<ObriRio.DataAccessLayer.Team>();
            if (personIdsWithNewResult != null && personIdsWithNewResult.Count > 0)
            {
                // Search teams

                Dictionary<int, DataAccessLayer.PersonTeamData> teamPersonTeamDataList = new Dictionary<int, ObriRio.DataAccessLayer.PersonTeamData>();
                // personIds drops duplicates while strIds builds the comma-separated list for the
                // SQL IN clause. For example, leg ids 5 and 7 reached from two teammates give
                // "5,7" only once.
                List<int> personIds = new List<int>();
                string strIds = "";
                foreach (int id in personIdsWithNewResult)
                {
                    // Persons unknown to the local data are skipped. For known ones every leg
                    // person of the same team is gathered, so one new leg result recomputes the
                    // whole team. Each leg id is itself looked up in personTeamData, so it must be
                    // a key there.
                    if (localDb.personTeamData.ContainsKey(id))
                    {
                        foreach (int id2 in localDb.personTeamData[id].LegPersonIds)
                        {
                            // One PersonTeamData per team is kept, the first one reached, and its
                            // LegPersonIds later drive the sum.
                            if (!teamPersonTeamDataList.ContainsKey(localDb.personTeamData[id2].TeamId))
                                teamPersonTeamDataList.Add(localDb.personTeamData[id2].TeamId, localDb.personTeamData[id2]);

                            if (!personIds.Contains(id2))
                            {
                                personIds.Add(id2);
                                if (strIds == "")
                                    strIds = id2.ToString();
                                else
                                    strIds += "," + id2;
                            }
                        }
                    }
                }

                string sql2 = string.Format
                    ("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.PERSON_ID = p.ID AND p.ID IN ({0})",
                    strIds);

                // A null result skips the whole recalculation part and leaves only the
                // changedResults handling below.
                ObriRio.DataAccessLayer.Person[] persons = db.GetPersonsBySql(sql2);

                if (persons != null)
                {
                    Dictionary<int, DataAccessLayer.Person> dicPersons = new Dictionary<int, DataAccessLayer.Person>();

                    // Indexed by person id for the per-team lookups in GetTimeAndStatus.
                    foreach (DataAccessLayer.Person p in persons)
                        dicPersons.Add(p.Id, p);

                    foreach (DataAccessLayer.PersonTeamData ptd in teamPersonTeamDataList.Values)
                    {
                        int time = 0, status = 0;
                        // A team is updated only if it is in the local team data and every one of
                        // its leg persons was returned by the query.
                        if (localDb.teams.ContainsKey(ptd.TeamId) && GetTimeAndStatus(ptd, dicPersons, out time, out status))
                        {
                            // The team is reloaded from the database so that only ResultTime and
                            // CheckingStatus change before ModifyTeam saves it.
                            DataAccessLayer.Team team = db.GetTeamByPrimaryKey(ptd.TeamId);
                            if (team != null)
                            {
                                team.ResultTime = time;
                                team.CheckingStatus = status;

                                db.ModifyTeam(team);
                                modifiedTeams.Add(team);
                            }
                        }
                    }
                }
            }

            if (changedResults != null && changedResults.Count > 0)
            {
                foreach (TeamChangedResultWrapper t in changedResults)
                {
                    DataAccessLayer.Team team = db.GetTeamByPrimaryKey(t.Id);
                    if (team != null)
                    {
                        // IndexOf uses Team equality. On a match the earlier entry is dropped and
                        // the newly loaded object is appended, so the team appears once, at the
                        // end of the list.
                        int index = modifiedTeams.IndexOf(team);
                        if (index < 0)
                            modifiedTeams.Add(team);
                        else
                        {
                            modifiedTeams.RemoveAt(index);
                            modifiedTeams.Add(team);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums the leg result times and folds the leg statuses: the first leg sets the status, and
        /// each later one is combined with the running status through ResolveTeamStatus. Returns
        /// false as soon as a leg person is missing, which leaves the team untouched. An empty leg
        /// list returns true with time and status 0.
        /// </summary>
        private static bool GetTimeAndStatus(DataAccessLayer.PersonTeamData ptd, Dictionary<int, DataAccessLayer.Person> persons, out int time, out int status)
        {
            time = 0;
            status = 0;
            bool first = true;

            foreach (int personId in ptd.LegPersonIds)
            {
                if (persons.ContainsKey(personId))
                {
                    DataAccessLayer.Person p = persons[personId];
                    time += p.ResultTime;
                    if (first)
                    {
                        first = false;
                        status = p.CheckingStatus;
                    }
                    else
                        status = CalculationManager.Relay.RelayResultsCalculatorBase.ResolveTeamStatus(p.CheckingStatus, status);
                }
                else
                    return false;

            }
            // For example, legs of 1200 and 1500 give 2700, which is kept only if the combined
            // status is 1 or 4; otherwise the time becomes 0.
            if (status != StatusChecked
                && status != StatusManuallyChecked)
                time = 0;

            return true;
        }

        /// <summary>
        /// Updates category print files.
        /// </summary>
        /// <param name="teamsWithNewResult">teams with new results (these are databases Team objects)</param> 
        /// <param name="results">categories and CategoryPrints objects (key is "categoryname,legnumber")</param> 
        public static void UpdateCategoryPrints(List<DataAccessLayer.Team> teamsWithNewResult, List<TeamModifyWrapper> modifiedTeams, System.Collections.Generic.Dictionary<string,CategoryPrints> results, DataAccessLayer.CompetitionDatabase db)
        {
            foreach (DataAccessLayer.Team team in teamsWithNewResult)
            {
                // A temporary CategoryPrints built from the category id serves only to get the
                // lookup name. TryGetValue then replaces cp with the stored object, and teams
                // whose category has no entry are skipped.
                CategoryPrints cp = new CategoryPrints(team.CategoryId, 0);
                string name = cp.GetName(db);
                if (results.TryGetValue(name, out cp))
                    cp.NewTeamResult(team.Id, team.ResultTime, team.CheckingStatus);
            }

            // The same name lookup routes changed team details (name, team, competition number,
            // country) to ModifyTeam.
            foreach (TeamModifyWrapper t in modifiedTeams)
            {
                CategoryPrints cp = new CategoryPrints(t.CategoryId, 0);
                string name = cp.GetName(db);
                if (results.TryGetValue(name, out cp))
                    cp.ModifyTeam(t.Id, t.Name, t.Team, t.CompNo, t.Country);
            }
        }
    }
}
