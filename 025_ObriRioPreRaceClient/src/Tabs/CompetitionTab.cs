/*
 * Starts and stops the competition server for the open database through a CompetitionManager and
 * passes the outcome to the main form and to the server view service created in the constructor.
 * Before the asynchronous start, StartCompetition stops card reading and the results client,
 * closes the form's database connection and disables the competition controls.
 * CompetitionStartFinished then runs on the UI thread and either marks the competition running or
 * reports the startup error and re-enables the controls. StopCompetition works the same way, with
 * CompetitionStopFinished restoring the tabs and restarting the results client. The callers'
 * callbacks are kept in fields, so a later call replaces a pending one.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Threading.Tasks;

using ObriRio;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Server;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WakeupServices;
using ObriRio.WpfControls.Services;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Also serves as the backup error observer for the manager and as the service behind the
    /// server view.
    /// </summary>
    class CompetitionTab : Server.IBackupErrorObserver, ICompetitionServerService
    {
        MainForm parent;

        /// <summary>
        /// Changed only inside the UI-thread continuations of start and stop, so it stays false
        /// until a startup has fully succeeded.
        /// </summary>
        bool _competitionRunning = false;
        public bool CompetitionRunning
        {
            get { return _competitionRunning; }
        }

        /// <summary>
        /// Each start or stop call overwrites these, so only the latest caller is notified when an
        /// operation finishes.
        /// </summary>
        Action<bool> _competitionStartFinishedCallback;
        Action _competitionStopFinishedCallback;

        ICompetitionServerUIService _competitionServerUIService;
        CompetitionManager _competitionManager;

        /// <summary>
        /// The view service is created with this object as its service, and the manager gets a
        /// Firebird provider built from the form.
        /// </summary>
        public CompetitionTab(MainForm parent)
        {
            this.parent = parent;
            _competitionServerUIService = UI.CompetitionServerView.Create(this, UI, UI);

            _competitionManager = new CompetitionManager(new FireBirdProvider(UI, UI), UI, UI);
        }

        MainForm UI
        {
            get { return this.parent; }
        }

        public void UpdateBackupFolder()
        {
            _competitionServerUIService.UpdateBackupFolder();
        }

        /// <summary>
        /// Reads the competition type from the database on each call; type 3 counts as relay.
        /// </summary>
        private bool IsRelay()
        {
            return (UI.Db.GetCompetition().CompetitionType == 3);
        }

        /// <summary>
        /// Notifies the view of the shutdown before stopping. When no competition runs, the
        /// callback is never invoked, unlike with StopCompetition.
        /// </summary>
        public void DoStopCompetition(Action competitionStoppedCallback)
        {
            if (CompetitionRunning)
            {
                _competitionServerUIService.ProgramShuttingDown();
                StopCompetition(competitionStoppedCallback);
            }
        }

        public void InstallFirebird()
        {
            _competitionManager.InstallFirebird();
        }

        public bool FirebirdIsInstalled()
        {
            return _competitionManager.FirebirdIsInstalled();
        }

        /// <summary>
        /// Live status is on only with a live id above zero and rights of at least LEVEL_2_SERVICE;
        /// the second flag is set only while the live tab shows page 2. Any exception leaves the
        /// status as it was.
        /// </summary>
        public void CompetitionTabActivated()
        {
            try
            {
                if (UI.GetLiveId() > 0 && UI.UserRightsLevel >= REGISTER_LEVEL.LEVEL_2_SERVICE)
                {
                    if (UI.LiveTab.CurrentLivePage != 2)
                    {
                        _competitionServerUIService.SetLiveStatus(true, false);
                    }
                    else
                    {
                        _competitionServerUIService.SetLiveStatus(true, true);
                    }
                }
                else
                {
                    _competitionServerUIService.SetLiveStatus(false, false);
                }
            }
            catch
            {
                return;
            }
        }

        private string GetString(string name)
        {
            return UI.GetString(name);
        }

        /// <summary>
        /// Can be reached from a thread other than the UI thread; it re-runs itself through Invoke
        /// so the message is always shown on the UI thread.
        /// </summary>
        public void BackupBroken()
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new Action(BackupBroken));
                return;
            }

            _competitionServerUIService.ShowErrorMessage(GetString("ERROR_IN_BACKUP.Text"));
            MainForm.Log("Backup Broken");
        }

        /// <summary>
        /// When a competition is already running, the callback receives false on a thread-pool task
        /// rather than the UI thread, and nothing else happens.
        /// </summary>
        public void StartCompetition(int communicationPort, bool startLiveService, Action<bool> finishedCallback)
        {
            _competitionStartFinishedCallback = finishedCallback;
            if (CompetitionRunning)
            {
                Task.Factory.StartNew(() =>
                {
                    _competitionStartFinishedCallback(false);
                });
                return;
            }

            // These steps run before the asynchronous start; the controls disabled here are
            // enabled again only by a failed start or a completed stop.
            UI.StopCardReading();
            StopResultsControl();

            UI.Db.CloseConnection();

            UI.EnableCompetition(false);

            // Demo is set whenever the rights level is not a valid single-day license. This object
            // receives backup errors, and the view service receives client connection events.
            CompetitionManager.StartSettings settings = new CompetitionManager.StartSettings()
            {
                CurrentDatabasePath = UI.CurrentDatabasePath,
                ServerPort = communicationPort,
                StartLiveService = startLiveService,
                LicenseHash = UI.LicenseHash,
                ApiKey = UI.GetApiKey(),
                LiveID = UI.GetLiveId(),
                Demo = !UserRights.IsValidSingleDayLicense(UI.UserRightsLevel),
                UserRightsOwner = UI.UserRightsOwner,
                ThreadingProvider = UI,
                LocalizationProvider = UI,
                LanguageProvider = UI,
                CompetitionServerView = UI.CompetitionServerView,
                BackupErrorObserver = this,
                ClientConnectionObserver = (ObriRio.CommunicationClasses.Interface.IClientConnectionObserver)_competitionServerUIService
            };
            _competitionManager.StartCompetitionAsync(settings, CompetitionStartFinished);
        }

        public void StopCompetition(Action finishedCallback)
        {
            // When nothing runs, the callback still fires, on a thread-pool task; otherwise it
            // fires from CompetitionStopFinished on the UI thread.
            _competitionStopFinishedCallback = finishedCallback;
            if (CompetitionRunning)
            {
                CompetitionManager.StopSettings settings = new CompetitionManager.StopSettings()
                {
                    DB = UI.Db
                };
                _competitionManager.StopCompetitionAsync(settings, false, CompetitionStopFinished);
                return;
            }
            Task.Factory.StartNew(() =>
            {
                _competitionStopFinishedCallback();
            });
        }

        /// <summary>
        /// Called by the manager when the start ends and marshalled onto the UI thread through
        /// Invoke. Success sets the running flag and returns before the controls are re-enabled.
        /// Every error case shows its message and then falls through to re-enabling and a false
        /// callback, as does any value not listed.
        /// </summary>
        private void CompetitionStartFinished(CompetitionManager.StartupErrors errors, string message)
        {
            UI.Invoke(new Action<CompetitionManager.StartupErrors, string>(((err, msg) =>
            {
                switch (err)
                {
                    case CompetitionManager.StartupErrors.NoErrors:
                        _competitionRunning = true;
                        UI.ShowCompetitionNumbers(false);
                        UI.CoursesTab.HideRecalculateButton();
                        _competitionStartFinishedCallback(true);
                        return;
                    case CompetitionManager.StartupErrors.FirebirdNotInstalled:
                        // Even after an install attempt the start is still reported as failed, so
                        // the competition has to be started again.
                        if (Utilities.MessageBox(GetString("WANT_TO_INSTALL_FIREBIRD.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                _competitionManager.InstallFirebird();
                            }
                            catch(Exception ex)
                            {
                                MainForm.Log("firebird install failed", ex);
                                Utilities.OkMessageBox("UNEXPECTED ERROR", MessageBoxIcon.Stop);
                            }
                        }
                        break;
                    case CompetitionManager.StartupErrors.CannotWriteToBackupFolder:
                        Utilities.OkMessageBox(GetString("CANNOT_WRITE_TO_BACKUP_FOLDER.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.ServerDataHandlerCreateFailed:
                        Utilities.OkMessageBox(GetString("UNKNOWN_ERROR2.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.CouldNotStartFirebird:
                        // Only some cases append the manager's message text after the localised
                        // one.
                        Utilities.OkMessageBox((GetString("COULD_NOT_START_FIREBIRD.Text") + "\n\nError: " + message), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.CouldNotInstallUdfs:
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_FIREBIRD.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.CouldNotGetAliasesPath:
                        Utilities.OkMessageBox(GetString("FIREBIRD_PATH_DEFINE_FAILED.Text") + "\n\nError: " + message, MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.DatabasePathCouldNotBeSetToDatabaseService:
                        Utilities.OkMessageBox(GetString("DATABASE_PATH_COULD_NOT_BE_SET_TO_DATABASE_SERVICE.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.TestConnectionFailed:
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_COMPETITION.Text") + "\n\nError: " + message, MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.LiveServiceCreateFailed:
                        Utilities.OkMessageBox(GetString("UNKNOWN_ERROR2.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.DataHandlerCreateFailed:
                        Utilities.OkMessageBox(GetString("UNKNOWN_ERROR2.Text"), MessageBoxIcon.Stop);
                        break;
                    case CompetitionManager.StartupErrors.WcfStartFailed:
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_COMMUNICATION.Text"), MessageBoxIcon.Stop);
                        break;
                }

                UI.EnableCompetition(true);
                _competitionStartFinishedCallback(false);
            })), errors, message);
        }

        /// <summary>
        /// Runs the stop follow-up on the UI thread: the results client is restarted, the tab-entry
        /// and update flags are set, the controls are re-enabled and the running flag is cleared
        /// before the caller's callback. The view is cleared only after that callback returns.
        /// </summary>
        private void CompetitionStopFinished()
        {
            UI.Invoke(new Action(() =>
            {
                UI.ShowOrHidobriRioTab();
                StartResultsControl();

                UI.CompetitorTabEnteredFirstTime = true;
                UI.ShowCompetitionNumbers(true);
                UI.updateCategories = true;
                UI.EnableCompetition(true);
                UI.controlPointsTabLoaded = false;
                _competitionRunning = false;

                _competitionStopFinishedCallback();

                _competitionServerUIService.Clear();
            }));
        }

        private void StopResultsControl()
        {
            // Called before startup so the results client is off while the server starts.
            UI.ResultsControl.TurnClientOff(true, true);
        }

        /// <summary>
        /// Restarts the client only if the day has results. A running client is turned off first,
        /// so it comes back with the current database, day count and relay flag.
        /// </summary>
        private void StartResultsControl()
        {
            // Only load live results if the day has any results.
            if (UI.Db.DayHasResults(null))
            {
                if (UI.ResultsControl.IsRunning)
                {
                    UI.ResultsControl.TurnClientOff(true, true);
                    UI.ResultsControl.TurnClientOn(UI.Db, Application.StartupPath, UI.UserRightsOwner, UI.PrintsTab.PrintLayouts, UI.Db.GetDayCount(), this.IsRelay());
                }
                else
                {
                    UI.ResultsControl.TurnClientOn(UI.Db, Application.StartupPath, UI.UserRightsOwner, UI.PrintsTab.PrintLayouts, UI.Db.GetDayCount(), this.IsRelay());
                }
            }
        }
    }
}
