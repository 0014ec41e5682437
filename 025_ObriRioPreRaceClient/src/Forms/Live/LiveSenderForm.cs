/*
 * Shows a small progress dialog that runs one live-service operation chosen by ActionType as soon
 * as it appears: sending event data, removing files or sending one file. The caller sets the
 * public properties the chosen action needs before showing the form, and LiveSenderForm_Shown
 * creates the communication service with this form as observer. Progress, completion, timeout and
 * error arrive through the ILiveObserver callbacks, each re-invoked on the UI thread, and the form
 * closes itself with a DialogResult of OK on success or Abort when the start fails or the user
 * cancels.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LiveManager;
using ObriRio.UtilityClasses;
using static ObriRio.LiveManager.LiveService;
using ObriRioLive.API.Models;

namespace ObriRio.PreRaceClient.Forms.Live
{
	public class LiveSenderForm : Form, ILiveObserver
	{
        public enum ActionType
        {
            SendCompetitionData = 1,
            RemoveFile = 2,
            UpdateShowTime = 3,
            SendFile = 4
        }

        /// <summary>
        /// Kept so the cancel button can stop the running operation; it stays null until an action
        /// has been started.
        /// </summary>
        ILiveCommunicationService _liveService;
        readonly string _apiKey;
        private IContainer components;
		private Label labelSending;
		private ProgressBar progressBarSending;
        private Button buttonCancel;
        ILanguageProvider _language;

        public LiveSenderForm(string licenseHash, int liveId, ActionType actionType, ILanguageProvider language, string apiKey)
		{
			InitializeComponent();
			// Default result; only a completion or data callback sets OK, and a failed start or
			// cancel sets Abort.
			this.DialogResult = DialogResult.Cancel;
			LiveId = liveId;
			LicenseHash = licenseHash;
			formActionType = actionType;
            _language = language;
            SendFilePath = "";
            FileCaption = "";
            FileDescription = "";
            RemoveFileName = "";
            // Defaults mark the optional inputs as unset; RemoveFileName also serves as the flag
            // that a removal is running, which the progress callback checks.
            FileShowTime = DateTime.MinValue;
            CompetitionDb = null;
            BannerOrderNo = 0;
            TargetLinkUrl = "";
            _apiKey = apiKey;
		}

		private int LiveId { get; set; }
		private string LicenseHash { get; set; }
        private ActionType formActionType { get; set; }
        public string SendFilePath { get; set; }
        public string FileCaption { get; set; }
        public string FileDescription { get; set; }
        public string RemoveFileName { get; set; }
        public DateTime FileShowTime { get; set; }
        public CompetitionDatabase CompetitionDb { get; set; }
        /// <summary>
        /// Set only by LiveCompetitionReceived, so callers read it after the dialog returns OK.
        /// </summary>
        public LiveManagerCompetition CompetitionData { get; private set; }
        public int BannerOrderNo { get; set; }
        public string TargetLinkUrl { get; set; }
        public int MapImageDpi { get; set; }
        /// <summary>
        /// True until the first progress report, which decides whether the bar becomes marquee or
        /// gets its step range.
        /// </summary>
        bool _firstStep = true;

        /// <summary>
        /// Work starts on Shown rather than in the constructor so the dialog is visible and can be
        /// updated and closed by the callbacks.
        /// </summary>
        private void LiveSenderForm_Shown(object sender, EventArgs e)
		{
			switch (formActionType)
			{
				case ActionType.SendCompetitionData:
					if (CompetitionDb != null)
					{
						try
						{
							// Marquee is set before sending, so the completion callback later
							// skips its final PerformStep for this action.
							progressBarSending.Style = ProgressBarStyle.Marquee;
							LiveManagerCompetition competitionData = LiveEvent.ReadCompetition(CompetitionDb);
							_liveService = LiveService.CreateCommunicationService(this, _apiKey);
							_liveService.SendCompetitionData(LicenseHash, competitionData, LiveId);
						}
						catch (Exception ex)
						{
							ErrorHandler.ReportError(159, ex);
							DialogResult = DialogResult.Abort;
							Close();
						}
					}
					break;

				case ActionType.RemoveFile:
					// A removal only starts when a file name was given.
					if (RemoveFileName != "")
					{
				    	this.Text = _language.GetString("LIVE_DATA_REMOVE.Text");
						progressBarSending.Style = ProgressBarStyle.Marquee;
						labelSending.Text = _language.GetString("REMOVING_FILES.Text");
						try
						{
                            _liveService = LiveService.CreateCommunicationService(this, _apiKey);
						    _liveService.RemoveFiles(LicenseHash, RemoveFileName, LiveId);
						}
						catch (Exception ex)
						{
							ErrorHandler.ReportError(148, ex);
							DialogResult = DialogResult.Abort;
							Close();
						}
					}
					break;

				case ActionType.UpdateShowTime:
                    throw new Exception("not supported anymore");
				
                // The bar keeps its continuous style here, so positive progress counts can move it
                // step by step.
                case ActionType.SendFile:
					this.Text = _language.GetString("LIVE_DATA_SEND.Text");
					labelSending.Text = string.Format(_language.GetString("SENDING_FILE.Text"), Path.GetFileName(SendFilePath));
					
					try
					{
						_liveService = LiveService.CreateCommunicationService(this, _apiKey);
						_liveService.SendFile(LicenseHash, LiveId, SendFilePath, FileDescription, BannerOrderNo, TargetLinkUrl);
					}
					catch (Exception ex)
					{
						ErrorHandler.ReportError(147, ex);
						DialogResult = DialogResult.Abort;
						Close();
					}
					break;
			}
		}

        /// <summary>
        /// Cancels the service task if one was started, then closes with Abort either way.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_liveService != null)
            {
                _liveService.CancelCurrentTask();
            }
            DialogResult = DialogResult.Abort;
            this.Close();
        }

        private delegate void DoLiveConnectionTimedOut();
        public void LiveConnectionTimedOut()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLiveConnectionTimedOut(LiveConnectionTimedOut));
                return;
            }
            Utilities.OkMessageBox(_language.GetString("LIVE_CONNECTION_TIMED_OUT.Text"), MessageBoxIcon.Hand);
            Close();
        }

        private delegate void DoLiveFileSendProgressStep(int totalSteps);
        public void LiveFileSendProgressStep(int totalSteps)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoLiveFileSendProgressStep(LiveFileSendProgressStep), totalSteps);
				return;
			}

			// Reports of 0, -2 and -3 all end the dialog with OK; the bar gets one last step only
			// when it is not in marquee style.
			if (totalSteps == 0 || totalSteps == -3 || totalSteps == -2)
			{
                if (progressBarSending.Style != ProgressBarStyle.Marquee)
				{
					progressBarSending.PerformStep();
				}
				DialogResult = DialogResult.OK;
				this.Close();
			}
			else if (totalSteps == -1)
			{
				// During a removal, -1 and positive reports are ignored and only the ending values
				// close the dialog.
				if (RemoveFileName != "")
				{
					return;
				}
				
				if (_firstStep)
				{
					_firstStep = false;
					progressBarSending.Style = ProgressBarStyle.Marquee;
				}
			}
			else
			{
                if (RemoveFileName != "")
                {
                    return;
                }

                // The first positive report fixes the range; with 5 the bar runs 0..5 and moves to
                // 1, and later reports each add one step without resetting Maximum.
                if (_firstStep)
				{
					_firstStep = false;
					progressBarSending.Minimum = 0;
					progressBarSending.Maximum = totalSteps;
					progressBarSending.Step = 1;
				}
				
				progressBarSending.PerformStep();
			}
		}

		private delegate void DoLiveServiceCommunicationError(string error, Exception e);
        /// <summary>
        /// Like the request dialog, ".Text" error strings are translated as language keys; the form
        /// then closes without setting OK.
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

            if (e != null)
            {
                MainForm.Log("LiveActivationForm::LiveServiceCommunicationError() " + e.Message);
            }
            Close();
        }

        public void NoDataForGivenLiveId(int liveId)
        {
        }

        private delegate void DoLiveCompetitionReceived(LiveManagerCompetition data);
        /// <summary>
        /// Stores the received event data for the caller, then closes with OK.
        /// </summary>
        public void LiveCompetitionReceived(LiveManagerCompetition data)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLiveCompetitionReceived(LiveCompetitionReceived), data);
                return;
            }
            this.CompetitionData = data;
            DialogResult = DialogResult.OK;
            Close();
        }

        public void LiveServiceRequestSent()
        {
        }

        public void IsValidVersionForLive(VersionCheckResult checkResult)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveSenderForm));
            this.labelSending = new System.Windows.Forms.Label();
            this.progressBarSending = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelSending
            // 
            resources.ApplyResources(this.labelSending, "labelSending");
            this.labelSending.MinimumSize = new System.Drawing.Size(400, 0);
            this.labelSending.Name = "labelSending";
            // 
            // progressBarSending
            // 
            resources.ApplyResources(this.progressBarSending, "progressBarSending");
            this.progressBarSending.Name = "progressBarSending";
            this.progressBarSending.Step = 1;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // LiveSenderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarSending);
            this.Controls.Add(this.labelSending);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveSenderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.LiveSenderForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
