/*
 * Lists every occurrence of one control point in the courses returned for it: one row per
 * occurrence, with the course name, the control's position in that course and its editable split
 * point name. Load stores the Course object in the course cell's Tag and the position in the order
 * cell's Tag. ClearSplitPoints, CalculateSplitPoints, SetSplitPointNames and OnCellValueChanged
 * read those tags back, change the matching ControlpointInfo's IsOnlinepoint flag and
 * OnlinepointName, and pass the course to db.ModifyCourse. Row 0 is the header, so every row loop
 * starts at 1.
 */
using System;
using System.Text;
using System.Windows.Forms;

using SourceGrid;

using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
    internal class SplitTimeSetGrid : ObriRioGrid
    {
        //--------------------- consts ---------------------

        private const int COLUMN_COURSE = 0;

        private const int COLUMN_SPLIT_ORDER = 1;

        private const int COLUMN_SPLIT_POINT = 2;

        //--------------------- ctor ---------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="locationPanel">Location panel.</param>
        /// <param name="parentControl">Parent control.</param>
        /// <param name="database">Database.</param>
        /// <param name="langHandler">Language handler.</param>
        /// <param name="langHandlerGroupName">Language handler group name.</param>
        /// <param name="langHandlerLanguage">Language handler language.</param>
        public SplitTimeSetGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        }

        //--------------------- grid drawing ---------------------


        protected override void InitializeColumns()
        {
            // Columns must be added in the order of the COLUMN_ constants, because every cell
            // access uses those indexes.
            this.AddColumn(this.GetString("COLUMN_COURSE.Text"), typeof(string));
            this.AddColumn(this.GetString("COLUMN_CONTROL_ORDER_NUMBER.Text"), typeof(string));
            this.AddColumn(this.GetString("COLUMN_SPLIT_POINT.Text"), typeof(string));

            this.SetTooltipTexts();
        }

        /// <summary>
        /// Automatically sizes the table cells.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();

            // Each column keeps at least 100 px after the base sizing, so short headers or an
            // empty grid still leave usable columns.
            if (Columns[COLUMN_COURSE].Width < 100)
            {
                Columns[COLUMN_COURSE].Width = 100;
            }
            if (Columns[COLUMN_SPLIT_ORDER].Width < 100)
            {
                Columns[COLUMN_SPLIT_ORDER].Width = 100;
            }
            if (Columns[COLUMN_SPLIT_POINT].Width < 100)
            {
                Columns[COLUMN_SPLIT_POINT].Width = 100;
            }
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
            // Limits split point names to 20 characters by setting MaxLength on the cell's text
            // box editor; the cast requires that column's editor to be a SourceGrid TextBox
            // editor.
            if (col == COLUMN_SPLIT_POINT)
            {
                ((System.Windows.Forms.TextBox)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 20;
            }
        }

        /// <summary>
        /// Updates the column headers to display the appropriate text for the current language.
        /// </summary>
        protected void UpdateColumns()
        {
            // Row 0 holds the headers; rewriting their values is how a language change reaches the
            // columns.
            this[0, COLUMN_COURSE].Value = this.GetString("COLUMN_COURSE.Text");
            this[0, COLUMN_SPLIT_ORDER].Value = this.GetString("COLUMN_CONTROL_ORDER_NUMBER.Text");
            this[0, COLUMN_SPLIT_POINT].Value = this.GetString("COLUMN_SPLIT_POINT.Text");
        }

        /// <summary>
        /// Updates the grid after a language change.
        /// </summary>
        protected override void UpdateLanguage()
        {
            this.UpdateColumns();
            this.SetTooltipTexts();
        }

        protected void SetTooltipTexts()
        {
            this.SetColumnToolTip(COLUMN_SPLIT_POINT, this.GetString("TOOLTIP_COLUMN_SPLITPOINT.Text"));
        }

        public void Load(Controlpoint cp)
        {
            this.ClearGrid();

            Course[] courseList = db.GetCourses(cp.Id);

            // For a null or empty course array only the sizing runs, and the grid stays empty.
            if (courseList == null || courseList.Length == 0)
            {
                this.AutoSizeCells();
                return;
            }

            foreach (Course course in courseList)
            {
                if (course.ControlpointInfos != null)
                {
                    // ControlpointInfos is read with keys 1 to Count, so positions are 1-based. A
                    // control visited several times in one course yields one row per visit, and
                    // the rows of one course stay adjacent.
                    for (int i = 1; i <= course.ControlpointInfos.Count; ++i)
                    {
                        Course.ControlpointInfo cpInfo = course.ControlpointInfos[i];
                        if (cpInfo.Controlpoint.Id == cp.Id)
                        {
                            int row = this.AddRow();
                            this[row, COLUMN_COURSE].Value = course.Name;
                            this[row, COLUMN_COURSE].Tag = course;
                            // Course and order cells are read-only, so only the split point column
                            // reaches OnCellValueChanged through an edit.
                            this[row, COLUMN_COURSE].Editor.EnableEdit = false;

                            this[row, COLUMN_SPLIT_ORDER].Value = i.ToString();
                            this[row, COLUMN_SPLIT_ORDER].Tag = i;
                            this[row, COLUMN_SPLIT_ORDER].Editor.EnableEdit = false;

                            this[row, COLUMN_SPLIT_POINT].Value = cpInfo.OnlinepointName;
                        }
                    }
                }
            }

            this.AutoSizeCells();
        }

        /// <summary>
        /// Clear all displayed split times.
        /// </summary>
        public void ClearSplitPoints()
        {
            // Every listed occurrence is switched off and its name blanked, with the course passed
            // to db.ModifyCourse once per row.
            for (int i = 1; i < Rows.Count; ++i)
            {
                Course course = (Course)this[i, COLUMN_COURSE].Tag;
                if (course != null && this[i, COLUMN_SPLIT_ORDER].Tag != null)
                {
                    int order = (int)this[i, COLUMN_SPLIT_ORDER].Tag;
                    course.ControlpointInfos[order].IsOnlinepoint = 0;
                    course.ControlpointInfos[order].OnlinepointName = String.Empty;
                    db.ModifyCourse(course);
                    this[i, COLUMN_SPLIT_POINT].Value = String.Empty;
                }
            }
        }

        public bool CalculateSplitPoints()
        {
            // problem starts true and becomes false at the first row that gets a distance, so the
            // result is true when at least one row was filled.
            bool problem = true;
            for (int i = 1; i < Rows.Count; ++i)
            {
                bool find = false;
                Course course = (Course)this[i, COLUMN_COURSE].Tag;
                if (course != null && this[i, COLUMN_SPLIT_ORDER].Tag != null)
                {
                    int order = (int)this[i, COLUMN_SPLIT_ORDER].Tag;
                    double length = 0;
                    double lengthsSum = 0;

                    int j = 1;
                    // Sums SplitLength over the course's controls in enumeration order until
                    // position j reaches the row's order; a non-positive length before that stops
                    // the sum and leaves the row untouched. For example, lengths 1200 and 800 with
                    // order 2 give 2000 / 1000 = 2.00, shown as "2.00" followed by the KILOMETER
                    // text.
                    foreach (Course.ControlpointInfo cpInfo in course.ControlpointInfos.Values)
                    {
                        if (!(cpInfo.SplitLength > 0))
                        {
                            break;
                        }
                        
                        lengthsSum += cpInfo.SplitLength;
                        if (j == order)
                        {
                            length = lengthsSum / 1000.0;
                            problem = false;
                            find = true;
                            break;
                        }

                        j++;
                    }

                    if (find)
                    {
                        string split = string.Format("{0:0.00} {1}", length, GetString("KILOMETER.Text"));
                        course.ControlpointInfos[order].IsOnlinepoint = 1;
                        course.ControlpointInfos[order].OnlinepointName = split;
                        db.ModifyCourse(course);
                        this[i, COLUMN_SPLIT_POINT].Value = split;
                    }
                }
            }

            return !problem;
        }

        public void SetSplitPointNames(string name, bool addOrderNumber)
        {
            // resultNumber restarts at 1 whenever the row's course Id differs from the previous
            // row's, and grows by one otherwise. With name "Radio" and addOrderNumber set, two
            // visits in course A become "Radio 1" and "Radio 2", and course B then starts again at
            // "Radio 1". This relies on rows of one course being adjacent, as Load adds them.
            int courseId = -1;
            int resultNumber = 0;
            for (int i = 1; i < Rows.Count; ++i)
            {
                Course course = (Course)this[i, COLUMN_COURSE].Tag;
                if (course != null && this[i, COLUMN_SPLIT_ORDER].Tag != null)
                {
                    if (course.Id != courseId)
                    {
                        courseId = course.Id;
                        resultNumber = 1;
                    }
                    else
                    {
                        resultNumber++;
                    }

                    int order = (int)this[i, COLUMN_SPLIT_ORDER].Tag;
                    course.ControlpointInfos[order].IsOnlinepoint = 1;

                    string n = name;
                    if (addOrderNumber)
                    {
                        n = name + " " + resultNumber;
                    }
                    course.ControlpointInfos[order].OnlinepointName = n;
                    db.ModifyCourse(course);
                    this[i, COLUMN_SPLIT_POINT].Value = n;
                }
            }
        }

        /// <summary>
        /// Handles cell value changes in the grid.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <param name="col">The column index.</param>
        protected override bool OnCellValueChanged(int row, int col)
        {
            this.parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                Course course = (Course)this[row, COLUMN_COURSE].Tag;
                // Rows without a course or order tag, such as the header, are ignored and report
                // no change.
                if (course == null)
                {
                    return false;
                }

                if (this[row, COLUMN_SPLIT_ORDER].Tag == null)
                {
                    return false;
                }

                int order = (int)this[row, COLUMN_SPLIT_ORDER].Tag;

                if (col == COLUMN_SPLIT_POINT)
                {
                    // A null or empty value turns the occurrence off and clears its name; any
                    // other text turns it on under that name.
                    if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                    {
                        course.ControlpointInfos[order].IsOnlinepoint = 0;
                        course.ControlpointInfos[order].OnlinepointName = "";
                    }
                    else
                    {
                        course.ControlpointInfos[order].IsOnlinepoint = 1;
                        course.ControlpointInfos[order].OnlinepointName = this[row, col].Value.ToString();
                    }

                    db.ModifyCourse(course);
                }
                else
                {
                    // Any column other than the split point ends in the catch below, which reports
                    // the error and returns false.
                    throw new Exception("Undefined column.");
                }

                return true;
            }
            catch (Exception ex)
            {
                // The cursor is reset before ReportError runs, and again in finally for the
                // success and early-return paths.
                this.parentControl.Cursor = Cursors.Default;
                UtilityClasses.ErrorHandler.ReportError(1, ex);
                return false;
            }
            finally
            {
                this.parentControl.Cursor = Cursors.Default;
            }
        }
    }
}
