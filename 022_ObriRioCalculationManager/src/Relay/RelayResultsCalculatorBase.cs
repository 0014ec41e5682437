/*
 * Shared ranking logic for relays. It ranks one leg's runners by their own time, carries each
 * team's cumulative time and combined status forward from the previous leg, and ranks teams by
 * that cumulative time at the changeover. Subclasses call CalculateLegResults once per leg in leg
 * order, passing each call's output to the next call, starting with an empty dictionary for leg 1.
 * Only checking statuses 1 and 4 count as valid, and a team with an invalid runner on one leg is
 * marked NoMoreValid on every later leg. Equal times share a position and the following places are
 * skipped.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    public abstract class RelayResultsCalculatorBase
    {
        /// <summary>
        /// Each subclass adds its own prefix; it is called when a runner's team cannot be used.
        /// </summary>
        protected abstract void Log(string message);

        /// <summary>
        /// Statuses 1 and 4 are the only ones ranked; runners with any other status get no
        /// positions.
        /// </summary>
        protected bool OkStatus(Person p)
        {
            if (p.CheckingStatus == 1 || p.CheckingStatus == 4)
            {
                return true;
            }

            return false;
        }

        protected bool OkStatus(Team t)
        {
            if (t.CheckingStatus == 1 || t.CheckingStatus == 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills legResultOfTeam with one LegResult per team for the runners of a single leg.
        /// Runners are sorted with ResultsSorter and ranked by ResultTime in that order. The first
        /// valid time sets position 1, equal times share it, and a larger time takes the count of
        /// valid runners seen so far, e.g. times 100, 100 and 120 give 1, 1, 3.
        /// </summary>
        protected void CalculateLegResults(
            List<Person> legPersons,
            Dictionary<int, int> personsTeams,
            Dictionary<int, LegResult> previousLegResultsByTeam,
            out Dictionary<int, LegResult> legResultOfTeam)
        {
            legPersons.Sort(new ResultsSorter());

            legResultOfTeam =
                new Dictionary<int, LegResult>();

            List<LegResult> legResults = new List<LegResult>();

            int legPosition = 1;
            int legPositionStep = 1;
            int legTimeOfLeader = 0;
            int teamId = 0;


            foreach (Person p in legPersons)
            {
                LegResult nextLegResult = new LegResult();
                nextLegResult.Person = p;

                // A team id below 1, or a team that already holds a result for this leg, is only
                // logged; that runner is still ranked, but no LegResult is stored for the team.
                if (personsTeams.ContainsKey(p.Id))
                {
                    teamId = personsTeams[p.Id];
                    if (teamId < 1 || legResultOfTeam.ContainsKey(teamId))
                    {
                        Log(string.Format("Invalid team id {0}", teamId));
                    }
                    else
                    {
                        legResultOfTeam.Add(teamId, nextLegResult);
                    }
                }
                else
                {
                    Log(string.Format("Could not found team for person {0}", p));
                }

                SetStatus(p.CheckingStatus, nextLegResult, previousLegResultsByTeam, teamId);

                // no more valid results for previous legs
                if (!OkStatus(p))
                {
                    // An invalid runner gets no leg position and does not advance legPositionStep,
                    // so later valid runners are numbered as if it were absent.
                    nextLegResult.NoMoreValid = true;

                    continue;
                }

                if (legTimeOfLeader == 0)
                {
                    nextLegResult.LegPosition = legPosition;
                    legTimeOfLeader = p.ResultTime;
                }
                else if (p.ResultTime == legTimeOfLeader)
                {
                    nextLegResult.LegPosition = legPosition;
                }
                else if (p.ResultTime > legTimeOfLeader)
                {
                    legPosition = legPositionStep;
                    nextLegResult.LegPosition = legPosition;
                    legTimeOfLeader = p.ResultTime;
                }

                // calculate leg position in change
                if (previousLegResultsByTeam.ContainsKey(teamId))
                {
                    //check if no more valid result first
                    if (previousLegResultsByTeam[teamId].NoMoreValid)
                    {
                        // A team that became invalid on an earlier leg stays invalid even when the
                        // current runner is valid; it keeps a leg position but gets no cumulative
                        // time or change position.
                        nextLegResult.NoMoreValid = true;
                    }
                    else // continue calculation
                    {
                        // The cumulative time at this change is the runner's time plus the team's
                        // previous cumulative time, e.g. 3000 and then 2800 give 5800. Only these
                        // entries are ranked again in CalculateLegPositionInChange.
                        nextLegResult.TimeInChange = 
                            p.ResultTime + previousLegResultsByTeam[teamId].TimeInChange;

                        legResults.Add(nextLegResult);
                    }
                }
                else // we are on the first leg
                {
                    // On the first leg the change position and cumulative time equal the runner's
                    // own, so these entries are not ranked a second time.
                    nextLegResult.PositionInChange = legPosition;
                    nextLegResult.TimeInChange = p.ResultTime;
                }

                legPositionStep++;
            }

            CalculateLegPositionInChange(legResults);
        }

        /// <summary>
        /// The team's status on this leg combines its previous-leg status with the current runner's
        /// through ResolveTeamStatus; when there is no previous entry, the runner's own status is
        /// used.
        /// </summary>
        protected void SetStatus(
            int currentLegStatus,
            LegResult legResult,
            Dictionary<int, LegResult> previousLegResultsByTeam,
            int teamId)
        {
            if (previousLegResultsByTeam.ContainsKey(teamId))
            {
                int previousLegStatus = previousLegResultsByTeam[teamId].Status;

                legResult.Status = ResolveTeamStatus(currentLegStatus, previousLegStatus);
            }
            else
            {
                legResult.Status = currentLegStatus;
            }
        }

        /// <summary>
        /// A previous status of 1 or 4 passes the current status through, and a previous 2 stays 2.
        /// A previous 3 becomes 2 when the current status is 1, 2 or 4 and stays 3 otherwise. A
        /// previous 5 keeps a current 5 or 0, turns 1 or 4 into 2, and turns anything else into 3.
        /// A previous 0, or any other value, gives 0. E.g. previous 3 and current 1 give 2.
        /// </summary>
        public static int ResolveTeamStatus(int currentLegStatus, int previousLegStatus)
        {
            switch (previousLegStatus)
            {
                case 1:
                    return currentLegStatus;

                case 4:
                    return currentLegStatus;

                case 2:
                    return 2;

                case 3:
                    if (currentLegStatus == 2 ||
                        currentLegStatus == 1 ||
                        currentLegStatus == 4)
                    {
                        return 2;
                    }
                    else
                        return 3;

                case 5:
                    if (currentLegStatus == 5)
                    {
                        return 5;
                    }

                    if (currentLegStatus == 0)
                    {
                        return 0;
                    }

                    if (currentLegStatus == 1 ||
                        currentLegStatus == 4)
                    {
                        return 2;
                    }

                    else return 3;

                case 0:
                    return 0;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Ranks cumulative times with the same tie rule as leg positions, after sorting with
        /// LegResultsSorter. Entries whose runner status is not 1 or 4 keep PositionInChange 0 and
        /// are not counted.
        /// </summary>
        protected void CalculateLegPositionInChange(List<LegResult> legResults)
        {
            if (legResults.Count > 0)
            {
                legResults.Sort(new LegResultsSorter());

                int position = 1;
                int positionStep = 1;
                int timeInChangeOfLeader = 0;

                foreach (LegResult lr in legResults)
                {
                    if (OkStatus(lr.Person))
                    {
                        if (timeInChangeOfLeader == 0)
                        {
                            lr.PositionInChange = position;
                            timeInChangeOfLeader = lr.TimeInChange;
                        }
                        else if(lr.TimeInChange == timeInChangeOfLeader)
                        {
                            lr.PositionInChange = position;
                        }
                        else if(lr.TimeInChange > timeInChangeOfLeader)
                        {
                            position = positionStep;
                            lr.PositionInChange = position;
                            timeInChangeOfLeader = lr.TimeInChange;
                        }

                        positionStep++;
                    }
                }
            }
        }
    }
}
