/*
 * Dialog that asks for a finish time and a status code and hands both back through its read-only
 * properties. The constructor prefills the time box with the current local clock time and fills
 * the status list. OK parses the "HH:MM:SS" text, and only when it forms a valid time of day does
 * it store both values, set DialogResult.OK and close. Callers should read EnteredTime and
 * SelectedStatus only after the dialog returns OK.
 */
#region Using directives

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;

#endregion

namespace ObriRio.RepairClient
{
    public class FinishTimeForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelFinishTime;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxFinishTime;
        private System.Windows.Forms.ComboBox comboBoxStatus;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components;

        private ObriRio.UtilityClasses.ILanguageProvider langProvider;
        /// <summary>
        /// Stays zero until OK succeeds, and then holds hours, minutes and seconds with no days
        /// part.
        /// </summary>
        private TimeSpan enteredTime;
        /// <summary>
        /// Holds the status code carried by the chosen combo-box item, not its list index.
        /// </summary>
        private int selectedStatus;

        #region Properties

        public TimeSpan EnteredTime
        {
            get { return enteredTime; }
        }

        public int SelectedStatus
        {
            get { return selectedStatus; }
        }

        #endregion

        #region Constructor

        public FinishTimeForm(ObriRio.UtilityClasses.ILanguageProvider langProvider)
        {
            InitializeComponent();

            this.langProvider = langProvider;

            DateTime dt = DateTime.Now;
            maskedTextBoxFinishTime.Text = String.Format("{0:00}:{1:00}:{2:00}", dt.Hour, dt.Minute, dt.Second);

            // Must run after langProvider is set, because the item labels are looked up through
            // it.
            LoadStatus();
        }

        #endregion

        #region Initi

        private void LoadStatus()
        {
            comboBoxStatus.Items.Clear();
            // Each item pairs a localized label with the numeric code that SelectedStatus returns,
            // and the list order differs from the code order.
            comboBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_ACCEPTED.Text"), 1));
            comboBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFICATION_PROPOSAL_LONG.Text"), 4));
            comboBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DISQUALIFIED.Text"), 2));
            comboBoxStatus.Items.Add(new SearchListBoxItem(GetString("STATUS_DNF.Text"), 3));
            
            // Selecting the first item, together with the drop-down-list style, keeps SelectedItem
            // non-null for the cast in buttonOk_Click.
            comboBoxStatus.SelectedIndex = 0;
        }

        #endregion

        #region Events

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The fixed positions assume the layout "HH:MM:SS", so "07:05:30" gives 7, 5 and
                // 30, which becomes an entry of 07:05:30.
                string time = maskedTextBoxFinishTime.Text;
                int hours = Convert.ToInt32(time.Substring(0, 2));
                int minutes = Convert.ToInt32(time.Substring(3, 2));
                int seconds = Convert.ToInt32(time.Substring(6, 2));

                // An out-of-range value such as "24:10:00" leaves the dialog open with no message,
                // and so does text that fails to convert or is too short, through the catch.
                if ((hours < 0) || (hours > 23) || (minutes < 0) || (minutes > 59) || (seconds > 59) || (seconds < 0))
                    return;

                enteredTime = new TimeSpan(hours, minutes, seconds);
            }
            catch
            {
                return;
            }

            selectedStatus = ((SearchListBoxItem)comboBoxStatus.SelectedItem).Status;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private string GetString(string name)
        {
            return langProvider.GetString(name);
        }

        #endregion

        #region Designer Code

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
        #endregion

    }
}
