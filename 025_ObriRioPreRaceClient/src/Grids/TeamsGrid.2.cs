/*
 * Shows relay teams in an editable grid, one row per team, and writes each edit straight to the
 * competition database. LoadGrid fills the rows from the database, and OnCellValueChanged checks
 * each edited cell, updates the row's Team object and saves it with db.ModifyTeam. Each row keeps
 * its Team object in the Tag of column 0 and its category id in the Tag of the name column. Most
 * other methods read these two tags. Changes to the selected team are raised through the
 * teamChanged event, and the main form is told when the number of teams or the club list changes.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra.ObriRioGrid;
using ObriRio.UtilityClasses;
using SourceGrid;
using ObriRio.PreRaceClient.Dialogs;

namespace ObriRio.PreRaceClient.Grids
{
    public class TeamsGrid : CompetitorsGrid
    {
        #region Data Columns
        /// <summary>
        /// Same index as COLUMN_CATEGORY, so the Team object for a row lives in the Tag of the
        /// category cell.
        /// </summary>
        private const int DATA_COLUMN_TEAM = 0;
        /// <summary>
        /// Same index as COLUMN_TEAM_NAME, whose Tag holds the row's category id; 0 there means no
        /// category has been chosen yet.
        /// </summary>
        private const int DATA_COLUMN_CATEGORY_ID = 1;
        #endregion

        #region Columns
        /// <summary>
        /// Display column indexes; they must match the order of the AddColumn calls in
        /// InitializeColumns, because headers, tooltips, editors and values are all addressed by
        /// these numbers.
        /// </summary>
        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_TEAM_NAME = 1;
        private const int COLUMN_TEAM_NUMBER = 2;
        private const int COLUMN_COUNTRY = 3;
        private const int COLUMN_COMPNO = 4;
        private const int COLUMN_LATE_ENTRANT = 5;
        #endregion

        /// <summary>
        /// Delegate list behind the teamChanged event; NotifySelectedTeamChanged invokes it
        /// directly.
        /// </summary>
        private TeamChangedEventHandler actionTeamChanged;
        public event TeamChangedEventHandler teamChanged
		{
			// Adds a handler without a lock: it builds the combined delegate and swaps it in only
			// if the field still holds the value read, and it retries when another thread changed
			// the field in between.
			add
			{
				TeamChangedEventHandler eventHandler = actionTeamChanged;
				TeamChangedEventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					TeamChangedEventHandler value2 = 	(TeamChangedEventHandler) Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<TeamChangedEventHandler>(ref actionTeamChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			// Same compare-and-swap retry loop as add, removing the handler instead.
			remove
			{
				TeamChangedEventHandler eventHandler = actionTeamChanged;
				TeamChangedEventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					TeamChangedEventHandler value2 = 	(TeamChangedEventHandler) Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<TeamChangedEventHandler>(ref actionTeamChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
        
        #region Constructors
        public TeamsGrid(Panel locationPanel, Control parentControl,
            CompetitionDatabase database, ObriRio.LanguageHandling.LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ObriRio.UtilityClasses.ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
        {
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }
        #endregion

        #region Selection events
        /// <summary>
        /// After sorting, the selected row can hold a different team, so listeners are told which
        /// team is now current.
        /// </summary>
        protected override void OnSortedRangeRows(SortRangeRowsEventArgs e)
        {
            base.OnSortedRangeRows(e);
            NotifySelectedTeamChanged(GetCurrentTeam());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the six columns in the order of the COLUMN_ constants; the third argument on the
        /// number columns is the value passed along with the column type.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CATEGORY.Text"),typeof(ComboExclusive));
            AddColumn(GetString("COLUMN_NAME.Text"),typeof(ComboStandard));
            AddColumn("#", typeof(int), "1");
            AddColumn(GetString("COLUMN_COUNTRY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COMPNO.Text"), typeof(int), "0");
            AddColumn(GetString("LATE_FEE_LETTER.Text"), typeof(bool));
            SetTooltipTexts();
        }
        /// <summary>
        /// Rewrites the header texts in row 0 for the current language; the team number header
        /// stays "#" in every language.
        /// </summary>
        private void UpdateColumns()
        {
            this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_TEAM_NAME].Value = GetString("COLUMN_NAME.Text");
            this[0, COLUMN_TEAM_NUMBER].Value = "#";
            this[0, COLUMN_COUNTRY].Value = GetString("COLUMN_COUNTRY.Text");
            this[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPNO.Text");
            this[0, COLUMN_LATE_ENTRANT].Value = GetString("LATE_FEE_LETTER.Text");
        }
        /// <summary>
        /// Limits how many characters the cell editor accepts for each column; the team number and
        /// late-entrant columns get no limit here.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_CATEGORY:
                    ((System.Windows.Forms.ComboBox)((SourceGrid.Cells.Editors.ComboBox)this[row, col].Editor).Control).MaxLength = 20;
                    break;
                case COLUMN_TEAM_NAME:
                    ((System.Windows.Forms.ComboBox)((SourceGrid.Cells.Editors.ComboBox)this[row, col].Editor).Control).MaxLength = 50;
                    break;
                case COLUMN_COUNTRY:
                    ((System.Windows.Forms.TextBoxBase)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 30;
                    break;
                case COLUMN_COMPNO:
                    ((System.Windows.Forms.TextBoxBase)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 8;
                    break;
            }
        }
        /// <summary>
        /// Runs after a language switch so that headers and tooltips are both read again from the
        /// language handler.
        /// </summary>
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
        }
        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_CATEGORY, GetString("TEAM_CATEGORY.Text"));
            SetColumnToolTip(COLUMN_TEAM_NAME, GetString("TEAM_NAME.Text"));
            SetColumnToolTip(COLUMN_TEAM_NUMBER, GetString("TEAM_NUMBER.Text"));
            SetColumnToolTip(COLUMN_COUNTRY, GetString("TEAM_COUNTRY.Text"));
            SetColumnToolTip(COLUMN_COMPNO, GetString("TEAM_COMPNO.Text"));
            SetColumnToolTip(COLUMN_LATE_ENTRANT, GetString("TOOLTIP_LATE_FEE.Text"));
        }
        /// <summary>
        /// Lets the base size the columns to their content, then raises category, name and country
        /// to minimum widths of 70, 150 and 20 pixels so that narrow or empty columns stay usable.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();

            if (this.Columns[COLUMN_CATEGORY].Width < 70)
            {
                this.Columns[COLUMN_CATEGORY].Width = 70;
            }
            if (this.Columns[COLUMN_TEAM_NAME].Width < 150)
            {
                this.Columns[COLUMN_TEAM_NAME].Width = 150;
            }
            if (this.Columns[COLUMN_COUNTRY].Width < 20)
            {
                this.Columns[COLUMN_COUNTRY].Width = 20;
            }
        }
        /// <summary>
        /// The category id sits in the Tag of the name column, not the category column, whose Tag
        /// holds the Team.
        /// </summary>
        protected override int GetCategoryId(int row)
        {
            return (int)this[row, COLUMN_TEAM_NAME].Tag;
        }
        public override void UpdateCategories()
        {
            DoUpdateCategories(COLUMN_CATEGORY, 0);
        }
        public override void UpdateClubs()
        {
            DoUpdateClubs(COLUMN_TEAM_NAME);
        }
        /// <summary>
        /// Clears the grid and fills it with the teams of one category and club; the localized "all
        /// clubs" label is turned into an empty club filter before the query.
        /// </summary>
        public void LoadGrid(int categoryId, string club)
        {
            ClearMembers();
            ClearGrid();
            string allClubs = GetString("ALL_CLUBS.Text");
            if (club == allClubs)
            {
                club = "";
            }
            try
            {
                List<Team> teams = db.GetTeams(categoryId, club);
                // With no teams, the name column still gets at least 100 pixels so the empty grid
                // shows a usable column.
                if (teams.Count < 1)
                {
                    if (Columns[COLUMN_TEAM_NAME].Width < 100)
                    {
                        Columns[COLUMN_TEAM_NAME].Width = 100;
                    }
                    return;
                }
                bool someoneRemoved = false;
                string categoryName = "";
                foreach (Team t in teams)
                {
                    // An empty category name means the team's category id is not among the known
                    // categories; such a team is deleted from the database and gets no row, and
                    // one message is shown after the loop.
                    categoryName = GetCategoryNameFromId(t.CategoryId);
                    if (categoryName == "")
                    {
                        someoneRemoved = true;
                        try
                        {
                            db.DeleteTeam(t.Id);
                        }
                        catch (Exception db_ex)
                        {
                            // A failed delete is only logged, so loading carries on with the
                            // remaining teams.
                            this.Log("LoadGrid", db_ex);
                        }
                        continue;
                    }
                    int rowCount = AddRow();
                    // DATA_COLUMN_TEAM is column 0, so this Tag is the one GetCurrentTeam reads
                    // back.
                    this[rowCount, DATA_COLUMN_TEAM].Tag = t;
                    this[rowCount, COLUMN_CATEGORY].Value = categoryName;
                    // The category id is kept in the name cell's Tag for GetCategoryId,
                    // CheckCategoryFilled and CanCategoryBeChanged.
                    this[rowCount, COLUMN_TEAM_NAME].Tag = t.CategoryId;
                    this[rowCount, COLUMN_TEAM_NAME].Value = t.ClubName;
                    this[rowCount, COLUMN_TEAM_NUMBER].Value = t.TeamNo;
                    this[rowCount, COLUMN_COUNTRY].Value = t.Country;
                    this[rowCount, COLUMN_COMPNO].Value = t.CompNo;

                    // Fires for each row as it is added, so during loading listeners end up seeing
                    // the last team loaded.
                    NotifySelectedTeamChanged(t);

                    this[rowCount, COLUMN_TEAM_NAME].AddController(menuController);
                    // The late-entrant checkbox shows the first leg's LateRegistered value; a team
                    // with no persons leaves the cell unset.
                    List<Person> persons = db.GetPersonsOfTeam(t.Id);
                    if (persons.Count > 0)
                    {
                        this[rowCount, COLUMN_LATE_ENTRANT].Value = persons[0].LateRegistered;
                    }
                }
                if (someoneRemoved)
                {
                    // The cursor is reset before the modal message so the user does not see a wait
                    // cursor while reading it.
                    parentControl.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("ERROR_IN_LOADING_GRID.Text"), 
                        MessageBoxIcon.Asterisk);
                }
                // Refreshes the combo choices once all rows exist.
                UpdateComboCells();
            }
            catch (Exception ex)
            {
                this.Log("LoadGrid", ex);
                ErrorHandler.Trace(ex);
                // On any failure the partly filled grid is cleared before the exception is passed
                // on to the caller.
                ClearGrid();
                throw;
            }
            // Puts focus on the first data row (row 0 is the header) and resizes columns only when
            // rows were added.
            if (RowCount() > 0)
            {
                this.Focus(1, COLUMN_CATEGORY);
                this.AutoSizeCells();
            }
        }
        /// <summary>
        /// Supplies combo choices: category names from GetCategories when a database is set, club
        /// names from the local ldbClubs list, and the base choices when either list is null.
        /// </summary>
        protected override object[] GetComboValues(int row, int col)
        {
            switch (col)
            {
                case COLUMN_CATEGORY:
                    if (db != null)
                    {
                        string[] out_array = GetCategories();
                        if (out_array != null)
                        {
                            return out_array;
                        }
                    }
                    break;
                case COLUMN_TEAM_NAME:
                    string[] clubs = GetClubsFromLDB();
                    if (clubs != null)
                    {
                        return clubs;
                    }
                    break;
            }
            return base.GetComboValues(row, col);
        }
        private Team GetCurrentTeam()
        {
            int row = GetSelectedRow();
            return GetCurrentTeam(row);
        }
        /// <summary>
        /// Returns null for rows that have no saved team yet, such as a blank row added by
        /// AddNewTeam.
        /// </summary>
        private Team GetCurrentTeam(int row)
        {
            if (this[row, COLUMN_CATEGORY].Tag != null)
            {
                return (Team)this[row, COLUMN_CATEGORY].Tag;
            }
            return null;
        }
        /// <summary>
        /// Succeeds only when the name cell's Tag holds a category id greater than 0; otherwise it
        /// shows a message and returns false with categoryId 0.
        /// </summary>
        private bool CheckCategoryFilled(int row, out int categoryId)
        {
            categoryId = 0;
            if (this[row, COLUMN_TEAM_NAME].Tag != null && (int)this[row, COLUMN_TEAM_NAME].Tag > 0)
            {
                categoryId = (int)this[row, COLUMN_TEAM_NAME].Tag;
                return true;
            }
            Utilities.OkMessageBox(GetString("ENTER_CATEGORY_FIRST.Text"), MessageBoxIcon.Asterisk);
            return false;
        }
        /// <summary>
        /// current is the grid's row count from RowCount() and all is the total number of teams in
        /// the database.
        /// </summary>
        public void GetTeamCount(ref int current, ref int all)
        {
            current = this.RowCount();
            all = db.GetTeamCount();
        }
        /// <summary>
        /// Succeeds only for a non-empty team name, and otherwise shows a message, so callers can
        /// simply return false.
        /// </summary>
        private bool CheckTeamNameFilled(int row, out string teamName)
        {
            teamName = "";
            if (this[row, COLUMN_TEAM_NAME].Value != null && this[row, COLUMN_TEAM_NAME].Value.ToString() != "")
            {
                teamName = this[row, COLUMN_TEAM_NAME].Value.ToString();
                return true;
            }
            Utilities.OkMessageBox(GetString("ENTER_TEAM_NAME_FIRST.Text"), MessageBoxIcon.Asterisk);
            return false;
        }
        protected override void OnRowChanged(int row)
        {
            NotifySelectedTeamChanged(GetCurrentTeam(row));
        }
        /// <summary>
        /// Raises a plain selection-change event for the given team, which may be null.
        /// </summary>
        private void NotifySelectedTeamChanged(Team team)
        {
            actionTeamChanged(this, TeamEventArgs.CreateTeamChangeEvent(team));
        }
        /// <summary>
        /// Raises an event that also carries updateCourses, used when leg courses or leg counts
        /// were changed.
        /// </summary>
        private void NotifySelectedTeamChanged(Team team, bool updateCourses)
        {
            actionTeamChanged(this, TeamEventArgs.CreateEvent(team, updateCourses));
        }
        /// <summary>
        /// Checks and saves one edited cell; returning false tells the caller the edit was not
        /// accepted.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                Team t = GetCurrentTeam(row);
                // A row without a Team object accepts only a category edit, since picking a
                // category is what creates the team.
                if (t == null && col != COLUMN_CATEGORY)
                {
                    Utilities.OkMessageBox(GetString("ENTER_CATEGORY_FIRST.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
                switch (col)
                {
                    case COLUMN_CATEGORY:
                        string catName = "";
                        int categoryId = -1;
                        if (this[row, col].Value != null)
                        {
                            catName = this[row, col].Value.ToString();
                            // A category id of -1 means the typed name matches no known category.
                            categoryId = GetCategoryIdFromName(catName);
                            if (categoryId == -1)
                            {
                                ShowUndefinedError();
                                return false;
                            }
                            if (t == null)
                            {
                                // First category on a blank row: DoAddTeam creates and saves the
                                // team in this same row, so the ModifyTeam call below is skipped
                                // by returning here.
                                DoAddTeam(categoryId, "", row, false);
                                return true;
                            }
                            int new_team_no;
                            // Changing the category of an existing team may ask the user questions
                            // and change the team's legs; a refusal or block leaves the team
                            // unchanged.
                            if (!CanCategoryBeChanged(row, categoryId, out new_team_no))
                            {
                                return false;
                            }
                            t.TeamNo = new_team_no;
                            this[row, COLUMN_TEAM_NUMBER].Value = new_team_no; 
                        }
                        else
                            return false;
                        t.CategoryId = categoryId;
                        // Keeps the row's category id tag in step with the team so later checks
                        // read the new category.
                        this[row, COLUMN_TEAM_NAME].Tag = categoryId;
                        break;
                    case COLUMN_TEAM_NAME:
                        {
                            int categoryId1;
                            if (!CheckCategoryFilled(row, out categoryId1))
                            {
                                return false;
                            }
                            if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                            {
                                return false;
                            }
                            string clubName = this[row, col].Value.ToString();
                            // A new club name gets the lowest free team number for that club in
                            // this category, with no team excluded from the search.
                            int teamNumber = GetNextTeamNumber(clubName, categoryId1, 0);
                            t.TeamNo = teamNumber;
                            this[row, COLUMN_TEAM_NUMBER].Value = teamNumber;
                            t.ClubName = clubName;
                            // Legs store the team name and number in their Club field, so they are
                            // rewritten after every name or number change.
                            UpdateTeamNameToLegs(t);
                            MainForm frm = (MainForm)parentControl.FindForm();
                            // The club is also added to the main form's list and to the local
                            // ldbClubs list, which is kept sorted and free of duplicates.
                            frm.AddClub(clubName);
                            if (ldbClubs == null)
                            {
                                ldbClubs = new string[1];
                                ldbClubs[0] = clubName;
                            }
                            else
                            {
                                List<string> clubs = new List<string>(ldbClubs);
                                if (!clubs.Contains(clubName))
                                {
                                    clubs.Add(clubName);
                                    clubs.Sort();
                                    ldbClubs = clubs.ToArray();
                                }
                            }
                            NotifySelectedTeamChanged(t);
                            break;
                        }
                    case COLUMN_TEAM_NUMBER:
                        {
                            int categoryId1;
                            if (!CheckCategoryFilled(row, out categoryId1))
                            {
                                return false;
                            }
                            string teamName;
                            if (!CheckTeamNameFilled(row, out teamName))
                            {
                                return false;
                            }
                            // A cleared number cell counts as 1.
                            int newNumber = 1;
                            if (this[row, col].Value != null)
                                newNumber = (int)this[row, col].Value;
                            int suggested_teamnumber;
                            // Team number 0 or a number already used by this club in this category
                            // is rejected, and the lowest free number is suggested instead.
                            if (!CanTeamNumberBeAdded(categoryId1, teamName, newNumber, out suggested_teamnumber))
                            {
                                parentControl.Cursor = Cursors.Default;
                                string s1 = string.Format(GetString("TEAM_NUMBER_IN_USE.Text"), suggested_teamnumber);
                                // For 0 a different message is used, but it offers the same
                                // suggested number.
                                if (newNumber == 0)
                                {
                                    s1 = string.Format(GetString("TEAM_NUMBER_MUST_BE_LARGER_THAN_ZERO.Text"), suggested_teamnumber);
                                }

                                if (Utilities.MessageBox(s1, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    return false;
                                }
                                // If the user accepts, the suggestion replaces the typed value
                                // both in the team and in the cell.
                                newNumber = suggested_teamnumber;
                                this[row, col].Value = suggested_teamnumber;
                            }
                            t.TeamNo = newNumber;
                            UpdateTeamNameToLegs(t);
                            NotifySelectedTeamChanged(t);
                            break;
                        }
                    case COLUMN_COMPNO:
                        int newCompNo = (int)this[row, col].Value;
                        // A competition number of 0 is always accepted; any other number already
                        // held by a team is refused with a message.
                        if (!CanTeamCompNumberBeAdded(newCompNo, t.Id))
                        {
                            return false;
                        }
                        t.CompNo = newCompNo;
                        break;
                    case COLUMN_COUNTRY:
                        // A null country leaves the stored country as it was.
                        if (this[row, col].Value != null)
                            t.Country = this[row, col].Value.ToString();
                        break;
                    case COLUMN_LATE_ENTRANT:
                        if (this[row, col].Value != null)
                        {
                            // The late flag is written to every leg of the team, not to the team
                            // record.
                            SetLateEntrant(t.Id, (bool)this[row, col].Value);
                        }
                        break;
                    default:
                        // Reached only for a column index outside the six defined columns; the
                        // catch below reports and logs it.
                        throw new Exception("Undefined column");
                }
                // Every accepted edit saves the whole team; only a category change marks the team
                // count as changed on the main form.
                db.ModifyTeam(t);
                if (col == 0)
                {
                    SetTeamsUpdated();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the checks or database calls is reported and logged, and the edit
                // is refused.
                parentControl.Cursor = Cursors.Default;
                ObriRio.UtilityClasses.ErrorHandler.ReportError(1, ex);
                this.Log("OnCellValueChanged", ex);
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the wait cursor never stays
                // on and the grid gets focus back.
                parentControl.Cursor = Cursors.Default;
                this.SetFocus();
            }
        }
        /// <summary>
        /// Writes the team's club name into the Club field of each leg, followed by the team number
        /// when it is above 0: club "Lakeside" with number 2 becomes "Lakeside 2", and with number
        /// 0 just "Lakeside". Teams with Id 0 or less are skipped.
        /// </summary>
        private void UpdateTeamNameToLegs(Team team)
        {
            if (team != null && team.Id>0)
            {
                var persons = db.GetPersonsOfTeam(team.Id);
                foreach (var p in persons)
                {
                    p.Club = team.ClubName;
                    if (team.TeamNo > 0)
                    {
                        p.Club = p.Club + " " + team.TeamNo.ToString();
                    }
                }
                db.ModifyPersons(persons.ToArray());
            }
        }
        private void SetLateEntrant(int teamId, bool late)
        {
            // set legs late
            var team_legs = db.GetPersonsOfTeam(teamId);
            foreach (var p in team_legs)
            {
                p.LateRegistered = late;
            }
            db.ModifyPersons(team_legs.ToArray());
        }
        /// <summary>
        /// Returns true when the number can be used; on false, newTeamNumber holds the lowest free
        /// number from GetNextTeamNumber, and otherwise it stays 1.
        /// </summary>
        protected bool CanTeamNumberBeAdded(int categoryId, string teamName, int teamNumber, out int newTeamNumber)
        {
            newTeamNumber = 1;
            if (teamNumber == 0 || db.FindTeam(categoryId, teamName, teamNumber))
            {
                newTeamNumber = GetNextTeamNumber(teamName, categoryId, 0);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true for 0 or for a number that db.FindTeam does not report as used; otherwise
        /// it shows a message and returns false.
        /// </summary>
        protected bool CanTeamCompNumberBeAdded(int compNo, int excludeTeamId)
        {
            if (compNo == 0)
            {
                return true;
            }
            if (db.FindTeam(compNo))
            {
                parentControl.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("NUMBER_ALREADY_IN_USE.Text"), MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Moves a team to another category. It is blocked if any leg has a CheckingStatus other
        /// than 0. The user must confirm when the leg count differs or when legs have courses. Legs
        /// are then added or removed to match the new category, and newTeamNo receives the lowest
        /// free number in the new category.
        /// </summary>
        protected bool CanCategoryBeChanged(int row, int newCatId, out int newTeamNo)
        {
            Team t = GetCurrentTeam(row);
            newTeamNo = t.TeamNo;
            bool hasCourses = false;
            List<Person> persons = new List<Person>();
            if (t != null)
            {
                persons = db.GetPersonsOfTeam(t.Id);
                foreach (Person p in persons)
                {
                    if (p.CheckingStatus != 0)
                    {
                        Utilities.OkMessageBox(
                            GetString("CANNOT_CHANGE_CATEGORY.Text"),
                            MessageBoxIcon.Asterisk);
                        return false;
                    }
                    // Any leg with a course means those courses will be cleared, so the user is
                    // asked first.
                    if (p.CourseId > 0)
                    {
                        hasCourses = true;
                    }
                }
            }
            // The old category id comes from the name cell's Tag; the team's own CategoryId is
            // only set further down.
            int rowCIndex = (int)this[row, COLUMN_TEAM_NAME].Tag;
            Category catOrg = db.GetCategoryByPrimayKey(rowCIndex);
            Category catNew = db.GetCategoryByPrimayKey(newCatId);
            int nLegAmount = 0;
            if (catNew.RelayLegAmount != catOrg.RelayLegAmount)
            {
                if (Utilities.MessageBox(
                    GetString("NEW_CATEGORY_HAS_DIFFERENT_AMOUNT_OF_LEGS.Text"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
                var oLegs = db.GetLegsOfTeam(t.Id);
                // Difference between the new category's leg count and the legs the team has: new 5
                // with 3 legs gives 2 to add, new 2 with 3 legs gives -1, meaning one leg is
                // removed.
                nLegAmount = catNew.RelayLegAmount - oLegs.Count;
            }
            if (hasCourses &&
                Utilities.MessageBox(
                    GetString("LEG_COURSES_WILL_BE_CLEARED.Text"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
            {
                return false;
            }

            // Works out the number before the legs are changed; the caller stores it in the team
            // and in the cell.
            newTeamNo = GetNextTeamNumber(t.ClubName, newCatId, 0);

            // Each leg loses its course and moves to the new category.
            foreach (Person p in persons)
            {
                p.CourseId = 0;
                p.CategoryId = newCatId;
                db.ModifyPerson(p, false);
            }
            t.CategoryId = newCatId;
            bool c_changed = false;
            // A positive difference adds legs and a negative one removes legs; both tell listeners
            // to refresh courses and make the main form reload its competitors.
            if (nLegAmount > 0)
            {
                db.AddLegsToTeam(nLegAmount, t.Id, newCatId);
                NotifySelectedTeamChanged(t, true);
                c_changed = true;
            }
            else if (nLegAmount < 0)
            {
                db.RemoveLegsFromTeam(-nLegAmount, t.Id);
                NotifySelectedTeamChanged(t, true);
                c_changed = true;
            }
            else if (hasCourses)
            {
                NotifySelectedTeamChanged(t, true);
            }
            if (c_changed)
            {
                MainForm frm = (MainForm)parentControl.FindForm();
                frm.UpdateCompetitors();
            }
            return true;
        }
        /// <summary>
        /// The name and category columns are passed to the base check for rows that are still
        /// missing a name or a category.
        /// </summary>
        public bool HasUnNamedTeams()
        {
            return HasUnNamedItems(COLUMN_TEAM_NAME, COLUMN_CATEGORY);
        }
        /// <summary>
        /// Adds a team row. It needs categories for the current day and stops when an unnamed row
        /// already exists. With a category given, the team is created at once; otherwise only a
        /// blank row is added.
        /// </summary>
        public void AddNewTeam(int categoryId, string club)
        {
            // A null result means there are no categories for the current day, so the user is told
            // to add categories first.
            ObriRio.DataAccessLayer.Category[] adaptedArray = db.GetCategoriesOfCurrentDay();
            if (adaptedArray == null)
            {
                Utilities.OkMessageBox(GetString("ADD_CATEGORIES_FIRST.Text"),
                    MessageBoxIcon.Asterisk);
                return;
            }
            if (HasUnNamedTeams())
                return;
            if (categoryId > 0)
            {
                DoAddTeam(categoryId, club, 0, true);
            }
            else
            {
                int rowCount = AddRow();
                // A blank row gets category id 0 and no Team, so only a category edit is accepted
                // on it until a category is chosen.
                this[rowCount, COLUMN_TEAM_NAME].Tag = 0;
                this[rowCount, COLUMN_CATEGORY].Tag = null;
                this.Focus(rowCount, 0);
            }
        }
        /// <summary>
        /// Creates a team with the category's number of legs and fills a row for it. A row of 0 or
        /// less appends a new row; a positive row fills that existing row. When changeFocusCell is
        /// true, focus moves on to the next cell to edit.
        /// </summary>
        private bool DoAddTeam(int categoryId, string club, int row, bool changeFocusCell)
        {
            Team t = Team.CreateEmptyTeam();
            t.TeamNo = 1;
            t.CategoryId = categoryId;
            string allClubs = GetString("ALL_CLUBS.Text");
            // The localized "all clubs" label is a filter choice, not a club, so it is never
            // stored as a name.
            if (club != allClubs)
            {
                t.ClubName = club;
            }
            int rowCount = row;
            if (row < 1)
            {
                rowCount = AddRow();
            }
            Category c = db.GetCategoryByPrimayKey(categoryId);
            try
            {
                // A category with fewer than 1 leg cannot hold a relay team, so the new row is
                // removed and nothing is saved.
                if (c.RelayLegAmount < 1)
                {
                    Utilities.OkMessageBox(GetString("LEG_AMOUNT_NOT_ENTERED.Text"),
                        MessageBoxIcon.Asterisk);
                    RemoveRow(rowCount);
                    return false;
                }
                if (!db.AddNewTeam(t, c.RelayLegAmount))
                {
                    // A failed save with row 0 raises an exception, which the catch below uses to
                    // remove the appended row before passing the exception on; with an existing
                    // row it only returns false.
                    if (row == 0)
                        throw new Exception("Team Add Failed");
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                this.Log("DoAddTeam", ex);
                RemoveRow(rowCount);
                throw;
            }
            this[rowCount, COLUMN_TEAM_NAME].Tag = categoryId;
            this[rowCount, COLUMN_CATEGORY].Tag = t;
            this[rowCount, COLUMN_CATEGORY].Value = GetCategoryNameFromId(categoryId);
            this[rowCount, COLUMN_TEAM_NUMBER].Value = t.TeamNo;
            if (club != allClubs && club != "")
            {
                this[rowCount, COLUMN_TEAM_NAME].Value = club;
                // The new team's own id is excluded so its provisional number 1 does not count as
                // taken; when 1 is already used by this club, the team is saved again with the
                // lowest free number.
                int nextNumber = GetNextTeamNumber(club, categoryId, t.Id);
                if (nextNumber > 1)
                {
                    t.TeamNo = nextNumber;
                    db.ModifyTeam(t);
                    this[rowCount, COLUMN_TEAM_NUMBER].Value = t.TeamNo;
                }
                NotifySelectedTeamChanged(t);
                // With a club already known, focus moves on to the country cell; without one, it
                // moves to the name cell.
                if (changeFocusCell)
                {
                    Focus(rowCount, COLUMN_COUNTRY);
                }
            }
            else
            {
                NotifySelectedTeamChanged(t);
                if (changeFocusCell)
                {
                    Focus(rowCount, COLUMN_TEAM_NAME);
                }
            }
            SetTeamsUpdated();
            return true;
        }
        /// <summary>
        /// Counts the database teams for a category and club, treating the "all clubs" label as no
        /// club filter, just as LoadGrid does.
        /// </summary>
        public int GetTeamCount(int categoryId, string club)
        {
            string allClubs = GetString("ALL_CLUBS.Text");
            if (club == allClubs)
            {
                club = "";
            }
            List<Team> teams = db.GetTeams(categoryId, club);
            return teams.Count;
        }
        /// <summary>
        /// Returns the lowest team number from 1 to 99 not used by the club's other teams in this
        /// category: numbers 1, 2 and 4 in use give 3. With no such teams, or with all of 1 to 99
        /// in use, it returns 1.
        /// </summary>
        private int GetNextTeamNumber(string teamName, int categoryId, int excludeTeamId)
        {
            List<Team> teams = db.GetTeams(teamName, categoryId, excludeTeamId);
            if (teams.Count > 0)
            {
                for (int i = 1; i < 100; i++)
                {
                    bool found = false;
                    foreach (Team t in teams)
                    {
                        if (t.TeamNo ==i )
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        return i;
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Deletes every selected team from the database and its row from the grid, then reports
        /// the new selection, or null when no row is left selected.
        /// </summary>
        public void RemoveTeam()
        {
            try
            {
                // Ends any edit still open in the active cell first, so a pending value is not
                // applied to a row being removed; a failure there is only traced.
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            ArrayList rowsToRemove = new ArrayList();
            List<int> teamsToRemove = new List<int>();
            // Starts at 1 because row 0 is the header; rows without a saved team are removed from
            // the grid without a database call.
            for (int rowCount = 1; rowCount < RowsCount; rowCount++)
            {
                if (Selection.IsSelectedRow(rowCount))
                {
                    try
                    {
                        Team t = GetCurrentTeam(rowCount);
                        if (t != null)
                        {
                            teamsToRemove.Add(t.Id);
                        }
                        rowsToRemove.Add(rowCount);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Trace(ex);
                        // If reading a row fails, the rows collected so far are removed from the
                        // grid before the exception is passed on, while their teams stay in the
                        // database.
                        RemoveRows(rowsToRemove, 0);
                        throw;
                    }        
                }
            }
            if (teamsToRemove.Count > 0)
            {
                // All collected team ids are deleted in one call, before any rows are removed.
                db.DeleteTeams(teamsToRemove);
            }
            if (rowsToRemove.Count > 0)
            {
                RemoveRows(rowsToRemove, 0);
            }
            int row = GetSelectedRow();
            if (row > 0)
            {
                NotifySelectedTeamChanged(GetCurrentTeam(row));
            }
            else
            {
                NotifySelectedTeamChanged(null);
            }
            SetTeamsUpdated();
        }
        /// <summary>
        /// Deletes teams whose category or name cell is null or empty, both from the database and
        /// from the grid, and returns false at the first failure.
        /// </summary>
        public bool RemoveUnnamedTeams()
        {
            for (int rowCount = 1; rowCount < RowsCount; rowCount++)
            {
                if (this[rowCount, COLUMN_CATEGORY].Value == null ||
                    this[rowCount, COLUMN_TEAM_NAME].Value == null ||
                    ((string)this[rowCount, COLUMN_CATEGORY].Value).CompareTo("") == 0 ||
                    ((string)this[rowCount, COLUMN_TEAM_NAME].Value).CompareTo("") == 0)
                {
                    try
                    {
                        Team t = GetCurrentTeam(rowCount);
                        if (t != null)
                        {
                            db.DeleteTeam(t.Id);
                        }
                        RemoveRow(rowCount);
                        // Removing a row moves the next row up into this index, so the counter
                        // steps back to check it too.
                        rowCount--;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Trace(ex);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Sets a flag on the main form that the team count needs to be refreshed.
        /// </summary>
        private void SetTeamsUpdated()
        {
            MainForm frm = (MainForm)parentControl.FindForm();
            frm.UpdateTeamsCount = true;
        }
        #endregion

        #region Context menu
        /// <summary>
        /// Renames a club for every team in the database whose club name matches the selected row's
        /// name, ignoring case and outer spaces. It then renames matching cells in the grid and
        /// reloads the club lists in this grid and the main form filter.
        /// </summary>
        private void MenuItemClubNameFixClick(object sender, EventArgs e)
        {
            try
            {
                if(base.Selection.ActivePosition.Row>0)
                {
                    string clubName = "";
                    if(this[Selection.ActivePosition.Row, COLUMN_TEAM_NAME].Value != null)
                    {
                        clubName = this[Selection.ActivePosition.Row, COLUMN_TEAM_NAME].Value.ToString();
                    }
                    // Nothing happens when the selected row has no club name.
                    if(clubName.Trim().Length < 1)
                    {
                        return;
                    }
                    ObriRio.UtilityClasses.InputDialog dlg = new ObriRio.UtilityClasses.InputDialog(GetString("NEW_NAME.Text"));
                    if(dlg.ShowDialog()==DialogResult.OK)
                    {
                        string newName = dlg.InputValue;
                        if(newName.Trim().Length>0)
                        {
                            // Single quotes in the old name are doubled so that a club name with
                            // an apostrophe stays inside the quoted SQL literal.
                            string sql_teams = string.Format("SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}'",clubName.Trim().ToLower().Replace("'", "''"));
                            List<Team> ttt = db.GetTeamsBySql(sql_teams);
                            if(ttt.Count > 0)
                            {
                                foreach(Team t in ttt)
                                {
                                    t.ClubName = newName;
                                    db.ModifyTeam(t);
                                }

                                // Grid rows are matched by the same trimmed, lower-case comparison
                                // used in the query, so rows shown under a different letter case
                                // are renamed too.
                                for(int i=1;i<RowsCount; i++)
                                {
                                    if(this[i, COLUMN_TEAM_NAME].Value != null && this[i, COLUMN_TEAM_NAME].Value.ToString().Trim().ToLower() == clubName.Trim().ToLower())
                                    {
                                        this[i, COLUMN_TEAM_NAME].Value = newName;
                                    }
                                }
                                UpdateClubs();
                                MainForm frm = (MainForm)parentControl.FindForm();
                                frm.LoadClubsToFilter();
                            }
                        }
                    }
                }
            }
            catch
            {
                ShowUndefinedError();
            }
        }
        #endregion
    }
}
