/*
 * Provides an abstract SourceGrid grid in which row 0 holds the column headers and rows 1 and up
 * hold the data rows. Each column's cell type and default value string are kept in two parallel
 * ArrayLists, and DoInsertRow (new rows) and NewColumnAdded (new columns) read them to pick a cell
 * and editor for every data cell. A single nested controller is attached to each data cell and
 * routes focus, edit start and end, value changes and key presses back to the grid. The grid
 * stores the cell text at edit start in currentValue and, when an edit ends, restores it if
 * OnCellValueChanged rejects the new value. Subclasses implement InitializeColumns,
 * SetCellValueBoundaries and UpdateLanguage and override the virtual On... hooks. Text lookups use
 * an ILanguageProvider if one is set, and otherwise a LanguageHandler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using ContentAlignment = DevAge.Drawing.ContentAlignment;
using TextBox = SourceGrid.Cells.Editors.TextBox;
using ComboBox = SourceGrid.Cells.Editors.ComboBox;
using CheckBox = SourceGrid.Cells.CheckBox;
using Button = SourceGrid.Cells.Button;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;

namespace ObriRio.DrameTra
{
    /// <summary>
    ///   Abstract grid class that provides much of the ObriRio functionality in regards
    ///   to data grids
    /// </summary>
    public abstract partial class ObriRioGrid : Grid
    {
        /// <summary>
        /// Row last reported through OnRowChanged, with -1 meaning none. ClearGrid resets it so the
        /// next selection fires OnRowChanged even if it lands on the same index.
        /// </summary>
        private int currentRow = -1;
        /// <summary>
        /// Semi-transparent colours: focusBackColor marks the focused cell of an editable grid,
        /// selectionColor marks the selected row (and the focused cell when read-only), and
        /// unfocusColor is used for both while the grid has no focus and as the back colour of
        /// read-only text cells.
        /// </summary>
        private readonly Color focusBackColor = Color.FromArgb(60, Color.LightBlue);
        private readonly Color unfocusColor = Color.FromArgb(80, Color.Silver);
        private readonly Color selectionColor = Color.FromArgb(50, Color.Blue);

        /// <summary>
        /// Variant that resolves text through a LanguageHandler using the given group name and
        /// language. The grid copies the panel's size and location and is added to parentControl,
        /// not to the panel.
        /// </summary>
        public ObriRioGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
                               LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage,
                               ILogProvider log)
        {
            this.langHandler = langHandler;
            this.langHandlerGroupName = langHandlerGroupName;
            this.langHandlerLanguage = langHandlerLanguage;
            this.parentControl = parentControl;
            Size = locationPanel.Size;
            Location = locationPanel.Location;
            db = database;
            logProvider = log;
            Construct();
        }

        /// <summary>
        /// Variant that resolves text through an ILanguageProvider; langHandler stays null, so
        /// GetString always uses the provider.
        /// </summary>
        public ObriRioGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
                               ILanguageProvider langProvider, ILogProvider log)
        {
            this.langProvider = langProvider;
            this.parentControl = parentControl;
            Size = locationPanel.Size;
            Location = locationPanel.Location;
            db = database;
            logProvider = log;
            Construct();
        }

        /// <summary>
        /// Shared setup for both constructors. Collections and the header row must exist before
        /// InitializeColumns runs, and ConstructionFinished runs last so it sees the finished
        /// headers. InitializeColumns is virtual and called from the base constructor, so subclass
        /// constructor bodies have not run yet when it executes.
        /// </summary>
        private void Construct()
        {
            // Whole-row, single selection with no focus rectangle; the back colours alone show
            // which row and cell are current.
            SelectionMode = GridSelectionMode.Row;
            Selection.FocusBackColor = focusBackColor;
            Selection.BackColor = selectionColor;
            Selection.EnableMultiSelection = false;
            Selection.FocusStyle = FocusStyle.None;

            // Views shared by every button cell and every read-only text cell created later.
            buttonView = new SourceGrid.Cells.Views.Button();
            readonlyView = new SourceGrid.Cells.Views.Cell();
            readonlyView.BackColor = unfocusColor;
            buttonView.TextAlignment = ContentAlignment.TopCenter;
            defaultView = new SourceGrid.Cells.Views.Cell();
            readOnly = false;
            allowSort = true;

            // One controller instance serves all data cells; NewColumnAdded and DoInsertRow attach
            // it to each cell they create.
            gridController = new ObriRioGridController(this);
            parentControl.Controls.Add(this);
            // Child index 0 places the grid at the front of the parent's z-order.
            parentControl.Controls.SetChildIndex(this, 0);
            // Must exist before InitializeColumns, because the column helpers read and write these
            // lists by column index.
            columnTypes = new ArrayList();
            columnDefaultValues = new ArrayList();
            Selection.SelectionChanged += OnCellChanged;
            // Inserts the header row first; DoAddColumn and DoInsertColumn write their
            // ColumnHeader cells into row 0.
            Rows.Insert(0);
            SetGridStyle();
            InitializeColumns();
            AutoSizeCells();
            ConstructionFinished();
        }


        /// <summary>
        ///   This grid supports F4 tab searching. Normally F4 is what is triggers search.
        ///   However, in some grids TAB is also capable of triggering search;
        /// </summary>
        public bool TabSearch
        {
            // Read by the controller's key handling: when true, Tab behaves like F4 while a
            // non-combo cell is being edited.
            set { tabSearch = value; }
            get { return tabSearch; }
        }


        /// <summary>
        /// When true, pressing Down on the last row asks CanAddRow and then AddRowRequested to
        /// append a row.
        /// </summary>
        public bool AddRowWithDownArrow
        {
            set { addRowWithDownArrow = value; }
            get { return addRowWithDownArrow; }
        }

        /// <summary>
        /// Plain cell view created in Construct; this code does not assign it to any cell.
        /// </summary>
        public SourceGrid.Cells.Views.Cell DefaultView
        {
            get { return defaultView; }
        }

        /// <summary>
        /// The setter acts only on a real change. It then switches editing on existing data cells;
        /// cells created later read readOnly when they are built.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (value != readOnly)
                {
                    readOnly = value;
                    SetGridReadOnly();
                }
            }
        }

        /// <summary>
        /// The setter pushes the flag to the header cells at once, even when the value does not
        /// change.
        /// </summary>
        public bool AllowSort
        {
            set
            {
                allowSort = value;
                SetAllowSort();
            }
            get { return allowSort; }
        }

        /// <summary>
        /// Greys both the selection and the focused cell while another control has focus; OnEnter
        /// restores the colours.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            Selection.BackColor = unfocusColor;
            Selection.FocusBackColor = unfocusColor;
            base.OnLeave(e);
        }

        /// <summary>
        /// A read-only grid gives the focused cell the same colour as the rest of the selected row,
        /// so nothing suggests the cell can be edited.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            Selection.BackColor = selectionColor;
            if (readOnly)
            {
                Selection.FocusBackColor = selectionColor;
            }
            else
            {
                Selection.FocusBackColor = focusBackColor;
            }
            base.OnEnter(e);
        }

        /// <summary>
        /// Runs after InitializeColumns, so SetAllowSort finds the headers in place. Overrides
        /// should call the base method to keep applying the sort setting.
        /// </summary>
        protected virtual void ConstructionFinished()
        {
            SetAllowSort();
        }

        /// <summary>
        /// Starts at row 1 to skip the header row, and sets EnableEdit on the editor of every data
        /// cell.
        /// </summary>
        private void SetGridReadOnly()
        {
            int rowCount = Rows.Count;
            int colCount = Columns.Count;
            for (int row = 1; row < rowCount; row++)
            {
                for (int col = 0; col < colCount; col++)
                {
                    this[row, col].Editor.EnableEdit = !readOnly;
                }
            }
            if (readOnly)
            {
                Selection.FocusBackColor = selectionColor;
            }
            else
            {
                Selection.FocusBackColor = focusBackColor;
            }
        }

        /// <summary>
        /// Walks the header row by column span so that a merged header is handled once. For
        /// example, a header at column 0 with ColumnSpan 2 is followed by a check at column 2.
        /// Every non-null cell in row 0 is cast to ColumnHeader.
        /// </summary>
        private void SetAllowSort()
        {
            int col = 0;
            while (col < ColumnsCount)
            {
                if (this[0,col]!=null)
                {
                    ((SourceGrid.Cells.ColumnHeader) this[0,col]).AutomaticSortEnabled=allowSort;
                    col+=this[0,col].ColumnSpan;
                }
                else
                {
                    col++;
                }
            }
        }

        /// <summary>
        /// Returns without doing anything when col is negative or the grid has no rows; otherwise
        /// it replaces the header's tooltip text.
        /// </summary>
        protected void SetColumnToolTip(int col, string tooltipText)
        {
            if (col < 0 || col > ColumnsCount || RowsCount < 1)
                return;
            this[0, col].ToolTipText = tooltipText;
        }

        /// <summary>
        /// If the header already carries a ToolTipText controller, that controller's title is reset
        /// to the header's current caption before the text is set.
        /// </summary>
        protected void UpdateColumnToolTip(int col, string tooltipText)
        {
            if (col < 0 || col > ColumnsCount || RowsCount < 1)
                return;

            IController control = this[0, col].FindController(typeof (ToolTipText));

            if (control != null)
            {
                ToolTipText tooltip = (ToolTipText) control;
                tooltip.ToolTipTitle = this[0, col].Value.ToString();
                this[0, col].AddController(tooltip);
            }
            this[0, col].ToolTipText = tooltipText;
        }

        /// <summary>
        /// Pre-sizes the grid for subclasses that place headers with InsertColumn. It appends a
        /// string type and an empty default for each column, then Redims to one header row and
        /// columnCount columns. For example, InitializeColumnsCount(3) followed by
        /// InsertColumn("Name", typeof(string), 0) fills in header 0.
        /// </summary>
        protected virtual void InitializeColumnsCount(int columnCount)
        {
            for (int i = 0; i < columnCount; i++)
            {
                columnDefaultValues.Add("");
                columnTypes.Add(typeof (string));
            }
            Redim(1, columnCount);
        }

        /// <summary>
        /// Throws when no columns exist. Only cells created afterwards use the new type; existing
        /// data cells keep theirs.
        /// </summary>
        protected virtual void SetColumnType(Type type, int column)
        {
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called or columns not added.");
            columnTypes[column] = type;
        }

        protected virtual void SetColumnType(Type type, int column, string defaultValue)
        {
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called or columns not added.");
            columnTypes[column] = type;
            columnDefaultValues[column] = defaultValue;
        }

        /// <summary>
        /// Appends to both lists before DoAddColumn, because NewColumnAdded reads columnTypes at
        /// the new column's index, which equals the old ColumnsCount.
        /// </summary>
        protected virtual void AddColumn(string caption, Type type)
        {
            columnDefaultValues.Add("");
            columnTypes.Add(type);
            DoAddColumn(caption);
        }

        protected virtual void AddColumn(string caption, Type type, string defaultValue)
        {
            columnDefaultValues.Add(defaultValue);
            columnTypes.Add(type);
            DoAddColumn(caption);
        }

        /// <summary>
        /// Overwrites the list entries at position rather than inserting, so the column must
        /// already exist, normally from InitializeColumnsCount. Only the header cell is written; no
        /// data cells are created for rows that already exist.
        /// </summary>
        protected virtual void InsertColumn(string caption, Type type, int position, string defaultValue)
        {
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called.");
            columnDefaultValues[position] = defaultValue;
            columnTypes[position] = type;
            DoInsertColumn(caption, position);
        }

        /// <summary>
        /// Affects only cells created after the call; existing cells keep their values.
        /// </summary>
        protected virtual void UpdateColumnDefaultValue(int column, string defaultValue)
        {
            columnDefaultValues[column] = defaultValue;
        }

        /// <summary>
        /// Same as the overload above but with an empty default; an empty default means 0, false,
        /// midnight or an empty string, depending on the column type.
        /// </summary>
        protected virtual void InsertColumn(string caption, Type type, int position)
        {
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called.");
            columnDefaultValues[position] = "";
            columnTypes[position] = type;
            DoInsertColumn(caption, position);
        }


        /// <summary>
        /// Replaces the header cell at row 0 and gives it an info-icon tooltip titled with the
        /// caption.
        /// </summary>
        private void DoInsertColumn(string caption, int position)
        {
            this[0, position] = new ColumnHeader(caption);
            ToolTipText tooltip = new ToolTipText();
            tooltip.ToolTipTitle = caption;
            tooltip.ToolTipIcon = ToolTipIcon.Info;
            tooltip.IsBalloon = false;
            this[0, position].AddController(tooltip);
        }

        /// <summary>
        /// Appends a column at the end, builds its header and tooltip, then NewColumnAdded creates
        /// cells for any data rows that already exist.
        /// </summary>
        private void DoAddColumn(string caption)
        {
            int col = ColumnsCount;
            Columns.Insert(col);
            this[0, col] = new ColumnHeader(caption);
            ToolTipText tooltip = new ToolTipText();
            tooltip.ToolTipTitle = caption;
            tooltip.ToolTipIcon = ToolTipIcon.Info;
            tooltip.IsBalloon = false;
            this[0, col].AddController(tooltip);
            NewColumnAdded(col);
        }

        /// <summary>
        /// Swaps the handler and then applies the language code through the overload below.
        /// </summary>
        public void LanguageChanged(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            LanguageChanged(languageCode);
        }

        /// <summary>
        /// UpdateLanguage runs first so that the subclass can update header captions, which
        /// UpdateColumnTooltips then copies into the tooltip titles.
        /// </summary>
        public void LanguageChanged(string languageCode)
        {
            langHandlerLanguage = languageCode;
            UpdateLanguage();
            UpdateColumnTooltips();
        }

        /// <summary>
        /// Stores the provider, which GetString checks before any LanguageHandler, and then
        /// refreshes captions and tooltips.
        /// </summary>
        public void LanguageChanged(ILanguageProvider langProvider)
        {
            this.langProvider = langProvider;
            UpdateLanguage();
            UpdateColumnTooltips();
        }

        /// <summary>
        /// Adds a new info tooltip to each header, titled with the header's current Value. Any
        /// exception, such as a header with a null Value, is traced and stops the loop at that
        /// column.
        /// </summary>
        private void UpdateColumnTooltips()
        {
            try
            {
                for (int col = 0; col < Columns.Count; col++)
                {
                    string caption = this[0, col].ToolTipText;
                    caption = this[0, col].Value.ToString();
                    ToolTipText tooltip = new ToolTipText();
                    tooltip.ToolTipTitle = caption;
                    tooltip.ToolTipIcon = ToolTipIcon.Info;
                    tooltip.IsBalloon = false;
                    this[0, col].AddController(tooltip);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Uses the provider first, then the handler with the stored group and language, and
        /// returns an empty string when neither is set.
        /// </summary>
        public string GetString(string name)
        {
            if (langProvider != null)
            {
                return langProvider.GetString(name);
            }
            if (langHandler != null)
            {
                return langHandler.GetLanguageString(langHandlerGroupName, name, langHandlerLanguage);
            }
            return "";
        }

        public virtual void SetDatabase(CompetitionDatabase database)
        {
            db = database;
        }

        /// <summary>
        /// Counts data rows only, excluding the header row; for example, RowsCount 4 gives 3.
        /// </summary>
        public int RowCount()
        {
            return RowsCount - 1;
        }

        /// <summary>
        /// Compares case-insensitively after trimming both sides, so " Abc" matches "abc ". Pass
        /// the row being edited as ignoreRow so it does not match itself; any value below 1 skips
        /// no rows, since the scan starts at row 1. Cells with a null Value are not filtered here.
        /// </summary>
        protected virtual bool ValueExists(int column, string val, int ignoreRow)
        {
            string testVal = val.ToLower();
            testVal = testVal.Trim();
            for (int row = 1; row < RowsCount; row++)
            {
                if (ignoreRow != row && this[row, column] != null)
                {
                    string curVal = this[row, column].Value.ToString().ToLower();
                    curVal = curVal.Trim();
                    if (curVal == testVal)
                        return true; //value found.
                }
            }
            return false;
        }

        protected void RemoveRow(int row)
        {
            RemoveRow(row, false);
        }

        /// <summary>
        /// With multipleRemove set, the row is removed without moving focus; RemoveRows sets focus
        /// once afterwards. Otherwise focus is moved before the removal so it never sits on a row
        /// that has gone.
        /// </summary>
        protected void RemoveRow(int row, bool multipleRemove)
        {
            int focusColumn = 0;
            // Keeps the active cell's column so the focus stays in the same column after the row
            // is removed.
            if (Selection.ActivePosition != Position.Empty)
                focusColumn = Selection.ActivePosition.Column;

            if (multipleRemove)
            {
                Rows.Remove(row);
                return;
            }

            int rowCount = Rows.Count;
            // Rows.Count includes the header, so a value above 2 means at least one other data row
            // remains. For example, with Rows.Count 4, removing row 3 (the last) focuses row 2,
            // while removing row 1 focuses index 1.
            if (rowCount > 2)
            {
                if (row == rowCount - 1)
                {
                    Position pos = new Position(row - 1, focusColumn);
                    Focus(row - 1, focusColumn);
                }
                else
                {
                    Position pos = new Position(row, focusColumn);
                    Focus(row, focusColumn);
                }
            }
            else
            {
                // Removing the only data row leaves nothing to focus, so the focus is cleared.
                Selection.Focus(Position.Empty, true);
            }
            Rows.Remove(row);
        }

        /// <summary>
        /// Takes a list of boxed int row indexes. A single entry goes through the ordinary
        /// RemoveRow and then focuses the header cell (0,0).
        /// </summary>
        protected void RemoveRows(ArrayList rows, int focusCol)
        {
            if (rows.Count < 1)
            {
                return;
            }
            if (rows.Count == 1)
            {
                RemoveRow((int) rows[0]);
                Focus(0,0);
                return;
            }
            // Walks the list from its end so that, when the indexes are in ascending order,
            // removing a later row does not shift an earlier row still waiting to be removed.
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                RemoveRow((int) rows[i], true);
            }
            // After a multiple removal, focus goes to the first data row in focusCol if any rows
            // remain, and to the header otherwise.
            if (RowCount() > 0)
            {
                Focus(1,focusCol);
                return;
            }
            Focus(0, 0);
        }

        /// <summary>
        /// Does nothing when no cell is active.
        /// </summary>
        protected void RemoveCurrentRow()
        {
            if (Selection.ActivePosition == Position.Empty)
                return;
            RemoveRow(Selection.ActivePosition.Row);
        }

        protected virtual void InsertRow(int row)
        {
            DoInsertRow(row);
        }

        /// <summary>
        /// The new row goes after the last row, so its index is the old RowsCount; for example,
        /// RowsCount 3 returns 3.
        /// </summary>
        protected virtual int AddRow()
        {
            int row = RowsCount;
            DoInsertRow(row);
            return row;
        }

        /// <summary>
        /// Builds a cell of the new column for every existing data row, using the same type mapping
        /// as DoInsertRow. If any row fails, the error is traced, the column is removed and the
        /// exception is rethrown.
        /// </summary>
        private void NewColumnAdded(int col)
        {
            try
            {
                Type type = (Type) columnTypes[col];
                for (int row = 1; row < Rows.Count; row++)
                {
                    if (type == typeof (string))
                    {
                        AddStringCell(row, col);
                    }
                    else if (type == typeof (Cell))
                    {
                        AddTextCell(row, col);
                    }
                    else if (type == typeof (int))
                    {
                        AddIntCell(row, col);
                    }
                    else if (type == typeof (double))
                    {
                        AddDoubleCell(row, col);
                    }
                    else if (type == typeof (TimeSpan))
                    {
                        AddTimeSpanCell(row, col);
                    }
                    else if ((type == typeof (LongTimeSpan) || type == typeof (ShortTimeSpan)))
                    {
                        AddStringCell(row, col);
                    }
                    else if (type == typeof (bool))
                    {
                        AddBoolCell(row, col);
                    }
                    else if (type == typeof (ComboExclusive))
                    {
                        AddComboCell(row, col, true);
                    }
                    else if (type == typeof (ComboStandard))
                    {
                        AddComboCell(row, col, false);
                    }
                    else if (type == typeof (System.Windows.Forms.Button))
                    {
                        AddButtonCell(row, col);
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    // Runs after the cell exists so the subclass can set limits on the cell or its
                    // editor.
                    SetCellValueBoundaries(row, col);
                    this[row, col].AddController(gridController);
                    // Cells built without an editor are skipped.
                    if (this[row, col].Editor != null)
                        this[row, col].Editor.EnableEdit = !readOnly;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                Columns.Remove(col);
                throw;
            }
        }

        /// <summary>
        /// Inserts the row, then creates one cell per column from columnTypes and focuses the new
        /// row. On any exception the error is traced, the partly built row is removed and the
        /// exception is rethrown, so callers never see half a row.
        /// </summary>
        private void DoInsertRow(int row)
        {
            Rows.Insert(row);
            try
            {
                for (int col = 0; col < ColumnsCount; col++)
                {
                    Type type = (Type) columnTypes[col];
                    if (type == typeof (string))
                    {
                        AddStringCell(row, col);
                    }
                    else if (type == typeof (Cell))
                    {
                        AddTextCell(row, col);
                    }
                    else if (type == typeof (int))
                    {
                        AddIntCell(row, col);
                    }
                    else if (type == typeof (double))
                    {
                        AddDoubleCell(row, col);
                    }
                    else if (type == typeof (TimeSpan))
                    {
                        AddTimeSpanCell(row, col);
                    }
                    else if ((type == typeof (LongTimeSpan) || type == typeof (ShortTimeSpan)))
                    {
                        AddStringCell(row, col);
                    }
                    else if (type == typeof (bool))
                    {
                        AddBoolCell(row, col);
                    }
                    else if (type == typeof (ComboExclusive))
                    {
                        AddComboCell(row, col, true);
                    }
                    else if (type == typeof (ComboStandard))
                    {
                        AddComboCell(row, col, false);
                    }
                    else if (type == typeof (System.Windows.Forms.Button))
                    {
                        AddButtonCell(row, col);
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    SetCellValueBoundaries(row, col);
                    this[row, col].AddController(gridController);
                    if (this[row, col].Editor != null)
                        this[row, col].Editor.EnableEdit = !readOnly;
                }
                SetFocusAfterRowAddition(row);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                Rows.Remove(row);
                throw;
            }
        }

        /// <summary>
        /// Called once for each newly created data cell, so a subclass can set value limits for
        /// that row and column.
        /// </summary>
        protected abstract void SetCellValueBoundaries(int row, int col);

        /// <summary>
        /// Called on every language change, before the header tooltips are rebuilt.
        /// </summary>
        protected abstract void UpdateLanguage();

        /// <summary>
        /// Focuses column 0 of the new row; a failure to focus is traced and does not undo the row.
        /// </summary>
        protected virtual void SetFocusAfterRowAddition(int row)
        {
            try
            {
                Focus(row, 0);
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Read-only display cell: it has no editor and uses the grey shared view.
        /// </summary>
        protected virtual void AddTextCell(int row, int col)
        {
            this[row, col] = new Cell((string) columnDefaultValues[col]);
            this[row, col].View = readonlyView;
        }

        /// <summary>
        /// Each string cell gets its own ObriRioTextBox, whose F4 key starts a search while
        /// editing.
        /// </summary>
        protected virtual void AddStringCell(int row, int col)
        {
            ObriRioTextBox edit = new ObriRioTextBox(this);
            this[row, col] = new Cell((string) columnDefaultValues[col]);
            this[row, col].Editor = edit;
        }

        /// <summary>
        /// An empty default gives 0. Any other default goes through Convert.ToInt32, so non-numeric
        /// text throws, and DoInsertRow then removes the row. For example, "5" gives 5.
        /// </summary>
        protected virtual void AddIntCell(int row, int col)
        {
            string val = (string) columnDefaultValues[col];
            if (val.CompareTo("") == 0)
                this[row, col] = new Cell(0, typeof (Int32));
            else
                this[row, col] = new Cell(Convert.ToInt32(val), typeof (Int32));
            ObriRioIntTextBox edit = new ObriRioIntTextBox(this);
            this[row, col].Editor = edit;
        }

        protected virtual void AddDoubleCell(int row, int col)
        {
            string val = (string) columnDefaultValues[col];
            if (val.CompareTo("") == 0)
                this[row, col] = new Cell(0.0d, typeof (Double));
            else
                this[row, col] = new Cell(Convert.ToDouble(val), typeof (Double));
            this[row, col].Editor = new TextBoxNumeric(typeof (Double));
        }

        /// <summary>
        /// Time columns store a DateTime and are edited with a TimePicker. An empty default becomes
        /// Utilities.NewDateTime(0, 0, 0), and SetValue below calls NewDateTime with hours, minutes
        /// and seconds.
        /// </summary>
        protected virtual void AddTimeSpanCell(int row, int col)
        {
            DateTime dateTimeVal;
            string val = (string) columnDefaultValues[col];

            if (val.CompareTo("") == 0)
            {
                dateTimeVal = Utilities.NewDateTime(0, 0, 0);
                this[row, col] = new Cell(dateTimeVal);
                this[row, col].Editor = new TimePicker();
                return;
            }

            dateTimeVal = Utilities.DateTimeFromString(val);

            this[row, col] = new Cell(dateTimeVal);
            this[row, col].Editor = new TimePicker();
        }

        /// <summary>
        /// A checkbox with no caption; Convert.ToBoolean accepts "True" or "False" in any letter
        /// case and throws on other text.
        /// </summary>
        protected virtual void AddBoolCell(int row, int col)
        {
            string val = (string) columnDefaultValues[col];
            if (val.CompareTo("") == 0)
                this[row, col] = new CheckBox(null, false);
            else
                this[row, col] = new CheckBox(null, Convert.ToBoolean(val));
        }

        /// <summary>
        /// Button cells share buttonView. The Button controller's Executed event reaches
        /// CellButton_Click, which passes the row and column to OnButtonPressed. An empty default
        /// shows a fixed placeholder caption.
        /// </summary>
        protected virtual void AddButtonCell(int row, int col)
        {
            string val = (string) columnDefaultValues[col];
            if (val.CompareTo("") == 0)
                this[row, col] = new Button("' ' '");
            else
                this[row, col] = new Button(val);
            this[row, col].View = buttonView;
            SourceGrid.Cells.Controllers.Button cellButton = new SourceGrid.Cells.Controllers.Button();
            cellButton.Executed += CellButton_Click;
            this[row, col].Controller.AddController(cellButton);
        }


        /// <summary>
        /// The list items come from GetComboValues for this row and column. When exclusive is true,
        /// the editor only accepts values from that list.
        /// </summary>
        protected virtual void AddComboCell(int row, int col, bool exclusive)
        {
            string val = (string) columnDefaultValues[col];
            ComboBox combo = new ComboBox(typeof (string), GetComboValues(row, col), exclusive);
            combo.EditableMode = GetComboEditableMode();
            // Typing appends the rest of the first matching list item.
            combo.Control.AutoCompleteSource = AutoCompleteSource.ListItems;
            combo.Control.AutoCompleteMode = AutoCompleteMode.Append;
            // The drop-down list is 300 pixels wide, independent of the column width.
            combo.Control.DropDownWidth = 300;

            if (val.CompareTo("") == 0)
                this[row, col] = new Cell("", combo);
            else
                this[row, col] = new Cell(val);
        }

        /// <summary>
        /// Rebuilds the combo editor so it shows a fresh GetComboValues list while keeping the old
        /// control's MaxLength. Only ComboStandard and ComboExclusive columns are touched, and
        /// cells with no editor are skipped. Failures are traced and leave the old editor in place.
        /// </summary>
        protected virtual void UpdateComboCell(int row, int col)
        {
            if ((Type) columnTypes[col] == typeof (ComboStandard) || (Type) columnTypes[col] == typeof (ComboExclusive))
            {
                if (this[row, col] == null || this[row, col].Editor == null)
                    return;

                ComboBox combo;
                // Read before the editor is replaced, because the old control carries the length
                // limit.
                int maxLength = ((System.Windows.Forms.ComboBox) ((ComboBox) this[row, col].Editor).Control).MaxLength;
                try
                {
                    if ((Type) columnTypes[col] == typeof (ComboStandard))
                    {
                        combo = new ComboBox(typeof (string), GetComboValues(row, col), false);
                        combo.EditableMode = GetComboEditableMode();
                        combo.Control.MaxLength = maxLength;
                    }
                    else
                    {
                        combo = new ComboBox(typeof (string), GetComboValues(row, col), true);
                        combo.Control.MaxLength = maxLength;
                        combo.EditableMode = GetComboEditableMode();
                    }
                    combo.Control.AutoCompleteSource = AutoCompleteSource.ListItems;
                    combo.Control.AutoCompleteMode = AutoCompleteMode.Append;
                    this[row, col].Editor = combo;
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                }
            }
        }

        /// <summary>
        /// By default a single click opens the combo for editing; subclasses can override this.
        /// </summary>
        protected virtual EditableMode GetComboEditableMode()
        {
            return EditableMode.SingleClick;
        }

        /// <summary>
        /// Refreshes the lists of every combo cell, for example after the data behind
        /// GetComboValues has changed.
        /// </summary>
        protected virtual void UpdateComboCells()
        {
            for (int row = 1; row < RowsCount; row++)
            {
                for (int col = 0; col < ColumnsCount; col++)
                {
                    UpdateComboCell(row, col);
                }
            }
        }

        /// <summary>
        /// Same refresh as above, limited to one column.
        /// </summary>
        protected virtual void UpdateComboCells(int col)
        {
            for (int row = 1; row < RowsCount; row++)
            {
                UpdateComboCell(row, col);
            }
        }

        /// <summary>
        /// Default list with one empty entry; subclasses return the real items for the row and
        /// column.
        /// </summary>
        protected virtual object[] GetComboValues(int row, int col)
        {
            string[] vals = new string[1];
            vals[0] = "";
            return vals;
        }

        /// <summary>
        /// FixedRows 1 keeps the header row in place when the grid scrolls.
        /// </summary>
        protected virtual void SetGridStyle()
        {
            FixedRows = 1;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Only hours, minutes and seconds are used, so whole days are dropped; for example,
        /// 1.02:03:04 is stored as 02:03:04. Throws unless the column type is TimeSpan. A
        /// non-nullable TimeSpan argument selects this overload.
        /// </summary>
        protected virtual void SetValue(int row, int col, TimeSpan val)
        {
            DateTime valDateTime = Utilities.NewDateTime(val.Hours, val.Minutes, val.Seconds);
            if ((Type) columnTypes[col] == typeof (TimeSpan))
                this[row, col].Value = valDateTime;
            else
                throw new Exception("Column not of TimeSpan type");
        }

        /// <summary>
        /// For LongTimeSpan and ShortTimeSpan columns, the value is stored as text from
        /// Utilities.GetTimeFromTimeSpan; any other column type throws.
        /// </summary>
        protected virtual void SetValue(int row, int col, TimeSpan? val)
        {
            if ((Type) columnTypes[col] == typeof (LongTimeSpan) || (Type) columnTypes[col] == typeof (ShortTimeSpan))
                this[row, col].Value = Utilities.GetTimeFromTimeSpan(val, true);
            else
                throw new Exception("Column not of TimeSpan type");
        }

        /// <summary>
        /// Passing true also drops the database reference before the rows are cleared.
        /// </summary>
        public virtual void ClearGrid(bool nullDatabase)
        {
            if (nullDatabase)
                db = null;
            ClearGrid();
        }

        /// <summary>
        /// Removes every data row and keeps the header row. Any exception from the removal is
        /// swallowed without a trace.
        /// </summary>
        public virtual void ClearGrid()
        {
            try
            {
                currentRow = -1;
                if (RowsCount > 1)
                    Rows.RemoveRange(1, RowsCount-1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Attaches a string to the row's Tag. Any index from 0 to Rows.Count - 1 is accepted,
        /// including the header row; any other index throws.
        /// </summary>
        public void SetItemData(int row, string val)
        {
            if (row >= Rows.Count || row < 0)
                throw new Exception("Invalid row");
            Rows[row].Tag = val;
        }

        /// <summary>
        /// Returns an empty string for a row with no data; the index check matches SetItemData.
        /// </summary>
        public string GetItemData(int row)
        {
            if (row >= Rows.Count || row < 0)
                throw new Exception("Invalid row");
            if (Rows[row].Tag == null)
                return "";
            return (string) Rows[row].Tag;
        }

        /// <summary>
        /// Focuses the first cell of the first data row; does nothing when the grid has no data
        /// rows.
        /// </summary>
        public void SelectFirst()
        {
            if (RowCount() > 0)
            {
                Focus(1, 0);
            }
        }

        public virtual void SetFocus()
        {
            Focus();
        }

        /// <summary>
        /// Moves the focus through the grid's selection and resets the selection. Errors, such as
        /// an index outside the grid, are traced instead of thrown.
        /// </summary>
        protected virtual void Focus(int row, int col)
        {
            int rowCount = RowsCount;
            int colCount = ColumnsCount;
            Position pos = new Position(row, col);
            try
            {
                Selection.Focus(new Position(row, col), true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// The button controller passes the clicked cell's CellContext as sender, which gives the
        /// row and column.
        /// </summary>
        private void CellButton_Click(object sender, EventArgs e)
        {
            CellContext cell = (CellContext) sender;
            OnButtonPressed(cell.Position.Row, cell.Position.Column);
        }

        /// <summary>
        /// SourceGrid's EndEdit takes a cancel flag, so passing true commits the edited value and
        /// passing false discards it. Errors, such as a cell with no editor, are traced.
        /// </summary>
        private void EndEdit(bool setCurrentValue)
        {
            try
            {
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(!setCurrentValue);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Builds text such as "MyGrid::Load() : message" from the runtime type, the method name
        /// and the exception message, and sends it to the log provider. Without a provider, only a
        /// trace line is written.
        /// </summary>
        protected virtual void Log(string method, Exception e)
        {
            Type type = GetType();
            if (logProvider != null)
            {
                string logstr = type.ToString() + "::" + method + "() ";
                if (e != null)
                    logstr += ": " + e.Message;
                logProvider.FireLog(logstr);
            }
            else
                ErrorHandler.Trace(type.ToString() + " ILogProvider null");
        }

        /// <summary>
        /// Runs inside Construct, after the header row exists and before ConstructionFinished.
        /// </summary>
        protected abstract void InitializeColumns();

        /// <summary>
        /// A column of width 0 is treated as hidden and refuses focus, so keyboard movement passes
        /// over it.
        /// </summary>
        private bool OnFocusEntering(CellContext sender)
        {
            if (Columns[sender.Position.Column].Width == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only bool columns are handled here, because a checkbox changes its value without the
        /// edit start that records currentValue. The previous value is rebuilt as the opposite of
        /// the new one before the edit-end checks run.
        /// </summary>
        private void OnValueChanged(int row, int col)
        {
            if (noEvent)
                return;
            if ((Type) columnTypes[col] == typeof (bool))
            {
                bool val = (bool) this[row, col].Value;
                currentValue = Convert.ToString(!val);
                OnEditEnded(row, col, Convert.ToString(val));
            }
        }

        /// <summary>
        /// Returns false when the controller should reopen the editor. OnCellEditEnded always runs
        /// first, and a value equal to the text at edit start returns true at once. Otherwise
        /// time-text columns are checked, then OnCellValueChanged decides; if it rejects the value,
        /// the cell is restored from currentValue according to the column type.
        /// </summary>
        private bool OnEditEnded(int row, int col, string val)
        {
            OnCellEditEnded(row, col);
            if (currentValue.CompareTo(val) != 0)
            {
                Type type = (Type) columnTypes[col];
                if (type == typeof (LongTimeSpan) || type == typeof (ShortTimeSpan))
                {
                    TimeSpan ts;
                    // Empty or whitespace-only text passes, so a time-text cell can be cleared.
                    // Other text that does not parse in the column's long or short format is
                    // restored, and editing reopens.
                    if (!string.IsNullOrWhiteSpace(val) && !Utilities.GetTimeFromShortString(val, type == typeof (LongTimeSpan), out ts))
                    {
                        this[row, col].Value = currentValue;
                        return false;
                    }
                }
                if (!OnCellValueChanged(row, col))
                {
                    // Reached only after the subclass has rejected the change.
                    if (col >= columnTypes.Count)
                        throw new Exception("Invalid column");
                    if (type == typeof (string))
                    {
                        this[row, col].Value = currentValue;
                    }
                    else if (type == typeof (int))
                    {
                        this[row, col].Value = Convert.ToInt32(currentValue);
                    }
                    else if (type == typeof (double))
                    {
                        this[row, col].Value = Convert.ToDouble(currentValue);
                    }
                    else if (type == typeof (TimeSpan))
                    {
                        // currentValue holds the old DateTime as text. Everything before the first
                        // space, normally the date, is removed before parsing, so only the time
                        // part is restored.
                        DateTime result = Utilities.DateTimeFromString(currentValue.Substring(currentValue.IndexOf(" ")));
                        this[row, col].Value = result;
                    }
                    else if (type == typeof (LongTimeSpan) || type == typeof (ShortTimeSpan))
                    {
                        this[row, col].Value = currentValue;
                    }
                    else if (type == typeof (bool))
                    {
                        // noEvent stops the restore from re-entering OnValueChanged and running
                        // these checks again.
                        noEvent = true;
                        this[row, col].Value = Convert.ToBoolean(currentValue);
                        noEvent = false;
                    }
                    else if (type == typeof (ComboExclusive))
                    {
                        this[row, col].Value = currentValue;
                        return true;
                    }
                    else if (type == typeof (ComboStandard))
                    {
                        this[row, col].Value = currentValue;
                        return true;
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    // Restored values of other types reopen the editor.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the cell's text as it was before editing, which OnEditEnded compares against and
        /// restores from.
        /// </summary>
        private void OnEditStarted(int row, int col, string val)
        {
            currentValue = val;
            OnCellEditStarted(row, col);
        }

        /// <summary>
        /// Reports only row changes; moving between cells of the same row does nothing. When
        /// noCellChange is set, changes are ignored.
        /// </summary>
        private void OnCellChanged(object sender, EventArgs e)
        {
            if (noCellChange)
                return;

            if (Selection.ActivePosition == Position.Empty)
                return;

            Position currentPos = Selection.ActivePosition;
            if (currentPos.Row != currentRow)
            {
                currentRow = Selection.ActivePosition.Row;
                OnRowChanged(currentRow);
            }
        }

        /// <summary>
        /// Forwards to the overridable hook. Result 1 makes the caller end the edit; with Tab,
        /// result 0 lets normal Tab handling continue.
        /// </summary>
        private int SearchKeyPressed(int row, int col, string val, bool isEditing, bool tabPressed)
        {
            return OnSearchKeyPressed(row, col, val, isEditing, tabPressed);
        }

        private void CtrlUpKeyPressed()
        {
            OnCtrlUpKeyPressed();
        }

        private void CtrlDownKeyPressed()
        {
            OnCtrlDownKeyPressed();
        }

        private void EnterKeyPressed(int row, int col)
        {
            OnEnterKeyPressed(row, col);
        }

        /// <summary>
        /// Runs before the default Down handling. A row is added only when the active row is the
        /// last one, for example row 4 when RowsCount is 5, and CanAddRow allows it.
        /// </summary>
        private void DownArrowPressed()
        {
            if (addRowWithDownArrow)
            {
                if (Selection.ActivePosition.Row == RowsCount - 1 && CanAddRow())
                {
                    AddRowRequested();
                }
            }
        }

        public Position GetFocusPosition()
        {
            return Selection.ActivePosition;
        }

        /// <summary>
        /// Returns 0 if reading the active row throws.
        /// </summary>
        public int GetSelectedRow()
        {
            int result;
            try
            {
                result = Selection.ActivePosition.Row;
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Checked before a Down-arrow row addition; the default always allows it.
        /// </summary>
        protected virtual bool CanAddRow()
        {
            return true;
        }

        /// <summary>
        /// The default appends a row, which DoInsertRow then focuses.
        /// </summary>
        protected virtual void AddRowRequested()
        {
            AddRow();
        }

        protected virtual void OnButtonPressed(int row, int col)
        {
        }

        protected virtual void OnCellEditEnded(int row, int col)
        {
        }

        protected virtual void OnCellEditStarted(int row, int col)
        {
        }

        /// <summary>
        /// Returning false rejects the edit; OnEditEnded then restores the old value and may reopen
        /// the editor. The default accepts every change.
        /// </summary>
        protected virtual bool OnCellValueChanged(int row, int col)
        {
            return true;
        }

        /// <summary>
        /// Receives the new row index after the selection has moved to a different row.
        /// </summary>
        protected virtual void OnRowChanged(int currentRow)
        {
        }

        /// <summary>
        /// The default result 0 means no search was handled.
        /// </summary>
        protected virtual int OnSearchKeyPressed(int row, int col, string val, bool isEditing, bool tabPressed)
        {
            return 0;
        }

        protected virtual void OnCtrlUpKeyPressed()
        {
        }

        protected virtual void OnCtrlDownKeyPressed()
        {
        }

        protected virtual void OnEnterKeyPressed(int row, int col)
        {
        }

        /// <summary>
        /// Indexed by column: each entry is the Type that selects the cell kind built for that
        /// column.
        /// </summary>
        private ArrayList columnTypes;
        /// <summary>
        /// Indexed by column, like columnTypes: each entry is a string default, where an empty
        /// string means a type-specific zero value.
        /// </summary>
        private ArrayList columnDefaultValues;
        /// <summary>
        /// Text of the cell being edited, captured at edit start or rebuilt for checkboxes, and
        /// used to restore a rejected value.
        /// </summary>
        private string currentValue;
        protected Control parentControl;
        protected CompetitionDatabase db;
        private ObriRioGridController gridController;
        protected LanguageHandler langHandler;
        private string langHandlerGroupName;
        protected string langHandlerLanguage;
        private bool noCellChange;
        /// <summary>
        /// Set while OnEditEnded writes a bool back, so the resulting value change is ignored.
        /// </summary>
        private bool noEvent;
        private SourceGrid.Cells.Views.Button buttonView;
        private SourceGrid.Cells.Views.Cell readonlyView;
        private bool addRowWithDownArrow;
        private bool tabSearch;
        protected ILogProvider logProvider;
        protected ILanguageProvider langProvider;
        private SourceGrid.Cells.Views.Cell defaultView;
        private bool readOnly;
        private bool allowSort;

        #region Nested type: ObriRioGridController

        /// <summary>
        /// Attached to every data cell. It turns SourceGrid's cell events into calls on the owning
        /// grid, which keeps currentValue and the hook order consistent for all cells.
        /// </summary>
        private class ObriRioGridController : ControllerBase
        {
            public ObriRioGridController(ObriRioGrid parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            #region Overrides of ControllerBase

            /// <summary>
            /// Cancels focus on hidden (zero-width) columns; otherwise the default handling runs.
            /// </summary>
            public override void OnFocusEntering(CellContext sender, CancelEventArgs e)
            {
                if (!parentGrid.OnFocusEntering(sender))
                {
                    e.Cancel = true;
                    return;
                }
                base.OnFocusEntering(sender, e);
            }

            /// <summary>
            /// Reads the focused cell's value after the editor has closed and passes it to the
            /// grid. If the grid rejects the value, editing restarts on the same cell.
            /// </summary>
            public override void OnEditEnded(CellContext sender, EventArgs e)
            {
                string currentValue = "";
                Position pos = parentGrid.GetFocusPosition();
                if (pos == Position.Empty)
                {
                    base.OnEditEnded(sender, e);
                    return;
                }
                if (parentGrid[pos.Row, pos.Column].Value != null)
                    currentValue = parentGrid[pos.Row, pos.Column].Value.ToString();
                base.OnEditEnded(sender, e);
                if (!parentGrid.OnEditEnded(pos.Row, pos.Column, currentValue))
                {
                    sender.StartEdit();
                }
            }

            /// <summary>
            /// Captures the focused cell's text before the editor opens, with a null value treated
            /// as an empty string, and passes it to the grid as currentValue.
            /// </summary>
            public override void OnEditStarting(CellContext sender, CancelEventArgs e)
            {
                string currentValue = "";
                Position pos = parentGrid.GetFocusPosition();
                if (pos == Position.Empty)
                {
                    base.OnEditStarting(sender, e);
                    return;
                }
                if (parentGrid[pos.Row, pos.Column].Value != null)
                    currentValue = parentGrid[pos.Row, pos.Column].Value.ToString();
                base.OnEditStarting(sender, e);
                parentGrid.OnEditStarted(pos.Row, pos.Column, currentValue);
            }

            /// <summary>
            /// Space opens the editor, Return outside editing calls the Enter hook, and F4 or Tab
            /// without modifiers runs a search. Ctrl+Up and Ctrl+Down call their own hooks, plain
            /// Down may add a row, and F5 ends editing. Any exception marks the key as handled and
            /// ends editing.
            /// </summary>
            public override void OnKeyDown(CellContext sender, KeyEventArgs e)
            {
                try
                {
                    if (e.KeyCode == Keys.Space)
                    {
                        if (!sender.IsEditing())
                        {
                            sender.StartEdit();
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if (e.KeyCode == Keys.Return)
                    {
                        if (!sender.IsEditing())
                        {
                            parentGrid.EnterKeyPressed(sender.Position.Row, sender.Position.Column);
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if (((e.KeyCode == Keys.F4) || (e.KeyCode == Keys.Tab)) &&
                             (!e.Alt && !e.Control && !e.Shift))
                    {
                        Position pos = parentGrid.GetFocusPosition();
                        if (pos == Position.Empty)
                        {
                            base.OnKeyDown(sender, e);
                            return;
                        }

                        bool tabPressed = false;
                        if (e.KeyCode==Keys.Tab)
                        {
                            tabPressed = true;
                            if (!(parentGrid.TabSearch && sender.IsEditing() && sender.Cell.Editor.GetType() != typeof (ComboBox))) //special case for combo box....since a combo box uses a tab key press to traverse its fields.
                            {
                                base.OnKeyDown(sender, e);
                                return;
                            }
                        }

                        string val = "";
                        // While editing, the editor's uncommitted text is searched rather than the
                        // stored cell value.
                        if (sender.IsEditing())
                            val = parentGrid[pos.Row, pos.Column].Editor.GetEditedValue().ToString();
                        else if (parentGrid[pos.Row, pos.Column].Value != null)
                            val = parentGrid[pos.Row, pos.Column].Value.ToString();

                        int searchRes =
                            parentGrid.SearchKeyPressed(pos.Row, pos.Column, val, false, tabPressed);
                        e.Handled = true;

                        // For Tab, result 0 hands the key back to normal processing, and result 1
                        // commits the edit. F4 stays handled whatever the result.
                        if (tabPressed && searchRes == 0)
                        {
                            e.Handled = false;
                            base.OnKeyDown(sender, e);
                        }
                        else if (tabPressed && searchRes == 1)
                            {
                                parentGrid.EndEdit(true);
                            }

                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        // ModifierKeys reflects the keys held right now; equality means Control
                        // alone, so Ctrl+Shift+Up falls through to the default handling.
                        if (ModifierKeys == Keys.Control)
                        {
                            parentGrid.CtrlUpKeyPressed();
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        if (ModifierKeys == Keys.Control)
                        {
                            parentGrid.CtrlDownKeyPressed();
                            e.Handled = true;
                        }
                        else
                        {
                            parentGrid.DownArrowPressed();
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if (e.KeyCode == Keys.F5) //end editing
                    {
                        // CellContext.EndEdit takes a cancel flag, so F5 closes the editor and
                        // discards the text typed so far.
                        sender.EndEdit(true);
                        base.OnKeyDown(sender, e);
                    }
                    else
                    {
                        base.OnKeyDown(sender, e);
                    }
                }
                catch
                {
                    e.Handled = true;
                    sender.EndEdit(true);
                }
            }

            public override void OnKeyUp(CellContext sender, KeyEventArgs e)
            {
                base.OnKeyUp(sender, e);
            }

            /// <summary>
            /// Forwards using the focused cell's position rather than the sender's, which matches
            /// when a checkbox is clicked in the focused cell.
            /// </summary>
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);
                Position pos = parentGrid.GetFocusPosition();
                if (pos != Position.Empty)
                {
                    parentGrid.OnValueChanged(pos.Row, pos.Column);
                }
            }

            #endregion

            private readonly ObriRioGrid parentGrid;
        }

        #endregion

        #region Nested type: ObriRioTextBox

        /// <summary>
        /// String editor that lets F4 start a search while the text is being edited.
        /// </summary>
        private class ObriRioTextBox : TextBox
        {
            #region KeyUp Event Handler

            private void OnKeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.F4 && (!e.Alt && !e.Control && !e.Shift))
                {
                    string val = "";
                    // The control's value is read as a string, and a null value becomes an empty
                    // string.
                    if (Control.Value != null)
                        val = (string) Control.Value;

                    Position pos = parentGrid.GetFocusPosition();
                    // Passes isEditing true. A result of 1 cancels the edit, discarding the typed
                    // text, unlike the int editor, which commits.
                    int searchRes = parentGrid.SearchKeyPressed(pos.Row, pos.Column, val, true, false);
                    if (searchRes == 1)
                    {
                        parentGrid.EndEdit(false);
                    }
                    e.Handled = true;
                }
            }

            #endregion

            public ObriRioTextBox(ObriRioGrid parentGrid)
                : base(typeof (String))
            {
                this.parentGrid = parentGrid;
                Control.KeyUp += OnKeyUp;
            }

            private readonly ObriRioGrid parentGrid;
        }

        #endregion

        #region Nested type: ObriRioIntTextBox

        /// <summary>
        /// Integer editor that accepts only digits and control characters while typing, commits 0
        /// when left blank on Enter or Tab, and lets F4 start a search.
        /// </summary>
        private class ObriRioIntTextBox : TextBoxNumeric
        {
            /// <summary>
            /// A blank integer field is set to "0" and committed, so an empty string never reaches
            /// Int32 conversion.
            /// </summary>
            private void TabOrEnterPressed()
            {
                if (IsEditing && Control.Text == "")
                {
                    Control.Text = "0";
                    parentGrid.EndEdit(true);
                }
            }

            #region KeyUp Event Handler

            private void OnKeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.F4 && (!e.Alt && !e.Control && !e.Shift))
                {
                    string val = Control.Text;

                    Position pos = parentGrid.GetFocusPosition();
                    // A result of 1 commits the typed number.
                    int searchRes = parentGrid.SearchKeyPressed(pos.Row, pos.Column, val, true, false);
                    if (searchRes == 1)
                    {
                        parentGrid.EndEdit(true);
                    }
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                {
                    TabOrEnterPressed();
                }
                else if (!(Char.IsDigit((char) e.KeyCode) || Char.IsControl((char) e.KeyCode)))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            #endregion

            /// <summary>
            /// Only digits and control characters such as Backspace reach the text box, so a minus
            /// sign or decimal point cannot be typed. Any error is traced and the key is dropped.
            /// </summary>
            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                try
                {
                    if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
                    {
                        base.OnKeyPress(e);
                        return;
                    }
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Registers the key-up handler on the editor's own control, which receives keys while
            /// the cell is being edited.
            /// </summary>
            public ObriRioIntTextBox(ObriRioGrid parentGrid)
                : base(typeof (Int32))
            {
                this.parentGrid = parentGrid;
                Control.KeyUp += OnKeyUp;
            }

            private readonly ObriRioGrid parentGrid;
        }

        #endregion
    }
}
