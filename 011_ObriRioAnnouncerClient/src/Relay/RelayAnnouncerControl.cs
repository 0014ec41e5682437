/*
 * Drives a relay-race announcer display with six tabs: standings at changeovers (two panes), leg
 * results (two panes), final results, following one team's runner, split-point times in a hosted
 * WPF view, and a log of result events. TurnClientOn checks that the competition is a relay,
 * resolves a results folder and starts background workers (ResultUpdater, FollowUpThread,
 * FinishUpdater), each given this control as its callback target. NewResults merges incoming
 * CategoryPrints into the shared results list under shutdownLock and forwards them to the workers.
 * The workers push text back through the Show... methods, which marshal onto the UI thread with
 * Invoke. TurnClientOff aborts the workers and clears the tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.IO;
using System.Reflection;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services;

namespace ObriRio.AnnouncerClient.Relay {
	/// <summary>
	/// Start, stop, data updates and list-box selections all take the static shutdownLock, so they
	/// run one at a time. Because the three lock objects are static, every instance of this control
	/// in the process shares them.
	/// </summary>
	public class RelayAnnouncerControl : UserControl, IDataObserver, ILogProvider, IAnnouncerSplitTimesService {
        /// <summary>
        /// Raised by FireLog while holding logLockObject. With no subscriber the call throws
        /// NullReferenceException, which FireLog catches and hands to ErrorHandler.Trace.
        /// </summary>
        public event AnnouncerEventHandler LogEvent;
        /// <summary>
        /// Raised when the toggle button is clicked. The argument-less overload of
        /// FireFullScreenEvent sends no requested state, so the subscriber decides what the toggle
        /// means.
        /// </summary>
        public event AnnouncerEventHandler RequestForFullScreen;
        private static object logLockObject = new object();
        private static object fullScreenLockObject = new object();
        /// <summary>
        /// Guards results, localDb and the worker references against concurrent start, stop, update
        /// and selection handling.
        /// </summary>
        private static object shutdownLock = new object();
        
        /// <summary>
        /// Single updater for the final-results tab. It is created with the flag true, the same
        /// flag the upper panes of the other tabs use.
        /// </summary>
        private ResultUpdater relayFinalResultUpdater1;
        private Thread relayFinalResultUpdaterThread1;
        
        private FollowUpThread followUpWorker;
        private Thread followUpThread;
        
        /// <summary>
        /// The leg-results tab has two independent panes. Updater 1 is created with true and serves
        /// the upper list boxes; updater 2 is created with false and serves the lower ones.
        /// </summary>
        private ResultUpdater legResultUpdater1;
        private Thread legResultUpdater1Thread;
        private ResultUpdater legResultUpdater2;
        private Thread legResultUpdater2Thread;
        
        /// <summary>
        /// Caps the visible rows of the events list view. New rows go in at the top and the oldest
        /// row is removed from the bottom; the saved files keep every event.
        /// </summary>
        private const int MAX_TABLE_ROWS = 100;

		private LocalCompetitionData localDb;
		private string currentServerIp;
        private string applicationStartupPath;

		/// <summary>
		/// Handed unchanged to every ResultUpdater and to the FollowUpThread at start, and kept so
		/// that a full restart can pass the same layouts again.
		/// </summary>
		private Dictionary<string, Dictionary<int, int[]>> printLayouts;
		private Competition.TimingAccuracy timingAccuracy;
		/// <summary>
		/// Latest CategoryPrints per category. It is null until the first NewResults call and
		/// becomes null again in DoStop. Replacement relies on CategoryPrints equality through
		/// Contains and IndexOf, and lookup by name goes through
		/// AnnouncerControlCommon.GetCategoryPrintByName.
		/// </summary>
		private List<CategoryPrints> results;
		private ILanguageProvider langProvider;
        
        /// <summary>
        /// Folder where result events (*.fns) and split times (*.sml) are saved, and from which
        /// they are reloaded at start.
        /// </summary>
        private string resultsFolder;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl ac_tabControlMainRelay;
        private System.Windows.Forms.TabPage ac_tabPagobriRioInChange;
        private System.Windows.Forms.TabPage ac_tabPageLegResults;
        private System.Windows.Forms.SplitContainer ac_splitContainerTimeInChange;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelTimeInChangeMain1;
        private System.Windows.Forms.TabPage ac_tabPageFinalResults;
        private System.Windows.Forms.ListBox ac_listBoxTimeInChangeCategories1;
        private System.Windows.Forms.ListBox ac_listBoxTimeInChange1;
        private System.Windows.Forms.TextBox ac_textBoxTimeInChange1;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelTimeInChangeMain2;
        private System.Windows.Forms.ListBox ac_listBoxTimeInChangeCategories2;
        private System.Windows.Forms.ListBox ac_listBoxTimeInChange2;
        private System.Windows.Forms.SplitContainer ac_splitContainerLegResults;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelLegResultsMain1;
        private System.Windows.Forms.ListBox ac_listBoxLegResultsCategories1;
        private System.Windows.Forms.ListBox ac_listBoxLegResults1;
        private System.Windows.Forms.TextBox ac_textBoxLegResults1;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelLegResultsMain2;
        private System.Windows.Forms.ListBox ac_listBoxLegResultsCategories2;
        private System.Windows.Forms.ListBox ac_listBoxLegResults2;
        private System.Windows.Forms.TextBox ac_textBoxLegResults2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox ac_textBoxTimeInChange2;
        private System.Windows.Forms.Button ac_buttonRelayToggleScreenSize;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelRelayFinalResultsMain;
        private System.Windows.Forms.ListBox ac_listBoxRelayFinalResultsCategories;
        private System.Windows.Forms.TextBox ac_textBoxRelayFinalResults;
        private System.Windows.Forms.TabPage ac_tabPageFollowUpRelay;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelRelayFollowUpMain;
        private System.Windows.Forms.ListBox ac_listBoxFollowUpCategories;
        private System.Windows.Forms.ListBox ac_listBoxFollowUpLeg;
        private System.Windows.Forms.ListBox ac_listBoxFollowUpClub;
        private System.Windows.Forms.TextBox ac_textBoxFollowUpResults;
        private System.Windows.Forms.TabPage ac_tabPageSplitTimesRelay;
        private System.Windows.Forms.TableLayoutPanel ac_tableLayoutPanelSplitTimes;
        private System.Windows.Forms.ListBox ac_listBoxSplitTimePoints;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private WpfControls.Views.AnnouncerSplitTimesControl announcerSplitTimesControl1;
        private System.Windows.Forms.ListBox ac_listBoxSplitPointLegs;
        private System.Windows.Forms.ListBox ac_listBoxSplitPointCategories;
        private System.Windows.Forms.TabPage ac_tabPageRelayEvents;
        private System.Windows.Forms.ListView ac_listViewRelayEvents;
        private System.Windows.Forms.ColumnHeader ac_eventColumnTimePoint;
        private System.Windows.Forms.ColumnHeader ac_eventColumnCategory;
        private System.Windows.Forms.ColumnHeader ac_eventColumnTeam;
        private System.Windows.Forms.ColumnHeader ac_eventColumnPerson;
        private System.Windows.Forms.ColumnHeader ac_eventColumnLegTime;
        private System.Windows.Forms.ColumnHeader ac_eventColumnLegPosition;
        private System.Windows.Forms.ColumnHeader ac_eventColumnTotalTime;
        private System.Windows.Forms.ColumnHeader ac_eventColumnTotalPosition;
        private System.Windows.Forms.ColumnHeader ac_eventColumnLegDifference;
        private System.Windows.Forms.ColumnHeader ac_eventColumnTotalDifference;
        private System.Windows.Forms.ColumnHeader ac_eventColumnStatus;
        
        /// <summary>
        /// Worker that produces both the split-time rows and the result events. It runs on
        /// _resultsObserverThread and calls back into ShowRelaySplitTime and ShowRelayResultEvent.
        /// </summary>
        private FinishUpdater _resultsObserver;
        private Thread _resultsObserverThread;
        /// <summary>
        /// The four delegates below reach the hosted split-times view. They are set through the
        /// Set...Observer methods and are invoked directly, so they must be set before the control
        /// is started or cleaned.
        /// </summary>
        private Action<IEnumerable<SplitResult>> _savedSplitResults;
        private Action<SplitResult> _newSplitTime;
        private Action<SplitResult.SplitResultFilterTypes, string> _filter;
        private Action _clear;
        /// <summary>
        /// Composite format string with the leg number as {0}. It is read once at
        /// StartSplitTimesTab and used both for the leg filter entries and for SplitResult.LegName,
        /// so a selected leg entry matches the LegName of its results.
        /// </summary>
        private string _legNameFormat;
        /// <summary>
        /// Localized "all" entry for the three filter list boxes. Selecting it sends "*" as the
        /// filter value.
        /// </summary>
        private string _allText;
        
        /// <summary>
        /// Default background. While it still equals SystemColors.Control, the tab color methods
        /// paint list and text boxes white instead, which matches the white the designer gives the
        /// text boxes.
        /// </summary>
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;

        /// <summary>
        /// Two panes for the changeover tab, created with true (upper) and false (lower), like the
        /// leg-results pair.
        /// </summary>
        private ResultUpdater timeInChangeResultUpdater1;
        private Thread timeInChangeResultUpdater1Thread;
        private ResultUpdater timeInChangeResultUpdater2;
        private Thread timeInChangeResultUpdater2Thread;

        /// <summary>
        /// Set to true only after DoStart has started every worker. Cleared inside shutdownLock
        /// before DoStop, so calls arriving later see false and return at once.
        /// </summary>
        public bool IsRunning { get; private set; }
        
        /// <summary>
        /// Passed to each worker at start and copied by UpdateLocalDatabase when it restarts the
        /// control.
        /// </summary>
        public bool IncludeOutsidersInResults { get; private set; }
        
        public string OutsidersText { get; private set; }

        /// <summary>
        /// InitializeComponent must run first because it creates announcerSplitTimesControl1, which
        /// then receives this control.
        /// </summary>
        public RelayAnnouncerControl() {
            InitializeComponent();
            announcerSplitTimesControl1.CreateControl(this, this);
        }

        /// <summary>
        /// Setting the color repaints the control and the changeover, leg, final and follow-up
        /// tabs. The split-times and events tabs are not recolored.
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
        /// Sets the control's own BackColor, then applies the per-tab rule that turns the default
        /// control color into white for list and text boxes.
        /// </summary>
        private void UpdateBackColor() {
            this.BackColor = backColor;
            UpdateBackColorTimeInChangeTab();
            UpdateBackColorLegResultsTab();
            UpdateBackColorFinalResultsTab();
            UpdateBackColorFollowUpTab();
        }
        
        /// <summary>
        /// Text color goes to the control and to the same four tabs as the background color.
        /// </summary>
        private void UpdateTextColor() {
            this.ForeColor = textColor;
            UpdateTextColorTimeInChangeTab();
            UpdateTextColorLegResultsTab();
            UpdateTextColorFinalResultsTab();
            UpdateTextColorFollowUpTab();
        }

        /// <summary>
        /// Returns an empty string on success and an error message otherwise. Settings are stored
        /// first, then the folder is resolved, then DoStart starts the workers. DoStart reads
        /// langProvider.GetLanguageCode(), so SetLanguage must have been called before; otherwise
        /// the outer catch reports a failed start.
        /// </summary>
        public string TurnClientOn(LocalCompetitionData localDb, string currentServerIp, string applicationStartupPath, Dictionary<string, Dictionary<int, int[]>> printLayouts, bool includeOutsiders, string outsidersText) {
			// A second call while running does nothing and returns the same empty string as a
			// successful start.
			if (IsRunning) {
                return "";
			}

            try {
                // Checked before any field is assigned, so a non-relay competition changes
                // nothing.
                if (localDb.competitionType != Competition.COMPETITION_TYPE_RELAY) {
                    return "Wrong Announcer Control type (relay)";
                }
                IncludeOutsidersInResults = includeOutsiders;
                OutsidersText = outsidersText;
                this.localDb = localDb;
                this.currentServerIp = currentServerIp;
                this.applicationStartupPath = applicationStartupPath;
                this.printLayouts = printLayouts;
                this.timingAccuracy = localDb.timingAccuracy;

                // Has its own try so a folder failure gives a specific message. No worker has
                // started yet, so resetting the fields is enough.
                try {
                    SetupResultsFolder();
                } catch (Exception ex) {
                    FireLog(new AnnouncerEventArgs("RelayAnnouncerControl::TurnClientOn() " + ex.Message));
						this.localDb = null;
                    this.applicationStartupPath = "";
                    this.resultsFolder = "";
                    this.currentServerIp = "";
                    return "Could not create folder for announcer client";
                }
                // Does nothing; split points come from the saved split files that
                // StartSplitTimesTab reads.
                LoadSplitPoints();

				// If any Start... step throws, the outer catch clears the fields and
				// DoStartCleanup aborts whichever threads were already created.
				DoStart();
				IsRunning = true;
            }
            catch (Exception ex) {
                // The same reset as the folder failure, plus stopping workers that DoStart may
                // have started before the exception.
                IsRunning = false;
                this.localDb = null;
                this.applicationStartupPath = "";
                this.resultsFolder = "";
                this.currentServerIp = "";
                DoStartCleanup();
                Log("TurnClientOn", ex);
                return "Announcer client start failed: " + ex.Message;
            }
            return "";
		}

        private void LoadSplitPoints() {
            // Do nothing
            // Split points are loaded from saved split time results
        }

        /// <summary>
        /// Builds the folder from the startup path, an "Announcer" segment and the competition's
        /// date, name, start time and id. Exceptions propagate to TurnClientOn.
        /// </summary>
        private void SetupResultsFolder() {
            resultsFolder = Utilities.ResolveAndCreateClientFolder(applicationStartupPath, "Announcer", localDb.competitionDate, localDb.competitionName, localDb.competitionStarttime, localDb.competitionId);
        }

		/// <summary>
		/// IsRunning is cleared inside shutdownLock before DoStop, so NewResults and
		/// UpdateLocalDatabase calls that arrive afterwards return without touching the stopped
		/// workers. DoStop clears list boxes directly, so this must run on the UI thread.
		/// Exceptions are logged, not rethrown.
		/// </summary>
		public void TurnClientOff() {
			if (!IsRunning) {
                return;
			}

            try {
			    lock(shutdownLock) {
				    IsRunning = false;
				    DoStop();
			    }
            }
            catch (Exception ex) {
                Log("TurnClientOff", ex);
            }
		}

		/// <summary>
		/// Does nothing while stopped. A different competition triggers a full stop and start.
		/// Otherwise only the localDb reference is swapped, and the running workers keep what they
		/// received at start.
		/// </summary>
		public void UpdateLocalDatabase(LocalCompetitionData localDb) {
			if (!IsRunning) {
                return;
			}

			if (NeedFullRestart(localDb)) {
                string currentServerIp = "";
                string applicationStartupPath = "";
                bool includeOutsiders = false;
                string outsidersText = "";
                Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
				// Snapshots the start parameters under the lock before stopping, because
				// TurnClientOn takes them as arguments and reassigns every field.
				lock(shutdownLock) {
                    currentServerIp = this.currentServerIp;
                    applicationStartupPath = this.applicationStartupPath;
                    includeOutsiders = this.IncludeOutsidersInResults;
                    outsidersText = this.OutsidersText;
					printLayouts = this.printLayouts;
				}

				TurnClientOff();
                // The returned message is ignored; a failed restart shows only through the log and
                // IsRunning staying false.
                TurnClientOn(localDb, currentServerIp, applicationStartupPath, printLayouts, includeOutsiders, outsidersText);
			}
			else {
                try {
				    lock(shutdownLock) {
					    this.localDb = localDb;
				    }
                }
                catch {}
			}
		}

		/// <summary>
		/// Merges a batch into results under shutdownLock. A category already known is replaced and
		/// forwarded to the changeover, leg, final and follow-up workers. A new one is appended and
		/// only added to the category list boxes, not forwarded on this first arrival. Example: the
		/// first batch [A, B] fills the lists only; a later batch [A] replaces A and forwards it.
		/// The whole batch, new categories included, always reaches the split-times worker.
		/// </summary>
		public void NewResults(List<CategoryPrints> results) {
			if (!IsRunning) {
                return;
			}

            try {
                lock(shutdownLock) {
                    if (this.results == null) {
                        this.results = new List<CategoryPrints>();
                    }

                    foreach (CategoryPrints cp in results) {
                        // Contains and IndexOf use CategoryPrints equality, so whatever that type
                        // treats as equal replaces the stored entry.
                        if (this.results.Contains(cp)) {
                            int index = this.results.IndexOf(cp);
                            this.results[index] = cp;

                            TimeInChangeNewResults(cp);
                            LegResultsNewResults(cp);
                            FinalResultsNewResults(cp);
                            FollowUpNewResults(cp);
                        }
                        else {
                            this.results.Add(cp);

                            // Marshals onto the UI thread with Invoke and blocks until the list
                            // boxes are filled, while this thread still holds shutdownLock.
                            AddCategoryToResultCombos(cp);
                        }
                    }

                    SplitTimesNewResults(results);
                }
            }
            catch (Exception ex) {
                Log("NewResults", ex);
            }
		}
        
        /// <summary>
        /// Tells the caller which categories to fetch. A category known locally is fetched only
        /// when the server stamp is newer; a category unknown locally is always fetched; local
        /// categories missing on the server are ignored. Example: server {A:10, B:5, C:7} with
        /// local A at 8 and B at 5 gives A (10 &gt; 8) and C (unknown), but not B (5 is not &gt;
        /// 5). IsRunning is not checked, so with results null every server category is returned. An
        /// empty result is returned as null.
        /// </summary>
        public FetchData[] GetInterestingResults(Dictionary<string, long> serverData) {
            if (serverData == null || serverData.Count < 1) {
                return null;
            }

            List<FetchData> fetchList = new List<FetchData>();
            // Works on a copy so that removing matched names leaves the caller's dictionary
            // intact.
            Dictionary<string, long> localData = new Dictionary<string, long>(serverData);

            lock(shutdownLock) {
                try {
                    if (results != null) {
                        foreach (CategoryPrints cp in results) {
                            long lastTimeStamp;
                            if (localData.TryGetValue(cp.Name, out lastTimeStamp)) {
                                localData.Remove(cp.Name);
                                if (lastTimeStamp > cp.TimeStamp) {
                                    fetchList.Add(new FetchData(DataStatus.Types.ObriRio, cp.Name));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    Log("GetInterestingResults", ex);
                }
            }

            // Whatever is left in the copy was not matched to any local category, so each
            // remaining name is requested. This loop runs outside the lock because it reads only
            // the copy.
            foreach (string cpName in localData.Keys) {
                fetchList.Add(new FetchData(DataStatus.Types.ObriRio, cpName));
            }

            if (fetchList.Count > 0) {
                return fetchList.ToArray();
            }
            return null;
        }

        private delegate void DoAddCategoryToResultCombos(CategoryPrints cp);
        /// <summary>
        /// Adds a new category to the category lists of all five tabs on the UI thread.
        /// </summary>
        private void AddCategoryToResultCombos(CategoryPrints cp) {
            if (this.InvokeRequired) {
                this.Invoke(new DoAddCategoryToResultCombos(AddCategoryToResultCombos), new object[] { cp });
            }
            else {
                AddCategoryToTimeInChange(cp);
                AddCategoryToLegResults(cp);
                AddCategoryFinalResults(cp);
                AddCategoryToFollowUp(cp);
                AddCategoryToSplitTimes(cp);
            }
        }

		/// <summary>
		/// True only when a competition is loaded and IsDifferentCompetition reports a change.
		/// Exceptions are logged and treated as no restart.
		/// </summary>
		private bool NeedFullRestart(LocalCompetitionData localDb) {
            try {
				lock(shutdownLock) {
					if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb)) {
						return true;
					}
				}
			}
            catch (Exception ex) {
                Log("NeedFullRestart", ex);
            }
            return false;
		}

		/// <summary>
		/// Builds the Competition from localDb and starts the tabs in a fixed order.
		/// StartSplitTimesTab adds reloaded rows to the events list view directly, so this must run
		/// on the UI thread.
		/// </summary>
		private void DoStart() {
			Competition competition = Competition.GetCompetition(localDb);

			StartTimeInChangeTab(competition);
			StartLegResultsTab(competition);
			StartFinalResultsTab(competition);
			StartFollowUpTab(competition);
            StartSplitTimesTab(competition);
            StartEventsTab(competition);
		}

		/// <summary>
		/// Stops the workers (the events tab has none), clears every tab and then drops results and
		/// localDb. resultsFolder and the other settings stay set.
		/// </summary>
		private void DoStop() {
			StopTimeInChangeTab();
            StopLegResultsTab();
			StopFinalResultsTab();
            StopFollowUpTab();
            StopSplitTimesTab();
			CleanUI();
			results = null;
			localDb = null;
		}

		/// <summary>
		/// Used when a start fails partway. Each Stop... method tolerates null fields, so it is
		/// harmless for tabs that never started. UI and results are left alone.
		/// </summary>
		private void DoStartCleanup() {
			StopTimeInChangeTab();
			StopLegResultsTab();
			StopFinalResultsTab();
			StopFollowUpTab();
            StopSplitTimesTab();
		}

		private void CleanUI() {
			CleanTimeInChangeTabUI();
			CleanLegResultsTabUI();
            CleanFinalResultsTabUI();
            CleanFollowUpTabUI();
            CleanSplitTimesTabUI();
            CleanEventsTab();
		}

		/// <summary>
		/// Only the events columns are retranslated here. Other texts (leg format, "all" label,
		/// follow-up message) are read at start and change only after a restart.
		/// </summary>
		public void SetLanguage(ILanguageProvider langProvider) {
			this.langProvider = langProvider;
            TranslateEventsTab();
		}

        /// <summary>
        /// Returns an empty string until a language provider has been set, which leaves labels and
        /// format strings empty.
        /// </summary>
        public string GetString(string name) {
            if (langProvider == null) {
                return "";
            }
            return langProvider.GetString(name);
        }

		/// <summary>
		/// With a null exception the method argument is logged as a plain message;
		/// ShowRelaySplitTime uses this to log text that is not a method name.
		/// </summary>
		private void Log(string method, Exception ex) {
            if (ex == null) {
                FireLog(method);
            }
            else {
                FireLog(new AnnouncerEventArgs("AnnouncerControlRelay::" + method + "() " + ex.Message));
            }
		}
        
        /// <summary>
        /// logLockObject serializes events from UI and worker threads, so subscribers see one log
        /// event at a time.
        /// </summary>
        private void FireLog(AnnouncerEventArgs args) {
            lock(logLockObject) {
                try {
                    LogEvent(this, args);
                }
                catch (Exception ex) {
                    ErrorHandler.Trace(ex);
                }
            }
		}

        public void FireLog(string description) {
            FireLog(new AnnouncerEventArgs(description));
		}

        /// <summary>
        /// Builds the prefix from the reflected type and method name, with the exception message
        /// appended when one is given.
        /// </summary>
        public void Log(MethodBase method, Exception ex) {
            if (ex == null) {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            }
            else {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
            }
		}
		
		/// <summary>
		/// Sends the requested state in the event arguments; exceptions go to ErrorHandler.Trace.
		/// </summary>
		private void FireFullScreenEvent(bool fullScreen) {
            lock(fullScreenLockObject) {
			    try {
                    RequestForFullScreen(this, new AnnouncerEventArgs(fullScreen));
			    }
                catch (Exception ex) {
                    ErrorHandler.Trace(ex);
                }
            }
		}
        
        /// <summary>
        /// Called by ResultUpdater threads. Invoke blocks the worker until the UI thread has
        /// applied the text.
        /// </summary>
        private delegate void DoShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType);

        /// <summary>
        /// Offered to all three result tabs. Each tab checks the result type, so only the tab whose
        /// type matches takes the text, and true selects its upper pane.
        /// </summary>
        public void ShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new DoShowTopResults(ShowTopResults), new object[] { formattedResults, resultType });
                }
                else {
                    TimeInChangeShowResults(formattedResults, resultType, true);
                    LegResultsShowResults(formattedResults, resultType, true);
                    FinalResultsShowResults(formattedResults, resultType, true);
                }
            }
            catch (Exception ex) {
                Log("ShowTopResults", ex);
            }
        }

        private delegate void DoShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        /// <summary>
        /// Same routing as ShowTopResults, but false selects the lower pane of the changeover and
        /// leg tabs.
        /// </summary>
        public void ShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new DoShowBottomResults(ShowBottomResults), new object[] { formattedResults, resultType });
                }
                else {
                    TimeInChangeShowResults(formattedResults, resultType, false);
                    LegResultsShowResults(formattedResults, resultType, false);
                    FinalResultsShowResults(formattedResults, resultType, false);
                }
            }
            catch (Exception ex) {
                Log("ShowBottomResults", ex);
            }
        }

        /// <summary>
        /// The relay screen has no start list and no individual finish or split lists; its
        /// FinishUpdater reports through ShowRelaySplitTime and ShowRelayResultEvent.
        /// </summary>
        public void StartingPersons(List<string> persons) {
        }

        public void ShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category, int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday) {
        }

        public void ShowSplitTime(Person p, int position, string category, int difference, string timePoint, int splitPointOrder, int cardNo, long eventTimeStamp) {
        }

        public void WriteException(string msg, Exception e) {
        }

        private delegate void DoShowFollowUpResults(string formattedResults, int highlighStart, int highlightLength, bool hasFinished);
        /// <summary>
        /// The highlight range and finished flag pass through Invoke, but only the text is
        /// displayed.
        /// </summary>
        public void ShowFollowUpResults(string formattedResults, int highlightStart, int highlightLength, bool hasFinished) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new DoShowFollowUpResults(ShowFollowUpResults), new object[] { formattedResults, highlightStart, highlightLength, hasFinished });
                }
                else {
                    FollowUpShowResults(formattedResults);
                }
            }
            catch (Exception ex) {
                Log("ShowFollowUpResults", ex);
            }
        }

        /// <summary>
        /// Argument-less event used by the toggle button. Exceptions go to the announcer log rather
        /// than to ErrorHandler.Trace.
        /// </summary>
        private void FireFullScreenEvent() {
            lock(fullScreenLockObject) {
                try {
                    RequestForFullScreen(this, new AnnouncerEventArgs());
                }
                catch (Exception ex) {
                    Log("FireFullScreenEvent", ex);
                }
            }
        }
        
        /// <summary>
        /// Releases designer components only; worker threads are stopped through TurnClientOff.
        /// </summary>
        protected override void Dispose(bool disposing) {   
            if (disposing && (components != null)) { 
				components.Dispose();   
			} 
			base.Dispose(disposing); 
		}
        
        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelayAnnouncerControl));
            this.ac_tabControlMainRelay = new System.Windows.Forms.TabControl();
            this.ac_tabPagobriRioInChange = new System.Windows.Forms.TabPage();
            this.ac_splitContainerTimeInChange = new System.Windows.Forms.SplitContainer();
            this.ac_tableLayoutPanelTimeInChangeMain1 = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxTimeInChangeCategories1 = new System.Windows.Forms.ListBox();
            this.ac_listBoxTimeInChange1 = new System.Windows.Forms.ListBox();
            this.ac_textBoxTimeInChange1 = new System.Windows.Forms.TextBox();
            this.ac_tableLayoutPanelTimeInChangeMain2 = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxTimeInChangeCategories2 = new System.Windows.Forms.ListBox();
            this.ac_listBoxTimeInChange2 = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ac_buttonRelayToggleScreenSize = new System.Windows.Forms.Button();
            this.ac_textBoxTimeInChange2 = new System.Windows.Forms.TextBox();
            this.ac_tabPageLegResults = new System.Windows.Forms.TabPage();
            this.ac_splitContainerLegResults = new System.Windows.Forms.SplitContainer();
            this.ac_tableLayoutPanelLegResultsMain1 = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxLegResultsCategories1 = new System.Windows.Forms.ListBox();
            this.ac_listBoxLegResults1 = new System.Windows.Forms.ListBox();
            this.ac_textBoxLegResults1 = new System.Windows.Forms.TextBox();
            this.ac_tableLayoutPanelLegResultsMain2 = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxLegResultsCategories2 = new System.Windows.Forms.ListBox();
            this.ac_listBoxLegResults2 = new System.Windows.Forms.ListBox();
            this.ac_textBoxLegResults2 = new System.Windows.Forms.TextBox();
            this.ac_tabPageFinalResults = new System.Windows.Forms.TabPage();
            this.ac_tableLayoutPanelRelayFinalResultsMain = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxRelayFinalResultsCategories = new System.Windows.Forms.ListBox();
            this.ac_textBoxRelayFinalResults = new System.Windows.Forms.TextBox();
            this.ac_tabPageFollowUpRelay = new System.Windows.Forms.TabPage();
            this.ac_tableLayoutPanelRelayFollowUpMain = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxFollowUpCategories = new System.Windows.Forms.ListBox();
            this.ac_listBoxFollowUpLeg = new System.Windows.Forms.ListBox();
            this.ac_listBoxFollowUpClub = new System.Windows.Forms.ListBox();
            this.ac_textBoxFollowUpResults = new System.Windows.Forms.TextBox();
            this.ac_tabPageSplitTimesRelay = new System.Windows.Forms.TabPage();
            this.ac_tableLayoutPanelSplitTimes = new System.Windows.Forms.TableLayoutPanel();
            this.ac_listBoxSplitTimePoints = new System.Windows.Forms.ListBox();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.announcerSplitTimesControl1 = new ObriRio.WpfControls.Views.AnnouncerSplitTimesControl();
            this.ac_listBoxSplitPointLegs = new System.Windows.Forms.ListBox();
            this.ac_listBoxSplitPointCategories = new System.Windows.Forms.ListBox();
            this.ac_tabPageRelayEvents = new System.Windows.Forms.TabPage();
            this.ac_listViewRelayEvents = new System.Windows.Forms.ListView();
            this.ac_eventColumnTimePoint = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnCategory = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnTeam = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnTotalPosition = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnTotalTime = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnTotalDifference = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnPerson = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnLegPosition = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnLegTime = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnLegDifference = new System.Windows.Forms.ColumnHeader();
            this.ac_eventColumnStatus = new System.Windows.Forms.ColumnHeader();
            this.ac_tabControlMainRelay.SuspendLayout();
            this.ac_tabPagobriRioInChange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerTimeInChange)).BeginInit();
            this.ac_splitContainerTimeInChange.Panel1.SuspendLayout();
            this.ac_splitContainerTimeInChange.Panel2.SuspendLayout();
            this.ac_splitContainerTimeInChange.SuspendLayout();
            this.ac_tableLayoutPanelTimeInChangeMain1.SuspendLayout();
            this.ac_tableLayoutPanelTimeInChangeMain2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ac_tabPageLegResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerLegResults)).BeginInit();
            this.ac_splitContainerLegResults.Panel1.SuspendLayout();
            this.ac_splitContainerLegResults.Panel2.SuspendLayout();
            this.ac_splitContainerLegResults.SuspendLayout();
            this.ac_tableLayoutPanelLegResultsMain1.SuspendLayout();
            this.ac_tableLayoutPanelLegResultsMain2.SuspendLayout();
            this.ac_tabPageFinalResults.SuspendLayout();
            this.ac_tableLayoutPanelRelayFinalResultsMain.SuspendLayout();
            this.ac_tabPageFollowUpRelay.SuspendLayout();
            this.ac_tableLayoutPanelRelayFollowUpMain.SuspendLayout();
            this.ac_tabPageSplitTimesRelay.SuspendLayout();
            this.ac_tableLayoutPanelSplitTimes.SuspendLayout();
            this.ac_tabPageRelayEvents.SuspendLayout();
            this.SuspendLayout();
            // 
            // ac_tabControlMainRelay
            // 
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPagobriRioInChange);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageLegResults);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageFinalResults);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageFollowUpRelay);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageSplitTimesRelay);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageRelayEvents);
            this.ac_tabControlMainRelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tabControlMainRelay.Location = new System.Drawing.Point(0, 0);
            this.ac_tabControlMainRelay.Name = "ac_tabControlMainRelay";
            this.ac_tabControlMainRelay.SelectedIndex = 0;
            this.ac_tabControlMainRelay.Size = new System.Drawing.Size(700, 307);
            this.ac_tabControlMainRelay.TabIndex = 0;
            // 
            // ac_tabPagobriRioInChange
            // 
            this.ac_tabPagobriRioInChange.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPagobriRioInChange.Controls.Add(this.ac_splitContainerTimeInChange);
            this.ac_tabPagobriRioInChange.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPagobriRioInChange.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tabPagobriRioInChange.Name = "ac_tabPagobriRioInChange";
            this.ac_tabPagobriRioInChange.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPagobriRioInChange.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPagobriRioInChange.TabIndex = 0;
            this.ac_tabPagobriRioInChange.Text = "Tilanne vaihdossa";
            // 
            // ac_splitContainerTimeInChange
            // 
            this.ac_splitContainerTimeInChange.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerTimeInChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerTimeInChange.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerTimeInChange.Margin = new System.Windows.Forms.Padding(0);
            this.ac_splitContainerTimeInChange.Name = "ac_splitContainerTimeInChange";
            this.ac_splitContainerTimeInChange.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerTimeInChange.Panel1
            // 
            this.ac_splitContainerTimeInChange.Panel1.Controls.Add(this.ac_tableLayoutPanelTimeInChangeMain1);
            // 
            // ac_splitContainerTimeInChange.Panel2
            // 
            this.ac_splitContainerTimeInChange.Panel2.Controls.Add(this.ac_tableLayoutPanelTimeInChangeMain2);
            this.ac_splitContainerTimeInChange.Size = new System.Drawing.Size(686, 272);
            this.ac_splitContainerTimeInChange.SplitterDistance = 132;
            this.ac_splitContainerTimeInChange.TabIndex = 0;
            // 
            // ac_tableLayoutPanelTimeInChangeMain1
            // 
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnCount = 3;
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_listBoxTimeInChangeCategories1, 0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_listBoxTimeInChange1, 1, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_textBoxTimeInChange1, 2, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelTimeInChangeMain1.Location = new System.Drawing.Point(0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Name = "ac_tableLayoutPanelTimeInChangeMain1";
            this.ac_tableLayoutPanelTimeInChangeMain1.RowCount = 1;
            this.ac_tableLayoutPanelTimeInChangeMain1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain1.Size = new System.Drawing.Size(682, 128);
            this.ac_tableLayoutPanelTimeInChangeMain1.TabIndex = 0;
            // 
            // ac_listBoxTimeInChangeCategories1
            // 
            this.ac_listBoxTimeInChangeCategories1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxTimeInChangeCategories1.FormattingEnabled = true;
            this.ac_listBoxTimeInChangeCategories1.ItemHeight = 16;
            this.ac_listBoxTimeInChangeCategories1.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxTimeInChangeCategories1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxTimeInChangeCategories1.Name = "ac_listBoxTimeInChangeCategories1";
            this.ac_listBoxTimeInChangeCategories1.Size = new System.Drawing.Size(110, 128);
            this.ac_listBoxTimeInChangeCategories1.TabIndex = 0;
            this.ac_listBoxTimeInChangeCategories1.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxTimeInChangeCategories1_SelectedIndexChanged);
            // 
            // ac_listBoxTimeInChange1
            // 
            this.ac_listBoxTimeInChange1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxTimeInChange1.FormattingEnabled = true;
            this.ac_listBoxTimeInChange1.ItemHeight = 16;
            this.ac_listBoxTimeInChange1.Location = new System.Drawing.Point(110, 0);
            this.ac_listBoxTimeInChange1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxTimeInChange1.Name = "ac_listBoxTimeInChange1";
            this.ac_listBoxTimeInChange1.Size = new System.Drawing.Size(110, 128);
            this.ac_listBoxTimeInChange1.TabIndex = 1;
            this.ac_listBoxTimeInChange1.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxTimeInChange1_SelectedIndexChanged);
            // 
            // ac_textBoxTimeInChange1
            // 
            this.ac_textBoxTimeInChange1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxTimeInChange1.BackColor = System.Drawing.Color.White;
            this.ac_textBoxTimeInChange1.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxTimeInChange1.Location = new System.Drawing.Point(220, 0);
            this.ac_textBoxTimeInChange1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxTimeInChange1.Multiline = true;
            this.ac_textBoxTimeInChange1.Name = "ac_textBoxTimeInChange1";
            this.ac_textBoxTimeInChange1.ReadOnly = true;
            this.ac_textBoxTimeInChange1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxTimeInChange1.Size = new System.Drawing.Size(462, 128);
            this.ac_textBoxTimeInChange1.TabIndex = 2;
            this.ac_textBoxTimeInChange1.WordWrap = false;
            // 
            // ac_tableLayoutPanelTimeInChangeMain2
            // 
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnCount = 3;
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.ac_listBoxTimeInChangeCategories2, 0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.ac_listBoxTimeInChange2, 1, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.panel1, 2, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelTimeInChangeMain2.Location = new System.Drawing.Point(0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Margin = new System.Windows.Forms.Padding(1);
            this.ac_tableLayoutPanelTimeInChangeMain2.Name = "ac_tableLayoutPanelTimeInChangeMain2";
            this.ac_tableLayoutPanelTimeInChangeMain2.RowCount = 1;
            this.ac_tableLayoutPanelTimeInChangeMain2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain2.Size = new System.Drawing.Size(682, 132);
            this.ac_tableLayoutPanelTimeInChangeMain2.TabIndex = 0;
            // 
            // ac_listBoxTimeInChangeCategories2
            // 
            this.ac_listBoxTimeInChangeCategories2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxTimeInChangeCategories2.FormattingEnabled = true;
            this.ac_listBoxTimeInChangeCategories2.HorizontalScrollbar = true;
            this.ac_listBoxTimeInChangeCategories2.ItemHeight = 16;
            this.ac_listBoxTimeInChangeCategories2.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxTimeInChangeCategories2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxTimeInChangeCategories2.Name = "ac_listBoxTimeInChangeCategories2";
            this.ac_listBoxTimeInChangeCategories2.Size = new System.Drawing.Size(110, 132);
            this.ac_listBoxTimeInChangeCategories2.TabIndex = 0;
            this.ac_listBoxTimeInChangeCategories2.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxTimeInChangeCategories2_SelectedIndexChanged);
            // 
            // ac_listBoxTimeInChange2
            // 
            this.ac_listBoxTimeInChange2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxTimeInChange2.FormattingEnabled = true;
            this.ac_listBoxTimeInChange2.ItemHeight = 16;
            this.ac_listBoxTimeInChange2.Location = new System.Drawing.Point(110, 0);
            this.ac_listBoxTimeInChange2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxTimeInChange2.Name = "ac_listBoxTimeInChange2";
            this.ac_listBoxTimeInChange2.Size = new System.Drawing.Size(110, 132);
            this.ac_listBoxTimeInChange2.TabIndex = 1;
            this.ac_listBoxTimeInChange2.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxTimeInChange2_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ac_buttonRelayToggleScreenSize);
            this.panel1.Controls.Add(this.ac_textBoxTimeInChange2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(220, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(462, 132);
            this.panel1.TabIndex = 2;
            // 
            // ac_buttonRelayToggleScreenSize
            // 
            this.ac_buttonRelayToggleScreenSize.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ac_buttonRelayToggleScreenSize.Image = (System.Drawing.Image)(resources.GetObject("ac_buttonRelayToggleScreenSize.Image"));
            this.ac_buttonRelayToggleScreenSize.Location = new System.Drawing.Point(439, 108);
            this.ac_buttonRelayToggleScreenSize.Margin = new System.Windows.Forms.Padding(0);
            this.ac_buttonRelayToggleScreenSize.Name = "ac_buttonRelayToggleScreenSize";
            this.ac_buttonRelayToggleScreenSize.Size = new System.Drawing.Size(24, 24);
            this.ac_buttonRelayToggleScreenSize.TabIndex = 1;
            this.ac_buttonRelayToggleScreenSize.UseVisualStyleBackColor = true;
            this.ac_buttonRelayToggleScreenSize.Click += new System.EventHandler(this.ac_buttonRelayToggleScreenSize_Click);
            // 
            // ac_textBoxTimeInChange2
            // 
            this.ac_textBoxTimeInChange2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxTimeInChange2.BackColor = System.Drawing.Color.White;
            this.ac_textBoxTimeInChange2.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxTimeInChange2.Location = new System.Drawing.Point(0, 1);
            this.ac_textBoxTimeInChange2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxTimeInChange2.Multiline = true;
            this.ac_textBoxTimeInChange2.Name = "ac_textBoxTimeInChange2";
            this.ac_textBoxTimeInChange2.ReadOnly = true;
            this.ac_textBoxTimeInChange2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxTimeInChange2.Size = new System.Drawing.Size(461, 130);
            this.ac_textBoxTimeInChange2.TabIndex = 0;
            this.ac_textBoxTimeInChange2.WordWrap = false;
            // 
            // ac_tabPageLegResults
            // 
            this.ac_tabPageLegResults.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageLegResults.Controls.Add(this.ac_splitContainerLegResults);
            this.ac_tabPageLegResults.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageLegResults.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tabPageLegResults.Name = "ac_tabPageLegResults";
            this.ac_tabPageLegResults.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageLegResults.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageLegResults.TabIndex = 1;
            this.ac_tabPageLegResults.Text = "Osuustulokset";
            // 
            // ac_splitContainerLegResults
            // 
            this.ac_splitContainerLegResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerLegResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerLegResults.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerLegResults.Margin = new System.Windows.Forms.Padding(0);
            this.ac_splitContainerLegResults.Name = "ac_splitContainerLegResults";
            this.ac_splitContainerLegResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerLegResults.Panel1
            // 
            this.ac_splitContainerLegResults.Panel1.Controls.Add(this.ac_tableLayoutPanelLegResultsMain1);
            // 
            // ac_splitContainerLegResults.Panel2
            // 
            this.ac_splitContainerLegResults.Panel2.Controls.Add(this.ac_tableLayoutPanelLegResultsMain2);
            this.ac_splitContainerLegResults.Size = new System.Drawing.Size(686, 272);
            this.ac_splitContainerLegResults.SplitterDistance = 132;
            this.ac_splitContainerLegResults.TabIndex = 0;
            // 
            // ac_tableLayoutPanelLegResultsMain1
            // 
            this.ac_tableLayoutPanelLegResultsMain1.ColumnCount = 3;
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_listBoxLegResultsCategories1, 0, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_listBoxLegResults1, 1, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_textBoxLegResults1, 2, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelLegResultsMain1.Location = new System.Drawing.Point(0, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tableLayoutPanelLegResultsMain1.Name = "ac_tableLayoutPanelLegResultsMain1";
            this.ac_tableLayoutPanelLegResultsMain1.RowCount = 1;
            this.ac_tableLayoutPanelLegResultsMain1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 128F));
            this.ac_tableLayoutPanelLegResultsMain1.Size = new System.Drawing.Size(682, 128);
            this.ac_tableLayoutPanelLegResultsMain1.TabIndex = 0;
            // 
            // ac_listBoxLegResultsCategories1
            // 
            this.ac_listBoxLegResultsCategories1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxLegResultsCategories1.FormattingEnabled = true;
            this.ac_listBoxLegResultsCategories1.ItemHeight = 16;
            this.ac_listBoxLegResultsCategories1.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxLegResultsCategories1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxLegResultsCategories1.Name = "ac_listBoxLegResultsCategories1";
            this.ac_listBoxLegResultsCategories1.Size = new System.Drawing.Size(110, 128);
            this.ac_listBoxLegResultsCategories1.TabIndex = 0;
            this.ac_listBoxLegResultsCategories1.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxLegResultsCategories1_SelectedIndexChanged);
            // 
            // ac_listBoxLegResults1
            // 
            this.ac_listBoxLegResults1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxLegResults1.FormattingEnabled = true;
            this.ac_listBoxLegResults1.ItemHeight = 16;
            this.ac_listBoxLegResults1.Location = new System.Drawing.Point(110, 0);
            this.ac_listBoxLegResults1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxLegResults1.Name = "ac_listBoxLegResults1";
            this.ac_listBoxLegResults1.Size = new System.Drawing.Size(110, 128);
            this.ac_listBoxLegResults1.TabIndex = 1;
            this.ac_listBoxLegResults1.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxLegResults1_SelectedIndexChanged);
            // 
            // ac_textBoxLegResults1
            // 
            this.ac_textBoxLegResults1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxLegResults1.BackColor = System.Drawing.Color.White;
            this.ac_textBoxLegResults1.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxLegResults1.Location = new System.Drawing.Point(220, 0);
            this.ac_textBoxLegResults1.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxLegResults1.Multiline = true;
            this.ac_textBoxLegResults1.Name = "ac_textBoxLegResults1";
            this.ac_textBoxLegResults1.ReadOnly = true;
            this.ac_textBoxLegResults1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxLegResults1.Size = new System.Drawing.Size(462, 128);
            this.ac_textBoxLegResults1.TabIndex = 2;
            this.ac_textBoxLegResults1.WordWrap = false;
            // 
            // ac_tableLayoutPanelLegResultsMain2
            // 
            this.ac_tableLayoutPanelLegResultsMain2.ColumnCount = 3;
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_listBoxLegResultsCategories2, 0, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_listBoxLegResults2, 1, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_textBoxLegResults2, 2, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelLegResultsMain2.Location = new System.Drawing.Point(0, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tableLayoutPanelLegResultsMain2.Name = "ac_tableLayoutPanelLegResultsMain2";
            this.ac_tableLayoutPanelLegResultsMain2.RowCount = 1;
            this.ac_tableLayoutPanelLegResultsMain2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 132F));
            this.ac_tableLayoutPanelLegResultsMain2.Size = new System.Drawing.Size(682, 132);
            this.ac_tableLayoutPanelLegResultsMain2.TabIndex = 0;
            // 
            // ac_listBoxLegResultsCategories2
            // 
            this.ac_listBoxLegResultsCategories2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxLegResultsCategories2.FormattingEnabled = true;
            this.ac_listBoxLegResultsCategories2.ItemHeight = 16;
            this.ac_listBoxLegResultsCategories2.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxLegResultsCategories2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxLegResultsCategories2.Name = "ac_listBoxLegResultsCategories2";
            this.ac_listBoxLegResultsCategories2.Size = new System.Drawing.Size(110, 132);
            this.ac_listBoxLegResultsCategories2.TabIndex = 0;
            this.ac_listBoxLegResultsCategories2.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxLegResultsCategories2_SelectedIndexChanged);
            // 
            // ac_listBoxLegResults2
            // 
            this.ac_listBoxLegResults2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxLegResults2.FormattingEnabled = true;
            this.ac_listBoxLegResults2.ItemHeight = 16;
            this.ac_listBoxLegResults2.Location = new System.Drawing.Point(110, 0);
            this.ac_listBoxLegResults2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxLegResults2.Name = "ac_listBoxLegResults2";
            this.ac_listBoxLegResults2.Size = new System.Drawing.Size(110, 132);
            this.ac_listBoxLegResults2.TabIndex = 1;
            this.ac_listBoxLegResults2.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxLegResults2_SelectedIndexChanged);
            // 
            // ac_textBoxLegResults2
            // 
            this.ac_textBoxLegResults2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxLegResults2.BackColor = System.Drawing.Color.White;
            this.ac_textBoxLegResults2.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxLegResults2.Location = new System.Drawing.Point(220, 0);
            this.ac_textBoxLegResults2.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxLegResults2.Multiline = true;
            this.ac_textBoxLegResults2.Name = "ac_textBoxLegResults2";
            this.ac_textBoxLegResults2.ReadOnly = true;
            this.ac_textBoxLegResults2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxLegResults2.Size = new System.Drawing.Size(462, 132);
            this.ac_textBoxLegResults2.TabIndex = 2;
            this.ac_textBoxLegResults2.WordWrap = false;
            // 
            // ac_tabPageFinalResults
            // 
            this.ac_tabPageFinalResults.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageFinalResults.Controls.Add(this.ac_tableLayoutPanelRelayFinalResultsMain);
            this.ac_tabPageFinalResults.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageFinalResults.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tabPageFinalResults.Name = "ac_tabPageFinalResults";
            this.ac_tabPageFinalResults.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageFinalResults.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageFinalResults.TabIndex = 2;
            this.ac_tabPageFinalResults.Text = "Lopputulokset";
            // 
            // ac_tableLayoutPanelRelayFinalResultsMain
            // 
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnCount = 2;
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.Controls.Add(this.ac_listBoxRelayFinalResultsCategories, 0, 0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Controls.Add(this.ac_textBoxRelayFinalResults, 1, 0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelRelayFinalResultsMain.Location = new System.Drawing.Point(3, 3);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Name = "ac_tableLayoutPanelRelayFinalResultsMain";
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowCount = 1;
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 272F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.Size = new System.Drawing.Size(686, 272);
            this.ac_tableLayoutPanelRelayFinalResultsMain.TabIndex = 0;
            // 
            // ac_listBoxRelayFinalResultsCategories
            // 
            this.ac_listBoxRelayFinalResultsCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxRelayFinalResultsCategories.FormattingEnabled = true;
            this.ac_listBoxRelayFinalResultsCategories.ItemHeight = 16;
            this.ac_listBoxRelayFinalResultsCategories.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxRelayFinalResultsCategories.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxRelayFinalResultsCategories.Name = "ac_listBoxRelayFinalResultsCategories";
            this.ac_listBoxRelayFinalResultsCategories.Size = new System.Drawing.Size(130, 272);
            this.ac_listBoxRelayFinalResultsCategories.TabIndex = 0;
            this.ac_listBoxRelayFinalResultsCategories.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged);
            // 
            // ac_textBoxRelayFinalResults
            // 
            this.ac_textBoxRelayFinalResults.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxRelayFinalResults.BackColor = System.Drawing.Color.White;
            this.ac_textBoxRelayFinalResults.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxRelayFinalResults.Location = new System.Drawing.Point(130, 0);
            this.ac_textBoxRelayFinalResults.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxRelayFinalResults.Multiline = true;
            this.ac_textBoxRelayFinalResults.Name = "ac_textBoxRelayFinalResults";
            this.ac_textBoxRelayFinalResults.ReadOnly = true;
            this.ac_textBoxRelayFinalResults.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxRelayFinalResults.Size = new System.Drawing.Size(556, 272);
            this.ac_textBoxRelayFinalResults.TabIndex = 1;
            this.ac_textBoxRelayFinalResults.WordWrap = false;
            // 
            // ac_tabPageFollowUpRelay
            // 
            this.ac_tabPageFollowUpRelay.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageFollowUpRelay.Controls.Add(this.ac_tableLayoutPanelRelayFollowUpMain);
            this.ac_tabPageFollowUpRelay.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageFollowUpRelay.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tabPageFollowUpRelay.Name = "ac_tabPageFollowUpRelay";
            this.ac_tabPageFollowUpRelay.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageFollowUpRelay.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageFollowUpRelay.TabIndex = 3;
            this.ac_tabPageFollowUpRelay.Text = "Seuranta";
            // 
            // ac_tableLayoutPanelRelayFollowUpMain
            // 
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnCount = 4;
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpCategories, 0, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpLeg, 1, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpClub, 2, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_textBoxFollowUpResults, 3, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelRelayFollowUpMain.Location = new System.Drawing.Point(3, 3);
            this.ac_tableLayoutPanelRelayFollowUpMain.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Name = "ac_tableLayoutPanelRelayFollowUpMain";
            this.ac_tableLayoutPanelRelayFollowUpMain.RowCount = 1;
            this.ac_tableLayoutPanelRelayFollowUpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFollowUpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 272F));
            this.ac_tableLayoutPanelRelayFollowUpMain.Size = new System.Drawing.Size(686, 272);
            this.ac_tableLayoutPanelRelayFollowUpMain.TabIndex = 0;
            // 
            // ac_listBoxFollowUpCategories
            // 
            this.ac_listBoxFollowUpCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxFollowUpCategories.FormattingEnabled = true;
            this.ac_listBoxFollowUpCategories.ItemHeight = 16;
            this.ac_listBoxFollowUpCategories.Location = new System.Drawing.Point(0, 0);
            this.ac_listBoxFollowUpCategories.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxFollowUpCategories.Name = "ac_listBoxFollowUpCategories";
            this.ac_listBoxFollowUpCategories.Size = new System.Drawing.Size(110, 272);
            this.ac_listBoxFollowUpCategories.TabIndex = 0;
            this.ac_listBoxFollowUpCategories.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxFollowUpCategories_SelectedIndexChanged);
            // 
            // ac_listBoxFollowUpLeg
            // 
            this.ac_listBoxFollowUpLeg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxFollowUpLeg.FormattingEnabled = true;
            this.ac_listBoxFollowUpLeg.ItemHeight = 16;
            this.ac_listBoxFollowUpLeg.Location = new System.Drawing.Point(110, 0);
            this.ac_listBoxFollowUpLeg.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxFollowUpLeg.Name = "ac_listBoxFollowUpLeg";
            this.ac_listBoxFollowUpLeg.Size = new System.Drawing.Size(110, 272);
            this.ac_listBoxFollowUpLeg.TabIndex = 1;
            this.ac_listBoxFollowUpLeg.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxFollowUpLeg_SelectedIndexChanged);
            // 
            // ac_listBoxFollowUpClub
            // 
            this.ac_listBoxFollowUpClub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxFollowUpClub.FormattingEnabled = true;
            this.ac_listBoxFollowUpClub.HorizontalScrollbar = true;
            this.ac_listBoxFollowUpClub.ItemHeight = 16;
            this.ac_listBoxFollowUpClub.Location = new System.Drawing.Point(220, 0);
            this.ac_listBoxFollowUpClub.Margin = new System.Windows.Forms.Padding(0);
            this.ac_listBoxFollowUpClub.Name = "ac_listBoxFollowUpClub";
            this.ac_listBoxFollowUpClub.Size = new System.Drawing.Size(150, 272);
            this.ac_listBoxFollowUpClub.TabIndex = 2;
            this.ac_listBoxFollowUpClub.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxFollowUpClub_SelectedIndexChanged);
            // 
            // ac_textBoxFollowUpResults
            // 
            this.ac_textBoxFollowUpResults.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ac_textBoxFollowUpResults.BackColor = System.Drawing.Color.White;
            this.ac_textBoxFollowUpResults.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxFollowUpResults.Location = new System.Drawing.Point(370, 0);
            this.ac_textBoxFollowUpResults.Margin = new System.Windows.Forms.Padding(0);
            this.ac_textBoxFollowUpResults.Multiline = true;
            this.ac_textBoxFollowUpResults.Name = "ac_textBoxFollowUpResults";
            this.ac_textBoxFollowUpResults.ReadOnly = true;
            this.ac_textBoxFollowUpResults.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxFollowUpResults.Size = new System.Drawing.Size(316, 272);
            this.ac_textBoxFollowUpResults.TabIndex = 3;
            this.ac_textBoxFollowUpResults.WordWrap = false;
            // 
            // ac_tabPageSplitTimesRelay
            // 
            this.ac_tabPageSplitTimesRelay.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageSplitTimesRelay.Controls.Add(this.ac_tableLayoutPanelSplitTimes);
            this.ac_tabPageSplitTimesRelay.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageSplitTimesRelay.Margin = new System.Windows.Forms.Padding(0);
            this.ac_tabPageSplitTimesRelay.Name = "ac_tabPageSplitTimesRelay";
            this.ac_tabPageSplitTimesRelay.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageSplitTimesRelay.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageSplitTimesRelay.TabIndex = 4;
            this.ac_tabPageSplitTimesRelay.Text = "Väliaikapisteet";
            // 
            // ac_tableLayoutPanelSplitTimes
            // 
            this.ac_tableLayoutPanelSplitTimes.ColumnCount = 2;
            this.ac_tableLayoutPanelSplitTimes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.ac_tableLayoutPanelSplitTimes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelSplitTimes.Controls.Add(this.ac_listBoxSplitTimePoints, 0, 0);
            this.ac_tableLayoutPanelSplitTimes.Controls.Add(this.elementHost1, 1, 0);
            this.ac_tableLayoutPanelSplitTimes.Controls.Add(this.ac_listBoxSplitPointLegs, 0, 1);
            this.ac_tableLayoutPanelSplitTimes.Controls.Add(this.ac_listBoxSplitPointCategories, 0, 2);
            this.ac_tableLayoutPanelSplitTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tableLayoutPanelSplitTimes.Location = new System.Drawing.Point(3, 3);
            this.ac_tableLayoutPanelSplitTimes.Name = "ac_tableLayoutPanelSplitTimes";
            this.ac_tableLayoutPanelSplitTimes.RowCount = 3;
            this.ac_tableLayoutPanelSplitTimes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.ac_tableLayoutPanelSplitTimes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.ac_tableLayoutPanelSplitTimes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ac_tableLayoutPanelSplitTimes.Size = new System.Drawing.Size(686, 272);
            this.ac_tableLayoutPanelSplitTimes.TabIndex = 0;
            // 
            // ac_listBoxSplitTimePoints
            // 
            this.ac_listBoxSplitTimePoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxSplitTimePoints.FormattingEnabled = true;
            this.ac_listBoxSplitTimePoints.ItemHeight = 16;
            this.ac_listBoxSplitTimePoints.Location = new System.Drawing.Point(3, 3);
            this.ac_listBoxSplitTimePoints.Name = "ac_listBoxSplitTimePoints";
            this.ac_listBoxSplitTimePoints.Size = new System.Drawing.Size(194, 119);
            this.ac_listBoxSplitTimePoints.TabIndex = 0;
            this.ac_listBoxSplitTimePoints.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxSplitTimePoints_SelectedIndexChanged);
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elementHost1.Location = new System.Drawing.Point(203, 3);
            this.elementHost1.Name = "elementHost1";
            this.ac_tableLayoutPanelSplitTimes.SetRowSpan(this.elementHost1, 3);
            this.elementHost1.Size = new System.Drawing.Size(480, 266);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.announcerSplitTimesControl1;
            // 
            // ac_listBoxSplitPointLegs
            // 
            this.ac_listBoxSplitPointLegs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxSplitPointLegs.FormattingEnabled = true;
            this.ac_listBoxSplitPointLegs.ItemHeight = 16;
            this.ac_listBoxSplitPointLegs.Location = new System.Drawing.Point(3, 128);
            this.ac_listBoxSplitPointLegs.Name = "ac_listBoxSplitPointLegs";
            this.ac_listBoxSplitPointLegs.Size = new System.Drawing.Size(194, 119);
            this.ac_listBoxSplitPointLegs.TabIndex = 2;
            this.ac_listBoxSplitPointLegs.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxSplitPointLegs_SelectedIndexChanged);
            // 
            // ac_listBoxSplitPointCategories
            // 
            this.ac_listBoxSplitPointCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listBoxSplitPointCategories.FormattingEnabled = true;
            this.ac_listBoxSplitPointCategories.ItemHeight = 16;
            this.ac_listBoxSplitPointCategories.Location = new System.Drawing.Point(3, 253);
            this.ac_listBoxSplitPointCategories.Name = "ac_listBoxSplitPointCategories";
            this.ac_listBoxSplitPointCategories.Size = new System.Drawing.Size(194, 16);
            this.ac_listBoxSplitPointCategories.TabIndex = 3;
            this.ac_listBoxSplitPointCategories.SelectedIndexChanged += new System.EventHandler(this.ac_listBoxSplitPointCategories_SelectedIndexChanged);
            // 
            // ac_tabPageRelayEvents
            // 
            this.ac_tabPageRelayEvents.Controls.Add(this.ac_listViewRelayEvents);
            this.ac_tabPageRelayEvents.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageRelayEvents.Name = "ac_tabPageRelayEvents";
            this.ac_tabPageRelayEvents.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageRelayEvents.TabIndex = 5;
            this.ac_tabPageRelayEvents.Text = "Tapahtumat";
            this.ac_tabPageRelayEvents.UseVisualStyleBackColor = true;
            // 
            // ac_listViewRelayEvents
            // 
            this.ac_listViewRelayEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ac_eventColumnTimePoint,
            this.ac_eventColumnCategory,
            this.ac_eventColumnTeam,
            this.ac_eventColumnTotalPosition,
            this.ac_eventColumnTotalTime,
            this.ac_eventColumnTotalDifference,
            this.ac_eventColumnPerson,
            this.ac_eventColumnLegPosition,
            this.ac_eventColumnLegTime,
            this.ac_eventColumnLegDifference,
            this.ac_eventColumnStatus});
            this.ac_listViewRelayEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_listViewRelayEvents.FullRowSelect = true;
            this.ac_listViewRelayEvents.GridLines = true;
            this.ac_listViewRelayEvents.Location = new System.Drawing.Point(0, 0);
            this.ac_listViewRelayEvents.MultiSelect = false;
            this.ac_listViewRelayEvents.Name = "ac_listViewRelayEvents";
            this.ac_listViewRelayEvents.Size = new System.Drawing.Size(692, 278);
            this.ac_listViewRelayEvents.TabIndex = 0;
            this.ac_listViewRelayEvents.UseCompatibleStateImageBehavior = false;
            this.ac_listViewRelayEvents.View = System.Windows.Forms.View.Details;
            // 
            // ac_eventColumnTimePoint
            // 
            this.ac_eventColumnTimePoint.Text = "Aikapiste";
            this.ac_eventColumnTimePoint.Width = 90;
            // 
            // ac_eventColumnCategory
            // 
            this.ac_eventColumnCategory.Text = "Sarja";
            // 
            // ac_eventColumnTeam
            // 
            this.ac_eventColumnTeam.Text = "Joukkue";
            this.ac_eventColumnTeam.Width = 100;
            // 
            // ac_eventColumnTotalPosition
            // 
            this.ac_eventColumnTotalPosition.Text = "Sijoitus";
            this.ac_eventColumnTotalPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnTotalPosition.Width = 65;
            // 
            // ac_eventColumnTotalTime
            // 
            this.ac_eventColumnTotalTime.Text = "Aika";
            this.ac_eventColumnTotalTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnTotalTime.Width = 65;
            // 
            // ac_eventColumnTotalDifference
            // 
            this.ac_eventColumnTotalDifference.Text = "Aikaero";
            this.ac_eventColumnTotalDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnTotalDifference.Width = 70;
            // 
            // ac_eventColumnPerson
            // 
            this.ac_eventColumnPerson.Text = "Kilpailija";
            this.ac_eventColumnPerson.Width = 130;
            // 
            // ac_eventColumnLegPosition
            // 
            this.ac_eventColumnLegPosition.Text = "Sijoitus";
            this.ac_eventColumnLegPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnLegPosition.Width = 65;
            // 
            // ac_eventColumnLegTime
            // 
            this.ac_eventColumnLegTime.Text = "Aika";
            this.ac_eventColumnLegTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnLegTime.Width = 65;
            // 
            // ac_eventColumnLegDifference
            // 
            this.ac_eventColumnLegDifference.Text = "Aikaero";
            this.ac_eventColumnLegDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_eventColumnLegDifference.Width = 70;
            // 
            // ac_eventColumnStatus
            // 
            this.ac_eventColumnStatus.Text = "Tila";
            this.ac_eventColumnStatus.Width = 100;
            // 
            // RelayAnnouncerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ac_tabControlMainRelay);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "RelayAnnouncerControl";
            this.Size = new System.Drawing.Size(700, 307);
            this.ac_tabControlMainRelay.ResumeLayout(false);
            this.ac_tabPagobriRioInChange.ResumeLayout(false);
            this.ac_splitContainerTimeInChange.Panel1.ResumeLayout(false);
            this.ac_splitContainerTimeInChange.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerTimeInChange)).EndInit();
            this.ac_splitContainerTimeInChange.ResumeLayout(false);
            this.ac_tableLayoutPanelTimeInChangeMain1.ResumeLayout(false);
            this.ac_tableLayoutPanelTimeInChangeMain1.PerformLayout();
            this.ac_tableLayoutPanelTimeInChangeMain2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ac_tabPageLegResults.ResumeLayout(false);
            this.ac_splitContainerLegResults.Panel1.ResumeLayout(false);
            this.ac_splitContainerLegResults.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerLegResults)).EndInit();
            this.ac_splitContainerLegResults.ResumeLayout(false);
            this.ac_tableLayoutPanelLegResultsMain1.ResumeLayout(false);
            this.ac_tableLayoutPanelLegResultsMain1.PerformLayout();
            this.ac_tableLayoutPanelLegResultsMain2.ResumeLayout(false);
            this.ac_tableLayoutPanelLegResultsMain2.PerformLayout();
            this.ac_tabPageFinalResults.ResumeLayout(false);
            this.ac_tableLayoutPanelRelayFinalResultsMain.ResumeLayout(false);
            this.ac_tableLayoutPanelRelayFinalResultsMain.PerformLayout();
            this.ac_tabPageFollowUpRelay.ResumeLayout(false);
            this.ac_tableLayoutPanelRelayFollowUpMain.ResumeLayout(false);
            this.ac_tableLayoutPanelRelayFollowUpMain.PerformLayout();
            this.ac_tabPageSplitTimesRelay.ResumeLayout(false);
            this.ac_tableLayoutPanelSplitTimes.ResumeLayout(false);
            this.ac_tabPageRelayEvents.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// The events tab has no worker. Its rows come from ShowRelayResultEvent and from the files
        /// that LoadAndCreateFinishUpdater reloads.
        /// </summary>
        private void StartEventsTab(Competition competition) {
        }
        
        /// <summary>
        /// Leg and total columns share the same keys, so both position, time and difference column
        /// pairs get identical headers.
        /// </summary>
        private void TranslateEventsTab() {
            ac_eventColumnCategory.Text = GetString("COLUMN_CATEGORY.Text");
            ac_eventColumnLegDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
            ac_eventColumnLegPosition.Text = GetString("COLUMN_POSITION.Text");
            ac_eventColumnLegTime.Text = GetString("COLUMN_TIME.Text");
            ac_eventColumnPerson.Text = GetString("ONLINE_COMPETITOR.Text");
            ac_eventColumnStatus.Text = GetString("ONLINE_COMPLETION_STATUS.Text");
            ac_eventColumnTeam.Text = GetString("TEAM.Text");
            ac_eventColumnTimePoint.Text = GetString("ONLINE_TIME_POINT.Text");
            ac_eventColumnTotalDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
            ac_eventColumnTotalPosition.Text = GetString("COLUMN_POSITION.Text");
            ac_eventColumnTotalTime.Text = GetString("COLUMN_TIME.Text");
        }
        
        /// <summary>
        /// Reloads saved events in numeric file-name order and appends them to the list view until
        /// MAX_TABLE_ROWS rows are shown. The timestamp and person id of every loaded event are
        /// returned for the FinishUpdater. Example: 150 files show the first 100 in sorted order
        /// and return 150 wrappers. A missing folder makes Directory.GetFiles throw, and the
        /// exception reaches TurnClientOn.
        /// </summary>
        private List<NewResultEventWrapper> LoadAndCreateFinishUpdater() {
			List<NewResultEventWrapper> result = new List<NewResultEventWrapper>();
            string[] files = Directory.GetFiles(resultsFolder, "*.fns");
            if (files.Length > 0) {
                Array.Sort(files, new NumericFileNameSorter());
                foreach (string file in files) {
                    RelayEventListViewItem item = RelayEventListViewItem.Load(file);
                    if (item != null) {
                        if (ac_listViewRelayEvents.Items.Count < MAX_TABLE_ROWS) {
                            ac_listViewRelayEvents.Items.Add(item);
                        }
                        result.Add(new NewResultEventWrapper(item.EventTimeStamp, item.PersonId));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Called from the FinishUpdater thread and re-entered on the UI thread through Invoke. A
        /// shown event is inserted at the top, saved to resultsFolder, and the bottom row is
        /// dropped once the count exceeds the cap. Example: with 100 rows, the insert makes 101 and
        /// the last one is removed.
        /// </summary>
        public void ShowRelayResultEvent(string timePoint, string category, string team, string person, string legTime, string legDifference, string legPosition, string time, string difference, string position, RelayEventListViewItem.EventState state, int checkingStatus, int personId, long eventTimeStamp) {
            if (this.InvokeRequired) {
                this.Invoke(new Action<String, String, String, String, String, String, String, String, String, String, RelayEventListViewItem.EventState, int, int, long>(ShowRelayResultEvent), new object[] { timePoint, category, team, person, legTime, legDifference, legPosition, time, difference, position, state, checkingStatus, personId, eventTimeStamp });
            }
            else {
                // These statuses return before the item is built, so they are neither shown nor
                // saved.
                if (checkingStatus == (int)DisqualificationEvent.Status.NOT_EXECUTED || checkingStatus == (int)DisqualificationEvent.Status.PENDING) {
                    // Do not show unknown competitors (event not executed) nor unchecked results ATM
                    return;
                }

                RelayEventListViewItem item = new RelayEventListViewItem(timePoint, category, team, person, legTime, legDifference, legPosition, time, difference, position, GetExecutionText(checkingStatus), state, checkingStatus, personId, eventTimeStamp);
                ac_listViewRelayEvents.Items.Insert(0, item);
                // Saving happens after the insert but before trimming, so even a row pushed out at
                // once stays on disk and can be reloaded at the next start.
                item.Save(resultsFolder);
                if (ac_listViewRelayEvents.Items.Count > MAX_TABLE_ROWS) {
                    ac_listViewRelayEvents.Items.RemoveAt(ac_listViewRelayEvents.Items.Count - 1);
                }
            }
        }
        
        /// <summary>
        /// Maps a status to its localized label; any other status, including ones filtered out
        /// earlier, gives an empty string.
        /// </summary>
        private string GetExecutionText(int checkingStatus) {
            switch (checkingStatus) {
            case (int)DisqualificationEvent.Status.ACCEPTED:
                return GetString("STATUS_ACCEPTED.Text");
            case (int)DisqualificationEvent.Status.DISQUALIFICATION_PROPOSED:
                return GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text");
            case (int)DisqualificationEvent.Status.DISQUALIFIED:
                return GetString("STATUS_DISQUALIFIED.Text");
            case (int)DisqualificationEvent.Status.DNF:
                return GetString("STATUS_DNF.Text");
            default: 
                return "";
            }
        }

        private void CleanEventsTab() {
            ac_listViewRelayEvents.Items.Clear();
        }

        /// <summary>
        /// The format strings are read first because the later steps use them. Saved split times go
        /// to the view through _savedSplitResults inside ReadHandledSplitPoints, then saved events
        /// are reloaded. Both lists seed the FinishUpdater, which then runs as a background thread.
        /// </summary>
        private void StartSplitTimesTab(Competition competition) {
            _legNameFormat = GetString("LEG_NUMBER.Text");
            _allText = GetString("ALL.Text");
            
            List<SplitWrapper> splitPointsAndPersons = ReadHandledSplitPoints();
            List<NewResultEventWrapper> events = LoadAndCreateFinishUpdater();

            _resultsObserver = new FinishUpdater(events, splitPointsAndPersons, false, this, localDb.runnerRegisterClubs, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay, true, langProvider);
            _resultsObserverThread = new Thread(new ThreadStart(_resultsObserver.Start));
            _resultsObserverThread.IsBackground = true;
            _resultsObserverThread.Start();
        }

        /// <summary>
        /// Aborts the worker thread and drops the references; any exception is discarded.
        /// </summary>
        private void StopSplitTimesTab() {
            try {
                if (_resultsObserverThread != null) {
                    _resultsObserverThread.Abort();
                }
                _resultsObserverThread = null;
                _resultsObserver = null;
            }
            catch {}
        }

        /// <summary>
        /// Empties the three filter lists, then asks the WPF view to clear its rows through _clear.
        /// </summary>
        private void CleanSplitTimesTabUI() {
            ac_listBoxSplitTimePoints.Items.Clear();
            ac_listBoxSplitPointLegs.Items.Clear();
            ac_listBoxSplitPointCategories.Items.Clear();

            _clear();
        }

        /// <summary>
        /// Receives the whole incoming batch rather than one category at a time.
        /// </summary>
        private void SplitTimesNewResults(List<CategoryPrints> cp) {
            if (_resultsObserver != null) {
                _resultsObserver.NewResults(cp);
            }
        }

        /// <summary>
        /// Fills the point, leg and category filters for a new category. An exception is logged and
        /// the later lists may miss this category.
        /// </summary>
        private void AddCategoryToSplitTimes(CategoryPrints cp) {
            try {
                LoadSplitPointsListBox(cp);
                LoadSplitLegsListBox(cp);
                LoadSplitCategoriesListBox(cp);
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Merges point names into the list in first-seen order and keeps "all" at index 0.
        /// Example: empty list and points [P1, P2] give [all, P1, P2]; a later category with [P2,
        /// P3] appends only P3. hasAll is found during the scan, so "all" is not inserted twice.
        /// Items are read as String, which holds because only strings are added.
        /// </summary>
        private void LoadSplitPointsListBox(CategoryPrints cp) {
            List<string> sortedOrder = cp.GetSplitPointsInOrder();
            if (sortedOrder.Any()) {
                bool hasAll = false;
                foreach (String name in sortedOrder) {
                    bool existing = false;
                    foreach (String existingName in ac_listBoxSplitTimePoints.Items) {
                        if (existingName == _allText) {
                            hasAll = true;
                        }
                        else if (existingName == name) {
                            existing = true;
                        }
                    }
                    if (!existing) {
                        ac_listBoxSplitTimePoints.Items.Add(name);
                    }
                }
                if (!hasAll) {
                    ac_listBoxSplitTimePoints.Items.Insert(0, _allText);
                }
            }
        }

        /// <summary>
        /// Same merge for legs, using names from _legNameFormat. Example: with "Leg {0}", a 3-leg
        /// class on an empty list gives [all, Leg 1, Leg 2, Leg 3], and a later 4-leg class appends
        /// only Leg 4.
        /// </summary>
        private void LoadSplitLegsListBox(CategoryPrints cp) {
            int legCount = cp.GetLegCount();
            if (legCount > 0) {
                bool hasAll = false;
                for (int leg = 1; leg <= legCount; leg++) {
                    string name = String.Format(_legNameFormat, leg);
                    bool existing = false;
                    foreach (String existingName in ac_listBoxSplitPointLegs.Items) {
                        if (existingName == _allText) {
                            hasAll = true;
                        }
                        else if (existingName == name) {
                            existing = true;
                        }
                    }
                    if (!existing) {
                        ac_listBoxSplitPointLegs.Items.Add(name);
                    }
                }
                if (!hasAll) {
                    ac_listBoxSplitPointLegs.Items.Insert(0, _allText);
                }
            }
        }

        /// <summary>
        /// Appends the category name on every call, then inserts "all" at index 0 if it is missing.
        /// Example: A then B give [all, A, B].
        /// </summary>
        private void LoadSplitCategoriesListBox(CategoryPrints cp) {
            ac_listBoxSplitPointCategories.Items.Add(cp.Name);
            bool hasAll = false;
            foreach (object category in ac_listBoxSplitPointCategories.Items) {
                if (("" + category) == _allText) {
                    hasAll = true;
                }
            }
            if (!hasAll) {
                ac_listBoxSplitPointCategories.Items.Insert(0, _allText);
            }
        }

        /// <summary>
        /// Parses saved *.sml files in numeric name order. Each parsed result yields a wrapper with
        /// person id, split point order and timestamp for the FinishUpdater, and all results go to
        /// the view in one _savedSplitResults call. On an exception the wrappers built so far are
        /// returned and the view call is skipped.
        /// </summary>
        private List<SplitWrapper> ReadHandledSplitPoints() {
            List<SplitWrapper> splitPointsAndPersons = new List<SplitWrapper>();
            try {
                List<SplitResult> splitTimes = new List<SplitResult>();
                string[] files = Directory.GetFiles(resultsFolder, "*.sml");
                if (files.Length > 0) {
                    Array.Sort(files, new NumericFileNameSorter());
                    foreach (string file in files) {
                        SplitResult time = SplitResult.Create(file, this);
                        if (time != null) {
                            splitTimes.Add(time);
                            SplitWrapper sw = new SplitWrapper(time.PersonId, time.SplitPointOrder);
                            sw.TimeStamp = time.TimeStamp;
                            splitPointsAndPersons.Add(sw);
                        }
                    }
                    _savedSplitResults(splitTimes);
                }
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
            return splitPointsAndPersons;
        }

        /// <summary>
        /// Called from the FinishUpdater thread. Builds a display row with times formatted to the
        /// competition's timing accuracy, saves it, and passes it to the view on the UI thread.
        /// After TurnClientOff localDb is null, so a late call throws inside the try and is only
        /// logged.
        /// </summary>
        public void ShowRelaySplitTime(string splitPointName, int splitPointOrder, string category, int leg, int teamPosition, string teamName, int resultTime, int difference, int personId, string personName, int personResult, int personPosition, int personDifference, long eventTimeStamp) {
            try {
                SplitResult result = new SplitResult {
                    SplitPointName = splitPointName,
                    SplitPointOrder = splitPointOrder,
                    Category = category,
                    LegName = String.Format(_legNameFormat, leg),
                    Position = teamPosition,
                    TeamName = teamName,
                    SplitTime = Utilities.GetTime(resultTime, (int) timingAccuracy, false),
                    Difference = Utilities.FormatDifferenceTime(difference, (int) localDb.timingAccuracy),
                    PersonName = personName,
                    PersonPosition = personPosition,
                    PersonSplitTime = Utilities.GetTime(personResult, (int)timingAccuracy, false),
                    PersonDifference = Utilities.FormatDifferenceTime(personDifference, (int)localDb.timingAccuracy),
                    PersonId = personId,
                    TimeStamp = eventTimeStamp
                };

                // Saved before the position check, so rows that are not displayed are still on
                // disk and are reloaded at the next start.
                result.Save(resultsFolder, this);

                if (teamPosition > 0) { //Filters out not cheked results
                    // The WPF view lives on the UI thread, so the observer is called through
                    // Invoke, which blocks this worker until it returns.
                    this.Invoke(new Action<SplitResult>(_newSplitTime), new object[] { result});
                }
                else {
                    Log("Not showing team " + teamName + " as data could not be calculated", null);
                }
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// No selection sends an empty filter value, "all" sends "*", and any other entry sends its
        /// text. The view decides what each value matches.
        /// </summary>
        private void ac_listBoxSplitTimePoints_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                var item = ac_listBoxSplitTimePoints.SelectedItem;
                if (item == null)
                    _filter(SplitResult.SplitResultFilterTypes.SplitPoint, string.Empty);
                else if (item.ToString() == _allText)
                    _filter(SplitResult.SplitResultFilterTypes.SplitPoint, "*");
                else
                    _filter(SplitResult.SplitResultFilterTypes.SplitPoint, item.ToString());
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Same mapping for the leg filter; the entry text matches SplitResult.LegName because both
        /// come from _legNameFormat.
        /// </summary>
        private void ac_listBoxSplitPointLegs_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                var item = ac_listBoxSplitPointLegs.SelectedItem;
                if (item == null)
                    _filter(SplitResult.SplitResultFilterTypes.Leg, string.Empty);
                else if (item.ToString() == _allText)
                    _filter(SplitResult.SplitResultFilterTypes.Leg, "*");
                else
                    _filter(SplitResult.SplitResultFilterTypes.Leg, item.ToString());
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Same mapping for the category filter.
        /// </summary>
        private void ac_listBoxSplitPointCategories_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                var item = ac_listBoxSplitPointCategories.SelectedItem;
                if (item == null)
                    _filter(SplitResult.SplitResultFilterTypes.Category, string.Empty);
                else if (item.ToString() == _allText)
                    _filter(SplitResult.SplitResultFilterTypes.Category, "*");
                else
                    _filter(SplitResult.SplitResultFilterTypes.Category, item.ToString());
            }
            catch (Exception ex) {
                Log(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// These four setters let the hosted view register its callbacks; they only store the
        /// delegate, replacing any earlier one.
        /// </summary>
        public void SetNewSplitTimeObserver(Action<SplitResult> newSplitTime) {
            _newSplitTime = newSplitTime;
        }

        public void SetSplitTimeFilterObserver(Action<SplitResult.SplitResultFilterTypes, string> filter) {
            _filter = filter;
        }

        public void SetClearObserver(Action clear) {
            _clear = clear;
        }

        public void SetSavedSplitResultsObserver(Action<IEnumerable<SplitResult>> savedResults) {
            _savedSplitResults = savedResults;
        }

        /// <summary>
        /// The default control color is shown as white in this tab's list and text box; any other
        /// color is used as given.
        /// </summary>
        private void UpdateBackColorFinalResultsTab() {
            Color tabColor = backColor;
            if (backColor == SystemColors.Control) {
                tabColor = Color.White;
            }

            ac_listBoxRelayFinalResultsCategories.BackColor = tabColor;
            ac_textBoxRelayFinalResults.BackColor = tabColor;
        }

        private void UpdateTextColorFinalResultsTab() {
            ac_listBoxRelayFinalResultsCategories.ForeColor = textColor;
            ac_textBoxRelayFinalResults.ForeColor = textColor;
        }

        /// <summary>
        /// One updater created with true for the final-results box. It needs langProvider and
        /// localDb to be set.
        /// </summary>
        private void StartFinalResultsTab(Competition competition) {
            relayFinalResultUpdater1 = new ResultUpdater(this, true, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayFinalResults);
            relayFinalResultUpdaterThread1 = new Thread(new ThreadStart(relayFinalResultUpdater1.Start));
            relayFinalResultUpdaterThread1.IsBackground = true;
            relayFinalResultUpdaterThread1.Start();
        }

        /// <summary>
        /// Abort and null out the worker; exceptions are discarded so stopping continues with the
        /// other tabs.
        /// </summary>
        private void StopFinalResultsTab() {
            try {
                if (relayFinalResultUpdaterThread1 != null) {
                    relayFinalResultUpdaterThread1.Abort();
                }
                relayFinalResultUpdaterThread1 = null;
                relayFinalResultUpdater1 = null;
            }
            catch {}
        }

        private void CleanFinalResultsTabUI() {
            ac_listBoxRelayFinalResultsCategories.Items.Clear();
            ac_textBoxRelayFinalResults.Text = "";
        }

        private void AddCategoryFinalResults(CategoryPrints cp) {
            ac_listBoxRelayFinalResultsCategories.Items.Add(cp.Name);
        }

        /// <summary>
        /// The top flag is ignored, so both top and bottom deliveries of final results write the
        /// same box.
        /// </summary>
        private void FinalResultsShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults) {
            if (resultType == ResultUpdater.ResultTypes.ERelayFinalResults) {
                ac_textBoxRelayFinalResults.Text = formattedResults;
            }
        }

        private void FinalResultsNewResults(CategoryPrints cp) {
            if (relayFinalResultUpdater1 != null) {
                relayFinalResultUpdater1.NewResults(cp);
            }
        }

        /// <summary>
        /// Selecting a category shows its final results through ShowCategory with both numbers 0.
        /// </summary>
        private void ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxRelayFinalResultsCategories.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    CategorySelected(ac_listBoxRelayFinalResultsCategories, relayFinalResultUpdater1);
                }
                catch (Exception ex) {
                    Log("ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// Same white substitution for the follow-up tab's three lists and text box.
        /// </summary>
        private void UpdateBackColorFollowUpTab() {
            Color tabColor = backColor;
            if (backColor == SystemColors.Control) {
                tabColor = Color.White;
            }

            ac_listBoxFollowUpCategories.BackColor = tabColor;
            ac_listBoxFollowUpLeg.BackColor = tabColor;
            ac_listBoxFollowUpClub.BackColor = tabColor;
            ac_textBoxFollowUpResults.BackColor = tabColor;
        }

        private void UpdateTextColorFollowUpTab() {
            ac_listBoxFollowUpCategories.ForeColor = textColor;
            ac_listBoxFollowUpLeg.ForeColor = textColor;
            ac_listBoxFollowUpClub.ForeColor = textColor;
            ac_textBoxFollowUpResults.ForeColor = textColor;
        }

        /// <summary>
        /// The worker receives this control twice, the categories and the message shown when a
        /// competitor cannot be followed.
        /// </summary>
        private void StartFollowUpTab(Competition competition) {
            followUpWorker = new FollowUpThread(this, localDb.categories, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, GetString("CANNOT_FOLLOW_COMPETITOR.Text"), FollowUpThread.FollowUpTypes.ERelay, this);
            followUpThread = new Thread(new ThreadStart(followUpWorker.Start));
            followUpThread.IsBackground = true;
            followUpThread.Start();
        }

        /// <summary>
        /// Abort and null out the follow-up worker; exceptions are discarded.
        /// </summary>
        private void StopFollowUpTab() {
            try {
                if (followUpThread != null) {
                    followUpThread.Abort();
                }
                followUpThread = null;
                followUpWorker = null;
            }
            catch {}
        }

        private void CleanFollowUpTabUI() {
            ac_listBoxFollowUpCategories.Items.Clear();
            ac_listBoxFollowUpLeg.Items.Clear();
            ac_listBoxFollowUpClub.Items.Clear();
            ac_textBoxFollowUpResults.Text = "";
        }

        private void AddCategoryToFollowUp(CategoryPrints cp) {
            ac_listBoxFollowUpCategories.Items.Add(cp.Name);
        }

        private void FollowUpShowResults(string results) {
            ac_textBoxFollowUpResults.Text = results;
        }

        /// <summary>
        /// Forwards only replaced categories; the first arrival of a category reaches the worker
        /// only after the operator selects it.
        /// </summary>
        private void FollowUpNewResults(CategoryPrints cp) {
            if (followUpWorker != null) {
                followUpWorker.NewResults(cp);
            }
        }

        /// <summary>
        /// Fills legs and teams for the chosen category; the selections this makes raise the leg
        /// and team handlers in turn.
        /// </summary>
        private void ac_listBoxFollowUpCategories_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxFollowUpCategories.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    CategorySelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub, followUpWorker);
                }
                catch (Exception ex) {
                    Log("ac_listBoxFollowUpCategories_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// A leg change re-resolves the runner with the currently selected team.
        /// </summary>
        private void ac_listBoxFollowUpLeg_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxFollowUpLeg.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    ChangeOrClubSelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub, followUpWorker);
                }
                catch (Exception ex) {
                    Log("ac_listBoxFollowUpLeg_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// A team change re-resolves the runner for the currently selected leg.
        /// </summary>
        private void ac_listBoxFollowUpClub_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxFollowUpClub.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    ChangeOrClubSelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub, followUpWorker);
                }
                catch (Exception ex) {
                    Log("ac_listBoxFollowUpClub_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// The split container takes the raw background so it shows between the panes; the list and
        /// text boxes get the white-for-default color.
        /// </summary>
        private void UpdateBackColorLegResultsTab() {
            ac_splitContainerLegResults.BackColor = backColor;
            Color tabColor = backColor;
            if (backColor == SystemColors.Control) {
                tabColor = Color.White;
            }

            ac_listBoxLegResultsCategories1.BackColor = tabColor;
            ac_listBoxLegResultsCategories2.BackColor = tabColor;
            ac_listBoxLegResults1.BackColor = tabColor;
            ac_listBoxLegResults2.BackColor = tabColor;
            ac_textBoxLegResults1.BackColor = tabColor;
            ac_textBoxLegResults2.BackColor = tabColor;
        }

        private void UpdateTextColorLegResultsTab() {
            ac_listBoxLegResultsCategories1.ForeColor = textColor;
            ac_listBoxLegResultsCategories2.ForeColor = textColor;
            ac_listBoxLegResults1.ForeColor = textColor;
            ac_listBoxLegResults2.ForeColor = textColor;
            ac_textBoxLegResults1.ForeColor = textColor;
            ac_textBoxLegResults2.ForeColor = textColor;
        }

        /// <summary>
        /// Both updaters are created before either thread starts, so a failure while creating the
        /// second leaves neither running.
        /// </summary>
        private void StartLegResultsTab(Competition competition) {
            legResultUpdater1 = new ResultUpdater(this, true, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayLegResults);
            legResultUpdater1Thread = new Thread(new ThreadStart(legResultUpdater1.Start));
            legResultUpdater1Thread.IsBackground = true;

            legResultUpdater2 = new ResultUpdater(this, false, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayLegResults);
            legResultUpdater2Thread = new Thread(new ThreadStart(legResultUpdater2.Start));
            legResultUpdater2Thread.IsBackground = true;

            legResultUpdater1Thread.Start();
            legResultUpdater2Thread.Start();
        }

        /// <summary>
        /// Separate try blocks so a failure stopping pane 1 still lets pane 2 be stopped.
        /// </summary>
        private void StopLegResultsTab() {
            try {
                if (legResultUpdater1Thread != null) {
                    legResultUpdater1Thread.Abort();
                }
                legResultUpdater1Thread = null;
                legResultUpdater1 = null;
            }
            catch {}
            try {
                if (legResultUpdater2Thread != null) {
                    legResultUpdater2Thread.Abort();
                }
                legResultUpdater2Thread = null;
                legResultUpdater2 = null;
            }
            catch {}
        }

        private void CleanLegResultsTabUI() {
            ac_listBoxLegResultsCategories1.Items.Clear();
            ac_listBoxLegResults1.Items.Clear();
            ac_textBoxLegResults1.Text = "";

            ac_listBoxLegResultsCategories2.Items.Clear();
            ac_listBoxLegResults2.Items.Clear();
            ac_textBoxLegResults2.Text = "";
        }

        private void AddCategoryToLegResults(CategoryPrints cp) {
            ac_listBoxLegResultsCategories1.Items.Add(cp.Name);
            ac_listBoxLegResultsCategories2.Items.Add(cp.Name);
        }

        /// <summary>
        /// Routes leg results to the upper or lower text box depending on the pane flag.
        /// </summary>
        private void LegResultsShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults) {
            if (resultType == ResultUpdater.ResultTypes.ERelayLegResults) {
                if (topResults) {
                    ac_textBoxLegResults1.Text = formattedResults;
                }
                else {
                    ac_textBoxLegResults2.Text = formattedResults;
                }
            }
        }

        /// <summary>
        /// Forwards a replaced category to both panes so each can refresh its own selection.
        /// </summary>
        private void LegResultsNewResults(CategoryPrints cp) {
            if (legResultUpdater1 != null) {
                legResultUpdater1.NewResults(cp);
            }
            if (legResultUpdater2 != null) {
                legResultUpdater2.NewResults(cp);
            }
        }

        /// <summary>
        /// Shows leg names in the second list. Monitor locks are re-entrant, so the nested handler
        /// that this selection triggers can take shutdownLock again on the same thread.
        /// </summary>
        private void ac_listBoxLegResultsCategories1_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxLegResultsCategories1.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    CategorySelected(ac_listBoxLegResultsCategories1, ac_listBoxLegResults1, legResultUpdater1, true);
                }
                catch (Exception ex) {
                    Log("ac_listBoxLegResultsCategories1_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// Asks the upper updater for the selected leg of the selected category.
        /// </summary>
        private void ac_listBoxLegResults1_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxLegResults1.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    ChangeSelected(ac_listBoxLegResultsCategories1, ac_listBoxLegResults1, legResultUpdater1);
                }
                catch (Exception ex) {
                    Log("ac_listBoxLegResults1_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// Same as the upper pane but for updater 2 and the lower lists.
        /// </summary>
        private void ac_listBoxLegResultsCategories2_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxLegResultsCategories2.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    CategorySelected(ac_listBoxLegResultsCategories2, ac_listBoxLegResults2, legResultUpdater2, true);
                }
                catch (Exception ex) {
                    Log("ac_listBoxLegResultsCategories2_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// Asks the lower updater for the selected leg.
        /// </summary>
        private void ac_listBoxLegResults2_SelectedIndexChanged(object sender, EventArgs e) {
            if (ac_listBoxLegResults2.SelectedIndex < 0) {
                return;
            }

            lock(shutdownLock) {
                try {
                    ChangeSelected(ac_listBoxLegResultsCategories2, ac_listBoxLegResults2, legResultUpdater2);
                }
                catch (Exception ex) {
                    Log("ac_listBoxLegResults2_SelectedIndexChanged", ex);
                }
            }
        }

        /// <summary>
        /// Finds the category by the list's text and fills the second list with legs or
        /// changeovers. Selecting index 0 raises that list's handler, which calls ChangeSelected
        /// and so shows number 1. With zero legs the list stays empty, setting index 0 throws, and
        /// the calling handler logs it. An unknown category or a missing updater clears the
        /// selection instead.
        /// </summary>
        private void CategorySelected(ListBox listBoxCategories, ListBox listBoxChanges, ResultUpdater updater, bool showLegs) {
            if (updater != null) {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, results);
                if (cp != null) {
                    LoadChanges(cp, listBoxChanges, showLegs);
                    listBoxChanges.SelectedIndex = 0;
                }
                else {
                    listBoxCategories.SelectedIndex = -1;
                    listBoxChanges.Items.Clear();
                }
            }
            else {
                listBoxCategories.SelectedIndex = -1;
                listBoxChanges.Items.Clear();
            }
        }

        /// <summary>
        /// Shows the whole category at once, with both numbers 0.
        /// </summary>
        private void CategorySelected(ListBox listBoxCategories, ResultUpdater updater) {
            if (updater != null) {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, results);
                if (cp != null) {
                    updater.ShowCategory(cp, 0, 0);
                }
                else {
                    listBoxCategories.SelectedIndex = -1;
                }
            }
            else {
                listBoxCategories.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Fills legs and teams, then selects the first of each. The leg selection fires
        /// ChangeOrClubSelected while no team is selected yet (team null); the team selection fires
        /// it again with the first team, so the worker is called twice.
        /// </summary>
        private void CategorySelected(ListBox listBoxCategories, ListBox listBoxChanges, ListBox listBoxClubs, FollowUpThread updater) {
            if (updater != null) {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, results);
                if (cp != null) {
                    LoadChanges(cp, listBoxChanges, true);
                    LoadClubs(cp, listBoxClubs);
                    listBoxChanges.SelectedIndex = 0;
                    listBoxClubs.SelectedIndex = 0;
                }
                else {
                    listBoxCategories.SelectedIndex = -1;
                    listBoxChanges.Items.Clear();
                    listBoxClubs.Items.Clear();
                }
            }
            else {
                listBoxCategories.SelectedIndex = -1;
                listBoxChanges.Items.Clear();
                listBoxClubs.Items.Clear();
            }
        }

        /// <summary>
        /// List indexes start at 0 while legs and changeovers start at 1. Example: index 2 asks for
        /// number 3.
        /// </summary>
        private void ChangeSelected(ListBox listBoxCategories, ListBox listBoxChanges, ResultUpdater updater) {
            if (updater == null || listBoxCategories.SelectedIndex < 0) {
                listBoxChanges.SelectedIndex = -1;
                return;
            }

            CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, results);
            if (cp != null) {
                int change = listBoxChanges.SelectedIndex + 1;
                updater.ShowCategory(cp, change, 0);
            }
        }

        /// <summary>
        /// Resolves the runner of the chosen team on the chosen leg and tells the worker to follow
        /// them. The last argument is true for the first leg. The team entry is cast back to Team
        /// because LoadClubs stores Team objects.
        /// </summary>
        private void ChangeOrClubSelected(ListBox listBoxCategories, ListBox listBoxChanges, ListBox listBoxClubs, FollowUpThread updater) {
            if (updater == null || listBoxCategories.SelectedIndex < 0) {
                listBoxChanges.SelectedIndex = -1;
                listBoxClubs.SelectedIndex = -1;
                return;
            }

            CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, results);
            if (cp != null) {
                int change = listBoxChanges.SelectedIndex + 1;
                Team club = null;
                if(listBoxClubs.SelectedItem != null)
                    club = (Team)listBoxClubs.SelectedItem;
                Person p = cp.GetPerson(change, club);
                updater.FollowPerson(p, cp, (change == 1));
            }
            else {
                listBoxChanges.SelectedIndex = -1;
                listBoxClubs.SelectedIndex = -1;                
            }
        }

        /// <summary>
        /// Leg lists use the leg-number text. Changeover lists use the course length when one is
        /// known and positive, otherwise the changeover number. Example: lengths [5.2, 0] with 3
        /// legs give a length text for 5.2, then numbered texts for 2 (length 0) and 3 (no entry).
        /// </summary>
        private void LoadChanges(CategoryPrints cp, ListBox listBox, bool legs) {
			listBox.Items.Clear();

            List<double> courseLengths = cp.GetCourseLengthsOfLegs();
            int legCount = cp.GetLegCount();
            for (int leg = 1; leg <= legCount; leg++) {
                if (legs) {
                    string LEG = String.Format(GetString("LEG_NUMBER.Text"), leg);
                    listBox.Items.Add(LEG);
                }
                else {
                    string changeOverText = String.Format(GetString("CHANGE_OVER.Text"), leg);
                    if (courseLengths.Count >= leg && courseLengths[leg - 1] > 0) {
                        changeOverText = String.Format(GetString("CHANGE_OVER2.Text"), courseLengths[leg - 1]);
                    }

					listBox.Items.Add(changeOverText);
                }
			}
		}

		/// <summary>
		/// Stores Team objects, so the list shows their ToString text and ChangeOrClubSelected can
		/// cast the selection back.
		/// </summary>
		private void LoadClubs(CategoryPrints cp, ListBox listBox) {
			listBox.Items.Clear();

            List<Team> clubs = cp.GetTeams();
			foreach (Team club in clubs) {
				listBox.Items.Add(club);
			}
		}

        /// <summary>
        /// Same background rule as the leg tab: raw color on the split container, white-for-default
        /// on lists and text boxes.
        /// </summary>
        private void UpdateBackColorTimeInChangeTab() {
            ac_splitContainerTimeInChange.BackColor = backColor;
            Color tabColor = backColor;
            if (backColor == SystemColors.Control) {
                tabColor = Color.White;
            }

            ac_listBoxTimeInChangeCategories1.BackColor = tabColor;
            ac_listBoxTimeInChangeCategories2.BackColor = tabColor;
            ac_listBoxTimeInChange1.BackColor = tabColor;
            ac_listBoxTimeInChange2.BackColor = tabColor;
            ac_textBoxTimeInChange1.BackColor = tabColor;
            ac_textBoxTimeInChange2.BackColor = tabColor;
        }

        private void UpdateTextColorTimeInChangeTab() {
            ac_listBoxTimeInChangeCategories1.ForeColor = textColor;
            ac_listBoxTimeInChangeCategories2.ForeColor = textColor;
            ac_listBoxTimeInChange1.ForeColor = textColor;
            ac_listBoxTimeInChange2.ForeColor = textColor;
            ac_textBoxTimeInChange1.ForeColor = textColor;
            ac_textBoxTimeInChange2.ForeColor = textColor;
        }

		/// <summary>
		/// Two changeover updaters with the pane flags true and false; both are created before
		/// either thread starts.
		/// </summary>
		private void StartTimeInChangeTab(Competition competition) {
			timeInChangeResultUpdater1 = new ResultUpdater(this, true, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayTimeInChange);
			timeInChangeResultUpdater1Thread = new Thread(new ThreadStart(timeInChangeResultUpdater1.Start));
			timeInChangeResultUpdater1Thread.IsBackground = true;

			timeInChangeResultUpdater2 = new ResultUpdater(this, false, langProvider.GetLanguageCode(), applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, IncludeOutsidersInResults, OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayTimeInChange);
			timeInChangeResultUpdater2Thread = new Thread(new ThreadStart(timeInChangeResultUpdater2.Start));
			timeInChangeResultUpdater2Thread.IsBackground = true;
			
			timeInChangeResultUpdater1Thread.Start();
			timeInChangeResultUpdater2Thread.Start();
		}

		/// <summary>
		/// Separate try blocks so that each pane's worker is stopped even if the other throws.
		/// </summary>
		private void StopTimeInChangeTab() {
			try {
				if (timeInChangeResultUpdater1Thread != null) {
					timeInChangeResultUpdater1Thread.Abort();
				}
                timeInChangeResultUpdater1Thread = null;
                timeInChangeResultUpdater1 = null;
            }
            catch {}
			try {
				if (timeInChangeResultUpdater2Thread != null) {
					timeInChangeResultUpdater2Thread.Abort();
				}
                timeInChangeResultUpdater2Thread = null;
                timeInChangeResultUpdater2 = null;
            }
            catch {}
		}
		
		private void CleanTimeInChangeTabUI() {
			ac_listBoxTimeInChangeCategories1.Items.Clear();
			ac_listBoxTimeInChange1.Items.Clear();
			ac_textBoxTimeInChange1.Text = "";
			
			ac_listBoxTimeInChangeCategories2.Items.Clear();
			ac_listBoxTimeInChange2.Items.Clear();
			ac_textBoxTimeInChange2.Text = "";
		}
		
		private void AddCategoryToTimeInChange(CategoryPrints cp) {
			ac_listBoxTimeInChangeCategories1.Items.Add(cp.Name);
			ac_listBoxTimeInChangeCategories2.Items.Add(cp.Name);
		}
		
		/// <summary>
		/// Routes changeover standings to the upper or lower text box depending on the pane flag.
		/// </summary>
		private void TimeInChangeShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults) {
			if (resultType == ResultUpdater.ResultTypes.ERelayTimeInChange) {
                if (topResults) {
                    ac_textBoxTimeInChange1.Text = formattedResults;
                }
                else {
					ac_textBoxTimeInChange2.Text = formattedResults;
                }
			}
		}
		
		/// <summary>
		/// Forwards a replaced category to both changeover panes.
		/// </summary>
		private void TimeInChangeNewResults(CategoryPrints cp) {
            if (timeInChangeResultUpdater1 != null) {
                timeInChangeResultUpdater1.NewResults(cp);
            }
            if (timeInChangeResultUpdater2 != null) {
                timeInChangeResultUpdater2.NewResults(cp);
            }
		}
		
		/// <summary>
		/// Passing false makes the second list show changeover texts instead of leg names.
		/// </summary>
		private void ac_listBoxTimeInChangeCategories1_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (ac_listBoxTimeInChangeCategories1.SelectedIndex < 0) {
				return;
			}
			
			lock(shutdownLock) {
				try {
					CategorySelected(ac_listBoxTimeInChangeCategories1, ac_listBoxTimeInChange1, timeInChangeResultUpdater1, false);
				}
                catch (Exception ex) {
                    Log("ac_listBoxTimeInChangeCategories1_SelectedIndexChanged", ex);
                }
            }
		}
		
		/// <summary>
		/// Asks the upper changeover updater for the selected changeover of the selected category.
		/// </summary>
		private void ac_listBoxTimeInChange1_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (ac_listBoxTimeInChange1.SelectedIndex < 0) {
				return;
			}
			
			lock(shutdownLock) {
				try {
					ChangeSelected(ac_listBoxTimeInChangeCategories1, ac_listBoxTimeInChange1, timeInChangeResultUpdater1);
				}
                catch (Exception ex) {
                    Log("ac_listBoxTimeInChange1_SelectedIndexChanged", ex);
                }
            }
		}
		
		/// <summary>
		/// Lower-pane counterpart using updater 2.
		/// </summary>
		private void ac_listBoxTimeInChangeCategories2_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (ac_listBoxTimeInChangeCategories2.SelectedIndex < 0) {
				return;
			}
			
			lock(shutdownLock) {
				try {
					CategorySelected(ac_listBoxTimeInChangeCategories2, ac_listBoxTimeInChange2, timeInChangeResultUpdater2, false);
				}
                catch (Exception ex) {
                    Log("ac_listBoxTimeInChangeCategories2_SelectedIndexChanged", ex);
                }
            }
		}
		
		/// <summary>
		/// Lower-pane counterpart for the changeover list.
		/// </summary>
		private void ac_listBoxTimeInChange2_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (ac_listBoxTimeInChange2.SelectedIndex < 0) {
				return;
			}
			
			lock(shutdownLock) {
				try {
					ChangeSelected(ac_listBoxTimeInChangeCategories2, ac_listBoxTimeInChange2, timeInChangeResultUpdater2);
				}
                catch (Exception ex) {
                    Log("ac_listBoxTimeInChange2_SelectedIndexChanged", ex);
                }
            }
		}

        /// <summary>
        /// Sends the argument-less full-screen request; the subscriber decides whether to enter or
        /// leave full screen.
        /// </summary>
        private void ac_buttonRelayToggleScreenSize_Click(object sender, System.EventArgs e) {
            FireFullScreenEvent();
        }
        #endregion
    }
}
