/*
 * Online tab of the race-day client. TurnClientOn starts one stand-alone online reader program
 * (038 ObriRio.MelviNor.exe, found in the startup folder) for each entry in Devices; each one reads
 * its serial port or ELink unit and writes every card as an unhandled *.uml file into the online
 * folder. A DataHandler thread turns those files into results (*.xml, ready for the database) and
 * reports them here through INewOnlineResultObserver, looking competitors up in the local
 * competition data. A writer thread stores each ready result in the competition database through
 * CompetitionDatabase and renames it to a handled *.wml file. TurnClientOff writes kill.me into the
 * folder, which every reader program watches for and then closes, and stops both threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ReaderSettings = ObriRio.MelviNor.Settings;

namespace ObriRio.OnlineClient
{
    /// <summary>
    /// Passes itself twice, both to PersonContentProvider and to DataHandler. It also receives
    /// their results through INewOnlineResultObserver and serves their log and language calls.
    /// </summary>
    public class OnlineReader : System.Windows.Forms.UserControl, INewOnlineResultObserver, ILogProvider, ILanguageProvider
    {
        /// <summary>
        /// One online reader device as read from the settings; each is passed to its own reader
        /// program as command-line arguments.
        /// </summary>
        public class Settings
        {
            /// <summary>
            /// Passed to the reader program on every start. It names the device in logs and errors
            /// only while ELinkSerialNumber is blank.
            /// </summary>
            public short ComPort { get; set; }
            public ReaderSettings.ReaderTypes ReaderType { get; set; }
            public ReaderSettings.ReadModes ReadMode { get; set; }
            /// <summary>
            /// An empty value is replaced by ReaderSettings.EmptyControlPoint when StartReaders
            /// builds the arguments.
            /// </summary>
            public string Controlpoint { get; set; } = "";
            public bool CardCanBeReadMultipleTimes { get; set; }
            public ReaderSettings.BadgeTypes BadgeType { get; set; }
            /// <summary>
            /// A non-blank serial names the device "ELink &lt;serial&gt;" instead of "COM&lt;n&gt;"
            /// in logs and in the error text returned by TurnClientOn.
            /// </summary>
            public string ELinkSerialNumber { get; set; } = "";
        }

        /// <summary>
        /// File name of the stand-alone online reader program (038), looked for in the startup
        /// folder.
        /// </summary>
        private const string READER_PROGRAM = "ObriRio.MelviNor.exe";
        /// <summary>
        /// Stop request watched by every reader program (038 CloseRequestObserver).
        /// </summary>
        private const string KILL_FILE = "kill.me";

        private System.ComponentModel.IContainer components = null;
        private Label labelStatus;
        private CheckBox checkBoxTestRead;
        private ListView listViewResults;
        private ColumnHeader columnTime;
        private ColumnHeader columnCard;
        private ColumnHeader columnName;
        private ColumnHeader columnPoint;
        private ColumnHeader columnResult;
        private ColumnHeader columnState;

        /// <summary>
        /// Kept so that BackGroundColor can tell the default system colour from a chosen one.
        /// </summary>
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;

        /// <summary>
        /// Null until SetLanguage is called. Until then every text falls back to the default
        /// English passed to GetString.
        /// </summary>
        private ObriRio.LanguageHandling.LanguageHandler langHandler;
        private string languageCode = "";

        /// <summary>
        /// Local competition data used for the card lookups; swapped by UpdateLocalDatabase while
        /// the DataHandler thread reads it, so both go through localDbLock.
        /// </summary>
        private LocalCompetitionData localDb;
        private readonly object localDbLock = new object();
        private PersonContentProvider contentProvider;

        /// <summary>
        /// These three are set only on a real start, not when TurnClientOn is called while already
        /// running. The writer thread reads serverIp and onlineFolder on every round.
        /// </summary>
        private string serverIp = "";
        private string onlineFolder = "";
        private string startupPath = "";
        /// <summary>
        /// Volatile because the writer thread polls it in its loop while TurnClientOff clears it
        /// from the caller's thread.
        /// </summary>
        private volatile bool running = false;
        /// <summary>
        /// Written by the checkbox handler on the UI thread and read through TestRead, which other
        /// threads can call.
        /// </summary>
        private volatile bool testRead = false;

        private DataHandler dataHandler;
        private Thread dataHandlerThread;
        private Thread databaseWriterThread;
        /// <summary>
        /// Holds only processes whose Start succeeded. ShowStatus counts the ones still running.
        /// </summary>
        private readonly List<Process> readerProcesses = new List<Process>();
        /// <summary>
        /// Serialises LogEvent handlers, because FireLog is called from the UI, DataHandler, writer
        /// and process Exited threads.
        /// </summary>
        private readonly object logLock = new object();

        public event OnlineEventHandler LogEvent;

        public OnlineReader()
        {
            InitializeComponent();
            // With no language set yet, SetTexts shows the default texts and ShowStatus shows the
            // off state.
            SetTexts();
            ShowStatus();
        }

        /// <summary>
        /// Reader devices started by TurnClientOn; changes take effect at the next start.
        /// </summary>
        public List<Settings> Devices { get; } = new List<Settings>();

        public Color BackGroundColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                this.BackColor = backColor;
                // The system Control colour leaves the list white. Any other colour, for example
                // dark blue, is used for both the control and the list.
                listViewResults.BackColor = backColor == SystemColors.Control ? Color.White : backColor;
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                this.ForeColor = textColor;
                listViewResults.ForeColor = textColor;
                checkBoxTestRead.ForeColor = textColor;
            }
        }

        #region INewOnlineResultObserver

        public bool TestRead
        {
            // Mirrors the checkbox; checkBoxTestRead_CheckedChanged copies its state into the
            // volatile field.
            get { return testRead; }
        }

        public void TestCard(OnlineResult result)
        {
            FireLog("OnlineReader::TestCard() card " + result.cardNo);
            // The state column shows the test-read text instead of Saved or Waiting, and the
            // result is logged by card number.
            RunOnUi(() => AddResultRow(result, GetString("ONLINE_TEST_READ.Text", "Test read")));
        }

        public void NewResult(OnlineResult result)
        {
            // Until the writer has stored the result, GetResultState gives the error name or
            // "Waiting".
            RunOnUi(() => AddResultRow(result, GetResultState(result)));
        }

        /// <summary>
        /// Called once a result has been stored in the database; updates the newest row of the
        /// same card and point.
        /// </summary>
        public void UpdateResult(OnlineResult result)
        {
            RunOnUi(() =>
            {
                // Rows are inserted at index 0, so the first match in Items order is the newest
                // row for this card and point.
                foreach (ListViewItem item in listViewResults.Items)
                {
                    OnlineResult shown = item.Tag as OnlineResult;
                    if (shown != null && shown.cardNo == result.cardNo && shown.controlpoint == result.controlpoint)
                    {
                        // The stored result replaces the tag, so a later update for the same card
                        // and point compares against it.
                        item.Tag = result;
                        item.SubItems[5].Text = GetResultState(result);
                        break;
                    }
                }
            });
        }

        public PersonContent GetPersonContentByCard(int cardNo)
        {
            // The lock keeps UpdateLocalDatabase from swapping localDb during a lookup made on the
            // DataHandler thread.
            lock (localDbLock)
            {
                return contentProvider.GetContent(cardNo, -1, localDb, string.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Returns "" when started (or already running), otherwise the error text for the user.
        /// A reader program that cannot open its port ends by itself; that is only logged.
        /// </summary>
        public string TurnClientOn(LocalCompetitionData localDb, string serverIp, string onlineFolder, string startupPath)
        {
            // A second call only swaps the competition data. Server IP, folder, startup path and
            // devices keep the values of the first start.
            if (running)
            {
                UpdateLocalDatabase(localDb);
                return "";
            }

            // Taken here as well, because GetPersonContentByCard and AddResultRow read localDb
            // only under this lock.
            lock (localDbLock)
            {
                this.localDb = localDb;
            }
            this.serverIp = serverIp;
            this.onlineFolder = onlineFolder;
            this.startupPath = startupPath;

            try
            {
                Directory.CreateDirectory(onlineFolder);
                // A stop request left from the previous run would close the new readers at once.
                string killFile = Path.Combine(onlineFolder, KILL_FILE);
                if (File.Exists(killFile))
                {
                    File.Delete(killFile);
                }
            }
            catch (Exception ex)
            {
                // A folder error returns before anything starts, so running stays false. localDb
                // has already been replaced.
                FireLog("OnlineReader::TurnClientOn() " + ex.Message);
                return ex.Message;
            }

            // Created before the DataHandler thread starts, because the card lookups in
            // GetPersonContentByCard use it.
            contentProvider = new PersonContentProvider(this, this);
            Competition.TimingAccuracy accuracy = localDb.timingAccuracy;
            // EmiTag readers write punch times in the competition accuracy, the others in seconds.
            Competition.TimingAccuracy punchAccuracy = Devices.Any(d => d.BadgeType == ReaderSettings.BadgeTypes.EmiTag)
                ? accuracy : Competition.TimingAccuracy.Second;
            // One EmiTag device among several is enough to switch punch accuracy to the
            // competition accuracy. With no EmiTag device it is Second.
            dataHandler = new DataHandler(onlineFolder, accuracy, punchAccuracy, this, this);

            // Set before the threads start, because the writer loop ends at once while running is
            // false.
            running = true;
            dataHandlerThread = new Thread(dataHandler.Begin);
            dataHandlerThread.IsBackground = true;
            dataHandlerThread.Start();
            databaseWriterThread = new Thread(WriteResultsToDatabase);
            databaseWriterThread.IsBackground = true;
            databaseWriterThread.Start();

            // Both threads are already polling when the first reader starts. A failed device
            // leaves the others and the threads running, and running stays true even if every
            // device fails.
            string errors = StartReaders(accuracy);
            ShowStatus();
            return errors;
        }

        public void TurnClientOff()
        {
            if (!running)
            {
                return;
            }
            // Cleared first so that the writer loop ends after its current round.
            running = false;

            bool allStopped = true;
            try
            {
                // A failed write is only logged. Every process is still waited for below.
                File.WriteAllText(Path.Combine(onlineFolder, KILL_FILE), "");
            }
            catch (Exception ex)
            {
                FireLog("OnlineReader::TurnClientOff() " + ex.Message);
            }
            foreach (Process process in readerProcesses)
            {
                try
                {
                    // Each reader gets up to 2000 ms, one after another. Three readers that do not
                    // stop hold this thread for about 6 seconds.
                    if (!process.WaitForExit(2000))
                    {
                        allStopped = false;
                        FireLog("OnlineReader::TurnClientOff() reader process " + process.Id + " did not stop");
                    }
                    process.Dispose();
                }
                catch (Exception ex)
                {
                    FireLog("OnlineReader::TurnClientOff() " + ex.Message);
                }
            }
            // Emptied even when a reader did not exit, so ShowStatus no longer counts it.
            readerProcesses.Clear();
            // Left in place when a reader is still running, so that it stops later; TurnClientOn
            // removes it.
            if (allStopped)
            {
                try
                {
                    File.Delete(Path.Combine(onlineFolder, KILL_FILE));
                }
                catch
                {
                }
            }

            // DataHandler.Begin never returns by itself.
            try
            {
                if (dataHandlerThread != null)
                {
                    // Begin has no stop signal, so the thread is aborted. A failure is logged and
                    // the reference is still dropped.
                    dataHandlerThread.Abort();
                }
            }
            catch (Exception ex)
            {
                FireLog("OnlineReader::TurnClientOff() " + ex.Message);
            }
            dataHandlerThread = null;
            if (databaseWriterThread != null)
            {
                // The writer sleeps 500 ms per round and checks running after each one, so it
                // normally ends within a round. After 3000 ms the reference is dropped either way.
                databaseWriterThread.Join(3000);
                databaseWriterThread = null;
            }
            ShowStatus();
        }

        public void SetLanguage(ObriRio.LanguageHandling.LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            // Column and checkbox texts are refreshed. State texts of rows already shown keep
            // their old language.
            SetTexts();
            ShowStatus();
        }

        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            lock (localDbLock)
            {
                // The lock makes a swap wait until a lookup in progress finishes. Only the data
                // reference changes.
                this.localDb = localDb;
            }
        }

        /// <summary>
        /// Starts one reader program per device and returns the collected error texts.
        /// </summary>
        private string StartReaders(Competition.TimingAccuracy accuracy)
        {
            string exePath = Path.Combine(startupPath, READER_PROGRAM);
            // When the program is missing, no device starts, but the threads keep running and the
            // control stays on.
            if (!File.Exists(exePath))
            {
                FireLog("OnlineReader::StartReaders() not found: " + exePath);
                return GetString("ONLINE_READER_NOT_FOUND.Text", "Online reader program not found:") + " " + exePath;
            }
            string errors = "";
            foreach (Settings device in Devices)
            {
                // For example, blank serial and ComPort 3 give "COM3", and serial "123" gives
                // "ELink 123".
                string deviceName = string.IsNullOrWhiteSpace(device.ELinkSerialNumber)
                    ? "COM" + device.ComPort : "ELink " + device.ELinkSerialNumber;
                try
                {
                    // The accuracy goes over as its integer value, together with the device's
                    // port, reader type, badge type, read mode, point, multiple-read flag and
                    // serial.
                    string arguments = ReaderSettings.CreateSettingsAsString(onlineFolder, (int)accuracy,
                        device.ReaderType, device.BadgeType, device.ReadMode, device.ComPort,
                        string.IsNullOrEmpty(device.Controlpoint) ? ReaderSettings.EmptyControlPoint : device.Controlpoint,
                        device.CardCanBeReadMultipleTimes, device.ELinkSerialNumber);
                    Process process = new Process();
                    process.StartInfo = new ProcessStartInfo(exePath, arguments)
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        WorkingDirectory = startupPath
                    };
                    // Needed for Exited to fire. The handler runs off the UI thread, which is why
                    // ShowStatus goes through RunOnUi.
                    process.EnableRaisingEvents = true;
                    process.Exited += (sender, e) =>
                    {
                        FireLog("OnlineReader: reader " + deviceName + " stopped");
                        ShowStatus();
                    };
                    // If Start throws, the process is not added. The message is appended as "name:
                    // message " and the trailing space is trimmed at the end.
                    process.Start();
                    readerProcesses.Add(process);
                    FireLog("OnlineReader: reader " + deviceName + " started: " + arguments);
                }
                catch (Exception ex)
                {
                    FireLog("OnlineReader::StartReaders() " + deviceName + " " + ex.Message);
                    errors += deviceName + ": " + ex.Message + " ";
                }
            }
            return errors.Trim();
        }

        /// <summary>
        /// Stores results that the DataHandler has made ready (*.xml) in the competition database
        /// and keeps them as handled (*.wml). A lost connection leaves the file for the next round.
        /// </summary>
        private void WriteResultsToDatabase()
        {
            while (running)
            {
                // Sleeping first means the first round comes 500 ms after start. Once running is
                // cleared, the loop ends after at most the current sleep and round.
                Thread.Sleep(500);
                try
                {
                    // A snapshot: files the DataHandler writes during this round wait for the next
                    // one.
                    string[] files = Directory.GetFiles(onlineFolder, "*." + OnlineResult.FILE_READY_TO_BE_WRITTEN_TO_DATABASE_FILEEXTENSION);
                    foreach (string file in files)
                    {
                        // An exception here reaches the outer catch, which ends the round. The
                        // file stays and is read again next round.
                        OnlineResult result = OnlineResult.Deserialize(file);
                        try
                        {
                            // The break skips the save and delete below, so this file and every
                            // later one stay as ready files for the next round.
                            if (!WriteResult(result))
                            {
                                FireLog("OnlineReader::WriteResultsToDatabase() no database connection");
                                break;
                            }
                            // A result with errors keeps its status, but it is still moved to
                            // handled below, so it is not written again.
                            if (!result.HasErrors())
                            {
                                result.objectStatus = OnlineResult.OBJECT_STATUS_WRITTEN_TO_DATABASE;
                            }
                        }
                        catch (Exception ex)
                        {
                            // After this exception the file is still moved to handled and its row
                            // updated, so it is not retried.
                            FireLog("OnlineReader::WriteResultsToDatabase() card " + result.cardNo + " " + ex.Message);
                        }
                        // The handled copy is written before the ready file is deleted.
                        result.SaveAsHandledFile(onlineFolder, result.cardNo, result.controlpoint);
                        File.Delete(file);
                        UpdateResult(result);
                    }
                }
                catch (Exception ex)
                {
                    FireLog("OnlineReader::WriteResultsToDatabase() " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Finish results go to the person's day row, online points to the split table. A result
        /// that could not be calculated can still carry the next relay leg's start time.
        /// Returns false when the database connection is lost.
        /// </summary>
        private bool WriteResult(OnlineResult result)
        {
            CompetitionDatabase db = new CompetitionDatabase(serverIp, false);
            // The relay case: updatePersonId below 0 means there is nothing to store, and true is
            // returned, so the file still moves to handled.
            if (result.HasErrors())
            {
                if (result.updatePersonId >= 0)
                {
                    return db.AddStartTimeToPerson(result.updatePersonId, result.updateStartTime);
                }
                return true;
            }
            bool success = true;
            // Only resultType 0 writes the day row and its wake-up message. Other types reach only
            // the split table.
            if (result.resultType == 0)
            {
                success = db.AddOnlinobriRio(result.personId, result.status, result.time, result.penalty,
                    WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT,
                    WakeUpMessagesHelper.FormatNewResultMessage(result.categoryId, result.subcategoryId,
                        result.personId, result.startTime, -1, result.updatePersonId, result.updateStartTime, -1, -1));
            }
            int[] orders = result.GetOrders();
            // Splits are written only if the day row succeeded, or was not needed, and the result
            // carries orders. A finish result with null orders writes just the day row.
            if (success && orders != null)
            {
                success = db.AddSplitResults(result.personId, result.categoryId, result.subcategoryId,
                    orders, result.GetControlpoints(), result.GetTimes());
            }
            return success;
        }

        private void AddResultRow(OnlineResult result, string state)
        {
            string time = "";
            // A time of zero or less leaves the time column empty.
            if (result.time > 0)
            {
                // Second is used while no competition data is loaded.
                Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.Second;
                lock (localDbLock)
                {
                    if (localDb != null)
                    {
                        accuracy = localDb.timingAccuracy;
                    }
                }
                TimeSpan ts = CalculationsHandler.GetTime(result.time, accuracy);
                // Hours do not wrap at a day: 25 h 3 min 7 s shows as "25:03:07", and 45 min 12 s
                // as "0:45:12".
                time = ((int)ts.TotalHours).ToString() + ts.ToString(@"\:mm\:ss");
            }
            // The six values follow the column order set in InitializeComponent. UpdateResult
            // relies on index 5 being the state.
            ListViewItem item = new ListViewItem(new string[] {
                DateTime.Now.ToString("HH:mm:ss"),
                result.cardNo.ToString(),
                result.team != "" ? result.name + " (" + result.team + ")" : result.name,
                result.resultName != "" ? result.resultName : result.controlpoint,
                time,
                state });
            item.Tag = result;
            listViewResults.Items.Insert(0, item);
        }

        private string GetResultState(OnlineResult result)
        {
            if (result.HasErrors())
            {
                // Shows the enum name of the error code. A code outside the enum shows as its
                // number.
                return ((OnlineResult.OnlineResultError)result.errorCode).ToString();
            }
            if (result.objectStatus == OnlineResult.OBJECT_STATUS_WRITTEN_TO_DATABASE)
            {
                return GetString("ONLINE_WRITTEN_TO_DATABASE.Text", "Saved");
            }
            return GetString("ONLINE_NOT_WRITTEN_TO_DATABASE.Text", "Waiting");
        }

        private void ShowStatus()
        {
            RunOnUi(() =>
            {
                if (!running)
                {
                    labelStatus.Text = GetString("ONLINE_OFF.Text", "Online reading is off");
                    return;
                }
                // An exception from HasExited, for example on a disposed process, leaves that
                // process uncounted.
                int readersRunning = 0;
                foreach (Process process in readerProcesses)
                {
                    try
                    {
                        if (!process.HasExited)
                        {
                            readersRunning++;
                        }
                    }
                    catch
                    {
                    }
                }
                // With three devices of which two are running, this shows "2/3". Devices whose
                // start failed still count in the total.
                labelStatus.Text = string.Format(GetString("ONLINE_ON.Text", "Online reading is on, readers running: {0}/{1}"),
                    readersRunning, Devices.Count);
            });
        }

        private void SetTexts()
        {
            checkBoxTestRead.Text = GetString("ONLINE_TEST_READ.Text", "Test read");
            columnTime.Text = GetString("ONLINE_COLUMN_TIME.Text", "Read");
            columnCard.Text = GetString("ONLINE_COLUMN_CARD.Text", "Card");
            columnName.Text = GetString("ONLINE_COLUMN_NAME.Text", "Name");
            columnPoint.Text = GetString("ONLINE_COLUMN_POINT.Text", "Point");
            columnResult.Text = GetString("ONLINE_COLUMN_RESULT.Text", "Time");
            columnState.Text = GetString("ONLINE_COLUMN_STATE.Text", "State");
        }

        /// <summary>
        /// Callbacks come from the DataHandler, writer and process threads.
        /// </summary>
        private void RunOnUi(Action action)
        {
            try
            {
                // BeginInvoke does not wait, so worker threads are never blocked by the UI. A call
                // before the window handle exists throws, and that is logged.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(action);
                }
                else if (!this.IsDisposed)
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                FireLog("OnlineReader::RunOnUi() " + ex.Message);
            }
        }

        private void checkBoxTestRead_CheckedChanged(object sender, EventArgs e)
        {
            testRead = checkBoxTestRead.Checked;
        }

        /// <summary>
        /// Text from the string table, or the given default while no translation is found.
        /// </summary>
        private string GetString(string name, string defaultText)
        {
            // The cast reaches the explicit interface method. An empty string, which also comes
            // back when no handler is set, gives the default text.
            string text = ((ILanguageProvider)this).GetString(name);
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        #region ILogProvider

        public void FireLog(string description)
        {
            // The local copy keeps an unsubscribe between the check and the call from leaving a
            // null handler.
            OnlineEventHandler handler = LogEvent;
            if (handler == null)
            {
                return;
            }
            try
            {
                lock (logLock)
                {
                    // Handler exceptions are swallowed, so logging never ends the DataHandler or
                    // writer loops.
                    handler(this, new OnlineEventArgs(description));
                }
            }
            catch
            {
            }
        }

        #endregion

        #region ILanguageProvider (for PersonContentProvider)

        string ILanguageProvider.GetString(string name)
        {
            // An empty string stands for "not found", and GetString then uses its default.
            if (langHandler == null)
            {
                return "";
            }
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        void ILanguageProvider.ChangeLanguage(Form form)
        {
            if (langHandler != null)
            {
                langHandler.ChangeLanguage(form, languageCode);
            }
        }

        string ILanguageProvider.GetLanguageCode()
        {
            return languageCode;
        }

        string ILanguageProvider.GetFormString(string formName, string name)
        {
            if (langHandler == null)
            {
                return "";
            }
            return langHandler.GetLanguageString(formName, name, languageCode);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Leaves the texts empty: SetTexts and ShowStatus fill them after construction and again
        /// on every language change.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.checkBoxTestRead = new CheckBox();
            this.listViewResults = new ListView();
            this.columnTime = new ColumnHeader();
            this.columnCard = new ColumnHeader();
            this.columnName = new ColumnHeader();
            this.columnPoint = new ColumnHeader();
            this.columnResult = new ColumnHeader();
            this.columnState = new ColumnHeader();
            this.SuspendLayout();
            //
            // labelStatus
            //
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
            this.labelStatus.Location = new Point(8, 8);
            this.labelStatus.Name = "labelStatus";
            //
            // checkBoxTestRead
            //
            this.checkBoxTestRead.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.checkBoxTestRead.AutoSize = true;
            this.checkBoxTestRead.Location = new Point(480, 8);
            this.checkBoxTestRead.Name = "checkBoxTestRead";
            this.checkBoxTestRead.CheckedChanged += new EventHandler(this.checkBoxTestRead_CheckedChanged);
            //
            // listViewResults
            //
            this.listViewResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewResults.Columns.AddRange(new ColumnHeader[] {
                this.columnTime, this.columnCard, this.columnName, this.columnPoint, this.columnResult, this.columnState });
            this.listViewResults.FullRowSelect = true;
            this.listViewResults.HideSelection = false;
            this.listViewResults.Location = new Point(8, 36);
            this.listViewResults.Name = "listViewResults";
            this.listViewResults.Size = new Size(584, 356);
            this.listViewResults.View = View.Details;
            this.columnTime.Width = 70;
            this.columnCard.Width = 70;
            this.columnName.Width = 180;
            this.columnPoint.Width = 90;
            this.columnResult.Width = 70;
            this.columnState.Width = 100;
            //
            // OnlineReader
            //
            this.Controls.Add(this.listViewResults);
            this.Controls.Add(this.checkBoxTestRead);
            this.Controls.Add(this.labelStatus);
            this.Name = "OnlineReader";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
