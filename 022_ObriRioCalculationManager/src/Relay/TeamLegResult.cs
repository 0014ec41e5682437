/*
 * Pairs a team with its leg result, a status code and its gap behind the best team.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
	public class TeamLegResult
	{
		public Team Team { get; set; }
		public int BehindBestTeam { get; set; }
		public int Status { get; set; }
		public LegResult LegResult { get; set; }
	}
}
