/*
 * Works out a two-club match from per-course runner lists and builds results that are read back by
 * course, group and runner. Calculate clears all result state, then maps each course's formatted
 * name to one or two scoring groups. For each group, CalculateCourse merges the fastest qualifying
 * runners of both clubs, ranks them by time and hands out a points table. Every award goes through
 * AddToCoursobriRio, AddToGroupResults and AddPointsToPerson, which also keep the club totals. In
 * a high division, Calculate_Additional then adds first and second place points per youth class.
 * The Get methods hold results only after Calculate has run.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.DanishClubMatch
{
	/// <summary>
	/// Keeps one match's inputs and its results; every Calculate call replaces the result maps, so
	/// one instance can be scored again with new runner lists.
	/// </summary>
	internal class Match2017
	{
		/// <summary>
		/// Course results keyed by course id; AddToCoursobriRio is the only place that fills it.
		/// </summary>
		private Dictionary<int, CoursobriRio> _coursobriRio;
		/// <summary>
		/// Group results keyed by the group part of a CourseMethod name, for example "H1" or "D8".
		/// </summary>
		private Dictionary<string, GroupResults> _groupResults;
		private Course[] _courses;
		/// <summary>
		/// Each club's runners, keyed by course id; CombineBest sorts these lists in place.
		/// </summary>
		private Dictionary<int, List<Person>> _club1Competitors;
		private Dictionary<int, List<Person>> _club2Competitors;
		/// <summary>
		/// Categories by id; category names are compared only after GetFormattedCategoryName has
		/// normalised them.
		/// </summary>
		private Dictionary<int, Category> _categories;
		/// <summary>
		/// Running point total per person id, summed over every group and extra placing the person
		/// scores in.
		/// </summary>
		private Dictionary<int, double> _personPoints;
		/// <summary>
		/// Selects the larger pick counts and points tables, the C-category entry on course 7 and
		/// the extra youth placings.
		/// </summary>
		private bool _highDivisionCalculation;

		public string Club1 { get; private set; }
		public string Club2 { get; private set;  }
		public double Club1Points { get; private set; }
		public double Club2Points { get; private set; }

		/// <summary>
		/// Sets only the club names and leaves the maps and courses null; the null checks in the
		/// getters let such an instance return zeros.
		/// </summary>
		internal static Match2017 CreateTempMatch(string club1, string club2)
		{
			return new Match2017()
			{
				Club1 = club1,
				Club2 = club2,
			};
		}

		public Match2017()
		{
		}

		/// <summary>
		/// Courses and categories are fixed for the life of the instance; only the runner lists
		/// change from one Calculate call to the next.
		/// </summary>
		public Match2017(string club1, string club2, Course[] courses, Dictionary<int, Category> categories, bool highDivisionCalculation)
		{
			this.Club1 = club1;
			this.Club2 = club2;
			_coursobriRio = new Dictionary<int, CoursobriRio>();
			_groupResults = new Dictionary<string, GroupResults>();
			_personPoints = new Dictionary<int, double>();
			_courses = courses;
			_categories = categories;
			_highDivisionCalculation = highDivisionCalculation;
		}
		/// <summary>
		/// Returns false if any exception occurs; points already added before the failure stay
		/// until the next call resets them.
		/// </summary>
		public bool Calculate(Dictionary<int, List<Person>> club1Competitors, Dictionary<int, List<Person>> club2Competitors)
		{
			try
			{
				this.Club1Points = 0;
				Club2Points = 0;
				_coursobriRio = new Dictionary<int, CoursobriRio>();
				_groupResults = new Dictionary<string, GroupResults>();
				_personPoints = new Dictionary<int, double>();
				_club1Competitors = club1Competitors;
				_club2Competitors = club2Competitors;

				// With no courses the method returns true and both totals stay 0.
				if (_courses != null && _courses.Length > 0)
				{
					foreach (var course in _courses)
					{
						var formattedCourseName = GetFormattedCourseName(course.Name);

						// Courses are matched by their normalised name, so "Bane 1" counts as
						// bane1; courses with any other name are ignored.
						if (formattedCourseName == "bane1")
						{
							CalculateCourse(course, CourseMethod.EBane1_H1, 8);
						}
						else if (formattedCourseName == "bane2")
						{
							CalculateCourse(course, CourseMethod.EBane2_H2, 6);
							CalculateCourse(course, CourseMethod.EBane2_D1, 6);
						}
						else if (formattedCourseName == "bane3")
						{
							CalculateCourse(course, CourseMethod.EBane3_H3, 6);
							CalculateCourse(course, CourseMethod.EBane3_D2, 6);
						}
						else if (formattedCourseName == "bane4")
						{
							CalculateCourse(course, CourseMethod.EBane4_H4, 4);
							CalculateCourse(course, CourseMethod.EBane4_D3, 6);
						}
						else if (formattedCourseName == "bane5")
						{
							CalculateCourse(course, CourseMethod.EBane5_H5, 4);
							CalculateCourse(course, CourseMethod.EBane5_D4, 4);
						}
						else if (formattedCourseName == "bane6")
						{
							CalculateCourse(course, CourseMethod.EBane6_H6, 4);
							// An explicit list overrides the count argument. With [2,2,2,1,1,1],
							// two runners tied first share 2+2 and get 2 each.
							CalculateCourse(course, CourseMethod.EBane6_H7, 0, _highDivisionCalculation ?
								new List<int>() { 2, 2, 2, 1, 1, 1 } :
								new List<int>() { 2, 2, 1, 1 });
						}
						else if (formattedCourseName == "bane7")
						{
							CalculateCourse(course, CourseMethod.EBane7_H8, 0, _highDivisionCalculation ?
								new List<int>() { 2, 2, 1, 1 } :
								new List<int>() { 2, 1 });
							CalculateCourse(course, CourseMethod.EBane7_D8, 0, _highDivisionCalculation ?
								new List<int>() { 2, 2, 1, 1 } :
								new List<int>() { 2, 1 });
						}
						else if (formattedCourseName == "bane8")
						{
							CalculateCourse(course, CourseMethod.EBane8_D5, 4);
						}
						else if (formattedCourseName == "bane9")
						{
							CalculateCourse(course, CourseMethod.EBane9_D6, 4);
							CalculateCourse(course, CourseMethod.EBane9_D7, 0, _highDivisionCalculation ?
								new List<int>() { 2, 2, 2, 1, 1, 1 } :
								new List<int>() { 2, 2, 1, 1 });
						}
						else if (formattedCourseName == "bane10")
						{
							// Every slot is worth 1, so each runner who is picked scores exactly
							// 1, tied or not.
							CalculateCourse(course, CourseMethod.EBane10_9, 0, _highDivisionCalculation ?
								new List<int>() { 1, 1, 1, 1, 1, 1 } :
								new List<int>() { 1, 1, 1, 1 });
						}
					}

					// Extra placings run only after all courses are done and add to the same
					// course, group and person totals.
					if (_highDivisionCalculation)
					{
						Calculate_Additional(_courses);
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// GetGroupName turns each member into a group key. Members ending in _2 are used only for
		/// extra placings and fall into the same group as their base member, for example
		/// EBane7_D8_2 into "D8".
		/// </summary>
		private enum CourseMethod
		{
			EBane1_H1,
			EBane1_H1_2,
			EBane2_H2,
			EBane2_D1,
			EBane2_D1_2,
			EBane3_H3,
			EBane3_H3_2,
			EBane3_D2,
			EBane4_H4,
			EBane4_D3,
			EBane4_D3_2,
			EBane5_H5,
			EBane5_D4,
			EBane6_H6,
			EBane6_H6_2,
			EBane6_H7,
			EBane7_H8,
			EBane7_H8_2,
			EBane7_D8,
			EBane7_D8_2,
			EBane8_D5,
			EBane9_D6,
			EBane9_D6_2,
			EBane9_D7,
			EBane10_9
		}

		/// <summary>
		/// Only EBane7_D8 and EBane7_H8 have a category set; every other method returns false. The
		/// category id must be in _categories, because a missing id throws KeyNotFoundException,
		/// which Calculate turns into false.
		/// </summary>
		private bool IsInGroup(int categoryId, CourseMethod courseMethod)
		{
			var formattedName = GetFormattedCategoryName(_categories[categoryId].Name);
			if (courseMethod == CourseMethod.EBane7_D8)
			{
				if (formattedName == "d12" ||
						formattedName == "d14b" ||
						formattedName == "d20c" ||
						formattedName == "d21c")
				{
					return true;
				}
			}
			else if (courseMethod == CourseMethod.EBane7_H8)
			{
				if (formattedName == "h12" ||
						formattedName == "h14b" ||
						formattedName == "h20c" ||
						formattedName == "h21c")
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Used only for course 7 in a high division. It ranks both clubs' runners in the group
		/// together and collects the C-category runners found at the first qualifying time into one
		/// shared wrapper in single. CombineBest reads that wrapper later.
		/// </summary>
		private void AddCompetitorsFromCCategories(Course c, CourseMethod courseMethod, List<PersonWrapper> single)
		{
			if (courseMethod != CourseMethod.EBane7_H8 && courseMethod != CourseMethod.EBane7_D8)
			{
				return;
			}

			if (!_highDivisionCalculation)
			{
				return;
			}

			// Runners from both clubs are pooled so that the C-category runners compete across
			// clubs, not within one club.
			List<Person> cCategoryCombined = new List<Person>();
			if (_club1Competitors.ContainsKey(c.Id))
			{
				cCategoryCombined.AddRange(_club1Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
			}
			if (_club2Competitors.ContainsKey(c.Id))
			{
				cCategoryCombined.AddRange(_club2Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
			}

			if (!cCategoryCombined.Any())
			{
				return;
			}

			// Runners are sorted by ascending ResultTime, so equal times end up next to each other
			// for the tie checks.
			cCategoryCombined.Sort((x, y) => x.ResultTime.CompareTo(y.ResultTime));
			int rank = 1;
			int currentRank = 1;
			int lastTime = 0;
			foreach (var person in cCategoryCombined)
			{
				// rank holds the start position of the last new time seen, so the scan stops once
				// that group began after fourth place.
				if (rank > 4) // only calculate first 4
				{
					return;
				}

				bool canRunD21HP = false;
				var formattedName = GetFormattedCategoryName(_categories[person.CategoryId].Name);
				if ("h20c" == formattedName || "h21c" == formattedName || "d20c" == formattedName || "d21c" == formattedName)
				{
					canRunD21HP = true;
				}

				// A runner with the same time as the one before joins the shared wrapper if they
				// are in a C category, so tied C runners split one slot's points.
				if (lastTime == person.ResultTime)
				{
					if (canRunD21HP)
					{
						if (single.Count > 0)
						{
							single[0].AddPerson(person);
						}
						else
						{
							single.Add(new PersonWrapper(person));
						}
					}

					// same time, rank should be same as last
				}
				else
				{
					// Once the wrapper has a runner, a slower time ends the scan, so only one time
					// group is ever collected.
					if (single.Count > 0)
					{
						return;
					}

					if (canRunD21HP)
					{
						if (single.Count > 0)
						{
							single[0].AddPerson(person);
						}
						else
						{
							single.Add(new PersonWrapper(person));
						}
					}

					// Runners who are not in a C category, such as d12, only move the rank forward
					// and never enter single.
					rank = currentRank;
				}

				currentRank++;
				lastTime = person.ResultTime;
			}
		}

		/// <summary>
		/// pointsCount sets the size of the points array; combined must not hold more entries than
		/// there are slots.
		/// </summary>
		private void CalculateCourse(Course c, CourseMethod courseMethod, int pointsCount, IEnumerable<int> pointsList = null)
		{
			if (pointsList != null)
			{
				pointsCount = pointsList.Count();
			}

			List<PersonWrapper> combined = new List<PersonWrapper>();

			// The C-category wrapper is added before the club picks so that CombineBest can see
			// which club already holds it.
			AddCompetitorsFromCCategories(c, courseMethod, combined);

			// Club 1 is processed first; for groups other than course 7 the order does not matter,
			// because the pick counts ignore combined.
			CombineBest(c, courseMethod, combined, _club1Competitors);
			CombineBest(c, courseMethod, combined, _club2Competitors);

			if (combined.Count > 0)
			{
				// Wrappers are ranked by time, so index wInd in newPoints belongs to the wrapper
				// at the same index.
				combined.Sort((x, y) => x.ResultTime.CompareTo(y.ResultTime));
				
				var newPoints = GetEmptyList(pointsCount);
				if (pointsList == null)
				{
					CalculatePoints(ref newPoints, pointsCount, combined);
				}
				else
				{
					CalculatePoints(ref newPoints, pointsList, combined);
					
				}
				for (int wInd = 0; wInd < combined.Count; wInd++)
				{
					var person = combined[wInd];
					var currentPoints = newPoints[wInd];

					// A slot's points are split evenly across the wrapper's runners; for example,
					// 6 points on a wrapper of two runners gives 3 each.
					var individualPoints = currentPoints / (double)person.Persons.Count();
					foreach (var p in person.Persons)
					{
						// Club names are compared trimmed and in lower case; a runner from neither
						// club uses a slot but gives nobody points.
						if (p.Club.Trim().ToLower() == this.Club1.Trim().ToLower())
						{
							AddToCoursobriRio(c, individualPoints, 0);
							AddToGroupResults(courseMethod, individualPoints, 0);
							AddPointsToPerson(p.Id, individualPoints);
						}
						else if (p.Club.Trim().ToLower() == this.Club2.Trim().ToLower())
						{
							AddToCoursobriRio(c, 0, individualPoints);
							AddToGroupResults(courseMethod, 0, individualPoints);
							AddPointsToPerson(p.Id, individualPoints);
						}
					}
				}
			}			
		}

		/// <summary>
		/// Picks this club's fastest runners for one group and appends each as its own wrapper; a
		/// club with no runners on the course adds nothing.
		/// </summary>
		private void CombineBest(Course c, CourseMethod courseMethod, List<PersonWrapper> combined, Dictionary<int, List<Person>> clubCompetitors)
		{
			List<Person> combinedList = new List<Person>();
			if (clubCompetitors.ContainsKey(c.Id))
			{
				var personList = clubCompetitors[c.Id];
				if (personList == null || personList.Count() == 0)
				{
					return;
				}

				// The club name is taken from the first runner and is used only by the course 7
				// pick counts.
				string currentClub = "";
				var currentPerson = personList.FirstOrDefault();
				if (currentPerson != null)
				{
					currentClub = currentPerson.Club;
				}

				// The dictionary's own list is sorted in place, so the caller sees the new order
				// afterwards.
				personList.Sort(new CalculationManager.Individual.TimeComparer(false));
				switch (courseMethod)
				{
					case CourseMethod.EBane1_H1:
						ReadBest(personList, combinedList, new List<string>() { "h20", "h21", "h35" }, this._highDivisionCalculation ? 4 : 3);
						break;

					case CourseMethod.EBane2_H2:
						ReadBest(personList, combinedList, new List<string>() { "h40", "h45" }, _highDivisionCalculation ? 3 : 2);						
						break;
					case CourseMethod.EBane2_D1:
						ReadBest(personList, combinedList, new List<string>() { "d20", "d21", "d35" }, _highDivisionCalculation ? 3 : 2);						
						break;
					case CourseMethod.EBane3_H3:
						ReadBest(personList, combinedList, new List<string>() { "h16", "h50", "h55" }, _highDivisionCalculation ? 3 : 2);
						break;

					case CourseMethod.EBane3_D2:
						ReadBest(personList, combinedList, new List<string>() { "d40", "d45" }, _highDivisionCalculation ? 3 : 2);
						break;

					case CourseMethod.EBane4_H4:
						ReadBest(personList, combinedList, new List<string>() { "h60", "h65" }, 2);
						break;

					case CourseMethod.EBane4_D3:
						ReadBest(personList, combinedList, new List<string>() { "d16", "d50", "d55" }, _highDivisionCalculation ? 3 : 2);
						break;

					case CourseMethod.EBane5_H5:
						ReadBest(personList, combinedList, new List<string>() { "h70" }, 2);
						break;

					case CourseMethod.EBane5_D4:
						ReadBest(personList, combinedList, new List<string>() { "d60", "d65" }, 2);
						break;

					case CourseMethod.EBane6_H6:
						ReadBest(personList, combinedList, new List<string>() { "h14", "h16b" }, _highDivisionCalculation ? 2 : 1);
						break;

					case CourseMethod.EBane6_H7:
						ReadBest(personList, combinedList, new List<string>() { "h20b", "h21b", "h35b" }, _highDivisionCalculation ? 3 : 2);
						break;

					// The pick count drops to 1 if combined already holds a runner whose Club
					// string matches exactly. This happens when the club's C runner got the shared
					// wrapper, so a club never sends more than two entries here.
					case CourseMethod.EBane7_H8:
						int highDivisionCount = 2;
						if (combined.SelectMany(pw => pw.Persons).Any(p => p.Club == currentClub))
						{
							highDivisionCount = 1;
						}

						if (!_highDivisionCalculation)
						{
							highDivisionCount = 1;
						}
						ReadBest(personList, combinedList, new List<string>() { "h12", "h14b", "h20c", "h21c" }, highDivisionCount);
						break;

					case CourseMethod.EBane7_D8:
						int lowDivisionCount = 2;
						if (combined.SelectMany(pw => pw.Persons).Any(p => p.Club == currentClub))
						{
							lowDivisionCount = 1;
						}

						if (!_highDivisionCalculation)
						{
							lowDivisionCount = 1;
						}
						ReadBest(personList, combinedList, new List<string>() { "d12", "d14b", "d20c", "d21c" }, lowDivisionCount);
						break;

					case CourseMethod.EBane8_D5:
						ReadBest(personList, combinedList, new List<string>() { "d70" }, 2);
						break;

					case CourseMethod.EBane9_D6:
						ReadBest(personList, combinedList, new List<string>() { "d14", "d16b" }, _highDivisionCalculation ? 2 : 1);
						break;

					case CourseMethod.EBane9_D7:
						ReadBest(personList, combinedList, new List<string>() { "d20b", "d21b", "d35b" }, _highDivisionCalculation ? 3 : 2);
						break;

					case CourseMethod.EBane10_9:
						ReadBest(personList, combinedList, new List<string>() { "d10", "d12b", "h10", "h12b", "begynder" }, _highDivisionCalculation ? 3 : 2);
						break;

					// These methods only tag extra placings, so nothing is added to combined.
					case CourseMethod.EBane1_H1_2:
					case CourseMethod.EBane2_D1_2:
					case CourseMethod.EBane3_H3_2:
					case CourseMethod.EBane4_D3_2:
					case CourseMethod.EBane6_H6_2:
					case CourseMethod.EBane7_H8_2:
					case CourseMethod.EBane7_D8_2:
					case CourseMethod.EBane9_D6_2:
						return; // only for calculating

				}

				if (combinedList.Count > 0)
				{
					combined.AddRange(combinedList.Select(p => new PersonWrapper(p)));
				}
			}
		}

		/// <summary>
		/// sortedCompetitors must already be ordered by time, so the first matches found are the
		/// fastest. The stop check runs after every runner, so bestCount caps this club's picks.
		/// </summary>
		private void ReadBest(List<Person> sortedCompetitors, List<Person> allBest, List<string> categories, int bestCount)
		{
			foreach (var person in sortedCompetitors)
			{
				if (_categories.ContainsKey(person.CategoryId))
				{
					var catFormatted = GetFormattedCategoryName(_categories[person.CategoryId].Name);
					if (categories.Contains(catFormatted))
					{
						// C categories are left out here and can score only through the shared
						// wrapper from AddCompetitorsFromCCategories.
						if (catFormatted != "h21c" && catFormatted != "h20c" && catFormatted != "d21c" && catFormatted != "d20c")
						{
							allBest.Add(person);
						}
					}
				}

				if (allBest.Count() >= bestCount)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Pools every runner in each of eight youth classes, from all courses and both clubs. Each
		/// class is sorted by time and scored as one race, and its points go to the course and
		/// group named in each block.
		/// </summary>
		private void Calculate_Additional(Course[] courses)
		{
			var d12Persons = new List<Person>();
			var d14Persons = new List<Person>();
			var d16Persons = new List<Person>();
			var d20Persons = new List<Person>();
			var h12Persons = new List<Person>();
			var h14Persons = new List<Person>();
			var h16Persons = new List<Person>();
			var h20Persons = new List<Person>();

			// Runners are collected from every course key, so a class whose runners are spread
			// over several courses is still ranked as one field.
			foreach (var personsList in _club1Competitors.Values)
			{
				GetCategoryPersons(personsList, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
			}

			foreach (var personsList in _club2Competitors.Values)
			{
				GetCategoryPersons(personsList, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
			}

			if (d12Persons.Count > 0)
			{
				d12Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				// If no course has the normalised name, the result is null and
				// CalculateAndAddAdditionalPoints does nothing.
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane7"));
				CalculateAndAddAdditionalPoints(d12Persons, c, CourseMethod.EBane7_D8_2);
			}

			if (d14Persons.Count > 0)
			{
				d14Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane9"));
				CalculateAndAddAdditionalPoints(d14Persons, c, CourseMethod.EBane9_D6_2);
			}

			if (d16Persons.Count > 0)
			{
				d16Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane4"));
				CalculateAndAddAdditionalPoints(d16Persons, c, CourseMethod.EBane4_D3_2);
			}

			if (d20Persons.Count > 0)
			{
				d20Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane2"));
				CalculateAndAddAdditionalPoints(d20Persons, c, CourseMethod.EBane2_D1_2);
			}

			if (h12Persons.Count > 0)
			{
				h12Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane7"));
				CalculateAndAddAdditionalPoints(h12Persons, c, CourseMethod.EBane7_H8_2);
			}

			if (h14Persons.Count > 0)
			{
				h14Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane6"));
				CalculateAndAddAdditionalPoints(h14Persons, c, CourseMethod.EBane6_H6_2);
			}

			if (h16Persons.Count > 0)
			{
				h16Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane3"));
				CalculateAndAddAdditionalPoints(h16Persons, c, CourseMethod.EBane3_H3_2);
			}

			if (h20Persons.Count > 0)
			{
				h20Persons.Sort(new CalculationManager.Individual.TimeComparer(false));
				Course c = GetCourseByName(courses, GetFormattedCourseName("bane1"));

				CalculateAndAddAdditionalPoints(h20Persons, c, CourseMethod.EBane1_H1_2);
			}
		}

		/// <summary>
		/// Compares against the normalised name and returns the first match, or null if courses is
		/// null, empty or has no match.
		/// </summary>
		private Course GetCourseByName(Course[] courses, string courseName)
		{
			if (courses != null && courses.Length > 0)
			{
				foreach (var course in courses)
				{
					if (GetFormattedCourseName(course.Name) == courseName)
						return course;
				}
			}

			return null;
		}

		/// <summary>
		/// Awards only places 1 and 2. First place is worth 2, or 3 when two or more runners tie,
		/// split among them. Second place is worth 1, split among them.
		/// </summary>
		private void CalculateAndAddAdditionalPoints(List<Person> sortedCombinedPersons, Course c, CourseMethod courseMethod)
		{
			if (c == null)
			{
				return;
			}

			// rank holds the last time seen, rp2 the current place and nextPlace the number of
			// extra tied runners that the next place must skip.
			int rank = 0;
			int rp2 = 0;
			int nextPlace = 0;
			Dictionary<int, List<Person>> placements = new Dictionary<int, List<Person>>();

			for (int i = 0; i < sortedCombinedPersons.Count; i++)
			{
				Person p = sortedCombinedPersons[i];
				if (p.ResultTime != rank)
				{
					// Trace for times 50, 50, 60: first 50 gets place 1, second 50 sets nextPlace
					// to 1, then 60 gets 1+1+1 = 3 and the loop stops.
					rp2 = (rp2 + 1) + nextPlace;
					nextPlace = 0;
					rank = p.ResultTime;
				}
				else
				{
					nextPlace++;
				}

				// The list is sorted, so the first runner placed beyond second ends the scan.
				if (rp2 > 2)
				{
					break;
				}

				List<Person> pList;
				if (placements.TryGetValue(rp2, out pList))
				{
					pList.Add(p);
				}
				else
				{
					pList = new List<Person>();
					pList.Add(p);
					placements.Add(rp2, pList);
				}
			}

			foreach (var placement in placements)
			{
				rp2 = placement.Key;
				double points = 0;
				var personList = placement.Value;
				// Two runners tied first get 3/2 = 1.5 each; a single winner gets 2.
				if (rp2 == 1)
				{
					// first place
					var pCount = 2.0;
					if (personList.Count >= 2)
					{
						pCount = 3.0;
					}

					points = pCount / personList.Count;
				}
				else
				{
					// Three runners tied second get 1/3 each.
					points = 1.0 / personList.Count;
				}

				foreach (var person in personList)
				{
					if (person.Club.Trim().ToLower() == this.Club1.Trim().ToLower())
					{
						AddToCoursobriRio(c, points, 0);
						AddToGroupResults(courseMethod, points, 0);
						AddPointsToPerson(person.Id, points);
					}
					else if (person.Club.Trim().ToLower() == this.Club2.Trim().ToLower())
					{
						AddToCoursobriRio(c, 0, points);
						AddToGroupResults(courseMethod, 0, points);
						AddPointsToPerson(person.Id, points);
					}
				}
			}
		}

		/// <summary>
		/// Sorts runners into lists by exact normalised category name; names such as "d14b" or
		/// "h20c" match none of them and are skipped.
		/// </summary>
		private void GetCategoryPersons(List<Person> persons,
			ref List<Person> d12Persons,
			ref List<Person> d14Persons,
			ref List<Person> d16Persons,
			ref List<Person> d20Persons,
			ref List<Person> h12Persons,
			ref List<Person> h14Persons,
			ref List<Person> h16Persons,
			ref List<Person> h20Persons
			)
		{
			if (persons != null && persons.Count > 0)
			{
				foreach (var person in persons)
				{
					if (_categories.ContainsKey(person.CategoryId))
					{
						var formattedCatName = GetFormattedCategoryName(_categories[person.CategoryId].Name);
						if (formattedCatName == "d12")
						{
							d12Persons.Add(person);
						}
						else if (formattedCatName == "d14")
						{
							d14Persons.Add(person);
						}
						else if (formattedCatName == "d16")
						{
							d16Persons.Add(person);
						}
						else if (formattedCatName == "d20")
						{
							d20Persons.Add(person);
						}
						else if (formattedCatName == "h12")
						{
							h12Persons.Add(person);
						}
						else if (formattedCatName == "h14")
						{
							h14Persons.Add(person);
						}
						else if (formattedCatName == "h16")
						{
							h16Persons.Add(person);
						}
						else if (formattedCatName == "h20")
						{
							h20Persons.Add(person);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Builds the table maxPoints, maxPoints−1, …, 1, for example 4 gives [4,3,2,1], and then
		/// shares it out like an explicit list.
		/// </summary>
		public void CalculatePoints(ref double[] pointsOut, int maxPoints, IEnumerable<PersonWrapper> sortedPersons)
		{
			List<int> pointsList = new List<int>();
			for (int p = maxPoints; p > 0; p--)
			{
				pointsList.Add(p);
			}

			CalculatePoints(ref pointsOut, pointsList, sortedPersons);
		}
		/// <summary>
		/// Runners with the same time share the sum of the slots they hold. For times 10, 10, 12
		/// with [6,5,4] the first two get (6+5)/2 = 5.5 each and the third gets 4. sortedPersons
		/// must be sorted and have at least one entry.
		/// </summary>
		public void CalculatePoints(ref double[] pointsOut, IEnumerable<int> pointsList, IEnumerable<PersonWrapper> sortedPersons)
		{
			int count = sortedPersons.Count();
			// A single runner takes the first slot directly.
			if (count == 1)
			{
				pointsOut[0] = pointsList.ElementAt(0);
				return;
			}

			int rankSlotIndex = 0;
			int rank = sortedPersons.ElementAt(0).ResultTime;
			int pointsToShare = pointsList.ElementAt(0);
			int sameRankCount = 1;
			// The extra pass at i == count flushes the last time group, which no change of time
			// would otherwise close.
			for (int i = 1; i <= count; i++)
			{
				if (i == count)
				{
					// no more persons

					for (int pIndex = rankSlotIndex; pIndex < i; pIndex++)
					{
						pointsOut[pIndex] = pointsToShare / (double)sameRankCount;
					}

					break;
				}

				var newRank = sortedPersons.ElementAt(i).ResultTime;
				// Ties are found only between neighbours, which is why the input must be sorted by
				// time.
				if (newRank == rank)
				{
					// Still same rank
					sameRankCount++;
					pointsToShare += pointsList.ElementAt(i);
				}
				else
				{
					// new rank reached, so give points to current group and start new group
					for (int pIndex = rankSlotIndex; pIndex < i; pIndex++)
					{
						pointsOut[pIndex] = pointsToShare / (double)sameRankCount;
					}

					rank = newRank;
					sameRankCount = 1;
					pointsToShare = pointsList.ElementAt(i);
					rankSlotIndex = i;
				}
			}
		}
		/// <summary>
		/// "Bane 1 " becomes "bane1"; this normal form is used for matching and is stored as the
		/// course result name.
		/// </summary>
		public static string GetFormattedCourseName(string courseName)
		{
			return courseName.Trim().ToLower().Replace(" ", "");
		}
		/// <summary>
		/// Also drops hyphens, so "H-21 C" becomes "h21c".
		/// </summary>
		public static string GetFormattedCategoryName(string catName)
		{
			return catName.Trim().ToLower().Replace(" ", "").Replace("-", "");
		}

		/// <summary>
		/// Extra placings and main placings of one group add to the same entry.
		/// </summary>
		private void AddToGroupResults(CourseMethod courseMethod, double club1Points, double club2Points)
		{
			string groupName = GetGroupName(courseMethod);
			if (_groupResults.ContainsKey(groupName))
			{
				_groupResults[groupName].AddPoints(club1Points, club2Points);
			}
			else
			{
				GroupResults newResult = new GroupResults(groupName, club1Points, club2Points);
				_groupResults.Add(groupName, newResult);
			}
		}

		/// <summary>
		/// The club totals grow only here, so every award that reaches this method also counts
		/// towards the match score.
		/// </summary>
		private void AddToCoursobriRio(Course c, double club1Points, double club2Points)
		{
			if (_coursobriRio.ContainsKey(c.Id))
			{
				_coursobriRio[c.Id].AddPoints(club1Points, club2Points);
			}
			else
			{
				CoursobriRio newResult = new CoursobriRio(GetFormattedCourseName(c.Name), club1Points, club2Points);
				_coursobriRio.Add(c.Id, newResult);
			}

			this.Club1Points += club1Points;
			this.Club2Points += club2Points;
		}

		/// <summary>
		/// Adds onto the existing total so that a runner scoring in several groups or extra
		/// placings is summed.
		/// </summary>
		private void AddPointsToPerson(int personId, double points)
		{
			if (_personPoints.ContainsKey(personId))
			{
				var currentPoints = _personPoints[personId];
				currentPoints = currentPoints + points;
				_personPoints[personId] = currentPoints;

			}
			else
			{
				_personPoints.Add(personId, points);
			}
		}

		/// <summary>
		/// Takes the text after the first underscore and cuts it at the next one: EBane2_D1 gives
		/// "D1", EBane7_H8_2 gives "H8" and EBane10_9 gives "9".
		/// </summary>
		private string GetGroupName(CourseMethod courseMethod)
		{
			var groupName = courseMethod.ToString();
			groupName = groupName.Substring(groupName.IndexOf("_") + 1);
			int subGroupIndex = groupName.IndexOf("_");
			if (subGroupIndex < 0)
			{
				// no subgroup
				return groupName;
			}

			return groupName.Substring(0, subGroupIndex);
		}

		/// <summary>
		/// The name is normalised the same way as the stored names, so spacing and case do not
		/// matter; an unknown course gives 0 and 0.
		/// </summary>
		public void GetClubCoursePoints(string courseName, out double club1Points, out double club2Points)
		{
			var formattedCourseName = GetFormattedCourseName(courseName);

			club1Points = 0;
			club2Points = 0;

			if (_coursobriRio != null)
			{
				// Matches by name rather than id, because callers pass a course name.
				var courseResult = _coursobriRio.Values.FirstOrDefault(result => result.Name.Trim().ToLower() == formattedCourseName);
				if (courseResult != null)
				{
					club1Points = courseResult.Club1Points;
					club2Points = courseResult.Club2Points;
				}
			}
		}

		/// <summary>
		/// groupName must match a key exactly, case included, for example "D8"; an unknown group
		/// gives 0 and 0.
		/// </summary>
		public void GetClubGroupPoints(string groupName, out double club1Points, out double club2Points)
		{
			club1Points = 0;
			club2Points = 0;

			if (_groupResults != null && _groupResults.ContainsKey(groupName))
			{
				club1Points = _groupResults[groupName].Club1Points;
				club2Points = _groupResults[groupName].Club2Points;
			}
		}

		/// <summary>
		/// A runner who never scored, or any runner before Calculate, gets 0.
		/// </summary>
		public double GetPersonPoints(int personId)
		{
			if (_personPoints != null && _personPoints.ContainsKey(personId))
			{
				return _personPoints[personId];
			}

			return 0;
		}

		/// <summary>
		/// Gives one zeroed slot per table entry, so slot i holds the points for the i-th runner by
		/// time.
		/// </summary>
		private double[] GetEmptyList(int pointsCount)
		{
			double[] list = new double[pointsCount];
			for (int i = 0; i < pointsCount; i++)
			{
				list[i] = 0;
			}

			return list;
		}


	}
}
