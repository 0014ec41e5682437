/*
 * Looks up a competitor's course, start number, category start time and team name in dictionaries
 * the caller has already loaded. Course, start number and start time share one rule: a category
 * with more than one subcategory needs the person's own subcategory to match, while a category
 * with a single subcategory uses that one. The course lookup first prefers a course set directly
 * on the person, and it resolves a course only through a subcategory whose course list holds
 * exactly one id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
    public static class CompetitionDataResolver
    {
        /// <summary>
        /// Any exception during the lookup, such as First on a category with no subcategories, is
        /// swallowed and yields null.
        /// </summary>
        public static Course GetPersonsCourse(Person person, IDictionary<int,Category> categoriesById, IDictionary<int,Course> coursesById)
        {
            try
            {
                // A course id of 0 or below means none was assigned, so the category route is used
                // instead.
                if (person.CourseId > 0 && coursesById.ContainsKey(person.CourseId))
                {
                    return coursesById[person.CourseId];
                }
                else if (categoriesById.ContainsKey(person.CategoryId))
                {
                    Category c = categoriesById[person.CategoryId];
                    if (c.SubCategories.Count > 1)
                    {
                        // Subcategory ids below 1 count as unset, so a person in a split category
                        // without a valid subcategory gets no course.
                        if (person.SubCategoryId >= 1
                            && c.SubCategories.Any(item => item.Value.Id == person.SubCategoryId))
                        {
                            System.Collections.Generic.KeyValuePair<int, DataAccessLayer.SubCategory> pair
                                = c.SubCategories.Where(item => item.Value.Id == person.SubCategoryId).First();
                            return ResolveCourseFromSubCat(pair.Value, coursesById);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return ResolveCourseFromSubCat(c.SubCategories.Values.First(), coursesById);
                    }
                }
            }
            catch {
            }
            return null;
        }

        public static int GetPersonsStart(Person p, IDictionary<int,Category> allCategoriesOfDay)
        {
            if (allCategoriesOfDay.ContainsKey(p.CategoryId))
            {
                Category c = allCategoriesOfDay[p.CategoryId];
                if (c.SubCategories.Count > 1)
                {
                    // In a split category with no matching subcategory, the code falls through to
                    // return 0.
                    SubCategory s = c.SubCategories.Values.Where(sc => sc.Id == p.SubCategoryId).FirstOrDefault();
                    if (s != null)
                    {
                        return s.StartNumber;
                    }
                }
                else
                {
                    return c.SubCategories.First().Value.StartNumber;
                }
            }
            return 0;
        }

        public static string GetPersonsTeamName(Person p, IDictionary<int,int> personsTeam, IList<Team> teams)
        {
            if (personsTeam.ContainsKey(p.Id))
            {
                int teamId = personsTeam[p.Id];
                Team t = teams.Where(ct => ct.Id == teamId).FirstOrDefault();
                if (t != null)
                {
                    // Concatenates with no separator, e.g. club "Lynx" with team number 2 gives
                    // "Lynx2".
                    return t.ClubName + t.TeamNo;
                }
            }
            return "";
        }

        public static TimeSpan GetPersonsStartTimeOfCategory(Person p, IDictionary<int,Category> allCategoriesOfDay)
        {
            if (allCategoriesOfDay.ContainsKey(p.CategoryId))
            {
                Category c = allCategoriesOfDay[p.CategoryId];
                if (c.SubCategories.Count > 1)
                {
                    SubCategory s = c.SubCategories.Values.Where(sc => sc.Id == p.SubCategoryId).FirstOrDefault();
                    if (s != null)
                    {
                        return s.FirstStartTime;
                    }
                }
                else
                {
                    return c.SubCategories.Values.First().FirstStartTime;
                }
            }
            // Returns TimeSpan.Zero when the category or the matching subcategory is not found.
            return new TimeSpan();
        }

        private static Course ResolveCourseFromSubCat(SubCategory subCat, IDictionary<int,Course> coursesById)
        {
            // A subcategory with zero or several course ids gives no single course, so null is
            // returned.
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
