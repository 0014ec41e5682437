/*
 * Hosts a user control that listens to an Emit or SPORTident card reader on a COM port and shows
 * which expected punch codes of each control have been read. TurnClientOn resolves a folder for
 * the competition, loads the codes saved there, starts the reader and fills the grid. Each card
 * read is moved to the UI thread, parsed into codes and fault flags, applied to the grid, merged
 * into readCodes and saved again. The static shutdownLockObject is shared by starting, stopping,
 * database swaps, printing and card handling, and a card that arrives while it is held is dropped.
 * SetLanguage must run before any call that shows text, because every message is looked up through
 * the language handler.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.EmitReader;
using ObriRio.LanguageHandling;

namespace ObriRio.PunchCodesChecker
{
	public delegate void PunchesCheckerEventHandler(object sender, PunchesCheckerEventArgs e);

	public class PunchCodesChecker : UserControl
	{
		/// <summary>
		/// Raised with an error message whenever an operation catches an exception; handlers run
		/// under logLockObject, so messages are delivered one at a time.
		/// </summary>
		public event PunchesCheckerEventHandler LogEvent;

		/// <summary>
		/// True makes TurnClientOn start the Emit reader, false the SPORTident handler; a change
		/// takes effect only at the next start.
		/// </summary>
		private bool emit = true;

		public bool Emit
		{
			get
			{
				return emit;
			}
			set
			{
				emit = value;
			}
		}

        /// <summary>
        /// Passed unchanged to the SPORTident handler and not used on the Emit path, as BadgeType
        /// is used only on the Emit path.
        /// </summary>
        public string BaudRate
        {
            get;
            set;
        }
		
		public EmitControl.BadgeTypes BadgeType
		{
			get;
			set;
		}

		public bool IsReaderRunning
		{
			get
			{
				return started;
			}
		}		

		private string languageCode = "";
		private string applicationStartupPath = "";

		private EmitControl emitReader;
		private SPORTidentReader.Handler siHandler;

		private LanguageHandler langHandler;
		private string cardReaderFolder = "";
		/// <summary>
		/// Static, so one lock is shared by every instance of this control.
		/// </summary>
		public static object shutdownLockObject = new object();

		/// <summary>
		/// Becomes true only at the end of a successful TurnClientOn and false again in
		/// TurnClientOff; ComPort, both buttons and UpdateLocalDatabase check it.
		/// </summary>
		private bool started = false;

		private short comPort;

		public short ComPort
		{
			get
			{
				return comPort;
			}
			set
			{
                // Changes are ignored while a reader is running, and TurnClientOn refuses to start
                // while the port is below 1.
                if (value != comPort && !started)
                {
                    comPort = value;
                }
			}
		}

		private Color backColor = SystemColors.Control;

		public Color BackGroundColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
				this.UpdateBackColor();
			}
		}

		private Color textColor = Color.Black;

		public Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
				this.UpdateTextColor();
			}
		}

		public bool IsRunning
		{
			get
			{
				return started;
			}
		}

		private CodesGrid grid;
		/// <summary>
		/// In-memory copy of the codes and flags stored in READ_CARDS_FILE; every change to it is
		/// followed by a Save.
		/// </summary>
		private ReadCards readCodes;
		
		private ObriRio.DataAccessLayer.LocalCompetitionData localDb;
		private object logLockObject = new object();

		/// <summary>
		/// Appended directly to cardReaderFolder, so each competition folder keeps its own saved
		/// codes.
		/// </summary>
		private static readonly string READ_CARDS_FILE = "CheckedPunchCodes.bin";

		private string databaseAddress = String.Empty;

		/// <summary>
		/// Index of the first punch code in the comma-separated badge data; GetNextBadge reads
		/// every second field from here on.
		/// </summary>
		public static readonly int FIELD_FIRST_RESULT  = 9;

		private System.ComponentModel.IContainer components;
		private ToolTip toolTip;
		private Panel pcc_panelGrid;
		private Button pcc_buttonPrint;
		private Button pcc_buttonClear;
		private Label pcc_labelStatus;
		private Button pcc_buttonTest;
		private TableLayoutPanel pcc_tableLayoutPanelMain;
		private FlowLayoutPanel pcc_flowLayoutPanelButtons;
		private GroupBox pcc_groupBoxGrid;

		public PunchCodesChecker()
		{
			InitializeComponent();
		}

		private void UpdateBackColor()
		{
			this.BackColor = backColor;
		}

		private void UpdateTextColor()
		{
			// The status label follows textColor, while both buttons are reset to black text on
			// the system control colour whatever textColor is.
			pcc_labelStatus.ForeColor = textColor;

			pcc_buttonClear.ForeColor = Color.Black;
			if (pcc_buttonClear.BackColor != SystemColors.Control)
			{
				pcc_buttonClear.BackColor = SystemColors.Control;
			}

			pcc_buttonPrint.ForeColor = Color.Black;
			if (pcc_buttonPrint.BackColor != SystemColors.Control)
			{
				pcc_buttonPrint.BackColor = SystemColors.Control;
			}
		}

		/// <summary>
		/// Any exception thrown while invoking the handlers is traced and does not reach the
		/// caller.
		/// </summary>
		private void FireLog(PunchesCheckerEventArgs args)
		{
			Monitor.Enter(logLockObject);
			try
			{
				LogEvent(this, args);
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
			finally
			{
				Monitor.Exit(logLockObject);
			}
		}

		private delegate void DoEnableTestButton(bool visible);
		/// <summary>
		/// When called from another thread, Invoke reruns this on the UI thread before the button
		/// is touched.
		/// </summary>
		private void EnableTestButton(bool visible)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoEnableTestButton(EnableTestButton), new object[] { visible });
				return;
			}

			pcc_buttonTest.Visible = visible;
		}

		private delegate void DoClearUI();
		private void ClearUI()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoClearUI(ClearUI));
				return;
			}
			if (grid != null)
			{
				grid.DoClearGrid();
			}
			pcc_labelStatus.Text = this.GetString("CARDREADER_NOT_RUNNING.Text");
		}

		/// <summary>
		/// Aborts the readers
		/// </summary>
		public void TurnClientOff()
		{
			if (!started)
			{
				return;
			}

			EnableTestButton(false);

			Monitor.Enter(shutdownLockObject);
			try
			{
                if (emitReader != null)
                    emitReader.Stop();
				// Clearing localDb and the folder means the next TurnClientOn resolves both
				// afresh.
				started = false;
				cardReaderFolder = "";
				localDb = null;

				this.ClearUI();
			}
			catch (Exception ex)
			{
				this.FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::TurnReaderOff() " + ex.Message));
			}
			finally
			{
				Monitor.Exit(shutdownLockObject);
			}
		}

		/// <summary>
		/// Returns true only when a database is already loaded and reports the new one as a
		/// different competition; after an exception the error is logged and false is returned.
		/// </summary>
		private bool NeedFullRestart(ObriRio.DataAccessLayer.LocalCompetitionData localDb)
		{
			Monitor.Enter(shutdownLockObject);
			
			try
			{

				if (this.localDb != null)
				{
					if (this.localDb.IsDifferentCompetition(localDb))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				this.FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::NeedFullRestart() " + ex.Message));
			}
			finally
			{
				Monitor.Exit(shutdownLockObject);
			}

			return false;
		}

		/// <summary>
		/// Updates the database being used by our reader. When it is updated we also have to reload data and update our grid cells.
		/// </summary>
		/// <param name="localDb"></param>
		public void UpdateLocalDatabase(ObriRio.DataAccessLayer.LocalCompetitionData localDb)
		{
			if (!this.IsRunning)
			{
				return;
			}

			// A different competition needs its own folder and saved codes, so the reader is
			// stopped and started again; otherwise only the grid is rebuilt.
			if (this.NeedFullRestart(localDb))
			{
				string serverAddress = "";
				Monitor.Enter(shutdownLockObject);
				try
				{
					serverAddress = this.databaseAddress;
				}
				catch
				{
				}
				finally
				{
					Monitor.Exit(shutdownLockObject);
				}

				this.TurnClientOff();
				this.TurnClientOn(localDb, serverAddress);
			}
			else
			{
				Monitor.Enter(shutdownLockObject);
				try
				{
					this.localDb = localDb;

					// LoadGrid resets every cell to unchecked, so CheckCodes must follow to
					// restore the colours of codes already read.
					grid.LoadGrid(this.localDb);
					grid.CheckCodes(readCodes.Codes, readCodes.Errors);
				}
				catch
				{
				}
				finally
				{
					Monitor.Exit(shutdownLockObject);
				}
			}
		}

		/// <summary>
		/// Returns an empty string on success, otherwise a localized message saying why no reader
		/// was started.
		/// </summary>
		public string TurnClientOn(ObriRio.DataAccessLayer.LocalCompetitionData localDb, string applicationStartupPath)
		{
			if (started)
			{
				return this.GetString("CARDREADER_ALREADY_RUNNING.Text");
			}

			if (localDb == null || applicationStartupPath == "")
			{
				return this.GetString("INVALID_CARDREADER_DATA.Text");
			}

			if (comPort < 1)
			{
				return this.GetString("COM_PORT_NOT_SET.Text");
			}

			// Stored before the folder is resolved because the folder is built from this
			// competition's date, name, start time and id.
			this.localDb = localDb;
			this.applicationStartupPath = applicationStartupPath;

			try
			{
				this.cardReaderFolder = Utilities.ResolveAndCreateClientFolder(applicationStartupPath, "PunchCodesChecker", this.localDb.competitionDate, this.localDb.competitionName, this.localDb.competitionStarttime, this.localDb.competitionId);
			}
			catch (Exception ex)
			{
				this.FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::TurnClientOn() " + ex.Message));

				// Resetting these leaves the control in its stopped state after a failure.
				this.localDb = null;
				this.cardReaderFolder = "";

				return this.GetString("COULD_NOT_CREATE_CARDREADER_FOLDER.Text");
			}

			// Must follow the folder step, since the saved file's path starts with
			// cardReaderFolder.
			LoadData();

			if (emit)
			{
				PrepareCardReader();

				short response = StartCardReader();

				// StartCardReader gives 1 on success and 0 otherwise, and the value is appended to
				// the message.
				if (response != 1)
				{
					this.localDb = null;
					this.cardReaderFolder = "";
					return this.GetString("COULD_NOT_START_CARD_READER.Text") + response.ToString();
				}
			}
			else
			{
                siHandler = new SPORTidentReader.Handler(ParentForm, new SPORTidentReader.Handler.SIErrorEvent(siError), new SPORTidentReader.Handler.SINewDataEvent(siNewData), "", BaudRate, 1000, null);
				siHandler.SetComport((int)comPort);
				if (!siHandler.Start())
				{
					this.localDb = null;
					this.cardReaderFolder = "";
					return this.GetString("COULD_NOT_START_CARD_READER.Text");
				}
			}

			pcc_labelStatus.Text = this.GetString("CARD_CAN_BE_READ.Text");

			// Set only here, so every failed start above leaves started false.
			started = true;

			// The grid is created on the first successful start and reused afterwards; LoadGrid
			// rebuilds its contents each time.
			if (grid == null)
			{
				grid = new CodesGrid(pcc_panelGrid, this, langHandler, "Stringtable", languageCode);
			}

			if (grid != null)
			{
				grid.LoadGrid(this.localDb);
				// Recolours cells for codes saved in an earlier session of the same competition.
				grid.CheckCodes(readCodes.Codes, readCodes.Errors);
			}
			return "";
		}

		/// <summary>
		/// Configures a new Emit reader in block mode on comPort with CardRead as its listener;
		/// StartCardReader must be called afterwards.
		/// </summary>
		private void PrepareCardReader()
		{
			emitReader = new EmitControl();
			emitReader.BadgeType = this.BadgeType;
			emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(this.CardRead);
			emitReader.Mode = EmitControl.ReadModes.FullContent;
			emitReader.PortNumber = this.comPort;
            
		}

		private short StartCardReader()
		{
			if (emitReader.Start(new ObriRio.CalculationManager.CalculationsHandler()) == true)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// When the file is missing or unreadable, Load returns null and an empty set is created
		/// and written in its place.
		/// </summary>
		private void LoadData()
		{
			try
			{
				this.readCodes = ReadCards.Load(cardReaderFolder + READ_CARDS_FILE);
				if (this.readCodes == null)
				{
					readCodes = new ReadCards();
					readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
				}
			}
			catch (Exception ex)
			{
				this.FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::LoadData() " + ex.Message));
			}
		}

		/// <summary>
		/// Sets the language used
		/// </summary>
		/// <param name="langHandler">the language handler</param>
		/// <param name="languageCode">the new language code</param>
		public void SetLanguage(LanguageHandler langHandler, string languageCode)
		{
			// The handler is always replaced, but the grid and status text are refreshed only when
			// the language code changes.
			this.langHandler = langHandler;

			if (this.languageCode != languageCode)
			{
				this.languageCode = languageCode;
				if (grid != null)
				{
					grid.LanguageChanged(langHandler, languageCode);
				}
				if (started)
				{
					this.pcc_labelStatus.Text = this.GetString("CARD_CAN_BE_READ.Text");
				}
			}
		}

		/// <summary>
		/// Callback when an error has occured in the SPORTident handler
		/// </summary>
		/// <param name="no"></param>
		/// <param name="desc"></param>
		private void siError(string no, string desc)
		{
			this.FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::siError() : " + no + " " + desc));
		}

		/// <summary>
		/// Converts the SPORTident reading to the Emit block format and feeds it to CardRead, so
		/// both reader types share one parsing path.
		/// </summary>
		private void siNewData(SPORTidentReader.SPORTidentData siData)
		{
            
			CardRead(this, new EmitControl.CardEventArgs(siData.getDataAsEmitBlock(), siData.getDataAsEmitBlock(), null));
		}

		private void CardRead(object sender, EmitControl.CardEventArgs e)
		{
			// Reader callbacks may come from another thread; Invoke runs the rest on the UI
			// thread, which owns the grid.
			if (this.InvokeRequired)
			{
				this.Invoke(new EmitControl.CardReadEventHandler(CardRead), new object[2] { sender, e });
				return;
			}

			if (e == null)
			{
				return;
			}
			// If the shared lock is busy, the card is dropped rather than queued.
			if (!Monitor.TryEnter(PunchCodesChecker.shutdownLockObject))
			{
				return;
			}
			GetNextBadge(e.BadgeData);
			Monitor.Exit(PunchCodesChecker.shutdownLockObject);
		}

		/// <summary>
		/// Parses one card into codes and fault flags, recolours the grid, merges the result into
		/// readCodes and saves the file; any error is only logged.
		/// </summary>
		private void GetNextBadge(string badgeData)
		{
			string[] fields = null;
			try
			{
				fields = badgeData.Replace("\"", "").Split(new char[] { ',' });
				// Check sum etc. plus control_code and punchcode for first punch
				if (fields != null && fields.Length > FIELD_FIRST_RESULT)
				{
					List<string> punchCodes = new List<string>();
					List<bool> errors = new List<bool>();
                    int punchCode = 0;
					int currentCode = 0;
					// Example: fields 9, 11 and 13 holding 31, 99 and 45 give codes ["31","45"]
					// with errors [true,false], because 99 adds no code and sets the flag of the
					// code read just before it.
					for (int i = FIELD_FIRST_RESULT; i < fields.Length; i += 2)
					{
						punchCode = Convert.ToInt32(fields[i].Trim());

						// Code 99 marks the preceding punch as faulty
						if (punchCode == 99)
						{
							if (currentCode - 1 < punchCodes.Count)
							{
								errors[currentCode - 1] = true;
							}
						}
						else
						{
							punchCodes.Add(punchCode.ToString());
							errors.Add(false);
						}
						// Counts every field read, 99 markers included.
						currentCode++;
					}
					grid.CheckCodes(punchCodes, errors);
					this.readCodes.Add(punchCodes, errors);
					this.readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
				}
			}
			catch (Exception ex)
			{
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::GetNextBadge() : " + ex.Message));
			}
		}

		/// <summary>
		/// Resets every punch cell to unchecked and overwrites the saved file with an empty list;
		/// does nothing until a reader has started.
		/// </summary>
		private void pcc_buttonClear_Click(object sender, EventArgs e)
		{
			if (!this.started)
			{
				return;
			}

			if (this.grid == null)
			{
				return;
			}

			this.grid.ClearItems();
			this.readCodes.Clear();
			this.readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
		}

		private void pcc_buttonPrint_Click(object sender, EventArgs e)
		{
			if (!this.started)
			{
				return;
			}

			if (this.grid == null)
			{
				return;
			}

			// The lock is held for the whole print, so CardRead drops cards read meanwhile.
			Monitor.Enter(shutdownLockObject);
			try
			{
				Cursor = Cursors.WaitCursor;

				PrintEngine printEngine = PrintEngine.CreateDirectFixedMarginsA4Engine(
							applicationStartupPath,
							12);
				PrintHandler printHandler = new PrintHandler(printEngine, null, PrintMedias.EPrinter, languageCode, applicationStartupPath, this.localDb.runnerRegisterClubs, null, this.localDb.timingAccuracy, false);

				List<string> checkedCodes;
				List<string> uncheckedCodes;
				List<string> problemCodes;

				// The lists come from the grid's colours rather than from readCodes, so they match
				// what is shown.
				grid.GetCheckedStatus(out checkedCodes, out uncheckedCodes, out problemCodes);

				printHandler.PrintCheckedPunches(checkedCodes, uncheckedCodes, problemCodes, GetString("CHECKED_PUNCHES.Text"), GetString("UNCHECKED_PUNCHES.Text"), GetString("PROBLEM_PUNCHES.Text"), Competition.GetCompetition(localDb));
				
				printEngine.DoPrint(false);
				
				// Keeps the wait cursor and the lock for two more seconds after DoPrint.
				Thread.Sleep(2000);				
			}
			catch (Exception ex)
			{
				FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::pcc_buttonPrint_Click() " + ex.Message));
			}
			finally
			{
				Cursor = Cursors.Default;
				Monitor.Exit(shutdownLockObject);
			}
		}

		/// <summary>
		/// Needs langHandler, which only SetLanguage assigns.
		/// </summary>
		private string GetString(string name)
		{
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

		private void pcc_buttonTest_Click(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PunchCodesChecker));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pcc_panelGrid = new System.Windows.Forms.Panel();
			this.pcc_buttonPrint = new System.Windows.Forms.Button();
			this.pcc_buttonClear = new System.Windows.Forms.Button();
			this.pcc_labelStatus = new System.Windows.Forms.Label();
			this.pcc_buttonTest = new System.Windows.Forms.Button();
			this.pcc_tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.pcc_flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.pcc_groupBoxGrid = new System.Windows.Forms.GroupBox();
			this.pcc_tableLayoutPanelMain.SuspendLayout();
			this.pcc_flowLayoutPanelButtons.SuspendLayout();
			this.pcc_groupBoxGrid.SuspendLayout();
			this.SuspendLayout();
			// 
			// pcc_panelGrid
			// 
			resources.ApplyResources(this.pcc_panelGrid, "pcc_panelGrid");
			this.pcc_panelGrid.Name = "pcc_panelGrid";
			// 
			// pcc_buttonPrint
			// 
			resources.ApplyResources(this.pcc_buttonPrint, "pcc_buttonPrint");
			this.pcc_buttonPrint.Name = "pcc_buttonPrint";
			this.pcc_buttonPrint.UseVisualStyleBackColor = true;
			this.pcc_buttonPrint.Click += new System.EventHandler(this.pcc_buttonPrint_Click);
			// 
			// pcc_buttonClear
			// 
			resources.ApplyResources(this.pcc_buttonClear, "pcc_buttonClear");
			this.pcc_buttonClear.Name = "pcc_buttonClear";
			this.pcc_buttonClear.UseVisualStyleBackColor = true;
			this.pcc_buttonClear.Click += new System.EventHandler(this.pcc_buttonClear_Click);
			// 
			// pcc_labelStatus
			// 
			resources.ApplyResources(this.pcc_labelStatus, "pcc_labelStatus");
			this.pcc_labelStatus.Name = "pcc_labelStatus";
			// 
			// pcc_buttonTest
			// 
			resources.ApplyResources(this.pcc_buttonTest, "pcc_buttonTest");
			this.pcc_buttonTest.Name = "pcc_buttonTest";
			this.pcc_buttonTest.UseVisualStyleBackColor = true;
			this.pcc_buttonTest.Click += new System.EventHandler(this.pcc_buttonTest_Click);
			// 
			// pcc_tableLayoutPanelMain
			// 
			resources.ApplyResources(this.pcc_tableLayoutPanelMain, "pcc_tableLayoutPanelMain");
			this.pcc_tableLayoutPanelMain.Controls.Add(this.pcc_flowLayoutPanelButtons, 1, 0);
			this.pcc_tableLayoutPanelMain.Controls.Add(this.pcc_groupBoxGrid, 0, 0);
			this.pcc_tableLayoutPanelMain.Name = "pcc_tableLayoutPanelMain";
			// 
			// pcc_flowLayoutPanelButtons
			// 
			this.pcc_flowLayoutPanelButtons.Controls.Add(this.pcc_labelStatus);
			this.pcc_flowLayoutPanelButtons.Controls.Add(this.pcc_buttonClear);
			this.pcc_flowLayoutPanelButtons.Controls.Add(this.pcc_buttonPrint);
			this.pcc_flowLayoutPanelButtons.Controls.Add(this.pcc_buttonTest);
			resources.ApplyResources(this.pcc_flowLayoutPanelButtons, "pcc_flowLayoutPanelButtons");
			this.pcc_flowLayoutPanelButtons.Name = "pcc_flowLayoutPanelButtons";
			// 
			// pcc_groupBoxGrid
			// 
			resources.ApplyResources(this.pcc_groupBoxGrid, "pcc_groupBoxGrid");
			this.pcc_groupBoxGrid.Controls.Add(this.pcc_panelGrid);
			this.pcc_groupBoxGrid.Name = "pcc_groupBoxGrid";
			this.pcc_groupBoxGrid.TabStop = false;
			// 
			// PunchCodesChecker
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pcc_tableLayoutPanelMain);
			this.Name = "PunchCodesChecker";
			this.pcc_tableLayoutPanelMain.ResumeLayout(false);
			this.pcc_flowLayoutPanelButtons.ResumeLayout(false);
			this.pcc_flowLayoutPanelButtons.PerformLayout();
			this.pcc_groupBoxGrid.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
