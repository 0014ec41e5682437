/*
 * Turns a category's ordered person list into a new start list. Pursuit spaces starts by
 * result-time gaps, Random and Wave take an order drawn by RaffleBase, and Reverse flips the
 * result order. Each of these sets start times, optional consecutive start numbers and rotating
 * course ids, and resets result fields through EmptyPerson; on an exception it logs and returns
 * false. The Best Rows helpers split an already ranked list into rows, sharing a start index
 * through GetPersons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager.StartTimeEngines;

namespace ObriRio.PreRaceClient
{
	/// <summary>
	/// This class receives a chose start list, modifies it according the the chosen mode 
	/// ans returns a new calculated person list with new start times
	/// </summary>
	public class FinalCategoryCreationEngine
	{
		public FinalCategoryCreationEngine()
		{
		}
		
		#region Pursuit

		/// <summary>
		/// Expects persons in result order, with ResultTime in seconds. Starts trail the leader by
		/// each person's accumulated gap until that gap reaches minutes. After that, and for any
		/// non-ok person, starts move to fixed slots spaced by startInterval. lastStartTime returns
		/// the final person's start.
		/// </summary>
		public bool Pursuit(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, 
		                    int firstStartNumber, int minutes, int newCategoryId, ArrayList courseIdList,
		                    bool multiDay, out TimeSpan lastStartTime)
		{
			lastStartTime = TimeSpan.FromTicks(0);
			try {
				int courseIdIndex = 0;
				int courseId = 0;
				// Course ids rotate only when the list holds two or more; otherwise every person
				// gets CourseId 0. With [5, 7, 9], persons get 5, 7, 9, 5 and so on; a 0 in the
				// list stops the rotation at 0.
				if ((courseIdList != null) && (courseIdList.Count > 1)) {
					courseId = (int)courseIdList[0];
				}
				List<Person> retval = new List<Person>();
				TimeSpan date = firstStartTime;
				int firstTime = 0;
				// A minutes value of 0 or less switches off the gap cap, so only non-ok persons
				// get fixed slots.
				TimeSpan nulled = TimeSpan.FromMinutes(minutes);
				TimeSpan counting = TimeSpan.FromSeconds(0);
				bool exactInterval = false;
				int lastDayIndex = Database.CurrentCompetitionDay.CompetitionDay - 1;
				for (int i = 0; i < persons.Count; i++) {
					Person person = persons[i];
					int time = person.ResultTime;
					int currentStatus = person.CheckingStatus;
					// Multi-day times add Item2 of ResultsOfDays from index
					// CurrentCompetitionDay-1 down to 1, leaving out index 0; on day 3 that adds
					// entries 2 and 1. The status then counts as ok, so only the gap cap leads to
					// fixed slots.
					if (multiDay) {
						for (int d = lastDayIndex; d > 0; d--) {
							time += person.ResultsOfDays[d];
						}
						currentStatus = Person.CHECKING_STATUS_OK;
					}
					// A previous time of 0 counts as no previous time, so the gap becomes 0.
					if (firstTime == 0) {
						firstTime = time;
					}
					// Example: start 10:00:00, minutes 5, times 3600, 3630, 3700, 4000 give
					// running gaps 0, 30, 100, 400. The starts are 10:00:00, 10:00:30 and
					// 10:01:40, and the fourth person, past 300 seconds, gets 10:05:00.
					TimeSpan passed = TimeSpan.FromSeconds(time - firstTime);
					counting += passed;
					if ((counting >= nulled && minutes > 0) || (currentStatus != Person.CHECKING_STATUS_OK)) {
						if (exactInterval) {
							date += startInterval;
						} else {
							// A non-ok person opens the fixed slots at the next whole minute after
							// the current start, wrapping 23:59 to 00:00; for example, 10:01:40
							// becomes 10:02:00.
							if (currentStatus != Person.CHECKING_STATUS_OK) {
								int hour = date.Hours;
								int minute = date.Minutes;
								if (minute < 59) {
									date = new TimeSpan(hour, minute+1, 0);
								} else if (hour < 23) {
									date = new TimeSpan(hour+1, 0, 0);
								} else {
									date = new TimeSpan(0, 0, 0);
								}
							} else {
								date = firstStartTime + nulled;
							}
							exactInterval = true;
						}
					} else {
						date += passed;
					}
					// Subtracts one day once the sum crosses 24 hours, so the start stays a time
					// of day.
					if (date.Days > 0) {
						date -= TimeSpan.FromDays(1);
					}
					person.StartTime = date;
					lastStartTime = date;
					if (firstStartNumber > 0) {
						person.CompNo = firstStartNumber;
					}
					retval.Insert(i, person);
					if (firstStartNumber > 0) {
						firstStartNumber++;
					}
					firstTime = time;
				}
				// Result fields are reset only in this second pass, after every start time has
				// been derived from them.
				persons.Clear();
				for (int i = 0; i < retval.Count; i++) {
					Person person = retval[i];
					EmptyPerson(ref person, newCategoryId);
					person.CourseId = courseId;
					if (courseId != 0) {
						courseIdIndex++;
						if (courseIdIndex >= courseIdList.Count) {
							courseIdIndex = 0;
						}
						courseId = (int)courseIdList[courseIdIndex];
					}
					persons.Insert(i, person);
				}
				return true;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Pursuit() : " + ex.Message);
				return false;
			}
		}

		#endregion
		
		#region Random
		
		/// <summary>
		/// Draws the order with RaffleBase, where noConsecutiveRaffle selects DoRaffle over
		/// DoBasicRaffle. It then rebuilds persons in the drawn order, with starts at
		/// firstStartTime plus one startInterval per place.
		/// </summary>
		public bool Random(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, 
		                   int firstStartNumber, int newCategoryId, ArrayList courseIdList, bool noConsecutiveRaffle, ref Random rand)
		{
			try {
				int courseIdIndex = 0;
				int courseId = 0;
				// Same course rotation as in Pursuit.
				if ((courseIdList != null) && (courseIdList.Count > 1)) {
					courseId = (int)courseIdList[0];
				}
				ArrayList input = new ArrayList();
				input.AddRange(persons);
				ArrayList output = new ArrayList();
				if (noConsecutiveRaffle) {
					RaffleBase.DoRaffle(ref input, ref output, 0, ref rand);
				} else {
					RaffleBase.DoBasicRaffle(ref input, ref output, ref rand);
				}
				persons.Clear();
				TimeSpan curTime = firstStartTime;
				for (int i = 0; i < output.Count; i++) {
					Person person = (Person)output[i];
					EmptyPerson(ref person, newCategoryId);
					person.CourseId = courseId;
					if (courseId != 0) {
						courseIdIndex++;
						if (courseIdIndex >= courseIdList.Count) {
							courseIdIndex = 0;
						}
						courseId = (int)courseIdList[courseIdIndex];
					}
					person.StartTime = curTime;
					if (firstStartNumber > 0) {
						person.CompNo = firstStartNumber;
					}
					persons.Insert(i, person);
					if (firstStartNumber > 0) {
						firstStartNumber++;
					}
					curTime += startInterval;
				}
				return true;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Random() : " + ex.Message);
				return false;
			}
		}
		
		#endregion
		
		#region Reverse
		
		/// <summary>
		/// Reverses the result order, so for a list ordered best first the best start last. When
		/// sub-categories are present, the list is rebuilt and handed back through the ref
		/// parameter. Starts and numbers are then written onto the list's own elements, and starts
		/// wrap past midnight.
		/// </summary>
		public bool Reverse(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval,
		                    int firstStartNumber, int newCategoryId, ArrayList courseIdList, List<int> subCategoryIdsInOrder)
		{
			try {
				int courseIdIndex = 0;
				int courseId = 0;
				if ((courseIdList != null) && (courseIdList.Count > 1)) {
					courseId = (int)courseIdList[0];
				}
				// A single person with SubCategoryId above 0 sends the whole list down the
				// sub-category path.
				if(persons.Any(p => p.SubCategoryId > 0)) {
					persons = ReversePersonsBySubCategoryAndResultTime(persons, subCategoryIdsInOrder);
				} else {
					persons.Reverse();
				}
				TimeSpan curTime = firstStartTime;
				for (int i = 0; i < persons.Count; i++) {
					Person person = persons[i];
					EmptyPerson(ref person, newCategoryId);
					person.CourseId = courseId;
					if (courseId != 0) {
						courseIdIndex++;
						if (courseIdIndex >= courseIdList.Count) {
							courseIdIndex = 0;
						}
						courseId = (int)courseIdList[courseIdIndex];
					}
					person.StartTime = curTime;
					if (firstStartNumber > 0) {
						person.CompNo = firstStartNumber;
					}
					if (firstStartNumber > 0) {
						firstStartNumber++;
					}
					curTime += startInterval;
					if (curTime.Days > 0) {
						curTime -= TimeSpan.FromDays(1);
					}
				}
				return true;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Reverse() : " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Keeps only persons whose SubCategoryId appears in subCategoryIdsInOrder. Each
		/// sub-category's ok persons are sorted by ResultTime for Combine, and the non-ok persons
		/// of all sub-categories are raffled and put first.
		/// </summary>
		List<Person> ReversePersonsBySubCategoryAndResultTime(List<Person> persons, List<int> subCategoryIdsInOrder)
		{
			List<Person> retval = new List<Person>();
			
			List<List<Person>> okPersonsBySubCategory = new List<List<Person>>();
			List<Person> nonOkPersons = new List<Person>();
			
			foreach (var subCategoryId in subCategoryIdsInOrder) {
				List<Person> okResult = persons.Where(p => p.SubCategoryId == subCategoryId && p.CheckingStatus == Person.CHECKING_STATUS_OK)
										 .OrderBy(p => p.ResultTime).ToList();
				List<Person> nonOkResult = persons
										   .Where(p => p.SubCategoryId == subCategoryId && p.CheckingStatus != Person.CHECKING_STATUS_OK)
										   .OrderBy(p => p.CheckingStatus).ToList();
				nonOkPersons.AddRange(nonOkResult);
				okPersonsBySubCategory.Add(okResult);
			}
			
			Combine(subCategoryIdsInOrder, retval, okPersonsBySubCategory);
			if (nonOkPersons.Any()) {
				retval.InsertRange(0, ObriRio.RaffleManager.StartTimeEngines.RaffleBase.DoRaffle(nonOkPersons, MainForm.random));
			}
			return retval;
		}

		/// <summary>
		/// Takes the fastest remaining ok person from each sub-category in turn and inserts it at
		/// the front, so the list ends with the fastest. Example: order [A, B], with A = a1, a2 and
		/// B = b1, b2, b3, gives b3, b2, a2, b1, a1. An empty id list returns at once.
		/// </summary>
		static void Combine(List<int> subCategoryIdsInOrder, List<Person> retval, List<List<Person>> okPersonsBySubCategory)
		{
			int catOrderIndex = 0;
			while (okPersonsBySubCategory.Any(x => x.Any())) {
				if (okPersonsBySubCategory[catOrderIndex].Any()) {
					retval.Insert(0, okPersonsBySubCategory[catOrderIndex][0]);
					okPersonsBySubCategory[catOrderIndex].RemoveAt(0);
				}
				catOrderIndex++;
				if (catOrderIndex >= subCategoryIdsInOrder.Count) {
					catOrderIndex = 0;
				}
			}
		}

		#endregion
		
		#region Wave

		/// <summary>
		/// Works like Random, but startInterval is added only after each waveSize persons. With
		/// waveSize 3 and one minute, three persons start at firstStartTime and the next three one
		/// minute later. A waveSize of 0 or less gives everyone the same start.
		/// </summary>
		public bool Wave(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval,
		                 int firstStartNumber, int waveSize, int newCategoryId, ArrayList courseIdList, bool noConsecutiveRaffle, ref Random rand)
		{
			try {
				int courseIdIndex = 0;
				int courseId = 0;
				if ((courseIdList != null) && (courseIdList.Count > 1)) {
					courseId = (int)courseIdList[0];
				}
				ArrayList input = new ArrayList();
				input.AddRange(persons);
				ArrayList output = new ArrayList();
				if (noConsecutiveRaffle) {
					RaffleBase.DoRaffle(ref input, ref output, 0, ref rand);
				} else {
					RaffleBase.DoBasicRaffle(ref input, ref output, ref rand);
				}
				persons.Clear();
				TimeSpan curTime = firstStartTime;
				int inWave = 0;
				for (int i = 0; i < output.Count; i++) {
					Person person = (Person)output[i];
					EmptyPerson(ref person, newCategoryId);
					person.CourseId = courseId;
					if (courseId != 0) {
						courseIdIndex++;
						if (courseIdIndex >= courseIdList.Count) {
							courseIdIndex = 0;
						}
						courseId = (int)courseIdList[courseIdIndex];
					}
					person.StartTime = curTime;
					if (firstStartNumber > 0) {
						person.CompNo = firstStartNumber;
					}
					persons.Insert(i, person);
					if (firstStartNumber > 0) {
						firstStartNumber++;
					}
					inWave++;
					if (inWave == waveSize) {
						curTime += startInterval;
						if (curTime.Days > 0) {
							curTime -= TimeSpan.FromDays(1);
						}
						inWave = 0;
					}
				}
				return true;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Wave() : " + ex.Message);
				return false;
			}
		}
		
		#endregion
		
		#region Best Rows
		
		/// <summary>
		/// Returns the next howMany persons from startIndex, plus any persons right after them that
		/// tie on ResultTime with the last one taken, and moves startIndex past all of them.
		/// Example: times 10, 20, 30, 30, 40 with startIndex 0 and howMany 3 return four persons
		/// and leave startIndex at 4.
		/// </summary>
		public List<Person> GetPersons(int howManyBestStartingFromStartIndex, List<Person> personsInOrder, ref int startIndex)
		{
			try {
				if (howManyBestStartingFromStartIndex < 1) {//get all persons in order
					return personsInOrder;
				}
				List<Person> retval = new List<Person>();
				int lastIndex = startIndex+howManyBestStartingFromStartIndex-1;
				if (lastIndex >= personsInOrder.Count) {
					for (int i = startIndex; i < personsInOrder.Count; i++) {
						retval.Add(personsInOrder[i]);
					}
					startIndex = personsInOrder.Count;
				} else {
					for (int i = startIndex; i <= lastIndex; i++) {
						retval.Add(personsInOrder[i]);
					}
					startIndex = lastIndex + 1; //move to next index
					int sum = personsInOrder[lastIndex].ResultTime;
					//add all persons with same time value
					for (int i = (lastIndex + 1); i < personsInOrder.Count; i++) {
						if (personsInOrder[i].ResultTime != sum) {
							break;
						}
						retval.Add(personsInOrder[i]);
						startIndex++;
					}
				}
				return retval;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersons() : " + ex.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Splits a ranked list into rowsCount consecutive blocks, and the last row takes
		/// everything left over.
		/// </summary>
		public List<List<Person>> GetPersonsForRowsInBestOrder(List<Person> competitorsInOrder, int rowsCount)
		{
			try {
				// Convert.ToInt32 rounds to nearest, with ties to even. 10 over 4 gives 2 with a
				// rest of 2, so rows of 3, 3, 2, 2. 11 over 4 gives 3 with a rest of -1, so rows
				// of 3, 3, 3, 2.
				int personsInRow = System.Convert.ToInt32((double)competitorsInOrder.Count / (double)rowsCount);
				// Also null when rowsCount is 0, because the infinite or NaN quotient makes
				// Convert.ToInt32 throw and the catch returns null.
				if (personsInRow < 1) {
					return null;
				}
				int personRest = competitorsInOrder.Count-(personsInRow*rowsCount);
				List<List<Person>> retval = new List<List<Person>>();
				int currentCompetitor = 0;
				for (int i = 0; i < rowsCount; i++) {
					List<Person> aRow = new List<Person>();
					if (i == (rowsCount-1)) {
						for (int j = currentCompetitor; j < competitorsInOrder.Count; j++) {
							aRow.Add(competitorsInOrder[j]);
						}
					} else {
						for (int j = 0; j < personsInRow; j++) {
							if (currentCompetitor >= competitorsInOrder.Count) {
								break;
							}
							aRow.Add(competitorsInOrder[currentCompetitor]);
							currentCompetitor++;
						}
						if (personRest > 0) {
							aRow.Add(competitorsInOrder[currentCompetitor]);
							currentCompetitor++;
							personRest--;
						}
					}
					retval.Add(aRow);
				}
				return retval;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForRowsInBestOrder() : " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Interleaves ranked sub-category lists by rank: all first places, then all second places,
		/// and so on, each group optionally sorted with TimeComparer. Unsorted, A = a1, a2 and B =
		/// b1, b2, b3 give a1, b1, a2, b2, b3.
		/// </summary>
		public List<Person> GetInBestOrder(List<List<Person>> subCatPersons, bool sortByTime)
		{
			List<Person> retval = new List<Person>();
			int sum = 0;
			foreach (List<Person> pl in subCatPersons) {
				if (pl.Count > sum) {
					sum = pl.Count;
				}
			}
			for (int index = 0; index < sum; index++) {
				List<Person> sort = new List<Person>();
				for (int j = 0; j < subCatPersons.Count; j++) {
					if (index < subCatPersons[j].Count) {
						sort.Add(subCatPersons[j][index]);
					}
				}
				if (sortByTime) {
					sort.Sort(new TimeComparer(true));
				}
				retval.AddRange(sort);
			}
			return retval;
		}

		/// <summary>
		/// Deals persons over the rows in a snake, running from the first row to the last and back,
		/// so each end row gets two in a row. Seven persons on three rows give [1, 6, 7], [2, 5],
		/// [3, 4].
		/// </summary>
		public List<List<Person>> GetPersonsForRowsInEvenOrder(List<Person> competitorsInOrder, int rowsCount)
		{
			try {
				List<List<Person>> retval = new List<List<Person>>();
				for (int i = 0; i < rowsCount; i++) {
					retval.Add(new List<Person>());
				}
				bool rising = true;
				int rowIndex = 0;
				for (int i = 0; i < competitorsInOrder.Count; i++) {
					retval[rowIndex].Add(competitorsInOrder[i]);
					if(rising) {
						rowIndex++;
						if (rowIndex >= rowsCount) {
							rising = false;
							rowIndex = (rowsCount-1);
						}			
					} else {
						rowIndex--;
						if (rowIndex < 0) {
							rising = true;
							rowIndex = 0;
						}
					}
				}
				return retval;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForRowsInEvenOrder() : " + ex.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Cuts consecutive rows of the given sizes through a shared GetPersons pointer, so ties on
		/// ResultTime can make a row longer than its size. lastIndex returns how many persons were
		/// used. A size below 1 yields the whole list without moving the pointer, and rows past the
		/// end are empty.
		/// </summary>
		public List<List<Person>> GetPersonsForSizedRows(List<Person> competitorsInOrder, List<int> sizes, out int lastIndex)
		{
			lastIndex = 0;
			try {
				List<List<Person>> retval = new List<List<Person>>();
				int startIndexPointer = 0;
				for (int i = 0; i < sizes.Count; i++) {
					int s = sizes[i];
					List<Person> row = GetPersons(s, competitorsInOrder, ref startIndexPointer);
					lastIndex = startIndexPointer;
					if (row == null) {
						row = new List<Person>();
					}
					retval.Add(row);
				}
				return retval;
			} catch (Exception ex) {
				MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForSizedRows() : " + ex.Message);
				return null;
			}
		}
		
		#endregion Best Rows
		
		/// <summary>
		/// Clears result data so the person enters the new list unplaced. A newCatId of 0 or less
		/// keeps the current category, and FromBinary(0) gives DateTime.MinValue.
		/// </summary>
		private void EmptyPerson(ref Person p, int newCatId)
		{
			if (newCatId > 0) {
				p.CategoryId = newCatId;
			}
			p.CardReadingTime = System.DateTime.FromBinary(0);
			p.CheckingDescription = "";
			p.CheckingStatus = 0;
			p.PenaltyCount = 0;
			p.ResultTime = 0;
			p.SubCategoryId = 0;
		}
	}
}
