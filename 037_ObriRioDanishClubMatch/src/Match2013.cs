/*
 * Scores each course of a two-club match by rank points and keeps the running totals. Calculate
 * walks the courses by normalized name and runs CalculateCourse once per class group on each
 * course. Within it, CombineBest picks each club's fastest eligible runners through ReadBest, and
 * on course 7 in high division AddCompetitorsFromCCategories adds one C-class group first.
 * CalculatePoints turns the time-sorted field into points per position, averaging ties, and the
 * results are credited through AddToCoursobriRio, AddToGroupResults and AddPointsToPerson. In
 * high division, Calculate_Additional then adds bonus points for the top two ranks of eight youth
 * classes. All totals live in instance fields that Calculate resets, so the Get methods reflect
 * only the last calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.DanishClubMatch
{
    public class Match2013
    {
        /// <summary>
        /// Per-course club points keyed by Course.Id; each entry also stores the normalized course
        /// name that GetClubCoursePoints searches on.
        /// </summary>
        private Dictionary<int, CoursobriRio> _coursobriRio;

        /// <summary>
        /// Per-group club points keyed by the name GetGroupName derives from a CourseMethod, such
        /// as "H1", "D8" or "9".
        /// </summary>
        private Dictionary<string, GroupResults> _groupResults;

        private Course[] _courses;

        /// <summary>
        /// Runner lists per course, keyed by Course.Id; CombineBest sorts these lists in place, so
        /// the caller's lists are reordered by Calculate.
        /// </summary>
        private Dictionary<int, List<Person>> _club1Competitors;
        private Dictionary<int, List<Person>> _club2Competitors;

        /// <summary>
        /// Category lookup by Person.CategoryId; names are compared only after
        /// GetFormattedCategoryName, so "H 21-C" matches "h21c".
        /// </summary>
        private Dictionary<int, Category> _categories;

        /// <summary>
        /// Points per Person.Id, summed over every course and bonus the runner scores in; a runner
        /// who scores nothing has no entry.
        /// </summary>
        private Dictionary<int, double> _personPoints;

        /// <summary>
        /// When true, more runners per club count, course 7 admits C-class runners, and
        /// Calculate_Additional adds youth bonus points.
        /// </summary>
        private bool _highDivisionCalculation;

        public string Club1 { get; private set; }

        public string Club2 { get; private set; }

        /// <summary>
        /// Match totals; only AddToCoursobriRio raises them, so they include bonus points as well
        /// as course points.
        /// </summary>
        public double Club1Points { get; private set; }
        public double Club2Points { get; private set; }

        /// <summary>
        /// Each value pairs a course with a class group; GetGroupName keeps the text between the
        /// first and second underscore, so EBane7_D8 and EBane7_D8_2 both book into group "D8". The
        /// _2 values mark the bonus awards of Calculate_Additional.
        /// </summary>
        enum CourseMethod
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
            EBane5A_H5,
            EBane5B_D4,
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
            EBane10_9,           
        }

        /// <summary>
        /// Builds a match holding only the club names; with no courses or result tables, the Get
        /// methods return 0 and Calculate returns true without awarding points.
        /// </summary>
        internal static Match2013 CreateTempMatch(string club1, string club2)
        {
            return new Match2013 {
                Club1 = club1, 
                Club2 = club2
            };
        }

        public Match2013()
        {
        }

        /// <summary>
        /// Categories must hold every category id used by course-7 runners, since IsInGroup and
        /// AddCompetitorsFromCCategories index it directly; the other lookups skip unknown ids.
        /// </summary>
        public Match2013(string club1, string club2, Course[] courses, Dictionary<int, Category> categories, bool highDivisionCalculation) :this()
        {
            Club1 = club1;
            Club2 = club2;
            _coursobriRio = new Dictionary<int, CoursobriRio>();
            _groupResults = new Dictionary<string, GroupResults>();
            _personPoints = new Dictionary<int, double>();
            _courses = courses;
            _categories = categories;
            _highDivisionCalculation = highDivisionCalculation;
        }

        /// <summary>
        /// Both dictionaries map Course.Id to that club's runners on the course. Returns false if
        /// any step throws; points credited before the exception stay in the totals.
        /// </summary>
        public bool Calculate(Dictionary<int, List<Person>> club1Competitors, Dictionary<int, List<Person>> club2Competitors)
        {
            try
            {
                Club1Points = 0;
                Club2Points = 0;

                // Fresh tables on each call, so repeated calls do not add up.
                _coursobriRio = new Dictionary<int, CoursobriRio>();
                _groupResults = new Dictionary<string, GroupResults>();
                _personPoints = new Dictionary<int, double>();                
                _club1Competitors = club1Competitors;
                _club2Competitors = club2Competitors;

                if (_courses != null && _courses.Length > 0)
                {
                    foreach (Course c in _courses)
                    {
                        // Course names are matched after trimming, lowercasing and removing
                        // spaces, so "Bane 5A" selects the bane5a branch.
                        string formattedCourseName = GetFormattedCourseName(c.Name);
                        if (formattedCourseName == "bane1")
                        {
                            // The number is the top points value: CalculatePoints hands out 8, 7,
                            // 6 ... 1 down the ranked field, one value per position.
                            CalculateCourse(c, CourseMethod.EBane1_H1, 8);
                        }
                        else if (formattedCourseName == "bane2")
                        {
                            // Two class groups share course 2 and are ranked separately, each on
                            // its own 6-point scale; in normal division each club sends two
                            // runners, so only 6, 5, 4 and 3 are used.
                            CalculateCourse(c, CourseMethod.EBane2_H2, 6);
                            CalculateCourse(c, CourseMethod.EBane2_D1, 6);
                        }
                        else if (formattedCourseName == "bane3")
                        {
                            CalculateCourse(c, CourseMethod.EBane3_H3, 6);
                            CalculateCourse(c, CourseMethod.EBane3_D2, 6);
                        }
                        else if (formattedCourseName == "bane4")
                        {
                            CalculateCourse(c, CourseMethod.EBane4_H4, 4);
                            CalculateCourse(c, CourseMethod.EBane4_D3, 6);
                        }
                        else if (formattedCourseName == "bane5a")
                        {
                            CalculateCourse(c, CourseMethod.EBane5A_H5, 4);
                        }
                        else if (formattedCourseName == "bane5b")
                        {
                            CalculateCourse(c, CourseMethod.EBane5B_D4, 4);
                        }
                        else if (formattedCourseName == "bane6")
                        {
                            CalculateCourse(c, CourseMethod.EBane6_H6, 4);

                            // With an explicit list the count argument is ignored and positions
                            // score by the list: normal division [2,2,1,1] means two runners per
                            // club, and a tie for first between two runners gives each (2+2)/2 =
                            // 2.
                            CalculateCourse(c, CourseMethod.EBane6_H7, 0, _highDivisionCalculation ? new List<int> { 2, 2, 2, 1, 1, 1 } : new List<int> {2,2,1,1});                            
                        }
                        else if (formattedCourseName == "bane7")
                        {
							// Course 7 groups take one runner per club in normal division, scored
							// 2 and 1; in high division up to two per club, one of which may be
							// the C-class runner chosen by AddCompetitorsFromCCategories.
							CalculateCourse(c, CourseMethod.EBane7_H8, 2, _highDivisionCalculation ? new List<int> { 2, 2, 1, 1 } : new List<int> { 2, 1 });
							CalculateCourse(c, CourseMethod.EBane7_D8, 2, _highDivisionCalculation ? new List<int> { 2, 2, 1, 1 } : new List<int> { 2, 1 });
                        }
                        else if (formattedCourseName == "bane8")
                        {
                            CalculateCourse(c, CourseMethod.EBane8_D5, 4);
                        }
                        else if (formattedCourseName == "bane9")
                        {
                            CalculateCourse(c, CourseMethod.EBane9_D6, 4);

                            CalculateCourse(c, CourseMethod.EBane9_D7, 0, _highDivisionCalculation ? new List<int> { 2, 2, 2, 1, 1, 1 } : new List<int> { 2, 2, 1, 1 });                            
                        }
                        else if (formattedCourseName == "bane10")
                        {
                            // Every position on course 10 scores 1, so a club's points here equal
                            // its number of counted runners, ties included.
                            CalculateCourse(c, CourseMethod.EBane10_9, 0, _highDivisionCalculation ? new List<int> { 1, 1, 1, 1, 1, 1 } : new List<int> { 1, 1, 1, 1 });                            
                        }
                    }

                    // Bonus points come after the course loop and draw on all runners of both
                    // clubs, whatever course they ran.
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
		/// True when the normalized category belongs to the course-7 class set of the given method,
		/// C classes included; any other method gives false. An unknown category id throws.
		/// </summary>
		private bool IsInGroup(int categoryId, CourseMethod courseMethod)
		{
			string category = GetFormattedCategoryName(_categories[categoryId].Name);
			if (courseMethod == CourseMethod.EBane7_D8)
			{
				if (category == "d12" || category == "d14b" || category == "d20c" || category == "d21c")
				{
					return true;
				}
			}
			else if (courseMethod == CourseMethod.EBane7_H8)
			{
				if (category == "h12" || category == "h14b" || category == "h20c" || category == "h21c")
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// For course 7 in high division, finds the earliest finishing time in the combined,
		/// time-sorted field of both clubs at which a C-class runner appears, and puts all C-class
		/// runners with that time into one wrapper in single, so they share one position's points.
		/// </summary>
		private void AddCompetitorsFromCCategories(Course c, CourseMethod courseMethod, List<PersonWrapper> single)
		{
			if (courseMethod == CourseMethod.EBane7_H8 || courseMethod == CourseMethod.EBane7_D8)
			{
				if (!_highDivisionCalculation)
				{
					return;
				}

				// Both clubs are merged so the C-class runner is chosen by overall placing, not
				// per club.
				List<Person> sortedCompetitors = new List<Person>();
				if (_club1Competitors.ContainsKey(c.Id))
				{
					sortedCompetitors.AddRange(_club1Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
				}

				if (_club2Competitors.ContainsKey(c.Id))
				{
					sortedCompetitors.AddRange(_club2Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
				}

				if (!sortedCompetitors.Any())
				{
					return;
				}

				sortedCompetitors.Sort((x, y) => x.ResultTime.CompareTo(y.ResultTime));

				// pos is the competition rank of the current time group (tied runners share the
				// rank of the first), samePos the 1-based index of the runner, lastResult the
				// previous time.
				int pos = 1;
				int samePos = 1;
				int lastResult = 0;

				foreach (Person person in sortedCompetitors)
				{
					// pos is the rank of the latest time group started before this runner; once
					// that rank is above 4, no C-class runner is taken.
					if (pos > 4)
					{
						return;
					}

					bool addPerson = false;
					string category = GetFormattedCategoryName(_categories[person.CategoryId].Name);
					if ("h20c" == category || "h21c" == category || "d20c" == category || "d21c" == category)
					{
						addPerson = true;
					}

					// A runner tied with the previous one joins the existing wrapper if C-class,
					// or starts it if the earlier tied runners were not C-class.
					if (lastResult == person.ResultTime)
					{
						if (addPerson)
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
					}
					else
					{
						// A new, slower time after a wrapper exists ends the search, so only one
						// time group is ever taken.
						if (single.Count > 0)
						{
							return;
						}

						if (addPerson)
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

						// Competition ranking: after times 100, 100, 110 the third runner gets
						// rank 3.
						pos = samePos;
					}

					samePos++;
					lastResult = person.ResultTime;
				}
			}
		}

		/// <summary>
		/// Ranks one class group on one course. single collects one wrapper per position holder
		/// from both clubs (tied C-class runners share one), CalculatePoints fills pointsOut per
		/// position, and each wrapper's share is split among its persons and credited to their
		/// club.
		/// </summary>
		private void CalculateCourse(Course c, CourseMethod courseMethod, int pointsCount, IEnumerable<int> pointsList = null)
        {
            // An explicit list fixes both the values and how many positions score; pointsCount
            // from the caller is then replaced by the list length.
            if (pointsList != null)
            {
                pointsCount = pointsList.Count();
            }

			// The C-class wrapper goes in first because CombineBest checks combined for a runner
			// of its own club when it sets the course-7 count.
			List<PersonWrapper> single = new List<PersonWrapper>();
			AddCompetitorsFromCCategories(c, courseMethod, single);
			CombineBest(c, courseMethod, single, _club1Competitors);
            CombineBest(c, courseMethod, single, _club2Competitors);

            if (single.Count > 0)
            {
                // Merges both clubs' picks into one ascending order by time; equal times end up
                // adjacent, which CalculatePoints needs to detect ties.
                single.Sort((x, y) => x.ResultTime.CompareTo(y.ResultTime));

                double[] pointsOut = GetEmptyList(pointsCount);

                if (pointsList == null)
                {
                    CalculatePoints(ref pointsOut, pointsCount, single);
                }
                else
                {
                    CalculatePoints(ref pointsOut, pointsList, single);
                }

                for (int i = 0; i < single.Count; i++)
                {
                    PersonWrapper pw = single[i];
                    // A position's points are split evenly among a wrapper's persons; e.g. 5
                    // points on a wrapper holding two C-class runners give 2.5 each.
                    double points = pointsOut[i] / pw.Persons.Count();

                    foreach (Person person in pw.Persons)
                    {
                        // Clubs are matched ignoring case and surrounding spaces; a runner of
                        // neither club still took a position in the ranking but credits no one.
                        if (person.Club.Trim().ToLower() == Club1.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, points, 0);
                            AddToGroupResults(courseMethod, points, 0);
                            AddPointsToPerson(person.Id, points);
                        }
                        else if (person.Club.Trim().ToLower() == Club2.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, 0, points);
                            AddToGroupResults(courseMethod, 0, points);
                            AddPointsToPerson(person.Id, points);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to combined the fastest eligible runners of one club on course c, with the class
        /// set and count chosen by courseMethod and division; a club with no list for the course
        /// adds nothing.
        /// </summary>
        private void CombineBest(Course c, CourseMethod courseMethod, List<PersonWrapper> combined, Dictionary<int, List<Person>> clubCompetitors)
        {
            List<Person> best = new List<Person>();
            if (clubCompetitors.ContainsKey(c.Id))
            {
                List<Person> sortedCompetitors = clubCompetitors[c.Id];
                if (sortedCompetitors != null && sortedCompetitors.Count > 0)
                {
                    // The club is read from the first entry before sorting; it is compared
                    // exactly, without trimming or case folding, against runners already in
                    // combined.
                    string currentClub = "";
                    Person first = sortedCompetitors.FirstOrDefault();
                    if (first != null)
                    {
                        currentClub = first.Club;
                    }
                    // Sorts the shared list in place; ReadBest relies on this order when it takes
                    // the first matches.
                    sortedCompetitors.Sort(new TimeComparer(false));

                    switch (courseMethod)
                    {
                        case CourseMethod.EBane1_H1:
                            // High division counts 4 runners per club here instead of 3, filling
                            // all 8 positions of the scale for two clubs.
                            ReadBest(sortedCompetitors, best, new List<string> {"h20", "h21", "h35"}, _highDivisionCalculation ? 4 : 3);                            
                            break;

                        case CourseMethod.EBane2_H2:
                            ReadBest(sortedCompetitors, best, new List<string> {"h40", "h45"}, _highDivisionCalculation ? 3 : 2);                            
                            break;

                        case CourseMethod.EBane2_D1:
                            ReadBest(sortedCompetitors, best, new List<string> { "d20", "d21", "d35" }, _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane3_H3:
                            ReadBest(sortedCompetitors, best, new List<string> { "h16", "h50", "h55" }, _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane3_D2:
                            ReadBest(sortedCompetitors, best, new List<string> { "d40", "d45" }, _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane4_H4:
                            ReadBest(sortedCompetitors, best, new List<string> { "h60", "h65" }, 2);
                            break;

                        case CourseMethod.EBane4_D3:
                            ReadBest(sortedCompetitors, best, new List<string> { "d16", "d50", "d55" }, _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane5A_H5:
                            ReadBest(sortedCompetitors, best, new List<string> { "h70" }, 2);
                            break;

                        case CourseMethod.EBane5B_D4:
                            ReadBest(sortedCompetitors, best, new List<string> {"d60", "d65"}, 2);
                            break;

                        case CourseMethod.EBane6_H6:
                            ReadBest(sortedCompetitors, best, new List<string> { "h14", "h16b" }, _highDivisionCalculation ? 2 : 1);                            
                            break;

                        case CourseMethod.EBane6_H7:
                            ReadBest(sortedCompetitors, best, new List<string> { "h20b", "h21b", "h35b" }, _highDivisionCalculation ? 3 : 2);                            
                            break;

                        case CourseMethod.EBane7_H8:
							// A club that already has its C-class runner in combined gets only one
							// more slot, so it still fields at most two; outside high division one
							// slot applies whatever is in combined.
							int c_count = 2;
                            if (combined.SelectMany(pw => pw.Persons).Any(p => p.Club == currentClub))
                            {
								c_count = 1;
                            }                            
							if (!_highDivisionCalculation)
							{
								c_count = 1;
							}
							ReadBest(sortedCompetitors, best, new List<string> { "h12", "h14b", "h20c", "h21c" }, c_count);
							break;                         
                           
                        case CourseMethod.EBane7_D8:
							int c_count2 = 2;
                            if (combined.SelectMany(pw => pw.Persons).Any(p => p.Club == currentClub))
                            {
                                c_count2 = 1;
                            }
							if (!_highDivisionCalculation)
							{
								c_count2 = 1;
							}
							ReadBest(sortedCompetitors, best, new List<string> { "d12", "d14b", "d20c", "d21c" }, c_count2);
							break;

                        case CourseMethod.EBane8_D5:
                            ReadBest(sortedCompetitors, best, new List<string> {"d70"}, 2);                            
                            break;

                        case CourseMethod.EBane9_D6:
                            ReadBest(sortedCompetitors, best, new List<string> { "d14", "d16b" }, _highDivisionCalculation ? 2 : 1);                            
                            break;

                        case CourseMethod.EBane9_D7:
                            ReadBest(sortedCompetitors, best, new List<string> { "d20b", "d21b", "d35b" }, _highDivisionCalculation ? 3 : 2);                            
                            break;

                        case CourseMethod.EBane10_9:
                            ReadBest(sortedCompetitors, best, new List<string> {"d10", "d12b", "h10", "h12b", "begynder"}, _highDivisionCalculation ? 3 : 2);                            
                            break;

                        // The bonus methods add no runners here; Calculate_Additional scores them
                        // directly.
                        case CourseMethod.EBane1_H1_2:
                        case CourseMethod.EBane2_D1_2:
                        case CourseMethod.EBane3_H3_2:
                        case CourseMethod.EBane4_D3_2:
                        case CourseMethod.EBane6_H6_2:
                        case CourseMethod.EBane7_H8_2:
                        case CourseMethod.EBane7_D8_2:
                        case CourseMethod.EBane9_D6_2:
                            return;
                    }

                    // Each picked runner gets its own wrapper; ties between clubs are resolved
                    // later by CalculatePoints.
                    if (best.Count > 0)
                    {
                        combined.AddRange(best.Select(p => new PersonWrapper(p)));
                    }
                }
            }
        }

        /// <summary>
        /// Adds runners from the sorted list whose normalized category is in the set, stopping once
        /// allBest holds bestCount; C classes are skipped here, since they enter course 7 only
        /// through AddCompetitorsFromCCategories. Runners with unknown category ids are passed
        /// over.
        /// </summary>
        private void ReadBest(List<Person> sortedCompetitors, List<Person> allBest, List<string> categories, int bestCount)
        {
            foreach(Person person in sortedCompetitors)
            {
                if (_categories.ContainsKey(person.CategoryId))
                {
					string category = GetFormattedCategoryName(_categories[person.CategoryId].Name);					
					if (categories.Contains(category) && category != "h21c" && category != "h20c" && category != "d21c" && category != "d20c")
                    {
                        allBest.Add(person);
                    }
                }

                // The count test sits outside the category check, so it runs after each runner;
                // allBest starts empty on every call from CombineBest.
                if (allBest.Count >= bestCount)
                {
                    return;
                }
            }            
        }

        /// <summary>
        /// High-division bonus: pools the runners of both clubs from every course by exact youth
        /// class, then awards points to the two best ranks of each class on a fixed course and
        /// group.
        /// </summary>
        private void Calculate_Additional(Course[] courses)
        {
            List<Person> combinedD12 = new List<Person>();
            List<Person> combinedD14 = new List<Person>();
            List<Person> combinedD16 = new List<Person>();
            List<Person> combinedD20 = new List<Person>();
            List<Person> combinedH12 = new List<Person>();
            List<Person> combinedH14 = new List<Person>();
            List<Person> combinedH16 = new List<Person>();
            List<Person> combinedH20 = new List<Person>();

            // Runners are pooled from all courses, so a class is ranked as a whole whatever course
            // its runners ran.
            foreach (List<Person> persons in _club1Competitors.Values)
			{
				GetCategoryPersons(persons, ref combinedD12, ref combinedD14, ref combinedD16, ref combinedD20, ref combinedH12, ref combinedH14, ref combinedH16, ref combinedH20);
            }

			foreach (List<Person> persons in _club2Competitors.Values)
			{
				GetCategoryPersons(persons, ref combinedD12, ref combinedD14, ref combinedD16, ref combinedD20, ref combinedH12, ref combinedH14, ref combinedH16, ref combinedH20);
            }

            if (combinedD12.Count > 0)
            {
                combinedD12.Sort(new TimeComparer(false));

                // The literal goes through the same normalization as course names; if the match
                // has no such course, CalculateAndAddAdditionalPoints does nothing.
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane7"));
                CalculateAndAddAdditionalPoints(combinedD12, c, CourseMethod.EBane7_D8_2);
            }

            if (combinedD14.Count > 0)
            {
                combinedD14.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane9"));
                CalculateAndAddAdditionalPoints(combinedD14, c, CourseMethod.EBane9_D6_2);
            }

            if (combinedD16.Count > 0)
            {
                combinedD16.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane4"));
                CalculateAndAddAdditionalPoints(combinedD16, c, CourseMethod.EBane4_D3_2);
            }
            if (combinedD20.Count > 0)
            {
                combinedD20.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane2"));
                CalculateAndAddAdditionalPoints(combinedD20, c, CourseMethod.EBane2_D1_2);
            }


            if (combinedH12.Count > 0)
            {
                combinedH12.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane7"));
                CalculateAndAddAdditionalPoints(combinedH12, c, CourseMethod.EBane7_H8_2);
            }
            if (combinedH14.Count > 0)
            {
                combinedH14.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane6"));
                CalculateAndAddAdditionalPoints(combinedH14, c, CourseMethod.EBane6_H6_2);
            }
            if (combinedH16.Count > 0)
            {
                combinedH16.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane3"));
                CalculateAndAddAdditionalPoints(combinedH16, c, CourseMethod.EBane3_H3_2);
            }

            if (combinedH20.Count > 0)
            {
                combinedH20.Sort(new TimeComparer(false));

                Course c = GetCourseByName(courses, GetFormattedCourseName("bane1"));
                CalculateAndAddAdditionalPoints(combinedH20, c, CourseMethod.EBane1_H1_2);
            }
        }

        /// <summary>
        /// Returns the first course whose normalized name equals courseName, or null when none
        /// matches or the array is null or empty.
        /// </summary>
        private Course GetCourseByName(Course[] courses, string courseName)
        {
            if (courses != null && courses.Length > 0)
            {
                foreach (Course c in courses)
                {
                    if (GetFormattedCourseName(c.Name) == courseName)
                    {
                        return c;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gives rank 1 two points, or three points split among two or more tied winners, and rank
        /// 2 one point split among its ties; a shared first place leaves no rank 2 because
        /// competition ranking skips to 3.
        /// </summary>
        private void CalculateAndAddAdditionalPoints(List<Person> sortedCombinedPersons, Course c, CourseMethod courseMethod)
        {
            if (c == null)
            {
                return;
            }

            int currentResult = 0;
            int currentPos = 0;
            int countResult = 0;
            Dictionary<int, List<Person>> positions = new Dictionary<int, List<Person>>();
            for(int i = 0; i < sortedCombinedPersons.Count; i++)
            {
                Person p = sortedCombinedPersons[i];
                if (p.ResultTime != currentResult)
                {
                    // Competition rank: the new rank is the old one plus one plus the runners tied
                    // on it, e.g. times 100, 100, 110 give ranks 1, 1, 3.
                    currentPos = currentPos + 1 + countResult;
                    countResult = 0;
                    currentResult = p.ResultTime;
                }
                else
                {
                    countResult++;
                }

                // With the list in rank order, no later runner can rank better, so the loop stops
                // at the first rank past 2.
                if (currentPos > 2)
                {
                    break;
                }

                List<Person> list;
                if (positions.TryGetValue(currentPos, out list))
                {
                    list.Add(p);
                }
                else
                {
                    list = new List<Person>();
                    list.Add(p);
                    positions.Add(currentPos, list);
                }
            }

            foreach (var kvp in positions)
            {
                currentPos = kvp.Key;
                double points = 0;
                List<Person> list = kvp.Value;
                // Worked values: one winner gets 2; two tied winners get 3/2 = 1.5 each; three get
                // 1 each. A single runner at rank 2 gets 1, two tied get 0.5 each.
                if (currentPos == 1)
                {
                    double correctedCurrentPoints = 2;
                    if (list.Count() >= 2)
                    {
                        correctedCurrentPoints = 3;
                    }
                    points = correctedCurrentPoints/(list.Count);
                }
                else
                {
                    points = (1 / (double)list.Count);
                }

                foreach (Person p in list)
                {
                    // Bonus points feed the same course, person and club totals as regular points,
                    // and the group of the _2 method.
                    if (p.Club.Trim().ToLower() == Club1.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, points, 0);
                        AddToGroupResults(courseMethod, points, 0);
                        AddPointsToPerson(p.Id, points);
                    }
                    else if (p.Club.Trim().ToLower() == Club2.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, 0, points);
                        AddToGroupResults(courseMethod, 0, points);
                        AddPointsToPerson(p.Id, points); 
                    }
                }                
            }
        }

        /// <summary>
        /// Puts each runner with a known category into the list for its exact normalized class;
        /// classes such as d14b or h20c are not pooled.
        /// </summary>
        private void GetCategoryPersons(List<Person> persons, ref List<Person> d12Persons, ref List<Person> d14Persons, ref List<Person> d16Persons, ref List<Person> d20Persons, ref List<Person> h12Persons, ref List<Person> h14Persons, ref List<Person> h16Persons, ref List<Person> h20Persons)          
        {
            if (persons != null && persons.Count > 0)
            {
                foreach (Person p in persons)
                {
                    if (_categories.ContainsKey(p.CategoryId))
                    {
                        string category = GetFormattedCategoryName(_categories[p.CategoryId].Name);
                        if (category == "d12")
                        {
                            d12Persons.Add(p);
                        }
                        else if (category == "d14")
                        {
                            d14Persons.Add(p);
                        }
                        else if (category == "d16")
                        {
                            d16Persons.Add(p);
                        }
                        else if (category == "d20")
                        {
                            d20Persons.Add(p);
                        }                        
                        else if (category == "h12")
                        {
                            h12Persons.Add(p);
                        }
                        else if (category == "h14")
                        {
                            h14Persons.Add(p);
                        }
                        else if (category == "h16")
                        {
                            h16Persons.Add(p);
                        }
                        else if (category == "h20")
                        {
                            h20Persons.Add(p);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds the descending scale maxPoints, maxPoints-1 ... 1, e.g. 4 gives [4,3,2,1], and
        /// scores with it.
        /// </summary>
        public void CalculatePoints(ref double[] pointsOut, int maxPoints, IEnumerable<PersonWrapper> sortedPersons)
        {
            List<int> pointsList = new List<int>();
            for (int i = maxPoints; i > 0; i--)
            {
                pointsList.Add(i);
            }

            CalculatePoints(ref pointsOut, pointsList, sortedPersons);
        }

        /// <summary>
        /// Fills pointsOut[i] for each wrapper in time order; a group of equal times gets the
        /// average of the scale values at the positions it covers. Example with [6,5,4]: times 100,
        /// 100, 120 give 5.5, 5.5 and 4. Needs at least one wrapper, and at least as many scale
        /// values and pointsOut slots as wrappers.
        /// </summary>
        public void CalculatePoints(ref double[] pointsOut, IEnumerable<int> pointsList, IEnumerable<PersonWrapper> sortedPersons)
        {
            int sortedPersonsCount = sortedPersons.Count();
            if (sortedPersonsCount == 1)
            {
                pointsOut[0] = pointsList.ElementAt(0);
            }
            else
            {
                int startPoints = 0;
                int currentResult = sortedPersons.ElementAt(0).ResultTime;
                int currentPoints = pointsList.ElementAt(0);
                int sameResultCount = 1;
                // The loop runs one step past the last wrapper so the final tie group is written
                // out at i == sortedPersonsCount.
                for (int i = 1; i <= sortedPersonsCount; i++)
                {
                    if (i == sortedPersonsCount)
                    {
                        for (int j = startPoints; j < i; j++)
                        {
                            pointsOut[j] = (double)currentPoints / (double)sameResultCount;
                        }
                    }
                    else
                    {
                        int newResult = sortedPersons.ElementAt(i).ResultTime;
                        if (newResult == currentResult)
                        {
                            sameResultCount++;
                            // A tie adds the scale value of position i to the running sum that is
                            // later divided by the group size.
                            currentPoints = currentPoints + pointsList.ElementAt(i);
                        }
                        else
                        {
                            // A new time closes the previous group: positions startPoints to i-1
                            // get the group's average.
                            for (int j = startPoints; j < i; j++)
                            {
                                pointsOut[j] = (double)currentPoints / (double)sameResultCount;
                            }

                            currentResult = newResult;
                            sameResultCount = 1;
                            currentPoints = pointsList.ElementAt(i);
                            startPoints = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes a course name by trimming, lowercasing and removing spaces.
        /// </summary>
        public static string GetFormattedCourseName(string courseName)
        {
            return courseName.Trim().ToLower().Replace(" ", "");
        }

        /// <summary>
        /// Like the course form, but hyphens are removed too, so "D 20-C" becomes "d20c".
        /// </summary>
        public static string GetFormattedCategoryName(string catName)
        {
            return catName.Trim().ToLower().Replace(" ", "").Replace("-", "");
        }

        /// <summary>
        /// Adds points to the group named after courseMethod, creating the entry on first use.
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
                GroupResults results = new GroupResults(groupName, club1Points, club2Points);
                _groupResults.Add(groupName, results);
            }
        }

        /// <summary>
        /// Adds to the course's entry and to the match totals; a new entry stores the normalized
        /// name.
        /// </summary>
        private void AddToCoursobriRio(Course c, double club1Points, double club2Points)
        {            
            string formattedCourseName = GetFormattedCourseName(c.Name);
            if (_coursobriRio.ContainsKey(c.Id))
            {
                _coursobriRio[c.Id].AddPoints(club1Points, club2Points);
            }
            else
            {
                CoursobriRio results = new CoursobriRio(GetFormattedCourseName(c.Name), club1Points, club2Points);
                _coursobriRio.Add(c.Id, results);
            }

            // Every credit passes through here, so the match totals track the sum over all course
            // entries.
            Club1Points += club1Points;
            Club2Points += club2Points;
        }       

        private void AddPointsToPerson(int personId, double points)
        {
            if (_personPoints.ContainsKey(personId))
            {
                double personPoints = _personPoints[personId];
                personPoints = personPoints +points;
                _personPoints[personId] = personPoints;
            }
            else
            {
                _personPoints.Add(personId, points);
            }
        }

        /// <summary>
        /// Takes the text after the first underscore and up to the next one: EBane6_H6_2 gives
        /// "H6", EBane10_9 gives "9".
        /// </summary>
        private string GetGroupName(CourseMethod courseMethod)
        {
            string courseMethodString = courseMethod.ToString();
            courseMethodString = courseMethodString.Substring(courseMethodString.IndexOf("_")+1);
            int pos = courseMethodString.IndexOf("_");
            if (pos < 0)
            {
                return courseMethodString;
            }
            return courseMethodString.Substring(0, pos);
        }

        /// <summary>
        /// Looks up a course by normalized name; gives zeros when no calculation ran or the course
        /// has no entry.
        /// </summary>
        public void GetClubCoursePoints(string courseName, out double club1Points, out double club2Points)
        {
            string formattedCourseName = GetFormattedCourseName(courseName);

            club1Points = 0;
            club2Points = 0;
            if (_coursobriRio != null)
            {
                CoursobriRio result = _coursobriRio.Values.FirstOrDefault(p => p.Name.Trim().ToLower() == formattedCourseName);
                if (result != null)
                {
                    club1Points = result.Club1Points;
                    club2Points = result.Club2Points;
                }
            }
        }

        /// <summary>
        /// groupName must match exactly, e.g. "H1" or "D8"; unknown groups give zeros.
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
        /// Returns 0 for runners who scored nothing, or before any calculation.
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
        /// Sized to the number of scoring positions; slots beyond the ranked wrappers stay 0 and
        /// are not read.
        /// </summary>
        private double[] GetEmptyList(int pointsCount)
        {
            double[] pointsOut = new double[pointsCount];
            for (int i = 0; i < pointsCount; i++)
            {
                pointsOut[i] = 0;
            }

            return pointsOut;
        }

        private string GetPersonsCategory(Person p)
        {
            // An unknown category gives an empty string.
            if (_categories.ContainsKey(p.CategoryId))
            {
                return GetFormattedCategoryName(_categories[p.CategoryId].Name);
            }
            return "";
        }
    }
}
