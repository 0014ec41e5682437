using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevAge.Drawing;
using SourceGrid;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Models;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;

using ObriRio.DrameTra;
using ObriRio.DrameTra.ObriRioGrid;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.SPORTidentReader;
using ObriRio.CalculationManager;

namespace ObriRio.RepairClient.Relay {
  /// <summary>
  /// The class that acts as host for the repair grid for relay competitions.
  /// </summary>
  public class RelayRepairGrid : RepairGridBase {
    /// <summary>
    /// These two indices pick which cell's Tag holds the original and the modified relay person;
    /// they reuse the category and course cells of each row, not separate hidden columns.
    /// </summary>
    private const int DATA_COLUMN_ORIGINAL_CONTENT = 0;
    private const int DATA_COLUMN_MODIFIED_CONTENT = 1;

    /// <summary>
    /// The order of these constants must match the order of the AddColumn calls in
    /// InitializeColumns, because cells are addressed by these indices.
    /// </summary>
    private const int COLUMN_CATEGORY = 0;
    private const int COLUMN_COURSE = 1;
    private const int COLUMN_COMPNO = 2;
    private const int COLUMN_CLUB = 3;
    private const int COLUMN_LEG = 4;
    private const int COLUMN_NAME = 5;
    private const int COLUMN_CARD = 6;
    private const int COLUMN_LOANCARD = 7;
    private const int COLUMN_LICENSENO = 8;
    private const int COLUMN_STARTTIME = 9;
    private const int COLUMN_RESULT = 10;
    private const int COLUMN_PENALTY = 11;
    private const int COLUMN_STATUS = 12;
    private const int COLUMN_EXPLANATION = 13;
    /// <summary>
    /// COLUMN_COUNT is one past the last real column and is used as the loop bound when widening
    /// columns and attaching the popup menu.
    /// </summary>
    private const int COLUMN_COUNT = 14;

    private RelayRepairControl parent;

    /// <summary>
    /// Constructor of the relay repair grid.
    /// </summary>
    /// <param name="locationPanel">The panel used for placing the grid.</param>
    /// <param name="parentControl">The parent form of the ResultsGrid.</param>
    /// <param name="langProvider">The object used to access localized strings.</param>
    /// <param name="parent">The parent form of the grid.</param>
    /// <param name="log">The object used to log error messages.</param>
    public RelayRepairGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, 
        RelayRepairControl parent, ILogProvider log)
      : base(locationPanel, parentControl, langProvider, log) {

      this.parent = parent;
      Anchor = locationPanel.Anchor;
    }

    /// <summary>
    /// Common method for the grids to add their columns.
    /// </summary>
    protected override void InitializeColumns() {

      // Add the columns to the datagrid
      AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
      AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
      AddColumn(GetString("COLUMN_COMPETITION_NUMBER.Text"), typeof(int));
      AddColumn(GetString("TEAM.Text"), typeof(string));
      AddColumn(GetString("LEG.Text"), typeof(int));
      AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
      AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
      AddColumn(GetString("COLUMN_LOAN_CARD.Text"), typeof(bool));
      AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
      AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
      AddColumn(GetString("COLUMN_RESULT.Text"), typeof(TimeSpan));
      AddColumn(GetString("COLUMN_PENALTY.Text"), typeof(string));
      AddColumn(GetString("COLUMN_STATUS.Text"), typeof(ComboStandard));
      AddColumn(GetString("COLUMN_EXPLANATION.Text"), typeof(string));

      AllowSort = true;
      
      SetTooltipTexts();
    }

    /// <summary>
    /// Set the maximum length for text editors
    /// </summary>
    /// <param name="row"></param>
    /// <param name="col"></param>
    protected override void SetCellValueBoundaries(int row, int col) {
      switch (col) {
        case COLUMN_NAME:
          (((ICellVirtual)this[row, col]).Editor as SourceGrid.Cells.Editors.TextBox).Control.MaxLength = 50;
          break;
        case COLUMN_CLUB:
          (((ICellVirtual)this[row, col]).Editor as SourceGrid.Cells.Editors.TextBox).Control.MaxLength = 30;
          break;
        case COLUMN_EXPLANATION:
          (((ICellVirtual)this[row, col]).Editor as SourceGrid.Cells.Editors.TextBox).Control.MaxLength = 100;
          break;
      }
    }
    /// <summary>
    /// Updates the language of the control.
    /// </summary>
    protected override void UpdateLanguage() {
      UpdateColumns();
      SetTooltipTexts();
      AutoSizeCells();
    }

    /// <summary>
    /// Sets the tooltips for the used controls.
    /// </summary>
    private void SetTooltipTexts() {
    }

    /// <summary>
    /// Sets the language of the columns and adjusts their width so that they 
    /// nicely fit the header names.
    /// </summary>
    private void UpdateColumns() {
      this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
      this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
      this[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPETITION_NUMBER.Text");
      this[0, COLUMN_CLUB].Value = GetString("COLUMN_CLUB.Text");
      this[0, COLUMN_LEG].Value = GetString("LEG.Text");
      this[0, COLUMN_NAME].Value = GetString("COLUMN_NAME.Text");
      this[0, COLUMN_CARD].Value = GetString("COLUMN_CARD.Text");
      this[0, COLUMN_LOANCARD].Value = GetString("COLUMN_LOAN_CARD.Text");
      this[0, COLUMN_LICENSENO].Value = GetString("COLUMN_LICENSE.Text");
      this[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
      this[0, COLUMN_RESULT].Value = GetString("COLUMN_RESULT.Text");
      this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
      this[0, COLUMN_STATUS].Value = GetString("COLUMN_STATUS.Text");
      this[0, COLUMN_EXPLANATION].Value = GetString("COLUMN_EXPLANATION.Text");
      AutoSizeCells();
    }

    /// <summary>
    /// Returns the column for a given column type.
    /// </summary>
    /// <param name="col">This column type is converted to the return value.</param>
    /// <returns>The corrsponding number of the column that is visible.
    /// If the column is not visible -1 is returned.</returns>
    protected override int GetColumn(ColumnTypes col) {
      switch (col) {
        case ColumnTypes.Card:
          return COLUMN_CARD;
        case ColumnTypes.Category:
          return COLUMN_CATEGORY;
        case ColumnTypes.Club:
          return COLUMN_CLUB;
        case ColumnTypes.CompNo:
          return COLUMN_COMPNO;
        case ColumnTypes.Count:
          return COLUMN_COUNT;
        case ColumnTypes.Explanation:
          return COLUMN_EXPLANATION;
        case ColumnTypes.License:
          return COLUMN_LICENSENO;
        case ColumnTypes.Loan:
          return COLUMN_LOANCARD;
        case ColumnTypes.Name:
          return COLUMN_NAME;
        case ColumnTypes.Outside:
          // Outside maps to the competition number column, treated as the left boundary of the
          // data columns.
          return COLUMN_COMPNO;   // Defines the left side of columns.
        case ColumnTypes.Penalty:
          return COLUMN_PENALTY;
        case ColumnTypes.Result:
          return COLUMN_RESULT;
        case ColumnTypes.Starttime:
          return COLUMN_STARTTIME;
        case ColumnTypes.Status:
          return COLUMN_STATUS;
        // Any column type without a mapping returns -1, meaning the column is not shown in this
        // grid.
        default:
          return -1;
      }
    }

    /// <summary>
    /// Autosize the cells and adjusts the widths to a better values.
    /// </summary>
    public override void AutoSizeCells() {
      base.AutoSizeCells();
      // Adjust to preferred widths
      if (Columns[COLUMN_NAME].Width < 155) Columns[COLUMN_NAME].Width = 155;
      if (Columns[COLUMN_STATUS].Width < 110) Columns[COLUMN_STATUS].Width = 110;
      if (Columns[COLUMN_EXPLANATION].Width < 100) Columns[COLUMN_EXPLANATION].Width = 100;
      // The extra 10 pixels are added after the minimum widths, so the name column ends up at
      // least 165 wide.
      for (int i = 0; i < COLUMN_COUNT; i++) {
        Columns[i].Width += 10;   // Extra width to make room for the tooltips.
      }
      // Penalty and course widths are set after the loop so they override the added margin; a
      // width of 0 with an empty header hides the column.
      if (showPenaltyColumn) {
        this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
        Columns[COLUMN_PENALTY].Width = 65;
      }
      else {
        this[0, COLUMN_PENALTY].Value = "";
        Columns[COLUMN_PENALTY].Width = 0;
      }
      if (showCourseColumn) {
        this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
        Columns[COLUMN_COURSE].Width = 75;
      }
      else {
        this[0, COLUMN_COURSE].Value = "";
        Columns[COLUMN_COURSE].Width = 0;
      }
    }

    /// <summary>
    /// Loads the grid with the new values.
    /// </summary>
    /// <param name="content">The new relay person list: one row for every
    /// result.</param>
    public void LoadGrid(List<RelayPerson> content, LocalCompetitionData localDb) {
      ClearGrid();

      timingAccuracy = localDb.timingAccuracy;
      // Both flags start false and are switched on only while loading rows that have a penalty or
      // a resolvable course, so the columns appear only when some row needs them.
      showPenaltyColumn = false;
      showCourseColumn = false;

      foreach (RelayPerson relayPerson in content) {
        int rowIx = AddRow();

        // Add the relayPerson for future reference.
        this[rowIx, DATA_COLUMN_ORIGINAL_CONTENT].Tag = relayPerson;
        // The modified copy starts as an empty relay person around the same Person, and every
        // edit, penalty, status and result change is written to it, so the original tag keeps the
        // values loaded from the database for comparison.
        this[rowIx, DATA_COLUMN_MODIFIED_CONTENT].Tag = RelayPerson.CreateEmpty(relayPerson.Person);

        // Category
        Category cat = null;
        if (localDb.categories.TryGetValue(relayPerson.Person.CategoryId, out cat)) {
          this[rowIx, COLUMN_CATEGORY].Value = cat.Name;
        }
        else {
          this[rowIx, COLUMN_CATEGORY].Value = "?";
          // TryGetValue already leaves cat null on failure; cat stays null so categoryHasPenalty
          // below is false for an unknown category.
          cat = null;
        }
        this[rowIx, COLUMN_CATEGORY].Editor.EnableEdit = false;

        this[rowIx, COLUMN_COURSE].Value = "";
        // A course id of 0 or less means no course, and an id missing from the course table also
        // leaves the cell empty without showing the column.
        if (relayPerson.Person.CourseId > 0) {
          Course crs = null;
          if (localDb.courses.TryGetValue(relayPerson.Person.CourseId, out crs)) {
            this[rowIx, COLUMN_COURSE].Value = crs.Name;
            showCourseColumn = true;
          }
        }
        this[rowIx, COLUMN_COURSE].Editor.EnableEdit = false;

        this[rowIx, COLUMN_COMPNO].Value = relayPerson.Team.CompNo;
        this[rowIx, COLUMN_COMPNO].Editor.EnableEdit = false;

        this[rowIx, COLUMN_CLUB].Value = relayPerson.Team.ClubName;
        this[rowIx, COLUMN_CLUB].Editor.EnableEdit = false;
        // A team number of 0 or less is left off; e.g. club "OK" with team 2 and a status text "X"
        // shows as "OK 2 - (X)".
        if (relayPerson.Team.TeamNo > 0) {
          this[rowIx, COLUMN_CLUB].Value = this[rowIx, COLUMN_CLUB].Value + " " + relayPerson.Team.TeamNo.ToString();
        }
        this[rowIx, COLUMN_CLUB].Value = this[rowIx, COLUMN_CLUB].Value + 
          string.Format(" - ({0})", GetStatusTextFromStatus(relayPerson.Team.CheckingStatus, false, true));

        this[rowIx, COLUMN_LEG].Value = relayPerson.Leg.LegNo;
        this[rowIx, COLUMN_LEG].Editor.EnableEdit = false;

        this[rowIx, COLUMN_NAME].Value = relayPerson.Person.Name;
        this[rowIx, COLUMN_CARD].Value = relayPerson.Person.CardNo;
        this[rowIx, COLUMN_LOANCARD].Value = relayPerson.Person.LoanCard;
        this[rowIx, COLUMN_LICENSENO].Value = relayPerson.Person.License;

        SetValue(rowIx, COLUMN_STARTTIME, relayPerson.Person.StartTime);

        // Result
        int resultInSeconds = 0;
        // Result times of zero or below are shown as 0.
        if (relayPerson.Person.ResultTime > 0) {
          resultInSeconds = relayPerson.Person.ResultTime;
        }
        SetValueToResultCol(rowIx, COLUMN_RESULT, resultInSeconds);

        // The category penalty decides whether an empty penalty cell gets the increase-penalty
        // menu and whether the row menu gets the add-penalty item.
        bool categoryHasPenalty = cat != null && cat.Penalty > 0;

        // Penalty
        if (relayPerson.Person.PenaltyCount > 0) {
          this[rowIx, COLUMN_PENALTY].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(relayPerson.Person.PenaltyCount, false, false);
          // The penalty cell gets its own menu here, which is why AddPopUpMenu skips the penalty
          // column.
          AddPenaltyPopUpMenu(rowIx, COLUMN_PENALTY);
          showPenaltyColumn = true;
        }
        else {
          if (categoryHasPenalty) {
            AddIncreasePenaltyPopUpMenu(rowIx, COLUMN_PENALTY);
          }
          this[rowIx, COLUMN_PENALTY].Value = "";
        }
        this[rowIx, COLUMN_PENALTY].Editor.EnableEdit = false;

        // Status
        this[rowIx, COLUMN_STATUS].Value = GetStatusTextFromStatus(relayPerson.Person.CheckingStatus, false, false);
        this[rowIx, COLUMN_EXPLANATION].Value = relayPerson.Person.CheckingDescription;

        AddPopUpMenu(rowIx, categoryHasPenalty);
      }
      AutoSizeCells();
    }

    /// <summary>
    /// Handles the event that a cell value was changed.
    /// Updates the modified person in syncronization with the UI.
    /// </summary>
    protected override bool OnCellValueChanged(int row, int col) {
      try {
        // Edits go to the modified person only; returning false rejects the value and leaves that
        // person unchanged for the edited field.
        Person editedPerson = GetPerson(row, false);
        switch (col) {
          case COLUMN_NAME:
            if (this[row, col].Value == null) return false;
            string name = this[row, col].Value.ToString();
            if (name.Length <= 0) return false;   // Empty name is not allowed.
            editedPerson.Name = name;
            break;
          case COLUMN_LICENSENO:
            if (this[row, col].Value == null) return false;
            // The column type is int, so the value is cast directly; a failing cast is caught
            // below, logged and rejected.
            int licenceNo = (int)this[row, col].Value;
            if (licenceNo <= 0) return false;
            editedPerson.License = licenceNo;
            break;
          case COLUMN_CARD:
            if (this[row, col].Value == null) return false;
            int card = (int)this[row, col].Value;
            if (card <= 0) return false;
            editedPerson.CardNo = card;
            break;
          case COLUMN_LOANCARD:
            if (this[row, col].Value == null) return false;
            bool loan = (bool)this[row, col].Value;
            editedPerson.LoanCard = loan;
            break;
          case COLUMN_STARTTIME:
            // An empty or blank start time clears the start time instead of being rejected.
            if ((this[row, col].Value == null) || string.IsNullOrWhiteSpace(this[row, col].Value.ToString())) {
              editedPerson.StartTime = null;
            }
            else {
              TimeSpan startTime;
              if (ObriRio.UtilityClasses.Utilities.GetTimeFromShortString(this[row, col].Value.ToString(), true, out startTime)) {
                editedPerson.StartTime = startTime;
              }
              else {
                return false;   // If anything else then demanded format was inserted.
              }
            }
            break;
          case COLUMN_RESULT:
            if (this[row, col].Value == null) return false;
            int timeInSeconds;
            // Parsing depends on timingAccuracy taken from the local competition data in LoadGrid.
            if (!CalculationsHandler.ParseResultValue (this[row, col].Value.ToString(), out timeInSeconds, timingAccuracy)) {
              return false;   // If anything but demanded format was inserted.
            }
            editedPerson.ResultTime = timeInSeconds;
            break;
          case COLUMN_STATUS:
            if (this[row, col].Value == null) return false;
            string announcedStatus = this[row, col].Value.ToString();
            int statusAsNumber = GetStatusNumberFromText(announcedStatus);
            if (statusAsNumber < 0) {
              return false;
            }

            // Update name to display accepted value.
            this[row, col].Value = GetStatusTextFromStatus(statusAsNumber, false, false);

            // If status code is changed to 0 while a result exists
            if (editedPerson.CheckingStatus != statusAsNumber) {
              // Setting status 0 on a competitor who has a result first asks to clear result and
              // penalty; if that is declined the whole status change is rejected.
              if (statusAsNumber == 0 && editedPerson.ResultTime > 0) {
                if (!QueryAndClearResults(editedPerson, row, COLUMN_RESULT, COLUMN_PENALTY)) {
                  return false;
                }
              }
            }

            editedPerson.CheckingStatus = statusAsNumber;
            break;
          case COLUMN_EXPLANATION:
            // A null explanation is stored as an empty string, never as null.
            string description = "";
            if (this[row, col].Value != null) {
              description = this[row, col].Value.ToString();
            }
            editedPerson.CheckingDescription = description;
            break;
        }
        return true;
      }
      catch (Exception e) {
        Log("OnCellValueChanged", e);
        return false;
      }
    }

    /// <summary>
    /// Gets the relay person at the selected position in the grid.
    /// </summary>
    /// <returns></returns>
    public RelayPerson GetRelayPerson() {
      // Not valid position: no or empty database
      int rowNo = 1;
      // With exactly two rows (header plus one competitor) that single competitor row is returned
      // even when nothing is selected; otherwise a missing selection or the header row yields
      // null.
      if (Rows.Count != 2) {
        if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1) {
          return null;
        }
        rowNo = Selection.ActivePosition.Row;
      }
      return GetRelayPerson(rowNo);
    }

    /// <summary>
    /// Get the original or the modified relayperson on a row.
    /// </summary>
    /// <param name="row">The row</param>
    /// <param name="original">True if Person is wanted from original content</param>
    /// <returns></returns>
    private RelayPerson GetRelayPerson(int row, bool original) {
      if (original) {
        return (RelayPerson)this[row, DATA_COLUMN_ORIGINAL_CONTENT].Tag;
      }
      else {
        return (RelayPerson)this[row, DATA_COLUMN_MODIFIED_CONTENT].Tag;
      }
    }

    /// <summary>
    /// Gets the category at a specific position in the grid.
    /// </summary>
    /// <returns></returns>
    public Category GetCategory() {
      if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1) {
        return null;
      }
      int rowNo = Selection.ActivePosition.Row;
      return GetCategory(rowNo);
    }
    /// <summary>
    /// Gets the person entity on the selected row. This is the authority local picture of the
    /// result-data.
    /// </summary>
    /// <param name="row">The current row with the person of interest.</param>
    /// <param name="original">false if the person is to be returned from the modified data table (changes made by the operator),
    /// true returns the unmofdified data (query from local database)</param>
    /// <returns>The person of the current row.</returns>
    public override Person GetPerson(int row, bool original) {
      // Throws if the row has no relay person tag, for example the header row.
      return GetRelayPerson(row, original).Person;
    }

    /// <summary>
    /// Returns the category of the actual row in the grid.
    /// </summary>
    /// <param name="row">The row number.</param>
    /// <returns>The actual category.</returns>
    public override Category GetCategory(int row) {
      // Category and course come from the original relay person, since the modified copy is
      // created only from the Person.
      return GetRelayPerson(row, true).Category;
    }

    /// <summary>
    /// Returns the course on current row.
    /// </summary>
    protected override Course GetCourse(int row) {
      return GetRelayPerson(row, true).Course;
    }

    /// <summary>
    /// Get theControlpoints for the course on selected row
    /// </summary>
    /// <param name="row">The row</param>
    /// <returns>The sortedlist of controlpoints. null if not found.</returns>
    public override SortedList<int, Controlpoint> GetControlpoints(int row) {
      RelayPerson c = GetRelayPerson(row, true);
      if (c.Course != null) {
        return c.Course.ControlPoints;
      }
      return null;
    }

    /// <summary>
    /// Get the person info from a row
    /// </summary>
    /// <param name="row">The row</param>
    /// <returns>The person wrapped in a relay person object</returns>
    protected override RelayPerson GetRelayPerson(int row) {
      return GetRelayPerson(row, true);
    }

    /// <summary>
    /// Returns the results from the actual row.
    /// </summary>
    /// <param name="row">The row number.</param>
    /// <returns>An array of actual results.</returns>
    public override Results[] GetResults(int row, bool newResults) {
      // newResults true reads the modified copy, false the original; the modified Results may be
      // null after ClearNewResults.
      return GetRelayPerson(row, !newResults).Results;
    }

    /// <returns>The number of rows in the grid.</returns>
    public override int GetRowsCount() {
      return this.Rows.Count;
    }

    /// <summary>
    /// Returns the present penalty.
    /// </summary>
    /// <param name="row">The row to check.</param>
    /// <returns>The present penalty in seconds.</returns>
    public override int GetCurrentPenalty(int row) {
      return GetPerson(row, false).PenaltyCount;
    }

    /// <summary>
    /// Set the penalty count.
    /// </summary>
    /// <param name="row">Row to set the penalty.</param>
    /// <param name="penalty">The current penalty in seconds.</param>
    protected override void SetCurrentPenalty(int row, int penalty){
      GetPerson(row, false).PenaltyCount = penalty;
    }

    /// <summary>
    /// Returns true if the penalty is to be changed.
    /// </summary>
    /// <param name="row">The row to check.</param>
    /// <param name="penalty">The new proposed penalty in seconds.</param>
    /// <returns>True if the penalty is to be changed.</returns>
    protected override bool GetNewPenalty(int row, out int penalty){
      penalty = 0;
      Person editedPerson = GetPerson(row, false);
      // Only a positive penalty that differs from the original counts as new; lowering it to 0 is
      // not reported.
      if (GetPerson(row, true).PenaltyCount != editedPerson.PenaltyCount && editedPerson.PenaltyCount > 0) {
        penalty = editedPerson.PenaltyCount;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sets the new penalty to the modified data content.
    /// </summary>
    public override void SetNewPenalty(int row, int penalty) {
      GetPerson(row, false).PenaltyCount = penalty;
    }

    /// <summary>
    /// Sets the new results for one competitor.
    /// </summary>
    /// <param name="row">The row to set the new results to.</param>
    /// <param name="results">The new results.</param>
    public override void SetNewResults(int row, List<Results> results) {
      GetRelayPerson(row, false).Results = results.ToArray();
    }

    /// <summary>
    /// Sets the status OK if the new content is OK.
    /// If the new status is not OK, the status is reseted to the original value.
    /// </summary>
    /// <param name="row">The row to set the new status to.</param>
    /// <param name="statusOk">True if the new status and the result is to be OK, otherwise false.</param>
    public override void SetNewStatus(int row, bool statusOk) {
      if (statusOk) {
        // Status 1 is the value treated as OK here and in IsNewStatusOk.
        GetPerson(row, false).CheckingStatus = 1;
      }
      else {
        // Reset the status to the original value
        GetPerson(row, false).CheckingStatus = GetPerson(row, true).CheckingStatus;
      }
    }

    /// <summary>
    /// Sets new result time to the modified data content.
    /// </summary>
    public override void SetNewResultTime(int row, int time) {
      GetPerson(row, false).ResultTime = time;
    }

    /// <summary>
    /// Set card reading time
    /// </summary>
    /// <param name="row">The row</param>
    /// <param name="time">The timestamp for the latest card reading</param>
    public override void SetCardReadingTime(int row, DateTime time) {
      GetPerson(row, false).CardReadingTime = time;
    }

    /// <summary>
    /// Clears all new results and status.
    /// </summary>
    public override void ClearNewResults() {
      // Row 0 is the header, so data rows start at 1; name, card and other edits are kept, only
      // result, status, penalty and results are reset.
      for (int row = 1; row < Rows.Count; row++) {
        Person org = GetPerson(row, true);
        Person modified = GetPerson(row, false);
        modified.ResultTime = org.ResultTime;
        modified.CheckingStatus = org.CheckingStatus;
        modified.PenaltyCount = org.PenaltyCount;
        GetRelayPerson(row, false).Results = null;
      }
    }

    /// <summary>
    /// Retrieves the new result if it is a new one.
    /// </summary>
    /// <param name="row">The row number.</param>
    /// <param name="newResult">If retrieved, the new result.</param>
    /// <returns>True if there is a new result, otherwise false.</returns>
    protected override bool GetNewResultTime(int row, out int newResult) {
      newResult = 0;
      Person modified = GetPerson(row, false);
      // Any difference from the original counts, including a new result of 0.
      if (GetPerson(row, true).ResultTime != modified.ResultTime) {
        newResult = modified.ResultTime;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns if the status is OK (new, not the original).
    /// </summary>
    /// <param name="row">The row to query.</param>
    /// <returns>True if the new status is OK (and the old is not OK), otherwise False.</returns>
    protected override bool IsNewStatusOk(int row) {
      Person modified = GetPerson(row, false);
      // True only when the modified status is 1 and the original was not, so an already OK
      // competitor is not reported again.
      if (modified.CheckingStatus == 1 && modified.CheckingStatus != GetPerson(row, true).CheckingStatus) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Print details of the competitor
    /// </summary>
    /// <param name="person">The competitor in interest.</param>
    /// <param name="category">Category text of the competitor.</param>
    /// <param name="course">Course text of the competitor.</param>
    /// <param name="relayPerson">Additional relay information</param>
    protected override void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson) {
      parent.PrintCompetitorDetails(person, category, course, relayPerson);
    }

    /// <summary>
    /// Print spikes collected for the course
    /// </summary>
    /// <param name="courseId">CourseID. 0 if category</param>
    protected override void PrintEmitSpikes(int courseId) {
      // A course id with a null category prints for the course; the overload below passes 0 and
      // the category to print for the category.
      parent.PrintEmitSpikes(courseId, null);
    }
    /// <summary>
    /// Print spikes collected for the category
    /// </summary>
    /// <param name="cat">Category object</param>
    protected override void PrintEmitSpikes(Category cat) {
      parent.PrintEmitSpikes(0, cat);
    }

    /// <summary>
    /// Print split time of the row.
    /// </summary>
    protected override void PrintSplitTimes() {
      parent.PrintSplitTimes();
    }

    /// <summary>
    /// Query parent form for the finish time
    /// </summary>
    protected override bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, 
        out CompetitionDatabase db) {
      return parent.GetFinishTime(out enteredTime, out checkingStatus, out db);
    }

    private void AddPopUpMenu(int row, bool penalty) {
      List<RepairMenuItem> mi = new List<RepairMenuItem>();
      RepairMenuItem item = new RepairMenuItem(GetString("PRINT_PUNCHES.Text"), Font);
      item.Click += new EventHandler(MenuItemPrintPuncesClick);
      mi.Add(item);
      item = new RepairMenuItem(GetString("PRINT_SPLITS.Text"), Font);
      item.Click += new EventHandler(MenuItemPrintSplitTimesClick);
      mi.Add(item);
      item = new RepairMenuItem(GetString("PRINT_COMPETITOR_DETAILS.Text"), Font);
      item.Click += new EventHandler(MenuItemPrintCompetitorDetailsClick);
      mi.Add(item);
      item = new RepairMenuItem(GetString("PRINT_PERSONS_EMIT_SPIKES.Text"), Font);
      item.Click += new EventHandler(MenuItemPrintEmitSpikes);
      mi.Add(item);
      item = new RepairMenuItem(GetString("ENTER_FINISH_TIME.Text"), Font);
      item.Click += new EventHandler(MenuItemEnterFinishTimeClick);
      mi.Add(item);
      if (penalty) {
        item = new RepairMenuItem(GetString("ADD_PENALTY.Text"), Font);
        item.Click += new EventHandler(MenuItemIncreasePenaltyClick);
        mi.Add(item);
      }

      // One menu instance is shared by every cell of the row except penalty.
      PopupMenu pum = new PopupMenu(this, mi.ToArray());
      for (int c = 0; c < COLUMN_COUNT; c++) {
        if (c != COLUMN_PENALTY) {
          this[row, c].AddController(pum);
        }
      }
    }

    private void MenuItemPrintPuncesClick(object sender, EventArgs e) {
      parent.PrintPunches();
    }
  }
}
