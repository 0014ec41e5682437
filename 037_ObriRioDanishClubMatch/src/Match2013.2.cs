/*
 * Scores a two-club match by picking each club's fastest runners in set categories on each course,
 * ranking them together by result time, and paying place points, with tied places split evenly.
 * Calculate drives the work: for each course name it picks one or two scoring groups and the
 * points to pay, then calls CalculateCourse, which gathers runners through CombineBest and
 * ReadBest, fills a points array with CalculatePoints, and credits each club. Every award passes
 * through AddToCoursobriRio, AddToGroupResults and AddPointsToPerson, which keep running totals
 * per course, per group and per person, plus the two match totals. In high-division mode more
 * runners count, bane7 admits a C-category runner, and Calculate_Additional adds bonus points for
 * eight age categories. The Get methods read these totals, so they reflect only the latest
 * Calculate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.DanishClubMatch
{
    /// <summary>
    /// Each Calculate call replaces all earlier totals, so one instance can score several
    /// competitor sets in turn.
    /// </summary>
    public class Match2013
    {
        /// <summary>
        /// Member names encode the course and the scoring group; GetGroupName takes the text
        /// between the first and second underscore as the group key, so EBane1_H1 and EBane1_H1_2
        /// both land in group "H1". Renaming a member changes the key callers must pass to
        /// GetClubGroupPoints.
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
            EBane10_9
        }

        /// <summary>
        /// Per-course totals keyed by course id; each entry keeps the formatted course name that
        /// GetClubCoursePoints matches against.
        /// </summary>
        private Dictionary<int, CoursobriRio> _coursobriRio;
        /// <summary>
        /// Per-group totals keyed by the name GetGroupName derives from a CourseMethod, e.g. "D8".
        /// </summary>
        private Dictionary<string, GroupResults> _groupResults;
        private Course[] _courses;
        /// <summary>
        /// Competitors of each club keyed by course id; CombineBest sorts these lists in place.
        /// </summary>
        private Dictionary<int, List<Person>> _club1Competitors;
        private Dictionary<int, List<Person>> _club2Competitors;
        /// <summary>
        /// Categories keyed by id; runners are sorted into groups by the formatted name of their
        /// category.
        /// </summary>
        private Dictionary<int, Category> _categories;
        /// <summary>
        /// Running points per person id, summed over every pass that awards that person.
        /// </summary>
        private Dictionary<int, double> _personPoints;
        /// <summary>
        /// When true, more runners per club count, bane7 admits C-category runners, and the bonus
        /// pass in Calculate_Additional runs.
        /// </summary>
        private bool _highDivisionCalculation;

        /// <summary>
        /// Runners' Club values are matched against these names, trimmed and case-insensitively,
        /// when points are credited.
        /// </summary>
        public string Club1 { get; private set; }
        public string Club2 { get; private set; }
        /// <summary>
        /// Sum of all awards for each club, bonus points included, built up only inside
        /// AddToCoursobriRio.
        /// </summary>
        public double Club1Points { get; private set; }
        public double Club2Points { get; private set; }

        /// <summary>
        /// Leaves all fields null; the Get methods then return zeros, and Calculate with no courses
        /// only resets the totals and returns true.
        /// </summary>
        public Match2013()
        {
        }

        /// <summary>
        /// Totals dictionaries are created here and again at each Calculate call; courses and
        /// categories are kept for every later call.
        /// </summary>
        public Match2013(string club1, string club2, Course[] courses, Dictionary<int, Category> categories, bool highDivisionCalculation)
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
        /// Takes competitor maps keyed by course id. Returns false if any step throws, for example
        /// on a category id missing from _categories in IsInGroup; totals from courses scored
        /// before the failure stay in place.
        /// </summary>
        public bool Calculate(Dictionary<int, List<Person>> club1Competitors, Dictionary<int, List<Person>> club2Competitors)
        {
            try
            {
                // Resetting here lets repeated calls start from zero instead of adding to a
                // previous run.
                this.Club1Points = 0;
                this.Club2Points = 0;
                _coursobriRio = new Dictionary<int, CoursobriRio>();
                _groupResults = new Dictionary<string, GroupResults>();
                _personPoints = new Dictionary<int, double>();
                _club1Competitors = club1Competitors;
                _club2Competitors = club2Competitors;
                // With no courses nothing is scored and the method reports success with zero
                // points.
                if (_courses != null && _courses.Length > 0)
                {
                    foreach (Course c in _courses)
                    {
                        // Names are compared after trimming, lowering and removing spaces, so
                        // "Bane 5A" matches "bane5a"; a course matching none of the names below is
                        // skipped.
                        string courseName = GetFormattedCourseName(c.Name);

                        // With a fixed count, places earn that count down to 1, e.g. 8 yields 8,
                        // 7, ..., 1.
                        if (courseName == "bane1")
                            this.CalculateCourse(c, CourseMethod.EBane1_H1, 8);

                        if (courseName == "bane2")
                        {
                            this.CalculateCourse(c, CourseMethod.EBane2_H2, 6);
                            this.CalculateCourse(c, CourseMethod.EBane2_D1, 6);
                        }

                        if (courseName == "bane3")
                        {
                            this.CalculateCourse(c, CourseMethod.EBane3_H3, 6);
                            this.CalculateCourse(c, CourseMethod.EBane3_D2, 6);
                        }

                        if (courseName == "bane4")
                        {
                            this.CalculateCourse(c, CourseMethod.EBane4_H4, 4);
                            this.CalculateCourse(c, CourseMethod.EBane4_D3, 6);
                        }

                        if (courseName == "bane5a")
                            this.CalculateCourse(c, CourseMethod.EBane5A_H5, 4);

                        if (courseName == "bane5b")
                            this.CalculateCourse(c, CourseMethod.EBane5B_D4, 4);

                        if (courseName == "bane6")
                        {
                            this.CalculateCourse(c, CourseMethod.EBane6_H6, 4);
                            // Passing 0 with a list makes CalculateCourse use the list length;
                            // {2,2,1,1} pays the first two places 2 points each and the next two 1
                            // point each.
                            this.CalculateCourse(c, CourseMethod.EBane6_H7, 0,
                                _highDivisionCalculation ? new List<int>(new[] { 2, 2, 2, 1, 1, 1 }) : new List<int>(new[] { 2, 2, 1, 1 }));
                        }

                        if (courseName == "bane7")
                        {
                            // In high division the four slots cover a possible C-category wrapper
                            // plus the regular runners; otherwise the two slots take one runner
                            // per club.
                            this.CalculateCourse(c, CourseMethod.EBane7_H8, 0,
                                _highDivisionCalculation ? new List<int>(new[] { 2, 2, 1, 1 }) : new List<int>(new[] { 2, 1 }));
                            this.CalculateCourse(c, CourseMethod.EBane7_D8, 0,
                                _highDivisionCalculation ? new List<int>(new[] { 2, 2, 1, 1 }) : new List<int>(new[] { 2, 1 }));
                        }

                        if (courseName == "bane8")
                            this.CalculateCourse(c, CourseMethod.EBane8_D5, 4);

                        if (courseName == "bane9")
                        {
                            this.CalculateCourse(c, CourseMethod.EBane9_D6, 4);
                            this.CalculateCourse(c, CourseMethod.EBane9_D7, 0,
                                _highDivisionCalculation ? new List<int>(new[] { 2, 2, 2, 1, 1, 1 }) : new List<int>(new[] { 2, 2, 1, 1 }));
                        }

                        // Every placing is worth 1 point here, so averaging tied places still
                        // gives each placed runner 1.
                        if (courseName == "bane10")
                            this.CalculateCourse(c, CourseMethod.EBane10_9, 0,
                                _highDivisionCalculation ? new List<int>(new[] { 1, 1, 1, 1, 1, 1 }) : new List<int>(new[] { 1, 1, 1, 1 }));
                    }

                    // The bonus pass adds onto the same course, group and match totals built
                    // above.
                    if (_highDivisionCalculation)
                    {
                        this.Calculate_Additional(_courses);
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
        /// True when the category belongs to the bane7 group for the given method, regular and C
        /// categories alike; any other method yields false. The dictionary lookup throws for an
        /// unknown category id.
        /// </summary>
        private bool IsInGroup(int categoryId, CourseMethod courseMethod)
        {
            string formattedCatName = GetFormattedCategoryName(_categories[categoryId].Name);

            if (courseMethod == CourseMethod.EBane7_D8)
            {
                if (formattedCatName == "d12" || formattedCatName == "d14b" || formattedCatName == "d20c" || formattedCatName == "d21c")
                {
                    return true;
                }
            }
            else if (courseMethod == CourseMethod.EBane7_H8)
            {
                if (formattedCatName == "h12" || formattedCatName == "h14b" || formattedCatName == "h20c" || formattedCatName == "h21c")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills single with at most one wrapper: the best-placed C-category runner from both clubs
        /// in the bane7 group, plus any C runners tied on that time, so they share one scoring
        /// place. Runs only for the bane7 methods in high-division mode.
        /// </summary>
        private void AddCompetitorsFromCCategories(Course c, CourseMethod courseMethod, List<PersonWrapper> single)
        {
            if (courseMethod != CourseMethod.EBane7_H8 &&
                courseMethod != CourseMethod.EBane7_D8)
            {
                return;
            }

            if (!_highDivisionCalculation)
            {
                return;
            }

            List<Person> persons = new List<Person>();

            if (_club1Competitors.ContainsKey(c.Id))
            {
                // Only runners entered on course c are scanned, from both clubs.
                persons.AddRange(_club1Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
            }

            if (_club2Competitors.ContainsKey(c.Id))
            {
                persons.AddRange(_club2Competitors[c.Id].Where(p => IsInGroup(p.CategoryId, courseMethod)));
            }

            if (!persons.Any())
            {
                return;
            }

            // Both clubs are merged before sorting, so place is measured across the whole group,
            // not per club.
            persons.Sort((x, y) => { return x.ResultTime.CompareTo(y.ResultTime); });

            // currentPlace is set to a runner's position whenever a new result time starts, so the
            // scan ends once a runner placed beyond 4th has been passed.
            int currentPlace = 1;
            int position = 1;
            int prevResTime = 0;

            foreach (Person p in persons)
            {
                if (currentPlace > 4)
                {
                    break;
                }

                bool valid = false;
                string formattedCatName = GetFormattedCategoryName(_categories[p.CategoryId].Name);
                // Only C-category runners are collected; regular group members still take up
                // positions.
                if ("h20c" == formattedCatName || "h21c" == formattedCatName || "d20c" == formattedCatName || "d21c" == formattedCatName)
                    valid = true;

                // prevResTime starts at 0, so the first runner normally takes the else branch and
                // opens place 1.
                if (prevResTime == p.ResultTime)
                {
                    if (valid)
                    {
                        if (single.Count > 0)
                        {
                            single[0].AddPerson(p);
                        }
                        else
                        {
                            single.Add(new PersonWrapper(p));
                        }
                    }
                }
                else
                {
                    // A new, slower time after a C runner was found ends the scan, keeping only
                    // ties on the best C time. Times h12 100, h21c 110, h21c 110, h14b 120 give
                    // one wrapper holding both 110 runners, and the 120 runner stops the loop.
                    if (single.Count > 0)
                    {
                        break;
                    }

                    if (valid)
                    {
                        if (single.Count > 0)
                        {
                            single[0].AddPerson(p);
                        }
                        else
                        {
                            single.Add(new PersonWrapper(p));
                        }
                    }
                    currentPlace = position;
                }

                position++;
                prevResTime = p.ResultTime;
            }
        }

        /// <summary>
        /// Scores one group on course c: builds the combined field, sorts it by ResultTime, fills
        /// one points slot per placing, and credits each runner's club. The per-club caps in
        /// CombineBest keep the field within pointsCount slots, e.g. bane1 in high division takes 4
        /// per club against 8 slots, and bane7 takes at most four wrappers against 4.
        /// </summary>
        private void CalculateCourse(Course c, CourseMethod courseMethod, int pointsCount, IEnumerable<int> pointsList = null)
        {
            if (pointsList != null)
            {
                pointsCount = pointsList.Count();
            }

            List<PersonWrapper> combined = new List<PersonWrapper>();

            //If c7, handle seperately if high division calculation
            AddCompetitorsFromCCategories(c, courseMethod, combined);

            //Combine competitors
            CombineBest(c, courseMethod, combined, _club1Competitors);
            // Club1 is combined first, so for bane7 the second call sees club1's runners in
            // combined but only reacts to runners of its own club.
            CombineBest(c, courseMethod, combined, _club2Competitors);

            if (combined.Count > 0)
            {
                // Sorting by wrapper ResultTime orders both clubs' runners together before place
                // points are handed out.
                combined.Sort((x, y) => { return x.ResultTime.CompareTo(y.ResultTime); });
                double[] points = GetEmptyList(pointsCount);
                if (pointsList == null)
                {
                    CalculatePoints(ref points, pointsCount, combined);
                }
                else
                {
                    CalculatePoints(ref points, pointsList, combined);
                }

                for (int i = 0; i < combined.Count; i++)
                {
                    PersonWrapper p = combined[i];
                    // A wrapper holding tied C runners splits its slot evenly, e.g. 2 points over
                    // two runners gives 1 each.
                    double pointsForPlace = points[i] / p.Persons.Count();
                    foreach (Person person in p.Persons)
                    {
                        // A runner of neither club earns nothing, and that share of the points
                        // goes to no one.
                        if (person.Club.Trim().ToLower() == Club1.Trim().ToLower())
                        {
                            this.AddToCoursobriRio(c, pointsForPlace, 0);
                            this.AddToGroupResults(courseMethod, pointsForPlace, 0);
                            this.AddPointsToPerson(person.Id, pointsForPlace);
                        }
                        else if (person.Club.Trim().ToLower() == Club2.Trim().ToLower())
                        {
                            this.AddToCoursobriRio(c, 0, pointsForPlace);
                            this.AddToGroupResults(courseMethod, 0, pointsForPlace);
                            this.AddPointsToPerson(person.Id, pointsForPlace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends this club's best runners for the group to combined, one wrapper each, up to the
        /// per-club count set for each method.
        /// </summary>
        private void CombineBest(Course c, CourseMethod courseMethod, List<PersonWrapper> combined, Dictionary<int, List<Person>> clubCompetitors)
        {
            List<Person> allBest = new List<Person>();

            if (clubCompetitors.ContainsKey(c.Id))
            {
                var persons = clubCompetitors[c.Id];
                if (persons != null && persons.Count > 0)
                {
                    // The club is read from the first listed runner, so each list is taken as one
                    // club's runners; it matters only for the bane7 cases.
                    string currentClub = "";
                    Person firstPerson = persons.FirstOrDefault();
                    if (firstPerson != null)
                    {
                        currentClub = firstPerson.Club;
                    }
                    // The stored list itself is sorted, so ReadBest takes runners in TimeComparer
                    // order.
                    persons.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.EBane1_H1:
                            // Category names are compared in formatted form, e.g. "H-21" becomes
                            // "h21"; the last argument is the per-club cap, 4 in high division and
                            // 3 otherwise.
                            this.ReadBest(persons, allBest, new List<string> { "h20", "h21", "h35" },
                                _highDivisionCalculation ? 4 : 3);
                            break;

                        case CourseMethod.EBane2_H2:
                            this.ReadBest(persons, allBest, new List<string> { "h40", "h45" },
                                _highDivisionCalculation ? 3 : 2);
                            break;
                        case CourseMethod.EBane2_D1:
                            this.ReadBest(persons, allBest, new List<string> { "d20", "d21", "d35" },
                                _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane3_H3:
                            this.ReadBest(persons, allBest, new List<string> { "h16", "h50", "h55" },
                                _highDivisionCalculation ? 3 : 2);
                            break;
                        case CourseMethod.EBane3_D2:
                            this.ReadBest(persons, allBest, new List<string> { "d40", "d45" },
                                _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane4_H4:
                            // Fixed at 2 per club in both modes, which fills the 4 slots passed
                            // for this group.
                            this.ReadBest(persons, allBest, new List<string> { "h60", "h65" }, 2);
                            break;
                        case CourseMethod.EBane4_D3:
                            this.ReadBest(persons, allBest, new List<string> { "d16", "d50", "d55" },
                                _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane5A_H5:
                            this.ReadBest(persons, allBest, new List<string>() { "h70" }, 2);
                            break;
                        case CourseMethod.EBane5B_D4:
                            this.ReadBest(persons, allBest, new List<string>() { "d60", "d65" }, 2);
                            break;

                        case CourseMethod.EBane6_H6:
                            this.ReadBest(persons, allBest, new List<string> { "h14", "h16b" },
                                _highDivisionCalculation ? 2 : 1);
                            break;
                        case CourseMethod.EBane6_H7:
                            this.ReadBest(persons, allBest, new List<string> { "h20b", "h21b", "h35b" },
                                _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane7_H8:
                            // A club whose C-category runner already sits in combined from
                            // AddCompetitorsFromCCategories gets one regular slot instead of two;
                            // outside high division it always gets one. The club is compared
                            // exactly here, not trimmed or lowered.
                            var segCount = 2;
                            var currentCombinedPersons = combined.SelectMany((pw) => { return pw.Persons; });
                            if (currentCombinedPersons.Any((p) => { return p.Club == currentClub; }))
                            {
                                segCount = 1;
                            }

                            if (!_highDivisionCalculation)
                                segCount = 1;

                            // ReadBest drops the C categories in this list, so only h12 and h14b
                            // runners enter through here.
                            this.ReadBest(persons, allBest, new List<string>() { "h12", "h14b", "h20c", "h21c" }, segCount);
                            break;
                        case CourseMethod.EBane7_D8:

                            var segCount2 = 2;
                            var currentCombinedPersons2 = combined.SelectMany((pw) => { return pw.Persons; });
                            if (currentCombinedPersons2.Any((p) => { return p.Club == currentClub; }))
                            {
                                segCount2 = 1;
                            }
                            if (!_highDivisionCalculation)
                                segCount2 = 1;

                            this.ReadBest(persons, allBest, new List<string>() { "d12", "d14b", "d20c", "d21c" }, segCount2);
                            break;

                        case CourseMethod.EBane8_D5:
                            this.ReadBest(persons, allBest, new List<string>() { "d70" }, 2);
                            break;

                        case CourseMethod.EBane9_D6:
                            this.ReadBest(persons, allBest, new List<string> { "d14", "d16b" },
                                _highDivisionCalculation ? 2 : 1);
                            break;
                        case CourseMethod.EBane9_D7:
                            this.ReadBest(persons, allBest, new List<string> { "d20b", "d21b", "d35b" },
                                _highDivisionCalculation ? 3 : 2);
                            break;

                        case CourseMethod.EBane10_9:
                            this.ReadBest(persons, allBest, new List<string> { "d10", "d12b", "h10", "h12b", "begynder" },
                                _highDivisionCalculation ? 3 : 2);
                            break;
                    }
                    if (allBest.Count > 0)
                    {
                        combined.AddRange(allBest.Select((p) => { return new PersonWrapper(p); }));
                    }
                }
            }
        }

        /// <summary>
        /// Walks sortedCompetitors in order and keeps those whose formatted category is in
        /// categories, stopping once allBest holds bestCount. Runners with unknown category ids are
        /// passed over, and C categories are never added.
        /// </summary>
        private void ReadBest(List<Person> sortedCompetitors, List<Person> allBest, List<string> categories, int bestCount)
        {
            foreach (Person p in sortedCompetitors)
            {
                if (_categories.ContainsKey(p.CategoryId))
                {
                    Category c = _categories[p.CategoryId];

                    string formattedCatName = GetFormattedCategoryName(c.Name);
                    if (categories.Contains(formattedCatName))
                    {
                        if (formattedCatName != "h21c" && formattedCatName != "h20c" &&
                            formattedCatName != "d21c" && formattedCatName != "d20c")
                        {
                            allBest.Add(p);
                        }
                    }
                }

                // allBest is fresh for each CombineBest call, so bestCount is a per-club limit.
                if (allBest.Count >= bestCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gathers runners from every course of both clubs by exact category d12, d14, d16, d20,
        /// h12, h14, h16 or h20, ranks each category across clubs, and awards bonus points on a
        /// fixed course. The "b" and "c" variants do not match these names.
        /// </summary>
        private void Calculate_Additional(Course[] courses)
        {
            List<Person> d12Persons = new List<Person>();
            List<Person> d14Persons = new List<Person>();
            List<Person> d16Persons = new List<Person>();
            List<Person> d20Persons = new List<Person>();

            List<Person> h12Persons = new List<Person>();
            List<Person> h14Persons = new List<Person>();
            List<Person> h16Persons = new List<Person>();
            List<Person> h20Persons = new List<Person>();

            foreach (List<Person> persons in _club1Competitors.Values)
            {
                GetCategoryPersons(persons, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }

            foreach (List<Person> persons in _club2Competitors.Values)
            {
                GetCategoryPersons(persons, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }

            if (d12Persons.Count > 0)
            {
                d12Persons.Sort(new TimeComparer(false));
                // The bonus is credited to this course whatever course the runners ran; if no
                // course has this name, the category gets no bonus.
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane7"));
                // The _2 method shares its group with EBane7_D8, so bonus and regular points add
                // up under "D8".
                CalculateAndAddAdditionalPoints(d12Persons, course, CourseMethod.EBane7_D8_2);
            }

            if (d14Persons.Count > 0)
            {
                d14Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane9"));
                CalculateAndAddAdditionalPoints(d14Persons, course, CourseMethod.EBane9_D6_2);
            }

            if (d16Persons.Count > 0)
            {
                d16Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane4"));
                CalculateAndAddAdditionalPoints(d16Persons, course, CourseMethod.EBane4_D3_2);
            }

            if (d20Persons.Count > 0)
            {
                d20Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane2"));
                CalculateAndAddAdditionalPoints(d20Persons, course, CourseMethod.EBane2_D1_2);
            }

            if (h12Persons.Count > 0)
            {
                h12Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane7"));
                CalculateAndAddAdditionalPoints(h12Persons, course, CourseMethod.EBane7_H8_2);
            }

            if (h14Persons.Count > 0)
            {
                h14Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane6"));
                CalculateAndAddAdditionalPoints(h14Persons, course, CourseMethod.EBane6_H6_2);
            }

            if (h16Persons.Count > 0)
            {
                h16Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane3"));
                CalculateAndAddAdditionalPoints(h16Persons, course, CourseMethod.EBane3_H3_2);
            }

            if (h20Persons.Count > 0)
            {
                h20Persons.Sort(new TimeComparer(false));
                Course course = GetCourseByName(courses, GetFormattedCourseName("bane1"));
                CalculateAndAddAdditionalPoints(h20Persons, course, CourseMethod.EBane1_H1_2);
            }
        }

        /// <summary>
        /// Returns the first course whose formatted name equals courseName, or null when none does
        /// or courses is null or empty.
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
        /// Ranks with shared places and pays the top two: place 1 gives 2 points to a lone winner
        /// or 3 shared when two or more tie, and place 2 gives 1 point shared among its runners.
        /// Expects the list sorted fastest first.
        /// </summary>
        private void CalculateAndAddAdditionalPoints(List<Person> sortedCombinedPersons, Course c, CourseMethod courseMethod)
        {
            if (c == null)
            {
                return;
            }

            int prevResTime = 0;
            int position = 0;
            int nonTieCount = 0;

            Dictionary<int, List<Person>> tmpPersons = new Dictionary<int, List<Person>>();
            

            for (int i = 0; i < sortedCombinedPersons.Count; i++)
            {
                Person p = sortedCombinedPersons[i];
                // Place follows standard competition ranking: times 100, 110, 110, 120 give places
                // 1, 2, 2, 4, so the 120 runner stops the loop.
                if (p.ResultTime != prevResTime)
                {
                    position += (1 + nonTieCount);
                    nonTieCount = 0;
                    prevResTime = p.ResultTime;
                }
                else
                {
                    nonTieCount++;
                }

                // Only places 1 and 2 earn bonus points; times 100, 100, 120 give places 1, 1, 3,
                // so only the two tied winners score.
                if (position > 2)
                {
                    break;
                }

                List<Person> current;
                if (tmpPersons.TryGetValue(position, out current))
                {
                    current.Add(p);
                }
                else
                {
                    current = new List<Person>();
                    current.Add(p);
                    tmpPersons.Add(position, current);
                }

            }

            foreach (KeyValuePair<int, List<Person>> kvp in tmpPersons)
            {
                position = kvp.Key;
                double points = 0;
                List<Person> personsPrPlace = kvp.Value;
                // A tie for first pools the first and second prizes: two tied runners share 3
                // points, 1.5 each, and no place 2 exists then.
                if (position == 1)
                {
                    double c1 = 2;
                    if (personsPrPlace.Count >= 2)
                    {
                        c1 = 3;
                    }

                    points = c1 / personsPrPlace.Count;
                }
                else
                {
                    double c1 = 1;
                    points = c1 / personsPrPlace.Count;
                }

                foreach (Person p in personsPrPlace)
                {
                    if (p.Club.Trim().ToLower() == Club1.Trim().ToLower())
                    {
                        this.AddToCoursobriRio(c, points, 0);
                        this.AddToGroupResults(courseMethod, points, 0);
                        this.AddPointsToPerson(p.Id, points);
                    }
                    else if (p.Club.Trim().ToLower() == Club2.Trim().ToLower())
                    {
                        this.AddToCoursobriRio(c, 0, points);
                        this.AddToGroupResults(courseMethod, 0, points);
                        this.AddPointsToPerson(p.Id, points);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each runner into the list for its exact formatted category; runners in other
        /// categories or with unknown ids are skipped.
        /// </summary>
        private void GetCategoryPersons(List<Person> persons, ref List<Person> d12Persons, ref List<Person> d14Persons, ref List<Person> d16Persons,
                ref List<Person> d20Persons, ref List<Person> h12Persons, ref List<Person> h14Persons, ref List<Person> h16Persons,
                ref List<Person> h20Persons)
        {
            if (persons != null && persons.Count > 0)
            {
                foreach (Person p in persons)
                {
                    if (_categories.ContainsKey(p.CategoryId))
                    {
                        Category c = _categories[p.CategoryId];

                        string formattedCatName = GetFormattedCategoryName(c.Name);
                        if (formattedCatName == "d12")
                        {
                            d12Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "d14")
                        {
                            d14Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "d16")
                        {
                            d16Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "d20")
                        {
                            d20Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "h12")
                        {
                            h12Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "h14")
                        {
                            h14Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "h16")
                        {
                            h16Persons.Add(p);
                            continue;
                        }

                        if (formattedCatName == "h20")
                        {
                            h20Persons.Add(p);
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the amount of points each won.
        /// </summary>
        /// <param name="pointsOut">List to be filled with results</param>
        /// <param name="maxPoints">Number of points that can be awarded</param>
        /// <param name="sortedPersons">List of persons sorted by ascending ResultTime</param>
        public void CalculatePoints(ref double[] pointsOut, int maxPoints, IEnumerable<PersonWrapper> sortedPersons)
        {
            // maxPoints 4 builds the list 4, 3, 2, 1.
            List<int> pointsList = new List<int>();
            for (int i = maxPoints; i > 0; i--)
            {
                pointsList.Add(i);
            }

            CalculatePoints(ref pointsOut, pointsList, sortedPersons);
        }

        /// <summary>
        /// Calculates the amount of points each won.
        /// </summary>
        /// <param name="pointsOut">List to be filled with results</param>
        /// <param name="pointsList">List of many points each place can receive</param>
        /// <param name="sortedPersons">List of persons sorted by ascending ResultTime</param>
        public void CalculatePoints(ref double[] pointsOut, IEnumerable<int> pointsList, IEnumerable<PersonWrapper> sortedPersons)
        {
            // Runners with equal ResultTime share the sum of the points for the slots they occupy:
            // with times 100, 100, 120 and points 6, 5, 4, the first two get (6+5)/2 = 5.5 each
            // and the third gets 4. Needs at least one runner, and at least as many entries in
            // pointsList and pointsOut as runners; slots past the last runner stay 0.
            int competitorCount = sortedPersons.Count();
            if (competitorCount == 1)
            {
                // A lone runner takes the first entry, e.g. 8 on bane1.
                pointsOut[0] = pointsList.ElementAt(0);
                return;
            }

            int prevPos = 0;
            int prevT = sortedPersons.ElementAt(0).ResultTime;
            int points = pointsList.ElementAt(0);
            int sameNum = 1;

            for (int p = 1; p <= competitorCount; p++)
            {
                // The extra pass at p == competitorCount writes out the last run of equal times.
                if (p == competitorCount)
                {
                    for (int currPos = prevPos; currPos < p; currPos++)
                    {
                        pointsOut[currPos] = (double)points / (double)sameNum;
                    }
                }
                else
                {
                    int currT = sortedPersons.ElementAt(p).ResultTime;
                    if (currT == prevT)
                    {
                        sameNum++;
                        points += pointsList.ElementAt(p);
                    }
                    else
                    {
                        // A new time closes the previous run, writing its averaged points to every
                        // position in it.
                        for (int currPos = prevPos; currPos < p; currPos++)
                        {
                            pointsOut[currPos] = (double)points / (double)sameNum;
                        }
                        prevT = currT;
                        sameNum = 1;
                        points = pointsList.ElementAt(p);
                        prevPos = p;
                    }
                }
            }
        }

        /// <summary>
        /// Trims, lowers and drops spaces: " Bane 10 " becomes "bane10".
        /// </summary>
        public static string GetFormattedCourseName(string courseName)
        {
            string res = courseName.Trim().ToLower();
            res = res.Replace(" ", "");
            return res;
        }

        /// <summary>
        /// Also drops hyphens, so "H-21 C" becomes "h21c".
        /// </summary>
        public static string GetFormattedCategoryName(string catName)
        {
            string res = catName.Trim().ToLower();
            res = res.Replace(" ", "");
            res = res.Replace("-", "");
            return res;
        }

        /// <summary>
        /// Adds to the group total, creating the entry on first use.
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
        /// Adds to the course entry, created on the first award with the formatted name, and to the
        /// match totals, so every point in Club1Points or Club2Points passes through here.
        /// </summary>
        private void AddToCoursobriRio(Course c, double club1Points, double club2Points)
        {
            string courseName = GetFormattedCourseName(c.Name);
            if (_coursobriRio.ContainsKey(c.Id))
            {
                _coursobriRio[c.Id].AddPoints(club1Points, club2Points);
            }
            else
            {
                CoursobriRio results = new CoursobriRio(GetFormattedCourseName(c.Name), club1Points, club2Points);
                _coursobriRio.Add(c.Id, results);
            }

            Club1Points += club1Points;
            Club2Points += club2Points;
        }

        /// <summary>
        /// Accumulates, so a runner scoring in both a regular group and the bonus pass gets the
        /// sum.
        /// </summary>
        private void AddPointsToPerson(int personId, double points)
        {
            if (_personPoints.ContainsKey(personId))
            {
                double currentPoints = _personPoints[personId];
                currentPoints += points;
                _personPoints[personId] = currentPoints;
            }
            else
            {
                _personPoints.Add(personId, points);
            }
        }

        /// <summary>
        /// Takes the text after the first underscore and cuts at the next one: EBane10_9 gives "9",
        /// EBane1_H1_2 gives "H1".
        /// </summary>
        private string GetGroupName(CourseMethod courseMethod)
        {
            string groupName = courseMethod.ToString();
            groupName = groupName.Substring(groupName.IndexOf("_") + 1);
            int underscore = groupName.IndexOf("_");
            if (underscore < 0)
            {
                return groupName;
            }
            return groupName.Substring(0, underscore);
        }

        /// <summary>
        /// Matches courseName in formatted form against the stored names; returns zeros when the
        /// course earned no points or no totals exist yet.
        /// </summary>
        public void GetClubCoursePoints(string courseName, out double club1Points, out double club2Points)
        {
            string formattedCourseName = GetFormattedCourseName(courseName);
            club1Points = 0;
            club2Points = 0;

            if (_coursobriRio != null)
            {
                CoursobriRio c = _coursobriRio.Values.FirstOrDefault(result => result.Name.Trim().ToLower() == formattedCourseName);
                if (c != null)
                {
                    club1Points = c.Club1Points;
                    club2Points = c.Club2Points;
                }
            }
        }

        /// <summary>
        /// groupName must equal a key from GetGroupName exactly, such as "H1" or "D8", since the
        /// dictionary uses the default case-sensitive comparer; zeros when it is absent.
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
        /// Zero for a person who scored nothing or when no totals exist yet.
        /// </summary>
        public double GetPersonPoints(int personId)
        {
            if (_personPoints != null && _personPoints.ContainsKey(personId))
            {
                return _personPoints[personId];
            }

            return 0.0;
        }

        /// <summary>
        /// Initializes a list of doubles to zero's all in the range of pointsCount
        /// </summary>
        private double[] GetEmptyList(int pointsCount)
        {
            // Its length sets how many placings CalculatePoints can fill.
            double[] points = new double[pointsCount];
            for (int i = 0; i < pointsCount; i++)
            {
                points[i] = 0;
            }
            return points;
        }

        /// <summary>
        /// Formatted category name of p, or an empty string when its id is not in _categories.
        /// </summary>
        private string GetPersonsCategory(Person p)
        {
            if (_categories.ContainsKey(p.CategoryId))
            {
                return GetFormattedCategoryName(_categories[p.CategoryId].Name);
            }
            return "";
        }
    }
}
