/*
 * Orders persons by ascending CompNo. Equal numbers either stay equal or, when the name-sort flag
 * is set, are ordered by trimmed, lower-cased name.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    public class CompnoComparer : IComparer<ObriRio.DataAccessLayer.Person>
    {
        private bool namesort;

        /// <summary>
        /// The parameterless form leaves namesort false, so equal numbers compare as 0.
        /// </summary>
        public CompnoComparer()
        {
        }

        public CompnoComparer(bool namesort)
        {
            this.namesort = namesort;
        }


        public int Compare(Person p1, Person p2)
        {
            if (p1.CompNo < p2.CompNo)
            {
                return -1;
            }
            else if (p1.CompNo == p2.CompNo)
            {
                if (namesort)
                {
                    // Trimming keeps leading or trailing spaces from changing the order.
                    return p1.Name.Trim().ToLower().CompareTo(p2.Name.Trim().ToLower());
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 1;
            }
        }
    }
}
