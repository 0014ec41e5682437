/*
 * Three person comparers order competitors: the first by start time on an earlier day in reverse,
 * the second by the summed results of previous days, and the third by ranking points in a chosen
 * direction.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;

#endregion Using Directives

namespace ObriRio.RaffleManager.StartTimeEngines {
    public class ReverseComparer : IComparer<Person> {
        int previousDay;

        public ReverseComparer(int previousDay) {
            this.previousDay = previousDay;
        }

        /// <summary>
        /// Persons without a start time on previousDay sort after those with one. Among timed
        /// persons the later start comes first, because y is compared with x.
        /// </summary>
        public int Compare(Person x, Person y) {
            var startX = x.StartTimesOfDays[previousDay];
            var startY = y.StartTimesOfDays[previousDay];

            if (!startX.HasValue && !startY.HasValue)
                return 0;
            else if (!startX.HasValue && startY.HasValue)
                return 1;
            else if (startX.HasValue && !startY.HasValue)
                return -1;
                    
            return startY.Value.CompareTo(startX.Value);
        }
    }

    public class PursuitComparer : IComparer<Person> {
        int day;

        public PursuitComparer(int previousDay) {
            this.day = previousDay;
        }

        public int Compare(Person x, Person y) {
            // Lower sums of previous days' results sort first.
            return x.SumPreviousDaysResults().CompareTo(y.SumPreviousDaysResults());
        }
    }

    public class RankingComparer : IComparer<Person> {
        IDictionary<int, double> _rankings;
        Orders _order;

        public enum Orders {
            EAsc,
            EDesc
        }

        public RankingComparer(IDictionary<int, double> personRankings, Orders order) {
            _rankings = personRankings;
            _order = order;
        }

        /// <summary>
        /// Example with rankings {1: 10, 2: 20}: in EAsc persons 1 and 2 compare as -1, so lower
        /// points come first, while EDesc returns 1. A ranked person sorts after an unranked one in
        /// EAsc and before it in EDesc. Two unranked persons, and any exception while reading,
        /// compare as equal.
        /// </summary>
        public int Compare(Person p1, Person p2) {
            try {
                if (_rankings.ContainsKey(p1.Id)) {
                    //p1 and p2 got a ranking
                    if (_rankings.ContainsKey(p2.Id)) {
                        if (_rankings[p1.Id] < _rankings[p2.Id]) {
                            if (_order == Orders.EAsc)
                                return -1;

                            return 1;
                        }

                        if (_rankings[p1.Id] > _rankings[p2.Id]) {
                            if (_order == Orders.EAsc)
                                return 1;

                            return -1;
                        }

                        return 0; //equal
                    }
                    //only p1 got a ranking
                    if (_order == Orders.EAsc)
                        return 1;

                    return -1;
                }

                //p1 has no ranking, but p2
                if (_rankings.ContainsKey(p2.Id)) {
                    if (_order == Orders.EAsc)
                        return -1;

                    return 1;
                }

                //nobody has a ranking
                return 0;
            }
            catch {
                return 0;
            }
        }
    }
}
