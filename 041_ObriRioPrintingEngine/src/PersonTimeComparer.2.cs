/*
 * Orders people by start time: either the stored StartTime or, with useCurrentDay, the current
 * day's time, which is copied into StartTime first. People without a time go last, and lowercased
 * names break ties. Times earlier than competitionNullTime sort after all times at or after it,
 * while times on the same side of it keep plain ascending order.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonTimeComparer: IComparer<Person>
    {
        private bool useCurrentDay = false;
        /// <summary>
        /// The boundary that splits start times into the two groups TimeCompare orders separately.
        /// </summary>
        private TimeSpan competitionNullTime;

        public PersonTimeComparer(TimeSpan compStartTime, bool useCurrentDay)
        {
            competitionNullTime = compStartTime;
            this.useCurrentDay = useCurrentDay;
        }

        public int Compare(Person x, Person y)
        {
            if (useCurrentDay)
            {
                return DayTimeCompare(x, y, competitionNullTime);
            }
            return TimeCompare(x, y, competitionNullTime);
        }//end Compare

        /// <summary>
        /// DayTimeCompare is also called by CategoryComparer's multi-day mode.
        /// </summary>
        public static int DayTimeCompare(Person x, Person y, TimeSpan competitionNullTime)
        {
            if (HasTimeForDay(x) && HasTimeForDay(y))
            {
                // This overwrites StartTime on both compared people, so any later reader of
                // StartTime sees the current day's value.
                x.StartTime = x.StartTimesOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                y.StartTime = y.StartTimesOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                return TimeCompare(x, y, competitionNullTime);
            }
            else if (HasTimeForDay(x) && !HasTimeForDay(y))
            {
                return -1;
            }
            else if (!HasTimeForDay(x) && HasTimeForDay(y))
            {
                return 1;
            }
            else
            {
                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
        }//end DayTimeCompare

        /// <summary>
        /// Returns false when StartTimesOfDays is null or has no entry for the current day.
        /// </summary>
        public static bool HasTimeForDay(Person p)
        {
            if (p.StartTimesOfDays != null && p.StartTimesOfDays.ContainsKey(Database.CurrentCompetitionDay.CompetitionDay))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example with competitionNullTime 10:00: x at 09:30 and y at 10:15 returns 1, so y sorts
        /// first. x at 10:05 and y at 10:15 returns -1, which is plain ascending.
        /// </summary>
        public static int TimeCompare(Person x, Person y, TimeSpan competitionNullTime)
        {
            if (x.StartTime == null && y.StartTime == null)
            {
                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
            else if (x.StartTime == null && y.StartTime != null)
            {
                return 1;
            }
            else if (x.StartTime != null && y.StartTime == null)
            {
                return -1;
            }
            else if (x.StartTime.Value < y.StartTime.Value)
            {
                if (x.StartTime.Value < competitionNullTime && y.StartTime.Value < competitionNullTime)
                {
                    return -1;
                }
                else if (x.StartTime.Value < competitionNullTime && y.StartTime.Value >= competitionNullTime)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (x.StartTime.Value > y.StartTime.Value)
            {
                if (x.StartTime.Value < competitionNullTime && y.StartTime.Value < competitionNullTime)
                {
                    return 1;
                }
                else if (y.StartTime.Value < competitionNullTime && x.StartTime.Value >= competitionNullTime)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
        }
    }//end PersonTimeComparer
}
