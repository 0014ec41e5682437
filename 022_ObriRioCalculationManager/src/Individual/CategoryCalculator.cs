/*
 * Decides whether a category's prize places are final, or when they will be. First it checks the
 * inputs and the statuses. Then it compares the time elapsed since the last start with the result
 * of the last prize place. If nobody still running can beat that result, the category is ready
 * now. Otherwise the ready time is the last start time plus the last prize result, wrapped past
 * midnight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager.Individual
{
	public static class CategoryCalculator
	{
		public enum Result
		{
			ReadyTimeCannotBeCalculatedYet,
			CategoryReady,
			ReadyTimeWasResolved,
			FoundPersonsWithoutStartTimes,
			NoPrizesDefined
		}

		/// <summary>
		/// The checks run in this order, and the first failing one decides the result. The count
		/// check guarantees that at least prizeCount persons have status 1. This keeps
		/// closedPersons[prizeCount - 1] in range in the later helpers.
		/// </summary>
		public static Tuple<Result, TimeSpan?> CalculateCategoryReadyTime(IReadOnlyList<Person> persons,
			int prizeCount,
			TimeSpan zeroTime,
			TimeSpan now,
			Competition.TimingAccuracy accuracy)
		{
			if (prizeCount <= 0)
				return ReadyTimeCanBeCalculatedOnlyIfPrizesAreDefined();

			if (persons.Any(p => p.StartTime.HasValue == false))
				return CannotBeCalculatedAsThereArePersonsWithoutStartTime();

			// Cannot be calculated if there isn't at least 1 closed person yet
			if (persons.Any(p => p.CheckingStatus == 1) == false)
				return CannotBeCalculatedYet();

			// Cannot be calculated if there is not at least 1 of the persons in start yet
			if (persons.Any(p => p.CheckingStatus == 0) == false)
				return CannotBeCalculatedYet();

			// Cannot be calculated if there isn't enough closed persons yet
			if (persons.Count(p => p.CheckingStatus == 1) < prizeCount)
				return CannotBeCalculatedYet();

			// GetLastStartTime and BestUpcomingTime need a person with status 0, which the checks
			// above ensure.
			if (IsCategoryReady(persons, prizeCount, zeroTime, now, accuracy))
				return CategoryReadyAlready();

			var lastPrize = GetLastPrizeResultAndStartTime(persons, prizeCount, accuracy);
			var lastStartTime = GetLastStartTime(persons, zeroTime);

			return CalculateCategoryReadyTime(lastPrize.Item1, lastStartTime);
		}

		/// <summary>
		/// The time since the latest start is treated as the best time anyone still out can reach.
		/// Example: with 3 prizes and a third-best time of 1500 s, the category is ready once 1500
		/// s have passed.
		/// </summary>
		private static bool IsCategoryReady(IReadOnlyList<Person> persons,
			int prizeCount,
			TimeSpan zeroTime,
			TimeSpan now,
			Competition.TimingAccuracy accuracy)
		{
			int bestUpcomingTime = BestUpcomingTime.Calculate(persons, now, zeroTime);
			var closedPersons = persons.Where(p => p.CheckingStatus == 1).ToList();
			closedPersons.Sort(new TimeComparer());
			return bestUpcomingTime >= ConvertResultTimeToSecond(closedPersons[prizeCount - 1].ResultTime, accuracy);
		}

		/// <summary>
		/// Adds the prize time to the last start and drops any whole days. For example, 23:50 plus
		/// 1500 s gives 1.00:15, which becomes 00:15.
		/// </summary>
		private static Tuple<Result, TimeSpan?> CalculateCategoryReadyTime(int lastPrizeTime, TimeSpan lastStartTime)
		{
			var readyTime = lastStartTime.Add(TimeSpan.FromSeconds(lastPrizeTime));
			if (readyTime.Days > 0)
			{
				return CategoryReadyAt(readyTime.Subtract(TimeSpan.FromDays(readyTime.Days)));
			}

			return CategoryReadyAt(readyTime);
		}

		/// <summary>
		/// Uses the midnight-aware sort so that a start after midnight counts as the latest.
		/// </summary>
		private static TimeSpan GetLastStartTime(IReadOnlyList<Person> persons, TimeSpan zeroTime)
		{
			var startedPersons = persons.Where(p => p.CheckingStatus == 0).ToList();
			startedPersons.Sort(new PersonStartTimeSorter(zeroTime));
			var lastStartTime = startedPersons.Last().StartTime.Value;
			return lastStartTime;
		}

		/// <summary>
		/// Sorts the persons with status 1 by TimeComparer and takes the one at position
		/// prizeCount. Returns that person's result in seconds and their start time.
		/// </summary>
		private static Tuple<int, TimeSpan> GetLastPrizeResultAndStartTime(IReadOnlyList<Person> persons, int prizeCount, Competition.TimingAccuracy accuracy)
		{
			var closedPersons = persons.Where(p => p.CheckingStatus == 1).ToList();
			closedPersons.Sort(new TimeComparer());
			return Tuple.Create(ConvertResultTimeToSecond(closedPersons[prizeCount - 1].ResultTime, accuracy),
				closedPersons[prizeCount - 1].StartTime.Value);
		}

		/// <summary>
		/// Converts Tenths or Hundredths to seconds with Convert.ToInt32, which rounds half to
		/// even. For example, 12345 tenths gives 1234, and 123456 hundredths gives 1235.
		/// </summary>
		private static int ConvertResultTimeToSecond(int resultTime, Competition.TimingAccuracy accuracy)
		{
			if (accuracy == Competition.TimingAccuracy.Second)
				return resultTime;

			if (accuracy == Competition.TimingAccuracy.TenthOfASecond)
				return Convert.ToInt32((resultTime / 10.0));

			return Convert.ToInt32((resultTime / 100.0));
		}

		private static Tuple<Result, TimeSpan?> CannotBeCalculatedYet()
		{
			return Tuple.Create<Result, TimeSpan?>(Result.ReadyTimeCannotBeCalculatedYet, null);
		}

		private static Tuple<Result, TimeSpan?> CategoryReadyAt(TimeSpan time)
		{
			return Tuple.Create<Result, TimeSpan?>(Result.ReadyTimeWasResolved, time);
		}

		private static Tuple<Result, TimeSpan?> CategoryReadyAlready()
		{
			return Tuple.Create<Result, TimeSpan?>(Result.CategoryReady, null);
		}

		private static Tuple<Result, TimeSpan?> CannotBeCalculatedAsThereArePersonsWithoutStartTime()
		{
			return Tuple.Create<Result, TimeSpan?>(Result.FoundPersonsWithoutStartTimes, null);
		}

		private static Tuple<Result, TimeSpan?> ReadyTimeCanBeCalculatedOnlyIfPrizesAreDefined()
		{
			return Tuple.Create<Result, TimeSpan?>(Result.NoPrizesDefined, null);
		}
	}
}
