/*
 * Loads the competition's status counts, competitor data and per-category result prints from the
 * competition database, then keeps them current while the client runs. Start registers a wakeup
 * setting for localhost on the configured port and begins listening. It builds the three data
 * sets, starts a background polling thread and returns cloned snapshots to the caller. A wakeup
 * signal only sets a flag. The polling thread sees the flag within about 100 ms, or after two idle
 * minutes, and runs DoDatabaseUpdated. That method drains the queued messages, sorts them by kind
 * and applies them to results, then competitor data, then category prints. It then recounts the
 * status if needed and hands copies of whatever changed to the observer and events to the optional
 * live feed. Separate static lock objects serialize the main writes to each shared structure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using ObriRio.CommunicationClasses;
using ObriRio.CommunicationClasses.DataContract;
using CompetitionStatus = ObriRio.CommunicationClasses.DataContract.CompetitionStatus;
using Results = ObriRio.CommunicationClasses.DataContract.Results;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WakeupServices;
using log4net;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// The thread, backup manager, local database creator and wakeup server are marked
    /// NonSerialized, so serializing an instance carries only the data fields, paths, flags and the
    /// wakeup id.
    /// </summary>
    [Serializable]
    public class DataHandler : ILogProvider
    {
        /// <summary>
        /// Static, so every DataHandler instance shares it. It is held while the competitor data
        /// reference is replaced in CreateLocalDb, and while DoDatabaseUpdated updates or rebuilds
        /// that data.
        /// </summary>
        public static object localDbLock = new object();
        /// <summary>
        /// Held only while CreateCompetitionStatus swaps in a freshly counted status object.
        /// </summary>
        public static object statusLock = new object();
        /// <summary>
        /// Guards the databaseUpdated flag, which the wakeup listener and the polling thread both
        /// touch through the DatabaseUpdated property.
        /// </summary>
        public static object updateLock = new object();
        /// <summary>
        /// Held around every structural change to the results dictionary and around each batch of
        /// print updates in DoDatabaseUpdated.
        /// </summary>
        public static object resultsLock = new object();
        public static object logLockObject = new object();
        /// <summary>
        /// Receiver for change notifications raised from the polling thread, not from the thread
        /// that called Start. Every call passes a new object built by ObjectCopier, Results or
        /// LocalDatabase rather than the handler's own fields.
        /// </summary>
        public interface IDataObserver
        {
            /// <summary>
            /// Raised only after a pass that handled a new result, an added person, or a category
            /// or course change, once the counts have been taken again.
            /// </summary>
            void NewCompetitionStatus(CompetitionStatus status);

            /// <summary>
            /// Raised when the competitor data's Updated value differs from the value read at the
            /// start of the pass.
            /// </summary>
            void NewLocalDatabase(LocalDatabase localDb);

            /// <summary>
            /// Raised with only those categories whose print timestamp grew during the pass, and
            /// only when at least one did.
            /// </summary>
            void NewResults(Results results);
        }

        // Poll database for updates every X millisec
        private const int UPDATE_POLL_INTERVAL = 100;

        /// <summary>
        /// Declared but logging in the shown methods goes through the static Log, which forwards to
        /// MainForm.Log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("DataHandler");
        /// <summary>
        /// Working copy of the competitor data, built by CreateLocalDb and changed in place by
        /// LocalDbUpdater, NewCompetitionNumber and the start-time rebuild. Its Updated value is
        /// the change marker that DoDatabaseUpdated compares.
        /// </summary>
        private LocalCompetitionData localDb;

        // All competitors
        private CompetitionStatus competitionStatus;

        // Results for all categories, indexed by category name
        private Dictionary<string, CategoryPrints> results;

        /// <summary>
        /// Background thread running the UpdateThread loop. It is created only after every initial
        /// load in Start has succeeded.
        /// </summary>
        [NonSerialized] private Thread updateThread;

        // Backup-Competition-Manager
        [NonSerialized] private BackupManager backupManager;
        /// <summary>
        /// Created in Start before the backup manager and before any database access. It receives
        /// this handler, and CreateLocalDb depends on it being set.
        /// </summary>
        [NonSerialized] private LocalDatabaseCreator localDbCreator;
        /// <summary>
        /// Listens on the configured port and calls Wakeup for each signal. Every failure path in
        /// Start after it starts listening stops it again.
        /// </summary>
        [NonSerialized] private WakeupServer wakeupServer;
        /// <summary>
        /// Passed to the BackupManager constructor in Start.
        /// </summary>
        private string backupLogFile = "";
        /// <summary>
        /// Passed through to the local database creator when the competitor data is built.
        /// </summary>
        private string applicationStartupPath = "";
        /// <summary>
        /// Pending-update flag. Wakeup sets it. The polling thread clears it just before running a
        /// pass.
        /// </summary>
        private bool databaseUpdated = false;
        /// <summary>
        /// Id returned when the wakeup setting is registered. GetAndRemoveMessages uses it to fetch
        /// and consume the messages queued for this handler.
        /// </summary>
        private int wakeupId;

        /// <summary>
        /// Lets the listener thread and the polling thread share the flag under updateLock. Neither
        /// accessor lets an exception escape while the lock is held.
        /// </summary>
        public bool DatabaseUpdated
        {
            get
            {
                // Copied inside the lock and returned after the lock is released, so the caller
                // never holds updateLock.
                bool value = false;
                Monitor.Enter(updateLock);
                try
                {
                    value = databaseUpdated;
                }
                catch { }
                finally
                {
                    Monitor.Exit(updateLock);
                }
                return (value);
            }
            set
            {
                Monitor.Enter(updateLock);
                try
                {
                    databaseUpdated = value;
                }
                catch { }
                finally
                {
                    Monitor.Exit(updateLock);
                }
            }
        }

        /// <summary>
        /// Set only at the end of a fully successful Start and cleared by Stop. Both methods return
        /// early on it, so repeated calls are no-ops.
        /// </summary>
        private bool running = false;
        /// <summary>
        /// Null when no live feed is configured. Every live call in the handler checks for null
        /// first, so a missing feed silently drops events.
        /// </summary>
        private LiveManager.LiveEventSendingManager liveSendingManager;

        /// <summary>
        /// Everything Start needs from the caller. Only the observer, language and live manager are
        /// kept in fields. The rest is used once during startup.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// Used twice: written into the database as a string for the wakeup setting, and given
            /// to WakeupServer as the port to listen on.
            /// </summary>
            public int WakeupPort { get; set; }
            /// <summary>
            /// If the register database at this path cannot be opened, Start continues and passes a
            /// null register database to CreateLocalDb.
            /// </summary>
            public string LicenseDatabasePath { get; set; }
            /// <summary>
            /// Passed through to the local database creator together with the demo flag.
            /// </summary>
            public string UserRightsOwner { get; set; }
            public bool Demo { get; set; }

            /// <summary>
            /// Optional. When null, Start skips creating the live competition, and every live event
            /// in later passes is dropped.
            /// </summary>
            public LiveManager.LiveEventSendingManager LiveSendingManager { get; set; }
            /// <summary>
            /// Handed to the BackupManager created in Start.
            /// </summary>
            public IBackupErrorObserver BackupErrorObserver { get; set; }

            /// <summary>
            /// Stored by Start even when it returns early because the handler is already running,
            /// so a repeat call replaces the observer.
            /// </summary>
            public IDataObserver DataObserver { get; set; }
            public ILanguageProvider Language { get; set; }
        }

        /// <summary>
        /// Only stores the two paths. No database work, listening or threading happens until Start.
        /// </summary>
        public DataHandler(string applicationStartupPath, string backupLogFile)
        {
            this.applicationStartupPath = applicationStartupPath;
            this.backupLogFile = backupLogFile;
        }

        private IDataObserver _dataObserver;
        private ILanguageProvider _language;

        /// <summary>
        /// Order matters: database transaction reset, wakeup registration and listener, status
        /// counts, competitor data, results, optional live competition, then the polling thread.
        /// The out values are nulled first, so any failure returns false with an error text and
        /// null snapshots. A call while already running returns true, also with null snapshots.
        /// </summary>
        public bool Start(Settings settings, out string error, out LocalDatabase localDb, out CompetitionStatus status, out Results results)
        {
            // Assigned before the running check, so even an early-returning call swaps in the new
            // observer and language.
            _dataObserver = settings.DataObserver;
            _language = settings.Language;

            error = "";
            localDb = null;
            status = null;
            results = null;

            if (this.running)
            {
                return true;
            }

            this.liveSendingManager = settings.LiveSendingManager;

            CompetitionDatabase db = null;
            RunnerRegisterDatabase licenseDb = null;

            // localDbCreator have to be here
            localDbCreator = new LocalDatabaseCreator(this);

            // !! Backup-Competition-Manager
            backupManager = new BackupManager(backupLogFile, this, settings.BackupErrorObserver);

            // Opening the register database is optional. Any exception is swallowed and the null
            // value flows on into CreateLocalDb.
            try
            {
                licenseDb = new RunnerRegisterDatabase(settings.LicenseDatabasePath);
            }
            catch
            {
                licenseDb = null;
            }

            try
            {
                // A single connection object serves all of startup. Each later update pass opens
                // its own.
                db = new CompetitionDatabase();

                // Runs before the wakeup setting is registered and before any data is read.
                backupManager.ResetTransactionTable(db);

                // Passed unchanged as the setting type for the wakeup registration.
                int type = 1;
                // Registers the loopback address and port. The returned id is what later pulls
                // this handler's messages out of the message table.
                wakeupId = db.AddWakeupSetting("127.0.0.1", settings.WakeupPort.ToString(), type);

                // Starts listening before the data is built, so signals during startup already set
                // the flag. They are handled once the polling thread runs.
                wakeupServer = new WakeupServer(settings.WakeupPort, Wakeup);
                wakeupServer.startListening();
            }
            catch (Exception ex)
            {
                // Returns the exception text. Listening may not have started yet, so no stop is
                // attempted here.
                error = ex.Message;
                return false;
            }

            // CreateCompetitionStatus logs its own exception and returns false. Only a fixed text
            // reaches the caller.
            if (!CreateCompetitionStatus(db))
            {
                wakeupServer.stopListening();
                error = "CreateCompetitionStatus failed";
                return (false);
            }

            if (!CreateLocalDb(db, licenseDb, settings.UserRightsOwner, settings.Demo))
            {
                wakeupServer.stopListening();
                error = "CreateLocalDb failed";
                return (false);
            }

            // Drains the messages already queued for this wakeup id and then reads every category,
            // so changes made before startup are not replayed by the first pass.
            if (!CreatobriRio(db))
            {
                wakeupServer.stopListening();
                error = "CreatobriRio failed";
                return false;
            }

            // The live competition is created only when a live manager was supplied. A failure
            // here aborts the whole start.
            if (this.liveSendingManager != null)
            {
                if (!this.CreateLiveCompetitionData())
                {
                    wakeupServer.stopListening();
                    error = "LIVE ERROR: CreateLiveCompetitionData failed";
                    return false;
                }
            }

            // Started only after all loads succeeded, so the loop always finds the status,
            // competitor data and results populated.
            updateThread = new Thread(UpdateThread);
            updateThread.IsBackground = true; // ends this thread when main thread is terminated.
            updateThread.Start();

            Log("DataHandler started");

            this.running = true;


            // Times only the three copy operations that produce the caller's snapshots, and logs
            // the elapsed time.
            this._stopWatch.Reset();
            this._stopWatch.Start();
            // The caller receives copies wrapped in LocalDatabase and Results objects, not the
            // fields that the polling thread keeps changing.
            localDb = new LocalDatabase { CompetitionData = ObjectCopier.Clone(this.localDb) };
            status = ObjectCopier.DataContractClone(this.competitionStatus);
            results = Results.Create(this.results);
            this._stopWatch.Stop();

            Log("CLONING IN CREATE TOOK " + this._stopWatch.Elapsed);

            return true;
        }

        /// <summary>
        /// Tears down in order: polling thread, backup manager, listener, live feed. Each of the
        /// first two steps catches its own exceptions, so a failure is logged, the result becomes
        /// false, and the remaining steps still run.
        /// </summary>
        public bool Stop()
        {
            if (!this.running)
            {
                return true;
            }

            bool retval = true;

            try
            {
                if (updateThread != null && updateThread.IsAlive)
                {
                    // Thread.Abort raises ThreadAbortException inside the polling thread. Finally
                    // blocks release any lock it holds. The runtime re-raises the exception after
                    // any catch that logs it, so the loop ends.
                    updateThread.Abort();
                }
                // DoDatabaseUpdated checks this field before calling the backup step, so a pass
                // still in progress skips backup from now on.
                backupManager = null;
            }
            catch (Exception ex)
            {
                Log("DataHandler::Stop() updateThread abort exception : " + ex.Message);
                retval = false;
            }

            try
            {
                if (this.wakeupServer != null)
                {
                    // The listener is stopped and dropped, so no further Wakeup calls arrive.
                    this.wakeupServer.stopListening();
                    this.wakeupServer = null;
                }
            }
            catch (Exception ex)
            {
                Log("DataHandler::Stop() wakeupServer stopListenin exception : " + ex.Message);
                retval = false;
            }

            if (this.liveSendingManager != null)
            {
                // Disposed and cleared, which turns AddLiveMessage and AddLiveEvent into no-ops.
                this.liveSendingManager.Dispose();
            }
            this.liveSendingManager = null;

            // Cleared even when an earlier step failed, so a later Start rebuilds everything.
            this.running = false;
            Log("DataHandler::Stop() stopped");

            return retval;
        }

        /// <summary>
        /// Wraps free text as a live message event. Without a live manager the text is dropped.
        /// </summary>
        public void AddLiveMessage(string message)
        {
            if (this.liveSendingManager != null)
            {
                this.liveSendingManager.AddNewEvent(LiveManager.LiveEvent.CreateNewMessage(message));
            }
        }

        /// <summary>
        /// Listener callback. It only raises the flag so the listener returns at once, and the
        /// database work happens later on the polling thread. An empty payload sets the flag. Any
        /// other payload is ignored.
        /// </summary>
        private void Wakeup(string data)
        {
            if (data == "")
            {
                DatabaseUpdated = true;
            }
        }

        /// <summary>
        /// Polling loop that runs until the thread is aborted. Signals are acted on within one 100
        /// ms sleep. When no signal comes for more than two minutes, a pass runs anyway and the
        /// loop logs that it is alive.
        /// </summary>
        private void UpdateThread()
        {
            int elapsedMillisecs = 0;
            while (true)
            {
                // Read through the locked property, so the check sees a value written by the
                // listener thread.
                if (DatabaseUpdated)
                {
                    // Resetting the idle counter here means the heartbeat measures time since the
                    // last pass, not since the last heartbeat only.
                    elapsedMillisecs = 0;
                    // Cleared before the pass starts, so a signal that arrives while
                    // DoDatabaseUpdated runs sets the flag again and causes another pass on the
                    // next loop.
                    databaseUpdated = false;
                    DoDatabaseUpdated();
                }

                // tell that DataHandler is alive
                if (elapsedMillisecs > 120000) // 2 minuutes
                {
                    // A heartbeat pass drains any messages already queued for this wakeup id even
                    // though no flag was raised.
                    elapsedMillisecs = 0;
                    DoDatabaseUpdated();
                    Log("DataHandler is alive");
                }

                Thread.Sleep(UPDATE_POLL_INTERVAL);
                elapsedMillisecs += UPDATE_POLL_INTERVAL;
            }
        }

        /// <summary>
        /// Returns false without a live manager. Otherwise it returns whatever the live manager's
        /// CreateCompetition reports.
        /// </summary>
        private bool CreateLiveCompetitionData()
        {
            if (this.liveSendingManager == null)
            {
                return false;
            }

            return this.liveSendingManager.CreateCompetition();
        }


        /// <summary>
        /// Counts competitors per status code 0 to 5 into the six fields of a new object, then
        /// replaces the shared reference under statusLock. The counts are taken on the caller's
        /// connection, before the lock is held.
        /// </summary>
        private bool CreateCompetitionStatus(CompetitionDatabase db)
        {
            CompetitionStatus newCompetitionStatus = null;
            try
            {
                newCompetitionStatus = new CompetitionStatus();
                // GetCount turns any failure into 0, so one failing count does not fail the whole
                // status. The surrounding catch handles errors from creating the object.
                newCompetitionStatus.Open = GetCount(0, db);
                newCompetitionStatus.Results = GetCount(1, db);
                newCompetitionStatus.Dsq = GetCount(2, db);
                newCompetitionStatus.Dnf = GetCount(3, db);
                newCompetitionStatus.DsqSuggestion = GetCount(4, db);
                newCompetitionStatus.Dns = GetCount(5, db);
            }
            catch (Exception ex)
            {
                Log("CreateCompetitionStatus: " + ex.Message);
                return false;
            }

            if (newCompetitionStatus == null)
            {
                return false;
            }

            // Only the reference swap happens under the lock. The counting, which may be slow, has
            // already finished.
            Monitor.Enter(statusLock);
            try
            {
                competitionStatus = newCompetitionStatus;
            }
            catch { }
            finally
            {
                Monitor.Exit(statusLock);
            }
            return true;
        }

        /// <summary>
        /// Returns the count for one status code on the current day. Any exception gives 0, which
        /// callers cannot tell apart from a real zero.
        /// </summary>
        private int GetCount(int checkingStatus, CompetitionDatabase db)
        {
            try
            {
                return db.CountOfPersonsWithGivenStatusForCurrentDay(checkingStatus);
            }
            catch
            {
                return 0;
            }
        }



        /// <summary>
        /// Public entry point that asks the creator for a complete data set. On a null result it
        /// returns false and keeps the previous competitor data. On success it replaces the
        /// reference under localDbLock.
        /// </summary>
        public bool CreateLocalDb(CompetitionDatabase db, RunnerRegisterDatabase licenseDb, string userRightsOwner, bool demo)
        {
            LocalCompetitionData data = localDbCreator.CreateLocalDb(db, licenseDb, userRightsOwner, applicationStartupPath, demo);
            if (data == null)
            {
                return false;
            }
            Monitor.Enter(localDbLock);
            try
            {
                localDb = data;
            }
            catch { }
            finally
            {
                Monitor.Exit(localDbLock);
            }
            return true;
        }

        /// <summary>
        /// Looks the person up by primary key and records that person's category and number.
        /// Missing persons and lookup errors are ignored.
        /// </summary>
        private void NewCompetitionNumber(int personId, CompetitionDatabase db)
        {
            try
            {
                Person p = db.GetPersonByPrimaryKey(personId);
                if (p != null)
                {
                    NewCompetitionNumber(p.CategoryId, p.CompNo);
                }
            }
            catch { }
        }
        /// <summary>
        /// Keeps a per-category list of competition numbers with no duplicates. Numbers of 0 or
        /// less are ignored. For example, category 7 holding 12 gains 15 and becomes 12, 15. A
        /// second 15 changes nothing. An unseen category 9 gets a new list holding only 15. It is
        /// called from the message loop before localDbLock is taken.
        /// </summary>
        private void NewCompetitionNumber(int categoryId, int compNo)
        {
            try
            {
                if (compNo > 0)
                {
                    if (localDb.competitionNumbersPerCategory.ContainsKey(categoryId))
                    {
                        if (!localDb.competitionNumbersPerCategory[categoryId].Contains(compNo))
                        {
                            localDb.competitionNumbersPerCategory[categoryId].Add(compNo);
                        }
                    }
                    else
                    {
                        List<int> newList = new List<int>();
                        newList.Add(compNo);
                        localDb.competitionNumbersPerCategory.Add(categoryId, newList);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Startup variant. It consumes every message queued for this wakeup id, then rebuilds
        /// every category with the all-categories marker of -1.
        /// </summary>
        private bool CreatobriRio(CompetitionDatabase db)
        {
            db.GetAndRemoveMessages(wakeupId);

            return CreatobriRio(-1, -1, db);
        }

        /// <summary>
        /// A categoryId of -1 rebuilds the whole dictionary. Any other id reads one category and
        /// subcategory print and replaces the entry with the same Name. Any exception outside the
        /// inner catch is logged and gives false, leaving the previous results in place.
        /// </summary>
        private bool CreatobriRio(int categoryId, int subCategoryId, CompetitionDatabase db)
        {
            try
            {
                if (categoryId != -1)
                {
                    // The print reads from the database before resultsLock is taken, so the lock
                    // covers only the dictionary change.
                    CategoryPrints categoryPrints = new CategoryPrints(categoryId, subCategoryId);
                    categoryPrints.Read(db);

                    Monitor.Enter(resultsLock);
                    try
                    {
                        // Remove old print, if any
                        try
                        {
                            // The old entry is removed first so Add does not throw on a key that
                            // already exists.
                            if (results.ContainsKey(categoryPrints.Name))
                            {
                                results.Remove(categoryPrints.Name);
                            }
                            results.Add(categoryPrints.Name, categoryPrints);
                        }
                        catch (Exception ex)
                        {
                            Log("CreatobriRio3: " + ex.Message);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(resultsLock);
                    }
                }
                else
                {
                    // All categories
                    Dictionary<string, CategoryPrints> newResults = new Dictionary<string, CategoryPrints>();

                    // A null category list fails the rebuild and leaves the existing dictionary
                    // untouched.
                    Category[] categories = db.GetCategoriesOfCurrentDay();
                    if (categories == null)
                    {
                        return false;
                    }
                    foreach (Category category in categories)
                    {
                        // Categories with more than one subcategory get one print per subcategory,
                        // keyed by category and subcategory name joined with a hyphen. Otherwise
                        // one print keyed by the category name uses subcategory -1. For example,
                        // H21 with subcategories A and B gives keys H21-A and H21-B. D16 with one
                        // subcategory gives D16. A duplicate key makes Add throw, and the outer
                        // catch returns false.
                        if (category.SubCategories.Count > 1)
                        {
                            foreach (SubCategory subCategory in category.SubCategories.Values)
                            {
                                string name = category.Name + "-" + subCategory.Name;
                                CategoryPrints print = new CategoryPrints(category.Id, subCategory.Id);
                                print.Read(db);
                                newResults.Add(name, print);
                            }
                        }
                        else
                        {
                            string name = category.Name;
                            CategoryPrints print = new CategoryPrints(category.Id, -1);
                            print.Read(db);
                            newResults.Add(name, print);
                        }
                    }

                    // The new dictionary is fully built before it replaces the old one, so readers
                    // under resultsLock see either the old set or the complete new one.
                    Monitor.Enter(resultsLock);
                    try
                    {
                        try
                        {
                            this.results = newResults;
                        }
                        catch (Exception ex)
                        {
                            Log("CreatobriRio2: " + ex.Message);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(resultsLock);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log("CreatobriRio: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs one update pass on the polling thread, or when called directly. It snapshots change
        /// markers, consumes the queued messages and sorts them by kind. It then applies them in a
        /// fixed order: results, competitor data, category prints, the optional start-time rebuild
        /// and the recount. Last, it publishes only what changed. Each stage catches and logs its
        /// own errors, so one failing stage does not stop the later ones.
        /// </summary>
        public void DoDatabaseUpdated()
        {
            try
            {
                // The Updated value and every category's timestamp are captured before anything
                // changes. The publishing step compares against them to decide what to send.
                long currentLocalDbUpdated = this.localDb.Updated;
                // ToList runs the query now. A deferred query would read the timestamps after the
                // updates, and no category would ever look changed.
                var originalResultsTimestamps = this.results.Values.Select(r => new { Name = r.Name, TimeStamp = r.TimeStamp }).ToList();

                // Each pass opens its own database object, which is used for every read and write
                // in the pass.
                CompetitionDatabase db = new CompetitionDatabase();

                // The backup step runs before the messages are read, and it is skipped once Stop
                // has cleared the backup manager.
                if (backupManager != null)
                {
                    backupManager.DatabaseUpdated(db);
                }

                // If a message about startime change for all competitors is received, later we send all Persons to client.
                bool startTimeForAllCompetitorsChanged = false;

                // Messages are removed as they are fetched, so a pass that fails later does not
                // see them again. A null array skips the whole apply and publish stage, including
                // observer calls.
                WakeupMessage[] wakeupMessages = db.GetAndRemoveMessages(wakeupId);
                if (wakeupMessages != null)
                {
                    // Each message kind feeds its own list. The lists are applied only after all
                    // messages are read, so the order of effects is fixed by the code below, not
                    // by the order the messages arrived in.
                    List<NewResultsWrapper> newResultList = new List<NewResultsWrapper>();
                    List<PersonModifyWrapper> personModifyList = new List<PersonModifyWrapper>();
                    List<CategoryModifyWrapper> relayCategoryList = new List<CategoryModifyWrapper>();
                    List<TeamModifyWrapper> teamModifyList = new List<TeamModifyWrapper>();
                    List<NewStartTimeWrapper> starttimeList = new List<NewStartTimeWrapper>();
                    List<TeamChangedResultWrapper> newTeamResultList = new List<TeamChangedResultWrapper>();

                    // Only one leg switch and one control point change are kept per pass. A later
                    // message of the same kind overwrites an earlier one.
                    LegSwitchWrapper legSwitch = null;
                    ControlpointModifyWrapper controlpointModify = null;

                    // Set by new results, added persons, and category or course changes. It
                    // decides whether the status is counted again and sent to the observer.
                    bool needRecounting = false;

                    foreach (WakeupMessage message in wakeupMessages)
                    {
                        Log(message.WakeupType);
                        // The recount flag is set before parsing, so even an unparsable result
                        // message causes a recount.
                        if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT)
                        {
                            needRecounting = true;
                            int personId, valCategoryId, valSubCategoryId, newStartTime, newStartTimeRelay, siid, siid2, modemProtocol1, modemProtocol2;
                            if (WakeUpMessagesHelper.GetNewResultsData(message.WakeupMessageString, out personId, out valCategoryId, out valSubCategoryId, out newStartTime, out newStartTimeRelay, out siid, out siid2, out modemProtocol1, out modemProtocol2))
                            {
                                // Contains and IndexOf use the wrapper's equality. When an equal
                                // entry is already queued, the subcategory id is added to that
                                // entry's Persons list instead of queueing a second entry.
                                NewResultsWrapper newResult = new NewResultsWrapper(personId, valCategoryId, valSubCategoryId);
                                if (newResultList.Contains(newResult))
                                {
                                    int index = newResultList.IndexOf(newResult);
                                    newResultList[index].Persons.Add(valSubCategoryId);
                                }
                                else
                                {
                                    newResultList.Add(newResult);
                                }

                                // A negative value means no new start time. A value of 0 or more
                                // queues a wrapper with this value in the second slot and -1 in
                                // the third.
                                if (newStartTime >= 0)
                                {
                                    var starttime = new NewStartTimeWrapper(
                                            valSubCategoryId,
                                            newStartTime,
                                            -1,
                                            true);
                                    starttimeList.Add(starttime);
                                }

                                // The relay start time goes into the third slot, with -1 in the
                                // second, so the two kinds of start time stay distinguishable in
                                // the same list.
                                if (newStartTimeRelay >= 0)
                                {
                                    var starttime = new NewStartTimeWrapper(
                                            valSubCategoryId,
                                            -1,
                                            newStartTimeRelay,
                                            true);
                                    starttimeList.Add(starttime);
                                }

                                // Each of the two ids queues its own wrapper, only when the id is
                                // positive and its paired value is 0 or more. The first pair fills
                                // the second slot and the second pair fills the third.
                                if (siid > 0 && modemProtocol1 >= 0)
                                {
                                    var starttime = new NewStartTimeWrapper(
                                            siid,
                                            modemProtocol1,
                                            -1,
                                            true);
                                    starttimeList.Add(starttime);
                                }

                                if (siid2 > 0 && modemProtocol2 >= 0)
                                {
                                    var starttime = new NewStartTimeWrapper(
                                            siid2,
                                            -1,
                                            modemProtocol2,
                                            true);
                                    starttimeList.Add(starttime);
                                }
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY)
                        {
                            int personId, card, newCard, outside, newCompNo, newLicense, startTimeInSeconds;
                            bool loanCard;
                            string newName, newClub;
                            // A message that fails to parse is skipped. A parsed one is queued for
                            // the competitor data and category prints, and its number is recorded
                            // by reading the person back from the database.
                            if (WakeUpMessagesHelper.GetPersonModifyData(message.WakeupMessageString, out personId, out card, out newCard, out loanCard, out outside, out newCompNo, out newLicense, out newName, out newClub, out startTimeInSeconds))
                            {
                                personModifyList.Add(new PersonModifyWrapper(personId, card, newCard, loanCard, outside, newCompNo, newLicense, newName, newClub, startTimeInSeconds));
                                NewCompetitionNumber(personId, db);
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_ADD)
                        {
                            // An added person always triggers a recount, even when the message
                            // cannot be parsed.
                            needRecounting = true;
                            Person person;
                            if (WakeUpMessagesHelper.GetPersonAddData(message.WakeupMessageString, out person))
                            {
                                personModifyList.Add(new PersonModifyWrapper(person));
                                // The number is recorded from the parsed person, without a
                                // database lookup.
                                NewCompetitionNumber(person.CategoryId, person.CompNo);
                            }
                        }

                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_CATEGORY_CHANGE)
                        {
                            int personId, newCatId, newSubCatId, oldCatId, oldSubCatId, courseId;
                            if (WakeUpMessagesHelper.GetCategoryChangeData(message.WakeupMessageString, out personId, out newCatId, out newSubCatId, out oldCatId, out oldSubCatId, out courseId))
                            {
                                // Queued as a person modification carrying old and new ids. The
                                // category loop below recognises it by its positive old
                                // subcategory or category id.
                                personModifyList.Add(new PersonModifyWrapper(personId, newCatId, newSubCatId, oldCatId, oldSubCatId, courseId, true));
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED)
                        {
                            // The flag is set whether or not a live feed exists. It triggers the
                            // full competitor rebuild after the other updates.
                            startTimeForAllCompetitorsChanged = true;

                            if (this.liveSendingManager != null)
                            {
                                int changeTime;
                                bool positiveChange;

                                // The change data is parsed only when there is a live feed to
                                // tell. A parse failure is sent to the feed as a critical error
                                // event instead.
                                if (ObriRio.DataAccessLayer.WakeUpMessagesHelper.GetStarttimeChangeForAllData(
                                        message.WakeupMessageString,
                                        out changeTime,
                                        out positiveChange))
                                {
                                    this.AddLiveEvent(LiveManager.LiveEvent.CreateStartTimeChangedForAll(
                                        changeTime,
                                        positiveChange,
                                        _language));
                                }
                                else
                                {
                                    this.AddLiveEvent(LiveManager.LiveEvent.CreateCriticalError(LiveManager.LiveEvent.LiveEventType.ECompetitionsStartTimesChange, "Cannot Find Data", _language));
                                }
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_SPLIT_TIME)
                        {
                            int personId, categoryId, subCategoryId, unitId, startTime, splitTime;
                            if (WakeUpMessagesHelper.GetNewSplitTimeData(message.WakeupMessageString, out personId, out categoryId, out subCategoryId, out unitId, out startTime, out splitTime))
                            {
                                // Split times share the new-results list with ordinary results,
                                // without the merging done for results, and go through the same
                                // results update.
                                newResultList.Add(new NewSplitTimeWrapper(personId, categoryId, subCategoryId, unitId, startTime, splitTime));
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY)
                        {
                            int categoryId;
                            string closingTime, massStartTime, firstStartTime;
                            if (WakeUpMessagesHelper.GetRelayCategoryModifyData(message.WakeupMessageString, out categoryId, out closingTime, out massStartTime, out firstStartTime))
                            {
                                // Queued for the competitor data update only. The category prints
                                // are not changed directly by this kind.
                                relayCategoryList.Add(new CategoryModifyWrapper(categoryId, closingTime, massStartTime, firstStartTime));
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_TEAM_MODIFY)
                        {
                            int teamId, teamCategoryId, compNo, teamNo;
                            string clubName, country;
                            if (WakeUpMessagesHelper.GetTeamModifyData(message.WakeupMessageString, out teamId, out teamCategoryId, out compNo, out teamNo, out clubName, out country))
                            {
                                // Queued both for the competitor data update and for the team
                                // print update below.
                                teamModifyList.Add(new TeamModifyWrapper(teamId, teamCategoryId, compNo, teamNo, clubName, country));
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_TEAM_RESULT)
                        {
                            int personId, subCategoryId, teamId, teamNumber;
                            if (WakeUpMessagesHelper.GetNewTeamResultsData(message.WakeupMessageString, out personId, out subCategoryId, out teamId, out teamNumber))
                            {
                                // Team result changes go only to the competitor data update.
                                newTeamResultList.Add(new TeamChangedResultWrapper(subCategoryId, personId, teamId, teamNumber));
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON)
                        {
                            int id, starttime;
                            if (WakeUpMessagesHelper.GetPersonStartTime(message.WakeupMessageString, out id, out starttime))
                            {
                                // A single person's start time uses the same wrapper as result
                                // start times, with the id first and -1 in the relay slot.
                                var newStarttime = new NewStartTimeWrapper(
                                        id,
                                        starttime,
                                        -1,
                                        true);
                                starttimeList.Add(newStarttime);
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_LEG_SWITCH)
                        {
                            int categoryId, leg1, leg2, startTime1, startTime2;
                            if (WakeUpMessagesHelper.GetLegSwitchData(message.WakeupMessageString, out categoryId, out leg1, out leg2, out startTime1, out startTime2))
                            {
                                // The two legs and their start times are kept together so both
                                // prints can be updated from one wrapper.
                                legSwitch = new LegSwitchWrapper(categoryId, leg1, leg2, startTime1, startTime2);
                            }
                        }
                        else if (message.WakeupType == DataAccessLayer.WakeUpMessagesHelper.WAKEUP_MESSAGE_CONTROLPOINT_MODIFY)
                        {
                            int controlCode;
                            string punchCode;
                            List<int> unitIds;
                            if (WakeUpMessagesHelper.GetControlpointModifyData(message.WakeupMessageString, out controlCode, out punchCode, out unitIds))
                            {
                                // Holds the control code, its new punch codes and the unit ids.
                                // All category prints are updated with the first two below.
                                controlpointModify = new ControlpointModifyWrapper(controlCode, punchCode, unitIds);
                            }
                        }
                    }

                    // Filled by the results update and then passed to the competitor data update.
                    List<int> correctedCompNos = new List<int>();
                    // Results are updated first, under resultsLock. The lock is released before
                    // localDbLock is taken, so this method never holds both at once.
                    Monitor.Enter(resultsLock);
                    try
                    {
                        // Updates the category prints from new results, split times and queued
                        // start times, and sends live events. An exception here is logged and the
                        // pass goes on.
                        try
                        {
                            // Update Results
                            ResultsUpdater.UpdatobriRio(newResultList, db, results, this.liveSendingManager, correctedCompNos, starttimeList, _language);
                        }
                        catch (Exception ex)
                        {
                            Log("PreRaceClient::DataHandler::DoDatabaseUpdated: " + ex.Message);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(resultsLock);
                    }

                    // Replaced by the competitor data update with the teams it touched. The team
                    // print update below uses it.
                    var affectedTeams = new List<Team>();

                    // The competitor data and category stage is skipped entirely when no list has
                    // entries and neither single change was received.
                    if ((personModifyList != null && personModifyList.Any()) ||
                        (relayCategoryList != null && relayCategoryList.Any()) ||
                        (teamModifyList != null && teamModifyList.Any()) ||
                        (correctedCompNos != null && correctedCompNos.Any()) ||
                        (newTeamResultList != null && newTeamResultList.Any()) ||
                        (starttimeList != null && starttimeList.Any()) ||
                        (newResultList != null && newResultList.Any()) || legSwitch != null || controlpointModify != null)
                    {
                        // Update Local Database
                        Monitor.Enter(localDbLock);
                        try
                        {
                            try
                            {
                                // Changes the competitor data in place from every queued kind. Any
                                // exception is logged and the category stage still runs.
                                LocalDbUpdater.UpdateLocalDb(personModifyList, relayCategoryList, teamModifyList, correctedCompNos, starttimeList, newTeamResultList, newResultList, legSwitch, controlpointModify, localDb, db, this, out affectedTeams);
                            }
                            catch (Exception ex)
                            {
                                Log("PreRaceClient::DataHandler::DoDatabaseUpdated2: " + ex.Message);
                            }
                        }
                        finally
                        {
                            Monitor.Exit(localDbLock);
                        }

                        // Update Categories
                        Monitor.Enter(resultsLock);
                        try
                        {
                            try
                            {
                                // Team changes are applied to the prints before person changes,
                                // and affected teams are handled last.
                                if (teamModifyList != null && teamModifyList.Any())
                                {
                                    TeamResultsUpdater.UpdateCategoryPrints(
                                        teamModifyList, results, db);
                                }

                                if (legSwitch != null)
                                {
                                    TeamResultsUpdater.UpdateCategoryPrints(
                                        legSwitch,
                                        results, db);
                                }

                                // A control point change is applied to every category print, since
                                // any category may use that control.
                                if (controlpointModify != null)
                                {
                                    foreach (CategoryPrints p in results.Values)
                                    {
                                        p.UpdateControlpoint(controlpointModify.ControlCode, controlpointModify.NewPunchCodes);
                                    }
                                }

                                if (personModifyList != null)
                                {
                                    // Each modification scans the prints, and the branch is chosen
                                    // by which wrapper fields are set. An added person comes
                                    // first, then a subcategory move, then a category move, then a
                                    // course change, and finally plain data changes.
                                    foreach (PersonModifyWrapper personModify in personModifyList)
                                    {
                                        // A move touches two prints: one removal and one
                                        // insertion. The first hit sets this flag and the second
                                        // hit ends the scan. For example, a move from category 3
                                        // subcategory 10 to category 4 subcategory 20 removes from
                                        // the first print and adds to the second, then breaks. If
                                        // both ids name the same print, the remove and the add
                                        // happen in the same iteration and the scan stops there.
                                        bool isFound = false;
                                        foreach (CategoryPrints curResults in results.Values)
                                        {
                                            // New Person
                                            if (personModify.person != null)
                                            {
                                                string newCategoryName = "";
                                                string newSubCategoryName = "";
                                                // Each print is offered the new person until one
                                                // accepts it. The accepting print supplies the
                                                // category and subcategory names used in the live
                                                // event.
                                                if (curResults.AddNewOpenPerson(personModify.person, out newCategoryName, out newSubCategoryName))
                                                {
                                                    AddLiveEvent(LiveManager.LiveEvent.CreateNewPerson(personModify.person, newCategoryName, newSubCategoryName, _language));
                                                    break;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else if (personModify.oldSubCatId > 0)
                                            {
                                                // Set on every print visited, so any category move
                                                // forces a recount whether or not a print matched.
                                                needRecounting = true;
                                                // Category and/or Subcategory Change
                                                if (curResults.CategoryId == personModify.oldCatId && curResults.SubCategoryId == personModify.oldSubCatId)
                                                {
                                                    curResults.RemovePerson(personModify.personId);
                                                    if (isFound)
                                                    {
                                                        break;
                                                    }
                                                    isFound = true;
                                                }

                                                if (curResults.CategoryId == personModify.newCatId)
                                                {
                                                    // With a positive new subcategory, only the print
                                                    // with that exact subcategory receives the person.
                                                    // Otherwise any print with the new category id
                                                    // receives it, until the second hit ends the scan.
                                                    if (personModify.newSubCatId > 0)
                                                    {
                                                        if (curResults.SubCategoryId == personModify.newSubCatId)
                                                        {
                                                            curResults.NewResult(personModify.personId, db);
                                                            AddLiveEvent(LiveManager.LiveEvent.CreateCategoryOrCourseChange(personModify.personId, curResults, db, _language));

                                                            if (isFound)
                                                            {
                                                                break;
                                                            }
                                                            isFound = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        curResults.NewResult(personModify.personId, db);
                                                        AddLiveEvent(LiveManager.LiveEvent.CreateCategoryOrCourseChange(personModify.personId, curResults, db, _language));
                                                        if (isFound)
                                                        {
                                                            break;
                                                        }
                                                        isFound = true;
                                                    }
                                                }
                                            }
                                            else if (personModify.oldCatId > 0)
                                            {
                                                // Used when only the old category is known. Every
                                                // print with the old category id removes the person,
                                                // regardless of subcategory.
                                                needRecounting = true;
                                                // Category, but not subcategory change
                                                if (curResults.CategoryId == personModify.oldCatId)
                                                {
                                                    curResults.RemovePerson(personModify.personId);
                                                    if (isFound)
                                                    {
                                                        break;
                                                    }
                                                    isFound = true;
                                                }

                                                if (curResults.CategoryId == personModify.newCatId)
                                                {
                                                    if (personModify.newSubCatId > 0)
                                                    {
                                                        if (curResults.SubCategoryId == personModify.newSubCatId)
                                                        {
                                                            curResults.NewResult(personModify.personId, db);
                                                            AddLiveEvent(LiveManager.LiveEvent.CreateCategoryOrCourseChange(personModify.personId, curResults, db, _language));

                                                            if (isFound)
                                                            {
                                                                break;
                                                            }
                                                            isFound = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        curResults.NewResult(personModify.personId, db);
                                                        AddLiveEvent(LiveManager.LiveEvent.CreateCategoryOrCourseChange(personModify.personId, curResults, db, _language));
                                                        if (isFound)
                                                        {
                                                            break;
                                                        }
                                                        isFound = true;
                                                    }
                                                }
                                            }
                                            else if (personModify.newCourseId > 0)
                                            {
                                                needRecounting = true;
                                                // Course change
                                                string validationMessage = "";
                                                // A print that reports false for the course change
                                                // does not hold the person. The scan moves on, and
                                                // the first print that accepts it sends the live
                                                // event and ends the scan.
                                                if (!curResults.ModifyCourse(personModify.personId, db, out validationMessage))
                                                {
                                                    continue;
                                                }

                                                AddLiveEvent(LiveManager.LiveEvent.CreateCategoryOrCourseChange(personModify.personId, curResults, db, _language));

                                                break;
                                            }
                                            else
                                            {
                                                // SI-card modified?
                                                if (personModify.newCard != personModify.card && db.GetCompetition().CompetitionType == (int)CompetitionType.Relay)
                                                {
                                                    // In team result competitions a changed card is also
                                                    // written to the database, on a person record read
                                                    // with the second argument set to true, before the
                                                    // print is updated.
                                                    Person person = db.GetPersonByPrimaryKey(personModify.personId, true);
                                                    db.UpdatePersonCard(person, personModify.newCard);
                                                }

                                                // The start time arrives in seconds and is converted
                                                // to a TimeSpan. For example, 3600 becomes one hour.
                                                // A false return means this print does not hold the
                                                // person, so the scan continues.
                                                if (curResults.ModifyPerson(
                                                        personModify.personId,
                                                        personModify.newCard,
                                                        personModify.loanCard,
                                                        personModify.outside,
                                                        personModify.newCompNo,
                                                        personModify.newLicense,
                                                        personModify.newName,
                                                        personModify.newClub,
                                                        TimeSpan.FromSeconds((double)personModify.startTimeInSeconds)))
                                                {
                                                    AddLiveEvent(LiveManager.LiveEvent.CreatePersonModify(personModify.personId, personModify.newLicense, personModify.newName, personModify.newClub, personModify.newCard, personModify.newCompNo, personModify.startTimeInSeconds, personModify.loanCard, personModify.outside, _language));

                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Teams touched by the competitor data update have their prints
                                // refreshed last, together with the team modifications.
                                if (affectedTeams.Count > 0)
                                {
                                    TeamResultsUpdater.UpdateCategoryPrints(
                                        affectedTeams,
                                        teamModifyList,
                                        results,
                                        db);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log("PreRaceClient::DataHandler::DoDatabaseUpdated3: " + ex.Message);
                            }
                        }
                        finally
                        {
                            Monitor.Exit(resultsLock);
                        }
                    }

                    // A start-time change for all competitors replaces every person in the
                    // competitor data and refreshes the basic data in every print.
                    if (startTimeForAllCompetitorsChanged)
                    {
                        Monitor.Enter(localDbLock);
                        try
                        {
                            try
                            {
                                // Persons without a card, or whose card is already taken, get
                                // falling negative keys. For example, cards 0, 501 and 501 are
                                // stored under -1, 501 and -2.
                                int personId = -1;
                                // Update all Persons
                                Person[] persons = db.GetAllPersonsOfCurrentDay();
                                // A null list leaves the existing persons in place. Only a
                                // returned list clears and replaces them.
                                if (persons != null)
                                {
                                    localDb.ClearPersons();
                                    // Set to the number of rows read, including persons stored
                                    // under negative keys.
                                    localDb.competitorCount = persons.Length;
                                    foreach (Person person in persons)
                                    {
                                        if (localDb.ContainsCard(person.CardNo) || (person.CardNo == 0))
                                        {
                                            localDb.AddPerson(personId, person);
                                            personId--;
                                        }
                                        else
                                        {
                                            localDb.AddPerson(person.CardNo, person);
                                        }
                                    }
                                    // The competitor data is marked as changed. The Updated
                                    // comparison below then decides whether the observer receives
                                    // the rebuilt data.
                                    localDb.UpdateTimeStamp();
                                }
                            }
                            catch (Exception ex)
                            {
                                Log("PreRaceClient::DataHandler::DoDatabaseUpdated5: " + ex.Message);
                            }
                        }
                        finally
                        {
                            Monitor.Exit(localDbLock);
                        }

                        Monitor.Enter(resultsLock);
                        try
                        {
                            try
                            {
                                // Every print refreshes its persons' basic data from the database
                                // after the rebuild.
                                foreach (CategoryPrints curResults in results.Values)
                                {
                                    curResults.ModifyAllPersonsBasicData(db);
                                }
                            }
                            catch (Exception ex)
                            {
                                Log("PreRaceClient::DataHandler::DoDatabaseUpdated6: " + ex.Message);
                            }
                        }
                        finally
                        {
                            Monitor.Exit(resultsLock);
                        }
                    }

                    // The recount uses the pass's own database object. Its result is not checked,
                    // so after a failed recount the previous status is sent.
                    if (needRecounting)
                    {
                        CreateCompetitionStatus(db);
                        this._dataObserver.NewCompetitionStatus(ObjectCopier.DataContractClone(this.competitionStatus));
                    }

                    // Only a change to the Updated value since the start of the pass sends a new
                    // competitor data copy.
                    if (currentLocalDbUpdated != this.localDb.Updated)
                    {
                        this._dataObserver.NewLocalDatabase(new LocalDatabase { CompetitionData = ObjectCopier.Clone(this.localDb) });
                    }

                    // Only categories present at the start of the pass are considered. A category
                    // is sent when it still exists and its timestamp has grown. Categories added
                    // during the pass have no snapshot and are not sent here.
                    var sendResults = new Results();
                    foreach (var originalResultTimestamp in originalResultsTimestamps)
                    {
                        if (this.results.ContainsKey(originalResultTimestamp.Name) &&
                             this.results[originalResultTimestamp.Name].TimeStamp > originalResultTimestamp.TimeStamp)
                        {
                            this._stopWatch.Reset();
                            this._stopWatch.Start();
                            sendResults.CategoryResults.Add(originalResultTimestamp.Name, ObjectCopier.Clone(this.results[originalResultTimestamp.Name]));
                            this._stopWatch.Stop();

                            // Only copies taking more than half a second are logged.
                            if (this._stopWatch.Elapsed > TimeSpan.FromSeconds(0.5))
                            {
                                Log("COPY TOOK " + this._stopWatch.Elapsed);
                            }
                        }
                    }

                    if (this._dataObserver != null)
                    {
                        // An empty result set is not sent, so the observer hears only about
                        // categories that changed.
                        if (sendResults.CategoryResults.Any())
                        {
                            this._dataObserver.NewResults(sendResults);                            
                        }                        
                    }
                } // wakeupMessages != null
            } // try
            catch (Exception ex)
            {
                // Catches anything not handled by a stage, including a failure before the messages
                // were fetched. Messages already removed are not read again.
                Log("PreRaceClient::DataHandler::DoDatabaseUpdated4: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards to the live feed when one is configured. Otherwise the event is dropped.
        /// </summary>
        private void AddLiveEvent(LiveManager.LiveEvent liveEvent)
        {
            if (this.liveSendingManager != null)
            {
                this.liveSendingManager.AddNewEvent(liveEvent);
            }
        }

        /// <summary>
        /// Used only to time the copy operations in Start and in the publishing step for the log.
        /// </summary>
        private readonly Stopwatch _stopWatch = new Stopwatch();

        /// <summary>
        /// Public route into the handler's logging for the objects that receive this handler, such
        /// as the creator and the backup manager.
        /// </summary>
        public void FireLog(string message)
        {
            Log(message);
        }

        /// <summary>
        /// Formats the reflected type and method as Type::Method(), adding the exception message
        /// after a colon when one is given. For example, method Read on type Reader with message
        /// Timeout gives Reader::Read() : Timeout.
        /// </summary>
        public void Log(MethodBase method, Exception ex)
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
        /// Static, so lock and helper code can log without an instance. Every message goes to
        /// MainForm.Log.
        /// </summary>
        public static void Log(string message)
        {
            MainForm.Log(message);
        }
    }
}
