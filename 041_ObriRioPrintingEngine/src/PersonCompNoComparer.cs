/*
 * Orders persons by competitor number, breaking ties by lower-cased name. With useCurrentDay set,
 * each number is first taken from the person's per-day numbers for the shared current competition
 * day, which must be set before sorting.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonCompNoComparer : IComparer<Person>
    {
        private bool useCurrentDay;

        public PersonCompNoComparer(bool useCurrentDay)
        {
            this.useCurrentDay = useCurrentDay;
        }

        #region IComparer<Person> Members

        public int Compare(Person x, Person y)
        {
            if (useCurrentDay)
            {
                return DayCompNoCompare(x, y);
            }

            return CompNoCompare(x, y);
        }

        /// <summary>
        /// Copies each person's number for the current day into CompNo before comparing, so CompNo
        /// holds that day's value after a sort. A person without a number for the day goes after
        /// one with a number; when neither has one, names decide.
        /// </summary>
        public static int DayCompNoCompare(Person x, Person y)
        {
            if (HasCompNoForDay(x) && HasCompNoForDay(y))
            {
                x.CompNo = x.CompNosOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                y.CompNo = y.CompNosOfDays[Database.CurrentCompetitionDay.CompetitionDay];

                return CompNoCompare(x, y);
            }
            else
            {
                if (HasCompNoForDay(x) && !HasCompNoForDay(y))
                {
                    return -1;
                }
                if (!HasCompNoForDay(x) && HasCompNoForDay(y))
                {
                    return 1;
                }

                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
        }

        /// <summary>
        /// False when the person has no per-day numbers at all, or none for the current day.
        /// </summary>
        public static bool HasCompNoForDay(Person p)
        {
            if (p.CompNosOfDays != null && p.CompNosOfDays.ContainsKey(Database.CurrentCompetitionDay.CompetitionDay))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Equal numbers fall through to names; for example, two persons numbered 12 named "Ann"
        /// and "bob" sort with Ann first.
        /// </summary>
        public static int CompNoCompare(Person x, Person y)
        {
            if (x.CompNo < y.CompNo)
            {
                return -1;
            }
            if (x.CompNo > y.CompNo)
            {
                return 1;
            }
            return string.Compare(x.Name.ToLower(), y.Name.ToLower());
        }

        #endregion
    }
}
