/*
 * Lets the user list final categories to build from the categories of the current competition and
 * then fills those finals in a separate competition database. Each grid row pairs a source
 * Category, kept in the first column's Tag, with a name suffix, a start-order method, a total size
 * and an extra setting. doCheck validates the rows and the target file and is meant to run before
 * Execute. Execute walks the rows and hands each run of consecutive rows with the same source
 * category to ExecuteRows. ExecuteRows reads competitors from the source database, splits them
 * with FinalCategoryCreationEngine and passes one list per row to HandleSingleRow. HandleSingleRow
 * orders the list with the chosen method and replaces that category's persons in the final
 * database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Editors;
using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.CalculationManager.Individual;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Editable grid of final-category definitions; the header is row 0, so every loop over data
    /// rows starts at 1.
    /// </summary>
    public class FinalCategoryCreationGrid : ObriRioGrid
    {
        #region Constants - Grid
        /// <summary>
        /// Category in original competition of column.
        /// </summary>
        private const int DATA_COLUMN_CATEGORY = 0;
        /// <summary>
        /// First column.
        /// </summary>
        private const int COLUMN_CATEGORY = 0;
        /// <summary>
        /// Second column.
        /// </summary>
        private const int COLUMN_NAME = 1;
        /// <summary>
        /// Third column.
        /// </summary>
        private const int COLUMN_METHOD = 2;
        /// <summary>
        /// 4th column.
        /// </summary>
        private const int COLUMN_SIZE = 3;
        /// <summary>
        /// 5th column.
        /// </summary>
        private const int COLUMN_ADDITIONAL = 4;
        #endregion Constants - Grid

        /// <summary>
        /// Set once in the constructor and read only in HandleSingleRow, where it stops adding
        /// persons once the final database holds 30 or more persons for the current day.
        /// </summary>
        private bool demoVersion;

        #region Constructor
        /// <summary>
        /// Constructor for grid, for executing final creation.
        /// </summary>
        /// <param name="locationPanel">Panel for column headers.</param>
        /// <param name="parentControl">Control that contains the grid.</param>
        /// <param name="database">Database connection.</param>
        /// <param name="langHandler">Language handler.</param>
        /// <param name="langHandlerGroupName">The grid's group-name for description on control in a language xml file.</param>
        /// <param name="langHandlerLanguage">The default language for the grid, that is a language code in the language specific xml file.</param>
        /// <param name="demoVersion">Is dempvrsion?</param>
        public FinalCategoryCreationGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, bool demoVersion)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, (ILogProvider)null)
        {
            // Row order carries meaning: Execute groups consecutive rows of one category, and
            // doCheck requires sized rows before unsized ones within each group. Letting the user
            // sort the grid would reorder rows and break both.
            AllowSort = false;
            this.demoVersion = demoVersion;
        }
        #endregion Constructor

        #region Behaviour - Grid
        /// <summary>
        /// Adds the columns to the grid, and defines the columns. 
        /// </summary>
        protected override void InitializeColumns()
        {
            // The order of the AddColumn calls fixes the column indexes, so it must match the
            // COLUMN_ constants 0 to 4.
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_FINAL.Text"), typeof(string));
            // The method cell is a combo whose entries come from GetComboValues. Later code
            // compares the stored string with the localized method names.
            AddColumn(GetString("COLUMN_METHOD.Text"), typeof(ComboExclusive));   // Combo; THESE ARE OPTIONS IN SelectionComboBox                  
            // Size and setting are typed int because doCheck, ExecuteRows and HandleSingleRow cast
            // these cell values straight to int.
            AddColumn(GetString("COLUMN_SIZE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_SETTING.Text"), typeof(int));
            // Tooltips are set here and set again on every language change through UpdateLanguage.
            SetTooltipTexts();
        }

        /// <summary>
        /// Looks every text up again through GetString, so calling it after a language switch
        /// refreshes the tooltips.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_CATEGORY, GetString("COLUMN_CATEGORY.Text"));
            SetColumnToolTip(COLUMN_NAME, GetString("TOOLTIP_COLUMN_FINAL.Text"));
            SetColumnToolTip(COLUMN_METHOD, GetString("TOOLTIP_COLUMN_METHOD.Text"));
            SetColumnToolTip(COLUMN_SIZE, GetString("TOOLTIP_COLUMN_SIZE.Text"));
            SetColumnToolTip(COLUMN_ADDITIONAL, GetString("TOOLTIP_COLUMN_SETTING.Text"));
        }

        /// <summary>
        /// Updates the columns.
        /// </summary>
        private void UpdateColumns()
        {
            // Rewrites the header cells for the current language. Column 0 keeps its COLUMN_ text,
            // but columns 1 to 4 take the TOOLTIP_ strings, so after a language change those
            // headers show different text than the COLUMN_ strings that InitializeColumns used.
            this[HEADER_ROW, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[HEADER_ROW, COLUMN_NAME].Value = GetString("TOOLTIP_COLUMN_FINAL.Text");
            this[HEADER_ROW, COLUMN_METHOD].Value = GetString("TOOLTIP_COLUMN_METHOD.Text");
            this[HEADER_ROW, COLUMN_SIZE].Value = GetString("TOOLTIP_COLUMN_SIZE.Text");
            this[HEADER_ROW, COLUMN_ADDITIONAL].Value = GetString("TOOLTIP_COLUMN_SETTING.Text");
        }

        /// <summary>
        /// Set Max text-length on certain columns
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="col">Column</param>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            // Only the name column gets a limit. Every other column keeps its editor's default.
            switch (col)
            {
                case COLUMN_NAME:
                    // Casts without a check, so this relies on the name column's editor being a
                    // SourceGrid TextBox, which follows from the string type given in
                    // InitializeColumns.
                    SourceGrid.Cells.Editors.TextBox textbox = (SourceGrid.Cells.Editors.TextBox)this[row, col].Editor;

                    ((System.Windows.Forms.TextBoxBase)textbox.Control).MaxLength = 10;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Set combobox-alternatives
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="col">Column</param>
        /// <returns>Array of values to put in the combobox</returns>
        protected override object[] GetComboValues(int row, int col)
        {
            switch (col)
            {
                // The four method names in fixed order: random, reversed, pursuit, wave.
                // HandleSingleRow checks the cell text against the first three and treats any
                // other value as wave.
                case COLUMN_METHOD: return new string[] { GetString("METHOD_RANDOM.Text"), GetString("METHOD_REVERSED.Text"), GetString("METHOD_PURSUIT.Text"), GetString("METHOD_WAVE.Text") };
                default: return null;
            }
        }



        /// <summary>
        /// Updates the language in the grid's formatted strings.
        /// </summary>
        protected override void UpdateLanguage()
        {
            // Headers are rewritten before tooltips, and cells are auto-sized last so column
            // widths fit the new texts.
            UpdateColumns();
            SetTooltipTexts();
            AutoSizeCells();
        }
        #endregion Behaviours - Grid

        #region Functions
        /// <summary>
        /// Deletes the currently selected row
        /// </summary>
        public void DeleteRow()
        {
            // Removes the row through the base class with no checks. Deleting the last row of a
            // category just shortens that category's run of rows.
            RemoveCurrentRow();
        }

        /// <summary>
        /// Adds a category that is to be added to the grid. 
        /// Positions it after the rows of the same category, otherwise at the end.
        /// </summary>
        /// <param name="cat">The Category that is to be added.</param>
        public void AddFinalCategory(Category cat)
        {
            // The default insert position is the end of the grid. The loop below moves it up only
            // if rows of the same category already exist and some other category follows them.
            int newRow = RowsCount;

            // found becomes true at the first row whose category Id matches. The first
            // non-matching row after that gives the insert position. Example: rows 1=A, 2=A, 3=B
            // and adding A gives newRow 3, so B moves to row 4. If the A rows are last, the new
            // row is appended.
            bool found = false;
            for (int i = 1; i < Rows.Count; i++)
            {
                // Relies on each data row's Tag holding a Category, as set below. Categories are
                // matched by Id, not by object.
                Category tmpCat = (Category)this[i, DATA_COLUMN_CATEGORY].Tag;
                if (tmpCat.Id == cat.Id)
                {
                    found = true;
                }
                else
                {
                    if (found)
                    {
                        newRow = i;
                        break;
                    }
                }
            }

            this.InsertRow(newRow);

            this[newRow, COLUMN_CATEGORY].Value = cat.Name;
            this[newRow, COLUMN_CATEGORY].Tag = cat;
            // The category cell is locked. The user can only edit suffix, method, size and
            // setting.
            this[newRow, COLUMN_CATEGORY].Editor.EnableEdit = false;

            // New rows default to the random method and size 0. Size 0 is how ExecuteRows and
            // HandleSingleRow recognise a row that takes the remaining or all competitors.
            this[newRow, COLUMN_METHOD].Value = GetString("METHOD_RANDOM.Text");
            this[newRow, COLUMN_SIZE].Value = 0;

            AutoSizeCells();
        }



        /// <summary>
        /// Do some checking before actual execution of new categories
        /// Should be called first of Execute()-methods, on fail, user should get warning and Execution shouldn't be carried out.
        /// </summary>
        /// <param name="filePath">The path for the final creation destination competition</param>
        /// <returns>Empty string if success; otherwise error message</returns>
        public string doCheck(string filePath)
        {
            // Runs the checks in order and returns the first failure as a localized message, or an
            // empty string if all pass. It opens the target database and may ask the user a Yes/No
            // question, so it has side effects beyond validation. Any unexpected exception becomes
            // "Error: " plus its message.
            try
            {
                // RowsCount below 2 means only the header row exists.
                if (this.RowsCount < 2)
                {
                    return GetString("FILL_CATEGORIES_FIRST.Text");
                }

                // Case- and whitespace-insensitive comparison of the source database's name with
                // the target path. Execute later deletes persons from the target categories, so
                // the target must not be the competition being read.
                if (db.dbNameOrIp.ToLower().Trim() == filePath.ToLower().Trim())
                {
                    return GetString("WRONG_FINALDB.Text");
                }

                //For each distinct category, rows with a size must come before rows without a size
                bool previousRowsHaveSize = false;
                // Tracks the current run of rows by category name. Despite its name,
                // previousRowsHaveSize turns true once a row of size 0 has been seen in the run.
                // Example: sizes 8, 8, 0 pass, but 8, 0, 8 fail at the third row with
                // WRONG_SIZE_IN_ROW and its row number.
                string previousRow = "";
                for (int r = 1; r < this.Rows.Count; r++)
                {
                    // An empty category or size cell stops the check with the untranslated text
                    // "Error".
                    if (this[r, DATA_COLUMN_CATEGORY].Value == null ||
                        this[r, COLUMN_SIZE].Value == null)
                    {
                        return "Error";
                    }

                    string cur_row = this[r, DATA_COLUMN_CATEGORY].Value.ToString();
                    // Runs are told apart by the category name text here, whereas Execute groups
                    // by the Tag object. Both agree because AddFinalCategory writes the name and
                    // Tag together.
                    if (cur_row != previousRow)
                    {
                        previousRow = cur_row;
                        previousRowsHaveSize = false;
                    }

                    // The cast assumes the size cell holds an int, which the int column type and
                    // the default 0 from AddFinalCategory provide.
                    int curSize = (int)this[r, COLUMN_SIZE].Value;

                    if (curSize > 0)
                    {
                        if (previousRowsHaveSize)
                        {
                            return GetString("WRONG_SIZE_IN_ROW.Text") + " " + r.ToString();
                        }
                    }
                    else    // The rest has no size
                    {
                        previousRowsHaveSize = true;
                    }
                }

                // Builds each row's final name as category name plus suffix, with no separator,
                // lowercased and untrimmed. Example: "H21" with suffix "A" becomes "h21a". Two H21
                // rows with empty suffixes both become "h21" and fail with ENTER_UNIQUE_NAMES.
                List<string> alreadyNamedList = new List<string>();

                for (int r = 1; r < this.Rows.Count; r++)
                {
                    string nameToAdd = this[r, DATA_COLUMN_CATEGORY].Value.ToString();
                    if (this[r, COLUMN_NAME].Value != null && this[r, COLUMN_NAME].Value.ToString().Length > 0)
                    {
                        nameToAdd += this[r, COLUMN_NAME].Value.ToString();
                    }

                    if (alreadyNamedList.Contains(nameToAdd.ToLower()))
                    {
                        return GetString("ENTER_UNIQUE_NAMES.Text");
                    }

                    alreadyNamedList.Add(nameToAdd.ToLower());

                }

                // The person query doubles as a test that the file opens as a competition
                // database. Any exception from either call is reported as CANNOT_OPEN_FINALDB.
                CompetitionDatabase finalDb = null;
                Person[] persons = null;
                try { finalDb = new CompetitionDatabase(filePath); persons = finalDb.GetAllPersonsOfCurrentDay(); }
                catch { return GetString("CANNOT_OPEN_FINALDB.Text"); }

                // When the target day returns a person array, the user must confirm.
                // HandleSingleRow removes the existing persons of each target category, so
                // answering No cancels before anything is changed.
                if (persons != null &&
                    Utilities.MessageBox(GetString("COMPETITORS_WILL_BE_REMOVED.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return GetString("EXECUTION_CANCELLED.Text");
                }

                // Each row must match a category in the target database under one of two trimmed
                // names. Example: "H21" and "A" give "H21A" and "H21 A". HandleSingleRow tries the
                // same two forms in the other order, space form first.
                for (int r = 1; r < this.Rows.Count; r++)
                {
                    string nameToAdd = this[r, DATA_COLUMN_CATEGORY].Value.ToString().Trim();
                    if (this[r, COLUMN_NAME].Value != null)
                    {
                        nameToAdd += this[r, COLUMN_NAME].Value.ToString().Trim();
                    }
                    string alternativeNameToAdd = this[r, DATA_COLUMN_CATEGORY].Value.ToString().Trim();
                    if (this[r, COLUMN_NAME].Value != null)
                    {
                        alternativeNameToAdd += " " + this[r, COLUMN_NAME].Value.ToString().Trim();
                    }

                    Category cat = finalDb.GetCategoryByNameOfCurrentDay(nameToAdd);
                    Category cat2 = finalDb.GetCategoryByNameOfCurrentDay(alternativeNameToAdd);

                    if (cat == null && cat2 == null)
                    {
                        return GetString("CATEGORY_MISSING.Text") + " " + nameToAdd;
                    }

                    // A target category with more than one subcategory is rejected.
                    // HandleSingleRow always places persons using the first subcategory's start
                    // data.
                    if ((cat != null && cat.SubCategories.Count > 1) || (cat2 != null && cat2.SubCategories.Count > 1))
                    {
                        return GetString("CANNOT_HAVE_SUBCATEGORIES.Text") + " (" + nameToAdd + ")";
                    }

                    // Check method 
                    {
                        // The method text must be non-empty. The wave and pursuit branches then
                        // check the extra setting column with the same limits HandleSingleRow
                        // enforces again.
                        string method = this[r, COLUMN_METHOD].Value.ToString().Trim();
                        if (method == null || method == "")
                        {
                            return "Invalid method";
                        }

                        // Wave needs a setting of at least 2. Example: 1 fails with
                        // INVALID_WAVE_SIZE followed by the row number.
                        if (method == GetString("METHOD_WAVE.Text"))
                        {
                            if (this[r, COLUMN_ADDITIONAL].Value == null)
                            {
                                return GetString("INVALID_WAVE_SIZE.Text") + " " + (r).ToString();
                            }

                            int size = (int)this[r, COLUMN_ADDITIONAL].Value;

                            if (size < 2)
                            {
                                return GetString("INVALID_WAVE_SIZE.Text") + " " + (r).ToString();
                            }
                        }
                        else if (method == GetString("METHOD_PURSUIT.Text"))
                        {
                            if (this[r, COLUMN_ADDITIONAL].Value == null)
                            {
                                return GetString("INVALID_PURSUIT_SIZE.Text") + " " + (r).ToString();
                            }

                            int size = (int)this[r, COLUMN_ADDITIONAL].Value;

                            if (size < 0)
                            {
                                return GetString("INVALID_PURSUIT_SIZE.Text") + " " + (r).ToString();
                            }
                        }
                    }

                    {
                        // The total size must split evenly over the source category's
                        // subcategories, because ExecuteRows and HandleSingleRow take size divided
                        // by that count from each subcategory.
                        string totalSize = this[r, COLUMN_SIZE].Value.ToString();
                        if (totalSize != null && totalSize != "")
                        {
                            int totalSizeOK = Convert.ToInt32(this[r, COLUMN_SIZE].Value.ToString());
                            Category cat3 = (Category)this[r, DATA_COLUMN_CATEGORY].Tag;
                            // Convert.ToInt32 rounds the quotient to the nearest whole number, and
                            // multiplying back shows whether it was exact. Example: size 10 with 3
                            // subcategories gives 3, and 3 × 3 = 9 ≠ 10, so it fails. Size 12
                            // gives 4 × 3 = 12 and passes. Size 0 always passes.
                            int rowSize = Convert.ToInt32(((double)totalSizeOK / (double)cat3.SubCategories.Count));
                            if (rowSize * cat3.SubCategories.Count != totalSizeOK)
                            {
                                return GetString("WRONG_SIZE_IN_ROW.Text") + " " + r.ToString() + ". " + GetString("NOT_EVEN_SUBCATEGORIES.Text");
                            }
                        }
                    }


                }


            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }

            // An empty string tells the caller every check passed and Execute may run.
            return "";
        }


        /// <summary>
        /// Generates categories in following manner:
        /// For each row segment (concurrent rows belonging to the same category in the grid) the rows are handled together.
        /// For each row that has a size, a final category is generated with the specified competitors.
        /// The rows without size get the rest of the competitors for the category.
        /// </summary>
        /// <param name="bFinalsToBestOrder">If true, competitors are finals are taken by best time first. Otherwise in an even order</param>
        /// <param name="noConsecutiveSameClubs">Can same club be consecutively in start order?</param>
        /// <param name="filePath">The file path for the final competition</param>
        /// <param name="rand">Random generator</param>
        /// <returns>Result of generation</returns>
        public string Execute(bool bFinalsToBestOrder, bool noConsecutiveSameClubs, string filePath, ref Random rand)
        {
            // Collects one line per failed category group and returns them joined, or an empty
            // string when every group succeeded. A failing group does not stop later groups.
            string errStr = "";

            try
            {
                CompetitionDatabase finalDb = null;
                // Opens the target database the same way doCheck does, so a file that cannot be
                // opened is reported before any group runs.
                try { finalDb = new CompetitionDatabase(filePath); finalDb.GetAllPersonsOfCurrentDay(); }
                catch { return GetString("CANNOT_OPEN_FINALDB.Text"); }

                // Holds the grid row numbers of the current run of consecutive rows that share one
                // source Category. A run ends when the Tag changes.
                List<int> curRowsCategoryGroup = new List<int>();
                Category curCategory = null;

                for (int row = 1; row < Rows.Count; row++)
                {
                    Category cat = (Category)this[row, DATA_COLUMN_CATEGORY].Tag;

                    // Categories are compared with != on the Tag objects. Each row keeps the
                    // object passed to AddFinalCategory, so rows added from one Category instance
                    // group together.
                    if (cat != curCategory)
                    {
                        // The first data row starts the first run. No group is executed yet.
                        if (curCategory == null)
                        {
                            curCategory = cat;
                            curRowsCategoryGroup.Add(row);
                        }
                        else
                        {
                            // The category changed, so the finished run is executed before the new
                            // one starts. The same Random instance is passed by ref to every
                            // group, so draws continue across groups.
                            string tmpErrStr = ExecuteRows(curRowsCategoryGroup, bFinalsToBestOrder, noConsecutiveSameClubs, finalDb, ref rand);
                            if (tmpErrStr != "")
                            {
                                errStr += tmpErrStr + Utilities.NewLine();
                            }
                            curRowsCategoryGroup.Clear();
                            curRowsCategoryGroup.Add(row);
                            curCategory = cat;

                        }
                    }
                    else
                    {
                        curRowsCategoryGroup.Add(row);
                    }


                }

                // The last run has no following category change to trigger it, so it is flushed
                // here. It is non-empty whenever the grid has at least one data row.
                if (curRowsCategoryGroup.Count > 0)
                {
                    string tmpErrStr = ExecuteRows(curRowsCategoryGroup, bFinalsToBestOrder, noConsecutiveSameClubs, finalDb, ref rand);
                    if (tmpErrStr != "")
                    {
                        errStr += tmpErrStr + Utilities.NewLine();
                    }
                }

                return errStr;
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged and returned as text, so the caller always gets a
                // string.
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::Execute() : " + ex.Message);
                return "Error : Execute() " + ex.Message;
            }


        }


        /// <summary>
        /// Executes rows in the grid together either appeared before this one, or belonged to the same category, all handled in one attempt.
        /// </summary>
        /// <param name="rows">The rows together</param>
        /// <param name="bFinalsToBestOrder">Name says it all.</param>
        /// <param name="noConsecutiveClubs">Name says it all</param>
        /// <param name="finalDb">The database for the final creations</param>
        /// <param name="rand">Random number generator</param>
        /// <returns>Empty string if everything a-okay</returns>
        private string ExecuteRows(List<int> rows, bool bFinalsToBestOrder, bool noConsecutiveClubs, CompetitionDatabase finalDb, ref Random rand)
        {
            // Splits one category's competitors over the rows of its run. A single row lets
            // HandleSingleRow pick its own persons. Otherwise one of six branches runs: sized rows
            // with a rest pot, sized rows only, or no sizes, each with one or several
            // subcategories. Competitors come from the source database db and results go to
            // finalDb.
            string errStr = "";

            try
            {
                if (rows.Count == 1)
                {
                    int row = rows[0];
                    // Passing null as the pot tells HandleSingleRow to choose persons from the
                    // row's own size.
                    errStr = HandleSingleRow(row, finalDb, null, noConsecutiveClubs, ref rand);
                    return errStr;
                }

                FinalCategoryCreationEngine engine = new FinalCategoryCreationEngine();

                Category cat = (Category)this[rows[0], DATA_COLUMN_CATEGORY].Tag;

                // sizesDefined is set when any row has size above 0, and sizeZeroDefined when any
                // row has size 0 or less. Together they pick the branch: both set means sized rows
                // plus a rest pot.
                bool sizesDefined = false;
                bool sizeZeroDefined = false;

                // Check fill rules
                for (int i = 0; i < rows.Count; i++)
                {
                    if ((int)this[rows[i], COLUMN_SIZE].Value > 0)
                    {
                        sizesDefined = true;
                    }
                    else
                    {
                        sizeZeroDefined = true;
                    }
                }

                #region Sizes are defined
                if (sizesDefined)
                {
                    #region There is a pot for the rest
                    if (sizeZeroDefined)
                    {
                        List<Person> personsToUseInBestOrder = new List<Person>();

                        #region The original category has no subcategories
                        if (cat.SubCategories.Count == 1)
                        {
                            // Reads the category's persons for the current competition day that
                            // are not outsiders and have checking status 1. Status 2 to 4 persons
                            // are added later, after the sized rows are filled.
                            string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sqlCmd);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }

                            personsToUseInBestOrder.AddRange(persons);
                            personsToUseInBestOrder.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                            // Starts at the row count and drops by one per sized row, so it ends
                            // as the number of rest rows. Example: sizes 8, 8, 0, 0 give
                            // givenSizes [8, 8] and tmpSizeToUse 2. Stopping at the first 0 relies
                            // on doCheck's rule that sized rows come first.
                            int tmpSizeToUse = rows.Count;
                            List<int> givenSizes = new List<int>();
                            for (int i = 0; i < rows.Count; i++)    // All given sizes should be at the "beginning", so break if a zero is encountered.
                            {
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                if (size == 0)
                                {
                                    break;
                                }
                                givenSizes.Add(size);
                                tmpSizeToUse--;
                            }

                            int numUsedPersons;
                            // The engine takes the sized lists from the front of the sorted list
                            // and reports through numUsedPersons how many persons it consumed,
                            // which marks where the rest starts.
                            List<List<Person>> personsInSizedLists = engine.GetPersonsForSizedRows(personsToUseInBestOrder, givenSizes, out numUsedPersons);
                            if (personsInSizedLists == null)
                            {
                                return "Error : GetPersonsForSizedRows";
                            }

                            int rowIndex = 0;
                            // The sized lists go to the first rows in order. rowIndex is kept
                            // after the loop so the rest rows continue from where the sized rows
                            // stopped.
                            for (; rowIndex < personsInSizedLists.Count; rowIndex++)
                            {
                                HandleSingleRow(rows[rowIndex], finalDb, personsInSizedLists[rowIndex], noConsecutiveClubs, ref rand);
                            }

                            List<Person> personsToUse = new List<Person>();

                            // The rest pot is every sorted person after the consumed ones. When
                            // all were used, it starts empty.
                            if (numUsedPersons < personsToUseInBestOrder.Count)
                            {
                                personsToUse.AddRange(personsToUseInBestOrder.GetRange(numUsedPersons, personsToUseInBestOrder.Count - numUsedPersons));
                            }

                            // Add the unstarted competitors
                            sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 2 AND 4", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            // Status 2 to 4 persons, which the code's comment calls unstarted, are
                            // appended after the leftover status 1 persons, so they come last in
                            // the pot.
                            persons = db.GetPersonsBySql(sqlCmd);
                            if (persons != null && persons.Length > 0)
                            {
                                personsToUse.AddRange(persons);
                            }


                            if (personsToUse.Count > 0)
                            {
                                // The rest pot is split into tmpSizeToUse lists, by best order or
                                // even order depending on the caller's flag. A null result aborts
                                // the group with an untranslated error.
                                if (bFinalsToBestOrder)
                                {
                                    personsInSizedLists = engine.GetPersonsForRowsInBestOrder(personsToUse, tmpSizeToUse);
                                    if (personsInSizedLists == null)
                                    {
                                        return "Error : GetPersonsForRowsInBestOrder";
                                    }
                                }
                                else
                                {
                                    personsInSizedLists = engine.GetPersonsForRowsInEvenOrder(personsToUse, tmpSizeToUse);
                                    if (personsInSizedLists == null)
                                    {
                                        return "Error : GetPersonsForRowsInEvenOrder";
                                    }
                                }
                                // Continues with rowIndex. Example: sizes 8, 8, 0, 0 fill rows[2]
                                // and rows[3] here.
                                for (int i = 0; i < personsInSizedLists.Count; i++)
                                {
                                    HandleSingleRow(rows[rowIndex], finalDb, personsInSizedLists[i], noConsecutiveClubs, ref rand);
                                    rowIndex++;
                                }
                            }
                        }
                        #endregion The original category has no subcategories
                        #region The original category has subcategories
                        else
                        {
                            // Builds one sorted status 1 list per subcategory. A subcategory with
                            // no such persons aborts the whole group.
                            List<List<Person>> personLists = new List<List<Person>>();

                            foreach (SubCategory subCat in cat.SubCategories.Values)
                            {
                                string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sqlCmd);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                                }

                                List<Person> subCatPersons = new List<Person>();
                                subCatPersons.AddRange(persons);
                                subCatPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                                personLists.Add(subCatPersons);
                            }



                            // Counts the leading rows with size above 0, which are the rows
                            // doCheck lets come before any size 0 row.
                            int numSizedRows = 0;
                            for (int i = 0; i < rows.Count; i++)
                            {
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                if (size <= 0)
                                {
                                    break;
                                }


                                numSizedRows++;
                            }

                            // One counter per subcategory list, passed by ref to GetPersons so
                            // each later row continues in that list where the previous row
                            // stopped.
                            int[] numFinalCompetitorsTakenFromEachLists = new int[personLists.Count];
                            for (int i = 0; i < numFinalCompetitorsTakenFromEachLists.Length; i++)
                            {
                                numFinalCompetitorsTakenFromEachLists[i] = 0;
                            }

                            for (int row = 0; row < numSizedRows; row++)
                            {
                                List<List<Person>> sizedPersonLists = new List<List<Person>>();

                                // Integer division gives each subcategory's share of the row.
                                // Example: size 12 with 2 subcategories takes 6 from each list.
                                // doCheck has already rejected sizes that do not divide evenly.
                                int thisRowsSize = (int)this[rows[row], COLUMN_SIZE].Value / personLists.Count;    // Should work without a roundup since specification says final size has to be an even round number divisable by number of alternatives (subcategories).

                                for (int i = 0; i < personLists.Count; i++)
                                {
                                    List<Person> randomInBestOrder = engine.GetPersons(thisRowsSize, personLists[i], ref numFinalCompetitorsTakenFromEachLists[i]);

                                    sizedPersonLists.Add(randomInBestOrder);

                                }

                                // Merges the per-subcategory picks into one list for the row
                                // before it is ordered and stored.
                                personsToUseInBestOrder = engine.GetInBestOrder(sizedPersonLists, true);

                                HandleSingleRow(rows[row], finalDb, personsToUseInBestOrder, noConsecutiveClubs, ref rand);

                            }


                            List<List<Person>> restOfPersonLists = new List<List<Person>>();

                            // i2 follows the foreach position so the counters and personLists
                            // built in the same Values order line up with each subcategory.
                            int i2 = 0;
                            foreach (SubCategory subCat in cat.SubCategories.Values)
                            {
                                List<Person> theRest = new List<Person>();

                                List<Person> firstRest = null; ;
                                // Leftover persons of a subcategory are those after its counter. A
                                // list used up completely contributes nothing here.
                                if (numFinalCompetitorsTakenFromEachLists[i2] < personLists[i2].Count)
                                {
                                    firstRest = personLists[i2].GetRange(numFinalCompetitorsTakenFromEachLists[i2], personLists[i2].Count - numFinalCompetitorsTakenFromEachLists[i2]);
                                }

                                if (firstRest != null && firstRest.Count > 0)
                                {
                                    theRest.AddRange(firstRest);
                                }

                                // Add unstarted
                                string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 2 AND 4", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sqlCmd);
                                if (persons != null && persons.Length > 0)
                                {
                                    theRest.AddRange(persons);
                                }

                                restOfPersonLists.Add(theRest);
                                i2++;
                            }


                            personsToUseInBestOrder = new List<Person>();

                            // Merges the per-subcategory rest lists into one pot with the same
                            // flag as the sized rows.
                            List<Person> tmpRestUsedInBestOrder = engine.GetInBestOrder(restOfPersonLists, true);
                            if (tmpRestUsedInBestOrder != null && tmpRestUsedInBestOrder.Count > 0)
                            {
                                personsToUseInBestOrder.AddRange(tmpRestUsedInBestOrder);
                            }

                            if (personsToUseInBestOrder.Count > 0)
                            {
                                List<List<Person>> personsForRows = null;
                                if (bFinalsToBestOrder)
                                {
                                    // The rest pot is split over the rows after the sized ones,
                                    // rows.Count minus numSizedRows of them.
                                    personsForRows = engine.GetPersonsForRowsInBestOrder(personsToUseInBestOrder, rows.Count - numSizedRows);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInBestOrder";
                                    }
                                }
                                else
                                {
                                    personsForRows = engine.GetPersonsForRowsInEvenOrder(personsToUseInBestOrder, rows.Count - numSizedRows);
                                    if (personsForRows == null)
                                    {
                                        return "Error : GetPersonsForRowsInEvenOrder";
                                    }
                                }


                                for (int i = 0; i < personsForRows.Count; i++)
                                {
                                    // numSizedRows now serves as the next row index, advancing
                                    // from the first rest row.
                                    HandleSingleRow(rows[numSizedRows], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);

                                    numSizedRows++;
                                }

                            }

                        }
                        #endregion The original category has subcategories



                    }
                    #endregion There is a pot for the rest
                    #region There is no pot for the rest
                    else
                    {
                        // Every row in this run has a size above 0, so all persons are placed
                        // through sized lists and there is no rest pot.
                        List<Person> personsToUseInBestOrder = new List<Person>();

                        #region The original category has no subcategories
                        if (cat.SubCategories.Count == 1)
                        {
                            string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sqlCmd);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }

                            personsToUseInBestOrder.AddRange(persons);
                            personsToUseInBestOrder.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                            // Every row's size is taken, since all are above 0 in this branch.
                            List<int> givenSizes = new List<int>();
                            for (int i = 0; i < rows.Count; i++)
                            {
                                int size = (int)this[rows[i], COLUMN_SIZE].Value;
                                givenSizes.Add(size);
                            }

                            int tmpSizeToUse;

                            // The out value receives the number of persons consumed.
                            List<List<Person>> personsInSizedLists = engine.GetPersonsForSizedRows(personsToUseInBestOrder, givenSizes, out tmpSizeToUse);
                            if (personsInSizedLists == null)
                            {
                                return "Error : GetPersonsForSizedRows";
                            }

                            // Sized lists are assigned to the run's rows in order.
                            for (int i = 0; i < personsInSizedLists.Count; i++)
                            {
                                HandleSingleRow(rows[i], finalDb, personsInSizedLists[i], noConsecutiveClubs, ref rand);
                            }
                        }
                        #endregion The original category has no subcategories
                        #region The original category has subcategories
                        else
                        {
                            List<List<Person>> personLists = new List<List<Person>>();

                            foreach (SubCategory subCat in cat.SubCategories.Values)
                            {
                                string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sqlCmd);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                                }

                                List<Person> subCatPersons = new List<Person>();
                                subCatPersons.AddRange(persons);
                                subCatPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                                personLists.Add(subCatPersons);
                            }

                            int[] numFinalCompetitorsTakenFromEachLists = new int[personLists.Count];
                            for (int i = 0; i < numFinalCompetitorsTakenFromEachLists.Length; i++)
                            {
                                numFinalCompetitorsTakenFromEachLists[i] = 0;
                            }

                            // Same per-subcategory sharing as in the rest-pot branch, applied to
                            // every row of the run because none has size 0.
                            for (int row = 0; row < rows.Count; row++)
                            {
                                List<List<Person>> sizedPersonLists = new List<List<Person>>();

                                int thisRowsSize = (int)this[rows[row], COLUMN_SIZE].Value / personLists.Count;    // Should work without a roundup since specification says final size has to be an even round number divisable by number of alternatives (subcategories).

                                for (int i = 0; i < personLists.Count; i++)
                                {
                                    List<Person> randomInBestOrder = engine.GetPersons(thisRowsSize, personLists[i], ref numFinalCompetitorsTakenFromEachLists[i]);

                                    sizedPersonLists.Add(randomInBestOrder);

                                }

                                personsToUseInBestOrder = engine.GetInBestOrder(sizedPersonLists, true);

                                HandleSingleRow(rows[row], finalDb, personsToUseInBestOrder, noConsecutiveClubs, ref rand);

                            }
                        }
                        #endregion The original category has subcategories
                    }
                    #endregion There is no pot for the rest
                }
                #endregion Sizes are defined
                #region Sizes are not defined
                else
                {

                    // No row has a size, so one pot of all competitors is built and split evenly
                    // over all rows of the run.
                    List<Person> personsToUseInBestOrder = new List<Person>();

                    #region The original category has no subcategories
                    if (cat.SubCategories.Count == 1)
                    {
                        // With one subcategory, checking statuses 1 to 4 are read in one query and
                        // sorted together, unlike the subcategory case below, which keeps status 1
                        // and statuses 2 to 4 apart.
                        string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 1 AND 4", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                        Person[] persons = db.GetPersonsBySql(sqlCmd);
                        if (persons == null || persons.Length < 1)
                        {
                            return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                        }

                        personsToUseInBestOrder.AddRange(persons);
                        personsToUseInBestOrder.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.
                    }
                    #endregion The original category has no subcategories
                        #region The original category has subcategories
                    else
                    {
                        List<List<Person>> personLists = new List<List<Person>>();
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sqlCmd);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + rows[0];
                            }

                            List<Person> subCatPersons = new List<Person>();
                            subCatPersons.AddRange(persons);
                            subCatPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                            personLists.Add(subCatPersons);
                        }

                        // Status 1 persons of all subcategories are merged with the flag true, and
                        // status 2 to 4 persons below with false, then appended after them.
                        personsToUseInBestOrder = engine.GetInBestOrder(personLists, true);

                        // Add the unstarted competitors
                        List<List<Person>> unstartedPersonLists = new List<List<Person>>();
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 2 AND 4", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                            Person[] persons = db.GetPersonsBySql(sqlCmd);
                            // An empty list is still added when a subcategory has no status 2 to 4
                            // persons, so the lists stay aligned with the subcategories.
                            List<Person> subCatPersons = new List<Person>();
                            if (persons != null && persons.Length > 0)
                            {
                                subCatPersons.AddRange(persons);
                            }

                            unstartedPersonLists.Add(subCatPersons);
                        }

                        List<Person> unstartedInOrder = engine.GetInBestOrder(unstartedPersonLists, false);
                        if (unstartedInOrder != null && unstartedInOrder.Count > 0)
                        {
                            personsToUseInBestOrder.AddRange(unstartedInOrder);
                        }
                    }
                    #endregion The original category has subcategories

                    // Splits the pot into rows.Count lists, one per row, by best order or even
                    // order.
                    List<List<Person>> personsForRows = null;
                    if (bFinalsToBestOrder)
                    {
                        personsForRows = engine.GetPersonsForRowsInBestOrder(personsToUseInBestOrder, rows.Count);
                        if (personsForRows == null)
                        {
                            return "Error : GetPersonsForRowsInBestOrder";
                        }
                    }
                    else
                    {
                        personsForRows = engine.GetPersonsForRowsInEvenOrder(personsToUseInBestOrder, rows.Count);
                        if (personsForRows == null)
                        {
                            return "Error : GetPersonsForRowsInEvenOrder";
                        }
                    }

                    for (int i = 0; i < personsForRows.Count; i++)
                    {
                        // Each list goes to the row at the same position in the run.
                        HandleSingleRow(rows[i], finalDb, personsForRows[i], noConsecutiveClubs, ref rand);
                    }
                }
                #endregion Sizes are not defined
            }
            catch (Exception ex)
            {
                // Any unexpected failure in a group is logged and returned as text. Execute then
                // appends it and continues with the next group.
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::ExecuteRows() : " + ex.Message);
                return "Error : ExecuteRows() " + ex.Message;
            }



            return errStr;
        }

        /// <summary>
        /// Handles a single row in the grid
        /// </summary>
        /// <param name="row">What row</param>
        /// <param name="finalDb">Final competition db</param>
        /// <param name="personsToUseInBestOrder">A premade list of persons in best order (different from the rest of the rows), NULL if automatic</param>
        /// <param name="noConsecutiveClubs">Name says it all</param>
        /// <param name="rand">Random number generator</param>
        /// <returns>Result, empty string if everything is a-okay</returns>
        private string HandleSingleRow(int row, CompetitionDatabase finalDb, List<Person> personsToUseInBestOrder, bool noConsecutiveClubs, ref Random rand)
        {
            // Finds the target category for the row, gathers its persons unless a pot is given,
            // applies the row's start-order method, and only then replaces the category's persons
            // in finalDb. Any exception, including a null name cell read with ToString, ends in
            // the catch and returns an error string.
            try
            {
                string rowName = this[row, DATA_COLUMN_CATEGORY].Value.ToString();
                // Two candidate names: with a space, tried first, and without. Example: "H21" and
                // "A" give "H21 A", then "H21A". The row suffix is not trimmed here, unlike in
                // doCheck.
                string rowNameWithIndicator = rowName + " " + this[row, COLUMN_NAME].Value.ToString();
                string rowNameWithoutIndicator = rowName + this[row, COLUMN_NAME].Value.ToString();


                Category cat = finalDb.GetCategoryByNameOfCurrentDay(rowNameWithIndicator);
                if (cat == null)
                {
                    cat = finalDb.GetCategoryByNameOfCurrentDay(rowNameWithoutIndicator);
                    if (cat == null)
                    {
                        return GetString("CATEGORY_MISSING.Text") + " " + rowNameWithoutIndicator;
                    }
                }


                // cat2 is the source category from the grid and decides where persons are read.
                // cat is the target category in finalDb and decides start times and where persons
                // are written.
                Category cat2 = (Category)this[row, DATA_COLUMN_CATEGORY].Tag;

                FinalCategoryCreationEngine engine = new FinalCategoryCreationEngine();
                List<Person> sortedPersons = new List<Person>();
                List<Person> personsUsingChosenMethod;

                // If personsToUseInBestOrder is null, size alone determines what to do

                if (personsToUseInBestOrder == null)
                {
                    // Without a pot, the row's size decides: negative is an error, 0 reads the
                    // whole category, and a positive size takes that many persons.
                    int size = (int)this[row, COLUMN_SIZE].Value;

                    if (size < 0)
                    {
                        return GetString("WRONG_SIZE_IN_ROW.Text") + " " + row.ToString();
                    }
                    else if (size == 0)
                    {
                        // Select everyone from the category...
                        string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 1 AND 4", cat2.Id, Database.CurrentCompetitionDay.CompetitionDay);
                        Person[] persons = db.GetPersonsBySql(sqlCmd);
                        if (persons == null || persons.Length < 1)
                        {
                            return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row.ToString();
                        }

                        sortedPersons.AddRange(persons);
                        sortedPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                        // Select as many as needed
                        int num = 0;
                        personsUsingChosenMethod = engine.GetPersons(size, sortedPersons, ref num);
                    }
                    else
                    {
                        // With one subcategory, sizeToUse equals size. The picked persons are
                        // sorted again and passed once more through GetPersons with a fresh
                        // counter.
                        if (cat2.SubCategories.Count == 1)
                        {
                            // Select everyone from the category...
                            string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID", cat2.Id, Database.CurrentCompetitionDay.CompetitionDay);

                            int sizeToUse = Convert.ToInt32((double)size / (double)cat2.SubCategories.Count);    // Should work without a roundup since specification says final size has to be an even round number divisable by number of alternatives (subcategories).

                            Person[] persons = db.GetPersonsBySql(sqlCmd);
                            if (persons == null || persons.Length < 1)
                            {
                                return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row.ToString();
                            }

                            List<Person> personsToUseInBestOrder2 = new List<Person>();
                            personsToUseInBestOrder2.AddRange(persons);
                            personsToUseInBestOrder2.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.


                            // Select as many as needed
                            int num = 0;
                            List<Person> personsUsingChosenMethod2 = engine.GetPersons(sizeToUse, personsToUseInBestOrder2, ref num);

                            sortedPersons.AddRange(personsUsingChosenMethod2);
                            sortedPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                            int num2 = 0;
                            personsUsingChosenMethod = engine.GetPersons(size, sortedPersons, ref num2);

                        }
                        else
                        {
                            // With several subcategories, each sorted status 1 list gives an equal
                            // share with its own fresh counter. The shares are merged into one
                            // list.
                            List<List<Person>> personLists = new List<List<Person>>();
                            foreach (SubCategory subCat in cat2.SubCategories.Values)
                            {
                                string sqlCmd = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay);
                                Person[] persons = db.GetPersonsBySql(sqlCmd);
                                if (persons == null || persons.Length < 1)
                                {
                                    return GetString("NO_COMPETITORS_IN_CATEGORY.Text") + " " + row.ToString();
                                }

                                List<Person> subCatPersons = new List<Person>();
                                subCatPersons.AddRange(persons);
                                subCatPersons.Sort(new TimeComparer(true));    // Startnumber, shorter time first, slowest startnumber first.

                                personLists.Add(subCatPersons);
                            }

                            List<List<Person>> sizedPersonLists = new List<List<Person>>();

                            // Integer share per subcategory. Example: size 9 with 3 subcategories
                            // takes 3 from each.
                            int thisRowsSize = size / personLists.Count;    // Should work without a roundup since specification says final size has to be an even round number divisable by number of alternatives (subcategories).

                            for (int i = 0; i < personLists.Count; i++)
                            {
                                int num = 0;
                                List<Person> randomInBestOrder = engine.GetPersons(thisRowsSize, personLists[i], ref num);

                                sizedPersonLists.Add(randomInBestOrder);

                            }

                            personsUsingChosenMethod = engine.GetInBestOrder(sizedPersonLists, true);
                        }
                    }
                }
                else // A pot was made ready before, so we just reuse it instead of making a new pot
                {
                    // A pot prepared by ExecuteRows is used as it is. The row's size is not read
                    // on this path.
                    personsUsingChosenMethod = personsToUseInBestOrder;
                }


                // The method text is matched against the localized names. Each engine call uses
                // the target category's start interval and Id, plus the first subcategory's first
                // start time, minimum start number and course list, and reorders the list by ref.
                string method = this[row, COLUMN_METHOD].Value.ToString();
                if (method == GetString("METHOD_RANDOM.Text"))
                {
                    // Random order draws from the shared Random and honours the
                    // no-consecutive-clubs flag. Reversed order, below, uses neither.
                    if (!engine.Random(ref personsUsingChosenMethod, cat.SubCategories.Values[0].FirstStartTime, cat.StartingIntervalTime, cat.SubCategories.Values[0].MinCompetitorStartNumber, cat.Id, cat.SubCategories.Values[0].CourseIdList, noConsecutiveClubs, ref rand))
                    {
                        return GetString("RAFFLE_FAILED.Text") + " " + row.ToString();
                    }
                }
                else if (method == GetString("METHOD_REVERSED.Text"))
                {
                    if (!engine.Reverse(ref personsUsingChosenMethod, cat.SubCategories.Values[0].FirstStartTime, cat.StartingIntervalTime, cat.SubCategories.Values[0].MinCompetitorStartNumber, cat.Id, cat.SubCategories.Values[0].CourseIdList))
                    {
                        return GetString("REVERSE_FAILED.Text") + " " + row.ToString();
                    }
                }
                else if (method == GetString("METHOD_PURSUIT.Text"))
                {
                    // Pursuit reads the setting column again and rejects negative values. The
                    // TimeSpan it returns through out is not used afterwards.
                    int size = (int)this[row, COLUMN_ADDITIONAL].Value;

                    if (size < 0)
                    {
                        return GetString("INVALID_PURSUIT_SIZE.Text") + " " + row.ToString();
                    }

                    TimeSpan ts;
                    if (!engine.Pursuit(ref personsUsingChosenMethod, cat.SubCategories.Values[0].FirstStartTime, cat.StartingIntervalTime, cat.SubCategories.Values[0].MinCompetitorStartNumber, size, cat.Id, cat.SubCategories.Values[0].CourseIdList, false, out ts))
                    {
                        return GetString("PURSUIT_FAILED.Text") + " " + row.ToString();
                    }
                }
                else
                {
                    // Any method text other than random, reversed or pursuit lands here and is
                    // treated as wave, which needs a setting of at least 2.
                    int size = (int)this[row, COLUMN_ADDITIONAL].Value;

                    if (size < 2)
                    {
                        return GetString("INVALID_WAVE_SIZE.Text") + " " + row.ToString();
                    }

                    if (!engine.Wave(ref personsUsingChosenMethod, cat.SubCategories.Values[0].FirstStartTime, cat.StartingIntervalTime, cat.SubCategories.Values[0].MinCompetitorStartNumber, size, cat.Id, cat.SubCategories.Values[0].CourseIdList, noConsecutiveClubs, ref rand))
                    {
                        return GetString("WAVE_FAILED.Text") + " " + row.ToString();
                    }
                }

                // Go to the database and clean up this category.
                finalDb.RemoveAllPersonsOfCategory(cat.Id);


                // Each ordered person is added to finalDb. In the demo version, after each add the
                // whole day is counted again, and at 30 or more persons the method returns an
                // empty string, as on success, leaving the rest unadded.
                foreach (Person person in personsUsingChosenMethod)
                {
                    finalDb.AddNewPerson(person);

                    if (demoVersion)
                    {
                        Person[] persons = finalDb.GetAllPersonsOfCurrentDay();
                        if (persons != null && persons.Length >= 30)
                        {
                            return "";
                        }

                    }

                }

                return "";
            }

            catch (Exception ex)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationGrid::HandleSingleRow() : " + ex.Message);
                return "Error: HandleSingleRow() : " + ex.Message;
            }
        }


        #endregion Functions

        #region Constants
        /// <summary>
        /// Row 0 is the header row, which UpdateColumns rewrites. Data rows start at 1.
        /// </summary>
        private const int HEADER_ROW = 0;
        #endregion Constants
    }
}
