/*
 * Writes every relay team member to a CSV or text file. It first builds lookup maps of categories
 * and courses by id, then walks each team returned by GetTeams(0, "") and each leg of that team,
 * producing one comma-separated line per leg's person. All the lines go to CsvFileWriter in one
 * call. Any exception while gathering the data is handed back through the out parameter with a
 * false result, and the writer is then never reached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Export
{
    public class RelayCompetitorsExporter
    {
        /// <summary>
        /// Returns false with the caught exception when gathering fails; otherwise both the result
        /// and the exception come from the writer's Write call.
        /// </summary>
        public static bool ExportToFile(CompetitionDatabase db, out Exception exeption)
        {
            exeption = null;

            List<string> lines = new List<string>();

            try
            {
                //Want to prepare 2 dictionaries instead of going through the data in 3 loops
                Dictionary<int, Category> categoriesById = new Dictionary<int, Category>();
                foreach (var category in db.GetAllCategories())
                {
                    // Dictionary.Add throws on a duplicate id, which aborts the whole export
                    // through the catch below.
                    categoriesById.Add(category.Id, category);
                }

                Dictionary<int, Course> coursesById = new Dictionary<int, Course>();
                Course[] courses = db.GetAllCourses();
                // A null course array is tolerated: the map stays empty and every line's course
                // column comes out blank.
                if (courses != null)
                {
                    foreach (var course in courses)
                    {
                        coursesById.Add(course.Id, course);
                    }
                }

                foreach (var team in db.GetTeams(0, ""))
                {
                    foreach (var leg in db.GetLegsOfTeam(team.Id))
                    {
                        Person person = db.GetPersonOfLeg(leg.Id);
                        lines.Add(FormatLine(team, leg, person, categoriesById, coursesById));
                    }
                }
            }
            catch (Exception ex)
            {
                exeption = ex;
                return false;
            }

            // Encoding.Default is the system's ANSI code page, so names with characters outside it
            // may not survive the round trip.
            return CsvFileWriter.CreateWriter(lines, Encoding.Default, "csv|*.csv|txt|*.txt").Write(out exeption);
        }

        private static string FormatLine(Team team, Leg leg, Person person, Dictionary<int, Category> categoriesById, Dictionary<int, Course> coursesById)
        {
            //If empty, some data will be wrong/missing

            string category = "";
            Category categoryFound;
            // The category is looked up from the team and the course from the person, so members
            // of one team share a category but may differ in course.
            if (categoriesById.TryGetValue(team.CategoryId, out categoryFound))
            {
                category = categoryFound.Name;
            }

            string course = "";
            Course courseFound;
            if (coursesById.TryGetValue(person.CourseId, out courseFound))
            {
                course = courseFound.Name;
            }

            // Argument 0 is the separator, so the columns are: category, competition number, club,
            // team number, name, license, card number, course.
            return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
                                                        ",",    //0
                                                        category,
                                                        team.CompNo,
                                                        team.ClubName,
                                                        team.TeamNo,
                                                        person.Name,
                                                        person.License,
                                                        person.CardNo,  //7
                                                        course    //8
                                                        );
        }
    }
}
