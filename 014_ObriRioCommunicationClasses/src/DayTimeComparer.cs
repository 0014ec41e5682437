/*
 * Sorts persons by their result for one chosen day, and can move outsiders behind everyone else.
 * Persons without an entry for that day sort after those with one. Any exception during a
 * comparison is traced and treated as equal.
 */
using System;
using System.Collections.Generic;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    public class DayTimeComparer : IComparer<ObriRio.DataAccessLayer.Person>
    {
        private int day;
        private bool handleOutsiders;

        public DayTimeComparer(int day, bool handleOutsiders)
        {
            this.day = day;
            this.handleOutsiders = handleOutsiders;
        }


        public int Compare(Person x, Person y)
        {
            try
            {

                // When enabled, a person whose Outsider value is above zero goes after one whose
                // value is below one, before any day entry is looked at.
                if (handleOutsiders)
                {
                    if (x.Outsider > 0 && y.Outsider < 1)
                    {
                        return 1;
                    }
                    
                    if (x.Outsider < 1 && y.Outsider > 0)
                    {
                        return -1;
                    }
                }


                if (x.ResultsOfDays == null || !x.ResultsOfDays.ContainsKey(day))
                {
                    if (y.ResultsOfDays == null || !y.ResultsOfDays.ContainsKey(day))
                    {
                        return 0;
                    }
                    return 1;
                }
                else
                {
                    if (y.ResultsOfDays == null || !y.ResultsOfDays.ContainsKey(day))
                    {
                        return -1;
                    }

                    // Each day's result time is compared in ascending order, so 3000 against 3100
                    // gives a negative result and the 3000 entry comes first.
                    int x1 = x.ResultsOfDays[day];
                    int y1 = y.ResultsOfDays[day];
                    return x1.CompareTo(y1);
                }


            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                return 0;
            }

        }
    }
}
