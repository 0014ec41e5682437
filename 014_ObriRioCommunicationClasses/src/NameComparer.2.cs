/*
 * Orders Person objects alphabetically by Name, ignoring letter case by lowering both names;
 * unlike CompnoComparer, names are not trimmed.
 */
using System.Collections.Generic;

using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses {
    public class NameComparer : IComparer<Person> {
        #region IComparer<Person> Members

        public int Compare(Person p1, Person p2) {
            return p1.Name.ToLower().CompareTo(p2.Name.ToLower());
        }

        #endregion
    }
}
