namespace ObriRio.PreRaceClient
{
    partial class IofImportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IofImportForm));
            this.openFileDialogIof = new System.Windows.Forms.OpenFileDialog();
            this.groupBoxIofImport = new System.Windows.Forms.GroupBox();
            this.checkBoxCategories = new System.Windows.Forms.CheckBox();
            this.groupBoxIofFiles = new System.Windows.Forms.GroupBox();
            this.buttonRemoveIof = new System.Windows.Forms.Button();
            this.buttonAddIof = new System.Windows.Forms.Button();
            this.listBoxIofFiles = new System.Windows.Forms.ListBox();
            this.groupBoxImportToRegister = new System.Windows.Forms.GroupBox();
            this.checkBoxControlcodes = new System.Windows.Forms.CheckBox();
            this.checkBoxCourses = new System.Windows.Forms.CheckBox();
            this.checkBoxCompetitors = new System.Windows.Forms.CheckBox();
            this.checkBoxRegisterPersons = new System.Windows.Forms.CheckBox();
            this.checkBoxRegisterClubs = new System.Windows.Forms.CheckBox();
            this.checkBoxRegisterRanking = new System.Windows.Forms.CheckBox();
            this.buttonExecute = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.groupBoxIofImport.SuspendLayout();
            this.groupBoxIofFiles.SuspendLayout();
            this.groupBoxImportToRegister.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialogIof
            // 
            resources.ApplyResources(this.openFileDialogIof, "openFileDialogIof");
            this.openFileDialogIof.Multiselect = true;
            // 
            // groupBoxIofImport
            // 
            this.groupBoxIofImport.Controls.Add(this.checkBoxCompetitors);
            this.groupBoxIofImport.Controls.Add(this.checkBoxCourses);
            this.groupBoxIofImport.Controls.Add(this.checkBoxControlcodes);
            this.groupBoxIofImport.Controls.Add(this.checkBoxCategories);
            resources.ApplyResources(this.groupBoxIofImport, "groupBoxIofImport");
            this.groupBoxIofImport.Name = "groupBoxIofImport";
            this.groupBoxIofImport.TabStop = false;
            // 
            // checkBoxCategories
            // 
            resources.ApplyResources(this.checkBoxCategories, "checkBoxCategories");
            this.checkBoxCategories.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxCategories.Name = "checkBoxCategories";
            this.checkBoxCategories.UseVisualStyleBackColor = true;
            // 
            // groupBoxIofFiles
            // 
            this.groupBoxIofFiles.Controls.Add(this.buttonRemoveIof);
            this.groupBoxIofFiles.Controls.Add(this.buttonAddIof);
            this.groupBoxIofFiles.Controls.Add(this.listBoxIofFiles);
            resources.ApplyResources(this.groupBoxIofFiles, "groupBoxIofFiles");
            this.groupBoxIofFiles.Name = "groupBoxIofFiles";
            this.groupBoxIofFiles.TabStop = false;
            // 
            // buttonRemoveIof
            // 
            resources.ApplyResources(this.buttonRemoveIof, "buttonRemoveIof");
            this.buttonRemoveIof.Name = "buttonRemoveIof";
            this.buttonRemoveIof.UseVisualStyleBackColor = true;
            this.buttonRemoveIof.Click += new System.EventHandler(this.buttonRemoveIof_Click);
            // 
            // buttonAddIof
            // 
            resources.ApplyResources(this.buttonAddIof, "buttonAddIof");
            this.buttonAddIof.Name = "buttonAddIof";
            this.buttonAddIof.UseVisualStyleBackColor = true;
            this.buttonAddIof.Click += new System.EventHandler(this.buttonAddIof_Click);
            // 
            // listBoxIofFiles
            // 
            this.listBoxIofFiles.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxIofFiles, "listBoxIofFiles");
            this.listBoxIofFiles.Name = "listBoxIofFiles";
            this.listBoxIofFiles.Sorted = true;
            // 
            // groupBoxImportToRegister
            // 
            this.groupBoxImportToRegister.Controls.Add(this.checkBoxRegisterRanking);
            this.groupBoxImportToRegister.Controls.Add(this.checkBoxRegisterClubs);
            this.groupBoxImportToRegister.Controls.Add(this.checkBoxRegisterPersons);
            resources.ApplyResources(this.groupBoxImportToRegister, "groupBoxImportToRegister");
            this.groupBoxImportToRegister.Name = "groupBoxImportToRegister";
            this.groupBoxImportToRegister.TabStop = false;
            // 
            // checkBoxControlcodes
            // 
            resources.ApplyResources(this.checkBoxControlcodes, "checkBoxControlcodes");
            this.checkBoxControlcodes.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxControlcodes.Name = "checkBoxControlcodes";
            this.checkBoxControlcodes.UseVisualStyleBackColor = true;
            // 
            // checkBoxCourses
            // 
            resources.ApplyResources(this.checkBoxCourses, "checkBoxCourses");
            this.checkBoxCourses.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxCourses.Name = "checkBoxCourses";
            this.checkBoxCourses.UseVisualStyleBackColor = true;
            // 
            // checkBoxCompetitors
            // 
            resources.ApplyResources(this.checkBoxCompetitors, "checkBoxCompetitors");
            this.checkBoxCompetitors.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxCompetitors.Name = "checkBoxCompetitors";
            this.checkBoxCompetitors.UseVisualStyleBackColor = true;
            // 
            // checkBoxRegisterPersons
            // 
            resources.ApplyResources(this.checkBoxRegisterPersons, "checkBoxRegisterPersons");
            this.checkBoxRegisterPersons.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxRegisterPersons.Name = "checkBoxRegisterPersons";
            this.checkBoxRegisterPersons.UseVisualStyleBackColor = true;
            // 
            // checkBoxRegisterClubs
            // 
            resources.ApplyResources(this.checkBoxRegisterClubs, "checkBoxRegisterClubs");
            this.checkBoxRegisterClubs.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxRegisterClubs.Name = "checkBoxRegisterClubs";
            this.checkBoxRegisterClubs.UseVisualStyleBackColor = true;
            // 
            // checkBoxRegisterRanking
            // 
            resources.ApplyResources(this.checkBoxRegisterRanking, "checkBoxRegisterRanking");
            this.checkBoxRegisterRanking.MinimumSize = new System.Drawing.Size(130, 17);
            this.checkBoxRegisterRanking.Name = "checkBoxRegisterRanking";
            this.checkBoxRegisterRanking.UseVisualStyleBackColor = true;
            // 
            // buttonExecute
            // 
            resources.ApplyResources(this.buttonExecute, "buttonExecute");
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.UseVisualStyleBackColor = true;
            this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Click += new System.EventHandler(this.pictureBoxHelp_Click);
            // 
            // IofImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonExecute);
            this.Controls.Add(this.groupBoxImportToRegister);
            this.Controls.Add(this.groupBoxIofFiles);
            this.Controls.Add(this.groupBoxIofImport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IofImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxIofImport.ResumeLayout(false);
            this.groupBoxIofImport.PerformLayout();
            this.groupBoxIofFiles.ResumeLayout(false);
            this.groupBoxImportToRegister.ResumeLayout(false);
            this.groupBoxImportToRegister.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog openFileDialogIof;
        private System.Windows.Forms.GroupBox groupBoxIofImport;
        private System.Windows.Forms.GroupBox groupBoxIofFiles;
        private System.Windows.Forms.ListBox listBoxIofFiles;
        private System.Windows.Forms.Button buttonAddIof;
        private System.Windows.Forms.Button buttonRemoveIof;
        private System.Windows.Forms.CheckBox checkBoxCategories;
        private System.Windows.Forms.GroupBox groupBoxImportToRegister;
        private System.Windows.Forms.CheckBox checkBoxControlcodes;
        private System.Windows.Forms.CheckBox checkBoxCompetitors;
        private System.Windows.Forms.CheckBox checkBoxCourses;
        private System.Windows.Forms.CheckBox checkBoxRegisterRanking;
        private System.Windows.Forms.CheckBox checkBoxRegisterClubs;
        private System.Windows.Forms.CheckBox checkBoxRegisterPersons;
        private System.Windows.Forms.Button buttonExecute;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
    }
}
