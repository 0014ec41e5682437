using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    /// <summary>
    /// Base class for individual and team calculators. Contains methods shown in both
    /// </summary>
    public abstract class RelayResultsCalculatorBase
    {
        /// <summary>
        /// Writes a message to the log.
        /// </summary>
        /// <param name="message"></param>
        protected abstract void Log(string message);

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
            if(t.CheckingStatus == 1 || t.CheckingStatus == 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// List of persons in a leg is sent, and results calculated for each team running these legs.
        /// It is called for each leg. Does not support results by teams.
        /// </summary>
        /// <param name="legPersons"></param>
        /// <param name="legResultOfTeam"></param>
        protected void CalculateLegResults
            (
                List<Person> legPersons, 
                Dictionary<int, int> personsTeams,
                Dictionary<int, LegResult> previousLegResultsByTeam, 
                out Dictionary<int, LegResult> legResultOfTeam
            )
        {
            legPersons.Sort(new ResultsSorter());
            legResultOfTeam = new Dictionary<int, LegResult>();

            List<LegResult> legResultsNotSorted = new List<LegResult>();

            int lastResult = 1; // last position
            int lastTime = 1; // last time
            int leader = 0; // leaders time
            // teamId is not reset per person, so a person without a team reuses the previous
            // person's id for the status and previous-leg lookups.
            int teamId = 0;

            LegResult lr;
            foreach (var person in legPersons)
            {
                lr = new LegResult();
                lr.Person = person;
                if (personsTeams.ContainsKey(person.Id))
                {
                    teamId = personsTeams[person.Id];
                    // A duplicate or non-positive team id is logged, and that result is not stored
                    // for the team.
                    if (teamId >= 1 && !legResultOfTeam.ContainsKey(teamId))
                    {
                        legResultOfTeam.Add(teamId, lr);
                    }
                    else
                    {
                        Log(string.Format("Invalid team id {0}", teamId));
                    }
                }
                else
                {
                    Log(string.Format("Could not found team for person {0}", person));
                }

                SetStatus(person.CheckingStatus, lr, previousLegResultsByTeam, teamId);

                // person has no valid time
                if(!OkStatus(person))
                {
                    lr.NoMoreValid = true;
                    continue;
                }

                // Same shared-place rule as the individual results. lastTime counts only OK
                // runners, so leg times 50, 50, 60 give positions 1, 1, 3.
                if (leader == 0)
                {
                    lr.LegPosition = lastResult;
                    leader = person.ResultTime;
                }
                else if (person.ResultTime == leader)
                {
                    lr.LegPosition = lastResult;
                }
                else if (person.ResultTime > leader)
                {
                    lastResult = lastTime;
                    lr.LegPosition = lastResult;
                    leader = person.ResultTime;
                }

                // Accumulates only while every earlier leg of the team is valid. One invalid leg
                // marks all later legs NoMoreValid.
                if (previousLegResultsByTeam.ContainsKey(teamId))
                {
                    // if member in previous leg has no valid result
                    if (previousLegResultsByTeam[teamId].NoMoreValid)
                    {
                        lr.NoMoreValid = true; // this guy should not result either...
                    }
                    else
                    {
                        lr.TimeInChange = person.ResultTime + previousLegResultsByTeam[teamId].TimeInChange;
                        legResultsNotSorted.Add(lr);
                    }
                }
                else
                {
                    // On the first leg the changeover position equals the leg position.
                    lr.PositionInChange = lastResult; // position in change should be same as position in leg
                    lr.TimeInChange = person.ResultTime;
                }
                lastTime++;
            }

            CalculateLegPositionInChange(legResultsNotSorted);
        }

        /// <summary>
        /// Determine the "team" status. It takes into account previous leg.
        /// [1:OK, 2:missing, 3:mispunch, 4:started, 5:started 1st punch, 0:NA ]
        /// </summary>
        /// <param name="currentLegStatus"></param>
        /// <param name="legResult"></param>
        /// <param name="previousLegResultsByTeam"></param>
        /// <param name="teamId"></param>
        protected void SetStatus(int currentLegStatus, LegResult legResult, Dictionary<int, LegResult> previousLegResultsByTeam, int teamId)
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
        /// Combines the team's earlier status with this leg's status. Statuses: 1 OK, 2 missing, 3
        /// mispunch, 4 started, 5 first punch error, 0 NA. Once the team is 0 or 2 it stays so.
        /// Unknown statuses give 0.
        /// </summary>
        public static int ResolveTeamStatus(int currentLegStatus, int previousLegStatus)
        {
//            2 missing
//            3 mispunch
//            0 naa
//            4 started
//            1 OK
//            5 s
            switch(previousLegStatus)
            {
                // if previous leg was ok or started, then use the status of this runner.
                case 1:
                    return  currentLegStatus; 

                case 4:
                    return currentLegStatus;

                // if runner of previous leg went missing, missing it is
                case 2:
                    return 2;

                // mispunch -> if no more ok, mispunch it should be, unless runner is missing!
                case 3:
                    // After a mispunch, an OK, started or missing runner makes the team missing.
                    // Any other status keeps the mispunch.
                    if (currentLegStatus == 2 || currentLegStatus == 1 || currentLegStatus == 4)
                    {
                        return 2;
                    }
                    else
                    {
                        return 3;
                    }
                
                // some error in the first punch
                case 5:
                    if (currentLegStatus == 5)
                    {
                        return 5;
                    }
                    else if (currentLegStatus == 0)
                    {
                        return 0;
                    }
                    else if (currentLegStatus == 1 || currentLegStatus == 4)
                    {
                        return 2;
                    }
                    else
                    {
                        return 3;
                    }
                
                // if previous leg result was NA, then result will be NA also
                case 0:
                    return 0;
            }

            return 0;
        }

        
        /// <summary>
        /// Sorts the list by the time in change and calculates the position in change.
        /// </summary>
        /// <param name="legResults"></param>
        protected void CalculateLegPositionInChange(List<LegResult> legResults)
        {
            // Same shared-place numbering as the leg positions, applied to accumulated times.
            // Accumulated 300, 300, 310 give positions 1, 1, 3.
            if (legResults.Count > 0)
            {
                legResults.Sort(new LegResultsSorter());
                int lastResult = 1; // last position
                int lastTime = 1; // last time
                int leader = 0; // leaders time


                foreach (var res in legResults)
                {
                    if (OkStatus(res.Person))
                    {
                        if (leader == 0)
                        {
                            res.PositionInChange = lastResult;
                            leader = res.TimeInChange;
                        }
                        else if (res.TimeInChange == leader)
                        {
                            res.PositionInChange = lastResult;
                        }
                        else if (res.TimeInChange > leader)
                        {
                            lastResult = lastTime;
                            res.PositionInChange = lastResult;
                            leader = res.TimeInChange;
                        }
                        lastTime++;
                    }
                }
            }
        }
    }

    public class LegResult
    {
        public Person Person { get; set; }
        public int LegPosition { get; set; }
        public int TimeInChange { get; set; }
        public int PositionInChange { get; set; }
        public int BehindLeader { get; set; }
        public bool NoMoreValid { get; set; }
        public int Status { get; set; }
    }

    public class TeamLegResult
    {
        public Team Team { get; set; }
        public int BehindBestTeam { get; set; }
        public int Status { get; set; }
        public LegResult LegResult { get; set; }
    }
}
