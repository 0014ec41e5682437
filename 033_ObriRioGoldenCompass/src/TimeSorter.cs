/*
 * Puts people with CheckingStatus 1 first, ordered by ascending ResultTime; all others come after
 * them and compare as equal to each other.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.GoldenCompass
{
    internal class TimeSorter : IComparer<Person>
    {
        public int Compare(Person p1, Person p2)
        {
            if (p1.CheckingStatus == 1 && p2.CheckingStatus == 1)
                return p1.ResultTime.CompareTo(p2.ResultTime);
            else if (p1.CheckingStatus == 1)
                return -1;
            else if (p2.CheckingStatus == 1)
                return 1;

            return 0;
        }
    }
}
