/*
 * Implements a Windows Forms control that, once started for a relay competition, runs background
 * result workers and shows their formatted text in four tabs. The workers are two ResultUpdater
 * instances each for the upper and lower panes of the changeover and leg tabs, one for final
 * results, and one FollowUpThread. NewResults merges incoming category batches into one shared
 * list and forwards known categories to every worker. Workers report back through the
 * IDataObserver callbacks, which marshal onto the UI thread and route text by result type and top
 * or bottom flag. List-box handlers look up the chosen category in the same list and tell their
 * tab's worker what to show. TurnClientOn must run first; TurnClientOff aborts the workers and
 * clears the UI, and the static shutdownLock serializes all of this.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.AnnouncerClient.DataHandlers;
using System.Drawing;

namespace ObriRio.AnnouncerClient.Relay
{
    /// <summary>
    /// Acts as the IDataObserver handed to every worker it creates, so worker output comes back
    /// through ShowTopResults, ShowBottomResults and ShowFollowUpResults. It also exposes the
    /// category list to the server side through GetInterestingResults.
    /// </summary>
    public class RelayAnnouncerControl : UserControl, IDataObserver
    {
        #region Event

        /// <summary>
        /// Static, so LogEvent raising is serialized across every instance of this control in the
        /// process, not just within one.
        /// </summary>
        private static readonly Object logLockObject = new Object();
        /// <summary>
        /// Static like logLockObject; it keeps concurrent full-screen requests from overlapping in
        /// the handler.
        /// </summary>
        private static readonly Object fullScreenLockObject = new Object();
        /// <summary>
        /// Raised only through FireLog, which invokes it inside a try block, so an exception from
        /// the invocation is traced instead of reaching the method that logged.
        /// </summary>
        public event AnnouncerEventHandler LogEvent;
        /// <summary>
        /// The toggle button raises this through the parameterless FireFullScreenEvent, with
        /// default event arguments.
        /// </summary>
        public event AnnouncerEventHandler RequestForFullScreen;

        #endregion

        // Class variables
        private Color backColor = SystemColors.Control;
        /// <summary>
        /// Applied only when the TextColor setter runs; the constructor never calls
        /// UpdateTextColor, so the designer fonts and colours stand until then.
        /// </summary>
        private Color textColor = Color.Black;

        /// <summary>
        /// Created by StartFollowUpTab and nulled by StopFollowUpTab; handlers and
        /// FollowUpNewResults read null as "not running" and skip the worker.
        /// </summary>
        private FollowUpThread followUpWorker = null;
        private Thread followUpThread = null;
        /// <summary>
        /// The updater constructed with true; it is tied to the upper changeover pane's list boxes,
        /// while the one built with false below serves the lower pane.
        /// </summary>
        private ResultUpdater timeInChangeResultUpdater1 = null;
        private Thread timeInChangeResultUpdater1Thread = null;
        private ResultUpdater timeInChangeResultUpdater2 = null;
        private Thread timeInChangeResultUpdater2Thread = null;

        // Relay variables
        private ObriRio.DataAccessLayer.LocalCompetitionData localDb = null;
        /// <summary>
        /// Kept so that UpdateLocalDatabase can restart the control for a different competition
        /// with the same server address.
        /// </summary>
        private string currentServerIp = "";
        /// <summary>
        /// Passed to every worker at start and kept for a restart in UpdateLocalDatabase.
        /// </summary>
        private string applicationStartupPath = "";
        /// <summary>
        /// Handed unchanged to every worker constructor; this control never reads it itself.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
        private ObriRio.DataAccessLayer.Competition.TimingAccuracy timingAccuracy;
        /// <summary>
        /// The shared category list, guarded by shutdownLock and read by NewResults,
        /// GetInterestingResults and every selection handler. It stays null until the first
        /// NewResults batch, and DoStop sets it back to null.
        /// </summary>
        private List<CategoryPrints> results = null;
        /// <summary>
        /// Must be set through SetLanguage before TurnClientOn, because every Start method calls
        /// GetLanguageCode on it. With no provider the start throws, and TurnClientOn reports the
        /// failure.
        /// </summary>
        private ILanguageProvider langProvider = null;


        #region Constructor

        /// <summary>
        /// Builds only the controls; no workers exist and IsRunning stays false until TurnClientOn
        /// succeeds.
        /// </summary>
        public RelayAnnouncerControl()
        {
            InitializeComponent();
        }

        #endregion

        #region UpdateUILogic

        /// <summary>
        /// Update UI colors
        /// </summary>
        private void UpdateBackColor()
        {
            // The control's own colour is set first, then each tab maps it for its list and text
            // boxes; see the per-tab methods for the white substitution.
            this.BackColor = this.backColor;
            UpdateBackColorTimeInChangeTab();
            UpdateBackColorLegResultsTab();
            UpdateBackColorFinalResultsTab();
            UpdateBackColorFollowUpTab();
        }
        private void UpdateTextColor()
        {
            this.ForeColor = this.textColor;
            UpdateTextColorTimeInChangeTab();
            UpdateTextColorLegResultsTab();
            UpdateTextColorFinalResultsTab();
            UpdateTextColorFollowUpTab();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Is the Announcer Control running.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Include competitors with no club to results
        /// </summary>
        public bool IncludeOutsidersInResults { get; private set; }

        /// <summary>
        /// Club name to write for competitors with no club
        /// </summary>
        public string OutsidersText { get; private set; }

        /// <summary>
        /// Background color
        /// </summary>
        public Color BackGroundColor
        {
            // The setter applies the colour at once by touching controls directly, with no
            // InvokeRequired check, so call it from the UI thread.
            get { return this.backColor; }
            set
            {
                this.backColor = value;
                UpdateBackColor();
            }
        }
        /// <summary>
        /// Foreground (text color)
        /// </summary>
        public Color TextColor
        {
            get { return this.textColor; }
            set
            {
                this.textColor = value;
                UpdateTextColor();
            }
        }

        #endregion

        #region External Method Implementations

        /// <summary>
        /// External method to start the control.
        /// If an error occurs when starting, the client will be shut down before method returns.
        /// </summary>
        /// <param name="includeOutsiders">Include competitors with no club to results.</param>
        /// <param name="outsidersText">Club</param>
        public string TurnClientOn(ObriRio.DataAccessLayer.LocalCompetitionData localDb, string currentServerIp,
            string applicationStartupPath, Dictionary<string, Dictionary<int, int[]>> printLayouts,
            bool includeOutsiders, string outsidersText)
        {
            // A second call while running returns the same empty string as a successful start and
            // changes nothing, including the outsider settings.
            if (IsRunning)
                return "";
            try
            {
                // Rejects any competition type other than relay before touching any field, so a
                // wrong type leaves the control stopped and unchanged.
                if (localDb.competitionType != (int)Competition.CompetitionType.ERelay)
                    return "Wrong Announcer Control type (relay)";
                // All settings are stored before DoStart because the Start methods read them from
                // the fields, not from parameters.
                this.IncludeOutsidersInResults = includeOutsiders;
                this.OutsidersText = outsidersText;
                this.localDb = localDb;
                this.currentServerIp = currentServerIp;
                this.applicationStartupPath = applicationStartupPath;
                this.printLayouts = printLayouts;
                this.timingAccuracy = localDb.timingAccuracy;
                // Starts the workers one tab at a time; an exception partway through leaves the
                // earlier tabs' threads running until the catch block cleans them up.
                DoStart();
                // IsRunning becomes true only after every worker has started, so NewResults and
                // the other entry points ignore calls made during startup.
                this.IsRunning = true;
            }
            catch (Exception ex)
            {
                // On failure the references are dropped and DoStartCleanup aborts whatever threads
                // were already started. The UI needs no clearing because NewResults cannot have
                // added categories while IsRunning was false.
                this.IsRunning = false;
                this.localDb = null;
                this.applicationStartupPath = "";
                this.currentServerIp = "";
                DoStartCleanup();
                Log("TurnClientOn", ex);
                // The failure is both logged through LogEvent and returned; a non-empty string is
                // the only way the caller learns the start failed.
                return "Announcer client start failed: " + ex.Message;
            }
            return "";
        }

        /// <summary>
        /// External method to stop the control.      
        /// </summary>
        public void TurnClientOff()
        {
            // Stopping an already stopped control is a no-op.
            if (!this.IsRunning)
                return;

            // Holding shutdownLock keeps NewResults, GetInterestingResults and the selection
            // handlers from running halfway through teardown. IsRunning is cleared first, so calls
            // that get the lock afterwards return at their guard.
            Monitor.Enter(shutdownLock);
            try
            {
                this.IsRunning = false;
                DoStop();
            }
            catch (Exception ex)
            {
                Log("TurnClientOff", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        /// <summary>
        /// Update the local database copy used to fetch results.
        /// </summary>
        /// <param name="localDb"></param>
        public void UpdateLocalDatabase(ObriRio.DataAccessLayer.LocalCompetitionData localDb)
        {
            // Calls are ignored while stopped; the next TurnClientOn supplies the database
            // instead.
            if (!this.IsRunning)
                return;
            // A full restart happens only when a database is already held and
            // IsDifferentCompetition reports a change; otherwise only the reference is swapped.
            if (NeedFullRestart(localDb))
            {
                // The current settings are copied into locals under the lock and the lock is
                // released before TurnClientOff, which takes it again. The copies survive even
                // though DoStop drops results and localDb.
                string currentServerIp = "";
                string applicationStartupPath = "";
                bool includeOutsidersInResults = false;
                string outsidersText = "";
                Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
                Monitor.Enter(shutdownLock);
                try
                {
                    currentServerIp = this.currentServerIp;
                    applicationStartupPath = this.applicationStartupPath;
                    includeOutsidersInResults = this.IncludeOutsidersInResults;
                    outsidersText = this.OutsidersText;
                    printLayouts = this.printLayouts;
                }
                catch { }
                finally
                {
                    Monitor.Exit(shutdownLock);
                }
                // Stops all workers and clears the UI, then starts again with the new database and
                // the old settings. The category lists stay empty until new results arrive.
                TurnClientOff();
                TurnClientOn(localDb, currentServerIp, applicationStartupPath, printLayouts, includeOutsidersInResults,
                    outsidersText);
            }
            else
            {
                Monitor.Enter(shutdownLock);
                try
                {
                    // Same competition: the running workers are not rebuilt, so they keep the
                    // objects they were given at start. This reference is what NeedFullRestart and
                    // any later DoStart read.
                    this.localDb = localDb;
                }
                catch { }
                finally
                {
                    Monitor.Exit(shutdownLock);
                }
            }
        }
        /// <summary>
        /// Send new results to the client
        /// </summary>
        /// <param name="results"></param>
        public void NewResults(List<CategoryPrints> results)
        {
            // Batches arriving while stopped are dropped, not queued.
            if (!this.IsRunning)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                // Created lazily here rather than in TurnClientOn, so GetInterestingResults sees
                // null and requests every category until the first batch arrives.
                if (this.results == null)
                    this.results = new List<CategoryPrints>();
                foreach (CategoryPrints cp in results)
                {
                    // Contains and IndexOf use CategoryPrints equality, so whatever that equality
                    // compares decides whether an entry replaces a held one or is added as new.
                    if (this.results.Contains(cp))
                    {
                        int index = this.results.IndexOf(cp);
                        // A known category is replaced and then pushed to every worker. For
                        // example, batch one with A and B only adds both names to the lists; batch
                        // two with A replaces A and forwards it to all workers. B is forwarded
                        // only when it arrives again.
                        this.results[index] = cp;
                        TimeInChangeNewResults(cp);
                        LegResultsNewResults(cp);
                        FinalResultsNewResults(cp);
                        FollowUpNewResults(cp);
                    }
                    else
                    {
                        this.results.Add(cp);
                        // A new category is only listed, not forwarded. A worker receives it
                        // through ShowCategory or FollowPerson when the user selects it, or
                        // through a later batch that repeats it.
                        AddCategoryToResultCombos(cp);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing the rest of the batch; entries already handled
                // stay merged.
                Log("NewResults", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }
        /// <summary>
        /// Return interesting results
        /// </summary>
        /// <param name="serverData">Category Name -> Last modified timestamp</param>
        /// <returns>Interesting results</returns>
        public FetchData[] GetInterestingResults(Dictionary<string, long> serverData)
        {
            // A null or empty server map means there is nothing to compare, and null is returned
            // as "fetch nothing".
            if (serverData == null || serverData.Count < 1)
                return null;

            List<FetchData> retList = new List<FetchData>();
            // The copy lets matched keys be removed without changing the caller's dictionary; what
            // remains after the loop is the set of categories this client does not hold.
            Dictionary<string, long> severDataClone = new Dictionary<string, long>(serverData);

            Monitor.Enter(shutdownLock);
            try
            {
                if (this.results != null)
                {
                    foreach (CategoryPrints cp in results)
                    {
                        long serverSentStamp;
                        // Worked example: the server sends {A:200, B:100, C:50} while A is held
                        // with stamp 150 and B with 100. A is requested because 200 > 150, B is
                        // not because the stamps are equal, and C is left in the copy for the loop
                        // below. The result is A and C.
                        if (severDataClone.TryGetValue(cp.Name, out serverSentStamp))
                        {
                            severDataClone.Remove(cp.Name);
                            if (serverSentStamp > cp.TimeStamp)
                                retList.Add(new FetchData(DataStatus.Types.ObriRio, cp.Name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetInterestingResults", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }

            // Runs outside the lock because the copy is local; every category the server knows but
            // this client lacks is requested.
            foreach (string category in severDataClone.Keys)
                retList.Add(new FetchData(DataStatus.Types.ObriRio, category));

            // Returns null rather than an empty array when nothing needs fetching, the same value
            // as the early exit.
            if (retList.Count > 0)
                return retList.ToArray();
            return null;
        }

        #endregion

        #region Internal functionality

        private void AddCategoryToResultCombos(CategoryPrints cp)
        {
            // Called from NewResults on a non-UI thread; Invoke re-enters this method on the UI
            // thread and waits, so the name is in every category list before the batch loop
            // continues.
            if (this.InvokeRequired)
                this.Invoke(new DoAddCategoryToResultCombos(AddCategoryToResultCombos), cp);
            else
            {
                AddCategoryToTimeInChange(cp);
                AddCategoryToLegResults(cp);
                AddCategoryFinalResults(cp);
                AddCategoryToFollowUp(cp);
            }
        }

        /// <summary>
        /// Returns true only when a database is held and differs from the new one. A null held
        /// database or an exception from the comparison yields false, which the caller treats as
        /// "swap the reference only".
        /// </summary>
        private bool NeedFullRestart(ObriRio.DataAccessLayer.LocalCompetitionData localDb)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb))
                    return true;
            }
            catch (Exception ex)
            {
                Log("NeedFullRestart", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
            return false;
        }

        private void DoStart()
        {
            // One Competition object is built from the held database and shared by all five
            // workers, so every tab works from the same competition state.
            Competition comp = Competition.GetCompetition(this.localDb);
            StartTimeInChangeTab(comp);
            StartLegResultsTab(comp);
            StartFinalResultsTab(comp);
            StartFollowUpTab(comp);
        }
        /// <summary>
        /// Workers are aborted before the list boxes are cleared and the results are dropped, so no
        /// worker is still running on categories that the UI no longer lists.
        /// </summary>
        private void DoStop()
        {
            StopTimeInChangeTab();
            StopLegResultsTab();
            StopFinalResultsTab();
            StopFollowUpTab();
            CleanUI();
            this.results = null;
            this.localDb = null;
        }

        /// <summary>
        /// Unlike DoStop, this only aborts threads; the results list and the controls are left as
        /// they are, since a failed start has not filled them.
        /// </summary>
        private void DoStartCleanup()
        {
            StopTimeInChangeTab();
            StopLegResultsTab();
            StopFinalResultsTab();
            StopFollowUpTab();
        }

        #endregion

        /// <summary>
        /// Empties every category list, change list, club list and text box in all four tabs; it
        /// touches the controls directly.
        /// </summary>
        private void CleanUI()
        {
            CleanTimeInChangeTabUI();
            CleanLegResultsTabUI();
            CleanFinalResultsTabUI();
            CleanFollowUpTabUI();
        }

        #region External language methods

        /// <summary>
        /// External method to set the language provider
        /// </summary>
        /// <param name="langProvider"></param>
        public void SetLanguage(ILanguageProvider langProvider)
        {
            // Stored for later reads only; workers already running keep the language code they
            // were given, and the new provider takes effect for them at the next TurnClientOn.
            this.langProvider = langProvider;
        }

        #endregion

        #region Language functionality

        /// <summary>
        /// Retur a text string based on the language.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetString(string name)
        {
            // Returns an empty string with no provider. LoadChanges then formats an empty pattern,
            // so the change and leg items show as blank lines.
            if (langProvider == null)
                return "";
            return this.langProvider.GetString(name);
        }

        #endregion

        #region Event raising functionality
        /// <summary>
        /// Generic log function
        /// </summary>
        /// <param name="method"></param>
        /// <param name="ex"></param>
        private void Log(string method, Exception ex)
        {
            // Example message: "AnnouncerControlRelay::NewResults() " followed by the exception
            // text, with the method name passed by each caller.
            this.FireLog(new AnnouncerEventArgs("AnnouncerControlRelay::" + method + "() " + ex.Message));
        }

        private void FireLog(AnnouncerEventArgs args)
        {
            // Logging from several worker callbacks at once is serialized; an exception from the
            // handler is traced rather than logged again, which would re-enter this method.
            Monitor.Enter(logLockObject);
            try
            {
                this.LogEvent(this, args);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(logLockObject);
            }
        }

        /// <summary>
        /// Sends the requested full-screen state in the event arguments; an exception from the
        /// handler goes to the error trace.
        /// </summary>
        private void FireFullScreenEvent(bool fullScreen)
        {
            Monitor.Enter(fullScreenLockObject);
            try
            {
                this.RequestForFullScreen(this, new AnnouncerEventArgs(fullScreen));
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(fullScreenLockObject);
            }
        }

        /// <summary>
        /// The button's variant sends default arguments and leaves the state to the handler; an
        /// exception from the handler is reported through LogEvent rather than the trace.
        /// </summary>
        private void FireFullScreenEvent()
        {
            Monitor.Enter(fullScreenLockObject);
            try
            {
                this.RequestForFullScreen(this, new AnnouncerEventArgs());
            }
            catch (Exception ex)
            {
                Log("FireFullScreenEvent", ex);
            }
            finally
            {
                Monitor.Exit(fullScreenLockObject);
            }
        }

        #endregion

        #region IDataObserver Members

        public void StartingPersons(List<string> persons)
        {
        }

        /// <summary>
        /// Invoked from a worker thread. The InvokeRequired branch replays the call on the UI
        /// thread, and each tab router ignores result types that are not its own, so exactly one
        /// tab's upper box receives the text.
        /// </summary>
        public void ShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new DoShowTopResults(ShowTopResults), formattedResults, resultType);
                else
                {
                    TimeInChangeShowResults(formattedResults, resultType, true);
                    LegResultsShowResults(formattedResults, resultType, true);
                    FinalResultsShowResults(formattedResults, resultType, true);
                }
            }
            catch (Exception ex)
            {
                Log("ShowTopResults", ex);
            }
        }

        /// <summary>
        /// Mirrors ShowTopResults with the flag false, so changeover and leg text lands in the
        /// lower pane; the final-results box ignores the flag and takes either.
        /// </summary>
        public void ShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new DoShowBottomResults(ShowBottomResults), formattedResults, resultType);
                else
                {
                    TimeInChangeShowResults(formattedResults, resultType, false);
                    LegResultsShowResults(formattedResults, resultType, false);
                    FinalResultsShowResults(formattedResults, resultType, false);
                }
            }
            catch (Exception ex)
            {
                Log("ShowBottomResults", ex);
            }
        }

        public void ShowFinalResults(ObriRio.DataAccessLayer.Person p, int currentDayPosition, int totalPosition, string category, int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday)
        {
        }

        public void ShowSplitTime(ObriRio.DataAccessLayer.Person p, int position, string category, int difference, string timePoint, int splitPointOrder, int cardNo)
        {
        }

        /// <summary>
        /// Only the text is shown: the follow box is replaced whole, and the highlight range and
        /// finished flag are not passed on.
        /// </summary>
        public void ShowFollowUpResults(string formattedResults, int highlightStart, int highlightLength, bool hasFinished)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new DoShowFollowUpResults(ShowFollowUpResults), formattedResults, highlightStart, highlightLength, hasFinished);
                else
                {
                    FollowUpShowResults(formattedResults);
                }
            }
            catch (Exception ex)
            {
                Log("ShowFollowUpResults", ex);
            }
        }

        public void WriteException(string msg, Exception e)
        {
        }

        #endregion

        /// <summary>
        /// These delegates match the callback signatures so that Invoke can replay each call
        /// unchanged on the UI thread.
        /// </summary>
        private delegate void DoAddCategoryToResultCombos(CategoryPrints cp);
        private delegate void DoShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        private delegate void DoShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        private delegate void DoShowFollowUpResults(string formattedResults, int highlighStart, int highlightLength, bool hasFinished);

        #region FollowUpTab

        /// <summary>
        /// SystemColors.Control maps to white for list and text boxes, so the default theme keeps
        /// white input fields. Color equality also compares the known-colour identity, so an ARGB
        /// copy of that grey is applied as it is.
        /// </summary>
        private void UpdateBackColorFollowUpTab()
        {
            Color localBackColor = this.backColor;
            if (this.backColor == SystemColors.Control)
                localBackColor = Color.White;
            ac_listBoxFollowUpCategories.BackColor = localBackColor;
            ac_listBoxFollowUpLeg.BackColor = localBackColor;
            ac_listBoxFollowUpClub.BackColor = localBackColor;
            ac_textBoxFollowUpResults.BackColor = localBackColor;
        }

        private void UpdateTextColorFollowUpTab()
        {
            ac_listBoxFollowUpCategories.ForeColor = this.textColor;
            ac_listBoxFollowUpLeg.ForeColor = this.textColor;
            ac_listBoxFollowUpClub.ForeColor = this.textColor;
            ac_textBoxFollowUpResults.ForeColor = this.textColor;
        }

        /// <summary>
        /// The follow worker receives the category set and club register from the held database, a
        /// localized message for competitors that cannot be followed, and the relay follow type.
        /// Its thread is a background thread, so it never keeps the process alive.
        /// </summary>
        private void StartFollowUpTab(Competition competition)
        {
            this.followUpWorker = new FollowUpThread(this, this.localDb.categories,
                this.langProvider.GetLanguageCode(), this.applicationStartupPath,
                this.localDb.runnerRegisterClubs, this.printLayouts, this.localDb.userRightsOwner, competition,
                this.IncludeOutsidersInResults, this.OutsidersText, GetString("CANNOT_FOLLOW_COMPETITOR.Text"),
                FollowUpThread.FollowUpTypes.ERelay);
            this.followUpThread = new Thread(this.followUpWorker.Start);
            this.followUpThread.IsBackground = true;
            this.followUpThread.Start();
        }
        /// <summary>
        /// Abort exceptions are swallowed; the fields are nulled even after a failure, so later
        /// calls see the follow tab as stopped.
        /// </summary>
        private void StopFollowUpTab()
        {
            try
            {
                if (this.followUpThread != null)
                    this.followUpThread.Abort();
                this.followUpThread = null;
                this.followUpWorker = null;
            }
            catch { }
        }

        private void CleanFollowUpTabUI()
        {
            ac_listBoxFollowUpCategories.Items.Clear();
            ac_listBoxFollowUpLeg.Items.Clear();
            ac_listBoxFollowUpClub.Items.Clear();
            ac_textBoxFollowUpResults.Text = "";
        }

        private void AddCategoryToFollowUp(CategoryPrints cp)
        {
            ac_listBoxFollowUpCategories.Items.Add(cp.Name);
        }

        private void FollowUpShowResults(string results)
        {
            ac_textBoxFollowUpResults.Text = results;
        }

        /// <summary>
        /// Skipped while the follow worker is null, that is while stopped or after a failed start.
        /// </summary>
        private void FollowUpNewResults(CategoryPrints cp)
        {
            if (this.followUpWorker != null)
                this.followUpWorker.NewResults(cp);
        }

        /// <summary>
        /// A negative index comes from clearing, including the SelectedIndex = -1 that
        /// CategorySelected sets itself, and the method returns before taking the lock. This keeps
        /// those resets from triggering a lookup.
        /// </summary>
        private void ac_listBoxFollowUpCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxFollowUpCategories.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                // Setting the leg and club indexes inside CategorySelected fires the two handlers
                // below synchronously on this thread. Monitor is re-entrant, so they run while
                // this lock is still held.
                CategorySelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub,
                    this.followUpWorker);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxFollowUpCategories_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        /// <summary>
        /// The leg and club boxes share one path: either change makes the follow worker switch to
        /// the person for the current leg and club pair.
        /// </summary>
        private void ac_listBoxFollowUpLeg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxFollowUpLeg.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeOrClubSelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub,
                    this.followUpWorker);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxFollowUpLeg_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxFollowUpClub_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxFollowUpClub.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeOrClubSelected(ac_listBoxFollowUpCategories, ac_listBoxFollowUpLeg, ac_listBoxFollowUpClub,
                    this.followUpWorker);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxFollowUpClub_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }
        #endregion

        #region TimeInChangeTab

        /// <summary>
        /// The split container gets the raw colour because it shows between the two panes; the
        /// boxes get the colour mapped to white.
        /// </summary>
        private void UpdateBackColorTimeInChangeTab()
        {
            ac_splitContainerTimeInChange.BackColor = this.backColor;
            Color localBackColor = this.backColor;
            if (this.backColor == SystemColors.Control)
                localBackColor = Color.White;
            ac_listBoxTimeInChangeCategories1.BackColor = localBackColor;
            ac_listBoxTimeInChangeCategories2.BackColor = localBackColor;
            ac_listBoxTimeInChange1.BackColor = localBackColor;
            ac_listBoxTimeInChange2.BackColor = localBackColor;
            ac_textBoxTimeInChange1.BackColor = localBackColor;
            ac_textBoxTimeInChange2.BackColor = localBackColor;
        }

        private void UpdateTextColorTimeInChangeTab()
        {
            ac_listBoxTimeInChangeCategories1.ForeColor = this.textColor;
            ac_listBoxTimeInChangeCategories2.ForeColor = this.textColor;
            ac_listBoxTimeInChange1.ForeColor = this.textColor;
            ac_listBoxTimeInChange2.ForeColor = this.textColor;
            ac_textBoxTimeInChange1.ForeColor = this.textColor;
            ac_textBoxTimeInChange2.ForeColor = this.textColor;
        }

        /// <summary>
        /// Both updaters are built with the same settings except the leading flag, and both threads
        /// are created before either starts. A constructor exception therefore leaves no
        /// half-started pair.
        /// </summary>
        private void StartTimeInChangeTab(Competition competition)
        {
            this.timeInChangeResultUpdater1 = new ResultUpdater(this, true,
                this.langProvider.GetLanguageCode(), this.applicationStartupPath, this.localDb.runnerRegisterClubs,
                this.printLayouts, this.localDb.userRightsOwner, competition, this.IncludeOutsidersInResults,
                this.OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayTimeInChange);
            this.timeInChangeResultUpdater1Thread = new Thread(this.timeInChangeResultUpdater1.Start);
            this.timeInChangeResultUpdater1Thread.IsBackground = true;
            this.timeInChangeResultUpdater2 = new ResultUpdater(this, false, this.langProvider.GetLanguageCode(),
                this.applicationStartupPath, this.localDb.runnerRegisterClubs, this.printLayouts,
                this.localDb.userRightsOwner, competition, this.IncludeOutsidersInResults, this.OutsidersText,
                currentServerIp, ResultUpdater.ResultTypes.ERelayTimeInChange);
            this.timeInChangeResultUpdater2Thread = new Thread(this.timeInChangeResultUpdater2.Start);
            this.timeInChangeResultUpdater2Thread.IsBackground = true;
            this.timeInChangeResultUpdater1Thread.Start();
            this.timeInChangeResultUpdater2Thread.Start();
        }

        /// <summary>
        /// Each updater is stopped in its own try block, so a failure aborting the first still lets
        /// the second be aborted and both fields be cleared.
        /// </summary>
        private void StopTimeInChangeTab()
        {
            try
            {
                if (this.timeInChangeResultUpdater1Thread != null)
                    this.timeInChangeResultUpdater1Thread.Abort();
                this.timeInChangeResultUpdater1Thread = null;
                this.timeInChangeResultUpdater1 = null;
            }
            catch { }
            try
            {
                if (this.timeInChangeResultUpdater2Thread != null)
                    this.timeInChangeResultUpdater2Thread.Abort();
                this.timeInChangeResultUpdater2Thread = null;
                this.timeInChangeResultUpdater2 = null;
            }
            catch { }
        }

        private void CleanTimeInChangeTabUI()
        {
            ac_listBoxTimeInChangeCategories1.Items.Clear();
            ac_listBoxTimeInChange1.Items.Clear();
            ac_textBoxTimeInChange1.Text = "";
            ac_listBoxTimeInChangeCategories2.Items.Clear();
            ac_listBoxTimeInChange2.Items.Clear();
            ac_textBoxTimeInChange2.Text = "";
        }

        private void AddCategoryToTimeInChange(CategoryPrints cp)
        {
            ac_listBoxTimeInChangeCategories1.Items.Add(cp.Name);
            ac_listBoxTimeInChangeCategories2.Items.Add(cp.Name);
        }

        /// <summary>
        /// Changeover text goes to the upper box for top results and to the lower box otherwise;
        /// other result types leave this tab untouched.
        /// </summary>
        private void TimeInChangeShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults)
        {
            if (resultType == ResultUpdater.ResultTypes.ERelayTimeInChange)
            {
                if (topResults)
                    ac_textBoxTimeInChange1.Text = formattedResults;
                else
                    ac_textBoxTimeInChange2.Text = formattedResults;
            }
        }

        /// <summary>
        /// Each pane's updater receives every refreshed category, whatever category that pane is
        /// showing.
        /// </summary>
        private void TimeInChangeNewResults(CategoryPrints cp)
        {
            if (this.timeInChangeResultUpdater1 != null)
                this.timeInChangeResultUpdater1.NewResults(cp);
            if (this.timeInChangeResultUpdater2 != null)
                this.timeInChangeResultUpdater2.NewResults(cp);
        }

        /// <summary>
        /// Passes false for showLegs, so the change list is filled with changeover labels, using
        /// leg lengths where known, rather than leg numbers.
        /// </summary>
        private void ac_listBoxTimeInChangeCategories1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxTimeInChangeCategories1.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                CategorySelected(ac_listBoxTimeInChangeCategories1, ac_listBoxTimeInChange1,
                    this.timeInChangeResultUpdater1, false);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxTimeInChangeCategories1_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        /// <summary>
        /// The change number sent to the updater is derived from this list's index in
        /// ChangeSelected.
        /// </summary>
        private void ac_listBoxTimeInChange1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxTimeInChange1.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeSelected(ac_listBoxTimeInChangeCategories1, ac_listBoxTimeInChange1, this.timeInChangeResultUpdater1);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxTimeInChange1_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxTimeInChangeCategories2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxTimeInChangeCategories2.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                CategorySelected(ac_listBoxTimeInChangeCategories2, ac_listBoxTimeInChange2,
                    this.timeInChangeResultUpdater2, false);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxTimeInChangeCategories2_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxTimeInChange2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxTimeInChange2.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeSelected(ac_listBoxTimeInChangeCategories2, ac_listBoxTimeInChange2, this.timeInChangeResultUpdater2);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxTimeInChange2_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        /// <summary>
        /// Only the upper-right corner of the lower changeover pane holds this button; other tabs
        /// have no toggle.
        /// </summary>
        private void ac_buttonRelayToggleScreenSize_Click(object sender, EventArgs e)
        {
            FireFullScreenEvent();
        }
        #endregion

        /// <summary>
        /// Called when the user chooses a category.
        /// </summary>
        /// <param name="listBoxCategories">The category list box.</param>
        /// <param name="updater">The resultUpdater of the tab where the listBox is placed (null if not ongoing).</param>
        private void CategorySelected(ListBox listBoxCategories, ListBox listBoxChanges, ResultUpdater updater,
            bool showLegs)
        {
            // With no updater the tab is stopped, so the selection is cleared instead of showing
            // stale data.
            if (updater != null)
            {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, this.results);
                if (cp != null)
                {
                    // Setting index 0 fires the change handler, which sends change 1 to the
                    // updater, so choosing a category immediately shows its first changeover or
                    // leg. With zero legs the list is empty, setting index 0 throws, and the
                    // calling handler logs it.
                    LoadChanges(cp, listBoxChanges, showLegs);
                    listBoxChanges.SelectedIndex = 0;
                }
                else
                {
                    // The name is missing from results, for example after a restart; the selection
                    // and the change list are reset so no handler acts on it.
                    listBoxCategories.SelectedIndex = -1;
                    listBoxChanges.Items.Clear();
                }
            }
            else
            {
                listBoxCategories.SelectedIndex = -1;
                listBoxChanges.Items.Clear();
            }
        }

        /// <summary>
        /// Final-results variant: the category is shown at once with change 0, a value the change
        /// lists never send, since they send index + 1.
        /// </summary>
        private void CategorySelected(ListBox listBoxCategories, ResultUpdater updater)
        {
            if (updater != null)
            {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, this.results);
                if (cp != null)
                {
                    updater.ShowCategory(cp, 0, 0);
                }
                else
                {
                    listBoxCategories.SelectedIndex = -1;
                }
            }
            else
            {
                listBoxCategories.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// The follow variant fills both the leg list and the team list, then selects the first of
        /// each. Each assignment fires ChangeOrClubSelected, so FollowPerson is first called for
        /// leg 1 with no team and then for leg 1 with the first team.
        /// </summary>
        private void CategorySelected(ListBox listBoxCategories, ListBox listBoxChanges, ListBox listBoxClubs, FollowUpThread updater)
        {
            if (updater != null)
            {
                CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, this.results);
                if (cp != null)
                {
                    LoadChanges(cp, listBoxChanges, true);
                    LoadClubs(cp, listBoxClubs);
                    listBoxChanges.SelectedIndex = 0;
                    listBoxClubs.SelectedIndex = 0;
                }
                else
                {
                    listBoxCategories.SelectedIndex = -1;
                    listBoxChanges.Items.Clear();
                    listBoxClubs.Items.Clear();
                }
            }
            else
            {
                listBoxCategories.SelectedIndex = -1;
                listBoxChanges.Items.Clear();
                listBoxClubs.Items.Clear();
            }
        }

        /// <summary>
        /// Called when the user picked a change over (or leg in leg results tab).
        /// </summary>
        /// <param name="listBoxCategories">The list box of categories in that tab.</param>
        /// <param name="listBoxChanges">The list box of changes/legs in that tab.</param>
        /// <param name="updater">The updater of that tab (null if not ongoing).</param>
        private void ChangeSelected(ListBox listBoxCategories, ListBox listBoxChanges, ResultUpdater updater)
        {
            // Also guards against a change being picked while no category is chosen; the change
            // selection is cleared and nothing is sent.
            if (updater == null || listBoxCategories.SelectedIndex < 0)
            {
                listBoxChanges.SelectedIndex = -1;
                return;
            }

            CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, this.results);
            if (cp != null)
            {
                // Worked example: the third item has index 2, so the updater is asked for change
                // 3.
                int change = listBoxChanges.SelectedIndex + 1; // Index starts from 0, change/leg from 1
                updater.ShowCategory(cp, change, 0);
            }
        }

        private void ChangeOrClubSelected(ListBox listBoxCategories, ListBox listBoxChanges, ListBox listBoxClubs, FollowUpThread updater)
        {
            if (updater == null || listBoxCategories.SelectedIndex < 0)
            {
                listBoxChanges.SelectedIndex = -1;
                listBoxClubs.SelectedIndex = -1;
                return;
            }

            CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(listBoxCategories.Text, this.results);
            if (cp != null)
            {
                int change = listBoxChanges.SelectedIndex + 1; // Index starts from 0, change/leg from 1
                Team club = null;
                // A null SelectedItem happens while the team list is empty, for example during the
                // first event fired from CategorySelected, and GetPerson is then called with a
                // null team.
                if (listBoxClubs.SelectedItem != null)
                {
                    // The cast holds because LoadClubs adds the Team objects themselves; the list
                    // shows their string form.
                    club = (Team)listBoxClubs.SelectedItem;
                }
                Person p = cp.GetPerson(change, club);
                // The last argument is true only for leg 1.
                updater.FollowPerson(p, cp, change == 1);
            }
            else
            {
                listBoxChanges.SelectedIndex = -1;
                listBoxClubs.SelectedIndex = -1;
            }
        }

        private void LoadChanges(CategoryPrints cp, ListBox listBox, bool legs)
        {
            listBox.Items.Clear();
            // Lengths are indexed from 0 while legs are numbered from 1, so leg i reads
            // legLengths[i - 1], and the list may be shorter than the leg count.
            List<double> legLengths = cp.GetCourseLengthsOfLegs();
            int legs1 = cp.GetLegCount();
            for (int i = 1; i <= legs1; i++)
            {
                if (legs)
                {
                    string leg = string.Format(GetString("LEG_NUMBER.Text"), i);
                    listBox.Items.Add(leg);
                }
                else
                {
                    // Worked example: with 4 legs and lengths [5.2, 0, 7.1], items 1 and 3 use
                    // CHANGE_OVER2 with 5.2 and 7.1. Item 2 uses CHANGE_OVER with 2 because its
                    // length is 0, and item 4 uses CHANGE_OVER with 4 because the list has only
                    // three entries.
                    string change = string.Format(GetString("CHANGE_OVER.Text"), i);
                    if (legLengths.Count >= i && legLengths[i - 1] > 0)
                        change = string.Format(GetString("CHANGE_OVER2.Text"), legLengths[i - 1]);
                    listBox.Items.Add(change);
                }
            }
        }

        private void LoadClubs(CategoryPrints cp, ListBox listBox)
        {
            listBox.Items.Clear();
            // Teams are listed in the order GetTeams returns them, and index 0 is what
            // CategorySelected selects first.
            List<Team> clubs = cp.GetTeams();
            foreach (Team team in clubs)
            {
                listBox.Items.Add(team);
            }
        }

        #region FinalResultsTab

        /// <summary>
        /// There is no split container here, so only the two boxes are recoloured, with the same
        /// white mapping as the other tabs.
        /// </summary>
        private void UpdateBackColorFinalResultsTab()
        {
            Color localBackColor = this.backColor;
            if (this.backColor == SystemColors.Control)
                localBackColor = Color.White;
            ac_listBoxRelayFinalResultsCategories.BackColor = localBackColor;
            ac_textBoxRelayFinalResults.BackColor = localBackColor;
        }

        private void UpdateTextColorFinalResultsTab()
        {
            ac_listBoxRelayFinalResultsCategories.ForeColor = this.textColor;
            ac_textBoxRelayFinalResults.ForeColor = this.textColor;
        }

        /// <summary>
        /// A single updater serves the whole final-results tab, built with true like the upper
        /// panes of the other tabs.
        /// </summary>
        private ResultUpdater relayFinalResultUpdater1 = null;
        private Thread relayFinalResultUpdaterThread1 = null;

        /// <summary>
        /// Started on a background thread like the others; its output arrives with the
        /// final-results type and fills the one text box.
        /// </summary>
        private void StartFinalResultsTab(Competition competition)
        {
            this.relayFinalResultUpdater1 = new ResultUpdater(this, true,
                this.langProvider.GetLanguageCode(), this.applicationStartupPath, this.localDb.runnerRegisterClubs,
                this.printLayouts, this.localDb.userRightsOwner, competition, this.IncludeOutsidersInResults,
                this.OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayFinalResults);
            this.relayFinalResultUpdaterThread1 = new Thread(this.relayFinalResultUpdater1.Start);
            this.relayFinalResultUpdaterThread1.IsBackground = true;
            this.relayFinalResultUpdaterThread1.Start();
        }
        private void StopFinalResultsTab()
        {
            try
            {
                if (this.relayFinalResultUpdaterThread1 != null)
                    this.relayFinalResultUpdaterThread1.Abort();
                this.relayFinalResultUpdaterThread1 = null;
                this.relayFinalResultUpdater1 = null;
            }
            catch { }
        }

        private void CleanFinalResultsTabUI()
        {
            ac_listBoxRelayFinalResultsCategories.Items.Clear();
            ac_textBoxRelayFinalResults.Text = "";
        }

        private void AddCategoryFinalResults(CategoryPrints cp)
        {
            ac_listBoxRelayFinalResultsCategories.Items.Add(cp.Name);
        }

        /// <summary>
        /// The top or bottom flag is ignored, so either callback overwrites the single
        /// final-results box.
        /// </summary>
        private void FinalResultsShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults)
        {
            if (resultType == ResultUpdater.ResultTypes.ERelayFinalResults)
                ac_textBoxRelayFinalResults.Text = formattedResults;
        }

        /// <summary>
        /// Skipped while the updater is null, as after TurnClientOff or a failed start.
        /// </summary>
        private void FinalResultsNewResults(CategoryPrints cp)
        {
            if (this.relayFinalResultUpdater1 != null)
                this.relayFinalResultUpdater1.NewResults(cp);
        }

        /// <summary>
        /// Selecting a category here shows it at once through the two-argument CategorySelected;
        /// there is no leg or change list on this tab.
        /// </summary>
        private void ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxRelayFinalResultsCategories.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                CategorySelected(ac_listBoxRelayFinalResultsCategories, this.relayFinalResultUpdater1);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }
        #endregion

        #region LegResultsTab

        /// <summary>
        /// Same structure as the changeover tab: the raw colour goes on the split container and the
        /// white-mapped colour on the boxes.
        /// </summary>
        private void UpdateBackColorLegResultsTab()
        {
            ac_splitContainerLegResults.BackColor = this.backColor;
            Color localBackColor = this.backColor;
            if (this.backColor == SystemColors.Control)
                localBackColor = Color.White;
            ac_listBoxLegResultsCategories1.BackColor = localBackColor;
            ac_listBoxLegResultsCategories2.BackColor = localBackColor;
            ac_listBoxLegResults1.BackColor = localBackColor;
            ac_listBoxLegResults2.BackColor = localBackColor;
            ac_textBoxLegResults1.BackColor = localBackColor;
            ac_textBoxLegResults2.BackColor = localBackColor;
        }

        private void UpdateTextColorLegResultsTab()
        {
            ac_listBoxLegResultsCategories1.ForeColor = this.textColor;
            ac_listBoxLegResultsCategories2.ForeColor = this.textColor;
            ac_listBoxLegResults1.ForeColor = this.textColor;
            ac_listBoxLegResults2.ForeColor = this.textColor;
            ac_textBoxLegResults1.ForeColor = this.textColor;
            ac_textBoxLegResults2.ForeColor = this.textColor;
        }

        /// <summary>
        /// Mirrors StartTimeInChangeTab with the leg-results type; the flag pairs updater 1 with
        /// the upper pane and updater 2 with the lower.
        /// </summary>
        private void StartLegResultsTab(Competition competition)
        {
            this.legResultUpdater1 = new ResultUpdater(this, true,
                this.langProvider.GetLanguageCode(), this.applicationStartupPath, this.localDb.runnerRegisterClubs,
                this.printLayouts, this.localDb.userRightsOwner, competition, this.IncludeOutsidersInResults,
                this.OutsidersText, currentServerIp, ResultUpdater.ResultTypes.ERelayLegResults);
            this.legResultUpdater1Thread = new Thread(this.legResultUpdater1.Start);
            this.legResultUpdater1Thread.IsBackground = true;
            this.legResultUpdater2 = new ResultUpdater(this, false, this.langProvider.GetLanguageCode(),
                this.applicationStartupPath, this.localDb.runnerRegisterClubs, this.printLayouts,
                this.localDb.userRightsOwner, competition, this.IncludeOutsidersInResults, this.OutsidersText,
                currentServerIp, ResultUpdater.ResultTypes.ERelayLegResults);
            this.legResultUpdater2Thread = new Thread(this.legResultUpdater2.Start);
            this.legResultUpdater2Thread.IsBackground = true;
            this.legResultUpdater1Thread.Start();
            this.legResultUpdater2Thread.Start();
        }

        /// <summary>
        /// Two independent try blocks, so one abort failing does not leave the other thread
        /// running.
        /// </summary>
        private void StopLegResultsTab()
        {
            try
            {
                if (this.legResultUpdater1Thread != null)
                    this.legResultUpdater1Thread.Abort();
                this.legResultUpdater1Thread = null;
                this.legResultUpdater1 = null;
            }
            catch { }
            try
            {
                if (this.legResultUpdater2Thread != null)
                    this.legResultUpdater2Thread.Abort();
                this.legResultUpdater2Thread = null;
                this.legResultUpdater2 = null;
            }
            catch { }
        }

        private void CleanLegResultsTabUI()
        {
            ac_listBoxLegResultsCategories1.Items.Clear();
            ac_listBoxLegResults1.Items.Clear();
            ac_textBoxLegResults1.Text = "";
            ac_listBoxLegResultsCategories2.Items.Clear();
            ac_listBoxLegResults2.Items.Clear();
            ac_textBoxLegResults2.Text = "";
        }

        private void AddCategoryToLegResults(CategoryPrints cp)
        {
            ac_listBoxLegResultsCategories1.Items.Add(cp.Name);
            ac_listBoxLegResultsCategories2.Items.Add(cp.Name);
        }

        /// <summary>
        /// Leg text goes to the upper or lower box by the top flag; other types are ignored, so the
        /// changeover and final routers can receive the same call safely.
        /// </summary>
        private void LegResultsShowResults(string formattedResults, ResultUpdater.ResultTypes resultType, bool topResults)
        {
            if (resultType == ResultUpdater.ResultTypes.ERelayLegResults)
            {
                if (topResults)
                    ac_textBoxLegResults1.Text = formattedResults;
                else
                    ac_textBoxLegResults2.Text = formattedResults;
            }
        }

        /// <summary>
        /// Both panes' updaters receive every refreshed category, even if a pane is showing another
        /// one.
        /// </summary>
        private void LegResultsNewResults(CategoryPrints cp)
        {
            if (this.legResultUpdater1 != null)
                this.legResultUpdater1.NewResults(cp);
            if (this.legResultUpdater2 != null)
                this.legResultUpdater2.NewResults(cp);
        }

        /// <summary>
        /// Declared here rather than with the other worker fields; they are set only by
        /// StartLegResultsTab and cleared by StopLegResultsTab.
        /// </summary>
        private ResultUpdater legResultUpdater1 = null;
        private Thread legResultUpdater1Thread = null;
        private ResultUpdater legResultUpdater2 = null;
        private Thread legResultUpdater2Thread = null;

        private void ac_listBoxLegResultsCategories1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxLegResultsCategories1.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                // Passes true for showLegs, so the second list shows leg numbers; picking one
                // sends leg index + 1 to this pane's updater.
                CategorySelected(ac_listBoxLegResultsCategories1, ac_listBoxLegResults1, this.legResultUpdater1, true);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxLegResultsCategories1_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxLegResults1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxLegResults1.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeSelected(ac_listBoxLegResultsCategories1, ac_listBoxLegResults1, this.legResultUpdater1);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxLegResults1_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxLegResultsCategories2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxLegResultsCategories2.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                CategorySelected(ac_listBoxLegResultsCategories2, ac_listBoxLegResults2, this.legResultUpdater2, true);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxLegResultsCategories2_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }

        private void ac_listBoxLegResults2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_listBoxLegResults2.SelectedIndex < 0)
                return;
            Monitor.Enter(shutdownLock);
            try
            {
                ChangeSelected(ac_listBoxLegResultsCategories2, ac_listBoxLegResults2, this.legResultUpdater2);
            }
            catch (Exception ex)
            {
                Log("ac_listBoxLegResults2_SelectedIndexChanged", ex);
            }
            finally
            {
                Monitor.Exit(shutdownLock);
            }
        }
        #endregion

        /// <summary>
        /// Static, so every instance of this control in the process shares one lock and serializes
        /// the others' start, stop, result and selection calls.
        /// </summary>
        private static readonly Object shutdownLock = new Object();

        #region Component Designer generated code

        /// <summary>
        /// Designer container; Dispose disposes it when disposing, and base.Dispose handles the
        /// child controls.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControl ac_tabControlMainRelay;
        private TabPage ac_tabPagobriRioInChange;
        private TabPage ac_tabPageLegResults;
        private SplitContainer ac_splitContainerTimeInChange;
        private TableLayoutPanel ac_tableLayoutPanelTimeInChangeMain1;
        private TabPage ac_tabPageFinalResults;
        private ListBox ac_listBoxTimeInChangeCategories1;
        private ListBox ac_listBoxTimeInChange1;
        private TextBox ac_textBoxTimeInChange1;
        private TableLayoutPanel ac_tableLayoutPanelTimeInChangeMain2;
        private ListBox ac_listBoxTimeInChangeCategories2;
        private ListBox ac_listBoxTimeInChange2;
        private SplitContainer ac_splitContainerLegResults;
        private TableLayoutPanel ac_tableLayoutPanelLegResultsMain1;
        private ListBox ac_listBoxLegResultsCategories1;
        private ListBox ac_listBoxLegResults1;
        private TextBox ac_textBoxLegResults1;
        private TableLayoutPanel ac_tableLayoutPanelLegResultsMain2;
        private ListBox ac_listBoxLegResultsCategories2;
        private ListBox ac_listBoxLegResults2;
        private TextBox ac_textBoxLegResults2;
        /// <summary>
        /// Holds the lower changeover text box and the full-screen button, so the button sits over
        /// that box's bottom-right corner.
        /// </summary>
        private Panel panel1;
        private TextBox ac_textBoxTimeInChange2;
        private Button ac_buttonRelayToggleScreenSize;
        private TableLayoutPanel ac_tableLayoutPanelRelayFinalResultsMain;
        private ListBox ac_listBoxRelayFinalResultsCategories;
        private TextBox ac_textBoxRelayFinalResults;
        private TabPage ac_tabPageFollowUpRelay;
        private TableLayoutPanel ac_tableLayoutPanelRelayFollowUpMain;
        private ListBox ac_listBoxFollowUpCategories;
        private ListBox ac_listBoxFollowUpLeg;
        private ListBox ac_listBoxFollowUpClub;
        private TextBox ac_textBoxFollowUpResults;

        /// <summary>
        /// Releases only designer components and child controls; worker threads are stopped through
        /// TurnClientOff, not here.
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
        /// Builds four tabs: changeovers, leg results, final results and follow. The first two are
        /// split horizontally into two identical panes, each with a category list, a change list
        /// and a read-only, non-wrapping monospace text box. Every list's SelectedIndexChanged is
        /// wired to its handler here, so those handlers fire for user and code selections alike.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelayAnnouncerControl));
            this.ac_tabControlMainRelay = new TabControl();
            this.ac_tabPagobriRioInChange = new TabPage();
            this.ac_splitContainerTimeInChange = new SplitContainer();
            this.ac_tableLayoutPanelTimeInChangeMain1 = new TableLayoutPanel();
            this.ac_listBoxTimeInChangeCategories1 = new ListBox();
            this.ac_listBoxTimeInChange1 = new ListBox();
            this.ac_textBoxTimeInChange1 = new TextBox();
            this.ac_tableLayoutPanelTimeInChangeMain2 = new TableLayoutPanel();
            this.ac_listBoxTimeInChangeCategories2 = new ListBox();
            this.ac_listBoxTimeInChange2 = new ListBox();
            this.panel1 = new Panel();
            this.ac_buttonRelayToggleScreenSize = new Button();
            this.ac_textBoxTimeInChange2 = new TextBox();
            this.ac_tabPageLegResults = new TabPage();
            this.ac_splitContainerLegResults = new SplitContainer();
            this.ac_tableLayoutPanelLegResultsMain1 = new TableLayoutPanel();
            this.ac_listBoxLegResultsCategories1 = new ListBox();
            this.ac_listBoxLegResults1 = new ListBox();
            this.ac_textBoxLegResults1 = new TextBox();
            this.ac_tableLayoutPanelLegResultsMain2 = new TableLayoutPanel();
            this.ac_listBoxLegResultsCategories2 = new ListBox();
            this.ac_listBoxLegResults2 = new ListBox();
            this.ac_textBoxLegResults2 = new TextBox();
            this.ac_tabPageFinalResults = new TabPage();
            this.ac_tableLayoutPanelRelayFinalResultsMain = new TableLayoutPanel();
            this.ac_listBoxRelayFinalResultsCategories = new ListBox();
            this.ac_textBoxRelayFinalResults = new TextBox();
            this.ac_tabPageFollowUpRelay = new TabPage();
            this.ac_tableLayoutPanelRelayFollowUpMain = new TableLayoutPanel();
            this.ac_listBoxFollowUpCategories = new ListBox();
            this.ac_listBoxFollowUpLeg = new ListBox();
            this.ac_listBoxFollowUpClub = new ListBox();
            this.ac_textBoxFollowUpResults = new TextBox();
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
            this.SuspendLayout();
            // 
            // ac_tabControlMainRelay
            // 
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPagobriRioInChange);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageLegResults);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageFinalResults);
            this.ac_tabControlMainRelay.Controls.Add(this.ac_tabPageFollowUpRelay);
            this.ac_tabControlMainRelay.Dock = DockStyle.Fill;
            this.ac_tabControlMainRelay.Location = new Point(0, 0);
            this.ac_tabControlMainRelay.Name = "ac_tabControlMainRelay";
            this.ac_tabControlMainRelay.SelectedIndex = 0;
            this.ac_tabControlMainRelay.Size = new Size(700, 307);
            this.ac_tabControlMainRelay.TabIndex = 0;
            // 
            // ac_tabPagobriRioInChange
            // 
            this.ac_tabPagobriRioInChange.BackColor = SystemColors.Control;
            this.ac_tabPagobriRioInChange.Controls.Add(this.ac_splitContainerTimeInChange);
            this.ac_tabPagobriRioInChange.Location = new Point(4, 25);
            this.ac_tabPagobriRioInChange.Margin = new Padding(0);
            this.ac_tabPagobriRioInChange.Name = "ac_tabPagobriRioInChange";
            this.ac_tabPagobriRioInChange.Padding = new Padding(3);
            this.ac_tabPagobriRioInChange.Size = new Size(692, 278);
            this.ac_tabPagobriRioInChange.TabIndex = 0;
            this.ac_tabPagobriRioInChange.Text = "Tilanne vaihdossa";
            // 
            // ac_splitContainerTimeInChange
            // 
            this.ac_splitContainerTimeInChange.BorderStyle = BorderStyle.Fixed3D;
            this.ac_splitContainerTimeInChange.Dock = DockStyle.Fill;
            this.ac_splitContainerTimeInChange.Location = new Point(3, 3);
            this.ac_splitContainerTimeInChange.Margin = new Padding(0);
            this.ac_splitContainerTimeInChange.Name = "ac_splitContainerTimeInChange";
            this.ac_splitContainerTimeInChange.Orientation = Orientation.Horizontal;
            this.ac_splitContainerTimeInChange.Panel1.Controls.Add(this.ac_tableLayoutPanelTimeInChangeMain1);
            this.ac_splitContainerTimeInChange.Panel2.Controls.Add(this.ac_tableLayoutPanelTimeInChangeMain2);
            this.ac_splitContainerTimeInChange.Size = new Size(686, 272);
            this.ac_splitContainerTimeInChange.SplitterDistance = 132;
            this.ac_splitContainerTimeInChange.TabIndex = 0;
            // 
            // ac_tableLayoutPanelTimeInChangeMain1
            // 
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnCount = 3;
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_listBoxTimeInChangeCategories1, 0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_listBoxTimeInChange1, 1, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Controls.Add(this.ac_textBoxTimeInChange1, 2, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelTimeInChangeMain1.Location = new Point(0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Margin = new Padding(0);
            this.ac_tableLayoutPanelTimeInChangeMain1.Name = "ac_tableLayoutPanelTimeInChangeMain1";
            this.ac_tableLayoutPanelTimeInChangeMain1.RowCount = 1;
            this.ac_tableLayoutPanelTimeInChangeMain1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain1.Size = new Size(682, 128);
            this.ac_tableLayoutPanelTimeInChangeMain1.TabIndex = 0;
            // 
            // ac_listBoxTimeInChangeCategories1
            // 
            this.ac_listBoxTimeInChangeCategories1.Dock = DockStyle.Fill;
            this.ac_listBoxTimeInChangeCategories1.FormattingEnabled = true;
            this.ac_listBoxTimeInChangeCategories1.ItemHeight = 16;
            this.ac_listBoxTimeInChangeCategories1.Location = new Point(0, 0);
            this.ac_listBoxTimeInChangeCategories1.Margin = new Padding(0);
            this.ac_listBoxTimeInChangeCategories1.Name = "ac_listBoxTimeInChangeCategories1";
            this.ac_listBoxTimeInChangeCategories1.Size = new Size(110, 128);
            this.ac_listBoxTimeInChangeCategories1.TabIndex = 0;
            this.ac_listBoxTimeInChangeCategories1.SelectedIndexChanged += new EventHandler(this.ac_listBoxTimeInChangeCategories1_SelectedIndexChanged);
            // 
            // ac_listBoxTimeInChange1
            // 
            this.ac_listBoxTimeInChange1.Dock = DockStyle.Fill;
            this.ac_listBoxTimeInChange1.FormattingEnabled = true;
            this.ac_listBoxTimeInChange1.ItemHeight = 16;
            this.ac_listBoxTimeInChange1.Location = new Point(110, 0);
            this.ac_listBoxTimeInChange1.Margin = new Padding(0);
            this.ac_listBoxTimeInChange1.Name = "ac_listBoxTimeInChange1";
            this.ac_listBoxTimeInChange1.Size = new Size(110, 128);
            this.ac_listBoxTimeInChange1.TabIndex = 1;
            this.ac_listBoxTimeInChange1.SelectedIndexChanged += new EventHandler(this.ac_listBoxTimeInChange1_SelectedIndexChanged);
            // 
            // ac_textBoxTimeInChange1
            // 
            this.ac_textBoxTimeInChange1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxTimeInChange1.BackColor = Color.White;
            this.ac_textBoxTimeInChange1.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxTimeInChange1.Location = new Point(220, 0);
            this.ac_textBoxTimeInChange1.Margin = new Padding(0);
            this.ac_textBoxTimeInChange1.Multiline = true;
            this.ac_textBoxTimeInChange1.Name = "ac_textBoxTimeInChange1";
            this.ac_textBoxTimeInChange1.ReadOnly = true;
            this.ac_textBoxTimeInChange1.ScrollBars = ScrollBars.Both;
            this.ac_textBoxTimeInChange1.Size = new Size(462, 128);
            this.ac_textBoxTimeInChange1.TabIndex = 2;
            this.ac_textBoxTimeInChange1.WordWrap = false;
            // 
            // ac_tableLayoutPanelTimeInChangeMain2
            // 
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnCount = 3;
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelTimeInChangeMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.ac_listBoxTimeInChangeCategories2, 0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.ac_listBoxTimeInChange2, 1, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Controls.Add(this.panel1, 2, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelTimeInChangeMain2.Location = new Point(0, 0);
            this.ac_tableLayoutPanelTimeInChangeMain2.Margin = new Padding(1);
            this.ac_tableLayoutPanelTimeInChangeMain2.Name = "ac_tableLayoutPanelTimeInChangeMain2";
            this.ac_tableLayoutPanelTimeInChangeMain2.RowCount = 1;
            this.ac_tableLayoutPanelTimeInChangeMain2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelTimeInChangeMain2.Size = new Size(682, 132);
            this.ac_tableLayoutPanelTimeInChangeMain2.TabIndex = 0;
            // 
            // ac_listBoxTimeInChangeCategories2
            // 
            this.ac_listBoxTimeInChangeCategories2.Dock = DockStyle.Fill;
            this.ac_listBoxTimeInChangeCategories2.FormattingEnabled = true;
            this.ac_listBoxTimeInChangeCategories2.HorizontalScrollbar = true;
            this.ac_listBoxTimeInChangeCategories2.ItemHeight = 16;
            this.ac_listBoxTimeInChangeCategories2.Location = new Point(0, 0);
            this.ac_listBoxTimeInChangeCategories2.Margin = new Padding(0);
            this.ac_listBoxTimeInChangeCategories2.Name = "ac_listBoxTimeInChangeCategories2";
            this.ac_listBoxTimeInChangeCategories2.Size = new Size(110, 132);
            this.ac_listBoxTimeInChangeCategories2.TabIndex = 0;
            this.ac_listBoxTimeInChangeCategories2.SelectedIndexChanged += new EventHandler(this.ac_listBoxTimeInChangeCategories2_SelectedIndexChanged);
            // 
            // ac_listBoxTimeInChange2
            // 
            this.ac_listBoxTimeInChange2.Dock = DockStyle.Fill;
            this.ac_listBoxTimeInChange2.FormattingEnabled = true;
            this.ac_listBoxTimeInChange2.ItemHeight = 16;
            this.ac_listBoxTimeInChange2.Location = new Point(110, 0);
            this.ac_listBoxTimeInChange2.Margin = new Padding(0);
            this.ac_listBoxTimeInChange2.Name = "ac_listBoxTimeInChange2";
            this.ac_listBoxTimeInChange2.Size = new Size(110, 132);
            this.ac_listBoxTimeInChange2.TabIndex = 1;
            this.ac_listBoxTimeInChange2.SelectedIndexChanged += new EventHandler(this.ac_listBoxTimeInChange2_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ac_buttonRelayToggleScreenSize);
            this.panel1.Controls.Add(this.ac_textBoxTimeInChange2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(220, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(462, 132);
            this.panel1.TabIndex = 2;
            // 
            // ac_buttonRelayToggleScreenSize
            // 
            this.ac_buttonRelayToggleScreenSize.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ac_buttonRelayToggleScreenSize.Image = ((Image)(resources.GetObject("ac_buttonRelayToggleScreenSize.Image")));
            this.ac_buttonRelayToggleScreenSize.Location = new Point(439, 108);
            this.ac_buttonRelayToggleScreenSize.Margin = new Padding(0);
            this.ac_buttonRelayToggleScreenSize.Name = "ac_buttonRelayToggleScreenSize";
            this.ac_buttonRelayToggleScreenSize.Size = new Size(24, 24);
            this.ac_buttonRelayToggleScreenSize.TabIndex = 1;
            this.ac_buttonRelayToggleScreenSize.UseVisualStyleBackColor = true;
            this.ac_buttonRelayToggleScreenSize.Click += new EventHandler(this.ac_buttonRelayToggleScreenSize_Click);
            // 
            // ac_textBoxTimeInChange2
            // 
            this.ac_textBoxTimeInChange2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxTimeInChange2.BackColor = Color.White;
            this.ac_textBoxTimeInChange2.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxTimeInChange2.Location = new Point(0, 1);
            this.ac_textBoxTimeInChange2.Margin = new Padding(0);
            this.ac_textBoxTimeInChange2.Multiline = true;
            this.ac_textBoxTimeInChange2.Name = "ac_textBoxTimeInChange2";
            this.ac_textBoxTimeInChange2.ReadOnly = true;
            this.ac_textBoxTimeInChange2.ScrollBars = ScrollBars.Both;
            this.ac_textBoxTimeInChange2.Size = new Size(461, 130);
            this.ac_textBoxTimeInChange2.TabIndex = 0;
            this.ac_textBoxTimeInChange2.WordWrap = false;
            // 
            // ac_tabPageLegResults
            // 
            this.ac_tabPageLegResults.BackColor = SystemColors.Control;
            this.ac_tabPageLegResults.Controls.Add(this.ac_splitContainerLegResults);
            this.ac_tabPageLegResults.Location = new Point(4, 25);
            this.ac_tabPageLegResults.Margin = new Padding(0);
            this.ac_tabPageLegResults.Name = "ac_tabPageLegResults";
            this.ac_tabPageLegResults.Padding = new Padding(3);
            this.ac_tabPageLegResults.Size = new Size(692, 278);
            this.ac_tabPageLegResults.TabIndex = 1;
            this.ac_tabPageLegResults.Text = "Osuustulokset";
            // 
            // ac_splitContainerLegResults
            // 
            this.ac_splitContainerLegResults.BorderStyle = BorderStyle.Fixed3D;
            this.ac_splitContainerLegResults.Dock = DockStyle.Fill;
            this.ac_splitContainerLegResults.Location = new Point(3, 3);
            this.ac_splitContainerLegResults.Margin = new Padding(0);
            this.ac_splitContainerLegResults.Name = "ac_splitContainerLegResults";
            this.ac_splitContainerLegResults.Orientation = Orientation.Horizontal;
            this.ac_splitContainerLegResults.Panel1.Controls.Add(this.ac_tableLayoutPanelLegResultsMain1);
            this.ac_splitContainerLegResults.Panel2.Controls.Add(this.ac_tableLayoutPanelLegResultsMain2);
            this.ac_splitContainerLegResults.Size = new Size(686, 272);
            this.ac_splitContainerLegResults.SplitterDistance = 132;
            this.ac_splitContainerLegResults.TabIndex = 0;
            // 
            // ac_tableLayoutPanelLegResultsMain1
            // 
            this.ac_tableLayoutPanelLegResultsMain1.ColumnCount = 3;
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_listBoxLegResultsCategories1, 0, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_listBoxLegResults1, 1, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Controls.Add(this.ac_textBoxLegResults1, 2, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelLegResultsMain1.Location = new Point(0, 0);
            this.ac_tableLayoutPanelLegResultsMain1.Margin = new Padding(0);
            this.ac_tableLayoutPanelLegResultsMain1.Name = "ac_tableLayoutPanelLegResultsMain1";
            this.ac_tableLayoutPanelLegResultsMain1.RowCount = 1;
            this.ac_tableLayoutPanelLegResultsMain1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain1.RowStyles.Add(new RowStyle(SizeType.Absolute, 128F));
            this.ac_tableLayoutPanelLegResultsMain1.Size = new Size(682, 128);
            this.ac_tableLayoutPanelLegResultsMain1.TabIndex = 0;
            // 
            // ac_listBoxLegResultsCategories1
            // 
            this.ac_listBoxLegResultsCategories1.Dock = DockStyle.Fill;
            this.ac_listBoxLegResultsCategories1.FormattingEnabled = true;
            this.ac_listBoxLegResultsCategories1.ItemHeight = 16;
            this.ac_listBoxLegResultsCategories1.Location = new Point(0, 0);
            this.ac_listBoxLegResultsCategories1.Margin = new Padding(0);
            this.ac_listBoxLegResultsCategories1.Name = "ac_listBoxLegResultsCategories1";
            this.ac_listBoxLegResultsCategories1.Size = new Size(110, 128);
            this.ac_listBoxLegResultsCategories1.TabIndex = 0;
            this.ac_listBoxLegResultsCategories1.SelectedIndexChanged += new EventHandler(this.ac_listBoxLegResultsCategories1_SelectedIndexChanged);
            // 
            // ac_listBoxLegResults1
            // 
            this.ac_listBoxLegResults1.Dock = DockStyle.Fill;
            this.ac_listBoxLegResults1.FormattingEnabled = true;
            this.ac_listBoxLegResults1.ItemHeight = 16;
            this.ac_listBoxLegResults1.Location = new Point(110, 0);
            this.ac_listBoxLegResults1.Margin = new Padding(0);
            this.ac_listBoxLegResults1.Name = "ac_listBoxLegResults1";
            this.ac_listBoxLegResults1.Size = new Size(110, 128);
            this.ac_listBoxLegResults1.TabIndex = 1;
            this.ac_listBoxLegResults1.SelectedIndexChanged += new EventHandler(this.ac_listBoxLegResults1_SelectedIndexChanged);
            // 
            // ac_textBoxLegResults1
            // 
            this.ac_textBoxLegResults1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxLegResults1.BackColor = Color.White;
            this.ac_textBoxLegResults1.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxLegResults1.Location = new Point(220, 0);
            this.ac_textBoxLegResults1.Margin = new Padding(0);
            this.ac_textBoxLegResults1.Multiline = true;
            this.ac_textBoxLegResults1.Name = "ac_textBoxLegResults1";
            this.ac_textBoxLegResults1.ReadOnly = true;
            this.ac_textBoxLegResults1.ScrollBars = ScrollBars.Both;
            this.ac_textBoxLegResults1.Size = new Size(462, 128);
            this.ac_textBoxLegResults1.TabIndex = 2;
            this.ac_textBoxLegResults1.WordWrap = false;
            // 
            // ac_tableLayoutPanelLegResultsMain2
            // 
            this.ac_tableLayoutPanelLegResultsMain2.ColumnCount = 3;
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelLegResultsMain2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_listBoxLegResultsCategories2, 0, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_listBoxLegResults2, 1, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Controls.Add(this.ac_textBoxLegResults2, 2, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelLegResultsMain2.Location = new Point(0, 0);
            this.ac_tableLayoutPanelLegResultsMain2.Margin = new Padding(0);
            this.ac_tableLayoutPanelLegResultsMain2.Name = "ac_tableLayoutPanelLegResultsMain2";
            this.ac_tableLayoutPanelLegResultsMain2.RowCount = 1;
            this.ac_tableLayoutPanelLegResultsMain2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelLegResultsMain2.RowStyles.Add(new RowStyle(SizeType.Absolute, 132F));
            this.ac_tableLayoutPanelLegResultsMain2.Size = new Size(682, 132);
            this.ac_tableLayoutPanelLegResultsMain2.TabIndex = 0;
            // 
            // ac_listBoxLegResultsCategories2
            // 
            this.ac_listBoxLegResultsCategories2.Dock = DockStyle.Fill;
            this.ac_listBoxLegResultsCategories2.FormattingEnabled = true;
            this.ac_listBoxLegResultsCategories2.ItemHeight = 16;
            this.ac_listBoxLegResultsCategories2.Location = new Point(0, 0);
            this.ac_listBoxLegResultsCategories2.Margin = new Padding(0);
            this.ac_listBoxLegResultsCategories2.Name = "ac_listBoxLegResultsCategories2";
            this.ac_listBoxLegResultsCategories2.Size = new Size(110, 132);
            this.ac_listBoxLegResultsCategories2.TabIndex = 0;
            this.ac_listBoxLegResultsCategories2.SelectedIndexChanged += new EventHandler(this.ac_listBoxLegResultsCategories2_SelectedIndexChanged);
            // 
            // ac_listBoxLegResults2
            // 
            this.ac_listBoxLegResults2.Dock = DockStyle.Fill;
            this.ac_listBoxLegResults2.FormattingEnabled = true;
            this.ac_listBoxLegResults2.ItemHeight = 16;
            this.ac_listBoxLegResults2.Location = new Point(110, 0);
            this.ac_listBoxLegResults2.Margin = new Padding(0);
            this.ac_listBoxLegResults2.Name = "ac_listBoxLegResults2";
            this.ac_listBoxLegResults2.Size = new Size(110, 132);
            this.ac_listBoxLegResults2.TabIndex = 1;
            this.ac_listBoxLegResults2.SelectedIndexChanged += new EventHandler(this.ac_listBoxLegResults2_SelectedIndexChanged);
            // 
            // ac_textBoxLegResults2
            // 
            this.ac_textBoxLegResults2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxLegResults2.BackColor = Color.White;
            this.ac_textBoxLegResults2.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxLegResults2.Location = new Point(220, 0);
            this.ac_textBoxLegResults2.Margin = new Padding(0);
            this.ac_textBoxLegResults2.Multiline = true;
            this.ac_textBoxLegResults2.Name = "ac_textBoxLegResults2";
            this.ac_textBoxLegResults2.ReadOnly = true;
            this.ac_textBoxLegResults2.ScrollBars = ScrollBars.Both;
            this.ac_textBoxLegResults2.Size = new Size(462, 132);
            this.ac_textBoxLegResults2.TabIndex = 2;
            this.ac_textBoxLegResults2.WordWrap = false;
            // 
            // ac_tabPageFinalResults
            // 
            this.ac_tabPageFinalResults.BackColor = SystemColors.Control;
            this.ac_tabPageFinalResults.Controls.Add(this.ac_tableLayoutPanelRelayFinalResultsMain);
            this.ac_tabPageFinalResults.Location = new Point(4, 25);
            this.ac_tabPageFinalResults.Margin = new Padding(0);
            this.ac_tabPageFinalResults.Name = "ac_tabPageFinalResults";
            this.ac_tabPageFinalResults.Padding = new Padding(3);
            this.ac_tabPageFinalResults.Size = new Size(692, 278);
            this.ac_tabPageFinalResults.TabIndex = 2;
            this.ac_tabPageFinalResults.Text = "Lopputulokset";
            // 
            // ac_tableLayoutPanelRelayFinalResultsMain
            // 
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnCount = 2;
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.Controls.Add(this.ac_listBoxRelayFinalResultsCategories, 0, 0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Controls.Add(this.ac_textBoxRelayFinalResults, 1, 0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelRelayFinalResultsMain.Location = new Point(3, 3);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Margin = new Padding(0);
            this.ac_tableLayoutPanelRelayFinalResultsMain.Name = "ac_tableLayoutPanelRelayFinalResultsMain";
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowCount = 1;
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 272F));
            this.ac_tableLayoutPanelRelayFinalResultsMain.Size = new Size(686, 272);
            this.ac_tableLayoutPanelRelayFinalResultsMain.TabIndex = 0;
            // 
            // ac_listBoxRelayFinalResultsCategories
            // 
            this.ac_listBoxRelayFinalResultsCategories.Dock = DockStyle.Fill;
            this.ac_listBoxRelayFinalResultsCategories.FormattingEnabled = true;
            this.ac_listBoxRelayFinalResultsCategories.ItemHeight = 16;
            this.ac_listBoxRelayFinalResultsCategories.Location = new Point(0, 0);
            this.ac_listBoxRelayFinalResultsCategories.Margin = new Padding(0);
            this.ac_listBoxRelayFinalResultsCategories.Name = "ac_listBoxRelayFinalResultsCategories";
            this.ac_listBoxRelayFinalResultsCategories.Size = new Size(130, 272);
            this.ac_listBoxRelayFinalResultsCategories.TabIndex = 0;
            this.ac_listBoxRelayFinalResultsCategories.SelectedIndexChanged += new EventHandler(this.ac_listBoxRelayFinalResultsCategories_SelectedIndexChanged);
            // 
            // ac_textBoxRelayFinalResults
            // 
            this.ac_textBoxRelayFinalResults.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxRelayFinalResults.BackColor = Color.White;
            this.ac_textBoxRelayFinalResults.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxRelayFinalResults.Location = new Point(130, 0);
            this.ac_textBoxRelayFinalResults.Margin = new Padding(0);
            this.ac_textBoxRelayFinalResults.Multiline = true;
            this.ac_textBoxRelayFinalResults.Name = "ac_textBoxRelayFinalResults";
            this.ac_textBoxRelayFinalResults.ReadOnly = true;
            this.ac_textBoxRelayFinalResults.ScrollBars = ScrollBars.Both;
            this.ac_textBoxRelayFinalResults.Size = new Size(556, 272);
            this.ac_textBoxRelayFinalResults.TabIndex = 1;
            this.ac_textBoxRelayFinalResults.WordWrap = false;
            // 
            // ac_tabPageFollowUpRelay
            // 
            this.ac_tabPageFollowUpRelay.BackColor = SystemColors.Control;
            this.ac_tabPageFollowUpRelay.Controls.Add(this.ac_tableLayoutPanelRelayFollowUpMain);
            this.ac_tabPageFollowUpRelay.Location = new Point(4, 25);
            this.ac_tabPageFollowUpRelay.Margin = new Padding(0);
            this.ac_tabPageFollowUpRelay.Name = "ac_tabPageFollowUpRelay";
            this.ac_tabPageFollowUpRelay.Padding = new Padding(3);
            this.ac_tabPageFollowUpRelay.Size = new Size(692, 278);
            this.ac_tabPageFollowUpRelay.TabIndex = 3;
            this.ac_tabPageFollowUpRelay.Text = "Seuranta";
            // 
            // ac_tableLayoutPanelRelayFollowUpMain
            // 
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnCount = 4;
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.ac_tableLayoutPanelRelayFollowUpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpCategories, 0, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpLeg, 1, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_listBoxFollowUpClub, 2, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Controls.Add(this.ac_textBoxFollowUpResults, 3, 0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Dock = DockStyle.Fill;
            this.ac_tableLayoutPanelRelayFollowUpMain.Location = new Point(3, 3);
            this.ac_tableLayoutPanelRelayFollowUpMain.Margin = new Padding(0);
            this.ac_tableLayoutPanelRelayFollowUpMain.Name = "ac_tableLayoutPanelRelayFollowUpMain";
            this.ac_tableLayoutPanelRelayFollowUpMain.RowCount = 1;
            this.ac_tableLayoutPanelRelayFollowUpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ac_tableLayoutPanelRelayFollowUpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.ac_tableLayoutPanelRelayFollowUpMain.Size = new Size(686, 272);
            this.ac_tableLayoutPanelRelayFollowUpMain.TabIndex = 0;
            // 
            // ac_listBoxFollowUpCategories
            // 
            this.ac_listBoxFollowUpCategories.Dock = DockStyle.Fill;
            this.ac_listBoxFollowUpCategories.FormattingEnabled = true;
            this.ac_listBoxFollowUpCategories.ItemHeight = 16;
            this.ac_listBoxFollowUpCategories.Location = new Point(0, 0);
            this.ac_listBoxFollowUpCategories.Margin = new Padding(0);
            this.ac_listBoxFollowUpCategories.Name = "ac_listBoxFollowUpCategories";
            this.ac_listBoxFollowUpCategories.Size = new Size(110, 272);
            this.ac_listBoxFollowUpCategories.TabIndex = 0;
            this.ac_listBoxFollowUpCategories.SelectedIndexChanged += new EventHandler(this.ac_listBoxFollowUpCategories_SelectedIndexChanged);
            // 
            // ac_listBoxFollowUpLeg
            // 
            this.ac_listBoxFollowUpLeg.Dock = DockStyle.Fill;
            this.ac_listBoxFollowUpLeg.FormattingEnabled = true;
            this.ac_listBoxFollowUpLeg.ItemHeight = 16;
            this.ac_listBoxFollowUpLeg.Location = new Point(110, 0);
            this.ac_listBoxFollowUpLeg.Margin = new Padding(0);
            this.ac_listBoxFollowUpLeg.Name = "ac_listBoxFollowUpLeg";
            this.ac_listBoxFollowUpLeg.Size = new Size(110, 272);
            this.ac_listBoxFollowUpLeg.TabIndex = 1;
            this.ac_listBoxFollowUpLeg.SelectedIndexChanged += new EventHandler(this.ac_listBoxFollowUpLeg_SelectedIndexChanged);
            // 
            // ac_listBoxFollowUpClub
            // 
            this.ac_listBoxFollowUpClub.Dock = DockStyle.Fill;
            this.ac_listBoxFollowUpClub.FormattingEnabled = true;
            this.ac_listBoxFollowUpClub.HorizontalScrollbar = true;
            this.ac_listBoxFollowUpClub.ItemHeight = 16;
            this.ac_listBoxFollowUpClub.Location = new Point(220, 0);
            this.ac_listBoxFollowUpClub.Margin = new Padding(0);
            this.ac_listBoxFollowUpClub.Name = "ac_listBoxFollowUpClub";
            this.ac_listBoxFollowUpClub.Size = new Size(150, 272);
            this.ac_listBoxFollowUpClub.TabIndex = 2;
            this.ac_listBoxFollowUpClub.SelectedIndexChanged += new EventHandler(this.ac_listBoxFollowUpClub_SelectedIndexChanged);
            // 
            // ac_textBoxFollowUpResults
            // 
            this.ac_textBoxFollowUpResults.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ac_textBoxFollowUpResults.BackColor = Color.White;
            this.ac_textBoxFollowUpResults.Font = new Font("DejaVu LGC Sans Mono", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxFollowUpResults.Location = new Point(370, 0);
            this.ac_textBoxFollowUpResults.Margin = new Padding(0);
            this.ac_textBoxFollowUpResults.Multiline = true;
            this.ac_textBoxFollowUpResults.Name = "ac_textBoxFollowUpResults";
            this.ac_textBoxFollowUpResults.ReadOnly = true;
            this.ac_textBoxFollowUpResults.ScrollBars = ScrollBars.Both;
            this.ac_textBoxFollowUpResults.Size = new Size(316, 272);
            this.ac_textBoxFollowUpResults.TabIndex = 3;
            this.ac_textBoxFollowUpResults.WordWrap = false;
            // 
            // RelayAnnouncerControl
            // 
            this.AutoScaleDimensions = new SizeF(9F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ac_tabControlMainRelay);
            this.DoubleBuffered = true;
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(1);
            this.MinimumSize = new Size(700, 307);
            this.Name = "RelayAnnouncerControl";
            this.Size = new Size(700, 307);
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
            this.ResumeLayout(false);
        }

        #endregion
    }
}
