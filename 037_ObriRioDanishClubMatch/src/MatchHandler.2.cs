/*
 * Pairs every club that has at least one competitor in a club-match category against every other
 * such club, builds one match object per pair, and scores the pairs from the current competition
 * day's results. Either constructor loads courses and categories, from a local snapshot or from
 * the database. ReadMatches builds the pairings once, caches them in _matches, and then calls
 * CalculatePoints on every call. CalculatePoints queries each club's accepted runners, groups them
 * by course and hands both groups to the match. The cache is cleared only when UpdateLocalDatabase
 * sees a snapshot with a different Created value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DanishClubMatch
{
    public class MatchHandler
    {
        /// <summary>
        /// Keys run from 1 upwards in the order pairs are built, so 4 qualifying clubs give keys 1
        /// to 6. The field stays null until ReadMatches finds at least two qualifying clubs.
        /// </summary>
        System.Collections.Generic.Dictionary<int, Match2013> _matches; 
        LocalCompetitionData _localDb;
        Course[] _courses;
        Dictionary<int, Category> _categories;
        /// <summary>
        /// Only ever raised, and only for clubs that qualify for a match, so it keeps the maximum
        /// seen across rebuilds.
        /// </summary>
        int _longestClubNameLength;

        /// <summary>
        /// Reports 0 before any pairings exist instead of touching the null dictionary.
        /// </summary>
        public int MatchCount
        {
            get
            {
                if (_matches == null)
                {
                    return 0;
                }

                return _matches.Count;
            }
        }

        /// <summary>
        /// _localDb must be assigned before ReadCourses(null), because that call reads its courses
        /// from the snapshot.
        /// </summary>
        public MatchHandler(LocalCompetitionData localDb)
        {
            _localDb = localDb;
            _categories = _localDb.categories;
            ReadCourses(null);
        }


        /// <summary>
        /// If the current day has no categories, _categories stays null, and ReadMatches then
        /// returns "NULL data" without building anything.
        /// </summary>
        public MatchHandler(CompetitionDatabase db)
        {
            ReadCourses(db);

            Category[] cats = db.GetCategoriesOfCurrentDay();

            if (cats != null && cats.Length > 0)
            {
                _categories = new Dictionary<int, Category>();
                foreach (Category cat in cats)
                {
                    _categories.Add(cat.Id, cat);
                }
            }
        }


        /// <summary>
        /// Setting _matches to null makes the next ReadMatches rebuild the pairings against the new
        /// categories and courses.
        /// </summary>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (LocalDatabaseUpdateNeeded(localDb))
            {
                _matches = null;
                _localDb = localDb;
                _categories = _localDb.categories;

                ReadCourses(null); // Update _courses array
            }
        }


        /// <summary>
        /// A change is detected only through the Created value; other differences between snapshots
        /// are not compared.
        /// </summary>
        bool LocalDatabaseUpdateNeeded(LocalCompetitionData localDb)
        {
            if (_localDb.Created != localDb.Created)
            {
                return true;
            }
            

            return false;
        }


        /// <summary>
        /// With a null db the snapshot's course values are copied in dictionary enumeration order.
        /// If the snapshot has no courses, _courses keeps whatever it held before, possibly null.
        /// </summary>
        private void ReadCourses(CompetitionDatabase db)
        {
            if (db == null)
            {
                if (_localDb != null && _localDb.courses != null && _localDb.courses.Count > 0)
                {
                    _courses = new Course[_localDb.courses.Count];
                    int cnt = 0;
                        
                    foreach (Course c in _localDb.courses.Values)
                    {
                        _courses[cnt] = c;
                        cnt++;
                    }
                }
            }
            else
            {
                _courses = db.GetCoursesOfCurrentDay();
            }
        }



        /// <summary>
        /// Returns "" on success, "NULL data" when categories, courses or db are missing, or an
        /// exception's message. highDivisionCalculation only matters when pairings are built, so a
        /// later call with a different flag reuses the cached matches.
        /// </summary>
        public string ReadMatches(CompetitionDatabase db, bool highDivisionCalculation)
        {
            try
            {
                if (_categories == null || _courses == null || db == null)
                {
                    return "NULL data";
                }

                if (_matches == null)
                {
                    // A club qualifies as soon as one of its persons on the current day is in a
                    // club-match category. One query is run per club.
                    string[] clubs = db.GetAllDifferentClubs();

                if (clubs != null && clubs.Length > 0)
                {
                    List<string> clubsWithClassResults = new List<string>();
                    // Keep only clubs with participants in club match categories
                    foreach (string club in clubs)
                    {
                        // The club name is trimmed, lowercased and passed through
                        // FormatDatabaseString before going into the SQL text. It is compared
                        // against LOWER(p.CLUB), so case differences in stored names still match.
                        string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                        "FROM PERSON p, PERSON_DAY pd " +
                        " WHERE LOWER(p.CLUB) = '{0}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}",
                        Utilities.FormatDatabaseString(club.Trim().ToLower()), Database.CurrentCompetitionDay.CompetitionDay);

                    Person[] persons = db.GetPersonsBySql(sql);
    
                    if (persons != null && persons.Length > 0)
                    {
                        foreach (Person p in persons)
                        {
                            if (_categories.ContainsKey(p.CategoryId))
                            {
                                Category cat = _categories[p.CategoryId];
                                if (IsClubMatchCategory(cat.Name))
                                {
                                    if (club.Length > _longestClubNameLength)
                                    {
                                        _longestClubNameLength = club.Length;
                                    }

                                    clubsWithClassResults.Add(club);
                                    // Stops at the first qualifying person, so each club is added
                                    // to the list only once.
                                    break;
                                }

                            }
                        }
                    }
                    }

                    // With zero or one qualifying club, _matches stays null, and the next call
                    // repeats the club scan.
                    if (clubsWithClassResults.Count > 1)
                    {
                        _matches = new Dictionary<int, Match2013>();

                        int cnt = 1;
                        // Builds each unordered pair once, in list order: for clubs A, B and C the
                        // keys are 1 = A-B, 2 = A-C, 3 = B-C.
                        for (int i = 0; i < clubsWithClassResults.Count; i++)
                        {
                            for (int j = i + 1; j < clubsWithClassResults.Count; j++)
                            {
                                string club1 = clubsWithClassResults[i];
                                string club2 = clubsWithClassResults[j];

                                Match2013 m = new Match2013(club1, club2, _courses, _categories, highDivisionCalculation);
                                _matches.Add(cnt, m);
                                cnt++;
                            }
                        }
                    }
                }
                }

                // Runs on every call, including when the pairings were cached, so the points
                // follow the latest results in the database.
                CalculatePoints(db);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }


        /// <summary>
        /// For each match, two queries fetch only persons whose checking status is Ok or
        /// ManualOverriden. Fresh dictionaries are made per match, so a club in several matches is
        /// queried again for each one.
        /// </summary>
        void CalculatePoints(CompetitionDatabase db)
        {
            if (_matches == null || _matches.Count < 1)
            {
                return;
            }

            foreach (Match2013 m in _matches.Values)
            {
                Dictionary<int, List<Person>> club1PersonsPerCourses = new Dictionary<int, List<Person>>();
                Dictionary<int, List<Person>> club2PersonsPerCourses = new Dictionary<int, List<Person>>();

                // Club 1
                string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                    "FROM PERSON p, PERSON_DAY pd " +
                    " WHERE LOWER(p.CLUB) = '{0}' AND (pd.CHECKINGSTATUS = {1} OR pd.CHECKINGSTATUS = {2}) AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}",
                    Utilities.FormatDatabaseString(m.Club1.Trim().ToLower()), (int)PersonDay.CheckingStatusEnum.Ok,
                    (int)PersonDay.CheckingStatusEnum.ManualOverriden, Database.CurrentCompetitionDay.CompetitionDay);

                Person[] persons = db.GetPersonsBySql(sql);

                if (persons != null && persons.Length > 0)
                {
                    foreach (Person p in persons)
                    {
                        AddToPersonsPerCoursesList(p, ref club1PersonsPerCourses);
                    }
                }

                // Club 2
                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                        "FROM PERSON p, PERSON_DAY pd " +
                        " WHERE LOWER(p.CLUB) = '{0}' AND (pd.CHECKINGSTATUS = {1} OR pd.CHECKINGSTATUS = {2}) AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}",
                        Utilities.FormatDatabaseString(m.Club2.Trim().ToLower()), (int)PersonDay.CheckingStatusEnum.Ok,
                        (int)PersonDay.CheckingStatusEnum.ManualOverriden, Database.CurrentCompetitionDay.CompetitionDay);

                    Person[] persons2 = db.GetPersonsBySql(sql);

                    if (persons2 != null && persons2.Length > 0)
                    {
                        foreach (Person p in persons2)
                        {
                            AddToPersonsPerCoursesList(p, ref club2PersonsPerCourses);
                        }
                    }

                m.Calculate(club1PersonsPerCourses, club2PersonsPerCourses);
            }
        }


        /// <summary>
        /// Files the person under the first course id of the first subcategory of their category.
        /// Persons whose category is unknown, or whose category has no subcategory or course, are
        /// left out.
        /// </summary>
        void AddToPersonsPerCoursesList(Person p, ref Dictionary<int, List<Person>> outDictionary)
        {
            if (_categories.ContainsKey(p.CategoryId))
            {
                Category cat = _categories[p.CategoryId];

                if (cat.SubCategories.Values.Count > 0)
                {
                    SubCategory subCat = cat.SubCategories.Values[0];

                    if (subCat.CourseIdList.Count > 0)
                    {
                        int courseId = (int)subCat.CourseIdList[0];

                        if (outDictionary.ContainsKey(courseId))
                        {
                            outDictionary[courseId].Add(p);
                        }
                        else
                        {
                            List<Person> persons = new List<Person>();
                            persons.Add(p);
                            outDictionary.Add(courseId, persons);
                        }
                    }
                }
            }
        }


    /// <summary>
    /// Applies the same category test as the club scan. A null array gives an empty list.
    /// </summary>
    public static List<int> GetClubMatchCategoryIds(Category[] categories)
    {
        List<int> outList = new List<int>();

        if (categories != null)
        {
            foreach (Category c in categories)
            {
                if (IsClubMatchCategory(c.Name))
                {
                    outList.Add(c.Id);
                }
            }
        }

        return outList;
    }


    /// <summary>
    /// Requires that ReadMatches has built _matches, since the dictionary is used without a null
    /// check. An unknown index returns "".
    /// </summary>
    public string GetClub1Name(int matchIndex)
    {
        if (_matches.ContainsKey(matchIndex))
        {
            return _matches[matchIndex].Club1;
        }

        return "";

    }


    public string GetClub2Name(int matchIndex)
    {
        if (_matches.ContainsKey(matchIndex))
        {
            return _matches[matchIndex].Club2;
        }

        return "";
    }


    /// <summary>
    /// Formats with one decimal and turns a dot into a comma, so 12.5 becomes "12,5". An unknown
    /// index gives "0,0".
    /// </summary>
    public string GetClub1Points(int matchIndex)
    {
        if (_matches.ContainsKey(matchIndex))
        {
            double points = _matches[matchIndex].Club1Points;

            string s = string.Format("{0:0.0}", points);
            return s.Replace(".", ",");
        }

        return "0,0";
    }


    public string GetClub2Points(int matchIndex)
    {
        if (_matches.ContainsKey(matchIndex))
        {
            double points = _matches[matchIndex].Club2Points;

            string s = string.Format("{0:0.0}", points);
            return s.Replace(".", ",");
        }

        return "0,0";
    }



    public bool ContainsMatch(int matchIndex)
    {
        return _matches.ContainsKey(matchIndex);
    }


    /// <summary>
    /// Both outputs start as "0,0" and are overwritten only when the match exists. The per-course
    /// split comes from the match, looked up by course name.
    /// </summary>
    public void GetClubCoursePoints(string courseName, int matchIndex, out string club1Points, out string club2Points)
    {
        club1Points = "0,0";
        club2Points = "0,0";

        if (_matches.ContainsKey(matchIndex))
        {
            double dClub1Pts = 0;
            double dClub2Pts = 0;
            _matches[matchIndex].GetClubGroupPoints(courseName, out dClub1Pts, out dClub2Pts);

            club1Points = string.Format("{0:0.0}", dClub1Pts).Replace(".", ",");

            club2Points = string.Format("{0:0.0}", dClub2Pts).Replace(".", ",");
        }

        return;
    }


    public int GetLongestClubNameLength()
    {
        return _longestClubNameLength;
    }

    /// <summary>
    /// Walks keys 1 to Count and adds one right-aligned column of 4 characters per match. A match
    /// where the person has no positive points adds a blank column. For example, 3.0 gives "   3"
    /// and 2.5 gives " 2.5".
    /// </summary>
    public string GetPersonPoints(int personId)
    {
        string sPointsResult = "";
      
        if (_matches != null && _matches.Count > 0)
        {
            for (int matchIndex = 1; matchIndex <= _matches.Count; matchIndex++)
            {
                if (_matches.ContainsKey(matchIndex))
                {
                    double dPtsResult = _matches[matchIndex].GetPersonPoints(personId);

                    if (dPtsResult > 0)
                    {
                        string pts = string.Format("{0:0.0}", dPtsResult);

                        // One decimal is always produced, so ".0" or ",0" marks a whole number.
                        // Both separators are checked so the trimming works whichever separator
                        // the current culture gives.
                        if (pts.Contains(".0"))
                        {
                            pts = pts.Substring(0, pts.IndexOf("."));
                        }
                        else if (pts.Contains(",0"))
                        {
                            pts = pts.Substring(0, pts.IndexOf(","));
                        }

                        sPointsResult += string.Format("{0,4}", pts);
                    }
                    else
                    {
                        sPointsResult += string.Format("{0,4}", "");
                    }

                    
                }
            }
        }

        return sPointsResult;
    }


    /// <summary>
    /// The name is normalised by Match.GetFormattedCategoryName and compared against a fixed list.
    /// "begynder" is instead compared against the raw name after trimming and lowercasing.
    /// </summary>
    static bool IsClubMatchCategory(string catName)
    {
        string category = Match.GetFormattedCategoryName(catName);
        if (category == "h10" ||
            category == "h12" ||
            category == "h12b" ||
            category == "h14" ||
            category == "h14b" ||
            category == "h16" ||
            category == "h16b" ||
            category == "h20" ||
            category == "h20b" ||
            category == "h20c" ||
            category == "h21" ||
            category == "h21b" ||
            category == "h21c" ||
            category == "h35" ||
            category == "h35b" ||
            category == "h40" ||
            category == "h45" ||
            category == "h50" ||
            category == "h55" ||
            category == "h60" ||
            category == "h65" ||
            category == "h70" ||

            category == "d10" ||
            category == "d12" ||
            category == "d12b" ||
            category == "d14" ||
            category == "d14b" ||
            category == "d16" ||
            category == "d16b" ||
            category == "d20" ||
            category == "d20b" ||
            category == "d20c" ||
            category == "d21" ||
            category == "d21b" ||
            category == "d21c" ||
            category == "d35" ||
            category == "d35b" ||
            category == "d40" ||
            category == "d45" ||
            category == "d50" ||
            category == "d55" ||
            category == "d60" ||
            category == "d65" ||
            category == "d70" ||

            catName.Trim().ToLower() == "begynder")
        {
            return true;
        }

        return false;
    }
    }
}
