/*
 * Main window of the race client. It loads settings and translations, shows a bitmask-selected set
 * of tab pages, and turns on each page's control once a competition's local data is available.
 * Server data arrives through the IConnectionObserver callbacks, which hold competitionLockObject
 * and compare timestamps kept in a ClientDataStatus; several UI helpers they call switch to the
 * form thread with Invoke. A competition is resumed at startup from localcompetition.bin or opened
 * from the connect menu. Closing it stops the connection manager asynchronously and then clears
 * the pages, the labels and the saved file. The constructor prepares logging, languages and print
 * layouts, and the Shown handler then picks a profile, loads settings and resumes saved data, in
 * that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using log4net.Appender;
using log4net.Config;
using ObriRio.SplitTimesClient;
using ObriRio.PunchCodesChecker;
using ObriRio.LanguageHandling;
using ObriRio.ResultClient;
using ObriRio.UtilityClasses;
using ObriRio.OnlineClient;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.FinishClient;
using ObriRio.AnnouncerClient;
using ObriRio.EmitReader;
using ObriRio.SettingsHandler;
using ObriRio.PrintingEngine;
using ObriRio.ResultsBoard;
using ObriRio.CommunicationClient.Interface;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationClient;
using ObriRio.RaceClient.Forms;
using ObriRio.RaceClient.Profiles;
using ObriRio.RaceClient.Settings;
using ObriRio.RaceClient.Services;
using CompetitionStatus = ObriRio.CommunicationClasses.DataContract.CompetitionStatus;
using Results = ObriRio.CommunicationClasses.DataContract.Results;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.RaceClient
{
	/// <summary>
	/// Besides hosting the tab pages, the form passes itself as language provider, log provider or
	/// connection observer to dialogs, services, Day.CreateDay and the connection manager.
	/// </summary>
	public class MainForm : Form, ILanguageProvider, ILogProvider, IConnectionObserver
	{
		/// <summary>
		/// Shared log4net logger; in this class only WriteLog calls it, always inside
		/// logLockObject.
		/// </summary>
		public static readonly log4net.ILog log = log4net.LogManager.GetLogger("MainForm");

		/// <summary>
		/// Last status drawn by UpdateCompetitionStatus. It is separate from
		/// _currentCompetitionStatus, which is the copy NewCompetitionStatus compares timestamps
		/// against.
		/// </summary>
		private CompetitionStatus competitionStatus;
		private System.Windows.Forms.Timer timer;
		/// <summary>
		/// Starts at -1 so the first timer tick always writes the clock label, whatever the current
		/// second is.
		/// </summary>
		private int previousSec = -1;

		/// <summary>
		/// Port used when the general section has no port entry; it is also the initial value of
		/// the port field.
		/// </summary>
		public const int defaultPort = 24242;
		public const string SETTINGS_VERSION_SECTION = "version";
		public const string SETTINGS_VERSION_SECTION_VERSION = "version"; 
		
		public const string SETTINGS_GENERAL_SECTION = "general";
		public const string SETTINGS_GENERAL_SECTION_PORT = "port";
		public const string SETTINGS_GENERAL_SECTION_IP = "ip_address";
		public const string SETTINGS_GENERAL_SECTION_APP_NAME = "appName";
		
		public const string SETTINGS_COLOR_SECTION = "colors";
		public const string SETTINGS_COLOR_SECTION_BACKGROUND = "background";
		public const string SETTINGS_COLOR_SECTION_TEXT = "text";

		public const string SETTINGS_TABS_SECTION = "tabs";
		public const string SETTINGS_TABS_SECTION_VISIBLE_TABS = "visibleTabs";
		
		/// <summary>
		/// Bit flags combined into the visibleTabs setting and tested one by one with bitwise AND
		/// in ShowTabs. A stored value of 41 is 1 + 8 + 32, so it shows the finish, results and
		/// splits pages, in that order.
		/// </summary>
		public const int TAB_CARDREADER = 1;
		public const int TAB_REPAIR = 2;
		public const int TAB_PREREAD = 4;
		public const int TAB_RESULTS = 8;
		public const int TAB_ANNOUNCER = 16;
		public const int TAB_SPLITS = 32;
		public const int TAB_PUNCHES = 64;
		public const int TAB_ONLINE = 128;
		public const int TAB_RESULTSBOARD = 256;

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
		/// Stored queryExplanation codes that LoadCardReaderSettings maps onto
		/// CardReaderControl.EQueryExplanation. Any other number leaves the control's existing
		/// setting unchanged.
		/// </summary>
		public const int QUERY_EXPLANATION_ALWAYS = 1;
		public const int QUERY_EXPLANATION_NEVER = 2;
		public const int QUERY_EXPLANATION_NOT_OK = 3;

		/// <summary>
		/// Values of the emit setting, compared as strings. CARD_READER_SPORTIDENT selects the
		/// baud-rate path. EMITAG and ESCAN give a red badge, and any other value gives a blue
		/// badge.
		/// </summary>
		public const string CARD_READER_EMITAG = "2";
		public const string CARD_READER_ESCAN = "3";
		public const string CARD_READER_EMIT = "1";
		public const string CARD_READER_SPORTIDENT = "0";

		public const string	SETTINGS_REPAIR_SECTION = "repair";
		public const string	SETTINGS_REPAIR_SECTION_READ_CARDS = "readCards";

		public const string SETTINGS_SPLITTIMES_SECTION = "splittimes";
		public const string SETTINGS_SPLITTIMES_SECTION_PRINT_ERRORS_TO_PAPER = "printErrorsToPaper";

		public const string SETTINGS_RECEIPT_PRINTER_SECTION = "receipt_printer";
		public const string SETTINGS_RECEIPT_PRINTER_ROW_HEIGHT = "row_height";
		public const string SETTINGS_RECEIPT_PRINTER_SEND_WAKEUP = "wakeup";
		public const string SETTINGS_RECEIPT_PRINTER_WAKEUP_TIME = "wakeup_time";
		public const string SETTINGS_RECEIPT_PRINTER_FONT = "font";
		
		/// <summary>
		/// Client name sent to the server in GetClient. ResolveAppName sets it from the settings,
		/// with the machine name as default, and a confirmed IP dialog overwrites it.
		/// </summary>
		private string _appName;
		/// <summary>
		/// Server port. It is read by LoadConnectionSettings, replaced by the IP dialog, and used
		/// by StartConnectionManager.
		/// </summary>
		private int port = defaultPort;

		/// <summary>
		/// Lock shared by all server callbacks, which take it with lock(). UI-thread code only
		/// tries it with Monitor.TryEnter, so it never waits while a callback holding the lock is
		/// blocked in Invoke. Such a wait would deadlock the two threads.
		/// </summary>
		public static object competitionLockObject = new object();
		/// <summary>
		/// Serialises writes to the log4net logger from the form thread and from the connection
		/// manager's callback threads.
		/// </summary>
		public static object logLockObject = new object();

		private LanguageHandler langHandler;
		private string languageCode;
		private ToolStripMenuItem toolStripMenuItemLanguages;
		/// <summary>
		/// Index in the Tools dropdown where the Languages submenu is inserted. With the six
		/// designer items, it lands directly after the Lock item.
		/// </summary>
		private const int LANGUAGES_MENU_POSITION = 4;
		/// <summary>
		/// Set when the constructor cannot load languages or print layouts; MainFormShown then
		/// closes the window before doing anything else.
		/// </summary>
		private bool closeImmediately = false;
		/// <summary>
		/// Print layouts from the three XML files read in the constructor. The dictionary is handed
		/// to the results, results board and announcer controls when they start.
		/// </summary>
		private Dictionary<string, Dictionary<int, int[]>> printLayouts;
		/// <summary>
		/// While true, tabControlMain_Deselecting cancels every page change, so the full-screen
		/// page stays in front.
		/// </summary>
		private bool fullScreen = false;
		/// <summary>
		/// Empty while no competition is open; every Start*TabPage method returns at once in that
		/// case. It is filled from the IP dialog or from the saved local database.
		/// </summary>
		private string currentServerIp = "";
		/// <summary>
		/// Mirrors the last Lock() call, so the lock menu item knows whether it must ask for the
		/// code to unlock or for a new code.
		/// </summary>
		private bool locked = false;
		private Locker _locker;

		private IConnectionManager _connectionManager;
		/// <summary>
		/// Latest status accepted by NewCompetitionStatus; while it is null, the next status is
		/// always accepted.
		/// </summary>
		private ObriRio.CommunicationClasses.DataContract.CompetitionStatus _currentCompetitionStatus;
		/// <summary>
		/// Competition data the pages run on. It is null when no competition is open, and every
		/// update of it is also written to localcompetition.bin.
		/// </summary>
		private LocalCompetitionData _currentLocalDb;
		/// <summary>
		/// Timestamps of the data this client already holds. The New* callbacks update it,
		/// GetDataStatus hands out a clone, and CleanupCompetition replaces it with an empty one.
		/// </summary>
		private ClientDataStatus _currentDataStatus;

		/// <summary>
		/// The order matters here. Bootstrap.Initialize runs before the connection manager is taken
		/// from MEFContainer, and logging is configured before the first Log call. A language or
		/// print layout failure sets closeImmediately and returns early, skipping the remaining
		/// steps.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			Bootstrap.Initialize();

			_connectionManager = MEFContainer.GetInstance<IConnectionManager>();
			_locker = new Locker();

			PrepareLogging();
			Log("---------------");
			Log("Program Started");
			
			try 
			{
				// The language code defaults to "en". It only changes if language.ini can be read,
				// and a read failure is traced and keeps "en".
				langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + @"\raceclient_languagestrings.xml");
				languageCode = "en";
				try
				{
					ObriRio.SettingsHandler.Settings languageSettings = new ObriRio.SettingsHandler.Settings(true, Application.StartupPath + @"\language.ini");
					Section languageSection = languageSettings.GetSection("language");
					languageCode = languageSection.GetEntryValue("code", "en");
				}
				catch (Exception ex)
				{
					ErrorHandler.Trace(ex);
				}
				// Language -valikko
				toolStripMenuItemLanguages = new ToolStripMenuItem();
				// The Languages submenu is built in code. Its caption comes from the string table,
				// so langHandler must exist before this point.
				toolStripMenuItemTools.DropDownItems.Insert(LANGUAGES_MENU_POSITION, toolStripMenuItemLanguages);
				toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
										
				// Fills the submenu with one checkable item per available translation, marking the
				// current code.
				LoadAvailableTranslationsToMenu(); // kielivalikkoon mahdolliset kielet
				ChangeTabPageLanguages();
			}
			catch (Exception e)
			{
				ErrorHandler.ReportError(41, e);
				closeImmediately = true;
				return;
			}

			// A 100 ms tick keeps the clock label within a tenth of a second of the real second
			// change; TimerTick only redraws when the second differs.
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += TimerTick;
			timer.Start();
			
			try 
			{
				// Ladataan tila-arvot printteihin
				printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
				// All three files feed one dictionary. An exception from any of them aborts
				// startup through closeImmediately.
				Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts.xml", printLayouts);
				Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts_relay.xml", printLayouts);
				Utilities.ReadPrintLayouts(Application.StartupPath + @"\mtbenduro_layouts.xml", printLayouts);
			} 
			catch (Exception e) 
			{
				ErrorHandler.ReportError(125, e);
				closeImmediately = true;
				return;
			}

			// A failure while resetting settings is ignored, and startup continues with the
			// existing settings.
			try
			{
				ResetSettingsIfVersionHasChanged();
			}
			catch
			{
			}
			
			// Empty status for a client that holds no data yet; the observer callbacks fill it as
			// data arrives.
			_currentDataStatus = new ClientDataStatus();
		}

		/// <summary>
		/// Hands the race client settings and the RaceClient.exe.xml path to
		/// SettingsHelper.ResetSettingIfRequired.
		/// </summary>
		private static void ResetSettingsIfVersionHasChanged()
		{
			SettingsHelper.ResetSettingIfRequired(ObriRio.SettingsHandler.Settings.CreateRaceClientSettings(), Application.StartupPath + "RaceClient.exe.xml", "");
		}

		/// <summary>
		/// true means no competition is open. The setup menus are then enabled, and closing, the
		/// database test and locking are disabled; false flips each of these. Calls from other
		/// threads are re-posted to the form thread.
		/// </summary>
		public void EnableUI(bool enable)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<bool>(EnableUI), enable);
				return;
			}

			toolStripMenuItemAbout.Enabled = enable;
			toolStripMenuItemCollectLogFiles.Enabled = enable;
			toolStripMenuItemConnectToCompetition.Enabled = enable;
			toolStripMenuItemSettings.Enabled = enable;
			toolStripMenuItemPrograms.Enabled = enable;
			toolStripMenuItemCloseCompetition.Enabled = !enable;
			toolStripMenuItemLanguages.Enabled = enable;
			ToolStripMenuItemTestDatabaseAccess.Enabled = !enable;
			toolStripMenuItemObriRioMicro.Enabled = enable;
			
			toolStripMenuItemLock.Enabled = !enable;
			toolStripMenuItemProfiles.Enabled = enable;
		}

		/// <summary>
		/// Writes the six counters to the labels. It runs on the form thread because it re-invokes
		/// itself when called from a callback thread.
		/// </summary>
		private void UpdateCompetitionStatus(CompetitionStatus status)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<CompetitionStatus>(UpdateCompetitionStatus), status);
				return;
			}

			labelDisq.Text = status.Dsq.ToString();
			labelDisqSuccestion.Text = status.DsqSuggestion.ToString();
			labelDnf.Text = status.Dnf.ToString();
			labelNotStarted.Text = status.Dns.ToString();
			labelOpen.Text = status.Open.ToString();
			labelResults.Text = status.Results.ToString();
			competitionStatus = status;
		}

		/// <summary>
		/// Callers set Database.CurrentCompetitionDay first, because the day label reads it. The
		/// label is left blank for single-day competitions (dayCount 1 or less).
		/// </summary>
		private void ShowCurrentCompetitionInformationOnUI()
		{
			labelCompetition.Text =	 _currentLocalDb.competitionName;
			labelDate.Text = _currentLocalDb.competitionDate.ToShortDateString();
			labelLocation.Text = _currentLocalDb.location;
			labelOrganizer.Text = _currentLocalDb.organizer;
			labelCompetitors.Text =	 _currentLocalDb.competitorCount.ToString();

			if (_currentLocalDb.dayCount > 1)
				labelCompetitionDay.Text = Database.CurrentCompetitionDay.ToString();
			else
				labelCompetitionDay.Text = "";
		}

		/// <summary>
		/// Blanks the competition texts and sets every counter back to "0". The connection label is
		/// left as it is.
		/// </summary>
		private void ClearCompetitionData()
		{
			labelCompetition.Text =	 "";
			labelDate.Text = "";
			labelLocation.Text = "";
			labelOrganizer.Text = "";
			labelStatus.Text = "";
			labelCompetitionDay.Text = "";
			
			labelCompetitors.Text =	 "0";
			labelDisq.Text = "0";
			labelDisqSuccestion.Text = "0";
			labelDnf.Text = "0";
			labelNotStarted.Text = "0";
			labelOpen.Text = "0";
			labelResults.Text = "0";
		}

	
		/// <summary>
		/// A missing entry gives defaultPort. A non-numeric entry throws inside Convert.ToInt32, is
		/// reported, and leaves port at its previous value.
		/// </summary>
		private void LoadConnectionSettings()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section generalSection = settings.GetSection(SETTINGS_GENERAL_SECTION);
				port = Convert.ToInt32(generalSection.GetEntryValue(SETTINGS_GENERAL_SECTION_PORT, defaultPort.ToString()));
			}
			catch(Exception e)
			{
				ErrorHandler.ReportError(119, e);
			}
		}

	    /// <summary>
	    /// Both outputs are set before the try, so a settings failure yields false and an empty
	    /// text. Only the exact string "1" turns outsiders on.
	    /// </summary>
	    private void ReadOutsidersSettings(out bool includeOutsiders, out string outsidersText)
	    {
	        includeOutsiders = false;
	        outsidersText = "";
	        try
	        {
	            ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
	            Section finalresultsSection = settings.GetSection("final_results");
	            if (finalresultsSection.GetEntryValue("includeOutsiders", "0") == "1")
	            {
	                includeOutsiders = true;
	            }
	            else
	            {
	                includeOutsiders = false;
	            }
                outsidersText = finalresultsSection.GetEntryValue("outsidersText", "");
	        }
	        catch (Exception e)
	        {
	            WriteLog("RaceClient::MainForm::ReadOutsidersSettings() " + e.Message);
	        }
	    }

	    /// <summary>
	    /// The global print header is only replaced by headerText when useOwnHeader is exactly "1";
	    /// otherwise it is cleared. A settings failure closes the form.
	    /// </summary>
	    private void LoadGeneralSettings()
	    {
	        try 
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section generalSection = settings.GetSection(SETTINGS_GENERAL_SECTION);
                if (generalSection.GetEntryValue("useOwnHeader", "0") == "1")
                {
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = generalSection.GetEntryValue("headerText", "");
                }
                else
                {
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = "";
                }
	        }
	        catch (Exception e)
			{
				ErrorHandler.ReportError(114, e);
				Close();
			}
	    }

		/// <summary>
		/// Reads the visibleTabs bitmask and shows the matching pages. When nothing is stored yet,
		/// it first lets the user pick programs in a dialog.
		/// </summary>
		private void LoadTabSettings()
		{
			try 
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section tabSection = settings.GetSection(SETTINGS_TABS_SECTION);

				string tabsToShowStr = tabSection.GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, "");
				// An empty value means no program selection was ever saved, so the selection
				// dialog is shown and the setting is read again afterwards.
				if (tabsToShowStr == "")
				{
					ProgramsForm programsForm = null;
					try
					{
						programsForm = new ProgramsForm(langHandler, languageCode);
						langHandler.ChangeLanguage(programsForm, languageCode);	
					}
					catch (Exception e)
					{
						ErrorHandler.ReportError(110, e);
						return;
					}
					programsForm.ShowDialog();
					tabsToShowStr = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings().GetSection(SETTINGS_TABS_SECTION).GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, "");
					
					// If the dialog still left nothing stored, the client cannot run without
					// pages, so the form closes.
					if (tabsToShowStr == "")
					{
						ErrorHandler.ReportError(120);
						Close();
						return;
					}
					
					int tabs = Convert.ToInt32(tabsToShowStr);
					ShowTabs(tabs);
				}
				else
				{
					int tabsToShow = Convert.ToInt32(tabsToShowStr);
					ShowTabs(tabsToShow);
				}
			}
			catch (Exception e)
			{
				ErrorHandler.ReportError(120, e);
			}
		}

		/// <summary>
		/// A stored background of 0 means the system control color; any other value is an ARGB
		/// integer. The text color defaults to the ARGB value of black, so an absent entry gives
		/// black text.
		/// </summary>
		private void LoadColorSettings()
		{
			try 
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section colorSection = settings.GetSection(SETTINGS_COLOR_SECTION);
				
				int backropColor = Convert.ToInt32(colorSection.GetEntryValue(SETTINGS_COLOR_SECTION_BACKGROUND, "0"));
				if (backropColor == 0) 
				{
					SetBackGroundColor(SystemColors.Control);
				} 
				else 
				{
					Color br = Color.FromArgb(backropColor);
					SetBackGroundColor(br);
				}

				backropColor = Convert.ToInt32(colorSection.GetEntryValue(SETTINGS_COLOR_SECTION_TEXT, Color.Black.ToArgb().ToString()));
				Color tx = Color.FromArgb(backropColor);
				SetTextColor(tx);
			} 
			catch (Exception e) 
			{
				ErrorHandler.ReportError(113, e);								
			}			
		}

		/// <summary>
		/// The device list is cleared first, so reloading after a settings change replaces the
		/// entries instead of appending duplicates. Returns false and logs the message on any
		/// failure.
		/// </summary>
		private bool LoadOnlineSettings()
		{
			try
			{
				onlineReader1.Devices.Clear();
				// A SettingsForm instance is only created here as the source that
				// OnlineSettingsService reads the online device settings through.
				foreach (OnlineReader.Settings setting in OnlineSettingsService.ReadOnlineSettings(new SettingsForm(langHandler, languageCode, this), this))
				{
					onlineReader1.Devices.Add(setting);
				}
			}
			catch (Exception e)
			{
				WriteLog("RaceClient::MainForm::LoadOnlineSettings() " + e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Pushes the same include-outsiders flag to six controls; only the results board also
		/// receives the outsiders text.
		/// </summary>
		private bool LoadOutsidersSettings()
		{
		    try
		    {
		        bool includeOutsiders = false;
                string outsidersText = "";
                ReadOutsidersSettings(out includeOutsiders, out outsidersText);

                cardReaderControl.IncludeOutsidersInResults = includeOutsiders;
                repairControl.IncludeOutsidersInResults = includeOutsiders;
                relayRepairControl.IncludeOutsidersInResults = includeOutsiders;
                resultsControl.IncludeOutsidersInResults = includeOutsiders;
                resultsBoardControl.IncludeOutsidersInResults = includeOutsiders;
		        resultsBoardControl.IncludeOutsidersText = outsidersText;
		        splitTimesControl1.IncludeOutsidersInResults = includeOutsiders;
            }
            catch (Exception e)
            {
                WriteLog("RaceClient::MainForm::LoadOutsidersSettings() " + e.Message);
                return false;
            }
			return true;
		}

		/// <summary>
		/// Applies the cardreader and receipt_printer sections to the card reader control, and the
		/// shared port and reader type to the repair, split and punch controls. Returns false after
		/// tracing any exception. Properties set before the failing step keep their new values.
		/// </summary>
		private bool LoadCardReaderSettings()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();

				// Lukijan väliasetukset
				Section cardReaderSection = settings.GetSection(SETTINGS_CARDREADER_SECTION);

				// The same COM port entry is also read by LoadPunchesSettings and
				// LoadSplitsSettings, so all readers use one port. A value above 32767 does not
				// fit the unchecked short cast and is truncated.
				int port = Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				cardReaderControl.ComPort = (short)port;
				repairControl.ComPort = (short)port;
                relayRepairControl.ComPort = (short)port;

				int explanation = Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_EXPLANATION, QUERY_EXPLANATION_NEVER.ToString()));
                switch (explanation)
                {
                    case QUERY_EXPLANATION_ALWAYS:
                        cardReaderControl.QueryExplanation = ObriRio.FinishClient.CardReaderControl.EQueryExplanation.Always;
                        break;
                    case QUERY_EXPLANATION_NEVER:
                        cardReaderControl.QueryExplanation = ObriRio.FinishClient.CardReaderControl.EQueryExplanation.Never;
                        break;
                    case QUERY_EXPLANATION_NOT_OK:
                        cardReaderControl.QueryExplanation = ObriRio.FinishClient.CardReaderControl.EQueryExplanation.NotOK;
                        break;
                }
			
				// Default "1" makes automatic reading the default. Example: autoAccept 1 with
				// autoAcceptPenalty 0 gives AutomaticWithoutPenalty, and autoAccept 0 gives
				// NonAutomatic whatever the penalty entry holds.
				if (Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_AUTOACCEPT, "1")) > 0)
				{
					if (Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_AUTOACCEPT_PENALTY, "0")) > 0)
						cardReaderControl.AutomaticCardReading = ObriRio.FinishClient.CardReaderControl.EAutomaticCardReading.AutomaticWithPenalty;
					else
						cardReaderControl.AutomaticCardReading = ObriRio.FinishClient.CardReaderControl.EAutomaticCardReading.AutomaticWithoutPenalty;
				}
				else
					cardReaderControl.AutomaticCardReading = ObriRio.FinishClient.CardReaderControl.EAutomaticCardReading.NonAutomatic;

				string emitString = cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_EMIT, CARD_READER_EMIT);
				// The SportIdent path turns Emit off on all five reader controls and gives them
				// the baud rate, 38400 unless configured. The badge type is left untouched.
				if (emitString == CARD_READER_SPORTIDENT)
				{
					string baudRateStr = cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_SPORTIDENT_BAUDRATE, "38400");
					
					cardReaderControl.Emit = false;
					cardReaderControl.BaudRate = baudRateStr;
					splitTimesControl1.Emit = false;
					splitTimesControl1.BaudRate = baudRateStr;
					punchCodesChecker.Emit = false;
					punchCodesChecker.BaudRate = baudRateStr;
					repairControl.Emit = false;
					repairControl.BaudRate = baudRateStr;
					relayRepairControl.Emit = false;
					relayRepairControl.BaudRate = baudRateStr;
				}
				else
				{
					// Blue unless the setting names one of the two red-badge readers. Every reader
					// control gets the same badge and Emit turned on.
					EmitControl.BadgeTypes bt = EmitControl.BadgeTypes.Emit;
					if (emitString == CARD_READER_EMITAG || emitString == CARD_READER_ESCAN)
						bt = EmitControl.BadgeTypes.Emitag;
					cardReaderControl.BadgeType = bt;

					cardReaderControl.Emit = true;
					
					splitTimesControl1.BadgeType = bt;
					splitTimesControl1.Emit = true;
					
					punchCodesChecker.BadgeType = bt;
					punchCodesChecker.Emit = true;

					repairControl.BadgeType = bt;
					relayRepairControl.BadgeType = bt;
					repairControl.Emit = true;
					relayRepairControl.Emit = true;
				}

				if (Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_ERRORS_TO_PAPER, "0")) > 0)
				{
					cardReaderControl.PrintErrorsToPaper = true;
				}
				else
				{
					cardReaderControl.PrintErrorsToPaper = false;
				}
				cardReaderControl.LogFileBackupPath = cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_LOG_BACKUP, "");

				if (Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_ONLINE, "0")) > 0)
				{
					cardReaderControl.OnlineFinishLine = true;
				}
				else
				{
					cardReaderControl.OnlineFinishLine = false;
				}

				// With beeperSounds at its default of 1, both wav names become empty strings. Only
				// a value of 0 or below passes the configured success and failure files on.
				if (Convert.ToInt32(cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_USE_BEEPER_SOUNDS, "1")) > 0)
				{
					cardReaderControl.SuccessSoundWavFile = "";
					cardReaderControl.FailureSoundWavFile = "";
				}
				else
				{
					string wavFile = cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_SUCCESS_WAV, "");
					cardReaderControl.SuccessSoundWavFile = wavFile;
					wavFile = cardReaderSection.GetEntryValue(SETTINGS_CARDREADER_SECTION_FAILURE_WAV, "");
					cardReaderControl.FailureSoundWavFile = wavFile;
				}

				// Receipt printer:
				Section section = settings.GetSection(SETTINGS_RECEIPT_PRINTER_SECTION);
				string rowHeightStr = section.GetEntryValue(SETTINGS_RECEIPT_PRINTER_ROW_HEIGHT, "14");
				cardReaderControl.ReceiptRowHeight = Convert.ToInt32(rowHeightStr);
				if (section.GetEntryValue(SETTINGS_RECEIPT_PRINTER_SEND_WAKEUP, "0") == "1")
				{
					cardReaderControl.ReceiptWakeUp = true;
					string wakeupTimeStr = section.GetEntryValue(SETTINGS_RECEIPT_PRINTER_WAKEUP_TIME, "1");
					cardReaderControl.ReceiptWakeupTime = Convert.ToInt32(wakeupTimeStr);
				}
				else
				{
					cardReaderControl.ReceiptWakeUp = false;
				}
				string fontString = section.GetEntryValue(SETTINGS_RECEIPT_PRINTER_FONT, "");
				// An empty font entry falls back to SettingsForm.GetDefaultReceiptFont. An
				// unparsable font string makes FontConverter throw, and the method then returns
				// false with every earlier property already applied.
				if (fontString == "")
				{
					fontString = SettingsForm.GetDefaultReceiptFont();
				}
				FontConverter converter = new FontConverter();
				Font fontForReceipt = (Font) converter.ConvertFromString(fontString);
				cardReaderControl.ReceiptFont = fontForReceipt;
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
				return false;
			}			
			return true;
		}
		
		/// <summary>
		/// Any readCards value above zero turns card reading on for both the normal and the relay
		/// repair control, which are kept in step.
		/// </summary>
		private bool LoadRepairSettings()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();

				Section repairSection = settings.GetSection(SETTINGS_REPAIR_SECTION);
				string readCardsStr = repairSection.GetEntryValue(SETTINGS_REPAIR_SECTION_READ_CARDS, "0");

				if (Convert.ToInt32(readCardsStr) > 0)
				{
					repairControl.ReadCards = true;
                    relayRepairControl.ReadCards = true;
				}
				else
				{
					repairControl.ReadCards = false;
                    relayRepairControl.ReadCards = false;
				}
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
				return false;
			}			
			return true;
		}

		/// <summary>
		/// Only the COM port is applied to the punch checker; its reader type is set in
		/// LoadCardReaderSettings.
		/// </summary>
		private bool LoadPunchesSettings()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section section = settings.GetSection(SETTINGS_CARDREADER_SECTION);
				int port = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				punchCodesChecker.ComPort = (short)port;
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Uses the same port entry as the card reader, plus the split times section's flag for
		/// printing errors on paper.
		/// </summary>
		private bool LoadSplitsSettings()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				
				Section section = settings.GetSection(SETTINGS_CARDREADER_SECTION);
				int port = Convert.ToInt32(section.GetEntryValue(SETTINGS_CARDREADER_SECTION_COMPORT, "1"));
				splitTimesControl1.ComPort = (short)port; 

				section = settings.GetSection(SETTINGS_SPLITTIMES_SECTION);

				if (Convert.ToInt32(section.GetEntryValue(SETTINGS_SPLITTIMES_SECTION_PRINT_ERRORS_TO_PAPER, "0")) > 0)
				{
					splitTimesControl1.PrintErrorsToPaper = true;
				}
				else
				{
					splitTimesControl1.PrintErrorsToPaper = false;
				}				
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each loader catches its own errors, and their return values are ignored here, so one bad
		/// section does not stop the rest. LoadTabSettings may close the form when no pages are
		/// chosen. The app name is resolved last.
		/// </summary>
		private void LoadAllSettings()
		{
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
            ResolveAppName();
		    this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Pages are always added in this fixed order, whatever the bit order. The relay announcer
		/// page has no flag, so it only appears when an announcer page is swapped for it by
		/// SwitchToRelayAnnouncerClient.
		/// </summary>
		private void ShowTabs(int tabsToShow)
		{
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
			
            // The TAB_PREREAD flag adds the relay repair page.
            if ((tabsToShow & TAB_PREREAD) > 0)
            {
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
		/// Sets the same color on the form, the data group box and all ten page controls. The
		/// connection label keeps white text on any background.
		/// </summary>
		private void SetBackGroundColor(Color clr)
		{
			groupBoxCompetitionData.BackColor = clr;
			this.BackColor = clr;
			
			cardReaderControl.BackGroundColor =  clr;
			resultsControl.BackGroundColor =  clr;
			resultsBoardControl.BackGroundColor =  clr;
			repairControl.BackGroundColor = clr;
            relayRepairControl.BackGroundColor = clr;
		    splitTimesControl1.BackGroundColor = clr;
		    punchCodesChecker.BackGroundColor = clr;
		    onlineReader1.BackGroundColor = clr;
            announcerControl.BackGroundColor = clr;
            relayAnnouncerControl.BackGroundColor = clr;

			// Kept white because the connection label's own background is always green or red.
			labelConnection.ForeColor = Color.White; // aina
		}

		/// <summary>
		/// Besides the text color, it re-applies the connection label background by comparing its
		/// text with the localized YES string: green if equal, red otherwise.
		/// </summary>
		private void SetTextColor(Color clr)
		{
			groupBoxCompetitionData.ForeColor = clr;
			this.ForeColor = clr;

			cardReaderControl.TextColor = clr;
			resultsControl.TextColor = clr;
			resultsBoardControl.TextColor = clr;
			repairControl.TextColor = clr;
            relayRepairControl.TextColor = clr;
			splitTimesControl1.TextColor = clr;
			punchCodesChecker.TextColor = clr;
			onlineReader1.TextColor = clr;
            announcerControl.TextColor = clr;
            relayAnnouncerControl.TextColor = clr;

            if (labelConnection.Text == GetString("YES.Text"))
            {
                labelConnection.BackColor = Color.LimeGreen;
            }
            else
            {
                labelConnection.BackColor = Color.Red;
            }
		}
		
		/// <summary>
		/// Writes the clock only when the second changes, so about nine of every ten ticks do
		/// nothing.
		/// </summary>
		private void TimerTick(object sender, EventArgs args)
		{
			DateTime now = DateTime.Now;
			if(this.previousSec == -1 || this.previousSec != now.Second)
			{
				this.previousSec = now.Second;
				labelTime.Text = now.ToLongTimeString();
			}
		}

		/// <summary>
		/// KeyPreview is on, so key releases reach the form first. They are forwarded only when the
		/// finish, repair or splits page is selected, each to that page's control.
		/// </summary>
		private void MainFormKeyUp(object sender, KeyEventArgs e)
		{
			if (tabControlMain.SelectedTab == tabPageFinish && e is KeyEventArgs)
            {
                cardReaderControl.CardReaderControlKeyUp(sender, e);
            }
            else if (tabControlMain.SelectedTab == tabPageRepair && e is KeyEventArgs)
				repairControl.RepairControlKeyUp(sender, e);
            else if (tabControlMain.SelectedTab == tabPageSplits && e is KeyEventArgs)
			    splitTimesControl1.SplitsControlKeyUp(sender, e);
		}

		/// <summary>
		/// Arrow keys pull focus to the finish or results control, and digits pull it to the splits
		/// control. Calling base afterwards lets the key still be handled normally.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					if (tabControlMain.SelectedTab == tabPageFinish)
						cardReaderControl.Focus();                        
					else if (tabControlMain.SelectedTab == tabPagobriRio)
                        resultsControl.Focus();
					break;
					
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
                if (tabControlMain.SelectedTab == tabPageSplits)
                    splitTimesControl1.Focus();
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		/// <summary>
		/// Moves keyboard focus to the control of the newly selected page for the six pages listed;
		/// other pages keep the focus where it was.
		/// </summary>
		private void TabControlMainTabIndexChanged(object sender, EventArgs e)
		{
			if (tabControlMain.SelectedTab == tabPageFinish)
				cardReaderControl.Focus();
			if (tabControlMain.SelectedTab == tabPagobriRio)
                resultsControl.Focus();
			if (tabControlMain.SelectedTab == tabPageSplits)
				splitTimesControl1.Focus();
			if (tabControlMain.SelectedTab == tabPagePunchCodesChecker)
				punchCodesChecker.Focus();
            if (tabControlMain.SelectedTab == tabPageAnnouncer)
                announcerControl.Focus();
            if (tabControlMain.SelectedTab == tabPageAnnouncerRelay)
                relayAnnouncerControl.Focus();
		}
		
		/// <summary>
		/// If the connection manager is still running, the first close is cancelled and only stops
		/// it. Its callback calls Close again, which re-enters this handler for the real shutdown.
		/// </summary>
		private void MainFormFormClosing(object sender, FormClosingEventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			if (_connectionManager.Running)
			{
				e.Cancel = true;
				_connectionManager.StopAsync(() =>
					{
						CloseProgram();
					});

				return;
			}

			// The clock timer is stopped and dropped before the pages are turned off.
			if (timer != null)
			{
				timer.Stop();
				timer = null;
			}
			// The programClosing flag also turns off the online reader and both announcers, which
			// a plain stop would leave running.
			StopTabComponents(false, true);
			
			// Ends online reader processes left behind; the same call runs at startup in
			// MainFormShown.
			Utilities.KillOnlineReaderProcesses();
			Log("Program closed");
			Log("--------------");
		}

		/// <summary>
		/// Runs once the window is visible. If the constructor failed, it only closes the window.
		/// Otherwise the profile must be chosen before settings load, because the settings are read
		/// afterwards, and saved competition data is resumed last, once the pages exist.
		/// </summary>
		private void MainFormShown(object sender, EventArgs e)
		{
			if (closeImmediately)
			{
				Close();
				return;
			}

			Cursor = Cursors.WaitCursor;
			
			try
			{
				langHandler.ChangeLanguage(this, languageCode);
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
			
			Utilities.KillOnlineReaderProcesses();
			
			SelectProfile();
			LoadAllSettings();
			ChangeTabPageLanguages();
            LoadSavedCompetitionData();
			
            Cursor = Cursors.Default;
		}

		/// <summary>
		/// Profile versions are checked only for non-default profiles. With at least one of those,
		/// the user picks in a dialog; otherwise the single default profile is used. Single throws
		/// if there is not exactly one default.
		/// </summary>
		private void SelectProfile()
		{
			var profilesService = new ProfilesService(this);
			var profiles = profilesService.GetProfiles().ToList();
			profilesService.ResetProfilesIfVersionUpdated(profiles.Where(p => !p.IsDefaultProfile).ToList());

			if (profiles.Any(p => !p.IsDefaultProfile))
			{
				var dialog = new ProfileSelectionForm(profilesService);
				ChangeLanguage(dialog);
				dialog.ShowDialog();

				ObriRio.UtilityClasses.Profiles.Profiles.RaceClientProfile = dialog.SelectedProfile;
			}
			else
			{
				ObriRio.UtilityClasses.Profiles.Profiles.RaceClientProfile = profiles.Single(p => p.IsDefaultProfile);
			}
		}

		/// <summary>
		/// Resumes a competition saved by an earlier run. The pages start on the saved data, the UI
		/// switches to connected mode, and the connection manager reconnects to the stored server
		/// address.
		/// </summary>
		private void LoadSavedCompetitionData()
		{
			if (_connectionManager.Running)
				return;

			if (LoadLocalDatabase())
			{
				// The day must exist before ShowCurrentCompetitionInformationOnUI, which reads it
				// for multi-day events.
				Database.CurrentCompetitionDay = Day.CreateDay(_currentLocalDb.competitionId, _currentLocalDb.competitionId, this);
				currentServerIp = _currentLocalDb.serverIpAddress;
				ShowCurrentCompetitionInformationOnUI();
				StartTabComponents();
				EnableUI(false);
				StartConnectionManager(GetString("LOCAL_DATABASE_LOADED.Text"));

				// Restores a lock saved in the lock file by passing Lock as the callback.
				_locker.ReadCurrentLockFile(Lock);
			}
		}

		/// <summary>
		/// Describes this client to the server. Its DataStatus is always a new empty object; the
		/// current timestamps are supplied later through GetDataStatus.
		/// </summary>
		private Client GetClient()
		{
			return new Client
				{
                    ClientName = _appName,
                    ClientVersion = "4.9.2.2025",
					DataTypes = GetDataOfInterest(),
					ClientServices = GetClientServices(),
					DataStatus = new ClientDataStatus()
				};
		}

		/// <summary>
		/// A bit set sent to the server. 1 and 2 are always set, and 4 is added when any results,
		/// announcer or results board page is shown. Example: finish and results pages give 7, and
		/// finish only gives 3.
		/// </summary>
		private int GetDataOfInterest()
		{
			int interestingData = 1 + 2;
			
			if (tabControlMain.Contains(tabPagobriRio) || tabControlMain.Contains(tabPageAnnouncer) || tabControlMain.Contains(tabPageAnnouncerRelay) || tabControlMain.Contains(tabPagobriRioBoard))
				interestingData = interestingData + 4;
		
			return interestingData;
		}

		/// <summary>
		/// Lists the captions of the pages currently in the tab control, joined by commas. The
		/// captions are the localized page texts, so two pages give something like
		/// "caption1,caption2".
		/// </summary>
		private string GetClientServices()
		{
			List <string> services = new List<string>();
			if (tabControlMain.Contains(tabPageFinish))
				services.Add(tabPageFinish.Text);

			if (tabControlMain.Contains(tabPageRepair))
				services.Add(tabPageRepair.Text);

            if (tabControlMain.Contains(tabPageRelayRepair))
                services.Add(tabPageRelayRepair.Text);

			if (tabControlMain.Contains(tabPageAnnouncer))
				services.Add(tabPageAnnouncer.Text);

            if (tabControlMain.Contains(tabPageAnnouncerRelay))
                services.Add(tabPageAnnouncerRelay.Text);

			if (tabControlMain.Contains(tabPageOnline))
				services.Add(tabPageOnline.Text);

			if (tabControlMain.Contains(tabPagePunchCodesChecker))
				services.Add(tabPagePunchCodesChecker.Text);

			if (tabControlMain.Contains(tabPagobriRio))
				services.Add(tabPagobriRio.Text);

			if (tabControlMain.Contains(tabPagobriRioBoard))
				services.Add(tabPagobriRioBoard.Text);

			if (tabControlMain.Contains(tabPageSplits))
				services.Add(tabPageSplits.Text);
			
			return string.Join(",", services);
		}

		/// <summary>
		/// File.Delete does not fail for a missing file. Other errors are traced, and the in-memory
		/// copy is cleared in every case.
		/// </summary>
		private void RemoveLocalDatabase()
		{
			string fileName = Application.StartupPath + @"\localcompetition.bin";
			try
			{
				File.Delete(fileName);
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
			}
			_currentLocalDb = null;
		}

		/// <summary>
		/// Starts the relay repair control when its page is shown and a competition is open. If the
		/// competition is not a relay, it swaps the page back to the normal repair page.
		/// </summary>
		private void StartRelayRepairTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "")  // ei ole kisaa avattu
				return;
			if (tabControlMain.TabPages.Contains(tabPageRelayRepair))
			{
				if(_currentLocalDb.competitionType != Competition.COMPETITION_TYPE_RELAY)
				{
					SwitchToRepairClient();
				    return;
				}
				// Prevents a second TurnClientOn when the page is restarted, for example after a
				// database update.
				if(relayRepairControl.IsRunning)
					return;
			   // tabPageRelayRepair avattu
				string retStr = relayRepairControl.TurnClientOn(_currentLocalDb, currentServerIp);

				// A non-empty string from TurnClientOn is an error text for the user.
				if (retStr != "")
				{
					bool enterLock = false;
					// The lock is only tried, never waited for. The message box appears whether or
					// not the lock was taken, and the lock is released only if this call took it.
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartRelayRepairTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("REPAIR_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartRelayRepairTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Precondition: the repair page is in the tab control, since its index is reused for the
		/// inserted relay page. The selected index is saved and restored so the same position stays
		/// selected after the swap.
		/// </summary>
		private void SwitchToRelayRepairClient()
		{
			this.repairControl.TurnClientOff(true);
			int index = tabControlMain.SelectedIndex;

			int tagesIndex = tabControlMain.TabPages.IndexOf(this.tabPageRepair);
			this.tabControlMain.TabPages.Remove(this.tabPageRepair);
			if (!tabControlMain.TabPages.Contains(this.tabPageRelayRepair))
				this.tabControlMain.TabPages.Insert(tagesIndex, this.tabPageRelayRepair);

			tabControlMain.SelectedIndex = index;
			StartRelayRepairTabPage();
		}

		/// <summary>
		/// Mirror of SwitchToRelayRepairClient: it turns off the relay control, puts the repair
		/// page in the relay page's slot, and starts the normal repair control.
		/// </summary>
		private void SwitchToRepairClient()
		{
			this.relayRepairControl.TurnClientOff(true);
			int index = tabControlMain.SelectedIndex;

			int tagesIndex = tabControlMain.TabPages.IndexOf(this.tabPageRelayRepair);
			this.tabControlMain.TabPages.Remove(this.tabPageRelayRepair);

			if (!tabControlMain.TabPages.Contains(this.tabPageRepair))
				this.tabControlMain.TabPages.Insert(tagesIndex, this.tabPageRepair);

			tabControlMain.SelectedIndex = index;
			StartRepairTabPage();
		}

		/// <summary>
		/// Covers four cases. With the repair page shown, a relay competition swaps to the relay
		/// page and anything else starts the repair control. With only the relay page shown, a
		/// non-relay competition swaps back and a relay competition starts the relay control.
		/// </summary>
		private void StartRepairTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;
			
            if (tabControlMain.TabPages.Contains(tabPageRepair))
			{
                if (_currentLocalDb.competitionType == Competition.COMPETITION_TYPE_RELAY)
                {
                    SwitchToRelayRepairClient();
                    return;
                }
                if(repairControl.IsRunning)
					return;
			   // tabPageRepair avattu
				string retStr = repairControl.TurnClientOn(_currentLocalDb, currentServerIp);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartRepairTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("REPAIR_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartRepairTabPage() exit");
						}
					}
				}
			}
            else
            {
                // Reached when the repair page is absent, which covers the case where an earlier
                // relay competition left the relay page in its slot.
                if (_currentLocalDb.competitionType != Competition.COMPETITION_TYPE_RELAY) // tabpage not open
                {
                    // if prereadControl is open it should be switch to repairControl
                    if (tabControlMain.TabPages.Contains(tabPageRelayRepair))
                    {
                        SwitchToRepairClient();
                    }
                }
                else
                {
                    if (tabControlMain.TabPages.Contains(tabPageRelayRepair))
                    {
                        StartRelayRepairTabPage();
                    }
                }
            }
		}
		
		/// <summary>
		/// Starts the results control with the print layouts and the startup path, unless it is
		/// already running; any error text is shown to the user.
		/// </summary>
		private void StartResultsTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;
			 
			if (tabControlMain.TabPages.Contains(tabPagobriRio))
			{
				if(resultsControl.IsRunning)
					return;
				// tabPagobriRio avattu
                string retStr = resultsControl.TurnClientOn(_currentLocalDb, Application.StartupPath, printLayouts, currentServerIp);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartResultsTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("RESULTS_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartResultsTabPage() exit");
						}
					}
				}
			}
		}

        /// <summary>
        /// Like the results page, but the results board receives the server address before the
        /// print layouts.
        /// </summary>
        private void StartResultsBoardTabPage()
        {
            if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
                return;

            if (tabControlMain.TabPages.Contains(tabPagobriRioBoard))
            {
                if (resultsBoardControl.IsRunning)
                    return;
                // tabPagobriRioBoard avattu
                string retStr = resultsBoardControl.TurnClientOn(_currentLocalDb, Application.StartupPath, currentServerIp, printLayouts);

                if (retStr != "")
                {
                    bool enterLock = false;
                    if (System.Threading.Monitor.TryEnter(competitionLockObject))
                    {
                        enterLock = true;
                        TraceLog("StartResultsBoardTabPage() enter");
                    }
                    try
                    {
                        Utilities.OkMessageBox(GetString("RESULTS_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (enterLock)
                        {
                            System.Threading.Monitor.Exit(competitionLockObject);
                            TraceLog("StartResultsBoardTabPage() exit");
                        }
                    }
                }
            }
        }

		/// <summary>
		/// No running check here, so every call passes the competition and the Online folder under
		/// the startup path to TurnClientOn again.
		/// </summary>
		private void StartOnlineTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;
			
            if (tabControlMain.TabPages.Contains(tabPageOnline))
			{
				string retStr = onlineReader1.TurnClientOn(_currentLocalDb, currentServerIp, Application.StartupPath + @"\Online", Application.StartupPath);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartOnlineTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("ERROR_IN_ONLINE_TAB.Text") + " " + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartOnlineTabPage() exit");
						}
					}
				}
			}
		}
		
        /// <summary>
        /// Announcer counterpart of SwitchToRelayRepairClient: it turns off the normal announcer,
        /// puts the relay page in its slot, and starts the relay announcer.
        /// </summary>
        private void SwitchToRelayAnnouncerClient()
		{
            this.announcerControl.TurnClientOff();
			int index = tabControlMain.SelectedIndex;

            int tagesIndex = tabControlMain.TabPages.IndexOf(this.tabPageAnnouncer);
            this.tabControlMain.TabPages.Remove(this.tabPageAnnouncer);

            if (!tabControlMain.TabPages.Contains(this.tabPageAnnouncerRelay))
                this.tabControlMain.TabPages.Insert(tagesIndex, this.tabPageAnnouncerRelay);

			tabControlMain.SelectedIndex = index;
            StartRelayAnnouncerTabPage();
		}

        /// <summary>
        /// Reverse swap for a non-relay competition: the relay page gives its slot back to the
        /// normal announcer page.
        /// </summary>
        private void SwitchToAnnouncerClient()
		{
            this.relayAnnouncerControl.TurnClientOff();
			int index = tabControlMain.SelectedIndex;

            int tagesIndex = tabControlMain.TabPages.IndexOf(this.tabPageAnnouncerRelay);
            this.tabControlMain.TabPages.Remove(this.tabPageAnnouncerRelay);

            if (!tabControlMain.TabPages.Contains(this.tabPageAnnouncer))
                this.tabControlMain.TabPages.Insert(tagesIndex, this.tabPageAnnouncer);

			tabControlMain.SelectedIndex = index;
            StartAnnouncerTabPage();
		}

		/// <summary>
		/// Chooses between the normal and relay announcer in the same four cases as
		/// StartRepairTabPage. Outsider settings are read fresh from the settings on each start.
		/// </summary>
		private void StartAnnouncerTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;

			if (tabControlMain.TabPages.Contains(tabPageAnnouncer))
			{
				// tabPageAnnouncer avattu
                if (_currentLocalDb.competitionType == Competition.COMPETITION_TYPE_RELAY)
                {
                    SwitchToRelayAnnouncerClient();
                    return;
                }

                bool includeOutsiders = false;
                string outsidersText = "";
                ReadOutsidersSettings(out includeOutsiders, out outsidersText);

                string retStr = announcerControl.TurnClientOn(_currentLocalDb, currentServerIp, Application.StartupPath, printLayouts, includeOutsiders, outsidersText);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
					}
					try
					{
						Utilities.OkMessageBox(GetString("ERROR_IN_ANNOUNCER_TAB.Text") + " " + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
						}

					}
				}
			}
            else
            {
                if (_currentLocalDb.competitionType != Competition.COMPETITION_TYPE_RELAY) // tabpage not open
                {
                    if (tabControlMain.TabPages.Contains(tabPageAnnouncerRelay))
                    {
                        SwitchToAnnouncerClient();
                    }
                }
                else
                {
                    if (tabControlMain.TabPages.Contains(tabPageAnnouncerRelay))
                    {
                        StartRelayAnnouncerTabPage();
                    }
                }
            }
		}

        /// <summary>
        /// Starts the relay announcer for relay competitions and swaps back to the normal announcer
        /// otherwise. Unlike the announcer, it has no running check.
        /// </summary>
        private void StartRelayAnnouncerTabPage()
        {
            if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
                return;

            if (tabControlMain.TabPages.Contains(tabPageAnnouncerRelay))
            {
                if (_currentLocalDb.competitionType != Competition.COMPETITION_TYPE_RELAY)
                {
                    SwitchToAnnouncerClient();
                    return;
                }
                bool includeOutsiders = false;
                string outsidersText = "";
                ReadOutsidersSettings(out includeOutsiders, out outsidersText);
                string retStr = relayAnnouncerControl.TurnClientOn(_currentLocalDb, currentServerIp, Application.StartupPath, printLayouts, includeOutsiders, outsidersText);

                if (retStr != "")
                {
                    bool enterLock = false;
                    if (System.Threading.Monitor.TryEnter(competitionLockObject))
                    {
                        enterLock = true;
                    }
                    try
                    {
                        Utilities.OkMessageBox(GetString("ERROR_IN_ANNOUNCER_TAB.Text") + " " + retStr, MessageBoxIcon.Asterisk);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (enterLock)
                        {
                            System.Threading.Monitor.Exit(competitionLockObject);
                        }

                    }
                }
            }
        }

		/// <summary>
		/// Starts the card reader at the finish if its page is shown and the reader is not yet on;
		/// any error text is shown to the user.
		/// </summary>
		private void StartFinishTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;
			
            if (tabControlMain.TabPages.Contains(tabPageFinish))
			{
				if(cardReaderControl.IsReaderRunning)
					return;
				// tabPageFinish avattu
				string retStr = cardReaderControl.TurnReaderOn(_currentLocalDb, currentServerIp, Application.StartupPath);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartFinishTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("CARDREADER_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartFinishTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts the punch code checker if its page is shown and the reader is not on; this
		/// control gets no server address.
		/// </summary>
		private void StartPunchCodesSplitsTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "") // ei ole kisaa avattu
				return;
			if (tabControlMain.TabPages.Contains(tabPagePunchCodesChecker))
			{
				if (punchCodesChecker.IsReaderRunning)
                    return;
                // tabPagePunchCodesChecker avattu
				string retStr = punchCodesChecker.TurnClientOn(_currentLocalDb, Application.StartupPath);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartPunchCodesSplitsTabPage() enter");
					}
					try
					{
						Utilities.OkMessageBox(GetString("PUNCHES_TAB_CANNOT_BE_STARTED.Text") + retStr, MessageBoxIcon.Asterisk);
					}
					catch
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartPunchCodesSplitsTabPage() exit");
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Starts the split times control if its page is shown and it is not already running.
		/// </summary>
		private void StartSplitsTabPage()
		{
			if (_currentLocalDb == null || currentServerIp == "")  // ei ole kisaa avattu
				return;
			if (tabControlMain.TabPages.Contains(tabPageSplits))
			{
				if (splitTimesControl1.IsRunning)
					return;
				string retStr = splitTimesControl1.TurnClientOn(_currentLocalDb, currentServerIp, Application.StartupPath);

				if (retStr != "")
				{
					bool enterLock = false;
					if (System.Threading.Monitor.TryEnter(competitionLockObject))
					{
						enterLock = true;
						TraceLog("StartsSplitsTabPage() enter");
					}
					try
					{
					}
					finally
					{
						if (enterLock)
						{
							System.Threading.Monitor.Exit(competitionLockObject);
							TraceLog("StartSplitsTabPage() exit");
						}
					}
				}
			}
		}

		/// <summary>
		/// Called once the local data exists. Repair and announcer starts may swap pages, so focus
		/// is set only after all starts.
		/// </summary>
		private void StartTabComponents()
		{
			StartFinishTabPage();
			StartPunchCodesSplitsTabPage();
			StartResultsTabPage();
            StartResultsBoardTabPage();
			StartRepairTabPage();
			StartSplitsTabPage();
			StartOnlineTabPage();
            StartAnnouncerTabPage();

			SetFocusToRightTabControl();
		}

		/// <summary>
		/// The reader, results, repair and split controls are always turned off. The online reader
		/// and both announcers are turned off only when the competition closes or the program
		/// exits.
		/// </summary>
		private void StopTabComponents(bool competitionClosed, bool programClosing)
		{
			cardReaderControl.TurnReaderOff();
			punchCodesChecker.TurnClientOff();
			resultsControl.TurnClientOff(competitionClosed, programClosing);
			resultsBoardControl.TurnClientOff();
			repairControl.TurnClientOff(competitionClosed);
			relayRepairControl.TurnClientOff(competitionClosed);
            splitTimesControl1.TurnClientOff();
			if (competitionClosed || programClosing)
				onlineReader1.TurnClientOff();
			if (competitionClosed || programClosing)
                announcerControl.TurnClientOff();
			if (competitionClosed || programClosing)
                relayAnnouncerControl.TurnClientOff();
		}

		/// <summary>
		/// Gives keyboard focus to the control of the selected page for the five pages that take
		/// typed input here.
		/// </summary>
		private void SetFocusToRightTabControl()
		{
			if (tabControlMain.SelectedTab == tabPageFinish)
				cardReaderControl.Focus();
			if (tabControlMain.SelectedTab == tabPagobriRio)
                resultsControl.Focus();
			if (tabControlMain.SelectedTab == tabPageSplits)
				splitTimesControl1.Focus();
			if (tabControlMain.SelectedTab == tabPageAnnouncer)
                announcerControl.Focus();
			if (tabControlMain.SelectedTab == tabPageAnnouncerRelay)
                relayAnnouncerControl.Focus();
		}

		/// <summary>
		/// Returns an empty string when the dialog is cancelled or fails. Port and _appName change
		/// only when the user confirms with OK.
		/// </summary>
		private string QueryIpAddress()
		{
			string ipaddress = "";
			
			IpForm ipform = null;
			try
			{
				ipform = new IpForm(langHandler, languageCode);
				langHandler.ChangeLanguage(ipform, languageCode);	
				
				if (ipform.ShowDialog() == DialogResult.OK)
				{
					ipaddress = ipform.IpAddress;
					port = ipform.Port;
                    _appName = ipform.AppName; 
				}
			}
			catch(Exception e)
			{
				ErrorHandler.Trace(e);
				Log("QueryIpAddress() failed: " + e.Message);
			}

			return ipaddress;
		}

	    /// <summary>
	    /// Applies a lock state on top of EnableUI: closing, the database test and the micro tool
	    /// are disabled while locked, so a locked client cannot close the competition.
	    /// </summary>
	    private void Lock(bool lockUi)
	    {
	        toolStripMenuItemCloseCompetition.Enabled = !lockUi;
	        ToolStripMenuItemTestDatabaseAccess.Enabled = !lockUi;
	        toolStripMenuItemObriRioMicro.Enabled = !lockUi;
	        locked = lockUi;
	    }

	    /// <summary>
	    /// Ignored while connected. The database check runs first, so a server whose database
	    /// cannot be read and written back is never connected to. Only after that does the UI
	    /// switch to connected mode.
	    /// </summary>
	    private void ToolStripMenuItemConnectToCompetitionClick(object sender, EventArgs e)
		{
			if (_connectionManager.Running)
				return;
			
			string ip = QueryIpAddress();
			if (!string.IsNullOrWhiteSpace(ip))
			{
				Cursor = Cursors.WaitCursor;
				currentServerIp = ip;

				if (!DatabaseAccessAvailable())
				{
					Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("CANNOT_CONNECT_TO_DATABASE.Text"), MessageBoxIcon.Hand);
					return;
				}
				
				StartConnectionManager(GetString("WAITING_FOR_CONNECTION.Text"));
				EnableUI(false);
				Log("- Connect To Competition -");
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Ignored when no competition is open. The wait cursor is reset in CleanupCompetition,
		/// once the asynchronous stop has finished.
		/// </summary>
		private void ToolStripMenuItemCloseCompetitionClick(object sender, EventArgs e)
		{
			if (!_connectionManager.Running)
				return;
			
			Cursor = Cursors.WaitCursor;

			CloseCompetition("");
			Log("- Close Competition -");
		}

		private void ToolStripMenuItemExitClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only available while disconnected. After OK, only the changed groups are reloaded. A COM
		/// port change reloads the card reader, split and punch settings, since all three read the
		/// same port.
		/// </summary>
		private void ToolStripMenuItemSettingsClick(object sender, EventArgs e)
		{
			if (_connectionManager.Running)
				return;
			
			try
			{
				var settingsForm = new SettingsForm(langHandler, languageCode, this);
				langHandler.ChangeLanguage(settingsForm, languageCode);
						
				if (settingsForm.ShowDialog() == DialogResult.OK)
				{
					if (settingsForm.ColorChanged) 
					{
						LoadColorSettings();
					}

					if (settingsForm.CardReaderChanged || settingsForm.ComChanged) 
					{
						LoadCardReaderSettings();
					}

					if (settingsForm.SplitTimesChanged || settingsForm.ComChanged) 
					{
						LoadSplitsSettings();
					}

					if (settingsForm.RepairChanged) 
					{
						LoadRepairSettings();
					}

					if (settingsForm.ComChanged)
					{
						LoadPunchesSettings();
					}

					if (settingsForm.OnlineChanged)
					{
						LoadOnlineSettings();
					}
				    if (settingsForm.OutsidersChanged)
				    {
				        LoadOutsidersSettings();
				    }
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(121, ex);
			}
		}

		/// <summary>
		/// Re-reads visibleTabs after the dialog and rebuilds the pages. This is only allowed while
		/// disconnected, so no page control needs restarting.
		/// </summary>
		private void ToolStripMenuItemProgramsClick(object sender, EventArgs e)
		{
			if (_connectionManager.Running)
				return;
			try
			{
				ProgramsForm programsForm = null;
				try
				{
					programsForm = new ProgramsForm(langHandler, languageCode);
					langHandler.ChangeLanguage(programsForm, languageCode);	
				}
				catch (Exception ex)
				{
					ErrorHandler.ReportError(110, ex);
					return;
				}
				if (programsForm.ShowDialog() == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;

					string tabsToShowStr = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings().GetSection(SETTINGS_TABS_SECTION).GetEntryValue(SETTINGS_TABS_SECTION_VISIBLE_TABS, ""); 
					if (tabsToShowStr == "")
					{
						Cursor = Cursors.Default;
						ErrorHandler.ReportError(122);
						return;
					}

					int tabsToShow = Convert.ToInt32(tabsToShowStr);
					ShowTabs(tabsToShow);
					langHandler.ChangeLanguage(this, languageCode);

					Cursor = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				ErrorHandler.ReportError(97, ex);
			}
		}
		
		/// <summary>
		/// Reads the competition and writes it back unchanged, so both read and write access are
		/// tested. Returns false, with the reason logged, on any exception.
		/// </summary>
		public bool DatabaseAccessAvailable()
		{
			try
			{
				var access = new CompetitionDatabase(currentServerIp);
				Competition c = access.GetCompetition();
				access.ModifyCompetition(c);
				return true;
			}
			catch (Exception ex)
			{
				Log("DatabaseAccessAvailable : " + ex.Message);	
			}
			return false;
		}
#region ToolStripMenuItemTestDatabaseAccess

		/// <summary>
		/// Delegate type used to marshal the bool overload onto the form thread and get its result
		/// back.
		/// </summary>
		public delegate bool DoTestDatabaseAccess(bool reportOnlyFailure);
		public bool TestDatabaseAccess()
		{
			return TestDatabaseAccess(false);
		}
		/// <summary>
		/// Runs on the form thread, re-invoking itself from the worker thread. Returns false
		/// without any message when the competition lock is held. Otherwise it shows the result,
		/// unless only failures are to be reported, and re-enables the menu item.
		/// </summary>
		public bool TestDatabaseAccess(bool reportOnlyFailure)
		{
			if (InvokeRequired)
			{
				return (bool)Invoke(new DoTestDatabaseAccess(TestDatabaseAccess), reportOnlyFailure);
			}

			if (!System.Threading.Monitor.TryEnter(competitionLockObject))
				return false;
			try
			{
				var access = new CompetitionDatabase(currentServerIp);
				Competition c = access.GetCompetition();
				access.ModifyCompetition(c);
				Cursor = Cursors.Default;
				if (!reportOnlyFailure)
					Utilities.OkMessageBox(GetString("DATABASE_ACCESS_OK.Text"), MessageBoxIcon.Asterisk);
			}
			catch
			{
				Cursor = Cursors.Default;
				Utilities.OkMessageBox(GetString("DATABASE_ACCESS_FAILED.Text"), MessageBoxIcon.Hand);
			}
			finally
			{
				System.Threading.Monitor.Exit(competitionLockObject);
			}
			ToolStripMenuItemTestDatabaseAccess.Enabled = true;
			Cursor = Cursors.Default;
			return true;
		}
		/// <summary>
		/// The item stays disabled and the cursor waits until the test ends. The test runs on a
		/// background thread, which it immediately marshals back to the form thread.
		/// </summary>
		private void ToolStripMenuItemTestDatabaseAccess_Click(object sender, EventArgs e)
		{
			ToolStripMenuItemTestDatabaseAccess.Enabled = false;
			Cursor = Cursors.WaitCursor;
			new Thread((new FunctionCaller(TestDatabaseAccess)).StartCalling) { IsBackground = true }.Start();
		}
		#endregion

		/// <summary>
		/// Opens the micro tool as a modal dialog with the current language applied.
		/// </summary>
		private void toolStripMenuItemObriRioMicro_Click(object sender, EventArgs e)
		{
			ObriRioMicroForm obriRioMicro = new ObriRioMicroForm(this);
			ChangeLanguage(obriRioMicro);
			obriRioMicro.ShowDialog();
		}

		/// <summary>
		/// When locked, only the code that created the lock unlocks it and deletes the lock file.
		/// When unlocked, a positive code locks the UI and stores the code in a new lock file. Zero
		/// or empty input does nothing.
		/// </summary>
		private void toolStripMenuItemLock_Click(object sender, EventArgs e)
		{
		    InputDialog lockKeyDialog = new InputDialog(GetString("ENTER_LOCK_CODE.Text"));
		    lockKeyDialog.Numeric = true;

		    if (locked)
		    {
		        if (lockKeyDialog.ShowDialog() == DialogResult.OK)
		        {
	                string lockKey = lockKeyDialog.InputValue;
		            if (lockKey != "" && Convert.ToInt32(lockKey) == _locker.CurrentLockKey)
		            {
                        Lock(false);
                        _locker.DeleteLockFile();
		            }
		        }
		    }
		    else
		    {
		        if (lockKeyDialog.ShowDialog() == DialogResult.OK)
		        {
		            string lockKey = lockKeyDialog.InputValue;
		            if (lockKey != "")
		            {
		                int numLockKey = Convert.ToInt32(lockKey);
		                if (numLockKey > 0)
		                {
                            Lock(true);
                            _locker.CreateLockFile(numLockKey);
		                }
		            }
		        }
		    }
		}

		/// <summary>
		/// Opens profile management with a service that uses this form as its language provider.
		/// </summary>
		private void toolStripMenuItemProfiles_Click(object sender, EventArgs e)
		{
			var dialog = new ManageProfilesForm(new ProfilesService(this), this);
			ChangeLanguage(dialog);
			dialog.ShowDialog();
		}
		
		/// <summary>
		/// Only while disconnected. It zips the log files from the startup folder and the Firebird
		/// installation path into the chosen file.
		/// </summary>
		private void toolStripMenuItemCollectLogFiles_Click(object sender, EventArgs e)
		{
			if (_connectionManager.Running)
				return;

			try
			{
				var saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Zip (*.zip)|*.zip";
				saveFileDialog.CheckPathExists = true;
				saveFileDialog.OverwritePrompt = true;
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;
					string firebirdInstallationPath = new FireBirdProvider(null, null).GetInstallationPath();
					LogsCollector.CollectLogFiles(Application.StartupPath, saveFileDialog.FileName, firebirdInstallationPath);
					Cursor = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				Log("toolStripMenuItemCollectLogFiles_Click(): " + ex.Message);
			}
		}
		
		/// <summary>
		/// If the help for the current language fails to open, it tries the English help once, and
		/// then traces the first error.
		/// </summary>
		private void ToolStripMenuItemHelpClick(object sender, EventArgs e)
		{
			try 
			{
				Help.ShowHelp(null, Utilities.HelpPath(languageCode), "source/raceclient/overview.htm");
			} 
			catch (Exception exc)
			{
				if (languageCode != "en")
				{
					try 
					{
						Help.ShowHelp(null, Utilities.HelpPath("en"), "source/raceclient/overview.htm");
					}
					catch
					{
					}
				}
				
				ErrorHandler.Trace(exc);
			}
		}
		
		/// <summary>
		/// Shows the about text only while disconnected.
		/// </summary>
		private void ToolStripMenuItemAboutClick(object sender, EventArgs e)
		{
			if (_connectionManager.Running)
				return;
			Utilities.OkMessageBox(Utilities.GetAboutBoxText(), MessageBoxIcon.Asterisk);
		}

#region Logging
		
		/// <summary>
		/// Log file name is the year, the two-digit month and the two-digit day, then _RaceClient_
		/// and the version string, so single-digit months and days get a leading zero. It sits in
		/// the log folder under the startup path, and each entry has a date prefix.
		/// </summary>
		private void PrepareLogging()
		{
			try
			{
				FileAppender appender = new FileAppender();
				appender.AppendToFile = true;
				appender.Encoding = Encoding.Default;
				DateTime now = DateTime.Now;
				string fileRelPath = @"\log\" + string.Format("{2}{1:00}{0:00}_RaceClient_{3}.log", now.Day, now.Month, now.Year, "4.9.2.2025");
				appender.File = Application.StartupPath + fileRelPath;
				appender.Layout = new log4net.Layout.PatternLayout("%date %message%newline");
				appender.ActivateOptions();
				BasicConfigurator.Configure(appender);
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
			}						
		}
		
		/// <summary>
		/// Logging errors are swallowed, so a failing log never interrupts card reading or server
		/// callbacks.
		/// </summary>
		private void WriteLog(string message)
		{
			Monitor.Enter(logLockObject);
			try
			{
				log.Info(message);
			}
			catch (Exception )
			{
			}
			finally
			{
				Monitor.Exit(logLockObject);
			}
		}

		#region ILogProvider Members
		public void Log(string error)
		{
			WriteLog(error);			
		}

		public void FireLog(string message)
		{
			WriteLog(message);
		}

		/// <summary>
		/// Produces "Type::Method() : message" when there is an exception, and "Type::Method()"
		/// otherwise.
		/// </summary>
		public void Log(MethodBase method, Exception ex)
		{
			if(ex != null)
			{
				FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);							
			}
			else
			{
				FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
			}
		}

		public void TraceLog(string log)
		{
		}

		private void CardReaderControlLogEvent(object sender, CardReaderEventArgs e)
		{
			WriteLog(e.errorText);
		}

		private void CardReaderControlCardWrittenToDatabase(object sender, CardReaderEventArgs e)
		{
			WriteLog("Card " + e.errorText + " written to database");
		}

		private void CardReaderControlNoConnectionEvent(object sender, CardReaderEventArgs e)
		{
			WriteLog("No connection to database while writing card " + e.errorText);
            ShowServerStatusText(GetString("NO_CONNECTION_WHILE_WRITING_CARD.Text") + e.errorText);
		}

		/// <summary>
		/// A card read switches to the finish page and focuses its control, even if another page
		/// was open.
		/// </summary>
		private void CardReaderControlCardReadEvent(object sender, CardReaderEventArgs e)
		{
			if (tabControlMain.SelectedTab != tabPageFinish)
				tabControlMain.SelectedTab = tabPageFinish;

			cardReaderControl.Focus();
		}

		/// <summary>
		/// A critical card reader error ends the competition and shows the localized reason after
		/// cleanup.
		/// </summary>
		void cardReaderControl_ShutDownRequestEvent(object sender, CardReaderEventArgs e)
		{
			WriteLog("Card Reader Shutdown Request ." + e.errorText);

			CloseCompetition(GetString("CRITICAL_ERROR_WHILE_READING_CARD.Text"));
		}

		#endregion

		#endregion //Logging


		private void onlineReader1_LogEvent(object sender, OnlineEventArgs e)
		{
			WriteLog(e.errorText);
		}

		#region resultsControl events

		private void resultsControl_LogEvent(object sender, ResultsEventArgs e)
		{
			WriteLog(e.errorText);
		}

		#endregion

		#region repairControl events
		private void repairControl_LogEvent(object sender, ObriRio.RepairClient.RepairEventArgs e)
		{
			WriteLog(e.errorText);
		}
        private void relayRepairControl_LogEvent(object sender, ObriRio.RepairClient.RepairEventArgs e)
        {
            WriteLog(e.errorText);
        }
        #endregion

        #region punchCodesChecker events

        private void punchCodesChecker_LogEvent(object sender, PunchesCheckerEventArgs e)
		{
			WriteLog(e.errorText);
		}

		#endregion

		#region splitTimesControl1 events

		private void splitTimesControl1_LogEvent(object sender, SplitTimesEventArgs e)
		{
			WriteLog(e.errorText);
		}

		#endregion

		#region announcerControl events

		private void announcerControl_LogEvent(object sender, AnnouncerEventArgs e)
		{
			WriteLog(e.errorText);
		}

        /// <summary>
        /// The announcer passes the wanted full-screen state; the relay announcer and results board
        /// handlers only toggle it.
        /// </summary>
        private void announcerControl_RequestForFullScreen(object sender, AnnouncerEventArgs e)
		{
			DoFullScreen(e.fullScreen);
		}

		#endregion

        #region resultsBoardControl events

        private void resultsBoardControl_LogEvent(object sender, ResultsBoardControl.ResultsBoardEventArgs e)
        {
            WriteLog(e.errorText);
        }

        private void resultsBoardControl_RequestForFullScreen(object sender, ResultsBoardControl.ResultsBoardEventArgs e)
        {
            DoFullScreen();
        }

        #endregion

		#region Languages

		/// <summary>
		/// Each menu item keeps its language code in Tag. A null translation table leaves the
		/// submenu empty. The local languageCode hides the field, so the check against
		/// this.languageCode marks the current language.
		/// </summary>
		private void LoadAvailableTranslationsToMenu()
		{
			if (langHandler != null) 
			{
				Hashtable availableTranslations = langHandler.GetAvailableTranslations();
				if (availableTranslations == null) 
				{
					// ei ole käännöksiä saatiollavissa kuin englanti
					return;
				}

				foreach (DictionaryEntry lang in availableTranslations) 
				{
					string languageCode = (string) lang.Key;
					string languageName = (string) lang.Value;

					try 
					{
						ToolStripMenuItem tsmiLangName = new ToolStripMenuItem();
						tsmiLangName.Text = languageName;
						tsmiLangName.Tag = languageCode;
						if (languageCode == this.languageCode) 
						{
							tsmiLangName.Checked = true;	
						}

						tsmiLangName.Click += new EventHandler(MenuItemLanguageClick);
						toolStripMenuItemLanguages.DropDownItems.Add(tsmiLangName);
					}
					catch (Exception ex) 
					{
						ErrorHandler.Trace(ex);
					}
				}
			}
		}

		/// <summary>
		/// Checks the clicked language, saves it to language.ini, and then re-translates the UI. If
		/// applying the language fails, only the checkmarks return to the previous language.
		/// </summary>
		private void MenuItemLanguageClick(object sender, EventArgs e)
		{
			string lastLangCode = languageCode;

			try 
			{
				ToolStripMenuItem tsmiClickedLang = (ToolStripMenuItem) sender;
				languageCode = (string) tsmiClickedLang.Tag;
				
				foreach (ToolStripMenuItem tsmiLang in toolStripMenuItemLanguages.DropDownItems) 
				{
					if ((string) tsmiLang.Tag == languageCode)
						tsmiLang.Checked = true;
					else
						tsmiLang.Checked = false;
				}

				try
				{
					ObriRio.SettingsHandler.Settings languageSettings = new ObriRio.SettingsHandler.Settings(true, Application.StartupPath + @"\language.ini");
					Section languageSection = languageSettings.GetSection("language");
					languageSection.SetEntryValue("code", languageCode);
				}
				catch (Exception ex)
				{
					ErrorHandler.Trace(ex);
				}
			} 
			catch (Exception exc) 
			{
				ErrorHandler.ReportError(28, exc);
				return;
			}

			if (!ChangeUiLanguage(languageCode))
			{
				// change back:
				foreach (ToolStripMenuItem tsmiLang in toolStripMenuItemLanguages.DropDownItems) 
				{
					if ((string) tsmiLang.Tag == lastLangCode)
						tsmiLang.Checked = true;
					else
						tsmiLang.Checked = false;
				}
			}
		}

		/// <summary>
		/// Re-translates the form, the submenu caption and every page control. Errors in the page
		/// step are ignored; a failure in the form step is reported and returns false.
		/// </summary>
		private bool ChangeUiLanguage(string languageCode)
		{
			if (langHandler != null)
			{
				try 
				{
					Cursor = Cursors.WaitCursor;
					langHandler.ChangeLanguage(this, languageCode);
					
					try
					{
						toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
						ChangeTabPageLanguages();
					}
					catch
					{
					}
				}
				catch (Exception e) 
				{
					Cursor = Cursors.Default;
					ErrorHandler.ReportError(71, e);
					return false;
				}
				Cursor = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// Most controls get the handler and code; both relay controls take this form as their
		/// language provider instead.
		/// </summary>
		private void ChangeTabPageLanguages()
		{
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

		/// <summary>
		/// Looks a name up in the Stringtable section for the current language.
		/// </summary>
		public string GetString(string name)
		{
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

		public void ChangeLanguage(Form form)
		{
			langHandler.ChangeLanguage(form, languageCode);
		}

		public string GetLanguageCode()
		{
			return this.languageCode;
		}

		/// <summary>
		/// Falls back to the key itself when no translation exists, so an untranslated entry shows
		/// its name instead of an empty text.
		/// </summary>
		public string GetFormString(string formName, string name)
		{
			string s = langHandler.GetLanguageString(formName, name, languageCode);
			if (s == "")
				s = name;
			return s;
		}

		#endregion

		/// <summary>
		/// Blocks leaving the current page while in full-screen mode.
		/// </summary>
		private void tabControlMain_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			if (fullScreen)
				e.Cancel = true;
		}

        private void relayAnnouncerControl_RequestForFullScreen(object sender, AnnouncerEventArgs e)
        {
            DoFullScreen();
        }

		#region FullScreen

		private void DoFullScreen()
		{
			DoFullScreen(!fullScreen);
		}

		/// <summary>
		/// Full-screen hides the menu row (height 0) and shrinks the data row to 19. Leaving it
		/// restores heights 25 and 150.
		/// </summary>
		private void DoFullScreen(bool fullScreen)
		{
			if (fullScreen)
			{
				tableLayoutPanelMain.RowStyles[0].Height = 0f; // menu not visible
				tableLayoutPanelMain.RowStyles[1].Height = 19f;   // table visible
				this.fullScreen = true;
			}
			else
			{
				tableLayoutPanelMain.RowStyles[0].Height = 25f; // menu visible
				tableLayoutPanelMain.RowStyles[1].Height = 150f;   // table visible
				this.fullScreen = false;
			}
		}

		#endregion

		#region IConnectionObserver Members

		/// <summary>
		/// Returns a clone of this client's status when the caller has none or ours is newer.
		/// Example: ours Updated 200 and the caller's 150 gives a clone; the caller's 200 or more
		/// returns the caller's own object.
		/// </summary>
		public ClientDataStatus GetDataStatus(ClientDataStatus currentStatus)
		{
            lock(competitionLockObject)
            {
				if (currentStatus == null || _currentDataStatus.Updated > currentStatus.Updated)
				{
					return ObjectCopier.DataContractClone(_currentDataStatus);
				}

				return currentStatus;
            }
		}
	
		/// <summary>
		/// Takes the competition lock so the label change cannot overlap a data update.
		/// </summary>
		public void ConnectionChanged(bool connected)
		{
			lock (competitionLockObject)
			{
				ShowConnectionStatus(connected);
			}
		}
		
		public void ClientWithSameNameAlreadyConnected()
		{
			lock (competitionLockObject)
			{
				ShowServerStatusText(GetString("SAME_CLIENT_ALREADY_CONNECTED.Text"));
			}
		}

		public void ServerWasStopped()
		{
			lock (competitionLockObject)
			{
				ShowServerStatusText(GetString("SERVER_WAS_STOPPED.Text"));
			}
		}

		/// <summary>
		/// Switches to the form thread and then closes the competition with the invalid-version
		/// message.
		/// </summary>
		public void InvalidVersion()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(InvalidVersion));
				return;
			}

			CloseCompetition(GetString("INVALID_VERSION.Text"));
		}

		/// <summary>
		/// Accepts only a status strictly newer than the last one, so a status arriving late or
		/// twice is ignored. An accepted status updates the labels and the timestamps the server
		/// sees through GetDataStatus.
		/// </summary>
		public void NewCompetitionStatus(CompetitionStatus status)
		{
			lock (competitionLockObject)
			{
				try
				{
					if (_currentCompetitionStatus == null || _currentCompetitionStatus.Updated < status.Updated)
					{
						UpdateCompetitionStatus(status);
						_currentCompetitionStatus = status;
						_currentDataStatus.CompetitionStatusTimeStamp = status.Updated;
						_currentDataStatus.Updated = DateTime.UtcNow.Ticks;
						WriteLog("Got new competition status " + status.Updated);
					}
				}
				catch (Exception e)
				{
					WriteLog("MainForm::NewCompetitionStatus() : " + e.Message);
				}
			}
		}

		/// <summary>
		/// The first database starts the pages through LocalDatabaseReceived. Later ones are
		/// applied only if they are newer or belong to a different competition; otherwise the
		/// status text is just cleared.
		/// </summary>
		public void NewLocalDatabase(LocalDatabase localDb)
		{
			lock (competitionLockObject)
			{
				if (_currentLocalDb == null)
				{
					LocalDatabaseReceived(localDb.CompetitionData);
					_currentDataStatus.LocalDatabaseTimeStamp = localDb.Updated;
					_currentDataStatus.Updated = DateTime.UtcNow.Ticks;
					WriteLog("Got new local db " + localDb.Updated);
				}
				else
				{
					if (localDb.Updated > _currentLocalDb.Updated || localDb.CompetitionData.IsDifferentCompetition(_currentLocalDb))
					{
						LocalDatabaseUpdated(localDb.CompetitionData);
						_currentDataStatus.LocalDatabaseTimeStamp = localDb.Updated;
						_currentDataStatus.Updated = DateTime.UtcNow.Ticks;
						WriteLog("Got new local db " + localDb.Updated);
					}
					else
					{
						ShowServerStatusText("");
					}
				}
			}
		}

		/// <summary>
		/// Only categories newer than the stored timestamp go to the result controls. Example: with
		/// category A stored at 5, an incoming A at 7 is forwarded and stored, A at 5 is dropped,
		/// and an unseen category is always forwarded.
		/// </summary>
		public void NewResults(Results results)
		{
			lock (competitionLockObject)
			{
				try
				{
					var changedResults = new Results();
					foreach (KeyValuePair<string, CategoryPrints> kv in results.CategoryResults)
					{
						if (_currentDataStatus.ResultsTimeStamps.ContainsKey(kv.Key))
						{
							if (_currentDataStatus.ResultsTimeStamps[kv.Key] < kv.Value.TimeStamp)
							{
								changedResults.CategoryResults.Add(kv.Key, kv.Value);
								_currentDataStatus.ResultsTimeStamps[kv.Key] = kv.Value.TimeStamp;
								WriteLog("Got new results " + kv.Key + " " + kv.Value.TimeStamp);
							}
						}
						else
						{
							changedResults.CategoryResults.Add(kv.Key, kv.Value);
							_currentDataStatus.ResultsTimeStamps.Add(kv.Key, kv.Value.TimeStamp);
							WriteLog("Got new results " + kv.Key + " " + kv.Value.TimeStamp);
						}
					}
					if (changedResults.CategoryResults.Any())
					{
						_currentDataStatus.Updated = DateTime.UtcNow.Ticks;

						var resuls = changedResults.CategoryResults.Values.ToList();
						resultsControl.NewResults(resuls);
						announcerControl.NewResults(resuls);
						relayAnnouncerControl.NewResults(resuls);
						resultsBoardControl.NewResults(resuls);
					}
				}
				catch (Exception e)
				{
					WriteLog("MainForm::NewResults() : " + e.Message);
				}
			}
		}

		#endregion

        #region private

		/// <summary>
		/// IPAddress.Parse throws on text that is not an IP address. The form passes itself both as
		/// the observer and as the log provider.
		/// </summary>
		private void StartConnectionManager(string statusText)
		{
			ShowServerStatusText(statusText);
			_connectionManager.Start(GetClient(), IPAddress.Parse(currentServerIp), port, this, this);
		}

		/// <summary>
		/// The cleanup runs in the callback of the asynchronous stop, after the connection manager
		/// has finished stopping.
		/// </summary>
		private void CloseCompetition(string errorMessage)
		{
			_connectionManager.StopAsync(() =>
			{
				CleanupCompetition(errorMessage);
			});
		}

		/// <summary>
		/// Runs on the form thread. It stops all pages, resets the labels, deletes the saved
		/// database and replaces the status with an empty one. The optional error message is shown
		/// only after the cleanup is done.
		/// </summary>
		private void CleanupCompetition(string errorMessage)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(CleanupCompetition), errorMessage);
				return;
			}

			StopTabComponents(true, false);
			ClearCompetitionData();
			EnableUI(true);
			ShowServerStatusText("");
			RemoveLocalDatabase();
			_currentLocalDb = null;
			_currentCompetitionStatus = null;
			_currentDataStatus = new ClientDataStatus();
			Cursor = Cursors.Default;

			if (!string.IsNullOrWhiteSpace(errorMessage))
			{
				Utilities.OkMessageBox(errorMessage, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// First database for this session: it is stored and shown, then every page control is
		/// started on the form thread.
		/// </summary>
		private void LocalDatabaseReceived(LocalCompetitionData localDb)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<LocalCompetitionData>(LocalDatabaseReceived), localDb);
				return;
			}

			UpdateLocalDb(localDb);
			ShowServerStatusText("");
			StartTabComponents();
		}

		/// <summary>
		/// The server address is written into the data before saving, so a restart can resume with
		/// the same server through LoadSavedCompetitionData.
		/// </summary>
		private void UpdateLocalDb(LocalCompetitionData localDb)
		{
			_currentLocalDb = localDb;
			_currentLocalDb.serverIpAddress = currentServerIp;
			Database.CurrentCompetitionDay = Day.CreateDay(_currentLocalDb.competitionId, _currentLocalDb.competitionId, this);
			
			ShowCurrentCompetitionInformationOnUI();
			
			SaveLocalDatabase();
		}

		private void SaveLocalDatabase()
		{
			string fileName = Application.StartupPath + @"\localcompetition.bin";
			_currentLocalDb.Save(fileName);
		}

		/// <summary>
		/// A file that exists but cannot be loaded is logged and deleted, so the next start does
		/// not fail on it again.
		/// </summary>
		private bool LoadLocalDatabase()
		{
			string fileName = Application.StartupPath + @"\localcompetition.bin";

			if (File.Exists(fileName))
			{
				try
				{
					_currentLocalDb = LocalCompetitionData.Load(fileName);
				}
				catch (Exception ex)
				{
					WriteLog("LoadSavedCompetitionData: " + ex.Message);
					RemoveLocalDatabase();
					return false;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Unlike LocalDatabaseReceived, it does not start the controls; it hands the new data to
		/// each already-created control.
		/// </summary>
		private void LocalDatabaseUpdated(LocalCompetitionData localDb)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<LocalCompetitionData>(LocalDatabaseUpdated), localDb);
				return;
			}

			UpdateLocalDb(localDb);

			onlineReader1.UpdateLocalDatabase(_currentLocalDb);
			announcerControl.UpdateLocalDatabase(_currentLocalDb);
			relayAnnouncerControl.UpdateLocalDatabase(_currentLocalDb);
			resultsControl.UpdateLocalDatabase(_currentLocalDb);
			relayRepairControl.UpdateLocalDatabase(_currentLocalDb);
			cardReaderControl.UpdateLocalDatabase(_currentLocalDb);
			punchCodesChecker.UpdateLocalDatabase(_currentLocalDb);
			resultsBoardControl.UpdateLocalDatabase(_currentLocalDb);
			repairControl.UpdateLocalDatabase(_currentLocalDb);

			ShowServerStatusText("");
		}

		/// <summary>
		/// The status line can be set from any thread; calls are re-posted to the form thread.
		/// </summary>
		private void ShowServerStatusText(string text)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(ShowServerStatusText), text);
				return;
			}

			labelStatus.Text = text;
		}

		/// <summary>
		/// The label only changes on an actual transition, so repeated reports of the same state do
		/// nothing. Becoming connected also clears the status line.
		/// </summary>
		private void ShowConnectionStatus(bool connected)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<bool>(ShowConnectionStatus), connected);
				return;
			}

			if (connected)
			{
				if (labelConnection.Text != GetString("YES.Text"))
				{
					labelConnection.Text = GetString("YES.Text");
					labelConnection.BackColor = Color.LimeGreen;
					ShowServerStatusText("");
				}
			}
			else if (labelConnection.Text != GetString("NO.Text"))
			{
				labelConnection.Text = GetString("NO.Text");
				labelConnection.BackColor = Color.Red;
			}
		}

		/// <summary>
		/// Uses the appName setting, or the machine name when it is absent.
		/// </summary>
		private void ResolveAppName()
		{
			ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
			Section generalSection = settings.GetSection(SETTINGS_GENERAL_SECTION);
			_appName = generalSection.GetEntryValue(SETTINGS_GENERAL_SECTION_APP_NAME, Environment.MachineName);
		}

		/// <summary>
		/// Called from the connection manager's stop callback, which may run off the form thread,
		/// so it re-posts itself before closing.
		/// </summary>
		private void CloseProgram()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(CloseProgram));
				return;
			}

			Close();
		}

		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Designer container for components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout: the menu, the competition data box and all ten tab pages, with
		/// each control's events wired to the handlers above. ShowTabs later clears the tab control
		/// and re-adds only the chosen pages. KeyPreview is on so MainFormKeyUp sees keys first.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemConnectToCompetition = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCloseCompetition = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrograms = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemTestDatabaseAccess = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemLock = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemObriRioMicro = new System.Windows.Forms.ToolStripMenuItem();
			this.avustusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCollectLogFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBoxCompetitionData = new System.Windows.Forms.GroupBox();
			this.labelCompetitionDay = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.labelConnection = new System.Windows.Forms.Label();
			this.labelConnectionHeader = new System.Windows.Forms.Label();
			this.labelDisqSuccestion = new System.Windows.Forms.Label();
			this.labelDisqSuccestionHeader = new System.Windows.Forms.Label();
			this.labelOpen = new System.Windows.Forms.Label();
			this.labelOpenHeader = new System.Windows.Forms.Label();
			this.labelNotStarted = new System.Windows.Forms.Label();
			this.labelNotStartedHeader = new System.Windows.Forms.Label();
			this.labelOrganizer = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.labelDnf = new System.Windows.Forms.Label();
			this.labelDnfHeader = new System.Windows.Forms.Label();
			this.labelResults = new System.Windows.Forms.Label();
			this.labelResultsHeader = new System.Windows.Forms.Label();
			this.labelCompetitors = new System.Windows.Forms.Label();
			this.labelCompetitorsHeader = new System.Windows.Forms.Label();
			this.labelLocation = new System.Windows.Forms.Label();
			this.labelLocationHeader = new System.Windows.Forms.Label();
			this.labelOrganizerHeader = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelDateHeader = new System.Windows.Forms.Label();
			this.labelCompetition = new System.Windows.Forms.Label();
			this.labelCompetitionHeader = new System.Windows.Forms.Label();
			this.labelDisq = new System.Windows.Forms.Label();
			this.labelDisqHeader = new System.Windows.Forms.Label();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageFinish = new System.Windows.Forms.TabPage();
			this.cardReaderControl = new ObriRio.FinishClient.CardReaderControl();
			this.tabPageRepair = new System.Windows.Forms.TabPage();
			this.repairControl = new ObriRio.RepairClient.RepairControl();
			this.tabPageRelayRepair = new System.Windows.Forms.TabPage();
			this.relayRepairControl = new ObriRio.RepairClient.Relay.RelayRepairControl();
			this.tabPagobriRio = new System.Windows.Forms.TabPage();
			this.resultsControl = new ObriRio.ResultClient.ResultsControl();
			this.tabPageAnnouncer = new System.Windows.Forms.TabPage();
			this.announcerControl = new ObriRio.AnnouncerClient.AnnouncerControl();
			this.tabPageAnnouncerRelay = new System.Windows.Forms.TabPage();
			this.relayAnnouncerControl = new ObriRio.AnnouncerClient.Relay.RelayAnnouncerControl();
			this.tabPageSplits = new System.Windows.Forms.TabPage();
			this.splitTimesControl1 = new ObriRio.SplitTimesClient.SplitTimesControl();
			this.tabPagePunchCodesChecker = new System.Windows.Forms.TabPage();
			this.punchCodesChecker = new ObriRio.PunchCodesChecker.PunchCodesChecker();
			this.tabPageOnline = new System.Windows.Forms.TabPage();
			this.onlineReader1 = new ObriRio.OnlineClient.OnlineReader();
			this.tabPagobriRioBoard = new System.Windows.Forms.TabPage();
			this.resultsBoardControl = new ObriRio.ResultsBoard.ResultsBoardControl();
			this.toolStripMenuItemProfiles = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanelMain.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.groupBoxCompetitionData.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabPageFinish.SuspendLayout();
			this.tabPageRepair.SuspendLayout();
			this.tabPageRelayRepair.SuspendLayout();
			this.tabPagobriRio.SuspendLayout();
			this.tabPageAnnouncer.SuspendLayout();
			this.tabPageAnnouncerRelay.SuspendLayout();
			this.tabPageSplits.SuspendLayout();
			this.tabPagePunchCodesChecker.SuspendLayout();
			this.tabPageOnline.SuspendLayout();
			this.tabPagobriRioBoard.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.menuStrip, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.groupBoxCompetitionData, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.tabControlMain, 0, 2);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			// 
			// menuStrip
			// 
			resources.ApplyResources(this.menuStrip, "menuStrip");
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemFile,
				this.toolStripMenuItemTools,
				this.avustusToolStripMenuItem});
			this.menuStrip.Name = "menuStrip";
			// 
			// toolStripMenuItemFile
			// 
			this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemConnectToCompetition,
				this.toolStripMenuItemCloseCompetition,
				this.toolStripMenuItem1,
				this.toolStripMenuItemExit});
			resources.ApplyResources(this.toolStripMenuItemFile, "toolStripMenuItemFile");
			this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
			// 
			// toolStripMenuItemConnectToCompetition
			// 
			resources.ApplyResources(this.toolStripMenuItemConnectToCompetition, "toolStripMenuItemConnectToCompetition");
			this.toolStripMenuItemConnectToCompetition.Name = "toolStripMenuItemConnectToCompetition";
			this.toolStripMenuItemConnectToCompetition.Click += new System.EventHandler(this.ToolStripMenuItemConnectToCompetitionClick);
			// 
			// toolStripMenuItemCloseCompetition
			// 
			resources.ApplyResources(this.toolStripMenuItemCloseCompetition, "toolStripMenuItemCloseCompetition");
			this.toolStripMenuItemCloseCompetition.Name = "toolStripMenuItemCloseCompetition";
			this.toolStripMenuItemCloseCompetition.Click += new System.EventHandler(this.ToolStripMenuItemCloseCompetitionClick);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// toolStripMenuItemExit
			// 
			resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
			this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
			this.toolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExitClick);
			// 
			// toolStripMenuItemTools
			// 
			this.toolStripMenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemSettings,
				this.toolStripMenuItemPrograms,
				this.ToolStripMenuItemTestDatabaseAccess,
				this.toolStripMenuItemLock,
				this.toolStripMenuItemProfiles,
				this.toolStripMenuItemObriRioMicro});
			resources.ApplyResources(this.toolStripMenuItemTools, "toolStripMenuItemTools");
			this.toolStripMenuItemTools.Name = "toolStripMenuItemTools";
			// 
			// toolStripMenuItemSettings
			// 
			resources.ApplyResources(this.toolStripMenuItemSettings, "toolStripMenuItemSettings");
			this.toolStripMenuItemSettings.Name = "toolStripMenuItemSettings";
			this.toolStripMenuItemSettings.Click += new System.EventHandler(this.ToolStripMenuItemSettingsClick);
			// 
			// toolStripMenuItemPrograms
			// 
			resources.ApplyResources(this.toolStripMenuItemPrograms, "toolStripMenuItemPrograms");
			this.toolStripMenuItemPrograms.Name = "toolStripMenuItemPrograms";
			this.toolStripMenuItemPrograms.Click += new System.EventHandler(this.ToolStripMenuItemProgramsClick);
			// 
			// ToolStripMenuItemTestDatabaseAccess
			// 
			resources.ApplyResources(this.ToolStripMenuItemTestDatabaseAccess, "ToolStripMenuItemTestDatabaseAccess");
			this.ToolStripMenuItemTestDatabaseAccess.Name = "ToolStripMenuItemTestDatabaseAccess";
			this.ToolStripMenuItemTestDatabaseAccess.Click += new System.EventHandler(this.ToolStripMenuItemTestDatabaseAccess_Click);
			// 
			// toolStripMenuItemLock
			// 
			resources.ApplyResources(this.toolStripMenuItemLock, "toolStripMenuItemLock");
			this.toolStripMenuItemLock.Name = "toolStripMenuItemLock";
			this.toolStripMenuItemLock.Click += new System.EventHandler(this.toolStripMenuItemLock_Click);
			// 
			// toolStripMenuItemObriRioMicro
			// 
			this.toolStripMenuItemObriRioMicro.Name = "toolStripMenuItemObriRioMicro";
			resources.ApplyResources(this.toolStripMenuItemObriRioMicro, "toolStripMenuItemObriRioMicro");
			this.toolStripMenuItemObriRioMicro.Click += new System.EventHandler(this.toolStripMenuItemObriRioMicro_Click);
			// 
			// avustusToolStripMenuItem
			// 
			this.avustusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItemCollectLogFiles,
				this.toolStripMenuItemHelp,
				this.toolStripMenuItemAbout});
			resources.ApplyResources(this.avustusToolStripMenuItem, "avustusToolStripMenuItem");
			this.avustusToolStripMenuItem.Name = "avustusToolStripMenuItem";
			// 
			// toolStripMenuItemCollectLogFiles
			// 
			resources.ApplyResources(this.toolStripMenuItemCollectLogFiles, "toolStripMenuItemCollectLogFiles");
			this.toolStripMenuItemCollectLogFiles.Name = "toolStripMenuItemCollectLogFiles";
			this.toolStripMenuItemCollectLogFiles.Click += new System.EventHandler(this.toolStripMenuItemCollectLogFiles_Click);
			// 
			// toolStripMenuItemHelp
			// 
			resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
			this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
			this.toolStripMenuItemHelp.Click += new System.EventHandler(this.ToolStripMenuItemHelpClick);
			// 
			// toolStripMenuItemAbout
			// 
			resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
			this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
			this.toolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAboutClick);
			// 
			// groupBoxCompetitionData
			// 
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitionDay);
			this.groupBoxCompetitionData.Controls.Add(this.labelTime);
			this.groupBoxCompetitionData.Controls.Add(this.labelConnection);
			this.groupBoxCompetitionData.Controls.Add(this.labelConnectionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqSuccestion);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqSuccestionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOpen);
			this.groupBoxCompetitionData.Controls.Add(this.labelOpenHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelNotStarted);
			this.groupBoxCompetitionData.Controls.Add(this.labelNotStartedHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOrganizer);
			this.groupBoxCompetitionData.Controls.Add(this.labelStatus);
			this.groupBoxCompetitionData.Controls.Add(this.labelDnf);
			this.groupBoxCompetitionData.Controls.Add(this.labelDnfHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelResults);
			this.groupBoxCompetitionData.Controls.Add(this.labelResultsHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitors);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitorsHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelLocation);
			this.groupBoxCompetitionData.Controls.Add(this.labelLocationHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOrganizerHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDate);
			this.groupBoxCompetitionData.Controls.Add(this.labelDateHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetition);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisq);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqHeader);
			resources.ApplyResources(this.groupBoxCompetitionData, "groupBoxCompetitionData");
			this.groupBoxCompetitionData.ForeColor = System.Drawing.Color.Black;
			this.groupBoxCompetitionData.Name = "groupBoxCompetitionData";
			this.groupBoxCompetitionData.TabStop = false;
			// 
			// labelCompetitionDay
			// 
			resources.ApplyResources(this.labelCompetitionDay, "labelCompetitionDay");
			this.labelCompetitionDay.Name = "labelCompetitionDay";
			// 
			// labelTime
			// 
			resources.ApplyResources(this.labelTime, "labelTime");
			this.labelTime.Name = "labelTime";
			// 
			// labelConnection
			// 
			this.labelConnection.BackColor = System.Drawing.Color.Red;
			this.labelConnection.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.labelConnection, "labelConnection");
			this.labelConnection.Name = "labelConnection";
			// 
			// labelConnectionHeader
			// 
			resources.ApplyResources(this.labelConnectionHeader, "labelConnectionHeader");
			this.labelConnectionHeader.Name = "labelConnectionHeader";
			// 
			// labelDisqSuccestion
			// 
			resources.ApplyResources(this.labelDisqSuccestion, "labelDisqSuccestion");
			this.labelDisqSuccestion.Name = "labelDisqSuccestion";
			// 
			// labelDisqSuccestionHeader
			// 
			resources.ApplyResources(this.labelDisqSuccestionHeader, "labelDisqSuccestionHeader");
			this.labelDisqSuccestionHeader.Name = "labelDisqSuccestionHeader";
			// 
			// labelOpen
			// 
			resources.ApplyResources(this.labelOpen, "labelOpen");
			this.labelOpen.Name = "labelOpen";
			// 
			// labelOpenHeader
			// 
			resources.ApplyResources(this.labelOpenHeader, "labelOpenHeader");
			this.labelOpenHeader.Name = "labelOpenHeader";
			// 
			// labelNotStarted
			// 
			resources.ApplyResources(this.labelNotStarted, "labelNotStarted");
			this.labelNotStarted.Name = "labelNotStarted";
			// 
			// labelNotStartedHeader
			// 
			resources.ApplyResources(this.labelNotStartedHeader, "labelNotStartedHeader");
			this.labelNotStartedHeader.Name = "labelNotStartedHeader";
			// 
			// labelOrganizer
			// 
			resources.ApplyResources(this.labelOrganizer, "labelOrganizer");
			this.labelOrganizer.Name = "labelOrganizer";
			// 
			// labelStatus
			// 
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelStatus.Name = "labelStatus";
			// 
			// labelDnf
			// 
			resources.ApplyResources(this.labelDnf, "labelDnf");
			this.labelDnf.Name = "labelDnf";
			// 
			// labelDnfHeader
			// 
			resources.ApplyResources(this.labelDnfHeader, "labelDnfHeader");
			this.labelDnfHeader.Name = "labelDnfHeader";
			// 
			// labelResults
			// 
			resources.ApplyResources(this.labelResults, "labelResults");
			this.labelResults.Name = "labelResults";
			// 
			// labelResultsHeader
			// 
			resources.ApplyResources(this.labelResultsHeader, "labelResultsHeader");
			this.labelResultsHeader.Name = "labelResultsHeader";
			// 
			// labelCompetitors
			// 
			resources.ApplyResources(this.labelCompetitors, "labelCompetitors");
			this.labelCompetitors.Name = "labelCompetitors";
			// 
			// labelCompetitorsHeader
			// 
			resources.ApplyResources(this.labelCompetitorsHeader, "labelCompetitorsHeader");
			this.labelCompetitorsHeader.Name = "labelCompetitorsHeader";
			// 
			// labelLocation
			// 
			resources.ApplyResources(this.labelLocation, "labelLocation");
			this.labelLocation.Name = "labelLocation";
			// 
			// labelLocationHeader
			// 
			resources.ApplyResources(this.labelLocationHeader, "labelLocationHeader");
			this.labelLocationHeader.Name = "labelLocationHeader";
			// 
			// labelOrganizerHeader
			// 
			resources.ApplyResources(this.labelOrganizerHeader, "labelOrganizerHeader");
			this.labelOrganizerHeader.Name = "labelOrganizerHeader";
			// 
			// labelDate
			// 
			resources.ApplyResources(this.labelDate, "labelDate");
			this.labelDate.Name = "labelDate";
			// 
			// labelDateHeader
			// 
			resources.ApplyResources(this.labelDateHeader, "labelDateHeader");
			this.labelDateHeader.Name = "labelDateHeader";
			// 
			// labelCompetition
			// 
			resources.ApplyResources(this.labelCompetition, "labelCompetition");
			this.labelCompetition.Name = "labelCompetition";
			// 
			// labelCompetitionHeader
			// 
			resources.ApplyResources(this.labelCompetitionHeader, "labelCompetitionHeader");
			this.labelCompetitionHeader.Name = "labelCompetitionHeader";
			// 
			// labelDisq
			// 
			resources.ApplyResources(this.labelDisq, "labelDisq");
			this.labelDisq.Name = "labelDisq";
			// 
			// labelDisqHeader
			// 
			resources.ApplyResources(this.labelDisqHeader, "labelDisqHeader");
			this.labelDisqHeader.Name = "labelDisqHeader";
			// 
			// tabControlMain
			// 
			resources.ApplyResources(this.tabControlMain, "tabControlMain");
			this.tabControlMain.Controls.Add(this.tabPageFinish);
			this.tabControlMain.Controls.Add(this.tabPageRepair);
			this.tabControlMain.Controls.Add(this.tabPageRelayRepair);
			this.tabControlMain.Controls.Add(this.tabPagobriRio);
			this.tabControlMain.Controls.Add(this.tabPageAnnouncer);
			this.tabControlMain.Controls.Add(this.tabPageAnnouncerRelay);
			this.tabControlMain.Controls.Add(this.tabPageSplits);
			this.tabControlMain.Controls.Add(this.tabPagePunchCodesChecker);
			this.tabControlMain.Controls.Add(this.tabPageOnline);
			this.tabControlMain.Controls.Add(this.tabPagobriRioBoard);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlMain_Deselecting);
			this.tabControlMain.TabIndexChanged += new System.EventHandler(this.TabControlMainTabIndexChanged);
			// 
			// tabPageFinish
			// 
			this.tabPageFinish.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageFinish.Controls.Add(this.cardReaderControl);
			resources.ApplyResources(this.tabPageFinish, "tabPageFinish");
			this.tabPageFinish.Name = "tabPageFinish";
			// 
			// cardReaderControl
			// 
			this.cardReaderControl.AutomaticCardReading = ObriRio.FinishClient.CardReaderControl.EAutomaticCardReading.NonAutomatic;
			this.cardReaderControl.BackColor = System.Drawing.SystemColors.Control;
			this.cardReaderControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.cardReaderControl.BadgeType = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.cardReaderControl.BaudRate = null;
			this.cardReaderControl.ComPort = ((short)(0));
			resources.ApplyResources(this.cardReaderControl, "cardReaderControl");
			this.cardReaderControl.Emit = true;
			this.cardReaderControl.FailureSoundWavFile = "";
			this.cardReaderControl.IncludeOutsidersInResults = false;
			this.cardReaderControl.LogFileBackupPath = "";
			this.cardReaderControl.Name = "cardReaderControl";
			this.cardReaderControl.OnlineFinishLine = false;
			this.cardReaderControl.PrintErrorsToPaper = false;
			this.cardReaderControl.QueryExplanation = ObriRio.FinishClient.CardReaderControl.EQueryExplanation.Always;
			this.cardReaderControl.ReceiptFont = null;
			this.cardReaderControl.ReceiptRowHeight = 14;
			this.cardReaderControl.ReceiptWakeUp = false;
			this.cardReaderControl.ReceiptWakeupTime = 0;
			this.cardReaderControl.SuccessSoundWavFile = "";
			this.cardReaderControl.TextColor = System.Drawing.Color.Black;
			this.cardReaderControl.CardReadEvent += new ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlCardReadEvent);
			this.cardReaderControl.LogEvent += new ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlLogEvent);
			this.cardReaderControl.NoConnectionEvent += new ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlNoConnectionEvent);
			this.cardReaderControl.CardWrittenToDatabase += new ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlCardWrittenToDatabase);
			this.cardReaderControl.ShutDownRequestEvent += new ObriRio.FinishClient.CardReaderEventHandler(this.cardReaderControl_ShutDownRequestEvent);
			// 
			// tabPageRepair
			// 
			this.tabPageRepair.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageRepair.Controls.Add(this.repairControl);
			resources.ApplyResources(this.tabPageRepair, "tabPageRepair");
			this.tabPageRepair.Name = "tabPageRepair";
			// 
			// repairControl
			// 
			this.repairControl.BackColor = System.Drawing.SystemColors.Control;
			this.repairControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.repairControl.BadgeType = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.repairControl.BaudRate = null;
			this.repairControl.ComPort = ((short)(1));
			resources.ApplyResources(this.repairControl, "repairControl");
			this.repairControl.Emit = true;
			this.repairControl.IncludeOutsidersInResults = false;
			this.repairControl.Name = "repairControl";
			this.repairControl.ReadCards = false;
			this.repairControl.TextColor = System.Drawing.Color.Black;
			this.repairControl.LogEvent += new ObriRio.RepairClient.RepairEventHandler(this.repairControl_LogEvent);
			// 
			// tabPageRelayRepair
			// 
			this.tabPageRelayRepair.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageRelayRepair.Controls.Add(this.relayRepairControl);
			resources.ApplyResources(this.tabPageRelayRepair, "tabPageRelayRepair");
			this.tabPageRelayRepair.Name = "tabPageRelayRepair";
			// 
			// relayRepairControl
			// 
			this.relayRepairControl.BackColor = System.Drawing.SystemColors.Control;
			this.relayRepairControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.relayRepairControl.BadgeType = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.relayRepairControl.BaudRate = null;
			this.relayRepairControl.ComPort = ((short)(0));
			resources.ApplyResources(this.relayRepairControl, "relayRepairControl");
			this.relayRepairControl.Emit = false;
			this.relayRepairControl.IncludeOutsidersInResults = false;
			this.relayRepairControl.Name = "relayRepairControl";
			this.relayRepairControl.ReadCards = false;
			this.relayRepairControl.TextColor = System.Drawing.Color.Black;
			this.relayRepairControl.LogEvent += new ObriRio.RepairClient.RepairEventHandler(this.relayRepairControl_LogEvent);
			// 
			// tabPagobriRio
			// 
			this.tabPagobriRio.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagobriRio.Controls.Add(this.resultsControl);
			resources.ApplyResources(this.tabPagobriRio, "tabPagobriRio");
			this.tabPagobriRio.Name = "tabPagobriRio";
			// 
			// resultsControl
			// 
			this.resultsControl.AutoPrintEnabled = true;
			this.resultsControl.BackColor = System.Drawing.SystemColors.Control;
			this.resultsControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.resultsControl.BigSize = true;
			resources.ApplyResources(this.resultsControl, "resultsControl");
			this.resultsControl.HelpIcon = false;
			this.resultsControl.IncludeOutsidersInResults = false;
			this.resultsControl.Name = "resultsControl";
			this.resultsControl.TextColor = System.Drawing.Color.Black;
			this.resultsControl.LogEvent += new ObriRio.ResultClient.ResultsEventHandler(this.resultsControl_LogEvent);
			// 
			// tabPageAnnouncer
			// 
			this.tabPageAnnouncer.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageAnnouncer.Controls.Add(this.announcerControl);
			resources.ApplyResources(this.tabPageAnnouncer, "tabPageAnnouncer");
			this.tabPageAnnouncer.Name = "tabPageAnnouncer";
			// 
			// announcerControl
			// 
			this.announcerControl.BackColor = System.Drawing.SystemColors.Control;
			this.announcerControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.announcerControl, "announcerControl");
			this.announcerControl.ForeColor = System.Drawing.Color.Black;
			this.announcerControl.Name = "announcerControl";
			this.announcerControl.TextColor = System.Drawing.Color.Black;
			this.announcerControl.LogEvent += new ObriRio.AnnouncerClient.AnnouncerEventHandler(this.announcerControl_LogEvent);
			this.announcerControl.RequestForFullScreen += new ObriRio.AnnouncerClient.AnnouncerEventHandler(this.announcerControl_RequestForFullScreen);
			// 
			// tabPageAnnouncerRelay
			// 
			this.tabPageAnnouncerRelay.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageAnnouncerRelay.Controls.Add(this.relayAnnouncerControl);
			resources.ApplyResources(this.tabPageAnnouncerRelay, "tabPageAnnouncerRelay");
			this.tabPageAnnouncerRelay.Name = "tabPageAnnouncerRelay";
			// 
			// relayAnnouncerControl
			// 
			this.relayAnnouncerControl.BackColor = System.Drawing.SystemColors.Control;
			this.relayAnnouncerControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.relayAnnouncerControl, "relayAnnouncerControl");
			this.relayAnnouncerControl.ForeColor = System.Drawing.Color.Black;
			this.relayAnnouncerControl.Name = "relayAnnouncerControl";
			this.relayAnnouncerControl.TextColor = System.Drawing.Color.Black;
			this.relayAnnouncerControl.RequestForFullScreen += new ObriRio.AnnouncerClient.AnnouncerEventHandler(this.relayAnnouncerControl_RequestForFullScreen);
			// 
			// tabPageSplits
			// 
			this.tabPageSplits.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageSplits.Controls.Add(this.splitTimesControl1);
			resources.ApplyResources(this.tabPageSplits, "tabPageSplits");
			this.tabPageSplits.Name = "tabPageSplits";
			// 
			// splitTimesControl1
			// 
			this.splitTimesControl1.BackColor = System.Drawing.SystemColors.Control;
			this.splitTimesControl1.BackGroundColor = System.Drawing.SystemColors.Control;
			this.splitTimesControl1.BadgeType = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.splitTimesControl1.BaudRate = null;
			this.splitTimesControl1.ComPort = ((short)(0));
			resources.ApplyResources(this.splitTimesControl1, "splitTimesControl1");
			this.splitTimesControl1.Emit = true;
			this.splitTimesControl1.ForeColor = System.Drawing.Color.Black;
			this.splitTimesControl1.IncludeOutsidersInResults = false;
			this.splitTimesControl1.Name = "splitTimesControl1";
			this.splitTimesControl1.PrintErrorsToPaper = false;
			this.splitTimesControl1.TextColor = System.Drawing.Color.Black;
			this.splitTimesControl1.LogEvent += new ObriRio.SplitTimesClient.SplitTimesEventHandler(this.splitTimesControl1_LogEvent);
			// 
			// tabPagePunchCodesChecker
			// 
			this.tabPagePunchCodesChecker.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagePunchCodesChecker.Controls.Add(this.punchCodesChecker);
			resources.ApplyResources(this.tabPagePunchCodesChecker, "tabPagePunchCodesChecker");
			this.tabPagePunchCodesChecker.Name = "tabPagePunchCodesChecker";
			// 
			// punchCodesChecker
			// 
			this.punchCodesChecker.BackColor = System.Drawing.SystemColors.Control;
			this.punchCodesChecker.BackGroundColor = System.Drawing.SystemColors.Control;
			this.punchCodesChecker.BadgeType = ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.punchCodesChecker.BaudRate = null;
			this.punchCodesChecker.ComPort = ((short)(0));
			resources.ApplyResources(this.punchCodesChecker, "punchCodesChecker");
			this.punchCodesChecker.Emit = true;
			this.punchCodesChecker.Name = "punchCodesChecker";
			this.punchCodesChecker.TextColor = System.Drawing.Color.Black;
			this.punchCodesChecker.LogEvent += new ObriRio.PunchCodesChecker.PunchesCheckerEventHandler(this.punchCodesChecker_LogEvent);
			// 
			// tabPageOnline
			// 
			this.tabPageOnline.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageOnline.Controls.Add(this.onlineReader1);
			resources.ApplyResources(this.tabPageOnline, "tabPageOnline");
			this.tabPageOnline.Name = "tabPageOnline";
			// 
			// onlineReader1
			// 
			this.onlineReader1.BackColor = System.Drawing.SystemColors.Control;
			this.onlineReader1.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.onlineReader1, "onlineReader1");
			this.onlineReader1.ForeColor = System.Drawing.Color.Black;
			this.onlineReader1.Name = "onlineReader1";
			this.onlineReader1.TextColor = System.Drawing.Color.Black;
			this.onlineReader1.LogEvent += new ObriRio.OnlineClient.OnlineEventHandler(this.onlineReader1_LogEvent);
			// 
			// tabPagobriRioBoard
			// 
			this.tabPagobriRioBoard.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagobriRioBoard.Controls.Add(this.resultsBoardControl);
			resources.ApplyResources(this.tabPagobriRioBoard, "tabPagobriRioBoard");
			this.tabPagobriRioBoard.Name = "tabPagobriRioBoard";
			// 
			// resultsBoardControl
			// 
			this.resultsBoardControl.BackColor = System.Drawing.SystemColors.Control;
			this.resultsBoardControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.resultsBoardControl, "resultsBoardControl");
			this.resultsBoardControl.IncludeOutsidersInResults = false;
			this.resultsBoardControl.IncludeOutsidersText = null;
			this.resultsBoardControl.IsRunning = false;
			this.resultsBoardControl.Name = "resultsBoardControl";
			this.resultsBoardControl.TextColor = System.Drawing.Color.Black;
			this.resultsBoardControl.RequestForFullScreen += new ObriRio.ResultsBoard.ResultsBoardControl.ResultsBoardEventHandler(this.resultsBoardControl_RequestForFullScreen);
			this.resultsBoardControl.LogEvent += new ObriRio.ResultsBoard.ResultsBoardControl.ResultsBoardEventHandler(this.resultsBoardControl_LogEvent);
			// 
			// toolStripMenuItemProfiles
			// 
			this.toolStripMenuItemProfiles.Name = "toolStripMenuItemProfiles";
			resources.ApplyResources(this.toolStripMenuItemProfiles, "toolStripMenuItemProfiles");
			this.toolStripMenuItemProfiles.Click += new System.EventHandler(this.toolStripMenuItemProfiles_Click);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
			this.Shown += new System.EventHandler(this.MainFormShown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainFormKeyUp);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.groupBoxCompetitionData.ResumeLayout(false);
			this.groupBoxCompetitionData.PerformLayout();
			this.tabControlMain.ResumeLayout(false);
			this.tabPageFinish.ResumeLayout(false);
			this.tabPageRepair.ResumeLayout(false);
			this.tabPageRelayRepair.ResumeLayout(false);
			this.tabPagobriRio.ResumeLayout(false);
			this.tabPageAnnouncer.ResumeLayout(false);
			this.tabPageAnnouncerRelay.ResumeLayout(false);
			this.tabPageSplits.ResumeLayout(false);
			this.tabPagePunchCodesChecker.ResumeLayout(false);
			this.tabPageOnline.ResumeLayout(false);
			this.tabPagobriRioBoard.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseCompetition;
		private System.Windows.Forms.Label labelConnectionHeader;
		private System.Windows.Forms.Label labelConnection;
		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelDisqSuccestionHeader;
		private System.Windows.Forms.Label labelDisqSuccestion;
		private System.Windows.Forms.Label labelNotStartedHeader;
		private System.Windows.Forms.Label labelNotStarted;
		private System.Windows.Forms.Label labelOpenHeader;
		private System.Windows.Forms.Label labelOpen;
		private System.Windows.Forms.Label labelDisq;
		private System.Windows.Forms.Label labelDisqHeader;
		private System.Windows.Forms.Label labelDnf;
		private System.Windows.Forms.Label labelDnfHeader;
		private System.Windows.Forms.Label labelResults;
		private System.Windows.Forms.Label labelResultsHeader;
		private System.Windows.Forms.Label labelOrganizer;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem avustusToolStripMenuItem;
		/// <summary>
		/// Status line written by ShowServerStatusText for connection messages and cleared after
		/// data updates.
		/// </summary>
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelCompetitorsHeader;
		private System.Windows.Forms.Label labelCompetitors;
		private System.Windows.Forms.Label labelCompetitionHeader;
		private System.Windows.Forms.Label labelCompetition;
		private System.Windows.Forms.Label labelDateHeader;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelOrganizerHeader;
		private System.Windows.Forms.Label labelLocationHeader;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrograms;
		private System.Windows.Forms.TabPage tabPageAnnouncer;
		private System.Windows.Forms.TabPage tabPagobriRio;
		/// <summary>
		/// Page of the relay repair control, which takes the repair page's slot for relay
		/// competitions.
		/// </summary>
		private System.Windows.Forms.TabPage tabPageRelayRepair;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnectToCompetition;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSettings;
		private ObriRio.FinishClient.CardReaderControl cardReaderControl;
		private System.Windows.Forms.GroupBox groupBoxCompetitionData;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTools;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.TabPage tabPageRepair;
		private System.Windows.Forms.TabPage tabPageFinish;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private ObriRio.ResultClient.ResultsControl resultsControl;
		private ObriRio.RepairClient.RepairControl repairControl;
		private System.Windows.Forms.TabPage tabPageSplits;
		private ObriRio.SplitTimesClient.SplitTimesControl splitTimesControl1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemTestDatabaseAccess;
		private System.Windows.Forms.TabPage tabPagePunchCodesChecker;
		private ObriRio.PunchCodesChecker.PunchCodesChecker punchCodesChecker;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLock;
		private System.Windows.Forms.TabPage tabPageOnline;
		/// <summary>
		/// Online reader control. Unlike the other readers, StopTabComponents only turns it off
		/// when the competition closes or the program exits.
		/// </summary>
		private ObriRio.OnlineClient.OnlineReader onlineReader1;
		private ObriRio.AnnouncerClient.AnnouncerControl announcerControl;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCollectLogFiles;
		private System.Windows.Forms.TabPage tabPagobriRioBoard;
		private ObriRio.ResultsBoard.ResultsBoardControl resultsBoardControl;
		private System.Windows.Forms.Label labelCompetitionDay;
		private ObriRio.RepairClient.Relay.RelayRepairControl relayRepairControl;
		/// <summary>
		/// Never added by ShowTabs; it only enters the tab control when an announcer page is
		/// swapped for a relay competition.
		/// </summary>
		private System.Windows.Forms.TabPage tabPageAnnouncerRelay;
		private ObriRio.AnnouncerClient.Relay.RelayAnnouncerControl relayAnnouncerControl;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemObriRioMicro;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProfiles;

		#endregion
	}
}
