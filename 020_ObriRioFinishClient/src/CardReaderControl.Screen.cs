/*
 * The finish line screen itself: the settings the race client sets, the reader start and stop,
 * and the list of read cards. A card from the Emit reader (full content) or from the SPORTident
 * handler (as an Emit block) is queued and handed to DataHandler on a worker thread, one card at a
 * time. DataHandler reports back through ICardReadObserver; a proposed result is shown in the list
 * and, once confirmed (automatically or by the user's keys), waits in the save queue. A
 * DatabaseWriter thread takes confirmed results from that queue through IDbWriteObserver and
 * writes them to the competition database; each report updates the list and raises the events the
 * main form logs. Results are kept as files in the client folder (.xml read, .bcp written), so a
 * restart lists them again and still writes the unwritten confirmed ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;

namespace ObriRio.FinishClient
{
	public partial class CardReaderControl : ICardReadObserver, IDbWriteObserver, ILocalDatabaseProvider, ILogProvider, ILanguageProvider
	{
		/// <summary>
		/// Name of the card log the Emit reader appends to in the client folder; DataHandler reads
		/// the folder's .log files through CardLogReader.
		/// </summary>
		private const string CARD_LOG_FILE = "cardreader.log";

		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelPrint;
		private System.Windows.Forms.ComboBox comboBoxPrint;
		private System.Windows.Forms.ListView listViewCards;
		private System.Windows.Forms.ColumnHeader columnRead;
		private System.Windows.Forms.ColumnHeader columnCard;
		private System.Windows.Forms.ColumnHeader columnCompetitor;
		private System.Windows.Forms.ColumnHeader columnCategory;
		private System.Windows.Forms.ColumnHeader columnTime;
		private System.Windows.Forms.ColumnHeader columnInfo;
		private System.Windows.Forms.ColumnHeader columnSaved;

		private ObriRio.LanguageHandling.LanguageHandler langHandler;
		private string languageCode = "en";

		private LocalCompetitionData localDb;
		private readonly object localDbLock = new object();
		private PersonContentProvider contentProvider;
		private string serverIp = "";
		private string applicationStartupPath = "";
		private string cardReaderFolder = "";

		private volatile bool running = false;
		private EmitControl emitReader;
		private SPORTidentReader.Handler siHandler;
		private DataHandler dataHandler;
		private DatabaseWriter databaseWriter;
		private Thread databaseWriterThread;
		private Thread cardHandlerThread;

		/// <summary>
		/// Read card lines (badge data, original content) waiting for DataHandler.
		/// </summary>
		private readonly Queue<string[]> cardQueue = new Queue<string[]>();
		/// <summary>
		/// Confirmed results waiting for the database writer, in the order they were confirmed.
		/// </summary>
		private readonly List<CompetitorInfo> saveQueue = new List<CompetitorInfo>();
		/// <summary>
		/// Every competitor in the list; DataHandler asks through ListboxContains from its thread.
		/// </summary>
		private readonly List<CompetitorInfo> readCompetitors = new List<CompetitorInfo>();
		private readonly object listLock = new object();
		private readonly object logLock = new object();

		/// <summary>
		/// True while the UI thread holds commonLockObject for a proposal the user has not yet
		/// confirmed, so the next card waits in DataHandler.HandleEmitData.
		/// </summary>
		private bool holdingCardLock = false;
		private volatile EPrintingPreferences printingPreference = EPrintingPreferences.PRINT_RECEIPT_PRINT;

		private short comPort = 0;
		private bool emit = true;
		private Color backColor = SystemColors.Control;
		private Color textColor = Color.Black;

		public event CardReaderEventHandler CardReadEvent;
		public event CardReaderEventHandler LogEvent;
		public event CardReaderEventHandler NoConnectionEvent;
		public event CardReaderEventHandler CardWrittenToDatabase;
		public event CardReaderEventHandler ShutDownRequestEvent;

		public CardReaderControl()
		{
			InitializeComponent();
			SetTexts();
		}

		#region Properties

		public bool IncludeOutsidersInResults { get; set; }

		/// <summary>
		/// Read when the reader is turned on.
		/// </summary>
		public short ComPort
		{
			get { return comPort; }
			set { comPort = value; }
		}

		public EQueryExplanation QueryExplanation { get; set; }

		public EAutomaticCardReading AutomaticCardReading { get; set; }

		/// <summary>
		/// True selects the Emit reader, false the SPORTident handler.
		/// </summary>
		public bool Emit
		{
			get { return emit; }
			set { emit = value; }
		}

		/// <summary>
		/// Passed only to the SPORTident handler.
		/// </summary>
		public string BaudRate { get; set; }

		public EmitControl.BadgeTypes BadgeType { get; set; }

		public bool PrintErrorsToPaper { get; set; }

		/// <summary>
		/// Where the Emit card log is copied after every read; a folder gets the log's own name.
		/// </summary>
		public string LogFileBackupPath { get; set; } = "";

		/// <summary>
		/// Passed to DatabaseWriter as dontUpdateTime.
		/// </summary>
		public bool OnlineFinishLine { get; set; }

		/// <summary>
		/// Empty strings make the control beep instead of playing a file.
		/// </summary>
		public string SuccessSoundWavFile { get; set; } = "";
		public string FailureSoundWavFile { get; set; } = "";

		public int ReceiptRowHeight { get; set; } = 14;
		public bool ReceiptWakeUp { get; set; }
		public int ReceiptWakeupTime { get; set; }
		public Font ReceiptFont { get; set; }

		public Color BackGroundColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				this.BackColor = backColor;
				listViewCards.BackColor = backColor == SystemColors.Control ? Color.White : backColor;
			}
		}

		public Color TextColor
		{
			get { return textColor; }
			set
			{
				textColor = value;
				this.ForeColor = textColor;
				listViewCards.ForeColor = textColor;
				labelStatus.ForeColor = textColor;
				labelPrint.ForeColor = textColor;
				labelMessage.ForeColor = Color.Red;
			}
		}

		public bool IsReaderRunning
		{
			get { return running; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Keys from the main form while the finish page is shown. For the selected unconfirmed
		/// card Enter accepts the proposed status (a disqualification proposal becomes a
		/// disqualification), O, D and N set OK, disqualified or did not finish. Arrow keys move
		/// the selection.
		/// </summary>
		public void CardReaderControlKeyUp(object sender, KeyEventArgs e)
		{
			if (!running)
				return;

			switch (e.KeyCode)
			{
				case Keys.Enter:
					ConfirmSelected(null);
					break;
				case Keys.O:
					ConfirmSelected(CompetitorInfo.Status.EOk);
					break;
				case Keys.D:
					ConfirmSelected(CompetitorInfo.Status.EDisq);
					break;
				case Keys.N:
					ConfirmSelected(CompetitorInfo.Status.EDnf);
					break;
				case Keys.Up:
				case Keys.Down:
					if (!listViewCards.Focused)
						listViewCards.Focus();
					break;
			}
		}

		/// <summary>
		/// Returns "" when the reader is on (or already was), otherwise the error text, which is
		/// also logged; on failure the control stays off.
		/// </summary>
		public string TurnReaderOn(LocalCompetitionData localDb, string serverIp, string startupPath)
		{
			if (running)
				return "";

			if (localDb == null || String.IsNullOrEmpty(startupPath))
				return GetText("INVALID_CARDREADER_DATA.Text", "Invalid card reader data");

			if (comPort < 1)
				return GetText("COM_PORT_NOT_SET.Text", "COM port not set");

			lock (localDbLock)
			{
				this.localDb = localDb;
			}
			this.serverIp = serverIp;
			this.applicationStartupPath = startupPath;

			try
			{
				cardReaderFolder = Utilities.ResolveAndCreateClientFolder(startupPath, "FinishClient", localDb.competitionDate, localDb.competitionName, localDb.competitionStarttime, localDb.competitionId);
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::TurnReaderOn() " + ex.Message);
				cardReaderFolder = "";
				return GetText("COULD_NOT_CREATE_CARDREADER_FOLDER.Text", "Could not create card reader folder") + " " + ex.Message;
			}

			string error = StartReader(localDb);
			if (error != "")
			{
				FireLog("CardReaderControl::TurnReaderOn() " + error);
				StopReader();
				return error;
			}

			contentProvider = new PersonContentProvider(this, this);

			// Emitag readers give punch times in the competition accuracy, the others (SPORTident
			// blocks included) in seconds.
			Competition.TimingAccuracy punchAccuracy = (emit && (BadgeType == EmitControl.BadgeTypes.Emitag || BadgeType == EmitControl.BadgeTypes.EmitagOnline))
				? localDb.timingAccuracy : Competition.TimingAccuracy.Second;

			dataHandler = new DataHandler(this, serverIp, cardReaderFolder, this, langHandler, languageCode, startupPath,
				ReceiptRowHeight, ReceiptFont, emit, ReceiptWakeUp, ReceiptWakeupTime, localDb.timingAccuracy, punchAccuracy, this);

			databaseWriter = new DatabaseWriter(this, serverIp, cardReaderFolder, localDb, startupPath, languageCode,
				GetText("CARD_NOT_FOUND.Text", "Card {0} not found"), GetText("PRINTING_FAILED.Text", "Printing failed: "),
				OnlineFinishLine, IncludeOutsidersInResults, this);

			LoadSavedCards();

			running = true;

			cardHandlerThread = new Thread(HandleCards);
			cardHandlerThread.IsBackground = true;
			cardHandlerThread.Start();

			// Begin never returns, so TurnReaderOff aborts the thread.
			databaseWriterThread = new Thread(databaseWriter.Begin);
			databaseWriterThread.IsBackground = true;
			databaseWriterThread.Start();

			ShowStatus("");
			return "";
		}

		public void TurnReaderOff()
		{
			if (!running)
				return;

			running = false;
			lock (cardQueue)
			{
				cardQueue.Clear();
				Monitor.PulseAll(cardQueue);
			}
			ReleaseCardLock();

			try
			{
				StopReader();
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::TurnReaderOff() " + ex.Message);
			}

			try
			{
				if (databaseWriterThread != null)
					databaseWriterThread.Abort();
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::TurnReaderOff() " + ex.Message);
			}
			databaseWriterThread = null;
			databaseWriter = null;

			if (cardHandlerThread != null)
			{
				cardHandlerThread.Join(2000);
				cardHandlerThread = null;
			}
			if (dataHandler != null)
			{
				dataHandler.Dispose();
				dataHandler = null;
			}

			lock (listLock)
			{
				saveQueue.Clear();
				readCompetitors.Clear();
			}
			listViewCards.Items.Clear();
			ShowStatus("");
		}

		/// <summary>
		/// The new language is used for the control's texts at once and by DataHandler from the
		/// next start.
		/// </summary>
		public void SetLanguage(ObriRio.LanguageHandling.LanguageHandler langHandler, string languageCode)
		{
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			SetTexts();
			ShowStatus("");
		}

		public void UpdateLocalDatabase(LocalCompetitionData localDb)
		{
			lock (localDbLock)
			{
				this.localDb = localDb;
			}
		}

		#endregion

		#region Reader

		/// <summary>
		/// Starts the Emit reader in full content mode or the SPORTident handler; returns "" or
		/// the error text.
		/// </summary>
		private string StartReader(LocalCompetitionData localDb)
		{
			if (emit)
			{
				emitReader = new EmitControl();
				emitReader.BadgeType = BadgeType;
				emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(CardRead);
				emitReader.Mode = EmitControl.ReadModes.FullContent;
				emitReader.PortNumber = comPort;
				emitReader.TimingAccuracy = (int)localDb.timingAccuracy;
				emitReader.CardLogFilePath = cardReaderFolder + CARD_LOG_FILE;
				emitReader.CardLogFileBackupPath = ResolveLogBackupPath();
				emitReader.LogProvider = this;
				if (!emitReader.Start(new CalculationsHandler()))
				{
					emitReader = null;
					return GetText("COULD_NOT_START_CARD_READER.Text", "Could not start card reader") + " COM" + comPort;
				}
			}
			else
			{
				siHandler = new SPORTidentReader.Handler(ParentForm, new SPORTidentReader.Handler.SIErrorEvent(siError),
					new SPORTidentReader.Handler.SINewDataEvent(siNewData), "", BaudRate, (int)Competition.TimingAccuracy.Second, this);
				siHandler.SetComport(comPort);
				bool started = false;
				string reason = "";
				try
				{
					// Creating the reader control itself can throw before the handler's own
					// error handling.
					started = siHandler.Start();
				}
				catch (Exception ex)
				{
					reason = " " + ex.Message;
				}
				if (!started)
				{
					return GetText("COULD_NOT_START_CARD_READER.Text", "Could not start card reader") + " COM" + comPort + reason;
				}
			}
			return "";
		}

		private void StopReader()
		{
			if (emitReader != null)
			{
				emitReader.Stop();
				emitReader = null;
			}
			if (siHandler != null)
			{
				siHandler.Stop();
				siHandler = null;
			}
		}

		private string ResolveLogBackupPath()
		{
			if (String.IsNullOrWhiteSpace(LogFileBackupPath))
				return "";
			if (Directory.Exists(LogFileBackupPath))
				return Path.Combine(LogFileBackupPath, CARD_LOG_FILE);
			return LogFileBackupPath;
		}

		private void CardRead(object sender, EmitControl.CardEventArgs e)
		{
			if (!running || e == null || String.IsNullOrEmpty(e.BadgeData))
				return;

			lock (cardQueue)
			{
				cardQueue.Enqueue(new string[] { e.BadgeData, e.CardOriginalContent });
				Monitor.PulseAll(cardQueue);
			}
			RunOnUi(() => FireCardEvent(CardReadEvent, ""));
		}

		private void siError(string no, string desc)
		{
			FireLog("CardReaderControl::siError() : " + no + " " + desc);
		}

		/// <summary>
		/// SPORTident readings go the same way as Emit reads, as an Emit block.
		/// </summary>
		private void siNewData(SPORTidentReader.SPORTidentData siData)
		{
			try
			{
				string block = siData.getDataAsEmitBlock();
				CardRead(this, new EmitControl.CardEventArgs(block, block, null));
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::siNewData() : " + ex.Message);
			}
		}

		/// <summary>
		/// Worker thread: hands the queued card lines to DataHandler one at a time.
		/// </summary>
		private void HandleCards()
		{
			while (running)
			{
				string[] card = null;
				lock (cardQueue)
				{
					while (running && cardQueue.Count == 0)
						Monitor.Wait(cardQueue, 1000);
					if (!running)
						return;
					card = cardQueue.Dequeue();
				}
				try
				{
					DataHandler handler = dataHandler;
					if (handler == null)
						return;
					handler.BadgeData = card[0];
					handler.CardOriginalContent = card[1];
					handler.HandleEmitData();
				}
				catch (Exception ex)
				{
					FireLog("CardReaderControl::HandleCards() " + ex.Message);
				}
			}
		}

		#endregion

		#region ICardReadObserver

		/// <summary>
		/// The card is not in the competition (or could not be read): outside automatic reading the
		/// user may give the competitor number of the runner; otherwise the reading is cancelled.
		/// </summary>
		public PersonContent GetRightPerson(bool couldNotDetermineCard, string[] emitFields)
		{
			int cardNo = -1;
			if (emitFields != null && emitFields.Length > CardLogReader.FIELD_CARD_NO)
				int.TryParse(emitFields[CardLogReader.FIELD_CARD_NO].Replace("\"", ""), out cardNo);

			if (AutomaticCardReading != EAutomaticCardReading.NonAutomatic && !couldNotDetermineCard)
				return new PersonContent();

			string question = String.Format(GetText("GIVE_COMPETITOR_NUMBER_FOR_CARD.Text", "Card {0}: give the competitor number"), cardNo);
			Person person = AskPerson(question, "");
			if (person == null)
				return new PersonContent();
			return GetContent(-1, person.Id);
		}

		public bool ListboxContains(CompetitorInfo competitor, bool selectItem)
		{
			bool contains;
			lock (listLock)
			{
				contains = readCompetitors.Contains(competitor);
			}
			if (contains && selectItem)
			{
				RunOnUi(() =>
				{
					ListViewItem item = FindItem(competitor);
					if (item != null)
					{
						listViewCards.SelectedItems.Clear();
						item.Selected = true;
						item.EnsureVisible();
					}
				});
			}
			return contains;
		}

		public void ThreadEvent(ReadingEventArgs args, bool beginInvoke)
		{
			if (this.InvokeRequired)
			{
				try
				{
					if (beginInvoke)
						this.BeginInvoke(new Action<ReadingEventArgs>(HandleReadingEvent), args);
					else
						this.Invoke(new Action<ReadingEventArgs>(HandleReadingEvent), args);
				}
				catch (Exception ex)
				{
					FireLog("CardReaderControl::ThreadEvent() " + ex.Message);
				}
			}
			else
				HandleReadingEvent(args);
		}

		/// <summary>
		/// Serves both DataHandler (receipt) and DatabaseWriter (full print): the choice on the
		/// control, and whether errors go to paper.
		/// </summary>
		public void PrintSplitTimes(out EPrintingPreferences print, out bool errorsToPaper)
		{
			print = printingPreference;
			errorsToPaper = PrintErrorsToPaper;
		}

		/// <summary>
		/// The card's line is already in the card log: only the user can choose the new reading
		/// instead.
		/// </summary>
		public bool UseNewContent()
		{
			if (AutomaticCardReading != EAutomaticCardReading.NonAutomatic)
				return false;

			DialogResult answer = DialogResult.No;
			RunOnUiAndWait(() =>
			{
				answer = MessageBox.Show(this, GetText("USE_NEW_CARD_CONTENT.Text", "The card has been read before. Use the new reading?"),
					"", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			});
			return answer == DialogResult.Yes;
		}

		/// <summary>
		/// A relay runner without a start time: the user gives the competitor number of the runner
		/// of the leg actually run; no answer gives null, which cancels the reading.
		/// </summary>
		public PersonContent GetPersonOfAnotherLeg(Person competitor, string[] emitFields)
		{
			string question = String.Format(GetText("GIVE_COMPETITOR_NUMBER_OF_LEG.Text", "{0} has no start time: give the competitor number of the runner"), competitor.Name);
			Person person = AskPerson(question, competitor.CompNo.ToString());
			if (person == null)
				return null;
			return GetContent(-1, person.Id);
		}

		#endregion

		#region IDbWriteObserver

		public CompetitorInfo GetCompetitor()
		{
			lock (listLock)
			{
				return saveQueue.FirstOrDefault();
			}
		}

		public bool ErrorOccurred(CompetitorInfo competitor, Exception e, bool logOnly)
		{
			string card = competitor != null ? competitor.card.ToString() : "";
			FireLog("CardReaderControl::ErrorOccurred() card " + card + " " + (e != null ? e.Message : ""));
			if (!logOnly)
				RunOnUi(() => ShowStatus(GetText("ERROR_WHILE_WRITING_CARD.Text", "Error while writing card ") + card));
			return true;
		}

		public bool Printing()
		{
			return true;
		}

		public bool CompetitorSaved(CompetitorInfo competitor)
		{
			lock (listLock)
			{
				saveQueue.Remove(competitor);
			}
			RunOnUi(() =>
			{
				ListViewItem item = FindItem(competitor);
				if (item != null)
				{
					item.Tag = competitor;
					item.SubItems[6].Text = GetText("YES.Text", "Yes");
				}
				FireCardEvent(CardWrittenToDatabase, competitor.card.ToString());
			});
			return true;
		}

		public bool NoConnection(CompetitorInfo competitor)
		{
			RunOnUi(() => FireCardEvent(NoConnectionEvent, competitor.card.ToString()));
			return true;
		}

		#endregion

		#region Reading events

		private void HandleReadingEvent(ReadingEventArgs args)
		{
			switch (args.Event)
			{
				case ReadingEventArgs.EventType.EStatusProposal:
					AddProposal(args.Competitor);
					break;
				case ReadingEventArgs.EventType.EInformation:
					ShowMessage(args.ErrorMessage, false);
					break;
				case ReadingEventArgs.EventType.ECancel:
					ShowMessage(GetText("CARD_READING_CANCELLED.Text", "Card reading cancelled"), true);
					break;
				case ReadingEventArgs.EventType.ECardReaderNotFound:
					FireLog("CardReaderControl: card reader not found");
					FireCardEvent(ShutDownRequestEvent, GetText("CARD_READER_NOT_FOUND.Text", "Card reader not found"));
					break;
				default:
					ShowMessage(args.ErrorMessage, true);
					break;
			}
		}

		/// <summary>
		/// Lists a proposed result. With automatic reading it is confirmed at once; otherwise it
		/// is selected for the user and the next card waits until it is confirmed.
		/// </summary>
		private void AddProposal(CompetitorInfo competitor)
		{
			if (competitor == null)
				return;

			lock (listLock)
			{
				readCompetitors.Add(competitor);
			}
			ListViewItem item = CreateItem(competitor);
			listViewCards.Items.Insert(0, item);
			listViewCards.SelectedItems.Clear();
			item.Selected = true;
			item.EnsureVisible();
			ShowMessage("", false);

			if (AutomaticCardReading != EAutomaticCardReading.NonAutomatic)
			{
				if (AutomaticCardReading == EAutomaticCardReading.AutomaticWithoutPenalty && competitor.penalty > 0)
				{
					// Takes off what DataHandler added for the penalty.
					competitor.time = competitor.time - competitor.penalty * (1000 / (int)GetTimingAccuracy());
					competitor.penalty = 0;
				}
				Confirm(item, competitor, null);
			}
			else
			{
				if (!holdingCardLock)
				{
					Monitor.Enter(commonLockObject);
					holdingCardLock = true;
				}
				ShowStatus(GetText("CONFIRM_CARD.Text", "Confirm the result: Enter, O = OK, D = disqualified, N = did not finish"));
			}
		}

		private void ConfirmSelected(CompetitorInfo.Status? status)
		{
			ListViewItem item = listViewCards.SelectedItems.Count > 0 ? listViewCards.SelectedItems[0] : null;
			if (item == null)
			{
				// The newest unconfirmed card.
				item = listViewCards.Items.Cast<ListViewItem>().FirstOrDefault(i => !((CompetitorInfo)i.Tag).statusConfirmed);
			}
			if (item == null)
				return;
			CompetitorInfo competitor = (CompetitorInfo)item.Tag;
			if (competitor.statusConfirmed)
				return;
			Confirm(item, competitor, status);
		}

		/// <summary>
		/// Fixes the status (a disqualification proposal becomes a disqualification unless another
		/// status is given), asks for an explanation when set so, saves the file and queues the
		/// result for the database.
		/// </summary>
		private void Confirm(ListViewItem item, CompetitorInfo competitor, CompetitorInfo.Status? status)
		{
			if (status.HasValue)
				competitor.status = status.Value;
			else if (competitor.status == CompetitorInfo.Status.EDisqProposal)
				competitor.status = CompetitorInfo.Status.EDisq;

			if (QueryExplanation == EQueryExplanation.Always
			    || (QueryExplanation == EQueryExplanation.NotOK && competitor.status != CompetitorInfo.Status.EOk))
			{
				using (ExplanationForm form = new ExplanationForm())
				{
					form.BaseColor = backColor;
					form.TextColor = textColor;
					if (form.ShowDialog(this) == DialogResult.OK && form.explanation.Length > 0)
					{
						if (competitor.explanation.Length > 0)
							competitor.explanation += " ";
						competitor.explanation += form.explanation;
					}
				}
			}

			competitor.statusConfirmed = true;
			try
			{
				competitor.Save(cardReaderFolder);
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::Confirm() " + ex.Message);
			}
			lock (listLock)
			{
				if (!saveQueue.Contains(competitor))
					saveQueue.Add(competitor);
			}
			UpdateItem(item, competitor);
			PlaySound(competitor.status == CompetitorInfo.Status.EOk);

			if (!listViewCards.Items.Cast<ListViewItem>().Any(i => !((CompetitorInfo)i.Tag).statusConfirmed))
			{
				ReleaseCardLock();
				ShowStatus("");
			}
		}

		private void ReleaseCardLock()
		{
			if (holdingCardLock)
			{
				holdingCardLock = false;
				Monitor.Exit(commonLockObject);
			}
		}

		/// <summary>
		/// Lists the results of an earlier run of the same competition: written ones (.bcp) as
		/// saved, read ones (.xml) as they were; confirmed unwritten ones go to the save queue.
		/// </summary>
		private void LoadSavedCards()
		{
			listViewCards.Items.Clear();
			lock (listLock)
			{
				saveQueue.Clear();
				readCompetitors.Clear();
			}
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(CompetitorInfo));
				List<CompetitorInfo> loaded = new List<CompetitorInfo>();
				foreach (string file in Directory.GetFiles(cardReaderFolder, "*.bcp").Concat(Directory.GetFiles(cardReaderFolder, "*.xml")))
				{
					try
					{
						using (StreamReader reader = new StreamReader(file, System.Text.Encoding.Default))
						{
							CompetitorInfo competitor = (CompetitorInfo)serializer.Deserialize(reader);
							if (!competitor.statusConfirmed)
								continue;
							if (!loaded.Contains(competitor))
								loaded.Add(competitor);
						}
					}
					catch (Exception ex)
					{
						FireLog("CardReaderControl::LoadSavedCards() " + file + " " + ex.Message);
					}
				}
				foreach (CompetitorInfo competitor in loaded.OrderBy(c => c.cardReadTime))
				{
					lock (listLock)
					{
						readCompetitors.Add(competitor);
						if (!competitor.writtenToDatabase)
							saveQueue.Add(competitor);
					}
					listViewCards.Items.Insert(0, CreateItem(competitor));
				}
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::LoadSavedCards() " + ex.Message);
			}
		}

		#endregion

		#region List

		private ListViewItem CreateItem(CompetitorInfo competitor)
		{
			ListViewItem item = new ListViewItem(new string[] { "", "", "", "", "", "", "" });
			UpdateItem(item, competitor);
			return item;
		}

		private void UpdateItem(ListViewItem item, CompetitorInfo competitor)
		{
			string readTime = competitor.cardReadTime;
			int space = readTime.LastIndexOf(' ');
			if (space >= 0)
				readTime = readTime.Substring(space + 1);
			string time = "";
			try
			{
				time = competitor.GetTime(GetTimingAccuracy());
			}
			catch
			{
			}
			string info = competitor.explanation;
			if (competitor.penalty > 0)
				info = GetText("PENALTY.Text", "Penalty") + " " + Utilities.GetTime(competitor.penalty, 1000, false) + " " + info;

			item.Tag = competitor;
			item.SubItems[0].Text = readTime;
			item.SubItems[1].Text = competitor.card.ToString();
			item.SubItems[2].Text = competitor.team != "" ? competitor.ToString() + " (" + competitor.team + ")" : competitor.ToString();
			item.SubItems[3].Text = competitor.categoryName;
			item.SubItems[4].Text = time;
			item.SubItems[5].Text = info.Trim();
			item.SubItems[6].Text = competitor.writtenToDatabase ? GetText("YES.Text", "Yes") : "";
			item.ForeColor = competitor.status == CompetitorInfo.Status.EOk ? textColor : Color.Red;
		}

		private ListViewItem FindItem(CompetitorInfo competitor)
		{
			return listViewCards.Items.Cast<ListViewItem>().FirstOrDefault(i => ((CompetitorInfo)i.Tag) == competitor);
		}

		#endregion

		#region Helpers

		private PersonContent GetContent(int card, int personId)
		{
			lock (localDbLock)
			{
				return contentProvider.GetContent(card, personId, localDb, cardReaderFolder + CARD_LOG_FILE);
			}
		}

		public PersonContent GetPersonContentByCard(int cardNo)
		{
			return GetContent(cardNo, -1);
		}

		private Competition.TimingAccuracy GetTimingAccuracy()
		{
			lock (localDbLock)
			{
				return localDb != null ? localDb.timingAccuracy : Competition.TimingAccuracy.Second;
			}
		}

		/// <summary>
		/// Asks the competitor number on the UI thread and finds the person; null when none.
		/// </summary>
		private Person AskPerson(string question, string defaultValue)
		{
			string answer = null;
			RunOnUiAndWait(() => { answer = AskText(question, defaultValue); });
			int compNo;
			if (answer == null || !int.TryParse(answer.Trim(), out compNo))
				return null;
			lock (localDbLock)
			{
				if (localDb == null)
					return null;
				return localDb.GetAllPersons().FirstOrDefault(p => p.CompNo == compNo);
			}
		}

		private string AskText(string question, string defaultValue)
		{
			using (Form form = new Form())
			{
				System.Windows.Forms.Label label = new System.Windows.Forms.Label { Text = question, AutoSize = true, Location = new Point(10, 10) };
				TextBox textBox = new TextBox { Text = defaultValue, Location = new Point(10, 40), Width = 260 };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(110, 70) };
				Button cancel = new Button { Text = GetText("CANCEL.Text", "Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(195, 70) };
				form.Text = "";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ClientSize = new Size(290, 105);
				form.Controls.AddRange(new System.Windows.Forms.Control[] { label, textBox, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.BackColor = backColor;
				form.ForeColor = textColor;
				return form.ShowDialog(this) == DialogResult.OK ? textBox.Text : null;
			}
		}

		private void ShowMessage(string message, bool failure)
		{
			labelMessage.Text = message;
			if (!String.IsNullOrEmpty(message))
			{
				FireLog("CardReaderControl: " + message);
				if (failure)
					PlaySound(false);
			}
		}

		private void ShowStatus(string status)
		{
			RunOnUi(() =>
			{
				if (!running)
					labelStatus.Text = GetText("CARDREADER_OFF.Text", "Card reader is off");
				else if (status != "")
					labelStatus.Text = status;
				else
					labelStatus.Text = GetText("CARD_CAN_BE_READ.Text", "Card can be read");
			});
		}

		private void PlaySound(bool success)
		{
			try
			{
				string file = success ? SuccessSoundWavFile : FailureSoundWavFile;
				if (!String.IsNullOrEmpty(file) && File.Exists(file))
				{
					using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(file))
						player.Play();
				}
				else if (success)
					Console.Beep(800, 100);
				else
					Console.Beep(300, 400);
			}
			catch
			{
			}
		}

		private void FireCardEvent(CardReaderEventHandler handler, string text)
		{
			if (handler == null)
				return;
			try
			{
				handler(this, new CardReaderEventArgs(text));
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
		}

		private void RunOnUi(Action action)
		{
			try
			{
				if (this.InvokeRequired)
					this.BeginInvoke(action);
				else if (!this.IsDisposed)
					action();
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}
		}

		private void RunOnUiAndWait(Action action)
		{
			try
			{
				if (this.InvokeRequired)
					this.Invoke(action);
				else
					action();
			}
			catch (Exception ex)
			{
				FireLog("CardReaderControl::RunOnUiAndWait() " + ex.Message);
			}
		}

		private string GetText(string name, string defaultText)
		{
			string text = ((ILanguageProvider)this).GetString(name);
			return String.IsNullOrEmpty(text) ? defaultText : text;
		}

		private void SetTexts()
		{
			columnRead.Text = GetText("FINISH_COLUMN_READ.Text", "Read");
			columnCard.Text = GetText("FINISH_COLUMN_CARD.Text", "Card");
			columnCompetitor.Text = GetText("FINISH_COLUMN_COMPETITOR.Text", "Competitor");
			columnCategory.Text = GetText("FINISH_COLUMN_CATEGORY.Text", "Category");
			columnTime.Text = GetText("FINISH_COLUMN_TIME.Text", "Time");
			columnInfo.Text = GetText("FINISH_COLUMN_INFO.Text", "Info");
			columnSaved.Text = GetText("FINISH_COLUMN_SAVED.Text", "Saved");
			labelPrint.Text = GetText("FINISH_PRINT.Text", "Print");
			int selected = comboBoxPrint.SelectedIndex;
			comboBoxPrint.Items.Clear();
			comboBoxPrint.Items.Add(GetText("FINISH_PRINT_NONE.Text", "No print"));
			comboBoxPrint.Items.Add(GetText("FINISH_PRINT_RECEIPT.Text", "Receipt"));
			comboBoxPrint.Items.Add(GetText("FINISH_PRINT_FULL.Text", "Split times (A4)"));
			comboBoxPrint.SelectedIndex = selected >= 0 ? selected : (int)printingPreference;
		}

		private void comboBoxPrint_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxPrint.SelectedIndex >= 0)
				printingPreference = (EPrintingPreferences)comboBoxPrint.SelectedIndex;
		}

		#endregion

		#region ILogProvider

		public void FireLog(string description)
		{
			CardReaderEventHandler handler = LogEvent;
			if (handler == null)
				return;
			try
			{
				lock (logLock)
				{
					handler(this, new CardReaderEventArgs(description));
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
			if (langHandler == null)
				return "";
			try
			{
				return langHandler.GetLanguageString("Stringtable", name, languageCode);
			}
			catch
			{
				return "";
			}
		}

		void ILanguageProvider.ChangeLanguage(Form form)
		{
			if (langHandler != null)
				langHandler.ChangeLanguage(form, languageCode);
		}

		string ILanguageProvider.GetLanguageCode()
		{
			return languageCode;
		}

		string ILanguageProvider.GetFormString(string formName, string name)
		{
			if (langHandler == null)
				return "";
			return langHandler.GetLanguageString(formName, name, languageCode);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				TurnReaderOff();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelStatus = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelPrint = new System.Windows.Forms.Label();
			this.comboBoxPrint = new System.Windows.Forms.ComboBox();
			this.listViewCards = new System.Windows.Forms.ListView();
			this.columnRead = new System.Windows.Forms.ColumnHeader();
			this.columnCard = new System.Windows.Forms.ColumnHeader();
			this.columnCompetitor = new System.Windows.Forms.ColumnHeader();
			this.columnCategory = new System.Windows.Forms.ColumnHeader();
			this.columnTime = new System.Windows.Forms.ColumnHeader();
			this.columnInfo = new System.Windows.Forms.ColumnHeader();
			this.columnSaved = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			//
			// labelStatus
			//
			this.labelStatus.AutoSize = true;
			this.labelStatus.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
			this.labelStatus.Location = new Point(8, 8);
			this.labelStatus.Name = "labelStatus";
			//
			// labelPrint
			//
			this.labelPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.labelPrint.AutoSize = true;
			this.labelPrint.Location = new Point(380, 11);
			this.labelPrint.Name = "labelPrint";
			//
			// comboBoxPrint
			//
			this.comboBoxPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.comboBoxPrint.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxPrint.Location = new Point(440, 8);
			this.comboBoxPrint.Name = "comboBoxPrint";
			this.comboBoxPrint.Size = new Size(152, 21);
			this.comboBoxPrint.TabStop = false;
			this.comboBoxPrint.SelectedIndexChanged += new EventHandler(this.comboBoxPrint_SelectedIndexChanged);
			//
			// labelMessage
			//
			this.labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelMessage.ForeColor = Color.Red;
			this.labelMessage.Location = new Point(8, 34);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new Size(584, 20);
			//
			// listViewCards
			//
			this.listViewCards.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listViewCards.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnRead, this.columnCard, this.columnCompetitor, this.columnCategory, this.columnTime, this.columnInfo, this.columnSaved });
			this.listViewCards.FullRowSelect = true;
			this.listViewCards.HideSelection = false;
			this.listViewCards.MultiSelect = false;
			this.listViewCards.Location = new Point(8, 58);
			this.listViewCards.Name = "listViewCards";
			this.listViewCards.Size = new Size(584, 334);
			this.listViewCards.View = View.Details;
			this.columnRead.Width = 70;
			this.columnCard.Width = 60;
			this.columnCompetitor.Width = 180;
			this.columnCategory.Width = 70;
			this.columnTime.Width = 70;
			this.columnInfo.Width = 90;
			this.columnSaved.Width = 40;
			//
			// CardReaderControl
			//
			this.Controls.Add(this.listViewCards);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.comboBoxPrint);
			this.Controls.Add(this.labelPrint);
			this.Controls.Add(this.labelStatus);
			this.Name = "CardReaderControl";
			this.Size = new Size(600, 400);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
