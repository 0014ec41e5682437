/*
 * Identifies new results for one category and subcategory pair, starting with a single person in
 * Persons. Equals and the == and != operators compare only the two ids, so wrappers for different
 * persons in the same subcategory count as equal. Persons returns the list itself, so callers can
 * append further person ids to a wrapper already found equal.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewResultsWrapper{
        
        private List<int> persons;
        public int CategoryId
        {
            get
            {
                return this.categoryId;
            }
        }
        
        public int SubCategoryId
        {
            get {
                return this.subCategoryId;
            }
        }
        
        /// <summary>
        /// The -1 defaults are always overwritten by the only constructor.
        /// </summary>
        private int categoryId=-1;
        private int subCategoryId=-1;

        public List<int> Persons
        {
            get
            {
                return this.persons;
            }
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
            // DBNull, null and any non-wrapper compare unequal; a subclass such as
            // NewSplitTimeWrapper passes the type test and is compared by ids alone.
            if (DBNull.Value.Equals(o) || !(o is NewResultsWrapper)){
                return false;
            }
            if (this.categoryId == ((NewResultsWrapper)o).categoryId && this.subCategoryId==((NewResultsWrapper)o).subCategoryId){
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // ToString is not overridden in this class, so Object.ToString yields the type name
            // and every instance of one type hashes alike, consistent with the id-based Equals.
            return this.ToString().GetHashCode();
        }

        public static bool operator == (NewResultsWrapper cp1, NewResultsWrapper cp2)
        {
	        // Casting to object makes these null tests compare references instead of calling this
	        // operator again; two nulls are equal, one null is not.
	        if ((object) cp1 == null && (object) cp2 != null) {
		        return false;
	        }

	        if ((object) cp1 != null && (object) cp2 == null) {
		        return false;
	        }

	        if ((object) cp1 == null && (object) cp2 == null) {
		        return true;
	        }
	
	        if (Object.Equals(cp1.categoryId, cp2.categoryId) && Object.Equals(cp1.subCategoryId, cp2.subCategoryId)){
		        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Returns exactly the negation of ==, with the same null handling and the same two ids
        /// compared.
        /// </summary>
        public static bool operator !=(NewResultsWrapper cp1, NewResultsWrapper cp2)
        {
            if ((object) cp1 == null && (object) cp2 != null) {
		        return true;
	        }

	        if ((object) cp1 != null && (object) cp2 == null) {
		        return true;
	        }

	        if ((object) cp1 == null && (object) cp2 == null) {
		        return false;
	        }

            if (cp1.categoryId != cp2.categoryId || cp1.subCategoryId!=cp2.subCategoryId){
		        return true;
	        }
	        return false;
        }
    }
}
