/*
 * Shows every place a chosen control point occurs in the courses that use it, one row per
 * occurrence, and stores the split-point name of each occurrence in the course data. Load fills
 * the rows and tags each one with its Course object and the control's order number within that
 * course. ClearSplitPoints, CalculateSplitPoints, SetSplitPointNames and direct cell edits all
 * read those tags back, change the matching ControlpointInfo entry and write the whole course
 * through db.ModifyCourse. Row 0 holds the headers, so every row loop starts at 1, and Load must
 * run first because untagged rows are skipped.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.DrameTra;

#endregion

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Grid for naming the split points of the courses that contain a controlpoint.
    /// </summary>
    internal class SplitTimeSetGrid : ObriRioGrid
    {
        /// <summary>
        /// Column indexes; they must match the order in which InitializeColumns adds the columns.
        /// </summary>
        private const int COLUMN_COURSE = 0;
        private const int COLUMN_SPLIT_ORDER = 1;
        private const int COLUMN_SPLIT_POINT = 2;

        public SplitTimeSetGrid(System.Windows.Forms.Panel locationPanel, System.Windows.Forms.Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage)
            :base( locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            // Anchoring on all four sides makes the grid stretch and shrink with its container.
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        #region Override

        /// <summary>
        /// Adds the three columns in the order of the index constants; UpdateColumns rewrites the
        /// same header keys when the language changes.
        /// </summary>
        protected override void InitializeColumns()
        {
            this.AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_CONTROL_ORDER_NUMBER.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_SPLIT_POINT.Text"), typeof(string));
            this.SetTooltipTexts();
        }

        /// <summary>
        /// After the base sizing, any column that came out narrower than 100 is widened to 100;
        /// wider columns keep their automatic width.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            if (Columns[COLUMN_COURSE].Width < 100)
                Columns[COLUMN_COURSE].Width = 100;
            if (Columns[COLUMN_SPLIT_ORDER].Width < 100)
                Columns[COLUMN_SPLIT_ORDER].Width = 100;
            if (Columns[COLUMN_SPLIT_POINT].Width < 100)
                Columns[COLUMN_SPLIT_POINT].Width = 100;
        }

        /// <summary>
        /// Only the split-point column gets a limit: its text box editor accepts at most 20
        /// characters, so names typed into the grid stay within that length.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_SPLIT_POINT:
                    SourceGrid.Cells.Editors.TextBox textBoxEditor = this[row, col].Editor as SourceGrid.Cells.Editors.TextBox;
                    textBoxEditor.Control.MaxLength = 20;
                    break;
            }
        }

        /// <summary>
        /// Row 0 is the header row, so rewriting its values relabels the columns in the current
        /// language.
        /// </summary>
        protected void UpdateColumns()
        {
            this[0,COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
            this[0,COLUMN_SPLIT_ORDER].Value = GetString("COLUMN_CONTROL_ORDER_NUMBER.Text");
            this[0,COLUMN_SPLIT_POINT].Value = GetString("COLUMN_SPLIT_POINT.Text");
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            this.SetTooltipTexts();
        }

        protected void SetTooltipTexts()
        {
            // Only the split-point column carries a tooltip.
            this.SetColumnToolTip(COLUMN_SPLIT_POINT, GetString("TOOLTIP_COLUMN_SPLITPOINT.Text"));
        }
        
        #endregion

        #region Public Interface functions

        /// <summary>
        /// Rebuilds the grid for the given control point: every course returned by
        /// GetCourses(cp.Id) is scanned, and a control that appears several times in one course
        /// yields one row per appearance. Rows of the same course are added one after another,
        /// which SetSplitPointNames relies on for its per-course numbering. Columns are resized
        /// once at the end.
        /// </summary>
        public void Load(Controlpoint cp)
        {
            this.ClearGrid();

            //Find courses containing the controlpoint. Then all occurences of the controlpoint on the course
            Course[] crs = db.GetCourses(cp.Id);
            if (crs != null && crs.Length > 0)
            {
                foreach (Course c in crs)
                {
                    if (c.ControlpointInfos != null)
                    {
                        // ControlpointInfos is read by keys 1..Count, so i is the control's order
                        // number in the course; that number is stored in the order column and
                        // later used to address the same entry.
                        for (int i = 1; i <= c.ControlpointInfos.Count; i++)
                        {
                            Course.ControlpointInfo cpInfo = c.ControlpointInfos[i];
                            if (cpInfo.Controlpoint.Id == cp.Id)
                            {
                                //Add control
                                int newRow = AddRow();
                                this[newRow, COLUMN_COURSE].Value = c.Name;
                                // The Course object kept in the Tag is the instance that the other
                                // methods modify and save.
                                this[newRow, COLUMN_COURSE].Tag = c;
                                // Course and order cells are made read-only, leaving only the
                                // split-point cell editable, which is why OnCellValueChanged
                                // handles no other column.
                                this[newRow, COLUMN_COURSE].Editor.EnableEdit = false;
                                this[newRow, COLUMN_SPLIT_ORDER].Value = i.ToString();
                                // The Tag keeps the order as an int while Value holds its text;
                                // the other methods cast this Tag back to int.
                                this[newRow, COLUMN_SPLIT_ORDER].Tag = i;
                                this[newRow, COLUMN_SPLIT_ORDER].Editor.EnableEdit = false;
                                this[newRow, COLUMN_SPLIT_POINT].Value = cpInfo.OnlinepointName;
                            }
                        }
                    }
                }
            }
            AutoSizeCells();
        }

        /// <summary>
        /// Removes the split point from every tagged row: the entry is marked as not an online
        /// point, its name emptied, the course saved and the cell cleared. One database write is
        /// made per row, so a course with several rows is written several times.
        /// </summary>
        public void ClearSplitPoints()
        {
            for (int i = 1; i < this.Rows.Count; i++)
            {
                // Fetch course
                Course c = this[i, COLUMN_COURSE].Tag as Course;
                if (c == null)
                    continue;

                //Fetch order
                if (this[i, COLUMN_SPLIT_ORDER].Tag == null)
                    continue;
                int controlPointNo = (int)this[i, COLUMN_SPLIT_ORDER].Tag;

                //Clear cell
                //Update controlpoint info
                c.ControlpointInfos[controlPointNo].IsOnlinepoint = 0;
                c.ControlpointInfos[controlPointNo].OnlinepointName = "";

                //Update database
                db.ModifyCourse(c);

                //Update cell
                this[i, COLUMN_SPLIT_POINT].Value = "";
            }
        }

        /// <summary>
        /// Names each row after the distance from the start to that control and marks it as an
        /// online point. Returns true if at least one row got a distance; rows whose distance
        /// cannot be found keep their current name and flag.
        /// </summary>
        public bool CalculateSplitPoints()
        {
            // Starts true and turns false on the first assigned row, so the method returns false
            // only when no row could be assigned.
            bool notfound = true;
            for (int i = 1; i < this.Rows.Count; i++)
            {
                bool assigned = false;

                // Fetch course
                Course c = this[i, COLUMN_COURSE].Tag as Course;
                if (c == null)
                    continue;

                //Fetch order
                if (this[i, COLUMN_SPLIT_ORDER].Tag == null)
                    continue;
                int controlPointNo = (int)this[i, COLUMN_SPLIT_ORDER].Tag;
                double kilometer = 0;

                // Find split length
                double length = 0;
                int counter = 1;
                // Split lengths are summed in the enumeration order of the entries, with counter
                // counting entries from 1 until it equals the row's order number. A zero or
                // negative split length stops the sum, so a control placed after such an entry is
                // never assigned.
                foreach (Course.ControlpointInfo controlPointInfo in c.ControlpointInfos.Values)
                {
                    // End of splits -> no more action needed
                    if (controlPointInfo.SplitLength <= 0)
                        break;
                    length = length + controlPointInfo.SplitLength;
                    if (counter == controlPointNo)
                    {
                        // Example: split lengths 1200, 800 and 1500 with order number 2 give
                        // length 2000 and kilometer 2.0, which is written as 2.00 followed by the
                        // kilometre text.
                        kilometer = length/1000;
                        notfound = false;
                        assigned = true;
                        break;
                    }
                    counter++;
                }

                if (assigned)
                {
                    // Two decimals are always written; the decimal separator follows the current
                    // culture.
                    string name = string.Format("{0:0.00} {1}",kilometer,GetString("KILOMETER.Text"));

                    //Update controlpoint info
                    c.ControlpointInfos[controlPointNo].IsOnlinepoint = 1;
                    c.ControlpointInfos[controlPointNo].OnlinepointName = name;

                    //Update database
                    db.ModifyCourse(c);

                    //Update cell
                    this[i, COLUMN_SPLIT_POINT].Value = name;
                }
            }
            return !notfound;
        }

        /// <summary>
        /// Gives every tagged row the same name, optionally followed by a running number per
        /// course. The number restarts at 1 whenever a row's course id differs from the previous
        /// row's, so it counts correctly only while rows of a course are contiguous, as Load adds
        /// them.
        /// </summary>
        public void SetSplitPointNames(string name, bool addOrderNumber)
        {
            int lastCourseId = -1;
            int order = 0;
            for (int i = 1; i < this.Rows.Count; i++)
            {
                // Fetch course
                Course c = this[i, COLUMN_COURSE].Tag as Course;
                if (c == null)
                    continue;

                //Fetch order
                if (this[i, COLUMN_SPLIT_ORDER].Tag == null)
                    continue;

                //Set order
                if (c.Id != lastCourseId)
                {
                    // Example: rows for course A at orders 3 and 7, then course B at order 2, with
                    // name Radio and addOrderNumber true, give Radio 1, Radio 2 and Radio 1; the
                    // number counts rows, not order numbers.
                    lastCourseId = c.Id;
                    order = 1;
                }
                else
                    order++;

                int controlPointNo = (int)this[i, COLUMN_SPLIT_ORDER].Tag;

                //Update controlpoint info
                c.ControlpointInfos[controlPointNo].IsOnlinepoint = 1;
                string assignedName = name;
                if (addOrderNumber)
                    assignedName = name + " " + order.ToString();
                c.ControlpointInfos[controlPointNo].OnlinepointName = assignedName;

                //Update database
                db.ModifyCourse(c);

                //Update cell
                this[i, COLUMN_SPLIT_POINT].Value = assignedName;
            }
        }

        #endregion

        #region Override
        /// <summary>
        /// Saves an edit of the split-point cell to its course: empty or null text clears the
        /// online-point flag and name, other text sets the flag and stores the text. Returns false
        /// for rows lacking the course or order tag and after any exception, which is reported
        /// through ErrorHandler, and true once ModifyCourse has run. The wait cursor is restored in
        /// the finally block on every path.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                //Fetch course
                Course c = this[row, COLUMN_COURSE].Tag as Course;
                if (c == null)
                    return false;

                //Fetch order
                if (this[row, COLUMN_SPLIT_ORDER].Tag == null)
                    return false;
                int controlPointNo = (int)this[row, COLUMN_SPLIT_ORDER].Tag;

                //Update controlpoint info
                switch(col)
                {
                    case COLUMN_SPLIT_POINT:
                        if (this[row,col].Value == null || this[row,col].Value.ToString() == "")
                        {
                            c.ControlpointInfos[controlPointNo].IsOnlinepoint = 0;
                            c.ControlpointInfos[controlPointNo].OnlinepointName ="";
                        }
                        else
                        {
                            c.ControlpointInfos[controlPointNo].IsOnlinepoint = 1;
                            c.ControlpointInfos[controlPointNo].OnlinepointName = this[row, col].Value.ToString();
                        }

                        //Update
                        db.ModifyCourse(c);

                        break;
                    default:
                        // The exception is caught below, so an edit in any other column is
                        // reported and returns false instead of being saved.
                        throw new Exception("Undefined column.");
                }
                
                return true;
            }
            catch (Exception exc)
            {
                parentControl.Cursor = System.Windows.Forms.Cursors.Default;
                ErrorHandler.ReportError(1, exc);
                return false;
            }
            finally
            {
                parentControl.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        #endregion
    }
}
