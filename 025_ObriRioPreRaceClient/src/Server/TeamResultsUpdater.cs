/*
 * Recomputes relay team time and status from the leg runners' stored results, saves the changed
 * teams, and pushes team changes into the per-category result lists. UpdateTeamResults expands
 * each person with a new result to every runner of the same team through localDb.personTeamData,
 * loads those runners in batches, and computes each team once. When competitionSubType is 1 it
 * uses the patrol rule, based on controls visited; otherwise it sums the leg times. Teams are
 * saved through ModifyTeam and collected in modifiedTeams, and teams changed elsewhere are then
 * merged in. The UpdateCategoryPrints overloads forward results, team edits and leg switches to
 * the CategoryPrints list of the team's category, and SwitchLegs applies a leg switch to the local
 * cache.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.CalculationManager.Relay;
using ObriRio.CommunicationClasses;

namespace ObriRio.PreRaceClient.Server
{
    public static class TeamResultsUpdater
    {
        /// <summary>
        /// modifiedTeams is always a new list; teams enter it from the recomputation and from
        /// changedResults.
        /// </summary>
        public static void UpdateTeamResults(List<int> personIdsWithNewResult,
            List<TeamChangedResultWrapper> changedResults, CompetitionDatabase db,
            LocalCompetitionData localDb, out List<Team> modifiedTeams)
        {
            modifiedTeams = new List<Team>();
            if (personIdsWithNewResult != null && personIdsWithNewResult.Count > 0)
            {
                // Keyed by team id, so a team is computed once even when several of its runners
                // have new results; the value is the PersonTeamData of the first runner met, whose
                // LegPersonIds covers the whole team.
                Dictionary<int, PersonTeamData> teamsToUpdateTimeFor = new Dictionary<int, PersonTeamData>();
                List<int> personIds = new List<int>();
                // Comma-separated list of every collected runner, e.g. runners 11, 12 and 13 give
                // "11,12,13"; it feeds the batched person query and the patrol results query.
                string pList = "";
                foreach (int p in personIdsWithNewResult)
                {
                    // Persons with no team data in the local cache add nothing.
                    if (localDb.personTeamData.ContainsKey(p))
                    {
                        foreach (int legP in localDb.personTeamData[p].LegPersonIds)
                        {
                            // Every runner id in LegPersonIds must also be a key of
                            // personTeamData, because the indexer throws KeyNotFoundException
                            // otherwise.
                            if (!teamsToUpdateTimeFor.ContainsKey(localDb.personTeamData[legP].TeamId))
                            {
                                teamsToUpdateTimeFor.Add(localDb.personTeamData[legP].TeamId, localDb.personTeamData[legP]);
                            }

                            if (!personIds.Contains(legP))
                            {
                                personIds.Add(legP);
                                if (pList == "")
                                {
                                    pList = legP.ToString();
                                }
                                else
                                {
                                    pList = pList + "," + legP.ToString();
                                }
                            }
                        }
                    }
                }

                List<Person> persons = new List<Person>();

                // ToMaxFirebirdBatch splits the id string into chunks, and one query runs per
                // chunk, so the IN list stays the size of one chunk.
                foreach (List<int> personIdList in pList.ToMaxFirebirdBatch())
                {
                    // Joins each person to their PERSON_DAY row; the ids are integers joined into
                    // the IN clause.
                    string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE pd.PERSON_ID = p.ID AND p.ID IN ({0})", String.Join(",", personIdList));
                    Person[] resultPersons = db.GetPersonsBySql(sql);
                    if (resultPersons != null)
                    {
                        persons.AddRange(resultPersons);
                    }
                }

                if (persons != null && persons.Any())
                {
                    Dictionary<int, Person> personsById = new Dictionary<int, Person>();
                    foreach (Person person in persons)
                    {
                        personsById.Add(person.Id, person);
                    }

                    foreach (PersonTeamData ptd in teamsToUpdateTimeFor.Values)
                    {
                        // Teams missing from localDb.teams are skipped even though their runners
                        // were loaded.
                        if (localDb.teams.ContainsKey(ptd.TeamId))
                        {
                            int teamTime;
                            int teamStatus;
                            if (localDb.competitionSubType == 1)
                            {
                                // Punches are fetched for all collected runners with pList; the
                                // patrol calculation then picks this team's runners by id.
                                Dictionary<int, List<Results>> personResults = db.GetResultsOfPersons(pList);
                                Course course = ResolveTeamsCourse(ptd, personsById, localDb);
                                // A false return means the data is incomplete, and the team is
                                // left unchanged.
                                if (GetTimeAndStatusForPartio(ptd, personsById, personResults, course, out teamTime, out teamStatus))
                                {
                                    ModifyTeam(db, modifiedTeams, ptd, teamTime, teamStatus);
                                }
                            }
                            else
                            {
                                if (GetTimeAndStatus(ptd, personsById, out teamTime, out teamStatus))
                                {
                                    ModifyTeam(db, modifiedTeams, ptd, teamTime, teamStatus);
                                }
                            }
                        }
                    }
                }
            }

            // Teams changed elsewhere are reloaded from the database and placed at the end of
            // modifiedTeams.
            if (changedResults != null && changedResults.Count > 0)
            {
                foreach (TeamChangedResultWrapper changeWrapper in changedResults)
                {
                    Team modifiedTeam = db.GetTeamByPrimaryKey(changeWrapper.Id);
                    if (modifiedTeam != null)
                    {
                        // IndexOf uses Team's equality, so whether a freshly loaded team matches
                        // an entry added above depends on how Team defines Equals.
                        int index = modifiedTeams.IndexOf(modifiedTeam);
                        if (index < 0)
                        {
                            modifiedTeams.Add(modifiedTeam);
                        }
                        else
                        {
                            // When a match is found, the older entry is dropped and the reloaded
                            // team goes to the end.
                            modifiedTeams.RemoveAt(index);
                            modifiedTeams.Add(modifiedTeam);
                        }
                    }
                }
            }
        }

        public static void UpdateCategoryPrints(List<TeamModifyWrapper> modifiedTeams, 
            Dictionary<string, CategoryPrints> results, CompetitionDatabase db)
        {
            UpdateTeamData(modifiedTeams, results, db);
        }

        public static void UpdateCategoryPrints(LegSwitchWrapper switchData,
            Dictionary<string, CategoryPrints> results, CompetitionDatabase db)
        {
            // Relay result lists are looked up with sub-category 0.
            CategoryPrints r = new CategoryPrints(switchData.CategoryId, 0);
            string categoryName = r.GetName(db);
            if (results.TryGetValue(categoryName, out r))
            {
                r.MoveToLeg(switchData.FromPersonId, switchData.FromLegNo, switchData.ToPersonId, switchData.ToLegNo);
            }
        }

        /// <summary>
        /// New team times and statuses are applied first, then name, club, number and country
        /// changes.
        /// </summary>
        public static void UpdateCategoryPrints(List<Team> teamsWithNewResult, List<TeamModifyWrapper> modifiedTeams,
            Dictionary<string, CategoryPrints> results, CompetitionDatabase db)
        {
            foreach (Team newTeamResult in teamsWithNewResult)
            {
                CategoryPrints r = new CategoryPrints(newTeamResult.CategoryId, 0);
                string categoryName = r.GetName(db);
                if (results.TryGetValue(categoryName, out r))
                {
                    r.NewTeamResult(newTeamResult.Id, newTeamResult.ResultTime, newTeamResult.CheckingStatus);
                }
            }

            UpdateTeamData(modifiedTeams, results, db);
        }

        /// <summary>
        /// Mirrors a leg switch in the cache. For example, moving from leg 1 to leg 3 swaps indices
        /// 0 and 2 of the from-person's LegPersonIds. The from-person gets LegNo 3 and the
        /// to-person gets LegNo 1. Only the to-person's LegNo is set here; its other fields are not
        /// changed.
        /// </summary>
        public static void SwitchLegs(LegSwitchWrapper legSwitch, LocalCompetitionData localDb)
        {
            PersonTeamData ptd = localDb.personTeamData[legSwitch.FromPersonId];
            ptd.LegNo = legSwitch.ToLegNo;
            IList<int> list = ptd.LegPersonIds;
            // Leg numbers are 1-based and list indices 0-based, hence the minus one.
            StringUtilities.Swap(list, (legSwitch.FromLegNo - 1), (legSwitch.ToLegNo - 1));
            localDb.personTeamData[legSwitch.ToPersonId].LegNo = legSwitch.FromLegNo;

            // The two runners exchange CourseId, so each leg keeps the course it had before the
            // switch.
            int fromCourse = localDb.GetPersonById(legSwitch.FromPersonId).CourseId;
            localDb.GetPersonById(legSwitch.FromPersonId).CourseId = localDb.GetPersonById(legSwitch.ToPersonId).CourseId;
            localDb.GetPersonById(legSwitch.ToPersonId).CourseId = fromCourse;
        }

        private static void UpdateTeamData(List<TeamModifyWrapper> modifiedTeams, Dictionary<string, CategoryPrints> results, CompetitionDatabase db)
        {
            foreach (TeamModifyWrapper modTeam in modifiedTeams)
            {
                CategoryPrints r = new CategoryPrints(modTeam.CategoryId, 0);
                string categoryName = r.GetName(db);
                if (results.TryGetValue(categoryName, out r))
                {
                    r.ModifyTeam(modTeam.Id, modTeam.Name, modTeam.Team, modTeam.CompNo, modTeam.Country);
                }
            }
        }

        /// <summary>
        /// Patrol rule: the team time is the longest result time among the members, and the status
        /// comes out as 1 or 4, or as the first other member status met. Members with status 1 or 4
        /// add the controls they punched to a shared set, and the team gets 1 only if that set
        /// covers every course control and no member had 4. Example: two members with status 1 and
        /// times 3600 and 3720 give time 3720; if one control is missing from both, the status
        /// becomes 4. It returns false when the course is null or a member lacks person or result
        /// data.
        /// </summary>
        private static bool GetTimeAndStatusForPartio(PersonTeamData ptd, Dictionary<int, Person> persons, Dictionary<int, List<Results>> personResults, Course course, out int time, out int status)
        {
            time = 0;
            status = 0;
            if (course == null)
            {
                return false;
            }

            List<string> controlCodes = new List<string>();
            foreach (int personId in ptd.LegPersonIds)
            {
                if (persons.ContainsKey(personId) && personResults.ContainsKey(personId))
                {
                    Person p = persons[personId];

                    // Only statuses 1 and 4 let a member's time and punches count; a 4 is kept and
                    // is not overwritten by the coverage check below.
                    if (p.CheckingStatus == 1 || p.CheckingStatus == 4)
                    {
                        if (p.CheckingStatus == 4)
                        {
                            status = p.CheckingStatus;
                        }

                        if (p.ResultTime > time)
                        {
                            time = p.ResultTime;
                        }

                        foreach (Results result in personResults[personId])
                        {
                            // A punch maps to the first course control whose Punchcodes contain
                            // it; punches that match no control are ignored, and a control counts
                            // once by Controlcode.
                            Controlpoint cp = course.ControlPoints.Values.FirstOrDefault(c => c.Punchcodes.Contains(result.PunchCode));
                            if (cp != null && !controlCodes.Contains(cp.Controlcode))
                            {
                                controlCodes.Add(cp.Controlcode);
                            }
                        }
                    }
                    else
                    {
                        // The first member with any other status ends the evaluation with time 0
                        // and that status; later members are not examined.
                        time = 0;
                        status = p.CheckingStatus;
                        return true;
                    }
                }
                else
                {
                    // A missing person or missing result list for any member gives false, so
                    // ModifyTeam is not called.
                    return false;
                }
            }
            
            bool completed = true;
            // One course control absent from the combined set makes the team status 4.
            foreach (KeyValuePair<int, Controlpoint> c in course.ControlPoints)
            {
                if (!controlCodes.Contains(c.Value.Controlcode))
                {
                    completed = false;
                    break;
                }
            }

            if (completed)
            {
                if (status != 4)
                {
                    status = 1;
                }
            }
            else
            {
                status = 4;
            }

            if (status != 1 && status != 4)
            {
                time = 0;
            }

            return true;
        }

        /// <summary>
        /// Relay rule: sums all leg result times and folds the statuses with ResolveTeamStatus,
        /// starting from the first leg's status. Example: legs of 2400, 2550 and 2700 give 7650. A
        /// leg runner missing from persons gives false, and the team is not updated.
        /// </summary>
        private static bool GetTimeAndStatus(PersonTeamData ptd, Dictionary<int, Person> persons, out int time, out int status)
        {
            time = 0;
            status = 0;
            bool isFirst = true;
            foreach (int personId in ptd.LegPersonIds)
            {
                if (persons.ContainsKey(personId))
                {
                    Person p = persons[personId];
                    time += p.ResultTime;
                    if (isFirst)
                    {
                        isFirst = false;
                        status = p.CheckingStatus;
                    }
                    else
                    {
                        status = RelayResultsCalculatorBase.ResolveTeamStatus(p.CheckingStatus, status);
                    }
                }
                else
                {
                    return false;
                }
            }

            // The summed time is kept only for final statuses 1 and 4; any other status yields
            // time 0.
            if (status != 1 && status != 4)
            {
                time = 0;
            }

            return true;
        }
        
        /// <summary>
        /// Loads the team again, sets its time and status, saves it, and adds that loaded object to
        /// modifiedTeams; a team id not found in the database is skipped.
        /// </summary>
        private static void ModifyTeam(CompetitionDatabase db, List<Team> modifiedTeams, PersonTeamData ptd, int time, int status)
        {
            Team t = db.GetTeamByPrimaryKey(ptd.TeamId);
            if (t != null)
            {
                t.ResultTime = time;
                t.CheckingStatus = status;

                db.ModifyTeam(t);

                modifiedTeams.Add(t);
            }
        }

        /// <summary>
        /// Takes the category of the first leg runner, then the first course id of that category's
        /// first sub-category, and looks it up in localDb.courses. Any missing key or empty
        /// collection throws and is caught, and the null return makes the patrol calculation return
        /// false.
        /// </summary>
        private static Course ResolveTeamsCourse(PersonTeamData ptd, Dictionary<int, Person> personsById, LocalCompetitionData localDb)
        {
            try
            {
                int categoryId = personsById[ptd.LegPersonIds.First()].CategoryId;
                int courseId = (int)localDb.categories[categoryId].SubCategories.Values.First().CourseIdList[0];
                return localDb.courses[courseId];
            }
            catch(Exception)
            {
                return null;
            }
        }
    }
}
