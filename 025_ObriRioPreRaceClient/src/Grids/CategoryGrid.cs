/*
 * Grid of the categories of the current day in their order. Each category has a row with the
 * Category in the name cell's Tag; a category with more than one subcategory is followed by one
 * row per subcategory with the SubCategory in the Tag. The rows show the course names, the number
 * of competitors (teams in a relay), the starting interval and the fees, and edits are saved to the
 * competition database at once. The Data* flags tell the other tabs that categories changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.PreRaceClient.Grids
{
    public class CategoryGrid : ObriRioGrid
    {
        /// <summary>
        /// Column indexes; they must match the order of the AddColumn calls in InitializeColumns.
        /// Row 0 is the header row that UpdateLanguage writes.
        /// </summary>
        private const int COLUMN_NAME = 0;
        private const int COLUMN_COURSES = 1;
        private const int COLUMN_COUNT = 2;
        private const int COLUMN_INTERVAL = 3;
        private const int COLUMN_FEE = 4;
        private const int COLUMN_LATE_FEE = 5;
        private const int COLUMN_LEGS = 6;

        /// <summary>
        /// Competition type as given by the category tab; 3 is a relay.
        /// </summary>
        private const int COMPETITION_TYPE_RELAY = 3;
        /// <summary>
        /// Starts at 1, so the leg column stays hidden until SetCompetitionType is given 3.
        /// </summary>
        private int competitionType = 1;

        /// <summary>
        /// Extra limits per category (AdditionalCategoryData) keyed by the category name in upper
        /// case; read when categories are created from imports. Null while no data is given.
        /// </summary>
        public static Hashtable additionalCategoryData;

        /// <summary>
        /// Set when categories were changed here; the competitors and teams tabs clear it after
        /// reloading their category lists.
        /// </summary>
        public bool DataModified { get; set; }
        /// <summary>
        /// Set when categories were changed here; the courses tab clears it.
        /// </summary>
        public bool DataModifiedForCourses { get; set; }
        /// <summary>
        /// Set when categories were changed here; the prints tab clears it.
        /// </summary>
        public bool dataModifiedForPrints;

        /// <summary>
        /// Anchoring to all four sides makes the grid grow and shrink with its parent.
        /// </summary>
        public CategoryGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        #region Columns and language

        protected override void InitializeColumns()
        {
            // The order of these calls fixes the column indexes that the COLUMN_ constants refer
            // to.
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            AddColumn(GetString("COLUMN_NUMBER.Text"), typeof(int));
            AddColumn(GetString("COLUMN_INTERVAL.Text"), typeof(ShortTimeSpan));
            AddColumn(GetString("COLUMN_FEE.Text"), typeof(double));
            AddColumn(GetString("COLUMN_LATE_FEE.Text"), typeof(double));
            AddColumn(GetString("COLUMN_RELAY_LEG_AMOUNT.Text"), typeof(int));
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
            // Only the name column gets a length limit, 50 characters, set on its text box editor.
            // The cast requires that cell's editor to be a SourceGrid TextBox.
            if (col == COLUMN_NAME)
            {
                ((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 50;
            }
        }

        protected override void UpdateLanguage()
        {
            // Only the header texts in row 0 are replaced; data rows are not reloaded when the
            // language changes.
            this[0, COLUMN_NAME].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_COURSES].Value = GetString("COLUMN_COURSE.Text");
            this[0, COLUMN_COUNT].Value = GetString("COLUMN_NUMBER.Text");
            this[0, COLUMN_INTERVAL].Value = GetString("COLUMN_INTERVAL.Text");
            this[0, COLUMN_FEE].Value = GetString("COLUMN_FEE.Text");
            this[0, COLUMN_LATE_FEE].Value = GetString("COLUMN_LATE_FEE.Text");
            this[0, COLUMN_LEGS].Value = GetString("COLUMN_RELAY_LEG_AMOUNT.Text");
        }

        /// <summary>
        /// The leg column is shown in a relay only.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            // After the base sizing, the name column is kept at least 100 wide, so short or empty
            // names still leave room to type.
            if (Columns[COLUMN_NAME].Width < 100)
                Columns[COLUMN_NAME].Width = 100;
            // A width of 0 hides the leg column. This runs after base.AutoSizeCells, so every
            // resize hides it again.
            if (competitionType != COMPETITION_TYPE_RELAY)
                Columns[COLUMN_LEGS].Width = 0;
        }

        public void SetCompetitionType(int competitionType)
        {
            // The type is stored before AutoSizeCells so that the leg column is shown or hidden at
            // once. Rows are not reloaded, so the count column keeps its old persons-or-teams
            // counts until UpdateCompetitorsOrTeamsColumn or LoadGrid runs.
            this.competitionType = competitionType;
            AutoSizeCells();
        }

        private bool IsRelay
        {
            get { return competitionType == COMPETITION_TYPE_RELAY; }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Rebuilds the rows from the categories of the current day in their order; with
        /// selectFirst the first row gets the focus.
        /// </summary>
        public void LoadGrid(bool selectFirst)
        {
            // Clearing first removes the rows of an earlier load. On any failure the grid is
            // cleared again and the exception is rethrown, so no half-filled grid is left.
            ClearGrid();
            try
            {
                Category[] categories = db.GetCategoriesOfCurrentDay();
                if (categories != null)
                {
                    // The sort runs on a copy by OrderNumber. List.Sort is not stable, so
                    // categories with equal order numbers may come out in any order.
                    List<Category> ordered = new List<Category>(categories);
                    ordered.Sort(delegate(Category a, Category b) { return a.OrderNumber.CompareTo(b.OrderNumber); });
                    foreach (Category cat in ordered)
                    {
                        AddCategoryRows(cat);
                    }
                }
                AutoSizeCells();
                if (selectFirst)
                    SelectFirst();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                ClearGrid();
                throw;
            }
        }

        private void AddCategoryRows(Category cat)
        {
            // The Tag holds the Category object itself. Later edits change this object in place
            // and pass it to ModifyCategory.
            int row = AddRow();
            this[row, COLUMN_NAME].Value = cat.Name;
            this[row, COLUMN_NAME].Tag = cat;
            this[row, COLUMN_INTERVAL].Value = Utilities.GetShortTimeFromTimeSpan(cat.StartingIntervalTime);
            this[row, COLUMN_FEE].Value = cat.FeeAmount;
            this[row, COLUMN_LATE_FEE].Value = cat.LateFeeAmount;
            this[row, COLUMN_LEGS].Value = cat.RelayLegAmount;
            // Both derived cells are computed from the Tag, so the Tag must be set before these
            // calls.
            SetCoursesValue(row);
            SetCountValue(row);
            // Courses and counts are derived values, so they cannot be edited on category rows.
            this[row, COLUMN_COURSES].Editor.EnableEdit = false;
            this[row, COLUMN_COUNT].Editor.EnableEdit = false;

            // A category with a single subcategory shows no subcategory row; the category row
            // stands for it. Example: subcategories A and B give three rows: the category, then A,
            // then B.
            if (cat.SubCategories.Count > 1)
            {
                foreach (SubCategory sub in cat.SubCategories.Values)
                {
                    int subRow = AddRow();
                    this[subRow, COLUMN_NAME].Value = sub.Name;
                    this[subRow, COLUMN_NAME].Tag = sub;
                    SetCoursesValue(subRow);
                    SetCountValue(subRow);
                    // On subcategory rows only the name stays editable. Interval, fees and legs
                    // belong to the category, and OnCellValueChanged ignores every other column on
                    // these rows.
                    for (int col = COLUMN_COURSES; col <= COLUMN_LEGS; col++)
                        this[subRow, col].Editor.EnableEdit = false;
                }
            }
        }

        /// <summary>
        /// Category row: the names of all courses of its subcategories; subcategory row: its own.
        /// </summary>
        private void SetCoursesValue(int row)
        {
            // Course names are collected in first-seen order without duplicates. Example:
            // subcategories with course ids [1,2] and [2,3] give the names of courses 1, 2 and 3.
            // Ids with no matching course are skipped.
            List<SubCategory> subs = new List<SubCategory>();
            object tag = this[row, COLUMN_NAME].Tag;
            if (tag is Category)
                subs.AddRange(((Category)tag).SubCategories.Values);
            else if (tag is SubCategory)
                subs.Add((SubCategory)tag);

            List<string> names = new List<string>();
            foreach (SubCategory sub in subs)
            {
                if (sub.CourseIdList == null)
                    continue;
                foreach (object id in sub.CourseIdList)
                {
                    Course course = db.GetCourseByPrimaryKey(Convert.ToInt32(id));
                    if (course != null && !names.Contains(course.Name))
                        names.Add(course.Name);
                }
            }
            // A row without courses gets an empty string, which HasCurrentCategoryCourse treats as
            // having no course.
            this[row, COLUMN_COURSES].Value = string.Join(", ", names.ToArray());
        }

        /// <summary>
        /// Category row: its competitors, or its teams in a relay; subcategory row: its competitors.
        /// </summary>
        private void SetCountValue(int row)
        {
            // Teams are counted only on category rows; a subcategory row counts persons even in a
            // relay. Each call queries the database, so refreshing a column costs at least one
            // query per row.
            object tag = this[row, COLUMN_NAME].Tag;
            int count = 0;
            if (tag is Category)
            {
                Category cat = (Category)tag;
                if (IsRelay)
                {
                    // In a relay the category row shows its number of teams, not persons.
                    count = db.GetTeams(cat.Id, "").Count;
                }
                else
                {
                    Person[] persons = db.GetPersonsOfCurrentDay(cat.Id, "");
                    // A null result from the database counts as zero.
                    count = persons == null ? 0 : persons.Length;
                }
            }
            else if (tag is SubCategory)
            {
                Person[] persons = GetPersonsOfSubcategory((SubCategory)tag);
                count = persons == null ? 0 : persons.Length;
            }
            this[row, COLUMN_COUNT].Value = count;
        }

        public void UpdateCoursesColumn()
        {
            // Row 0 is the header, so the loop starts at 1.
            for (int row = 1; row < Rows.Count; row++)
                SetCoursesValue(row);
        }

        public void UpdateCompetitorsOrTeamsColumn()
        {
            for (int row = 1; row < Rows.Count; row++)
                SetCountValue(row);
        }

        public void UpdateCoursesAndCompetitorsOrTeamsColumns()
        {
            UpdateCoursesColumn();
            UpdateCompetitorsOrTeamsColumn();
        }

        #endregion

        #region Current row

        private int CurrentRow
        {
            // Callers treat any value below 1 as no data row selected, which covers the header
            // row.
            get { return Selection.ActivePosition.Row; }
        }

        /// <summary>
        /// The category of the row, or of the category row above a subcategory row.
        /// </summary>
        private Category GetCategoryOfRow(int row)
        {
            // Walks up to the nearest category row. Rows are laid out with each category first and
            // its subcategories below it, so this finds the owning category. The loop never
            // reaches row 0, and it returns null for the header or when no row is active.
            for (int r = row; r > 0; r--)
            {
                if (this[r, COLUMN_NAME].Tag is Category)
                    return (Category)this[r, COLUMN_NAME].Tag;
            }
            return null;
        }

        public bool IsCurrentRowCategoryRow()
        {
            int row = CurrentRow;
            return row > 0 && this[row, COLUMN_NAME].Tag is Category;
        }

        public bool MultipleSelected()
        {
            return Selection.GetSelectionRegion().GetRowsIndex().Length > 1;
        }

        /// <summary>
        /// Name of the current row's category or subcategory; false when no row is selected.
        /// </summary>
        public bool GetCurrentCategoryName(ref string categoryName)
        {
            int row = CurrentRow;
            if (row < 1)
                return false;
            // A null cell value gives an empty name. On a subcategory row this is the
            // subcategory's own name.
            categoryName = this[row, COLUMN_NAME].Value == null ? "" : this[row, COLUMN_NAME].Value.ToString();
            return true;
        }

        public void GetMainCategoryName(ref string categoryName)
        {
            // When no category is found, categoryName is left unchanged, so the caller's initial
            // value is the result.
            Category cat = GetCategoryOfRow(CurrentRow);
            if (cat != null)
                categoryName = cat.Name;
        }

        public bool HasCurrentCategoryCourse()
        {
            int row = CurrentRow;
            if (row < 1)
                return false;
            // Reads the displayed courses text, not the database. On a category row, one
            // subcategory with a course is enough to return true.
            object value = this[row, COLUMN_COURSES].Value;
            return value != null && value.ToString() != "";
        }

        /// <summary>
        /// Persons of the current category, or null when it has none.
        /// </summary>
        public Person[] HasCurrentCategoryCompetitors()
        {
            // On a subcategory row this still returns all persons of the whole category, because
            // GetCategoryOfRow walks up to the category row.
            Category cat = GetCategoryOfRow(CurrentRow);
            if (cat == null)
                return null;
            Person[] persons = db.GetPersonsOfCurrentDay(cat.Id, "");
            return persons == null || persons.Length == 0 ? null : persons;
        }

        public List<Team> HasCurrentCategoryTeams()
        {
            Category cat = GetCategoryOfRow(CurrentRow);
            // Returns an empty list rather than null when there is no category, unlike the person
            // methods.
            if (cat == null)
                return new List<Team>();
            return db.GetTeams(cat.Id, "");
        }

        /// <summary>
        /// Persons of the current subcategory, or null when it has none.
        /// </summary>
        public Person[] HasCurrentSubcategoryCompetitors()
        {
            int row = CurrentRow;
            // Only a subcategory row qualifies; a category row returns null even when it has
            // persons.
            if (row < 1 || !(this[row, COLUMN_NAME].Tag is SubCategory))
                return null;
            Person[] persons = GetPersonsOfSubcategory((SubCategory)this[row, COLUMN_NAME].Tag);
            return persons == null || persons.Length == 0 ? null : persons;
        }

        private Person[] GetPersonsOfSubcategory(SubCategory sub)
        {
            // Fetches all persons of the parent category for the current day and keeps those whose
            // SubCategoryId matches. A null from the database stays null.
            Person[] persons = db.GetPersonsOfCurrentDay(sub.CategoryId, "");
            if (persons == null)
                return null;
            return Array.FindAll(persons, p => p.SubCategoryId == sub.Id);
        }

        #endregion

        #region Adding, removing and ordering

        public bool HasUnNamedCategories()
        {
            // Only category rows count, so an unnamed subcategory does not block AddCategory. A
            // name of only whitespace counts as unnamed.
            for (int row = 1; row < Rows.Count; row++)
            {
                if (this[row, COLUMN_NAME].Tag is Category &&
                    (this[row, COLUMN_NAME].Value == null || this[row, COLUMN_NAME].Value.ToString().Trim() == ""))
                    return true;
            }
            return false;
        }

        public bool RemoveUnnamedCategories()
        {
            try
            {
                // Rows are only read in the loop; categories are removed from the database, and
                // LoadGrid rebuilds the grid once afterwards.
                for (int row = Rows.Count - 1; row > 0; row--)
                {
                    if (this[row, COLUMN_NAME].Tag is Category &&
                        (this[row, COLUMN_NAME].Value == null || this[row, COLUMN_NAME].Value.ToString().Trim() == ""))
                    {
                        RemoveCategory((Category)this[row, COLUMN_NAME].Tag);
                    }
                }
                LoadGrid(false);
                return true;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and false is returned. Categories removed before
                // the failure stay removed, and the grid is not reloaded.
                Log("RemoveUnnamedCategories", ex);
                return false;
            }
        }

        /// <summary>
        /// Adds a category without a name, with one subcategory, after the last one. Nothing is
        /// added while a category without a name exists.
        /// </summary>
        public void AddCategory()
        {
            if (HasUnNamedCategories())
                return;

            // The new order number is one above the highest on the day, read from the database.
            // Example: order numbers 1, 2 and 5 give 6; a day with no categories gives 1.
            int orderNumber = 0;
            Category[] categories = db.GetCategoriesOfCurrentDay();
            if (categories != null)
            {
                foreach (Category c in categories)
                    orderNumber = Math.Max(orderNumber, c.OrderNumber);
            }

            Category cat = new Category(Database.CurrentCompetitionDay);
            cat.Name = "";
            cat.OrderNumber = orderNumber + 1;
            // sub.CategoryId is taken from cat.Id after AddCategory, so the category must be
            // stored first.
            db.AddCategory(cat);

            SubCategory sub = new SubCategory();
            sub.Name = "";
            sub.CategoryId = cat.Id;
            sub.OrderNumber = 1;
            db.AddSubCategory(cat, sub);

            SetDataModified();
            // Rows are appended without a reload. With its single subcategory the new category
            // adds only its category row, and it goes at the end, matching its highest order
            // number.
            AddCategoryRows(cat);
            Focus(Rows.Count - 1, COLUMN_NAME);
        }

        /// <summary>
        /// Adds a subcategory to the current category; the category is then shown with its
        /// subcategory rows.
        /// </summary>
        public void AddSubcategory()
        {
            // Also works from a subcategory row; the new subcategory goes to that row's category.
            Category cat = GetCategoryOfRow(CurrentRow);
            if (cat == null)
                return;

            SubCategory sub = new SubCategory();
            sub.Name = "";
            sub.CategoryId = cat.Id;
            // Example: a category with one subcategory gets a second one with order number 2. The
            // category now has more than one subcategory, so both subcategory rows appear.
            sub.OrderNumber = cat.SubCategories.Count + 1;
            db.AddSubCategory(cat, sub);

            SetDataModified();
            // A full reload is needed because subcategory rows must be inserted below the category
            // row, not appended.
            LoadGrid(false);
            SelectCategoryRow(cat.Id);
        }

        /// <summary>
        /// Removes the current category with the given persons and teams, or the current
        /// subcategory with the given persons.
        /// </summary>
        public void Remove(Person[] persons, List<Team> teams)
        {
            int row = CurrentRow;
            if (row < 1)
                return;

            object tag = this[row, COLUMN_NAME].Tag;
            if (tag is Category)
            {
                Category cat = (Category)tag;
                if (teams != null && teams.Count > 0)
                    db.DeleteTeams(teams);
                // When persons is not null, every person of the category is removed from the
                // database, not only the ones in the array passed in.
                if (persons != null)
                    db.RemoveAllPersonsOfCategory(cat.Id);
                RemoveCategory(cat);
            }
            else if (tag is SubCategory)
            {
                SubCategory sub = (SubCategory)tag;
                // For a subcategory, only the persons passed in are removed, by their ids.
                if (persons != null)
                {
                    List<int> ids = new List<int>();
                    foreach (Person p in persons)
                        ids.Add(p.Id);
                    db.RemovePersons(ids);
                }
                Category cat = GetCategoryOfRow(row);
                db.RemoveSubCategory(cat, sub.Id);
            }
            SetDataModified();
            LoadGrid(false);
            // Focus returns to the same row index, or to the last row if the grid got shorter. If
            // only the header is left, nothing is focused.
            if (Rows.Count > 1)
                Focus(Math.Min(row, Rows.Count - 1), COLUMN_NAME);
        }

        private void RemoveCategory(Category cat)
        {
            // The loop runs over a copy, so removals that change cat.SubCategories do not break
            // the enumeration. The category itself is removed last.
            foreach (SubCategory sub in new List<SubCategory>(cat.SubCategories.Values))
                db.RemoveSubCategory(cat, sub.Id);
            db.RemoveCategoryByPrimaryKey(cat.Id);
        }

        public void CurrentCategoryUp()
        {
            MoveCurrentCategory(-1);
        }

        public void CurrentCategoryDown()
        {
            MoveCurrentCategory(1);
        }

        /// <summary>
        /// Swaps the order number of the current category with its neighbour in the given
        /// direction and keeps it selected.
        /// </summary>
        private void MoveCurrentCategory(int direction)
        {
            // From a subcategory row, its owning category is the one moved.
            Category cat = GetCategoryOfRow(CurrentRow);
            if (cat == null)
                return;

            // The order of category rows in the grid is used; after LoadGrid it matches the
            // OrderNumber order.
            List<Category> ordered = new List<Category>();
            for (int row = 1; row < Rows.Count; row++)
            {
                if (this[row, COLUMN_NAME].Tag is Category)
                    ordered.Add((Category)this[row, COLUMN_NAME].Tag);
            }
            int index = ordered.FindIndex(c => c.Id == cat.Id);
            int other = index + direction;
            // Nothing happens when moving the top category up or the bottom one down.
            if (index < 0 || other < 0 || other >= ordered.Count)
                return;

            // Order numbers are written again from the grid order, so equal numbers get apart.
            for (int i = 0; i < ordered.Count; i++)
                ordered[i].OrderNumber = i + 1;
            // Example: three categories get 1, 2 and 3. Moving index 1 down gives it 3 and gives
            // index 2 the number 2.
            ordered[index].OrderNumber = other + 1;
            ordered[other].OrderNumber = index + 1;
            // All categories are saved, because the renumbering may have changed any of them.
            db.ModifyCategories(ordered.ToArray());

            SetDataModified();
            LoadGrid(false);
            // The reload loses the selection, so the moved category's row is found again by its
            // id.
            SelectCategoryRow(cat.Id);
        }

        private void SelectCategoryRow(int categoryId)
        {
            for (int row = 1; row < Rows.Count; row++)
            {
                Category c = this[row, COLUMN_NAME].Tag as Category;
                if (c != null && c.Id == categoryId)
                {
                    Focus(row, COLUMN_NAME);
                    return;
                }
            }
        }

        /// <summary>
        /// Each change here raises all three flags together; each consumer clears only its own.
        /// </summary>
        private void SetDataModified()
        {
            DataModified = true;
            DataModifiedForCourses = true;
            dataModifiedForPrints = true;
        }

        #endregion

        #region Copying and importing

        /// <summary>
        /// Copies the selected categories with their subcategories to each given day. The
        /// subcategories get the courses of the same names on that day. A category whose name is
        /// used on a day already is not copied to that day.
        /// </summary>
        public bool CopySelectedToOtherDays(int[] competitionIds)
        {
            if (competitionIds == null || competitionIds.Length < 1)
                return false;

            // Every selected row, whether category or subcategory, contributes its category once.
            // Repeats from several rows of one category are dropped by Id.
            List<Category> selected = new List<Category>();
            foreach (int row in Selection.GetSelectionRegion().GetRowsIndex())
            {
                Category cat = GetCategoryOfRow(row);
                if (cat != null && !selected.Exists(c => c.Id == cat.Id))
                    selected.Add(cat);
            }
            if (selected.Count < 1)
                return false;

            foreach (int day in competitionIds)
            {
                // The target day's categories and courses are read through a Day built from the
                // given id.
                Day competitionDay = Day.CreateDay(day, day, null);
                Category[] dayCategories = db.GetCategoriesOfDay(competitionDay);
                Course[] dayCourses = db.GetCoursesOfDay(competitionDay);

                List<string> categoryNames = new List<string>();
                if (dayCategories != null)
                {
                    // Names are compared in lower case, so a category that differs only in case
                    // counts as already present.
                    foreach (Category c in dayCategories)
                        categoryNames.Add(c.Name.ToLower());
                }
                Dictionary<string, int> courseIds = new Dictionary<string, int>();
                if (dayCourses != null)
                {
                    // Course names must match exactly, case included. If two courses share a name,
                    // the last one read wins.
                    foreach (Course c in dayCourses)
                        courseIds[c.Name] = c.Id;
                }

                foreach (Category src in selected)
                {
                    if (categoryNames.Contains(src.Name.ToLower()))
                        continue;

                    Category newCat = new Category(src);
                    newCat.CompetitionId = day;
                    db.AddCategory(newCat);

                    foreach (SubCategory srcSub in src.SubCategories.Values)
                    {
                        SubCategory newSub = new SubCategory(srcSub);
                        newSub.CategoryId = newCat.Id;
                        if (srcSub.CourseIdList != null)
                        {
                            // Each source course id is resolved to its course, and the target
                            // day's course with the same name is added. A course with no namesake
                            // on that day is dropped from the copy.
                            foreach (object id in srcSub.CourseIdList)
                            {
                                Course course = db.GetCourseByPrimaryKey(Convert.ToInt32(id));
                                if (course != null && courseIds.ContainsKey(course.Name))
                                    newSub.CourseIdList.Add(courseIds[course.Name]);
                            }
                        }
                        db.AddSubCategory(newCat, newSub);
                    }
                }
            }
            // Returns true once any category is selected, even if every copy was skipped on every
            // day.
            return true;
        }

        /// <summary>
        /// Adds the categories of another (one-day) competition database to the current day,
        /// after removing the current ones when removeOldCategories is set. Categories whose name
        /// exists already are left out; the subcategories come without courses.
        /// </summary>
        public void LoadCategoriesFromOtherDatabase(CompetitionDatabase database, bool removeOldCategories)
        {
            // The current day's categories and their subcategories are removed through
            // RemoveCategory before the import.
            if (removeOldCategories)
            {
                Category[] old = db.GetCategoriesOfCurrentDay();
                if (old != null)
                {
                    foreach (Category cat in old)
                        RemoveCategory(cat);
                }
            }

            // Every category of the other database is read, whatever its day.
            Category[] categories = database.GetAllCategories();
            if (categories != null)
            {
                int orderNumber = 0;
                // Read after the optional removal, so with removeOldCategories set, order numbers
                // start again at 1 and no name blocks an import.
                Category[] current = db.GetCategoriesOfCurrentDay();
                List<string> names = new List<string>();
                if (current != null)
                {
                    foreach (Category c in current)
                    {
                        names.Add(c.Name.ToLower());
                        orderNumber = Math.Max(orderNumber, c.OrderNumber);
                    }
                }

                foreach (Category src in categories)
                {
                    // Compared in lower case. Each added name joins the list, so a name repeated
                    // in the source is added only once.
                    if (names.Contains(src.Name.ToLower()))
                        continue;

                    Category newCat = new Category(src);
                    newCat.CompetitionId = Database.CurrentCompetitionDay.CompetitionDay;
                    // Example: with a current highest order number of 4, three new categories get
                    // 5, 6 and 7, in the order the source returns them.
                    newCat.OrderNumber = ++orderNumber;
                    db.AddCategory(newCat);
                    foreach (SubCategory srcSub in src.SubCategories.Values)
                    {
                        SubCategory newSub = new SubCategory(srcSub);
                        newSub.CategoryId = newCat.Id;
                        db.AddSubCategory(newCat, newSub);
                    }
                    names.Add(src.Name.ToLower());
                }
            }

            SetDataModified();
            // The reload selects the first row.
            LoadGrid(true);
        }

        #endregion

        #region Editing

        /// <summary>
        /// Saves the edited value of a category or subcategory row. A category name used by
        /// another category of the day is rejected.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            // The finally block resets the wait cursor on every path, including the early returns.
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                object tag = this[row, COLUMN_NAME].Tag;
                object value = this[row, col].Value;

                // A subcategory edit is saved by modifying its parent category, found by walking
                // up the rows. Only the name column is accepted there.
                if (tag is SubCategory)
                {
                    if (col != COLUMN_NAME)
                        return false;
                    SubCategory sub = (SubCategory)tag;
                    // Unlike a category name, a subcategory name is stored without trimming.
                    sub.Name = value == null ? "" : value.ToString();
                    db.ModifyCategory(GetCategoryOfRow(row));
                    SetDataModified();
                    return true;
                }

                Category cat = tag as Category;
                if (cat == null)
                    return false;

                switch (col)
                {
                    case COLUMN_NAME:
                    {
                        // Category names are trimmed. An empty name is allowed and never clashes,
                        // which keeps a new category unnamed. A name held by another category is
                        // rejected, but a category entering its own name again passes.
                        string name = value == null ? "" : value.ToString().Trim();
                        Category existing = db.GetCategoryByNameOfCurrentDay(name);
                        if (name != "" && existing != null && existing.Id != cat.Id)
                            return false;
                        cat.Name = name;
                        break;
                    }
                    case COLUMN_INTERVAL:
                    {
                        // An empty or blank interval becomes zero. Text that
                        // GetTimeFromShortString cannot parse is rejected, and the category keeps
                        // its old interval.
                        TimeSpan interval = TimeSpan.Zero;
                        if (value != null && !String.IsNullOrWhiteSpace(value.ToString()) &&
                            !Utilities.GetTimeFromShortString(value.ToString(), false, out interval))
                            return false;
                        cat.StartingIntervalTime = interval;
                        break;
                    }
                    case COLUMN_FEE:
                        cat.FeeAmount = Convert.ToDouble(value);
                        break;
                    case COLUMN_LATE_FEE:
                        cat.LateFeeAmount = Convert.ToDouble(value);
                        break;
                    case COLUMN_LEGS:
                        // A cleared leg cell stores 0, and a value that cannot be converted throws
                        // into the catch below.
                        cat.RelayLegAmount = Convert.ToInt32(value);
                        break;
                    default:
                        // Other columns, such as courses and count, are never saved.
                        return false;
                }

                // Each accepted change saves the whole category and raises all modified flags.
                db.ModifyCategory(cat);
                SetDataModified();
                return true;
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and false is returned.
                parentControl.Cursor = Cursors.Default;
                Log("OnCellValueChanged", ex);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
