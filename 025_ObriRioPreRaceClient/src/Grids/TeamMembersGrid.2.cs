/*
 * Edits the members of one relay team in a grid with one row per leg. Each row keeps the Leg in
 * the tag of column 0, the Person in the tag of column 1 and the course id in the tag of the
 * course column. Load reads the legs and their persons from the database and fills the rows.
 * OnCellValueChanged checks each edited cell, saves the change to the person and reloads that
 * person from the database. CurrentLegUp and CurrentLegDown swap the persons of two neighbouring
 * legs through ChangeLegs, then reload the team, with selectRow putting the focus back on the
 * moved row. The course combo comes from a per-category cache that ClearMembers resets, and the
 * three SetCompetitorDataFromLdb methods check a register match for licence and card clashes and
 * ask before they overwrite data already in the row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SourceGrid;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;

using ObriRio.UtilityClasses;
using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.DanishClubMatch;
namespace ObriRio.PreRaceClient.Grids
{
    #region TeamMembersGrid

    /// <summary>
    /// Grid of the legs of the team held in currentTeam. Row 0 is the header row, so the data rows
    /// start at 1.
    /// </summary>
    public class TeamMembersGrid : CompetitorsGrid
    {
        #region DataColumns
        /// <summary>
        /// Indices of the columns whose cell Tag holds an object rather than a shown value. Column
        /// 0 holds the Leg and column 1 holds the Person. Column 1 is also the licence column, so
        /// its Tag and its Value serve different purposes.
        /// </summary>
        private const int DATA_COLUMN_LEG = 0;
        private const int DATA_COLUMN_PERSON = 1;
        #endregion

        #region GridColumns

        /// <summary>
        /// Display column indices. They must follow the order of the AddColumn calls in
        /// InitializeColumns, because every cell access in this class uses these numbers.
        /// </summary>
        private const int COLUMN_LEG = 0;
        private const int COLUMN_LICENCE_NUMBER = 1;
        private const int COLUMN_NAME = 2;
        private const int COLUMN_BIRTHYEAR = 3;
        private const int COLUMN_CARDCODE = 4;
        private const int COLUMN_LOAN = 5;
        private const int COLUMN_STARTTIME = 6;
        private const int COLUMN_COURSE = 7;

        #endregion

        /// <summary>
        /// Team shown by the last Load. ReloadGrid uses it again, and the birth-year check and the
        /// course lookup read its CategoryId.
        /// </summary>
        private Team currentTeam;
        /// <summary>
        /// Category id whose course names are cached in coursesOfTeam. -1 means nothing is cached,
        /// so the next lookup queries the database.
        /// </summary>
        private int currentCourseCatId = -1;
        private ILogProvider log;

        /// <summary>
        /// Cached course names for currentCourseCatId. A cached null is a valid result: it means
        /// the category offers no course choice, and the base combo values are used instead.
        /// </summary>
        private string[] coursesOfTeam;
        /// <summary>
        /// Row to focus after the next Load. It is set by the leg moves and reset to 0 once Load
        /// has used it.
        /// </summary>
        int selectRow;

        #region Constructor

        public TeamMembersGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
                               LanguageHandler langHandler, String langHandlerGroupName, String langHandlerLanguage, ILogProvider log) :
            base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)

        {
            // Anchoring on all four sides makes the grid resize with its parent.
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.log = log;
        }
        #endregion


        #region Initialize

        /// <summary>
        /// Builds the columns in the order given by the COLUMN_ constants. The course column uses
        /// the grid's ComboExclusive type, so its values come from GetComboValues.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("LEG.Text"), typeof(int)); //0
            AddColumn(GetString("COLUMN_LICENCE_NUMBER.Text"), typeof(int));
            AddColumn(GetString("COLUMN_COMPETITOR_NAME.Text"), typeof(String));
            AddColumn(GetString("COLUMN_BIRTHYEAR.Text"), typeof(int));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
            AddColumn(GetString("LOAN_LETTER.Text"), typeof(bool));
            AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(ObriRioGrid.ComboExclusive));

            SetTooltipTexts();
        }

        /// <summary>
        /// Rewrites the header texts in row 0 after the language changes, without rebuilding the
        /// columns.
        /// </summary>
        protected void UpdateColumns()
        {
            this[0, COLUMN_LEG].Value = GetString("LEG.Text");
            this[0, COLUMN_LICENCE_NUMBER].Value = GetString("COLUMN_LICENCE_NUMBER.Text");
            this[0, COLUMN_NAME].Value = GetString("COLUMN_COMPETITOR_NAME.Text");
            this[0, COLUMN_BIRTHYEAR].Value = GetString("COLUMN_BIRTHYEAR.Text");
            this[0, COLUMN_CARDCODE].Value = GetString("COLUMN_CARD.Text");
            this[0, COLUMN_LOAN].Value = GetString("LOAN_LETTER.Text");
            this[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
            this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
        }
        #endregion

        /// <summary>
        /// The only limit set here caps the name editor at 50 characters. Other columns keep
        /// whatever the base grid sets.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NAME://Name
                    SourceGrid.Cells.Editors.TextBox tb = (SourceGrid.Cells.Editors.TextBox)this[row, col].Editor;
                    tb.Control.MaxLength = 50;
                    break;
            }
        }

        /// <summary>
        /// Refreshes both the header texts and the tooltips, so a language switch leaves no text in
        /// the old language.
        /// </summary>
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
        }

        /// <summary>
        /// The literal indices 0 to 7 follow the COLUMN_ constants. The start time and course
        /// columns use leg-specific texts.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("LEG.Text"));
            SetColumnToolTip(1, GetString("TOOLTIP_COLUMN_LICENCE.Text"));
            SetColumnToolTip(2, GetString("TOOLTIP_COLUMN_COMPETITOR_NAME.Text"));
            SetColumnToolTip(3, GetString("TOOLTIP_COLUMN_BIRTHYEAR.Text"));
            SetColumnToolTip(4, GetString("TOOLTIP_COLUMN_CARDCODE.Text"));
            SetColumnToolTip(5, GetString("TOOLTIP_LOAN_CARD.Text"));
            SetColumnToolTip(6, GetString("LEG_STARTTIME.Text"));
            SetColumnToolTip(7, GetString("LEG_COURSE.Text"));
        }

        /// <summary>
        /// Runs the base auto-size first, then raises the named columns to minimum widths. For
        /// example, a name column sized to 150 is widened to 200, while one sized to 260 stays at
        /// 260.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            if (Columns[COLUMN_NAME].Width < 200)
                Columns[COLUMN_NAME].Width = 200;

            if (Columns[COLUMN_CARDCODE].Width < 70)
                Columns[COLUMN_CARDCODE].Width = 70;

            if (Columns[COLUMN_BIRTHYEAR].Width < 70)
                Columns[COLUMN_BIRTHYEAR].Width = 70;

            if (Columns[COLUMN_LICENCE_NUMBER].Width < 70)
                Columns[COLUMN_LICENCE_NUMBER].Width = 70;

            if (Columns[COLUMN_COURSE].Width < 70)
                Columns[COLUMN_COURSE].Width = 70;


            // Hide starttime, which is used as output, but not is edited here
            Columns[COLUMN_STARTTIME].Width = 0;


        }

        /// <summary>
        /// Turns off multi-selection so that only one row can be selected. The leg moves work on
        /// that single selected row.
        /// </summary>
        protected override void ConstructionFinished()
        {
            base.ConstructionFinished();
            Selection.EnableMultiSelection = false;
        }

        #region ClearMembers
        /// <summary>
        /// Invalidates the course cache before the base clear, so the next combo request reads the
        /// courses from the database again.
        /// </summary>
        public override void ClearMembers()
        {
            currentCourseCatId = -1;
            coursesOfTeam = null;
            base.ClearMembers();
        }
        #endregion

        #region Combo values

        /// <summary>
        /// For the course column, gives the course names of the team's category when that category
        /// offers a choice. Otherwise, and for every other column, it uses the base values.
        /// </summary>
        protected override object[] GetComboValues(int row, int col)
        {
            string[] courses;
            switch (col)
            {
                case COLUMN_COURSE:
                    if (db != null)
                    {
                        courses = GetCoursesOfCategory(row);
                        if (courses != null)
                            return courses;
                    }
                    break;
            }

            return base.GetComboValues(row, col);
        }

        #endregion

        #region UpdateCourses

        /// <summary>
        /// Clears the members and the course cache first, so DoUpdateCourses works from freshly
        /// read courses.
        /// </summary>
        public override void UpdateCourses()
        {
            ClearMembers();
            DoUpdateCourses(COLUMN_COURSE);
        }

        #endregion

        #region Load

        /// <summary>
        /// Clears the grid and rebuilds one row per leg of the team. Any exception is logged
        /// instead of being thrown, so a failure partway through leaves only the rows added so far.
        /// </summary>
        public void Load(Team team)
        {
            try
            {
                ClearGrid();
                this.currentTeam = team;
                // The grid is still cleared and currentTeam still stored for a null or unsaved
                // team (Id below 1), so later reloads stay empty too.
                if (team == null || team.Id < 1)
                    return;
                List<Leg> legs = db.GetLegsOfTeam(team.Id);
                int row;
                Person person;

                foreach (Leg leg in legs)
                {
                    row = AddRow();
                    this[row, 0].Value = leg.LegNo;
                    // The leg number cannot be edited here; legs change order only through
                    // CurrentLegUp and CurrentLegDown.
                    this[row, 0].Editor.EnableEdit = false;
                    this[row, 0].Tag = leg;

                    // Every leg must have a person. A missing one throws, and the catch below logs
                    // it and stops filling the rows.
                    person = db.GetPersonOfLeg(leg.Id);
                    if (person == null)
                    {
                        throw new Exception("Person should not be null");
                    }
                    this[row, DATA_COLUMN_PERSON].Tag = person;

                    this[row, COLUMN_LICENCE_NUMBER].Value = person.License;
                    this[row, COLUMN_NAME].Value = person.Name;
                    this[row, COLUMN_BIRTHYEAR].Value = person.BirthYear;
                    this[row, COLUMN_CARDCODE].Value = person.CardNo;
                    this[row, COLUMN_LOAN].Value = person.LoanCard;
                    SetValue(row, COLUMN_STARTTIME, person.StartTime);

                    // The course cell shows the name and keeps the id in its Tag. ChangeLegs reads
                    // the id back from that Tag.
                    this[row, COLUMN_COURSE].Value = GetCourseNameFromId(person.CourseId);
                    this[row, COLUMN_COURSE].Tag = person.CourseId;

                }

                AutoSizeCells();

                // Focus is moved only to a valid data row. Row 0 is the header, and a row past the
                // end can appear after a reload returns fewer legs.
                if (selectRow > 0 && selectRow < Rows.Count)
                    Focus(selectRow, COLUMN_NAME);

                // Reset so that a later Load started some other way does not jump to an old row.
                selectRow = 0;
            }
            catch (Exception e)
            {
                // Errors are logged under the method name instead of being shown to the user.
                Log("Load", e);
            }
        }

        #endregion

        #region ReLoadGrid

        /// <summary>
        /// Rebuilds the grid from the database for the same team. It is used after leg swaps, which
        /// change the data in the database directly.
        /// </summary>
        private void ReloadGrid()
        {
            Load(currentTeam);
        }

        #endregion


        #region OnCellValueChanged

        /// <summary>
        /// Checks the edited cell of a row and writes it to that row's Person. It returns false to
        /// reject the edit, either when a check fails or when an exception occurs. The cursor is
        /// reset and focus restored in every case by the finally block.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = Cursors.WaitCursor;

            bool result;
            try
            {
                // The Person in the tag of column 1 is the object that is saved. Its row version
                // must be current, which is why it is replaced after every save below.
                Person person = (Person)this[row, DATA_COLUMN_PERSON].Tag;
                switch (col)
                {
                    // Rejects a licence that CanLicenceBeAdded refuses for this person, and then
                    // nothing is saved.
                    case COLUMN_LICENCE_NUMBER:
                        int license = (int)this[row, col].Value;
                        Person existing;
                        if (!CanLicenceBeAdded(license, person.Id, true, out existing))
                        {
                            return false;
                        }
                        person.License = (int)this[row, col].Value;

                        break;

                    case COLUMN_NAME:
                        string name = "";
                        // A cleared name cell is saved as an empty name without the duplicate
                        // check. Only a non-null name is checked against other competitors.
                        if (this[row, col].Value != null)
                        {
                            name = (string)this[row, col].Value;
                            if (!CanCompetitorBeAdded(name, person.Id))
                            {
                                return false;
                            }
                        }
                        person.Name = name;

                        break;

                    // The birth year is checked against the team's category, so currentTeam must
                    // be set before any editing.
                    case COLUMN_BIRTHYEAR:
                        int birthyear = (int)this[row, col].Value;
                        if (!IsBirthyearValid(birthyear, currentTeam.CategoryId))
                        {
                            return false;
                        }

                        person.BirthYear = birthyear;
                        break;

                    // A card number that CanCardcodeBeAdded refuses is not saved.
                    case COLUMN_CARDCODE:
                        int cardNo = (int)this[row, col].Value;

                        if (!CanCardcodeBeAdded(cardNo, person.Id))
                        {
                            return false;
                        }
                        person.CardNo = cardNo;
                        break;

                    case COLUMN_LOAN:
                        person.LoanCard = (bool)this[row, col].Value;
                        break;

                    // An empty or whitespace start time clears it to null. Any other text must
                    // parse with GetTimeFromShortString, or the edit is rejected.
                    case COLUMN_STARTTIME:
                        if (this[row, col].Value == null || String.IsNullOrWhiteSpace(this[row, col].Value.ToString()))
                        {
                            person.StartTime = null;
                            break;
                        }
                        TimeSpan ts;
                        if (!Utilities.GetTimeFromShortString(this[row, col].Value.ToString(), true, out ts))
                        {
                            return false;
                        }
                        person.StartTime = ts;
                        break;

                    // The course name is turned back into an id. A null cell stores -1, and an
                    // unknown name shows an error and rejects the edit.
                    case COLUMN_COURSE:
                        string name2 = "";

                        int id = -1;
                        if (this[row, col].Value != null)
                        {
                            name2 = this[row, col].Value.ToString();
                            id = this.GetCourseIdFromName(name2);
                            if (id == -1)
                            {
                                ShowUndefinedError();
                                return false;
                            }
                        }
                        person.CourseId = id;
                        this[row, col].Tag = id;

                        break;
                    // Any column not listed throws, so the catch reports error 1 and the edit is
                    // rejected.
                    default:
                        throw new Exception("Undefined column");
                }

                // The Person is saved first; only then is a fresh copy read, because the save
                // changes the row version.
                db.ModifyPerson(person, false);
                // The rowversion i db is changed:
                this[row, DATA_COLUMN_PERSON].Tag = db.GetPersonByPrimaryKey(person.Id);

                result = true;
            }
            catch (Exception e)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, e);
                Log("OnCellValueChanged", e);
                result = false;
            }
            finally
            {
                // The finally block runs after the early returns as well, so every path resets the
                // cursor and refocuses the grid.
                parentControl.Cursor = Cursors.Default;
                SetFocus();
            }
            return result;
        }

        #endregion

        #region CurrentLegUp

        /// <summary>
        /// Moves the selected person one leg earlier. Row 1 is the first leg and cannot move up, so
        /// only rows 2 and above are accepted. For example, selecting row 3 swaps the persons of
        /// rows 3 and 2 and then focuses row 2.
        /// </summary>
        public void CurrentLegUp()
        {
            int currentRow = GetSelectedRow();
            if (currentRow < 2)
                return;

            // selectRow must be set before ReloadGrid, because Load reads it to refocus the row.
            ChangeLegs(currentRow, currentRow - 1);
            selectRow = currentRow - 1;
            ReloadGrid();
        }

        #endregion

        #region CurrentLegDown

        /// <summary>
        /// Moves the selected person one leg later. The header row and the last data row (RowsCount
        /// - 1) are refused. For example, with 4 legs (RowsCount 5), row 4 is refused and row 2
        /// swaps with row 3.
        /// </summary>
        public void CurrentLegDown()
        {
            int currentRow = GetSelectedRow();
            if (currentRow < 1 || currentRow >= this.RowsCount - 1)
                return;
            ChangeLegs(currentRow, currentRow + 1);
            selectRow = currentRow + 1;
            ReloadGrid();
        }

        #endregion

        #region ChangeLegs

        /// <summary>
        /// Swaps the persons of two legs. The course id and start time are exchanged first, so each
        /// keeps belonging to its leg position while the persons change places. Each person is
        /// saved, and then the database link between leg and person is switched. Any failure
        /// reports error 168, logs it and reloads the grid from the database.
        /// </summary>
        private void ChangeLegs(int fromRow, int toRow)
        {
            try
            {
                #region Get person from
                // The course id is read from the cell Tag that Load sets. The start time cell is
                // read as a DateTime and converted to a TimeSpan; when it is empty it stays null.
                int courseIdOfPersonFromRow = (int)this[fromRow, COLUMN_COURSE].Tag;
                TimeSpan? startTimeOfPersonFromRow = new TimeSpan?();

                if (this[fromRow, COLUMN_STARTTIME].Value != null && !String.IsNullOrWhiteSpace(this[fromRow, COLUMN_STARTTIME].Value.ToString()))
                {
                    DateTime timestamp = (DateTime)this[fromRow, COLUMN_STARTTIME].Value;
                    startTimeOfPersonFromRow = Utilities.TimeSpanFromDateTime(timestamp);
                }

                Person personFromRow = (Person)this[fromRow, DATA_COLUMN_PERSON].Tag;
                Leg legFromRow = (Leg)this[fromRow, DATA_COLUMN_LEG].Tag;
                #endregion

                #region Get person to
                int courseIdOfPersonToRow = (int)this[toRow, COLUMN_COURSE].Tag;
                TimeSpan? startTimeOfPersonToRow = new TimeSpan?();
                if (this[toRow, COLUMN_STARTTIME].Value != null && !String.IsNullOrWhiteSpace(this[toRow, COLUMN_STARTTIME].Value.ToString()))
                {
                    DateTime timestamp = (DateTime)this[toRow, COLUMN_STARTTIME].Value;
                    startTimeOfPersonToRow = Utilities.TimeSpanFromDateTime(timestamp);
                }
                Person personToRow = (Person)this[toRow, DATA_COLUMN_PERSON].Tag;
                Leg legToRow = (Leg)this[toRow, DATA_COLUMN_LEG].Tag;
                #endregion

                #region Interchange persons

                // The person from fromRow takes over the course and start time of toRow, and then
                // the person from toRow takes over the values saved from fromRow.
                personFromRow.CourseId = courseIdOfPersonToRow;
                personFromRow.StartTime = startTimeOfPersonToRow;
                db.ModifyPerson(personFromRow, false);

                personToRow.CourseId = courseIdOfPersonFromRow;
                personToRow.StartTime = startTimeOfPersonFromRow;
                db.ModifyPerson(personToRow, false);

                // The leg and person rows are only relinked after both persons are saved with
                // their new course and start time.
                db.ChangeLegPersons(legFromRow.Id, personFromRow.Id, legToRow.Id, personToRow.Id);
                #endregion
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(168, e);
                Log("ChangeLegs", e);
                ReloadGrid();
            }
        }

        #endregion

        /// <summary>
        /// Returns the course names of the team's category, or null when there is no team, the
        /// category id is 0, the category has more than one subcategory, or its only subcategory
        /// has no courses or exactly one course. Each result, null included, is cached under the
        /// category id, so later calls for the same category do not query the database.
        /// </summary>
        private string[] GetCoursesOfCategory(int row)
        {
            try
            {
                if (currentTeam == null)
                    return null;

                int categoryId = currentTeam.CategoryId;
                // A cache hit returns the stored value even when it is null.
                if (categoryId == currentCourseCatId)
                    return coursesOfTeam;

                currentCourseCatId = categoryId;
                coursesOfTeam = null;

                // The cache is already marked for this category, so a category id of 0 is cached
                // as null.
                if (categoryId == 0)
                    return null;

                Category category = db.GetCategoryByPrimayKey(categoryId);

                // Only a category with a single subcategory offers a course choice. With several
                // subcategories the base combo values are used.
                if (category.SubCategories.Count > 1)
                    return null;

                SubCategory sc = category.SubCategories.Values[0];
                int scId = sc.Id;

                Course[] courses = db.GetCoursesOfSubcategory(scId);
                // A single course leaves nothing to choose, so null is returned and the base combo
                // values apply.
                if (courses == null || courses.Length == 1)
                    return null;
                coursesOfTeam = new string[courses.Length];
                for (int i = 0; i < courses.Length; i++)
                {
                    Course course = courses[i];
                    coursesOfTeam[i] = course.Name;
                }

                return coursesOfTeam;

            }
            catch (Exception e)
            {
                Log("GetCoursesOfCategory", e);
                // On an error the cache is reset to -1, so the next call tries the database again
                // instead of repeating a failed result.
                currentCourseCatId = -1;
                coursesOfTeam = null;
                return null;
            }
        }

        #region OnSearchKeyPressed

        /// <summary>
        /// Runs register searches from the licence, name and card columns. It returns 1 when a
        /// search filled the row and 0 otherwise. It needs the team's category, because its name is
        /// passed to every search.
        /// </summary>
        protected override int OnSearchKeyPressed(int row, int col, string val, bool isEditing, bool tabPressed)
        {
            if (col != COLUMN_LICENCE_NUMBER && col != COLUMN_NAME && col != COLUMN_CARDCODE)
                return 0;

            if (currentTeam == null)
                return 0;

            Category category = db.GetCategoryByPrimayKey(currentTeam.CategoryId);
            if (category == null)
                return 0;

            switch (col)
            {
                case COLUMN_LICENCE_NUMBER:
                    if (val.Length > 0)
                    {
                        int licenseNo = 0;
                        try { licenseNo = Convert.ToInt32(val); }
                        catch (Exception e) { Log("OnSearchKeyPressed", e); break; }
                        // On Tab, a licence must first pass DoLicenseCheck before the search runs.
                        // Text that is not a number is logged and ends the search with 0.
                        if (tabPressed && !DoLicenseCheck(licenseNo, row))
                            return 0;

                        if (DoLicenseSearch(licenseNo, row, category.Name))
                            return 1;
                    }
                    break;

                case COLUMN_CARDCODE:
                    // Card and name searches run only while typing, not on Tab. A card text that
                    // is not a number is traced and skipped.
                    if (!tabPressed && val.Length > 0)
                    {
                        int cardNo = 0;
                        try { cardNo = Convert.ToInt32(val); }
                        catch (Exception e) { ErrorHandler.Trace(e); break; }

                        if (DoCardSearch(cardNo, row, category.Name, COLUMN_CARDCODE))
                            return 1;
                    }
                    break;

                case COLUMN_NAME:
                    if (!tabPressed && val.Length > 0 && DoNameSearch(val, row, category.Name, COLUMN_NAME))
                        return 1;
                    break;
            }

            return 0;
        }

        #endregion

        #region SetCompetitorDataFromLdbLicenseSearch

        /// <summary>
        /// Applies a register match found by licence number to the row's Person. A licence already
        /// held by another person shows a message and refuses the match. A card number already used
        /// by another person shows a message and sets ok to false, which is passed on to
        /// SetLdbDataToPerson. If the row already holds data that differs from the match, the user
        /// is asked before it is replaced.
        /// </summary>
        protected override bool SetCompetitorDataFromLdbLicenseSearch(RunnerRegisterPerson personInLicenseDb, int row)
        {
            Person person = (Person)this[row, DATA_COLUMN_PERSON].Tag;
            bool ok = true;
            if (personInLicenseDb.LicenseNo != 0)
            {
                Person existingPerson = null;
                if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, person.Id, false, out existingPerson))
                {
                    String mess = String.Format(GetString("PERSON_EXISTS.Text"),
                                               new object[] { existingPerson.Name, personInLicenseDb.Fullname });

                    Utilities.OkMessageBox(mess, MessageBoxIcon.Exclamation);
                    return false;
                }

                // The query looks in PERSON_DAY for another person with the register card number.
                // Any non-null result counts as a clash, and the first person found is named in
                // the message.
                if (personInLicenseDb.CardNo > 0)
                {
                    string s = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                              " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
                                              new object[] { person.Id, personInLicenseDb.CardNo });
                    Person[] persons = db.GetPersonsBySql(s);
                    if (persons != null)
                    {
                        parentControl.Cursor = Cursors.Default;
                        String mess = String.Format(GetString("CARDCODE_EXISTS2.Text"), new object[] { personInLicenseDb.Fullname, persons[0].Name });

                        Utilities.OkMessageBox(mess, MessageBoxIcon.Asterisk);

                        ok = false;
                    }
                }
            }

            int birthYear = (int)this[row, COLUMN_BIRTHYEAR].Value;
            int cardNo = (int)this[row, COLUMN_CARDCODE].Value;
            string name = "";
            if (this[row, COLUMN_NAME].Value != null)
                name = this[row, COLUMN_NAME].Value.ToString().ToLower();

            // An empty row (birth year 0, card 0, no name) takes the register data without asking.
            if (birthYear == 0 && cardNo == 0 && name == "")
                return SetLdbDataToPerson(person, personInLicenseDb, row, ok);

            // Only fields that are filled in are compared, and names are compared in lower case.
            // For example, a row with card 1234 against a register card of 5678 raises the
            // question, while a row whose card is 0 is never counted as a mismatch.
            if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear) ||
                (cardNo != 0 && cardNo != personInLicenseDb.CardNo) ||
                (name != "" && name != personInLicenseDb.Fullname.ToLower()))
            {
                DialogResult result = Utilities.MessageBox(GetString("REPLACE_PERSON_DATA.Text"),
                                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return false;

                return SetLdbDataToPerson(person, personInLicenseDb, row, ok);
            }

            return SetLdbDataToPerson(person, personInLicenseDb, row, ok);
        }

        #endregion

        #region SetCompetitorDataFromLdbCardSearch

        /// <summary>
        /// Same flow as the licence search, with two differences. A clashing card number refuses
        /// the match outright, and the comparison uses licence, birth year and name. When selected
        /// is true, the texts for a chosen search result are shown.
        /// </summary>
        protected override bool SetCompetitorDataFromLdbCardSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
        {
            Person person = (Person)this[row, DATA_COLUMN_PERSON].Tag;
            if (personInLicenseDb.LicenseNo != 0)
            {
                Person existingPerson = null;
                if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, person.Id, false, out existingPerson))
                {
                    String mess;
                    if (selected)
                        mess = String.Format(GetString("NAME_SEARCH_FAILED.Text"), new object[] { existingPerson.Name, personInLicenseDb.Fullname });
                    else
                        mess = String.Format(GetString("PERSON_EXISTS.Text"), new object[] { existingPerson.Name, personInLicenseDb.Fullname });

                    Utilities.OkMessageBox(mess, MessageBoxIcon.Exclamation);
                    return false;
                }

                if (personInLicenseDb.CardNo > 0)
                {
                    string s = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                              " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
                                              new object[] { person.Id, personInLicenseDb.CardNo });
                    Person[] persons = db.GetPersonsBySql(s);
                    if (persons != null)
                    {
                        parentControl.Cursor = Cursors.Default;
                        String mess = String.Format(GetString("CARDCODE_EXISTS3.Text"), new object[] { personInLicenseDb.Fullname, persons[0].Name });

                        Utilities.OkMessageBox(mess, MessageBoxIcon.Asterisk);

                        // Unlike the licence and name searches, a card clash ends here, because
                        // the card is the value that was searched for.
                        return false;
                    }
                }
            }

            int birthYear = (int)this[row, COLUMN_BIRTHYEAR].Value;
            int license = (int)this[row, COLUMN_LICENCE_NUMBER].Value;
            string name = "";
            if (this[row, COLUMN_NAME].Value != null)
                name = this[row, COLUMN_NAME].Value.ToString().ToLower();

            // The data passed to SetLdbDataToPerson is always marked ok here, because card clashes
            // have already returned false.
            if (birthYear == 0 && license == 0 && name == "")
                return SetLdbDataToPerson(person, personInLicenseDb, row, true);

            if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear) ||
                (license != 0 && license != personInLicenseDb.LicenseNo) ||
                (name != "" && name != personInLicenseDb.Fullname.ToLower()))
            {
                String message = GetString("REPLACE_PERSON_DATA.Text");
                if (selected)
                    message = GetString("REPLACE_NAME_SEARCH_DATA2.Text");

                DialogResult result = Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return false;

                return SetLdbDataToPerson(person, personInLicenseDb, row, true);
            }

            return SetLdbDataToPerson(person, personInLicenseDb, row, true);
        }

        #endregion

        #region SetCompetitorDataFromLdbNameSearch

        /// <summary>
        /// Applies a register match found by name. Licence and card clashes are handled as in the
        /// licence search, with a card clash only clearing ok. The name is left out of the
        /// comparison because it is the search input; only birth year, card and licence are checked
        /// for differences.
        /// </summary>
        protected override bool SetCompetitorDataFromLdbNameSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
        {
            Person person = (Person)this[row, DATA_COLUMN_PERSON].Tag;
            bool ok = true;
            if (personInLicenseDb.LicenseNo != 0)
            {
                Person existingPerson = null;
                if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, person.Id, false, out existingPerson))
                {
                    String mess;
                    if (selected)
                        mess = String.Format(GetString("NAME_SEARCH_FAILED.Text"),
                                                   new object[] { existingPerson.Name, personInLicenseDb.Fullname });
                    else
                        mess = String.Format(GetString("PERSON_EXISTS.Text"),
                                                   new object[] { existingPerson.Name, personInLicenseDb.Fullname });

                    Utilities.OkMessageBox(mess, MessageBoxIcon.Exclamation);
                    return false;
                }

                if (personInLicenseDb.CardNo > 0)
                {
                    string s = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                              " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
                                               new object[] { person.Id, personInLicenseDb.CardNo });
                    Person[] persons = db.GetPersonsBySql(s);
                    if (persons != null)
                    {
                        parentControl.Cursor = Cursors.Default;
                        String mess = String.Format(GetString("CARDCODE_EXISTS2.Text"), new object[] { personInLicenseDb.Fullname, persons[0].Name });

                        Utilities.OkMessageBox(mess, MessageBoxIcon.Asterisk);

                        ok = false;
                    }
                }
            }

            // If none of birth year, card or licence is filled in, the data is replaced without
            // asking.
            int birthYear = (int)this[row, COLUMN_BIRTHYEAR].Value;
            int cardNo = (int)this[row, COLUMN_CARDCODE].Value;
            int license = (int)this[row, COLUMN_LICENCE_NUMBER].Value;
            if (birthYear == 0 && cardNo == 0 && license == 0)
                return SetLdbDataToPerson(person, personInLicenseDb, row, ok);

            if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear) ||
                (cardNo != 0 && cardNo != personInLicenseDb.CardNo) ||
                (license != 0 && license != personInLicenseDb.LicenseNo))
            {
                String message = GetString("REPLACE_PERSON_DATA.Text");
                if (selected)
                    message = GetString("REPLACE_NAME_SEARCH_DATA2.Text");

                DialogResult result = Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return false;

                return SetLdbDataToPerson(person, personInLicenseDb, row, ok);
            }

            return SetLdbDataToPerson(person, personInLicenseDb, row, ok);
        }

        #endregion

        #region SetSearchColumnValues

        /// <summary>
        /// Writes the found person's licence, name, birth year and card into columns 1 to 4.
        /// </summary>
        protected override void SetSearchColumnValues(int row, Person personInDb)
        {
            this[row, 1].Value = personInDb.License;
            this[row, 2].Value = personInDb.Name;
            this[row, 3].Value = personInDb.BirthYear;
            this[row, 4].Value = personInDb.CardNo;
            // The tag of column 1 is the Person slot (DATA_COLUMN_PERSON), so a fresh copy with
            // the current row version replaces the row's person here.
            this[row, 1].Tag = db.GetPersonByPrimaryKey(personInDb.Id);
        }

        #endregion

    }

    #endregion

}
