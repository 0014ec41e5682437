/*
 * Shows one relay team as rows of legs, each row tied to its Leg (in the leg cell's Tag) and its
 * Person (in the licence cell's Tag), and writes each accepted cell edit straight to the
 * competition database. Load fills the rows. OnCellValueChanged checks an edit, saves the person
 * and reads it back into the row. The register-search overrides compare the typed data with a
 * register entry and ask before overwriting it. Course names for the combo column are cached per
 * team category and reset by ClearMembers. CurrentLegUp and CurrentLegDown swap two runners' legs,
 * then reload the grid and focus the moved row through selectRow.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
  /// <summary>
  /// Grid with one row per leg of the loaded team; row 0 holds the column headers, so member rows
  /// start at 1.
  /// </summary>
  public class TeamMembersGrid : CompetitorsGrid
  {
    private const int DATA_COLUMN_LEG = 0;
    private const int DATA_COLUMN_PERSON = 1;

    /// <summary>
    /// Column indexes; they must match the order in which InitializeColumns adds the columns, since
    /// every cell access below goes by these numbers.
    /// </summary>
    private const int COLUMN_LEG = 0;
    private const int COLUMN_LICENCE_NUMBER = 1;
    private const int COLUMN_NAME = 2;
    private const int COLUMN_BIRTHYEAR = 3;
    private const int COLUMN_CARDCODE = 4;
    private const int COLUMN_LOAN = 5;
    private const int COLUMN_STARTTIME = 6;

    private const int COLUMN_COURSE = 7;
    /// <summary>
    /// Category id the cached course list belongs to; -1 means nothing is cached, so the next
    /// GetCoursesOfCategory call reads the database.
    /// </summary>
    private int currentCourseCatId = -1;
    /// <summary>
    /// Team shown now. It is kept even when null or unsaved so ReloadGrid can refill from it, and
    /// its category drives birth-year checks, register searches and the course list.
    /// </summary>
    private Team currentTeam;
    private ILogProvider log;
    /// <summary>
    /// Course names offered in the course combo, cached for currentCourseCatId; null means no combo
    /// list is offered.
    /// </summary>
    private string[] coursesOfTeam;
    /// <summary>
    /// Row to focus after the next Load; the leg moves set it, and 0 means none since row 0 is the
    /// header.
    /// </summary>
    private int selectRow;

    public TeamMembersGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
                           LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage,
                           ILogProvider log)
      : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
    {
      // Anchoring to all four sides makes the grid resize with its host panel.
      Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
      this.log = log;
    }

    /// <summary>
    /// Columns are added in the order of the COLUMN_ constants, and the type passed with each
    /// header tells the base grid how that column is edited.
    /// </summary>
    protected override void InitializeColumns()
    {
      AddColumn(GetString("LEG.Text"), typeof(int));
      AddColumn(GetString("COLUMN_LICENCE_NUMBER.Text"), typeof(int));
      AddColumn(GetString("COLUMN_COMPETITOR_NAME.Text"), typeof(string));
      AddColumn(GetString("COLUMN_BIRTHYEAR.Text"), typeof(int));
      AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
      AddColumn(GetString("LOAN_LETTER.Text"), typeof(bool));
      AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
      AddColumn(GetString("COLUMN_COURSE.Text"), typeof(ObriRioGrid.ComboExclusive));
      SetTooltipTexts();
    }

    /// <summary>
    /// Rewrites the header texts in row 0 in place, so a language switch keeps all member rows.
    /// </summary>
    protected void UpdateColumns()
    {
      this[0, 0].Value = GetString("LEG.Text");
      this[0, 1].Value = GetString("COLUMN_LICENCE_NUMBER.Text");
      this[0, 2].Value = GetString("COLUMN_COMPETITOR_NAME.Text");
      this[0, 3].Value = GetString("COLUMN_BIRTHYEAR.Text");
      this[0, 4].Value = GetString("COLUMN_CARD.Text");
      this[0, 5].Value = GetString("LOAN_LETTER.Text");
      this[0, 6].Value = GetString("COLUMN_START_TIME.Text");
      this[0, 7].Value = GetString("COLUMN_COURSE.Text");
    }

    protected override void SetCellValueBoundaries(int row, int col)
    {
      // Limits the typed name to 50 characters in the name column's text editor.
      if (col == 2)
      {
        ((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 50;
      }
    }

    protected override void UpdateLanguage()
    {
      UpdateColumns();
      SetTooltipTexts();
    }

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
    /// Lets the base size columns to their content, then enforces minimum widths so short values
    /// still leave room for editing; the start time column gets width 0, which keeps its cells and
    /// values but hides it from view.
    /// </summary>
    public override void AutoSizeCells()
    {
      base.AutoSizeCells();
      if (Columns[COLUMN_NAME].Width < 200)
      {
        Columns[COLUMN_NAME].Width = 200;
      }
      
      if (Columns[COLUMN_CARDCODE].Width < 70)
      {
        Columns[COLUMN_CARDCODE].Width = 70;
      }

      if (Columns[COLUMN_BIRTHYEAR].Width < 70)
      {
        Columns[COLUMN_BIRTHYEAR].Width = 70;
      }

      if (Columns[COLUMN_LICENCE_NUMBER].Width < 70)
      {
       Columns[COLUMN_LICENCE_NUMBER].Width = 70;
      }

      if (Columns[COLUMN_COURSE].Width < 70)
      {
        Columns[COLUMN_COURSE].Width = 70;
      }

      Columns[COLUMN_STARTTIME].Width = 0;
    }

    protected override void ConstructionFinished()
    {
      base.ConstructionFinished();
      // Only one row can be selected, which the leg moves and SetCardNumber rely on, as they act
      // on the active row.
      Selection.EnableMultiSelection = false;
    }

    /// <summary>
    /// Resets the course cache so the next combo request reads the courses of the current category
    /// again.
    /// </summary>
    public override void ClearMembers()
    {
      currentCourseCatId = -1;
      coursesOfTeam = null;
      base.ClearMembers();
    }

    /// <summary>
    /// For the course column, offers the team category's course names when GetCoursesOfCategory has
    /// a list; in every other case, including a null list, the base grid supplies the values.
    /// </summary>
    protected override object[] GetComboValues(int row, int col)
    {
      if (col == COLUMN_COURSE && db != null)
      {
        string[] courses = GetCoursesOfCategory(row);

        if (courses != null)
        {
          object[] res = courses;
          return res;
        }
      }
      return base.GetComboValues(row, col);
    }

    /// <summary>
    /// ClearMembers runs first so the course cache is dropped before the course column is
    /// refreshed.
    /// </summary>
    public override void UpdateCourses()
    {
      ClearMembers();
      DoUpdateCourses(COLUMN_COURSE);
    }
    
    /// <summary>
    /// Rebuilds all rows from the database, one row per leg returned for the team, with the Leg in
    /// the leg cell's Tag, the Person in the licence cell's Tag and the course id in the course
    /// cell's Tag, which later edits and ChangeLegs read back.
    /// </summary>
    public void Load(Team team)
    {
      try
      {
        ClearGrid();
        // Stored before the null and id check so ReloadGrid repeats the same call; a null or
        // unsaved team leaves an empty grid.
        currentTeam = team;

        if (team == null || team.Id < 1)
        {
          return;
        }

        Leg[] legs = db.GetLegsOfTeam(team.Id).ToArray();

        foreach (Leg leg in legs)
        {
          int row = AddRow();

          this[row, COLUMN_LEG].Value = leg.LegNo;
          // Leg numbers cannot be typed over; runners change leg only through CurrentLegUp and
          // CurrentLegDown.
          this[row, COLUMN_LEG].Editor.EnableEdit = false;
          this[row, COLUMN_LEG].Tag = leg;

          Person pers = db.GetPersonOfLeg(leg.Id);

          // Every leg must have a person; if one does not, the exception is caught below and
          // logged, and the rows already added stay in the grid.
          if (pers == null)
          {
            throw new Exception("Person should not be null");
          }

          this[row, COLUMN_LICENCE_NUMBER].Tag = pers;
          this[row, COLUMN_LICENCE_NUMBER].Value = pers.License;
          this[row, COLUMN_NAME].Value = pers.Name;
          this[row, COLUMN_BIRTHYEAR].Value = pers.BirthYear;
          this[row, COLUMN_CARDCODE].Value = pers.CardNo;
          this[row, COLUMN_LOAN].Value = pers.LoanCard;
          SetValue(row, COLUMN_STARTTIME, pers.StartTime);
          // The name is displayed while the id goes to the Tag, where ChangeLegs reads it as an
          // int.
          this[row, COLUMN_COURSE].Value = GetCourseNameFromId(pers.CourseId);
          this[row, COLUMN_COURSE].Tag = pers.CourseId;
        }

        AutoSizeCells();
        // Focuses the row a leg move chose, then clears selectRow so a later plain Load does not
        // jump there. Example: with four legs Rows.Count is 5, so a selectRow of 1 to 4 is
        // focused.
        if (selectRow > 0 && selectRow < Rows.Count)
        {
          Focus(selectRow, COLUMN_NAME);
        }
        selectRow = 0;
      }
      catch (Exception ex)
      {
        Log("Load", ex);
      }

    }

    private void ReloadGrid()
    {
      this.Load(this.currentTeam);
    }

    /// <summary>
    /// Called after a cell edit; returns true when the edit was accepted and saved, false to reject
    /// it. The person comes from the licence cell's Tag and only the field of the edited column is
    /// changed, after that column's check passes; ModifyPerson then saves it and the licence Tag is
    /// replaced with a fresh read, so the next edit of the row starts from the stored record.
    /// </summary>
    protected override bool OnCellValueChanged(int row, int col)
    {
      // The wait cursor is reset and focus restored in finally, which also runs for the early
      // returns inside the switch.
      parentControl.Cursor = Cursors.WaitCursor;

      try
      {
        Person pers = (Person)this[row, 1].Tag;

        switch (col)
        {
          case COLUMN_LICENCE_NUMBER:
          {
            int licenceNumber = (int)this[row, col].Value;
            Person currentPerson;
            // The person's own id is excluded, so keeping one's own licence is not a conflict.
            if (!CanLicenceBeAdded(licenceNumber, pers.Id, true, out currentPerson))
            {
              return false;
            }
            pers.License = (int)this[row, col].Value;
            break;
          }
          case COLUMN_NAME:
          {
            // A cleared name is saved as an empty string; CanCompetitorBeAdded always returns true
            // in this grid, so a typed name is never rejected.
            string val = "";
            if (this[row, col].Value != null)
            {
              val = (string)this[row, col].Value;
              if (!CanCompetitorBeAdded(val, pers.Id))
              {
                return false;
              }
            }
            pers.Name = val;
            break;
          }
          case COLUMN_BIRTHYEAR:
          {
            int birthYear = (int)this[row, col].Value;
            // The birth year is checked against the team's category.
            if (!IsBirthyearValid(birthYear, currentTeam.CategoryId))
              return false;
            pers.BirthYear = birthYear;
            break;
          }
          case COLUMN_CARDCODE:
          {
            int cardNo = (int)this[row, col].Value;
            if (!CanCardcodeBeAdded(cardNo, pers.Id))
            {
              return false;
            }
            pers.CardNo = (int)this[row, col].Value;
            break;
          }
          case COLUMN_LOAN:
          {
            bool loan = (bool)this[row, col].Value;
            pers.LoanCard = loan;
            break;
          }
          case COLUMN_STARTTIME:
          {
            TimeSpan startTime;
            // Blank text clears the start time; text that GetTimeFromShortString cannot parse
            // rejects the edit and nothing is saved.
            if (this[row, col].Value == null || String.IsNullOrWhiteSpace(this[row, col].Value.ToString()))
            {
              pers.StartTime = null;
            }
            else if (Utilities.GetTimeFromShortString(this[row, col].Value.ToString(), true, out startTime))
            {
              pers.StartTime = startTime;
            }
            else
            {
              return false;
            }
            break;
          }
          case COLUMN_COURSE:
          {
            string name = "";
            int id = -1;
            // A null value saves course id -1, clearing the course; a name with no matching id
            // shows an error and rejects the edit.
            if (this[row, col].Value != null)
            {
              name = this[row, col].Value.ToString();
              id = GetCourseIdFromName(name);
              if (id == -1)
              {
                ShowUndefinedError();
                return false;
              }
            }
            pers.CourseId = id;
            this[row, col].Tag = id;
            break;
          }
          // Any other column, such as the leg column, throws here and is reported below as a
          // failed database update.
          default:
            throw new Exception("Undefined column");
        }
        // save changes
        db.ModifyPerson(pers, false);
        // update rowversion in person data
        this[row, COLUMN_LICENCE_NUMBER].Tag = db.GetPersonByPrimaryKey(pers.Id);

        return true;
      }
      catch (Exception ex)
      {
        parentControl.Cursor = Cursors.Default;
        ErrorHandler.ReportError(ObriRio.WindowsMessages.ErrorMessages.UPDATE_DATABASE_FAILED, ex);
        Log("OnCellValueChanged", ex);
        return false;
      }
      finally
      {
        parentControl.Cursor = Cursors.Default;
        SetFocus();
      }
    }

    /// <summary>
    /// Sets the cardnumber of the selected competitor
    /// </summary>
    /// <param name="cardNumber"></param>
    internal override void SetCardNumber(int cardNumber)
    {
      // Assigns a card to the active row's person after a duplicate check against other persons,
      // saving first and only then showing the number in the grid, so a failed save leaves the
      // cell unchanged.
      try
      {
        // Card numbers below 1 are ignored; the row check that follows skips row 0, the header.
        if (cardNumber < 1)
        {
          return;
        }

        // Ignore first row
        if (Selection.ActivePosition.Row < 1)
        {
          return;
        }

        int curRow = Selection.ActivePosition.Row;
        Person pers = (Person) this[curRow, COLUMN_LICENCE_NUMBER].Tag;
        if (pers == null)
        {
          return;
        }

        if (!CanCardcodeBeAdded(cardNumber, pers.Id))
        {
          return;
        }

        pers.CardNo = cardNumber;
        db.ModifyPerson(pers, false);
        
        // update rowversion in person data
        this[curRow, COLUMN_LICENCE_NUMBER].Tag = db.GetPersonByPrimaryKey(pers.Id);

        this[curRow, COLUMN_CARDCODE].Value = cardNumber;
      }
      catch (Exception ex)
      {
        parentControl.Cursor = Cursors.Default;
        ErrorHandler.ReportError(ObriRio.WindowsMessages.ErrorMessages.UPDATE_DATABASE_FAILED, ex);
      }
      finally
      {
        parentControl.Cursor = Cursors.Default;
        SetFocus();
      }
    }
    
    /// <summary>
    /// Always accepts, so team members may share a name.
    /// </summary>
    protected override bool CanCompetitorBeAdded(string name, int excludeCompetitorId)
    {
      return true;
    }

    /// <summary>
    /// Swaps the selected runner with the one on the leg above. Row 1 is the first leg, so rows
    /// below 2 have nothing above them and are ignored; selectRow makes the reload focus the target
    /// row.
    /// </summary>
    public void CurrentLegUp()
    {
      int row = GetSelectedRow();

      if (row < 2)
      {
        return;
      }

      ChangeLegs(row, row-1);
      selectRow = row - 1;
      ReloadGrid();
    }

    /// <summary>
    /// Swaps the selected runner with the one on the leg below. Example: with four legs RowsCount
    /// is 5, so rows 1 to 3 can move, while row 4, the last leg, and rows below 1 are ignored.
    /// </summary>
    public void CurrentLegDown()
    {
      int row = GetSelectedRow();
      // We can not move the last team-member down in the list
      if (row < 1 || row >= RowsCount-1)
      {
        return;
      }
      
      ChangeLegs(row, row+1);
      selectRow = row + 1;
      ReloadGrid();
    }

    /// <summary>
    /// Both rows' course ids, start times, persons and legs are read before anything is written, so
    /// the swap uses the original values. The two persons exchange course and start time, so those
    /// stay with the leg position while the runners move, and ChangeLegPersons then exchanges which
    /// person each leg points to.
    /// </summary>
    private void ChangeLegs(int fromRow, int toRow)
    {
      try
      {
        // The course cell's Tag holds the course id set by Load or by a course edit; -1 means no
        // course.
        int fromCourseId = (int)this[fromRow, 7].Tag;
        TimeSpan? fromStartTime = null;
        // A blank start time is swapped as null.
        if (this[fromRow, COLUMN_STARTTIME].Value != null && !String.IsNullOrWhiteSpace(this[fromRow, COLUMN_STARTTIME].Value.ToString()))
        {
          DateTime time = (DateTime)this[fromRow, COLUMN_STARTTIME].Value;
          fromStartTime = Utilities.TimeSpanFromDateTime(time);
        }
        Person fromPers = (Person)this[fromRow, COLUMN_LICENCE_NUMBER].Tag;
        Leg fromLeg = (Leg)this[fromRow, COLUMN_LEG].Tag;

        int toCourseId = (int)this[toRow, 7].Tag;
        TimeSpan? toStartTime = null;
        if (this[toRow, COLUMN_STARTTIME].Value != null && !String.IsNullOrWhiteSpace(this[toRow, COLUMN_STARTTIME].Value.ToString()))
        {
          DateTime time = (DateTime)this[toRow, COLUMN_STARTTIME].Value;
          toStartTime = Utilities.TimeSpanFromDateTime(time);
        }
        Person toPers = (Person)this[toRow, COLUMN_LICENCE_NUMBER].Tag;
        Leg toLeg = (Leg)this[toRow, COLUMN_LEG].Tag;

        fromPers.CourseId = toCourseId;
        fromPers.StartTime = toStartTime;
        db.ModifyPerson(fromPers, false);

        toPers.CourseId = fromCourseId;
        toPers.StartTime = fromStartTime;
        db.ModifyPerson(toPers, false);

        db.ChangeLegPersons(fromLeg.Id, fromPers.Id, toLeg.Id, toPers.Id);
      }
      catch (Exception ex)
      {
        ErrorHandler.ReportError(ObriRio.WindowsMessages.ErrorMessages.WRITE_TO_DATABASE_FAILED, ex);
        Log("ChangeLegs", ex);
        // Reloading makes the grid show what the database now holds, since one or both persons may
        // already have been saved.
        ReloadGrid();
      }
    }

    /// <summary>
    /// Returns the course names for the combo, cached per team category in currentCourseCatId and
    /// coursesOfTeam. A null result is cached too, so for category id 0, several subcategories or a
    /// single course, later calls return null without a database read until ClearMembers resets the
    /// cache. Example: a category with one subcategory and three courses yields a cached array of
    /// three names.
    /// </summary>
    private string[] GetCoursesOfCategory(int row)
    {
      try
      {
        if (currentTeam == null)
        {
          return null;
        }

        int catId = currentTeam.CategoryId;

        if (catId == currentCourseCatId)
        {
          return coursesOfTeam;
        }
        currentCourseCatId = catId;
        coursesOfTeam = null;

        if (catId == 0)
        {
          return null;
        }

        // Get the coursenames of the first category
        Category category = db.GetCategoryByPrimayKey(catId);

        if (category.SubCategories.Count > 1)
        {
          // We cannot use the combo-list when we have multiple subcategories
          return null;
        }

        // With exactly one subcategory, its courses are the team's choices.
        int subCatId = category.SubCategories.Values[0].Id;

        Course[] courses = db.GetCoursesOfSubcategory(subCatId);

        // A single course leaves nothing to choose, so no list is offered.
        if (courses == null || courses.Length == 1)
        {
          return null;
        }

        coursesOfTeam = new string[courses.Length];
        for (int i = 0; i < courses.Length; i++)
        {
          Course crs = courses[i];
          coursesOfTeam[i] = crs.Name;
        }
        return coursesOfTeam;
      }
      catch (Exception e)
      {
        Log("GetCoursesOfCategory", e);
        // An exception resets the cache key, so the next call tries the database again.
        currentCourseCatId = -1;
        coursesOfTeam = null;
        return null;
      }
    }

    /// <summary>
    /// Reacts to keys in the licence, name and card columns by searching the runner register with
    /// the team category's name. Returns 1 when a search filled the row and 0 otherwise, including
    /// for other columns, no team or an unknown category.
    /// </summary>
    protected override int OnSearchKeyPressed(int row, int col, string val, bool isEditing, bool tabPressed)
    {
      if (col != COLUMN_LICENCE_NUMBER // KeyDown on licenceCell
        && col != COLUMN_NAME // KeyDown on nameCell
        && col != COLUMN_CARDCODE) // KeyDown on brickCell
      {
        return 0;
      }

      if (currentTeam == null)
      {
        return 0; // No competitors are loaded for searching
      }

      Category cat = db.GetCategoryByPrimayKey(currentTeam.CategoryId);
      if (cat == null)
      {
        return 0;
      }
      string categoryName = cat.Name;

      if (col == COLUMN_LICENCE_NUMBER)
      {
        if (val.Length > 0)
        {
          int fromLicense = 0;
          try
          {
            // Text that is not a number is logged and ignored.
            fromLicense = Convert.ToInt32(val);
          }
          catch (Exception e)
          {
            Log("OnSearchKeyPressed", e);
            return 0;
          }

          // On Tab the licence is first checked with DoLicenseCheck, and a failed check stops
          // before the search.
          if (tabPressed)
          {
            if (!DoLicenseCheck(fromLicense, row))
            {
              return 0;
            }
          }
          if (DoLicenseSearch(fromLicense, row, categoryName))
          {
            return 1;
          }
        }
      }
      else if (col == COLUMN_CARDCODE)
      {
        // Card searches, like name searches below, run only while typing, not on Tab, and never on
        // empty text.
        if (tabPressed || val.Length <= 0)
        {
          return 0;
        }

        int cardNumber = 0;
        try
        {
          cardNumber = Convert.ToInt32(val);
        }
        catch (Exception ex)
        {
          ErrorHandler.Trace(ex);
          return 0;
        }

        if (DoCardSearch(cardNumber, row, categoryName, COLUMN_CARDCODE))
        {
          return 1;
        }
      }
      else if (col == COLUMN_NAME)
      {
        if (tabPressed || val.Length <= 0)
        {
          return 0;
        }

        if (DoNameSearch(val, row, categoryName, COLUMN_NAME))
        {
          return 1;
        }
      }
      return 0;
    }

    /// <summary>
    /// Fills the row's person from a register entry found by licence. A licence already held by
    /// another person rejects the entry with a warning. A card already on another person's day
    /// record shows a notice and passes false as the last argument of SetLdbDataToPerson, while the
    /// rest is still applied.
    /// </summary>
    protected override bool SetCompetitorDataFromLdbLicenseSearch(RunnerRegisterPerson personInLicenseDb, int row)
    {
      Person persInDatabase = (Person)this[row, 1].Tag;
      bool setLdb2Pers = true;

      if (personInLicenseDb.LicenseNo != 0)
      {
        Person pers = null;
        if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, persInDatabase.Id, false, out pers))
        {
          Utilities.OkMessageBox(String.Format(base.GetString("PERSON_EXISTS.Text"), pers.Name, personInLicenseDb.Fullname), MessageBoxIcon.Warning);
          return false;
        }

        // Check if the cardnumber already exists as a minair-card
        if (personInLicenseDb.CardNo > 0)
        {
          // Looks for the register card on the day record of any person other than this row's; a
          // non-null result counts as a conflict, and its first person is named in the message.
          string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
           persInDatabase.Id, personInLicenseDb.CardNo);
          Person[] persons = db.GetPersonsBySql(sql);
          if (persons != null)
          {
            parentControl.Cursor = Cursors.Default;
            Utilities.OkMessageBox(String.Format(base.GetString("CARDCODE_EXISTS2.Text"), personInLicenseDb.Fullname, persons[0].Name),
              MessageBoxIcon.Information);
            setLdb2Pers = false;
          }
        }
      }

      // check if data is equal to register data
      int birthYear = (int)this[row, 3].Value;
      // Row values of 0 or an empty name count as not entered. If all three are empty, the
      // register data is applied at once; if any entered value differs from the register (names
      // compared in lower case), the user is asked, and No rejects. Example: birth year 1990 in
      // the row against 1991 in the register prompts, while 0 in the row does not.
      int cardNo = (int)this[row, 4].Value;

      string name = "";
      if (this[row, 2].Value != null)
      {
        name = ((string)this[row, 2].Value).ToLower();
      }

      if ((birthYear == 0 && cardNo == 0) && name == "")
      {
        // No need to ask, data table is empty
        return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);
      }

      if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear)
        || (cardNo != 0 && cardNo != personInLicenseDb.CardNo)
        || (name != "" && name != personInLicenseDb.Fullname.ToLower()))
      {
        if (Utilities.MessageBox(base.GetString("REPLACE_PERSON_DATA.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          return false;
        }
        else
        {
          // Change data of person
          return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);
        }
      }

      return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);
    }

    /// <summary>
    /// Works like the licence search, but a card already used by another person rejects the entry
    /// outright, the row's licence is compared instead of its card, and selected switches the
    /// wording of the messages.
    /// </summary>
    protected override bool SetCompetitorDataFromLdbCardSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
    {
      Person persInDatabase = (Person)this[row, 1].Tag;

      if (personInLicenseDb.LicenseNo != 0)
      {
        Person pers = null;
        if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, persInDatabase.Id, false, out pers))
        {
          string err;
          if (selected)
          {
            err = String.Format(base.GetString("NAME_SEARCH_FAILED.Text"), pers.Name, personInLicenseDb.Fullname);
          }
          else
          {
            err = String.Format(base.GetString("PERSON_EXISTS.Text"), pers.Name, personInLicenseDb.Fullname);
          }
          Utilities.OkMessageBox(err, MessageBoxIcon.Warning);
          return false;
        }

        // Check if the cardnumber already exists as a minair-card
        if (personInLicenseDb.CardNo > 0)
        {
          string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
           persInDatabase.Id, personInLicenseDb.CardNo);
          Person[] persons = db.GetPersonsBySql(sql);
          if (persons != null)
          {
            parentControl.Cursor = Cursors.Default;
            Utilities.OkMessageBox(String.Format(base.GetString("CARDCODE_EXISTS3.Text"), personInLicenseDb.Fullname, persons[0].Name),
              MessageBoxIcon.Information);
            return false;
          }
        }
      }

      int birthYear = (int)this[row, 3].Value;
      int licenseNumber = (int)this[row, 1].Value;
      
      string name = "";
      if (this[row, 2].Value != null)
      {
        name = ((string)this[row, 2].Value).ToLower();
      }

      if ((birthYear == 0 && licenseNumber == 0) && name == "")
      {
        // No need to ask, datatable is empty
        return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, true);
      }

      if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear)
        || (licenseNumber != 0 && licenseNumber != personInLicenseDb.LicenseNo)
        || (name != "" && name != personInLicenseDb.Fullname.ToLower()))
      {
        string msg = base.GetString("REPLACE_PERSON_DATA.Text");
        if (selected)
        {
          msg = base.GetString("REPLACE_NAME_SEARCH_DATA2.Text");
        }
        if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          return false;
        }
        else
        {
          // Change data of person
          return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, true);
        }
      }

      return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, true);
    }

    /// <summary>
    /// Works like the licence search for a register entry found by name: a card conflict still
    /// applies the data with false as the last argument, and the row's birth year, card and licence
    /// are compared, not its name.
    /// </summary>
    protected override bool SetCompetitorDataFromLdbNameSearch(RunnerRegisterPerson personInLicenseDb, int row, bool selected)
    {
      Person persInDatabase = (Person)this[row, 1].Tag;
      bool setLdb2Pers = true;

      if (personInLicenseDb.LicenseNo != 0)
      {
        Person pers = null;
        if (!CanLicenceBeAdded(personInLicenseDb.LicenseNo, persInDatabase.Id, false, out pers))
        {
          string err;
          if (selected)
          {
            err = String.Format(base.GetString("NAME_SEARCH_FAILED.Text"), pers.Name, personInLicenseDb.Fullname);
          }
          else
          {
            err = String.Format(base.GetString("PERSON_EXISTS.Text"), pers.Name, personInLicenseDb.Fullname);
          }
          Utilities.OkMessageBox(err, MessageBoxIcon.Warning);
          return false;
        }

        // Check if the cardnumber already exists as a card
        if (personInLicenseDb.CardNo > 0)
        {
          string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID",
           persInDatabase.Id, personInLicenseDb.CardNo);
          Person[] persons = db.GetPersonsBySql(sql);
          if (persons != null)
          {
            parentControl.Cursor = Cursors.Default;
            Utilities.OkMessageBox(String.Format(base.GetString("CARDCODE_EXISTS2.Text"), personInLicenseDb.Fullname, persons[0].Name),
              MessageBoxIcon.Information);
            setLdb2Pers = false;
          }
        }
      }

      // check if data is equal to register data
      int birthYear = (int)this[row, 3].Value;
      int cardNo = (int)this[row, 4].Value;
      int licenseNumber = (int)this[row, 1].Value;

      if ((birthYear == 0 && cardNo == 0) && licenseNumber == 0)
      {
        // No need to ask, data table is empty
        return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);
      }

      if ((birthYear != 0 && birthYear != personInLicenseDb.BirthYear)
        || (cardNo != 0 && cardNo != personInLicenseDb.CardNo)
        || (licenseNumber != 0 && licenseNumber != personInLicenseDb.LicenseNo))
      {
        string msg = base.GetString("REPLACE_PERSON_DATA.Text");
        if (selected)
        {
          msg = base.GetString("REPLACE_NAME_SEARCH_DATA2.Text");
        }
        if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          return false;
        }
        else
        {
          // Change data of person
          return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);
        }
      }

      return SetLdbDataToPerson(persInDatabase, personInLicenseDb, row, setLdb2Pers);

    }

    /// <summary>
    /// Set search result data in the grid row
    /// </summary>
    /// <param name="row">Grid row of competitor</param>
    /// <param name="personInDb">Searchresult from database</param>
    protected override void SetSearchColumnValues(int row, Person personInDb)
    {
      // The row's licence Tag becomes the found person as read again by its key, so later edits in
      // this row modify that record.
      this[row, COLUMN_LICENCE_NUMBER].Value = personInDb.License;
      this[row, COLUMN_NAME].Value = personInDb.Name;
      this[row, COLUMN_BIRTHYEAR].Value = personInDb.BirthYear;
      this[row, COLUMN_CARDCODE].Value = personInDb.CardNo;
      this[row, COLUMN_LICENCE_NUMBER].Tag = db.GetPersonByPrimaryKey(personInDb.Id);
    }
  }
}
