/*
 * Hosts the race client's main window. It connects to a competition server, keeps a local copy of
 * the competition data, and starts or stops one worker control per visible tab page. The
 * communication handler calls the ICommsObserver methods (RaceStarted, Connection, TypesToFetch,
 * NewServerData, NewDatabaseReady) from other threads. Those methods either marshal to the UI
 * thread with Invoke or serialize on competitionLockObject. Startup runs in order: the constructor
 * sets up logging, language, timer and print layouts. The Shown handler then loads settings,
 * reopens any saved competition file and restarts communication. Closing a competition or the form
 * stops the tab components and the handler, and removes the saved file when a competition is
 * closed.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.CommunicationClasses;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.ClientConnectionHandler;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.EmitReader;
using System.IO;

using log4net;
using log4net.Layout;
using log4net.Appender;
using log4net.Config;
using System.Text;

namespace ObriRio.RaceClient
{
	public partial class MainForm : Form, ICommsObserver, ILanguageProvider
	{
		/// <summary>
		/// Delegate types that let methods called from non-UI threads re-invoke themselves on the
		/// UI thread through Invoke or BeginInvoke.
		/// </summary>
		public delegate void DoRaceStarted(bool started);
		public delegate void DoConnection(bool connected);
		public delegate void DoLocalDatabaseReceived(LocalCompetitionData localDb);
		public delegate bool DoTestDatabaseAccess();
		private delegate bool DoCloseCompetition();
		private delegate void DoCloseCompetition2(bool force, string forceMessage);
		public delegate void DoShowServerStatusText(string text);
		public delegate void DoUpdateCompetitionStatus(CompetitionStatus status);
		private delegate void NewDatabaseDelegate();

		/// <summary>
		/// Default server port; LoadConnectionSettings and QueryIpAddress can replace it in the
		/// port field.
		/// </summary>
		public const int defaultPort = 24242;
		/// <summary>
		/// Shared by all communication callbacks and by CloseCompetition and TestDatabaseAccess, so
		/// that server data is never applied while a competition is being closed or tested. UI-side
		/// users take it with TryEnter, so they never block waiting for it.
		/// </summary>
		public static object competitionLockObject = new object();
		/// <summary>
		/// Serializes every log4net write made through WriteLog, whichever thread raises the log
		/// event.
		/// </summary>
		public static object logLockObject = new object();
		public static readonly ILog log = LogManager.GetLogger("MainForm");

		public delegate void DatabaseEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Empty string means no server is selected; every Start...TabPage method returns early
		/// while it is empty, and ShowServerStatusText shows a "not set" text instead of the
		/// address.
		/// </summary>
		private string currentServerIp = "";
		/// <summary>
		/// Last second shown in labelTime; -1 guarantees that the first timer tick writes the
		/// clock.
		/// </summary>
		private int previousSec = -1;
		/// <summary>
		/// Port handed to ConnectionSettings on every comHandler.Start call; QueryIpAddress
		/// overwrites it when the user confirms the dialog.
		/// </summary>
		private int port = defaultPort;

		/// <summary>
		/// Section and entry keys read from the settings object returned by
		/// SettingsForm.GetSettings; the same key text, such as "port", may appear in several
		/// sections.
		/// </summary>
		public const string SETTINGS_VERSION_SECTION = "version";
		public const string SETTINGS_VERSION_SECTION_VERSION = "version";
		public const string SETTINGS_GENERAL_SECTION = "general";
		public const string SETTINGS_GENERAL_SECTION_PORT = "port";
		public const string SETTINGS_GENERAL_SECTION_IP = "ip_address";

		public const string SETTINGS_COLOR_SECTION = "colors";
		public const string SETTINGS_COLOR_SECTION_BACKGROUND = "background";
		public const string SETTINGS_COLOR_SECTION_TEXT = "text";

		public const string SETTINGS_TABS_SECTION = "tabs";
		public const string SETTINGS_TABS_SECTION_VISIBLE_TABS = "visibleTabs";

		/// <summary>
		/// Bit flags stored together as one integer in the "visibleTabs" entry and tested by
		/// ShowTabs; for example a stored value of 9 (0x1 | 0x8) shows only the card reader and
		/// results tabs.
		/// </summary>
		public const int TAB_CARDREADER = 0x1;
		public const int TAB_REPAIR = 0x2;
		public const int TAB_PREREAD = 0x4;
		public const int TAB_RESULTS = 0x8;
		public const int TAB_ANNOUNCER = 0x10;
		public const int TAB_SPLITS = 0x20;
		public const int TAB_PUNCHES = 0x40;
		public const int TAB_ONLINE = 0x80;
		public const int TAB_RESULTSBOARD = 0x100;

		public const string SETTINGS_CARDREADER_SECTION = "cardreader";
		public const string SETTINGS_CARDREADER_SECTION_COMPORT = "port";
		public const string SETTINGS_CARDREADER_SECTION_EMIT = "emit";
        public const string SETTINGS_CARDREADER_SECTION_SPORTIDENT_BAUDRATE = "siBaudRate";
		public const string SETTINGS_CARDREADER_SECTION_EXPLANATION = "queryExplanation";
		public const string SETTINGS_CARDREADER_SECTION_AUTOACCEPT = "autoAccept";
		public const string SETTINGS_CARDREADER_SECTION_AUTOACCEPT_PENALTY = "autoAcceptPenalty";
		public const string SETTINGS_CARDREADER_SECTION_ERRORS_TO_PAPER = "errorsToPaper";
		public const string SETTINGS_CARDREADER_SECTION_LOG_BACKUP = "readCardsLogBackupFolder";
		public const string SETTINGS_CARDREADER_SECTION_USE_BEEPER_SOUNDS = "beeperSounds";
		public const string SETTINGS_CARDREADER_SECTION_SUCCESS_WAV = "successWav";
		public const string SETTINGS_CARDREADER_SECTION_FAILURE_WAV = "failureWav";
		public const string SETTINGS_CARDREADER_SECTION_ONLINE = "onlineInUse";
		
		/// <summary>
		/// Values of the queryExplanation entry; LoadCardReaderSettings maps each one to a
		/// CardReaderControl.EQueryExplanation value and leaves the control unchanged for any other
		/// number.
		/// </summary>
		public const int QUERY_EXPLANATION_ALWAYS = 1;
		public const int QUERY_EXPLANATION_NEVER = 2;
		public const int QUERY_EXPLANATION_NOT_OK = 3;

		// Card reader setting
		public const string CARD_READER_EMITAG = "2";
		/// <summary>
		/// LoadCardReaderSettings tests the "emit" entry against "0" and against
		/// CARD_READER_EMITAG; every other value, including "1", selects the plain Emit badge.
		/// </summary>
		public const string CARD_READER_EMIT = "1";
		public const string CARD_READER_SPORTIDENT = "0";

		// Repair control setting
		public const string SETTINGS_REPAIR_SECTION = "repair";
		/// <summary>
		/// Non-zero makes both repair controls read cards themselves; see LoadRepairSettings.
		/// </summary>
		public const string SETTINGS_REPAIR_SECTION_READ_CARDS = "readCards";

		// SplitTimes setting
		public const string SETTINGS_SPLITTIMES_SECTION = "splittimes";
		/// <summary>
		/// Non-zero sets PrintErrorsToPaper on the split times control.
		/// </summary>
		public const string SETTINGS_SPLITTIMES_SECTION_PRINT_ERRORS_TO_PAPER = "printErrorsToPaper";

		// Online line reader
		public const string SETTINGS_ONLINE_SECTION = "online";
		/// <summary>
		/// Device and COM entries are numbered by suffix ("device0", "com0", "device1", ...);
		/// LoadOnlineSettings reads pairs until one of the two is empty.
		/// </summary>
		public const string SETTINGS_ONLINE_SECTION_DEVICE = "device";
		public const string SETTINGS_ONLINE_SECTION_COM = "com";
		public const string SETTINGS_ONLINE_SECTION_READ_TIME_ONLY = "readTimeOnly";

        // Receipt printer setting
        public const string SETTINGS_RECEIPT_PRINTER_SECTION = "receipt_printer";
        /// <summary>
        /// Receipt printer entries: row height defaults to 14, and the wake-up time is read only
        /// when "wakeup" is "1".
        /// </summary>
        public const string SETTINGS_RECEIPT_PRINTER_ROW_HEIGHT = "row_height";
        public const string SETTINGS_RECEIPT_PRINTER_SEND_WAKEUP = "wakeup";
        public const string SETTINGS_RECEIPT_PRINTER_WAKEUP_TIME = "wakeup_time";

        /// <summary>
        /// Owns the server connection; its Running flag gates the menus and commands that must not
        /// run while connected.
        /// </summary>
        private CommunicationHandler comHandler;
		/// <summary>
		/// Competition data currently in use; null means no competition is open, and every tab
		/// start method returns early in that case.
		/// </summary>
		private LocalCompetitionData localDb;
		/// <summary>
		/// Replacement data received while a competition is already open; NewServerData stores it
		/// and NewDatabaseLoaded swaps it in and clears it.
		/// </summary>
		private LocalCompetitionData newLocalDb;
		/// <summary>
		/// Last status received; its Created time stamp decides in TypesToFetch whether a newer
		/// status is requested, and null forces a fetch.
		/// </summary>
		private CompetitionStatus competitionStatus;
		private System.Windows.Forms.Timer timer;
		private LanguageHandler langHandler;
		private string languageCode;
		/// <summary>
		/// Index in the Tools drop-down where the languages item is inserted; with the four
		/// designer items in that menu, index 4 places it last.
		/// </summary>
		private const int LANGUAGES_MENU_POSITION = 4; // Cannot use the name or designer throws an error
		private ToolStripMenuItem toolStripMenuItemLanguages;
		/// <summary>
		/// Set when the constructor fails; MainFormShown then closes the form before loading
		/// anything.
		/// </summary>
		private bool closeImmediately = false;
		/// <summary>
		/// Progress window shown while replacement competition data is applied; null when none is
		/// shown.
		/// </summary>
		private UpdateForm updateForm = null;
		/// <summary>
		/// Print layout tables filled from both layout XML files and passed to the results, results
		/// board and announcer controls.
		/// </summary>
		private Dictionary<string, Dictionary<int, int[]>> printLayouts;
		/// <summary>
		/// True while the top rows are collapsed; it also blocks tab switching in
		/// tabControlMain_Deselecting.
		/// </summary>
		private bool fullScreen = false;
		/// <summary>
		/// When true, Lock has disabled Close Competition and Test Database Access, and the lock
		/// menu item asks for the unlock code.
		/// </summary>
		private bool locked = false;
		/// <summary>
		/// Code entered when locking; 0 means no key, and it is restored from an .elk file at
		/// startup by ReadCurrentLockFile.
		/// </summary>
		private int currentLockKey = 0;
		/// <summary>
		/// Set by CloseCompetition(bool, string) so the background CloseCompetition call skips the
		/// Yes/No question; reset after each use.
		/// </summary>
		private bool forceClose = false;

		/// <summary>
		/// Later steps depend on earlier ones. Logging must exist before the first Log call. The
		/// language handler must exist before GetString builds the languages menu. Any failure in
		/// language setup or print layout loading sets closeImmediately and returns early, leaving
		/// comHandler or printLayouts unset.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			PrepareLogging();
			Log("---------------");
			Log("Program Started");

			try
			{
				langHandler = new LanguageHandling.LanguageHandler("ObriRio", System.Reflection.Assembly.GetExecutingAssembly(), System.Windows.Forms.Application.StartupPath + "\\" + "raceclient_languagestrings.xml");

				// Falls back to English when language.ini is missing or cannot be read; a failure
				// here is only traced.
				languageCode = "en";
				try
				{
					SettingsHandler.Settings iniFile = new SettingsHandler.Settings(true, System.Windows.Forms.Application.StartupPath + "\\" + "language.ini");
					SettingsHandler.Section section = iniFile.GetSection("language");
					languageCode = section.GetEntryValue("code", "en");
				}
				catch (Exception x)
				{
                    UtilityClasses.ErrorHandler.Trace(x);
				}

				toolStripMenuItemLanguages = new ToolStripMenuItem();
				// The languages item is created in code and inserted into the designer's Tools
				// menu at a fixed index, then filled from the available translations.
				toolStripMenuItemTools.DropDownItems.Insert(LANGUAGES_MENU_POSITION, toolStripMenuItemLanguages);
				toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
				LoadAvailableTranslationsToMenu();
				ChangeTabPageLanguages();
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.ReportError(41, x);
				closeImmediately = true;
				return;
			}

			// The form passes itself as the ICommsObserver, so all server callbacks arrive in the
			// methods of this class.
			comHandler = new CommunicationHandler(this);

			timer = new System.Windows.Forms.Timer();
			// Ticks ten times a second; TimerTick only rewrites the clock label when the second
			// changes.
			timer.Interval = 100;
			timer.Tick += new System.EventHandler(TimerTick);
			timer.Start();

			try
            { 
                // Both files are read into one dictionary, so normal and relay layouts share a
                // single lookup passed to the result controls.
                printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
                Utilities.ReadPrintLayouts(System.Windows.Forms.Application.StartupPath + "\\print_layouts.xml", printLayouts);
                Utilities.ReadPrintLayouts(System.Windows.Forms.Application.StartupPath + "\\print_layouts_relay.xml", printLayouts);
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.ReportError(125, x);
				closeImmediately = true;
				return;
			}

			try
			{
				// Ensure correct version of the ini file
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section versionSection = iniFile.GetSection(SETTINGS_VERSION_SECTION);
				string currentVersion = versionSection.GetEntryValue(SETTINGS_VERSION_SECTION_VERSION, "NOT_SET");
				// A missing version entry or one older than the running program makes the settings
				// file get replaced. Any exception in the whole check is swallowed, so startup
				// continues with whatever settings exist.
				if (currentVersion == "NOT_SET" || Utilities.IsOlderVersion(currentVersion))
				{
					// Delete old and read/create default version
					iniFile = null;
					// Deletes the RaceClient.exe.xml file next to the executable; a failed delete
					// is ignored and the old file stays in use.
					try
					{
						string iniFilePath = Application.StartupPath;
						if (!iniFilePath.EndsWith("\\"))
						{
							iniFilePath += "\\";
						}
						iniFilePath += "RaceClient.exe.xml";
						System.IO.File.Delete(iniFilePath);
					}
					catch { }

					// Reading the settings again after deletion yields the recreated default file,
					// which is then stamped with the current version string so the check passes
					// next time.
					iniFile = SettingsForm.GetSettings();
					versionSection = iniFile.GetSection(SETTINGS_VERSION_SECTION);
					versionSection.SetEntryValue(SETTINGS_VERSION_SECTION_VERSION, "3.3.2.2013");
				}
			}
			catch { }
		}

		/// <summary>
		/// Runs on the UI thread through BeginInvoke from NewDatabaseReady. It swaps the
		/// competition data that NewServerData set aside into localDb and restarts the tab
		/// components with competitionDataUpdated true. It then restarts the communication handler
		/// and saves the data to localcompetition.bin. If the handler cannot start, the competition
		/// is cleared and the saved file removed.
		/// </summary>
		private void NewDatabaseLoaded()
		{
			try
			{
				// The progress window is shown only when neither the announcer nor the results
				// board tab is active and the competition is not a relay; otherwise updateForm
				// stays null and no window is shown.
				if (tabControlMain.SelectedTab != tabPageAnnouncer && tabControlMain.SelectedTab != tabPagobriRioBoard)
				{
					if (localDb.competitionType != (int)LocalDatabase.CompetitionType.Relay)
					{
						updateForm = new UpdateForm();
						if (langHandler != null)
						{
							langHandler.ChangeLanguage(updateForm, languageCode);
						}

						updateForm.SetupAndShow(this);
					}
				}
                else
                {
                    updateForm = null;
                }

				// The new data comes from the server without the address this client used, so the
				// old address is copied across before the swap.
				newLocalDb.serverIpAddress = localDb.serverIpAddress;
				localDb = newLocalDb;

				// Rebuilds the current competition day from the new competition id; the same id is
				// passed for both arguments.
				Database.CurrentCompetitionDay = Day.CreateDay(localDb.competitionId, localDb.competitionId, this);
				newLocalDb = null;

				ShowServerStatusText(GetString("COMPETITION_DATA_UPDATED.Text"));
				ShowCompetitionData();
				this.onlineReader1.UpdateLocalDatabase(this.localDb);
				this.announcerControl.UpdateLocalDatabase(this.localDb);
				this.relayAnnouncerControl.UpdateLocalDatabase(this.localDb);
				this.resultsControl.UpdateLocalDatabase(this.localDb);
				this.relayRepairControl.UpdateLocalDatabase(this.localDb);
				this.cardReaderControl.UpdateLocalDatabase(this.localDb);
				// Passing true makes the punch checker continue its paused reader and leaves the
				// online reader and announcer controls running as they are.
				StartTabComponents(true);
				int dataOfInterest = GetDataOfInterest();

				// The handler is restarted with the address stored in the data and the current
				// port; only on success is the data saved to disk.
				if (comHandler.Start(new
						ConnectionSettings(localDb.serverIpAddress, port),
						dataOfInterest,
						System.Windows.Forms.Application.StartupPath))
				{
					// I/O started ok, save the local database
					try
					{
						// A failed save is only traced; the competition stays open in memory.
						localDb.Save(System.Windows.Forms.Application.StartupPath + "\\localcompetition.bin");
					}
					catch (Exception ex)
					{
						UtilityClasses.ErrorHandler.Trace(ex);
					}

					if (updateForm != null)
					{
						updateForm.Finish();
					}
					updateForm = null;
				}
				else
				{
					// Failure path: resets all competition state, stops the tab components without
					// treating it as a competition close, and deletes the saved file so the next
					// start does not reopen it.
					this.Cursor = Cursors.Default;
					currentServerIp = "";
					ShowServerStatusText("");
					ClearCompetitionData();
					StopTabComponents(false, false);
					RemoveLocalDatabase();

					if (updateForm != null)
					{
						updateForm.Finish();
					}
					updateForm = null;

					Utilities.OkMessageBox(GetString("COMMUNICATION_INITIATION_FAILED.Text"), MessageBoxIcon.Error);
				}
			}
			catch (Exception x)
			{
				WriteLog("NewDatabaseLoaded: " + x.Message);
			}
			finally
			{
				// Runs on every exit, including after an exception, so any progress window is
				// finished.
				if (updateForm != null)
				{
					updateForm.Finish();
				}
			}
		}

		#region "ICommsObserved implementation"
		/// <summary>
		/// Sets the state of data fetching
		/// </summary>
		/// <param name="started"></param>
		public void RaceStarted(bool started)
		{
			// Called by the communication handler; marshals to the UI thread and toggles the
			// menus. While a competition is running only Close Competition, Test Database Access
			// and Lock are enabled, and when it stops the opposite set is.
			if (this.InvokeRequired)
			{
				DoRaceStarted dele = new DoRaceStarted(RaceStarted);
				this.Invoke(dele, new object[] { started });
			}
			else
			{
				// A true value leaves the connection label alone; Connection updates it
				// separately.
				if (started == false)
				{
					labelConnection.Text = GetString("NO.Text");
					labelConnection.BackColor = Color.Red;
				}
				toolStripMenuItemAbout.Enabled = !started;
				toolStripMenuItemCollectLogFiles.Enabled = !started;
				toolStripMenuItemConnectToCompetition.Enabled = !started;
				toolStripMenuItemSettings.Enabled = !started;
				toolStripMenuItemPrograms.Enabled = !started;
				toolStripMenuItemCloseCompetition.Enabled = started;
				toolStripMenuItemLanguages.Enabled = !started;
				ToolStripMenuItemTestDatabaseAccess.Enabled = started;
				toolStripMenuItemLock.Enabled = started;
			}
		}

		/// <summary>
		/// Log error from server via ICommunicationObserver-interface
		/// </summary>
		/// <param name="error"></param>
		public void Log(string error)
		{
			// Routes the ICommsObserver log call into the shared log4net writer.
			WriteLog(error);
		}

		/// <summary>
		/// Called around every lock enter and exit in this class; its body is empty, so these
		/// markers produce no output.
		/// </summary>
		public void TraceLog(string log)
		{
		}

        /// <summary>
        /// Marshals to the UI thread, then sets the connection label to the localized yes or no
        /// text under competitionLockObject.
        /// </summary>
        public void Connection(bool connected)
        {
            if (this.InvokeRequired)
            {
                DoConnection dele = new DoConnection(Connection);
                this.Invoke(dele, new object[] { connected });
            }
            else
            {
				Monitor.Enter(competitionLockObject);
				TraceLog("Connection() enter");
				try
				{
					if (connected)
					{
						// Text and colour are only written when the state actually changes, so
						// repeated calls with the same value do not touch the label.
						if (labelConnection.Text != GetString("YES.Text"))
						{
							labelConnection.Text = GetString("YES.Text");
							labelConnection.BackColor = Color.LimeGreen;
						}
					}
					else
					{
						if (labelConnection.Text != GetString("NO.Text"))
						{
							labelConnection.Text = GetString("NO.Text");
							labelConnection.BackColor = Color.Red;
						}
					}
				}
				catch (Exception x)
				{
					WriteLog("MainForm::Connection: " + x.Message);
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
					TraceLog("Connection() exit");
				}
			}
        }
		/// <summary>
		/// BeginInvoke queues NewDatabaseLoaded on the UI thread and returns at once, so the
		/// calling thread is not held while the data is swapped.
		/// </summary>
		public void NewDatabaseReady()
		{
			BeginInvoke(new NewDatabaseDelegate(NewDatabaseLoaded));
		}

		/// <summary>
		/// Applies one server packet in three independent parts: local database, competition status
		/// and results. Each part takes competitionLockObject separately. The return value tells
		/// the caller whether processing continued: true for null data or a fully handled packet,
		/// and false when a replacement database was set aside or the first part failed.
		/// </summary>
		public bool NewServerData(ObriRio.CommunicationClasses.ServerData data)
		{
			if (data == null)
			{
				// No data to update -> Ok
				return true;
			}

			if (data.localDb != null)
			{
				Monitor.Enter(competitionLockObject);
				TraceLog("NewServerData() enter");
				try
				{
					// First data after connecting: it is applied at once through
					// LocalDatabaseReceived.
					if (this.localDb == null)
					{
						// First time
						this.LocalDatabaseReceived(data.localDb);
				}
				else
				{
						// A competition is already open. The punch reader and repair client are
						// paused, the results board client is turned off, and the new data is set
						// aside for NewDatabaseLoaded, which restarts the components.
						punchCodesChecker.PauseReader();           // Pause reader
						repairControl.TurnClientOff(false);		// Turn repair client off while results are updated
						resultsBoardControl.TurnClientOff(true);
						newLocalDb = data.localDb;			    // Create new client when it can be safely done
						return false;                           // Do not process the server data any more
				}
				}
				catch (Exception x)
				{
					// Any failure while applying the database forces a competition close, showing
					// the given message first.
					CloseCompetition(true, "CRITICAL ERROR");
					WriteLog("MainForm::NewServerData1: " + x.Message);
					return false;
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
					TraceLog("NewServerData() exit");
				}
			}

			// The status counters are applied under the lock; UpdateCompetitionStatus marshals
			// itself to the UI thread.
			if (data.competitionStatus != null)
			{
				Monitor.Enter(competitionLockObject);
				TraceLog("NewServerData2() enter");
				try
				{
					this.UpdateCompetitionStatus(data.competitionStatus);
				}
				catch (Exception x)
				{
					WriteLog("MainForm::NewServerData2: " + x.Message);
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
					TraceLog("NewServerData2() exit");
				}
			}

			// The same results are handed to every results consumer; each control decides what to
			// do with them.
			if (data.results != null)
			{
				Monitor.Enter(competitionLockObject);
				TraceLog("NewServerData3() enter");
				try
				{
					this.resultsControl.NewResults(data.results);
					this.announcerControl.NewResults(data.results);
					this.relayAnnouncerControl.NewResults(data.results);
                    this.resultsBoardControl.NewResults(data.results);
				}
				catch (Exception x)
				{
					WriteLog("MainForm::NewServerData3: " + x.Message);
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
					TraceLog("NewServerData3() exit");
				}
			}
			return true;
		}

		/// <summary>
		/// Called by the communication handler with the server's current data versions. It answers
		/// with the list of data this client should fetch, or null when nothing is needed. Local
		/// data and status are compared by time stamp, and results requests are collected from each
		/// running results control.
		/// </summary>
		public FetchData[] TypesToFetch(DataStatus[] status)
		{
			if (status == null)
			{
				// No result -> Ok
				return null;
			}

			List<FetchData> ret = null;
			Monitor.Enter(competitionLockObject);
			TraceLog("TypesToFetch() enter");
			try
			{
				ret = new List<FetchData>();
				foreach (DataStatus ds in status)
				{
					// With no local data a fetch is always requested. Otherwise a fetch is
					// requested only when the server stamp is newer: for example a local Updated
					// of 100 against a server stamp of 120 requests a copy, and against 100 it
					// does not.
					if (ds.Type == DataStatus.Types.Local)
					{
						// Local database
						if (this.localDb == null)
						{
							// We don't have it so we need to fetch it
							FetchData fd = new FetchData(DataStatus.Types.Local, "");
							ret.Add(fd);
						}
						else
						{
							// We have a local database, we need to compare the time stamps, first get timestamp from server
							long res = ds.datas[DataStatus.DATA_STATUS_COMPETITION_TIME_STAMP];
							if (this.localDb.Updated < res)
							{
								// Database has been updated, we need a new copy
								FetchData fd = new FetchData(DataStatus.Types.Local, "");
								ret.Add(fd);
							}
						}
						continue;
					}
					if (ds.Type == DataStatus.Types.CompetitionStatus)
					{
						// Competition status
						if (this.competitionStatus == null)
						{
							// We don't have it so we need to fetch it
							FetchData fd = new FetchData(DataStatus.Types.CompetitionStatus, "");
							ret.Add(fd);
						}
						else
						{
							// We have a competition status, we need to compare the time stamps, first get timestamp from server
							long res = ds.datas[DataStatus.DATA_STATUS_COMPETITION_STATUS_TIME_STAMP];
							// Same rule for the competition status, using its Created time stamp
							// against the server's status stamp.
							if (this.competitionStatus.Created < res)
							{
								// Other client has updated competition status
								FetchData fd = new FetchData(DataStatus.Types.CompetitionStatus, "");
								ret.Add(fd);
							}
						}
						continue;
					}
					// Results are requested only for controls that report IsRunning; each returns
					// the FetchData it wants for the given server data, or null for none.
					if (ds.Type == DataStatus.Types.Results)
					{
						if (resultsControl.IsRunning)
						{
							FetchData[] fd = resultsControl.GetInterestingResults(ds.datas);
							if (fd != null)
								ret.AddRange(fd);
						}
						if (announcerControl.IsRunning)
						{
							FetchData[] fd = announcerControl.GetInterestingResults(ds.datas);
							if (fd != null)
								ret.AddRange(fd);
						}
						if (relayAnnouncerControl.IsRunning)
						{
							FetchData[] fd = relayAnnouncerControl.GetInterestingResults(ds.datas);
							if (fd != null)
								ret.AddRange(fd);
						}
                        if (resultsBoardControl.IsRunning)
                        {
                            FetchData[] fd = resultsBoardControl.GetInterestingResults(ds.datas);
                            if (fd != null)
                                ret.AddRange(fd);
                        }
					}
					continue;
				}
			}
			catch (Exception x)
			{
				WriteLog("TypesToFetch: " + x.Message);
			}
			finally
			{
				Monitor.Exit(competitionLockObject);
				TraceLog("TypesToFetch() exit");
			}
			// An empty list, or an exception before the list was built, is reported as null rather
			// than an empty array.
			if (ret == null || ret.Count < 1)
			{
				return null;
			}

			// Copies the collected requests into the array type the interface returns.
			FetchData[] res2 = new FetchData[ret.Count];
			ret.CopyTo(res2, 0);
			return res2;
		}
		#endregion
		#region "Private methods"
		/// <summary>
		/// Updates competition status
		/// </summary>
		/// <param name="status"></param>
		private void UpdateCompetitionStatus(CompetitionStatus status)
		{
			// Marshals to the UI thread, shows the status counters, and keeps the status so
			// TypesToFetch can compare its time stamp.
			if (this.InvokeRequired)
			{
				DoUpdateCompetitionStatus dele = new DoUpdateCompetitionStatus(UpdateCompetitionStatus);
				this.Invoke(dele, new object[] { status });
			}
			else
			{
				labelDisq.Text = status.disq.ToString();
				labelDisqSuccestion.Text = status.disqSuggestion.ToString();
				labelDnf.Text = status.dnf.ToString();
				labelNotStarted.Text = status.notStarted.ToString();
				labelOpen.Text = status.open.ToString();
				labelResults.Text = status.results.ToString();
				competitionStatus = status;
			}
		}

		/// <summary>
		/// New local database received from server
		/// </summary>
		/// <param name="localDb"></param>
		private void LocalDatabaseReceived(LocalCompetitionData localDb)
		{
			// Handles the first competition data after connecting, on the UI thread. It stores the
			// data, rebuilds the competition day, shows the data, starts all tab components and
			// saves the data to localcompetition.bin for the next program start.
			if (this.InvokeRequired)
			{
				DoLocalDatabaseReceived dele = new DoLocalDatabaseReceived(LocalDatabaseReceived);
				this.Invoke(dele, new object[] { localDb });
			}
			else
			{
				this.localDb = localDb;
				Database.CurrentCompetitionDay = Day.CreateDay(this.localDb.competitionId, this.localDb.competitionId, this);
				ShowCompetitionData();
				ShowServerStatusText("");
				// The address is stored in the data before saving so that LoadSavedCompetitionData
				// can reconnect to the same server later.
				this.localDb.serverIpAddress = currentServerIp;
				StartTabComponents();
				string path = System.Windows.Forms.Application.StartupPath + "\\localcompetition.bin";
				this.localDb.Save(path);
			}
		}

		/// <summary>
		/// Display the local database public values
		/// </summary>
		private void ShowCompetitionData()
		{
			// Fills the header labels from localDb; the caller must have set localDb and the
			// current competition day first.
			labelCompetition.Text = localDb.competitionName;
			labelDate.Text = localDb.competitionDate.ToShortDateString();
			labelLocation.Text = localDb.location;
			labelOrganizer.Text = localDb.organizer;
			labelCompetitors.Text = localDb.competitorCount.ToString();
			// The day label is only filled for multi-day competitions; a single-day competition
			// shows it empty.
			if (localDb.dayCount > 1)
			{
				labelCompetitionDay.Text = Database.CurrentCompetitionDay.ToString();
			}
			else
			{
				labelCompetitionDay.Text = "";
			}
		}

		/// <summary>
		/// Clears all visible data from the competition
		/// </summary>
		private void ClearCompetitionData()
		{
			// Resets every header label to empty or zero and the connection label to the red "no"
			// state; the stored status object is not touched.
			labelCompetition.Text = "";
			labelDate.Text = "";
			labelLocation.Text = "";
			labelOrganizer.Text = "";
			labelStatus.Text = "";
			labelCompetitionDay.Text = "";
			labelCompetitors.Text = "0";
			labelDisq.Text = "0";
			labelDisqSuccestion.Text = "0";
			labelDnf.Text = "0";
			labelNotStarted.Text = "0";
			labelOpen.Text = "0";
			labelResults.Text = "0";
			labelConnection.Text = GetString("NO.Text");
			labelConnection.BackColor = Color.Red;
		}

		/// <summary>
		/// Loads network settings from setting file
		/// </summary>
		private void LoadConnectionSettings()
		{
			// Reads the server port; a non-numeric entry makes Convert throw, which is reported
			// and leaves the previous port value.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_GENERAL_SECTION);
				port = Convert.ToInt32(section.GetEntryValue(SETTINGS_GENERAL_SECTION_PORT, defaultPort.ToString()));
			}
			catch (Exception x)
            {
                UtilityClasses.ErrorHandler.ReportError(119, x);
			}
		}

        /// <summary>
		/// Loads outsiders settings from setting file
		/// </summary>
        private void ReadOutsidersSettings(out bool includeOutsiders, out string outsidersText)
        {
            // Fills both out parameters with defaults before reading, so callers get false and an
            // empty text when the settings cannot be read. Only the exact value "1" turns
            // outsiders on.
            includeOutsiders = false;
            outsidersText = "";
            try
            {
                SettingsHandler.Settings settings = SettingsForm.GetSettings();
                SettingsHandler.Section section = settings.GetSection("final_results");
                string includeOutsidersIni = section.GetEntryValue("includeOutsiders", "0");
                if (includeOutsidersIni == "1")
                {
                    includeOutsiders = true;
                }
                else
                {
                    includeOutsiders = false;
                }
                outsidersText = section.GetEntryValue("outsidersText", "");
            }
            catch (Exception x)
            {
                this.WriteLog("RaceClient::MainForm::ReadOutsidersSettings() " + x.Message);
            }
        }

        /// <summary>
        /// Loads general settings from setting file
        /// </summary>
        private void LoadGeneralSettings()
        {
            // Sets the global print header text when "useOwnHeader" is "1" and clears it
            // otherwise; a read failure is reported and closes the form.
            try
            {
                SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
                SettingsHandler.Section section = iniFile.GetSection(SETTINGS_GENERAL_SECTION);
                string useOwnHeaderIni = section.GetEntryValue("useOwnHeader", "0");
                if (useOwnHeaderIni == "1")
                {
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = section.GetEntryValue("headerText", "");
                }
                else
                {
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = "";
                }
            }
            catch (Exception x)
            {
                UtilityClasses.ErrorHandler.ReportError(114, x);
                Close();
            }
        }

		/// <summary>
		/// Loads tab-settings from setting file
		/// </summary>
		private void LoadTabSettings()
		{
			// Shows the tabs stored in "visibleTabs". When none are stored, the programs dialog is
			// shown once so the user can choose; if the entry is still empty afterwards, an error
			// is reported and the form closes.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_TABS_SECTION);
				string tabsEntryIni = section.GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, "");
				if (tabsEntryIni == "")
				{
					// Bring up the tab settings form
					ProgramsForm ct = null;
					try
					{
						ct = new ProgramsForm(langHandler, languageCode);
						langHandler.ChangeLanguage(ct, languageCode);
					}
					catch (Exception x)
					{
                        UtilityClasses.ErrorHandler.ReportError(110, x);
						return;
					}

					// The section is read again after the dialog because the dialog writes the new
					// tab selection into the settings.
					ct.ShowDialog();
					section = iniFile.GetSection(SETTINGS_TABS_SECTION);
					tabsEntryIni = section.GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, "");
					if (tabsEntryIni == "")
					{
                        UtilityClasses.ErrorHandler.ReportError(120);
						Close();
						return;
					}
					int tabs = Convert.ToInt32(tabsEntryIni);
					ShowTabs(tabs);
				}
				else
				{
					int tabs = Convert.ToInt32(tabsEntryIni);
					ShowTabs(tabs);
				}
			}
			catch (Exception x)
            {
                UtilityClasses.ErrorHandler.ReportError(120, x);
			}
		}

		/// <summary>
		/// Loads color settings from setting file
		/// </summary>
		private void LoadColorSettings()
		{
			// Colours are stored as ARGB integers. A stored background of 0 means the system
			// control colour, and a missing text entry defaults to the ARGB value of black.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_COLOR_SECTION);
				int entryValue = Convert.ToInt32(section.GetEntryValue(SETTINGS_COLOR_SECTION_BACKGROUND, "0"));
				if (entryValue == 0)
				{
					// Default color = SystemColors.Control
					SetBackGroundColor(SystemColors.Control);
				}
				else
				{
					Color bgColor = Color.FromArgb(entryValue);
					SetBackGroundColor(bgColor);
				}

				// The text colour is always applied, after the background, because SetTextColor
				// also recolours the connection label.
				entryValue = Convert.ToInt32(section.GetEntryValue(SETTINGS_COLOR_SECTION_TEXT, Color.Black.ToArgb().ToString()));
				Color txtColor = Color.FromArgb(entryValue);
				SetTextColor(txtColor);
			}
			catch (Exception x)
            {
                UtilityClasses.ErrorHandler.ReportError(113, x);
			}
		}

		/// <summary>
		/// Loads online reader settings from setting file
		/// </summary>
		private bool LoadOnlineSettings()
		{
            // Rebuilds the online reader's device list from the numbered entries, starting with an
            // empty list so old devices do not remain. The read-time-only mode defaults to on and
            // applies to every device. It returns false and logs the message on any failure,
            // keeping the devices added before the failure.
            bool retVal = true;
			try
			{
                this.onlineReader1.Devices.Clear();

                ObriRio.SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				ObriRio.SettingsHandler.Section section = iniFile.GetSection(SETTINGS_ONLINE_SECTION);
				bool readTimeOnly = false;
                string readTimeOnlyIni = section.GetEntryValue(SETTINGS_ONLINE_SECTION_READ_TIME_ONLY, "1");
				if (readTimeOnlyIni == "1")
				{
					readTimeOnly = true;
				}

				// Devices are read from index 0 upward and stop at the first missing device or COM
				// entry, so a gap ends the list; for example device0, device1 and device3 yield
				// two devices.
				for (int i = 0; i < 1000; i++)
				{
					string device = section.GetEntryValue(SETTINGS_ONLINE_SECTION_DEVICE + i.ToString());
					if (device == "")
					{
						break;
					}
					bool emit = true;
                    if (device != ((int)(ObriRio.MelviNor.Settings.ReaderTypes.Sportident)).ToString())
					{
						emit = false;
					}
					string com = section.GetEntryValue(SETTINGS_ONLINE_SECTION_COM + i.ToString());
					if (com == "")
					{
						break;
					}
					// The COM entry must fit in a short; Convert throws on other text, which ends
					// the loop through the catch block.
					short comPort = Convert.ToInt16(com);

					OnlineClient.OnlineReader.Settings setting = new OnlineClient.OnlineReader.Settings();
					setting.ComPort = comPort;
					setting.ReadMode = (readTimeOnly ? ObriRio.MelviNor.Settings.ReadModes.TimeOnly : ObriRio.MelviNor.Settings.ReadModes.FullRead);
					setting.ReaderType = (emit ? ObriRio.MelviNor.Settings.ReaderTypes.Emit : ObriRio.MelviNor.Settings.ReaderTypes.Sportident);

					this.onlineReader1.Devices.Add(setting);
				}
			}
			catch (Exception x)
			{
				WriteLog("RaceClient::MainForm::LoadOnlineSettings() " + x.Message);
				retVal = false;
			}
            return retVal;
        }

        /// <summary>
        /// Loads outsiders settings from setting file
        /// </summary>
        private bool LoadOutsidersSettings()
        {
            // Reads the outsiders options once and pushes them to every control that builds
            // results; only the results board also takes the outsiders text.
            try
            {
                bool includeOutsiders = false;
                string outsidersText = "";
                ReadOutsidersSettings(out includeOutsiders, out outsidersText);

                this.cardReaderControl.IncludeOutsidersInResults = includeOutsiders;
                this.repairControl.IncludeOutsidersInResults = includeOutsiders;
                this.relayRepairControl.IncludeOutsidersInResults = includeOutsiders;
                this.resultsControl.IncludeOutsidersInResults = includeOutsiders;
                this.resultsBoardControl.IncludeOutsidersInResults = includeOutsiders;
                this.resultsBoardControl.IncludeOutsidersText = outsidersText;
                this.splitTimesControl1.IncludeOutsidersInResults = includeOutsiders;
            }
            catch (Exception x)
            {
                this.WriteLog("RaceClient::MainForm::LoadOutsidersSettings() " + x.Message);
                return false;
            }
            return true;
        }

		/// <summary>
		/// Loads card reader settings from setting file
		/// </summary>
		private bool LoadCardReaderSettings()
		{
			// Applies the card reader section to the card reading controls. The COM port is shared
			// by the card reader and both repair controls. The "emit" entry chooses Sportident
			// with a baud rate, or an Emit badge type, for all reading controls. Any conversion
			// failure is traced and returns false, leaving the settings applied so far.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_CARDREADER_SECTION);
				// The port is read as an int and cast to short; the default is port 1.
				int comPortValue = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				this.cardReaderControl.ComPort = (short)comPortValue;
				this.repairControl.ComPort = (short)comPortValue;
				this.relayRepairControl.ComPort = (short)comPortValue;
				int queryExplanation = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_EXPLANATION, QUERY_EXPLANATION_NEVER.ToString()));
				switch (queryExplanation)
				{
					case QUERY_EXPLANATION_ALWAYS:
						this.cardReaderControl.QueryExplanation = FinishClient.CardReaderControl.EQueryExplanation.Always;
						break;
					case QUERY_EXPLANATION_NEVER:
						this.cardReaderControl.QueryExplanation = FinishClient.CardReaderControl.EQueryExplanation.Never;
						break;
					case QUERY_EXPLANATION_NOT_OK:
						this.cardReaderControl.QueryExplanation = FinishClient.CardReaderControl.EQueryExplanation.NotOk;
						break;
				}
				// Zero disables automatic reading; any positive value enables it, and a positive
				// penalty entry selects reading with penalty.
				int autoAccept = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_AUTOACCEPT, "1"));
				if (autoAccept > 0)
				{
					int autoAcceptPenalty = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_AUTOACCEPT_PENALTY, "0"));
					if (autoAcceptPenalty > 0)
					{
						this.cardReaderControl.AutomaticCardReading = FinishClient.CardReaderControl.EAutomaticCardReading.AutomaticCardReadingWithPenalty;
					}
					else
					{
						this.cardReaderControl.AutomaticCardReading = FinishClient.CardReaderControl.EAutomaticCardReading.AutomaticCardReadingWithoutPenalty;
					}
				}
				else
				{
					this.cardReaderControl.AutomaticCardReading = FinishClient.CardReaderControl.EAutomaticCardReading.NoAutomaticCardReading;
				}
                // "0" selects a Sportident box, whose baud rate is passed to the controls as text
                // and defaults to "38400".
                string emitIni = section.GetEntryValue(SETTINGS_CARDREADER_SECTION_EMIT, "1");
                if (emitIni == "0")
				{
					// sportident control box
					string baudRateIni = section.GetEntryValue(SETTINGS_CARDREADER_SECTION_SPORTIDENT_BAUDRATE, "38400");
                    
                    this.cardReaderControl.Emit = false;
					this.cardReaderControl.BaudRate = baudRateIni;
					this.splitTimesControl1.Emit = false;
					this.splitTimesControl1.BaudRate = baudRateIni;
					this.punchCodesChecker.Emit = false;
					this.punchCodesChecker.BaudRate = baudRateIni;
					this.repairControl.Emit = false;
					this.repairControl.BaudRate = baudRateIni;
					this.relayRepairControl.Emit = false;
					this.relayRepairControl.BaudRate = baudRateIni;
				}
				else
				{
					// emit or mobileemit
					ObriRio.EmitReader.EmitControl.BadgeTypes badge = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
					// "2" selects the mobile tag badge; every other value keeps the plain Emit
					// badge set on the line above.
					if (emitIni == CARD_READER_EMITAG)
					{
						// Mobile EmiTag
						badge = ObriRio.EmitReader.EmitControl.BadgeTypes.MobileEmitTag;
					}

                    this.cardReaderControl.BadgeType = badge;
					this.cardReaderControl.Emit = true;
					this.splitTimesControl1.BadgeType = badge;
					this.splitTimesControl1.Emit = true;
					this.punchCodesChecker.BadgeType = badge;
					this.punchCodesChecker.Emit = true;
					this.repairControl.BadgeType = badge;
					this.relayRepairControl.BadgeType = badge;
					this.repairControl.Emit = true;
					this.relayRepairControl.Emit = true;
					// The online reader uses its own badge enum, so the chosen badge is mapped
					// onto it separately.
					if (badge == ObriRio.EmitReader.EmitControl.BadgeTypes.Emit)
					{
						this.onlineReader1.BadgeType = ObriRio.MelviNor.Settings.BadgeTypes.Emit;
					}
					else
					{
						this.onlineReader1.BadgeType = ObriRio.MelviNor.Settings.BadgeTypes.MobileEmitTag;
					}
				}
				int printerrorsToPaper = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_ERRORS_TO_PAPER, "0"));
				if (printerrorsToPaper > 0)
				{
					this.cardReaderControl.PrintErrorsToPaper = true;
				}
				else
				{
					cardReaderControl.PrintErrorsToPaper = false;
				}
				this.cardReaderControl.LogFileBackupPath = section.GetEntryValue(SETTINGS_CARDREADER_SECTION_LOG_BACKUP, "");
				int onlineFinish = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_ONLINE, "0"));
				if (onlineFinish > 0)
				{
					cardReaderControl.OnlineFinishLine = true;
				}
				else
				{
					cardReaderControl.OnlineFinishLine = false;
				}
				// Beeper sounds are the default; when on, the wav file paths are cleared, and when
				// off, the configured success and failure files are used.
				int useBeeperSounds = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_USE_BEEPER_SOUNDS, "1"));
				if (useBeeperSounds > 0)
				{
					this.cardReaderControl.SuccessSoundWavFile = "";
					this.cardReaderControl.FailureSoundWavFile = "";
				}
				else
				{
					string wavFile = section.GetEntryValue(SETTINGS_CARDREADER_SECTION_SUCCESS_WAV, "");
					cardReaderControl.SuccessSoundWavFile = wavFile;
					wavFile = section.GetEntryValue(SETTINGS_CARDREADER_SECTION_FAILURE_WAV, "");
					cardReaderControl.FailureSoundWavFile = wavFile;
				}
				// Receipt printer control
                Section receiptPrinterSection = iniFile.GetSection(SETTINGS_RECEIPT_PRINTER_SECTION);
                // The row height defaults to 14; the wake-up time is only read and applied when
                // wake-up is enabled, defaulting to 1.
                string receiptRowHeight = receiptPrinterSection.GetEntryValue(SETTINGS_RECEIPT_PRINTER_ROW_HEIGHT, "14");
                this.cardReaderControl.ReceiptRowHeight = Convert.ToInt32(receiptRowHeight);
                string setWakeUp = receiptPrinterSection.GetEntryValue(SETTINGS_RECEIPT_PRINTER_SEND_WAKEUP, "0");
                if (setWakeUp == "1")
                {
                    this.cardReaderControl.ReceiptWakeUp = true;
                    string setWakeUpTime = receiptPrinterSection.GetEntryValue(SETTINGS_RECEIPT_PRINTER_WAKEUP_TIME, "1");
                    this.cardReaderControl.ReceiptWakeupTime = Convert.ToInt32(setWakeUpTime);
                }
                else
                {
                    this.cardReaderControl.ReceiptWakeUp = false;
                }

			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// Loads repair settings from setting file
		/// </summary>
		private bool LoadRepairSettings()
		{
			// Sets the same ReadCards flag on both the normal and the relay repair control; any
			// positive entry means true.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_REPAIR_SECTION);
				int readCardsInMasterMode = Convert.ToInt32(section.GetEntryValue(SETTINGS_REPAIR_SECTION_READ_CARDS, "0"));
				if (readCardsInMasterMode > 0)
				{
					this.repairControl.ReadCards = true;
					this.relayRepairControl.ReadCards = true;
				}
				else
				{
					this.repairControl.ReadCards = false;
					this.relayRepairControl.ReadCards = false;
				}
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads punches settings from setting file
		/// </summary>
		private bool LoadPunchesSettings()
		{
			// The punch checker takes the COM port from the card reader section, so it always uses
			// the same port as card reading.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_CARDREADER_SECTION);
				int comPortValue = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				this.punchCodesChecker.ComPort = (short)comPortValue;
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads split times settings from setting file
		/// </summary>
		private bool LoadSplitsSettings()
		{
			// Split times also use the card reader COM port; their print-errors flag comes from
			// the split times section.
			try
			{
				SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
				SettingsHandler.Section section = iniFile.GetSection(SETTINGS_CARDREADER_SECTION);
				int comPortValue = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				this.splitTimesControl1.ComPort = (short)comPortValue;
				SettingsHandler.Section splitSection = iniFile.GetSection(SETTINGS_SPLITTIMES_SECTION);
				int printErrorsToPaperValue = Convert.ToInt32(splitSection.GetEntryValue(SETTINGS_SPLITTIMES_SECTION_PRINT_ERRORS_TO_PAPER, "0"));
				if (printErrorsToPaperValue > 0)
				{
					this.splitTimesControl1.PrintErrorsToPaper = true;
				}
				else
				{
					this.splitTimesControl1.PrintErrorsToPaper = false;
				}
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads all available settings from ini-file
		/// </summary>
		private void LoadAllSettings()
		{
            // Order matters: the port is needed before any connection starts, and the tab pages
            // must exist before the card reader and other controls are configured for them. Each
            // loader handles its own errors, so one failing section does not stop the rest.
            this.Cursor = Cursors.WaitCursor;
            LoadConnectionSettings();
			LoadTabSettings();
			LoadColorSettings();
			LoadCardReaderSettings();
			LoadRepairSettings();
			LoadSplitsSettings();
			LoadPunchesSettings();
            LoadOnlineSettings();
            LoadOutsidersSettings();
            this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Sets up the visible tabs
		/// </summary>
		/// <param name="tabsToShow"></param>
		private void ShowTabs(int tabsToShow)
		{
			// Clears all pages and adds back only those whose bit is set, always in the same fixed
			// order regardless of the order of the flags.
			tabControlMain.TabPages.Clear();
			if ((tabsToShow & TAB_CARDREADER) > 0)
			{
				tabControlMain.TabPages.Add(tabPageFinish);
				Log("tabPageFinish added");
			}
			if ((tabsToShow & TAB_REPAIR) > 0)
			{
				tabControlMain.TabPages.Add(tabPageRepair);
				Log("tabPageRepair added");
			}
			if ((tabsToShow & TAB_PREREAD) > 0)
			{
				// The pre-read flag shows the relay repair page. The relay announcer page has no
				// flag of its own; it only appears when an announcer page is swapped for it.
				tabControlMain.TabPages.Add(tabPageRelayRepair);
				Log("tabPagePreRead added");
			}
			if ((tabsToShow & TAB_RESULTS) > 0)
			{
				tabControlMain.TabPages.Add(tabPagobriRio);
				Log("tabPagobriRio added");
			}
			if ((tabsToShow & TAB_ANNOUNCER) > 0)
			{
				tabControlMain.TabPages.Add(tabPageAnnouncer);
				Log("tabPageAnnouncer added");
			}
			if ((tabsToShow & TAB_SPLITS) > 0)
			{
				tabControlMain.TabPages.Add(tabPageSplits);
				Log("tabPageSplits added");
			}
			if ((tabsToShow & TAB_PUNCHES) > 0)
			{
				tabControlMain.TabPages.Add(tabPagePunchCodesChecker);
				Log("tabPagePunchCodesChecker added");
			}
			if ((tabsToShow & TAB_ONLINE) > 0)
			{
				tabControlMain.TabPages.Add(tabPageOnline);
				Log("tabPageOnline added");
			}
            if ((tabsToShow & TAB_RESULTSBOARD) > 0)
			{
				tabControlMain.TabPages.Add(tabPagobriRioBoard);
				Log("tabPagobriRioBoard added");
			}
		}

		/// <summary>
		/// Sets the background color to all controls
		/// </summary>
		/// <param name="clr"></param>
		private void SetBackGroundColor(Color clr)
		{
			// Applies one background colour to the form, the header group and every tab control;
			// the connection label text stays white so it remains readable on red or green.
			this.groupBoxCompetitionData.BackColor = clr;
			this.BackColor = clr;
			this.cardReaderControl.BackGroundColor = clr;
			this.resultsControl.BackGroundColor = clr;
            this.resultsBoardControl.BackGroundColor = clr;
            this.repairControl.BackGroundColor = clr;
			this.relayRepairControl.BackGroundColor = clr;
			this.splitTimesControl1.BackGroundColor = clr;
			this.punchCodesChecker.BackGroundColor = clr;
			this.onlineReader1.BackGroundColor = clr;
            this.announcerControl.BackGroundColor = clr;
			this.relayAnnouncerControl.BackGroundColor = clr;
            labelConnection.ForeColor = Color.White;
		}

		/// <summary>
		/// Sets the text color to all controls
		/// </summary>
		/// <param name="clr"></param>
		private void SetTextColor(Color clr)
		{
			// The text colour goes to every control; the connection label background is then reset
			// from its current text, green for "yes" and red otherwise.
			this.groupBoxCompetitionData.ForeColor = clr;
			this.ForeColor = clr;
			this.cardReaderControl.TextColor = clr;
			this.resultsControl.TextColor = clr;
			this.resultsBoardControl.TextColor = clr;
			this.repairControl.TextColor = clr;
			this.relayRepairControl.TextColor = clr;
			this.splitTimesControl1.TextColor = clr;
			this.punchCodesChecker.TextColor = clr;
			this.onlineReader1.TextColor = clr;
			this.announcerControl.TextColor = clr;
			this.relayAnnouncerControl.TextColor = clr;
			if (labelConnection.Text == GetString("YES.Text"))
			{
				labelConnection.BackColor = Color.LimeGreen;
			}
			else
			{
				labelConnection.BackColor = Color.Red;
			}
		}
		#endregion

		#region "Event handlers"
		/// <summary>
		/// Update the time
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void TimerTick(object sender, System.EventArgs args)
		{
			// Updates the clock label once per second even though the timer fires every 100 ms.
			DateTime time = DateTime.Now;

			if (previousSec == -1 || previousSec != time.Second)
			{
				previousSec = time.Second;
				labelTime.Text = time.ToLongTimeString();
			}
		}
		
		/// <summary>
		/// Handle the keyup event on the main form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Forwards key releases to the control on the active tab; the results and relay repair
			// tabs handle their own keys, so nothing is forwarded for them.
			if (tabControlMain.SelectedTab == tabPageFinish)
			{
				this.cardReaderControl.CardReaderControlKeyUp(sender, e);
			}
			else if (tabControlMain.SelectedTab == tabPagobriRio)
			{
				// Results tab is handling the key strokes
			}
			else if (tabControlMain.SelectedTab == tabPageRepair)
			{
				this.repairControl.RepairControlKeyUp(sender, e);
			}
			else if (tabControlMain.SelectedTab == tabPageRelayRepair)
			{
				// Relay repair tab is handling the key :-)
			}
			else if (tabControlMain.SelectedTab == tabPageSplits)
			{
				splitTimesControl1.SplitsControlKeyUp(sender, e);
			}
		}

		/// <summary>
		/// Check the keyups on this form and pass them to appropriate user controls
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Runs before the focused control sees the key. Arrow keys move focus to the card
			// reader or results control, and digits move focus to the split times control, so
			// typing reaches the active tab. The key is always passed on to the base handler.
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Left:
					{
						if (tabControlMain.SelectedTab == tabPageFinish)
						{
							this.cardReaderControl.Focus();
						}
						else if (tabControlMain.SelectedTab == tabPagobriRio)
						{
							this.resultsControl.Focus();
						}
						break;
					}
				case Keys.NumPad0:
				case Keys.D0:
				case Keys.NumPad1:
				case Keys.D1:
				case Keys.NumPad2:
				case Keys.D2:
				case Keys.NumPad3:
				case Keys.D3:
				case Keys.NumPad4:
				case Keys.D4:
				case Keys.NumPad5:
				case Keys.D5:
				case Keys.NumPad6:
				case Keys.D6:
				case Keys.NumPad7:
				case Keys.D7:
				case Keys.NumPad8:
				case Keys.D8:
				case Keys.NumPad9:
				case Keys.D9:
					{
						if (tabControlMain.SelectedTab == tabPageSplits)
						{
							this.splitTimesControl1.Focus();
						}
						break;
					}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Changes the focus to a new control in a new tab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TabControlMainTabIndexChanged(object sender, EventArgs e)
		{
			// Gives keyboard focus to the worker control of the newly shown tab.
			if (tabControlMain.SelectedTab == tabPageFinish)
			{
				cardReaderControl.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPagobriRio)
			{
				resultsControl.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPageSplits)
			{
				splitTimesControl1.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPagePunchCodesChecker)
			{
				punchCodesChecker.Focus();
			}
            else if (tabControlMain.SelectedTab == tabPageAnnouncer)
            {
                announcerControl.Focus();
            }
            else if (tabControlMain.SelectedTab == tabPageAnnouncerRelay)
            {
                relayAnnouncerControl.Focus();
            }
		}

		/// <summary>
		/// Do cleanup before destruction
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainFormFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Stops communication and the clock, then stops every tab component with
			// programClosing set, so the online reader and announcers are turned off as well.
			if (comHandler != null && comHandler.Running)
			{
				comHandler.Stop();
			}
			if (timer != null)
			{
				timer.Stop();
			}
			StopTabComponents(false, true);

            // Kill ObriRio online reader process hanging around
            Utilities.KillOnlineReaderProcesses();

			Log("Program closed");
			Log("--------------");
		}

		/// <summary>
		/// Post startup initialization
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainFormShown(object sender, System.EventArgs e)
		{
			// The constructor could not finish, so the form closes at once instead of loading
			// settings.
			if (closeImmediately)
			{
				Close();
				return;
			}

			// We need some time to show gui and load settings
			this.Cursor = Cursors.WaitCursor;
			try
			{
				langHandler.ChangeLanguage(this, languageCode);
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
			}

			// Kill ObriRio online reader process hanging around
            Utilities.KillOnlineReaderProcesses();

			// Settings must load before the saved competition, because tab visibility, the port
			// and the reader settings decide which components LoadSavedCompetitionData starts.
			LoadAllSettings();
			LoadSavedCompetitionData();
			ChangeTabPageLanguages();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Loads the locally saved competition data
		/// </summary>
		private void LoadSavedCompetitionData()
		{
			// Reopens the competition saved by an earlier run and reconnects to the server it came
			// from. If the file cannot be read, the user is told and the file is deleted. If the
			// connection fails, all competition state and the file are removed.
			if (comHandler.Running)
			{
				// Never load while connected to a server
				return;
			}
			
			string path = System.Windows.Forms.Application.StartupPath + "\\localcompetition.bin";
			if (!System.IO.File.Exists(path))
			{
				// no old data
				return;
			}
			try
			{
				// A corrupt file is deleted so the same error does not repeat on every start.
				localDb = LocalCompetitionData.Load(path);
			}
			catch (Exception x)
			{
				// Malformed local file
				this.Cursor = Cursors.Default;
				Utilities.OkMessageBox(GetString("LOCAL_DATABASE_OPEN_FAILED.Text"), MessageBoxIcon.Error);
				WriteLog("LoadSavedCompetitionData: " + x.Message);
				try
				{
					File.Delete(path);
				}
				catch { }
				localDb = null;
				return;
			}

			Database.CurrentCompetitionDay = Day.CreateDay(this.localDb.competitionId, this.localDb.competitionId, this);
			// The stored server address becomes the current one; without this, every
			// Start...TabPage call below would return early.
			currentServerIp = localDb.serverIpAddress;
			ShowCompetitionData();
			ShowServerStatusText(GetString("LOCAL_DATABASE_LOADED.Text"));
			StartTabComponents();
			int dataOfInterest = GetDataOfInterest();
			// Reconnection uses the address from the file and the port from the settings.
			if (!comHandler.Start(new
									ConnectionSettings(localDb.serverIpAddress, port),
									dataOfInterest, 
									System.Windows.Forms.Application.StartupPath))
			{
				// Communications failed
				this.Cursor = Cursors.Default;
				currentServerIp = "";
				ShowServerStatusText("");
				ClearCompetitionData();
				StopTabComponents(false, false);
				RemoveLocalDatabase();
				Utilities.OkMessageBox(GetString("COMMUNICATION_INITIATION_FAILED.Text"), MessageBoxIcon.Error);
			}

			// The lock state is restored only after the competition is reopened, whether or not
			// the connection succeeded.
			ReadCurrentLockFile();
		}

		private int GetDataOfInterest()
		{
			// The base value 3 asks for local data and status. Having any results, announcer,
			// relay announcer or results board page adds 4, giving 7.
			int dataOfInterest = 3; // Local database and competition status
			if (this.tabControlMain.Contains(this.tabPagobriRio) ||
				this.tabControlMain.Contains(this.tabPageAnnouncer) ||
				this.tabControlMain.Contains(this.tabPageAnnouncerRelay) ||
                this.tabControlMain.Contains(this.tabPagobriRioBoard))
			{
				// Have results tab
				dataOfInterest += 4;
			}
			return dataOfInterest;
		}

		/// <summary>
		/// Removes locally saved competition data
		/// </summary>
		private void RemoveLocalDatabase()
		{
			// localDb is cleared even when the file cannot be deleted, so in memory the
			// competition is gone either way.
			string path = System.Windows.Forms.Application.StartupPath + "\\localcompetition.bin";
			try
			{
				System.IO.File.Delete(path);
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
			}
			localDb = null;
		}

		private void StartRelayRepairTabPage()
		{
			// Starts the relay repair client when its page is visible. For a non-relay competition
			// it swaps the page for the normal repair page instead. An error text returned by
			// TurnClientOn is shown to the user.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}

			if (this.tabControlMain.TabPages.Contains(this.tabPageRelayRepair))
			{
				if (localDb.competitionType != (int)LocalDatabase.CompetitionType.Relay)
				{
					// Switch to normal repair client
					SwitchToRepairClient();
					return;
				}

				if (relayRepairControl.IsRunning == true)
				{
					return;
				}
				else
				{
					string res = relayRepairControl.TurnClientOn(localDb, currentServerIp);
					if (res != "")
					{
						bool acquired = false;
						// TryEnter returns at once, so the message is shown even if another thread
						// holds the lock; the lock is released only if it was actually taken.
						if (Monitor.TryEnter(competitionLockObject) == true)
						{
							acquired = true;
							TraceLog("StartRelayRepairTabPage() enter");
						}
						try
						{
							Utilities.OkMessageBox(GetString("REPAIR_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
						}
						catch { }
						finally
						{
							if (acquired == true)
							{
								Monitor.Exit(competitionLockObject);
								TraceLog("StartRelayRepairTabPage() exit");
							}
						}
					}
				}
			}
		}

		private void SwitchToRelayRepairClient()
		{
			// Swaps the normal repair page for the relay one at the same index, so the tab order
			// is kept, then starts the relay client; the selected index is restored after the
			// swap.
			repairControl.TurnClientOff(true);
			int currentTab = tabControlMain.SelectedIndex;
			int repairTab = tabControlMain.TabPages.IndexOf(tabPageRepair);
			tabControlMain.TabPages.Remove(tabPageRepair);
			if (!tabControlMain.TabPages.Contains(tabPageRelayRepair))
			{
				tabControlMain.TabPages.Insert(repairTab, tabPageRelayRepair);
			}
			tabControlMain.SelectedIndex = currentTab;
			StartRelayRepairTabPage();
		}

		private void SwitchToRepairClient()
		{
			// Mirror of SwitchToRelayRepairClient in the other direction, then starts the normal
			// repair client.
			relayRepairControl.TurnClientOff(true);
			int currentTab = tabControlMain.SelectedIndex;
			int repairTab = tabControlMain.TabPages.IndexOf(tabPageRelayRepair);
			tabControlMain.TabPages.Remove(tabPageRelayRepair);
			if (!tabControlMain.TabPages.Contains(tabPageRepair))
			{
				tabControlMain.TabPages.Insert(repairTab, tabPageRepair);
			}
			tabControlMain.SelectedIndex = currentTab;
			StartRepairTabPage();
		}

		/// <summary>
		/// Opens the connection to the repair client
		/// </summary>
		private void StartRepairTabPage()
		{
			// Starts the normal repair client, or swaps to the relay page for relay competitions.
			// When only the relay page is visible, it makes sure that page matches the competition
			// type. The relay and normal start methods call each other only through a switch, and
			// each switch settles on the page that matches the type.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}

			if (this.tabControlMain.TabPages.Contains(this.tabPageRepair))
			{
				if (localDb.competitionType == (int)LocalDatabase.CompetitionType.Relay)
				{
					// Switch to relay repair client
					SwitchToRelayRepairClient();
					return;
				}

				if (repairControl.IsRunning == true)
				{
					return;
				}
				else
				{
					string res = repairControl.TurnClientOn(localDb, currentServerIp);
					if (res != "")
					{
						bool acquired = false;
						if (Monitor.TryEnter(competitionLockObject) == true)
						{
							acquired = true;
							TraceLog("StartRepairTabPage() enter");
						}

						try
						{
							Utilities.OkMessageBox(GetString("REPAIR_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
						}
						catch { }
						finally
						{
							if (acquired == true)
							{
								Monitor.Exit(competitionLockObject);
								TraceLog("StartRepairTabPage() exit");
							}
						}
					}
				}
			}
			else
			{
				// No normal repair page: a relay page left over from a relay competition is
				// swapped back for non-relay data, and started otherwise.
				if (localDb.competitionType != (int)LocalDatabase.CompetitionType.Relay)
				{
					if (this.tabControlMain.TabPages.Contains(this.tabPageRelayRepair))
					{
						// Switch to normal repair client
						SwitchToRepairClient();
					}
				}
				else
				{
					if (this.tabControlMain.TabPages.Contains(this.tabPageRelayRepair))
					{
						StartRelayRepairTabPage();
					}
				}
			}
		}

		/// <summary>
		/// Opens the connection to the results client
		/// </summary>
		private void StartResultsTabPage()
		{
			// Starts the results client once; an already running client is left as it is. A
			// non-empty return text is an error shown to the user.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPagobriRio))
			{
				if (resultsControl.IsRunning == true)
				{
					return;
				}
				else
				{
					string res = resultsControl.TurnClientOn(localDb, System.Windows.Forms.Application.StartupPath, printLayouts, currentServerIp);
					if (res != "")
					{
						bool acquired = false;
						if (Monitor.TryEnter(competitionLockObject) == true)
						{
							acquired = true;
							TraceLog("StartResultsTabPage() enter");
						}
						try
						{
							Utilities.OkMessageBox(GetString("RESULTS_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
						}
						catch { }
						finally
						{
							if (acquired == true)
							{
								Monitor.Exit(competitionLockObject);
								TraceLog("StartResultsTabPage() exit");
							}
						}
                    }
                }
            }
        }

        /// <summary>
        /// Opens the connection to the results board client
        /// </summary>
        private void StartResultsBoardTabPage()
        {
            // Same pattern for the results board, which also receives the print layouts.
            if (localDb == null || currentServerIp == "")
            {
                return;
            }
            if (this.tabControlMain.TabPages.Contains(this.tabPagobriRioBoard))
            {
                if (resultsBoardControl.IsRunning == true)
                {
                    return;
                }
                else
                {
                    string res = resultsBoardControl.TurnClientOn(localDb, Application.StartupPath, currentServerIp, this.printLayouts);
                    if (res != "")
                    {
                        bool acquired = false;
                        if (Monitor.TryEnter(competitionLockObject) == true)
                        {
                            acquired = true;
                            TraceLog("StartResultsBoardTabPage() enter");
                        }
                        try
                        {
                            Utilities.OkMessageBox(GetString("RESULTS_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
                        }
                        catch { }
                        finally
                        {
                            if (acquired == true)
                            {
                                Monitor.Exit(competitionLockObject);
                                TraceLog("StartResultsBoardTabPage() exit");
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Opens the connection to the online client
		/// </summary>
		private void StartOnlineTabPage()
		{
			// The online reader is started on every call without checking whether it runs;
			// StartTabComponents skips this call when the competition data is only updated.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPageOnline))
			{
				string res = onlineReader1.TurnClientOn(localDb, currentServerIp, System.Windows.Forms.Application.StartupPath + "\\Online", System.Windows.Forms.Application.StartupPath);
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
						TraceLog("StartOnlineTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("ERROR_IN_ONLINE_TAB.Text") + " " + res, MessageBoxIcon.Information);
					}
					catch { }
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
							TraceLog("StartOnlineTabPage() exit");
						}
					}
				}
			}
		}

		private void SwitchToRelayAnnouncerClient()
		{
			// Replaces the announcer page with the relay announcer page at the same index and
			// starts the relay client.
			announcerControl.TurnClientOff();
			int currentTab = tabControlMain.SelectedIndex;
			int tab = tabControlMain.TabPages.IndexOf(tabPageAnnouncer);
			tabControlMain.TabPages.Remove(tabPageAnnouncer);
			if (!tabControlMain.TabPages.Contains(tabPageAnnouncerRelay))
			{
				tabControlMain.TabPages.Insert(tab, tabPageAnnouncerRelay);
			}
			tabControlMain.SelectedIndex = currentTab;
			StartRelayAnnouncerTabPage();
		}

		private void SwitchToAnnouncerClient()
		{
			relayAnnouncerControl.TurnClientOff();
			int currentTab = tabControlMain.SelectedIndex;
			int tab = tabControlMain.TabPages.IndexOf(tabPageAnnouncerRelay);
			tabControlMain.TabPages.Remove(tabPageAnnouncerRelay);
			if (!tabControlMain.TabPages.Contains(tabPageAnnouncer))
			{
				tabControlMain.TabPages.Insert(tab, tabPageAnnouncer);
			}
			tabControlMain.SelectedIndex = currentTab;
			StartAnnouncerTabPage();
		}

		/// <summary>
		/// Opens the connection to the announcer client
		/// </summary>
		private void StartAnnouncerTabPage()
		{
			// The announcer clients read the outsiders settings just before starting, because they
			// receive them as arguments rather than as properties.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPageAnnouncer))
			{
				if (localDb.competitionType == (int)LocalCompetitionData.CompetitionType.Relay)
				{
					SwitchToRelayAnnouncerClient();
					return;
				}

				bool includeOutsiders = false;
				string outsidersText = "";
				ReadOutsidersSettings(out includeOutsiders, out outsidersText);
				string res = announcerControl.TurnClientOn(localDb, currentServerIp,
                                                           System.Windows.Forms.Application.StartupPath, this.printLayouts,
                                                           includeOutsiders, outsidersText);
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
					}
					try
					{
						Utilities.OkMessageBox(GetString("ERROR_IN_ANNOUNCER_TAB.Text") + " " + res, MessageBoxIcon.Information);
					}
					catch { }
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
						}
					}
				}
			}
			else
			{
				// No normal announcer page: a relay announcer page is swapped back for non-relay
				// data, or started when the data is a relay.
				if (localDb.competitionType != (int)LocalCompetitionData.CompetitionType.Relay && this.tabControlMain.TabPages.Contains(this.tabPageAnnouncerRelay))
				{
					// Switch to normal announcer client
					SwitchToAnnouncerClient();
				}
				else
				{
					if (localDb.competitionType == (int)LocalDatabase.CompetitionType.Relay && this.tabControlMain.TabPages.Contains(this.tabPageAnnouncerRelay))
					{
						StartRelayAnnouncerTabPage();
					}
				}
			}
		}

		/// <summary>
		/// Starts the relay announcer, switching back to the normal announcer when the competition
		/// is not a relay.
		/// </summary>
		private void StartRelayAnnouncerTabPage()
		{
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPageAnnouncerRelay))
			{
				if (localDb.competitionType != (int)LocalCompetitionData.CompetitionType.Relay)
				{
					SwitchToAnnouncerClient();
					return;
				}

				bool includeOutsiders = false;
                string outsidersText = "";
                ReadOutsidersSettings(out includeOutsiders, out outsidersText);
                string res = relayAnnouncerControl.TurnClientOn(localDb, currentServerIp,
                                                    System.Windows.Forms.Application.StartupPath, this.printLayouts, includeOutsiders, outsidersText);
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
					}
					try
					{
						Utilities.OkMessageBox(GetString("ERROR_IN_ANNOUNCER_TAB.Text") + " " + res, MessageBoxIcon.Information);
					}
					catch { }
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the connection to the card reader client
		/// </summary>
		private void StartFinishTabPage()
		{
			// The card reader is started once; when its reader already runs, nothing is restarted.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPageFinish))
			{
				if (cardReaderControl.IsReaderRunning == true)
				{
					return;
				}
				string res = "";
				res = cardReaderControl.TurnReaderOn(localDb, currentServerIp, System.Windows.Forms.Application.StartupPath + "\\CardReader", System.Windows.Forms.Application.StartupPath);
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
						TraceLog("StartFinishTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("CARDREADER_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
					}
					catch { }
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
							TraceLog("StartFinishTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the connection to the punch codes & split times client
		/// </summary>
		private void StartPunchCodesSplitsTabPage(bool competitionDataUpdated)
		{
			// After a data update the paused punch reader is continued with the new data;
			// otherwise it is started from scratch. A running reader is turned off first in both
			// cases.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPagePunchCodesChecker))
			{
				if (punchCodesChecker.IsReaderRunning == true)
				{
					punchCodesChecker.TurnReaderOff();
				}
				string res = "";
				if (competitionDataUpdated)
				{
					res = punchCodesChecker.ContinueReader(localDb);
				}
				else
				{
					res = punchCodesChecker.TurnReaderOn(localDb, System.Windows.Forms.Application.StartupPath + "\\CardReader", System.Windows.Forms.Application.StartupPath);
				}
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
						TraceLog("StartPunchCodesSplitsTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("PUNCHES_TAB_CANNOT_BE_STARTED.Text") + res, MessageBoxIcon.Information);
					}
					catch { }
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
							TraceLog("StartPunchCodesSplitsTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the connection to the split times control
		/// </summary>
		private void StartSplitsTabPage()
		{
			// Split times errors returned by TurnClientOn are not shown; the lock is still taken
			// and released around an empty block.
			if (localDb == null || currentServerIp == "")
			{
				return;
			}
			if (this.tabControlMain.TabPages.Contains(this.tabPageSplits))
			{
				if (splitTimesControl1.IsRunning)
				{
					return;
				}
				string res = "";
				res = splitTimesControl1.TurnClientOn(localDb, currentServerIp, System.Windows.Forms.Application.StartupPath);
				if (res != "")
				{
					bool acquired = false;
					if (Monitor.TryEnter(competitionLockObject) == true)
					{
						acquired = true;
						TraceLog("StartsSplitsTabPage() enter");
					}
					try
					{
						// Just ignore non-critical errors
					}
					finally
					{
						if (acquired == true)
						{
							Monitor.Exit(competitionLockObject);
							TraceLog("StartSplitsTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts the connections to the various components in tab controls
		/// </summary>
		private void StartTabComponents()
		{
			// Initial start of all components: everything is started, including the online reader
			// and announcer controls.
			StartTabComponents(false);
		}

		/// <summary>
		/// Do the startup constriction actions for the tab components
		/// </summary>
		/// <param name="competitionDataUpdated">if true then a new competition database is loaded</param>
        private void StartTabComponents(bool competitionDataUpdated)
		{
			// The order is fixed. The repair start may swap repair pages, and focus is set last,
			// once all clients are running. With competitionDataUpdated true, the online reader
			// and announcer controls keep running untouched, matching StopTabComponents, which
			// leaves them running unless the competition or program is closing.
			StartFinishTabPage();
			StartPunchCodesSplitsTabPage(competitionDataUpdated);
			StartResultsTabPage();
			StartResultsBoardTabPage();
			StartRepairTabPage();
			StartSplitsTabPage();
			if (!competitionDataUpdated)
			{
				StartOnlineTabPage();
			}
			if (!competitionDataUpdated)
			{
				StartAnnouncerTabPage();
			}
			SetFocusToRightTabControl();
		}

		/// <summary>
		/// Stops the connections to the various components in tab pages
		/// </summary>
		private void StopTabComponents(bool competitionClosed, bool programClosing)
		{
			// The card, punch, results, repair and split controls are always stopped;
			// competitionClosed and programClosing are passed on to the controls that accept them.
			cardReaderControl.TurnReaderOff();
			punchCodesChecker.TurnReaderOff();
			resultsControl.TurnClientOff(competitionClosed, programClosing);
			resultsBoardControl.TurnClientOff(false);
			repairControl.TurnClientOff(competitionClosed);
			relayRepairControl.TurnClientOff(competitionClosed);
			splitTimesControl1.TurnClientOff();
			// The online reader and both announcers stop only when the competition is closed or
			// the program is closing.
			if ((competitionClosed == true) || (programClosing == true))
			{
				onlineReader1.TurnClientOff();
			}
			if ((competitionClosed == true) || (programClosing == true))
			{
				announcerControl.TurnClientOff();
			}
			if ((competitionClosed == true) || (programClosing == true))
			{
				relayAnnouncerControl.TurnClientOff();
			}
		}

		/// <summary>
		/// Focus to the active tab control
		/// </summary>
		private void SetFocusToRightTabControl()
		{
			// Focuses the worker control of the selected tab; tabs without a case keep their
			// current focus.
			if (tabControlMain.SelectedTab == tabPageFinish)
			{
				this.cardReaderControl.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPagobriRio)
			{
				this.resultsControl.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPageSplits)
			{
				this.splitTimesControl1.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPageAnnouncer)
			{
				this.announcerControl.Focus();
			}
			else if (tabControlMain.SelectedTab == tabPageAnnouncerRelay)
			{
				this.relayAnnouncerControl.Focus();
			}
		}

		/// <summary>
		/// Shows a message to the user
		/// </summary>
		/// <param name="text">Message to be shown</param>
		private void ShowServerStatusText(string text)
		{
			// Marshals to the UI thread and writes "address: text", or the localized "not set"
			// text followed by ": text"; an empty text still leaves the ": " suffix.
			if (this.InvokeRequired)
			{
				DoShowServerStatusText dele = new DoShowServerStatusText(ShowServerStatusText);
				this.Invoke(dele, new object[] { text });
			}
			else
			{
				// Show always even if already there
				if (currentServerIp != "")
				{
					labelStatus.Text = currentServerIp;
				}
				else
				{
					labelStatus.Text = GetString("COMPETITION_SERVER_NOT_SET.Text");
				}
				labelStatus.Text += ": " + text;
			}
		}

		/// <summary>
		/// Give each tab component language strings/form
		/// </summary>
		private void ChangeTabPageLanguages()
		{
			// The relay controls take this form as their ILanguageProvider; the others take the
			// handler and the language code directly.
			cardReaderControl.SetLanguage(langHandler, languageCode);
			resultsControl.SetLanguage(langHandler, languageCode);
            repairControl.SetLanguage(langHandler, languageCode);
            relayRepairControl.SetLanguage(this);
            resultsBoardControl.SetLanguage(langHandler, languageCode);
			splitTimesControl1.SetLanguage(langHandler, languageCode);
			punchCodesChecker.SetLanguage(langHandler, languageCode);
			onlineReader1.SetLanguage(langHandler, languageCode);
			announcerControl.SetLanguage(langHandler, languageCode);
            relayAnnouncerControl.SetLanguage(this);
		}

        private void PrepareLogging()
        {
            try
            {
                // Configures one appending log4net file appender for the whole process, with date
                // and message on each line. Failures are only traced, and later log writes then go
                // nowhere.
                FileAppender appender = new FileAppender();
                appender.AppendToFile = true;
				appender.Encoding = Encoding.Default;
                DateTime n = DateTime.Now;
                // The file name puts the year first, then the two-digit month and the two-digit
                // day, then the fixed version string, so each day gets its own file in the log
                // folder.
                string rakeFilePath = string.Format(
					"\\log\\{2}{1:00}{0:00}_RaceClient_{3}.log", n.Day, n.Month, n.Year, "3.3.2.2013");
                appender.File = System.Windows.Forms.Application.StartupPath + rakeFilePath;
                appender.Layout = new PatternLayout("%date %message%newline");
                appender.ActivateOptions();
                BasicConfigurator.Configure(appender);
            }
            catch (Exception x)
			{
                UtilityClasses.ErrorHandler.Trace(x);
			}
		}

        private void WriteLog(string message)
        {
            // Writes one info entry under logLockObject; logging errors are swallowed so a log
            // failure never interrupts the caller.
            Monitor.Enter(logLockObject);
            try
            {
                log.Info(message);
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(logLockObject);
            }
        }

		/// <summary>
		/// Shows query dialog to the user
		/// </summary>
		/// <returns></returns>
		private string QueryIpAddress()
		{
			// Returns the address entered in the dialog, or an empty string on cancel or error;
			// the port field changes only when the dialog is confirmed.
			string address = "";
			IpForm newComp = null;
			try
			{
				newComp = new IpForm(langHandler, languageCode);
				langHandler.ChangeLanguage(newComp, languageCode);
				newComp.BaseColor = this.BackColor;
				newComp.TextColor = this.ForeColor;
				if (newComp.ShowDialog() == DialogResult.OK)
				{
					address = newComp.IpAddress;
					port = newComp.Port;
				}
			}
			catch (Exception x)
			{
				UtilityClasses.ErrorHandler.Trace(x);
				Log("QueryIpAddress() failed: " + x.Message);
			}
			return address;
		}

		private void Lock(bool lockUi)
		{
			// Locking disables Close Competition and Test Database Access and records the state
			// that toolStripMenuItemLock_Click checks.
			toolStripMenuItemCloseCompetition.Enabled = !lockUi;
			ToolStripMenuItemTestDatabaseAccess.Enabled = !lockUi;
			this.locked = lockUi;
		}

		private void ReadCurrentLockFile()
		{
			try
			{
				// Restores a lock left by a previous run. The first .elk file whose name is longer
				// than 4 characters has two characters cut from each end, and the middle is parsed
				// as the key. For example "ab1234cd" gives key 1234. Parse failures are only
				// logged.
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				string[] files = Directory.GetFiles(fileName, "*.elk");
				if (files != null && files.Length > 0)
				{
					foreach (string file in files)
					{
						string actual = Path.GetFileNameWithoutExtension(file);
						if (actual.Length > 4)
						{
							// Locking happens only after the parse succeeds, so a name that is not
							// numeric leaves the client unlocked.
							currentLockKey = Convert.ToInt32(actual.Substring(2, actual.Length - 4));
							Lock(true);
							break;
						}
					}
				}
			}
			catch (Exception x)
			{
                Log("MainForm::ReadCurrentLockFile() " + x.Message);
			}
		}

		private void DeleteLockFile(int code)
		{
			try
			{
				// Deletes the first .elk file whose full path contains the code's digits.
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				string[] files = Directory.GetFiles(fileName, "*.elk");
				if (files != null && files.Length > 0)
				{
					foreach (string file in files)
					{
						if (file.Contains(code.ToString()))
						{
							File.Delete(file);
							break;
						}
					}
				}
			}
			catch (Exception x)
			{
                Log("MainForm::DeleteLockFile() " + x.Message);
			}
		}

		private void CreateLockFile(int code)
		{
			try
			{
				string fileName = Application.StartupPath;
				if (!fileName.EndsWith("" + Path.DirectorySeparatorChar))
				{
					fileName += Path.DirectorySeparatorChar;
				}
				// Builds the file name as two digits, the code, two more digits and ".elk", with
				// the digits drawn from a Random seeded with the code; Next(0, 9) yields 0 to 8.
				// ReadCurrentLockFile relies on exactly two digits on each side of the code.
				Random random = new Random(code);
				fileName += random.Next(0, 9).ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += code.ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += random.Next(0, 9).ToString();
				fileName += ".elk";

				FileStream file = File.Create(fileName);
				file.Close();
			}
			catch (Exception x)
			{
                Log("MainForm::CreateLockFile() " + x.Message);
			}
		}
		#endregion

		#region "UI events"
		/// <summary>
		/// Start connection to the server
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemConnectToCompetitionClick(object sender, System.EventArgs e)
		{
			// Connects to a server chosen in the dialog. On success it only records the address
			// and shows a downloading message; the competition data arrives later through
			// NewServerData.
			if (comHandler.Running)
			{
				// No can do, connected already
				return;
			}
			string address = QueryIpAddress();
			if (address != "")
			{
				this.Cursor = Cursors.WaitCursor;
				int dataOfInterest = GetDataOfInterest();
				if (!comHandler.Start(new
						ConnectionSettings(address, port),
						dataOfInterest,
						System.Windows.Forms.Application.StartupPath))
				{
					// Start failed, typically bad IP-address
					this.Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("COMMUNICATION_INITIATION_FAILED.Text"), MessageBoxIcon.Error);
					Log("Connect To Competition Failed");
					return;
				}
				// The address is stored only after Start succeeds, so a failed attempt leaves the
				// client without a server.
				currentServerIp = address;
				ShowServerStatusText(GetString("DOWNLOADING_DATA_FROM_SERVER.Text"));
				Log("- Connect To Competition -");
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// End the connection to the server and cleanup the user controls
		/// </summary>
		private bool CloseCompetition()
		{
			// Runs on a background thread through FunctionCaller and marshals itself to the UI
			// thread. Without a running connection it clears the competition at once. Otherwise it
			// asks the user unless forceClose is set, then stops the handler and clears
			// everything. It returns false only when competitionLockObject is busy, without
			// changing anything.
			if (this.InvokeRequired)
			{
				return (bool)this.Invoke(new DoCloseCompetition(CloseCompetition));
			}
			else
			{
				if (!Monitor.TryEnter(competitionLockObject))
				{
					// Cannot proceed now -> do later
					return false;
				}

				try
				{
					this.Cursor = Cursors.Default;
					// The handler has already stopped, so no question is asked and the competition
					// state is cleared directly.
					if (!comHandler.Running)
					{
						currentServerIp = "";
						ShowServerStatusText("");
						ClearCompetitionData();
						StopTabComponents(true, false);
						RemoveLocalDatabase();
						this.competitionStatus = null;
						return true;
					}
					DialogResult answer = DialogResult.Yes;
					if (!this.forceClose)
					{
						answer = Utilities.MessageBox(GetString("CLOSE_COMPETITION.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					}
					// The flag is consumed here, so a later normal close asks the question again.
					this.forceClose = false;
					if (answer == DialogResult.Yes)
					{
						comHandler.Stop();
						currentServerIp = "";
						ShowServerStatusText("");
						ClearCompetitionData();
						StopTabComponents(true, false);
						RemoveLocalDatabase();
						this.competitionStatus = null;
					}
					else
					{
						// Close Competition was disabled before the background call; answering No
						// enables it again.
						toolStripMenuItemCloseCompetition.Enabled = true;
					}
				}
				catch (Exception x)
				{
					WriteLog("ToolStripMenuItemCloseCompetitionClick: " + x.Message);
					// An exception during closing closes the whole form.
					Close();
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
				}
				this.Cursor = Cursors.Default;
				return true;
			}
		}
		private void ToolStripMenuItemCloseCompetitionClick(object sender, System.EventArgs e)
		{
			// A menu close is never forced, so the user is asked to confirm.
			CloseCompetition(false, "");
			Log("- Close Competition -");
		}

		/// <summary>
		/// Close client
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemExitClick(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Shows settings dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemSettingsClick(object sender, System.EventArgs e)
		{
			// Only allowed while disconnected. After the dialog is confirmed, only the settings
			// groups it reports as changed are reloaded. A COM change reloads the card reader,
			// split times and punch settings, because all three read the card reader port.
			if (comHandler.Running)
			{
				// Cannot modify setting while connected
				return;
			}
			try
			{
				SettingsForm settings = new SettingsForm(langHandler, languageCode);
				langHandler.ChangeLanguage(settings, languageCode);
				if (settings.ShowDialog() == DialogResult.OK)
				{
					// Reload settings
					if (settings.ColorChanged)
					{
						LoadColorSettings();
					}
					if (settings.CardReaderChanged || settings.ComChanged)
					{
						LoadCardReaderSettings();
					}
					if (settings.SplitTimesChanged || settings.ComChanged)
					{
						LoadSplitsSettings();
					}
					if (settings.RepairChanged)
					{
						LoadRepairSettings();
					}
					if (settings.ComChanged)
					{
						LoadPunchesSettings();
					}
                    if (settings.OnlineChanged)
                    {
                        LoadOnlineSettings();
                    }
                    if (settings.OutsidersChanged)
                    {
                        LoadOutsidersSettings();
                    }
                }
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.ReportError(121, x);
			}
		}

		/// <summary>
		/// Shows connection settings dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemProgramsClick(object sender, System.EventArgs e)
		{
			// Only allowed while disconnected; after the dialog is confirmed the visible tabs are
			// rebuilt and the form's language strings are applied again to the new pages.
			if (comHandler.Running)
			{
				// Cannot modify setting while connected
				return;
			}
			try
			{
				ProgramsForm ct = null;
				try
				{
					ct = new ProgramsForm(langHandler, languageCode);
					langHandler.ChangeLanguage(ct, languageCode);
				}
				catch (Exception x)
				{
                    UtilityClasses.ErrorHandler.ReportError(110, x);
					return;
				}

				if (ct.ShowDialog() == DialogResult.OK)
				{
					this.Cursor = Cursors.WaitCursor;
					SettingsHandler.Settings iniFile = SettingsForm.GetSettings();
					SettingsHandler.Section section = iniFile.GetSection(SETTINGS_TABS_SECTION);
					string tabsEntryIni = section.GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, "");
					if (tabsEntryIni == "")
					{
						this.Cursor = Cursors.Default;
						UtilityClasses.ErrorHandler.ReportError(122);
						return;
					}
					int tabs = Convert.ToInt32(tabsEntryIni);
					ShowTabs(tabs);
					langHandler.ChangeLanguage(this, languageCode);
					this.Cursor = Cursors.Default;
				}
			}
			catch (Exception x)
			{
				this.Cursor = Cursors.Default;
                UtilityClasses.ErrorHandler.ReportError(97, x);
			}
		}

		public bool TestDatabaseAccess()
		{
			// Runs on a background thread through FunctionCaller and marshals to the UI thread. It
			// reads the competition record and writes it back to prove both read and write access,
			// then reports the result. It returns false without testing when competitionLockObject
			// is busy.
			if (this.InvokeRequired)
			{
				return (bool)this.Invoke(new DoTestDatabaseAccess(TestDatabaseAccess));
			}
			else
			{
				if (!Monitor.TryEnter(competitionLockObject))
				{
					// Cannot proceed now -> do later
					return false;
				}

				try
				{
					// Opens the competition database at the current server address; both the read
					// and the write must succeed for the OK message.
					DataAccessLayer.CompetitionDatabase db = new DataAccessLayer.CompetitionDatabase(currentServerIp);
					DataAccessLayer.Competition comp = db.GetCompetition(); // Do some random query to test the conection
					db.ModifyCompetition(comp); // Do some random update to test the writing access
					this.Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("DATABASE_ACCESS_OK.Text"), MessageBoxIcon.Information);
				}
				catch
				{
					// Database access failed
					this.Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("DATABASE_ACCESS_FAILED.Text"), MessageBoxIcon.Error);
				}
				finally
				{
					Monitor.Exit(competitionLockObject);
				}
				// Enables the menu item again, which the click handler disabled for the duration
				// of the test.
				ToolStripMenuItemTestDatabaseAccess.Enabled = true;
				this.Cursor = Cursors.Default;
				return true;
			}
		}

		private void ToolStripMenuItemTestDatabaseAccess_Click(object sender, System.EventArgs e)
		{
			// The item is disabled and the wait cursor shown until TestDatabaseAccess finishes, so
			// the test cannot be started twice.
			ToolStripMenuItemTestDatabaseAccess.Enabled = false;

			// Databare access might been long, do it on a thread
			this.Cursor = Cursors.WaitCursor;
			// A background thread so a slow database does not block the UI; TestDatabaseAccess
			// then marshals back to the UI thread itself.
			FunctionCaller fc = new FunctionCaller(new FunctionCaller.FunctionToCall(this.TestDatabaseAccess));
			Thread thread = new Thread(new ThreadStart(fc.StartCalling));
			thread.IsBackground = true;
			thread.Start();
		}

		private void toolStripMenuItemLock_Click(object sender, EventArgs e)
		{
			// When locked, asks for the code and unlocks only if it equals the stored key,
			// deleting the lock file. When unlocked, any positive code locks the client and writes
			// a lock file that survives restarts.
			InputDialog inp = new InputDialog(GetString("ENTER_LOCK_CODE.Text"));
			inp.Numeric = true;
			if (locked)
			{
				if (inp.ShowDialog() == DialogResult.OK)
				{
					string code = inp.InputValue;
					if (code != "")
					{
						int result = Convert.ToInt32(code);
						// A wrong code does nothing and gives no message; the client stays locked.
						if (result == currentLockKey)
						{
							Lock(false);
							DeleteLockFile(currentLockKey);
							currentLockKey = 0;
						}
					}
				}
			}
			else
			{
				if (inp.ShowDialog() == DialogResult.OK)
				{
					string code = inp.InputValue;
					if (code != "")
					{
						int result = Convert.ToInt32(code);
						// Zero and negative codes are ignored, since 0 is the "no key" value.
						if (result > 0)
						{
							Lock(true);
							currentLockKey = result;
							CreateLockFile(currentLockKey);
						}
					}
				}
			}
		}

		private void toolStripMenuItemCollectLogFiles_Click(object sender, EventArgs e)
		{
			// Only allowed while disconnected. It zips the program's logs together with the
			// Firebird installation path's logs into the chosen file. Failures are only logged.
			if (comHandler.Running)
			{
				// No can do, connected already
				return;
			}
			try
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = "Zip (*.zip)|*.zip";
				sfd.CheckPathExists = true;
				sfd.OverwritePrompt = true;
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					this.Cursor = Cursors.WaitCursor;
					FireBirdProvider firebird = new FireBirdProvider(null, null);
					string firebirdLocation = firebird.GetInstallationPath();
					LogsCollector.CollectLogFiles(Application.StartupPath, sfd.FileName, firebirdLocation);
					this.Cursor = Cursors.Default;
				}
			}
			catch (Exception x)
			{
				this.Cursor = Cursors.Default;
				Log("toolStripMenuItemCollectLogFiles_Click(): " + x.Message);
			}
		}
		/// <summary>
		/// Shows the online help
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemHelpClick(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the help file for the current language; if that fails and the language is
				// not English, the English help is tried before the error is traced.
				Help.ShowHelp(null, Utilities.HelpPath(languageCode), @"source/raceclient/overview.htm");
			}
			catch (Exception x)
			{
				if (this.languageCode != "en")
				{
					// Try to show the English help
					try
					{
						Help.ShowHelp(null, Utilities.HelpPath("en"), @"source/raceclient/overview.htm");
					}
					catch { }
				}
                UtilityClasses.ErrorHandler.Trace(x);
			}
		}

		/// <summary>
		/// Displays the about box and copyright info
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemAboutClick(object sender, System.EventArgs e)
		{
			// Only allowed while disconnected.
			if (comHandler.Running)
			{
				// No can do, connected already
				return;
			}
			Utilities.OkMessageBox(Utilities.GetAboutBoxText(), MessageBoxIcon.Information);
		}
		#region "Component events"
		private void CardReaderControlLogEvent(object sender, global::ObriRio.FinishClient.CardReaderEventArgs e)
		{
			// The log handlers below forward each component's error text to the shared log file.
			WriteLog(e.errorText);
		}

		private void CardReaderControlCardWrittenToDatabase(object sender, global::ObriRio.FinishClient.CardReaderEventArgs e)
		{
			WriteLog("Card " + e.errorText + " written to database");
		}

		private void CardReaderControlNoConnectionEvent(object sender, global::ObriRio.FinishClient.CardReaderEventArgs e)
		{
			WriteLog("No connection to database while writing card " + e.errorText);
			ShowServerStatusText(GetString("NO_CONNECTION_WHILE_WRITING_CARD.Text") + e.errorText);
		}

		/// <summary>
		/// Shows the use a certain tab after reading a card on a tab page that has no controls
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void CardReaderControlCardReadEvent(object sender, global::ObriRio.FinishClient.CardReaderEventArgs e)
		{
			// A card read on another tab brings the card reader tab forward and focuses it so the
			// card can be handled.
			if (this.tabControlMain.SelectedTab != this.tabPageFinish)
			{
				// Show the card reader tab
				this.tabControlMain.SelectedTab = this.tabPageFinish;
			}
			this.cardReaderControl.Focus();
		}

        void cardReaderControl_ShutDownRequestEvent(object sender, global::ObriRio.FinishClient.CardReaderEventArgs e)
        {
            WriteLog("Card Reader Shutdown Request ." + e.errorText);
            // A critical card reader failure forces a competition close with a localized message
            // and no confirmation question.
            CloseCompetition(true, GetString("CRITICAL_ERROR_WHILE_READING_CARD.Text"));
        }

        private void onlineReader1_LogEvent(object sender, OnlineClient.OnlineEventArgs e)
        {
            WriteLog(e.errorText);
        }

        private void resultsControl_LogEvent(object sender, ResultClient.ResultsEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void repairControl_LogEvent(object sender, RepairClient.RepairEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void relayRepairControl_LogEvent(object sender, RepairClient.RepairEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void punchCodesChecker_LogEvent(object sender, global::ObriRio.PunchCodesChecker.PunchesCheckerEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void splitTimesControl1_LogEvent(object sender, ObriRio.SplitTimesClient.SplitTimesEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void announcerControl_LogEvent(object sender, AnnouncerClient.AnnouncerEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void announcerControl_RequestForFullScreen(object sender, AnnouncerClient.AnnouncerEventArgs e)
		{
			// The announcer passes the wanted state explicitly, while the relay announcer and
			// results board toggle it.
			this.DoFullScreen(e.fullScreen);
        }

        private void resultsBoardControl_LogEvent(object sender, ResultsBoard.ResultsBoardControl.ResultsBoardEventArgs e)
        {
            WriteLog(e.errorText);
        }

        private void resultsBoardControl_RequestForFullScreen(object sender, ResultsBoard.ResultsBoardControl.ResultsBoardEventArgs e)
        {
            this.DoFullScreen();
        }

		#endregion
		#endregion
		/// <summary>
		/// Entry point for forced and normal closes from any thread. It marshals to the UI thread,
		/// does nothing when not connected, and shows the message for forced closes. It then hands
		/// the actual close to a background thread running CloseCompetition().
		/// </summary>
		private void CloseCompetition(bool force, string forceMessage)
		{
			if (this.InvokeRequired)
			{
				DoCloseCompetition2 dele = new DoCloseCompetition2(CloseCompetition);
				this.Invoke(dele, new object[] { force, forceMessage });
			}
			else
			{
				if (!comHandler.Running)
				{
					// Not running
					return;
				}
				if (force)
				{
					Utilities.OkMessageBox(forceMessage, MessageBoxIcon.Error);
				}
				this.Cursor = Cursors.WaitCursor;
				// Set before the thread starts so the background call sees it and skips the
				// question.
				this.forceClose = force;
				toolStripMenuItemCloseCompetition.Enabled = false;
				// The close runs on a background thread; CloseCompetition() marshals back to the
				// UI thread itself.
				FunctionCaller fc = new FunctionCaller(new FunctionCaller.FunctionToCall(this.CloseCompetition));
				Thread thread = new Thread(new ThreadStart(fc.StartCalling));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		private void DoFullScreen()
		{
			// Toggles between full screen and normal layout.
			DoFullScreen(!fullScreen);
		}

		private void DoFullScreen(bool fullScreen)
		{
			// Full screen hides the menu row (height 0) and shrinks the header row to 19; normal
			// mode restores 25 and 150.
			if (fullScreen)
			{
				tableLayoutPanelMain.RowStyles[0].Height = 0F;
				tableLayoutPanelMain.RowStyles[1].Height = 19F;
				this.fullScreen = true;
			}
			else
			{
				tableLayoutPanelMain.RowStyles[0].Height = 25.0F;
				tableLayoutPanelMain.RowStyles[1].Height = 150F;
				this.fullScreen = false;
			}
		}
		
		#region Languages

		private void LoadAvailableTranslationsToMenu()
		{
			// Adds one menu item per available translation, storing the language code in Tag for
			// MenuItemLanguageClick, and checks the item for the current language. A failure on
			// one item is traced and the others are still added.
			if (langHandler != null)
			{
				Hashtable translations = langHandler.GetAvailableTranslations();
				if (translations == null)
				{
					return;
				}
				foreach (DictionaryEntry pair in translations)
				{
					string code = (string)pair.Key;
					string language = (string)pair.Value;
					try
					{
						ToolStripMenuItem menu = new ToolStripMenuItem();
						menu.Text = language;
						menu.Tag = code;
						if (code == languageCode)
						{
							menu.Checked = true;
						}
						menu.Click += new System.EventHandler(MenuItemLanguageClick);
						this.toolStripMenuItemLanguages.DropDownItems.Add(menu);
					}
					catch (Exception x)
					{
						UtilityClasses.ErrorHandler.Trace(x);
					}
				}
			}
		}

		/// <summary>
		/// Changes the user interface according the selected language
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItemLanguageClick(object sender, System.EventArgs e)
		{
			// Switches to the clicked language. It moves the check mark, saves the code to
			// language.ini and reapplies all UI strings. If the strings cannot be applied, the
			// check mark returns to the previous language's item.
			string oldLanguage = languageCode;
			try
			{
				ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
				languageCode = (string)menuItem.Tag;
				foreach (ToolStripMenuItem pair in toolStripMenuItemLanguages.DropDownItems)
				{
					if ((string)pair.Tag == languageCode)
					{
						pair.Checked = true;
					}
					else
					{
						pair.Checked = false;
					}
				}
				// Save new language
				{
					SettingsHandler.Settings iniFile = null;
					try
					{
						// A failed save is only traced; the new language still applies for this
						// session.
						iniFile = new SettingsHandler.Settings(true, System.Windows.Forms.Application.StartupPath + "\\language.ini");
						SettingsHandler.Section section = iniFile.GetSection("language");
						section.SetEntryValue("code", languageCode);
					}
					catch (Exception x)
					{
						UtilityClasses.ErrorHandler.Trace(x);
					}
				}
			}
			catch (Exception x)
			{
                UtilityClasses.ErrorHandler.ReportError(28, x);
				return;
			}

			// Applied after saving, so the UI is translated only when the menu part succeeded.
			if (!ChangeUiLanguage(languageCode))
			{
				// Changing language failed
				foreach (ToolStripMenuItem pair in toolStripMenuItemLanguages.DropDownItems)
				{
					if ((string)pair.Tag == oldLanguage)
					{
						pair.Checked = true;
					}
					else
					{
						pair.Checked = false;
					}
				}
			}
			return;
		}

        private bool ChangeUiLanguage(string languageCode)
        {
			// Translates the form, then the dynamically created languages item and every tab
			// control. It returns false only when translating the form itself throws; errors in
			// the later steps are ignored.
			if (langHandler != null)
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;
					langHandler.ChangeLanguage(this, languageCode);
					// Change local MenyItems if needed (not possible to set via Designer):
					try
					{
						toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
						ChangeTabPageLanguages();
					}
					catch { }
				}
				catch (Exception x)
				{
					this.Cursor = Cursors.Default;
                    UtilityClasses.ErrorHandler.ReportError(71, x);
					return false;
				}
				this.Cursor = Cursors.Default;
			}
			return true;
        }
		#endregion

		#region ILanguageProvider members

		public string GetString(string name)
		{
			// Form-independent strings all come from the "Stringtable" section of the language
			// file.
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

		public void ChangeLanguage(Form form)
		{
			// Applies the current language to another form; used by controls that take this form
			// as their ILanguageProvider.
			langHandler.ChangeLanguage(form, languageCode);
		}

		public string GetLanguageCode()
		{
			return languageCode;
		}

		public string GetFormString(string formName, string name)
		{
			return langHandler.GetLanguageString(formName, name, languageCode);
		}

		#endregion

		private void tabControlMain_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			// In full screen the tab change is cancelled, so the view stays on the tab that
			// requested it.
			if (this.fullScreen)
			{
				e.Cancel = true;
			}
		}

		private void relayAnnouncerControl_RequestForFullScreen(object sender, AnnouncerClient.AnnouncerEventArgs e)
		{
			// Each request from the relay announcer toggles full screen.
			this.DoFullScreen();
		}

	}
}
