/*
 * Orders open competitors by the time they would have: those with a nonzero time come first in
 * ascending time, those with zero time come after them, and ties (two zero times or equal times)
 * fall back to a case-insensitive name comparison.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.CommunicationClasses
{
    public class OpenPersonComparer : IComparer<OpenPerson>
    {
        public OpenPersonComparer()
        {
        }

        public int Compare(OpenPerson p1, OpenPerson p2)
        {
            // Zero counts as no time, so comparing 0 with 3600 returns 1 and the zero entry sorts
            // last.
            if (p1.TimeWouldBe == 0 && p2.TimeWouldBe == 0)
            {
                return p1.Person.Name.ToLower().CompareTo(p2.Person.Name.ToLower());
            }
            else if (p1.TimeWouldBe == 0 && p2.TimeWouldBe > 0)
            {
                return 1;
            }
            else if (p1.TimeWouldBe > 0 && p2.TimeWouldBe == 0)
            {
                return -1;
            }
            else if (p1.TimeWouldBe > p2.TimeWouldBe)
            {
                return 1;
            }
            else if (p1.TimeWouldBe < p2.TimeWouldBe)
            {
                return -1;
            }
            else
            {
                return p1.Person.Name.ToLower().CompareTo(p2.Person.Name.ToLower());
            }
        }
    }
}
