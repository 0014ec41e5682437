/*
 * Runs a hidden form that drives one card source chosen by Settings: a SportIdent or Emit reader
 * on a serial port, or an ELink polling task. It turns every reading into a file in the results
 * folder. On first show, Start prepares and starts the source, then launches a background
 * CloseRequestObserver that calls CloseForm when the stop file appears. CloseForm moves to the UI
 * thread, stops the source and closes the form. All sources funnel readings into CardRead, which
 * saves each one through OnlineResult on the thread pool. Settings must be assigned before the
 * form is shown.
 */
using ObriRio.CalculationManager;
using ObriRio.MelviNor.ELink;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Interfaces;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ObriRio.MelviNor {
    public partial class OnlineReaderForm : Form, ICloseRequestObserver, ILogProvider {
        // Logging
        public static readonly ILog log = LogManager.GetLogger("MelviNor");
        /// <summary>
        /// Serializes log4net calls, because logging comes from the UI thread, the close observer
        /// thread, the ELink task and the save tasks.
        /// </summary>
        public static object logLockObject = new object();
        public enum DebuggingModes { OFF, PRESS_BUTTON }
        private delegate void DoCloseForm();

        /// <summary>
        /// Static, so the running ELink task and its cancellation source live for the whole
        /// process; StopReader cancels the source and then waits on the task.
        /// </summary>
        private static Task _elinkReaderTask;
        private static readonly CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();

        EmitControl _reader = null;
        SPORTidentReader.Handler _siHandler = null;
        /// <summary>
        /// Set only after a successful start, so a second Start call logs and returns without
        /// opening another reader.
        /// </summary>
        bool _started = false;
        /// <summary>
        /// OFF hides the form and uses the real readers; PRESS_BUTTON shows a small window and
        /// makes StartReader report success without opening any reader.
        /// </summary>
        DebuggingModes _debuggingMode = DebuggingModes.OFF;

        #region test method
        List<string> punches = new List<string> { "\"X\",\"0\",\"0\",\"12345\",\"13.1.2018 20:00:00.000\",\"13.1.2018 20:00:00.000\",0,0014,0003,000,00000,095,00381,096,00987,100,01679,250,01709,000,00000", "\"X\",\"0\",\"0\",\"12345\",\"13.1.2018 20:00:10.000\",\"13.1.2018 20:00:10.000\",0,0014,0003,000,00000,095,00381,096,00987,100,01679,250,01709,000,00000" };
        int index = 0;
        #endregion

        public Settings Settings { get; set; }

        public OnlineReaderForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once the form is first displayed, so reading begins only after Application.Run has
        /// started the message loop, which the Invoke and BeginInvoke calls in the callbacks need.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e) {

            // testkode
            if (_debuggingMode == DebuggingModes.PRESS_BUTTON) {
                Size = new System.Drawing.Size(170, 100);
                this.Enabled = true;
            } else {
                this.Hide();
            }

            Start();
        }

        public void Start() {
            if (_started) {
                WriteLog("Online already started");
                return;
            }
            try {
                // Any exception here or in StartReader, such as Settings being null, lands in the
                // catch below and closes the form.
                PrepareReader();

                // StartReader reports success as 1 and failure as 0; failure closes the form,
                // which ends Application.Run and so the process.
                if (StartReader() != 1) {
                    WriteLog("connection failed. code: " + Settings.ControlPoint + " com port: " + Settings.ComPort + " folder: " + Settings.FolderWhereCardContentIsWrittenTo);
                    Close();
                } else {
                    WriteLog("connection ok. code: " + Settings.ControlPoint + " com port: " + Settings.ComPort + " folder: " + Settings.FolderWhereCardContentIsWrittenTo);
                    // The form is passed both as the close target and as the log provider; as a
                    // background thread, the observer cannot keep the process alive after the form
                    // closes.
                    var observer = new Thread((new CloseRequestObserver(Settings.FolderWhereCardContentIsWrittenTo, this, this)).Start);
                    observer.IsBackground = true;
                    observer.Start();
                    _started = true;
                }
            } catch (Exception ex) {
                WriteLog("error occurred: " + ex.Message);
                Close();
            }

        }

        private void PrepareReader() {
            // ELink mode needs no serial reader, so nothing is prepared here and StartReader
            // starts the polling task instead.
            if (!string.IsNullOrWhiteSpace(Settings.ELinkSerialNumber)) {
                return;
            }
            if (Settings.BadgeType == Settings.BadgeTypes.SportIdent38400 || Settings.BadgeType == Settings.BadgeTypes.SportIdent4800) {
                PrepareSportIdentReader();
            } else {
                PrepareEmitReader();
            }
        }

        // It is possible to add simulators for emit and sportident here.
        private short StartReader() {
            if (_debuggingMode == DebuggingModes.PRESS_BUTTON) {
                WriteLog("StartReader() debug");
                return 1;
            }

            if (!string.IsNullOrWhiteSpace(Settings.ELinkSerialNumber)) {
                // Both values come from the application config; elinkUrl is a format string, a
                // missing interval converts to 0, and a non-numeric one throws into Start's catch.
                var pollInterval = Convert.ToInt32(ConfigurationManager.AppSettings["elinkPollInterval"]);
                var elinkUrl = ConfigurationManager.AppSettings["elinkUrl"];
                // Returns 1 at once without contacting the service; connection problems show up
                // only in the task's log lines.
                _elinkReaderTask = ELinkReader.Start(Settings.ELinkSerialNumber, elinkUrl, pollInterval, _cancelTokenSource.Token, this, ELinkCardRead);
                return 1;
            }

            if (Settings.BadgeType == Settings.BadgeTypes.SportIdent4800 || Settings.BadgeType == Settings.BadgeTypes.SportIdent38400) {
                if (StartSiReader()) {
                    WriteLog("StartReader() success");
                    return 1;
                }

            } else if (StartEmitReader()) {
                WriteLog("StartReader() success");
                return 1;
            }
            WriteLog("StartReader() failed");
            return 0;
        }

        private void StopReader() {
            try {
                // Serial mode calls both stop methods; each checks its own field for null, so only
                // the reader that was prepared does anything.
                if (string.IsNullOrWhiteSpace(Settings.ELinkSerialNumber)) {
                    StopEmitReader();
                    StopSiReader();
                } else {
                    // Wait gives the polling task at most two seconds to finish; after that,
                    // closing goes ahead regardless.
                    _cancelTokenSource.Cancel(true);
                    if (_elinkReaderTask != null) {
                        WriteLog("Waiting elink reader to end...");
                        _elinkReaderTask.Wait(2000);
                        WriteLog("...done waiting.");
                    }
                }
            } catch { }
            // Reached even if stopping threw, because the catch above swallows everything, so the
            // form always closes.
            WriteLog("Closing Reader. com port: " + Settings.ComPort + " folder: " + Settings.FolderWhereCardContentIsWrittenTo);
            Close();
        }

        /***************************************
         * 
         * SportIdent reader handler methods
         *
         ***************************************/
        private void PrepareSportIdentReader() {
            // The baud-rate text, "4800" or "38400", is picked from the badge type; errors and
            // readings come back through siError and siNewData.
            _siHandler = new SPORTidentReader.Handler(this, new SPORTidentReader.Handler.SIErrorEvent(siError), new SPORTidentReader.Handler.SINewDataEvent(siNewData), string.Empty, (Settings.BadgeType == Settings.BadgeTypes.SportIdent4800 ? "4800": "38400"), 1000, this);
            _siHandler.SetComport(Settings.ComPort);
        }

        private bool StartSiReader() {
            return _siHandler.Start();
        }

        private void StopSiReader() {
            if (_siHandler != null) {
                _siHandler.Stop();
                _siHandler = null;
            }
        }

        /// <summary>
        /// The handler may call back from another thread; Invoke reruns this on the UI thread and
        /// waits until it finishes.
        /// </summary>
        private void siError(string no, string desc) {
            if (this.InvokeRequired) {
                this.Invoke(new Action<string, string>(siError), new object[] { no, desc });
                return;
            }
            WriteLog("siError() : " + no + desc);
        }

        private void siNewData(SPORTidentReader.SPORTidentData siData) {
            if (this.InvokeRequired) {
                this.Invoke(new Action<SPORTidentReader.SPORTidentData>(siNewData), new object[] { siData });
                return;
            }

            _ = siData.startTime.Trim().Length;

            // Converts the SportIdent reading into an Emit-style block so that CardRead handles
            // every source the same way.
            CardRead(this, new EmitControl.CardEventArgs(siData.getDataAsEmitBlock(), siData.ToString()));
        }


        /***************************************
         * 
         * EmitControl reader handler methods
         *
         ***************************************/
        private void PrepareEmitReader() {
            // The Emit reader's own card log sits next to the result files and is named after the
            // port, for example port 3 gives com_3.log in the results folder.
            string logFile = this.Settings.FolderWhereCardContentIsWrittenTo;
            if (!logFile.EndsWith(@"\")) logFile += @"\";
            logFile += "com_" + this.Settings.ComPort + ".log";
            WriteLog("PrepareReader() logFile = " + logFile);
            _reader = new EmitControl {
                PortNumber = Settings.ComPort,
                CardLogFilePath = logFile,
                CardReadEventListener = CardRead,
                TimingAccuracy = Settings.TimingAccuracy,
                LogProvider = this
            };
            // SportIdent types never get here because PrepareReader routes them elsewhere; a value
            // matching no case leaves the badge type as EmitControl sets it.
            switch (Settings.BadgeType) {
                case Settings.BadgeTypes.Emit:
                    _reader.BadgeType = EmitControl.BadgeTypes.Emit;
                    WriteLog("PrepareReader() mode emit");
                    break;
                case Settings.BadgeTypes.EmiTag:
                    _reader.BadgeType = EmitControl.BadgeTypes.Emitag;
                    WriteLog("PrepareReader() mode emitag");
                    break;
                case Settings.BadgeTypes.ObriRioMicro:
                    _reader.BadgeType = EmitControl.BadgeTypes.ObriRioMicro;
                    WriteLog("PrepareReader() mode ObriRioMicro");
                    break;
            }
            switch (Settings.ReadMode) {
                case Settings.ReadModes.FullContent:
                    _reader.Mode = EmitControl.ReadModes.FullContent;
                    WriteLog("PrepareReader() read mode full content");
                    break;
                case Settings.ReadModes.FullContentWithBadgeNumberOnly:
                    _reader.Mode = EmitControl.ReadModes.FullContentWithBadgeNumberOnly;
                    WriteLog("PrepareReader() read mode full content with badge number only");
                    break;
            }
        }

        private bool StartEmitReader() {
            return _reader.Start(new CalculationsHandler());
        }

        private void StopEmitReader() {
            if (_reader != null) {
                _reader.Stop();
                _reader = null;
            }
        }

        private void ELinkCardRead(int card, DateTime cardReadTime) {
            // Builds one Emit-format line from the card number and read time, with an empty third
            // field and "C", and uses it as both badge data and text, so ELink readings follow the
            // serial path from here.
            var line = Utilities.FormatEmitLine(cardReadTime, card, "", "C");
            CardRead(this, new EmitControl.CardEventArgs(line, line));
        }

        /// <summary>
        /// Every source ends here, on the UI thread for serial readers and on the polling task's
        /// thread for ELink.
        /// </summary>
        private void CardRead(object sender, EmitControl.CardEventArgs e) {
            WriteLog("CardRead() " + e.BadgeData);
            try {
                // A control point carried by the event takes precedence; otherwise the configured
                // one is used, which Settings has already turned from "0" into an empty string.
                string controlPoint = e.Controlpoint ?? Settings.ControlPoint;
                OnlineResult result = new OnlineResult(e.BadgeData, Settings.FolderWhereCardContentIsWrittenTo, Settings.ReaderType == Settings.ReaderTypes.FinishLine, controlPoint, Settings.CardCanBeReadMultipleTimes, this);
                // The file is written on the thread pool so the reader callback returns at once;
                // the surrounding try covers only building the result and queuing the save.
                Task.Run(() => {
                    result.SaveAsUnhandledFile();
                });
            } catch (Exception ex) {
                WriteLog("CardRead() : " + ex.Message);
            }
        }

        /// <summary>
        /// Called from the observer thread; BeginInvoke queues the call on the UI thread without
        /// waiting, so the observer loop can break at once.
        /// </summary>
        public void CloseForm() {
            WriteLog("CloseForm()");
            if (this.InvokeRequired) {
                this.BeginInvoke(new DoCloseForm(this.CloseForm));
                return;
            }
            StopReader();
        }

        public void FireLog(string message) {
            WriteLog(message);
        }

        public void Log(MethodBase method, Exception ex) {
            // Logs "Type::Method()", adding ": message" when an exception is given.
            if (ex == null)
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            else
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }

        // Logging
        public static void WriteLog(string message) {
            // The finally block releases the lock even if log4net throws, and the empty catch
            // keeps logging failures from reaching callers.
            Monitor.Enter(logLockObject);
            try {
                log.Info(message);
            } catch (Exception) {
            } finally {
                Monitor.Exit(logLockObject);
            }
        }

        /// <summary>
        /// Called from Program before the form runs; any failure is swallowed, so logging simply
        /// stays unconfigured.
        /// </summary>
        public static void PrepareLogging(short comPort, string elink) {
            try {
                FileAppender fileAppender = new FileAppender();
                fileAppender.AppendToFile = true;
                fileAppender.Encoding = Encoding.Default;
                var date = DateTime.Now;
                // The name starts with the year, a two-digit month and a two-digit day, so month 3
                // and day 7 give ...0307; a fixed tag and the com port number follow.
                string logFile = string.Format(@"\log\{2}{1:00}{0:00}_OnlineReader_at_com{4}_{3}.log", date.Day, date.Month, date.Year, "4.9.2.2025", comPort);
                // In ELink mode the serial number takes the com port's place in the file name.
                if (!string.IsNullOrWhiteSpace(elink)) {
                    logFile = string.Format(@"\log\{2}{1:00}{0:00}_OnlineReader_at_elink{4}_{3}.log", date.Day, date.Month, date.Year, "4.9.2.2025", elink);
                }
                // The file sits in a log subfolder of the executable's folder.
                fileAppender.File = Application.StartupPath + logFile;
                fileAppender.Layout = new PatternLayout("%date %message%newline");
                fileAppender.ActivateOptions();
                BasicConfigurator.Configure(fileAppender);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Com-port-only form of PrepareLogging, with the older tag in the file name.
        /// </summary>
        public static void PrepareLogging(short comPort) {
            try {
                FileAppender fileAppender = new FileAppender();
                fileAppender.AppendToFile = true;
                fileAppender.Encoding = Encoding.Default;
                var date = DateTime.Now;
                string logFile = string.Format(@"\log\{2}{1:00}{0:00}_OnlineReader_at_com{4}_{3}.log", date.Day, date.Month, date.Year, "3.3.2.2013", comPort);
                fileAppender.File = Application.StartupPath + logFile;
                fileAppender.Layout = new PatternLayout("%date %message%newline");
                fileAppender.ActivateOptions();
                BasicConfigurator.Configure(fileAppender);
            } catch (Exception) {
            }
        }

        private void buttonTest_Click(object sender, EventArgs e) {
        }
    }
}
