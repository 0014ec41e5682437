/*
 * Shows one row per control, with its control code in column 0 and its expected punch codes in the
 * columns after it, and records each cell's state by which shared view object it carries. LoadGrid
 * builds the rows from the competition data, CheckCodes colours cells whose code appears in a read
 * list, ClearItems resets them, and GetCheckedStatus turns the views back into lists for printing.
 * Row 0 holds the headers, so every pass starts at row 1 and column 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using ObriRio.DrameTra;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;

namespace ObriRio.PunchCodesChecker
{
	class CodesGrid : ObriRioGrid
	{
		private const int COLUMN_CONTROL = 0;
		
		/// <summary>
		/// These views are shared by all cells and compared by reference in GetCheckedStatus, so a
		/// cell's state is exactly which of these instances it carries.
		/// </summary>
		protected SourceGrid.Cells.Views.Cell problemView;
		protected SourceGrid.Cells.Views.Cell checkedView;
		protected SourceGrid.Cells.Views.Cell uncheckedView;
		protected SourceGrid.Cells.Views.Cell headerView;
		protected SourceGrid.Cells.Views.Cell emptyView;

		/// <summary>
		/// Attached to unchecked and problem cells, while toolTipControllerNoProblems goes on
		/// checked cells, so each kind shows its own tooltip title.
		/// </summary>
		protected ToolTipText toolTipController;
		protected ToolTipText toolTipControllerNoProblems;
		
		public CodesGrid(Panel locationPanel, Control parentControl, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage) : base(locationPanel, parentControl, null, langHandler, langHandlerGroupName, langHandlerLanguage, null)
		{
			this.Anchor = locationPanel.Anchor;

			toolTipController = new ToolTipText();
			toolTipController.ToolTipTitle = GetString("PROBLEM.Text");
			toolTipController.ToolTipIcon = ToolTipIcon.Info;
			toolTipController.IsBalloon = false;

			toolTipControllerNoProblems = new ToolTipText();
			toolTipControllerNoProblems.ToolTipTitle = GetString("NO_PROBLEM.Text");
			toolTipControllerNoProblems.ToolTipIcon = ToolTipIcon.Info;
			toolTipControllerNoProblems.IsBalloon = false;

			this.problemView = new SourceGrid.Cells.Views.Cell();
			this.problemView.BackColor = Color.OrangeRed;
			this.problemView.ForeColor = Color.White;

			this.checkedView = new SourceGrid.Cells.Views.Cell();
			this.checkedView.BackColor = Color.LimeGreen;
			this.checkedView.ForeColor = Color.White;

			this.uncheckedView = new SourceGrid.Cells.Views.Cell();
			this.uncheckedView.BackColor = Color.White;

			this.emptyView = new SourceGrid.Cells.Views.Cell();
			this.emptyView.BackColor = SystemColors.Control;

			this.headerView = new SourceGrid.Cells.Views.Cell();
			this.headerView.BackColor = SystemColors.Control;

			this.AllowSort = false;
		}

		protected override void ConstructionFinished()
		{
			this.SelectionMode = GridSelectionMode.Row;
		}

		protected override void InitializeColumns()
		{
			this.AddColumn(GetString("COLUMN_CONTROL_CODE.Text"), typeof(string));
		}

		protected override void SetCellValueBoundaries(int row, int col)
		{
		}

		protected override void UpdateLanguage()
		{
			this.UpdateColumns();
		}

		private void UpdateColumns()
		{
			// Row 0 holds the column headers; only the control-code header is retranslated here.
			this[0, COLUMN_CONTROL].Value = GetString("COLUMN_CONTROL_CODE.Text");
		}

		/// <summary>
		/// Removes all rows and every punch column, then adds one row per control and widens the
		/// grid until the control with the most codes fits; each punch cell starts unchecked.
		/// </summary>
		public void LoadGrid(LocalCompetitionData localDb)
		{
			ClearGrid();

			// First of all, remove existing punch columns
			if (this.Columns.Count > 1)
			{
				this.Columns.RemoveRange(1, this.Columns.Count-1);
			}
			List<Controlpoint> controlpoints = localDb.controlpoints;
			if (controlpoints.Count > 0)
			{
				for (int i = 0; i < controlpoints.Count; i++)
				{
					int rowInx = this.AddRow();
					
					this[rowInx, COLUMN_CONTROL].Value = controlpoints[i].Controlcode;
					
					((ICellVirtual)this[rowInx, COLUMN_CONTROL]).View = headerView;
					int colCount = Columns.Count;
					// Example: with only column 0 and a control with three codes, columns labelled
					// 1, 2 and 3 are added; a later control with two codes adds none and leaves
					// its third cell empty.
					while (controlpoints[i].Punchcodes.Count > Columns.Count-1)
					{
						AddColumn(GetString("COLUMN_PUNCH.Text") + colCount.ToString(), typeof(string));
						colCount++;
					}

					int colInx = 1; // First colume contains the control code
					foreach (int punchcode in controlpoints[i].Punchcodes)
					{
						this[rowInx, colInx].Value = punchcode.ToString();
						((ICellVirtual)this[rowInx, colInx]).AddController(this.toolTipController);
						this[rowInx, colInx].ToolTipText = GetString("PUNCH_NOT_CHECKED.Text");
						((ICellVirtual)this[rowInx, colInx]).View = uncheckedView;

						colInx++;
					}
				}
				AutoSizeCells();
			}
		}

		/// <summary>
		/// Only cells whose code is in codes change state, so codes from successive cards add up
		/// until ClearItems or LoadGrid; cells without a code get emptyView and lose both tooltip
		/// controllers.
		/// </summary>
		public void CheckCodes(List<string> codes, List<bool> errors)
		{
			try
			{
				for (int r = 1; r < this.Rows.Count; r++)
				{
					for (int c = 1; c < this.Columns.Count; c++)
					{
						if (this[r, c].Value == null || this[r, c].Value.ToString() == "")
						{
							try
							{
								((ICellVirtual)this[r, c]).RemoveController(toolTipController);
							}
							catch
							{
							}
							try
							{
								((ICellVirtual)this[r, c]).RemoveController(toolTipControllerNoProblems);
							}
							catch
							{
							}
							((ICellVirtual)this[r, c]).View = emptyView;
						}
						else
						{
							var codeText = this[r, c].Value.ToString().Trim();

							if (codes.Contains(codeText))
							{
								int codeIndex = codes.IndexOf(codeText);

								// The flag is taken at the first index of the code, so errors must
								// be at least as long as codes.
								if (errors[codeIndex])
								{
									((ICellVirtual)this[r, c]).View = problemView;
									// Removing before adding keeps a cell from gaining a second
									// copy of the controller over repeated passes.
									try
									{
										((ICellVirtual)this[r, c]).RemoveController(toolTipController);
									}
									catch
									{
									}
									((ICellVirtual)this[r, c]).AddController(this.toolTipController);
									this[r, c].ToolTipText = GetString("PUNCH_IS_BREAKING.Text");
								}
								else
								{
									((ICellVirtual)this[r, c]).View = checkedView;
									try
									{
										((ICellVirtual)this[r, c]).RemoveController(toolTipController);
									}
									catch
									{
									}
									((ICellVirtual)this[r, c]).AddController(this.toolTipControllerNoProblems);
									this[r, c].ToolTipText = GetString("PUNCH_CHECKED.Text");
								}
							}
						}
					}
				}
				this.Refresh();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unlike LoadGrid, nothing is added back: only the control-code column remains.
		/// </summary>
		public void DoClearGrid()
		{
			// Delete all rows
			this.ClearGrid();

			// Remove added columns (we don't have a clear columns method so remove them one by one
			if (this.Columns.Count > 1)
			{
                while (this.Columns.Count > 1)
				{
					this.Columns.Remove(1);
				}
			}
		}

		/// <summary>
		/// Keeps rows and codes, returning each punch cell to unchecked, or to the empty view when
		/// it has no code.
		/// </summary>
		public void ClearItems()
		{
			// Not clearing rows, just resetting the cell views

			for (int r = 1; r < this.Rows.Count; r++)
			{
				for (int c = 1; c < this.Columns.Count; c++)
				{
					try
					{
						((ICellVirtual)this[r, c]).RemoveController(toolTipController);
					}
					catch
					{
					}
					try
					{
						((ICellVirtual)this[r, c]).RemoveController(toolTipControllerNoProblems);
					}
					catch
					{
					}
					if (this[r, c].Value != null && this[r, c].Value.ToString() != "")
					{
						((ICellVirtual)this[r, c]).View = uncheckedView;
						((ICellVirtual)this[r, c]).AddController(this.toolTipController);
						this[r, c].ToolTipText = GetString("PUNCH_NOT_CHECKED.Text");
					}
					else
					{
						((ICellVirtual)this[r, c]).View = emptyView;
					}
				}
			}
			this.Refresh();
		}

		/// <summary>
		/// Every cell not showing the problem or checked view is listed as unchecked, and a code
		/// found in several cells is listed once per cell.
		/// </summary>
		public void GetCheckedStatus(out List<string> checkedCodes, out List<string> uncheckedCodes, out List<string> problemCodes)
		{
			// Get all checked codes (including problem codes), all problem codes and all unchecked codes in categorized lists (codes, not punchpositions)
			checkedCodes = new List<string>();
			uncheckedCodes = new List<string>();
			problemCodes = new List<string>();

			for (int r = 1; r < this.Rows.Count; r++)
			{
				for (int c = 1; c < this.Columns.Count; c++)
				{
					if (((ICellVirtual)this[r, c]).View == this.problemView)
					{
						checkedCodes.Add(this[r, c].Value.ToString());
						problemCodes.Add(this[r, c].Value.ToString());
					}
					else if (((ICellVirtual)this[r, c]).View == this.checkedView)
					{
						checkedCodes.Add(this[r, c].Value.ToString());
					}
					else
					{
						uncheckedCodes.Add(this[r, c].Value.ToString());
					}
				}
			}
		}
	}
}
