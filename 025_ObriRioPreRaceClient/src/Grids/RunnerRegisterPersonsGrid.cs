/*
 * Shows the runner register in an editable grid and writes each edit to the local database. Row 0
 * holds the titles; each data row keeps its person object in the licence cell's Tag, and a null
 * Tag marks a row not yet saved. LoadClubs reads the clubs from the database to fill the club
 * combo and to map the chosen text back to a club object. ShowPersons fills the rows;
 * OnCellValueChanged creates the person on the first edit that gives both names, otherwise copies
 * the edited column into the person and saves it, refusing licence numbers already in the
 * register. Selected or unsaved rows are removed through the remaining public methods.
 */
using System;
using System.Collections.Generic;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using SourceGrid;
using SourceGrid.Cells.Editors;
using System.Collections;
using SourceGrid.Cells;
using ObriRio.ResultClient;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Grids
{
    internal class RunnerRegisterPersonsGrid : ObriRioGrid
    {
        const int DATA_PERSON = 0;

        //grid columns
        const int COLUMN_LICENSE_POS = 0;
        /// <summary>
        /// These positions must follow the order of the AddColumn calls in InitializeColumns;
        /// position 0, the licence column, carries the row's person in its Tag.
        /// </summary>
        const int COLUMN_LAST_NAME_POS = 1;
        const int COLUMN_FIRST_NAME_POS = 2;
        const int COLUMN_CLUB_POS = 3;
        const int COLUMN_CARD_POS = 4;
        const int COLUMN_BIRTHYEAR_POS = 5;
        const int COLUMN_GENDER_POS = 6;
        const int COLUMN_LICENCE_DATE_POS = 7;
        const int COLUMN_RANKINGPOINTS_POS = 8;

        /// <summary>
        /// Each load, add, change and removal opens its own RunnerRegisterDatabase on this path.
        /// </summary>
        private string databasePath;
        /// <summary>
        /// Filled by LoadClubs; when two clubs share an Id, only the first one read is kept.
        /// </summary>
        private Dictionary<int, string> clubs; //key: ID; value: Name
        /// <summary>
        /// Keyed by the club text shown in the combo, so a chosen combo text can be turned back
        /// into its club; when two clubs give the same text, the first one read wins.
        /// </summary>
        private Dictionary<string, RunnerRegisterClub> clubsObjects;
        /// <summary>
        /// The combo items in database order, duplicates included; null when the database has no
        /// clubs.
        /// </summary>
        private string[] allClubs;

        public RunnerRegisterPersonsGrid(
            System.Windows.Forms.Panel locationPanel,
            Control parentControl,
            string databasePath,
            LanguageHandler langHandler,
            String langHandlerGroupName,
            String langHandlerLanguage)
            : base(locationPanel, parentControl, null, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            AllowSort = false;
            this.databasePath = databasePath;
            // Clubs are loaded after the path is stored, because LoadClubs opens the database with
            // it.
            LoadClubs();
        }

        protected override void InitializeColumns()
        {
            // sorting by columns not possible
            AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_LASTNAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_FIRSTNAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CLUB.Text"), typeof(ComboStandard));
            AddColumn(GetString("COLUMN_CARD_NO.Text"), typeof(int));
            AddColumn(GetString("COLUMN_BYEAR.Text"), typeof(int));
            AddColumn(GetString("COLUMN_GENDER.Text"), typeof(ComboExclusive));
            AddColumn(GetString("COLUMN_LICENSE_DATE.Text"), typeof(string));
            AddColumn(GetString("RANKINGPOINTS.Text"), typeof(string));

            SetTooltipTexts();
        }

        /// <summary>
        /// After the base sizing, the club, last name and first name columns are widened to at
        /// least 100 each; wider columns are left as they are.
        /// </summary>
        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {
            base.AutoSizeCells(p_RangeToAutoSize);
            if (Columns[3].Width < 100)
            {
                Columns[3].Width = 100;
            }
            if (Columns[1].Width < 100)
            {
                Columns[1].Width = 100;
            }
            if (Columns[2].Width < 100)
            {
                Columns[2].Width = 100;
            }
        }

        private void SetTooltipTexts()
        {
        }

        private void UpdateColumns()
        {
            //column Titles
            this[0, COLUMN_LICENSE_POS].Value = GetString("COLUMN_LICENSE.Text");
            this[0, COLUMN_LAST_NAME_POS].Value = GetString("COLUMN_LASTNAME.Text");
            this[0, COLUMN_FIRST_NAME_POS].Value = GetString("COLUMN_FIRSTNAME.Text");
            this[0, COLUMN_CLUB_POS].Value = GetString("COLUMN_CLUB.Text");
            this[0, COLUMN_CARD_POS].Value = GetString("COLUMN_CARD_NO.Text");
            this[0, COLUMN_BIRTHYEAR_POS].Value = GetString("COLUMN_BYEAR.Text");
            this[0, COLUMN_GENDER_POS].Value = GetString("COLUMN_GENDER.Text");
            this[0, COLUMN_LICENCE_DATE_POS].Value = GetString("COLUMN_LICENSE_DATE.Text");
            this[0, COLUMN_RANKINGPOINTS_POS].Value = GetString("RANKINGPOINTS.Text");
        }

        /// <summary>
        /// Limits the typed length of the text columns: licence 9, names 50, card 9 and birth year
        /// 4 characters; combo and read-only columns are left alone.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_LICENSE_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 9;
                    break;
                case COLUMN_LAST_NAME_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 50;
                    break;
                case COLUMN_FIRST_NAME_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 50;
                    break;
                case COLUMN_CARD_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 9;
                    break;
                case COLUMN_BIRTHYEAR_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 4;
                    break;
            }
        }

        /// <summary>
        /// The club combo lists allClubs, which can be null; the gender combo starts with an empty
        /// entry so a gender can be cleared, which maps to code 0.
        /// </summary>
        protected override object[] GetComboValues(int row, int col)
        {
            if (col == COLUMN_CLUB_POS)
            {
                return GetClubs();
            }
            else if (col == COLUMN_GENDER_POS)
            {
                return new string[] { "", GetString("COLUMN_MALE.Text"), GetString("COLUMN_FEMALE.Text") };
            }
            return null;
        }

        protected override void UpdateLanguage()
        {
            //update column texts
            UpdateColumns();

            // update EditControls and other tooltip texts
            SetTooltipTexts();

            AutoSizeCells();
        }

        public void LoadClubs()
        {
            // All three club collections are rebuilt from scratch on each call, so repeated calls
            // do not add to earlier results.
            this.clubs = new Dictionary<int, string>();
            this.clubsObjects = new Dictionary<string, RunnerRegisterClub>();
            RunnerRegisterDatabase rrdb = new RunnerRegisterDatabase(this.databasePath);
            RunnerRegisterClub[] clubs = rrdb.GetAllClubsFromLDB();
            if (clubs != null && clubs.Length > 0)
            {
                this.allClubs = new string[clubs.Length];
                for (int i = 0; i < clubs.Length; i++)
                {
                    RunnerRegisterClub c = clubs[i];
                    // The club's ToString text is used both as the combo item and as the lookup
                    // key, which is why ShowPersons writes person.Club.ToString() into the club
                    // cell.
                    allClubs[i] = c.ToString();

                    if (!this.clubs.ContainsKey(c.Id))
                    {
                        this.clubs.Add(c.Id, c.ToString());
                    }

                    if (!this.clubsObjects.ContainsKey(c.ToString()))
                    {
                        this.clubsObjects.Add(c.ToString(), c);
                    }
                }
            }
            else
            {
                this.allClubs = null;
            }

            // The club column's combo cells are refreshed so they offer the newly loaded list.
            UpdateComboCells(COLUMN_CLUB_POS);
        }

        private string[] GetClubs()
        {
            return this.allClubs;
        }

        public void ShowPersons(RunnerRegisterPerson[] persons)
        {
            // Clearing first means each call replaces the rows; a null array leaves only the
            // header and skips the resize.
            ClearGrid();
            if (persons != null)
            {
                foreach (RunnerRegisterPerson person in persons)
                {
                    int gridRow = AddRow();

                    // set main column values
                    this[gridRow, COLUMN_LICENSE_POS].Tag = person;
                    this[gridRow, COLUMN_LICENSE_POS].Value = person.LicenseNo;
                    this[gridRow, COLUMN_LAST_NAME_POS].Value = person.Surname;
                    this[gridRow, COLUMN_FIRST_NAME_POS].Value = person.Firstname;
                    // A person without a club leaves the club cell empty.
                    if (person.Club != null)
                    {
                        this[gridRow, COLUMN_CLUB_POS].Value = person.Club.ToString();
                    }
                    this[gridRow, COLUMN_CARD_POS].Value = person.CardNo;
                    this[gridRow, COLUMN_BIRTHYEAR_POS].Value = person.BirthYear;
                    // Gender code 1 is shown as the male text and 2 as the female text; any other
                    // code leaves the cell empty.
                    if (person.Gender == 1)
                    {
                        this[gridRow, COLUMN_GENDER_POS].Value = GetString("COLUMN_MALE.Text");
                    }
                    else if (person.Gender == 2)
                    {
                        this[gridRow, COLUMN_GENDER_POS].Value = GetString("COLUMN_FEMALE.Text");
                    }
                    // A date in year 1 is the default DateTime, treated as no licence fee date and
                    // shown empty. This cell and the ranking points cell are made read-only on
                    // every row filled here.
                    if (person.LicenseFeeDate.Year > 1)
                    {
                        this[gridRow, COLUMN_LICENCE_DATE_POS].Value = person.LicenseFeeDate.ToShortDateString();
                    }
                    else
                    {
                        this[gridRow, COLUMN_LICENCE_DATE_POS].Value = "";
                    }
                    ((ICellVirtual)this[gridRow, COLUMN_LICENCE_DATE_POS]).Editor.EnableEdit = false;
                    // Points above zero use the format ".00", so 12.5 shows as "12.50" and 0.5 as
                    // ".50"; zero or less shows empty.
                    if (person.RankingPoints > 0)
                    {
                        this[gridRow, COLUMN_RANKINGPOINTS_POS].Value = person.RankingPoints.ToString(".00");
                    }
                    else
                    {
                        this[gridRow, COLUMN_RANKINGPOINTS_POS].Value = "";
                    }
                    ((ICellVirtual)this[gridRow, COLUMN_RANKINGPOINTS_POS]).Editor.EnableEdit = false;
                }
                AutoSizeCells();
            }
        }

        /// <summary>
        /// Returns true if row cells have no person values.
        /// </summary>
        private bool IsEmptyRow(int row)
        {
            // Emptiness here means no person object in the Tag, not empty cell values.
            if (this[row, COLUMN_LICENSE_POS].Tag == null)
            {
                return true;
            }

            return false;
        }

        public void RemoveSelectedPersons()
        {
            //commit current cells so none of them will remain in editing mode
            try
            {
                ICellVirtual cell = this[Selection.ActivePosition.Row, Selection.ActivePosition.Column];
                // Ending the active cell's edit first commits any pending value through
                // OnCellValueChanged before rows disappear; a failure here is only traced.
                cell.Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            RunnerRegisterDatabase rrdb;
            rrdb = new RunnerRegisterDatabase(this.databasePath);

            ArrayList rowIndexesToRemove = new ArrayList();
            Boolean rowsRemoved = false;
            // The loop starts at 1 to skip header row 0.
            for (int i = 1; i < RowsCount; i++)
            {
                if (Selection.IsSelectedRow(i))
                {
                    try
                    {
                        // Rows without a person exist only in the grid and are removed from it
                        // without a database call.
                        if (this[i, COLUMN_LICENSE_POS].Tag != null)
                        {
                            RunnerRegisterPerson person = (RunnerRegisterPerson)this[i, 0].Tag;
                            rrdb.RemovePerson(person.Id);
                        }
                        // Indexes are removed together after the scan, so removing one row cannot
                        // shift the indexes still to be checked.
                        rowIndexesToRemove.Add(i);
                        rowsRemoved = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Trace(ex);
                        RemoveRows(rowIndexesToRemove, 0);
                    }
                }
            }

            if (rowsRemoved)
            {
                RemoveRows(rowIndexesToRemove, 0);
            }
        }

        public void AddNewPerson()
        {
            // A blank row is added only when the grid holds just the header or its last row
            // already has a person, keeping at most one unsaved row at the end.
            int lastRowIndex = Rows.Count - 1;
            if (lastRowIndex == 0 || !IsEmptyRow(lastRowIndex))
            {
                AddRow();
            }
        }

        /// <summary>
        /// Removes empty rows from the grid.
        /// </summary>
        public void RemoveEmptyRows()
        {
            ArrayList rowIndexesToRemove = new ArrayList();
            // Every untagged data row is removed, including rows with typed text that never
            // reached AddNew, such as a row with only a last name.
            for (int i = 1; i < Rows.Count; i++)
            {
                // remove those rows, that do not contain valid person
                if (IsEmptyRow(i))
                {
                    rowIndexesToRemove.Add(i);
                }
            }
            if (rowIndexesToRemove.Count > 0)
            {
                RemoveRows(rowIndexesToRemove, 0);
            }
        }

        /// <summary>
        /// Creates new Person from the values in the grid and adds it to database.
        /// </summary>
        /// <param name="row">Zero based row index.</param>
        /// <returns>True if successfull, false if unsuccessfull.</returns>
        private bool AddNew(int row)
        {
            // Both names are required; with either one missing nothing is saved and the Tag stays
            // null.
            if (this[row, COLUMN_LAST_NAME_POS].Value == null || this[row, COLUMN_LAST_NAME_POS].Value.ToString() == ""
                || this[row, COLUMN_FIRST_NAME_POS].Value == null || this[row, COLUMN_FIRST_NAME_POS].Value.ToString() == "")
            {
                return false;
            }

            RunnerRegisterPerson person;

            person = new RunnerRegisterPerson();

            person.Surname = this[row, COLUMN_LAST_NAME_POS].Value.ToString();
            person.Firstname = this[row, COLUMN_FIRST_NAME_POS].Value.ToString();
            // The full name is "surname firstname", for example "Doe Jane"; OnCellValueChanged
            // rebuilds it the same way when either name changes.
            person.Fullname = person.Surname + " " + person.Firstname;

            RunnerRegisterDatabase rrdb;
            rrdb = new RunnerRegisterDatabase(this.databasePath);

            AddValuesToPerson(ref person, row);
            // The person is passed by reference, so whatever object AddNewPerson leaves in the
            // variable is the one stored in the Tag.
            rrdb.AddNewPerson(ref person);

            //set grid tag to Person object
            this[row, COLUMN_LICENSE_POS].Tag = person;

            ((RunnerRegisterForm)(parentControl.FindForm())).CalculatePersons();

            ((ICellVirtual)this[row, COLUMN_LICENCE_DATE_POS]).Editor.EnableEdit = false;
            ((ICellVirtual)this[row, COLUMN_RANKINGPOINTS_POS]).Editor.EnableEdit = false;

            // On success the row is tagged, the owning form recounts its persons and the licence
            // date and ranking points cells of this new row are made read-only, as ShowPersons
            // does for loaded rows.
            return true;
        }

        /// <summary>
        /// Copies licence, club, card, birth year and gender into the person; null number cells
        /// become 0, a club text not found in clubsObjects becomes no club, and a gender text other
        /// than the current language's male or female text becomes 0.
        /// </summary>
        private void AddValuesToPerson(ref RunnerRegisterPerson person, int row)
        {
            if (this[row, COLUMN_LICENSE_POS].Value == null)
            {
                person.LicenseNo = 0;
            }
            else
            {
                person.LicenseNo = (int)this[row, COLUMN_LICENSE_POS].Value;
            }

            if (this[row, COLUMN_CLUB_POS].Value == null || this[row, COLUMN_CLUB_POS].Value.ToString() == "")
            {
                person.Club = null;
            }
            else
            {
                person.Club = null;
                if (this.clubsObjects.ContainsKey(this[row, COLUMN_CLUB_POS].Value.ToString()))
                {
                    person.Club = this.clubsObjects[this[row, COLUMN_CLUB_POS].Value.ToString()];
                }
            }

            if (this[row, COLUMN_CARD_POS].Value == null)
            {
                person.CardNo = 0;
            }
            else
            {
                person.CardNo = (int)this[row, COLUMN_CARD_POS].Value;
            }

            if (this[row, COLUMN_BIRTHYEAR_POS].Value == null)
            {
                person.BirthYear = 0;
            }
            else
            {
                person.BirthYear = (int)this[row, COLUMN_BIRTHYEAR_POS].Value;
            }

            if (this[row, COLUMN_GENDER_POS].Value == null)
            {
                person.Gender = 0;
            }
            else
            {
                string gender = this[row, COLUMN_GENDER_POS].Value.ToString();
                if (gender == GetString("COLUMN_MALE.Text"))
                {
                    person.Gender = 1;
                }
                else if (gender == GetString("COLUMN_FEMALE.Text"))
                {
                    person.Gender = 2;
                }
                else
                {
                    person.Gender = 0;
                }
            }
        }

        /// <summary>
        /// Returns true if grid row has no valid Person data.
        /// </summary>
        /// <param name="row">Zero base row index</param>
        /// <returns>True if row has no valid person data in the grid.</returns>
        private bool IsClearRow(int row)
        {
            // The row counts as clear only when both names are empty; either name alone makes it
            // not clear.
            if (this[row, COLUMN_LAST_NAME_POS].Value == null || this[row, COLUMN_LAST_NAME_POS].Value.ToString() == "")
            {
                if (this[row, COLUMN_FIRST_NAME_POS].Value == null || this[row, COLUMN_FIRST_NAME_POS].Value.ToString() == "")
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Returns true if license number is not in database, false otherwise.
        /// </summary>
        /// <param name="row">Zero base row index</param>
        /// <param name="db">Reference to RunnerRegisterDatabase.</param>
        /// <returns>True if license number is not in database, false otherwise.</returns>
        private bool CheckLisNo(int row, RunnerRegisterDatabase db)
        {
            // An empty licence cell passes the check.
            if (this[row, COLUMN_LICENSE_POS].Value == null)
            {
                return true;
            }

            int value = (int)this[row, COLUMN_LICENSE_POS].Value;
            // Licence number 0 means no licence and is never looked up.
            if (value != 0)
            {
                RunnerRegisterPerson[] persons;
                persons = db.GetPersonsBySql("SELECT * FROM PERSON WHERE LICENSENO = " + value.ToString());
                // Any person found with this number counts as a clash; the message names the
                // number and the first match's full name.
                if (persons != null && persons.Length > 0)
                {
                    // The wait cursor set by OnCellValueChanged is reset so the message box shows
                    // the normal cursor.
                    this.parentControl.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(
                        String.Format(GetString("LICENSE_NUMBER_EXISTS.Text"), value.ToString(), persons[0].Fullname),
                        MessageBoxIcon.Information);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs after a cell edit is committed; the return value reports whether the edit was
        /// accepted. The wait cursor is shown throughout and reset on every exit path.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            this.parentControl.Cursor = Cursors.WaitCursor;
            try
            {

                // The first edit of a row with no person tries to create one; that only succeeds
                // once both names are present.
                if (this[row, COLUMN_LICENSE_POS].Tag == null)
                {
                    //if person is added but there is not object occupying the tag --> it should be created
                    AddNew(row); 
                }
                RunnerRegisterDatabase rrdb;
                rrdb = new RunnerRegisterDatabase(this.databasePath);
                // Still no person means a name is missing; only the licence is checked. For
                // example typing licence 1234 into a new row while the register already has 1234
                // shows the message and refuses the edit; any other licence is accepted without a
                // database write.
                if (this[row, COLUMN_LICENSE_POS].Tag == null)
                {
                    if (CheckLisNo(row, rrdb))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Both names cleared on a saved row refuses the edit.
                if (IsClearRow(row))
                {
                    return false;
                }
                // Column 0 is the licence column, so this is the same person the Tag checks above
                // found.
                RunnerRegisterPerson person = (RunnerRegisterPerson)this[row, 0].Tag;

                switch (col)
                {
                    case COLUMN_LICENSE_POS:
                        if (this[row, col].Value == null)
                        {
                            person.LicenseNo = 0;
                        }
                        else
                        {
                            // The new number is assigned before the check; on a clash the method
                            // returns false before ModifyPerson, so nothing is written to the
                            // database.
                            person.LicenseNo = (int)this[row, col].Value;
                            if (!CheckLisNo(row, rrdb))
                            {
                                return false;
                            }
                        }
                        break;
                    case COLUMN_LAST_NAME_POS:
                        // An emptied name is refused and the person keeps the old one.
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                        {
                            return false;
                        }
                        else
                        {
                            person.Surname = this[row, col].Value.ToString();
                            person.Fullname = person.Surname + " " + person.Firstname;
                        }
                        break;
                    case COLUMN_FIRST_NAME_POS:
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                        {
                            return false;
                        }
                        else
                        {
                            person.Firstname = this[row, col].Value.ToString();
                            person.Fullname = person.Surname + " " + person.Firstname;
                        }
                        break;
                    case COLUMN_CLUB_POS:
                        // An empty club cell removes the person's club.
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                        {
                            person.Club = null;
                        }
                        else
                        {
                            person.Club = null;
                            if (this.clubsObjects.ContainsKey(this[row, col].Value.ToString()))
                            {
                                person.Club = clubsObjects[this[row, col].Value.ToString()];
                            }
                            else
                            {
                                // A text not matching any loaded club is refused, and nothing is
                                // written to the database.
                                return false;
                            }
                        }
                        break;
                    case COLUMN_CARD_POS:
                        if (this[row, col].Value == null)
                        {
                            person.CardNo = 0;
                        }
                        else
                        {
                            person.CardNo = (int)this[row, col].Value;
                        }
                        break;
                    case COLUMN_BIRTHYEAR_POS:
                        if (this[row, col].Value == null)
                        {
                            person.BirthYear = 0;
                        }
                        else
                        {
                            person.BirthYear = (int)this[row, col].Value;
                        }
                        break;
                    case COLUMN_GENDER_POS:
                        // An empty gender cell is stored as code 0; the text is otherwise compared
                        // with the current language's male and female texts.
                        if (this[row, col].Value == null)
                        {
                            person.Gender = 0;
                        }
                        else
                        {
                            string gender = this[row, col].Value.ToString();
                            if (gender == GetString("COLUMN_MALE.Text"))
                            {
                                person.Gender = 1;
                            }
                            else if (gender == GetString("COLUMN_FEMALE.Text"))
                            {
                                person.Gender = 2;
                            }
                            else
                            {
                                person.Gender = 0;
                            }
                        }
                        break;
                    case COLUMN_LICENCE_DATE_POS: //should not be editable
                        // Returning false leaves the person unchanged for these two display-only
                        // columns.
                        return false;
                    case COLUMN_RANKINGPOINTS_POS: //should not be editable
                        return false;
                    default:
                        // Any column index beyond the nine defined ends in the catch below and the
                        // edit is refused.
                        throw new Exception("Undefined column.");
                }

                // The whole person object is written back after a single field changed.
                rrdb.ModifyPerson(person);

                return true;
            }
            catch (Exception e)
            {
                // The cursor is reset before the error is reported so the report is shown with the
                // normal cursor; the finally block resets it again.
                this.parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, e);
                return false;
            }
            finally
            {
                this.parentControl.Cursor = Cursors.Default;
            }
        }
    }
}
