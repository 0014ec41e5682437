/*
 * Draws a compact column chart that summarizes a StarttimePlanningGrid, with one narrow column per
 * start-time column of that grid and one stacked cell per runner cell found there. Draw first
 * reads the source grid's cells to the right of its fixed columns and stores a ColumnData tag on
 * each chart column. It then paints each column from the bottom row upward and stretches the rows
 * to fill the visible height. The constructor places the grid over a panel's bounds on the parent
 * control and needs the parent's form to be a StarttimePlanningForm. Every painted cell shares the
 * three views and the single tooltip controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// This class is for setting up the RunnerPlanning for each pallette and displaying it.
    /// </summary>
    public class RunnersPlanningGrid:Grid
    {
        #region Member Variables
        /// <summary>
        /// FIXED column for starttime grid
        /// </summary>
        private const int STARTTIME_GRID_FIXED_COLUMN_COUNT = 7;
        /// <summary>
        /// Main from
        /// </summary>
        protected Control parentControl;

        /// <summary>
        /// Shared view for the first seven stacked runner cells of a column; warningView colours
        /// any cell stacked above those, and separtorView fills the space above a column's runners
        /// when the source column has a separator.
        /// </summary>
        protected Cell defaultView;
        protected Cell warningView;
        protected Cell separtorView;

        /// <summary>
        /// One controller instance is added to every painted cell, so its title, icon and balloon
        /// style apply to all tooltips.
        /// </summary>
        protected ToolTipText toolTipController;
        #endregion

        /// <summary>
        /// Time period for a column
        /// </summary>
        protected TimeSpan scale;
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="locationPanel">Panel to set the size of the grid</param>
        /// <param name="parentControl">Parent control</param>
        public RunnersPlanningGrid(Panel locationPanel, Control parentControl)
        {
            // Only whole rows can be selected, one at a time, and the selection is removed when
            // focus leaves the grid.
            this.SelectionMode = GridSelectionMode.Row;
            this.Selection.EnableMultiSelection = false;
            this.Selection.FocusStyle = FocusStyle.FocusFirstCellOnEnter | FocusStyle.RemoveSelectionOnLeave;
            this.parentControl = parentControl;
            this.Size = locationPanel.Size;
            this.Location = locationPanel.Location;
            parentControl.Controls.Add(this);
            // Child index 0 brings the grid to the front of the parent's z-order, so it is drawn
            // over the panel whose size and location it copied.
            parentControl.Controls.SetChildIndex(this, 0);
            this.TabIndex = 0;
            // RunnersPlanningGrid
            this.BorderStyle = BorderStyle.FixedSingle;
            // Cell views
            defaultView = new Cell();
            defaultView.BackColor = Color.Black;

            warningView = new Cell();
            warningView.BackColor = Color.OrangeRed;

            separtorView = new Cell();
            separtorView.BackColor = Color.Gainsboro;
            // Tool tips
            StarttimePlanningForm tmp = (StarttimePlanningForm)parentControl.FindForm();
            toolTipController = new ToolTipText();
            toolTipController.ToolTipTitle = tmp.GetString("INFORMATIONS.Text");
            toolTipController.ToolTipIcon = ToolTipIcon.Info;
            toolTipController.IsBalloon = false;

            // Anchoring to all four sides makes the grid resize with its parent, which changes the
            // DisplayRectangle height that Draw divides among the rows.
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Clears the grid.
        /// </summary>
        public void Clear()
        {
            // Unlike ClearGrid, this variant traces any exception instead of letting it reach the
            // caller.
            try
            {
                this.Rows.Clear();
                this.Columns.Clear();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Updates the scroll-bar based on the grid you're looking at
        /// </summary>
        public void UpdateScrollBar(StarttimePlanningGrid grid)
        {
            // Only the vertical bar is copied from the source grid, to keep this grid's scroll bar
            // in step with the grid being summarized.
            VerticalScroll.Visible = grid.VScrollBarVisible;
        }

        /// <summary>
        /// Clear grid none.
        /// </summary>
        public void ClearGrid()
        {
            this.Rows.Clear();
            this.Columns.Clear();
        }

        /// <summary>
        /// Draws the grid
        /// </summary>
        public void Draw(StarttimePlanningGrid grid)
        {
            this.Rows.Clear();
            this.Columns.Clear();
            
            // Normally there is one column for each source column after the seven fixed ones, plus
            // column 0, which stays empty. When the source grid scrolls horizontally, all source
            // columns are used and the extra trailing ones get empty default tags later. With
            // fewer than 2 columns, the grid is left empty.
            int columnCount = grid.Columns.Count - 6;
            if (grid.HScrollBarVisible) columnCount = grid.Columns.Count;
            if (columnCount < 2) return;
            
            try
            {
                StarttimePlanningForm planForm = (StarttimePlanningForm)parentControl.FindForm();
                this.Columns.InsertRange(0, columnCount);

                Dictionary<int, string> workoutLists = new Dictionary<int, string>();
                int maxCount = 0;
                // Source column q maps to chart column q - 6. For example, the first time column 7
                // maps to column 1, so no source column ever reaches column 0.
                for (int q = STARTTIME_GRID_FIXED_COLUMN_COUNT; q < grid.ColumnsCount; q++)
                {
                    int count = 0;
                    string starttime = "";
                    string categoryString = "";
                    for (int z = 0; z < grid.RowsCount; z++)
                    {
                        if(grid[z,q]!=null && grid[z, q].View!=grid.separatorView)
                        {
                            // Every non-separator cell must carry a CellTooltip tag. Otherwise the
                            // cast or member access throws into the catch below. Starttime is
                            // overwritten on each match, so the column keeps the start time of its
                            // last runner cell.
                            CellTooltip cellTooltip = (CellTooltip)grid[z,q].Tag;
                            starttime = cellTooltip.Starttime;
                            categoryString += cellTooltip.RunnerCount+Utilities.NewLine();
                            count++;
                        }
                        else if(grid[z,q]!=null && grid[z,q].View==grid.separatorView && !workoutLists.ContainsKey(q-STARTTIME_GRID_FIXED_COLUMN_COUNT+1))
                        {
                            // Only the first separator cell in a column supplies that column's
                            // separator tooltip.
                            workoutLists.Add(q - STARTTIME_GRID_FIXED_COLUMN_COUNT + 1, grid[z, q].ToolTipText);
                        }
                    }

                    Columns[q - STARTTIME_GRID_FIXED_COLUMN_COUNT + 1].Tag = new ColumnData(count, starttime, categoryString);

                    if (count > maxCount) maxCount = count;
                }

                // One row more than the tallest column leaves at least one empty row above every
                // stack.
                this.Rows.InsertRange(0, maxCount + 1);

                for (int y = 0; y < ColumnsCount; y++)
                {
                    this.Columns.SetWidth(y, 6);
                    ColumnData columnData = (ColumnData)Columns[y].Tag;
                    
                    if (columnData == null)
                    {
                        // Columns without a tag (column 0 and trailing columns) get an empty
                        // default and no cells.
                        Columns[y].Tag = new ColumnData(0,"00:00:00","");
                    }
                    else
                    {
                        int runnerCount = columnData.Count;
                        // Painting starts at the bottom row and moves up one row per pass, so
                        // runner cells stack upward like a bar.
                        int tempRow = RowsCount - 1;
                        string tooltip = "";
                        workoutLists.TryGetValue(y, out tooltip);
                        for (int i = 0; i < RowsCount; i++)
                        {
                            if (i < runnerCount)
                            {
                                this[tempRow, y] = new Cell();
                                this[tempRow, y].View = defaultView;
                                // tempRow < RowsCount - 7 holds from the eighth stacked cell
                                // onward. For example, with 10 rows, rows 9 to 3 stay black and
                                // row 2 upward turns orange-red.
                                if (tempRow < this.RowsCount - STARTTIME_GRID_FIXED_COLUMN_COUNT) this[tempRow, y].View = warningView;
                                this[tempRow, y].AddController(toolTipController);
                                string tmpInfoString = string.Format(planForm.GetString("RUNNERS_DATA.Text"),columnData.StartTime,columnData.Count);
                                this[tempRow, y].ToolTipText = tmpInfoString + Utilities.NewLine() + columnData.Categories;
                            }
                            else
                            {
                                // The rows above the runners are filled only when the source
                                // column had a separator. Their tooltip shows the separator text
                                // where the start time would go.
                                if (tooltip != "" && tooltip != null)
                                {
                                    this[tempRow, y] = new Cell();
                                    this[tempRow, y].View = separtorView;
                                    this[tempRow, y].AddController(toolTipController);
                                    string tmpInfoString = string.Format(planForm.GetString("RUNNERS_DATA.Text"), tooltip, columnData.Count);
                                    this[tempRow, y].ToolTipText = tmpInfoString + Utilities.NewLine() + columnData.Categories;
                                }

                            }
                            tempRow--;
                        }
                    }
                }

                // Subtracting 0.5 before converting keeps the rounded height from overshooting.
                // For example, 100 pixels over 3 rows gives 32.83, which converts to 33.
                double rowHeight = (Convert.ToDouble(DisplayRectangle.Height)/Convert.ToDouble(RowsCount))-0.5;
                int height = Convert.ToInt32(rowHeight);
                
                int totalHeight = 0;
                for (int i = RowsCount - 1; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        // The top row takes whatever height remains, so the rows exactly fill the
                        // display height. In the example, rows 2 and 1 get 33 pixels each, and row
                        // 0 gets 34.
                        Rows.SetHeight(i, DisplayRectangle.Height - totalHeight);
                    }
                    else
                    {
                        Rows.SetHeight(i, height);
                        totalHeight += height;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                //Trying to make a default.
                try
                {
                    // On any failure, the grid is rebuilt as a single cell that shows the
                    // exception message. A failure while doing that is only traced.
                    this.Rows.Clear();
                    this.Columns.Clear();
                    this.Rows.Insert(0);
                    this.Columns.Insert(0);
                    this[0, 0] = new Cell("Error: " + ex.Message);
                    this.AutoSizeCells();
                }
                catch (Exception ex2)
                {
                    ErrorHandler.Trace(ex2);
                }
            }
        }
        #endregion
    }
}
