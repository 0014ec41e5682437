using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Relay
{
    /// <summary>
    /// Class for calculating results of each relay leg (both for teams and individuals)
    /// </summary>
    public class RelayLegResultsCalculator:RelayResultsCalculatorBase
    {
        ILogProvider logProvider;

        public RelayLegResultsCalculator(ILogProvider log)
        {
            this.logProvider = log;
        }

        /// <summary>
        /// Main method for calculating results of each team on each leg
        /// </summary>
        /// <param name="personsByLeg">Persons of each leg, keyed by leg number</param>
        /// <param name="leg">Number of the leg for which results are calculated</param>
        /// <returns>A list with results (and numbers dependent on whether the team or individual results are asked)</returns>
        public List<TeamLegResult> CalculateRelayLegResults(Dictionary<int, List<Person>> personsByLeg, Dictionary<int, int> personsTeams, List<Team> teams, int leg, int totalLegs, bool resultsByTeam)
        {
            List<TeamLegResult> results = new List<TeamLegResult>();
            
            // Assumes the leg keys run from 1 without gaps. A later leg number that is absent from
            // the dictionary throws KeyNotFoundException.
            if(leg < 1 || leg > personsByLeg.Keys.Count)
            {
                return results;
            }

            Dictionary<int, Team> teamsWithId = new Dictionary<int, Team>();
            foreach (var item in teams)
            {
                // Duplicate team ids throw ArgumentException.
                teamsWithId.Add(item.Id, item);
            }

            // persons results on leg 1, then the team results on leg 1, then persons results on leg 2 and so on
            // the role of this method is to calculate this for each team
            Dictionary<int, LegResult> resultsForTeams = new Dictionary<int, LegResult>();

            // leg 1, ... leg
            for (int i = 1; i <= leg; i++)
            {
                // Legs are recalculated from leg 1 each call, because each leg's time and status
                // build on the previous leg's results.
                CalculateLegResults(personsByLeg[i], personsTeams, resultsForTeams, out resultsForTeams);
            }

            // loop for the requested leg
            foreach (var id in resultsForTeams.Keys)
            {
                var teamLegResult = new TeamLegResult();
                // Every team id found on the legs must exist in teams, otherwise
                // KeyNotFoundException is thrown.
                teamLegResult.Team = teamsWithId[id];
                results.Add(teamLegResult);
                teamLegResult.LegResult = resultsForTeams[id];
                if (leg == totalLegs)
                {
                    // On the last leg the stored team status overrides the status built up leg by
                    // leg.
                    teamLegResult.Status = teamLegResult.Team.CheckingStatus;
                }
                else
                {
                    teamLegResult.Status = resultsForTeams[id].Status;
                }
            }

            

            int winnerTime = 0;
            if (resultsByTeam)
            {
                results.Sort(new TeamLegResultsSorter());
                foreach (var r in results)
                {
                    // The winner's time comes from the first entry after sorting. If that entry is
                    // not OK, the times behind are measured from its time.
                    if (winnerTime == 0)
                    {
                        winnerTime = r.LegResult.TimeInChange;
                    }

                    if (r.Status == 1 || r.Status == 4)
                    {
                        r.BehindBestTeam = r.LegResult.TimeInChange - winnerTime;
                    }
                }
            }
            else
            {
                results.Sort(new TeamLegResultsByPersonSorter());
                foreach (var r in results)
                {
                    if (winnerTime == 0)
                    {
                        winnerTime = r.LegResult.Person.ResultTime;
                    }

                    if (r.LegResult.Person.CheckingStatus == 1 || r.LegResult.Person.CheckingStatus == 4)
                    {
                        r.LegResult.BehindLeader = r.LegResult.Person.ResultTime - winnerTime;
                    }
                }
            }

            return results;
        }

        protected override void Log(string message)
        {
            if (logProvider != null)
                logProvider.FireLog("RelayLegResultsCalculator:: " + message); 
        }
    }
}
