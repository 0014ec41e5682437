/*
 * Orders persons by start time relative to a zero time, breaking ties by subcategory id and then
 * by lower-cased name. The day variant first copies each person's start time for the shared
 * current competition day into StartTime. That day must therefore be set before sorting, and
 * StartTime is overwritten. CategoryComparer reuses the static methods for its fallback ordering.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonTimeComparer : IComparer<Person>
    {
        /// <summary>
        /// Zero time; start times earlier than this are treated as later than any time at or after
        /// it.
        /// </summary>
        private TimeSpan competitionNullTime;
        private bool useCurrentDay;

        public PersonTimeComparer(TimeSpan compStartTime, bool useCurrentDay)
        {
            this.competitionNullTime = compStartTime;
            this.useCurrentDay = useCurrentDay;
        }

        #region IComparer<Person> Members

        public int Compare(Person x, Person y)
        {
            if (useCurrentDay)
            {
                return PersonTimeComparer.DayTimeCompare(x, y, this.competitionNullTime);
            }
                
            return PersonTimeComparer.TimeCompare(x, y, this.competitionNullTime);
        }

        /// <summary>
        /// Persons with a start time on the current day go before those without one; if neither has
        /// one, names decide.
        /// </summary>
        public static int DayTimeCompare(Person x, Person y, TimeSpan competitionNullTime)
        {
            if (HasTimeForDay(x) && HasTimeForDay(y))
            {
                x.StartTime = x.StartTimesOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                y.StartTime = y.StartTimesOfDays[Database.CurrentCompetitionDay.CompetitionDay];

                return TimeCompare(x, y, competitionNullTime);
            }
            else
            {
                if (HasTimeForDay(x) && !HasTimeForDay(y))
                {
                    return -1;
                }
                if (!HasTimeForDay(x) && HasTimeForDay(y))
                {
                    return 1;
                }

                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }            
        }

        public static bool HasTimeForDay(Person p)
        {
            if (p.StartTimesOfDays != null && p.StartTimesOfDays.ContainsKey(Database.CurrentCompetitionDay.CompetitionDay))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Persons without a start time go last. If both times are before the zero time, or both
        /// are at or after it, plain clock order holds; otherwise the one before the zero time goes
        /// after. For example, with zero 10:00, x 09:30 and y 11:00, x is earlier than y but before
        /// zero, so 1 is returned and x prints after y.
        /// </summary>
        public static int TimeCompare(Person x, Person y, TimeSpan competitionNullTime)

        {
            if (!x.StartTime.HasValue && !y.StartTime.HasValue)
            {
                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
            if (!x.StartTime.HasValue && y.StartTime.HasValue)
            {
                return 1;
            }
            if (x.StartTime.HasValue && !y.StartTime.HasValue)
            {
                return -1;
            }
            if (x.StartTime.Value < y.StartTime.Value)
            {
                if (x.StartTime.Value < competitionNullTime && y.StartTime.Value < competitionNullTime)
                {
                    return -1;
                }
                else if (x.StartTime.Value < competitionNullTime)
                {
                    return 1;
                }
                return -1;
            }
            else if (x.StartTime.Value > y.StartTime.Value)
            {
                if (x.StartTime.Value < competitionNullTime && y.StartTime.Value < competitionNullTime)
                {
                    return 1;
                }
                else if (y.StartTime.Value < competitionNullTime)
                {
                    return -1;
                }

                return 1;
            }
            else if ((x.SubCategoryId > 0) && (y.SubCategoryId > 0))
            {
                if (x.SubCategoryId == y.SubCategoryId)
                {
                    return string.Compare(x.Name.ToLower(), y.Name.ToLower());
                }
                else if (x.SubCategoryId > y.SubCategoryId)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (x.SubCategoryId > 0)
            {
                return -1;
            }
            else if (y.SubCategoryId > 0)
            {
                return 1;
            }

            return string.Compare(x.Name.ToLower(), y.Name.ToLower());
        }

        #endregion
    }
}
