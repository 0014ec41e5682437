/*
 * Builds a set of two-club matches once per loaded data set and recomputes their points on every
 * ReadMatches call. Construction, or UpdateLocalDatabase, loads categories and courses.
 * ReadMatches then keeps only clubs with a runner in a qualifying category, pairs them, and
 * optionally restricts the pairs to those listed in clubmatches.txt. CalculatePoints groups each
 * club's checked-in runners by course and hands them to each match. The getters format the stored
 * results as comma-decimal strings and need ReadMatches to have built the matches first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DanishClubMatch
{
    public class MatchHandler
    {
        /// <summary>
        /// Keys are consecutive from 1, because matchId only advances when a match is added;
        /// GetPersonPoints relies on this by walking 1..Count. Stays null until at least two clubs
        /// qualify.
        /// </summary>
        private Dictionary<int, Match2017> _matches;

        private LocalCompetitionData _localDb;

        /// <summary>
        /// Courses of the current day, passed unchanged to every match built.
        /// </summary>
        private Course[] _courses;
        
        /// <summary>
        /// Keyed by category Id; runners whose CategoryId is missing here are ignored both when
        /// choosing clubs and when scoring.
        /// </summary>
        private Dictionary<int,Category> _categories;

        /// <summary>
        /// Only ever grows during ReadMatches and is not reset by UpdateLocalDatabase.
        /// </summary>
        private int _longestClubNameLength;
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
        /// Categories and courses both come from the local data; courses are copied out of its
        /// dictionary values.
        /// </summary>
        public MatchHandler(LocalCompetitionData localDb)
        {
            _localDb = localDb;
            _categories = _localDb.categories;
            ReadCourses(null);
        }

        /// <summary>
        /// If the day has no categories, _categories stays null and ReadMatches then returns "NULL
        /// data".
        /// </summary>
        public MatchHandler(CompetitionDatabase db)
        {
            ReadCourses(db);
            var cat = db.GetCategoriesOfCurrentDay();
            if (cat != null && cat.Length > 0)
            {
                _categories = new Dictionary<int, Category>();
                foreach (var category in cat)
                {
                    _categories.Add(category.Id, category);
                }
            }
        }

        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            // A different Created value drops the built matches, so the next ReadMatches rebuilds
            // the pairs against the new categories and courses.
            if (LocalDatabaseUpdateNeeded(localDb))
            {
                _matches = null;
                _localDb = localDb;
                _categories = _localDb.categories;
                ReadCourses(null);
            }
        }

        private bool LocalDatabaseUpdateNeeded(LocalCompetitionData localDb)
        {
            if (_localDb.Created != localDb.Created)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null db means "load from _localDb". If the local data has no courses, _courses keeps
        /// its previous value, which is null on first use.
        /// </summary>
        private void ReadCourses(CompetitionDatabase db)
        {
            if (db == null)
            {
                if (_localDb != null && _localDb.courses != null && _localDb.courses.Count > 0)
                {
                    _courses = new Course[_localDb.courses.Count];
                    int count = 0;
                    foreach (var o in _localDb.courses.Values)
                    {
                        _courses[count] = o;
                        count++;
                    } 
                }
            }
            else
            {
                _courses = db.GetCoursesOfCurrentDay();
            }
        }

        /// <summary>
        /// Returns "" on success, "NULL data" when categories, courses or db are missing, or the
        /// message of any exception thrown. Pairs are built only while _matches is null; later
        /// calls just recompute points.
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
                    // An empty list means no restriction: every qualifying pair is played.
                    var tempMatches = GetUserDefinedMatches();
                    string[] distinctClubs = db.GetAllDifferentClubs();
                    if (distinctClubs != null && distinctClubs.Length > 0)
                    {
                        List<string> filteredClubs = new List<string>();
                        foreach (string club in distinctClubs)
                        {
                            // The club is trimmed and lowercased and compared against
                            // LOWER(p.CLUB), so the match ignores case on both sides.
                            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.CLUB) = '{0}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}", Utilities.FormatDatabaseString(club.Trim().ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sql);
                            if (persons != null && persons.Length > 0)
                            {
                                foreach (var person in persons)
                                {
                                    if (_categories.ContainsKey(person.CategoryId))
                                    {
                                        // One runner in a qualifying category is enough to include
                                        // the club; the break stops scanning its other runners and
                                        // prevents adding the club twice.
                                        if (IsClubMatchCategory(_categories[person.CategoryId].Name))
                                        {
                                            if (club.Length > _longestClubNameLength)
                                                _longestClubNameLength = club.Length;
                                            filteredClubs.Add(club);
                                            break;
                                        } 
                                    }
                                }
                            }
                        }
                        // Fewer than two clubs leaves _matches null, so the pairing is attempted
                        // again on the next call.
                        if (filteredClubs.Count > 1)
                        {
                            _matches = new Dictionary<int, Match2017>();
                            int matchId = 1;
                            string[] clubs = filteredClubs.ToArray();
                            // Each unordered pair is visited once (c2 starts after c1). For
                            // example, 4 clubs give 4·3/2 = 6 matches.
                            for (int c1 = 0; c1 < filteredClubs.Count; c1++)
                            {
                                for (int c2 = c1 + 1; c2 < filteredClubs.Count; c2++)
                                {
                                    string club1 = clubs[c1];
                                    string club2 = clubs[c2];
                                    Match2017 match = new Match2017(club1, club2, _courses, _categories, highDivisionCalculation);
                                    if (tempMatches.Any())
                                    {
                                        // A listed pair is accepted in either order, but the names
                                        // must equal the database club names exactly, including
                                        // case.
                                        if (tempMatches.Any(m => (m.Club1 == club1 || m.Club1 == club2) && (m.Club2 == club1 || m.Club2 == club2)))
                                        {
                                            _matches.Add(matchId, match);
                                            matchId++;
                                        }
                                    }
                                    else
                                    {
                                        _matches.Add(matchId, match);
                                        matchId++;
                                    }
                                }
                            }
                        }
                    }
                }
                CalculatePoints(db);
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Reads clubmatches.txt from the folder of the executing assembly, using the system
        /// default encoding. Lines that do not split into exactly two names are skipped. A failing
        /// line is ignored on its own, and a failure elsewhere returns the pairs read so far.
        /// </summary>
        private List<Match2017> GetUserDefinedMatches()
        {
            List<Match2017> matches = new List<Match2017>();
            try
            {
                string dllpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                dllpath += "\\clubmatches.txt";
                if (File.Exists(dllpath))
                {
                    using (StreamReader reader = new StreamReader(dllpath, Encoding.Default))
                    {
                        while (reader.Peek() >= 0)
                        {
                            string line = reader.ReadLine();
                            try
                            {
                                string[] clubs = Utilities.Split(line, ",", true);
                                if (clubs != null && clubs.Length == 2)
                                {
                                    // These placeholder matches are only used for name comparison
                                    // in ReadMatches and are never scored.
                                    matches.Add(Match2017.CreateTempMatch(clubs[0], clubs[1]));
                                }
                                
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch { }
            return matches;
        }

        /// <summary>
        /// Fresh per-course dictionaries are built for every match on each call, so points reflect
        /// the current check-in state. Only runners whose check-in status is OK or Late are
        /// counted.
        /// </summary>
        private void CalculatePoints(CompetitionDatabase db)
        {
            if (_matches == null || _matches.Count < 1)
            {
                return;
            }
            foreach (var match in _matches.Values)
            {
                var personPerCourseClub1 = new Dictionary<int, List<Person>>();
                var personPerCourseClub2 = new Dictionary<int, List<Person>>();
                string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.CLUB) = '{0}' AND (pd.CHECKINGSTATUS = {1} OR pd.CHECKINGSTATUS = {2}) AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}",
                    Utilities.FormatDatabaseString(match.Club1.Trim().ToLower()), (int)CheckinStatus.OK, (int)CheckinStatus.Late, Database.CurrentCompetitionDay.CompetitionDay);
                Person[] persons = db.GetPersonsBySql(sql);
                if (persons != null && persons.Length > 0)
                {
                    foreach (var person in persons)
                    {
                        AddToPersonsPerCoursesList(person, ref personPerCourseClub1);
                    }
                }
                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.CLUB) = '{0}' AND (pd.CHECKINGSTATUS = {1} OR pd.CHECKINGSTATUS = {2}) AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}",
                        Utilities.FormatDatabaseString(match.Club2.Trim().ToLower()), (int)CheckinStatus.OK, (int)CheckinStatus.Late, Database.CurrentCompetitionDay.CompetitionDay);
                persons = db.GetPersonsBySql(sql);
                if (persons != null && persons.Length > 0)
                {
                    foreach (var person in persons)
                    {
                        AddToPersonsPerCoursesList(person, ref personPerCourseClub2);
                    }
                }
                // The two dictionaries map course Id to that club's counted runners on the course.
                match.Calculate(personPerCourseClub1, personPerCourseClub2);
            }
        }

        /// <summary>
        /// Places a runner under the first course of the first subcategory of their category.
        /// Runners with an unknown category, no subcategory or no course are left out of scoring.
        /// </summary>
        private void AddToPersonsPerCoursesList(Person p, ref Dictionary<int, List<Person>> outDictionary)
        {
            if (_categories.ContainsKey(p.CategoryId))
            {
                Category c = _categories[p.CategoryId];
                if (c.SubCategories.Values.Count > 0)
                {
                    SubCategory subCategory = c.SubCategories.Values[0];
                    if (subCategory.CourseIdList.Count > 0)
                    {
                        int courseId = (int)subCategory.CourseIdList[0];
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
        /// Returns an empty list for null input.
        /// </summary>
        public static List<int> GetClubMatchCategoryIds(Category[] categories)
        {
            List<int> catIds = new List<int>();
            if (categories != null)
            {
                foreach (var category in categories)
                {
                    if (IsClubMatchCategory(category.Name))
                    {
                        catIds.Add(category.Id);
                    }
                }
            }
            return catIds;
        }

        /// <summary>
        /// Precondition: ReadMatches must have built the matches; these lookups use _matches
        /// directly without a null check. An unknown index yields "".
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

        public string GetClub1Points(int matchIndex)
        {
            if (_matches.ContainsKey(matchIndex))
            {
                double matchPoints = _matches[matchIndex].Club1Points;
                // Formatting uses the current culture, and any "." is then turned into ",", so 7
                // becomes "7.0" and then "7,0".
                return string.Format("{0:0.0}", matchPoints).Replace(".", ",");
            }
            return "0,0";
        }

        public string GetClub2Points(int matchIndex)
        {
            if (_matches.ContainsKey(matchIndex))
            {
                double matchPoints = _matches[matchIndex].Club2Points;
                return string.Format("{0:0.0}", matchPoints).Replace(".", ",");
            }
            return "0,0";
        }

        public bool ContainsMatch(int matchIndex)
        {
            return _matches.ContainsKey(matchIndex);
        }

        /// <summary>
        /// Both outputs default to "0,0" when the index is unknown, so callers always get two
        /// strings.
        /// </summary>
        public void GetClubCoursePoints(string courseName, int matchIndex, out string club1Points, out string club2Points)
        {
            club1Points = "0,0";
            club2Points = "0,0";
            if (_matches.ContainsKey(matchIndex))
            {
                double c1;
                double c2;
                _matches[matchIndex].GetClubGroupPoints(courseName, out c1, out c2);
                club1Points = string.Format("{0:0.0}", c1).Replace(".", ",");
                club2Points = string.Format("{0:0.0}", c2).Replace(".", ",");
            }
        }

        public int GetLongestClubNameLength()
        {
            return _longestClubNameLength;
        }

        /// <summary>
        /// Produces one 4-character right-aligned column per match, in match-Id order. A blank
        /// column means the runner scored nothing in that match.
        /// </summary>
        public string GetPersonPoints(int personId)
        {
            string pts = "";
            if (_matches != null && _matches.Count > 0)
            {
                for (int i = 1; i <= _matches.Count; i++)
                {
                    if (_matches.ContainsKey(i))
                    {
                        double p = _matches[i].GetPersonPoints(personId);
                        if (p > 0.0)
                        {
                            string pt = string.Format("{0:0.0}", p);
                            // Drops a trailing zero decimal for either culture's separator: 3.0
                            // becomes "3.0", then "3", then "   3". A value of 2.5 stays " 2.5",
                            // keeping the current culture's separator.
                            if (pt.Contains(".0"))
                            {
                                pt = pt.Substring(0, pt.IndexOf("."));
                            }
                            else if (pt.Contains(",0"))
                            {
                                pt = pt.Substring(0, pt.IndexOf(","));
                            }
                            pts += string.Format("{0,4}", pt);
                        }
                        else
                        {
                            pts += string.Format("{0,4}", "");
                        }
                    }
                }
            }
            return pts;
        }

        /// <summary>
        /// Compares the formatted name against a fixed list of class names. "begynder" is instead
        /// checked against the raw name, only trimmed and lowercased.
        /// </summary>
        private static bool IsClubMatchCategory(string catName)
        {
            string name = Match.GetFormattedCategoryName(catName);

            if (name == "h10" ||
                name == "h12" ||
                name == "h12b" ||
                name == "h14" ||
                name == "h14b" ||
                name == "h16" ||
                name == "h16b" ||
                name == "h20" || 
                name == "h20b" ||
                name == "h20c" ||
                name == "h21" ||
                name == "h21b" ||
                name == "h21c" ||
                name == "h35" ||
                name == "h35b" ||
                name == "h40" ||
                name == "h45" ||
                name == "h50" ||
                name == "h55" ||
                name == "h60" ||
                name == "h65" ||
                name == "h70" ||
                name == "d10" ||
                name == "d12" ||
                name == "d12b" ||
                name == "d14" ||
                name == "d14b" ||
                name == "d16" ||
                name == "d16b" ||
                name == "d20" ||
                name == "d20b" ||
                name == "d20c" ||
                name == "d21" ||
                name == "d21b" ||
                name == "d21c" ||
                name == "d35" ||
                name == "d35b" ||
                name == "d40" ||
                name == "d45" ||
                name == "d50" ||
                name == "d55" ||
                name == "d60" ||
                name == "d65" ||
                name == "d70" || 
                catName.Trim().ToLower() == "begynder")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
