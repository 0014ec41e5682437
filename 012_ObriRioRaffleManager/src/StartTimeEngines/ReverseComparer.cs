/*
 * Orders persons by their start time on a given earlier day, latest first, so sorting with it
 * reverses that day's start order. Persons with no start time that day sort after all those who
 * have one.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    /// <summary>
    /// Reverses the starting order of persons by the time from previous day
    /// </summary>
    public class ReverseComparer : IComparer<Person>
    {
        private int previousDay;

        public ReverseComparer(int previousDay)
        {
            this.previousDay = previousDay;
        }

        public int Compare(Person x, Person y)
        {
            // The day is looked up by indexer, so no missing-key check happens before the
            // comparison.
            var time1 = x.StartTimesOfDays[previousDay];
            var time2 = y.StartTimesOfDays[previousDay];

            if (!time1.HasValue && !time2.HasValue)
                return 0;
            else if (!time1.HasValue && time2.HasValue)
                return 1;
            else if (time1.HasValue && !time2.HasValue)
                return -1;
            else
                return time2.Value.CompareTo(time1.Value);
        }
    }
}
