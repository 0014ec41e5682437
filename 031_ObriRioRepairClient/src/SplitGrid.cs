/*
 * Shows a read-only, unsortable table of split times for a set of results. The constructor builds
 * four background-colour views. Then LoadGrid asks CalculationsHandler.GetSplitTimesTable for rows
 * of strings and copies each row into the grid, colouring every cell in a row from that row's
 * colour code. Localised header texts are written when the columns are created and rewritten by
 * UpdateLanguage, and column widths are refit after both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;
using SourceGrid.Cells.Views;
using ObriRio.EmitReader;
using SPORTidentReader;
using System.Drawing;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
namespace ObriRio.RepairClient
{
	internal class SplitGrid : ObriRio.DrameTra.ObriRioGrid
	{
		#region Constants
		#region Column indto be used in grid

		/// <summary>
		/// Grid column positions, which differ from the indices in the split-time table; for
		/// example, grid column 1 is filled from table index 7.
		/// </summary>
		const int COLUMN_ORDER = 0;
		const int COLUMN_CONTROLCODE = 1;
		const int COLUMN_PUNCHCODES = 2;
		const int COLUMN_PUNCHCODE = 3;
		const int COLUMN_PUNCHTIME = 4;
		const int COLUMN_SPLITTIME = 5;
		const int COLUMN_TOTALTIME = 6;
		#endregion
		#endregion

		/// <summary>
		/// LoadGrid uses these; if either is null, the grid stays empty.
		/// </summary>
		Results[] results = null;
		SortedList<int, Controlpoint> controlpoints = null;
		Competition.TimingAccuracy timingAccuracy;
		/// <summary>
		/// Shared views, one per row colour, reused by every cell that takes that colour.
		/// </summary>
		protected SourceGrid.Cells.Views.Cell whiteView;
		protected SourceGrid.Cells.Views.Cell redView;
		protected SourceGrid.Cells.Views.Cell greenView;
		protected SourceGrid.Cells.Views.Cell yellowView;

		public SplitGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider
			, Results[] results, SortedList<int, Controlpoint> controlpoints, Competition.TimingAccuracy timingAccuracy
			, Dictionary<Controlpoint, bool> controlpointInfos)
			: base(locationPanel, parentControl, null, langProvider, null)
		{
			this.Anchor = locationPanel.Anchor;
			this.results = results;
			this.controlpoints = controlpoints;

			whiteView = new SourceGrid.Cells.Views.Cell();
			whiteView.BackColor = Color.White;
			redView = new SourceGrid.Cells.Views.Cell();
			redView.BackColor = Color.Red;
			greenView = new SourceGrid.Cells.Views.Cell();
			greenView.BackColor = Color.LightGreen;
			yellowView = new SourceGrid.Cells.Views.Cell();
			yellowView.BackColor = Color.Yellow;

			// Assigned before LoadGrid, which passes it to the split-time calculation.
			this.timingAccuracy = timingAccuracy;

			//Read the grid in
			LoadGrid(controlpointInfos);

			//Sets autosizing of columns
			AutoSizeCells();

			// Makes every cell non-editable once the rows are loaded.
			this.ReadOnly = true;
		}

		protected override void InitializeColumns()
		{
			AddColumn(GetString("COLUMN_ORDER.Text"), typeof(string));
			AddColumn(GetString("COLUMN_CONTROL_CODE.Text"), typeof(string));
			AddColumn(GetString("COLUMN_PUNCHCODES.Text"), typeof(string));
			AddColumn(GetString("COLUMN_PUNCHED_CODE.Text"), typeof(string));
			AddColumn(GetString("COLUMN_PUNCH_TIME.Text"), typeof(string));
			AddColumn(GetString("COLUMN_SPLIT_TIME.Text"), typeof(string));
			AddColumn(GetString("COLUMN_TOTAL_TIME.Text"), typeof(string));

			// With sorting off, rows keep the order in which the split-time table returns them.
			this.AllowSort = false;
			SetTooltipTexts();
		}

		private void SetTooltipTexts()
		{
		}

		private void UpdateColumns()
		{
			// Row 0 holds the headers, and the same keys as in InitializeColumns are used, so a
			// language change relabels them in place.
			this[0, COLUMN_ORDER].Value = GetString("COLUMN_ORDER.Text");
			this[0, COLUMN_CONTROLCODE].Value = GetString("COLUMN_CONTROL_CODE.Text");
			this[0, COLUMN_PUNCHCODES].Value = GetString("COLUMN_PUNCHCODES.Text");
			this[0, COLUMN_PUNCHCODE].Value = GetString("COLUMN_PUNCHED_CODE.Text");
			this[0, COLUMN_PUNCHTIME].Value = GetString("COLUMN_PUNCH_TIME.Text");
			this[0, COLUMN_SPLITTIME].Value = GetString("COLUMN_SPLIT_TIME.Text");
			this[0, COLUMN_TOTALTIME].Value = GetString("COLUMN_TOTAL_TIME.Text");

			// Restore autosizing of columns
			AutoSizeCells();
		}

		protected override void SetCellValueBoundaries(int row, int col)
		{
		}

		protected override object[] GetComboValues(int row, int col)
		{
			return null;
		}

		protected override void UpdateLanguage()
		{
			UpdateColumns();
			SetTooltipTexts();

			// Refits widths because translated header texts can change length.
			AutoSizeCells();
		}

		/// <summary>
		/// A blank or whitespace-only value is shown as "-"; for example, "  " becomes "-" and
		/// "12:05" is kept.
		/// </summary>
		private string GetValue(List<string> columns, int col)
		{
			string s = columns[col];
			if (s.Trim().Length < 1)
				return "-";
			return s;
		}

		private void LoadGrid(Dictionary<Controlpoint, bool> controlpointInfos)
		{
			if ((results == null) || (controlpoints == null))
				return;

			List<List<string>> splitTimes;

			// When this returns false, no rows are added.
			if (CalculationsHandler.GetSplitTimesTable(results, controlpoints, null, out splitTimes, timingAccuracy, controlpointInfos, true, false))
			{
				for (int i = 0; i < splitTimes.Count; i++)
				{
					List<string> columns = splitTimes[i];
					// The colour code is at index 6: "0" is white, "1" is light green, "2" is
					// yellow, and any other value, such as "3" or "", is red.
					string colorString = columns[6];
					SourceGrid.Cells.Views.Cell view;
					if (colorString == "0")
						view = whiteView;
					else if (colorString == "1")
						view = greenView;
					else if (colorString == "2")
						view = yellowView;
					else
						view = redView;

					int row = AddRow();
					this[row, COLUMN_ORDER].Value = GetValue(columns, 0);
					// Every cell of the row gets the same view, so the whole row shares one
					// colour.
					this[row, COLUMN_ORDER].View = view;
					this[row, COLUMN_CONTROLCODE].Value = GetValue(columns, 7);
					this[row, COLUMN_CONTROLCODE].View = view;
					this[row, COLUMN_PUNCHCODES].Value = GetValue(columns, 1);
					this[row, COLUMN_PUNCHCODES].View = view;
					this[row, COLUMN_PUNCHCODE].Value = GetValue(columns, 2);
					this[row, COLUMN_PUNCHCODE].View = view;
					this[row, COLUMN_PUNCHTIME].Value = GetValue(columns, 3);
					this[row, COLUMN_PUNCHTIME].View = view;
					this[row, COLUMN_SPLITTIME].Value = GetValue(columns, 4);
					this[row, COLUMN_SPLITTIME].View = view;
					this[row, COLUMN_TOTALTIME].Value = GetValue(columns, 5);
					this[row, COLUMN_TOTALTIME].View = view;
				}
			}
		}
	}
}
