/*
 * Builds the finals setup grid: the organiser adds one or more rows per category of the current
 * database, each naming a final, a start-order method, a group size and an extra setting. doCheck
 * must be called first; it validates the rows against the finals database at the given path and
 * returns an empty string when they pass. Execute then takes each run of adjacent rows with the
 * same category to ExecuteRows. ExecuteRows reads that category's competitors from the grid's own
 * database and splits them over the rows. HandleSingleRow orders each row's share with the chosen
 * method and writes it into the matching category of the finals database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager.Individual;
using ObriRio.SettingsHandler;
using ObriRio.CalculationManager;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Grid of final heats in which rows of one category always sit next to each other, so
    /// validation and execution can treat each adjacent run of rows as one category.
    /// </summary>
    public class FinalCategoryCreationGrid : ObriRioGrid
    {
        /// <summary>
        /// Same index as COLUMN_CATEGORY; code that reads the category text or its Category Tag
        /// uses this name, and code that sets up the row uses the other.
        /// </summary>
        private const int DATA_COLUMN_CATEGORY = 0;

        /// <summary>
        /// Column indexes must match the order of the AddColumn calls in InitializeColumns.
        /// </summary>
        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_NAME = 1;
        private const int COLUMN_METHOD = 2;
        private const int COLUMN_SIZE = 3;
        private const int COLUMN_ADDITIONAL = 4;
        /// <summary>
        /// When set, HandleSingleRow stops adding competitors once the finals database holds 30 or
        /// more persons for the current day.
        /// </summary>
        private Boolean demoVersion;

        public FinalCategoryCreationGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, Boolean demoVersion)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            // Rows must keep their insertion order: Execute and doCheck find a category's rows by
            // walking adjacent rows, and sorting could split them.
            this.AllowSort = false;
            this.demoVersion = demoVersion;
        }

        /// <summary>
        /// Adds the five columns in the order the COLUMN_* constants expect: the category name, the
        /// final's name text, the start-method combo, the group size and the extra setting, the
        /// last two as integers.
        /// </summary>
        protected override void InitializeColumns()
        {
            this.AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_FINAL.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_METHOD.Text"), typeof(ComboExclusive));
            this.AddColumn(GetString("COLUMN_SIZE.Text"), typeof(int));
            this.AddColumn(GetString("COLUMN_SETTING.Text"), typeof(int));

            this.SetTooltipTexts();
        }

        /// <summary>
        /// Sets a hover text on each column header, using the header text itself for the category
        /// column and a separate tooltip key for the others.
        /// </summary>
        private void SetTooltipTexts()
        {
            this.SetColumnToolTip(COLUMN_CATEGORY, GetString("COLUMN_CATEGORY.Text"));
            this.SetColumnToolTip(COLUMN_NAME, GetString("TOOLTIP_COLUMN_FINAL.Text"));
            this.SetColumnToolTip(COLUMN_METHOD, GetString("TOOLTIP_COLUMN_METHOD.Text"));
            this.SetColumnToolTip(COLUMN_SIZE, GetString("TOOLTIP_COLUMN_SIZE.Text"));
            this.SetColumnToolTip(COLUMN_ADDITIONAL, GetString("TOOLTIP_COLUMN_SETTING.Text"));
        }

        /// <summary>
        /// Rewrites the captions of header row 0 after a language change, using the same keys that
        /// SetTooltipTexts uses.
        /// </summary>
        private void UpdateColumns()
        {
            this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_NAME].Value = GetString("TOOLTIP_COLUMN_FINAL.Text");
            this[0, COLUMN_METHOD].Value = GetString("TOOLTIP_COLUMN_METHOD.Text");
            this[0, COLUMN_SIZE].Value = GetString("TOOLTIP_COLUMN_SIZE.Text");
            this[0, COLUMN_ADDITIONAL].Value = GetString("TOOLTIP_COLUMN_SETTING.Text");
        }

        /// <summary>
        /// Limits the final's name to 10 characters while typing; this relies on the cell in
        /// COLUMN_NAME having a TextBox editor, because the cast would throw otherwise.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NAME:
                    {
                        ((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 10;

                        break;
                    }
            }
        }

        /// <summary>
        /// Supplies the start methods for the combo in COLUMN_METHOD as localized text; every other
        /// column gets null.
        /// </summary>
        protected override object[] GetComboValues(int row, int col)
        {
            switch (col)
            {
                case COLUMN_METHOD:
                    {
                        // The cell stores the chosen localized text itself, and HandleSingleRow
                        // compares it with these same GetString results. Any value that is not
                        // random, reversed or pursuit is run as a wave.
                        object[] availableOptions = new string[] 
                        { 
                            GetString("METHOD_RANDOM.Text"),
                            GetString("METHOD_REVERSED.Text"),
                            GetString("METHOD_PURSUIT.Text"),
                            GetString("METHOD_WAVE.Text") 
                        };

                        return availableOptions;
                    }
            }

            return null;
        }

        /// <summary>
        /// Captions first, then tooltips, then a resize, so the widths fit the new language's
        /// texts.
        /// </summary>
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            AutoSizeCells();
        }

        /// <summary>
        /// Only the grid row is removed; nothing is written to a database until Execute runs.
        /// </summary>
        public void DeleteRow()
        {
            this.RemoveCurrentRow();
        }

        /// <summary>
        /// Adds a row for the category, placing it directly after the last existing row of the same
        /// category, or at the end if none exists, so the rows of each category stay adjacent.
        /// </summary>
        public void AddFinalCategory(Category cat)
        {
            // RowsCount includes header row 0, so by default the new row goes after the last data
            // row.
            int newRow = RowsCount;
            Boolean bFound = false;
            // Example: data rows A, A, B and adding A: rows 1 and 2 match and set bFound, row 3
            // does not match while bFound is set, so newRow becomes 3 and the new A lands before
            // B. Adding C finds no match, so it is appended at RowsCount.
            for (int i = 1; i < Rows.Count; i++)
            {
                if (((Category)this[i, COLUMN_CATEGORY].Tag).Id == cat.Id)
                {
                    bFound = true;
                    continue;
                }

                if (bFound)
                {
                    newRow = i;
                    break;
                }
            }

            // The row indexes read above are still valid here because nothing has been inserted
            // yet.
            InsertRow(newRow);



            this[newRow, COLUMN_CATEGORY].Value = cat.Name;
            // The Category object in the Tag is what Execute uses to group rows and what
            // ExecuteRows and HandleSingleRow use to query competitors; the shown Value is only
            // the display name.
            this[newRow, COLUMN_CATEGORY].Tag = cat;
            // The category of a row is fixed once it is added; to change it, delete the row and
            // add a new one.
            this[newRow, COLUMN_CATEGORY].Editor.EnableEdit = false;
            // New rows default to a random draw, and a size of 0 makes the row a standard
            // (ungrouped) final.
            this[newRow, COLUMN_METHOD].Value = GetString("METHOD_RANDOM.Text");
            this[newRow, COLUMN_SIZE].Value = 0;

            AutoSizeCells();
        }

        /// <summary>
        /// Validates the grid against the finals database at filePath and returns an empty string
        /// if Execute may proceed. Otherwise it returns the first problem found as a message, often
        /// with the grid row index (data rows start at 1). It may ask the user to confirm
        /// overwriting, and it turns any exception into an "Error: " message.
        /// </summary>
        public string doCheck(string filePath)
        {
            try
            {
                // A RowsCount below 2 means only the header row exists.
                if (RowsCount < 2)
                {
                    return GetString("FILL_CATEGORIES_FIRST.Text");
                }

                // The finals must go into a different database from the one being read; paths are
                // compared trimmed and case-insensitively.
                if (db.dbNameOrIp.ToLower().Trim() == filePath.ToLower().Trim())
                {
                    return GetString("WRONG_FINALDB.Text");
                }

                // first, check that grouped rows come before standard rows within each category
                Boolean standardRacePreceeds = false;
                string currentCategoryName = "";
                // Within each run of one category, rows with a size above 0 must come before rows
                // with a size of 0 or less. Example: sizes 8, 8, 0 pass; sizes 0, 8 fail at the
                // second row. ExecuteRows depends on this order when it takes the leading rows as
                // the grouped ones.
                for (int i = 1; i < Rows.Count; i++)
                {
                    // An empty category or size cell stops the check here, before the casts below
                    // could throw.
                    if (this[i, DATA_COLUMN_CATEGORY].Value == null || this[i, COLUMN_SIZE].Value == null)
                    {
                        return "Error";
                    }

                    string categoryName = this[i, DATA_COLUMN_CATEGORY].Value.ToString();

                    // The flag resets whenever the category text changes, so each category is
                    // checked on its own.
                    if (categoryName != currentCategoryName)
                    {
                        currentCategoryName = categoryName;
                        standardRacePreceeds = false;
                    }

                    if ((int)this[i, COLUMN_SIZE].Value > 0)
                    {
                        if (standardRacePreceeds)
                            // not allowed to grouped competitors after standard competitors
                        {
                            return GetString("WRONG_SIZE_IN_ROW.Text") + " " + i;
                        }
                    }
                    else
                    {
                        standardRacePreceeds = true;
                    }
                }

                // Each row's key is the category text plus the final's name, lowercased, and it
                // must not repeat. Example: two rows "H21" with name "A" both give "h21a" and are
                // rejected.
                List<string> finalNames = new List<string>();
                for (int i = 1; i < Rows.Count; i++)
                {
                    // check that all names (category + stage code) are unique
                    string nameToCheck = this[i, DATA_COLUMN_CATEGORY].Value.ToString();
                    if (this[i, COLUMN_NAME].Value != null && this[i, COLUMN_NAME].Value.ToString().Length > 0)
                        nameToCheck += this[i, COLUMN_NAME].Value.ToString();
                    if (finalNames.Contains(nameToCheck.ToLower()))
                    {
                        return GetString("ENTER_UNIQUE_NAMES.Text");
                    }
                    else
                    {
                        finalNames.Add(nameToCheck.ToLower());
                    }
                }

                // Opening the finals database and reading it both count as "cannot open" if they
                // throw.
                Person[] persons = null;
                CompetitionDatabase tempDb = null;
                try
                {
                    tempDb = new CompetitionDatabase(filePath);
                    persons = tempDb.GetAllPersonsOfCurrentDay();
                }
                catch
                {
                    return GetString("CANNOT_OPEN_FINALDB.Text");
                }

                // A non-null result means the finals database already holds competitors for the
                // current day. HandleSingleRow clears each target category before writing, so the
                // user confirms this first.
                if (persons != null)
                {
                    if (ObriRio.UtilityClasses.Utilities.MessageBox(GetString("COMPETITORS_WILL_BE_REMOVED.Text"),
                                                                  MessageBoxButtons.YesNo,
                                                                  MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return GetString("EXECUTION_CANCELLED.Text");
                    }
                }

                // Checks each row against the finals database: the target category must exist,
                // must have one subcategory, and must have a method with valid settings and a size
                // the source subcategories can share evenly.
                for (int i = 1; i < Rows.Count; i++)
                {
                    string categoryName = this[i, DATA_COLUMN_CATEGORY].Value.ToString().Trim();
                    if (this[i, COLUMN_NAME].Value != null)
                    {
                        categoryName += this[i, COLUMN_NAME].Value.ToString().Trim();
                    }

                    string categoryNameWithBlanks = this[i, DATA_COLUMN_CATEGORY].Value.ToString().Trim();
                    if (this[i, COLUMN_NAME].Value != null)
                    {
                        categoryNameWithBlanks += " " + this[i, COLUMN_NAME].Value.ToString().Trim();
                    }

                    // The target category may be named with or without a space between the
                    // category and the final's name, and either form passes; HandleSingleRow tries
                    // the same two names, spaced first.
                    Category tempCategory = tempDb.GetCategoryByNameOfCurrentDay(categoryName);
                    Category tempCategory2 = tempDb.GetCategoryByNameOfCurrentDay(categoryNameWithBlanks);
                    if (tempCategory == null && tempCategory2 == null)
                    {
                        return GetString("CATEGORY_MISSING.Text") + " " + categoryName;
                    }
                    // The target must have at most one subcategory, because HandleSingleRow takes
                    // start time, start number and courses from the target's first subcategory
                    // only.
                    if ((tempCategory != null && tempCategory.SubCategories.Count > 1) ||
                        (tempCategory2 != null && tempCategory2.SubCategories.Count > 1))
                    {
                        return GetString("CANNOT_HAVE_SUBCATEGORIES.Text") + " (" + categoryName + ")";
                    }

                    string method = this[i, COLUMN_METHOD].Value.ToString().Trim();
                    if (method == null || method == "")
                    {
                        return "Invalid method";
                    }

                    // A wave needs at least 2 competitors per wave in the extra setting;
                    // HandleSingleRow checks this again before calling Wave.
                    if (method == GetString("METHOD_WAVE.Text"))
                    {
                        if (this[i, COLUMN_ADDITIONAL].Value == null)
                        {
                            return GetString("INVALID_WAVE_SIZE.Text") + " " + i;
                        }
                        if ((int)this[i, COLUMN_ADDITIONAL].Value < 2)
                        {
                            return GetString("INVALID_WAVE_SIZE.Text") + " " + i;
                        }
                    }
                    else if (method == GetString("METHOD_PURSUIT.Text"))
                    {
                        // For pursuit the extra setting is passed to Pursuit as an integer and
                        // must be 0 or more.
                        if (this[i, COLUMN_ADDITIONAL].Value == null)
                        {
                            return GetString("INVALID_PURSUIT_SIZE.Text") + " " + i;
                        }
                        if ((int)this[i, COLUMN_ADDITIONAL].Value < 0)
                        {
                            return GetString("INVALID_PURSUIT_SIZE.Text") + " " + i;
                        }
                    }

                    if (this[i, COLUMN_SIZE].Value.ToString() != "" && this[i, COLUMN_SIZE].Value.ToString() != null)
                    {
                        int number = Convert.ToInt32(this[i, COLUMN_SIZE].Value.ToString());
                        // The divisor comes from the source category in the Tag, not from the
                        // finals database category.
                        Category tempCat = (Category)this[i, COLUMN_CATEGORY].Tag;

                        // The size must split evenly over the source subcategories, because
                        // ExecuteRows and HandleSingleRow take size / count competitors from each.
                        // Example: 12 with 3 subcategories gives 4 * 3 = 12 and passes; 10 with 3
                        // rounds 3.33 to 3, so 3 * 3 = 9 and fails. A size of 0 always passes.
                        if (Convert.ToInt32((double)number / tempCat.SubCategories.Count) * tempCat.SubCategories.Count != number)
                        {
                            return GetString("WRONG_SIZE_IN_ROW.Text") + " " + i + ". " + GetString("NOT_EVEN_SUBCATEGORIES.Text");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, such as a cast on a cell of the wrong type, comes back as a
                // message and not as a throw.
                return "Error: " + ex.Message;
            }

            // An empty string is the only success result, and callers test for it.
            return "";
        }

        /// <summary>
        /// Writes all finals into the database at filePath, one category at a time. The messages
        /// from every category that failed are joined with newlines, and an empty string means all
        /// succeeded. A failing category does not stop the later ones. The same Random is passed
        /// through every call by ref, so all draws share one sequence.
        /// </summary>
        public string Execute(Boolean bFinalsToBestOrder, Boolean noConsecutiveSameClubs, string filePath, ref Random rand)
        {
            try
            {
                // The database is opened again here even after doCheck, so a file that has become
                // unusable is reported before anything is written.
                CompetitionDatabase finalDb = null;
                try
                {
                    finalDb = new CompetitionDatabase(filePath);

                    finalDb.GetAllPersonsOfCurrentDay(); // Just to check that it is possible to use the database
                }
                catch
                {
                    return GetString("CANNOT_OPEN_FINALDB.Text");
                }

                string retVal = "";

                // Holds the grid indexes of the current run of rows sharing one category; each run
                // is given to ExecuteRows once a different category appears.
                List<int> rows = new List<int>();
                Category currentCategory = null;
                // Example: rows 1-2 are A and row 3 is B. Row 1 starts the run, row 2 joins it,
                // and row 3 sends [1, 2] to ExecuteRows and starts [3]. The final block then sends
                // [3].
                for (int i = 1; i < Rows.Count; i++)
                {
                    Category tempCategory = (Category)this[i, COLUMN_CATEGORY].Tag;
                    // Categories are compared with != on the Tag objects, so this grouping relies
                    // on AddFinalCategory keeping each category's rows adjacent.
                    if (tempCategory != currentCategory)
                    {
                        // The first data row only starts a run; there is no earlier run to execute
                        // yet.
                        if (currentCategory == null)
                        {
                            currentCategory = tempCategory;
                            rows.Add(i);

                            continue;
                        }

                        // check with previous category
                        string result = ExecuteRows(rows, bFinalsToBestOrder, noConsecutiveSameClubs, finalDb, ref rand);

                        if (result != "")
                        {
                            retVal += result + Utilities.NewLine();
                        }

                        rows.Clear();
                        rows.Add(i);
                        currentCategory = tempCategory;
                    }
                    else
                    {
                        rows.Add(i);
                        continue;
                    }
                }

                // Executes the last run, which the loop never reaches because no later category
                // change triggers it; rows is empty only when the grid has no data rows.
                if (rows.Count > 0)
                {
                    string result = ExecuteRows(rows, bFinalsToBestOrder, noConsecutiveSameClubs, finalDb, ref rand);

                    if (result != "")
                    {
                        retVal += result + Utilities.NewLine();
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::Execute() : " + e.Message);
                return "Error : Execute() " + e.Message;
            }
        }

        /// <summary>
        /// Shares out one category's competitors, read from the grid's own database, over the given
        /// rows and writes each share through HandleSingleRow. Rows with a size above 0 are grouped
        /// finals, filled in order from those marked with status 1 ("first run OK"). Rows with size
        /// 0 are standard finals, which take what is left plus those with status 2 to 5. The shares
        /// follow best or even order as bFinalsToBestOrder chooses. Each case is split by whether
        /// the category has one subcategory or several.
        /// </summary>
        private string ExecuteRows(List<int> rows,
                                   Boolean bFinalsToBestOrder,
                                   Boolean noConsecutiveClubs,
                                   CompetitionDatabase finalDb,
                                   ref Random rand)
        {
            try
            {
                // A single row is handed over with a null list, so HandleSingleRow loads and sizes
                // its own competitors.
                if (rows.Count == 1)
                {
                    return HandleSingleRow(rows[0], finalDb, null, noConsecutiveClubs, ref rand);
                }

                // The two flags record whether the run has grouped rows, standard rows or both,
                // and pick one of the three branches below.
                Boolean groupSize = false;
                Boolean standardSize = false;
                FinalCategoryCreationEngine thread = new FinalCategoryCreationEngine();
                // Every row in the run carries the same Category in its Tag, so the first row's
                // Tag stands for all.
                Category category = (Category)this[rows[0], DATA_COLUMN_CATEGORY].Tag;

                for (int i = 0; i < rows.Count; i++)
                {
                    if ((int)this[rows[i], COLUMN_SIZE].Value > 0)
                    {
                        groupSize = true;
                    }
                    else
                    {
                        standardSize = true;
                    }
                }

                if (groupSize)
                {
                    if (standardSize)
                    {
                        List<Person> personsToUseInBestOrder = new List<Person>();
                        // Mixed grouped and standard rows in a category with one subcategory.
                        if (category.SubCategories.Count == 1)
                        {
                            // First we check the racers with first run OK
                            String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                                                         category.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            // Competitors are read from the grid's own database (db), never from
                            // finalDb, and only non-outsiders of the current competition day are
                            // taken.
                            Person[] persons = db.GetPersonsBySql(sql);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }
                            personsToUseInBestOrder.AddRange(persons);
                            // Sorted with TimeComparer(true), so the grouped rows are filled from
                            // the front of this list.
                            personsToUseInBestOrder.Sort(new TimeComparer(true));

                            int rest = rows.Count; // for the rows with competitors that have not finished the first run -> will be handled as standard races
                            List<int> groupSizes = new List<int>();
                            for (int i = 0; i < rows.Count; i++)
                            {
                                // Collects the sizes of the leading grouped rows. Example: sizes
                                // 8, 8, 0, 0 give groupSizes [8, 8] and leave rest = 2 standard
                                // rows.
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                if (size == 0) // no more rows with group size
                                {
                                    break;
                                }

                                groupSizes.Add(size);

                                rest--;
                            }

                            int nextIdx;
                            // nextIdx comes back as the index of the first sorted competitor after
                            // the groups, and the remaining finishers are taken from there.
                            List<List<Person>> personsForRows = thread.GetPersonsForSizedRows(personsToUseInBestOrder,
                                                                                              groupSizes,
                                                                                              out nextIdx);
                            int nextRow = 0;
                            if (personsForRows == null)
                            {
                                return "Error : GetPersonsForSizedRows";
                            }
                            else
                            {
                                // nextRow ends equal to the number of filled grouped rows, so the
                                // standard rows below continue from it. Results of HandleSingleRow
                                // are not collected in this loop.
                                for (; nextRow < personsForRows.Count; nextRow++)
                                {
                                    HandleSingleRow(rows[nextRow], finalDb, personsForRows[nextRow], noConsecutiveClubs, ref rand);
                                }
                            }

                            // Example: with 20 sorted finishers and nextIdx 16, GetRange takes
                            // indexes 16 to 19. Those 4 go before the status 2 to 5 competitors
                            // read next.
                            List<Person> rest2 = new List<Person>();
                            if (nextIdx < personsToUseInBestOrder.Count)
                            {
                                rest2.AddRange(personsToUseInBestOrder.GetRange(nextIdx, personsToUseInBestOrder.Count - nextIdx));
                            }

                            // Competitors with status 2 to 5 go only to the standard rows.
                            sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                     " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} " +
                                                     "AND pd.CHECKINGSTATUS BETWEEN 2 AND 5",
                                                     category.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            persons = db.GetPersonsBySql(sql);
                            if (persons != null && persons.Length > 0)
                            {
                                rest2.AddRange(persons);
                            }

                            // The leftover competitors are shared over the rest standard rows, in
                            // best or even order, starting at rows[nextRow].
                            if (rest2.Count > 0)
                            {
                                // the rest is inserted as standard races
                                if (bFinalsToBestOrder)
                                {
                                    personsForRows = thread.GetPersonsForRowsInBestOrder(rest2, rest);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInBestOrder";
                                    }
                                }
                                else
                                {
                                    personsForRows = thread.GetPersonsForRowsInEvenOrder(rest2, rest);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInEvenOrder";
                                    }
                                }

                                for (int i = 0; i < personsForRows.Count; i++)
                                {
                                    HandleSingleRow(rows[nextRow], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);
                                    nextRow++;
                                }
                            }
                        }
                        else // more than one subcat
                        {
                            // First we check the racers with first run OK
                            List<List<Person>> personsPerSubCategory = new List<List<Person>>();
                            // Mixed grouped and standard rows with several subcategories: each
                            // subcategory's finishers are loaded and sorted separately, and an
                            // empty subcategory aborts the whole category.
                            foreach (SubCategory category2 in category.SubCategories.Values)
                            {
                                string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                                         category2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sql);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                                }

                                List<Person> personsInSubCat = new List<Person>();
                                personsInSubCat.AddRange(persons);
                                personsInSubCat.Sort(new TimeComparer(true));
                                personsPerSubCategory.Add(personsInSubCat);
                            }

                            // Counts the leading rows with a size above 0, relying on the
                            // grouped-before-standard order that doCheck enforces. groupRows later
                            // becomes the index of the next row to fill.
                            int groupRows = 0; // rows with group size come first, the rest will be handled as standard races
                            for (int i = 0; i < rows.Count; i++)
                            {
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                if (size <= 0) // no more rows with group size
                                {
                                    break;
                                }

                                groupRows++;
                            }

                            // One read position per subcategory. GetPersons moves it forward
                            // through ref, so each grouped row takes the next slice of every
                            // subcategory.
                            int[] restSubCatIndex = new int[personsPerSubCategory.Count];
                            for (int i = 0; i < restSubCatIndex.Length; i++)
                            {
                                restSubCatIndex[i] = 0;
                            }

                            // fill all rows that has groupsize with finished competitors in best order (only one group at the same time)
                            for (int i = 0; i < groupRows; i++)
                            {
                                List<List<Person>> tempPersonsPerSubCategory = new List<List<Person>>();
                                // Integer division; doCheck has made sure the size divides evenly.
                                // Example: size 12 over 3 subcategories takes 4 from each.
                                int numberInRace = (int)this[rows[i], COLUMN_SIZE].Value / personsPerSubCategory.Count;

                                for (int j = 0; j < personsPerSubCategory.Count; j++)
                                {
                                    List<Person> persons2 = thread.GetPersons(numberInRace, personsPerSubCategory[j], ref restSubCatIndex[j]);
                                    tempPersonsPerSubCategory.Add(persons2);
                                }

                                // The slices taken from each subcategory are merged into one list
                                // by GetInBestOrder before the row is written.
                                personsToUseInBestOrder = thread.GetInBestOrder(tempPersonsPerSubCategory, true);

                                HandleSingleRow(rows[i], finalDb, personsToUseInBestOrder, noConsecutiveClubs, ref rand);
                            }

                            // now fill the rest of the competitors that has not finished first run in standard rows in even order
                            List<List<Person>> personsLeftPerSubCategory = new List<List<Person>>();
                            // subCatIndex walks the same SubCategories.Values order used to build
                            // personsPerSubCategory, so index i matches subcategory i in both
                            // lists.
                            int subCatIndex = 0;
                            foreach (SubCategory subCategory in category.SubCategories.Values)
                            {
                                List<Person> leftInSubCat = new List<Person>();
                                List<Person> restInSubCat = null;
                                // Finishers after the read position are those no grouped row took;
                                // they go before the status 2 to 5 competitors of that
                                // subcategory.
                                if (restSubCatIndex[subCatIndex] < personsPerSubCategory[subCatIndex].Count)
                                {
                                    restInSubCat = personsPerSubCategory[subCatIndex].GetRange(restSubCatIndex[subCatIndex], personsPerSubCategory[subCatIndex].Count - restSubCatIndex[subCatIndex]);
                                }
                                if (restInSubCat != null && restInSubCat.Count > 0)
                                {
                                    leftInSubCat.AddRange(restInSubCat);
                                }

                                string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} " +
                                                         "AND pd.CHECKINGSTATUS BETWEEN 2 AND 5",
                                                         subCategory.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sql);
                                if (persons != null && persons.Length > 0)
                                {
                                    leftInSubCat.AddRange(persons);
                                }
                                personsLeftPerSubCategory.Add(leftInSubCat);

                                subCatIndex++;
                            }

                            personsToUseInBestOrder = new List<Person>();
                            // The leftovers of all subcategories are merged with
                            // GetInBestOrder(..., true) before being shared out.
                            List<Person> personsLeftInEvenOrder = thread.GetInBestOrder(personsLeftPerSubCategory, true);
                            if (personsLeftInEvenOrder != null && personsLeftInEvenOrder.Count > 0)
                            {
                                personsToUseInBestOrder.AddRange(personsLeftInEvenOrder);
                            }

                            // If nobody is left, the standard rows get no competitors written.
                            if (personsToUseInBestOrder.Count > 0)
                            {
                                List<List<Person>> personsForRows = null;
                                if (bFinalsToBestOrder)
                                {
                                    personsForRows = thread.GetPersonsForRowsInBestOrder(personsToUseInBestOrder, rows.Count - groupRows);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInBestOrder";
                                    }
                                }
                                else
                                {
                                    personsForRows = thread.GetPersonsForRowsInEvenOrder(personsToUseInBestOrder, rows.Count - groupRows);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInEvenOrder";
                                    }
                                }

                                for (int i = 0; i < personsForRows.Count; i++)
                                {
                                    // groupRows is advanced as the cursor, so the first share goes
                                    // to the first standard row.
                                    HandleSingleRow(rows[groupRows], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);
                                    groupRows++;
                                }
                            }
                        }
                    }
                    else // no standard races - all GroupSize
                    {
                        // Every row is grouped.
                        List<Person> personsToUseInBestOrder = new List<Person>();
                        List<List<Person>> personsForRows = null;
                        if (category.SubCategories.Count == 1)
                        {
                            // First we check the racers with first run OK
                            String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                                                         category.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sql);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }

                            personsToUseInBestOrder.AddRange(persons);
                            personsToUseInBestOrder.Sort(new TimeComparer(true));

                            // With no standard rows, every row's size is passed to
                            // GetPersonsForSizedRows. Finishers past nextIdx and status 2 to 5
                            // competitors are placed in no row.
                            List<int> groupSizes = new List<int>();
                            for (int i = 0; i < rows.Count; i++)
                            {
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                groupSizes.Add(size);
                            }

                            int nextIdx;
                            personsForRows = thread.GetPersonsForSizedRows(personsToUseInBestOrder,
                                                                                              groupSizes,
                                                                                              out nextIdx);
                            if (personsForRows == null)
                            {
                                return "Error : GetPersonsForSizedRows";
                            }
                            else
                            {
                                for (int i = 0; i < personsForRows.Count; i++)
                                {
                                    HandleSingleRow(rows[i], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);
                                }
                            }
                        }
                        else // more than one subcat
                        {
                            // Several subcategories, every row grouped: like the grouped part of
                            // the mixed case, but over all rows and with no leftover step.
                            List<List<Person>> personsPerSubCategory = new List<List<Person>>();
                            foreach (SubCategory category2 in category.SubCategories.Values)
                            {
                                string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                                         category2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sql);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                                }

                                List<Person> personsInSubCat = new List<Person>();
                                personsInSubCat.AddRange(persons);
                                personsInSubCat.Sort(new TimeComparer(true));
                                personsPerSubCategory.Add(personsInSubCat);
                            }

                            int[] restSubCatIndex = new int[personsPerSubCategory.Count];
                            for (int i = 0; i < restSubCatIndex.Length; i++)
                            {
                                restSubCatIndex[i] = 0;
                            }

                            // fill all rows that has groupsize with finished competitors in best order (only one group at the same time)
                            for (int i = 0; i < rows.Count; i++)
                            {
                                List<List<Person>> tempPersonsPerSubCategory = new List<List<Person>>();
                                int numberInRace = (int)this[rows[i], COLUMN_SIZE].Value / personsPerSubCategory.Count;

                                for (int j = 0; j < personsPerSubCategory.Count; j++)
                                {
                                    List<Person> persons2 = thread.GetPersons(numberInRace, personsPerSubCategory[j], ref restSubCatIndex[j]);
                                    tempPersonsPerSubCategory.Add(persons2);
                                }

                                // Each row gets its own per-subcategory slices merged by
                                // GetInBestOrder, and the read positions carry over to the next
                                // row.
                                personsToUseInBestOrder = thread.GetInBestOrder(tempPersonsPerSubCategory, true);

                                HandleSingleRow(rows[i], finalDb, personsToUseInBestOrder, noConsecutiveClubs, ref rand);
                            }
                        }
                    }
                }
                else
                {
                    // Only standard races
                    List<Person> personsToUseInBestOrder = new List<Person>();

                    // With one subcategory, statuses 1 to 5 are read and sorted together in one
                    // list.
                    if (category.SubCategories.Count == 1)
                    {
                        // First we check the racers with first run OK
                        String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                     " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 1 AND 5",
                                                     category.Id, Database.CurrentCompetitionDay.CompetitionDay);
                        Person[] persons = db.GetPersonsBySql(sql);
                        if (persons == null || persons.Length < 1)
                        {
                            return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                        }
                        personsToUseInBestOrder.AddRange(persons);
                        personsToUseInBestOrder.Sort(new TimeComparer(true));
                    }
                    else
                    {
                        // With several subcategories, the status 1 finishers of each are loaded
                        // and sorted, and an empty subcategory aborts.
                        List<List<Person>> personsPerSubCategory = new List<List<Person>>();
                        foreach (SubCategory category2 in category.SubCategories.Values)
                        {
                            string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                     " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                                     category2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sql);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }

                            List<Person> personsInSubCat = new List<Person>();
                            personsInSubCat.AddRange(persons);
                            personsInSubCat.Sort(new TimeComparer(true));
                            personsPerSubCategory.Add(personsInSubCat);
                        }

                        // The finishers are merged with GetInBestOrder(..., true) into the front
                        // of the list.
                        personsToUseInBestOrder = thread.GetInBestOrder(personsPerSubCategory, true);

                        // The second pass reads the status 2 to 5 competitors of each subcategory.
                        // An empty subcategory here is allowed and just adds an empty list.
                        personsPerSubCategory = new List<List<Person>>();
                        foreach (SubCategory category2 in category.SubCategories.Values)
                        {
                            string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                     " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} " +
                                                     "AND pd.CHECKINGSTATUS BETWEEN 2 AND 5",
                                                     category2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sql);
                            List<Person> personsLeftInSubCat = new List<Person>();
                            if (persons != null && persons.Length > 0)
                            {
                                personsLeftInSubCat.AddRange(persons);
                            }
                            personsPerSubCategory.Add(personsLeftInSubCat);

                        }

                        // These are merged with the false flag and appended after all the
                        // finishers.
                        List<Person> personsLeftInEvenOrder = thread.GetInBestOrder(personsPerSubCategory, false);
                        if (personsLeftInEvenOrder != null && personsLeftInEvenOrder.Count > 0)
                        {
                            personsToUseInBestOrder.AddRange(personsLeftInEvenOrder);
                        }
                    }

                    // The combined list is shared over all rows of the run, in best or even order.
                    List<List<Person>> personsForRows = null;
                    if (bFinalsToBestOrder)
                    {
                        personsForRows = thread.GetPersonsForRowsInBestOrder(personsToUseInBestOrder, rows.Count);
                        if (personsForRows == null)
                        {
                            return "Error : GetPersonsForRowsInBestOrder";
                        }
                    }
                    else
                    {
                        personsForRows = thread.GetPersonsForRowsInEvenOrder(personsToUseInBestOrder, rows.Count);
                        if (personsForRows == null)
                        {
                            return "Error : GetPersonsForRowsInEvenOrder";
                        }
                    }
                    for (int i = 0; i < personsForRows.Count; i++)
                    {
                        HandleSingleRow(rows[i], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::ExecuteRows() : " + e.Message);
                return "Error : ExecuteRows() " + e.Message;
            }
        }

        /// <summary>
        /// Writes one row's final: it finds the target category in finalDb, works out the
        /// competitors (loading them itself when the list is null), orders them and sets start data
        /// with the row's method. It then replaces the target category's competitors with them. It
        /// returns an empty string on success, or a message that names the grid row.
        /// </summary>
        private string HandleSingleRow(int row, CompetitionDatabase finalDb, List<Person> personsToUseInBestOrder, Boolean noConsecutiveClubs, ref Random rand)
        {
            try
            {
                string baseCategoryName = this[row, DATA_COLUMN_CATEGORY].Value.ToString();
                // The name cell is read without a null check, so both names need the final's name
                // cell to hold a value.
                string categoryNameWithBlanks = baseCategoryName + " " + this[row, COLUMN_NAME].Value.ToString();
                string categoryNameWithoutBlanks = baseCategoryName + this[row, COLUMN_NAME].Value.ToString();

                // The spaced name is tried first and the unspaced one second, matching the two
                // forms doCheck accepts.
                Category category = finalDb.GetCategoryByNameOfCurrentDay(categoryNameWithBlanks);
                if (category == null)
                {
                    category = finalDb.GetCategoryByNameOfCurrentDay(categoryNameWithoutBlanks);
                    if (category == null)
                    {
                        return GetString("CATEGORY_MISSING.Text") + " " + categoryNameWithoutBlanks;
                    }
                }

                // The Tag holds the source category; race is read from the grid's database and
                // category is written to finalDb.
                Category race = (Category)this[row, DATA_COLUMN_CATEGORY].Tag;

                // The source subcategory ids are passed only to Reverse.
                List<int> subCatId = new List<int>();
                foreach (SubCategory subCategory in race.SubCategories.Values)
                {
                    subCatId.Add(subCategory.Id);
                }

                FinalCategoryCreationEngine thread = new FinalCategoryCreationEngine();

                List<Person> personsToUseInBestOrder2 = new List<Person>();
                List<List<Person>> personsPerSubCatInBestOrder = null;
                List<Person> personsToUseInBestOrder3 = null;
                // A null list means ExecuteRows sent a single row, so competitors are loaded here
                // from the row's own size.
                if (personsToUseInBestOrder == null)
                {
                    int numberInRace = (int)this[row, COLUMN_SIZE].Value;

                    // A negative size is rejected here.
                    if (numberInRace < 0)
                    {
                        return GetString("WRONG_SIZE_IN_ROW.Text") + " " + row;
                    }
                    // A size of 0 is a standard final with competitors of status 1 to 5 in one
                    // sorted list, taken through GetPersons with a size of 0 from index 0.
                    if (numberInRace == 0)
                    {
                        // Normal race
                        String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                     " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} " +
                                                    "AND pd.CHECKINGSTATUS BETWEEN 1 AND 5",
                                                     race.Id, Database.CurrentCompetitionDay.CompetitionDay);
                        Person[] persons = db.GetPersonsBySql(sql);
                        if (persons == null || persons.Length < 1)
                        {
                            return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row;
                        }

                        personsToUseInBestOrder2.AddRange(persons);
                        personsToUseInBestOrder2.Sort(new TimeComparer(true));

                        int rest = 0;
                        personsToUseInBestOrder3 = thread.GetPersons(numberInRace, personsToUseInBestOrder2, ref rest);
                    }
                    else // grouped race
                    {
                        // A grouped final with one subcategory: the row's size is taken from the
                        // sorted status 1 finishers.
                        if (race.SubCategories.Count == 1)
                        {
                            // NUMBER IN GROUP SPECIFIED - ASSUME ALL WILL HAVE ENOUGH COMPETITIONS HANDLED FIRST TIME
                            String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                                                         race.Id, Database.CurrentCompetitionDay.CompetitionDay);

                            // Inside this branch the subcategory count is 1, so numberPerSubCat
                            // equals numberInRace. Example: 8 / 1 = 8.
                            int numberPerSubCat = Convert.ToInt32((double)numberInRace / race.SubCategories.Count);
                            Person[] persons = db.GetPersonsBySql(sql);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row;
                            }
                            List<Person> personsInCategory = new List<Person>();
                            personsInCategory.AddRange(persons);
                            personsInCategory.Sort(new TimeComparer(true));
                            int rest = 0;
                            // The first GetPersons picks the slice, the result is sorted again,
                            // and a second GetPersons with a new index of 0 takes numberInRace
                            // from it.
                            List<Person> personsPerSubCatInBestOrder3 = thread.GetPersons(numberPerSubCat, personsInCategory, ref rest);
                            personsToUseInBestOrder2.AddRange(personsPerSubCatInBestOrder3);
                            personsToUseInBestOrder2.Sort(new TimeComparer(true));

                            rest = 0;
                            personsToUseInBestOrder3 = thread.GetPersons(numberInRace, personsToUseInBestOrder2, ref rest);
                        }
                        else // more than one subcat
                        {
                            // A grouped final with several subcategories; as in ExecuteRows, an
                            // empty subcategory aborts.
                            List<List<Person>> personsPerSubCategory = new List<List<Person>>();
                            foreach (SubCategory category2 in race.SubCategories.Values)
                            {
                                string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                                         " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                                         category2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sql);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row;
                                }

                                List<Person> personsInSubCat = new List<Person>();
                                personsInSubCat.AddRange(persons);
                                personsInSubCat.Sort(new TimeComparer(true));
                                personsPerSubCategory.Add(personsInSubCat);
                            }

                            personsPerSubCatInBestOrder = new List<List<Person>>();
                            // Integer division by the subcategory count. Example: size 12 over 2
                            // subcategories takes 6 from each.
                            int numberPerSubCat = (int)this[row, COLUMN_SIZE].Value / personsPerSubCategory.Count;
                            for (int j = 0; j < personsPerSubCategory.Count; j++)
                            {
                                // Each subcategory is read from its start, because this row is the
                                // only one in its category.
                                int restSubCatIndex = 0;
                                List<Person> persons2 = thread.GetPersons(numberPerSubCat, personsPerSubCategory[j], ref restSubCatIndex);
                                personsPerSubCatInBestOrder.Add(persons2);
                            }
                            // The per-subcategory slices are merged by GetInBestOrder into the
                            // row's start list.
                            personsToUseInBestOrder3 = thread.GetInBestOrder(personsPerSubCatInBestOrder, true);
                        }
                    }
                }
                else
                {
                    // A list built by ExecuteRows is used as given.
                    personsToUseInBestOrder3 = personsToUseInBestOrder;
                }

                // The method cell holds the localized text chosen in the combo, compared with the
                // same GetString keys that filled it.
                string method = this[row, COLUMN_METHOD].Value.ToString();
                if (method == GetString("METHOD_RANDOM.Text"))
                {
                    // Random, Reverse, Pursuit and Wave all receive the list by ref and set start
                    // data from the target category's first subcategory (start time, lowest start
                    // number, courses) and the category's start interval. A false result aborts
                    // the row before anything is written.
                    if (!thread.Random(ref personsToUseInBestOrder3,
                                  category.SubCategories.Values[0].FirstStartTime,
                                  category.StartingIntervalTime,
                                  category.SubCategories.Values[0].MinCompetitorStartNumber,
                                  category.Id,
                                  category.SubCategories.Values[0].CourseIdList,
                                  noConsecutiveClubs,
                                  ref rand))
                    {
                        return GetString("RAFFLE_FAILED.Text") + " " + row;
                    }
                }
                else if (method == GetString("METHOD_REVERSED.Text"))
                {
                    // Reverse gets the source subcategory ids instead of the club option and the
                    // random generator.
                    if (!thread.Reverse(ref personsToUseInBestOrder3,
                                   category.SubCategories.Values[0].FirstStartTime,
                                   category.StartingIntervalTime,
                                   category.SubCategories.Values[0].MinCompetitorStartNumber,
                                   category.Id,
                                   category.SubCategories.Values[0].CourseIdList,
                                   subCatId))
                    {
                        return GetString("REVERSE_FAILED.Text") + " " + row;
                    }
                }
                else if (method == GetString("METHOD_PURSUIT.Text"))
                {
                    // The extra setting is passed to Pursuit and must be 0 or more. nextStart is
                    // received but not used here.
                    int nextPursuitTime = (int)this[row, COLUMN_ADDITIONAL].Value;
                    if (nextPursuitTime < 0)
                    {
                        return GetString("INVALID_PURSUIT_SIZE.Text") + " " + row;
                    }
                    TimeSpan nextStart;
                    if (!thread.Pursuit(ref personsToUseInBestOrder3,
                                   category.SubCategories.Values[0].FirstStartTime,
                                   category.StartingIntervalTime,
                                   category.SubCategories.Values[0].MinCompetitorStartNumber,
                                   nextPursuitTime,
                                   category.Id,
                                   category.SubCategories.Values[0].CourseIdList,
                                   false,
                                   out nextStart))
                    {
                        return GetString("PURSUIT_FAILED.Text") + " " + row;
                    }
                }
                else // wave
                {
                    // The extra setting gives the largest wave and must be at least 2.
                    int maxInWave = (int)this[row, COLUMN_ADDITIONAL].Value;
                    if (maxInWave < 2)
                    {
                        return GetString("INVALID_WAVE_SIZE.Text") + " " + row;
                    }
                    if (!thread.Wave(ref personsToUseInBestOrder3,
                                  category.SubCategories.Values[0].FirstStartTime,
                                  category.StartingIntervalTime,
                                  category.SubCategories.Values[0].MinCompetitorStartNumber,
                                  maxInWave,
                                  category.Id,
                                  category.SubCategories.Values[0].CourseIdList,
                                  noConsecutiveClubs,
                                  ref rand))
                    {
                        return GetString("WAVE_FAILED.Text") + " " + row;
                    }
                }

                // Any earlier competitors of the target category are removed first, so running
                // again for the same final replaces its list and does not add to it.
                finalDb.RemoveAllPersonsOfCategory(category.Id); // remove existing persons in category if any
                foreach (Person person in personsToUseInBestOrder3)
                {
                    finalDb.AddNewPerson(person);

                    // The count covers every person of the current day in the finals database, not
                    // only this category, so the 30 limit applies across all finals.
                    if (demoVersion)
                    {
                        Person[] tempPersons = finalDb.GetAllPersonsOfCurrentDay();
                        if (tempPersons != null && tempPersons.Length >= 30)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged and returned as a message; changes already made to finalDb
                // for this row stay in place.
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::HandleSingleRow() : " + e.Message);
                return "Error: HandleSingleRow() : " + e.Message;
            }

            return "";
        }
    }
}
