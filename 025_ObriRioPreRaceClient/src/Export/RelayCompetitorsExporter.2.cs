/*
 * Exports relay entries as comma-separated lines, one per leg of every team returned by the
 * database. Category and course names are loaded once into dictionaries keyed by Id, so each leg's
 * line is built by lookup instead of a query per name. Any exception while gathering data is
 * returned through the out parameter with false, before any file is written; otherwise the lines
 * go to CsvFileWriter and its result is returned.
 */
namespace ObriRio.PreRaceClient.Export
{
    using ObriRio.UtilityClasses;
    using ObriRio.DataAccessLayer;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class RelayCompetitorsExporter
    {
        /// <summary>
        /// Returns true only when both gathering the data and the writer's Write succeed; on
        /// failure exeption holds the cause.
        /// </summary>
        public static bool ExportToFile(CompetitionDatabase db, out Exception exeption)
        {
            exeption = null;

            List<string> lines = new List<string>();
            try
            {
                var categoriesById = new Dictionary<int, ObriRio.DataAccessLayer.Category>();
                var allCategories = db.GetAllCategories();
                foreach (var cat in allCategories)
                {
                    // A duplicate category Id makes Add throw, which the catch below turns into a
                    // false result.
                    categoriesById.Add(cat.Id, cat);
                }

                var coursesById = new Dictionary<int, ObriRio.DataAccessLayer.Course>();
                var allCourses = db.GetAllCourses();
                if (allCourses != null)
                {
                    foreach (var course in allCourses)
                    {
                        coursesById.Add(course.Id, course);
                    }
                }

                // Hent teams og persons.
                List<Team> teams = db.GetTeams(0, "");
                foreach (var team in teams)
                {
                    List<Leg> legs = db.GetLegsOfTeam(team.Id);
                    foreach (var leg in legs)
                    {
                        Person person = db.GetPersonOfLeg(leg.Id);
                        // Lines follow team order, then leg order within each team.
                        lines.Add(FormatLine(team, leg, person, categoriesById, coursesById));
                    }
                }
            }
            catch (Exception ex)
            {
                exeption = ex;
                return false;
            }

            // Gem til fil.
            CsvFileWriter w = CsvFileWriter.CreateWriter(lines, Encoding.Default,
                                "csv|*.csv|txt|*.txt");
            // Write sets exeption again, replacing the null assigned at the start.
            return w.Write(out exeption) ;
        }

        private static string FormatLine(Team team, Leg leg, Person person, Dictionary<int, Category> categoriesById, Dictionary<int, ObriRio.DataAccessLayer.Course> coursesById)
        {
            string catName = "";
            ObriRio.DataAccessLayer.Category cat;
            // An unknown category Id leaves the column empty rather than failing; the course
            // lookup below works the same way.
            if (categoriesById.TryGetValue(team.CategoryId, out cat))
            {
                catName = cat.Name;
            }

            string courseName = "";
            ObriRio.DataAccessLayer.Course course;
            if (coursesById.TryGetValue(person.CourseId, out course))
            {
                courseName = course.Name;
            }

            // Placeholder {0} is the comma, so the columns are category, CompNo, ClubName, TeamNo,
            // person name, License, CardNo, course.
            return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}", ",", catName, team.CompNo, team.ClubName, team.TeamNo, person.Name, person.License, person.CardNo, courseName);
        }
    }
}
