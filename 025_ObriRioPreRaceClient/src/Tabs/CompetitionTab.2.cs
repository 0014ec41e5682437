/*
 * Starts and stops a competition, and keeps the competition tab's port, live-message and network
 * info up to date. Starting runs a fixed chain: check that Firebird is installed, work out the
 * backup paths from settings, create the DataHandler once, stop any earlier remoting, make sure
 * Firebird runs with its UDFs, write the database into aliases.conf, check that the database can
 * be reached, then start the data handler and the remoting server. Each failing step shows a
 * message and returns; once the alias has been written, a later failure removes it again. Stopping
 * reverses this through DoStopCompetition, then repairs the database and restarts the results
 * client. The competitionRunning, dataHandler and server fields are shared by every path, and the
 * handler and server are reused across runs.
 */
using System;
using System.Text;
using System.Management;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Threading;

using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;
using ObriRio.CommunicationServer;
using ObriRio.DanishClubMatch;
using ObriRio.WakeupServer;

using ObriRio.PreRaceClient.Server;
using ObriRio.LiveManager;
using ObriRio.UserRightsHandler;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Tabs
{
  /// <summary>
  /// The class is handed to dataHandler.Start as its backup error observer, and BackupBroken is the
  /// callback it implements.
  /// </summary>
  class CompetitionTab : IBackupErrorObserver
  {
    #region Fields (5) 

    private MainForm parent;

    /// <summary>
    /// Set to true only after every start step has succeeded, and cleared on stop only after
    /// DoStopCompetition has run.
    /// </summary>
    private bool competitionRunning = false;
    /// <summary>
    /// Built only while null, so later starts reuse it and don't pass it a new backup log path.
    /// </summary>
    private DataHandler dataHandler = null;
    /// <summary>
    /// Also built once and then reused; StopRemoting(false) stops it without discarding it.
    /// </summary>
    private RemotingServer server = null;

    private FireBirdProvider firebird;

    #endregion Fields 

    #region Constructors (1) 

    public CompetitionTab(MainForm parent)
    {
      this.parent = parent;
      firebird = new FireBirdProvider(parent, parent);
    }

    #endregion Constructors 

    #region Properties (2) 

    public bool CompetitionRunning
    {
      get { return competitionRunning; }
    }

    private MainForm UI
    {
      get { return parent; }
    }

    #endregion Properties

    #region Methods (25) 

    // Public Methods (9) 

    public void BackupBroken()
    {
        // When the call comes from a non-UI thread, the method re-invokes itself on the UI thread
        // and returns, so the body runs once and only on that thread.
        if (UI.InvokeRequired)
        {
            UI.Invoke(new DoBackupBroken(BackupBroken));
            return;
        }
        UI.ShowBackupError(true);
        MainForm.Log("Backup Broken");
    }

    private delegate void DoBackupBroken();

    public void buttonLiveSendMessage_Click()
    {
      try
      {
        // A message is queued only when a handler exists, the competition is running and the live
        // service checkbox is ticked. Empty text is ignored, and any exception is only logged.
        if (dataHandler != null && competitionRunning == true &&  UI.CheckBoxCompetitionLiveServiceActivated.Checked == true)
        {
          string sendMessage = UI.TextBoxLiveSendMessage.Text;
          if (sendMessage != "")
          {
            dataHandler.AddLiveMessage(sendMessage);
          }
        }
      }
      catch (Exception ex)
      {
        MainForm.Log("CompetitionTab::buttonLiveSendMessage() : " + ex.Message);
      }
    }

    public void buttonStartStopCompetition_Click()
    {
      bool hasCalculatedResults;

      // The same button both stops and starts, chosen by the current competitionRunning value.
      if ( competitionRunning == true )
      {
          MainForm.Log(" - Stopping Competition - ");
          UI.LabelCompetitionStatus.Text = GetString("COMPETITION_NOT_RUNNING.Text");
          UI.ButtonStartStopCompetition.Text = GetString("START_COMPETITION.Text");
          EnableCompetition(true);
          // This has to run while competitionRunning is still true, because DoStopCompetition does
          // nothing otherwise; that is why the flag is cleared only afterwards.
          DoStopCompetition();

          try
          {
            // A failure here is swallowed so that the repair and restart steps still run.
            UI.Db.RemoveWakeupSettings();
          }
          catch
          {}

          // Repair database after closing
          UI.Db.RepairDatabase();

          ((Database)UI.Db).executeIndexMaintenance();

          competitionRunning = false;

          UI.ShowOrHidobriRioTab();

          hasCalculatedResults = false;
          // hasCalculatedResults becomes true only for the MultipleDay competition type and is
          // passed on to TurnClientOn.
          if ( UI.Db.GetCompetition().CompetitionType == (int) Misc.Competitiontype.MultipleDay )
              hasCalculatedResults = true;

            // The results client is restarted only when the day has results; a running client is
            // turned off first, then turned on again with the same arguments.
            if (UI.Db.DayHasResults( null ))
            {
                if (UI.ResultsControl.IsRunning == true)
                {
                    UI.ResultsControl.TurnClientOff(true, true);
                    UI.ResultsControl.TurnClientOn(UI.Db, Application.StartupPath, UI.UserRightsOwner, UI.PrintsTab.PrintLayouts, UI.Db.GetDayCount(), hasCalculatedResults);
                }
                else
                {
                    UI.ResultsControl.TurnClientOn(UI.Db, Application.StartupPath, UI.UserRightsOwner, UI.PrintsTab.PrintLayouts, UI.Db.GetDayCount(), hasCalculatedResults);
                }
         }

        //Make sure competitors are shown when entering that tab
        UI.CompetitorTabEnteredFirstTime = true;
        ShowCompetitionNumbers(true);
        UI.updateCategories = true;

        UI.ShowBackupError( false );

        MainForm.Log(" - Competition Stopped - ");
      }
      else
      {
          MainForm.Log(" - Starting Competition - ");
          // Start competition : Switch to competiton database and start listening for clients
          string error = "";
          UI.Cursor = Cursors.WaitCursor;
          // When Firebird is missing, an install is offered. The method returns either way, so the
          // user has to press start again after installing.
          if (!firebird.FirebirdIsInstalled())
          {
              UI.Cursor = Cursors.Default;
              if (Utilities.MessageBox(GetString("WANT_TO_INSTALL_FIREBIRD.Text"),
                  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
              {
                  try
                  {
                      firebird.InstallFirebird();
                  }
                  catch (Exception E)
                  {
                      MainForm.Log("firebird install failed", E);
                      Utilities.OkMessageBox("UNEXPECTED ERROR", MessageBoxIcon.Error);
                  }
              }
              return;
          }
          else
              MainForm.Log(" - Starting Competition - Firebird installed");

          // Empty paths mean no backup: InitializeBackup returns early when either one is empty.
          string backupFile = "";
          string backupLog = "";

          // Backup and log file
          try
          {
              Settings settings = new Settings();
              Section section = settings.GetSection("backup");
              string backupFolder = section.GetEntryValue("folder", "");

              if (Directory.Exists(backupFolder))
              {
                  backupFile = backupFolder;
                  backupFile = backupFile.EndsWith("\\") ? backupFile : backupFile + "\\";
                  // Example: folder "D:\bak" and database "C:\data\race.edb" give
                  // "D:\bak\race_backup.edb" and "D:\bak\race_backup.log"; a trailing backslash is
                  // added only when the folder lacks one.
                  backupFile += Path.GetFileNameWithoutExtension(UI.CurrentDatabasePath);

                  backupLog = backupFile;
                  backupLog += "_backup.log";
                  backupFile += "_backup.edb";
              }
              else if (backupFolder != "")
                  Utilities.OkMessageBox(GetString("CANNOT_WRITE_TO_BACKUP_FOLDER.Text"), MessageBoxIcon.Asterisk); 
          }
          catch
          {
              // Any error while reading settings also leaves both paths empty, which turns backup
              // off.
              backupFile = "";
              backupLog = "";
          }

        try
        {
            if (dataHandler == null)
                dataHandler = new DataHandler(Application.StartupPath, backupLog);
        }
        catch (Exception oex)
        {
            UI.Cursor = Cursors.Default;
            MainForm.Log("MainFormShown " + oex.Message);
            ErrorHandler.ReportError(2, oex);
            return;
        }

        // Stops the handler and any server from an earlier run before the database is switched.
        StopRemoting(false);

        // Clears any leftover alias entry before the new one is written below.
        firebird.RemoveDatabaseFromAliasesConf();

        if (!firebird.FirebirdIsRunning())
        {
            UI.Cursor = Cursors.WaitCursor;
            if (!firebird.StartFirebird(out error))
            {
                UI.Cursor = Cursors.Default;
              Utilities.OkMessageBox(GetString("COULD_NOT_START_FIREBIRD.Text") + "\n\nError: " + error, MessageBoxIcon.Error);
              return;
            }
            UI.Cursor = Cursors.Default;
        }
        MainForm.Log(" - Starting Competition - Firebird Started");

        // The UDFs are copied only while Firebird is stopped, and the service is then started
        // again; either failure aborts the start.
        if (!firebird.IsUdfsInstalled())
        {
          firebird.StopFirebird();

          if (!firebird.InstallUdfsToFirebirdPath())
          {
            UI.Cursor = Cursors.Default;
            Utilities.OkMessageBox(GetString("COULD_NOT_START_FIREBIRD.Text"), MessageBoxIcon.Error);
            return;
          }

          if (!firebird.StartFirebird(out error))
          {
            UI.Cursor = Cursors.Default;
            Utilities.OkMessageBox( GetString("COULD_NOT_START_FIREBIRD.Text") + "\n\nError: " + error, MessageBoxIcon.Error);
            return;
          }
        }

        MainForm.Log(" - Starting Competition - Udfs Installed");

        // An empty path means the aliases location wasn't found, and error holds the reason.
        string dbPath = firebird.GetAliasesPath(out error);

        // aliases.conf not found in firebird data path, don't continue
        if (dbPath == "")
        {
          UI.Cursor = Cursors.Default;
          Utilities.OkMessageBox(GetString("FIREBIRD_PATH_DEFINE_FAILED.Text") + "\n\nError: " + error, MessageBoxIcon.Error);
          return;
        }

        // The results client and the current connection are closed before the alias is rewritten.
        // The database name is read before closing because both the alias write and StartRemoting
        // need it.
        UI.ResultsControl.TurnClientOff(true, true);

        // close current database
        string CompetitionDatabaseName = UI.Db.dbNameOrIp;
        ((Database)UI.Db).CloseConnection();

        UI.Cursor = Cursors.WaitCursor;

        // Try to define database into aliases file
        if (!firebird.WriteDatabaseToAliasesConf(CompetitionDatabaseName, dbPath))
        {
          UI.Cursor = Cursors.Default;
          Utilities.OkMessageBox(
              GetString("DATABASE_PATH_COULD_NOT_BE_SET_TO_DATABASE_SERVICE.Text"),
              MessageBoxIcon.Error);
          return;
        }

        UI.Cursor = Cursors.Default;
        MainForm.Log(" - Starting Competition - Aliases ok");

        // Aliases file written, try to (re-)start competiton database
        if (!StartCompetition(out error))
        {
          // From here on the alias has already been written, so each failure removes it again
          // before returning.
          firebird.RemoveDatabaseFromAliasesConf();
          UI.Cursor = Cursors.Default;
          Utilities.OkMessageBox(GetString("COULD_NOT_START_COMPETITION.Text") + "\n\nError: " + error, MessageBoxIcon.Error);
          return;
        }

        MainForm.Log(" - Starting Competition - Connected to Database");

        UI.Cursor = Cursors.WaitCursor;

        // Database ready -> start listening for (line) clients
        int ret = StartRemoting(CompetitionDatabaseName, out error);
        // StartRemoting returns 0 on success, 1 when the handler or server couldn't be started,
        // and 2 when BeginRemoting failed; the second case asks for a restart.
        if (ret == 1)
        {
          // Remove database from aliases conf
          firebird.RemoveDatabaseFromAliasesConf();

          UI.Cursor = Cursors.Default;
          Utilities.OkMessageBox(GetString("COULD_NOT_START_COMMUNICATION.Text") + "\n\nError: " + error, MessageBoxIcon.Error);
          return;
        }
        else if (ret == 2)
        {
          // Remove database from aliases conf
          firebird.RemoveDatabaseFromAliasesConf();

          UI.Cursor = Cursors.Default;
          Utilities.OkMessageBox(GetString("COULD_NOT_START_COMMUNICATION_DO_RESTART.Text"), MessageBoxIcon.Error);
          return;
        }

        // The running state, the button text and the disabled controls are set only after every
        // start step has succeeded.
        UI.LabelCompetitionStatus.Text = GetString("COMPETITION_RUNNING.Text"); // "COMPETITION RUNNING...";
        UI.ButtonStartStopCompetition.Text = GetString("STOP_COMPETITION.Text"); // "STOP COMPETITION";
        EnableCompetition(false);

        competitionRunning = true;

        // The port is saved only after a successful start, so a failed attempt doesn't keep its
        // port.
        SavePortNumber();
        ShowCompetitionNumbers(false);

        // The first backup copy is made only once the competition database is running.
        InitializeBackup(backupFile, backupLog);

        UI.CoursesTab.HideRecalculateButton();

        UI.ShowBackupError( false );

        UI.Cursor = Cursors.Default;

        MainForm.Log(" - Competition Started- ");
      }
    }

    public void CompetitionTabActivated()
    {
      try
      {
        int liveId = UI.Db.GetLiveId();

        // The live events group appears only when the live id is positive and the user rights
        // level is at least 2. Inside it, the checkbox is shown only when LiveTab.CurrentLivePage
        // is 2, and the not-activated label otherwise.
        if (liveId > 0 && UI.UserRightsLevel >= 2)
        {
            UI.GroupBoxCompetitionLiveEvents.Visible = true;

            if (UI.LiveTab.CurrentLivePage != 2)
            {
                UI.LabelCompetitionLiveTabNotActivated.Visible = true;
                UI.CheckBoxCompetitionLiveServiceActivated.Visible = false;
            }
            else
            {
                UI.LabelCompetitionLiveTabNotActivated.Visible = false;
                UI.CheckBoxCompetitionLiveServiceActivated.Visible = true;
            }
        }
        else
        {
            UI.GroupBoxCompetitionLiveEvents.Visible = false;
        }
      }
      catch
      {
      }
    }
    
    public bool FirebirdIsInstalled()
    {
      return firebird.FirebirdIsInstalled();
    }
    
    public void InstallFirebird()
    {
      firebird.InstallFirebird();
    }

    /// <summary>
    /// Reads the port from the "communication" section, defaulting to "24242", and shows the second
    /// port as that value plus one, so "30000" shows 30001. A conversion or range failure falls
    /// back to 24242 and 24243.
    /// </summary>
    public void LoadPortNumber()
    {
      try
      {
        Settings settings = new Settings();
        Section section = settings.GetSection("communication");

        string port1 = section.GetEntryValue("port", "24242");
        UI.NumericUpDownCommPort1.Value = Convert.ToDecimal(port1);
        int port2 = Convert.ToInt32(port1);
        UI.TextBoxCommPort2.Text = (port2 + 1).ToString();
      }
      catch
      {
        UI.NumericUpDownCommPort1.Value = 24242;
        UI.TextBoxCommPort2.Text = "24243";
      }
    }

    public void numericUpDownCommPort1_ValueChanged()
    {
        // set value for the port 2
      int port2 = (int)UI.NumericUpDownCommPort1.Value + 1;
      UI.TextBoxCommPort2.Text = port2.ToString();
    }

    /// <summary>
    /// Builds the info text: a backup folder line first, then one "description : address" line for
    /// each network adapter that qualifies.
    /// </summary>
    public void UpdateBackupFolderAndIpData()
    {
        // Backup info
        string ipText = "";
        try
        {
            Settings settings = new Settings();
            Section section = settings.GetSection("backup");
            string backupFolder = section.GetEntryValue("folder", "");
            if (backupFolder == "")
                ipText = GetString("BACKUP_FOLDER_NOT_DEFINED.Text") + Utilities.NewLine();
            else
                ipText = GetString("BACKUP_FOLDER.Text") + " " + backupFolder + Utilities.NewLine();
        }
        catch
        {
            // A settings failure leaves the backup part empty, and the IP lines still follow.
            ipText = "";
        }

        // IP Info
        try
        {
            // The WMI query returns only IP-enabled adapters, and only the first address of each
            // one is used.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
            ManagementObjectCollection objectCollection = searcher.Get();
            string description;
            string ipAdress;
            foreach (ManagementObject mo in objectCollection)
            {
                description = (string)mo["Description"];
                ipAdress = ((string[])mo["IPAddress"])[0];

                if (!ipAdress.Contains("0.0.0.0") && !ipAdress.Contains("127.0.0.1"))
                    ipText += description + " : " + ipAdress + Utilities.NewLine();
            }
        }
        catch (Exception ex)
        {
            // The error text is added after the lines gathered so far instead of replacing them.
            ipText += "Error " + ex.Message;
        }

        UI.TextBoxIP.Text = ipText;
    }

    // Private Methods (16) 

    private void EnableCompetition(bool enable)
    {
      UI.EnableCompetition(enable);
    }

    private string GetString(string name)
    {
      return UI.GetString(name);
    }

    private void InitializeBackup(string destinationFile, string logFile)
    {
        // Returns without backing up unless both paths are set.
        if (destinationFile == "" || logFile == "")
            return;

        try
        {
            // Make initial backup
            File.Copy(UI.CurrentDatabasePath, destinationFile, true);
            MainForm.Log("Current database copied as backup " + destinationFile);

            // Remove all backup log data
            try
            {
                if (File.Exists(logFile))
                {
                    File.Delete(logFile);
                    MainForm.Log("Deleted backup log file " + logFile);
                }
            }
            catch
            {
                MainForm.Log("Deleted backup log file failed. " + logFile);
            }
            File.Create(logFile).Close();
            MainForm.Log("Created backup log file " + logFile);
        }
        catch
        {
            // A failure of the copy or of the log creation shows a single warning, and the
            // competition keeps running.
            Utilities.OkMessageBox(GetString("CANNOT_WRITE_TO_BACKUP_FOLDER.Text"), MessageBoxIcon.Asterisk); 
        }
    }

    private void SavePortNumber()
    {
      Settings settings = new Settings();
      Section section = settings.GetSection("communication");
      // Called only after a successful start, so the stored port is always one that worked.
      section.SetEntryValue("port", UI.NumericUpDownCommPort1.Value.ToString());
    }

    private void ShowCompetitionNumbers(bool show)
    {
      UI.ShowCompetitionNumbers(show);
    }

    /// <summary>
    /// Start competition, connect and check database
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    private bool StartCompetition(out string error)
    {
      // Waits 500 ms, then opens a CompetitionDatabase and reads its revision as an access check.
      // Any exception is logged, its message goes to error, and false is returned.
      error = "";

      try
      {
          System.Threading.Thread.Sleep(500);

        CompetitionDatabase competitionDatabase = new CompetitionDatabase();

        // make sure the database can be accessed
        competitionDatabase.getDatabaseRevision();

        return true;
      }
      catch (Exception E)
      {
          MainForm.Log("StartCompetition " + E.Message + "\n" + E.InnerException + "\n" + E.Source + "\n" + E.StackTrace);
        error = E.Message;
        return false;
      }
    }

    private int StartRemoting(string competitionFile, out string error)
    {
        // Start live event communcation
        LiveEventSendingManager liveManager = null;
        // A live event manager is created only when the live service checkbox is ticked; otherwise
        // null goes to the handler.
        if (UI.CheckBoxCompetitionLiveServiceActivated.Checked == true)
            liveManager = new LiveEventSendingManager(UI.LiveTab, UI.LicenseHash, UI.Db.GetLiveId(), Application.StartupPath);

        // Start data handler
        error = "";
        // The handler gets the first port plus one and RUNNERREGISTER.EDB under the startup path.
        // The boolean argument is true when the rights level is not a valid single-day license.
        if (!dataHandler.Start(((int)UI.NumericUpDownCommPort1.Value + 1),
            (Application.StartupPath + "\\RUNNERREGISTER.EDB"),
            UI.UserRightsOwner, out error,
            (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel)),
            liveManager, this))
        {
            return 1;
        }

        // Start server
        error = "";
        try
        {
            if (server == null)
                server = new RemotingServer();
        }
        catch (Exception E)
        {
            error = E.Message;
            MainForm.Log("StartRemoting " + E.Message);
            // Once the handler has started, both server failure paths stop it again so that
            // nothing is left listening.
            dataHandler.Stop();
            return 1;
        }

        // The remoting server uses the first port itself, while the handler took that port plus
        // one.
        int port = Convert.ToInt32(UI.NumericUpDownCommPort1.Value);
        try
        {
            server.BeginRemoting(port, dataHandler);
        }
        catch (Exception E)
        {
            error = E.Message;
            MainForm.Log("StartRemoting2 " + E.Message);
            dataHandler.Stop();
            return 2;
        }

        return 0;
    }

    private void StopDataHandler()
    {
      if (dataHandler != null)
      {
          // When Stop reports false, the form is closed asynchronously so that the close can be
          // interrupted.
          bool ok = dataHandler.Stop();

          // If unable to save data, do async closing, so that close can be interrupted
          if (!ok)
            UI.CloseAsync();
      }
    }

    private void StopRemoting(bool closing)
    {
      if (dataHandler != null)
        dataHandler.Stop();

      try
      {
        if (server != null)
        {
          // When closing is true the server is shut down; when it is false, only its remoting is
          // stopped and the object is kept for reuse.
          if (closing == true)
          {
            server.ShutDown();
          }
          else
          {
            server.StopRemoting();
          }
        }
      }
      catch (Exception E)
      {
        MainForm.Log("StopRemoting " + E.Message);
        ErrorHandler.ReportError(24, E);
        // After a failure the form is closed only when the caller isn't already closing.
        if (closing == false)
          UI.Close();
      }
    }

    /// <summary>
    /// Stop competition without closing the app. Make sure the database is not locked, 
    /// so that the database can be replaced without problems.
    /// </summary>
    public void DoStopCompetition()
    {
        DoStopCompetition(false);
    }

    /// <summary>
    /// Does nothing unless a competition is running, and leaves competitionRunning unchanged;
    /// buttonStartStopCompetition_Click clears it afterwards.
    /// </summary>
    public void DoStopCompetition(bool closing)
    {
      if (competitionRunning == true)
      {
        UI.Cursor = Cursors.WaitCursor;
        StopRemoting(closing);
        // The alias entry is removed after remoting has stopped, which ends the competition's
        // alias registration.
        firebird.RemoveDatabaseFromAliasesConf();
        UI.Cursor = Cursors.Default;
      }
    }

    #endregion Methods
  }
}
