/*
 * Provides a WinForms control in which an operator finds competitors, loads them into a
 * RepairGrid, edits them there and then saves, recalculates, prints or bulk-changes start times.
 * TurnClientOn stores the local competition data and database address, creates the grid once,
 * fills the category combo and optionally starts an Emit or SPORTident card reader. TurnClientOff
 * stops the reader, clears state and disables everything guarded by the running flag. Search,
 * save, dialogs and print actions all hold the static shutdownLockObject while they run. Shutdown
 * therefore waits for them. Card reads from either reader end in grid.CardRead with the card
 * number as an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Threading;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.CalculationManager;
using ObriRio.DrameTra;
using ObriRio.EmitReader;

using SourceGrid;
using SourceGrid.Cells;
using SPORTidentReader;
using ObriRio.LanguageHandling;
using System.Drawing;
using ObriRio.CommunicationClasses;

namespace ObriRio.RepairClient
{
    public partial class RepairControl : UserControl, ILanguageProvider, ILogProvider
    {
        /// <summary>
        /// These values are SelectedIndex positions in rpc_comboBoxFunction. They must keep the
        /// same order as the items added in LoadFunctions, or Execute runs the wrong function.
        /// </summary>
        private const int FUNCTION_ENTER_NOT_STARTED = 0;
        private const int FUNCTION_READ_FROM_LOG = 1;
        private const int FUNCTION_CHANGE_ALL_STARTTIMES = 2;
        private const int FUNCTION_CHANGE_SEARCHED_STARTTIMES = 3;

        /// <summary>
        /// SPORTident reader, created in StartCardReading only when Emit is false. StopCardReading
        /// calls Stop on it in that same case.
        /// </summary>
        private Handler siHandler;
        /// <summary>
        /// Emit reader, replaced by a new instance on every PrepareCardReader call. StopReader
        /// stops whichever instance was created last.
        /// </summary>
        private EmitControl emitReader;
        /// <summary>
        /// Set by the public SetLanguage. Until then GetString returns an empty string, and the
        /// methods that call langHandler.ChangeLanguage must not run.
        /// </summary>
        private LanguageHandler langHandler;
        /// <summary>
        /// Created on the first TurnClientOn and kept across later off/on cycles. Many actions
        /// return early while it is null.
        /// </summary>
        private RepairGrid grid;
        /// <summary>
        /// Shared competition data. It is null before TurnClientOn and after TurnClientOff, and
        /// DoSearch returns early when it is null.
        /// </summary>
        private LocalCompetitionData localDb;
        /// <summary>
        /// True from TurnClientOn until TurnClientOff. Most user actions check it first, and
        /// TurnClientOn returns at once when it is already set.
        /// </summary>
        private bool running;
        /// <summary>
        /// Forwarded unchanged to ShowResults, PrintPunches and PrintSplitTimes in
        /// RepairControlCommon.
        /// </summary>
        private bool includeOutsidersInResults;

        /// <summary>
        /// Starts empty, so the first SetLanguage call with a real code counts as a change and also
        /// notifies the grid.
        /// </summary>
        private string languageCode = "";
        /// <summary>
        /// SystemColors.Control is treated as the default theme: UpdateBackColor then paints the
        /// input fields white instead of this color.
        /// </summary>
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;
        /// <summary>
        /// An empty value marks the control as disconnected. DoSearch returns without doing
        /// anything in that state, and TurnClientOff resets the field to empty.
        /// </summary>
        private string databaseAddress = "";

        /// <summary>
        /// Raised only through the private FireLog, one call at a time under logLockObject.
        /// </summary>
        public event RepairEventHandler LogEvent;

        /// <summary>
        /// Setting this repaints the control and its input fields immediately through
        /// UpdateBackColor.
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
        /// Setting this recolors the search inputs and resets the button colors through
        /// UpdateTextColor.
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
        /// When false, StartCardReading and StopCardReading return without touching any reader. The
        /// constructor sets it to false.
        /// </summary>
        public bool ReadCards { get; set; }

        /// <summary>
        /// Serial port number given to either reader. It defaults to 1 and is read only when card
        /// reading starts.
        /// </summary>
        public short ComPort { get; set; }

        /// <summary>
        /// Chooses the reader type: true uses EmitControl, false uses the SPORTident Handler. It
        /// should not change between start and stop, because StopCardReading reads it again to
        /// decide which reader to stop.
        /// </summary>
        public bool Emit { get; set; }

        /// <summary>
        /// Copied into EmitControl when the reader is prepared. ReadResultsFromLog also compares it
        /// with BSM8 to build a flag.
        /// </summary>
        public EmitControl.BadgeTypes BadgeType { get; set; }

        /// <summary>
        /// Passed only to the SPORTident Handler constructor.
        /// </summary>
        public string BaudRate { get; set; }

        public RepairControl()
        {
            InitializeComponent();

            ReadCards = false;
            ComPort = 1;
            Emit = true;

            // No language handler exists yet here, so the function items are empty strings.
            // SetLanguage reloads them once a handler is set, and SelectedIndex still starts at 0.
            LoadFunctions();
        }

        #region Key handling

        /// <summary>
        /// Processes function keys: open/save functions
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S saves and returns true, so the key stops here and goes no further.
            if (keyData == (Keys.Control | Keys.S))
            {
                DoSave();
                return true;
            }

            // F3 to F8 are forwarded to the grid but not consumed: after the grid call the key
            // still reaches base.ProcessCmdKey. Each test is separate, but a keyData value can
            // match at most one of them.
            if (keyData == Keys.F3)
            {
                if (grid != null)
                    grid.F3();
            }

            if (keyData == Keys.F4)
            {
                if (grid != null)
                    grid.F4();
            }

            if (keyData == Keys.F5)
            {
                if (grid != null)
                    grid.F5();
            }

            if (keyData == Keys.F6)
            {
                if (grid != null)
                    grid.F6();
            }

            if (keyData == Keys.F7)
            {
                if (grid != null)
                    grid.F7();
            }

            if (keyData == Keys.F8)
            {
                if (grid != null)
                    grid.F8();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void RepairControlKeyUp(Object sender, KeyEventArgs e)
        {
        }

        #endregion Key handling

        #region UI-updates

        /// <summary>
        /// Colors background.
        /// </summary>
        private void UpdateBackColor()
        {
            // With the default system color the six search inputs are painted white. With any
            // other color they take the control's color, so they blend with the background.
            // Buttons are left alone here.
            this.BackColor = backColor;
            if (backColor == SystemColors.Control)
            {
                rpc_checkedListBoxStatus.BackColor = Color.White;
                rpc_textBoxCardNo.BackColor = Color.White;
                rpc_textBoxCompNo.BackColor = Color.White;
                rpc_textBoxName.BackColor = Color.White;
                rpc_textBoxClub.BackColor = Color.White;
                rpc_comboBoxCategory.BackColor = Color.White;
            }
            else
            {
                rpc_checkedListBoxStatus.BackColor = backColor;
                rpc_textBoxCardNo.BackColor = backColor;
                rpc_textBoxCompNo.BackColor = backColor;
                rpc_textBoxName.BackColor = backColor;
                rpc_textBoxClub.BackColor = backColor;
                rpc_comboBoxCategory.BackColor = backColor;
            }
        }

        /// <summary>
        /// Colors text
        /// </summary>
        private void UpdateTextColor()
        {
            // The search inputs and group box follow the chosen text color. Buttons keep fixed
            // colors: black on the system color, and white on red for Save, the same as the
            // designer setting.
            rpc_checkedListBoxStatus.ForeColor = textColor;
            rpc_groupBoxSearch.ForeColor = textColor;
            rpc_textBoxCardNo.ForeColor = textColor;
            rpc_textBoxCompNo.ForeColor = textColor;
            rpc_textBoxName.ForeColor = textColor;
            rpc_textBoxClub.ForeColor = textColor;
            rpc_comboBoxCategory.ForeColor = textColor;

            rpc_buttonSearch.ForeColor = Color.Black;
            // BackColor is written only when it differs from the system color, so an unchanged
            // button keeps its current value.
            if (rpc_buttonSearch.BackColor != SystemColors.Control)
                rpc_buttonSearch.BackColor = SystemColors.Control;

            rpc_buttonShowResults.ForeColor = Color.Black;
            if (rpc_buttonShowResults.BackColor != SystemColors.Control)
                rpc_buttonShowResults.BackColor = SystemColors.Control;

            rpc_buttonSave.ForeColor = Color.White;
            rpc_buttonSave.BackColor = Color.Red;

            rpc_buttonCalculate.ForeColor = Color.Black;
            if (rpc_buttonCalculate.BackColor != SystemColors.Control)
                rpc_buttonCalculate.BackColor = SystemColors.Control;

            rpc_buttonClear.ForeColor = Color.Black;
            if (rpc_buttonClear.BackColor != SystemColors.Control)
                rpc_buttonClear.BackColor = SystemColors.Control;

            rpc_buttonAddCompetitors.ForeColor = Color.Black;
            if (rpc_buttonAddCompetitors.BackColor != SystemColors.Control)
                rpc_buttonAddCompetitors.BackColor = SystemColors.Control;

            rpc_buttonExecute.ForeColor = Color.Black;
            if (rpc_buttonExecute.BackColor != SystemColors.Control)
                rpc_buttonExecute.BackColor = SystemColors.Control;
        }


        /// <summary>
        /// Delegate used to run ClearGrid again on the UI thread.
        /// </summary>
        private delegate void DoClearGrid();

        private void ClearGrid()
        {
            // ClearGrid can be called from a non-UI thread, for example through TurnClientOff. The
            // call is re-run on the UI thread with Invoke, and the return stops the outer call
            // from clearing a second time.
            if (this.InvokeRequired)
            {
                this.Invoke(new DoClearGrid(ClearGrid));
                return;
            }

            try
            {
                if (grid != null)
                    grid.ClearGrid();
            }
            catch (Exception e)
            {
                // Grid errors are logged and not rethrown, so shutdown and search continue after a
                // failed clear.
                FireLog(new RepairEventArgs("ClearGrid: " + e.Message));
            }
        }

        /// <summary>
        /// Populates combos etc.
        /// </summary>
        private void SetLanguage()
        {
            // Statuses to search
            rpc_checkedListBoxStatus.Items.Clear();
            // Each item pairs localized text with the CheckingStatus value cast to int. DoSearch
            // reads the Status back and writes it into the SQL, and the list is cleared first so
            // repeated language changes do not add duplicates.
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_ACCEPTED.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.ACCEPTED));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.DISQUALIFICATION_PROPOSAL));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFIED.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.DISQUALIFIED));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNF.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.DNF));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNS.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.DNS));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_OPEN.Text"), (int)CalculationManager.CalculationManager.CheckingStatus.OPEN));

            // Functions
            LoadFunctions();
        }
        #endregion UI-updates

        #region Start and Stop

        public string TurnClientOn(LocalCompetitionData localDb, string databaseAddress)
        {
            // A repeated call while running changes nothing and returns the same empty string as a
            // successful start.
            if (running)
                return "";

            this.localDb = localDb;

            // Searching across all days only makes sense with more than one day, so the button is
            // hidden for single-day competitions.
            if (this.localDb.dayCount > 1)
                rpc_buttonSearchFromAllDays.Visible = true;
            else
                rpc_buttonSearchFromAllDays.Visible = false;

            this.databaseAddress = databaseAddress;

            running = true;

            // RepairGrid receives the panel and layout to draw into, and this control three times,
            // in the roles the grid's constructor expects.
            if (grid == null)
                grid = new RepairGrid(rpc_panelGrid, rpc_tableLayoutPanelGrid, this, this, this);

            // Must follow the assignment of localDb, because LoadCategoriesToCombo reads the
            // categories from it.
            LoadCategoriesToCombo();

            StartCardReading();
            return "";
        }

        /// <summary>
        /// Delegate used to run ClearUI again on the UI thread with the same argument.
        /// </summary>
        private delegate void DoClearUI(bool clearCategories);

        private void ClearUI(bool clearCategories)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoClearUI(ClearUI), clearCategories);
                return;
            }
            // Only shutdown passes true. The Clear button keeps the loaded category list and
            // empties just the typed text.
            if (clearCategories)
                rpc_comboBoxCategory.Items.Clear();
            // Clearing the combo text raises its TextChanged handler, which also empties the other
            // fields. Unchecking a checked loan or penalty box runs its CheckedChanged handler,
            // which disables the all-days search button.
            rpc_comboBoxCategory.Text = "";
            rpc_textBoxCardNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxClub.Text = "";
            rpc_checkBoxLoan.Checked = false;
            rpc_checkBoxPenalty.Checked = false;
            rpc_checkBoxNoPunchData.Checked = false;

            // Unchecks every status filter so the next search starts with no status condition.
            for (int i = 0; i < rpc_checkedListBoxStatus.Items.Count; i++)
            {
                rpc_checkedListBoxStatus.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Returns null before TurnClientOn and after TurnClientOff.
        /// </summary>
        public LocalCompetitionData GetLocalDb()
        {
            return localDb;
        }

        /// <summary>
        /// Static, so one lock is shared by every RepairControl instance in the process. Monitor is
        /// re-entrant on the same thread, so nested calls such as DoSearch calling ClearGrid do not
        /// block themselves.
        /// </summary>
        public static object shutdownLockObject = new object();
        /// <summary>
        /// Returns at once when not running. Otherwise it waits on shutdownLockObject until any
        /// search, save or open dialog that holds it has finished.
        /// </summary>
        public void TurnClientOff(bool userShutdown)
        {
            if (!running)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                StopCardReading();
                running = false;

                // Only a user-requested shutdown empties the grid. Otherwise the rows stay visible
                // even though running becomes false.
                if (userShutdown)
                {
                    ClearGrid(); // locks
                }
                // Clearing these makes DoSearch and the database-backed actions stop early until
                // TurnClientOn is called again.
                localDb = null;
                databaseAddress = "";
                ClearUI(true);
            }
            catch (Exception e)
            {
                FireLog(new RepairEventArgs("Repairclient TurnClientOff: " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Delegate used to run LoadCategoriesToCombo again on the UI thread.
        /// </summary>
        private delegate void DoLoadCategoriesToCombo();

        private void LoadCategoriesToCombo()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLoadCategoriesToCombo(LoadCategoriesToCombo));
                return;
            }

            // With no local data the combo is left as it is. With data but a null categories map
            // it ends up empty.
            if (localDb != null)
            {
                rpc_comboBoxCategory.Items.Clear();
                if (localDb.categories != null)
                {
                    foreach (Category category in localDb.categories.Values)
                    {
                        // Names are added in the dictionary's enumeration order, with no sorting.
                        // The combo's auto-complete suggests from these items.
                        rpc_comboBoxCategory.Items.Add(category.Name);
                    }
                }
            }
        }

        private void LoadFunctions()
        {
            rpc_comboBoxFunction.Items.Clear();
            rpc_comboBoxFunction.Items.Add(GetString("ENTER_NOT_STARTED.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("READ_RESULTS_FROM_LOG.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("CHANGE_ALL_STARTTIMES.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("CHANGE_SEARCHED_STARTTIMES.Text"));
            // Selects the first item, which matches FUNCTION_ENTER_NOT_STARTED, so Execute always
            // has a valid index.
            rpc_comboBoxFunction.SelectedIndex = 0;
        }

        #endregion Start and Stop

        #region Search

        /// <summary>
        /// Add a pre-entered person to daytable.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool AddPersonToDays(Person p, string personsCategoryName, Dictionary<int, List<Category>> categories, Dictionary<int, List<Course>> catsCourses, int dayCount)
        {
            // Callback handed to FoundPersonsForm. Each call opens a new database connection
            // object and a modal AddPersonIntoDayForm, and returns that form's Added flag after it
            // closes.
            CompetitionDatabase cdb = new CompetitionDatabase(databaseAddress);
            AddPersonIntoDayForm addPersonIntoDayForm = AddPersonIntoDayForm.CreateForm(cdb, localDb, p, personsCategoryName, categories, catsCourses, dayCount, this, this);
            addPersonIntoDayForm.ShowDialog();
            return addPersonIntoDayForm.Added;
        }

        /// <summary>
        /// Create and execute the search sql.
        /// </summary>
        /// <param name="allDays"></param>
        private void DoSearch(bool allDays)
        {
            // Does nothing until TurnClientOn has supplied local data, a database address and the
            // grid.
            if (localDb == null || databaseAddress == "" || grid == null)
                return;

            // The lock is held for the whole search, including the modal result and confirmation
            // dialogs, so shutdown waits until the user closes them.
            Monitor.Enter(shutdownLockObject);

            try
            {
                // Clearing first means every later early return, such as bad input or an empty
                // result, leaves an empty grid.
                ClearGrid(); // locked

                string sql = "";
                bool noPunchData = false;
                // The all-days search uses only name and card number, and name wins when both are
                // set. For example, name "Ann" with card "123" searches only for names starting
                // with "ann".
                if (allDays)
                {
                    // search from all days
                    string cardNo = rpc_textBoxCardNo.Text.Trim();
                    string name = rpc_textBoxName.Text.Trim();

                    if ("" == name && "" == cardNo)
                        return;

                    sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";

                    // A card number that is not a valid int ends the search with the grid already
                    // cleared.
                    if ("" == name)
                    {
                        int cardNoValue;
                        if (!int.TryParse(cardNo, out cardNoValue))
                            return;
                        sql += String.Format("pd.CARDNO = {0} AND p.ID = pd.PERSON_ID ", cardNoValue);
                    }
                    else
                    {
                        // Case-insensitive prefix match: the input is lowercased, passed through
                        // Utilities.FormatDatabaseString and followed by the LIKE wildcard. No
                        // competition day condition is added, so every day's PERSON_DAY rows
                        // match.
                        sql += String.Format("LOWER(p.NAME) LIKE '{0}%' AND p.ID = pd.PERSON_ID ", Utilities.FormatDatabaseString(name.ToLower()));
                    }


                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                        Person[] persons = db.GetPersonsBySql(sql, true); // true = foreign db
                        if (persons != null)
                        {
                            // Matches are shown in FoundPersonsForm, not in the grid. The form
                            // gets AddPersonToDays as a callback, and the cursor is restored
                            // before the modal dialog opens.
                            FoundPersonsForm foundPersonsForm = FoundPersonsForm.CreateForm(languageCode, db, persons, AddPersonToDays, this);
                            this.Cursor = Cursors.Default;
                            foundPersonsForm.ShowDialog();
                        }

                        this.Cursor = Cursors.Default;
                    }
                    catch (Exception e)
                    {
                        this.Cursor = Cursors.Default;
                        FireLog(new RepairEventArgs("DoSearch: " + e.Message));
                    }
                    // Ends here, so the all-days results never reach the grid-filling code below.
                    return;
                }
                else
                {
                    try
                    {
                        string categoryText = rpc_comboBoxCategory.Text.Trim();
                        string compNo = rpc_textBoxCompNo.Text.Trim();
                        string cardNo = rpc_textBoxCardNo.Text.Trim();
                        string name = rpc_textBoxName.Text.Trim();
                        string club = rpc_textBoxClub.Text.Trim();
                        noPunchData = rpc_checkBoxNoPunchData.Checked;

                        var searchableStatuses = rpc_checkedListBoxStatus.CheckedItems;
                        // Returns with an empty grid only when no text field, status, loan,
                        // penalty or no-punch filter is set. Any one of these is enough to run a
                        // search.
                        if (compNo.Length <= 0 && cardNo.Length <= 0 && categoryText.Length <= 0 && club.Length <= 0 && name.Length <= 0)
                        {
                            if (searchableStatuses == null || searchableStatuses.Count <= 0)
                            {
                                // no conditions or not-started-filter
                                if (!rpc_checkBoxLoan.Checked && !rpc_checkBoxPenalty.Checked && !noPunchData)
                                    return;
                            }
                        }

                        // True once a primary criterion has written its WHERE clause, including
                        // the join and the current-day condition. The status filter then starts
                        // with AND instead of writing those parts again.
                        bool usePreFilter = false;

                        sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";

                        // Only the first non-empty criterion is used, in this order: competition
                        // number, card, name, category, club, penalty, loan. For example, club
                        // "OK" with penalty checked searches by club only. Every clause limits the
                        // rows to Database.CurrentCompetitionDay.CompetitionDay.
                        if (compNo.Length > 0)
                        {
                            int compNoValue;
                            // A non-numeric competition number aborts the search with the grid
                            // left empty.
                            if (!int.TryParse(compNo, out compNoValue))
                                return;
                            sql += String.Format("pd.COMPNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", compNoValue, Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        else if (cardNo.Length > 0)
                        {
                            int cardNoValue;
                            if (!int.TryParse(cardNo, out cardNoValue))
                                return;
                            sql += String.Format("pd.CARDNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", cardNoValue, Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        else if (name.Length > 0)
                        {
                            sql += String.Format("LOWER(p.NAME) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", Utilities.FormatDatabaseString(name.ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        else if (categoryText.Length > 0)
                        {
                            try
                            {
                                CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                                // Finds the category id by exact, case-insensitive name for the
                                // current day, because PERSON_DAY stores CATEGORYID rather than
                                // the name.
                                string by_category_sql = String.Format("SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}"
                                    , Utilities.FormatDatabaseString(categoryText.ToLower())
                                    , Database.CurrentCompetitionDay.CompetitionDay);

                                Category[] foundCategory = db.GetCategoriesBySql(by_category_sql);
                                // A null result, meaning no category found, ends the search. When
                                // several rows are returned, the first one's Id is used.
                                if (foundCategory == null)
                                    return;
                                else
                                {
                                    sql += String.Format("pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", foundCategory[0].Id, Database.CurrentCompetitionDay.CompetitionDay);
                                    usePreFilter = true;
                                }
                            }
                            catch
                            {
                                // Any failure while looking up the category ends the search
                                // silently, without a log entry.
                                return;
                            }
                        }
                        else if (club.Length > 0)
                        {
                            sql += String.Format("LOWER(p.CLUB) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", Utilities.FormatDatabaseString(club.ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        else if (rpc_checkBoxPenalty.Checked)
                        {
                            // The penalty filter matches rows with a PENALTY_COUNT above zero. The
                            // loan filter below likewise matches LOANCARD above zero.
                            sql += String.Format("pd.PENALTY_COUNT > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        else if (rpc_checkBoxLoan.Checked)
                        {
                            sql += String.Format("pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", Database.CurrentCompetitionDay.CompetitionDay);
                            usePreFilter = true;
                        }
                        // Checked statuses are ORed together in one parenthesised group. For
                        // example, competition number 12 with two statuses gives "... pd.COMPNO =
                        // 12 AND ... AND ( pd.CHECKINGSTATUS = a OR pd.CHECKINGSTATUS = b)".
                        // Without a primary criterion, the first status writes the join and day
                        // condition itself.
                        bool first = true;
                        bool checkingStatusFilterSqlUsed = false;
                        foreach (var filter in searchableStatuses)
                        {
                            if (first)
                            {
                                if (usePreFilter)
                                {
                                    sql += "AND (";
                                    checkingStatusFilterSqlUsed = true;
                                }
                                else
                                {
                                    sql += String.Format(" p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND (", Database.CurrentCompetitionDay.CompetitionDay);
                                    checkingStatusFilterSqlUsed = true;
                                }

                                sql += " pd.CHECKINGSTATUS = " + ((SearchListBoxItem)filter).Status;
                                first = false;
                            }
                            else
                            {
                                sql += " OR pd.CHECKINGSTATUS = " + ((SearchListBoxItem)filter).Status;
                            }
                        }
                        // Closes the parenthesis opened by the first status. When no status is
                        // checked, nothing is opened or closed.
                        if (checkingStatusFilterSqlUsed)
                        {
                            sql += ")";
                        }
                    }
                    catch (Exception e)
                    {
                        FireLog(new RepairEventArgs("DoSearch: " + e.Message));
                        return;
                    }
                }

                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    CompetitionDatabase db = new CompetitionDatabase(databaseAddress);

                    List<Person> foundPersons = new List<Person>();
                    // The SQL still equals the bare SELECT only when no criterion and no status
                    // was added, which leaves the no-punch filter as the only condition.
                    if (sql != "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ")
                    {
                        Person[] persons = db.GetPersonsBySql(sql);
                        if (persons != null)
                        {
                            // No-punch with other criteria runs a second query. It keeps the found
                            // person ids, drops those that appear in RESULTS, and has no
                            // competition day condition, so it returns each remaining person's
                            // PERSON_DAY rows from every day.
                            if (noPunchData)
                            {
                                sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID in ({0}) AND p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID", Utilities.CommaSeparateForSql(persons.Select(p => p.Id)));
                                persons = db.GetPersonsBySql(sql);
                                if (persons != null)
                                {
                                    foundPersons.AddRange(persons);
                                }
                            }
                            else
                            {
                                foundPersons.AddRange(persons);
                            }
                        }
                    }
                    else if (noPunchData)
                    {
                        // No-punch alone lists every person with no RESULTS row, joined to all of
                        // their PERSON_DAY rows, with no day condition.
                        sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";
                        Person[] persons = db.GetPersonsBySql(sql);
                        if (persons != null)
                        {
                            foundPersons.AddRange(persons);
                        }
                    }

                    if (foundPersons.Any())
                    {
                        // More than 100 rows asks for confirmation with the count. Answering No
                        // returns and leaves the grid empty, because it was cleared at the start.
                        if (foundPersons.Count > 100)
                        {
                            this.Cursor = Cursors.Default;
                            string msg = String.Format(GetString("CONFIRM_FILTERS_SET.Text"), foundPersons.Count);
                            if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                                return;
                            this.Cursor = Cursors.WaitCursor;
                        }
                        // The grid receives the same database object used for the query, together
                        // with the local data.
                        grid.ShowPersons(foundPersons.ToArray(), localDb, db);
                    }

                    this.Cursor = Cursors.Default;
                }
                catch (Exception e)
                {
                    this.Cursor = Cursors.Default;
                    FireLog(new RepairEventArgs("DoSearch: " + e.Message));
                }
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        private void rpc_buttonSearch_Click(object sender, EventArgs e)
        {
            DoSearch(false);
        }

        private void rpc_buttonSearchFromAllDays_Click(object sender, EventArgs e)
        {
            DoSearch(true);
        }

        #endregion Search
        #region Buttons, serial port, key up

        private void rpc_buttonAddCompetitors_Click(object sender, EventArgs e)
        {
            // Needs a running client and an existing grid. langHandler must also be set, because
            // the dialog is localized through it.
            if (!running || grid == null)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                // The lock is held while the modal AddCompetitorForm is open, so shutdown waits
                // for the dialog to close.
                AddCompetitorForm addCompetitorForm = new AddCompetitorForm(localDb, databaseAddress, langHandler, languageCode, this);
                langHandler.ChangeLanguage(addCompetitorForm, languageCode);
                addCompetitorForm.ShowDialog();
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonAddCompetitors_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        private void rpc_buttonCalculate_Click(object sender, EventArgs e)
        {
            // Does nothing when the grid has fewer than two rows. The same RowsCount check guards
            // the log, print and finish-time actions below.
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;

                bool wasError;
                // The grid recalculates its rows and returns a log text plus an error flag. The
                // cursor is reset before any message box appears.
                string log = grid.RecalculatobriRio(out wasError);

                this.Cursor = Cursors.Default;

                if (wasError)
                {
                    // An error shows the log as an error box. Without an error, a finished message
                    // appears only when the log text is not empty.
                    Utilities.OkMessageBox("Error: " + log, MessageBoxIcon.Error);
                }
                else if (log != "")
                {
                    Utilities.OkMessageBox(GetString("RECALCULATE_FINISHED.Text") + log, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonCalculate_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        private void ReadResultsFromLog()
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                // The last argument is true only when the configured badge type is BSM8.
                RepairControlCommon.ReadResultsFromLog(grid, this, localDb, BadgeType == EmitControl.BadgeTypes.BSM8);
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonReadLog_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }



        private void rpc_buttonShowResults_Click(object sender, EventArgs e)
        {
            // Only needs the client to be running. The grid is passed even if it is still null.
            if (!running)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                RepairControlCommon.ShowResults(grid, this, localDb, databaseAddress, includeOutsidersInResults);
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonShowResults: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        private void rpc_buttonSave_Click(object sender, EventArgs e)
        {
            DoSave();
        }

        private void rpc_buttonClear_Click(object sender, EventArgs e)
        {
            ClearUI(false); // should lock, but as creation errors have occured, leave this without
            ClearGrid(); // locked
        }

        /// <summary>
        /// Dispatches on the combo position, which follows the LoadFunctions order. Each called
        /// method checks running and grid and takes the lock itself.
        /// </summary>
        private void rpc_buttonExecute_Click(object sender, EventArgs e)
        {
            if (rpc_comboBoxFunction.SelectedIndex == (int)FUNCTION_ENTER_NOT_STARTED)
            {
                EnterNotStarted(); // locked
            }
            else if (rpc_comboBoxFunction.SelectedIndex == (int)FUNCTION_READ_FROM_LOG)
            {
                ReadResultsFromLog(); //locked
            }
            else if (rpc_comboBoxFunction.SelectedIndex == (int)FUNCTION_CHANGE_ALL_STARTTIMES)
            {
                ChangeStartTimeForAll(); //locked
            }
            else if (rpc_comboBoxFunction.SelectedIndex == (int)FUNCTION_CHANGE_SEARCHED_STARTTIMES)
            {
                ChangeStartTimeForSearched(); //locked
            }
        }

        #endregion Buttons, serial port, key up
        #region CardReader

        private void PrepareCardReader()
        {
            // A new EmitControl is built on every start. It is set to ENTRY mode, sends each card
            // to CardRead and logs through this control's ILogProvider implementation.
            emitReader = new EmitControl();
            emitReader.BadgeType = BadgeType;
            emitReader.CardReadEventListener = CardRead;
            emitReader.LogProvider = (ILogProvider)this;
            emitReader.Mode = EmitControl.ReadModes.ENTRY;
            emitReader.PortNumber = ComPort;
        }

        private short StartReader()
        {
            // Turns the bool result of Start into 1 or 0, which StartCardReading compares with 1.
            return emitReader.Start() ? (short)1 : (short)0;
        }

        private void StopReader()
        {
            emitReader.Stop();
        }

        private void StartCardReading()
        {
            // Card reading is optional. With ReadCards false no reader object is created.
            if (!ReadCards)
                return;

            try
            {
                if (Emit)
                {
                    PrepareCardReader();
                    short funret = StartReader();
                    if (funret != 1)
                    {
                        // A failed start only shows a message. The client keeps running without a
                        // reader, and searches still work.
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                    }
                }
                else
                {
                    // The SPORTident handler receives the parent form, the error and data
                    // callbacks, an empty string and the configured baud rate. The port must be
                    // set before Start.
                    siHandler = new Handler(this.ParentForm, new Handler.SIErrorEvent(siError), new Handler.SINewDataEvent(siNewData), "", BaudRate);
                    siHandler.SetComport(ComPort);

                    if (!siHandler.Start())
                    {
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions while starting are logged, not shown, so TurnClientOn still
                // completes.
                FireLog("RepairControl::StartCardReading() " + e.Message);
            }
        }

        private void StopCardReading()
        {
            // Mirrors StartCardReading: uses the current ReadCards and Emit values to decide which
            // reader to stop.
            if (!ReadCards)
                return;

            try
            {
                if (Emit)
                {
                    StopReader();
                }
                else
                {
                    siHandler.Stop();
                }
            }
            catch (Exception e)
            {
                FireLog("RepairControl::StopCardReading() " + e.Message);
            }
        }

        #endregion CardReader

        #region Functions

        private void ChangeStartTimeForAll()
        {
            if (!running || grid == null)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                // The control's current cursor is passed in. The catch below restores the default
                // cursor in case the helper left it changed.
                RepairControlCommon.ChangeStartTimeForAll(grid, localDb, this, databaseAddress, this.Cursor);
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + e.Message, MessageBoxIcon.Error);
                FireLog(new RepairEventArgs("RepairControl::ChangeStartTimeForAll() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        private void ChangeStartTimeForSearched()
        {
            if (!running || grid == null)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                StarttimeChangeForm stc = new StarttimeChangeForm();
                langHandler.ChangeLanguage(stc, languageCode);
                // The grid's start times change only when the dialog ends with OK, using its
                // ChangeTime and Earlier values and a new database connection.
                DialogResult result = stc.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    grid.ChangeStarttime(stc.ChangeTime, stc.Earlier, new CompetitionDatabase(databaseAddress));
                }
            }
            catch (Exception e)
            {
                Utilities.OkMessageBox("Error: " + e.Message, MessageBoxIcon.Information);
                FireLog(new RepairEventArgs("RepairControl::ChangeStartTimeForSearched() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }



        private void EnterNotStarted()
        {
            if (!running || grid == null)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                // Runs a modal wizard that works directly on the database, with its own language
                // handler and language code.
                NotStartedWizard not = new NotStartedWizard(new CompetitionDatabase(databaseAddress), langHandler, languageCode);
                langHandler.ChangeLanguage(not, languageCode);
                not.ShowDialog();
                // The grid is cleared after the wizard closes, whatever the result, so rows shown
                // earlier must be searched again.
                if (grid != null)
                    grid.ClearGrid();
            }
            catch (Exception e)
            {
                FireLog(new RepairEventArgs("RepairControl::EnterNotStarted() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Public print entry point by category, with the same running, grid and row-count guard as
        /// the other print actions. The lock is held while printing.
        /// </summary>
        public void PrintEmitSpikes(Category c)
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintEmitSpikes(c, databaseAddress, this, localDb);
                this.Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintEmitSpikes(Category) : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        /// <summary>
        /// Same as the category overload but selects the course by id.
        /// </summary>
        public void PrintEmitSpikes(int courseId)
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintEmitSpikes(courseId, databaseAddress, this, localDb);
                this.Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintEmitSpikes(Course) : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        public void PrintCompetitorDetails(Person competitor, string category, string course)
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Passes null as the last argument to the shared print routine.
                RepairControlCommon.PrintCompetitorDetails(competitor, category, course, this, localDb, null);
                this.Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintCompetitorDetails() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        public void PrintPunches()
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintPunches(grid, localDb, this, includeOutsidersInResults);
                this.Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintPunches() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        public void PrintSplitTimes()
        {
            if (!running || grid == null || grid.RowsCount < 2)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The final false argument is passed unchanged to
                // RepairControlCommon.PrintSplitTimes.
                RepairControlCommon.PrintSplitTimes(grid, localDb, databaseAddress, this, includeOutsidersInResults, false);
                this.Cursor = Cursors.Default;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintSplitTimes() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        public bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            // The out values are given defaults first, so callers get TimeSpan.MinValue, status 0
            // and a null db on every false return.
            enteredTime = TimeSpan.MinValue;
            checkingStatus = 0;
            db = null;

            if (!running || grid == null || grid.RowsCount < 2)
                return false;

            Monitor.Enter(shutdownLockObject);

            try
            {
                FinishTimeForm finishTimeForm = new FinishTimeForm(this);
                langHandler.ChangeLanguage(finishTimeForm, languageCode);
                // True only when the user confirms with OK. The database is then opened with a
                // second argument of false, and the caller receives the entered time and selected
                // status.
                if (finishTimeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    enteredTime = finishTimeForm.EnteredTime;
                    checkingStatus = finishTimeForm.SelectedStatus;
                    db = new CompetitionDatabase(databaseAddress, false);
                    return true;
                }
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::GetFinishTime() : " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }

            return false;
        }

        public CompetitionDatabase GetDatabase()
        {
            // Returns a new CompetitionDatabase on each call, built from the current address,
            // which is empty when the client is off.
            return new CompetitionDatabase(databaseAddress);
        }

        private void DoSave()
        {
            // Reached from Ctrl+S and from the Save button. It does nothing when the client is not
            // running.
            if (!running)
                return;

            Monitor.Enter(shutdownLockObject);

            try
            {
                this.Cursor = Cursors.WaitCursor;

                string ret = grid.Save(new CompetitionDatabase(databaseAddress));
                this.Cursor = Cursors.Default;

                // A non-empty return from grid.Save is shown to the user as information. An empty
                // string means nothing needs reporting.
                if (ret != "")
                {
                    Utilities.OkMessageBox(ret, MessageBoxIcon.Information);
                    return;
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                // Any exception during save is reported as a lost database connection, with the
                // real message sent only to the log.
                Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);

                FireLog(new RepairEventArgs("Save: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
            }
        }

        #endregion Functions

        private void rpc_textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both number fields accept only what Utilities.AllowOnlyNumbersInTextBox lets
            // through. DoSearch still checks with int.TryParse.
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void rpc_textBoxCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void rpc_textBoxCompNo_Enter(object sender, EventArgs e)
        {
            // The label of the focused field is highlighted on Enter and restored on Leave. The
            // same pattern is repeated for the other search fields.
            Utilities.FocusedLabel(rpc_labelCompNo);
        }

        private void rpc_textBoxCompNo_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelCompNo);
        }

        private void rpc_textBoxCardNo_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelCardNo);
        }

        private void rpc_textBoxCardNo_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelCardNo);
        }

        private void rpc_textBoxName_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelName);
        }

        private void rpc_textBoxName_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelName);
        }

        /// <summary>
        /// Any category text change clears the other criteria. The all-days button is disabled only
        /// when text remains, because ClearUI also empties this text.
        /// </summary>
        private void rpc_comboBoxCategory_TextChanged(object sender, EventArgs e)
        {
            rpc_textBoxCardNo.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_textBoxClub.Text = "";
            rpc_checkBoxPenalty.Checked = false;
            rpc_checkBoxLoan.Checked = false;
            if (rpc_comboBoxCategory.Text != "")
            {
                rpc_buttonSearchFromAllDays.Enabled = false;
            }
        }

        private void rpc_comboBoxCategory_TextUpdate(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Return runs a current-day search. Any other key, navigation keys included, clears the
        /// other criteria and disables the all-days search, which cannot filter by category.
        /// </summary>
        private void rpc_textBoxCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
            else
            {
                rpc_textBoxCardNo.Text = "";
                rpc_textBoxCompNo.Text = "";
                rpc_textBoxName.Text = "";
                rpc_textBoxClub.Text = "";
                rpc_checkBoxPenalty.Checked = false;
                rpc_checkBoxLoan.Checked = false;
                rpc_buttonSearchFromAllDays.Enabled = false;
            }
        }

        /// <summary>
        /// Competition number works the same way: it is exclusive with the other criteria and is
        /// not used by the all-days search.
        /// </summary>
        private void rpc_textBoxCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
            else
            {
                rpc_textBoxCardNo.Text = "";
                rpc_textBoxName.Text = "";
                rpc_comboBoxCategory.Text = "";
                rpc_textBoxClub.Text = "";
                rpc_checkBoxPenalty.Checked = false;
                rpc_checkBoxLoan.Checked = false;
                rpc_buttonSearchFromAllDays.Enabled = false;
            }
        }

        /// <summary>
        /// Penalty and loan are exclusive with each other. Checking one unchecks the other, which
        /// runs that box's handler once more; it only clears fields, because it is now unchecked.
        /// </summary>
        private void rpc_checkBoxPenalty_CheckedChanged(object sender, EventArgs e)
        {
            rpc_textBoxCardNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_comboBoxCategory.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxClub.Text = "";
            if (rpc_checkBoxPenalty.Checked)
            {
                rpc_checkBoxLoan.Checked = false;
            }
            rpc_buttonSearchFromAllDays.Enabled = false;
        }

        /// <summary>
        /// Return on a checkbox runs a current-day search, the same as in the text fields.
        /// </summary>
        private void rpc_checkBoxPenalty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
        }

        private void rpc_checkBoxLoan_CheckedChanged(object sender, EventArgs e)
        {
            rpc_textBoxCardNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_comboBoxCategory.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxClub.Text = "";
            if (rpc_checkBoxLoan.Checked)
            {
                rpc_checkBoxPenalty.Checked = false;
            }
            rpc_buttonSearchFromAllDays.Enabled = false;
        }

        private void rpc_checkBoxLoan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
        }

        private void rpc_textBoxCategory_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelCategory);
        }

        private void rpc_textBoxCategory_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelCategory);
        }

        /// <summary>
        /// Card number is one of the two criteria the all-days search supports, so typing here
        /// enables that button instead of disabling it.
        /// </summary>
        private void rpc_textBoxCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxCategory.Text = "";
                rpc_textBoxCompNo.Text = "";
                rpc_textBoxName.Text = "";
                rpc_textBoxClub.Text = "";
                rpc_checkBoxPenalty.Checked = false;
                rpc_checkBoxLoan.Checked = false;
                rpc_buttonSearchFromAllDays.Enabled = true;
            }
        }

        /// <summary>
        /// Name is the other criterion the all-days search supports, so it also enables the button.
        /// </summary>
        private void rpc_textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
            else
            {
                rpc_textBoxCardNo.Text = "";
                rpc_textBoxCompNo.Text = "";
                rpc_comboBoxCategory.Text = "";
                rpc_textBoxClub.Text = "";
                rpc_checkBoxPenalty.Checked = false;
                rpc_checkBoxLoan.Checked = false;
                rpc_buttonSearchFromAllDays.Enabled = true;
            }
        }

        /// <summary>
        /// Club is searched only within the current day, so typing here disables the all-days
        /// button.
        /// </summary>
        private void rpc_textBoxClub_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch(false);
                e.Handled = true;
            }
            else
            {
                rpc_textBoxCardNo.Text = "";
                rpc_textBoxCompNo.Text = "";
                rpc_comboBoxCategory.Text = "";
                rpc_textBoxName.Text = "";
                rpc_checkBoxPenalty.Checked = false;
                rpc_checkBoxLoan.Checked = false;
                rpc_buttonSearchFromAllDays.Enabled = false;
            }
        }

        private void rpc_textBoxClub_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelClub);
        }

        private void rpc_textBoxClub_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelClub);
        }

        private void rpc_checkedListBoxStatus_Enter(object sender, EventArgs e)
        {
        }

        private void rpc_checkedListBoxStatus_Leave(object sender, EventArgs e)
        {
        }

        #region ILanguageHandler

        /// <summary>
        /// The handler is always stored, and the status and function lists are rebuilt in both
        /// branches. The grid is told about a language change only when the code actually differs.
        /// </summary>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            if (this.languageCode != languageCode)
            {
                this.languageCode = languageCode;
                SetLanguage();
                if (grid != null)
                    grid.LanguageChanged(langHandler, languageCode);
            }
            else
            {
                SetLanguage();
            }
        }

        public string GetLanguageCode()
        {
            return languageCode;
        }

        public string GetString(string name)
        {
            // Without a handler every lookup returns an empty string. This is the state the
            // constructor runs in.
            if (langHandler == null)
                return "";

            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        public string GetFormString(string formName, string name)
        {
            // Always throws, so callers must use GetString for this control.
            throw new NotSupportedException();
        }

        public void ChangeLanguage(Form form)
        {
            // Requires SetLanguage to have run first, because langHandler is used without a null
            // check.
            langHandler.ChangeLanguage(form, languageCode);
        }

        #endregion ILanguageHandler

        #region ILogProvider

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
        /// Public string overload used through ILogProvider, for example by the Emit reader. It
        /// wraps the text and goes through the locked path below.
        /// </summary>
        public void FireLog(string log)
        {
            FireLog(new RepairEventArgs(log));
        }

        /// <summary>
        /// A per-instance lock that keeps log events from the UI and reader callbacks from
        /// overlapping. Any exception from the event call goes to ErrorHandler.Trace and does not
        /// propagate.
        /// </summary>
        private object logLockObject = new object();
        private void FireLog(RepairEventArgs args)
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

        #endregion ILogProvider

        #region Control-events

        public bool IsRunning
        {
            get
            {
                return running;
            }
        }

        #endregion Control-events

        #region Card-events

        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            // Emit callbacks may arrive on another thread, so the call is re-run on the UI thread
            // with the same sender and arguments before the grid is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new EmitControl.CardReadEventHandler(CardRead), sender, e);
                return;
            }
            // Cards read after shutdown, or before the grid exists, are ignored.
            if (!running || grid == null)
                return;

            try
            {
                // The badge data is converted to an int card number. A 600 Hz, 150 ms beep sounds
                // only when the grid reports the card as handled.
                if (grid.CardRead(Convert.ToInt32(e.BadgeData)))
                {
                    System.Console.Beep(600, 150);
                }
            }
            catch (Exception ex)
            {
                FireLog("RepairControl::CardRead() " + ex.Message);
            }
        }

        private void siError(string no, string desc)
        {
            // SPORTident errors are only logged, with their number and description joined by a
            // space.
            FireLog("RepairControl::siError() : " + no + " " + desc);
        }

        private void siNewData(SPORTidentData siData)
        {
            if (!running || grid == null)
                return;

            try
            {
                // SPORTident cards follow the same path as Emit cards: the card number goes to
                // grid.CardRead, and the same beep sounds on success.
                if (grid.CardRead(Convert.ToInt32(siData.cardNumber)))
                {
                    System.Console.Beep(600, 150);
                }
            }
            catch (Exception e)
            {
                FireLog("RepairControl::siNewData() : " + e.Message);
            }
        }

        #endregion Card-events
    }
}
