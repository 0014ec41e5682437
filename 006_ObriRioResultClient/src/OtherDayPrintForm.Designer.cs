namespace ObriRio.ResultClient
{
    partial class OtherDayPrintForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OtherDayPrintForm));
            this.comboBoxDay = new System.Windows.Forms.ComboBox();
            this.comboBoxPrint = new System.Windows.Forms.ComboBox();
            this.checkedListBoxCategories = new System.Windows.Forms.CheckedListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonSelectUnselect = new System.Windows.Forms.Button();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBoxDay
            // 
            this.comboBoxDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDay.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDay, "comboBoxDay");
            this.comboBoxDay.Name = "comboBoxDay";
            this.comboBoxDay.SelectedIndexChanged += new System.EventHandler(this.comboBoxDay_SelectedIndexChanged);
            // 
            // comboBoxPrint
            // 
            this.comboBoxPrint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrint.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPrint, "comboBoxPrint");
            this.comboBoxPrint.Name = "comboBoxPrint";
            this.comboBoxPrint.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrint_SelectedIndexChanged);
            // 
            // checkedListBoxCategories
            // 
            this.checkedListBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxCategories, "checkedListBoxCategories");
            this.checkedListBoxCategories.Name = "checkedListBoxCategories";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonSelectUnselect
            // 
            resources.ApplyResources(this.buttonSelectUnselect, "buttonSelectUnselect");
            this.buttonSelectUnselect.Name = "buttonSelectUnselect";
            this.buttonSelectUnselect.UseVisualStyleBackColor = true;
            this.buttonSelectUnselect.Click += new System.EventHandler(this.buttonSelectUnselect_Click);
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMethod, "comboBoxMethod");
            this.comboBoxMethod.Name = "comboBoxMethod";
            // 
            // OtherDayPrintForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxMethod);
            this.Controls.Add(this.buttonSelectUnselect);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkedListBoxCategories);
            this.Controls.Add(this.comboBoxPrint);
            this.Controls.Add(this.comboBoxDay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OtherDayPrintForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.OtherDayPrintForm_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxDay;
        private System.Windows.Forms.ComboBox comboBoxPrint;
        private System.Windows.Forms.CheckedListBox checkedListBoxCategories;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonSelectUnselect;
        private System.Windows.Forms.ComboBox comboBoxMethod;
    }
}
