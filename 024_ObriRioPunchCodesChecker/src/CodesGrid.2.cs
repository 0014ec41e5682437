/*
 * Shows one row per control point: column 0 holds the control code, and the later columns hold
 * that control's punch codes, with columns added as needed to fit the longest list. LoadGrid fills
 * the grid from local competition data and marks each punch as unchecked. CheckCodes then
 * recolours cells by matching their trimmed text against a list of codes and a parallel list of
 * error flags. ClearItems resets cells to unchecked. GetCheckedStatus reads the state back by
 * comparing each cell's view with the shared view objects, so the view itself records the status.
 * Every scan starts at row 1 and column 1, which skips the header row and the control column.
 */
using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;

namespace ObriRio.PunchCodesChecker
{
    class CodesGrid : ObriRioGrid
    {
        #region additional variables

        /// <summary>
        /// Index of the control-code column; punch codes occupy columns 1 and up.
        /// </summary>
        private const int COLUMN_CONTROL = 0;

        /// <summary>
        /// These view objects are shared by all cells, and GetCheckedStatus compares views by
        /// reference, so a cell's status is only recognised while it uses one of these exact
        /// instances.
        /// </summary>
        protected Cell problemView;
        protected Cell checkedView;
        protected Cell uncheckedView;
        protected Cell headerView;
        protected Cell emptyView;
        /// <summary>
        /// Attached to unchecked and problem cells; its title is the problem text.
        /// </summary>
        protected ToolTipText toolTipController;
        /// <summary>
        /// Attached only to cells that CheckCodes found without an error flag.
        /// </summary>
        protected ToolTipText toolTipControllerNoProblems;

        #endregion

        #region construction

        public CodesGrid(System.Windows.Forms.Panel locationPanel,
                         System.Windows.Forms.Control parentControl,
                         LanguageHandler langHandler,
                         string langHandlerGroupName,
                         string langHandlerLanguage):
            base(locationPanel, parentControl, null, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            this.Anchor = locationPanel.Anchor;

            this.toolTipController =
                new SourceGrid.Cells.Controllers.ToolTipText();
            this.toolTipController.ToolTipTitle = GetString("PROBLEM.Text");
            this.toolTipController.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipController.IsBalloon = false;

            this.toolTipControllerNoProblems =
                new SourceGrid.Cells.Controllers.ToolTipText();
            this.toolTipControllerNoProblems.ToolTipTitle = GetString("NO_PROBLEM.Text");
            this.toolTipControllerNoProblems.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipControllerNoProblems.IsBalloon = false;


            this.problemView = new Cell();
            this.problemView.BackColor = System.Drawing.Color.OrangeRed;
            this.problemView.ForeColor = System.Drawing.Color.White;

            this.checkedView = new Cell();
            this.checkedView.BackColor = System.Drawing.Color.LimeGreen;
            this.checkedView.ForeColor = System.Drawing.Color.White;

            this.uncheckedView = new Cell();
            this.uncheckedView.BackColor = System.Drawing.Color.White;

            this.emptyView = new Cell();
            this.emptyView.BackColor = System.Drawing.SystemColors.Control;

            this.headerView = new Cell();
            this.headerView.BackColor = System.Drawing.SystemColors.Control;

            this.AllowSort = false;
        }

        protected override void ConstructionFinished()
        {
            this.SelectionMode = SourceGrid.GridSelectionMode.Row;
        }

        #endregion

        #region grid communication

        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CONTROL_CODE.Text"), typeof(string));
        }

        /// <summary>
        /// Sets no value limits on any cell.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {

        }

        #endregion

        #region language handling

        protected override void UpdateLanguage()
        {
            UpdateColumns();
        }

        private void UpdateColumns()
        {
            // Only the control column header is re-translated; punch column headers keep the text
            // they were given when LoadGrid created them.
            this[0, COLUMN_CONTROL].Value = GetString("COLUMN_CONTROL_CODE.Text");
        }

        #endregion

        #region public grid functionality

        public void LoadGrid(LocalCompetitionData localDb)
        {
            // Cutting back to the control column keeps punch columns from an earlier load from
            // lingering.
            this.ClearGrid();

            if (this.Columns.Count > 1)
            {
                this.Columns.RemoveRange(1, this.Columns.Count - 1);
            }

            List<Controlpoint> controlpoints = localDb.controlpoints;

            if (controlpoints.Count > 0)
            {
                for (int i = 0; i < controlpoints.Count; i++)
                {
                    int newRow = this.AddRow();

                    this[newRow, COLUMN_CONTROL].Value = controlpoints[i].Controlcode;
                    this[newRow, COLUMN_CONTROL].View = headerView;

                    // Column names continue from the current count. For example, with 1 column and
                    // 3 punches the loop adds names ending 1, 2 and 3, giving 4 columns; a later
                    // control with 2 punches adds none and leaves its column-3 cell empty.
                    int newColumn = this.Columns.Count;

                    while (controlpoints[i].Punchcodes.Count > this.Columns.Count - 1)
                    {
                        this.AddColumn(GetString("COLUMN_PUNCH.Text") + newColumn.ToString(), typeof(string));
                        newColumn++;
                    }

                    int punchcount = 1;
                    // Punches fill columns from 1 in list order, and each one starts as unchecked.
                    foreach (int punchcode in controlpoints[i].Punchcodes)
                    {
                        this[newRow, punchcount].Value = punchcode.ToString();
                        this[newRow, punchcount].AddController(toolTipController);
                        this[newRow, punchcount].ToolTipText =
                            GetString("PUNCH_NOT_CHECKED.Text");
                        this[newRow, punchcount].View = uncheckedView;
                        punchcount++;
                    }

                }

                // Runs only when at least one row was added.
                this.AutoSizeCells();
            }
        }

        /// <summary>
        /// errors must run parallel to codes: errors[k] true marks codes[k] as a problem. Cells
        /// whose code is not in codes keep their previous view and tooltip, so ClearItems is needed
        /// to reset them. Any exception ends the scan, leaving earlier cells changed and skipping
        /// Refresh.
        /// </summary>
        public void CheckCodes(List<string> codes, List<bool> errors)
        {
            try
            {
                for (int i = 1; i < this.Rows.Count; i++)
                {
                    for (int j = 1; j < this.Columns.Count; j++)
                    {
                        // Empty cells lose both tooltip controllers and get the neutral view; each
                        // removal is wrapped so that a failed removal does not stop the scan.
                        if (this[i, j].Value == null || this[i, j].Value.ToString() == "")
                        {
                            try
                            {
                                this[i, j].RemoveController(this.toolTipController);
                            }
                            catch{}

                            try
                            {
                                this[i, j].RemoveController(this.toolTipControllerNoProblems);
                            }
                            catch{}

                            this[i, j].View = this.emptyView;
                        }
                        else
                        {
                            // Trim lets " 31 " match "31"; IndexOf returns the first match, so
                            // with a duplicate code only its first error flag counts.
                            string code = this[i, j].Value.ToString().Trim();
                            if (codes.Contains(code))
                            {
                                int indexInCodes = codes.IndexOf(code);

                                if (errors[indexInCodes])
                                {
                                    this[i, j].View = this.problemView;

                                    // The controller is removed before it is added again, so
                                    // repeated checks do not stack it on the same cell.
                                    try
                                    {
                                        this[i, j].RemoveController(this.toolTipController);
                                    }
                                    catch
                                    {
                                    }
                                    this[i, j].AddController(this.toolTipController);
                                    
                                    this[i, j].ToolTipText =
                                        GetString("PUNCH_IS_BREAKING.Text");
                                }
                                else
                                {
                                    // Non-problem matches switch from the problem tooltip to the
                                    // no-problem tooltip.
                                    this[i, j].View = this.checkedView;

                                    try
                                    {
                                        this[i, j].RemoveController(this.toolTipController);
                                    }
                                    catch
                                    {
                                    }
                                    this[i, j].AddController(this.toolTipControllerNoProblems);

                                    this[i, j].ToolTipText =
                                        GetString("PUNCH_CHECKED.Text");
                                }
                            }
                        }
                    }
                }

                this.Refresh();
            }
            catch
            { }
        }

        /// <summary>
        /// Removes columns one at a time at index 1 until only the control column is left, which is
        /// the same end state LoadGrid reaches with RemoveRange.
        /// </summary>
        public void DoClearGrid()
        {
            this.ClearGrid();

            if (this.Columns.Count > 1)
            {
                while (this.Columns.Count > 1)
                {
                    this.Columns.Remove(1);
                }
            }
        }

        /// <summary>
        /// Both controllers are removed first. Then each non-empty punch cell gets the unchecked
        /// view and tooltip again, and each empty cell gets the neutral view.
        /// </summary>
        public void ClearItems()
        {
            for (int i = 1; i < this.Rows.Count; i++)
            {
                for (int j = 1; j < this.Columns.Count; j++)
                {
                    try
                    {
                        this[i, j].RemoveController(this.toolTipController);
                    }
                    catch
                    {
                    }

                    try
                    {
                        this[i, j].RemoveController(this.toolTipControllerNoProblems);
                    }
                    catch
                    {
                    }


                    if (this[i, j].Value != null && this[i, j].Value.ToString() != "")
                    {
                        this[i, j].View = this.uncheckedView;
                        this[i, j].AddController(this.toolTipController);
                        this[i, j].ToolTipText =
                            GetString("PUNCH_NOT_CHECKED.Text");
                    }
                    else
                    {
                        this[i, j].View = this.emptyView;
                    }
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// Classifies each punch cell row by row, then column by column. Problem cells go into both
        /// checkedCodes and problemCodes, checked cells go only into checkedCodes, other non-empty
        /// cells go into uncheckedCodes, and empty cells are skipped. For example, cells 31
        /// (problem), 32 (checked) and 33 (unchecked) give checked [31, 32], problem [31] and
        /// unchecked [33].
        /// </summary>
        public void GetCheckedStatus(out List<string> checkedCodes, 
                                     out List<string> uncheckedCodes,
                                     out List<string> problemCodes)
        {
            checkedCodes = new List<string>();
            uncheckedCodes = new List<string>();
            problemCodes = new List<string>();

            for (int i = 1; i < this.Rows.Count; i++)
            {
                for (int j = 1; j < this.Columns.Count; j++)
                {
                    if (this[i, j].View == this.problemView)
                    {
                        checkedCodes.Add(this[i, j].Value.ToString());
                        problemCodes.Add(this[i, j].Value.ToString());
                    }
                    else if (this[i, j].View == this.checkedView)
                    {
                        checkedCodes.Add(this[i, j].Value.ToString());
                    }
                    else if (this[i, j].Value != null && this[i, j].Value.ToString() != "")
                    {
                        uncheckedCodes.Add(this[i, j].Value.ToString());
                    }
                }
            }
        }

        #endregion
    }
}
