/*
 * Orders persons by name alone, ignoring case by lower-casing both names before a
 * culture-sensitive CompareTo; it holds no state, so one instance can serve any sort.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonNameComparer : IComparer<Person>
    {
        #region Members

        /// <summary>
        /// Default constructor
        /// </summary>
        public PersonNameComparer()
        {
        }

        #endregion

        #region IComparer<Person> Members

        public int Compare(Person x, Person y)
        {
            return x.Name.ToLower().CompareTo(y.Name.ToLower());
        }

        #endregion
    }
}
