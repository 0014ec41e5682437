/*
 * Scores one course at a time in Calculate, which first resets all results, then picks a scorer
 * from each course's name, and finally runs a youth ranking across every course list. The
 * placement scorer filters each club's time-sorted list through a ReadBest method, merges and
 * re-sorts both picks and converts places to points with CalculatePoints. The one-point scorer
 * ranks the merged picks with shared ranks on equal times, and the beginner scorer simply counts
 * qualifying runners. Every award passes through AddToCoursobriRio, which keeps the per-course
 * record and the club totals in step, and through AddPointsToPerson for each runner. The
 * accessors, GetClubCoursePoints and GetPersonPoints only return results after Calculate has run.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.DanishClubMatch
{
    /// <summary>
    /// Holds one match's setup and results; each Calculate call replaces all result state, so the
    /// same instance can be scored again with new competitor lists.
    /// </summary>
    public class Match
    {
        #region Inits
        /// <summary>
        /// Runners are credited to a club by comparing Person.Club with these names after Trim and
        /// ToLower, so case and surrounding spaces do not matter.
        /// </summary>
        private string club1;
        private string club2;
        /// <summary>
        /// Only AddToCoursobriRio adds to these and only Calculate resets them, so they always
        /// equal the sum of the per-course records.
        /// </summary>
        private double club1Points;
        private double club2Points;

        /// <summary>
        /// Per-course points keyed by Course.Id; an entry is created the first time a runner of
        /// either club is credited on that course.
        /// </summary>
        private Dictionary<int, CoursobriRio> coursobriRio;
        /// <summary>
        /// The courses Calculate scores; the youth ranking also searches them by normalised name to
        /// find the course it credits.
        /// </summary>
        private Course[] courses;

        /// <summary>
        /// Runners per course keyed by Course.Id, as passed to Calculate; the placement and
        /// one-point scorers sort these lists in place, so the caller's lists come back reordered.
        /// </summary>
        private Dictionary<int, List<Person>> club1Competitors;
        private Dictionary<int, List<Person>> club2Competitors;

        /// <summary>
        /// Category lookup by Person.CategoryId; a runner whose id is missing here is skipped by
        /// every selector and by the youth ranking.
        /// </summary>
        private Dictionary<int, Category> categories;
        /// <summary>
        /// Points per Person.Id, summed over all courses and the youth ranking.
        /// </summary>
        private Dictionary<int, double> personPoints;

        #endregion
        #region Public
        /// <summary>
        /// Leaves every field null or zero; Calculate then finds no courses, resets the totals and
        /// returns true, and the getters return zero.
        /// </summary>
        public Match()
        {

        }
        /// <summary>
        /// Stores the setup only; nothing is scored until Calculate receives the competitor lists.
        /// </summary>
        public Match(string club1, string club2, Course[] courses, Dictionary<int, Category> categories)
        {
            this.club1 = club1;
            this.club2 = club2;
            this.coursobriRio = new Dictionary<int, CoursobriRio>();
            this.personPoints = new Dictionary<int, double>();
            this.courses = courses;
            this.categories = categories;
        }
        /// <summary>
        /// Returns false when an exception escapes the scoring, for example a null Person.Club or
        /// club name; points credited before the exception stay in the results until the next call
        /// resets them.
        /// </summary>
        public bool Calculate(Dictionary<int, List<Person>> club1Competitors, Dictionary<int, List<Person>> club2Competitors)
        {
            try
            {
                // Resetting first keeps a second call from adding onto the previous run's totals.
                club1Points = 0;
                club2Points = 0;
                // Fresh dictionaries drop the previous run's per-course and per-runner points.
                coursobriRio = new Dictionary<int, CoursobriRio>();
                personPoints = new Dictionary<int, double>();
                // The scorers and the youth ranking read these fields, not parameters; a null
                // dictionary makes Calculate return false whenever courses is non-empty, because
                // the youth ranking enumerates both.
                this.club1Competitors = club1Competitors;
                this.club2Competitors = club2Competitors;
                // Without courses nothing is scored, not even the youth ranking, which needs a
                // course object to credit.
                if (courses != null && courses.Length > 0)
                {
                    foreach (Course c in courses)
                    {
                        // Names are trimmed, lowercased and stripped of spaces, so Bane 2A selects
                        // the bane2a branch and any other name is ignored. The number passed is
                        // the first-place score for bane1 to bane4b and the number of one-point
                        // places for bane5 to bane7b.
                        var name = GetFormattedCourseName(c.Name);
                        if (name == "bane1")
                            CalculateCourse(c, CourseMethod.E1, 8);

                        else if (name == "bane2a")
                            CalculateCourse(c, CourseMethod.E2a, 8);

                        else if (name == "bane2b")
                            CalculateCourse(c, CourseMethod.E2b, 6);

                        else if (name == "bane3a")
                            CalculateCourse(c, CourseMethod.E3a, 6);

                        else if (name == "bane3b")
                            CalculateCourse(c, CourseMethod.E3b, 6);

                        else if (name == "bane4a")
                            CalculateCourse(c, CourseMethod.E4a, 4);

                        else if (name == "bane4b")
                            CalculateCourse(c, CourseMethod.E4b, 4);

                        else if (name == "bane5")
                            CalculateCourseSinglePoints(c, CourseMethod.E5, 6);

                        else if (name == "bane6")
                            CalculateCourseSinglePoints(c, CourseMethod.E6, 6);

                        else if (name == "bane7a")
                            CalculateCourseSinglePoints(c, CourseMethod.E7a, 4);

                        else if (name == "bane7b")
                            CalculateCourseSinglePoints(c, CourseMethod.E7b, 4);

                        else if (name == "bane8")
                            CalculateCourse8Points(c);
                    }

                    // Runs after all courses, so the youth points are added onto course records
                    // that already hold the main points.
                    Calculate_Additional(courses);
                }
            }
            catch (Exception)
            {
                // The exception itself is discarded; the caller only sees false.
                return false;
            }

            return true;
        }
        #endregion
        #region AddPoints

        /// <summary>
        /// Chooses the ReadBest method a scorer applies; E1 to E4b are handled by CalculateCourse
        /// and E5 to E7b by CalculateCourseSinglePoints, and a value sent to the other scorer
        /// matches no case and picks nobody.
        /// </summary>
        private enum CourseMethod
        {
            E1, E2a, E2b, E3a, E3b, E4a, E4b, E5, E6,E7a, E7b
        }
        /// <summary>
        /// Place i of the merged, re-sorted picks earns pointsOut[i] from CalculatePoints. With the
        /// counts Calculate passes, each selector picks at most half of pointsCount per club (4 of
        /// 8, 3 of 6, 2 of 4), so the merged list always fits the points array.
        /// </summary>
        private void CalculateCourse(Course c, CourseMethod courseMethod, int pointsCount)
        {
            List<Person> club1List = null;
            List<Person> club2List = null;
            List<Person> club1Best = new List<Person>();
            List<Person> club2Best = new List<Person>();
            List<Person> combinedBest = new List<Person>();
            // A course missing from the dictionary, or with a null or empty list, adds no runners
            // for this club.
            if (this.club1Competitors.ContainsKey(c.Id))
            {
                club1List = this.club1Competitors[c.Id];
                if (club1List != null && club1List.Count > 0)
                {
                    // The ReadBest methods take runners in list order, so sorting first makes them
                    // keep the earliest runners by time in each class.
                    club1List.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E1:
                            ReadBest_1(club1List, ref club1Best);
                            break;
                        case CourseMethod.E2a:
                            ReadBest_2a(club1List, ref club1Best);
                            break;
                        case CourseMethod.E2b:
                            ReadBest_2b(club1List, ref club1Best);
                            break;
                        case CourseMethod.E3a:
                            ReadBest_3a(club1List, ref club1Best);
                            break;
                        case CourseMethod.E3b:
                            ReadBest_3b(club1List, ref club1Best);
                            break;
                        case CourseMethod.E4a:
                            ReadBest_4a(club1List, ref club1Best);
                            break;
                        case CourseMethod.E4b:
                            ReadBest_4b(club1List, ref club1Best);
                            break;
                    }

                    if (club1Best.Count > 0)
                    {
                        combinedBest.AddRange(club1Best);
                    }
                }
            }

            if (this.club2Competitors.ContainsKey(c.Id))
            {
                club2List = this.club2Competitors[c.Id];
                if (club2List != null && club2List.Count > 0)
                {
                    club2List.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E1:
                            ReadBest_1(club2List, ref club2Best);
                            break;
                        case CourseMethod.E2a:
                            ReadBest_2a(club2List, ref club2Best);
                            break;
                        case CourseMethod.E2b:
                            ReadBest_2b(club2List, ref club2Best);
                            break;
                        case CourseMethod.E3a:
                            ReadBest_3a(club2List, ref club2Best);
                            break;
                        case CourseMethod.E3b:
                            ReadBest_3b(club2List, ref club2Best);
                            break;
                        case CourseMethod.E4a:
                            ReadBest_4a(club2List, ref club2Best);
                            break;
                        case CourseMethod.E4b:
                            ReadBest_4b(club2List, ref club2Best);
                            break;
                    }

                    if (club2Best.Count > 0)
                    {
                        combinedBest.AddRange(club2Best);
                    }
                }
            }

            // Nothing is scored when neither club picked anyone; CalculatePoints needs at least
            // one runner.
            if (combinedBest.Count > 0)
            {
                // Re-sorting interleaves the two clubs' picks so that index i is the overall
                // place.
                combinedBest.Sort(new TimeComparer(false));
                // This local array shadows the coursobriRio field; AddToCoursobriRio still writes
                // to the field.
                double[] coursobriRio = new double[pointsCount];
                for (int i = 0; i < pointsCount; i++)
                {
                    coursobriRio[i] = 0.0;
                }

                // One value per place is filled in; entries beyond the last runner stay 0.
                CalculatePoints(ref coursobriRio, pointsCount, combinedBest);

                for (int i = 0; i < combinedBest.Count; i++)
                {
                    var person = combinedBest[i];
                    // A runner whose club matches neither name still holds its place, and the
                    // points of that place go to no club or person.
                    if (person.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, coursobriRio[i], 0.0);
                        AddPointsToPerson(person.Id, coursobriRio[i]);
                    }
                    else if (person.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, 0.0, coursobriRio[i]);
                        AddPointsToPerson(person.Id, coursobriRio[i]);
                    }
                }

            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 1 from the competitors sorted by time.
        /// </summary>
        private void ReadBest_1(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // The h21 class is capped at 3 while h20 and h35 have no cap, and the loop stops once
            // 4 are picked. Example: the order h21, h21, h21, h21, h35 picks the first three h21,
            // skips the fourth and adds the h35.
            int d12Count = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h21")
                    {
                        if (d12Count < 3)
                        {
                            d12Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h20" || catName == "h35")
                    {
                        best.Add(p);
                    }
                }

                // Checked after every runner, picked or not; only one runner is added per pass, so
                // the pick never exceeds 4.
                if (best.Count >= 4)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 2a from the competitors sorted by time.
        /// </summary>
        private void ReadBest_2a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // Each of h16, h40, h45 and h50 may supply at most 2 runners and 4 are picked in all,
            // so two h16 and two h40 ahead of any h45 fill the selection.
            int h16Count = 0;
            int h40Count = 0;
            int h45Count = 0;
            int h50Count = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h16")
                    {
                        if (h16Count < 2)
                        {
                            h16Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h40")
                    {
                        if (h40Count < 2)
                        {
                            h40Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h45")
                    {
                        if (h45Count < 2)
                        {
                            h45Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h50")
                    {
                        if (h50Count < 2)
                        {
                            h50Count++;
                            best.Add(p);
                        }
                    }
                }
                // Once 4 are picked, later runners are not considered, even in classes still below
                // their cap.
                if (best.Count >= 4)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 2b from the competitors sorted by time.
        /// </summary>
        private void ReadBest_2b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // At most 2 each of d20, d21 and d35 and 3 in all; a third d20 is skipped even when
            // fewer than 3 runners are picked so far.
            int d20Count = 0;
            int d21count = 0;
            int d35Count = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "d20")
                    {
                        if (d20Count < 2)
                        {
                            d20Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21")
                    {
                        if (d21count < 2)
                        {
                            d21count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d35")
                    {
                        if (d35Count < 2)
                        {
                            d35Count++;
                            best.Add(p);
                        }
                    }
                }
                if (best.Count >= 3)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 3a from the competitors sorted by time.
        /// </summary>
        private void ReadBest_3a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // Takes the first 3 runners from h55 and h60 in any mix, with no per-class cap.
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h55" || catName == "h60")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 3)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 3b from the competitors sorted by time.
        /// </summary>
        private void ReadBest_3b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // At most 2 each of d16, d40 and d45, and 3 in all.
            int d16Count = 0;
            int d40Count = 0;
            int d45Count = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "d16")
                    {
                        if (d16Count < 2)
                        {
                            d16Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d40")
                    {
                        if (d40Count < 2)
                        {
                            d40Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d45")
                    {
                        if (d45Count < 2)
                        {
                            d45Count++;
                            best.Add(p);
                        }
                    }
                }
                if (best.Count >= 3)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 4a from the competitors sorted by time.
        /// </summary>
        private void ReadBest_4a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // Only h65 counts; the first 2 found are picked.
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h65")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 2)
                    break;
            }
        }
        /// <summary>
        /// Gets the "best" competitors on course 4b from the competitors sorted by time.
        /// </summary>
        private void ReadBest_4b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // Only d50 counts; the first 2 found are picked.
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "d50")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 2)
                    break;
            }
        }

        /// <summary>
        /// Each runner ranked within pointCount earns one point, and a group tied across the cutoff
        /// shares what is left. The picks of both clubs are merged and sorted first, so the ranks
        /// are overall ranks.
        /// </summary>
        private void CalculateCourseSinglePoints(Course c, CourseMethod courseMethod, int pointCount)
        {
            List<Person> club1List = null;
            List<Person> club2List = null;
            List<Person> club1Best = new List<Person>();
            List<Person> club2Best = new List<Person>();
            List<Person> combinedBest = new List<Person>();
            if (this.club1Competitors.ContainsKey(c.Id))
            {
                club1List = this.club1Competitors[c.Id];
                if (club1List != null && club1List.Count > 0)
                {
                    club1List.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E5:
                            ReadBest_5(club1List, ref club1Best);
                            break;
                        case CourseMethod.E6:
                            ReadBest_6(club1List, ref club1Best);
                            break;
                        case CourseMethod.E7a:
                            ReadBest_7a(club1List, ref club1Best);
                            break;
                        case CourseMethod.E7b:
                            ReadBest_7b(club1List, ref club1Best);
                            break;
                        
                    }

                    if (club1Best.Count > 0)
                    {
                        combinedBest.AddRange(club1Best);
                    }
                }
            }

            if (this.club2Competitors.ContainsKey(c.Id))
            {
                club2List = this.club2Competitors[c.Id];
                if (club2List != null && club2List.Count > 0)
                {
                    club2List.Sort(new TimeComparer(false));
                   switch (courseMethod)
                    {
                        case CourseMethod.E5:
                            ReadBest_5(club2List, ref club2Best);
                            break;
                        case CourseMethod.E6:
                            ReadBest_6(club2List, ref club2Best);
                            break;
                        case CourseMethod.E7a:
                            ReadBest_7a(club2List, ref club2Best);
                            break;
                        case CourseMethod.E7b:
                            ReadBest_7b(club2List, ref club2Best);
                            break;

                    }

                    if (club2Best.Count > 0)
                    {
                        combinedBest.AddRange(club2Best);
                    }
                }
            }

            // Skips scoring when neither club picked anyone.
            if (combinedBest.Count > 0)
            {
                combinedBest.Sort(new TimeComparer(false));
                // lastResult starts at 0, so the first runner with a non-zero time opens rank 1;
                // sameCount counts runners tied on the current rank, so the next distinct time
                // skips past them.
                int lastResult = 0;
                int currentPoints = 0;
                int sameCount = 0;
                Dictionary<int, List<Person>> pointToPerson = new Dictionary<int, List<Person>>();
                for (int i = 0; i < combinedBest.Count; i++)
                {
                    var person = combinedBest[i];
                    // Example: times 100, 100, 110 give ranks 1, 1, 3, because the rank after a
                    // tie of two is 1 + 1 + 1.
                    if (person.ResultTime != lastResult)
                    {
                        currentPoints = currentPoints + 1 + sameCount;
                        sameCount = 0;
                        lastResult = person.ResultTime;
                    }
                    else
                    {
                        sameCount++;
                    }
                    // The list is sorted, so every runner after the first one ranked beyond
                    // pointCount would rank at least as far back.
                    if (currentPoints > pointCount)
                    {
                        break;
                    }

                    List<Person> persons;
                    if (pointToPerson.TryGetValue(currentPoints, out persons))
                    {
                        persons.Add(person);
                    }
                    else
                    {
                        persons = new List<Person>();
                        persons.Add(person);
                        pointToPerson.Add(currentPoints, persons);
                    }
                }

                // points is the budget of one-point awards still open. A group smaller than the
                // budget gives each member 1 and reduces the budget, and a group at least as large
                // splits the rest. Example with pointCount 4 and ranks 1, 2, 3, 4, 4: the first
                // three get 1 each, leaving 1, and the two tied fourths get 0.5 each.
                double points = pointCount;
                foreach (var entry in pointToPerson)
                {
                    double eachPoints = 0;
                    var persons = entry.Value;
                    if (persons.Count >= points)
                    {
                        eachPoints = points / persons.Count;
                    }
                    else
                    {
                        eachPoints = 1;
                        points -= persons.Count;
                    }

                    foreach (var person in persons)
                    {
                        if (person.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, eachPoints, 0.0);
                            AddPointsToPerson(person.Id, eachPoints);
                        }
                        else if (person.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, 0.0, eachPoints);
                            AddPointsToPerson(person.Id, eachPoints);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Up to 2 each of h20b, h21b and h35b and every h14 and h16b runner are picked, with no
        /// overall limit; the one-point ranking then decides how many of them score.
        /// </summary>
        private void ReadBest_5(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h20b")
                    {
                        if (count1 < 2)
                        {
                            count1++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h21b")
                    {
                        if (count2 < 2)
                        {
                            count2++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h35b")
                    {
                        if (count3 < 2)
                        {
                            count3++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h14" || catName == "h16b")
                    {
                        best.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// Up to 2 each of d20b, d21b and d35b and every d14 and d16b runner are picked, with no
        /// overall limit.
        /// </summary>
        private void ReadBest_6(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "d20b")
                    {
                        if (count1 < 2)
                        {
                            count1++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21b")
                    {
                        if (count2 < 2)
                        {
                            count2++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d35b")
                    {
                        if (count3 < 2)
                        {
                            count3++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d14" || catName == "d16b")
                    {
                        best.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first h20c and the first h21c are picked, plus every h12 and h14b runner.
        /// </summary>
        private void ReadBest_7a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int count1 = 0;
            int count2 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "h20c")
                    {
                        if (count1 < 1)
                        {
                            count1++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h21c")
                    {
                        if (count2 < 1)
                        {
                            count2++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h12" || catName == "h14b")
                    {
                        best.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first d20c and the first d21c are picked, plus every d12 and d14b runner.
        /// </summary>
        private void ReadBest_7b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int count1 = 0;
            int count2 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    string catName = GetFormattedCategoryName(this.categories[p.CategoryId].Name);
                    if (catName == "d20c")
                    {
                        if (count1 < 1)
                        {
                            count1++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21c")
                    {
                        if (count2 < 1)
                        {
                            count2++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d12" || catName == "d14b")
                    {
                        best.Add(p);
                    }
                }
            }
        }


        /// <summary>
        /// Each runner in h10, d10, h12b, d12b or a category named begynder earns 1 point, at most
        /// 3 per club. The lists are read in their given order, not sorted by time, so when a club
        /// has more than 3, the caller's order decides which 3 score.
        /// </summary>
        private void CalculateCourse8Points(Course c)
        {
            int points = 0;
            if (this.club1Competitors.ContainsKey(c.Id))
            {
                List<Person> club1List = this.club1Competitors[c.Id];
                if (club1List != null && club1List.Count > 0)
                {
                    foreach (Person p in club1List)
                    {
                        if (this.categories.ContainsKey(p.CategoryId))
                        {
                            Category cat = this.categories[p.CategoryId];
                            string catName = GetFormattedCategoryName(cat.Name);
                            // begynder is tested on the name only trimmed and lowercased, without
                            // the space and hyphen removal applied to the class names.
                            if (catName == "h10" || catName == "d10" || catName == "h12b" || catName == "d12b" ||  cat.Name.Trim().ToLower() == "begynder")
                            {
                                AddToCoursobriRio(c, 1.0, 0.0);
                                AddPointsToPerson(p.Id, 1.0);
                                points++;
                            }
                        }
                        // Counted after each runner, so the cap of 3 holds for club 1.
                        if (points >= 3)
                            break;
                    }
                }
            }

            // The counter restarts so that club 2 gets its own cap of 3.
            points = 0;
            if (this.club2Competitors.ContainsKey(c.Id))
            {
                List<Person> club2List = this.club2Competitors[c.Id];
                if (club2List != null && club2List.Count > 0)
                {
                    foreach (Person p in club2List)
                    {
                        if (this.categories.ContainsKey(p.CategoryId))
                        {
                            Category cat = this.categories[p.CategoryId];
                            string catName = GetFormattedCategoryName(cat.Name);
                            if (catName == "h10" || catName == "d10" || catName == "h12b" || catName == "d12b" || cat.Name.Trim().ToLower() == "begynder")
                            {
                                AddToCoursobriRio(c, 0.0, 1.0);
                                AddPointsToPerson(p.Id, 1.0);
                                points++;
                            }
                        }
                        // Club 2 is handled last, so return ends the method just as break would.
                        if (points >= 3)
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// The D12, D14, D16, D20, H12, H14, H16 and H20 competitors of both clubs are also ranked per category on an additional course.
        /// The best gets 2 points and the next 1 point; competitors sharing the first place split 3 points.
        /// </summary>
        private void Calculate_Additional(Course[] courses)
        {
            // One bucket per youth class, filled from both clubs and from every course list,
            // because the ranking is per class across the whole match.
            List<Person> d12Persons = new List<Person>();
            List<Person> d14Persons = new List<Person>();
            List<Person> d16Persons = new List<Person>();
            List<Person> d20Persons = new List<Person>();

            List<Person> h12Persons = new List<Person>();
            List<Person> h14Persons = new List<Person>();
            List<Person> h16Persons = new List<Person>();
            List<Person> h20Persons = new List<Person>();


            // Collects from every course list of club 1, then from every course list of club 2.
            var enumerator1 = this.club1Competitors.Values.GetEnumerator();
            while(enumerator1.MoveNext())
            {
                var list = enumerator1.Current;

                GetCategoryPersons(list, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons,
                    ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }
            var enumerator2 = this.club2Competitors.Values.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                var list = enumerator2.Current;

                GetCategoryPersons(list, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons,
                    ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }

            // Each class is sorted and ranked on its own and credited to a fixed course: d12 to
            // bane7b, d14 to bane6, d16 to bane3b, d20 to bane2b, h12 to bane7a, h14 to bane5, h16
            // to bane2a, h20 to bane1. These classes are also picked on their main courses, so
            // their runners can score both there and here.
            if (d12Persons.Count > 0)
            {
                d12Persons.Sort(new TimeComparer(false));
                // If no course has this normalised name, course is null and crediting a runner of
                // either club throws, so Calculate returns false.
                var course = GetCourseByName(courses, GetFormattedCourseName("bane7b"));
                CalculateAndAddAdditionalPoints(d12Persons, course);
            }
            if (d14Persons.Count > 0)
            {
                d14Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane6"));
                CalculateAndAddAdditionalPoints(d14Persons, course);
            }
            if (d16Persons.Count > 0)
            {
                d16Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane3b"));
                CalculateAndAddAdditionalPoints(d16Persons, course);
            }
            if (d20Persons.Count > 0)
            {
                d20Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane2b"));
                CalculateAndAddAdditionalPoints(d20Persons, course);
            }

            if (h12Persons.Count > 0)
            {
                h12Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane7a"));
                CalculateAndAddAdditionalPoints(h12Persons, course);
            }
            if (h14Persons.Count > 0)
            {
                h14Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane5"));
                CalculateAndAddAdditionalPoints(h14Persons, course);
            }
            if (h16Persons.Count > 0)
            {
                h16Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane2a"));
                CalculateAndAddAdditionalPoints(h16Persons, course);
            }
            if (h20Persons.Count > 0)
            {
                h20Persons.Sort(new TimeComparer(false));
                var course = GetCourseByName(courses, GetFormattedCourseName("bane1"));
                CalculateAndAddAdditionalPoints(h20Persons, course);
            }

            
        }

        /// <summary>
        /// courseName must already be normalised; the first course whose normalised name equals it
        /// is returned, and null when none matches or courses is null or empty.
        /// </summary>
        private Course GetCourseByName(Course[] courses, string courseName)
        {
            if (courses != null && courses.Length > 0)
            {
                foreach (var c in courses)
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
        /// Ranks like the one-point scorer, but only ranks 1 and 2 score. Examples: times 100, 100,
        /// 110 give the two winners 1.5 each and nobody else, since the next rank is 3; times 100,
        /// 110, 110 give the winner 2 and 0.5 to each runner on rank 2.
        /// </summary>
        private void CalculateAndAddAdditionalPoints(List<Person> sortedCombinedPersons, Course c)
        {
            int lastResult = 0;
            int currentPoints = 0;
            int sameCount = 0;
            Dictionary<int, List<Person>> pointToPerson = new Dictionary<int, List<Person>>();
            for (int i = 0; i < sortedCombinedPersons.Count; i++)
            {
                var person = sortedCombinedPersons[i];
                if (person.ResultTime != lastResult)
                {
                    currentPoints = currentPoints + 1 + sameCount;
                    sameCount = 0;
                    lastResult = person.ResultTime;
                }
                else
                {
                    sameCount++;
                }
                // Ranks past 2 score nothing, and the sorted order means no later runner ranks
                // better, so the loop stops here.
                if (currentPoints > 2)
                {
                    break;
                }

                List<Person> persons;
                if (pointToPerson.TryGetValue(currentPoints, out persons))
                {
                    persons.Add(person);
                }
                else
                {
                    persons = new List<Person>();
                    persons.Add(person);
                    pointToPerson.Add(currentPoints, persons);
                }
            }

            // Each group's share depends only on its rank key and size, so the order in which
            // groups are visited does not change the result.
            foreach(var entry in pointToPerson)
            {
                currentPoints = entry.Key;
                double eachPoints = 0;
                var persons = entry.Value;
                // A lone winner gets 2, and a tie on rank 1 claims both top places, 2 + 1 = 3
                // points, split evenly.
                if (currentPoints == 1)
                {
                    double startPoints = 2;
                    if (persons.Count >= 2)
                    {
                        startPoints = 3;
                    }

                    eachPoints = startPoints / persons.Count;
                }
                else
                {
                    // Rank 2 exists only when rank 1 is a single runner, so at most 1 point is
                    // split here and a class never hands out more than 3.
                    eachPoints = 1.0 / persons.Count;
                }

                foreach(var person in persons)
                {
                    if (person.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, eachPoints, 0.0);
                        AddPointsToPerson(person.Id, eachPoints);
                    }
                    else if (person.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, 0.0, eachPoints);
                        AddPointsToPerson(person.Id, eachPoints);
                    }
                }
            }
        }
        /// <summary>
        /// Sorts runners into the eight youth buckets by formatted category name; other classes,
        /// unknown category ids and null or empty lists add nothing. The buckets passed by ref are
        /// appended to, not replaced.
        /// </summary>
        private void GetCategoryPersons(List<Person> persons, ref List<Person> d12Persons, 
            ref List<Person> d14Persons, ref List<Person> d16Persons, ref List<Person> d20Persons, ref List<Person> h12Persons, 
            ref List<Person> h14Persons, ref List<Person> h16Persons, ref List<Person> h20Persons)
        {
            if(persons != null && persons.Count > 0)
            {
                foreach(var person in persons)
                {
                    if (this.categories.ContainsKey(person.CategoryId))
                    {
                        var catName = GetFormattedCategoryName(categories[person.CategoryId].Name);
                        if (catName == "d12")
                        {
                            d12Persons.Add(person);
                        }
                        else if (catName == "d14")
                        {
                            d14Persons.Add(person);
                        }
                        else if (catName == "d16")
                        {
                            d16Persons.Add(person);
                        }
                        else if (catName == "d20")
                        {
                            d20Persons.Add(person);
                        }
                        else if (catName == "h12")
                        {
                            h12Persons.Add(person);
                        }
                        else if (catName == "h14")
                        {
                            h14Persons.Add(person);
                        }
                        else if (catName == "h16")
                        {
                            h16Persons.Add(person);
                        }
                        else if (catName == "h20")
                        {
                            h20Persons.Add(person);
                        }
                    }
                }
            }
        }
        #endregion
        #region Placement->Point
        /// <summary>
        /// Index i scores maxPoints - i, and runners on equal times share the sum of the places
        /// they cover. Example with maxPoints 8 and times 100, 100, 120: the tie covers 8 + 7 = 15,
        /// so indexes 0 and 1 get 7.5 each and index 2 gets 6. sortedPersons must be non-empty and
        /// pointsOut at least as long as it.
        /// </summary>
        public void CalculatePoints(ref double[] pointsOut, int maxPoints, List<Person> sortedPersons)
        {
            //A single person
            if (sortedPersons.Count == 1)
            {
                pointsOut[0] = maxPoints;
                return;
            }


            // lastCalculatedIndex marks the start of the open tie group, points holds its summed
            // place scores and count its size.
            int lastCalculatedIndex = 0;
            int lastResult = sortedPersons[0].ResultTime;
            int points = maxPoints;
            int count = 1;
            // Letting i reach Count adds one pass past the last runner, which flushes the final
            // group.
            for(int i = 1; i <= sortedPersons.Count; i++)
            {
                if (i == sortedPersons.Count)
                {
                    // Last person
                    for (int j = lastCalculatedIndex; j < i; j++)
                    {
                        // The open group, a tie or the last runner alone, gets its average.
                        pointsOut[j] = ((double)points) / ((double)count);
                    }
                }
                else
                {

                    int nextResult = sortedPersons[i].ResultTime;
                    if (nextResult == lastResult)
                    {
                        //Same Time
                        count++;
                        points += maxPoints - i;    // Index + 1 is normal place ex. 3, -1 -> Points is 2 to next player
                    }
                    else
                    {
                        // Time different
                        //Fill out in pointsArray previous
                        for (int j = lastCalculatedIndex; j < i; j++)
                        {
                            // A new time closes the group, and each of its members gets the
                            // group's average.
                            pointsOut[j] = ((double)points) / ((double)count);
                        }

                        //Set time to new time
                        lastResult = nextResult;
                        //ReSet values
                        count = 1;
                        // The new group starts with the score of place i, e.g. 6 for index 2 when
                        // maxPoints is 8.
                        points = maxPoints - i;
                        lastCalculatedIndex = i;
                    }
                }

            }
        }
        #endregion
        #region Statics
        /// <summary>
        /// Trims, lowercases and removes spaces, e.g. Bane 2A becomes bane2a; a null name throws.
        /// </summary>
        public static string GetFormattedCourseName(string courseName)
        {
            return courseName.Trim().ToLower().Replace(" ", "");
        }
        /// <summary>
        /// Also removes hyphens, e.g. H-21 B becomes h21b, so differently written class names match
        /// the literals the selectors test.
        /// </summary>
        public static string GetFormattedCategoryName(string catName)
        {
            return catName.Trim().ToLower().Replace(" ", "").Replace("-","");
        }
        #endregion
        #region Accessors

        /// <summary>
        /// Read-only views of the club names and of the totals from the last Calculate.
        /// </summary>
        public string Club1 { get => club1; }
        public string Club2 { get => club2; }
        public double Club1Points { get => club1Points; }
        public double Club2Points { get => club2Points; }

        /// <summary>
        /// Creates or updates the course record keyed by Course.Id and named by the normalised
        /// course name, and adds the same values to the club totals.
        /// </summary>
        private void AddToCoursobriRio(Course c, double club1Points, double club2Points)
        {
            if (coursobriRio.ContainsKey(c.Id))
            {
                CoursobriRio coursobriRio = this.coursobriRio[c.Id];
                coursobriRio.AddPoints(club1Points, club2Points);
            }
            else
            {
                CoursobriRio newResults =  new CoursobriRio(GetFormattedCourseName(c.Name), club1Points, club2Points);
                this.coursobriRio.Add(c.Id, newResults);
            }

            this.club1Points += club1Points;
            this.club2Points += club2Points;
        }
        /// <summary>
        /// Adds onto the runner's existing total, so a runner scoring on a course and in the youth
        /// ranking ends with the sum.
        /// </summary>
        private void AddPointsToPerson(int personId, double points)
        {
            if(this.personPoints.ContainsKey(personId))
            {
                var p = this.personPoints[personId];
                p += points;
                this.personPoints[personId] = p;
            }
            else
            {
                this.personPoints.Add(personId, points);
            }
        }
        /// <summary>
        /// Both outputs stay 0 when the course was never credited or Calculate has not run; if
        /// several records match, the first found is used.
        /// </summary>
        public void GetClubCoursePoints(string courseName, out double club1Points, out double club2Points)
        {
            string name = GetFormattedCourseName(courseName);
            club1Points = 0;
            club2Points = 0;
            if (this.coursobriRio != null)
            {
                foreach (CoursobriRio c in coursobriRio.Values)
                {
                    // Stored names are already normalised, so only the lookup name needs
                    // formatting.
                    if (c.Name.Trim().ToLower() == name)
                    {
                        club1Points = c.Club1Points;
                        club2Points = c.Club2Points;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns 0 for runners who never scored, and for every runner before Calculate has run.
        /// </summary>
        public double GetPersonPoints(int personId)
        {
            if(this.personPoints != null && this.personPoints.ContainsKey(personId))
            {
                return this.personPoints[personId];
            }

            return 0.0;
        }     
        #endregion
    }

}
