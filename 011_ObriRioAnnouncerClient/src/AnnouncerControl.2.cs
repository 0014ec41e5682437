/*
 * Hosts an announcer view for one competition, showing live split times, finish-line arrivals, two
 * category result panes, a followed competitor, start lists and an award-readiness summary.
 * TurnClientOn stores the competition data and builds a per-competition folder. DoStart then
 * creates five background workers, each handed this control; the public Show…, StartingPersons and
 * WriteException methods re-invoke themselves on the UI thread, so those threads can call them.
 * Category data arrives through NewResults, is cached in results and is pushed on to the workers,
 * and GetInterestingResults compares server timestamps with that cache. The static shutdownLock
 * keeps TurnClientOff, UpdateLocalDatabase, NewResults and the UI handlers from changing shared
 * state at the same time, and running gates most entry points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;


using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;

namespace ObriRio.AnnouncerClient
{
    /// <summary>
    /// Its public methods are called from outside the UI thread as well as from it, so every method
    /// that touches controls first checks InvokeRequired and reroutes itself through Invoke.
    /// </summary>
    public class AnnouncerControl : UserControl, IDataObserver
    {
        #region events and delegates

        /// <summary>
        /// Raised through FireLog with a text message for each exception this control catches;
        /// handlers run on whichever thread hit the exception, under the static log lock.
        /// </summary>
        public event AnnouncerEventHandler LogEvent;
        /// <summary>
        /// Raised by FireFullScreenEvent with the full-screen checkbox state; a request to turn it
        /// on is only sent while the client is running.
        /// </summary>
        public event AnnouncerEventHandler RequestForFullScreen;
        #endregion events and delegates

        #region UI

        /// <summary>
        /// Delegate signatures for the methods that reroute themselves with Invoke when
        /// InvokeRequired; each must keep its method's parameter order, because Invoke passes the
        /// arguments positionally.
        /// </summary>
        private delegate void DoAddCategoryToResultCombos( CategoryPrints cp);
        private delegate void DoAddCategoryToStartCombo(CategoryPrints cp);
        private delegate void DoAddOrUpdateSummary(CategoryPrints cp);
        private delegate void DoCleanUI();
        private delegate void DoShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        private delegate void DoShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category,
            int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday);
        private delegate void DoShowFollowUpResults(string formattedResults, int highlighStart, int highlightLength, bool hasFinished);
        private delegate void DoShowSplitTime(Person p, int position, string category, int difference, string timePoint, int splitPointOrder, int cardNo);
        private delegate void DoShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType);
        private delegate void DoStartingPersons(List<string> persons);
        private delegate void DoWriteException(string msg, Exception e);


        /// <summary>
        /// Background colour also handed to every row wrapper created afterwards, so rows built
        /// later use the scheme current at their creation.
        /// </summary>
        private Color backColor = SystemColors.Control;
        public Color BackGroundColor
        {
            get { return backColor; }
            // Setting the value repaints at once; see UpdateBackColor for how the system Control
            // colour is treated.
            set
            {
                backColor = value;
                UpdateBackColor();

            }
        }


        private Color textColor = Color.Black;


        /// <summary>
        /// Text colour applied at once through UpdateTextColor and also passed to each row wrapper
        /// created afterwards.
        /// </summary>
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                UpdateTextColor();

            }
        }

        /// <summary>
        /// Panels and tab pages always take the chosen colour. The text boxes, lists and follow-up
        /// box become white when the choice is SystemColors.Control, so the default scheme keeps
        /// white input areas; any other colour fills them as well.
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
        /// Applies the text colour to the control and to every display area. The two buttons are
        /// forced back to the system background with black text, so they stay readable whatever
        /// scheme is chosen.
        /// </summary>
        private void UpdateTextColor()
        {
            ForeColor = textColor;
            ac_textBoxResults1.ForeColor = textColor ;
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

        #endregion

        /// <summary>
        /// These lock objects are static, so they are shared by every AnnouncerControl instance in
        /// the process; logging and full-screen requests of all instances are serialized against
        /// each other.
        /// </summary>
        private static object logLockObject = new object();
        private static object fullScreenLockObject = new object();
        /// <summary>
        /// Guards localDb, results and the worker fields. Monitor locks are reentrant, so a locked
        /// UI handler that raises another locked handler on the same thread does not block itself.
        /// </summary>
        private static object shutdownLock = new object();

        /// <summary>
        /// Server address handed to the result workers and used for every competitor search in
        /// DoSearch; it is cleared when a start fails.
        /// </summary>
        private string currentServerIp = "";
        /// <summary>
        /// Set by a split-row double click just before a category is selected, read by the upper
        /// category handler to preselect that time point, and emptied after that handler runs.
        /// </summary>
        private string showThisTimePoint = "";
        /// <summary>
        /// Base folder for the per-competition announcer folder; it is also passed to the workers
        /// and print engines.
        /// </summary>
        private string applicationStartupPath = "";
        /// <summary>
        /// Current competition data. UpdateLocalDatabase replaces it and DoStop nulls it, so
        /// readers outside the UI thread should hold shutdownLock.
        /// </summary>
        LocalCompetitionData localDb;
        /// <summary>
        /// Set only after DoStart succeeds in TurnClientOn and cleared first in TurnClientOff.
        /// UpdateLocalDatabase and NewResults do nothing while it is false, and it stays true
        /// across a competition switch.
        /// </summary>
        private bool running = false;
        public bool IsRunning { get { return running; } }
        /// <summary>
        /// Passed to the workers when DoStart builds them and used by GetString. Because it starts
        /// as "fi", calling SetLanguage with that same code leaves the column headers as they were
        /// built.
        /// </summary>
        string languageCode = "fi";
        
        private LanguageHandler langHandler;
        /// <summary>
        /// Print layout tables passed unchanged to every worker and print handler.
        /// </summary>
        Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
        /// <summary>
        /// Each worker object is paired with the background thread running its Start method; DoStop
        /// and DoStartCleanup abort the thread and null both fields of each pair.
        /// </summary>
        StartListUpdater startListUpdater = null;
        Thread startListUpdaterThread = null;
        ResultUpdater resultUpdater1 = null;
        Thread resultUpdater1Thread = null;
        ResultUpdater resultUpdater2 = null;
        Thread resultUpdater2Thread = null;
        /// <summary>
        /// Latest CategoryPrints per category, filled by NewResults; null until the first batch
        /// arrives and again after DoStop. Its names fill the category combos and its timestamps
        /// decide what GetInterestingResults requests.
        /// </summary>
        List<CategoryPrints> results = null;
        FinishUpdater finishUpdater = null;
        Thread finishUpdaterThread = null;
        FollowUpThread followUpWorker = null;
        Thread followUpThread = null;
        /// <summary>
        /// Per-competition folder built by SetupResultsFolder. It holds the saved .fns finish rows
        /// and .spt split rows that LoadAndCreateFinishUpdater reloads and the clear button
        /// deletes, and it is passed to every row wrapper.
        /// </summary>
        string resultsFolder = "";
        /// <summary>
        /// Read only by the award-readiness check in AddOrUpdateSummary. The includeOutsiders field
        /// below goes to the workers instead; TurnClientOn sets both from the same argument.
        /// </summary>
        bool includeOutsidersInResults = false;

        bool includeOutsiders = false;
        string outsidersText = "";

        /// <summary>
        /// Accuracy used for every displayed time, cast to int for Utilities.GetTime; refreshed
        /// from the competition data on start and on a competition switch.
        /// </summary>
        Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.centiseconds;

        /// <summary>
        /// Only builds the controls; nothing runs until TurnClientOn.
        /// </summary>
        public AnnouncerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts refreshed competition data while running. A different competition causes a full
        /// restart: DoStop tears down the workers, clears the UI and nulls the cache; then the new
        /// data, timing accuracy and folder are set, and DoStart rebuilds everything. The same
        /// competition only swaps the reference, after handing it to the start list worker.
        /// </summary>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (!running)
            {
                return;
            }
            // With no previous data the plain swap path is taken, so IsDifferentCompetition is
            // consulted only when a competition is already loaded.
            if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb))
            {
                //clean up and recreate

                try
                {
                    //kill threads in case they are wrong for the new competition
                    DoStop();

                    //create new competition
                    lock (shutdownLock)
                    {
                        try
                        {
                            this.localDb = localDb;
                            this.timingAccuracy = localDb.timingAccuracy;
                        }
                        catch { }
                       
                    }
                    // A folder failure is only logged, and the restart continues with DoStart.
                    try
                    {
                        SetupResultsFolder();
                    }
                    catch (Exception e2)
                    {
                        FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase3() " + e2.Message));
                    }

                    try
                    {
                        DoStart();
                    }
                    catch (Exception e2)
                    {
                        // If DoStart throws partway, DoStartCleanup aborts the threads created so
                        // far and nulls the worker fields; running stays true.
                        DoStartCleanup();
                        FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase2() " + e2.Message));
                    }
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::UpdateLocalDatabase() " + e.Message));
                }

            }
            else
            {
                //quick fix for startlist not updating
                if (startListUpdater != null)
                {
                    // Only the start list worker is given the new data here, and this happens
                    // before the lock is taken.
                    startListUpdater.UpdateLocalDb(localDb);
                }
                

                //just assign the new db
                lock (shutdownLock)
                {
                    try
                    {
                        this.localDb = localDb;
                    }
                    catch { }
                   
                }
            }
        }

        /// <summary>
        /// Merges a batch of category data into the cache. Every category goes to the follow-up
        /// worker. A category already cached, found with List.Contains and so by the type's
        /// equality, replaces its entry and is pushed to both result workers. A new one is appended
        /// and added to the start list and result combos. Every category refreshes its summary row,
        /// and the finish worker then gets the whole batch once.
        /// </summary>
        public void NewResults(List<CategoryPrints> results)
        {
            if (!running)
            {
                return;
            }

            lock (shutdownLock)
            {
                try
                {
                    // Created on first use, since DoStop nulls the cache.
                    if (this.results == null)
                    {
                        this.results = new List<CategoryPrints>();
                    }
                    int i;
                    foreach(CategoryPrints cp in results)
                    {
                        if (followUpWorker != null)
                        {
                            followUpWorker.NewResults(cp);
                        }
                        if (this.results.Contains(cp))
                        {
                            i = this.results.IndexOf(cp);
                            this.results[i] = cp;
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
                            // A new category is not sent to the result workers here; they receive
                            // it through ShowCategory once it is picked in a combo.
                            this.results.Add(cp);

                            AddCategoryToStartCombo(cp);
                            AddCategoryToResultCombos(cp);

                        }
                        AddOrUpdateSummary(cp);

                    }
                    if (finishUpdater != null)
                    {
                        // The finish worker receives the batch as passed in, not the merged cache.
                        finishUpdater.NewResults(results);
                    }
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::NewResults() " + e.Message));
                }
            }
        }

        /// <summary>
        /// Starts the client. It returns an empty string on success or when already running, and
        /// otherwise returns a message for the caller to show. Competitions of type 3 are refused
        /// with a fixed message before any state changes. A folder failure clears localDb, paths
        /// and server address and returns without creating threads. Any other exception does the
        /// same reset and also runs DoStartCleanup, so no thread from a partial DoStart is left.
        /// </summary>
        public string TurnClientOn(LocalCompetitionData localDb, string currentServerIp, string applicationStartupPath, Dictionary<string, Dictionary<int, int[]>> printLayouts,
        bool includeOutsiders, string outsidersText)
        {

            if (running)
            {
                return "";
            }

            try
            {
                if (localDb.competitionType == 3)
                {
                    return "Kuulutus-välilehti ei valitettavasti tue vielä Viesti-kilpailuja.";
                }
                // Assigned before the folder step, so it keeps the new value even if startup then
                // fails.
                includeOutsidersInResults = includeOutsiders;

                this.localDb = localDb;
                this.currentServerIp = currentServerIp;
                this.applicationStartupPath = applicationStartupPath;
                this.printLayouts = printLayouts;
                this.timingAccuracy = localDb.timingAccuracy;


                //create folders for this competition if not exist
                try
                {
                    SetupResultsFolder();
                }
                catch (Exception e2)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::TurnClientOn() " + e2.Message));
                    this.localDb = null;
                    this.applicationStartupPath = "";
                    resultsFolder = "";
                    this.currentServerIp = "";
                    return "Could not create folder for announcer client";
                }

                this.includeOutsiders = includeOutsiders;
                this.outsidersText = outsidersText;
                DoStart();
                // Set only after every thread has started, so entry points guarded by running stay
                // idle during startup.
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
        /// Builds startup path\Announcer\folder\ and creates the folder if it is missing. The name
        /// is the competition date as yyyyMMdd, followed by the competition name's length plus the
        /// start time in whole seconds. A competition on 7 June 2015 named "Rasti" (5 letters)
        /// starting at 10:00 gives 36000 + 5, so the folder is 2015060736005. Restarting the same
        /// competition reuses that folder and its saved rows.
        /// </summary>
        private void SetupResultsFolder()
        {
            resultsFolder = applicationStartupPath;
            if (!applicationStartupPath.EndsWith("\\"))
            {
                resultsFolder += "\\";
            }
            resultsFolder += "Announcer\\";

            string folderName = string.Format("{0}{1:00}{2:00}{3}",
                localDb.competitionDate.Year,
                localDb.competitionDate.Month,
                localDb.competitionDate.Day,
                localDb.competitionName.Length + (int)localDb.competitionStarttime.TotalSeconds
                );

            if (!resultsFolder.EndsWith("\\"))
            {
                resultsFolder += "\\";
            }
            resultsFolder = resultsFolder + folderName + "\\";
            if (!Directory.Exists(resultsFolder))
            {
                Directory.CreateDirectory(resultsFolder);
            }
        }

        /// <summary>
        /// Aborts each worker thread that exists and nulls its thread and worker fields. Each pair
        /// has its own try, so one failure does not stop the rest from being cleared. Unlike
        /// DoStop, it leaves the UI, the cache and localDb alone.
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
            catch { }
            try
            {
                if (resultUpdater1Thread != null)
                {
                    resultUpdater1Thread.Abort();
                }
                resultUpdater1Thread = null;
                resultUpdater1 = null;
            }
            catch { }
            try
            {
                if (resultUpdater2Thread != null)
                {
                    resultUpdater2Thread.Abort();
                }
                resultUpdater2Thread = null;
                resultUpdater2 = null;
            }
            catch { }
            try
            {
                if (finishUpdaterThread != null)
                {
                    finishUpdaterThread.Abort();
                }
                finishUpdaterThread = null;
                finishUpdater = null;
            }
            catch { }
            try
            {
                if (followUpThread != null)
                {
                    followUpThread.Abort();
                }
                followUpThread = null;
                followUpWorker = null;
            }
            catch { }
        }

       

        /// <summary>
        /// Builds all five workers and their threads before starting any, so an exception while
        /// constructing, reloading saved rows or filling combos leaves no thread running. localDb
        /// and resultsFolder must be set first, because the finish worker is seeded from files in
        /// that folder. All threads are background threads, so they do not keep the process alive
        /// on exit.
        /// </summary>
        private void DoStart()
        {
            startListUpdater = new StartListUpdater(localDb, this);
            startListUpdaterThread = new Thread(new ThreadStart(startListUpdater.Start));
            startListUpdaterThread.IsBackground = true;


            // One Competition object is shared by both result workers and the follow-up worker.
            Competition comp = Competition.GetCompetition(localDb);

            // The two result workers are built with identical arguments except the second, true
            // here and false for the other.
            resultUpdater1 = new ResultUpdater(this, true, languageCode, applicationStartupPath,
                 localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner, comp, includeOutsiders, outsidersText, currentServerIp, 
                 ResultUpdater.ResultTypes.EPersonal);
            resultUpdater1Thread = new Thread(new ThreadStart(resultUpdater1.Start));
            resultUpdater1Thread.IsBackground = true;

            resultUpdater2 = new ResultUpdater(this, false,  languageCode, 
                applicationStartupPath, localDb.runnerRegisterClubs, printLayouts,
                localDb.userRightsOwner, comp, includeOutsiders, outsidersText, currentServerIp, 
                ResultUpdater.ResultTypes.EPersonal);
            resultUpdater2Thread = new Thread(new ThreadStart(resultUpdater2.Start));
            resultUpdater2Thread.IsBackground = true;


            // The follow-up worker receives a translated text at construction; without a language
            // handler it gets the empty string GetString returns, so SetLanguage should run before
            // start.
            followUpWorker = new FollowUpThread(this, localDb.categories, languageCode, applicationStartupPath,
                localDb.runnerRegisterClubs, printLayouts, localDb.userRightsOwner,
                comp, includeOutsiders, outsidersText, GetString("CANNOT_FOLLOW_COMPETITOR.Text"),
                FollowUpThread.FollowUpTypes.EPersonal);
            followUpThread = new Thread(new ThreadStart(followUpWorker.Start));
            followUpThread.IsBackground = true;

            // Reloads saved rows into the status lists and creates the finish worker and its
            // thread, which is started below with the others.
            LoadAndCreateFinishUpdater(includeOutsiders);


            LoadCategoriesToCombo();



            // Start order: start list, both result panes, finish line, then follow-up.
            startListUpdaterThread.Start();
            resultUpdater1Thread.Start();
            resultUpdater2Thread.Start();
            finishUpdaterThread.Start();
            followUpThread.Start();

        }

        /// <summary>
        /// Performs the same teardown as DoStartCleanup, then clears every display and combo and
        /// nulls results and localDb, so the next start must supply new data. Called from another
        /// thread, CleanUI waits for the UI thread through Invoke.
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
            catch { }
            try
            {
                if (resultUpdater1Thread != null)
                {
                    resultUpdater1Thread.Abort();
                }
                resultUpdater1Thread = null;
                resultUpdater1 = null;
            }
            catch { }
            try
            {
                if (resultUpdater2Thread != null)
                {
                    resultUpdater2Thread.Abort();
                }
                resultUpdater2Thread = null;
                resultUpdater2 = null;
            }
            catch { }
            try
            {
                if (finishUpdaterThread != null)
                {
                    finishUpdaterThread.Abort();
                }
                finishUpdaterThread = null;
                finishUpdater = null;
            }
            catch { }
            try
            {
                if (followUpThread != null)
                {
                    followUpThread.Abort();
                }
                followUpThread = null;
                followUpWorker = null;
            }
            catch { }


            CleanUI();
            results = null;
            localDb = null;

        }



        /// <summary>
        /// running is cleared inside the lock before teardown, so a handler that takes the lock
        /// afterwards sees the client as stopped.
        /// </summary>
        public void TurnClientOff()
        {
            if (!running)
            {
                return;
            }


            lock (shutdownLock)
            {
                try
                {
                    running = false;

                    DoStop();
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::TurnClientOff() " + e.Message));
                }
            }
        }

        /// <summary>
        /// Chooses which categories to fetch from a server map of category name to timestamp. Known
        /// categories are removed from a copy of the map and requested only when the server stamp
        /// is newer; every key left over is unknown locally and requested too. With server {A:10,
        /// B:5, C:7} and cached A at 8 and B at 5, the result is A and C. It returns null for a
        /// null or empty map, or when nothing needs fetching.
        /// </summary>
        public FetchData[] GetInterestingResults(Dictionary<string, long> serverData)
        {
            if (serverData == null || serverData.Count < 1)
            {
                return null;
            }
            List<FetchData> actualFetches = new List<FetchData>();

            // Working on a copy lets keys be removed without changing the caller's map.
            Dictionary<string, long> data = new Dictionary<string, long>(serverData);

            //check if server has newer versions than we have in db
            lock (shutdownLock)
            {
                try
                {
                    // With no cache yet, every server category falls through to the final loop as
                    // new.
                    if (results != null)
                    {
                        long serverTimeStamp;
                        foreach(CategoryPrints cp in results)
                        {
                            if (data.TryGetValue(cp.Name, out serverTimeStamp))
                            {
                                data.Remove(cp.Name);
                                if (serverTimeStamp > cp.TimeStamp)
                                {
                                    actualFetches.Add(new FetchData(DataStatus.Types.ECategoryPrints, cp.Name));
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::GetInterestingResults() " + e.Message));
                }
            }


            //remaining serverdata is new
            foreach (string s in data.Keys)
            {
                actualFetches.Add(new FetchData(DataStatus.Types.ECategoryPrints, s));
            }

            if (actualFetches.Count > 0)
            {
                return actualFetches.ToArray();
            }
            return null;

        }

#region UI

        /// <summary>
        /// Resets every display area, combo and follow-up input to empty and enabled, hides both
        /// course pickers and unchecks the follow box. Called from another thread, it runs
        /// synchronously on the UI thread through Invoke.
        /// </summary>
        private void CleanUI()
        {

            if (InvokeRequired)
            {
                this.Invoke(new DoCleanUI(CleanUI));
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

                ac_checkBoxFollow.Checked = false;

                ac_richTextBoxFollow.Text = "";

                ac_comboBoxCategories.Text = "";
                ac_comboBoxCategories.Items.Clear();
                ac_comboBoxCategories.Enabled = true;
            }
            catch (Exception e)
            { 
                FireLog(new AnnouncerEventArgs("AnnouncerControl::CleanUI() " + e.Message));
            }
        }

        /// <summary>
        /// Puts caller-formatted text into the upper results pane; when called off the UI thread it
        /// re-invokes itself and returns, as the other display callbacks do.
        /// </summary>
        public void ShowTopResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {
            try
            {
                if (InvokeRequired)
                {
                    this.Invoke(new DoShowTopResults(ShowTopResults), formattedResults, resultType);
                    return;
                }
                ac_textBoxResults1.Text = formattedResults;
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowTopResults() " + e.Message));
            }
        }

        /// <summary>
        /// Lower-pane counterpart of ShowTopResults.
        /// </summary>
        public void ShowBottomResults(string formattedResults, ResultUpdater.ResultTypes resultType)
        {

            try
            {
                if (InvokeRequired)
                {
                    this.Invoke(new DoShowBottomResults(ShowBottomResults), formattedResults, resultType);
                    return;
                }
                ac_textBoxResults2.Text = formattedResults;
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowBottomResults() " + e.Message));
            }
        }

        /// <summary>
        /// Shows one competitor per line, each line ending in Utilities.NewLine; a null or empty
        /// list blanks the box.
        /// </summary>
        public void StartingPersons(List<String> persons)
        {
            try
            {

                if (InvokeRequired)
                {
                    this.Invoke(new DoStartingPersons(StartingPersons), persons);
                    return;
                }

                if (persons == null || persons.Count < 1)
                {
                    ac_textBoxStartingCompetitors.Text = "";
                    return;
                }

                string mattedString = "";
                foreach (string s in persons)
                {
                    mattedString += s + Utilities.NewLine();
                }

                ac_textBoxStartingCompetitors.Text = mattedString;
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::StartingPersons() " + e.Message));
            }
        }

        /// <summary>
        /// Adds a split-time row at the top of the list. A positive difference gets a plus sign, a
        /// negative one a minus before its absolute value, and zero gives no difference text. The
        /// row also stores the card number, which the follow menu later uses to find the person.
        /// </summary>
        public void ShowSplitTime(ObriRio.DataAccessLayer.Person p, int position, string category, int difference, string timePoint, int splitPointOrder, int cardNo)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DoShowSplitTime(ShowSplitTime), p, position, category, difference, timePoint, splitPointOrder, cardNo);
                    return;
                }

                string timeText = "";
                if (difference > 0)
                {
                    timeText = "+" + Utilities.GetTime(difference, (int)timingAccuracy, false);
                }
                else if (difference < 0)
                {
                    timeText = "-" + Utilities.GetTime(-difference, (int)timingAccuracy, false);
                }

                SplitResultWrapper srw = new SplitResultWrapper(position, category, p.Name, p.Club, 
                    Utilities.GetTime(p.ResultTime, (int)timingAccuracy, false), timeText, timePoint, 
                    resultsFolder, p.Id, splitPointOrder, cardNo, backColor, textColor);

                
                ac_listViewStatusSplitTimes.Items.Insert(0, srw);

                // For a new top-three split, older top-three rows of the same category and time
                // point with an equal or larger position number are unhighlighted. For example, a
                // new 2nd at one point unhighlights the earlier 2nd and 3rd rows at that point and
                // leaves the 1st.
                if (position > 0 && position < 4)
                {
                    //highlight only the newy
                    for(int i = 1; i < ac_listViewStatusSplitTimes.Items.Count; i++)
                    {
                        srw = (SplitResultWrapper)ac_listViewStatusSplitTimes.Items[i];
                        if (srw.Category == category &&
                            srw.PersonPosition > 0 && srw.PersonPosition < 4 &&
                            srw.PersonPosition >= position &&
                            srw.TimePoint == timePoint)
                        {
                            ((SplitResultWrapper)ac_listViewStatusSplitTimes.Items[i]).Unhighlight();
                        }
                    }
                    ac_listViewStatusSplitTimes.Refresh();
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowSplitTime() " + e.Message));
            }
        }

        /// <summary>
        /// Adds a finish row at the top. A difference of Int32.MinValue means no difference text.
        /// Multi-day events show both total and day values, with the total position as the main
        /// rank and the day position beside it; times of zero or less stay blank. A single day puts
        /// the day's difference and time into the main columns and leaves the day columns empty.
        /// </summary>
        public void ShowFinalResults(Person p, int currentDayPosition, int totalPosition, string category,
            int currentDayDifference, int totalDifference, int currentDayTime, int totalTime, long eventTimeStamp, bool multiday)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DoShowFinalResults(ShowFinalResults), p, currentDayPosition, totalPosition, category,
                        currentDayDifference, totalDifference, currentDayTime, totalTime, eventTimeStamp, multiday);
                    return;
                }

                string totalTimeText = "";
                string currentDayTimeText = "";
                string totalDifferenceText = "";
                string currentDayDifferenceText = "";

                if (multiday)
                {
                    if (totalDifference != Int32.MinValue)
                    {
                        // Here zero gets a plus sign, unlike split rows, where zero shows nothing.
                        if (totalDifference >= 0)
                        {
                            totalDifferenceText = "+" + Utilities.GetTime(totalDifference, (int)timingAccuracy, false);
                        }
                        else if (totalDifference < 0)
                        {
                            totalDifferenceText = "-" + Utilities.GetTime(-totalDifference, (int)timingAccuracy, false);
                        }
                    }
                    if (currentDayDifference != Int32.MinValue)
                    {
                        if (currentDayDifference >= 0)
                        {
                            currentDayDifferenceText = "+" + Utilities.GetTime(currentDayDifference, (int)timingAccuracy, false);
                        }
                        else if (currentDayDifference < 0)
                        {
                            currentDayDifferenceText = "-" + Utilities.GetTime(-currentDayDifference, (int)timingAccuracy, false);
                        }
                    }
                    if (totalTime > 0)
                    {
                        totalTimeText = Utilities.GetTime(totalTime, (int)timingAccuracy, false);
                    }
                    if (currentDayTime > 0)
                    {
                        currentDayTimeText = Utilities.GetTime(currentDayTime, (int)timingAccuracy, false);
                    }
                }
                else
                {
                    // on a single day the day's values are shown as the main values
                    if (currentDayDifference != Int32.MinValue)
                    {
                        if (currentDayDifference >= 0)
                        {
                            totalDifferenceText = "+" + Utilities.GetTime(currentDayDifference, (int)timingAccuracy, false);
                        }
                        else if (currentDayDifference < 0 && currentDayDifference != Int32.MinValue)
                        {
                            totalDifferenceText = "-" + Utilities.GetTime(-currentDayDifference, (int)timingAccuracy, false);
                        }
                    }
                    // On a single day the time is formatted whatever its value, including zero.
                    totalTimeText = Utilities.GetTime(currentDayTime, (int)timingAccuracy, false);
                }

                // Example: multi-day with day position 4 and total position 2 gives a row ranked 2
                // with sub-position 4; on a single day the rank is the day position and the
                // sub-position is 0.
                int position = currentDayPosition;
                int subPosition = 0;
                if (multiday)
                {
                    position = totalPosition;
                    subPosition = currentDayPosition;
                }
                FinalResultWrapper frw = new FinalResultWrapper(position, subPosition, category, p.Name, p.Club, 
                    totalTimeText, currentDayTimeText, totalDifferenceText, currentDayDifferenceText,
                    GetExecutionText(p.CheckingStatus), resultsFolder, p.Id, p.CheckingStatus, eventTimeStamp,
                    backColor, textColor);
                ac_listViewStatusFinishLine.Items.Insert(0, frw);

                // Same top-three unhighlighting as for splits, matched on the category only, since
                // finish rows have no time point.
                if (position > 0 && position < 4)
                {
                    //highlight only the newy
                    for (int i = 1; i < ac_listViewStatusFinishLine.Items.Count; i++)
                    {
                        frw = (FinalResultWrapper)ac_listViewStatusFinishLine.Items[i];
                        if (frw.Category == category &&
                            frw.PersonPosition > 0 && frw.PersonPosition < 4 &&
                            frw.PersonPosition >= position)
                        {
                            ((FinalResultWrapper)ac_listViewStatusFinishLine.Items[i]).Unhighlight();
                        }
                    }
                    ac_listViewStatusFinishLine.Refresh();
                }
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowFinalResults() " + e.Message));
            }
        }

        /// <summary>
        /// Replaces the follow-up text and colours one span red: bold italic while the competitor
        /// has not finished, bold once finished. The span is applied only if it is non-empty and
        /// lies fully inside the text. With 50 characters, start 10 length 5 is coloured, but start
        /// 48 length 5 is skipped because it would end at 53.
        /// </summary>
        public void ShowFollowUpResults(string formattedResults, int highlightStart, int highlightLength, bool hasFinished)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DoShowFollowUpResults(ShowFollowUpResults), formattedResults, highlightStart, highlightLength, hasFinished);
                    return;
                }
                ac_richTextBoxFollow.Text = formattedResults;

                if (highlightStart >= 0 && highlightStart < formattedResults.Length &&
                    highlightStart + highlightLength <= formattedResults.Length && highlightLength > 0)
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
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ShowFollowUpResults() " + e.Message));
            }
        }

        /// <summary>
        /// Logs msg followed by the exception's message, on the UI thread. A null exception throws
        /// inside the try and is logged under this method's own name instead.
        /// </summary>
        public void WriteException(string msg, Exception e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DoWriteException(WriteException), new object[] { msg, e });
                    return;
                }
                FireLog(new AnnouncerEventArgs(msg + e.Message));
            }
            catch (Exception e2)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::WriteException() " + e2.Message));
            }
        }

        /// <summary>
        /// Maps four checking statuses (accepted, disqualification proposal, disqualified, did not
        /// finish) to translated texts; any other status gives an empty cell.
        /// </summary>
        private string GetExecutionText(int checkingStatus)
        {
            switch (checkingStatus)
            {
                
                case (int)CompetitionBase.ResultDisplayType.RESULT_CHECKING_ACCEPTED:
                    return GetString("STATUS_ACCEPTED.Text");
                case (int)CompetitionBase.ResultDisplayType.RESULT_CHECKING_DISQ_PROPOSAL:
                    return GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text");
                case (int)CompetitionBase.ResultDisplayType.RESULT_CHECKING_DISQUALIFIED:
                    return GetString("STATUS_DISQUALIFIED.Text");
                case (int)CompetitionBase.ResultDisplayType.RESULT_CHECKING_DNF:
                    return GetString("STATUS_DNF.Text");
            }
            return "";
        }
#endregion

#region events
        /// <summary>
        /// Raises LogEvent under the static log lock, so messages from several threads are
        /// delivered one at a time. Any exception from raising it, including a handler's, goes to
        /// ErrorHandler.Trace and never back to the caller.
        /// </summary>
        private void FireLog(AnnouncerEventArgs args)
        {
            lock(logLockObject)
            {   
                try
                {
                    LogEvent(this, args);
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }

        /// <summary>
        /// Raises the full-screen request under its own static lock, sending exceptions to
        /// ErrorHandler.Trace in the same way as FireLog.
        /// </summary>
        private void FireFullScreenEvent(bool fullScreen)
        {
            lock(fullScreenLockObject)
            {
                try
                {
                    RequestForFullScreen(this, new AnnouncerEventArgs(fullScreen));
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }
#endregion

#region methods
        /// <summary>
        /// Enables or disables a course picker and its label, then selects its first entry. Enabled
        /// is set first, so when that selection changes the index, the course handler acts only
        /// when enabling.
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

        /// <summary>
        /// Rebuilds the finish and split lists from rows saved in the results folder, in the order
        /// NumericFileNameSorter gives their file names. Finish rows become event-timestamp and
        /// person pairs; split rows are grouped by split point order into lists of person and
        /// order. Both collections, the outsider flag, this control, the club register data and the
        /// current day go to a new FinishUpdater, whose background thread is created but not
        /// started.
        /// </summary>
        private void LoadAndCreateFinishUpdater(bool includeOutsidersInResults)
        {
            List<NewResultEventWrapper> alreadyFinishedEvents = new List<NewResultEventWrapper>();

            string[] finishLineFiles = Directory.GetFiles(resultsFolder, "*.fns");

            if (finishLineFiles != null && finishLineFiles.Length > 0)
            {
                // Saved rows are appended, while live rows are inserted at the top, so this sort
                // decides the order of the reloaded part.
                Array.Sort(finishLineFiles, new NumericFileNameSorter());
                FinalResultWrapper frw;
                foreach (string file in finishLineFiles)
                {
                    frw = FinalResultWrapper.Load(file, backColor, textColor);
                    // A file that fails to load yields null and is skipped, so it seeds neither
                    // the list nor the finish worker.
                    if (frw != null)
                    {
                        ac_listViewStatusFinishLine.Items.Add(frw);
                        alreadyFinishedEvents.Add(new NewResultEventWrapper(frw.EventTimeStamp, frw.PersonId));
                    }
                    
                }
            }

            string[] splitTimeFiles = Directory.GetFiles(resultsFolder, "*.spt");
            Dictionary<int, List<SplitWrapper>> alreadyGivenSplits = new Dictionary<int, List<SplitWrapper>>();
            if (splitTimeFiles != null && splitTimeFiles.Length > 0)
            {
                Array.Sort(splitTimeFiles, new NumericFileNameSorter());
                SplitResultWrapper srw;
                foreach (string file in splitTimeFiles)
                {
                    srw = SplitResultWrapper.Load(file, backColor, textColor);
                    if (srw != null)
                    {
                        ac_listViewStatusSplitTimes.Items.Add(srw);
                        if (alreadyGivenSplits.ContainsKey(srw.SplitPointOrder))
                        {
                            alreadyGivenSplits[srw.SplitPointOrder].Add(new SplitWrapper(srw.PersonId, srw.SplitPointOrder));
                        }
                        else
                        {
                            List<SplitWrapper> list = new List<SplitWrapper>();
                            list.Add(new SplitWrapper(srw.PersonId, srw.SplitPointOrder));
                            alreadyGivenSplits.Add(srw.SplitPointOrder, list);
                        }
                    }

                }
            }
            

            finishUpdater = new FinishUpdater(alreadyFinishedEvents, alreadyGivenSplits,
                includeOutsidersInResults, this, localDb.runnerRegisterClubs, Database.CurrentCompetitionDay.CompetitionDay);
            finishUpdaterThread = new Thread(new ThreadStart(finishUpdater.Start));
            finishUpdaterThread.IsBackground = true;

        }

        /// <summary>
        /// Checking the box while stopped unchecks it again; that change re-enters this handler
        /// with the box cleared, which takes the else path and sends a full-screen-off request.
        /// Otherwise every change is forwarded.
        /// </summary>
        private void ac_checkBoxFullScreen_CheckedChanged(object sender, EventArgs e)
        {
            if(!running && ac_checkBoxFullScreen.Checked)
            {
                ac_checkBoxFullScreen.Checked = false;
            }
            else
            {
                FireFullScreenEvent(ac_checkBoxFullScreen.Checked);
            }
        }

        /// <summary>
        /// Follows the competitor of the single selected split row. A row with a card number below
        /// 1 is matched by person id through a scan of all persons; otherwise the person is looked
        /// up by card. Nothing happens when stopped, with no or several rows selected, or when no
        /// person is found.
        /// </summary>
        private void ac_toolStripMenuItemFollow_Click(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if (!running || ac_listViewStatusSplitTimes.SelectedItems == null || 
                        ac_listViewStatusSplitTimes.SelectedItems.Count < 1 || 
                        ac_listViewStatusSplitTimes.SelectedItems.Count > 1)
                    {
                        return;
                    }
                    Person p = null;
                    SplitResultWrapper srw = (SplitResultWrapper)ac_listViewStatusSplitTimes.SelectedItems[0];
                    if (srw.CardNo < 1)
                    {
                        foreach (Person foundPerson in localDb.PersonsById.Values)
                        {
                            if (foundPerson.Id == srw.PersonId)
                            {
                                p = foundPerson;
                                break;
                            }
                        }
                    }
                    else
                    {
                        p = localDb.GetPersonByCard(srw.CardNo);
                    }

                    if (p == null)
                    {
                        return;
                    }
                    ac_listBoxCompetitors.Items.Clear();
                    ac_listBoxCompetitors.Items.Add(p);
                    ac_listBoxCompetitors.SelectedIndex = 0;
                    // If following is already on, the worker is retargeted directly. Otherwise
                    // checking the box lets its handler start following; that handler takes
                    // shutdownLock again, which the reentrant lock allows.
                    if (ac_checkBoxFollow.Checked)
                    {   
                        followUpWorker.FollowPerson(p, GetPersonsCategoryPrints(p), false);
                    }
                    else
                    {
                        ac_checkBoxFollow.Checked = true;
                    }
                    ac_tabControlMain.SelectedTab = ac_tabPageFollowUp;
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_toolStripMenuItemFollow_Click() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Deletes every saved finish and split file and empties both lists, so a later start does
        /// not reload them. Confirmation is asked only when a list has rows, and answering No
        /// leaves everything. A file that cannot be deleted is skipped silently and will be
        /// reloaded at the next start.
        /// </summary>
        private void ac_buttonClearEvents_Click(object sender, EventArgs e)
        {
            if (!running)
            {
                return;
            }
            lock (shutdownLock)
            {
                try
                {
                    if( ac_listViewStatusSplitTimes.Items.Count > 0 ||
                         ac_listViewStatusFinishLine.Items.Count > 0)
                    {
                        if (Utilities.MessageBox(GetString("CLEAR_EVENTS.Text"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                    }

                    // delete all finish line results
                    string[] finishLineFiles = Directory.GetFiles(resultsFolder, "*.fns");
                    if (finishLineFiles != null && finishLineFiles.Length > 0)
                    {
                        foreach (string file in finishLineFiles)
                        {
                            try
                            {
                                System.IO.File.Delete(file);
                            }
                            catch { }
                        }
                    }
                    ac_listViewStatusFinishLine.Items.Clear();

                    //and all split time results
                    finishLineFiles = Directory.GetFiles(resultsFolder, "*.spt");
                    if (finishLineFiles != null && finishLineFiles.Length > 0)
                    {
                        foreach (string file in finishLineFiles)
                        {
                            try
                            {
                                System.IO.File.Delete(file);
                            }
                            catch { }
                        }
                    }
                    ac_listViewStatusSplitTimes.Items.Clear();

                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_buttonClearEvents_Click() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Opens the results tab on the row's category by selecting it in the upper category combo;
        /// that combo's handler then loads the time points and requests the results. A category not
        /// in the combo does nothing.
        /// </summary>
        private void ac_listViewStatusFinishLine_DoubleClick(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if ( ac_listViewStatusFinishLine.SelectedItems.Count < 1 || 
                         ac_listViewStatusFinishLine.SelectedItems.Count > 1)
                    {
                        return;
                    }
                    FinalResultWrapper frw = (FinalResultWrapper)ac_listViewStatusFinishLine.SelectedItems[0];
                    if (ac_comboBoxResultsCategory1.Items.Count > 0)
                    {
                        for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                        {
                            string category = ac_comboBoxResultsCategory1.Items[i].ToString();
                            if (category == frw.Category)
                            {
                                ac_comboBoxResultsCategory1.SelectedIndex = i;
                                ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                                break;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusFinishLine_DoubleClick() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Works like the finish-row double click, but first stores the row's time point, so the
        /// category handler preselects it instead of the finish.
        /// </summary>
        private void ac_listViewStatusSplitTimes_DoubleClick(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if (ac_listViewStatusSplitTimes.SelectedItems.Count < 1 || 
                        ac_listViewStatusSplitTimes.SelectedItems.Count > 1)
                    {
                        return;
                    }
                    SplitResultWrapper srw = (SplitResultWrapper)ac_listViewStatusSplitTimes.SelectedItems[0];
                    if (ac_comboBoxResultsCategory1.Items.Count > 0)
                    {
                        for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                        {
                            string category = ac_comboBoxResultsCategory1.Items[i].ToString();
                            if (category == srw.Category)
                            {
                                showThisTimePoint = srw.TimePoint;
                                ac_comboBoxResultsCategory1.SelectedIndex = i;
                                ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                                break;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusSplitTimes_DoubleClick() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Fills a time point combo whose index is the number the result workers receive: 0 is the
        /// finish and 1 to n are the splits in order. From the second day on, a total-results entry
        /// is added last if the category can combine days. With splits "1" and "2" on day 2 the
        /// items are finish, 1, 2, total; the handlers recognise total by its text and send -1.
        /// </summary>
        private void LoadSplitPoints(CategoryPrints cp, ComboBox comboTimepoint)
        {
            comboTimepoint.Items.Clear();
            comboTimepoint.Items.Add(GetString("FINISH.Text"));
            List<string> splits = cp.GetSplitPointsInOrder();
            if (splits != null)
            {
                foreach (string s in splits)
                {
                    comboTimepoint.Items.Add(s);
                }
            }
            if (Database.CurrentCompetitionDay.CompetitionDay > 1 && cp.ResultsCanBeCombined(Database.CurrentCompetitionDay.CompetitionDay))
            {
                comboTimepoint.Items.Add(GetString("TOTAL_RESULTS.Text"));
            }
        }

        /// <summary>
        /// Shows the course picker only for a category with more than one course, putting an entry
        /// labelled total results ahead of the courses. Otherwise the picker and label are emptied
        /// and hidden, and the time point handlers then ignore courses.
        /// </summary>
        private void LoadCourses(CategoryPrints cp, ComboBox combo, Label label)
        {
            List<CourseData> courses = cp.GetCourses();
            if (courses.Count > 1)
            {
                combo.Items.Clear();
                combo.Items.Add(CourseData.CreateDummyData(GetString("TOTAL_RESULTS.Text")));
                foreach(CourseData cd in courses)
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

        /// <summary>
        /// Both result panes list categories in the order they first arrived through NewResults.
        /// </summary>
        private void AddCategoryToResultCombos(CategoryPrints cp)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoAddCategoryToResultCombos(AddCategoryToResultCombos), new object[] { cp });
            }
            else
            {
                ac_comboBoxResultsCategory1.Items.Add(cp.Name);
                ac_comboBoxResultsCategory2.Items.Add(cp.Name);
            }
        }

        /// <summary>
        /// Rebuilds the time point and course choices for the category picked in the upper pane,
        /// then selects a time point; that raises the time point handler, which asks the worker for
        /// results. LoadSplitPoints clears the items first, so selecting index 0 is always a
        /// change. A category missing from the cache, or no worker, clears the selection; that
        /// re-raises this handler, which returns at once on the negative index.
        /// </summary>
        private void ac_comboBoxResultsCategory1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsCategory1.SelectedIndex < 0)
            {
                return;
            }
            lock (shutdownLock)
            {
                try
                {
                    if (resultUpdater1 != null)
                    {


                        CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory1.Text, results);
                        if (cp != null)
                        {
                            LoadSplitPoints(cp, ac_comboBoxResultsTimepoint1);
                            LoadCourses(cp, ac_comboBoxCourse1, ac_labelCourse1);

                            // A stored time point is matched by its displayed text; if this
                            // category lacks it, the finish is selected.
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
                                        string tp = ac_comboBoxResultsTimepoint1.Items[i].ToString();
                                        if (tp == showThisTimePoint)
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
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsCategory1_SelectedIndexChanged() " + exc.Message));
                }
            }
            // Cleared after every handled selection, so a stored time point applies to one
            // category change only.
            showThisTimePoint = "";
        }

        /// <summary>
        /// Converts the chosen time point into a number, -1 for total results and the index
        /// otherwise, and asks the upper worker to show it. Courses matter only at the finish: any
        /// other point disables the picker and shows the whole category. At the finish the picker
        /// is enabled; if it shows its first entry, the whole category is shown here.
        /// </summary>
        private void ac_comboBoxResultsTimepoint1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsTimepoint1.SelectedIndex < 0)
            {
                return;
            }
            lock (shutdownLock)
            {
                try
                {
                    
                    // Without a worker or a category, the time point selection is cleared; that
                    // re-raises this handler, which returns on the negative index.
                    if (resultUpdater1 == null || ac_comboBoxResultsCategory1.SelectedIndex < 0)
                    {
                        ac_comboBoxResultsTimepoint1.SelectedIndex = -1;
                    }
                    else
                    {
                        CategoryPrints cp = AnnouncerControlCommon.GetCategoryPrintByName(ac_comboBoxResultsCategory1.Text, results);
                        if (cp != null)
                        {
                            string tp = ac_comboBoxResultsTimepoint1.SelectedItem.ToString();
                            int timePointInt = 0;
                            if (tp == GetString("TOTAL_RESULTS.Text"))
                            {
                                timePointInt = -1;
                            }
                            else
                            {
                                timePointInt = ac_comboBoxResultsTimepoint1.SelectedIndex;
                            }

                            if (ac_comboBoxCourse1.Visible)
                            {
                                if (timePointInt != 0)
                                {
                                    EnableCourse(false, ac_comboBoxCourse1, ac_labelCourse1);
                                    resultUpdater1.ShowCategory(cp, timePointInt, 0);
                                }
                                else
                                {
                                    if (ac_comboBoxCourse1.SelectedIndex == 0)
                                    {
                                        EnableCourse(true, ac_comboBoxCourse1, ac_labelCourse1);
                                        resultUpdater1.ShowCategory(cp, timePointInt, 0);
                                    }
                                    else
                                    {
                                        // A specific course was picked, so EnableCourse resets the
                                        // picker to its first entry, and the course handler that
                                        // this raises requests the display.
                                        EnableCourse(true, ac_comboBoxCourse1, ac_labelCourse1);
                                    }
                                }
                            }
                            else
                            {
                                resultUpdater1.ShowCategory(cp, timePointInt, 0);
                            }

                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsTimepoint1_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Shows the chosen course at the finish, time point 0, for the upper pane. It does nothing
        /// while the picker is disabled, which filters out the resets done by EnableCourse(false).
        /// </summary>
        private void ac_comboBoxCourse1_SelectedIndexChanged(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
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
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxCourse1_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Same as the upper pane's category handler, but it always starts at the finish because it
        /// has no stored time point.
        /// </summary>
        private void ac_comboBoxResultsCategory2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsCategory2.SelectedIndex == -1)
            {
                return;
            }

            lock (shutdownLock)
            {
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
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsCategory2_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Mirror of the upper pane's time point handler, driving the second worker and course
        /// picker.
        /// </summary>
        private void ac_comboBoxResultsTimepoint2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ac_comboBoxResultsTimepoint2.SelectedIndex == -1)
            {
                return;
            }
            lock (shutdownLock)
            {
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
                            string tp = ac_comboBoxResultsTimepoint2.SelectedItem.ToString();
                            int timePointInt = 0;
                            if (tp == GetString("TOTAL_RESULTS.Text"))
                            {
                                timePointInt = -1;
                            }
                            else
                            {
                                timePointInt = ac_comboBoxResultsTimepoint2.SelectedIndex;
                            }

                            if (ac_comboBoxCourse2.Visible)
                            {
                                if (timePointInt != 0)
                                {
                                    EnableCourse(false, ac_comboBoxCourse2, ac_labelCourse2);
                                    resultUpdater2.ShowCategory(cp, timePointInt, 0);
                                }
                                else
                                {
                                    if (ac_comboBoxCourse2.SelectedIndex == 0)
                                    {
                                        EnableCourse(true, ac_comboBoxCourse2, ac_labelCourse2);
                                        resultUpdater2.ShowCategory(cp, timePointInt, 0);
                                    }
                                    else
                                    {
                                        EnableCourse(true, ac_comboBoxCourse2, ac_labelCourse2);
                                    }
                                }
                            }
                            else
                            {
                                resultUpdater2.ShowCategory(cp, timePointInt, 0);
                            }

                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxResultsTimepoint2_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Lower-pane counterpart of the upper course handler.
        /// </summary>
        private void ac_comboBoxCourse2_SelectedIndexChanged(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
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
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxCourse2_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Fills the follow-up tab's category search box with every category name of the current
        /// competition, in the dictionary's enumeration order.
        /// </summary>
        private void LoadCategoriesToCombo()
        {
            ac_comboBoxCategories.Items.Clear();
            if (localDb != null && localDb.categories.Count > 0)
            {
                foreach(Category cat in localDb.categories.Values)
                {
                    ac_comboBoxCategories.Items.Add(cat.Name);
                }
            }
        }

        /// <summary>
        /// Starts or stops following. Checking needs a running client and a selected competitor;
        /// otherwise the box is cleared again, which re-enters this handler. While following, the
        /// search inputs are disabled so the choice cannot change; unchecking re-enables them and
        /// calls FollowPerson with nulls. The person's cached category goes along, or null when no
        /// cached category holds them.
        /// </summary>
        private void ac_checkBoxFollow_CheckedChanged(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if (!running)
                    {
                        ac_checkBoxFollow.Checked = false;
                        return;
                    }
                    if (ac_checkBoxFollow.Checked)
                    {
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
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_checkBoxFollow_CheckedChanged() " + exc.Message));
                }
            }
        }

        private void ac_buttonSearch_Click(object sender, EventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// Searches the server database for competitors of the current day by one criterion, in
        /// priority order: category name, then competitor number, then name prefix. The key
        /// handlers clear the other fields, so normally only one is filled. Matches fill the list
        /// and the first is selected; a single match also checks the follow box, which starts
        /// following at once.
        /// </summary>
        private void DoSearch()
        {
            try
            {
                lock (shutdownLock)
                {
                    if (!running)
                    {
                        return;
                    }
                    bool matchFound = false;
                   
                    // A new database object is created for each search, using the stored server
                    // address.
                    CompetitionDatabase db = new CompetitionDatabase(currentServerIp);

                    if (ac_comboBoxCategories.Text.Length > 0)
                    {
                        ac_listBoxCompetitors.Items.Clear();
                        // Category names are compared in lower case, and the current-day persons
                        // of every matching category are listed together.
                        string selectStatementCat = "SELECT * FROM CATEGORY WHERE LOWER(NAME) = '" +
                            Utilities.FormatDatabaseString(ac_comboBoxCategories.Text.ToLower()) + "' AND COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay;
                        Category[] categories = db.GetCategoriesBySql(selectStatementCat);
                        if (categories == null)
                        {
                            return;
                        }
                        
                        foreach (Category c in categories)
                        {
                            Person[] persons = db.GetPersonsOfCurrentDay(c.Id, "");
                            if (persons != null && persons.Length > 0)
                            {
                                ac_listBoxCompetitors.Items.AddRange(persons);
                                ac_listBoxCompetitors.SelectedIndex = 0;
                                matchFound = true;
                            }
                        }
                    }
                    else if (ac_textBoxCompNo.Text.Length > 0)
                    {
                        ac_listBoxCompetitors.Items.Clear();
                        int compNo;
                        // A number that does not parse leaves the list cleared and runs no query.
                        if (int.TryParse(ac_textBoxCompNo.Text, out compNo))
                        {
                            string selectStatement = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "+
                                "FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO = " + compNo + " AND pd.COMPETITION_ID = " +
                                Database.CurrentCompetitionDay.CompetitionDay + " AND pd.PERSON_ID = p.ID";
                            Person[] persons = db.GetPersonsBySql(selectStatement);
                            if (persons != null && persons.Length > 0)
                            {
                                ac_listBoxCompetitors.Items.AddRange(persons);
                                ac_listBoxCompetitors.SelectedIndex = 0;
                                matchFound = true;
                            }
                        }
                    }
                    else if (ac_textBoxCompetitorName.Text.Length > 0)
                    {
                        ac_listBoxCompetitors.Items.Clear();
                        // Names match from their start and case-insensitively: typing "vir" lists
                        // every name beginning with those letters.
                        string selectStatementPerson = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "+
                            "FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.NAME) LIKE '" + Utilities.FormatDatabaseString(ac_textBoxCompetitorName.Text.ToLower()) + 
                            "%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay + " ";
                        Person[] persons = db.GetPersonsBySql(selectStatementPerson);
                        if (persons != null && persons.Length > 0)
                        {
                            ac_listBoxCompetitors.Items.AddRange(persons);
                            ac_listBoxCompetitors.SelectedIndex = 0;
                            matchFound = true;
                        }
                    }

                    // With every field empty the list keeps its previous items, and matchFound
                    // stops a single leftover entry from starting a follow.
                    if (ac_listBoxCompetitors.Items.Count == 1)
                    {
                        if (matchFound)
                        {
                            ac_listBoxCompetitors.SelectedIndex = 0;
                            ac_checkBoxFollow.Checked = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_buttonSearch_Click() " + exc.Message));
            }
        }

        /// <summary>
        /// Typing a name clears the number and category fields, so DoSearch uses the name.
        /// </summary>
        private void ac_textBoxCompetitorName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ac_textBoxCompNo.Text = "";
            ac_comboBoxCategories.Text = "";
        }

        /// <summary>
        /// Keys are filtered by Utilities.AllowOnlyNumbersInTextBox, and the other criteria are
        /// cleared so DoSearch uses the number.
        /// </summary>
        private void ac_textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
            ac_textBoxCompetitorName.Text = "";
            ac_comboBoxCategories.Text = "";
        }

        /// <summary>
        /// Return runs the search when the key is released.
        /// </summary>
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
        /// Any key, including Return, clears the name and number first, so the category criterion
        /// is the one searched.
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

        /// <summary>
        /// Picking a category from the list also clears the other criteria.
        /// </summary>
        private void ac_comboBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            ac_textBoxCompetitorName.Text = "";
            ac_textBoxCompNo.Text = "";
        }

        /// <summary>
        /// Start list choices follow the same arrival order as the result combos.
        /// </summary>
        private void AddCategoryToStartCombo(CategoryPrints cp)
        {
            if (InvokeRequired)
            {
                this.Invoke(new DoAddCategoryToStartCombo(AddCategoryToStartCombo), cp);
                return;
            }
            ac_comboBoxStartlist.Items.Add(cp.Name);
        }

        /// <summary>
        /// Formats the start list of the chosen category using a fresh direct print engine and
        /// handler, the cached CategoryPrints of that name and a Competition built from the current
        /// data; the text replaces the start list box.
        /// </summary>
        private void ac_comboBoxStartlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if (ac_comboBoxStartlist.SelectedIndex < 0)
                    {
                        return;
                    }

                    string selectedCategory = ac_comboBoxStartlist.SelectedItem.ToString();
                    foreach (CategoryPrints cp in results)
                    {
                        if (cp.Name == selectedCategory)
                        {
                            PrintEngine printEngine = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, 
                                localDb.userRightsOwner, null);
                            PrintHandler ph = new PrintHandler(printEngine, null, PrintMedias.EDirectPrint, languageCode,
                                applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.timingAccuracy);
                            CategoryPrints[] cps = new CategoryPrints[] { cp };

                            string formatted = ph.PrintByCategoryStart(cps, Competition.GetCompetition(localDb), false);

                            ac_textBoxStartlist.Text = formatted;
                            break;
                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_comboBoxStartlist_SelectedIndexChanged() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Keeps one summary row per category name: an existing row gets new total and finished
        /// counts, and a new name adds a row. The award column shows the translated ready text when
        /// the category reports itself ready for the competition start time, current time of day
        /// and outsider setting. It is re-evaluated only when new data for that category arrives.
        /// </summary>
        private void AddOrUpdateSummary(CategoryPrints cp)
        {
            try
            {
                if (InvokeRequired)
                {
                    this.Invoke(new DoAddOrUpdateSummary(AddOrUpdateSummary), cp);
                    return;
                }
                string readyForAwards = "";
                if (cp.ReadyForAwards(localDb.competitionStarttime, DateTime.Now.TimeOfDay, includeOutsidersInResults))
                {
                    readyForAwards = GetString("READY.Text");
                }

                foreach (SummaryWrapper sw in ac_listViewSummary.Items)
                {
                    if (sw.CategoryName == cp.Name)
                    {
                        sw.Update(cp.TotalCount, cp.FinishedCount, readyForAwards);
                        ac_listViewSummary.Refresh();
                        return;
                    }

                }
                ac_listViewSummary.Items.Add(new SummaryWrapper(cp.Name, cp.TotalCount, cp.FinishedCount, readyForAwards, backColor, textColor));
                
            }
            catch (Exception e)
            {
                FireLog(new AnnouncerEventArgs("AnnouncerControl::AddOrUpdateSummary() " + e.Message));
            }
        }

        /// <summary>
        /// Opens the results tab on the row's category in the same way as a finish-row double
        /// click.
        /// </summary>
        private void ac_listViewSummary_DoubleClick(object sender, EventArgs e)
        {
            lock (shutdownLock)
            {
                try
                {
                    if (ac_listViewSummary.SelectedItems.Count < 1 ||
                        ac_listViewSummary.SelectedItems.Count > 1)
                    {
                        return;
                    }
                    SummaryWrapper sw = (SummaryWrapper)ac_listViewSummary.SelectedItems[0];
                    if (ac_comboBoxResultsCategory1.Items.Count > 0)
                    {
                        for (int i = 0; i < ac_comboBoxResultsCategory1.Items.Count; i++)
                        {
                            string category = ac_comboBoxResultsCategory1.Items[i].ToString();
                            if (category == sw.CategoryName)
                            {
                                ac_comboBoxResultsCategory1.SelectedIndex = i;
                                ac_tabControlMain.SelectedTab = ac_tabPagobriRio;
                                break;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    FireLog(new AnnouncerEventArgs("AnnouncerControl::ac_listViewStatusFinishLine_DoubleClick() " + exc.Message));
                }
            }
        }

        /// <summary>
        /// Returns the first cached category that contains the person, or null when the cache is
        /// empty or none contains them.
        /// </summary>
        private CategoryPrints GetPersonsCategoryPrints(Person p)
        {
            CategoryPrints foundCategoryPrint = null;
            if (results != null && results.Count > 0)
            {
                foreach (CategoryPrints cp in results)
                {
                    if (cp.Contains(p))
                    {
                        foundCategoryPrint = cp;
                        break;
                    }
                }
            }
            return foundCategoryPrint;
        }
#endregion

#region language

        /// <summary>
        /// Stores the handler every time but relabels the column headers and menu item only when
        /// the code changes. Workers receive languageCode when DoStart builds them, so set the
        /// language before TurnClientOn.
        /// </summary>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            if (this.languageCode != languageCode)
            {
                this.languageCode = languageCode;

                ac_columnHeaderCategory.Text = GetString("COLUMN_CATEGORY.Text");
                ac_columnHeaderClub.Text = GetString("COLUMN_CLUB.Text");
                ac_columnHeaderDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
                ac_columnHeaderFinishCategory.Text = GetString("COLUMN_CATEGORY.Text");
                ac_columnHeaderFinishClub.Text = GetString("COLUMN_CLUB.Text");
                ac_columnHeaderFinishDifference.Text = GetString("COLUMN_DIFFERENCE.Text");
                ac_columnHeaderFinishExecution.Text =  GetString("ONLINE_COMPLETION_STATUS.Text");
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
            }
        }

        /// <summary>
        /// Looks up a text in the "Stringtable" table for the current language; without a handler
        /// every lookup returns the empty string.
        /// </summary>
        private string GetString(string name)
        {
            if (langHandler == null)
            {
                return "";
            }
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }
#endregion

#region Component Designer generated code

        /// <summary>
        /// Container for components such as the context menu; disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private TabControl ac_tabControlMain;
        private TabPage ac_tabPageStatus;
        /// <summary>
        /// Tab holding the two result panes; the double-click handlers switch to it.
        /// </summary>
        private TabPage ac_tabPagobriRio;
        private TabPage ac_tabPageFollowUp;
        private SplitContainer ac_splitContainerStatusMain;
        private SplitContainer ac_splitContainerStatusResults;
        private TextBox ac_textBoxStartingCompetitors;
        private Label ac_labelStartingCompetitors;
        private ListView ac_listViewStatusSplitTimes;
        private Label ac_labelStatusSplitTimes;
        private ColumnHeader ac_columnHeaderPosition;
        private ColumnHeader ac_columnHeaderCategory;
        private ColumnHeader ac_columnHeaderName;
        private ColumnHeader ac_columnHeaderClub;
        private ColumnHeader ac_columnHeaderTime;
        private ColumnHeader ac_columnHeaderDifference;
        private ColumnHeader ac_columnHeaderTimePoint;
        private ListView ac_listViewStatusFinishLine;
        private Label ac_labelStatusFinishLine;
        private ColumnHeader ac_columnHeaderFinishPosition;
        private ColumnHeader ac_columnHeaderFinishCategory;
        private ColumnHeader ac_columnHeaderFinishName;
        private ColumnHeader ac_columnHeaderFinishClub;
        private ColumnHeader ac_columnHeaderFinishTime;
        private ColumnHeader ac_columnHeaderFinishDifference;
        private SplitContainer ac_splitContainerResults;
        private ComboBox ac_comboBoxResultsCategory1;
        private Label ac_labelResultsCategory1;
        private ComboBox ac_comboBoxResultsTimepoint1;
        private Label ac_labelResultsTimepoint1;
        private TextBox ac_textBoxResults1;
        private ComboBox ac_comboBoxResultsCategory2;
        private Label ac_labelResultsCategory2;
        private TextBox ac_textBoxResults2;
        private ComboBox ac_comboBoxResultsTimepoint2;
        private Label ac_labelResultsTimepoint2;
        private TabPage ac_tabPageStartList;
        private ComboBox ac_comboBoxStartlist;
        private Label ac_labelStartlist;
        private TextBox ac_textBoxStartlist;
        private CheckBox ac_checkBoxFullScreen;
        private ColumnHeader ac_columnHeaderFinishExecution;
        private TabPage ac_tabPageSummary;
        private ListView ac_listViewSummary;
        private ColumnHeader ac_columnHeaderSummaryCategory;
        private ColumnHeader ac_columnHeaderSummaryTotal;
        private ColumnHeader ac_columnHeaderSummaryFinished;
        private Button ac_buttonClearEvents;
        private Label ac_labelCompNo;
        private TextBox ac_textBoxCompetitorName;
        private Label ac_labelName;
        private TextBox ac_textBoxCompNo;
        /// <summary>
        /// Context menu of the split time list; its single item follows the selected row's
        /// competitor.
        /// </summary>
        private ContextMenuStrip ac_contextMenuStrip;
        private ToolStripMenuItem ac_toolStripMenuItemFollow;
        private CheckBox ac_checkBoxFollow;
        private ListBox ac_listBoxCompetitors;
        private Button ac_buttonSearch;
        private RichTextBox ac_richTextBoxFollow;
        private ComboBox ac_comboBoxCategories;
        private Label ac_labelCategory;
        private ColumnHeader ac_columnHeaderSummaryAwards;
        private ComboBox ac_comboBoxCourse1;
        private Label ac_labelCourse1;
        private ComboBox ac_comboBoxCourse2;
        private Label ac_labelCourse2;

        /// <summary>
        /// Disposes the component container along with the base control; worker threads are stopped
        /// by TurnClientOff, not here.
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
        /// Creates the five tabs (events, results, follow-up, start list and summary) with their
        /// lists, panes and search inputs, and sets the initial label texts, sizes and anchors. It
        /// also wires every event handler above. Layout is suspended while the controls are built
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ac_tabControlMain = new System.Windows.Forms.TabControl();
            this.ac_tabPageStatus = new System.Windows.Forms.TabPage();
            this.ac_buttonClearEvents = new System.Windows.Forms.Button();
            this.ac_checkBoxFullScreen = new System.Windows.Forms.CheckBox();
            this.ac_splitContainerStatusMain = new System.Windows.Forms.SplitContainer();
            this.ac_splitContainerStatusResults = new System.Windows.Forms.SplitContainer();
            this.ac_listViewStatusFinishLine = new System.Windows.Forms.ListView();
            this.ac_columnHeaderFinishPosition = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishCategory = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishName = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishClub = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishTime = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishDifference = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderFinishExecution = new System.Windows.Forms.ColumnHeader();
            this.ac_labelStatusFinishLine = new System.Windows.Forms.Label();
            this.ac_listViewStatusSplitTimes = new System.Windows.Forms.ListView();
            this.ac_columnHeaderPosition = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderTimePoint = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderCategory = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderClub = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderDifference = new System.Windows.Forms.ColumnHeader();
            this.ac_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ac_toolStripMenuItemFollow = new System.Windows.Forms.ToolStripMenuItem();
            this.ac_labelStatusSplitTimes = new System.Windows.Forms.Label();
            this.ac_textBoxStartingCompetitors = new System.Windows.Forms.TextBox();
            this.ac_labelStartingCompetitors = new System.Windows.Forms.Label();
            this.ac_tabPagobriRio = new System.Windows.Forms.TabPage();
            this.ac_splitContainerResults = new System.Windows.Forms.SplitContainer();
            this.ac_comboBoxCourse1 = new System.Windows.Forms.ComboBox();
            this.ac_labelCourse1 = new System.Windows.Forms.Label();
            this.ac_textBoxResults1 = new System.Windows.Forms.TextBox();
            this.ac_comboBoxResultsTimepoint1 = new System.Windows.Forms.ComboBox();
            this.ac_labelResultsTimepoint1 = new System.Windows.Forms.Label();
            this.ac_comboBoxResultsCategory1 = new System.Windows.Forms.ComboBox();
            this.ac_labelResultsCategory1 = new System.Windows.Forms.Label();
            this.ac_comboBoxCourse2 = new System.Windows.Forms.ComboBox();
            this.ac_labelCourse2 = new System.Windows.Forms.Label();
            this.ac_textBoxResults2 = new System.Windows.Forms.TextBox();
            this.ac_comboBoxResultsTimepoint2 = new System.Windows.Forms.ComboBox();
            this.ac_labelResultsTimepoint2 = new System.Windows.Forms.Label();
            this.ac_comboBoxResultsCategory2 = new System.Windows.Forms.ComboBox();
            this.ac_labelResultsCategory2 = new System.Windows.Forms.Label();
            this.ac_tabPageFollowUp = new System.Windows.Forms.TabPage();
            this.ac_comboBoxCategories = new System.Windows.Forms.ComboBox();
            this.ac_labelCategory = new System.Windows.Forms.Label();
            this.ac_richTextBoxFollow = new System.Windows.Forms.RichTextBox();
            this.ac_checkBoxFollow = new System.Windows.Forms.CheckBox();
            this.ac_listBoxCompetitors = new System.Windows.Forms.ListBox();
            this.ac_buttonSearch = new System.Windows.Forms.Button();
            this.ac_textBoxCompetitorName = new System.Windows.Forms.TextBox();
            this.ac_labelName = new System.Windows.Forms.Label();
            this.ac_textBoxCompNo = new System.Windows.Forms.TextBox();
            this.ac_labelCompNo = new System.Windows.Forms.Label();
            this.ac_tabPageStartList = new System.Windows.Forms.TabPage();
            this.ac_textBoxStartlist = new System.Windows.Forms.TextBox();
            this.ac_comboBoxStartlist = new System.Windows.Forms.ComboBox();
            this.ac_labelStartlist = new System.Windows.Forms.Label();
            this.ac_tabPageSummary = new System.Windows.Forms.TabPage();
            this.ac_listViewSummary = new System.Windows.Forms.ListView();
            this.ac_columnHeaderSummaryCategory = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderSummaryTotal = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderSummaryFinished = new System.Windows.Forms.ColumnHeader();
            this.ac_columnHeaderSummaryAwards = new System.Windows.Forms.ColumnHeader();
            this.ac_tabControlMain.SuspendLayout();
            this.ac_tabPageStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusMain)).BeginInit();
            this.ac_splitContainerStatusMain.Panel1.SuspendLayout();
            this.ac_splitContainerStatusMain.Panel2.SuspendLayout();
            this.ac_splitContainerStatusMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusResults)).BeginInit();
            this.ac_splitContainerStatusResults.Panel1.SuspendLayout();
            this.ac_splitContainerStatusResults.Panel2.SuspendLayout();
            this.ac_splitContainerStatusResults.SuspendLayout();
            this.ac_contextMenuStrip.SuspendLayout();
            this.ac_tabPagobriRio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerResults)).BeginInit();
            this.ac_splitContainerResults.Panel1.SuspendLayout();
            this.ac_splitContainerResults.Panel2.SuspendLayout();
            this.ac_splitContainerResults.SuspendLayout();
            this.ac_tabPageFollowUp.SuspendLayout();
            this.ac_tabPageStartList.SuspendLayout();
            this.ac_tabPageSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // ac_tabControlMain
            // 
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageStatus);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPagobriRio);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageFollowUp);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageStartList);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageSummary);
            this.ac_tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.ac_tabControlMain.Name = "ac_tabControlMain";
            this.ac_tabControlMain.SelectedIndex = 0;
            this.ac_tabControlMain.Size = new System.Drawing.Size(700, 307);
            this.ac_tabControlMain.TabIndex = 0;
            // 
            // ac_tabPageStatus
            // 
            this.ac_tabPageStatus.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageStatus.Controls.Add(this.ac_buttonClearEvents);
            this.ac_tabPageStatus.Controls.Add(this.ac_checkBoxFullScreen);
            this.ac_tabPageStatus.Controls.Add(this.ac_splitContainerStatusMain);
            this.ac_tabPageStatus.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageStatus.Name = "ac_tabPageStatus";
            this.ac_tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageStatus.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageStatus.TabIndex = 0;
            this.ac_tabPageStatus.Text = "Tapahtumat";
            // 
            // ac_buttonClearEvents
            // 
            this.ac_buttonClearEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_buttonClearEvents.Location = new System.Drawing.Point(485, 246);
            this.ac_buttonClearEvents.Name = "ac_buttonClearEvents";
            this.ac_buttonClearEvents.Size = new System.Drawing.Size(199, 26);
            this.ac_buttonClearEvents.TabIndex = 2;
            this.ac_buttonClearEvents.Text = "Tyhjennä tapahtumat";
            this.ac_buttonClearEvents.UseVisualStyleBackColor = true;
            this.ac_buttonClearEvents.Click += new System.EventHandler(this.ac_buttonClearEvents_Click);
            // 
            // ac_checkBoxFullScreen
            // 
            this.ac_checkBoxFullScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ac_checkBoxFullScreen.AutoSize = true;
            this.ac_checkBoxFullScreen.Location = new System.Drawing.Point(3, 255);
            this.ac_checkBoxFullScreen.MinimumSize = new System.Drawing.Size(400, 0);
            this.ac_checkBoxFullScreen.Name = "ac_checkBoxFullScreen";
            this.ac_checkBoxFullScreen.Size = new System.Drawing.Size(400, 20);
            this.ac_checkBoxFullScreen.TabIndex = 1;
            this.ac_checkBoxFullScreen.Text = "Koko ikkunan tila käyttöön";
            this.ac_checkBoxFullScreen.UseVisualStyleBackColor = true;
            this.ac_checkBoxFullScreen.CheckedChanged += new System.EventHandler(this.ac_checkBoxFullScreen_CheckedChanged);
            // 
            // ac_splitContainerStatusMain
            // 
            this.ac_splitContainerStatusMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_splitContainerStatusMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerStatusMain.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerStatusMain.Name = "ac_splitContainerStatusMain";
            this.ac_splitContainerStatusMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerStatusMain.Panel1
            // 
            this.ac_splitContainerStatusMain.Panel1.Controls.Add(this.ac_splitContainerStatusResults);
            this.ac_splitContainerStatusMain.Panel1MinSize = 1;
            // 
            // ac_splitContainerStatusMain.Panel2
            // 
            this.ac_splitContainerStatusMain.Panel2.Controls.Add(this.ac_textBoxStartingCompetitors);
            this.ac_splitContainerStatusMain.Panel2.Controls.Add(this.ac_labelStartingCompetitors);
            this.ac_splitContainerStatusMain.Panel2MinSize = 1;
            this.ac_splitContainerStatusMain.Size = new System.Drawing.Size(686, 237);
            this.ac_splitContainerStatusMain.SplitterDistance = 154;
            this.ac_splitContainerStatusMain.TabIndex = 0;
            // 
            // ac_splitContainerStatusResults
            // 
            this.ac_splitContainerStatusResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerStatusResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerStatusResults.Location = new System.Drawing.Point(0, 0);
            this.ac_splitContainerStatusResults.Name = "ac_splitContainerStatusResults";
            this.ac_splitContainerStatusResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerStatusResults.Panel1
            // 
            this.ac_splitContainerStatusResults.Panel1.Controls.Add(this.ac_listViewStatusFinishLine);
            this.ac_splitContainerStatusResults.Panel1.Controls.Add(this.ac_labelStatusFinishLine);
            this.ac_splitContainerStatusResults.Panel1MinSize = 1;
            // 
            // ac_splitContainerStatusResults.Panel2
            // 
            this.ac_splitContainerStatusResults.Panel2.Controls.Add(this.ac_listViewStatusSplitTimes);
            this.ac_splitContainerStatusResults.Panel2.Controls.Add(this.ac_labelStatusSplitTimes);
            this.ac_splitContainerStatusResults.Panel2MinSize = 1;
            this.ac_splitContainerStatusResults.Size = new System.Drawing.Size(686, 154);
            this.ac_splitContainerStatusResults.SplitterDistance = 77;
            this.ac_splitContainerStatusResults.TabIndex = 0;
            // 
            // ac_listViewStatusFinishLine
            // 
            this.ac_listViewStatusFinishLine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_listViewStatusFinishLine.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ac_columnHeaderFinishPosition,
            this.ac_columnHeaderFinishCategory,
            this.ac_columnHeaderFinishName,
            this.ac_columnHeaderFinishClub,
            this.ac_columnHeaderFinishTime,
            this.ac_columnHeaderFinishDifference,
            this.ac_columnHeaderFinishExecution});
            this.ac_listViewStatusFinishLine.FullRowSelect = true;
            this.ac_listViewStatusFinishLine.GridLines = true;
            this.ac_listViewStatusFinishLine.Location = new System.Drawing.Point(6, 19);
            this.ac_listViewStatusFinishLine.MultiSelect = false;
            this.ac_listViewStatusFinishLine.Name = "ac_listViewStatusFinishLine";
            this.ac_listViewStatusFinishLine.Size = new System.Drawing.Size(673, 51);
            this.ac_listViewStatusFinishLine.TabIndex = 1;
            this.ac_listViewStatusFinishLine.UseCompatibleStateImageBehavior = false;
            this.ac_listViewStatusFinishLine.View = System.Windows.Forms.View.Details;
            this.ac_listViewStatusFinishLine.DoubleClick += new System.EventHandler(this.ac_listViewStatusFinishLine_DoubleClick);
            // 
            // ac_columnHeaderFinishPosition
            // 
            this.ac_columnHeaderFinishPosition.Text = "Sijoitus";
            this.ac_columnHeaderFinishPosition.Width = 80;
            // 
            // ac_columnHeaderFinishCategory
            // 
            this.ac_columnHeaderFinishCategory.Text = "Sarja";
            this.ac_columnHeaderFinishCategory.Width = 100;
            // 
            // ac_columnHeaderFinishName
            // 
            this.ac_columnHeaderFinishName.Text = "Nimi";
            this.ac_columnHeaderFinishName.Width = 225;
            // 
            // ac_columnHeaderFinishClub
            // 
            this.ac_columnHeaderFinishClub.Text = "Seura";
            this.ac_columnHeaderFinishClub.Width = 125;
            // 
            // ac_columnHeaderFinishTime
            // 
            this.ac_columnHeaderFinishTime.Text = "Aika";
            this.ac_columnHeaderFinishTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderFinishTime.Width = 140;
            // 
            // ac_columnHeaderFinishDifference
            // 
            this.ac_columnHeaderFinishDifference.Text = "Ero kärkeen";
            this.ac_columnHeaderFinishDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderFinishDifference.Width = 140;
            // 
            // ac_columnHeaderFinishExecution
            // 
            this.ac_columnHeaderFinishExecution.Text = "Suoritus";
            this.ac_columnHeaderFinishExecution.Width = 100;
            // 
            // ac_labelStatusFinishLine
            // 
            this.ac_labelStatusFinishLine.AutoSize = true;
            this.ac_labelStatusFinishLine.Location = new System.Drawing.Point(3, 0);
            this.ac_labelStatusFinishLine.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelStatusFinishLine.Name = "ac_labelStatusFinishLine";
            this.ac_labelStatusFinishLine.Size = new System.Drawing.Size(200, 16);
            this.ac_labelStatusFinishLine.TabIndex = 0;
            this.ac_labelStatusFinishLine.Text = "Maali:";
            // 
            // ac_listViewStatusSplitTimes
            // 
            this.ac_listViewStatusSplitTimes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_listViewStatusSplitTimes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ac_columnHeaderPosition,
            this.ac_columnHeaderTimePoint,
            this.ac_columnHeaderCategory,
            this.ac_columnHeaderName,
            this.ac_columnHeaderClub,
            this.ac_columnHeaderTime,
            this.ac_columnHeaderDifference});
            this.ac_listViewStatusSplitTimes.ContextMenuStrip = this.ac_contextMenuStrip;
            this.ac_listViewStatusSplitTimes.FullRowSelect = true;
            this.ac_listViewStatusSplitTimes.GridLines = true;
            this.ac_listViewStatusSplitTimes.Location = new System.Drawing.Point(6, 19);
            this.ac_listViewStatusSplitTimes.MultiSelect = false;
            this.ac_listViewStatusSplitTimes.Name = "ac_listViewStatusSplitTimes";
            this.ac_listViewStatusSplitTimes.Size = new System.Drawing.Size(673, 47);
            this.ac_listViewStatusSplitTimes.TabIndex = 1;
            this.ac_listViewStatusSplitTimes.UseCompatibleStateImageBehavior = false;
            this.ac_listViewStatusSplitTimes.View = System.Windows.Forms.View.Details;
            this.ac_listViewStatusSplitTimes.DoubleClick += new System.EventHandler(this.ac_listViewStatusSplitTimes_DoubleClick);
            // 
            // ac_columnHeaderPosition
            // 
            this.ac_columnHeaderPosition.Text = "Sijoitus";
            this.ac_columnHeaderPosition.Width = 90;
            // 
            // ac_columnHeaderTimePoint
            // 
            this.ac_columnHeaderTimePoint.Text = "Aikapiste";
            this.ac_columnHeaderTimePoint.Width = 80;
            // 
            // ac_columnHeaderCategory
            // 
            this.ac_columnHeaderCategory.Text = "Sarja";
            this.ac_columnHeaderCategory.Width = 90;
            // 
            // ac_columnHeaderName
            // 
            this.ac_columnHeaderName.Text = "Nimi";
            this.ac_columnHeaderName.Width = 205;
            // 
            // ac_columnHeaderClub
            // 
            this.ac_columnHeaderClub.Text = "Seura";
            this.ac_columnHeaderClub.Width = 105;
            // 
            // ac_columnHeaderTime
            // 
            this.ac_columnHeaderTime.Text = "Aika";
            this.ac_columnHeaderTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderTime.Width = 90;
            // 
            // ac_columnHeaderDifference
            // 
            this.ac_columnHeaderDifference.Text = "Ero kärkeen";
            this.ac_columnHeaderDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderDifference.Width = 100;
            // 
            // ac_contextMenuStrip
            // 
            this.ac_contextMenuStrip.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ac_toolStripMenuItemFollow});
            this.ac_contextMenuStrip.Name = "ac_contextMenuStrip";
            this.ac_contextMenuStrip.ShowImageMargin = false;
            this.ac_contextMenuStrip.Size = new System.Drawing.Size(111, 26);
            // 
            // ac_toolStripMenuItemFollow
            // 
            this.ac_toolStripMenuItemFollow.Name = "ac_toolStripMenuItemFollow";
            this.ac_toolStripMenuItemFollow.Size = new System.Drawing.Size(110, 22);
            this.ac_toolStripMenuItemFollow.Text = "Seuraa";
            this.ac_toolStripMenuItemFollow.Click += new System.EventHandler(this.ac_toolStripMenuItemFollow_Click);
            // 
            // ac_labelStatusSplitTimes
            // 
            this.ac_labelStatusSplitTimes.AutoSize = true;
            this.ac_labelStatusSplitTimes.Location = new System.Drawing.Point(3, 0);
            this.ac_labelStatusSplitTimes.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelStatusSplitTimes.Name = "ac_labelStatusSplitTimes";
            this.ac_labelStatusSplitTimes.Size = new System.Drawing.Size(200, 16);
            this.ac_labelStatusSplitTimes.TabIndex = 0;
            this.ac_labelStatusSplitTimes.Text = "Väliajat:";
            // 
            // ac_textBoxStartingCompetitors
            // 
            this.ac_textBoxStartingCompetitors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_textBoxStartingCompetitors.BackColor = System.Drawing.Color.White;
            this.ac_textBoxStartingCompetitors.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxStartingCompetitors.Location = new System.Drawing.Point(3, 19);
            this.ac_textBoxStartingCompetitors.Multiline = true;
            this.ac_textBoxStartingCompetitors.Name = "ac_textBoxStartingCompetitors";
            this.ac_textBoxStartingCompetitors.ReadOnly = true;
            this.ac_textBoxStartingCompetitors.Size = new System.Drawing.Size(676, 53);
            this.ac_textBoxStartingCompetitors.TabIndex = 1;
            this.ac_textBoxStartingCompetitors.WordWrap = false;
            // 
            // ac_labelStartingCompetitors
            // 
            this.ac_labelStartingCompetitors.AutoSize = true;
            this.ac_labelStartingCompetitors.Location = new System.Drawing.Point(3, 0);
            this.ac_labelStartingCompetitors.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelStartingCompetitors.Name = "ac_labelStartingCompetitors";
            this.ac_labelStartingCompetitors.Size = new System.Drawing.Size(200, 16);
            this.ac_labelStartingCompetitors.TabIndex = 0;
            this.ac_labelStartingCompetitors.Text = "Lähdössä:";
            // 
            // ac_tabPagobriRio
            // 
            this.ac_tabPagobriRio.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPagobriRio.Controls.Add(this.ac_splitContainerResults);
            this.ac_tabPagobriRio.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPagobriRio.Name = "ac_tabPagobriRio";
            this.ac_tabPagobriRio.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPagobriRio.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPagobriRio.TabIndex = 1;
            this.ac_tabPagobriRio.Text = "Tulokset";
            // 
            // ac_splitContainerResults
            // 
            this.ac_splitContainerResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerResults.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerResults.Name = "ac_splitContainerResults";
            this.ac_splitContainerResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerResults.Panel1
            // 
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxCourse1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelCourse1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_textBoxResults1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxResultsTimepoint1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelResultsTimepoint1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxResultsCategory1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelResultsCategory1);
            // 
            // ac_splitContainerResults.Panel2
            // 
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxCourse2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelCourse2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_textBoxResults2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxResultsTimepoint2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelResultsTimepoint2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxResultsCategory2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelResultsCategory2);
            this.ac_splitContainerResults.Size = new System.Drawing.Size(686, 272);
            this.ac_splitContainerResults.SplitterDistance = 132;
            this.ac_splitContainerResults.TabIndex = 0;
            // 
            // ac_comboBoxCourse1
            // 
            this.ac_comboBoxCourse1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxCourse1.FormattingEnabled = true;
            this.ac_comboBoxCourse1.Location = new System.Drawing.Point(543, 0);
            this.ac_comboBoxCourse1.Name = "ac_comboBoxCourse1";
            this.ac_comboBoxCourse1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxCourse1.TabIndex = 6;
            this.ac_comboBoxCourse1.Visible = false;
            this.ac_comboBoxCourse1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCourse1_SelectedIndexChanged);
            // 
            // ac_labelCourse1
            // 
            this.ac_labelCourse1.AutoSize = true;
            this.ac_labelCourse1.Location = new System.Drawing.Point(447, 3);
            this.ac_labelCourse1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelCourse1.Name = "ac_labelCourse1";
            this.ac_labelCourse1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelCourse1.TabIndex = 5;
            this.ac_labelCourse1.Text = "Rata:";
            this.ac_labelCourse1.Visible = false;
            // 
            // ac_textBoxResults1
            // 
            this.ac_textBoxResults1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_textBoxResults1.BackColor = System.Drawing.Color.White;
            this.ac_textBoxResults1.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxResults1.Location = new System.Drawing.Point(3, 30);
            this.ac_textBoxResults1.Multiline = true;
            this.ac_textBoxResults1.Name = "ac_textBoxResults1";
            this.ac_textBoxResults1.ReadOnly = true;
            this.ac_textBoxResults1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxResults1.Size = new System.Drawing.Size(676, 95);
            this.ac_textBoxResults1.TabIndex = 4;
            this.ac_textBoxResults1.WordWrap = false;
            // 
            // ac_comboBoxResultsTimepoint1
            // 
            this.ac_comboBoxResultsTimepoint1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsTimepoint1.FormattingEnabled = true;
            this.ac_comboBoxResultsTimepoint1.Location = new System.Drawing.Point(320, 0);
            this.ac_comboBoxResultsTimepoint1.Name = "ac_comboBoxResultsTimepoint1";
            this.ac_comboBoxResultsTimepoint1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsTimepoint1.TabIndex = 3;
            this.ac_comboBoxResultsTimepoint1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsTimepoint1_SelectedIndexChanged);
            // 
            // ac_labelResultsTimepoint1
            // 
            this.ac_labelResultsTimepoint1.AutoSize = true;
            this.ac_labelResultsTimepoint1.Location = new System.Drawing.Point(224, 3);
            this.ac_labelResultsTimepoint1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsTimepoint1.Name = "ac_labelResultsTimepoint1";
            this.ac_labelResultsTimepoint1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsTimepoint1.TabIndex = 2;
            this.ac_labelResultsTimepoint1.Text = "Aikapiste:";
            // 
            // ac_comboBoxResultsCategory1
            // 
            this.ac_comboBoxResultsCategory1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsCategory1.FormattingEnabled = true;
            this.ac_comboBoxResultsCategory1.Location = new System.Drawing.Point(98, 0);
            this.ac_comboBoxResultsCategory1.Name = "ac_comboBoxResultsCategory1";
            this.ac_comboBoxResultsCategory1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsCategory1.TabIndex = 1;
            this.ac_comboBoxResultsCategory1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsCategory1_SelectedIndexChanged);
            // 
            // ac_labelResultsCategory1
            // 
            this.ac_labelResultsCategory1.AutoSize = true;
            this.ac_labelResultsCategory1.Location = new System.Drawing.Point(3, 3);
            this.ac_labelResultsCategory1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsCategory1.Name = "ac_labelResultsCategory1";
            this.ac_labelResultsCategory1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsCategory1.TabIndex = 0;
            this.ac_labelResultsCategory1.Text = "Sarja:";
            // 
            // ac_comboBoxCourse2
            // 
            this.ac_comboBoxCourse2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxCourse2.FormattingEnabled = true;
            this.ac_comboBoxCourse2.Location = new System.Drawing.Point(543, 0);
            this.ac_comboBoxCourse2.Name = "ac_comboBoxCourse2";
            this.ac_comboBoxCourse2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxCourse2.TabIndex = 6;
            this.ac_comboBoxCourse2.Visible = false;
            this.ac_comboBoxCourse2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCourse2_SelectedIndexChanged);
            // 
            // ac_labelCourse2
            // 
            this.ac_labelCourse2.AutoSize = true;
            this.ac_labelCourse2.Location = new System.Drawing.Point(447, 3);
            this.ac_labelCourse2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelCourse2.Name = "ac_labelCourse2";
            this.ac_labelCourse2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelCourse2.TabIndex = 5;
            this.ac_labelCourse2.Text = "Rata:";
            this.ac_labelCourse2.Visible = false;
            // 
            // ac_textBoxResults2
            // 
            this.ac_textBoxResults2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_textBoxResults2.BackColor = System.Drawing.Color.White;
            this.ac_textBoxResults2.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxResults2.Location = new System.Drawing.Point(3, 30);
            this.ac_textBoxResults2.Multiline = true;
            this.ac_textBoxResults2.Name = "ac_textBoxResults2";
            this.ac_textBoxResults2.ReadOnly = true;
            this.ac_textBoxResults2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxResults2.Size = new System.Drawing.Size(678, 99);
            this.ac_textBoxResults2.TabIndex = 4;
            this.ac_textBoxResults2.WordWrap = false;
            // 
            // ac_comboBoxResultsTimepoint2
            // 
            this.ac_comboBoxResultsTimepoint2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsTimepoint2.FormattingEnabled = true;
            this.ac_comboBoxResultsTimepoint2.Location = new System.Drawing.Point(320, 0);
            this.ac_comboBoxResultsTimepoint2.Name = "ac_comboBoxResultsTimepoint2";
            this.ac_comboBoxResultsTimepoint2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsTimepoint2.TabIndex = 3;
            this.ac_comboBoxResultsTimepoint2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsTimepoint2_SelectedIndexChanged);
            // 
            // ac_labelResultsTimepoint2
            // 
            this.ac_labelResultsTimepoint2.AutoSize = true;
            this.ac_labelResultsTimepoint2.Location = new System.Drawing.Point(224, 3);
            this.ac_labelResultsTimepoint2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsTimepoint2.Name = "ac_labelResultsTimepoint2";
            this.ac_labelResultsTimepoint2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsTimepoint2.TabIndex = 2;
            this.ac_labelResultsTimepoint2.Text = "Aikapiste:";
            // 
            // ac_comboBoxResultsCategory2
            // 
            this.ac_comboBoxResultsCategory2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsCategory2.FormattingEnabled = true;
            this.ac_comboBoxResultsCategory2.Location = new System.Drawing.Point(98, 0);
            this.ac_comboBoxResultsCategory2.Name = "ac_comboBoxResultsCategory2";
            this.ac_comboBoxResultsCategory2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsCategory2.TabIndex = 1;
            this.ac_comboBoxResultsCategory2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsCategory2_SelectedIndexChanged);
            // 
            // ac_labelResultsCategory2
            // 
            this.ac_labelResultsCategory2.AutoSize = true;
            this.ac_labelResultsCategory2.Location = new System.Drawing.Point(3, 3);
            this.ac_labelResultsCategory2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsCategory2.Name = "ac_labelResultsCategory2";
            this.ac_labelResultsCategory2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsCategory2.TabIndex = 0;
            this.ac_labelResultsCategory2.Text = "Sarja:";
            // 
            // ac_tabPageFollowUp
            // 
            this.ac_tabPageFollowUp.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageFollowUp.Controls.Add(this.ac_comboBoxCategories);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelCategory);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_richTextBoxFollow);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_checkBoxFollow);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_listBoxCompetitors);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_buttonSearch);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_textBoxCompetitorName);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelName);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_textBoxCompNo);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelCompNo);
            this.ac_tabPageFollowUp.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageFollowUp.Name = "ac_tabPageFollowUp";
            this.ac_tabPageFollowUp.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageFollowUp.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageFollowUp.TabIndex = 2;
            this.ac_tabPageFollowUp.Text = "Seuranta";
            // 
            // ac_comboBoxCategories
            // 
            this.ac_comboBoxCategories.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.ac_comboBoxCategories.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.ac_comboBoxCategories.FormattingEnabled = true;
            this.ac_comboBoxCategories.Location = new System.Drawing.Point(9, 22);
            this.ac_comboBoxCategories.Name = "ac_comboBoxCategories";
            this.ac_comboBoxCategories.Size = new System.Drawing.Size(94, 24);
            this.ac_comboBoxCategories.TabIndex = 1;
            this.ac_comboBoxCategories.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCategories_SelectedIndexChanged);
            this.ac_comboBoxCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ac_comboBoxCategories_KeyDown);
            // 
            // ac_labelCategory
            // 
            this.ac_labelCategory.AutoSize = true;
            this.ac_labelCategory.Location = new System.Drawing.Point(6, 3);
            this.ac_labelCategory.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelCategory.Name = "ac_labelCategory";
            this.ac_labelCategory.Size = new System.Drawing.Size(200, 16);
            this.ac_labelCategory.TabIndex = 0;
            this.ac_labelCategory.Text = "Sarja:";
            // 
            // ac_richTextBoxFollow
            // 
            this.ac_richTextBoxFollow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_richTextBoxFollow.BackColor = System.Drawing.Color.White;
            this.ac_richTextBoxFollow.Cursor = System.Windows.Forms.Cursors.Default;
            this.ac_richTextBoxFollow.DetectUrls = false;
            this.ac_richTextBoxFollow.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_richTextBoxFollow.Location = new System.Drawing.Point(9, 170);
            this.ac_richTextBoxFollow.Name = "ac_richTextBoxFollow";
            this.ac_richTextBoxFollow.ReadOnly = true;
            this.ac_richTextBoxFollow.Size = new System.Drawing.Size(677, 102);
            this.ac_richTextBoxFollow.TabIndex = 9;
            this.ac_richTextBoxFollow.Text = "";
            this.ac_richTextBoxFollow.WordWrap = false;
            // 
            // ac_checkBoxFollow
            // 
            this.ac_checkBoxFollow.AutoSize = true;
            this.ac_checkBoxFollow.Location = new System.Drawing.Point(278, 143);
            this.ac_checkBoxFollow.MinimumSize = new System.Drawing.Size(400, 0);
            this.ac_checkBoxFollow.Name = "ac_checkBoxFollow";
            this.ac_checkBoxFollow.Size = new System.Drawing.Size(400, 17);
            this.ac_checkBoxFollow.TabIndex = 8;
            this.ac_checkBoxFollow.Text = "Seuraa valittua kilpailijaa";
            this.ac_checkBoxFollow.UseVisualStyleBackColor = true;
            this.ac_checkBoxFollow.CheckedChanged += new System.EventHandler(this.ac_checkBoxFollow_CheckedChanged);
            // 
            // ac_listBoxCompetitors
            // 
            this.ac_listBoxCompetitors.FormattingEnabled = true;
            this.ac_listBoxCompetitors.ItemHeight = 16;
            this.ac_listBoxCompetitors.Location = new System.Drawing.Point(278, 6);
            this.ac_listBoxCompetitors.Name = "ac_listBoxCompetitors";
            this.ac_listBoxCompetitors.Size = new System.Drawing.Size(367, 132);
            this.ac_listBoxCompetitors.TabIndex = 7;
            // 
            // ac_buttonSearch
            // 
            this.ac_buttonSearch.Location = new System.Drawing.Point(75, 140);
            this.ac_buttonSearch.Name = "ac_buttonSearch";
            this.ac_buttonSearch.Size = new System.Drawing.Size(97, 25);
            this.ac_buttonSearch.TabIndex = 6;
            this.ac_buttonSearch.Text = "Etsi";
            this.ac_buttonSearch.UseVisualStyleBackColor = true;
            this.ac_buttonSearch.Click += new System.EventHandler(this.ac_buttonSearch_Click);
            // 
            // ac_textBoxCompetitorName
            // 
            this.ac_textBoxCompetitorName.Location = new System.Drawing.Point(9, 112);
            this.ac_textBoxCompetitorName.Name = "ac_textBoxCompetitorName";
            this.ac_textBoxCompetitorName.Size = new System.Drawing.Size(241, 22);
            this.ac_textBoxCompetitorName.TabIndex = 5;
            this.ac_textBoxCompetitorName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ac_textBoxCompetitorName_KeyPress);
            this.ac_textBoxCompetitorName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ac_textBoxCompetitorName_KeyUp);
            // 
            // ac_labelName
            // 
            this.ac_labelName.AutoSize = true;
            this.ac_labelName.Location = new System.Drawing.Point(6, 94);
            this.ac_labelName.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelName.Name = "ac_labelName";
            this.ac_labelName.Size = new System.Drawing.Size(200, 16);
            this.ac_labelName.TabIndex = 4;
            this.ac_labelName.Text = "Nimi:";
            // 
            // ac_textBoxCompNo
            // 
            this.ac_textBoxCompNo.Location = new System.Drawing.Point(9, 68);
            this.ac_textBoxCompNo.Name = "ac_textBoxCompNo";
            this.ac_textBoxCompNo.Size = new System.Drawing.Size(94, 22);
            this.ac_textBoxCompNo.TabIndex = 3;
            this.ac_textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ac_textBoxCompNo_KeyPress);
            this.ac_textBoxCompNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ac_textBoxCompNo_KeyUp);
            // 
            // ac_labelCompNo
            // 
            this.ac_labelCompNo.AutoSize = true;
            this.ac_labelCompNo.Location = new System.Drawing.Point(6, 50);
            this.ac_labelCompNo.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelCompNo.Name = "ac_labelCompNo";
            this.ac_labelCompNo.Size = new System.Drawing.Size(200, 16);
            this.ac_labelCompNo.TabIndex = 2;
            this.ac_labelCompNo.Text = "Kilp.no:";
            // 
            // ac_tabPageStartList
            // 
            this.ac_tabPageStartList.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageStartList.Controls.Add(this.ac_textBoxStartlist);
            this.ac_tabPageStartList.Controls.Add(this.ac_comboBoxStartlist);
            this.ac_tabPageStartList.Controls.Add(this.ac_labelStartlist);
            this.ac_tabPageStartList.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageStartList.Name = "ac_tabPageStartList";
            this.ac_tabPageStartList.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageStartList.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageStartList.TabIndex = 3;
            this.ac_tabPageStartList.Text = "Lähtölista";
            // 
            // ac_textBoxStartlist
            // 
            this.ac_textBoxStartlist.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ac_textBoxStartlist.BackColor = System.Drawing.Color.White;
            this.ac_textBoxStartlist.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxStartlist.Location = new System.Drawing.Point(6, 30);
            this.ac_textBoxStartlist.Multiline = true;
            this.ac_textBoxStartlist.Name = "ac_textBoxStartlist";
            this.ac_textBoxStartlist.ReadOnly = true;
            this.ac_textBoxStartlist.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxStartlist.Size = new System.Drawing.Size(680, 242);
            this.ac_textBoxStartlist.TabIndex = 2;
            this.ac_textBoxStartlist.WordWrap = false;
            // 
            // ac_comboBoxStartlist
            // 
            this.ac_comboBoxStartlist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxStartlist.FormattingEnabled = true;
            this.ac_comboBoxStartlist.Location = new System.Drawing.Point(112, 0);
            this.ac_comboBoxStartlist.Name = "ac_comboBoxStartlist";
            this.ac_comboBoxStartlist.Size = new System.Drawing.Size(206, 24);
            this.ac_comboBoxStartlist.TabIndex = 1;
            this.ac_comboBoxStartlist.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxStartlist_SelectedIndexChanged);
            // 
            // ac_labelStartlist
            // 
            this.ac_labelStartlist.AutoSize = true;
            this.ac_labelStartlist.Location = new System.Drawing.Point(6, 3);
            this.ac_labelStartlist.MinimumSize = new System.Drawing.Size(100, 0);
            this.ac_labelStartlist.Name = "ac_labelStartlist";
            this.ac_labelStartlist.Size = new System.Drawing.Size(100, 16);
            this.ac_labelStartlist.TabIndex = 0;
            this.ac_labelStartlist.Text = "Lähtölista:";
            // 
            // ac_tabPageSummary
            // 
            this.ac_tabPageSummary.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageSummary.Controls.Add(this.ac_listViewSummary);
            this.ac_tabPageSummary.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageSummary.Name = "ac_tabPageSummary";
            this.ac_tabPageSummary.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageSummary.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageSummary.TabIndex = 4;
            this.ac_tabPageSummary.Text = "Yhteenveto";
            // 
            // ac_listViewSummary
            // 
            this.ac_listViewSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ac_listViewSummary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ac_columnHeaderSummaryCategory,
            this.ac_columnHeaderSummaryTotal,
            this.ac_columnHeaderSummaryFinished,
            this.ac_columnHeaderSummaryAwards});
            this.ac_listViewSummary.FullRowSelect = true;
            this.ac_listViewSummary.GridLines = true;
            this.ac_listViewSummary.Location = new System.Drawing.Point(6, 6);
            this.ac_listViewSummary.Name = "ac_listViewSummary";
            this.ac_listViewSummary.Size = new System.Drawing.Size(497, 266);
            this.ac_listViewSummary.TabIndex = 0;
            this.ac_listViewSummary.UseCompatibleStateImageBehavior = false;
            this.ac_listViewSummary.View = System.Windows.Forms.View.Details;
            this.ac_listViewSummary.DoubleClick += new System.EventHandler(this.ac_listViewSummary_DoubleClick);
            // 
            // ac_columnHeaderSummaryCategory
            // 
            this.ac_columnHeaderSummaryCategory.Text = "Sarja";
            this.ac_columnHeaderSummaryCategory.Width = 120;
            // 
            // ac_columnHeaderSummaryTotal
            // 
            this.ac_columnHeaderSummaryTotal.Text = "Kilpailijoita";
            this.ac_columnHeaderSummaryTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryTotal.Width = 120;
            // 
            // ac_columnHeaderSummaryFinished
            // 
            this.ac_columnHeaderSummaryFinished.Text = "Maalissa";
            this.ac_columnHeaderSummaryFinished.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryFinished.Width = 120;
            // 
            // ac_columnHeaderSummaryAwards
            // 
            this.ac_columnHeaderSummaryAwards.Text = "Palkinnot";
            this.ac_columnHeaderSummaryAwards.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryAwards.Width = 100;
            // 
            // AnnouncerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ac_tabControlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "AnnouncerControl";
            this.Size = new System.Drawing.Size(700, 307);
            this.ac_tabControlMain.ResumeLayout(false);
            this.ac_tabPageStatus.ResumeLayout(false);
            this.ac_tabPageStatus.PerformLayout();
            this.ac_splitContainerStatusMain.Panel1.ResumeLayout(false);
            this.ac_splitContainerStatusMain.Panel2.ResumeLayout(false);
            this.ac_splitContainerStatusMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusMain)).EndInit();
            this.ac_splitContainerStatusMain.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel1.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel1.PerformLayout();
            this.ac_splitContainerStatusResults.Panel2.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusResults)).EndInit();
            this.ac_splitContainerStatusResults.ResumeLayout(false);
            this.ac_contextMenuStrip.ResumeLayout(false);
            this.ac_tabPagobriRio.ResumeLayout(false);
            this.ac_splitContainerResults.Panel1.ResumeLayout(false);
            this.ac_splitContainerResults.Panel1.PerformLayout();
            this.ac_splitContainerResults.Panel2.ResumeLayout(false);
            this.ac_splitContainerResults.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerResults)).EndInit();
            this.ac_splitContainerResults.ResumeLayout(false);
            this.ac_tabPageFollowUp.ResumeLayout(false);
            this.ac_tabPageFollowUp.PerformLayout();
            this.ac_tabPageStartList.ResumeLayout(false);
            this.ac_tabPageStartList.PerformLayout();
            this.ac_tabPageSummary.ResumeLayout(false);
            this.ResumeLayout(false);

        }

#endregion
    }
}
