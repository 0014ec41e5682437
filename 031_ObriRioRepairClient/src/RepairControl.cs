using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.CommunicationClasses;
using ObriRio.EmitReader;
using ObriRio.DrameTra;

using SPORTidentReader;
using ObriRio.UtilityClasses.Interfaces;
using System.Reflection;
using SourceGrid;
using ObriRio.CalculationManager;

namespace ObriRio.RepairClient
{
    public partial class RepairControl : UserControl, ILanguageProvider, ILogProvider
    {
        
        public static object shutdownLockObject = new object();

        private const int FUNCTION_ENTER_NOT_STARTED = 1;
        private const int FUNCTION_READ_FROM_LOG = 2;
        private const int FUNCTION_CHANGE_ALL_STARTTIMES = 3;
        private const int FUNCTION_CHANGE_SEARCHED_STARTTIMES = 4;
        private const int FUNCTION_SWITCH_CARDS = 5;
        private const int FUNCTION_UPDATE_CONTROLPOINT = 6;

        private SPORTidentReader.Handler siHandler;
        private EmitControl emitReader;

        private string languageCode = "";
        private LanguageHandler langHandler;

        private RepairGrid grid;

        private LocalCompetitionData localDb;
        private bool running;
        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;
        private bool includeOutsidersInResults = false;


        private string databaseAddress = "";
        private object logLockObject = new object();


        public RepairControl()
        {
            InitializeComponent();

            this.ReadCards = false;
            this.ComPort = 1;
            this.Emit = true;

            LoadFunctions();
        }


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

        public bool IsRunning
        {
            get
            {
                return running;
            }
        }


        #region ILanguageProvider

        #region iLanguageProvider userinterface components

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

        #endregion iLanguageProvider userinterface components

        #endregion // Ilanguageprovider variables and functions



        public bool ReadCards { get; set; }
        public short ComPort { get; set; }
        public bool Emit { get; set; }
        public EmitControl.BadgeTypes BadgeType { get; set; }
        public string BaudRate { get; set; }


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.S | Keys.Control))
            {
                DoSave();
                return true;
            }
            else if (keyData == (Keys.F3))
            {
                if (grid != null)
                {
                    grid.F3();
                }
            }
            else if (keyData == (Keys.F4))
            {
                if (grid != null)
                {
                    grid.F4();
                }
            }
            else if (keyData == (Keys.F5))
            {
                if (grid != null)
                {
                    grid.F5();
                }
            }
            else if (keyData == (Keys.F6))
            {
                if (grid != null)
                {
                    grid.F6();
                }
            }
            else if (keyData == (Keys.F7))
            {
                if (grid != null)
                {
                    grid.F7();
                }
            }
            else if (keyData == (Keys.F8))
            {
                if (grid != null)
                {
                    grid.F8();
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void RepairControlKeyUp(object sender, KeyEventArgs e)
        {
        }


        private void UpdateBackColor()
        {
            BackColor = backColor;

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


        private void UpdateTextColor()
        {
            rpc_checkedListBoxStatus.ForeColor = textColor;
            rpc_groupBoxSearch.ForeColor = textColor;
            rpc_textBoxCardNo.ForeColor = textColor;
            rpc_textBoxCompNo.ForeColor = textColor;
            rpc_textBoxName.ForeColor = textColor;
            rpc_textBoxClub.ForeColor = textColor;
            rpc_comboBoxCategory.ForeColor = textColor;

            rpc_buttonSearch.ForeColor = Color.Black;
            if (rpc_buttonSearch.BackColor != SystemColors.Control)
            {
                rpc_buttonSearch.BackColor = SystemColors.Control;
            }

            rpc_buttonShowResults.ForeColor = Color.Black;
            if (rpc_buttonShowResults.BackColor != SystemColors.Control)
            {
                rpc_buttonShowResults.BackColor = SystemColors.Control;
            }

            rpc_buttonSave.ForeColor = Color.White;
            rpc_buttonSave.BackColor = Color.Red;

            rpc_buttonCalculate.ForeColor = Color.Black;
            if (rpc_buttonCalculate.BackColor != SystemColors.Control)
            {
                rpc_buttonCalculate.BackColor = SystemColors.Control;
            }

            rpc_buttonClear.ForeColor = Color.Black;
            if (rpc_buttonClear.BackColor != SystemColors.Control)
            {
                rpc_buttonClear.BackColor = SystemColors.Control;
            }

            rpc_buttonAddCompetitors.ForeColor = Color.Black;
            if (rpc_buttonAddCompetitors.BackColor != SystemColors.Control)
            {
                rpc_buttonAddCompetitors.BackColor = SystemColors.Control;
            }

            rpc_buttonExecute.ForeColor = Color.Black;
            if (rpc_buttonExecute.BackColor != SystemColors.Control)
            {
                rpc_buttonExecute.BackColor = SystemColors.Control;
            }
        }



        private delegate void DoClearGrid();

        private void ClearGrid()
        {
            if (this.InvokeRequired)
            {
                Invoke(new DoClearGrid(this.ClearGrid));
                return;
            }

            try
            {
                if (grid != null)
                {
                    grid.ClearGrid();
                }
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("ClearGrid: " + ex.Message));
            }
        }


        private void SetLanguage()
        {
            rpc_checkedListBoxStatus.Items.Clear();

            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_ACCEPTED.Text"), Person.CHECKING_STATUS_OK));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), Person.CHECKING_STATUS_DISQ_PROPOSAL));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFIED.Text"), Person.CHECKING_STATUS_DISQ));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNF.Text"), Person.CHECKING_STATUS_DNF));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNS.Text"), Person.CHECKING_STATUS_NOT_STARTED));
            rpc_checkedListBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_OPEN.Text"), Person.CHECKING_STATUS_NOT_SET));

            LoadFunctions();
        }

        public string TurnClientOn(LocalCompetitionData localDb, string databaseAddress)
        {
            if (running) { return ""; }

            this.localDb = localDb;
            if (this.localDb.dayCount > 1)
            {
                this.rpc_buttonSearchFromAllDays.Visible = true;
            }
            else
            {
                this.rpc_buttonSearchFromAllDays.Visible = false;
            }
            this.databaseAddress = databaseAddress;

            running = true;
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            if (grid == null)
            {
                // näyttöruudukon luonti
                grid = new RepairGrid(rpc_panelGrid, rpc_tableLayoutPanelGrid, this, this, this);
            }

            LoadCategoriesToCombo();

            StartCardReading();

#if DEBUG
            Monitor.Exit(logLockObject);
#endif
            return "";
        }

        private delegate void DoClearUI(bool clearCategories);

        private void ClearUI(bool clearCategories)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoClearUI(ClearUI), clearCategories);
                return;
            }

            if (clearCategories)
            {
                rpc_comboBoxCategory.Items.Clear();
            }
            rpc_comboBoxCategory.Text = "";

            rpc_textBoxCardNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxClub.Text = "";

            rpc_checkBoxLoan.Checked = false;
            rpc_checkBoxPenalty.Checked = false;
            rpc_checkBoxNoPunchData.Checked = false;

            for (int i = 0; i < rpc_checkedListBoxStatus.Items.Count; i++)
            {
                rpc_checkedListBoxStatus.SetItemChecked(i, false);
            }
        }

        public LocalCompetitionData GetLocalDb()
        {
            return localDb;
        }

        private bool NeedFullRestart(LocalCompetitionData localDb)
        {

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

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
            catch (Exception e)
            {
                Log(MethodBase.GetCurrentMethod(), e);
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }

            return false;
        }

        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (!IsRunning)
            {
                return;
            }

            if (NeedFullRestart(localDb))
            {
                string dbAddress = "";
                Monitor.Enter(shutdownLockObject);
                try
                {
                    dbAddress = databaseAddress;
                }
                finally
                {
                    Monitor.Exit(shutdownLockObject);
                }


                TurnClientOff(true);
                TurnClientOn(localDb, dbAddress);
            }
            else
            {
                Monitor.Enter(shutdownLockObject);
                try
                {
                    this.localDb = localDb;
                    LoadCategoriesToCombo();
                }
                finally
                {
                    Monitor.Exit(shutdownLockObject);
                }

            }
        }

        public void TurnClientOff(bool userShutdown)
        {
            if (!running) { return; }
            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif
            try
            {
                StopCardReading();

                running = false;

                if (userShutdown)
                {
                    ClearGrid();
                }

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
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }

        }

        private delegate void DoLoadCategoriesToCombo();

        private void LoadCategoriesToCombo()
        {
            if (!this.InvokeRequired)
            {
                if (localDb != null) // lataan kategoriat näyttöön piknimisessä
                {
                    rpc_comboBoxCategory.Items.Clear();

                    if (localDb.categories != null)
                    {
                        foreach (Category category in localDb.categories.Values)
                        {
                            rpc_comboBoxCategory.Items.Add(category.Name);
                        }
                    }
                }
            }
            else
            {
                this.Invoke(new DoLoadCategoriesToCombo(this.LoadCategoriesToCombo));
            }
        }

        private void LoadFunctions()
        {
            rpc_comboBoxFunction.Items.Clear();

            rpc_comboBoxFunction.Items.Add(GetString("SELECT_FUNCTION.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("ENTER_NOT_STARTED.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("READ_RESULTS_FROM_LOG.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("CHANGE_ALL_STARTTIMES.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("CHANGE_SEARCHED_STARTTIMES.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("SWITCH_CARDS.Text"));
            rpc_comboBoxFunction.Items.Add(GetString("MODIFY_CONTROLPOINT.Text"));

            rpc_comboBoxFunction.SelectedIndex = 0;
        }

        private bool AddPersonToDays(Person p, string personsCategoryName, Dictionary<int, List<Category>> categories,
            Dictionary<int, List<Course>> catsCourses, int dayCount)
        {
            AddPersonIntoDayForm f = AddPersonIntoDayForm.CreateForm(new CompetitionDatabase(databaseAddress),
                localDb, p, personsCategoryName, categories, catsCourses, dayCount, this, this);
            f.ShowDialog();

            return f.Added;
        }


        private void DoSearch(bool allDays)
        {
            if (this.localDb == null || this.databaseAddress == "" || grid == null) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.ClearGrid();


                string sql = "";
                bool includeWithNoPunchData = false;

                if (allDays)
                {
                    string cardNo = this.rpc_textBoxCardNo.Text.Trim();
                    string name = this.rpc_textBoxName.Text.Trim();
                    if ("" == name && "" == cardNo)
                    {
                        return;
                    }

                    // Only card number or competitor name are used as search parameters across competition days
                    sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "
                        + "FROM PERSON p, PERSON_DAY pd  WHERE ";

                    if ("" == name)
                    {
                        int cardNumber;
                        if (!int.TryParse(cardNo, out cardNumber))
                        {
                            return;
                        }
                        sql += string.Format("pd.CARDNO = {0} AND p.ID = pd.PERSON_ID ", cardNumber);
                    }
                    else
                    {
                        sql += string.Format("LOWER(p.NAME) LIKE '%{0}%' AND p.ID = pd.PERSON_ID ", Utilities.FormatDatabaseString(name.ToLower()));
                    }

                    try
                    {
                        this.Cursor = Cursors.WaitCursor;

                        CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                        Person[] persons = db.GetPersonsBySql(sql, true);

                        if (persons != null)
                        {
                            FoundPersonsForm f = FoundPersonsForm.CreateForm(languageCode, db, persons,
                                new FoundPersonsForm.AddPersonToDays(AddPersonToDays), this);
                            this.Cursor = Cursors.Default;
                            f.ShowDialog();
                        }
                        this.Cursor = Cursors.Default;
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Default;
                        FireLog(new RepairEventArgs("DoSearch: " + ex.Message));
                    }
                }
                else
                {
                    try
                    {
                        // hakuehdot muodostetaan
                        string categoryName = this.rpc_comboBoxCategory.Text.Trim();
                        string compNo = this.rpc_textBoxCompNo.Text.Trim();
                        string cardNo = this.rpc_textBoxCardNo.Text.Trim();
                        string name = this.rpc_textBoxName.Text.Trim();
                        string club = this.rpc_textBoxClub.Text.Trim();
                        includeWithNoPunchData = rpc_checkBoxNoPunchData.Checked;

                        CheckedListBox.CheckedItemCollection checkedItems = this.rpc_checkedListBoxStatus.CheckedItems;

                        if ("" == compNo && "" == cardNo && "" == categoryName && "" == club && "" == name)
                        {
                            if ((null == checkedItems || 0 == checkedItems.Count) && false == this.rpc_checkBoxLoan.Checked
                                && false == this.rpc_checkBoxPenalty.Checked && false == includeWithNoPunchData)
                            {
                                return; // if no filters are set then do not make the query
                            }
                        }

                        bool firstCriteriaSet = false; // First criteria does not use 'ADN' condition, subsequent criterias do

                        sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "
                            + "FROM PERSON p, PERSON_DAY pd  WHERE ";

                        // start number first because can search only that to get unique person
                        if ("" != compNo)
                        {
                            int compNumber;
                            if (!int.TryParse(compNo, out compNumber))
                            {
                                return;
                            }
                            sql += string.Format("pd.COMPNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", compNumber, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                            firstCriteriaSet = true;
                        }
                        // card number
                        else if ("" != cardNo)
                        {
                            int cardNumber;
                            if (!int.TryParse(cardNo, out cardNumber))
                            {
                                return;
                            }
                            sql += string.Format("pd.CARDNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", cardNumber, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                            firstCriteriaSet = true;
                        }
                        // name
                        else if ("" != name)
                        {
                            sql += string.Format("LOWER(p.NAME) LIKE '%{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", Utilities.FormatDatabaseString(name.ToLower()), ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                            firstCriteriaSet = true;
                        }
                        else
                        {
                            // category
                            if ("" != categoryName)
                            {
                                try
                                {
                                    // get category id
                                    CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                                    string categorySql = string.Format("SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}", Utilities.FormatDatabaseString(categoryName.ToLower()), ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);

                                    Category[] cat = db.GetCategoriesBySql(categorySql);

                                    if (null == cat)
                                    {
                                        return; // no category or no connection
                                    }

                                    sql += string.Format("pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", cat[0].Id, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                                    firstCriteriaSet = true;
                                }
                                catch
                                {
                                    return;
                                }
                            }
                            // club
                            else if ("" != club)
                            {
                                sql += string.Format("LOWER(p.CLUB) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", Utilities.FormatDatabaseString(club.ToLower()), ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                                firstCriteriaSet = true;
                            }
                            else
                            {
                                // penalty or loan card
                                if (this.rpc_checkBoxPenalty.Checked)
                                {
                                    sql += string.Format("pd.PENALTY_COUNT > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                                    firstCriteriaSet = true;
                                }
                                else if (this.rpc_checkBoxLoan.Checked)
                                {
                                    sql += string.Format("pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                                    firstCriteriaSet = true;
                                }
                            }
                        }

                        // checking status
                        bool first = true;
                        bool filterwasSet = false;
                        foreach (SearchListBoxItem item in checkedItems)
                        {
                            if (first)
                            {
                                if (firstCriteriaSet)
                                {
                                    sql += "AND (";
                                    filterwasSet = true;
                                }
                                else
                                {
                                    sql += string.Format(" p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND (", ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
                                    filterwasSet = true;
                                }

                                sql += " pd.CHECKINGSTATUS = " + item.Status.ToString();

                                first = false;
                            }
                            else
                            {
                                sql += " OR pd.CHECKINGSTATUS = " + item.Status.ToString();
                            }
                        }

                        if (filterwasSet)
                        {
                            sql += ")";
                        }
                    }
                    catch (Exception ex)
                    {
                        FireLog(new RepairEventArgs("DoSearch: " + ex.Message));
                        return;
                    }

                    // all search parameters ready, now search
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;

                        CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                        List<Person> persons = new List<Person>();

                        if (sql != "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " + "FROM PERSON p, PERSON_DAY pd  WHERE ")
                        {
                            // search persons (if any search criteria exists)
                            Person[] foundPersons = db.GetPersonsBySql(sql);
                            if (foundPersons != null)
                            {
                                if (includeWithNoPunchData)
                                {
                                    // move any persons with punch data (result exists) from the collection
                                    var personsWithNoPunchData = new List<Person>();
                                    foreach (var filteredPersons in foundPersons.Select(p => p.Id).ToMaxFirebirdBatch())
                                    {
                                        sql = $"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION" +
                                            $" AS PERSONROWVERSION, p.SURNAME " +
                                            $"FROM PERSON p, PERSON_DAY pd WHERE p.ID in ({string.Join(",", filteredPersons)}) " +
                                            $"AND p.ID NOT IN (SELECT DISTINCT PERSONID " +
                                            $"FROM RESULTS) " +
                                            $"AND p.ID = pd.PERSON_ID";
                                        var personWithNoPunches = db.GetPersonsBySql(sql);
                                        if (personWithNoPunches != null)
                                        {
                                            personsWithNoPunchData.AddRange(personWithNoPunches);
                                        }
                                    }
                                    if (personsWithNoPunchData.Any())
                                    {
                                        persons.AddRange(personsWithNoPunchData);
                                    }
                                }
                                else
                                {
                                    persons.AddRange(foundPersons);
                                }
                            }
                        }
                        else if (includeWithNoPunchData)
                        {
                            sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "
                                  + "FROM PERSON p, PERSON_DAY pd WHERE p.ID NOT IN "
                                  + "(SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";

                            Person[] foundPersons = db.GetPersonsBySql(sql);
                            if (foundPersons != null)
                            {
                                persons.AddRange(foundPersons);
                            }
                        }

                        if (persons.Any())
                        {
                            if (persons.Count > 100) // confirm before showing over hundred persons
                            {
                                this.Cursor = Cursors.Default;
                                if (DialogResult.No == Utilities.MessageBox(string.Format(GetString("CONFIRM_FILTERS_SET.Text"), persons.Count),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    return;
                                }
                                this.Cursor = Cursors.WaitCursor;
                            }
                            this.grid.ShowPersons(persons.ToArray(), localDb, db);
                        }

                        this.Cursor = Cursors.Default;
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = Cursors.Default;
                        FireLog(new RepairEventArgs("DoSearch: " + ex.Message));
                    }
                }
            }
            catch (Exception e)
            {
                FireLog(new RepairEventArgs("DoSearch: " + e.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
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

        private void rpc_buttonAddCompetitors_Click(object sender, EventArgs e)
        {
            if (!running || this.grid == null) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                AddCompetitorForm f = new AddCompetitorForm(this.localDb, this.databaseAddress, this.langHandler, this.languageCode, this);
                langHandler.ChangeLanguage(f, languageCode);
                this._cardRead = f.SetCard;
                f.ShowDialog();
                this._cardRead = null;
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonAddCompetitors_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        private void rpc_buttonCalculate_Click(object sender, EventArgs e)
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif
            try
            {
                Cursor = Cursors.WaitCursor;
                bool isError;
                string response = grid.RecalculatobriRio(out isError);

                Cursor = Cursors.Default;

                if (isError)
                {
                    Utilities.OkMessageBox("Error: " + response, MessageBoxIcon.Error);
                }
                else if (response != "")
                {
                    Utilities.OkMessageBox(GetString("RECALCULATE_FINISHED.Text") + response, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonCalculate_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        private void ReadResultsFromLog()
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                RepairControlCommon.ReadResultsFromLog(grid, this, localDb, BadgeType == EmitControl.BadgeTypes.Emitag);
            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("rpc_buttonReadLog_Click: " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }


        private void rpc_buttonShowResults_Click(object sender, EventArgs e)
        {
            if (!running) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif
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
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }


        private void rpc_buttonSave_Click(object sender, EventArgs e)
        {
            DoSave();
        }

        private void rpc_buttonClear_Click(object sender, EventArgs e)
        {
            ClearUI(false);
            ClearGrid();
        }

        private void rpc_buttonExecute_Click(object sender, EventArgs e)
        {
            switch (rpc_comboBoxFunction.SelectedIndex)
            {
                case (FUNCTION_ENTER_NOT_STARTED):
                    EnterNotStarted();
                    break;
                case (FUNCTION_READ_FROM_LOG):
                    ReadResultsFromLog();
                    break;
                case (FUNCTION_CHANGE_ALL_STARTTIMES):
                    ChangeStartTimeForAll();
                    break;
                case (FUNCTION_CHANGE_SEARCHED_STARTTIMES):
                    ChangeStartTimeForSearched();
                    break;
                case (FUNCTION_SWITCH_CARDS):
                    DoSwitchCards();
                    break;
                case (FUNCTION_UPDATE_CONTROLPOINT):
                    DoModifyControlpoint();
                    break;

            }
        }

        #region emitReader

        private void PrepareCardReader()
        {
            emitReader = new EmitControl();
            emitReader.BadgeType = BadgeType;
            emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(CardRead);
            emitReader.LogProvider = this;
            emitReader.Mode = EmitControl.ReadModes.FullContent;
            emitReader.PortNumber = ComPort;
        }

        private short StartReader()
        {
            if (!emitReader.Start(new CalculationsHandler()))
            {
                return 0;
            }

            return 1;
        }

        private void StopReader()
        {
            emitReader.Stop();
        }

        #endregion //emitReader

        private void StartCardReading()
        {
            if (!ReadCards) {
                return;
            }
            try
            {
                if (Emit)
                {
                    PrepareCardReader();
                    if (StartReader() != 1)
                    {
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                    }
                }
                else
                {
                    siHandler = new SPORTidentReader.Handler(ParentForm, new SPORTidentReader.Handler.SIErrorEvent(this.siError), new SPORTidentReader.Handler.SINewDataEvent(this.siNewData), "", this.BaudRate, 1000, this);
                    siHandler.SetComport(ComPort);
                    if (!siHandler.Start())
                    {
                        Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception e)
            {
                FireLog("RepairControl::StartCardReading() " + e.Message);
            }
        }

        private void StopCardReading() {
            if (!ReadCards) {
                return;
            }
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

        private void ChangeStartTimeForAll()
        {
            if (!running || this.grid == null) { return; }


            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                RepairControlCommon.ChangeStartTimeForAll(grid, localDb, this, databaseAddress, this.Cursor);
            }
            catch (Exception er)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + er.Message, MessageBoxIcon.Error);
                FireLog(new RepairEventArgs("RepairControl::ChangeStartTimeForAll() : " + er.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        private void DoModifyControlpoint()
        {
            if (!IsRunning || grid == null)
            {
                return;
            }

            lock (RepairControl.shutdownLockObject)
            {
                try
                {
                    RepairControlCommon.UpdateControlpoint(localDb, this, databaseAddress);
                }
                catch (Exception er)
                {
                    Cursor = Cursors.Default;
                    Utilities.OkMessageBox("Error: " + er.Message, MessageBoxIcon.Error);
                    FireLog(new RepairEventArgs("RepairControl::DoModifyControlpoint() : " + er.Message));
                }
            }
        }

        private void DoSwitchCards()
        {
            if (!IsRunning || grid == null)
            {
                return;
            }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                if (RepairControlCommon.SwitchCards(localDb, this, databaseAddress, this.Cursor))
                {
                    ClearGrid();
                }
            }
            catch (Exception er)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + er.Message, MessageBoxIcon.Error);
                FireLog(new RepairEventArgs("RepairControl::DoSwitchCards() : " + er.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }
        
        private void ChangeStartTimeForSearched()
        {
            if (!running || this.grid == null) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                StarttimeChangeForm f = new StarttimeChangeForm();
                this.langHandler.ChangeLanguage(f, this.languageCode);

                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.grid.ChangeStarttime(f.ChangeTime, f.Earlier, new CompetitionDatabase(this.databaseAddress));
                }
            }
            catch (Exception ex)
            {
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Asterisk);
                FireLog(new RepairEventArgs("RepairControl::ChangeStartTimeForSearched() : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        private void EnterNotStarted()
        {
            if (!running || this.grid == null) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                NotStartedWizard f = new NotStartedWizard(new CompetitionDatabase(databaseAddress), langHandler, languageCode);
                langHandler.ChangeLanguage(f, languageCode);
                f.ShowDialog();

                if (grid != null)
                {
                    grid.ClearGrid();
                }

            }
            catch (Exception ex)
            {
                FireLog(new RepairEventArgs("RepairControl::EnterNotStarted() : " + ex.Message));

            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public void PrintEmitSpikes(Category c, Person person)
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                RepairControlCommon.PrintEmitSpikes(c, this.databaseAddress, this, this.localDb, person);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintEmitSpikes(Category) : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public void PrintEmitSpikes(int courseId, Person person)
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                RepairControlCommon.PrintEmitSpikes(courseId, this.databaseAddress, this, this.localDb, person);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintEmitSpikes(Course) : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public void PrintCompetitorDetails(Person competitor, string category, string course)
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                RepairControlCommon.PrintCompetitorDetails(competitor, category, course, this, this.localDb, null);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintCompetitorDetails() : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public void PrintPunches()
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                RepairControlCommon.PrintPunches(this.grid, this.localDb, this, this.includeOutsidersInResults);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintPunches() : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public void PrintSplitTimes()
        {
            if (!running || this.grid == null || this.grid.RowsCount < 2) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                RepairControlCommon.PrintSplitTimes(grid, localDb, databaseAddress, this, includeOutsidersInResults, false);

                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                FireLog(new RepairEventArgs("RepairControl::PrintSplitTimes() : " + ex.Message));
            }
            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        public bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            enteredTime = TimeSpan.MinValue;
            checkingStatus = 0;
            db = null;

            if (!running || this.grid == null || this.grid.RowsCount < 2) { return false; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                FinishTimeForm f = new FinishTimeForm(this);
                langHandler.ChangeLanguage(f, languageCode);
                if (DialogResult.OK == f.ShowDialog())
                {
                    enteredTime = f.EnteredTime;
                    checkingStatus = f.SelectedStatus;
                    db = new CompetitionDatabase(this.databaseAddress, false);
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
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }

            return false;
        }

        public CompetitionDatabase GetDatabase()
        {
            return new CompetitionDatabase(this.databaseAddress);
        }

        private bool ConfirmCardWillBeZeroed()
        {
            return DialogResult.Yes == Utilities.MessageBox(GetString("CONFIRM_CARD_WILL_BE_ZEROED.Text"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }


        private void DoSave()
        {
            if (!running) { return; }

            Monitor.Enter(shutdownLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

            try
            {
                this.Cursor = Cursors.WaitCursor;

                string result = grid.Save(new CompetitionDatabase(this.databaseAddress), ConfirmCardWillBeZeroed);

                this.Cursor = Cursors.Default;

                if (result != "")
                {
                    Utilities.OkMessageBox(result, MessageBoxIcon.Asterisk);
                }
            }

            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                FireLog(new RepairEventArgs("Save: " + e.Message));

            }

            finally
            {
                Monitor.Exit(shutdownLockObject);
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }

        #region textbox handlers

        private void rpc_textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {

            Utilities.AllowOnlyNumbersInTextBox(e);

        }

        private void rpc_textBoxCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void rpc_textBoxCompNo_Enter(object sender, EventArgs e)
        {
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
                rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on category
            }
        }

        private void rpc_comboBoxCategory_TextUpdate(object sender, EventArgs e)
        {

        }


        private void rpc_textBoxCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
                rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on category
            }

        }

        private void rpc_textBoxCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
                rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on start number
            }

        }

        private void rpc_checkBoxPenalty_CheckedChanged(object sender, EventArgs e)
        {
            rpc_textBoxCardNo.Text = "";
            rpc_textBoxName.Text = "";
            rpc_comboBoxCategory.Text = "";
            rpc_textBoxCompNo.Text = "";
            rpc_textBoxClub.Text = "";
            if (this.rpc_checkBoxPenalty.Checked)
            {
                this.rpc_checkBoxLoan.Checked = false;
            }
            rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on penalty or loan
        }

        private void rpc_checkBoxPenalty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
            if (this.rpc_checkBoxLoan.Checked)
            {
                this.rpc_checkBoxPenalty.Checked = false;
            }
            rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on penalty or loan
        }

        private void rpc_checkBoxLoan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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

        private void rpc_textBoxCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
                rpc_buttonSearchFromAllDays.Enabled = true; // can search from all days based on name or cardno
            }

        }

        private void rpc_textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
                rpc_buttonSearchFromAllDays.Enabled = true; // can search from all days based on name or cardno
            }
        }


        private void rpc_textBoxClub_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch(false);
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
                rpc_buttonSearchFromAllDays.Enabled = false; // cannot search from all days based on club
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

        #endregion // textbox handlers


        #region ILanguageProvider

        #region ilanguageProvider functions

        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;

            if (this.languageCode != languageCode)
            {
                this.languageCode = languageCode;

                SetLanguage();

                if (grid != null)
                {
                    grid.LanguageChanged(langHandler, languageCode);
                }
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
            if (langHandler == null) { return ""; }

            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        #endregion // ilanguageProvider functions



        #region some unimplemented functions

        public string GetFormString(string formName, string name)
        {
            throw new NotImplementedException();
        }

        public void ChangeLanguage(Form form)
        {
            langHandler.ChangeLanguage(form, languageCode);
        }

        #endregion // some unimplemented functions


        #endregion // ILanguageProvider


        #region ILogProvider

        public event RepairEventHandler LogEvent;

        public void FireLog(string log)
        {
            FireLog(new RepairEventArgs(log));
        }

        public void Log(MethodBase method, Exception ex)
        {
            if (ex == null)
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            }
            else
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
            }
        }

        #endregion // ILogHandler


        private void ResetEmitReader()
        {
            if (this.Emit)
            {
                emitReader.Stop();
                emitReader.Start(new CalculationsHandler());
            }
        }



        #region logging

        private void FireLog(RepairEventArgs args)
        {
            Monitor.Enter(logLockObject);
#if DEBUG
            Monitor.Enter(logLockObject);
#endif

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
#if DEBUG
                Monitor.Exit(logLockObject);
#endif
            }
        }


        #endregion // logging

        private Action<int> _cardRead = null;

        #region events

        #region emitreader
        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new EmitControl.CardReadEventHandler(this.CardRead), sender, e);
            }
            else
            {
                if (!running || grid == null)
                {
                    // jos ruutua ei enää ole, ei jatketa
                    return;
                }
                try
                {
                    if (this._cardRead == null)
                    {
                        if (grid.CardRead(Convert.ToInt32(e.BadgeData)))
                        {
                            Console.Beep(600, 150);
                        }
                        else
                        {
                            rpc_textBoxCardNo.Text = e.BadgeData;
                            Console.Beep(600, 150);
                        }
                    }
                    else
                    {
                        this._cardRead(Convert.ToInt32(e.BadgeData));
                        Console.Beep(600, 150);
                    }
                   
                    ResetEmitReader();
                }
                catch (Exception ex)
                {
                    FireLog("RepairControl::CardRead() " + ex.Message);
                }
            }
        }
        #endregion // emitreader

        #region SIHandler
        private void siError(string no, string desc)
        {
            FireLog("RepairControl::siError() : " + no + " " + desc);
        }

        private void siNewData(SPORTidentReader.SPORTidentData siData)
        {
            if (!running || grid == null)
            {
                // jos ruutua ei enää ole, ei jatketa
                return;
            }
            try
            {
                this.CardRead(this, new EmitControl.CardEventArgs(siData.cardNumber.ToString(), string.Empty, null));
            }
            catch (Exception e)
            {
                FireLog("RepairControl::siNewData() : " + e.Message);
            }
        }

        #endregion siHandler

        #endregion events

    }
}
