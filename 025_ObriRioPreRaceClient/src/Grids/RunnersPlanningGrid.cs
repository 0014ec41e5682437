/*
 * Draws a compact bar chart of start-slot load from a StarttimePlanningGrid. Each column here
 * stands for one start-time column of the source grid, and its filled cells, stacked from the
 * bottom, count the occupied cells in that column. Draw reads every cell's CellTooltip tag and the
 * source grid's separator cells, and stores per-column totals in a ColumnData tag. It then builds
 * the bars, gives cells past the seventh the warning view and spreads the panel height over the
 * rows. Both the constructor and Draw cast FindForm to StarttimePlanningForm for localized
 * strings, so the owning form must be one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;

using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
    public class RunnersPlanningGrid : Grid
    {
        protected Control parentControl;

        protected Cell defaultView;

        protected Cell warningView;

        protected Cell separtorView;

        protected ToolTipText toolTipController;

        protected TimeSpan scale;

        const int STARTTIME_GRID_FIXED_COLUMN_COUNT = 7;

        public RunnersPlanningGrid(Panel locationPanel, Control parentControl)
            : base()
        {
            SelectionMode = GridSelectionMode.Row;
            Selection.EnableMultiSelection = false;
            Selection.FocusStyle = FocusStyle.FocusFirstCellOnEnter | FocusStyle.RemoveSelectionOnLeave;
            this.parentControl = parentControl;
            Size = locationPanel.Size;
            Location = locationPanel.Location;
            // Adds itself to the parent's controls at child index 0, which puts it at the front of
            // the z-order, over the location panel whose size and position it copies.
            parentControl.Controls.Add(this);
            parentControl.Controls.SetChildIndex(this, 0);
            TabIndex = 0;
            this.BorderStyle = BorderStyle.FixedSingle;

            defaultView = new Cell();
            defaultView.BackColor = System.Drawing.Color.Black;

            warningView = new Cell();
            warningView.BackColor = System.Drawing.Color.OrangeRed;

            separtorView = new Cell();
            separtorView.BackColor = System.Drawing.Color.Gainsboro;

            // Formduki userhandlerből lekérjük a szükséges szöveget
            StarttimePlanningForm form = (StarttimePlanningForm)this.parentControl.FindForm();
            toolTipController = new ToolTipText();
            toolTipController.ToolTipTitle = form.GetString("INFORMATIONS.Text");
            toolTipController.ToolTipIcon = ToolTipIcon.Info;
            toolTipController.IsBalloon = false;

            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        }

        /// <summary>
        /// Clears the same way as ClearGrid, but any exception from clearing goes to
        /// ErrorHandler.Trace instead of propagating.
        /// </summary>
        public void Clear()
        {
            try
            {
                Rows.Clear();
                Columns.Clear();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        public void UpdateScrollBar(StarttimePlanningGrid grid)
        {
            this.VerticalScroll.Visible = grid.VScrollBarVisible;
        }

        public void ClearGrid()
        {
            Rows.Clear();
            Columns.Clear();
        }

        public void Draw(StarttimePlanningGrid grid)
        {
            Rows.Clear();
            Columns.Clear();

            // Column count is the source grid's count minus 6, which gives one column per
            // start-time column (source columns 7 onward map to 1 onward) plus column 0. For
            // example, 10 source columns give 4 columns, with 7, 8 and 9 landing in 1, 2 and 3.
            // With a horizontal scroll bar the full source count is used, and the extra columns
            // get placeholder data.
            int oszlopDarab = grid.Columns.Count - 6;
            if (grid.HScrollBarVisible)
            {
                oszlopDarab = grid.Columns.Count;
            }

            // Fewer than two columns leaves no start-time column to show, so the grid stays empty.
            if (oszlopDarab < 2)
            {
                return;
            }

            try
            {
                StarttimePlanningForm form = (StarttimePlanningForm)parentControl.FindForm();

                Columns.InsertRange(0, oszlopDarab);

                Dictionary<int, string> columnTitles = new Dictionary<int, string>();

                // feltöltés, miközben a maximális oszlop országros lekérdezése 
                int maxOszlopCount = 0;
                // For each start-time column, counts the non-separator cells, whose Tag must be a
                // CellTooltip. It keeps the last such cell's start time, joins their RunnerCount
                // texts one per line, and records the tooltip text of the first separator cell met
                // as that column's title.
                for (int j = STARTTIME_GRID_FIXED_COLUMN_COUNT; j < grid.ColumnsCount; j++)
                {
                    int runnerCount = 0;
                    string startTime = "";
                    string categories = "";

                    for (int i = 0; i < grid.RowsCount; i++)
                    {
                        if (grid[i, j] != null && grid[i, j].View != grid.separatorView)
                        {
                            CellTooltip tooltip = (CellTooltip)grid[i, j].Tag;
                            startTime = tooltip.Starttime;
                            categories += tooltip.RunnerCount + Utilities.NewLine();
                            
                            runnerCount++;
                        }
                        else if (grid[i, j] != null && grid[i, j].View == grid.separatorView && !columnTitles.ContainsKey(j - STARTTIME_GRID_FIXED_COLUMN_COUNT + 1))
                        {
                            columnTitles.Add(j - STARTTIME_GRID_FIXED_COLUMN_COUNT + 1, grid[i, j].ToolTipText);
                        }
                    }

                    ColumnData data = new ColumnData(runnerCount, startTime, categories);
                    Columns[j - STARTTIME_GRID_FIXED_COLUMN_COUNT + 1].Tag = data;

                    if (runnerCount > maxOszlopCount)
                    {
                        maxOszlopCount = runnerCount;
                    }
                }

                // One row more than the fullest column, so even the tallest bar leaves the top row
                // free.
                Rows.InsertRange(0, maxOszlopCount + 1);

                for (int i = 0; i < ColumnsCount; i++)
                {
                    Columns.SetWidth(i, 6);

                    ColumnData data = (ColumnData)Columns[i].Tag;

                    // Column 0, and any column with no source column behind it, gets empty data
                    // and no cells.
                    if (data == null)
                    {
                        Columns[i].Tag = new ColumnData(0, "00:00:00", "");
                    }
                    else
                    {
                        int oszlopCount = data.Count;
                        // k walks upward from the bottom row while j counts cells, so bars grow
                        // from the bottom. Cells above a bar get the separator view only when the
                        // column has a title.
                        int k = RowsCount - 1;

                        string columnTitle = "";
                        columnTitles.TryGetValue(i, out columnTitle);
                        for (int j = 0; j < RowsCount; j++)
                        {
                            if (j >= oszlopCount)
                            {
                                if (columnTitle != "" && columnTitle != null)
                                {
                                    this[k, i] = new SourceGrid.Cells.Cell();
                                    this[k, i].View = separtorView;
                                    this[k, i].AddController(toolTipController);
                                    string text = string.Format(form.GetString("RUNNERS_DATA.Text"), columnTitle, data.Count);
                                    this[k, i].ToolTipText = text + Utilities.NewLine() + data.Categories;
                                }
                            }
                            else
                            {
                                this[k, i] = new SourceGrid.Cells.Cell();
                                this[k, i].View = defaultView;
                                // Cells beyond the seventh in a bar get the warning view: with
                                // RowsCount 11, j = 0 to 6 fill rows 10 to 4, and j = 7 reaches
                                // row 3, the first where k < 11 - 7.
                                if (k < RowsCount - STARTTIME_GRID_FIXED_COLUMN_COUNT)
                                {
                                    this[k, i].View = warningView;
                                }

                                this[k, i].AddController(toolTipController);
                                string text = string.Format(form.GetString("RUNNERS_DATA.Text"), data.StartTime, data.Count);
                                this[k, i].ToolTipText = text + Utilities.NewLine() + data.Categories;
                            }

                            k -= 1;
                        }
                    }
                }

                // The row height rounds height / RowsCount - 0.5, which is close to flooring. The
                // lower rows get that height and row 0 takes the remainder, so the rows fill the
                // display exactly; for example, 100 px over 3 rows gives 33.33 - 0.5 rounded to
                // 33, rows 2 and 1 get 33 and row 0 gets 34.
                int row_height = Convert.ToInt32((Convert.ToDouble(DisplayRectangle.Height) / Convert.ToDouble(RowsCount)) - 0.5);
                int ossz = 0;
                for (int i = RowsCount - 1; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        Rows.SetHeight(i, DisplayRectangle.Height - ossz);
                    }
                    else
                    {
                        Rows.SetHeight(i, row_height);
                        ossz += row_height;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the grid is reset to one cell showing the exception message; a
                // failure while doing that is only traced.
                ErrorHandler.Trace(ex);

                try
                {
                    Rows.Clear();
                    Columns.Clear();

                    Rows.Insert(0);
                    Columns.Insert(0);
                    this[0, 0] = new SourceGrid.Cells.Cell("Error: " + ex.Message);
                    AutoSizeCells();
                }
                catch (Exception ex2)
                {
                    ErrorHandler.Trace(ex2);
                }
            }
        }
    }
}
