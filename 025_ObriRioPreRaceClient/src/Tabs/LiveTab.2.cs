/*
 * Runs the Live tab of the main form and keeps it in step with the Live service. When the tab
 * opens, the license is checked and a LiveHandler is created with this tab as its observer.
 * Results come back through the ILiveObserver members, each of which re-invokes itself on the UI
 * thread before touching controls. The normal path is: version check, then VersionCheckDone, then
 * a competition fetch for the stored live id, then ShowLiveUpdatePage. If nothing is found, the
 * request/activation page is shown instead. Button handlers open modal dialogs, mostly a
 * LiveSenderForm. On OK they patch the controls locally; on Abort they reload everything from the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ObriRio.LiveManager;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UserRightsHandler;

using ObriRioLive.Web.LiveManagerClasses;


namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Acts as the observer for LiveHandler and also as the logic behind the Live tab's controls.
    /// State shared between callbacks and click handlers lives in liveHandler,
    /// versionCheckForLiveServiceDone and currentLivePage.
    /// </summary>
    public class LiveTab : ILiveObserver
    {
        /// <summary>
        /// Owning form; every control and the local database are reached through it via the UI
        /// property.
        /// </summary>
        private MainForm parent;
        /// <summary>
        /// Stays null until LiveTabActivated runs with a valid license. It is created at most once
        /// per activation, and CloseLiveTab sets it back to null so the next activation starts a
        /// fresh version check.
        /// </summary>
        private LiveHandler liveHandler;

        /// <summary>
        /// Holds one of the three LIVE_PAGE constants. LiveConnectionTimedOut and
        /// LiveServiceCommunicationError read it to decide whether a retry button is needed.
        /// </summary>
        private int currentLivePage;
        /// <summary>
        /// EMPTY is 0, so it is also the default value of currentLivePage before any page has been
        /// shown, and again after CloseLiveTab.
        /// </summary>
        public const int LIVE_PAGE_EMPTY = 0;
        public const int LIVE_PAGE_REQUEST_OR_ACTIVATION = 1;
        public const int LIVE_PAGE_UPDATE = 2;

        /// <summary>
        /// Set to true only in VersionCheckDone and reset in CloseLiveTab. buttonLiveRetry_Click
        /// and LiveServiceCommunicationError use it to tell whether the version check or the
        /// competition fetch is the step that needs repeating.
        /// </summary>
        private bool versionCheckForLiveServiceDone;


        #region LIVE' PAGE "SETTERS"

        /// <summary>
        /// Each delegate matches the signature of the method with the same suffix. This lets that
        /// method pass itself to UI.Invoke and run again on the UI thread when it is called from
        /// another thread.
        /// </summary>
        private delegate void DoIsValidVersionForLive(bool valid);
        private delegate void DoLiveCompetitionReceived(ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetitionData data);
        private delegate void DoLiveConnectionTimedOut();
        private delegate void DoLiveSendingStatusChanged(string statusInHtml);
        private delegate void DoLiveServiceCommunicationError(string error, Exception e);
        private delegate void DoNoDataForGivenId(int liveId);
        private delegate void DoShowLiveRequestOrActivationPage(bool showStatus);
        private delegate void DoShowLiveUpdatePage(LiveManagerCompetitionData data);
        private delegate void DoShowRetryButton();

        #endregion

        #region Construct / Destroy

        /// <summary>
        /// Only stores the form; no service work starts until LiveTabActivated is called.
        /// </summary>
        public LiveTab(MainForm parent)
        {
            this.parent = parent;
        }

        #endregion

        #region Primitives

        /// <summary>
        /// Short alias for the parent form, used by every UI access below.
        /// </summary>
        private MainForm UI
        {
            get { return this.parent; }
        }

        #endregion

        public int CurrentLivePage { get { return this.currentLivePage; } }

        /// <summary>
        /// A license that fails the single-day check leaves the handler null, so none of the
        /// service calls below can run. If a handler already exists, activating the tab again does
        /// nothing, so a check or page that is already loaded is kept as it is.
        /// </summary>
        public void LiveTabActivated()
        {
            if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel))
            {
                UI.LabelLiveStatus.Text = "Live palvelu ei ole käytettävissä Demo-versiossa.";
                return;
            }
            if (liveHandler == null)
            {
                try
                {
                    UI.LabelLiveStatus.Text = "Tarkistetaan versioyhteensopivuutta Live-palvelun kanssa. Odota hetki...";
                    // The handler gets this tab as its observer, so the outcome of CheckVersion
                    // comes back through IsValidVersionForLive rather than as a return value.
                    liveHandler = new LiveHandler(this);
                    liveHandler.CheckVersion();
                }
                catch (Exception e)
                {
                    ErrorHandler.ReportError(144, e);
                    UI.LabelLiveStatus.Text = "Error Status";
                }
            }
        }

        /// <summary>
        /// Resets the tab to its initial state: all groups and buttons are hidden, the status label
        /// is cleared, and the handler and both state fields are reset. The next LiveTabActivated
        /// therefore begins again from the version check. Any exception is swallowed, so closing
        /// the tab never throws to the caller.
        /// </summary>
        public void CloseLiveTab()
        {
            try
            {
                UI.GroupBoxLiveDocuments.Visible = false;
                UI.GroupBoxLiveAdds.Visible = false;
                UI.GroupBoxLiveCompetitionSettings.Visible = false;
                UI.GroupBoxLiveCompetitionData.Visible = false;
                UI.LabelLiveStatus.Visible = true;
                UI.LabelLiveStatus.Text = "";
                UI.ButtonLiveRetry.Visible = false;
                UI.ButtonLiveActivation.Visible = false;
                UI.ButtonLiveRequestButton.Visible = false;
                liveHandler = null;
                versionCheckForLiveServiceDone = false;
                currentLivePage = LIVE_PAGE_EMPTY;
            }
            catch
            {
                // Ignore all exceptions here
            }
        }

        #region OBSERVER IMPLEMENTATION

        /// <summary>
        /// Called only from IsValidVersionForLive after marshaling, so it runs on the UI thread.
        /// The flag is set before the fetch so that, if the fetch fails, the retry button repeats
        /// the fetch and not the version check.
        /// </summary>
        private void VersionCheckDone()
        {
            this.versionCheckForLiveServiceDone = true;

            int liveId = UI.Db.GetLiveId();
            // A stored live id above 0 means this competition is already linked to the service. A
            // value of 0 or below sends the user to the request/activation page with the status
            // label hidden.
            if (liveId > 0)
            {
                try
                {
                    UI.LabelLiveStatus.Text = "Haetaan kilpailun tietoja Live-palvelimelta. Odota hetki...";
                    liveHandler.GetCompetitionOfLiveId(liveId, UI.LicenseHash);
                }
                catch (Exception e)
                {
                    ErrorHandler.ReportError(145, e);
                    UI.LabelLiveStatus.Text = "Error Status";
                    // The flag is already true at this point, so pressing retry goes straight back
                    // to GetCompetitionOfLiveId.
                    ShowRetryButton();
                }
            }
            else
            {
                ShowLiveRequestOrActivationPage(false);
            }
        }


        /// <summary>
        /// The argument decides between two layouts. showStatus true comes from
        /// NoDataForGivenLiveId: the error label stays visible and the request button is hidden.
        /// showStatus false comes from VersionCheckDone: the request button is shown and the label
        /// is hidden. The activation button is visible in both cases.
        /// </summary>
        private void ShowLiveRequestOrActivationPage(bool showStatus)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoShowLiveRequestOrActivationPage(ShowLiveRequestOrActivationPage), new object[] { showStatus });
            }
            else
            {
                currentLivePage = LIVE_PAGE_REQUEST_OR_ACTIVATION;
                UI.ButtonLiveRequestButton.Visible = !showStatus;
                UI.ButtonLiveActivation.Visible = true;
                UI.LabelLiveStatus.Visible = showStatus;
            }
        }

        /// <summary>
        /// Fills every field of the update page from one competition record. Callers include the
        /// fetch callback, the activation and live id change dialogs, and the competition data
        /// upload. A failure while filling, including a null record, is caught and reported instead
        /// of being thrown.
        /// </summary>
        private void ShowLiveUpdatePage(LiveManagerCompetitionData data)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoShowLiveUpdatePage(ShowLiveUpdatePage), new object[] { data });
            else
            {
                try
                {
                    // The page state is switched before any field of data is read.
                    currentLivePage = LIVE_PAGE_UPDATE;
                    UI.LabelLiveStatus.Visible = false;
                    UI.GroupBoxLiveCompetitionData.Visible = true;
                    UI.GroupBoxLiveCompetitionSettings.Visible = true;
                    UI.GroupBoxLiveDocuments.Visible = true;
                    UI.GroupBoxLiveAdds.Visible = true;
                    UI.ButtonLiveRequestButton.Visible = false;
                    UI.ButtonLiveActivation.Visible = false;

                    UI.LabelLiveCompetitionDataName.Text = data.CompetitionName;
                    UI.LabelLiveCompetitionDataLocation.Text = data.CompetitionLocation;
                    UI.LabelLiveCompetitionDataDate.Text = data.CompetitionDate;
                    UI.LabelLiveCompetitionDataCourseCount.Text = data.CourseCount.ToString();
                    UI.LabelLiveCompetitionDataCompetitorsCount.Text = data.CompetitorCount.ToString();
                    UI.LabelLiveCompetitionDataCategoriesCount.Text = data.CategoryCount.ToString();
                    UI.LabelLiveCompetitionDataLiveKey.Text = data.LiveKey.ToString();
                    UI.LabelLiveCompetitionDataUpdated.Text = data.CompetitionDataLastUpdated;

                    // Records whether the server has a map file. The courses branch below reads
                    // it, so the courses add button is only enabled when a map is present.
                    bool mapFileExists = false;
                    // A null and an empty server file name are both treated as no map. In that
                    // case the show time text box is not written and keeps its previous text.
                    if (data.MapFileNameInServer == "" || data.MapFileNameInServer == null)
                    {
                        UI.LabelLiveCompetitionSettingsMap.Text = "Karttatiedostoa ei määritetty";
                        UI.ButtonLiveAddMap.Enabled = true;
                        UI.ButtonLiveRemoveMap.Enabled = false;
                        UI.ButtonLiveCompetitionSettingsUpdateMapShowTime.Enabled = false;
                    }
                    else
                    {
                        UI.LabelLiveCompetitionSettingsMap.Text = data.MapFileNameInServer;
                        UI.ButtonLiveAddMap.Enabled = false;
                        UI.ButtonLiveRemoveMap.Enabled = true;
                        UI.ButtonLiveCompetitionSettingsUpdateMapShowTime.Enabled = true;
                        UI.TextBoxLiveCompetitionSettingsShowMap.Text = data.MapShowTime.ToString();
                        mapFileExists = true;
                    }

                    // When a courses file already exists, the add button is disabled whatever the
                    // map state; the remove and show time buttons become available instead.
                    if (data.CoursesXmlFileNameInServer == "" || data.CoursesXmlFileNameInServer == null)
                    {
                        UI.LabelLiveCompetitionSettingsCoursesFile.Text = "Ratatiedostoa ei määritetty";
                        UI.ButtonLiveAddIofXml.Enabled = mapFileExists;  // Cannot upload courses without map file
                        UI.ButtonLiveRemoveIofXml.Enabled = false;
                        UI.ButtonLiveCompetitionSettingsUpdateCoursesShowTime.Enabled = false;
                    }
                    else
                    {
                        UI.LabelLiveCompetitionSettingsCoursesFile.Text = data.CoursesXmlFileNameInServer;
                        UI.ButtonLiveAddIofXml.Enabled = false;
                        UI.ButtonLiveRemoveIofXml.Enabled = true;
                        UI.ButtonLiveCompetitionSettingsUpdateCoursesShowTime.Enabled = true;
                        UI.TextBoxLiveCompetitionSettingsShowCourses.Text = data.CoursesShowTime.ToString();
                    }

                    // Lists are cleared before refilling so that repeated loads, for example after
                    // an Abort reload, do not duplicate rows. Document rows hold caption, file
                    // name and description in that order, and sub-item 1 (the file name) is what
                    // the duplicate check and removal use.
                    UI.ListViewLiveDocuments.Items.Clear();
                    if (data.Documents != null && data.Documents.Count > 0)
                    {
                        foreach (LiveManagerDocument doc in data.Documents)
                        {
                            ListViewItem li = new ListViewItem(new string[] { doc.Caption, doc.Filename, doc.Description });
                            UI.ListViewLiveDocuments.Items.Add(li);
                        }
                    }

                    // Banner rows hold file name and link. Both the duplicate check (item Text)
                    // and removal (sub-item 0) rely on the file name being in the first column.
                    UI.ListViewLiveBanners.Items.Clear();
                    if (data.ImageBanners != null && data.ImageBanners.Count > 0)
                    {
                        foreach (LiveManagerBanner banner in data.ImageBanners)
                        {
                            ListViewItem li = new ListViewItem(new string[] { banner.FileName, banner.TargetLinkUrl });
                            UI.ListViewLiveBanners.Items.Add(li);
                        }
                    }

                    // Force resize
                    UI.TableLayoutPanelLiveBottomMost.RowStyles[1] =
                        new RowStyle(SizeType.Absolute, 1);
                }
                catch (Exception e)
                {
                    ErrorHandler.ReportError(156, e);
                }
            }
        }

        /// <summary>
        /// Only ever makes the button visible. Hiding it is left to buttonLiveRetry_Click and
        /// CloseLiveTab.
        /// </summary>
        private void ShowRetryButton()
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoShowRetryButton(ShowRetryButton));
            }
            else
                UI.ButtonLiveRetry.Visible = true;
        }

        #endregion

        #region USER CONTROL EVENTS

        /// <summary>
        /// The remove button is enabled only while at least one document row is selected;
        /// buttonLiveRemoveDocument_Click checks the selection again itself.
        /// </summary>
        public void listViewLiveDocuments_SelectedIndexChanged()
        {
            if (UI.ListViewLiveDocuments.SelectedItems != null && UI.ListViewLiveDocuments.SelectedItems.Count > 0)
                UI.ButtonLiveRemoveDocument.Enabled = true;
            else
                UI.ButtonLiveRemoveDocument.Enabled = false;
        }

        /// <summary>
        /// Same rule as for documents, applied to the banner list and its remove button.
        /// </summary>
        public void listViewLiveBanners_SelectedIndexChanged()
        {
            if (UI.ListViewLiveBanners.SelectedItems != null && UI.ListViewLiveBanners.SelectedItems.Count > 0)
                UI.ButtonLiveRemoveBanner.Enabled = true;
            else
                UI.ButtonLiveRemoveBanner.Enabled = false;
        }

        /// <summary>
        /// Repeats whichever step last failed, using the version check flag to tell them apart. If
        /// the flag is true but the stored live id is 0 or below, nothing happens and the button
        /// stays visible. If the call throws, the button is shown again so the user can keep
        /// retrying.
        /// </summary>
        public void buttonLiveRetry_Click()
        {
            try
            {
                if (versionCheckForLiveServiceDone == true)
                {
                    int liveId = UI.Db.GetLiveId();
                    if (liveId > 0)
                    {
                        UI.ButtonLiveRetry.Visible = false;
                        UI.LabelLiveStatus.Text = "Haetaan kilpailun tietoja Live-palvelimelta. Odota hetki...";
                        liveHandler.GetCompetitionOfLiveId(liveId, UI.LicenseHash);
                    }
                }
                else
                {
                    UI.ButtonLiveRetry.Visible = false;
                    UI.LabelLiveStatus.Text = "Tarkistetaan versioyhteensopivuutta Live-palvelun kanssa. Odota hetki...";
                    liveHandler.CheckVersion();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(143, ex);
                UI.LabelLiveStatus.Text = "Error State";
                UI.ButtonLiveRetry.Visible = true;
            }
        }

        /// <summary>
        /// Uploads the competition data from the local database through a LiveSenderForm. The page
        /// is redrawn only when the dialog returns OK and hands back a non-null record. Unlike the
        /// file handlers, this one has no Abort reload branch.
        /// </summary>
        public void buttonLiveUpdateCompetitionData_Click()
        {
            try
            {
                LiveSenderForm f = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(),
                    LiveSenderForm.ActionType.SendCompetitionData);
                f.CompetitionDb = UI.Db;

                DialogResult d = f.ShowDialog();
                if (d == DialogResult.OK)
                {
                    LiveManagerCompetitionData competitionData = f.CompetitionData;
                    if (competitionData != null)
                        ShowLiveUpdatePage(competitionData);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(160, e);
                UI.LabelLiveStatus.Text = "Error State";
                UI.ButtonLiveRetry.Visible = true;
            }
        }

        /// <summary>
        /// Works like buttonLiveActivation_Click but asks for confirmation first. On OK, the new
        /// key returned by the dialog overwrites the stored live id before the page is redrawn from
        /// that record.
        /// </summary>
        public void buttonLiveIdChange_Click()
        {
            if (Utilities.MessageBox("Haluatko todella vaihtaa tämän kilpailun Live-avainta?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                LiveActivationForm f = new LiveActivationForm(UI.LicenseHash);
                UI.LangHandler.ChangeLanguage(f, UI.LanguageCode);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LiveManagerCompetitionData data = f.LiveData;
                    UI.Db.SetLiveId(data.LiveKey);
                    ShowLiveUpdatePage(data);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(157, ex);
            }
        }

        /// <summary>
        /// Opens the request form with the competition, license hash and owner. The dialog result
        /// is not used, and the tab stays on the current page.
        /// </summary>
        public void buttonLiveRequestButton_Click()
        {
            try
            {
                LiveRequestForm f = new LiveRequestForm(UI.Db.GetCompetition(), UI.LicenseHash, UI.UserRightsOwner);
                UI.LangHandler.ChangeLanguage(f, UI.LanguageCode);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(139, ex);
            }
        }

        /// <summary>
        /// On OK, the key returned by the activation dialog is stored as the live id. From then on,
        /// VersionCheckDone, retries and reloads fetch this competition.
        /// </summary>
        public void buttonLiveActivation_Click()
        {
            try
            {
                LiveActivationForm f = new LiveActivationForm(UI.LicenseHash);
                UI.LangHandler.ChangeLanguage(f, UI.LanguageCode);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LiveManagerCompetitionData data = f.LiveData;
                    UI.Db.SetLiveId(data.LiveKey);
                    ShowLiveUpdatePage(data);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(142, ex);
            }
        }


        /// <summary>
        /// Uses two dialogs. LiveMapImageForm collects the image file, show time and DPI, and
        /// LiveSenderForm uploads them. On OK the controls are updated locally without another
        /// fetch, and the courses add button is enabled because a map now exists. On Abort the
        /// whole competition is reloaded. Any other result leaves the view unchanged.
        /// </summary>
        public void buttonLiveAddMap_Click()
        {
            try
            {
                LiveMapImageForm f = new LiveMapImageForm(this);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LiveSenderForm fj = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.SendFile);
                    fj.SendFilePath = f.ImageFile;
                    fj.FileShowTime = f.MapShowTime;
                    fj.FileType = LiveHandler.LiveFileTypes.MAP;
                    fj.MapImageDpi = f.ImageDpi;
                    UI.LangHandler.ChangeLanguage(fj, UI.LanguageCode);

                    DialogResult d = fj.ShowDialog();
                    if ( d == DialogResult.OK)
                    {
                        // Only the bare file name is shown. This label text is later sent as the
                        // name to remove and as the file whose show time is updated.
                        UI.LabelLiveCompetitionSettingsMap.Text = Path.GetFileName(f.ImageFile);
                        UI.ButtonLiveAddMap.Enabled = false;
                        UI.ButtonLiveAddIofXml.Enabled = true;
                        UI.ButtonLiveRemoveMap.Enabled = true;
                        UI.TextBoxLiveCompetitionSettingsShowMap.Text =
                            f.MapShowTime.ToString(new CultureInfo("fi-FI"));
                        UI.ButtonLiveCompetitionSettingsUpdateMapShowTime.Enabled = true;
                    }
                    else if (d == DialogResult.Abort)
                        ReloadLiveCompetition();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(146, ex);
            }

        }

        /// <summary>
        /// The name sent for removal is whatever the map label shows: the server name after a
        /// fetch, or the local file name after an upload in this session.
        /// </summary>
        public void buttonLiveRemoveMap_Click()
        {
            if (Utilities.MessageBox("Haluatko varmasti poistaa karttatiedoston Live-palvelusta?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                LiveSenderForm f = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.RemoveFile);
                f.RemoveFileName = UI.LabelLiveCompetitionSettingsMap.Text;
                f.FileType = LiveHandler.LiveFileTypes.MAP;

                DialogResult d = f.ShowDialog();
                if (d == DialogResult.OK)
                {
                    // The courses file is also shown as absent and its add button disabled,
                    // keeping the rule that courses cannot exist without a map.
                    UI.LabelLiveCompetitionSettingsMap.Text = "Karttatiedostoa ei määritetty";
                    UI.ButtonLiveAddMap.Enabled = true;
                    UI.ButtonLiveRemoveMap.Enabled = false;

                    UI.LabelLiveCompetitionSettingsCoursesFile.Text = "Ratatiedostoa ei määritetty";
                    UI.ButtonLiveAddIofXml.Enabled = false;
                    UI.ButtonLiveRemoveIofXml.Enabled = false;

                    UI.TextBoxLiveCompetitionSettingsShowCourses.Text = "";
                    UI.TextBoxLiveCompetitionSettingsShowMap.Text = "";
                    UI.ButtonLiveCompetitionSettingsUpdateMapShowTime.Enabled = false;
                    UI.ButtonLiveCompetitionSettingsUpdateCoursesShowTime.Enabled = false;
                }
                else if (d == DialogResult.Abort)
                    ReloadLiveCompetition();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(149, ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as buttonLiveAddMap_Click. LiveCourseFileForm supplies the file
        /// and show time, and LiveSenderForm uploads them as an IOFXML file.
        /// </summary>
        public void buttonLiveAddIofXml_Click()
        {
            try
            {
                LiveCourseFileForm f = new LiveCourseFileForm(this);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    LiveSenderForm fj = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.SendFile);

                    fj.SendFilePath = f.FileName;
                    fj.FileShowTime = f.ShowTime;
                    fj.FileType = LiveHandler.LiveFileTypes.IOFXML;
                    DialogResult d = fj.ShowDialog();
                    if ( d == DialogResult.OK)
                    {

                        UI.LabelLiveCompetitionSettingsCoursesFile.Text = Path.GetFileName(f.FileName);
                        UI.ButtonLiveRemoveIofXml.Enabled = true;
                        UI.ButtonLiveAddIofXml.Enabled = false;
                        UI.ButtonLiveCompetitionSettingsUpdateCoursesShowTime.Enabled = true;
                        UI.TextBoxLiveCompetitionSettingsShowCourses.Text =
                            f.ShowTime.ToString(new CultureInfo("fi-FI"));
                    }
                    else if (d == DialogResult.Abort)
                        ReloadLiveCompetition();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(150, ex);
            }

        }

        /// <summary>
        /// Removing the courses file leaves the map state untouched and enables the courses add
        /// button again, since a map is still present.
        /// </summary>
        public void buttonLiveRemoveIofXml_Click()
        {
            if (Utilities.MessageBox("Haluatko varmasti poistaa ratatiedoston Live-palvelusta?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                LiveSenderForm f = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.RemoveFile);
                f.RemoveFileName = UI.LabelLiveCompetitionSettingsCoursesFile.Text;
                f.FileType = LiveHandler.LiveFileTypes.IOFXML;

                DialogResult d = f.ShowDialog();
                if (d == DialogResult.OK)
                {
                    UI.LabelLiveCompetitionSettingsCoursesFile.Text = "Ratatiedostoa ei määritetty";
                    UI.ButtonLiveAddIofXml.Enabled = true;
                    UI.ButtonLiveRemoveIofXml.Enabled = false;
                    UI.TextBoxLiveCompetitionSettingsShowCourses.Text = "";
                    UI.ButtonLiveCompetitionSettingsUpdateCoursesShowTime.Enabled = false;
                }
                else if (d == DialogResult.Abort)
                    ReloadLiveCompetition();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(151, ex);
            }
        }

        /// <summary>
        /// Asks for a file, rejects a duplicate file name, then asks for a caption and description
        /// and rejects a duplicate caption. Only after both checks does it upload. Both comparisons
        /// ignore case. For example, choosing "Map.PNG" when "map.png" is already listed shows a
        /// message and returns without uploading.
        /// </summary>
        public void buttonLiveAddDocument_Click()
        {
            try
            {
                OpenFileDialog getDocumentFile = new OpenFileDialog();
                getDocumentFile.CheckFileExists = true;
                getDocumentFile.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|HTML (*.htm; *.html)|*.htm; *.html";
                if (getDocumentFile.ShowDialog() == DialogResult.OK)
                {
                    int i;
                    ListViewItem row;
                    // Check duplicate file name
                    for (i=0; i < UI.ListViewLiveDocuments.Items.Count; i++)
                    {
                        row = UI.ListViewLiveDocuments.Items[i];
                        // The new name is trimmed and lowercased, while the listed name is only
                        // lowercased before the two are compared.
                        if (row.SubItems[1].Text.ToLower() == Path.GetFileName(getDocumentFile.FileName).Trim().ToLower())
                        {
                            Utilities.OkMessageBox(String.Format("Tiedosto {0} on jo listassa", row.SubItems[1].Text), MessageBoxIcon.Information);
                            return;
                        }
                    }

                    LiveDocumentForm getCaptionAndDescForm = new LiveDocumentForm();
                    if (getCaptionAndDescForm.ShowDialog() == DialogResult.OK)
                    {
                        // Check duplicate caption
                        for (i = 0; i < UI.ListViewLiveDocuments.Items.Count; i++)
                        {
                            row = UI.ListViewLiveDocuments.Items[i];
                            // Captions are compared after trimming and lowercasing both sides, so
                            // " Results" and "results" count as the same caption.
                            if(row.Text.Trim().ToLower() == getCaptionAndDescForm.Caption.Trim().ToLower())
                            {
                                Utilities.OkMessageBox(string.Format("Kuvaus '{0}' on jo listassa", row.Text), MessageBoxIcon.Information);
                                return;
                            }
                        }

                        LiveSenderForm sender = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.SendFile);
                        sender.SendFilePath = getDocumentFile.FileName;
                        sender.FileCaption = getCaptionAndDescForm.Caption;
                        sender.FileDescription = getCaptionAndDescForm.Description;
                        sender.FileType = LiveHandler.LiveFileTypes.DOCUMENT;

                        DialogResult d = sender.ShowDialog();
                        if (d == DialogResult.OK)
                        {
                            // The row is added in the same caption, file name, description order
                            // that ShowLiveUpdatePage uses.
                            UI.ListViewLiveDocuments.Items.Add(new ListViewItem(new string[]{ getCaptionAndDescForm.Caption, Path.GetFileName(getDocumentFile.FileName), getCaptionAndDescForm.Description }));
                        }
                        else if (d == DialogResult.Abort)
                            ReloadLiveCompetition();
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(152, ex);
            }
        }

        /// <summary>
        /// Does nothing without a selection. Only the first selected row is removed, and its file
        /// name from sub-item 1 is the name sent to the server.
        /// </summary>
        public void buttonLiveRemoveDocument_Click()
        {
            if (UI.ListViewLiveDocuments.SelectedItems == null || UI.ListViewLiveDocuments.SelectedItems.Count < 1)
                return;

            if (Utilities.MessageBox("Haluatko varmasti poistaa valitun dokumentin Live-palvelusta?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                ListViewItem selected = (ListViewItem) UI.ListViewLiveDocuments.SelectedItems[0];

                LiveSenderForm f = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.RemoveFile);
                f.RemoveFileName = selected.SubItems[1].Text;
                f.FileType = LiveHandler.LiveFileTypes.DOCUMENT;

                DialogResult d = f.ShowDialog();
                if (d == DialogResult.OK)
                {
                    UI.ListViewLiveDocuments.Items.Remove(selected);
                }
                else if (d == DialogResult.Abort)
                    ReloadLiveCompetition();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(151, ex);
            }

        }

        /// <summary>
        /// The proposed time is computed again from the competition start, not read from the text
        /// box. An empty return means the dialog was cancelled, aborted or failed, so the text box
        /// changes only after a successful update.
        /// </summary>
        public void buttonLiveCompetitionSettingsUpdateMapShowTime_Click()
        {
            string newTime = UpdateFileShowingTime(UI.LabelLiveCompetitionSettingsMap.Text, GetLiveMapShowTime());
            if (newTime != "")
                UI.TextBoxLiveCompetitionSettingsShowMap.Text = newTime;
        }

        /// <summary>
        /// Works the same way for the courses file, using its label text and the courses default
        /// show time.
        /// </summary>
        public void buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click()
        {
            string newTime = UpdateFileShowingTime(UI.LabelLiveCompetitionSettingsCoursesFile.Text, GetLiveCoursesShowTime());
            if (newTime != "")
                UI.TextBoxLiveCompetitionSettingsShowCourses.Text = newTime;
        }

        /// <summary>
        /// A banner is rejected if its file name (compared without case) is already listed. The
        /// order number is the current row count plus one, so with 3 banners listed the new one is
        /// sent as number 4 and appended last.
        /// </summary>
        public void buttonLiveAddBanner_Click()
        {
            try
            {
                LiveBannerForm banner = new LiveBannerForm();
                if (banner.ShowDialog() == DialogResult.OK)
                {
                    int i;
                    string row;
                    // Check duplicate file name
                    for (i = 0; i < UI.ListViewLiveBanners.Items.Count; i++)
                    {
                        row = UI.ListViewLiveBanners.Items[i].Text;
                        if (row.ToLower() == Path.GetFileName(banner.ImageFile).Trim().ToLower())
                        {
                            Utilities.OkMessageBox(String.Format("Tiedosto {0} on jo listassa", row), MessageBoxIcon.Information);
                            return;
                        }
                    }

                    LiveSenderForm sender = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.SendFile);
                    sender.SendFilePath = banner.ImageFile;
                    sender.FileType = LiveHandler.LiveFileTypes.BANNER;
                    sender.BannerOrderNo = UI.ListViewLiveBanners.Items.Count + 1;
                    sender.TargetLinkUrl = banner.LinkAddress;

                    DialogResult d = sender.ShowDialog();
                    if (d == DialogResult.OK)
                    {
                        UI.ListViewLiveBanners.Items.Add(new ListViewItem(new string[] { Path.GetFileName(banner.ImageFile), banner.LinkAddress }));
                    }
                    else if (d == DialogResult.Abort)
                        ReloadLiveCompetition();

                }

            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(152, ex);
            }

        }

        /// <summary>
        /// Requires a selection and removes only the first selected banner. Its name comes from
        /// sub-item 0, the file name column.
        /// </summary>
        public void buttonLiveRemoveBanner_Click()
        {
            if (UI.ListViewLiveBanners.SelectedItems == null || UI.ListViewLiveBanners.SelectedItems.Count < 1)
                return;

            if (Utilities.MessageBox("Haluatko varmasti poistaa valitun mainosbannerin Live-palvelusta?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            try
            {
                ListViewItem selected = (ListViewItem)UI.ListViewLiveBanners.SelectedItems[0];

                LiveSenderForm f = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.RemoveFile);
                f.RemoveFileName = selected.SubItems[0].Text;
                f.FileType = LiveHandler.LiveFileTypes.BANNER;

                DialogResult d = f.ShowDialog();
                if (d == DialogResult.OK)
                {
                    UI.ListViewLiveBanners.Items.Remove(selected);
                }
                else if (d == DialogResult.Abort)
                    ReloadLiveCompetition();

            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(151, ex);
            }
        }
        
        #endregion

        /// <summary>
        /// The status arrives as HTML and is shown by setting the browser control's DocumentText,
        /// after marshaling to the UI thread.
        /// </summary>
        public void LiveSendingStatusChanged(string statusInHtml)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoLiveSendingStatusChanged(LiveSendingStatusChanged), new object[] { statusInHtml });
            else
                UI.WebBrowser1.DocumentText = statusInHtml;
        }

        #region ILiveObserver Members

        /// <summary>
        /// When the version is valid, the flow continues into VersionCheckDone on the UI thread.
        /// Otherwise only a message is shown: no retry button appears and the version check flag
        /// stays false.
        /// </summary>
        public void IsValidVersionForLive(bool valid)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoIsValidVersionForLive(IsValidVersionForLive), new object[] { valid });
            else
            {
                if (valid == true)
                    VersionCheckDone();
                else
                    UI.LabelLiveStatus.Text = "Live-palvelu vaatii uudemman version ObriRio Prosta. Päivitä ohjelmasi: www.vendor.example";
            }
        }

        /// <summary>
        /// The message is always shown, but the retry button only appears while no page is
        /// displayed. On the request or update page, that page stays in place with the message.
        /// </summary>
        public void LiveConnectionTimedOut()
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoLiveConnectionTimedOut(LiveConnectionTimedOut));
            else
            {
                UI.LabelLiveStatus.Visible = true;
                UI.LabelLiveStatus.Text = "Live-palveluun ei saatu yhteyttä.";

                // Page empty means live id was not found from prorace and version check was retried
                if (currentLivePage == LIVE_PAGE_EMPTY)
                    ShowRetryButton();
            }
        }

        /// <summary>
        /// The message includes the live id that was tried. Passing true keeps that message visible
        /// on the request/activation page.
        /// </summary>
        public void NoDataForGivenLiveId(int liveId)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoNoDataForGivenId(NoDataForGivenLiveId), new object[] { liveId });
            else
            {
                UI.LabelLiveStatus.Text = String.Format("Aktivointiavaimella {0} ei löytynyt Live-palvelusta kilpailua. "+
                    "Tarkista aktivointiavain tai ota yhteyttä: info@vendor.example.",liveId);
                ShowLiveRequestOrActivationPage(true);
            }
        }

        /// <summary>
        /// Marshals to the UI thread and then fills the update page with the received record.
        /// </summary>
        public void LiveCompetitionReceived(LiveManagerCompetitionData data)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoLiveCompetitionReceived(LiveCompetitionReceived), new object[] { data });
            else
                ShowLiveUpdatePage(data);
        }

        /// <summary>
        /// LiveServiceRequestSent, LiveFileSendProgressStep and LiveEventSent have empty bodies;
        /// this tab takes no action on them.
        /// </summary>
        public void LiveServiceRequestSent()
        {
        }

        /// <summary>
        /// The error text and retry button are shown only before the version check is done or while
        /// no page is displayed. Once a page is shown, the error is only logged, and only when an
        /// exception object is given.
        /// </summary>
        public void LiveServiceCommunicationError(string error, Exception e)
        {
            if (UI.InvokeRequired)
                UI.Invoke(new DoLiveServiceCommunicationError(LiveServiceCommunicationError), new object[] { error, e });
            else
            {
                if (versionCheckForLiveServiceDone == false || currentLivePage == LIVE_PAGE_EMPTY)
                {
                    UI.LabelLiveStatus.Text = "Yhteys Live-palveluun epäonnistui. Virhe: " + error;
                    ShowRetryButton();
                }
                if (e != null)
                    MainForm.Log("LiveTab::LiveServiceCommunicationError() " + e.Message);
            }
        }

        public void LiveFileSendProgressStep(int totalSteps)
        {
        }

        public void LiveEventSent()
        {
        }

        #endregion

        /// <summary>
        /// Called after a LiveSenderForm returns Abort. It hides the groups and fetches the
        /// competition again, and the LiveCompetitionReceived callback then shows the page once
        /// more. currentLivePage is not changed here. If the fetch call throws, the retry button is
        /// offered.
        /// </summary>
        private void ReloadLiveCompetition()
        {
            try
            {
                UI.LabelLiveStatus.Visible = true;
                UI.GroupBoxLiveCompetitionData.Visible = false;
                UI.GroupBoxLiveCompetitionSettings.Visible = false;
                UI.GroupBoxLiveDocuments.Visible = false;
                UI.GroupBoxLiveAdds.Visible = false;
                UI.LabelLiveStatus.Text = "Päivitetään kilpailun tietoja Live-palvelimelta. Odota hetki...";
                liveHandler.GetCompetitionOfLiveId(UI.Db.GetLiveId(), UI.LicenseHash);
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(155, e);
                UI.LabelLiveStatus.Text = "Error Status";
                ShowRetryButton();
            }
        }

        /// <summary>
        /// Opens the date-time dialog preset to the proposal. Returns the chosen value formatted
        /// with the fi-FI culture, or an empty string if the dialog is not confirmed.
        /// </summary>
        public string GetShowingTime(DateTime timeProposal)
        {
            string ret = "";
            DateTimeSelectionForm f = new DateTimeSelectionForm("Uusi aika", UI.Db);
            UI.LangHandler.ChangeLanguage(f, UI.LanguageCode);
            f.SelectedDate = timeProposal;

            if (f.ShowDialog() == DialogResult.OK)
                ret = f.SelectedDate.ToString(new CultureInfo("fi-FI"));

            return ret;
        }

        /// <summary>
        /// Asks for a new time, then sends it for the named file with an UpdateShowTime action.
        /// Returns the new time as text only when the send returns OK. Cancel, Abort (after a
        /// reload), any other result and any exception all return an empty string.
        /// </summary>
        public string UpdateFileShowingTime(string fileName, DateTime timeProposal)
        {
            try
            {
                DateTimeSelectionForm f = new DateTimeSelectionForm("Uusi aika", UI.Db);
                UI.LangHandler.ChangeLanguage(f, UI.LanguageCode);
                f.SelectedDate = timeProposal;

                if (f.ShowDialog() == DialogResult.OK)
                {
                    LiveSenderForm fj = new LiveSenderForm(UI.LicenseHash, UI.Db.GetLiveId(), LiveSenderForm.ActionType.UpdateShowTime);
                    fj.SendFilePath = fileName;
                    fj.FileShowTime = f.SelectedDate;
                    DialogResult d = fj.ShowDialog();
                    if (d == DialogResult.OK)
                        return f.SelectedDate.ToString();
                    else if (d == DialogResult.Abort)
                        ReloadLiveCompetition();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(154, ex);
            }
            return "";
        }

        /// <summary>
        /// Builds the default show time from the competition date plus only the hours, minutes and
        /// seconds of its start time, then adds 2 hours. For example, a 10:15:00 start gives
        /// 12:15:00 on the same day, and a 23:30:00 start rolls over to 01:30:00 on the following
        /// day.
        /// </summary>
        public DateTime GetLiveMapShowTime()
        {
            Competition comp = UI.Db.GetCompetition();
            DateTime showTime;

            showTime = new DateTime(
                    comp.CompetitionDate.Year,
                    comp.CompetitionDate.Month,
                    comp.CompetitionDate.Day,
                    comp.StartTime.Hours,
                    comp.StartTime.Minutes,
                    comp.StartTime.Seconds);

/* Competition start plus 2 hours */
            return showTime.AddHours(2);
        }

        /// <summary>
        /// The courses file uses the same default time as the map: start time plus 2 hours.
        /// </summary>
        public DateTime GetLiveCoursesShowTime()
        {
            return GetLiveMapShowTime();
        }
    }
}
