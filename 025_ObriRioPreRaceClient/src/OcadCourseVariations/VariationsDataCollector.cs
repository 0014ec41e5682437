/*
 * Loads from the database what the variation step needs for the given categories. That is the
 * courses of each category's first sub-category, its teams, each team's legs and the person on
 * each leg, kept in Variations.Data and keyed by category id, team id and leg id. Null query
 * results become empty collections, so later dictionary lookups still find their key.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class VariationsDataCollector
    {
        public static Variations.Data Collect(IReadOnlyCollection<Category> categories, CompetitionDatabase db)
        {
            var data = new Variations.Data() { Categories = categories };

            foreach (Category category in data.Categories)
            {
                // Only the first sub-category is read; First throws for a category with none, and
                // VariationsData.Apply skips categories with more than one.
                Course[] courses = db.GetCoursesOfSubcategory(category.SubCategories.First().Value.Id);
                if (courses == null)
                {
                    courses = new Course[0];
                }
                // Add throws if the same category id appears twice in the input.
                data.Courses.Add(category.Id, courses);

                List<Team> teams = db.GetTeams(category.Id, "");
                if (teams == null)
                {
                    teams = new List<Team>();
                }
                data.Teams.Add(category.Id, teams);

                foreach (Team team in teams)
                {
                    List<Leg> legs = db.GetLegsOfTeam(team.Id);
                    if (legs == null)
                    {
                        legs = new List<Leg>();
                    }
                    data.Legs.Add(team.Id, legs);

                    foreach (Leg leg in legs)
                    {
                        // The person is stored as returned, with no null check.
                        Person person = db.GetPersonOfLeg(leg.Id);
                        data.Persons.Add(leg.Id, person);
                    }
                }
            }

            return data;
        }
    }
}
