/*
 * Comparers that order people, teams and relay leg results for ranking. Each comparer puts entries
 * whose status passes OkStatus (codes 1 and 4) first and orders them by time. Entries that fail
 * OkStatus go after them. The team and leg comparers then group these by status and sort each
 * group by name. The person and plain leg comparers return 0 for such pairs instead. SorterBase
 * holds the shared status and name rules.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
 	public class SorterBase
 	{
		/// <summary>
		/// Builds "ClubName TeamNo", or just the club name when TeamNo is 0 or less, then compares
		/// the strings with the current culture. So "Alpha 10" sorts before "Alpha 2".
		/// </summary>
		protected int CompareTeamNames(Team x, Team y)
		{
			string X = x.ClubName;
			if (x.TeamNo > 0)
			{
				X += " " + x.TeamNo;
			}
			string Y = y.ClubName;
			if (y.TeamNo > 0)
			{
				Y += " " + y.TeamNo;
			}
			return X.CompareTo(Y);
		}

		/// <summary>
		/// Orders two statuses that differ and both fail OkStatus. 3 goes after 2, and 5 goes after
		/// 2 and 3. A first status of 0 always goes after. Every other pair returns -1, so x=2, y=3
		/// puts 2 first. Callers reach this only when the statuses differ, so it never returns 0.
		/// </summary>
		protected int CompareCheckingStatuses(int x, int y)
		{
			switch (x)
			{
				case 3:
					if (y == 2)
					{
						return 1;
					}
					break;
				case 5:
					if (y == 2 || y == 3)
					{
						return 1;
					}
					break;
				case 0:
					return 1;
			}

			return -1;
		}


		protected bool OkStatus(int status)
		{
			if (status == 1 || status == 4)
				return true;

			return false;
		}
	}



	/// <summary>
	/// Two people who both fail OkStatus compare equal, so List.Sort may leave them in any order.
	/// </summary>
	public class ResultsSorter : SorterBase, IComparer<Person>
	{
		public int Compare(Person x, Person y)
		{
			if (OkStatus(x.CheckingStatus) && OkStatus(y.CheckingStatus))
			{
				return x.ResultTime.CompareTo(y.ResultTime);
			}
			if (OkStatus(x.CheckingStatus))
			{
				return -1;
			}

			if (OkStatus(y.CheckingStatus))
			{
				return 1;
			}

			return 0;
		}
	}


	public class TeamResultsSorter : SorterBase, IComparer<Team>
	{
		public int Compare(Team x, Team y)
		{
			if (OkStatus(x.CheckingStatus) && OkStatus(y.CheckingStatus))
			{
				return x.ResultTime.CompareTo(y.ResultTime);
			}
			if (OkStatus(x.CheckingStatus))
			{
				return -1;
			}
			if (OkStatus(y.CheckingStatus))
			{
				return 1;
			}

			// Failed teams with the same status are ordered by team name. Differing statuses use
			// the fixed status order.
			if (x.CheckingStatus == y.CheckingStatus)
				return CompareTeamNames(x, y);

			return CompareCheckingStatuses(x.CheckingStatus, y.CheckingStatus);
		}
	}


	public class TeamLegResultsSorter : SorterBase, IComparer<TeamLegResult>
	{
		public int Compare(TeamLegResult x, TeamLegResult y)
		{
			if (OkStatus(x.Status) && OkStatus(y.Status))
			{
				// Uses the team-level Status and the leg's TimeInChange, not the runner's own
				// status or result time.
				return x.LegResult.TimeInChange.CompareTo(y.LegResult.TimeInChange);
			}
			if (OkStatus(x.Status))
			{
				return -1;
			}
			if (OkStatus(y.Status))
			{
				return 1;
			}

			if (x.Status == y.Status)
				return CompareTeamNames(x.Team, y.Team);

			return CompareCheckingStatuses(x.Status, y.Status);
		}
	}

	public class TeamLegResultsByPersonSorter : SorterBase, IComparer<TeamLegResult>
	{
		public int Compare(TeamLegResult x, TeamLegResult y)
		{
			// Ranks by the runner's own status and ResultTime, and breaks ties by runner name
			// instead of team name.
			if (OkStatus(x.LegResult.Person.CheckingStatus) && OkStatus(y.LegResult.Person.CheckingStatus))
			{
				return x.LegResult.Person.ResultTime.CompareTo(y.LegResult.Person.ResultTime);
			}
			if (OkStatus(x.LegResult.Person.CheckingStatus))
			{
				return -1;
			}
			if (OkStatus(y.LegResult.Person.CheckingStatus))
			{
				return 1;
			}

			if (x.LegResult.Person.CheckingStatus == y.LegResult.Person.CheckingStatus)
				return x.LegResult.Person.Name.CompareTo(y.LegResult.Person.Name);

			return CompareCheckingStatuses(x.LegResult.Person.CheckingStatus, y.LegResult.Person.CheckingStatus);
		}
	}



	public class LegResultsSorter : SorterBase, IComparer<LegResult>
	{
		public int Compare(LegResult x, LegResult y)
		{
			if (OkStatus(x.Person.CheckingStatus) && OkStatus(y.Person.CheckingStatus))
			{
				return x.TimeInChange.CompareTo(y.TimeInChange);
			}
			if (OkStatus(x.Person.CheckingStatus))
			{
				return -1;
			}
			if (OkStatus(y.Person.CheckingStatus))
			{
				return 1;
			}
			// Same as the person comparer, but ranked legs are ordered by TimeInChange.
			return 0;
		}


	}

}
