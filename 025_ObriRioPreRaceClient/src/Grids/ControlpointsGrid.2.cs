/*
 * Shows and edits the ordered control points of one course in a grid whose row 0 is the header, so
 * data row r stands for course position r - 1. Load fills the grid from the database and remembers
 * the course id. AddControlpoint, RemoveControlpoint, CurrentUp, CurrentDown and cell edits then
 * change the stored course first and mirror the change in the grid. A course id of -1 means no
 * course is loaded, and most operations then do nothing. ClearGrid resets the id, so Load must run
 * before any editing takes effect.
 */
using System;
using SourceGrid;
using System.ComponentModel;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.WpfControls.Controls;
using SourceGrid.Cells.Editors;
using ObriRio.DrameTra;

namespace ObriRio.PreRaceClient.Grids {
  public class ControlpointsGrid : ObriRioGrid {

    #region Constants

    private const int COLUMN_NRO = 0;
    private const int COLUMN_CONTROLPOINT = 1;
    private const int COLUMN_DISTANCE = 2;
    private const int COLUMN_ONLINE_POINT = 3;

    #endregion

    #region Variables

    /// <summary>
    /// The loaded course's primary key, or -1 when none is loaded; set by Load and reset by
    /// ClearGrid.
    /// </summary>
    private int currentCourseId = -1;

    #endregion
    
    public ControlpointsGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ILogProvider log)
      : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log) {
    }

    protected override void InitializeColumns() {
      AddColumn(GetString("COLUMN_NUMBER.Text"), typeof(int));
      AddColumn(GetString("COLUMN_CONTROLCODE.Text"), typeof(string));
      AddColumn(GetString("COLUMN_DISTANCE.Text"), typeof(double));
      AddColumn(GetString("COLUMN_SPLIT_POINT.Text"), typeof(string));
      // Sorting is off because row order is the course's control point order, which only CurrentUp
      // and CurrentDown may change.
      AllowSort = false;
      SetTooltipTexts();
    }

    private void SetTooltipTexts() {      
      SetColumnToolTip(COLUMN_NRO, GetString("TOOLTIP_COLUMN_NUMBER.Text"));
      SetColumnToolTip(COLUMN_CONTROLPOINT, GetString("TOOLTIP_COLUMN_CONTROLCODE.Text"));
      SetColumnToolTip(COLUMN_DISTANCE, GetString("TOOLTIP_COLUMN_DISTANCE.Text"));
      SetColumnToolTip(COLUMN_ONLINE_POINT, GetString("TOOLTIP_COLUMN_SPLITPOINT.Text"));
    }

    /// <summary>
    /// Rewrites the header cells in row 0 with texts looked up in the current language.
    /// </summary>
    private void UpdateColumns() {
      this[0, COLUMN_NRO].Value = GetString("COLUMN_NUMBER.Text");
      this[0, COLUMN_CONTROLPOINT].Value = GetString("COLUMN_CONTROLCODE.Text");
      this[0, COLUMN_DISTANCE].Value = GetString("COLUMN_DISTANCE.Text");
      this[0, COLUMN_ONLINE_POINT].Value = GetString("COLUMN_SPLIT_POINT.Text");
    }

    /// <summary>
    /// Only the split-point column gets a limit; editors of the other columns are left as they are.
    /// </summary>
    protected override void SetCellValueBoundaries(int row, int col) {
      switch (col) {
          // max length = 30 chars
        case COLUMN_ONLINE_POINT:
          ((SourceGrid.Cells.Editors.TextBox)((this[row, col]).Editor)).Control.MaxLength = 30;
          break;
      }
    }

    /// <summary>
    /// Headers and tooltips are read again, and cells are resized because translated texts can
    /// change column widths.
    /// </summary>
    protected override void UpdateLanguage() {
      UpdateColumns();
      SetTooltipTexts();
      AutoSizeCells();
    }

    public override void ClearGrid() {
      base.ClearGrid();
      currentCourseId = -1;
    }

    /// <summary>
    /// Reloading with -1 only clears the grid, because Load returns right after ClearGrid.
    /// </summary>
    public void Reload() {
      this.Load(currentCourseId);
    }

    /// <summary>
    /// Clears first, so a failed or -1 load never leaves rows from an earlier course.
    /// </summary>
    public void Load(int courseId) {
      ClearGrid();
      if (courseId == -1) return;

      try {
        currentCourseId = courseId;

        Course dbCourse = db.GetCourseByPrimaryKey(courseId);

        if (dbCourse.ControlPoints == null)
          return;

        for (int i = 0; i < dbCourse.ControlPoints.Count; i++) {
          int row = -1;
          try {
            row = AddRow();

            this[row, COLUMN_NRO].Value = i + 1;
            this[row, COLUMN_CONTROLPOINT].Value = dbCourse.ControlPoints.Values[i].Controlcode;
            // SplitLengths and ControlpointInfos are indexed with i + 1, while
            // ControlPoints.Values is indexed with i.
            this[row, COLUMN_DISTANCE].Value = dbCourse.SplitLengths[i + 1];
            this[row, COLUMN_ONLINE_POINT].Value = dbCourse.ControlpointInfos[i + 1].OnlinepointName;
            this[row, COLUMN_NRO].Editor.EnableEdit = false;
            this[row, COLUMN_CONTROLPOINT].Editor.EnableEdit = false;
          }
          catch (Exception ex) {
            // A control point whose row cannot be built is dropped from the grid and from the
            // stored course, and loading goes on with the next one.
            RemoveRow(row);

            ErrorHandler.Trace(ex);

            // remove from course controlpoints and database
            dbCourse.ControlPoints.RemoveAt(i);

            db.ModifyCourse(dbCourse);
          }
        }

        // Selects the last row and scrolls it into view, so the next added control point shows up
        // next to the selection.
        Selection.SelectRow(RowsCount - 1, true);
        Position pos = new Position(RowsCount - 1, 0);
        AutoSizeCells();
        ShowCell(pos, true);
      }
      catch (Exception) {
        // Any other failure leaves no course loaded and an empty grid, and the exception goes back
        // to the caller.
        currentCourseId = -1;
        ClearGrid();
        throw;
      }
    }

    public void AddControlpoint(Controlpoint p) {
      if (currentCourseId == -1) return;

      // Row 0 is the header, so a previous control point exists only when RowsCount is above 1.
      if (RowsCount > 1) { // if not only the header row
        string previousRowControlpointCode = this[RowsCount - 1, COLUMN_CONTROLPOINT].Value.ToString();
        // Comparing lower-cased codes catches the same code entered twice in a row whatever the
        // case; the user can still confirm the repeat.
        if (previousRowControlpointCode.ToLower() == p.Controlcode.ToLower()) {
          if (Utilities.MessageBox(GetString("CONTROLPOINTS_AFTER_EACH_OTHER.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;
        }
      }

      int row = this.AddRow();
      try {
        // The number shown equals the row index because of the header; for example, the first data
        // row, at index 1, shows 1.
        this[row, COLUMN_NRO].Value = row;
        this[row, COLUMN_CONTROLPOINT].Value = p.Controlcode;
        this[row, COLUMN_NRO].Editor.EnableEdit = false;
        this[row, COLUMN_CONTROLPOINT].Editor.EnableEdit = false;
      }
      catch {
        // The grid row is added before the database write and removed again if either step fails,
        // so grid and course stay in step.
        RemoveRow(row);
        throw;
      }

      // add into database and course
      try {
        Course dbCourse = db.GetCourseByPrimaryKey(currentCourseId);
        dbCourse.AddControlpoint(p);
        this.db.ModifyCourse(dbCourse);
      }
      catch {
        RemoveRow(row);
        throw;
      }
    }

    /// <summary>
    /// Checks if current course has controlpoints
    /// </summary>
    /// <returns></returns>
    public bool HasControlpoints() {
      if (RowCount() > 0)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Removes a controlpoint from course.
    /// </summary>
    public void RemoveControlpoint() {
      try {
        // call end edit
        this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
      }
      catch {
        // ignore
      }

      if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1)
        return;

      // Grid row r maps to course position r - 1, so row 3 removes the third control point, at
      // position 2.
      db.RemoveControlpointFromCourse(Selection.ActivePosition.Row - 1, currentCourseId);
      RemoveCurrentRow();
      // Renumbers the remaining rows 1..n so the number column has no gap after the removal.
      PackGrid();
    }

    /// <summary>
    /// Stores an edited distance or split point in the course and returns true after the save. It
    /// returns false when no course is loaded or when saving fails, and the error is then reported.
    /// </summary>
    protected override bool OnCellValueChanged(int row, int col) {
      this.parentControl.Cursor = Cursors.WaitCursor;

      try {
        // get course
        if (currentCourseId == -1) // no course selected
          return false;

        Course course = db.GetCourseByPrimaryKey(currentCourseId);

        switch (col) {
          case COLUMN_DISTANCE:
            // ControlpointInfos.Keys[row - 1] turns the grid row into the key of that position's
            // info entry.
            int id = course.ControlpointInfos.Keys[row - 1];

            course.ControlpointInfos[id].SplitLength = (double)this[row, col].Value;
            db.ModifyCourse(course);
            break;

          case COLUMN_ONLINE_POINT:

            // A null or empty split-point name clears the flag (0) and the name; any other text
            // sets the flag to 1 and stores the text as the name.
            if (this[row, col].Value == null || this[row, col].Value.ToString() == "") { // online point cleared
              int id2 = course.ControlpointInfos.Keys[row - 1];
              course.ControlpointInfos[id2].IsOnlinepoint = 0;
              course.ControlpointInfos[id2].OnlinepointName = "";
            }
            else {
              int id3 = course.ControlpointInfos.Keys[row - 1];
              course.ControlpointInfos[id3].IsOnlinepoint = 1;
              course.ControlpointInfos[id3].OnlinepointName = this[row, col].Value.ToString();
            }
            db.ModifyCourse(course);
            break;

          default:
            throw new Exception("Undefined column.");
        }
        return true;
      }
      catch (Exception ex) {
        this.parentControl.Cursor = Cursors.Default;
        ErrorHandler.ReportError(ObriRioError.CourseSavingError, ex);
        return false;
      }
      finally {
        // The finally block puts the cursor back on every path, including the early return when no
        // course is loaded.
        this.parentControl.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Renumbers data rows, putting i + 1 into grid row i + 1; RowCount() is used here as the
    /// number of data rows.
    /// </summary>
    private void PackGrid() {
      for (int i = 0; i < RowCount(); i++) {
        this[i + 1, COLUMN_NRO].Value = i + 1;
      }
    }

    /// <summary>
    /// Row 1 is the first control point and cannot move up, so rows below 2 do nothing. The
    /// database is changed first, then only the code, distance and split-point cells of the two
    /// rows are swapped, so the number column keeps showing positions. For example, with row 3
    /// active, course position 2 moves up, rows 2 and 3 swap, and focus follows to row 2.
    /// </summary>
    public void CurrentUp() {
      if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 2)
        return; // nothing to do

      // move to database
      Course currentCourse = db.GetCourseByPrimaryKey(currentCourseId);
      currentCourse.ControlpointUp(Selection.ActivePosition.Row - 1);
      db.ModifyCourse(currentCourse);

      // move grid rows
      string test = (string)this[Selection.ActivePosition.Row - 1, COLUMN_CONTROLPOINT].Value;
      string test2 = (string)this[Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value;
      double number5 = (double)this[Selection.ActivePosition.Row - 1, COLUMN_DISTANCE].Value;
      double number6 = (double)this[Selection.ActivePosition.Row, COLUMN_DISTANCE].Value;
      string number7 = (string)this[Selection.ActivePosition.Row - 1, COLUMN_ONLINE_POINT].Value;
      string number8 = (string)this[Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value;

      this[Selection.ActivePosition.Row - 1, COLUMN_CONTROLPOINT].Value = test2;
      this[Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value = test;
      this[Selection.ActivePosition.Row - 1, COLUMN_DISTANCE].Value = number6;
      this[Selection.ActivePosition.Row, COLUMN_DISTANCE].Value = number5;
      this[Selection.ActivePosition.Row - 1, COLUMN_ONLINE_POINT].Value = number8;
      this[Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value = number7;      

      Focus(Selection.ActivePosition.Row - 1, Selection.ActivePosition.Column);
    }

    public void CurrentDown() {
      // Row RowCount() is the last data row, so it cannot move down; the swap mirrors CurrentUp
      // with the row below.
      if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1 || Selection.ActivePosition.Row == RowCount())
        return; // nothing to do

      // move in database
      Course currentCourse = db.GetCourseByPrimaryKey(currentCourseId);
      currentCourse.ControlpointDown(Selection.ActivePosition.Row - 1);
      db.ModifyCourse(currentCourse);

      // move in grid
      string test = (string)this[Selection.ActivePosition.Row + 1, COLUMN_CONTROLPOINT].Value;
      string test2 = (string)this[Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value;
      double number5 = (double)this[Selection.ActivePosition.Row + 1, COLUMN_DISTANCE].Value;
      double number6 = (double)this[Selection.ActivePosition.Row, COLUMN_DISTANCE].Value;
      string number7 = (string)this[Selection.ActivePosition.Row + 1, COLUMN_ONLINE_POINT].Value;
      string number8 = (string)this[Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value;
      this[Selection.ActivePosition.Row + 1, COLUMN_CONTROLPOINT].Value = test2;
      this[Selection.ActivePosition.Row, COLUMN_CONTROLPOINT].Value = test;
      this[Selection.ActivePosition.Row + 1, COLUMN_DISTANCE].Value = number6;
      this[Selection.ActivePosition.Row, COLUMN_DISTANCE].Value = number5;
      this[Selection.ActivePosition.Row + 1, COLUMN_ONLINE_POINT].Value = number8;
      this[Selection.ActivePosition.Row, COLUMN_ONLINE_POINT].Value = number7;
      Focus(Selection.ActivePosition.Row + 1, Selection.ActivePosition.Column);
    }

    /// <summary>
    /// Refreshes only the code column from the stored course, row i + 1 from position i; failures
    /// are traced and not rethrown.
    /// </summary>
    public void UpdateControlpoints() {
      // update controlpoints
      if (currentCourseId == -1) return;

      try {
        Course course = db.GetCourseByPrimaryKey(currentCourseId);

        if (course.ControlPoints == null)
          return;

        for (int i = 0; i < course.ControlPoints.Count; i++) {
          this[i + 1, COLUMN_CONTROLPOINT].Value = course.ControlPoints.Values[i].Controlcode;
        }
      }
      catch (Exception ex) {
        ErrorHandler.Trace(ex);
      }
    }

    #region Key handling

    /// <summary>
    /// Ctrl+Down and Ctrl+Up move the active control point, showing a wait cursor; errors are
    /// reported and not rethrown, and the cursor is reset afterwards.
    /// </summary>
    protected override void OnCtrlDownKeyPressed() {
      this.parentControl.Cursor = Cursors.WaitCursor;
      try {
        CurrentDown();
      }
      catch (Exception ex) {
        this.parentControl.Cursor = Cursors.Default;
        ErrorHandler.ReportError(ObriRioError.CompetitionRegistrationLoadingError, ex);
      }
      this.parentControl.Cursor = Cursors.Default;
    }
    protected override void OnCtrlUpKeyPressed() {
      this.parentControl.Cursor = Cursors.WaitCursor;
      try {
        CurrentUp();
      }
      catch (Exception ex) {
        this.parentControl.Cursor = Cursors.Default;
        ErrorHandler.ReportError(ObriRioError.CompetitionRegistrationLoadingError, ex);
      }
      this.parentControl.Cursor = Cursors.Default;
    }

    #endregion
  }
}
