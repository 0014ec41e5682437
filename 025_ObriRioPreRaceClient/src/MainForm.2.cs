/*
 * Builds and drives the main window of the pre-race client. The constructor sets up the language
 * files, the recent-files menu, the tab helpers and grids, printing, file logging and a periodic
 * timer. Any failed setup step sets closeProgramImmediately, which later stops the Load handler
 * and ProcessParameters from opening anything. New, open and recent-file actions all share one
 * pattern: set currentDatabasePath, call LoadRace, then either promote the file in the recent list
 * and refresh the meaningful-splits tooltip, or reset the path to empty. Many designer controls
 * are exposed through read-only properties, so helper classes created with this form can reach
 * them. Logging goes through a static, lock-guarded log4net call that every Log overload ends in.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.UserRightsHandler;
using ObriRio.ResultClient;
using ObriRio.UtilityClasses;
using ObriRio.DrameTra;
using ObriRio.LiveManager;
using ObriRio.CommunicationServer;
using ObriRio.CommunicationClasses;
using ObriRio.CalculationManager;
using log4net;
using log4net.Appender;
using log4net.Layout;
using System.Reflection;
using System.Text;
using ObriRio.WpfControls.Localization;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Description of MainForm.
    /// </summary>
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ILocalizationProvider, IThreading
    {
        Color unfocusColor = Color.Lavender;
        #region -- IDatabaseProvider stuff --

        private string licenseHash = "";


        /// <summary>
        /// Path of the open competition database, where empty means no competition is open.
        /// NewRace, OpenRace and the recent-file handler assign it before calling LoadRace and
        /// clear it again when loading fails. ProcessParameters and the close handler compare it
        /// with empty to decide whether a competition must be closed first.
        /// </summary>
        private string currentDatabasePath = "";

        private bool courseTabEnteredFirstTime = true;

        /// <summary>
        /// Public so outside code can read or reset it. OpenRaffle sets it back to true after a
        /// successful draw, except when the competitors tab is showing, because in that case the
        /// competitor grid is reloaded on the spot.
        /// </summary>
        public bool competitorTabEnteredFirstTime = true;

        /// <summary>
        /// Radiobutton for grouping by clubs and then sorting by categories, inside club, starttime.
        /// </summary>
        public RadioButton RadioButtonByClubsByCategory
        {
            get { return radioButtonByClubsByCategory; }
        }

        /// <summary>
        /// Radiobutton for grouping by clubs and then sorting by start times, inside club, category.
        /// </summary>
        public RadioButton RadioButtonByClubsByTimes
        {
            get { return radioButtonByClubsByTimes; }
        }

        /// <summary>
        /// Radiobutton for sorting by start times first.
        /// </summary>
        public RadioButton RadioButtonByStarttimes
        {
            get { return radioButtonByStarttimes; }
        }

        /// <summary>
        /// Radiobutton for using start number sorting.
        /// </summary>
        public RadioButton RadioButtonByStartNumber
        {
            get { return radioButtonByStartNumber; }
        }

        /// <summary>
        /// These getters hand out the designer-created controls themselves, so code holding this
        /// form can read their state or change them directly.
        /// </summary>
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

        /// <summary>
        /// Checkbox for printing own title
        /// </summary>
        public CheckBox CheckBoxOwnPrintTitle
        {
            get { return checkBoxOwnPrintTitle; }
        }

        /// <summary>
        /// Combobox for emit courses
        /// </summary>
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
        /// Exposed under the emit-backup-cards name, but the control it returns is
        /// radioButtonPrintBackupCards.
        /// </summary>
        public RadioButton RadioButtonEmitBackupCards
        {
            get { return radioButtonPrintBackupCards; }
        }


        /// <summary>
        /// WPF view hosted in the form, exposed like the Windows Forms controls around it.
        /// </summary>
        public ObriRio.WpfControls.Views.CompetitionServerView CompetitionServerView
        {
            get { return competitionServerView; }
        }

        /// <summary>
        /// Labels, group boxes, buttons, text boxes and list views of the live page, exposed
        /// read-only for code that receives this form. Tabs.LiveTab is one such class, created with
        /// this form in the constructor.
        /// </summary>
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

        #endregion

        private string userRightsOwner = "DEMO";  

        string apiKey = "";

        #region Public functions

        /// <summary>
        /// Constructor.
        /// Sets up the GUI components and gets initial data.
        /// </summary>
        public MainForm()
        {
            // Set up the components on the GUI.
            InitializeComponent();
            Bootstrap.Initialize();
            // Starts the category list in the shared unfocused colour from Utilities rather than
            // the designer colour.
            listBoxCategories.BackColor = Utilities.listboxUnfocusColor;

            // initial random generation
            random = new Random(DateTime.Now.Millisecond);

            #region -- load icon file ObriRioPro_file.ico --

            // The relative path is resolved against the process's current directory, not
            // Application.StartupPath. Any failure only traces the error and leaves icons null, so
            // later users of icons must cope with null.
            try {
                icons = new ImageList
                {
                    TransparentColor = Color.Transparent
                };
                icons.Images.Add(Image.FromFile("..\\ObriRioPro_file.ico"));
            }
            catch(Exception ex) {
                ErrorHandler.Trace(ex);
                icons = null;
            }

            #endregion

            // Runs before the language handler exists, with false as its argument.
            CheckLicense(false);


            #region -- initialize languages --

            try {
                // Uses the preraceclient string file from the startup folder. Language code "en"
                // is the fallback whenever language.ini cannot be read.
                langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + @"\preraceclient_languagestrings.xml");
                languageCode = "en";

                try {
                    // Reads key "code" from section "language" of language.ini. A missing file or
                    // section only traces the error and keeps "en".
                    var settings = new Settings(true, Application.StartupPath + @"\language.ini");
                    Section lang_section = settings.GetSection("language");
                    languageCode = lang_section.GetEntryValue("code", "en");
                }
                catch(Exception ey) {
                    ErrorHandler.Trace(ey);
                }

                #region --- add MenuItems for all available languages ---

                this.toolStripMenuItemLanguages = new ToolStripMenuItem();
                // Inserting at index 7 needs at least seven items already in the Tools drop-down.
                // Otherwise the insert throws into the outer catch, and the program is marked for
                // immediate close.
                this.toolStripMenuItemTools.DropDownItems.Insert(7, this.toolStripMenuItemLanguages);
                this.toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");

                LoadAvailableTranslationsToMenu();

                #endregion

                #region --- initialize strings in ResultsControl ---

                // ResultsControl gets its own handler built from the raceclient string file, but
                // uses the same language code as the rest of the form.
                ResultsControl.SetLanguage(new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + @"\raceclient_languagestrings.xml"), languageCode);

                #endregion
            }
            catch(Exception ex) {
                // Error 41 ends construction right here. Recent files, tabs, logging and the timer
                // are never set up, and the Load handler and ProcessParameters then return at
                // once.
                ErrorHandler.ReportError(41, ex);
                closeProgramImmediately = true;
                return;
            }

            #endregion

            #region -- initialize recent files --

            // A failure here is not fatal: the recent-files menu is removed and construction goes
            // on.
            try {
                toolStripMenuItemRecentFiles = new ToolStripMenuItem {
                    Text = GetString("MENUITEM_RECENT_FILES.Text")
                };

                this.LoadRecentFiles();
            }
            catch(Exception ex) {
                ErrorHandler.Trace(ex);
                this.RemoveRecentFiles();
            }

            #endregion

            #region -- initialize tabs and grids --

            try {
                // Every grid is built from the same arguments: its host panel and container, db,
                // langHandler, the "Stringtable" table name, languageCode and this form.
                categoriesTab = new Tabs.CategoryTab(this);

                // initialize category grid
                categoryGrid = new Grids.CategoryGrid(panelCategoryGrid, tabPageCategory, db,
                                                      langHandler, "Stringtable", languageCode, this);

                controlpointsTab = new Tabs.ControlpointsTab(this);
                // initialize controlpoint and punchcode grid
                controlAndPunchcodesGrid = new Grids.ControlAndPunchcodesGrid(
                    panelControlAndPunchcodesGrid,
                    tableLayoutPanelControlPunchGrid, db,
                    langHandler, "Stringtable", languageCode, this);

                // coursesTab must exist before courseGrid, because courseGrid.courseChanged is
                // subscribed to coursesTab.OnCourseChanged as soon as the grid is created.
                // Likewise, teamsTab is created before teamsGrid so its teamChanged event can be
                // wired.
                coursesTab = new Tabs.CoursesTab(this);

                // initialize course grid
                courseGrid = new Grids.CourseGrid(panelCoursesGrid, groupBoxCourses, db,
                                                  langHandler, "Stringtable", languageCode, this);

                // set up the grid changedEvent
                courseGrid.courseChanged += coursesTab.OnCourseChanged;

                // initialize control points of course grid
                controlpointsGrid = new Grids.ControlpointsGrid(panelControlpointsGrid, groupBoxControlpointsOfCourses,
                                                                db, langHandler, "Stringtable", languageCode, this);

                // initialize competitor tab
                competitorsTab = new Tabs.CompetitorsTab(this);

                // intialize competitor grid
                competitorsGrid = new Grids.CompetitorsGrid(panelCompetitorsGrid, tabPageCompetitors, db,
                                                            langHandler, "Stringtable", languageCode, this);

                competitionTab = new Tabs.CompetitionTab(this);

                teamsTab = new Tabs.TeamsTab(this);

                // initialize teams grid
                teamsGrid = new Grids.TeamsGrid(panelTeamsGrid, tableLayoutPanelTeams, db,
                                                langHandler, "Stringtable", languageCode, this);

                // set up the grid changedEvent
                teamsGrid.teamChanged += teamsTab.OnTeamChanged;

                // initialize team members grid
                teamMembersGrid = new Grids.TeamMembersGrid(panelTeamInfoGrid, tableLayoutPanelTeamMembers, db,
                                                            langHandler, "Stringtable", languageCode, this);

                liveTab = new Tabs.LiveTab(this);
            }
            catch(Exception ex) {
                // Error 2 returns before ChangeUiLanguage, so no translated texts are applied and
                // the rest of the setup is skipped.
                ErrorHandler.ReportError(2, ex);
                closeProgramImmediately = true;
                return;
            }
            // Applied only after every tab and grid exists. Its boolean result is ignored here,
            // unlike in MenuItemLanguageClick.
            ChangeUiLanguage(languageCode);


            #region --- initialize prints ---


            try {
                // Unlike the earlier failures, a prints error does not return. The print controls
                // are disabled and the close flag is set, but construction continues to licensing,
                // logging and the timer.
                printsTab = new ObriRio.PreRaceClient.Tabs.PrintsTab(this);

                printsTab.LoadNewPageCheckbox();
            }
            catch (Exception ex) {
                ErrorHandler.ReportError(59, ex);

                buttonPrintPreview.Enabled = false;
                buttonPrint.Enabled = false;
                buttonFont.Enabled = false;
                buttonPageSettings.Enabled = false;
                radioButtonHtml.Enabled = false;
                radioButtonPrinter.Enabled = false;

                closeProgramImmediately = true;
            }

            #endregion

            #endregion

            // Runs after all tabs exist and before logging is configured.
            CreateLicenseDatabase();

            // File logging is configured only at this point. The first messages written through it
            // are the two Log calls at the end of the constructor.
            PrepareLogging(Application.StartupPath);

            #region --- set 45 seconds timer for check database connection ---

            try
            {
                // Fires every 45 000 ms, which is 45 seconds. A Windows Forms timer raises Tick on
                // the UI thread, so TimerTick runs between other UI events. Any setup exception is
                // swallowed, leaving the form without the timer.
                this.timer = new System.Windows.Forms.Timer
                {
                    Interval = 45000
                };

                this.timer.Tick += new EventHandler(TimerTick);
                this.timer.Start();
            }
            catch { }

            #endregion
            // These final steps, reading the license hash and showing or hiding the live tab, run
            // only when no earlier setup step returned early.
            this.categoriesTab.LoadUnusedNumbers();
            ReadLicenseHash();
            ShowOrHideLiveTab();
            Log("---------------");
            Log("Program Started");
        }


        /// <summary>
        /// Handler for the Form Load-event.
        /// If the form has parameters in the command line, the competition defined in this args[] should be opened.
        /// </summary>
        /// <param name="sender">The ones who sent the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Does nothing if construction failed. Otherwise the startup arguments are handed to
            // ProcessParameters once and then cleared, so they are not processed again.
            if (closeProgramImmediately)
                return;

            if (Args != null) {
                this.ProcessParameters(null, Args);
                Args = null;
            }

        }

        /// <summary>
        /// Procesess the given parameters, in this case opens the competition database.
        /// </summary>
        /// <param name="args">Parameters to process.</param>
        public void ProcessParameters(object sender, string[] args)
        {
            if (closeProgramImmediately)
                return;

            // Only the first argument is copied into the new Args array; every other slot stays
            // null. Null or empty args do nothing.
            if (args?.Length > 0) {
                Args = new string[args.Length];
                Args[0] = args[0];

                // Brings the window to the front before any confirmation question is shown.
                this.Activate();

                // When a competition is already open, the user must confirm closing it, and
                // answering No keeps it open. If closing fails, error 42 is reported and the new
                // competition is not opened.
                if (currentDatabasePath != "") {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_COMPETITION_CLOSE2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                        return;

                    try {
                        this.CloseCompetition();
                    }
                    catch(Exception ex) {
                        ErrorHandler.ReportError(42, ex);
                        return;
                    }
                    this.OpenCompetition();
                }
                else {
                    this.OpenCompetition();
                }
            }
        }

        #endregion


        #region logging

        /// <summary>
        /// Appends to a file in the log subfolder of the startup path. The name starts with year,
        /// two-digit month and two-digit day (month 3 becomes "03"), so each start-up day gets its
        /// own file. The name is computed once, so a session running past midnight keeps writing to
        /// the file of its start day. BasicConfigurator attaches the appender to the log4net root
        /// logger. A failure is only traced, and the program runs without a log file.
        /// </summary>
        private void PrepareLogging(string applicationStartupPath)
        {
            try {
                var logAppender = new FileAppender();
                logAppender.AppendToFile = true;
                // On .NET Framework, Encoding.Default is the system ANSI code page.
                logAppender.Encoding = Encoding.Default;
                DateTime now = DateTime.Now;
                var logDate = $"\\log\\{now.Year}{now.Month:00}{now.Day:00}_PreRaceClient_4.9.2.2025.log";
                logAppender.File = applicationStartupPath + logDate;
                // Each entry is the log4net timestamp, a space, the message and a newline.
                logAppender.Layout = new PatternLayout("%date %message%newline");
                logAppender.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(logAppender);
            }
            catch(Exception ex) {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Writes a message(string) to logfile
        /// </summary>
        /// <param name="message">The message to write</param>
        public static void Log(string message)
        {
            // The static lock serialises writers from all threads. The ErrorHandler.Trace call
            // below runs outside the lock, and it also receives empty messages, which log4net
            // never gets.
            Monitor.Enter(logLockObject);

            try {
                if ("" != message)
                    log.Info(message);
            }
            catch(Exception ex) {
                ErrorHandler.Trace(ex);
            }
            finally {
                Monitor.Exit(logLockObject);
            }

            ErrorHandler.Trace(message);
        }

        /// <summary>
        /// Writes an Exception-Message to logfile
        /// </summary>
        /// <param name="method">Name of methof where exception was appeared</param>
        /// <param name="e">The Exception</param>
        public static void Log(string method, Exception e)
        {
            // Example: method "OpenRace" with an exception whose message is "Access denied" gives
            // "MainForm::OpenRace() Access denied". A null exception leaves just the prefix with
            // its trailing space.
            string message = "MainForm::" + method + "() ";
            if (e != null)
                message += e.Message;

            Log(message);
        }

        /// <summary>
        /// Fires Log-Message. This can be detected by event-listener when there is no MainForm-Reference available.
        /// </summary>
        /// <param name="message"></param>
        public void FireLog(string message)
        {
            // Instance entry point that forwards straight to the static Log, so it shares the same
            // lock and the same trace call.
            Log(message);
        }

        /// <summary>
        /// The text is built from the method's ReflectedType name and method name. For
        /// CategoryGrid.LoadGrid with exception message "x", the result is
        /// "CategoryGrid::LoadGrid() : x"; without an exception it is just
        /// "CategoryGrid::LoadGrid()".
        /// </summary>
        public void Log(MethodBase method, Exception ex)
        {
            if (ex == null)
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            else
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }

        /// <summary>
        /// Listener to log_event of ResultsControlDll
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The EventArgs</param>
        private void resultsControl_LogEvent(object sender, ResultsEventArgs e)
        {
            // Routes ResultsControl's error text into the same log file and trace output as the
            // rest of the form.
            MainForm.Log(e.errorText);
        }

        #endregion



        #region -- private functions --


        /// <summary>
        /// Called when the user clicks on 'toolstripmenu->new'.
        /// Sets up a new competition.
        /// </summary>
        /// <param name="sender">The ones who sent the event.</param>
        /// <param name="e">The EventArgs.</param>
        void ToolStripMenuItemNewCompetitionClick(object sender, EventArgs e)
        {
            NewRace();
        }

        /// <summary>
        /// New race
        /// </summary>
        void NewRace()
        {
            // Half-filled grid rows stop the action before anything is closed.
            if (CheckForEmptyGridRows())
                return;

            // make sure the database has no connection
            if (db != null)
                ((Database)db).CloseConnection();

            // The database connection is already closed when the dialog opens, and it stays closed
            // even if the user cancels.
            NewRaceForm nrf;
            try {
                nrf = new NewRaceForm(false, currentDatabasePath, langHandler, languageCode, userRightsLevel);
                langHandler.ChangeLanguage(nrf, languageCode);
            }
            catch(Exception ex) {
                ErrorHandler.ReportError(3, ex);
                return;
            }

            // Errors while closing the previous competition are swallowed so the new one can still
            // load. The null-time notice appears before loading, on every accepted creation.
            if (nrf.ShowDialog() == DialogResult.OK) {
                // close previous competition
                try {
                    this.CloseCompetition();
                }
                catch {
                }

                Utilities.OkMessageBox(GetString("NULL_TIME_INFO.Text"), MessageBoxIcon.Asterisk);
                currentDatabasePath = nrf.DatabasePath;

                // On success the new file moves to the top of the recent list and the splits
                // tooltip is refreshed. On failure the path is cleared, so no competition counts
                // as open.
                if (this.LoadRace()) {
                    SetCurrentDatabaseFirstRecent();
                    UpdateMeaningfulSplitsButton();
                }
                else
                    currentDatabasePath = "";
            }
        }

        /// <summary>
        /// Shows the group event disclaimer for group events and sets the tooltip of the meaningful splits button.
        /// </summary>
        private void UpdateMeaningfulSplitsButton()
        {
            // Runs after every successful load, so the group event disclaimer shows each time such
            // a competition is opened or created. Only the tooltip text differs between the two
            // branches.
            if (db.GetCompetition().CompetitionSubType == (int)CompetitionSubType.GroupEvent) {
            	Utilities.OkMessageBox(GetString("GROUP_EVENT_DISCLAIMER.Text"), MessageBoxIcon.Asterisk);
            	this.toolTipMainForm.SetToolTip(this.buttonMeaningfulSplits, GetString("DEFINE_GROUP_CONTROLPOINTS.Text"));
            }
            else {
            	this.toolTipMainForm.SetToolTip(this.buttonMeaningfulSplits, GetFormString("MainForm", "buttonMeaningfulSplits.ToolTip"));
            }
        }

        /// <summary>
        /// Called when the user clicks 'new'.
        /// Sets up a new competition.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ButtonNewClick(object sender, EventArgs e)
        {
            NewRace();
        }

        /// <summary>
        /// Called by the 'toolstripmenu->open' click.
        /// Opens an edb-file from which all data is loaded.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ToolStripMenuItemOpenCompetitionClick(object sender, EventArgs e)
        {
            OpenRace();
        }

        /// <summary>
        /// Opens a race
        /// </summary>
        void OpenRace()
        {
            if (this.CheckForEmptyGridRows())
                return;

            // CheckFileExists makes the dialog itself refuse names of files that do not exist.
            openFileDialogRace.Filter = GetString("EDB_FILTER.Text");
            openFileDialogRace.CheckFileExists = true;
            if (DialogResult.OK == openFileDialogRace.ShowDialog()) {
                // The comparison ignores case, so "C:\Races\A.EDB" and "c:\races\a.edb" count as
                // the same file and nothing is reloaded.
                if (currentDatabasePath.ToLower() == openFileDialogRace.FileName.ToLower())
                    return;

                currentDatabasePath = openFileDialogRace.FileName;

                if (this.LoadRace()) {
                    SetCurrentDatabaseFirstRecent();
                    UpdateMeaningfulSplitsButton();
                }
                else
                    currentDatabasePath = "";
            }
        }

        /// <summary>
        /// Called when the user clicks 'open'.
        /// Opens an edb-file from which all data is loaded.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ButtonOpenClick(object sender, EventArgs e)
        {
            OpenRace();
        }

        /// <summary>
        /// Called when the user clicks 'toolstripmenu->close_competition'.
        /// Closes the currently opened competition.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ToolStripMenuItemCloseCompetitionClick(object sender, EventArgs e)
        {
            // With no competition open the handler returns silently, before any grid check or
            // question.
            if (currentDatabasePath == "")
                return;

            if (this.CheckForEmptyGridRows())
                return;

            if (Utilities.MessageBox(GetString("CONFIRMATION_COMPETITION_CLOSE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                return;

            try {
                // close currently opened competition
                this.CloseCompetition();
            }
            catch(Exception ex) {
                // The cursor is reset before the error dialog, in case CloseCompetition failed
                // while a wait cursor was showing.
                this.Cursor = Cursors.Default;
                ErrorHandler.ReportError(42, ex);
            }
        }

        /// <summary>
        /// Opens a chosen fole from the recent file menu.
        /// </summary>
        /// <param name="sender">The recent file menu item.</param>
        /// <param name="e">The associated EventArgs.</param>
        void MenuItemRecentfileClick(object sender, EventArgs e)
        {
            // We won't event reopen the same thing
            if (currentDatabasePath.ToLower() == ((ToolStripMenuItem)sender).Text.ToLower())
                return;

            if (this.CheckForEmptyGridRows())
                return;

            // We'll check wether the file still exists
            if (!File.Exists(((ToolStripMenuItem)sender).Text)) {
                Utilities.OkMessageBox(string.Format(GetString("COULD_NOT_FIND_FILE.Text"), ((ToolStripMenuItem)sender).Text), MessageBoxIcon.Warning);
                for (int i = 0; i < toolStripMenuItemRecentFiles.DropDownItems.Count; i++) {
                    if (toolStripMenuItemRecentFiles.DropDownItems[i] == (ToolStripMenuItem)sender) {
                        RemoveRecentFile(i);
                        return;
                    }
                }
                return;
            }

            currentDatabasePath = ((ToolStripMenuItem)sender).Text;

            // A load failure also clears the path and drops this entry from the recent list, just
            // as a missing file does.
            if (this.LoadRace()) {
                SetCurrentDatabaseFirstRecent();
                UpdateMeaningfulSplitsButton();
            }
            else {
                currentDatabasePath = "";
                for (int i = 0; i < toolStripMenuItemRecentFiles.DropDownItems.Count; i++) {
                    if (toolStripMenuItemRecentFiles.DropDownItems[i] == (ToolStripMenuItem)sender) {
                        RemoveRecentFile(i);
                        return;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Called when the user clicks 'toolstripmenu->exit'.
        /// Quits the program.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ToolStripMenuItemExitClick(object sender, EventArgs e)
        {
            // Goes through the normal form closing sequence instead of ending the process
            // directly.
            this.Close();
        }

        /// <summary>
        /// Opens the starttime planner
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        private void toolStripMenuItemPlanStarttimes_Click(object sender, EventArgs e)
        {
            this.OpenStarttimePlanning();
        }

        /// <summary>
        /// Called when the user clicks 'toolstripmenu->raffle'.
        /// Opens the raffle form.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ToolStripMenuItemRaffleClick(object sender, EventArgs e)
        {
            this.OpenRaffle();
        }

        /// <summary>
        /// Called when the user clicks 'toolstripmenu->check competition'.
        /// Checks that there are no cards with the same punchcode sequence.
        /// Checks that every member in a team are running the same course.
        /// Checks that there are no duplicated cardnumbers.
        /// </summary>
        /// <param name="sender">The one who sent the event.</param>
        /// <param name="e">The associated EventArgs.</param>
        void ToolStripMenuItemCheckCompetitionClick(object sender, EventArgs e)
        {
            CheckCompetition();
        }

        /// <summary>
        /// Checks that there are no cards with the same punchcode sequence.
        /// Checks that every member in a team are running the same course.
        /// Checks that there are no duplicated cardnumbers.
        /// </summary>
        private void CheckCompetition()
        {
            // Streams are declared outside the try so the catch block can still close whatever was
            // opened.
            FileStream file_stream = null;
            StreamWriter stream_writer = null;
            try {
                this.Cursor = Cursors.WaitCursor;

                // The report always goes to competition_check.txt in the startup folder, and the
                // previous report is deleted first.
                string report_path = Application.StartupPath + @"\competition_check.txt";
                File.Delete(report_path);
                file_stream = new FileStream(report_path, FileMode.Create, FileAccess.Write);
                stream_writer = new StreamWriter(file_stream, Encoding.Default);

                // True leads to the report being opened, and false to the "no errors" message. The
                // writer and stream are closed before Process.Start so the viewer reads the
                // finished file, which opens with the shell's default program for .txt files.
                if (CompetitionDataChecker.WriteCompetitionCheckReport(db, stream_writer, this, runnerRegisterDb)) {
                    stream_writer.Close();
                    file_stream.Close();
                    System.Diagnostics.Process.Start(report_path);
                    this.Cursor = Cursors.Default;
                }
                else {
                    stream_writer.Close();
                    file_stream.Close();
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("COMPETITION_CONTAINED_NO_ERRORS.Text"), MessageBoxIcon.Asterisk);
                }                
            }
            catch(Exception ex) {
                this.Cursor = Cursors.Default;
                ErrorHandler.Trace(ex);
                // Each close is attempted separately and its own error ignored, so the original
                // exception is still reported as error 96.
                if (stream_writer != null) {
                    try { stream_writer.Close(); }
                    catch { }
                }
                if (file_stream != null) {
                    try { file_stream.Close(); }
                    catch { }
                }
                ErrorHandler.ReportError(96, ex);
            }
        }

        /// <summary>
        /// Install database option
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        private void toolStripMenuItemInstallDatabase_Click(object sender, EventArgs e)
        {
            // Installing is offered only when FirebirdIsInstalled reports false, and only after
            // the user confirms.
            if (this.competitionTab.FirebirdIsInstalled()) {
                Utilities.OkMessageBox(GetString("FIREBIRD_ALREADY_INSTALLED.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            if (Utilities.MessageBox(GetString("WANT_TO_INSTALL_FIREBIRD2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                return;

            this.Cursor = Cursors.WaitCursor;
            try {
                this.competitionTab.InstallFirebird();
            }
            catch(Exception ex) {
                this.Cursor = Cursors.Default;
                ErrorHandler.ReportError(136, ex);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the raffle form
        /// </summary>
        void OpenRaffle()
        {
            this.Cursor = Cursors.WaitCursor;

            // Both early exits restore the default cursor, because the wait cursor is set before
            // the checks.
            if (CheckForEmptyGridRows()) {
                this.Cursor = Cursors.Default;
                return;
            }

            // check is competition empty - no categories
            if (db.GetCountBySql(string.Format("SELECT COUNT(*) FROM CATEGORY WHERE COMPETITION_ID = {0}", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay)) < 1) {
                this.Cursor = Cursors.Default;
                return;
            }

            PreRaceClient.Forms.RaffleForm raffleForm;
            try {
                raffleForm = new PreRaceClient.Forms.RaffleForm(db, runnerRegisterDb, this, this);
                this.ChangeLanguage(raffleForm);
            }
            catch(Exception ex) {
                this.Cursor = Cursors.Default;
                ErrorHandler.ReportError(60, ex);
                return;
            }

            this.Cursor = Cursors.Default;
            raffleForm.ShowDialog();

            // Raffled tells whether a draw was made. Closing the form without drawing leaves every
            // view as it was.
            if (raffleForm.Raffled) {
                // update shown competitor information
                if (tabControlSettings.SelectedTab == tabPageCompetitors) {
                    this.Cursor = Cursors.WaitCursor;
                    try {
                        competitorsGrid.LoadGrid(((Category)comboBoxCategoryFilter.SelectedItem).Id, comboBoxClubFilter.SelectedItem.ToString(), checkBoxLoanCardFilder.Checked);
                    }
                    catch(Exception ex) {
                        this.Cursor = Cursors.Default;
                        ErrorHandler.ReportError(75, ex);
                    }
                    competitorsTab.UpdateCompetitorCount();
                    updateCompetitorsCount = true;
                    this.Cursor = Cursors.Default;
                }
                else if (tabControlSettings.SelectedTab == tabPageCategory) {
                    this.Cursor = Cursors.WaitCursor;
                    categoryGrid.UpdateCompetitorsOrTeamsColumn();
                    competitorTabEnteredFirstTime = true;
                    this.Cursor = Cursors.Default;
                }
                else {
                    competitorTabEnteredFirstTime = true;
                    updateCompetitorsCount = true;
                }

                // After a draw the results view is reloaded. If the day now has no results, the
                // results tab is removed, and if it was showing, the selection first moves to the
                // category tab.
                if (tabControlSettings.Contains(tabPagobriRio)) {
                    ResultsControl.Reload();
                    if (!db.CurrentDayHasResults()) {
                        if (tabControlSettings.SelectedTab == tabPagobriRio) {
                            tabControlSettings.SelectedTab = tabPageCategory;
                        }
                        tabControlSettings.TabPages.Remove(tabPagobriRio);
                    }
                }
            }
        }

        /// <summary>
        /// Check competition content
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        void ButtonExamineClick(object sender, EventArgs e)
        {
            CheckCompetition();
        }

        /// <summary>
        /// Opens the raffle form
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        void ButtonRaffleClick(object sender, EventArgs e)
        {
            this.OpenRaffle();
        }

        /// <summary>
        /// Opens cardreader test form
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        private void toolStripMenuItemTestCardReader_Click(object sender, EventArgs e)
        {
            // The form receives this form twice, once for each of its first two constructor
            // parameters.
            ObriRio.PreRaceClient.Forms.CardReadTestForm  cardReaderForm = new ObriRio.PreRaceClient.Forms.CardReadTestForm(this, this);
            ChangeLanguage(cardReaderForm);
            cardReaderForm.ShowDialog();
        }

        /// <summary>
        /// Called when the user clicks 'toolstripmenu->settings'.
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        void ToolStripMenuItemSettingsClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Language menu item is changed
        /// </summary>
        /// <param name="sender">The who sent the event</param>
        /// <param name="e">Event args</param>
        void MenuItemLanguageClick(object sender, EventArgs e)
        {
            // The previous code is kept so the check marks can be restored if applying the new
            // language fails.
            string old_language_code = this.languageCode;
            try {
                ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;
                // Each language item carries its code in Tag. Exactly the items whose Tag equals
                // the chosen code end up checked.
                this.languageCode = (string)menu_item.Tag;
                foreach (ToolStripMenuItem language_menu_item in this.toolStripMenuItemLanguages.DropDownItems) {
                    if ((string)language_menu_item.Tag == languageCode)
                        language_menu_item.Checked = true;
                    else
                        language_menu_item.Checked = false;
                }

                // store languagecode in file for next time
                try {
                    // The choice is written to language.ini before the UI is translated. A write
                    // failure is only traced and does not stop the change.
                    var settings = new Settings(true, Application.StartupPath + @"\language.ini");
                    Section lang_section = settings.GetSection("language");
                    lang_section.SetEntryValue("code", languageCode);
                }
                catch(Exception ex) {
                    ErrorHandler.Trace(ex);
                }
            }
            catch (Exception ex) {
                ErrorHandler.ReportError(28, ex);
                return;
            }

            // When ChangeUiLanguage returns false, the check marks go back to the language
            // selected before the click.
            if (!ChangeUiLanguage(languageCode)) {
                foreach (ToolStripMenuItem language_menu_item in this.toolStripMenuItemLanguages.DropDownItems) {
                    if ((string)language_menu_item.Tag == old_language_code)
                        language_menu_item.Checked = true;
                    else
                        language_menu_item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Function called when the menu item 'plan starttimes' is pressed.
        /// </summary>
        private void OpenStarttimePlanning()
        {
            try {
                this.Cursor = Cursors.WaitCursor;
                    
                // Null categories for the current day end the call without opening the planner.
                if (db.GetCategoriesOfCurrentDay() == null) {
                    Cursor = Cursors.Default;
                    return;
                }

                StarttimePlanningForm sform;
                try {
                    sform = new StarttimePlanningForm (db, langHandler, languageCode);
                    langHandler.ChangeLanguage(sform, languageCode);
                }
                catch(Exception ex) {
                    this.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(82, ex);
                    return;
                }

                this.Cursor = Cursors.Default;
                // The form reports construction problems through ConstructionFailed instead of
                // throwing, so the dialog is simply skipped.
                if (sform.ConstructionFailed)
                    return;
                sform.ShowDialog();
                this.Cursor = Cursors.WaitCursor;
                // The category grid is reloaded after the dialog closes so changes made in the
                // planner show up. With false passed, the first row has to be selected explicitly
                // afterwards.
                categoryGrid.LoadGrid(false);
                // need to set initial category manually since flag false. should not need to reload grid
                categoryGrid.SelectFirst();
                this.Cursor = Cursors.Default;
            }
            catch(Exception ex2) {
                // Any failure outside form creation, including the reload after the dialog, is
                // reported as error 126.
                this.Cursor = Cursors.Default;
                ErrorHandler.ReportError(126, ex2);
            }
        }

        #endregion

    }
}
