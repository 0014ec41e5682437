/*
 * Drives the results printing panel: a list of categories with their print status, a manual print
 * section and an auto print tab. A session starts with one of the two TurnClientOn overloads,
 * which store the database, competition and print layouts, fill the category list and set started;
 * TurnClientOff and ClearMembers undo this. Result data arrives from other threads through
 * GetInterestingResults and NewResults. The helpers in the thread-safe region re-run themselves on
 * the UI thread through Invoke when called from another thread. The instance lock LOCK serialises
 * list changes, settings dialogs and printing, and the takeLock flags let callers that already
 * hold it skip entering it again. Printing goes through PrintObject.PrintYourself, whose return
 * codes DoPrintObject turns into message boxes and Print turns into log entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;
using ObriRio.PrintingEngine;
using ObriRio.LanguageHandling;

namespace ObriRio.ResultClient {

	public partial class ResultsControl : UserControl, ILogProvider, IAutoPrintServiceProvider, ILanguageProvider {
		/// <summary>
		/// Current language code. SetLanguage rebuilds texts only when it changes, and
		/// CreateOrUpdateMatchHandler acts only when it is "da".
		/// </summary>
		private string languageCode = "";
		private Color backColor = SystemColors.Control;
		private Color textColor = Color.Black;
		/// <summary>
		/// When true, the tab font is 9.75 pt bold and the checked print target carries the "
		/// &lt;&lt;" marker; ModifyRadioButtonText does nothing while it is false.
		/// </summary>
		private bool bigSize = true;
		private bool autoPrintEnabled = true;
		/// <summary>
		/// Set to true only by the CompetitionDatabase overload of TurnClientOn. DoManualPrint
		/// unchecks all rows after a printer print only while it is false.
		/// </summary>
		private bool usingPrerace = false;
		private string applicationStartupPath = "";
		private LanguageHandling.LanguageHandler langHandler = null;
		private CompetitionDatabase db = null;
		private LocalCompetitionData localDb = null;
		/// <summary>
		/// Static, so every ResultsControl instance shares it and FireLog calls from all instances
		/// run one at a time.
		/// </summary>
		private static object logLockObject = new Object();
		/// <summary>
		/// Per-instance lock guarding the category list, the session fields and printing. Monitor
		/// is re-entrant, so a thread that holds it can call other methods here that enter it
		/// again.
		/// </summary>
		private object LOCK = new Object();
		/// <summary>
		/// Per-competition folder from Utilities.CreateCompetitionFolder; LoadSavedCategories reads
		/// the saved *.cat files from it, and ClearMembers empties the field.
		/// </summary>
		private string resultsFolder = "";
		private string serverIpAddress = "";
		private bool helpIcon = false;
		/// <summary>
		/// Built by the local TurnClientOn from resultsFolder and passed to the grid for each added
		/// category.
		/// </summary>
		private string autoSettingsFile = "";
		/// <summary>
		/// Engine for unattended prints; ShowSettingsDialog replaces it after the settings dialog
		/// reports success.
		/// </summary>
		private PrintingEngine.PrintEngine _autoPrintEngine = null;
		private PrintingEngine.PrintEngine _manualPrintEngine = null;
		/// <summary>
		/// True for a session started from LocalCompetitionData, false for one started from a
		/// CompetitionDatabase; handed to the print settings dialogs.
		/// </summary>
		private bool printSummaryToResults = false;
		/// <summary>
		/// Set only after a TurnClientOn succeeds and cleared by ClearMembers; many entry points
		/// return early while it is false.
		/// </summary>
		private bool started = false;
		private Competition competition = null;
		/// <summary>
		/// Number of competition days. Above 1, LoadPrintObjects asks for multi-day prints, and a
		/// change forces the print layouts to be reloaded.
		/// </summary>
		private int dayCount = 1;
		private Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
		/// <summary>
		/// Created once by the local TurnClientOn and kept across sessions; null until then, so
		/// callers check it before use.
		/// </summary>
		private AutoPrintsGrid grid = null;
		/// <summary>
		/// True for competition type 3. It hides the combined results option and, in local
		/// sessions, the auto print tab.
		/// </summary>
		private bool relay = false;
		private bool includeOutsidersInResults = false;
		/// <summary>
		/// Cached handler for the club match prints, built only when the language code is "da" and
		/// dropped by ClearMembers.
		/// </summary>
		private MatchHandler matchHandler = null;
		private DisqProposalPrintHandler disqProposalHandler = null;
		/// <summary>
		/// Recreated each time an auto mode is switched on and by the local TurnClientOn; stopped
		/// when a mode is switched off or the client is turned off.
		/// </summary>
		private AutoPrintManager autoPrintManager = null;

		public event ResultsEventHandler LogEvent;

		#region Configure

		/// <summary>
		/// Builds both print engines from the startup path with an empty rights owner and fills the
		/// print combo. printLayouts is still null here, so TurnClientOn fills the combo again once
		/// it supplies layouts.
		/// </summary>
		public ResultsControl() {
			InitializeComponent();
			this._manualPrintEngine = PrintingEngine.PrintEngine.CreateManualPrinterEngine(Application.StartupPath, "", this);
			this._autoPrintEngine = PrintingEngine.PrintEngine.CreateDirectPrinterEngine(Application.StartupPath, "", this);
			LoadPrintObjects();
		}

		/// <summary>
		/// Only stores the flag. Rows already in the list pick it up when ModifyCategory updates
		/// them; new and restored rows get it when they are created.
		/// </summary>
		public bool IncludeOutsidersInResults {
			get {
				return includeOutsidersInResults;
			}
			set {
				includeOutsidersInResults = value;
			}
		}

		/// <summary>
		/// Setting either colour repaints the affected controls at once through UpdateBackColor or
		/// UpdateTextColor.
		/// </summary>
		public Color BackGroundColor {
			get {
				return backColor;
			}
			set {
				backColor = value;
				UpdateBackColor();
			}
		}

		public Color TextColor {
			get {
				return textColor;
			}
			set {
				textColor = value;
				UpdateTextColor();
			}
		}

		/// <summary>
		/// True between a successful TurnClientOn and TurnClientOff or a failed start.
		/// </summary>
		public bool IsRunning {
			get {
				return started;
			}
		}

		/// <summary>
		/// Turning auto printing off removes the auto print tab, the four status columns and two
		/// selection buttons, and narrows the first column of the manual layout from 500 to 330;
		/// turning it on restores them. Each step checks first, so setting the same value twice
		/// changes nothing.
		/// </summary>
		public bool AutoPrintEnabled {
			get {
				return autoPrintEnabled;
			}
			set {
				autoPrintEnabled = value;
				if (value) {
					if (!rc_tabControlPrints.TabPages.Contains(rc_tabPageAutoPrints)) {
						rc_tabControlPrints.TabPages.Add(rc_tabPageAutoPrints);
						this.rc_tabPagePrints.Text = "Tulostus";
					}
					// ListView.Columns.Add appends, so adding in this order puts Total, Finished,
					// Printed and Awards after the category column again, as the designer laid
					// them out.
					if (!rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderTotal)) {
						rc_checkedListBoxManualCategories.Columns.Add(rc_columnHeaderTotal);
					}
					if (!rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderFinished)) {
						rc_checkedListBoxManualCategories.Columns.Add(rc_columnHeaderFinished);
					}
					if (!rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderPrinted)) {
						rc_checkedListBoxManualCategories.Columns.Add(rc_columnHeaderPrinted);
					}
					if (!rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderAwards)) {
						rc_checkedListBoxManualCategories.Columns.Add(rc_columnHeaderAwards);
					}
					this.rc_buttonSelectRed.Visible = true;
					this.rc_buttonSelectUnprintedReady.Visible = true;
					this.rc_tableLayoutPanelManualMain.ColumnStyles[0].Width = 500;
				} else {
					if (rc_tabControlPrints.TabPages.Contains(rc_tabPageAutoPrints)) {
						rc_tabControlPrints.TabPages.Remove(rc_tabPageAutoPrints);
						// With a single tab left its title is cleared; SetLanguage clears it again
						// after relabelling.
						this.rc_tabPagePrints.Text = "";
					}
					if (rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderTotal)) {
						rc_checkedListBoxManualCategories.Columns.Remove(rc_columnHeaderTotal);
					}
					if (rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderFinished)) {
						rc_checkedListBoxManualCategories.Columns.Remove(rc_columnHeaderFinished);
					}
					if (rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderPrinted)) {
						rc_checkedListBoxManualCategories.Columns.Remove(rc_columnHeaderPrinted);
					}
					if (rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderAwards)) {
						rc_checkedListBoxManualCategories.Columns.Remove(rc_columnHeaderAwards);
					}
					this.rc_buttonSelectRed.Visible = false;
					this.rc_buttonSelectUnprintedReady.Visible = false;
					this.rc_tableLayoutPanelManualMain.ColumnStyles[0].Width = 330;
				}
			}
		}

		/// <summary>
		/// Switches the tab font between 9.75 pt bold and 8.25 pt regular, keeping the family. The
		/// "  &lt;&lt;" marker is four characters, so removing it cuts the last four characters of
		/// the printer button text.
		/// </summary>
		public bool BigSize {
			get {
				return bigSize;
			}
			set {
				bigSize = value;
				Font currFont = this.rc_tabControlPrints.Font;
				if (value) {
					Font f = new Font(currFont.FontFamily, 9.75F, FontStyle.Bold);
					this.rc_tabControlPrints.Font = f;

					// The EndsWith check keeps repeated sets from stacking the marker.
					if (!this.rc_radioButtonManualPrintPrinter.Text.EndsWith("  <<")) {
						this.rc_radioButtonManualPrintPrinter.Text += "  <<";
					}
				} else {
					Font f = new Font(currFont.FontFamily, 8.25F);
					this.rc_tabControlPrints.Font = f;

					if (this.rc_radioButtonManualPrintPrinter.Text.EndsWith("  <<")) {
						this.rc_radioButtonManualPrintPrinter.Text = this.rc_radioButtonManualPrintPrinter.Text.Substring(0, this.rc_radioButtonManualPrintPrinter.Text.Length - 4);
					}
				}
			}
		}

		public bool HelpIcon {
			get {
				return helpIcon;
			}
			set {
				helpIcon = value;
				rc_pictureBoxHelp.Visible = value;
			}
		}

		/// <summary>
		/// These getters hand out the inner controls themselves, so callers can read or change
		/// their state directly.
		/// </summary>
		public RadioButton RadioButtonManualPrintPrinter {
			get {
				return rc_radioButtonManualPrintPrinter;
			}
		}

		public RadioButton RadioButtonManualPrintPreview {
			get {
				return rc_radioButtonManualPrintPreview;
			}
		}

		public RadioButton RadioButtonManualPrintHtml {
			get {
				return rc_radioButtonManualPrintHtml;
			}
		}

		public RadioButton RadioButtonManualPrintFile {
			get {
				return rc_radioButtonManualPrintFile;
			}
		}

		public ComboBox ComboBoxManualPrints {
			get {
				return rc_comboBoxManualPrints;
			}
		}

		public ListView ListViewManualCategories {
			get {
				return rc_checkedListBoxManualCategories;
			}
		}

		/// <summary>
		/// With the default SystemColors.Control background the list and combo stay white; any
		/// other colour is applied to them as well.
		/// </summary>
		private void UpdateBackColor() {
			this.BackColor = backColor;
			this.rc_tabPageAutoPrints.BackColor = backColor;
			this.rc_tabPagePrints.BackColor = backColor;
			if (backColor == SystemColors.Control) {
				this.rc_checkedListBoxManualCategories.BackColor = Color.White;
				this.rc_comboBoxManualPrints.BackColor = Color.White;
			} else {
				this.rc_checkedListBoxManualCategories.BackColor = backColor;
				this.rc_comboBoxManualPrints.BackColor = backColor;
			}
		}

		/// <summary>
		/// Only the combo, list and group boxes follow textColor. The buttons are reset to black
		/// text on the system control colour whatever colours were chosen.
		/// </summary>
		private void UpdateTextColor() {
			this.rc_comboBoxManualPrints.ForeColor = textColor;
			this.rc_checkedListBoxManualCategories.ForeColor = textColor;
			this.rc_groupBoxManualCategories.ForeColor = textColor;
			this.rc_groupBoxManualPrints.ForeColor = textColor;
			this.rc_groupBoxAutoprintCategories.ForeColor = textColor;

			Button[] buttons = new Button[] {
				this.rc_buttonManualPrint,
				this.rc_buttonManualSelectCategories,
				this.rc_buttonPrintSettings,
				this.rc_buttonSelectRed,
				this.rc_buttonAutoSelectAuto,
				this.rc_buttonSelectUnprintedReady
			};
			foreach (Button button in buttons) {
				button.ForeColor = Color.Black;
				if (button.BackColor != SystemColors.Control) {
					button.BackColor = SystemColors.Control;
				}
			}
			if (this.rc_buttonOtherDayPrints.BackColor != SystemColors.Control) {
				this.rc_buttonOtherDayPrints.BackColor = SystemColors.Control;
			}
		}

		#endregion Configure

		#region Log etc.

		/// <summary>
		/// Entry and Exit have empty bodies, so the calls to them throughout this class have no
		/// effect on behaviour.
		/// </summary>
		private void Entry(string function) {
		}

		private void Exit(string function) {
		}

		/// <summary>
		/// Appends the exception message to the text after a space and passes the result to
		/// FireLog.
		/// </summary>
		public void Log(string message, Exception e) {
			Entry("Log");
			FireLog(message + " " + e.Message);
			Exit("Log");
		}

		/// <summary>
		/// Prefixes the message with "ResultsControl::" and raises LogEvent under the static log
		/// lock. If raising fails, including when no handler is attached and the event is null, the
		/// exception goes to ErrorHandler.Trace instead of reaching the caller.
		/// </summary>
		public void FireLog(string message) {
			Entry("FireLog");
			Monitor.Enter(logLockObject);
			try {
				try {
					this.LogEvent(this, new ResultsEventArgs("ResultsControl::" + message));
				} catch (Exception could_not_log_exception) {
					ErrorHandler.Trace(could_not_log_exception);
				}
			} finally {
				Monitor.Exit(logLockObject);
			}
			Exit("FireLog");
		}

		#endregion Log etc.

		#region Keyboard

		/// <summary>
		/// Moves the manual print selection up one entry, stopping at the first. With nothing
		/// selected it picks the first entry; with an empty combo it does nothing.
		/// </summary>
		private void ShiftUpArrow() {
			if (rc_comboBoxManualPrints.Items.Count <= 0) {
				return;
			}
			int selected = rc_comboBoxManualPrints.SelectedIndex;
			if (selected < 0) {
				rc_comboBoxManualPrints.SelectedIndex = 0;
			} else if (selected > 0) {
				rc_comboBoxManualPrints.SelectedIndex = selected - 1;
			}
		}

		/// <summary>
		/// Mirror of ShiftUpArrow that stops at the last entry: with 5 entries and index 4 selected
		/// nothing changes.
		/// </summary>
		private void ShiftDownArrow() {
			if (rc_comboBoxManualPrints.Items.Count <= 0) {
				return;
			}
			int selected = rc_comboBoxManualPrints.SelectedIndex;
			if (selected < 0) {
				rc_comboBoxManualPrints.SelectedIndex = 0;
			} else if (selected < rc_comboBoxManualPrints.Items.Count - 1) {
				rc_comboBoxManualPrints.SelectedIndex = selected + 1;
			}
		}

		/// <summary>
		/// Focuses, scrolls to and selects one row; callers pass only indices already checked
		/// against the item count.
		/// </summary>
		private void SelectCategoryItem(int index) {
			ListViewItem item = rc_checkedListBoxManualCategories.Items[index];
			item.Focused = true;
			item.EnsureVisible();
			item.Selected = true;
		}

		/// <summary>
		/// Gives the list focus and moves the selection one row up. The list has MultiSelect off,
		/// so indices[0] is the only selected row; with no selection the first row is chosen, and
		/// on row 0 nothing changes.
		/// </summary>
		private void UpArrow() {
			if (rc_checkedListBoxManualCategories.Items.Count < 1) {
				return;
			}
			rc_checkedListBoxManualCategories.Focus();
			ListView.SelectedIndexCollection indices = rc_checkedListBoxManualCategories.SelectedIndices;
			if (indices == null || indices.Count <= 0) {
				SelectCategoryItem(0);
				return;
			}
			int current = indices[0];
			if (current == 0) {
				return;
			}
			SelectCategoryItem(current - 1);
		}

		/// <summary>
		/// Same as UpArrow in the other direction; on the last row the selection stays put.
		/// </summary>
		private void DownArrow() {
			if (rc_checkedListBoxManualCategories.Items.Count < 1) {
				return;
			}
			rc_checkedListBoxManualCategories.Focus();
			ListView.SelectedIndexCollection indices = rc_checkedListBoxManualCategories.SelectedIndices;
			if (indices == null || indices.Count <= 0) {
				SelectCategoryItem(0);
				return;
			}
			int current = indices[0];
			if (current == rc_checkedListBoxManualCategories.Items.Count - 1) {
				return;
			}
			SelectCategoryItem(current + 1);
		}

		// step 1 moves to the next enabled print target, -1 to the previous one
		private void MoveManualPrintTarget(int step) {
			// The order here fixes the cycle Printer, Preview, Html, File that the left and right
			// keys follow.
			RadioButton[] targets = new RadioButton[] {
				rc_radioButtonManualPrintPrinter,
				rc_radioButtonManualPrintPreview,
				rc_radioButtonManualPrintHtml,
				rc_radioButtonManualPrintFile
			};
			int current = -1;
			for (int i = 0; i < targets.Length; i++) {
				if (targets[i].Checked) {
					current = i;
					break;
				}
			}
			// If no target is checked, Printer is checked whether or not it is enabled.
			if (current < 0) {
				rc_radioButtonManualPrintPrinter.Checked = true;
				return;
			}
			// Tries the three other targets in the step direction and checks the first enabled
			// one; adding targets.Length keeps the index non-negative. Example: Printer checked
			// (0), step -1: offset 1 gives (0 - 1 + 4) % 4 = 3, File; if File is disabled, offset
			// 2 gives 2, Html. If no other target is enabled, the checked one stays.
			for (int offset = 1; offset < targets.Length; offset++) {
				RadioButton candidate = targets[(current + step * offset + targets.Length) % targets.Length];
				if (candidate.Enabled) {
					candidate.Checked = true;
					return;
				}
			}
		}

		private void RightArrow() {
			MoveManualPrintTarget(1);
		}

		private void LeftArrow() {
			MoveManualPrintTarget(-1);
		}

		/// <summary>
		/// Toggles the check box of the selected row; without a selected row nothing happens.
		/// </summary>
		private void Space() {
			if (rc_checkedListBoxManualCategories.Items.Count <= 0) {
				return;
			}
			ListView.SelectedIndexCollection indices = rc_checkedListBoxManualCategories.SelectedIndices;
			if (indices == null || indices.Count < 1) {
				return;
			}
			int index = indices[0];
			if (index < 0) {
				return;
			}
			rc_checkedListBoxManualCategories.Items[index].Checked = !rc_checkedListBoxManualCategories.Items[index].Checked;
		}

		private void ShiftSpace() {
			CheckUncheckAll();
		}

		/// <summary>
		/// Handles the shortcut keys only while the manual print tab is showing; on any other tab,
		/// and for keys not listed, the base class processes them as usual.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			if (rc_tabControlPrints.SelectedTab != rc_tabPagePrints) {
				return base.ProcessCmdKey(ref msg, keyData);
			}
			// Returning true marks the key as handled, so the focused control does not also act on
			// it: Up moves the category row even when the combo has focus, and Return starts
			// DoManualPrint.
			switch (keyData) {
				case Keys.Shift | Keys.Up:
					ShiftUpArrow();
					return true;
				case Keys.Shift | Keys.Down:
					ShiftDownArrow();
					return true;
				case Keys.Shift | Keys.Space:
					ShiftSpace();
					return true;
				case Keys.Space:
					Space();
					return true;
				case Keys.Up:
					UpArrow();
					return true;
				case Keys.Down:
					DownArrow();
					return true;
				case Keys.Right:
					RightArrow();
					return true;
				case Keys.Left:
					LeftArrow();
					return true;
				case Keys.Return:
					DoManualPrint();
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion Keyboard

		#region Language

		/// <summary>
		/// Always stores the handler, but rebuilds print objects, column headers and texts only
		/// when the language code changes. LoadPrintObjects resets the manual print choice to the
		/// first entry. The grid is told first, so its texts follow the same code.
		/// </summary>
		public void SetLanguage(LanguageHandling.LanguageHandler langHandler, string languageCode) {
			this.langHandler = langHandler;
			if (this.languageCode != languageCode) {
				this.languageCode = languageCode;
				if (grid != null) {
					grid.LanguageChanged(langHandler, languageCode);
				}
				LoadPrintObjects();
				// The tab title is blanked in both branches whenever auto printing is off.
				if (!autoPrintEnabled) {
					this.rc_tabPagePrints.Text = "";
				}
				this.rc_columnHeaderCategory.Text = GetString("rc_columnHeaderCategory.Text");
				this.rc_columnHeaderTotal.Text = GetString("rc_columnHeaderTotal.Text");
				this.rc_columnHeaderFinished.Text = GetString("rc_columnHeaderFinished.Text");
				this.rc_columnHeaderPrinted.Text = GetString("rc_columnHeaderPrinted.Text");
				this.rc_columnHeaderAwards.Text = GetString("rc_columnHeaderAwards.Text");
				this.rc_checkBoxCombinedResults.Text = GetString("rc_checkBoxCombinedResults.Text");
				this.rc_buttonOtherDayPrints.Text = GetString("rc_buttonOtherDayPrints.Text");
			} else {
				if (!autoPrintEnabled) {
					this.rc_tabPagePrints.Text = "";
				}
			}
		}

		public string GetLanguageCode() {
			return this.languageCode;
		}

		/// <summary>
		/// Looks the name up in the "Stringtable" section for the current code; returns an empty
		/// string until a handler has been set.
		/// </summary>
		public string GetString(string name) {
			if (this.langHandler == null) {
				return "";
			}
			return this.langHandler.GetLanguageString("Stringtable", name, this.languageCode);
		}

		/// <summary>
		/// Does nothing until SetLanguage has supplied a handler.
		/// </summary>
		public void ChangeLanguage(Form dlg) {
			if (this.langHandler == null) {
				return;
			}
			this.langHandler.ChangeLanguage(dlg, this.languageCode);
		}

		#endregion Language

		/// <summary>
		/// Updates whichever engines exist; the constructor builds both.
		/// </summary>
		public void UpdateUserRightsOwner(string userRightsOwner) {
			if (this._manualPrintEngine != null) {
				this._manualPrintEngine.UpdateUserRightsOwner(userRightsOwner);
			}
			if (this._autoPrintEngine != null) {
				this._autoPrintEngine.UpdateUserRightsOwner(userRightsOwner);
			}
		}

		/// <summary>
		/// Rebuilds the category list from the CompetitionDatabase; rows get the current print
		/// selection and all start checked.
		/// </summary>
		public void Reload() {
			LoadCategories();
		}

		/// <summary>
		/// Starts a session on a CompetitionDatabase and returns an empty string on success or the
		/// exception message on failure. Relay state and day count are stored before the started
		/// check, so a repeated call with the same connection string only refreshes them and
		/// returns early. A different connection string first turns the current session off.
		/// </summary>
		public string TurnClientOn(CompetitionDatabase db, string applicationStartupPath, string userRightsOwner, Dictionary<string, Dictionary<int, int[]>> printLayouts, int dayCount, bool relay) {
			this.rc_buttonOtherDayPrints.Visible = false;
			usingPrerace = true;
			bool loadPrintLayouts = false;
			// The layout reload test compares the stored relay flag, before it is overwritten
			// below, with competition type 3, and the stored day count with the new one. Example:
			// stored relay false and type 3 gives true; stored dayCount 1 and new 2 gives true.
			int compType = db.GetCompetition().CompetitionType;
			if ((this.relay && compType != 3) ||
				(!this.relay && compType == 3) ||
				(this.dayCount != dayCount)) {
				loadPrintLayouts = true;
			}
			this.dayCount = dayCount;
			this.relay = relay;
			// In relay mode the combined results option is unchecked and hidden.
			if (this.relay) {
				rc_checkBoxCombinedResults.Checked = false;
				rc_checkBoxCombinedResults.Visible = false;
			} else {
				rc_checkBoxCombinedResults.Visible = true;
			}

			if (started) {
				if (db.ConnectionString != this.db.ConnectionString) {
					TurnClientOff(true, true);
				} else {
					return "";
				}
			}

			this.applicationStartupPath = applicationStartupPath;
			// Layouts are replaced only when none are held yet or the test above asked for it;
			// otherwise the earlier layouts stay in use.
			if (this.printLayouts == null || loadPrintLayouts) {
				this.printLayouts = printLayouts;
				LoadPrintObjects();
			}

			this.printSummaryToResults = false;

			this.competition = db.GetCompetition();
			try {
				this._manualPrintEngine.UpdateUserRightsOwner(userRightsOwner);
				this._autoPrintEngine.UpdateUserRightsOwner(userRightsOwner);
				this.db = db;
				LoadCategories();
				// started becomes true only after LoadCategories has run without throwing.
				this.started = true;
			} catch (Exception e) {
				return e.Message;
			}
			return "";
		}

		/// <summary>
		/// Rereads the competition and rebuilds the list for the new day. Returns an empty string
		/// when no session runs, or the exception message on failure.
		/// </summary>
		public string DayChanged() {
			try {
				if (!started) {
					return "";
				}
				this.competition = db.GetCompetition();
				LoadCategories();
				return "";
			} catch (Exception e) {
				return e.Message;
			}
		}

		/// <summary>
		/// Clears the list and adds rows for the categories of the current day. A category with
		/// more than one subcategory gets one row per subcategory; otherwise a single row uses its
		/// first subcategory. Example: subcategories A and B give two rows, A alone gives one.
		/// Every row is then checked. Without a database the list is left empty.
		/// </summary>
		private void LoadCategories() {
			this.rc_checkedListBoxManualCategories.Items.Clear();
			if (this.db != null) {
				Category[] activeCategories = db.GetCategoriesOfCurrentDay();
				if (activeCategories != null && activeCategories.Length > 0) {
					foreach (Category cat in activeCategories) {
						if (cat.SubCategories.Count > 1) {
							foreach (SubCategory subCat in cat.SubCategories.Values) {
								CategoryWrapper cw = new CategoryWrapper(cat.Id, subCat.Id, cat.Name, subCat.Name);
								// Each new row is told which print the combo shows, so its status
								// columns match that print.
								PrintObject selectedPrintObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
								if (selectedPrintObject != null) {
									cw.SelectedPrint(selectedPrintObject.Print);
								}
								this.rc_checkedListBoxManualCategories.Items.Add(cw);
							}
						} else {
							CategoryWrapper cw = new CategoryWrapper(cat.Id, cat.SubCategories.Values[0].Id, cat.Name, cat.SubCategories.Values[0].Name);
							PrintObject selectedPrintObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
							if (selectedPrintObject != null) {
								cw.SelectedPrint(selectedPrintObject.Print);
							}
							this.rc_checkedListBoxManualCategories.Items.Add(cw);
						}
					}
				}
			}
			if (this.rc_checkedListBoxManualCategories.Items != null) {
				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++) {
					this.rc_checkedListBoxManualCategories.Items[i].Checked = true;
				}
			}
		}

		#region Event Handlers

		/// <summary>
		/// Opens the help page for the current language; failures are traced, not shown to the
		/// user.
		/// </summary>
		private void pictureBoxHelp_Click(object sender, EventArgs e) {
			try {
				Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/results_tab/managing_results.htm");
			} catch (Exception he) {
				ErrorHandler.Trace(he);
			}
		}

		private void buttonManualSelectCategories_Click(object sender, EventArgs e) {
			CheckUncheckAll();
		}

		private void buttonManualPrint_Click(object sender, EventArgs e) {
			DoManualPrint();
		}

		private void buttonPrintSettings_Click(object sender, EventArgs e) {
			ShowSettingsDialog();
		}

		private void rc_buttonSelectRed_Click(object sender, EventArgs e) {
			SelectUnprinted();
		}

		private void rc_buttonSelectUnprintedReady_Click(object sender, EventArgs e) {
			SelectUnprintedReady();
		}

		private void comboBoxManualPrints_SelectedIndexChanged(object sender, EventArgs e) {
			PrintTypeChanged();
		}

		/// <summary>
		/// Both the button being unchecked and the one being checked raise CheckedChanged, so the
		/// marker moves from one to the other. The handlers enter LOCK, which is re-entrant, so
		/// this also works when PrintTypeChanged changes the check while holding it.
		/// </summary>
		private void rc_radioButtonManualPrintPrinter_CheckedChanged(object sender, EventArgs e) {
			Monitor.Enter(LOCK);
			try {
				ModifyRadioButtonText(rc_radioButtonManualPrintPrinter, rc_radioButtonManualPrintPrinter.Checked);
			} catch (Exception ex) {
				Log("rc_radioButtonManualPrintPrinter_CheckedChanged()", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintPreview_CheckedChanged(object sender, EventArgs e) {
			Monitor.Enter(LOCK);
			try {
				ModifyRadioButtonText(rc_radioButtonManualPrintPreview, rc_radioButtonManualPrintPreview.Checked);
			} catch (Exception ex) {
				Log("rc_radioButtonManualPrintPreview_CheckedChanged()", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintHtml_CheckedChanged(object sender, EventArgs e) {
			Monitor.Enter(LOCK);
			try {
				ModifyRadioButtonText(rc_radioButtonManualPrintHtml, rc_radioButtonManualPrintHtml.Checked);
			} catch (Exception ex) {
				Log("rc_radioButtonManualPrintHtml_CheckedChanged()", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintFile_CheckedChanged(object sender, EventArgs e) {
			Monitor.Enter(LOCK);
			try {
				ModifyRadioButtonText(rc_radioButtonManualPrintFile, rc_radioButtonManualPrintFile.Checked);
			} catch (Exception ex) {
				Log("rc_radioButtonManualPrintFile_CheckedChanged()", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		#endregion Event Handlers

		/// <summary>
		/// Prints categories of another day from the server database at serverIpAddress. Categories
		/// are grouped by CompetitionId for the selection form, then the chosen print object,
		/// method, day and categories go through the print settings dialog and DoPrintObject. Any
		/// exception shows the generic printing error and is logged.
		/// </summary>
		private void rc_buttonOtherDayPrints_Click(object sender, EventArgs e) {
			// LOCK is held across both modal dialogs; other threads that enter LOCK wait until
			// they close.
			Monitor.Enter(LOCK);
			try {
				ObriRio.DataAccessLayer.CompetitionDatabase RemoteDB = new ObriRio.DataAccessLayer.CompetitionDatabase(serverIpAddress);
				Category[] allCategories = RemoteDB.GetAllCategories();
				if (allCategories == null) {
					return;
				}
				// Example: categories with CompetitionId 7, 7 and 8 give two keys, 7 with two
				// entries and 8 with one.
				Dictionary<int, List<Category>> categories = new Dictionary<int, List<Category>>();
				foreach (Category category in allCategories) {
					if (categories.ContainsKey(category.CompetitionId)) {
						categories[category.CompetitionId].Add(category);
					} else {
						List<Category> cats = new List<Category>();
						cats.Add(category);
						categories.Add(category.CompetitionId, cats);
					}
				}
				List<PrintObject> pols = PrintObjectManager.GetOtherDaySupportedPrintObjects(this, this.languageCode, this.printLayouts);
				OtherDayPrintForm form = new OtherDayPrintForm(categories, pols, this, this);
				langHandler.ChangeLanguage(form, this.languageCode);
				if (form.ShowDialog() == DialogResult.OK) {
					List<Category> selectedCategories = form.SelectedCategories;
					PrintObject selectedPrintObject = form.SelectedPrintObject;
					PrintMethod selectedPrintMethod = form.SelectedPrintMethod;
					Day selectedDay = form.SelectedDay;

					// Either auto mode being on is reported to the settings dialog.
					bool autoPrintSettings = false;
					if (this.rc_checkBoxAutoPrintsActive.Checked || this.rc_checkBoxAutoOnlyHtml.Checked) {
						autoPrintSettings = true;
					}
					PrintSettings printSettings = PrintObjectManager.ShowAndGetPrintSettings(selectedPrintObject,
						false, this.localDb, RemoteDB, printSummaryToResults, bigSize, autoPrintSettings,
						competition, applicationStartupPath, _manualPrintEngine, this, this, dayCount, this.relay,
						selectedCategories, selectedDay, selectedPrintMethod.PrintType, printLayouts, this);
					// A null result means the settings dialog was cancelled or failed, so nothing
					// is printed.
					if (printSettings == null) {
						return;
					}
					DoPrintObject(selectedPrintObject, printSettings);
				}
			} catch (Exception ex) {
				Utilities.OkMessageBox(GetString("UNDEFINED_ERROR_IN_PRINTING.Text"), MessageBoxIcon.Stop);
				Log("rc_buttonOtherDayPrints_Click", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		/// <summary>
		/// While either auto mode runs the dialog opens with canChange false. When it reports
		/// success, the direct print engine is rebuilt with its licence owner kept and the disq
		/// proposal settings are reread. The auto print manager rereads its settings only if
		/// changes were allowed, and the print combo is rebuilt only when the dialog reports a
		/// change.
		/// </summary>
		private void ShowSettingsDialog() {
			Entry("ShowSettingsDialog");
			Monitor.Enter(LOCK);
			try {
				bool canChange = true;
				if (this.rc_checkBoxAutoOnlyHtml.Checked || this.rc_checkBoxAutoPrintsActive.Checked) {
					canChange = false;
				}
				PrintSettings retval = null;
				bool changed = false;
				if (PrintObjectManager.ShowPrintSettingsDialog(1, ref retval, _manualPrintEngine, this, bigSize, canChange,
					this.dayCount, this.relay, true, this.printLayouts, out changed)) {
					_autoPrintEngine = PrintingEngine.PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, _autoPrintEngine.LicenceOwner, this);
					if (this.disqProposalHandler != null) {
						this.disqProposalHandler.ReadAutoPrintDisqProposal();
					}
					if (canChange && this.autoPrintManager != null) {
						this.autoPrintManager.ReadSettings();
					}
					if (changed) {
						LoadPrintObjects();
					}
				}
			} catch (Exception e) {
				Log("ShowSettingsDialog()", e);
			} finally {
				Monitor.Exit(LOCK);
			}
			Exit("ShowSettingsDialog");
		}

		/// <summary>
		/// Checks exactly the rows whose NeedsPrinting is true and unchecks all others.
		/// </summary>
		private void SelectUnprinted() {
			Entry("SelectUnprinted");
			Monitor.Enter(LOCK);
			try {
				foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items) {
					cw.Checked = cw.NeedsPrinting;
				}
			} catch (Exception e) {
				Log("SelectUnprinted()", e);
			} finally {
				Monitor.Exit(LOCK);
			}
			Exit("SelectUnprinted");
		}

		/// <summary>
		/// Like SelectUnprinted, but rows that are not ready are always unchecked. Example: a ready
		/// row needing printing is checked; a row needing printing but not ready is not.
		/// </summary>
		private void SelectUnprintedReady() {
			Entry("SelectUnprintedReady");
			Monitor.Enter(LOCK);
			try {
				foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items) {
					if (cw.IsReady) {
						cw.Checked = cw.NeedsPrinting;
					} else {
						cw.Checked = false;
					}
				}
			} catch (Exception e) {
				Log("SelectUnprintedReady()", e);
			} finally {
				Monitor.Exit(LOCK);
			}
			Exit("SelectUnprintedReady");
		}

		/// <summary>
		/// Toggles the whole list: if any row is checked all are unchecked, otherwise all are
		/// checked. Rows that were selected before are then selected and focused again, and the
		/// list takes focus.
		/// </summary>
		private void CheckUncheckAll() {
			Entry("CheckUncheckAll");
			Monitor.Enter(LOCK);
			try {
				if (rc_checkedListBoxManualCategories.Items.Count <= 0) {
					return;
				}
				ListView.SelectedIndexCollection indices = rc_checkedListBoxManualCategories.SelectedIndices;
				bool check = true;
				if (rc_checkedListBoxManualCategories.CheckedItems != null && rc_checkedListBoxManualCategories.CheckedItems.Count > 0) {
					// something checked
					check = false;
				}
				for (int i = 0; i < rc_checkedListBoxManualCategories.Items.Count; i++) {
					rc_checkedListBoxManualCategories.Items[i].Checked = check;
				}
				for (int i = 0; i < rc_checkedListBoxManualCategories.Items.Count; i++) {
					if (indices.Contains(i)) {
						rc_checkedListBoxManualCategories.Items[i].Selected = true;
						rc_checkedListBoxManualCategories.Items[i].Focused = true;
					}
				}
				rc_checkedListBoxManualCategories.Focus();
			} catch (Exception e) {
				Log("CheckUncheckAll()", e);
			} finally {
				Monitor.Exit(LOCK);
			}
			Exit("CheckUncheckAll");
		}

		/// <summary>
		/// Runs when the manual print choice changes. Each target is enabled by the value the print
		/// object supports: 1 printer, 2 preview, 4 HTML, 8 file, and 16 for combined results,
		/// which is also unchecked. If the checked target has just been disabled, CheckRadioButtons
		/// picks another. Finally every row is told the new print so its columns show status for
		/// it.
		/// </summary>
		private void PrintTypeChanged() {
			Entry("PrintTypeChanged");
			Monitor.Enter(LOCK);
			try {
				PrintObject po = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
				this.rc_radioButtonManualPrintPrinter.Enabled = po.SupportsPrintType(1);
				this.rc_radioButtonManualPrintPreview.Enabled = po.SupportsPrintType(2);
				this.rc_radioButtonManualPrintHtml.Enabled = po.SupportsPrintType(4);
				this.rc_radioButtonManualPrintFile.Enabled = po.SupportsPrintType(8);
				this.rc_checkBoxCombinedResults.Enabled = po.SupportsPrintType(16);
				this.rc_checkBoxCombinedResults.Checked = false;
				// determine used radiobutton: if the one selected is not eligable, choose another
				if (this.rc_radioButtonManualPrintPrinter.Checked && !this.rc_radioButtonManualPrintPrinter.Enabled) {
					CheckRadioButtons();
				} else if (this.rc_radioButtonManualPrintHtml.Checked && !this.rc_radioButtonManualPrintHtml.Enabled) {
					CheckRadioButtons();
				} else if (this.rc_radioButtonManualPrintPreview.Checked && !rc_radioButtonManualPrintPreview.Enabled) {
					CheckRadioButtons();
				} else if (this.rc_radioButtonManualPrintFile.Checked && !this.rc_radioButtonManualPrintFile.Enabled) {
					CheckRadioButtons();
				}
				if (this.rc_checkedListBoxManualCategories.Items != null && this.rc_checkedListBoxManualCategories.Items.Count > 0) {
					for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++) {
						((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[i]).SelectedPrint(po.Print);
					}
					this.rc_checkedListBoxManualCategories.Refresh();
				}
			} catch (Exception e) {
				Log("PrintTypeChanged()", e);
			} finally {
				Monitor.Exit(LOCK);
			}
			Exit("PrintTypeChanged");
		}

		/// <summary>
		/// Checks each enabled target in the order File, Html, Preview, Printer. Checking a radio
		/// button unchecks the others in the same container, so the last enabled one wins: Printer
		/// if enabled, else Preview, else Html, else File. If none is enabled the check state is
		/// left alone.
		/// </summary>
		private void CheckRadioButtons() {
			Entry("CheckRadioButtons");
			if (this.rc_radioButtonManualPrintFile.Enabled) {
				this.rc_radioButtonManualPrintFile.Checked = true;
			}
			if (this.rc_radioButtonManualPrintHtml.Enabled) {
				this.rc_radioButtonManualPrintHtml.Checked = true;
			}
			if (this.rc_radioButtonManualPrintPreview.Enabled) {
				this.rc_radioButtonManualPrintPreview.Checked = true;
			}
			if (this.rc_radioButtonManualPrintPrinter.Enabled) {
				this.rc_radioButtonManualPrintPrinter.Checked = true;
			}
			Exit("CheckRadioButtons");
		}

		/// <summary>
		/// Adds or removes the four-character "  &lt;&lt;" marker on one target. Does nothing while
		/// bigSize is false, so toggling targets in small size leaves texts unchanged.
		/// </summary>
		private void ModifyRadioButtonText(RadioButton radioButton, bool selected) {
			Entry("ModifyRadioButtonText");
			if (!bigSize) {
				return;
			}
			string currentText = radioButton.Text;
			if (selected) {
				if (!currentText.EndsWith("  <<")) {
					radioButton.Text = radioButton.Text + "  <<";
				}
			} else {
				if (currentText.EndsWith("  <<")) {
					radioButton.Text = currentText.Substring(0, currentText.Length - 4);
				}
			}
			Exit("ModifyRadioButtonText");
		}

		//##########################
		// Auto grid events start
		//##########################

		private void rc_buttonAutoSelectAuto_Click(object sender, EventArgs e) {
			// Ignored before a session starts; otherwise the grid toggles its automatic selection
			// under LOCK with a wait cursor shown.
			Entry("rc_buttonAutoSelectAuto_Click");
			if (!started) {
				return;
			}
			this.Cursor = Cursors.WaitCursor;
			Monitor.Enter(LOCK);
			try {
				grid.SelectDeselectAuto();
			} catch (Exception ex) {
				Log("rc_buttonAutoSelectAuto_Click()", ex);
			} finally {
				Monitor.Exit(LOCK);
			}
			this.Cursor = Cursors.Default;
			Exit("rc_buttonAutoSelectAuto_Click");
		}

		/// <summary>
		/// Before a session starts the box cannot stay checked: it is unchecked again and the
		/// nested event returns at once. Checking it collects the grid's selected categories,
		/// refuses with a message when there are none, then disables the grid and the other auto
		/// controls and starts a new AutoPrintManager with false as its second argument. Unchecking
		/// re-enables the controls and stops the manager.
		/// </summary>
		private void rc_checkBoxAutoPrintsActive_CheckedChanged(object sender, EventArgs e) {
			if (!started) {
				if (rc_checkBoxAutoPrintsActive.Checked) {
					rc_checkBoxAutoPrintsActive.Checked = false;
				}
				return;
			}
			Entry("rc_checkBoxAutoPrintsActive_CheckedChanged");
			if (rc_checkBoxAutoPrintsActive.Checked) {
				Monitor.Enter(LOCK);
				try {
					// start auto prints if there is something to autoprint...
					List<AutoPrintCategory> cats = grid.GetCategoriesForAutoPrint();
					if (cats.Count < 1) {
						Utilities.OkMessageBox(GetString("SELECT_CATEGORIES_FIRST.Text"), MessageBoxIcon.Information);
						// Unchecking here raises this handler again for the off branch; since LOCK
						// is re-entrant, that nested call runs on the same thread while this one
						// still holds it.
						rc_checkBoxAutoPrintsActive.Checked = false;
						return;
					}
					rc_buttonAutoSelectAuto.Enabled = false;
					rc_checkBoxAutoOnlyHtml.Enabled = false;
					grid.SetEnabled(false);
					autoPrintManager = AutoPrintManager.CreateHandler(this, this, langHandler, languageCode, this.printLayouts);
					autoPrintManager.Start(cats, false);
				} catch (Exception ex) {
					// On any failure the box is unchecked, which runs the off branch of this
					// handler.
					rc_checkBoxAutoPrintsActive.Checked = false;
					Log("rc_checkBoxAutoPrintsActive_CheckedChanged()", ex);
				} finally {
					Monitor.Exit(LOCK);
				}
			} else {
				Monitor.Enter(LOCK);
				try {
					rc_buttonAutoSelectAuto.Enabled = true;
					rc_checkBoxAutoOnlyHtml.Enabled = true;
					grid.SetEnabled(true);
					autoPrintManager.Stop();
				} catch (Exception ex) {
					string logString = "rc_checkBoxAutoPrintsActive_CheckedChanged()2";
					if (grid == null) {
						logString += " grid is null";
					}
					if (autoPrintManager == null) {
						logString += " autoPrintManager is null";
					}
					Log(logString, ex);
				} finally {
					Monitor.Exit(LOCK);
				}
			}
			Exit("rc_checkBoxAutoPrintsActive_CheckedChanged");
		}

		/// <summary>
		/// HTML-only auto mode: the same flow as the auto print box, but it first needs
		/// autoPrintManager to report a valid HTML file, starts the manager with true as its second
		/// argument, and disables the other auto box instead.
		/// </summary>
		private void rc_checkBoxAutoOnlyHtml_CheckedChanged(object sender, EventArgs e) {
			if (!started) {
				if (rc_checkBoxAutoOnlyHtml.Checked) {
					rc_checkBoxAutoOnlyHtml.Checked = false;
				}
				return;
			}
			Entry("rc_checkBoxAutoOnlyHtml_CheckedChanged");
			if (rc_checkBoxAutoOnlyHtml.Checked) {
				Monitor.Enter(LOCK);
				try {
					// The current manager, created by the local TurnClientOn, is asked about the
					// HTML file before a new one replaces it below.
					if (!autoPrintManager.ValidHtmlFile()) {
						Utilities.OkMessageBox(GetString("HTML_FILE_NOT_DEFINED.Text"), MessageBoxIcon.Information);
						rc_checkBoxAutoOnlyHtml.Checked = false;
						return;
					}

					// start html prints if there is something to print...
					List<AutoPrintCategory> cats = grid.GetCategoriesForAutoPrint();
					if (cats.Count < 1) {
						Utilities.OkMessageBox(GetString("SELECT_CATEGORIES_FIRST.Text"), MessageBoxIcon.Information);
						rc_checkBoxAutoOnlyHtml.Checked = false;
						return;
					}
					rc_buttonAutoSelectAuto.Enabled = false;
					rc_checkBoxAutoPrintsActive.Enabled = false;
					grid.SetEnabled(false);
					autoPrintManager = AutoPrintManager.CreateHandler(this, this, langHandler, languageCode, printLayouts);
					autoPrintManager.Start(cats, true);
				} catch (Exception ex) {
					rc_checkBoxAutoOnlyHtml.Checked = false;
					Log("rc_checkBoxAutoOnlyHtml_CheckedChanged()", ex);
				} finally {
					Monitor.Exit(LOCK);
				}
			} else {
				Monitor.Enter(LOCK);
				try {
					rc_buttonAutoSelectAuto.Enabled = true;
					rc_checkBoxAutoPrintsActive.Enabled = true;
					grid.SetEnabled(true);
					autoPrintManager.Stop();
				} catch (Exception ex) {
					Log("rc_checkBoxAutoOnlyHtml_CheckedChanged()2", ex);
				} finally {
					Monitor.Exit(LOCK);
				}
			}
			Exit("rc_checkBoxAutoOnlyHtml_CheckedChanged");
		}

		//##########################
		// Auto grid events end
		//##########################

		//##########################
		// Thread safe variables and methods start
		//##########################

		// Clear categories.
		public delegate void DoClearCategories(bool deleteFiles);

		/// <summary>
		/// Empties the list, narrows the awards column (index 4) to zero width and clears the grid;
		/// with deleteFiles the results folder is emptied through Utilities.ClearFolder. From
		/// another thread the call is re-run on the UI thread through Invoke, which waits for it to
		/// finish.
		/// </summary>
		private void ClearCategories(bool deleteFiles) {
			if (this.InvokeRequired) {
				this.Invoke(new DoClearCategories(ClearCategories), new object[] { deleteFiles });
				return;
			}
			Entry("ClearCategories");
			this.rc_checkedListBoxManualCategories.Columns[4].Width = 0;
			this.rc_checkedListBoxManualCategories.Items.Clear();
			this.rc_checkedListBoxManualCategories.Refresh();
			if (grid != null) {
				grid.ClearGrid();
			}
			if (deleteFiles) {
				Utilities.ClearFolder(resultsFolder);
			}
			Exit("ClearCategories");
		}

		// Add Category
		private delegate void DoAddCategory(CategoryWrapper cw, bool takeLock);

		/// <summary>
		/// Appends a row on the UI thread, tells it the current print, widens the awards column to
		/// 80 when the first row with awards arrives, and adds it to the grid with
		/// autoSettingsFile. A worker holding LOCK must pass false for takeLock: the UI thread
		/// would otherwise wait for LOCK while the worker waits in Invoke.
		/// </summary>
		private void AddCategory(CategoryWrapper cw, bool takeLock) {
			if (this.InvokeRequired) {
				this.Invoke(new DoAddCategory(AddCategory), new object[] { cw, takeLock });
				return;
			}
			Entry("AddCategory");
			if (takeLock) {
				Monitor.Enter(LOCK);
			}
			try {
				PrintObject selectedPrintObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
				if (selectedPrintObject != null) {
					cw.SelectedPrint(selectedPrintObject.Print);
				}
				this.rc_checkedListBoxManualCategories.Items.Add(cw);
				if (this.rc_checkedListBoxManualCategories.Columns[4].Width < 1 && cw.HasAwards) {
					this.rc_checkedListBoxManualCategories.Columns[4].Width = 80;
				}
				this.rc_checkedListBoxManualCategories.Refresh();
				if (grid != null) {
					grid.Add(cw, true, autoSettingsFile);
				}
			} finally {
				if (takeLock) {
					Monitor.Exit(LOCK);
				}
			}
			Exit("AddCategory");
		}

		// Modify category.
		private delegate void DoModifyCategory(int index, CategoryPrints cp, bool takeLock);

		/// <summary>
		/// Applies new result data to the row at index, using the competition start time and the
		/// outsider setting, and widens the awards column as AddCategory does. NewResults obtains
		/// the index from IndexOfCategory just before calling this.
		/// </summary>
		private void ModifyCategory(int index, CategoryPrints cp, bool takeLock) {
			if (this.InvokeRequired) {
				this.Invoke(new DoModifyCategory(ModifyCategory), new object[] { index, cp, takeLock });
				return;
			}
			Entry("ModifyCategory");
			if (takeLock) {
				Monitor.Enter(LOCK);
			}
			try {
				((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index]).UpdateCP(cp, competition.StartTime, includeOutsidersInResults);
				if (this.rc_checkedListBoxManualCategories.Columns[4].Width < 1 && ((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index]).HasAwards) {
					this.rc_checkedListBoxManualCategories.Columns[4].Width = 80;
				}
				this.rc_checkedListBoxManualCategories.Refresh();
			} finally {
				if (takeLock) {
					Monitor.Exit(LOCK);
				}
			}
			Exit("ModifyCategory");
		}

		private delegate int DoIndexOfCategory(CategoryWrapper cw, bool takeLock);

		// Index of Category.
		private int IndexOfCategory(CategoryWrapper cw, bool takeLock) {
			// From a worker thread the search runs on the UI thread through Invoke, and its boxed
			// int result is unwrapped here.
			if (this.InvokeRequired) {
				return (int)this.Invoke(new DoIndexOfCategory(IndexOfCategory), new object[] { cw, takeLock });
			}
			Entry("IndexOfCategory");
			if (takeLock) {
				Monitor.Enter(LOCK);
			}
			try {
				// Linear search with CategoryWrapper.Equals; the first match wins, and the -1
				// below means no row matched.
				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++) {
					if (cw.Equals((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[i])) {
						Exit("IndexOfCategory");
						return i;
					}
				}
			} finally {
				if (takeLock) {
					Monitor.Exit(LOCK);
				}
			}
			Exit("IndexOfCategory");
			return -1;
		}

		private delegate int DoCategoryCount(bool takeLock);

		// Count of Categories
		private int CategoryCount(bool takeLock) {
			// Returns the number of rows, read on the UI thread; takeLock works as in AddCategory.
			Entry("CategoryCount1");
			int retVal;
			if (this.InvokeRequired) {
				Entry("CategoryCount2");
				try {
					retVal = (int)this.Invoke(new DoCategoryCount(CategoryCount), new object[] { takeLock });
				} finally {
					this.Exit("CategoryCount2");
				}
			} else {
				Entry("CategoryCount3");
				if (takeLock) {
					Monitor.Enter(LOCK);
				}
				try {
					retVal = this.rc_checkedListBoxManualCategories.Items.Count;
				} finally {
					if (takeLock) {
						Monitor.Exit(LOCK);
					}
					Exit("CategoryCount3");
				}
			}
			return retVal;
		}

		private delegate CategoryWrapper DoCategory(int index, bool updateAwards, long nowTicks, bool takeLock);

		// Get Category.
		private CategoryWrapper Category(int index, bool updateAwards, long nowTicks, bool takeLock) {
			// Returns the row at index, or null when the index is out of range or the marshalled
			// call throws. With updateAwards the row first recalculates its awards for nowTicks,
			// which callers pass as the current time of day in ticks.
			Entry("Category1");
			if (this.InvokeRequired) {
				Entry("Category2");
				try {
					object o = this.Invoke(new DoCategory(Category), new object[] { index, updateAwards, nowTicks, takeLock });
					if (o != null) {
						return (CategoryWrapper)o;
					}
					return null;
				} catch (Exception e) {
					Exit("Category2 exception " + e.Message);
					return null;
				} finally {
					Exit("Category2");
				}
			}
			Entry("Category3");
			if (takeLock) {
				Monitor.Enter(LOCK);
			}
			try {
				if (index >= 0 && index < this.rc_checkedListBoxManualCategories.Items.Count) {
					CategoryWrapper cw = (CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index];
					if (updateAwards) {
						cw.UpdateAwards(nowTicks);
					}
					return cw;
				}
				return null;
			} finally {
				if (takeLock) {
					Monitor.Exit(LOCK);
				}
				Exit("Category3");
			}
		}

		private delegate CategoryPrints[] DoAllCategories();

		/// <summary>
		/// Collects each row's CP in list order, or returns null for an empty list. It takes no
		/// lock; its caller PrintCategory already holds LOCK.
		/// </summary>
		private CategoryPrints[] AllCategories() {
			if (this.InvokeRequired) {
				Object o = this.Invoke(new DoAllCategories(AllCategories));
				if (o != null) {
					return (CategoryPrints[])o;
				}
				return null;
			}

			Entry("AllCategories");
			if (this.rc_checkedListBoxManualCategories.Items.Count < 1) {
				Exit("AllCategories");
				return null;
			}
			CategoryPrints[] retVal = new CategoryPrints[this.rc_checkedListBoxManualCategories.Items.Count];
			int index = 0;
			foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items) {
				retVal[index] = cw.CP;
				index++;
			}
			Exit("AllCategories");
			return retVal;
		}

		private delegate void DoCategoriesPrinted(PrintObject.Prints printType, TimeSpan now);

		/// <summary>
		/// Records the print type and time on every row, checked or not, then repaints the list.
		/// </summary>
		private void CategoriesPrinted(PrintObject.Prints printType, TimeSpan now) {
			if (this.InvokeRequired) {
				this.Invoke(new DoCategoriesPrinted(CategoriesPrinted), new object[] { printType, now });
				return;
			}
			Entry("CategoriesPrinted");
			foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items) {
				cw.AddPrinted(printType, now);
			}
			this.rc_checkedListBoxManualCategories.Refresh();
			Exit("CategoriesPrinted");
		}

		/// <summary>
		/// Stores a row's auto print time, amount and flag, writing through cw.Save only when
		/// something differs; Auto is kept as 1 or 0. Example: a row with AutoTime 5, AutoAmount 3,
		/// Auto 1 and a call with 5, 3, true saves nothing; the same call with false sets Auto to 0
		/// and saves. Out-of-range indices are ignored.
		/// </summary>
		public void SaveCategory(int index, int autoTime, int autoAmount, bool auto) {
			if (this.InvokeRequired) {
				this.Invoke(new DoSaveCategory(SaveCategory), new object[] { index, autoTime, autoAmount, auto });
				return;
			}
			Entry("SaveCategory");
			if (index >= 0 && index < this.rc_checkedListBoxManualCategories.Items.Count) {
				CategoryWrapper cw = (CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index];
				if (cw.AutoTime != autoTime || cw.AutoAmount != autoAmount ||
					(auto && cw.Auto == 0) || (!auto && cw.Auto == 1)) {
					cw.AutoTime = autoTime;
					cw.AutoAmount = autoAmount;
					if (auto) {
						cw.Auto = 1;
					} else {
						cw.Auto = 0;
					}
					cw.Save();
				}
			}
			Exit("SaveCategory");
		}

		private delegate void DoSaveCategory(int index, int autoTime, int autoAmount, bool auto);

		//##########################
		// Thread safe variables and methods end
		//##########################

		public void UpdateLocalDatabase(LocalCompetitionData localDb) {
			// Ignored before a session starts. When the new data belongs to a different
			// competition the session is restarted: path, layouts and server address are copied
			// under LOCK, the client is turned off with saved files cleared, and TurnClientOn runs
			// with the new data. Otherwise the data is stored and the match handler updated;
			// failures there are swallowed.
			if (!started) {
				return;
			}
			// The competition comparison runs only when local data is already held.
			if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb)) {
				string applicationStartupPath = "";
				string currentServerAddress = "";
				Dictionary<string, Dictionary<int, int[]>> ppLayouts = null;
				Monitor.Enter(LOCK);
				try {
					applicationStartupPath = this.applicationStartupPath;
					ppLayouts = this.printLayouts;
					currentServerAddress = this.serverIpAddress;
				}
				catch {
				}
				finally {
					Monitor.Exit(LOCK);
				}
				TurnClientOff(true, true);
				TurnClientOn(localDb, applicationStartupPath, ppLayouts, currentServerAddress);
				return;
			}

			Monitor.Enter(LOCK);
			try {
				this.localDb = localDb;
				CreateOrUpdateMatchHandler();
			}
			catch {

			}
			finally {
				Monitor.Exit(LOCK);
			}
		}

		/// <summary>
		/// Starts a session on local competition data under LOCK, returning an empty string or a
		/// message. Competition type 3 is treated as relay, which hides the auto print tab and
		/// combined results. Print layouts are reloaded when none are held or relay state or day
		/// count changed. Any failure clears the session fields through ClearMembers before
		/// returning.
		/// </summary>
		public string TurnClientOn(LocalCompetitionData localDb, string applicationStartupPath,
			Dictionary<string, Dictionary<int, int[]>> printLayouts, string serverIpAddress) {
			Entry("TurnClientOn");
			Monitor.Enter(LOCK);
			try {
				int oldDayCount = dayCount;
				bool loadPrintLayouts = false;
				// relay and dayCount still hold the previous session's values here; they are
				// overwritten just below.
				if ((relay && localDb.competitionType != 3) ||
					(!relay && localDb.competitionType == 3) ||
					(dayCount != localDb.dayCount)) {
					loadPrintLayouts = true;
				}
				dayCount = localDb.dayCount;
				relay = (localDb.competitionType == 3);

				if (relay) {
					if (rc_tabControlPrints.TabPages.Contains(rc_tabPageAutoPrints)) {
						rc_tabControlPrints.TabPages.Remove(rc_tabPageAutoPrints);
					}
					rc_checkBoxCombinedResults.Checked = false;
					rc_checkBoxCombinedResults.Visible = false;
				} else {
					if (!rc_tabControlPrints.TabPages.Contains(rc_tabPageAutoPrints)) {
						rc_tabControlPrints.TabPages.Add(rc_tabPageAutoPrints);
					}
					rc_checkBoxCombinedResults.Visible = true;
				}


				// The other-day button is shown only from the second competition day on, read from
				// the static CompetitionDatabase.CurrentCompetitionDay.
				if (CompetitionDatabase.CurrentCompetitionDay.CompetitionDay < 2) {
					this.rc_buttonOtherDayPrints.Visible = false;
				} else {
					this.rc_buttonOtherDayPrints.Visible = true;
				}

				if (this.printLayouts == null || oldDayCount != localDb.dayCount || loadPrintLayouts) {
					this.printLayouts = printLayouts;
					LoadPrintObjects();
				}

				this.serverIpAddress = serverIpAddress;
				this.localDb = localDb;
				this.competition = ObriRio.DataAccessLayer.Competition.GetCompetition(this.localDb);
				this.applicationStartupPath = applicationStartupPath;

				// The folder helper receives the competition date and a number made from the name
				// length plus the start time in seconds. Example: a 10-character name starting at
				// 10:00:00 gives 10 + 36000 = 36010. On failure the session fields are cleared and
				// a localized message is returned.
				if (!Utilities.CreateCompetitionFolder(applicationStartupPath, "Results",
					localDb.competitionDate,
					localDb.competitionName.Length + (int)localDb.competitionStarttime.TotalSeconds, out resultsFolder)) {
					ClearMembers();
					return GetString("COULD_NOT_CREATE_RESULTS_FOLDER.Text");
				}

				// Created only when absent; ClearMembers drops it, so a session after a turn-off
				// gets a new one for its competition.
				if (disqProposalHandler == null) {
					disqProposalHandler = DisqProposalPrintHandler.CreateHandler(this, languageCode, this.competition, this.includeOutsidersInResults);
				}
				// String concatenation adds no separator, so the file name is appended directly to
				// resultsFolder as returned above.
				this.autoSettingsFile = resultsFolder + "autoprintsettings.xml";

				// A new manager replaces any earlier one each time a session starts.
				this.autoPrintManager = AutoPrintManager.CreateHandler(this, this, langHandler, languageCode, this.printLayouts);

				// The grid is built once and reused; ClearMembers does not reset it.
				if (grid == null) {
					grid = new AutoPrintsGrid(rc_panelAutoPrintGrid, this.rc_groupBoxAutoprintCategories, this.langHandler, "Stringtable", this.languageCode, this);
				}

				printSummaryToResults = true;
				// started is set only once both engines have taken the rights owner without
				// throwing.
				try {
					this._manualPrintEngine.UpdateUserRightsOwner(this.localDb.userRightsOwner);
					this._autoPrintEngine.UpdateUserRightsOwner(this.localDb.userRightsOwner);
					started = true;
				} catch (Exception e) {
					ClearMembers();
					return e.Message;
				}
				// Errors while restoring saved rows are ignored, so the session runs with whatever
				// rows were added before the error.
				try {
					LoadSavedCategories();
				} catch {
				}

				CreateOrUpdateMatchHandler();

				return "";
			} catch (Exception e) {
				ClearMembers();
				return e.Message;
			} finally {
				Monitor.Exit(LOCK);
				Exit("TurnClientOn");
			}
		}

		/// <summary>
		/// Under LOCK, stops and drops the auto print manager when the program is closing or saved
		/// files are cleared, then resets the UI and the session fields; exceptions are logged.
		/// clearSavedCategoryFiles true resets the whole panel, false only empties the list.
		/// </summary>
		public void TurnClientOff(bool clearSavedCategoryFiles, bool programClosing) {
			Entry("TurnClientOff");
			Monitor.Enter(LOCK);
			try {
				if (programClosing || clearSavedCategoryFiles) {
					if (autoPrintManager != null) {
						autoPrintManager.Stop();
					}
					autoPrintManager = null;
				}
				ClearUI(!clearSavedCategoryFiles);
				ClearMembers();
				if (clearSavedCategoryFiles && resultsFolder != "") {
					try {
						Directory.Delete(resultsFolder, true);
					} catch {
						// delete only as much as we can...
					}
				}
			} catch (Exception e) {
				Log("TurnClientOff()", e);
			} finally {
				Monitor.Exit(LOCK);
				Exit("TurnClientOff");
			}
		}

		private delegate void DoClearUI(bool listBoxOnly);

		/// <summary>
		/// Empties the list and grid without deleting files. Unless listBoxOnly, it also unchecks
		/// both auto boxes, which raises their CheckedChanged handlers, and re-enables every manual
		/// and auto control. The other-day button is hidden in both cases.
		/// </summary>
		private void ClearUI(bool listBoxOnly) {
			if (this.InvokeRequired) {
				this.Invoke(new DoClearUI(ClearUI), new object[] { listBoxOnly });
				return;
			}
			try {
				Entry("ClearUI");
				ClearCategories(false);
				if (!listBoxOnly) {
					this.rc_checkBoxAutoOnlyHtml.Checked = false;
					this.rc_checkBoxAutoOnlyHtml.Enabled = true;
					this.rc_checkBoxAutoPrintsActive.Checked = false;
					this.rc_checkBoxAutoPrintsActive.Enabled = true;
					this.rc_buttonAutoSelectAuto.Enabled = true;

					this.rc_buttonPrintSettings.Enabled = true;
					this.rc_buttonManualPrint.Enabled = true;
					this.rc_comboBoxManualPrints.Enabled = true;
					this.rc_radioButtonManualPrintFile.Enabled = true;
					this.rc_radioButtonManualPrintHtml.Enabled = true;
					this.rc_radioButtonManualPrintPreview.Enabled = true;
					this.rc_radioButtonManualPrintPrinter.Enabled = true;
					this.rc_checkBoxNewPage.Enabled = true;
					this.rc_checkBoxCombinedResults.Enabled = true;
					this.rc_buttonSelectRed.Enabled = true;
					this.rc_buttonSelectUnprintedReady.Enabled = true;
					this.rc_buttonManualSelectCategories.Enabled = true;
					this.rc_buttonOtherDayPrints.Visible = false;
				}
				this.rc_buttonOtherDayPrints.Visible = false;
				Exit("ClearUI");
			} catch (Exception e) {
				Log("ClearUI()", e);
			}
		}

		/// <summary>
		/// Restores rows from the *.cat files in resultsFolder. Each loaded row shows the finished
		/// print, takes the current colours and outsider setting, and is added without taking LOCK,
		/// since TurnClientOn calls this while holding it. Rows are passed to
		/// AddToPrintedDisqProposals. Files that load as null are skipped; a failing folder listing
		/// is logged and nothing is restored.
		/// </summary>
		private void LoadSavedCategories() {
			Entry("LoadSavedCategories");
			string[] files = null;
			try {
				files = Directory.GetFiles(resultsFolder, "*.cat");
			} catch (Exception e) {
				Log("LoadSavedCategories()", e);
			}
			if (files != null && files.Length > 0) {
				foreach (string file in files) {
					CategoryWrapper cw = CategoryWrapper.Load(file);
					if (cw != null) {
						cw.SelectedPrint(PrintObject.Prints.EFinished);
						cw.UpdateColors(this.backColor, this.textColor);
						cw.UpdateIncludeOutsidersInResults(this.includeOutsidersInResults);
						AddCategory(cw, false);

						// DIsq
						if (this.disqProposalHandler != null) {
							disqProposalHandler.AddToPrintedDisqProposals(cw.CP);
						}
					}
				}
			}
			Exit("LoadSavedCategories");
		}

		/// <summary>
		/// Resets the session fields and started. The grid, database, print layouts, language and
		/// auto print manager keep their values.
		/// </summary>
		private void ClearMembers() {
			Entry("ClearMembers");
			this.localDb = null;
			this.competition = null;
			this.applicationStartupPath = "";
			this.resultsFolder = "";
			this.disqProposalHandler = null;
			this.printSummaryToResults = false;
			this.started = false;
			this.matchHandler = null;
			Exit("ClearMembers");
		}

		/// <summary>
		/// Compares the server's category names and timestamps with the rows and returns the
		/// categories to fetch, or null when none. A server name is requested when its timestamp is
		/// newer than the row's or when no row has it. A row missing on the server clears the list
		/// and results files and requests every server category. Example: server A 5, B 9, C 1 and
		/// rows A 5, B 7 give B and C; an extra row D gives A, B and C.
		/// </summary>
		public FetchData[] GetInterestingResults(Dictionary<string, long> serverData) {
			Entry("GetInterestingResults");
			if (serverData == null || serverData.Count < 1) {
				Exit("GetInterestingResults");
				return null;
			}
			// Working copy: matched names are removed from it, so only names without a row remain
			// for the final loop.
			Dictionary<string, long> serverCategories = new Dictionary<string, long>(serverData);
			List<FetchData> retVal = new List<FetchData>();
			try {
				long nowTicks = System.DateTime.Now.TimeOfDay.Ticks;
				// Count and rows are read through the marshalling helpers, so this can run on a
				// worker thread.
				int myCount = CategoryCount(true);
				for (int i = 0; i < myCount; i++) {
					CategoryWrapper my = Category(i, true, nowTicks, true); // must update awards even if no changes in results
					long serverTimeStamp;
					if (serverCategories.TryGetValue(my.CatName, out serverTimeStamp)) {
						serverCategories.Remove(my.CatName);
						// Equal timestamps mean the row is current; only a strictly newer server
						// timestamp triggers a fetch.
						if (serverTimeStamp > my.TimeStamp) {
							retVal.Add(new FetchData(DataStatus.Types.NoTimeStampModified, my.CatName));
						}
					} else {
						// our category is not in server categories!
						// clear all and send complete list
						bool lockTaken = false;
						// LOCK is taken on this thread around the clear; ClearCategories itself
						// runs on the UI thread and does not enter LOCK.
						try {
							System.Threading.Monitor.Enter(LOCK, ref lockTaken);
							ClearCategories(true);
						}
						finally {
							if (lockTaken) {
								System.Threading.Monitor.Exit(LOCK);
							}
						}
						// serverData, not the working copy, is used, so names already matched are
						// requested too.
						foreach (string key in serverData.Keys) {
							retVal.Add(new FetchData(DataStatus.Types.NoTimeStampModified, key));
						}
						return retVal.ToArray();
					}
				}
			} catch (Exception e) {
				// If anything throws, the error is logged and the loop below still requests every
				// server name not yet matched.
				Log("GetInterestingResults()", e);
			}
			// add whatever is not in our list
			foreach (string key in serverCategories.Keys) {
				retVal.Add(new FetchData(DataStatus.Types.NoTimeStampModified, key));
			}
			Exit("GetInterestingResults");
			if (retVal.Count > 0) {
				return retVal.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Merges new result data into the list. A known category, found by its category and
		/// subcategory ids, is updated and offered for disq proposal printing; an unknown one
		/// becomes a new row whose position is the current row count and is added to the disq
		/// proposal list. Null input or a stopped client is ignored; an error is logged and ends
		/// the rest of the batch.
		/// </summary>
		public void NewResults(List<CategoryPrints> results) {
			Entry("NewResults");
			if (results == null) {
				Exit("NewResults");
				return;
			}
			try {
				if (!IsRunning) {
					return;
				}
				foreach (CategoryPrints cp in results) {
					// The wrapper is built from the ids alone and serves only for the lookup.
					CategoryWrapper cw = CategoryWrapper.CreateComparisonWrapper(cp.CategoryId, cp.SubCategoryId);
					int index = IndexOfCategory(cw, true);
					if (index >= 0) {
						ModifyCategory(index, cp, true);
						PrintDisqProposal(cp);
					} else {
						int resultsCount = CategoryCount(true);
						cw = new CategoryWrapper(cp.CategoryId, cp.SubCategoryId, cp.Name, cp.IsSubcategory, cp, resultsFolder, resultsCount, cp.TotalCount, this.backColor, textColor, this.competition.StartTime, this.includeOutsidersInResults);
						AddCategory(cw, true);
						AddToDisqProposal(cp);
					}
				}
			} catch (Exception e) {
				Log("NewResults()", e);
			}
		}

		#region Manual prints

		/// <summary>
		/// Prints the combo's print object for the checked rows through the settings dialog. A
		/// category-based print with nothing checked does nothing, and so does a cancelled dialog.
		/// The new-page and combined options and any match handler go into the settings, then every
		/// checked row records the print type with one shared time of day.
		/// </summary>
		private void DoManualPrint() {
			Entry("DoManualPrint");
			Monitor.Enter(LOCK);
			try {
				PrintObject po = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
				if (this.rc_checkedListBoxManualCategories.CheckedItems == null ||
					this.rc_checkedListBoxManualCategories.CheckedItems.Count < 1) {
					// no active categories selected
					if (po.CategoryBasedPrint) {
						return;
					}
				}
				this.Cursor = Cursors.WaitCursor;
				PrintSettings printSettings = ShowAndGetPrintSettings(po, false);
				if (printSettings == null) {
					this.Cursor = Cursors.Default;
					return;
				}
				printSettings.requireNewPage = this.rc_checkBoxNewPage.Checked;

				printSettings.combined = this.rc_checkBoxCombinedResults.Checked;

				DateTime now = DateTime.Now;

				// Null for every print except the club match ones.
				printSettings.matchHandler = GetMatchHandler(po);

				DoPrintObject(po, printSettings);

				for (int i = 0; i < rc_checkedListBoxManualCategories.CheckedItems.Count; i++) {
					((CategoryWrapper)this.rc_checkedListBoxManualCategories.CheckedItems[i]).AddPrinted(po.Print, now.TimeOfDay);
				}

				// Print type 1 is the printer. After a printer print all rows are unchecked,
				// unless the session was started from a CompetitionDatabase.
				if (printSettings.PrintType == 1 && !usingPrerace) {
					foreach (CategoryWrapper cw in rc_checkedListBoxManualCategories.Items) {
						cw.Checked = false;
					}
				}
				rc_checkedListBoxManualCategories.Refresh();
			} catch (Exception e) {
				Log("DoManualPrint()", e);
			} finally {
				Monitor.Exit(LOCK);
				Exit("DoManualPrint");
			}
		}

		/// <summary>
		/// Turns PrintYourself's code into feedback: -2 shows LastError, -3 says the printer is not
		/// installed, -1 shows nothing, and any other value counts as success. On success a READY
		/// message appears only when GetPrintType reports 8 (file) or 4 (HTML).
		/// </summary>
		private void DoPrintObject(PrintObject printObject, PrintSettings printSettings) {
			int retVal = printObject.PrintYourself(printSettings);
			if (retVal == -2) {
				this.Cursor = Cursors.Default;
				// Errors carrying the ObriRioPro prefix are shown as information without the
				// prefix. All other errors are shown with the generic printing error text.
				if (printObject.LastError.StartsWith("ObriRioPro")) {
					// Substring(11) drops the first eleven characters: the ten-character prefix
					// and the one after it.
					Utilities.OkMessageBox(printObject.LastError.Substring(11), MessageBoxIcon.Information);
				} else {
					Utilities.OkMessageBox(this.GetString("UNDEFINED_ERROR_IN_PRINTING.Text") + printObject.LastError, MessageBoxIcon.Stop);
				}
				return;
			} else if (retVal == -3) {
				this.Cursor = Cursors.Default;
				Utilities.OkMessageBox(GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Stop);
				return;
			} else if (retVal == -1) {
				this.Cursor = Cursors.Default;
				return;
			} else {
				this.Cursor = Cursors.Default;
				string fp;
				int pt = PrintObjectManager.GetPrintType(out fp, false, this, this);
				if (pt == 8 || pt == 4) {
					Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Information);
				}
			}
		}

		#endregion Manual prints

		/// <summary>
		/// Opens the print settings dialog with the auto or manual engine and the session data,
		/// passing db as the remote database and null categories and day. Returns null on an
		/// exception, which is logged; callers treat any null result as nothing to print.
		/// </summary>
		public PrintSettings ShowAndGetPrintSettings(PrintObject po, bool autoPrint) {
			Entry("ShowAndGetPrintSettings");
			try {
				PrintingEngine.PrintEngine printEngine = autoPrint ? _autoPrintEngine : _manualPrintEngine;
				bool autoPrintSettings = false;
				if (this.rc_checkBoxAutoPrintsActive.Checked || this.rc_checkBoxAutoOnlyHtml.Checked) {
					autoPrintSettings = true;
				}
				CompetitionDatabase remoteDb = db;
				return PrintObjectManager.ShowAndGetPrintSettings(po, autoPrint, localDb, remoteDb, printSummaryToResults, bigSize,
					autoPrintSettings, competition, applicationStartupPath, printEngine,
					this, this, dayCount, this.relay, null, null, 0, this.printLayouts, this);
			}
			catch (Exception e) {
				Log("ShowAndGetPrintSettings", e);
				return null;
			}
			finally {
				Exit("ShowAndGetPrintSettings");
			}
		}

		/// <summary>
		/// Non-interactive print for the auto print service: returns true only when PrintYourself
		/// returns a code other than -1, -2 and -3; errors are logged instead of shown.
		/// </summary>
		public bool Print(PrintSettings printSettings, PrintObject autoPrintObject) {
			Entry("Print");
			try {
				int retVal = autoPrintObject.PrintYourself(printSettings);
				if (retVal == -2) {
					// "ObriRioPro" is 11 characters long, so Substring(11) keeps only the text
					// after that prefix.
					if (autoPrintObject.LastError.StartsWith("ObriRioPro")) {
						Log("Print()", new Exception("error: " + autoPrintObject.LastError.Substring(11)));
					} else {
						Log("Print()", new Exception("error: " + GetString("UNDEFINED_ERROR_IN_PRINTING.Text") + autoPrintObject.LastError));
					}
				} else if (retVal == -3) {
					Log("Print()", new Exception("error: " + GetString("PRINTER_NOT_INSTALLED.Text")));
				} else if (retVal != -1) {
					return true;
				}
			} catch (Exception e) {
				Log("Print()", e);
			}
			finally {
				Exit("Print");
			}
			return false;
		}

		/// <summary>
		/// Only for language code "da": builds the match handler from the local data or updates the
		/// existing one; any failure is swallowed and leaves the handler as it was.
		/// </summary>
		private void CreateOrUpdateMatchHandler() {
			if (this.languageCode == "da") {
				try {
					if (this.matchHandler == null) {
						this.matchHandler = new MatchHandler(localDb);
					} else {
						this.matchHandler.UpdateLocalDatabase(localDb);
					}
				} catch {
				}
			}
		}

		/// <summary>
		/// Delegates that let GetLastFinishedPrintCountAndTime and PrintCategory re-run themselves
		/// on the UI thread.
		/// </summary>
		private delegate AutoPrintServiceSettings DoGetLastFinishedPrintCountAndTime(int index, bool includeDns, PrintObject.Prints printType);
		private delegate bool DoPrintCategory(int index, bool html, string htmlFile, PrintSettings printSettings, PrintObject autoPrintObject, TimeSpan now, bool updateList);

		/// <summary>
		/// Both disq proposal helpers run under LOCK and log failures; without a handler they do
		/// nothing.
		/// </summary>
		private void AddToDisqProposal(CategoryPrints cp) {
			Monitor.Enter(LOCK);
			try {
				if (this.disqProposalHandler != null) {
					this.disqProposalHandler.AddToPrintedDisqProposals(cp);
				}
			} catch (Exception e) {
				Log("AddToDisqProposal", e);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		private void PrintDisqProposal(CategoryPrints cp) {
			Monitor.Enter(LOCK);
			try {
				if (this.disqProposalHandler != null) {
					this.disqProposalHandler.AutoPrintDisqProposal(cp);
				}
			} catch (Exception e) {
				Log("PrintDisqProposal", e);
			} finally {
				Monitor.Exit(LOCK);
			}
		}

		/// <summary>
		/// Returns a match handler only for the four club match prints and null for every other
		/// print. The two low-division prints read matches with club_division false. Without a
		/// cached handler a new one reads from db; with one, it rereads from a new
		/// CompetitionDatabase at serverIpAddress. A non-empty ReadMatches result is an error: the
		/// user is told, it is logged, and null is returned.
		/// </summary>
		private MatchHandler GetMatchHandler(PrintObject po) {
			Entry("GetMatchHandler");
			try {
				if (po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRio ||
					po.Print == PrintObject.Prints.EDanishClubMatchPoints ||
					po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRioLowDivision ||
					po.Print == PrintObject.Prints.EDanishClubMatchPointsLowDivision) {
					bool club_division = true;
					if (po.Print == PrintObject.Prints.EDanishClubMatchPointsLowDivision ||
					po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRioLowDivision) {
						club_division = false;
					}
					if (this.matchHandler == null) {
						MatchHandler handler = new MatchHandler(db);
						string retVal = handler.ReadMatches(db, club_division);
						if (retVal != "") { // error
							Utilities.OkMessageBox("Kan ikke udskrive match resultatet. Fejl: " + retVal, MessageBoxIcon.Information);
							this.FireLog("GetMatchHandler() ReadMatches() returned " + retVal);
						} else {
							return handler;
						}
					} else {
						string retVal = this.matchHandler.ReadMatches(new CompetitionDatabase(this.serverIpAddress), club_division);
						if (retVal != "") { // error
							Utilities.OkMessageBox("Kan ikke udskrive match resultater. Der er muligvis ikke adgang til databasen. Prøv igen om lidt.", MessageBoxIcon.Information);
							this.FireLog("GetMatchHandler() ReadMatches() returned " + retVal);
						} else {
							return this.matchHandler;
						}
					}
				}
			} finally {
				Exit("GetMatchHandler");
			}
			return null;
		}

		/// <summary>
		/// Fills the manual print combo from the active prints section, asking for multi-day prints
		/// when dayCount is above 1 and for relay prints by the relay flag. Setting index 0 raises
		/// SelectedIndexChanged when the index changes, which runs PrintTypeChanged.
		/// </summary>
		private void LoadPrintObjects() {
			Entry("LoadPrintObjects");
			PrintObject.LoadPrintsToCombo(rc_comboBoxManualPrints,
				PrintSettingsForm.GetActivePrintsSection(),
				(dayCount > 1),
				this.relay,
				this,
				this.printLayouts,
				null
				);
			rc_comboBoxManualPrints.SelectedIndex = 0;
			Exit("LoadPrintObjects");
		}

		/// <summary>
		/// Returns the row's last printed count and time and its current finished count for one
		/// print type. retval stays false when no local data is held or the index has no row.
		/// Category is called without the lock because LOCK is already held here.
		/// </summary>
		public AutoPrintServiceSettings GetLastFinishedPrintCountAndTime(int index, bool includeDns, PrintObject.Prints printType) {
			Entry("GetLastFinishedPrintCountAndTime");
			AutoPrintServiceSettings retVal = new AutoPrintServiceSettings();
			if (this.InvokeRequired) {
				Object o = this.Invoke(new DoGetLastFinishedPrintCountAndTime(GetLastFinishedPrintCountAndTime), new object[] { index, includeDns, printType });
				if (o == null) {
					return null;
				}
				return (AutoPrintServiceSettings)o;
			}
			Monitor.Enter(LOCK);
			try {
				if (this.localDb == null) {
					return retVal;
				}
				CategoryWrapper cw = Category(index, false, 0, false);
				if (cw != null) {
					cw.GetLastFinishedPrintCountAndTime(out retVal.lastPrintedCount, out retVal.lastPrintedTime, out retVal.currentFinishedCount, includeDns, printType);
					retVal.retval = true;
				}
			} catch (Exception e) {
				Log("GetLastFinishedPrintCountAndTime()", e);
			} finally {
				Monitor.Exit(LOCK);
				Exit("GetLastFinishedPrintCountAndTime");
			}
			return retVal;
		}

		/// <summary>
		/// Auto print entry point, run on the UI thread under LOCK. In HTML mode the data of all
		/// rows is written to htmlFile as print type 4; otherwise the single row at index goes
		/// straight to the printer as type 1 on a new page. Returns false with no local data, no
		/// rows or a failed print. With updateList a successful printer print is recorded on the
		/// row with the given time.
		/// </summary>
		public bool PrintCategory(int index, bool html, string htmlFile, PrintSettings printSettings, PrintObject autoPrintObject, TimeSpan now, bool updateList) {
			Entry("PrintCategory");
			if (this.InvokeRequired) {
				// The cast turns the method group into the delegate so Invoke can run it; the
				// boxed bool result is unwrapped.
				return (bool)this.Invoke((DoPrintCategory)PrintCategory, new object[] { index, html, htmlFile, printSettings, autoPrintObject, now, updateList });
			}
			Monitor.Enter(LOCK);
			try {
				if (this.localDb == null) {
					return false;
				}

				if (html) {
					CategoryPrints[] cps = AllCategories();
					if (cps == null || cps.Length < 1) {
						return false;
					}
					// The settings object passed in is changed in place with the categories, file
					// path and print type.
					printSettings.CatsToPrint = cps;
					printSettings.FilePath = htmlFile;
					printSettings.directPrint = true;
					printSettings.PrintType = 4;
					printSettings.TimeToHtmlPrint = true;
					if (Print(printSettings, autoPrintObject)) {
						return true;
					}
				} else {
					CategoryWrapper cw = Category(index, false, 0, false);
					if (cw == null || cw.CP == null) {
						return false;
					}
					CategoryPrints[] cps = new CategoryPrints[1];
					cps[0] = cw.CP;
					printSettings.CatsToPrint = cps;
					printSettings.directPrint = true;
					printSettings.PrintType = 1;
					printSettings.requireNewPage = true;
					if (Print(printSettings, autoPrintObject)) {
						if (updateList) {
							cw.AddPrinted(autoPrintObject.Print, now);
							rc_checkedListBoxManualCategories.Refresh();
						}
						return true;
					}
				}
			} catch (Exception e) {
				Log("PrintCategory()", e);
			} finally {
				Monitor.Exit(LOCK);
				Exit("PrintCategory");
			}
			return false;
		}

	}
}
