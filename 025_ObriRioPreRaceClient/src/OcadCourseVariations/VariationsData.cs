/*
 * Matches the collected competition data against the parsed file blocks. Every leg of every team
 * in a category gets the course named by its variation, and the leg's person receives that course
 * id. It returns the persons to save and the problems found. Errors skip only the affected
 * category or leg, so one bad entry does not stop the rest.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class VariationsData
    {
        public static Tuple<List<Person>, List<Problem>> Apply(Variations.Data data, IDictionary<string, VariationData> variations)
        {
            List<Person> personsToModify = new List<Person>();
            List<Problem> problems = new List<Problem>();

            foreach (Category category in data.Categories)
            {
                // A category is skipped whole when it has several sub-categories or when no file
                // block has exactly the same name, since the lookup uses the default
                // case-sensitive string comparison.
                if (category.SubCategories.Count > 1 || !variations.ContainsKey(category.Name))
                {
                    problems.Add(Problem.SkippedCategory(category.Name));
                    continue;
                }

                VariationData variation = variations[category.Name];
                IReadOnlyCollection<Course> courses = data.Courses[category.Id];

                foreach (Team team in data.Teams[category.Id])
                {
                    foreach (Leg leg in data.Legs[team.Id])
                    {
                        // The team's competition number is used as the team number from the file.
                        string courseName = variation.GetCourseName(team.CompNo, leg.LegNo);
                        if (string.IsNullOrWhiteSpace(courseName))
                        {
                            problems.Add(Problem.VariationNotDefined(category.Name, team.CompNo, leg.LegNo));
                            continue;
                        }

                        // SingleOrDefault throws when two courses in the category share the name,
                        // so course names must be unique within a category.
                        Course course = courses.SingleOrDefault(c => c.Name == courseName);
                        if (course == null)
                        {
                            problems.Add(Problem.CourseNotFound(category.Name, courseName));
                            continue;
                        }

                        // The person object from the collected data is changed in place and then
                        // queued for saving.
                        Person p = data.Persons[leg.Id];
                        p.CourseId = course.Id;
                        personsToModify.Add(p);
                    }
                }
            }

            return new Tuple<List<Person>, List<Problem>>(personsToModify, problems);
        }
    }
}
