using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Used to edit control codes and punch codes.
    /// </summary>
    public class ControlAndPunchcodesGrid : ObriRioGrid
    {
        /// <summary>
        /// Column 0 holds the control code; punch codes start at column 1. Row 0 is the caption
        /// row, so data rows start at 1.
        /// </summary>
        private const int COLUMN_CONTROLCODE = 0;
        private const int COLUMN_FIRST_PUNCHCODE = 1;

        /// <summary>
        /// List of control codes that should not be allowed to add to the competition.
        /// </summary>
        private List<int> forbiddenCodes;

        //Indicating if a controlcode has been added, removed or edited
        private bool controlcodesModified = false;

        /// <summary>
        /// Gets or sets whether the controlcodes have been modified.
        /// </summary>
        public bool ControlcodesModified
        {
            get { return controlcodesModified; }
            set { controlcodesModified = value; }
        }

        /// <summary>
        /// Constructor that instantiates the control and punchcodes grid.
        /// </summary>
        /// <param name="langHandlerGroupName">The language group that this grid will retrieve texts from.</param>
        public ControlAndPunchcodesGrid(Panel locationPanel, Control parentControl,
            CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, 
            string langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, database, langHandler, 
            langHandlerGroupName, langHandlerLanguage, log)
        {           
            // Follows the host panel's anchoring so the grid resizes with it.
            this.Anchor = locationPanel.Anchor;            

            // Sorting stays off because row order and the column position of punch codes carry
            // meaning. It is switched off again after loading and after every edit.
            this.AllowSort = false;

            //Create the list of forbidden control codes.
            try
            {
                // Codes that raise a Yes/No warning when typed as a control code or a punch code.
                // They are not blocked outright; the user may accept them.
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

        /// <summary>
        /// Initializing grid columns. Add all columns with their correct captions.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CONTROLCODE.Text"), typeof(string));

            //set the columntooltip-text
            SetTooltipTexts();
        }

        /// <summary>
        /// Update the caption of columns.
        /// </summary>
        private void UpdateColumns()
        {
            // Row 0 is the caption row. Column 0 keeps the control code caption, and each later
            // column is numbered from 1, e.g. columns 1..3 become short label + "1", "2", "3".
            this[0, 0].Value = GetString("COLUMN_CONTROLCODE.Text");

            int cpNr = 1;
            for (int col = 1; col < this.Columns.Count; col++)
            {
                this[0, col].Value = GetString("COLUMN_PUNCHCODE_SHORT.Text") + cpNr.ToString();
                cpNr++;
            }
        }

        /// <summary>
        /// Set the tooltip texts.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("COLUMN_CONTROLCODE.Text"));

            int cpNr = 1;
            // Uses the full punch code text, unlike the short caption in the header cell.
            for (int col = 1; col < this.ColumnsCount; col++)
            {
                SetColumnToolTip(col, GetString("COLUMN_PUNCHCODE.Text") + cpNr.ToString());
                cpNr++;
            }
        }

        /// <summary>
        /// Sets max length on controlcodefields.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            ((TextBox)(((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control)).MaxLength = 9;
        }

        /// <summary>
        /// Do necessary stuff when all things has been set - change focusmode for instance.
        /// </summary>
        protected override void ConstructionFinished() 
        {            
            // Multi-selection lets copy and remove act on several rows at once.
            this.Selection.EnableMultiSelection = true;

            base.ConstructionFinished();
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();

            SetTooltipTexts();
        }

        /// <summary>
        /// Copy the controlcodes and punchcodes of the selected rows to the other competition days.
        /// </summary>
        /// <param name="competitionIds">Competition id of the other days.</param>
        public void CopySelectedToOtherDays(int[] competitionIds)
        {
            // With no target days or no selected rows there is nothing to copy.
            if (competitionIds == null || competitionIds.Length < 1)
                return;

            int [] rows = this.Selection.GetSelectionRegion().GetRowsIndex();
            if (rows == null || rows.Length < 1)
                return;            

            foreach (int competitionId in competitionIds)
            {                
                // The competition id is passed for both day arguments.
                Controlpoint[] cps = db.GetAllControlpointsOfDay(Day.CreateDay(competitionId, competitionId, null));
                List<string> existingCodes = new List<string>();
                if (cps != null)
                {
                    foreach (Controlpoint cp in cps)
                    {
                        // Existing codes are lowercased, so a row whose control code differs from
                        // an existing one only by case is skipped.
                        existingCodes.Add(cp.Controlcode.ToLower());
                    }
                }

                foreach (int row in rows)
                {
                    if (this[row, COLUMN_CONTROLCODE].Value != null && this[row, COLUMN_FIRST_PUNCHCODE].Value != null)
                    {
                        string controlcode = this[row, COLUMN_CONTROLCODE].Value.ToString();
                        string punchcode = this[row, COLUMN_FIRST_PUNCHCODE].Value.ToString();

                        // A row needs both a control code and a first punch code; rows missing
                        // either are skipped.
                        if (controlcode == "" || punchcode == "")
                            continue;

                        if (!existingCodes.Contains(controlcode.ToLower()))
                        {
                            // The first punch code must convert to an int, or Convert.ToInt32
                            // throws and ends the whole copy.
                            Controlpoint cp = new Controlpoint(controlcode, Convert.ToInt32(punchcode), competitionId);

                            // Extra punch codes start at column 2. Non-numeric or non-positive
                            // values are dropped instead of failing the row.
                            for (int col = 2; col < this.Columns.Count; col++)
                            {
                                if (this[row, col].Value != null)
                                {
                                    string pc = this[row, col].Value.ToString();
                                    int pcInt = 0;
                                    if (int.TryParse(pc, out pcInt) && pcInt > 0)
                                    {
                                        cp.AddPunchCode(pcInt.ToString());
                                    }
                                }
                            }

                            db.AddControlpoint(cp);                            
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Loads all control- and punchcodes from the database.
        /// </summary>
        public void LoadGrid()
        {
            //Clear grid.
            if (this.Rows.Count > 1)
            {
                // Keeps row 0 (captions) and column 0 (control code) and removes everything else
                // before reloading.
                this.Rows.RemoveRange(1, this.Rows.Count - 1);
            }

            if (this.Columns.Count > 1)
            {
                this.Columns.RemoveRange(1, this.Columns.Count - 1);
            }          

            Controlpoint[] cps = null;
            try
            {
                cps = db.GetAllControlpointsOfCurrentDay();

                // With no control points the grid still gets one empty edit row and one punch code
                // column, so the user can start typing.
                if (cps == null)
                {
                    AddRow();
                    AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + "1", typeof(string));
                    SetTooltipTexts();
                    return;
                }

                for (int i = 0; i < cps.Length; i++)
                {
                    Controlpoint cp = cps[i];

                    // Add a new row to the grid.
                    int rowNr = AddRow();

                    this[rowNr, COLUMN_CONTROLCODE].Value = cp.Controlcode;
                    for (int j = 0; j < cp.Punchcodes.Count; j++)
                    {
                        // Columns grow on demand to fit the control point with the most punch
                        // codes.
                        if ((j + 1) >= this.ColumnsCount)
                        {
                            AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + (j + 1).ToString(), typeof(string));
                        }

                        this[rowNr, j + 1].Value = cp.Punchcodes[j].ToString();
                        // The Tag keeps the stored punch code, so that clearing the cell later
                        // knows which code to remove from the database.
                        this[rowNr, j + 1].Tag = cp.Punchcodes[j].ToString();
                    }

                    // The row's item data holds the control point id. An empty id marks a row not
                    // yet saved.
                    SetItemData(rowNr, cp.Id.ToString());
                }

                //Add one extra empty punchcode column
                AddRow();
                // One empty row and one empty column at the end give room for new entries, e.g.
                // with 3 punch code columns the new caption ends in "4".
                AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + ((this.ColumnsCount - 1) + 1).ToString(), typeof(string));
                SetTooltipTexts();
            }
            catch (Exception ex)
            {
                //Something went wrong.
                ErrorHandler.ReportError(11, ex);
                // On failure the grid is cleared instead of showing partial data.
                ClearGrid();
            }

            this.AllowSort = false;
        }

        /// <summary>
        /// Do something when a cell's value has changed. 
        /// </summary>
        /// <param name="row">The rownumber of the cell</param>
        /// <param name="col">The columnnumber of the cell</param>
        /// <returns>True if successfull. Otherwise false.</returns>
        protected override bool OnCellValueChanged(int row, int col)
        {
            // The finally block always restores the cursor. The cursor is reset to Default before
            // each message box, and WaitCursor is set again if the user chooses to continue.
            parentControl.Cursor = Cursors.WaitCursor;  // Change to wait cursor
            try
            {  
                //Control code.
                if (col == COLUMN_CONTROLCODE) 
                {
                    string rowID = GetItemData(row);
                    string value = "";                                     
                    if (this[row, col].Value != null)
                    {
                        // Returning false keeps the cell in edit mode. Clearing the code of a
                        // saved control point is refused instead of deleting it.
                        value = (string)this[row, col].Value;

                        //Check if the controlpoint definition was removed.
                        if (value == "" && rowID != "")
                        {
                            return false;
                        }

                        //Check if value exists. Otherwise return false so editmode will be maintained.                        
                        if (ValueExists(COLUMN_CONTROLCODE, value, row))
                        {
                            parentControl.Cursor = Cursors.Default;
                            string mess = string.Format(GetString("CONTROLCODE_EXISTS.Text"), value);
                            Utilities.OkMessageBox(mess, MessageBoxIcon.Information);
                            return false;
                        }

                        //Check if the controlcode is not allowed (false positives when the sportident is pressed too many times, eg codes: 66, 68, 86, 89)                        
                        try
                        {
                            // A non-numeric control code makes Convert throw, and the empty catch
                            // skips the forbidden-code check for it.
                            if (forbiddenCodes.Contains(Convert.ToInt32(value)))
                            {
                                parentControl.Cursor = Cursors.Default;
                                string mess = string.Format(GetString("FORBIDDEN_CODE.Text"), value);
                                if (Utilities.MessageBox(mess, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return false;
                                parentControl.Cursor = Cursors.WaitCursor;
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // A null value is rejected.
                        return false;
                    }

                    //Add the control code to database or modfiy it if the definition already existed.
                    if (rowID == "")
                    {
                        if (value == "")
                        {
                            return true;
                        }
                        else
                        {
                            // For a new control point with a numeric code, that code also becomes
                            // the first punch code, e.g. control code "45" gets punch code 45 in
                            // column 1.
                            Controlpoint cp = new Controlpoint(value, Database.CurrentCompetitionDay.CompetitionDay);

                            // Add a tag with the controlcode in cell one.                            
                            int pc;
                            if (int.TryParse(value, out pc))
                            {
                                cp.AddPunchCode(value);
                                this[row, 1].Value = value;
                                this[row, 1].Tag = value;
                                // Add a new empty punchcode column.
                                if (this.Columns.Count == 2)
                                {
                                    AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + "2", typeof(string));
                                    SetColumnToolTip(2, GetString("COLUMN_PUNCHCODE.Text") + "2");
                                }
                            }

                            // AddControlpoint must run before the id is read, because the id is
                            // stored as the row's item data right after.
                            db.AddControlpoint(cp);

                            // Set the controlpoint id as value in the grid row.
                            SetItemData(row, cp.Id.ToString());

                            // Add a new row to the grid.
                            AddRow();

                            // Focus the next row.
                            Focus(row, 1);
                        }
                    }
                    else
                    {
                        // Modify control code in the database.
                        Controlpoint cp = db.GetControlpoint(Convert.ToInt32(rowID));
                        cp.Controlcode = value;
                        // True marks the control code itself as changed. Punch code edits below
                        // pass false.
                        db.ModifyControlpoint(cp, true); //This is the only place we need to set bool=true
                    
                        SetItemData(row, cp.Id.ToString());

                        // Focus the next row.
                        Focus(row, 1);
                    }

                    // Any control code add or change sets the flag that callers read through
                    // ControlcodesModified.
                    controlcodesModified = true;
                }
                else
                {
                    // Punchcode column.
                    Controlpoint cp = null;

                    string value = "";
                    if (this[row, col].Value != null)
                    {
                        value = (string)this[row, col].Value;
                    }

                    // Check if this is an empty cell.
                    if (value == "")
                    {
                        // If value has been erased.
                        if (this[row, col].Tag == null || ((string)this[row, col].Tag) == "")
                            return true;

                        // Remove punchcode from the controlcode definition.
                        string pc = (string)this[row, col].Tag;
                        cp = db.GetControlpoint(Convert.ToInt32(GetItemData(row)));
                        // Assumes the punch code in column col sits at index col - 1 in the list,
                        // i.e. the row's punch codes have no gaps.
                        cp.Punchcodes.RemoveAt(col - 1);
                        db.RemovePunchCode(cp.Id, pc);

                        // Move all the following punchcodes one step to the left.
                        int i = 0;
                        // Refills the whole row from the updated list so the remaining codes shift
                        // left and trailing cells become empty, both in Value and in Tag.
                        for (int j = 1; j < this.Columns.Count; j++)
                        {
                            if (i < cp.Punchcodes.Count)
                            {
                                this[row, j].Value = cp.Punchcodes[i];
                                this[row, j].Tag = cp.Punchcodes[i];
                            }
                            else
                            {
                                this[row, j].Value = "";
                                this[row, j].Tag = "";
                            }
                            i++;
                        }

                        // Remove unnecessary empty columns.
                        RemoveUnnecessaryColumns();

                        return true;
                    }

                    // Check if it's a numeric value.
                    int intValue;
                    if (!int.TryParse(value, out intValue))
                    {
                        // Value is not numeric.
                        Utilities.OkMessageBox(GetString("ENTER_NUMERIC_VALUE.Text"), MessageBoxIcon.Information);
                        return false;
                    }

                    // Check if a controlcode has been typed in.
                    if (this[row, COLUMN_CONTROLCODE].Value == null || ((string)this[row, COLUMN_CONTROLCODE].Value) == "")
                    {
                        parentControl.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(GetString("FILL_CONTROLCODE_FIRST.Text"), MessageBoxIcon.Information);
                        return false;
                    }

                    // Check if a value was typed in one column to the left (unless it's the first column).
                    string leftValue = (string)this[row, col - 1].Value;
                    if (col > 1 && leftValue == "")
                    {
                        parentControl.Cursor = Cursors.Default;
                        string mess = string.Format(GetString("ENTER_TO_PREVIOUS_COLUMN.Text"), value);
                        Utilities.OkMessageBox(mess, MessageBoxIcon.Information);
                        return false;
                    }

                    // Check if the punchcode has already been typed.
                    if (PunchcodeExists(value, row, col))
                    {
                        // Punchcode already exists.
                        parentControl.Cursor = Cursors.Default;
                        string mess = string.Format(GetString("PUNCHCODE_EXISTS"), value);
                        Utilities.OkMessageBox(mess, MessageBoxIcon.Information);
                        return false;
                    }

                    //Check if the controlcode is not allowed (false positives when the sportident is pressed too many times, eg punchcodes: 66, 68, 86, 89)
                    try
                    {
                        if (forbiddenCodes.Contains(Convert.ToInt32(value)))
                        {
                            parentControl.Cursor = Cursors.Default;
                            string mess = string.Format(GetString("FORBIDDEN_CODE.Text"), value);
                            if (Utilities.MessageBox(mess, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return false;
                            parentControl.Cursor = Cursors.WaitCursor;
                        }
                    }
                    catch { }

                    // Add or update punchcode to the database.
                    cp = db.GetControlpoint(Convert.ToInt32(GetItemData(row)));
                    // The punch code list is rebuilt from every non-empty cell in the row, in
                    // column order, instead of patching a single entry.
                    cp.Punchcodes.Clear();
                    for (int col0 = 1; col0 < this.Columns.Count; col0++)
                    {
                        string pc = (string)this[row, col0].Value;
                        if (pc != "")
                        {
                            cp.AddPunchCode(pc);
                        }
                    }
                    db.ModifyControlpoint(cp, false); //The control code has not been modified so bool=false should be ok.
                                                    //I also think it's much faster since the sync always syncs modified controlcodes instead of 
                                                    //checking it! (there are no old controlcodes when using the client)

                    //Update tag. (tag is used to remember the previous value for use when the value is removed)
                    this[row, col].Tag = value;

                     // If this column is the last column, then add a new empty column.
                    if (col == (Columns.Count - 1))
                    {
                        // This equals Columns.Count, which is also the 1-based punch code number
                        // of the new column, e.g. 3 columns gives caption "...3".
                        int columnNumber = Columns.Count + 1 - 1;
                        AddColumn(GetString("COLUMN_PUNCHCODE_SHORT.Text") + columnNumber.ToString(), typeof(string));
                        SetColumnToolTip(col + 1, GetString("COLUMN_PUNCHCODE.Text") + columnNumber.ToString());
                        Focus(row, col + 1);
                    }
                    else
                    {
                        Focus(row, col + 1);
                    }
                }

                this.AllowSort = false;               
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
                parentControl.Cursor = Cursors.Default;  // Restore cursor
            }
        }
        
        /// <summary>
        /// Determine what to do when the enter key is pressed.
        /// </summary>
        /// <param name="row">The cell's row</param>
        /// <param name="col">The cell's column</param>
        protected override void OnEnterKeyPressed(int row, int col)
        {
            // Do not focus next column, if no value has been entered.
            // This is to make sure that punchcodes are entered directly after their control code.
            if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
            {
                // If the cell is empty, Enter moves to the control code of the next row instead of
                // the next punch code column.
                if (row < this.Rows.Count - 1)
                    Focus(row + 1, 0);
            }
            else
            {
                // Move to the punchcode columns if there are any.
                if (col < this.Columns.Count)
                {
                    Focus(row, col + 1);
                }
            }
        }

        /// <summary>
        /// Check if the punchcode exists already.
        /// </summary>
        private bool PunchcodeExists(string punchCode, int row, int skipCol)
        {
            for (int col = 1; col < Columns.Count; col++)
            {
                if (col != skipCol)
                {
                    string value = (string)this[row, col].Value;
                    if (value != null && value.ToLower() == punchCode.ToLower())
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the selected control codes.
        /// </summary>
        public string[] GetSelectedControlCodes()
        {
            ArrayList al = new ArrayList();
            // Starts at 1 to skip the caption row. Empty control codes are ignored.
            for (int i = 1; i < RowsCount; i++)
            {
                if (Selection.IsSelectedRow(i))
                {
                    if (this[i, 0].Value != null && this[i, 0].Value.ToString() != "")
                    {
                        al.Add(this[i, 0].Value.ToString());
                    }
                }
            }

            if (al.Count > 0)
            {
                return (string[])al.ToArray(typeof(string));
            }
            else
            {
                // Returns null, not an empty array, when nothing is selected.
                return null;
            }
        }

        /// <summary>
        /// Remove selected controlpoints(s).
        /// </summary>
        public void RemoveSelectedControlpoints()
        {
            // Finish editing in current cell.
            try
            {
                // Commits any pending edit first, so its value is saved before rows are removed.
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }

            ArrayList toRemove = new ArrayList();
            bool removed = false;
            for (int i = 1; i < RowsCount; i++)
            {
                // Only rows with a control code are removed. The last empty edit row is never
                // included.
                if (Selection.IsSelectedRow(i) && this[i, 0].Value != null && ((string)this[i, 0].Value).ToString() != "")
                {
                    try
                    {
                        int id = Convert.ToInt32(GetItemData(i));
                        db.RemoveControlpoint(id);
                        toRemove.Add(i);
                        removed = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Trace(ex);

                        // If one removal fails, rows already deleted in the database are still
                        // taken out of the grid before the error is rethrown.
                        RemoveRows(toRemove);

                        throw;
                    }
                }
            }

            if (removed)
                RemoveRows(toRemove);

            RemoveUnnecessaryColumns();

            controlcodesModified = true;
        }

        /// <summary>
        /// Remove empty columns if possible.
        /// </summary>
        private void RemoveUnnecessaryColumns()
        {
            // The first empty punch code column is always kept; each later empty column is
            // removed.
            bool first = true;

            for (int col = 1; col < Columns.Count; col++)
            {
                bool empty = true;

                for (int row = 1; row < Rows.Count; row++)
                {
                    if ((this[row, col].Value != null) && this[row, col].Value.ToString() != "")
                    {
                        empty = false;
                        break;
                    }
                }

                if (empty)
                {
                    // Keep at least 1 empty column.
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        Columns.Remove(col);
                        // After removing a column, the index is stepped back so the column that
                        // moved into its place is also checked.
                        col--;
                    }
                }
            }
        }
    }
}
