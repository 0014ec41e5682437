/*
 * Grid of the individual competitors of the current day, one row per person with the Person kept
 * in the licence cell's Tag. Edits are checked and saved to the competition database at once. It is
 * also the base of TeamsGrid and TeamMembersGrid, which use its shared helpers: category, course
 * and club look-ups for the combo columns, the duplicate checks for licence and card numbers, and
 * the runner register searches by licence, card and name that fill a row from the register.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
    public class CompetitorsGrid : ObriRioGrid
    {
        /// <summary>
        /// Column indexes of this grid; they follow the order of InitializeColumns. The derived
        /// grids have columns of their own.
        /// </summary>
        private const int COLUMN_LICENCE_NUMBER = 0;
        private const int COLUMN_NAME = 1;
        private const int COLUMN_BIRTHYEAR = 2;
        private const int COLUMN_CLUB = 3;
        private const int COLUMN_CATEGORY = 4;
        private const int COLUMN_CARDCODE = 5;
        private const int COLUMN_LOAN = 6;
        private const int COLUMN_COMPNO = 7;
        private const int COLUMN_STARTTIME = 8;
        private const int COLUMN_COURSE = 9;

        /// <summary>
        /// Register used by the searches and for the club list; null when no register is open.
        /// </summary>
        protected RunnerRegisterDatabase licenseDb;
        /// <summary>
        /// Club names offered in the club combos: the register clubs plus the clubs typed in this
        /// session. Null until first needed.
        /// </summary>
        protected string[] ldbClubs;
        /// <summary>
        /// Context menu controller that the derived grids attach to their name cells.
        /// </summary>
        protected CompetitorPopupMenu menuController;

        /// <summary>
        /// Multiday settings given by the competitors tab. They are kept for the grid's owner; no
        /// edit of this grid is copied to other days.
        /// </summary>
        private bool multiday;
        private int dayCount = 1;
        private bool multiDayFill;
        private bool showCompetitionColumns = true;

        /// <summary>
        /// When set, a register search also replaces the club of the person.
        /// </summary>
        public bool UpdateClub { get; set; }

        public CompetitorsGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Without menu items the controller only moves the focus to a right-clicked row.
            menuController = new CompetitorPopupMenu(this, null);
        }

        #region Columns and language

        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_LICENCE_NUMBER.Text"), typeof(int));
            AddColumn(GetString("COLUMN_COMPETITOR_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_BIRTHYEAR.Text"), typeof(int));
            AddColumn(GetString("COLUMN_CLUB.Text"), typeof(ComboStandard));
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(ComboExclusive));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
            AddColumn(GetString("LOAN_LETTER.Text"), typeof(bool));
            AddColumn(GetString("COLUMN_COMPNO.Text"), typeof(int), "0");
            AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(ComboExclusive));
            SetTooltipTexts();
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
            if (col == COLUMN_NAME)
            {
                ((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 50;
            }
        }

        protected override void UpdateLanguage()
        {
            this[0, COLUMN_LICENCE_NUMBER].Value = GetString("COLUMN_LICENCE_NUMBER.Text");
            this[0, COLUMN_NAME].Value = GetString("COLUMN_COMPETITOR_NAME.Text");
            this[0, COLUMN_BIRTHYEAR].Value = GetString("COLUMN_BIRTHYEAR.Text");
            this[0, COLUMN_CLUB].Value = GetString("COLUMN_CLUB.Text");
            this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_CARDCODE].Value = GetString("COLUMN_CARD.Text");
            this[0, COLUMN_LOAN].Value = GetString("LOAN_LETTER.Text");
            this[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPNO.Text");
            this[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
            this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
            SetTooltipTexts();
        }

        private void SetTooltipTexts()
        {
            SetColumnToolTip(COLUMN_LICENCE_NUMBER, GetString("TOOLTIP_COLUMN_LICENCE.Text"));
            SetColumnToolTip(COLUMN_NAME, GetString("TOOLTIP_COLUMN_COMPETITOR_NAME.Text"));
            SetColumnToolTip(COLUMN_BIRTHYEAR, GetString("TOOLTIP_COLUMN_BIRTHYEAR.Text"));
            SetColumnToolTip(COLUMN_CARDCODE, GetString("TOOLTIP_COLUMN_CARDCODE.Text"));
            SetColumnToolTip(COLUMN_LOAN, GetString("TOOLTIP_LOAN_CARD.Text"));
        }

        /// <summary>
        /// Keeps room for editing in the short columns; the competition columns (number, start
        /// time, course) get width 0 while they are hidden.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            // The derived grids size their own columns.
            if (GetType() != typeof(CompetitorsGrid))
                return;
            if (Columns[COLUMN_NAME].Width < 200)
                Columns[COLUMN_NAME].Width = 200;
            if (Columns[COLUMN_CLUB].Width < 100)
                Columns[COLUMN_CLUB].Width = 100;
            if (Columns[COLUMN_CATEGORY].Width < 70)
                Columns[COLUMN_CATEGORY].Width = 70;
            if (!showCompetitionColumns)
            {
                Columns[COLUMN_COMPNO].Width = 0;
                Columns[COLUMN_STARTTIME].Width = 0;
                Columns[COLUMN_COURSE].Width = 0;
            }
        }

        public void ShowCompetitionColumns(bool show)
        {
            showCompetitionColumns = show;
            AutoSizeCells();
        }

        public void SetMultiday(bool multiday, int dayCount)
        {
            this.multiday = multiday;
            this.dayCount = dayCount;
        }

        public void MultiDayFill(bool fill)
        {
            multiDayFill = fill;
        }

        public void SetLicenceDB(RunnerRegisterDatabase licenseDb)
        {
            this.licenseDb = licenseDb;
            ldbClubs = null;
        }

        #endregion

        #region Loading and counting

        /// <summary>
        /// Rebuilds the rows from the persons of the current day in the category and club (the
        /// localized all-clubs text means every club), optionally only those with a loan card.
        /// </summary>
        public void LoadGrid(int categoryId, string club, bool loanCard)
        {
            ClearMembers();
            ClearGrid();

            if (club == GetString("ALL_CLUBS.Text"))
                club = "";

            try
            {
                Person[] persons = db.GetPersonsOfCurrentDay(categoryId, club, loanCard);
                if (persons != null)
                {
                    foreach (Person pers in persons)
                    {
                        int row = AddRow();
                        SetRowValues(row, pers);
                    }
                }
                AutoSizeCells();
            }
            catch (Exception ex)
            {
                ClearGrid();
                throw ex;
            }
        }

        private void SetRowValues(int row, Person pers)
        {
            this[row, COLUMN_LICENCE_NUMBER].Tag = pers;
            this[row, COLUMN_LICENCE_NUMBER].Value = pers.License;
            this[row, COLUMN_NAME].Value = pers.Name;
            this[row, COLUMN_BIRTHYEAR].Value = pers.BirthYear;
            this[row, COLUMN_CLUB].Value = pers.Club;
            this[row, COLUMN_CATEGORY].Value = GetCategoryNameFromId(pers.CategoryId);
            this[row, COLUMN_CATEGORY].Tag = pers.CategoryId;
            this[row, COLUMN_CARDCODE].Value = pers.CardNo;
            this[row, COLUMN_LOAN].Value = pers.LoanCard;
            this[row, COLUMN_COMPNO].Value = pers.CompNo;
            SetValue(row, COLUMN_STARTTIME, pers.StartTime);
            this[row, COLUMN_COURSE].Value = GetCourseNameFromId(pers.CourseId);
        }

        public int GetPersonCount(int categoryId, string club, bool loanCard)
        {
            if (club == GetString("ALL_CLUBS.Text"))
                club = "";
            Person[] persons = db.GetPersonsOfCurrentDay(categoryId, club, loanCard);
            return persons == null ? 0 : persons.Length;
        }

        /// <summary>
        /// selected is the number of rows shown, all the number of persons of the current day.
        /// </summary>
        public void GetCompetitorCount(ref int selected, ref int all)
        {
            selected = RowCount();
            all = db.PersonCountOfCurrentDay();
        }

        #endregion

        #region Adding and removing

        /// <summary>
        /// Adds a person without a name to the database and a row for it, in the given category
        /// (none when categoryId is below 1) and club. Nothing is added while an unnamed row exists.
        /// </summary>
        public void AddCompetitor(int categoryId, string club)
        {
            if (HasUnNamedCompetitors())
            {
                SetFocus();
                return;
            }
            if (club == GetString("ALL_CLUBS.Text"))
                club = "";

            Person pers = new Person(Database.CurrentCompetitionDay);
            pers.Name = "";
            pers.Club = club;
            pers.CategoryId = categoryId > 0 ? categoryId : 0;
            db.AddNewPerson(pers);

            int row = AddRow();
            SetRowValues(row, db.GetPersonByPrimaryKey(pers.Id));
            Focus(row, COLUMN_NAME);
        }

        public void RemoveCompetitor()
        {
            int row = Selection.ActivePosition.Row;
            if (row < 1)
                return;
            Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
            if (pers != null)
                db.RemovePerson(pers.Id);
            RemoveRow(row);
        }

        public bool HasUnNamedCompetitors()
        {
            return HasUnNamedItems(COLUMN_NAME, COLUMN_LICENCE_NUMBER);
        }

        /// <summary>
        /// Deletes the persons of the rows without a name from the database and the grid.
        /// </summary>
        public bool RemoveUnnamedCompetitors()
        {
            try
            {
                for (int row = Rows.Count - 1; row > 0; row--)
                {
                    if (this[row, COLUMN_NAME].Value == null || this[row, COLUMN_NAME].Value.ToString().Trim() == "")
                    {
                        Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
                        if (pers != null)
                            db.RemovePerson(pers.Id);
                        RemoveRow(row);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log("RemoveUnnamedCompetitors", ex);
                return false;
            }
        }

        /// <summary>
        /// True when a row has no text in nameCol. checkCol names the column whose cell must exist
        /// in the row for it to count.
        /// </summary>
        protected bool HasUnNamedItems(int nameCol, int checkCol)
        {
            for (int row = 1; row < Rows.Count; row++)
            {
                if (this[row, checkCol] == null)
                    continue;
                if (this[row, nameCol].Value == null || this[row, nameCol].Value.ToString().Trim() == "")
                    return true;
            }
            return false;
        }

        #endregion

        #region Combo lists

        public virtual void ClearMembers()
        {
            ldbClubs = null;
        }

        public virtual void UpdateCategories()
        {
            DoUpdateCategories(COLUMN_CATEGORY, COLUMN_CATEGORY);
        }

        public virtual void UpdateCourses()
        {
            DoUpdateCourses(COLUMN_COURSE);
        }

        public virtual void UpdateClubs()
        {
            DoUpdateClubs(COLUMN_CLUB);
        }

        /// <summary>
        /// Club list changed elsewhere (register or import): the combo lists are read again.
        /// </summary>
        public void ClubsUpdated()
        {
            UpdateClubs();
        }

        /// <summary>
        /// Refreshes the category combos and writes each row's category name again from the id
        /// GetCategoryId returns, so renamed categories show their new name.
        /// </summary>
        protected void DoUpdateCategories(int categoryCol, int idCol)
        {
            UpdateComboCells(categoryCol);
            for (int row = 1; row < Rows.Count; row++)
            {
                if (this[row, idCol] == null)
                    continue;
                this[row, categoryCol].Value = GetCategoryNameFromId(GetCategoryId(row));
            }
        }

        protected void DoUpdateCourses(int courseCol)
        {
            UpdateComboCells(courseCol);
        }

        protected void DoUpdateClubs(int clubCol)
        {
            ldbClubs = null;
            UpdateComboCells(clubCol);
        }

        protected virtual int GetCategoryId(int row)
        {
            Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
            return pers == null ? 0 : pers.CategoryId;
        }

        protected override object[] GetComboValues(int row, int col)
        {
            if (GetType() == typeof(CompetitorsGrid))
            {
                switch (col)
                {
                    case COLUMN_CATEGORY:
                        if (db != null)
                            return GetCategories();
                        break;
                    case COLUMN_CLUB:
                        return GetClubsFromLDB();
                    case COLUMN_COURSE:
                        if (db != null)
                            return GetCourses();
                        break;
                }
            }
            return base.GetComboValues(row, col);
        }

        /// <summary>
        /// Names of the categories of the current day, or null when there are none.
        /// </summary>
        protected string[] GetCategories()
        {
            Category[] cats = db.GetCategoriesOfCurrentDay();
            if (cats == null)
                return null;
            List<string> names = new List<string>();
            foreach (Category c in cats)
                names.Add(c.Name);
            return names.ToArray();
        }

        private string[] GetCourses()
        {
            Course[] courses = db.GetCoursesOfCurrentDay();
            if (courses == null)
                return null;
            List<string> names = new List<string>();
            foreach (Course c in courses)
                names.Add(c.Name);
            return names.ToArray();
        }

        /// <summary>
        /// Club acronyms of the register together with the clubs used in the competition, sorted;
        /// kept in ldbClubs until the club lists are cleared.
        /// </summary>
        protected string[] GetClubsFromLDB()
        {
            if (ldbClubs != null)
                return ldbClubs;

            SortedDictionary<string, bool> clubs = new SortedDictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);
            if (licenseDb != null)
            {
                RunnerRegisterClub[] ldbClubList = licenseDb.GetAllClubsFromLDB();
                if (ldbClubList != null)
                {
                    foreach (RunnerRegisterClub club in ldbClubList)
                    {
                        if (!string.IsNullOrEmpty(club.Acronym))
                            clubs[club.Acronym] = true;
                    }
                }
            }
            if (db != null)
            {
                string[] dbClubs = db.GetAllDifferentClubs();
                if (dbClubs != null)
                {
                    foreach (string club in dbClubs)
                    {
                        if (!string.IsNullOrEmpty(club))
                            clubs[club] = true;
                    }
                }
            }
            ldbClubs = new List<string>(clubs.Keys).ToArray();
            return ldbClubs;
        }

        /// <summary>
        /// Empty string when the id is not a category of the current day.
        /// </summary>
        protected string GetCategoryNameFromId(int categoryId)
        {
            if (categoryId < 1)
                return "";
            Category cat = db.GetCategoryByPrimayKey(categoryId);
            return cat == null ? "" : cat.Name;
        }

        /// <summary>
        /// -1 when no category of the current day has the name.
        /// </summary>
        protected int GetCategoryIdFromName(string name)
        {
            Category cat = db.GetCategoryByNameOfCurrentDay(name);
            return cat == null ? -1 : cat.Id;
        }

        protected string GetCourseNameFromId(int courseId)
        {
            if (courseId < 1)
                return "";
            Course course = db.GetCourseByPrimaryKey(courseId);
            return course == null ? "" : course.Name;
        }

        /// <summary>
        /// -1 when no course has the name.
        /// </summary>
        protected int GetCourseIdFromName(string name)
        {
            Course course = db.GetCourse(name);
            return course == null ? -1 : course.Id;
        }

        protected void ShowUndefinedError()
        {
            parentControl.Cursor = Cursors.Default;
            Utilities.OkMessageBox(GetString("UNDEFINED_ERROR.Text"), MessageBoxIcon.Error);
        }

        #endregion

        #region Checks

        /// <summary>
        /// A licence number may be held by one person only. Licence 0 means none and always passes.
        /// On a clash existing is the holder, and the message is shown when showMessage is set.
        /// </summary>
        protected bool CanLicenceBeAdded(int licence, int excludePersonId, bool showMessage, out Person existing)
        {
            existing = null;
            if (licence == 0)
                return true;
            Person[] persons = db.GetPersonsOfCurrentDay(licence);
            if (persons == null)
                return true;
            foreach (Person p in persons)
            {
                if (p.Id != excludePersonId)
                {
                    existing = p;
                    if (showMessage)
                    {
                        parentControl.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(String.Format(GetString("LICENSE_NUMBER_EXISTS.Text"), licence.ToString(), p.Name), MessageBoxIcon.Information);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A card number may be used by one person of the day only; 0 means no card.
        /// </summary>
        protected bool CanCardcodeBeAdded(int cardNo, int personId)
        {
            if (cardNo == 0)
                return true;
            Person[] persons = db.GetPersonsWithCardNumber(cardNo);
            if (persons == null)
                return true;
            foreach (Person p in persons)
            {
                if (p.Id != personId)
                {
                    Person pers = db.GetPersonByPrimaryKey(personId);
                    parentControl.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(String.Format(GetString("CARDCODE_EXISTS2.Text"), pers == null ? "" : pers.Name, p.Name), MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as the repair client: the age is the difference of calendar years and must be
        /// inside the category's limits, where 0 means no limit. Birth year 0 means not given.
        /// </summary>
        protected bool IsBirthyearValid(int birthYear, int categoryId)
        {
            if (birthYear == 0)
                return true;
            Category cat = db.GetCategoryByPrimayKey(categoryId);
            if (cat == null)
                return true;
            int age = DateTime.Now.Year - birthYear;
            if (age < 1 || (age > cat.AgeMax && cat.AgeMax > 0) || (age < cat.AgeMin && cat.AgeMin > 0))
            {
                parentControl.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("BIRTHYEAR_NOT_OK.Text"), MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        protected virtual bool CanCompetitorBeAdded(string name, int excludeCompetitorId)
        {
            return true;
        }

        #endregion

        #region Runner register searches

        /// <summary>
        /// On Tab in the licence column: a licence held by another competitor stops the search.
        /// </summary>
        protected bool DoLicenseCheck(int licence, int row)
        {
            Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
            Person existing;
            return CanLicenceBeAdded(licence, pers == null ? 0 : pers.Id, true, out existing);
        }

        protected bool DoLicenseSearch(int licence, int row, string categoryName)
        {
            if (licenseDb == null)
                return false;
            RunnerRegisterPerson found = licenseDb.SearchPerson(licence);
            if (found == null)
                return false;
            return SetCompetitorDataFromLdbLicenseSearch(found, row);
        }

        /// <summary>
        /// Applies the register entry with the card number when exactly one entry has it.
        /// </summary>
        protected bool DoCardSearch(int cardNumber, int row, string categoryName, int col)
        {
            if (licenseDb == null)
                return false;
            RunnerRegisterPerson[] found = licenseDb.SearchPersonByCard(cardNumber);
            if (found == null || found.Length != 1)
                return false;
            return SetCompetitorDataFromLdbCardSearch(found[0], row, false);
        }

        /// <summary>
        /// Applies the register entry whose name starts with the typed text when it is the only one.
        /// </summary>
        protected bool DoNameSearch(string name, int row, string categoryName, int col)
        {
            if (licenseDb == null)
                return false;
            RunnerRegisterPerson[] found = licenseDb.SearchPersons(name, true);
            if (found == null || found.Length != 1)
                return false;
            return SetCompetitorDataFromLdbNameSearch(found[0], row, false);
        }

        protected virtual bool SetCompetitorDataFromLdbLicenseSearch(RunnerRegisterPerson personInLicenseDb, int row)
        {
            Person persInDatabase = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
            Person pers;
            if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, persInDatabase.Id, false, out pers))
            {
                Utilities.OkMessageBox(String.Format(GetString("PERSON_EXISTS.Text"), pers.Name, personInLicenseDb.Fullname), MessageBoxIcon.Warning);
                return false;
            }
            return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, CardIsFree(personInLicenseDb, persInDatabase));
        }

        protected virtual bool SetCompetitorDataFromLdbCardSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
        {
            return SetCompetitorDataFromLdbLicenseSearch(personInLicenseDb, row);
        }

        protected virtual bool SetCompetitorDataFromLdbNameSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
        {
            return SetCompetitorDataFromLdbLicenseSearch(personInLicenseDb, row);
        }

        private bool CardIsFree(RunnerRegisterPerson personInLicenseDb, Person persInDatabase)
        {
            if (personInLicenseDb.CardNo == 0)
                return true;
            Person[] persons = db.GetPersonsWithCardNumber(personInLicenseDb.CardNo);
            if (persons != null && persons.Length > 0 && persons[0].Id != persInDatabase.Id)
            {
                parentControl.Cursor = Cursors.Default;
                Utilities.OkMessageBox(String.Format(GetString("CARDCODE_EXISTS2.Text"), personInLicenseDb.Fullname, persons[0].Name), MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies licence, name, birth year and, when setCard is set, the card number of the
        /// register entry to the person (the club too when UpdateClub is set), saves it and shows it
        /// in the row.
        /// </summary>
        protected bool SetLdbDataToPerson(Person pers, RunnerRegisterPerson personInLicenseDb, int row, bool setCard)
        {
            try
            {
                pers.License = personInLicenseDb.LicenseNo;
                pers.Name = personInLicenseDb.Fullname;
                pers.BirthYear = personInLicenseDb.BirthYear;
                if (setCard && personInLicenseDb.CardNo != 0)
                    pers.CardNo = personInLicenseDb.CardNo;
                if (UpdateClub && personInLicenseDb.Club != null)
                    pers.Club = personInLicenseDb.Club.Acronym;
                db.ModifyPerson(pers, false);
                SetSearchColumnValues(row, pers);
                return true;
            }
            catch (Exception ex)
            {
                Log("SetLdbDataToPerson", ex);
                return false;
            }
        }

        protected virtual void SetSearchColumnValues(int row, Person personInDb)
        {
            Person pers = db.GetPersonByPrimaryKey(personInDb.Id);
            SetRowValues(row, pers ?? personInDb);
        }

        protected override int OnSearchKeyPressed(int row, int col, string val, bool isEditing, bool tabPressed)
        {
            if (row < 1 || this[row, COLUMN_LICENCE_NUMBER].Tag == null || val.Length <= 0)
                return 0;
            string categoryName = this[row, COLUMN_CATEGORY].Value == null ? "" : this[row, COLUMN_CATEGORY].Value.ToString();
            try
            {
                if (col == COLUMN_LICENCE_NUMBER)
                {
                    int licence = Convert.ToInt32(val);
                    if (tabPressed && !DoLicenseCheck(licence, row))
                        return 0;
                    return DoLicenseSearch(licence, row, categoryName) ? 1 : 0;
                }
                if (tabPressed)
                    return 0;
                if (col == COLUMN_CARDCODE)
                    return DoCardSearch(Convert.ToInt32(val), row, categoryName, col) ? 1 : 0;
                if (col == COLUMN_NAME)
                    return DoNameSearch(val, row, categoryName, col) ? 1 : 0;
            }
            catch (Exception ex)
            {
                Log("OnSearchKeyPressed", ex);
            }
            return 0;
        }

        #endregion

        #region Editing

        /// <summary>
        /// Checks the edited value, saves the person and reads it back into the licence Tag.
        /// Returns false to reject the edit.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
                if (pers == null)
                    return false;
                object value = this[row, col].Value;

                switch (col)
                {
                    case COLUMN_LICENCE_NUMBER:
                    {
                        Person existing;
                        if (!CanLicenceBeAdded((int)value, pers.Id, true, out existing))
                            return false;
                        pers.License = (int)value;
                        break;
                    }
                    case COLUMN_NAME:
                    {
                        string name = value == null ? "" : value.ToString();
                        if (!CanCompetitorBeAdded(name, pers.Id))
                            return false;
                        pers.Name = name;
                        break;
                    }
                    case COLUMN_BIRTHYEAR:
                        if (!IsBirthyearValid((int)value, pers.CategoryId))
                            return false;
                        pers.BirthYear = (int)value;
                        break;
                    case COLUMN_CLUB:
                    {
                        string club = value == null ? "" : value.ToString();
                        pers.Club = club;
                        if (club != "" && ldbClubs != null && Array.IndexOf(ldbClubs, club) < 0)
                        {
                            List<string> clubs = new List<string>(ldbClubs);
                            clubs.Add(club);
                            clubs.Sort();
                            ldbClubs = clubs.ToArray();
                        }
                        break;
                    }
                    case COLUMN_CATEGORY:
                    {
                        int categoryId = 0;
                        if (value != null)
                        {
                            categoryId = GetCategoryIdFromName(value.ToString());
                            if (categoryId == -1)
                            {
                                ShowUndefinedError();
                                return false;
                            }
                        }
                        pers.CategoryId = categoryId;
                        this[row, col].Tag = categoryId;
                        break;
                    }
                    case COLUMN_CARDCODE:
                        if (!CanCardcodeBeAdded((int)value, pers.Id))
                            return false;
                        pers.CardNo = (int)value;
                        break;
                    case COLUMN_LOAN:
                        pers.LoanCard = (bool)value;
                        break;
                    case COLUMN_COMPNO:
                        pers.CompNo = (int)value;
                        break;
                    case COLUMN_STARTTIME:
                    {
                        TimeSpan startTime;
                        if (value == null || String.IsNullOrWhiteSpace(value.ToString()))
                            pers.StartTime = null;
                        else if (Utilities.GetTimeFromShortString(value.ToString(), true, out startTime))
                            pers.StartTime = startTime;
                        else
                            return false;
                        break;
                    }
                    case COLUMN_COURSE:
                    {
                        int courseId = 0;
                        if (value != null && value.ToString() != "")
                        {
                            courseId = GetCourseIdFromName(value.ToString());
                            if (courseId == -1)
                            {
                                ShowUndefinedError();
                                return false;
                            }
                        }
                        pers.CourseId = courseId;
                        break;
                    }
                    default:
                        throw new Exception("Undefined column");
                }

                db.ModifyPerson(pers, false);
                this[row, COLUMN_LICENCE_NUMBER].Tag = db.GetPersonByPrimaryKey(pers.Id);
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                Log("OnCellValueChanged", ex);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Gives the card number (from a card reader) to the person of the active row.
        /// </summary>
        internal virtual void SetCardNumber(int cardNumber)
        {
            try
            {
                int row = Selection.ActivePosition.Row;
                if (cardNumber < 1 || row < 1)
                    return;
                Person pers = (Person)this[row, COLUMN_LICENCE_NUMBER].Tag;
                if (pers == null || !CanCardcodeBeAdded(cardNumber, pers.Id))
                    return;
                pers.CardNo = cardNumber;
                db.ModifyPerson(pers, false);
                this[row, COLUMN_LICENCE_NUMBER].Tag = db.GetPersonByPrimaryKey(pers.Id);
                this[row, COLUMN_CARDCODE].Value = cardNumber;
            }
            catch (Exception ex)
            {
                Log("SetCardNumber", ex);
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
                SetFocus();
            }
        }

        #endregion
    }
}
