using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Database;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.Views;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient
{

    public partial class AnnouncerControl : UserControl, IDataObserver, ILogProvider, IFollowUpResultsService, ILanguageProvider, ILocalizationProvider
    {
        /// <summary>
        /// Raised through FireLog for every log message and every exception the control catches, so
        /// the host can collect them in one place.
        /// </summary>
        public event AnnouncerEventHandler LogEvent;       
        /// <summary>
        /// Raised by FireFullScreenEvent with the full-screen checkbox state; the control itself
        /// changes nothing about its window.
        /// </summary>
        public event AnnouncerEventHandler RequestForFullScreen;

        /// <summary>
        /// These locks are static, so every AnnouncerControl in the process shares them;
        /// shutdownLock serializes access to localDb, results and the worker references between UI
        /// handlers, incoming data and stop or restart.
        /// </summary>
        private static object logLockObject = new object();
        private static object fullScreenLockObject = new object();
        private static object shutdownLock = new object();

        /// <summary>
        /// SystemColors.Control is the default and UpdateBackColor treats it as a special case:
        /// only with this value do the text and list areas get a white background instead of the
        /// chosen color.
        /// </summary>
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;
        /// <summary>
        /// Multi-competitor follower built on the WPF control hosted in the multi-follow tab; it
        /// receives every CategoryPrints from NewResults and all follow and stop requests made
        /// through the public methods.
        /// </summary>
        private ICompetitorFollower _competitorFollower;

        private string currentServerIp = "";
        /// <summary>
        /// One-shot hint set by a split-time double-click so that the category-1 handler selects
        /// that time point instead of the finish; the handler clears it again after each selection.
        /// </summary>
        private String showThisTimePoint = "";
        private string applicationStartupPath = "";
        /// <summary>
        /// SetLanguage returns early when given this same code, so a first call with it stores the
        /// language handler but leaves the designer texts and the split-filter label as they are.
        /// </summary>
        private string languageCode = "fi";
        /// <summary>
        /// Set by SetupResultsFolder; the saved event files and the split-filter file are read from
        /// and written to paths built from it, and it is emptied when a start fails.
        /// </summary>
        private string resultsFolder = "";
        private string outsidersText = "";

        private StartListUpdater startListUpdater;
        private Thread startListUpdaterThread;

        /// <summary>
        /// Worker 1 feeds the top results pane through ShowTopResults and worker 2 the bottom pane
        /// through ShowBottomResults; each is driven by its own category, time point and course
        /// combos.
        /// </summary>
        private ResultUpdater resultUpdater1, resultUpdater2;
        private Thread resultUpdater1Thread, resultUpdater2Thread;
        private FinishUpdater finishUpdater;
        private Thread finishUpdaterThread;

        private FollowUpThread followUpWorker;
        private Thread followUpThread;

        /// <summary>
        /// Cast to int and passed to Utilities.GetTime for every time and difference string the
        /// control formats.
        /// </summary>
        private Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.Second;

        private LocalCompetitionData localDb;
        private bool running;
        private LanguageHandler langHandler;
        /// <summary>
        /// Passed unchanged to the result updaters, the follow-up worker and the start-list
        /// PrintHandler.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;
        /// <summary>
        /// Cache of the latest CategoryPrints per category, created on the first NewResults call
        /// and set to null by DoStop; entries are matched with Contains and IndexOf, so by
        /// CategoryPrints equality, and the combos and follow requests are resolved against it.
        /// </summary>
        private List<CategoryPrints> results;
        /// <summary>
        /// Both flags come from the same TurnClientOn argument: this one decides award readiness in
        /// the summary, the one below goes to the workers and the finish updater.
        /// </summary>
        private bool includeOutsidersInResults = false;
        private bool includeOutsiders = false;
        
        private const string FILTERED_SPLIT_TIMES_FILE_NAME = "FilteredSplitTimes.txt";
        /// <summary>
        /// Upper bound on rows in the finish and split event lists; live events go in at the top
        /// and the bottom row is removed once the count passes this number.
        /// </summary>
        private const int MAX_TABLE_ROWS = 100;

        /// <summary>
        /// Category names whose split events are shown; an empty stack means no filter. It is
        /// loaded from and saved to a per-day file and used only as a set, so the stack order plays
        /// no part.
        /// </summary>
        private ConcurrentStack<string> _filteredSplitPointCategories;

        /// <summary>
        /// InitializeComponent has to run first, because it creates personsFollowerControl, from
        /// which the multi-competitor follower is built.
        /// </summary>
        public AnnouncerControl()
        {
            InitializeComponent();
            _competitorFollower = CompetitorFollower.Create(personsFollowerControl.Create(this), this);
            _filteredSplitPointCategories = new ConcurrentStack<string>();
        }

        public bool IsRunning
        {
            get
            {
                return running;
            }
        }

        /// <summary>
        /// Setting the color repaints the containers and lists at once; event and summary rows are
        /// built with the colors current at the moment they are created.
        /// </summary>
        public Color BackGroundColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
                UpdateBackColor();
            }
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                UpdateTextColor();
            }
        }

        /// <summary>
        /// The panels and tab pages always take backColor, while the editable text and list areas
        /// take white for the default control color and the chosen color otherwise.
        /// </summary>
        private void UpdateBackColor()
        {
            BackColor = backColor;
            ac_splitContainerResults.BackColor = backColor;
            ac_splitContainerStatusMain.BackColor = backColor;
            ac_splitContainerStatusResults.BackColor = backColor;
            ac_tabPageFollowUp.BackColor = backColor;
            ac_tabPagobriRio.BackColor = backColor;
            ac_tabPageStartList.BackColor = backColor;
            ac_tabPageStatus.BackColor = backColor;
            ac_tabPageSummary.BackColor = backColor;
            if (backColor == SystemColors.Control)
            {
                ac_textBoxResults1.BackColor = Color.White;
                ac_textBoxResults2.BackColor = Color.White;
                ac_textBoxStartingCompetitors.BackColor = Color.White;
                ac_textBoxStartlist.BackColor = Color.White;

                ac_listViewStatusFinishLine.BackColor = Color.White;
                ac_listViewStatusSplitTimes.BackColor = Color.White;
                ac_listViewSummary.BackColor = Color.White;
                ac_listBoxCompetitors.BackColor = Color.White;
                ac_textBoxCompNo.BackColor = Color.White;
                ac_textBoxCompetitorName.BackColor = Color.White;
                ac_richTextBoxFollow.BackColor = Color.White;
            }
            else
            {
                ac_textBoxResults1.BackColor = backColor;
                ac_textBoxResults2.BackColor = backColor;
                ac_textBoxStartingCompetitors.BackColor = backColor;
                ac_textBoxStartlist.BackColor = backColor;

                ac_listViewStatusFinishLine.BackColor = backColor;
                ac_listViewStatusSplitTimes.BackColor = backColor;
                ac_listViewSummary.BackColor = backColor;
                ac_listBoxCompetitors.BackColor = backColor;
                ac_textBoxCompNo.BackColor = backColor;
                ac_textBoxCompetitorName.BackColor = backColor;
                ac_richTextBoxFollow.BackColor = backColor;
            }
        }

        /// <summary>
        /// Both command buttons are forced to the control background with black text, so they stay
        /// readable whatever text color the host picks.
        /// </summary>
        private void UpdateTextColor()
        {
            ForeColor = textColor;
            ac_textBoxResults1.ForeColor = textColor;
            ac_textBoxResults2.ForeColor = textColor;
            ac_textBoxStartingCompetitors.ForeColor = textColor;
            ac_textBoxStartlist.ForeColor = textColor;

            ac_listViewStatusFinishLine.ForeColor = textColor;
            ac_listViewStatusSplitTimes.ForeColor = textColor;
            ac_listViewSummary.ForeColor = textColor;

            if (ac_buttonSearch.BackColor != SystemColors.Control)
            {
                ac_buttonSearch.BackColor = SystemColors.Control;
            }
            ac_buttonSearch.ForeColor = Color.Black;
            if (ac_buttonClearEvents.BackColor != SystemColors.Control)
            {
                ac_buttonClearEvents.BackColor = SystemColors.Control;
            }
            ac_buttonClearEvents.ForeColor = Color.Black;

            ac_richTextBoxFollow.ForeColor = textColor;
            ac_listBoxCompetitors.ForeColor = textColor;
            ac_textBoxCompNo.ForeColor = textColor;
            ac_textBoxCompetitorName.ForeColor = textColor;
        }

        /// <summary>
        /// Ignored while stopped. If a database is already held and the new one is a different
        /// competition, the whole client is restarted on it: stop, swap the data, create the new
        /// results folder, start again. Otherwise only the start-list worker and the cached
        /// reference are updated, with nothing restarted.
        /// </summary>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (!running)
            {
                return;
            }
            if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb))
            {
                try
                {
                    // DoStop also clears the UI, the results cache and localDb, so the combos,
                    // lists and summary are built again from the events and NewResults calls that
                    // follow the restart.
                    DoStop();
                    Monitor.Enter(shutdownLock);
                    try
                    {
                        this.localDb = localDb;
                        // The accuracy is taken from the new competition before DoStart, so every
                        // time formatted after the restart uses the new setting.
                        timingAccuracy = localDb.timingAccuracy;
                    }
                    catch
                    {
                    }
                    finally { Monitor.Exit(shutdownLock); }

                    try
                    {
                        // The folder comes from the new competition's date, name, start time and
                        // id, so DoStart reloads only that competition's saved events.
                        SetupResultsFolder();
                    }
                    catch (Exception e)
                    {
                        FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase3() " + e.Message));
                    }
                    try
                    {
                        DoStart();
                    }
                    catch (Exception e)
                    {
                        // Aborts and clears whatever worker threads DoStart had already created
                        // before it threw.
                        DoStartCleanup();
                        FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase2() " + e.Message));
                    }
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase() " + e.Message));
                }
            }
            else
            {
                // The start-list worker keeps running and only needs the fresh data for its list
                // of starting competitors.
                if (startListUpdater != null)
                {
                    startListUpdater.UpdateLocalDb(localDb);
                }
                Monitor.Enter(shutdownLock);
                try
                {
                    this.localDb = localDb;
                }
                catch
                {
                }
                finally { Monitor.Exit(shutdownLock); }
            }
        }

        /// <summary>
        /// For each incoming CategoryPrints: the follow-up worker gets it, a known category
        /// replaces its cached entry and goes to both result workers, and a new category is
        /// appended and listed in the start-list and result combos. Every category then updates its
        /// summary row and the multi-follower, and the finish updater gets the whole batch last.
        /// Example: with H21 cached, a batch of H21 and D21 replaces H21 in place and pushes it to
        /// both panes, appends D21 and adds it to the combos; a pane shows D21 only after it is
        /// selected, through ShowCategory.
        /// </summary>
        public void NewResults(List<CategoryPrints> results)
        {
            if (!running)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                // The cache is created on first use, because DoStop sets it to null and
                // TurnClientOn does not rebuild it.
                if (this.results == null)
                {
                    this.results = new List<CategoryPrints>();
                }
                foreach (CategoryPrints cp in results)
                {
                    if (followUpWorker != null)
                    {
                        followUpWorker.NewResults(cp);
                    }
                    // Contains and IndexOf rely on CategoryPrints equality, so a new object for an
                    // already listed category replaces the old one at the same index and no
                    // duplicate combo entry is added.
                    if (this.results.Contains(cp))
                    {
                        int index = this.results.IndexOf(cp);
                        this.results[index] = cp;
                        if (resultUpdater1 != null)
                        {
                            resultUpdater1.NewResults(cp);
                        }
                        if (resultUpdater2 != null)
                        {
                            resultUpdater2.NewResults(cp);
                        }
                    }
                    else
                    {
                        // The combo updates marshal to the UI thread with Invoke and wait there
                        // while this thread still holds shutdownLock.
                        this.results.Add(cp);
                        AddCategoryToStartCombo(cp);
                        AddCategoryToResultCombos(cp);
                    }
                    // Runs for both new and updated categories, so totals, finisher counts and
                    // award readiness follow every update.
                    AddOrUpdateSummary(cp);
                    _competitorFollower.NewResults(cp);
                }
                if (finishUpdater != null)
                {
                    finishUpdater.NewResults(results);
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::NewResults() " + e.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Returns an empty string on success or when already running, and a message for the user
        /// on failure. The order matters: settings are stored first, then the folder is created,
        /// the filter read from it and the workers started, and running is set last. NewResults and
        /// UpdateLocalDatabase ignore calls until then.
        /// </summary>
        public String TurnClientOn(LocalCompetitionData localDb, String currentServerIp, string applicationStartupPath, Dictionary<string, Dictionary<int, int[]>> printLayouts, bool includeOutsiders, string outsidersText)
        {
            if (running)
            {
                return "";
            }
            try
            {
                // Relay competitions are refused with a returned message, before any field is
                // changed.
                if (localDb.competitionType == Competition.COMPETITION_TYPE_RELAY)
                {
                    return "Kuulutus-välilehti ei valitettavasti tue vielä Viesti-kilpailuja.";
                }
                includeOutsidersInResults = includeOutsiders;
                this.localDb = localDb;
                this.currentServerIp = currentServerIp;
                this.applicationStartupPath = applicationStartupPath;
                this.printLayouts = printLayouts;
                timingAccuracy = localDb.timingAccuracy;

                // Clears whatever the multi-follower was following from an earlier session before
                // new data comes in.
                _competitorFollower.StopAll();

                try
                {
                    // A folder failure restores the stored fields to their empty state and returns
                    // without starting any thread.
                    SetupResultsFolder();
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::TurnClientOn() " + e.Message));
                    this.localDb = null;
                    this.applicationStartupPath = "";
                    resultsFolder = "";
                    this.currentServerIp = "";
                    return "Could not create folder for announcer client";
                }

                this.includeOutsiders = includeOutsiders;
                this.outsidersText = outsidersText;
                // Must come after SetupResultsFolder, because the filter file path starts with
                // resultsFolder.
                LoadSplitFilter();
                DoStart();
                running = true;
            }
            catch (Exception e)
            {
                running = false;
                this.localDb = null;
                this.applicationStartupPath = "";
                resultsFolder = "";
                this.currentServerIp = "";

                DoStartCleanup();

                FireLog(new AnnouncerEventArgs("AnnouncerControl::TurnClientOn() " + e.Message));
                return "Announcer client start failed: " + e.Message;
            }
            return "";
        }

        /// <summary>
        /// Builds the folder path from the announcer client name plus the competition's date, name,
        /// start time and id, and creates the folder.
        /// </summary>
        private void SetupResultsFolder()
        {
            resultsFolder = Utilities.ResolveAndCreateClientFolder(applicationStartupPath, "Announcer",
                localDb.competitionDate, localDb.competitionName, localDb.competitionStarttime, localDb.competitionId);
        }

        /// <summary>
        /// Each worker is aborted in its own try block, so a failure on one does not skip the
        /// others; the references are set to null, and the null checks in NewResults and the combo
        /// handlers then skip the missing workers.
        /// </summary>
        private void DoStartCleanup()
        {
            try
            {
                if (startListUpdaterThread != null)
                {
                    startListUpdaterThread.Abort();
                }
                startListUpdaterThread = null;
                startListUpdater = null;
            }
            catch
            {
            }


            try
            {
                if (resultUpdater1Thread != null)
                {
                    resultUpdater1Thread.Abort();
                }
                resultUpdater1Thread = null;
                resultUpdater1 = null;
            }
            catch
            {
            }
            try
            {
                if (resultUpdater2Thread != null)
                {
                    resultUpdater2Thread.Abort();
                }
                resultUpdater2Thread = null;
                resultUpdater2 = null;
            }
            catch
            {
            }


            try
            {
                if (finishUpdaterThread != null)
                {
                    finishUpdaterThread.Abort();
                }
                finishUpdaterThread = null;
                finishUpdater = null;
            }
            catch
            {
            }

            try
            {
                if (followUpThread != null)
                {
                    followUpThread.Abort();
                }
                followUpThread = null;
                followUpWorker = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// All workers and their threads are created first, the saved events and the search combo
        /// are loaded next, and the threads are started together at the end. If a constructor
        /// throws, no thread has started yet and TurnClientOn's cleanup aborts the ones already
        /// created. Every thread is a background thread and so does not keep the process alive.
        /// </summary>
        private void DoStart()
        {
            startListUpdater = new StartListUpdater(localDb, this);
            startListUpdaterThread = new Thread(new ThreadStart(startListUpdater.Start));
            startListUpdaterThread.IsBackground = true;

            // A single Competition object is shared by both result updaters and the follow-up
            // worker.
            Competition competition = Competition.GetCompetition(localDb);

            resultUpdater1 = new ResultUpdater(this, true, languageCode, applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, includeOutsiders, outsidersText, currentServerIp, ResultUpdater.ResultTypes.EPersonal);
            resultUpdater1Thread = new Thread(new ThreadStart(resultUpdater1.Start));
            resultUpdater1Thread.IsBackground = true;

            resultUpdater2 = new ResultUpdater(this, false, languageCode, applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, includeOutsiders, outsidersText, currentServerIp, ResultUpdater.ResultTypes.EPersonal);
            resultUpdater2Thread = new Thread(new ThreadStart(resultUpdater2.Start));
            resultUpdater2Thread.IsBackground = true;

            // GetString returns an empty string until SetLanguage has supplied a language handler,
            // so this text depends on SetLanguage having been called before start.
            followUpWorker = new FollowUpThread(this, localDb.categories, languageCode, applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, competition, includeOutsiders, outsidersText, GetString("CANNOT_FOLLOW_COMPETITOR.Text"), FollowUpThread.FollowUpTypes.EPersonal, this);
            followUpThread = new Thread(new ThreadStart(followUpWorker.Start));
            followUpThread.IsBackground = true;

            // Fills the event lists from the saved files and creates the finish updater and its
            // thread with the keys of those events; it has to run before finishUpdaterThread.Start
            // below, which would otherwise find no thread.
            LoadAndCreateFinishUpdater(includeOutsiders);
            LoadCategoriesToCombo();

            startListUpdaterThread.Start();
            resultUpdater1Thread.Start();
            resultUpdater2Thread.Start();
            finishUpdaterThread.Start();
            followUpThread.Start();
        }

        /// <summary>
        /// Uses the same per-worker abort sequence as DoStartCleanup, then stops the
        /// multi-follower, clears the UI and drops the results cache and the database, so a later
        /// start begins from nothing.
        /// </summary>
        private void DoStop()
        {
            try
            {
                if (startListUpdaterThread != null)
                {
                    startListUpdaterThread.Abort();
                }
                startListUpdaterThread = null;
                startListUpdater = null;
            }
            catch
            {
            }


            try
            {
                if (resultUpdater1Thread != null)
                {
                    resultUpdater1Thread.Abort();
                }
                resultUpdater1Thread = null;
                resultUpdater1 = null;
            }
            catch
            {
            }
            try
            {
                if (resultUpdater2Thread != null)
                {
                    resultUpdater2Thread.Abort();
                }
                resultUpdater2Thread = null;
                resultUpdater2 = null;
            }
            catch
            {
            }


            try
            {
                if (finishUpdaterThread != null)
                {
                    finishUpdaterThread.Abort();
                }
                finishUpdaterThread = null;
                finishUpdater = null;
            }
            catch
            {
            }

            try
            {
                if (followUpThread != null)
                {
                    followUpThread.Abort();
                }
                followUpThread = null;
                followUpWorker = null;
            }
            catch
            {
            }

            _competitorFollower.StopAll();

            // CleanUI calls itself through Invoke when needed, so a stop started from a worker
            // thread waits until the UI thread has cleared the controls.
            CleanUI();
            results = null;
            localDb = null;
        }

        /// <summary>
        /// Does nothing when already stopped; otherwise clears running inside shutdownLock before
        /// tearing down, so handlers that check running after the lock is released return early.
        /// </summary>
        public void TurnClientOff()
        {
            if (!running)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                running = false;
                DoStop();
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::TurnClientOff() " + e.Message));
            }
            finally { Monitor.Exit(shutdownLock); }

        }

        private delegate void DoCleanUI();
        /// <summary>
        /// Puts every view back to its empty state: texts and lists cleared, combos emptied, course
        /// pickers hidden, search inputs re-enabled and the follow checkbox cleared.
        /// </summary>
        private void CleanUI()
        {
            if (InvokeRequired)
            {
                Invoke(new DoCleanUI(CleanUI));
                return;
            }
            try
            {
                ac_textBoxStartingCompetitors.Text = "";
                ac_textBoxStartlist.Text = "";
                ac_textBoxResults1.Text = "";
                ac_textBoxResults2.Text = "";
                ac_listViewStatusSplitTimes.Items.Clear();
                ac_listViewStatusFinishLine.Items.Clear();
                ac_listViewSummary.Items.Clear();
                ac_comboBoxStartlist.Items.Clear();
                ac_comboBoxResultsTimepoint2.Items.Clear();
                ac_comboBoxResultsTimepoint1.Items.Clear();
                ac_comboBoxResultsCategory2.Items.Clear();
                ac_comboBoxResultsCategory1.Items.Clear();
                ac_comboBoxCourse1.Items.Clear();
                ac_comboBoxCourse1.Visible = false;
                ac_labelCourse1.Visible = false;
                ac_comboBoxCourse2.Items.Clear();
                ac_comboBoxCourse2.Visible = false;
                ac_labelCourse2.Visible = false;
                ac_textBoxCompNo.Text = "";
                ac_textBoxCompNo.Enabled = true;
                ac_textBoxCompetitorName.Text = "";
                ac_textBoxCompetitorName.Enabled = true;
                ac_listBoxCompetitors.Items.Clear();
                ac_listBoxCompetitors.Enabled = true;
                ac_buttonSearch.Enabled = true;
                // Unchecking raises ac_checkBoxFollow_CheckedChanged, which on this thread finds
                // running already false or the worker already null; any exception there is caught
                // and logged by that handler.
                ac_checkBoxFollow.Checked = false;
                ac_richTextBoxFollow.Text = "";
                ac_comboBoxCategories.Text = "";
                ac_comboBoxCategories.Items.Clear();
                ac_comboBoxCategories.Enabled = true;
                // Restores the unfiltered split-list label; the next start calls LoadSplitFilter,
                // which sets the label again from the saved filter file.
                ac_labelStatusSplitTimes.Text = GetFormString("MainForm", "ac_labelStatusSplitTimes.Text");
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::CleanUI() " + e.Message));
            }
        }

        private delegate void DoShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        /// <summary>
        /// Called from a result worker thread; Invoke blocks that thread until the UI thread has
        /// replaced the top pane text.
        /// </summary>
        public void ShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoShowTopResults(ShowTopResults), formattedResults, resultType);
                }
                else
                {
                    ac_textBoxResults1.Text = formattedResults;
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowTopResults() " + e.Message));
            }
        }

        private delegate void DoShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        public void ShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoShowBottomResults(ShowBottomResults), formattedResults, resultType);
                }
                else
                {
                    ac_textBoxResults2.Text = formattedResults;
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowBottomResults() " + e.Message));
            }
        }


        private delegate void DoStartingPersons(List<string> persons);
        /// <summary>
        /// Joins the entries with Utilities.NewLine after each one, so ["12 A", "13 B"] becomes two
        /// lines with a trailing newline; a null or empty list clears the box.
        /// </summary>
        public void StartingPersons(List<string> persons)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoStartingPersons(StartingPersons), persons);
                }
                else
                {
                    if (persons == null || persons.Count < 1)
                    {
                        ac_textBoxStartingCompetitors.Text = "";
                        return;
                    }
                    string text = "";
                    foreach (string person in persons)
                    {
                        text += person + Utilities.NewLine();
                    }
                    ac_textBoxStartingCompetitors.Text = text;
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::StartingPersons() " + e.Message));
            }
        }

        private delegate void DoShowSplitTime(Person p, int position, string category, int difference, String timePoint, int splitPointOrder, int cardNo, long eventTimeStamp);
        /// <summary>
        /// Adds one split event at the top of the split list. Position, leader difference and time
        /// come from the worker that calls it; a new top-three event removes the highlight from
        /// older top-three rows of the same category and time point whose position is equal or
        /// lower.
        /// </summary>
        public void ShowSplitTime(Person p, int position, string category, int difference, String timePoint, int splitPointOrder, int cardNo, long eventTimeStamp)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoShowSplitTime(ShowSplitTime), p, position, category, difference, timePoint, splitPointOrder, cardNo, eventTimeStamp);
                }
                else
                {
                    // An empty filter lets every category through; otherwise the category must
                    // equal one of the stored names exactly, including case, or the event is
                    // dropped before it reaches the list.
                    if (_filteredSplitPointCategories.Any() && !_filteredSplitPointCategories.Contains(category))
                    {
                        return;
                    }
                    // A positive difference gets "+" and a negative one "-" with its absolute
                    // value formatted; a difference of exactly zero leaves the column empty.
                    // Example: 45 gives "+" plus GetTime(45, accuracy), and -45 gives "-" plus the
                    // same formatted value.
                    String split = "";
                    if (difference > 0)
                    {
                        split = "+" + Utilities.GetTime(difference, (int)timingAccuracy, false);
                    }
                    else if (difference < 0)
                    {
                        split = "-" + Utilities.GetTime(-difference, (int)timingAccuracy, false);
                    }
                    // A competitor number above zero is put in front of the name, separated by a
                    // space.
                    string name = "";
                    if (p.CompNo > 0)
                    {
                        name = p.CompNo.ToString() + " ";
                    }
                    name += p.Name;
                    SplitResultWrapper splitResult = new SplitResultWrapper(position, category, name, p.Club, Utilities.GetTime(p.ResultTime, (int)timingAccuracy, false), split, timePoint, resultsFolder, p.Id, splitPointOrder, cardNo, eventTimeStamp, backColor, textColor);
                    // The newest event goes to index 0 and the list is trimmed from the bottom, so
                    // with 100 rows present the oldest row is dropped.
                    ac_listViewStatusSplitTimes.Items.Insert(0, splitResult);
                    if (ac_listViewStatusSplitTimes.Items.Count > MAX_TABLE_ROWS)
                    {
                        ac_listViewStatusSplitTimes.Items.RemoveAt(ac_listViewStatusSplitTimes.Items.Count - 1);
                    }
                    // Only positions 1 to 3 trigger the pass. It starts at index 1 to skip the row
                    // just inserted. Example: a new 2nd place for H21 at one time point
                    // unhighlights older H21 rows at that time point in 2nd or 3rd, while an older
                    // 1st keeps its highlight.
                    if (position > 0 && position < 4)
                    {
                        for (int i = 1; i < ac_listViewStatusSplitTimes.Items.Count; i++)
                        {
                            splitResult = (SplitResultWrapper)ac_listViewStatusSplitTimes.Items[i];
                            if (splitResult.Category == category && splitResult.PersonPosition > 0 && splitResult.PersonPosition < 4
                                &&  splitResult.PersonPosition >= position && splitResult.TimePoint == timePoint)
                            {
                                ((SplitResultWrapper)ac_listViewStatusSplitTimes.Items[i]).Unhighlight();
                            }
                        }
                        ac_listViewStatusSplitTimes.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowSplitTime() " + e.Message));
            }
        }

        private delegate void DoShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category, int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday);
        /// <summary>
        /// Adds one finish event at the top of the finish list. For a multi-day competition the
        /// total position, time and difference fill the main columns and the current day's values
        /// the secondary ones; for a single day the day values fill the main columns and the
        /// secondary position is 0.
        /// </summary>
        public void ShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category, int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoShowFinalResults(ShowFinalResults), p, currentDayPosition, totalPosition, category, currentDayDifference, totalDifference, currentDayTime, totalTime, eventTimeStamp, multiday);
                }
                else
                {
                    string currDayDifference = "";
                    string currTime = "";
                    string difference = "";
                    string time = "";
                    // int.MinValue marks a difference that is not available and leaves the column
                    // empty; zero counts as non-negative here and is shown with "+", unlike in
                    // ShowSplitTime.
                    if (multiday)
                    {
                        if (totalDifference != int.MinValue)
                        {
                            if (totalDifference >= 0)
                            {
                                difference = "+" + Utilities.GetTime(totalDifference, (int)timingAccuracy, false);
                            }
                            else if (totalDifference < 0)
                            {
                                difference = "-" + Utilities.GetTime(- (totalDifference), (int)timingAccuracy, false);
                            }
                        }
                        if (currentDayDifference != int.MinValue)
                        {
                            if (currentDayDifference >= 0)
                            {
                                currDayDifference = "+" + Utilities.GetTime(currentDayDifference, (int)timingAccuracy, false);
                            }
                            else if (currentDayDifference < 0)
                            {
                                currDayDifference = "-" + Utilities.GetTime(-(currentDayDifference), (int)timingAccuracy, false);
                            }
                        }
                        // On multi-day competitions a time of zero or less is left blank, whereas
                        // the single-day branch below formats its time in every case.
                        if (totalTime > 0)
                        {
                            time = Utilities.GetTime(totalTime, (int)timingAccuracy, false);
                        }
                        if (currentDayTime > 0)
                        {
                            currTime = Utilities.GetTime(currentDayTime, (int)timingAccuracy, false);
                        }
                    }
                    else // yhden päivän kilpailu
                    {
                        if (currentDayDifference != int.MinValue)
                        {
                            if (currentDayDifference >= 0)
                            {
                                difference = "+" + Utilities.GetTime(currentDayDifference, (int)timingAccuracy, false);
                            }
                            else if (currentDayDifference < 0 && currentDayDifference != int.MinValue)
                            {
                                difference = "-" + Utilities.GetTime(-currentDayDifference, (int)timingAccuracy, false);
                            }
                        }
                        time = Utilities.GetTime(currentDayTime, (int)timingAccuracy, false);
                    }
                    // Top-three highlighting and the stored row use this position, the total one
                    // when multi-day, so medal highlighting follows the overall standing.
                    int position = currentDayPosition;
                    int currPosition = 0;
                    if (multiday)
                    {
                        position = totalPosition;
                        currPosition = currentDayPosition;
                    }

                    string name = "";
                    if (p.CompNo > 0)
                    {
                        name = p.CompNo.ToString() + " ";
                    }
                    name += p.Name;
                    // GetExecutionText turns the checking status into its localized word, and the
                    // raw status is stored on the row as well.
                    FinalResultWrapper temp = new FinalResultWrapper(position, currPosition, category, name, p.Club, time, currTime, difference, currDayDifference, GetExecutionText(p.CheckingStatus), resultsFolder, p.Id, p.CheckingStatus, eventTimeStamp, backColor, textColor);
                    ac_listViewStatusFinishLine.Items.Insert(0, temp);
                    if (ac_listViewStatusFinishLine.Items.Count > MAX_TABLE_ROWS)
                    {
                        ac_listViewStatusFinishLine.Items.RemoveAt(ac_listViewStatusFinishLine.Items.Count - 1);
                    }
                    // Same highlight rule as for split times but without a time-point condition,
                    // since every finish row belongs to the finish.
                    if (position > 0 && position < 4)
                    {
                        for (int i = 1; i < ac_listViewStatusFinishLine.Items.Count; i++)
                        {
                            temp = (FinalResultWrapper)ac_listViewStatusFinishLine.Items[i];
                            if (temp.Category == category && temp.PersonPosition > 0 && temp.PersonPosition < 4
                                && temp.PersonPosition >= position)
                            {
                                ((FinalResultWrapper)ac_listViewStatusFinishLine.Items[i]).Unhighlight();
                            }
                        }
                        ac_listViewStatusFinishLine.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowFinalResults() " + e.Message));
            }
        }

        private delegate void DoShowFollowUpResults(string formattedResults, int highlighStart, int highlightLength, bool hasFinished);
        /// <summary>
        /// Replaces the follow-up text, then colors the given range red: bold italic while the
        /// competitor has not finished and bold once they have. The range must lie fully inside the
        /// text with a positive length; example: with 50 characters, start 10 and length 8
        /// highlights characters 10 to 17, while start 45 and length 8 is skipped.
        /// </summary>
        public void ShowFollowUpResults(string formattedResults, int highlightStart, int highlightLength, bool hasFinished)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoShowFollowUpResults(ShowFollowUpResults), formattedResults, highlightStart, highlightLength, hasFinished);
                }
                else
                {
                    ac_richTextBoxFollow.Text = formattedResults;
                    if (highlightStart >= 0 && highlightStart < formattedResults.Length && highlightStart + highlightLength <= formattedResults.Length && highlightLength > 0)
                    {
                        ac_richTextBoxFollow.SelectionStart = highlightStart;
                        ac_richTextBoxFollow.SelectionLength = highlightLength;
                        ac_richTextBoxFollow.SelectionColor = Color.Red;
                        if (!hasFinished)
                        {
                            ac_richTextBoxFollow.SelectionFont = new Font("DejaVu LGC Sans Mono", 10, FontStyle.Bold | FontStyle.Italic);
                        }
                        else
                        {
                            ac_richTextBoxFollow.SelectionFont = new Font("DejaVu LGC Sans Mono", 10, FontStyle.Bold);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowFollowUpResults() " + e.Message));
            }
        }

        private delegate void DoWriteException(string msg, Exception e);
        /// <summary>
        /// The message and the exception text are joined with no separator, so callers end msg with
        /// their own separator.
        /// </summary>
        public void WriteException(string msg, Exception e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoWriteException(WriteException), msg, e);
                }
                else
                {
                    FireLog(new AnnouncerEventArgs(msg + e.Message));
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::WriteException() " + ex.Message));
            }
        }

        /// <summary>
        /// Relay events come only from a relay FinishUpdater; this control refuses relay
        /// competitions, so there is nothing to show.
        /// </summary>
        public void ShowRelaySplitTime(string splitPointName, int splitPointOrder, string category, int leg, int teamPosition, string teamName, int resultTime, int difference, int personId, string personName, int personResult, int personPosition, int personDifference, long eventTimeStamp)
        {
        }

        public void ShowRelayResultEvent(string timePoint, string category, string team, string person, string legTime, string legDifference, string legPosition, string time, string difference, string position, Relay.RelayEventListViewItem.EventState state, int checkingStatus, int personId, long eventTimeStamp)
        {
        }

        /// <summary>
        /// Returns false only when no competitor has that number in the local data or the database
        /// lookup finds nothing. It returns true when stopped, on success and after a logged
        /// exception.
        /// </summary>
        public bool FollowPersonWithCompNo(int compNo)
        {
            if (!running)
            {
                return true;
            }
            try
            {
                lock (shutdownLock)
                {
                    Person p = localDb.GetAllPersons().FirstOrDefault(x => x.CompNo == compNo);
                    if (p == null)
                    {
                        return false;
                    }
                    // The competitor is read again by primary key from the database at
                    // currentServerIp, so the follower gets the current record and not the cached
                    // one.
                    CompetitionDatabase db = new CompetitionDatabase(currentServerIp);
                    p = db.GetPersonByPrimaryKey(p.Id);
                    if (p == null)
                    {
                        return false;
                    }
                    // The category results come from the cache and are null when no cached
                    // CategoryPrints contains this competitor.
                    _competitorFollower.Follow(new List<Person>() { p }, GetPersonsCategoryPrints(p));
                }
                return true;
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::FollowPersonWithCompNo() " + ex.Message));
            }
            return true;
        }

        /// <summary>
        /// Case-insensitive prefix match on the full name: "ko" matches any name that starts with
        /// "Ko" or "ko". A blank query or a stopped client gives an empty sequence.
        /// </summary>
        public IEnumerable<Person> GetPersonsWithName(String name)
        {
            if (!running || string.IsNullOrWhiteSpace(name))
            {
                return Enumerable.Empty<Person>();
            }
            try
            {
                lock (shutdownLock)
                {
                    return localDb.GetAllPersons().Where(p => p.Name.ToLower().StartsWith(name.ToLower()));
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::GetPersonsWithName() " + ex.Message));
            }
            return Enumerable.Empty<Person>();
        }

        /// <summary>
        /// Follows a person picked from the name search, again reading the record from the database
        /// by Id first; a null person, a stopped client or a failed lookup does nothing.
        /// </summary>
        public void FollowPerson(Person person)
        {
            if (!running || person == null)
            {
                return;
            }
            try
            {
                lock(shutdownLock)
                {
                    CompetitionDatabase db = new CompetitionDatabase(currentServerIp);
                    person = db.GetPersonByPrimaryKey(person.Id);
                    if (person == null)
                    {
                        return;
                    }
                    _competitorFollower.Follow(new List<Person>() { person }, GetPersonsCategoryPrints(person));
                }
            }
            catch(Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::FollowPerson() " + ex.Message));
            }
        }

        public void RemoveFollowUpPerson(int personId)
        {
            if (!running)
            {
                return;
            }
            try
            {
                lock (shutdownLock)
                {
                    _competitorFollower.StopFollowing(personId);
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::RemoveFollowUpPerson() " + ex.Message));
            }
        }

        /// <summary>
        /// The category is found in the results cache by trimmed, case-insensitive name, and every
        /// local competitor with that category id is followed. They are sorted by competitor number
        /// when at least one has a number and by name otherwise; an unknown category or one with no
        /// competitors changes nothing.
        /// </summary>
        public void FollowPersonsOfCategory(String category)
        {
            if (!running || string.IsNullOrWhiteSpace(category))
            {
                return;
            }
            try
            {
                lock (shutdownLock)
                {
                    var cp = results.FirstOrDefault(c => c.Name.Trim().ToLower() == category.Trim().ToLower());
                    if (cp == null)
                    {
                        return;
                    }
                    var persons = localDb.GetAllPersons().Where(p => p.CategoryId == cp.CategoryId).ToList();
                    if (persons.Any())
                    {
                        if (persons.Any(p => p.CompNo > 0))
                        {
                            persons.Sort(new PersonCompNoComparer(false));
                        }
                        else
                        {
                            persons.Sort(new PersonNameComparer());
                        }
                        _competitorFollower.Follow(persons, cp);
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::FollowPersonsOfCategory() " + ex.Message));
            }
        }

        public void RemoveAll()
        {
            if (!running)
            {
                return;
            }
            try
            {
                lock (shutdownLock)
                {
                    _competitorFollower.StopAll();
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::RemoveAll() " + ex.Message));
            }
        }

        /// <summary>
        /// Status 1 maps to the accepted text, 2 to disqualified, 3 to the did-not-finish text and
        /// 4 to the disqualification-proposal text; any other value gives an empty string.
        /// </summary>
        private String GetExecutionText(int checkingStatus)
        {
            switch (checkingStatus)
            {
                case 1: return GetString("STATUS_ACCEPTED.Text");
                case 4: return GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text");
                case 2: return GetString("STATUS_DISQUALIFIED.Text");
                case 3: return GetString("STATUS_DNF.Text");
            }
            return "";
        }

        /// <summary>
        /// Raising is serialized with logLockObject, and any exception, including the one thrown
        /// when nobody has subscribed, goes to ErrorHandler.Trace, so logging never throws into the
        /// caller.
        /// </summary>
        private void FireLog(AnnouncerEventArgs args)
        {
            Monitor.Enter(logLockObject);
            try
            {
                LogEvent(this, args);
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            finally
            {
                Monitor.Exit(logLockObject);
            }
        }

        public void FireLog(String message)
        {
            FireLog(new AnnouncerEventArgs(message));
        }

        /// <summary>
        /// Formats "Class::Method()", adding " : " and the message when an exception is given;
        /// example: method Load on class Reader with "boom" logs "Reader::Load() : boom".
        /// </summary>
        public void Log(System.Reflection.MethodBase method, Exception ex)
        {
            if (ex == null)
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            }
            else
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Raised under its own lock with the requested state; a handler exception is traced and
        /// not passed on.
        /// </summary>
        private void FireFullScreenEvent(bool fullScreen)
        {
            Monitor.Enter(fullScreenLockObject);
            try
            {
                RequestForFullScreen(this, new AnnouncerEventArgs(fullScreen));
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            finally
            {
                Monitor.Exit(fullScreenLockObject);
            }
        }

        /// <summary>
        /// Callers reach this only while the course combo is visible, which LoadCourses allows only
        /// with items in it, so index 0 exists. Setting index 0 selects the all-courses entry; when
        /// that changes the index it raises the course handler, which shows results only when the
        /// combo is enabled.
        /// </summary>
        private void EnableCourse(bool enable, ComboBox combo, Label label)
        {
            try
            {
                combo.Enabled = enable;
                label.Enabled = enable;
                combo.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::EnableCourse() " + e.Message));
            }
        }

        private void LoadAndCreateFinishUpdater(bool includeOutsidersInResults)
        {
            List<NewResultEventWrapper> competitorData = new List<NewResultEventWrapper>();
            // Directory.GetFiles throws when the folder is missing, so SetupResultsFolder must
            // have created it first.
            String[] files = Directory.GetFiles(resultsFolder, "*.fns");
            if (files.Length > 0)
            {
                // The files are read in NumericFileNameSorter order and appended in that order.
                Array.Sort(files, new NumericFileNameSorter());
                foreach (String file in files)
                {
                    FinalResultWrapper f = FinalResultWrapper.Load(file, backColor, textColor);
                    if (f != null)
                    {
                        // Only the first 100 loaded rows are shown, but every loaded event is
                        // still passed to the finish updater below.
                        if (ac_listViewStatusFinishLine.Items.Count < MAX_TABLE_ROWS)
                        {
                            ac_listViewStatusFinishLine.Items.Add(f);
                        }
                        // Finish events are keyed by event timestamp and person id, split events
                        // below by person id and split order with the timestamp added; files that
                        // fail to load are skipped.
                        competitorData.Add(new NewResultEventWrapper(f.EventTimeStamp, f.PersonId));
                    }
                }
            }
            List<SplitWrapper> splitData = new List<SplitWrapper>();
            files = Directory.GetFiles(resultsFolder, "*.spt");
            if (files.Length > 0)
            {
                Array.Sort(files, new NumericFileNameSorter());
                foreach (String file in files)
                {
                    SplitResultWrapper s = SplitResultWrapper.Load(file, backColor, textColor);
                    if (s != null)
                    {
                        if (ac_listViewStatusSplitTimes.Items.Count < MAX_TABLE_ROWS)
                        {
                            ac_listViewStatusSplitTimes.Items.Add(s);
                        }
                        SplitWrapper newSplit = new SplitWrapper(s.PersonId, s.SplitPointOrder);
                        newSplit.TimeStamp = s.EventTimeStamp;
                        splitData.Add(newSplit);
                    }
                }
            }
            finishUpdater = new FinishUpdater(competitorData, splitData, includeOutsidersInResults, this, localDb.runnerRegisterClubs, CurrentCompetitionDay.CompetitionDay, false, null);
            finishUpdaterThread = new Thread(new ThreadStart(finishUpdater.Start));
            finishUpdaterThread.IsBackground = true;
        }

        /// <summary>
        /// Refused while stopped. Unchecking runs this handler again with Checked false, which
        /// passes the guard and raises RequestForFullScreen(false), so listeners still receive the
        /// off state.
        /// </summary>
        private void ac_checkBoxFullScreen_CheckedChanged(object sender, EventArgs e)
        {
            if (!running && ac_checkBoxFullScreen.Checked)
            {
                ac_checkBoxFullScreen.Checked = false;
                return;
            }
            FireFullScreenEvent(ac_checkBoxFullScreen.Checked);
        }

        /// <summary>
        /// Follows the single selected split row. When the row has no card number the competitor is
        /// found by id among the local persons, otherwise by card, and becomes the only entry in
        /// the competitor list box. Then the follow-up tab is shown.
        /// </summary>
        private void ac_toolStripMenuItemFollow_Click(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (!running || ac_listViewStatusSplitTimes.SelectedItems == null || ac_listViewStatusSplitTimes.SelectedItems.Count < 1 || ac_listViewStatusSplitTimes.SelectedItems.Count > 1)
                {
                    return;
                }
                Person targetPersons = null;
                SplitResultWrapper lvi = (SplitResultWrapper)ac_listViewStatusSplitTimes.SelectedItems[0];
                if (lvi.CardNo < 1)
                {
                    foreach (Person p in localDb.PersonsById.Values)
                    {
                        if (p.Id == lvi.PersonId)
                        {
                            targetPersons = p;
                            break;
                        }
                    }
                }
                else
                {
                    targetPersons = localDb.GetPersonByCard(lvi.CardNo);
                }
                if (targetPersons == null)
                {
                    return;
                }
                ac_listBoxCompetitors.Items.Clear();
                ac_listBoxCompetitors.Items.Add(targetPersons);
                ac_listBoxCompetitors.SelectedIndex = 0;
                // When following is already on, the worker is switched directly; otherwise
                // checking the box runs ac_checkBoxFollow_CheckedChanged, which reads the person
                // just selected in the list box and starts following. Monitor is re-entrant, so
                // taking shutdownLock again on this thread does not block.
                if (ac_checkBoxFollow.Checked)
                {
                    followUpWorker.FollowPerson(targetPersons, GetPersonsCategoryPrints(targetPersons), false);
                }
                else
                {
                    ac_checkBoxFollow.Checked = true;
                }
                ac_tabControlMain.SelectedTab = ac_tabPageFollowUp;
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_toolStripMenuItemFollow_Click() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Asks for confirmation only when a list has rows, then deletes the saved finish and split
        /// files one by one. A file that cannot be deleted is skipped, and the lists are cleared
        /// either way, so such a file's event comes back on the next start.
        /// </summary>
        private void ac_buttonClearEvents_Click(object sender, EventArgs e)
        {
            if (!running)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_listViewStatusSplitTimes.Items.Count > 0 || ac_listViewStatusFinishLine.Items.Count > 0)
                {
                    if (Utilities.MessageBox(GetString("CLEAR_EVENTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }
                String[] files = Directory.GetFiles(resultsFolder, "*.fns");
                if (files != null && files.Length > 0)
                {
                    foreach (String file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }
                ac_listViewStatusFinishLine.Items.Clear();
                files = Directory.GetFiles(resultsFolder, "*.spt");
                if (files != null && files.Length > 0)
                {
                    foreach (String file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }
                ac_listViewStatusSplitTimes.Items.Clear();
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_buttonClearEvents_Click() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Opens the double-clicked finish row's category in the top pane at the finish time point
        /// and switches to the results tab.
        /// </summary>
        private void ac_listViewStatusFinishLine_DoubleClick(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_listViewStatusFinishLine.SelectedItems.Count < 1 || ac_listViewStatusFinishLine.SelectedItems.Count > 1)
                {
                    return;
                }
                FinalResultWrapper lvi = (FinalResultWrapper)ac_listViewStatusFinishLine.SelectedItems[0];
                if (ac_comboBoxResultsCategory1.Items.Count > 0)
                {
                    for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                    {
                        if (ac_comboBoxResultsCategory1.Items[i].ToString() == lvi.Category)
                        {
                            // With the category already selected, setting the time point to index
                            // 0 (finish) raises the time-point handler; otherwise selecting the
                            // category raises the category handler, which picks index 0 itself
                            // because no time-point hint is set.
                            if (ac_comboBoxResultsCategory1.SelectedIndex == i)
                            {
                                ac_comboBoxResultsTimepoint1.SelectedIndex = 0;
                            }
                            else
                            {
                                ac_comboBoxResultsCategory1.SelectedIndex = i;

                            }   
                            ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusFinishLine_DoubleClick() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Opens the double-clicked split row's category in the top pane at that row's time point
        /// and switches to the results tab.
        /// </summary>
        private void ac_listViewStatusSplitTimes_DoubleClick(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_listViewStatusSplitTimes.SelectedItems.Count < 1 || ac_listViewStatusSplitTimes.SelectedItems.Count > 1)
                {
                    return;
                }
                SplitResultWrapper lvi = (SplitResultWrapper)ac_listViewStatusSplitTimes.SelectedItems[0];
                if (ac_comboBoxResultsCategory1.Items.Count > 0)
                {
                    for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                    {
                        if (ac_comboBoxResultsCategory1.Items[i].ToString() == lvi.Category)
                        {
                            // Set before the category changes so that
                            // ac_comboBoxResultsCategory1_SelectedIndexChanged picks this time
                            // point once the points are loaded. When the category is already
                            // selected, the point is looked up here directly, and a name that is
                            // not in the list leaves the selection as it is.
                            showThisTimePoint = lvi.TimePoint;
                            if (ac_comboBoxResultsCategory1.SelectedIndex == i)
                            {
                                for (int j = 0; j < ac_comboBoxResultsTimepoint1.Items.Count; j++)
                                {
                                    if (ac_comboBoxResultsTimepoint1.Items[j].ToString() == lvi.TimePoint)
                                    {
                                        ac_comboBoxResultsTimepoint1.SelectedIndex = j;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                ac_comboBoxResultsCategory1.SelectedIndex = i;
                            }
                            ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusSplitTimes_DoubleClick() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Fills a time-point combo with the finish at index 0 and the category's split points in
        /// order after it, plus a total entry last on later days when the results can be combined.
        /// Example: points K1 and K2 on day 2 give Finish, K1, K2, Total, and the time-point
        /// handlers pass 0, 1, 2 and -1 for them.
        /// </summary>
        private void LoadSplitPoints(CategoryPrints cp, ComboBox comboTimepoint)
        {
            comboTimepoint.Items.Clear();
            comboTimepoint.Items.Add(GetString("FINISH.Text"));
            List<string> spNames = cp.GetSplitPointsInOrder();
            if (spNames != null)
            {
                foreach (string name in spNames)
                {
                    comboTimepoint.Items.Add(name);
                }
            }
            if (CurrentCompetitionDay.CompetitionDay > 1 && cp.ResultsCanBeCombined(CurrentCompetitionDay.CompetitionDay)) // only in combined categories
            {
                comboTimepoint.Items.Add(GetString("TOTAL_RESULTS.Text"));
            }
        }

        /// <summary>
        /// With two or more courses the combo shows an all-courses entry at index 0 followed by
        /// each course, and its Visible flag is what the time-point handlers use to tell that the
        /// category has courses. With one course or none it is emptied and hidden.
        /// </summary>
        private void LoadCourses(CategoryPrints cp, ComboBox combo, Label label)
        {
            List<CourseData> courses = cp.GetCourses();
            if (courses.Count > 1)
            {
                combo.Items.Clear();
                combo.Items.Add(CourseData.CreateDummyData(GetString("TOTAL_RESULTS.Text")));
                foreach (CourseData cd in courses)
                {
                    combo.Items.Add(cd);
                }
                combo.SelectedIndex = 0;
                combo.Visible = true;
                label.Visible = true;
            }
            else
            {
                combo.Items.Clear();
                combo.Visible = false;
                label.Visible = false;
            }
        }

        private delegate void DoAddCategoryToResultCombos(CategoryPrints cp);
        /// <summary>
        /// NewResults can run off the UI thread, so the add is marshalled with Invoke; both result
        /// panes list the same category names in arrival order.
        /// </summary>
        private void AddCategoryToResultCombos(CategoryPrints cp)
        {
            if (InvokeRequired)
            {
                Invoke(new DoAddCategoryToResultCombos(AddCategoryToResultCombos), cp);
                return;
            }
            ac_comboBoxResultsCategory1.Items.Add(cp.Name);
            ac_comboBoxResultsCategory2.Items.Add(cp.Name);
        }

        /// <summary>
        /// Ignores a cleared selection, which also stops the -1 this handler sets itself from
        /// starting another pass. Loading the time points and selecting one raises the time-point
        /// handler, which asks worker 1 for the results; with no worker or an uncached category the
        /// selection is cleared instead.
        /// </summary>
        private void ac_comboBoxResultsCategory1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsCategory1.SelectedIndex < 0)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                if (resultUpdater1 != null)
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory1.Text, results);
                    if (cp != null)
                    {
                        LoadSplitPoints(cp, ac_comboBoxResultsTimepoint1);
                        LoadCourses(cp, ac_comboBoxCourse1, ac_labelCourse1);
                        // With no hint the finish is chosen; with a hint from a split double-click
                        // its name is looked up, falling back to the finish when this category has
                        // no such point.
                        if (showThisTimePoint == "")
                        {
                            ac_comboBoxResultsTimepoint1.SelectedIndex = 0;
                        }
                        else
                        {
                            bool found = false;
                            if (ac_comboBoxResultsTimepoint1.Items.Count > 0)
                            {
                                for (int i = 0; i < ac_comboBoxResultsTimepoint1.Items.Count; i++)
                                {
                                    if (ac_comboBoxResultsTimepoint1.Items[i].ToString() == showThisTimePoint)
                                    {

                                        ac_comboBoxResultsTimepoint1.SelectedIndex = i;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                ac_comboBoxResultsTimepoint1.SelectedIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        ac_comboBoxResultsCategory1.SelectedIndex = -1;
                        ac_comboBoxResultsTimepoint1.Items.Clear();
                    }
                }
                else
                {
                    ac_comboBoxResultsCategory1.SelectedIndex = -1;
                    ac_comboBoxResultsTimepoint1.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsCategory1_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
            // Cleared after every handled selection, so the hint applies to one category change
            // only.
            showThisTimePoint = "";
        }

        /// <summary>
        /// Translates the selected time point into the index ShowCategory expects (0 finish, n for
        /// the nth split point, -1 total) and decides whether the course picker applies. It clears
        /// its own selection when worker 1 or the category is missing.
        /// </summary>
        private void ac_comboBoxResultsTimepoint1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsTimepoint1.SelectedIndex < 0)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                if (resultUpdater1 == null || ac_comboBoxResultsCategory1.SelectedIndex < 0)
                {
                    ac_comboBoxResultsTimepoint1.SelectedIndex = -1;
                }
                else
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory1.Text, results);
                    if (cp != null)
                    {
                        string timePoint = ac_comboBoxResultsTimepoint1.SelectedItem.ToString();
                        int index = 0;
                        if (timePoint == GetString("TOTAL_RESULTS.Text"))
                        {
                            index = -1;
                        }
                        else
                        {
                            index = ac_comboBoxResultsTimepoint1.SelectedIndex;
                        }
                        // Only the finish can be split by course. Split points and totals disable
                        // the picker and show the whole category with course 0; disabling first
                        // means the index reset inside EnableCourse triggers no course display.
                        if (ac_comboBoxCourse1.Visible) // there are courses
                        {
                            if (index != 0) // split points or total results
                            {
                                EnableCourse(false, ac_comboBoxCourse1, ac_labelCourse1);
                                resultUpdater1.ShowCategory(cp, index, 0);
                            }
                            else // finish, all courses
                            {
                                // With the all-courses entry selected the whole category is shown
                                // here. Otherwise EnableCourse enables the picker and resets it to
                                // index 0, and that change raises the course handler, which does
                                // the display.
                                if (ac_comboBoxCourse1.SelectedIndex == 0)
                                {
                                    EnableCourse(true, ac_comboBoxCourse1, ac_labelCourse1);
                                    resultUpdater1.ShowCategory(cp, index, 0);
                                }
                                else // show results when course changed
                                {
                                    EnableCourse(true, ac_comboBoxCourse1, ac_labelCourse1);
                                }
                            }
                        }
                        else // no courses for this category
                        {
                            resultUpdater1.ShowCategory(cp, index, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsTimepoint1_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Acts only while the picker is enabled, which happens only with the finish time point
        /// selected, so it always shows the finish (index 0) filtered by the chosen course's id.
        /// </summary>
        private void ac_comboBoxCourse1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_comboBoxCourse1.Enabled)
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory1.Text, results);
                    if (cp != null)
                    {
                        resultUpdater1.ShowCategory(cp, 0, ((CourseData)ac_comboBoxCourse1.SelectedItem).CourseId);
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxCourse1_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Same flow as the top pane's category handler, except that the bottom pane always opens
        /// at the finish and has no time-point hint.
        /// </summary>
        private void ac_comboBoxResultsCategory2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsCategory2.SelectedIndex == -1)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                if (resultUpdater2 != null)
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory2.Text, results);
                    if (cp != null)
                    {
                        LoadSplitPoints(cp, ac_comboBoxResultsTimepoint2);
                        LoadCourses(cp, ac_comboBoxCourse2, ac_labelCourse2);
                        ac_comboBoxResultsTimepoint2.SelectedIndex = 0;
                    }
                    else
                    {
                        ac_comboBoxResultsCategory2.SelectedIndex = -1;
                        ac_comboBoxResultsTimepoint2.Items.Clear();
                    }
                }
                else
                {
                    ac_comboBoxResultsCategory2.SelectedIndex = -1;
                    ac_comboBoxResultsTimepoint2.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsCategory2_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Mirrors the top pane's time-point handler for worker 2: 0 is the finish, n the nth split
        /// point and -1 the total, and the course picker is enabled only at the finish.
        /// </summary>
        private void ac_comboBoxResultsTimepoint2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsTimepoint2.SelectedIndex == -1)
            {
                return;
            }
            Monitor.Enter(shutdownLock);
            try
            {
                if (resultUpdater2 == null || ac_comboBoxResultsCategory2.SelectedIndex < 0)
                {
                    ac_comboBoxResultsTimepoint2.SelectedIndex = -1;
                }
                else
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory2.Text, results);
                    if (cp != null)
                    {
                        string timePoint = ac_comboBoxResultsTimepoint2.SelectedItem.ToString();
                        int index = 0;
                        if (timePoint == GetString("TOTAL_RESULTS.Text"))
                        {
                            index = -1;
                        }
                        else
                        {
                            index = ac_comboBoxResultsTimepoint2.SelectedIndex;
                        }
                        if (ac_comboBoxCourse2.Visible) // there are courses
                        {
                            if (index != 0) // split points or total results
                            {
                                EnableCourse(false, ac_comboBoxCourse2, ac_labelCourse2);
                                resultUpdater2.ShowCategory(cp, index, 0);
                            }
                            else // finish, all courses
                            {
                                if (ac_comboBoxCourse2.SelectedIndex == 0)
                                {
                                    EnableCourse(true, ac_comboBoxCourse2, ac_labelCourse2);
                                    resultUpdater2.ShowCategory(cp, index, 0);
                                }
                                else // show results when course changed
                                {
                                    EnableCourse(true, ac_comboBoxCourse2, ac_labelCourse2);
                                }
                            }
                        }
                        else // no courses for this category
                        {
                            resultUpdater2.ShowCategory(cp, index, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsTimepoint2_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Mirrors the top pane's course handler for worker 2: it acts only while enabled and shows
        /// the finish filtered by the chosen course.
        /// </summary>
        private void ac_comboBoxCourse2_SelectedIndexChanged(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_comboBoxCourse2.Enabled)
                {
                    CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory2.Text, results);
                    if (cp != null)
                    {
                        resultUpdater2.ShowCategory(cp, 0, ((CourseData)ac_comboBoxCourse2.SelectedItem).CourseId);
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxCourse2_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// The search combo lists every category in the competition data, whereas the result and
        /// start-list combos list only the categories that have arrived through NewResults.
        /// </summary>
        private void LoadCategoriesToCombo()
        {
            ac_comboBoxCategories.Items.Clear();
            if (localDb != null && localDb.categories.Count > 0)
            {
                foreach (DataAccessLayer.Category c in localDb.categories.Values)
                {
                    ac_comboBoxCategories.Items.Add(c.Name);
                }
            }
        }

        /// <summary>
        /// Checking starts following the selected competitor and locks the search inputs;
        /// unchecking unlocks them and tells the worker to follow nobody by passing null.
        /// </summary>
        private void ac_checkBoxFollow_CheckedChanged(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (!running)
                {
                    ac_checkBoxFollow.Checked = false;
                }
                else if (ac_checkBoxFollow.Checked)
                {
                    // With nothing selected the box unchecks itself, and that change runs this
                    // handler again through the unchecked branch, which re-enables the inputs and
                    // passes null to the worker.
                    if (ac_listBoxCompetitors.SelectedIndex < 0)
                    {
                        ac_checkBoxFollow.Checked = false;
                        return;
                    }
                    ac_buttonSearch.Enabled = false;
                    ac_listBoxCompetitors.Enabled = false;
                    ac_textBoxCompetitorName.Enabled = false;
                    ac_textBoxCompNo.Enabled = false;
                    ac_comboBoxCategories.Enabled = false;
                    Person p = (Person)ac_listBoxCompetitors.SelectedItem;
                    followUpWorker.FollowPerson(p, GetPersonsCategoryPrints(p), false);
                }
                else
                {
                    ac_buttonSearch.Enabled = true;
                    ac_listBoxCompetitors.Enabled = true;
                    ac_textBoxCompetitorName.Enabled = true;
                    ac_textBoxCompNo.Enabled = true;
                    ac_comboBoxCategories.Enabled = true;
                    followUpWorker.FollowPerson(null, null, false);
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_checkBoxFollow_CheckedChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        private void ac_buttonSearch_Click(object sender, EventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// Searches the database at currentServerIp using only the first filled input, in the order
        /// category, competitor number, name; the key handlers empty the other fields, so normally
        /// only one is filled. A single match checks the follow box, which starts following that
        /// competitor at once.
        /// </summary>
        private void DoSearch()
        {
            try
            {
                Monitor.Enter(shutdownLock);
                if (!running)
                {
                    return;
                }
                bool foundSomeone = false;
                CompetitionDatabase db = new CompetitionDatabase(currentServerIp);
                // The category name is compared in lower case within the current competition day,
                // and the people of every matching category are listed.
                if (ac_comboBoxCategories.Text.Length > 0)
                {
                    ac_listBoxCompetitors.Items.Clear();
                    String sql = String.Format("SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}",
                        Utilities.FormatDatabaseString(ac_comboBoxCategories.Text.ToLower()), CurrentCompetitionDay.CompetitionDay);
                    DataAccessLayer.Category[] cats = db.GetCategoriesBySql(sql);
                    if (cats == null)
                    {
                        return;
                    }
                    foreach (DataAccessLayer.Category c in cats)
                    {
                        Person[] people = db.GetPersonsOfCurrentDay(c.Id, "");
                        if (people != null && people.Length > 0)
                        {
                            ac_listBoxCompetitors.Items.AddRange(people);
                            ac_listBoxCompetitors.SelectedIndex = 0;
                            foundSomeone = true;
                        }
                    }
                }
                else if (ac_textBoxCompNo.Text.Length > 0)
                {
                    ac_listBoxCompetitors.Items.Clear();
                    // Int32.Parse throws on text it cannot parse or on overflow; the exception is
                    // caught and logged below, and the list box has already been cleared by then.
                    String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                        Int32.Parse(ac_textBoxCompNo.Text), CurrentCompetitionDay.CompetitionDay);
                    Person[] persons = db.GetPersonsBySql(sql);
                    if (persons != null && persons.Length > 0)
                    {
                        ac_listBoxCompetitors.Items.AddRange(persons);
                        ac_listBoxCompetitors.SelectedIndex = 0;
                        foundSomeone = true;
                    }
                }
                else if (ac_textBoxCompetitorName.Text.Length > 0)
                {
                    ac_listBoxCompetitors.Items.Clear();
                    String sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.NAME) LIKE '%{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ",
                        Utilities.FormatDatabaseString(ac_textBoxCompetitorName.Text.ToLower()), CurrentCompetitionDay.CompetitionDay);
                    Person[] persons = db.GetPersonsBySql(sql);
                    if (persons != null && persons.Length > 0)
                    {
                        ac_listBoxCompetitors.Items.AddRange(persons);
                        ac_listBoxCompetitors.SelectedIndex = 0;
                        foundSomeone = true;
                    }
                }
                // foundSomeone guards against a list box left with one entry from an earlier
                // search when the current search finds nothing.
                if (ac_listBoxCompetitors.Items.Count == 1 & foundSomeone)
                {
                    ac_listBoxCompetitors.SelectedIndex = 0;
                    ac_checkBoxFollow.Checked = true;
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_buttonSearch_Click() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Typing a name empties the number and category fields, so DoSearch searches by name.
        /// </summary>
        private void ac_textBoxCompetitorName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ac_textBoxCompNo.Text = "";
            ac_comboBoxCategories.Text = "";
        }

        /// <summary>
        /// The key first goes through Utilities.AllowOnlyNumbersInTextBox, then the name and
        /// category fields are emptied so DoSearch searches by number.
        /// </summary>
        private void ac_textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
            ac_textBoxCompetitorName.Text = "";
            ac_comboBoxCategories.Text = "";
        }

        private void ac_textBoxCompNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
            }
        }

        private void ac_textBoxCompetitorName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
            }
        }

        /// <summary>
        /// Any key, including Return, empties the name and number fields first, so the search that
        /// follows uses the category text.
        /// </summary>
        private void ac_comboBoxCategories_KeyDown(object sender, KeyEventArgs e)
        {
            ac_textBoxCompetitorName.Text = "";
            ac_textBoxCompNo.Text = "";
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
            }
        }

        private void ac_comboBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            ac_textBoxCompetitorName.Text = "";
            ac_textBoxCompNo.Text = "";
        }

        private delegate void DoAddCategoryToStartCombo(CategoryPrints cp);
        /// <summary>
        /// Marshalled like AddCategoryToResultCombos, because NewResults can run off the UI thread.
        /// </summary>
        private void AddCategoryToStartCombo(CategoryPrints cp)
        {
            if (InvokeRequired)
            {
                Invoke(new DoAddCategoryToStartCombo(AddCategoryToStartCombo), cp);
                return;
            }
            ac_comboBoxStartlist.Items.Add(cp.Name);
        }

        /// <summary>
        /// Renders the chosen category's start list as text for display. The category is found by
        /// exact name in the results cache, and a PrintHandler is built for each selection with the
        /// current layouts and timing accuracy.
        /// </summary>
        private void ac_comboBoxStartlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_comboBoxStartlist.SelectedIndex < 0)
                {
                    return;
                }
                String categoryName = ac_comboBoxStartlist.SelectedItem.ToString();
                foreach (CategoryPrints cp in results)
                {
                    if (cp.Name == categoryName)
                    {
                        PrintHandler ph = new PrintHandler(PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, localDb.userRightsOwner, null), null, PrintMedias.EPrinter,
                            languageCode, applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.timingAccuracy, false);
                        String startlist = ph.PrintByCategoryStart(new CategoryPrints[] { cp }, Competition.GetCompetition(localDb), false);
                        ac_textBoxStartlist.Text = startlist;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxStartlist_SelectedIndexChanged() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        private delegate void DoAddOrUpdateSummary(CategoryPrints cp);
        /// <summary>
        /// Updates the summary row with the same category name in place or appends a new one. The
        /// awards column shows the ready text when ReadyForAwards returns true for the competition
        /// start time, the current time of day and the outsider setting, and is empty otherwise.
        /// </summary>
        private void AddOrUpdateSummary(CategoryPrints cp)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new DoAddOrUpdateSummary(AddOrUpdateSummary), cp);
                }
                else
                {
                    string awardsText = "";
                    // The check uses the clock at the moment of each update, so the awards column
                    // changes only when new results arrive for that category.
                    if (cp.ReadyForAwards(localDb.competitionStarttime, System.DateTime.Now.TimeOfDay, includeOutsidersInResults))
                    {
                        awardsText = GetString("READY.Text");
                    }
                    foreach (SummaryWrapper sw in ac_listViewSummary.Items)
                    {
                        if (sw.CategoryName == cp.Name)
                        {
                            sw.Update(cp.TotalCount, cp.FinishedCount, awardsText);
                            ac_listViewSummary.Refresh();
                            return;
                        }
                    }
                    ac_listViewSummary.Items.Add(new SummaryWrapper(cp.Name, cp.TotalCount, cp.FinishedCount, awardsText, backColor, textColor));
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::AddOrUpdateSummary() " + e.Message));
            }
        }

        /// <summary>
        /// Selects the double-clicked summary category in the top pane, which raises the category
        /// handler, and switches to the results tab.
        /// </summary>
        private void ac_listViewSummary_DoubleClick(object sender, EventArgs e)
        {
            Monitor.Enter(shutdownLock);
            try
            {
                if (ac_listViewSummary.SelectedItems.Count < 1 || ac_listViewSummary.SelectedItems.Count > 1)
                {
                    return;
                }
                SummaryWrapper lvi = (SummaryWrapper)ac_listViewSummary.SelectedItems[0];
                if (ac_comboBoxResultsCategory1.Items.Count > 0)
                {
                    for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                    {
                        if (ac_comboBoxResultsCategory1.Items[i].ToString() == lvi.CategoryName)
                        {
                            ac_comboBoxResultsCategory1.SelectedIndex = i;
                            ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusFinishLine_DoubleClick() " + ex.Message));
            }
            finally { Monitor.Exit(shutdownLock); }
        }

        /// <summary>
        /// Returns the first cached CategoryPrints that contains the person, or null when the cache
        /// is empty, null or holds no such person.
        /// </summary>
        private CategoryPrints GetPersonsCategoryPrints(Person p)
        {
            CategoryPrints cp = null;
            if (results != null && results.Count > 0)
            {
                foreach (CategoryPrints temp in results)
                {
                    if (temp.Contains(p))
                    {
                        cp = temp;
                        break;
                    }
                }
            }
            return cp;
        }

        /// <summary>
        /// The handler is stored even when the code is unchanged; on a change every column header,
        /// the follow menu item and the WPF follower are relabelled, and LoadSplitFilter is called
        /// again to set the split-list label in the new language.
        /// </summary>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            if (this.languageCode == languageCode) // no need to update
            {
                return;
            }
            this.languageCode = languageCode;
            ac_columnHeaderCategory.Text = GetString("COLUMN_CATEGORY.Text");
            ac_columnHeaderClub.Text = GetString("COLUMN_CLUB.Text");
            ac_columnHeaderDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
            ac_columnHeaderFinishCategory.Text = GetString("COLUMN_CATEGORY.Text");
            ac_columnHeaderFinishClub.Text = GetString("COLUMN_CLUB.Text");
            ac_columnHeaderFinishDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
            ac_columnHeaderFinishExecution.Text = GetString("ONLINE_COMPLETION_STATUS.Text");
            ac_columnHeaderFinishName.Text = GetString("COLUMN_NAME.Text");
            ac_columnHeaderFinishPosition.Text = GetString("COLUMN_POSITION.Text");
            ac_columnHeaderFinishTime.Text = GetString("COLUMN_TIME.Text");
            ac_columnHeaderName.Text = GetString("COLUMN_NAME.Text");
            ac_columnHeaderPosition.Text = GetString("COLUMN_POSITION.Text");
            ac_columnHeaderTime.Text = GetString("COLUMN_TIME.Text");
            ac_columnHeaderTimePoint.Text = GetString("ONLINE_TIME_POINT.Text");
            ac_columnHeaderSummaryCategory.Text = GetString("COLUMN_CATEGORY.Text");
            ac_columnHeaderSummaryTotal.Text = GetString("rc_columnHeaderTotal.Text");
            ac_columnHeaderSummaryFinished.Text = GetString("rc_columnHeaderFinished.Text");
            ac_columnHeaderSummaryAwards.Text = GetString("rc_columnHeaderAwards.Text");
            ac_toolStripMenuItemFollow.Text = GetString("ac_toolStripMenuItemFollow.Text");
            personsFollowerControl.ApplyLanguage(this);
            LoadSplitFilter();
        }

        /// <summary>
        /// Returns an empty string until SetLanguage has supplied a handler, so strings read before
        /// that are blank.
        /// </summary>
        private string GetString(string name)
        {
            if (langHandler == null)
            {
                return "";
            }
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        string ILanguageProvider.GetString(string name)
        {
            return GetString(name);
        }

        /// <summary>
        /// Falls back to the key itself when the language table has no text for it, so a missing
        /// translation shows the key and not a blank.
        /// </summary>
        public String GetFormString(String formName, String name)
        {
            String temp = langHandler.GetLanguageString(formName, name, languageCode);
            if (temp == "")
            {
                temp = name;
            }
            return temp;
        }

        public void ChangeLanguage(Form form)
        {
            langHandler.ChangeLanguage(form, languageCode);
        }

        public string GetLanguageCode()
        {
            return languageCode;
        }

        /// <summary>
        /// Looks up "&lt;control&gt;.Text" in the main form table; example: "ac_buttonSearch" reads
        /// the key "ac_buttonSearch.Text".
        /// </summary>
        public string GetLocalizedControlString(string controlName)
        {
            return GetFormString("MainForm", controlName + ".Text");
        }

        public string GetLocalizedString(string stringIdentifier)
        {
            return GetString(stringIdentifier);
        }

        /// <summary>
        /// Shows a modal list of every category in the competition data and, on OK, saves the
        /// chosen names together with the all-selected flag.
        /// </summary>
        private void ac_buttonSplitFilter_Click(object sender, EventArgs e)
        {
            if (!running)
            {
                return;
            }
            try
            {
                lock (shutdownLock)
                {
                    var selectWindow = new ListSelectionForm(localDb.categories.Select(kvp => kvp.Value), this);
                    if (selectWindow.ShowDialog() == DialogResult.OK)
                    {
                        SaveSplitFilter(selectWindow.SelectedObjects.Cast<DataAccessLayer.Category>().Select(cat => cat.Name), selectWindow.AllSelected);
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_buttonSplitFilter_Click() " + ex.Message));
            }
        }

        /// <summary>
        /// Reads the filter saved for the current day; non-empty contents replace the stack and
        /// switch to the filtered label, and empty contents clear the filter. Read errors are
        /// logged and leave the filter as it was.
        /// </summary>
        private void LoadSplitFilter()
        {
            try
            {
                // The day number is appended directly after the file name, so each competition day
                // keeps its own filter, for example a file name ending in ".txt2" on day 2.
                var selectedCats = CsvFileReader.ReadLines(resultsFolder + FILTERED_SPLIT_TIMES_FILE_NAME + CurrentCompetitionDay.DayNumber, Encoding.Default);
                if (selectedCats.Any())
                {
                    ac_labelStatusSplitTimes.Text = GetFormString("MainForm", "ac_labelStatusSplitTimesFiltered.Text");
                    _filteredSplitPointCategories.Clear();
                    _filteredSplitPointCategories.PushRange(selectedCats.ToArray());
                }
                else
                {
                    ac_labelStatusSplitTimes.Text = GetFormString("MainForm", "ac_labelStatusSplitTimes.Text");
                    _filteredSplitPointCategories.Clear();
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::LoadSplitFilter() " + ex.Message));
            }
        }

        /// <summary>
        /// Choosing every category or none means no filter: the stack is cleared and the day's file
        /// deleted, so all splits are shown. Example: choosing 3 of 20 categories stores those 3
        /// names and writes them to the file.
        /// </summary>
        private void SaveSplitFilter(IEnumerable<string> categoryNames, bool allSelected)
        {
            try
            {
                if (categoryNames.Any() && !allSelected)
                {
                    ac_labelStatusSplitTimes.Text = GetFormString("MainForm", "ac_labelStatusSplitTimesFiltered.Text");
                    _filteredSplitPointCategories.Clear();
                    _filteredSplitPointCategories.PushRange(categoryNames.ToArray());
                    CsvFileWriter.Write(categoryNames, Encoding.Default, resultsFolder + FILTERED_SPLIT_TIMES_FILE_NAME + CurrentCompetitionDay.DayNumber);
                }
                else
                {
                    ac_labelStatusSplitTimes.Text = GetFormString("MainForm", "ac_labelStatusSplitTimes.Text");
                    _filteredSplitPointCategories.Clear();
                    File.Delete(resultsFolder + FILTERED_SPLIT_TIMES_FILE_NAME + CurrentCompetitionDay.DayNumber);
                }
            }
            catch (Exception ex)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::SaveSplitFilter() " + ex.Message));
            }
        }
    }
}
