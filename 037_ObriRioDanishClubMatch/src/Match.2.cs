/*
 * Scores a match between two clubs from per-course competitor lists. Calculate resets every total,
 * recognises each course by its normalised name and hands it to one of three scorers: shared
 * position points, one point per place, or a flat point per beginner. It then calls
 * Calculate_Additional, which adds bonus points for eight categories pooled across all courses.
 * Every award passes through AddToCoursobriRio, which keeps per-course and per-club sums, and
 * through AddPointsToPerson, which keeps each person's share. The competitor dictionaries and
 * category map live in fields, so Calculate must run before the getters return anything but zero.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.DanishClubMatch
{
    /// <summary>
    /// Holds the two club names and the results of the last Calculate call. Each call rebuilds the
    /// totals, so results do not carry over from one call to the next.
    /// </summary>
    public class Match
    {
        /// <summary>
        /// Selects the team rule for a course. Values E1 to E4b only select anyone inside
        /// CalculateCourse, and E5 to E7b only inside CalculateCourseSinglePoints, because each
        /// switch has no case for the other set.
        /// </summary>
        enum CourseMethod
        {
            E1,
            E2a,
            E2b,
            E3a,
            E3b,
            E4a,
            E4b,
            E5,
            E6,
            E7a,
            E7b
        }

        #region Data members

        private string club1;
        private string club2;
        private double club1Points;
        private double club2Points;

        /// <summary>
        /// Per course id, the points each club earned on that course. Rebuilt by every Calculate
        /// and read back by GetClubCoursePoints.
        /// </summary>
        private Dictionary<int, CoursobriRio> coursobriRio;
        /// <summary>
        /// Courses to score, stored by reference from the constructor. A null or empty array makes
        /// Calculate award nothing.
        /// </summary>
        private Course[] courses;
        /// <summary>
        /// The lists are sorted in place during scoring, so the caller's lists come back reordered.
        /// </summary>
        private Dictionary<int, List<Person>> club1Competitors; // Key = Course ID
        private Dictionary<int, List<Person>> club2Competitors; // Key = Course ID
        /// <summary>
        /// Category lookup keyed by category id. A person whose CategoryId is missing here is never
        /// selected by any scorer or bonus.
        /// </summary>
        private Dictionary<int, Category> categories;

        /// <summary>
        /// Written only by AddPointsToPerson and read by GetPersonPoints.
        /// </summary>
        private Dictionary<int, double> personPoints; // Key = Person ID, Value = Points

        #endregion

        #region Properties

        public string Club1
        {
            get { return club1; }
        }

        public string Club2
        {
            get { return club2; }
        }

        /// <summary>
        /// Sum of every amount credited to club1 by AddToCoursobriRio during the last Calculate.
        /// Club2Points below is the same for club2.
        /// </summary>
        public double Club1Points
        {
            get { return club1Points; }
        }

        public double Club2Points
        {
            get { return club2Points; }
        }

        #endregion

        /// <summary>
        /// Leaves every field null. Calculate on such an instance finds no courses, awards nothing
        /// and returns true, and before that the getters return zeros thanks to their null checks.
        /// </summary>
        public Match()
        {
        }
       
        /// <summary>
        /// Constructor for Match object.
        /// </summary>
        /// <param name="club1">Name of the first competitor club.</param>
        /// <param name="club2">Name of the second competitor club.</param>
        /// <param name="courses">Available courses.</param>
        /// <param name="categories">Available categories.</param>
        public Match(string club1, string club2, Course[] courses, Dictionary<int, Category> categories)
        {
            // Only names and lookups are stored here. Competitor lists arrive with each Calculate
            // call instead.
            this.club1 = club1;
            this.club2 = club2;
            this.coursobriRio = new Dictionary<int, CoursobriRio>();
            this.personPoints = new Dictionary<int, double>();
            this.courses = courses;
            this.categories = categories;
        }

        /// <summary>
        /// Calculate the Danish club match.
        /// </summary>
        /// <param name="club1Competitors">Course competitors for club1.</param>
        /// <param name="club2Competitors">Course competitors for club2.</param>
        /// <returns>True if successul.</returns>
        public bool Calculate(Dictionary<int, List<Person>> club1Competitors, Dictionary<int, List<Person>> club2Competitors)
        {
            // Any exception from a scorer ends the run with false. Totals gathered before the
            // failure stay in the fields, because they are reset only at the start.
            try
            {
                // Reset first so a second call does not add onto the previous match.
                this.club1Points = 0;
                this.club2Points = 0;
                this.coursobriRio = new Dictionary<int, CoursobriRio>();
                this.personPoints = new Dictionary<int, double>();

                // The scorers read these fields rather than parameters, so they must be set before
                // any course is scored.
                this.club1Competitors = club1Competitors;
                this.club2Competitors = club2Competitors;

                // With null or empty courses both totals stay 0, Calculate_Additional is skipped,
                // and the call still returns true.
                if (this.courses != null && this.courses.Length > 0)
                {
                    foreach (Course c in this.courses)
                    {
                        // Normalised so that ' Bane 2A ' and 'bane2a' reach the same branch. A
                        // course whose name matches none of these earns nothing.
                        string courseName = GetFormattedCourseName(c.Name);

                        if (courseName == "bane1")
                        {
                            // The number is the points at stake on the course. For the
                            // CalculateCourse branches it equals twice the per-club cap in the
                            // matching ReadBest method, which keeps every position inside the
                            // points array.
                            CalculateCourse(c, CourseMethod.E1, 8);
                        }
                        else if (courseName == "bane2a")
                        {
                            CalculateCourse(c, CourseMethod.E2a, 8);
                        }
                        else if (courseName == "bane2b")
                        {
                            CalculateCourse(c, CourseMethod.E2b, 6);
                        }
                        else if (courseName == "bane3a")
                        {
                            CalculateCourse(c, CourseMethod.E3a, 6);
                        }
                        else if (courseName == "bane3b")
                        {
                            CalculateCourse(c, CourseMethod.E3b, 6);
                        }
                        else if (courseName == "bane4a")
                        {
                            CalculateCourse(c, CourseMethod.E4a, 4);
                        }
                        else if (courseName == "bane4b")
                        {
                            CalculateCourse(c, CourseMethod.E4b, 4);
                        }
                        else if (courseName == "bane5")
                        {
                            // Courses 5 to 7b use rank-based points, where each place up to the
                            // count earns at most one point.
                            CalculateCourseSinglePoints(c, CourseMethod.E5, 6);
                        }
                        else if (courseName == "bane6")
                        {
                            CalculateCourseSinglePoints(c, CourseMethod.E6, 6);
                        }
                        else if (courseName == "bane7a")
                        {
                            CalculateCourseSinglePoints(c, CourseMethod.E7a, 4);
                        }
                        else if (courseName == "bane7b")
                        {
                            CalculateCourseSinglePoints(c, CourseMethod.E7b, 4);
                        }
                        else if (courseName == "bane8")
                        {
                            // The beginner course ignores times and gives one point per beginner,
                            // up to three per club.
                            CalculateCourse8Points(c);
                        }
                    }

                    // Runs after every course has been scored and reads all competitor lists, so
                    // its bonus lands on top of the course points.
                    Calculate_Additional(this.courses);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scores a position-points course. Each club's entrants are sorted and cut down to a team
        /// by the ReadBest method that courseMethod selects. The two teams are merged, sorted
        /// again, and given pointsCount minus their place, with tied times sharing the average.
        /// </summary>
        private void CalculateCourse(Course c, CourseMethod courseMethod, int pointsCount)
        {
            #region Calculate points for competitors

            List<Person> p1Competitors = null;
            List<Person> p2Competitors = null;
            List<Person> p1Best = new List<Person>();
            List<Person> p2Best = new List<Person>();
            List<Person> combined = new List<Person>();
            
            #region Select best for club1

            // A course id absent from a club's dictionary means that club has nobody on this
            // course, and only the other club can score here.
            if (this.club1Competitors.ContainsKey(c.Id))
            {
                p1Competitors = this.club1Competitors[c.Id];
                if (p1Competitors != null && p1Competitors.Count > 0)
                {
                    // The ReadBest methods take entrants in list order until their quotas fill, so
                    // this sort decides who makes the team.
                    p1Competitors.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E1:
                            ReadBest_1(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E2a:
                            ReadBest_2a(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E2b:
                            ReadBest_2b(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E3a:
                            ReadBest_3a(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E3b:
                            ReadBest_3b(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E4a:
                            ReadBest_4a(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E4b:
                            ReadBest_4b(p1Competitors, ref p1Best);
                            break;
                    }

                    if (p1Best.Count > 0)
                    {
                        combined.AddRange(p1Best);
                    }
                }
            }

            #endregion

            #region Select best for club2

            // Same selection for club2 into its own list, so each club's quotas are counted
            // separately.
            if (this.club2Competitors.ContainsKey(c.Id))
            {
                p2Competitors = this.club2Competitors[c.Id];
                if (p2Competitors != null && p2Competitors.Count > 0)
                {
                    // Sorting here also reorders the caller's list for this course id.
                    p2Competitors.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E1:
                            ReadBest_1(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E2a:
                            ReadBest_2a(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E2b:
                            ReadBest_2b(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E3a:
                            ReadBest_3a(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E3b:
                            ReadBest_3b(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E4a:
                            ReadBest_4a(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E4b:
                            ReadBest_4b(p2Competitors, ref p2Best);
                            break;
                    }

                    if (p2Best.Count > 0)
                    {
                        combined.AddRange(p2Best);
                    }
                }
            }

            #endregion

            #endregion

            #region Calculate points for combined

            if (combined.Count > 0)
            {
                // Placings follow the merged order, not each club's own order, so the combined
                // list is sorted again.
                combined.Sort(new TimeComparer(false));

                // Calculate points for each position
                double[] pointsOut = new double[pointsCount];
                for (int i = 0; i < pointsCount; i++)
                {
                    pointsOut[i] = 0.0;
                }

                // Fills pointsOut by position. Example with 8 points and times 100, 100, 120: the
                // first two share (8+7)/2 = 7.5 each, and the third gets 8-2 = 6. Combined never
                // exceeds pointsCount, because each club's team is capped at half of it.
                this.CalculatePoints(ref pointsOut, pointsCount, combined);

                // pointsOut[i] belongs to combined[i]. A person whose Club matches neither club
                // name still holds a place, so that place's points go to nobody.
                for (int i = 0; i < combined.Count; i++)
                {
                    Person p = combined[i];
                    // Club names are compared trimmed and case-insensitive. If both club names are
                    // equal, every match is credited to club1 because this branch is tested first.
                    if (p.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, pointsOut[i], 0);
                        AddPointsToPerson(p.Id, pointsOut[i]);
                    }
                    else if (p.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, 0, pointsOut[i]);
                        AddPointsToPerson(p.Id, pointsOut[i]);
                    }
                }
            }

            #endregion
        }

        #region Course single point calculation

        /// <summary>
        /// Picks one club's team for course 1 from the sorted list: at most three h21 entrants, any
        /// number of h20 or h35 entrants, and four people in all.
        /// </summary>
        private void ReadBest_1(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int h21Count = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h21")
                    {
                        if (h21Count < 3)
                        {
                            h21Count++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h20" || catName == "h35")
                    {
                        best.Add(p);
                    }
                }

                // Four per club, matching the eight points at stake. The check runs after each
                // entrant whether or not that entrant was kept.
                if (best.Count >= 4)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Example: sorted categories h40, h40, h16, h45, h50 give h40, h40, h16, h45. The scan
        /// stops at four, so h50 is left out even though its quota is unused.
        /// </summary>
        private void ReadBest_2a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            // Herre-A16 (2), Herre-A40 (2), Herre-A45 (2), Herre-A50 (2)
            int h16 = 0;
            int h40 = 0;
            int h45 = 0;
            int h50 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h16")
                    {
                        if (h16 < 2)
                        {
                            h16++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h40")
                    {
                        if (h40 < 2)
                        {
                            h40++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h45")
                    {
                        if (h45 < 2)
                        {
                            h45++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h50")
                    {
                        if (h50 < 2)
                        {
                            h50++;
                            best.Add(p);
                        }
                    }
                }

                if (best.Count >= 4)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Up to two each from d20, d21 and d35, and three in total. The third pick ends the scan,
        /// whichever category it comes from.
        /// </summary>
        private void ReadBest_2b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int d20 = 0;
            int d21 = 0;
            int d35 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "d20")
                    {
                        if (d20 < 2)
                        {
                            d20++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21")
                    {
                        if (d21 < 2)
                        {
                            d21++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d35")
                    {
                        if (d35 < 2)
                        {
                            d35++;
                            best.Add(p);
                        }
                    }
                }

                if (best.Count >= 3)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// No per-category limit here: the three fastest from h55 and h60 together, so all three
        /// may come from one category.
        /// </summary>
        private void ReadBest_3a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            //Herre-A55F (3), Herre-A60F (3)
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h55" || catName == "h60")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 3)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Up to two each from d16, d40 and d45, and three in total. d16 entrants can also earn the
        /// d16 bonus in Calculate_Additional.
        /// </summary>
        private void ReadBest_3b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            //Dame-A16F (2), Dame-A40 (2), Dame-A45 (2)
            int d16 = 0;
            int d40 = 0;
            int d45 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "d16")
                    {
                        if (d16 < 2)
                        {
                            d16++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d40")
                    {
                        if (d40 < 2)
                        {
                            d40++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d45")
                    {
                        if (d45 < 2)
                        {
                            d45++;
                            best.Add(p);
                        }
                    }
                }

                if (best.Count >= 3)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The first two h65 entrants in sorted order. Other categories neither count nor stop the
        /// scan.
        /// </summary>
        private void ReadBest_4a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            //Herre-A65 (2)
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h65")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 2)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The first two d50 entrants in sorted order, capped at two per club to match the four
        /// points at stake.
        /// </summary>
        private void ReadBest_4b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            //Dame-B50 (2)
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "d50")
                    {
                        best.Add(p);
                    }
                }

                if (best.Count >= 2)
                {
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Scores a one-point-per-place course. Teams from ReadBest_5 to ReadBest_7b are merged and
        /// ranked, with equal times sharing a rank. Rank groups up to pointCount get one point per
        /// person until too few points remain, and then that group splits what is left.
        /// </summary>
        private void CalculateCourseSinglePoints(Course c, CourseMethod courseMethod, int pointCount)
        {
            #region Calculate points for competitors

            List<Person> p1Competitors = null;
            List<Person> p2Competitors = null;
            List<Person> p1Best = new List<Person>();
            List<Person> p2Best = new List<Person>();
            List<Person> combined = new List<Person>();

            #region Select best for club1

            if (this.club1Competitors.ContainsKey(c.Id))
            {
                p1Competitors = this.club1Competitors[c.Id];
                if (p1Competitors != null && p1Competitors.Count > 0)
                {
                    // The quotas in ReadBest_5 to ReadBest_7b keep the earliest entrants of each
                    // limited category, so sorting first decides who is kept.
                    p1Competitors.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E5:
                            ReadBest_5(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E6:
                            ReadBest_6(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E7a:
                            ReadBest_7a(p1Competitors, ref p1Best);
                            break;
                        case CourseMethod.E7b:
                            ReadBest_7b(p1Competitors, ref p1Best);
                            break;
                    }

                    if (p1Best.Count > 0)
                    {
                        combined.AddRange(p1Best);
                    }
                }
            }

            #endregion

            #region Select best for club2

            if (this.club2Competitors.ContainsKey(c.Id))
            {
                p2Competitors = this.club2Competitors[c.Id];
                if (p2Competitors != null && p2Competitors.Count > 0)
                {
                    p2Competitors.Sort(new TimeComparer(false));
                    switch (courseMethod)
                    {
                        case CourseMethod.E5:
                            ReadBest_5(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E6:
                            ReadBest_6(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E7a:
                            ReadBest_7a(p2Competitors, ref p2Best);
                            break;
                        case CourseMethod.E7b:
                            ReadBest_7b(p2Competitors, ref p2Best);
                            break;
                    }

                    if (p2Best.Count > 0)
                    {
                        combined.AddRange(p2Best);
                    }
                }
            }

            #endregion

            #endregion

            #region Calculate points for combined

            if (combined.Count > 0)
            {
                combined.Sort(new TimeComparer(false));
                // Ranks use competition numbering: equal ResultTime shares a rank, and the next
                // different time skips past the tie, so times 10, 10, 12 rank 1, 1, 3.
                int currentTimeValue = 0;
                int currentPointValue = 0;
                int changedTimeCount = 0;
                Dictionary<int, List<Person>> sortedTimes = new Dictionary<int, List<Person>>();

                for (int i = 0; i < combined.Count; i++)
                {
                    Person p = combined[i];
                    // currentTimeValue starts at 0, so a first entrant whose ResultTime is 0
                    // counts as a repeat and is filed under rank 0.
                    if (p.ResultTime != currentTimeValue)
                    {
                        currentPointValue = currentPointValue + 1 + changedTimeCount;
                        changedTimeCount = 0;
                        currentTimeValue = p.ResultTime;
                    }
                    else
                    {
                        changedTimeCount++;
                    }

                    // Ranks beyond the points at stake earn nothing. The list is sorted, so the
                    // loop ends at the first such rank.
                    if (currentPointValue > pointCount)
                    {
                        break;
                    }

                    // Keyed by rank. Each list holds everyone tied on that rank.
                    List<Person> queue = null;
                    if (sortedTimes.TryGetValue(currentPointValue, out queue))
                    {
                        queue.Add(p);
                    }
                    else
                    {
                        queue = new List<Person>();
                        queue.Add(p);
                        sortedTimes.Add(currentPointValue, queue);
                    }
                }

                // Calculate points for each position
                double totalPoints = (double)pointCount;
                // Groups are read in the dictionary's enumeration order, and totalPoints tracks
                // what is still unawarded. Example with 4 points and times 10, 20, 30, 40, 40:
                // ranks 1, 2 and 3 take one point each, leaving 1, and the two at rank 4 split it
                // as 0.5 each.
                foreach (KeyValuePair<int, List<Person>> kvp in sortedTimes)
                {
                    double currentPoints = 0.0;
                    List<Person> persons = kvp.Value;

                    // A group at least as large as the remainder splits it evenly. With fewer
                    // entrants than points, some points are never awarded: three entrants on a
                    // 6-point course get one each and 3 points stay unused.
                    if (persons.Count >= totalPoints)
                    {
                        currentPoints = totalPoints / persons.Count;
                    }
                    else
                    {
                        currentPoints = 1.0;
                        totalPoints = totalPoints - persons.Count;
                    }

                    // Each person in a tied group gets the same amount. As in CalculateCourse, a
                    // person whose club matches neither name gets nothing.
                    foreach (Person p in persons)
                    {
                        if (p.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, currentPoints, 0);
                            AddPointsToPerson(p.Id, currentPoints);
                        }
                        else if (p.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                        {
                            AddToCoursobriRio(c, 0, currentPoints);
                            AddPointsToPerson(p.Id, currentPoints);
                        }
                    }
                }
            }

            #endregion
        }

        #region Course single point calculation

        /// <summary>
        /// No total cap: up to two each from h20b, h21b and h35b, plus every h14 and h16b entrant.
        /// Surplus entrants are cut off later by rank. h14 entrants can also earn the h14 bonus.
        /// </summary>
        private void ReadBest_5(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int h20b = 0;
            int h21b = 0;
            int h35b = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h20b")
                    {
                        if (h20b < 2)
                        {
                            h20b++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h21b")
                    {
                        if (h21b < 2)
                        {
                            h21b++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h35b")
                    {
                        if (h35b < 2)
                        {
                            h35b++;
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
        /// Same rule for the women's b categories: up to two each from d20b, d21b and d35b, counted
        /// by d20, d21 and d35, plus every d14 and d16b entrant.
        /// </summary>
        private void ReadBest_6(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int d20 = 0;
            int d21 = 0;
            int d35 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "d20b")
                    {
                        if (d20 < 2)
                        {
                            d20++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21b")
                    {
                        if (d21 < 2)
                        {
                            d21++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d35b")
                    {
                        if (d35 < 2)
                        {
                            d35++;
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
        /// At most one each from h20c and h21c, plus every h12 and h14b entrant, with no total cap.
        /// </summary>
        private void ReadBest_7a(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int h20c = 0;
            int h21c = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "h20c")
                    {
                        if (h20c < 1)
                        {
                            h20c++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "h21c")
                    {
                        if (h21c < 1)
                        {
                            h21c++;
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
        /// At most one each from d20c and d21c, plus every d12 and d14b entrant. d12 entrants also
        /// compete for the d12 bonus credited to this course.
        /// </summary>
        private void ReadBest_7b(List<Person> sortedCompetitors, ref List<Person> best)
        {
            int d20 = 0;
            int d21 = 0;
            foreach (Person p in sortedCompetitors)
            {
                if (this.categories.ContainsKey(p.CategoryId))
                {
                    Category cat = this.categories[p.CategoryId];
                    string catName = GetFormattedCategoryName(cat.Name);
                    if (catName == "d20c")
                    {
                        if (d20 < 1)
                        {
                            d20++;
                            best.Add(p);
                        }
                    }
                    else if (catName == "d21c")
                    {
                        if (d21 < 1)
                        {
                            d21++;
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

        #endregion

        /// <summary>
        /// Gives one point per beginner on the course, at most three per club. This list is not
        /// sorted here, so the first three beginners in list order score, and times play no part.
        /// </summary>
        private void CalculateCourse8Points(Course c)
        {
            #region Add 1 point if they are beginners.

            #region Check club1

            int count = 0;

            if (this.club1Competitors.ContainsKey(c.Id))
            {
                List<Person> p1Competitors = this.club1Competitors[c.Id];
                if (p1Competitors != null && p1Competitors.Count > 0)
                {
                    foreach (Person p in p1Competitors)
                    {
                        if (this.categories.ContainsKey(p.CategoryId))
                        {
                            Category cat = this.categories[p.CategoryId];
                            // A category counts as beginner by its formatted name or by its raw
                            // name, trimmed and lower-cased.
                            string catName = GetFormattedCategoryName(cat.Name);
                            #region Check if 'Begynder'.
                            // Begynder, Herre10 (Begynder), Dame10 (Begynder), Herre12 (Begynder), Dame12 (Begynder)
                            if (catName == "h10" || catName == "d10" || catName == "h12b" || catName == "d12b" || cat.Name.Trim().ToLower() == "begynder")
                            {
                                // The club is taken from the dictionary the entrant sits in, not
                                // from p.Club as the other scorers do.
                                AddToCoursobriRio(c, 1.0, 0.0);
                                AddPointsToPerson(p.Id, 1.0);
                                count++;
                            }
                            #endregion
                        }

                        // Only beginners raise count, so non-beginners between them do not use up
                        // places.
                        if (count >= 3)
                        {
                            break;
                        }
                    }
                }
            }

            #endregion

            #region Check club2

            // Reset so that club2 gets its own three places.
            count = 0;

            if (this.club2Competitors.ContainsKey(c.Id))
            {
                List<Person> p2Competitors = this.club2Competitors[c.Id];
                if (p2Competitors != null && p2Competitors.Count > 0)
                {
                    foreach (Person p in p2Competitors)
                    {
                        if (this.categories.ContainsKey(p.CategoryId))
                        {
                            Category cat = this.categories[p.CategoryId];
                            string catName = GetFormattedCategoryName(cat.Name);
                            #region Check if 'Begynder'.
                            // Begynder, Herre10 (Begynder), Dame10 (Begynder), Herre12 (Begynder), Dame12 (Begynder)
                            if (catName == "h10" || catName == "d10" || catName == "h12b" || catName == "d12b" || cat.Name.Trim().ToLower() == "begynder")
                            {
                                AddToCoursobriRio(c, 0.0, 1.0);
                                AddPointsToPerson(p.Id, 1.0);
                                count++;
                            }
                            #endregion
                        }

                        if (count >= 3)
                        {
                            break;
                        }
                    }
                }
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Adds bonus points in eight categories. Entrants of each category are pooled from both
        /// clubs across every course list, sorted, and scored by CalculateAndAddAdditionalPoints.
        /// Each bonus is credited to the course where that category also scores, so it comes on top
        /// of the course points.
        /// </summary>
        private void Calculate_Additional(Course[] courses)
        {
            #region Local variables

            // Sorted and combined categories
            List<Person> d12Persons = new List<Person>();
            List<Person> d14Persons = new List<Person>();
            List<Person> d16Persons = new List<Person>();
            List<Person> d20Persons = new List<Person>();
            List<Person> h12Persons = new List<Person>();
            List<Person> h14Persons = new List<Person>();
            List<Person> h16Persons = new List<Person>();
            List<Person> h20Persons = new List<Person>();

            #endregion

            #region Sort and combine categories from the two competing clubs.

            // Every list in both dictionaries is read, including lists for course ids that are not
            // in courses.
            foreach (List<Person> persons in this.club1Competitors.Values)
            {
                GetCategoryPersons(persons, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }

            foreach (List<Person> persons in this.club2Competitors.Values)
            {
                GetCategoryPersons(persons, ref d12Persons, ref d14Persons, ref d16Persons, ref d20Persons, ref h12Persons, ref h14Persons, ref h16Persons, ref h20Persons);
            }

            #endregion

            #region Order by categories

            // Empty categories are skipped, so their course gets no bonus entry.
            if (d12Persons.Count > 0)
            {
                // The pool mixes clubs and courses, so it is sorted again before ranking.
                d12Persons.Sort(new TimeComparer(false));
                // The name is passed through GetFormattedCourseName so it compares like the
                // formatted names of the courses. If no course has it, c is null and the award
                // step throws, which Calculate reports as false.
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane7b"));
                CalculateAndAddAdditionalPoints(d12Persons, c);
            }

            if (d14Persons.Count > 0)
            {
                d14Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane6"));
                CalculateAndAddAdditionalPoints(d14Persons, c);
            }

            if (d16Persons.Count > 0)
            {
                d16Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane3b"));
                CalculateAndAddAdditionalPoints(d16Persons, c);
            }
            
            if (d20Persons.Count > 0)
            {
                d20Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane2b"));
                CalculateAndAddAdditionalPoints(d20Persons, c);
            }

            if (h12Persons.Count > 0)
            {
                h12Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane7a"));
                CalculateAndAddAdditionalPoints(h12Persons, c);
            }

            if (h14Persons.Count > 0)
            {
                h14Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane5"));
                CalculateAndAddAdditionalPoints(h14Persons, c);
            }

            if (h16Persons.Count > 0)
            {
                h16Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane2a"));
                CalculateAndAddAdditionalPoints(h16Persons, c);
            }

            if (h20Persons.Count > 0)
            {
                h20Persons.Sort(new TimeComparer(false));
                Course c = GetCourseByName(courses, GetFormattedCourseName("bane1"));
                CalculateAndAddAdditionalPoints(h20Persons, c);
            }

            #endregion
        }

        /// <summary>
        /// Linear search comparing formatted names, returning the first match. It returns null for
        /// a null, empty or non-matching array. courseName must already be formatted, because only
        /// the courses' names are formatted here.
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
        /// Ranks the sorted pool like CalculateCourseSinglePoints but keeps only ranks 1 and 2.
        /// Examples: times 50, 60 give 2 and 1; times 50, 50, 60 give 1.5 each and nothing for 60;
        /// times 50, 60, 60 give 2, then 0.5 each.
        /// </summary>
        private void CalculateAndAddAdditionalPoints(List<Person> sortedCombinedPersons, Course c)
        {
            int currentTimeValue = 0;
            int currentPointValue = 0;
            int changedTimeCount = 0;
            Dictionary<int, List<Person>> sortedTimes = new Dictionary<int, List<Person>>();

            for (int i = 0; i < sortedCombinedPersons.Count; i++)
            {
                Person p = sortedCombinedPersons[i];
                // A leading ResultTime of 0 equals the initial currentTimeValue, so that entrant
                // lands under key 0, and the points step below treats it like rank 2.
                if (p.ResultTime != currentTimeValue)
                {
                    currentPointValue = currentPointValue + 1 + changedTimeCount;
                    changedTimeCount = 0;
                    currentTimeValue = p.ResultTime;
                }
                else
                {
                    changedTimeCount++;
                }

                // Once the rank passes 2 no later entrant can score, so the loop stops.
                if (currentPointValue > 2)
                {
                    break;
                }

                List<Person> queue = null;
                if (sortedTimes.TryGetValue(currentPointValue, out queue))
                {
                    queue.Add(p);
                }
                else
                {
                    queue = new List<Person>();
                    queue.Add(p);
                    sortedTimes.Add(currentPointValue, queue);
                }
            }

            // Calculate points for each position
            foreach (KeyValuePair<int, List<Person>> kvp in sortedTimes)
            {
                currentPointValue = kvp.Key;
                double currentPoints = 0.0;
                List<Person> persons = kvp.Value;

                // Keys are ranks, so this checks for the first-place group.
                if (currentPointValue == 1)
                {
                    double totalPoints = 2.0;
                    // Two or more tied for first take first and second place together, so 3 points
                    // are split: three tied get 1 each.
                    if (persons.Count >= 2)
                    {
                        totalPoints = 3.0;
                    }

                    currentPoints = totalPoints / persons.Count;
                }
                else
                {
                    // Any other kept group is rank 2, which splits a single point.
                    double totalPoints = 1.0;
                    currentPoints = totalPoints / persons.Count;
                }

                // Credited to c, the course mapped to this category, not to the course the person
                // ran.
                foreach (Person p in persons)
                {
                    if (p.Club.Trim().ToLower() == this.club1.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, currentPoints, 0);
                        AddPointsToPerson(p.Id, currentPoints);
                    }
                    else if (p.Club.Trim().ToLower() == this.club2.Trim().ToLower())
                    {
                        AddToCoursobriRio(c, 0, currentPoints);
                        AddPointsToPerson(p.Id, currentPoints);
                    }
                }
            }
        }

        /// <summary>
        /// Appends each entrant of the eight bonus categories to the matching list. Other
        /// categories, unknown CategoryIds and null or empty lists add nothing. Names compare after
        /// formatting, so 'D-12' and 'd12' match while 'd12b' does not.
        /// </summary>
        private void GetCategoryPersons(List<Person> persons,
                                        ref List<Person> d12Persons,
                                        ref List<Person> d14Persons,
                                        ref List<Person> d16Persons,
                                        ref List<Person> d20Persons,
                                        ref List<Person> h12Persons,
                                        ref List<Person> h14Persons,
                                        ref List<Person> h16Persons,
                                        ref List<Person> h20Persons)
        {
            if (persons != null && persons.Count > 0)
            {
                foreach (Person p in persons)
                {
                    if (this.categories.ContainsKey(p.CategoryId))
                    {
                        Category cat = this.categories[p.CategoryId];
                        string catName = GetFormattedCategoryName(cat.Name);
                        if (catName == "d12")
                        {
                            d12Persons.Add(p);
                        }
                        else if (catName == "d14")
                        {
                            d14Persons.Add(p);
                        }
                        else if (catName == "d16")
                        {
                            d16Persons.Add(p);
                        }
                        else if (catName == "d20")
                        {
                            d20Persons.Add(p);
                        }
                        else if (catName == "h12")
                        {
                            h12Persons.Add(p);
                        }
                        else if (catName == "h14")
                        {
                            h14Persons.Add(p);
                        }
                        else if (catName == "h16")
                        {
                            h16Persons.Add(p);
                        }
                        else if (catName == "h20")
                        {
                            h20Persons.Add(p);
                        }
                    }
                }
            }
        }

        #region Point calculation methods
        /// <summary>
        /// Calculate the point for each person based on amount of points to rewards
        /// and the result time.
        /// </summary>
        /// <param name="pointsOut">Point placing to be returned.</param>
        /// <param name="maxPoints">Maximum amount of points the persons competes for</param>
        /// <param name="sortedPersons">Persons sorted by time used.</param>
        public void CalculatePoints(ref double[] pointsOut, int maxPoints, List<Person> sortedPersons)
        {
            // A single entrant takes maxPoints. Otherwise element 0 is read, so sortedPersons must
            // not be empty, and pointsOut must have a slot for every person.
            if (sortedPersons.Count == 1)
            {
                pointsOut[0] = maxPoints;
                return;
            }

            // Tracks the current run of equal times: its start index, its time, its size and the
            // sum of its place values.
            int currentTimeStartIndex = 0;
            int currentTimeValue = sortedPersons[0].ResultTime;
            int currentSumOfPoints = maxPoints;
            int currentTimeCount = 1;

            // i runs one past the end so the first branch can write out the final run.
            for (int i = 1; i <= sortedPersons.Count; i++)
            {
                if (i == sortedPersons.Count)
                {
                    for (int j = currentTimeStartIndex; j < i; j++)
                    {
                        pointsOut[j] = (double)currentSumOfPoints / (double)currentTimeCount;
                    }
                }
                else
                {
                    Person p = sortedPersons[i];
                    if (p.ResultTime == currentTimeValue)
                    {
                        currentTimeCount++;
                        // Place i is worth maxPoints - i, and each tied entrant adds its place's
                        // value to the run's pool.
                        currentSumOfPoints = currentSumOfPoints + (maxPoints - i);
                    }
                    else
                    {
                        // Each member of the finished run gets the pool's average. Example with
                        // maxPoints 6 and times 5, 5, 5, 9: the run of three pools 6+5+4 = 15,
                        // giving 5 each, and the fourth gets 6-3 = 3.
                        for (int j = currentTimeStartIndex; j < i; j++)
                        {
                            pointsOut[j] = (double)currentSumOfPoints / (double)currentTimeCount;
                        }

                        currentTimeValue = p.ResultTime;
                        currentTimeCount = 1;
                        // The new run starts with this entrant's own place value.
                        currentSumOfPoints = maxPoints - i;
                        currentTimeStartIndex = i;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Trims, lower-cases and removes spaces, so ' Bane 2A ' becomes 'bane2a'. A null name
        /// throws on Trim.
        /// </summary>
        public static string GetFormattedCourseName(string courseName)
        {
            string s = courseName.Trim().ToLower();
            s = s.Replace(" ", "");
            return s;
        }

        /// <summary>
        /// Also removes hyphens, so 'H-21' and 'h 21' both become 'h21', while 'H21B' stays
        /// distinct as 'h21b'.
        /// </summary>
        public static string GetFormattedCategoryName(string catName)
        {
            string s = catName.Trim().ToLower();
            s = s.Replace(" ", "");
            s = s.Replace("-", "");
            return s;
        }

        /// <summary>
        /// Every course award passes through here. The per-course entry is created on the first
        /// award with the formatted course name and then updated through AddPoints. The match
        /// totals grow by the same amounts, and each caller passes 0 for the club it is not
        /// crediting.
        /// </summary>
        private void AddToCoursobriRio(Course c, double club1Points, double club2Points)
        {
            if (this.coursobriRio.ContainsKey(c.Id))
            {
                this.coursobriRio[c.Id].AddPoints(club1Points, club2Points);
            }
            else
            {
                CoursobriRio result = new CoursobriRio(GetFormattedCourseName(c.Name), club1Points, club2Points);
                this.coursobriRio.Add(c.Id, result);
            }

            this.club1Points += club1Points;
            this.club2Points += club2Points;
        }

        /// <summary>
        /// Sums points per person id across all courses and the category bonus, so one person can
        /// collect from both.
        /// </summary>
        private void AddPointsToPerson(int personId, double points)
        {
            if (this.personPoints.ContainsKey(personId))
            {
                double p = this.personPoints[personId];
                p = p + points;
                this.personPoints[personId] = p;
            }
            else
            {
                this.personPoints.Add(personId, points);
            }
        }

        #region Get methods

        /// <summary>
        /// Get the points for a specific course.
        /// </summary>
        /// <param name="courseName">Name of the course.</param>
        /// <param name="club1Points">Points for club1.</param>
        /// <param name="club2Points">Points for club2.</param>
        public void GetClubCoursePoints(string courseName, out double club1Points, out double club2Points)
        {
            // Looks up the course by its formatted name, since CoursobriRio stores names already
            // formatted. Returns zeros when the course got no points.
            string formattedCourseName = GetFormattedCourseName(courseName);

            // Defaults
            club1Points = 0.0;
            club2Points = 0.0;

            // Null only on an instance built with the parameterless constructor that has not been
            // calculated.
            if (this.coursobriRio != null)
            {
                // The scan returns at the first entry whose name matches. If two course ids share
                // a formatted name, they keep separate results and only one of them is reported.
                foreach (CoursobriRio cr in this.coursobriRio.Values)
                {
                    if (cr.Name.Trim().ToLower() == formattedCourseName)
                    {
                        club1Points = cr.Club1Points;
                        club2Points = cr.Club2Points;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Get the points share of a person.
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public double GetPersonPoints(int personId)
        {
            // Unknown ids, and an instance that has never been calculated, give 0.
            if (this.personPoints != null && this.personPoints.ContainsKey(personId))
            {
                return this.personPoints[personId];
            }

            return 0.0;
        }

        #endregion
    }
}
