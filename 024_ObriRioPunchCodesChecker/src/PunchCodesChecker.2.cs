/*
 * Runs a punch-card reader in a WinForms control and checks each card's control codes against a
 * grid built from the local competition data. Cards come from an EMIT reader (EmitControl) or,
 * when Emit is false, a SPORTident Handler; both feed GetNextBadge, which parses the
 * comma-separated card record, updates the grid and saves every code read so far to a binary file
 * in a per-competition folder. TurnReaderOn must run before cards are accepted: it validates
 * inputs, builds the folder, reloads saved codes, starts the reader and replays any card held
 * during a pause. PauseReader and ContinueReader share pause, pausedSender and pausedBadgeEvent
 * under pauseLockObject. shutdownLockObject keeps card processing, turning off and printing from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.EmitReader;
using ObriRio.PrintingEngine;
using SPORTidentReader;

namespace ObriRio.PunchCodesChecker
{
    public partial class PunchCodesChecker : UserControl
    {
        /// <summary>
        /// Used with Invoke so ClearUI and EnableTestButton can be called from reader threads and
        /// still touch controls on the UI thread.
        /// </summary>
        private delegate void DoClearUI();
        private delegate void DoEnableTestButton(bool visible);

        /// <summary>
        /// Created anew by PrepareCardReader on each non-resume start when Emit is true; siHandler
        /// plays the same role when Emit is false.
        /// </summary>
        private EmitControl emitReader;
        private Handler siHandler;
        private LanguageHandler langHandler;
        /// <summary>
        /// Set true only at the end of a successful TurnReaderOn and cleared by TurnReaderOff, so
        /// it stays false while paused.
        /// </summary>
        private bool started;
        private CodesGrid grid;
        /// <summary>
        /// All codes and error flags read for the current competition, kept in step with
        /// READ_CARDS_FILE in cardReaderFolder.
        /// </summary>
        private ReadCards readCodes;
        private short comPort;
        private LocalCompetitionData localDb;

        /// <summary>
        /// Read only inside TurnReaderOn, so changing it while running has no effect until the next
        /// full start.
        /// </summary>
        private bool emit = true;
        private string languageCode = "";

        public event PunchesCheckerEventHandler LogEvent;

        private string applicationStartupPath = "";
        /// <summary>
        /// baseCardReaderFolder is the folder the caller passed in and survives a pause so
        /// ContinueReader can rebuild the path; cardReaderFolder is that folder plus the
        /// competition subfolder and a trailing backslash, so file names can be appended directly.
        /// </summary>
        private string baseCardReaderFolder = "";
        private string cardReaderFolder = "";

        /// <summary>
        /// Index of the first code field in a split card record; GetNextBadge reads every second
        /// field from here.
        /// </summary>
        public static readonly int FIELD_FIRST_RESULT = 9;
        private static readonly string READ_CARDS_FILE = "CheckedPunchCodes.bin";
        /// <summary>
        /// Static, so every instance of this control shares the same shutdown and pause locks.
        /// </summary>
        public static object shutdownLockObject = new object();
        private object logLockObject = new object();
        public static object pauseLockObject = new object();
        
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

        public string BaudRate { get; set; }
        public EmitControl.BadgeTypes BadgeType { get; set; }

        public bool IsReaderRunning
        {
            get
            {
                return started;
            }
        }

        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;

        public PunchCodesChecker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter ignores a new port while the reader is started; a value below 1 makes
        /// TurnReaderOn refuse to start.
        /// </summary>
        public short ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                if (value != comPort && !started)
                {
                    comPort = value;
                }
            }
        }

        public Color BackGroundColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
                UpdateBackColor();
            }
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                UpdateTextColor();
            }
        }

        public bool IsRunning
        {
            get
            {
                return started;
            }
        }

        private void UpdateBackColor()
        {
            this.BackColor = backColor;
        }

        /// <summary>
        /// Only the status label takes textColor; both buttons are reset to black text on the
        /// system control background.
        /// </summary>
        private void UpdateTextColor()
        {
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
        /// Log calls are serialized under logLockObject. Any exception from a handler is traced
        /// instead of thrown, including the one raised when no handler is attached.
        /// </summary>
        private void FireLog(PunchesCheckerEventArgs args)
        {
            Monitor.Enter(logLockObject);
            try
            {
                LogEvent(this, args);
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            finally
            {
                Monitor.Exit(logLockObject);
            }
        }

        private void EnableTestButton(Boolean visible)
        {
            if (this.InvokeRequired)
            {
                Invoke(new DoEnableTestButton(EnableTestButton), new Object[] { visible });
            }
            else
            {
                pcc_buttonTest.Visible = visible;
            }
        }

        /// <summary>
        /// Runs on the UI thread and resets the grid (if it exists) and the status text; GetString
        /// needs SetLanguage to have been called.
        /// </summary>
        private void ClearUI()
        {
            if (this.InvokeRequired)
            {
                Invoke(new DoClearUI(ClearUI));
            }
            else
            {
                if (grid != null)
                {
                    grid.DoClearGrid();
                }
                pcc_labelStatus.Text = GetString("CARDREADER_NOT_RUNNING.Text");
            }
        }

        public void TurnReaderOff()
        {
            TurnReaderOff(false);
        }

        /// <summary>
        /// With pause true, the EMIT reader is not stopped and baseCardReaderFolder is kept, so a
        /// held card can be replayed on resume. With pause false, it is a full stop that also
        /// forgets the pause state.
        /// </summary>
        private void TurnReaderOff(bool pause)
        {
            // After a pause, started is false but pause is true, so a later full TurnReaderOff
            // still runs and stops the reader.
            if (!started && !this.pause)
            {
                // already off
                return;
            }

            EnableTestButton(false);

            // Holding this lock while clearing state makes card handlers, which use TryEnter, drop
            // incoming cards instead of touching half-cleared data.
            Monitor.Enter(shutdownLockObject);
            try
            {
                if (!pause)
                {
                    if (emitReader != null)
                    {
                        emitReader.Stop();
                    }
                    baseCardReaderFolder = "";
                }
                started = false;
                cardReaderFolder = "";
                localDb = null;
                ClearUI();
            }
            catch (Exception e)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::TurnReaderOff() " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }

            // Resetting pause here makes a later ContinueReader return "" without restarting
            // anything.
            if (!pause)
            {
                Monitor.Enter(pauseLockObject);
                try
                {
                    this.pause = false;
                    pausedBadgeEvent = null;
                    pausedSender = null;
                }
                catch { }
                finally
                {
                    Monitor.Exit(pauseLockObject);
                }
            }
        }

        /// <summary>
        /// Does nothing if already paused; otherwise marks the pause, discards any previously held
        /// card and then does a soft turn-off outside the pause lock.
        /// </summary>
        public void PauseReader()
        {
            Monitor.Enter(pauseLockObject);
            try
            {
                if (pause)
                {
                    return;
                }
                pause = true;
                pausedSender = null;
                pausedBadgeEvent = null;
            }
            catch (Exception e)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::PauseReader() " + e.Message));
            }
            finally
            {
                Monitor.Exit(pauseLockObject);
            }
            TurnReaderOff(true);
        }

        /// <summary>
        /// Returns "" when not paused. Otherwise it clears the flag and calls TurnReaderOn in
        /// resume mode with the stored base folder and startup path, so the reader is not created
        /// again. It returns that call's empty string or its error message.
        /// </summary>
        public string ContinueReader(LocalCompetitionData localDb)
        {
            Monitor.Enter(pauseLockObject);
            try
            {
                if (!pause)
                {
                    return "";
                }
                pause = false;
            }
            catch { }
            finally
            {
                Monitor.Exit(pauseLockObject);
            }
            return TurnReaderOn(localDb, baseCardReaderFolder, applicationStartupPath, true);
        }

        private bool pause = false;
        private object pausedSender = null;
        private EmitControl.CardEventArgs pausedBadgeEvent = null;

        public string TurnReaderOn(LocalCompetitionData localDb, string cardReaderFolder, string applicationStartupPath)
        {
            return TurnReaderOn(localDb, cardReaderFolder, applicationStartupPath, false);
        }

        /// <summary>
        /// Returns "" on success or a localized error text; pauseOff true means resuming, which
        /// skips creating and starting a reader.
        /// </summary>
        private string TurnReaderOn(LocalCompetitionData localDb, string cardReaderFolder, string applicationStartupPath, bool pauseOff)
        {
            if (started)
            {
                return GetString("CARDREADER_ALREADY_RUNNING.Text");
            }
            // A null database or an empty folder or startup path is rejected before any state
            // changes.
            if (localDb == null || cardReaderFolder == "" || applicationStartupPath == "")
            {
                return GetString("INVALID_CARDREADER_DATA.Text");
            }
            if (comPort < 1)
            {
                return GetString("COM_PORT_NOT_SET.Text");
            }

            this.applicationStartupPath = applicationStartupPath;
            this.localDb = localDb;
            baseCardReaderFolder = cardReaderFolder;
            this.cardReaderFolder = cardReaderFolder;
            // Folder name is a four-digit year and zero-padded month and day (month 5 becomes
            // "05"), followed by a value built from the competition name length, id and start time
            // in whole seconds.
            string competitionString = string.Format("{0}{1:00}{2:00}{3}",
                this.localDb.competitionDate.Year,
                this.localDb.competitionDate.Month,
                this.localDb.competitionDate.Day,
                this.localDb.competitionName.Length + this.localDb.competitionId + (int)this.localDb.competitionStarttime.TotalSeconds);


            // The check is on the parameter, but the separator is added to the field, which at
            // this point holds the same string.
            if (!cardReaderFolder.EndsWith("\\"))
            {
                this.cardReaderFolder += "\\";
            }
            this.cardReaderFolder += competitionString + "\\";
            try
            {
                // Directory failure resets localDb and cardReaderFolder; started stays false, so
                // the control remains off.
                if (!System.IO.Directory.Exists(this.cardReaderFolder))
                {
                    System.IO.Directory.CreateDirectory(this.cardReaderFolder);
                }
            }
            catch (Exception e)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::TurnClientOn() " + e.Message));
                this.localDb = null;
                this.cardReaderFolder = "";
                return GetString("COULD_NOT_CREATE_CARDREADER_FOLDER.Text");
            }
            
            // Saved codes are loaded before the grid is filled, so codes read before a restart or
            // pause show up again.
            LoadData();
            
            if (!pauseOff)
            {
                if (emit)
                {
                    // EMiT
                    PrepareCardReader();
                    // StartCardReader maps success to 1 and failure to 0; the number is appended
                    // to the error text.
                    short ret = StartCardReader();
                    if (ret != 1)
                    {
                        this.localDb = null;
                        this.cardReaderFolder = "";
                        return GetString("COULD_NOT_START_CARD_READER.Text") + ret.ToString();
                    }
                }
                else
                {
                    // SIAC
                    siHandler = new Handler(this.ParentForm, siError, siNewData, "", BaudRate);
                    siHandler.SetComport((int)comPort);
                    if (!siHandler.Start())
                    {
                        this.localDb = null;
                        this.cardReaderFolder = "";    
                        return GetString("COULD_NOT_START_CARD_READER.Text");
                    }
                }
            }
            // Status and started change only after every start step has succeeded.
            pcc_labelStatus.Text = GetString("CARD_CAN_BE_READ.Text");
            started = true;
            // The grid is built once and reused; LoadGrid refills it from the current database and
            // CheckCodes reapplies all saved codes.
            if (grid == null)
            {
                grid = new CodesGrid(pcc_panelGrid, this, langHandler, "Stringtable", languageCode);
            }
            if (grid != null)
            {
                grid.LoadGrid(this.localDb);
                grid.CheckCodes(readCodes.Codes, readCodes.Errors);
            }
            // Replays the card held during a pause through CardRead asynchronously. On a first
            // start, or when nothing was held, the event is null and CardRead returns at once.
            Monitor.Enter(pauseLockObject);
            try
            {
                BeginInvoke(new EmitControl.CardReadEventHandler(CardRead), new object[] { pausedSender, pausedBadgeEvent });
            }
            catch { }
            finally
            {
                Monitor.Exit(pauseLockObject);
            }

            return "";
        }

        /// <summary>
        /// The new EmitControl reports every card to CardRead in ReadAlways mode on the configured
        /// port and badge type.
        /// </summary>
        private void PrepareCardReader()
        {
            emitReader = new EmitControl();
            emitReader.BadgeType = BadgeType;
            emitReader.CardReadEventListener = CardRead;
            emitReader.Mode = EmitControl.ReadModes.ReadAlways;
            emitReader.PortNumber = comPort;
        }

        private short StartCardReader()
        {
            if (emitReader.Start())
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// If no saved file loads, an empty store is created and saved at once. On an exception the
        /// error is logged and readCodes keeps whatever it held before, or whatever was assigned
        /// before the failure.
        /// </summary>
        private void LoadData()
        {
            try
            {
                readCodes = ReadCards.Load(cardReaderFolder + READ_CARDS_FILE);
                if (readCodes == null)
                {
                    readCodes = new ReadCards();
                    readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
                }
            }
            catch (Exception e)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::LoadData() " + e.Message));
                return;
            }
        }

        /// <summary>
        /// The grid and status label are refreshed only when the language code actually changes;
        /// the handler reference is always replaced.
        /// </summary>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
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
                    pcc_labelStatus.Text = GetString("CARD_CAN_BE_READ.Text");
                }
            }
        }

        private void siError(string no, string desc)
        {
            FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::siError() : " + no + " " + desc));
        }

        /// <summary>
        /// SPORTident data is converted to an EMIT-style block so both reader types share one
        /// parsing path.
        /// </summary>
        private void siNewData(SPORTidentReader.SPORTidentData siData)
        {
            emitReader_GetNextBadge(this, new AxPelleNia.__EptReading_GetNextBadgeEvent(siData.getDataAsEmitBlock()));
        }

        /// <summary>
        /// While paused, this path records only the sender, so pausedBadgeEvent is not set from
        /// SPORTident cards.
        /// </summary>
        private void emitReader_GetNextBadge(object sender, AxPelleNia.__EptReading_GetNextBadgeEvent e)
        {
            if (e == null)
            {
                return;
            }
            Monitor.Enter(pauseLockObject);
            try
            {
                if (pause)
                {
                    pausedSender = sender;
                    return;
                }
            }
            catch { }
            finally
            {
                Monitor.Exit(pauseLockObject);
            }

            // TryEnter drops the card instead of waiting when turning off or printing holds the
            // lock.
            if (!Monitor.TryEnter(shutdownLockObject))
            {
                return;
            }
            GetNextBadge(e.badgeData);
            Monitor.Exit(shutdownLockObject);
        }

        /// <summary>
        /// Always runs its work on the UI thread. While paused it stores both sender and event so
        /// TurnReaderOn can replay this card later.
        /// </summary>
        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new EmitControl.CardReadEventHandler(CardRead), new object[] { sender, e });
            }
            else
            {
                if (e == null)
                {
                    return;
                }

                Monitor.Enter(pauseLockObject);
                try
                {
                    if (pause)
                    {
                        pausedSender = sender;
                        pausedBadgeEvent = e;
                        return;
                    }
                }
                catch { }
                finally
                {
                    Monitor.Exit(pauseLockObject);
                }

                if (!Monitor.TryEnter(shutdownLockObject))
                {
                    return;
                }
                GetNextBadge(e.BadgeData);
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Removes quotes and splits on commas, then takes fields 9, 11, 13 and so on as codes. A
        /// code of 99 marks the code before it as an error instead of being added. For example,
        /// codes 31, 99, 45 give codes [31, 45] with errors [true, false].
        /// </summary>
        private void GetNextBadge(string badgeData)
        {
            string[] lines = null;
            try
            {
                string d = badgeData;
                d = d.Replace("\"", "");
                lines = d.Split(new char[] { ',' });
                // Records with ten or fewer fields are ignored without logging.
                if (lines != null && lines.Length > FIELD_FIRST_RESULT)
                {
                    List<string> codes = new List<string>();
                    List<bool> errors = new List<bool>();
                    for (int n = FIELD_FIRST_RESULT, index = 0; n < lines.Length; n += 2, index++)
                    {
                        // A non-numeric field throws, so the whole card is logged and dropped, and
                        // nothing from it is checked or saved.
                        Int32 code = Convert.ToInt32(lines[n].Trim());
                        if (code == 99) // errormarkering
                        {
                            if (index - 1 < codes.Count)
                            {
                                errors[index - 1] = true;
                            }
                        }
                        else
                        {
                            codes.Add(code.ToString());
                            errors.Add(false);
                        }
                    }
                    // The grid is checked first, then the codes are added to the store, and the
                    // whole store is rewritten after each card.
                    grid.CheckCodes(codes, errors);
                    readCodes.Add(codes, errors);
                    readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
                }
            }
            catch (Exception e)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::GetNextBadge() : " + e.Message));
            }
        }

        /// <summary>
        /// Only works while started; it empties both the grid and the saved file.
        /// </summary>
        private void pcc_buttonClear_Click(object sender, EventArgs e)
        {
            if (!started || grid == null)
            {
                return;
            }

            grid.ClearItems();
            readCodes.Clear();
            readCodes.Save(cardReaderFolder + READ_CARDS_FILE);
        }

        /// <summary>
        /// The shutdown lock is held for the whole print, including the sleep, so TurnReaderOff
        /// waits and card handlers that try the lock meanwhile skip their card.
        /// </summary>
        private void pcc_buttonPrint_Click(object sender, EventArgs e)
        {
            if (!started || grid == null)
            {
                return;
            }
            Monitor.Enter(shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                PrintEngine printEngine = PrintEngine.CreateDirectFixedMarginsA4Engine(applicationStartupPath, 12);
                PrintHandler printHandler = new PrintHandler(
                    printEngine, 
                    (CompetitionDatabase)null, 
                    PrintMedias.Paper, 
                    languageCode, 
                    applicationStartupPath, 
                    localDb.runnerRegisterClubs, 
                    (Dictionary<string, Dictionary<int, int[]>>)null,
                    localDb.timingAccuracy);

                List<string> correct, wrong, unknown;
                // The grid splits codes into three lists, which are printed under the three
                // localized headings in the same order.
                grid.GetCheckedStatus(out correct, out wrong, out unknown);

                printHandler.PrintCheckedPunches(
                    correct,
                    wrong,
                    unknown,
                    GetString("CHECKED_PUNCHES.Text"),
                    GetString("UNCHECKED_PUNCHES.Text"),
                    GetString("PROBLEM_PUNCHES.Text"),
                    Competition.GetCompetition(localDb));
                printEngine.DoPrint(false);
                // Keeps the wait cursor and the lock for two more seconds after DoPrint returns.
                Thread.Sleep(2000);
            }
            catch (Exception ex)
            {
                FireLog(new PunchesCheckerEventArgs("PunchCodesChecker::pcc_buttonPrint_Click() " + ex.Message));
            }
            finally
            {
                this.Cursor = Cursors.Default;
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Needs langHandler from SetLanguage; every status and error text in this control goes
        /// through here.
        /// </summary>
        private string GetString(string name)
        {
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        private void pcc_buttonTest_Click(object sender, EventArgs e)
        {
        }
    }
}
