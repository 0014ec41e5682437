/*
 * Shows the courses of the current competition day, one row per course, and writes each edit of
 * name, length or climb straight to the database. Each row keeps its course id as item data, and
 * every method that acts on the selection reads the id back from there. When the selected row
 * changes, or a course is added or removed, courseChanged is raised with the course id, or -1 when
 * no course is selected. A right-click menu on each row sets start data for the categories that
 * run that course. Selected courses can also be copied to other days, with their control points
 * matched by control code. Name and length edits set flags on MainForm and on this grid that other
 * views can read.
 */
using System;
using System.Collections.Generic;
using ObriRio.DrameTra;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.UserRightsHandler;
using ObriRio.SettingsHandler;
using ObriRio.CalculationManager;

using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using System.Windows.Forms;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Carries the id of the course that is now current. It is -1 when no course row is selected.
    /// </summary>
    public class CourseEventArgs : EventArgs
    {
        private int courseId;
        public CourseEventArgs(int courseId)
        {
            this.courseId = courseId;
        }
        public int CourseId
        {
            get { return this.courseId; }
        }
    }

    public class CourseGrid : ObriRioGrid
    {
        #region Constructors
        public CourseGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
            LanguageHandler langHandler, string langHandlerGroupName,
            string langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database,
            langHandler, langHandlerGroupName,
            langHandlerLanguage, log) { }
        #endregion Constructors
        
        #region Constants
        /// <summary>
        /// Column indexes of the data rows. Row 0 is the header row, so course rows start at 1.
        /// </summary>
        private const int COLUMN_NAME = 0;
        private const int COLUMN_LENGTH = 1;
        private const int COLUMN_CLIMB_SUM = 2;
        /// <summary>
        /// Number of columns, used to attach the row popup menu to every cell of a row.
        /// </summary>
        private const int COLUMN_COUNT = 3;      
        #endregion

        #region Variables
        /// <summary>
        /// Set when a course name is edited. Cleared by ClearGrid, and callers can also reset it
        /// through the property.
        /// </summary>
        private bool coursesModified = false;
        /// <summary>
        /// Set together with coursesModified on a name edit and cleared the same way, so it can be
        /// tracked separately from the other flag.
        /// </summary>
        private bool coursesModifiedForPrints = false;
        #endregion

        #region Properties
        public bool CoursesModified
        {
            get { return this.coursesModified; }
            set { this.coursesModified = value; }
        }
        public bool CoursesModifiedForPrints
        {
            get { return this.coursesModifiedForPrints; }
            set { this.coursesModifiedForPrints = value; }
        }
        #endregion

        #region Events to MainForm
        /// <summary>
        /// Raised with the course id, or -1, when the current course changes. It is invoked
        /// directly, so a handler must be attached before rows are added or selected.
        /// </summary>
        public event CourseChangedEventHandler courseChanged;
        #endregion

        #region Public methods
        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {
            base.AutoSizeCells(p_RangeToAutoSize);
            // After the base auto-sizing, 20 is added to the name column width, so the name column
            // is always wider than its content.
            this.Columns[CourseGrid.COLUMN_NAME].Width += 20;
        }

        public override void ClearGrid()
        {
            // Both modified flags are reset before the base clears the rows, so a reload starts
            // with no pending changes.
            this.coursesModified = false;
            this.coursesModifiedForPrints = false;
            base.ClearGrid();
        }
        #endregion

        #region Language related methods
        protected override void InitializeColumns()
        {
            this.AddColumn(GetString("COLUMN_COURSE_NAME.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_COURSE_LENGTH.Text"), typeof(Double));
            this.AddColumn(GetString("COLUMN_CLIMB_SUM.Text"), typeof(int));
            // Sorting is turned off because row positions must stay in the order the database
            // returned.
            this.AllowSort = false;
            SetTooltipTexts();
        }
        private void UpdateColumns()
        {
            // Row 0 is the header, so the column captions are rewritten in place when the language
            // changes.
            this[0, COLUMN_NAME].Value = GetString("COLUMN_COURSE_NAME.Text");
            this[0, COLUMN_LENGTH].Value = GetString("COLUMN_COURSE_LENGTH.Text");
            this[0, COLUMN_CLIMB_SUM].Value = GetString("COLUMN_CLIMB_SUM.Text");
        }

        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_NAME, GetString("TOOLTIP_COLUMN_COURSE_NAME.Text"));
            SetColumnToolTip(COLUMN_LENGTH, GetString("TOOLTIP_COLUMN_COURSE_LENGTH.Text"));
            SetColumnToolTip(COLUMN_CLIMB_SUM, GetString("TOOLTIP_COLUMN_CLIMB_SUM.Text"));
        }
        #endregion Language related methods

        #region Protected methods
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NAME:
                    // Only the name column gets a limit. Its editor must be a text box, and its
                    // control a TextBoxBase, or these casts throw. The name is capped at 30
                    // characters.
                    Cell cell = (Cell)this[row, col];
                    SourceGrid.Cells.Editors.TextBox editor = (SourceGrid.Cells.Editors.TextBox)cell.Editor;
                    System.Windows.Forms.TextBoxBase tb = (System.Windows.Forms.TextBoxBase)editor.Control;
                    tb.MaxLength = 30;
                    break;
            }
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            this.AutoSizeCells();
        }
        #endregion Protected methods

        #region Methods required by MainForm
        /// <summary>
        /// Copies the selected courses to each given competition day. Returns false without copying
        /// when no days or no rows are given.
        /// </summary>
        public bool CopySelectedToOtherDays(int[] competitionIds)
        {
            if (competitionIds == null ||
                competitionIds.Length < 1)
            {
                return false;
            }
            // Rows are read from the selection region, so a multi-row selection copies several
            // courses.
            int[] rowsSelected = this.Selection.GetSelectionRegion().GetRowsIndex();

            if (rowsSelected == null ||
                rowsSelected.Length < 1)
            {
                return false;
            }

            foreach (int day in competitionIds)
            {
                Day competitionDay = Day.CreateDay(day, day, null);

                // Loads the target day's courses and control points once per day. They are used to
                // detect name clashes and to map control codes.
                Course[] courses = this.db.GetCoursesOfDay(competitionDay);
                Controlpoint[] controlpoints = this.db.GetAllControlpointsOfDay(competitionDay);

                List<string> courseNames = new List<string>();

                if (courses != null)
                {
                    foreach (Course course in courses)
                    {
                        // Names are lower-cased, so the clash test is case-insensitive. For
                        // example, "Long" on the source day clashes with "long" on the target day.
                        courseNames.Add(course.Name.ToLower());
                    }
                }

                // Maps each control code to the target day's own control point object. The copied
                // course must point at the target day's controls, not at the source day's.
                Dictionary<string, Controlpoint> controlpointCodes = new Dictionary<string, Controlpoint>();

                if (controlpoints != null)
                {
                    foreach (Controlpoint cp in controlpoints)
                    {
                        controlpointCodes.Add(cp.Controlcode, cp);
                    }
                }

                foreach (int r in rowsSelected)
                {
                    int cid = Convert.ToInt32(this.GetItemData(r));
                    Course srcCourse = this.db.GetCourseByPrimaryKey(cid);

                    // A name already used on the target day stops the whole copy with a message,
                    // and false is returned.
                    if (courseNames.Contains(srcCourse.Name.ToLower()))
                    {
                        Utilities.OkMessageBox(GetString("COURSE_FOUND_ALREADY_FOR_DAY.Text"), MessageBoxIcon.Asterisk);
                        return false;
                    }
                    
                    // The new course is built from the source course and then moved to the target
                    // day by setting its CompetitionId.
                    Course newCourse = new Course(srcCourse);
                    newCourse.CompetitionId = day;

                    for (int i = 0; i < srcCourse.ControlPoints.Values.Count; i++)
                    {
                        Controlpoint cp = srcCourse.ControlPoints.Values[i];
                        // The control point at index i is paired with the info at key i + 1, the
                        // same 1-based keying that ControlpointsGrid.Load uses.
                        Course.ControlpointInfo cpInfo = srcCourse.ControlpointInfos[i + 1];

                        // Every control code of the source course must exist on the target day. If
                        // the source uses codes 31 and 45 and the target day only has 31, the copy
                        // stops at 45 and this course is not saved.
                        if (controlpointCodes.ContainsKey(cp.Controlcode))
                        {
                            newCourse.AddControlpoint(controlpointCodes[cp.Controlcode], cpInfo.SplitLength,
                                cpInfo.IsOnlinepoint, cpInfo.OnlinepointName, cpInfo.IsMeaningful);
                        }
                        else
                        {
                            Utilities.OkMessageBox(GetString("COURSE_COPY_FAILED.Text"), MessageBoxIcon.Asterisk);
                            return false;
                        }
                    }

                    // The course is saved only after all its control points have been mapped.
                    this.db.AddCourse(newCourse);
                }
            }

            return true;
        }

        public void LoadCourses()
        {
            // ClearGrid also resets both modified flags, so a reload starts with no pending
            // changes.
            ClearGrid();

            try
            {
                Course[] courses = this.db.GetCoursesOfCurrentDay();
                
                if (courses == null)
                {
                    // A null result leaves the grid empty rather than treating it as an error.
                    return;
                }

                foreach (Course course in courses)
                {
                    int row = this.AddRow();
                    // Each row gets its own popup menu, attached to every column, so a right-click
                    // anywhere on the row offers the start-data item.
                    AddPopUpMenu(row);

                    this[row, COLUMN_NAME].Value = course.Name;
                    this[row, COLUMN_LENGTH].Value = course.Length;
                    this[row, COLUMN_CLIMB_SUM].Value = course.ClimbAmount;

                    // The course id is stored as a string. GetItemData returns it as a string and
                    // callers convert it back with Convert.ToInt32.
                    this.SetItemData(row, course.Id.ToString());
                }

                this.AutoSizeCells();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                // A failed load leaves an empty grid rather than a partial one, and the exception
                // is rethrown.
                ClearGrid();
                throw;
            }
        }

        public void AddCourse()
        {
            // Only one blank course row may exist at a time. Adding is refused while any row still
            // has an empty name.
            if (HasUnNamedCourses())
            {
                return;
            }

            Course course = null;
            // The row is added before the database insert so the id can be stored in it. If the
            // insert fails, the row is removed again.
            int row = this.AddRow();
            
            try
            {
                course = new Course(Database.CurrentCompetitionDay);
                this.db.AddCourse(course);
                this.SetItemData(row, course.Id.ToString());
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                this.RemoveRow(row);
                throw;
            }

            // Announces the new course so listeners can switch to it. The event is raised only
            // after the insert has succeeded.
            courseChanged(this, new CourseEventArgs(course.Id));
        }

        /// <summary>
        /// Saves one edited cell to the course record. Returns false when the value is rejected or
        /// saving fails; the finally block restores the cursor in every case.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            this.parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                string itemData = this.GetItemData(row);
                Course course = this.db.GetCourseByPrimaryKey(Convert.ToInt32(itemData));
                string stringValue;

                switch (col)
                {
                    case COLUMN_NAME:
                        stringValue = "";
                        if (this[row, col].Value != null)
                        {
                            stringValue = (string)this[row, col].Value;
                            // An empty name is not saved. The row then counts as unnamed for
                            // HasUnNamedCourses and RemoveUnnamedCourses.
                            if (stringValue == "")
                            {
                                return false;
                            }
                            // Duplicate names in the name column are rejected before anything is
                            // written.
                            if (ValueExists(COLUMN_NAME, stringValue, row))
                            {
                                // The wait cursor is cleared before the modal message so the user
                                // doesn't see a busy cursor while answering.
                                parentControl.Cursor = Cursors.Default;
                                Utilities.OkMessageBox(GetString("COURSE_EXISTS.Text"), MessageBoxIcon.Asterisk);
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                        course.Name = stringValue;

                        //Add course to categories of the same name
                        try
                        {
                            // The link offer is made only when no category uses this course yet.
                            // The offer goes to a current-day category with exactly the same name
                            // that has fewer than two subcategories.
                            if (this.db.GetCategoriesOfCourse(course.Id) == null)
                            {
                                Category founded = this.db.GetCategoryByNameOfCurrentDay(stringValue);

                                if (founded != null && founded.SubCategories.Count < 2)
                                {
                                    DialogResult result = Utilities.MessageBox(
                                        String.Format(GetString("CONFIRM_COURSE_SET.Text"),
                                        stringValue, founded.Name),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question);

                                    if (result == DialogResult.Yes)
                                    {
                                        try
                                        {
                                            ((MainForm)this.parentControl.FindForm()).AddCourseToCategory(course, founded);
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorHandler.Trace(ex);
                                            // The current cursor is saved and restored around the
                                            // error box, so the box shows the normal cursor and
                                            // the earlier cursor comes back afterwards.
                                            Cursor temp = this.parentControl.Cursor;
                                            this.parentControl.Cursor = Cursors.Default;
                                            Utilities.OkMessageBox(String.Format(GetString("COURSE_SET_FAILED.Text"), ex.Message),
                                                MessageBoxIcon.Error);
                                            this.parentControl.Cursor = temp;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Linking to a category is optional. A failure here is only traced,
                            // and the name change is still saved below.
                            ErrorHandler.Trace(ex);
                        }

                        // Changes connected to courses in Category-related grids
                        this.coursesModified = true;
                        this.coursesModifiedForPrints = true;
                        SetCoursesUpdated();

                        break;
                    case COLUMN_LENGTH:
                        course.Length = (double)this[row, col].Value;
                        // Length changes also flag MainForm's category-course data. Climb changes
                        // below don't.
                        SetCoursesUpdated();
                        break;
                    case COLUMN_CLIMB_SUM:
                        course.ClimbAmount = (int)this[row, col].Value;
                        break;
                    default:
                        // This throw is caught by the outer handler, which reports it and returns
                        // false.
                        throw new Exception("Undefined column.");
                }
                // Every accepted edit reloads the course by id, changes one field and writes the
                // whole course back.
                this.db.ModifyCourse(course);
                
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, ex);
                Log("OnCellValueChanged", ex);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Re-raises courseChanged for the active row so listeners reload its control points.
        /// Nothing happens when no data row is active.
        /// </summary>
        public void ForceUpdateControlpoints()
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                return;
            }

            int row = this.Selection.ActivePosition.Row;
            OnRowChanged(row);
        }

        protected override void OnRowChanged(int row)   
        {
            //Message to create new ControlpointsGrid
            string itemData = this.GetItemData(row);
            // -1 is sent when the row has no stored id.
            int courseId = -1;

            if (itemData != "")
            {
                courseId = Convert.ToInt32(this.GetItemData(row));
            }

            courseChanged(this, new CourseEventArgs(courseId));
        }

        public void RemoveCourse()
        {
            try
            {
                // Any open edit is committed first, so a pending cell value is handled before the
                // row goes away. When no editor is open this call may fail, and the failure is
                // only logged.
                this[this.Selection.ActivePosition.Row, this.Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception ex)
            {
                Log("RemoveCourse", ex);
            }

            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                return;
            }
            
            try
            {
                // The database delete comes first. If it fails, the exception is rethrown and the
                // row stays in the grid.
                this.db.RemoveCourseByPrimaryKey(Convert.ToInt32(this.GetItemData(this.Selection.ActivePosition.Row)));
            }
            catch (Exception ex)
            {
                Log("RemoveCourse", ex);
                throw;
            }
            this.RemoveCurrentRow();

            int courseId = -1;
            // After the row is removed, the newly active row's course id, or -1 when none is left,
            // is announced.
            if (this.Selection.ActivePosition.Row > 0)
            {
                courseId = Convert.ToInt32(this.GetItemData(this.Selection.ActivePosition.Row));
            }

            //Message to create new ControlpointsGrid
            courseChanged(this, new CourseEventArgs(courseId));
        }

        public bool HasCurrentCourseName()
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                return false;
            }
            // Column 0 is COLUMN_NAME. Returns true only when the active data row has a non-empty
            // name.
            string stringValue = (string)this[this.Selection.ActivePosition.Row, 0].Value;
            if (stringValue.Equals("")) return false;
            return true;
        }

        public bool HasUnNamedCourses()
        {
            // Scans data rows from 1. A null cell counts as an empty name.
            for (int i = 1; i < this.RowsCount; i++)
            {
                string stringValue = "";
                if (this[i, 0].Value != null)
                {
                    stringValue = (string)this[i, 0].Value;
                }

                if (stringValue.Equals(""))
                    return true;
            }
            return false;
        }

        public bool RemoveUnnamedCourses()
        {
            // Deletes every row whose name is null or empty, both from the database and from the
            // grid.
            for (int i = 1; i < this.RowsCount; i++) 
            {
                if ((this[i, 0].Value == null) || (((string)this[i, 0].Value).CompareTo("") == 0))
                {
                    try
                    {
                        string stringValue = this.GetItemData(i);
                        this.db.RemoveCourseByPrimaryKey(Convert.ToInt32(stringValue));
                        this.RemoveRow(i);
                        // Removing a row shifts the next row into index i, so i is decremented to
                        // check that index again. For example, with blank rows 1 and 2: row 1 is
                        // removed, the old row 2 becomes row 1, i drops to 0 and the loop checks
                        // row 1 again.
                        i--;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Trace(ex);
                        // Stops at the first failure and returns false. Blank rows after it are
                        // left in place.
                        return false;
                    }
                }
            }
            return true;
        }

        public int GetCurrentCourseId()
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                // -1 is returned when no data row is active. It is the same value courseChanged
                // uses for "no course".
                return -1;
            }

            return Convert.ToInt32(this.GetItemData(this.Selection.ActivePosition.Row));
        }

		public String GetCurrentCourseName()
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                // An empty string is returned when no data row is active. Otherwise the name
                // cell's value is returned, which may be null on a new row.
                return "";
            }

            return (String)this[this.Selection.ActivePosition.Row, 0].Value;
        }
        #endregion Public Methods
            
        private void SetCoursesUpdated()
        {
            ((MainForm)parentControl.FindForm()).updateCategoryCourses = true;
        }
        //private methods
        private void AddPopUpMenu(int row)
        {
            // One PopupMenu instance is shared by all cells of the row. Its single item opens the
            // start-data dialog.
            PopupMenu childMenu = new PopupMenu(this, new MenuItem[] {
                new MenuItem(GetString("SET_START_DATA.Text"), SetStartTime) });

            for (int c = 0; c < COLUMN_COUNT; c++)
            {
                this[row, c].AddController(childMenu);
            }
        }

        /// <summary>
        /// Applies the dialog's interval, first start time and minimum start number to every
        /// category that runs the active row's course. PopupMenu focuses the right-clicked cell
        /// first, so the active row is the clicked one.
        /// </summary>
        private void SetStartTime(object sender, EventArgs e)
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                return;
            }

            try
            {
                int courseId = Convert.ToInt32(this.GetItemData(this.Selection.ActivePosition.Row));
                // Only positive ids are handled.
                if (courseId > 0)
                {
                    StartTimeSetForm setForm = new StartTimeSetForm();
                    // The dialog's texts are switched to the grid's current language before it is
                    // shown.
                    this.langHandler.ChangeLanguage(setForm, this.langHandlerLanguage);

                    if (setForm.ShowDialog() == DialogResult.OK)
                    {
                        Category[] categories = this.db.GetCategoriesOfCourse(courseId);
                        if (categories != null)
                        {
                            foreach (Category category in categories)
                            {
                                // The interval is set on the whole category. The first start time
                                // and start number are set only on subcategories that list this
                                // course. For example, if subcategory A runs course 5 and B runs
                                // course 7, choosing course 5 changes the interval for both but
                                // the start time only for A.
                                category.StartingIntervalTime = setForm.Interval;

                                for (int j = 0; j < category.SubCategories.Count; j++)
                                {
                                    if (category.SubCategories.Values[j].CourseIdList.Contains(courseId))
                                    {
                                        category.SubCategories.Values[j].FirstStartTime = setForm.FirstStart;
                                        category.SubCategories.Values[j].MinCompetitorStartNumber = setForm.MinCompNo;

                                    }
                                }
                                // Each category is saved once, after all its subcategories are
                                // updated.
                                this.db.ModifyCategory(category);
                            }

                            MainForm f = (MainForm)parentControl.FindForm();
                            // Flags MainForm to refresh its category data, but only when at least
                            // one category was found.
                            f.updateCategories = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                throw;
            }
        }
    }

    /// <summary>
    /// Right-click controller for CourseGrid rows. It works like CategoryPopupMenu but holds a
    /// CourseGrid.
    /// </summary>
    public class PopupMenu : SourceGrid.Cells.Controllers.ControllerBase
    {
        private CourseGrid grid;
        private ContextMenu menu = new ContextMenu();

        public PopupMenu(CourseGrid grid, MenuItem[] items)
        {
            this.grid = grid;

            if (items != null)
            {
                foreach (MenuItem item in items)
                    menu.MenuItems.Add(item);
            }
        }

        #region Events
        public override void OnMouseUp(SourceGrid.CellContext sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (e.Button == MouseButtons.Right)
            {
                // Focusing first makes the clicked row the active one, which SetStartTime reads to
                // find the course.
                grid.Selection.Focus(sender.Position, true);
                menu.Show(sender.Grid, new System.Drawing.Point(e.X, e.Y));
            }
        }
        #endregion
    }
}
