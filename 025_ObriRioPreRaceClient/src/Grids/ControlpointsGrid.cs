/*
 * Lists the ordered control points of the one course held in currentCourseId. Each edit of split
 * distance or split-point name is saved straight to that course. Load must be called with a course
 * id first; while the id is -1, most operations do nothing. Data row r shows the control point at
 * position r, which is index r - 1 in the course. The number and code cells are read-only. Adding,
 * removing and moving control points update the course in the database and then the cells, and row
 * numbers are rewritten after a removal. Ctrl+Up and Ctrl+Down move the selected control point.
 */
using System;
using ObriRio.DrameTra;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.UserRightsHandler;
using ObriRio.SettingsHandler;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;

using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Grids
{
    public class ControlpointsGrid : ObriRioGrid
    {
        #region Constructors
        public ControlpointsGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
            LanguageHandler langHandler, string langHandlerGroupName,
            string langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database,
            langHandler, langHandlerGroupName,
            langHandlerLanguage, log) 
        {
        }
        #endregion Constructors

        #region Constants
        /// <summary>
        /// Row 0 is the header, so control point rows start at 1.
        /// </summary>
        private const int COLUMN_NRO = 0;
        private const int COLUMN_CONTROLPOINT = 1;
        private const int COLUMN_DISTANCE = 2;
        private const int COLUMN_ONLINE_POINT = 3;   
        #endregion

        #region Variables
        /// <summary>
        /// Id of the course shown, or -1 when none. Set by Load and reset by ClearGrid.
        /// </summary>
        private int currentCourseId = -1;
        #endregion Variables

        #region Language related methods
        protected override void InitializeColumns()
        {
            
            this.AddColumn(GetString("COLUMN_NUMBER.Text"), typeof(Int32));
            this.AddColumn(GetString("COLUMN_CONTROLCODE.Text"), typeof(String));
            this.AddColumn(GetString("COLUMN_DISTANCE.Text"), typeof(Double));
            this.AddColumn(GetString("COLUMN_SPLIT_POINT.Text"), typeof(String));
            // Sorting is off because the row order is the course order.
            this.AllowSort = false;

            SetTooltipTexts();
        }

        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_NRO, GetString("TOOLTIP_COLUMN_NUMBER.Text"));
            SetColumnToolTip(COLUMN_CONTROLPOINT, GetString("TOOLTIP_COLUMN_CONTROLCODE.Text"));
            SetColumnToolTip(COLUMN_DISTANCE, GetString("TOOLTIP_COLUMN_DISTANCE.Text"));
            SetColumnToolTip(COLUMN_ONLINE_POINT, GetString("TOOLTIP_COLUMN_SPLITPOINT.Text"));
        }

        private void UpdateColumns()
        {
            this[0, COLUMN_NRO].Value = GetString("COLUMN_NUMBER.Text");
            this[0, COLUMN_CONTROLPOINT].Value = GetString("COLUMN_CONTROLCODE.Text");
            this[0, COLUMN_DISTANCE].Value = GetString("COLUMN_DISTANCE.Text");
            this[0, COLUMN_ONLINE_POINT].Value = GetString("COLUMN_SPLIT_POINT.Text");
        }
        #endregion Language related methods

        #region Protected methods
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NRO:
                    break;
                case COLUMN_CONTROLPOINT:
                    break;
                case COLUMN_DISTANCE:
                    break;
                case COLUMN_ONLINE_POINT:
                    // Only the split-point name column gets a limit: its editor must be a text
                    // box, and the name is capped at 30 characters.
                    Cell cell = (Cell)this[row, col];
                    SourceGrid.Cells.Editors.TextBox editor = (SourceGrid.Cells.Editors.TextBox)cell.Editor;
                    System.Windows.Forms.TextBoxBase tb = (System.Windows.Forms.TextBoxBase)editor.Control;
                    tb.MaxLength = 30;
                    break;
            }
        }
        #endregion Protected methods

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            this.AutoSizeCells();
        }

        public override void ClearGrid()
        {
            base.ClearGrid();
            // Clearing the rows also forgets the course, so later edits and additions are ignored
            // until Load is called again.
            this.currentCourseId = -1;
        }

        #region Public Methods
        public void Reload()
        {
            // The id is passed by value before Load's ClearGrid resets the field, so the same
            // course is reloaded.
            Load(this.currentCourseId);
        }
        
        public void Load(int courseId)
        {
            ClearGrid();
            if (courseId == -1)
            {
                return;
            }

            try
            {
                // Set after ClearGrid, which would otherwise reset it to -1.
                this.currentCourseId = courseId;
                Course course = this.db.GetCourseByPrimaryKey(courseId);
            
                if (course.ControlPoints == null)
                {
                    return;
                }
                
                for (int i = 0; i < course.ControlPoints.Count; i++)
                {
                    int row = -1;
                    try
                    {
                        row = this.AddRow();
                        // The number shown is 1-based. SplitLengths and ControlpointInfos are read
                        // with key i + 1.
                        this[row, COLUMN_NRO].Value = i + 1;
                        this[row, COLUMN_CONTROLPOINT].Value = course.ControlPoints.Values[i].Controlcode;
                        this[row, COLUMN_DISTANCE].Value = course.SplitLengths[i + 1];
                        this[row, COLUMN_ONLINE_POINT].Value = course.ControlpointInfos[i + 1].OnlinepointName;
                        // Number and code are read-only. Control points change only through add,
                        // remove and move.
                        this[row, COLUMN_NRO].Editor.EnableEdit = false;
                        this[row, COLUMN_CONTROLPOINT].Editor.EnableEdit = false;
                    }
                    catch (Exception ex)
                    {
                        this.RemoveRow(row);
                        ErrorHandler.Trace(ex);
                        // A control point whose row can't be filled is removed from the course,
                        // and the course is saved again.
                        course.ControlPoints.RemoveAt(i);
                        this.db.ModifyCourse(course);
                    }
                }
                // The last row is selected and scrolled into view, where a new control point will
                // be appended.
                this.Selection.SelectRow(this.RowsCount - 1, true);
                SourceGrid.Position position = new SourceGrid.Position(this.RowsCount - 1, COLUMN_NRO);
                this.AutoSizeCells();
                this.ShowCell(position, true);
            }
            catch
            {
                this.currentCourseId = -1;
                ClearGrid();
                throw;
            }
        }
        
        public void AddControlpoint(Controlpoint p)
        {
            if (this.currentCourseId == -1)
            {
                return;
            }
            // Adding the same code as the last row, compared case-insensitively, needs
            // confirmation. The question is asked only when the codes match, and answering No
            // cancels the add.
            if ((this.RowsCount > 1) &&
                (this[this.RowsCount - 1, COLUMN_CONTROLPOINT].Value.ToString().ToLower() ==
                p.Controlcode.ToLower()) &&
                Utilities.MessageBox(GetString("CONTROLPOINTS_AFTER_EACH_OTHER.Text"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            int row = this.AddRow();
            try
            {
                // The new row's index is its 1-based position, so it doubles as the number shown.
                this[row, COLUMN_NRO].Value = row;
                this[row, COLUMN_CONTROLPOINT].Value = p.Controlcode;
                this[row, COLUMN_NRO].Editor.EnableEdit = false;
                this[row, COLUMN_CONTROLPOINT].Editor.EnableEdit = false;
            }
            catch
            {
                this.RemoveRow(row);
                throw;
            }
            // The cells are filled before the course is saved. If loading or saving the course
            // fails, the row is removed and the exception is rethrown.
            try
            {
                Course currentCourse = this.db.GetCourseByPrimaryKey(this.currentCourseId);
                currentCourse.AddControlpoint(p);
                this.db.ModifyCourse(currentCourse);
            }
            catch
            {
                this.RemoveRow(row);
                throw;
            }
        }
        
        public bool HasControlpoints()
        {
            if (this.RowCount() > 0)
            {
                return true;
            }
            return false;
        }

        public void RemoveControlpoint()
        {
            try
            {
                // Any open edit is committed first. Errors here are ignored, for example when no
                // editor is open.
                this[this.Selection.ActivePosition.Row, this.Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch { }

            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 1)
            {
                return;
            }
            
            // The database takes the 0-based position, so row 3 removes the third control point,
            // at index 2.
            db.RemoveControlpointFromCourse(this.Selection.ActivePosition.Row - 1, this.currentCourseId);
            this.RemoveCurrentRow();
            // The rows below have shifted up, so the numbers are rewritten. Removing row 2 of 4
            // leaves numbers 1, 2, 3.
            PackGrid();
        }
        
        /// <summary>
        /// Saves an edited distance or split-point name into the current course. Returns false when
        /// no course is loaded or when saving fails.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            this.parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                if (this.currentCourseId == -1)
                {
                    return false;
                }
                Course course = db.GetCourseByPrimaryKey(this.currentCourseId);
                int cpId;
                switch (col)
                {
                    case COLUMN_DISTANCE:
                        // The key at position row - 1 of ControlpointInfos is the entry for this
                        // row's control point.
                        cpId = course.ControlpointInfos.Keys[row-1];
                        course.ControlpointInfos[cpId].SplitLength = (double)this[row, col].Value;
                        db.ModifyCourse(course);
                        break;
                    case COLUMN_ONLINE_POINT:
                        // A null or empty name turns the split point off and clears its name. Any
                        // other text turns it on and stores the text.
                        if (this[row, col].Value == null)
                        {
                            cpId = course.ControlpointInfos.Keys[row-1];
                            course.ControlpointInfos[cpId].IsOnlinepoint = 0;
                            course.ControlpointInfos[cpId].OnlinepointName = "";
                        }
                        else if (this[row, col].Value.ToString() == "")
                        {
                            cpId = course.ControlpointInfos.Keys[row-1];
                            course.ControlpointInfos[cpId].IsOnlinepoint = 0;
                            course.ControlpointInfos[cpId].OnlinepointName = "";
                        }
                        else
                        {
                            cpId = course.ControlpointInfos.Keys[row-1];
                            course.ControlpointInfos[cpId].IsOnlinepoint = 1; 
                            course.ControlpointInfos[cpId].OnlinepointName = this[row, col].Value.ToString();
                        }
                        db.ModifyCourse(course);
                        break;
                    default:
                        // Number and code cells have editing disabled in Load and AddControlpoint.
                        // Any other column ends up here, and the outer handler reports it and
                        // returns false.
                        throw new Exception("Undefined column.");
                }
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, ex);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rewrites the number column as 1 to RowCount(), starting at row 1, below the header.
        /// </summary>
        private void PackGrid()
        {
            for (int i = 0; i < this.RowCount(); i++)
            {
                this[i + 1, COLUMN_NRO].Value = i + 1;
            }
        }

        public void CurrentUp()
        {
            // The first data row has nothing above it, so Row < 2 returns.
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty ||
                this.Selection.ActivePosition.Row < 2)
            {
                return;
            }
            
            Course course = this.db.GetCourseByPrimaryKey(this.currentCourseId);
            // The course is reordered and saved first. After that, the three value columns of the
            // two rows are swapped by hand. The number column is left alone because numbers follow
            // position. For example, active row 3 calls ControlpointUp(2), swaps rows 2 and 3, and
            // moves focus to row 2.
            course.ControlpointUp(this.Selection.ActivePosition.Row - 1);
            this.db.ModifyCourse(course);

            string temp1 = (string)this[this.Selection.ActivePosition.Row - 1, COLUMN_CONTROLPOINT].Value;
            string temp2 = (string)this[this.Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value;

            double temp3 = (double)this[this.Selection.ActivePosition.Row - 1, COLUMN_DISTANCE].Value;
            double temp4 = (double)this[this.Selection.ActivePosition.Row, COLUMN_DISTANCE].Value;

            string temp5 = (String)this[this.Selection.ActivePosition.Row - 1, COLUMN_ONLINE_POINT].Value;
            string temp6 = (String)this[this.Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value;
            
            this[this.Selection.ActivePosition.Row - 1, COLUMN_CONTROLPOINT].Value = temp2;
            this[this.Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value = temp1;

            this[this.Selection.ActivePosition.Row - 1, COLUMN_DISTANCE].Value = temp4;
            this[this.Selection.ActivePosition.Row, COLUMN_DISTANCE].Value = temp3;

            this[this.Selection.ActivePosition.Row - 1, COLUMN_ONLINE_POINT].Value = temp6;
            this[this.Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value = temp5;
            
            // Focus follows the moved control point.
            Focus(this.Selection.ActivePosition.Row - 1, this.Selection.ActivePosition.Column);
        }

        public void CurrentDown()
        {
            // A Row equal to RowCount() is treated as the last row, which has nothing below to
            // swap with.
            if ((this.Selection.ActivePosition == SourceGrid.Position.Empty) ||
                (this.Selection.ActivePosition.Row < 1) ||
                (this.Selection.ActivePosition.Row == this.RowCount()))
            {
                return;
            }
            
            Course course = this.db.GetCourseByPrimaryKey(this.currentCourseId);
            // This mirrors CurrentUp: the course is saved first, and then the cells of the active
            // row and the row below are swapped.
            course.ControlpointDown(this.Selection.ActivePosition.Row - 1);
            this.db.ModifyCourse(course);

            string temp1 = (string)this[this.Selection.ActivePosition.Row + 1, COLUMN_CONTROLPOINT].Value;
            string temp2 = (string)this[this.Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value;

            double temp3 = (double)this[this.Selection.ActivePosition.Row + 1, COLUMN_DISTANCE].Value;
            double temp4 = (double)this[this.Selection.ActivePosition.Row, COLUMN_DISTANCE].Value;

            string temp5 = (string)this[this.Selection.ActivePosition.Row + 1, COLUMN_ONLINE_POINT].Value;
            string temp6 = (string)this[this.Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value;

            this[this.Selection.ActivePosition.Row + 1, COLUMN_CONTROLPOINT].Value = temp2;
            this[this.Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value = temp1;

            this[this.Selection.ActivePosition.Row + 1, COLUMN_DISTANCE].Value = temp4;
            this[this.Selection.ActivePosition.Row, COLUMN_DISTANCE].Value = temp3;

            this[this.Selection.ActivePosition.Row + 1, COLUMN_ONLINE_POINT].Value = temp6;
            this[this.Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value = temp5;
            
            Focus(this.Selection.ActivePosition.Row + 1, this.Selection.ActivePosition.Column);
        }

        /// <summary>
        /// Rewrites only the code cells from the database, by position: row i + 1 gets control
        /// point i. It expects a row to exist for each control point. Errors are traced, not
        /// thrown.
        /// </summary>
        public void UpdateControlpoints()
        {
            if (this.currentCourseId == -1)
            {
                return;
            }

            try
            {
                Course course = db.GetCourseByPrimaryKey(this.currentCourseId);
                if (course.ControlPoints == null)
                {
                    return;
                }

                for (int i = 0; i < course.ControlPoints.Count; i++)
                {
                    this[i + 1, COLUMN_CONTROLPOINT].Value = course.ControlPoints.Values[i].Controlcode;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }
        #endregion Public Methods

        #region Protected event handlers from the Controlpoint Gridpackage
        protected override void OnCtrlDownKeyPressed()
        {
            // Moves the selected control point down. Failures are reported with code 39, and the
            // cursor is reset on both paths.
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                CurrentDown();
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(39, ex);
            }
            parentControl.Cursor = Cursors.Default;
        }

        protected override void OnCtrlUpKeyPressed()
        {
            // Moves the selected control point up. Errors are handled the same way as for
            // Ctrl+Down.
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                CurrentUp();
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(39, ex);
            }
            parentControl.Cursor = Cursors.Default;
        }
        #endregion Protected event handlers from the Controlpoint Gridpackage
    }
}
