/*
 * Shows a dialog that collects an e-mail address, an estimated entrant count and, for multi-day
 * events, the event days, then asks the live results service to open a live event. The constructor
 * fills the inputs from saved settings and the day count, and buttonSend_Click validates them,
 * saves the e-mail and hands the request to a communication service created with this form as its
 * observer. The service reports back through the ILiveObserver callbacks, which may run off the UI
 * thread and so re-invoke themselves on it. The inputs stay disabled from sending until a callback
 * closes the form or re-enables them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LiveManager;
using ObriRio.UtilityClasses;
using ObriRio.UserRightsHandler;
using ObriRio.SettingsHandler;
using ObriRioLive.API.Models;
using Competition = ObriRio.DataAccessLayer.Competition;
using static ObriRio.LiveManager.LiveService;

namespace ObriRio.PreRaceClient.Forms.Live
{
	public class LiveRequestForm : Form, ILiveObserver
	{
        Competition _competition;
        ILanguageProvider _language;
        string _licenseHash = "";
        string _licenseOwner = "";

        private IContainer components;
		private TextBox textBoxActivationText;
        private Label labelEmail;
        private TextBox textBoxEmail;
        private Button buttonSend;
        private Button buttonCancel;
        private Label labelSendingData;
        private Label labelEstimatedCompetitorCount;
        private TextBox textBoxEstimatedCompetitorCount;
        private Label labelCompetitionDays;
        private CheckedListBox checkedListBoxDays;
        readonly string _apiKey;
        /// <summary>
        /// Drives both the list built in LoadDays and the day string built in buttonSend_Click, so
        /// the list items map one-to-one to days 1..count.
        /// </summary>
        readonly int _competitionDayCount;
        ILogProvider _log;

        public LiveRequestForm(Competition competition, int competitionDayCount, ILanguageProvider language, string licenseHash, string licenseOwner, string apiKey, ILogProvider log)
		{
            _competition = competition;
            _competitionDayCount = competitionDayCount;
            _language = language;
            _licenseHash = licenseHash;
            _licenseOwner = licenseOwner;
            _apiKey = apiKey;
            _log = log;

            // Controls must exist before LoadEmailAddress and LoadDays write into them, so this
            // call comes first.
            InitializeComponent();

            LoadEmailAddress();
            LoadDays();
            textBoxActivationText.Text = language.GetFormString("LiveRequestForm", "textBoxActivationText.Text");
		}

        /// <summary>
        /// Writes nothing when no log provider was passed in.
        /// </summary>
        void Log(string method, Exception ex)
        {
            if (_log != null)
            {
                _log.FireLog(method + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the remembered address from the "live" settings section; any settings failure
        /// leaves the box empty and is only logged.
        /// </summary>
        private void LoadEmailAddress()
        {
            try
            {
                Section sec = new Settings().GetSection("live");
                textBoxEmail.Text = sec.GetEntryValue("email", "");
            }
            catch (Exception ex)
            {
                textBoxEmail.Text = "";
                Log("LoadEmailAddress", ex);
            }         
        }

        /// <summary>
        /// For single-day events the list stays empty and nothing is made visible here, and
        /// buttonSend_Click then sends an empty day string.
        /// </summary>
        private void LoadDays()
        {
            if (_competitionDayCount > 1)
            {
                for (int i = 1; i <= _competitionDayCount; i++)
                {
                    // Every day starts checked, and item index i-1 holds day i, formatted into the
                    // localized day template.
                    checkedListBoxDays.Items.Add(string.Format(_language.GetString("COMPETITION_DAY.Text"), i), true);
                }
                checkedListBoxDays.Visible = true;
                labelCompetitionDays.Visible = true;
            }
        }

        private void SaveEmailAddress()
        {
            try
            {
                Section sec = new Settings().GetSection("live");
                sec.SetEntryValue("email", textBoxEmail.Text);
            }
            catch (Exception ex)
            {
                Log("SaveEmailAddress", ex);
            }           
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Validation stops at the first failing input: the e-mail is checked before the entrant
        /// count.
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            if (!Utilities.IsValidEmailAddress(textBoxEmail.Text))
            {
                Utilities.OkMessageBox(_language.GetString("CHECK_EMAIL_ADDRESS.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            var competitorCount = 0;
            // Non-numeric text, overflow beyond int, zero and negative values are all rejected
            // with the same message.
            if (!int.TryParse(textBoxEstimatedCompetitorCount.Text, out competitorCount) || competitorCount < 1)
            {
                Utilities.OkMessageBox(_language.GetString("ENTER_COMPETITOR_COUNT.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            // Built as day numbers, each followed by a comma; with three days and days 1 and 3
            // checked the result is "1,3,".
            var dayList = "";
            if (_competitionDayCount > 1)
            {
                for (int i = 1; i <= _competitionDayCount; i++)
                {
                    if (checkedListBoxDays.GetItemChecked(i - 1))
                    {
                        dayList = dayList + i.ToString() + ",";
                    }
                }
            }

            // The address is saved before sending, so it is remembered even if the request then
            // fails.
            SaveEmailAddress();
            // Inputs stay disabled until a timeout or error callback, or an exception here,
            // re-enables them; a successful callback closes the form instead.
            EnableUI(false);
            try
            {
                LiveService.CreateCommunicationService(this, _apiKey).SendLiveServiceOpenRequest(_competition, competitorCount, _licenseOwner, textBoxEmail.Text, dayList);
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the request land here; failures reported
                // later arrive through LiveServiceCommunicationError.
                ErrorHandler.ReportError(140, ex);
                EnableUI(true);
            }
        }

        private delegate void DoEnableUI(bool enable);
        /// <summary>
        /// Re-invokes itself on the UI thread when called from another thread, since controls may
        /// only be changed there; the sending label is shown exactly while inputs are disabled.
        /// </summary>
        private void EnableUI(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoEnableUI(EnableUI), enable);
                return;
            }

            labelSendingData.Visible = !enable;
            textBoxActivationText.Enabled = enable;
            textBoxEmail.Enabled = enable;
            buttonCancel.Enabled = enable;
            buttonSend.Enabled = enable;
            textBoxEstimatedCompetitorCount.Enabled = enable;
            checkedListBoxDays.Enabled = enable;
        }

        /// <summary>
        /// Filters keystrokes so the count box only takes digits; pasted text is still checked by
        /// TryParse when sending.
        /// </summary>
        private void textBoxEstimatedCompetitorCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        public void LiveConnectionTimedOut()
        {
            Utilities.OkMessageBox(_language.GetString("LIVE_CONNECTION_TIMED_OUT.Text"), MessageBoxIcon.Hand);
            EnableUI(true);
        }

        private delegate void DoLiveServiceRequestSent();
        public void LiveServiceRequestSent()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLiveServiceRequestSent(LiveServiceRequestSent));
                return;
            }

            Utilities.OkMessageBox(_language.GetString("LIVE_OPEN_REQUEST_SENT.Text"), MessageBoxIcon.Asterisk);
            Close();
        }

        private delegate void DoLiveServiceCommunicationError(string error, Exception e);
        /// <summary>
        /// Error texts ending in ".Text" are treated as language keys and translated; any other
        /// text is appended as-is to the localized prefix.
        /// </summary>
        public void LiveServiceCommunicationError(string error, Exception e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLiveServiceCommunicationError(LiveServiceCommunicationError), error, e);
                return;
            }

            if (error.EndsWith(".Text"))
            {
                error = _language.GetString(error);
            }
            Utilities.OkMessageBox(_language.GetString("LIVE_COMMUNICATION_ERROR.Text") + error, MessageBoxIcon.Hand);
            EnableUI(true);

            if (e != null)
            {
                MainForm.Log("LiveRequestForm::LiveServiceCommunicationError() " + e.Message);
            }
        }

        /// <summary>
        /// The ILiveObserver members below belong to other live operations and do nothing in this
        /// dialog.
        /// </summary>
        public void NoDataForGivenLiveId(int liveId)
        {
        }

        public void LiveCompetitionReceived(LiveManagerCompetition data)
        {
        }

        public void LiveFileSendProgressStep(int totalSteps)
        {
        }

        public void IsValidVersionForLive(VersionCheckResult checkResult)
        {
        }

        private void LiveRequestForm_Load(object sender, EventArgs e)
        {

            // The license check only warns; the dialog stays open and usable.
            UserRights rights = new UserRights();
            if (!rights.IsCurrentYearLicense())
            {
                Utilities.OkMessageBox(_language.GetString("INVALID_LICENSE_FOR_LIVE.Text"), MessageBoxIcon.Asterisk);
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveRequestForm));
            this.textBoxActivationText = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSendingData = new System.Windows.Forms.Label();
            this.labelEstimatedCompetitorCount = new System.Windows.Forms.Label();
            this.textBoxEstimatedCompetitorCount = new System.Windows.Forms.TextBox();
            this.labelCompetitionDays = new System.Windows.Forms.Label();
            this.checkedListBoxDays = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // textBoxActivationText
            // 
            this.textBoxActivationText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxActivationText, "textBoxActivationText");
            this.textBoxActivationText.Name = "textBoxActivationText";
            this.textBoxActivationText.ReadOnly = true;
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // textBoxEmail
            // 
            resources.ApplyResources(this.textBoxEmail, "textBoxEmail");
            this.textBoxEmail.Name = "textBoxEmail";
            // 
            // buttonSend
            // 
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelSendingData
            // 
            resources.ApplyResources(this.labelSendingData, "labelSendingData");
            this.labelSendingData.Name = "labelSendingData";
            // 
            // labelEstimatedCompetitorCount
            // 
            resources.ApplyResources(this.labelEstimatedCompetitorCount, "labelEstimatedCompetitorCount");
            this.labelEstimatedCompetitorCount.Name = "labelEstimatedCompetitorCount";
            // 
            // textBoxEstimatedCompetitorCount
            // 
            resources.ApplyResources(this.textBoxEstimatedCompetitorCount, "textBoxEstimatedCompetitorCount");
            this.textBoxEstimatedCompetitorCount.Name = "textBoxEstimatedCompetitorCount";
            this.textBoxEstimatedCompetitorCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEstimatedCompetitorCount_KeyPress);
            // 
            // labelCompetitionDays
            // 
            resources.ApplyResources(this.labelCompetitionDays, "labelCompetitionDays");
            this.labelCompetitionDays.Name = "labelCompetitionDays";
            // 
            // checkedListBoxDays
            // 
            this.checkedListBoxDays.CheckOnClick = true;
            this.checkedListBoxDays.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxDays, "checkedListBoxDays");
            this.checkedListBoxDays.Name = "checkedListBoxDays";
            // 
            // LiveRequestForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.checkedListBoxDays);
            this.Controls.Add(this.labelCompetitionDays);
            this.Controls.Add(this.textBoxEstimatedCompetitorCount);
            this.Controls.Add(this.labelEstimatedCompetitorCount);
            this.Controls.Add(this.labelSendingData);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxActivationText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveRequestForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LiveRequestForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
