/*
 * Grid editor for per-category auto-print options: interval, amount and an auto flag. Row 0 is the
 * header, and grid row j stands for category index j−1. Add fills a row from a CategoryWrapper,
 * taking time and amount from a settings-file section named after the category when present. Each
 * accepted edit is pushed to ResultsControl.SaveCategory and written back to that file.
 * GetCategoriesForAutoPrint turns the ticked rows into the AutoPrintCategory list that
 * AutoPrintManager.Start takes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.ResultClient;
using ObriRio.LanguageHandling;
using ObriRio.DrameTra;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;

namespace ObriRio.ResultClient
{
    public class AutoPrintsGrid : ObriRioGrid
    {
        /// <summary>
        /// Shared views: grey for the locked category column and white for editable cells.
        /// </summary>
        protected SourceGrid.Cells.Views.Cell readOnlyView;
        protected SourceGrid.Cells.Views.Cell writeView;

        private ResultsControl resultsControl;
        private bool readOnly = false;

        private string settingsFileName = "";

        public AutoPrintsGrid(System.Windows.Forms.Panel locationPanel, Control parentControl,
                              LanguageHandling.LanguageHandler langHandler, string langHandlerGroupName,
                              string langHandlerLanguage, ResultsControl resultsControl)
            : base(locationPanel, parentControl, null, langHandler, langHandlerGroupName,
            langHandlerLanguage, null)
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

        #region Gui

        /// <summary>
        /// Column indexes. They must match the order in which InitializeColumns adds the columns.
        /// </summary>
        const int COLUMN_CATEGORY = 0;
        const int COLUMN_TIME = 1;
        const int COLUMN_AMOUNT = 2;
        const int COLUMN_AUTO = 3;
        const int COLUMN_COUNT = 4;

        /// <summary>
        /// The time and amount columns are typed Int32 and the auto column is bool. The later casts
        /// to int and bool rely on this.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(this.GetString("COLUMN_CATEGORY.Text"), typeof(System.String));
            AddColumn(this.GetString("COLUMN_TIME.Text"), typeof(System.Int32));
            AddColumn(this.GetString("COLUMN_AMOUNT.Text"), typeof(System.Int32));
            AddColumn(this.GetString("COLUMN_AUTO.Text"), typeof(bool));

            SetTooltipTexts();
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
        }
        
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            AutoSizeCells();
        }

        /// <summary>
        /// Index 0 reuses the header text; the other columns get their own tooltip strings.
        /// </summary>
        private void SetTooltipTexts()
        {
            SetColumnToolTip(0, GetString("COLUMN_CATEGORY.Text"));
            SetColumnToolTip(1, GetString("COLUMN_TOOLTIP_TIME.Text"));
            SetColumnToolTip(2, GetString("COLUMN_TOOLTIP_AMOUNT.Text"));
            SetColumnToolTip(3, GetString("COLUMN_TOOLTIP_AUTO.Text"));
        }
        
        /// <summary>
        /// Rewrites the header cells in row 0 after a language change.
        /// </summary>
        private void UpdateColumns()
        {
            this[0, 0].Value = this.GetString("COLUMN_CATEGORY.Text");
            this[0, 1].Value = this.GetString("COLUMN_TIME.Text");
            this[0, 2].Value = this.GetString("COLUMN_AMOUNT.Text");
            this[0, 3].Value = this.GetString("COLUMN_AUTO.Text");
            AutoSizeCells();
        }

        /// <summary>
        /// Only the time, amount and auto columns are toggled, so the category column stays
        /// read-only either way. The readOnly flag also makes OnCellValueChanged refuse changes to
        /// the auto flag.
        /// </summary>
        public void SetEnabled(bool enable)
        {
            readOnly = !enable;

            for (int j = 1; j < this.Rows.Count; j++)
            {
                for (int k = 0; k < this.Columns.Count; k++)
                {
                    if (enable && k == COLUMN_CATEGORY)
                    {
                        continue;
                    }
                    if (k == COLUMN_AMOUNT || k == COLUMN_TIME || k == COLUMN_AUTO)
                    {
                        this[j, k].Editor.EnableEdit = enable;
                    }
                }
            }
        }
        
        /// <summary>
        /// Rows are read from 1 to skip the header. For example, grid row 3 ticked with time 5 and
        /// amount 10 gives category index 2 with those values.
        /// </summary>
        public List<AutoPrintCategory> GetCategoriesForAutoPrint()
        {
            List<AutoPrintCategory> cats = new List<AutoPrintCategory>();

            for (int j = 1; j < this.Rows.Count; j++)
            {
                if ((bool)this[j, COLUMN_AUTO].Value)
                {
                    cats.Add(new AutoPrintCategory(j - 1, 
                        (int)this[j, COLUMN_TIME].Value,
                        (int)this[j, COLUMN_AMOUNT].Value));
                }
            }

            return cats;
        }

        /// <summary>
        /// The defaults are set before reading, so any failure leaves them in place. If time parses
        /// but amount throws, time keeps the parsed value and amount stays at its default.
        /// </summary>
        private void GetCategoryTimeAndAmount(string catName, int defaultTime, int defaultAmount, out int time, 
                                            out int amount, string settingsFile)
        {
            time = defaultTime;
            amount = defaultAmount;
            try
            {
                Settings settings = new Settings(false, settingsFile);
                Section section = settings.GetSection(catName);
                time = Convert.ToInt32(section.GetEntryValue("time", defaultTime.ToString()));
                amount = Convert.ToInt32(section.GetEntryValue("amount", defaultAmount.ToString()));
            }
            catch
            { 
            }
        }
        
        public void Add(CategoryWrapper cw, bool autosizeCells, string settingsFile)
        {
            // Each call overwrites the file name, so the last Add decides which file
            // SaveRowSettings writes to.
            settingsFileName = settingsFile;

            int rowCounter = this.AddRow();

            this[rowCounter, COLUMN_CATEGORY].Value = cw.CatName;
            this[rowCounter, COLUMN_CATEGORY].Editor.EnableEdit = false;
            this[rowCounter, COLUMN_CATEGORY].View = readOnlyView;

            int time = 0;
            int amount = 0;
            GetCategoryTimeAndAmount(cw.CatName, cw.AutoTime, cw.AutoAmount, out time, out amount,
                                                    settingsFile);
                
            this[rowCounter, COLUMN_TIME].Value = time;
            this[rowCounter, COLUMN_AMOUNT].Value = amount;
            
            // Any positive Auto value counts as ticked.
            if (cw.Auto > 0)
            {
                this[rowCounter, COLUMN_AUTO].Value = true;
            }
            else
            {
                this[rowCounter, COLUMN_AUTO].Value = false;
            }
            this[rowCounter, COLUMN_AUTO].Editor.EnableEdit = true;

            readOnly = false;

            AddPopUpMenu(rowCounter);
            if (autosizeCells)
            {
                AutoSizeCells();
            }
        }

        /// <summary>
        /// Works as a toggle: if any row is ticked, all are cleared; if none are ticked, all are
        /// ticked.
        /// </summary>
        public void SelectDeselectAuto()
        {
            if (HasSelections(COLUMN_AUTO))
            {
                SelectAll(COLUMN_AUTO, false);
                return;
            }
            
            SelectAll(COLUMN_AUTO, true);
        }

        /// <summary>
        /// Applies one interval and amount to every category and saves each row at once.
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
        /// Returns false without saving when the value is null, when time or amount is zero or
        /// negative (for example, an entry of 0), or when the auto flag changes while readOnly is
        /// set. Any exception, such as a failed cast, also returns false.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            try
            {
                switch (col)
                {
                    case COLUMN_TIME:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        int autoTime = (int)this[row, col].Value;
                        if (autoTime <= 0)
                        {
                            return false;
                        }
                        // The file is written here and then again, with the category, by SaveRow
                        // below.
                        SaveRowSettings(row, autoTime, (int)this[row, COLUMN_AMOUNT].Value);
                        break;
                    case COLUMN_AMOUNT:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        int autoAmount = (int)this[row, col].Value;
                        if (autoAmount <= 0)
                        {
                            return false;
                        }
                        SaveRowSettings(row, (int)this[row, COLUMN_TIME].Value, autoAmount);
                        break;
                    case COLUMN_AUTO:
                        if (this[row, col].Value == null || readOnly)
                        {
                            return false;
                        }
                        break;
                }

                SaveRow(row);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        private bool HasSelections(int col)
        {
            if (col == COLUMN_AUTO) // only for auto
            {
                for (int i = 1; i < this.Rows.Count; i++)
                {
                    if ((bool)this[i, col].Value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void SelectAll(int col, bool select)
        {
            if (col != COLUMN_AUTO)
            {
                return;
            }

            for (int i = 1; i < this.Rows.Count; i++)
            {
                this[i, col].Value = select;
                SaveRow(i);
            }
        }

        /// <summary>
        /// Sends the row to ResultsControl with category index row−1, then stores time and amount
        /// in the settings file.
        /// </summary>
        private void SaveRow(int row)
        {
            resultsControl.SaveCategory(row - 1, (int)this[row, COLUMN_TIME].Value, 
                                        (int)this[row, COLUMN_AMOUNT].Value, 
                                        (bool)this[row, COLUMN_AUTO].Value);
            SaveRowSettings(row, (int)this[row, COLUMN_TIME].Value, 
                                (int)this[row, COLUMN_AMOUNT].Value);
        }

        private void SaveRowSettings(int row, int time, int amount)
        {
            try
            {
                // With no settings file name given through Add, nothing is written to a file.
                // Write errors are ignored.
                if (settingsFileName != "")
                {
                    Settings settings = new Settings(false, settingsFileName);
                    // The section key is the category name shown in the row, the same key Add
                    // reads from.
                    Section section = settings.GetSection(this[row, COLUMN_CATEGORY].Value.ToString());
                    section.SetEntryValue("time", time.ToString());
                    section.SetEntryValue("amount", amount.ToString());
                }
            }
            catch
            { 
            }
        }
        
        /// <summary>
        /// Each row gets its own menu and item, attached to every one of its cells.
        /// </summary>
        private void AddPopUpMenu(int row)
        {
            AutoGridMenuItem[] items = new AutoGridMenuItem[1];

            items[0] = new AutoGridMenuItem(this.GetString("SET_VALUES_TO_ALL_ROWS.Text"), this.Font);
            items[0].Click += new System.EventHandler(MenuItemSetToAllClick);
            
            PopupMenu pm = new PopupMenu(this, items);

            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                this[row, i].AddController(pm);
            }
        }

        /// <summary>
        /// Copies the active row's time and amount to every other data row. It does nothing when no
        /// cell is active or the header row is active.
        /// </summary>
        private void MenuItemSetToAllClick(object sender, System.EventArgs e)
        {
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty)
            {
                return;
            }

            if (this.Selection.ActivePosition.Row < 1)
            {
                return;
            }

            int activeRow = this.Selection.ActivePosition.Row;
            int amount = (int)this[activeRow, COLUMN_AMOUNT].Value;
            int time = (int)this[activeRow, COLUMN_TIME].Value;
            for (int i = 1; i < this.Rows.Count; i++)
            {
                if (i != activeRow)
                {
                    this[i, COLUMN_AMOUNT].Value = amount;
                    this[i, COLUMN_TIME].Value = time;
                }
            }
        }

        #endregion
    }
        
    /// <summary>
    /// Menu item that draws itself with a given font and an optional image.
    /// </summary>
    public class AutoGridMenuItem : MenuItem
    {
        private Font font;
        private Image image;

        public AutoGridMenuItem(string text, Font font, Image image)
            : base(text)
        {
            this.image = image;
            this.font = font;
            this.OwnerDraw = true;
        }

        public AutoGridMenuItem(string text, Font font)
            : base(text)
        {
            this.font = font;
            this.OwnerDraw = true;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            // Adds 5 pixels of height and 30 of width to the text size, leaving room for the image
            // at the left.
            e.ItemHeight = (int)e.Graphics.MeasureString(this.Text, font).Height + 5;
            e.ItemWidth = (int)e.Graphics.MeasureString(this.Text, font).Width + 30;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            Color color = Color.Black;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                color = SystemColors.HighlightText;
            }
            e.DrawBackground();

            if (image != null)
            {
                e.Graphics.DrawImage(image, e.Bounds.Left + 3, e.Bounds.Top + 2);
            }

            // The text starts 25 pixels in, to the right of any image drawn 3 pixels in.
            e.Graphics.DrawString(this.Text, this.font, new SolidBrush(color),
                                    e.Bounds.Left + 25, e.Bounds.Top + 3);
       }
    }
    
    /// <summary>
    /// Grid controller that opens the context menu on right-click.
    /// </summary>
    public class PopupMenu : ControllerBase
    {
        ContextMenu menu = new ContextMenu();
        AutoPrintsGrid grid = null;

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

        public override void OnMouseUp(SourceGrid.CellContext sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
   
            if (e.Button == MouseButtons.Right)
            {                
                // Focusing the clicked cell first makes it the active position that
                // MenuItemSetToAllClick copies from.
                grid.Selection.Focus(sender.Position, true);
                menu.Show((Control)sender.Grid, new System.Drawing.Point(e.X, e.Y));
            }
        }
    }
}
