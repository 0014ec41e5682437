/*
 * Holds one subcategory of a category: its start number range, first start time, order number and
 * a list of course ids. The DbSubCategory constructor reads the row and then queries the
 * category-course rows for this subcategory, using the row's own connection string. AddCourseId
 * skips ids already present, but CourseIdList hands out the same list for direct edits.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class SubCategory
    {
        /// <summary>
        /// Default 0; only the database constructor and the Id setter change it, and Category keys
        /// its subcategory list by this value.
        /// </summary>
        private int id;
        /// <summary>
        /// Stays -1 unless a constructor or the setter supplies a category, and also when reading
        /// CATEGORYID fails in the database constructor.
        /// </summary>
        private int categoryId = -1;
        private String name = "";
        private int startNumber = 1;
        private int finishNumber = 1;
        private int minCompetitorStartNumber = 1;
        private TimeSpan firstStartTime;
        private ArrayList courseIds;
        private int orderNumber = -1;

        #region Default constructors

        /// <summary>
        /// Default SubCategory constructor.
        /// </summary>
        public SubCategory()
        {
            // Sets a zero first start time and an empty course list; id stays 0, and categoryId
            // and orderNumber stay -1.
            TimeSpan time = new TimeSpan(0, 0, 0);
            this.firstStartTime = time;
            courseIds = new ArrayList();
        }

        /// <summary>
        /// Typical SubCategory constructor.
        /// </summary>
        /// <param name="name">The name of subcategory.</param>
        /// <param name="startNumber">First number to be used in subcategory.</param>
        /// <param name="finishNumber">Last number to be used in subcategory.</param>
        /// <param name="minCompetitorStartNumber">Used if starting chasing start etc. not applied in relay media.</param>
        /// <param name="firstStartTime">First start time of subcategory.</param>
        /// <param name="categoryId">Id of the category.</param>
        /// <param name="orderNumber">Order number of subcategory.</param>
        public SubCategory(String name, int startNumber, int finishNumber, int minCompetitorStartNumber, TimeSpan firstStartTime, int categoryId, int orderNumber)
        {
            this.Name = name;
            this.StartNumber = startNumber;
            this.FinishNumber = finishNumber;
            this.MinCompetitorStartNumber = minCompetitorStartNumber;
            this.FirstStartTime = firstStartTime;
            this.CategoryId = categoryId;
            this.OrderNumber = orderNumber;
            courseIds = new ArrayList();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="subCat">SubCategory object to be copied.</param>
        public SubCategory(SubCategory subCat)
        {
            // Copies everything except Id and the course ids: the copy starts with id 0 and an
            // empty course list.
            this.Name = subCat.Name;
            this.StartNumber = subCat.StartNumber;
            this.FinishNumber = subCat.FinishNumber;
            this.MinCompetitorStartNumber = subCat.MinCompetitorStartNumber;
            this.FirstStartTime = subCat.FirstStartTime;
            this.CategoryId = subCat.CategoryId;
            this.OrderNumber = subCat.OrderNumber;
            courseIds = new ArrayList();
        }

        /// <summary>
        /// Constructor for database read.
        /// </summary>
        /// <param name="dbSubCategory">Database row of the subcategory.</param>
        public SubCategory(DbSubCategory dbSubCategory)
        {
            this.Id = dbSubCategory.ID;
            this.Name = dbSubCategory.NAME;
            this.StartNumber = dbSubCategory.STARTNUMBER;
            this.FinishNumber = dbSubCategory.FINISHNUMBER;
            this.MinCompetitorStartNumber = dbSubCategory.MINCOMPETITORSTARTNUMBER;
            // TimeSpan.Parse throws if FIRSTSTARTTIME is not valid time span text. That also ends
            // the Category database constructor, which builds its subcategories this way.
            this.FirstStartTime = TimeSpan.Parse(dbSubCategory.FIRSTSTARTTIME);

            // Any exception from reading CATEGORYID is swallowed and categoryId keeps -1, so the
            // rest of the row still loads.
            try
            {
                //2.39 has no CATEGORYID in subcategory - don't break on this.
                this.categoryId = dbSubCategory.CATEGORYID;
            }
            catch { }

            this.OrderNumber = dbSubCategory.ORDERNUMBER;
            courseIds = new ArrayList();

            DbCategoryCourse dbCategoryCourse = new DbCategoryCourse(dbSubCategory.ConnectionString);
            // Filters on this.Id, so Id must be set first, as it is at the top of this
            // constructor. Course ids are added in ascending row ID order.
            dbCategoryCourse.Where.SUBCATEGORYID.Value = this.Id;
            dbCategoryCourse.Query.AddOrderBy("ID", MyGeneration.dOOdads.WhereParameter.Dir.ASC);
            if (dbCategoryCourse.Query.Load())
            {
                do
                {
                    courseIds.Add(dbCategoryCourse.COURSEID);
                }
                while (dbCategoryCourse.MoveNext());
            }
        }
        #endregion Default constructors

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public int StartNumber
        {
            get { return startNumber; }
            set { startNumber = value; }
        }

        public int FinishNumber
        {
            get { return finishNumber; }
            set { finishNumber = value; }
        }

        public int MinCompetitorStartNumber
        {
            get { return minCompetitorStartNumber; }
            set { minCompetitorStartNumber = value; }
        }

        public TimeSpan FirstStartTime
        {
            get { return firstStartTime; }
            set { firstStartTime = value; }
        }

        public ArrayList CourseIdList
        {
            // Returns the live list, so changes made through it bypass the duplicate check in
            // AddCourseId.
            get { return courseIds; }
        }

        public int OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }

        #endregion

        #region Public methods
        public void AddCourseId(int id)
        {
            // IndexOf compares the boxed values with Equals, so an id such as 5 added twice is
            // stored only once.
            if (courseIds.IndexOf(id) == -1)
                courseIds.Add(id);
        }

        public void RemoveCourseId(int id)
        {
            // Removes the first matching value; an id that is not in the list leaves it unchanged.
            courseIds.Remove(id);
        }
        #endregion

        #region Overidden methods
        public override String ToString()
        {
            return name;
        }
        #endregion
    }
}
