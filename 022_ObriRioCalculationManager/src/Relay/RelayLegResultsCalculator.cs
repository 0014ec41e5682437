/*
 * Produces the standings after a chosen relay leg, ranked either by team cumulative time or by the
 * leg runners' own times. It replays CalculateLegResults from leg 1 up to the requested leg so
 * that cumulative times and combined statuses build up. It then pairs each team's result for that
 * leg with its Team and ranks the list.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    public class RelayLegResultsCalculator : RelayResultsCalculatorBase
    {
        private ObriRio.UtilityClasses.ILogProvider _logProvider;

        public RelayLegResultsCalculator(ObriRio.UtilityClasses.ILogProvider log)
        {
            _logProvider = log;
        }

        public List<TeamLegResult> CalculateRelayLegResults(
            Dictionary<int, List<Person>> personsByLeg,
            Dictionary<int, int> personsTeams,
            List<Team> teams,
            int leg, 
            int totalLegs, 
            bool resultsByTeam)
        {
            List<TeamLegResult> teamResults = new List<TeamLegResult>();

            // A leg outside 1 up to the number of leg keys returns an empty list; inside that
            // range, every leg from 1 to leg is looked up by its number.
            if (leg < 1 || leg > personsByLeg.Keys.Count)
            {
                return teamResults;
            }

            // Team ids must be unique, because Dictionary.Add throws on a duplicate, and every
            // team in the leg results must be in teams for the lookup below.
            Dictionary<int, Team> teamsById = new Dictionary<int, Team>();

            foreach (Team t in teams)
            {
                teamsById.Add(t.Id, t);
            }

            Dictionary<int, LegResult> legResultOfTeam = null;

            Dictionary<int, LegResult> previousLegResultOfTeam = new Dictionary<int,LegResult>();

            for (int l = 1; l <= leg; l++)
            {
                this.CalculateLegResults(personsByLeg[l], 
                    personsTeams, previousLegResultOfTeam, 
                    out legResultOfTeam);

                previousLegResultOfTeam = legResultOfTeam;
            }

            foreach (int teamId in legResultOfTeam.Keys)
            {
                TeamLegResult tlr = new TeamLegResult()
                {
                    Team = teamsById[teamId]
                };
                teamResults.Add(tlr);

                tlr.LegResult = legResultOfTeam[teamId];

                // On the last leg the team's own recorded status is used; before that, the status
                // is the one combined leg by leg.
                if (leg == totalLegs)
                {
                    //team finished all legs
                    tlr.Status = tlr.Team.CheckingStatus;
                }
                else
                {
                    tlr.Status = legResultOfTeam[teamId].Status;
                }
            }

            int referenceTimeOfLeader = 0;

            // By team: the list is sorted with TeamLegResultsSorter. BehindBestTeam is the
            // cumulative time minus the first nonzero cumulative time in that order, and it is set
            // only for statuses 1 and 4, e.g. 5800 and 6000 give 0 and 200.
            if (resultsByTeam)
            {
                teamResults.Sort(new TeamLegResultsSorter());

                foreach (TeamLegResult s in teamResults)
                {
                    if (referenceTimeOfLeader == 0)
                    {
                        referenceTimeOfLeader = s.LegResult.TimeInChange;
                    }

                    if (s.Status == 1 || s.Status == 4)
                    {
                        s.BehindBestTeam = s.LegResult.TimeInChange - referenceTimeOfLeader;
                    }
                }
            }
            else
            {
                // By runner: the list is sorted with TeamLegResultsByPersonSorter. BehindLeader is
                // the runner's own time minus the first nonzero runner time, set only when the
                // runner's status is 1 or 4.
                teamResults.Sort(new TeamLegResultsByPersonSorter());

                foreach (TeamLegResult s in teamResults)
                {
                    if (referenceTimeOfLeader == 0)
                    {
                        referenceTimeOfLeader = s.LegResult.Person.ResultTime;
                    }

                    if (s.LegResult.Person.CheckingStatus == 1 || 
                        s.LegResult.Person.CheckingStatus == 4)
                    {
                        s.LegResult.BehindLeader = s.LegResult.Person.ResultTime - referenceTimeOfLeader;
                    }
                }
            }

            return teamResults;
        }

        protected override void Log(string message)
        {
            if (this._logProvider != null)
            {
                this._logProvider.FireLog("RelayLegResultsCalculator:: " + message);
            }
        }
    }
}
