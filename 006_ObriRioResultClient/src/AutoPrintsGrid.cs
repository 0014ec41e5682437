/*
 * Shows one row per category below a header row, with its print interval in minutes, its finisher
 * count and an auto flag, and turns the checked rows into AutoPrintCategory objects for the print
 * thread. Row i stands for category index i-1 everywhere: in GetCategoriesForAutoPrint, and in
 * SaveRow, which hands each edit to ResultsControl.SaveCategory. Time and amount are also stored
 * per category name in a settings file and read back when rows are added. A right-click menu on
 * every cell copies one row's time and amount to all other rows.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using SourceGrid;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;

using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;

using ObriRio.DrameTra;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient
{
    public class AutoPrintsGrid : ObriRioGrid
    {

        #region Constants
        //Columns
        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_TIME = 1;
        private const int COLUMN_AMOUNT = 2;
        private const int COLUMN_AUTO = 3;
        /// <summary>
        /// Number of data columns; AddPopUpMenu attaches the menu controller to each of them.
        /// </summary>
        private const int COLUMN_COUNT = 4;

        #endregion
        #region Private variables

        /// <summary>
        /// Gray view for the category name cell, which is never editable.
        /// </summary>
        protected SourceGrid.Cells.Views.Cell readOnlyView;
        protected SourceGrid.Cells.Views.Cell writeView;

        private ResultsControl resultsControl;
        /// <summary>
        /// Set by SetEnabled(false) and cleared again by Add; while it is set, changes to the auto
        /// column are rejected.
        /// </summary>
        private bool readOnly;
        /// <summary>
        /// Taken from the last Add call; while it is empty, time and amount are not written to the
        /// settings file.
        /// </summary>
        private string settingsFileName = "";

        #endregion

        public AutoPrintsGrid(Panel locationPanel, Control parentControl, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ResultsControl resultsControl)
            : base(locationPanel, parentControl, null, langHandler, langHandlerGroupName, langHandlerLanguage, null)
        {
            this.Anchor = locationPanel.Anchor;
            this.resultsControl = resultsControl;
            readOnlyView = new SourceGrid.Cells.Views.Cell();
            readOnlyView.BackColor = Color.LightGray;
            readOnlyView.ForeColor = Color.Black;

            writeView = new SourceGrid.Cells.Views.Cell();
            writeView.BackColor = Color.White;
            writeView.ForeColor = Color.Black;
        }
        #region Overrides of ObriRioGrid

        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            // These column types set the cell value types; the int and bool casts elsewhere in the
            // grid assume them.
            AddColumn(GetString("COLUMN_TIME.Text"), typeof(int));
            AddColumn(GetString("COLUMN_AMOUNT.Text"), typeof(int));
            AddColumn(GetString("COLUMN_AUTO.Text"), typeof(bool));
            SetTooltipTexts();
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
            //No setting of boundaries
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            this.AutoSizeCells();
        }

        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("COLUMN_CATEGORY.Text"));
            SetColumnToolTip(1, GetString("COLUMN_TOOLTIP_TIME.Text"));
            SetColumnToolTip(2, GetString("COLUMN_TOOLTIP_AMOUNT.Text"));
            SetColumnToolTip(3, GetString("COLUMN_TOOLTIP_AUTO.Text"));
        }

        private void UpdateColumns()
        {
            this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_TIME].Value = GetString("COLUMN_TIME.Text");
            this[0, COLUMN_AMOUNT].Value = GetString("COLUMN_AMOUNT.Text");
            this[0, COLUMN_AUTO].Value = GetString("COLUMN_AUTO.Text");

            this.AutoSizeCells();
        }

        /// <summary>
        /// Toggles editing of time, amount and auto in every data row; the category column stays
        /// read-only either way.
        /// </summary>
        public void SetEnabled(bool enable)
        {
            this.readOnly = !enable;

            for (int i = 1; i < this.Rows.Count; i++)
            {
                for (int j = 0; j < this.Columns.Count; j++)
                {
                    if (enable && j == COLUMN_CATEGORY)
                        continue;
                    if (j == COLUMN_AMOUNT || j == COLUMN_TIME || j == COLUMN_AUTO)
                        this[i, j].Editor.EnableEdit = enable;

                }
            }

        }

        /// <summary>
        /// Row i becomes category index i-1. Example: checked rows 1 and 3 give indices 0 and 2,
        /// each with its own time and amount.
        /// </summary>
        public List<AutoPrintCategory> GetCategoriesForAutoPrint()
        {
            List<AutoPrintCategory> trueCats = new List<AutoPrintCategory>();
            for (int i = 1; i < this.Rows.Count; i++)
            {

                if ((bool)this[i, COLUMN_AUTO].Value == true)
                {
                    trueCats.Add(new AutoPrintCategory(i - 1, (int)this[i, COLUMN_TIME].Value, (int)this[i, COLUMN_AMOUNT].Value));
                }

            }
            return trueCats;
        }

        /// <summary>
        /// Each value falls back to its default on its own: if time converts but amount does not,
        /// time keeps the file value and amount the default. A missing or unreadable file leaves
        /// both at their defaults.
        /// </summary>
        private void GetCategoryTimeAndAmount(string catName, int defaultTime, int defaultAmount, out int time, out int amount, string settingsFile)
        {

            time = defaultTime;
            amount = defaultAmount;

            try
            {
                Settings autoCatSettings = new Settings(false, settingsFile);
                Section section = autoCatSettings.GetSection(catName);
                time = Convert.ToInt32(section.GetEntryValue("time", defaultTime.ToString()));
                amount = Convert.ToInt32(section.GetEntryValue("amount", defaultAmount.ToString()));
            }
            catch
            {
                //ignore
            }
        }

        /// <summary>
        /// Appends one category row. The file name replaces any from earlier calls, so all rows
        /// save to the file passed last.
        /// </summary>
        public void Add(CategoryWrapper cw, bool autosizeCells, string settingsFile)
        {
            settingsFileName = settingsFile;

            int row = AddRow();
            this[row, COLUMN_CATEGORY].Value = cw.CatName;
            this[row, COLUMN_CATEGORY].Editor.EnableEdit = false;
            this[row, COLUMN_CATEGORY].View = readOnlyView;

            int time = 0;
            int amount = 0;
            GetCategoryTimeAndAmount(cw.CatName, cw.AutoTime, cw.AutoAmount, out time, out amount, settingsFile);
            this[row, COLUMN_TIME].Value = time;
            this[row, COLUMN_AMOUNT].Value = amount;
            // The auto flag comes from the wrapper, not from the settings file, which holds only
            // time and amount.
            if (cw.Auto > 0)
                this[row, COLUMN_AUTO].Value = true;
            else
                this[row, COLUMN_AUTO].Value = false;
            this[row, COLUMN_AUTO].Editor.EnableEdit = true;


            // Adding a row re-enables auto-column edits even if the grid was disabled before.
            readOnly = false;

            AddPopUpMenu(row);

            // Callers adding many rows can pass false and size the cells once at the end.
            if (autosizeCells)
                this.AutoSizeCells();

        }

        #region Selections
        /// <summary>
        /// Example: with any row checked, all rows get unchecked; with none checked, all get
        /// checked. Each row is saved.
        /// </summary>
        public void SelectDeselectAuto()
        {
            if (HasSelections(COLUMN_AUTO))
                SelectAll(COLUMN_AUTO, false);
            else
                SelectAll(COLUMN_AUTO, true);
        }
        #endregion

        /// <summary>
        /// Sets every data row to the same values and saves each one, so the auto flag and the
        /// ResultsControl copy are written as well.
        /// </summary>
        public void SetValues(int autoTime, int autoAmount)
        {
            for (int i = 1; i < this.Rows.Count; i++)
            {

                this[i, COLUMN_TIME].Value = autoTime;
                this[i, COLUMN_AMOUNT].Value = autoAmount;
                SaveRow(i);
            }
        }
        /// <summary>
        /// Rejects null, zero or negative time and amount and, while readOnly is set, changes to
        /// auto; a rejected change returns false and nothing is saved. Example: typing 0 minutes
        /// returns false. A failed cast also ends in false.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            try
            {
                switch (col)
                {
                    case COLUMN_TIME:
                        {
                            if (this[row, col].Value == null)
                                return false;
                            int time = (int)this[row, col].Value;
                            if (time <= 0)
                                return false;
                            // Writes the new time with the row's current amount; SaveRow below
                            // then writes both again along with the auto flag.
                            SaveRowSettings(row, time, (int)this[row, COLUMN_AMOUNT].Value);
                        }
                        break;
                    case COLUMN_AMOUNT:
                        {
                            if (this[row, col].Value == null)
                                return false;
                            int amount = (int)this[row, col].Value;
                            if (amount <= 0)
                                return false;
                            SaveRowSettings(row, (int)this[row, COLUMN_TIME].Value, amount);
                        }
                        break;
                    case COLUMN_AUTO:
                        {
                            if (this[row, col].Value == null)
                                return false;
                            if (readOnly)
                                return false;
                        }
                        break;
                }

                SaveRow(row);
                return true;
            }
            catch (Exception)
            {
                return false; //Nothing happens
            }
        }

        #endregion

        #region Private functions

        #region Selections
        /// <summary>
        /// Only the auto column is supported; any other column returns false.
        /// </summary>
        private bool HasSelections(int col)
        {
            switch (col)
            {
                case COLUMN_AUTO:
                    for (int row = 1; row < this.Rows.Count; row++)
                    {
                        if ((bool)this[row, col].Value == true)
                            return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        private void SelectAll(int col, bool select)
        {
            switch (col)
            {
                case COLUMN_AUTO:
                    for (int row = 1; row < this.Rows.Count; row++)
                    {
                        this[row, col].Value = select;
                        SaveRow(row);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Saves to ResultsControl with category index row-1, then to the settings file under the
        /// category name.
        /// </summary>
        private void SaveRow(int row)
        {
            this.resultsControl.SaveCategory(row-1, (int)this[row, COLUMN_TIME].Value, (int)this[row, COLUMN_AMOUNT].Value, (bool)this[row, COLUMN_AUTO].Value);
            SaveRowSettings(row, (int)this[row, COLUMN_TIME].Value, (int)this[row, COLUMN_AMOUNT].Value);

        }

        /// <summary>
        /// The section name is the text in the category column, so two categories with the same
        /// name share one entry. Failures are ignored.
        /// </summary>
        private void SaveRowSettings(int row, int time, int amount)
        {
            try
            {
                if (settingsFileName != "")
                {
                    Settings autoCatSettings = new Settings(false, settingsFileName);
                    Section section = autoCatSettings.GetSection(this[row, 0].Value.ToString());
                    section.SetEntryValue("time", time.ToString());
                    section.SetEntryValue("amount", amount.ToString());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each row gets its own menu and menu item, and the controller is added to all four cells.
        /// </summary>
        private void AddPopUpMenu(int row)
        {
            AutoGridMenuItem[] childItems = new AutoGridMenuItem[1];
            childItems[0] = new AutoGridMenuItem(GetString("SET_VALUES_TO_ALL_ROWS.Text"), this.Font);
            childItems[0].Click += new EventHandler(MenuItemSetToAllClick);
            

            PopupMenu contMenu = new PopupMenu(this, childItems);
            for (int i = 0; i < COLUMN_COUNT; i++)
                this[row, i].AddController(contMenu);
        }

        /// <summary>
        /// Copies time and amount from the focused row to every other data row; nothing happens
        /// when no cell or only the header is active. PopupMenu focuses the clicked cell first, so
        /// this is the right-clicked row.
        /// </summary>
        private void MenuItemSetToAllClick(object sender, EventArgs e)
        {
            if (this.Selection.ActivePosition == Position.Empty || this.Selection.ActivePosition.Row < 1)
                return;

            int row = this.Selection.ActivePosition.Row;

            int amount = (int)this[row, COLUMN_AMOUNT].Value;
            int time = (int)this[row, COLUMN_TIME].Value;
            for (int i = 1; i < this.Rows.Count; i++)
            {
                if (i == row)
                    continue;

                this[i, COLUMN_AMOUNT].Value = amount;
                this[i, COLUMN_TIME].Value = time;
            }
        }
        #endregion
    }

    /// <summary>
    /// Owner-drawn context menu item that uses the given font, with an optional image to the left
    /// of the text.
    /// </summary>
    public class AutoGridMenuItem : System.Windows.Forms.MenuItem
    {
        private Font font;
        private System.Drawing.Image image;
                      
        public AutoGridMenuItem(string text, Font font, System.Drawing.Image image) : base(text)
        {
            this.image = image;
            this.font = font;
            this.OwnerDraw = true;
        }
        public AutoGridMenuItem(string text, Font font) : base(text)
        {
            this.font = font;
            this.OwnerDraw = true;
        }

        protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            //Change the Height/Width of the menu item.
            e.ItemHeight = (int)e.Graphics.MeasureString(this.Text, this.font).Height + 5;
            // The text is drawn 25 pixels from the left in OnDrawItem, and the extra 30 pixels of
            // width cover that offset.
            e.ItemWidth = (int)e.Graphics.MeasureString(this.Text, this.font).Width + 30;
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            base.OnDrawItem(e);


            //Color the text black unless the menu item is selected.
            Color backgroundColor = Color.Black;
            // Selected items get the system highlight text colour on the highlight background that
            // DrawBackground paints; all other items are drawn in black.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backgroundColor = SystemColors.HighlightText;
            }

            e.DrawBackground();

            // The image sits 3 pixels from the left, inside the 25-pixel gap before the text.
            if (this.image != null)
                e.Graphics.DrawImage(this.image, e.Bounds.Left + 3, e.Bounds.Top + 2);

            e.Graphics.DrawString(this.Text, this.font, new SolidBrush(backgroundColor), e.Bounds.Left + 25, e.Bounds.Top + 3);
            
        }
    }

    /// <summary>
    /// Grid cell controller that opens the given menu when the right mouse button is released.
    /// </summary>
    public class PopupMenu : ControllerBase
    {
        AutoPrintsGrid grid;
        ContextMenu menu = new ContextMenu();

        public PopupMenu(AutoPrintsGrid grid, AutoGridMenuItem[] items)
        {
            this.grid = grid;

            if (items != null)
            {
                foreach (AutoGridMenuItem item in items)
                {
                    menu.MenuItems.Add(item);
                }
            }
        }

        public override void OnMouseUp(CellContext sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            if (e.Button == MouseButtons.Right)
            {
                // Focuses the clicked cell first, so menu handlers read this row from
                // Selection.ActivePosition.
                grid.Selection.Focus(sender.Position, true);
                menu.Show(sender.Grid, new Point(e.X, e.Y));
            }
        }
    }
}
