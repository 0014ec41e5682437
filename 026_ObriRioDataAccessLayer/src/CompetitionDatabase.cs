/*
 * Implements the competition database operations over Firebird for one event. It mixes dOOdads
 * entity objects (DbCategory, DbCourse, DbTeam and others) for simple loads and saves with
 * hand-written FbCommand SQL for persons, results and bulk work. Most queries are scoped by
 * Database.CurrentCompetitionDay, whose CompetitionDay is both the COMPETITION primary key and the
 * COMPETITION_ID stored on per-day rows. The DoRepairClient methods and the split, online and
 * final result writers run in one FbTransaction and queue WAKEUPMESSAGE rows, one per
 * WAKEUPSETTING server, so data and notifications commit or roll back together. Array readers
 * return null when nothing matches, while list and dictionary readers return empty collections.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using MyGeneration.dOOdads;
using ObriRio.UtilityClasses;
using System.Linq;

using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{

	/// <summary>
	/// Keeps no per-call state apart from the category-name cache. Every method opens its own
	/// connection or dOOdads object from the connection string held by the base Database class.
	/// </summary>
	public class CompetitionDatabase : Database, IDatabase
	{
		/// <summary>
		/// Server name or address passed to the constructors; the parameterless constructor leaves
		/// it as an empty string.
		/// </summary>
		public string dbNameOrIp = "";
        /// <summary>
        /// Category id to name cache. The first GetPersonsBySql call fills it from the categories
        /// of all days, and nothing in this class clears or refreshes it. A category added later is
        /// resolved through ResolveCategoryName's per-id fallback, and a renamed one keeps its
        /// cached name for the life of this instance.
        /// </summary>
        private Dictionary<int, string> _categoryNamesById;

		/// <summary>
		/// Same as the two-argument constructor with checkConnection set to true.
		/// </summary>
		public CompetitionDatabase(string dbNameOrIp) : base(dbNameOrIp, true)
		{
			this.dbNameOrIp = dbNameOrIp;
		}

		public CompetitionDatabase(string dbNameOrIp, bool checkConnection) : base(dbNameOrIp, checkConnection)
		{
			this.dbNameOrIp = dbNameOrIp;
		}

		public CompetitionDatabase() : base()
		{
		}

		/// <summary>
		/// Separates a lost or refused connection from other Firebird errors. The write methods use
		/// it to report databaseConnection = false, or to return false, instead of rethrowing.
		/// </summary>
		private bool FbConnectionError(int errorCode) 
		{
			// errorCode == -2147467259
			// connection shutdown
			// errorCode == 335544344 Connection refused IO error
			if(errorCode == -2147467259 || errorCode == 335544344)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rolls back only when a transaction was started, and swallows any rollback failure so the
		/// calling catch block can still report or rethrow the original error. Null is expected
		/// when the failure happened before BeginTransaction.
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
			catch 
			{
			}
		}

		/// <summary>
		/// Finds records the rest of the program cannot use, fixes them, and returns true when any
		/// repair query found rows. Competition type 3 takes the team branch and other types the
		/// person branch; unnamed courses and categories are renamed for every type. In the person
		/// branch and the renaming steps, failures are traced and skipped. The team branch has no
		/// handler, so its errors reach the caller.
		/// </summary>
		public bool RepairDatabase()
		{
			bool repair = false;
			if(GetCompetition().CompetitionType == 3)
			{
				// Teams with no club name or no category id of at least 1 are selected here.
				List<Team> teams = GetTeamsBySql("SELECT * FROM TEAM WHERE CLUBNAME IS NULL OR CLUBNAME = '' OR  CATEGORY_ID < 1");
				if(teams.Count > 0)
				{
					repair = true;
					// DeleteTeams removes each team row and the PERSON rows of its runners.
					DeleteTeams(teams);
				}
				// Any person whose id is not linked in LEG_PERSON is removed. The join with
				// PERSON_DAY yields one row per day, but GetPersonsBySql folds those rows into one
				// Person per id.
				Person[] personsWithoutTeams = this.GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					"FROM PERSON p, PERSON_DAY pd " +
					" WHERE pd.PERSON_ID = p.ID AND p.ID NOT IN (SELECT PERSON_ID FROM LEG_PERSON)");
				if(personsWithoutTeams != null && personsWithoutTeams.Length > 0)
				{
					List<int> personIds = new List<int>();
					foreach(Person p in personsWithoutTeams)
					{
						personIds.Add(p.Id);
					}
					// RemovePersons deletes in batches and empties personIds as it goes.
					this.RemovePersons(personIds);
					repair = true;
				}
			}
			else
			{
				try
				{
					// remove persons with no name and category.
					Person[] pers = 
						this.GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " + 
						"FROM PERSON p, PERSON_DAY pd " +
						" WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '' OR pd.CATEGORYID < 1)");
					// GetPersonsBySql returns null rather than an empty array when nothing
					// matches, so reaching this block means at least one person was found.
					if(pers != null)
					{
						repair = true;
						foreach(Person p in pers)
						{
							try
							{
								// Persons are removed one at a time, so a failure is traced and
								// skipped without stopping the rest.
								this.RemovePerson(p.Id);
							}
							catch(System.Exception ex)
							{
								ErrorHandler.Trace(ex);
								// not important
							}
						}
					}
				}
				catch(System.Exception ex)
				{
					ErrorHandler.Trace(ex);
					// not important
				}
			}
			// Replacement names start from this prefix. The counter i is shared by all courses in
			// the loop and is not reset between them, so later unnamed courses get higher
			// suffixes. With i starting at 1, the names tried are ERR, then ERR2, ERR3 and so on.
			string baseNames = "ERR";
			int i = 1;
			// repair course where name is null
			try 
			{
				Course[] courses = this.GetCoursesBySql("SELECT * FROM COURSE WHERE NAME IS NULL");
				if(courses != null)
				{
					repair = true;
					foreach(Course c in courses)
					{
						try 
						{
							string newName = baseNames;
							// Tries candidate names until no course on any day has that exact
							// name. The candidate goes through Utilities.FormatDatabaseString
							// before being pasted into the SQL text.
							while(this.GetCoursesBySql("SELECT * FROM COURSE WHERE NAME = '" + 
								Utilities.FormatDatabaseString(newName) + "'") 
								!= null)
							{
								i++;
								newName = baseNames + i;
							}
							c.Name = newName;
							this.ModifyCourse(c);
						}
						catch(System.Exception ex)
						{
							ErrorHandler.Trace(ex);
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				ErrorHandler.Trace(ex);
				// not important
			}
			// repair categories where name is null
			i = 0;
			// Categories restart the counter at 0, so after ERR the next candidates are ERR1, ERR2
			// and so on. The first increment gives 1 here, while the course loop's first suffix is
			// 2.
			try 
			{
				Category[] categories = this.GetCategoriesBySql(
					"SELECT * FROM CATEGORY WHERE NAME IS NULL ORDER BY ORDERNUMBER");
				if(categories != null)
				{
					repair = true;
					// A single try covers the whole loop, so the first failing category stops the
					// renaming of the rest. The course loop, by contrast, catches each course
					// separately.
					try 
					{
						foreach(Category c in categories)
						{
							string newName = baseNames;
							while(this.GetCategoriesBySql(
								"SELECT * FROM CATEGORY WHERE NAME = '" + 
								Utilities.FormatDatabaseString(newName) + "' ORDER BY ORDERNUMBER") != null)
							{
								i++;
								newName = baseNames + i;
							}
							c.Name = newName;
							this.ModifyCategory(c);
						}
					}
					catch(System.Exception ex)
					{
						ErrorHandler.Trace(ex);
						// not important
					}
				}
			}
			catch(System.Exception ex)
			{
				ErrorHandler.Trace(ex);
				// not important
			}
			return repair;
		}

		#region " IDatabase Members "

		/// <summary>
		/// Counts COMPETITION rows. GetCompetition keys these rows by day number, and
		/// UpdatePersonCard treats this count as the last day number. A failed query gives 0.
		/// </summary>
		public int GetDayCount()
		{
			string sql = "SELECT COUNT(*) FROM COMPETITION";
			return GetCountBySql(sql);
		}

		/// <summary>
		/// True only when a day other than the current one already uses liveId. With one
		/// competition row or fewer it is always false, because there is no other day to clash
		/// with.
		/// </summary>
		public bool IsLiveIdInUse(int liveId)
		{
            Competition[] competitions = GetCompetitions();
            if (competitions.Length > 1)
            {
                return competitions.Where(c => c.DayNumber != ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.DayNumber).Any(c => c.LiveId == liveId);
            }
            return false;
		}

		public void AddCompetition(Competition competition)
		{
			// Unlike AddCategory, the generated key is not copied back into competition.
			DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
			dbCompetition.AddNew();
			dbCompetition.SetDataFrom(competition);
			dbCompetition.Save();
		}

		/// <summary>
		/// Updates competition record using primary key
		/// </summary>
		/// <param name="competition"></param>
		public void ModifyCompetition(Competition competition)
		{
			DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
			// Does nothing when no row has competition.Id; the caller is not told.
			if (dbCompetition.LoadByPrimaryKey(competition.Id))
			{
				dbCompetition.SetDataFrom(competition);
				dbCompetition.Save();
			}
		}

		public Competition GetCompetition()
		{
			return GetCompetition(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		public Competition GetCompetition(Day day)
		{
			Competition competition = null;
			// The day's CompetitionDay is used as the COMPETITION primary key. Returns null when
			// that row is missing.
			DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
			if (dbCompetition.LoadByPrimaryKey(day.CompetitionDay))
			{
				competition = new Competition(dbCompetition);
			}
			return competition;
		}
		
		/// <summary>
		/// Returns all competitions 
		/// </summary>
		/// <returns>Competitions or null if none found</returns>
		public Competition[] GetCompetitions()
		{
			Competition[] competitions = null;
			
			DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
			// The array is sized from RowCount before a do/while walk. This works only because
			// LoadAll returned true, which means there is at least one row. The other array
			// readers use the same pattern.
			if (dbCompetition.LoadAll())
			{
				competitions = new Competition[dbCompetition.RowCount];
				int i = 0;
				do
				{
					competitions[i] = new Competition(dbCompetition);
					i++;
				}while(dbCompetition.MoveNext());
			}
			return competitions;
		}
		
		public int GetLiveId()
		{
			int liveId = 0;
			try
			{
				DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
				// Returns 0 both when the current day's row is missing and when reading fails;
				// failures are traced, not thrown.
				if (dbCompetition.LoadByPrimaryKey(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay))
				{
					liveId = dbCompetition.LIVE_ID;
				}
			}
			catch(System.Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
			return liveId;
		}
		
		public void SetLiveId(int liveId)
		{
			DbCompetition dbCompetition = new DbCompetition(this.dbConnectionString);
			// No effect when the current day has no COMPETITION row.
			if (dbCompetition.LoadByPrimaryKey(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay))
			{
				dbCompetition.LIVE_ID = liveId;
				dbCompetition.Save();
			}
		}
		
		/// <summary>
		/// Adds new category to DB
		/// </summary>
		/// <param name="category"></param>
		public void AddCategory(Category category)
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			
			dbCategory.AddNew();
			dbCategory.SetDataFrom(category);
			dbCategory.Save();
			// Save assigns the generated key. Copying it back lets callers attach subcategories
			// and courses to the new category.
			category.Id = dbCategory.ID;
		}

		/// <summary>
		/// The subcategory is saved first so its generated ID exists before AddAllCourseIdsFrom
		/// writes its course ids and before it is attached to the in-memory category.
		/// </summary>
		public void AddSubCategory(Category category, SubCategory subCategory)
		{
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			
			dbSubCategory.AddNew();
			dbSubCategory.SetDataFrom(subCategory);
			dbSubCategory.Save();
			subCategory.Id = dbSubCategory.ID;
			dbSubCategory.AddAllCourseIdsFrom(subCategory);
			category.AddSubCategory(subCategory);
		}

		public void RemoveCategories()
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			
			if (dbCategory.LoadAll())
			{
				// DeleteAll marks every loaded row, so this empties CATEGORY for all days, not
				// just the current one.
				dbCategory.DeleteAll();
				dbCategory.Save();
			}
		}
		
		public void RemoveCategoryByPrimaryKey(int id)
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			
			if (dbCategory.LoadByPrimaryKey(id))
			{
				dbCategory.MarkAsDeleted();
				dbCategory.Save();
			}
		}

		public void RemoveSubCategory(Category category, int idToRemove)
		{
			//Remove from existing category
			category.RemoveControlpointFromList(idToRemove);
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			if (dbSubCategory.LoadByPrimaryKey(idToRemove))
			{
				dbSubCategory.MarkAsDeleted();
				dbSubCategory.Save();
			}
		}

		/// <summary>
		/// Updates category record using primary key
		/// </summary>
		/// <param name="category"></param>
		public void ModifyCategory(Category category)
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			if (dbCategory.LoadByPrimaryKey(category.Id))
			{
				dbCategory.SetDataFrom(category);
				dbCategory.Save();
			}
			// Each subcategory's course links are replaced as a whole: the stored ones are
			// removed, then the current set is added. Subcategories without a stored row are
			// skipped, so new ones must go through AddSubCategory.
			foreach(KeyValuePair<int, SubCategory> kvp in category.SubCategories)
			{
				SubCategory sub = kvp.Value;
				DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
				if (dbSubCategory.LoadByPrimaryKey(sub.Id))
				{
					dbSubCategory.SetDataFrom(sub);
					dbSubCategory.Save();
					dbSubCategory.RemoveAllSubCategoryCourseIds(sub);
					dbSubCategory.AddAllCourseIdsFrom(sub);
				}
			}
		}
		
		/// <summary>
		/// Gets category count from db
		/// </summary>
		/// <returns>1 or more if categories exist else 0</returns>
		public int CategoryCountOfCurrentDay()
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			// Only the current day's categories are counted.
			dbCategory.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbCategory.Query.Load())
			{
				return dbCategory.RowCount;
			}
			return 0;
		}
		
		/// <summary>
		/// Gets a category with a specific primary key
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Category GetCategoryByPrimayKey(int id)
		{
			Category cat = null;
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			if (dbCategory.LoadByPrimaryKey(id))
			{
				cat = new Category(dbCategory);
			}
			return cat;
		}
		
		/// <summary>
		/// Gets a category by it's name
		/// </summary>
		/// <param name="name">Category name</param>
		/// <param name="day">day</param>
		/// <returns>Category or null if not found</returns>
		public Category GetCategoryByNameOfDay(string name, Day day)
		{
			DbCategory dbCategory = null;
			dbCategory = new DbCategory(this.dbConnectionString);
			dbCategory.Where.NAME.Value = name;
			dbCategory.Where.COMPETITION_ID.Value = day.CompetitionDay;
			// Both Where values are set, so the name must match within the given day. A name used
			// on several days returns only that day's category.
			if (dbCategory.Query.Load())
			{
				return new Category(dbCategory);
			}
			return null;
		}
		
		/// <summary>
		/// Gets a category by it's name
		/// </summary>
		/// <param name="name">Category name</param>
		/// <returns>Category or null if not found</returns>
		public Category GetCategoryByNameOfCurrentDay(string name)
		{
			return GetCategoryByNameOfDay(name, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		public Category[] GetCategoriesOfCurrentDay()
		{
			return GetCategoriesOfDay(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Gets categories that belong to given
		/// </summary>
		/// <param name="day">day</param>
		/// <returns>Categories or null if not found</returns>
		public Category[] GetCategoriesOfDay(Day day)
		{
			// Returns null rather than an empty array when the dictionary is empty, unlike
			// GetCategoriesOfDayById.
			Dictionary<int, Category> categories = GetCategoriesOfDayById(day);
			if (categories.Any())
			{
				return categories.Values.ToArray();
			}
			return null;
		}

		public Dictionary<int, Category> GetCategoriesOfCurrentDayById()
		{
			return GetCategoriesOfDayById(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// A null day drops the day filter and returns the categories of every day. Rows are keyed
		/// by ID and only the first row for an ID is kept, so a repeated ID cannot make Add throw.
		/// </summary>
		public Dictionary<int, Category> GetCategoriesOfDayById(Day day)
		{
			Dictionary<int, Category> categories = new Dictionary<int, Category>();
			// Meos competition day is
			// assigned to each category
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			if (day != null)
			{
				dbCategory.Where.COMPETITION_ID.Value = day.CompetitionDay;
			}
			// sort by competition day and ordernumber
			dbCategory.Query.AddOrderBy("COMPETITION_ID", WhereParameter.Dir.ASC);
			dbCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
			if (dbCategory.Query.Load())
			{
				do
				{
					Category cat = new Category(dbCategory);
					if (!categories.ContainsKey(cat.Id))
					{
						categories.Add(cat.Id, cat);
					}
				}while(dbCategory.MoveNext());
			}
			return categories;
		}

		/// <summary>
		/// Gets the categories of all days.
		/// </summary>
		/// <returns>Categories or null if not found</returns>
		public virtual Category[] GetAllCategories()
		{
			return GetCategoriesOfDay(null);
		}
		
		/// <summary>
		/// Get Categories using custom sql 
		/// </summary>
		/// <param name="sql">sql</param>
		/// <returns>Categories or null if none found</returns>
		public Category[] GetCategoriesBySql(string sql)
		{
			Category[] categories = null;
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			// CustomLoad runs the caller's SQL as given, so its select list must supply the
			// CATEGORY columns the Category constructor reads. Returns null when no row comes
			// back.
			if (dbCategory.CustomLoad(sql))
			{
				categories = new Category[dbCategory.RowCount];
				int i = 0;
				do
				{
					categories[i] = new Category(dbCategory);
					i++;
				}while(dbCategory.MoveNext());
			}
			return categories;
		}

		/// <summary>
		/// Gets the categories who have the given course assigned. From any day.
		/// </summary>
		/// <param name="courseId">Course id</param>
		/// <returns>Categories or null if none found</returns>
		public Category[] GetCategoriesOfCourse(int courseId)
		{
			Category[] categories = null;
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			if (dbCategory.LoadWithCourseId(courseId))
			{
				categories = new Category[dbCategory.RowCount];
				int i = 0;
				do
				{
					categories[i] = new Category(dbCategory);
					i++;
				}while(dbCategory.MoveNext());
			}
			return categories;
		}

		public Category[] GetCategoriesOfStart(int startNumber)
		{
			Category[] categories = null;
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			if (dbCategory.LoadWithStartNumber(startNumber))
			{
				categories = new Category[dbCategory.RowCount];
				int i = 0;
				do
				{
					categories[i] = new Category(dbCategory);
					i++;
				}while(dbCategory.MoveNext());
			}
			return categories;
		}

		/// <summary>
		/// Gets all the subcategories. Not meos competition day
		/// </summary>
		/// <returns>Subcategories or null if not found</returns>
		public SubCategory[] GetAllSubcategories()
		{
			SubCategory[] subCategories = null;
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			// Covers every day's subcategories in ORDERNUMBER order; there is no day filter.
			dbSubCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
			if (dbSubCategory.Query.Load())
			{
				subCategories = new SubCategory[dbSubCategory.RowCount];
				int i = 0;
				do
				{
					subCategories[i] = new SubCategory(dbSubCategory);
					i++;
				}while(dbSubCategory.MoveNext());
			}
			return subCategories;
		}

		/// <summary>
		/// catIdIsStartnumber picks which column catId filters: STARTNUMBER or CATEGORYID. An empty
		/// subCatName leaves the name unfiltered. Results come back in ORDERNUMBER order, or null
		/// when none match.
		/// </summary>
		public SubCategory[] GetSubcategories(int catId, string subCatName, bool catIdIsStartnumber)
		{
			SubCategory[] subCategories = null;
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);

			if (catIdIsStartnumber)
			{
				dbSubCategory.Where.STARTNUMBER.Value = catId;
			}
			else
			{
				dbSubCategory.Where.CATEGORYID.Value = catId;
			}

			if(subCatName != "")
			{
				dbSubCategory.Where.NAME.Value = subCatName;
			}
			
			dbSubCategory.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
			
			if (dbSubCategory.Query.Load())
			{
				subCategories = new SubCategory[dbSubCategory.RowCount];
				int i = 0;
				do
				{
					subCategories[i] = new SubCategory(dbSubCategory);
					i++;
				}while(dbSubCategory.MoveNext());
			}
			return subCategories;
		}

		public SubCategory GetSubcategoryByPrimaryKey(int subCatId)
		{
			SubCategory sub = null;
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			if (dbSubCategory.LoadByPrimaryKey(subCatId))
			{
				sub = new SubCategory(dbSubCategory);
			}
			return sub;
		}

		/// <summary>
		/// Saves each category separately, without a transaction, and stops at the first id with no
		/// stored row. Categories saved before that point stay saved while the method returns
		/// false. Any other failure is traced and also gives false.
		/// </summary>
		public bool ModifyCategories(Category[] categories)
		{
			bool ret = true;
			try 
			{
				foreach(Category c in categories)
				{
					DbCategory dbCategory = new DbCategory(this.dbConnectionString);
					if (dbCategory.LoadByPrimaryKey(c.Id))
					{
						dbCategory.SetDataFrom(c);
						dbCategory.Save();
					}
					else
					{
						throw new Exception("ModifyCategories failed");
					}
				}
			}
			catch(System.Exception ex)
			{
				ret = false;
				ErrorHandler.Trace(ex);
			}
			return ret;
		}

		public bool SubCategoryHasResults(int subCatId)
		{
			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			return dbSubCategory.HasResults(subCatId);
		}

		public bool CategoryHasResults(int catId)
		{
			DbCategory dbCategory = new DbCategory(this.dbConnectionString);
			return dbCategory.HasResults(catId);
		}

		/// <summary>
		/// Runs inside the caller's transaction. For each category it writes the leg finish end
		/// time and relay mass start time as text produced by ToString, and the first start time of
		/// the first entry in SubCategories.Values. A category with no subcategory makes that
		/// indexing throw, and the calling DoRepairClientModify then rolls back everything.
		/// </summary>
		private static void modifyCategories(List<Category> categories, FbConnection connection, FbTransaction transaction)
		{
			using (FbCommand command =
				new FbCommand("UPDATE CATEGORY SET LEG_FINISH_ENDTIME = @LEG_FINISH_ENDTIME, RELAY_MASS_STARTTIME = @RELAY_MASS_STARTTIME" +
				" WHERE ID = @ID", connection, transaction))
			{
				using (FbCommand subCommand =
					new FbCommand("UPDATE SUBCATEGORY SET FIRSTSTARTTIME = @FIRSTSTARTTIME" +
					" WHERE ID = @ID", connection, transaction))
				{
					foreach(Category c in categories)
					{
						// Both commands are built once and reused, so their parameters are cleared
						// before each category's values are added.
						command.Parameters.Clear();
						command.Parameters.Add("@ID", c.Id);
						command.Parameters.Add("@LEG_FINISH_ENDTIME", Utilities.FormatDatabaseString(c.LegFinishEndTime.ToString()));
						command.Parameters.Add("@RELAY_MASS_STARTTIME", Utilities.FormatDatabaseString(c.RelayMassStartTime.ToString()));
						command.ExecuteNonQuery();
						subCommand.Parameters.Clear();
						subCommand.Parameters.Add("@ID", c.SubCategories.Values[0].Id);
						subCommand.Parameters.Add("@FIRSTSTARTTIME", c.SubCategories.Values[0].FirstStartTime);
						subCommand.ExecuteNonQuery();
					}
				}
			}
		}

		public int AllCourseCount()
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if(dbCourse.LoadAll())
			{
				return dbCourse.RowCount;
			}
			return 0;
		}

		public int CourseCountOfCurrentDay()
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			dbCourse.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbCourse.Query.Load())
			{
				return dbCourse.RowCount;
			}
			return 0;
		}

		public Course[] GetCoursesOfCurrentDay()
		{
			return GetCoursesOfDay(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Gets all courses of all days
		/// </summary>
		/// <returns>Courses or null if not found</returns>
		public virtual Course[] GetAllCourses()
		{
			return GetCoursesOfDay(null);
		}

		/// <summary>
		/// Gets all courses of given day
		/// </summary>
		/// <param name="day">day</param>
		/// <returns>Courses or null if not found</returns>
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
			return GetCoursesOfDayById(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Keys courses the same way as GetCategoriesOfDayById, but ordering by day and ID is
		/// requested only when day is null. For a single day the database returns rows in whatever
		/// order it chooses.
		/// </summary>
		public Dictionary<int, Course> GetCoursesOfDayById(Day day)
		{
			Dictionary<int, Course> courses = new Dictionary<int, Course>();
			// Meos competition day is
			// assigned to each course
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (day != null)
			{
				dbCourse.Where.COMPETITION_ID.Value = day.CompetitionDay;
			}
			else
			{
				// sort by competition day and id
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
				}while(dbCourse.MoveNext());
			}
			return courses;
		}

		/// <summary>
		/// Get Courses using custom sql 
		/// </summary>
		/// <param name="sql">sql</param>
		/// <returns>Courses or null if none found</returns>
		public Course[] GetCoursesBySql(string sql)
		{
			Course[] courses = null;
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			// Null when the custom SQL returns no rows; the select list must supply the COURSE
			// columns.
			if (dbCourse.CustomLoad(sql))
			{
				courses = new Course[dbCourse.RowCount];
				int i = 0;
				do
				{
					courses[i] = new Course(dbCourse);
					i++;
				}while(dbCourse.MoveNext());
			}
			return courses;
		}

		/// <summary>
		/// Gets a course
		/// </summary>
		/// <param name="name">name of a course</param>
		/// <returns>Course or null if not found</returns>
		public Course GetCourse(string name)
		{
			Course c = null;
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			dbCourse.Where.NAME.Value = name;
			// The lookup is limited to the current day, so a course of the same name on another
			// day is not returned.
			dbCourse.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbCourse.Query.Load())
			{
				c = new Course(dbCourse);
			}
			return c;
		}

		/// <summary>
		/// Gets subcategories for a course
		/// </summary>
		/// <param name="courseId">course id</param>
		public SubCategory[] GetSubCategoriesOfCourse(int courseId)
		{
			SubCategory[] subCategories = null;
			// Goes through the CATEGORY_COURSE link table: returns the subcategories whose id is
			// linked to courseId, on any day.
			String sql = String.Format("select * from subcategory " + 
				"where id in (select subcategoryid from category_course where courseid = {0})",
				courseId);

			DbSubCategory dbSubCategory = new DbSubCategory(this.dbConnectionString);
			if (dbSubCategory.CustomLoad(sql))
			{
				subCategories = new SubCategory[dbSubCategory.RowCount];
				int i = 0;
				do
				{
					subCategories[i] = new SubCategory(dbSubCategory);
					i++;
				}while(dbSubCategory.MoveNext());
			}
			return subCategories;
		}

		/// <summary>
		/// Get a course of a subcategory specified
		/// </summary>
		/// <param name="subCategoryId"></param>
		/// <returns></returns>
		public virtual Course[] GetCoursesOfSubcategory(int subCategoryId)
		{
			Course[] courses = null;
			// The reverse of GetSubCategoriesOfCourse: courses linked to the subcategory in
			// CATEGORY_COURSE.
			String sql = String.Format("select * from course " + 
				"where id in (select courseid from category_course where subcategoryid = {0})",
				subCategoryId);

			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (dbCourse.CustomLoad(sql))
			{
				courses = new Course[dbCourse.RowCount];
				int i = 0;
				do
				{
					courses[i] = new Course(dbCourse);
					i++;
				}while(dbCourse.MoveNext());
			}
			return courses;
		}

		public Course GetCourseByPrimaryKey(int id)
		{
			Course c = null;
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (dbCourse.LoadByPrimaryKey(id))
			{
				c = new Course(dbCourse);
			}
			return c;
		}

		public void RemoveCourseByPrimaryKey(int id)
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (dbCourse.LoadByPrimaryKey(id))
			{
				dbCourse.MarkAsDeleted();
				dbCourse.Save();
			}
		}

		public void AddCourse(Course course)
		{
			// The course row is saved first so its generated ID, copied back into course, is
			// available to the control point links written afterwards.
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			
			dbCourse.AddNew();
			dbCourse.SetDataFrom(course);
			dbCourse.Save();
			course.Id = dbCourse.ID;
			dbCourse.AddAllCourseControlpointsFrom(course);
		}

		/// <summary>
		/// Removes a course
		/// </summary>
		/// <param name="course"></param>
		public void RemoveCourse(Course course)
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (dbCourse.LoadByPrimaryKey(course.Id))
			{
				dbCourse.MarkAsDeleted();
				dbCourse.Save();
			}
		}
		
		/// <summary>
		/// Updates course record using primary key
		/// </summary>
		/// <param name="course"></param>
		public void ModifyCourse(Course course)
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			if (dbCourse.LoadByPrimaryKey(course.Id))
			{
				dbCourse.SetDataFrom(course);
				// Control point links are replaced as a whole before the course row is saved: all
				// stored links for the course are removed, then the course's current list is
				// written.
				dbCourse.RemoveAllControlPoints(course);
				dbCourse.AddAllCourseControlpointsFrom(course);
				dbCourse.Save();
			}
		}
		
		public void RemoveCourse(string name)
		{
			// Matches by name alone with no day filter, unlike GetCourse.
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			dbCourse.Where.NAME.Value = name;
			if (dbCourse.Query.Load())
			{
				dbCourse.MarkAsDeleted();
				dbCourse.Save();
			}
		}

		/// <summary>
		/// Removes control point form Course
		/// </summary>
		/// <param name="controlOrdernumber">Ordernumber of control</param>
		/// <param name="courseId">Course id</param>
		public void RemoveControlpointFromCourse(int controlOrdernumber, int courseId)
		{
			DbCourse dbCourse = new DbCourse(this.dbConnectionString);
			dbCourse.Where.ID.Value = courseId;
			if (dbCourse.Query.Load())
			{
				// Works on a Course built from the stored row. The stored links are removed first,
				// then the control with controlOrdernumber is dropped from the in-memory list, and
				// the remaining links are written back. The course row itself is not saved.
				Course course = new Course(dbCourse);
				// remove first and then add all exept the removed
				dbCourse.RemoveAllControlPoints(course);
				course.RemoveControlpointFromList(controlOrdernumber);
				dbCourse.AddAllCourseControlpointsFrom(course);
			}
		}

		public void AddControlpoint(Controlpoint controlpoint)
		{
			DbControlpoint dbControlpoint = 
				new DbControlpoint(this.dbConnectionString);
			
			dbControlpoint.AddNew();
			dbControlpoint.SetDataFrom(controlpoint);
			dbControlpoint.Save();
			// The generated ID is copied back first, because the punch code rows written next are
			// keyed by it.
			controlpoint.Id = dbControlpoint.ID;
			// need to add punchcodes in a different table
			dbControlpoint.AddPunchcodesFrom(controlpoint, true);
		}

		/// <summary>
		/// Reuses one dOOdads object for all control points and always returns true. A failure
		/// throws out of the loop and leaves the earlier control points saved.
		/// </summary>
		public bool AddControlpoints(ArrayList controlpoints)
		{
			bool ret = true;
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			
			foreach(Controlpoint cp in controlpoints)
			{
				dbControlpoint.AddNew();
				dbControlpoint.SetDataFrom(cp);
				dbControlpoint.Save();
				cp.Id = dbControlpoint.ID;
				// need to add punchcodes in a different table
				dbControlpoint.AddPunchcodesFrom(cp, true);
			}
			return ret;
		}

		public Controlpoint GetControlpoint(int controlpointId)
		{
			Controlpoint c = null;
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			if (dbControlpoint.LoadByPrimaryKey(controlpointId))
			{
				c = new Controlpoint(dbControlpoint);
			}
			return c;
		}

		public Controlpoint GetControlpoint(string controlCode)
		{
			Controlpoint c = null;
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			// Control codes are looked up within the current day only.
			dbControlpoint.Where.CONTROLCODE.Value = controlCode;
			dbControlpoint.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbControlpoint.Query.Load())
			{
				c = new Controlpoint(dbControlpoint);
			}
			return c;
		}
		
		/// <summary>
		/// Updates controlpoint record using primary key
		/// </summary>
		/// <param name="controlpoint"></param>
		/// <param name="appendPunchCodes">true: new punchcodes are inserted</param>
		public void ModifyControlpoint(Controlpoint controlpoint, bool appendPunchCodes)
		{
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			if (dbControlpoint.LoadByPrimaryKey(controlpoint.Id))
			{
				dbControlpoint.SetDataFrom(controlpoint);
				dbControlpoint.AddPunchcodesFrom(controlpoint, appendPunchCodes);
				dbControlpoint.Save();
			}
		}

		public void RemoveControlPoints()
		{
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			
			// DeleteAll after LoadAll removes the control points of every day.
			if (dbControlpoint.LoadAll())
			{
				dbControlpoint.DeleteAll();
				dbControlpoint.Save();
			}
		}

		/// <summary>
		/// Removes controlpoint from DB.
		/// </summary>
		/// <param name="controlpointId">id to remove</param>
		public void RemoveControlpoint(int controlpointId)
		{
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			if (dbControlpoint.LoadByPrimaryKey(controlpointId))
			{
				do
				{
					// remove punchcodes too
					dbControlpoint.Rewind();
					dbControlpoint.MarkAsDeleted();
					dbControlpoint.Save();
				}while(dbControlpoint.MoveNext());
			}
		}
		
		public void RemovePunchCode(int controlpointId, string punchCode)
		{
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			if (dbControlpoint.LoadByPrimaryKey(controlpointId))
			{
				do
				{
					// remove punchcodes
					dbControlpoint.RemovePunchcode(punchCode);
					dbControlpoint.Save();
				}while(dbControlpoint.MoveNext());
			}
		}

		/// <summary>
		/// Gets all the controlpoints corresponding the current day
		/// </summary>
		/// <returns>Controlpoints or null if not found</returns>
		public Controlpoint[] GetAllControlpointsOfCurrentDay()
		{
			return GetAllControlpointsOfDay(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Gets all the controlpoints corresponding given day
		/// </summary>
		/// <param name="day">"Day"</param>
		/// <returns>Controlpoints or null if not found</returns>
		public Controlpoint[] GetAllControlpointsOfDay(Day day)
		{
			Controlpoint[] controlpoints = null;
			
			DbControlpoint dbControlpoint = new DbControlpoint(this.dbConnectionString);
			// day must not be null here, unlike in the category and course readers, because
			// CompetitionDay is read from it directly.
			dbControlpoint.Where.COMPETITION_ID.Value = day.CompetitionDay;
			if (dbControlpoint.Query.Load())
			{
				controlpoints = new Controlpoint[dbControlpoint.RowCount];
				int i = 0;
				do
				{
					controlpoints[i] = new Controlpoint(dbControlpoint);
					i++;
				}while(dbControlpoint.MoveNext());
			}
			return controlpoints;
		}
		
		/// <summary>
		/// Gets all the courses that contains the specified control code
		/// </summary>
		/// <param name="controlCode">Fading code of the control</param>
		/// <returns>Courses or null if not found</returns>
		public Course[] GetCourses(int controlCode)
		{
			// Collects courses through the COURSE_CONTROLPOINT rows whose CONTROLPOINTID equals
			// the argument, loading each course by its id. A course already in the list, as judged
			// by ArrayList.Contains, is not added again. Returns null when nothing is collected.
			ArrayList coursesArr = new ArrayList();
			Course[] courses = null;
			
			//Add controlcode to courses
			DbCourseControlpoint dbCourseControlpoint = new DbCourseControlpoint(this.dbConnectionString);
			dbCourseControlpoint.Where.CONTROLPOINTID.Value = controlCode;
			if (dbCourseControlpoint.Query.Load())
			{
				int i = 0;
				do
				{
					DbCourse dbCourse = new DbCourse(this.dbConnectionString);
					dbCourse.Where.ID.Value = dbCourseControlpoint.COURSEID;
					if (dbCourse.Query.Load())
					{
						Course course = new Course(dbCourse);
						if (!coursesArr.Contains(course))
						{
							coursesArr.Add(course);
						}
						i++;
					}
				}while(dbCourseControlpoint.MoveNext());
			}

			if (coursesArr.Count > 0)
			{
				courses = new Course[coursesArr.Count];
				coursesArr.CopyTo(courses);
			}
			return courses;
		}

		/// <summary>
		/// Counts PERSON_DAY rows whose CHECKINGSTATUS is not 0, for one day or, with a null day,
		/// for all days; any positive count means results exist. A failed query is traced and
		/// reported as false.
		/// </summary>
		public bool DayHasResults(Day day)
		{
			bool hasResults = false;
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				try 
				{
					string query = String.Format(
						"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CHECKINGSTATUS <> {0}",
						0);
					if (day != null)
					{
						query = String.Format(
							"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0}" +
							" AND pd.CHECKINGSTATUS <> {1}",
							day.CompetitionDay, 0);
					}
					using (FbCommand command = new FbCommand(query, connection))
					{
						using (FbDataReader dataReader = command.ExecuteReader())
						{
							while(dataReader.Read())
							{
								// Only the single count row matters, so the loop breaks after
								// reading it.
								int res = Utilities.GetDbInt(dataReader, "");
								if (res > 0)
								{
									hasResults = true;
								}
								break;
							}
						}
					}
				}
				catch(Exception ex)
				{
					ErrorHandler.Trace(ex);
				}
				connection.Close();
			}
			return hasResults;
		}

		public bool CurrentDayHasResults()
		{
			return DayHasResults(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}
        
        /// <summary>
		/// Gets the number of all persons at db.
		/// </summary>
        /// <returns>Number of persons</returns>
        public int AllPersonCount()
        {
			// Counts PERSON rows: one per person, however many days that person competes.
			string sql = string.Format("SELECT COUNT(*) FROM PERSON");
			return GetCountBySql(sql);
        }
        
        /// <summary>
		/// Gets the number of persons of current day that have checking status
        /// </summary>
        /// <param name="checkingStatus"></param>
        /// <returns>Number of persns</returns>
        public int CountOfPersonsWithGivenStatusForCurrentDay(int checkingStatus)
        {
			// checkingStatus and the current day are formatted into the SQL text as integers.
			string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd" + 
				" WHERE pd.CHECKINGSTATUS = {0} AND pd.COMPETITION_ID = {1}", checkingStatus, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
			return GetCountBySql(sql);
        }

        /// <summary>
        /// Gets the number of persons of current day.
        /// </summary>
        /// <returns>Number of persons</returns>
        public int PersonCountOfCurrentDay()
        {
			// Counts persons who have a row for the current day.
			string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd" + 
				" WHERE pd.COMPETITION_ID = {0}", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
			return GetCountBySql(sql);
        }
		
		/// <summary>
		/// Returns the integer in the first column of the first row, which is meant for COUNT
		/// queries. No row or a failed query gives 0, and the failure is traced rather than thrown.
		/// The connection is opened outside the try, so a failed Open still propagates.
		/// </summary>
		public int GetCountBySql(string sql)
		{
			int personCount = 0;
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				try 
				{
					using (FbCommand command = new FbCommand(sql, connection))
					{
						using (FbDataReader dataReader = command.ExecuteReader())
						{
							while(dataReader.Read())
							{
								personCount = Utilities.GetDbInt(dataReader, "");
								break;
							}
						}
					}
				}
				catch(Exception ex)
				{
					ErrorHandler.Trace(ex);
				}
				connection.Close();
			}
			return personCount;
		}

		/// <summary>
		/// Gets all different clubs
		/// </summary>
		/// <returns></returns>
		public string[] GetAllDifferentClubs()
		{
			List<string> clubs = new List<string>();
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				try 
				{
					using (FbCommand command = new FbCommand("SELECT CLUB FROM PERSON UNION SELECT CLUBNAME FROM TEAM", connection))
					{
						// UNION merges person clubs with team club names and drops duplicates.
						// Blank or null names are then skipped. Any read error is swallowed, and
						// an empty result comes back as null.
						using (FbDataReader dataReader = command.ExecuteReader())
						{
							while(dataReader.Read())
							{
								string club = Utilities.GetDbString(dataReader, "");
								if (club != null && club.Trim() != "")
								{
									clubs.Add(club);
								}
							}
						}
					}
				}
				catch
				{
				}
				connection.Close();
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
			return GetAllPersonsOfDay(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay, readDays);
		}
		
		/// <summary>
		/// Gets all the persons
		/// </summary>
		/// <returns>Persons or null if none found</returns>
		public Person[] GetAllPersonsOfDay(Day day, bool readDays)
		{
			// PERSON_DAY holds the per-day fields and PERSON the shared ones (name, club, license,
			// birth year, surname). The queries therefore join the two and alias PERSON.ROWVERSION
			// as PERSONROWVERSION, keeping it apart from the day row's ROWVERSION.
			string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME" +
				" FROM PERSON p, PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID", day.CompetitionDay);
			return GetPersonsBySql(sql, readDays);
		}
		
		public Person[] GetAllPersons(bool readDays)
		{
			// There is no day filter, so a person registered on several days yields several rows.
			// GetPersonsBySql keeps the current day's row for each person where one exists.
			string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
				"FROM PERSON p, PERSON_DAY pd " +
				"WHERE pd.PERSON_ID = p.ID";
			return GetPersonsBySql(sql, readDays);
		}

		/// <summary>
		/// Gets persons using categoryId and club name.
		/// </summary>
		/// <param name="categoryId">Category Id(If 0 persons without category not searched)</param>
		/// <param name="club">Club name. String.Empty if no club searched</param>
		/// <param name="loanCard">Only persons having a loan card</param>
		/// <returns>Persons or null if none found</returns>
		public Person[] GetPersonsOfCurrentDay(int categoryId, string club, bool loanCard)
		{
			return GetPersonsOfCurrentDay(categoryId, club, loanCard, false);
		}
		
		/// <summary>
		/// Gets persons using categoryId and club name.
		/// </summary>
		/// <param name="categoryId">Category Id(If 0 persons without category not searched)</param>
		/// <param name="club">Club name. String.Empty if no club searched</param>
		/// <param name="loanCard">Only persons having a loan card</param>
		/// <param name="readDays">Read person's competition days</param>
		/// <returns>Persons or null if none found</returns>
		public Person[] GetPersonsOfCurrentDay(int categoryId, string club, bool loanCard, bool readDays)
		{
			return GetPersonsOfDay(categoryId, club, loanCard, readDays, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Builds the filter step by step. Example: categoryId 0, club ' OK ' and loanCard true
		/// give the day filter plus LOWER(p.CLUB) = 'ok' and pd.LOANCARD &gt; 0, with no category
		/// condition. Single quotes in the club are doubled because the club is pasted into the SQL
		/// text.
		/// </summary>
		public Person[] GetPersonsOfDay(int categoryId, string club, bool loanCard, bool readDays, Day day)
		{
			// need to combine data from two sources. person_day table does not contain name, club
			string sql = "";
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME" +
                    " FROM PERSON p, PERSON_DAY pd WHERE" +
                    " pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                    categoryId, day.CompetitionDay);
			// Any categoryId below 1 replaces the category query with one for all categories of
			// the day. So 0 means every person of the day, not persons without a category.
			if (categoryId < 1)
			{
                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME" +
                    " FROM PERSON p, PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID",
                    day.CompetitionDay);
			}
            // club must not be null. An empty or blank club adds no condition.
            if (club.Trim() != "")
            {
                sql += string.Format(" AND LOWER(p.CLUB) = '{0}' ", club.Trim().ToLower().Replace("'", "''"));
            }
			if(loanCard)
			{
				sql += " AND pd.LOANCARD > 0";
			}
			return GetPersonsBySql(sql, readDays);
		}


		/// <summary>
		/// Gets persons using categoryId and club name.
		/// </summary>
		/// <param name="categoryId">Category Id(If 0 persons without category not searched)</param>
		/// <param name="club">Club name. String.Empty if no club searched</param>
		/// <returns>Persons or null if none found</returns>
		public Person[] GetPersonsOfCurrentDay(int categoryId, string club)
		{
			return GetPersonsOfCurrentDay(categoryId, club, false);
		}

		/// <summary>
		/// Retrieves the persons having the certain license number for the current day
		/// </summary>
		/// <param name="licenseNumber">License number to search</param>
		/// <returns>Persons or null if not found</returns>
		public Person[] GetPersonsOfCurrentDay(int licenseNumber)
		{
			// need to combine data from two sources. person_day table does not contain name, club
			string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME" +
				" FROM PERSON p, PERSON_DAY pd WHERE p.LICENSE = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
				licenseNumber, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
			return GetPersonsBySql(sql);
		}

		/// <summary>
		/// Finds any person on the given day who holds cardNumber. UpdatePersonCard treats a null
		/// result as meaning the card is free on that day.
		/// </summary>
		public virtual Person[] GetPersonsWithCardNumber(int cardNumber, int competitionDay)
		{
			// need to combine data from two sources. person_day table does not contain name, club
			string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME" + 
				" FROM PERSON p, PERSON_DAY pd WHERE pd.CARDNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
				cardNumber, competitionDay);
			return GetPersonsBySql(sql);
		}
		
		public virtual Person[] GetPersonsWithCardNumber(int cardNumber)
		{
			return GetPersonsWithCardNumber(cardNumber, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
		}

        /// <summary>
        /// Gets a person having the given ID
        /// </summary>
        /// <param name="id">Person ID</param>
        /// <returns>Person or null if not found</returns>
        public Person GetPersonByPrimaryKey(int id)
        {
			return GetPersonByPrimaryKey(id, false);
        }

        /// <summary>
        /// Gets a person having the given ID
        /// </summary>
        /// <param name="id">Person ID</param>
        /// <returns>Person or null if not found</returns>
        public Person GetPersonByPrimaryKey(int id, bool readDays)
        {
            // need to combine data from two sources. person_day table does not contain name, club
            string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd" + 
                " WHERE p.ID = {0} AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                id, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
            // A person is returned only on an exact single match. With no row for the current day
            // the result is null, even when the PERSON row exists.
            Person[] persons = GetPersonsBySql(sql, readDays);
            if (persons != null && persons.Length == 1)
            {
                return persons[0];
            }
            return null;
        }
		
		/// <summary>
		/// Gets persons using custom sql
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public Person[] GetPersonsBySql(string sql)
		{
			return GetPersonsBySql(sql, false);
		}

        /// <summary>
        /// Gets persons using custom sql. Query must contain plkey in the form table.plkey
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public Person[] GetPersonsBySql(string sql, bool readDays)
        {
            // The category-name cache is filled once per instance from all days' categories. If
            // GetAllCategories returns null, the cache stays an empty dictionary and names resolve
            // through ResolveCategoryName's per-id lookup.
            if (_categoryNamesById == null)
            {
				_categoryNamesById = new Dictionary<int, string>();
                Category[] categories = GetAllCategories();
                if (categories != null)
                {
                    _categoryNamesById = categories.ToDictionary(c => c.Id, c => c.Name);
                }
            }
			Dictionary<int, Person> persons = new Dictionary<int, Person>();
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				try
				{
					using (FbCommand command = new FbCommand(sql, connection))
					{
						using (FbDataReader dataReader = command.ExecuteReader())
						{
							while(dataReader.Read())
							{
                                // Rows for which Person.CreatePerson returns null are skipped.
                                Person person = Person.CreatePerson(dataReader);
                                if (person != null)
                                {
                                    Person p;
                                    // The same person can arrive once per day. The first row is
                                    // kept unless a later row belongs to the current day, which
                                    // then replaces it. Example: rows for person 7 on days 1 and 2
                                    // keep the day-2 row when the current day is 2; when the
                                    // current day is 3, the day-1 row stays.
                                    if (persons.TryGetValue(person.Id, out p))
                                    {
                                        if(person.CompetitionId == ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay)
                                        {
                                            persons[person.Id] = person; 
                                        }
                                    }
                                    else
                                    {
                                        persons.Add(person.Id, person);
                                    }
                                }
							}
							// ReadDays runs on the same open connection after every main row has
							// been read. It fills each person's data for every day, not only the
							// days the SQL selected.
							if (readDays)
							{
								ReadDays(persons, _categoryNamesById, connection);
							}
						}
					}
				} 
				catch(Exception) 
				{
				}
				connection.Close();
			}
			// Exceptions during reading are swallowed above, so this returns the persons read
			// before a failure, or null if there were none.
			if (persons.Count > 0)
			{
				List<Person> pers = new List<Person>();
				pers.AddRange(persons.Values);
				return pers.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Inserts one PERSON_DAY row for an existing person on the given day, outside any
		/// transaction. Every FbException is absorbed: connection-type errors clear
		/// databaseConnection, and others just leave the result false. Other exceptions are
		/// rethrown only when throwException is true.
		/// </summary>
		public bool AddPersonToDay(Day day, Person p, out bool databaseConnection, bool throwException)
		{
			bool success = false;
			FbConnection connection = null;
			databaseConnection = true;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();

				using (FbCommand cmdInsertPersonDay = new FbCommand(
					"INSERT INTO PERSON_DAY(PERSON_ID, COMPETITION_ID, CATEGORYID, CARDNO," +
					" COMPNO, STARTTIME, SUBCATEGORYID, COURSEID, LOANCARD, LATEREGISTERED, CHECKINGSTATUS, CHECKINGDESCRIPTION, CARDREADINGTIME, RESULTTIME, PENALTY_COUNT, OUTSIDER, ROWVERSION, ORIGINAL_CARDCONTENT)" +
					" VALUES (@PERSON_ID, @COMPETITION_ID," +
					" @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, @CHECKINGSTATUS, @CHECKINGDESCRIPTION," +
					" @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT)", connection))
				{
					cmdInsertPersonDay.Parameters.Clear();
					cmdInsertPersonDay.Parameters.Add("@PERSON_ID", p.Id);
					cmdInsertPersonDay.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
					cmdInsertPersonDay.Parameters.Add("@CATEGORYID", p.CategoryId);
					cmdInsertPersonDay.Parameters.Add("@CARDNO", p.CardNo);
					cmdInsertPersonDay.Parameters.Add("@COMPNO", p.CompNo);
					if(! p.StartTime.HasValue)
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
					success = true;
				}
			}
			catch (FbException ex)
			{
				if (FbConnectionError(ex.ErrorCode))
				{
					databaseConnection = false;
				}
			}
			catch(System.Exception ex)
			{
				if (throwException)
				{
					throw ex;
				}
			}
			finally
			{
				if (connection != null)
				{
					connection.Close();
				}
			}
			return success;
		}
		
		/// <summary>
		/// Adds a new person to DB.
		/// </summary>
		/// <param name="person">Person to add</param>
		public void AddNewPerson(Person person)
		{
			List<Person> persons = new List<Person>();
			persons.Add(person);
			this.AddNewPersons(persons);
		}
		
		/// <summary>
		/// Adds new persons to DB.
		/// </summary>
		/// <param name="persons">Persons to add</param>
		public void AddNewPersons(List<Person> persons)
		{
            // On this public path no wakeup message is queued and non-connection errors are
            // rethrown. The databaseConnection flag is discarded, so a lost connection is not
            // reported to the caller.
            bool databaseConnection;
            AddNewPersons(persons, false, out databaseConnection, true);
        }

        /// <summary>
        /// Inserts every person and their day rows in one transaction, so a failure anywhere rolls
        /// back all of them. When wakeup is true, each inserted person's add message joins the same
        /// transaction. Connection-type FbExceptions set databaseConnection to false and give
        /// false; other errors are rethrown only when throwException is set.
        /// </summary>
        private bool AddNewPersons(List<Person> persons, bool wakeup, out bool databaseConnection, bool throwException)
        {
            bool success = false;
            databaseConnection = true;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(this.ConnectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
                using (FbCommand cmdInsertPerson = new FbCommand(
                    "INSERT INTO PERSON(NAME, CLUB, LICENSE, BIRTHYEAR, ROWVERSION, SURNAME)" +
                    " VALUES (@NAME, @CLUB, @LICENSE, @BIRTHYEAR, @ROWVERSION, @SURNAME)",
                    connection, transaction))
                {
                    // GEN_ID(GEN_PERSON_ID, 0) reads the generator's current value without
                    // advancing it. Run right after the insert on the same transaction, the code
                    // takes that value as the id of the person just inserted.
                    using (FbCommand cmdGetLastPersonRow =
                        new FbCommand("SELECT GEN_ID(GEN_PERSON_ID, 0) AS ID FROM RDB$DATABASE",
                        connection, transaction))
                    {
                        using (FbCommand cmdInsertPersonDay = new FbCommand(
                            "INSERT INTO PERSON_DAY(PERSON_ID, COMPETITION_ID, CATEGORYID, CARDNO," +
                            " COMPNO, STARTTIME, SUBCATEGORYID, COURSEID, LOANCARD, LATEREGISTERED, CHECKINGSTATUS, CHECKINGDESCRIPTION, CARDREADINGTIME, RESULTTIME, PENALTY_COUNT, OUTSIDER, ROWVERSION, ORIGINAL_CARDCONTENT)" +
                            " VALUES (@PERSON_ID, @COMPETITION_ID," +
                            " @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, @CHECKINGSTATUS, @CHECKINGDESCRIPTION," +
                            " @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT)",
                            connection, transaction))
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

                                // The id is written back into the caller's Person object, so the
                                // caller sees the new keys after the call.
                                using (FbDataReader dataReader = cmdGetLastPersonRow.ExecuteReader())
                                {
                                    if (dataReader.Read())
                                    {
                                        p.Id = Utilities.GetDbInt(dataReader, "ID");
                                    }
                                }
                                // Day rows and the message are written only when the id read is at
                                // least 1.
                                if (p.Id >= 1)
                                {
                                    // An ImportPerson carries its days as a string of single
                                    // digits, and each digit gets one PERSON_DAY row. Example:
                                    // Days "13" inserts rows for days 1 and 3, each with
                                    // Categories[day].Id and Courses[day], or course 0 when that
                                    // day has no course. Categories must contain every listed day,
                                    // or the lookup throws and the whole batch rolls back.
                                    if (p is ImportPerson)
                                    {
                                        ImportPerson ip = (ImportPerson)p;
                                        for (int i = 0; i < ip.Days.Length; i++)
                                        {
                                            int day = Convert.ToInt32(ip.Days.Substring(i, 1));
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
                                        // A plain Person gets one row for its own CompetitionId,
                                        // category and course.
                                        InsertIntoPersonDay(p, cmdInsertPersonDay, p.CompetitionId, p.CategoryId, p.CourseId);
                                    }
                                    
                                    if (wakeup)
                                    {
                                        WakeupMessage wm = WakeupMessage.CreateMessage(
                                            WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_ADD,
                                            WakeUpMessagesHelper.FormatPersonAddMessage(p));
                                        addWakeupMessage(wm.WakeupType, wm.WakeupMessageString, connection, transaction);
                                    }
                                }
                            }
                            // Committed only after the last person, so callers see all of the
                            // batch or none of it.
                            transaction.Commit();
                            success = true;
                        }
                    }
                }
            }
            catch (FbException ex)
            {
                RollBack(transaction);
                if (FbConnectionError(ex.ErrorCode))
                {
                    databaseConnection = false;
                }
                else if (throwException)
                {
                    throw ex;
                }
            }
            catch (System.Exception ex)
            {
                RollBack(transaction);
                if (throwException)
                {
                    throw ex;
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
            return success;
        }

		/// <summary>
		/// Shared by both person kinds in AddNewPersons. Day, category and course come from the
		/// arguments, and every other per-day field comes from the Person. The parameters are
		/// cleared first because the same command is reused for each row.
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
		/// Entry point for a person added through the repair path. It inserts the person together
		/// with a person-add wakeup message and always returns true. Only databaseConnection
		/// reports a lost connection; other errors are rethrown.
		/// </summary>
		public bool DoRepairClientAdd(Person person, out bool databaseConnection)
		{
            databaseConnection = true;
			// Repserver "adds" personer with database because persons are unique in database
			// persons are field in dayly and they do not needed to be inserted to every
			// each day of persons competition (only for the ones the person participated)
			List<Person> persons = new List<Person>();
			persons.Add(person);
			
            AddNewPersons(persons, true, out databaseConnection, true);
            return true;
		}

		public bool SetPersonDayValueToAllDays(string sqlUpdate, string databaseField, object fieldValue, int personId)
		{
			bool success = true;
			FbConnection connection = null;
			try
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				using (FbCommand cmdUpdatePersonDay =
						   new FbCommand(sqlUpdate, connection))
				{
					cmdUpdatePersonDay.Parameters.Clear();
					cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", personId);
					cmdUpdatePersonDay.Parameters.Add(databaseField, fieldValue);
					cmdUpdatePersonDay.ExecuteNonQuery();
				}
			}
			catch
			{
				success = false;
			}
			finally
			{
				if (connection != null)
				{
					connection.Close();
				}
			}
			return success;
		}

		/// <summary>
		/// Sets one person's category for one day. Returns false on any failure, including a failed
		/// connection.
		/// </summary>
		public bool SetCategoryForDay(int catId, int competitionId, int personId)
		{
			bool success = true;
			FbConnection connection = null;
			try
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				using (FbCommand cmdUpdatePersonDay =
						   new FbCommand("UPDATE PERSON_DAY SET CATEGORYID = @CATEGORYID WHERE PERSON_ID = @PERSON_ID" +
						   " AND COMPETITION_ID = @COMPETITION_ID", connection))
				{
					cmdUpdatePersonDay.Parameters.Clear();
					cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", personId);
					cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", competitionId);
					cmdUpdatePersonDay.Parameters.Add("@CATEGORYID", catId);
					cmdUpdatePersonDay.ExecuteNonQuery();
				}
			}
			catch
			{
				success = false;
			}
			finally
			{
				if (connection != null)
				{
					connection.Close();
				}
			}
			return success;
		}

		/// <summary>
		/// Updates person card number to database.
		/// </summary>
		/// <param name="p"></param>
		public void UpdatePersonCard(Person p, int newCard)
		{
			// Nothing happens for a non-positive card number or a null person.
			if (newCard <= 0 || p == null)
			{
				return;
			}
			List<int> daysToAdd = new List<int>();
			int days = GetDayCount(); 
			// Only days from the current one up to the day count are considered, never earlier
			// ones. Example: on day 2 of 3, days 2 and 3 are checked. A day is kept when its
			// number appears in the person's Days and no one holds newCard on it.
			for (int i = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay; i <= days; i++)
			{
				if (p.Days.Contains(i.ToString()) && GetPersonsWithCardNumber(newCard, i) == null)
				{
					daysToAdd.Add(i);
				}
			}
			if (daysToAdd.Count > 0)
			{
				InsertCardToDays(daysToAdd, p.Id, newCard);
			}
		}

		public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection)
		{
			return DoRepairClientModify(persons, messages, out databaseConnection, false);
		}

		public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection, bool updateOnlyCommonFields)
		{
			return DoRepairClientModify(persons, messages, out databaseConnection, updateOnlyCommonFields, null);
		}

		/// <summary>
		/// Writes the PERSON row of every entry and, unless updateOnlyCommonFields is set, its
		/// PERSON_DAY row and results. Any category changes and wakeup messages follow, all in one
		/// transaction. After rollback it returns false when a Firebird error message contains
		/// EX_CONCURRENCY, and clears databaseConnection for connection errors. Everything else is
		/// rethrown.
		/// </summary>
		public bool DoRepairClientModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, out bool databaseConnection, bool updateOnlyCommonFields, List<Category> modifiedCategories, Day day = null)
		{
			bool success = true;
			databaseConnection = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();
				using (FbCommand cmdUpdatePerson =
						   new FbCommand("UPDATE PERSON SET NAME = @NAME, CLUB = @CLUB," +
						   " LICENSE = @LICENSE, BIRTHYEAR = @BIRTHYEAR, SURNAME = @SURNAME, ROWVERSION = @ROWVERSION WHERE ID = @ID",
						   connection, transaction))
				{
					using (FbCommand cmdUpdatePersonDay =
							   new FbCommand("UPDATE PERSON_DAY SET CATEGORYID = @CATEGORYID," +
							   " CARDNO = @CARDNO, COMPNO = @COMPNO, STARTTIME = @STARTTIME, SUBCATEGORYID = @SUBCATEGORYID," +
							   " COURSEID = @COURSEID, LOANCARD = @LOANCARD, LATEREGISTERED = @LATEREGISTERED, CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION," +
							   " CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, OUTSIDER = @OUTSIDER, ROWVERSION = @ROWVERSION, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT" +
							   " WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID",
							   connection, transaction))
					{
						// The dictionary key, not Person.Id, is written as the id, so each key
						// must equal its person's id.
						foreach (KeyValuePair<int, PersonWrapper> item in persons)
						{
							int key = item.Key;
							PersonWrapper value = item.Value;
							cmdUpdatePerson.Parameters.Clear();
							cmdUpdatePerson.Parameters.Add("@ID", key);
							cmdUpdatePerson.Parameters.Add("@NAME", Utilities.FormatDatabaseString(value.Person.Name));
							cmdUpdatePerson.Parameters.Add("@CLUB", Utilities.FormatDatabaseString(value.Person.Club));
							cmdUpdatePerson.Parameters.Add("@LICENSE", value.Person.License);
							cmdUpdatePerson.Parameters.Add("@BIRTHYEAR", value.Person.BirthYear);
							cmdUpdatePerson.Parameters.Add("@SURNAME", Utilities.FormatDatabaseString(value.Person.Surname));
							cmdUpdatePerson.Parameters.Add("@ROWVERSION", value.Person.RowVersion);
							cmdUpdatePerson.ExecuteNonQuery();
							if(! updateOnlyCommonFields)
							{
								cmdUpdatePersonDay.Parameters.Clear();
                                // An ImportPerson takes its category and course from its per-day
                                // maps for the current day, even when another day was passed.
                                // Without a category for that day, its day row and results are
                                // skipped, although its PERSON row was already updated above.
                                if (value.Person is ImportPerson)
                                {
                                    ImportPerson ip = (ImportPerson)value.Person;
                                    if (!ip.Categories.ContainsKey(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay))
                                    {
                                        continue;
                                    }
                                    cmdUpdatePersonDay.Parameters.Add("@CATEGORYID", 
                                        ip.Categories[ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay].Id);
                                    if (ip.Courses.ContainsKey(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay))
                                    {
                                        cmdUpdatePersonDay.Parameters.Add("@COURSEID",
                                            ip.Courses[ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay]);
                                    }
                                    else
                                    {
                                        cmdUpdatePersonDay.Parameters.Add("@COURSEID", FbDbType.Array);
                                    }
                                }
                                else 
                                {
                                    cmdUpdatePersonDay.Parameters.Add("@CATEGORYID", value.Person.CategoryId);
                                    cmdUpdatePersonDay.Parameters.Add("@COURSEID", value.Person.CourseId);
                                }
								cmdUpdatePersonDay.Parameters.Add("@CARDNO", value.Person.CardNo);
								cmdUpdatePersonDay.Parameters.Add("@COMPNO", value.Person.CompNo);
								if(value.Person.StartTime == null)
								{
									cmdUpdatePersonDay.Parameters.Add("@STARTTIME", value.Person.StartTime);
								}
								else
								{
									cmdUpdatePersonDay.Parameters.Add("@STARTTIME", value.Person.StartTime.Value);
								}
								cmdUpdatePersonDay.Parameters.Add("@SUBCATEGORYID", value.Person.SubCategoryId);
								cmdUpdatePersonDay.Parameters.Add("@LOANCARD", value.Person.LoanCard);
								cmdUpdatePersonDay.Parameters.Add("@LATEREGISTERED", value.Person.LateRegistered);
								cmdUpdatePersonDay.Parameters.Add("@CHECKINGSTATUS", value.Person.CheckingStatus);
								cmdUpdatePersonDay.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(value.Person.CheckingDescription));
								cmdUpdatePersonDay.Parameters.Add("@CARDREADINGTIME", value.Person.CardReadingTime);
								cmdUpdatePersonDay.Parameters.Add("@RESULTTIME", value.Person.ResultTime);
								cmdUpdatePersonDay.Parameters.Add("@PENALTY_COUNT", value.Person.PenaltyCount);
								cmdUpdatePersonDay.Parameters.Add("@OUTSIDER", value.Person.Outsider);
								cmdUpdatePersonDay.Parameters.Add("@ROWVERSION", value.Person.DayRowVersion);
								cmdUpdatePersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", value.Person.OriginalCardContent);
								cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", key);
								// An explicit day is used only for the PERSON_DAY row. The result
								// deletion below still works on the current day.
								if (day == null)
								{
									cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
								}
								else
								{
									cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
								}
								cmdUpdatePersonDay.ExecuteNonQuery();
								// Null Results leaves stored results alone. An empty array deletes
								// the day's results and adds none. A non-empty array replaces
								// them.
								if(value.Results != null)
								{
									deletePersonResults(key, connection, transaction);
									if(value.Results.Length > 0)
									{
										insertPersonResults(value.Results, connection, transaction);
									}
								}
							}
						}
					}
				}

				// Category changes are written in the same transaction, after all persons.
				if(modifiedCategories != null)
				{
					modifyCategories(modifiedCategories, connection, transaction);
				}

				if(messages != null)
				{
					foreach (WakeupMessage item in messages)
					{ 
						addWakeupMessage(item.WakeupType, item.WakeupMessageString, connection, transaction);
					}
				}
				transaction.Commit();
			}
			catch (FbException ex)
			{
				RollBack(transaction);
				if (ex.Message.IndexOf("EX_CONCURRENCY") != -1)
				{
					success = false;
				}
				else if (FbConnectionError(ex.ErrorCode))
				{
					databaseConnection = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}

		/// <summary>
		/// Replaces one control point's punch codes: all its PUNCHCODE rows are deleted, then each
		/// code in newPunchcodes is inserted. The messages follow, all in one transaction. messages
		/// must not be null here, unlike in DoRepairClientModify. Errors are reported the same way
		/// as there.
		/// </summary>
		public bool DoRepairClientControlpointModify(int controlpoint, List<int> newPunchcodes, List<WakeupMessage> messages, out bool databaseConnection)
		{
			bool success = true;
			databaseConnection = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();

				using (FbCommand cmdDeletePunchcode =
						   new FbCommand("DELETE FROM PUNCHCODE WHERE CONTROLPOINTID = @CONTROLPOINTID", connection, transaction))
				{
					using (FbCommand cmdInsertPunchcodes =
							   new FbCommand("INSERT INTO PUNCHCODE(PUNCHCODE, CONTROLPOINTID, ROWVERSION)" +
							   " VALUES (@PUNCHCODE, @CONTROLPOINTID, @ROWVERSION)", connection, transaction))
					{
						// remove
						cmdDeletePunchcode.Parameters.Add("@CONTROLPOINTID", controlpoint);
						cmdDeletePunchcode.ExecuteNonQuery();
						// add
						foreach(int pc in newPunchcodes)
						{
							cmdInsertPunchcodes.Parameters.Clear();
							cmdInsertPunchcodes.Parameters.Add("@PUNCHCODE", pc);
							cmdInsertPunchcodes.Parameters.Add("@CONTROLPOINTID", controlpoint);
							// Each inserted code gets the local time of the insert as its row
							// version.
							cmdInsertPunchcodes.Parameters.Add("@ROWVERSION", DateTime.Now);
							cmdInsertPunchcodes.ExecuteNonQuery();
						}
					}
				}
				foreach(WakeupMessage mess in messages)
				{ 
					addWakeupMessage(mess.WakeupType, mess.WakeupMessageString, connection, transaction);
				}
				transaction.Commit();
			}
			catch (FbException ex)
			{
				RollBack(transaction);
				if (ex.Message.IndexOf("EX_CONCURRENCY") != -1)
				{
					success = false;
				}
				else if (FbConnectionError(ex.ErrorCode))
				{
					databaseConnection = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}

		/// <summary>
		/// Wraps each person without results, so only person and day fields are rewritten. A single
		/// start-time-change message carries changedSeconds and forward converted to 1 or 0.
		/// Duplicate ids in persons make Dictionary.Add throw.
		/// </summary>
		public bool DoRepairClientChangeStartTimeOfAllPersons(Person[] persons, out bool databaseConnection, int changedSeconds, bool forward)
		{
			Dictionary<int, PersonWrapper> pwList = new Dictionary<int, PersonWrapper>();
			foreach(Person p in persons)
			{
				pwList.Add(p.Id, new PersonWrapper(p, null));
			}
			WakeupMessage wm = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED, 
				WakeUpMessagesHelper.FormatStarttimeChangeForAllMessage(changedSeconds, Convert.ToInt32(forward)));
			List<WakeupMessage> messages = new List<WakeupMessage>();
			messages.Add(wm);
			return DoRepairClientModify(pwList, messages, out databaseConnection);
		}

		/// <summary>
		/// Modifies persons in database
		/// </summary>
		/// <param name="persons">Persons to modify</param>
		/// <param name="updateOnlyCommonFields">true if only common fields must be updated</param>
		/// <returns>true: if success</returns>
		public bool ModifyPersons(ArrayList persons, bool updateOnlyCommonFields)
		{
			// Null or empty input returns false without touching the database, unlike
			// ModifyPersonsForDay, which returns true for empty input.
			if (persons == null || persons.Count < 1)
			{
				return false;
			}
			Dictionary<int, PersonWrapper> pwList = new Dictionary<int, PersonWrapper>();
			foreach(Person p in persons)
			{
				pwList.Add(p.Id, new PersonWrapper(p, null));
			}
			bool databaseConnection;
			// Any exception from the modify, including rethrown non-connection errors, becomes
			// false. A lost connection still returns true, because only databaseConnection reports
			// it and that value is discarded.
			try
			{
				return DoRepairClientModify(pwList, null, out databaseConnection, updateOnlyCommonFields);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Modifies person day data
		/// </summary>
		/// <param name="persons">Persons to modify</param>
		/// <returns></returns>
		public bool ModifyPersonsForDay(IEnumerable<Person> persons, Day day)
		{
			if (persons == null || !persons.Any())
			{
				return true;
			}
			Dictionary<int, PersonWrapper> pwList = new Dictionary<int, PersonWrapper>();
			foreach (Person p in persons)
			{
				pwList.Add(p.Id, new PersonWrapper(p, null));
			}
			bool databaseConnection;
			try
			{
				// Passing day updates that day's PERSON_DAY rows instead of the current day's.
				return DoRepairClientModify(pwList, null, out databaseConnection, false, null, day);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Modifies persons in database.
		/// Does not update specific fields that will be only updated
		/// when the repserver is ran from the command line
		/// </summary>
		/// <param name="persons"></param>
		public bool ModifyPersons(ArrayList persons)
		{
			return ModifyPersons(persons, false);
		}
		
		/// <summary>
		/// Updates person record using primary key
		/// </summary>
		/// <param name="person"></param>
		/// <param name="updateOnlyCommonFields"></param>
		public virtual void ModifyPerson(Person person, bool updateOnlyCommonFields)
		{
			ArrayList pers = new ArrayList();
			pers.Add(person);
			this.ModifyPersons(pers, updateOnlyCommonFields);
		}
		
		/// <summary>
		/// Modifies persons in database.
		/// Does not update specific fields that will be only updated
		/// when the repserver is ran from the command line
		/// </summary>
		/// <param name="persons"></param>
		public bool ModifyPersons(Person[] persons, bool updateOnlyCommonFields)
		{
			ArrayList pers = new ArrayList();
			pers.AddRange(persons);
			return ModifyPersons(pers, updateOnlyCommonFields);
		}

        /// <summary>
        /// Modifies persons in database.
        /// Does not update specific fields that will be only updated
        /// when the repserver is ran from the command line
        /// </summary>
        /// <param name="persons"></param>
        public virtual bool ModifyPersons(Person[] persons)
        {
            return ModifyPersons(persons, false);
        }

		/// <summary>
		/// Deletes only the person's row for that day; the PERSON row and the other days' rows
		/// remain.
		/// </summary>
		public void RemovePersonFromDay(Day day, int personId)
		{
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				using (FbCommand dbCommand = new FbCommand())
				{
					using (FbCommand cmdDeletePersonDayRow = 
							   new FbCommand("DELETE FROM PERSON_DAY" +
							   " WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", 
							   connection))
					{
						cmdDeletePersonDayRow.Parameters.Add("@PERSON_ID", personId);
						cmdDeletePersonDayRow.Parameters.Add("@COMPETITION_ID", day.CompetitionDay);
						cmdDeletePersonDayRow.ExecuteNonQuery();
					}
				}
				connection.Close();
			}
		}

		/// <summary>
		/// Remove all persons of a category
		/// </summary>
		/// <param name="categoryId">CategoryId</param>
		public void RemoveAllPersonsOfCategory(int categoryId)
		{
			List<int> personIds = new List<int>();
			// Uses the current day's persons of the category. GetPersonsOfDay treats a categoryId
			// below 1 as no filter, so 0 would select every person of the current day. Whole
			// PERSON rows are deleted, not only this day's rows.
			Person[] persons = this.GetPersonsOfCurrentDay(categoryId, "");
			if(persons != null && persons.Length > 0)
			{
				foreach(Person p in persons)
				{
					personIds.Add(p.Id);
				}
			}
			DeletePersonsFromDb(personIds);
		}

		/// <summary>
		/// Removes persons from DB
		/// </summary>
		/// <param name="personIds">persons primary keys to remove</param>
		public void RemovePersons(List<int> personIds)
		{
			DeletePersonsFromDb(personIds);
		}

		/// <summary>
		/// Removes person from DB
		/// </summary>
		/// <param name="primaryKey">Person's primary key</param>
		public void RemovePerson(int primaryKey)
		{
			List<int> primaryKeys = new List<int>();
			primaryKeys.Add(primaryKey);
			DeletePersonsFromDb(primaryKeys);
		}

		/// <summary>
		/// Deletes PERSON rows in groups of at most 100 ids inside one transaction. Example: 250
		/// ids run three DELETE statements, of 100, 100 and 50 ids. The caller's list is emptied as
		/// batches are taken. A failure rolls back every batch and is traced, not rethrown. A null
		/// or empty list does nothing.
		/// </summary>
		public void DeletePersonsFromDb(List<int> persons)
		{
			if (persons == null || persons.Count < 1)
			{
				return;
			}
			using (FbCommand cmCommand = new FbCommand())
			{
				using (FbConnection connection = new FbConnection(this.ConnectionString))
				{
					connection.Open();
					cmCommand.Connection = connection;
					FbTransaction transaction = null;
					try 
					{
						transaction = connection.BeginTransaction();
						cmCommand.Transaction = transaction;
						while(persons.Count > 0)
						{
							List<int> personsToDelete;
							if (persons.Count > 100) 
							{
								personsToDelete = persons.GetRange(0, 100);
								persons.RemoveRange(0, 100);
							}
							else
							{
								personsToDelete = persons.GetRange(0, persons.Count);
								persons.RemoveRange(0, persons.Count);
							}
							StringBuilder ids = new StringBuilder();
							for (int i = 0;i < personsToDelete.Count; i++)
							{
								ids.Append(personsToDelete[i]);
								if (i < personsToDelete.Count - 1)
								{
									ids.Append(',');
								}
							}
							cmCommand.CommandText = "DELETE FROM PERSON WHERE ID IN(" + ids.ToString() + ")";
							cmCommand.ExecuteNonQuery();
						}
						transaction.Commit();
					} 
					catch (Exception ex) 
					{
						if (transaction != null)
						{
							transaction.Rollback();
						}
						ErrorHandler.Trace(ex);
					}
					finally
					{
						if (transaction != null)
						{
							transaction.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// Distinct positive competition numbers over all days; 0 and negative values are skipped.
		/// A failed query is traced, and the numbers read so far are returned.
		/// </summary>
		public List<int> GetAllCompetitionNumbers()
		{
			List<int> competitionNos = new List<int>();
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				try 
				{
					using (FbCommand command = 
							   new FbCommand("SELECT DISTINCT COMPNO FROM PERSON_DAY", connection))
					{
						using (FbDataReader dataReader = command.ExecuteReader())
						{
							while(dataReader.Read())
							{
								int compNo = Utilities.GetDbInt(dataReader, "");
								if (compNo > 0 && ! competitionNos.Contains(compNo))
								{
									competitionNos.Add(compNo);
								}
							}
						}
					}
				}
				catch(Exception ex)
				{
					ErrorHandler.Trace(ex);
				}
				connection.Close();
			}
			return competitionNos;
		}

		
		/// <summary>
		/// Lists the days, other than the current one, on which the person's card number is 0.
		/// Errors give an empty or partial list.
		/// </summary>
		public List<int> GetDaysWithoutCard(int personId)
		{
			List<int> daysWithoutCards = new List<int>();
			string sql = String.Format("SELECT COMPETITION_ID FROM PERSON_DAY WHERE CARDNO = 0 AND PERSON_ID = {0}" +
				" AND COMPETITION_ID <> {1}", personId, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
			FbConnection connection = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				using (FbCommand command = 
						   new FbCommand(sql, connection))
				{
					using (FbDataReader dataReader = command.ExecuteReader())
					{
						while(dataReader.Read())
						{
							daysWithoutCards.Add(Utilities.GetDbInt(dataReader, "COMPETITION_ID"));
						}
					}
				}
			}
			catch(Exception)
			{
				// not important
			}
			finally
			{
				if (connection != null)
				{
					connection.Close();
				}
			}
			return daysWithoutCards;
		}

		/// <summary>
		/// Sets competition days to person
		/// </summary>
		/// <param name="competitionIdsToAdd">days to add</param>
		/// <param name="personId">id of a person</param>
		public void SetCompetitionNumberToDays(List<int> competitionIdsToAdd, int personId, int competitionNumber)
		{
			// Updates only existing PERSON_DAY rows, one statement per day and without a
			// transaction. Days with no row for the person are left unchanged. A failure stops at
			// that day, keeps the earlier updates and reports nothing.
			FbConnection connection = null;
			// dirty hack. We don't want to add person days with bogus data but insert the competition numbers
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				using (FbCommand cmdInsertCompNo =
						   new FbCommand("UPDATE PERSON_DAY SET COMPNO = @COMPNO WHERE PERSON_ID = @PERSON_ID" +
						   " AND COMPETITION_ID = @COMPETITION_ID",
						   connection))
				{
					foreach(int day in competitionIdsToAdd)
					{
						cmdInsertCompNo.Parameters.Clear();
						cmdInsertCompNo.Parameters.Add("@COMPNO", competitionNumber);
						cmdInsertCompNo.Parameters.Add("@COMPETITION_ID", day);
						cmdInsertCompNo.Parameters.Add("@PERSON_ID", personId);
						cmdInsertCompNo.ExecuteNonQuery();
					}
				}
			}
			catch(System.Exception)
			{
				// not important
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
		/// Sets competition days to person
		/// </summary>
		/// <param name="competitionIdsToAdd">days to add</param>
		/// <param name="personId">id of a person</param>
		public void InsertCardToDays(List<int> competitionIdsToAdd, int personId, int cardNo)
		{
			// Same pattern as SetCompetitionNumberToDays but writes the card number.
			// UpdatePersonCard calls it with the days it found free.
			FbConnection connection = null;
			// dirty hack. We don't want to add person days with bogus data but insert the cards
			// whose value is missing
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				using (FbCommand cmdInsertCompNo =
						   new FbCommand("UPDATE PERSON_DAY SET CARDNO = @CARDNO WHERE PERSON_ID = @PERSON_ID" +
						   " AND COMPETITION_ID = @COMPETITION_ID",
						   connection))
				{
					foreach(int day in competitionIdsToAdd)
					{
						cmdInsertCompNo.Parameters.Clear();
						cmdInsertCompNo.Parameters.Add("@CARDNO", cardNo);
						cmdInsertCompNo.Parameters.Add("@COMPETITION_ID", day);
						cmdInsertCompNo.Parameters.Add("@PERSON_ID", personId);
						cmdInsertCompNo.ExecuteNonQuery();
					}
				}
			}
			catch(System.Exception)
			{
				// not important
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
		/// Loads per-day data for every loaded person across all days, in the id batches produced
		/// by ToMaxFirebirdBatch. Each row adds its status, result with category name, category,
		/// course, card, competition number, start time, late flag, loan card flag and original
		/// card content to the matching Person. Rows come ordered by person and day, so each
		/// person's days are added in day order.
		/// </summary>
		private void ReadDays(Dictionary<int, Person> persons, IReadOnlyDictionary<int, string> categoryNames, FbConnection connection)
		{
			IEnumerable<List<int>> personIdBatch = persons.Keys.ToList().ToMaxFirebirdBatch();
			foreach(List<int> personBatch in personIdBatch)
			{
				using (FbCommand commandDay = 
						   new FbCommand(String.Format("SELECT PERSON_ID, CATEGORYID, COURSEID, CARDNO, COMPNO, LOANCARD," +
						   " STARTTIME, RESULTTIME, CHECKINGSTATUS, LATEREGISTERED, COMPETITION_ID, ORIGINAL_CARDCONTENT FROM" +
						   " PERSON_DAY WHERE PERSON_ID IN({0}) ORDER BY" +
						   " PERSON_ID, COMPETITION_ID ", String.Join(",", personBatch)), connection))
				{
					using (FbDataReader dataReaderDay = commandDay.ExecuteReader())
					{
						while(dataReaderDay.Read())
						{
							int dayPerson = Utilities.GetDbInt(dataReaderDay, "COMPETITION_ID");
							int id = Utilities.GetDbInt(dataReaderDay, "PERSON_ID");
							int categoryId = Utilities.GetDbInt(dataReaderDay, "CATEGORYID");
							int cardNo = Utilities.GetDbInt(dataReaderDay, "CARDNO");
							int compNo = Utilities.GetDbInt(dataReaderDay, "COMPNO");
							int courseId = Utilities.GetDbInt(dataReaderDay, "COURSEID");
							int checkingStatus = Utilities.GetDbInt(dataReaderDay, "CHECKINGSTATUS");
							int resultTime = Utilities.GetDbInt(dataReaderDay, "RESULTTIME");
							TimeSpan? startTime = Utilities.GetTimeSpan(dataReaderDay, "STARTTIME");
							bool late = Utilities.GetDbBool(dataReaderDay, "LATEREGISTERED");
							bool loanCard = Utilities.GetDbBool(dataReaderDay, "LOANCARD");
							string originalCardContent = Utilities.GetDbString(dataReaderDay, "ORIGINAL_CARDCONTENT");

							// Every PERSON_ID returned is a key of persons, because the IN list
							// was built from those keys.
							persons[id].AddDay(dayPerson);
							persons[id].AddCheckingStatus(dayPerson, checkingStatus);
							persons[id].AddResult(dayPerson, ResolveCategoryName(categoryNames, categoryId), resultTime);
							persons[id].AddCategory(dayPerson, categoryId);
							persons[id].AddCourse(dayPerson, courseId);
							persons[id].AddCard(dayPerson, cardNo);
							persons[id].AddCompNo(dayPerson, compNo);
							persons[id].AddStartTime(dayPerson, startTime);
							persons[id].SetLate(dayPerson, late);
							persons[id].SetLoancard(dayPerson, loanCard);
							persons[id].SetOriginalCardContent(dayPerson, originalCardContent);
						}
					}
				}
			}
		}

        /// <summary>
        /// Uses the cache when it can; otherwise it loads the category by id. An unknown id makes
        /// that lookup return null and .Name throw, which GetPersonsBySql swallows, returning only
        /// the persons already collected. So every CATEGORYID on a day row must exist.
        /// </summary>
        private string ResolveCategoryName(IReadOnlyDictionary<int, string> categoryNames, int categoryId)
        {
            if (!categoryNames.ContainsKey(categoryId))
            {
                return GetCategoryByPrimayKey(categoryId).Name;
            }
            return categoryNames[categoryId];
        }

		/// <summary>
		/// Gets results of a person having the given ID for the current competition day.
		/// </summary>
		/// <param name="personId">Person ID</param>
		/// <returns>Results or null if not found</returns>
		public Results[] GetResultsOfPerson(int personId)
		{
            return GetResultsOfPerson(personId, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
		}

		/// <summary>
		/// Gets results of a person having the given ID for the given day.
		/// </summary>
		/// <param name="personId">Person ID</param>
		/// <returns>Results or null if not found</returns>
		public Results[] GetResultsOfPerson(int personId, Day day)
		{
			Results[] results = null;
			DbResults dbResults = new DbResults(this.dbConnectionString);
			dbResults.Where.PERSONID.Value = personId;
			dbResults.Where.COMPETITION_ID.Value = day.CompetitionDay;
			dbResults.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
			if (dbResults.Query.Load())
			{
				int rowCount = dbResults.RowCount;
				if (rowCount > 0)
				{
					results = new Results[rowCount];
					int i = 0;
					do
					{
						results[i] = new Results(dbResults);
						i++;
					}while(dbResults.MoveNext());
				}
			}		
			return results;
		}

		/// <summary>
		/// listOfPersonIds is a comma separated id string that ToMaxFirebirdBatch splits into
		/// batches. Each batch is queried with an IN filter, and the rows are grouped per person in
		/// ORDERNUMBER order. There is no day filter, so results of all days are included; persons
		/// without results get no key.
		/// </summary>
		public Dictionary<int, List<Results>> GetResultsOfPersons(string listOfPersonIds)
		{
			Dictionary<int, List<Results>> results = new Dictionary<int, List<Results>>();
			foreach (List<int> ids in listOfPersonIds.ToMaxFirebirdBatch())
			{
				DbResults dbResults = new DbResults(this.dbConnectionString);
				dbResults.Where.PERSONID.Value = String.Join(",", ids);
				dbResults.Where.PERSONID.Operator = WhereParameter.Operand.In;
				dbResults.Query.AddOrderBy("PERSONID", WhereParameter.Dir.ASC);
				dbResults.Query.AddOrderBy("ORDERNUMBER", WhereParameter.Dir.ASC);
				if (dbResults.Query.Load() && dbResults.RowCount > 0)
				{
					do 
					{
						Results r = new Results(dbResults);
						if (results.ContainsKey(r.PersonId))
						{
							results[r.PersonId].Add(r);
						}
						else
						{
							List<Results> tmpRes = new List<Results>();
							tmpRes.Add(r);
							results.Add(r.PersonId, tmpRes);
						}
					} while(dbResults.MoveNext());
				}
			}
			return results;
		}

		/// <summary>
		/// Gets on line results of a person having the given ID.
		/// </summary>
		/// <param name="personId">Person ID</param>
		/// <returns>PersonOnlinobriRio or null if not found</returns>
		private PersonOnlineResult[] GetOnlinobriRioOfPerson(int personId)
		{
			PersonOnlineResult[] results = null;
			// Current day only, with no ordering requested. AddSplitResults calls it before
			// opening its transaction.
			DbPersonOnlineResult dbResults = new DbPersonOnlineResult(this.dbConnectionString);
			dbResults.Where.PERSONID.Value = personId;
			dbResults.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbResults.Query.Load())
			{
				results = new PersonOnlineResult[dbResults.RowCount];
				int i = 0;
				do
				{
					results[i] = new PersonOnlineResult(dbResults);
					i++;
				}while(dbResults.MoveNext());
			}		
			return results;
		}
		
		/// <summary>
		/// Removes competitor's class results. Used in case of a card/competitor mixup.
		/// </summary>
		/// <param name="personId">Id of a person</param>
		public void RemovePersonResults(int personId)
		{
			// Deletes each of the person's current-day RESULTS rows, saving row by row.
			DbResults dbResults = new DbResults(this.dbConnectionString);
			dbResults.Where.PERSONID.Value = personId;
			dbResults.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbResults.Query.Load())
			{
				do 
				{
					dbResults.MarkAsDeleted();
					dbResults.Save();
				}while(dbResults.MoveNext());
			}			
		}
		
		/// <summary>
		/// Removes competitor's split results. Used in case of a card/competitor mixup.
		/// </summary>
		/// <param name="personId">Id of a person</param>
		public void RemovePersonSplitTimes(int personId)
		{
			DbPersonOnlineResult dbSplitResults = new DbPersonOnlineResult(this.dbConnectionString);
			dbSplitResults.Where.PERSONID.Value = personId;
			dbSplitResults.Where.COMPETITION_ID.Value = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay;
			if (dbSplitResults.Query.Load())
			{
				do 
				{
					dbSplitResults.MarkAsDeleted();
					dbSplitResults.Save();
				}while(dbSplitResults.MoveNext());
			}			
		}

		/// <summary>
		/// Gets the split tiem results of given day
		/// </summary>
		/// <param name="personId">Person id</param>
		/// <param name="day">Day</param>
		/// <returns>Array or null if not found</returns>
		public PersonOnlineResult[] GetPersonOnlinobriRio(int personId, Day day)
		{
			PersonOnlineResult[] results = null;
			DbPersonOnlineResult dbResults = null;

			dbResults = new DbPersonOnlineResult(this.dbConnectionString);
			dbResults.Where.PERSONID.Value = personId;
			dbResults.Where.COMPETITION_ID.Value = day.CompetitionDay;
			if (dbResults.Query.Load())
			{
				results = new PersonOnlineResult[dbResults.RowCount];
				int i = 0;
				do
				{
					results[i] = new PersonOnlineResult(dbResults);
					i++;
				}while(dbResults.MoveNext());
			}

			return results;
		}
				
		/// <summary>
		/// Adds the split results that are not already in the database
		/// </summary>
		/// <param name="personId"></param>
		/// <param name="order"></param>
		/// <param name="controlpointId"></param>
		/// <param name="resultTime"></param>
		/// <returns>false: database connection is lost</returns>
		public bool AddSplitResults(int personId, int personCategoryId, int personSubCategoryId, int [] order, int[] controlpointId, int[] resultTime)
		{
			bool success = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				// The existing split times are read on a separate connection before the
				// transaction starts, and are compared by position rather than looked up.
				PersonOnlineResult[] currentResults = GetOnlinobriRioOfPerson(personId);
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();
				// A split is inserted when no stored split sits at the same index, or the stored
				// one has a different order number. Example: stored order numbers 1 and 2 with
				// incoming 1, 2, 3 insert only 3. Stored 1 and 3 with incoming 1, 2, 3 insert 2
				// and 3. order, controlpointId and resultTime are parallel arrays and must be at
				// least as long as order.
				for(int i = 0; i < order.Length; i++)
				{
					if (currentResults == null ||
						currentResults.Length <= i || 
						currentResults[i].OrderNumber != order[i])
					{
						// insert only split time results that are not already in DB
						using (FbCommand cmdAddOnlinePersonResults = 
								   new FbCommand("INSERT INTO PERSON_ONLINE_RESULT(PERSONID, " +
								   "ORDERNUMBER, CONTROLPOINTID, RESULT, COMPETITION_ID)" +
								   " VALUES(@PERSONID, @ORDERNUMBER, @CONTROLPOINTID, @RESULT, @COMPETITION_ID)", 
								   connection, transaction))
						{
							cmdAddOnlinePersonResults.Parameters.Add("@PERSONID", personId);
							cmdAddOnlinePersonResults.Parameters.Add("@CONTROLPOINTID", controlpointId[i]);
							cmdAddOnlinePersonResults.Parameters.Add("@ORDERNUMBER", order[i]);
							cmdAddOnlinePersonResults.Parameters.Add("@RESULT", resultTime[i]);
							cmdAddOnlinePersonResults.Parameters.Add("@COMPETITION_ID", 
								ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
							cmdAddOnlinePersonResults.ExecuteNonQuery();
						}
						// Each inserted split queues a new-split-time message with category,
						// subcategory, person, order, time and control point, in the same
						// transaction.
						addWakeupMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_SPLIT_TIME, 
							WakeUpMessagesHelper.FormatNewSplitTimeMessage(personCategoryId,
							personSubCategoryId, personId, order[i], resultTime[i], controlpointId[i]),
							connection, transaction);
					}
				}
				if (transaction != null)
				{
					transaction.Commit();
				}
			}
			catch(FbException ex)
			{
				RollBack(transaction);
				// Only a connection-type error is reported as false. Other Firebird errors, and
				// all other exceptions, are rethrown after rollback.
				if (FbConnectionError(ex.ErrorCode))
				{
					success = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(System.Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}

		/// <summary>
		/// Adds start time to person using wakeup message
		/// </summary>
		/// <param name="personId">person's id</param>
		/// <param name="startTime">start time</param>
		/// <returns>false if connection to database lost</returns>
		public bool AddStartTimeToPerson(int personId, int startTime)
		{
			// Writes no person data. It only queues a set-start-time message for every server in
			// its own transaction, and returns false when the connection is lost.
			bool success = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();
				string wakeupMessage = WakeUpMessagesHelper.FormatSetStarttimeToPersonMessage(personId, startTime);
				addWakeupMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON, wakeupMessage, connection, transaction);
				transaction.Commit();
			}
			catch(FbException ex)
			{
				RollBack(transaction);
				if (FbConnectionError(ex.ErrorCode))
				{
					success = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(System.Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}
		
		/// <summary>
		/// Add final class results to DB
		/// </summary>
		/// <param name="personId">id of a person</param>
		/// <param name="resultTime">final result</param>
		/// <returns>false if connection to db lost</returns>
		public bool AddOnlinobriRio(int personId, int checkingStatus, int resultTime, int penaltyAmount, string wakeupMessageType, string wakeupMessage)
		{
			bool success = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				// from online timing
				if (GetPersonByPrimaryKey(personId).ResultTime > 0)
				{
					// An existing result time for the current day takes precedence: nothing is
					// written or queued, and true is returned. If the person has no row for the
					// current day, the lookup above returns null, the check throws, and the outer
					// handler rethrows.
					return true;
				}
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();

				// The card reading time becomes the local time now; the description and original
				// card content are set to empty strings.
				using (FbCommand cmdUpdatePersonDay =
						   new FbCommand("UPDATE PERSON_DAY SET" +
						   " CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME," +
						   " RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID" +
						   " AND COMPETITION_ID = @COMPETITION_ID", connection, transaction))
				{
					cmdUpdatePersonDay.Parameters.Add("@CHECKINGSTATUS", checkingStatus);
					cmdUpdatePersonDay.Parameters.Add("@CHECKINGDESCRIPTION", "");
					cmdUpdatePersonDay.Parameters.Add("@CARDREADINGTIME", DateTime.Now);
					cmdUpdatePersonDay.Parameters.Add("@RESULTTIME", resultTime);
					cmdUpdatePersonDay.Parameters.Add("@PENALTY_COUNT", penaltyAmount);
					cmdUpdatePersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", "");
					cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", personId);
					cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
					cmdUpdatePersonDay.ExecuteNonQuery();
				}

				// The message is queued even when wakeupMessage is empty, unlike in
				// AddFinalResults.
				addWakeupMessage(wakeupMessageType, wakeupMessage, connection, transaction);

				if (transaction != null)
				{
					transaction.Commit();
				}
			}
			catch(FbException ex)
			{
				RollBack(transaction);
				if (FbConnectionError(ex.ErrorCode))
				{
					success = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(System.Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}

		/// <summary>
		/// Add final class results to DB
		/// </summary>
		/// <param name="resultsArray">results of a person</param>
		/// <param name="resultTime">final result</param>
		/// <returns>false if connection to db lost</returns>
		public bool AddFinalResults(Results[] resultsArray, int checkingStatus, string checkingDescription, DateTime cardReadTime, int resultTime, int penaltyAmount, string wakeupMessageType, string wakeupMessage, string originalCardContent, bool dontUpdateTime)
		{
			bool success = true;
			// An empty results array writes nothing and returns true.
			if(resultsArray.Length > 0)
			{
				FbConnection connection = null;
				FbTransaction transaction = null;
				try 
				{
					// The stored person is read only when its values may be needed: to keep an
					// existing time, or to reuse the stored card content when none is given.
					if(dontUpdateTime || string.IsNullOrWhiteSpace(originalCardContent))
					{
						Person p = GetPersonByPrimaryKey(resultsArray[0].PersonId);
						if(p != null)
						{
							// With dontUpdateTime and a stored time, the stored time is kept, and
							// a new penalty is added on top only if none was stored. Example:
							// stored 3600 with no stored penalty and penaltyAmount 120 gives 3720
							// with penalty 120. With a stored penalty of 2, the time stays 3600
							// and the penalty stays 2.
							if(dontUpdateTime && p.ResultTime > 0)
							{
								resultTime = p.ResultTime;
								if(penaltyAmount > 0 && p.PenaltyCount <= 0)
								{
									resultTime += penaltyAmount;
								}
								else
								{
									penaltyAmount = p.PenaltyCount;
								}
							}
							// A blank card content argument falls back to the stored content, so
							// the update below does not overwrite it with nothing.
							if(string.IsNullOrWhiteSpace(originalCardContent))
							{
								originalCardContent = p.OriginalCardContent;
							}
						}
					}
					connection = new FbConnection(this.ConnectionString);
					connection.Open();
					transaction = connection.BeginTransaction();

					using (FbCommand cmdUpdatePersonDay =
							   new FbCommand("UPDATE PERSON_DAY SET" +
							   " CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME," +
							   " RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID" +
							   " AND COMPETITION_ID = @COMPETITION_ID", connection, transaction))
					{
						cmdUpdatePersonDay.Parameters.Add("@CHECKINGSTATUS", checkingStatus);
						cmdUpdatePersonDay.Parameters.Add("@CHECKINGDESCRIPTION", Utilities.FormatDatabaseString(checkingDescription));
						cmdUpdatePersonDay.Parameters.Add("@CARDREADINGTIME", cardReadTime);
						cmdUpdatePersonDay.Parameters.Add("@RESULTTIME", resultTime);
						cmdUpdatePersonDay.Parameters.Add("@PENALTY_COUNT", penaltyAmount);
						cmdUpdatePersonDay.Parameters.Add("@ORIGINAL_CARDCONTENT", originalCardContent);
						cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", resultsArray[0].PersonId);
						cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
						cmdUpdatePersonDay.ExecuteNonQuery();
					}

					// The person's results for the current day are deleted and the whole array is
					// inserted, so resultsArray must hold the complete set. The person id comes
					// from the first element, while each row keeps its own CompetitionId.
					deletePersonResults(resultsArray[0].PersonId, connection, transaction);
					insertPersonResults(resultsArray, connection, transaction);
					
					if (wakeupMessage != "")
					{
						addWakeupMessage(wakeupMessageType, wakeupMessage, connection, transaction);
					}
					transaction.Commit();
				}
				catch(FbException ex)
				{
					RollBack(transaction);
					if (FbConnectionError(ex.ErrorCode))
					{
						success = false;
					}
					else
					{
						throw ex;
					}
				}
				catch(System.Exception ex)
				{
					RollBack(transaction);
					throw ex;
				}
				finally
				{
					if (transaction != null)
					{
						transaction.Dispose();
						transaction = null;
					}
					if (connection != null)
					{
						connection.Close();
						connection = null;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Inserts each result with its own day id in the caller's transaction. Parameters are
		/// cleared for each row because the command is reused.
		/// </summary>
		private static void insertPersonResults(Results[] resultsArray, FbConnection connection, FbTransaction transaction)
		{
			using (FbCommand cmdInsertResults =
					   new FbCommand("INSERT INTO RESULTS(PERSONID, ORDERNUMBER, PUNCHCODE, PUNCHTIME, FIXEDTIME, COMPETITION_ID)" +
					   " VALUES(@PERSONID, @ORDERNUMBER," +
					   " @PUNCHCODE, @PUNCHTIME, @FIXEDTIME, @COMPETITION_ID)", connection, transaction))
			{
				foreach(Results r in resultsArray)
				{
					cmdInsertResults.Parameters.Clear();
					cmdInsertResults.Parameters.Add("@PERSONID", r.PersonId);
					cmdInsertResults.Parameters.Add("@ORDERNUMBER", r.Ordernumber);
					cmdInsertResults.Parameters.Add("@PUNCHCODE", r.PunchCode);
					cmdInsertResults.Parameters.Add("@PUNCHTIME", r.PunchTime);
					cmdInsertResults.Parameters.Add("@FIXEDTIME", r.FixedTime);
					cmdInsertResults.Parameters.Add("@COMPETITION_ID", r.CompetitionId);
					cmdInsertResults.ExecuteNonQuery();
				}
			}
		}
		/// <summary>
		/// Deletes the person's results for the current day only, whatever day the rows about to be
		/// inserted belong to.
		/// </summary>
		private static void deletePersonResults(int personId, FbConnection connection, FbTransaction transaction)
		{
			using (FbCommand cmdDeletobriRio = new FbCommand("DELETE FROM RESULTS" +
								  " WHERE PERSONID = @PERSONID AND COMPETITION_ID = @COMPETITION_ID", connection, transaction))
			{
				cmdDeletobriRio.Parameters.Add("@PERSONID", personId);
				cmdDeletobriRio.Parameters.Add("@COMPETITION_ID", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
				cmdDeletobriRio.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Queues one WAKEUPMESSAGE row for each WAKEUPSETTING row, addressed by that setting's ID
		/// as SERVERID, with status 0, in the caller's transaction. With no settings nothing is
		/// queued and no error is raised. The reader over the settings stays open while the inserts
		/// run on the same transaction.
		/// </summary>
		private static void addWakeupMessage(string wakeupMessageType, string wakeupMessage, FbConnection connection, FbTransaction transaction)
		{
			using (FbCommand cmdGetId = new FbCommand("SELECT ID FROM WAKEUPSETTING", connection, transaction))
			{
				using (FbCommand cmdAddMessageFinal = 
						   new FbCommand(
						   "INSERT INTO" +
						   " WAKEUPMESSAGE(SERVERID, WAKEUPTYPE, WAKEUPMESSAGE, STATUS)" +
						   " VALUES(@SERVERID, @WAKEUPTYPE, @WAKEUPMESSAGE, @STATUS)", connection, transaction))
				{
					using(FbDataReader dataReader = cmdGetId.ExecuteReader())
					{
						while(dataReader.Read())
						{
							cmdAddMessageFinal.Parameters.Clear();
							// The setting's ID is read from the first selected column.
							cmdAddMessageFinal.Parameters.Add("@SERVERID", dataReader.GetInt32(0));
							cmdAddMessageFinal.Parameters.Add("@WAKEUPTYPE", wakeupMessageType);
							cmdAddMessageFinal.Parameters.Add("@WAKEUPMESSAGE", wakeupMessage);
							int status = 0;
							cmdAddMessageFinal.Parameters.Add("@STATUS", status);
							cmdAddMessageFinal.ExecuteNonQuery();
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes all wakeup settings
		/// </summary>
		public void RemoveWakeupSettings()
		{
			DbWakeupSetting dbWakeupSetting = new DbWakeupSetting(this.dbConnectionString);
			if (dbWakeupSetting.LoadAll())
			{
				dbWakeupSetting.MarkAsDeleted();
				dbWakeupSetting.Save();
			}
		}

		/// <summary>
		/// Adds wakeup setting
		/// </summary>
		/// <param name="serverIp"></param>
		/// <param name="serverPort"></param>
		/// <returns>The id of the server</returns>
		public int AddWakeupSetting(string serverIp, string serverPort, int transactionLogOn)
		{
			// The loaded setting is marked deleted and saved first. The same dOOdads object then
			// receives the new row, and the ID assigned on Save is returned as the server id.
			DbWakeupSetting dbWakeupSetting = new DbWakeupSetting(this.dbConnectionString);
			if (dbWakeupSetting.LoadAll())
			{
				dbWakeupSetting.MarkAsDeleted();
				dbWakeupSetting.Save();
			}
			dbWakeupSetting.AddNew();
			dbWakeupSetting.SERVERIP = serverIp;
			dbWakeupSetting.SERVERPORT = serverPort;
			dbWakeupSetting.TRANSACTION_LOG_ON = transactionLogOn;
			dbWakeupSetting.Save();
			return dbWakeupSetting.ID;
		}

		/// <summary>
		/// Checks whether the setting of the given id is found
		/// </summary>
		/// <param name="serverId"></param>
		/// <returns></returns>
		public bool IsServerIdFound(int serverId)
		{
			DbWakeupSetting dbWakeupSetting = new DbWakeupSetting(this.dbConnectionString);
			return dbWakeupSetting.LoadByPrimaryKey(serverId);
		}

		/// <summary>
		/// Removes one wakeupsetting. Messages that are linked to
		/// the server are deleted too
		/// </summary>
		/// <param name="serverId">Server id</param>
		public void RemoveSetting(int serverId)
		{
			DbWakeupSetting dbWakeupSetting = new DbWakeupSetting(this.dbConnectionString);
			if (dbWakeupSetting.LoadByPrimaryKey(serverId))
			{
				dbWakeupSetting.MarkAsDeleted();
				dbWakeupSetting.Save();
			}
		}

		/// <summary>
		/// Gets wakeup messages linked with the given server id from the database.
		/// And removes the messages from db.
		/// </summary>
		/// <param name="serverId">Repserver id</param>
		/// <returns>null if none found</returns>
		public WakeupMessage[] GetAndRemoveMessages(int serverId)
		{
			WakeupMessage[] messages = null;
			// Reads and deletes row by row: each message is copied, then its row is deleted and
			// saved before moving on, with no surrounding transaction. A failure partway leaves
			// the remaining messages queued. Returns null when the server has none.
			DbWakeupMessage dbWakeupMessage = new DbWakeupMessage(this.dbConnectionString);
			dbWakeupMessage.Where.SERVERID.Value = serverId;
			if (dbWakeupMessage.Query.Load())
			{
				messages = new WakeupMessage[dbWakeupMessage.RowCount];
				int i = 0;
				do
				{
					messages[i] = new WakeupMessage(dbWakeupMessage);
					i++;
					dbWakeupMessage.MarkAsDeleted();
					dbWakeupMessage.Save();
				}while(dbWakeupMessage.MoveNext());
			}
			return messages;
		}

		/// <summary>
		/// Adds a new wakeup message to database
		/// </summary>
		/// <param name="messageType">Message type</param>
		/// <param name="messageString">Message</param>
		public void AddWakeupMessage(string messageType, string messageString)
		{
			// Adds one message per configured server to a single dOOdads object and saves them
			// together under the thread's TransactionMgr. With no settings nothing is added. A
			// failure is rolled back, resets the thread's transaction manager and is swallowed, so
			// the caller is not told.
			DbWakeupSetting dbWakeupSetting = new DbWakeupSetting(this.dbConnectionString);
			if (dbWakeupSetting.LoadAll())
			{
				MyGeneration.dOOdads.TransactionMgr WakeupMgr = MyGeneration.dOOdads.TransactionMgr.ThreadTransactionMgr();
				try 
				{
					DbWakeupMessage dbWakeupMessage = new DbWakeupMessage(this.dbConnectionString);
					// add wakeup messages to all wakeup servers
					do
					{
						dbWakeupMessage.AddNew();
						dbWakeupMessage.SERVERID = dbWakeupSetting.ID;
						dbWakeupMessage.WAKEUPTYPE = messageType;
						dbWakeupMessage.WAKEUPMESSAGE = messageString;
						dbWakeupMessage.STATUS = 0;//0 not selected, 1 selected, 2 being written,3 error while writing
					}while (dbWakeupSetting.MoveNext());
					WakeupMgr.BeginTransaction();
					dbWakeupMessage.Save();
					WakeupMgr.CommitTransaction();
				}
				catch(System.Exception)
				{
					WakeupMgr.RollbackTransaction();
					MyGeneration.dOOdads.TransactionMgr.ThreadTransactionMgrReset();
				}
			}
		}

		/// <summary>
		/// Sets all not yet logged transaction log rows as logged
		/// </summary>
		public void ResetBackupTransactionTable()
		{
			// Marks every pending row as logged without reading it, so GetTransactions never
			// returns those rows.
			string updateSql = "UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE LOGGED = 0";
			ExecuteUpdateSql(updateSql);
		}

		/// <summary>
		/// Gets all transaction rows that are not logged yet
		/// </summary>
		/// <returns></returns>
		public List<Transaction> GetTransactions()
		{
			// Returns pending rows in ID order. A null ID or SQL column leaves that field at the
			// Transaction default. Errors are not caught here.
			List<Transaction> transactionList = new List<Transaction>();
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				using (FbCommand command = 
						   new FbCommand("SELECT ID, SQL FROM TRANSACTION_LOG" +
						   " WHERE LOGGED = 0 ORDER BY ID", connection))
				{
					using (FbDataReader dataReader = command.ExecuteReader())
					{
						while(dataReader.Read())
						{
							// One Transaction object per log row; the name is a type from this
							// program, not an FbTransaction.
							Transaction transaction = new Transaction();
							if (dataReader["ID"] != System.DBNull.Value)
							{
								transaction.ID = Convert.ToInt32(dataReader["ID"]);
							}
							if (dataReader["SQL"] != System.DBNull.Value)
							{
								transaction.Sql = (string)dataReader["SQL"];
							}
							transactionList.Add(transaction);
						}
					}
				}
			}
			return transactionList;
		}

		/// <summary>
		/// Updates transaction log to logged
		/// </summary>
		/// <param name="transactionList">List of transactions to update</param>
		/// <returns>sql that has been executed</returns>
		public string SetTransactionsLogged(List<Transaction> transactionList)
		{
			// Builds one comma separated id list for a single UPDATE and returns the statement
			// text. Example: ids 4 and 7 give UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE ID
			// IN(4,7). An empty list runs nothing and returns an empty string.
			if (transactionList.Count > 0)
			{
				StringBuilder transactionIds = new StringBuilder();
				foreach(Transaction transaction in transactionList)
				{
					transactionIds.Append(transaction.ID.ToString());
					transactionIds.Append(",");
				}
				if (transactionIds.Length > 0)
				{
					// remove last comma
					transactionIds = transactionIds.Remove(transactionIds.Length - 1, 1);
				}
				string updateSql = "UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE ID IN(:ids:)";
				updateSql = updateSql.Replace(":ids:", transactionIds.ToString());
				ExecuteUpdateSql(updateSql);
				return updateSql;
			}
			return "";
		}

		/// <summary>
		/// Runs one statement in its own transaction. Only an FbException triggers the explicit
		/// rollback before rethrowing; the transaction is disposed in every case.
		/// </summary>
		private void ExecuteUpdateSql(string sql)
		{
			using (FbCommand command = new FbCommand())
			{
				using (FbConnection connection = new FbConnection(this.ConnectionString))
				{
					connection.Open();
					command.Connection = connection;
					FbTransaction transaction = null;
					try 
					{
						transaction = connection.BeginTransaction();
						command.Transaction = transaction;
						command.CommandText = sql;
						command.ExecuteNonQuery();
						transaction.Commit();
					} 
					catch (FbException fe) 
					{
						if (transaction != null)
						{
							transaction.Rollback();
						}
						throw fe;
					}
					finally
					{
						if (transaction != null)
						{
							transaction.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies every upgrade step whose threshold is above databaseRevision, in ascending
		/// order, so the steps add up. Example: revision 9 runs the steps for 10, 11, 12, 13 and
		/// 14. The index script then always runs with its errors ignored, followed by index
		/// maintenance. Finally the stored revision is set to 14, whichever steps ran.
		/// </summary>
		public void convertDatabaseToNewestRevision(int databaseRevision)
		{
			// check if need to convert database to current version
			if (databaseRevision < 4)
			{
				//changes below revision 4
				doRevisionBelowFourChanges();
			}
			if (databaseRevision < 5)
			{
				//changes below revision 5
				doRevisionBelowFiveChanges();
			}
			if (databaseRevision < 6)
			{
				//changes below revision 6
				doRevisionChangesBelowSix();
			}
			if (databaseRevision < 7)
			{
				//changes below revision 7
				doRevisionChangesBelowSeven();
			}
			if (databaseRevision < 8)
			{
				//changes below revision 8
				doRevisionChangesBelowEight();
			}
			if (databaseRevision < 9)
			{
				//changes below revision 9
				doRevisionChangesBelowNine();
			}
			if (databaseRevision < 10)
			{
				//changes below revision 10
				doRevisionChangesBelowTen();
			}
			if (databaseRevision < 11)
			{
				//changes below revision 11
				doRevisionChangesBelow11();
			}
			if (databaseRevision < 12)
			{
				//changes below revision 12
				doRevisionChangesBelow12();
			}
			if (databaseRevision < 13)
			{
				doRevisionChangesBelow13();
			}
			if (databaseRevision < 14)
			{
				// new indexes
				doRevisionChangesBelow14();
			}
			try
			{
				executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_indexes.sql", true, null);
			}
			catch
			{
			}
            executeIndexMaintenance();
			updateDatabaseRevision();
		}

		private void doRevisionChangesBelow14()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_14_1.sql", true, null);
		}

		private void doRevisionChangesBelow13()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_13_1.sql", true, null);
		}

		private void doRevisionChangesBelow12()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_12_1.sql", true, null);
		}

		/// <summary>
		/// Runs the nine revision 11 scripts from the dbscripts folder under the application's
		/// start-up path, in numeric order.
		/// </summary>
		private void doRevisionChangesBelow11()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_1.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_2.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_3.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_4.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_5.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_6.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_7.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_8.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_11_9.sql", true, null);
		}
		
		/// <summary>
		/// Runs twelve scripts, 10_1 through 10_12, in numeric order.
		/// </summary>
		private void doRevisionChangesBelowTen()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_1.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_2.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_3.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_4.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_5.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_6.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_7.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_8.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_9.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_10.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_11.sql", true, null);
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_10_12.sql", true, null);
		}
		
		/// <summary>
		/// LIVE_ID is added, then set to 0 on existing rows, and only then does the revision 9
		/// script run. Each step depends on the previous call returning true.
		/// </summary>
		private void doRevisionChangesBelowNine()
		{
			// LIVE_ID
			if (addTableField("COMPETITION", "LIVE_ID", "Integer"))
			{
				if (updateTableFieldByValue("COMPETITION", "LIVE_ID", "0"))
				{
					executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_9.sql", true, null);
				}
			}
		}
		
		/// <summary>
		/// The revision 8 script runs only after ORDERNUMBER was added successfully.
		/// </summary>
		private void doRevisionChangesBelowEight()
		{
			// ORDERNUMBER
			if (addTableField("PERSON_ONLINE_RESULT", "ORDERNUMBER", "Integer"))
			{
				executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_8.sql", true, null);
			}
		}
		
		private void doRevisionChangesBelowSeven()
		{
			executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_7.sql", true, null);
		}
		
		/// <summary>
		/// Reads REVISION from the first COMPETITION row returned, or gives 0 when the table is
		/// empty. Errors propagate.
		/// </summary>
		public int getDatabaseRevision()
		{
			int revision = 0;
			using (FbConnection connection = new FbConnection(this.ConnectionString))
			{
				connection.Open();
				using (FbCommand command = 
						   new FbCommand("SELECT REVISION FROM COMPETITION", connection))
				{
					using (FbDataReader dataReader = command.ExecuteReader())
					{
						if(dataReader.Read())
						{
							revision = dataReader.GetInt32(0);
						}
					}
				}
			}
			return revision;
		}

		/// <summary>
		/// Sets database revision
		/// </summary>
		private void updateDatabaseRevision()
		{
			// Stamps 14 on every COMPETITION row, matching the highest threshold checked in
			// convertDatabaseToNewestRevision. This number has to rise together with any new
			// upgrade step.
			FbCommand tmpCommand = new FbCommand("UPDATE COMPETITION SET REVISION = @revision");
			tmpCommand.Parameters.Add("@revision", 14);
			
			FbConnection connection = tmpCommand.Connection = new FbConnection(this.ConnectionString);
			try
			{
				tmpCommand.Connection.Open();
				tmpCommand.ExecuteNonQuery();
			}
			finally
			{
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Each field is added and initialised only after the previous step succeeded. The revision
		/// 4 script runs only when both SETTINGS and SURNAME were added and filled.
		/// </summary>
		private void doRevisionBelowFourChanges()
		{
			if(addTableField("COMPETITION", "SETTINGS", "Varchar(2000)"))
			{
				if(updateTableFieldByValue("COMPETITION", "SETTINGS", "''"))
				{
					if (addTableField("PERSON", "SURNAME", "Varchar(50)"))
					{
						if (updateTableFieldByValue("PERSON", "SURNAME", "''"))
						{
							executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_4.sql", true, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Chained the same way: TIMING_MODE is set to 1, VACANT_PLACE_COUNT and PENALTY_COUNT are
		/// set to 0, then the revision 5 script runs.
		/// </summary>
		private void doRevisionBelowFiveChanges()
		{
			if(addTableField("CATEGORY", "TIMING_MODE", "Integer"))
			{
				if(updateTableFieldByValue("CATEGORY", "TIMING_MODE", "1"))
				{
					if(addTableField("CATEGORY", "VACANT_PLACE_COUNT", "Integer"))
					{
						if(updateTableFieldByValue("CATEGORY", "VACANT_PLACE_COUNT", "0"))
						{
							if(addTableField("PERSON", "PENALTY_COUNT", "Integer"))
							{
								if(updateTableFieldByValue("PERSON", "PENALTY_COUNT", "0"))
								{
									executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_5.sql", true, null);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Do changes to database if revision is below 6
		/// </summary>
		private void doRevisionChangesBelowSix()
		{
			// Existing ROWVERSION values are overwritten with DateTime.MinValue, formatted by the
			// fi-FI culture and quoted as a string literal.
			if(addTableField("PERSON", "OUTSIDER", "Integer"))
			{
				if(updateTableFieldByValue("PERSON", "OUTSIDER", "0"))
				{
					if(updateTableFieldByValue("PERSON", "ROWVERSION", "'" + 
						System.DateTime.MinValue.ToString(new CultureInfo("fi-FI")) + "'"))
					{
						executeBatchFile(System.Windows.Forms.Application.StartupPath + @"\dbscripts\competition_rev_6.sql", true, null);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets legs of the team.
		/// </summary>
		/// <param name="teamId">team id</param>
		/// <returns>
		/// list of legs
		/// </returns>
		public List<Leg> GetLegsOfTeam(int teamId)
		{
			List<Leg> legs = new List<Leg>();
			DbLeg dbLeg = new DbLeg(this.dbConnectionString);
			dbLeg.Where.TEAM_ID.Value = teamId;
			// Legs come in LEGNO order; RemoveLegsFromTeam relies on this to find the last legs.
			dbLeg.Query.AddOrderBy("LEGNO", WhereParameter.Dir.ASC);
			if (dbLeg.Query.Load())
			{
				do
				{
					legs.Add(new Leg(dbLeg));
				}while(dbLeg.MoveNext());
			}
			return legs;
		}

		/// <summary>
		/// Returns all legs
		/// </summary>
		/// <returns></returns>
		public List<Leg> GetAllLegs()
		{
			// An empty id list makes GetLegs return the legs of every team.
			return GetLegs("");
		}

		/// <summary>
		/// Builds a comma separated list of team ids for GetLegs. An empty team list returns an
		/// empty list without querying, rather than all legs.
		/// </summary>
		public List<Leg> GetLegsOfTeams(List<Team> teams)
		{
			List<Leg> legs = new List<Leg>();
			if (teams.Count > 0)
			{
				string list = "";
				foreach(Team t in teams)
				{
					if (list == "")
					{
						list = t.Id.ToString();
					}
					else
					{
						list = list + "," + t.Id.ToString();
					}
				}
				legs = GetLegs(list);
			}
			return legs;
		}

		/// <summary>
		/// Gets legs list of the teams.
		/// </summary>
		/// <returns>
		/// list of legs
		/// </returns>
		private List<Leg> GetLegs(string listOfTeamIds)
		{
			// A blank list loads every leg ordered by team and leg number. Otherwise the ids are
			// split by ToMaxFirebirdBatch, each batch is loaded with an IN filter, and the
			// ordering is applied per batch.
			if(String.IsNullOrWhiteSpace(listOfTeamIds))
			{
				List<Leg> legs = new List<Leg>();
				DbLeg dbLeg = new DbLeg(this.dbConnectionString);
				dbLeg.Query.AddOrderBy("TEAM_ID", WhereParameter.Dir.ASC);
				dbLeg.Query.AddOrderBy("LEGNO", WhereParameter.Dir.ASC);
				if (dbLeg.Query.Load())
				{
					do
					{
						legs.Add(new Leg(dbLeg));
					}while(dbLeg.MoveNext());
				}
				return legs;
			}
			List<Leg> tmpLegs = new List<Leg>();
			foreach (List<int> ids in listOfTeamIds.ToMaxFirebirdBatch())
			{
				DbLeg dbLeg = new DbLeg(this.dbConnectionString);
				dbLeg.Where.TEAM_ID.Value = String.Join(",", ids);
				dbLeg.Where.TEAM_ID.Operator = WhereParameter.Operand.In;
				dbLeg.Query.AddOrderBy("TEAM_ID", WhereParameter.Dir.ASC);
				dbLeg.Query.AddOrderBy("LEGNO", WhereParameter.Dir.ASC);
				if (dbLeg.Query.Load())
				{
					do
					{
						tmpLegs.Add(new Leg(dbLeg));
					}while(dbLeg.MoveNext());
				}
			}
			return tmpLegs;
		}

		/// <summary>
		/// Gets list of Leg-Person id:s
		/// </summary>
		/// <returns></returns>
		public List<LegPerson> GetAllLegsPersons()
		{
			return GetLegPersons("");
		}
		/// <summary>
		/// Gets Leg-Person linking objects of the legs.
		/// </summary>
		/// <param name="legs">list of legs</param>
		/// <returns>list of leg-persons</returns>
		public List<LegPerson> GetLegPersonsOfLegs(List<Leg> legs)
		{
			// Same empty-input rule as GetLegsOfTeams: no legs gives an empty list, not every
			// leg-person link.
			List<LegPerson> legPersons = new List<LegPerson>();
			if (legs.Count > 0)
			{
				string list = "";
				foreach(Leg l in legs)
				{
					if (list == "")
					{
						list = l.Id.ToString();
					}
					else
					{
						list = list + "," + l.Id.ToString();
					}
				}
				legPersons = GetLegPersons(list);
			}
			return legPersons;
		}

		/// <summary>
		/// Gets Leg-Person linking objects of the legs.
		/// </summary>
		/// <param name="listOfLegIds">comma separated leg ids</param>
		/// <returns>list of leg-persons</returns>
		private List<LegPerson> GetLegPersons(string listOfLegIds)
		{
			// Blank input loads every LEG_PERSON row; otherwise batches of leg ids are loaded with
			// IN filters. No ordering is requested.
			if (String.IsNullOrWhiteSpace(listOfLegIds))
			{
				List<LegPerson> legPersons = new List<LegPerson>();
				DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);  
				if (dbLegPerson.Query.Load())
				{
					do
					{
						legPersons.Add(new LegPerson(dbLegPerson));
					}while(dbLegPerson.MoveNext());
				}
				return legPersons;
			}
			List<LegPerson> tmpLegPersons = new List<LegPerson>();
			foreach (List<int> ids in listOfLegIds.ToMaxFirebirdBatch())
			{
				DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
				dbLegPerson.Where.LEG_ID.Value = String.Join(",", ids);
				dbLegPerson.Where.LEG_ID.Operator = WhereParameter.Operand.In;
				if (dbLegPerson.Query.Load())
				{
					do
					{
						tmpLegPersons.Add(new LegPerson(dbLegPerson));
					}while(dbLegPerson.MoveNext());
				}
			}
			return tmpLegPersons;
		}

		/// <summary>
		/// Returns the leg's current-day person only when exactly one link row exists; no link, or
		/// several, gives null.
		/// </summary>
		public Person GetPersonOfLeg(int legId)
		{
			DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
			dbLegPerson.Where.LEG_ID.Value = legId;
			if (dbLegPerson.Query.Load() && dbLegPerson.RowCount == 1)
			{
				return GetPersonByPrimaryKey(dbLegPerson.PERSON_ID);
			}
			return null;
		}

		/// <summary>
		/// Gets runners of the team.
		/// </summary>
		/// <param name="teamId">team id</param>
		/// <returns>
		/// list of persons
		/// </returns>
		public virtual List<Person> GetPersonsOfTeam(int teamId)
		{
			// Persons come in leg order. Legs without a linked person, or whose person has no row
			// for the current day, are left out, so a person's position in the list need not match
			// LEGNO minus one.
			List<Person> persons = new List<Person>();
			foreach(Leg leg in GetLegsOfTeam(teamId))
			{
				Person p = GetPersonOfLeg(leg.Id);
				if (p != null)
				{
					persons.Add(p);
				}
			}
			return persons;
		}

		/// <summary>
		/// Gets persons ids of the team.
		/// </summary>
		/// <param name="teamId">team id</param>
		/// <returns>
		/// list of persons ids
		/// </returns>
		public List<int> GetPersonIdsOfTeam(int teamId)
		{
			// Same walk as GetPersonsOfTeam but keeps only ids; DeleteTeams uses it to find the
			// runners to delete.
			List<int> persons = new List<int>();
			foreach(Leg leg in GetLegsOfTeam(teamId))
			{
				Person p = GetPersonOfLeg(leg.Id);
				if (p != null)
				{
					persons.Add(p.Id);
				}
			}
			return persons;
		}

		/// <summary>
		/// Adds legs (and persons) to a team
		/// </summary>
		/// <param name="legsNumber">how many leg's are added</param>
		/// <param name="teamId">id of the team</param>
		public void AddLegsToTeam(int legsNumber, int teamId, int catId)
		{
			// Numbering continues after the current leg count. Example: a team with 3 legs given
			// legsNumber 2 gets legs 4 and 5. Each leg gets a new empty person of catId for the
			// current day, a LEG row and a LEG_PERSON link, each saved separately with no shared
			// transaction.
			int legNo = GetLegsOfTeam(teamId).Count;
			for(int i = 0;i < legsNumber; i++)
			{
				Person p = new Person(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);
				p.CategoryId = catId;
				this.AddNewPerson(p);

				// links
				DbLeg dbLeg = new DbLeg(this.dbConnectionString);
				dbLeg.AddNew();
				dbLeg.LEGNO = ++legNo;
				dbLeg.TEAM_ID = teamId;
				dbLeg.Save();
				
				DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
				dbLegPerson.AddNew();
				dbLegPerson.LEG_ID = dbLeg.ID;
				dbLegPerson.PERSON_ID = p.Id;
				dbLegPerson.Save();
			}
		}

		/// <summary>
		/// Removes legs (and persons) of a team. The legs are removed
		/// starting from the last legs
		/// </summary>
		/// <param name="legsNumber">how many leg's are removed</param>
		/// <param name="teamId">id of the team</param>
		public void RemoveLegsFromTeam(int legsNumber, int teamId)
		{
			List<Leg> legs = GetLegsOfTeam(teamId);
			// Legs are taken from the end of the LEGNO-ordered list. Example: with 4 legs and
			// legsNumber 2, indices 3 and 2 are removed, which are the two highest-numbered legs.
			// legsNumber must not exceed the leg count, or the index drops below 0 and throws.
			int lastLeg = legs.Count;
			for(int i = 0;i < legsNumber; i++)
			{
				Leg leg = legs[lastLeg - 1 - i];
				// The person is looked up before the leg row is deleted, because the link is
				// needed to find it.
				Person pers = GetPersonOfLeg(leg.Id);

				DbLeg dbLeg = new DbLeg(this.dbConnectionString);
				if (dbLeg.LoadByPrimaryKey(leg.Id))
				{
					dbLeg.MarkAsDeleted();
					dbLeg.Save();
				}
				// tulee tana myös leg_personista poistettua
				if (pers != null)
				{
					this.RemovePerson(pers.Id);
				}
			}
		}

		/// <summary>
		/// Changes persons of legs
		/// </summary>
		/// <param name="leg1Id">leg 1</param>
		/// <param name="person1Id">person 1</param>
		/// <param name="leg2Id">leg 2</param>
		/// <param name="person2Id">person 2</param>
		public void ChangeLegPersons(int leg1Id, int person1Id, int leg2Id, int person2Id)
		{
			// Swaps the persons of two legs by rewriting each LEG_PERSON row's PERSON_ID. A leg
			// without a link row is left unchanged.
			DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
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

		/// <summary>
		/// Gets team having the given ID.
		/// </summary>
		/// <param name="teamId">Team ID</param>
		/// <returns>Team or null if not found</returns>
		public Team GetTeamByPrimaryKey(int teamId)
		{
			Team t = null;
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			if (dbTeam.LoadByPrimaryKey(teamId))
			{
				t = new Team(dbTeam);
			}
			return t;
		}

		/// <summary>
		/// Modifies team using primary key
		/// </summary>
		/// <param name="team">Team to modify</param>
		public void ModifyTeam(Team team)
		{
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			if (dbTeam.LoadByPrimaryKey(team.Id))
			{
				dbTeam.SetDataFrom(team);
				dbTeam.Save();
			}
		}

		/// <summary>
		/// Adds new team to DB.
		/// </summary>
		/// <param name="team">Team to add</param>
		public virtual bool AddNewTeam(Team team, int legAmount)
		{
			// Zero or negative legAmount adds nothing and returns false. The team is saved first
			// so its new ID can be copied back and used by the legs. A failure while creating legs
			// returns false but leaves the team, and any legs already made, in the database.
			if (legAmount < 1)
			{
				return false;
			}
			try
			{
				DbTeam dbTeam = new DbTeam(this.dbConnectionString);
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
				// Legs are numbered from 1 to legAmount, each with a new empty person of the
				// team's category for the current day.
				for (int i = 0;i < legAmount;i++)
				{
					Person p = new Person(ObriRio.DataAccessLayer.Database.CurrentCompetitionDay);

					p.CategoryId = team.CategoryId;
					AddNewPerson(p);

					// links
					DbLeg dbLeg = new DbLeg(this.dbConnectionString);
					dbLeg.AddNew();
					dbLeg.LEGNO = i + 1;
					dbLeg.TEAM_ID = team.Id;
					dbLeg.Save();
				
					DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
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
		/// Gets teams by using categoryId and club name.
		/// </summary>
		/// <param name="categoryId">Category Id(If 0 persons without category are not searched)</param>
		/// <param name="club">Club name. String.Empty if no club is searched</param>
		/// <returns>Teams' list</returns>
		public virtual List<Team> GetTeams(int categoryId, string club)
		{
			List<Team> teams = new List<Team>();
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			// With no category (0 or less) and an empty club, every team is loaded. Either filter
			// alone, or both together, restrict the query.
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
			bool loaded = false;
			if (loadAll)
			{
				loaded = dbTeam.LoadAll();
			}
			else
			{
				loaded = dbTeam.Query.Load();
			}
			if (loaded)
			{
				do
				{
					teams.Add(new Team(dbTeam));
				}while(dbTeam.MoveNext());
			}
			return teams;
		}

		public virtual Team FindTeam(int categoryId, string teamName, int teamNumber)
		{
			return FindTeam(categoryId, teamName, teamNumber, -1);
		}

		/// <summary>
		/// Matches category, team name and team number together, and excludes excludeTeamId when it
		/// is positive. A team is returned only on a single match, so no match and several matches
		/// both give null.
		/// </summary>
		public virtual Team FindTeam(int categoryId, string teamName, int teamNumber, int excludeTeamId)
		{
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			dbTeam.Where.CATEGORY_ID.Value = categoryId;
			dbTeam.Where.CLUBNAME.Value = teamName;
			dbTeam.Where.TEAMNO.Value = teamNumber;
			if (excludeTeamId > 0)
			{
				dbTeam.Where.ID.Value = excludeTeamId;
				dbTeam.Where.ID.Operator = WhereParameter.Operand.NotEqual;
			}
			if (dbTeam.Query.Load() && dbTeam.RowCount == 1)
			{
				return new Team(dbTeam);
			}
			return null;
		}

		/// <summary>
		/// Null unless exactly one team has the competition number; GetTeamsWithTeamCompNo returns
		/// all matching teams instead.
		/// </summary>
		public virtual Team GetTeamWithTeamCompNo(int teamCompNo)
		{
			Team t = null;
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			dbTeam.Where.COMPNO.Value = teamCompNo;
			if (dbTeam.Query.Load() && dbTeam.RowCount == 1)
			{
				t = new Team(dbTeam);
			}
			return t;
		}

		public virtual List<Team> GetTeamsWithTeamCompNo(int teamCompNo)
		{
			List<Team> teams = new List<Team>();
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			dbTeam.Where.COMPNO.Value = teamCompNo;
			if (dbTeam.Query.Load())
			{
				do
				{
					teams.Add(new Team(dbTeam));
				}while(dbTeam.MoveNext());
			}
			return teams;
		}

		public bool FindTeam(int compNo)
		{
			return FindTeam(compNo, -1);
		}

		/// <summary>
		/// True when any team other than a positive excludeTeamId already uses compNo.
		/// </summary>
		public bool FindTeam(int compNo, int excludeTeamId)
		{
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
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
		/// Unlike FindTeam, the excluded team is filtered out in code after loading, and every
		/// matching team is returned.
		/// </summary>
		public List<Team> GetTeams(string teamName, int categoryId, int excludeTeamId)
		{
			List<Team> teams = new List<Team>();
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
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
				}while(dbTeam.MoveNext());
			}
			return teams;
		}

		/// <summary>
		/// Follows LEG_PERSON to LEG to TEAM; null unless exactly one team is found.
		/// </summary>
		public Team GetTeamOfPerson(int personId)
		{
			List<Team> teams = GetTeamsBySql(
				String.Format("SELECT t.* FROM TEAM t, LEG l, LEG_PERSON lp WHERE lp.PERSON_ID = {0} and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID",
				personId));

			if (teams.Count == 1)
			{
				return teams[0];
			}
			return null;
		}

		public List<Leg> GetLegsBySql(string sql)
		{
			List<Leg> legs = new List<Leg>();
			DbLeg dbLeg = new DbLeg(this.dbConnectionString);
			if (dbLeg.CustomLoad(sql))
			{
				do
				{
					legs.Add(new Leg(dbLeg));
				}while(dbLeg.MoveNext());
			}
			return legs;
		}

		public List<Team> GetTeamsBySql(string sql)
		{
			List<Team> teams = new List<Team>();
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			if (dbTeam.CustomLoad(sql))
			{
				do
				{
					teams.Add(new Team(dbTeam));
				}while(dbTeam.MoveNext());
			}
			return teams;
		}

		public List<LegPerson> GetLegPersonsBySql(string sql)
		{
			List<LegPerson> legPersons = new List<LegPerson>();
			DbLegPerson dbLegPerson = new DbLegPerson(this.dbConnectionString);
			if (dbLegPerson.CustomLoad(sql))
			{
				do
				{
					legPersons.Add(new LegPerson(dbLegPerson));
				}while(dbLegPerson.MoveNext());
			}
			return legPersons;
		}

		/// <summary>
		/// Removes team from DB
		/// </summary>
		/// <param name="teamId">data in team instance will be removed</param>
		public void DeleteTeam(int teamId)
		{
			List<int> teamsToDelete = new List<int>();
			teamsToDelete.Add(teamId);
			DeleteTeams(teamsToDelete);
		}
		
		public void DeleteTeams(List<Team> teams)
		{
			// Deletes the teams one at a time through DeleteTeam, so each team's persons are
			// deleted in a separate call.
			foreach(Team t in teams)
			{
				DeleteTeam(t.Id);
			}
		}

		/// <summary>
		/// Removes all selected teams from DB
		/// </summary>
		/// <param name="teamIds">Teams where data will be deleted</param>
		public void DeleteTeams(List<int> teamIds)
		{
			// Person ids are gathered before each team row is deleted, because they are found
			// through the team's legs. All gathered persons are then deleted in one
			// DeletePersonsFromDb call.
			List<int> personIds = new List<int>();
			List<int> legIds = new List<int>();
			DbTeam dbTeam = new DbTeam(this.dbConnectionString);
			foreach(int teamId in teamIds)
			{
				personIds.AddRange(GetPersonIdsOfTeam(teamId));
				if (dbTeam.LoadByPrimaryKey(teamId))
				{
					dbTeam.MarkAsDeleted();
					dbTeam.Save();
				}
			}
			DeletePersonsFromDb(personIds);
		}

		/// <summary>
		/// Gets person-teams and team-persons relation hashes and list of teams
		/// </summary>
		/// <param name="teamsLegs"></param>
		/// <param name="personsTeam"></param>
		/// <param name="teams"></param>
		public void GetTeamPersonRelations(int categoryId,
			out Dictionary <int, List<int>> teamsLegs,
			out Dictionary <int, int> personsTeam,
			out Dictionary <int, int> personsLegNo,
			out List<Team> teams)
		{
			// Builds three maps from the teams of categoryId, or all teams when categoryId is 0 or
			// less: team id to its person ids in leg order, person id to team id, and person id to
			// leg number. Example: team 5 with legs 1 and 2 held by persons 100 and 101 gives
			// teamsLegs[5] = [100, 101], personsTeam {100: 5, 101: 5} and personsLegNo {100: 1,
			// 101: 2}.
			teamsLegs = new Dictionary<int, List<int>>();
			personsTeam = new Dictionary<int, int>();
			personsLegNo = new Dictionary<int, int>();
			teams = GetTeams(categoryId, "");
			List<Leg> legs = new List<Leg>();
			List<LegPerson> legpersons = new List<LegPerson>();
			// With a positive category, only that category's legs and links are fetched; otherwise
			// all of them, matching the teams loaded above.
			if (categoryId > 0)
			{
				legs = GetLegsOfTeams(teams);
				legpersons = GetLegPersonsOfLegs(legs);
			}
			else
			{
				legs = GetAllLegs();
				legpersons = GetAllLegsPersons();
			}
			Dictionary <int, int> legIdPersonId = new Dictionary<int, int>();
			foreach(LegPerson l in legpersons)
			{
				// Each leg may have only one link row here; a second row for the same leg makes
				// Add throw.
				legIdPersonId.Add(l.LegId, l.PersonId);
			}
			Dictionary <int, int> personIdTeamId = new Dictionary<int, int>();
			foreach(Leg l in legs)
			{
				// Every leg must have a link row or this lookup throws. A person linked to two
				// legs makes the Add calls throw on the duplicate key.
				personsLegNo.Add(legIdPersonId[l.Id], l.LegNo);
				personsTeam.Add(legIdPersonId[l.Id], l.TeamId);
				if (teamsLegs.ContainsKey(l.TeamId))
				{
					teamsLegs[l.TeamId].Add(legIdPersonId[l.Id]);
				}
				else
				{
					List<int> legPersonIds = new List<int>();
					legPersonIds.Add(legIdPersonId[l.Id]);
					teamsLegs.Add(l.TeamId, legPersonIds);
				}
			}
		}

		public virtual int GetTeamCount()
		{
			return GetCountBySql("SELECT COUNT(*) FROM TEAM");
		}

		/// <summary>
		/// Moves persons between legs. Each wrapper's LEG_PERSON row, found by its Id, gets the new
		/// person, and that person's current-day course is set to NewCourseId. The messages follow
		/// in the same transaction, and errors are reported as in DoRepairClientModify.
		/// </summary>
		public bool DoRepairClientModifyLegs(List<LegPersonWrapper> legs, List<WakeupMessage> messages, out bool databaseConnection)
		{
			bool success = true;
			databaseConnection = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();
				using (FbCommand cmdUpdateLeg =
						   new FbCommand("UPDATE LEG_PERSON SET PERSON_ID = @PERSON_ID" +
						   " WHERE ID = @ID", connection, transaction))
				{
					using (FbCommand cmdUpdatePersonDay =
							   new FbCommand("UPDATE PERSON_DAY SET COURSEID = @COURSEID" +
							   " WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID", connection, transaction))
					{
						foreach(LegPersonWrapper leg in legs)
						{
							cmdUpdateLeg.Parameters.Clear();
							cmdUpdateLeg.Parameters.Add("@ID", leg.Id);
							cmdUpdateLeg.Parameters.Add("@PERSON_ID", leg.PersonId);
							cmdUpdateLeg.ExecuteNonQuery();
							cmdUpdatePersonDay.Parameters.Clear();
							cmdUpdatePersonDay.Parameters.Add("@COURSEID", leg.NewCourseId);
							cmdUpdatePersonDay.Parameters.Add("@PERSON_ID", leg.PersonId);
							cmdUpdatePersonDay.Parameters.Add("@COMPETITION_ID", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
							cmdUpdatePersonDay.ExecuteNonQuery();
						}
					}
				}
				if(messages != null)
				{
					foreach (WakeupMessage item in messages)
					{ 
						addWakeupMessage(item.WakeupType, item.WakeupMessageString, connection, transaction);
					}
				}
				transaction.Commit();
			}
			catch (FbException ex)
			{
				RollBack(transaction);
				if (ex.Message.IndexOf("EX_CONCURRENCY") != -1)
				{
					success = false;
				}
				else if (FbConnectionError(ex.ErrorCode))
				{
					databaseConnection = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}

		/// <summary>
		/// Rewrites every team column from team in one UPDATE by id and queues the messages in the
		/// same transaction. Concurrency, connection and other errors are reported the same way as
		/// in DoRepairClientModify.
		/// </summary>
		public bool DoRepairClientModifyTeam(Team team, List<WakeupMessage> messages, out bool databaseConnection)
		{
			bool success = true;
			databaseConnection = true;
			FbConnection connection = null;
			FbTransaction transaction = null;
			try 
			{
				connection = new FbConnection(this.ConnectionString);
				connection.Open();
				transaction = connection.BeginTransaction();
				using (FbCommand cmdUpdateTeam =
						   new FbCommand("UPDATE TEAM SET COMPNO = @COMPNO," +
						   " TEAMNO = @TEAMNO, CLUBNAME = @CLUBNAME, COUNTRY = @COUNTRY," +
						   " CHECKINGSTATUS = @CHECKINGSTATUS, RESULTTIME = @RESULTTIME, CATEGORY_ID = @CATEGORY_ID, ROWVERSION = @ROWVERSION WHERE ID = @ID",
						   connection, transaction))
				{
					cmdUpdateTeam.Parameters.Clear();
					cmdUpdateTeam.Parameters.Add("@ID", team.Id);
					cmdUpdateTeam.Parameters.Add("@COMPNO", team.CompNo);
					cmdUpdateTeam.Parameters.Add("@TEAMNO", team.TeamNo);
					cmdUpdateTeam.Parameters.Add("@CLUBNAME", Utilities.FormatDatabaseString(team.ClubName));
					cmdUpdateTeam.Parameters.Add("@COUNTRY", Utilities.FormatDatabaseString(team.Country));
					cmdUpdateTeam.Parameters.Add("@CHECKINGSTATUS", team.CheckingStatus);
					cmdUpdateTeam.Parameters.Add("@RESULTTIME", team.ResultTime);
					cmdUpdateTeam.Parameters.Add("@CATEGORY_ID", team.CategoryId);
					cmdUpdateTeam.Parameters.Add("@ROWVERSION", team.RowVersion);
					cmdUpdateTeam.ExecuteNonQuery();
				}
				if(messages != null)
				{
					foreach (WakeupMessage item in messages)
					{ 
						addWakeupMessage(item.WakeupType, item.WakeupMessageString, connection, transaction);
					}
				}
				transaction.Commit();
			}
			catch (FbException ex)
			{
				RollBack(transaction);
				if (ex.Message.IndexOf("EX_CONCURRENCY") != -1)
				{
					success = false;
				}
				else if (FbConnectionError(ex.ErrorCode))
				{
					databaseConnection = false;
				}
				else
				{
					throw ex;
				}
			}
			catch(Exception ex)
			{
				RollBack(transaction);
				throw ex;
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
			return success;
		}
		#endregion
	}
}
