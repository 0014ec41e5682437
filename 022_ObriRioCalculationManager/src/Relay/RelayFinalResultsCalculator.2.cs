/*
 * Builds the final relay standings. Each leg's results are calculated in turn and gathered per
 * team id, so every team's list of leg results ends up in leg order. Teams are then ranked by
 * their own result time, and each is given its list of leg results. The team list passed in is
 * sorted in place before ranking.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Relay
{
    public class RelayFinalResultsCalculator : RelayResultsCalculatorBase
    {
        private ILogProvider logProvider;

        public RelayFinalResultsCalculator(ILogProvider log)
        {
            logProvider = log;
        }

        /// <summary>
        /// personsByLeg must have keys running from 1 to N with no gaps, because legs are looked up
        /// by counting from 1 up to the key count; a missing number throws KeyNotFoundException.
        /// </summary>
        public List<TeamFinalResult> CalculateRelayFinalResults(Dictionary<int, List<Person>> personsByLeg, Dictionary<int, int> personsTeams, List<Team> teams)
        {
            List<TeamFinalResult> teamResults = new List<TeamFinalResult>();
            Dictionary<int, List<LegResult>> teamsLegResults = new Dictionary<int,List<LegResult>>();       // key as teams id
            Dictionary<int, LegResult> legResults = new Dictionary<int, LegResult>();                       // key as teams id

            int numberOfLegs = personsByLeg.Keys.Count;
            for (int legNro = 1; legNro <= numberOfLegs; legNro++)
            {
                // The dictionary from the previous leg is passed in, and the out value replaces it
                // before the teams are collected below.
                CalculateLegResults(personsByLeg[legNro], personsTeams, legResults, out legResults);

                // A team gets one entry for each leg in which it appears in legResults, so a team
                // absent from some leg ends up with a shorter list.
                foreach (int teamId in legResults.Keys)
                {
                    if (teamsLegResults.ContainsKey(teamId))
                    {
                        teamsLegResults[teamId].Add(legResults[teamId]);
                    }
                    else
                    {
                        List<LegResult> teamLegResults = new List<LegResult>();
                        teamLegResults.Add(legResults[teamId]);
                        teamsLegResults.Add(teamId, teamLegResults);
                    }
                }
            }

            teamResults = CalculateTeamResults(teams, teamsLegResults);
            return teamResults;
        }

        private List<TeamFinalResult> CalculateTeamResults(List<Team> teams, Dictionary<int, List<LegResult>> teamsLegResults)
        {
            // Sorting changes the order of the caller's list as well.
            teams.Sort(new TeamResultsSorter());
            List<TeamFinalResult> teamResults = new List<TeamFinalResult>();
            int position = 1;
            int tempPos = 1;
            int bestTime = 0;
            // bestTime follows the time of the current group of tied teams, while bestTimeOrig
            // keeps the first ranked team's time as the reference for BehindBestTeam.
            int bestTimeOrig = 0;
            foreach (Team team in teams)
            {
                TeamFinalResult teamFinalResult = new TeamFinalResult();
                teamFinalResult.Team = team;
                // Every team gets a result entry, but only teams that pass OkStatus are given
                // Position and BehindBestTeam.
                teamResults.Add(teamFinalResult);
                if (teamsLegResults.ContainsKey(team.Id))
                {
                    teamFinalResult.LegResults = teamsLegResults[team.Id];
                }
                if (OkStatus(team))
                {
                    if (bestTime == 0)
                    {
                        teamFinalResult.Position = position;
                        bestTime = team.ResultTime;
                        bestTimeOrig = team.ResultTime;
                    }
                    else
                    {
                        if (team.ResultTime == bestTime)
                        {
                            teamFinalResult.Position = position;
                            teamFinalResult.BehindBestTeam = team.ResultTime - bestTimeOrig;
                        }
                        else if (team.ResultTime > bestTime)
                        {
                            // tempPos is the number of ranked teams so far plus one, so ties share
                            // a position and the next one skips ahead: times 100, 100 and 120 are
                            // ranked 1, 1 and 3.
                            position = tempPos;
                            teamFinalResult.Position = position;
                            bestTime = team.ResultTime;
                            teamFinalResult.BehindBestTeam = team.ResultTime - bestTimeOrig;
                        }
                    }
                    tempPos++;
                }
            }
            
            return teamResults;
        }

        #region Logging
        /// <summary>
        /// Prefixes each message with the class name and drops it when no log provider was given.
        /// </summary>
        protected override void Log(string message)
        {
            if (logProvider != null)
            {
                logProvider.FireLog("RelayFinalResultsCalculator:: " + message);
            }
        }
        #endregion
    }
}
