/*
 * Takes a runner's card number from a card reader or from the number typed into the text box, then
 * prints that card's split slip on a background thread and shows the outcome on the control.
 * TurnClientOn must run first: it starts either the Emit reader or the SPORTident handler, stores
 * the competition data and server address, and sets running. HandleCard sets printingCard and
 * currentCard, starts PrintCard on a worker thread and enters shutdownLockObject. PrintCard looks
 * up the person, course and results, prints or reports an error, and always ends in PrintFinished.
 * PrintFinished runs back on the UI thread, exits the lock, shows any error and clears
 * printingCard so the next card is accepted.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace ObriRio.SplitTimesClient
{
	public class SplitTimesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Designer container; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label st_labelStatus;
		private System.Windows.Forms.Label st_labelOff;
		private System.Windows.Forms.TextBox st_textBoxCardNo;

		/// <summary>
		/// Created only when Emit is false, in TurnClientOn.
		/// </summary>
		private SPORTidentReader.Handler siHandler;
		/// <summary>
		/// Created by PrepareCardReader only when Emit is true; TurnClientOff calls Stop on it.
		/// </summary>
		private ObriRio.EmitReader.EmitControl st_emitReader;
		private ObriRio.DataAccessLayer.LocalCompetitionData localDb;
		/// <summary>
		/// Set by TurnClientOn and cleared by TurnClientOff; every card source returns early while
		/// it is false.
		/// </summary>
		private bool running = false;
		private Thread cardHandlerThread;
		/// <summary>
		/// Written by HandleCard before the worker thread starts, and read by PrintCard on that
		/// thread.
		/// </summary>
		private int currentCard = 0;
		private string applicationStartupPath = null;

		/// <summary>
		/// Static, so all instances of the control share it. HandleCard enters it and PrintFinished
		/// exits it, and TurnClientOff holds it while shutting down.
		/// </summary>
		public static Object shutdownLockObject = new Object();
		/// <summary>
		/// Static; GetString locks on it because it is called from both the UI thread and the
		/// PrintCard worker.
		/// </summary>
		public static Object commonLockObject = new Object();
		private ObriRio.LanguageHandling.LanguageHandler langHandler;
		/// <summary>
		/// True selects the Emit reader in TurnClientOn; false selects the SPORTident handler.
		/// </summary>
		private bool emit = true; 
		private Color backColor = SystemColors.Control;
		private Color textColor = Color.Black;
		private string serverIP = "";
		private string languageCode = "en";
		private short comPort = 0;
		private bool printErrorsToPaper = false;
		private System.Windows.Forms.GroupBox st_groupBoxError;
		private System.Windows.Forms.Label st_labelError;
		private System.Windows.Forms.TextBox st_textBoxError;
		private System.Windows.Forms.Label st_labelPrinting;
		private System.Windows.Forms.Label st_labelCard;
		/// <summary>
		/// Records whether a reader started; chooses between the "enter or punch" prompt and the
		/// "enter only" prompt.
		/// </summary>
		private bool emitReaderRunning = false;
		/// <summary>
		/// True from HandleCard until PrintFinished; card events and Enter presses are dropped
		/// meanwhile, so only one card is handled at a time.
		/// </summary>
		private bool printingCard = false;
		private bool includeOutsidersInResults = false;
		/// <summary>
		/// Set in TurnClientOn when localDb.competitionType equals 3; turns on relay print layouts
		/// and the relay member lookup in PrintCard.
		/// </summary>
		private bool relay = false;

		/// <summary>
		/// Lets PrintFinished marshal itself onto the UI thread through Invoke.
		/// </summary>
		public delegate void DoPrintFinished(string error);

		public SplitTimesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public bool IncludeOutsidersInResults
		{
			get { return includeOutsidersInResults; }
			set { includeOutsidersInResults = value; }
		}
		public bool PrintErrorsToPaper
		{
			get { return printErrorsToPaper; }
			set { printErrorsToPaper = value; }
		}
		public bool IsRunning
		{
			get { return running; }
		}

		public bool Emit 
		{
			get { return emit; }
			set {emit = value;}
		}

		/// <summary>
		/// Passed only to the SPORTident handler.
		/// </summary>
		public string BaudRate
		{
			get;set;
		}

		/// <summary>
		/// Copied to the Emit reader in PrepareCardReader, so it must be set before TurnClientOn.
		/// </summary>
		public ObriRio.EmitReader.EmitControl.BadgeTypes BadgeType
		{
			get;set;
		}

		/// <summary>
		/// Read by both reader types when TurnClientOn runs; later changes have no effect until the
		/// client is turned on again.
		/// </summary>
		public short ComPort 
		{
			get { return comPort; }
			set { comPort = value; }
		}
		
		public event SplitTimesEventHandler LogEvent;

		/// <summary>
		/// Raises LogEvent while locking on the delegate instance, so concurrent calls with the
		/// same subscriber list run one at a time. Exceptions thrown by subscribers are traced
		/// rather than rethrown.
		/// </summary>
		private void FireLog(SplitTimesEventArgs args)
		{
            Monitor.Enter(LogEvent);

            try
            {
                LogEvent(this, args);
            }
            catch (Exception ex)
            {
                ObriRio.UtilityClasses.ErrorHandler.Trace(ex);
            }
            finally
            { Monitor.Exit(LogEvent); }
		}
			
		public Color BackGroundColor
		{ 
			get {return backColor;}
			set {backColor = value;
				UpdateBackColor();}
		}

		public Color TextColor
		{ 
			get {return textColor;}
			set {textColor = value;
				UpdateTextColor();}
		}
		
		/// <summary>
		/// With the default Control background the card box stays white so it stands out. Any other
		/// colour, for example Navy, is applied to the box as well.
		/// </summary>
		private void UpdateBackColor()
		{
			this.BackColor = backColor;

			if (backColor == SystemColors.Control)
				st_textBoxCardNo.BackColor = Color.White;
			else
				st_textBoxCardNo.BackColor = backColor;

			st_groupBoxError.BackColor = backColor;
			st_textBoxError.BackColor = backColor;
		}

		/// <summary>
		/// The error caption stays red whatever text colour is chosen.
		/// </summary>
		private void UpdateTextColor()
		{
			this.ForeColor = textColor;

			st_labelError.ForeColor = Color.Red;
			st_groupBoxError.ForeColor = textColor;
			st_textBoxError.ForeColor = textColor;
			st_textBoxCardNo.ForeColor = textColor;
		}

		/// <summary>
		/// Sends keystrokes to the card box; does nothing while the box is disabled, that is while
		/// the client is off.
		/// </summary>
		public void SplitsControlKeyUp(object sender, KeyEventArgs e)
		{
			if (st_textBoxCardNo.Enabled)
				st_textBoxCardNo.Focus();
		}

		private void SplitTimesControl_Enter(object sender, EventArgs e)
		{
			if (st_textBoxCardNo.Enabled)
				st_textBoxCardNo.Focus();
		}

		/// <summary>
		/// Moves focus to the card box before the base handling, so keys pressed anywhere in the
		/// control end up there. The base result is returned unchanged.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (st_textBoxCardNo.Enabled && !st_textBoxCardNo.Focused)
				st_textBoxCardNo.Focus();
			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// The new code is used from the next GetString call onward; the status label already shown
		/// is not refreshed here.
		/// </summary>
		public void SetLanguage(ObriRio.LanguageHandling.LanguageHandler langHandler, string languageCode)
		{

			this.langHandler = langHandler;

			if (this.languageCode != languageCode)
			{ 
				this.languageCode = languageCode;
			}
			
		}

		/// <summary>
		/// Builds a new reader each time in READER mode, with CardRead as its listener.
		/// </summary>
		private void PrepareCardReader()
		{
			st_emitReader = new ObriRio.EmitReader.EmitControl();
			st_emitReader.BadgeType = BadgeType;
			st_emitReader.CardReadEventListener = new ObriRio.EmitReader.EmitControl.CardReadEventHandler(CardRead);
			st_emitReader.Mode = ObriRio.EmitReader.EmitControl.ReadModes.BadgeNumberOnly;
			st_emitReader.PortNumber = comPort;
		}

		/// <summary>
		/// Maps Start's boolean result to 1 or 0 for TurnClientOn.
		/// </summary>
		private short StartReader()
		{
			if (st_emitReader.Start(new ObriRio.CalculationManager.CalculationsHandler()))
				return 1;
			return 0;
		}
		
		/// <summary>
		/// Returns "" at once if already running and returns "" on every path. If the reader fails
		/// to start, the client still turns on with only manual entry offered. localDb must be
		/// non-null, because competitionType is read at the end.
		/// </summary>
		public string TurnClientOn(ObriRio.DataAccessLayer.LocalCompetitionData localDb, string serverIP, string applicationStartupPath)
		{
			if (running)
				return "";

			if (emit)
			{ 

				PrepareCardReader();

				if (StartReader() != 1)
				{
					st_labelStatus.Text = GetString("ENTER_CARD_NO.Text");
					emitReaderRunning = false;
				}
				else
				{ 
					st_labelStatus.Text = GetString("ENTER_CARD_NO_OR_PUNCH.Text");
					emitReaderRunning = true;
				}
			
			}
			else
			{ 
				siHandler = new SPORTidentReader.Handler(
					ParentForm,
					new SPORTidentReader.Handler.SIErrorEvent(siError),
					new SPORTidentReader.Handler.SINewDataEvent(siNewData),
					"",
					BaudRate,
					1000,
					(ObriRio.UtilityClasses.ILogProvider)null);

				siHandler.SetComport(comPort);

				if (!siHandler.Start())
				{
					st_labelStatus.Text = GetString("ENTER_CARD_NO.Text");
					emitReaderRunning = false;
				}
				else
				{ 
					st_labelStatus.Text = GetString("ENTER_CARD_NO_OR_PUNCH.Text");
					emitReaderRunning = true;
				}
			
			}

			running = true;
			
			st_textBoxCardNo.Enabled = true;

            this.localDb = localDb;
			this.serverIP = serverIP;

			st_labelOff.Visible = false;
			st_labelStatus.Visible = true;         

			this.applicationStartupPath = applicationStartupPath;

			st_textBoxError.Text = "";
			st_groupBoxError.Visible = false;

			// Must follow the localDb assignment above; PrintCard and PreparePrinting depend on
			// relay.
			relay = (this.localDb.competitionType == 3);

			return "";
		}

		/// <summary>
		/// Clears running first so new card events are ignored. Any exception during shutdown is
		/// only reported through LogEvent, and the nested try keeps a logging failure from
		/// escaping.
		/// </summary>
		public void TurnClientOff()
		{ 
			if (!running)
				return;

			Monitor.Enter(shutdownLockObject);

			try
			{ 
				running = false;

				st_labelOff.Visible = true;
				st_labelStatus.Text = "";
				st_labelStatus.Visible = false;
				st_textBoxCardNo.Enabled = false;

				st_emitReader.Stop();
				
				st_textBoxError.Text = "";
				st_groupBoxError.Visible = false;
			}
			catch (Exception e2)
			{ 
				try { FireLog(new SplitTimesEventArgs("SplitTimesControl::TurnClientOff() " + e2.Message)); }
				catch {}
			}
			finally
			{ Monitor.Exit(shutdownLockObject); }
		}

		/// <summary>
		/// Reader events can arrive off the UI thread, so the call is re-invoked on the UI thread
		/// and then re-enters this method. The running and printingCard checks apply on both
		/// passes. Convert.ToInt32 throws on badge data that is not numeric.
		/// </summary>
		private void CardRead(object sender, ObriRio.EmitReader.EmitControl.CardEventArgs e)
		{
			if (!running || printingCard )
				return;

			if (this.InvokeRequired)
				this.Invoke(new ObriRio.EmitReader.EmitControl.CardReadEventHandler(CardRead), new Object[]{sender, e});
			else
				HandleCard(Convert.ToInt32(e.BadgeData));
		}

		private void siError(string no, string desc)
		{
			FireLog(new SplitTimesEventArgs("SplitTimesControl::siError() : " + no + " " + desc));
		}
		
		/// <summary>
		/// Conversion failures, such as a card number too large for an int, are logged instead of
		/// thrown.
		/// </summary>
		private void siNewData(SPORTidentReader.SPORTidentData siData)
		{
			if (!running || printingCard)
				return;

			try 
			{  HandleCard(Convert.ToInt32(siData.cardNumber));}
			catch (Exception e)
			{ 
				FireLog(new SplitTimesEventArgs("SplitTimesControl::siNewData() : " + e.Message));
			}
		}

		/// <summary>
		/// Filters typed characters through the shared utility so that only digits are kept.
		/// </summary>
		private void st_textBoxCardNo_KeyPress(object sender, KeyPressEventArgs e)
		{
            ObriRio.UtilityClasses.Utilities.AllowOnlyNumbersInTextBox(e);
		}

		/// <summary>
		/// Example: typing 12345 and pressing Enter calls HandleCard(12345) and then clears the
		/// box. An entry that overflows an int, such as 99999999999, makes Convert throw; the catch
		/// just clears the box.
		/// </summary>
		private void st_textBoxCardNo_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{ 
				if (!running || printingCard)
					return;

				if (st_textBoxCardNo.Text.Length > 0)
				{ 
					try 
					{ 
						e.Handled = true;
						HandleCard(Convert.ToInt32(st_textBoxCardNo.Text));
						st_textBoxCardNo.Text = "";
					}
					catch 
					{ 
						st_textBoxCardNo.Text = "";
					}
				}
			}
		}

		/// <summary>
		/// Clears the previous error and beeps, marks printing in progress, shows the printing
		/// banner and card number, and starts PrintCard. The Monitor.Enter after starting the
		/// thread is paired with the Monitor.Exit in PrintFinished.
		/// </summary>
		private void HandleCard(int cardNo)
		{
			st_textBoxError.Text = "";
			st_groupBoxError.Visible = false;

			Console.Beep(600,100);

			try
			{ 
				printingCard = true;
				
				// Must be set before the thread starts, since PrintCard reads it.
				currentCard = cardNo;
                
				string printingCardString = String.Format(GetString("PRINTING_CARD.Text"), cardNo);
				
				st_labelStatus.Text = printingCardString;
				st_labelPrinting.Visible = true;
				st_labelCard.Text = cardNo.ToString();
				st_labelCard.Visible = true;

				// Background, so a print still running does not keep the process alive.
				cardHandlerThread = new Thread(new ThreadStart(PrintCard));
				cardHandlerThread.IsBackground = true;
				cardHandlerThread.Start();

				Monitor.Enter(shutdownLockObject);
			}
			catch (Exception ex)
			{
				try { FireLog(new SplitTimesEventArgs("SplitTimesControl::HandleCard() " + ex.Message)); }
				catch {}
				// If the failure happens before Monitor.Enter, PrintFinished's Exit throws; it
				// catches and logs that.
				PrintFinished(ex.Message);
			}
		}


		/// <summary>
		/// Returns "" on any failure, including when SetLanguage has not yet supplied a handler.
		/// </summary>
		private string GetString(string name)
		{ 
			Monitor.Enter(commonLockObject);

			try
			{ return langHandler.GetLanguageString("Stringtable", name, languageCode);}
			catch { return "";}
			finally
			{ Monitor.Exit(commonLockObject);}
		}

		/// <summary>
		/// An empty error means success. Invoke blocks the worker until this finishes on the UI
		/// thread. The 2-second sleeps also block the UI: after a success they keep the banner up,
		/// and when errors go to paper they delay the error display.
		/// </summary>
		private void PrintFinished(string error)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoPrintFinished(PrintFinished), new object[]{error});
				return;
			}

			// Releases the lock taken in HandleCard; if it is not held, the exception is logged
			// and processing continues.
			try { Monitor.Exit(shutdownLockObject); }
			catch (Exception ex)
            {
                try {FireLog(new SplitTimesEventArgs("SplitTimesControl::PrintFinished() " + ex.Message)); }
                catch {}
            }
            
			if (error != "")
			{
				if (printErrorsToPaper)
					Thread.Sleep(2000);
				
				st_textBoxError.Text = error;
				st_groupBoxError.Visible = true;

				Console.Beep(100,600);
			}
			else
				Thread.Sleep(2000);
			
			// Cleared only after the pause, so cards read during the pause are dropped.
			printingCard = false;

			if (emitReaderRunning)
				st_labelStatus.Text = GetString("ENTER_CARD_NO_OR_PUNCH.Text");
			else
				st_labelStatus.Text = GetString("ENTER_CARD_NO.Text");
				
			st_labelPrinting.Visible = false;
			st_labelCard.Visible = false;
		}
		
		/// <summary>
		/// Runs on the worker thread and opens a fresh database connection from serverIP for each
		/// card. A null person list is the unknown-card case. When several persons share the card,
		/// only the first is used. Every path, including exceptions, ends in PrintFinished.
		/// </summary>
		private void PrintCard()
		{
			try {
				ObriRio.DataAccessLayer.CompetitionDatabase cdb = new ObriRio.DataAccessLayer.CompetitionDatabase(serverIP);

				ObriRio.DataAccessLayer.Person[] cardPersons = cdb.GetPersonsWithCardNumber(currentCard);

				if (cardPersons != null)
				{ 
					ObriRio.DataAccessLayer.Person person = cardPersons[0];

					ObriRio.DataAccessLayer.Controlpoint[] allCPs = cdb.GetAllControlpointsOfCurrentDay();

					ObriRio.DataAccessLayer.Competition competition = ObriRio.DataAccessLayer.Competition.GetCompetition(localDb);

					ObriRio.CommunicationClasses.CategoryPrints prints = new ObriRio.CommunicationClasses.CategoryPrints(person.CategoryId, person.SubCategoryId);

					prints.Read(cdb, competition);

					ObriRio.DataAccessLayer.Results[] results = prints.GetPersonResults(person);

					// The course is resolved in this order: the person's own course, then the only
					// course of their subcategory, then the only course of the only subcategory of
					// their category. Otherwise the control points stay null and the info map
					// stays empty.
					SortedList<int, ObriRio.DataAccessLayer.Controlpoint> correctControlPoints = null;
					Dictionary<ObriRio.DataAccessLayer.Controlpoint, bool> controlPointInfos = new Dictionary<ObriRio.DataAccessLayer.Controlpoint,bool>();
					
					if (person.CourseId > 0)
					{
						ObriRio.DataAccessLayer.Course course = cdb.GetCourseByPrimaryKey(person.CourseId);
						if (course != null)
						{
							correctControlPoints = course.ControlPoints;
                            // Keeps the first entry per control point and ignores duplicates.
                            foreach (ObriRio.DataAccessLayer.Course.ControlpointInfo cpInfo in course.ControlpointInfos.Values)
                            {
                                if (!controlPointInfos.ContainsKey(cpInfo.Controlpoint))
                                    controlPointInfos.Add(cpInfo.Controlpoint, Convert.ToBoolean(cpInfo.IsMeaningful));
                            }
						}
					}
					else if (person.SubCategoryId > 0)
					{
						ObriRio.DataAccessLayer.Course[] courses = cdb.GetCoursesOfSubcategory(person.SubCategoryId);
						if (courses != null && courses.Length == 1)
						{
							correctControlPoints = courses[0].ControlPoints;
                            foreach (ObriRio.DataAccessLayer.Course.ControlpointInfo cpInfo in courses[0].ControlpointInfos.Values)
                            {
                                if (!controlPointInfos.ContainsKey(cpInfo.Controlpoint))
                                    controlPointInfos.Add(cpInfo.Controlpoint, Convert.ToBoolean(cpInfo.IsMeaningful));
                            }
						}
					}
					else
					{ 
						ObriRio.DataAccessLayer.Category cat = cdb.GetCategoryByPrimayKey(prints.CategoryId);
						if (cat != null && cat.SubCategories.Count == 1)
						{ 
							ObriRio.DataAccessLayer.Course[] courses = cdb.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
							if (courses != null && courses.Length == 1)
							{ 
								correctControlPoints = courses[0].ControlPoints; 
                                foreach (ObriRio.DataAccessLayer.Course.ControlpointInfo cpInfo in courses[0].ControlpointInfos.Values)
                                {
                                    if (!controlPointInfos.ContainsKey(cpInfo.Controlpoint))
                                        controlPointInfos.Add(cpInfo.Controlpoint, Convert.ToBoolean(cpInfo.IsMeaningful));
                                }
							}
						}
					}

					ObriRio.PrintingEngine.PrintEngine engine;
					ObriRio.PrintingEngine.PrintHandler handler;

					// The slip uses font size 8, and the relay layout file is read only for relay
					// competitions.
					PreparePrinting(out engine, out handler, 8, relay);

					ObriRio.DataAccessLayer.RelayPerson relayMember = null;
					// Built only when the person has team data and that team is loaded; otherwise
					// null is passed and no relay details are printed.
					if (relay && localDb.personTeamData.ContainsKey(person.Id))
					{
						ObriRio.DataAccessLayer.PersonTeamData legData = localDb.personTeamData[person.Id];
						if (localDb.teams.ContainsKey(legData.TeamId))
						{
							ObriRio.DataAccessLayer.Leg leg = new ObriRio.DataAccessLayer.Leg();
							leg.LegNo = legData.LegNo;

							relayMember = ObriRio.DataAccessLayer.RelayPerson.Create(person, localDb.teams[legData.TeamId],
								leg,
								null,
								null,
								null,
								null,
                                null);
						}
					}
					
					handler.PrintPunchData(person, results, prints.TimingType, prints.Name, "", correctControlPoints, competition, 
																  prints, allCPs, includeOutsidersInResults, false, controlPointInfos, relayMember);

					engine.DoPrint(false);

					PrintFinished("");
				}
				else//unknown card
				{ 
					// The message format receives the card number, for example 4711. It is printed
					// only when PrintErrorsToPaper is on, but always shown on screen.
					string errorMess = String.Format(GetString("CARD_NOT_FOUND_IN_COMPETITION.Text"), currentCard);
                    if (printErrorsToPaper)
                        PrintError(errorMess, null);
					
					PrintFinished(errorMess);
				}
			}
			catch (System.Drawing.Printing.InvalidPrinterException ip)
			{
				// Unlike the general catch below, this message is never sent to paper.
				PrintFinished(GetString("SPLIT_PRINT_FAILED.Text") + ip.Message);
			}
			catch (Exception ex)
			{
				string errorMess = GetString("PRINT_FAILED.Text") + ex.Message;
				if (printErrorsToPaper)
					PrintError(errorMess, ex);

				PrintFinished(errorMess);
			}
		}

		/// <summary>
		/// Prints a message with font size 10 and no relay layouts. Failures are logged and never
		/// thrown, so PrintCard still reaches PrintFinished.
		/// </summary>
		private void PrintError(string header, Exception e)
		{
			try
            {
                ObriRio.PrintingEngine.PrintEngine engine;
                ObriRio.PrintingEngine.PrintHandler handler;

                PreparePrinting(out engine, out handler, 10, false);

                handler.PrintErrorMessage(header, e);

                engine.DoPrint(false);
            }
            catch (Exception ex)
            {
                try { FireLog(new SplitTimesEventArgs("SplitTimesControl::PrintError() " + ex.Message)); }
                catch {}
            }
		}

		/// <summary>
		/// Relay layouts come from print_layouts_relay.xml under Application.StartupPath, not from
		/// the stored applicationStartupPath. When readLayouts is false an empty dictionary is
		/// passed. localDb must already be set by TurnClientOn.
		/// </summary>
		private void PreparePrinting(out ObriRio.PrintingEngine.PrintEngine engine, out ObriRio.PrintingEngine.PrintHandler handler, int fontSize, bool readLayouts)
		{ 
			engine = ObriRio.PrintingEngine.PrintEngine.CreateDirectFixedMarginsA4Engine(applicationStartupPath, fontSize);

            Dictionary<string, Dictionary<int, int[]>> printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
            if (readLayouts)
                ObriRio.UtilityClasses.Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts_relay.xml", printLayouts);

			handler = new ObriRio.PrintingEngine.PrintHandler(engine, null, default(ObriRio.PrintingEngine.PrintMedias), 
				languageCode, applicationStartupPath, this.localDb.runnerRegisterClubs, printLayouts, localDb.timingAccuracy, false);		
		}

		/* Clean up any resources being used. */
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitTimesControl));
			this.st_labelStatus = new System.Windows.Forms.Label();
			this.st_labelOff = new System.Windows.Forms.Label();
			this.st_textBoxCardNo = new System.Windows.Forms.TextBox();
			this.st_groupBoxError = new System.Windows.Forms.GroupBox();
			this.st_textBoxError = new System.Windows.Forms.TextBox();
			this.st_labelError = new System.Windows.Forms.Label();
			this.st_labelPrinting = new System.Windows.Forms.Label();
			this.st_labelCard = new System.Windows.Forms.Label();
			this.st_groupBoxError.SuspendLayout();
			this.SuspendLayout();
			// 
			// st_labelStatus
			// 
			resources.ApplyResources(this.st_labelStatus, "st_labelStatus");
			this.st_labelStatus.BackColor = System.Drawing.SystemColors.Control;
			this.st_labelStatus.ForeColor = System.Drawing.Color.Black;
			this.st_labelStatus.MinimumSize = new System.Drawing.Size(400, 20);
			this.st_labelStatus.Name = "st_labelStatus";
			// 
			// st_labelOff
			// 
			resources.ApplyResources(this.st_labelOff, "st_labelOff");
			this.st_labelOff.MinimumSize = new System.Drawing.Size(300, 20);
			this.st_labelOff.Name = "st_labelOff";
			// 
			// st_textBoxCardNo
			// 
			resources.ApplyResources(this.st_textBoxCardNo, "st_textBoxCardNo");
			this.st_textBoxCardNo.Name = "st_textBoxCardNo";
			this.st_textBoxCardNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.st_textBoxCardNo_KeyPress);
			this.st_textBoxCardNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.st_textBoxCardNo_KeyUp);
			// 
			// st_groupBoxError
			// 
			this.st_groupBoxError.Controls.Add(this.st_textBoxError);
			this.st_groupBoxError.Controls.Add(this.st_labelError);
			resources.ApplyResources(this.st_groupBoxError, "st_groupBoxError");
			this.st_groupBoxError.Name = "st_groupBoxError";
			this.st_groupBoxError.TabStop = false;
			// 
			// st_textBoxError
			// 
			resources.ApplyResources(this.st_textBoxError, "st_textBoxError");
			this.st_textBoxError.Name = "st_textBoxError";
			this.st_textBoxError.ReadOnly = true;
			// 
			// st_labelError
			// 
			resources.ApplyResources(this.st_labelError, "st_labelError");
			this.st_labelError.ForeColor = System.Drawing.Color.Red;
			this.st_labelError.MinimumSize = new System.Drawing.Size(350, 20);
			this.st_labelError.Name = "st_labelError";
			// 
			// st_labelPrinting
			// 
			resources.ApplyResources(this.st_labelPrinting, "st_labelPrinting");
			this.st_labelPrinting.BackColor = System.Drawing.Color.Red;
			this.st_labelPrinting.ForeColor = System.Drawing.Color.White;
			this.st_labelPrinting.MinimumSize = new System.Drawing.Size(400, 50);
			this.st_labelPrinting.Name = "st_labelPrinting";
			// 
			// st_labelCard
			// 
			resources.ApplyResources(this.st_labelCard, "st_labelCard");
			this.st_labelCard.BackColor = System.Drawing.Color.Red;
			this.st_labelCard.ForeColor = System.Drawing.Color.White;
			this.st_labelCard.MinimumSize = new System.Drawing.Size(400, 50);
			this.st_labelCard.Name = "st_labelCard";
			// 
			// SplitTimesControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.st_labelCard);
			this.Controls.Add(this.st_labelPrinting);
			this.Controls.Add(this.st_groupBoxError);
			this.Controls.Add(this.st_textBoxCardNo);
			this.Controls.Add(this.st_labelOff);
			this.Controls.Add(this.st_labelStatus);
			this.Name = "SplitTimesControl";
			this.Enter += new System.EventHandler(this.SplitTimesControl_Enter);
			this.st_groupBoxError.ResumeLayout(false);
			this.st_groupBoxError.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	
	/// <summary>
	/// Signature of LogEvent.
	/// </summary>
	public delegate void SplitTimesEventHandler(object sender, SplitTimesEventArgs e);

	/// <summary>
	/// FireLog callers in this control fill only errorText.
	/// </summary>
	public class SplitTimesEventArgs : EventArgs
	{
		public Exception ex = null;
		public string errorText = "";

		public SplitTimesEventArgs(){}
		public SplitTimesEventArgs(string errorText)
		{
			this.errorText = errorText;
		}
	}
}
