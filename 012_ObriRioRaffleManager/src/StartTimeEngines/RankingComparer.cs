/*
 * Orders persons by their value in a ranking-points dictionary keyed by person Id, either
 * ascending or descending. Persons without an entry count as below every ranked person.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public class RankingComparer : IComparer<Person>
    {
        /// <summary>
        /// How to order the retrieved comparison results
        /// </summary>
        public enum Orders
        {
            EAsc,
            EDesc
        }

        /// <summary>
        /// Keyed by Person.Id; entries with 0 points still count as ranked here.
        /// </summary>
        private IDictionary<int, double> _rankings;
        private Orders _order;

        public RankingComparer(IDictionary<int, double> personRankings, Orders order)
        {
            _rankings = personRankings;
            _order = order;
        }

        public int Compare(Person p1, Person p2)
        {
            try
            {
                // With EAsc, a ranked person comes after an unranked one, so unranked persons
                // lead; with EDesc they trail.
                if (_rankings.ContainsKey(p1.Id))
                {
                    if (_rankings.ContainsKey(p2.Id))
                    {
                        if (_rankings[p1.Id] < _rankings[p2.Id])
                        {
                            if (_order == Orders.EAsc)
                                return -1;
                            else
                                return 1;
                        }
                        else if (_rankings[p1.Id] > _rankings[p2.Id])
                        {
                            if (_order == Orders.EAsc)
                                return 1;
                            else
                                return -1;
                        }
                        else
                            return 0;
                    }
                    else
                    {
                        if (_order == Orders.EAsc)
                            return 1;
                        else
                            return -1;
                    }

                }
                else if (_rankings.ContainsKey(p2.Id))
                {
                    if (_order == Orders.EAsc)
                        return -1;
                    else
                        return 1;
                }
                else
                    return 0;
            }
            catch
            {
                // Any exception during lookup makes the pair compare as equal.
                return 0;
            }
        }
    }
}
