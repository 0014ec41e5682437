namespace ObriRio.PreRaceClient
{
    public partial class FinalCategoryCreationForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinalCategoryCreationForm));
            this.textBoxFinalFile = new System.Windows.Forms.TextBox();
            this.labelFinalFile = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.listBoxCategories = new System.Windows.Forms.ListBox();
            this.labelCategories = new System.Windows.Forms.Label();
            this.buttonAddFinalCategory = new System.Windows.Forms.Button();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonExecute = new System.Windows.Forms.Button();
            this.checkBoxBFinals = new System.Windows.Forms.CheckBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxRaffleSameClub = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxFinalFile
            // 
            resources.ApplyResources(this.textBoxFinalFile, "textBoxFinalFile");
            this.textBoxFinalFile.Name = "textBoxFinalFile";
            // 
            // labelFinalFile
            // 
            resources.ApplyResources(this.labelFinalFile, "labelFinalFile");
            this.labelFinalFile.MinimumSize = new System.Drawing.Size(200, 0);
            this.labelFinalFile.Name = "labelFinalFile";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // listBoxCategories
            // 
            this.listBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxCategories, "listBoxCategories");
            this.listBoxCategories.Name = "listBoxCategories";
            this.listBoxCategories.DoubleClick += new System.EventHandler(this.listBoxCategories_DoubleClick);
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.MinimumSize = new System.Drawing.Size(70, 0);
            this.labelCategories.Name = "labelCategories";
            // 
            // buttonAddFinalCategory
            // 
            resources.ApplyResources(this.buttonAddFinalCategory, "buttonAddFinalCategory");
            this.buttonAddFinalCategory.Name = "buttonAddFinalCategory";
            this.buttonAddFinalCategory.UseVisualStyleBackColor = true;
            this.buttonAddFinalCategory.Click += new System.EventHandler(this.buttonAddFinalCategory_Click);
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonExecute
            // 
            resources.ApplyResources(this.buttonExecute, "buttonExecute");
            this.buttonExecute.Name = "buttonExecute";
            this.buttonExecute.UseVisualStyleBackColor = true;
            this.buttonExecute.Click += new System.EventHandler(this.buttonExecute_Click);
            // 
            // checkBoxBFinals
            // 
            resources.ApplyResources(this.checkBoxBFinals, "checkBoxBFinals");
            this.checkBoxBFinals.MinimumSize = new System.Drawing.Size(450, 0);
            this.checkBoxBFinals.Name = "checkBoxBFinals";
            this.checkBoxBFinals.UseVisualStyleBackColor = true;
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Click += new System.EventHandler(this.pictureBoxHelp_Click);
            // 
            // checkBoxRaffleSameClub
            // 
            resources.ApplyResources(this.checkBoxRaffleSameClub, "checkBoxRaffleSameClub");
            this.checkBoxRaffleSameClub.MinimumSize = new System.Drawing.Size(450, 0);
            this.checkBoxRaffleSameClub.Name = "checkBoxRaffleSameClub";
            this.checkBoxRaffleSameClub.UseVisualStyleBackColor = true;
            // 
            // FinalCategoryCreationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxRaffleSameClub);
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.checkBoxBFinals);
            this.Controls.Add(this.buttonExecute);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.buttonAddFinalCategory);
            this.Controls.Add(this.labelCategories);
            this.Controls.Add(this.listBoxCategories);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.labelFinalFile);
            this.Controls.Add(this.textBoxFinalFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FinalCategoryCreationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FinalCategoryCreationForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxFinalFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ListBox listBoxCategories;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.Button buttonAddFinalCategory;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonExecute;
        private System.Windows.Forms.CheckBox checkBoxBFinals;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.CheckBox checkBoxRaffleSameClub;
        private System.Windows.Forms.Label labelFinalFile;
    }
}
