using System;
using System.Windows.Forms;

namespace ObriRio.RepairClient
{
    public class FinishTimeForm : Form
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishTimeForm));
            this.labelFinishTime = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.maskedTextBoxFinishTime = new System.Windows.Forms.MaskedTextBox();
            this.comboBoxStatus = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFinishTime
            // 
            resources.ApplyResources(this.labelFinishTime, "labelFinishTime");
            this.labelFinishTime.Name = "labelFinishTime";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // maskedTextBoxFinishTime
            // 
            resources.ApplyResources(this.maskedTextBoxFinishTime, "maskedTextBoxFinishTime");
            this.maskedTextBoxFinishTime.Name = "maskedTextBoxFinishTime";
            // 
            // comboBoxStatus
            // 
            this.comboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStatus.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStatus, "comboBoxStatus");
            this.comboBoxStatus.Name = "comboBoxStatus";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FinishTimeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.comboBoxStatus);
            this.Controls.Add(this.maskedTextBoxFinishTime);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelFinishTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FinishTimeForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Properties

        public TimeSpan EnteredTime
        {
            get
            {
                return this.enteredTime;
            }
        }

        public int SelectedStatus
        {
            get
            {
                return this.selectedStatus;
            }
        }

        #endregion
        #endregion

        private Label labelFinishTime;
        private Label labelStatus;
        private MaskedTextBox maskedTextBoxFinishTime;
        private ComboBox comboBoxStatus;
        private Button buttonOk;
        private Button buttonCancel;


        private ObriRio.UtilityClasses.ILanguageProvider langProvider;

        private TimeSpan enteredTime;
        private int selectedStatus;

        public FinishTimeForm(ObriRio.UtilityClasses.ILanguageProvider langProvider)
        {
            InitializeComponent();

            this.langProvider = langProvider;

            DateTime nowTime = DateTime.Now;

            this.maskedTextBoxFinishTime.Text = string.Format("{0:00}:{1:00}:{2:00}", 
                                                                nowTime.Hour, 
                                                                nowTime.Minute, 
                                                                nowTime.Second);

            this.LoadStatus();
        }

        private void LoadStatus()
        {
            this.comboBoxStatus.Items.Clear();
            this.comboBoxStatus.Items.Add(new SearchListBoxItem(this.GetString("STATUS_ACCEPTED.Text"), 1));
            this.comboBoxStatus.Items.Add(new SearchListBoxItem(this.GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), 4));
            this.comboBoxStatus.Items.Add(new SearchListBoxItem(this.GetString("STATUS_DISQUALIFIED.Text"), 2));
            this.comboBoxStatus.Items.Add(new SearchListBoxItem(this.GetString("STATUS_DNF.Text"), 3));
            this.comboBoxStatus.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                string timeText = this.maskedTextBoxFinishTime.Text;

                int hours = Convert.ToInt32(timeText.Substring(0, 2));
                int mins = Convert.ToInt32(timeText.Substring(3, 2));
                int secs = Convert.ToInt32(timeText.Substring(6, 2));

                if (hours < 0 || hours > 23
                    || mins < 0 || mins > 59
                    || secs > 59 || secs < 0)
                {
                    return;
                }

                this.enteredTime = new TimeSpan(hours, mins, secs);
            }
            catch
            {
                return;
            }

            this.selectedStatus = ((SearchListBoxItem)this.comboBoxStatus.SelectedItem).Status;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private string GetString(string name)
        {
            return this.langProvider.GetString(name);
        }
    }
}
