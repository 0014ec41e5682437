/*
 * Works out how many seconds have passed since the latest start among persons with status 0. Those
 * persons are sorted so that the latest start comes last, even after midnight. Start times earlier
 * than zeroTime count as the next day. If "now" falls before that start, the result is 0. At least
 * one person must have status 0, or Last() throws. CategoryCalculator checks this before calling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Individual
{
	public class BestUpcomingTime
	{
		public static int Calculate(IReadOnlyList<Person> persons, TimeSpan now, TimeSpan zeroTime)
		{
			var startedPersons = persons.Where(p => p.CheckingStatus == 0).ToList();
			startedPersons.Sort(new PersonStartTimeSorter(zeroTime));
			var lastStartTime = startedPersons.Last().StartTime.Value;

			// The latest start is past midnight.
			if (lastStartTime <= zeroTime)
			{
				if (now > zeroTime)
					return 0; // Aktuální čas je po půlnoci, protože byl button ready stisknut po půlnoci

				if (now < lastStartTime)
					return 0; // Startovalo se až v dalším dni aktuální čas je tedy stále před startem Ready

				// Oba časy jsou ve stejný den
				return Convert.ToInt32(now.TotalSeconds) - Convert.ToInt32(lastStartTime.TotalSeconds);
			}

			// The start was before midnight and now is after it, so 24 hours are added to now. For
			// example, with zeroTime 10:00, last start 23:50 and now 00:10, the result is 1200 s.
			if (now < zeroTime)
				return Convert.ToInt32(now.Add(TimeSpan.FromHours(24)).TotalSeconds) - Convert.ToInt32(lastStartTime.TotalSeconds);

			if (now < lastStartTime)
				return 0; // Startovalo se až před chvílí a tedy je aktuální čas ještě před startem Ready

			// Oba časy jsou ve stejný den
			return Convert.ToInt32(now.TotalSeconds) - Convert.ToInt32(lastStartTime.TotalSeconds);
		}
	}
}
