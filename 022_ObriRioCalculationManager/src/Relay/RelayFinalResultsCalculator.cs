/*
 * Computes the overall relay standings. Every leg is processed in order through the shared
 * CalculateLegResults, and each team's per-leg results are collected in leg order. All teams are
 * then ranked by their own ResultTime and status. Teams without leg results still appear, with an
 * empty leg list.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    public class RelayFinalResultsCalculator : RelayResultsCalculatorBase
    {
        private ObriRio.UtilityClasses.ILogProvider logProvider;

        public RelayFinalResultsCalculator(ObriRio.UtilityClasses.ILogProvider log)
        {
            this.logProvider = log;
        }

        public List<TeamFinalResult> CalculateRelayFinalResults(
            Dictionary<int, List<Person>> personsByLeg,
            Dictionary<int, int> personsTeams,
            List<Team> teams)
        {
            Dictionary<int, List<LegResult>> teamsLegResults =
                new Dictionary<int, List<LegResult>>();

            Dictionary<int, LegResult> previousLegResultsByTeam =
                    new Dictionary<int, LegResult>();

            // Legs are taken as 1 up to the number of keys, and each leg is chained to the
            // previous leg's results so cumulative times and statuses carry forward.
            int totalLegs = personsByLeg.Keys.Count;

            for (int l = 1; l <= totalLegs; l++)
            {
                Dictionary<int, LegResult> legResultOfTeam;

                this.CalculateLegResults(personsByLeg[l], 
                    personsTeams, 
                    previousLegResultsByTeam, 
                    out legResultOfTeam);

                foreach (int teamId in legResultOfTeam.Keys)
                {
                    if (teamsLegResults.ContainsKey(teamId))
                    {
                        teamsLegResults[teamId].Add(legResultOfTeam[teamId]);
                    }
                    else
                    {
                        List<LegResult> list = new List<LegResult>();

                        list.Add(legResultOfTeam[teamId]);

                        teamsLegResults.Add(teamId, list);
                    }
                }

                previousLegResultsByTeam = legResultOfTeam;
            }

            return CalculateTeamResults(teams, teamsLegResults);
        }

        private List<TeamFinalResult> CalculateTeamResults(List<Team> teams,
            Dictionary<int, List<LegResult>> teamsLegResults)
        {
            // Sorts the caller's list in place with TeamResultsSorter; that order is also the
            // order of the returned results.
            teams.Sort(new TeamResultsSorter());

            List<TeamFinalResult> teamResults = new List<TeamFinalResult>();

            int teamPosition = 1;
            int teamPositionStep = 1;
            int behindReferenceTimeOfLeader = 0;
            int referenceTimeOfReferenceTeam = 0;

            foreach (Team t in teams)
            {
                TeamFinalResult tlr = new TeamFinalResult();
                tlr.Team = t;
                teamResults.Add(tlr);

                if (teamsLegResults.ContainsKey(t.Id))
                {
                    tlr.LegResults = teamsLegResults[t.Id];
                }

                // Only teams with status 1 or 4 are ranked; others keep Position 0 and do not
                // advance teamPositionStep. Equal times share a place, and the next larger time
                // takes the count of ranked teams so far. BehindBestTeam is measured from the
                // first ranked team's time, e.g. 5000, 5000 and 5200 give positions 1, 1, 3 and
                // gaps 0, 0, 200.
                if (OkStatus(t))
                {
                    if (behindReferenceTimeOfLeader == 0)
                    {
                        tlr.Position = teamPosition;
                        behindReferenceTimeOfLeader = t.ResultTime;
                        referenceTimeOfReferenceTeam = t.ResultTime;
                    }
                    else if (t.ResultTime == behindReferenceTimeOfLeader)
                    {
                        tlr.Position = teamPosition;
                        tlr.BehindBestTeam = t.ResultTime - referenceTimeOfReferenceTeam;

                    }
                    else if (t.ResultTime > behindReferenceTimeOfLeader)
                    {
                        teamPosition = teamPositionStep;
                        tlr.Position = teamPosition;

                        behindReferenceTimeOfLeader = t.ResultTime;
                        tlr.BehindBestTeam = t.ResultTime - referenceTimeOfReferenceTeam;
                    }

                    teamPositionStep++;
                }
            }

            return teamResults;
        }

        protected override void Log(string message)
        {
            if (this.logProvider != null)
            {
                this.logProvider.FireLog("RelayFinalResultsCalculator:: " + message);
            }
        }
    }
}
