namespace ObriRio.PreRaceClient
{
    partial class CourseDistributionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CourseDistributionForm));
            this.buttonExit = new System.Windows.Forms.Button();
            this.checkedListBoxCategories = new System.Windows.Forms.CheckedListBox();
            this.groupBoxDistributionType = new System.Windows.Forms.GroupBox();
            this.radioButtonVannes = new System.Windows.Forms.RadioButton();
            this.radioButtonMotala = new System.Windows.Forms.RadioButton();
            this.radioButtonImportFile = new System.Windows.Forms.RadioButton();
            this.groupBoxCategories = new System.Windows.Forms.GroupBox();
            this.buttonSelectUnselect = new System.Windows.Forms.Button();
            this.buttonExecute = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.groupBoxEncoding = new System.Windows.Forms.GroupBox();
            this.comboBoxEncoding = new System.Windows.Forms.ComboBox();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.textBoxSeparator = new System.Windows.Forms.TextBox();
            this.groupBoxDistributionType.SuspendLayout();
            this.groupBoxCategories.SuspendLayout();
            this.groupBoxEncoding.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkedListBoxCategories
            // 
            this.checkedListBoxCategories.CheckOnClick = true;
            this.checkedListBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxCategories, "checkedListBoxCategories");
            this.checkedListBoxCategories.Name = "checkedListBoxCategories";
            // 
            // groupBoxDistributionType
            // 
            this.groupBoxDistributionType.Controls.Add(this.radioButtonVannes);
            this.groupBoxDistributionType.Controls.Add(this.radioButtonMotala);
            this.groupBoxDistributionType.Controls.Add(this.radioButtonImportFile);
            resources.ApplyResources(this.groupBoxDistributionType, "groupBoxDistributionType");
            this.groupBoxDistributionType.Name = "groupBoxDistributionType";
            this.groupBoxDistributionType.TabStop = false;
            // 
            // radioButtonVannes
            // 
            resources.ApplyResources(this.radioButtonVannes, "radioButtonVannes");
            this.radioButtonVannes.Name = "radioButtonVannes";
            this.radioButtonVannes.TabStop = true;
            this.radioButtonVannes.UseVisualStyleBackColor = true;
            // 
            // radioButtonMotala
            // 
            resources.ApplyResources(this.radioButtonMotala, "radioButtonMotala");
            this.radioButtonMotala.Name = "radioButtonMotala";
            this.radioButtonMotala.TabStop = true;
            this.radioButtonMotala.UseVisualStyleBackColor = true;
            // 
            // radioButtonImportFile
            // 
            resources.ApplyResources(this.radioButtonImportFile, "radioButtonImportFile");
            this.radioButtonImportFile.Checked = true;
            this.radioButtonImportFile.Name = "radioButtonImportFile";
            this.radioButtonImportFile.TabStop = true;
            this.radioButtonImportFile.UseVisualStyleBackColor = true;
            this.radioButtonImportFile.CheckedChanged += new System.EventHandler(this.radioButtonImportFile_CheckedChanged);
            // 
            // groupBoxCategories
            // 
            this.groupBoxCategories.Controls.Add(this.buttonSelectUnselect);
            this.groupBoxCategories.Controls.Add(this.checkedListBoxCategories);
            resources.ApplyResources(this.groupBoxCategories, "groupBoxCategories");
            this.groupBoxCategories.Name = "groupBoxCategories";
            this.groupBoxCategories.TabStop = false;
            // 
            // buttonSelectUnselect
            // 
            resources.ApplyResources(this.buttonSelectUnselect, "buttonSelectUnselect");
            this.buttonSelectUnselect.Name = "buttonSelectUnselect";
            this.buttonSelectUnselect.UseVisualStyleBackColor = true;
            this.buttonSelectUnselect.Click += new System.EventHandler(this.buttonSelectUnselect_Click);
            // 
            // buttonExecute
            // 
            resources.ApplyResources(this.buttonExecute, "buttonExecute");
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.UseVisualStyleBackColor = true;
            this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // groupBoxEncoding
            // 
            this.groupBoxEncoding.Controls.Add(this.comboBoxEncoding);
            resources.ApplyResources(this.groupBoxEncoding, "groupBoxEncoding");
            this.groupBoxEncoding.Name = "groupBoxEncoding";
            this.groupBoxEncoding.TabStop = false;
            // 
            // comboBoxEncoding
            // 
            this.comboBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoding.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEncoding, "comboBoxEncoding");
            this.comboBoxEncoding.Name = "comboBoxEncoding";
            // 
            // labelSeparator
            // 
            resources.ApplyResources(this.labelSeparator, "labelSeparator");
            this.labelSeparator.Name = "labelSeparator";
            // 
            // textBoxSeparator
            // 
            resources.ApplyResources(this.textBoxSeparator, "textBoxSeparator");
            this.textBoxSeparator.Name = "textBoxSeparator";
            // 
            // CourseDistributionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxSeparator);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.groupBoxEncoding);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonExecute);
            this.Controls.Add(this.groupBoxCategories);
            this.Controls.Add(this.groupBoxDistributionType);
            this.Controls.Add(this.buttonExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CourseDistributionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxDistributionType.ResumeLayout(false);
            this.groupBoxDistributionType.PerformLayout();
            this.groupBoxCategories.ResumeLayout(false);
            this.groupBoxEncoding.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.CheckedListBox checkedListBoxCategories;
        private System.Windows.Forms.GroupBox groupBoxDistributionType;
        private System.Windows.Forms.RadioButton radioButtonVannes;
        private System.Windows.Forms.RadioButton radioButtonMotala;
        private System.Windows.Forms.RadioButton radioButtonImportFile;
        private System.Windows.Forms.GroupBox groupBoxCategories;
        private System.Windows.Forms.Button buttonExecute;
        private System.Windows.Forms.Button buttonSelectUnselect;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.GroupBox groupBoxEncoding;
        private System.Windows.Forms.ComboBox comboBoxEncoding;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.TextBox textBoxSeparator;
    }
}
