namespace ObriRio.RepairClient
{
    partial class AddPersonIntoDayForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPersonIntoDayForm));
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.comboBoxCompetitionDay = new System.Windows.Forms.ComboBox();
			this.labelCompetitionDay = new System.Windows.Forms.Label();
			this.labelPersonInfo = new System.Windows.Forms.Label();
			this.labelCard = new System.Windows.Forms.Label();
			this.textBoxCard = new System.Windows.Forms.TextBox();
			this.labelCategory = new System.Windows.Forms.Label();
			this.comboBoxCategory = new System.Windows.Forms.ComboBox();
			this.labelCompNo = new System.Windows.Forms.Label();
			this.textBoxCompNo = new System.Windows.Forms.TextBox();
			this.buttonCalculateCompNo = new System.Windows.Forms.Button();
			this.labelStartTime = new System.Windows.Forms.Label();
			this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
			this.labelCourse = new System.Windows.Forms.Label();
			this.comboBoxCourse = new System.Windows.Forms.ComboBox();
			this.checkBoxLoanCard = new System.Windows.Forms.CheckBox();
			this.checkBoxLateEntrant = new System.Windows.Forms.CheckBox();
			this.checkBoxOutsider = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// comboBoxCompetitionDay
			// 
			this.comboBoxCompetitionDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCompetitionDay.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxCompetitionDay, "comboBoxCompetitionDay");
			this.comboBoxCompetitionDay.Name = "comboBoxCompetitionDay";
			this.comboBoxCompetitionDay.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompetitionDay_SelectedIndexChanged);
			// 
			// labelCompetitionDay
			// 
			resources.ApplyResources(this.labelCompetitionDay, "labelCompetitionDay");
			this.labelCompetitionDay.MinimumSize = new System.Drawing.Size(200, 0);
			this.labelCompetitionDay.Name = "labelCompetitionDay";
			// 
			// labelPersonInfo
			// 
			resources.ApplyResources(this.labelPersonInfo, "labelPersonInfo");
			this.labelPersonInfo.MinimumSize = new System.Drawing.Size(400, 0);
			this.labelPersonInfo.Name = "labelPersonInfo";
			// 
			// labelCard
			// 
			resources.ApplyResources(this.labelCard, "labelCard");
			this.labelCard.MinimumSize = new System.Drawing.Size(100, 0);
			this.labelCard.Name = "labelCard";
			// 
			// textBoxCard
			// 
			resources.ApplyResources(this.textBoxCard, "textBoxCard");
			this.textBoxCard.Name = "textBoxCard";
			this.textBoxCard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCard_KeyPress);
			// 
			// labelCategory
			// 
			resources.ApplyResources(this.labelCategory, "labelCategory");
			this.labelCategory.MinimumSize = new System.Drawing.Size(200, 0);
			this.labelCategory.Name = "labelCategory";
			// 
			// comboBoxCategory
			// 
			this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCategory.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
			this.comboBoxCategory.Name = "comboBoxCategory";
			this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
			// 
			// labelCompNo
			// 
			resources.ApplyResources(this.labelCompNo, "labelCompNo");
			this.labelCompNo.MinimumSize = new System.Drawing.Size(200, 0);
			this.labelCompNo.Name = "labelCompNo";
			// 
			// textBoxCompNo
			// 
			resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
			this.textBoxCompNo.Name = "textBoxCompNo";
			this.textBoxCompNo.TextChanged += new System.EventHandler(this.textBoxCompNo_TextChanged);
			this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCompNo_KeyPress);
			// 
			// buttonCalculateCompNo
			// 
			resources.ApplyResources(this.buttonCalculateCompNo, "buttonCalculateCompNo");
			this.buttonCalculateCompNo.Name = "buttonCalculateCompNo";
			this.buttonCalculateCompNo.UseVisualStyleBackColor = true;
			this.buttonCalculateCompNo.Click += new System.EventHandler(this.buttonCalculateCompNo_Click);
			// 
			// labelStartTime
			// 
			resources.ApplyResources(this.labelStartTime, "labelStartTime");
			this.labelStartTime.MinimumSize = new System.Drawing.Size(100, 0);
			this.labelStartTime.Name = "labelStartTime";
			// 
			// dateTimePickerStartTime
			// 
			this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dateTimePickerStartTime, "dateTimePickerStartTime");
			this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
			this.dateTimePickerStartTime.ShowUpDown = true;
			// 
			// labelCourse
			// 
			resources.ApplyResources(this.labelCourse, "labelCourse");
			this.labelCourse.MinimumSize = new System.Drawing.Size(100, 0);
			this.labelCourse.Name = "labelCourse";
			// 
			// comboBoxCourse
			// 
			this.comboBoxCourse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCourse.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxCourse, "comboBoxCourse");
			this.comboBoxCourse.Name = "comboBoxCourse";
			// 
			// checkBoxLoanCard
			// 
			resources.ApplyResources(this.checkBoxLoanCard, "checkBoxLoanCard");
			this.checkBoxLoanCard.MinimumSize = new System.Drawing.Size(200, 0);
			this.checkBoxLoanCard.Name = "checkBoxLoanCard";
			this.checkBoxLoanCard.UseVisualStyleBackColor = true;
			// 
			// checkBoxLateEntrant
			// 
			resources.ApplyResources(this.checkBoxLateEntrant, "checkBoxLateEntrant");
			this.checkBoxLateEntrant.MinimumSize = new System.Drawing.Size(200, 0);
			this.checkBoxLateEntrant.Name = "checkBoxLateEntrant";
			this.checkBoxLateEntrant.UseVisualStyleBackColor = true;
			// 
			// checkBoxOutsider
			// 
			resources.ApplyResources(this.checkBoxOutsider, "checkBoxOutsider");
			this.checkBoxOutsider.MinimumSize = new System.Drawing.Size(200, 0);
			this.checkBoxOutsider.Name = "checkBoxOutsider";
			this.checkBoxOutsider.UseVisualStyleBackColor = true;
			// 
			// AddPersonIntoDayForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxOutsider);
			this.Controls.Add(this.checkBoxLateEntrant);
			this.Controls.Add(this.checkBoxLoanCard);
			this.Controls.Add(this.comboBoxCourse);
			this.Controls.Add(this.labelCourse);
			this.Controls.Add(this.dateTimePickerStartTime);
			this.Controls.Add(this.labelStartTime);
			this.Controls.Add(this.buttonCalculateCompNo);
			this.Controls.Add(this.textBoxCompNo);
			this.Controls.Add(this.labelCompNo);
			this.Controls.Add(this.comboBoxCategory);
			this.Controls.Add(this.labelCategory);
			this.Controls.Add(this.textBoxCard);
			this.Controls.Add(this.labelCard);
			this.Controls.Add(this.labelPersonInfo);
			this.Controls.Add(this.labelCompetitionDay);
			this.Controls.Add(this.comboBoxCompetitionDay);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonAdd);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddPersonIntoDayForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		    }

		#endregion

		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ComboBox comboBoxCompetitionDay;
		private System.Windows.Forms.Label labelCompetitionDay;
		private System.Windows.Forms.Label labelPersonInfo;
		private System.Windows.Forms.Label labelCard;
		private System.Windows.Forms.TextBox textBoxCard;
		private System.Windows.Forms.Label labelCategory;
		private System.Windows.Forms.ComboBox comboBoxCategory;
		private System.Windows.Forms.Label labelCompNo;
		private System.Windows.Forms.TextBox textBoxCompNo;
		private System.Windows.Forms.Button buttonCalculateCompNo;
		private System.Windows.Forms.Label labelStartTime;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
		private System.Windows.Forms.Label labelCourse;
		private System.Windows.Forms.ComboBox comboBoxCourse;
		private System.Windows.Forms.CheckBox checkBoxLoanCard;
		private System.Windows.Forms.CheckBox checkBoxLateEntrant;
		private System.Windows.Forms.CheckBox checkBoxOutsider;
    }
}
