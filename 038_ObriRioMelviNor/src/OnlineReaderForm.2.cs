/*
 * Runs a card-reader session behind a mostly hidden form. When the form is shown, Start builds an
 * EmitControl from Settings and connects it. On success it starts a background
 * CloseRequestObserver on the output folder. Each card read is saved by an OnlineResult on its own
 * background thread. A close request from any thread goes through CloseForm, which stops the
 * reader and closes the form on the UI thread. All messages pass through the static, lock-guarded
 * WriteLog, and they reach a file only once PrepareLogging has set up log4net.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.EmitReader;

using log4net;

namespace ObriRio.MelviNor
{
    public partial class OnlineReaderForm : System.Windows.Forms.Form, ICloseRequestObserver, ILogProvider
    {

		/// <summary>
		/// Matches CloseForm's signature so BeginInvoke can call CloseForm again on the UI thread.
		/// </summary>
		private delegate void DoCloseForm();

		public static readonly ILog log = LogManager.GetLogger("MelviNor");
        /// <summary>
        /// Shared by every instance and thread; WriteLog holds it for each log call.
        /// </summary>
        public static object logLockObject = new object();

		#region Properties
		/// <summary>
		/// Read by Start, CardRead and StopReader, so it must be set before the form is shown; if
		/// it is null, Start's catch logs the error and closes the form.
		/// </summary>
		public Settings Settings { get; set; }
		#endregion

		#region Constructors
		public OnlineReaderForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Variables

		private EmitControl _reader;

		/// <summary>
		/// Set only after a successful connection, so later Start calls do nothing; a failed start
		/// leaves it false.
		/// </summary>
		private bool _started;

		/// <summary>
		/// In PRESS_BUTTON mode the form stays visible and enabled, and StartReader reports success
		/// without touching the hardware.
		/// </summary>
		private DebuggingModes _debuggingMode;

		#endregion Variables

		#region Actions

		public enum DebuggingModes
		{
			OFF,
			PRESS_BUTTON
		}
		#endregion

		#region event handling
		private void Form1_Shown(object sender, EventArgs e)
		{
			if (_debuggingMode == DebuggingModes.PRESS_BUTTON)
			{
				this.Size = new System.Drawing.Size(170, 100);
				this.Enabled = true;
			}
			else
			{
				this.Hide();
			}
			Start();
		}
		#endregion

		public void Start()
		{
			if (_started) { return; }
			try
			{
				PrepareReader();

				// 1 means connected; any other value is logged and the form closes.
				short connectionResult = StartReader();
				if (connectionResult != 1)
				{
					WriteLog("connection failed. code: " + connectionResult + " com port: " + Settings.ComPort + " folder: " + this.Settings.FolderWhereCardContentIsWrittenTo);
					Close();
				}
				else
				{
					WriteLog("connection ok. code: " + connectionResult + " com port: " + Settings.ComPort + " folder: " + this.Settings.FolderWhereCardContentIsWrittenTo);
					// The observer gets this form as its callback target; the thread is a
					// background thread, so it does not keep the process alive.
					CloseRequestObserver cro = new CloseRequestObserver(this.Settings.FolderWhereCardContentIsWrittenTo, this);
					Thread t = new Thread(cro.Start);
					t.IsBackground = true;
					t.Start();
					_started = true;
				}
			}
			catch (Exception ex)
			{
				WriteLog("error occurred: " + ex.Message);
				Close();
			}
		}

		private void PrepareReader()
		{
            string logfile = this.Settings.FolderWhereCardContentIsWrittenTo;
			// For example, folder "C:\out" and ComPort 3 give "C:\out\com_3.log".
			if (!logfile.EndsWith("\\")) { logfile += "\\"; }
			logfile += "com_" + this.Settings.ComPort + ".log";

			_reader = new EmitControl();
			_reader.PortNumber = this.Settings.ComPort;
			_reader.CardLogFilePath = logfile;
			_reader.CardReadEventListener = new EmitControl.CardReadEventHandler(CardRead);
			_reader.TimingAccuracy = this.Settings.TimingAccuracy;
			_reader.LogProvider = this;
			// A BadgeType outside these cases leaves the EmitControl's own default.
			switch (this.Settings.BadgeType)
			{
				case Settings.BadgeTypes.Emit: _reader.BadgeType = EmitControl.BadgeTypes.EMIT_CARD; break;
				case Settings.BadgeTypes.EmiTag: _reader.BadgeType = EmitControl.BadgeTypes.EMITAG; break;
			}

			switch (this.Settings.ReadMode)
			{
				case Settings.ReadModes.FullContent: _reader.Mode = EmitControl.ReadModes.FULL_READING; break;
				case Settings.ReadModes.FullContentWithBadgeNumberOnly:
					// SplitPoint readers get full reading even when badge-number-only mode is
					// chosen.
					if (this.Settings.ReaderType == Settings.ReaderTypes.SplitPoint)
					{
						_reader.Mode = EmitControl.ReadModes.FULL_READING;
					}
					else
					{
						_reader.Mode = EmitControl.ReadModes.PUNCHING_TIME_ONLY_FOR_BADGE_NUMBERS;
					}
					break;
			}
		}

		private short StartReader()
		{
			if (_debuggingMode == DebuggingModes.PRESS_BUTTON) { return 1; }

			if (_reader.Start()) { return 1; }
			else { return 0; }
		}

		private void StopReader()
		{
			// A failure in Stop is swallowed, so the log entry and Close still run.
			try
			{
				if(_reader != null)
				{
					_reader.Stop();
				}
			}
			catch
			{
			}
			WriteLog("Closing Reader. com port: " + Settings.ComPort + " folder: " + this.Settings.FolderWhereCardContentIsWrittenTo);
			Close();
		}

		private void CardRead(object sender, EmitControl.CardEventArgs e)
		{
			try
			{
				// The last argument is true only for FinishLine readers; any exception is
				// swallowed, so that card is dropped without a log entry.
				OnlineResult cr = new OnlineResult(e.BadgeData, this.Settings.FolderWhereCardContentIsWrittenTo, (this.Settings.ReaderType == Settings.ReaderTypes.FinishLine));
				Thread saveResult = new Thread(cr.Save);
				saveResult.IsBackground = true;
				saveResult.Start();
			}
			catch
			{
			}
		}

		#region ICloseRequestObserver Members

		public void CloseForm()
		{
			// Using Imvoke to allow other threads to close form
			if (this.InvokeRequired)
			{
				// Queues the call on the UI thread and returns without waiting for it.
				this.BeginInvoke(new DoCloseForm(CloseForm));
			}
			else
			{
				StopReader();
			}
		}

		#endregion

		#region ILogProvider Members

		public void FireLog(string message)
		{
			WriteLog(message);
		}

		#endregion

		#region logging
		public static void WriteLog(string message)
		{
			// Serialises log calls from the reader, observer and save threads; logging errors are
			// swallowed, so WriteLog never throws.
			Monitor.Enter(logLockObject);
			try
			{
				try
				{
					log.Info(message);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				Monitor.Exit(logLockObject);
			}

		}

		#endregion

		#region logging Preparation

		public static void PrepareLogging(short comPort)
		{
			try
			{
				log4net.Appender.FileAppender fileAppender = new log4net.Appender.FileAppender();
				fileAppender.AppendToFile = true;
				fileAppender.Encoding = System.Text.Encoding.Default;
				DateTime dt = DateTime.Now;
				// {2} is the year, {1:00} the two-digit month, {0:00} the two-digit day, {4} the
				// com port and {3} the fixed text; for month 3, day 5 and port 4 the name is the
				// year followed by "0305_OnlineReader_at_com4_".
				string f = "\\log\\{2}{1:00}{0:00}_OnlineReader_at_com{4}_{3}.log";
				string path = string.Format(f, dt.Day, dt.Month, dt.Year, "3.3.2.2013", comPort);
				string file = System.Windows.Forms.Application.StartupPath + path;
				fileAppender.File = file;
				fileAppender.Layout = new log4net.Layout.PatternLayout("%date %message%newline");
				fileAppender.ActivateOptions();
				// On any failure log4net stays unconfigured, and the error is not reported.
				log4net.Config.BasicConfigurator.Configure(fileAppender);
			}
			catch (Exception)
			{
            }
        }
        #endregion logging Preparation

        private void buttonTest_Click(object sender, EventArgs e)
        {
        }
    }
}
