/*
 * Keeps an in-memory cache of one competition database and serves it to clients: local competition
 * data, a status summary of counts per checking status, and per-category result prints keyed by
 * name. Start builds all three from a fresh CompetitionDatabase, registers a wakeup setting on the
 * loopback address and starts a WakeupServer whose callback raises a flag. A background thread
 * polls that flag and runs DoDatabaseUpdated, which drains the messages queued under this
 * handler's wakeup id, sorts them by type and applies them to the prints and local data,
 * forwarding live events when a live sending manager is present. Each cached field is read and
 * replaced only while holding its own static lock, so GetDataStatus and FetchData from other
 * threads see either the old or the new object. Stop aborts the thread, stops listening and
 * disposes the live manager.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationServer;
using ObriRio.WakeupServices;
using log4net;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.LiveManager;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// Serializable, but the thread, backup manager, database creator and wakeup server are marked
    /// NonSerialized, so serialization covers the cached data, paths, flags and ids.
    /// </summary>
    [Serializable()]
    public class DataHandler : IDataProvider, ILogProvider
    {
        #region Variables

        /// <summary>
        /// Static lock objects shared by every instance: localDbLock guards localDb, statusLock
        /// guards competitionStatus, updateLock guards databaseUpdated and resultsLock guards the
        /// results dictionary. Code that needs two of them in this class takes them one after
        /// another, never nested.
        /// </summary>
        public static object localDbLock = new object();
        public static object statusLock = new object();
        public static object updateLock = new object();
        public static object resultsLock = new object();
        public static object logLockObject = new object();

        private static readonly ILog log = LogManager.GetLogger("DataHandler");

        /// <summary>
        /// Milliseconds the update thread sleeps per poll; the counter in UpdateThread adds this
        /// each loop, so the 120000 ms idle threshold is crossed after 1201 polls.
        /// </summary>
        private const int UPDATE_POLL_INTERVAL = 100;

        /// <summary>
        /// Local competition data built by LocalDatabaseCreator; swapped in whole under localDbLock
        /// and edited in place during updates.
        /// </summary>
        private LocalCompetitionData localDb;
        /// <summary>
        /// Latest status counts; rebuilt as a new object by CreateCompetitionStatus and swapped in
        /// under statusLock.
        /// </summary>
        private CommunicationClasses.CompetitionStatus competitionStatus;
        /// <summary>
        /// Result prints per category or subcategory; a full rebuild keys them by category name, or
        /// by "category-subcategory" when a category has more than one subcategory, e.g. "M21-A"
        /// and "M21-B".
        /// </summary>
        private Dictionary<string, CommunicationClasses.CategoryPrints> results;

        [NonSerialized]
        private System.Threading.Thread updateThread;

        [NonSerialized]
        private BackupManager backupManager;
        [NonSerialized]
        private LocalDatabaseCreator localDbCreator;
        /// <summary>
        /// Log file path passed to BackupManager when Start runs.
        /// </summary>
        string backupLogFile = "";
        /// <summary>
        /// Startup path handed to the local database creator in CreateLocalDb.
        /// </summary>
        string applicationStartupPath = "";

        [NonSerialized]
        private WakeupServer wakeupServer;

        /// <summary>
        /// Set by the wakeup callback and cleared by the update thread; read and written through
        /// DatabaseUpdated under updateLock.
        /// </summary>
        bool databaseUpdated;

        /// <summary>
        /// Id returned by AddWakeupSetting in Start; messages are fetched and removed from the
        /// database under this id.
        /// </summary>
        int wakeupId;
        /// <summary>
        /// Makes repeated Start and Stop calls return true without doing anything; set only after
        /// Start finishes every step.
        /// </summary>
        bool running;

        /// <summary>
        /// When null, every live-event step in this class is skipped.
        /// </summary>
        LiveEventSendingManager liveSendingManager = null;
        #endregion

        #region Properties

        /// <summary>
        /// Serializes access to the update flag so that Wakeup and UpdateThread see a consistent
        /// value; both accessors take updateLock and release it in finally.
        /// </summary>
        public bool DatabaseUpdated
        {
            get
            {
                bool result = false;
                System.Threading.Monitor.Enter(updateLock);
                try
                {
                    result = databaseUpdated;
                }
                catch { }
                finally
                {
                    System.Threading.Monitor.Exit(updateLock);
                }
                return result;
            }
            set
            {
                System.Threading.Monitor.Enter(updateLock);
                try
                {
                    databaseUpdated = value;
                }
                catch { }
                finally
                {
                    System.Threading.Monitor.Exit(updateLock);
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the two paths; no database, thread or listener exists until Start is called.
        /// </summary>
        public DataHandler(string applicationStartupPath, string backupLogFile)
        {
            this.applicationStartupPath = applicationStartupPath;
            this.backupLogFile = backupLogFile;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the caches and starts listening, returning true on success or false with a
        /// message in error. On a repeat call while running it returns true at once. The order
        /// matters: the wakeup listener is started before the caches are built, and each later
        /// failure stops the listener again before returning. running is set only at the end, so a
        /// failed call can be repeated and runs the whole sequence again.
        /// </summary>
        public bool Start(int wakeupPort, string licenseDatabasePath, string userRightsOwner, out string error, bool demo, LiveEventSendingManager liveSendingManager, IBackupErrorObserver backupErrorObserver)
        {
            error = "";
            if (running)
                return true;
            this.liveSendingManager = liveSendingManager;
            CompetitionDatabase db = null;
            RunnerRegisterDatabase lisenceDb = null;
            localDbCreator = new LocalDatabaseCreator(this);
            backupManager = new BackupManager(backupLogFile, this, backupErrorObserver);
            // A license database that fails to open is tolerated; null is passed on to
            // CreateLocalDb.
            try
            {
                lisenceDb = new RunnerRegisterDatabase(licenseDatabasePath);
            }
            catch
            {
                lisenceDb = null;
            }
            try
            {
                db = new CompetitionDatabase();

                // The transaction table is reset through the backup manager before the wakeup
                // setting is registered.
                backupManager.ResetTransactionTable(db);
                int wakeupPort2 = 0;

                wakeupPort2 = 1;
                wakeupId = db.AddWakeupSetting("127.0.0.1", wakeupPort.ToString(), wakeupPort2);
                // Wakeup is the callback invoked by the server; it only raises the update flag.
                wakeupServer = new WakeupServer(wakeupPort, new ObriRio.WakeupServices.WakeUpEvent(Wakeup));
                wakeupServer.startListening();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
            // From here on each failed step stops the listener that was started above and reports
            // a fixed message.
            if (!CreateCompetitionStatus(db))
            {
                wakeupServer.stopListening();
                error = "CreateCompetitionStatus failed";
                return false;
            }

            if (!CreateLocalDb(db, lisenceDb, userRightsOwner, demo))
            {
                wakeupServer.stopListening();
                error = "CreateLocalDb failed";
                return false;
            }

            // Also discards any messages already queued under the new wakeup id before reading all
            // prints.
            if (!CreatobriRio(db))
            {
                wakeupServer.stopListening();
                error = "CreatobriRio failed";
                return false;
            }

            // Live competition data is sent only when a manager was supplied; because of this
            // check the method's own null test does not fail here.
            if (this.liveSendingManager != null)
            {
                if (!CreateLiveCompetitionData(db))
                {
                    wakeupServer.stopListening();
                    error = "LIVE ERROR: CreateLiveCompetitionData failed";
                    return false;
                }
            }

            // Background thread, so it does not keep the process alive; it runs until Stop aborts
            // it.
            updateThread = new System.Threading.Thread(UpdateThread);
            updateThread.IsBackground = true;
            updateThread.Start();

            Log("DataHandler started");
            running = true;
            return true;
        }

        /// <summary>
        /// Shuts down in a fixed order: abort the update thread, drop the backup manager, stop the
        /// listener, dispose the live manager. A failure in the first two steps is logged and makes
        /// the result false but does not skip the later steps, and running is cleared in every
        /// case.
        /// </summary>
        public bool Stop()
        {
            if (!running)
                return true;
            bool result = true;
            try
            {
                if (updateThread != null)
                {
                    if (updateThread.IsAlive)
                        updateThread.Abort();
                }
                // Cleared inside the same try as the abort, so if the abort throws the backup
                // manager stays assigned.
                backupManager = null;
            }
            catch (Exception ex)
            {
                Log("DataHandler::Stop() updateThread abort exception : " + ex.Message);
                result = false;
            }
            try
            {
                if (wakeupServer != null)
                {
                    wakeupServer.stopListening();
                    wakeupServer = null;
                }
            }
            catch (Exception ex)
            {
                Log("DataHandler::Stop() wakeupServer stopListenin exception : " + ex.Message);
                result = false;
            }
            // The manager given to Start is disposed here and then forgotten, so a later Start
            // needs a new one.
            if (liveSendingManager != null)
                liveSendingManager.Dispose();
            liveSendingManager = null;
            running = false;
            Log("DataHandler::Stop() stopped");
            return result;
        }

        /// <summary>
        /// Queues a free-text live message; does nothing when live sending is off.
        /// </summary>
        public void AddLiveMessage(string message)
        {
            if (liveSendingManager != null)
                liveSendingManager.AddNewEvent(LiveEvent.NewMessage(message));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only an empty payload raises the update flag; any other payload is ignored.
        /// </summary>
        private void Wakeup(string data)
        {
            if (data == "")
            {
                DatabaseUpdated = true;
                return;
            }
        }

        /// <summary>
        /// Polling loop run on the background thread. It never returns on its own; it ends when
        /// Stop aborts the thread.
        /// </summary>
        private void UpdateThread()
        {
            int sinceLastUpdate = 0;
            while (true)
            {
                if (DatabaseUpdated)
                {
                    sinceLastUpdate = 0;
                    // The flag is cleared before the refresh, so a wakeup that arrives during
                    // DoDatabaseUpdated sets it again and causes another pass on the next poll;
                    // this line writes the field directly rather than through the property.
                    databaseUpdated = false;
                    DoDatabaseUpdated();
                }
                // Heartbeat: if no update ran for more than 120000 ms (1201 polls of 100 ms, plus
                // processing time), a refresh runs anyway and an alive message is logged; both
                // branches reset the counter.
                if (sinceLastUpdate > 120000)
                {
                    sinceLastUpdate = 0;
                    DoDatabaseUpdated();
                    Log("DataHandler is alive");
                }
                System.Threading.Thread.Sleep(UPDATE_POLL_INTERVAL);
                sinceLastUpdate += UPDATE_POLL_INTERVAL;
            }
        }

        /// <summary>
        /// Queues a live event carrying the whole competition data read from db; returns false only
        /// when there is no manager.
        /// </summary>
        private bool CreateLiveCompetitionData(CompetitionDatabase db)
        {
            if (liveSendingManager == null)
                return false;

            liveSendingManager.AddNewEvent(LiveEvent.CompetitionData(db));
            return true;
        }

        /// <summary>
        /// Counts persons of the current day for status codes 0 to 5, storing them as open,
        /// results, disq, dnf, disqSuggestion and notStarted. The object is built outside the lock
        /// and only the reference swap is done under statusLock, so readers never see a half-filled
        /// status. Since GetCount swallows its own errors, the catch here only sees failures in
        /// creating or filling the object.
        /// </summary>
        private bool CreateCompetitionStatus(CompetitionDatabase db)
        {
            CommunicationClasses.CompetitionStatus status = null;
            try
            {
                status = new ObriRio.CommunicationClasses.CompetitionStatus();
                status.open = GetCount(0, db);
                status.results = GetCount(1, db);
                status.disq = GetCount(2, db);
                status.dnf = GetCount(3, db);
                status.disqSuggestion = GetCount(4, db);
                status.notStarted = GetCount(5, db);
            }
            catch (Exception ex)
            {
                Log("CreateCompetitionStatus: " + ex.Message);
                return false;
            }
            if (status == null)
                return false;
            System.Threading.Monitor.Enter(statusLock);
            try
            {
                competitionStatus = status;
            }
            catch { }
            finally
            {
                System.Threading.Monitor.Exit(statusLock);
            }
            return true;
        }

        /// <summary>
        /// Returns 0 on any exception, so a failed count is indistinguishable from zero persons
        /// with that status.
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
        /// Asks the creator for a new local database; on null it returns false and leaves the
        /// previous localDb in place, otherwise it swaps the new one in under localDbLock.
        /// </summary>
        public bool CreateLocalDb(CompetitionDatabase db, RunnerRegisterDatabase licenseDb, string userRightsOwner, bool demo)
        {
            LocalCompetitionData localDbCreated = localDbCreator.CreateLocalDb(db, licenseDb, userRightsOwner, applicationStartupPath, demo);
            if (localDbCreated == null)
                return false;

            System.Threading.Monitor.Enter(localDbLock);
            try
            {
                localDb = localDbCreated;
            }
            catch { }
            finally
            {
                System.Threading.Monitor.Exit(localDbLock);
            }
            return true;
        }

        /// <summary>
        /// Looks up the person by primary key and records their category and competition number; a
        /// missing person or any exception leaves the number lists unchanged.
        /// </summary>
        private void NewCompetitionNumber(int personId, CompetitionDatabase db)
        {
            try
            {
                Person personInDb = db.GetPersonByPrimaryKey(personId);
                if (personInDb != null)
                    NewCompetitionNumber(personInDb.CategoryId, personInDb.CompNo);
            }
            catch { }
        }

        /// <summary>
        /// Adds a positive competition number to its category's list once. Example: category 5
        /// holding [101] and number 102 gives [101, 102]; 102 again changes nothing; 0 or a
        /// negative number is ignored; an unknown category gets a new list [number]. Exceptions are
        /// swallowed.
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
                            localDb.competitionNumbersPerCategory[categoryId].Add(compNo);
                    }
                    else
                    {
                        List<int> compNoList = new List<int>();
                        compNoList.Add(compNo);
                        localDb.competitionNumbersPerCategory.Add(categoryId, compNoList);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Full rebuild used by Start: drains the queued messages first so the update thread does
        /// not apply changes already contained in the freshly read prints.
        /// </summary>
        private bool CreatobriRio(CompetitionDatabase db)
        {
            //Empty (old) messages
            db.GetAndRemoveMessages(wakeupId);
            return CreatobriRio(-1, -1, db);
        }

        /// <summary>
        /// With categoryId -1 it rebuilds every print for the current day into a new dictionary and
        /// swaps it in under resultsLock; a null category array or a duplicate key from Add returns
        /// false and leaves results unchanged. With any other categoryId it reads one print and
        /// replaces the entry with the same Name.
        /// </summary>
        private bool CreatobriRio(int categoryId, int subCategoryId, CompetitionDatabase db)
        {
            try
            {
                if (categoryId != -1)
                {
                    CommunicationClasses.CategoryPrints prints = new ObriRio.CommunicationClasses.CategoryPrints(categoryId, subCategoryId);
                    prints.Read(db);
                    System.Threading.Monitor.Enter(resultsLock);
                    try
                    {
                        // Remove then Add replaces an existing print under the same name; an
                        // exception here is logged and true is still returned.
                        if (results.ContainsKey(prints.Name))
                            results.Remove(prints.Name);
                        results.Add(prints.Name, prints);
                    }
                    catch (Exception ex)
                    {
                        Log("CreatobriRio3: " + ex.Message);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(resultsLock);
                    }
                    return true;
                }
                Dictionary<string, CommunicationClasses.CategoryPrints> resultBuilder = new Dictionary<string, CommunicationClasses.CategoryPrints>();
                Category[] cats = db.GetCategoriesOfCurrentDay();
                if (cats == null)
                    return false;
                foreach(Category cat in cats)
                {
                    // A category with more than one subcategory gets one print per subcategory;
                    // otherwise one print with subcategory -1 is keyed by the category name alone.
                    if (cat.SubCategories.Count > 1)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            string resultName = cat.Name + "-" + subCat.Name;
                            CommunicationClasses.CategoryPrints prints = new ObriRio.CommunicationClasses.CategoryPrints(cat.Id, subCat.Id);
                            prints.Read(db);
                            resultBuilder.Add(resultName, prints);
                        }
                    }
                    else
                    {
                        string resultName = cat.Name;
                        CommunicationClasses.CategoryPrints prints = new ObriRio.CommunicationClasses.CategoryPrints(cat.Id, -1);
                        prints.Read(db);
                        resultBuilder.Add(resultName, prints);
                    }
                }
                System.Threading.Monitor.Enter(resultsLock);
                try
                {
                    results = resultBuilder;
                }
                catch (Exception ex)
                {
                    Log("CreatobriRio2: " + ex.Message);
                }
                finally
                {
                    System.Threading.Monitor.Exit(resultsLock);
                }
                return true;
            }
            catch (Exception ex2)
            {
                Log("CreatobriRio: " + ex2.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns a timestamp summary for the parts chosen by the bit mask: 1 for local data, 2
        /// for status, 4 for results. Example: 5 yields the local data entry, then the results
        /// entry mapping each print name to its timestamp. A part whose read throws is logged and
        /// left out while the others are still returned, and 0 yields an empty array.
        /// </summary>
        public CommunicationClasses.DataStatus[] GetDataStatus(int dataOfInterest)
        {
            List<CommunicationClasses.DataStatus> dataStatuses = new List<ObriRio.CommunicationClasses.DataStatus>();
            try
            {
                if ((dataOfInterest & 0x00000001) != 0)//localDb
                {
                    CommunicationClasses.DataStatus dataStatus = new ObriRio.CommunicationClasses.DataStatus(CommunicationClasses.DataStatus.Types.CompetitionData);
                    System.Threading.Monitor.Enter(localDbLock);
                    try
                    {
                        dataStatus.datas.Add(CommunicationClasses.DataStatus.DATA_STATUS_COMPETITION_TIME_STAMP, localDb.Updated);
                        dataStatuses.Add(dataStatus);
                    }
                    catch (Exception ex)
                    {
                        Log("GetDataStatus4: " + ex.Message);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(localDbLock);
                    }
                }
                if ((dataOfInterest & 0x00000002) != 0)//competitionStatus
                {
                    CommunicationClasses.DataStatus dataStatus = new CommunicationClasses.DataStatus(CommunicationClasses.DataStatus.Types.CompetitionStatus);
                    System.Threading.Monitor.Enter(statusLock);
                    try
                    {
                        dataStatus.datas.Add(CommunicationClasses.DataStatus.DATA_STATUS_COMPETITION_STATUS_TIME_STAMP, competitionStatus.Created);
                        dataStatuses.Add(dataStatus);
                    }
                    catch (Exception ex)
                    {
                        Log("GetDataStatus2: " + ex.Message);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(statusLock);
                    }
                }
                if ((dataOfInterest & 0x00000004) != 0)//results
                {
                    CommunicationClasses.DataStatus dataStatus = new CommunicationClasses.DataStatus(CommunicationClasses.DataStatus.Types.CategoryResults);
                    System.Threading.Monitor.Enter(resultsLock);
                    try
                    {
                        foreach (string resultName in results.Keys)
                        {
                            CommunicationClasses.CategoryPrints prints = results[resultName];
                            dataStatus.datas.Add(resultName, prints.TimeStamp);
                        }
                        dataStatuses.Add(dataStatus);
                    }
                    catch (Exception ex)
                    {
                        Log("GetDataStatus3: " + ex.Message);
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(resultsLock);
                    }
                }
            }
            catch (Exception ex2)
            {
                Log("GetDataStatus: " + ex2.Message);
                return null;
            }

            // Copies the list into an array in insertion order, so entries always follow the bit
            // order 1, 2, 4.
            int count = dataStatuses.Count;
            CommunicationClasses.DataStatus[] result = new ObriRio.CommunicationClasses.DataStatus[count];
            for (int i = 0; i < count; i++)
                result[i] = dataStatuses[i];

            return result;
        }

        /// <summary>
        /// Puts the cached objects requested by type into one ServerData, reading each under its
        /// lock; returns null for a null or empty request. For results, each request's Data is the
        /// print name; unknown names are skipped and a print requested twice is added once.
        /// </summary>
        public CommunicationClasses.ServerData FetchData(CommunicationClasses.FetchData[] types)
        {
            if (types == null || types.Length == 0)
                return null;
            CommunicationClasses.ServerData serverData = new ObriRio.CommunicationClasses.ServerData();
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i].Type == CommunicationClasses.DataStatus.Types.CompetitionData)
                {
                    System.Threading.Monitor.Enter(localDbLock);
                    try
                    {
                        serverData.localDb = localDb;
                    }
                    catch { }
                    finally
                    {
                        System.Threading.Monitor.Exit(localDbLock);
                    }
                }
                else if (types[i].Type == CommunicationClasses.DataStatus.Types.CompetitionStatus)
                {
                    System.Threading.Monitor.Enter(statusLock);
                    try
                    {
                        serverData.competitionStatus = competitionStatus;
                    }
                    catch { }
                    finally
                    {
                        System.Threading.Monitor.Exit(statusLock);
                    }
                }
                else if (types[i].Type == CommunicationClasses.DataStatus.Types.CategoryResults)
                {
                    System.Threading.Monitor.Enter(resultsLock);
                    try
                    {
                        CommunicationClasses.CategoryPrints prints;
                        if (results.TryGetValue(types[i].Data, out prints))
                        {
                            if(!serverData.results.Contains(prints))
                                serverData.results.Add(prints);
                        }
                    }
                    catch { }
                    finally
                    {
                        System.Threading.Monitor.Exit(resultsLock);
                    }
                }
            }
            return serverData;
        }

        /// <summary>
        /// Applies the queued database changes in phases: notify the backup manager, drain messages
        /// for this wakeup id, sort them into lists by type, update prints from results and split
        /// times, update local data, apply person changes to the prints, optionally reload all
        /// competitors, then rebuild the status. Each phase has its own catch, so a failure is
        /// logged without skipping later phases. A null message array ends the pass after the
        /// backup step.
        /// </summary>
        public void DoDatabaseUpdated()
        {
            try
            {
                // A new database object is opened for every pass rather than shared with Start.
                CompetitionDatabase db = new CompetitionDatabase();

                if(backupManager != null)
                    backupManager.DatabaseUpdated(db);
                
                // Set only by a start-time-for-all message; triggers the full reload of persons
                // and print basic data below.
                bool updateAllCompetitors = false;

                WakeupMessage[] messages = db.GetAndRemoveMessages(wakeupId);
                if (messages != null)
                {
                    List<NewResultsWrapper> newResults = new List<NewResultsWrapper>();

                    List<PersonModifyWrapper> personModifies = new List<PersonModifyWrapper>();
                    List<CategoryModifyWrapper> categoryModifies = new List<CategoryModifyWrapper>();
                    List<TeamModifyWrapper> teamModifies = new List<TeamModifyWrapper>();
                    List<NewStartTimeWrapper> newStartTimes = new List<NewStartTimeWrapper>();
                    List<TeamChangedResultWrapper> teamCategoriesChanged = new List<TeamChangedResultWrapper>();
                    // Set by new results and person additions, and later by category, subcategory
                    // and course changes found in the apply loop.
                    bool reCreateStatus = false;

                    foreach (WakeupMessage message in messages)
                    {
                        Log(message.WakeupType);
                        if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT)
                        {
                            reCreateStatus = true;
                            int categoryId, subCategoryId, personId, startTimeInSeconds, chipNo, finishOrPunchInSeconds;
                            if (WakeUpMessagesHelper.GetNewResultsData(message.WakeupMessageString,
                                out categoryId, out subCategoryId, out personId, out startTimeInSeconds, out chipNo, out finishOrPunchInSeconds))
                            {
                                // If an equal wrapper is already queued, the person id is appended
                                // to that wrapper's Persons; otherwise this wrapper is queued.
                                NewResultsWrapper wrapper = new NewResultsWrapper(categoryId, subCategoryId, personId);
                                if (newResults.Contains(wrapper))
                                {
                                    int pos = newResults.IndexOf(wrapper);
                                    newResults[pos].Persons.Add(personId);
                                }
                                else
                                {
                                    newResults.Add(wrapper);
                                }
                                // Only non-negative start times are queued as start-time changes
                                // for the person.
                                if (startTimeInSeconds >= 0)
                                {
                                    NewStartTimeWrapper newStart = new NewStartTimeWrapper(personId, startTimeInSeconds, true);
                                    newStartTimes.Add(newStart);
                                }
                                // Queued only with a positive chip number and a non-negative time;
                                // this wrapper is built with the chip number where the one above
                                // uses the person id.
                                if (finishOrPunchInSeconds >= 0 && chipNo > 0)
                                {
                                    NewStartTimeWrapper newStart = new NewStartTimeWrapper(chipNo, finishOrPunchInSeconds, true);
                                    newStartTimes.Add(newStart);
                                }
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY)
                        {
                            int personId, categoryId, subCategoryId, chipNo, loanCard, startTimeInSeconds, club;
                            bool outside;
                            string license;
                            string name;
                            if (WakeUpMessagesHelper.GetPersonModifyData(message.WakeupMessageString,
                                out personId, out categoryId, out subCategoryId, out outside, out chipNo, out loanCard, out startTimeInSeconds, out license, out name, out club))
                            {
                                personModifies.Add(new PersonModifyWrapper(personId, categoryId, subCategoryId, outside, chipNo, loanCard, startTimeInSeconds, license, name, club));
                                // Also records the person's competition number, read back from the
                                // database by id.
                                NewCompetitionNumber(personId, db);
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_ADD)
                        {
                            reCreateStatus = true;
                            Person person;
                            if (WakeUpMessagesHelper.GetPersonAddData(message.WakeupMessageString,
                                out person))
                            {
                                personModifies.Add(new PersonModifyWrapper(person));
                                // Records the competition number from the parsed Person itself,
                                // without a database lookup.
                                NewCompetitionNumber(person.CategoryId, person.CompNo);
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_CATEGORY_CHANGE)
                        {
                            int id, personId, newCategoryId, newSubCategoryId, oldCategoryId, oldSubCategoryId;
                            if (WakeUpMessagesHelper.GetCategoryChangeData(message.WakeupMessageString,
                                out id, out personId, out newCategoryId, out newSubCategoryId, out oldCategoryId, out oldSubCategoryId))
                            {
                                // Built with old and new category and subcategory ids; the apply
                                // loop detects this kind through oldSubCatId or oldCatId.
                                personModifies.Add(new PersonModifyWrapper(id, personId, newCategoryId, newSubCategoryId, oldCategoryId, oldSubCategoryId, true));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED)
                        {
                            // The flag is set even without a live manager; with a manager,
                            // unparsable data sends an error event with empty text instead.
                            updateAllCompetitors = true;
                            if (liveSendingManager != null)
                            {
                                int startTimeInSeconds;
                                bool randomOrder;
                                if (WakeUpMessagesHelper.GetStarttimeChangeForAllData(message.WakeupMessageString,
                                    out startTimeInSeconds, out randomOrder))
                                    liveSendingManager.AddNewEvent(LiveEvent.StartTimeChangedForAll(startTimeInSeconds, randomOrder));
                                else
                                    liveSendingManager.AddNewEvent(LiveEvent.Error(LiveEvent.LiveEventType.LiveStartTimeChangedForAll, ""));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_SPLIT_TIME)
                        {
                            int personId, checkingStatus, controlCodeIndex, punchInSeconds, lap;
                            if (WakeUpMessagesHelper.GetNewSplitTimeData(message.WakeupMessageString,
                                out personId, out checkingStatus, out controlCodeIndex, out punchInSeconds, out lap))
                            {
                                // Split times are queued in the same list as results, without the
                                // merging applied to new results.
                                newResults.Add(new NewSplitTimeWrapper(personId, checkingStatus, controlCodeIndex, punchInSeconds, lap));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY)
                        {
                            int catId;
                            string allowRandomCourses;
                            string lapsNo, legNo;
                            if (WakeUpMessagesHelper.GetRelayCategoryModifyData(message.WakeupMessageString,
                                out catId, out allowRandomCourses, out lapsNo, out legNo))
                            {
                                // Relay category settings are kept as strings and handed to
                                // LocalDbUpdater.
                                categoryModifies.Add(new CategoryModifyWrapper(catId, allowRandomCourses, lapsNo, legNo));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_TEAM_MODIFY)
                        {
                            int teamId, catId, subCatId, bib;
                            string name, license;
                            if (WakeUpMessagesHelper.GetTeamModifyData(message.WakeupMessageString,
                                out teamId, out catId, out subCatId, out bib, out name, out license))
                            {
                                teamModifies.Add(new TeamModifyWrapper(teamId, catId, subCatId, bib, name, license));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_TEAM_RESULT)
                        {
                            int personId, categoryId, subCategoryId, chipNo;
                            if (WakeUpMessagesHelper.GetNewTeamResultsData(message.WakeupMessageString,
                                out personId, out categoryId, out subCategoryId, out chipNo))
                            {
                                // Team results only feed the local data update; the prints of
                                // affected teams are refreshed later through allAffectedTeams.
                                teamCategoriesChanged.Add(new TeamChangedResultWrapper(categoryId, personId, subCategoryId, chipNo));
                            }
                        }
                        else if (message.WakeupType == WakeUpMessagesHelper.WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON)
                        {
                            int personId, startTime;
                            if (WakeUpMessagesHelper.GetPersonStartTime(message.WakeupMessageString,
                                out personId, out startTime))
                            {
                                // Queued like the start times taken from new results.
                                NewStartTimeWrapper newStart = new NewStartTimeWrapper(personId, startTime, true);
                                newStartTimes.Add(newStart);
                            }
                        }
                    }

                    // Passed to ResultsUpdater and then to LocalDbUpdater; a non-empty list alone
                    // is enough to trigger the local data phase.
                    List<int> newCompetitionNumbers = new List<int>();
                    System.Threading.Monitor.Enter(resultsLock);
                    try
                    {
                        // Runs under resultsLock even when no results were queued, since the
                        // start-time list is passed along too.
                        ResultsUpdater.UpdatobriRio(newResults, db, results, liveSendingManager, newCompetitionNumbers, newStartTimes);
                    }
                    catch (Exception ex)
                    {
                        Log("PreRaceClient::DataHandler::DoDatabaseUpdated: " + ex.Message);
                    }
                    finally 
                    {
                        System.Threading.Monitor.Exit(resultsLock);
                    }

                    #region check for TEAM
                    List<Team> allAffectedTeams = new List<Team>();
                    // The local data and person-apply phases run only if at least one of these
                    // lists has entries.
                    if (personModifies.Count > 0 || categoryModifies.Count > 0 || teamModifies.Count > 0 || newCompetitionNumbers.Count > 0 || teamCategoriesChanged.Count > 0 || newStartTimes.Count > 0)
                    {
                        System.Threading.Monitor.Enter(localDbLock);
                        try
                        {
                            // Also reports, through allAffectedTeams, the teams whose prints must
                            // be refreshed.
                            LocalDbUpdater.UpdateLocalDb(personModifies, categoryModifies, teamModifies, newCompetitionNumbers, newStartTimes, teamCategoriesChanged,
                                localDb, db, this, out allAffectedTeams);
                        }
                        catch (Exception ex)
                        {
                            Log("PreRaceClient::DataHandler::DoDatabaseUpdated2: " + ex.Message);
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(localDbLock);
                        }

                        System.Threading.Monitor.Enter(resultsLock);
                        try
                        {
                            // For each person change, walks the prints and dispatches by wrapper
                            // shape: a new person, a subcategory move, a category move, a course
                            // change, or a plain data change. The added flag lets a move stop
                            // after two hits, one removal and one addition. Example: moving from
                            // category 3 subcategory 1 to category 4 subcategory 2 removes from
                            // print (3,1), then adds to print (4,2) and breaks. When one print
                            // matches both, removal sets added and the addition then breaks.
                            foreach (PersonModifyWrapper wrapper in personModifies)
                            {
                                bool added = false;
                                foreach (CommunicationClasses.CategoryPrints categoryPrints in results.Values)
                                {
                                    string dossardOrBibNumber;
                                    string shortId;
                                    if (wrapper.person != null)//add new person
                                    {
                                        // A new person goes into the first print that accepts
                                        // them; the returned bib number and short id go into the
                                        // live event.
                                        if (categoryPrints.AddNewOpenPerson(wrapper.person, out dossardOrBibNumber, out shortId))
                                        {
                                            if (liveSendingManager != null)
                                                liveSendingManager.AddNewEvent(LiveEvent.NewPerson(wrapper.person, dossardOrBibNumber, shortId));
                                            break;
                                        }
                                    }
                                    else if (wrapper.oldSubCatId > 0)//split categories, or category&&subcategory change
                                    {
                                        reCreateStatus = true;
                                        if (categoryPrints.CategoryId == wrapper.oldCatId && categoryPrints.SubCategoryId == wrapper.oldSubCatId)//remove
                                        {
                                            categoryPrints.RemovePerson(wrapper.personId);
                                            if (added)
                                                break;
                                            else
                                                added = true;
                                        }
                                        if (categoryPrints.CategoryId == wrapper.newCatId)
                                        {
                                            // With a positive new subcategory only the print with
                                            // that subcategory receives the person; otherwise any
                                            // print of the new category does.
                                            if (wrapper.newSubCatId > 0)//add
                                            {
                                                if (categoryPrints.SubCategoryId == wrapper.newSubCatId)
                                                {
                                                    categoryPrints.NewResult(wrapper.personId, db);
                                                    if (liveSendingManager != null)
                                                        liveSendingManager.AddNewEvent(LiveEvent.CategoryOrCourseChange(wrapper.personId, categoryPrints, db));
                                                    if (added)
                                                        break;
                                                    else
                                                        added = true;
                                                }
                                            }
                                            else
                                            {
                                                categoryPrints.NewResult(wrapper.personId, db);
                                                if (liveSendingManager != null)
                                                    liveSendingManager.AddNewEvent(LiveEvent.CategoryOrCourseChange(wrapper.personId, categoryPrints, db));
                                                if (added)
                                                    break;
                                                else
                                                    added = true;
                                            }
                                        }
                                    }
                                    else if (wrapper.oldCatId > 0)//category change
                                    {
                                        reCreateStatus = true;
                                        if (categoryPrints.CategoryId == wrapper.oldCatId)//remove
                                        {
                                            categoryPrints.RemovePerson(wrapper.personId);
                                            if (added)
                                                break;
                                            else
                                                added = true;
                                        }
                                        if (categoryPrints.CategoryId == wrapper.newCatId)
                                        {
                                            if (wrapper.newSubCatId > 0)//add
                                            {
                                                if (categoryPrints.SubCategoryId == wrapper.newSubCatId)
                                                {
                                                    categoryPrints.NewResult(wrapper.personId, db);
                                                    if (liveSendingManager != null)
                                                        liveSendingManager.AddNewEvent(LiveEvent.CategoryOrCourseChange(wrapper.personId, categoryPrints, db));
                                                    if (added)
                                                        break;
                                                    else
                                                        added = true;
                                                }
                                            }
                                            else
                                            {
                                                categoryPrints.NewResult(wrapper.personId, db);
                                                if (liveSendingManager != null)
                                                    liveSendingManager.AddNewEvent(LiveEvent.CategoryOrCourseChange(wrapper.personId, categoryPrints, db));
                                                if (added)
                                                    break;
                                                else
                                                    added = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A positive new course id means a course change; the
                                        // first print whose ModifyCourse succeeds ends the search.
                                        if (wrapper.newCourseId > 0)//course change
                                        {
                                            reCreateStatus = true;
                                            string error = "";
                                            if (categoryPrints.ModifyCourse(wrapper.personId, db, out error))
                                            {
                                                if (liveSendingManager != null)
                                                    liveSendingManager.AddNewEvent(LiveEvent.CategoryOrCourseChange(wrapper.personId, categoryPrints, db));
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if (wrapper.newCard != wrapper.card)//card change
                                            {
                                                ObriRio.DataAccessLayer.Competition competition = db.GetCompetition();
                                                // The new card is written to the database only when
                                                // the competition type equals 2; the prints are
                                                // updated in every case.
                                                if (competition.CompetitionType == 2)
                                                {
                                                    Person person = db.GetPersonByPrimaryKey(wrapper.personId, true);
                                                    db.UpdatePersonCard(person, wrapper.newCard);
                                                }
                                            }
                                            // The start time is passed as a TimeSpan built from
                                            // seconds; the first print that reports a change sends
                                            // the live event and ends the search.
                                            if (categoryPrints.ModifyPerson(wrapper.personId, wrapper.newCard, wrapper.loanCard, wrapper.outside,
                                                wrapper.newCompNo, wrapper.newLicense, wrapper.newName, wrapper.newClub, TimeSpan.FromSeconds(wrapper.startTimeInSeconds)))
                                            {
                                                if (liveSendingManager != null)
                                                    liveSendingManager.AddNewEvent(LiveEvent.PersonModify(wrapper.personId, wrapper.newLicense, wrapper.newName, wrapper.newClub, wrapper.newCard, wrapper.newCompNo, wrapper.startTimeInSeconds, wrapper.loanCard, wrapper.outside));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Team prints are refreshed with the teams reported by LocalDbUpdater
                            // together with the team changes read from the messages.
                            if (allAffectedTeams.Count > 0)
                            {
                                TeamResultsUpdater.UpdateCategoryPrints(allAffectedTeams, teamModifies, results, db);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("PreRaceClient::DataHandler::DoDatabaseUpdated3: " + ex.Message);
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(resultsLock);
                        }
                    }
                    #endregion
                    
                    // Full reload after a start time change for everyone: local persons are
                    // replaced from the database, then every print refreshes its basic person
                    // data. A null person array leaves local data untouched.
                    if (updateAllCompetitors)
                    {
                        System.Threading.Monitor.Enter(localDbLock);
                        try
                        {
                            int counter = -1;
                            Person[] persons = db.GetAllPersonsOfCurrentDay();
                            if (persons != null)
                            {
                                localDb.ClearPersons();
                                localDb.competitorCount = persons.Length;
                                foreach (Person person in persons)
                                {
                                    // A person with card 0, or whose card ContainsCard already
                                    // reports, is stored under the next negative key (-1, -2,
                                    // ...); others under their card number. Example: two persons
                                    // with card 0 get keys -1 and -2.
                                    if (localDb.ContainsCard(person.CardNo) || person.CardNo == 0)
                                    {
                                        localDb.AddPerson(counter, person);
                                        counter--;
                                    }
                                    else
                                    {
                                        localDb.AddPerson(person.CardNo, person);
                                    }
                                }
                                // Updates the local data timestamp so GetDataStatus reports the
                                // change.
                                localDb.UpdateTimeStamp();
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("PreRaceClient::DataHandler::DoDatabaseUpdated5: " + ex.Message);
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(localDbLock);
                        }

                        System.Threading.Monitor.Enter(resultsLock);
                        try
                        {
                            foreach (CommunicationClasses.CategoryPrints categoryPrints in results.Values)
                            {
                                categoryPrints.ModifyAllPersonsBasicData(db);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("PreRaceClient::DataHandler::DoDatabaseUpdated6: " + ex.Message);
                        }
                        finally
                        {
                            System.Threading.Monitor.Exit(resultsLock);
                        }
                    }
                    // The status is rebuilt from the same database object only when a message or a
                    // change in the apply loop asked for it.
                    if (reCreateStatus)
                        CreateCompetitionStatus(db);
                }
            }
            catch (Exception ex)
            {
                Log("PreRaceClient::DataHandler::DoDatabaseUpdated4: " + ex.Message);
            }
        }
        #endregion

        #region ILogProvider members

        /// <summary>
        /// ILogProvider entry point used by helpers given this instance, such as the backup manager
        /// and LocalDbUpdater.
        /// </summary>
        public void FireLog(string message)
        {
            Log(message);
        }

        /// <summary>
        /// Static so it can be called without an instance; forwards every message to MainForm.Log.
        /// </summary>
        public static void Log(string message)
        {
            MainForm.Log(message);
        }

        #endregion
    }
}
