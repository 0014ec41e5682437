/*
 * Shows one or more competitors as rows of a SourceGrid and keeps everything needed to repair
 * their results in the Tag slots of each row's cells: the original and edited Person, punch
 * results, course control points, category and course, and recalculated values. Cell edits go
 * through OnCellValueChanged into the edited Person only. The context-menu handlers change
 * category or move or swap punch results between two competitors. They rebuild the grid with
 * ShowPersons, put the data into the Tags, call resultsManager.RecalculatobriRioForRow, show the
 * new values and then call Save. The accessor overrides at the end are how the base class and the
 * results manager read and write those Tag slots. Menu actions hold
 * RepairControl.shutdownLockObject while they run.
 */
using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid;

namespace ObriRio.RepairClient
{
    /// <summary>
    /// Grid for individual competitors; row 0 is the header and every loop over competitors starts
    /// at row 1. GetRelayPerson always returns null here.
    /// </summary>
    public class RepairGrid : RepairGridBase
    {
        #region DataProperties
        // Extra column indices, not displayed in grid, used to store extra data, like for which columns data shoulld be checked 
        private const int DATA_ORIGINAL_PERSON_COLUMN = 0;
        /// <summary>
        /// Each DATA_ index is used as this[row, index].Tag, so it shares a cell with the visible
        /// column of the same number; values live in Value and data in Tag. This slot holds the
        /// Person built with new Person(p), which receives all cell edits.
        /// </summary>
        private const int DATA_MODIFIED_PERSON_COLUMN = 1;
        /// <summary>
        /// Results array read from the database for the person; DoResultsSwap and DoResultsMove
        /// overwrite it with the array the person receives.
        /// </summary>
        private const int DATA_RESULTS_COLUMN = 2;
        /// <summary>
        /// SortedList of the course's control points; stays null when no single course can be
        /// resolved for the person.
        /// </summary>
        private const int DATA_CONTROLPOINTS_COLUMN = 3;
        /// <summary>
        /// Results array produced by recalculation, written by SetNewResults and read by
        /// GetResults(row, true); ClearNewResults resets it to null.
        /// </summary>
        private const int DATA_NEW_RESULTS_COLUMN = 4;
        /// <summary>
        /// Boxed bool from SetNewStatus; IsNewStatusOk treats null the same as false.
        /// </summary>
        private const int DATA_NEW_STATUS_COLUMN = 5;
        /// <summary>
        /// New result (handled seprately from actual person. When person & punches etc. data are saved, new result value will be saved as person's result value
        /// </summary>
        private const int DATA_NEW_TIME_COLUMN = 6;
        /// <summary>
        /// Category object, or null when the person's category id was not found in localDb.
        /// </summary>
        private const int DATA_CATEGORY_COLUMN = 7;
        /// <summary>
        /// Actual number of penalty seconds for competior (according to punches)
        /// </summary>
        private const int DATA_PENALTY_COLUMN = 8;
        /// <summary>
        /// New amount of penalty seconds for competitor. (When result recalculated, new penaltie(s) for competitor will be stored here. Only new result of penalty is stored in competitor when changes are saved.)
        /// </summary>
        private const int DATA_NEW_PENALTY_COLUMN = 9;
        /// <summary>
        /// Code of the course competitor has done (if he has done a loop course, e.g.),
        /// </summary>
        private const int DATA_PERSONS_COURSE_NAME = 10;
        /// <summary>
        /// Same Tag slot as COLUMN_PENALTY; ShowPersons writes the category name (with
        /// "-subcategory" when found) there through the COLUMN_PENALTY index.
        /// </summary>
        private const int DATA_PERSONS_CATEGORY_NAME = 11;
        /// <summary>
        /// Course object returned by GetCourse; left unset when the course is not resolved.
        /// </summary>
        private const int DATA_COURSE = 12;
        #endregion
        // Normal columns displayed on the grid 
        private const int COLUMN_CATEGORY = 0;
        /// <summary>
        /// Hidden by zero width unless at least one shown person has an own course.
        /// </summary>
        private const int COLUMN_COURSE = 1;
        private const int COLUMN_COMPNO = 2;
        private const int COLUMN_NAME = 3;
        private const int COLUMN_LICENSE = 4;
        private const int COLUMN_CARD = 5;
        private const int COLUMN_LOAN = 6;
        private const int COLUMN_OUTSIDE = 7;
        private const int COLUMN_CLUB = 8;
        private const int COLUMN_STARTTIME = 9;
        /// <summary>
        /// Its type is switched by UpdateResultColumnType according to timing accuracy.
        /// </summary>
        private const int COLUMN_RESULT = 10;
        /// <summary>
        /// Shows penalty seconds as colon-delimited text; hidden when no shown person has
        /// penalties.
        /// </summary>
        private const int COLUMN_PENALTY = 11;
        private const int COLUMN_STATUS = 12;
        private const int COLUMN_EXPLANATION = 13;
        /// <summary>
        /// Number of visible columns, used as loop bound and returned for ColumnTypes.Count.
        /// </summary>
        private const int COLUMN_COUNT = 14;

        /// <summary>
        /// Set by ShowPersons and used for category and course lookups and by the search and
        /// category dialogs.
        /// </summary>
        LocalCompetitionData localDb;

        /// <summary>
        /// Owning control; printing, database access and finish-time entry are delegated to it.
        /// </summary>
        RepairControl parent;
        public RepairGrid(Panel locationPanel, Control parentControl, ObriRio.UtilityClasses.ILanguageProvider langProvider, RepairControl parent, ObriRio.UtilityClasses.ILogProvider log)
        : base(locationPanel, parentControl, langProvider, log)
        {
            this.parent = parent;

            // Stick the grid to the same panel
            base.Anchor = locationPanel.Anchor;
        }

        #region Initializations
        /// <summary>
        /// Columns are added in index order, so the AddColumn order must match the COLUMN_
        /// constants; the type given decides the cell editor and the value type OnCellValueChanged
        /// casts to.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));

            // column course denotes competitor's course code if they've done a course other than that of their category (a loop course, e.g.) Usually empty
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            // Integer columns: OnCellValueChanged casts their Value straight to int.
            AddColumn(GetString("COLUMN_COMPETITION_NUMBER.Text"), typeof(int));
            AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
            AddColumn(GetString("COLUMN_LOAN_CARD.Text"), typeof(bool));
            AddColumn(GetString("OUTSIDE_COMPETITION_LETTER.Text"), typeof(bool));
            AddColumn(GetString("COLUMN_CLUB.Text"), typeof(string));
            AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
            AddColumn(GetString("COLUMN_RESULT.Text"), typeof(TimeSpan));
            AddColumn(GetString("COLUMN_PENALTY.Text"), typeof(string));
            // Status uses a combo editor; its text is mapped to a number by
            // GetStatusNumberFromText.
            AddColumn(GetString("COLUMN_STATUS.Text"), typeof(ObriRioGrid.ComboStandard));
            AddColumn(GetString("COLUMN_EXPLANATION.Text"), typeof(string));

            AllowSort = true;

            SetTooltipTexts();
        }        
        #endregion

        /// <summary>
        /// With ShortDistance accuracy the result column is a TimeSpan column; otherwise plain
        /// text. In both cases OnCellValueChanged parses the text through
        /// CalculationsHandler.ParseResultValue with the same timingAccuracy.
        /// </summary>
        private void UpdateResultColumnType()
        {
            Type t = typeof(string);
            if (timingAccuracy == Competition.TimingAccuracy.Second)
            {
                t = typeof(TimeSpan);
            }

            SetColumnType(t, COLUMN_RESULT);
        }

        /// <summary>
        /// Prefixes the message as "RepairGrid::Name() message"; nothing is written when no log
        /// provider was given.
        /// </summary>
        private void Log(string functionName, string message)
        {
            string text = "RepairGrid::" + functionName + "() " + message;

            if (log != null)
            {
                log.FireLog(text);
            }
        }

        /// <summary>
        /// Applies minimum widths after the base sizing and then adds 10 pixels to every column.
        /// The penalty and course columns are set last, so they end at exactly 65/75 or 0. Example:
        /// status sized to 90 becomes 110, then 120.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();

            // Column 3 is COLUMN_NAME, given at least 155 pixels.
            if (Columns[3].Width < 155)
                Columns[3].Width = 155;

            // Add some space to the columns                        
            if (Columns[COLUMN_STATUS].Width < 110)
                Columns[COLUMN_STATUS].Width = 110;
            if (Columns[COLUMN_EXPLANATION].Width < 100)
                Columns[COLUMN_EXPLANATION].Width = 100;

            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                Columns[i].Width = Columns[i].Width + 10;
            }

            // Hidden columns keep their place with a blank header and zero width, so all column
            // indices stay fixed.
            if (showPenaltyColumn)
            {
                this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
                Columns[COLUMN_PENALTY].Width = 65;
            }
            else
            {
                this[0, COLUMN_PENALTY].Value = "";
                Columns[COLUMN_PENALTY].Width = 0;
            }
            // showCourseColumn is set in ShowPersons when any row has a course name.
            if (showCourseColumn)
            {
                this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
                Columns[COLUMN_COURSE].Width = 75;
            }
            else
            {
                this[0, COLUMN_COURSE].Value = "";
                Columns[COLUMN_COURSE].Width = 0;
            }
        }

        /// <summary>
        /// Only the status column gets a tooltip.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_STATUS, GetString("TOOLTIP_REPAIR_COLUMN_STATUS.Text"));
        }

        /// <summary>
        /// Rewrites header row 0 by literal index 0–13, which must stay in step with the COLUMN_
        /// constants. AutoSizeCells then blanks the penalty and course headers again if those
        /// columns are hidden.
        /// </summary>
        private void UpdateColumns()
        {
            this[0, 0].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, 1].Value = GetString("COLUMN_COURSE.Text");
            this[0, 2].Value = GetString("COLUMN_COMPETITION_NUMBER.Text");
            this[0, 3].Value = GetString("COLUMN_NAME.Text");
            this[0, 4].Value = GetString("COLUMN_LICENSE.Text");
            this[0, 5].Value = GetString("COLUMN_CARD.Text");
            this[0, 6].Value = GetString("COLUMN_LOAN_CARD.Text");
            this[0, 7].Value = GetString("OUTSIDE_COMPETITION_LETTER.Text");
            this[0, 8].Value = GetString("COLUMN_CLUB.Text");
            this[0, 9].Value = GetString("COLUMN_START_TIME.Text");
            this[0, 10].Value = GetString("COLUMN_RESULT.Text");
            this[0, 11].Value = GetString("COLUMN_PENALTY.Text");
            this[0, 12].Value = GetString("COLUMN_STATUS.Text");
            this[0, 13].Value = GetString("COLUMN_EXPLANATION.Text");

            AutoSizeCells();
        }

        /// <summary>
        /// Maps the base class's column kinds to this grid's indices; any kind without a case, the
        /// course column among them, gives -1.
        /// </summary>
        protected override int GetColumn(ColumnTypes col)
        {
            switch (col)
            {
                case ColumnTypes.Card:
                    return COLUMN_CARD;                    
                case ColumnTypes.Category:
                    return COLUMN_CATEGORY;
                case ColumnTypes.Club:
                    return COLUMN_CLUB;
                case ColumnTypes.CompNo:
                    return COLUMN_COMPNO;
                case ColumnTypes.Count:
                    return COLUMN_COUNT;
                case ColumnTypes.Explanation:
                    return COLUMN_EXPLANATION;
                case ColumnTypes.License:
                    return COLUMN_LICENSE;
                case ColumnTypes.Loan:
                    return COLUMN_LOAN;
                case ColumnTypes.Name:
                    return COLUMN_NAME;
                case ColumnTypes.Outside:
                    return COLUMN_OUTSIDE;
                case ColumnTypes.Penalty:
                    return COLUMN_PENALTY;                    
                case ColumnTypes.Result:
                    return COLUMN_RESULT;
                case ColumnTypes.Starttime:
                    return COLUMN_STARTTIME;
                case ColumnTypes.Status:
                    return COLUMN_STATUS;                    
                default:
                    return -1;                    
            }
        }

        /// <summary>
        /// Limits typed length for the free-text columns by casting the cell editor to the
        /// SourceGrid TextBox editor and its control to a WinForms TextBox; other columns are left
        /// unchanged.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NAME:
                    // Allow extra long names
                    ((TextBox)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 50;
                    break;
                case COLUMN_CLUB:
                    ((TextBox)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 30;
                    break;
                case COLUMN_EXPLANATION:
                    ((TextBox)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 100;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called on language change: headers, tooltip, then sizing.
        /// </summary>
        protected override void UpdateLanguage()
        {
            // Update headers
            UpdateColumns();
            SetTooltipTexts();

            AutoSizeCells();
        }

        #region Public Functions
        /// <summary>
        /// Grid shows only one person at a time. If multiple persons are given as parameter, only the first person of set will be displayed
        /// </summary>
        public void ShowPersons(Person[] persons, LocalCompetitionData localDb, CompetitionDatabase db)
        {
            // localDb is stored before the empty check, so even an empty call replaces it while
            // leaving an empty grid.
            this.localDb = localDb;
            ClearGrid();

            if (persons == null || persons.Length == 0)
                return;

            // Accuracy is taken before rows are filled so that the result column already has the
            // fitting type.
            timingAccuracy = localDb.timingAccuracy;
            UpdateResultColumnType();

            // Reset column setting so that they'll be recalculated
            showPenaltyColumn = false;
            showCourseColumn = false;

            // The penalty and course visibility flags are accumulated across all persons and used
            // by AutoSizeCells after the loop.
            foreach (Person p in persons)
            {                
                int rowNum = AddRow();
                // Set normal data for the row
                Category cat = null;
                // Category text is "category-subcategory" when the subcategory is found, e.g.
                // "M21" with sub "A" gives "M21-A"; an unknown category shows "?".
                if (localDb.categories.TryGetValue(p.CategoryId, out cat))
                {
                    string catName = cat.Name;
                    if (p.SubCategoryId > 0)
                    {
                        SubCategory subCategory = cat.SubCategories.Values.Where(sb => sb.Id == p.SubCategoryId).FirstOrDefault();
                        if (subCategory != null)
                        {
                            catName += "-" + subCategory.Name;
                        }
                    }
                    this[rowNum, COLUMN_CATEGORY].Value = catName;
                }
                else
                {
                    this[rowNum, COLUMN_CATEGORY].Value = "?";
                    cat = null;
                }

                // The visible course name comes from localDb, while the course data below comes
                // from the database.
                this[rowNum, COLUMN_COURSE].Value = "";
                if (p.CourseId > 0)
                {
                    Course course = null;
                    if (localDb.courses.TryGetValue(p.CourseId, out course))
                    {
                        this[rowNum, COLUMN_COURSE].Value = course.Name;
                        showCourseColumn = true;
                    }
                }

                // Punch results are read per person from the database at display time.
                Results[] results = db.GetResultsOfPerson(p.Id);
                // Courses and controls are set later
                this[rowNum, DATA_CONTROLPOINTS_COLUMN].Tag = null;

                // Course resolution order: the person's own course; else a subcategory with
                // exactly one course; else a category with exactly one subcategory that has
                // exactly one course. In any other case the control points stay null.
                if (p.CourseId > 0)
                {
                    Course cr = db.GetCourseByPrimaryKey(p.CourseId);
                    if (cr != null)
                    {
                        this[rowNum, DATA_CONTROLPOINTS_COLUMN].Tag = cr.ControlPoints;
                        this[rowNum, DATA_PERSONS_COURSE_NAME].Tag = cr.Name;
                        this[rowNum, DATA_COURSE].Tag = cr;                        
                    }
                }
                else if (p.SubCategoryId > 0)
                {
                    Course[] courses = db.GetCoursesOfSubcategory(p.SubCategoryId);
                    if (courses != null && courses.Length == 1)
                    {
                        this[rowNum, DATA_CONTROLPOINTS_COLUMN].Tag = courses[0].ControlPoints;
                        this[rowNum, DATA_PERSONS_COURSE_NAME].Tag = courses[0].Name;
                        this[rowNum, DATA_COURSE].Tag = courses[0];
                    }
                }
                else if (cat != null && cat.SubCategories.Count == 1)
                {
                    Course[] courses = db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
                    if (courses != null && courses.Length == 1)
                    {
                        this[rowNum, DATA_CONTROLPOINTS_COLUMN].Tag = courses[0].ControlPoints;
                        this[rowNum, DATA_PERSONS_COURSE_NAME].Tag = courses[0].Name;
                        this[rowNum, DATA_COURSE].Tag = courses[0];
                    }
                }
                // Category is read-only here; it is changed only through the move-to-category
                // menu.
                this[rowNum, COLUMN_CATEGORY].Editor.EnableEdit = false;
                
                // With penalties the cell shows their time and gets a penalty menu. Without
                // penalties it stays empty but gets an increase-penalty menu when the category
                // uses penalties.
                if (p.PenaltyCount > 0)
                {
                    this[rowNum, COLUMN_PENALTY].Value = ObriRio.UtilityClasses.Utilities.GetTimeFromSecondsWithColonDelimiter(p.PenaltyCount, false, false);
                    AddPenaltyPopUpMenu(rowNum, COLUMN_PENALTY);
                    showPenaltyColumn = true;
                }
                else
                {
                    if (cat != null && cat.Penalty > 0)
                        AddIncreasePenaltyPopUpMenu(rowNum, COLUMN_PENALTY);

                    this[rowNum, COLUMN_PENALTY].Value = "";
                }
                // This Tag is the slot named DATA_PERSONS_CATEGORY_NAME; the subcategory is looked
                // up here by dictionary key.
                this[rowNum, COLUMN_PENALTY].Tag = cat != null ? cat.Name : "?";
                if (cat != null && p.SubCategoryId > 0 && cat.SubCategories.ContainsKey(p.SubCategoryId))
                    this[rowNum, COLUMN_PENALTY].Tag = cat.Name + "-" + cat.SubCategories[p.SubCategoryId].Name;
                // Current penalty seconds, read back through GetCurrentPenalty.
                this[rowNum, DATA_PENALTY_COLUMN].Tag = p.PenaltyCount;
                this[rowNum, COLUMN_PENALTY].Editor.EnableEdit = false;
                this[rowNum, COLUMN_COURSE].Editor.EnableEdit = false;
                // The original Person is kept unchanged for comparison while edits go to the
                // Person built from it.
                this[rowNum, DATA_ORIGINAL_PERSON_COLUMN].Tag = p;
                this[rowNum, DATA_MODIFIED_PERSON_COLUMN].Tag = new Person(p);                
                this[rowNum, DATA_RESULTS_COLUMN].Tag = results;
                this[rowNum, DATA_CATEGORY_COLUMN].Tag = cat;

                this[rowNum, COLUMN_COMPNO].Value = p.CompNo;
                this[rowNum, COLUMN_NAME].Value = p.Name;
                this[rowNum, COLUMN_LICENSE].Value = p.License;
                this[rowNum, COLUMN_CARD].Value = p.CardNo;
                this[rowNum, COLUMN_LOAN].Value = p.LoanCard;
                // Any Outsider value above zero shows as checked.
                if (p.Outsider > 0)
                    this[rowNum, COLUMN_OUTSIDE].Value = true;
                else
                    this[rowNum, COLUMN_OUTSIDE].Value = false;
                this[rowNum, COLUMN_CLUB].Value = p.Club;

                SetValue(rowNum, COLUMN_STARTTIME, p.StartTime);

                int res = 0;
                // ResultTime shouldn't be 0 (it means that result is NULL in database)
                if (p.ResultTime > 0)
                    res = p.ResultTime;

                SetValueToResultCol(rowNum, COLUMN_RESULT, res);

                // The status number is converted to its display text.
                this[rowNum, COLUMN_STATUS].Value = GetStatusTextFromStatus(p.CheckingStatus, false, false);

                this[rowNum, COLUMN_EXPLANATION].Value = p.CheckingDescription;

                // The extra add-penalty menu item appears only for categories with a penalty.
                AddPopUpMenu(rowNum, cat != null && cat.Penalty > 0);
            }
            // Sizing runs after all rows so the penalty and course flags are final.
            AutoSizeCells();
        }

        /// <summary>
        /// Returns false to reject an edit and true to accept it. Only the edited Person in
        /// DATA_MODIFIED_PERSON_COLUMN changes. Any exception, such as a failed cast, is logged and
        /// treated as a rejection.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            try
            {
                // Checking sheet and penalty values may be changed, so get the edited person
                Person p = (Person)this[row, DATA_MODIFIED_PERSON_COLUMN].Tag;

                switch (col)
                {
                    // Competition number and license must be positive; a null value rejects the
                    // edit.
                    case COLUMN_COMPNO:
                        if (this[row, col].Value == null)
                            return false;
                        int cno = (int)this[row, col].Value;
                        if (cno <= 0)
                            return false;
                        p.CompNo = cno;
                        break;
                    case COLUMN_NAME:
                        if (this[row, col].Value == null)
                            return false;
                        string name = this[row, col].Value.ToString();
                        if (name.Length <= 0)
                            return false;
                        p.Name = name;
                        break;
                    case COLUMN_LICENSE:
                        if (this[row, col].Value == null)
                            return false;
                        int lic = (int)this[row, col].Value;
                        if (lic <= 0)
                            return false;
                        p.License = lic;
                        break;
                    // Card number 0 is accepted; only negative numbers are rejected.
                    case COLUMN_CARD:
                        if (this[row, col].Value == null)
                            return false;
                        int card = (int)this[row, col].Value;
                        if (card < 0)
                            return false;
                        p.CardNo = card;
                        break;
                    case COLUMN_LOAN:
                        if (this[row, col].Value == null)
                            return false;
                        bool loan = (bool)this[row, col].Value;
                        p.LoanCard = loan;
                        break;
                    case COLUMN_OUTSIDE:
                        if (this[row, col].Value == null)
                            return false;
                        if ((bool)this[row, col].Value)
                            p.Outsider = 1;
                        else
                            p.Outsider = 0;
                        break;
                    case COLUMN_CLUB:
                        if (this[row, col].Value == null)
                            return false;
                        if (this[row, col].Value.ToString().Length <= 0)
                            return false;
                        p.Club = ((string)this[row, col].Value);
                        break;
                    // An empty or whitespace start time clears it to null. Other text must parse
                    // as a short time string, or the edit is rejected.
                    case COLUMN_STARTTIME:
                        if (this[row, col].Value == null || String.IsNullOrWhiteSpace(this[row, col].Value.ToString()))
                        {
                            p.StartTime = null;
                        }
                        else
                        {
                            TimeSpan startTime = TimeSpan.Zero;
                            if (Utilities.GetTimeFromShortString(this[row, col].Value.ToString(), true, out startTime))
                                p.StartTime = startTime;
                            else
                                return false;
                        }
                        break;
                    // The text is parsed according to timingAccuracy into an int result value;
                    // parse failure rejects the edit.
                    case COLUMN_RESULT:
                        if (this[row, col].Value == null)
                            return false;
                        
                        int result;
                        if (!CalculationsHandler.ParseResultValue(this[row, col].Value.ToString(), out result, timingAccuracy))
                            return false;

                        p.ResultTime = result;
                        break;                    
                    // Unknown status text (negative number) is rejected. The cell is rewritten
                    // with the canonical text for the chosen status.
                    case COLUMN_STATUS:
                        if (this[row, col].Value == null)
                            return false;

                        string text = this[row, col].Value.ToString();
                        int status = GetStatusNumberFromText(text);

                        if (status < 0)
                            return false;

                        this[row, col].Value = GetStatusTextFromStatus(status, false, false);

                        // Changing to status 0 while a result time exists asks
                        // QueryAndClearResults first; if that returns false the edit is rejected
                        // and the status is kept.
                        if (p.CheckingStatus != status && status == 0 && p.ResultTime > 0)
                        {
                            if (!QueryAndClearResults(p, row, COLUMN_RESULT, COLUMN_PENALTY))
                                return false;
                        }

                        p.CheckingStatus = status;
                        break;
                    // Explanation is never rejected; null becomes an empty string.
                    case COLUMN_EXPLANATION:
                        {
                            string explanation = "";
                            if (this[row, col].Value != null)
                                explanation = this[row, col].Value.ToString();

                            p.CheckingDescription = explanation;
                        }
                        break;                    
                }
                
                // p is the same object read from this Tag at the start.
                this[row, DATA_MODIFIED_PERSON_COLUMN].Tag = p;
                return true;
            }
            catch (Exception ex)
            {
                Log("OnCellValueChanged", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds 7 items, or 8 with the add-penalty item; handlers act on the selected row.
        /// </summary>
        private void AddPopUpMenu(int row, bool penalty)
        {
            RepairMenuItem[] menus = new RepairMenuItem[7];

            if (penalty)
                menus = new RepairMenuItem[8];

            menus[0] = new RepairMenuItem(GetString("PRINT_PUNCHES.Text"), this.Font);
            menus[0].Click += new EventHandler(MenuItemPrintPuncesClick);

            menus[1] = new RepairMenuItem(GetString("PRINT_SPLITS.Text"), this.Font);
            menus[1].Click += new EventHandler(MenuItemPrintSplitTimesClick);

            menus[2] = new RepairMenuItem(GetString("PRINT_COMPETITOR_DETAILS.Text"), this.Font);
            menus[2].Click += new EventHandler(MenuItemPrintCompetitorDetailsClick);

            menus[3] = new RepairMenuItem(GetString("PRINT_PERSONS_EMIT_SPIKES.Text"), this.Font);
            menus[3].Click += new EventHandler(MenuItemPrintEmitSpikes);

            menus[4] = new RepairMenuItem(GetString("MOVE_TO_CATEGORY.Text"), this.Font);
            menus[4].Click += new EventHandler(MenuItemMoveToCategoryClick);
            menus[5] = new RepairMenuItem(GetString("ENTER_FINISH_TIME.Text"), this.Font);
            menus[5].Click += new EventHandler(MenuItemEnterFinishTimeClick);
            menus[6] = new RepairMenuItem(GetString("MOVE_PUNCHES_TO_ANOTHER_PERSON.Text"), this.Font);
            menus[6].Click += new EventHandler(MenuItemChangeResultToAnotherCompetitor);

            if (penalty)
            {
                menus[7] = new RepairMenuItem(GetString("ADD_PENALTY.Text"), this.Font);
                menus[7].Click += new EventHandler(MenuItemIncreasePenaltyClick);
            }

            PopupMenu pm = new PopupMenu(this, menus);
            // The penalty column is skipped because ShowPersons gives it its own penalty menus.
            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                if (i != COLUMN_PENALTY) // Don't show pop up menu on penalty column
                    this[row, i].AddController(pm);
            }
        }

        /// <summary>
        /// Moves or swaps punch results between the selected competitor and one chosen through a
        /// search dialog. Returns at once when nothing or only the header is selected.
        /// </summary>
        private void MenuItemChangeResultToAnotherCompetitor(object sender, EventArgs e)
        {
            if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1)
                return;

            // The shutdown lock is held through the dialogs and the save; finally releases it on
            // every return path.
            System.Threading.Monitor.Enter(RepairControl.shutdownLockObject);
            try
            {
                int row = Selection.ActivePosition.Row;
                Person selectedPerson = (Person)this[row, DATA_ORIGINAL_PERSON_COLUMN].Tag;
                CompetitionDatabase db = parent.GetDatabase();

                // Source results are read again from the database, not from the grid; without
                // results the user is told and nothing changes.
                Results[] results = db.GetResultsOfPerson(selectedPerson.Id);
                if (results == null || results.Length < 1)
                {
                    Utilities.OkMessageBox(GetString("COMPETITOR_HAS_NO_RESULTS.Text"), MessageBoxIcon.Information);
                    return;
                }

                PersonSearchForm searchForm = new PersonSearchForm(localDb, GetString("SEARCH_DID_NOT_FIND_ANY.Text"));

                langProvider.ChangeLanguage(searchForm);

                if (searchForm.ShowDialog() == DialogResult.OK)
                {
                    Person foundPerson = searchForm.SelectedPerson;
                    // Check that person was selected and that person is not the same as source
                    if (foundPerson == null || foundPerson.Id == selectedPerson.Id)
                        return;

                    // Target is reloaded from the database so its stored state is used in the move
                    // or swap.
                    foundPerson = db.GetPersonByPrimaryKey(foundPerson.Id);
                    Results[] targetResults = db.GetResultsOfPerson(foundPerson.Id);

                    // A null array means the target has no results and they are moved without
                    // asking. Any non-null array, even empty, leads to the question: Yes swaps, No
                    // moves, Cancel does nothing.
                    if (targetResults == null)
                    {
                        DoResultsMove(selectedPerson, results, foundPerson, db);
                    }
                    else
                    {
                        DialogResult res = Utilities.MessageBox(String.Format(GetString("SWAP_RESULTS.Text"), foundPerson.Name, selectedPerson.Name), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        if (res == DialogResult.Yes)
                        {
                            DoResultsSwap(selectedPerson, results, foundPerson, targetResults, db);
                        }
                        else if (res == DialogResult.No)
                        {
                            DoResultsMove(selectedPerson, results, foundPerson, db);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // On error the grid and every pending recalculated value are cleared before the
                // message is shown.
                ClearGrid();
                ClearNewResults();
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                System.Threading.Monitor.Exit(RepairControl.shutdownLockObject);
            }
        }

        private void MenuItemPrintPuncesClick(object sender, EventArgs e)
        {
            parent.PrintPunches();
        }

        /// <summary>
        /// relayPerson is ignored; only person, category and course are passed on.
        /// </summary>
        protected override void PrintCompetitorDetails(Person person, string category, string course, ObriRio.DataAccessLayer.RelayPerson relayPerson)
        {
            parent.PrintCompetitorDetails(person, category, course);
        }

        /// <summary>
        /// Changes a competitor's category, subcategory or course through CategoryChangeForm and
        /// saves it. When the competitor has results they are recalculated for the new course
        /// first. Returns when pending grid edits are reported by CheckOtherChanges.
        /// </summary>
        private void MenuItemMoveToCategoryClick(object sender, EventArgs e)
        {
            if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1)
                return;

            System.Threading.Monitor.Enter(RepairControl.shutdownLockObject);
            try
            {
            if (CheckOtherChanges())
                return;
            
            int row = Selection.ActivePosition.Row;
            // The original Person object from the Tag is changed directly.
            Person personToMove = (Person)this[row, DATA_ORIGINAL_PERSON_COLUMN].Tag;
            
            int oldPersonCatId = personToMove.CategoryId;
            int oldPersonSubCategoryId = personToMove.SubCategoryId;

            CategoryChangeForm catForm = new CategoryChangeForm(personToMove.CategoryId, personToMove.SubCategoryId, personToMove.CourseId, localDb);
            langProvider.ChangeLanguage(catForm);

            if (catForm.ShowDialog() == DialogResult.OK)
            {
                Category selectedCat = catForm.NewCategory;
                SubCategory selectedSubCat = catForm.NewSubCategory;
                Course selectedCourse = catForm.NewCourse;
                bool setModified = false;
                
                // A null subcategory or course from the dialog clears that id to 0 when it was
                // set; a null category leaves the category as it is.
                if (selectedCat != null && personToMove.CategoryId != selectedCat.Id)
                {
                    setModified = true;
                    personToMove.CategoryId = selectedCat.Id;
                }
                if (selectedSubCat != null)
                {
                    if (personToMove.SubCategoryId != selectedSubCat.Id)
                    {
                        setModified = true;
                        personToMove.SubCategoryId = selectedSubCat.Id;
                    }
                }
                else
                    if (personToMove.SubCategoryId > 0)
                    {
                        setModified = true;
                        personToMove.SubCategoryId = 0;
                    }
                if (selectedCourse != null)
                {
                   
                    if (personToMove.CourseId != selectedCourse.Id)
                    {
                        setModified = true;
                        personToMove.CourseId = selectedCourse.Id;

                    }
                }
                else
                    if (personToMove.CourseId > 0)
                    {
                        setModified = true;
                        personToMove.CourseId = 0;
                    }                

                if (!setModified)
                    // Selected values where same as old values --> no need to continue
                    return;

                // When the category is unchanged, 0 is passed as the old category to the change
                // message.
                if (oldPersonCatId == personToMove.CategoryId)
                    oldPersonCatId = 0;

                PersonWrapper modifiedPerson = null;
                List<WakeupMessage> changeMessages = new List<WakeupMessage>();
                // The change message is built before the confirmation and is dropped if the user
                // answers No.
                string changeMessage = WakeUpMessagesHelper.FormatCategoryChangeMessage(personToMove.Id, oldPersonCatId, oldPersonSubCategoryId, personToMove.CategoryId, personToMove.SubCategoryId, personToMove.CourseId);

                WakeupMessage msg = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_CATEGORY_CHANGE, changeMessage);
                changeMessages.Add(msg);
                DialogResult res = Utilities.MessageBox(GetString("CONFIRM_CATEGORY_CHANGE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                
                if (res == DialogResult.No)
                    return;


                CompetitionDatabase db = parent.GetDatabase();
                
                //Test if person has results. If yes, ask if category change should erase results or not.
                // If no, simply move person
                if (PersonHasResults(personToMove, row))
                {
                    res = Utilities.MessageBox(GetString("CONFIRM_CATEGORY_CHANGE_WHEN_RESULTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (res == DialogResult.No)
                        return;

                    this[row, DATA_CATEGORY_COLUMN].Tag = selectedCat;

                    // Same course resolution order as ShowPersons, but only the control points
                    // slot is refreshed here; DATA_COURSE keeps its earlier value.
                    if (personToMove.CourseId > 0)
                    {
                        Course cr = db.GetCourseByPrimaryKey(personToMove.CourseId);
                        if (cr != null)
                        {
                            this[row, DATA_CONTROLPOINTS_COLUMN].Tag = cr.ControlPoints;
                        }
                    }
                    else if (personToMove.SubCategoryId > 0)
                    {
                        Course[] courses = db.GetCoursesOfSubcategory(personToMove.SubCategoryId);
                        if (courses != null && courses.Length == 1)
                        {
                            this[row, DATA_CONTROLPOINTS_COLUMN].Tag = courses[0].ControlPoints;
                        }
                    }
                    else if (selectedCat != null && selectedCat.SubCategories.Count == 1)
                    {
                        Course[] courses = db.GetCoursesOfSubcategory(selectedCat.SubCategories.Values[0].Id);
                        if (courses != null && courses.Length == 1)
                        {
                            this[row, DATA_CONTROLPOINTS_COLUMN].Tag = courses[0].ControlPoints;
                        }
                    }
                    
                    

                    // An empty string means success. On failure the grid is cleared, the penalty
                    // column hidden and nothing saved.
                    string checkResult = resultsManager.RecalculatobriRioForRow(row, false);
                    if (checkResult != "")
                    {
                        Utilities.OkMessageBox("Error: " + checkResult, MessageBoxIcon.Information);                        
                        ClearGrid();
                        showPenaltyColumn = false;
                        AutoSizeCells();
                        return;
                    }
                    
                    // Recalculated penalty, status and time are copied onto the person. A false
                    // new status leaves the current status unchanged.
                    if (this[row, DATA_NEW_PENALTY_COLUMN].Tag != null)
                        personToMove.PenaltyCount = (int)this[row, DATA_NEW_PENALTY_COLUMN].Tag;
                    if (this[row, DATA_NEW_STATUS_COLUMN].Tag != null && (bool)this[row, DATA_NEW_STATUS_COLUMN].Tag)
                        personToMove.CheckingStatus = Person.CHECKING_STATUS_OK;
                    if (this[row, DATA_NEW_TIME_COLUMN].Tag != null)
                        personToMove.ResultTime = (int)this[row, DATA_NEW_TIME_COLUMN].Tag;

                    // The wrapper carries the recalculated results to save; without results it
                    // carries null.
                    modifiedPerson = new PersonWrapper(personToMove, (Results[])this[row, DATA_NEW_RESULTS_COLUMN].Tag);
                }
                else
                {
                    // Person has no results, just modify
                    modifiedPerson = new PersonWrapper(personToMove, null);
                }

                if (modifiedPerson == null)
                    return;

                // DoModify gets a single person keyed by id, plus the category-change message.
                Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();
                persons.Add(personToMove.Id, modifiedPerson);
                DoModify(persons, changeMessages, db);
            }
            return;
            }
            catch (Exception ex)
            {
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                System.Threading.Monitor.Exit(RepairControl.shutdownLockObject);
            }
        }

        /// <summary>
        /// Swaps punch results between two competitors. Both are shown in rows 1 and 2, each row is
        /// recalculated with the other's results, and the result is saved; any failure clears the
        /// grid and stops before saving.
        /// </summary>
        private void DoResultsSwap(Person sourcePerson, Results[] sourcePersonResults, Person targetPerson, Results[] targetPersonResults, CompetitionDatabase db)
        {
            Person p1Org = new Person(sourcePerson);
            Person p2Org = new Person(targetPerson);

            Person[] persons = new Person[2];

            // targetPerson's reading time is overwritten first, so the source takes the target's
            // old value from the copy p2Org.
            targetPerson.CardReadingTime = sourcePerson.CardReadingTime;
            sourcePerson.CardReadingTime = p2Org.CardReadingTime;

            // Both start as missing; the status becomes OK instead when the person's category uses
            // penalties.
            sourcePerson.CheckingStatus = Person.CHECKING_STATUS_DISQ;
            targetPerson.CheckingStatus = Person.CHECKING_STATUS_DISQ;

            Category cat = null;
            if (localDb.categories.TryGetValue(targetPerson.CategoryId, out cat) && cat.Penalty > 0)
                targetPerson.CheckingStatus = Person.CHECKING_STATUS_OK;
            if (localDb.categories.TryGetValue(sourcePerson.CategoryId, out cat) && cat.Penalty > 0)
                sourcePerson.CheckingStatus = Person.CHECKING_STATUS_OK;

            persons[0] = sourcePerson;
            persons[1] = targetPerson;

            // ShowPersons reloads results from the database, which still have their old owners, so
            // the Tags below must be written afterwards.
            ShowPersons(persons, localDb, db);

            // PersonId is switched on the result objects so that the save stores them under the
            // new owner.
            for (int i = 0; i < sourcePersonResults.Length; i++)
            {
                sourcePersonResults[i].PersonId = targetPerson.Id;
            }

            for (int i = 0; i < targetPersonResults.Length; i++)
            {
                targetPersonResults[i].PersonId = sourcePerson.Id;
            }

            // Update punches so that recalculations will use the new punches row
            this[1, DATA_ORIGINAL_PERSON_COLUMN].Tag = p1Org;
            this[1, DATA_MODIFIED_PERSON_COLUMN].Tag = sourcePerson;
            this[1, DATA_RESULTS_COLUMN].Tag = targetPersonResults;

            this[2, DATA_ORIGINAL_PERSON_COLUMN].Tag = p2Org;
            this[2, DATA_MODIFIED_PERSON_COLUMN].Tag = targetPerson;
            this[2, DATA_RESULTS_COLUMN].Tag = sourcePersonResults;

            // Each row is recalculated and shown before the next; an error message stops
            // everything before Save.
            string checkResult = resultsManager.RecalculatobriRioForRow(1, false);
            if (checkResult != "")
            {
                Utilities.OkMessageBox(checkResult, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;                
            }
            ShowNewResultsForRow(1);

            checkResult = resultsManager.RecalculatobriRioForRow(2, false);
            if (checkResult != "")
            {
                Utilities.OkMessageBox(checkResult, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
            ShowNewResultsForRow(2);

            // Save returns an empty string on success; the second argument is passed as null.
            string result = Save(db, null);
            if (result != "")
            {
                Utilities.OkMessageBox(result, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
        }

        /// <summary>
        /// Moves all punch results to the target, who may have none. The source is reset to no card
        /// reading, status 0, no penalty and no result. Only the target row is recalculated before
        /// saving.
        /// </summary>
        private void DoResultsMove(Person sourcePerson, Results[] sourcePersonResults, Person targetPerson, CompetitionDatabase db)
        {
            Person p1Org = new Person(sourcePerson);

            Person[] persons = new Person[2];

            targetPerson.CardReadingTime = sourcePerson.CardReadingTime;
            sourcePerson.CardReadingTime = DateTime.MinValue;
            sourcePerson.CheckingStatus = 0;
            sourcePerson.PenaltyCount = 0;
            sourcePerson.ResultTime = 0;

            targetPerson.CheckingStatus = Person.CHECKING_STATUS_DISQ;
            Category cat = null;
            if (localDb.categories.TryGetValue(targetPerson.CategoryId, out cat) && cat.Penalty > 0)
                targetPerson.CheckingStatus = Person.CHECKING_STATUS_OK;

            persons[0] = sourcePerson;
            persons[1] = targetPerson;

            ShowPersons(persons, localDb, db);

            // Row 1 gets an empty new-results array and no current results, so the source is left
            // with no results.
            this[1, DATA_ORIGINAL_PERSON_COLUMN].Tag = p1Org;
            this[1, DATA_MODIFIED_PERSON_COLUMN].Tag = sourcePerson;
            this[1, DATA_NEW_RESULTS_COLUMN].Tag = new Results[0];
            this[1, DATA_RESULTS_COLUMN].Tag = null;

            // Results are reassigned to the target and put in row 2 before recalculation.
            for (int i = 0; i < sourcePersonResults.Length; i++)
            {
                sourcePersonResults[i].PersonId = targetPerson.Id;
            }
            this[2, DATA_RESULTS_COLUMN].Tag = sourcePersonResults;

            string checkResult = resultsManager.RecalculatobriRioForRow(2, false);
            
            if (checkResult != "")
            {
                Utilities.OkMessageBox(checkResult, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
            ShowNewResultsForRow(2);

            string result = Save(db, null);
            if (result != "")
            {
                Utilities.OkMessageBox(result, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
        }
       
        /// <summary>
        /// Changes people's starttime by amount of seconds (or time in general)
        /// </summary>
        /// <param name="amount">amount of seconds to change the time</param>
        /// <param name="earlier">if true, times are changed earlier by amount (which is a negative value)</param>
        public void ChangeStarttime(TimeSpan amount, bool earlier, CompetitionDatabase db)
        {
            if (amount.Ticks == 0 || this.Rows.Count < 2)
                return;

            // Start asking general questions if there are any other changes in the grid? If answer is yes, quit.
            // Then ask question whether time change should cause results re-calculation. If yes, calculate results for the
            // row, if answer is no, just change the startime
            bool recalc = false;
            // Pending edits stop the shift.
            if (CheckOtherChanges())
                return;

            // The question is asked once, for the first row with results. Cancel aborts; Yes
            // applies recalculation to all rows with results; No shifts times only.
            for (int i = 1; i < this.Rows.Count; i++)
            {
                Person p = (Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag;
                if (PersonHasResults(p, i))
                {
                    DialogResult res = Utilities.MessageBox(GetString("CONFIRM_RESULTS_CALCULATION.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (res == DialogResult.Cancel)
                        return;

                    if (res == DialogResult.Yes)
                    {
                        recalc = true;
                    }
                    break;
                }
            }

            for (int i = 1; i < this.Rows.Count; i++)
            {
                Person p = (Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag;

                // Persons without a start time are skipped.
                if (p.StartTime.HasValue)
                {
                    TimeSpan newStarttime = p.StartTime.Value;

                    if (earlier)
                    {
                        // Wraps below midnight: 00:10 earlier by 00:30 becomes 00:10 + 24:00 −
                        // 00:30 = 23:40.
                        if (newStarttime.Ticks - amount.Ticks < 0)
                        {
                            newStarttime += TimeSpan.FromDays(1);
                        }
                        newStarttime -= amount;
                    }
                    else
                    {
                        // Wraps past midnight: 23:30 later by 01:00 gives 24:30, which is over a
                        // day, so it becomes 00:30. A sum of exactly 24:00 is not wrapped.
                        if (newStarttime.Ticks + amount.Ticks > TimeSpan.FromDays(1).Ticks)
                        {
                            newStarttime += amount;
                            newStarttime -= TimeSpan.FromDays(1);
                        }
                        else
                            newStarttime += amount;
                    }

                    ((Person)this[i, DATA_MODIFIED_PERSON_COLUMN].Tag).StartTime = newStarttime;
                    SetValue(i, COLUMN_STARTTIME, newStarttime);

                    // The new start is put into the original person only for the recalculation and
                    // then restored, so the original slot still holds the stored start time. The
                    // recalculation's return text is not checked here.
                    if (PersonHasResults(p, i) & recalc)
                    {
                        // Recalculate results and show them in the grid, but then load original person data back
                        TimeSpan back = ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime.Value;
                        ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime = newStarttime;
                        resultsManager.RecalculatobriRioForRow(i, false);
                        ShowNewResults();
                        ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime = back;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// original selects the unchanged Person; otherwise the edited one.
        /// </summary>
        public override Person GetPerson(int row, bool original)
        {
            if (original)
                return (Person)this[row, DATA_ORIGINAL_PERSON_COLUMN].Tag;
            else
                return (Person)this[row, DATA_MODIFIED_PERSON_COLUMN].Tag;
        }

        public override Category GetCategory(int row)
        {
            if (this[row, DATA_CATEGORY_COLUMN].Tag != null)
                return (Category)this[row, DATA_CATEGORY_COLUMN].Tag;
            else
                return null;
        }

        /// <summary>
        /// Checks the cell rather than its Tag, so null is returned whenever no course was resolved
        /// for the row.
        /// </summary>
        protected override Course GetCourse(int row)
        {
            if (this[row, DATA_COURSE] != null)
                return (Course)this[row, DATA_COURSE].Tag;
            else
                return null;
        }

        public override SortedList<int, Controlpoint> GetControlpoints(int row)
        {
            if (this[row, DATA_CONTROLPOINTS_COLUMN].Tag != null)
                return (SortedList<int, Controlpoint>)this[row, DATA_CONTROLPOINTS_COLUMN].Tag;
            else
                return null;
        }

        /// <summary>
        /// Returns null when the requested slot is empty, e.g. before any recalculation.
        /// </summary>
        public override Results[] GetResults(int row, bool newResults)
        {
            Results[] results = null;
            if (newResults)
            {
                if (this[row, DATA_NEW_RESULTS_COLUMN].Tag != null)
                    results = (Results[])this[row, DATA_NEW_RESULTS_COLUMN].Tag;
            }
            else
            {
                if (this[row, DATA_RESULTS_COLUMN].Tag != null)
                    results = (Results[])this[row, DATA_RESULTS_COLUMN].Tag;
            }
            return results;
        }

        protected override RelayPerson GetRelayPerson(int row)
        {
            // Not implemented here
            return null;
        }

        /// <summary>
        /// Clears only the four recalculated slots on every data row; persons and current results
        /// are kept.
        /// </summary>
        public override void ClearNewResults()
        {
            for (int i = 1; i < Rows.Count; i++ )
            {
                this[i, DATA_NEW_RESULTS_COLUMN].Tag = null;
                this[i, DATA_NEW_STATUS_COLUMN].Tag = null;
                this[i, DATA_NEW_TIME_COLUMN].Tag = null;
                this[i, DATA_NEW_PENALTY_COLUMN].Tag = null;
            }
        }

        /// <summary>
        /// The count includes header row 0.
        /// </summary>
        public override int GetRowsCount()
        {
            return Rows.Count;
        }

        /// <summary>
        /// Stored as an array, as GetResults casts it to Results[].
        /// </summary>
        public override void SetNewResults(int row, List<Results> results)
        {
            this[row, DATA_NEW_RESULTS_COLUMN].Tag = results.ToArray();
        }

        public override void SetNewStatus(int row, bool statusOk)
        {
            this[row, DATA_NEW_STATUS_COLUMN].Tag = statusOk;
        }
        
        /// <summary>
        /// An empty slot counts as no penalty.
        /// </summary>
        public override int GetCurrentPenalty(int row)
        {
            if (this[row, DATA_PENALTY_COLUMN].Tag == null)
                return 0;
            else
                return (int)this[row, DATA_PENALTY_COLUMN].Tag;
        }

        /// <summary>
        /// Written to the edited person, so it takes effect only when that person is saved.
        /// </summary>
        public override void SetCardReadingTime(int row, DateTime time)
        {
            GetPerson(row, false).CardReadingTime = time;
        }

        protected override void SetCurrentPenalty(int row, int penalty)
        {
            this[row, DATA_PENALTY_COLUMN].Tag = penalty;
        }

        /// <summary>
        /// Returns true only for a positive new penalty; a stored 0 gives false with penalty 0.
        /// </summary>
        protected override bool GetNewPenalty(int row, out int penalty)
        {
            penalty = 0;
            if (this[row, DATA_NEW_PENALTY_COLUMN].Tag != null && (int)this[row, DATA_NEW_PENALTY_COLUMN].Tag > 0)
            {
                penalty = (int)this[row, DATA_NEW_PENALTY_COLUMN].Tag;
                return true;
            }
            else
                return false;
        }

        public override void SetNewPenalty(int row, int penalty)
        {
            this[row, DATA_NEW_PENALTY_COLUMN].Tag = penalty;
        }

        public override void SetNewResultTime(int row, int time)
        {
            this[row, DATA_NEW_TIME_COLUMN].Tag = time;
        }

        /// <summary>
        /// Unlike the penalty, any stored value counts, 0 included.
        /// </summary>
        protected override bool GetNewResultTime(int row, out int newResult)
        {
            newResult = 0;
            if (this[row, DATA_NEW_TIME_COLUMN].Tag == null)
                return false;

            newResult = (int)this[row, DATA_NEW_TIME_COLUMN].Tag;
            return true;
        }

        protected override bool IsNewStatusOk(int row)
        {
            if (this[row, DATA_NEW_STATUS_COLUMN].Tag != null && (bool)this[row, DATA_NEW_STATUS_COLUMN].Tag)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Both PrintEmitSpikes overloads pass straight to the parent control.
        /// </summary>
        protected override void PrintEmitSpikes(int courseId, Person person)
        {
            parent.PrintEmitSpikes(courseId, person);
        }

        protected override void PrintEmitSpikes(Category cat, Person person)
        {
            parent.PrintEmitSpikes(cat, person);
        }

        /// <summary>
        /// The parent supplies the entered finish time, the status and the database to use.
        /// </summary>
        protected override bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            return parent.GetFinishTime(out enteredTime, out checkingStatus, out db);
        }

        protected override void PrintSplitTimes()
        {
            parent.PrintSplitTimes();
        }
    }
}
