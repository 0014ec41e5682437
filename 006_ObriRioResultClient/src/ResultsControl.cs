/*
 * Hosts a Windows Forms panel with two tabs. On the manual tab, a checked list of categories is
 * printed with the print object chosen in a combo and the output type chosen by radio buttons. On
 * the auto tab, an AutoPrintsGrid and an AutoPrintManager print categories as their results
 * arrive. A client is started through one of the two TurnClientOn overloads, which set the day
 * count, relay flag, print layouts and engine owners and then fill the list from the database or
 * from saved .cat files; TurnClientOff stops auto printing and resets state. New data reaches the
 * list through GetInterestingResults, which decides which categories to fetch, and NewResults,
 * which adds or updates CategoryWrapper rows and feeds the disqualification-proposal handler.
 * Helpers that may run off the UI thread check InvokeRequired and re-run themselves through
 * Invoke, and most changes to shared state are serialised on the LOCK monitor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.CommunicationClasses;
using ObriRio.DanishClubMatch;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.ResultClient
{
	/// <summary>
	/// The control is itself the log, auto-print service and language provider, so it is passed as
	/// "this" to the print engines, the auto-print manager, the grid and the dialogs it creates.
	/// </summary>
	public class ResultsControl : UserControl, ILogProvider, IAutoPrintServiceProvider, ILanguageProvider
	{
		/// <summary>
		/// Competition type value that marks a relay. Both TurnClientOn overloads compare against
		/// it to detect a switch between relay and individual competitions, which forces the print
		/// objects to be reloaded.
		/// </summary>
		private const int RelayCompetitionType = 3;
		/// <summary>
		/// Output type codes written to PrintSettings.PrintType and passed to SupportsPrintType.
		/// They are distinct powers of two: printer 1, preview 2, HTML 4, file 8, combined 16.
		/// </summary>
		private const int PrintTypePrinter = 1;
		private const int PrintTypePreview = 2;
		private const int PrintTypeHtml = 4;
		private const int PrintTypeFile = 8;
		private const int PrintTypeCombined = 16;
		/// <summary>
		/// Negative return codes from PrintObject.PrintYourself. DoPrintObject and Print treat any
		/// other value as a finished print.
		/// </summary>
		private const int PrintCancelledCode = -1;
		private const int PrintErrorCode = -2;
		private const int PrintNoPrinterCode = -3;

		/// <summary>
		/// Static, so log events from every ResultsControl instance are raised one at a time.
		/// </summary>
		private static object logLockObject = new object();
		/// <summary>
		/// Raised by FireLog while logLockObject is held. An exception thrown while raising it,
		/// including when no handler is attached, is traced and not passed on to the caller.
		/// </summary>
		public event ResultsEventHandler LogEvent;

		/// <summary>
		/// Empty until SetLanguage supplies a code. GetString and GetFormString pass it to the
		/// language handler, and the value "da" enables the club-match handler in
		/// CreateOrUpdateMatchHandler.
		/// </summary>
		private string languageCode = "";
		/// <summary>
		/// Set true by the CompetitionDatabase overload of TurnClientOn. While it is true,
		/// DoManualPrint leaves the check marks in place after a printer print.
		/// </summary>
		private bool usingPrerace = false;
		private Color backColor = SystemColors.Control;
		private Color textColor = Color.Black;
		/// <summary>
		/// Defaults to true. It selects the larger bold tab font and makes ModifyRadioButtonText
		/// add the "  &lt;&lt;" marker to the checked output button.
		/// </summary>
		private bool bigSize = true;
		private bool autoPrintEnabled = true;
		private LanguageHandler langHandler = null;
		private string applicationStartupPath = "";
		/// <summary>
		/// Monitor that guards the category list, the auto-print controls and the start state. UI
		/// handlers enter it, and the list helpers enter it when takeLock is true. Monitor locks
		/// are re-entrant, so a thread that already holds it can run nested handlers and helpers
		/// that enter it again without blocking.
		/// </summary>
		private object LOCK = new object();
		/// <summary>
		/// Per-competition folder set by the LocalCompetitionData overload of TurnClientOn. It
		/// holds the saved .cat files and the auto-print settings file, and is emptied by
		/// ClearCategories(true). It is an empty string while the client is not started.
		/// </summary>
		private string resultsFolder = "";
		/// <summary>
		/// Set only by the CompetitionDatabase overload of TurnClientOn. LoadCategories reads the
		/// current day's categories from it.
		/// </summary>
		private CompetitionDatabase db = null;
		/// <summary>
		/// Server address used to open new CompetitionDatabase connections for other-day prints and
		/// for re-reading club matches.
		/// </summary>
		private string serverIpAddress = "";
		/// <summary>
		/// Set by the LocalCompetitionData overload of TurnClientOn. PrintCategory and
		/// GetLastFinishedPrintCountAndTime treat null as "not started".
		/// </summary>
		private LocalCompetitionData localDb = null;
		private bool helpIcon = false;
		/// <summary>
		/// The auto engine serves unattended prints and is rebuilt when the settings dialog is
		/// accepted. The manual engine serves interactive prints and the settings dialogs.
		/// </summary>
		private PrintEngine _autoPrintEngine = null;
		private PrintEngine _manualPrintEngine = null;
		/// <summary>
		/// True only while the client was started through the LocalCompetitionData overload. It is
		/// passed unchanged to the print settings dialogs.
		/// </summary>
		private bool printSummaryToResults = false;
		private bool started = false;
		private Competition competition = null;
		/// <summary>
		/// Layout table passed to print-object loading and to the settings dialogs. A start
		/// replaces it only when it is still null or when the day count or relay mode changed.
		/// </summary>
		private Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
		/// <summary>
		/// Created once, on the first LocalCompetitionData start, and kept across restarts. Its
		/// selection decides which categories auto printing uses.
		/// </summary>
		private AutoPrintsGrid grid = null;
		private bool includeOutsidersInResults = false;
		/// <summary>
		/// Created only when the language code is "da". When it is null, GetMatchHandler builds a
		/// temporary handler instead.
		/// </summary>
		private MatchHandler matchHandler = null;
		private string autoSettingsFile = "";
		/// <summary>
		/// Created on the first start and dropped by ClearMembers. It receives category results so
		/// that disqualification proposals can be tracked and printed.
		/// </summary>
		private DisqProposalPrintHandler disqProposalHandler = null;
		/// <summary>
		/// Recreated on each LocalCompetitionData start and each time an auto-print checkbox is
		/// ticked. TurnClientOff stops and drops it when saved files are cleared or the program
		/// closes.
		/// </summary>
		private AutoPrintManager autoPrintManager = null;
		/// <summary>
		/// A value above 1 makes LoadPrintObjects offer multi-day print objects, and a change of
		/// this value forces the combo to reload.
		/// </summary>
		private int dayCount = 1;
		private bool relay = false;

		#region public

		/// <summary>
		/// Read when category wrappers are created, updated or loaded. Changing it does not touch
		/// rows that are already in the list.
		/// </summary>
		public bool IncludeOutsidersInResults
		{
			get { return includeOutsidersInResults; }
			set { includeOutsidersInResults = value; }
		}

		/// <summary>
		/// The setter applies the colour at once through UpdateBackColor; TextColor below works the
		/// same way through UpdateTextColor.
		/// </summary>
		public Color BackGroundColor
		{
			get { return backColor; }
			set { backColor = value; UpdateBackColor(); }
		}

		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; UpdateTextColor(); }
		}

		/// <summary>
		/// Will return true if user has called TurnClientOn()
		/// </summary>
		public bool IsRunning
		{
			// True after either TurnClientOn overload has completed its start, until ClearMembers
			// resets it.
			get { return started; }
		}

		/// <summary>
		/// getter&setter
		/// If true, auto printing capabilities will be added.
		/// If false they wont and the result tab page will have no name and icon.
		/// </summary>
		public bool AutoPrintEnabled
		{
			// Adds or removes the auto tab, the four status columns and the two selection buttons
			// together. Each change checks Contains first, so repeated sets leave exactly one copy
			// of each item. The first layout column is 500 wide when enabled and 330 when
			// disabled.
			set
			{
				autoPrintEnabled = value;
				if (value)
				{
					if (!this.rc_tabControlPrints.TabPages.Contains(this.rc_tabPageAutoPrints))
					{
						this.rc_tabControlPrints.TabPages.Add(this.rc_tabPageAutoPrints);
						// The manual tab gets a fixed caption while the auto tab is shown and a
						// blank caption when it is removed.
						this.rc_tabPagePrints.Text = "Tulostus";
					}

					// Columns are appended in the order total, finished, printed, awards. After a
					// disable followed by an enable they come back at indices 1 to 4, and
					// AddCategory and ModifyCategory address the awards column as index 4.
					if (!this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderTotal))
						this.rc_checkedListBoxManualCategories.Columns.Add(this.rc_columnHeaderTotal);

					if (!this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderFinished))
						this.rc_checkedListBoxManualCategories.Columns.Add(this.rc_columnHeaderFinished);

					if (!this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderPrinted))
						this.rc_checkedListBoxManualCategories.Columns.Add(this.rc_columnHeaderPrinted);

					if (!this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderAwards))
						this.rc_checkedListBoxManualCategories.Columns.Add(this.rc_columnHeaderAwards);

					this.rc_buttonSelectRed.Visible = true;
					this.rc_buttonSelectUnprintedReady.Visible = true;
					this.rc_tableLayoutPanelManualMain.ColumnStyles[0].Width = 500;
				}
				else
				{
					if (this.rc_tabControlPrints.TabPages.Contains(this.rc_tabPageAutoPrints))
					{
						this.rc_tabControlPrints.TabPages.Remove(this.rc_tabPageAutoPrints);
						this.rc_tabPagePrints.Text = "";
					}


					if (this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderTotal))
						this.rc_checkedListBoxManualCategories.Columns.Remove(this.rc_columnHeaderTotal);

					if (this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderFinished))
						this.rc_checkedListBoxManualCategories.Columns.Remove(this.rc_columnHeaderFinished);

					if (this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderPrinted))
						this.rc_checkedListBoxManualCategories.Columns.Remove(this.rc_columnHeaderPrinted);


					if (this.rc_checkedListBoxManualCategories.Columns.Contains(this.rc_columnHeaderAwards))
						this.rc_checkedListBoxManualCategories.Columns.Remove(this.rc_columnHeaderAwards);

					this.rc_buttonSelectRed.Visible = false;
					this.rc_buttonSelectUnprintedReady.Visible = false;
					this.rc_tableLayoutPanelManualMain.ColumnStyles[0].Width = 330;
				}
			}
			get
			{
				return autoPrintEnabled;
			}
		}

		public bool BigSize
		{
			// Switches the tab font between 9.75 pt bold and 8.25 pt regular in the current font
			// family. It also adds or strips the "  <<" marker on the printer radio button.
			set
			{
				bigSize = value;
				Font m = this.rc_tabControlPrints.Font;
				if (value)
				{
					Font mm = new Font(m.FontFamily, 9.75f, FontStyle.Bold);
					rc_tabControlPrints.Font = mm;

					// The EndsWith check stops the marker from being appended twice when the
					// property is set to true repeatedly.
					if (!this.rc_radioButtonManualPrintPrinter.Text.EndsWith("  <<"))
						this.rc_radioButtonManualPrintPrinter.Text += "  <<";
				}
				else
				{
					Font mmm = new Font(m.FontFamily, 8.25f);
					rc_tabControlPrints.Font = mmm;

					// The marker is four characters long. For example, "Printer  <<" (11
					// characters) is cut back to its first 7, "Printer".
					if (this.rc_radioButtonManualPrintPrinter.Text.EndsWith("  <<"))
						this.rc_radioButtonManualPrintPrinter.Text = this.rc_radioButtonManualPrintPrinter.Text.Substring(0, this.rc_radioButtonManualPrintPrinter.Text.Length - 4);
				}
			}
			get
			{
				return bigSize;
			}
		}

		public bool HelpIcon
		{
			get { return helpIcon; }
			// The help picture box is shown only while this is true; clicking it opens the help
			// page.
			set { helpIcon = value; rc_pictureBoxHelp.Visible = value; }
		}

		/// <summary>
		/// These accessors expose the manual-print controls so a host form can read or drive them
		/// directly.
		/// </summary>
		public RadioButton RadioButtonManualPrintPrinter
		{ get { return rc_radioButtonManualPrintPrinter; } }

		public RadioButton RadioButtonManualPrintPreview
		{ get { return rc_radioButtonManualPrintPreview; } }

		public RadioButton RadioButtonManualPrintHtml
		{ get { return rc_radioButtonManualPrintHtml; } }

		public RadioButton RadioButtonManualPrintFile
		{ get { return rc_radioButtonManualPrintFile; } }

		public ComboBox ComboBoxManualPrints
		{ get { return rc_comboBoxManualPrints; } }

		public ListView ListViewManualCategories
		{ get { return this.rc_checkedListBoxManualCategories; } }

		#region Logging

		#region entry/exit Logging Methods (currently disabled and empty)
		private void Entry(string function)
		{
		}

		private void Exit(string function)
		{
		}

		#endregion
		/// <summary>
		/// Log an exception.
		/// </summary>
		/// <param name="message">Descriptive string</param>
		/// <param name="e">Exception</param>
		public void Log(string message, Exception e)
		{
			this.Entry("Log");

			// Only the exception's message is appended; the stack trace is not logged.
			this.FireLog(message + " " + e.Message);

			this.Exit("Log");
		}

		/// <summary>
		/// Fires a Log Event.
		/// </summary>
		/// <param name="message">Message to log</param>
		public void FireLog(string message)
		{
			this.Entry("FireLog");

			// Enters the static lock so handlers attached to any instance receive one message at a
			// time.
			Monitor.Enter(ResultsControl.logLockObject);
			try
			{
				// Each message is tagged with a "ResultsControl::" prefix to show where it came
				// from.
				this.LogEvent(this, new ResultsEventArgs("ResultsControl::" + message));
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
			finally
			{
				Monitor.Exit(ResultsControl.logLockObject);
			}

			this.Exit("FireLog");
		}

		public void Log(MethodBase method, Exception ex)
		{
			// Without an exception only the method reached is logged, as Type::Method(). With an
			// exception its message is appended after a colon.
			if (ex == null)
				this.FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
			else
				this.FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
		}
		#endregion

		/// <summary>
		/// The default system colour counts as "no custom colour", so the list and combo stay
		/// white. Any other colour is copied onto them as well.
		/// </summary>
		private void UpdateBackColor()
		{
			this.BackColor = this.backColor;
			this.rc_tabPageAutoPrints.BackColor = this.backColor;
			this.rc_tabPagePrints.BackColor = this.backColor;

			if (this.backColor == SystemColors.Control)
			{
				this.rc_checkedListBoxManualCategories.BackColor = Color.White;
				this.rc_comboBoxManualPrints.BackColor = Color.White;
			}
			else
			{
				this.rc_checkedListBoxManualCategories.BackColor = this.backColor;
				this.rc_comboBoxManualPrints.BackColor = this.backColor;
			}
		}

		/// <summary>
		/// The text colour goes to the lists and group boxes. The buttons are set back to black
		/// text on the system control colour, so they keep their default look whatever text colour
		/// is chosen.
		/// </summary>
		private void UpdateTextColor()
		{
			this.rc_comboBoxManualPrints.ForeColor = this.textColor;
			this.rc_checkedListBoxManualCategories.ForeColor = this.textColor;
			this.rc_groupBoxManualCategories.ForeColor = this.textColor;
			this.rc_groupBoxManualPrints.ForeColor = this.textColor;
			this.rc_groupBoxAutoprintCategories.ForeColor = this.textColor;

			this.rc_buttonManualPrint.ForeColor = Color.Black;
			if (this.rc_buttonManualPrint.BackColor != SystemColors.Control)
				this.rc_buttonManualPrint.BackColor = SystemColors.Control;

			this.rc_buttonManualSelectCategories.ForeColor = Color.Black;
			if (this.rc_buttonManualSelectCategories.BackColor != SystemColors.Control)
				this.rc_buttonManualSelectCategories.BackColor = SystemColors.Control;

			this.rc_buttonPrintSettings.ForeColor = Color.Black;
			if (this.rc_buttonPrintSettings.BackColor != SystemColors.Control)
				this.rc_buttonPrintSettings.BackColor = SystemColors.Control;

			this.rc_buttonSelectRed.ForeColor = Color.Black;
			if (this.rc_buttonSelectRed.BackColor != SystemColors.Control)
				this.rc_buttonSelectRed.BackColor = SystemColors.Control;

			this.rc_buttonAutoSelectAuto.ForeColor = Color.Black;
			if (this.rc_buttonAutoSelectAuto.BackColor != SystemColors.Control)
				this.rc_buttonAutoSelectAuto.BackColor = SystemColors.Control;

			this.rc_buttonSelectUnprintedReady.ForeColor = Color.Black;
			if (this.rc_buttonSelectUnprintedReady.BackColor != SystemColors.Control)
				this.rc_buttonSelectUnprintedReady.BackColor = SystemColors.Control;

			if (this.rc_buttonOtherDayPrints.BackColor != SystemColors.Control)
				this.rc_buttonOtherDayPrints.BackColor = SystemColors.Control;
		}

		/// <summary>
		/// Both engines and the print combo are set up before any competition is known, so the
		/// combo already has print objects while the client is off.
		/// </summary>
		public ResultsControl()
		{
			this.InitializeComponent();

			this._manualPrintEngine = PrintEngine.CreateManualPrinterEngine(Application.StartupPath, "", this);
			this._autoPrintEngine = PrintEngine.CreateDirectPrinterEngine(Application.StartupPath, "", this);

			this.LoadPrintObjects();
		}

		/// <summary>
		/// Will set the language code to retrieve text for strings with.
		/// </summary>
		/// <param name="langHandler">The language handler to retrieve strings from</param>
		/// <param name="languageCode">Language to use from language file</param>
		public void SetLanguage(LanguageHandler langHandler, string languageCode)
		{
			// The handler is always stored. The grid, print combo and column texts are refreshed
			// only when the code actually changes. In either case the manual tab caption is
			// blanked while auto printing is disabled.
			this.langHandler = langHandler;

			if (this.languageCode != languageCode)
			{
				this.languageCode = languageCode;
				if (this.grid != null)
					this.grid.LanguageChanged(langHandler, languageCode);

				// Reloading the combo resets its selection to index 0, which fires
				// PrintTypeChanged and applies the first print object to every listed row.
				this.LoadPrintObjects();

				if (!this.autoPrintEnabled)
					this.rc_tabPagePrints.Text = "";

				rc_columnHeaderCategory.Text = this.GetString("rc_columnHeaderCategory.Text");
				rc_columnHeaderTotal.Text = this.GetString("rc_columnHeaderTotal.Text");
				rc_columnHeaderFinished.Text = this.GetString("rc_columnHeaderFinished.Text");
				rc_columnHeaderPrinted.Text = this.GetString("rc_columnHeaderPrinted.Text");
				rc_columnHeaderAwards.Text = this.GetString("rc_columnHeaderAwards.Text");
				rc_checkBoxCombinedResults.Text = this.GetString("rc_checkBoxCombinedResults.Text");
				rc_buttonOtherDayPrints.Text = this.GetString("rc_buttonOtherDayPrints.Text");
			}
			else if (!this.autoPrintEnabled)
				this.rc_tabPagePrints.Text = "";

		}

		public string GetLanguageCode()
		{
			return this.languageCode;
		}

		public string GetFormString(string formName, string name)
		{
			// Returns an empty string until SetLanguage has supplied a handler. The lookup uses
			// formName as its section, whereas GetString always uses "Stringtable".
			if (this.langHandler == null)
				return "";

			return this.langHandler.GetLanguageString(formName, name, this.languageCode);
		}

		/// <summary>
		/// Will return a language string for the name specified.
		/// </summary>
		/// <param name="name">Name of entry in langauge file</param>
		/// <returns></returns>
		public string GetString(string name)
		{
			if (this.langHandler == null)
				return "";

			return this.langHandler.GetLanguageString("Stringtable", name, this.languageCode);
		}

		/// <summary>
		/// Will change the language for a dialog and all the child controls.
		/// MenuStrip, Label, Button, GroupBox, CheckBox, RadioButton,
		/// ListBox, Form, ListView and TabControl should be working.
		/// </summary>
		/// <param name="dlg">Dialog to change language for</param>
		public void ChangeLanguage(Form dlg)
		{
			// Does nothing before SetLanguage has provided a handler.
			if (this.langHandler == null)
				return;

			this.langHandler.ChangeLanguage(dlg, this.languageCode);
		}

		public void UpdateUserRightsOwner(string userRightsOwner)
		{
			// Passes the new owner to both engines, skipping an engine that is null.
			if (this._manualPrintEngine != null)
				this._manualPrintEngine.UpdateUserRightsOwner(userRightsOwner);

			if (this._autoPrintEngine != null)
				this._autoPrintEngine.UpdateUserRightsOwner(userRightsOwner);
		}

		/// <summary>
		/// Will reload all categories, index wrappers, from database.
		/// This can be usefull if a user right has been changed in the
		/// settings dialog. As you can give different right for different 
		/// categories you might want to try to print a category again.
		/// </summary>
		public void Reload()
		{
			// Rebuilds the list from db. When db is null, which is the LocalCompetitionData mode,
			// the list is just cleared.
			this.LoadCategories();
		}

		/// <summary>
		/// Start path for a direct database connection. If the client is already started on the
		/// same connection string, it returns an empty string after the UI adjustments. A different
		/// connection string first turns the client off and clears its saved files. It returns an
		/// empty string on success, or the exception message when the engine update or the category
		/// load fails.
		/// </summary>
		public string TurnClientOn(CompetitionDatabase db, string applicationStartupPath, string userRightsOwner, Dictionary<string, Dictionary<int, int[]>> printLayouts, int dayCount, bool relay)
		{
			// The other-day button is hidden in this mode; only the LocalCompetitionData start can
			// show it.
			this.rc_buttonOtherDayPrints.Visible = false;

			this.usingPrerace = true;
			bool prefsChanged = false;
			int dt = db.GetCompetition().CompetitionType;
			// The test reads the stored relay flag before it is overwritten below. For example, a
			// stored individual competition (relay false) with dt equal to 3 matches the second
			// clause, so prefsChanged is true and the layouts are reloaded.
			if ((this.relay && dt != RelayCompetitionType) || (!this.relay && dt == RelayCompetitionType) || this.dayCount != dayCount)
				prefsChanged = true;
			this.dayCount = dayCount;
			this.relay = relay;

			if (this.relay)
			{
				// Relay competitions get no combined results. The box is unchecked as well as
				// hidden, so an earlier tick cannot reach DoManualPrint.
				this.rc_checkBoxCombinedResults.Checked = false;
				this.rc_checkBoxCombinedResults.Visible = false;
			}
			else
				this.rc_checkBoxCombinedResults.Visible = true;

			if (this.started)
			{
				// Comparing connection strings tells whether this is the same database again. For
				// a different one, TurnClientOff(true, true) stops auto printing and resets state
				// before the new start.
				if (db.ConnectionString != this.db.ConnectionString)
					this.TurnClientOff(true, true);
				else
					return "";
			}

			this.applicationStartupPath = applicationStartupPath;

			if (this.printLayouts == null || prefsChanged)
			{
				this.printLayouts = printLayouts;
				this.LoadPrintObjects();
			}

			// Cleared here; only the LocalCompetitionData start sets it to true.
			this.printSummaryToResults = false;
			this.competition = db.GetCompetition();

			try
			{
				// May throw exceptions
				this._manualPrintEngine.UpdateUserRightsOwner(userRightsOwner);
				this._autoPrintEngine.UpdateUserRightsOwner(userRightsOwner);
				// db is assigned before LoadCategories reads it. started is set last, so a failure
				// in any earlier step leaves IsRunning false.
				this.db = db;
				this.LoadCategories();
				this.started = true;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}

			return "";
		}

		public string DayChanged()
		{
			// Re-reads the competition and rebuilds the list from the current day's categories. It
			// does nothing before start and returns the exception message on failure, or an empty
			// string otherwise.
			try
			{
				if (!this.started)
					return "";

				this.competition = this.db.GetCompetition();
				this.LoadCategories();
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Builds one row per subcategory when a category has more than one, and otherwise one row
		/// that uses its single subcategory. For example, a category with subcategories A and B
		/// gives two rows, while one with only A gives one row.
		/// </summary>
		private void LoadCategories()
		{
			this.rc_checkedListBoxManualCategories.Items.Clear();

			if (this.db != null)
			{
				Category[] cats = this.db.GetCategoriesOfCurrentDay();
				if (cats != null && cats.Length > 0)
				{
					foreach (Category c in cats)
					{
						if (c.SubCategories.Count > 1)
						{
							foreach (SubCategory sc in c.SubCategories.Values)
							{
								CategoryWrapper cwTmp = new CategoryWrapper(c.Id,
													sc.Id,
													c.Name,
													sc.Name);
								// The wrapper is told which print is selected in the combo, so its
								// needs-printing state agrees with the combo, just as
								// PrintTypeChanged does for rows that already exist.
								PrintObject printObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
								if (printObject != null)
									cwTmp.SelectedPrint(printObject.Print);

								this.rc_checkedListBoxManualCategories.Items.Add(cwTmp);
							}
						}
						else
						{
							CategoryWrapper cwTmp = new CategoryWrapper(c.Id,
												c.SubCategories.Values[0].Id,
												c.Name,
												c.SubCategories.Values[0].Name);
							PrintObject printObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
							if (printObject != null)
								cwTmp.SelectedPrint(printObject.Print);

							this.rc_checkedListBoxManualCategories.Items.Add(cwTmp);
						}
					}
				}
			}

			// Every row starts checked, so a print made straight after loading covers all
			// categories.
			if (this.rc_checkedListBoxManualCategories.Items != null)
				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++)
					this.rc_checkedListBoxManualCategories.Items[i].Checked = true;

		}

		private void pictureBoxHelp_Click(object sender, EventArgs e)
		{
			// Opens this tab's page in the help file for the current language. Failures are only
			// traced.
			try
			{
				Help.ShowHelp(this, Utilities.HelpPath(this.languageCode), "source/prerace_client/results_tab/managing_results.htm");
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
		}

		private void buttonManualSelectCategories_Click(object sender, EventArgs e)
		{
			this.CheckUncheckAll();
		}

		/// <summary>
		/// Mouse counterpart of the Return key in ProcessCmdKey.
		/// </summary>
		private void buttonManualPrint_Click(object sender, EventArgs e)
		{
			this.DoManualPrint();
		}

		private void buttonPrintSettings_Click(object sender, EventArgs e)
		{
			this.ShowSettingsDialog();
		}

		/// <summary>
		/// Moves the print combo selection up one place. It selects the first item when nothing is
		/// selected and stays put at the top without wrapping. The change fires PrintTypeChanged.
		/// </summary>
		private void ShiftUpArrow()
		{
			if (this.rc_comboBoxManualPrints.Items.Count <= 0)
				return;

			int index = this.rc_comboBoxManualPrints.SelectedIndex;
			if (index < 0)
				this.rc_comboBoxManualPrints.SelectedIndex = 0;
			else if (index == 0)
				;
			else
				this.rc_comboBoxManualPrints.SelectedIndex = index - 1;
		}

		/// <summary>
		/// Moves the print combo selection down one place and stops at the last item. For example,
		/// with 5 items, index 4 stays at 4 and index 2 moves to 3.
		/// </summary>
		private void ShiftDownArrow()
		{
			if (this.rc_comboBoxManualPrints.Items.Count <= 0)
				return;

			int index = this.rc_comboBoxManualPrints.SelectedIndex;
			if (index < 0)
				this.rc_comboBoxManualPrints.SelectedIndex = 0;
			else if (index >= this.rc_comboBoxManualPrints.Items.Count - 1)
				;
			else
				this.rc_comboBoxManualPrints.SelectedIndex = index + 1;
		}

		/// <summary>
		/// Moves the single selection in the category list up one row, or selects row 0 when
		/// nothing is selected. MultiSelect is off, so SelectedIndices[0] is the only selected row.
		/// </summary>
		private void UpArrow()
		{
			if (this.rc_checkedListBoxManualCategories.Items.Count < 1)
				return;

			this.rc_checkedListBoxManualCategories.Focus();
			if (this.rc_checkedListBoxManualCategories.SelectedIndices == null || this.rc_checkedListBoxManualCategories.SelectedIndices.Count <= 0)
			{
				this.rc_checkedListBoxManualCategories.Items[0].Focused = true;
				this.rc_checkedListBoxManualCategories.Items[0].EnsureVisible();
				this.rc_checkedListBoxManualCategories.Items[0].Selected = true;
			}
			else if (this.rc_checkedListBoxManualCategories.SelectedIndices[0] != 0)
			{
				// The row above gets focus and is scrolled into view before it is selected.
				// Because MultiSelect is off, selecting it replaces the old selection.
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] - 1].Focused = true;
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] - 1].EnsureVisible();
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] - 1].Selected = true;
			}
		}

		/// <summary>
		/// Same as UpArrow but moves down, stopping at the last row.
		/// </summary>
		private void DownArrow()
		{
			if (this.rc_checkedListBoxManualCategories.Items.Count < 1)
				return;

			this.rc_checkedListBoxManualCategories.Focus();
			if (this.rc_checkedListBoxManualCategories.SelectedIndices == null || this.rc_checkedListBoxManualCategories.SelectedIndices.Count <= 0)
			{
				this.rc_checkedListBoxManualCategories.Items[0].Focused = true;
				this.rc_checkedListBoxManualCategories.Items[0].EnsureVisible();
				this.rc_checkedListBoxManualCategories.Items[0].Selected = true;
			}
			else if (this.rc_checkedListBoxManualCategories.SelectedIndices[0] != this.rc_checkedListBoxManualCategories.Items.Count - 1)
			{
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] + 1].Focused = true;
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] + 1].EnsureVisible();
				this.rc_checkedListBoxManualCategories.Items[this.rc_checkedListBoxManualCategories.SelectedIndices[0] + 1].Selected = true;
			}
		}

		/// <summary>
		/// Cycles the output radio buttons forward in the order printer, preview, HTML, file and
		/// back to printer, skipping disabled buttons. If none is checked it checks printer. For
		/// example, from preview with HTML disabled it lands on file. If every other button is
		/// disabled, the selection stays where it is.
		/// </summary>
		private void RightArrow()
		{
			if (!this.rc_radioButtonManualPrintPrinter.Checked &&
				!this.rc_radioButtonManualPrintPreview.Checked &&
				!this.rc_radioButtonManualPrintHtml.Checked &&
				!this.rc_radioButtonManualPrintFile.Checked)
			{
				this.rc_radioButtonManualPrintPrinter.Checked = true;
				return;
			}

			if (this.rc_radioButtonManualPrintPrinter.Checked)
			{
				if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
				else if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
				else if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintPreview.Checked)
			{
				if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
				else if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
				else if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintHtml.Checked)
			{
				if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
				else if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
				else if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintFile.Checked)
			{
				if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
				else if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
				else if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
			}
		}

		/// <summary>
		/// Same cycle in reverse: printer, file, HTML, preview. For example, from printer with file
		/// disabled it lands on HTML.
		/// </summary>
		private void LeftArrow()
		{
			if (!this.rc_radioButtonManualPrintPrinter.Checked &&
				!this.rc_radioButtonManualPrintPreview.Checked &&
				!this.rc_radioButtonManualPrintHtml.Checked &&
				!this.rc_radioButtonManualPrintFile.Checked)
			{
				this.rc_radioButtonManualPrintPrinter.Checked = true;
				return;
			}

			if (this.rc_radioButtonManualPrintPrinter.Checked)
			{
				if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
				else if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
				else if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintPreview.Checked)
			{
				if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
				else if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
				else if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintHtml.Checked)
			{
				if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
				else if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
				else if (this.rc_radioButtonManualPrintFile.Enabled)
					this.rc_radioButtonManualPrintFile.Checked = true;
			}
			else if (this.rc_radioButtonManualPrintFile.Checked)
			{
				if (this.rc_radioButtonManualPrintHtml.Enabled)
					this.rc_radioButtonManualPrintHtml.Checked = true;
				else if (this.rc_radioButtonManualPrintPreview.Enabled)
					this.rc_radioButtonManualPrintPreview.Checked = true;
				else if (this.rc_radioButtonManualPrintPrinter.Enabled)
					this.rc_radioButtonManualPrintPrinter.Checked = true;
			}
		}

		private void Space()
		{
			// Toggles the check mark of the selected row only; nothing happens when no row is
			// selected.
			if (this.rc_checkedListBoxManualCategories.Items.Count <= 0)
				return;

			ListView.SelectedIndexCollection indices = this.rc_checkedListBoxManualCategories.SelectedIndices;
			if (indices == null || indices.Count < 1)
				return;

			int i = indices[0];
			if (i < 0)
				return;

			bool check = !this.rc_checkedListBoxManualCategories.Items[i].Checked;
			this.rc_checkedListBoxManualCategories.Items[i].Checked = check;
		}

		private void ShiftSpace()
		{
			this.CheckUncheckAll();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Shortcuts apply only while the manual tab is shown. There, Shift+Up and Shift+Down
			// step the print combo, Up and Down move through the list, Left and Right cycle the
			// output type, Space toggles a row, Shift+Space toggles all rows and Return prints.
			// Returning true marks the key as handled, so the focused child control does not also
			// act on it.
			if (this.rc_tabControlPrints.SelectedTab != this.rc_tabPagePrints)
				return base.ProcessCmdKey(ref msg, keyData);

			// keyData holds the key together with its modifier flags, so each test is an exact
			// match; Shift+Up does not satisfy keyData == Keys.Up.
			if (keyData == (Keys.Up | Keys.Shift))
			{
				this.ShiftUpArrow();
				return true;
			}

			if (keyData == (Keys.Down | Keys.Shift))
			{
				this.ShiftDownArrow();
				return true;
			}

			if (keyData == (Keys.Space | Keys.Shift))
			{
				this.ShiftSpace();
				return true;
			}

			if (keyData == Keys.Space)
			{
				this.Space();
				return true;
			}

			if (keyData == Keys.Up)
			{
				this.UpArrow();
				return true;
			}

			if (keyData == Keys.Down)
			{
				this.DownArrow();
				return true;
			}

			if (keyData == Keys.Right)
			{
				this.RightArrow();
				return true;
			}

			if (keyData == Keys.Left)
			{
				this.LeftArrow();
				return true;
			}

			if (keyData == Keys.Return)
			{
				this.DoManualPrint();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Opens the print settings dialog and tells it whether auto printing is stopped. When the
		/// dialog is accepted, the auto engine is rebuilt, the disqualification auto-print setting
		/// is reloaded, auto-print settings are re-read only if auto printing was stopped, and the
		/// combo is reloaded if the preferences changed.
		/// </summary>
		private void ShowSettingsDialog()
		{
			this.Entry("ShowSettingsDialog");

			Monitor.Enter(LOCK);
			try
			{
				bool autoPrintsStopped = true;
				// Auto printing counts as running when either of the two auto checkboxes is
				// ticked.
				if (this.rc_checkBoxAutoOnlyHtml.Checked || this.rc_checkBoxAutoPrintsActive.Checked)
				{
					autoPrintsStopped = false;
				}

				PrintSettings printSettings = null;
				bool prefsChanged;
				if (PrintObjectManager.ShowPrintSettingsDialog(PrintTypePrinter, ref printSettings, this._manualPrintEngine
				, this, this.bigSize, autoPrintsStopped, this.dayCount, this.relay, true, this.printLayouts, out prefsChanged))
				{
					// The new auto engine uses the same startup path as before and carries over
					// the old engine's LicenceOwner.
					this._autoPrintEngine = PrintEngine.CreateDirectPrinterEngine(this.applicationStartupPath, this._autoPrintEngine.LicenceOwner, this);

					if (this.disqProposalHandler != null)
						this.disqProposalHandler.ReadAutoPrintDisqProposal();

					// A running auto-print session keeps the settings it started with; the manager
					// re-reads settings only while auto printing is off.
					if (autoPrintsStopped)
					{
						if (this.autoPrintManager != null)
							this.autoPrintManager.ReadSettings();
					}

					if (prefsChanged)
						this.LoadPrintObjects();

				}
			}
			catch (Exception ex)
			{
				this.Log("ShowSettingsDialog()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("ShowSettingsDialog");
		}

		private void SelectUnprinted()
		{
			// Checks exactly the rows whose wrapper reports NeedsPrinting and unchecks every other
			// row.
			this.Entry("SelectUnprinted");

			Monitor.Enter(LOCK);
			try
			{
				foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items)
				{
					cw.Checked = cw.NeedsPrinting;
				}
			}
			catch (Exception ex)
			{
				this.Log("SelectUnprinted()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("SelectUnprinted");
		}

		/// <summary>
		/// Like SelectUnprinted, except that a row which is not yet IsReady is unchecked even if it
		/// needs printing.
		/// </summary>
		private void SelectUnprintedReady()
		{
			this.Entry("SelectUnprintedReady");

			Monitor.Enter(LOCK);
			try
			{
				foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items)
				{
					if (cw.IsReady)
					{
						cw.Checked = cw.NeedsPrinting;
					}
					else
					{
						cw.Checked = false;
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("SelectUnprintedReady()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("SelectUnprintedReady");
		}

		/// <summary>
		/// Toggle rule: if any row is checked, all rows are unchecked; only when none is checked
		/// are all rows checked. For example, with 1 of 10 rows checked all 10 end up unchecked.
		/// The early return for an empty list still releases LOCK through the finally block.
		/// </summary>
		private void CheckUncheckAll()
		{
			this.Entry("CheckUncheckAll");

			Monitor.Enter(LOCK);
			try
			{
				if (this.rc_checkedListBoxManualCategories.Items.Count <= 0)
					return;

				// The selected indices are read before the check loop and used afterwards to
				// restore selection and focus to the same rows.
				ListView.SelectedIndexCollection selected = this.rc_checkedListBoxManualCategories.SelectedIndices;

				bool check = true;
				if (this.rc_checkedListBoxManualCategories.CheckedItems != null &&
				this.rc_checkedListBoxManualCategories.CheckedItems.Count > 0)
					check = false;

				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++)
					this.rc_checkedListBoxManualCategories.Items[i].Checked = check;

				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++)
				{
					if (selected.Contains(i))
					{
						this.rc_checkedListBoxManualCategories.Items[i].Selected = true;
						this.rc_checkedListBoxManualCategories.Items[i].Focused = true;
					}
				}

				this.rc_checkedListBoxManualCategories.Focus();
			}
			catch (Exception ex)
			{
				this.Log("CheckUncheckAll()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("CheckUncheckAll");
		}

		private void PrintTypeChanged()
		{
			// Runs on every combo selection change. It enables each output button and the combined
			// checkbox according to what the selected print object supports, and always clears the
			// combined tick. If the checked output button has just been disabled, it moves the
			// check to a supported one. Finally it tells every listed wrapper about the new print.
			this.Entry("PrintTypeChanged");

			Monitor.Enter(LOCK);
			try
			{
				PrintObject printObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;

				// Support is asked per type code. For example, a print object that supports only
				// HTML and file leaves printer and preview disabled.
				this.rc_radioButtonManualPrintPrinter.Enabled = printObject.SupportsPrintType(PrintTypePrinter);
				this.rc_radioButtonManualPrintPreview.Enabled = printObject.SupportsPrintType(PrintTypePreview);
				this.rc_radioButtonManualPrintHtml.Enabled = printObject.SupportsPrintType(PrintTypeHtml);
				this.rc_radioButtonManualPrintFile.Enabled = printObject.SupportsPrintType(PrintTypeFile);
				this.rc_checkBoxCombinedResults.Enabled = printObject.SupportsPrintType(PrintTypeCombined);
				this.rc_checkBoxCombinedResults.Checked = false;

				// Only one radio button can be checked, so at most one of these branches applies;
				// CheckRadioButtons then picks a replacement.
				if (this.rc_radioButtonManualPrintPrinter.Checked && !this.rc_radioButtonManualPrintPrinter.Enabled)
					this.CheckRadioButtons();
				else if (this.rc_radioButtonManualPrintHtml.Checked && !this.rc_radioButtonManualPrintHtml.Enabled)
					this.CheckRadioButtons();
				else if (this.rc_radioButtonManualPrintPreview.Checked && !this.rc_radioButtonManualPrintPreview.Enabled)
					this.CheckRadioButtons();
				else if (this.rc_radioButtonManualPrintFile.Checked && !this.rc_radioButtonManualPrintFile.Enabled)
					this.CheckRadioButtons();

				if (this.rc_checkedListBoxManualCategories.Items != null && this.rc_checkedListBoxManualCategories.Items.Count > 0)
				{
					// Modify all categories to match the selected print
					// This is mostly important to update what is considered
					// not in need of printing.
					for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++)
					{
						((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[i]).SelectedPrint(printObject.Print);
					}
					this.rc_checkedListBoxManualCategories.Refresh();
				}
			}
			catch (Exception ex)
			{
				this.Log("PrintTypeChanged()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("PrintTypeChanged");
		}

		/// <summary>
		/// Checks each enabled button in the order file, HTML, preview, printer. Radio buttons in
		/// one container exclude each other, so the last enabled button wins, which gives priority
		/// to printer, then preview, HTML and file. For example, with printer disabled and preview
		/// enabled, preview ends up checked.
		/// </summary>
		private void CheckRadioButtons()
		{
			this.Entry("CheckRadioButtons");

			if (this.rc_radioButtonManualPrintFile.Enabled)
				this.rc_radioButtonManualPrintFile.Checked = true;
			if (this.rc_radioButtonManualPrintHtml.Enabled)
				this.rc_radioButtonManualPrintHtml.Checked = true;
			if (this.rc_radioButtonManualPrintPreview.Enabled)
				this.rc_radioButtonManualPrintPreview.Checked = true;
			if (this.rc_radioButtonManualPrintPrinter.Enabled)
				this.rc_radioButtonManualPrintPrinter.Checked = true;

			this.Exit("CheckRadioButtons");
		}

		private void ModifyRadioButtonText(RadioButton radioButton, bool selected)
		{
			this.Entry("ModifyRadioButtonText");

			// Applies only in big size; in small size the text is left unchanged.
			if (!this.bigSize)
				return;

			// The marker is four characters, "  <<", so removing it takes Substring(0, Length -
			// 4).
			string s = radioButton.Text;
			if (selected)
			{
				if (!s.EndsWith("  <<"))
					radioButton.Text += "  <<";
			}
			else
			{
				if (s.EndsWith("  <<"))
					radioButton.Text = s.Substring(0, s.Length - 4);
			}

			this.Exit("ModifyRadioButtonText");
		}

		/// <summary>
		/// Each CheckedChanged handler fires both for the button losing the check and for the one
		/// gaining it, so the marker moves from the old selection to the new one.
		/// </summary>
		private void rc_radioButtonManualPrintPrinter_CheckedChanged(object sender, EventArgs e)
		{
			Monitor.Enter(LOCK);
			try
			{
				this.ModifyRadioButtonText(this.rc_radioButtonManualPrintPrinter, this.rc_radioButtonManualPrintPrinter.Checked);
			}
			catch (Exception ex)
			{
				this.Log("rc_radioButtonManualPrintPrinter_CheckedChanged()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintPreview_CheckedChanged(object sender, EventArgs e)
		{
			Monitor.Enter(LOCK);
			try
			{
				this.ModifyRadioButtonText(this.rc_radioButtonManualPrintPreview, this.rc_radioButtonManualPrintPreview.Checked);
			}
			catch (Exception ex)
			{
				this.Log("rc_radioButtonManualPrintPreview_CheckedChanged()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintHtml_CheckedChanged(object sender, EventArgs e)
		{
			Monitor.Enter(LOCK);
			try
			{
				this.ModifyRadioButtonText(this.rc_radioButtonManualPrintHtml, this.rc_radioButtonManualPrintHtml.Checked);
			}
			catch (Exception ex)
			{
				this.Log("rc_radioButtonManualPrintHtml_CheckedChanged()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
		}

		private void rc_radioButtonManualPrintFile_CheckedChanged(object sender, EventArgs e)
		{
			Monitor.Enter(LOCK);
			try
			{
				this.ModifyRadioButtonText(this.rc_radioButtonManualPrintFile, this.rc_radioButtonManualPrintFile.Checked);
			}
			catch (Exception ex)
			{
				this.Log("rc_radioButtonManualPrintFile_CheckedChanged()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
		}

		private void comboBoxManualPrints_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Every change of the selected print object goes through PrintTypeChanged.
			this.PrintTypeChanged();
		}

		private void rc_buttonSelectRed_Click(object sender, EventArgs e)
		{
			this.SelectUnprinted();
		}

		private void rc_buttonSelectUnprintedReady_Click(object sender, EventArgs e)
		{
			this.SelectUnprintedReady();
		}

		/// <summary>
		/// Prints results of another day. It opens a new connection to the server address, groups
		/// all categories by CompetitionId, and lets the user pick categories, print object, print
		/// method and day in a dialog. It then asks for print settings and prints through
		/// DoPrintObject. Returns caused by a cancelled dialog or missing settings still release
		/// LOCK through the finally block.
		/// </summary>
		private void rc_buttonOtherDayPrints_Click(object sender, EventArgs e)
		{
			Monitor.Enter(LOCK);
			try
			{
				CompetitionDatabase otherDayDb = new CompetitionDatabase(this.serverIpAddress);
				Category[] allCategories = otherDayDb.GetAllCategories();
				if (allCategories == null)
					return;

				Dictionary<int, List<Category>> newCategories = new Dictionary<int, List<Category>>();
				// Grouping example: categories with CompetitionId 1, 1 and 2 give {1: two
				// categories, 2: one category}.
				foreach (Category cat in allCategories)
				{
					if (newCategories.ContainsKey(cat.CompetitionId))
					{
						newCategories[cat.CompetitionId].Add(cat);
					}
					else
					{
						List<Category> cats = new List<Category>();
						cats.Add(cat);
						newCategories.Add(cat.CompetitionId, cats);
					}
				}

				List<PrintObject> supportedOtherDayPrints = PrintObjectManager.GetOtherDaySupportedPrintObjects(this, this.languageCode, this.printLayouts);
				OtherDayPrintForm otherDayPrintForm = new OtherDayPrintForm(newCategories, supportedOtherDayPrints, this, this);
				this.langHandler.ChangeLanguage(otherDayPrintForm, this.languageCode);
				if (otherDayPrintForm.ShowDialog() != DialogResult.OK)
					return; // Nothing selected

				List<Category> selectedCategories = otherDayPrintForm.SelectedCategories;
				PrintObject selectedPrintObject = otherDayPrintForm.SelectedPrintObject;
				PrintMethod selectedPrintMethod = otherDayPrintForm.SelectedPrintMethod;
				Day selectedDay = otherDayPrintForm.SelectedDay;

				bool inUse = false;
				// inUse tells the settings dialog whether auto printing is active, using the same
				// test as ShowAndGetPrintSettings.
				if (this.rc_checkBoxAutoPrintsActive.Checked || this.rc_checkBoxAutoOnlyHtml.Checked)
					inUse = true;

				PrintSettings printSettings = PrintObjectManager.ShowAndGetPrintSettings(selectedPrintObject, false
				, this.localDb, otherDayDb, this.printSummaryToResults, this.bigSize, inUse
				, this.competition, this.applicationStartupPath, this._manualPrintEngine, this, this, this.dayCount, this.relay, selectedCategories, selectedDay, selectedPrintMethod.PrintType, this.printLayouts, this);

				if (printSettings == null)
					return; // Settings was not defined.

				// The other-day settings already name the chosen categories, day and print type,
				// so no checked rows are needed for this print.
				this.DoPrintObject(selectedPrintObject, printSettings);
			}
			catch (Exception ex)
			{
				Utilities.OkMessageBox(this.GetString("UNDEFINED_ERROR_IN_PRINTING.Text"), MessageBoxIcon.Error);
				this.Log("rc_buttonOtherDayPrints_Click", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
		}

		private void rc_checkBoxAutoPrintsActive_CheckedChanged(object sender, EventArgs e)
		{
			// Before start, a tick is forced back off. Setting Checked re-enters this handler,
			// which finds the box unchecked and returns here again.
			if (!this.started)
			{
				if (this.rc_checkBoxAutoPrintsActive.Checked)
					this.rc_checkBoxAutoPrintsActive.Checked = false;

				return; // Somehow the user managed to change this before competition was started
			}

			this.Entry("rc_checkBoxAutoPrintsActive_CheckedChanged");

			// Ticking requires at least one category selected in the grid. It then disables the
			// grid, the select-auto button and the HTML-only box, creates a new manager for the
			// competition's current day and starts it with HTML-only mode false.
			if (this.rc_checkBoxAutoPrintsActive.Checked)
			{
				Monitor.Enter(LOCK);
				try
				{
					// The user has asked for auto printing to start
					List<AutoPrintCategory> selectedCategories = this.grid.GetCategoriesForAutoPrint();

					// Check that the user has chosen some categories
					if (selectedCategories.Count < 1)
					{
						Utilities.OkMessageBox(this.GetString("SELECT_CATEGORIES_FIRST.Text"), MessageBoxIcon.Information);
						// Unticking re-enters this handler through its else branch, which
						// re-enables the controls. Because LOCK is re-entrant, that nested call
						// does not block on the lock held here.
						this.rc_checkBoxAutoPrintsActive.Checked = false;
						return;
					}

					this.rc_buttonAutoSelectAuto.Enabled = false;
					this.rc_checkBoxAutoOnlyHtml.Enabled = false;
					this.grid.SetEnabled(false);
					this.autoPrintManager = AutoPrintManager.CreateHandler(this, this, this.langHandler, this.languageCode, this.printLayouts, this.competition.DayNumber);
					this.autoPrintManager.Start(selectedCategories, false);
				}
				catch (Exception ex)
				{
					// Unticking on failure runs the same re-enabling path as a manual untick.
					this.rc_checkBoxAutoPrintsActive.Checked = false;
					this.Log("rc_checkBoxAutoPrintsActive_CheckedChanged()", ex);
				}
				finally
				{
					Monitor.Exit(LOCK);
				}
			}
			else
			{
				Monitor.Enter(LOCK);
				try
				{
					// Unticking gives the grid and the other auto controls back to the user and
					// stops the manager if one exists.
					this.rc_buttonAutoSelectAuto.Enabled = true;
					this.rc_checkBoxAutoOnlyHtml.Enabled = true;
					this.grid.SetEnabled(true);
					if (this.autoPrintManager != null)
						this.autoPrintManager.Stop();
				}
				catch (Exception ex)
				{
					// The log line notes which of grid and autoPrintManager were null when the
					// stop failed.
					string message = "rc_checkBoxAutoPrintsActive_CheckedChanged()2";
					if (this.grid == null)
						message += " grid is null";
					if (this.autoPrintManager == null)
						message += " autoPrintManager is null";
					this.Log(message, ex);
				}
				finally
				{
					Monitor.Exit(LOCK);
				}
			}

			this.Exit("rc_checkBoxAutoPrintsActive_CheckedChanged");
		}

		private void rc_checkBoxAutoOnlyHtml_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.started)
			{
				if (this.rc_checkBoxAutoOnlyHtml.Checked)
					this.rc_checkBoxAutoOnlyHtml.Checked = false;

				return; // Somehow the user managed to change this before competition was started
			}

			this.Entry("rc_checkBoxAutoOnlyHtml_CheckedChanged");

			// Same flow as the auto-print box, with three differences: it first requires a valid
			// HTML file from the current manager, it disables the other auto box, and it starts
			// the new manager with HTML-only mode true.
			if (this.rc_checkBoxAutoOnlyHtml.Checked)
			{
				Monitor.Enter(LOCK);
				try
				{
					// Validity is asked of the manager created at start or by an earlier toggle,
					// before the new manager replaces it below.
					if (!this.autoPrintManager.ValidHtmlFile())
					{
						Utilities.OkMessageBox(this.GetString("HTML_FILE_NOT_DEFINED.Text"), MessageBoxIcon.Information);
						this.rc_checkBoxAutoOnlyHtml.Checked = false;
						return;
					}

					// The user has asked for HTML printing to start
					List<AutoPrintCategory> selectedCategories = this.grid.GetCategoriesForAutoPrint();

					// Check that the user has chosen some categories
					if (selectedCategories.Count < 1)
					{
						Utilities.OkMessageBox(this.GetString("SELECT_CATEGORIES_FIRST.Text"), MessageBoxIcon.Information);
						this.rc_checkBoxAutoOnlyHtml.Checked = false;
						return;
					}

					this.rc_buttonAutoSelectAuto.Enabled = false;
					this.rc_checkBoxAutoPrintsActive.Enabled = false;
					this.grid.SetEnabled(false);
					this.autoPrintManager = AutoPrintManager.CreateHandler(this, this, this.langHandler, this.languageCode, this.printLayouts, this.competition.DayNumber);
					this.autoPrintManager.Start(selectedCategories, true);
				}
				catch (Exception ex)
				{
					this.rc_checkBoxAutoOnlyHtml.Checked = false;
					this.Log("rc_checkBoxAutoOnlyHtml_CheckedChanged()", ex);
				}
				finally
				{
					Monitor.Exit(LOCK);
				}
			}
			else
			{
				Monitor.Enter(LOCK);
				try
				{
					this.rc_buttonAutoSelectAuto.Enabled = true;
					this.rc_checkBoxAutoPrintsActive.Enabled = true;
					this.grid.SetEnabled(true);
					this.autoPrintManager.Stop();
				}
				catch (Exception ex)
				{
					this.Log("rc_checkBoxAutoOnlyHtml_CheckedChanged()2", ex);
				}
				finally
				{
					Monitor.Exit(LOCK);
				}
			}

			this.Exit("rc_checkBoxAutoOnlyHtml_CheckedChanged");
		}

		private void rc_buttonAutoSelectAuto_Click(object sender, EventArgs e)
		{
			// Asks the grid to toggle its automatic selections, showing the wait cursor meanwhile.
			// The click is ignored before start.
			this.Entry("rc_buttonAutoSelectAuto_Click");
			if (!this.started)
				return;

			this.Cursor = Cursors.WaitCursor;
			Monitor.Enter(LOCK);
			try
			{
				this.grid.SelectDeselectAuto();
			}
			catch (Exception ex)
			{
				this.Log("rc_buttonAutoSelectAuto_Click()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}
			this.Cursor = Cursors.Default;

			this.Exit("rc_buttonAutoSelectAuto_Click");
		}

		#region Cross-thread accesses tripping solution

		#region Definition of delegates

		/// <summary>
		/// Each delegate matches the helper of the same purpose below, so that helper can re-run
		/// itself on the UI thread through Control.Invoke with the same arguments.
		/// </summary>
		public delegate void DoClearCategories(bool deleteFiles);
		private delegate void DoAddCategory(CategoryWrapper cw, bool takeLock);
		private delegate void DoModifyCategory(int index, CategoryPrints cp, bool takeLock);
		private delegate int DoIndexOfCategory(CategoryWrapper cw, bool takeLock);
		private delegate int DoCategoryCount(bool takeLock);
		private delegate CategoryWrapper DoCategory(int index, bool updateAwards, long nowTicks, bool takeLock);
		private delegate CategoryPrints[] DoAllCategories();
		private delegate void DoCategoriesPrinted(PrintObject.Prints printType, TimeSpan now);
		private delegate void DoClearUI(bool listBoxOnly);
		private delegate AutoPrintServiceSettings DoGetLastFinishedPrintCountAndTime(int index, bool includeDns, PrintObject.Prints printType);
		private delegate bool DoPrintCategory(int index, bool html, string htmlFile, PrintSettings printSettings, PrintObject autoPrintObject, TimeSpan now, bool updateList);
		private delegate void DoSaveCategory(int index, int autoTime, int autoAmount, bool auto);

		#endregion

		/// <summary>
		/// Empties the list and the grid and hides the awards column by setting its width to 0.
		/// When deleteFiles is true it also empties the results folder. The column count check is
		/// needed because the awards column is removed while auto printing is disabled.
		/// </summary>
		private void ClearCategories(bool deleteFiles)
		{
			if (this.InvokeRequired)
			{ this.Invoke(new DoClearCategories(this.ClearCategories), new Object[1] { deleteFiles }); return; }

			this.Entry("ClearCategories");

			if (this.rc_checkedListBoxManualCategories.Columns.Count > 4)
				this.rc_checkedListBoxManualCategories.Columns[4].Width = 0;
			this.rc_checkedListBoxManualCategories.Items.Clear();
			this.rc_checkedListBoxManualCategories.Refresh();

			if (this.grid != null)
				this.grid.ClearGrid();

			if (deleteFiles)
				Utilities.ClearFolder(this.resultsFolder);

			this.Exit("ClearCategories");
		}

		/// <summary>
		/// Appends a wrapper after telling it the selected print. The first time a wrapper has
		/// awards, the awards column is shown at 80 pixels. The wrapper is then registered with the
		/// grid together with the auto settings file. takeLock lets a caller that already holds
		/// LOCK skip entering it again.
		/// </summary>
		private void AddCategory(CategoryWrapper cw, bool takeLock)
		{
			if (this.InvokeRequired)
			{ this.Invoke(new DoAddCategory(this.AddCategory), new Object[2] { cw, takeLock }); return; }

			this.Entry("AddCategory");

			if (takeLock)
				Monitor.Enter(LOCK);
			try
			{
				PrintObject printObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
				if (printObject != null)
					cw.SelectedPrint(printObject.Print);

				this.rc_checkedListBoxManualCategories.Items.Add(cw);

				// A width below 1 means the awards column is hidden. Once shown it stays visible
				// until ClearCategories hides it again.
				if (this.rc_checkedListBoxManualCategories.Columns[4].Width < 1 && cw.HasAwards)
					this.rc_checkedListBoxManualCategories.Columns[4].Width = 80;

				this.rc_checkedListBoxManualCategories.Refresh();

				if (this.grid != null)
					this.grid.Add(cw, true, this.autoSettingsFile);
			}
			finally
			{
				if (takeLock)
					Monitor.Exit(LOCK);
			}

			this.Exit("AddCategory");

		}

		/// <summary>
		/// Passes new CategoryPrints to the wrapper at index, together with the competition start
		/// time and the outsider setting, then reveals the awards column as AddCategory does.
		/// </summary>
		private void ModifyCategory(int index, CategoryPrints cp, bool takeLock)
		{
			if (this.InvokeRequired)
			{ this.Invoke(new DoModifyCategory(this.ModifyCategory), new Object[3] { index, cp, takeLock }); return; }

			this.Entry("ModifyCategory");

			if (takeLock)
				Monitor.Enter(LOCK);
			try
			{
				((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index]).UpdateCP(cp, this.competition.StartTime, this.includeOutsidersInResults);

				if (this.rc_checkedListBoxManualCategories.Columns[4].Width < 1 &&
				((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index]).HasAwards)
					this.rc_checkedListBoxManualCategories.Columns[4].Width = 80;

				this.rc_checkedListBoxManualCategories.Refresh();
			}
			finally
			{
				if (takeLock)
					Monitor.Exit(LOCK);
			}

			this.Exit("ModifyCategory");

		}

		/// <summary>
		/// Linear search using CategoryWrapper.Equals; NewResults passes a comparison wrapper built
		/// from the category and subcategory ids. Returns -1 when no row matches. On the Invoke
		/// path the boxed int result is unboxed by the cast.
		/// </summary>
		private int IndexOfCategory(CategoryWrapper cw, bool takeLock)
		{
			if (this.InvokeRequired)
			{ return (int)this.Invoke(new DoIndexOfCategory(this.IndexOfCategory), new Object[2] { cw, takeLock }); }

			this.Entry("IndexOfCategory");

			if (takeLock)
				Monitor.Enter(LOCK);
			try
			{
				for (int i = 0; i < this.rc_checkedListBoxManualCategories.Items.Count; i++)
				{
					if (cw.Equals((CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[i]))
					{
						this.Exit("IndexOfCategory");
						return i;
					}
				}
			}
			finally
			{
				if (takeLock)
					Monitor.Exit(LOCK);
			}

			this.Exit("IndexOfCategory");
			return -1;
		}

		/// <summary>
		/// Returns the row count. When called off the UI thread it reads the count on the UI thread
		/// through Invoke.
		/// </summary>
		private int CategoryCount(bool takeLock)
		{
			this.Entry("CategoryCount1");

			int retVal;
			if (this.InvokeRequired)
			{
				this.Entry("CategoryCount2");
				try
				{ retVal = (int)this.Invoke(new DoCategoryCount(this.CategoryCount), new Object[1] { takeLock }); }
				finally
				{ this.Exit("CategoryCount2"); }
			}
			else
			{
				this.Entry("CategoryCount3");

				if (takeLock)
					Monitor.Enter(LOCK);
				try
				{ retVal = this.rc_checkedListBoxManualCategories.Items.Count; }
				finally
				{
					if (takeLock)
						Monitor.Exit(LOCK);
					this.Exit("CategoryCount3");
				}
			}

			return retVal;
		}

		/// <summary>
		/// Returns the wrapper at index, or null when index is out of range. When updateAwards is
		/// true, it first updates the wrapper's awards state using nowTicks. On the Invoke path any
		/// exception is swallowed and null is returned.
		/// </summary>
		private CategoryWrapper Category(int index, bool updateAwards, long nowTicks, bool takeLock)
		{
			this.Entry("Category1");

			if (this.InvokeRequired)
			{
				this.Entry("Category2");
				try
				{
					object retVal = this.Invoke(new DoCategory(this.Category), new Object[4] { index, updateAwards, nowTicks, takeLock });
					if (retVal == null)
						return null;
					else
						return (CategoryWrapper)retVal;
				}
				catch (Exception e)
				{
					this.Exit("Category2 exception " + e.Message);
					return null;
				}
				finally
				{ this.Exit("Category2"); }
			}
			else
			{
				this.Entry("Category3");

				if (takeLock)
					Monitor.Enter(LOCK);
				try
				{
					if (index >= 0 && index < this.rc_checkedListBoxManualCategories.Items.Count)
					{
						CategoryWrapper cw = (CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index];
						if (updateAwards)
							cw.UpdateAwards(nowTicks);

						return cw;
					}
					else
						return null;
				}
				finally
				{
					if (takeLock)
						Monitor.Exit(LOCK);
					this.Exit("Category3");
				}
			}
		}

		/// <summary>
		/// Returns each row's CategoryPrints in list order, or null for an empty list. No lock is
		/// taken here; the caller PrintCategory already holds LOCK.
		/// </summary>
		private CategoryPrints[] AllCategories()
		{
			if (this.InvokeRequired)
			{
				object retVal = this.Invoke(new DoAllCategories(this.AllCategories));
				if (retVal == null)
					return null;
				else
					return (CategoryPrints[])retVal;
			}

			this.Entry("AllCategories");

			if (this.rc_checkedListBoxManualCategories.Items.Count < 1)
			{
				this.Exit("AllCategories");
				return null;
			}

			CategoryPrints[] cp = new CategoryPrints[this.rc_checkedListBoxManualCategories.Items.Count];
			int i = 0;
			foreach (CategoryWrapper cw in this.rc_checkedListBoxManualCategories.Items)
			{
				cp[i] = cw.CP;
				i++;
			}

			this.Exit("AllCategories");
			return cp;
		}

		/// <summary>
		/// Records a print of printType at time now on every row, then redraws the list.
		/// </summary>
		private void CategoriesPrinted(PrintObject.Prints printType, TimeSpan now)
		{
			if (this.InvokeRequired)
			{ this.Invoke(new DoCategoriesPrinted(this.CategoriesPrinted), new Object[2] { printType, now }); return; }

			this.Entry("CategoriesPrinted");

			foreach (object o in this.rc_checkedListBoxManualCategories.Items)
			{
				((CategoryWrapper)o).AddPrinted(printType, now);
			}
			this.rc_checkedListBoxManualCategories.Refresh();

			this.Exit("CategoriesPrinted");
		}
		#endregion

		/// <summary>
		/// Copies the auto-print time, amount and on/off flag into the wrapper at index, and saves
		/// it only when something differs; auto is stored as Auto 1 or 0. For example, the same
		/// time and amount with auto true and Auto already 1 causes no save. An index out of range
		/// is ignored.
		/// </summary>
		public void SaveCategory(int index, int autoTime, int autoAmount, bool auto)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(
					new DoSaveCategory(this.SaveCategory),
					new Object[4] { index, autoTime, autoAmount, auto });
				return;
			}


			this.Entry("SaveCategory");
			if (index >= 0 && index < this.rc_checkedListBoxManualCategories.Items.Count)
			{
				CategoryWrapper cw = (CategoryWrapper)this.rc_checkedListBoxManualCategories.Items[index];
				if (cw.AutoTime != autoTime || cw.AutoAmount != autoAmount ||
				(auto && cw.Auto == 0) || (!auto && cw.Auto == 1))
				{
					cw.AutoTime = autoTime;
					cw.AutoAmount = autoAmount;
					if (auto)
						cw.Auto = 1;
					else
						cw.Auto = 0;

					cw.Save();
				}
			}
			this.Exit("SaveCategory");
		}

		/// <summary>
		/// If the new data belongs to a different competition, the startup path, layouts and server
		/// address are copied under LOCK, and the client is turned off with its files cleared and
		/// started again on the new data. Otherwise localDb is replaced and the club-match handler
		/// refreshed. Ignored before start.
		/// </summary>
		public void UpdateLocalDatabase(LocalCompetitionData localDb)
		{
			if (!this.started)
				return;

			// While localDb is still null the else branch runs, so the data is stored without a
			// restart.
			if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb))
			{
				string applicationStartupPath = "";
				Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
				string cds = "";
				Monitor.Enter(LOCK);
				try
				{
					applicationStartupPath = this.applicationStartupPath;
					printLayouts = this.printLayouts;
					cds = this.serverIpAddress;
				}
				catch { }
				finally { Monitor.Exit(LOCK); }

				this.TurnClientOff(true, true);
				this.TurnClientOn(localDb, applicationStartupPath, printLayouts, cds);
			}
			else
			{
				Monitor.Enter(LOCK);
				try
				{
					this.localDb = localDb;
					this.CreateOrUpdateMatchHandler();
				}
				catch { }
				finally { Monitor.Exit(LOCK); }
			}
		}

		/// <summary>
		/// Main start path; all of its setup runs under LOCK. It derives relay mode from the
		/// competition type and shows the auto tab only for non-relay competitions. It shows the
		/// other-day button from the second competition day on and reloads print objects when
		/// needed. It then creates the results folder, the handlers and the grid, updates the
		/// engine owners, and finally reloads saved categories and the club-match handler. Any
		/// failure calls ClearMembers and returns a message; success returns an empty string.
		/// </summary>
		public string TurnClientOn(LocalCompetitionData localDb, string applicationStartupPath, Dictionary<string, Dictionary<int, int[]>> printLayouts, string serverIpAddress)
		{
			this.Entry("TurnClientOn");

			Monitor.Enter(LOCK);
			try
			{
				int oldDayCount = this.dayCount;
				bool prefsChanged = false;
				// The test reads the stored relay flag and day count before they are overwritten.
				// For example, a stored dayCount of 1 and localDb.dayCount of 3 make prefsChanged
				// true.
				if ((this.relay && localDb.competitionType != RelayCompetitionType) || (!this.relay && localDb.competitionType == RelayCompetitionType) || this.dayCount != localDb.dayCount)
					prefsChanged = true;
				this.dayCount = localDb.dayCount;
				this.relay = (localDb.competitionType == RelayCompetitionType);

				if (this.relay)
				{
					if (this.rc_tabControlPrints.TabPages.Contains(this.rc_tabPageAutoPrints))
						this.rc_tabControlPrints.TabPages.Remove(this.rc_tabPageAutoPrints);

					this.rc_checkBoxCombinedResults.Checked = false;
					this.rc_checkBoxCombinedResults.Visible = false;
				}
				else
				{
					if (!this.rc_tabControlPrints.TabPages.Contains(this.rc_tabPageAutoPrints))
						this.rc_tabControlPrints.TabPages.Add(this.rc_tabPageAutoPrints);

					this.rc_checkBoxCombinedResults.Visible = true;
				}

				// For example, competition day 1 hides the other-day button, while day 2 or later
				// shows it.
				if (Database.CurrentCompetitionDay.CompetitionDay < 2)
					this.rc_buttonOtherDayPrints.Visible = false;
				else
					this.rc_buttonOtherDayPrints.Visible = true;

				// oldDayCount repeats the day-count part of the prefsChanged test; either
				// condition, or layouts still null, triggers a reload.
				if (this.printLayouts == null || oldDayCount != localDb.dayCount || prefsChanged)
				{
					this.printLayouts = printLayouts;
					this.LoadPrintObjects();
				}

				this.serverIpAddress = serverIpAddress;
				this.localDb = localDb;
				this.competition = Competition.GetCompetition(this.localDb);

				this.applicationStartupPath = applicationStartupPath;
				try
				{
					// The folder is derived from the competition's date, name, start time and id,
					// so each competition has its own set of saved .cat files.
					this.resultsFolder = Utilities.ResolveAndCreateClientFolder(applicationStartupPath, "Results", localDb.competitionDate, localDb.competitionName, localDb.competitionStarttime, localDb.competitionId);
				}
				catch (Exception e)
				{
					this.Log("TurnClientOn", e);
					this.ClearMembers();
					return this.GetString("COULD_NOT_CREATE_RESULTS_FOLDER.Text");
				}

				// An existing disqualification handler is kept; a new one takes the language and
				// outsider setting current at this moment.
				if (this.disqProposalHandler == null)
					this.disqProposalHandler = DisqProposalPrintHandler.CreateHandler(
										this, this.languageCode, this.competition, this.includeOutsidersInResults);

				this.autoSettingsFile = this.resultsFolder + "autoprintsettings.xml";
				// A manager exists from start onward, so the HTML-only checkbox can call
				// ValidHtmlFile before auto printing is first switched on.
				this.autoPrintManager = AutoPrintManager.CreateHandler(this, this, this.langHandler, this.languageCode, this.printLayouts, this.competition.DayNumber);

				// The grid is created once and reused on later starts.
				if (this.grid == null)
					this.grid = new AutoPrintsGrid(this.rc_panelAutoPrintGrid,
				this.rc_groupBoxAutoprintCategories,
				this.langHandler,
				"Stringtable",
				this.languageCode, this);

				this.printSummaryToResults = true;

				// May throw exceptions
				try
				{
					this._manualPrintEngine.UpdateUserRightsOwner(this.localDb.userRightsOwner);
					this._autoPrintEngine.UpdateUserRightsOwner(this.localDb.userRightsOwner);
					// started becomes true before saved categories are loaded. A failure in
					// LoadSavedCategories is ignored and does not undo the start.
					this.started = true;
				}
				catch (Exception ex)
				{
					this.ClearMembers();
					return ex.Message;
				}

				try
				{
					this.LoadSavedCategories();
				}
				catch { }

				// Runs after start so the club-match handler receives the new localDb when the
				// language is "da".
				this.CreateOrUpdateMatchHandler();
				return "";
			}
			catch (Exception ex)
			{
				this.ClearMembers();
				return ex.Message;
			}
			finally
			{
				Monitor.Exit(LOCK);
				this.Exit("TurnClientOn");
			}
		}

		/// <summary>
		/// Stops and drops the auto-print manager when the program closes or saved files are
		/// cleared. It then clears the UI, touching the auto-print controls only when saved files
		/// are cleared, and resets the members, which marks the client as not started.
		/// </summary>
		public void TurnClientOff(bool clearSavedCategoryFiles, bool programClosing)
		{
			this.Entry("TurnClientOff");

			Monitor.Enter(LOCK);
			try
			{
				if (programClosing || clearSavedCategoryFiles)
				{
					if (this.autoPrintManager != null)
						this.autoPrintManager.Stop();
					this.autoPrintManager = null;
				}
				this.ClearUI(!clearSavedCategoryFiles);
				this.ClearMembers();
				if (clearSavedCategoryFiles && this.resultsFolder != "")
				{
					try
					{
						System.IO.Directory.Delete(this.resultsFolder, true);
					}
					catch
					{ }
				}
			}
			catch (Exception ex)
			{
				this.Log("TurnClientOff()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("TurnClientOff");
		}

		/// <summary>
		/// Always clears the list and the grid without deleting files. Unless listBoxOnly is true,
		/// it also unticks both auto boxes and re-enables every print control. The other-day button
		/// ends up hidden in both cases.
		/// </summary>
		private void ClearUI(bool listBoxOnly)
		{
			if (this.InvokeRequired)
			{ this.Invoke(new DoClearUI(this.ClearUI), new Object[1] { listBoxOnly }); return; }

			try
			{
				this.Entry("ClearUI");

				this.ClearCategories(false);

				if (!listBoxOnly)
				{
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
				this.Exit("ClearUI");

			}
			catch (Exception ex)
			{
				this.Log("ClearUI()", ex);
			}
		}


		/// <summary>
		/// Restores each *.cat file in the results folder as a row, marked for the finished-results
		/// print, recoloured and given the outsider setting. Each restored category is also
		/// registered with the disqualification handler as already printed. A null from
		/// CategoryWrapper.Load skips that file.
		/// </summary>
		private void LoadSavedCategories()
		{
			this.Entry("LoadSavedCategories");

			String[] files = null;
			try
			{
				files = System.IO.Directory.GetFiles(this.resultsFolder
				, @"*.cat");
			}
			catch (Exception ex)
			{
				this.Log("LoadSavedCategories()", ex);
			}

			if (files != null && files.Length > 0)
			{
				foreach (string file in files)
				{
					CategoryWrapper cw = CategoryWrapper.Load(file);
					if (cw != null)
					{
						cw.SelectedPrint(PrintObject.Prints.EFinished);
						cw.UpdateColors(this.backColor, this.textColor);
						cw.UpdateIncludeOutsidersInResults(this.includeOutsidersInResults);
						// takeLock is false because the caller, TurnClientOn, already holds LOCK.
						this.AddCategory(cw, false);

						if (this.disqProposalHandler != null)
							this.disqProposalHandler.AddToPrintedDisqProposals(cw.CP);
					}
				}
			}

			this.Exit("LoadSavedCategories");
		}

		/// <summary>
		/// Resets the per-competition state and marks the client as stopped. The print engines, the
		/// grid, db, the layouts and the day-count and relay settings are kept.
		/// </summary>
		private void ClearMembers()
		{
			this.Entry("ClearMembers");

			this.localDb = null;
			this.competition = null;
			this.applicationStartupPath = "";
			this.resultsFolder = "";
			this.disqProposalHandler = null;
			this.printSummaryToResults = false;
			this.started = false;
			this.matchHandler = null;

			this.Exit("ClearMembers");
		}

		/// <summary>
		/// Compares the server's category timestamps with the listed rows and returns what to
		/// fetch: categories whose server stamp is newer, plus server categories not yet listed.
		/// Returns null when there is nothing to fetch or no server data. Example: server {A:5,
		/// B:9, C:1} with rows A(5) and B(7) gives B as stale and C as new, so the result is [B,
		/// C].
		/// </summary>
		public FetchData[] GetInterestingResults(Dictionary<string, long> serverData)
		{
			this.Entry("GetInterestingResults");

			if (serverData == null || serverData.Count < 1)
			{
				this.Exit("GetInterestingResults");
				return null;
			}

			// Matched names are removed from this working copy, so the keys left at the end are
			// the categories not yet listed. serverData itself stays intact for the reset case
			// below.
			Dictionary<string, long> serverDataCopy = new Dictionary<string, long>(serverData);

			List<FetchData> interesting = new List<FetchData>();

			try
			{
				TimeSpan now = DateTime.Now.TimeOfDay;
				long nowTicks = now.Ticks;

				int j = this.CategoryCount(true);
				for (int i = 0; i < j; i++)
				{
					// updateAwards true refreshes each wrapper's awards state against the current
					// time while the list is scanned.
					CategoryWrapper cw = this.Category(i, true, nowTicks, true);

					long serverDateTime;
					if (serverDataCopy.TryGetValue(cw.CatName, out serverDateTime))
					{
						serverDataCopy.Remove(cw.CatName);
						if (serverDateTime > cw.TimeStamp)
						{
							//we have an out-of-date category
							interesting.Add(new FetchData(DataStatus.Types.ObriRio, cw.CatName));
						}
					}
					else
					{
						//server has lost this category (database changed)
						//add all the categories to the listing

						lock (this.LOCK)
						{
							// A listed category is missing on the server. ClearCategories(true)
							// also empties the results folder, then every server category is
							// requested from scratch.
							this.ClearCategories(true);
						}

						foreach (string catName in serverData.Keys)
						{
							interesting.Add(new FetchData(DataStatus.Types.ObriRio, catName));
						}

						return interesting.ToArray();
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("GetInterestingResults()", ex);
			}

			// After the scan, or after an exception part-way through it, every server name not yet
			// matched is requested.
			foreach (string catName in serverDataCopy.Keys)
			{
				interesting.Add(new FetchData(DataStatus.Types.ObriRio, catName));
			}

			this.Exit("GetInterestingResults");

			if (interesting.Count > 0)
				return interesting.ToArray();
			else
				return null;
		}

		/// <summary>
		/// For each CategoryPrints, finds the row by category and subcategory id. An existing row
		/// is updated and offered to disqualification-proposal auto printing. A missing one is
		/// appended and recorded with the proposal handler. Ignored when results is null or the
		/// client is not running.
		/// </summary>
		public void NewResults(List<CategoryPrints> results)
		{
			this.Entry("NewResults");

			if (results == null)
			{
				this.Exit("NewResults");
				return;
			}

			try
			{
				if (!this.IsRunning)
					return;

				foreach (CategoryPrints curr in results)
				{
					CategoryWrapper cwTMP = CategoryWrapper.CreateComparisonWrapper(curr.CategoryId, curr.SubCategoryId);

					int index = this.IndexOfCategory(cwTMP, true);

					if (index >= 0)
					{
						this.ModifyCategory(index, curr, true);
						this.PrintDisqProposal(curr);
					}
					else
					{
						// The current count is the position the new row takes when it is appended.
						index = this.CategoryCount(true);

						cwTMP = new CategoryWrapper(curr.CategoryId, curr.SubCategoryId, curr.Name, curr.IsSubcategory, curr, this.resultsFolder, index, curr.TotalCount, this.backColor, this.textColor, this.competition.StartTime, this.includeOutsidersInResults);

						this.AddCategory(cwTMP, true);
						this.AddToDisqProposal(curr);
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("NewResults()", ex);
			}
		}

		/// <summary>
		/// Prints the checked categories with the selected print object. It requests settings,
		/// applies the new-page and combined ticks and the club-match handler, and runs the print.
		/// Afterwards each checked row is stamped with the print type and the current time of day.
		/// </summary>
		private void DoManualPrint()
		{
			this.Entry("DoManualPrint");

			Monitor.Enter(LOCK);
			try
			{
				PrintObject printObject = (PrintObject)this.rc_comboBoxManualPrints.SelectedItem;
				if (this.rc_checkedListBoxManualCategories.CheckedItems == null ||
				this.rc_checkedListBoxManualCategories.CheckedItems.Count < 1)
				{
					// Prints that are not category based go ahead even when no row is checked.
					if (printObject.CategoryBasedPrint)
						return;
				}

				this.Cursor = Cursors.WaitCursor;

				PrintSettings printSettings = this.ShowAndGetPrintSettings(printObject, false);
				if (printSettings == null)
				{
					this.Cursor = Cursors.Default;
					return; // Did not create any valid print settings
				}
				// The ticks are copied into the settings after the dialog returns, so they replace
				// whatever values the dialog set for these two fields.
				printSettings.requireNewPage = this.rc_checkBoxNewPage.Checked;
				printSettings.combined = this.rc_checkBoxCombinedResults.Checked;
				DateTime now = DateTime.Now;

				printSettings.matchHandler = this.GetMatchHandler(printObject);
				this.DoPrintObject(printObject, printSettings);

				//Add printed to each index wrapper
				for (int i = 0; i < this.rc_checkedListBoxManualCategories.CheckedItems.Count; i++)
				{
					((CategoryWrapper)this.rc_checkedListBoxManualCategories.CheckedItems[i]).AddPrinted(printObject.Print, now.TimeOfDay);
				}

				// Rows are unchecked after a printer print only while usingPrerace is false; the
				// CompetitionDatabase start sets it to true.
				if (printSettings.PrintType == PrintTypePrinter && !this.usingPrerace)
				{ // Uncheck after doing manual printer print
					foreach (Object o in this.rc_checkedListBoxManualCategories.Items)
					{
						((CategoryWrapper)o).Checked = false;
					}
				}

				this.rc_checkedListBoxManualCategories.Refresh();
			}
			catch (Exception ex)
			{
				this.Log("DoManualPrint()", ex);
			}
			finally
			{
				Monitor.Exit(LOCK);
			}

			this.Exit("DoManualPrint");
		}

		/// <summary>
		/// Runs the print and reports the result. An error shows the print object's error text, and
		/// cancel only restores the cursor. When no printer is installed, or after a finished HTML
		/// or file output, a message box is shown.
		/// </summary>
		private void DoPrintObject(PrintObject printObject, PrintSettings printSettings)
		{
			int retVal = printObject.PrintYourself(printSettings);
			if (retVal == PrintErrorCode)
			{ // Something went wrong
				this.Cursor = Cursors.Default;

				// ObriRioPro codes have prefix "ObriRioPro".
				if (printObject.LastError.StartsWith("ObriRioPro"))
				{
					// Substring(11) drops exactly the 11-character "ObriRioPro" prefix before the
					// text is shown as information.
					Utilities.OkMessageBox(printObject.LastError.Substring(11), MessageBoxIcon.Information);
				}
				else
				{
					Utilities.OkMessageBox(this.GetString("UNDEFINED_ERROR_IN_PRINTING.Text") + printObject.LastError, MessageBoxIcon.Error);
				}
			}
			else if (retVal == PrintNoPrinterCode)
			{
				this.Cursor = Cursors.Default;

				Utilities.OkMessageBox(this.GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Error);
			}
			else if (retVal == PrintCancelledCode)
			{
				this.Cursor = Cursors.Default;
			}
			else
			{
				this.Cursor = Cursors.Default;
				int type;
				string file;
				// The HTML-or-file test uses the type returned by PrintObjectManager rather than
				// the radio buttons; the file path returned through out is not used here.
				type = PrintObjectManager.GetPrintType(out file, false, this, this);
				if (type == PrintTypeHtml || type == PrintTypeFile)
				{
					Utilities.OkMessageBox(this.GetString("READY.Text"), MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Will show the print settings for the PrintObject and
		/// return the selected settings.
		/// </summary>
		/// <param name="po">PrintObject for which settings are wanted</param>
		/// <param name="autoPrint">If true the AutoPrintEngine will be used instead of the ManualPrintEngine</param>
		/// <returns>Selected settings or null</returns>
		public PrintSettings ShowAndGetPrintSettings(PrintObject po, bool autoPrint)
		{
			this.Entry("ShowAndGetPrintSettings");

			try
			{
				// Auto prints use the auto engine and all others the manual engine. inUse tells
				// the dialog that auto printing is running. The null category list, null day and
				// print type 0 take the places where the other-day path passes its chosen
				// categories, day and print method. Returns null if the call throws.
				PrintEngine printEngine = autoPrint ? this._autoPrintEngine : this._manualPrintEngine;

				bool inUse = false;
				if (this.rc_checkBoxAutoPrintsActive.Checked || this.rc_checkBoxAutoOnlyHtml.Checked)
				{
					inUse = true;
				}

				return PrintObjectManager.ShowAndGetPrintSettings(po, autoPrint
			, this.localDb, this.db, this.printSummaryToResults, this.bigSize, inUse
			, this.competition, this.applicationStartupPath, printEngine, this, this, this.dayCount, this.relay, null,
			null, 0, this.printLayouts, this);
			}
			catch (Exception ex)
			{
				this.Log("ShowAndGetPrintSettings", ex);
			}
			finally
			{
				this.Exit("ShowAndGetPrintSettings");
			}

			return null;
		}

		/// <summary>
		/// Generic print function.
		/// </summary>
		/// <param name="printSettings">Settings for the print</param>
		/// <param name="autoPrintObject">Print object to use</param>
		/// <returns>true if print was completed, false otherwise</returns>
		public bool Print(PrintSettings printSettings, PrintObject autoPrintObject)
		{
			this.Entry("Print");

			try
			{
				// Unlike DoPrintObject, failures are logged rather than shown in a message box,
				// and a cancel returns false without logging. Any other code returns true.
				int retVal = autoPrintObject.PrintYourself(printSettings);
				if (retVal == PrintErrorCode)
				{ // Something went wrong

					// ObriRioPro codes have prefix "ObriRioPro".
					if (autoPrintObject.LastError.StartsWith("ObriRioPro"))
					{
						this.Log("Print()", new Exception("error: " + autoPrintObject.LastError.Substring(11)));
					}
					else
					{
						this.Log("Print()", new Exception("error: " + this.GetString("UNDEFINED_ERROR_IN_PRINTING.Text") + autoPrintObject.LastError));
					}
				}
				else if (retVal == PrintNoPrinterCode)
				{
					this.Log("Print()", new Exception("error: " + this.GetString("PRINTER_NOT_INSTALLED.Text")));
				}
				else if (retVal != PrintCancelledCode)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				this.Log("Print()", ex);
			}
			finally
			{
				this.Exit("Print");
			}

			return false;
		}

		private void CreateOrUpdateMatchHandler()
		{
			// Only for language code "da": creates the handler from localDb, or passes it the new
			// localDb. Failures are ignored, leaving matchHandler unchanged.
			if (this.languageCode == "da")
			{
				try
				{
					if (this.matchHandler == null)
						this.matchHandler = new MatchHandler(this.localDb);
					else
						this.matchHandler.UpdateLocalDatabase(this.localDb);
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// This method and PrintDisqProposal forward to the disqualification handler under LOCK, do
		/// nothing when it is null, and log errors instead of throwing them.
		/// </summary>
		private void AddToDisqProposal(CategoryPrints cp)
		{
			Monitor.Enter(this.LOCK);
			try
			{
				if (this.disqProposalHandler != null)
					this.disqProposalHandler.AddToPrintedDisqProposals(cp);
			}
			catch (Exception ex)
			{
				this.Log("AddToDisqProposal", ex);
			}
			finally
			{
				Monitor.Exit(this.LOCK);
			}
		}

		private void PrintDisqProposal(CategoryPrints cp)
		{
			Monitor.Enter(this.LOCK);
			try
			{
				if (this.disqProposalHandler != null)
					this.disqProposalHandler.AutoPrintDisqProposal(cp);
			}
			catch (Exception ex)
			{
				this.Log("PrintDisqProposal", ex);
			}
			finally
			{
				Monitor.Exit(this.LOCK);
			}
		}

		private MatchHandler GetMatchHandler(PrintObject po)
		{
			// Returns a club-match handler only for the four club-match print types, and null for
			// every other print.
			this.Entry("GetMatchHandler");

			try
			{
				if (po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRio || po.Print == PrintObject.Prints.EDanishClubMatchPoints ||
				po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRioLowDivision || po.Print == PrintObject.Prints.EDanishClubMatchPointsLowDivision)
				{
					// The two low-division variants set highDivision to false; the other two
					// club-match types keep it true.
					bool highDivision = true;

					if (po.Print == PrintObject.Prints.EDanishClubMatchPointsLowDivision || po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRioLowDivision)
						highDivision = false;

					// Without a stored handler, a temporary one reads the matches from db and is
					// returned but not kept. With a stored handler, matches are re-read over a new
					// connection to the server address.
					if (this.matchHandler == null)
					{
						MatchHandler mh = new MatchHandler(this.db);
						string retMsg = mh.ReadMatches(this.db, highDivision);
						// A non-empty ReadMatches result counts as failure: a fixed message is
						// shown, the result is logged and null is returned.
						if (retMsg != "")
						{
							Utilities.OkMessageBox("Kan ikke udskrive match resultatet. Fejl: " + retMsg, MessageBoxIcon.Information);
							this.FireLog("GetMatchHandler() ReadMatches() returned " + retMsg);
							return null;
						}
						return mh;
					}
					else
					{
						string retMsg = this.matchHandler.ReadMatches(new CompetitionDatabase(this.serverIpAddress), highDivision);
						if (retMsg != "")
						{
							Utilities.OkMessageBox("Kan ikke udskrive match resultater. Der er muligvis ikke adgang til databasen. Prøv igen om lidt.", MessageBoxIcon.Information);
							this.FireLog("GetMatchHandler() ReadMatches() returned " + retMsg);
							return null;
						}
						return this.matchHandler;
					}
				}
			}
			finally
			{
				this.Exit("GetMatchHandler");
			}

			return null;
		}

		/// <summary>
		/// (Re)loads print objects, i.e. editions of
		/// PrintObject classes to all the user settable
		/// print combos.
		/// </summary>
		private void LoadPrintObjects()
		{
			// Refills the combo from the active prints section, offering multi-day prints when
			// dayCount is above 1 and passing the relay flag and layouts. It then selects the
			// first item, which fires PrintTypeChanged when the index changes.
			this.Entry("LoadPrintObjects");

			PrintObject.LoadPrintsToCombo(this.rc_comboBoxManualPrints, PrintSettingsForm.GetActivePrintsSection(), this.dayCount > 1, this.relay, this, this.printLayouts, null);
			this.rc_comboBoxManualPrints.SelectedIndex = 0;

			this.Exit("LoadPrintObjects");
		}

		/// <summary>
		/// Service call for auto printing. It fills an AutoPrintServiceSettings with the row's last
		/// printed count, last printed time and current finished count for the given print type.
		/// retval is set true only when the row exists; before start the default object is
		/// returned.
		/// </summary>
		public AutoPrintServiceSettings GetLastFinishedPrintCountAndTime(int index, bool includeDns, PrintObject.Prints printType)
		{
			if (this.InvokeRequired)
			{
				Object retVal = this.Invoke(new DoGetLastFinishedPrintCountAndTime(this.GetLastFinishedPrintCountAndTime), new Object[3] { index, includeDns, printType });
				if (retVal == null)
					return null;
				else
					return (AutoPrintServiceSettings)retVal;
			}

			// Created before the lock, so the not-started return has an object to hand back.
			AutoPrintServiceSettings returnObject = new AutoPrintServiceSettings();

			this.Entry("GetLastFinishedPrintCountAndTime");

			Monitor.Enter(this.LOCK);
			try
			{
				if (this.localDb == null)
				{ // Not started
					return returnObject;
				}

				// takeLock is false because LOCK is already held here.
				CategoryWrapper cw = this.Category(index, false, 0L, false);
				if (cw != null)
				{
					cw.GetLastFinishedPrintCountAndTime(out returnObject.lastPrintedCount, out returnObject.lastPrintedTime, out returnObject.currentFinishedCount, includeDns, printType);
					returnObject.retval = true;
				}
			}
			catch (Exception ex)
			{
				this.Log("GetLastFinishedPrintCountAndTime()", ex);
			}
			finally
			{
				Monitor.Exit(this.LOCK);
				this.Exit("GetLastFinishedPrintCountAndTime");
			}

			return returnObject;
		}

		/// <summary>
		/// Auto-print entry point. In HTML mode it writes all rows to htmlFile, using file output
		/// for the four IOF XML print types and HTML output otherwise. In printer mode it prints
		/// the single row at index directly on a new page and, when updateList is true, stamps that
		/// row as printed. Returns false when not started, when there is nothing to print or when
		/// the print fails.
		/// </summary>
		public bool PrintCategory(int index, bool html, string htmlFile, PrintSettings printSettings, PrintObject autoPrintObject, TimeSpan now, bool updateList)
		{
			this.Entry("PrintCategory");

			if (this.InvokeRequired)
			{
				// Invoke runs the call on the UI thread, and the boxed bool result is unboxed.
				return (bool)this.Invoke(new DoPrintCategory(this.PrintCategory), new Object[7] { index, html, htmlFile, printSettings, autoPrintObject, now, updateList });
			}

			Monitor.Enter(this.LOCK);
			try
			{
				if (this.localDb == null)
				{ // Not started
					return false;
				}

				if (html)
				{
					CategoryPrints[] allCat = this.AllCategories();
					if (allCat == null || allCat.Length < 1)
					{
						return false;
					}

					printSettings.CatsToPrint = allCat;
					printSettings.FilePath = htmlFile;
					printSettings.directPrint = true;
					if (autoPrintObject.Print == PrintObject.Prints.EIOF || autoPrintObject.Print == PrintObject.Prints.EIOF3 || autoPrintObject.Print == PrintObject.Prints.ECourseIofXml || autoPrintObject.Print == PrintObject.Prints.ECourseIofXml3)
						printSettings.PrintType = PrintTypeFile;
					else
						printSettings.PrintType = PrintTypeHtml;
					// Marks the settings as an HTML-timed print; it is set for both the HTML and
					// the file output chosen above.
					printSettings.TimeToHtmlPrint = true;
					if (this.Print(printSettings, autoPrintObject))
					{
						return true;
					}
				}
				else
				{
					CategoryWrapper cw = this.Category(index, false, 0L, false);
					if (cw == null || cw.CP == null)
					{
						return false;
					}
					CategoryPrints[] cp = new CategoryPrints[1];
					cp[0] = cw.CP;
					printSettings.CatsToPrint = cp;
					if (autoPrintObject.Print == PrintObject.Prints.EMultiDayResults)
						printSettings.CatsToPrint = ResultsCombiner.CombineCategories(cp, null, false, false);
					printSettings.directPrint = true;
					printSettings.PrintType = PrintTypePrinter;
					printSettings.requireNewPage = true;
					if (this.Print(printSettings, autoPrintObject))
					{
						if (updateList)
						{
							cw.AddPrinted(autoPrintObject.Print, now);
							this.rc_checkedListBoxManualCategories.Refresh();
						}
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				this.Log("PrintCategory()", ex);
			}
			finally
			{
				Monitor.Exit(this.LOCK);
				this.Exit("PrintCategory");
			}

			return false;
		}

		#endregion public

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private TabPage rc_tabPageAutoPrints;
		private TabPage rc_tabPagePrints;
		private TabControl rc_tabControlPrints;
		private TableLayoutPanel rc_tableLayoutPanelManualMain;
		private GroupBox rc_groupBoxManualCategories;
		private TableLayoutPanel rc_tableLayoutPanelManualCategories;
		private Button rc_buttonManualSelectCategories;
		private GroupBox rc_groupBoxManualPrints;
		private FlowLayoutPanel rc_flowLayoutPanelManualPrints;
		private Label rc_labelManualPrint;
		private ComboBox rc_comboBoxManualPrints;
		private RadioButton rc_radioButtonManualPrintPrinter;
		private RadioButton rc_radioButtonManualPrintPreview;
		private RadioButton rc_radioButtonManualPrintHtml;
		private RadioButton rc_radioButtonManualPrintFile;
		private Button rc_buttonManualPrint;
		private PictureBox rc_pictureBoxHelp;
		private Button rc_buttonPrintSettings;
		private ToolTip toolTip;
		private FlowLayoutPanel rc_flowLayoutPanelSettings;
		private CheckBox rc_checkBoxNewPage;
		/// <summary>
		/// A ListView with check boxes, not a CheckedListBox. Its items are CategoryWrapper
		/// objects, which the casts throughout the class rely on.
		/// </summary>
		private ListView rc_checkedListBoxManualCategories;
		private ColumnHeader rc_columnHeaderCategory;
		private ColumnHeader rc_columnHeaderTotal;
		private ColumnHeader rc_columnHeaderFinished;
		private ColumnHeader rc_columnHeaderPrinted;
		private FlowLayoutPanel rc_flowLayoutPanelButtons;
		private Button rc_buttonSelectRed;
		private Button rc_buttonSelectUnprintedReady;
		private TableLayoutPanel rc_tableLayoutPanelAutoMain;
		private CheckBox rc_checkBoxAutoPrintsActive;
		private GroupBox rc_groupBoxAutoprintCategories;
		private Panel rc_panelAutoPrintGrid;
		private Button rc_buttonAutoSelectAuto;
		private TableLayoutPanel rc_tableLayoutPanelCheckboxes;
		private CheckBox rc_checkBoxAutoOnlyHtml;
		private ColumnHeader rc_columnHeaderAwards;
		private CheckBox rc_checkBoxCombinedResults;
		private Button rc_buttonOtherDayPrints;

		/// <summary>
		/// Disposes the component container that holds the tooltip; the base class disposes the
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the two-tab layout, applies the localized resources and wires every event
		/// handler. The printer radio button starts checked, and the list is a details view with
		/// check boxes and single selection. The five columns are added in the order category,
		/// total, finished, printed, awards, which is why the awards column is index 4.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsControl));
			this.rc_tabControlPrints = new TabControl();
			this.rc_tabPagePrints = new TabPage();
			this.rc_tableLayoutPanelManualMain = new TableLayoutPanel();
			this.rc_groupBoxManualCategories = new GroupBox();
			this.rc_tableLayoutPanelManualCategories = new TableLayoutPanel();
			this.rc_checkedListBoxManualCategories = new ListView();
			this.rc_columnHeaderCategory = new ColumnHeader();
			this.rc_columnHeaderTotal = new ColumnHeader();
			this.rc_columnHeaderFinished = new ColumnHeader();
			this.rc_columnHeaderPrinted = new ColumnHeader();
			this.rc_columnHeaderAwards = new ColumnHeader();
			this.rc_flowLayoutPanelButtons = new FlowLayoutPanel();
			this.rc_buttonManualSelectCategories = new Button();
			this.rc_buttonSelectRed = new Button();
			this.rc_buttonSelectUnprintedReady = new Button();
			this.rc_groupBoxManualPrints = new GroupBox();
			this.rc_flowLayoutPanelManualPrints = new FlowLayoutPanel();
			this.rc_labelManualPrint = new Label();
			this.rc_comboBoxManualPrints = new ComboBox();
			this.rc_radioButtonManualPrintPrinter = new RadioButton();
			this.rc_radioButtonManualPrintPreview = new RadioButton();
			this.rc_radioButtonManualPrintHtml = new RadioButton();
			this.rc_radioButtonManualPrintFile = new RadioButton();
			this.rc_buttonManualPrint = new Button();
			this.rc_checkBoxNewPage = new CheckBox();
			this.rc_checkBoxCombinedResults = new CheckBox();
			this.rc_buttonPrintSettings = new Button();
			this.rc_buttonOtherDayPrints = new Button();
			this.rc_pictureBoxHelp = new PictureBox();
			this.rc_flowLayoutPanelSettings = new FlowLayoutPanel();
			this.rc_tabPageAutoPrints = new TabPage();
			this.rc_tableLayoutPanelAutoMain = new TableLayoutPanel();
			this.rc_groupBoxAutoprintCategories = new GroupBox();
			this.rc_buttonAutoSelectAuto = new Button();
			this.rc_panelAutoPrintGrid = new Panel();
			this.rc_tableLayoutPanelCheckboxes = new TableLayoutPanel();
			this.rc_checkBoxAutoPrintsActive = new CheckBox();
			this.rc_checkBoxAutoOnlyHtml = new CheckBox();
			this.toolTip = new ToolTip(this.components);
			this.rc_tabControlPrints.SuspendLayout();
			this.rc_tabPagePrints.SuspendLayout();
			this.rc_tableLayoutPanelManualMain.SuspendLayout();
			this.rc_groupBoxManualCategories.SuspendLayout();
			this.rc_tableLayoutPanelManualCategories.SuspendLayout();
			this.rc_flowLayoutPanelButtons.SuspendLayout();
			this.rc_groupBoxManualPrints.SuspendLayout();
			this.rc_flowLayoutPanelManualPrints.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rc_pictureBoxHelp)).BeginInit();
			this.rc_tabPageAutoPrints.SuspendLayout();
			this.rc_tableLayoutPanelAutoMain.SuspendLayout();
			this.rc_groupBoxAutoprintCategories.SuspendLayout();
			this.rc_tableLayoutPanelCheckboxes.SuspendLayout();
			this.SuspendLayout();

			this.rc_tabControlPrints.Controls.Add(this.rc_tabPagePrints);
			this.rc_tabControlPrints.Controls.Add(this.rc_tabPageAutoPrints);
			resources.ApplyResources(this.rc_tabControlPrints, "rc_tabControlPrints");
			this.rc_tabControlPrints.Name = "rc_tabControlPrints";
			this.rc_tabControlPrints.SelectedIndex = 0;

			this.rc_tabPagePrints.BackColor = SystemColors.Control;
			this.rc_tabPagePrints.Controls.Add(this.rc_tableLayoutPanelManualMain);
			resources.ApplyResources(this.rc_tabPagePrints, "rc_tabPagePrints");
			this.rc_tabPagePrints.Name = "rc_tabPagePrints";

			resources.ApplyResources(this.rc_tableLayoutPanelManualMain, "rc_tableLayoutPanelManualMain");
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_groupBoxManualCategories, 0, 0);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_groupBoxManualPrints, 1, 0);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_pictureBoxHelp, 2, 1);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_flowLayoutPanelSettings, 2, 0);
			this.rc_tableLayoutPanelManualMain.Name = "rc_tableLayoutPanelManualMain";

			resources.ApplyResources(this.rc_groupBoxManualCategories, "rc_groupBoxManualCategories");
			this.rc_groupBoxManualCategories.Controls.Add(this.rc_tableLayoutPanelManualCategories);
			this.rc_groupBoxManualCategories.Name = "rc_groupBoxManualCategories";
			this.rc_tableLayoutPanelManualMain.SetRowSpan(this.rc_groupBoxManualCategories, 2);
			this.rc_groupBoxManualCategories.TabStop = false;

			resources.ApplyResources(this.rc_tableLayoutPanelManualCategories, "rc_tableLayoutPanelManualCategories");
			this.rc_tableLayoutPanelManualCategories.Controls.Add(this.rc_checkedListBoxManualCategories, 0, 0);
			this.rc_tableLayoutPanelManualCategories.Controls.Add(this.rc_flowLayoutPanelButtons, 0, 1);
			this.rc_tableLayoutPanelManualCategories.Name = "rc_tableLayoutPanelManualCategories";

			resources.ApplyResources(this.rc_checkedListBoxManualCategories, "rc_checkedListBoxManualCategories");
			this.rc_checkedListBoxManualCategories.CheckBoxes = true;
			this.rc_checkedListBoxManualCategories.Columns.AddRange(new ColumnHeader[] {
				this.rc_columnHeaderCategory,
				this.rc_columnHeaderTotal,
				this.rc_columnHeaderFinished,
				this.rc_columnHeaderPrinted,
				this.rc_columnHeaderAwards});
			this.rc_checkedListBoxManualCategories.GridLines = true;
			this.rc_checkedListBoxManualCategories.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.rc_checkedListBoxManualCategories.MultiSelect = false;
			this.rc_checkedListBoxManualCategories.Name = "rc_checkedListBoxManualCategories";
			this.rc_checkedListBoxManualCategories.UseCompatibleStateImageBehavior = false;
			this.rc_checkedListBoxManualCategories.View = View.Details;

			resources.ApplyResources(this.rc_columnHeaderCategory, "rc_columnHeaderCategory");
			resources.ApplyResources(this.rc_columnHeaderTotal, "rc_columnHeaderTotal");
			resources.ApplyResources(this.rc_columnHeaderFinished, "rc_columnHeaderFinished");
			resources.ApplyResources(this.rc_columnHeaderPrinted, "rc_columnHeaderPrinted");
			resources.ApplyResources(this.rc_columnHeaderAwards, "rc_columnHeaderAwards");

			resources.ApplyResources(this.rc_flowLayoutPanelButtons, "rc_flowLayoutPanelButtons");
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonManualSelectCategories);
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonSelectRed);
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonSelectUnprintedReady);
			this.rc_flowLayoutPanelButtons.Name = "rc_flowLayoutPanelButtons";

			resources.ApplyResources(this.rc_buttonManualSelectCategories, "rc_buttonManualSelectCategories");
			this.rc_buttonManualSelectCategories.MinimumSize = new Size(190, 0);
			this.rc_buttonManualSelectCategories.Name = "rc_buttonManualSelectCategories";
			this.rc_buttonManualSelectCategories.UseVisualStyleBackColor = true;
			this.rc_buttonManualSelectCategories.Click += new EventHandler(this.buttonManualSelectCategories_Click);

			resources.ApplyResources(this.rc_buttonSelectRed, "rc_buttonSelectRed");
			this.rc_buttonSelectRed.MinimumSize = new Size(190, 0);
			this.rc_buttonSelectRed.Name = "rc_buttonSelectRed";
			this.rc_buttonSelectRed.UseVisualStyleBackColor = true;
			this.rc_buttonSelectRed.Click += new EventHandler(this.rc_buttonSelectRed_Click);

			resources.ApplyResources(this.rc_buttonSelectUnprintedReady, "rc_buttonSelectUnprintedReady");
			this.rc_buttonSelectUnprintedReady.MinimumSize = new Size(250, 25);
			this.rc_buttonSelectUnprintedReady.Name = "rc_buttonSelectUnprintedReady";
			this.rc_buttonSelectUnprintedReady.UseVisualStyleBackColor = true;
			this.rc_buttonSelectUnprintedReady.Click += new EventHandler(this.rc_buttonSelectUnprintedReady_Click);

			resources.ApplyResources(this.rc_groupBoxManualPrints, "rc_groupBoxManualPrints");
			this.rc_groupBoxManualPrints.Controls.Add(this.rc_flowLayoutPanelManualPrints);
			this.rc_groupBoxManualPrints.Name = "rc_groupBoxManualPrints";
			this.rc_tableLayoutPanelManualMain.SetRowSpan(this.rc_groupBoxManualPrints, 2);
			this.rc_groupBoxManualPrints.TabStop = false;

			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_labelManualPrint);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_comboBoxManualPrints);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintPrinter);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintPreview);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintHtml);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintFile);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonManualPrint);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_checkBoxNewPage);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_checkBoxCombinedResults);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonPrintSettings);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonOtherDayPrints);
			resources.ApplyResources(this.rc_flowLayoutPanelManualPrints, "rc_flowLayoutPanelManualPrints");
			this.rc_flowLayoutPanelManualPrints.Name = "rc_flowLayoutPanelManualPrints";

			resources.ApplyResources(this.rc_labelManualPrint, "rc_labelManualPrint");
			this.rc_labelManualPrint.MinimumSize = new Size(150, 0);
			this.rc_labelManualPrint.Name = "rc_labelManualPrint";

			this.rc_comboBoxManualPrints.DropDownHeight = 395;
			this.rc_comboBoxManualPrints.DropDownStyle = ComboBoxStyle.DropDownList;
			this.rc_comboBoxManualPrints.DropDownWidth = 240;
			this.rc_comboBoxManualPrints.FormattingEnabled = true;
			resources.ApplyResources(this.rc_comboBoxManualPrints, "rc_comboBoxManualPrints");
			this.rc_comboBoxManualPrints.MinimumSize = new Size(180, 0);
			this.rc_comboBoxManualPrints.Name = "rc_comboBoxManualPrints";
			this.rc_comboBoxManualPrints.SelectedIndexChanged += new EventHandler(this.comboBoxManualPrints_SelectedIndexChanged);

			resources.ApplyResources(this.rc_radioButtonManualPrintPrinter, "rc_radioButtonManualPrintPrinter");
			this.rc_radioButtonManualPrintPrinter.Checked = true;
			this.rc_radioButtonManualPrintPrinter.MinimumSize = new Size(170, 0);
			this.rc_radioButtonManualPrintPrinter.Name = "rc_radioButtonManualPrintPrinter";
			this.rc_radioButtonManualPrintPrinter.TabStop = true;
			this.rc_radioButtonManualPrintPrinter.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintPrinter.CheckedChanged += new EventHandler(this.rc_radioButtonManualPrintPrinter_CheckedChanged);

			resources.ApplyResources(this.rc_radioButtonManualPrintPreview, "rc_radioButtonManualPrintPreview");
			this.rc_radioButtonManualPrintPreview.MinimumSize = new Size(170, 0);
			this.rc_radioButtonManualPrintPreview.Name = "rc_radioButtonManualPrintPreview";
			this.rc_radioButtonManualPrintPreview.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintPreview.CheckedChanged += new EventHandler(this.rc_radioButtonManualPrintPreview_CheckedChanged);

			resources.ApplyResources(this.rc_radioButtonManualPrintHtml, "rc_radioButtonManualPrintHtml");
			this.rc_radioButtonManualPrintHtml.MinimumSize = new Size(170, 0);
			this.rc_radioButtonManualPrintHtml.Name = "rc_radioButtonManualPrintHtml";
			this.rc_radioButtonManualPrintHtml.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintHtml.CheckedChanged += new EventHandler(this.rc_radioButtonManualPrintHtml_CheckedChanged);

			resources.ApplyResources(this.rc_radioButtonManualPrintFile, "rc_radioButtonManualPrintFile");
			this.rc_radioButtonManualPrintFile.MinimumSize = new Size(170, 0);
			this.rc_radioButtonManualPrintFile.Name = "rc_radioButtonManualPrintFile";
			this.rc_radioButtonManualPrintFile.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintFile.CheckedChanged += new EventHandler(this.rc_radioButtonManualPrintFile_CheckedChanged);

			resources.ApplyResources(this.rc_buttonManualPrint, "rc_buttonManualPrint");
			this.rc_buttonManualPrint.Name = "rc_buttonManualPrint";
			this.rc_buttonManualPrint.UseVisualStyleBackColor = true;
			this.rc_buttonManualPrint.Click += new EventHandler(this.buttonManualPrint_Click);

			resources.ApplyResources(this.rc_checkBoxNewPage, "rc_checkBoxNewPage");
			this.rc_checkBoxNewPage.Name = "rc_checkBoxNewPage";
			this.rc_checkBoxNewPage.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.rc_checkBoxCombinedResults, "rc_checkBoxCombinedResults");
			this.rc_checkBoxCombinedResults.MinimumSize = new Size(188, 0);
			this.rc_checkBoxCombinedResults.Name = "rc_checkBoxCombinedResults";
			this.rc_checkBoxCombinedResults.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.rc_buttonPrintSettings, "rc_buttonPrintSettings");
			this.rc_buttonPrintSettings.Name = "rc_buttonPrintSettings";
			this.rc_buttonPrintSettings.UseVisualStyleBackColor = true;
			this.rc_buttonPrintSettings.Click += new EventHandler(this.buttonPrintSettings_Click);

			resources.ApplyResources(this.rc_buttonOtherDayPrints, "rc_buttonOtherDayPrints");
			this.rc_buttonOtherDayPrints.Name = "rc_buttonOtherDayPrints";
			this.rc_buttonOtherDayPrints.UseVisualStyleBackColor = true;
			this.rc_buttonOtherDayPrints.Click += new EventHandler(this.rc_buttonOtherDayPrints_Click);

			resources.ApplyResources(this.rc_pictureBoxHelp, "rc_pictureBoxHelp");
			this.rc_pictureBoxHelp.Cursor = Cursors.Hand;
			this.rc_pictureBoxHelp.Name = "rc_pictureBoxHelp";
			this.rc_pictureBoxHelp.TabStop = false;
			this.toolTip.SetToolTip(this.rc_pictureBoxHelp, resources.GetString("rc_pictureBoxHelp.ToolTip"));
			this.rc_pictureBoxHelp.Click += new EventHandler(this.pictureBoxHelp_Click);

			resources.ApplyResources(this.rc_flowLayoutPanelSettings, "rc_flowLayoutPanelSettings");
			this.rc_flowLayoutPanelSettings.Name = "rc_flowLayoutPanelSettings";

			this.rc_tabPageAutoPrints.BackColor = SystemColors.Control;
			this.rc_tabPageAutoPrints.Controls.Add(this.rc_tableLayoutPanelAutoMain);
			resources.ApplyResources(this.rc_tabPageAutoPrints, "rc_tabPageAutoPrints");
			this.rc_tabPageAutoPrints.Name = "rc_tabPageAutoPrints";

			resources.ApplyResources(this.rc_tableLayoutPanelAutoMain, "rc_tableLayoutPanelAutoMain");
			this.rc_tableLayoutPanelAutoMain.Controls.Add(this.rc_groupBoxAutoprintCategories, 0, 1);
			this.rc_tableLayoutPanelAutoMain.Controls.Add(this.rc_tableLayoutPanelCheckboxes, 0, 0);
			this.rc_tableLayoutPanelAutoMain.Name = "rc_tableLayoutPanelAutoMain";

			resources.ApplyResources(this.rc_groupBoxAutoprintCategories, "rc_groupBoxAutoprintCategories");
			this.rc_groupBoxAutoprintCategories.Controls.Add(this.rc_buttonAutoSelectAuto);
			this.rc_groupBoxAutoprintCategories.Controls.Add(this.rc_panelAutoPrintGrid);
			this.rc_groupBoxAutoprintCategories.Name = "rc_groupBoxAutoprintCategories";
			this.rc_groupBoxAutoprintCategories.TabStop = false;

			resources.ApplyResources(this.rc_buttonAutoSelectAuto, "rc_buttonAutoSelectAuto");
			this.rc_buttonAutoSelectAuto.Name = "rc_buttonAutoSelectAuto";
			this.rc_buttonAutoSelectAuto.UseVisualStyleBackColor = true;
			this.rc_buttonAutoSelectAuto.Click += new EventHandler(this.rc_buttonAutoSelectAuto_Click);

			resources.ApplyResources(this.rc_panelAutoPrintGrid, "rc_panelAutoPrintGrid");
			this.rc_panelAutoPrintGrid.Name = "rc_panelAutoPrintGrid";

			resources.ApplyResources(this.rc_tableLayoutPanelCheckboxes, "rc_tableLayoutPanelCheckboxes");
			this.rc_tableLayoutPanelCheckboxes.Controls.Add(this.rc_checkBoxAutoPrintsActive, 0, 0);
			this.rc_tableLayoutPanelCheckboxes.Controls.Add(this.rc_checkBoxAutoOnlyHtml, 1, 0);
			this.rc_tableLayoutPanelCheckboxes.Name = "rc_tableLayoutPanelCheckboxes";

			resources.ApplyResources(this.rc_checkBoxAutoPrintsActive, "rc_checkBoxAutoPrintsActive");
			this.rc_checkBoxAutoPrintsActive.MinimumSize = new Size(300, 0);
			this.rc_checkBoxAutoPrintsActive.Name = "rc_checkBoxAutoPrintsActive";
			this.rc_checkBoxAutoPrintsActive.UseVisualStyleBackColor = true;
			this.rc_checkBoxAutoPrintsActive.CheckedChanged += new EventHandler(this.rc_checkBoxAutoPrintsActive_CheckedChanged);

			resources.ApplyResources(this.rc_checkBoxAutoOnlyHtml, "rc_checkBoxAutoOnlyHtml");
			this.rc_checkBoxAutoOnlyHtml.MinimumSize = new Size(340, 0);
			this.rc_checkBoxAutoOnlyHtml.Name = "rc_checkBoxAutoOnlyHtml";
			this.rc_checkBoxAutoOnlyHtml.UseVisualStyleBackColor = true;
			this.rc_checkBoxAutoOnlyHtml.CheckedChanged += new EventHandler(this.rc_checkBoxAutoOnlyHtml_CheckedChanged);

			this.toolTip.AutoPopDelay = 10000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.rc_tabControlPrints);
			this.MinimumSize = new Size(700, 307);
			this.Name = "ResultsControl";
			this.rc_tabControlPrints.ResumeLayout(false);
			this.rc_tabPagePrints.ResumeLayout(false);
			this.rc_tableLayoutPanelManualMain.ResumeLayout(false);
			this.rc_tableLayoutPanelManualMain.PerformLayout();
			this.rc_groupBoxManualCategories.ResumeLayout(false);
			this.rc_tableLayoutPanelManualCategories.ResumeLayout(false);
			this.rc_flowLayoutPanelButtons.ResumeLayout(false);
			this.rc_groupBoxManualPrints.ResumeLayout(false);
			this.rc_flowLayoutPanelManualPrints.ResumeLayout(false);
			this.rc_flowLayoutPanelManualPrints.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rc_pictureBoxHelp)).EndInit();
			this.rc_tabPageAutoPrints.ResumeLayout(false);
			this.rc_tableLayoutPanelAutoMain.ResumeLayout(false);
			this.rc_groupBoxAutoprintCategories.ResumeLayout(false);
			this.rc_tableLayoutPanelCheckboxes.ResumeLayout(false);
			this.rc_tableLayoutPanelCheckboxes.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
