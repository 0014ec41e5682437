/*
 * Shows competitors and their checking results in an editable grid and applies repair actions to
 * them. ShowPersons fills one row per person below header row 0. Each row keeps its hidden data in
 * the Tag of its cells, and the DATA_* indices reuse the same cell positions as the visible
 * COLUMN_* indices, so one cell can carry a displayed Value and an unrelated stored Tag. Cell
 * edits go into a copy of the person through OnCellValueChanged. Pop-up menu actions move or swap
 * results and change category or start time; they recalculate through resultsManager and commit
 * through Save or DoModify, while the getters and setters at the end let the base class and the
 * calculation read and write these per-row tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using SourceGrid.Selection;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.PrintingEngine;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DrameTra;
using ObriRio.DrameTra.ObriRioGrid;

namespace ObriRio.RepairClient
{
    /// <summary>
    /// Grid control holding checking result data
    /// </summary>
	public class RepairGrid : RepairGridBase
	{
        #region Constants
        /// <summary>
        /// Column indices whose cell Tag, not Value, stores per-row data. They overlap the visible
        /// columns, so the Tag of the category cell (index 0) holds the original Person, and the
        /// Tag of the penalty cell (index 11) holds the category label.
        /// </summary>
        private const int DATA_ORIGINAL_PERSON_COLUMN = 0;
        private const int DATA_MODIFIED_PERSON_COLUMN = 1;
        private const int DATA_RESULTS_COLUMN = 2;
        private const int DATA_CONTROLPOINTS_COLUMN = 3;
        private const int DATA_NEW_RESULTS_COLUMN = 4;
        private const int DATA_NEW_STATUS_COLUMN = 5;
        private const int DATA_NEW_TIME_COLUMN = 6;
        private const int DATA_CATEGORY_COLUMN = 7;
        private const int DATA_PENALTY_COLUMN = 8;
        private const int DATA_NEW_PENALTY_COLUMN = 9;
        private const int DATA_PERSONS_COURSE_NAME = 10;
        private const int DATA_PERSONS_CATEGORY_NAME = 11;
        private const int DATA_COURSE = 12;
        // visible columns
        private const int COLUMN_CATEGORY = 0;
        /// <summary>
        /// The visible indices must match the order of the AddColumn calls in InitializeColumns,
        /// because cells are addressed by these numbers only.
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
        private const int COLUMN_RESULT = 10;
        private const int COLUMN_PENALTY = 11;
        private const int COLUMN_STATUS = 12;
        private const int COLUMN_EXPLANATION = 13;
        /// <summary>
        /// Number of visible columns, used as the bound of the column loops. GetColumn also returns
        /// it for ColumnTypes.Count, although it is not an index of a real column.
        /// </summary>
        private const int COLUMN_COUNT = 14;
        #endregion

        #region Properties
        /// <summary>
        /// Set on every ShowPersons call and used afterwards for category lookups by the person
        /// search, category change, swap and move actions; null until the first call.
        /// </summary>
        private LocalCompetitionData localDb = null;
        /// <summary>
        /// Owning RepairControl; printing, finish time entry and the database are reached through
        /// it.
        /// </summary>
        private RepairControl parent;
        #endregion

		#region Public functions
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="locationPanel">Panel which this control will replace</param>
        /// <param name="parentControl">Parent control of this control</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="parent">RepairControl</param>
        /// <param name="log">Log provider</param>
		public RepairGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider,
            RepairControl parent, ILogProvider log) :
            base(locationPanel, parentControl, langProvider, log)
        {
            this.parent = parent;
            // The grid takes the anchoring of the panel it replaces, so it resizes the same way.
            this.Anchor = locationPanel.Anchor;
        }

        /// <summary>
        /// Add columns to grid
        /// </summary>
        protected override void InitializeColumns()
        {
            // The order of these calls fixes the column indices, so it must follow the COLUMN_*
            // constants. The result column starts as TimeSpan and is retyped by
            // UpdateResultColumnType whenever persons are shown.
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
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
            AddColumn(GetString("COLUMN_STATUS.Text"), typeof(ComboStandard));
            AddColumn(GetString("COLUMN_EXPLANATION.Text"), typeof(string));
            AllowSort = true;
            SetTooltipTexts();
        }

        /// <summary>
        /// Chooses the type of the result column from timingAccuracy: only a value of 1000 gives a
        /// TimeSpan column, and any other value gives a plain string column whose text
        /// ParseResultValue reads on edit.
        /// </summary>
        private void UpdateResultColumnType()
        {
            Type type = typeof(string);
            if (timingAccuracy == 1000)
                type = typeof(TimeSpan);
            SetColumnType(type, COLUMN_RESULT);
        }

        /// <summary>
        /// Log method
        /// </summary>
        /// <param name="functionName">Name of the method</param>
        /// <param name="message">Message</param>
        private void Log(string functionName, string message)
        {
            // Messages are prefixed with class and method name, as in
            // "RepairGrid::OnCellValueChanged() message", and are dropped when no log provider was
            // given.
            string text = "RepairGrid::" + functionName + "() " + message;
            if (this.log != null)
                this.log.FireLog(text);
        }

        /// <summary>
        /// Overridden autosize size cells methods
        /// </summary>
        public override void AutoSizeCells()
        {
            // The base sizes the columns to their content first; minimum widths and padding are
            // then applied on top.
            base.AutoSizeCells();
            // Example: a name column auto-sized to 120 pixels is raised to 155 here and padded to
            // 165 by the loop below.
            if (base.Columns[COLUMN_NAME].Width < 155)
                base.Columns[COLUMN_NAME].Width = 155;
            if (base.Columns[COLUMN_STATUS].Width < 110)
                base.Columns[COLUMN_STATUS].Width = 110;
            if (base.Columns[COLUMN_EXPLANATION].Width < 100)
                base.Columns[COLUMN_EXPLANATION].Width = 100;
            // Every visible column gets 10 extra pixels, hidden ones included, which is why the
            // penalty and course widths are set only after this loop.
            for (int i = 0; i < COLUMN_COUNT; ++i)
                base.Columns[i].Width += 10;

            // Penalty and course columns are hidden with zero width and an empty header rather
            // than removed, so the column indices stay fixed. ShowPersons sets the two flags when
            // at least one row has a penalty or a known course.
            if (showPenaltyColumn)
            {
                base[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
                base.Columns[COLUMN_PENALTY].Width = 65;
            }
            else
            {
                base[0, COLUMN_PENALTY].Value = "";
                base.Columns[COLUMN_PENALTY].Width = 0;
            }
            
            if (showCourseColumn)
            {
                base[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
                base.Columns[COLUMN_COURSE].Width = 75;
            }
            else
            {
                base[0, COLUMN_COURSE].Value = "";
                base.Columns[COLUMN_COURSE].Width = 0;
            }
        }

        private void SetTooltipTexts()
        {
            // Only the status column has a tooltip; the text is fetched again on each language
            // change.
            SetColumnToolTip(COLUMN_STATUS, GetString("TOOLTIP_REPAIR_COLUMN_STATUS.Text"));
        }

        /// <summary>
        /// Rewrites every header text in row 0 from the language provider. The trailing
        /// AutoSizeCells blanks the penalty or course header again if that column is hidden.
        /// </summary>
        private void UpdateColumns()
        {
            base[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            base[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
            base[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPETITION_NUMBER.Text");
            base[0, COLUMN_NAME].Value = GetString("COLUMN_NAME.Text");
            base[0, COLUMN_LICENSE].Value = GetString("COLUMN_LICENSE.Text");
            base[0, COLUMN_CARD].Value = GetString("COLUMN_CARD.Text");
            base[0, COLUMN_LOAN].Value = GetString("COLUMN_LOAN_CARD.Text");
            base[0, COLUMN_OUTSIDE].Value = GetString("OUTSIDE_COMPETITION_LETTER.Text");
            base[0, COLUMN_CLUB].Value = GetString("COLUMN_CLUB.Text");
            base[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
            base[0, COLUMN_RESULT].Value = GetString("COLUMN_RESULT.Text");
            base[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
            base[0, COLUMN_STATUS].Value = GetString("COLUMN_STATUS.Text");
            base[0, COLUMN_EXPLANATION].Value = GetString("COLUMN_EXPLANATION.Text");
            AutoSizeCells();
        }
        #endregion

        #region RepairGridBase overrided functions
        /// <summary>
        /// Translates the base class's column kinds into this grid's indices; any kind not listed
        /// returns -1.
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
        /// Sets up an input boundary for a column
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            // Only name, club and explanation cells get a length limit of 50, 30 and 100
            // characters. The casts assume these cells use a SourceGrid TextBox editor and throw
            // otherwise.
            switch (col)
            {
                case COLUMN_NAME:
                    //Set maximum lenght for textbox
                    ((System.Windows.Forms.TextBoxBase)((SourceGrid.Cells.Editors.TextBox)
                        (this[row, col].Editor)).Control).MaxLength = 50;
                    break;
                case COLUMN_CLUB:
                    //Set maximum lenght for textbox
                    ((System.Windows.Forms.TextBoxBase)((SourceGrid.Cells.Editors.TextBox)
                        (this[row, col].Editor)).Control).MaxLength = 30;
                    break;
                case COLUMN_EXPLANATION:
                    //Set maximum lenght for textbox
                    ((System.Windows.Forms.TextBoxBase)((SourceGrid.Cells.Editors.TextBox)
                        (this[row, col].Editor)).Control).MaxLength = 100;
                    break;
            }
        }
        
        /// <summary>
        /// Called on a language change: headers, tooltip and column widths are refreshed in that
        /// order.
        /// </summary>
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            AutoSizeCells();
		}
        #endregion

        #region Show competitors
        /// <summary>
        /// Rebuilds the grid with one row per person; on null or empty input the grid is only
        /// cleared. localDb is stored before the empty check, so later menu actions use the new
        /// value even then.
        /// </summary>
        public void ShowPersons(Person[] persons, LocalCompetitionData localDb, CompetitionDatabase db)
        {
            this.localDb = localDb;
            ClearGrid();
            
            if (persons == null || persons.Length == 0)
                return;
            
            // Timing accuracy and the two hidden-column flags are reset on each call, so they
            // reflect only the persons now shown.
            timingAccuracy = localDb.timingAccuracy;
            UpdateResultColumnType();
            showPenaltyColumn = false;
            showCourseColumn = false;

            foreach (Person p in persons)
            {
                // AddRow returns the new row index; data rows start at 1 because row 0 holds the
                // headers.
                int i = AddRow();

                // category
                Category c = null;
                // A category id not found in localDb shows "?" and leaves c null for the later
                // steps.
                if (localDb.categories.TryGetValue(p.CategoryId, out c))
                    base[i, COLUMN_CATEGORY].Value = c.Name;
                else
                {
                    // no category available
                    base[i, COLUMN_CATEGORY].Value = "?";
                    c = null;
                }

                // course
                base[i, COLUMN_COURSE].Value = "";
                // The course name is shown only when the person has an explicit course id found in
                // localDb. A single such row is enough to unhide the course column.
                if (p.CourseId > 0)
                {
                    Course cou = null;
                    if (localDb.courses.TryGetValue(p.CourseId, out cou))
                    {
                        base[i, COLUMN_COURSE].Value = cou.Name;
                        showCourseColumn = true;
                    }
                }

                //results
                Results[] firstRoundResult = db.GetResultsOfPerson(p.Id);
                
                // controlpoints
                base[i, DATA_CONTROLPOINTS_COLUMN].Tag = null;
                // Control points come from the first match: the person's own course, else the only
                // course of its subcategory, else the only course of the category's only
                // subcategory. With no match, the control points tag stays null and the course and
                // course name tags are not set.
                if (p.CourseId > 0)
                {
                    Course cou = db.GetCourseByPrimaryKey(p.CourseId);
                    if (cou != null)
                    {
                        base[i, DATA_CONTROLPOINTS_COLUMN].Tag = cou.ControlPoints;
                        base[i, DATA_PERSONS_COURSE_NAME].Tag = cou.Name;
                        base[i, DATA_COURSE].Tag = cou;
                    }
                }
                else if (p.SubCategoryId > 0)
                {
                    Course[] cou = db.GetCoursesOfSubcategory(p.SubCategoryId);
                    if (cou != null && cou.Length == 1)
                    {
                        base[i, DATA_CONTROLPOINTS_COLUMN].Tag = cou[0].ControlPoints;
                        base[i, DATA_PERSONS_COURSE_NAME].Tag = cou[0].Name;
                        base[i, DATA_COURSE].Tag = cou[0];
                    }
                }
                else if (c != null && c.SubCategories.Count == 1)
                {
                    Course[] cou = db.GetCoursesOfSubcategory(c.SubCategories.Values[0].Id);
                    if (cou != null && cou.Length == 1)
                    {
                        base[i, DATA_CONTROLPOINTS_COLUMN].Tag = cou[0].ControlPoints;
                        base[i, DATA_PERSONS_COURSE_NAME].Tag = cou[0].Name;
                        base[i, DATA_COURSE].Tag = cou[0];
                    }
                }

                // The category cell is read-only; category changes go through the move-to-category
                // menu.
                base[i, COLUMN_CATEGORY].Editor.EnableEdit = false;

                // penalty
                if(p.PenaltyCount > 0)
                {
                    // penalty is show as "time" => so use GetTimeFromSecondsWithColonDelimiter
                    base[i, COLUMN_PENALTY].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(p.PenaltyCount, false, false);
                    // A row with a penalty gets the penalty pop-up menu on that cell and makes the
                    // penalty column visible for the whole grid.
                    AddPenaltyPopUpMenu(i, COLUMN_PENALTY);
                    showPenaltyColumn = true;
                }
                else
                {
                    // Without a current penalty, the increase-penalty menu is offered only in
                    // categories whose Penalty is above zero.
                    if (c.Penalty > 0)
                        AddIncreasePenaltyPopUpMenu(i, COLUMN_PENALTY);
                    base[i, COLUMN_PENALTY].Value = "";
                }
                // The penalty cell's Tag carries a category label, which becomes
                // "category-subcategory" when the person's subcategory belongs to that category.
                base[i, COLUMN_PENALTY].Tag = c.Name;
                if ((p.SubCategoryId > 0) && c.SubCategories.ContainsKey(p.SubCategoryId))
                    base[i, COLUMN_PENALTY].Tag = c.Name + "-" + c.SubCategories[p.SubCategoryId].Name;
                // The raw penalty number is kept in its own tag, so GetCurrentPenalty can read an
                // int while the cell shows formatted text.
                base[i, DATA_PENALTY_COLUMN].Tag = p.PenaltyCount;
                //Read-only cells
                base[i, COLUMN_PENALTY].Editor.EnableEdit = false;
                base[i, COLUMN_COURSE].Editor.EnableEdit = false;

                //Adding data
                // INDEXER [rows, columns]
                base[i, DATA_ORIGINAL_PERSON_COLUMN].Tag = p;
                // The modified slot gets a copy, so edits in OnCellValueChanged leave the original
                // Person untouched for comparison.
                base[i, DATA_MODIFIED_PERSON_COLUMN].Tag = new Person(p);
                // The results read from the database for this person are kept as the row's stored
                // results, which GetResults returns when newResults is false.
                base[i, DATA_RESULTS_COLUMN].Tag = firstRoundResult;
                base[i, DATA_CATEGORY_COLUMN].Tag = c;
                base[i, COLUMN_COMPNO].Value = p.CompNo;
                base[i, COLUMN_NAME].Value = p.Name;
                base[i, COLUMN_LICENSE].Value = p.License;
                base[i, COLUMN_CARD].Value = p.CardNo;
                base[i, COLUMN_LOAN].Value = p.LoanCard;
                // Outsider is an integer but is shown as a checkbox: any positive value is ticked.
                if (p.Outsider > 0)
                    base[i, COLUMN_OUTSIDE].Value = true;
                else
                    base[i, COLUMN_OUTSIDE].Value = false;
                base[i, COLUMN_CLUB].Value = p.Club;
                SetValue(i, COLUMN_STARTTIME, p.StartTime);
                // Result times of zero or below are shown as 0.
                int res = 0;
                if (p.ResultTime > 0)
                    res = p.ResultTime;
                SetValueToResultCol(i, COLUMN_RESULT, res);
				base[i, COLUMN_STATUS].Value = GetStatusTextFromStatus(p.CheckingStatus, false, false);
				base[i, COLUMN_EXPLANATION].Value = p.CheckingDescription;
                // Every non-penalty cell of the row gets the pop-up menu, with the add-penalty
                // item only in categories that have a penalty.
                AddPopUpMenu(i, (c.Penalty > 0));
            }
            
            // Column widths are recalculated once after all rows and both hidden-column flags are
            // known.
            AutoSizeCells();
        }

        /// <summary>
        /// Validates an edited cell and copies its value into the row's modified Person; returning
        /// false rejects the edit. Any exception, such as a failed cast of the cell value, is
        /// logged and also rejects it.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            try
            {
                Person p = (Person)base[row, DATA_MODIFIED_PERSON_COLUMN].Tag;
                switch (col)
                {
                    case COLUMN_COMPNO:
                        // The competition number must be present and positive; 0 or a negative
                        // value is refused.
                        if(base[row, col].Value == null)
                            return false;
                        int entryId = (int)base[row,col].Value;
                        if (entryId <= 0)
                            return false;
                        else
                        {
                            p.CompNo = entryId;
                        }
                        break;
                    case COLUMN_NAME:
                        if(base[row, col].Value == null)
                            return false;
                        string name = base[row, col].Value.ToString();
                        // An empty name is refused.
                        if (name.Length <= 0)
                            return false;
                        else
                        {
                            p.Name = name;
                        }
                        break;
                    case COLUMN_LICENSE:
                        // License and card numbers follow the same rule as the competition number:
                        // null, zero or negative values are refused.
                        if (base[row, col].Value == null)
                            return false;
                        int licenseNumber = (int)base[row, col].Value;
                        if (licenseNumber <= 0)
                            return false;
                        else
                            p.License = licenseNumber;
                        break;
                    case COLUMN_CARD:
                        if (base[row, col].Value == null)
                            return false;
                        int cardNo = (int)base[row, col].Value;
                        if (cardNo <= 0)
                            return false;
                        else
                            p.CardNo = cardNo;
                        break;
                    case COLUMN_LOAN:						
                        // The loan card accepts either checkbox state; only a null value is
                        // refused.
                        if (base[row, col].Value == null)
                            return false;
                        bool loaner = (bool)base[row, col].Value;
                        p.LoanCard = loaner;
                        break;
                    case COLUMN_OUTSIDE:
                        if (base[row, col].Value == null)
                            return false;
                        // The checkbox state is stored back as 1 or 0.
                        bool oustider = (bool)base[row, col].Value;
                        if (oustider)
                            p.Outsider = 1;
                        else
                            p.Outsider = 0;
                        break;
                    case COLUMN_CLUB:
                        if (base[row, col].Value == null)
                            return false;
                        // The length check uses ToString, but the stored value is cast to string
                        // directly.
                        string clubString = base[row, col].Value.ToString();
                        if (clubString.Length <= 0)
                            return false;
                        else
                            p.Club = (string)base[row, col].Value;
                        break;
                    case COLUMN_STARTTIME:
                        // A blank start time sets it to null. Any other text must parse as a short
                        // time string, or the edit is refused.
                        if (base[row, col].Value == null || String.IsNullOrWhiteSpace(base[row, col].Value.ToString()))
                            p.StartTime = null;
                        else
                        {
                            TimeSpan tsTime;
                            if(Utilities.GetTimeFromShortString(base[row, col].Value.ToString(), true, out tsTime))
                                p.StartTime = tsTime;
                            else
                                return false;
                        }
                        break;
                    case COLUMN_RESULT:
                        if (base[row, col].Value == null)
                            return false;
                        int res;
                        // The typed text is parsed according to timingAccuracy, the same value
                        // that chose the result column type.
                        if (!CalculationsHandler.ParseResultValue(base[row, col].Value.ToString(), out res, timingAccuracy))
                            return false;
                        p.ResultTime = res;
                        break;
                    case COLUMN_STATUS:
                        if (base[row, col].Value == null)
                            return false;
                        string inputString = base[row, col].Value.ToString();
                        // A negative number means the text matched no known status.
                        int checkingStatus = GetStatusNumberFromText(inputString);
                        if (checkingStatus < 0)
                            return false;
                        else
                        {
                            // The cell is rewritten with the standard status text for the parsed
                            // number.
                            base[row, col].Value = GetStatusTextFromStatus(checkingStatus, false, false);
                            // Changing another status to 0 on a person who has a result time calls
                            // QueryAndClearResults first. If it returns false, the user declined,
                            // and the status stays unchanged.
                            if (p.CheckingStatus != checkingStatus && checkingStatus == 0
                                && p.ResultTime > 0 &&
                                !QueryAndClearResults(p, row, COLUMN_RESULT, COLUMN_PENALTY))
                            {
                                return false; // user cancelled
                            }
                            p.CheckingStatus = checkingStatus;
                        }
                        break;
                    case COLUMN_EXPLANATION:
                        // The explanation is never refused; a null value becomes an empty string.
                        string remarks = "";
                        if (base[row, col].Value != null)
                            remarks = base[row, col].Value.ToString();
                        p.CheckingDescription = remarks;
                        break;
                    default:
                        break;
                }
                // update modified person

                base[row, DATA_MODIFIED_PERSON_COLUMN].Tag = p;
                // Columns without a case, such as category and course, are accepted without
                // changing the person.
                return true;
            }
            catch (Exception e)
            {
                Log("OnCellValueChanged", e.Message);
                return false;
            }
        }
        #endregion

        #region Pop-ups
        /// <summary>
        /// Builds the row's context menu with seven items, or eight with the add-penalty item when
        /// penalty is true. Each item's handler acts on the grid's selected row, not on the row
        /// passed here.
        /// </summary>
        private void AddPopUpMenu(int row, bool penalty)
		{
            RepairMenuItem[] miRepairGrid = new RepairMenuItem[7];
            if (penalty)
                miRepairGrid = new RepairMenuItem[8];
            // Print punches
            miRepairGrid[0] = new RepairMenuItem(GetString("PRINT_PUNCHES.Text"), this.Font);
            miRepairGrid[0].Click += new EventHandler(MenuItemPrintPuncesClick);
            
            // Print Split times 
            miRepairGrid[1] = new RepairMenuItem(GetString("PRINT_SPLITS.Text"), this.Font);
            miRepairGrid[1].Click += new EventHandler(MenuItemPrintSplitTimesClick);

            // Print competitor details
            miRepairGrid[2] = new RepairMenuItem(GetString("PRINT_COMPETITOR_DETAILS.Text"), this.Font);
            miRepairGrid[2].Click += new EventHandler(MenuItemPrintCompetitorDetailsClick);
           
            // Print AutoPrint Emit spikes
			miRepairGrid[3] = new RepairMenuItem(GetString("PRINT_PERSONS_EMIT_SPIKES.Text"), this.Font);
            miRepairGrid[3].Click += new EventHandler(MenuItemPrintEmitSpikes);

            miRepairGrid[4] = new RepairMenuItem(GetString("MOVE_TO_CATEGORY.Text"), this.Font);
            miRepairGrid[4].Click += new EventHandler(MenuItemMoveToCategoryClick);

			miRepairGrid[5] = new RepairMenuItem(GetString("ENTER_FINISH_TIME.Text"), this.Font);
			miRepairGrid[5].Click += new EventHandler(MenuItemEnterFinishTimeClick);

            // Move competitor to another competitor
            miRepairGrid[6] = new RepairMenuItem(GetString("MOVE_PUNCHES_TO_ANOTHER_PERSON.Text"), this.Font);
            miRepairGrid[6].Click += new EventHandler(MenuItemChangeResultToAnotherCompetitor);

            if (penalty)
            {
                miRepairGrid[7] = new RepairMenuItem(GetString("ADD_PENALTY.Text"), this.Font);
                miRepairGrid[7].Click += new EventHandler(MenuItemIncreasePenaltyClick);
            }

            // One menu instance is shared as controller by all cells of the row.
            PopupMenu pMenu = new PopupMenu(this, miRepairGrid);

            // Add the same controller to some controls
            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                // The penalty cell is skipped because ShowPersons gives it its own penalty menu.
                if (i == COLUMN_PENALTY)
                    continue;
                base[row, i].AddController(pMenu);
                
            }
		}

        /// <summary>
        /// Moves or swaps the selected competitor's results with another person chosen in a search
        /// dialog. RepairControl.shutdownLockObject is held for the whole operation and released in
        /// finally, early returns included.
        /// </summary>
        private void MenuItemChangeResultToAnotherCompetitor(Object sender, EventArgs e)
        {
            // Nothing happens without an active cell in a data row; row 0 is the header.
            if (this.Selection.ActivePosition == Position.Empty)
                return;
            if (this.Selection.ActivePosition.Row < 1)
                return;
			System.Threading.Monitor.Enter(RepairControl.shutdownLockObject);
            try
            {
                int selectedRow = Selection.ActivePosition.Row;

                Person sourcePerson = (Person)this[selectedRow, DATA_ORIGINAL_PERSON_COLUMN].Tag;
                CompetitionDatabase db = this.parent.GetDatabase();
                Results[] sourcePersonResults = db.GetResultsOfPerson(sourcePerson.Id);

                // A source without results gets an information message, since there is nothing to
                // move.
                if (sourcePersonResults == null || sourcePersonResults.Length < 1)
                {
                    Utilities.OkMessageBox(GetString("COMPETITOR_HAS_NO_RESULTS.Text"), MessageBoxIcon.Information);
                    return;
                }

                PersonSearchForm psf = new PersonSearchForm(localDb,
                    GetString("SEARCH_DID_NOT_FIND_ANY.Text"));

                langProvider.ChangeLanguage(psf);

                if (psf.ShowDialog() == DialogResult.OK)
                {
                    Person targetPerson = psf.SelectedPerson;
                    // Choosing nobody or the same person ends the action.
                    if ((targetPerson == null) || (targetPerson.Id == sourcePerson.Id))
                        return;

                    // The target is reloaded from the database, so the move works on its stored
                    // state rather than on the object from the search form.
                    targetPerson = db.GetPersonByPrimaryKey(targetPerson.Id);
                    Results[] targetPersonResults = db.GetResultsOfPerson(targetPerson.Id);

                    // With no target results the move runs directly. Otherwise Yes swaps, No moves
                    // the source results onto the target, and Cancel does nothing. An empty but
                    // non-null array still leads to the question.
                    if (targetPersonResults == null)
                    {
                        // only source person has results
                        DoResultsMove(sourcePerson, sourcePersonResults, targetPerson, db);
                    }
                    else
                    {
                        string question = String.Format(GetString("SWAP_RESULTS.Text"),
                                                        targetPerson.Name, sourcePerson.Name);
                        DialogResult dresult = Utilities.MessageBox(question,
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxIcon.Question);
                        if (dresult == DialogResult.Yes)
                            DoResultsSwap(sourcePerson, sourcePersonResults, targetPerson, targetPersonResults, db);
                        else if (dresult == DialogResult.No)
                            DoResultsMove(sourcePerson, sourcePersonResults, targetPerson, db);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, the grid and the pending new results are cleared before the
                // error is shown.
                ClearGrid();
                ClearNewResults();
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
            }
            finally
            {
                System.Threading.Monitor.Exit(RepairControl.shutdownLockObject);
            }
        }


        private void MenuItemPrintPuncesClick(object sender, EventArgs e)
        {
			this.parent.PrintPunches();
        }

        /// <summary>
        /// The relay person argument is not passed on, because this grid has no relay persons.
        /// </summary>
        protected override void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson)
        {
            this.parent.PrintCompetitorDetails(person, category, course);
        }

        /// <summary>
        /// Lets the user pick a new category, subcategory and course for the selected person and
        /// commits the change, recalculating results when the person has any. The Person changed is
        /// the original object stored in the row. The shutdown lock is held throughout and released
        /// in finally.
        /// </summary>
        private void MenuItemMoveToCategoryClick(object sender, EventArgs e)
        {
            if (this.Selection.ActivePosition == Position.Empty)
                return;
            if (this.Selection.ActivePosition.Row < 1)
                return;
			System.Threading.Monitor.Enter(RepairControl.shutdownLockObject);
            try
            {
                // Changes in other columns are discarded
                if (CheckOtherChanges())
                    return;

                int selectedRow = Selection.ActivePosition.Row;
                Person person = (Person)this[selectedRow, DATA_ORIGINAL_PERSON_COLUMN].Tag;
                // The old category and subcategory are kept for the wake-up message.
                int origCat = person.CategoryId;
                int origSubCat = person.SubCategoryId;

                CategoryChangeForm dlg = new CategoryChangeForm(person.CategoryId, person.SubCategoryId,
                                                                person.CourseId, localDb);
                langProvider.ChangeLanguage(dlg);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Category cat = dlg.NewCategory;
                    SubCategory subCat = dlg.NewSubCategory;
                    Course course = dlg.NewCourse;
                    bool modified = false;

                    // Category, subcategory and course each set modified only when they really
                    // change. A null subcategory or course from the dialog clears an existing one
                    // to 0, while a null category leaves the category as it is.
                    if (cat != null && person.CategoryId != cat.Id)
                    {
                        modified = true;
                        person.CategoryId = cat.Id;
                    }
                    if (subCat != null)
                    {
                        if (person.SubCategoryId != subCat.Id)
                        {
                            modified = true;
                            person.SubCategoryId = subCat.Id;
                        }
                    }
                    else if (person.SubCategoryId > 0)
                    {
                        modified = true;
                        person.SubCategoryId = 0;
                    }

                    if (course != null)
                    {
                        if (person.CourseId != course.Id)
                        {
                            modified = true;
                            person.CourseId = course.Id;
                        }
                    }
                    else if (person.CourseId > 0)
                    {
                        modified = true;
                        person.CourseId = 0;
                    }
                    // If the dialog returned the same values, nothing is saved.
                    if (!modified)
                        return;

                    PersonWrapper wrapper = null;
                    List<WakeupMessage> messages = new List<WakeupMessage>();
                    // A category-change wake-up message is built before the confirmation and
                    // passed to DoModify with the change.
                    string info = WakeUpMessagesHelper.FormatCategoryChangeMessage(person.Id, origCat, origSubCat,
                        person.CategoryId, person.SubCategoryId, person.CourseId);

                    WakeupMessage msg = WakeupMessage.CreateMessage(
                        WakeUpMessagesHelper.WAKEUP_MESSAGE_CATEGORY_CHANGE, info);
                    messages.Add(msg);
                    if (Utilities.MessageBox(
                            GetString("CONFIRM_CATEGORY_CHANGE.Text"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    CompetitionDatabase db = this.parent.GetDatabase();

                    // PersonHasResults checks that there really is results that
                    // need to be checked
                    if (PersonHasResults(person, selectedRow))
                    {
                        // person has results => ask confirmation
                        if (Utilities.MessageBox(GetString("CONFIRM_CATEGORY_CHANGE_WHEN_RESULTS.Text"),
                                              MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return;
                        // we have to also modify controlpoints and recalculate results
                        // also have to modify person's data which we have edited (if any)

                        base[selectedRow, DATA_CATEGORY_COLUMN].Tag = cat;
                        // Control points are found with the same three-step fallback as in
                        // ShowPersons, so the recalculation uses the new course. When nothing
                        // matches, the previous control points stay in the tag.
                        if (person.CourseId > 0)
                        {
                            Course cou = db.GetCourseByPrimaryKey(person.CourseId);
                            if (cou != null)
                            {
                                base[selectedRow, DATA_CONTROLPOINTS_COLUMN].Tag = cou.ControlPoints;
                            }
                        }
                        else if (person.SubCategoryId > 0)
                        {
                            Course[] cou = db.GetCoursesOfSubcategory(person.SubCategoryId);
                            if (cou != null && cou.Length == 1)
                            {
                                base[selectedRow, DATA_CONTROLPOINTS_COLUMN].Tag =
                                    cou[0].ControlPoints;
                            }
                        }
                        else if (cat != null && cat.SubCategories.Count == 1)
                        {
                            Course[] cou = db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
                            if (cou != null && cou.Length == 1)
                            {
                                base[selectedRow, DATA_CONTROLPOINTS_COLUMN].Tag =
                                    cou[0].ControlPoints;
                            }
                        }

                        // recalculate results
                        string msg2 = resultsManager.RecalculatobriRioForRow(selectedRow, false);
                        // A non-empty message means the recalculation failed; the grid is cleared
                        // and nothing is saved.
                        if (msg2 != "")
                        {
                            Utilities.OkMessageBox("Error: " + msg2, MessageBoxIcon.Information);
                            ClearGrid();
                            showPenaltyColumn = false;
                            AutoSizeCells();
                            return;
                        }

                        // modify person
                        if (base[selectedRow, DATA_NEW_PENALTY_COLUMN].Tag != null)
                            person.PenaltyCount = (int)base[selectedRow, DATA_NEW_PENALTY_COLUMN].Tag;
                        // The recalculated penalty, status and time are copied from the new-result
                        // tags onto the person; a true new status sets CheckingStatus to 1, and a
                        // false or missing one leaves it unchanged.
                        if (base[selectedRow, DATA_NEW_STATUS_COLUMN].Tag != null &&
                            (bool)base[selectedRow, DATA_NEW_STATUS_COLUMN].Tag)
                                person.CheckingStatus = 1;
                        if (base[selectedRow, DATA_NEW_TIME_COLUMN].Tag != null)
                            person.ResultTime = (int)base[selectedRow, DATA_NEW_TIME_COLUMN].Tag;
                        
                        // The wrapper pairs the person with the recalculated results; without
                        // results it carries null.
                        wrapper = new PersonWrapper(person, 
                            (Results[])base[selectedRow, DATA_NEW_RESULTS_COLUMN].Tag);
                    }
                    else
                    {
                        // person has no results
                        wrapper = new PersonWrapper(person, null);
                    }
                    if (wrapper == null)
                        return;

                    // and finally commit to database
                    Dictionary<int, PersonWrapper> dict = new Dictionary<int, PersonWrapper>();
                    // DoModify receives a dictionary keyed by person id that holds this single
                    // entry.
                    dict.Add(person.Id, wrapper);
                    
                    DoModify(dict, messages, db);
                }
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
        /// Exchanges card reading time and results between two persons, shows them as rows 1 and 2,
        /// recalculates both rows and saves. Both statuses become 4, or 1 when the person's
        /// category has a penalty.
        /// </summary>
        private void DoResultsSwap(Person sourcePerson, Results[] sourcePersonResults,
                                   Person targetPerson, Results[] targetPersonResults, 
                                    CompetitionDatabase db)
        {
            // Copies taken before any change are later put back as the rows' original persons.
            Person origSource = new Person(sourcePerson);
            Person origTarget = new Person(targetPerson);

            Person[] persons = new Person[2];

            targetPerson.CardReadingTime = sourcePerson.CardReadingTime;
            // The target's old reading time comes from the copy, because targetPerson has already
            // been overwritten.
            sourcePerson.CardReadingTime = origTarget.CardReadingTime;
            // also fix checking statuses
            sourcePerson.CheckingStatus = 4;
            targetPerson.CheckingStatus = 4;
            Category tmpCat = null;
            if (localDb.categories.TryGetValue(targetPerson.CategoryId, out tmpCat) && tmpCat.Penalty > 0)
                targetPerson.CheckingStatus = 1;
            if (localDb.categories.TryGetValue(sourcePerson.CategoryId, out tmpCat) && tmpCat.Penalty > 0)
                sourcePerson.CheckingStatus = 1;

            persons[0] = sourcePerson;
            persons[1] = targetPerson;

            // ShowPersons rebuilds the grid with these two persons, so from here on row 1 is the
            // source and row 2 the target.
            ShowPersons(persons, localDb, db);

            // change results of sourceperson to targetperson
            // and targetpersons results to sourcePerson
            for (int i = 0; i < sourcePersonResults.Length; i++)
            {
                // The result records are re-pointed in place to the other person's id.
                sourcePersonResults[i].PersonId = targetPerson.Id;
            }
            for (int i = 0; i < targetPersonResults.Length; i++)
            {
                targetPersonResults[i].PersonId = sourcePerson.Id;
            }
            // Copy back original persons
            base[1, DATA_ORIGINAL_PERSON_COLUMN].Tag = origSource;
            // ShowPersons stored the edited persons as originals and copies of them as modified.
            // These tags replace that, so the original holds the state before the swap, the
            // modified holds the edited object, and each row's results are the ones just
            // re-pointed to it.
            base[1, DATA_MODIFIED_PERSON_COLUMN].Tag = sourcePerson;
            base[1, DATA_RESULTS_COLUMN].Tag = targetPersonResults;
            base[2, DATA_ORIGINAL_PERSON_COLUMN].Tag = origTarget;
            base[2, DATA_MODIFIED_PERSON_COLUMN].Tag = targetPerson;
            base[2, DATA_RESULTS_COLUMN].Tag = sourcePersonResults;
            
            // recalculate results
            string msg = resultsManager.RecalculatobriRioForRow(1, false);
            // Recalculation runs row by row; a failure on either row clears the grid and stops
            // before Save.
            if (msg != "")
            {
                Utilities.OkMessageBox(msg, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
            // ShowNewResultsForRow displays row 1's recalculated values before row 2 is processed.
            ShowNewResultsForRow(1);
            msg = resultsManager.RecalculatobriRioForRow(2, false);
            if (msg != "")
            {
                Utilities.OkMessageBox(msg, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
            ShowNewResultsForRow(2);
            // and finally commit to database
            string rMsg = Save(db);
            // Save returns an empty string on success; any other text is shown as an error and the
            // grid is cleared.
            if (rMsg != "")
            {
                Utilities.OkMessageBox(rMsg, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
        }

        /// <summary>
        /// Transfers the source's results and card reading time to the target, resets the source to
        /// status 0 with no penalty or result time, and saves both rows. The target gets status 4,
        /// or 1 when its category has a penalty. Row 2's stored results are replaced with the
        /// source's results.
        /// </summary>
        private void DoResultsMove(Person sourcePerson, Results[] sourcePersonResults,
                                   Person targetPerson, CompetitionDatabase db)
        {
            // Only the source needs a copy, because its original tag is replaced after
            // ShowPersons; the target keeps the tags ShowPersons gave it.
            Person origSource = new Person(sourcePerson);

            Person[] persons = new Person[2];

            targetPerson.CardReadingTime = sourcePerson.CardReadingTime;

            // Source person has no more punches at this stage. These punches
            // will be saved to target
            sourcePerson.CardReadingTime = DateTime.MinValue;
            sourcePerson.CheckingStatus = 0;
            sourcePerson.PenaltyCount = 0;
            sourcePerson.ResultTime = 0;
            targetPerson.CheckingStatus = 4;
            Category tmpCat = null;
            if (localDb.categories.TryGetValue(targetPerson.CategoryId, out tmpCat) && tmpCat.Penalty > 0)
                targetPerson.CheckingStatus = 1;

            persons[0] = sourcePerson;
            persons[1] = targetPerson;

            ShowPersons(persons, localDb, db);

            // change modified person
            base[1, DATA_ORIGINAL_PERSON_COLUMN].Tag = origSource;
            base[1, DATA_MODIFIED_PERSON_COLUMN].Tag = sourcePerson;
            // remove new results
            base[1, DATA_NEW_RESULTS_COLUMN].Tag = new Results[0];
            // Remove old results
            base[1, DATA_RESULTS_COLUMN].Tag = null;
            
            // Row 1 now has an empty new-results array and no stored results, so only row 2 is
            // recalculated. The source results are re-pointed to the target's id here.
            for (int i = 0; i < sourcePersonResults.Length; i++)
            {
                sourcePersonResults[i].PersonId = targetPerson.Id;
            }
            // save the results
            base[2, DATA_RESULTS_COLUMN].Tag = sourcePersonResults;

            // recalculate results
            string msg = resultsManager.RecalculatobriRioForRow(2, false);
            if (msg != "")
            {
                Utilities.OkMessageBox(msg, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
            ShowNewResultsForRow(2);
            // and finally commit to database
            string rMsg = Save(db);
            if (rMsg != "")
            {
                Utilities.OkMessageBox(rMsg, MessageBoxIcon.Error);
                ClearGrid();
                ClearNewResults();
                return;
            }
        }

        /// <summary>
        /// Change the starttime of selected persons
        /// </summary>
        /// <param name="amount">Amount of old time which will be subtracted/added
        /// </param>
        /// <param name="earlier">If true starttime is changed earlier else later
        /// </param>
        public void ChangeStarttime(TimeSpan amount, bool earlier, CompetitionDatabase db)
        {
            // Nothing is done for a zero amount or for a grid holding only the header row.
            if (amount.Ticks == 0 || this.Rows.Count < 2)
                return;
            
            bool recalculate = false;

            // Modifications in other columns are discarded
            if (CheckOtherChanges())
                return;

            // check if we need to recalculate results for runners who started after and before the change
            // ask confirmation
            for (int i = 1; i < Rows.Count; i++ )
            {
                // Only the first row with results triggers the question. Cancel aborts, Yes
                // enables recalculation for all rows, and No shifts the times without
                // recalculating.
                Person p = (Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag;
                if (!PersonHasResults(p, i))
                    continue;
                DialogResult result = Utilities.MessageBox(GetString("CONFIRM_RESULTS_CALCULATION.Text"),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return;
                if (result == DialogResult.Yes)
                    recalculate = true;
                break;
            }

            for (int i = 1; i < Rows.Count; i++)
            {
                Person p = (Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag;
				TimeSpan? oldStart;
				// Persons without a start time are left alone.
				if (p.StartTime != null)
                {
                    TimeSpan changedStartTime = (TimeSpan)p.StartTime;
                    if (earlier)
                    {
                        // Start times wrap within one day. Earlier: 00:10 minus 00:30 would be
                        // negative, so a day is added first, giving 24:10 - 00:30 = 23:40.
                        if (changedStartTime.Ticks - amount.Ticks < 0)
                            changedStartTime = changedStartTime + TimeSpan.FromDays(1);
                        changedStartTime = changedStartTime - amount;
                    }
                    else
                    {
                        // Later: 23:50 plus 00:20 exceeds a day, so 24:10 becomes 00:10. A sum of
                        // exactly one day is not wrapped.
                        if (changedStartTime.Ticks + amount.Ticks > TimeSpan.FromDays(1).Ticks)
                        {
                            changedStartTime = changedStartTime + amount;
                            changedStartTime = changedStartTime - TimeSpan.FromDays(1);
                        }
                        else
                            changedStartTime = changedStartTime + amount;
                    }
                    ((Person)base[i, DATA_MODIFIED_PERSON_COLUMN].Tag).StartTime = changedStartTime;
                    // The new time goes into the modified person and the cell; the original person
                    // keeps its start time.
                    SetValue(i, COLUMN_STARTTIME, changedStartTime);

                    if (PersonHasResults(p, i))
                    {
                        if (recalculate)
                        {
                            // Recalculation reads the original person's start time, so it is set
                            // to the new time for the call and restored afterwards. The message
                            // returned by the recalculation is not checked.
                            oldStart = ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime;
                            ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime = changedStartTime;
            				resultsManager.RecalculatobriRioForRow(i, false);
                            ShowNewResults();
                            ((Person)this[i, DATA_ORIGINAL_PERSON_COLUMN].Tag).StartTime = oldStart;
						}
					}
				}
			}
        }
        #endregion

        #region get/set/clear functions
        public override Person GetPerson(int row, bool original)
        {
            // With original true, the person as loaded is returned; with false, the copy holding
            // the edits.
            if (original)
                return (Person)this[row, DATA_ORIGINAL_PERSON_COLUMN].Tag;
            else
                return (Person)this[row, DATA_MODIFIED_PERSON_COLUMN].Tag;
        }

        public override Category GetCategory(int row)
        {
            // A missing tag gives null instead of a failed cast.
            if (this[row, DATA_CATEGORY_COLUMN].Tag != null)
                return (Category)this[row, DATA_CATEGORY_COLUMN].Tag;
            else
                return null;
        }

        protected override Course GetCourse(int row)
        {
            // The null check is on the cell, not on its Tag; a row without a course tag still
            // returns null through the cast.
            if (this[row, DATA_COURSE] != null)
                return (Course)this[row, DATA_COURSE].Tag;
            else
                return null;
        }

        public override SortedList<int, Controlpoint> GetControlpoints(int row)
		{
            // The list holds control points keyed by int, as taken from the course found for the
            // row; null when no course matched.
            if (this[row, DATA_CONTROLPOINTS_COLUMN].Tag != null)
                return (SortedList<int, Controlpoint>)this[row, DATA_CONTROLPOINTS_COLUMN].Tag;
            else
                return null;
		}
        
        /// <summary>
        /// newResults selects the recalculated results, otherwise the stored ones; either may be
        /// null.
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
            // This grid shows individual competitors only, so there is never a relay person.
            return null;
        }
        public override void ClearNewResults()
        {
            // Clears the four recalculation tags of every data row; stored results and persons
            // stay.
            for (int i = 1; i < Rows.Count; i++)
            {
                this[i, DATA_NEW_RESULTS_COLUMN].Tag = null;
                this[i, DATA_NEW_STATUS_COLUMN].Tag = null;
                this[i, DATA_NEW_TIME_COLUMN].Tag = null;
                this[i, DATA_NEW_PENALTY_COLUMN].Tag = null;
            }
        }

        public override int GetRowsCount()
        {
            // The count includes the header row.
            return Rows.Count;
        }

        public override void SetNewResults(int row, List<Results> results)
        {
            // The list is stored as an array, matching the type GetResults casts to.
            this[row, DATA_NEW_RESULTS_COLUMN].Tag = results.ToArray();
        }

        public override void SetNewStatus(int row, bool statusOk)
        {
            this[row, DATA_NEW_STATUS_COLUMN].Tag = statusOk;
        }

        public override int GetCurrentPenalty(int row)
        {
            if(this[row, DATA_PENALTY_COLUMN].Tag == null)
                return 0;
            // Rows without a stored penalty read as 0.
            return (int)this[row, DATA_PENALTY_COLUMN].Tag;
        }

        public override void SetCardReadingTime(int row, DateTime time)
        {
            Person p = GetPerson(row, false);
            // Writes to the modified copy, not to the original person.
            p.CardReadingTime = time;
        }

        protected override void SetCurrentPenalty(int row, int penalty)
        {
            // This replaces the number GetCurrentPenalty reads; the formatted text in the penalty
            // cell is not updated here.
            this[row, DATA_PENALTY_COLUMN].Tag = penalty;
        }

        protected override bool GetNewPenalty(int row, out int penalty)
        {
            penalty = 0;
            // Only a stored new penalty above zero counts; a stored 0 returns false.
            if(this[row, DATA_NEW_PENALTY_COLUMN].Tag != null &&
                (int)this[row, DATA_NEW_PENALTY_COLUMN].Tag > 0)
            {
                penalty = (int)this[row, DATA_NEW_PENALTY_COLUMN].Tag;
                return true;
            }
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

        protected override bool GetNewResultTime(int row, out int newResult)
        {
            newResult = 0;
            // Unlike GetNewPenalty, a stored new time of 0 still returns true.
            if (this[row, DATA_NEW_TIME_COLUMN].Tag == null)
                return false;
            newResult = (int)this[row, DATA_NEW_TIME_COLUMN].Tag;
            return true;
        }

        protected override bool IsNewStatusOk(int row)
        {
            // An unset new status counts as not OK.
            if (this[row, DATA_NEW_STATUS_COLUMN].Tag != null && 
                (bool)this[row, DATA_NEW_STATUS_COLUMN].Tag)
                    return true;
            return false;
        }

        protected override void PrintEmitSpikes(int courseId)
        {
            // Printing and finish time entry are passed straight to the parent RepairControl.
            this.parent.PrintEmitSpikes(courseId);
        }

        protected override void PrintEmitSpikes(Category cat)
        {
            this.parent.PrintEmitSpikes(cat);
        }
        protected override bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            // The parent supplies the entered time, the status and the database through the out
            // parameters.
            return this.parent.GetFinishTime(out enteredTime, out checkingStatus, out db);
        }

        protected override void PrintSplitTimes()
        {
            this.parent.PrintSplitTimes();
        }

        #endregion
    }
}
