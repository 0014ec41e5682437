/*
 * Supplies the comparers the relay calculators use to order persons, teams and leg results. Each
 * comparer puts ok statuses (1 or 4) first, ordered by a time ascending. The person and leg-result
 * comparers treat two non-ok items as equal. The team comparers order non-ok items with the same
 * status by name, and items with different statuses by the SorterBase status order. ResultsSorter
 * serves CalculateLegResults, LegResultsSorter serves CalculateLegPositionInChange, and the two
 * TeamLegResult comparers serve CalculateRelayLegResults, by team or by person.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Relay
{
    public class SorterBase
    {
        /// <summary>
        /// Compares club names with the team number appended when it is positive, so Club 1 and
        /// Club 2 sort apart. A TeamNo of 0 or less leaves the bare club name.
        /// </summary>
        protected int CompareTeamNames(Team x, Team y)
        {
            var name1 = x.ClubName;
            if (x.TeamNo > 0)
            {
                name1 += " " + x.TeamNo.ToString();
            }

            var name2 = y.ClubName;
            if (y.TeamNo > 0)
            {
                name2 += " " + y.TeamNo.ToString();
            }

            return name1.CompareTo(name2);
        }

        /// <summary>
        /// Orders two different non-ok statuses as 2, then 3, then 5, then 0. The result is
        /// positive only when x is 3 and y is 2, x is 5 and y is 2 or 3, or x is 0; any other pair
        /// gives -1. Equal inputs are not handled, so callers test equality first.
        /// </summary>
        protected int CompareCheckingStatuses(int x, int y)
        {
            switch (x)
            {
                // OK first
                case 3:
                    // m comes first
                    if (y == 2)
                    {
                        return 1;
                    }
                    break;

                case 5:
                    // s comes first
                    if(y == 2 || y == 3)
                    {
                        return 1;
                    }
                    break;
                // NA comes first
                case 0:
                    return 1;

            }
            return -1;
        }

        protected bool OkStatus(int status)
        {
            if (status == 1 || status == 4)
            {
                return true;
            }
            return false;
        }
    }

    public class ResultsSorter : SorterBase, IComparer<Person>
    {
        #region IComparer<Person> Members

        public int Compare(Person x, Person y)
        {
            // Two ok persons are ordered by ResultTime ascending, and a lone ok person goes first.
            // Two non-ok persons compare equal, so List.Sort may leave them in any order.
            if(OkStatus(x.CheckingStatus) && OkStatus(y.CheckingStatus))
            {
                return x.ResultTime.CompareTo(y.ResultTime);
            }
                
            if(OkStatus(x.CheckingStatus))
            {
                return -1;
            }

            if(OkStatus(y.CheckingStatus))
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }

    public class TeamResultsSorter : SorterBase, IComparer<Team>
    {
        #region IComparer<Team> Members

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

            if (x.CheckingStatus == y.CheckingStatus)
            {
                return CompareTeamNames(x, y);
            }

            return CompareCheckingStatuses(x.CheckingStatus, y.CheckingStatus);

        }

        #endregion
    }

    public class TeamLegResultsSorter : SorterBase, IComparer<TeamLegResult>
    {
        #region IComparer<TeamLegResult> Members

        public int Compare(TeamLegResult x, TeamLegResult y)
        {
            // Reads the TeamLegResult status and the cumulative TimeInChange, not the current
            // runner's own leg time.
            if (OkStatus(x.Status) && OkStatus(y.Status))
            {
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
            {
                return CompareTeamNames(x.Team, y.Team);
            }

            return CompareCheckingStatuses(x.Status, y.Status);
        }

        #endregion
    }

    public class TeamLegResultsByPersonSorter : SorterBase, IComparer<TeamLegResult>
    {
        #region IComparer<TeamLegResult> Members

        public int Compare(TeamLegResult x, TeamLegResult y)
        {
            // Ranks on the current runner's own status and ResultTime, independent of the team
            // status.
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
            {
                return x.LegResult.Person.Name.CompareTo(y.LegResult.Person.Name);
            }
            
            return CompareCheckingStatuses(x.LegResult.Person.CheckingStatus, y.LegResult.Person.CheckingStatus);
        }

        #endregion
    }

    public class LegResultsSorter:SorterBase, IComparer<LegResult>
    {
        #region IComparer<LegResult> Members

        public int Compare(LegResult x, LegResult y)
        {
            // Orders leg results by cumulative TimeInChange, but reads the ok status from the
            // person, not from LegResult.Status.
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
            return 0;
        }

        #endregion
    }
}
