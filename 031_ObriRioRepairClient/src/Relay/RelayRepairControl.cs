/*
 * Lets staff search relay runners through SearchEngine, load the matches into a RelayRepairGrid,
 * edit and save them, and run repair functions chosen from a combo box. TurnClientOn stores the
 * competition data and database address, builds the search engine, creates the grid, fills the
 * category list and starts card reading; TurnClientOff stops reading and clears that state. Most
 * actions take the static shutdownLockObject, so a search, save or dialog cannot overlap a
 * shutdown or a database swap. Cards from an Emit unit or a SPORTident handler both end in
 * CardRead, which runs on the UI thread and drops a repeat of the same card within five seconds.
 * Typing in one search field clears the others, and DoSearch uses the first filled criterion in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using ObriRio.DataAccessLayer;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;

namespace ObriRio.RepairClient.Relay
{
    /// <summary>
    /// Repair client user control for relay competitions.
    /// </summary>
    /// <see cref="RepairForm"/>
    /// <seealso cref="System.Windows.Forms.UserControl" />
    /// <seealso cref="ObriRio.UtilityClasses.ILogProvider" />
    public class RelayRepairControl : UserControl, ILogProvider
    {
        /// <summary>
        /// Shutdown lock object
        /// </summary>
        public static object shutdownLockObject = new object();

        /// <summary>
        /// The language provider
        /// </summary>
        private ILanguageProvider langProvider;

        /// <summary>
        /// The background color
        /// </summary>
        private Color backColor = SystemColors.Control;
        /// <summary>
        /// The curent text color
        /// </summary>
        private Color textColor = Color.Black;

        /// <summary>
        /// The local database
        /// </summary>
        private LocalCompetitionData localDb;
        /// <summary>
        /// The database address
        /// </summary>
        private String databaseAddress;
        /// <summary>
        /// The grid
        /// </summary>
        private RelayRepairGrid grid;
        /// <summary>
        /// The search engine
        /// </summary>
        private SearchEngine searchEngine;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //function indexes
        private const int FUNCTION_RECALCULATE_RESULTS = 1;
        /// <summary>
        /// These values match the positions of the items LoadFunctions adds after the prompt at
        /// index 0, and the same numbers select the action in rpc_buttonRelayExecute_Click, so the
        /// three must stay in step.
        /// </summary>
        private const int FUNCTION_READ_FROM_LOG = 2;
        private const int FUNCTION_CHANGE_ALL_STARTTIMES = 3;
        private const int FUNCTION_CHANGE_CATEGORY_STARTTIME = 4;
        private const int FUNCTION_SWITCH_CARDS = 5;
        private const int FUNCTION_UPDATE_CONTROLPOINT = 6;

        //flags
        /// <summary>
        /// Gets a value indicating whether competition results calculations should include results for outsiders.
        /// </summary>
        /// <value>
        ///   <c>true</c> if results calculations should be calculated to include outsiders results; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeOutsidersInResults { get; set; }
        /// <summary>
        /// Gets a value indicating whether program is running in Active state.<br />
        /// If UI is visible and ready, program is Active.<br />
        /// If Turn clientOn method is called, Active state is turned on.<br />
        /// If Turn ClientOff methos is called, Active state is turned off.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsRunning { get; private set; }
        /// <summary>
        /// Gets or sets a value indicating whether emitted card or si card were read already.<br />
        /// Flag helps card reading wit USB emit unit with delayed callback.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read cards; otherwise, <c>false</c>.
        /// </value>
        public bool ReadCards { get; set; }

        //own reader
        /// <summary>
        /// Gets or sets the COM port for si or emit unit.
        /// </summary>
        /// <value>
        /// The com port.
        /// </value>
        public short ComPort { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether emit unit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if emit; otherwise, <c>false</c>.
        /// </value>
        public bool Emit { get; set; }
        /// <summary>
        /// Gets or sets the baudrate of si unit.
        /// </summary>
        /// <value>
        /// The baudrate of si unit.
        /// </value>
        public String BaudRate { get; set; }
        /// <summary>
        /// Gets or sets the type of the badge.
        /// </summary>
        /// <value>
        /// The type of the emit badge. - finish time / control point
        /// </value>
        public EmitControl.BadgeTypes BadgeType { get; set; }
        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public Color BackGroundColor
        {
            // Returns the stored color, which can differ from the input boxes' BackColor because
            // UpdateBackColor paints them white for the system control color.
            get { return backColor; }
            set
            {
                // The field is stored first because UpdateBackColor reads the field, not the
                // incoming value.
                backColor = value;
                // Repaints at once, so a color change takes effect even while the client is
                // running.
                UpdateBackColor();
            }
        }
        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        public Color TextColor
        {
            // Returns the stored color; the buttons do not use it, because UpdateTextColor forces
            // their own colors.
            get { return textColor; }
            set
            {
                // Stored before the update for the same reason as the background color:
                // UpdateTextColor reads the field.
                textColor = value;
                // Recolors the search inputs and group box at once and resets the buttons to their
                // fixed colors.
                UpdateTextColor();
            }
        }

        //logging
        /// <summary>
        /// Logs the lock object
        /// </summary>
        private object logLockObject = new object();
        /// <summary>
        /// Occurs when [log event] happens.
        /// </summary>
        public event RepairEventHandler LogEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayRepairControl"/> class.
        /// </summary>
        public RelayRepairControl()
        {
            // Only builds the controls; no database, grid or card reader exists until TurnClientOn
            // is called.
            InitializeComponent();
        }
        #region Helpers
        /// <summary>
        /// Reports whether a new LocalCompetitionData belongs to another competition than the one
        /// held now; any exception from the comparison is logged and counts as false, so the caller
        /// takes the lighter update path.
        /// </summary>
        private Boolean NeedFullRestart(LocalCompetitionData localDb)
        {
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // With no current database there is nothing to restart, so the first database
                // handed in never counts as a different competition.
                if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb)) return true;
            }
            catch (Exception ex) { Log("NeedFullRestart", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
            return false;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Updates the local database connection.
        /// </summary>
        /// <param name="localDb">The new local database.</param>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            // Ignored while stopped, because TurnClientOn will take the new data directly when the
            // client is started.
            if (!IsRunning) return;
            // A different competition needs a full stop and start, so the grid, category list and
            // card reader are rebuilt for it.
            if (NeedFullRestart(localDb))
            {
                // The address is copied under the lock because TurnClientOff blanks
                // databaseAddress; the copy is what reconnects the new competition.
                var content = "";
                Monitor.Enter(RelayRepairControl.shutdownLockObject);
                try { content = databaseAddress; }
                catch { }
                finally
                {
                    Monitor.Exit(RelayRepairControl.shutdownLockObject);
                }
                // Passing true clears the grid too, so no rows of the old competition stay on
                // screen.
                this.TurnClientOff(true);
                // TurnClientOn returns at once while IsRunning is true, so it must come after
                // TurnClientOff has reset that flag.
                this.TurnClientOn(localDb, content);
            }
            else
            {
                // Same competition: only the data object changes, and the lock keeps a running
                // search from seeing the swap halfway.
                Monitor.Enter(RelayRepairControl.shutdownLockObject);
                try
                {
                    //new category added while Repair is running: just update the local database object
                    this.localDb = localDb;
                    // SearchEngine is built from the data object, so it has to be rebuilt or
                    // searches would keep using the old categories.
                    searchEngine = new SearchEngine(this.databaseAddress, this.localDb);
                }
                catch { }
                finally
                {
                    Monitor.Exit(RelayRepairControl.shutdownLockObject);
                }
            }
        }
        /// <summary>
        /// Turns the client on.
        /// </summary>
        /// <param name="localDb">The local database.</param>
        /// <param name="databaseAddress">The database address and type.</param>
        /// <returns>Error message, if database could not be initialized.</returns>
        public String TurnClientOn(LocalCompetitionData localDb, String databaseAddress)
        {
            // A second call while running changes nothing; every path shown returns an empty
            // string.
            if (IsRunning) return "";
            this.localDb = localDb;
            this.databaseAddress = databaseAddress;
            // The search engine is created before IsRunning turns true, so DoSearch never sees a
            // running client without one.
            searchEngine = new SearchEngine(this.databaseAddress, this.localDb);
            IsRunning = true;
            // CreateGrid builds the grid only the first time; later starts reuse the same grid
            // object.
            CreateGrid();
            LoadCategoriesToCombo();
            // Card reading starts last, after the grid exists, because CardRead hands card numbers
            // to the grid.
            StartCardReading();
            return "";
        }
        /// <summary>
        /// Turns the client off.
        /// </summary>
        /// <param name="userShutdown">if set to <c>true</c> [user shutdown].</param>
        
        public void TurnClientOff(Boolean userShutdown)
        {
            // Stopping twice does nothing, which UpdateLocalDatabase relies on when it restarts
            // the client.
            if (!IsRunning) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The reader stops first so that no card event arrives while the data it needs is
                // being removed.
                StopCardReading();
                IsRunning = false;
                // The grid is cleared only for a user shutdown; the grid object itself is kept for
                // the next TurnClientOn.
                if (userShutdown) ClearGrid();
                // With localDb null and the address blank, DoSearch returns at its guard until the
                // client is started again.
                localDb = null;
                databaseAddress = "";
                // True also empties the category list, since the next start may load another
                // competition.
                ClearUI(true);
                searchEngine = null;
            }
            catch (Exception ex) { Log("TurnClientOff", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #endregion
        #region Searching and button events
        /// <summary>
        /// Searches the competitors.
        /// </summary>
        private void DoSearch()
        {
            // The grid is emptied before any check, so a failed, cancelled or empty search never
            // leaves old rows on screen.
            ClearGrid();
            // Any missing piece of running state ends the search silently with the grid already
            // empty.
            if (localDb == null || databaseAddress == "" || grid == null || searchEngine == null) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Read once here and passed to most searches, so status checkboxes narrow the
                // category, number, team, card, name and team-status searches alike.
                var statuses = GetCheckedStatuses();
                List<RelayPerson> resultSet = new List<RelayPerson>();

                //NOTE: notice that the following order determines preference order, if user sets multiple fields for search 
                if (rpc_checkBoxTeamStatus.Checked)
                {
                    // Team status wins over every text field; its checkbox handler also clears
                    // most of them.
                    resultSet = searchEngine.SearchWithTeamStatus(statuses);
                }
                else if (rpc_comboBoxRelayCategory.Text != "")
                {
                    // The leg text is passed along, so a category plus leg 2 narrows the search to
                    // second-leg runners.
                    resultSet = searchEngine.SearchWithCategory(rpc_comboBoxRelayCategory.Text, rpc_textBoxRelayLeg.Text, statuses);
                }
                else if (rpc_textBoxRelayCompNo.Text != "")
                {
                    // A number that does not parse leaves the result empty and does not fall
                    // through to the later criteria; for example "12a" returns no rows even if a
                    // name is filled in.
                    int no = 0;
                    if (int.TryParse(rpc_textBoxRelayCompNo.Text, out no)) resultSet = searchEngine.SearchWithTeamCompNo(no, rpc_textBoxRelayLeg.Text, statuses);
                }
                else if (rpc_textBoxRelayTeam.Text != "")
                {
                    resultSet = searchEngine.SearchWithTeamName(rpc_textBoxRelayTeam.Text, rpc_textBoxRelayLeg.Text, statuses);
                }
                else if (rpc_textBoxRelayCardNo.Text != "")
                {
                    // Same rule as the team number: a card field that does not parse gives no rows
                    // rather than trying the name.
                    int no = 0;
                    if (int.TryParse(rpc_textBoxRelayCardNo.Text, out no)) resultSet = searchEngine.SearchWithCardNo(no, statuses);
                }
                else if (rpc_textBoxRelayName.Text != "")
                {
                    resultSet = searchEngine.SearchWithName(rpc_textBoxRelayName.Text, statuses);
                }
                //NOTE: in the old client, all of the following had to be also checked : statuschecks are done from query level
                else if (rpc_checkBoxRelayPenalty.Checked)
                {
                    // Penalty and loan searches take no statuses or leg; their checkbox handlers
                    // clear those fields anyway.
                    resultSet = searchEngine.SearchPenalty();
                }
                else if (rpc_checkBoxRelayLoan.Checked)
                {
                    resultSet = searchEngine.SearchLoanCards();
                }
                else if (statuses.Count > 0)
                {
                    // Statuses alone are used only when no other criterion is set, and the leg
                    // text still narrows them.
                    resultSet = searchEngine.SearchWithStatus(statuses, rpc_textBoxRelayLeg.Text);
                }

                //now, we have matching search results.
                //Only thing left is to optionally remove those with any punch data
                if (rpc_checkBoxRelayNoPunchData.Checked)
                {
                    // The no-punch filter runs on whatever set the chosen criterion produced,
                    // including an empty one.
                    resultSet = searchEngine.SearchNoPunchData(resultSet);
                }

                //if items, confirm search and insert grid items
                if (resultSet.Any())
                {
                    // Over 100 rows asks for confirmation; the cursor is reset first so the
                    // question is not shown under a wait cursor.
                    if (resultSet.Count > 100)
                    {
                        this.Cursor = Cursors.Default;
                        // Answering No leaves the grid empty; the finally block still resets the
                        // cursor and releases the lock.
                        if (Utilities.MessageBox(string.Format(GetString("CONFIRM_FILTERS_SET.Text"), resultSet.Count), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) return;
                        this.Cursor = Cursors.WaitCursor;
                    }
                    var comparer = new SearchResultsComparer();
                    // Results are sorted with SearchResultsComparer before loading, so the row
                    // order does not depend on which search produced them.
                    resultSet.Sort(comparer);
                    // The grid receives localDb along with the rows, so it works with the same
                    // competition data as the search.
                    grid.LoadGrid(resultSet, localDb);
                }
            }
            catch (Exception ex) { Log("DoSearch", ex); }
            finally
            {
                this.Cursor = Cursors.Default;
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Confirms the card number will be zeroed.
        /// </summary>
        /// <returns>True if user confirmed zeroing number</returns>
        private Boolean ConfirmCardWillBeZeroed()
        {
            // Passed to grid.Save as a callback; true only when the user answers Yes, any other
            // answer counts as refusal.
            return Utilities.MessageBox(GetString("CONFIRM_CARD_WILL_BE_ZEROED.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes;
        }
        /// <summary>
        /// Saves all modified editable items of currently visible search result set.
        /// </summary>
        private void DoSave()
        {
            // Saving needs a running client, since it uses the current database address.
            if (!IsRunning) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // A new CompetitionDatabase is made for each save; grid.Save returns a message,
                // empty when there is nothing to report.
                var item = grid.Save(new CompetitionDatabase(databaseAddress), ConfirmCardWillBeZeroed);
                this.Cursor = Cursors.Default;
                if (item != "") Utilities.OkMessageBox(item, MessageBoxIcon.Information);
                // False keeps the category list, and focus goes to the team number field, ready
                // for the next entry.
                ClearUI(false);
                rpc_textBoxRelayCompNo.Focus();
            }
            catch (Exception ex)
            {
                // Any exception during the save is shown to the user as a lost database connection
                // and also logged.
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                Log("Save", ex);
            }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #region Show results from unknown categories
        /// <summary>
        /// Shows the results dialog.
        /// </summary>
        private void DoShowResultsDialog()
        {
            if (!IsRunning) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The grid, language provider, competition data and address are handed to the
                // shared helper, which does the rest.
                RepairControlCommon.ShowResults(grid, langProvider, localDb, databaseAddress, false);
            }
            catch (Exception ex) { Log("DoShowResultsDialog", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #endregion
        #region Team info dialog
        /// <summary>
        /// Shows the team dialog.
        /// </summary>
        private void DoShowTeamDialog()
        {
            if (!IsRunning) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // When the grid returns no person, no dialog opens and nothing else happens.
                var relayPerson = grid.GetRelayPerson();
                if (relayPerson != null)
                {
                    // The dialog gets this control along with the data and address it may change.
                    var dlg = new TeamForm(relayPerson, localDb, langProvider, this, databaseAddress);
                    langProvider.ChangeLanguage(dlg);
                    dlg.ShowDialog();
                    // After a change made in the dialog the grid is cleared, so rows loaded before
                    // the change are no longer on screen.
                    if (dlg.ModifiedContent) { ClearGrid(); }
                }
            }
            catch (Exception ex) { Log("DoShowTeamDialog", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #endregion
        #region Change / close dialog
        /// <summary>
        /// Shows the change close dialog.
        /// </summary>
        private void DoShowChangeCloseDialog()
        {
            if (!IsRunning) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The dialog works from the database address and competition data, not from the
                // grid's current rows.
                var dlg = new CloseChangeForm(databaseAddress, localDb, langProvider, this);
                langProvider.ChangeLanguage(dlg);
                dlg.ShowDialog();
                // Same rule as the team dialog: changed content clears the grid and the user
                // searches again.
                if (dlg.ModifiedContent) { ClearGrid(); }
            }
            catch (Exception ex) { Log("DoShowChangeCloseDialog", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #endregion
        #endregion
        #region Functions
        /// <summary>
        /// Reads the results from log.
        /// </summary>
        private void DoReadResultsFromLog()
        {
            // Runs only with at least two grid rows; with fewer the function selection does
            // nothing.
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The badge type decides the last argument: true only when the reader is set to
                // finish time badges.
                RepairControlCommon.ReadResultsFromLog(grid, langProvider, localDb, this.BadgeType == EmitControl.BadgeTypes.Emitag);
            }
            catch (Exception ex) { Log("ReadResultsFromLog", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Prints the punches of null or one category.
        /// </summary>
        public void PrintPunches()
        {
            // Shares the two-row guard, so printing with an empty grid does nothing.
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The cursor is reset on both the normal and the exception path, since a print
                // error must not leave the wait cursor on.
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintPunches(grid, localDb, langProvider, IncludeOutsidersInResults);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex) { this.Cursor = Cursors.Default; Log("PrintPunches", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Prints the competitor details.
        /// </summary>
        /// <param name="competitor">The competitor.</param>
        /// <param name="category">The category.</param>
        /// <param name="course">The course.</param>
        /// <param name="relayPerson">The relay person - here specific for Relay only</param>
        public void PrintCompetitorDetails(Person competitor, String category, String course, RelayPerson relayPerson)
        {
            // Public for callers outside this control; the same two-row grid guard applies even
            // though the data comes in as arguments.
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                RepairControlCommon.PrintCompetitorDetails(competitor, category, course, langProvider, localDb, relayPerson);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex) { this.Cursor = Cursors.Default; Log("PrintCompetitorDetails", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Prints the emit spikes for person based on course or class.
        /// </summary>
        /// <param name="courseId">The course identifier.</param>
        /// <param name="cat">The disqualified category, if present</param>
        /// <param name="person">The selected person</param>
        public void PrintEmitSpikes(int courseId, Category cat, Person person)
        {
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // With no category the spikes are printed by course number; otherwise the category
                // overload is used.
                if (cat == null)
                    RepairControlCommon.PrintEmitSpikes(courseId, databaseAddress, langProvider, localDb, person);
                else
                    RepairControlCommon.PrintEmitSpikes(cat, databaseAddress, langProvider, localDb, person);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex) { this.Cursor = Cursors.Default; Log("PrintEmitSpikes", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Prints the split times.
        /// </summary>
        public void PrintSplitTimes()
        {
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Prints from the rows in the grid along with the competition data and database
                // address.
                RepairControlCommon.PrintSplitTimes(grid, localDb, databaseAddress, langProvider, false, true);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex) { this.Cursor = Cursors.Default; Log("PrintSplitTimes", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Gets the finish time fron user.<br />
        /// Entered finish time is kept in memory of repair client during session (not saved in state).
        /// </summary>
        /// <param name="enteredTime">The entered time.</param>
        /// <param name="checkingStatus">The checking status</param>
        /// <param name="db">The database.</param>
        /// <returns><c>true</c> if user entered something, otherwise <c>false</c>.</returns>
        public Boolean GetFinishTime(out TimeSpan enteredTime, out Int32 checkingStatus, out CompetitionDatabase db)
        {
            // The out values are set before the guard because C# requires them on every return
            // path; callers should use them only when true is returned.
            enteredTime = TimeSpan.MinValue;
            checkingStatus = 0;
            db = null;
            if (!IsRunning || grid == null || grid.RowsCount < 2) return false;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                var dlg = new FinishTimeForm(langProvider);
                langProvider.ChangeLanguage(dlg);
                // Only OK fills the outputs; cancelling falls through to the final return of
                // false.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    enteredTime = dlg.EnteredTime;
                    checkingStatus = dlg.SelectedStatus;
                    // A new database object is returned for the caller to use with the entered
                    // time.
                    db = new CompetitionDatabase(databaseAddress, false);
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Log("GetFinishTime", ex);
            }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
            // Reached on cancel or after a logged exception, with the default values set at the
            // top.
            return false;
        }
        /// <summary>
        /// Recalculates the results.
        /// </summary>
        private void DoRecalculatobriRio()
        {
            if (!IsRunning || grid == null || grid.RowsCount < 2) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Boolean err;
                // The grid returns a message and a flag; the flag decides between the error box
                // and the finished box.
                var answer = grid.RecalculatobriRio(out err);
                this.Cursor = Cursors.Default;
                // On success a box appears only when the message is not empty, shown after the
                // localized finished text.
                if (err) { Utilities.OkMessageBox("Error: " + answer, MessageBoxIcon.Error); }
                else if (answer != "") { Utilities.OkMessageBox(GetString("RECALCULATE_FINISHED.Text") + answer, MessageBoxIcon.Information); }
            }
            catch (Exception ex) { Log("DoRecalculatobriRio", ex); }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Updates start times of all competitors.
        /// </summary>
        private void DoChangeStartTimeForAll()
        {
            if (!IsRunning || grid == null) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The shared helper gets the grid, competition data, address and this control's
                // current cursor.
                RepairControlCommon.ChangeStartTimeForAll(grid, localDb, langProvider, databaseAddress, this.Cursor);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                // Errors are both shown to the user and logged, unlike searches, which are only
                // logged.
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
                Log("DoChangeStartTimeForAll", ex);
            }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Modifies a control code of a timingpoint in given list of courses course.
        /// </summary>
        private void DoModifyControlpoint()
        {
            if (!IsRunning || grid == null) return;
            // The lock statement takes the same shutdownLockObject as the Monitor calls elsewhere
            // and releases it even if an exception escapes.
            lock (RelayRepairControl.shutdownLockObject)
            {
                try
                {
                    // Uses only the competition data and address; the grid is needed only for the
                    // guard above.
                    RepairControlCommon.UpdateControlpoint(localDb, langProvider, databaseAddress);
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
                    Log("DoModifyControlpoint", ex);
                }
            }
        }
        /// <summary>
        /// Switches cards between teams or legs using user interface.<br />
        /// This is needed when i.e. card has malfunctioned and needs replacement.
        /// </summary>
        private void DoSwitchCards()
        {
            if (!IsRunning || grid == null) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {
                // The helper returns true when cards were switched; the grid is then cleared, so
                // no rows loaded before the switch stay on screen.
                if (RepairControlCommon.SwitchCards(localDb, langProvider, databaseAddress, this.Cursor))
                {
                    ClearGrid();
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
                Log("DoSwitchCards", ex);
            }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <returns></returns>
        public CompetitionDatabase GetDatabase()
        {
            // Each call makes a new database object; after TurnClientOff the address it uses is
            // empty.
            return new CompetitionDatabase(databaseAddress);
        }
        /// <summary>
        /// Updates all start times of a category by category selected by user
        /// </summary>
        private void DoChangeStartTimeForCategory()
        {
            if (!IsRunning || grid == null) return;
            Monitor.Enter(RelayRepairControl.shutdownLockObject);
            try
            {

                // The category is taken from the grid; when none is returned the method does
                // nothing.
                var cat = grid.GetCategory();
                if (cat != null)
                {
                    RepairControlCommon.ChangeCategoryStartTime(cat, grid, langProvider, databaseAddress, this.Cursor);
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Utilities.OkMessageBox("Error: " + ex.Message, MessageBoxIcon.Error);
                Log("DoChangeStartTimeForCategory", ex);
            }
            finally
            {
                Monitor.Exit(RelayRepairControl.shutdownLockObject);
            }
        }
        #endregion
        #region Logging
        /// <summary>
        /// Logs the specified method.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="ex">The ex.</param>
        private void Log(String method, Exception ex)
        {
            // Builds "RelayRepairControl::method(): message" from the exception and passes it on
            // to FireLog.
            FireLog("RelayRepairControl::" + method + "(): " + ex.Message);
        }
        /// <summary>
        /// Logs the message
        /// </summary>
        /// <param name="message">The message.</param>
        
        public void FireLog(String message)
        {
            // Adds the class prefix and wraps the text in RepairEventArgs for the event.
            FireLog(new RepairEventArgs("RelayRepairControl::" + message));
        }
        /// <summary>
        /// Logs the <see cref="RepairEventArgs"/>
        /// </summary>
        /// <param name="args">The <see cref="RepairEventArgs"/> instance containing the event data.</param>
        private void FireLog(RepairEventArgs args)
        {
            // logLockObject makes handlers run one at a time even when card and UI threads log
            // together.
            Monitor.Enter(logLockObject);
            try
            {
                // With no subscriber the event is null, so Invoke throws; the catch sends that
                // exception to ErrorHandler.Trace.
                LogEvent.Invoke(this, args);
            }
            catch (Exception ex) { ErrorHandler.Trace(ex); }
            finally
            {
                Monitor.Exit(logLockObject);
            }
        }

        /// <summary>
        /// Logs the specified method and exception.
        /// </summary>
        /// <param name="method">The method or null</param>
        /// <param name="ex">The exception or null</param>
        public void Log(MethodBase method, Exception ex)
        {
            // Without an exception only "Type::Method()" is logged; with one, ": " and the message
            // are added.
            if (ex == null) FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            else FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }
        #endregion
        #region Localization
        /// <summary>
        /// Sets the language provider.
        /// </summary>
        /// <param name="langProvider">The language provider.</param>
        public void SetLanguage(ILanguageProvider langProvider)
        {
            // The provider must be set before the lists are built, because GetString returns empty
            // text without one.
            this.langProvider = langProvider;
            // Rebuilding the status list drops any checked statuses, so a language change resets
            // that part of the search.
            LoadStatusTexts();
            // The function list is rebuilt and its selection goes back to the prompt at index 0.
            LoadFunctions();
            // The grid exists only after TurnClientOn, so before that only this control's lists
            // are relabelled.
            if (grid != null) grid.LanguageChanged(langProvider);
        }

        /// <summary>
        /// Returns the localized string.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public String GetString(String name)
        {
            // Without a provider every label and message text is empty rather than an exception.
            return (langProvider != null) ? langProvider.GetString(name) : "";
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components; the card reader and grid are stopped and cleared
            // through TurnClientOff, not here.
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>  
        /// Required method for Designer support - do not modify  
        /// the contents of this method with the code editor.  
        /// </summary>  
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RelayRepairControl));
            this.rpc_tableLayoutPanelRelayMain = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_groupBoxRelaySearch = new System.Windows.Forms.GroupBox();
            this.rpc_checkBoxTeamStatus = new System.Windows.Forms.CheckBox();
            this.rpc_checkedListBoxRelayStatus = new System.Windows.Forms.CheckedListBox();
            this.rpc_checkBoxRelayNoPunchData = new System.Windows.Forms.CheckBox();
            this.rpc_buttonRelayClear = new System.Windows.Forms.Button();
            this.rpc_buttonRelaySearch = new System.Windows.Forms.Button();
            this.rpc_checkBoxRelayLoan = new System.Windows.Forms.CheckBox();
            this.rpc_checkBoxRelayPenalty = new System.Windows.Forms.CheckBox();
            this.rpc_textBoxRelayName = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayName = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayCardNo = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayCardNo = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayLeg = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayLeg = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayTeam = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayTeam = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayCompNo = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayCompNo = new System.Windows.Forms.Label();
            this.rpc_comboBoxRelayCategory = new System.Windows.Forms.ComboBox();
            this.rpc_labelRelayCategory = new System.Windows.Forms.Label();
            this.rpc_tableLayoutPanelRelayButtons = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_buttonRelayShowResults = new System.Windows.Forms.Button();
            this.rpc_buttonRelayTeamInfo = new System.Windows.Forms.Button();
            this.rpc_buttonRelayCloseChange = new System.Windows.Forms.Button();
            this.rpc_flowLayoutPanelRelayFunction = new System.Windows.Forms.FlowLayoutPanel();
            this.rpc_comboBoxRelayFunction = new System.Windows.Forms.ComboBox();
            this.rpc_buttonRelayExecute = new System.Windows.Forms.Button();
            this.rpc_buttonRelaySave = new System.Windows.Forms.Button();
            this.rpc_tableLayoutRelayPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_panelRelayGrid = new System.Windows.Forms.Panel();
            this.rpc_tableLayoutPanelRelayMain.SuspendLayout();
            this.rpc_groupBoxRelaySearch.SuspendLayout();
            this.rpc_tableLayoutPanelRelayButtons.SuspendLayout();
            this.rpc_flowLayoutPanelRelayFunction.SuspendLayout();
            this.rpc_tableLayoutRelayPanelGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // rpc_tableLayoutPanelRelayMain
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelRelayMain, "rpc_tableLayoutPanelRelayMain");
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_groupBoxRelaySearch, 0, 0);
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_tableLayoutPanelRelayButtons, 0, 2);
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_tableLayoutRelayPanelGrid, 0, 1);
            this.rpc_tableLayoutPanelRelayMain.Name = "rpc_tableLayoutPanelRelayMain";
            // 
            // rpc_groupBoxRelaySearch
            // 
            resources.ApplyResources(this.rpc_groupBoxRelaySearch, "rpc_groupBoxRelaySearch");
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxTeamStatus);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkedListBoxRelayStatus);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayNoPunchData);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_buttonRelayClear);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_buttonRelaySearch);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayLoan);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayPenalty);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayName);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayName);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayCardNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCardNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayLeg);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayLeg);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayTeam);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayTeam);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayCompNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCompNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_comboBoxRelayCategory);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCategory);
            this.rpc_groupBoxRelaySearch.Name = "rpc_groupBoxRelaySearch";
            this.rpc_groupBoxRelaySearch.TabStop = false;
            // 
            // rpc_checkBoxTeamStatus
            // 
            resources.ApplyResources(this.rpc_checkBoxTeamStatus, "rpc_checkBoxTeamStatus");
            this.rpc_checkBoxTeamStatus.Name = "rpc_checkBoxTeamStatus";
            this.rpc_checkBoxTeamStatus.UseVisualStyleBackColor = true;
            this.rpc_checkBoxTeamStatus.CheckedChanged += new System.EventHandler(this.rpc_checkBoxTeamStatus_CheckedChanged);
            // 
            // rpc_checkedListBoxRelayStatus
            // 
            this.rpc_checkedListBoxRelayStatus.CheckOnClick = true;
            this.rpc_checkedListBoxRelayStatus.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_checkedListBoxRelayStatus, "rpc_checkedListBoxRelayStatus");
            this.rpc_checkedListBoxRelayStatus.Name = "rpc_checkedListBoxRelayStatus";
            // 
            // rpc_checkBoxRelayNoPunchData
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayNoPunchData, "rpc_checkBoxRelayNoPunchData");
            this.rpc_checkBoxRelayNoPunchData.Name = "rpc_checkBoxRelayNoPunchData";
            this.rpc_checkBoxRelayNoPunchData.UseVisualStyleBackColor = true;
            // 
            // rpc_buttonRelayClear
            // 
            resources.ApplyResources(this.rpc_buttonRelayClear, "rpc_buttonRelayClear");
            this.rpc_buttonRelayClear.Name = "rpc_buttonRelayClear";
            this.rpc_buttonRelayClear.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayClear.Click += new System.EventHandler(this.rpc_buttonRelayClear_Click);
            // 
            // rpc_buttonRelaySearch
            // 
            resources.ApplyResources(this.rpc_buttonRelaySearch, "rpc_buttonRelaySearch");
            this.rpc_buttonRelaySearch.Name = "rpc_buttonRelaySearch";
            this.rpc_buttonRelaySearch.UseVisualStyleBackColor = true;
            this.rpc_buttonRelaySearch.Click += new System.EventHandler(this.rpc_buttonRelaySearch_Click);
            // 
            // rpc_checkBoxRelayLoan
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayLoan, "rpc_checkBoxRelayLoan");
            this.rpc_checkBoxRelayLoan.Name = "rpc_checkBoxRelayLoan";
            this.rpc_checkBoxRelayLoan.UseVisualStyleBackColor = true;
            this.rpc_checkBoxRelayLoan.CheckedChanged += new System.EventHandler(this.rpc_checkBoxRelayLoan_CheckedChanged);
            this.rpc_checkBoxRelayLoan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxRelayLoan_KeyDown);
            // 
            // rpc_checkBoxRelayPenalty
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayPenalty, "rpc_checkBoxRelayPenalty");
            this.rpc_checkBoxRelayPenalty.Name = "rpc_checkBoxRelayPenalty";
            this.rpc_checkBoxRelayPenalty.UseVisualStyleBackColor = true;
            this.rpc_checkBoxRelayPenalty.CheckedChanged += new System.EventHandler(this.rpc_checkBoxRelayPenalty_CheckedChanged);
            this.rpc_checkBoxRelayPenalty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxRelayPenalty_KeyDown);
            // 
            // rpc_textBoxRelayName
            // 
            resources.ApplyResources(this.rpc_textBoxRelayName, "rpc_textBoxRelayName");
            this.rpc_textBoxRelayName.Name = "rpc_textBoxRelayName";
            this.rpc_textBoxRelayName.Enter += new System.EventHandler(this.rpc_textBoxRelayName_Enter);
            this.rpc_textBoxRelayName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayName_KeyDown);
            this.rpc_textBoxRelayName.Leave += new System.EventHandler(this.rpc_textBoxRelayName_Leave);
            // 
            // rpc_labelRelayName
            // 
            resources.ApplyResources(this.rpc_labelRelayName, "rpc_labelRelayName");
            this.rpc_labelRelayName.Name = "rpc_labelRelayName";
            // 
            // rpc_textBoxRelayCardNo
            // 
            resources.ApplyResources(this.rpc_textBoxRelayCardNo, "rpc_textBoxRelayCardNo");
            this.rpc_textBoxRelayCardNo.Name = "rpc_textBoxRelayCardNo";
            this.rpc_textBoxRelayCardNo.Enter += new System.EventHandler(this.rpc_textBoxRelayCardNo_Enter);
            this.rpc_textBoxRelayCardNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayCardNo_KeyDown);
            this.rpc_textBoxRelayCardNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayCardNo_KeyPress);
            this.rpc_textBoxRelayCardNo.Leave += new System.EventHandler(this.rpc_textBoxRelayCardNo_Leave);
            // 
            // rpc_labelRelayCardNo
            // 
            resources.ApplyResources(this.rpc_labelRelayCardNo, "rpc_labelRelayCardNo");
            this.rpc_labelRelayCardNo.Name = "rpc_labelRelayCardNo";
            // 
            // rpc_textBoxRelayLeg
            // 
            resources.ApplyResources(this.rpc_textBoxRelayLeg, "rpc_textBoxRelayLeg");
            this.rpc_textBoxRelayLeg.Name = "rpc_textBoxRelayLeg";
            this.rpc_textBoxRelayLeg.Enter += new System.EventHandler(this.rpc_textBoxRelayLeg_Enter);
            this.rpc_textBoxRelayLeg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayLeg_KeyDown);
            this.rpc_textBoxRelayLeg.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayLeg_KeyPress);
            this.rpc_textBoxRelayLeg.Leave += new System.EventHandler(this.rpc_textBoxRelayLeg_Leave);
            // 
            // rpc_labelRelayLeg
            // 
            resources.ApplyResources(this.rpc_labelRelayLeg, "rpc_labelRelayLeg");
            this.rpc_labelRelayLeg.Name = "rpc_labelRelayLeg";
            // 
            // rpc_textBoxRelayTeam
            // 
            resources.ApplyResources(this.rpc_textBoxRelayTeam, "rpc_textBoxRelayTeam");
            this.rpc_textBoxRelayTeam.Name = "rpc_textBoxRelayTeam";
            this.rpc_textBoxRelayTeam.Enter += new System.EventHandler(this.rpd_textBoxRelayTeam_Enter);
            this.rpc_textBoxRelayTeam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpd_textBoxRelayTeam_KeyDown);
            this.rpc_textBoxRelayTeam.Leave += new System.EventHandler(this.rpd_textBoxRelayTeam_Leave);
            // 
            // rpc_labelRelayTeam
            // 
            resources.ApplyResources(this.rpc_labelRelayTeam, "rpc_labelRelayTeam");
            this.rpc_labelRelayTeam.Name = "rpc_labelRelayTeam";
            // 
            // rpc_textBoxRelayCompNo
            // 
            resources.ApplyResources(this.rpc_textBoxRelayCompNo, "rpc_textBoxRelayCompNo");
            this.rpc_textBoxRelayCompNo.Name = "rpc_textBoxRelayCompNo";
            this.rpc_textBoxRelayCompNo.Enter += new System.EventHandler(this.rpc_textBoxRelayCompNo_Enter);
            this.rpc_textBoxRelayCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayCompNo_KeyDown);
            this.rpc_textBoxRelayCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayCompNo_KeyPress);
            this.rpc_textBoxRelayCompNo.Leave += new System.EventHandler(this.rpc_textBoxRelayCompNo_Leave);
            // 
            // rpc_labelRelayCompNo
            // 
            resources.ApplyResources(this.rpc_labelRelayCompNo, "rpc_labelRelayCompNo");
            this.rpc_labelRelayCompNo.Name = "rpc_labelRelayCompNo";
            // 
            // rpc_comboBoxRelayCategory
            // 
            this.rpc_comboBoxRelayCategory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.rpc_comboBoxRelayCategory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.rpc_comboBoxRelayCategory.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxRelayCategory, "rpc_comboBoxRelayCategory");
            this.rpc_comboBoxRelayCategory.Name = "rpc_comboBoxRelayCategory";
            this.rpc_comboBoxRelayCategory.TextChanged += new System.EventHandler(this.rpc_comboBoxRelayCategory_TextChanged);
            this.rpc_comboBoxRelayCategory.Enter += new System.EventHandler(this.rpc_comboBoxRelayCategory_Enter);
            this.rpc_comboBoxRelayCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_comboBoxRelayCategory_KeyDown);
            this.rpc_comboBoxRelayCategory.Leave += new System.EventHandler(this.rpc_comboBoxRelayCategory_Leave);
            // 
            // rpc_labelRelayCategory
            // 
            resources.ApplyResources(this.rpc_labelRelayCategory, "rpc_labelRelayCategory");
            this.rpc_labelRelayCategory.Name = "rpc_labelRelayCategory";
            // 
            // rpc_tableLayoutPanelRelayButtons
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelRelayButtons, "rpc_tableLayoutPanelRelayButtons");
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayShowResults, 0, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayTeamInfo, 1, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayCloseChange, 2, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_flowLayoutPanelRelayFunction, 3, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelaySave, 4, 0);
            this.rpc_tableLayoutPanelRelayButtons.Name = "rpc_tableLayoutPanelRelayButtons";
            // 
            // rpc_buttonRelayShowResults
            // 
            resources.ApplyResources(this.rpc_buttonRelayShowResults, "rpc_buttonRelayShowResults");
            this.rpc_buttonRelayShowResults.Name = "rpc_buttonRelayShowResults";
            this.rpc_buttonRelayShowResults.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayShowResults.Click += new System.EventHandler(this.rpc_buttonRelayShowResults_Click);
            // 
            // rpc_buttonRelayTeamInfo
            // 
            resources.ApplyResources(this.rpc_buttonRelayTeamInfo, "rpc_buttonRelayTeamInfo");
            this.rpc_buttonRelayTeamInfo.Name = "rpc_buttonRelayTeamInfo";
            this.rpc_buttonRelayTeamInfo.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayTeamInfo.Click += new System.EventHandler(this.rpc_buttonRelayTeamInfo_Click);
            // 
            // rpc_buttonRelayCloseChange
            // 
            resources.ApplyResources(this.rpc_buttonRelayCloseChange, "rpc_buttonRelayCloseChange");
            this.rpc_buttonRelayCloseChange.Name = "rpc_buttonRelayCloseChange";
            this.rpc_buttonRelayCloseChange.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayCloseChange.Click += new System.EventHandler(this.rpc_buttonRelayCloseChange_Click);
            // 
            // rpc_flowLayoutPanelRelayFunction
            // 
            this.rpc_flowLayoutPanelRelayFunction.Controls.Add(this.rpc_comboBoxRelayFunction);
            this.rpc_flowLayoutPanelRelayFunction.Controls.Add(this.rpc_buttonRelayExecute);
            resources.ApplyResources(this.rpc_flowLayoutPanelRelayFunction, "rpc_flowLayoutPanelRelayFunction");
            this.rpc_flowLayoutPanelRelayFunction.Name = "rpc_flowLayoutPanelRelayFunction";
            // 
            // rpc_comboBoxRelayFunction
            // 
            this.rpc_comboBoxRelayFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rpc_comboBoxRelayFunction.DropDownWidth = 300;
            this.rpc_comboBoxRelayFunction.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxRelayFunction, "rpc_comboBoxRelayFunction");
            this.rpc_comboBoxRelayFunction.Name = "rpc_comboBoxRelayFunction";
            // 
            // rpc_buttonRelayExecute
            // 
            resources.ApplyResources(this.rpc_buttonRelayExecute, "rpc_buttonRelayExecute");
            this.rpc_buttonRelayExecute.Name = "rpc_buttonRelayExecute";
            this.rpc_buttonRelayExecute.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayExecute.Click += new System.EventHandler(this.rpc_buttonRelayExecute_Click);
            // 
            // rpc_buttonRelaySave
            // 
            this.rpc_buttonRelaySave.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.rpc_buttonRelaySave, "rpc_buttonRelaySave");
            this.rpc_buttonRelaySave.ForeColor = System.Drawing.Color.White;
            this.rpc_buttonRelaySave.Name = "rpc_buttonRelaySave";
            this.rpc_buttonRelaySave.UseVisualStyleBackColor = false;
            this.rpc_buttonRelaySave.Click += new System.EventHandler(this.rpc_buttonRelaySave_Click);
            // 
            // rpc_tableLayoutRelayPanelGrid
            // 
            resources.ApplyResources(this.rpc_tableLayoutRelayPanelGrid, "rpc_tableLayoutRelayPanelGrid");
            this.rpc_tableLayoutRelayPanelGrid.Controls.Add(this.rpc_panelRelayGrid, 0, 0);
            this.rpc_tableLayoutRelayPanelGrid.Name = "rpc_tableLayoutRelayPanelGrid";
            // 
            // rpc_panelRelayGrid
            // 
            resources.ApplyResources(this.rpc_panelRelayGrid, "rpc_panelRelayGrid");
            this.rpc_panelRelayGrid.Name = "rpc_panelRelayGrid";
            // 
            // RelayRepairControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rpc_tableLayoutPanelRelayMain);
            this.Name = "RelayRepairControl";
            this.rpc_tableLayoutPanelRelayMain.ResumeLayout(false);
            this.rpc_groupBoxRelaySearch.ResumeLayout(false);
            this.rpc_groupBoxRelaySearch.PerformLayout();
            this.rpc_tableLayoutPanelRelayButtons.ResumeLayout(false);
            this.rpc_flowLayoutPanelRelayFunction.ResumeLayout(false);
            this.rpc_tableLayoutRelayPanelGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Controls created by InitializeComponent; the search and key handlers below read and
        /// clear their Text and Checked values.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelRelayMain;
        private System.Windows.Forms.GroupBox rpc_groupBoxRelaySearch;
        private System.Windows.Forms.Label rpc_labelRelayCategory;
        private System.Windows.Forms.ComboBox rpc_comboBoxRelayCategory;
        private System.Windows.Forms.Label rpc_labelRelayCompNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayCompNo;
        private System.Windows.Forms.Label rpc_labelRelayTeam;
        private System.Windows.Forms.TextBox rpc_textBoxRelayTeam;
        private System.Windows.Forms.Label rpc_labelRelayLeg;
        private System.Windows.Forms.TextBox rpc_textBoxRelayLeg;
        private System.Windows.Forms.Label rpc_labelRelayCardNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayCardNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayName;
        private System.Windows.Forms.Label rpc_labelRelayName;
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayPenalty;
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayLoan;
        /// <summary>
        /// Each item is a SearchListBoxItem built by LoadStatusTexts, which GetCheckedStatuses
        /// casts back to read the status number.
        /// </summary>
        private System.Windows.Forms.CheckedListBox rpc_checkedListBoxRelayStatus;
        private System.Windows.Forms.Button rpc_buttonRelaySearch;
        private System.Windows.Forms.Button rpc_buttonRelayClear;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelRelayButtons;
        private System.Windows.Forms.Button rpc_buttonRelayShowResults;
        private System.Windows.Forms.Button rpc_buttonRelayTeamInfo;
        private System.Windows.Forms.Button rpc_buttonRelayCloseChange;
        private System.Windows.Forms.FlowLayoutPanel rpc_flowLayoutPanelRelayFunction;
        /// <summary>
        /// The item index decides the action in rpc_buttonRelayExecute_Click, with index 0 the
        /// prompt.
        /// </summary>
        private System.Windows.Forms.ComboBox rpc_comboBoxRelayFunction;
        private System.Windows.Forms.Button rpc_buttonRelayExecute;
        private System.Windows.Forms.Button rpc_buttonRelaySave;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutRelayPanelGrid;
        /// <summary>
        /// Host panel handed to RelayRepairGrid when the grid is created.
        /// </summary>
        private System.Windows.Forms.Panel rpc_panelRelayGrid;
        /// <summary>
        /// Narrows any result set to those DoSearch's no-punch filter returns.
        /// </summary>
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayNoPunchData;
        /// <summary>
        /// When checked, DoSearch ignores every text field and searches by team status.
        /// </summary>
        private System.Windows.Forms.CheckBox rpc_checkBoxTeamStatus;
        #endregion

        #region 4.1.3 own reader

        //reader
        private SPORTidentReader.Handler siHandler;
        /// <summary>
        /// Created by PrepareCardReader and used only when Emit is true; the SI path uses siHandler
        /// instead.
        /// </summary>
        private EmitControl emitReader;

        //further emit cards
        private ObriRio.UtilityClasses.DelayedCaller _delayedCaller;
        /// <summary>
        /// Last card number handled; 0 means none, and the delayed caller sets it back to 0 five
        /// seconds after a read.
        /// </summary>
        private int _previousCardNumber = 0;
        #endregion
        #region Card reading
        /// <summary>
        /// Starts the card reading.
        /// </summary>
        private void StartCardReading()
        {
            // Made before the ReadCards check, because StopCardReading disposes it whether or not
            // cards are read.
            _delayedCaller = new DelayedCaller();
            // With card reading off, no reader is started, but CardRead still exists for the grid.
            if (!ReadCards) return;
            try
            {
                if (Emit)
                {
                    // The reader is configured before Start; a failed start only shows a message
                    // and the client keeps running without cards.
                    PrepareCardReader(); ;
                    if (!StartReader()) { Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error); }
                }
                else
                {
                    // The SI handler gets the parent form, the error and data callbacks, the baud
                    // rate and this control as log provider; the port is set separately below.
                    siHandler = new SPORTidentReader.Handler(ParentForm, new SPORTidentReader.Handler.SIErrorEvent(siError), new SPORTidentReader.Handler.SINewDataEvent(siNewData),
                            "", BaudRate, 1000, this);
                    // The port must be set before Start is called.
                    siHandler.SetComport(ComPort);
                    if (!siHandler.Start()) { Utilities.OkMessageBox(GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Error); }
                }
            }
            catch (Exception ex) { Log("StartCardReading", ex); }
        }
        /// <summary>
        /// Stops the card reading.
        /// </summary>
        private void StopCardReading()
        {
            // Disposed first, so a pending reset of _previousCardNumber does not run after
            // shutdown.
            _delayedCaller.Dispose();
            // Mirrors the start path: with ReadCards off there is no reader to stop.
            if (!ReadCards) return;
            try
            {
                // The Emit flag picks the same reader that StartCardReading started.
                if (Emit)
                {
                    StopReader();
                }
                else
                {
                    siHandler.Stop();
                }
            }
            catch (Exception ex) { Log("StopCardReading ", ex); }
        }
        /// <summary>
        /// Prepares the card reader.
        /// </summary>
        private void PrepareCardReader()
        {
            // A new EmitControl is made on each start, so settings changed between starts take
            // effect.
            emitReader = new EmitControl();
            emitReader.BadgeType = BadgeType;
            // Every card read by the unit arrives in CardRead.
            emitReader.CardReadEventListener = new EmitControl.CardReadEventHandler(CardRead);
            // This control is the log provider, so reader messages go out through LogEvent.
            emitReader.LogProvider = this;
            emitReader.Mode = EmitControl.ReadModes.FullContent;
            // The port comes from ComPort; set it before TurnClientOn for it to apply.
            emitReader.PortNumber = ComPort;
        }
        /// <summary>
        /// Starts the reader.
        /// </summary>
        /// <returns><c>true</c> if success, otherwise <c>false</c></returns>
        private Boolean StartReader()
        {
            // Each start gets a new CalculationsHandler.
            return emitReader.Start(new ObriRio.CalculationManager.CalculationsHandler());
        }
        /// <summary>
        /// Stops the reader.
        /// </summary>
        private void StopReader()
        {
            emitReader.Stop();
        }
        /// <summary>
        /// Resets the emit reader.
        /// </summary>
        private void ResetEmitReader()
        {
            // Only the Emit reader is restarted after a card; the SI handler keeps running.
            if (Emit)
            {
                emitReader.Stop();
                // The start result is not checked here, unlike StartCardReading, so a failed
                // restart shows no message.
                emitReader.Start(new ObriRio.CalculationManager.CalculationsHandler());
            }
        }
        /// <summary>
        /// Occurs when user has read emit unit.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EmitControl.CardEventArgs"/> instance containing the event data.</param>
        private void CardRead(Object sender, EmitControl.CardEventArgs e)
        {
            // Reader callbacks may come on another thread; Invoke runs this method again on the UI
            // thread and waits for it.
            if (InvokeRequired) { Invoke(new EmitControl.CardReadEventHandler(CardRead), new Object[] { sender, e }); return; }
            // Cards read while stopped or before the grid exists are ignored.
            if (!IsRunning || grid == null) return;

            try
            {
                // A badge that is not a number throws here and is only logged.
                var number = Convert.ToInt32(e.BadgeData);

                //check consecutive data
                if (number == _previousCardNumber) return;
                // Only the last number is remembered: card 12345, then 678, then 12345 again are
                // all accepted, but 12345 twice within five seconds keeps only the first.
                _previousCardNumber = number;
                // After 5000 ms the stored number goes back to 0, so the same card can be read
                // again later.
                _delayedCaller.CallWithDelay(5000, () => _previousCardNumber = 0);

                //try to insert card data
                if (grid.CardRead(number))
                {
                    // Either branch beeps, so the sound only confirms the read, not whether the
                    // grid took the card.
                    Console.Beep(600, 150);
                }
                else
                {
                    // A card the grid did not take goes into the card number field for the user to
                    // search; setting Text fires no KeyDown, so other fields stay as they are.
                    rpc_textBoxRelayCardNo.Text = e.BadgeData;
                    Console.Beep(600, 150);
                }
                //reset Emit reader
                ResetEmitReader();
            }
            catch (Exception ex) { Log("CardRead", ex); }
        }
        /// <summary>
        /// Occurs when out of band reply is received from si unit (usually checksum error).
        /// </summary>
        /// <param name="no">Error number</param>
        /// <param name="desc">Description of the error</param>
        private void siError(String no, String desc)
        {
            // Reader errors are only logged; no message is shown to the user.
            FireLog("siError() : " + no + " " + desc);
        }
        /// <summary>
        /// Occurs when new data is received from SI unit.
        /// </summary>
        /// <param name="siData">The read SI data</param>
        private void siNewData(SPORTidentReader.SPORTidentData siData)
        {
            // Checked before wrapping the data, although CardRead repeats the same check.
            if (!IsRunning || grid == null) return;
            try
            {
                // The SI card number goes into the same CardRead path as Emit cards, so it gets
                // the same repeat filter and grid handling.
                CardRead(this, new EmitControl.CardEventArgs(siData.cardNumber, String.Empty, null));
            }
            catch (Exception ex) { Log("siNewData", ex); }
        }
        #endregion

        #region Input handlers & function buttons (F3 pressed)
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S saves and returns true, which stops the key here.
            if (keyData == (Keys.S | Keys.Control)) { DoSave(); return true; }
            else if (keyData == (Keys.F3))
            { if (grid != null) grid.F3(); }
            else if (keyData == (Keys.F4))
            { if (grid != null) grid.F4(); }
            else if (keyData == (Keys.F5))
            { if (grid != null) grid.F5(); }
            else if (keyData == (Keys.F6))
            { if (grid != null) grid.F6(); }
            else if (keyData == (Keys.F7))
            { if (grid != null) grid.F7(); }
            else if (keyData == (Keys.F8))
            { if (grid != null) grid.F8(); }
            // F3 to F8 are forwarded to the grid but also passed to the base class, so those keys
            // still reach focused controls.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        #region UI updates
        /// <summary>
        /// Updates the back color of all components.
        /// </summary>
        private void UpdateBackColor()
        {
            // The control itself always takes the exact chosen color.
            this.BackColor = backColor;
            var col = backColor;
            // The system control color would make the input boxes look like the background, so
            // they are painted white instead.
            if (backColor == SystemColors.Control) col = Color.White;
            rpc_comboBoxRelayCategory.BackColor = col;
            rpc_textBoxRelayCompNo.BackColor = col;
            rpc_textBoxRelayTeam.BackColor = col;
            rpc_textBoxRelayLeg.BackColor = col;
            rpc_textBoxRelayCardNo.BackColor = col;
            rpc_textBoxRelayName.BackColor = col;
            // Buttons and labels are not included, so they keep their own colors.
            rpc_checkedListBoxRelayStatus.BackColor = col;
        }
        /// <summary>
        /// Updates the text color of all components.
        /// </summary>
        private void UpdateTextColor()
        {
            // Only inputs and the search group box follow the text color.
            rpc_checkedListBoxRelayStatus.ForeColor = textColor;
            rpc_groupBoxRelaySearch.ForeColor = textColor;
            rpc_comboBoxRelayCategory.ForeColor = textColor;
            rpc_textBoxRelayCompNo.ForeColor = textColor;
            rpc_textBoxRelayTeam.ForeColor = textColor;
            rpc_textBoxRelayLeg.ForeColor =textColor;
            rpc_textBoxRelayCardNo.ForeColor = textColor;
            rpc_textBoxRelayName.ForeColor = textColor;
            // Buttons are forced to black on the default background, so they stay readable
            // whatever colors are chosen.
            rpc_buttonRelaySearch.ForeColor = Color.Black;
            if (rpc_buttonRelaySearch.BackColor != Control.DefaultBackColor) rpc_buttonRelaySearch.BackColor = Control.DefaultBackColor;
            rpc_buttonRelayShowResults.ForeColor = Color.Black;
            if (rpc_buttonRelayShowResults.BackColor != Control.DefaultBackColor) rpc_buttonRelayShowResults.BackColor = Control.DefaultBackColor;
            // The save button keeps white on red, the same colors set in InitializeComponent.
            rpc_buttonRelaySave.ForeColor = Color.White;
            rpc_buttonRelaySave.BackColor = Color.Red;
            rpc_buttonRelayTeamInfo.ForeColor = Color.Black;
            if (rpc_buttonRelayTeamInfo.BackColor != Control.DefaultBackColor) rpc_buttonRelayTeamInfo.BackColor = Control.DefaultBackColor;
            rpc_buttonRelayClear.ForeColor = Color.Black;
            if (rpc_buttonRelayClear.BackColor != Control.DefaultBackColor) rpc_buttonRelayClear.BackColor = Control.DefaultBackColor;
            rpc_buttonRelayCloseChange.ForeColor = Color.Black;
            if (rpc_buttonRelayCloseChange.BackColor != Control.DefaultBackColor) rpc_buttonRelayCloseChange.BackColor = Control.DefaultBackColor;
            rpc_buttonRelayExecute.ForeColor = Color.Black;
            if (rpc_buttonRelayExecute.BackColor != Control.DefaultBackColor) rpc_buttonRelayExecute.BackColor = Control.DefaultBackColor;
        }

        /// <summary>
        /// Delegate used to call LoadCategoriesToCombo again on the UI thread.
        /// </summary>
        private delegate void DoLoadCategoriesToCombo();
        /// <summary>
        /// Loads the categories to combo.
        /// </summary>
        private void LoadCategoriesToCombo()
        {
            // Called from TurnClientOn, which may run on another thread; Invoke moves the work to
            // the UI thread.
            if (InvokeRequired) { Invoke(new DoLoadCategoriesToCombo(LoadCategoriesToCombo)); return; }
            if (localDb != null)
            {
                // The list is cleared only when data exists; with no categories it stays empty.
                rpc_comboBoxRelayCategory.Items.Clear();
                if (localDb.categories != null)
                {
                    foreach (Category c in localDb.categories.Values)
                    {
                        // Names are added in the order of the dictionary's values, with no
                        // sorting.
                        rpc_comboBoxRelayCategory.Items.Add(c.Name);
                    }
                }
            }
        }
        #endregion

        #region Relay events

        #region Category related

        private void rpc_comboBoxRelayCategory_Enter(object sender, EventArgs e)
        {
            // Utilities highlights the matching label while the field has focus.
            Utilities.FocusedLabel(rpc_labelRelayCategory);
        }
        private void rpc_comboBoxRelayCategory_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayCategory);
        }
        private void rpc_comboBoxRelayCategory_KeyDown(object sender, KeyEventArgs e)
        {
            // Return starts the search and marks the key handled; any other key clears the other
            // criteria.
            if (e.KeyCode == Keys.Return)
            {
                this.DoSearch();
                e.Handled = true;
            }
            else this.rpc_comboBoxRelayCategory_TextChanged(null, null);
        }
        private void rpc_comboBoxRelayCategory_TextChanged(object sender, EventArgs e)
        {
            // Clears the other text and checkbox criteria but keeps the leg and the statuses,
            // which a category search also uses.
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxRelayPenalty.Checked = false;
            rpc_checkBoxRelayLoan.Checked = false;
            rpc_checkBoxTeamStatus.Checked = false;
        }
        #endregion
        #region Competition number related
        private void rpc_textBoxRelayCompNo_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayCompNo);
        }
        /// <summary>
        /// Leaving the field splits a "team-leg" entry, so the leg field is filled before a search
        /// by button.
        /// </summary>
        private void rpc_textBoxRelayCompNo_Leave(object sender, EventArgs e)
        {
            // Handling of relay team number like "60-1" or "60+1"
            ParseLegNumberFromCompetitionNumber();
            Utilities.UnfocusedLabel(rpc_labelRelayCompNo);
        }
        private void rpc_textBoxRelayCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Parsed before the search, so "60-1" plus Return searches team 60 on leg 1.
                ParseLegNumberFromCompetitionNumber();
                DoSearch();
                e.Handled = true;
            }
            else
            {
                // Any key other than Return clears the other criteria except the leg and statuses,
                // which a number search also uses.
                rpc_comboBoxRelayCategory.Text = "";
                rpc_textBoxRelayTeam.Text = "";
                rpc_textBoxRelayCardNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
                rpc_checkBoxTeamStatus.Checked = false;
            }
        }
        /// <summary>
        /// No character filter, unlike the leg and card fields, so "-" and "+" can be typed for
        /// team-leg entries.
        /// </summary>
        private void rpc_textBoxRelayCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        /// <summary>
        /// Parses and sets number of leg and team if "106-1" type string was read
        /// </summary>
        private void ParseLegNumberFromCompetitionNumber()
        {
            if (String.IsNullOrWhiteSpace(rpc_textBoxRelayCompNo.Text)) return;
            var s = rpc_textBoxRelayCompNo.Text;
            String signStr;
            Int32 no1, no2;
            // "-" wins when both signs are present, and only the first such sign splits the text.
            if (s.Contains("-") || s.Contains("+"))
            {
                signStr = s.Contains("-") ? "-" : "+";
                var toks = s.Substring(0, s.IndexOf(signStr));
                var toks2 = s.Substring(s.IndexOf(signStr) + 1);

                // Both sides must parse: "106-1" gives number 106 and leg 1, "106+2" gives 106 and
                // leg 2.
                if (Int32.TryParse(toks, out no1) && Int32.TryParse(toks2, out no2))
                {
                    rpc_textBoxRelayCompNo.Text = no1.ToString();
                    rpc_textBoxRelayLeg.Text = no2.ToString();
                }
                else rpc_textBoxRelayCompNo.Text = String.Empty;
            }
            else if (!Int32.TryParse(s, out no1))
            {
                // Plain text that is not a number, such as "abc", is cleared; a plain number like
                // "106" stays.
                rpc_textBoxRelayCompNo.Text = String.Empty;
            }
        }
        #endregion
        #region Team name related
        private void rpd_textBoxRelayTeam_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayTeam);
        }
        private void rpd_textBoxRelayTeam_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayTeam);
        }
        /// <summary>
        /// Same Return rule as the other fields; typing keeps the leg and statuses, which a team
        /// name search also uses.
        /// </summary>
        private void rpd_textBoxRelayTeam_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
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
                rpc_checkBoxTeamStatus.Checked = false;
            }
        }
        #endregion

        #region Relay loop number (leg) related
        private void rpc_textBoxRelayLeg_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayLeg);
        }
        private void rpc_textBoxRelayLeg_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayLeg);
        }
        /// <summary>
        /// Typing a leg keeps category, number and team, which combine with a leg, and clears card,
        /// name and checkboxes.
        /// </summary>
        private void rpc_textBoxRelayLeg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
                e.Handled = true;
            }
            else
            {
                rpc_textBoxRelayCardNo.Text = "";
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
                rpc_checkBoxTeamStatus.Checked = false;
            }
        }
        private void rpc_textBoxRelayLeg_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits are accepted, so the leg is a plain number for the search.
            Utilities.AllowOnlyNumbersInTextBox(e);
        }
        #endregion

        #region Card number related
        private void rpc_textBoxRelayCardNo_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayCardNo);
        }
        private void rpc_textBoxRelayCardNo_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayCardNo);
        }
        /// <summary>
        /// Typing a card number also clears the leg, since the card search does not use it.
        /// </summary>
        private void rpc_textBoxRelayCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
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
                rpc_textBoxRelayName.Text = "";
                rpc_checkBoxRelayPenalty.Checked = false;
                rpc_checkBoxRelayLoan.Checked = false;
                rpc_checkBoxTeamStatus.Checked = false;
            }
        }
        private void rpc_textBoxRelayCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same digit-only filter as the leg field.
            Utilities.AllowOnlyNumbersInTextBox(e);
        }
        #endregion

        #region Runner name related
        private void rpc_textBoxRelayName_Enter(object sender, EventArgs e)
        {
            Utilities.FocusedLabel(rpc_labelRelayName);
        }
        private void rpc_textBoxRelayName_Leave(object sender, EventArgs e)
        {
            Utilities.UnfocusedLabel(rpc_labelRelayName);
        }
        /// <summary>
        /// Typing a name also clears the leg, since the name search does not use it.
        /// </summary>
        private void rpc_textBoxRelayName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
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
                rpc_checkBoxTeamStatus.Checked = false;
            }
        }
        #endregion

        #region Penalty / loan related

        /// <summary>
        /// Return on the checkbox searches without changing its state.
        /// </summary>
        private void rpc_checkBoxRelayPenalty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Clears the text criteria and statuses, none of which the penalty search uses.
        /// </summary>
        private void rpc_checkBoxRelayPenalty_CheckedChanged(object sender, EventArgs e)
        {
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxTeamStatus.Checked = false;

            UncheckStatuses();
            // Penalty and loan exclude each other; unchecking loan runs its handler, which clears
            // the same fields and leaves penalty alone because loan is then unchecked.
            if (rpc_checkBoxRelayPenalty.Checked) rpc_checkBoxRelayLoan.Checked = false;
        }
        private void rpc_checkBoxRelayLoan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearch();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Mirrors the penalty handler: clears other criteria and statuses, and unchecks penalty
        /// when loan becomes checked.
        /// </summary>
        private void rpc_checkBoxRelayLoan_CheckedChanged(object sender, EventArgs e)
        {
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxTeamStatus.Checked = false;

            UncheckStatuses();
            if (rpc_checkBoxRelayLoan.Checked) rpc_checkBoxRelayPenalty.Checked = false;
        }
        #endregion

        #region Status checkboxes
        /// <summary>
        /// Loads language based status texts
        /// </summary>
        private void LoadStatusTexts()
        {
            // Clearing removes checked marks too, so rebuilding after a language change resets the
            // selected statuses.
            rpc_checkedListBoxRelayStatus.Items.Clear();
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_ACCEPTED.Text"), Person.CHECKING_STATUS_OK));
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), Person.CHECKING_STATUS_DISQ_PROPOSAL));
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFIED.Text"), Person.CHECKING_STATUS_DISQ));
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNF.Text"), Person.CHECKING_STATUS_DNF));
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNS.Text"), Person.CHECKING_STATUS_NOT_STARTED));
            // Six items, each holding its text and the competitor status number that
            // GetCheckedStatuses returns.
            rpc_checkedListBoxRelayStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_OPEN.Text"), Person.CHECKING_STATUS_NOT_SET));
        }
        /// <summary>
        /// Gets checked competitor statuses from the UI
        /// </summary>
        /// <returns>List of search Int32 statuses</returns>
        private List<Int32> GetCheckedStatuses()
        {
            // Returns the status numbers of the checked items in list order, or an empty list when
            // none is checked.
            var answer = new List<Int32>();
            foreach (var item in rpc_checkedListBoxRelayStatus.CheckedItems)
            {
                var result = item as SearchListBoxItem;
                answer.Add(result.Status);
            }
            return answer;
        }
        /// <summary>
        /// Uncheck all UI selections for statuses
        /// </summary>
        private void UncheckStatuses()
        {
            // Unchecks every item one by one, since CheckedListBox has no single call for it.
            for (int i = 0; i < rpc_checkedListBoxRelayStatus.Items.Count; i++)
            {
                rpc_checkedListBoxRelayStatus.SetItemChecked(i, false);
            }
        }
        #endregion

        #region Team status
        /// <summary>
        /// Clears text fields and the loan, penalty and no-punch checkboxes, but keeps category and
        /// statuses, which team status searches still use.
        /// </summary>
        private void rpc_checkBoxTeamStatus_CheckedChanged(object sender, EventArgs e)
        {
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_checkBoxRelayLoan.Checked = false;
            rpc_checkBoxRelayPenalty.Checked = false;
            rpc_checkBoxRelayNoPunchData.Checked = false;
        }
        #endregion

        #region Function execute
        /// <summary>
        /// The order here must match the indexes tested in rpc_buttonRelayExecute_Click.
        /// </summary>
        private void LoadFunctions()
        {
            rpc_comboBoxRelayFunction.Items.Clear();
            rpc_comboBoxRelayFunction.Items.Add(GetString("SELECT_FUNCTION.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("RECALCULATE_RESULTS.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("READ_RESULTS_FROM_LOG.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("CHANGE_ALL_STARTTIMES.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("CHANGE_CATEGORY_STARTTIME.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("SWITCH_CARDS.Text"));
            rpc_comboBoxRelayFunction.Items.Add(GetString("MODIFY_CONTROLPOINT.Text"));
            // Selecting the prompt makes the execute button do nothing until a function is chosen.
            rpc_comboBoxRelayFunction.SelectedIndex = 0;
        }
        #endregion
        #region Buttons

        private void rpc_buttonRelaySearch_Click(object sender, EventArgs e)
        {
            DoSearch();
        }
        private void rpc_buttonRelayClear_Click(object sender, EventArgs e)
        {
            // False keeps the category list; only entries and checks are reset.
            ClearUI(false);
            ClearGrid();
        }
        private void rpc_buttonRelayShowResults_Click(object sender, EventArgs e)
        {
            DoShowResultsDialog();
        }
        private void rpc_buttonRelayTeamInfo_Click(object sender, EventArgs e)
        {
            DoShowTeamDialog();
        }
        private void rpc_buttonRelayCloseChange_Click(object sender, EventArgs e)
        {
            DoShowChangeCloseDialog();
        }
        private void rpc_buttonRelayExecute_Click(object sender, EventArgs e)
        {
            // Index 0 and any index outside 1 to 6 run nothing.
            var selIndex = rpc_comboBoxRelayFunction.SelectedIndex;
            if (selIndex == 1) DoRecalculatobriRio();
            else if (selIndex == 2) DoReadResultsFromLog();
            else if (selIndex == 3) DoChangeStartTimeForAll();    
            else if (selIndex == 4) DoChangeStartTimeForCategory();
            else if (selIndex == 5) DoSwitchCards();
            else if (selIndex == 6) DoModifyControlpoint();
        }
        private void rpc_buttonRelaySave_Click(object sender, EventArgs e)
        {
            DoSave();
        }
        #endregion

        #region Grid
        /// <summary>
        /// Creates grid if not yet created.
        /// </summary>
        public void CreateGrid()
        {
            // The language provider is read at creation; later changes reach the grid through
            // LanguageChanged.
            if (grid == null) grid = new RelayRepairGrid(rpc_panelRelayGrid, rpc_tableLayoutRelayPanelGrid, langProvider, this, this);
        }

        /// <summary>
        /// Delegate used to call ClearGrid again on the UI thread.
        /// </summary>
        private delegate void DoClearGrid();
        /// <summary>
        /// Clears the grid.
        /// </summary>
        private void ClearGrid()
        {
            // Called during shutdown, which may run off the UI thread, so Invoke moves the work to
            // it.
            if (InvokeRequired) { Invoke(new DoClearGrid(ClearGrid)); return; }
            try { if (grid != null) grid.ClearGrid(); }
            catch (Exception ex) { Log("ClearGrid", ex); }
        }
        #endregion

        #region UI & Grid modifications

        /// <summary>
        /// Delegate used to call ClearUI again on the UI thread with the same flag.
        /// </summary>
        private delegate void DoClearUI(bool shutDownCleanup);
        private void ClearUI(bool shutdownCleanup)
        {
            // The flag travels in the Invoke argument array so the UI thread repeats the call with
            // the same value.
            if (InvokeRequired) { Invoke(new DoClearUI(ClearUI), new Object[] { shutdownCleanup }); return; }
            // Only shutdown removes the category names; a normal clear keeps them for the next
            // search.
            if (shutdownCleanup) rpc_comboBoxRelayCategory.Items.Clear();
            rpc_comboBoxRelayCategory.Text = "";
            rpc_textBoxRelayCompNo.Text = "";
            rpc_textBoxRelayTeam.Text = "";
            rpc_textBoxRelayLeg.Text = "";
            rpc_textBoxRelayCardNo.Text = "";
            rpc_textBoxRelayName.Text = "";
            rpc_checkBoxRelayLoan.Checked = false;
            rpc_checkBoxRelayPenalty.Checked = false;
            rpc_checkBoxRelayNoPunchData.Checked = false;
            rpc_checkBoxTeamStatus.Checked = false;
            // Statuses are unchecked last, so all search criteria are back to empty.
            UncheckStatuses();
        }
        #endregion
        #endregion
    }
}
