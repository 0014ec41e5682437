/*
 * Pairs a category id with a subcategory id and a display name built from both, so a category and
 * its subcategories can be shown in one list. The constructor decides whether the entry is a
 * subcategory from whether a subcategory name was given. Equality compares the id pair, while
 * ToString and the hash use the display name.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    public class SubCategoryWrapper
    {
        private int subCategoryId;
        private int categoryId;
        private string name;
        private bool isSubcategory;

        public int SubCategoryId
        {
            get
            {
                return subCategoryId;
            }
        }

        public int CategoryId
        {
            get
            {
                return categoryId;
            }
        }

        public bool IsSubcategory
        {
            get
            {
                return isSubcategory;
            }
        }

        public override string ToString()
        {
            return name;
        }

        public SubCategoryWrapper(int categoryId, int subCategoryId, string categoryName, string subCategoryName)
        {
            // Only the empty string means no subcategory. "M21" with "" gives "M21" with
            // IsSubcategory false, and "M21" with "A" gives "M21 - A" with true. A null
            // subcategory name is not equal to "", so it gives "M21 - " with true.
            if (subCategoryName == "")
            {
                name = categoryName;
                isSubcategory = false;
            }
            else
            {
                name = categoryName + " - " + subCategoryName;
                isSubcategory = true;
            }

            this.subCategoryId = subCategoryId;
            this.categoryId = categoryId;
        }

        public override bool Equals(object o)
        {
            if (DBNull.Value.Equals(o)) return false;
            SubCategoryWrapper scw = (SubCategoryWrapper)o;
            if (categoryId == scw.categoryId && subCategoryId == scw.subCategoryId)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the display name that ToString returns.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Casting to object keeps the null checks as reference comparisons, and two nulls are
        /// equal.
        /// </summary>
        public static bool operator ==(SubCategoryWrapper scw1, SubCategoryWrapper scw2)
        {
            if (((object)scw1 == null) && ((object)scw2 != null))
            {
                return false;
            }
            if (((object)scw1 != null) && ((object)scw2 == null))
            {
                return false;
            }
            if (((object)scw1 == null) && ((object)scw2 == null))
            {
                return true;
            }
            // Both ids must match, so the same subcategory id under a different category is a
            // different entry.
            if (Object.Equals(scw1.categoryId, scw2.categoryId) && Object.Equals(scw1.subCategoryId, scw2.subCategoryId))
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(SubCategoryWrapper scw1, SubCategoryWrapper scw2)
        {
            if (((object)scw1 == null) && ((object)scw2 != null))
            {
                return true;
            }
            if (((object)scw1 != null) && ((object)scw2 == null))
            {
                return true;
            }
            if (((object)scw1 == null) && ((object)scw2 == null))
            {
                return false;
            }
            // Unequal when either id differs.
            if (scw1.categoryId != scw2.categoryId || scw1.subCategoryId != scw2.subCategoryId)
            {
                return true;
            }
            return false;
        }
    }
}
