/*
 * Reads and writes a Firebird competition database, turning rows into domain objects
 * (competitions, categories, subcategories, courses, controlpoints, persons, results, teams and
 * legs) and saving those objects back. Simple lookups go through the MyGeneration dOOdads entity
 * classes, while person, result and wakeup writes use raw FbCommand SQL on a connection the method
 * opens and closes itself. Most queries are scoped to the static Database.CurrentCompetitionDay,
 * so callers must set that day before reading or writing day-specific data. Multi-step writes run
 * in one FbTransaction and queue wakeup messages, one per WAKEUPSETTING row, in that same
 * transaction, so the data change and its notifications commit or roll back together. Schema
 * upgrades run numbered SQL scripts in revision order and then stamp the database with revision
 * 14.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MyGeneration.dOOdads;
using ObriRio.UtilityClasses;
using FirebirdSql.Data.FirebirdClient;
using System.Runtime.InteropServices;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Every method opens its own short-lived connection or entity object from the connection
    /// strings inherited from Database, so no connection or transaction is held between calls, and
    /// a caller cannot join two calls into one transaction.
    /// </summary>
    public class CompetitionDatabase : Database
    {
        /// <summary>
        /// Holds the constructor argument as given. The parameterless constructor leaves it empty.
        /// The methods in this class connect through the inherited connection strings, not through
        /// this field.
        /// </summary>
        public string dbNameOrIp = "";
        /// <summary>
        /// Passes true for checkConnection to the base constructor, so this overload always asks
        /// the base class to check the connection.
        /// </summary>
        public CompetitionDatabase(string dbNameOrIp)
            : base(dbNameOrIp, true)
        {
            this.dbNameOrIp = dbNameOrIp;
        }

        /// <summary>
        /// Lets the caller decide whether the base constructor checks the connection, for example
        /// when a database that may be unreachable is only being configured.
        /// </summary>
        public CompetitionDatabase(string dbNameOrIp, bool checkConnection)
            : base(dbNameOrIp, checkConnection)
        {
            this.dbNameOrIp = dbNameOrIp;
        }
        /// <summary>
        /// Uses the base default constructor and leaves dbNameOrIp empty.
        /// </summary>
        public CompetitionDatabase()
        {
        }

        /// <summary>
        /// Classifies a Firebird error code as a lost connection when it equals one of two fixed
        /// codes. Callers use the result to report a lost connection through a flag or a false
        /// return instead of rethrowing. Every other code gives false.
        /// </summary>
        private bool FbConnectionError(int errorCode)
        {
            if (errorCode == -2147467259 || errorCode == 335544344)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts a null transaction and swallows any exception from Rollback. Catch blocks can
        /// call it first and still go on to report or rethrow the exception that caused the
        /// failure.
        /// </summary>
        private void RollBack(FbTransaction transaction)
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true when any repair query matched rows. Broken persons or teams are deleted,
        /// and nameless courses and categories get unique placeholder names built from "ERR". The
        /// team branch runs when the current day's competition type is TEAM, and the individual
        /// branch runs otherwise. Person and team deletions are not wrapped in a shared
        /// transaction, so earlier deletions stay in place when a later step fails.
        /// </summary>
        public bool RepairDatabase()
        {
            bool result = false;
            // GetCompetition reads the current day's COMPETITION row. Its CompetitionType decides
            // whether teams or individual persons are checked.
            if (GetCompetition().CompetitionType == CompetitionType.TEAM)
            {
                // A team is treated as broken when its club name is null or empty, or when it has
                // no valid category (id below 1).
                List<Team> teams = GetTeamsBySql("SELECT * FROM TEAM WHERE CLUBNAME IS NULL OR CLUBNAME = '' OR  CATEGORY_ID < 1");
                if (teams.Count > 0)
                {
                    result = true;
                    // Deleting teams also deletes every person reached through those teams' legs.
                    DeleteTeams(teams);
                }
                // In a team competition, every person should belong to a leg. Persons with no
                // LEG_PERSON row are orphans and are removed.
                Person[] persons = GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    " WHERE pd.PERSON_ID = p.ID AND p.ID NOT IN (SELECT PERSON_ID FROM LEG_PERSON)");
                if (persons != null && persons.Length > 0)
                {
                    List<int> personIds = new List<int>();
                    foreach (Person p in persons)
                    {
                        personIds.Add(p.Id);
                    }
                    // Deletes all orphans in batches within one transaction. A failure there is
                    // traced inside the batch delete, not thrown.
                    RemovePersons(personIds);
                    result = true;
                }
            }
            else
            {
                try
                {
                    // In an individual competition, a person is broken when their name is null or
                    // empty, or when their category id for a day is below 1.
                    Person[] persons = GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '' OR pd.CATEGORYID < 1)");
                    // GetPersonsBySql returns null rather than an empty array when nothing
                    // matches, so a non-null result means at least one broken person was found.
                    if (persons != null)
                    {
                        result = true;
                        foreach (Person p in persons)
                        {
                            // Each person is removed in its own try, so one failing delete is
                            // traced and the rest are still attempted.
                            try
                            {
                                RemovePerson(p.Id);
                            }
                            catch (Exception e)
                            {
                                ErrorHandler.Trace(e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }

            // Placeholder names are this base alone, or the base followed by the shared counter.
            string nameBase = "ERR";

            // course name
            int index = 1;
            // The counter starts at 1 and is not reset between courses. Trace: the first nameless
            // course gets "ERR". For the second, "ERR" is taken, so the counter moves to 2 and it
            // gets "ERR2". The third gets "ERR3".
            try
            {
                // Only courses whose NAME is SQL NULL are renamed. Empty-string names are not
                // matched here.
                Course[] courses = GetCoursesBySql("SELECT * FROM COURSE WHERE NAME IS NULL");
                if (courses != null)
                {
                    // GetCoursesBySql returns null when no row matched, so reaching here means at
                    // least one nameless course exists.
                    result = true;
                    foreach (Course course in courses)
                    {
                        try
                        {
                            string name = nameBase;
                            // Probes candidate names until one is unused. The loop ends only
                            // through the break after a successful rename, or through an
                            // exception, which the per-course catch traces.
                            do
                            {
                                string sql = string.Format("SELECT * FROM COURSE WHERE NAME = '{0}'", Utilities.FormatDatabaseString(name));
                                Course[] confCourses = GetCoursesBySql(sql);
                                // A null result means no course has the candidate name, so the
                                // name is free to assign.
                                if (confCourses == null)
                                {
                                    course.Name = name;
                                    // ModifyCourse also rewrites the course's controlpoint links
                                    // from the in-memory course, not only its name.
                                    ModifyCourse(course);
                                    break;
                                }
                                else
                                {
                                    // Incremented before building the next candidate, so after
                                    // "ERR" the next course candidate is "ERR2", never "ERR1".
                                    index++;
                                    name = string.Format("{0}{1}", nameBase, index);
                                }
                            }
                            while (true);
                        }
                        catch (Exception e)
                        {
                            ErrorHandler.Trace(e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }

            // category name
            index = 0;
            // The counter is reset to 0 for categories, so the candidates run "ERR", "ERR1",
            // "ERR2" and so on, a different sequence from the courses.
            try
            {
                // Ordering by ORDERNUMBER gives the lowest-ordered nameless category the plain
                // "ERR" name.
                Category[] categories = GetCategoriesBySql("SELECT * FROM CATEGORY WHERE NAME IS NULL ORDER BY ORDERNUMBER");
                if (categories != null)
                {
                    result = true;
                    // This try surrounds the whole category loop, so one failing rename stops the
                    // remaining categories. Courses, by contrast, are handled one by one.
                    try
                    {
                        foreach (Category category in categories)
                        {
                            string name = nameBase;
                            do
                            {
                                // The conflict check covers categories of every day, because there
                                // is no COMPETITION_ID filter, so placeholder names are unique
                                // across the whole database.
                                string sql = string.Format("SELECT * FROM CATEGORY WHERE NAME = '{0}' ORDER BY ORDERNUMBER",
                                    Utilities.FormatDatabaseString(name));
                                Category[] confCategories = GetCategoriesBySql(sql);
                                if (confCategories == null)
                                {
                                    category.Name = name;
                                    ModifyCategory(category);
                                    break;
                                }
                                else
                                {
                                    index++;
                                    name = string.Format("{0}{1}", nameBase, index);
                                }
                            }
                            while (true);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorHandler.Trace(e);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            return result;
        }

        /// <summary>
        /// Each competition day is one COMPETITION row loaded by its day number, so the row count
        /// is the number of days.
        /// </summary>
        public int GetDayCount()
        {
            return GetCountBySql("SELECT COUNT(*) FROM COMPETITION");
        }

        /// <summary>
        /// Inserts a new COMPETITION row from the object. Unlike AddCategory, the generated id is
        /// not copied back to the object.
        /// </summary>
        public void AddCompetition(Competition competition)
        {
            DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
            dbCompetition.AddNew();
            dbCompetition.SetDataFrom(competition);
            dbCompetition.Save();
        }

        /// <summary>
        /// Does nothing when no row has the object's id. No error is raised for a missing row.
        /// </summary>
        public void ModifyCompetition(Competition competition)
        {
            DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
            if (dbCompetition.LoadByPrimaryKey(competition.Id))
            {
                dbCompetition.SetDataFrom(competition);
                dbCompetition.Save();
            }
        }

        public Competition GetCompetition()
        {
            return GetCompetition(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Returns null when the day has no COMPETITION row. Callers that read properties directly
        /// from the result need the row to exist.
        /// </summary>
        public Competition GetCompetition(Day day)
        {
            Competition competition = null;
            DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
            if (dbCompetition.LoadByPrimaryKey(day.CompetitionDay))
            {
                competition = new Competition(dbCompetition);
            }
            return competition;
        }

        /// <summary>
        /// Returns null rather than an empty array when the table has no rows. Otherwise it returns
        /// one object per row, in the order the load returns them.
        /// </summary>
        public Competition[] GetCompetitions()
        {
            Competition[] competitions = null;
            DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
            if (dbCompetition.LoadAll())
            {
                int competitionCount = dbCompetition.RowCount;
                competitions = new Competition[competitionCount];
                int i = 0;
                // A successful load leaves the first row current, so the do-while builds that row
                // before MoveNext advances. The array size from RowCount matches the number of
                // iterations.
                do
                {
                    competitions[i] = new Competition(dbCompetition);
                    i++;
                }
                while (dbCompetition.MoveNext());
            }
            return competitions;
        }

        /// <summary>
        /// Retrieves the liveId.
        /// </summary>
        /// <returns>the liveId, or zero if there was an exception or the value was not set</returns>
        public int GetLiveId()
        {
            int liveId = 0;
            try
            {
                DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
                // LIVE_ID is the column that the revision-9 upgrade adds and fills with 0, so
                // older rows read as 0 as well.
                if (dbCompetition.LoadByPrimaryKey(Database.CurrentCompetitionDay.CompetitionDay))
                {
                    liveId = dbCompetition.LIVE_ID;
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            return liveId;
        }

        /// <summary>
        /// Exceptions propagate here, unlike in GetLiveId. When the current day has no row, nothing
        /// is written.
        /// </summary>
        public void SetLiveId(int liveId)
        {
            DbCompetition dbCompetition = new DbCompetition(dbConnectionString);
            if (dbCompetition.LoadByPrimaryKey(Database.CurrentCompetitionDay.CompetitionDay))
            {
                dbCompetition.LIVE_ID = liveId;
                dbCompetition.Save();
            }
        }


        /// <summary>
        /// The generated id is copied back after Save, so callers can use the category at once to
        /// add subcategories or persons.
        /// </summary>
        public void AddCategory(Category category)
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            dbCategory.AddNew();
            dbCategory.SetDataFrom(category);
            dbCategory.Save();
            category.Id = dbCategory.ID;
        }
        /// <summary>
        /// The order matters. The subcategory row is saved first so that its generated id exists
        /// before the course links that refer to it are written. The in-memory category is updated
        /// last, and the category row itself is not saved here.
        /// </summary>
        public void AddSubCategory(Category category, SubCategory subCategory)
        {   
            DbSubCategory dbSub = new DbSubCategory(dbConnectionString);
            dbSub.AddNew();
            dbSub.SetDataFrom(subCategory);
            dbSub.Save();
            subCategory.Id = dbSub.ID;
            dbSub.AddAllCourseIdsFrom(subCategory);
            
            category.AddSubCategory(subCategory);
        }

        /// <summary>
        /// Removes all categories
        /// </summary>
        public void RemoveCategories()
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            // When the table is empty, LoadAll returns false and nothing is deleted. Otherwise
            // DeleteAll marks the loaded rows and Save writes the deletions.
            if (dbCategory.LoadAll())
            {
                dbCategory.DeleteAll();
                dbCategory.Save();
            }
        }

        /// <summary>
        /// Deletes the category row with this id if it exists. Rows that refer to it are not
        /// touched here.
        /// </summary>
        public void RemoveCategoryByPrimaryKey(int id)
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (dbCategory.LoadByPrimaryKey(id))
            {
                dbCategory.MarkAsDeleted();
                dbCategory.Save();
            }
        }

        /// <summary>
        /// The in-memory category is updated before the row is deleted, so the object reflects the
        /// removal even when no row with that id exists.
        /// </summary>
        public void RemoveSubCategory(Category category, int idToRemove)
        {            
            category.RemoveControlpointFromList(idToRemove);
			
            DbSubCategory dbSub = new DbSubCategory(dbConnectionString);
            if (dbSub.LoadByPrimaryKey(idToRemove))
            {
                dbSub.MarkAsDeleted();
                dbSub.Save();
            }
        }

        /// <summary>
        /// Saves the category's own fields only when its row exists, but the subcategory loop runs
        /// either way. Subcategories that have no row are skipped, not inserted, so new
        /// subcategories must go through AddSubCategory.
        /// </summary>
        public void ModifyCategory(Category category)
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);            
            if (dbCategory.LoadByPrimaryKey(category.Id))
            {
                dbCategory.SetDataFrom(category);
                dbCategory.Save();
            }

            foreach (KeyValuePair<int, SubCategory> pair in category.SubCategories)
            {
                SubCategory subCategory = pair.Value;
                DbSubCategory dbSub = new DbSubCategory(dbConnectionString);
                // For each stored subcategory, its fields are saved and then its course links are
                // replaced, first removing all of them and then re-adding the ones in the object,
                // so links dropped from the object disappear from the database.
                if (dbSub.LoadByPrimaryKey(subCategory.Id))
                {
                    dbSub.SetDataFrom(subCategory);
                    dbSub.Save();
                    dbSub.RemoveAllSubCategoryCourseIds(subCategory);
                    dbSub.AddAllCourseIdsFrom(subCategory);
                }
            }
        }

        /// <summary>
        /// Returns 0 both when the current day has no categories and when the load fails to return
        /// rows.
        /// </summary>
        public int CategoryCountOfCurrentDay()
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            dbCategory.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbCategory.Query.Load())
            {
                return dbCategory.RowCount;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when no category has this id. The id is not limited to the current day.
        /// </summary>
        public Category GetCategoryByPrimayKey(int id)
        {
            Category category = null;
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (dbCategory.LoadByPrimaryKey(id))
            {
                category = new Category(dbCategory);
            }
            return category;
        }

        /// <summary>
        /// Matches the exact name within one day. When several rows match, the category is built
        /// from the row the load leaves current, and the others are ignored.
        /// </summary>
        public Category GetCategoryByNameOfDay(string name, Day day)
        {
            DbCategory dbCategory = null;
            {
                dbCategory = new DbCategory(dbConnectionString);
                dbCategory.Where.NAME.Value = name;
                dbCategory.Where.COMPETITION_ID.Value = day.CompetitionDay;
            }
            if (dbCategory.Query.Load())
            {
                return new Category(dbCategory);
            }
            return null;
        }

        public Category GetCategoryByNameOfCurrentDay(string name)
        {
            return GetCategoryByNameOfDay(name, Database.CurrentCompetitionDay);
        }

        public Category[] GetCategoriesOfCurrentDay()
        {
            return GetCategoriesOfDay(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Returns null rather than an empty array when the day has no categories. A null day reads
        /// categories of all days.
        /// </summary>
        public Category[] GetCategoriesOfDay(Day day)
        {
            Dictionary<int, Category> categories = GetCategoriesOfDayById(day);
            if (categories.Any())
            {
                return categories.Values.ToArray();
            }
            return null;
        }

        public Dictionary<int, Category> GetCategoriesOfCurrentDayById()
        {
            return GetCategoriesOfDayById(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Never returns null. When nothing matches, the dictionary is empty. A null day drops the
        /// day filter, so categories of every day are read. Rows come in ORDERNUMBER order, and if
        /// an id repeats, the first row read for it is kept.
        /// </summary>
        public Dictionary<int, Category> GetCategoriesOfDayById(Day day)
        {
            Dictionary<int, Category> categories = new Dictionary<int, Category>();
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (day != null)
            {
                dbCategory.Where.COMPETITION_ID.Value = day.CompetitionDay;
            }
            dbCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
            if (dbCategory.Query.Load())
            {
                do
                {
                    Category category = new Category(dbCategory);
                    if (!categories.ContainsKey(category.Id))
                    {
                        categories.Add(category.Id, category);
                    }
                }
                while (dbCategory.MoveNext());
            }
            return categories;
        }

        /// <summary>
        /// Passing null to GetCategoriesOfDay removes the day filter, so this returns every
        /// category of every day, or null when there are none.
        /// </summary>
        public virtual Category[] GetAllCategories()
        {
            return GetCategoriesOfDay(null);
        }

        /// <summary>
        /// Runs the given SQL text exactly as written, so the caller builds the whole statement and
        /// must select CATEGORY columns. Returns null when no row comes back.
        /// </summary>
        public Category[] GetCategoriesBySql(string sql)
        {
            Category[] categories = null;
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (dbCategory.CustomLoad(sql))
            {
                int categoryCount = dbCategory.RowCount;
                categories = new Category[categoryCount];
                int i = 0;
                do
                {
                    categories[i] = new Category(dbCategory);
                    i++;
                }
                while (dbCategory.MoveNext());
            }
            return categories;
        }

        /// <summary>
        /// The course-based selection happens in LoadWithCourseId. This method only turns the
        /// loaded rows into objects, or returns null when there are none.
        /// </summary>
        public Category[] GetCategoriesOfCourse(int courseId)
        {
            Category[] categories = null;
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (dbCategory.LoadWithCourseId(courseId))
            {
                int categoryCount = dbCategory.RowCount;
                categories = new Category[categoryCount];
                int i = 0;
                do
                {
                    categories[i] = new Category(dbCategory);
                    i++;
                }
                while (dbCategory.MoveNext());
            }
            return categories;
        }

        /// <summary>
        /// Same conversion as GetCategoriesOfCourse, with the row selection done by
        /// LoadWithStartNumber.
        /// </summary>
        public Category[] GetCategoriesOfStart(int startNumber)
        {
            Category[] categories = null;
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            if (dbCategory.LoadWithStartNumber(startNumber))
            {
                int categoryCount = dbCategory.RowCount;
                categories = new Category[categoryCount];
                int i = 0;
                do
                {
                    categories[i] = new Category(dbCategory);
                    i++;
                }
                while (dbCategory.MoveNext());
            }
            return categories;
        }

        /// <summary>
        /// Reads subcategories of every category and day, ordered by ORDERNUMBER. Returns null when
        /// the table is empty.
        /// </summary>
        public SubCategory[] GetAllSubcategories()
        {
            SubCategory[] subCategories = null;
            DbSubCategory dbSubCategory = new DbSubCategory(dbConnectionString);
            dbSubCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
            if (dbSubCategory.Query.Load())
            {
                int subCategoryCount = dbSubCategory.RowCount;
                subCategories = new SubCategory[subCategoryCount];
                int i = 0;
                do
                {
                    subCategories[i] = new SubCategory(dbSubCategory);
                    i++;
                }
                while (dbSubCategory.MoveNext());
            }
            return subCategories;
        }

        /// <summary>
        /// catIdIsStartnumber chooses whether catId is matched against STARTNUMBER or CATEGORYID.
        /// An empty subCatName adds no name filter, so every subcategory of that category or start
        /// number is returned. Returns null when nothing matches.
        /// </summary>
        public SubCategory[] GetSubcategories(int catId, string subCatName, bool catIdIsStartnumber)
        {
            SubCategory[] subCategories = null;
            DbSubCategory dbSubCategory = new DbSubCategory(dbConnectionString);
            if (catIdIsStartnumber)
            {
                dbSubCategory.Where.STARTNUMBER.Value = catId;
            }
            else
            {
                dbSubCategory.Where.CATEGORYID.Value = catId;
            }
            if (subCatName != "")
            {
                dbSubCategory.Where.NAME.Value = subCatName;
            }
            dbSubCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
            if (dbSubCategory.Query.Load())
            {
                int subCategoryCount = dbSubCategory.RowCount;
                subCategories = new SubCategory[subCategoryCount];
                int i = 0;
                do
                {
                    subCategories[i] = new SubCategory(dbSubCategory);
                    i++;
                }
                while (dbSubCategory.MoveNext());
            }
            return subCategories;
        }

        /// <summary>
        /// Returns null when no subcategory has this id.
        /// </summary>
        public SubCategory GetSubcategoryByPrimaryKey(int subCatId)
        {
            SubCategory subCategory = null;
            DbSubCategory dbSubCategory = new DbSubCategory(dbConnectionString);
            if (dbSubCategory.LoadByPrimaryKey(subCatId))
            {
                subCategory = new SubCategory(dbSubCategory);
            }
            return subCategory;
        }

        /// <summary>
        /// Changes categories to their new order-number set in categories -parameter.
        /// </summary>
        /// <param name="categories">Category-array containing categories with order numbers set as they should be</param>
        /// <returns>Boolean value indicating whether saving was successful or not.</returns>
        public bool ModifyCategories(Category[] categories)
        {
            bool result = true;
            try
            {
                // Each category is saved separately, outside any transaction, so categories saved
                // before a failure keep their new values while the method reports false.
                foreach (Category category in categories)
                {
                    DbCategory dbCategory = new DbCategory(dbConnectionString);
                    if (dbCategory.LoadByPrimaryKey(category.Id))
                    {
                        dbCategory.SetDataFrom(category);
                        dbCategory.Save();
                    }
                    else
                    {
                        // A category id with no row stops the loop through the catch below, and
                        // the remaining categories are not saved.
                        throw new Exception("ModifyCategories failed");
                    }
                }
            }
            catch (Exception e)
            {
                result = false;
                ErrorHandler.Trace(e);
            }
            return result;
        }

        /// <summary>
        /// The result check itself is done by the entity class. This method only creates it on the
        /// current connection string.
        /// </summary>
        public bool SubCategoryHasResults(int subCatId)
        {
            DbSubCategory dbSubCategory = new DbSubCategory(dbConnectionString);
            return dbSubCategory.HasResults(subCatId);
        }

        /// <summary>
        /// Delegates the check to the category entity, in the same way as SubCategoryHasResults.
        /// </summary>
        public bool CategoryHasResults(int catId)
        {
            DbCategory dbCategory = new DbCategory(dbConnectionString);
            return dbCategory.HasResults(catId);
        }

        /// <summary>
        /// Runs on the caller's connection and transaction, so its updates commit or roll back
        /// together with the caller's other changes. Each category's two time fields are written as
        /// strings from ToString, and only the first subcategory in SubCategories.Values gets its
        /// FIRSTSTARTTIME updated.
        /// </summary>
        private static void modifyCategories(List<Category> categories, FbConnection connection, FbTransaction transaction)
        {
            using (FbCommand cmdUpdateCategory = new FbCommand(
                "UPDATE CATEGORY SET LEG_FINISH_ENDTIME = @LEG_FINISH_ENDTIME, RELAY_MASS_STARTTIME = @RELAY_MASS_STARTTIME WHERE ID = @ID",
                connection, transaction))
            {
                using (FbCommand cmdUpdateSubCategory = new FbCommand(
                    "UPDATE SUBCATEGORY SET FIRSTSTARTTIME = @FIRSTSTARTTIME WHERE ID = @ID",
                    connection, transaction))
                {
                    foreach (Category c in categories)
                    {
                        // Both commands are reused for every category, so their parameters are
                        // cleared before each set is added.
                        cmdUpdateCategory.Parameters.Clear();
                        cmdUpdateCategory.Parameters.Add("@ID", c.Id);
                        cmdUpdateCategory.Parameters.Add("@LEG_FINISH_ENDTIME",
                            Utilities.FormatDatabaseString(c.LegFinishEndTime.ToString()));
                        cmdUpdateCategory.Parameters.Add("@RELAY_MASS_STARTTIME",
                            Utilities.FormatDatabaseString(c.RelayMassStartTime.ToString()));
                        cmdUpdateCategory.ExecuteNonQuery();

                        cmdUpdateSubCategory.Parameters.Clear();
                        // Requires every category in the list to have at least one subcategory. On
                        // an empty collection the Values[0] indexer throws, and the caller's
                        // transaction is rolled back.
                        cmdUpdateSubCategory.Parameters.Add("@ID", c.SubCategories.Values[0].Id);
                        cmdUpdateSubCategory.Parameters.Add("@FIRSTSTARTTIME",
                            c.SubCategories.Values[0].FirstStartTime);
                        cmdUpdateSubCategory.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Counts courses of every day. Returns 0 when there are none.
        /// </summary>
        public int AllCourseCount()
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.LoadAll())
            {
                return dbCourse.RowCount;
            }
            return 0;
        }

        /// <summary>
        /// Counts only the current day's courses. Returns 0 when there are none.
        /// </summary>
        public int CourseCountOfCurrentDay()
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            dbCourse.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbCourse.Query.Load())
            {
                return dbCourse.RowCount;
            }
            return 0;
        }

        public Course[] GetCoursesOfCurrentDay()
        {
            return GetCoursesOfDay(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Passing null to GetCoursesOfDay returns every course of every day, or null when there
        /// are none.
        /// </summary>
        public virtual Course[] GetAllCourses()
        {
            return GetCoursesOfDay(null);
        }

        /// <summary>
        /// Returns null rather than an empty array when nothing matches.
        /// </summary>
        public Course[] GetCoursesOfDay(Day day)
        {
            Dictionary<int, Course> courses = GetCoursesOfDayById(day);
            if (courses.Any())
            {
                return courses.Values.ToArray();
            }
            return null;
        }

        public Dictionary<int, Course> GetCoursesOfCurrentDayById()
        {
            return GetCoursesOfDayById(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Never returns null. With no matches the dictionary is empty. For a specific day no ORDER
        /// BY is added. For all days, rows are ordered by day and then by id, so the courses of
        /// each day stay grouped. If an id repeats, the first row read for it is kept.
        /// </summary>
        public Dictionary<int, Course> GetCoursesOfDayById(Day day)
        {
            Dictionary<int, Course> courses = new Dictionary<int, Course>();
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (day != null)
            {
                dbCourse.Where.COMPETITION_ID.Value = day.CompetitionDay;
            }
            else // all days, order by competition id
            {
                dbCourse.Query.AddOrderBy("COMPETITION_ID", WhereParameter.Dir.ASC);
                dbCourse.Query.AddOrderBy("ID", WhereParameter.Dir.ASC);
            }
            if (dbCourse.Query.Load())
            {
                do
                {
                    Course course = new Course(dbCourse);
                    if (!courses.ContainsKey(course.Id))
                    {
                        courses.Add(course.Id, course);
                    }
                }
                while (dbCourse.MoveNext());
            }
            return courses;
        }

        /// <summary>
        /// Executes the caller's SQL text unchanged, so it must select COURSE columns. Returns null
        /// when no row comes back, which RepairDatabase relies on to detect a free name.
        /// </summary>
        public Course[] GetCoursesBySql(string sql)
        {
            Course[] courses = null;
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.CustomLoad(sql))
            {
                int courseCount = dbCourse.RowCount;
                courses = new Course[courseCount];
                int i = 0;
                do
                {
                    courses[i] = new Course(dbCourse);
                    i++;
                }
                while (dbCourse.MoveNext());
            }
            return courses;
        }

        /// <summary>
        /// Matches the exact name within the current day only. Returns null when there is no match.
        /// When several rows match, only one course is returned.
        /// </summary>
        public Course GetCourse(string name)
        {
            Course course = null;
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            dbCourse.Where.NAME.Value = name;
            dbCourse.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbCourse.Query.Load())
            {
                course = new Course(dbCourse);
            }
            return course;
        }

        /// <summary>
        /// Goes through the CATEGORY_COURSE link table and returns every subcategory linked to the
        /// course, or null when none are linked. courseId is an int, so the formatted SQL holds
        /// only digits.
        /// </summary>
        public SubCategory[] GetSubCategoriesOfCourse(int courseId)
        {
            SubCategory[] subCategories = null;
            string sql = string.Format("select * from subcategory where id in (select subcategoryid from category_course where courseid = {0})", courseId);
            DbSubCategory dbSubCategory = new DbSubCategory(dbConnectionString);
            if (dbSubCategory.CustomLoad(sql))
            {
                int subCatCount = dbSubCategory.RowCount;
                subCategories = new SubCategory[subCatCount];
                int i = 0;
                do
                {
                    subCategories[i] = new SubCategory(dbSubCategory);
                    i++;
                }
                while (dbSubCategory.MoveNext());
            } 
            return subCategories;
        }
		
		/// <summary>
		/// The reverse of GetSubCategoriesOfCourse. It returns the courses linked to one
		/// subcategory through CATEGORY_COURSE, or null when none are linked.
		/// </summary>
		public virtual Course[] GetCoursesOfSubcategory(int subCategoryId)
        {
            Course[] courses = null;
            string sql = string.Format("select * from course where id in (select courseid from category_course where subcategoryid = {0})", subCategoryId);
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.CustomLoad(sql))
            {
                int courseCount = dbCourse.RowCount;
                courses = new Course[courseCount];
                int i = 0;
                do
                {
                    courses[i] = new Course(dbCourse);
                    i++;
                }
                while (dbCourse.MoveNext());
            }
            return courses;
        }

        /// <summary>
        /// Returns null when no course has this id. The id is not limited to the current day.
        /// </summary>
        public Course GetCourseByPrimaryKey(int id)
        {
            Course course = null;
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.LoadByPrimaryKey(id))
            {
                course = new Course(dbCourse);
            }
            return course;
        }

        /// <summary>
        /// Deletes the course row if it exists and does nothing otherwise.
        /// </summary>
        public void RemoveCourseByPrimaryKey(int id)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.LoadByPrimaryKey(id))
            {
                dbCourse.MarkAsDeleted();
                dbCourse.Save();
            }
        }

        /// <summary>
        /// The course is saved first so that its generated id is set on the object before the
        /// controlpoint link rows that refer to it are written.
        /// </summary>
        public void AddCourse(Course course)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            dbCourse.AddNew();
            dbCourse.SetDataFrom(course);
            dbCourse.Save();
            course.Id = dbCourse.ID;
            dbCourse.AddAllCourseControlpointsFrom(course);
        }

        /// <summary>
        /// Same deletion as RemoveCourseByPrimaryKey, taking the id from the object.
        /// </summary>
        public void RemoveCourse(Course course)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.LoadByPrimaryKey(course.Id))
            {
                dbCourse.MarkAsDeleted();
                dbCourse.Save();
            }
        }

        /// <summary>
        /// Replaces the course's controlpoint links by removing all of them and then adding those
        /// in the object, so the stored order and membership match the object exactly. Nothing
        /// happens when the course has no row.
        /// </summary>
        public void ModifyCourse(Course course)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            if (dbCourse.LoadByPrimaryKey(course.Id))
            {
                dbCourse.SetDataFrom(course);
                dbCourse.RemoveAllControlPoints(course);
                dbCourse.AddAllCourseControlpointsFrom(course);
                dbCourse.Save();
            }
        }

        /// <summary>
        /// Matches the name with no day filter, so the match can come from any day.
        /// </summary>
        public void RemoveCourse(string name)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            dbCourse.Where.NAME.Value = name;
            if (dbCourse.Query.Load())
            {
                dbCourse.MarkAsDeleted();
                dbCourse.Save();
            }
        }

        /// <summary>
        /// Rebuilds the course's links from the stored course with one control removed. The stored
        /// links are deleted, the control with the given order number is dropped from the in-memory
        /// list, and the remaining links are written back. The course row itself is not saved.
        /// </summary>
        public void RemoveControlpointFromCourse(int controlOrdernumber, int courseId)
        {
            DbCourse dbCourse = new DbCourse(dbConnectionString);
            dbCourse.Where.ID.Value = courseId;
            if (dbCourse.Query.Load())
            {
                Course course = new Course(dbCourse);
                dbCourse.RemoveAllControlPoints(course);
                course.RemoveControlpointFromList(controlOrdernumber);
                dbCourse.AddAllCourseControlpointsFrom(course);
            }
        }

        /// <summary>
        /// Saves first to obtain the generated id. Punch codes are then written with append set to
        /// true.
        /// </summary>
        public void AddControlpoint(Controlpoint controlpoint)
        {
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            dbControlpoint.AddNew();
            dbControlpoint.SetDataFrom(controlpoint);
            dbControlpoint.Save();
            controlpoint.Id = dbControlpoint.ID;
            dbControlpoint.AddPunchcodesFrom(controlpoint, true);
        }

        /// <summary>
        /// One entity object is reused for every controlpoint, with AddNew and Save for each. An
        /// exception from any save leaves the earlier controlpoints stored and propagates to the
        /// caller. The return value is true whenever the method returns.
        /// </summary>
        public bool AddControlpoints(ArrayList controlpoints)
        {
            bool retValue = true;

            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);

            foreach (Controlpoint controlpoint in controlpoints)
            {
                dbControlpoint.AddNew();
                dbControlpoint.SetDataFrom(controlpoint);
                dbControlpoint.Save();
                controlpoint.Id = dbControlpoint.ID;
                dbControlpoint.AddPunchcodesFrom(controlpoint, true);
            }
            return retValue;
        }
        

        /// <summary>
        /// Retrieves a Controlpoint-object from the database.
        /// 
        /// If no controlpoint found with the given value null is returned.
        /// </summary>
        /// <param name="controlpointId">Database id of controlpoint</param>
        /// <returns>Controlpoint-object</returns>
        public Controlpoint GetControlpoint(int controlpointId)
        {
            Controlpoint cp = null;
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            if (dbControlpoint.LoadByPrimaryKey(controlpointId))
            {
                cp = new Controlpoint(dbControlpoint);
            }
            return cp;
        }

        /// <summary>
        /// Looks the code up within the current day only, because the same control code can exist
        /// on other days. Returns null when there is no match.
        /// </summary>
        public Controlpoint GetControlpoint(string controlCode)
        {
            Controlpoint cp = null;
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            dbControlpoint.Where.CONTROLCODE.Value = controlCode;
            dbControlpoint.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbControlpoint.Query.Load())
            {
                cp = new Controlpoint(dbControlpoint);
            }
            return cp;
        }
                
        /// <summary>
        /// appendPunchCodes is passed through to the entity, which decides whether the object's
        /// punch codes are added to the stored ones or replace them. Both the fields and the punch
        /// codes are set before Save.
        /// </summary>
        public void ModifyControlpoint(Controlpoint controlpoint, bool appendPunchCodes)
        {
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            if (dbControlpoint.LoadByPrimaryKey(controlpoint.Id))
            {
                dbControlpoint.SetDataFrom(controlpoint);
                dbControlpoint.AddPunchcodesFrom(controlpoint, appendPunchCodes);
                dbControlpoint.Save();
            }
        }

        /// <summary>
        /// Has no day filter, so it covers controlpoints of every day.
        /// </summary>
        public void RemoveControlPoints()
        {
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            dbControlpoint.DeleteAll();
            dbControlpoint.Save();
        }

        /// <summary>
        /// Deletes the controlpoint with this id if it exists and does nothing otherwise.
        /// </summary>
        public void RemoveControlpoint(int controlpointId)
        {
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            if (dbControlpoint.LoadByPrimaryKey(controlpointId))
            {
                do
                {
                    dbControlpoint.Rewind();
                    dbControlpoint.MarkAsDeleted();
                    dbControlpoint.Save();
                }
                while (dbControlpoint.MoveNext());
            }
        }

        /// <summary>
        /// Removes a single punch code from the controlpoint with this id and saves. Nothing
        /// happens when the controlpoint is missing.
        /// </summary>
        public void RemovePunchCode(int controlpointId, string punchCode)
        {
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            if (dbControlpoint.LoadByPrimaryKey(controlpointId))
            {
                do
                {
                    dbControlpoint.RemovePunchcode(punchCode);
                    dbControlpoint.Save();
                }
                while (dbControlpoint.MoveNext());
            }
        }

        public Controlpoint[] GetAllControlpointsOfCurrentDay()
        {
            return GetAllControlpointsOfDay(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Needs a non-null day, because its CompetitionDay is read without a check. Returns null
        /// when the day has no controlpoints.
        /// </summary>
        public Controlpoint[] GetAllControlpointsOfDay(Day day)
        {
            Controlpoint[] controlpoints = null;
            DbControlpoint dbControlpoint = new DbControlpoint(dbConnectionString);
            dbControlpoint.Where.COMPETITION_ID.Value = day.CompetitionDay;
            if (dbControlpoint.Query.Load())
            {
                int cpCount = dbControlpoint.RowCount;
                controlpoints = new Controlpoint[cpCount];
                int i = 0;
                do
                {
                    controlpoints[i] = new Controlpoint(dbControlpoint);
                    i++;
                }
                while (dbControlpoint.MoveNext());
            }
            return controlpoints;
        }

        /// <summary>
        /// Reads every course-controlpoint link whose CONTROLPOINTID equals the argument and loads
        /// the course of each link. Duplicates are skipped through ArrayList.Contains, which relies
        /// on Course's Equals. Returns null when no course was found.
        /// </summary>
        public Course[] GetCourses(int controlCode)
        {
            ArrayList courses = new ArrayList();
            Course[] retCourses = null;
            DbCourseControlpoint cp = new DbCourseControlpoint(dbConnectionString);
            cp.Where.CONTROLPOINTID.Value = controlCode;
            if (cp.Query.Load())
            {
                do
                {
                    DbCourse course = new DbCourse(dbConnectionString);
                    course.Where.ID.Value = cp.COURSEID;
                    if (course.Query.Load())
                    {
                        Course kurssi = new Course(course);
                        if (!courses.Contains(kurssi))
                        {
                            courses.Add(kurssi);
                        }
                    }
                }
                while (cp.MoveNext());
            }
            if (courses.Count > 0)
            {
                retCourses = new Course[courses.Count];
                courses.CopyTo(retCourses);
            }
            return retCourses;
        }

        /// <summary>
        /// A day counts as having results when any PERSON_DAY row has a CHECKINGSTATUS other than
        /// 0. A null day checks all days. Query errors are traced and give false. Errors from
        /// opening the connection are not caught and propagate.
        /// </summary>
        public bool DayHasResults(Day day)
        {
            bool hasResults = false;
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();
                try
                {
                    string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CHECKINGSTATUS <> {0}", 0);
                    if (day != null)
                    {
                        sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.CHECKINGSTATUS <> {1}",
                            day.CompetitionDay, 0);
                    }
                    using (FbCommand dbCommand = new FbCommand(sql, dbConnection))
                    {
                        using (FbDataReader reader = dbCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Only the first row is read. A count query returns a single row,
                                // and the break stops after it.
                                int count = Utilities.GetDbInt(reader, "");
                                if (count > 0)
                                {
                                    hasResults = true;
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
                dbConnection.Close();
            }
            return hasResults;
        }

        public bool CurrentDayHasResults()
        {
            return DayHasResults(Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Counts PERSON rows of every day, each person once, unlike PersonCountOfCurrentDay, which
        /// counts per-day rows.
        /// </summary>
        public int AllPersonCount()
        {
            string sql = string.Format("SELECT COUNT(*) FROM PERSON");
            return GetCountBySql(sql);
        }

        public int PersonCountOfCurrentDay()
        {
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay);
            return GetCountBySql(sql);
        }

        /// <summary>
        /// Counts the current day's persons whose CHECKINGSTATUS equals the given value.
        /// </summary>
        public int CountOfPersonsWithGivenStatusForCurrentDay(int checkingStatus)
        {
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CHECKINGSTATUS = {0} AND pd.COMPETITION_ID = {1}", checkingStatus,
                                  Database.CurrentCompetitionDay.CompetitionDay);
            return GetCountBySql(sql);
        }

        /// <summary>
        /// Returns the first column of the first row as an int, for example a COUNT. Open sits
        /// outside the try, so connection failures propagate, while query errors are traced and
        /// give 0.
        /// </summary>
        public int GetCountBySql(string sql)
        {
            int returnValue = 0;
            using (FbConnection dbConnection = new FbConnection(ConnectionString))
            {
                dbConnection.Open();
                try
                {
                    using (FbCommand dbCommand = new FbCommand(sql, dbConnection))
                    {
                        using (FbDataReader reader = dbCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                returnValue = Utilities.GetDbInt(reader, "");
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
                dbConnection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// UNION merges person clubs and team club names and removes exact duplicates in SQL. Null
        /// and blank names are dropped here. Returns null when no club is left. Any query error is
        /// swallowed and gives null.
        /// </summary>
        public string[] GetAllDifferentClubs()
        {
            List<string> clubs = new List<string>();
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();

                try
                {
                    string sql = "SELECT CLUB FROM PERSON UNION SELECT CLUBNAME FROM TEAM";
                    using (FbCommand cmd = new FbCommand(sql, dbConnection))
                    {
                        using (FbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string club = Utilities.GetDbString(reader, "");
                                if (club != null && club.Trim() != "")
                                {
                                    clubs.Add(club);
                                }
                            }
                        }
                    }
                }
                catch {}
                dbConnection.Close();
            }
            if (clubs.Count > 0)
            {
                return clubs.ToArray();
            }
            return null;
        }

        public Person[] GetAllPersonsOfCurrentDay()
        {
            return GetAllPersonsOfCurrentDay(false);
        }

        public Person[] GetAllPersonsOfCurrentDay(bool readDays)
        {
            return GetAllPersonsOfDay(Database.CurrentCompetitionDay, readDays);
        }

        public Person[] GetAllPersonsOfDay(Day day, bool readDays)
        {
            // Joins PERSON with its PERSON_DAY row for the given day, so persons not registered
            // for that day are not returned.
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID", day.CompetitionDay);
            return GetPersonsBySql(sql, readDays);
        }

        public Person[] GetAllPersons(bool readDays)
        {
            // With no day filter, a person appears once per registered day. GetPersonsBySql keeps
            // only the first row read for each person id.
            return GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE pd.PERSON_ID = p.ID", readDays);
        }

        public Person[] GetPersonsOfCurrentDay(int categoryId, string club, bool loanCard)
        {
            return GetPersonsOfCurrentDay(categoryId, club, loanCard, false);
        }

        public Person[] GetPersonsOfCurrentDay(int categoryId, string club, bool loanCard, bool readDays)
        {
            return GetPersonsOfDay(categoryId, club, loanCard, readDays, Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Builds the query step by step. A categoryId below 1 switches to the query without a
        /// category filter. A non-blank club adds a trimmed, lower-cased comparison with single
        /// quotes doubled. loanCard adds a filter for persons with LOANCARD above 0. For example,
        /// the club " O'Club " becomes the condition LOWER(p.CLUB) = 'o''club'.
        /// </summary>
        public Person[] GetPersonsOfDay(int categoryId, string club, bool loanCard, bool readDays, Day day)
        {
            string sql = "";
            sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID", categoryId, day.CompetitionDay);
            if (categoryId < 1)
            {
                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        "WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID", day.CompetitionDay);
            }
            if (club.Trim() != "")
            {
                sql += string.Format(" AND LOWER(p.CLUB) = '{0}' ", club.Trim().ToLower().Replace("'", "''"));
            }
            if (loanCard)
            {
                sql += " AND pd.LOANCARD > 0";
            }
            return GetPersonsBySql(sql, readDays);
        }

        public Person[] GetPersonsOfCurrentDay(int categoryId, string club)
        {
            return GetPersonsOfCurrentDay(categoryId, club, false);
        }

        public Person[] GetPersonsOfCurrentDay(int licenseNumber)
        {
            // Can return several persons when more than one person on the current day has the same
            // license number.
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE p.LICENSE = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID", licenseNumber,
                    Database.CurrentCompetitionDay.CompetitionDay);
            return GetPersonsBySql(sql);
        }

        /// <summary>
        /// Returns persons with given cardnumber for the competition day parameter
        /// </summary>
        /// <param name="cardNumber">Card number to find</param>
        /// <param name="competitionDay">CompetitionDay to find from</param>
        /// <returns>Person array having card number</returns>
        public virtual Person[] GetPersonsWithCardNumber(int cardNumber, int competitionDay)
        {
            // Used to check whether a card number is already taken on a given day. A null result
            // means no person of that day has the card.
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE pd.CARDNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                    cardNumber, competitionDay);
            return GetPersonsBySql(sql);
        }

        public virtual Person[] GetPersonsWithCardNumber(int cardNumber)
        {
            return GetPersonsWithCardNumber(cardNumber, Database.CurrentCompetitionDay.CompetitionDay);
        }

        public Person GetPersonByPrimaryKey(int id)
        {
            return GetPersonByPrimaryKey(id, false);
        }

        /// <summary>
        /// Limited to the current day. Returns null unless exactly one row matches, so a person not
        /// registered for the current day is reported as missing.
        /// </summary>
        public Person GetPersonByPrimaryKey(int id, bool readDays)
        {
            string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                    "WHERE p.ID = {0} AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                    id, Database.CurrentCompetitionDay.CompetitionDay);
            Person[] p = GetPersonsBySql(sql, readDays);
            if (p != null && p.Length == 1)
            {
                return p[0];
            }
            return null;
        }

        public Person[] GetPersonsBySql(string sql)
        {
            return GetPersonsBySql(sql, false);
        }

        /// <summary>
        /// Central reader for all person queries. Each row is turned into a person by
        /// Person.CreatePerson, and when an id repeats, the first row wins. With readDays, the
        /// per-day data of every collected person is loaded on the same connection. Any error is
        /// swallowed, and the persons read so far are returned. The result is null when no person
        /// was collected.
        /// </summary>
        public Person[] GetPersonsBySql(string sql, bool readDays)
        {
            Dictionary<int, Person> persons = new Dictionary<int, Person>();
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();

                try
                {
                    using (FbCommand dbCommand = new FbCommand(sql, dbConnection))
                    {
                        using (FbDataReader reader = dbCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Person p = Person.CreatePerson(reader);
                                Person existing;
                                if (p != null && !persons.TryGetValue(p.Id, out existing))
                                {
                                    persons.Add(p.Id, p);
                                }
                            }
                            // Per-day data is read only after all rows have been read, so the id
                            // list passed to ReadDays is complete.
                            if (readDays)
                            {
                                ReadDays(persons, dbConnection);
                            }
                        }
                    }
                }
                catch {}
                dbConnection.Close();
            }
            if (persons.Count > 0)
            {
                List<Person> result = new List<Person>();
                result.AddRange(persons.Values);
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Inserts a single PERSON_DAY row for an existing person on another day, without a
        /// transaction. Firebird errors with a connection code set databaseConnection to false.
        /// Other Firebird errors give false without rethrowing. throwException affects only
        /// exceptions that are not Firebird exceptions.
        /// </summary>
        public bool AddPersonToDay(Day day, Person p, out bool databaseConnection, bool throwException)
        {
            bool result = false;
            FbConnection connection = null;
            databaseConnection = true;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand cmdInsertPersonDay = new FbCommand(
                    "INSERT INTO PERSON_DAY(PERSON_ID, COMPETITION_ID, CATEGORYID, CARDNO, COMPNO, STARTTIME, " +
                    "SUBCATEGORYID, COURSEID, LOANCARD, LATEREGISTERED, CHECKINGSTATUS, CHECKINGDESCRIPTION, CARDREADINGTIME, RESULTTIME, PENALTY_COUNT, OUTSIDER, ROWVERSION, ORIGINAL_CARDCONTENT) " +
                    "VALUES (@PERSON_ID, @COMPETITION_ID, @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, @CHECKINGSTATUS, "+
                    "@CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT)"
                    , connection))
                {
                    cmdInsertPersonDay.Parameters.Clear();
                    cmdInsertPersonDay.Parameters.Add("@PERSON_ID", p.Id);
                    cmdInsertPersonDay.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
                    cmdInsertPersonDay.Parameters.Add("@CATEGORYID", p.CategoryId);
                    cmdInsertPersonDay.Parameters.Add("@CARDNO", p.CardNo);
                    cmdInsertPersonDay.Parameters.Add("@COMPNO", p.CompNo);
                    // When no start time is set, the empty nullable is passed as the value, which
                    // stores NULL. Otherwise the unwrapped TimeSpan is passed.
                    if (!p.StartTime.HasValue)
                    {
                        cmdInsertPersonDay.Parameters.Add("@STARTTIME", p.StartTime);
                    }
                    else
                    {
                        cmdInsertPersonDay.Parameters.Add("@STARTTIME", p.StartTime.Value);
                    }
                    cmdInsertPersonDay.Parameters.Add("@SUBCATEGORYID", p.SubCategoryId);
                    cmdInsertPersonDay.Parameters.Add("@COURSEID", p.CourseId);
                    cmdInsertPersonDay.Parameters.Add("@LOANCARD", p.LoanCard);
                    cmdInsertPersonDay.Parameters.Add("@LATEREGISTERED", p.LateRegistered);
                    cmdInsertPersonDay.Parameters.Add("@CHECKINGSTATUS", p.CheckingStatus);
                    cmdInsertPersonDay.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(p.CheckingDescription));
                    cmdInsertPersonDay.Parameters.Add("@CARDREADINGTIME", p.CardReadingTime);
                    cmdInsertPersonDay.Parameters.Add("@RESULTTIME", p.ResultTime);
                    cmdInsertPersonDay.Parameters.Add("@PENALTY_COUNT", p.PenaltyCount);
                    cmdInsertPersonDay.Parameters.Add("@OUTSIDER", p.Outsider);
                    cmdInsertPersonDay.Parameters.Add("@ROWVERSION", p.DayRowVersion);
                    cmdInsertPersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", p.OriginalCardContent);
                    cmdInsertPersonDay.ExecuteNonQuery();
                    result = true;
                }
            }
            catch (FbException dbEx)
            {
                if (FbConnectionError(dbEx.ErrorCode))
                {
                    databaseConnection = false;
                }
            }
            catch (Exception e)
            {
                if (throwException)
                {
                    throw e;
                }
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps the single person in a list and uses the batch insert, which throws on failure and
        /// sets the generated id on the person.
        /// </summary>
        public void AddNewPerson(Person person)
        {
            List<Person> persons = new List<Person>();
            persons.Add(person);
            AddNewPersons(persons);
        }

        /// <summary>
        /// Uses no wakeup messages and rethrows errors. The connection flag is discarded, so a lost
        /// connection shows up only in the database state.
        /// </summary>
        public void AddNewPersons(List<Person> persons)
        {
            bool databaseConnection;
            AddNewPersons(persons, false, out databaseConnection, true);
        }

        /// <summary>
        /// Inserts every person and their PERSON_DAY rows in one transaction, so either all persons
        /// are added or none are. For each person it inserts a PERSON row, reads the generated id
        /// and sets it on the object, then writes one day row per registered day. Connection-coded
        /// Firebird errors clear databaseConnection. Other errors are rethrown when throwException
        /// is set. Every failure rolls the transaction back first.
        /// </summary>
        private bool AddNewPersons(List<Person> persons, bool wakeup, out bool databaseConnection, bool throwException)
        {
            bool result = false;
            databaseConnection = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                using (FbCommand cmdInsertPerson = new FbCommand(
                    "INSERT INTO PERSON(NAME, CLUB, LICENSE, BIRTHYEAR, ROWVERSION, SURNAME) " +
                    "VALUES (@NAME, @CLUB, @LICENSE, @BIRTHYEAR, @ROWVERSION, @SURNAME)"
                    , connection, transaction))
                {
                    // GEN_ID with an increment of 0 reads the generator's current value without
                    // advancing it. RDB$DATABASE has exactly one row, so the select returns one
                    // value. The value is read in the same transaction, right after the insert,
                    // and used as the new person's id.
                    using (FbCommand cmdSelectPersonId = new FbCommand(
                    "SELECT GEN_ID(GEN_PERSON_ID, 0) AS ID FROM RDB$DATABASE"
                    , connection, transaction))
                    {
                        using (FbCommand cmdInsertPersonDay = new FbCommand(
                        "INSERT INTO PERSON_DAY(PERSON_ID, COMPETITION_ID, CATEGORYID, CARDNO, COMPNO, STARTTIME, " +
                        "SUBCATEGORYID, COURSEID, LOANCARD, LATEREGISTERED, CHECKINGSTATUS, CHECKINGDESCRIPTION, CARDREADINGTIME, RESULTTIME, PENALTY_COUNT, OUTSIDER, ROWVERSION, ORIGINAL_CARDCONTENT) " +
                        "VALUES (@PERSON_ID, @COMPETITION_ID, @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, @CHECKINGSTATUS, " +
                        "@CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT)"
                        , connection, transaction))
                        {
                            foreach (Person p in persons)
                            {
                                cmdInsertPerson.Parameters.Clear();
                                cmdInsertPerson.Parameters.Add("@NAME", Utilities.FormatDatabaseString(p.Name));
                                cmdInsertPerson.Parameters.Add("@CLUB", Utilities.FormatDatabaseString(p.Club));
                                cmdInsertPerson.Parameters.Add("@LICENSE", p.License);
                                cmdInsertPerson.Parameters.Add("@BIRTHYEAR", p.BirthYear);
                                cmdInsertPerson.Parameters.Add("@ROWVERSION", p.RowVersion);
                                cmdInsertPerson.Parameters.Add("@SURNAME", Utilities.FormatDatabaseString(p.Surname));
                                cmdInsertPerson.ExecuteNonQuery();
                                using (FbDataReader reader = cmdSelectPersonId.ExecuteReader())
                                {
                                    if (reader.Read())
                                    {
                                        p.Id = Utilities.GetDbInt(reader, "ID");
                                    }
                                }
                                // When no valid id was read, the person row stays but no
                                // PERSON_DAY rows or wakeup message are written for it.
                                if (p.Id >= 1)
                                {
                                    // insert every occurrance of multiday person
                                    if (p is ImportPerson)
                                    {
                                        ImportPerson ip = (ImportPerson)p;
                                        // Each character of Days is one day number. For example,
                                        // Days "13" writes rows for day 1 and day 3, each with
                                        // that day's category and course. A day with no course
                                        // entry gets course 0, and a day with no category entry
                                        // throws, which rolls back the whole batch.
                                        for (int k = 0; k < ip.Days.Length; k++)
                                        {
                                            int day = Convert.ToInt32(ip.Days.Substring(k, 1));
                                            int course = 0;
                                            if (ip.Courses.ContainsKey(day))
                                            {
                                                course = ip.Courses[day];
                                            }
                                            InsertIntoPersonDay(p, cmdInsertPersonDay, day, ip.Categories[day].Id, course);
                                        }
                                        
                                    }
                                    else
                                    {
                                        InsertIntoPersonDay(p, cmdInsertPersonDay, p.CompetitionId, p.CategoryId, p.CourseId);
                                    }
                                    // The wakeup message is queued in the same transaction as the
                                    // insert, so other servers are notified only about persons
                                    // that were actually committed.
                                    if (wakeup)
                                    {
                                        WakeupMessage wm = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_ADD, WakeUpMessagesHelper.FormatPersonAddMessage(p));
                                        addWakeupMessage(wm.WakeupType, wm.WakeupMessageString, connection, transaction);
                                    }
                                }
                            }
                            transaction.Commit();
                            result = true;
                        }
                    }
                }
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                if (FbConnectionError(dbEx.ErrorCode))
                {
                    databaseConnection = false;
                }
                else if (throwException)
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                if (throwException)
                {
                    throw e;
                }
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the same columns as AddPersonToDay, but takes the day, category and course from
        /// the arguments so that a multi-day person can get different values per day. The command
        /// is reused, so its parameters are cleared first.
        /// </summary>
        private void InsertIntoPersonDay(Person p, FbCommand cmdInsertPersonDay, int competitionId, int categoryId, int courseId)
        {
            
            cmdInsertPersonDay.Parameters.Clear();
            cmdInsertPersonDay.Parameters.Add("@PERSON_ID", p.Id);
            cmdInsertPersonDay.Parameters.Add("@COMPETITION_ID", competitionId);
            cmdInsertPersonDay.Parameters.Add("@CATEGORYID", categoryId);
            cmdInsertPersonDay.Parameters.Add("@CARDNO", p.CardNo);
            cmdInsertPersonDay.Parameters.Add("@COMPNO", p.CompNo);
            if (!p.StartTime.HasValue)
            {
                cmdInsertPersonDay.Parameters.Add("@STARTTIME", p.StartTime);
            }
            else
            {
                cmdInsertPersonDay.Parameters.Add("@STARTTIME", p.StartTime.Value);
            }
            cmdInsertPersonDay.Parameters.Add("@SUBCATEGORYID", p.SubCategoryId);
            cmdInsertPersonDay.Parameters.Add("@COURSEID", courseId);
            cmdInsertPersonDay.Parameters.Add("@LOANCARD", p.LoanCard);
            cmdInsertPersonDay.Parameters.Add("@LATEREGISTERED", p.LateRegistered);
            cmdInsertPersonDay.Parameters.Add("@CHECKINGSTATUS", p.CheckingStatus);
            cmdInsertPersonDay.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(p.CheckingDescription));
            cmdInsertPersonDay.Parameters.Add("@CARDREADINGTIME", p.CardReadingTime);
            cmdInsertPersonDay.Parameters.Add("@RESULTTIME", p.ResultTime);
            cmdInsertPersonDay.Parameters.Add("@PENALTY_COUNT", p.PenaltyCount);
            cmdInsertPersonDay.Parameters.Add("@OUTSIDER", p.Outsider);
            cmdInsertPersonDay.Parameters.Add("@ROWVERSION", p.DayRowVersion);
            cmdInsertPersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", p.OriginalCardContent);
            cmdInsertPersonDay.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds one person with a wakeup message and with errors rethrown. databaseConnection is
        /// set by the inner call. The return value is true whenever no exception escapes.
        /// </summary>
        public bool DoRepairClientAdd(Person person, out bool databaseConnection)
        {
            databaseConnection = true;
            List<Person> persons = new List<Person>();
            persons.Add(person);
            AddNewPersons(persons, true, out databaseConnection, true);
            return true;
        }

        public bool SetPersonDayValueToAllDays(string sqlUpdate, string databaseField, object fieldValue, int personId)
        {
            bool result = true;
            FbConnection connection = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand cmdUpdate = new FbCommand(sqlUpdate, connection))
                {
                    cmdUpdate.Parameters.Clear();
                    cmdUpdate.Parameters.Add("@PERSON_ID", personId);
                    cmdUpdate.Parameters.Add(databaseField, fieldValue);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Changes only the category of one person on one day, without touching other days. Any
        /// error gives false.
        /// </summary>
        public bool SetCategoryForDay(int catId, int competitionId, int personId)
        {
            bool result = true;
            FbConnection connection = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand cmdUpdate = new FbCommand(
                    "UPDATE PERSON_DAY SET CATEGORYID = @CATEGORYID WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", connection))
                {
                    cmdUpdate.Parameters.Clear();
                    cmdUpdate.Parameters.Add("@PERSON_ID", personId);
                    cmdUpdate.Parameters.Add("@COMPETITION_ID", competitionId);
                    cmdUpdate.Parameters.Add("@CATEGORYID", catId);
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch
            {
                result = false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns the new card on the current day and on later days, but only on days the person
        /// is registered for and where no person already has that card. Trace: current day 2, three
        /// days, registered days "123", card taken on day 2 and free on day 3, so only day 3 is
        /// updated. A non-positive card or a null person does nothing.
        /// </summary>
        public void UpdatePersonCard(Person p, int newCard)
        {
            if (newCard <= 0 || p == null)
            {
                return;
            }
            List<int> daysToUpdateCard = new List<int>();
            int dayCount = GetDayCount();
            for (int i = Database.CurrentCompetitionDay.CompetitionDay; i <= dayCount; i++)
            {
                if (p.Days.Contains(i.ToString()))
                {
                    Person[] personsWithCardOnDay = GetPersonsWithCardNumber(newCard, i);
                    if (personsWithCardOnDay == null)
                    {
                        daysToUpdateCard.Add(i);
                    }
                }
            }
            if (daysToUpdateCard.Count > 0)
            {
                InsertCardToDays(daysToUpdateCard, p.Id, newCard);
            }            
        }

        /// <summary>
        /// Updates both common and per-day fields, with no category changes, for the current day.
        /// </summary>
        public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection)
        {
            return DoRepairClientModify(persons, messages, out databaseConnection, false);
        }

        public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection, bool updateOnlyCommonFields)
        {
            return DoRepairClientModify(persons, messages, out databaseConnection, updateOnlyCommonFields, null, null);
        }

        /// <summary>
        /// Applies all person changes, optional category changes and wakeup messages in one
        /// transaction. PERSON is always updated. PERSON_DAY is updated unless
        /// updateOnlyCommonFields is set, using the given day or, when day is null, the current
        /// day. A concurrency error returns false. A connection error sets databaseConnection to
        /// false while the return value stays true. Other errors are rethrown after rollback.
        /// </summary>
        public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection, 
            bool updateOnlyCommonFields, List<Category> modifiedCategories, Day day = null)
        {
            bool result = true;
            databaseConnection = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                using (FbCommand cmdPerson = new FbCommand(
                    "UPDATE PERSON SET NAME = @NAME, CLUB = @CLUB, LICENSE = @LICENSE, BIRTHYEAR = @BIRTHYEAR, " +
                    "SURNAME = @SURNAME, ROWVERSION = @ROWVERSION WHERE ID = @ID"
                    , connection, transaction))
                {
                    using (FbCommand cmdPersonDay = new FbCommand(
                        "UPDATE PERSON_DAY SET " +
                        "CATEGORYID = @CATEGORYID, CARDNO = @CARDNO, COMPNO = @COMPNO, STARTTIME = @STARTTIME, " +
                        "SUBCATEGORYID = @SUBCATEGORYID, COURSEID = @COURSEID, LOANCARD = @LOANCARD, LATEREGISTERED = @LATEREGISTERED, CHECKINGSTATUS = @CHECKINGSTATUS, " +
                        "CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, " +
                        "OUTSIDER = @OUTSIDER, ROWVERSION = @ROWVERSION, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT " +
                        "WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID"
                        , connection, transaction))
                    {
                        foreach (KeyValuePair<int, PersonWrapper> pair in persons)
                        {
                            int personId = pair.Key;
                            PersonWrapper pWrapper = pair.Value;
                            cmdPerson.Parameters.Clear();
                            cmdPerson.Parameters.Add("@ID", personId);
                            cmdPerson.Parameters.Add("@NAME", Utilities.FormatDatabaseString(pWrapper.Person.Name));
                            cmdPerson.Parameters.Add("@CLUB", Utilities.FormatDatabaseString(pWrapper.Person.Club));
                            cmdPerson.Parameters.Add("@LICENSE", pWrapper.Person.License);
                            cmdPerson.Parameters.Add("@BIRTHYEAR", pWrapper.Person.BirthYear);
                            cmdPerson.Parameters.Add("@SURNAME", Utilities.FormatDatabaseString(pWrapper.Person.Surname));
                            cmdPerson.Parameters.Add("@ROWVERSION", pWrapper.Person.RowVersion);
                            cmdPerson.ExecuteNonQuery();
                            // With updateOnlyCommonFields set, only name, club, license, birth
                            // year, surname and row version change, and the per-day data and
                            // results are left alone.
                            if (!updateOnlyCommonFields)
                            {
                                cmdPersonDay.Parameters.Clear();
                                if (pWrapper.Person is ImportPerson)
                                {
                                    ImportPerson ip = (ImportPerson)pWrapper.Person;
                                    // A multi-day person with no category for the current day gets
                                    // no per-day update and no result change. Their common fields
                                    // above are still written.
                                    if (!ip.Categories.ContainsKey(Database.CurrentCompetitionDay.CompetitionDay))
                                    {
                                        continue;
                                    }
                                    cmdPersonDay.Parameters.Add("@CATEGORYID", ip.Categories[Database.CurrentCompetitionDay.CompetitionDay].Id);
                                    if (ip.Courses.ContainsKey(Database.CurrentCompetitionDay.CompetitionDay))
                                    {
                                        cmdPersonDay.Parameters.Add("@COURSEID", ip.Courses[Database.CurrentCompetitionDay.CompetitionDay]);
                                    }
                                    else
                                    {
                                        cmdPersonDay.Parameters.Add("@COURSEID", FbDbType.Array);
                                    }
                                }
                                else
                                {
                                    cmdPersonDay.Parameters.Add("@CATEGORYID", pWrapper.Person.CategoryId);
                                    cmdPersonDay.Parameters.Add("@COURSEID", pWrapper.Person.CourseId);
                                }
                                cmdPersonDay.Parameters.Add("@CARDNO", pWrapper.Person.CardNo);
                                cmdPersonDay.Parameters.Add("@COMPNO", pWrapper.Person.CompNo);
                                if (!pWrapper.Person.StartTime.HasValue)
                                {
                                    cmdPersonDay.Parameters.Add("@STARTTIME", pWrapper.Person.StartTime);
                                }
                                else
                                {
                                    cmdPersonDay.Parameters.Add("@STARTTIME", pWrapper.Person.StartTime.Value);
                                }
                                cmdPersonDay.Parameters.Add("@SUBCATEGORYID", pWrapper.Person.SubCategoryId);
                                cmdPersonDay.Parameters.Add("@LOANCARD", pWrapper.Person.LoanCard);
                                cmdPersonDay.Parameters.Add("@LATEREGISTERED", pWrapper.Person.LateRegistered);
                                cmdPersonDay.Parameters.Add("@CHECKINGSTATUS", pWrapper.Person.CheckingStatus);
                                cmdPersonDay.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(pWrapper.Person.CheckingDescription));
                                cmdPersonDay.Parameters.Add("@CARDREADINGTIME", pWrapper.Person.CardReadingTime);
                                cmdPersonDay.Parameters.Add("@RESULTTIME", pWrapper.Person.ResultTime);
                                cmdPersonDay.Parameters.Add("@PENALTY_COUNT", pWrapper.Person.PenaltyCount);
                                cmdPersonDay.Parameters.Add("@OUTSIDER", pWrapper.Person.Outsider);
                                cmdPersonDay.Parameters.Add("@ROWVERSION", pWrapper.Person.DayRowVersion);
                                cmdPersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", pWrapper.Person.OriginalCardContent);
                                cmdPersonDay.Parameters.Add("@PERSON_ID", personId);
                                if (day == null)
                                {
                                    cmdPersonDay.Parameters.Add("@COMPETITION_ID", Database.CurrentCompetitionDay.CompetitionDay);
                                }
                                else
                                {
                                    cmdPersonDay.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
                                }
                                cmdPersonDay.ExecuteNonQuery();
                                // Null results leave stored results untouched. A non-null array
                                // replaces the person's current-day results, and an empty array
                                // simply clears them.
                                if (pWrapper.Results != null)
                                {
                                    deletePersonResults(personId, connection, transaction);
                                    if (pWrapper.Results.Length > 0)
                                    {
                                        insertPersonResults(pWrapper.Results, connection, transaction);
                                    }
                                }
                            }
                        }
                    }
                }
                // Category time changes are written in the same transaction, so they commit only
                // together with the person updates.
                if (modifiedCategories != null)
                {
                    modifyCategories(modifiedCategories, connection, transaction);
                }
                if (messages != null)
                {
                    foreach (WakeupMessage message in messages)
                    {
                        addWakeupMessage(message.WakeupType, message.WakeupMessageString, connection, transaction);
                    }
                }
                transaction.Commit();
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                // The concurrency case is recognised by the text EX_CONCURRENCY in the Firebird
                // message, not by an error code. It is reported as false instead of being thrown.
                if (dbEx.Message.IndexOf("EX_CONCURRENCY") != -1)
                {
                    result = false;
                }
                else if (FbConnectionError(dbEx.ErrorCode))
                {
                    databaseConnection = false;
                }
                else
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                throw e;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps every person with null results, so their stored results are untouched, and queues
        /// one message describing the shift. forward is passed as 1 for true and 0 for false. A
        /// repeated person id makes Dictionary.Add throw before any database work starts.
        /// </summary>
        public bool DoRepairClientChangeStartTimeOfAllPersons(Person[] persons, out bool databaseConnection, int changedSeconds, bool forward)
        {
            Dictionary<int, PersonWrapper> pw = new Dictionary<int, PersonWrapper>();
            foreach (Person p in persons)
            {
                pw.Add(p.Id, new PersonWrapper(p, null));
            }
            WakeupMessage wm = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED, WakeUpMessagesHelper.FormatStarttimeChangeForAllMessage(changedSeconds, Convert.ToInt32(forward)));
            List<WakeupMessage> messages = new List<WakeupMessage>();
            messages.Add(wm);
            return DoRepairClientModify(pw, messages, out databaseConnection, false);
        }

        /// <summary>
        /// Returns false for a null or empty list, and also when any exception escapes the modify
        /// call. The connection flag goes to a local variable and is not reported to the caller.
        /// </summary>
        public bool ModifyPersons(ArrayList persons, bool updateOnlyCommonFields)
        {
            if (persons == null || persons.Count < 1)
            {
                return false;
            }
            Dictionary<int, PersonWrapper> pw = new Dictionary<int, PersonWrapper>();
            foreach (Person p in persons)
            {
                pw.Add(p.Id, new PersonWrapper(p, null));
            }
            {
                bool dummy;
                try
                {
                    return DoRepairClientModify(pw, null, out dummy, updateOnlyCommonFields);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Updates the persons for a specific day.
        /// </summary>
        /// <param name="persons">The persons</param>
        /// <param name="day">The day</param>
        /// <returns>True if the modification succeeded (if general update exception occurs the function returns false)</returns>
        public bool ModifyPersonsForDay(IEnumerable<Person> persons, Day day)
        {
            // An empty or null input returns true here, while ModifyPersons returns false for the
            // same input.
            if (persons == null || !persons.Any())
            {
                return true;
            }
            Dictionary<int, PersonWrapper> pw = new Dictionary<int, PersonWrapper>();
            foreach (Person p in persons)
            {
                pw.Add(p.Id, new PersonWrapper(p, null));
            }
            {
                bool dummy;
                try
                {
                    // Passes the day explicitly, so PERSON_DAY rows of that day are updated
                    // instead of the current day's.
                    return DoRepairClientModify(pw, null, out dummy, false, null, day);
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool ModifyPersons(ArrayList persons)
        {
            return ModifyPersons(persons, false);
        }

        /// <summary>
        /// Returns nothing, so the caller cannot see whether the update succeeded.
        /// </summary>
        public virtual void ModifyPerson(Person person, bool updateOnlyCommonFields)
        {
            ArrayList persons = new ArrayList();
            persons.Add(person);
            ModifyPersons(persons, updateOnlyCommonFields);
        }

        /// <summary>
        /// Copies the array into an ArrayList only to reuse the ArrayList overload and its
        /// empty-input and exception rules.
        /// </summary>
        public bool ModifyPersons(Person[] persons, bool updateOnlyCommonFields)
        {
            ArrayList tmp = new ArrayList();
            tmp.AddRange(persons);
            return ModifyPersons(tmp, updateOnlyCommonFields);
        }

        public virtual bool ModifyPersons(Person[] persons)
        {
            return ModifyPersons(persons, false);
        }

        /// <summary>
        /// Deletes only the person's row for one day. The PERSON row and the rows of other days
        /// stay. Errors propagate to the caller.
        /// </summary>
        public void RemovePersonFromDay(Day day, int personId)
        {
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();

                using (FbCommand dbCommand = new FbCommand())
                {
                    using (FbCommand cmd = new FbCommand("DELETE FROM PERSON_DAY WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", dbConnection))
                    {
                        cmd.Parameters.Add("@PERSON_ID", personId);
                        cmd.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
                        cmd.ExecuteNonQuery();
                    }
                }
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Deletes whole PERSON rows, not just the current day's entries, for the current day's
        /// persons in the category. A categoryId below 1 removes the category filter in
        /// GetPersonsOfDay, so every person of the current day is deleted.
        /// </summary>
        public void RemoveAllPersonsOfCategory(int categoryId)
        {
            List<int> pIds = new List<int>();
            Person[] persons = GetPersonsOfCurrentDay(categoryId, "");
            if (persons != null && persons.Length > 0)
            {
                foreach (Person p in persons)
                {
                    pIds.Add(p.Id);
                }
            }
            DeletePersonsFromDb(pIds);
        }

        public void RemovePersons(List<int> personIds)
        {
            DeletePersonsFromDb(personIds);
        }

        /// <summary>
        /// Wraps the id in a list for the batch delete. Errors are traced there, not thrown.
        /// </summary>
        public void RemovePerson(int primaryKey)
        {
            List<int> pIds = new List<int>();
            pIds.Add(primaryKey);
            DeletePersonsFromDb(pIds);
        }

        /// <summary>
        /// Deletes PERSON rows in batches of at most 100 ids inside one transaction. Any failure
        /// rolls back all batches and is traced, not thrown. The passed list is consumed: its ids
        /// are removed as they are used, so the caller's list is empty afterwards. Trace: 250 ids
        /// give batches of 100, 100 and 50.
        /// </summary>
        public void DeletePersonsFromDb(List<int> persons)
        {
            if (persons == null || persons.Count < 1)
            {
                return;
            }
            using (FbCommand dbCommand = new FbCommand())
            {
                using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
                {
                dbConnection.Open();
                dbCommand.Connection = dbConnection;
                    FbTransaction dbTransaction = null;
                    try
                    {
                        dbTransaction = dbConnection.BeginTransaction();
                        dbCommand.Transaction = dbTransaction;
                        while (persons.Count > 0)
                        {
                            List<int> sublist;
                            // Batching keeps each IN list to at most 100 values. The ids are ints,
                            // so the built list holds only digits and commas.
                            if (persons.Count > 100)
                            {
                                sublist = persons.GetRange(0, 100);
                                persons.RemoveRange(0, 100);
                            }
                            else
                            {
                                sublist = persons.GetRange(0, persons.Count);
                                persons.RemoveRange(0, persons.Count);
                            }
                            StringBuilder ids = new StringBuilder();
                            for (int i = 0; i < sublist.Count; i++)
                            {
                                ids.Append(sublist[i]);
                                if (i < sublist.Count - 1)
                                {
                                    ids.Append(",");
                                }
                            }
                            dbCommand.CommandText = "DELETE FROM PERSON WHERE ID IN(" + ids.ToString() + ")";
                            dbCommand.ExecuteNonQuery();
                        }
                        dbTransaction.Commit();
                    }
                    catch (Exception e)
                    {
                        if (dbTransaction != null)
                        {
                            dbTransaction.Rollback();
                        }
                        ErrorHandler.Trace(e);
                    }
                    finally
                    {
                        if (dbTransaction != null)
                        {
                            dbTransaction.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the distinct competition numbers of every day, leaving out non-positive values.
        /// Query errors are traced, and the numbers read so far are returned.
        /// </summary>
        public List<int> GetAllCompetitionNumbers()
        {
            List<int> competitionNumbers = new List<int>();
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();

                try
                {
                    string sql = "SELECT DISTINCT COMPNO FROM PERSON_DAY";
                    using (FbCommand command = new FbCommand(sql, dbConnection))
                    {
                        using (FbDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                int compNo = Utilities.GetDbInt(reader, "");
                                if (compNo > 0 && !competitionNumbers.Contains(compNo))
                                {
                                    competitionNumbers.Add(compNo);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
                dbConnection.Close();
            }
            return competitionNumbers;
        }

        /// <summary>
        /// Lists the other days on which the person has no card (CARDNO 0); the current day is left
        /// out. Any query error is swallowed, and the days found so far are returned.
        /// </summary>
        public List<int> GetDaysWithoutCard(int personId)
        {
            List<int> days = new List<int>();
            string sql = string.Format("SELECT COMPETITION_ID FROM PERSON_DAY WHERE CARDNO = 0 AND PERSON_ID = {0} AND COMPETITION_ID <> {1}",
                personId, Database.CurrentCompetitionDay.CompetitionDay);
            FbConnection connection = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand command = new FbCommand(sql, connection))
                {
                    using (FbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            days.Add(Utilities.GetDbInt(reader, "COMPETITION_ID"));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return days;
        }

        /// <summary>
        /// Updates the competition number on each listed day with separate statements and no
        /// transaction. A failure stops the loop silently, and the earlier days keep the new
        /// number. Days with no row for the person are unaffected.
        /// </summary>
        public void SetCompetitionNumberToDays(List<int> competitionIdsToAdd, int personId, int competitionNumber)
        {
            FbConnection connection = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand commandInsert = new FbCommand("UPDATE PERSON_DAY SET COMPNO = @COMPNO WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", connection))
                {
                    foreach (int compId in competitionIdsToAdd)
                    {
                        commandInsert.Parameters.Clear();
                        commandInsert.Parameters.Add("@COMPNO", competitionNumber);
                        commandInsert.Parameters.Add("@COMPETITION_ID", compId);
                        commandInsert.Parameters.Add("@PERSON_ID", personId);
                        commandInsert.ExecuteNonQuery();
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Despite the name, this updates CARDNO on existing PERSON_DAY rows and inserts nothing.
        /// The rules are the same as in SetCompetitionNumberToDays: no transaction, failures are
        /// swallowed, and days with no row are unchanged.
        /// </summary>
        public void InsertCardToDays(List<int> competitionIdsToAdd, int personId, int cardNo)
        {
            FbConnection connection = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                using (FbCommand commandInsert = new FbCommand("UPDATE PERSON_DAY SET CARDNO = @CARDNO WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", connection))
                {
                    foreach (int compId in competitionIdsToAdd)
                    {
                        commandInsert.Parameters.Clear();
                        commandInsert.Parameters.Add("@CARDNO", cardNo);
                        commandInsert.Parameters.Add("@COMPETITION_ID", compId);
                        commandInsert.Parameters.Add("@PERSON_ID", personId);
                        commandInsert.ExecuteNonQuery();
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Loads every day row of the given persons and records per-day category, course, card,
        /// competition number, start and result times, status, late-registration and loan-card
        /// flags, and the original card content on each person. The id list is built with a
        /// trailing comma that Substring removes. For example, ids 5 and 7 give "5,7,", which
        /// becomes "5,7".
        /// </summary>
        private void ReadDays(Dictionary<int, Person> persons, FbConnection connection)
        {
            string personIds = "";
            foreach (int id in persons.Keys)
            {
                personIds += id.ToString() + ",";
            }
            string sql = string.Format("SELECT PERSON_ID, CATEGORYID, COURSEID, CARDNO, COMPNO, LOANCARD, STARTTIME, RESULTTIME, CHECKINGSTATUS, LATEREGISTERED, COMPETITION_ID, ORIGINAL_CARDCONTENT FROM PERSON_DAY WHERE PERSON_ID IN({0}) ORDER BY PERSON_ID, COMPETITION_ID ",
                                personIds.Substring(0, personIds.Length - 1));
            using (FbCommand pdCommand = new FbCommand(sql, connection))
            {
                using (FbDataReader pdReader = pdCommand.ExecuteReader())
                {
                    while (pdReader.Read())
                    {
                        int competitionId = Utilities.GetDbInt(pdReader, "COMPETITION_ID");
                        int personId = Utilities.GetDbInt(pdReader, "PERSON_ID");
                        int catId = Utilities.GetDbInt(pdReader, "CATEGORYID");
                        int cardNo = Utilities.GetDbInt(pdReader, "CARDNO");
                        int compNo = Utilities.GetDbInt(pdReader, "COMPNO");
                        int courseId = Utilities.GetDbInt(pdReader, "COURSEID");
                        int cStatus = Utilities.GetDbInt(pdReader, "CHECKINGSTATUS");
                        int resultTime = Utilities.GetDbInt(pdReader, "RESULTTIME");
                        TimeSpan? startTime = Utilities.GetTimeSpan(pdReader, "STARTTIME");
                        bool loancard = Utilities.GetDbBool(pdReader, "LOANCARD");
                        bool laterRegistered = Utilities.GetDbBool(pdReader, "LATEREGISTERED");
                        string origCardContent = Utilities.GetDbString(pdReader, "ORIGINAL_CARDCONTENT");
                        // The query selects only these persons' ids, so every PERSON_ID read here
                        // is already a key in the dictionary.
                        persons[personId].AddDay(competitionId);
                        persons[personId].AddCheckingStatus(competitionId, cStatus);
                        persons[personId].AddResult(competitionId, resultTime);
                        persons[personId].AddCategory(competitionId, catId);
                        persons[personId].AddCourse(competitionId, courseId);
                        persons[personId].AddCard(competitionId, cardNo);
                        persons[personId].AddCompNo(competitionId, compNo);
                        persons[personId].AddStartTime(competitionId, startTime);
                        persons[personId].SetLate(competitionId, laterRegistered);
                        persons[personId].SetLoancard(competitionId, loancard);
                        persons[personId].SetOriginalCardContent(competitionId, origCardContent);
                    }
                }
            }
        }

        public Results[] GetResultsOfPerson(int personId)
        {
            return GetResultsOfPerson(personId, Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Returns the person's result rows for the day in ORDERNUMBER order, or null when there
        /// are none.
        /// </summary>
        public Results[] GetResultsOfPerson(int personId, Day day)
        {
            Results[] results = null;
            DbResults dbResults = new DbResults(dbConnectionString);
            dbResults.Where.PERSONID.Value = personId;
            dbResults.Where.COMPETITION_ID.Value = day.CompetitionDay;
            dbResults.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
            if
                (dbResults.Query.Load())
            {
                int resultAmount = dbResults.RowCount;
                if (resultAmount > 0)
                {
                    results = new Results[resultAmount];
                    int i = 0;
                    do
                    {
                        results[i] = new Results(dbResults);
                        i++;
                    }
                    while (dbResults.MoveNext());
                }
            }
            return results;
        }

        /// <summary>
        /// Takes a comma-separated id list for an IN condition and groups the results by person.
        /// Sorting by person and then ORDERNUMBER keeps each person's list in punch order. There is
        /// no day filter, so results of all days are included.
        /// </summary>
        public Dictionary<int, List<Results>> GetResultsOfPersons(string listOfPersonIds)
        {
            Dictionary<int, List<Results>> results = new Dictionary<int, List<Results>>();
            DbResults dbResults = new DbResults(dbConnectionString);
            dbResults.Where.PERSONID.Value = listOfPersonIds;
            dbResults.Where.PERSONID.Operator = WhereParameter.Operand.In;
            dbResults.Query.AddOrderBy("PERSONID", WhereParameter.Dir.ASC);
            dbResults.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
            if (dbResults.Query.Load())
            {
                int resultAmount = dbResults.RowCount;
                if (resultAmount > 0)
                {
                    do
                    {
                        Results res = new Results(dbResults);
                        if (results.ContainsKey(res.PersonId))
                        {
                            results[res.PersonId].Add(res);
                        }
                        else
                        {
                            List<Results> list = new List<Results>();
                            list.Add(res);
                            results.Add(res.PersonId, list);
                        }
                    }
                    while (dbResults.MoveNext());
                }
            }
            return results;
        }

        /// <summary>
        /// Reads the person's current-day online split rows, or returns null when there are none.
        /// No ORDER BY is added, so the order is whatever the load returns.
        /// </summary>
        private PersonOnlineResult[] GetOnlinobriRioOfPerson(int personId)
        {
            PersonOnlineResult[] results = null;
            DbPersonOnlineResult dbPersonOnlineResult = new DbPersonOnlineResult(dbConnectionString);
            dbPersonOnlineResult.Where.PERSONID.Value = personId;
            dbPersonOnlineResult.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbPersonOnlineResult.Query.Load())
            {
                int resultAmount = dbPersonOnlineResult.RowCount;
                results = new PersonOnlineResult[resultAmount];
                int i = 0;
                do
                {
                    results[i] = new PersonOnlineResult(dbPersonOnlineResult);
                    i++;
                }
                while (dbPersonOnlineResult.MoveNext());
            }
            return results;
        }

        /// <summary>
        /// Deletes the person's current-day result rows one at a time, saving after each, without a
        /// transaction.
        /// </summary>
        public void RemovePersonResults(int personId)
        {
            DbResults dbResults = new DbResults(dbConnectionString);
            dbResults.Where.PERSONID.Value = personId;
            dbResults.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbResults.Query.Load())
            {
                do
                {
                    dbResults.MarkAsDeleted();
                    dbResults.Save();
                }
                while (dbResults.MoveNext());
            }
        }

        /// <summary>
        /// Same deletion pattern as RemovePersonResults, applied to the person's current-day online
        /// split rows.
        /// </summary>
        public void RemovePersonSplitTimes(int personId)
        {
            DbPersonOnlineResult dbOnlinobriRio = new DbPersonOnlineResult(dbConnectionString);
            dbOnlinobriRio.Where.PERSONID.Value = personId;
            dbOnlinobriRio.Where.COMPETITION_ID.Value = Database.CurrentCompetitionDay.CompetitionDay;
            if (dbOnlinobriRio.Query.Load())
            {
                do
                {
                    dbOnlinobriRio.MarkAsDeleted();
                    dbOnlinobriRio.Save();
                }
                while (dbOnlinobriRio.MoveNext());
            }
        }

        /// <summary>
        /// Same as GetOnlinobriRioOfPerson, but for any given day.
        /// </summary>
        public PersonOnlineResult[] GetPersonOnlinobriRio(int personId, Day day)
        {
            PersonOnlineResult[] results = null;
            DbPersonOnlineResult dbPersonOnlineResult = null;
            
            {
                dbPersonOnlineResult = new DbPersonOnlineResult(
                    dbConnectionString);

                dbPersonOnlineResult.Where.PERSONID.Value = personId;
                dbPersonOnlineResult.Where.COMPETITION_ID.Value = day.CompetitionDay;
            }
            if (dbPersonOnlineResult.Query.Load())
            {
                int resultAmount = dbPersonOnlineResult.RowCount;
                results = new PersonOnlineResult[resultAmount];
                int i = 0;
                do
                {
                    results[i] = new PersonOnlineResult(
                    dbPersonOnlineResult);
                    i++;
                }
                while (dbPersonOnlineResult.MoveNext());
            }
            return results;
        }

        /// <summary>
        /// Adds split times that are not stored yet, together with one wakeup message per new
        /// split, in one transaction. Stored rows are compared by position: index i is skipped when
        /// the stored row at i has the same order number. Trace: stored orders [1,2] and incoming
        /// [1,2,3] insert only order 3. The three arrays must be at least as long as order. A
        /// connection error returns false, and other errors are rethrown.
        /// </summary>
        public bool AddSplitResults(int personId, int personCategoryId, int personSubCategoryId, int[] order, int[] controlpointId, int[] resultTime)
        {
            bool result = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                // The stored splits are read before the transaction opens, on a separate
                // connection.
                PersonOnlineResult[] currentOnlinobriRio = GetOnlinobriRioOfPerson(personId);
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                for (int i = 0; i < order.Length; i++)
                {
                    if (currentOnlinobriRio != null && currentOnlinobriRio.Length > i)
                    {
                        PersonOnlineResult pResult = currentOnlinobriRio[i];
                        if (pResult.OrderNumber == order[i])
                        {
                            continue;
                        }
                    }
                    using (FbCommand cmdInsert = new FbCommand(
                        "INSERT INTO PERSON_ONLINE_RESULT(PERSONID, ORDERNUMBER, CONTROLPOINTID, RESULT, COMPETITION_ID) VALUES(@PERSONID, @ORDERNUMBER, @CONTROLPOINTID, @RESULT, @COMPETITION_ID)"
                        , connection, transaction))
                    {
                        cmdInsert.Parameters.Add("@PERSONID", personId);
                        cmdInsert.Parameters.Add("@CONTROLPOINTID", controlpointId[i]);
                        cmdInsert.Parameters.Add("@ORDERNUMBER", order[i]);
                        cmdInsert.Parameters.Add("@RESULT", resultTime[i]);
                        cmdInsert.Parameters.Add("@COMPETITION_ID", Database.CurrentCompetitionDay.CompetitionDay);
                        cmdInsert.ExecuteNonQuery();
                    }
                    addWakeupMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_SPLIT_TIME,
                        WakeUpMessagesHelper.FormatNewSplitTimeMessage(personCategoryId, personSubCategoryId, personId, order[i], resultTime[i]), connection, transaction);
                }
                if (transaction != null)
                {
                    transaction.Commit();
                }
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                if (FbConnectionError(dbEx.ErrorCode))
                {
                    result = false;
                }
                else
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                throw e;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Only queues a wakeup message carrying the person and start time. No person row is
        /// changed here. A connection error returns false, and other errors are rethrown after
        /// rollback.
        /// </summary>
        public bool AddStartTimeToPerson(int personId, int startTime)
        {
            bool result = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                string message = WakeUpMessagesHelper.FormatSetStarttimeToPersonMessage(personId, startTime);
                addWakeupMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON, message, connection, transaction);
                transaction.Commit();
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                if (FbConnectionError(dbEx.ErrorCode))
                {
                    result = false;
                }
                else
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                throw e;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Records a result without punch data. When the person already has a result time above 0
        /// on the current day, it returns true without writing. Otherwise it sets status, result
        /// time and penalty count, stores the current time as the card reading time, empties the
        /// description and original card content, and queues the given wakeup message in the same
        /// transaction.
        /// </summary>
        public bool AddOnlinobriRio(int personId, int checkingStatus, int resultTime, int penaltyAmount, string wakeupMessageType, string wakeupMessage)
        {
            bool result = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                Person p = GetPersonByPrimaryKey(personId);
                if (p.ResultTime > 0)
                {
                    return true;
                }
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                using (FbCommand dbCommand = new FbCommand(
                "UPDATE PERSON_DAY SET CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID"
                , connection, transaction))
                {
                    dbCommand.Parameters.Add("@CHECKINGSTATUS", checkingStatus);
                    dbCommand.Parameters.Add("@CHECKINGDESCRIPTION", "");
                    dbCommand.Parameters.Add("@CARDREADINGTIME", DateTime.Now);
                    dbCommand.Parameters.Add("@RESULTTIME", resultTime);
                    dbCommand.Parameters.Add("@PENALTY_COUNT", penaltyAmount);
                    dbCommand.Parameters.Add("@ORIGINAL_CARDCONTENT", "");
                    dbCommand.Parameters.Add("@PERSON_ID", personId);
                    dbCommand.Parameters.Add("@COMPETITION_ID", Database.CurrentCompetitionDay.CompetitionDay);
                    dbCommand.ExecuteNonQuery();
                }
                
                addWakeupMessage(wakeupMessageType, wakeupMessage, connection, transaction);
                transaction.Commit();
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                if (FbConnectionError(dbEx.ErrorCode))
                {
                    result = false;
                }
                else
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                throw e;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Stores a read-out result. The PERSON_DAY fields are updated, the person's current-day
        /// punch rows are replaced by the array, and the message is queued, all in one transaction.
        /// The person is taken from the first array element. An empty array changes nothing and
        /// returns true.
        /// </summary>
        public bool AddFinalResults(Results[] resultsArray, int checkingStatus, string checkingDescription, DateTime cardReadTime, int resultTime, int penaltyAmount, 
            string wakeupMessageType, string wakeupMessage, string originalCardContent, bool dontUpdateTime)
        {
            bool result = true;
            if (resultsArray.Length > 0)
            {
                FbConnection connection = null;
                FbTransaction transaction = null;
                try
                {
                    // The stored person is read only when it is needed. With dontUpdateTime set,
                    // an existing result time above 0 and its penalty count are kept. Trace:
                    // stored 3600 with penalty 1 and incoming 3500 with penalty 0 store 3600 and
                    // 1. Blank card content is replaced by the stored content.
                    if (dontUpdateTime || string.IsNullOrWhiteSpace(originalCardContent))
                    {
                        Person p = GetPersonByPrimaryKey(resultsArray[0].PersonId);
                        if (p != null)
                        {
                            if (dontUpdateTime && p.ResultTime > 0)
                            {
                                resultTime = p.ResultTime;
                                penaltyAmount = p.PenaltyCount;
                            }
                            if (string.IsNullOrWhiteSpace(originalCardContent))
                            {
                                originalCardContent = p.OriginalCardContent;
                            }
                        }
                    }
                    connection = new FbConnection(base.ConnectionString);
                    connection.Open();
                    transaction = connection.BeginTransaction();
                    using (FbCommand dbCommand = new FbCommand(
                    "UPDATE PERSON_DAY SET CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, " +
                    "ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID"
                    , connection, transaction))
                    {
                        dbCommand.Parameters.Add("@CHECKINGSTATUS", checkingStatus);
                        dbCommand.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(checkingDescription));
                        dbCommand.Parameters.Add("@CARDREADINGTIME", cardReadTime);
                        dbCommand.Parameters.Add("@RESULTTIME", resultTime);
                        dbCommand.Parameters.Add("@PENALTY_COUNT", penaltyAmount);
                        dbCommand.Parameters.Add("@ORIGINAL_CARDCONTENT", originalCardContent);
                        dbCommand.Parameters.Add("@PERSON_ID", resultsArray[0].PersonId);
                        dbCommand.Parameters.Add("@COMPETITION_ID", Database.CurrentCompetitionDay.CompetitionDay);
                        dbCommand.ExecuteNonQuery();
                    }
                    deletePersonResults(resultsArray[0].PersonId, connection, transaction);
                    insertPersonResults(resultsArray, connection, transaction);
                    // An empty wakeupMessage skips the notification, but the result is still
                    // saved.
                    if (wakeupMessage != "")
                    {
                        addWakeupMessage(wakeupMessageType, wakeupMessage, connection, transaction);
                    }
                    transaction.Commit();
                }
                catch (FbException dbEx)
                {
                    RollBack(transaction);
                    if (FbConnectionError(dbEx.ErrorCode))
                    {
                        result = false;
                    }
                    else
                    {
                        throw dbEx;
                    }
                }
                catch (Exception e)
                {
                    RollBack(transaction);
                    throw e;
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                    if (connection != null)
                    {
                        connection.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts each result with its own CompetitionId, while deletePersonResults clears only
        /// the current day, so callers pass results of the current day.
        /// </summary>
        private static void insertPersonResults(Results[] resultsArray, FbConnection connection, FbTransaction transaction)
        {
            using (FbCommand cmdInsert = new FbCommand(
                    "INSERT INTO RESULTS(PERSONID, ORDERNUMBER, PUNCHCODE, PUNCHTIME, FIXEDTIME, COMPETITION_ID) VALUES(@PERSONID, @ORDERNUMBER, @PUNCHCODE, @PUNCHTIME, @FIXEDTIME, @COMPETITION_ID)"
                    , connection, transaction))
            {
                foreach (Results result in resultsArray)
                {
                    cmdInsert.Parameters.Clear();
                    cmdInsert.Parameters.Add("@PERSONID", result.PersonId);
                    cmdInsert.Parameters.Add("@ORDERNUMBER", result.Ordernumber);
                    cmdInsert.Parameters.Add("@PUNCHCODE", result.PunchCode);
                    cmdInsert.Parameters.Add("@PUNCHTIME", result.PunchTime);
                    cmdInsert.Parameters.Add("@FIXEDTIME", result.FixedTime);
                    cmdInsert.Parameters.Add("@COMPETITION_ID", result.CompetitionId);
                    cmdInsert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Always deletes rows of the current day, whatever day the surrounding update targets.
        /// </summary>
        private static void deletePersonResults(int personId, FbConnection connection, FbTransaction transaction)
        {
            using (FbCommand cmdDelete = new FbCommand(
            "DELETE FROM RESULTS WHERE PERSONID = @PERSONID AND COMPETITION_ID = @COMPETITION_ID"
            , connection, transaction))
            {
                cmdDelete.Parameters.Add("@PERSONID", personId);
                cmdDelete.Parameters.Add("@COMPETITION_ID", Database.CurrentCompetitionDay.CompetitionDay);
                cmdDelete.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one message row with status 0 for each row in WAKEUPSETTING, using that row's id
        /// as SERVERID. With no settings, nothing is queued. The reader stays open while the
        /// inserts run on the same connection and transaction.
        /// </summary>
        private static void addWakeupMessage(string wakeupMessageType, string wakeupMessage, FbConnection connection, FbTransaction transaction)
        {
            using (FbCommand cmdSelect = new FbCommand(
            "SELECT ID FROM WAKEUPSETTING"
            , connection, transaction))
            {
                using (FbCommand cmdInsert = new FbCommand("INSERT INTO WAKEUPMESSAGE(SERVERID, WAKEUPTYPE, WAKEUPMESSAGE, STATUS) VALUES(@SERVERID, @WAKEUPTYPE, @WAKEUPMESSAGE, @STATUS)"
                    , connection, transaction))
                {
                    using (FbDataReader drM = cmdSelect.ExecuteReader())
                    {
                        while (drM.Read())
                        {
                            cmdInsert.Parameters.Clear();
                            cmdInsert.Parameters.Add("@SERVERID", drM.GetInt32(0));
                            cmdInsert.Parameters.Add("@WAKEUPTYPE", wakeupMessageType);
                            cmdInsert.Parameters.Add("@WAKEUPMESSAGE", wakeupMessage);
                            int state = 0;
                            cmdInsert.Parameters.Add("@STATUS", state);
                            cmdInsert.ExecuteNonQuery();
                        }  
                    }
                }
            }
        }

        /// <summary>
        /// Clears wakeup settings so that later notifications have no target servers. Nothing
        /// happens when the table is empty.
        /// </summary>
        public void RemoveWakeupSettings()
        {
            DbWakeupSetting dbSettings = new DbWakeupSetting(dbConnectionString);
            if (dbSettings.LoadAll())
            {
                dbSettings.MarkAsDeleted();
                dbSettings.Save();
            }
        }

        /// <summary>
        /// Replaces the existing settings with a single new one and returns its generated id. That
        /// id is the SERVERID under which addWakeupMessage queues messages and GetAndRemoveMessages
        /// collects them.
        /// </summary>
        public int AddWakeupSetting(string serverIp, string serverPort, int transactionLogOn)
        {
            DbWakeupSetting settings = new DbWakeupSetting(dbConnectionString);
            if (settings.LoadAll())
            {
                settings.MarkAsDeleted();
                settings.Save();
            }
            settings.AddNew();
            settings.SERVERIP = serverIp;
            settings.SERVERPORT = serverPort;
            settings.TRANSACTION_LOG_ON = transactionLogOn;
            settings.Save();
            int id = settings.ID;
            return id;
        }

        /// <summary>
        /// Reports whether a setting with this id is still registered.
        /// </summary>
        public bool IsServerIdFound(int serverId)
        {
            DbWakeupSetting settings = new DbWakeupSetting(dbConnectionString);
            bool found = settings.LoadByPrimaryKey(serverId);
            return found;
        }

        /// <summary>
        /// Removes one server's setting, after which messages are no longer queued for it. Nothing
        /// happens when the id is unknown.
        /// </summary>
        public void RemoveSetting(int serverId)
        {
            DbWakeupSetting settings = new DbWakeupSetting(dbConnectionString);
            if (settings.LoadByPrimaryKey(serverId))
            {
                settings.MarkAsDeleted();
                settings.Save();
            }
        }

        /// <summary>
        /// Returns the server's pending messages and deletes each row right after reading it,
        /// saving one row at a time. An exception partway leaves the earlier rows deleted, and
        /// nothing is returned for them. Returns null when there are no messages.
        /// </summary>
        public WakeupMessage[] GetAndRemoveMessages(int serverId)
        {
            WakeupMessage[] returnArray = null;
            DbWakeupMessage dbMessages = new DbWakeupMessage(dbConnectionString);
            dbMessages.Where.SERVERID.Value = serverId;
            if (dbMessages.Query.Load())
            {
                int messagesCount = dbMessages.RowCount;
                returnArray = new WakeupMessage[messagesCount];
                int i = 0;
                do
                {
                    returnArray[i] = new WakeupMessage(dbMessages);
                    i++;
                    dbMessages.MarkAsDeleted();
                    dbMessages.Save();
                }
                while (dbMessages.MoveNext());
            }
            return returnArray;
        }

        /// <summary>
        /// The entity-based counterpart of addWakeupMessage, used outside a Firebird transaction.
        /// One message row is staged per setting and all are saved in a single Save inside a
        /// dOOdads thread transaction. On failure that transaction is rolled back and reset, and
        /// the exception is swallowed.
        /// </summary>
        public void AddWakeupMessage(string messageType, string messageString)
        {
            DbWakeupSetting settings = new DbWakeupSetting(dbConnectionString);
            if (settings.LoadAll())
            {
                TransactionMgr tMgrR = TransactionMgr.ThreadTransactionMgr();
                try
                {
                    DbWakeupMessage wm = new DbWakeupMessage(dbConnectionString);
                    do
                    {
                        wm.AddNew();
                        wm.SERVERID = settings.ID;
                        wm.WAKEUPTYPE = messageType;
                        wm.WAKEUPMESSAGE = messageString;
                        wm.STATUS = 0;
                    }
                    while (settings.MoveNext());
                    tMgrR.BeginTransaction();
                    wm.Save();
                    tMgrR.CommitTransaction();
                }
                catch (Exception)
                {
                    tMgrR.RollbackTransaction();
                    TransactionMgr.ThreadTransactionMgrReset();
                }
            }
        }

        /// <summary>
        /// Marks every unlogged transaction-log row as logged. Firebird errors propagate from
        /// ExecuteUpdateSql.
        /// </summary>
        public void ResetBackupTransactionTable()
        {
            ExecuteUpdateSql("UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE LOGGED = 0");
        }

        /// <summary>
        /// Reads unlogged transaction-log rows in id order. ID is unboxed as long, so the column
        /// must come back as a 64-bit integer, and any other type throws InvalidCastException. NULL
        /// columns leave the default values.
        /// </summary>
        public List<Transaction> GetTransactions()
        {
            List<Transaction> transactionList = new List<Transaction>();
            using (FbConnection dbConnection = new FbConnection(ConnectionString))
            {

                dbConnection.Open();
                FbCommand dbCmd = new FbCommand("SELECT ID, SQL FROM TRANSACTION_LOG WHERE LOGGED = 0 ORDER BY ID", dbConnection);
                using (FbDataReader dbReader = dbCmd.ExecuteReader())
                {
                    while (dbReader.Read())
                    {
                        Transaction t = new Transaction();
                        if (dbReader["ID"] != DBNull.Value)
                        {
                            t.ID = System.Convert.ToInt32((long)dbReader["ID"]);
                        }
                        if (dbReader["SQL"] != DBNull.Value)
                        {
                            t.Sql = (string)dbReader["SQL"];
                        }
                        transactionList.Add(t);
                    }
                }
            }
            return transactionList;
        }

        /// <summary>
        /// Marks the given entries as logged in one statement. Trace: ids 3 and 4 give "3,4,", the
        /// trailing comma is removed, and the SQL becomes UPDATE TRANSACTION_LOG SET LOGGED = 1
        /// WHERE ID IN(3,4). An empty list does nothing.
        /// </summary>
        public void SetTransactionsLogged(List<Transaction> transactionList)
        {
            if (transactionList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Transaction t in transactionList)
                {
                    sb.Append(t.ID.ToString());
                    sb.Append(",");
                }
                if (sb.Length > 0)
                {
                    sb = sb.Remove(sb.Length - 1, 1);
                }
                string sql = "UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE ID IN(:ids:)";
                sql = sql.Replace(":ids:", sb.ToString());
                ExecuteUpdateSql(sql);
            }
        }

        /// <summary>
        /// Runs one statement in its own transaction. A Firebird error rolls back and is rethrown.
        /// Other exceptions propagate without the explicit rollback, though the transaction is
        /// still disposed.
        /// </summary>
        private void ExecuteUpdateSql(string sql)
        {
            using (FbCommand dbCommand = new FbCommand())
            {
                using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
                {
                        
                    dbConnection.Open();
                    dbCommand.Connection = dbConnection;
                    FbTransaction dbTransaction = null;
                    try
                    {
                        dbTransaction = dbConnection.BeginTransaction();
                        dbCommand.Transaction = dbTransaction;
                        dbCommand.CommandText = sql;
                        dbCommand.ExecuteNonQuery();
                        dbTransaction.Commit();
                    }
                    catch (FbException dbFex)
                    {
                        if (dbTransaction != null)
                        {
                            dbTransaction.Rollback();
                        }
                        throw dbFex;
                    }
                    finally
                    {
                        if (dbTransaction != null)
                        {
                            dbTransaction.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies every upgrade step above the given revision, in ascending order, because each
        /// check is independent. Trace: revision 9 runs the steps for 10, 11, 12, 13 and 14. Errors
        /// from the index script are ignored, while errors from the revision steps propagate, so
        /// the revision is stamped only after every step has returned.
        /// </summary>
        public void convertDatabaseToNewestRevision(int databaseRevision)
        {
            if (databaseRevision < 4)
            {
                doRevisionBelowFourChanges();
            }
            if (databaseRevision < 5)
            {
                doRevisionBelowFiveChanges();
            }
            if (databaseRevision < 6)
            {
                doRevisionChangesBelowSix();
            }
            if (databaseRevision < 7)
            {
                doRevisionChangesBelowSeven();
            }
            if (databaseRevision < 8)
            {
                doRevisionChangesBelowEight();
            }
            if (databaseRevision < 9)
            {
                doRevisionChangesBelowNine();
            }
            if (databaseRevision < 10)
            {
                doRevisionChangesBelowTen();
            }
            if (databaseRevision < 11)
            {
                doRevisionChangesBelow11();
            }
            if (databaseRevision < 12)
            {
                doRevisionChangesBelow12();
            }
            if (databaseRevision < 13)
            {
                doRevisionChangesBelow13();
            }
            if (databaseRevision < 14)
            {
                doRevisionChangesBelow14();
            }
            try
            {
                // Applied on every upgrade, not only for one revision. Its failures are ignored so
                // that the upgrade can continue to index maintenance and stamping.
                executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_indexes.sql", true, null);
            }
            catch { }
            executeIndexMaintenance();
            updateDatabaseRevision();
        }

        /// <summary>
        /// Each step runs script files from the dbscripts folder under the application's startup
        /// path, so those files must be deployed next to the executable.
        /// </summary>
        private void doRevisionChangesBelow14()
        {
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_14_1.sql", true, null);
        }

        private void doRevisionChangesBelow13()
        {
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_13_1.sql", true, null);
        }
        
        private void doRevisionChangesBelow12()
        {
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_12_1.sql", true, null);
        }

        private void doRevisionChangesBelow11()
        {
            // The nine scripts run in numbered order, so a later script can depend on objects
            // created by an earlier one.
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_1.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_2.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_3.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_4.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_5.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_6.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_7.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_8.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_11_9.sql", true, null);
        }

        private void doRevisionChangesBelowTen()
        {
            // The twelve scripts run in numbered order, and each can depend on the ones before it.
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_1.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_2.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_3.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_4.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_5.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_6.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_7.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_8.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_9.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_10.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_11.sql", true, null);
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_10_12.sql", true, null);
        }

        private void doRevisionChangesBelowNine()
        {
            // The column is added and then filled with 0 for existing rows. The script runs only
            // when both helper calls report success.
            if (addTableField("COMPETITION", "LIVE_ID", "Integer") && updateTableFieldByValue("COMPETITION", "LIVE_ID", "0"))
            {
                executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_9.sql", true, null);
            }
        }

        private void doRevisionChangesBelowEight()
        {
            // The script runs only when the column could be added.
            if (addTableField("PERSON_ONLINE_RESULT", "ORDERNUMBER", "Integer"))
            {
                executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_8.sql", true, null);
            }
        }

        private void doRevisionChangesBelowSeven()
        {
            executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_7.sql", true, null);
        }

        /// <summary>
        /// Reads REVISION from the first COMPETITION row. Returns 0 when the table has no rows,
        /// which makes convertDatabaseToNewestRevision run every step.
        /// </summary>
        public int getDatabaseRevision()
        {
            int results = 0;
            using (FbConnection dbConnection = new FbConnection(base.ConnectionString))
            {
                dbConnection.Open();

                string sql = string.Format("SELECT REVISION FROM COMPETITION");
                FbCommand cmd = new FbCommand(sql, dbConnection);
                using (FbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        results = reader.GetInt32(0);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Stamps every COMPETITION row with revision 14. This number must match the highest step
        /// in convertDatabaseToNewestRevision, or the next start repeats or skips steps.
        /// </summary>
        private void updateDatabaseRevision()
        {
            FbCommand cmd = new FbCommand("UPDATE COMPETITION SET REVISION = @revision");
            cmd.Parameters.Add("@revision", 14);
            using (FbConnection connection = cmd.Connection = new FbConnection(base.ConnectionString))
            {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private void doRevisionBelowFourChanges()
        {
            // The && chain stops at the first helper that reports failure, and in that case the
            // revision-4 script is not run.
            if (addTableField("COMPETITION", "SETTINGS", "Varchar(2000)") && updateTableFieldByValue("COMPETITION", "SETTINGS", "''")
                && addTableField("PERSON", "SURNAME", "Varchar(50)") && updateTableFieldByValue("PERSON", "SURNAME", "''"))
            {
                executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_4.sql", true, null);
            }
        }

        private void doRevisionBelowFiveChanges()
        {
            if (addTableField("CATEGORY", "TIMING_MODE", "Integer"))
            {
                // Existing categories get the TIME_WITHOUT_OT timing mode as its integer value,
                // and the new count columns start at 0. The script runs only when every step
                // reports success.
                if (updateTableFieldByValue("CATEGORY", "TIMING_MODE", ((int)TimingMode.TIME_WITHOUT_OT).ToString()) &&
                    addTableField("CATEGORY", "VACANT_PLACE_COUNT", "Integer") && updateTableFieldByValue("CATEGORY", "VACANT_PLACE_COUNT", "0") &&
                    addTableField("PERSON", "PENALTY_COUNT", "Integer") && updateTableFieldByValue("PERSON", "PENALTY_COUNT", "0"))
                {
                    executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_5.sql", true, null);
                }
            }
        }

        private void doRevisionChangesBelowSix()
        {
            if (addTableField("PERSON", "OUTSIDER", "Integer") && updateTableFieldByValue("PERSON", "OUTSIDER", "0"))
            {
                // DateTime.MinValue is formatted with the fi-FI culture and wrapped in single
                // quotes, giving a SQL string literal used to fill ROWVERSION on existing person
                // rows.
                string dateString = "'" + DateTime.MinValue.ToString(new CultureInfo("fi-FI")) + "'";
                if (updateTableFieldByValue("PERSON", "ROWVERSION", dateString))
                {
                    executeBatchFile(Application.StartupPath + "\\dbscripts\\competition_rev_6.sql", true, null);
                }
            }
        }

        /// <summary>
        /// Returns null when no team has this id.
        /// </summary>
        public Team GetTeamByPrimaryKey(int teamId)
        {
            Team team = null;
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            if (dbTeam.LoadByPrimaryKey(teamId))
            {
                team = new Team(dbTeam);
            }
            return team;
        }

        /// <summary>
        /// Nothing is written when the team has no row.
        /// </summary>
        public void ModifyTeam(Team team)
        {
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            if (dbTeam.LoadByPrimaryKey(team.Id))
            {
                dbTeam.SetDataFrom(team);
                dbTeam.Save();
            }
        }

        /// <summary>
        /// Creates the team and, for each leg, an empty person for the current day in the team's
        /// category, a LEG row numbered from 1, and the LEG_PERSON link. Each save is separate, so
        /// a failure returns false and leaves the rows created so far in place. A leg count below 1
        /// returns false without writing.
        /// </summary>
        public virtual bool AddNewTeam(Team team, int legAmount)
        {
            if (legAmount < 1)
            {
                return false;
            }
            DbTeam dbTeam;
            try
            {
                dbTeam = new DbTeam(dbConnectionString);
                dbTeam.AddNew();
                dbTeam.SetDataFrom(team);
                dbTeam.Save();
                team.Id = dbTeam.ID;
            }
            catch
            {
                return false;
            }
            try
            {
                for (int i = 0; i < legAmount; i++)
                {
                    Person p = new Person(Database.CurrentCompetitionDay);
                    p.CategoryId = team.CategoryId;
                    // AddNewPerson sets the generated id on the person, which the link row below
                    // needs.
                    AddNewPerson(p);

                    DbLeg dbLeg = new DbLeg(dbConnectionString);
                    dbLeg.AddNew();
                    dbLeg.LEGNO = i + 1;
                    dbLeg.TEAM_ID = team.Id;
                    dbLeg.Save();

                    DbLegPerson dbLegPerson = new DbLegPerson(dbConnectionString);
                    dbLegPerson.AddNew();
                    dbLegPerson.LEG_ID = dbLeg.ID;
                    dbLegPerson.PERSON_ID = p.Id;
                    dbLegPerson.Save();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A categoryId above 0 and a non-empty club each add a filter. With neither, every team is
        /// loaded. Teams are not filtered by day. The result is never null.
        /// </summary>
        public virtual List<Team> GetTeams(int categoryId, string club)
        {
            List<Team> teams = new List<Team>();
            DbTeam dbTeam = new DbTeam(dbConnectionString);

            bool loadAll = true;
            if (categoryId > 0)
            {
                dbTeam.Where.CATEGORY_ID.Value = categoryId;
                loadAll = false;
            }

            if (club != "")
            {
                dbTeam.Where.CLUBNAME.Value = club;
                loadAll = false;
            }

            bool load = false;
            if (loadAll)
            {
                load = dbTeam.LoadAll();
            }
            else
            {
                load = dbTeam.Query.Load();
            }

            if (load)
            {
                do
                {
                    teams.Add(new Team(dbTeam));
                }
                while (dbTeam.MoveNext());
            }

            return teams;
        }

        public virtual bool FindTeam(int categoryId, string teamName, int teamNumber)
        {
            return FindTeam(categoryId, teamName, teamNumber, -1);
        }

        /// <summary>
        /// Reports whether a team with this category, name and number exists. When excludeTeamId is
        /// above 0, that team is left out, which lets an edited team keep its own values.
        /// </summary>
        public virtual bool FindTeam(int categoryId, string teamName, int teamNumber, int excludeTeamId)
        {
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            dbTeam.Where.CATEGORY_ID.Value = categoryId;
            dbTeam.Where.CLUBNAME.Value = teamName;
            dbTeam.Where.TEAMNO.Value = teamNumber;
            if (excludeTeamId > 0)
            {
                dbTeam.Where.ID.Value = excludeTeamId;
                dbTeam.Where.ID.Operator = WhereParameter.Operand.NotEqual;
            }
            if (dbTeam.Query.Load() && dbTeam.RowCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null unless exactly one team has the competition number, so both a missing
        /// number and a duplicated one give null.
        /// </summary>
        public virtual Team GetTeamWithTeamCompNo(int teamCompNo)
        {
            Team t = null;
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            dbTeam.Where.COMPNO.Value = teamCompNo;
            if (dbTeam.Query.Load() && dbTeam.RowCount == 1)
            {
                t = new Team(dbTeam);
            }
            return t;
        }

        /// <summary>
        /// Returns every team with the number, so callers can detect duplicates. The list is empty
        /// when none match.
        /// </summary>
        public virtual List<Team> GetTeamsWithTeamCompNo(int teamCompNo)
        {
            List<Team> teams = new List<Team>();
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            dbTeam.Where.COMPNO.Value = teamCompNo;
            if (dbTeam.Query.Load())
            {
                do
                {
                    teams.Add(new Team(dbTeam));
                }
                while (dbTeam.MoveNext());
            }
            return teams;
        }

        public bool FindTeam(int compNo)
        {
            return FindTeam(compNo, -1);
        }

        /// <summary>
        /// Checks whether the competition number is used. When excludeTeamId is above 0, that team
        /// is left out.
        /// </summary>
        public bool FindTeam(int compNo, int excludeTeamId)
        {
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            dbTeam.Where.COMPNO.Value = compNo;
            if (excludeTeamId > 0)
            {
                dbTeam.Where.ID.Value = excludeTeamId;
                dbTeam.Where.ID.Operator = WhereParameter.Operand.NotEqual;
            }
            if (dbTeam.Query.Load() && dbTeam.RowCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike FindTeam, the exclusion is applied while reading the rows, not in the query.
        /// </summary>
        public List<Team> GetTeams(string teamName, int categoryId, int excludeTeamId)
        {
            List<Team> teams = new List<Team>();
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            dbTeam.Where.CLUBNAME.Value = teamName;
            dbTeam.Where.CATEGORY_ID.Value = categoryId;
            if (dbTeam.Query.Load())
            {
                do
                {
                    if (dbTeam.ID != excludeTeamId)
                    {
                        teams.Add(new Team(dbTeam));
                    }
                }
                while (dbTeam.MoveNext());
            }
            return teams;
        }

        /// <summary>
        /// Finds the team through the person's LEG_PERSON and LEG rows. Returns null unless exactly
        /// one team matches.
        /// </summary>
        public Team GetTeamOfPerson(int personId)
        {
            List<Team> teams = GetTeamsBySql(string.Format("SELECT t.* FROM " +
                "TEAM t, " +
                "LEG l, " +
                "LEG_PERSON lp " +
                "WHERE lp.PERSON_ID = {0} and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID",
                personId));
            if (teams.Count == 1)
            {
                return teams[0];
            }
            return null;
        }

        /// <summary>
        /// Runs caller-written SQL that must select LEG columns. The list is empty when no row
        /// matches.
        /// </summary>
        public List<Leg> GetLegsBySql(string sql)
        {
            List<Leg> legs = new List<Leg>();
            DbLeg dbLeg = new DbLeg(dbConnectionString);
            if (dbLeg.CustomLoad(sql))
            {
                do
                {
                    legs.Add(new Leg(dbLeg));
                }
                while (dbLeg.MoveNext());
            }
            return legs;
        }

        public List<Team> GetTeamsBySql(string sql)
        {
            List<Team> teams = new List<Team>();
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            if (dbTeam.CustomLoad(sql))
            {
                do
                {
                    teams.Add(new Team(dbTeam));
                }
                while (dbTeam.MoveNext());
            }
            return teams;
        }

        public List<LegPerson> GetLegPersonsBySql(string sql)
        {
            List<LegPerson> legPersons = new List<LegPerson>();
            DbLegPerson dbLegPerson = new DbLegPerson(dbConnectionString);
            if (dbLegPerson.CustomLoad(sql))
            {
                do
                {
                    legPersons.Add(new LegPerson(dbLegPerson));
                }
                while (dbLegPerson.MoveNext());
            }
            return legPersons;
        }

        public void DeleteTeam(int teamId)
        {
            List<int> teamIds = new List<int>();
            teamIds.Add(teamId);
            DeleteTeams(teamIds);
        }

        /// <summary>
        /// Each team is deleted with its own call, so each team's persons are deleted in a separate
        /// transaction.
        /// </summary>
        public void DeleteTeams(List<Team> teams)
        {
            foreach (Team team in teams)
            {
                DeleteTeam(team.Id);
            }
        }

        /// <summary>
        /// For each team, its person ids are gathered through its legs before the team row is
        /// deleted. All of them are then deleted in one batch call, whose errors are traced, not
        /// thrown. A missing team id adds no persons and deletes nothing.
        /// </summary>
        public void DeleteTeams(List<int> teamIds)
        {
            List<int> allPersonIds = new List<int>();
            DbTeam dbTeam = new DbTeam(dbConnectionString);
            foreach (int teamId in teamIds)
            {
                allPersonIds.AddRange(GetPersonIdsOfTeam(teamId));
                if (dbTeam.LoadByPrimaryKey(teamId))
                {
                    dbTeam.MarkAsDeleted();
                    dbTeam.Save();
                }
            }

            DeletePersonsFromDb(allPersonIds);
        }

        /// <summary>
        /// Retrieves teams, their legs and the persons running the legs.
        /// </summary>
        /// <param name="categoryId">Team category's id, or zero to retrieve all teams and persons regardless of category</param>
        /// <param name="teamsLegs">Person ids of each team, by team id</param>
        /// <param name="personsTeam">Team id of each person, by person id</param>
        /// <param name="personsLegNo">Leg number of each person, by person id</param>
        /// <param name="teams">The retrieved teams</param>
        public void GetTeamPersonRelations(int categoryId, out Dictionary<int, List<int>> teamsLegs, out Dictionary<int, int> personsTeam, out Dictionary<int, int> personsLegNo, out List<Team> teams)
        {
            // Each leg must have exactly one LEG_PERSON row, and each person may run only one leg.
            // A second link for a leg makes Add throw, a leg with no link makes the indexer throw,
            // and a person on two legs makes the personsLegNo Add throw. With categoryId at 0 or
            // below, every team, leg and link is read.
            teamsLegs = new Dictionary<int, List<int>>();
            personsTeam = new Dictionary<int, int>();
            personsLegNo = new Dictionary<int, int>();
            teams = GetTeams(categoryId, "");
            List<Leg> allLegs = new List<Leg>();
            List<LegPerson> allPersons = new List<LegPerson>();
            if (categoryId > 0)
            {
                // Only the chosen teams' legs, and the links of those legs, are loaded, so the
                // maps cover exactly these teams.
                allLegs = GetLegsOfTeams(teams);
                allPersons = GetLegPersonsOfLegs(allLegs);
            }
            else
            {
                allLegs = GetAllLegs();
                allPersons = GetAllLegsPersons();
            }

            Dictionary<int, int> legIdPersonId = new Dictionary<int, int>();
            foreach (LegPerson lp in allPersons)
            {
                legIdPersonId.Add(lp.LegId, lp.PersonId);
            }
            foreach (Leg leg in allLegs)
            {
                personsLegNo.Add(legIdPersonId[leg.Id], leg.LegNo);
                personsTeam.Add(legIdPersonId[leg.Id], leg.TeamId);
                // The legs arrive ordered by team and leg number, so each team's person list
                // follows leg order.
                if (teamsLegs.ContainsKey(leg.TeamId))
                {
                    teamsLegs[leg.TeamId].Add(legIdPersonId[leg.Id]);
                }
                else
                {
                    List<int> personsOfTeam = new List<int>();
                    personsOfTeam.Add(legIdPersonId[leg.Id]);
                    teamsLegs.Add(leg.TeamId, personsOfTeam);
                }
            }
        }

        public virtual int GetTeamCount()
        {
            return GetCountBySql("SELECT COUNT(*) FROM TEAM");
        }

        /// <summary>
        /// Updates one team row and queues its messages in one transaction, with the same outcome
        /// rules as DoRepairClientModify. A concurrency error returns false, a connection error
        /// sets databaseConnection to false while returning true, and other errors are rethrown
        /// after rollback.
        /// </summary>
        public bool DoRepairClientModifyTeam(Team team, List<WakeupMessage> messages, out bool databaseConnection)
        {
            bool result = true;
            databaseConnection = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(base.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                using (FbCommand cmdTeam = new FbCommand(
                    "UPDATE TEAM SET " +
                    "COMPNO = @COMPNO, " +
                    "TEAMNO = @TEAMNO, " +
                    "CLUBNAME = @CLUBNAME, " +
                    "COUNTRY = @COUNTRY, " +
                    "CHECKINGSTATUS = @CHECKINGSTATUS, " +
                    "RESULTTIME = @RESULTTIME, " +
                    "CATEGORY_ID = @CATEGORY_ID, " +
                    "ROWVERSION = @ROWVERSION " +
                    "WHERE ID = @ID"
                    , connection, transaction))
                {

                    cmdTeam.Parameters.Clear();
                    cmdTeam.Parameters.Add("@ID", team.Id);
                    cmdTeam.Parameters.Add("@COMPNO", team.CompNo);
                    cmdTeam.Parameters.Add("@TEAMNO", team.TeamNo);
                    cmdTeam.Parameters.Add("@CLUBNAME", Utilities.FormatDatabaseString(team.ClubName));
                    cmdTeam.Parameters.Add("@COUNTRY", Utilities.FormatDatabaseString(team.Country));
                    cmdTeam.Parameters.Add("@CHECKINGSTATUS", team.CheckingStatus);
                    cmdTeam.Parameters.Add("@RESULTTIME", team.ResultTime);
                    cmdTeam.Parameters.Add("@CATEGORY_ID", team.CategoryId);
                    cmdTeam.Parameters.Add("@ROWVERSION", team.RowVersion);
                    cmdTeam.ExecuteNonQuery();
                }
                if (messages != null)
                {
                    foreach (WakeupMessage message in messages)
                    {
                        addWakeupMessage(message.WakeupType, message.WakeupMessageString, connection, transaction);
                    }
                }
                transaction.Commit();
            }
            catch (FbException dbEx)
            {
                RollBack(transaction);
                if (dbEx.Message.IndexOf("EX_CONCURRENCY") != -1)
                {
                    result = false;
                }
                else if (FbConnectionError(dbEx.ErrorCode))
                {
                    databaseConnection = false;
                }
                else
                {
                    throw dbEx;
                }
            }
            catch (Exception e)
            {
                RollBack(transaction);
                throw e;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                if (connection != null)
                {
                    connection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the team's legs in LEGNO order, which RemoveLegsFromTeam relies on to find the
        /// last legs.
        /// </summary>
        public List<Leg> GetLegsOfTeam(int teamId)
        {
            List<Leg> legs = new List<Leg>();
            DbLeg dbLegs = new DbLeg(dbConnectionString);
            dbLegs.Where.TEAM_ID.Value = teamId;
            dbLegs.Query.AddOrderBy("LEGNO", WhereParameter.Dir.ASC);
            if (dbLegs.Query.Load())
            {
                do
                {
                    legs.Add(new Leg(dbLegs));
                }
                while (dbLegs.MoveNext());
            }
            return legs;
        }

        public List<Leg> GetAllLegs()
        {
            return GetLegs("");
        }

        /// <summary>
        /// An empty team list returns an empty list without querying, because GetLegs treats an
        /// empty id list as no filter and would return every leg.
        /// </summary>
        public List<Leg> GetLegsOfTeams(List<Team> teams)
        {
            List<Leg> legs = new List<Leg>();
            if (teams.Count > 0)
            {
                string tIds = "";
                foreach (Team t in teams)
                {
                    if (tIds == "")
                    {
                        tIds = t.Id.ToString();
                    }
                    else
                    {
                        tIds += "," + t.Id.ToString();
                    }
                }
                legs = GetLegs(tIds);
            }
            return legs;
        }

        /// <summary>
        /// A comma-separated team id list adds an IN filter, and an empty string adds none. Legs
        /// are ordered by team and leg number.
        /// </summary>
        private List<Leg> GetLegs(string listOfTeamIds)
        {
            List<Leg> legs = new List<Leg>();
            DbLeg dbLegs = new DbLeg(dbConnectionString);
            if (listOfTeamIds != "")
            {
                dbLegs.Where.TEAM_ID.Value = listOfTeamIds;
                dbLegs.Where.TEAM_ID.Operator = WhereParameter.Operand.In;
            }
            dbLegs.Query.AddOrderBy("TEAM_ID", WhereParameter.Dir.ASC);
            dbLegs.Query.AddOrderBy("LEGNO", WhereParameter.Dir.ASC);
            if (dbLegs.Query.Load())
            {
                do
                {
                    legs.Add(new Leg(dbLegs));
                }
                while (dbLegs.MoveNext());
            }
            return legs;
        }

        public List<LegPerson> GetAllLegsPersons()
        {
            return GetLegPersons("");
        }

        /// <summary>
        /// Like GetLegsOfTeams, an empty leg list returns an empty list without querying, because
        /// GetLegPersons would otherwise read every link.
        /// </summary>
        public List<LegPerson> GetLegPersonsOfLegs(List<Leg> legs)
        {
            List<LegPerson> lp = new List<LegPerson>();
            if (legs.Count > 0)
            {
                string tIds = "";
                foreach (Leg l in legs)
                {
                    if (tIds == "")
                    {
                        tIds = l.Id.ToString();
                    }
                    else
                    {
                        tIds += "," + l.Id.ToString();
                    }
                }
                lp = GetLegPersons(tIds);
            }
            return lp;
        }

        /// <summary>
        /// An empty leg id list loads every LEG_PERSON row, and a comma-separated list adds an IN
        /// filter.
        /// </summary>
        private List<LegPerson> GetLegPersons(string listOfLegIds)
        {
            List<LegPerson> legPersons = new List<LegPerson>();
            DbLegPerson dbLegPersons = new DbLegPerson(dbConnectionString);
            if (listOfLegIds != "")
            {
                dbLegPersons.Where.LEG_ID.Value = listOfLegIds;
                dbLegPersons.Where.LEG_ID.Operator = WhereParameter.Operand.In;
            }
            if (dbLegPersons.Query.Load())
            {
                do
                {
                    legPersons.Add(new LegPerson(dbLegPersons));
                }
                while (dbLegPersons.MoveNext());
            }
            return legPersons;
        }

        /// <summary>
        /// Returns null unless exactly one link exists. The person is read for the current day
        /// only, so a person not registered for that day also gives null.
        /// </summary>
        public Person GetPersonOfLeg(int legId)
        {
            DbLegPerson lp = new DbLegPerson(dbConnectionString);
            lp.Where.LEG_ID.Value = legId;
            if (lp.Query.Load() && lp.RowCount == 1)
            {
                return GetPersonByPrimaryKey(lp.PERSON_ID);
            }
            return null;
        }

        /// <summary>
        /// Legs with no person, or with a person who has no current-day row, are skipped, so the
        /// list can be shorter than the leg count.
        /// </summary>
        public virtual List<Person> GetPersonsOfTeam(int teamId)
        {
            List<Person> persons = new List<Person>();
            List<Leg> legs = GetLegsOfTeam(teamId);
            foreach (Leg l in legs)
            {
                Person p = GetPersonOfLeg(l.Id);
                if (p != null)
                {
                    persons.Add(p);
                }
            }
            return persons;
        }

        /// <summary>
        /// Builds full persons just to take their ids, so only persons with a current-day row are
        /// included.
        /// </summary>
        public List<int> GetPersonIdsOfTeam(int teamId)
        {
            List<int> ids = new List<int>();
            List<Leg> legs = GetLegsOfTeam(teamId);
            foreach (Leg l in legs)
            {
                Person p = GetPersonOfLeg(l.Id);
                if (p != null)
                {
                    ids.Add(p.Id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Numbering continues from the existing leg count. Trace: a team with legs 1 to 3 that
        /// gets 2 more receives legs 4 and 5. Each new leg gets a new empty person in the given
        /// category for the current day. There is no enclosing transaction.
        /// </summary>
        public void AddLegsToTeam(int legsNumber, int teamId, int catId)
        {
            List<Leg> allLegsOfTeam = GetLegsOfTeam(teamId);
            int legCount = allLegsOfTeam.Count;
            for (int i = 0; i < legsNumber; i++)
            {
                Person p = new Person(Database.CurrentCompetitionDay);
                p.CategoryId = catId;
                AddNewPerson(p);

                DbLeg dbleg = new DbLeg(dbConnectionString);
                dbleg.AddNew();
                dbleg.LEGNO = ++legCount;
                dbleg.TEAM_ID = teamId;
                dbleg.Save();

                DbLegPerson dbLegPerson = new DbLegPerson(dbConnectionString);
                dbLegPerson.AddNew();
                dbLegPerson.LEG_ID = dbleg.ID;
                dbLegPerson.PERSON_ID = p.Id;
                dbLegPerson.Save();
            }
        }

        /// <summary>
        /// Removes legs from the end of the LEGNO-ordered list. Trace: with 5 legs, removing 2
        /// deletes the legs at positions 4 and 3, numbers 5 and 4. The person is looked up before
        /// the leg is deleted. A count larger than the number of legs makes the index negative and
        /// throws.
        /// </summary>
        public void RemoveLegsFromTeam(int legsNumber, int teamId)
        {
            List<Leg> legs = GetLegsOfTeam(teamId);
            int legCount = legs.Count;
            for (int i = 0; i < legsNumber; i++)
            {
                Leg l = legs[legCount - 1 - i];
                Person p = GetPersonOfLeg(l.Id);

                DbLeg dbLeg = new DbLeg(dbConnectionString);
                if (dbLeg.LoadByPrimaryKey(l.Id))
                {
                    dbLeg.MarkAsDeleted();
                    dbLeg.Save();
                }

                if (p != null)
                {
                    RemovePerson(p.Id);
                }
            }
        }

        /// <summary>
        /// Swaps the persons of two legs with two separate saves and no transaction. The first leg
        /// is pointed at the second person before the second leg is pointed at the first, so a
        /// failure between the saves leaves only the first change in place.
        /// </summary>
        public void ChangeLegPersons(int leg1Id, int person1Id, int leg2Id, int person2Id)
        {
            DbLegPerson dbLegPerson = new DbLegPerson(dbConnectionString);
            dbLegPerson.Where.LEG_ID.Value = leg1Id;
            if (dbLegPerson.Query.Load())
            {
                dbLegPerson.PERSON_ID = person2Id;
                dbLegPerson.Save();
            }
            dbLegPerson.Where.LEG_ID.Value = leg2Id;
            if (dbLegPerson.Query.Load())
            {
                dbLegPerson.PERSON_ID = person1Id;
                dbLegPerson.Save();
            }
        }
    }
}
