/*
 * Applies one batch of workstation changes to the in-memory competition data in a fixed order:
 * person edits (or a two-entry card swap done instead), category times, team details, start times
 * and cards, a control's punch codes, then, for relay competitions only, team results, a leg
 * switch and person results reloaded from the database. Some steps also write to the database,
 * catching and logging any exception so that the local change stands. The localDb timestamp is
 * refreshed only if some step set the updated flag. When an edit takes a card already held by
 * another person, that holder is moved to card 0 and a wrapper describing this is appended to the
 * caller's modifiedPersons list at the end.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Server
{
    class LocalDbUpdater
    {
        /// <summary>
        /// Any list or wrapper argument may be null or empty, and its step is then skipped, but
        /// localDb is read on every call. teamsWithNewResult stays an empty list unless the relay
        /// team result step runs.
        /// </summary>
        public static void UpdateLocalDb(List<PersonModifyWrapper> modifiedPersons, List<CategoryModifyWrapper> modifiedCategories,
            List<TeamModifyWrapper> modifiedTeams, List<int> updateTeamsResults, List<NewStartTimeWrapper> newStartTimes,
            List<TeamChangedResultWrapper> newTeamResults, List<NewResultsWrapper> creatobriRioFor,
            LegSwitchWrapper legSwitch, ControlpointModifyWrapper controlpointModify, LocalCompetitionData localDb, CompetitionDatabase db, ILogProvider log,
            out List<Team> teamsWithNewResult)
        {

            // The card swap check runs first. When it succeeds, the per-person loop is skipped
            // entirely, so only the cards of the two wrappers are applied and their names, clubs
            // and other fields are not.
            bool cardSwap = DoCardSwap(modifiedPersons,localDb);
            bool updated = cardSwap;
            // Holds only the most recently cleared card holder: if several edits in one batch each
            // evict a holder, only the last one is appended to modifiedPersons.
            PersonModifyWrapper pmwTemp = null;
            teamsWithNewResult = new List<Team>();
            if (modifiedPersons!=null && modifiedPersons.Count > 0 && !cardSwap)
            {
                updated = true;
                foreach (PersonModifyWrapper pmw in modifiedPersons)
                {
                    // A new non-blank club is recorded for every kind of wrapper, before the kind
                    // is chosen below.
                    if (!string.IsNullOrWhiteSpace(pmw.newClub) && !localDb.competitionClubs.Contains(pmw.newClub))
                    {
                        localDb.competitionClubs.Add(pmw.newClub);
                    }
                    // The kind of wrapper is picked in this order: a whole Person means a new
                    // entry, categoryChange means a category move, and anything else is a card or
                    // details edit.
                    if (pmw.person != null)
                    {
                        // A new person whose card is 0 or already used is stored under the first
                        // free negative key, searching -1, -2 and so on down to -99999. For
                        // example, if -1 and -2 are taken, the key is -3. Person.CardNo itself is
                        // not changed, and if every key is taken the person is not added.
                        if (localDb.ContainsCard(pmw.person.CardNo) || pmw.person.CardNo == 0)
                        {
                            for (int cardToSearch = -1; cardToSearch > -100000; cardToSearch--)
                            { 
                                if (!localDb.ContainsCard(cardToSearch))
                                {
                                    localDb.AddPerson(cardToSearch, pmw.person);
                                    localDb.competitorCount++;
                                   break;
                                }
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
                        // An unknown person id is ignored.
                        if (localDb.PersonsById.ContainsKey(pmw.personId))
                        {
                            Person p = localDb.PersonsById[pmw.personId];
                            p.CategoryId = pmw.newCatId;
                            p.SubCategoryId = pmw.newSubCatId;
                            p.CourseId = pmw.newCourseId;
                        }
                    }
                    else
                    {
                        // The old card is not a key here (for example, a person stored under a
                        // negative key), so the person is found by Id by scanning all cards and
                        // then re-keyed under newCard. The continue skips the old-card path below.
                        if (!localDb.ContainsCard(pmw.card))
                        {
                            // If newCard belongs to someone else, that holder is first moved to
                            // card 0, which frees newCard in localDb before this person is
                            // re-keyed under it.
                            if (pmw.card != pmw.newCard)
                            {
                                Person personSaved = localDb.GetPersonByCard(pmw.newCard);
                                if (personSaved != null)
                                {
                                    pmwTemp=ClearCardNumber(localDb, db, log, pmw, personSaved);
                                }
                            }
                            foreach (int cardNo in localDb.GetAllCards())
                            {
                                Person p = localDb.GetPersonByCard(cardNo);
                                if (p.Id == pmw.personId)
                                {
                                    Update(pmw, p);
                                    localDb.RemovePerson(cardNo);
                                    localDb.AddPerson(pmw.newCard, p);
                                    break;
                                }
                            }
                            continue;
                        }
                        if (pmw.card != pmw.newCard)
                        {
                            Person personSaved = localDb.GetPersonByCard(pmw.newCard);
                            if (personSaved != null)
                            {
                                pmwTemp=ClearCardNumber(localDb, db, log, pmw, personSaved);
                            }
                        }
                        // A null result means no person holds the old card, and the wrapper has no
                        // effect.
                        Person person = localDb.GetPersonByCard(pmw.card);
                        if (person != null)
                        {
                            Update(pmw, person);
                            localDb.RemovePerson(pmw.card);
                            localDb.AddPerson(pmw.newCard, person);
                        }
                    }
               }
            }
            if (modifiedCategories != null && modifiedCategories.Count > 0)
            {
                foreach (CategoryModifyWrapper cmw in modifiedCategories)
                {
                    if (localDb.categories.ContainsKey(cmw.CategoryId))
                    {
                        updated = true;
                        // TimeSpan.MinValue marks a time that was not given or could not be
                        // parsed. The TimeSpan and its string copy are written together.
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

            if (modifiedTeams!=null && modifiedTeams.Count > 0)
            {
                foreach (TeamModifyWrapper tmw in modifiedTeams)
                {
                    // Unknown team ids are ignored, and updated is set only for a matching team.
                    if (localDb.teams.ContainsKey(tmw.Id))
                    {
                        updated=true;
                        localDb.teams[tmw.Id].ClubName = tmw.Name;
                        localDb.teams[tmw.Id].Country = tmw.Country;
                        localDb.teams[tmw.Id].TeamNo = tmw.Team;
                        localDb.teams[tmw.Id].CompNo = tmw.CompNo;
                    }
                }
            }
            if (newStartTimes != null && newStartTimes.Count > 0)
            {
                // Entries are handled in ascending NewCard order, so entries with a negative
                // NewCard, which change no card, come first.
                foreach (NewStartTimeWrapper startTime in newStartTimes.OrderBy(w => w.NewCard))
                {
                    Person person = localDb.GetPersonById(startTime.PersonId);
                    if (person != null)
                    {
                        updated = true;
                        // A value above MinValue means a start time was given, because
                        // NewStartTimeWrapper maps negative seconds to MinValue.
                        if (startTime.StartTime > TimeSpan.MinValue)
                        {
                            person.StartTime = startTime.StartTime;
                        }
                        bool cardHasChanged = false;
                        // A negative NewCard leaves the card alone. UpdateCard's return value
                        // decides whether the card is also written to the database below.
                        if (startTime.NewCard >= 0)
                        {
                            cardHasChanged = localDb.UpdateCard(person.Id, startTime.NewCard);
                        }
                        // The database copy is reloaded by primary key, and only the fields
                        // changed here are copied onto it. An exception is logged and swallowed,
                        // so localDb keeps the change even when saving fails.
                        if (startTime.SaveToDatabase)
                        {
                            try
                            {
                                Person personSaved = db.GetPersonByPrimaryKey(startTime.PersonId);
                                if (personSaved != null)
                                {
                                    if (startTime.StartTime > TimeSpan.MinValue)
                                    {
                                        personSaved.StartTime = startTime.StartTime;
                                    }
                                    if (cardHasChanged)
                                    {
                                        personSaved.CardNo = startTime.NewCard;
                                    }
                                    db.ModifyPerson(personSaved, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (log != null)
                                {
                                    log.FireLog("LocalDbUpdater::UpdateLocalDb() " + ex.Message);
                                }
                            }
                        }
                    }
                }
            }

            if (controlpointModify != null)
            {
                // SingleOrDefault throws if more than one control has this id.
                Controlpoint cp = localDb.controlpoints.SingleOrDefault(point => point.Id == controlpointModify.ControlpointId);
                if (cp!=null)
                {
                    updated = true;
                    cp.Punchcodes = new System.Collections.ArrayList(controlpointModify.NewPunchCodes);
                }
                // Courses are given the new punch codes even when no control matched above, but in
                // that case updated is not set.
                foreach(Course c in localDb.courses.Values)
                {
                    c.UpdatePunchCodes(controlpointModify.ControlpointId, controlpointModify.NewPunchCodes);
                }
            }


            // Team results, leg switches and result reloads are applied only to relay
            // competitions. Otherwise their arguments are ignored.
            if (localDb.competitionType == (int)CompetitionType.Relay)
            {
                if ( (updateTeamsResults != null && updateTeamsResults.Any()) ||
                    (newTeamResults != null && newTeamResults.Any()))
                {
                    updated = true;
                    // Overwrites teamsWithNewResult with the teams that UpdateTeamResults reports.
                    TeamResultsUpdater.UpdateTeamResults(updateTeamsResults, newTeamResults, db, localDb, out teamsWithNewResult);
                }
                if (legSwitch != null)
                {
                    updated = true;
                    TeamResultsUpdater.SwitchLegs(legSwitch, localDb);
                }
                // Reloaded person results do not set updated, so this step alone does not refresh
                // the timestamp.
                UpdatobriRio(creatobriRioFor, localDb, db);
            }

            if (updated)
            {
                localDb.UpdateTimeStamp();
            }
            if (pmwTemp != null)
            {
                // The wrapper is appended only after every step has run, so it is not processed in
                // this call. The caller receives it through the list it passed in.
                modifiedPersons.Add(pmwTemp);
            }
        }

        /// <summary>
        /// A swap is recognised only when the batch has exactly two wrappers whose cards cross, for
        /// example p1 1001→1002 and p2 1002→1001. Both cards are then swapped by a single SwapCards
        /// call.
        /// </summary>
        private static bool DoCardSwap(List<PersonModifyWrapper> modifiedPersons,LocalCompetitionData localDb)
        {
            if (modifiedPersons == null)
            {
                return false;
            }
            if (modifiedPersons.Count!=2)
            {
                return false;
            }
            PersonModifyWrapper p1 = modifiedPersons[0];
            PersonModifyWrapper p2 = modifiedPersons[1];
            if (p1.card==p2.newCard && p2.card==p1.newCard) //Cardswap
            {
                localDb.SwapCards(p1.card, p1.newCard);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the current holder of pmw.newCard to card 0, in the database first and then in
        /// localDb. Returns a wrapper describing that move, with the holder's other details
        /// unchanged and the start time in whole seconds (0 when none).
        /// </summary>
        private static PersonModifyWrapper ClearCardNumber(LocalCompetitionData localDb, CompetitionDatabase db, ILogProvider log, PersonModifyWrapper pmw, Person currentCardHolder)
        {
            UpdatePersonCardToDatabase(currentCardHolder.Id, 0, db, log);
            // Built before CardNo is reset below, so the wrapper records the holder's old card,
            // e.g. 1002 → 0.
            PersonModifyWrapper pmwTemp = new PersonModifyWrapper(currentCardHolder.Id, currentCardHolder.CardNo, 0,
                                    currentCardHolder.LoanCard, currentCardHolder.Outsider, currentCardHolder.CompNo, currentCardHolder.License, currentCardHolder.Name,
                                    currentCardHolder.Club,
                                    currentCardHolder.StartTime.HasValue ? (int)currentCardHolder.StartTime.Value.TotalSeconds : 0);
            // The holder is stored under pmw.newCard, so removing that key and adding the holder
            // under 0 frees the card for the person being edited.
            localDb.RemovePerson(pmw.newCard);
            currentCardHolder.CardNo = 0;
            localDb.AddPerson(0, currentCardHolder);
            return pmwTemp;
        }

        /// <summary>
        /// Loads the person by primary key, sets only the card and saves. A missing person is
        /// skipped, and an exception is logged under the UpdateLocalDb prefix.
        /// </summary>
        private static void UpdatePersonCardToDatabase(int personId, int cardNo, CompetitionDatabase db, ILogProvider log)
        {
            try
            {

                Person personToModify = db.GetPersonByPrimaryKey(personId);
                if (personToModify != null)
                {
                    personToModify.CardNo = cardNo;
                    db.ModifyPerson(personToModify, false);
                }
            }
            catch (Exception e1)
            {
                if (log != null)
                {
                    log.FireLog("LocalDbUpdater::UpdateLocalDb() " + e1.Message);
                }
            }
        }

        /// <summary>
        /// Overwrites every editable field from the wrapper, including those that did not change. A
        /// negative startTimeInSeconds clears the start time.
        /// </summary>
        private static void Update(PersonModifyWrapper pmw, Person p)
        {
            p.CardNo = pmw.newCard;
            p.LoanCard = pmw.loanCard;
            p.CompNo = pmw.newCompNo;
            p.License = pmw.newLicense;
            p.Name = pmw.newName;
            p.Club = pmw.newClub;
            p.Outsider = pmw.outside;
            p.StartTime = GetStartTime(pmw.startTimeInSeconds);
        }


        /// <summary>
        /// Each person id listed in each wrapper is reloaded from the database and handed to
        /// localDb.UpdatePersonResult. Ids not found there are skipped, and an id listed in several
        /// wrappers is reloaded each time.
        /// </summary>
        private static void UpdatobriRio(List<NewResultsWrapper> creatobriRioFor, LocalCompetitionData localDb, CompetitionDatabase db)
        {
            if (creatobriRioFor != null && creatobriRioFor.Any())
            {
                foreach (NewResultsWrapper nrw in creatobriRioFor)
                {
                    foreach (int personId in nrw.Persons)
                    {
                        Person p = db.GetPersonByPrimaryKey(personId);
                        if (p != null)
                        {
                            localDb.UpdatePersonResult(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Negative seconds mean no start time. For example, 3600 gives one hour and 0 gives
        /// TimeSpan.Zero.
        /// </summary>
        public static TimeSpan? GetStartTime(int seconds)
        {
            if (seconds < 0)
            {
                return null;
            }
            return TimeSpan.FromSeconds(seconds);
        }
    }
}
