/*
 * Holds one team's overall relay outcome: its place, its gap to the best team and its leg results,
 * with the leg list starting empty.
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
