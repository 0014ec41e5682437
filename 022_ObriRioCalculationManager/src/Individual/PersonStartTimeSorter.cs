/*
 * Sorts persons by start time in a day that runs from zeroTime past midnight. Start times at or
 * after zeroTime come before earlier ones, and persons with no start time go last, ordered by
 * name.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Individual
{
	public class PersonStartTimeSorter : IComparer<Person>
	{
		private TimeSpan _zeroTime;

		public PersonStartTimeSorter(TimeSpan zeroTime)
		{
			_zeroTime = zeroTime;
		}

		public int Compare(Person x, Person y)
		{
			if (x.StartTime == null && y.StartTime == null)
				return x.Name.CompareTo(y.Name);

			if (x.StartTime == null)
				return 1;

			if (y.StartTime == null)
				return -1;

			if (x.StartTime >= _zeroTime && y.StartTime >= _zeroTime 
				|| x.StartTime < _zeroTime && y.StartTime < _zeroTime)
			{
				return x.StartTime.Value.CompareTo(y.StartTime.Value);
			}
			
			// Only one start time is before zeroTime, so that one counts as after midnight and
			// goes later.
			if (x.StartTime >= _zeroTime)
				return -1;

			return 1;
		}
	}
}
