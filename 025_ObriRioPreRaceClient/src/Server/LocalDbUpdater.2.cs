/*
 * Applies lists of changes to the in-memory LocalCompetitionData and, for start times, to the
 * database. UpdateLocalDb handles persons, categories, teams and start times in that order. When
 * competitionType is 3 it passes the team result lists to TeamResultsUpdater, which fills the
 * teamsWithNewResult out list. One flag records whether anything was applied, so the local time
 * stamp is updated at most once per call. GetStartTime converts a count of seconds, with negative
 * values meaning no start time.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    class LocalDbUpdater
    {
        /// <summary>
        /// Any change list may be null or empty and is then skipped; log may be null.
        /// teamsWithNewResult stays empty unless the team results step runs.
        /// </summary>
        public static void UpdateLocalDb(List<PersonModifyWrapper> modifiedPersons,
            List<CategoryModifyWrapper> modifiedCategories, List<TeamModifyWrapper> modifiedTeams,
            List<int> updateTeamsResults, List<NewStartTimeWrapper> newStartTimes,
            List<TeamChangedResultWrapper> newTeamResults, LocalCompetitionData localDb,
            CompetitionDatabase db, ILogProvider log, out List<Team> teamsWithNewResult)
        {
            bool updated = false;
            teamsWithNewResult = new List<Team>();

            if (modifiedPersons != null && modifiedPersons.Count > 0)
            {
                updated = true;
                foreach (PersonModifyWrapper pmw in modifiedPersons)
                {
                    // The new club of each entry is added to the club list once, whatever kind of
                    // change the entry carries.
                    if (!localDb.competitionClubs.Contains(pmw.newClub))
                        localDb.competitionClubs.Add(pmw.newClub);

                    // An entry with a Person object adds a new competitor to the local data.
                    if (pmw.person != null)
                    {
                        // When the card is already in use or is 0, the person is stored under the
                        // first free negative key counting down from -1; with -1 and -2 taken, the
                        // key is -3. The search ends at -99999.
                        if (localDb.ContainsCard( pmw.person.CardNo)  || pmw.person.CardNo == 0) 
                        {
                            for (int i = -1; i > -100000; i--)
                                if (false == localDb.ContainsCard(i))
                                {
                                    localDb.AddPerson(i, pmw.person);
                                    localDb.competitorCount++;
                                    break;
                                }
                        }
                        else
                        {
                            localDb.AddPerson(pmw.person.CardNo, pmw.person);
                            localDb.competitorCount++;
                        }
                    }
                    else if (pmw.categoryChange)
                    {
                        foreach (int card in localDb.GetAllCards())
                        {
                            Person p = localDb.GetPersonByCard(card);
                            if (p != null && p.Id == pmw.personId)
                            {
                                p.CategoryId = pmw.newCatId;
                                p.SubCategoryId = pmw.newSubCatId;
                                p.CourseId = pmw.newCourseId;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the entry edits an existing person. If the old card is not a
                        // key, the person is found by Id instead.
                        if (!localDb.ContainsCard(pmw.card))
                        {
                            foreach (int card in localDb.GetAllCards())
                            {
                                Person p = localDb.GetPersonByCard(card);
                                if (p.Id == pmw.personId)
                                {
                                    p.CardNo = pmw.newCard;
                                    p.LoanCard = pmw.loanCard;
                                    p.CompNo = pmw.newCompNo;
                                    p.License = pmw.newLicense;
                                    p.Name = pmw.newName;
                                    p.Club = pmw.newClub;
                                    p.Outsider = pmw.outside;
                                    p.StartTime = GetStartTime(pmw.startTimeInSeconds);
                                    // The person is removed and then added again so that the key
                                    // matches the new card number; the scan stops at the first
                                    // match.
                                    localDb.RemovePerson(card);
                                    localDb.AddPerson(pmw.newCard, p);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With the old card present, the lookup is direct and the same fields
                            // are copied before re-keying under newCard.
                            Person p = localDb.GetPersonByCard(pmw.card);
                            if (p != null)
                            {
                                p.CardNo = pmw.newCard;
                                p.LoanCard = pmw.loanCard;
                                p.CompNo = pmw.newCompNo;
                                p.License = pmw.newLicense;
                                p.Name = pmw.newName;
                                p.Club = pmw.newClub;
                                p.Outsider = pmw.outside;
                                p.StartTime = GetStartTime(pmw.startTimeInSeconds);
                                localDb.RemovePerson(pmw.card);
                                localDb.AddPerson(pmw.newCard, p);
                            }
                        }
                    }
                }
            }

            if (modifiedCategories != null && modifiedCategories.Count > 0)
            {
                foreach (CategoryModifyWrapper cmw in modifiedCategories)
                {
                    // Unknown category ids are skipped and do not count as an update.
                    if (localDb.categories.ContainsKey(cmw.CategoryId))
                    {
                        updated = true;
                        // TimeSpan.MinValue means the field is unchanged; each string field is
                        // kept in step with its TimeSpan.
                        if (cmw.ClosingTime != TimeSpan.MinValue)
                        {
                            localDb.categories[cmw.CategoryId].LegFinishEndTime = cmw.ClosingTime;
                            localDb.categories[cmw.CategoryId].s_LegFinishEndTime = cmw.ClosingTime.ToString();
                        }
                        if (cmw.MassStartTime != TimeSpan.MinValue)
                        {
                            localDb.categories[cmw.CategoryId].RelayMassStartTime = cmw.MassStartTime;
                            localDb.categories[cmw.CategoryId].s_RelayMassStartTime = cmw.MassStartTime.ToString();
                        }
                        if (cmw.FirstStartTime != TimeSpan.MinValue)
                        {
                            // Only the first entry of SubCategories.Values receives the first
                            // start time.
                            localDb.categories[cmw.CategoryId].SubCategories.Values[0].FirstStartTime = cmw.FirstStartTime;
                        }
                    }
                }
            }

            if (modifiedTeams != null && modifiedTeams.Count > 0)
            {
                foreach (TeamModifyWrapper tmw in modifiedTeams)
                {
                    // For known team ids, the name, country, team number and competition number
                    // are all overwritten.
                    if (localDb.teams.ContainsKey(tmw.Id))
                    {
                        updated = true;
                        localDb.teams[tmw.Id].ClubName = tmw.Name;
                        localDb.teams[tmw.Id].Country = tmw.Country;
                        localDb.teams[tmw.Id].TeamNo = tmw.Team;
                        localDb.teams[tmw.Id].CompNo = tmw.CompNo;
                    }
                }
            }

            if (newStartTimes != null && newStartTimes.Count > 0)
            {
                foreach (NewStartTimeWrapper nstw in newStartTimes)
                {
                    // The local person always gets the new start time. The database is written
                    // only when SaveToDatabase is set, and a database exception is logged and does
                    // not stop the loop or undo the local change.
                    Person p = localDb.GetPersonById(nstw.PersonId);
                    if (p != null)
                    {
                        updated = true;
                        p.StartTime = nstw.StartTime;
                        if (nstw.SaveToDatabase)
                        {
                            try
                            {
                                Person toSave = db.GetPersonByPrimaryKey(nstw.PersonId);
                                if (toSave != null)
                                {
                                    toSave.StartTime = nstw.StartTime;
                                    db.ModifyPerson(toSave, false);
                                }
                            }
                            catch (Exception exc)
                            {
                                if (log != null)
                                    log.FireLog("LocalDbUpdater::UpdateLocalDb() " + exc.Message);
                            }
                        }
                    }
                }
            }

            // Team results are updated only when competitionType is 3 and at least one of the two
            // result lists has entries; both lists are passed on even if one is null.
            if (localDb.competitionType == 3)
            {
                if ((updateTeamsResults != null && updateTeamsResults.Count > 0) ||
                    (newTeamResults != null && newTeamResults.Count > 0))
                {
                    updated = true;

                    TeamResultsUpdater.UpdateTeamResults(updateTeamsResults, newTeamResults, db, localDb, out teamsWithNewResult);
                }
            }

            // A change to the time stamp tells other code that the local data changed. Any
            // non-empty person list counts as an update, even if no person matched.
            if (updated)
                localDb.UpdateTimeStamp();
        }

        /// <summary>
        /// For example, 3600 gives 01:00:00, 0 gives a zero TimeSpan and -1 gives null.
        /// </summary>
        public static TimeSpan? GetStartTime(int seconds)
        {
            if (seconds < 0)
                return null;
            else
                return TimeSpan.FromSeconds(seconds);
        }
    }
}
