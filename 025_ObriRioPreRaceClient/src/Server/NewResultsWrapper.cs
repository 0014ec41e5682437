/*
 * Names a category, a subcategory and a list of person ids whose results UpdateLocalDb reloads
 * from the database. The constructor starts the list with one id, and Persons returns the list
 * itself, so callers can add more ids through it. Equals, == and != compare only categoryId and
 * subCategoryId and ignore the persons, so two wrappers for different people in the same
 * subcategory are equal.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewResultsWrapper
    {
        private int categoryId = -1;
        private int subCategoryId = -1;
        private List<int> persons;

        public int CategoryId
        {
            get { return categoryId; }
        }
        public int SubCategoryId
        {
            get { return subCategoryId; }
        }
        public List<int> Persons
        {
            get { return persons; }
        }

        public NewResultsWrapper(int categoryId, int subCategoryid, int personId)
        {
            this.persons = new List<int>();
            this.persons.Add(personId);
            this.categoryId = categoryId;
            this.subCategoryId = subCategoryid;
        }

        public override bool Equals(object o)
        {
            // The cast below is unchecked, so Equals(null) throws NullReferenceException and an
            // object of another type throws InvalidCastException. Only DBNull.Value returns false.
            if (DBNull.Value.Equals(o))
            {
                return false;
            }
            if ((categoryId == ((NewResultsWrapper)o).categoryId) && subCategoryId == ((NewResultsWrapper)o).subCategoryId)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// ToString is not overridden here, so object.ToString gives the type name and all
        /// instances of one type share a hash code. This stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
        /// <summary>
        /// The operands are cast to object so that the null tests compare references instead of
        /// calling this operator again. Two nulls are equal, and one null is unequal.
        /// </summary>
        public static bool operator ==(NewResultsWrapper cp1, NewResultsWrapper cp2)
        {
            //In case cp1 is null
            if (((object)cp1) == null && ((object)cp2) != null)
            {
                return false;
            }
            //In case cp2 is null
            if (((object)cp1) != null && ((object)cp2) == null)
            {
                return false;
            }

            if (((object)cp1) == null && ((object)cp2) == null)
            {
                return true;
            }

            if (Object.Equals(cp1.categoryId, cp2.categoryId) && Object.Equals(cp1.subCategoryId, cp2.subCategoryId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the exact opposite of == in every case, including the null cases.
        /// </summary>
        public static bool operator !=(NewResultsWrapper cp1, NewResultsWrapper cp2)
        {
            //In case cp1 is null
            if (((object)cp1) == null && ((object)cp2) != null)
            {
                return true;
            }
            //In case cp2 is null
            if (((object)cp1) != null && ((object)cp2) == null)
            {
                return true;
            }

            if (((object)cp1) == null && ((object)cp2) == null)
            {
                return false;
            }

            if (cp1.categoryId != cp2.categoryId || cp1.subCategoryId != cp2.subCategoryId)
            {
                return true;
            }
            return false;
        }
    }
}
