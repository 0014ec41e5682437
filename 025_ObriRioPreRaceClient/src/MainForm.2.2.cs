/*
 * Builds and runs the main window of the pre-race client. The constructor sets up language
 * handling, the recent-files menu, and the tab and grid helpers for categories, controls, courses,
 * competitors, teams, live and prints. It then configures log4net and starts a 45-second timer.
 * The public properties give the tab helpers, each constructed with this form, access to the
 * designer controls. New, Open and recent-file clicks all set currentDatabasePath and call
 * LoadRace: success moves the file to the top of the recent list, and failure resets the path to
 * "". If a constructor step sets closeProgramImmediately, Load and ProcessParameters do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using System.Data.Sql;
using System.Net.Sockets;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;

using log4net;

using ObriRio.DrameTra;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using System.Net.Mail;
using ObriRio.PreRaceClient.Tabs;
using ObriRio.PreRaceClient.StatusChecker;
using ObriRio.PreRaceClient.Grids;
using ObriRio.PreRaceClient.Handlers;
using ObriRio.PreRaceClient.Wrappers.Data;
using ObriRio.PreRaceClient.Wrappers.Communication;
using ObriRio.PreRaceClient.RaceplannerData;
using ObriRio.PreRaceClient.Backup;
using ObriRio.LiveManager.Communication;
using ObriRio.CalculationManager;
using System.ServiceProcess;
using ObriRio.ObriRioService;
using ObriRio.BackupClasses;
using System.Collections.Concurrent;
using ObriRio.CommunicationClasses;
using ObriRio.PreRaceClient.Wrappers.Raceplanner;
using ObriRio.CommunicationClient;
using ObriRio.RaffleManager.Raffler;
using ObriRio.PreRaceClient.Forms;
using System.Management;

namespace ObriRio.PreRaceClient
{ 
	public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider
	{
		Color unfocusColor = Color.Lavender;

	   
		/// <summary>
		/// These read-only accessors return the designer-generated control instances themselves, so
		/// helpers that get this form can read and change the controls shown on screen. The
		/// remaining properties down to ListViewLiveBanners follow the same pattern.
		/// </summary>
		public RadioButton RadioButtonByCategoriesAlphabetical
		{
			get { return radioButtonByCategoriesAlphabetical; }
		}
		public RadioButton RadioButtonByCategoryNumber
		{
			get { return radioButtonByCategoryNumber; }
		}
		public RadioButton RadioButtonByCategoryStart
		{
			get { return radioButtonByCategoryStart; }
		}
		public RadioButton RadioButtonByClubs
		{
			get { return radioButtonByClubs; }
		}
		public RadioButton RadioButtonByClubsByCategory
		{
			get { return radioButtonByClubsByCategory; }
		}
		public RadioButton RadioButtonByClubsByTimes
		{
			get { return radioButtonByClubsByTimes; }
		}
		public RadioButton RadioButtonByStarttimes
		{
			get { return radioButtonByStarttimes; }
		}
		public RadioButton RadioButtonByStartNumber
		{
			get { return radioButtonByStartNumber; }
		}
		public RadioButton RadioButtonPrintStartListByCourses
		{
			get { return radioButtonPrintStartListByCourses; }
		}
		public RadioButton RadioButtonCategoryInfo
		{
			get { return radioButtonCategoryInfo; }
		}
		public RadioButton RadioButtonCardCount
		{
			get { return radioButtonCardCount; }
		}
		public RadioButton RadioButtonCompetitorsCountByClubs
		{
			get { return radioButtonCompetitorsCountByClubs; }
		}
		public RadioButton RadioButtonSummary
		{
			get { return radioButtonSummary; }
		}
		public RadioButton RadioButtonPrintLoanCardHolders
		{
			get { return radioButtonPrintLoanCardHolders; }
		}

		public RadioButton RadioButtonPrinter
		{
			get { return radioButtonPrinter; }
		}

		public RadioButton RadioButtonPrintCompetitionCheckList
		{
			get { return radioButtonPrintCompetitionCheckList; }
		}
		
		public CheckBox CheckBoxNewPage
		{
			get { return checkBoxNewPage; }
		}
		public CheckBox CheckBoxOwnPrintTitle
		{
			get { return checkBoxOwnPrintTitle; }
		}
		public ComboBox ComboBoxEmitCourses
		{
			get { return comboBoxEmitCourses; }
		}
		public ComboBox ComboBoxEmitSpikes
		{
			get { return comboBoxEmitSpikes; }
		}
        public Button ButtonFont
        {
            get { return buttonFont; }
        }
		public Button ButtonPageSettings
		{
			get { return buttonPageSettings; }
		}
		public Button ButtonPrintPreview
		{
			get { return buttonPrintPreview; }
		}
		public Button ButtonPrint
		{
			get { return buttonPrint; }
		}
		public RadioButton RadioButtonCurrentDay
		{
			get { return radioButtonCurrentDay; }
		}

		public RadioButton RadioButtonAllDays
		{
			get { return radioButtonAllDays; }
		}

		/// <summary>
		/// Backed by the radioButtonPrintBackupCards field, whose name differs from this
		/// property's.
		/// </summary>
		public RadioButton RadioButtonEmitBackupCards
		{
			get { return radioButtonPrintBackupCards; }
		}

		public TextBox TextBoxIP {
			get { return textBoxIP; }
		}
		public TextBox TextBoxCommPort2 {
			get { return textBoxCommPort2; }
		}
		public NumericUpDown NumericUpDownCommPort1 {
			get { return numericUpDownCommPort1; }
		}
		public Label LabelCompetitionStatus
		{
			get { return labelCompetitionStatus; }
		}
		public Button ButtonStartStopCompetition
		{
			get { return buttonStartStopCompetition; }
		}
		public Label LabelCompetitionLiveTabNotActivated
		{
			get { return labelCompetitionLiveTabNotActivated; }
		}
		public CheckBox CheckBoxCompetitionLiveServiceActivated
		{
			get { return checkBoxCompetitionLiveServiceActivated; }
		}
		public GroupBox GroupBoxCompetitionLiveEvents
		{
			get { return groupBoxCompetitionLiveEvents; }
		}
		public TextBox TextBoxLiveSendMessage {
			get { return textBoxLiveSendMessage; }
		}
		public Label LabelLiveStatus
		{
			get { return labelLiveStatus; }
		}
		public Label LabelLiveCompetitionDataName
		{
			get { return labelLiveCompetitionDataName; }
		}
		public Label LabelLiveCompetitionDataLocation
		{
			get { return labelLiveCompetitionDataLocation; }
		}
		public Label LabelLiveCompetitionDataDate
		{
			get { return labelLiveCompetitionDataDate; }
		}
		public Label LabelLiveCompetitionDataCourseCount
		{
			get { return labelLiveCompetitionDataCourseCount; }
		}
		public Label LabelLiveCompetitionDataCompetitorsCount
		{
			get { return labelLiveCompetitionDataCompetitorsCount; }
		}
		public Label LabelLiveCompetitionDataCategoriesCount
		{
			get { return labelLiveCompetitionDataCategoriesCount; }
		}
		public Label LabelLiveCompetitionDataLiveKey
		{
			get { return labelLiveCompetitionDataLiveKey; }
		}
		public Label LabelLiveCompetitionDataUpdated
		{
			get { return labelLiveCompetitionDataUpdated; }
		}
		public Label LabelLiveCompetitionSettingsMap
		{
			get { return labelLiveCompetitionSettingsMap; }
		}
		public Label LabelLiveCompetitionSettingsCoursesFile
		{
			get { return labelLiveCompetitionSettingsCoursesFile; }
		}
		public GroupBox GroupBoxLiveDocuments
		{
			get { return groupBoxLiveDocuments; }
		}
		public GroupBox GroupBoxLiveAdds
		{
			get { return groupBoxLiveAdds; }
		}
		public GroupBox GroupBoxLiveCompetitionSettings
		{
			get { return groupBoxLiveCompetitionSettings; }
		}
		public GroupBox GroupBoxLiveCompetitionData
		{
			get { return groupBoxLiveCompetitionData; }
		}
		public Button ButtonLiveActivation
		{
			get { return buttonLiveActivation; }
		}
		public Button ButtonLiveRequestButton
		{
			get { return buttonLiveRequestButton; }
		}
		public Button ButtonLiveAddMap
		{
			get { return buttonLiveAddMap; }
		}
		public Button ButtonLiveRemoveMap
		{
			get { return buttonLiveRemoveMap; }
		}
		public Button ButtonLiveCompetitionSettingsUpdateMapShowTime
		{
			get { return buttonLiveCompetitionSettingsUpdateMapShowTime; }
		}
		public Button ButtonLiveAddIofXml
		{
			get { return buttonLiveAddIofXml; }
		}
		public Button ButtonLiveRemoveIofXml
		{
			get { return buttonLiveRemoveIofXml; }
		}
		public Button ButtonLiveCompetitionSettingsUpdateCoursesShowTime
		{
			get { return buttonLiveCompetitionSettingsUpdateCoursesShowTime; }
		}
		public Button ButtonLiveRemoveDocument
		{
			get { return buttonLiveRemoveDocument; }
		}
		public Button ButtonLiveRetry
		{
			get { return buttonLiveRetry; }
		}
		public Button ButtonLiveRemoveBanner
		{
			get { return buttonLiveRemoveBanner; }
		}
		public TextBox TextBoxLiveCompetitionSettingsShowMap
		{
			get { return textBoxLiveCompetitionSettingsShowMap; }
		}
		public TextBox TextBoxLiveCompetitionSettingsShowCourses
		{
			get { return textBoxLiveCompetitionSettingsShowCourses; }
		}
		public ListView ListViewLiveDocuments
		{
			get { return listViewLiveDocuments; }
		}
		public TableLayoutPanel TableLayoutPanelLiveBottomMost
		{
			get { return tableLayoutPanelLiveBottomMost; }
		}
		public ListView ListViewLiveBanners
		{
			get { return listViewLiveBanners; }
		}
    
		string licenseHash = "";
		/// <summary>
		/// An empty string means no competition is open. Close, open and recent-file handling all
		/// compare against "" or against this path, and a failed LoadRace puts it back to "".
		/// </summary>
		string currentDatabasePath = "";

		private bool courseTabEnteredFirstTime = true;
		/// <summary>
		/// Public so other classes can set it. OpenRaffle sets it back to true after a raffle.
		/// </summary>
		public bool competitorTabEnteredFirstTime = true;
		private string userRightsOwner = "DEMO";

		public MainForm()
		{ 
			InitializeComponent();
			// The category list starts in the shared unfocused background color.
			listBoxCategories.BackColor = Utilities.listboxUnfocusColor;
			// Seeding with DateTime.Now.Millisecond allows only 1000 distinct seeds (0 to 999).
			random = new Random(DateTime.Now.Millisecond);
			try
			{
				icons = new ImageList();
				icons.TransparentColor = Color.Transparent;
				// This relative path resolves against the process's current working directory, not
				// Application.StartupPath. If the load fails, the catch below leaves icons null.
				icons.Images.Add(Image.FromFile("..\\ObriRioPro_file.ico"));
			}
			catch (Exception ex)
			{
                ErrorHandler.Trace(ex);
                icons = null;
			}
			CheckLicense(false);

			try
			{
				// Without a language handler the form cannot show any text. A failure anywhere in
				// this block is therefore fatal: the error is reported, closeProgramImmediately is
				// set, and the rest of the constructor is skipped.
				langHandler =
						new LanguageHandler(
										"ObriRio",
										Assembly.GetExecutingAssembly(),
										Application.StartupPath + "\\preraceclient_languagestrings.xml");
				// Defaults to English. A missing or unreadable language.ini is only traced, and
				// "en" stays in force.
				languageCode = "en";
				try
				{
					Settings settings = new Settings(true, Application.StartupPath + "\\language.ini");
					Section section = settings.GetSection("language");
					languageCode = section.GetEntryValue("code", "en");
				}
				catch (Exception _ex)
				{
                    ErrorHandler.Trace(_ex);
				}
				toolStripMenuItemLanguages = new ToolStripMenuItem();
				// Inserting at index 7 needs at least seven existing Tools items. Otherwise Insert
				// throws ArgumentOutOfRangeException, and the outer catch treats that as fatal.
				toolStripMenuItemTools.DropDownItems.Insert(7, toolStripMenuItemLanguages);
				toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
				LoadAvailableTranslationsToMenu();
				// The results control gets its own handler, loaded from
				// raceclient_languagestrings.xml, but uses the same language code.
				resultsControl.SetLanguage(new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + "\\raceclient_languagestrings.xml"), languageCode);
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(41, ex);
				closeProgramImmediately = true;
				return;
			}
			try
			{
				// A broken recent-files list is not fatal. The failure is traced and
				// RemoveRecentFiles is called instead.
				toolStripMenuItemRecentFiles = new ToolStripMenuItem();
				toolStripMenuItemRecentFiles.Text = GetString("MENUITEM_RECENT_FILES.Text");
				LoadRecentFiles();
			}
			catch (Exception ex)
			{
                ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}

			try
			{
				// Each tab helper is created before its grid. Each grid gets its host panel, a
				// parent control, the db reference held at this moment, the language handler, the
				// "Stringtable" name, the language code and this form. A failure in any of them is
				// fatal, like a language failure.
				categoriesTab = new CategoryTab(this);
				categoryGrid =
						new Grids.CategoryGrid(
											panelCategoryGrid,
											tabPageCategory,
											db,
											langHandler,
											"Stringtable",
											languageCode, this);

				controlpointsTab = new ControlpointsTab(this);
				controlAndPunchcodesGrid =
						new Grids.ControlAndPunchcodesGrid(
											panelControlAndPunchcodesGrid,
											tableLayoutPanelControlPunchGrid,
											db,
											langHandler,
											"Stringtable",
											languageCode, this);

				coursesTab = new CoursesTab(this);
				courseGrid =
						new Grids.CourseGrid(
											panelCoursesGrid,
											groupBoxCourses,
											db,
											langHandler,
											"Stringtable",
											languageCode,
											this);
				// Course selection changes flow from the grid to coursesTab.OnCourseChanged.
				// coursesTab must already exist when this handler is bound, which is why it is
				// created first.
				courseGrid.courseChanged +=
					new Grids.CourseChangedEventHandler(coursesTab.OnCourseChanged);
				controlpointsGrid =
					new Grids.ControlpointsGrid(
											panelControlpointsGrid,
											groupBoxControlpointsOfCourses,
											db,
											langHandler,
											"Stringtable",
											languageCode,
											this);

				competitorsTab = new CompetitorsTab(this);
				competitorsGrid =
						new Grids.CompetitorsGrid(
											panelCompetitorsGrid,
											tabPageCompetitors,
											db,
											langHandler,
											"Stringtable",
											languageCode, this);

				competitionTab = new CompetitionTab(this);

				teamsTab = new TeamsTab(this);
				teamsGrid =
					new Grids.TeamsGrid(
										panelTeamsGrid,
										tableLayoutPanelTeams,
										db,
										langHandler,
										"Stringtable",
										languageCode,
										this);
				// Team changes are routed to teamsTab, which is created just above for the same
				// reason.
				teamsGrid.teamChanged +=
					new Grids.TeamChangedEventHandler(teamsTab.OnTeamChanged);
				teamMembersGrid =
					new Grids.TeamMembersGrid(
										panelTeamInfoGrid,
										tableLayoutPanelTeamMembers,
										db,
										langHandler,
										"Stringtable",
										languageCode,
										this);

				liveTab = new Tabs.LiveTab(this);
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(2, ex);
				closeProgramImmediately = true;
				return;
			}
			ChangeUiLanguage(languageCode);
			try
			{
				// A prints-tab failure disables every print and output control and sets
				// closeProgramImmediately, but does not return. The rest of the constructor still
				// runs, and MainForm_Load then does nothing.
				printsTab = new Tabs.PrintsTab(this);
				printsTab.LoadNewPageCheckbox();
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(59, ex);
				buttonPrintPreview.Enabled = false;
				buttonPrint.Enabled = false;
				buttonFont.Enabled = false;
				buttonPageSettings.Enabled = false;
				radioButtonHtml.Enabled = false;
				radioButtonPrinter.Enabled = false;
				closeProgramImmediately = true;
			}
			CreateLicenseDatabase();
			// log4net gets its file appender only here. Log calls made before this point reach
			// log4net before any appender is configured.
			PrepareLogging(Application.StartupPath);

			try
			{
				// A failure to load the port number is ignored silently.
				competitionTab.LoadPortNumber();
			}
			catch { }
			try
			{
				timer = new System.Windows.Forms.Timer();
				// 45000 ms is 45 seconds. A Windows Forms timer raises Tick on the UI thread, so
				// TimerTick can touch controls directly.
				timer.Interval = 45000;
				timer.Tick += new EventHandler(TimerTick);
				timer.Start();
			}
			catch { }
			categoriesTab.LoadUnusedNumbers();
			competitionTab.UpdateBackupFolderAndIpData();
			ReadLicenseHash();
			// The live tab page is taken out of the tab control at startup, although liveTab was
			// created above.
			tabControlSettings.TabPages.Remove(tabPageLive);
			Log("---------------");
			Log("Program Started");
		}



		/// <summary>
		/// Command-line arguments stored in Args are processed once and then cleared, so a later
		/// Load event does not replay them.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			if (closeProgramImmediately)
			{
				return;
			}
			if (Args != null)
			{
				ProcessParameters(null, Args);
				Args = null;
			}
		}

		/// <summary>
		/// The signature (sender, args) lets this serve as an event handler as well as a direct
		/// call. An empty or null args does nothing.
		/// </summary>
		public void ProcessParameters(object sender, string[] args)
		{
			if (closeProgramImmediately)
			{
				return;
			}

			if (args != null
				&& args.Length != 0)
			{
				// Only the first argument is copied into Args. The other slots stay null.
				Args = new string[args.Length];
				Args[0] = args[0];
				Activate();
				// When a competition is already open, answering No keeps it. If closing throws,
				// the new one is not opened.
				if (currentDatabasePath != "")
				{ // competition is currently open
					if (Utilities.MessageBox(
								GetString("CONFIRMATION_COMPETITION_CLOSE2.Text"),
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question) == DialogResult.No)
					{
						return;
					}
					try
					{
						CloseCompetition();
					}
					catch (Exception ex)
					{
                        ErrorHandler.ReportError(42, ex);
						return;
					}
                    OpenCompetition();
					return;
				}
                OpenCompetition();
			}
		}

		/// <summary>
		/// Builds a daily log file under the log folder of the given path. AppendToFile makes
		/// restarts on the same day add to the same file. If setup fails, the error is only traced
		/// and logging stays unconfigured.
		/// </summary>
		private void PrepareLogging(string applicationStartupPath)
		{
			try
			{
				log4net.Appender.FileAppender fileAppender = new log4net.Appender.FileAppender();
				fileAppender.AppendToFile = true;
				// On .NET Framework, Encoding.Default is the system's ANSI code page.
				fileAppender.Encoding = System.Text.Encoding.Default;
				DateTime dt = DateTime.Now;
                // The arguments are passed as day, month, year, but the placeholders place year
                // first ({2}), then month and day zero-padded to two digits ({1:00}, {0:00}). The
                // result is one year-month-day named file per day.
                string fileName = string.Format(@"\log\{2}{1:00}{0:00}_PreRaceClient_{3}.log", dt.Day, dt.Month, dt.Year,
													"3.3.2.2013");
				fileAppender.File = applicationStartupPath + fileName;
				fileAppender.Layout = new log4net.Layout.PatternLayout("%date %message%newline");
				fileAppender.ActivateOptions();
				log4net.Config.BasicConfigurator.Configure(fileAppender);
			}
			catch (Exception ex)
			{
                ErrorHandler.Trace(ex);
			}
		}
        /// <summary>
        /// Writes to log4net are serialized through logLockObject. An empty message is not written
        /// to log4net but is still passed to ErrorHandler.Trace, which runs outside the lock.
        /// </summary>
        public static void Log(string message)
        {
            Monitor.Enter(logLockObject);
            try
            {
                if ("" != message)
                {
                    log.Info(message);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(logLockObject);
            }
            ErrorHandler.Trace(message);
        }

		/// <summary>
		/// Prefixes the method name. For example, Log("Save", ex) with ex.Message "x" logs
		/// "MainForm::Save() x", and a null exception logs just "MainForm::Save() ".
		/// </summary>
		public static void Log(string method, Exception e)
		{
			string temp = "MainForm::" + method + "() ";
			if (e != null)
			{
				temp += e.Message;
			}
			Log(temp);
		}

		/// <summary>
		/// Instance entry point that forwards to the static Log.
		/// </summary>
		public void FireLog(string message)
		{
			Log(message);
		}

		private void ToolStripMenuItemNewCompetitionClick(object sender, EventArgs e)
		{
			NewRace();
		}

		/// <summary>
		/// Nothing happens while a grid still has an unfinished empty row. The database connection
		/// is closed before the dialog is shown, whatever the dialog returns.
		/// </summary>
		private void NewRace()
		{
			if (CheckForEmptyGridRows())
			{
				return;
			}
			if (db != null)
			{
				db.CloseConnection();
			}
			NewRaceForm newDlg = null;
			try
			{
                newDlg = new NewRaceForm(false, currentDatabasePath, langHandler, languageCode, userRightsLevel);
				langHandler.ChangeLanguage(newDlg, languageCode);
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(3, ex);
				return;
			}
			if (newDlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Errors while closing the previous competition are ignored, so a new race can
					// still be loaded.
					CloseCompetition();
				}
				catch { }

				Utilities.OkMessageBox(GetString("NULL_TIME_INFO.Text"), MessageBoxIcon.Information);
				currentDatabasePath = newDlg.DatabasePath;
				if (LoadRace())
				{
					SetCurrentDatabaseFirstRecent();
				}
				else
				{
					currentDatabasePath = "";
				}
			}
		}

		private void ButtonNewClick(object sender, EventArgs e)
		{
			NewRace();
		}

		private void ToolStripMenuItemOpenCompetitionClick(object sender, EventArgs e)
		{
			OpenRace();
		}

		private void OpenRace()
		{
			if (CheckForEmptyGridRows())
			{
				return;
			}
			openFileDialogRace.Filter = GetString("EDB_FILTER.Text");
			openFileDialogRace.CheckFileExists = true;
			if (openFileDialogRace.ShowDialog() == DialogResult.OK)
			{
				// The comparison ignores case. Picking the file that is already open returns
				// without reloading it.
				if (currentDatabasePath.ToLower() != openFileDialogRace.FileName.ToLower())
				{
					currentDatabasePath = openFileDialogRace.FileName;
					if (LoadRace())
					{
						SetCurrentDatabaseFirstRecent();
					}
					else
					{
						currentDatabasePath = "";
					}
				}
				else
				{
					return;
				}
			}
		}

		private void ButtonOpenClick(object sender, EventArgs e)
		{
			OpenRace();
		}

		/// <summary>
		/// Returns at once when no competition is open. Otherwise the user must confirm, and a
		/// failure while closing is reported with the cursor restored.
		/// </summary>
		private void ToolStripMenuItemCloseCompetitionClick(object sender, EventArgs e)
		{
			if (currentDatabasePath == "")
			{
				return;
			}
			if (CheckForEmptyGridRows())
			{
				return;
			}
			if (Utilities.MessageBox(
						GetString("CONFIRMATION_COMPETITION_CLOSE.Text"),
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			try
			{
				CloseCompetition();
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
                ErrorHandler.ReportError(42, ex);
			}
		}

		private void MenuItemRecentfileClick(object sender, EventArgs e)
		{
			// The recent-file menu item's Text is the full path. Clicking the file already open
			// (ignoring case) does nothing.
			if (currentDatabasePath.ToLower() == ((ToolStripMenuItem)sender).Text.ToLower())
			{
				return;
			}
			if (CheckForEmptyGridRows())
			{
				return;
			}
			// A file that no longer exists produces a warning and is removed from the recent list.
			// The item is located by reference to find its index.
			if (!File.Exists(((ToolStripMenuItem)sender).Text))
			{
				string _message = string.Format(GetString("COULD_NOT_FIND_FILE.Text"),
																((ToolStripMenuItem)sender).Text);
				Utilities.OkMessageBox(_message, MessageBoxIcon.Warning);
				for (int i = 0; i < toolStripMenuItemRecentFiles.DropDownItems.Count; i++)
				{
					if (toolStripMenuItemRecentFiles.DropDownItems[i] == (ToolStripMenuItem)sender)
					{
						RemoveRecentFile(i);
						break;
					}
				}
				return;
			}
			currentDatabasePath = ((ToolStripMenuItem)sender).Text;
			if (LoadRace())
			{
				SetCurrentDatabaseFirstRecent();
			}
			else
			{
				currentDatabasePath = "";
				// A file that exists but fails to load is also dropped from the recent list, found
				// the same way.
				for (int i = 0; i < toolStripMenuItemRecentFiles.DropDownItems.Count; i++)
				{
					if (toolStripMenuItemRecentFiles.DropDownItems[i] == (ToolStripMenuItem)sender)
					{
						RemoveRecentFile(i);
						break;
					}
				}
			}
		}

		private void ToolStripMenuItemExitClick(object sender, EventArgs e)
		{
			Close();
		}

        private void toolStripMenuItemPlanStarttimes_Click(object sender, EventArgs e)
        {
                OpenStarttimePlanning();
        }

        private void ToolStripMenuItemRaffleClick(object sender, EventArgs e)
		{
			OpenRaffle();
		}

		private void ToolStripMenuItemCheckCompetitionClick(object sender, EventArgs e)
		{
            CheckCompetition();
		}

        /// <summary>
        /// Writes the check report to competition_check.txt in the startup folder. Any previous
        /// report is deleted first; File.Delete does not throw when the file is missing.
        /// </summary>
        private void CheckCompetition()
		{
			Stream fileStream = null;
			StreamWriter writer = null;
			try
			{
				Cursor = Cursors.WaitCursor;
				string reportPath = System.Windows.Forms.Application.StartupPath + @"\competition_check.txt";
                File.Delete(reportPath);

				fileStream = new FileStream(reportPath, FileMode.Create, FileAccess.Write);
				writer = new StreamWriter(fileStream, Encoding.Default);
				bool hasErrors =
					CompetitionDataChecker.WriteCompetitionCheckReport(db, writer, this, runnerRegisterDb);
				if (hasErrors)
				{
					// Both streams are closed before Process.Start so the report is flushed and
					// unlocked. Process.Start opens the .txt file with the shell's associated
					// program.
					writer.Close();
					fileStream.Close();

					Process.Start(reportPath);
					Cursor = Cursors.Default;
				}
				else
				{
					writer.Close();
					fileStream.Close();
					Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("COMPETITION_CONTAINED_NO_ERRORS.Text"),
																	MessageBoxIcon.Information);
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
                ErrorHandler.Trace(ex);
				// Each stream is closed in its own try, so a failure closing the writer does not
				// stop the file stream from being closed.
				if (writer != null)
				{
					try
					{
						writer.Close();
					}
					catch { }
				}
				if (fileStream != null)
				{
					try
					{
						fileStream.Close();
					}
					catch { }
				}
                ErrorHandler.ReportError(96, ex);
			}
		}

		private void toolStripMenuItemInstallDatabase_Click(object sender, EventArgs e)
		{
			// Installation is offered only when Firebird is not detected, and it proceeds only
			// after the user confirms.
			if (competitionTab.FirebirdIsInstalled())
			{
				Utilities.OkMessageBox(GetString("FIREBIRD_ALREADY_INSTALLED.Text"),
																MessageBoxIcon.Information);
				return;
			}
			if (Utilities
						.MessageBox(
							GetString("WANT_TO_INSTALL_FIREBIRD2.Text"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question)
				== DialogResult.No)
			{
				return;
			}

			Cursor = Cursors.WaitCursor;

			try
			{
				competitionTab.InstallFirebird();
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
                ErrorHandler.ReportError(136, ex);
			}

			Cursor = Cursors.Default;
		}

		private void OpenRaffle()
		{
			if (CheckForEmptyGridRows())
			{
				return;
			}

			// A raffle needs at least one category on the current competition day. The day number
			// is formatted straight into the SQL.
			if (db.GetCountBySql(string.Format("SELECT COUNT(*) FROM CATEGORY WHERE COMPETITION_ID = {0}",Database.CurrentCompetitionDay.CompetitionDay)) < 1)
			{
				return;
			}
			RaffleForm raffleForm = null;
			try
			{
				raffleForm = new RaffleForm(db, runnerRegisterDb, this, this);
				ChangeLanguage(raffleForm);
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(60, ex);
				return;
			}
			raffleForm.ShowDialog();

			// What gets refreshed depends on the visible tab. The competitors tab reloads at once
			// with the current category, club and loan-card filters. The category tab updates its
			// count column. In every case the competitors tab is flagged so it refreshes when it
			// is entered later.
			if (raffleForm.Raffled)
			{
				if (tabControlSettings.SelectedTab == tabPageCompetitors)
				{
						Cursor = Cursors.WaitCursor;
						try
						{
							competitorsGrid.LoadGrid(
											((Category)comboBoxCategoryFilter.SelectedItem).Id,
											comboBoxClubFilter.SelectedItem.ToString(),
											checkBoxLoanCardFilder.Checked);
						}
						catch (Exception ex)
						{
							Cursor = Cursors.Default;
                            ErrorHandler.ReportError(75, ex);
						}
						competitorsTab.UpdateCompetitorCount();
						updateCompetitorsCount = true;
						Cursor = Cursors.Default;
				}
				else if (tabControlSettings.SelectedTab == tabPageCategory)
				{
					Cursor = Cursors.WaitCursor;
						categoryGrid.UpdateCompetitorsOrTeamsColumn();
						competitorTabEnteredFirstTime = true;
					Cursor = Cursors.Default;
				}
				else
				{
					competitorTabEnteredFirstTime = true;
					updateCompetitorsCount = true;
				}
                // The results tab is reloaded. If the day now has no results, the tab is removed,
                // and selection first moves to the category tab if the results tab was the one
                // selected.
                if (tabControlSettings.Contains(tabPagobriRio))
				{
					resultsControl.Reload();
                    if (!db.DayHasResults(null))
					{
						if (tabControlSettings.SelectedTab == tabPagobriRio)
						{
							tabControlSettings.SelectedTab = tabPageCategory;
						}
						tabControlSettings.TabPages.Remove(tabPagobriRio);
					}
				}
			}
		}

		private void ButtonExamineClick(object sender, EventArgs e)
		{
            CheckCompetition();
		}

		private void ButtonRaffleClick(object sender, EventArgs e)
		{
			OpenRaffle();
		}

		private void ToolStripMenuItemSettingsClick(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The menu item's Tag holds the language code. Only the item whose Tag matches is checked,
		/// and the code is saved to language.ini, where a save failure is only traced.
		/// </summary>
		private void MenuItemLanguageClick(object sender, EventArgs e)
		{
			string oldLanguage = languageCode;
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				languageCode = (string)item.Tag;

				foreach (ToolStripMenuItem langItem in toolStripMenuItemLanguages.DropDownItems)
				{
					if ((string)langItem.Tag == languageCode)
					{
						langItem.Checked = true;
					}
					else
					{
						langItem.Checked = false;
					}
				}
				try
				{
					Settings settings = new Settings(true, Application.StartupPath + "\\language.ini");
					Section section = settings.GetSection("language");
					section.SetEntryValue("code", languageCode);
				}
				catch (Exception settingsEx)
				{
					ErrorHandler.Trace(settingsEx);
				}
			}
			catch (Exception ex)
			{
                ErrorHandler.ReportError(28, ex);
				return;
			}
			// If the UI cannot switch to the new language, the checkmarks go back to the item for
			// oldLanguage.
			if (!ChangeUiLanguage(languageCode))
			{
				foreach (ToolStripMenuItem langItem in toolStripMenuItemLanguages.DropDownItems)
				{
					if ((string)langItem.Tag == oldLanguage)
					{
						langItem.Checked = true;
					}
					else
					{
						langItem.Checked = false;
					}
				}
			}
		}

        private void OpenStarttimePlanning()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Category[] categories = db.GetCategoriesOfCurrentDay();
                // A null category array ends the method silently with the default cursor.
                if (categories == null)
                {
                    Cursor = Cursors.Default;
                    return;
                }
                StarttimePlanningForm planningForm = null;
                try
                {
                    planningForm = new StarttimePlanningForm(db, langHandler, languageCode);
                    langHandler.ChangeLanguage(planningForm, languageCode);
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Default;
                    ErrorHandler.ReportError(82, ex);
                    return;
                }
                Cursor = Cursors.Default;
                // The planning form reports its own construction failure through
                // ConstructionFailed. In that case it is not shown.
                if (planningForm.ConstructionFailed)
                {
                    return;
                }
                planningForm.ShowDialog();

                Cursor = Cursors.WaitCursor;
                // After planning, the category grid is reloaded with LoadGrid(false) and its first
                // row selected, so any start-time changes made in the dialog appear.
                categoryGrid.LoadGrid(false);
                categoryGrid.SelectFirst();
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                ErrorHandler.ReportError(126, ex);
            }
        }
	}
}
