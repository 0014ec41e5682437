using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;

namespace ObriRio.RaffleManager.StartTimeEngines
{
	/// <summary>
	/// Shared raffle helpers for start-time engines: error reporting, start time and course
	/// assignment, and a random order that tries to keep club-mates apart.
	/// </summary>
	public abstract class RaffleBase
	{
		#region ** public methods **

		public enum RaffleErrors
		{
			EException, 
			ECategoryHasNoCompetitors,
			EHotGroupSizeIsNotGiven, 
			ENoRankingPointsFoundForCategory,
			EHandPickedHotGroupIsEmpty,
			EMoreSubCategoriesThanCompetitors,
			EByCoursesRaffleNotSupportedWithSubCategories
		}

		public enum ContinueRaffle
		{
			EContinue,
			ENextCategory,
			EStop
		}

		#endregion

		#region ** fields **

		private Random _rand;

		#endregion

		#region ** constructor **

		public RaffleBase(Random rand)
		{
			_rand = rand;
		}

		#endregion

		#region ** protected methods **

		/// <summary>
		/// Reports the error to the content provider and returns true if the raffle should stop
		/// </summary>
		protected bool Break(IRaffleContentProvider contentProvider, RaffleErrors error, Category category, bool lastCategory, Exception ex = null)
		{
			// Only EStop ends the raffle; EContinue and ENextCategory both return false, so the
			// caller moves on to the next category.
			var continueRaffle = contentProvider.Error(error, category, lastCategory, ex);
			if (continueRaffle == ContinueRaffle.EStop)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raffles start times for persons starting raffle with start time 'firstStartTime' and cycling inteval 'interval'.
		/// Also, competitors will be set to, course and sub category of course/sub category is given as a parameter
		/// </summary>
		protected void SetStartTimesAndCourses(IEnumerable<Person> raffledPersons, TimeSpan firstStartTime, TimeSpan interval, IEnumerable<int> courseIds, 
			int startingAtSameTime, int firstStartTimeIndex = -1, int subCategoryId = 0)
		{
			var courseCount = courseIds.Count();
			// -1 means courses are left unchanged; with two or more courses, persons are dealt
			// round-robin, e.g. 3 courses give A,B,C,A,B.
			var courceIndex = -1;
			if (courseCount > 1)
			{
				//each participant gets to a next course one by one
				courceIndex = 0;
			}
			int startersAtSameTime = 0;
			var nextStartTime = firstStartTime;
			var globalCounter = 0;
			foreach (var person in raffledPersons)
			{
				person.SubCategoryId = subCategoryId;
				if (courceIndex >= courseCount)
				{
					courceIndex = 0;
				}
				if (courceIndex >= 0)
				{
					person.CourseId = courseIds.ElementAt(courceIndex);
					courceIndex++;
				}
				// Persons before firstStartTimeIndex keep their start time and do not move the
				// clock, so the first assigned person gets firstStartTime.
				if (firstStartTimeIndex < 0 || globalCounter >= firstStartTimeIndex)
				{
					person.StartTime = nextStartTime;
				}
				startersAtSameTime++;
				// startingAtSameTime persons share one slot; with 2 per slot and a 1 min interval
				// the times are 0,0,1,1,2.
				if (startersAtSameTime >= startingAtSameTime)
				{
					startersAtSameTime = 0;
					if (firstStartTimeIndex < 0 || globalCounter >= firstStartTimeIndex)
					{
						nextStartTime = nextStartTime + interval;
					}
				}
				globalCounter++;
			}
		}


		/// <summary>
		/// Draws a random order where consecutive persons come from different clubs when possible.
		/// Club is compared case-insensitively and must not be null.
		/// </summary>
		protected List<Person> DoRaffle(IEnumerable<Person> competitorList)
		{
			var orderedList = new List<Person>();
			var wholeList = competitorList.ToList();
			var unAssignedCompetitors = new List<Person>();
			var orderedCount = 0;
			while (wholeList.Count > 0)
			{
				var randIndex = _rand.Next(0, wholeList.Count());
				var person = wholeList.ElementAt(randIndex);
				if (orderedCount > 0)
				{
					var lastAssignedPerson = orderedList[orderedCount - 1];
					//try to assign any of the unhandled persons with a different club than the last assigned person
					for (int i = 0; i < unAssignedCompetitors.Count; i++)
					{
						var unhandledPerson = unAssignedCompetitors[i];
						if (lastAssignedPerson.Club.ToLower() != unhandledPerson.Club.ToLower())
						{
							orderedList.Add(unhandledPerson);
							unAssignedCompetitors.RemoveAt(i);
							i = 0; 
							lastAssignedPerson = unhandledPerson;
							orderedCount++;
						}
					}
					// A person with an empty club is always accepted at once and is never
					// deferred.
					if (person.Club == "" || lastAssignedPerson.Club.ToLower() != person.Club.ToLower())
					{
						orderedList.Add(person);
						wholeList.RemoveAt(randIndex);
						orderedCount++;
					}
					else
					{
						// A person from the same club as the one before is held back and retried
						// once someone from another club has been placed.
						unAssignedCompetitors.Add(person);
						wholeList.RemoveAt(randIndex);
					}
				}
				else
				{
					orderedList.Add(person);
					wholeList.RemoveAt(randIndex);
					orderedCount++;
				}
			}
			// Remaining deferred persons are inserted into the first gap with no club-mate on
			// either side. Order[0] is read, so the ordered list must not be empty here; the first
			// drawn person is always placed, so it holds.
			if (unAssignedCompetitors.Count > 0)
			{
				while (unAssignedCompetitors.Count > 0)
				{
					var person = unAssignedCompetitors[0];
					//try to insert in any slot where there is no competitors with the same club before and after
					for (int i = 0; i <= orderedList.Count; i++)
					{
						//first slot
						if (i == 0)
						{
							var secondPerson = orderedList[0];
							//because we dont have to check person before in this case, we can insert person here
							if (secondPerson.Club.ToLower() != person.Club.ToLower())
							{
								orderedList.Insert(0, person);
								unAssignedCompetitors.RemoveAt(0);
								break;
							}
						}
						//last slot
						else if (i == orderedList.Count)
						{
							var secondFromLast = orderedList[i - 1];
							if (secondFromLast.Club.ToLower() != person.Club.ToLower())
							{
								orderedList.Add(person);
								unAssignedCompetitors.RemoveAt(0);
								break;
							}
							//no suitable slot found, place unhandled person at a random position
							int rand = _rand.Next(0, orderedList.Count);
							orderedList.Insert(rand, person);
							unAssignedCompetitors.RemoveAt(0);
							break;
						}
						else
						{
							var personBefore = orderedList[i - 1]; //person before i-slot
							var personAfter = orderedList[i]; //person after i -slot
							if (personBefore.Club.ToLower() != person.Club.ToLower() && personAfter.Club.ToLower() != person.Club.ToLower())
							{
								orderedList.Insert(i, person);
								unAssignedCompetitors.RemoveAt(0);
								break;
							}
						}
					}
				}
			}
			return orderedList;
		}

		#endregion
	}
}
