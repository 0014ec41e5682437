/*
 * Shows the club register in an editable grid and writes each edit straight to the local database.
 * Row 0 holds the column titles. Each data row keeps its club object in the Tag of the acronym
 * cell, and a null Tag marks a row whose club is not yet saved. ShowClubs fills the rows from
 * given clubs; OnCellValueChanged creates the club through AddNew on the first usable edit of an
 * untagged row, then copies the edited column into the object and saves it. RemoveSelectedClubs
 * deletes selected rows from database and grid, and RemoveEmptyRows drops rows that never got a
 * club.
 */
using System;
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
    internal class RunnerRegisterClubsGrid : ObriRioGrid
    {
        const int DATA_CLUB = 0;

        //grid columns
        const int COLUMN_ACRONYM_POS = 0;
        /// <summary>
        /// These positions must follow the order of the AddColumn calls in InitializeColumns,
        /// because every cell is reached by this index; position 0, the acronym column, also
        /// carries the row's club in its Tag.
        /// </summary>
        const int COLUMN_NAME_POS = 1;
        const int COLUMN_AREA_POS = 2;
        const int COLUMN_COUNTRY_POS = 3;
        const int COLUMN_ID_POS = 4;

        /// <summary>
        /// Each load, add, change and removal opens its own RunnerRegisterDatabase on this path
        /// instead of keeping one open.
        /// </summary>
        private string databasePath;

        public RunnerRegisterClubsGrid(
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
        }

        protected override void InitializeColumns()
        {
            // sorting by columns not possible
            AddColumn(GetString("COLUMN_ACRONYM.Text"), typeof(string));
            // The ID column is typed int, so its cells hold numbers that AddValuesToClub and
            // OnCellValueChanged read back with an (int) cast.
            AddColumn(GetString("COLUMN_COURSE_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_AREA.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COUNTRY.Text"), typeof(string));
            AddColumn("ID", typeof(int));

            SetTooltipTexts();
        }

        /// <summary>
        /// After the base sizing, the acronym column is widened to at least 100 and the name column
        /// to at least 150; wider columns are left as they are. For example an acronym column sized
        /// to 60 becomes 100, while one sized to 120 stays 120.
        /// </summary>
        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {
            base.AutoSizeCells(p_RangeToAutoSize);
            if (Columns[0].Width < 100)
            {
                Columns[0].Width = 100;
            }
            if (Columns[1].Width < 150)
            {
                Columns[1].Width = 150;
            }
        }

        private void SetTooltipTexts()
        {
        }

        /// <summary>
        /// Rewrites the titles of header row 0 in place; the text keys must match those used in
        /// InitializeColumns so a language change shows the same columns.
        /// </summary>
        private void UpdateColumns()
        {
            //column Titles
            this[0, COLUMN_ACRONYM_POS].Value = GetString("COLUMN_ACRONYM.Text");
            this[0, COLUMN_NAME_POS].Value = GetString("COLUMN_COURSE_NAME.Text"); ;
            this[0, COLUMN_AREA_POS].Value = GetString("COLUMN_AREA.Text");
            this[0, COLUMN_COUNTRY_POS].Value = GetString("COLUMN_COUNTRY.Text");
            this[0, COLUMN_ID_POS].Value = "ID";
        }

        /// <summary>
        /// Limits how many characters the cell's text editor accepts: acronym 15, name 30, area 20,
        /// country 3 and ID 9.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_ACRONYM_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 15;
                    break;
                case COLUMN_NAME_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 30;
                    break;
                case COLUMN_AREA_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 20;
                    break;
                case COLUMN_COUNTRY_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 3;
                    break;
                case COLUMN_ID_POS:
                    ((SourceGrid.Cells.Editors.TextBox)((ICellVirtual)this[row, col]).Editor).Control.MaxLength = 9;
                    break;
            }
        }

        protected override void UpdateLanguage()
        {
            //update column texts
            UpdateColumns();

            // update EditControls and other tooltip texts
            SetTooltipTexts();

            // Sizing runs after the titles change so column widths fit the texts of the new
            // language.
            AutoSizeCells();
        }

        protected override void ConstructionFinished()
        {
            // Multi-selection lets several rows be selected at once for RemoveSelectedClubs.
            Selection.EnableMultiSelection = true;
            base.ConstructionFinished();
        }

        public void ShowClubs(RunnerRegisterClub[] clubs)
        {
            // The grid is cleared before refilling, so calling this again replaces the rows rather
            // than appending; a null array leaves only the header and skips the resize.
            ClearGrid();
            if (clubs != null)
            {
                foreach (RunnerRegisterClub club in clubs)
                {
                    int gridRow = AddRow();

                    // set main column values
                    this[gridRow, COLUMN_ACRONYM_POS].Tag = club;
                    this[gridRow, COLUMN_ACRONYM_POS].Value = club.Acronym;
                    this[gridRow, COLUMN_NAME_POS].Value = club.FullName;
                    this[gridRow, COLUMN_AREA_POS].Value = club.Area;
                    this[gridRow, COLUMN_COUNTRY_POS].Value = club.Country;
                    // A ClubId of zero or below is shown as 0, so every displayed club has an int
                    // in its ID cell.
                    if (club.ClubId > 0)
                    {
                        this[gridRow, COLUMN_ID_POS].Value = club.ClubId;
                    }
                    else
                    {
                        this[gridRow, COLUMN_ID_POS].Value = 0;
                    }
                }
                AutoSizeCells();
            }
        }

        /// <summary>
        /// Returns true if grid row has is empty
        /// </summary>
        /// <param name="row">Zero base row index</param>
        /// <returns>True if row cells have no value in the.</returns>
        private bool IsClearRow(int row)
        {
            // A row is clear only if every cell is null or empty text; a shown club's ID cell
            // holding 0 gives "0", so such a row is never clear.
            for (int columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
            {
                if (this[row, columnIndex].Value != null && this[row, columnIndex].Value.ToString() != "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates new Club from the values in the grid and adds it to database.
        /// </summary>
        /// <param name="row">Zero based row index.</param>
        /// <returns>True if successfull, false if unsuccessfull.</returns>
        private bool AddNew(int row)
        {
            // A new club needs an acronym or a name; with both empty nothing is saved and the Tag
            // stays null. For example a row with only the area typed returns false here.
            if (this[row, COLUMN_ACRONYM_POS].Value == null || this[row, COLUMN_ACRONYM_POS].Value.ToString() == "")
            {
                if (this[row, COLUMN_NAME_POS].Value == null || this[row, COLUMN_NAME_POS].Value.ToString() == "")
                {
                    return false;
                }
                
            }

            RunnerRegisterClub club;

            club = new RunnerRegisterClub();
            RunnerRegisterDatabase rrdb;
            rrdb = new RunnerRegisterDatabase(this.databasePath);

            AddValuesToClub(ref club, row);
            // The club is passed by reference, so whatever object AddNewClub leaves in the
            // variable is the one stored in the Tag below.
            rrdb.AddNewClub(ref club);

            //set grid tag to Club object
            this[row, COLUMN_ACRONYM_POS].Tag = club;

            ((RunnerRegisterForm)(parentControl.FindForm())).CalculateClubs();

            // Reaching this point means the club was inserted, tagged on its row and the owning
            // RunnerRegisterForm was asked to recount its clubs.
            return true;
        }

        /// <summary>
        /// Copies all five cells into the club: null texts become empty strings and a null ID
        /// becomes -1; a non-null ID cell is unboxed with an (int) cast.
        /// </summary>
        private void AddValuesToClub(ref RunnerRegisterClub club, int row)
        {
            if (this[row, COLUMN_ACRONYM_POS].Value == null)
            {
                club.Acronym = "";
            }
            else
            {
                club.Acronym = this[row, COLUMN_ACRONYM_POS].Value.ToString();
            }

            if (this[row, COLUMN_NAME_POS].Value == null)
            {
                club.FullName = "";
            }
            else
            {
                club.FullName = this[row, COLUMN_NAME_POS].Value.ToString();
            }

            if (this[row, COLUMN_AREA_POS].Value == null)
            {
                club.Area = "";
            }
            else
            {
                club.Area = this[row, COLUMN_AREA_POS].Value.ToString();
            }

            if (this[row, COLUMN_COUNTRY_POS].Value == null)
            {
                club.Country = "";
            }
            else
            {
                club.Country = this[row, COLUMN_COUNTRY_POS].Value.ToString();
            }

            if (this[row, COLUMN_ID_POS].Value == null)
            {
                club.ClubId = -1;
            }
            else
            {
                club.ClubId = (int)this[row, COLUMN_ID_POS].Value;
            }
        }


        /// <summary>
        /// Runs after a cell edit is committed; the return value reports whether the edit was
        /// accepted. The wait cursor is shown for the duration and reset in every exit path.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            this.parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                // The first edit of a row with no club tries to create one from whatever the row
                // holds so far.
                if (this[row, COLUMN_ACRONYM_POS].Tag == null)
                {
                    //if club is added but there is not object occupying the tag --> it should be created
                    AddNew(row);
                }

                // Still no club means the row lacks both acronym and name; the edit is accepted
                // without a database write, and a later edit tries AddNew again.
                if (this[row, COLUMN_ACRONYM_POS].Tag == null)
                {
                    return true;
                }
                // A row with every cell empty is refused rather than saved.
                if (IsClearRow(row))
                {
                    return false;
                }
                // Column 0 is the acronym column, so this is the same club the Tag checks above
                // found.
                RunnerRegisterClub club = (RunnerRegisterClub)this[row, 0].Tag;

                switch (col)
                {
                    case COLUMN_ACRONYM_POS:
                        if (this[row, col].Value == null)
                        {
                            club.Acronym = "";
                        }
                        else
                        {
                            club.Acronym = this[row, col].Value.ToString();
                        }
                        break;
                    case COLUMN_NAME_POS:
                        if (this[row, col].Value == null)
                        {
                            club.FullName = "";
                        }
                        else
                        {
                            club.FullName = this[row, col].Value.ToString();
                        }
                        break;
                    case COLUMN_AREA_POS:
                        if (this[row, col].Value == null)
                        {
                            club.Area = "";
                        }
                        else
                        {
                            club.Area = this[row, col].Value.ToString();
                        }
                        break;
                    case COLUMN_COUNTRY_POS:
                        if (this[row, col].Value == null)
                        {
                            club.Country = "";
                        }
                        else
                        {
                            club.Country = this[row, col].Value.ToString();
                        }
                        break;
                    case COLUMN_ID_POS:
                        // A null or negative ID is stored as -1, the same value AddValuesToClub
                        // uses for a missing ID.
                        if (this[row, col].Value == null || (int)this[row, col].Value < 0)
                        {
                            club.ClubId = -1;
                        }
                        else
                        {
                            club.ClubId = (int)this[row, col].Value;
                        }
                        break;
                    default:
                        // Only the five defined columns exist, so any other index ends in the
                        // catch below and the edit is refused.
                        throw new Exception("Undefined column.");
                }

                RunnerRegisterDatabase rrdb;
                rrdb = new RunnerRegisterDatabase(this.databasePath);
                // The whole club object is written back after a single field changed.
                rrdb.ModifyClub(club);

                return true;
            }
            catch (Exception e)
            {
                // The cursor is reset before the error is reported so the report is shown with the
                // normal cursor; the finally block resets it again on every path.
                this.parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, e);
                return false;
            }
            finally
            {
                this.parentControl.Cursor = Cursors.Default;
            }
        }

        public void RemoveSelectedClubs()
        {
            //commit current cells so none of them will remain in editing mode
            try
            {
                // Ending the active cell's edit first commits any pending value through
                // OnCellValueChanged before rows disappear; a failure here is only traced and
                // removal goes on.
                ICellVirtual cell = this[Selection.ActivePosition.Row, Selection.ActivePosition.Column];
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
                        // Rows without a club exist only in the grid, so they are removed from the
                        // grid without a database call.
                        if (this[i, COLUMN_ACRONYM_POS].Tag != null)
                        {
                            RunnerRegisterClub club = (RunnerRegisterClub)this[i, 0].Tag;
                            rrdb.RemoveClub(club.Id);
                        }
                        // Indexes are collected and removed together after the scan, so removing
                        // one row cannot shift the indexes of rows still to be checked.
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

        /// <summary>
        /// A blank row is added only when the grid holds just the header or its last row already
        /// has a club, so at most one unsaved row sits at the end. For example with the header and
        /// three clubs, row 4 is added; calling again while row 4 has no club adds nothing.
        /// </summary>
        public void AddNewClub()
        {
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
            // Every untagged data row is removed, including rows with typed text that never
            // reached AddNew, such as a row with only an area.
            ArrayList rowIndexesToRemove = new ArrayList();
            for (int i = 1; i < Rows.Count; i++)
            {
                // remove those rows, that do not contain valid club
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
        /// Returns true if row cells have no club.
        /// </summary>
        private bool IsEmptyRow(int row)
        {
            // Emptiness here means no club object in the Tag, unlike IsClearRow, which looks at
            // the cell values.
            if (this[row, COLUMN_ACRONYM_POS].Tag == null)
            {
                return true;
            }

            return false;
        }
    }
}
