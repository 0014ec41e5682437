/*
 * Drives the server side of a competition through a fixed startup sequence on a background task
 * and reports the first failing step, or NoErrors, to a callback with an optional error text.
 * Startup checks that the database engine is installed, backs up the database file, and creates
 * the data handler. It then makes sure the engine is running with its UDFs, registers the database
 * path in the aliases file and tests a connection. Last, it optionally creates live publishing,
 * starts the data handler and then the communication service. Stopping undoes these steps in
 * reverse and then repairs the database. While running, the data handler pushes new snapshots back
 * through the observer methods, which forward them to the communication service.
 */
using ObriRio.CommunicationServer.Service.Interface;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses.DataContract;
using Results = ObriRio.CommunicationClasses.DataContract.Results;
using ObriRio.LiveManager;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Views;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// Acts as the data observer for the data handler it starts, so status, local database and
    /// result updates reach the communication service without the handler knowing about it.
    /// </summary>
    public class CompetitionManager : DataHandler.IDataObserver
    {
        private FireBirdProvider _firebird;
        private ILanguageProvider _language;
        private ILogProvider _log;
        /// <summary>
        /// Filled by MEF when the constructor calls SatisfyImportsOnce; every start, stop and
        /// forwarding call goes through it.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        private ICommunicationService _wcfService;
        /// <summary>
        /// Set by CreateServerDataHandler early in each start and read by StartDataHandler and
        /// StopDataHandler.
        /// </summary>
        private DataHandler _dataHandler;

        /// <summary>
        /// Each value names the startup step that failed; StartCompetitionAsync reports exactly one
        /// of them, or NoErrors, each time it reaches its callback.
        /// </summary>
        public enum StartupErrors
        {
            NoErrors,
            FirebirdNotInstalled,
            CannotWriteToBackupFolder,
            ServerDataHandlerCreateFailed,
            CouldNotStartFirebird,
            CouldNotInstallUdfs,
            CouldNotGetAliasesPath,
            DatabasePathCouldNotBeSetToDatabaseService, 
            TestConnectionFailed,
            LiveServiceCreateFailed,
            DataHandlerCreateFailed,
            WcfStartFailed
        }

        /// <summary>
        /// Serves as both input and output for a start: CreateLiveService fills
        /// LiveEventSendingManager, and StartDataHandler fills CompetitionStatus, LocalDb and
        /// Results before StartWcfService reads them.
        /// </summary>
        public class StartSettings
        {
            public string CurrentDatabasePath { get; set; }
            /// <summary>
            /// Used directly by the communication service, while the data handler's wakeup port is
            /// this value plus one, e.g. 9000 gives 9001.
            /// </summary>
            public int ServerPort { get; set; } 
            public bool StartLiveService { get; set; } 
            public string LicenseHash { get; set; }
            public string ApiKey { get; set; }
            public int LiveID { get; set; }
            public bool Demo { get; set; }
            public string UserRightsOwner { get; set; }
            public ObriRio.UtilityClasses.IThreading ThreadingProvider { get; set; }
            public ObriRio.WpfControls.Localization.ILocalizationProvider LocalizationProvider { get; set; }
            public ObriRio.UtilityClasses.ILanguageProvider LanguageProvider { get; set; }
            public CompetitionServerView CompetitionServerView { get; set; }
            public IBackupErrorObserver BackupErrorObserver { get; set; }
            public ObriRio.CommunicationClasses.Interface.IClientConnectionObserver ClientConnectionObserver { get; set; }
            public LiveEventSendingManager LiveEventSendingManager { get; set; }

            public CompetitionStatus CompetitionStatus { get; set; }
            public LocalDatabase LocalDb { get; set; }
            public Results Results { get; set; }
        }

        public class StopSettings
        {
            public CompetitionDatabase DB { get; set; }
        }

        public CompetitionManager(FireBirdProvider firebird, ILanguageProvider language, ILogProvider log)
        {
            _firebird = firebird;
            _language = language;
            _log = log;
            // Must run before any start, stop or forwarding call, because it is what fills
            // _wcfService.
            MEFContainer.SatisfyImportsOnce(this);
        }

        public bool FirebirdIsInstalled()
        {
            return _firebird.FirebirdIsInstalled();
        }

        public void InstallFirebird()
        {
            // Answering No leaves everything unchanged; an install exception is logged and shown
            // but not rethrown, so a caller learns the outcome only by calling FirebirdIsInstalled
            // again.
            if (Utilities.MessageBox(GetString("WANT_TO_INSTALL_FIREBIRD.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    _firebird.InstallFirebird();
                }
                catch(Exception ex)
                {
                    Log("firebird install failed", ex);
                    Utilities.OkMessageBox("UNEXPECTED ERROR", MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns at once; the callback runs on the started task, not on the caller's thread, so a
        /// UI caller has to marshal the result back itself.
        /// </summary>
        public void StartCompetitionAsync(StartSettings settings, Action<StartupErrors, string> finishedCallback)
        {
            Task.Factory.StartNew(() =>
            {
                Log(" - Starting Competition - ");
                // Nothing has been started yet, so this failure needs no cleanup.
                if (!_firebird.FirebirdIsInstalled())
                {
                    finishedCallback.Invoke(StartupErrors.FirebirdNotInstalled, "");
                    return;
                }
                Log(" - Starting Competition - Firebird installed");
                
                string error = "";
                string backupLogFile = "";
                // The backup log path it yields may be empty when no backup folder is configured;
                // that value is passed unchanged to the data handler.
                if (!InitializeBackup(settings.CurrentDatabasePath, out backupLogFile))
                {
                    finishedCallback.Invoke(StartupErrors.CannotWriteToBackupFolder, "");
                    return;
                }

                if (!CreateServerDataHandler(backupLogFile))
                {
                    finishedCallback.Invoke(StartupErrors.ServerDataHandlerCreateFailed, "");
                    return;
                }

                // Clears any alias entry left from an earlier run before the engine is checked;
                // the current database path is written further down.
                _firebird.RemoveDatabaseFromAliasesConf();
                if (!_firebird.FirebirdIsRunning())
                {
                    if (!_firebird.StartFirebird(out error))
                    {
                        finishedCallback.Invoke(StartupErrors.CouldNotStartFirebird, error);
                        return;
                    }
                }

                Log(" - Starting Competition - Firebird Started");

                // The UDFs are copied with the engine stopped and the engine is restarted
                // afterwards; if copying fails, the engine stays stopped.
                if (!_firebird.IsUdfsInstalled())
                {
                    _firebird.StopFirebird();
                    if (!_firebird.InstallUdfsToFirebirdPath())
                    {
                        finishedCallback.Invoke(StartupErrors.CouldNotInstallUdfs, "");
                        return;
                    }
                    if (!_firebird.StartFirebird(out error))
                    {
                        finishedCallback.Invoke(StartupErrors.CouldNotStartFirebird, error);
                        return;
                    }
                }

                Log(" - Starting Competition - Udfs Installed");

                // The error text is filled by reference, and an empty or whitespace path counts as
                // failure.
                string aliasesPath = _firebird.GetAliasesPath(out error);
                if (string.IsNullOrWhiteSpace(aliasesPath))
                {
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.CouldNotGetAliasesPath, error);
                    return;
                }

                if (!_firebird.WriteDatabaseToAliasesConf(settings.CurrentDatabasePath, aliasesPath))
                {
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.DatabasePathCouldNotBeSetToDatabaseService, "");
                    return;
                }

                Log(" - Starting Competition - Aliases ok");

                // From here on, each failure removes the alias entry and stops the engine before
                // reporting, which undoes the registration made just above.
                if (!TestDatabaseConnection(out error))
                {
                    _firebird.RemoveDatabaseFromAliasesConf();
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.TestConnectionFailed, error);
                    return;
                }

                Log(" - Starting Competition - Connected to Database");

                if (!CreateLiveService(settings))
                {
                    _firebird.RemoveDatabaseFromAliasesConf();
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.LiveServiceCreateFailed, "");
                    return;
                }

                // Must run before StartWcfService, because it stores the LocalDb,
                // CompetitionStatus and Results snapshots in settings, and the service is started
                // with them.
                if (!StartDataHandler(settings))
                {
                    _firebird.RemoveDatabaseFromAliasesConf();
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.DataHandlerCreateFailed, "");
                    return;
                }

                // This is the only failure that also stops the data handler, because it is the
                // only step that comes after the handler has started.
                if (!StartWcfService(settings))
                {
                    StopDataHandler();
                    _firebird.RemoveDatabaseFromAliasesConf();
                    _firebird.StopFirebird();
                    finishedCallback.Invoke(StartupErrors.WcfStartFailed, "");
                    return;
                }

                Log(" - Competition Started- ");
                finishedCallback.Invoke(StartupErrors.NoErrors, "");
            });
        }

        /// <summary>
        /// Shutdown stops the data handler first and then the communication service, so no updates
        /// are forwarded into a stopped service. Next it removes the alias and stops the engine,
        /// and finally runs maintenance on settings.DB. The returned task lets a caller wait for
        /// it, and the callback runs last.
        /// </summary>
        public Task StopCompetitionAsync(StopSettings settings, bool programClosing, Action finishedCallback)
        {
            return Task.Factory.StartNew(() =>
            {
                Log(" - Stopping Competition - ");

                StopDataHandler();
                Log(" - DataHandler stopped -");

                StopWcfService();
                Log(" - WCF Stopped - ");

                _firebird.RemoveDatabaseFromAliasesConf();

                Log(" - aliases removed - ");

                _firebird.StopFirebird();

                Log(" - firebird stopped - ");

                // A failure here is ignored so that the repair and index maintenance below still
                // run.
                try
                {
                    settings.DB.RemoveWakeupSettings();
                }
                catch
                {
                }

                Log(" - Wakeup Settings Removed - ");

                settings.DB.RepairDatabase();

                Log(" - Database repaired - ");

                settings.DB.executeIndexMaintenance();

                Log(" - Competition Stopped - ");

                finishedCallback();
            });
        }

        private void StopWcfService()
        {
            _wcfService.Stop();
        }

        private bool StartWcfService(StartSettings settings)
        {
            _wcfService.SetLogProvider(_log);
            // Returns the service's own success flag, which StartCompetitionAsync turns into
            // WcfStartFailed.
            return _wcfService.Start(settings.ServerPort, settings.CompetitionStatus, settings.LocalDb, settings.Results, settings.ClientConnectionObserver);
        }

        /// <summary>
        /// Can be called before a handler exists or after a failed start; exceptions are only
        /// logged, so the stop sequence continues.
        /// </summary>
        private void StopDataHandler()
        {
            try
            {
                if (_dataHandler != null)
                {
                    _dataHandler.Stop();
                }
            }
            catch (Exception ex)
            {
                Log("StopDataHandler", ex);
            }
        }

        /// <summary>
        /// Requires CreateServerDataHandler to have succeeded earlier in the same start.
        /// DataObserver is this manager, so later updates arrive through the New* methods. The
        /// register database is expected as RUNNERREGISTER.EDB in the application folder.
        /// </summary>
        private bool StartDataHandler(StartSettings settings)
        {
            string error;
            LocalDatabase localDb;
            CompetitionStatus compStatus;
            Results results;
            if (!_dataHandler.Start(new DataHandler.Settings
            {
                WakeupPort = settings.ServerPort + 1,
                LicenseDatabasePath = Application.StartupPath + "\\RUNNERREGISTER.EDB",
                UserRightsOwner = settings.UserRightsOwner,
                Demo = settings.Demo,
                LiveSendingManager = settings.LiveEventSendingManager,
                BackupErrorObserver = settings.BackupErrorObserver,
                DataObserver = this,
                Language = settings.LanguageProvider}, 
                out error, out localDb, out compStatus, out results))
            {
                Log("StartDataHandler::" + error);
                return false;
            }
            // Copies the handler's outputs into settings, where StartWcfService picks them up.
            settings.LocalDb = localDb;
            settings.CompetitionStatus = compStatus;
            settings.Results = results;
            return true;
        }

        /// <summary>
        /// When StartLiveService is false nothing is created, LiveEventSendingManager keeps its
        /// incoming value, and the result is still true; only an exception counts as failure.
        /// </summary>
        private bool CreateLiveService(StartSettings settings)
        {
            try
            {
                LiveEventSendingManager liveManager = null;
                if (settings.StartLiveService)
                {
                    var liveLogHandler = new LiveLogHandler(System.Windows.Forms.Application.StartupPath, settings.ThreadingProvider);
                    liveManager = new LiveEventSendingManager(settings.LocalizationProvider, settings.LanguageProvider, liveLogHandler, new CompetitionDatabase(), settings.LicenseHash, settings.LiveID, settings.ApiKey);
                    // The cast throws if the manager does not implement ILiveEventsService; the
                    // catch below then turns that into a false result.
                    settings.CompetitionServerView.CreateLiveService((ILiveEventsService)liveManager, settings.LocalizationProvider);
                    settings.LiveEventSendingManager = liveManager;
                }
            }
            catch (Exception ex)
            {
                Log("CreateLiveService", ex);
                return false;
            }
            return true;
        }

        private bool CreateServerDataHandler(string backupLogFile)
        {
            try
            {
                // Replaces any handler from an earlier start.
                _dataHandler = new DataHandler(Application.StartupPath, backupLogFile);
            }
            catch (Exception ex)
            {
                Log("CreateServerDataHandler", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true both when the backup is made and when it is skipped because the folder
        /// setting is blank or could not be read, and returns false when a configured folder does
        /// not exist or the copy or log creation fails. For example, folder X and database race.edb
        /// give X\race_backup.edb and X\race_backup.log.
        /// </summary>
        private bool InitializeBackup(string currentDatabasePath, out string logFile)
        {
            string backupFile = "";
            logFile = "";
            try
            {
                string backupFolder = DatabaseBackupSettings.GetBackupFolder();
                // Covers three cases: an existing folder builds both paths, a non-blank missing
                // folder fails, and a blank setting leaves both paths empty so the backup is
                // skipped.
                if (Directory.Exists(backupFolder))
                {
                    backupFile = backupFolder;
                    if (!backupFile.EndsWith("\\"))
                    {
                        backupFile += "\\";
                    }
                    backupFile += Path.GetFileNameWithoutExtension(currentDatabasePath);
                    logFile = backupFile + "_backup.log";
                    backupFile += "_backup.edb";
                }
                else if (!string.IsNullOrWhiteSpace(backupFolder))
                {
                    return false;
                }
            }
            catch
            {
                // An exception while reading the setting or building the paths is treated as
                // having no backup folder, not as a failure.
                backupFile = "";
                logFile = "";
            }

            if (backupFile == "" || logFile == "")
            {
                return true;
            }

            try
            {
                // Overwrites any backup left by an earlier start of the same database.
                File.Copy(currentDatabasePath, backupFile, true);
                Log("Current database copied as backup " + backupFile);

                try
                {
                    // A failed delete is only logged; File.Create below truncates the file anyway,
                    // and if the file is locked, the outer catch returns false.
                    if(File.Exists(logFile))
                    {
                        File.Delete(logFile);
                        Log("Deleted backup log file " + logFile);
                    }
                }
                catch
                {
                    Log("Deleted backup log file failed. " + logFile);
                }

                // Close releases the handle that File.Create opens, leaving only an empty log file
                // behind.
                File.Create(logFile).Close();
                Log("Created backup log file " + logFile);

                return true;
            }
            catch
            {
                return false;
            }
        }

        private bool TestDatabaseConnection(out string error)
        {
            error = "";
            try
            {
                // Pauses 500 ms before connecting. Any exception while reading the revision counts
                // as failure, and error always comes back empty because the exception text goes
                // only to the log.
                Thread.Sleep(500);
                var testDb = new CompetitionDatabase();
                testDb.getDatabaseRevision();
                return true;
            }
            catch (Exception ex)
            {
                Log("TestDatabaseConnection", ex);
                return false;
            }
        }

        private string GetString(string name)
        {
            return _language.GetString(name);
        }

        private void Log(string message)
        {
            _log.FireLog("CompetitionManager: " + message);
        }

        private void Log(string message, Exception ex)
        {
            _log.FireLog("CompetitionManager: " + message + " " + ex.Message);
        }

        public void NewCompetitionStatus(CompetitionStatus status)
        {
            // Each forwarding method does nothing while the imported service is null.
            if (_wcfService != null)
            {
                _wcfService.NewCompetitionStatus(status);
            }
        }

        public void NewLocalDatabase(LocalDatabase localDb)
        {
            if (_wcfService != null)
            {
                _wcfService.NewLocalDatabase(localDb);
            }
        }

        public void NewResults(Results results)
        {
            if (_wcfService != null)
            {
                _wcfService.NewResults(results);
            }
        }
    }
}
