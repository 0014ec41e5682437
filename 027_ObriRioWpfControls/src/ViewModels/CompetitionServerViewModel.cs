/*
 * Runs the competition server panel. One start/stop command passes the port and the live flag to
 * the server service, and the service's completion callbacks then set the running state, the state
 * and button texts, and whether live events are shown. The service-based constructor leaves the
 * port, addresses, backup text and state labels unset, so PrepareView has to fill them before the
 * view is useful. Editing is allowed only when no competition is running and no start, stop or
 * shutdown is pending. Client connection notifications are passed on to another observer, and
 * connections are first moved to the UI thread.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System;
    using System.Windows.Input;
    using ObriRio.CommunicationClasses.DataContract;
    using ObriRio.CommunicationClasses.Interface;
    using ObriRio.UtilityClasses;
    using ObriRio.WpfControls.Commands;
    using ObriRio.WpfControls.Localization;
    using ObriRio.WpfControls.Services;
    using SimpleMvvmToolkit;

    /// <summary>
    /// View model to deal with the very mixed functions of the competition server.
    /// </summary>
    public class CompetitionServerViewModel : ViewModelBase<CompetitionServerViewModel>, ICompetitionServerUIService, IClientConnectionObserver
    {
        /// <summary>
        /// Starts and stops the competition; each finished operation comes back through the
        /// callback given in StartStopCompetition.
        /// </summary>
        private ICompetitionServerService _serverService;

        /// <summary>
        /// Gets Start after a successful start and Stop after every stop callback.
        /// </summary>
        private ICompetitionRunningService _runningService;

        /// <summary>
        /// Receives the client notifications that this class itself gets as an
        /// IClientConnectionObserver.
        /// </summary>
        private IClientConnectionObserver _clientConnectionObserver;

        private ILocalizationProvider _localizer;

        /// <summary>
        /// Used by ClientConnected to decide whether the call must be re-run on the UI thread.
        /// </summary>
        private IThreading _threading;

        private bool _competitionRunning;

        private string _competitionState;

        private string _startStopButtonText;

        private bool _showError;

        private string _errorMessage;

        private int _communicationPort;

        private int _databasePort;

        private string _backupDir;

        private string _ipAddresses;

        private bool _liveAvailableForCurrentCompetition;

        private bool _liveServiceActivated;

        private bool _showLiveEvents;

        private bool _boolLiveServiceInUse;

        /// <summary>
        /// True while a start, stop or shutdown is pending; AllowEdit combines it with
        /// _competitionRunning.
        /// </summary>
        private bool _working;

        private string _workingStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompetitionServerViewModel"/> class.
        /// </summary>
        /// <param name="service">Service needed to start/stop competition service.</param>
        /// <param name="runningService">Service to get informed about running/stopped competition.</param>
        /// <param name="clientConnectionObserver">Observer to get informed about client connections.</param>
        /// <param name="localizer">Service for localization.</param>
        /// <param name="threading">Threading handler to handle events from non-UI threads.</param>
        public CompetitionServerViewModel(ICompetitionServerService service, ICompetitionRunningService runningService, IClientConnectionObserver clientConnectionObserver, ILocalizationProvider localizer, IThreading threading)
        {
            this._serverService = service;
            this._runningService = runningService;
            this._clientConnectionObserver = clientConnectionObserver;
            this._localizer = localizer;
            this._threading = threading;
            // One command serves both directions; CompetitionRunning at execution time decides
            // whether it starts or stops.
            this.StartStopCompetitionCommand = new RelayCommand(this.StartStopCompetition);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompetitionServerViewModel"/> class.
        /// This constructor is needed for the wpf designer.
        /// </summary>
        public CompetitionServerViewModel()
        {
            // No services are set here, so only property display works on this instance; commands,
            // GetString and client calls rely on the injected fields.
            this.LoadDesignTimeData();
        }

        /// <summary>
        /// Gets or sets command to start or stop the competition.
        /// </summary>
        public ICommand StartStopCompetitionCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the competition is running.
        /// </summary>
        public bool CompetitionRunning
        {
            get
            {
                return this._competitionRunning;
            }

            set
            {
                this._competitionRunning = value;
                this.NotifyPropertyChanged(mv => mv.CompetitionRunning);
                // AllowEdit is computed from this value, so its change is raised too; without it,
                // bound controls would keep the old enabled state.
                this.NotifyPropertyChanged(mv => mv.AllowEdit);
            }
        }

        /// <summary>
        /// True only when nothing is running and nothing is pending; for example, during a start
        /// Working is true and editing is off even though CompetitionRunning is still false.
        /// </summary>
        public bool AllowEdit => !this.CompetitionRunning && !this.Working;

        /// <summary>
        /// Gets or sets the status of the competition (running, stopped).
        /// </summary>
        public string CompetitionState
        {
            get
            {
                return this._competitionState;
            }

            set
            {
                this._competitionState = value;
                this.NotifyPropertyChanged(mv => mv.CompetitionState);
            }
        }

        /// <summary>
        /// Gets or sets text of the start / stop button.
        /// </summary>
        public string StartStopButtonText
        {
            get
            {
                return this._startStopButtonText;
            }

            set
            {
                this._startStopButtonText = value;
                this.NotifyPropertyChanged(mv => mv.StartStopButtonText);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether any error needs to be pointed out on the screen.
        /// </summary>
        public bool ShowError
        {
            get
            {
                return this._showError;
            }

            set
            {
                this._showError = value;
                this.NotifyPropertyChanged(mv => mv.ShowError);
            }
        }

        /// <summary>
        /// Gets or sets the error message shown to the user.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }

            set
            {
                this._errorMessage = value;
                this.NotifyPropertyChanged(mv => mv.ErrorMessage);
            }
        }

        /// <summary>
        /// Gets or sets port used in communication.
        /// </summary>
        public int CommunicationPort
        {
            get
            {
                return this._communicationPort;
            }

            set
            {
                this._communicationPort = value;
                this.NotifyPropertyChanged(mv => mv.CommunicationPort);
                // The database port is always the communication port plus one, so 24242 gives
                // 24243; every change is also written to the settings, including the one made by
                // LoadDesignTimeData.
                this.DatabasePort = this._communicationPort + 1;
                // SavePortNumber swallows any exception, so a failed write leaves the new port
                // only in memory.
                this.SavePortNumber();
            }
        }

        /// <summary>
        /// Gets or sets port used in database communication. This is a second port open when
        /// communication takes place. The port number is always calculated from the
        /// communication port number.
        /// </summary>
        public int DatabasePort
        {
            get
            {
                return this._databasePort;
            }

            set
            {
                this._databasePort = value;
                this.NotifyPropertyChanged(mv => mv.DatabasePort);
            }
        }

        /// <summary>
        /// Gets or sets the folder where backups are saved while competition is running.
        /// </summary>
        public string BackupDir
        {
            get
            {
                return this._backupDir;
            }

            set
            {
                this._backupDir = value;
                this.NotifyPropertyChanged(mv => mv.BackupDir);
            }
        }

        /// <summary>
        /// Gets or sets the IP addresses of the server.
        /// </summary>
        public string IpAddresses
        {
            get
            {
                return this._ipAddresses;
            }

            set
            {
                this._ipAddresses = value;
                this.NotifyPropertyChanged(mv => mv.IpAddresses);
            }
        }

        /// <summary>
        /// Set only through SetLiveStatus in the shown code; it is shown to the user and does not
        /// affect starting.
        /// </summary>
        public bool LiveAvailableForCurrentCompetition
        {
            get
            {
                return this._liveAvailableForCurrentCompetition;
            }

            set
            {
                this._liveAvailableForCurrentCompetition = value;
                this.NotifyPropertyChanged(mv => mv.LiveAvailableForCurrentCompetition);
            }
        }

        /// <summary>
        /// Combined with LiveServiceInUse in StartStopCompetition; both must be true before live is
        /// requested from the server.
        /// </summary>
        public bool LiveServiceActivated
        {
            get
            {
                return this._liveServiceActivated;
            }

            set
            {
                this._liveServiceActivated = value;
                this.NotifyPropertyChanged(mv => mv.LiveServiceActivated);
            }
        }

        /// <summary>
        /// Opened by a successful start when live is in use and closed by every stop.
        /// </summary>
        public bool ShowLiveEvents
        {
            get
            {
                return this._showLiveEvents;
            }

            set
            {
                this._showLiveEvents = value;
                this.NotifyPropertyChanged(mv => mv.ShowLiveEvents);
            }
        }

        /// <summary>
        /// Bound for the user to switch; SetLiveStatus forces it to false when live is not
        /// activated.
        /// </summary>
        public bool LiveServiceInUse
        {
            get
            {
                return this._boolLiveServiceInUse;
            }

            set
            {
                this._boolLiveServiceInUse = value;
                this.NotifyPropertyChanged(mv => mv.LiveServiceInUse);
            }
        }

        /// <summary>
        /// Raising AllowEdit here matters just as in CompetitionRunning, because the start, stop
        /// and shutdown paths toggle this flag.
        /// </summary>
        public bool Working
        {
            get
            {
                return this._working;
            }

            set
            {
                this._working = value;
                this.NotifyPropertyChanged(mv => mv.Working);
                this.NotifyPropertyChanged(mv => mv.AllowEdit);
            }
        }

        /// <summary>
        /// Text shown while Working is true; it is replaced before each start, stop or shutdown.
        /// </summary>
        public string WorkingStatus
        {
            get
            {
                return this._workingStatus;
            }

            set
            {
                this._workingStatus = value;
                this.NotifyPropertyChanged(mv => mv.WorkingStatus);
            }
        }

        /// <summary>
        /// Working is set before the service call, so editing is blocked until the callback clears
        /// it.
        /// </summary>
        private void StartStopCompetition()
        {
            if (this.CompetitionRunning)
            {
                this.WorkingStatus = this.GetString("COMPETITION_STOPPING.Text");
                this.Working = true;
                // Working stays true until the service calls CompetitionStopped.
                this._serverService.StopCompetition(this.CompetitionStopped);
            }
            else
            {
                // An earlier error is hidden only when a new start is attempted; stopping leaves
                // it as it was.
                this.ShowError = false;
                this.WorkingStatus = this.GetString("COMPETITION_STARTING.Text");
                this.Working = true;
                // Live is requested only when it is both activated and in use; CompetitionStarted
                // gets the outcome as a bool.
                this._serverService.StartCompetition(this.CommunicationPort, this.LiveServiceActivated && this.LiveServiceInUse, this.CompetitionStarted);
            }
        }

        private void CompetitionStarted(bool success)
        {
            // On failure only Working changes, so the state and button texts keep their
            // not-running values; this method does not show an error itself.
            if (success)
            {
                this.CompetitionRunning = true;
                this.CompetitionState = this.GetString("COMPETITION_RUNNING.Text");
                this._runningService.Start();
                this.StartStopButtonText = this.GetString("STOP_COMPETITION.Text");
                // The live events panel opens only when live is in use; CompetitionStopped always
                // hides it.
                if (this.LiveServiceInUse)
                {
                    this.ShowLiveEvents = true;
                }
            }

            // Cleared in both outcomes so that AllowEdit and the button become usable again.
            this.Working = false;
        }

        /// <summary>
        /// There is no success flag here: the stop counts as done whenever the service calls back.
        /// </summary>
        private void CompetitionStopped()
        {
            this.CompetitionRunning = false;
            this.CompetitionState = this.GetString("COMPETITION_NOT_RUNNING.Text");
            this._runningService.Stop();
            this.StartStopButtonText = this.GetString("START_COMPETITION.Text");
            this.ShowLiveEvents = false;
            this.Working = false;
        }

        /// <summary>
        /// Prepares the view by loading data and updating the view.
        /// </summary>
        public void PrepareView()
        {
            // The backing fields are written directly, not through the CommunicationPort setter,
            // so loading does not save the port again; as a result no change notification is
            // raised for either port.
            this._communicationPort = this.LoadPortNumber();
            this._databasePort = this._communicationPort + 1;
            this.IpAddresses = IpHandler.GetMachineIpAddresses();
            this.UpdateBackupFolder();
            // These labels match the not-running state, because nothing has been started at this
            // point.
            this.CompetitionState = this.GetString("COMPETITION_NOT_RUNNING.Text");
            this.StartStopButtonText = this.GetString("START_COMPETITION.Text");
        }

        /// <summary>
        /// Loads the design time data into the view to enable WPF designer editor to preview the view.
        /// </summary>
        private void LoadDesignTimeData()
        {
            this.CompetitionState = "Ei käynnissä";
            this.StartStopButtonText = "Käynnistä kilpailu";
            this.CommunicationPort = 24242;
            this.BackupDir = "Varmuuskopiointi ei käytössä";
            // Running and Working are set true so that the designer previews the running and
            // working parts of the view.
            this.CompetitionRunning = true;
            this.ShowLiveEvents = true;
            this.Working = true;
            this.WorkingStatus = "Kilpailua käynnistetään:";
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.AppendLine("DW1530 Wireless-N WLAN Half-Mini Card : 192.168.137.55");
            builder.Append("VMware Virtual Ethernet Adapter for VMnet1 : 192.168.208.1");
            this.IpAddresses = builder.ToString();
        }

        /// <summary>
        /// Loads the port number to be used in the communication server.
        /// </summary>
        /// <returns>Port number as integer.</returns>
        public int LoadPortNumber()
        {
            try
            {
                // Reads the "port" entry of the "communication" section, with "24242" as the
                // default when the entry is missing; any exception, such as a FormatException from
                // a non-numeric value, falls back to the same 24242.
                return System.Convert.ToInt32(SettingsHandler.Settings.CreateRaceClientSettings().GetSection("communication").GetEntryValue("port", "24242"));
            }
            catch
            {
                return 24242;
            }
        }

        /// <summary>
        /// Saves the current port number to the application configuration.
        /// </summary>
        private void SavePortNumber()
        {
            try
            {
                // The port is stored as its decimal string, which LoadPortNumber parses back with
                // Convert.ToInt32.
                SettingsHandler.Settings.CreateRaceClientSettings().GetSection("communication").SetEntryValue("port", this.CommunicationPort.ToString());
            }
            catch
            {
                /* oh well */
            }
        }

        /// <summary>
        /// Updates the location of the backup folder.
        /// </summary>
        public void UpdateBackupFolder()
        {
            string backupText;
            string folder = SettingsHandler.DatabaseBackupSettings.GetBackupFolder();
            // An empty folder string means no backup folder is configured, and the localized
            // notice is shown instead; any other value, such as a path, is shown as it is.
            if (folder == string.Empty)
            {
                backupText = this.GetString("BACKUP_FOLDER_NOT_DEFINED.Text");
            }
            else
            {
                backupText = folder;
            }

            this.BackupDir = backupText;
        }

        public void SetLiveStatus(bool liveAvailable, bool liveActivated)
        {
            // Clearing the in-use flag when live is not activated keeps a later start from asking
            // for live; this method never sets the flag to true.
            if (!liveActivated)
            {
                this.LiveServiceInUse = false;
            }

            // Both flags are assigned on every call, whatever their previous values.
            this.LiveAvailableForCurrentCompetition = liveAvailable;
            this.LiveServiceActivated = liveActivated;
        }

        public void ShowErrorMessage(string errorMessage)
        {
            // The flag stays true until the next start attempt resets it in StartStopCompetition.
            this.ShowError = true;
            this.ErrorMessage = errorMessage;
        }

        public void ClientConnected(Client client)
        {
            if (this._threading.InvokeRequired)
            {
                // Re-runs this same method on the UI thread with the same client, then returns, so
                // the observer is called only from the UI thread.
                this._threading.Invoke(new System.Action<Client>(this.ClientConnected), client);
                return;
            }

            this._clientConnectionObserver.ClientConnected(client);
        }

        public void ClientDisconnected(string clientName)
        {
            // Passed on as received, on the calling thread.
            this._clientConnectionObserver.ClientDisconnected(clientName);
        }

        public void Clear()
        {
            // Passed on unchanged; any thread handling is left to the observer.
            this._clientConnectionObserver.Clear();
        }

        public void ProgramShuttingDown()
        {
            // Sets Working without clearing it later, so editing stays disabled through the
            // shutdown.
            this.WorkingStatus = this.GetString("APPLICATION_STOPPING.Text");
            this.Working = true;
        }

        private string GetString(string name)
        {
            // Keys follow the form "NAME.Text", for example "COMPETITION_RUNNING.Text".
            return this._localizer.GetLocalizedString(name);
        }
    }
}
