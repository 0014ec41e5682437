/*
 * Orders people by competition number: either the stored CompNo or, when built with useCurrentDay,
 * the number recorded for Database.CurrentCompetitionDay. A lowercased name comparison breaks
 * ties. The static helpers are public and can be called without an instance.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonCompNoComparer:IComparer<Person>
    {
        private bool useCurrentDay = false;
        public PersonCompNoComparer(bool useCurrentDay)
        {
            this.useCurrentDay = useCurrentDay;
        }

        public int Compare(Person x, Person y)
        {
            if (useCurrentDay)
            {
                return DayCompNoCompare(x, y);
            }
            return CompNoCompare(x, y);
        }//end Compare

        /// <summary>
        /// People with a number for the current day sort before those without. When neither has
        /// one, the lowercased names decide.
        /// </summary>
        public static int DayCompNoCompare(Person x, Person y)
        {
            if (HasCompNoForDay(x) && HasCompNoForDay(y))
            {
                // The day's number is written into CompNo before comparing, so sorting overwrites
                // CompNo on every person it compares.
                x.CompNo = x.CompNosOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                y.CompNo = y.CompNosOfDays[Database.CurrentCompetitionDay.CompetitionDay];
                return CompNoCompare(x, y);
            }
            else if (HasCompNoForDay(x) && !HasCompNoForDay(y))
            {
                return -1;
            }
            else if (!HasCompNoForDay(x) && HasCompNoForDay(y))
            {
                return 1;
            }
            else
            {
                return string.Compare(x.Name.ToLower(), y.Name.ToLower());
            }
        }//end DayCompNoCompare

        /// <summary>
        /// Returns false both when CompNosOfDays is null and when it has no entry for the current
        /// day.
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
        /// Equal numbers fall back to the name. For example, two people with CompNo 12 are ordered
        /// alphabetically.
        /// </summary>
        public static int CompNoCompare(Person x, Person y)
        {
            if (x.CompNo < y.CompNo)
            {
                return -1;
            }
            else if (x.CompNo > y.CompNo)
            {
                return 1;
            }
            return string.Compare(x.Name.ToLower(), y.Name.ToLower());
        }
    }//end PersonCompNoComparer
}
