namespace ObriRio.PreRaceClient {
	partial class NewRaceForm {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewRaceForm));
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.labelOrganizer = new System.Windows.Forms.Label();
            this.textBoxOrganizer = new System.Windows.Forms.TextBox();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.maskedTextBoxStartTime = new System.Windows.Forms.MaskedTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureBoxNewCompetitionHelp = new System.Windows.Forms.PictureBox();
            this.saveFileDialogRace = new System.Windows.Forms.SaveFileDialog();
            this.toolTipNewCompetition = new System.Windows.Forms.ToolTip(this.components);
            this.labelDays = new System.Windows.Forms.Label();
            this.numericUpDownDays = new System.Windows.Forms.NumericUpDown();
            this.groupBoxCompetitionType = new System.Windows.Forms.GroupBox();
            this.radioButtonRelay = new System.Windows.Forms.RadioButton();
            this.radioButtonPersonal = new System.Windows.Forms.RadioButton();
            this.labelCompetitionDay = new System.Windows.Forms.Label();
            this.groupBoxTimingAccuracy = new System.Windows.Forms.GroupBox();
            this.radioButtonHundredOfASecond = new System.Windows.Forms.RadioButton();
            this.radioButtonTenthOfASecond = new System.Windows.Forms.RadioButton();
            this.radioButtonSecond = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNewCompetitionHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).BeginInit();
            this.groupBoxCompetitionType.SuspendLayout();
            this.groupBoxTimingAccuracy.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.MinimumSize = new System.Drawing.Size(136, 13);
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.TextBoxNameTextChanged);
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.MinimumSize = new System.Drawing.Size(168, 13);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.UseCompatibleTextRendering = true;
            // 
            // textBoxLocation
            // 
            resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.TextChanged += new System.EventHandler(this.TextBoxLocationTextChanged);
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.MinimumSize = new System.Drawing.Size(144, 13);
            this.labelDate.Name = "labelDate";
            // 
            // dateTimePickerDate
            // 
            this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerDate, "dateTimePickerDate");
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            this.dateTimePickerDate.ValueChanged += new System.EventHandler(this.DateTimePickerDateValueChanged);
            // 
            // labelOrganizer
            // 
            resources.ApplyResources(this.labelOrganizer, "labelOrganizer");
            this.labelOrganizer.MinimumSize = new System.Drawing.Size(144, 13);
            this.labelOrganizer.Name = "labelOrganizer";
            // 
            // textBoxOrganizer
            // 
            resources.ApplyResources(this.textBoxOrganizer, "textBoxOrganizer");
            this.textBoxOrganizer.Name = "textBoxOrganizer";
            this.textBoxOrganizer.TextChanged += new System.EventHandler(this.TextBoxOrganizerTextChanged);
            // 
            // labelStartTime
            // 
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.MinimumSize = new System.Drawing.Size(144, 13);
            this.labelStartTime.Name = "labelStartTime";
            // 
            // maskedTextBoxStartTime
            // 
            resources.ApplyResources(this.maskedTextBoxStartTime, "maskedTextBoxStartTime");
            this.maskedTextBoxStartTime.Name = "maskedTextBoxStartTime";
            this.maskedTextBoxStartTime.TextChanged += new System.EventHandler(this.MaskedTextBoxStartTimeTextChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseCompatibleTextRendering = true;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOKClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseCompatibleTextRendering = true;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // pictureBoxNewCompetitionHelp
            // 
            this.pictureBoxNewCompetitionHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pictureBoxNewCompetitionHelp, "pictureBoxNewCompetitionHelp");
            this.pictureBoxNewCompetitionHelp.Name = "pictureBoxNewCompetitionHelp";
            this.pictureBoxNewCompetitionHelp.TabStop = false;
            this.pictureBoxNewCompetitionHelp.Click += new System.EventHandler(this.PictureBoxNewCompetitionHelpClick);
            // 
            // labelDays
            // 
            resources.ApplyResources(this.labelDays, "labelDays");
            this.labelDays.MinimumSize = new System.Drawing.Size(175, 0);
            this.labelDays.Name = "labelDays";
            // 
            // numericUpDownDays
            // 
            resources.ApplyResources(this.numericUpDownDays, "numericUpDownDays");
            this.numericUpDownDays.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDownDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDays.Name = "numericUpDownDays";
            this.numericUpDownDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBoxCompetitionType
            // 
            this.groupBoxCompetitionType.Controls.Add(this.radioButtonRelay);
            this.groupBoxCompetitionType.Controls.Add(this.radioButtonPersonal);
            this.groupBoxCompetitionType.Controls.Add(this.labelDays);
            this.groupBoxCompetitionType.Controls.Add(this.numericUpDownDays);
            resources.ApplyResources(this.groupBoxCompetitionType, "groupBoxCompetitionType");
            this.groupBoxCompetitionType.Name = "groupBoxCompetitionType";
            this.groupBoxCompetitionType.TabStop = false;
            // 
            // radioButtonRelay
            // 
            resources.ApplyResources(this.radioButtonRelay, "radioButtonRelay");
            this.radioButtonRelay.MinimumSize = new System.Drawing.Size(190, 0);
            this.radioButtonRelay.Name = "radioButtonRelay";
            this.radioButtonRelay.UseVisualStyleBackColor = true;
            this.radioButtonRelay.CheckedChanged += new System.EventHandler(this.radioButtonRelay_CheckedChanged);
            // 
            // radioButtonPersonal
            // 
            resources.ApplyResources(this.radioButtonPersonal, "radioButtonPersonal");
            this.radioButtonPersonal.Checked = true;
            this.radioButtonPersonal.MinimumSize = new System.Drawing.Size(190, 0);
            this.radioButtonPersonal.Name = "radioButtonPersonal";
            this.radioButtonPersonal.TabStop = true;
            this.radioButtonPersonal.UseVisualStyleBackColor = true;
            this.radioButtonPersonal.CheckedChanged += new System.EventHandler(this.radioButtonPersonal_CheckedChanged);
            // 
            // labelCompetitionDay
            // 
            resources.ApplyResources(this.labelCompetitionDay, "labelCompetitionDay");
            this.labelCompetitionDay.MinimumSize = new System.Drawing.Size(200, 0);
            this.labelCompetitionDay.Name = "labelCompetitionDay";
            // 
            // groupBoxTimingAccuracy
            // 
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonHundredOfASecond);
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonTenthOfASecond);
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonSecond);
            resources.ApplyResources(this.groupBoxTimingAccuracy, "groupBoxTimingAccuracy");
            this.groupBoxTimingAccuracy.Name = "groupBoxTimingAccuracy";
            this.groupBoxTimingAccuracy.TabStop = false;
            // 
            // radioButtonHundredOfASecond
            // 
            resources.ApplyResources(this.radioButtonHundredOfASecond, "radioButtonHundredOfASecond");
            this.radioButtonHundredOfASecond.MinimumSize = new System.Drawing.Size(150, 0);
            this.radioButtonHundredOfASecond.Name = "radioButtonHundredOfASecond";
            this.radioButtonHundredOfASecond.UseVisualStyleBackColor = true;
            this.radioButtonHundredOfASecond.CheckedChanged += new System.EventHandler(this.radioButtonHundredOfASecond_CheckedChanged);
            // 
            // radioButtonTenthOfASecond
            // 
            resources.ApplyResources(this.radioButtonTenthOfASecond, "radioButtonTenthOfASecond");
            this.radioButtonTenthOfASecond.MinimumSize = new System.Drawing.Size(150, 0);
            this.radioButtonTenthOfASecond.Name = "radioButtonTenthOfASecond";
            this.radioButtonTenthOfASecond.UseVisualStyleBackColor = true;
            this.radioButtonTenthOfASecond.CheckedChanged += new System.EventHandler(this.radioButtonTenthOfASecond_CheckedChanged);
            // 
            // radioButtonSecond
            // 
            resources.ApplyResources(this.radioButtonSecond, "radioButtonSecond");
            this.radioButtonSecond.Checked = true;
            this.radioButtonSecond.MinimumSize = new System.Drawing.Size(150, 0);
            this.radioButtonSecond.Name = "radioButtonSecond";
            this.radioButtonSecond.TabStop = true;
            this.radioButtonSecond.UseVisualStyleBackColor = true;
            this.radioButtonSecond.CheckedChanged += new System.EventHandler(this.radioButtonSecond_CheckedChanged);
            // 
            // NewRaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTimingAccuracy);
            this.Controls.Add(this.labelCompetitionDay);
            this.Controls.Add(this.groupBoxCompetitionType);
            this.Controls.Add(this.pictureBoxNewCompetitionHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.maskedTextBoxStartTime);
            this.Controls.Add(this.labelStartTime);
            this.Controls.Add(this.textBoxOrganizer);
            this.Controls.Add(this.labelOrganizer);
            this.Controls.Add(this.dateTimePickerDate);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.textBoxLocation);
            this.Controls.Add(this.labelLocation);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRaceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.NewRaceFormActivated);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNewCompetitionHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).EndInit();
            this.groupBoxCompetitionType.ResumeLayout(false);
            this.groupBoxCompetitionType.PerformLayout();
            this.groupBoxTimingAccuracy.ResumeLayout(false);
            this.groupBoxTimingAccuracy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerDate;
		private System.Windows.Forms.Label labelOrganizer;
		private System.Windows.Forms.TextBox textBoxOrganizer;
		private System.Windows.Forms.Label labelStartTime;
		private System.Windows.Forms.MaskedTextBox maskedTextBoxStartTime;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.PictureBox pictureBoxNewCompetitionHelp;
		private System.Windows.Forms.SaveFileDialog saveFileDialogRace;
        private System.Windows.Forms.ToolTip toolTipNewCompetition;
        private System.Windows.Forms.Label labelDays;
        private System.Windows.Forms.NumericUpDown numericUpDownDays;
        private System.Windows.Forms.GroupBox groupBoxCompetitionType;
        private System.Windows.Forms.RadioButton radioButtonPersonal;
        private System.Windows.Forms.RadioButton radioButtonRelay;
        private System.Windows.Forms.Label labelCompetitionDay;
        private System.Windows.Forms.GroupBox groupBoxTimingAccuracy;
        private System.Windows.Forms.RadioButton radioButtonHundredOfASecond;
        private System.Windows.Forms.RadioButton radioButtonTenthOfASecond;
        private System.Windows.Forms.RadioButton radioButtonSecond;
	}
}
