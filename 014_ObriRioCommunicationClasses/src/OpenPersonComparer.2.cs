/*
 * Orders OpenPerson entries by TimeWouldBe ascending, placing every entry whose TimeWouldBe is
 * zero after those with a positive value. Ties, including two zeros, fall back to a
 * case-insensitive comparison of the underlying Person's Name.
 */
using System.Collections.Generic;
using System;

namespace ObriRio.CommunicationClasses {
    public class OpenPersonComparer : IComparer<OpenPerson> {

        public OpenPersonComparer() {
        }

        public int Compare(OpenPerson p1, OpenPerson p2) {
            if (p1.TimeWouldBe == 0 && p2.TimeWouldBe == 0) {
                return p1.Person.Name.ToLower().CompareTo(p2.Person.Name.ToLower());
            }
            else if (p1.TimeWouldBe == 0 && p2.TimeWouldBe > 0) {
                return 1;
            }
            else if (p1.TimeWouldBe > 0 && p2.TimeWouldBe == 0) {
                return -1;
            }
            else {
                // both are greater than zero
                if (p1.TimeWouldBe > p2.TimeWouldBe) {
                    return 1;
                }
                else if (p1.TimeWouldBe < p2.TimeWouldBe) {
                    return -1;
                }
                else {
                    return p1.Person.Name.ToLower().CompareTo(p2.Person.Name.ToLower());
                }
            }
        }
    }
}
