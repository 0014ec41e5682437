/*
 * Shows the courses of the current competition day in a SourceGrid, one row per course, with name,
 * length and climb columns. Each row keeps its course id as a string in item data, and the other
 * methods read it back with Convert.ToInt32. Cell edits are written to the database through
 * OnCellValueChanged. Selecting, adding or removing a row raises courseChanged with the affected
 * id, or with -1 when no course is selected. Selected courses can be copied to other days, with
 * their control points matched by control code, and a right-click menu on each loaded row sets
 * start data for the categories that use the course.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevAge.Drawing;
using DevAge.Drawing.VisualElements;
using DevAge.Drawing.Prototypes;

using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Grids;
using ObriRio.DrameTra;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Event arguments for the courseChanged event.
    /// </summary>
    public class CourseEventArgs : EventArgs
    {
        /// <summary>
        /// Holds -1 when the grid raises the event without a selected course, as OnRowChanged and
        /// RemoveCourse do.
        /// </summary>
        int courseId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="courseId">The Id of the course that has been changed.</param>
        public CourseEventArgs(int courseId)
        {
            this.courseId = courseId;
        }

        /// <summary>
        /// Gets the Id of the course being changed.
        /// </summary>
        public int CourseId
        {
            get
            {
                return courseId;
            }
        }
    }

    /// <summary>
    /// A grid for displaying and editing course information.
    /// </summary>
    public class CourseGrid: ObriRioGrid
    {
        /// <summary>
        /// Column indexes in the order InitializeColumns adds them. COLUMN_COUNT is the bound of
        /// the loop that attaches the popup menu to every cell of a row.
        /// </summary>
        const int COLUMN_NAME = 0;
        const int COLUMN_LENGTH = 1;
        const int COLUMN_CLIMB_SUM = 2;
        const int COLUMN_COUNT = 3;

        /// <summary>
        /// Set to true only when a course name is saved in OnCellValueChanged, and cleared again by
        /// ClearGrid.
        /// </summary>
        bool coursesModified;
        /// <summary>
        /// Follows the same rule as coursesModified: set on a saved name change and cleared by
        /// ClearGrid.
        /// </summary>
        bool coursesModifiedForPrints;

        public event CourseChangedEventHandler courseChanged;

        public bool CoursesModified
        {
            get
            {
                return coursesModified;
            }
            set
            {
                coursesModified = value;
            }
        }

        public bool CoursesModifiedForPrints
        {
            get
            {
                return coursesModifiedForPrints;
            }
            set
            {
                coursesModifiedForPrints = value;
            }
        }

        public CourseGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, ObriRio.LanguageHandling.LanguageHandler langHandler, String langHandlerGroupName, String langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
        {
        }

        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {
            base.AutoSizeCells(p_RangeToAutoSize);
            //increase the width a little so that all text will be displayed.
            Grid.GridColumn NameColumn = Columns[COLUMN_NAME];
            // Adds 20 pixels to the width the base auto-size computed, so a computed width of 100
            // becomes 120.
            NameColumn.Width = NameColumn.Width + 20;
        }

        public override void ClearGrid()
        {
            // Both change flags are reset before the rows go away, so a reload starts with no
            // pending changes reported.
            coursesModified = false;
            coursesModifiedForPrints = false;
            base.ClearGrid();
        }

        /// <summary>
        /// The column types matter later: OnCellValueChanged casts length values to Double and
        /// climb values to int.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_COURSE_NAME.Text"), typeof(String));
            AddColumn(GetString("COLUMN_COURSE_LENGTH.Text"), typeof(Double));
            AddColumn(GetString("COLUMN_CLIMB_SUM.Text"), typeof(int));

            AllowSort = false;

            SetTooltipTexts();
        }

        private void UpdateColumns()
        {
            // Row 0 is the header row. The column indexes here must match the order used in
            // InitializeColumns.
            this[0, 0].Value = GetString("COLUMN_COURSE_NAME.Text");
            this[0, 1].Value = GetString("COLUMN_COURSE_LENGTH.Text");
            this[0, 2].Value = GetString("COLUMN_CLIMB_SUM.Text");
        }

        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("TOOLTIP_COLUMN_COURSE_NAME.Text"));
            SetColumnToolTip(1, GetString("TOOLTIP_COLUMN_COURSE_LENGTH.Text"));
            SetColumnToolTip(2, GetString("TOOLTIP_COLUMN_CLIMB_SUM.Text"));
            
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
            SourceGrid.Cells.Editors.TextBox te;

            switch (col)
            {
                case 0:
                    // Only the name column gets a length limit of 30 characters. The cast assumes
                    // that column's editor is a TextBox.
                    te = (SourceGrid.Cells.Editors.TextBox)this[row, col].Editor;
                    te.Control.MaxLength = 30;
                    break;
            }
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            // Cells are auto-sized again because the translated header texts may differ in width.
            AutoSizeCells();
        }

        /// <summary>
        /// Returns false for a null or empty id list or an empty selection. For each target
        /// competition, the day's existing course names are collected in lower case, along with a
        /// control-code map of its control points, before the selected courses are copied.
        /// </summary>
        public bool CopySelectedToOtherDays(int[] competitionIds)
        {
            if (competitionIds == null)
                return false;
            if (competitionIds.Length < 1)
                return false;
            int[] rowsSelected = this.Selection.GetSelectionRegion().GetRowsIndex();
            if (rowsSelected == null)
                return false;
            if (rowsSelected.Length < 1)
                return false;

            foreach (int competitionId in competitionIds)
            {
                Day day = Day.CreateDay(competitionId, competitionId, null);
                Course[] courses = db.GetCoursesOfDay(day);
                Controlpoint[] controlpoints = db.GetAllControlpointsOfDay(day);

                List<String> courseNames = new List<String>();
                if (courses != null)
                    foreach (Course crs in courses)
                    {
                        courseNames.Add(crs.Name.ToLower());
                    }
                Dictionary<String, Controlpoint> ctrlPtMap = new Dictionary<String, Controlpoint>();
                if (controlpoints != null)
                    foreach (Controlpoint ctrlPt in controlpoints)
                    {
                        // Dictionary.Add throws ArgumentException if the day holds two control
                        // points with the same code.
                        ctrlPtMap.Add(ctrlPt.Controlcode, ctrlPt);
                    }

                foreach (int row in rowsSelected)
                {
                    int courseId = Convert.ToInt32(GetItemData(row));
                    Course course = db.GetCourseByPrimaryKey(courseId);
                    // Names are compared case-insensitively, so "Red" blocks a copy of "red". The
                    // abort returns at once, and courses already added for earlier rows or days
                    // remain in the database.
                    if (courseNames.Contains(course.Name.ToLower()))
                    {
                        Utilities.OkMessageBox(GetString("COURSE_FOUND_ALREADY_FOR_DAY.Text"), MessageBoxIcon.Asterisk);
                        return false;
                    }
                    Course newCourse = new Course(course);
                    newCourse.CompetitionId = competitionId;
                    for (int ctrlPt = 0; ctrlPt < course.ControlPoints.Values.Count; ctrlPt++)
                    {
                        Controlpoint cp = course.ControlPoints.Values[ctrlPt];
                        // Infos are keyed one higher than the zero-based position in Values: the
                        // first control point, at index 0, uses ControlpointInfos[1].
                        Course.ControlpointInfo cpInfo = course.ControlpointInfos[ctrlPt + 1];
                        // The copy takes the target day's own control point with the same code, so
                        // the new course refers to that day's control point, not the source day's.
                        if (ctrlPtMap.ContainsKey(cp.Controlcode))
                        {
                            newCourse.AddControlpoint(ctrlPtMap[cp.Controlcode], 
                                                        cpInfo.SplitLength, 
                                                        cpInfo.IsOnlinepoint, 
                                                        cpInfo.OnlinepointName, 
                                                        cpInfo.IsMeaningful);
                        }
                        else
                        {
                            // A single unmatched control code stops the whole copy. The course
                            // being built is never saved, but earlier copies stay.
                            Utilities.OkMessageBox(GetString("COURSE_COPY_FAILED.Text"), MessageBoxIcon.Asterisk);
                            return false;
                        }
                    }
                    // Reached only when every control point of the course was mapped to the target
                    // day.
                    db.AddCourse(newCourse);
                }
            }

            return true;
        }

        public void LoadCourses()
        {
            // Clearing first also resets the change flags.
            ClearGrid();

            try
            {
                Course[] courses = db.GetCoursesOfCurrentDay();
                // With no courses the grid stays empty and no auto-size is done.
                if (courses == null)
                    return;

                foreach (Course course in courses)
                {
                    int row = AddRow();
                    AddPopUpMenu(row);

                    this[row, 0].Value = course.Name;
                    this[row, 1].Value = course.Length;
                    this[row, 2].Value = course.ClimbAmount;
                    // Every other method finds the database record through this id string.
                    SetItemData(row, course.Id.ToString());
                }
                AutoSizeCells();
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
                // The grid is emptied before rethrowing, so a partial list is not left on screen.
                ClearGrid();
                throw;
            }
        }

        /// <summary>
        /// Only one unnamed course may exist at a time, because a new row starts with an empty name
        /// and HasUnNamedCourses stays true until it is named.
        /// </summary>
        public void AddCourse()
        {
            //Does an un-named course exist?
            if (HasUnNamedCourses())            
                return;

            Course course = null;
            // The row is created before the database record. That way it can be removed if the
            // insert fails.
            int row = AddRow();

            try
            {
                course = new Course(Database.CurrentCompetitionDay);
                db.AddCourse(course);

                // The id is set only after the insert succeeds. Until then the row's item data
                // stays empty.
                SetItemData(row, course.Id.ToString());
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
                // On failure the row is removed and the exception is rethrown, so courseChanged is
                // not raised.
                RemoveRow(row);
                throw;
            }
            
            courseChanged(this, new CourseEventArgs(course.Id));
        }

        /// <summary>
        /// Returns true once the course is saved. Returns false when the value is rejected or any
        /// step throws, and then the database is left unchanged.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = Cursors.WaitCursor;

            try
            {
                String itemData = GetItemData(row); //the Id of the modified course as a string
                Course course = db.GetCourseByPrimaryKey(Convert.ToInt32(itemData));

                switch (col)
                {
                    case 0: //course name
                        String valueToCompare = "";

                        if (this[row, col].Value != null)
                        {
                            valueToCompare = (String)(this[row, col].Value);
                            // An empty name is rejected without a message. A null value is
                            // rejected in the else branch below.
                            if (valueToCompare == "")
                                return false;

                            if (ValueExists(0, valueToCompare, row))
                            {
                                // The wait cursor is reset before the message box, so the dialog
                                // does not show a busy cursor. The finally block resets it again
                                // on return.
                                parentControl.Cursor = Cursors.Default;
                                Utilities.OkMessageBox(GetString("COURSE_EXISTS.Text"), MessageBoxIcon.Asterisk);
                                return false;
                            }
                        }
                        else
                            return false;
                        

                        course.Name = valueToCompare;

                        //If the name of the course is the same as a category within the day
                        //the course shall be added to the category.
                        try
                        {
                            // Linking to a category is offered only when the course belongs to no
                            // category yet. It also needs a category of the current day with
                            // exactly this name and fewer than two subcategories.
                            Category[] coursesInCategory = db.GetCategoriesOfCourse(course.Id);
                            if (coursesInCategory == null)
                            {
                                Category cat = db.GetCategoryByNameOfCurrentDay(valueToCompare);
                                if (cat != null && cat.SubCategories.Count < 2)
                                {
                                    String msg = String.Format(GetString("CONFIRM_COURSE_SET.Text"), valueToCompare, cat.Name);
                                    DialogResult res = Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    if (res == DialogResult.Yes)
                                    {
                                        try
                                        {
                                            MainForm mf = (MainForm)parentControl.FindForm();
                                            mf.AddCourseToCategory(course, cat);
                                        }
                                        catch (Exception exc)
                                        {
                                            ErrorHandler.Trace(exc);
                                            // The wait cursor is saved and restored around the
                                            // error box, because processing continues after the
                                            // user closes it.
                                            Cursor cur = parentControl.Cursor;
                                            parentControl.Cursor = Cursors.Default;
                                            msg = String.Format(GetString("COURSE_SET_FAILED.Text"), exc.Message);
                                            Utilities.OkMessageBox(msg, MessageBoxIcon.Error);
                                            parentControl.Cursor = cur;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failed category lookup is only traced. The rename is still saved
                            // below.
                            ErrorHandler.Trace(exc);
                        }

                        // Only name changes set the two flags. A length change only marks category
                        // courses for update, and a climb change does neither.
                        coursesModified = true;
                        coursesModifiedForPrints = true;
                        SetCoursesUpdated();
                        break;

                    case 1: //course length
                        // The casts depend on the Double and int column types declared in
                        // InitializeColumns.
                        course.Length = (Double)this[row, col].Value;
                        SetCoursesUpdated();
                        break;

                    case 2: //course climb
                        course.ClimbAmount = (int)this[row, col].Value;
                        break;

                    default:
                        // Thrown into the catch below, which reports it and returns false.
                        throw new Exception("Undefined column.");
                }

                // Reached only by the cases that end in break, so every rejected name returns
                // before this write.
                db.ModifyCourse(course);
                return true;
            }
            catch (Exception exc)
            {
                parentControl.Cursor = Cursors.Default;
                // Every failure, including a bad column, is reported with code 1 and logged.
                // Control goes on to the finally block, which restores the cursor.
                ErrorHandler.ReportError(1, exc);
                this.Log("OnCellValueChanged", exc);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        public void ForceUpdateControlpoints()
        {
            // Row 0 is the header, so an active row below 1 means no course is selected.
            if (this.Selection.ActivePosition == Position.Empty)
                return;
            if (this.Selection.ActivePosition.Row < 1)
                return;
            int row = this.Selection.ActivePosition.Row;
            // Raises courseChanged again for the active row, so listeners can reload its data.
            OnRowChanged(row);
        }

        protected override void OnRowChanged(int row)
        {
            string itemData = GetItemData(row); //the Id of the selected course as a string
            
            int courseId = -1;
            // A row whose insert has not yet stored an id has empty item data. It is reported as
            // -1.
            if (itemData != "")
                courseId = Convert.ToInt32(GetItemData(row));

            courseChanged(this, new CourseEventArgs(courseId));
        }

        /// <summary>
        /// The edit is ended first so that text still in the cell editor is committed before the
        /// row is deleted. If there is no active cell this throws, and the failure is only logged.
        /// </summary>
        public void RemoveCourse()
        {
            //force writing the possible changes in the cell editor
            try
            {
                //remove focus from cell
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception exc)
            {
                Log("RemoveCourse", exc);
            }

            if (this.Selection.ActivePosition == Position.Empty)
                return;

            //exit if no row is selected
            if (this.Selection.ActivePosition.Row < 1)
                return;

            try
            {
                // If the database delete fails the exception is rethrown before the row is
                // removed, so the grid and the database stay in step.
                db.RemoveCourseByPrimaryKey(Convert.ToInt32(GetItemData(Selection.ActivePosition.Row)));
            }
            catch (Exception exc)
            {
                Log("RemoveCourse", exc);
                throw;
            }

            this.RemoveCurrentRow();
            
            // After the row is removed, listeners get the id of whichever row is now active, or -1
            // when no data row is active.
            int courseId = -1;
            if (this.Selection.ActivePosition != Position.Empty)
                if (this.Selection.ActivePosition.Row > 0)
                    courseId = Convert.ToInt32(GetItemData(Selection.ActivePosition.Row));
            courseChanged(this, new CourseEventArgs(courseId));
        }

        public bool HasCurrentCourseName()
        {
            if (this.Selection.ActivePosition == Position.Empty)
                return false;
            //exit if no row is selected
            if (this.Selection.ActivePosition.Row < 1)
                return false;

            String nm;

            // The cast assumes the name cell holds a string. An empty name returns false.
            nm = (String)this[Selection.ActivePosition.Row, 0].Value;
            if (nm.Equals(""))
                return false;
            return true;
        }

        public bool HasUnNamedCourses()
        {
            // Data rows start at index 1. A null or empty name counts as unnamed.
            for (int ind = 1; ind < RowsCount; ind++)
            {
                String name = "";
                if (this[ind, 0].Value != null)
                    name = (String)this[ind, 0].Value;
                if (name.Equals(""))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes every unnamed course from both the database and the grid, and returns false as
        /// soon as one deletion fails. Removals done before that point are kept.
        /// </summary>
        public bool RemoveUnnamedCourses()
        {
            for (int ind = 1; ind < RowsCount; ind++)
            {
                if (this[ind, 0].Value == null || ((String)(this[ind, 0].Value)).CompareTo("") == 0)
                {
                    try
                    {
                        String itemData = GetItemData(ind);
                        db.RemoveCourseByPrimaryKey(Convert.ToInt32(itemData));
                        RemoveRow(ind);
                        // Stepping back revisits the row that shifted into this index. If rows 2
                        // and 3 are both unnamed, old row 3 becomes row 2 and is checked next.
                        ind--;
                    }
                    catch (Exception exc)
                    {
                        ErrorHandler.Trace(exc);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns -1 when there is no active position or the header row is active. Otherwise it
        /// returns the row's stored id.
        /// </summary>
        public int GetCurrentCourseId()
        {
            //exit if no row is selected
            if (this.Selection.ActivePosition == Position.Empty)
                return -1;
            if (this.Selection.ActivePosition.Row < 1)
                return -1;

            String itemData = GetItemData(Selection.ActivePosition.Row);
            return Convert.ToInt32(itemData);
        }

        public String GetCurrentCourseName()
        {
            
            //exit if no row is selected
            if (this.Selection.ActivePosition == Position.Empty)
                return "";
            if (this.Selection.ActivePosition.Row < 1)
                return "";

            return (String)this[Selection.ActivePosition.Row, 0].Value;
        }

        private void SetCoursesUpdated()
        {
            // The cast assumes the grid sits on a MainForm. The flag tells that form to refresh
            // its category-course data.
            MainForm mf = (MainForm)parentControl.FindForm();
            mf.updateCategoryCourses = true;
        }

        private void AddPopUpMenu(int row)
        {
            // Each row gets its own menu with one item. The same controller instance is added to
            // each of the row's cells.
            MenuItem[] menuItems = new MenuItem[1];
            menuItems[0] = new MenuItem(GetString("SET_START_DATA.Text"));
            menuItems[0].Click += new EventHandler(SetStartTime);

            PopupMenu m = new PopupMenu(this, menuItems);

            for (int col = 0; col < COLUMN_COUNT; col++)
            {
                this[row, col].AddController(m);
            }
        }

        /// <summary>
        /// Runs from the popup menu on the active row. PopupMenu moves the selection to the clicked
        /// cell before the menu opens. Ids of 0 or less are ignored.
        /// </summary>
        private void SetStartTime(object sender, EventArgs e)
        {
            if (this.Selection.ActivePosition == Position.Empty)
                return;

            //exit if no row is selected
            if (this.Selection.ActivePosition.Row < 1)
                return;

            try
            {
                int courseId = Convert.ToInt32(GetItemData(Selection.ActivePosition.Row));
                if (courseId > 0)
                {
                    StartTimeSetForm stSet = new StartTimeSetForm();
                    // The dialog is shown in the grid's current language.
                    langHandler.ChangeLanguage(stSet, langHandlerLanguage);

                    if (stSet.ShowDialog() == DialogResult.OK)
                    {
                        Category[] cat = db.GetCategoriesOfCourse(courseId);
                        if (cat != null)
                        {
                            foreach (Category c in cat)
                            {
                                // The interval is set on the whole category. First start and
                                // minimum start number change only in subcategories whose course
                                // list holds this course.
                                c.StartingIntervalTime = stSet.Interval;

                                for (int i = 0; i < c.SubCategories.Count; i++)
                                {
                                    if (c.SubCategories.Values[i].CourseIdList.Contains(courseId))
                                    {
                                        c.SubCategories.Values[i].FirstStartTime = stSet.FirstStart;
                                        c.SubCategories.Values[i].MinCompetitorStartNumber = stSet.MinCompNo;
                                    }
                                }
                                db.ModifyCategory(c);
                            }
                            MainForm mf = (MainForm)parentControl.FindForm();
                            // The categories flag is raised only when the course had categories to
                            // change.
                            mf.updateCategories = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
                throw;
            }
        }
    }


    /// <summary>
    /// Contoller for popup menu.
    /// </summary>
    public class PopupMenu : ControllerBase
    {
        private CourseGrid grid;

        private ContextMenu menu = new ContextMenu();

        public PopupMenu(CourseGrid grid, MenuItem[] items)
        {
            this.grid = grid;

            if (items != null)
                foreach (MenuItem item in items)
                    menu.MenuItems.Add(item);
        }

        /// <summary>
        /// On a right click the clicked cell is focused before the menu is shown. This makes the
        /// clicked row the active position that SetStartTime reads.
        /// </summary>
        public override void OnMouseUp(CellContext sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            if (e.Button == MouseButtons.Right)
            {
                sender.Grid.Selection.Focus(sender.Position, true);
                // The menu appears at the mouse position in the grid's coordinates.
                menu.Show(sender.Grid, new Point(e.X, e.Y));
            }
        }
    }

}
