using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.LanguageHandler;
using ObriRio.CalculationManager;

using ObriRio.EmitReader;        
using SPORTidentReader;
namespace ObriRio.RepairClient.Relay
{
    public partial class RelayRepairControl : UserControl, ILogProvider
    {
        #region Private members

        /// <summary>
        /// Language provider that defines language in use.
        /// </summary>
        private ILanguageProvider langProvider;
        /// <summary>
        /// Local database
        /// </summary>
        private LocalCompetitionData localDb = null;
        /// <summary>
        /// Address for the competition database.
        /// </summary>
        private string databaseAddress;       

        private delegate void DoClearGrid();
        private delegate void DoClearUI(bool shutDownCleanup);

        private delegate void DoLoadCategoriesToCombo();

        /// <summary>
        /// Lock for logging.
        /// </summary>
        private object logLockObject = new object();
        
        /// <summary>
        /// Contains results for competitors in grid.
        /// </summary>
        private RelayRepairGrid grid;
        /// <summary>
        /// Search engine used for fetching the correct competitors to the grid.
        /// </summary>
        private SearchEngine searchEngine;

        /// <summary>
        /// SPORTident card reader handler.
        /// </summary>
        private Handler siHandler;
        /// <summary>
        /// Emit card reader.
        /// </summary>
        private EmitControl emitReader;

        private const int FUNCTION_RECALCULATE_RESULTS = 0;
        private const int FUNCTION_READ_FROM_LOG = 1;
        private const int FUNCTION_CHANGE_ALL_STARTTIMES = 2;
        private const int FUNCTION_CHANGE_CATEGORY_STARTTIME = 3;

        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;

        #endregion
        /// <summary>
        /// Event for asynchronous communication with logging.
        /// </summary>
        public event RepairEventHandler LogEvent;
        /// <summary>
        /// Lock object used by all RelayRepairControl objects for identifying instance during shutdown
        /// and so stopping the working thread if it is the same.
        /// NOTE: It must be identified with RelayRepair object that is being made, not with other modules.
        /// </summary>
        public static object shutdownLockObject = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        public RelayRepairControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reports whether local database is different or then client needs to be restarted.
        /// </summary>
        /// <param name="localDb"></param>
        /// <returns></returns>
        private bool NeedFullRestart(LocalCompetitionData localDb)
        {
            lock (shutdownLockObject)
            {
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
                    Log("NeedFullRestart", e);
                }
            }
            return false;
        }

        /// <summary>
        /// Updates local database used by RelayRepair client and its connected forms.
        /// </summary>
        /// <param name="localDb">Updated database class</param>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (!IsRunning)
            {
                return;
            }

            if (NeedFullRestart(localDb))
            {
                string da = "";
                lock (shutdownLockObject)
                {
                    try
                    {
                        da = databaseAddress;
                    }
                    catch { }
                }
                TurnClientOff(true);                
                TurnClientOn(localDb, da);              
                return;
            }
            lock (shutdownLockObject)
            {
                try
                {
                    this.localDb = localDb;
                    //Needs to be recreated
                    searchEngine = new SearchEngine(databaseAddress, this.localDb);
                }
                catch { }
            }
        }

        /// <summary>
        /// Initializes system and turns it on. 
        /// To turn it off or just changing local database
        /// use the methods TurnClientOff() or UpdateLocalDatabase().
        /// </summary>
        /// <param name="localDb">Local database</param>
        /// <param name="databaseAddress">Address for the competition database</param>
        public string TurnClientOn(LocalCompetitionData localDb, string databaseAddress)
        {
            if (IsRunning)
            {
                return ""; //Already on, no need to continue
            }
            this.localDb = localDb;
            this.databaseAddress = databaseAddress;
            //Needs to be recreated

            searchEngine = new SearchEngine(this.databaseAddress, this.localDb);

            //Create grid
            IsRunning = true;
            CreateGrid();

            LoadCategoriesToCombo();

            StartCardReading();
            return "";
        }

        /// <summary>
        /// Shuts the client off and clears return data, if indicated so.
        /// </summary>
        /// <param name="userShutdown">
        /// TRUE indicates that user ordered the shutdown (returnlist should be cleared), 
        /// FALSE indicated that the shut down indicates that client is restarted 
        /// because the event changes from other database type
        /// </param>
        public void TurnClientOff(bool userShutdown)
        {
            if (!IsRunning)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                try
                {
                    StopCardReading();

                    IsRunning = false;
                    if (userShutdown)
                    {
                        ClearGrid();
                    }
                    localDb = null;
                    databaseAddress = "";

                    ClearUI(true);

                    searchEngine = null;

                }
                catch (Exception e)
                {
                    Log("TurnClientOff", e);
                }
            }
        }

        /// <summary>
        /// Does search and clears previous search results from grid.
        /// </summary>
        private void DoSearch()
        {
            ClearGrid();

            if (localDb == null || databaseAddress == "" || grid == null || searchEngine == null)
            {
                return;
            }
            lock (shutdownLockObject)
            {
#if !DEBUG
                try
                {
#endif
                    this.Cursor = Cursors.WaitCursor;
                    List<int> statuses = GetCheckedStatuses();
                    List<RelayPerson> richlist = new List<RelayPerson>();
                    if (rpc_comboBoxRelayCategory.Text != "")
                    {
                        richlist = searchEngine.SearchWithCategory(rpc_comboBoxRelayCategory.Text, rpc_textBoxRelayLeg.Text, statuses);
                    }
                    else if (rpc_textBoxRelayCompNo.Text != "")
                    {
                        int compNo;
                        if (Int32.TryParse(rpc_textBoxRelayCompNo.Text, out compNo))
                        {
                            richlist = searchEngine.SearchWithTeamCompNo(compNo, GetCheckedStatuses());
                        }
                    }
                    else if (rpc_textBoxRelayTeam.Text != "")
                    {
                        richlist = searchEngine.SearchWithTeamName(rpc_textBoxRelayTeam.Text, rpc_textBoxRelayLeg.Text, statuses);
                    }
                    else if (rpc_textBoxRelayCardNo.Text != "")
                    {
                        int cardNo;
                        if (Int32.TryParse(rpc_textBoxRelayCardNo.Text, out cardNo))
                        {
                            richlist = searchEngine.SearchWithCardNo(cardNo, statuses);
                        }
                    }
                    else if (rpc_textBoxRelayName.Text != "")
                    {
                        richlist = searchEngine.SearchWithName(rpc_textBoxRelayName.Text, statuses);
                    }
                    else if (rpc_checkBoxRelayPenalty.Checked)
                    {
                        richlist = searchEngine.SearchPenalty();
                    }
                    else if (rpc_checkBoxRelayLoan.Checked)
                    {
                        richlist = searchEngine.SearchLoanCards();
                    }
                    else if (statuses.Count > 0)
                    {
                        richlist = searchEngine.SearchWithStatus(statuses);
                    }
                    if(rpc_checkBoxRelayNoPunchData.Checked)
                    {
                        richlist = searchEngine.SearchNoPunchData(richlist);
                    }
                    if (richlist.Any())
                    {
                        if (richlist.Count > 100)
                        {
                            this.Cursor = Cursors.Default;
                            string message = String.Format(GetString("CONFIRM_FILTERS_SET.Text"), richlist.Count);
                            if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                return;
                            }
                            this.Cursor = Cursors.WaitCursor;
                        }
                        richlist.Sort(new SearchResultsComparer());
                        grid.LoadGrid(richlist, localDb);
                    }
#if !DEBUG
                }
                catch (Exception e)
                {
                    Log("DoSearch", e);
                }
                finally
                {
#endif
                    this.Cursor = Cursors.Default;
#if !DEBUG
                }
#endif
            }
        }

        /// <summary>
        /// Does the save for which the change to the write status is made.
        /// </summary>
        private void DoSave()
        {            
#if !DEBUG
            try
            {

#endif
            if (!IsRunning)
            {
                return;
            }
            lock (shutdownLockObject)
            {

                this.Cursor = Cursors.WaitCursor;
                string re = grid.Save(new CompetitionDatabase(databaseAddress));
                this.Cursor = Cursors.Default;
                if (re != "")
                {
                    Utilities.OkMessageBox(re, MessageBoxIcon.Information);
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                Log("Save", e);
            }
#endif   
        }

        /// <summary>
        /// Shows results for selected method.
        /// </summary>
        private void DoShowResultsDialog()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                RepairControlCommon.ShowResults(grid, langProvider, localDb, databaseAddress, false);
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("DoShowResultsDialog", e);
            }
#endif

        }

        /// <summary>
        /// Shows dialog for team of selected row,
        /// </summary>
        private void DoShowTeamDialog()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                RelayPerson personInRow = grid.GetRelayPerson();
                if (personInRow != null)
                {
                    TeamForm tForm = new TeamForm(personInRow, localDb, langProvider, this, databaseAddress);
                    langProvider.ChangeLanguage(tForm);
                    tForm.ShowDialog();

                    if (tForm.ModifiedContent)
                    {
                        ClearGrid();
                    }
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("DoShowTeamDialog", e);
            }
#endif
        }

        /// <summary>
        /// Shows dialog for changing close for the selected competitor.
        /// </summary>
        private void DoShowChangeCloseDialog()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning)
            {
                return;
            }
            lock (shutdownLockObject)
            {                
                CloseChangeForm ccForm = new CloseChangeForm(databaseAddress, localDb, langProvider, this);
                langProvider.ChangeLanguage(ccForm);
                ccForm.ShowDialog();
                if (ccForm.ModifiedContent)
                {
                    ClearGrid();
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("DoShowChangeCloseDialog", e);
            }
#endif
        }
        
        /// <summary>
        /// Does the reading of competitors results from log.
        /// </summary>
        private void DoReadResultsFromLog()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }

            lock (shutdownLockObject)
            {
                RepairControlCommon.ReadResultsFromLog(grid, langProvider, localDb,
                    BadgeType == EmitControl.BadgeTypes.SportIdent);
            }

#if !DEBUG
            }
            catch (Exception e)
            {
                Log("ReadResultsFromLog", e);
            }
#endif
        }

        /// <summary>
        /// Prints the punching details for the selected competitor.
        /// </summary>
        public void PrintPunches()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintPunches(grid, localDb, langProvider, IncludeOutsidersInResults);
                this.Cursor = Cursors.Default;
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Log("PrintPunches", e);
            }
#endif
        }

        /// <summary>
        /// Prints competitor's information to separate papers that should be provided
        /// with a map.
        /// </summary>
        /// <param name="competitor"></param>
        /// <param name="category"></param>
        /// <param name="course"></param>
        public void PrintCompetitorDetails(Person competitor, string category, string course, RelayPerson relayPerson)
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintCompetitorDetails(competitor, category, course,
                    langProvider, localDb, relayPerson);
                this.Cursor = Cursors.Default;
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Log("PrintCompetitorDetails", e);
            }
#endif
        }

        /// <summary>
        /// Prints spikes involving emit reading for the given course or category
        /// </summary>
        /// <param name="courseId">Course id it should be zero if category is given</param>
        /// <param name="cat"> Category if it has been given. Otherwise null</param>
        public void PrintEmitSpikes(int courseId, Category cat)
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                this.Cursor = Cursors.WaitCursor;
                if (cat == null)
                {
                    RepairControlCommon.PrintEmitSpikes(courseId, databaseAddress, langProvider, localDb);
                }
                else
                {
                    RepairControlCommon.PrintEmitSpikes(cat, databaseAddress, langProvider, localDb);
                }
                this.Cursor = Cursors.Default;
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Log("PrintEmitSpikes", e);
            }
#endif
        }

        /// <summary>
        /// Prints the split times for all competitors.
        /// </summary>
        public void PrintSplitTimes()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }

            lock (shutdownLockObject)
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintSplitTimes(grid, localDb, databaseAddress, 
                    langProvider, false, true);                
                this.Cursor = Cursors.Default;
           }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Log("PrintSplitTimes", e);
            }
#endif
        }
        /// <summary>
        /// Shows dialog for finish time
        /// </summary>
        /// <param name="enteredTime">Time entered to dialog</param>
        /// <param name="checkingStatus">Checking status entered to dialog</param>
        /// <param name="db"> Database where finish time is stored</param>
        /// <returns>Returns TRUE if OK was pressed</returns>
        public bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            enteredTime = TimeSpan.MinValue;
            checkingStatus = 0;
            db = null;

            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return false;
            }

            lock (shutdownLockObject)
            {
#if !DEBUG
            try
            {
#endif
                FinishTimeForm ftf = new FinishTimeForm(langProvider);
                langProvider.ChangeLanguage(ftf);
                if (ftf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    enteredTime = ftf.EnteredTime;
                    checkingStatus = ftf.SelectedStatus;
                    db = new CompetitionDatabase(databaseAddress, false);
                    return true;
                }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Log("GetFinishTime", e);
            }
#endif
            }
            return false;
        }

        /// <summary>
        /// Recalculates results for finished competitors also
        /// </summary>
        private void DoRecalculatobriRio()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null || grid.RowsCount < 2)
            {
                return;
            }
            lock (shutdownLockObject)
            {
                this.Cursor = Cursors.WaitCursor;
                bool error;
                string re = grid.RecalculatobriRio(out error);
                this.Cursor = Cursors.Default;
                if (error)
                {
                    Utilities.OkMessageBox("Error: " + re, MessageBoxIcon.Error);
                }
                else if (re != "")
                {
                    Utilities.OkMessageBox(GetString("RECALCULATE_FINISHED.Text") + re, MessageBoxIcon.Information);
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("DoRecalculatobriRio", e);
            }
#endif
        }

        /// <summary>
        /// Changes start times for all competitors according to the entered times in client.
        /// </summary>
        private void DoChangeStartTimeForAll()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null)
            {
                return;
            }

            lock (shutdownLockObject)
            {
                RepairControlCommon.ChangeStartTimeForAll(grid, localDb, langProvider,
                    databaseAddress, this.Cursor);
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + e.Message, MessageBoxIcon.Error);
                Log("DoChangeStartTimeForAll", e);
            }
#endif
        }

        /// <summary>
        /// Changes start times for competitors in the category which the selected competitor in grid is.
        /// </summary>
        private void DoChangeStartTimeForCategory()
        {
#if !DEBUG
            try
            {
#endif
            if (!IsRunning || grid == null)
            {
                return;
            }

            lock (shutdownLockObject)
            {
                Category cat = grid.GetCategory();
                if (cat != null)
                {
                    RepairControlCommon.ChangeCategoryStartTime(cat, grid, langProvider,
                        databaseAddress, this.Cursor);
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + e.Message, MessageBoxIcon.Error);
                Log("DoChangeStartTimeForAll", e);
            }
#endif
        }

        /// <summary>
        /// Logs
        /// </summary>
        /// <param name="ex"></param>
        private void Log(string method, Exception ex) //Log calling for short.
        {
            FireLog("RelayRepairControl::" + method + "(): " + ex.Message);
        }

        #region CreateInstances
        /// <summary>
        /// Creates a grid for starting list.
        /// </summary>
        public void CreateGrid()
        {
            if (grid == null)
            {
                grid = new RelayRepairGrid(this.rpc_panelRelayGrid, this.rpc_tableLayoutRelayPanelGrid, langProvider, this, this);
            }
        }

        #endregion
        #region ClearMethods

        /// <summary>
        /// Clears all data that is results from competitors by recreating the grid UI object.
        /// </summary>
        private void ClearGrid()
        {
            if (InvokeRequired)
            {
                Invoke(new DoClearGrid(ClearGrid));
                return;
            }

#if !DEBUG
            try
            {
#endif
            if (grid != null)
            {
                grid.ClearGrid();
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("ClearGrid", e);
            }
#endif
        }

        /// <summary>
        /// Clears search UI component.
        /// </summary>
        private void ClearUI(bool shutDownCleanup)
        {
            if (InvokeRequired)
            {
                Invoke(new DoClearUI(ClearUI), shutDownCleanup);
                return;
            }
            if (shutDownCleanup)
            {
                rpc_comboBoxRelayCategory.Items.Clear();
            }
            
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxRelayLoan.Checked = false;
            rpc_checkBoxRelayPenalty.Checked = false;
            rpc_checkBoxRelayNoPunchData.Checked = false;
            UncheckStatuses();
        }

        #endregion
        #region Properties

        public bool IncludeOutsidersInResults
        {
            get;
            set;
        }

        /// <summary>
        /// Property to indicate if this instance is running.
        /// This is required especially when threads are involved and
        /// running instance must not stall due to events, still appearing
        /// for this instance due to recently started threads.
        /// </summary>
        public bool IsRunning
        {
            get;
            private set;
        }
        /// <summary>        
        /// Tells whether writes from card reader calls this gui            
        /// </summary>
        public bool ReadCards
        {
            get;
            set;
        }
        /// <summary>
        /// Port number used by card reader  
        /// </summary>
        public short ComPort
        {
            get;
            set;
        }
        /// <summary>
        /// True indicates using of emit reader
        /// </summary>
        public bool Emit
        {
            get;
            set;
        }

         /// <summary>
        /// Property for getting the baudRate when using SPORTIdent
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

        #region LanguageEventHandling

        /// <summary>
        /// Sets language provider that defines language in use.
        /// </summary>
        /// <param name="langProvider"></param>
        public void SetLanguage(ILanguageProvider langProvider)
        {
            this.langProvider = langProvider;
            //Update all text to current language
            LoadStatusTexts();
            LoadFunctions();
            if (grid != null)
            {
                grid.LanguageChanged(langProvider);
            }
        }

        #endregion                

        #endregion



        #region Control methods

        private void LoadCategoriesToCombo()
        {
            if (InvokeRequired)
            {
                Invoke(new DoLoadCategoriesToCombo(LoadCategoriesToCombo));
                return;
            }
            if (localDb != null)
            {
                //Categories
                this.rpc_comboBoxRelayCategory.Items.Clear();
                if (localDb.categories != null)
                {
                    foreach (Category cat in localDb.categories.Values)
                    {
                        this.rpc_comboBoxRelayCategory.Items.Add(cat.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Handles Category combobox enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_comboBoxRelayCategory_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayCategory);
        }

        /// <summary>
        /// Handles Category combobox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_comboBoxRelayCategory_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayCategory);
        }

        /// <summary>
        /// Handles category combobox key press event - Enter key invokes search.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_comboBoxRelayCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxRelayCategory_TextChanged(null, null);
            }
        }

        /// <summary>
        /// Handles Category combobox text change event by clearing other search 
        /// fields if category was entered as criteria.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_comboBoxRelayCategory_TextChanged(object sender, EventArgs e)
        {
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxRelayPenalty.Checked = false;
            rpc_checkBoxRelayLoan.Checked = false;
        }
        /// <summary>
        /// Handles participant number textbox enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCompNo_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayCompNo);
        }

        /// <summary>
        /// Handles participant number textbox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCompNo_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayCompNo);
        }


        /// <summary>
        /// Handles participant number textbox keydown event by invoking search or clearing 
        /// other search fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxRelayCategory.Text = "";
                rpc_textBoxRelayTeam.Text = "";
                rpc_textBoxRelayLeg.Text = "";
                rpc_textBoxRelayCardNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        /// <summary>
        /// Handles participant number textbox key press event by ignoring non-number keys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Handles text box enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpd_textBoxRelayTeam_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayTeam);
        }

        /// <summary>
        /// Handles team name textbox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpd_textBoxRelayTeam_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayTeam);
        }

        /// <summary>
        /// Handles team name textbox keydown event by invoking search 
        /// and clearing other search fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpd_textBoxRelayTeam_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxRelayCategory.Text = "";
                rpc_textBoxRelayCompNo.Text = "";
                rpc_textBoxRelayCardNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        /// <summary>
        /// Handles leg textbox enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayLeg_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayLeg);
        }

        /// <summary>
        /// Handles leg textbox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayLeg_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayLeg);
        }

        /// <summary>
        /// Handles leg textbox keydown event by invoking search 
        /// and clearing other search fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayLeg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_textBoxRelayCompNo.Text = "";
                rpc_textBoxRelayCardNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        /// <summary>
        /// Handles leg textbox key press event by ignoring non-number keys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayLeg_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Handles card number textbox enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCardNo_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayCardNo);
        }

        /// <summary>
        /// Handles card number textbox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCardNo_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayCardNo);
        }

        /// <summary>
        /// Handles card number textbox keydown event by invoking search 
        /// and clearing other search fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxRelayCategory.Text = "";
                rpc_textBoxRelayTeam.Text = "";
                rpc_textBoxRelayLeg.Text = "";
                rpc_textBoxRelayCompNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        /// <summary>
        /// Handles card number textbox key press event by ignoring non-number keys.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Handles competitor name textbox enter event - focus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayName_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayName);
        }

        /// <summary>
        /// Handles competitor name textbox leave event - unfocus label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayName_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayName);
        }

        /// <summary>
        /// Handles competitor name textbox keydown event by starting search 
        /// and clearing other search fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_textBoxRelayName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_comboBoxRelayCategory.Text = "";
                rpc_textBoxRelayCompNo.Text = "";
                rpc_textBoxRelayTeam.Text = "";
                rpc_textBoxRelayLeg.Text = "";
                rpc_textBoxRelayCardNo.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        private void rpc_checkBoxRelayPenalty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles penalty checkbox check change event by checking 
        /// that Loan checkbox is not checked and clearing 
        /// other search fields as well as check-checkboxes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_checkBoxRelayPenalty_CheckedChanged(object sender, EventArgs e)
        {
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            UncheckStatuses();
            if (rpc_checkBoxRelayPenalty.Checked)
            {
                rpc_checkBoxRelayLoan.Checked = false;
            }
        }

        private void rpc_checkBoxRelayLoan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles Loan checkbox check change event by checking 
        /// that Penalty checkbox is not cehcked and clearing 
        /// other search fields as well as check-checkboxes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_checkBoxRelayLoan_CheckedChanged(object sender, EventArgs e)
        {
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            UncheckStatuses();
            if (rpc_checkBoxRelayLoan.Checked)
            {
                rpc_checkBoxRelayPenalty.Checked = false;
            }
        }

        private void LoadStatusTexts()
        {
            //Statuses
            rpc_checkedListBoxRelayStatus.Items.Clear();

            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_ACCEPTED.Text"), (int)Person.PersonStatus.Checked));
            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), (int)Person.PersonStatus.ToBeChecked));
            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_DISQUALIFIED.Text"), (int)Person.PersonStatus.Disqualified));
            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_DNF.Text"), (int)Person.PersonStatus.DNF));
            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_DNS.Text"), (int)Person.PersonStatus.DNS));
            rpc_checkedListBoxRelayStatus.Items.Add(
                new SearchListBoxItem(GetString("STATUS_OPEN.Text"), (int)Person.PersonStatus.NoTimingYet));
        }
        private List<int> GetCheckedStatuses()
        {
            List<int> ret = new List<int>();
            foreach (SearchListBoxItem sti in rpc_checkedListBoxRelayStatus.CheckedItems)
            {
                ret.Add(sti.Status);
            }
            return ret;
        }

        private void UncheckStatuses()
        {
            for (int i = 0; i < rpc_checkedListBoxRelayStatus.Items.Count; i++)
            {
                rpc_checkedListBoxRelayStatus.SetItemChecked(i, false);
            }
        }

        private void LoadFunctions()
        {
            //Function combobox
            rpc_comboBoxRelayFunction.Items.Clear();
            rpc_comboBoxRelayFunction.Items.Add(GetString("RECALCULATE_RESULTS.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("READ_RESULTS_FROM_LOG.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("CHANGE_ALL_STARTTIMES.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("CHANGE_CATEGORY_STARTTIME.Text"));

            rpc_comboBoxRelayFunction.SelectedIndex = 0;
        }

        /// <summary>
        /// Handles search button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelaySearch_Click(object sender, EventArgs e)
        {
            DoSearch();
        }

        /// <summary>
        /// Handles clear button's click event by clearing search UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelayClear_Click(object sender, EventArgs e)
        {
            ClearUI(false);
            ClearGrid();
        }

        /// <summary>
        /// Handles Results button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelayShowResults_Click(object sender, EventArgs e)
        {
            DoShowResultsDialog();
        }

        /// <summary>
        /// Handles Team button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelayTeamInfo_Click(object sender, EventArgs e)
        {
            DoShowTeamDialog();
        }

        /// <summary>
        /// Handles Close/Change button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelayCloseChange_Click(object sender, EventArgs e)
        {
            DoShowChangeCloseDialog();
        }

        /// <summary>
        /// Handles Execute button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelayExecute_Click(object sender, EventArgs e)
        {
            if (rpc_comboBoxRelayFunction.SelectedIndex == FUNCTION_RECALCULATE_RESULTS)
            {
                DoRecalculatobriRio();
            }
            else if (rpc_comboBoxRelayFunction.SelectedIndex == FUNCTION_READ_FROM_LOG)
            {
                DoReadResultsFromLog();
            }
            else if (rpc_comboBoxRelayFunction.SelectedIndex == FUNCTION_CHANGE_ALL_STARTTIMES)
            {
                DoChangeStartTimeForAll();
            }
            else if (rpc_comboBoxRelayFunction.SelectedIndex == FUNCTION_CHANGE_CATEGORY_STARTTIME)
            {
                DoChangeStartTimeForCategory();
            }
        }

        /// <summary>
        /// Handles Save button's click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rpc_buttonRelaySave_Click(object sender, EventArgs e)
        {
            DoSave();
        }

        #endregion

        #region Logging/Errorhandling

        /// <summary>
        /// Fires log event based on event args object.
        /// </summary>
        /// <param name="message"></param>
        public void FireLog(string message)
        {
            FireLog(new RepairEventArgs("RelayRepairControl::" + message));
        }

        /// <summary>
        /// Fires log event based on event args object.
        /// </summary>
        /// <param name="args"></param>
        private void FireLog(RepairEventArgs args)
        {
            lock (logLockObject)
            {
                try
                {
                    LogEvent(this, args);
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }

        #endregion
        /// <summary>
        /// Method for getting strings for print purposes as well as text for radiobuttons 
        /// from language engine
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetString(string name)
        {
            if (langProvider == null)
            {
                return "";
            }
            return langProvider.GetString(name);
        }

        #region Card Reader

        /// <summary>
        /// Starts card reader.
        /// </summary>
        private void StartCardReading()
        {
            if(!ReadCards)
            {
                return;
            }
#if !DEBUG
            try
            {
#endif
            if (Emit)
            {
                PrepareCardReader();
                bool status = StartReader();
                if (!status)                
                {
                    Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                }
            }
            else
            {
                siHandler = new Handler(ParentForm, new Handler.SIErrorEvent(siError),
                   new Handler.SINewDataEvent(siNewData), "", BaudRate);
                siHandler.SetComport(ComPort);
                if (!siHandler.Start())
                {
                    Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error);
                }
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("StartCardReading", e);
            }
#endif
        }

        /// <summary>
        /// Stops card reader.
        /// </summary>
        private void StopCardReading()
        {
            if (!ReadCards)
            {
                return;
            }
#if !DEBUG
            try
            {
#endif
            if (Emit)
            {
                StopReader();
            }
            else
            {
                siHandler.Stop();
            }
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("StopCardReading ", e);
            }
#endif
        }

        private void PrepareCardReader()
        {
            emitReader = new EmitControl();
            emitReader.BadgeType = BadgeType;
            emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(CardRead);
            emitReader.LogProvider = this;
            emitReader.Mode = EmitControl.ReadModes.UsingComPort;
            emitReader.PortNumber = ComPort;
        }
        private bool StartReader()
        {
            return emitReader.Start();
        }
        private void StopReader()
        {
            emitReader.Stop();
        }

        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EmitControl.CardReadEventHandler(CardRead), sender, e);
                return;
            }
            if (!IsRunning || grid == null)
            {
                return;
            }
#if !DEBUG
            try
            {
#endif
            if (grid.CardRead(Convert.ToInt32(e.BadgeData)))
            {
                Console.Beep(600, 150);
            }
#if !DEBUG
            }
            catch (Exception ex)
            {
                Log("CardRead", ex);
            }
#endif
        }

        private void siError(string no, string desc)
        {
            FireLog("siError() : " + no + " " + desc);
        }

        private void siNewData(SPORTidentReader.SPORTidentData siData)
        {
            if (!IsRunning || grid == null)
            {
                return;
            }
#if !DEBUG
            try
            {
#endif
            Console.Beep(600, 150);
#if !DEBUG
            }
            catch (Exception e)
            {
                Log("siNewData", e);
            }
#endif
        }

        #endregion

        /// <summary>
        /// Processes some command keys like ctrl + S for saving.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.S | Keys.Control))
            {
                DoSave();
                return true;
            }
            else if (keyData == Keys.F3)
            {
                if (grid != null)
                {
                    grid.F3();
                }
            }
            else if (keyData == Keys.F4)
            {
                if (grid != null)
                {
                    grid.F4();
                }
            }
            else if (keyData == Keys.F5)
            {
                if (grid != null)
                {
                    grid.F5();
                }
            }
            else if (keyData == Keys.F6)
            {
                if (grid != null)
                {
                    grid.F6();
                }
            }
            else if (keyData == Keys.F7)
            {
                if (grid != null)
                {
                    grid.F7();
                }
            }
            else if (keyData == Keys.F8)
            {
                if (grid != null)
                {
                    grid.F8();
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void UpdateBackColor()
        {            
            this.BackColor = backColor;
            Color c = backColor;
            if (backColor == SystemColors.Control)
            {
                c = Color.White;
            }
            this.rpc_comboBoxRelayCategory.BackColor = c;
            this.rpc_textBoxRelayCompNo.BackColor = c;
            this.rpc_textBoxRelayTeam.BackColor = c;
            this.rpc_textBoxRelayLeg.BackColor = c;
            this.rpc_textBoxRelayCardNo.BackColor = c;
            this.rpc_textBoxRelayName.BackColor = c;
            rpc_checkedListBoxRelayStatus.BackColor = c;
        }

        private void UpdateTextColor()
        {         
            rpc_checkedListBoxRelayStatus.ForeColor = textColor;
            rpc_groupBoxRelaySearch.ForeColor = textColor;
            rpc_comboBoxRelayCategory.ForeColor = textColor;
            rpc_textBoxRelayCompNo.ForeColor = textColor;
            rpc_textBoxRelayTeam.ForeColor = textColor;
            rpc_textBoxRelayLeg.ForeColor = textColor;
            rpc_textBoxRelayCardNo.ForeColor = textColor;
            rpc_textBoxRelayName.ForeColor = textColor;
            rpc_buttonRelaySearch.ForeColor = Color.Black;
            if (rpc_buttonRelaySearch.BackColor != SystemColors.Control)
            {
                rpc_buttonRelaySearch.BackColor = SystemColors.Control;
            }
            rpc_buttonRelayShowResults.ForeColor = Color.Black;
            if (rpc_buttonRelayShowResults.BackColor != SystemColors.Control)
            {
                rpc_buttonRelayShowResults.BackColor = SystemColors.Control;
            }
            rpc_buttonRelaySave.ForeColor = Color.White;
            rpc_buttonRelaySave.BackColor = Color.Red;
            rpc_buttonRelayTeamInfo.ForeColor = Color.Black;
            if (rpc_buttonRelayTeamInfo.BackColor != SystemColors.Control)
            {
                rpc_buttonRelayTeamInfo.BackColor = SystemColors.Control;
            }
            rpc_buttonRelayClear.ForeColor = Color.Black;
            if (rpc_buttonRelayClear.BackColor != SystemColors.Control)
            {
                rpc_buttonRelayClear.BackColor = SystemColors.Control;
            }
            rpc_buttonRelayCloseChange.ForeColor = Color.Black;
            if (rpc_buttonRelayCloseChange.BackColor != SystemColors.Control)
            {
                rpc_buttonRelayCloseChange.BackColor = SystemColors.Control;
            }
            rpc_buttonRelayExecute.ForeColor = Color.Black;
            if (rpc_buttonRelayExecute.BackColor != SystemColors.Control)
            {
                rpc_buttonRelayExecute.BackColor = SystemColors.Control;
            }
        }
        
    }

}
