/*
 * Modal progress dialog that runs one live-service operation, chosen by ActionType, when it is
 * first shown: sending competition data, removing files, updating a file's show time or sending a
 * file. Callers set the public properties that action needs before showing the form. The work goes
 * through a LiveHandler that gets this form as its ILiveObserver. Its callbacks are marshalled to
 * the UI thread with Invoke before they touch the progress bar or close the form. Completion sets
 * OK, a throwing start or a user cancel sets Abort, and CompetitionData holds any competition
 * received.
 */
using System;
using System.Windows.Forms;
using ObriRio.LiveManager;
using ObriRioLive.Web.LiveManagerClasses;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using System.IO;

namespace ObriRio.PreRaceClient
{
    public partial class LiveSenderForm : Form, ILiveObserver
    {
        /// <summary>
        /// Delegate types that match the observer callbacks, so each callback can call itself again
        /// on the UI thread.
        /// </summary>
        private delegate void DoLiveCompetitionReceived(LiveManagerCompetitionData data);
        private delegate void DoLiveFileSendProgressStep(int totalSteps);
        private delegate void DoLiveServiceCommunicationError(string error, Exception e);
        private delegate void DoLiveConnectionTimedOut();

        private int LiveId { get; set; }
        private String LicenseHash { get; set; }
        public enum ActionType { SendCompetitionData = 1, RemoveFile = 2, UpdateShowTime = 3, SendFile = 4 }
        private ActionType formActionType { get; set; }

        public String SendFilePath { get; set; }
        public String FileCaption { get; set; }
        public String FileDescription { get; set; }
        public String RemoveFileName { get; set; }
        public DateTime FileShowTime { get; set; }
        public CompetitionDatabase CompetitionDb { get; set; }
        public LiveManagerCompetitionData CompetitionData { get; private set; }
        public LiveHandler.LiveFileTypes FileType { get; set; }
        public Int32 BannerOrderNo { get; set; }
        public String TargetLinkUrl { get; set; }
        public Int32 MapImageDpi { get; set; }

        /// <summary>
        /// True until the first progress callback. Only that callback sets up the bar, either as a
        /// marquee (for -1) or with Maximum set to its step count.
        /// </summary>
        private bool firstStep = true;

        public LiveSenderForm(String licenseHash, Int32 liveId, ActionType actionType)
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            LiveId = liveId;
            LicenseHash = licenseHash;
            formActionType = actionType;
            SendFilePath = "";
            FileCaption = "";
            FileDescription = "";
            RemoveFileName = "";
            FileShowTime = DateTime.MinValue;
            CompetitionDb = null;
            BannerOrderNo = 0;
            TargetLinkUrl = "";
        }

        /// <summary>
        /// Runs once the form is visible, so the title, label and progress bar match the chosen
        /// action before the handler starts. If starting throws, the error is reported with a code,
        /// the result is set to Abort and the form closes.
        /// </summary>
        private void LiveSenderForm_Shown(object sender, EventArgs e)
        {
            switch (formActionType)
            {
                case ActionType.SendCompetitionData:
                    // Data is sent only when CompetitionDb was set. The competition is read from
                    // that database and passed to the handler with the license hash and live id.
                    if (CompetitionDb != null)
                    {
                        try
                        { 
                            LiveManagerCompetition compData = LiveEvent.ReadCompetition(CompetitionDb);
                            liveHandler = new LiveHandler(this);
                            liveHandler.SendCompetitionData(LicenseHash, compData, LiveId);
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
                    // The bar is switched to marquee here because progress callbacks are ignored
                    // while RemoveFileName is set.
                    if (RemoveFileName != "")
                    {
                        Text = "Live-palvelusta poisto";
                        progressBarSending.Style = ProgressBarStyle.Marquee;
                        labelSending.Text = "Poistetaan tiedostoja. Odota hetki...";
                        try
                        {
                            liveHandler = new LiveHandler(this);
                            liveHandler.RemoveFiles(LicenseHash, RemoveFileName, FileType, LiveId);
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
                    Text = "Live-palvelun tietojen päivitys";
                    labelSending.Text = "Päivitetään tietoja. Odota hetki...";
                    try
                    {
                        liveHandler = new LiveHandler(this);
                        liveHandler.UpdateFileShowingTime(LicenseHash, LiveId, SendFilePath, FileShowTime);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.ReportError(153, ex);
                        DialogResult = DialogResult.Abort;
                        Close();
                    }
                    break;
                case ActionType.SendFile:
                    Text = "Live-palveluun lähetys";
                    // The label shows only the file name part of SendFilePath; for example, a path
                    // ending in \maps\a.png shows a.png.
                    labelSending.Text = String.Format("Lähetetään tiedostoa: {0}. Odota hetki...", 
                                                      Path.GetFileName(SendFilePath));                    
                    try
                    {
                        liveHandler = new LiveHandler(this);
                        liveHandler.SendFile(LicenseHash, LiveId, SendFilePath, FileCaption, FileDescription,
                                             FileShowTime, FileType, BannerOrderNo, TargetLinkUrl, MapImageDpi);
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
        /// Asks the running handler to stop, if Shown created one, then closes with Abort; with no
        /// handler, only the close happens.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (liveHandler != null)
            {
                liveHandler.CancelCurrentTask();
            }
            DialogResult = DialogResult.Abort;
            Close();
        }


        #region LiveManager interface

        /// <summary>
        /// Each callback below checks InvokeRequired. When it is called from another thread, it
        /// calls itself again through Invoke, so every control access stays on the UI thread.
        /// </summary>
        public void LiveConnectionTimedOut()
        {
            if (InvokeRequired)
            {
                Invoke(new DoLiveConnectionTimedOut(LiveConnectionTimedOut));
            }
            else
            {
                // Shows the timeout message and closes without setting DialogResult here.
                Utilities.OkMessageBox("Toiminta aikakatkaistiin. Tarkista internet-yhteys ja yritä myöhemmin uudelleen.", MessageBoxIcon.Error);
                Close();
            }
        }

        /// <summary>
        /// A value of 0, -2 or -3 finishes the operation, and -1 switches the bar to marquee. On
        /// each call, a positive value advances the bar by one, and the first such call sets
        /// Maximum to that value. For example, five calls with 5 set Maximum to 5 once and move the
        /// bar to 1, 2, 3, 4 and then 5.
        /// </summary>
        public void LiveFileSendProgressStep(int totalSteps)
        {
            if (InvokeRequired)
            {
                Invoke(new DoLiveFileSendProgressStep(LiveFileSendProgressStep), totalSteps );
            }
            else
            {
                //finish
                if (totalSteps == 0 || totalSteps == -3 || totalSteps == -2)
                {
                    if (progressBarSending.Style != ProgressBarStyle.Marquee)
                    {
                        // A determinate bar gets its last step before the form closes with OK; a
                        // marquee bar has no position to advance.
                        progressBarSending.PerformStep();
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else if (totalSteps == -1)
                {
                    // During removal, the marquee set in Shown stays and step values are ignored.
                    if (RemoveFileName != "")
                    {
                        return;
                    }
                    if (firstStep)
                    {
                        firstStep = false;
                        progressBarSending.Style = ProgressBarStyle.Marquee;
                    }
                }
                else
                {
                    if (RemoveFileName != "")
                    {
                        return;
                    }
                    if (firstStep)
                    {
                        firstStep = false;
                        progressBarSending.Minimum = 0;
                        progressBarSending.Maximum = totalSteps;
                        progressBarSending.Step = 1;
                    }
                    progressBarSending.PerformStep();
                }
            }
        }

        /// <summary>
        /// Shows the service's error text, logs the exception message if one came with it, and
        /// closes.
        /// </summary>
        public void LiveServiceCommunicationError(String error, Exception e)
        {
            if (InvokeRequired)
            {
                Invoke(new DoLiveServiceCommunicationError(LiveServiceCommunicationError), error, e);
            }
            else
            {
                String errorMsg = "Kommunikoinnissa Live-palveluun tapahtui seuraava virhe:\n\n" + error;
                Utilities.OkMessageBox(errorMsg, MessageBoxIcon.Error);
                if (e != null)
                {
                    MainForm.Log("LiveActivationForm::LiveServiceCommunicationError() " + e.Message);
                }
                Close();
            }
        }

        /// <summary>
        /// This method and the empty notifications after it belong to ILiveObserver but need no
        /// action in this form.
        /// </summary>
        public void NoDataForGivenLiveId(int liveId)
        {
        }

        /// <summary>
        /// Stores the received data in CompetitionData so the caller can read it after the dialog
        /// returns OK.
        /// </summary>
        public void LiveCompetitionReceived(LiveManagerCompetitionData data)
        {
            if (InvokeRequired)
            {
                Invoke(new DoLiveCompetitionReceived(LiveCompetitionReceived), data);
            }
            else
            {
                CompetitionData = data;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        public void LiveServiceRequestSent()
        {
        }

        public void IsValidVersionForLive(bool valid)
        {
        }

        public void LiveEventSent()
        {
        }

        public void LiveSendingStatusChanged(String statusInHtml)
        {
        }
        #endregion
    }
}
