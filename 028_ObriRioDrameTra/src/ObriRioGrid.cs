/*
 * Provides an abstract SourceGrid grid whose derived classes declare typed columns and react to
 * edits through virtual hooks. Row 0 holds the column headers. The parallel lists columnTypes and
 * columnDefaultValues describe each column, and DoInsertRow or NewColumnAdded build every body
 * cell from them and attach the shared ObriRioGridController. That controller passes focus, key
 * and edit events to private grid methods. An edit start stores the cell's text in currentValue;
 * an edit end compares against it, asks OnCellValueChanged, and writes the old value back if the
 * hook refuses. The constructor runs InitializeColumns and then ConstructionFinished, so all
 * column setup happens while the grid is being built.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Text;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.DataModels;
using SourceGrid.Cells.Editors;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using System.Collections.Generic;
using DevAge.Windows.Forms;
using Microsoft.Win32;

namespace ObriRio.DrameTra
{
    public abstract partial class ObriRioGrid : SourceGrid.Grid
    {
        // class:	ObriRioGridController
        //
        // purpose:	This class gets called when when events happen in the parent class.
        // 
        private class ObriRioGridController : ControllerBase
        {
            /// <summary>
            /// One controller instance is attached to every body cell. It keeps the grid so each
            /// event can reach the grid's private handlers. Most handlers find the cell through the
            /// grid's active position rather than through sender.Position.
            /// </summary>
            private ObriRioGrid parentGrid;

            public ObriRioGridController(ObriRioGrid parentGrid) : base()
            {
                this.parentGrid = parentGrid;
            }

            /// <summary>
            /// Refusing here cancels the focus move; the grid refuses for columns whose width is 0.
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

            public override void OnEditEnded(CellContext sender, EventArgs e)
            {
                // The cell value is read into a string before the base handler runs, with an empty
                // string standing for a null value.
                string curValue = "";
                Position current = parentGrid.GetFocusPosition();
                // Without an active position there is no cell to compare, so only the base
                // behaviour runs.
                if (current == Position.Empty)
                {
                    base.OnEditEnded(sender, e);
                    return;
                }
                if (parentGrid[current.Row, current.Column].Value != null)
                {
                    curValue = parentGrid[current.Row, current.Column].Value.ToString();
                }
                base.OnEditEnded(sender, e);

                // A false result means the value was rejected or a time string failed to parse and
                // the old value was restored. Restarting the edit keeps the user in that cell.
                if (!parentGrid.OnEditEnded(current.Row, current.Column, curValue))
                {
                    sender.StartEdit();
                }
            }

            /// <summary>
            /// Captures the cell's text before editing begins; the grid keeps it as currentValue,
            /// which OnEditEnded later compares with the edited result.
            /// </summary>
            public override void OnEditStarting(CellContext sender, CancelEventArgs e)
            {
                string curValue = "";
                Position current = parentGrid.GetFocusPosition();
                if (current == Position.Empty)
                {
                    base.OnEditStarting(sender, e);
                    return;
                }
                if (parentGrid[current.Row, current.Column].Value != null)
                {
                    curValue = parentGrid[current.Row, current.Column].Value.ToString();
                }
                base.OnEditStarting(sender, e);

                parentGrid.OnEditStarted(current.Row, current.Column, curValue);
            }

            /// <summary>
            /// Space opens the editor and Enter outside an edit goes to OnEnterKeyPressed. F4 or
            /// Tab without modifiers may run a search, and Ctrl+Up and Ctrl+Down go to their hooks.
            /// Plain Down may add a row, F5 ends the edit, and any other key takes SourceGrid's
            /// default path.
            /// </summary>
            public override void OnKeyDown(CellContext sender, KeyEventArgs e)
            {
                try
                {
                    // Outside an edit, Space starts editing and is consumed. Inside an edit it is
                    // passed on, so the editor receives the space character.
                    if (e.KeyCode == Keys.Space)
                    {
                        if (sender.IsEditing() == false)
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
                        // Outside an edit, Enter is handed to the grid's hook and consumed. During
                        // an edit the base handler gets it, so Enter still ends the edit in the
                        // usual way.
                        if (sender.IsEditing() == false)
                        {
                            parentGrid.EnterKeyPressed(sender.Position.Row, sender.Position.Column);
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if ((e.KeyCode == Keys.F4 || e.KeyCode == Keys.Tab) &&
                                !e.Alt && !e.Control && !e.Shift)
                    {
                        // F4 and Tab only reach this branch without Alt, Ctrl or Shift, so
                        // Shift+Tab keeps its normal backward move.
                        Position current = parentGrid.GetFocusPosition();
                        if (current == Position.Empty)
                        {
                            base.OnKeyDown(sender, e);
                            return;
                        }

                        bool tabPressed = false;
                        
                        if (e.KeyCode == Keys.Tab)
                        {
                            tabPressed = true;

                            // Tab runs a search only when TabSearch is on, the cell is being
                            // edited and its editor is not a combo box. In every other case Tab
                            // keeps its ordinary move to the next cell.
                            if (!parentGrid.TabSearch || !sender.IsEditing() ||
                                sender.Cell.Editor.GetType() == typeof(SourceGrid.Cells.Editors.ComboBox))
                            {
                                base.OnKeyDown(sender, e);
                                return;
                            }
                        }
                        
                        string curValue = "";

                        // While editing, the editor's pending value is used because the cell's own
                        // value is not yet updated. Otherwise the stored value is read, with an
                        // empty string for null.
                        if (sender.IsEditing())
                        {
                            curValue = parentGrid[current.Row, current.Column].Editor.GetEditedValue().ToString();
                        }
                        else
                        {
                            if (parentGrid[current.Row, current.Column].Value != null)
                            {
                                curValue = parentGrid[current.Row, current.Column].Value.ToString();
                            }
                        }
                        // For Tab, the search result decides what follows: 0 lets Tab through as a
                        // normal move, 1 commits the edit and keeps focus, and any other value,
                        // such as 2, leaves the key consumed. F4 is consumed whatever the result.
                        int val = parentGrid.SearchKeyPressed(current.Row, current.Column, curValue, false, tabPressed);
                        e.Handled = true;
                        if (tabPressed && val == 0)
                        {
                            // search canceled
                            e.Handled = false;
                            base.OnKeyDown(sender, e);
                        }
                        else if (tabPressed && val == 1)
                        {
                            // edit hit
                            parentGrid.EndEdit(true);
                        }
                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        // ModifierKeys must equal Control exactly, so Ctrl+Shift+Up falls through
                        // to the default handling.
                        if (Control.ModifierKeys == Keys.Control)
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
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            parentGrid.CtrlDownKeyPressed();
                            e.Handled = true;
                        }
                        else
                        {
                            // DownArrowPressed runs before the base handler moves the selection,
                            // so its last-row test sees the row where Down was pressed.
                            parentGrid.DownArrowPressed();
                            base.OnKeyDown(sender, e);
                        }
                    }
                    else if (e.KeyCode == Keys.F5)
                    {
                        // The argument of the cell context's EndEdit is a cancel flag, so true
                        // drops typed text before F5 goes on to the base handler.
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
                    // Any exception from the branches above is swallowed: the key is consumed and
                    // the current edit cancelled.
                    e.Handled = true;
                    sender.EndEdit(true);
                }
            }

            public override void OnKeyUp(CellContext sender, KeyEventArgs e)
            {
                base.OnKeyUp(sender, e);
            }

            /// <summary>
            /// Only the focused cell is reported. The grid acts on it only for bool columns,
            /// because a checkbox toggle changes the value without an edit start.
            /// </summary>
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);
                Position current = parentGrid.GetFocusPosition();
                if (current != Position.Empty)
                {
                    parentGrid.OnValueChanged(current.Row, current.Column);
                }
            }
        }

        // class: ObriRioTextBox
        //
        // purpose: Classes used as editors in grid. 
        //
        private class ObriRioTextBox : SourceGrid.Cells.Editors.TextBox
        {
            /// <summary>
            /// Grid that receives the F4 search request raised inside this editor.
            /// </summary>
            private ObriRioGrid parentGrid;

            /// <summary>
            /// Handles F4 pressed inside the open text editor. It passes the editor's current text
            /// to the search with isEditing true and tabPressed false.
            /// </summary>
            private void OnKeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.F4 &&
                                !e.Alt && !e.Control && !e.Shift)
                {
                    string curValue = "";
                    if (Control.Value != null)
                    {
                        curValue = (string)Control.Value;
                    }
                    Position current = parentGrid.GetFocusPosition();
                    // A result of 1 calls the grid's EndEdit(false), which cancels the edit, so
                    // the typed search text is not written back to the cell.
                    if (parentGrid.SearchKeyPressed(current.Row, current.Column, curValue, true, false) == 1)
                    {
                        // edit hit
                        parentGrid.EndEdit(false);
                    }
                    e.Handled = true;
                }
            }

            /// <summary>
            /// The editor is typed for string values. Each string cell gets its own instance, with
            /// its own KeyUp subscription on the control.
            /// </summary>
            public ObriRioTextBox(ObriRioGrid parentGrid) : base(typeof(string))
            {
                this.parentGrid = parentGrid;
                Control.KeyUp += new KeyEventHandler(OnKeyUp);
            }
        }

        // class:	ObriRioIntTextBox
        //
        // purpose: Classes used as editors in grid. 
        //
        private class ObriRioIntTextBox : TextBoxNumeric
        {
            /// <summary>
            /// Grid that receives search requests and the commit of a cleared value.
            /// </summary>
            private ObriRioGrid parentGrid;

            /// <summary>
            /// A cleared numeric box becomes "0" and is committed, so Enter or Tab on an emptied
            /// cell stores 0 rather than an empty value.
            /// </summary>
            private void TabOrEnterPressed()
            {
                if (IsEditing)
                {
                    if (Control.Text == "")
                    {
                        Control.Text = "0";
                        parentGrid.EndEdit(true);
                    }
                }
            }

            private void OnKeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.F4 &&
                        !e.Alt && !e.Control && !e.Shift)
                {
                    // F4 searches with the raw text. On result 1 this editor commits with
                    // EndEdit(true), whereas the string editor cancels.
                    string curValue = Control.Text;
                    Position current = parentGrid.GetFocusPosition();
                    if (parentGrid.SearchKeyPressed(current.Row, current.Column, curValue, true, false) == 1)
                    {
                        // edit hit
                        parentGrid.EndEdit(true);
                    }
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                {
                    TabOrEnterPressed();
                }
                else if (!Char.IsDigit(Convert.ToChar(e.KeyCode)) && !Char.IsControl(Convert.ToChar(e.KeyCode)))
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                try
                {
                    // Only digits and control characters such as Backspace reach the text box, so
                    // '-' or '.' cannot be typed and typed values stay whole non-negative numbers.
                    if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
                    {
                        base.OnKeyPress(e);
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the base handling is traced and the character is dropped.
                    ErrorHandler.Trace( ex );
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Typed for int values. The KeyUp subscription adds F4 search and the empty-to-zero
            /// rule on Enter or Tab.
            /// </summary>
            public ObriRioIntTextBox(ObriRioGrid parentGrid) : base(typeof(int))
            {
                this.parentGrid = parentGrid;
                Control.KeyUp += new KeyEventHandler(OnKeyUp);
            }
        }
        
        /// <summary>
        /// Type of each column, parallel to Columns: entry i decides how cells of column i are
        /// built and how a rejected value is restored. AddColumn, InitializeColumnsCount and
        /// InsertColumn must keep it in step with the grid's columns.
        /// </summary>
        private ArrayList columnTypes;
        /// <summary>
        /// Default text of each column, parsed by the Add…Cell methods. An empty string selects the
        /// type's own default: 0, 0.0, a zero time, false, a blank combo, or the fixed button
        /// caption.
        /// </summary>
        private ArrayList columnDefaultValues;

        protected Control parentControl;
        /// <summary>
        /// Last row reported through OnRowChanged. -1 means none, so the first selection always
        /// raises the hook.
        /// </summary>
        private int currentRow = -1;
        protected CompetitionDatabase db;

        /// <summary>
        /// Holds the cell text captured at edit start, or the opposite of a new checkbox value.
        /// OnEditEnded compares with it and writes it back when a change is refused.
        /// </summary>
        private string currentValue;
        private ObriRioGridController gridController;
        protected LanguageHandler langHandler;
        private string langHandlerGroupName;
        protected string langHandlerLanguage;

        /// <summary>
        /// All three colours are semi-transparent (alpha 60, 80 and 50 out of 255), so the tint
        /// lets cell content show through.
        /// </summary>
        private Color focusBackColor = Color.FromArgb(60, Color.LightBlue);
        private Color unfocusColor = Color.FromArgb(80, Color.Silver);
        private Color selectionColor = Color.FromArgb(50, Color.Blue);

        /// <summary>
        /// When set, selection changes neither update currentRow nor raise OnRowChanged.
        /// </summary>
        private bool noCellChange;

        /// <summary>
        /// Set while a refused checkbox value is being restored, so the resulting value-change
        /// event is not handled a second time.
        /// </summary>
        private bool noEvent;

        /// <summary>
        /// These view objects are shared by every cell of their kind, so changing one restyles all
        /// such cells.
        /// </summary>
        private SourceGrid.Cells.Views.Button buttonView;
        private SourceGrid.Cells.Views.Cell readonlyView;

        /// <summary>
        /// When true, pressing Down on the last row asks CanAddRow and may append a row.
        /// </summary>
        private bool addRowWithDownArrow;

        /// <summary>
        /// Enables searching on Tab during an edit; false by default.
        /// </summary>
        private bool tabSearch;

        protected ILogProvider log;
        protected ILanguageProvider langProvider;

        private SourceGrid.Cells.Views.Cell defaultView;
        /// <summary>
        /// Applied to every cell editor by SetGridReadOnly and read by each newly built cell.
        /// </summary>
        private bool readOnly;

        private bool allowSort;

        // constructor:	ObriRioGrid
        //
        // purpose:		Instantiates an instance of the results grid.
        //
        // parameters:	locationPanel		the area on parentForm where the grid will be positioned
        //				parentControl		the control owning the grid
        //				database			the database class used for access
        //				langHandler			the handler doing the languages for this grid
        //				langHandlerGroupName	the name of the language group for this grid
        //
        public ObriRioGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler,
                    string langHandlerGroupName,
        string langHandlerLanguage, ILogProvider log)
        {
            // In this form, language strings come from langHandler using the group name and
            // language code, and langProvider stays null.
            this.langHandler = langHandler;
            this.langHandlerGroupName = langHandlerGroupName;
            this.langHandlerLanguage = langHandlerLanguage;
            this.parentControl = parentControl;
            // The grid takes the panel's size and location, so it occupies the place laid out for
            // the panel on the parent.
            Size = locationPanel.Size;
            Location = locationPanel.Location;
            db = database;
            this.log = log;
            Construct();
        }

        public ObriRioGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database,
                ILanguageProvider langProvider, ILogProvider log) 
        {
            // In this form GetString uses langProvider, and the handler, group and language fields
            // stay unset.
            this.langProvider = langProvider;
            this.parentControl = parentControl;
            Size = locationPanel.Size;
            Location = locationPanel.Location;
            db = database;
            this.log = log;
            Construct();
        }

        /// <summary>
        /// The header row must exist before InitializeColumns adds header cells, and the controller
        /// before any row attaches it. InitializeColumns is abstract and runs inside the base
        /// constructor, so a derived override runs before the derived constructor body and cannot
        /// rely on fields that body sets.
        /// </summary>
        private void Construct()
        {
            // set the grid to not normal grid selection, but only full row
            SelectionMode = SourceGrid.GridSelectionMode.Row;
            // set the grid focus back color, when the grid has focus
            Selection.FocusBackColor = focusBackColor;
            // set the grid non focus back color, the selection will still be shown also when the grid has not the focus
            Selection.BackColor = selectionColor;
            // disable multi selection
            Selection.EnableMultiSelection = false;
            // don't show the focus rectangle
            Selection.FocusStyle = FocusStyle.None;

            // Button cells share buttonView with top-centred text; text cells share readonlyView
            // with its grey background.
            buttonView = new SourceGrid.Cells.Views.Button();
            readonlyView = new SourceGrid.Cells.Views.Cell();
            readonlyView.BackColor = unfocusColor;
            buttonView.TextAlignment = DevAge.Drawing.ContentAlignment.TopCenter;
            defaultView = new SourceGrid.Cells.Views.Cell();

            readOnly = false;
            allowSort = true;

            gridController = new ObriRioGridController(this);
            // Adding the grid to the parent and moving it to child index 0 puts it at the front of
            // the parent's z-order.
            parentControl.Controls.Add(this);
            parentControl.Controls.SetChildIndex(this, 0);

            columnTypes = new ArrayList();
            columnDefaultValues = new ArrayList();

            // The handler is attached before any rows exist, so every later selection change is
            // checked against currentRow.
            Selection.SelectionChanged += OnCellChanged;
            Rows.Insert(0);
            SetGridStyle();
            // this needs to happen here to get rows
            InitializeColumns();
            // Sizes cells only after InitializeColumns has created the headers and any rows.
            AutoSizeCells();

            // Runs last, once columns exist, so derived setup and the sort setting can act on the
            // headers.
            ConstructionFinished();
        }

        /// <summary>
        /// Losing focus greys both the selection and the focused row, so only the grid with focus
        /// shows the blue tint.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            Selection.BackColor = unfocusColor;
            Selection.FocusBackColor = unfocusColor;
            base.OnLeave(e);
        }

        /// <summary>
        /// A read-only grid uses the selection colour for the focused row too, matching what
        /// SetGridReadOnly sets.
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
        /// Called at the end of construction. An override should call the base so the AllowSort
        /// setting reaches the header cells.
        /// </summary>
        protected virtual void ConstructionFinished()
        {
            SetAllowSort();
        }

        /// <summary>
        /// Starts at row 1 so header cells are skipped, and changes only cells that have an editor.
        /// It also resets the focused-row colour to match the mode.
        /// </summary>
        private void SetGridReadOnly()
        {
            int rows = Rows.Count;
            int cols = Columns.Count;
            for (int i = 1; i < rows; ++i)
            {
                for (int j = 0; j < cols; ++j)
                {
                    if (this[i, j] != null && this[i, j].Editor != null)
                    {
                        this[i, j].Editor.EnableEdit = !readOnly;
                    }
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
        /// Walks the header row, stepping by each header's ColumnSpan so a header spanning several
        /// columns is set once. Each non-null cell in row 0 is cast to ColumnHeader. For example,
        /// spans 1, 2 and 1 visit columns 0, 1 and 3.
        /// </summary>
        private void SetAllowSort()
        {
            for (int i = 0; i < ColumnsCount; )
            {
                if (this[0, i] != null)
                {
                    if (allowSort)
                    {
                        ((SourceGrid.Cells.ColumnHeader)this[0, i]).AutomaticSortEnabled = allowSort;
                    }
                    else
                    {
                        ((SourceGrid.Cells.ColumnHeader)this[0, i]).AutomaticSortEnabled = allowSort;
                    }
                    i += this[0, i].ColumnSpan;
                }
                else
                {
                    ++i;
                }
            }
        }

        // method:	CopyGridToClipboard
        //
        // purpose:	Copy contents of grid to clipboard, with tabs between cells 
        //          (so they can be pasted into other programs such as Excel).
        // 
        public void CopyGridToClipboard()
        {
            // Header row 0 is left out. Each non-blank cell string is followed by a tab, and each
            // row ends with a line break.
            StringBuilder colText = new StringBuilder();

            for (int i = 1; i < RowsCount; i++)
            {
                for (int j = 0; j < ColumnsCount; j++)
                {
                    string val = this[i, j].ToString();
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        colText.Append(val + "\t");
                    }
                }
                colText.AppendLine();
            }
            Clipboard.SetText(colText.ToString());
        }

        // method: SetColumnToolTip
        //
        // purpose: Set the tooltip for a column.
        //
        protected void SetColumnToolTip(int col, string tooltipText)
        {
            // The tooltip text lives on the header cell in row 0. Nothing happens for a negative
            // column or a grid without rows.
            if (col < 0 || col > ColumnsCount || RowsCount < 1)
            {
                return;
            }
            this[0, col].ToolTipText = tooltipText;
        }

        // method: UpdateColumnToolTip
        //
        // purpose: Update the tooltip for a column.
        //
        protected void UpdateColumnToolTip(int col, string tooltipText)
        {
            if (col < 0 || col > ColumnsCount || RowsCount < 1)
            {
                return;
            }

            // The header's existing ToolTipText controller is looked up, its title reset to the
            // current caption and added again; then the header's tooltip text is replaced.
            IController controller = this[0, col].FindController(typeof(SourceGrid.Cells.Controllers.ToolTipText));
            if (controller != null)
            {
                ToolTipText tooltip = (ToolTipText)controller;
                tooltip.ToolTipTitle = this[0, col].Value.ToString();
                this[0, col].AddController(tooltip);
            }
            this[0, col].ToolTipText = tooltipText;
        }

        // method: InitializeColumnsCount
        //
        // purpose:	Initializes the number of columns, so don't have to use AddColumn unless a 
        // 	default value is supplied. SetColumnType must be called for each column if this 
        // 	function is used. Columns types can be defined as:
        //		Strings: 			typeof( string )
        // 		Numbers: 			typeof( int )
        //		TimeSpan:	 		typeof( TimeSpan )
        // 		Doubles: 			typeof( double )
        //		Boolean (checkbox): typeof( bool )
        //		Buttons:			typeof( System.Windows.Forms.Button )
        // 		ComboBoxes			typeof( ComboStandard ) or 
        //							typeof( ComboExclusive )
        // parameters: 	colCount	the number of columns
        //
        protected virtual void InitializeColumnsCount(int columnCount)
        {
            // Every column starts as a string column with an empty default, and SetColumnType then
            // changes entries by index. Redim sets one header row and columnCount columns but
            // builds no cells and does not call NewColumnAdded; InsertColumn can then place the
            // headers.
            for (int i = 0; i < columnCount; i++)
            {
                columnDefaultValues.Add("");
                columnTypes.Add(typeof(string));
            }
            Redim(1, columnCount);
        }

        // method: SetColumnType
        //
        // purpose: Set the type of column, called after InitializeColumnsCount.
        //
        // parameters:	type		the type of the column as defined in InitializeColumnsCount
        //				column	0 based index of column to set type of
        //				
        protected virtual void SetColumnType(Type type, int column)
        {
            // Only a grid without columns is rejected here. column must still be below the list
            // count, or the ArrayList indexer throws.
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called or columns not added.");
            columnTypes[column] = type;
        }

        // method: SetColumnType
        //
        // purpose: Set the type of column, called after InitializeColumnsCount.
        //
        // parameters:	type		the type of the column as defined in InitializeColumnsCount
        //				column	0 based index of column to set type of
        //				defaultValue the value of the cells if not added by an AddRow call
        //				
        protected virtual void SetColumnType(Type type, int column, string defaultValue)
        {
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called or columns not added.");
            columnTypes[column] = type;
            columnDefaultValues[column] = defaultValue;
        }

        // method:  AddColumn
        //
        // purpose:	Adds a column to the grid. This is an alternate method to defining the number
        //		of columns than InitializeColumnsCount (which allows for a default value to 
        // 		be used when cells are created). Column types can be defined as:
        //		Strings: 				typeof( string )
        // 		Numbers: 				typeof( int )
        //		TimeSpan:	 			typeof( TimeSpan )
        // 		Doubles: 				typeof( double )
        //		Boolean (checkbox):		typeof( bool )
        //		Buttons:				typeof( System.Windows.Forms.Button )
        // 		ComboBoxes				typeof( ComboStandard ) or 
        //								typeof( ComboExclusive )
        // parameters:	caption			the name of the column
        //				type		the type of the column as defined above
        //
        protected virtual void AddColumn(string caption, Type type)
        {
            // Type and default are appended first because DoAddColumn reads them at the new
            // column's index when it builds cells for existing rows.
            columnDefaultValues.Add("");
            columnTypes.Add(type);
            DoAddColumn(caption);
        }

        // method: AddColumn
        //
        // purpose: Adds a column to the grid. This is an alternate method to defining the number
        // 	of columns than InitializeColumnsCount (which allows for a default value to 
        // 	be used when cells are created). Column types can be defined as:
        //		Strings: 				typeof( string )
        // 		Numbers: 				typeof( int )
        //		TimeSpan:	 			typeof( TimeSpan )
        // 		Doubles: 				typeof( double )
        //		Boolean (checkbox):		typeof( bool )
        //		Buttons:				typeof( System.Windows.Forms.Button )
        // 		ComboBoxes				typeof( ComboStandard ) or 
        //								typeof( ComboExclusive )
        //		
        // parameters:	caption			the name of the column
        //				type		the type of the column as defined above
        // 				defaultValue	the value of the cells if not added by an AddRow call
        //
        protected virtual void AddColumn(string caption, Type type, string defaultValue)
        {
            columnDefaultValues.Add(defaultValue);
            columnTypes.Add(type);
            DoAddColumn(caption);
        }

        // method: InsertColumn
        //
        // purpose: Inserts a column into the grid. This is an alternate method to defining the number
        // 	of columns than InitializeColumnsCount (which allows for a default value to 
        // 	be used when cells are created). Column types can be defined as:
        //		Strings: 				typeof( string )
        // 		Numbers: 				typeof( int )
        //		TimeSpan:	 			typeof( TimeSpan )
        // 		Doubles: 				typeof( double )
        //		Boolean (checkbox):		typeof( bool )
        //		Buttons:				typeof( System.Windows.Forms.Button )
        // 		ComboBoxes				typeof( ComboStandard ) or 
        //								typeof( ComboExclusive )
        //		
        // parameters:	caption			the name of the column
        //				type		the type of the column as defined above
        //				position		0 based index into grid where the column is to be place
        // 				defaultValue	the value of the cells if not added by an AddRow call
        //
        protected virtual void InsertColumn(string caption, Type type, int position, string defaultValue)
        {
            // No column is added. The slot at position, already counted by InitializeColumnsCount,
            // gets a new type, default and header cell. Body cells already in that column are not
            // rebuilt.
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called.");

            columnDefaultValues[position] = defaultValue;
            columnTypes[position] = type;
            DoInsertColumn(caption, position);
        }

        // method: UpdateColumnDefaultValue
        //
        // purpose: Update existing default value for a column.
        //		
        // parameters:	column			0 based index into grid where the column is
        // 				defaultValue	the value of the cells if not added by an AddRow call
        //
        protected virtual void UpdateColumnDefaultValue(int column, string defaultValue)
        {
            // Affects only cells built afterwards; existing cells keep their values.
            columnDefaultValues[column] = defaultValue;
        }

        // method: InsertColumn
        //
        // purpose: Insert column into the grid with a default value of "" if not added by AddRow. 
        // 	This is an alternate method to defining the number
        // 	of columns than InitializeColumnsCount (which allows for a default value to 
        // 	be used when cells are created). Column types can be defined as:
        //		Strings: 				typeof( string )
        // 		Numbers: 				typeof( int )
        //		TimeSpan:	 			typeof( TimeSpan )
        // 		Doubles: 				typeof( double )
        //		Boolean (checkbox):		typeof( bool )
        //		Buttons:				typeof( System.Windows.Forms.Button )
        // 		ComboBoxes				typeof( ComboStandard ) or 
        //								typeof( ComboExclusive )
        // 
        // parameters:	caption			the name of the column
        //				type		the type of the column as defined above
        //				position		0 based index into grid where the column is to be place
        //
        protected virtual void InsertColumn(string caption, Type type, int position)
        {
            // Same as the overload with a default, using an empty default, so the type's own
            // default applies to new cells.
            if (Columns.Count == 0)
                throw new Exception("InitializeColumnsCount not called.");

            columnDefaultValues[position] = "";
            columnTypes[position] = type;
            DoInsertColumn(caption, position);
        }

        /// <summary>
        /// Replaces the header cell at position and gives it a tooltip controller titled with the
        /// caption.
        /// </summary>
        private void DoInsertColumn(string caption, int position)
        {
            this[0, position] = new SourceGrid.Cells.ColumnHeader(caption);
            ToolTipText toolTip = new ToolTipText();
            toolTip.ToolTipTitle = caption;
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            toolTip.IsBalloon = false;
            this[0, position].AddController(toolTip);
        }

        private void DoAddColumn(string caption)
        {
            // col is the old ColumnsCount. It matches the index just appended to the parallel
            // lists only while those lists stay in step with the columns.
            int col = ColumnsCount;
            Columns.Insert(col);
            this[0, col] = new SourceGrid.Cells.ColumnHeader(caption);
            ToolTipText toolTip = new ToolTipText();
            toolTip.ToolTipTitle = caption;
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            toolTip.IsBalloon = false;
            this[0, col].AddController(toolTip);
            // Fills the new column for every existing body row. If that fails, NewColumnAdded
            // removes the column again and rethrows.
            NewColumnAdded(col);
        }

        /// <summary>
        /// Swaps in a new language handler before applying the language code through the other
        /// overload.
        /// </summary>
        public void LanguageChanged(LanguageHandler langHandler,  string languageCode)
        {
            this.langHandler = langHandler;
            LanguageChanged(languageCode);
        }

        // method: LanguageChanged
        //
        // purpose:	This method is called by the parent to cause the grid to reload and readjust
        //		all strings in the grid to correspond to the new language setting.
        //		This method may have to be overridden by classes derived from this class.
        // 		The base method should be called in this case.
        //
        // parameters:	languageCode	the 2 letter language code
        //
        public void LanguageChanged(string languageCode)
        {
            // The code is stored before UpdateLanguage, so the derived override gets new-language
            // strings from GetString. Tooltips are rebuilt afterwards from the updated header
            // captions.
            langHandlerLanguage = languageCode;
            UpdateLanguage();
            UpdateColumnTooltips();
        }

        /// <summary>
        /// Same sequence as the code-based overload, with the provider replaced first so GetString
        /// uses it.
        /// </summary>
        public void LanguageChanged(ILanguageProvider langProvider)
        {
            this.langProvider = langProvider;
            UpdateLanguage();
            UpdateColumnTooltips();
        }

        // method:	UpdateColumnTooltips
        //
        // purpose:	Update the title of the tooltips after a language change.
        //
        private void UpdateColumnTooltips()
        {
            // Adds a fresh ToolTipText controller to each header on every call, titled with its
            // current caption. A null header cell or value throws, is traced, and leaves the
            // remaining columns unchanged.
            try
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    string heading = this[0, i].Value.ToString();

                    ToolTipText toolTip = new SourceGrid.Cells.Controllers.ToolTipText();
                    toolTip.ToolTipTitle = heading;
                    toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                    toolTip.IsBalloon = false;
                    this[0, i].AddController(toolTip);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace( ex );
            }
        }

        public string GetString(string name)
        {
            // langProvider wins when both sources are set. With neither set, the result is an
            // empty string rather than null.
            if( langProvider != null )
            {
                return langProvider.GetString(name);        
            }
            else if (langHandler != null)
            {
                return langHandler.GetLanguageString(langHandlerGroupName, name, langHandlerLanguage);
            }
            else
            {
                return "";
            }
        }

        public virtual void SetDatabase(CompetitionDatabase database)
        {
            db = database;
        }

        // method: RowCount
        // 
        // purpose:	Row count not including marquee or header rows.
        //
        public int RowCount()
        {
            // Row 0 is the header, so a RowsCount of 6 gives 5 data rows.
            return RowsCount - 1;
        }

        // method: ValueExists
        //
        // purpose: Do additional validation when a value being added to a list already exists
        // 			and would result in a duplicate.
        //
        // parameters:		col		the column to check for
        //					val		value to check for
        //					ignoreRow	row to ignore: used when not adding new row but validating an
        //								edit in a cell.
        //
        protected virtual bool ValueExists(int column, string val, int ignoreRow)
        {
            // The comparison ignores case and surrounding spaces, so " Smith" matches "smith ".
            // ignoreRow stops an edited cell from counting as its own duplicate; -1 checks every
            // row. Null cells are skipped.
            string newValue = val.ToLower();
            newValue = newValue.Trim();

            for (int i = 1; i < RowsCount; i++)
            {
                if (ignoreRow == i || this[i, column] == null)
                    continue;
                string curValue = this[i, column].Value.ToString();
                if (curValue.ToLower().Trim() == newValue)
                {
                    return true;
                }
            }
            return false;
        }

        // method:	RemoveRow
        //
        // purpose:	Remove specified row from grid.
        //
        // parameters:	row	the row to be removed
        //
        protected void RemoveRow(int row)
        {
            RemoveRow(row, false);
        }

        // method:	RemoveRow
        //
        // purpose:	Remove specified row from grid.
        //
        // parameters:	row			the row to be removed
        //				multipleRemove	true if multiple rows are to be deleted (then focus not set)
        //
        protected void RemoveRow(int row, bool multipleRemove)
        {
            // The active column is remembered so focus stays in the same column after the removal.
            int col = 0;
            if (Selection.ActivePosition != Position.Empty)
            {
                Position pos = Selection.ActivePosition;
                col = pos.Column;
            }
            // In a multiple removal, focus is left alone here; RemoveRows sets it once after all
            // removals.
            if (multipleRemove)
            {
                Rows.Remove(row);
                return;
            }

            // Focus moves before the removal so the selection never refers to a removed row. With
            // header plus 4 rows, removing row 4 focuses row 3, and removing row 2 focuses row 2,
            // which then holds the former row 3. With only header and one row, focus is cleared.
            int rowCount = Rows.Count;
            if (rowCount > 2)
            {
                if (row == rowCount - 1)
                {
                    Focus(row - 1, col);
                }
                else
                {
                    Focus(row, col);
                }
            }
            else
            {
                Selection.Focus(Position.Empty, true);
            }
            Rows.Remove(row);
        }

        // method:	RemoveRows
        //
        // purpose:	Remove multiple rows from grid.
        //
        // parameters:	rows		an arraylist of rows to remove
        //				focusCol	the column that is to receive focus
        //
        protected void RemoveRows(ArrayList rows, int focusCol)
        {
            // An empty list does nothing. A single row takes the normal single-row path, and focus
            // then goes to cell (0,0).
            if (rows.Count < 1)
            {
                return;
            }
            else if (rows.Count == 1)
            {
                RemoveRow((int)rows[0]);
                Focus(0, 0);
                return;
            }

            // Removing from the last list entry backwards keeps lower indices valid when the list
            // is ascending: rows {2, 5} removes 5 and then 2. Afterwards focus goes to row 1 in
            // focusCol, or to (0,0) when no data rows remain.
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                RemoveRow((int)rows[i], true);
            }
            if (RowCount() > 0)
            {
                Focus(1, focusCol);
            }
            else
            {
                Focus(0, 0);
            }
        }

        // method:	RemoveCurrentRow
        //
        // purpose:	Remove currently selected row from grid.
        //
        protected void RemoveCurrentRow()
        {
            // With no active cell there is no current row, so nothing is removed.
            if (Selection.ActivePosition == Position.Empty)
            {
                return;
            }
            RemoveRow(Selection.ActivePosition.Row);
        }

        protected virtual void InsertRow(int row)
        {
            DoInsertRow(row);
        }

        // method:	AddRow
        //
        // purpose: Add row to end of grid.
        //
        protected virtual int AddRow()
        {
            // The new row's index is the old RowsCount; with header plus 3 rows it is 4.
            int row = RowsCount;
            DoInsertRow(row);
            return row;
        }

        /// <summary>
        /// Builds a cell of the column's type for each existing body row, using the same dispatch
        /// as DoInsertRow; any other type throws "Unsupported cell type". LongTimeSpan and
        /// ShortTimeSpan columns get string cells, and their text is checked in OnEditEnded.
        /// </summary>
        private void NewColumnAdded(int col)
        {
            try
            {
                Type type = (Type)columnTypes[col];
                for (int i = 1; i < Rows.Count; i++)
                {
                    if (type == typeof(string))
                    {
                        AddStringCell(i, col);
                    }
                    else if (type == typeof(SourceGrid.Cells.Cell))
                    {
                        AddTextCell(i, col);
                    }
                    else if (type == typeof(int))
                    {
                        AddIntCell(i, col);
                    }
                    else if (type == typeof(double))
                    {
                        AddDoubleCell(i, col);
                    }
                    else if (type == typeof(TimeSpan))
                    {
                        AddTimeSpanCell(i, col);
                    }
                    else if (type == typeof(LongTimeSpan) || (type == typeof(ShortTimeSpan)))
                    {
                        AddStringCell(i, col);
                    }
                    else if (type == typeof(bool))
                    {
                        AddBoolCell(i, col);
                    }
                    else if (type == typeof(ComboExclusive))
                    {
                        AddComboCell(i, col, true);
                    }
                    else if (type == typeof(ComboStandard))
                    {
                        AddComboCell(i, col, false);
                    }
                    else if (type == typeof(System.Windows.Forms.Button))
                    {
                        AddButtonCell(i, col);
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    // this has to be at the end, because derived grids may depend on the cells already set
                    // (i.e. when the tab is changed on the competition form)
                    SetCellValueBoundaries(i, col);
                    // Each cell gets the shared controller so its keys and edits reach the grid,
                    // and its editor follows the current read-only state.
                    this[i, col].AddController(gridController);
                    if( this[i, col].Editor != null )
                    {
                        this[i, col].Editor.EnableEdit = !readOnly;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the new column is removed and the exception is rethrown to the
                // caller.
                ErrorHandler.Trace(ex);
                Columns.Remove(col);
                throw;
            }
        }

        /// <summary>
        /// The row is inserted first, then each cell is built in column order. If any step throws,
        /// the whole row is removed and the exception passed on, so no half-built row remains.
        /// </summary>
        private void DoInsertRow(int row)
        {
            Rows.Insert(row);
            try
            {
                for (int i = 0; i < ColumnsCount; i++)
                {
                    Type type = (Type)columnTypes[i];
                    if (type == typeof(string))
                    {
                        AddStringCell(row, i);
                    }
                    else if (type == typeof(SourceGrid.Cells.Cell))
                    {
                        AddTextCell(row, i);
                    }
                    else if (type == typeof(int))
                    {
                        AddIntCell(row, i);
                    }
                    else if (type == typeof(double))
                    {
                        AddDoubleCell(row, i);
                    }
                    else if (type == typeof(TimeSpan))
                    {
                        AddTimeSpanCell(row, i);
                    }
                    else if (type == typeof(LongTimeSpan) || (type == typeof(ShortTimeSpan)))
                    {
                        AddStringCell(row, i);
                    }
                    else if (type == typeof(bool))
                    {
                        AddBoolCell(row, i);
                    }
                    else if (type == typeof(ComboExclusive))
                    {
                        AddComboCell(row, i, true);
                    }
                    else if (type == typeof(ComboStandard))
                    {
                        AddComboCell(row, i, false);
                    }
                    else if (type == typeof(System.Windows.Forms.Button))
                    {
                        AddButtonCell(row, i);
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    // this has to be at the end, because derived grids may depend on the cells already set
                    // (i.e. when the tab is changed on the competition form)
                    SetCellValueBoundaries(row, i); 
                    this[row, i].AddController(gridController);
                    if (this[row, i].Editor != null)
                    {
                        this[row, i].Editor.EnableEdit = !readOnly;
                    }
                }
                // Focus moves only after every cell exists; derived grids can change where through
                // SetFocusAfterRowAddition.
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
        /// By default focus goes to column 0 of the new row. Errors are only traced, so a failed
        /// focus does not undo the added row.
        /// </summary>
        protected virtual void SetFocusAfterRowAddition(int row)
        {
            try
            {
                Focus(row, 0);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Text cells get no editor and use the grey readonlyView, so they show their default but
        /// cannot be edited in place.
        /// </summary>
        protected virtual void AddTextCell(int row, int col)
        {
            this[row, col] = new SourceGrid.Cells.Cell((string)columnDefaultValues[col]);
            this[row, col].View = readonlyView;
        }

        /// <summary>
        /// Each string cell gets its own ObriRioTextBox, so F4 pressed inside the editor reaches
        /// the search.
        /// </summary>
        protected virtual void AddStringCell(int row, int col)
        {
            ObriRioTextBox textBox = new ObriRioTextBox(this);
            this[row, col] = new SourceGrid.Cells.Cell((string)columnDefaultValues[col]);
            this[row, col].Editor = textBox;
        }

        /// <summary>
        /// An empty default gives 0. Otherwise the text must parse with Convert.ToInt32, such as
        /// "12" giving 12; a parse failure throws, and DoInsertRow then removes the row.
        /// </summary>
        protected virtual void AddIntCell(int row, int col)
        {
            string curValue = (string)columnDefaultValues[col];
            if (curValue.CompareTo("") == 0)
                this[row, col] = new SourceGrid.Cells.Cell(0, typeof(int));
            else
                this[row, col] = new SourceGrid.Cells.Cell(Convert.ToInt32(curValue), typeof(int));
            ObriRioIntTextBox intTextBox = new ObriRioIntTextBox(this);
            this[row, col].Editor = intTextBox;
        }

        protected virtual void AddDoubleCell(int row, int col)
        {
            string curValue = (string)columnDefaultValues[col];
            if (curValue.CompareTo("") == 0)
                this[row, col] = new SourceGrid.Cells.Cell(0.0, typeof(double));
            else
                this[row, col] = new SourceGrid.Cells.Cell(Convert.ToDouble(curValue), typeof(double));
            this[row, col].Editor = new TextBoxNumeric(typeof(double));
        }

        /// <summary>
        /// The cell holds a DateTime edited with a TimePicker. An empty default uses the value
        /// Utilities.NewDateTime builds from zero hours, minutes and seconds; otherwise
        /// Utilities.DateTimeFromString parses the default.
        /// </summary>
        protected virtual void AddTimeSpanCell(int row, int col)
        {
            string curValue = (string)columnDefaultValues[col];
            if (curValue.CompareTo("") == 0)
            {
                DateTime dtVal = Utilities.NewDateTime(0, 0, 0);
                this[row, col] = new SourceGrid.Cells.Cell(dtVal);
                this[row, col].Editor = new TimePicker();
            }
            else
            {
                DateTime dtVal = Utilities.DateTimeFromString(curValue);
                this[row, col] = new SourceGrid.Cells.Cell(dtVal);
                this[row, col].Editor = new TimePicker();
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "false" in any case; other text throws, which
        /// removes the row being built.
        /// </summary>
        protected virtual void AddBoolCell(int row, int col)
        {
            string curValue = (string)columnDefaultValues[col];
            if (curValue.CompareTo("") == 0)
                this[row, col] = new SourceGrid.Cells.CheckBox(null, false);
            else
                this[row, col] = new SourceGrid.Cells.CheckBox(null, Convert.ToBoolean(curValue));
        }

        /// <summary>
        /// An empty default gives a fixed caption. The button controller's Executed event goes to
        /// CellButton_Click, which calls OnButtonPressed with the cell's row and column.
        /// </summary>
        protected virtual void AddButtonCell(int row, int col)
        {
            string curValue = (string)columnDefaultValues[col];
            if (curValue.CompareTo("") == 0)
                this[row, col] = new SourceGrid.Cells.Button("' ' '");
            else
                this[row, col] = new SourceGrid.Cells.Button(curValue);
            this[row, col].View = buttonView;
            SourceGrid.Cells.Controllers.Button button = new SourceGrid.Cells.Controllers.Button();
            button.Executed += new EventHandler(CellButton_Click);
            this[row, col].Controller.AddController(button);
        }

        /// <summary>
        /// Options come from GetComboValues for this row and column, and exclusive true limits the
        /// value to the listed items. The drop-down is 300 pixels wide, and typing completes from
        /// the list items.
        /// </summary>
        protected virtual void AddComboCell(int row, int col, bool exclusive)
        {
            string curValue = (string)columnDefaultValues[col];
            SourceGrid.Cells.Editors.ComboBox comboValues = new SourceGrid.Cells.Editors.ComboBox(
                                            typeof(string), GetComboValues(row, col), exclusive);
            comboValues.EditableMode = GetComboEditableMode();
            comboValues.Control.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboValues.Control.AutoCompleteMode = AutoCompleteMode.Append;
            comboValues.Control.DropDownWidth = 300;
            if (curValue.CompareTo("") == 0)
                this[row, col] = new SourceGrid.Cells.Cell("", comboValues);
            else
                this[row, col] = new SourceGrid.Cells.Cell(curValue);
        }

        /// <summary>
        /// Rebuilds the combo editor with a fresh list from GetComboValues, keeping the old
        /// editor's MaxLength. Non-combo columns and cells without an editor are left alone, and
        /// the cell value is not changed.
        /// </summary>
        protected virtual void UpdateComboCell(int row, int col)
        {
            if (((Type)columnTypes[col] == typeof(ComboStandard)) || ((Type)columnTypes[col] == typeof(ComboExclusive))) 

            {
                if (this[row, col] == null || this[row, col].Editor == null)
                {
                    return;
                }
                SourceGrid.Cells.Editors.ComboBox comboValues;
                // MaxLength is read before the old editor is replaced, since the new editor would
                // otherwise start with its own default.
                int maxLen = ((SourceGrid.Cells.Editors.ComboBox)this[row, col].Editor).Control.MaxLength;
                try
                {
                    if ((Type)columnTypes[col] == typeof(ComboStandard))
                    {
                        comboValues = new SourceGrid.Cells.Editors.ComboBox(typeof(string), GetComboValues(row, col), false);
                        comboValues.EditableMode = GetComboEditableMode();
                        comboValues.Control.MaxLength = maxLen;

                    }
                    else
                    {
                        comboValues = new SourceGrid.Cells.Editors.ComboBox(typeof(string), 
                                                        GetComboValues(row, col), true);
                        comboValues.Control.MaxLength = maxLen;
                        comboValues.EditableMode = GetComboEditableMode();
                    }
                    comboValues.Control.AutoCompleteSource = AutoCompleteSource.ListItems;
                    comboValues.Control.AutoCompleteMode = AutoCompleteMode.Append;
                    this[row, col].Editor = comboValues;
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace( ex );
                }
            }
        }

        /// <summary>
        /// SingleClick opens the combo editor with one click; derived grids override this to change
        /// how combos start editing.
        /// </summary>
        protected virtual EditableMode GetComboEditableMode()
        {
            return EditableMode.SingleClick;
        }

        /// <summary>
        /// Refreshes every combo cell in every body row; UpdateComboCell skips non-combo columns.
        /// </summary>
        protected virtual void UpdateComboCells()
        {
            for (int i = 1; i < RowsCount; i++)
            {
                for (int j = 0; j < ColumnsCount; j++)
                {
                    UpdateComboCell(i, j);
                }
            }
        }

        /// <summary>
        /// Refreshes one column's cells in all body rows.
        /// </summary>
        protected virtual void UpdateComboCells(int col)
        {
            for (int i = 1; i < RowsCount; i++)
            {
                UpdateComboCell(i, col);
            }
        }

        /// <summary>
        /// Default list holds a single empty string; derived grids override this to supply real
        /// options per row and column.
        /// </summary>
        protected virtual object[] GetComboValues(int row, int col)
        {
            object[] stringList = new string[1] { "" };
            return stringList;
        }

        protected virtual void SetGridStyle()
        {
            // One fixed row keeps the header row in place when the body scrolls.
            FixedRows = 1;
            base.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Only hours, minutes and seconds are kept, so 1 day 2:03:04.5 is shown as 2:03:04. Throws
        /// for columns not declared as TimeSpan.
        /// </summary>
        protected virtual void SetValue(int row, int col, TimeSpan val)
        {
            DateTime dt = Utilities.NewDateTime(val.Hours, val.Minutes, val.Seconds);
            if ((Type)columnTypes[col] == typeof(TimeSpan))
            {
                this[row, col].Value = dt;
            }
            else
            {
                throw new Exception("Column not of TimeSpan type");
            }
        }

        /// <summary>
        /// For LongTimeSpan and ShortTimeSpan columns, which hold text formatted by
        /// Utilities.GetTimeFromTimeSpan. Other column types throw.
        /// </summary>
        protected virtual void SetValue(int row, int col, TimeSpan? val)
        {
            if ((Type)columnTypes[col] == typeof(LongTimeSpan) || (Type)columnTypes[col] == typeof(ShortTimeSpan))
            {
                this[row, col].Value = Utilities.GetTimeFromTimeSpan(val, true);
            }
            else
            {
                throw new Exception("Column not of TimeSpan type");
            }
        }

        // method: ClearGrid
        //
        // purpose:	Clear out rows and set current competition to null.
        // 	Can be overriden to clear out other columns or data in data members.
        //
        // parameters: nullDatabase true if database reference is to be cleared
        //
        public virtual void ClearGrid(bool nullDatabase)
        {
            // Clearing the database reference is optional; the rows are cleared either way.
            if( nullDatabase )
                db = null;
            ClearGrid();
        }

        public virtual void ClearGrid()
        {
            try
            {
                // currentRow is reset so the next selection raises OnRowChanged even on the same
                // index. Row 0 stays, so headers and column definitions survive. Exceptions are
                // swallowed.
                currentRow = -1;
                if (RowsCount <= 1)
                {
                    // SourceGrid will sometimes not take RemoveRange(1, 0) as a no-op
                    return;
                }
                Rows.RemoveRange(1, RowsCount - 1);
            }
            catch
            {
            }
        }

        // method:	SetItemData
        //
        // purpose:	Sets a generic data item into a row's itemdata area.
        //
        // parameters:	row	the row
        //				val the data to set into the rows itemdata area
        //
        public void SetItemData(int row, string val)
        {
            // Row 0 is accepted too. Data lives in the row's Tag and disappears when the row is
            // removed; an out-of-range row throws.
            if (row >= Rows.Count || row < 0)
                throw new Exception("Invalid row");
            Rows[row].Tag = val;
        }

        // method:	GetItemData
        //
        // purpose:	Gets a generic data item from a row's itemdata area.
        //
        // parameters:	row	the row
        //
        public string GetItemData(int row)
        {
            if (row >= Rows.Count || row < 0)
                throw new Exception("Invalid row");
            // An unset Tag gives an empty string; any stored Tag is cast to string.
            if (Rows[row].Tag == null)
            {
                return "";
            }
            return (string)Rows[row].Tag;
        }

        public void SelectFirst()
        {
            // Row 1 is the first data row; without data rows focus is left unchanged.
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
        /// Any error while moving focus is traced and swallowed, so callers never see a failed
        /// focus.
        /// </summary>
        protected virtual void Focus(int row, int col)
        {
            try
            {
                Selection.Focus(new Position(row, col), true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        private void CellButton_Click(object sender, EventArgs e)
        {
            // SourceGrid's button controller passes the cell context as sender, giving the clicked
            // cell's position.
            CellContext context = (CellContext)sender;
            OnButtonPressed(context.Position.Row, context.Position.Column);
        }

        private void EndEdit(bool setCurrentValue)
        {
            try
            {
                // The context's argument is a cancel flag, so setCurrentValue true commits the
                // editor's text and false discards it. Errors, such as a cell without an editor,
                // are traced.
                this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(!setCurrentValue);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        protected virtual void Log(string method, System.Exception e)
        {
            // The message reads "TypeName::method() : message" with the runtime type. Without a
            // log provider only a trace note is written and the message is not logged.
            Type type = base.GetType();
            if (log != null)
            {
                string err = type.ToString() + "::" + method + "() ";
                if (e != null)
                    err = err + ": " + e.Message;
                log.FireLog(err);
            }
            else
            {
                ErrorHandler.Trace(type.ToString() + " ILogProvider null");
            }
        }

        private bool OnFocusEntering(CellContext sender)
        {
            // Columns of width 0 act as hidden; refusing focus keeps keyboard movement off them.
            if (Columns[sender.Position.Column].Width == 0)
                return false;
            return true;
        }

        private void OnValueChanged(int row, int col)
        {
            // Checkbox toggles open no editor, so currentValue is set to the opposite of the new
            // value and the normal end-of-edit path runs. Unticking gives value False and
            // currentValue "True", a change is seen, and OnCellValueChanged decides.
            if (noEvent)
                return;
            
            Type type = (Type)columnTypes[col];
            if (type == typeof(bool))
            {
                bool boolValue = (bool)this[row, col].Value;
                currentValue = Convert.ToString(!boolValue);
                OnEditEnded(row, col, Convert.ToString(boolValue));
            }
        }

        private bool OnEditEnded(int row, int col, string val)
        {
            // OnCellEditEnded runs for every edit end. Nothing else happens when the text equals
            // the value captured at edit start. Unparsable LongTimeSpan or ShortTimeSpan text is
            // restored at once. Otherwise a refusal from OnCellValueChanged writes the old value
            // back, converted to the column type, and a false return makes the controller reopen
            // the editor.
            OnCellEditEnded(row, col);

            if( currentValue.CompareTo( val ) != 0 )
            {
                Type type = (Type)columnTypes[col];
                TimeSpan newTime = default(TimeSpan);
                if (type == typeof(LongTimeSpan) || (type == typeof(ShortTimeSpan)))
                {
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        // default back if error
                        if (Utilities.GetTimeFromShortString(val, type == typeof(LongTimeSpan), out newTime) == false)
                        {
                            this[row, col].Value = currentValue;
                            return false;
                        }
                    }
                }
                if (OnCellValueChanged(row, col) == false)
                {
                    if (col >= columnTypes.Count)
                    {
                        throw new Exception("Invalid column");
                    }
                    else if (type == typeof(string))
                    {
                        this[row, col].Value = currentValue;
                    }
                    else if (type == typeof(int))
                    {
                        this[row, col].Value = Convert.ToInt32(currentValue);
                    }
                    else if (type == typeof(double))
                    {
                        this[row, col].Value = Convert.ToDouble(currentValue);
                    }
                    else if (type == typeof(TimeSpan))
                    {
                        // The time part is taken from the first space on, since the captured text
                        // of a date-and-time value has its date before the space.
                        string tm = currentValue.Substring(currentValue.IndexOf(" "));
                        DateTime dt = Utilities.DateTimeFromString(tm);
                        this[row, col].Value = dt;
                    }
                    else if (type == typeof(LongTimeSpan) || (type == typeof(ShortTimeSpan)))
                    {
                        // default val back
                        this[row, col].Value = currentValue;
                    }
                    else if (type == typeof(bool))
                    {
                        // noEvent stops the value change caused by this restore from being handled
                        // as a new toggle.
                        noEvent = true;
                        this[row, col].Value = Convert.ToBoolean(currentValue);
                        noEvent = false;
                    }
                    else if (type == typeof(ComboExclusive))
                    {
                        // Combo columns return true after the restore, so the editor is not
                        // reopened.
                        this[row, col].Value = currentValue;
                        return true;
                    }
                    else if (type == typeof(ComboStandard))
                    {
                        this[row, col].Value = currentValue;
                        return true;
                    }
                    else
                    {
                        throw new Exception("Unsupported cell type");
                    }
                    // For the other restored types, false makes the controller start the edit
                    // again.
                    return false;
                }
            }
            return true;
        }

        private void OnEditStarted(int row, int col, string val)
        {
            currentValue = val;     // remember current value
            OnCellEditStarted(row, col);
        }

        /// <summary>
        /// Raises OnRowChanged only when the active row differs from the last one reported, so
        /// moving across columns of the same row raises nothing.
        /// </summary>
        private void OnCellChanged(object sender, EventArgs e)
        {
            if (noCellChange)
                return;
            if (Selection.ActivePosition == Position.Empty)
            {
                return;
            }
            else if (Selection.ActivePosition.Row != currentRow)
            {
                currentRow = Selection.ActivePosition.Row;
                OnRowChanged(currentRow);
            }
        }

        /*************************************************************
        Return				Result		Edit Result	Row Change
        
        Enter subclass, call OnSearchKeyPressed, no edit, and stay
        
        Can't search				0			Focus		Black
        No val found				1			Focus		New Row
        Val found					2			Focus		New Row
        
        Search canceled				0			Edit		Current Row
        No val found				1			Focus		New Row
        Val found					2			Focus		New Row
        *************************************************************/
        // method: SearchKeyPressed
        //
        // purpose:	Called when a key is pressed and we aren't editting and
        // 		the key pressed was F4 or TAB.
        //
        // parameters:
        //			row		the row
        //			col		the col
        //			val		value of cell edittet (if editting) or non editted value
        //			isEditing		true if the cell is currently editable
        //			tabPressed		true if tab was pressed (which cancel's the tab)
        //
        // returns:		0 - No input/Canceled so no change
        //				1 - Search generated user input, set focus to current row, remove editing
        //				2 - Search generated user input and changed row, move to next row, remove editing
        //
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
        /// Returns Position.Empty when no cell is active; the controller checks for it before
        /// reading cells.
        /// </summary>
        public Position GetFocusPosition()
        {
            return Selection.ActivePosition;
        }

        public int GetSelectedRow()
        {
            try
            {
                // Any failure reading the position gives 0, the header row index.
                Position pos = Selection.ActivePosition;
                return pos.Row;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Off by default; must be set for Tab to run searches during an edit.
        /// </summary>
        public bool TabSearch
        {
            get { return tabSearch; }
            set { tabSearch = value; }
        }

        /// <summary>
        /// Off by default; when on, Down on the last row can add a row.
        /// </summary>
        public bool AddRowWithDownArrow
        {
            get
            {
                return addRowWithDownArrow;
            }

            set
            {
                addRowWithDownArrow = value;
            }
        }

        public SourceGrid.Cells.Views.Cell DefaultView
        {
            get { return defaultView; }
        }

        private void DownArrowPressed()
        {
            // A row is added only when the feature is on, the active row is the last one, and
            // CanAddRow agrees. With a RowsCount of 5, Down on row 4 adds row 5.
            if (addRowWithDownArrow)
            {
                if (Selection.ActivePosition.Row == RowsCount - 1)
                {
                    if (CanAddRow())
                    {
                        AddRowRequested();
                    }
                }
            }
        }

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            set
            {
                // Only a real change reapplies editors and colours; cells built later read
                // readOnly themselves.
                if (value != readOnly)
                {
                    readOnly = value;
                    SetGridReadOnly();
                }
            }
        }

        public bool AllowSort
        {
            get
            {
                return allowSort;
            }
            set
            {
                // Every assignment reapplies the flag to all header cells, even when the value is
                // unchanged.
                allowSort = value;
                SetAllowSort();
            }
        }

        protected virtual bool CanAddRow()
        {
            // Default allows a row to be added on Down; override to refuse.
            return true;
        }
        protected virtual void AddRowRequested()
        {
            // Default appends an empty row through AddRow, which also focuses it.
            AddRow();
        }

        /// <summary>
        /// Receives the row and column of a clicked button cell; the default does nothing.
        /// </summary>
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
        /// Default accepts every change. Returning false makes OnEditEnded restore the old value
        /// and, except for combo columns, reopen the editor.
        /// </summary>
        protected virtual bool OnCellValueChanged(int row, int col)
        {
            return true;
        }

        protected virtual void OnRowChanged(int currentRow)
        {
        }

        /// <summary>
        /// Default 0: Tab moves on as usual and F4 does nothing more. The table above
        /// SearchKeyPressed describes results 1 and 2.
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
        /// Called from the constructor to define columns with AddColumn, or with
        /// InitializeColumnsCount followed by SetColumnType and InsertColumn.
        /// </summary>
        protected abstract void InitializeColumns();
        /// <summary>
        /// Called for every newly built cell before the shared controller is attached and read-only
        /// applied, so the cell is already in place.
        /// </summary>
        protected abstract void SetCellValueBoundaries(int row, int col);
        /// <summary>
        /// Called after the new language is stored and before the tooltips are rebuilt, so header
        /// captions set here become the tooltip titles.
        /// </summary>
        protected abstract void UpdateLanguage();
    }
}
