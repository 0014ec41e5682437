namespace ObriRio.RepairClient {
    partial class AddCompetitorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCompetitorForm));
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.labelSubCategory = new System.Windows.Forms.Label();
            this.comboBoxSubCategory = new System.Windows.Forms.ComboBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.labelLicense = new System.Windows.Forms.Label();
            this.textBoxLicense = new System.Windows.Forms.TextBox();
            this.labelCard = new System.Windows.Forms.Label();
            this.textBoxCard = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.checkBoxLoanCard = new System.Windows.Forms.CheckBox();
            this.labelClub = new System.Windows.Forms.Label();
            this.comboBoxClub = new System.Windows.Forms.ComboBox();
            this.labelCourse = new System.Windows.Forms.Label();
            this.comboBoxCourse = new System.Windows.Forms.ComboBox();
            this.labelBirthYear = new System.Windows.Forms.Label();
            this.textBoxBirthYear = new System.Windows.Forms.TextBox();
            this.labelCompNo = new System.Windows.Forms.Label();
            this.textBoxCompNo = new System.Windows.Forms.TextBox();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.checkBoxLate = new System.Windows.Forms.CheckBox();
            this.checkBoxOutsider = new System.Windows.Forms.CheckBox();
            this.buttonFreeCompno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            // 
            // labelCategory
            // 
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelCategory.Name = "labelCategory";
            // 
            // labelSubCategory
            // 
            resources.ApplyResources(this.labelSubCategory, "labelSubCategory");
            this.labelSubCategory.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelSubCategory.Name = "labelSubCategory";
            // 
            // comboBoxSubCategory
            // 
            this.comboBoxSubCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSubCategory, "comboBoxSubCategory");
            this.comboBoxSubCategory.FormattingEnabled = true;
            this.comboBoxSubCategory.Name = "comboBoxSubCategory";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // labelLicense
            // 
            resources.ApplyResources(this.labelLicense, "labelLicense");
            this.labelLicense.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelLicense.Name = "labelLicense";
            // 
            // textBoxLicense
            // 
            resources.ApplyResources(this.textBoxLicense, "textBoxLicense");
            this.textBoxLicense.Name = "textBoxLicense";
            this.textBoxLicense.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLicense_KeyPress);
            // 
            // labelCard
            // 
            resources.ApplyResources(this.labelCard, "labelCard");
            this.labelCard.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelCard.Name = "labelCard";
            // 
            // textBoxCard
            // 
            resources.ApplyResources(this.textBoxCard, "textBoxCard");
            this.textBoxCard.Name = "textBoxCard";
            this.textBoxCard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCard_KeyPress);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // checkBoxLoanCard
            // 
            resources.ApplyResources(this.checkBoxLoanCard, "checkBoxLoanCard");
            this.checkBoxLoanCard.MinimumSize = new System.Drawing.Size(150, 0);
            this.checkBoxLoanCard.Name = "checkBoxLoanCard";
            this.checkBoxLoanCard.UseVisualStyleBackColor = true;
            // 
            // labelClub
            // 
            resources.ApplyResources(this.labelClub, "labelClub");
            this.labelClub.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelClub.Name = "labelClub";
            // 
            // comboBoxClub
            // 
            this.comboBoxClub.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboBoxClub.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxClub.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxClub, "comboBoxClub");
            this.comboBoxClub.Name = "comboBoxClub";
            // 
            // labelCourse
            // 
            resources.ApplyResources(this.labelCourse, "labelCourse");
            this.labelCourse.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelCourse.Name = "labelCourse";
            // 
            // comboBoxCourse
            // 
            this.comboBoxCourse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCourse, "comboBoxCourse");
            this.comboBoxCourse.FormattingEnabled = true;
            this.comboBoxCourse.Name = "comboBoxCourse";
            // 
            // labelBirthYear
            // 
            resources.ApplyResources(this.labelBirthYear, "labelBirthYear");
            this.labelBirthYear.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelBirthYear.Name = "labelBirthYear";
            // 
            // textBoxBirthYear
            // 
            resources.ApplyResources(this.textBoxBirthYear, "textBoxBirthYear");
            this.textBoxBirthYear.Name = "textBoxBirthYear";
            this.textBoxBirthYear.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxBirthYear_KeyPress);
            this.textBoxBirthYear.Leave += new System.EventHandler(this.textBoxBirthYear_Leave);
            // 
            // labelCompNo
            // 
            resources.ApplyResources(this.labelCompNo, "labelCompNo");
            this.labelCompNo.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelCompNo.Name = "labelCompNo";
            // 
            // textBoxCompNo
            // 
            resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
            this.textBoxCompNo.Name = "textBoxCompNo";
            this.textBoxCompNo.TextChanged += new System.EventHandler(this.textBoxCompNo_TextChanged);
            this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCompNo_KeyPress);
            // 
            // labelStartTime
            // 
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelStartTime.Name = "labelStartTime";
            // 
            // dateTimePickerStartTime
            // 
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dateTimePickerStartTime, "dateTimePickerStartTime");
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            this.dateTimePickerStartTime.ShowUpDown = true;
            // 
            // checkBoxLate
            // 
            resources.ApplyResources(this.checkBoxLate, "checkBoxLate");
            this.checkBoxLate.MaximumSize = new System.Drawing.Size(180, 0);
            this.checkBoxLate.Name = "checkBoxLate";
            this.checkBoxLate.UseVisualStyleBackColor = true;
            // 
            // checkBoxOutsider
            // 
            resources.ApplyResources(this.checkBoxOutsider, "checkBoxOutsider");
            this.checkBoxOutsider.MinimumSize = new System.Drawing.Size(170, 0);
            this.checkBoxOutsider.Name = "checkBoxOutsider";
            this.checkBoxOutsider.UseVisualStyleBackColor = true;
            // 
            // buttonFreeCompno
            // 
            resources.ApplyResources(this.buttonFreeCompno, "buttonFreeCompno");
            this.buttonFreeCompno.Name = "buttonFreeCompno";
            this.buttonFreeCompno.UseVisualStyleBackColor = true;
            this.buttonFreeCompno.Click += new System.EventHandler(this.buttonFreeCompno_Click);
            // 
            // AddCompetitorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonFreeCompno);
            this.Controls.Add(this.checkBoxOutsider);
            this.Controls.Add(this.checkBoxLate);
            this.Controls.Add(this.dateTimePickerStartTime);
            this.Controls.Add(this.labelStartTime);
            this.Controls.Add(this.textBoxCompNo);
            this.Controls.Add(this.labelCompNo);
            this.Controls.Add(this.textBoxBirthYear);
            this.Controls.Add(this.labelBirthYear);
            this.Controls.Add(this.comboBoxCourse);
            this.Controls.Add(this.labelCourse);
            this.Controls.Add(this.comboBoxClub);
            this.Controls.Add(this.labelClub);
            this.Controls.Add(this.checkBoxLoanCard);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxCard);
            this.Controls.Add(this.labelCard);
            this.Controls.Add(this.textBoxLicense);
            this.Controls.Add(this.labelLicense);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.comboBoxSubCategory);
            this.Controls.Add(this.labelSubCategory);
            this.Controls.Add(this.labelCategory);
            this.Controls.Add(this.comboBoxCategory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddCompetitorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddCompetitorForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.Label labelSubCategory;
        private System.Windows.Forms.ComboBox comboBoxSubCategory;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.TextBox textBoxLicense;
        private System.Windows.Forms.Label labelCard;
        private System.Windows.Forms.TextBox textBoxCard;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.CheckBox checkBoxLoanCard;
        private System.Windows.Forms.Label labelClub;
        private System.Windows.Forms.ComboBox comboBoxClub;
        private System.Windows.Forms.Label labelCourse;
        private System.Windows.Forms.ComboBox comboBoxCourse;
        private System.Windows.Forms.Label labelBirthYear;
        private System.Windows.Forms.TextBox textBoxBirthYear;
        private System.Windows.Forms.Label labelCompNo;
        private System.Windows.Forms.TextBox textBoxCompNo;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartTime;
        private System.Windows.Forms.CheckBox checkBoxLate;
        private System.Windows.Forms.CheckBox checkBoxOutsider;
        private System.Windows.Forms.Button buttonFreeCompno;
    }
}
