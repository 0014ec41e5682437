/*
 * Assigns competition numbers to persons and records them per competition day. A derived engine
 * orders persons with Sort, then calls SetCompetitionNumbers. That method keeps numbers persons
 * already hold and gives the rest rising numbers from a start value, skipping excluded numbers and
 * any number a person holds on any day. The excluded set, day count and current day are fixed at
 * construction. AppendError builds grouped error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ViewModels;
using ObriRio.UtilityClasses;
using System.Text;

namespace ObriRio.RaffleManager.CompNumberEngines
{
	public abstract class CompNoBase
	{
		#region ** fields **

		protected RaffleViewModel.CompetitionNumberOrders _compNoOrder;
		protected bool _setToAllDays;
		private IEnumerable<int> _compNumbersNotInUse;
		private int _dayCount;
		private int _currentDay;
		protected TimeSpan _competitionZeroTime;

		#endregion

		#region ** constructor **

		protected CompNoBase(RaffleViewModel.CompetitionNumberOrders compNoOrder, IEnumerable<int> compNumbersNotInUse, int dayCount, bool setToAllDays) 
		{
			_compNoOrder = compNoOrder;
			_compNumbersNotInUse = compNumbersNotInUse;
			_dayCount = dayCount;
			// The current day is read once here, so later changes to the database's current day do
			// not reach this instance.
			_currentDay = Database.CurrentCompetitionDay.CompetitionDay;
			_setToAllDays = setToAllDays;
		}

		protected CompNoBase(RaffleViewModel.CompetitionNumberOrders compNoOrder, IEnumerable<int> compNumbersNotInUse, int dayCount, bool setToAllDays, TimeSpan competitionZeroTime)
			: this(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays)
		{
			// Zero time of the competition, for engines that place numbers by start time.
			_competitionZeroTime = competitionZeroTime;
		}

		#endregion

		#region ** protected methods **

		/// <summary>
		/// Sorts in place; any order other than start time, alphabetical or clubs leaves the list
		/// as it is.
		/// </summary>
		protected void Sort(List<Person> persons)
		{
			switch (_compNoOrder)
			{
				case RaffleViewModel.CompetitionNumberOrders.EStartTime:
					persons.Sort(new PersonStartTimeSorter());
					break;
				case RaffleViewModel.CompetitionNumberOrders.EAlphabetical:
					persons.Sort((x, y) => x.Name.CompareTo(y.Name));
					break;
				case RaffleViewModel.CompetitionNumberOrders.EClubs:
					persons.Sort(new ClubsSorter());
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// range holds the first and last newly assigned numbers, or (-1, -1) if everyone already
		/// had one; skippedValues turns true only when a number held by some person was passed
		/// over, not for excluded numbers.
		/// </summary>
		protected void SetCompetitionNumbers(int start, IEnumerable<Person> sortedPersons, IEnumerable<Person> allPersons, out Tuple<int, int> range, out bool skippedValues)
		{
			int first = -1;
			int last = -1;
			skippedValues = false;
			var compNo = start;
			Person inDbAlsoPerson;
			foreach (var person in sortedPersons)
			{
				// Day numbers are written onto this matching entry of allPersons, not onto person;
				// with no match nothing is recorded per day.
				inDbAlsoPerson = allPersons.FirstOrDefault(p => p == person);
				if (person.CompNo > 0)
				{
					SetCompetitionNumberToPerson(person.CompNo, person, inDbAlsoPerson);
				}
				else
				{
					// Example: start 1, excluded {2}, 3 already held: the first new person gets 1,
					// the next search starts at 2, passes excluded 2, finds 3 held, sets
					// skippedValues and returns 4.
					compNo = GetNextCompNo(compNo, allPersons, ref skippedValues);
					if (first < 0)
					{
						first = compNo;
					}
					person.CompNo = compNo;
					last = compNo;
					SetCompetitionNumberToPerson(compNo, person, inDbAlsoPerson);
					compNo++;
				}
			}
			range = new Tuple<int, int>(first, last);
		}

		private void SetCompetitionNumberToPerson(int compNo, Person person, Person personInAllPersonsList)
		{
			// With _setToAllDays days 1 to _dayCount are written, otherwise only the day read at
			// construction.
			if (_setToAllDays)
			{
				for (int i = 1; i <= _dayCount; i++)
				{
					SetCompetitionNumberForDay(compNo, person, personInAllPersonsList, i);
				}
			}
			else
			{
				SetCompetitionNumberForDay(compNo, person, personInAllPersonsList, _currentDay);
			}
		}

		private static void SetCompetitionNumberForDay(int compNo, Person person, Person personInAllPersonsList, int day)
		{
			// A day is written only if its key already exists; a day number of 1 or more is kept,
			// though CompNo still changes.
			if (personInAllPersonsList != null && personInAllPersonsList.CompNosOfDays.ContainsKey(day))
			{
				personInAllPersonsList.CompNo = compNo;
				if (personInAllPersonsList.CompNosOfDays[day] < 1)
				{
					personInAllPersonsList.CompNosOfDays[day] = compNo;
				}
			}
		}

		/// <summary>
		/// Gets next free allowed comp no from given start and sets skipped if values inbetween were used by any persons comp no
		/// </summary>
		private int GetNextCompNo(int compNo, IEnumerable<Person> allPersons, ref bool skipped)
		{
			compNo = GetNextAllowedCompNo(compNo);
			// Checks every day number of every person, so numbers recorded earlier in this run are
			// avoided too.
			while (allPersons.Any(person => person.CompNosOfDays.Values.Contains(compNo)))
			{
				skipped = true;
				compNo = GetNextAllowedCompNo(++compNo);
			}
			return compNo;
		}

		private int GetNextAllowedCompNo(int compNo)
		{
			while (_compNumbersNotInUse.Contains(compNo))
			{
				compNo++;
			}
			return compNo;
		}

		/// <summary>
		/// The header is written only for a category's first error, tracked by the caller's flag,
		/// after a blank line if text exists.
		/// </summary>
		protected void AppendError(string categoryName, string error, StringBuilder foundErrors, ref bool foundErrorsFromCategory)
		{
			if (!foundErrorsFromCategory)
			{
				foundErrorsFromCategory = true;
				if (foundErrors.Length > 0)
				{
					foundErrors.AppendLine();
				}
				foundErrors.AppendLine(categoryName + " :");
			}
			foundErrors.AppendLine(" - " + error);
		}
	
		#endregion
	}

	/// <summary>
	/// Persons with a positive SubCategoryId come first, ordered by id; ties and persons without
	/// one fall through to the club comparison.
	/// </summary>
	public class ClubsSorter : IComparer<Person>
	{
		public int Compare(Person x, Person y)
		{
			//if subcategories not null
			if (x.SubCategoryId > 0 && y.SubCategoryId > 0)
			{
				if (x.SubCategoryId < y.SubCategoryId)
				{
					return -1;
				}
				else if (x.SubCategoryId > y.SubCategoryId)
				{
					return 1;
				}
				return DoCompare(x, y);
			}
			else if (x.SubCategoryId > 0)
			{
				return -1;
			}
			else if (y.SubCategoryId > 0)
			{
				return 1;
			}
			return DoCompare(x ,y);
		}

		/// <summary>
		/// Persons with a club come before those without; equal clubs (trimmed, case-insensitive)
		/// go by name, different clubs by their untrimmed strings.
		/// </summary>
		private int DoCompare(Person x, Person y)
		{
			if (string.IsNullOrWhiteSpace(x.Club) && string.IsNullOrWhiteSpace(y.Club))
			{
				return x.Name.CompareTo(y.Name);
			}
			if (string.IsNullOrWhiteSpace(x.Club))
			{
				return 1;
			}
			if (string.IsNullOrWhiteSpace(y.Club))
			{
				return -1;
			}
			if (String.Equals(x.Club.Trim(), y.Club.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				return x.Name.CompareTo(y.Name);
			}
			return x.Club.CompareTo(y.Club);
		}
	}
}
