/*
 * Lets the user pick one of the current day's control points, loads its split data into a
 * SplitTimeSetGrid hosted in panelGrid, and then calculates, clears or names split points through
 * that grid. The constructor stores the database and language settings, builds the controls,
 * creates the grid on the panel and finally fills the control point combo box. Each handler shows
 * a wait cursor around its grid call and restores the default cursor on both the normal and the
 * exception path. User messages come from the "Stringtable" string table in the chosen language.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public class SplitTimeSetForm : Form
    {
        private IContainer components;
        private ComboBox comboBoxSplitControl;
        private Label labelSplitControl;
        private Panel panelGrid;
        private Button buttonExit;
        private Button buttonCalculate;
        private Button buttonClear;
        private GroupBox groupBoxSplitNameSet;
        private Button buttonAddNames;
        private CheckBox checkBoxAddOrderNumbers;
        private TextBox textBoxSplitPointName;
        private Label labelSplitName;

        private CompetitionDatabase db;
        private LanguageHandler langHandler;
        private string langCode;
        /// <summary>
        /// Created once in the constructor; every handler except Exit passes its work to this grid.
        /// </summary>
        private ObriRio.PreRaceClient.Grids.SplitTimeSetGrid grid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitTimeSetForm));
            this.comboBoxSplitControl = new System.Windows.Forms.ComboBox();
            this.labelSplitControl = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonCalculate = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.groupBoxSplitNameSet = new System.Windows.Forms.GroupBox();
            this.buttonAddNames = new System.Windows.Forms.Button();
            this.checkBoxAddOrderNumbers = new System.Windows.Forms.CheckBox();
            this.textBoxSplitPointName = new System.Windows.Forms.TextBox();
            this.labelSplitName = new System.Windows.Forms.Label();
            this.groupBoxSplitNameSet.SuspendLayout();
            this.SuspendLayout();

            // 
            // comboBoxSplitControl
            // 
            this.comboBoxSplitControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSplitControl.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSplitControl, "comboBoxSplitControl");
            this.comboBoxSplitControl.Name = "comboBoxSplitControl";
            this.comboBoxSplitControl.SelectedIndexChanged += new System.EventHandler(this.comboBoxSplitControl_SelectedIndexChanged);
            // 
            // labelSplitControl
            // 
            resources.ApplyResources(this.labelSplitControl, "labelSplitControl");
            this.labelSplitControl.MinimumSize = new System.Drawing.Size(200, 0);
            this.labelSplitControl.Name = "labelSplitControl";
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonCalculate
            // 
            resources.ApplyResources(this.buttonCalculate, "buttonCalculate");
            this.buttonCalculate.MinimumSize = new System.Drawing.Size(130, 25);
            this.buttonCalculate.Name = "buttonCalculate";
            this.buttonCalculate.UseVisualStyleBackColor = true;
            this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.MinimumSize = new System.Drawing.Size(130, 25);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // groupBoxSplitNameSet
            // 
            this.groupBoxSplitNameSet.Controls.Add(this.buttonAddNames);
            this.groupBoxSplitNameSet.Controls.Add(this.checkBoxAddOrderNumbers);
            this.groupBoxSplitNameSet.Controls.Add(this.textBoxSplitPointName);
            this.groupBoxSplitNameSet.Controls.Add(this.labelSplitName);
            resources.ApplyResources(this.groupBoxSplitNameSet, "groupBoxSplitNameSet");
            this.groupBoxSplitNameSet.Name = "groupBoxSplitNameSet";
            this.groupBoxSplitNameSet.TabStop = false;
            // 
            // buttonAddNames
            // 
            resources.ApplyResources(this.buttonAddNames, "buttonAddNames");
            this.buttonAddNames.Name = "buttonAddNames";
            this.buttonAddNames.UseVisualStyleBackColor = true;
            this.buttonAddNames.Click += new System.EventHandler(this.buttonAddNames_Click);
            // 
            // checkBoxAddOrderNumbers
            // 
            resources.ApplyResources(this.checkBoxAddOrderNumbers, "checkBoxAddOrderNumbers");
            this.checkBoxAddOrderNumbers.MinimumSize = new System.Drawing.Size(200, 0);
            this.checkBoxAddOrderNumbers.Name = "checkBoxAddOrderNumbers";
            this.checkBoxAddOrderNumbers.UseVisualStyleBackColor = true;
            // 
            // textBoxSplitPointName
            // 
            resources.ApplyResources(this.textBoxSplitPointName, "textBoxSplitPointName");
            this.textBoxSplitPointName.Name = "textBoxSplitPointName";
            // 
            // labelSplitName
            // 
            resources.ApplyResources(this.labelSplitName, "labelSplitName");
            this.labelSplitName.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelSplitName.Name = "labelSplitName";
            // 
            // SplitTimeSetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxSplitNameSet);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonCalculate);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.labelSplitControl);
            this.Controls.Add(this.comboBoxSplitControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplitTimeSetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxSplitNameSet.ResumeLayout(false);
            this.groupBoxSplitNameSet.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public SplitTimeSetForm(CompetitionDatabase db, LanguageHandler langHandler, string langCode)
        {
            this.db = db;
            this.langHandler = langHandler;
            this.langCode = langCode;

            // Must run before the grid is created, because the grid is handed panelGrid, which is
            // null until this call.
            this.InitializeComponent();
            this.grid = new ObriRio.PreRaceClient.Grids.SplitTimeSetGrid(this.panelGrid, this, this.db, this.langHandler, "Stringtable", this.langCode);

            this.LoadForm();
        }

        private void LoadForm()
        {
            Controlpoint[] controlpoints = this.db.GetAllControlpointsOfCurrentDay();
            // A null or empty result leaves the combo box empty, so no grid load can ever be
            // triggered.
            if (controlpoints != null && controlpoints.Length > 0)
            {
                foreach (Controlpoint cp in controlpoints)
                {
                    // The Controlpoint object itself is stored, which lets the selection handler
                    // cast SelectedItem straight back to Controlpoint.
                    this.comboBoxSplitControl.Items.Add(cp);
                }
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            if (this.grid != null)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // A false return from the grid means the calculation did not succeed; the
                    // cursor is reset before the message box appears.
                    bool failed = !this.grid.CalculateSplitPoints();
                    this.Cursor = Cursors.Default;
                    if (failed)
                    {
                        Utilities.OkMessageBox(this.GetString("COULD_NOT_CALCULATE.Text"), MessageBoxIcon.Information);
                    }
                }
                catch
                {
                    // An exception from the grid shows no message here; only the cursor is
                    // restored.
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Only an explicit No cancels; Yes goes on to clear the split points.
            if (Utilities.MessageBox(this.GetString("CONFIRM_SPLIT_POINT_NAME_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.grid.ClearSplitPoints();
                this.Cursor = Cursors.Default;
            }
            catch
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void comboBoxSplitControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when no item is selected, and the grid is not loaded in that
                // case.
                if (this.comboBoxSplitControl.SelectedIndex >= 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.grid.Load((Controlpoint)this.comboBoxSplitControl.SelectedItem);
                    this.Cursor = Cursors.Default;
                }
            }
            catch
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void buttonAddNames_Click(object sender, EventArgs e)
        {
            if (this.grid != null)
            {
                try
                {
                    string splitName = this.textBoxSplitPointName.Text;
                    // An empty name does nothing and shows no message, but a whitespace-only name
                    // such as " " passes this test and reaches the grid.
                    if (splitName != null && splitName != "")
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // The checkbox state is passed along as the second argument.
                        this.grid.SetSplitPointNames(splitName, this.checkBoxAddOrderNumbers.Checked);
                        this.Cursor = Cursors.Default;
                    }
                }
                catch
                {
                    this.Cursor = Cursors.Default;
                }
            }            
        }
       
        private string GetString(string name)
        {
            // Uses the same "Stringtable" table name that the constructor gives the grid.
            return this.langHandler.GetLanguageString("Stringtable", name, this.langCode);
        }
    }
}
