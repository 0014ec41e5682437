using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Individual
{
    /// <summary>
    /// Comparer class for specialized sorting a list of cars (Person objects)
    /// It sorts first ok results, after that the results which have a 
    /// status <> 1 (e.g. missing, retired, no time), and after them the
    /// persons (cars) without result times. 
    /// </summary>
    public class TimeComparer : IComparer<Person>
    {
        private bool handleOutsiders;
        /// <summary>
        /// Normal compare
        /// </summary>
        public TimeComparer()
        {
        }

        /// <summary>
        /// Compare function including possibility to specify whether or not to handle runners
        /// running outside of clas (i.e. outsiders in relay events)
        /// </summary>
        /// <param name="handleOutsiders"></param>
        public TimeComparer(bool handleOutsiders)
        {
            this.handleOutsiders = handleOutsiders;
        }

        #region IComparer<Person> Members

        /// <summary>
        /// Order: OK or started (1 or 4) before any other status, other statuses by name, then
        /// persons without a positive time after those with one, then by time. Ties break on CompNo
        /// and never return 0, even for the same person.
        /// </summary>
        public int Compare(Person p1, Person p2)
        {
            try
            {
                // Status ok == 1 or started == 4
                if (p1.CheckingStatus == 1 || p1.CheckingStatus == 4)
                {
                    if (p2.CheckingStatus != 1 && p2.CheckingStatus != 4)
                        return - 1;
                }

                if (p2.CheckingStatus == 1 || p2.CheckingStatus == 4)
                {
                    if (p1.CheckingStatus != 1 && p1.CheckingStatus != 4)
                        return 1;
                }

                // no status ok
                if (p2.CheckingStatus != 1 && p2.CheckingStatus != 4 && p1.CheckingStatus != 1 && p1.CheckingStatus != 4)
                {
                    // Persons with any status other than 1 or 4 are ordered only by name, not
                    // grouped by status.
                    return p1.Name.CompareTo(p2.Name);

                }

                // neither has a result
                if (p1.ResultTime < 1 && p2.ResultTime < 1)
                {
                    return p1.Name.CompareTo(p2.Name);
                }

                // p1 has no result
                if (p1.ResultTime < 1 && p2.ResultTime >= 1)
                {
                    return 1;
                }

                // p2 has no result
                if (p1.ResultTime >= 1 && p2.ResultTime < 1)
                {
                    return -1;
                }

                // no special cases, use actual times. NOTE: the earlier checks are needed to ensure correct sorting
                if (p1.ResultTime < p2.ResultTime)
                {
                    // With outsiders handled, a faster outsider still goes after a slower runner
                    // who is not an outsider.
                    if (handleOutsiders)
                    {
                        // p1 and p2 are outsiders, p1 comes first
                        if (p1.Outsider > 0 && p2.Outsider > 0)
                            return -1;
                        // p1 is an outsider
                        if (p1.Outsider > 0 && p2.Outsider < 1)
                            return 1;
                        // p2 is an outsider
                        if (p1.Outsider < 1 && p2.Outsider > 0)
                            return -1;
                        // neither if outsiders -> p1 comes first
                        return -1;
                    }
                    else
                    {
                        return -1;
                    }
                    
                }

                if (p1.ResultTime == p2.ResultTime)
                {
                    if (handleOutsiders)
                    {
                        // both are outsiders, component number determines those responsible for the leg, lower number comes first
                        if (p1.Outsider > 0 && p2.Outsider > 0)
                        {
                            if (p1.CompNo < p2.CompNo)
                                return -1;
                            else
                                return 1;
                        }
                        // p1 is an outsider
                        if (p1.Outsider > 0 && p2.Outsider < 1)
                            return 1;
                        // p2 is an outsider
                        if (p1.Outsider < 1 && p2.Outsider > 0)
                            return -1;
                        // neither is an outsider
                        if (p1.CompNo < p2.CompNo)
                            return -1;
                        else
                            return 1;
                    }
                    else
                    {
                        if (p1.CompNo < p2.CompNo)
                            return -1; 
                        else
                            return 1; 
                    }
                    
                }

                //  p1.ResultTime > p2.ResultTime
                if (handleOutsiders)
                {
                    // both are outsiders
                    if (p1.Outsider > 0 && p2.Outsider > 0)
                        return 1;
                    // p1 is an outsider -> p2 comes first
                    if (p1.Outsider > 0 && p2.Outsider < 1)
                        return 1;
                    // p2 is an outsider -> p1 comes first!!
                    if (p1.Outsider < 1 && p2.Outsider > 0)
                        return -1;
                    // neither is an outsider -> p2 comes first!!
                    return 1;
                }
                else
                {
                    return 1;
                }
                
                
            }
            catch (Exception err)
            {
                // Any exception, such as a null Name, is traced and treated as equal, so the sort
                // goes on with an unspecified order.
                ErrorHandler.Trace(err);
                return 0;
            }

        }

        #endregion
    }
}
