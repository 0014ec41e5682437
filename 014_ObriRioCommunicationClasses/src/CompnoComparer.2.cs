/*
 * Orders Person objects by ascending CompNo; when namesort is set, equal CompNo values are broken
 * by name, otherwise they count as equal.
 */
using System.Collections.Generic;

using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses {
    public class CompnoComparer : IComparer<Person>
    {
        bool namesort;
    public CompnoComparer()
    {
      // The default constructor leaves equal CompNo values unordered.
      namesort = false;
    }
    public CompnoComparer(bool namesort)
    {
      this.namesort = namesort;
    }

        #region IComparer<Person> Members

        public int Compare(Person p1, Person p2) {
            if (p1.CompNo < p2.CompNo) {
                return -1;
            }
            else if (p1.CompNo == p2.CompNo) {
                if (namesort)
      {
          // Reached only on equal CompNo; trimming and lowering both names makes padding and
          // letter case irrelevant to the order.
          return p1.Name.Trim().ToLower().CompareTo(p2.Name.Trim().ToLower());
      }
                return 0;
            }
            else {
                return 1;
            }
        }

        #endregion
    }
}
