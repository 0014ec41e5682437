/*
 * Holds one runner's relay leg result together with the team's cumulative time, change position
 * and combined status.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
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
}
