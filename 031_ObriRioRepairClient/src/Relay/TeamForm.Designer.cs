namespace ObriRio.RepairClient.Relay
{
    partial class TeamForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObriRio.RepairClient.Relay.TeamForm));
            this.labelResult = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.comboBoxStatus = new System.Windows.Forms.ComboBox();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxTeam = new System.Windows.Forms.TextBox();
            this.labelNumber = new System.Windows.Forms.Label();
            this.labelCompNo = new System.Windows.Forms.Label();
            this.textBoxCompNo = new System.Windows.Forms.TextBox();
            this.checkBoxLate = new System.Windows.Forms.CheckBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.labelLegs = new System.Windows.Forms.Label();
            this.maskedTextBoxResult = new System.Windows.Forms.MaskedTextBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.groupBoxMissingControls = new System.Windows.Forms.GroupBox();
            this.textBoxMissingPunches = new System.Windows.Forms.TextBox();
            this.groupBoxMissingControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelResult
            // 
            resources.ApplyResources(this.labelResult, "labelResult");
            this.labelResult.Name = "labelResult";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // comboBoxStatus
            // 
            this.comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStatus.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStatus, "comboBoxStatus");
            this.comboBoxStatus.Name = "comboBoxStatus";
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // textBoxTeam
            // 
            resources.ApplyResources(this.textBoxTeam, "textBoxTeam");
            this.textBoxTeam.Name = "textBoxTeam";
            this.textBoxTeam.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTeam_KeyPress);
            // 
            // labelNumber
            // 
            resources.ApplyResources(this.labelNumber, "labelNumber");
            this.labelNumber.Name = "labelNumber";
            // 
            // labelCompNo
            // 
            resources.ApplyResources(this.labelCompNo, "labelCompNo");
            this.labelCompNo.Name = "labelCompNo";
            // 
            // textBoxCompNo
            // 
            resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
            this.textBoxCompNo.Name = "textBoxCompNo";
            this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCompNo_KeyPress);
            // 
            // checkBoxLate
            // 
            resources.ApplyResources(this.checkBoxLate, "checkBoxLate");
            this.checkBoxLate.Name = "checkBoxLate";
            this.checkBoxLate.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // labelLegs
            // 
            resources.ApplyResources(this.labelLegs, "labelLegs");
            this.labelLegs.Name = "labelLegs";
            // 
            // maskedTextBoxResult
            // 
            resources.ApplyResources(this.maskedTextBoxResult, "maskedTextBoxResult");
            this.maskedTextBoxResult.Name = "maskedTextBoxResult";
            // 
            // labelCategory
            // 
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.Name = "labelCategory";
            // 
            // groupBoxMissingControls
            // 
            this.groupBoxMissingControls.Controls.Add(this.textBoxMissingPunches);
            resources.ApplyResources(this.groupBoxMissingControls, "groupBoxMissingControls");
            this.groupBoxMissingControls.Name = "groupBoxMissingControls";
            this.groupBoxMissingControls.TabStop = false;
            // 
            // textBoxMissingPunches
            // 
            resources.ApplyResources(this.textBoxMissingPunches, "textBoxMissingPunches");
            this.textBoxMissingPunches.Name = "textBoxMissingPunches";
            this.textBoxMissingPunches.ReadOnly = true;
            // 
            // TeamForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxMissingControls);
            this.Controls.Add(this.labelCategory);
            this.Controls.Add(this.maskedTextBoxResult);
            this.Controls.Add(this.labelLegs);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.checkBoxLate);
            this.Controls.Add(this.textBoxCompNo);
            this.Controls.Add(this.labelCompNo);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.textBoxTeam);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.comboBoxStatus);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelResult);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeamForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxMissingControls.ResumeLayout(false);
            this.groupBoxMissingControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ComboBox comboBoxStatus;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxTeam;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.Label labelCompNo;
        private System.Windows.Forms.TextBox textBoxCompNo;
        private System.Windows.Forms.CheckBox checkBoxLate;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelLegs;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxResult;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.GroupBox groupBoxMissingControls;
        private System.Windows.Forms.TextBox textBoxMissingPunches;

        #endregion
    }
}
