/*
 * Sorts people alphabetically by name, ignoring case by lowercasing both names first.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class PersonNameComparer: IComparer<Person>
    {

        public int Compare(Person x, Person y)
        {
            return x.Name.ToLower().CompareTo(y.Name.ToLower());
        }//end Compare
    }//end PersonNameComparer
}
