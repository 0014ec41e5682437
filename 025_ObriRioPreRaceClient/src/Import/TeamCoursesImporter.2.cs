/*
 * Assigns per-leg courses to relay team members from a delimited text file in which each line
 * holds a team competition number followed by one course name per relay leg. Read takes the file
 * path from the observer or asks the user to pick one, and the CSV reader then hands each line to
 * ManageLineContent. ManageLineContent checks the team number, the team, its category and every
 * course name before anything is saved. The whole line is rejected on the first failed check, and
 * each accepted line counts one modified team in the report. Categories and courses are looked up
 * in _categoriesById and _coursesByName, so both Need overrides return true.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace ObriRio.PreRaceClient.Import
{
    /// <summary>
    /// TeamCoursesImporter
    /// Imports team courses.
    /// Only courses, no course sets!
    /// </summary>
    class TeamCoursesImporter : TeamImporter
    {
        #region Overridings

        /// <summary>
        /// Nedd categories
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool NeedCategories()
        {
            // ManageLineContent resolves each team's category through _categoriesById, so
            // categories must be available.
            return true;
        }

        /// <summary>
        /// Need courses
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool NeedCourses()
        {
            // Course names in fields 1 and up are resolved through _coursesByName, so courses must
            // be available.
            return true;
        }

        /// <summary>
        /// Read
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool Read()
        {
            var reader = new CsvFileReader(OnLineReadEvent, _settings.Encoding, _settings.Delimiter, true);
            string path = _observer.GetFileToProcess();

            // A null or empty path means no file was preselected, so the user is asked to choose a
            // .txt file. Otherwise the given path is read directly.
            if (path == null || path == "")
            {
                return reader.QueryFileAndRead("CSV (*.txt) | *.txt");
            }
            else
            {
                return reader.Read(path);
            }
        }

        /// <summary>
        /// Manage line content
        /// 
        /// </summary>
        /// <param name="split"></param>
        /// <param name="line"></param>
        protected override void ManageLineContent(string[] split, int line)
        {
            try
            {
                // Lines that split into nothing are skipped without any report.
                if (split != null && split.Length > 0)
                {
                    int teamCompNo;

                    if (Int32.TryParse(split[0], out teamCompNo))
                    {
                        // Zero and negative numbers are rejected before any team lookup is tried.
                        if (teamCompNo < 1)
                        {
                            ReportInvalidTeamCompNo(line);
                        }
                        else
                        {
                            Team team = GetTeamWithTeamCompNo(teamCompNo);

                            if (team == null)
                            {
                                ReportInvalidTeamCompNo(line);
                            }
                            else
                            {
                                // A team whose category is not among the loaded categories is
                                // reported as an invalid team.
                                if (_categoriesById.ContainsKey(team.CategoryId))
                                {
                                    Category category = _categoriesById[team.CategoryId];

                                    if (HandleCategory(category))
                                    {
                                        // Only the first subcategory's course list is checked.
                                        // With a single allowed course there is nothing to choose,
                                        // so the line is reported as not needing a course set.
                                        if (category.SubCategories.Values[0].CourseIdList.Count > 1)
                                        {
                                            // The line needs one course name per leg plus the
                                            // leading team number. For example, a 3-leg relay
                                            // needs 4 fields, such as "12;A;B;C".
                                            if (split.Length == category.RelayLegAmount + 1)
                                            {
                                                // Field i is written to persons[i - 1], so the first
                                                // course goes to the first person in the returned
                                                // list.
                                                List<Person> persons = GetPersonsOfTeam(team.Id);

                                                bool ok = true;

                                                // The loop stops at the first name that is unknown
                                                // or not allowed in the category. Earlier persons
                                                // may already hold new course ids in memory, but
                                                // these are never saved.
                                                for (int i = 1; i < split.Length; i++)
                                                {
                                                    if (_coursesByName.ContainsKey(split[i]))
                                                    {
                                                        var course = _coursesByName[split[i]];

                                                        if (category.SubCategories.Values[0].CourseIdList.Contains(course.Id))
                                                        {
                                                            persons[i - 1].CourseId = course.Id;
                                                        }
                                                        else
                                                        {
                                                            ReportInvalidCourse(line);
                                                            ok = false;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ReportInvalidCourse(line);
                                                        ok = false;
                                                        break;
                                                    }
                                                }

                                                // Changes are saved and the team is counted only
                                                // when every course on the line passed both checks.
                                                if (ok)
                                                {
                                                    ModifyPersons(persons);
                                                    _report.ModifiedTeams++;
                                                }
                                            }
                                            else
                                            {
                                                ReportInvalidNumberOfCourses(line);
                                            }
                                        }
                                        else
                                        {
                                            ReportNoCourseSetNeeded(line);
                                        }
                                    }
                                    else
                                    {
                                        ReportNotValidCategory(line);
                                    }
                                }
                                else
                                {
                                    ReportInvalidTeam(line);
                                }
                            }
                        }
                    }
                    else
                    {
                        ReportInvalidTeam(line);
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception on a line is reported as a line error and logged. It does not
                // leave this method.
                ReportLineError(line);
                _observer.Log("TeamCoursesImporter::ManageLineContent", e);
            }
        }

        /// <summary>
        /// Process collected content
        /// 
        /// </summary>
        /// <returns></returns>
        protected override bool ProcessCollectedContent()
        {
            // Courses are already saved line by line in ManageLineContent, so nothing is left to
            // do after reading.
            return true;
        }
        #endregion
        #region Constructors

        ///<summary>
        ///Constructor
        ///</summary>
        public TeamCoursesImporter()
            : base()
        {
            
        }
        #endregion
    }
}
