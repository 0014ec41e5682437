/*
 * Orders persons by start time, ascending, for the start-time numbering order; persons without a
 * start time go last, ordered by name among themselves.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.RaffleManager.CompNumberEngines
{
public class PersonStartTimeSorter : IComparer<Person>
	{
		public int Compare(Person x, Person y)
		{
			if (x.StartTime == null && y.StartTime == null)
			{
				return x.Name.CompareTo(y.Name);
			}
			if (x.StartTime == null)
			{
				return 1;
			}
			if (y.StartTime == null)
			{
				return -1;
			}
			return x.StartTime.Value.CompareTo(y.StartTime.Value);
		}
	}
}
