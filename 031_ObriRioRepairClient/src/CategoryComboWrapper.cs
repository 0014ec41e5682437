/*
 * Wraps competition categories, subcategories and courses as combo-box items whose displayed text
 * is their name, returned by ToString. CategoryComboWrapper builds its subcategory and course
 * arrays once, in the constructor, from a Category and the course table in LocalCompetitionData.
 * Callers then read them through SubCategories() and Courses(), which return null when nothing was
 * built.
 */
using System.Collections.Generic;

namespace ObriRio.RepairClient
{
    public class CourseComboWrapper
    {
        /// <summary>
        /// Public id that callers read back once an item is picked; the name is exposed only
        /// through ToString.
        /// </summary>
        public int id;
        private string name = "";
        public CourseComboWrapper(int id, string name)
        {
            this.id = id;
            this.name = name;
        }
        public override string ToString()
        {
            return name;
        }
    }
    public class SubCatComboWrapper
    {
        public int id;
        private string name = "";
        public SubCatComboWrapper(int id, string name)
        {
            this.name = name;
            this.id = id;
        }
        public override string ToString()
        {
            return name;
        }
    }
    public class CategoryComboWrapper
    {
        private SubCatComboWrapper[] subCats = null;
        private CourseComboWrapper[] courses = null;
        public DataAccessLayer.Category cat;
        private string name = "";

        /// <summary>
        /// The subcategory and course arrays are filled here and are not changed afterwards.
        /// </summary>
        public CategoryComboWrapper(DataAccessLayer.Category cat, DataAccessLayer.LocalCompetitionData lcd)
        {
            this.cat = cat;
            name = cat.Name;
            // With more than one subcategory, each one gets a wrapper in the order of
            // SubCategories.Values. Otherwise subCats stays null and courses are taken from the
            // first subcategory only.
            if (cat.SubCategories.Count > 1)
            {
                subCats = new SubCatComboWrapper[cat.SubCategories.Count];
                for (int i = 0; i < cat.SubCategories.Count; i++)
                {
                    DataAccessLayer.SubCategory sub = cat.SubCategories.Values[i];
                    subCats[i] = new SubCatComboWrapper(sub.Id, sub.Name);
                    System.Collections.ArrayList list = sub.CourseIdList;
                    // Courses are listed only when a subcategory has two or more course ids; with
                    // one id or none, that subcategory offers no course choice.
                    if (list.Count > 1)
                    {
                        List<CourseComboWrapper> coursesList = new List<CourseComboWrapper>();
                        foreach (int id in list)
                        {
                            DataAccessLayer.Course course = null;
                            // Ids missing from lcd.courses are skipped, so the array can be
                            // shorter than the id list.
                            if (lcd.courses.TryGetValue(id, out course))
                            {
                                CourseComboWrapper courseWrapper = new CourseComboWrapper(id, course.Name);
                                coursesList.Add(courseWrapper);
                            }
                        }
                        // If none of the ids resolved, courses keeps its previous value instead of
                        // becoming an empty array.
                        if (coursesList.Count > 0)
                        {
                            courses = coursesList.ToArray();
                        }
                    }
                }
            }
            else
            {
                System.Collections.ArrayList list = cat.SubCategories.Values[0].CourseIdList;
                if (list.Count > 1)
                {
                    List<CourseComboWrapper> coursesList = new List<CourseComboWrapper>();
                    foreach (int id in list)
                    {
                        DataAccessLayer.Course course = null;
                        if (lcd.courses.TryGetValue(id, out course))
                        {
                            CourseComboWrapper courseWrapper = new CourseComboWrapper(id, course.Name);
                            coursesList.Add(courseWrapper);
                        }
                    }
                    if (coursesList.Count > 0)
                    {
                        courses = coursesList.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless the category has more than one subcategory.
        /// </summary>
        public SubCatComboWrapper[] SubCategories()
        {
            return subCats;
        }

        /// <summary>
        /// Returns null when no subcategory yielded two or more known course ids.
        /// </summary>
        public CourseComboWrapper[] Courses()
        {
            return courses;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
