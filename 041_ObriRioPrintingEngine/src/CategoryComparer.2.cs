/*
 * Sorts Person records for result lists in one of two modes, chosen by which constructor ran. In
 * the single-day mode, people are grouped by category and subcategory order numbers and then
 * ordered by start time. In the multi-day mode, the position of the first combined category that
 * holds either person decides the order. The dictionary constructor fills only the order maps and
 * the list constructor fills only combinedCats, so each mode reads only the fields its own
 * constructor set. Ties inside a group are passed to PersonTimeComparer, using competitionNullTime
 * as the start-time boundary.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class CategoryComparer: IComparer<Person>
    {
        /// <summary>
        /// Maps a subcategory id to its order number; a lower number sorts first.
        /// </summary>
        private Dictionary<int, int> subCatOrders;
        /// <summary>
        /// Maps a category id to its order number; a lower number sorts first.
        /// </summary>
        private Dictionary<int, int> categoryOrders;
        /// <summary>
        /// List order matters: the earliest entry that contains either person decides the
        /// comparison.
        /// </summary>
        private List<CombinedCategory> combinedCats;
        /// <summary>
        /// True only after the combined-category constructor has run; Compare uses it to choose
        /// MultiDayCompare over SingleDayCompare.
        /// </summary>
        private bool allDays=false;
        private TimeSpan competitionNullTime;

        public CategoryComparer(Dictionary<int, int> categoryOrders, 
            Dictionary<int, int> subCatOrders,TimeSpan compStartTime)
        {
            // Both dictionaries are stored as given, and SingleDayCompare calls ContainsKey on
            // them, so neither may be null in this mode.
            this.subCatOrders = subCatOrders;
            this.categoryOrders = categoryOrders;
            this.competitionNullTime = compStartTime;
        }

        /// <summary>
        /// Leaves both order dictionaries null, so only the multi-day path can run on an instance
        /// built this way.
        /// </summary>
        public CategoryComparer(List<CombinedCategory> combinedCats, TimeSpan compStartTime)
        {
            this.combinedCats = combinedCats;
            this.competitionNullTime = compStartTime;
            this.allDays = true;
        }

        public int Compare(Person x, Person y)
        {
            if (allDays)
            {
                return MultiDayCompare(x, y);
            }
            return SingleDayCompare(x, y);
            
        }//end Compare

        /// <summary>
        /// Walks combinedCats in list order and returns at the first entry holding any of either
        /// person's per-day category ids. If only one person is in it, that person sorts first. If
        /// both are, DayTimeCompare orders them by current-day start time. For example, with the
        /// list [A, B], x only in B and y only in A, the loop stops at A and returns 1, so y comes
        /// first. It returns 0 when neither person is in any entry.
        /// </summary>
        public int MultiDayCompare(Person x, Person y)
        {
            foreach (CombinedCategory cc in combinedCats)
            {
                List<int> catIds = new List<int>();
                catIds.AddRange(x.CategoriesOfDays.Values);
                List<int> catIds2 = new List<int>();
                catIds2.AddRange(y.CategoriesOfDays.Values);

                bool xExists = cc.ContainsCats(catIds);
                bool yExists = cc.ContainsCats(catIds2);
                if (xExists && yExists)
                {
                    return PersonTimeComparer.DayTimeCompare(x, y, competitionNullTime);
                }
                else if (xExists && !yExists)
                {
                    return -1;
                }
                else if (!xExists && yExists)
                {
                    return 1;
                }
            }// end foreach combinedcats

            //days are equal
            return 0;
        }//end MultiDayCompare


        /// <summary>
        /// Branches on whether each person has a subcategory (id above 0). When both do and share a
        /// category, subcategory order numbers decide, then start time. When exactly one does and
        /// the categories match, that person comes first. When neither does and they share a
        /// positive category, start time decides. In every other case category order numbers
        /// decide, and start time is the last fallback.
        /// </summary>
        public int SingleDayCompare(Person x, Person y)
        {
            if (x.SubCategoryId > 0 && y.SubCategoryId > 0)
            {
                if (x.CategoryId == y.CategoryId)
                {
                    if (x.SubCategoryId == y.SubCategoryId)
                    {
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                    else
                    {
                        //subcats are not the same

                        if (subCatOrders.ContainsKey(x.SubCategoryId) && subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            // A lower subcategory order sorts first. Equal order numbers also
                            // return -1, whichever argument is x.
                            int primaryOrder = subCatOrders[x.SubCategoryId];
                            int secondaryOrder = subCatOrders[y.SubCategoryId];
                            if (primaryOrder > secondaryOrder)
                            {
                                return 1;
                            }
                            return -1;
                        }
                        else if (subCatOrders.ContainsKey(x.SubCategoryId) && !subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            // A subcategory with an order number sorts before one without.
                            return -1;
                        }
                        else if (!subCatOrders.ContainsKey(x.SubCategoryId) && subCatOrders.ContainsKey(y.SubCategoryId))
                        {
                            // Mirror case: only y's subcategory has an order number, so y sorts
                            // first.
                            return 1;
                        }
                        else
                        {
                            // no subcats with order numbers, return time
                            return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                        }
                    }
                }
                else
                {
                    //categories are different, check order numbers

                    if (categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        // Example: x's category has order 3 and y's has order 1, so 1 is returned
                        // and y sorts first.
                        int primaryOrder = categoryOrders[x.CategoryId];
                        int secondaryOrder = categoryOrders[y.CategoryId];
                        if (primaryOrder > secondaryOrder)
                        {
                            return 1;
                        }
                        return -1;
                    }
                    else if (categoryOrders.ContainsKey(x.CategoryId) && !categoryOrders.ContainsKey(y.CategoryId))
                    {
                        // A category with an order number sorts before one without.
                        return -1;
                    }
                    else if (!categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return 1;
                    }
                    else
                    {
                        // Neither category has an order number, so people from different
                        // categories are mixed by start time.
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
            }
            else if (x.SubCategoryId > 0 && y.SubCategoryId <= 0)
            {
                // Same category, but only x has a subcategory, so x sorts before y.
                if (x.CategoryId == y.CategoryId)
                {
                    // subcat ordering is right...
                    return -1;
                }
                else
                {
                    //categories are different, use categories orders
                    if (categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        // Same category-order rule as in the both-subcategories branch.
                        int primaryOrder = categoryOrders[x.CategoryId];
                        int secondaryOrder = categoryOrders[y.CategoryId];
                        if (primaryOrder > secondaryOrder)
                        {
                            return 1;
                        }
                        return -1;
                    }
                    else if (categoryOrders.ContainsKey(x.CategoryId) && !categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return -1;
                    }
                    else if (!categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return 1;
                    }
                    else
                    {
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
            }
            else if (x.SubCategoryId <= 0 && y.SubCategoryId > 0)
            {
                // Same category, but only y has a subcategory, so y sorts first.
                if (x.CategoryId == y.CategoryId)
                {
                    //subcat ordering is wrong 
                    return 1;
                }
                else
                {
                    //categories are different, use categories orders
                    if (categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        // Same category-order rule as above, reached when only y has a
                        // subcategory.
                        int primaryOrder = categoryOrders[x.CategoryId];
                        int secondaryOrder = categoryOrders[y.CategoryId];
                        if (primaryOrder > secondaryOrder)
                        {
                            return 1;
                        }
                        return -1;
                    }
                    else if (categoryOrders.ContainsKey(x.CategoryId) && !categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return -1;
                    }
                    else if (!categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                    {
                        return 1;
                    }
                    else
                    {
                        return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                    }
                }
            }
            else if (x.CategoryId > 0 && y.CategoryId > 0 && x.CategoryId == y.CategoryId)
            {
                //no subcats exist, but categories are the same
                return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
            }
            else
            {
                //no subcats exist, categories are different, check categories orders
                if (categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                {
                    // Also reached when both category ids are equal but not positive; such ids are
                    // looked up in categoryOrders like any others.
                    int primaryOrder = categoryOrders[x.CategoryId];
                    int secondaryOrder = categoryOrders[y.CategoryId];
                    if (primaryOrder > secondaryOrder)
                    {
                        return 1;
                    }
                    return -1;
                }
                else if (categoryOrders.ContainsKey(x.CategoryId) && !categoryOrders.ContainsKey(y.CategoryId))
                {
                    return -1;
                }
                else if (!categoryOrders.ContainsKey(x.CategoryId) && categoryOrders.ContainsKey(y.CategoryId))
                {
                    return 1;
                }
                else
                {
                    // Neither category has an order number, so start time decides.
                    return PersonTimeComparer.TimeCompare(x, y, competitionNullTime);
                }
            }// end else
        }// end SingleDayCompare
    }// end CategoryComparer
}
