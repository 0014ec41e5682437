/*
 * Builds an in-memory snapshot of the current competition day from the competition database:
 * header fields, courses, relay teams, persons keyed by card number, clubs, competition numbers
 * per category, unusable numbers, categories, control points and the competition numbers of all
 * days, then club names from the runner register. Any exception in the main part, including a
 * duplicate key in one of the dictionaries, makes the method return null. Failures in sorting or
 * in loading unused numbers only set that one collection to null. A failure while reading the
 * runner register is logged, and the snapshot is still returned.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PreRaceClient.Server
{
    public class LocalDatabaseCreator
    {
        private ILogProvider log;

        public LocalDatabaseCreator(ILogProvider log)
        {
            this.log = log;
        }

        /// <summary>
        /// licenseDb may be null, in which case the runner register clubs stay empty.
        /// </summary>
        public LocalCompetitionData CreateLocalDb(CompetitionDatabase db, RunnerRegisterDatabase licenseDb, string userRightsOwner, string applicationStartupPath, bool demo)
        {
            LocalCompetitionData localDb = null;
            try
            {
                var comp = db.GetCompetition();
                localDb = new LocalCompetitionData();

                localDb.competitionId = comp.Id;
                localDb.competitionType = comp.CompetitionType;
                localDb.competitionSubType = comp.CompetitionSubType;
                localDb.competitionName = comp.Name;
                localDb.competitionDate = comp.CompetitionDate;
                localDb.location = comp.Place;
                localDb.organizer = comp.Organizer;
                localDb.competitionStarttime = comp.StartTime;
                localDb.timingAccuracy = comp.GetTimingAccuracy();
                localDb.userRightsOwner = userRightsOwner;
                localDb.demo = demo;
                localDb.competitionId = comp.Id;
                localDb.dayCount = db.GetDayCount();

                Course[] courses = db.GetCoursesOfCurrentDay();
                if (courses != null)
                {
                    foreach (var course in courses)
                    {
                        // A repeated course Id makes Add throw, which discards the whole snapshot
                        // and returns null; the same holds for teams and categories.
                        localDb.courses.Add((int)course.Id, course);
                    }
                }

                Dictionary<int, List<int>> personIdsPerTeamId = new Dictionary<int, List<int>>();
                Dictionary<int, int> teamIdPerPersonId = new Dictionary<int, int>();
                Dictionary<int, int> legNoPerPersonId = new Dictionary<int, int>();
                // Team relations are loaded only for competition type 3; otherwise the three maps
                // stay empty, so no person gets PersonTeamData.
                if (localDb.competitionType == 3)
                {
                    List<Team> teams;
                    db.GetTeamPersonRelations(0, out personIdsPerTeamId, out teamIdPerPersonId, out legNoPerPersonId, out teams);
                    foreach (var team in teams)
                    {
                        localDb.teams.Add(team.Id, team);
                    }
                }

                localDb.competitorCount = 0;
                // Persons with card number 0, or with a card number already taken, get distinct
                // negative keys counting down; for example, cards 123, 123 and 0 are keyed 123, -1
                // and -2.
                int negativeCardNo = -1;
                var persons = db.GetAllPersonsOfCurrentDay();
                if (persons != null)
                {
                    localDb.competitorCount = persons.Length;

                    foreach (Person person in persons)
                    {
                        // Keeps each non-blank club name once, in order of first appearance.
                        if (!string.IsNullOrWhiteSpace(person.Club) && !localDb.competitionClubs.Contains(person.Club))
                        {
                            localDb.competitionClubs.Add(person.Club);
                        }

                        if (localDb.ContainsCard(person.CardNo) || person.CardNo == 0)
                        {
                            localDb.AddPerson(negativeCardNo, person);
                            --negativeCardNo;
                        }
                        else
                        {
                            localDb.AddPerson(person.CardNo, person);
                        }

                        // Collects the distinct competition numbers of each category; any error
                        // here is ignored for that person.
                        try
                        {
                            if (localDb.competitionNumbersPerCategory.ContainsKey(person.CategoryId))
                            {
                                if (!localDb.competitionNumbersPerCategory[person.CategoryId].Contains(person.CompNo))
                                {
                                    localDb.competitionNumbersPerCategory[person.CategoryId].Add(person.CompNo);
                                }
                            }
                            else
                            {
                                var list = new List<int>();
                                list.Add(person.CompNo);
                                localDb.competitionNumbersPerCategory.Add(person.CategoryId, list);
                            }
                        }
                        catch { }

                        // Team data is added only when the team, the leg and the team's member
                        // list are all known for the person; otherwise the person is skipped
                        // silently.
                        if (localDb.competitionType == 3 && teamIdPerPersonId.ContainsKey(person.Id) && legNoPerPersonId.ContainsKey(person.Id) && personIdsPerTeamId.ContainsKey(teamIdPerPersonId[person.Id]))
                        {
                            localDb.personTeamData.Add(person.Id, new PersonTeamData(teamIdPerPersonId[person.Id], legNoPerPersonId[person.Id], personIdsPerTeamId[teamIdPerPersonId[person.Id]]));
                        }
                    }
                }

                // Sorts each category's numbers ascending once all persons have been added; on
                // error the whole map becomes null, so consumers must handle a null map.
                try
                {
                    foreach (var list in localDb.competitionNumbersPerCategory.Values)
                    {
                        list.Sort();
                    }
                }
                catch
                {
                    localDb.competitionNumbersPerCategory = null;
                }

                try
                {
                    // Reads the numbers from the application folder and adds each one once; any
                    // failure leaves the list null.
                    var unusedCompNumbers = UnusedCompetitionNumbers.LoadNumbers(applicationStartupPath);
                    if (unusedCompNumbers != null && unusedCompNumbers.Length > 0)
                    {
                        foreach (var number in unusedCompNumbers)
                        {
                            if (!localDb.unusableCompetitorNumbers.Contains(number))
                            {
                                localDb.unusableCompetitorNumbers.Add(number);
                            }
                        }
                    }
                }
                catch { localDb.unusableCompetitorNumbers = null; }

                var categories = db.GetCategoriesOfCurrentDay();
                if (categories != null)
                {
                    foreach (var cat in categories)
                    {
                        localDb.categories.Add((int)cat.Id, cat);
                    }
                }

                // Always a list, possibly empty, even when the database returns null.
                localDb.controlpoints = new List<Controlpoint>();
                var cps = db.GetAllControlpointsOfCurrentDay();
                if (cps != null && cps.Length > 0)
                {
                    localDb.controlpoints.AddRange(cps);
                }

                localDb.allCompetitionNumbersOfAllDays = db.GetAllCompetitionNumbers();
            }
            catch (Exception ex)
            {
                Log("DataHandler::CreateLocalDb()2: " + ex.Message);
                return null;
            }
            if (localDb == null)
            {
                return null;
            }

            //load runnerregister
            try
            {
                // Clubs are keyed by acronym; a repeated acronym throws into the catch below,
                // which keeps the clubs added before it and still returns the snapshot.
                if (licenseDb != null)
                {
                     var clubs = licenseDb.GetAllClubsFromLDB();
                     if (clubs != null && clubs.Length > 0)
                     {
                         foreach (var club in clubs)
                         {
                             localDb.runnerRegisterClubs.Add(club.Acronym, club.FullName);
                         }
                     }
                }
            }
            catch (Exception ex)
            {
                Log("DataHandler::CreateLocalDb() " + ex.Message);
            }

            return localDb;
        }

        /// <summary>
        /// Logging is skipped when no log provider was given.
        /// </summary>
        private void Log(string message)
        {
            if (log != null)
            {
                log.FireLog(message);
            }
        }
    }
}
