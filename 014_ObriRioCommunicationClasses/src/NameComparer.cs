/*
 * Orders persons alphabetically by name, ignoring case by lower-casing both names before the
 * culture-sensitive string comparison.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    public class NameComparer : IComparer<Person>
    {
        public NameComparer()
        {
        }

        public int Compare(Person p1, Person p2)
        {
            return p1.Name.ToLower().CompareTo(p2.Name.ToLower());
        }
    }
}
