/*
 * Orders Person objects by their ResultsOfDays entry for one chosen day, ascending. A person with
 * no entry for that day sorts after one who has it, and two such persons tie. When handleOutsiders
 * is set, outsider status is decided first, before results are looked at. Any exception is traced
 * and treated as a tie.
 */
using System.Collections.Generic;

using System;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationClasses {
    public class DayTimeComparer : IComparer<Person> {
        int day;
        bool handleOutsiders;

        public DayTimeComparer(int day, bool handleOutsiders) {
            this.day = day;
            this.handleOutsiders = handleOutsiders;
        }

        #region IComparer<Person> Members

        public int Compare(Person x, Person y) {
            try {
                if (handleOutsiders) {
                    // Outsider above zero counts as outsider and below one as not; outsiders go
                    // after non-outsiders, while two of the same kind fall through to the result
                    // comparison.
                    if (x.Outsider > 0 && y.Outsider < 1) {
                        return 1;
                    }
                    else if (x.Outsider < 1 && y.Outsider > 0) {
                        return -1;
                    }
                }
                if (x.ResultsOfDays == null || !x.ResultsOfDays.ContainsKey(day)) {
                    if (y.ResultsOfDays == null || !y.ResultsOfDays.ContainsKey(day)) {
                        return 0;
                    }
                    else {
                        return 1;
                    }
                }
                else {
                    if (y.ResultsOfDays == null || !y.ResultsOfDays.ContainsKey(day)) {
                        return -1;
                    }
                    else {
                        int m1 = x.ResultsOfDays[day];
                        int m2 = y.ResultsOfDays[day];
                        return m1.CompareTo(m2);
                    }
                }
            }
            catch (Exception e) {
                ErrorHandler.Trace(e);
                return 0;
            }
        }

        #endregion
    }
}
