/*
 * Sorts persons by the sum of their previous days' results, smallest first, which puts the overall
 * leader at the front of a pursuit start.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public class PursuitComparer : IComparer<Person>
    {
        private int day;

        public PursuitComparer(int previousDay)
        {
            this.day = previousDay;
        }

        public int Compare(Person x, Person y)
        {
            return x.SumPreviousDaysResults().CompareTo(y.SumPreviousDaysResults());
        }
    }
}
