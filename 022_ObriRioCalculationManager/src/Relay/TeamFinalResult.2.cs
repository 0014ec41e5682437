/*
 * Holds a team's final position, its gap to the best team and its per-leg results; the constructor
 * starts LegResults as an empty list.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    public class TeamFinalResult
    {
        public Team Team { get; set; }

        public int Position { get; set; }

        public int BehindBestTeam { get; set; }

        public List<LegResult> LegResults { get; set; }

        public TeamFinalResult()
        {
            LegResults = new List<LegResult>();
        }
    }
}
