/*
 * Sets the course of each leg for teams that already exist, from a delimited file. Read passes
 * each line to ManageLineContent, which does all the work at once: it finds the team by its first
 * column, checks its class, and maps the following columns to the team members in leg order.
 * Changes are saved only when every course on the line is valid, and each saved line increases the
 * report's modified-team count. There is no collected state, so ProcessCollectedContent has
 * nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Import
{
    internal class TeamCoursesImporter : TeamImporter
    {
        protected override bool NeedCategories() { return true; }
        protected override bool NeedCourses() { return true; }

        protected override bool Read()
        {
            CsvFileReader reader = new CsvFileReader(OnLineReadEvent, _settings.Encoding, _settings.Delimiter, true);
            string filePath = _observer.GetFileToProcess();
            // With no file given by the observer, the user is asked to choose one.
            if (filePath == null || filePath == "")
                return reader.QueryFileAndRead("CSV (*.txt) | *.txt");
            else
                return reader.Read(filePath);
        }

        /// <summary>
        /// Expects a line of the form "team number, course for leg 1, course for leg 2, …" using
        /// the delimiter from the settings.
        /// </summary>
        protected override void ManageLineContent(string[] split, int line)
        {
            try
            {
                if (split == null || split.Length == 0)
                    return;
                int teamCompId;
                if (!int.TryParse(split[0], out teamCompId))
                {
                    ReportInvalidTeam(line);
                    return;
                }
                // Team numbers below 1 are rejected before any lookup.
                if (teamCompId < 1)
                {
                    ReportInvalidTeamCompNo(line);
                    return;
                }
                Team team = GetTeamWithTeamCompNo(teamCompId);
                if (team == null)
                {
                    ReportInvalidTeamCompNo(line);
                    return;
                }
                if (!_categoriesById.ContainsKey(team.CategoryId))
                {
                    ReportInvalidTeam(line);
                    return;
                }
                Category category = _categoriesById[team.CategoryId];

                // Lines for classes that HandleCategory does not accept are reported as
                // invalid-class lines.
                if (HandleCategory(category))
                {
                    // Only classes with more than one course on their first sub-class need a
                    // course per leg; the others are reported and left unchanged.
                    if (category.SubCategories.Values[0].CourseIdList.Count > 1)
                    {
                        // Example: a class with 3 legs needs 4 columns, such as "12;A;B;C"; any
                        // other count rejects the line.
                        if (split.Length == category.RelayLegAmount + 1)
                        {
                            List<Person> persons = GetPersonsOfTeam(team.Id);
                            bool ok = true;
                            for (int i = 1; i < split.Length; i++)
                            {
                                // Course names are matched exactly as written in the column.
                                if (_coursesByName.ContainsKey(split[i]))
                                {
                                    Course course = _coursesByName[split[i]];
                                    if (category.SubCategories.Values[0].CourseIdList.Contains(course.Id))
                                    {
                                        // Member i - 1 gets column i, so column 1 goes to the
                                        // first member returned for the team.
                                        persons[i - 1].CourseId = course.Id;
                                    }
                                    else
                                    {
                                        ReportInvalidCourse(line);
                                        ok = false;
                                        // The first invalid course stops the line; courses already
                                        // set above exist only in memory and are not saved.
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
            catch (Exception ex)
            {
                // Any unexpected error, such as a team with fewer members than legs, rejects only
                // this line and is logged.
                ReportLineError(line);
                _observer.Log("TeamCoursesImporter::ManageLineContent", ex);
            }
        }

        protected override bool ProcessCollectedContent()
        {
            return true;
        }
    }
}
