/*
 * Edits the current day's control points in a grid: row 0 is the header, column 0 holds the
 * control code and column n holds the n-th punch code. Each row's database id is kept as item
 * data, and each punch cell's Tag keeps its last saved value so that a cleared cell can be deleted
 * from the database by value. LoadGrid rebuilds the grid from the database with one empty row at
 * the bottom for new controls and a spare empty punch column at the right. OnCellValueChanged
 * checks each edit, writes it straight to the database and adds or drops punch columns so a spare
 * column stays. Copying, listing and removing act on the selected rows.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using SourceGrid;
using SourceGrid.Cells.Controllers;
using ObriRio.DrameTra;
using SourceGrid.Cells.Editors;
using System.Collections;
using TextBox = System.Windows.Forms.TextBox;
using Day = ObriRio.DataAccessLayer.Day;


namespace ObriRio.PreRaceClient.Grids
{


    public class ControlAndPunchcodesGrid : ObriRio.DrameTra.ObriRioGrid
    {
         /// <summary>
         /// Fills the list of reserved codes that trigger a yes/no warning when typed as a control
         /// or punch code; the user can still accept them.
         /// </summary>
         public ControlAndPunchcodesGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ObriRio.UtilityClasses.ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
        {
            Anchor = locationPanel.Anchor;
            AllowSort = false;
            try
            {
                forbiddenCodes = new List<int>();
                forbiddenCodes.Add(66);
                forbiddenCodes.Add(68);
                forbiddenCodes.Add(86);
                forbiddenCodes.Add(89);
                forbiddenCodes.Add(98);
                forbiddenCodes.Add(99);
                forbiddenCodes.Add(186);
                forbiddenCodes.Add(189);
                forbiddenCodes.Add(198);
                forbiddenCodes.Add(199);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        #region Constants
        /// <summary>
        /// Punch codes start at column 1, so punch code index i of a control point sits in column i
        /// + 1.
        /// </summary>
        const int COLUMN_CONTROLCODE = 0;
        const int COLUMN_FIRST_PUNCHCODE = 1;
        #endregion

        #region Fields
        /// <summary>
        /// Checked only for numeric entries in OnCellValueChanged; a match asks for confirmation
        /// instead of blocking.
        /// </summary>
        List<int> forbiddenCodes;
        #endregion

        #region public Properties
        /// <summary>
        /// Set to true after any control code is added, changed or removed; this class never resets
        /// it, so callers clear it through the setter.
        /// </summary>
        private bool controlcodesModified = false;
        public bool ControlcodesModified
        {
            get { return controlcodesModified; }
            set
            {
                controlcodesModified = value;
            }
        }
        #endregion 

        #region protected methods
        /// <summary>
        /// Only the control-code column is created here; punch columns are added by LoadGrid and by
        /// edits as the data needs them.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CONTROLCODE.Text"), typeof(string));
            SetTooltipTexts();   
        }

        /// <summary>
        /// Relabels headers after a language change: column col gets the short punch label plus
        /// col, e.g. column 3 gets the label followed by "3".
        /// </summary>
        private void UpdateColumns()
        {
            this[0, 0].Value = GetString("COLUMN_CONTROLCODE.Text");

            int punchCode_i = 1;
            for (int col = 1; col < Columns.Count; col++)
            {
                this[0, col].Value = GetString("COLUMN_PUNCHCODE_SHORT.Text") + punchCode_i.ToString();
                punchCode_i++;
            }
        }

        /// <summary>
        /// Tooltips use the long punch label with the same numbering as the headers.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("COLUMN_CONTROLCODE.Text"));
            int punchCode_i = 1;
            for (int col = 1; col < ColumnsCount; col++)
            {
                SetColumnToolTip(col, GetString("COLUMN_PUNCHCODE.Text") + punchCode_i.ToString());
                punchCode_i++;
            }
        }

        /// <summary>
        /// Limits each edited cell to 9 characters; the casts expect every cell editor to be a
        /// SourceGrid TextBox editor.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
                ((TextBox)((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control).MaxLength = 9;
        }

        /// <summary>
        /// Multi-selection lets copying and removing work on several rows at once.
        /// </summary>
        protected override void ConstructionFinished()
        {
            Selection.EnableMultiSelection = true;
            base.ConstructionFinished();
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
        }

        /// <summary>
        /// Adds the selected rows as control points to each target competition; a row is copied
        /// only when its control code and first punch code are both non-empty and the code is not
        /// yet used on that day.
        /// </summary>
        public void CopySelectedToOtherDays(int[] competitionIds)
        {
            if (competitionIds == null || competitionIds.Length < 1)
                return;

            int[] rowIndexes = Selection.GetSelectionRegion().GetRowsIndex();
            if (rowIndexes == null || rowIndexes.Length < 1)
                return;

            foreach (int competitionId in competitionIds)
            {
                Controlpoint[] controlpoints = db.GetAllControlpointsOfDay(Day.CreateDay(competitionId, competitionId, null));

                // Codes are compared in lower case, so "a1" on the target day blocks copying "A1";
                // a null result from the database counts as no existing codes.
                List<string> usedCodes = new List<string>();
                if (controlpoints != null)
                {
                    foreach (Controlpoint controlpoint in controlpoints)
                        usedCodes.Add(controlpoint.Controlcode.ToLower());
                }

                foreach (int rowIndex in rowIndexes)
                {
                    if (this[rowIndex, 0].Value != null && this[rowIndex, 1].Value != null)
                    {
                        string controlCode = this[rowIndex, 0].Value.ToString();
                        string punchCode = this[rowIndex, 1].Value.ToString();

                        if (controlCode != "" && punchCode != "" && !usedCodes.Contains(controlCode.ToLower()))
                        {
                            // The first punch code goes through Convert.ToInt32, so it has to be
                            // numeric here.
                            Controlpoint controlpoint = new Controlpoint(controlCode, Convert.ToInt32(punchCode), competitionId);

                            // Further punch codes are copied only when they parse as positive
                            // integers and are stored in parsed form, e.g. "007" becomes "7";
                            // empty or non-numeric cells are skipped.
                            for (int ii = 2; ii < Columns.Count; ii++)
                            {
                                if (this[rowIndex, ii].Value != null)
                                {
                                    string addPunchCode = this[rowIndex, ii].Value.ToString();

                                    int addPcode = 0;
                                    if (int.TryParse(addPunchCode, out addPcode) == true && addPcode > 0)
                                        controlpoint.AddPunchCode(addPcode.ToString());
                                }
                            } 

                            db.AddControlpoint(controlpoint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every row but the header and every column but the control code, then adds one
        /// row per control point of the current day with its id as item data.
        /// </summary>
        public void LoadGrid()
        {
            if (Rows.Count > 1)
                Rows.RemoveRange(1, Rows.Count - 1);
            if (Columns.Count > 1)
                Columns.RemoveRange(1, Columns.Count - 1);

            Controlpoint[] currentDayControlpoints = null;
            try
            {
                currentDayControlpoints = db.GetAllControlpointsOfCurrentDay();
                // With no control points, the grid gets just one empty entry row and a single
                // punch column numbered 1.
                if (currentDayControlpoints == null)
                {
                    AddRow();
                    AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + "1", typeof(string));
                    SetTooltipTexts();   
                    return;
                }

                for (int cIndex = 0; cIndex < currentDayControlpoints.Length; cIndex++)
                {
                    Controlpoint cPoint = currentDayControlpoints[cIndex];
                    int row = AddRow();

                    this[row, 0].Value = cPoint.Controlcode;

                    for (int pIndex = 0; pIndex < cPoint.Punchcodes.Count; pIndex++)
                    {
                        // Adds a column when a control has more punch codes than the grid has
                        // punch columns, e.g. with control code plus one punch column
                        // (ColumnsCount 2), pIndex 1 adds punch column 2.
                        if (pIndex + 1 >= ColumnsCount)
                        {
                            AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + (pIndex + 1).ToString(), typeof(string));
                        }
                        this[row, pIndex + 1].Value = cPoint.Punchcodes[pIndex].ToString();
                        // Tag keeps the saved value so that clearing the cell later knows which
                        // code to delete from the database.
                        this[row, pIndex + 1].Tag = cPoint.Punchcodes[pIndex].ToString();
                    }

                    SetItemData(row, cPoint.Id.ToString());
                }

                // Empty row at the bottom for entering a new control point.
                AddRow();

                // The number equals ColumnsCount before the add, e.g. control code plus 3 punch
                // columns gives a new spare column numbered 4.
                AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + ((ColumnsCount - 1) + 1).ToString(), typeof(string));
                SetTooltipTexts();   
            }
            catch (Exception ex)
            {
                // Any failure leaves an empty grid rather than a partly loaded one.
                ObriRio.UtilityClasses.ErrorHandler.ReportError(11, ex);
                ClearGrid();
            }
            AllowSort = false;
        }

        /// <summary>
        /// Validates and stores one edited cell; returns true when the edit is accepted and false
        /// when it is rejected or fails. The finally block resets the cursor on every return path.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            parentControl.Cursor = Cursors.WaitCursor;
            try
            {
                if (col == COLUMN_CONTROLCODE)
                {
                    string itemData = GetItemData(row);
                    string controlcode = "";

                    if (this[row, col].Value != null)
                    {
                        controlcode = (string)this[row, col].Value;
                        // A saved row cannot lose its control code; removal goes through
                        // RemoveSelectedControlpoints.
                        if (controlcode == "" && itemData != "")
                            return false;

                        // Duplicate check over the control-code column, skipping the edited row
                        // itself.
                        if (ValueExists(COLUMN_CONTROLCODE, controlcode, row))
                        {
                            parentControl.Cursor = Cursors.Default;
                            Utilities.OkMessageBox(string.Format(GetString("CONTROLCODE_EXISTS.Text"), controlcode), MessageBoxIcon.Information);
                            return false;
                        }

                        try
                        {
                            // Convert.ToInt32 throws for non-numeric codes, and the empty catch
                            // then skips the check, so only numeric codes are compared with the
                            // reserved list.
                            if (forbiddenCodes.Contains(Convert.ToInt32(controlcode)))
                            {
                                parentControl.Cursor = Cursors.Default;
                                if (Utilities.MessageBox(string.Format(GetString("FORBIDDEN_CODE.Text"), controlcode), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return false;
                                parentControl.Cursor = Cursors.WaitCursor;
                            }
                        }
                        catch
                        { }
                    }
                    else
                        return false;

                    // No item data means this is the entry row: a new control point is stored for
                    // the current day, the row gets its new id and a fresh entry row is appended
                    // below.
                    if (itemData == "")
                    {
                        if (controlcode == "")
                            return true;

                        Controlpoint controlpoint = new Controlpoint(controlcode, Database.CurrentCompetitionDay.CompetitionDay);

                        int punchcode = 0;

                        // A numeric control code is also used as the first punch code, e.g. code
                        // 45 puts 45 in column 1; if column 1 was the last column, punch column 2
                        // is added as the spare.
                        if (int.TryParse(controlcode, out punchcode) == true)
                        {
                            controlpoint.AddPunchCode(controlcode);
                            this[row, COLUMN_FIRST_PUNCHCODE].Value = controlcode;
                            this[row, COLUMN_FIRST_PUNCHCODE].Tag = controlcode;
                            if (Columns.Count == COLUMN_FIRST_PUNCHCODE + 1)
                            {
                                AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + "2", typeof(string));
                                SetColumnToolTip(2, GetString("COLUMN_PUNCHCODE.Text") + "2");
                            }
                        }


                        db.AddControlpoint(controlpoint);
                        SetItemData(row, controlpoint.Id.ToString());
                        AddRow();

                        Focus(row, COLUMN_FIRST_PUNCHCODE);
                    }
                    else
                    {
                        // For an existing row only the control code changes; its punch codes stay
                        // as stored.
                        Controlpoint controlpoint = db.GetControlpoint(Convert.ToInt32(itemData));
                        controlpoint.Controlcode = controlcode;
                        db.ModifyControlpoint(controlpoint, true);
                        SetItemData(row, controlpoint.Id.ToString());
                        Focus(row, COLUMN_FIRST_PUNCHCODE);
                    }
                    controlcodesModified = true;
                }
                else
                {
                    Controlpoint controlpoint = null;

                    string punchcode = "";

                    if (this[row, col].Value != null)
                        punchcode = (string)this[row, col].Value;

                    // A cleared punch cell whose Tag is empty was never saved, so there is nothing
                    // to delete.
                    if (punchcode == "")
                    {
                        if (this[row, col].Tag == null || this[row, col].Tag.ToString() == "")
                            return true;

                        string oldStringValue = this[row, col].Tag.ToString();

                        controlpoint = db.GetControlpoint(Convert.ToInt32(GetItemData(row)));
                        // Removes by position, since column col holds index col - 1, and the
                        // database deletes by the old value kept in Tag.
                        controlpoint.Punchcodes.RemoveAt(col - 1);
                        db.RemovePunchCode(controlpoint.Id, oldStringValue);

                        // Skydd för att punchcodes endast tas bort i ordningen från kolumn 1, eftersom det annars blir
                        // ett annat punchcode som hamnar i kolumnen det togs bort ifrån. Det får ske en check mot databasen
                        // och update om innehållet inte stämmer överens med vad som är i cellerna.

                        int index = 0;
                        // Rewrites the whole row from the updated list so later codes shift left,
                        // e.g. [31, 32, 33] with column 1 cleared shows 32, 33 and an empty cell;
                        // surplus empty columns are dropped afterwards.
                        int column = 1;
                        while (column < Columns.Count)
                        {
                            if (index < controlpoint.Punchcodes.Count)
                            {
                                this[row, column].Value = controlpoint.Punchcodes[index];
                                this[row, column].Tag = controlpoint.Punchcodes[index]; ;
                            }
                            else
                            {
                                this[row, column].Value = "";
                                this[row, column].Tag = "";
                            }

                            column++;
                            index++;
                        }

                        RemoveUnnecessaryColumns();
                        return true;
                    }
                    else
                    {
                        int pc = 0;
                        // Punch codes must be integers, unlike control codes.
                        if (int.TryParse(punchcode, out pc) == false)
                        {
                            Utilities.OkMessageBox(GetString("ENTER_NUMERIC_VALUE.Text"), MessageBoxIcon.Information);
                            return false;
                        }

                        // A punch code needs a control code in the row first, because the row has
                        // no database id until the control code is saved.
                        if ((this[row, 0].Value == null) || (this[row, 0].Value.ToString() == ""))
                        {
                            parentControl.Cursor = Cursors.Default;
                            Utilities.OkMessageBox(GetString("FILL_CONTROLCODE_FIRST.Text"), MessageBoxIcon.Information);
                            return false;
                        }

                        // Prevents gaps: from column 2 on, the column to the left must already
                        // hold a value; at column 1 this reads the control-code column, and the
                        // col > 1 test ignores it.
                        string valueInPrevious = (string)this[row, col - 1].Value;
                        if (col > 1 && valueInPrevious == "")
                        {
                            parentControl.Cursor = Cursors.Default;
                            Utilities.OkMessageBox(string.Format(GetString("ENTER_TO_PREVIOUS_COLUMN.Text"), punchcode), MessageBoxIcon.Information);
                            return false;
                        }

                        // Duplicates are checked only within the same row, case-insensitively.
                        if (PunchcodeExists(punchcode, row, col))
                        {
                            parentControl.Cursor = Cursors.Default;
                            Utilities.OkMessageBox(string.Format(GetString("PUNCHCODE_EXISTS"), punchcode), MessageBoxIcon.Information);
                            return false;
                        }

                        try
                        {
                            if (forbiddenCodes.Contains(Convert.ToInt32(punchcode)))
                            {
                                parentControl.Cursor = Cursors.Default;
                                if (Utilities.MessageBox(string.Format(GetString("FORBIDDEN_CODE.Text"), punchcode), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return false;
                                parentControl.Cursor = Cursors.WaitCursor;
                            }
                        }
                        catch
                        { }
                    }

                    // Rebuilds the stored punch list from the row's cells left to right, skipping
                    // empty cells, so the database order follows the grid columns.
                    controlpoint = db.GetControlpoint(Convert.ToInt32(GetItemData(row)));

                    controlpoint.Punchcodes.Clear();
                    for (int c = 1; c < Columns.Count; c++)
                    {
                        string pPunchcode = (string)this[row, c].Value;
                        if (pPunchcode != "")
                            controlpoint.AddPunchCode(pPunchcode);
                    }

                    db.ModifyControlpoint(controlpoint, false);

                    // Tag now holds the newly saved value for a later clear.
                    this[row, col].Tag = punchcode;

                    // Filling the last column adds a new spare; newcol equals Columns.Count before
                    // the add, e.g. control code plus 3 punch columns gives header 4 at index 4.
                    if (col == Columns.Count - 1)
                    {
                        int newcol = Columns.Count + 1 - 1;
                        AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + newcol.ToString(), typeof(string));
                        SetColumnToolTip(col + 1, GetString("COLUMN_PUNCHCODE.Text") + newcol.ToString());
                        Focus(row, col + 1);
                    }
                    else
                        Focus(row, col + 1);
                }

                AllowSort = false;
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(1, ex);
                return false;
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Enter on an empty cell jumps to the control code of the next row, unless this is the
        /// last row; on a filled cell it moves one column right.
        /// </summary>
        protected override void OnEnterKeyPressed(int row, int col)
        {
            if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
            {
                if (row < Rows.Count - 1)
                    Focus(row + 1, 0);
            }
            else if (col < Columns.Count)
            {
                Focus(row, col + 1);
            }
        }

        /// <summary>
        /// Checks whether the punch code already appears in another column of the same row,
        /// ignoring case; the edited column is skipped so a value does not match itself.
        /// </summary>
        private bool PunchcodeExists(string punchCode, int row, int skipCol)
        {
            for (int col = 1; col < Columns.Count; col++)
            {
                if (col != skipCol)
                {
                    string inPunchcode = (string)this[row, col].Value;

                    if (inPunchcode != null && inPunchcode.ToLower() == punchCode.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the control codes of the selected data rows, skipping the header row and empty
        /// codes, or null rather than an empty array when none qualify.
        /// </summary>
        public string[] GetSelectedControlCodes()
        {
            ArrayList codes = new ArrayList();

            for (int i = 1; i < RowsCount; i++)
            {
                if (Selection.IsSelectedRow(i) && this[i, COLUMN_CONTROLCODE].Value != null && this[i, COLUMN_CONTROLCODE].Value.ToString() != "")
                {
                    codes.Add((string)(this[i, COLUMN_CONTROLCODE].Value).ToString());
                }
            }

            if (codes.Count > 0)
                return (string[])codes.ToArray(typeof(string));
            return null;

        }

        /// <summary>
        /// Ends any open cell edit before rows are removed; a failure, e.g. with no active editor,
        /// is only traced.
        /// </summary>
        public void RemoveSelectedControlpoints()
        {
            try
            {
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                // Don't report that to the user.
            }

            // Do the removal.

            ArrayList removedRows = new ArrayList();
            bool anyRemoved = false;

            // Deletes each selected row with a control code from the database and collects its
            // index; the grid rows are removed in one call afterwards, so indexes stay valid
            // during the loop.
            for (int i = 1; i < RowsCount; i++)
            {
                if (Selection.IsSelectedRow(i) && this[i, COLUMN_CONTROLCODE].Value != null && (string)this[i, COLUMN_CONTROLCODE].Value != "")
                {
                    try
                    {
                        Controlpoint controlpoint = db.GetControlpoint(Convert.ToInt32(GetItemData(i)));

                        db.RemoveControlpoint(controlpoint.Id);

                        removedRows.Add(i);

                        anyRemoved = true;
                    }
                    catch (Exception ex)
                    {
                        // On failure, rows already deleted from the database are still taken out
                        // of the grid so both match, and then the exception is passed on.
                        ErrorHandler.Trace(ex);
                        base.RemoveRows(removedRows, 0);
                        throw;
                    }
                }
            }

            if (anyRemoved)
                base.RemoveRows(removedRows, 0);
            RemoveUnnecessaryColumns();
            controlcodesModified = true;
        }

        /// <summary>
        /// Keeps the first punch column that is empty in every data row as the spare and removes
        /// each later empty one. For example, with column 1 filled and columns 2 and 3 empty,
        /// column 2 stays and column 3 goes.
        /// </summary>
        private void RemoveUnnecessaryColumns()
        {
            bool columnOneProcessed = true;

            for (int col = 1; col < Columns.Count; col++)
            {
                bool anyValue = false;
                for (int row = 1; row < Rows.Count; row++)
                {
                    if (this[row, col].Value != null && this[row, col].Value.ToString() != "")
                    {
                        anyValue = true;
                        break;
                    }
                }
                if (!anyValue)
                {
                    if (columnOneProcessed)
                        columnOneProcessed = false;
                    else
                    {
                        Columns.Remove(col);
                        // After a removal the next column moves into this index, so the index is
                        // checked again.
                        col--;
                    }
                }
            }
        }
        #endregion
    }
}
