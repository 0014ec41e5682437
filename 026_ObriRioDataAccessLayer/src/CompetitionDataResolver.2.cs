/*
 * Resolves a person's course, start number, team name and category start time from lookup
 * dictionaries the caller passes in. Each method first finds the person's Category by CategoryId
 * and then picks a SubCategory. When the category has several subcategories, the person's
 * SubCategoryId must match one of them; otherwise the first subcategory is used. Nothing is
 * cached, so each result depends only on the arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
    public static class CompetitionDataResolver
    {
        /// <summary>
        /// A CourseId above zero that exists in coursesById takes precedence. Otherwise the course
        /// comes from the person's subcategory through ResolveCourseFromSubCat. Null means the
        /// course could not be decided.
        /// </summary>
        public static Course GetPersonsCourse(Person person, IDictionary<int, Category> categoriesById, IDictionary<int, Course> coursesById)
        {
            // Any exception inside is swallowed and ends in the null at the bottom, for example
            // First on an empty SubCategories collection.
            try
            {
                if (person.CourseId > 0 && coursesById.ContainsKey(person.CourseId))
                {
                    return coursesById[person.CourseId];
                }

                // Figure out course by BC-course
                if (categoriesById.ContainsKey(person.CategoryId))
                {
                    Category person_cat = categoriesById[person.CategoryId];

                    if (person_cat.SubCategories.Count > 1)
                    {
                        // A SubCategoryId below 1, or one that matches no subcategory Id, leaves
                        // the class unresolved.
                        if (person.SubCategoryId < 1 || !person_cat.SubCategories.Any(item => item.Value.Id == person.SubCategoryId))
                        {
                            // person cannot be started because the class is not resolved
                            return null;
                        }
                        SubCategory subCat = person_cat.SubCategories.FirstOrDefault(item => item.Value.Id == person.SubCategoryId).Value;
                        return ResolveCourseFromSubCat(subCat, coursesById);
                    }
                    else
                    {
                        // Hope to find it in this list, if there are more courses available
                        // the person cannot be started as we cannot know which course it will run.
                        SubCategory subCat = person_cat.SubCategories.First().Value;
                        return ResolveCourseFromSubCat(subCat, coursesById);
                    }                   
                }

            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the StartNumber of the subcategory, chosen as in GetPersonsCourse. Returns 0
        /// when the category is unknown, or when the category has several subcategories and none
        /// has the person's SubCategoryId.
        /// </summary>
        public static int GetPersonsStart(Person p, IDictionary<int, Category> allCategoriesOfDay)
        {
            if (allCategoriesOfDay.ContainsKey(p.CategoryId))
            {
                Category c = allCategoriesOfDay[p.CategoryId];
                if (c.SubCategories.Count > 1)
                {
                    SubCategory sc = c.SubCategories.Values.FirstOrDefault(sc2 => sc2.Id == p.SubCategoryId);
                    if (sc != null)
                        return sc.StartNumber;
                }
                else
                {
                    SubCategory sc = c.SubCategories.First().Value;
                    return sc.StartNumber;
                }
            }
            return 0;
        }


        /// <summary>
        /// personsTeam maps a person Id to a team Id. The result is ClubName followed directly by
        /// TeamNo with no separator, so "Club" and 2 give "Club2". An empty string means there is
        /// no mapping, or no team has that Id.
        /// </summary>
        public static string GetPersonsTeamName(Person p, IDictionary<int, int> personsTeam, IList<Team> teams)
        {
            if (personsTeam.ContainsKey(p.Id))
            {
                Team t = teams.FirstOrDefault(t2 => t2.Id == personsTeam[p.Id]);
                if (t != null)
                {
                    return t.ClubName + t.TeamNo;
                }
            }
            return "";
        }

        /// <summary>
        /// Chooses the subcategory the same way as GetPersonsStart but returns FirstStartTime. A
        /// zero TimeSpan stands for an unresolved category or subcategory.
        /// </summary>
        public static TimeSpan GetPersonsStartTimeOfCategory(Person p, IDictionary<int, Category> allCategoriesOfDay)
        {
            if (allCategoriesOfDay.ContainsKey(p.CategoryId))
            {
                Category c = allCategoriesOfDay[p.CategoryId];
                if (c.SubCategories.Count > 1)
                {
                    SubCategory sc = c.SubCategories.Values.FirstOrDefault(sc2 => sc2.Id == p.SubCategoryId);
                    if (sc != null)
                        return sc.FirstStartTime;
                }
                else
                {
                    SubCategory sc = c.SubCategories.Values.First();
                    return sc.FirstStartTime;
                }
            }
            return new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Only a subcategory bound to exactly one course id resolves. A list [7], with 7 in
        /// coursesById, returns course 7. A null list, an empty list or [7, 9] returns null.
        /// </summary>
        private static Course ResolveCourseFromSubCat(SubCategory subCat, IDictionary<int, Course> coursesById)
        { 
            if (subCat.CourseIdList == null || subCat.CourseIdList.Count != 1)
            {
                return null;
            }
            if (coursesById.ContainsKey((int)subCat.CourseIdList[0]))
            {
                return coursesById[(int)subCat.CourseIdList[0]];
            }
            return null;
        }
    }
}
