/*
 * Sorts persons for category-ordered lists in one of two modes, chosen by the constructor. In
 * single-day mode it ranks by category and then by subcategory, using the supplied order tables.
 * It falls back to PersonTimeComparer's start-time comparison when ranks cannot decide. In
 * multi-day mode it groups persons by the first combined category in the list that holds them, and
 * orders within a group by the current day's start time. That lookup reads the shared current
 * competition day, so the day must be set before sorting in that mode.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public class CategoryComparer : IComparer<Person>
    {
        /// <summary>
        /// Zero time for the start-time fallback; start times earlier than it sort after later
        /// ones, as PersonTimeComparer.TimeCompare works out.
        /// </summary>
        private TimeSpan competitionNullTime;
        /// <summary>
        /// Maps a subcategory id to its print rank, where a lower rank prints first; stays null in
        /// multi-day mode.
        /// </summary>
        private Dictionary<int, int> subCatOrders;
        /// <summary>
        /// Maps a category id to its print rank, where a lower rank prints first; stays null in
        /// multi-day mode.
        /// </summary>
        private Dictionary<int, int> categoryOrders;
        /// <summary>
        /// Combined categories in print order; set and read only in multi-day mode.
        /// </summary>
        private List<CombinedCategory> combinedCats;
        /// <summary>
        /// Routes Compare to MultiDayCompare when true; only the combined-category constructor sets
        /// it.
        /// </summary>
        private bool allDays = false;

        /// <summary>
        /// Single-day mode: combinedCats stays null, which is fine because allDays stays false and
        /// MultiDayCompare is not reached from Compare.
        /// </summary>
        public CategoryComparer(Dictionary<int, int> categoryOrders, Dictionary<int, int> subCatOrders, TimeSpan compStartTime)
        {
            this.subCatOrders = subCatOrders;
            this.categoryOrders = categoryOrders;

            this.competitionNullTime = compStartTime;
        }

        /// <summary>
        /// Multi-day mode: both order dictionaries stay null, which is fine because Compare never
        /// routes to SingleDayCompare while allDays is true.
        /// </summary>
        public CategoryComparer(List<CombinedCategory> combinedCats, TimeSpan compStartTime)
        {
            this.combinedCats = combinedCats;
            this.competitionNullTime = compStartTime;
            allDays = true;
        }

        #region IComparer<Person> Members

        public int Compare(Person x, Person y)
        {
            if (allDays)
            {
                return MultiDayCompare(x, y);
            }

            return SingleDayCompare(x, y);
        }

        /// <summary>
        /// Walks combinedCats in list order and lets the first group that holds either person
        /// decide. If both are in it, their start times for the current day are compared; if only
        /// one is, that one goes first. For example, with groups [A, B], x only in B and y only in
        /// A returns 1, because A is checked first. Persons found in no group compare as equal (0).
        /// </summary>
        public int MultiDayCompare(Person x, Person y)
        {
            foreach (CombinedCategory cat in combinedCats)
            {
                // The day-to-category values are copied into fresh lists on each pass, so
                // ContainsCats receives every category the person holds across days.
                List<int> catsOfXPerson = new List<int>();
                catsOfXPerson.AddRange(x.CategoriesOfDays.Values);

                List<int> catsOfYPerson = new List<int>();
                catsOfYPerson.AddRange(y.CategoriesOfDays.Values);

                bool hasXPerson = cat.ContainsCats(catsOfXPerson);
                bool hasYPerson = cat.ContainsCats(catsOfYPerson);

                if (hasXPerson && hasYPerson)
                {
                    return PersonTimeComparer.DayTimeCompare(x, y, competitionNullTime);
                }
                if (hasXPerson && !hasYPerson)
                {
                    return -1;
                }
                if (!hasXPerson && hasYPerson)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Splits on whether each person has a subcategory, meaning an id above zero. With both set
        /// and the same category, the subcategory rank decides; with different categories, the
        /// category rank decides. Within one category, a person with a subcategory goes before one
        /// without. Ids missing from an order table go after ids present in it, and when neither is
        /// present the start-time comparison decides.
        /// </summary>
        public int SingleDayCompare(Person x, Person y)
        {
            if ((x.SubCategoryId > 0) &&
                (y.SubCategoryId > 0))
            {
                if (x.CategoryId == y.CategoryId)
                {
                    if (x.SubCategoryId == y.SubCategoryId)
                    {
                        // Same category and same subcategory: start time, then name, decide.
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                    else
                    {
                        // A higher rank sorts later; for example, ranks {3:1, 4:2} with x in 4 and
                        // y in 3 gives 2 > 1 and returns 1.
                        if (subCatOrders.ContainsKey(x.SubCategoryId) &&
                            subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            int cat1 = subCatOrders[x.SubCategoryId];
                            int cat2 = subCatOrders[y.SubCategoryId];

                            if (cat1 > cat2)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else if (subCatOrders.ContainsKey(x.SubCategoryId) &&
                                !subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            return -1;
                        }
                        else if (!subCatOrders.ContainsKey(x.SubCategoryId) &&
                                 subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            return 1;
                        }

                        // Neither subcategory is ranked, so the start-time comparison orders them.
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
                else
                {
                    // Different categories: the category rank decides, regardless of either
                    // subcategory.
                    if (categoryOrders.ContainsKey(x.CategoryId) &&
                        categoryOrders.ContainsKey(y.CategoryId))
                    {
                        int cat1 = categoryOrders[x.CategoryId];
                        int cat2 = categoryOrders[y.CategoryId];

                        if (cat1 > cat2)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else if (categoryOrders.ContainsKey(x.CategoryId) &&
                            !categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return -1;
                    }
                    else if (!categoryOrders.ContainsKey(x.CategoryId) &&
                             categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return 1;
                    }

                    return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                }
            }
            else
            {
                // Only x has a subcategory.
                if ((x.SubCategoryId > 0) &&
                    (y.SubCategoryId <= 0))
                {
                    // Within one category, the entry with a subcategory prints before the plain
                    // category entry.
                    if (x.CategoryId == y.CategoryId)
                    {
                        return -1;
                    }
                    else
                    {
                        if (categoryOrders.ContainsKey(x.CategoryId) &&
                            categoryOrders.ContainsKey(y.CategoryId))
                        {
                            int cat1 = categoryOrders[x.CategoryId];
                            int cat2 = categoryOrders[y.CategoryId];

                            if (cat1 > cat2)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else if (categoryOrders.ContainsKey(x.CategoryId) &&
                                !categoryOrders.ContainsKey(y.CategoryId))
                        {
                            return -1;
                        }
                        else if (!categoryOrders.ContainsKey(x.CategoryId) &&
                                 categoryOrders.ContainsKey(y.CategoryId))
                        {
                            return 1;
                        }

                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
                else
                {
                    // Only y has a subcategory; this mirrors the previous case, so x goes after y
                    // within the same category.
                    if ((x.SubCategoryId <= 0) &&
                        (y.SubCategoryId > 0))
                    {
                        if (x.CategoryId == y.CategoryId)
                        {
                            return 1;
                        }
                        else
                        {
                            if (categoryOrders.ContainsKey(x.CategoryId) &&
                                categoryOrders.ContainsKey(y.CategoryId))
                            {
                                int cat1 = categoryOrders[x.CategoryId];
                                int cat2 = categoryOrders[y.CategoryId];

                                if (cat1 > cat2)
                                {
                                    return 1;
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else if (categoryOrders.ContainsKey(x.CategoryId) &&
                                    !categoryOrders.ContainsKey(y.CategoryId))
                            {
                                return -1;
                            }
                            else if (!categoryOrders.ContainsKey(x.CategoryId) &&
                                     categoryOrders.ContainsKey(y.CategoryId))
                            {
                                return 1;
                            }

                            return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                        }
                    }
                    else
                    {
                        // Neither has a subcategory. A shared positive category goes straight to
                        // the time comparison, while equal ids of zero or below fall through to
                        // the rank lookup.
                        if ((x.CategoryId > 0) &&
                            (y.CategoryId > 0) &&
                            x.CategoryId == y.CategoryId)
                        {
                            return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);

                        }
                        if (categoryOrders.ContainsKey(x.CategoryId) &&
                            categoryOrders.ContainsKey(y.CategoryId))
                        {
                            int cat1 = categoryOrders[x.CategoryId];
                            int cat2 = categoryOrders[y.CategoryId];

                            if (cat1 > cat2)
                            {
                                return 1;
                            }
                            else
                            {
                                return -1;
                            }
                        }
                        else if (categoryOrders.ContainsKey(x.CategoryId) &&
                                !categoryOrders.ContainsKey(y.CategoryId))
                        {
                            return -1;
                        }
                        else if (!categoryOrders.ContainsKey(x.CategoryId) &&
                                 categoryOrders.ContainsKey(y.CategoryId))
                        {
                            return 1;
                        }

                        // Neither category is ranked, so start time and then name decide.
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
            }
        }
        #endregion
    }
}
