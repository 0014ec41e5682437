/*
 * Reads competitor card numbers from an Emit reader, a SPORTident reader or typed input, looks the
 * competitor up on the competition server and prints their split times on a background thread.
 * TurnClientOn builds and starts the reader chosen by Emit and stores the local data and the
 * server address. Every card source then funnels into HandleCard, which shows the card, sets
 * printingCard so later reads are dropped, takes shutdownLockObject and starts PrintCard.
 * PrintCard resolves the person, course and control points, prints through PreparePrinting, and
 * ends in PrintFinished, which releases the lock on the control's thread, shows any error and
 * restores the prompt. TurnClientOff takes the same lock before stopping the reader.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using SPORTidentReader;
using ObriRio.EmitReader;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.PrintingEngine;
using System.Drawing.Printing;

using LanguageHandler = ObriRio.LanguageHandling.LanguageHandler;

namespace ObriRio.SplitTimesClient
{
    /// <summary>
    /// Control that reads competitor cards and prints their split times
    /// </summary>
    public class SplitTimesControl : UserControl
    {
        
        /// <summary>
        /// Used on Client shutdown
        /// </summary>
        public static Object shutdownLockObject = new Object();
        /// <summary>
        /// used for <see cref="GetString"/>
        /// </summary>
        public static Object commonLockObject = new Object();

        
        /// <summary>
        /// Created only when Emit is false; it is then the card source instead of st_emitReader.
        /// </summary>
        private SPORTidentReader.Handler siHandler;
        /// <summary>
        /// Created only when Emit is true; TurnClientOff stops it when it is not null.
        /// </summary>
        private EmitControl st_emitReader;
        private LocalCompetitionData localDb;
        /// <summary>
        /// Set by TurnClientOn and cleared by TurnClientOff; every card source checks it and drops
        /// cards while it is false.
        /// </summary>
        private bool running = false;
        private Thread cardHandlerThread;
        /// <summary>
        /// Written by HandleCard on the calling thread and read by the PrintCard worker it starts,
        /// so it holds the card being printed; it is -1 until the first card.
        /// </summary>
        private int currentCard = -1;
        private string applicationStartupPath;
        private LanguageHandler langHandler;
        private bool emit = true;
        private short comPort = 0;
        private bool printErrorsToPaper;
        /// <summary>
        /// Records whether the hardware reader started, and picks which prompt text PrintFinished
        /// restores: "card number or punch" when true, "card number" when false.
        /// </summary>
        private bool emitReaderRunning;
        /// <summary>
        /// True from HandleCard until PrintFinished; all card sources return early while it is set,
        /// so only one print runs at a time.
        /// </summary>
        private bool printingCard;
        private bool includeOutsidersInResults;
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;
        private string serverIP = "";
        private string languageCode = "en";
        /// <summary>
        /// Set in TurnClientOn when the local data's competitionType equals 3; turns on relay
        /// layouts and relay person data when printing.
        /// </summary>
        private bool relay = false;

        /// <summary>
        /// Interface for split times events
        /// </summary>
        public event SplitTimesEventHandler LogEvent;

        /// <summary>
        /// Raises LogEvent under a lock on the delegate itself; exceptions thrown by subscribers
        /// are traced and not passed on, though several callers still wrap the call in their own
        /// try.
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
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(LogEvent);
            }
        }


        public SplitTimesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Should outsider runners to this region be displayed in results
        /// </summary>
        public bool IncludeOutsidersInResults
        {
            get
            {
                return includeOutsidersInResults;
            }
            set
            {
                includeOutsidersInResults = value;
            }
        }


        /// <summary>
        /// Whether to print errors also to paper
        /// </summary>
        public bool PrintErrorsToPaper
        {
            get
            {
                return printErrorsToPaper;
            }
            set
            {
                printErrorsToPaper = value;
            }
        }

        /// <summary>
        /// Is splittimes handling running
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return running;
            }
        }

        /// <summary>
        /// Is cardreader used an emit station
        /// </summary>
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
        /// Baudrate of serial port where SPORTident reader is connected
        /// </summary>
        public string BaudRate { get; set; }

        /// <summary>
        /// Type of START cards
        /// </summary>
        public EmitControl.BadgeTypes BadgeType { get; set; }

        /// <summary>
        /// Port number of serial port where SPORTident reader is connected
        /// </summary>
        public short ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                comPort = value;
            }
        }

        /// <summary>
        /// Backgoung color of SplitTimes dialog
        /// </summary>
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

        /// <summary>
        /// Color of texts in SplitTimes dialog
        /// </summary>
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
        

        /// <summary>
        /// The card number box stays white while the default Control colour is used, so it still
        /// looks editable; with any other colour it blends with the background, as the error group
        /// and box do.
        /// </summary>
        private void UpdateBackColor()
        {
            BackColor = backColor;
            if (backColor == System.Drawing.SystemColors.Control)
            {
                st_textBoxCardNo.BackColor = Color.White;
            }
            else
            {
                st_textBoxCardNo.BackColor = backColor;
            }
            st_groupBoxError.BackColor = backColor;
            st_textBoxError.BackColor = backColor;
        }

        /// <summary>
        /// The error label is kept red whatever text colour is chosen, so errors stay visible.
        /// </summary>
        private void UpdateTextColor()
        {
            ForeColor = textColor;
            st_labelError.ForeColor = Color.Red;
            st_groupBoxError.ForeColor = textColor;
            st_textBoxError.ForeColor = textColor;
            st_textBoxCardNo.ForeColor = textColor;
        }

        /// <summary>
        /// Tab key up handling
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        public void SplitsControlKeyUp(object sender, KeyEventArgs e)
        {
            if (st_textBoxCardNo.Enabled)
            {
                st_textBoxCardNo.Focus();
            }
        }

        /// <summary>
        /// Entering the control moves focus to the card number box, so typed digits land there
        /// without a click.
        /// </summary>
        private void SplitTimesControl_Enter(object sender, EventArgs e)
        {
            if (st_textBoxCardNo.Enabled)
            {
                st_textBoxCardNo.Focus();
            }
        }

        /// <summary>
        /// Any command key pulls focus back to the card number box while it is enabled, then normal
        /// key handling continues.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (st_textBoxCardNo.Enabled)
            {
                if (!st_textBoxCardNo.Focused)
                {
                    st_textBoxCardNo.Focus();
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Set new language for this 
        /// </summary>
        /// <param name="langHandler">langHandler</param>
        /// <param name="languageCode">languageCode</param>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            // The handler and code are both used by GetString; the code is also passed to the
            // print handler in PreparePrinting.
            this.langHandler = langHandler;
            if (this.languageCode != languageCode)
            {
                this.languageCode = languageCode;
            }
        }

        /// <summary>
        /// Builds a fresh Emit reader in split-times mode on the configured port, with CardRead as
        /// its card listener; the badge type is copied from BadgeType at this moment.
        /// </summary>
        private void PrepareCardReader()
        {
            st_emitReader = new EmitControl();

            st_emitReader.BadgeType = BadgeType;
            st_emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(this.CardRead);
            st_emitReader.Mode = EmitControl.ReadModes.SPLITTIMES;
            st_emitReader.PortNumber = comPort;
        }
        

        /// <summary>
        /// Turns the reader's boolean start result into 1 or 0, which TurnClientOn compares with 1.
        /// </summary>
        private short StartReader()
        {
            if (st_emitReader.Start())
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
        
        /// <summary>
        /// Turn client On
        /// </summary>
        /// <param name="localDb">Contains recent data from Obririo database</param>
        /// <param name="serverIP">IP of PC running Obririo server</param>
        /// <param name="applicationStartupPath">Startup path of application</param>
        /// <returns>error description</returns>
        public string TurnClientOn(LocalCompetitionData localDb, string serverIP, string applicationStartupPath)
        {
            // A second call while running returns at once and leaves the reader and stored data
            // unchanged.
            if (this.running)
            {
                return "";
            }
            
            // A failed reader start is not an error here: the client still runs, but the prompt
            // only asks for a typed number. The returned string is empty on every path.
            if (emit)
            {
                PrepareCardReader();
                short readerResult = StartReader();
                if (readerResult != 1)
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
                // The SPORTident handler reports through siError and siNewData and uses BaudRate
                // as set on this control; its port is set before Start.
                siHandler = new SPORTidentReader.Handler(ParentForm, siError, siNewData, "", BaudRate);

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

            // Stored data is set only after the reader is started; localDb must not be null,
            // because it is read to set relay.
            running = true;
            st_textBoxCardNo.Enabled = true;
            this.localDb = localDb;
            this.serverIP = serverIP;
            st_labelOff.Visible = false;
            st_labelStatus.Visible = true;
            this.applicationStartupPath = applicationStartupPath;
            st_textBoxError.Text = "";
            st_groupBoxError.Visible = false;
            relay = this.localDb.competitionType == 3;
            return "";
        }

        /// <summary>
        /// Turn client off
        /// </summary>
        public void TurnClientOff()
        {
            // Returns early when not running, so repeated calls have no effect.
            if (!this.running)
            {
                return;
            }

            // The same lock is held by HandleCard from a card read until PrintFinished, so this
            // waits for it. An exception while shutting down is logged and the lock is still
            // released in finally.
            Monitor.Enter(shutdownLockObject);
            try
            {
                running = false;
                st_labelOff.Visible = true;
                st_labelStatus.Text = "";
                st_labelStatus.Visible = false;
                st_textBoxCardNo.Enabled = false;
                // Only the Emit reader is stopped here; siHandler is not touched.
                if (st_emitReader != null)
                {
                    st_emitReader.Stop();
                }
                st_textBoxError.Text = "";
                st_groupBoxError.Visible = false;
            }
            catch (Exception ex)
            {
                try
                {
                    FireLog(new SplitTimesEventArgs("SplitTimesControl::TurnClientOff() " + ex.Message));
                }
                catch { }
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Card handler with a badge number in its event args; it passes the number on like the
        /// other card sources.
        /// </summary>
        private void axEptReadingSplitTab_GetNextBadgeNo(object sender, AxPelleNia.__EptReading_GetNextBadgeNoEvent e)
        {
            if (!running || printingCard)
            {
                return;
            }
            HandleCard(e.badgeNo);
        }

        /// <summary>
        /// Checks the flags first, then re-enters itself on the control's thread through Invoke, so
        /// HandleCard always runs on the UI thread for Emit reads.
        /// </summary>
        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            if (!running || printingCard)
            {
                return;
            }
            if (InvokeRequired)
            {
                EmitControl.CardReadEventHandler ev = new EmitControl.CardReadEventHandler(this.CardRead);
                Invoke(ev, new object[] { sender, e });
                return;
            }
            // BadgeData goes through Convert.ToInt32; a value that does not convert throws out of
            // this handler.
            HandleCard(Convert.ToInt32(e.BadgeData));
        }

        /// <summary>
        /// For erros from SPORTident reader
        /// </summary>
        /// <param name="no">Error No</param>
        /// <param name="desc">Error description</param>
        private void siError(string no, string desc)
        {
            FireLog(new SplitTimesEventArgs("SplitTimesControl::siError() : " + no + " " + desc));
        }

        /// <summary>
        /// For data readfrom SPORTident reader
        /// </summary>
        /// <param name="siData">Data</param>
        private void siNewData(SPORTidentData siData)
        {
            // Unlike CardRead this does not marshal to the UI thread; a card number that does not
            // fit in an int is caught and logged.
            if (!running || printingCard)
            {
                return;
            }
            try
            {
                HandleCard(Convert.ToInt32(siData.cardNumber));
            }
            catch (Exception ex)
            {
                FireLog(new SplitTimesEventArgs("SplitTimesControl::siNewData() : " + ex.Message));
            }
        }

        /// <summary>
        /// Keystroke filtering for the card number box is handed to
        /// Utilities.AllowOnlyNumbersInTextBox.
        /// </summary>
        private void st_textBoxCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Enter submits the typed number. A value too large for an int, for example 99999999999,
        /// makes Convert.ToInt32 throw; the catch clears the box and no card is handled.
        /// </summary>
        private void st_textBoxCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!running || printingCard)
                {
                    return;
                }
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
        /// This gets read every time card is read
        /// </summary>
        /// <param name="cardNo">Card Number</param>
        private void HandleCard(int cardNo)
        {
            // clear previous error message if any
            st_textBoxError.Text = "";
            // Errors from the previous card are hidden before the new one starts, so only the
            // latest result is shown.
            st_groupBoxError.Visible = false;

            // beep
            Console.Beep(600, 100);

            
            // The worker starts before Monitor.Enter runs. When this runs on the UI thread, the
            // worker's PrintFinished goes through Invoke and waits for this method to return, so
            // the lock is taken before it is released. The lock stays held after this method
            // returns, until PrintFinished.
            try
            {
                printingCard = true;
                this.currentCard = cardNo;
                // The localized text is a format string with the card number as {0}; when the
                // string is missing, GetString returns "" and the status line is empty.
                String printingCardText = String.Format(GetString("PRINTING_CARD.Text"), cardNo);
                st_labelStatus.Text = printingCardText;
				st_labelPrinting.Visible = true;
                st_labelCard.Text = cardNo.ToString();
                st_labelCard.Visible = true;
                cardHandlerThread = new Thread(new ThreadStart(PrintCard));
                cardHandlerThread.IsBackground = true;
                cardHandlerThread.Start();
                Monitor.Enter(shutdownLockObject);
            }
            catch (Exception ex)
            {
                try
                {
                    FireLog(new SplitTimesEventArgs("SplitTimesControl::HandleCard() " + ex.Message));
                }
                catch { }
                // On failure PrintFinished is called right away with the message, to clear
                // printingCard and show the error.
                PrintFinished(ex.Message);
            }
        }

        /// <summary>
        /// Looks up a localized text under a static lock shared by every instance; any failure,
        /// including a call made before SetLanguage, yields an empty string.
        /// </summary>
        private String GetString(String name)
        {
            Monitor.Enter(commonLockObject);
            try
            {
                return langHandler.GetLanguageString("Stringtable", name, languageCode);
            }
            catch
            {
                return "";
            }
            finally
            {
                Monitor.Exit(commonLockObject);
            }
        }

        /// <summary>
        /// Signature used to call PrintFinished again through Invoke on the control's thread.
        /// </summary>
        public delegate void DoPrintFinished(string error);

        /// <summary>
        /// Called from the worker thread, or from HandleCard on failure; it marshals itself onto
        /// the control's thread before touching controls or the lock.
        /// </summary>
        private void PrintFinished(string error)
        {
            if (InvokeRequired)
            {
                DoPrintFinished ev = new DoPrintFinished(this.PrintFinished);
                Invoke(ev, new object[] { error });
                return;
            }
            try
            {
                // Releases the lock HandleCard took. Monitor.Exit throws when the calling thread
                // does not hold the lock; that case is logged and the method goes on.
                Monitor.Exit(shutdownLockObject);
            }
            catch (Exception ex)
            {
                try
                {
                    FireLog(new SplitTimesEventArgs("SplitTimesControl::PrintFinished() " + ex.Message));
                }
                catch { }
            }

            // An empty string means success. On error with paper printing on, a two-second pause
            // runs before the error is shown; on success the same pause keeps the card number
            // banner up. Both pauses block the UI thread.
            if (error != "")
            {
                // if printing errors also to paper....
                if (printErrorsToPaper)
                {
                    Thread.Sleep(2000);
                }

                // display error in my dialog
                st_textBoxError.Text = error;
                st_groupBoxError.Visible = true;
                Console.Beep(100, 600);
            }
            else
            {
                Thread.Sleep(2000);
            }
            // Clearing the flag here, after the pause, is what lets the next card through; reads
            // that arrive during the pause are dropped.
            printingCard = false;
            if (emitReaderRunning)
            {
                st_labelStatus.Text = GetString("ENTER_CARD_NO_OR_PUNCH.Text");
            }
            else
            {
                st_labelStatus.Text = GetString("ENTER_CARD_NO.Text");
            }
			st_labelPrinting.Visible = false;
            st_labelCard.Visible = false;
        }

        /// <summary>
        /// Runs on the background thread HandleCard starts. Every path ends in PrintFinished, with
        /// "" on success or the error text otherwise. An invalid printer only shows its error on
        /// screen, because printing it to paper would need the same printer.
        /// </summary>
        private void PrintCard()
        {
            try
            {
                CompetitionDatabase cdb = new CompetitionDatabase(serverIP);
                // A null result means the card is not in the competition; a non-null result is
                // expected to hold exactly one person, and only the first is used.
                Person[] persons = cdb.GetPersonsWithCardNumber(currentCard);
                if (persons != null)
                {
                    Debug.Assert(persons.Length == 1);
                    Person p = persons[0];

                    Controlpoint[] cps = cdb.GetAllControlpointsOfCurrentDay();
                    Competition competition = Competition.GetCompetition(localDb);

                    // Category settings
                    CategoryPrints cp = new CategoryPrints(p.CategoryId, p.SubCategoryId);
                    // Category print settings are read from the server first; they give timing
                    // type, name and results for the printout.
                    cp.Read(cdb, competition);

                    Results[] results = cp.GetPersonResults(p);

                    SortedList<int, Controlpoint> codes = null;
                    // Maps each control point of the resolved course to its IsMeaningful flag;
                    // when a point repeats, the first flag is kept.
                    Dictionary<Controlpoint, bool> meaningfulMap = new Dictionary<Controlpoint, bool>();

                    // The course is found in this order: the person's own course; else the only
                    // course of their subcategory; else the only course of the only subcategory of
                    // the category from cp.CategoryId. If any step finds zero or several, codes
                    // stays null and the map empty. For example, CourseId 0 and SubCategoryId 5
                    // with two courses in subcategory 5 print with no course codes.
                    if (p.CourseId > 0)
                    {
                        Course course = cdb.GetCourseByPrimaryKey(p.CourseId);
                        if (course != null)
                        {
                            codes = course.ControlPoints;
                            foreach (Course.ControlpointInfo cpi in course.ControlpointInfos.Values)
                            {
                                if (!meaningfulMap.ContainsKey(cpi.Controlpoint))
                                {
                                    meaningfulMap.Add(cpi.Controlpoint, Convert.ToBoolean(cpi.IsMeaningful));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (p.SubCategoryId > 0)
                        {
                            Course[] courses = cdb.GetCoursesOfSubcategory(p.SubCategoryId);
                            if (courses != null)
                            {
                                if (courses.Length == 1)
                                {
                                    codes = courses[0].ControlPoints;

                                    foreach (Course.ControlpointInfo cpi in courses[0].ControlpointInfos.Values)
                                    {
                                        if (!meaningfulMap.ContainsKey(cpi.Controlpoint))
                                        {
                                            meaningfulMap.Add(cpi.Controlpoint, Convert.ToBoolean(cpi.IsMeaningful));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Category category = cdb.GetCategoryByPrimayKey(cp.CategoryId);
                            if (category != null)
                            {
                                if (category.SubCategories.Count == 1)
                                {
                                    Course[] courses = cdb.GetCoursesOfSubcategory(category.SubCategories.Values[0].Id);
                                    if (courses != null)
                                    {
                                        if (courses.Length == 1)
                                        {
                                            codes = courses[0].ControlPoints;
                                            foreach (Course.ControlpointInfo cpi in courses[0].ControlpointInfos.Values)
                                            {
                                                if (!meaningfulMap.ContainsKey(cpi.Controlpoint))
                                                {
                                                    meaningfulMap.Add(cpi.Controlpoint, Convert.ToBoolean(cpi.IsMeaningful));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                   
                    PrintEngine engine;
                    PrintHandler handler;
                    // Split printouts use font size 8, and relay layouts are loaded only in relay
                    // competitions.
                    PreparePrinting(out engine, out handler, 8, relay);

                    RelayPerson relayPerson = null;
                    // A relay person is built only when the person has team data and the team
                    // exists locally; the leg carries only its number, and the other arguments are
                    // passed as null.
                    if (relay && localDb.personTeamData.ContainsKey(p.Id))
                    {
                        PersonTeamData ptd = localDb.personTeamData[p.Id];
                        if (localDb.teams.ContainsKey(ptd.TeamId))
                        {
                            Leg leg = new Leg();
                            leg.LegNo = ptd.LegNo;

                            relayPerson = RelayPerson.Create(p, localDb.teams[ptd.TeamId], leg, null, null, null, null, null);
                        }
                    }
                    handler.PrintPunchData(p, results, cp.TimingType, cp.Name, "", codes, competition, cp, cps, includeOutsidersInResults, false, meaningfulMap, relayPerson);
                    engine.DoPrint(false);
                    PrintFinished("");
                }
                else
                {
                    // Card-not-found text takes the card number as {0}; with printErrorsToPaper on
                    // it is printed before it is shown on screen.
                    String error = String.Format(GetString("CARD_NOT_FOUND_IN_COMPETITION.Text"), currentCard);

                    if (printErrorsToPaper)
                    {
                        PrintError(error, null);
                    }

                    PrintFinished(error);
                }
            }
            catch (InvalidPrinterException ex)
            {
                PrintFinished(GetString("SPLIT_PRINT_FAILED.Text") + ex.Message);
            }
            catch (Exception ex)
            {
                String error = GetString("PRINT_FAILED.Text") + ex.Message;

                if (printErrorsToPaper)
                {
                    PrintError(error, ex);
                }
                PrintFinished(error);
            }
        }

        /// <summary>
        /// Prints a message and an optional exception with font size 10 and no relay layouts; a
        /// failure is only logged, so the caller's PrintFinished still runs.
        /// </summary>
        private void PrintError(string header, Exception e)
        {
            try
            {
                PrintEngine engine;
                PrintHandler handler;
                PreparePrinting(out engine, out handler, 10, false);
                handler.PrintErrorMessage(header, e);
                engine.DoPrint(false);
            }
            catch (Exception ex)
            {
                try
                {
                    FireLog(new SplitTimesEventArgs("SplitTimesControl::PrintError() " + ex.Message));
                }
                catch { }
            }
        }

        /// <summary>
        /// Creates an A4 engine with fixed margins and a print handler for the printer, in the
        /// current language and with the club and timing accuracy data from localDb. The layout
        /// dictionary stays empty unless readLayouts is true; the layout file is read from
        /// Application.StartupPath, not from the path given to TurnClientOn.
        /// </summary>
        private void PreparePrinting(out PrintEngine engine, out PrintHandler handler, int fontSize, bool readLayouts)
        {
            engine = PrintEngine.CreateDirectFixedMarginsA4Engine(applicationStartupPath, fontSize);

            Dictionary<string, Dictionary<int, int[]>> layouts = new Dictionary<string, Dictionary<int, int[]>>();
            if (readLayouts)
            {
                Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts_relay.xml", layouts);
            }

            handler = new PrintHandler(engine, null, PrintMedias.Printer,
                languageCode, applicationStartupPath, localDb.runnerRegisterClubs, layouts, localDb.timingAccuracy);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; the card readers and the print thread
            // are not.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            // $this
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

        /// <summary>
        /// Designer-created controls: the status and off labels, the card number box, the error
        /// group with its label and read-only box, and the red printing and card banners shown
        /// while a card prints.
        /// </summary>
        private System.Windows.Forms.Label st_labelStatus;
        private System.Windows.Forms.Label st_labelOff;
        private System.Windows.Forms.TextBox st_textBoxCardNo;
        private System.Windows.Forms.GroupBox st_groupBoxError;
        private System.Windows.Forms.Label st_labelError;
        private System.Windows.Forms.TextBox st_textBoxError;
        private System.Windows.Forms.Label st_labelPrinting;
        private Label st_labelCard;
    }

    /// <summary>
    /// Eventhandler delegate for split times events
    /// </summary>
    public delegate void SplitTimesEventHandler(object sender, SplitTimesEventArgs e);
    
    /// <summary>
    /// Event args for split times events
    /// </summary>
    public class SplitTimesEventArgs : EventArgs
    {
        /// <summary>
        /// Exception if any related to this event
        /// </summary>
        public Exception ex;
        /// <summary>
        /// Descriptive text
        /// </summary>
        public String errorText = "";


        /// <summary>
        /// Leaves errorText empty and ex null.
        /// </summary>
        public SplitTimesEventArgs()
        {
        }

        /// <summary>
        /// Create event args
        /// </summary>
        /// <param name="errorText"></param>
        public SplitTimesEventArgs(String errorText)
        {
            // Only the text is set; ex stays null, as with every message this control logs.
            this.errorText = errorText;
        }
    }
}
