/*
 * Merges categories that share a name into one CombinedCategory. Its dictionary maps each
 * category's CompetitionId to that category, and ExistsOnDay and GetDays read that key as a day
 * number starting at 1. Combine is the only builder because the constructor is private: it seeds
 * each name with its first category and adds later ones only for new keys. Id, SubCategories and
 * PrizeAmount pass through to the held category only when exactly one is held, and return a
 * neutral value otherwise. IdsForSql and the GetDays overloads turn the held categories into text
 * for queries and for display.
 */
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
    public class CombinedCategory
    {
        #region Properties

        public string Name { get; private set; }

        /// <summary>
        /// Maps CompetitionId to the category for that day; the constructor puts one entry in, and
        /// Combine adds at most one more per key.
        /// </summary>
        private Dictionary<int, Category> categoriesOfDays;

        #endregion


        /// <summary>
        /// Private, so instances come only from Combine; a null cat throws when its CompetitionId
        /// is read.
        /// </summary>
        private CombinedCategory(string name, Category cat)
        {
            Name = name;
            categoriesOfDays = new Dictionary<int, Category>();
            categoriesOfDays.Add(cat.CompetitionId, cat);
        }

        /// <summary>
        /// Returns the held dictionary itself, not a copy, so adding or removing through it changes
        /// this object.
        /// </summary>
        public Dictionary<int, Category> Categories
        {
            get { return categoriesOfDays; }
        }

        public int Id
        {
            get
            {
                // Only a single held category has a meaningful Id, so a name combined over two
                // days gives -1.
                if (categoriesOfDays.Count > 1 || categoriesOfDays.Count < 1)
                {
                    return -1;
                }
                else
                {
                    // Dictionary values can't be indexed, so they are copied to a list to reach
                    // the one element.
                    List<Category> cats = new List<Category>();
                    cats.AddRange(categoriesOfDays.Values);
                    return cats[0].Id;
                }
            }
        }

        /// <summary>
        /// Returns a String with the Ids of the categories. 
        /// For using it in Sql statements.
        /// </summary>
        public string IdsForSql
        {
            get
            {
                // Example: held ids 12 and 15 give "12,15", and with no categories the result
                // stays "". The first id is added without a leading comma.
                string result = "";
                foreach (Category c in categoriesOfDays.Values)
                {
                    if (result == "") { result += c.Id.ToString(); }
                    else { result += ("," + c.Id.ToString()); }
                }
                return result;
            }
        }

        /// <summary>
        /// Checks, whether the CombinedCategory exists on the day which is submitted.
        /// The days start with 1.
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public bool ExistsOnDay(int day)
        {
            // Keys are CompetitionId values, so this is true only when a category was combined in
            // under that number.
            if (categoriesOfDays != null && categoriesOfDays.ContainsKey(day))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks, whether the CombinedCategory contains one of the categories for the submitted Ids.
        /// </summary>
        /// <param name="catIds"></param>
        /// <returns></returns>
        public bool ContainsCats(List<int> catIds)
        {
            if (categoriesOfDays != null)
            {
                // Returns true on the first held category whose Id is in catIds; an empty catIds
                // list gives false.
                foreach (Category cat in categoriesOfDays.Values)
                {
                    if (catIds.Contains(cat.Id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public SortedList<int, SubCategory> SubCategories
        {
            get
            {
                // When not exactly one category is held, a fresh empty list is returned rather
                // than null; with one category, that category's own list is returned, not a copy.
                if (categoriesOfDays.Count > 1 || categoriesOfDays.Count < 1)
                {
                    return new SortedList<int,SubCategory>();
                }
                else
                {
                    List<Category> cats = new List<Category>();
                    cats.AddRange(categoriesOfDays.Values);
                    return cats[0].SubCategories;
                }
            }
        }

        public int PrizeAmount
        {
            get
            {
                // Two or more days, or none, give 0 rather than a summed amount.
                if (categoriesOfDays.Count > 1 || categoriesOfDays.Count < 1)
                {
                    return 0;
                }
                else
                {
                    List<Category> cats = new List<Category>();
                    cats.AddRange(categoriesOfDays.Values);
                    return cats[0].PrizeAmount;
                }
            }
        }

        /// <summary>
        /// Combines the categories that have the same name.
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public static List<CombinedCategory> Combine(Category[] categories)
        {
            List<CombinedCategory> result = new List<CombinedCategory>();
            Dictionary<string, CombinedCategory> tempResult = new Dictionary<string, CombinedCategory>();

            // A null array gives an empty list.
            if (categories != null)
            {
                foreach (Category cat in categories)
                {
                    // Categories are grouped by exact Name match, and the first one with a name
                    // fixes the combined name.
                    if (tempResult.ContainsKey(cat.Name))
                    {
                        // A second category with the same name and CompetitionId is skipped, so
                        // the earlier one stays.
                        if (!tempResult[cat.Name].categoriesOfDays.ContainsKey(cat.CompetitionId))
                        {
                            tempResult[cat.Name].categoriesOfDays.Add(cat.CompetitionId, cat);
                        }
                    }
                    else
                    {
                        tempResult.Add(cat.Name, new CombinedCategory(cat.Name, cat));
                    }
                }
            }
            if (tempResult.Count > 0)
            {
                result.AddRange(tempResult.Values);
            }
            return result;
        }

        /// <summary>
        /// The same dictionary as Categories, returned by reference.
        /// </summary>
        public Dictionary<int, Category> GetDays()
        {
            return categoriesOfDays;
        }

        /*
         * Example: a categeory is on day 1, 2, 4 and 5
         *     returnAll == true:  1245
         *     returnAll == false: [1245]
         *      
         * Example: the category is only on day 2
         *     returnAll == true:  2
         *     returnAll == false: [2]
         *           
         * Example: the category is on all days
         *     returnAll == false: "" (empty string)
         * 
         */
        public string GetDays(int dayCount, bool returnAll)
        {
            // Example: dayCount 5 with days 1, 2, 4 and 5 gives "[1245]", or "1245" with
            // returnAll. Keys above dayCount are never read.
            string result = "[";
            if (returnAll) { result = ""; }
            // Stays true only if every day from 1 to dayCount is held; with dayCount 0 the loop
            // never runs and both modes return "".
            bool allDaysExists = true;

            for (int i = 1; i <= dayCount; i++)
            {
                if (categoriesOfDays.ContainsKey(i))
                {
                    result += i.ToString();
                }
                else
                {
                    allDaysExists = false;
                }
            }
            // In bracket mode a category present on all days shows as an empty string instead of
            // the full day list, while returnAll always lists the days.
            if (allDaysExists && !returnAll)
            {
                result = "";
            }
            else if (!returnAll)
            {
                result += "]";
            }
            return result;
        }

        public string GetDays(Person p)
        {
            // Compares the person's day-to-category-id map with this object's days, and lists the
            // days where both name the same category id.
            string result = "[";
            bool alldaysSame = true;
            foreach (int day in p.CategoriesOfDays.Keys)
            {
                // Example: the person has day 1 in category 7 and day 2 in category 9, and this
                // object holds day 1 as category 7 and day 2 as category 8; the result is "[1]".
                int catId = p.CategoriesOfDays[day];
                if (categoriesOfDays.ContainsKey(day))
                {
                    if (categoriesOfDays[day].Id == catId)
                    {
                        result += day.ToString();
                    }
                    else
                    {
                        alldaysSame = false;
                    }
                }
                else
                {
                    // A person's day missing here counts as a mismatch just like a differing id;
                    // days held here but absent for the person are not checked.
                    alldaysSame = false;
                }
            }
            // If every one of the person's days matches, including when the person has no days at
            // all, the result is "".
            if (alldaysSame)
            {
                result = "";
            }
            else
            {
                result += "]";
            }
            return result;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
