/*
 * Asks the Live service for the competition matching a numeric activation key and hands it to the
 * caller. Activate disables the controls and starts a request with this form as the ILiveObserver.
 * The answer comes back through the observer methods. Timeout, no data and communication errors
 * show a message and re-enable the controls. A received competition is stored in liveData, and the
 * dialog closes with OK. Any other way out leaves the result Cancel and LiveData null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using ObriRio.LiveManager;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRioLive.API.Models;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Selvittää aktivointiavaimen perusteella kilpailun, jonka tiedoista
    /// luodaan PreRace-kilpailu obriRio-Live palvelusta.
    /// </summary>
    public class LiveActivationForm : Form, ILiveObserver
    {
        /// <summary>
        /// Null until LiveCompetitionReceived runs, and set only when the dialog ends with OK.
        /// </summary>
        public LiveManagerCompetition LiveData
        {
            get
            {
                return liveData;
            }
        }
        LiveManagerCompetition liveData = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelActivationId;
        private System.Windows.Forms.TextBox textBoxActivationId;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Label labelStatus;

        #region Syöttöparametrit
        
        /// <summary>
        /// Passed unchanged to the service call in buttonActivate_Click.
        /// </summary>
        string licenseHash = "";
        string apiKey = "";
        ILogProvider log;

        #endregion

        /// <summary>
        /// Konstruktori, käyttöliittymäkomponenttien alustus
        /// </summary>
        /// <param name="licenseHash">Käytäjän lisenssi</param>
        public LiveActivationForm(string licenseHash, string apiKey, ILogProvider log)
        {           
            InitializeComponent();
            this.licenseHash = licenseHash;
            this.apiKey = apiKey;
            this.log = log;
            // Preset so any close without a received competition reports Cancel. The form also has
            // no control box.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Estetään näppäppilökomennot ei-numerosarakkeeseen
        /// </summary>
        private void textBoxActivationId_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Nappia painettu
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Nappia painettu
        /// </summary>
        private void buttonActivate_Click(object sender, EventArgs e)
        {
            // Only emptiness is checked here. A text that Convert.ToInt32 can't turn into an int,
            // such as more digits than an int holds, throws below. The catch then reports error
            // 141 and re-enables the controls.
            if (textBoxActivationId.Text.Length < 1)
            {
                Utilities.OkMessageBox("Syötä aktivointiavain", MessageBoxIcon.Information);
                return;
            }
            // The controls stay disabled while the request is pending. Each failure callback turns
            // them back on, and success closes the form.
            EnableUI(false);
            try
            {
                // The form passes itself as the observer, so the result arrives through the
                // ILiveObserver methods rather than as a return value.
                ILiveCommunicationService serverSend = LiveService.CreateCommunicationService(this, apiKey);
                serverSend.GetCompetitionOfLiveId(Convert.ToInt32(textBoxActivationId.Text), licenseHash);
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(141, ex);
                this.EnableUI(true);
            }
        }

        /// <summary>
        /// Ota dialogin näppäimistö- ja hiiren näppäimistötapahtumat käyttöön/pois käytöstä
        /// </summary>
        /// <param name="enable">Ota käyttöön/käytöstä</param>
        delegate void DoEnableUI(bool enable);
        private void EnableUI(bool enable)
        {
            // Re-invokes itself on the UI thread when called from another thread, so observer
            // callbacks can call it directly.
            if (this.InvokeRequired)
            {
                this.Invoke(new DoEnableUI(this.EnableUI), new object[] { enable });
                return;
            }
            textBoxActivationId.Enabled = enable;
            buttonActivate.Enabled = enable;
            buttonCancel.Enabled = enable;
            // The status label is shown only while the controls are disabled, that is, while a
            // request is pending.
            labelStatus.Visible = !enable;
        }

        #region ILiveObserver Members

        public void LiveConnectionTimedOut()
        {
            Utilities.OkMessageBox("Palvelupyynnön lähetys aikakatkaistiin. Tarkista internet-yhteys ja yritä myöhemmin uudelleen.",  MessageBoxIcon.Stop);
            this.EnableUI(true);
        }

        public void NoDataForGivenLiveId(int liveId)
        {
            string text = string.Format("Aktivointiavaimella {0} ei löytynyt Live-palvelusta kilpailua. Tarkista aktivointiavain.", liveId);
            Utilities.OkMessageBox(text, MessageBoxIcon.Stop);
            this.EnableUI(true);
        }

        public void LiveCompetitionReceived(LiveManagerCompetition data)
        {
            // Marshals to the UI thread before touching the form. liveData is set before Close so
            // LiveData is readable once ShowDialog returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLiveCompetitionReceived(this.LiveCompetitionReceived), new object[] { data });
                return;
            }
            this.liveData = data;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public void LiveServiceCommunicationError(string error, Exception e)
        {
            string text = "Kommunikoinnissa Live-palveluun tapahtui seuraava virhe:\n\n" + error;
            Utilities.OkMessageBox(text, MessageBoxIcon.Stop);
            this.EnableUI(true);
            if (e != null)
            {
                // Only the exception message is logged, and only when an exception was passed.
                MainForm.Log("LiveActivationForm::LiveServiceCommunicationError() " + e.Message);
            }
        }

        /// <summary>
        /// No-op: only the timeout, no-data, error and received callbacks affect this form.
        /// </summary>
        public void LiveServiceRequestSent()
        {
        }

        public void LiveFileSendProgressStep(int totalSteps)
        {
        }

        public void IsValidVersionForLive(LiveService.VersionCheckResult checkResult)
        {
        }
        #endregion

        public void LiveEventSent()
        {
        }

        public void LiveSendingStatusChanged(string statusInHtml)
        {
        }

        /// <summary>
        /// Used by LiveCompetitionReceived to re-invoke itself on the UI thread.
        /// </summary>
        delegate void DoLiveCompetitionReceived(LiveManagerCompetition data);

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveActivationForm));
            this.labelActivationId = new System.Windows.Forms.Label();
            this.textBoxActivationId = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelActivationId
            // 
            resources.ApplyResources(this.labelActivationId, "labelActivationId");
            this.labelActivationId.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelActivationId.Name = "labelActivationId";
            // 
            // textBoxActivationId
            // 
            resources.ApplyResources(this.textBoxActivationId, "textBoxActivationId");
            this.textBoxActivationId.Name = "textBoxActivationId";
            this.textBoxActivationId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxActivationId_KeyPress);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonActivate
            // 
            resources.ApplyResources(this.buttonActivate, "buttonActivate");
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.UseVisualStyleBackColor = true;
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.MinimumSize = new System.Drawing.Size(250, 0);
            this.labelStatus.Name = "labelStatus";
            // 
            // LiveActivationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxActivationId);
            this.Controls.Add(this.labelActivationId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveActivationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
