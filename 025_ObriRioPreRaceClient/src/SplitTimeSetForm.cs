/*
 * Dialog for working with the split points of a control point of the current competition day: the
 * combo box lists the day's control points, and picking one loads it into a SplitTimeSetGrid
 * hosted in panelGrid. The buttons hand calculating, clearing and naming to the grid, while the
 * form only sets the wait cursor, asks for confirmation and shows messages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.PreRaceClient.Grids;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public class SplitTimeSetForm : Form
    {
        private CompetitionDatabase db;
        private ObriRio.LanguageHandling.LanguageHandler langHandler;
        private string langCode;
        private SplitTimeSetGrid grid;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxSplitControl;
        private System.Windows.Forms.Label labelSplitControl;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Button buttonCalculate;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.GroupBox groupBoxSplitNameSet;
        private System.Windows.Forms.Button buttonAddNames;
        private System.Windows.Forms.CheckBox checkBoxAddOrderNumbers;
        private System.Windows.Forms.TextBox textBoxSplitPointName;
        private System.Windows.Forms.Label labelSplitName;

        public SplitTimeSetForm(CompetitionDatabase db, LanguageHandler langHandler, string langCode)
        {
            this.db = db;
            this.langHandler = langHandler;
            this.langCode = langCode;

            // Must run before the grid is created, because it builds panelGrid, which the grid is
            // placed in.
            InitializeComponent();
            //Initiate grid
            this.grid = new SplitTimeSetGrid(this.panelGrid, this, this.db, this.langHandler, "Stringtable", this.langCode);

            LoadForm();
        }

        /// <summary>
        /// Adds the Controlpoint objects themselves, so the combo shows their ToString text and the
        /// selection can be cast back. Nothing is selected afterwards, so the grid stays unloaded
        /// until the user picks a point; a null or empty array leaves the combo empty.
        /// </summary>
        private void LoadForm()
        {
            Controlpoint[] controlpoints = this.db.GetAllControlpointsOfCurrentDay();

            // load comboBox with controlpoints
            if (controlpoints != null && controlpoints.Length > 0)
            {
                foreach (Controlpoint cp in controlpoints)
                {
                    this.comboBoxSplitControl.Items.Add(cp);
                }
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A false result from CalculateSplitPoints shows a could-not-calculate message; an
        /// exception only restores the cursor, with no message.
        /// </summary>
        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            if (this.grid != null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    bool res = !this.grid.CalculateSplitPoints();

                    Cursor = Cursors.Default;

                    if (res)
                    {
                        Utilities.OkMessageBox(GetString("COULD_NOT_CALCULATE.Text"), MessageBoxIcon.Information);
                    }
                }
                catch
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Any answer other than No goes ahead with clearing.
            if (Utilities.MessageBox(GetString("CONFIRM_SPLIT_POINT_NAME_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    
                    this.grid.ClearSplitPoints();
                    
                    Cursor = Cursors.Default;
                }
                catch
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void comboBoxSplitControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when nothing is selected, and then the grid is not reloaded.
                if (this.comboBoxSplitControl.SelectedIndex >= 0)
                {
                    Cursor = Cursors.WaitCursor;

                    this.grid.Load((Controlpoint)this.comboBoxSplitControl.SelectedItem);
                    
                    Cursor = Cursors.Default;
                }
            }
            catch
            {
                Cursor = Cursors.Default;
            }
        }

        private void buttonAddNames_Click(object sender, EventArgs e)
        {
            if (this.grid != null)
            {
                try
                {
                    string splitPointName = this.textBoxSplitPointName.Text;

                    // An empty name does nothing; the check box state is passed along as the
                    // order-number flag.
                    if (splitPointName != null && splitPointName != "")
                    {
                        Cursor = Cursors.WaitCursor;

                        this.grid.SetSplitPointNames(splitPointName, this.checkBoxAddOrderNumbers.Checked);

                        Cursor = Cursors.Default;
                    }
                }
                catch
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private string GetString(string name)
        {
            return this.langHandler.GetLanguageString("Stringtable", name, this.langCode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, positions and sizes come from the form's resources. The combo is DropDownList so
        /// only the listed control points can be chosen, and the form is a fixed dialog without
        /// minimize or maximize buttons.
        /// </summary>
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
            // $this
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
    }
}
