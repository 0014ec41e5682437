/*
 * Runs the live-results tab. When the tab is activated, it checks the licence, creates a
 * communication service with this tab as observer and starts a version check. The service reports
 * back through the ILiveObserver callbacks in this class. An Ok result leads to a fetch of the
 * competition for the stored live key, or to the request/activation page when no key is stored,
 * and received data fills the update page. _currentLivePage and _versionCheckForLiveServiceDone
 * record how far that sequence has got, and they decide what the retry button and the error
 * callbacks do. Button handlers open modal forms and copy their results into the list views,
 * reloading from the service when a sender form returns Abort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Globalization;

using System.Windows.Forms;
using System.Windows;
using ObriRio.DataAccessLayer;
using ObriRio.WakeupServices;
using ObriRio.UtilityClasses;
using ObriRio.PluginInterfaces;
using ObriRio.UserRightsHandler;
using ObriRio.PreRaceClient.Forms;
using ObriRio.LiveManager;
using ObriRio.PreRaceClient.Forms.Live;
using API = ObriRioLive.API;


namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// All controls belong to MainForm; this class only reads them, fills them and toggles their
    /// visibility and enabled state. It is also the ILiveObserver that LiveTabActivated hands to
    /// the service it creates.
    /// </summary>
    public class LiveTab : PreRaceClientTabBase, ILiveObserver
    {
        /// <summary>
        /// Values held in _currentLivePage. EMPTY applies before any page is shown and after
        /// CloseLiveTab. REQUEST_OR_ACTIVATION applies when there is no usable key. UPDATE applies
        /// once competition data is displayed.
        /// </summary>
        public const int LIVE_PAGE_EMPTY = 0;
        public const int LIVE_PAGE_REQUEST_OR_ACTIVATION = 1;
        public const int LIVE_PAGE_UPDATE = 2;

        private MainForm _parent;

        /// <summary>
        /// Null until LiveTabActivated creates it and again after CloseLiveTab. DayChanged and
        /// LiveTabActivated both test it to tell whether the tab is already running.
        /// </summary>
        private ILiveCommunicationService _liveService;
        /// <summary>
        /// LiveConnectionTimedOut and LiveServiceCommunicationError read this so that the status
        /// and retry button replace nothing while a page is already shown.
        /// </summary>
        private int _currentLivePage;
        /// <summary>
        /// Set only by VersionCheckDone after an Ok result and cleared by CloseLiveTab.
        /// buttonLiveRetry_Click uses it to choose between repeating the version check and
        /// repeating the competition fetch.
        /// </summary>
        private bool _versionCheckForLiveServiceDone = false;

        
        #region Constructor

        public LiveTab(MainForm parent)
            : base(parent)
        {
            _parent = parent;
        }

        #endregion

        #region private CollectResultTab Methods

        private MainForm UI
        {
            get { return _parent; }
        }

        public int CurrentLivePage
        {
            get { return _currentLivePage; }
        }



        #endregion

        #region Public Methods

        /// <summary>
        /// If no service exists, the tab was never activated and there is nothing stale to clear.
        /// Otherwise the tab is reset and MainForm refreshes the live id. If the tab is on screen,
        /// activation runs again: CloseLiveTab has nulled _liveService, so a fresh service and
        /// version check follow.
        /// </summary>
        public void DayChanged(bool liveTabActive)
        {
            if (_liveService == null)
            {
                return;
            }
            CloseLiveTab();
            UI.UpdateLiveId();
            if (liveTabActive)
            {
                LiveTabActivated();
            }
        }

        public void LiveTabActivated()
        {
            // Without a valid single-day licence, only the status text changes and no service is
            // created. _liveService therefore stays null, and later DayChanged calls return at
            // once.
            if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel))
            {
                UI.LabelLiveStatus.Text = UI.GetString("LIVE_NOT_AVAILABLE_IN_DEMO.Text");
                return;
            }
            // Only the first activation after a reset builds a service; activating again while one
            // exists leaves the current page as it is.
            if (_liveService == null)
            {
                try
                {
                    UI.LabelLiveStatus.Text = UI.GetString("LIVE_VERSION_CHECK.Text");
                    // The version check answers asynchronously through IsValidVersionForLive, not
                    // through a return value, so nothing more happens here after the request.
                    _liveService = LiveService.CreateCommunicationService(this, UI.GetApiKey());
                    _liveService.CheckVersion();
                }
                catch (Exception ex)
                {
                    // If CreateCommunicationService throws, _liveService stays null and the next
                    // activation starts over from this point.
                    ErrorHandler.ReportError(144, ex);
                    UI.LabelLiveStatus.Text = "Error Status";
                    Log("LiveTabActivated", ex);
                }
            }
        }

        // Viikonlopun kilpailun paivaa vaihtaessa Live vaara tieto sailyi naytoilla
        public void CloseLiveTab()
        {
            try
            {
                // Every group box and button goes back to its initial state and the status label
                // is emptied, so values from the previous day cannot stay visible once the day has
                // changed.
                UI.GroupBoxLiveDocuments.Visible = false;
                UI.GroupBoxLiveAdds.Visible = false;
                UI.GroupBoxLiveCompetitionSettings.Visible = false;
                UI.GroupBoxLiveCompetitionData.Visible = false;
                UI.LabelLiveStatus.Visible = true;
                UI.LabelLiveStatus.Text = "";
                UI.ButtonLiveRetry.Visible = false;
                UI.ButtonLiveActivation.Visible = false;
                UI.ButtonLiveRequestButton.Visible = false;
                // Dropping the reference makes the next LiveTabActivated create a new service and
                // repeat the version check.
                _liveService = null;
                _versionCheckForLiveServiceDone = false;
                _currentLivePage = LIVE_PAGE_EMPTY;
                // Restores the 76-pixel row that ShowLiveUpdatePage shrinks to 1 pixel while data
                // is displayed.
                UI.TableLayoutPanelLiveBottomMost.RowStyles[1] = new RowStyle(SizeType.Absolute, 76); //Samat korkeuden laittomat laatikot! 
            }
            catch
            {
            }
        }

        #endregion

        #region private default modifier Methods

        /// <summary>
        /// Reached only through IsValidVersionForLive on the UI thread after an Ok result. A
        /// positive stored live id starts a fetch whose answer arrives through
        /// LiveCompetitionReceived or NoDataForGivenLiveId. An id of zero or below means no key is
        /// stored, so the request/activation page opens with the status label hidden.
        /// </summary>
        private void VersionCheckDone()
        {
            _versionCheckForLiveServiceDone = true;
            int liveId = UI.GetLiveId();
            if (liveId > 0)
            {
                try
                {
                    UI.LabelLiveStatus.Text = UI.GetString("FETCHING_COMPETITION_DATA.Text");
                    _liveService.GetCompetitionOfLiveId(liveId, UI.LicenseHash);
                }
                catch (Exception e)
                {
                    ErrorHandler.ReportError(145, e);
                    UI.LabelLiveStatus.Text = "Error Status";
                    // The flag set above is already true, so the retry button now repeats only the
                    // competition fetch, not the version check.
                    ShowRetryButton();
                    Log("VersionCheckDone", e);
                }
            }
            else
            {
                ShowLiveRequestOrActivationPage(false);
            }
        }

        /// <summary>
        /// With showStatus false (no key stored), both the request and activation buttons show and
        /// the status label is hidden. With showStatus true (from NoDataForGivenLiveId), the "key
        /// not found" message stays visible and only activation is offered.
        /// </summary>
        private void ShowLiveRequestOrActivationPage(bool showStatus)
        {
            // When called from a non-UI thread, the method re-invokes itself synchronously on the
            // UI thread with the same argument and returns, so controls are touched only on the
            // thread that owns them.
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoShowLiveRequestOrActivationPage(ShowLiveRequestOrActivationPage), new object[] { showStatus });
                return;
            }
            _currentLivePage = LIVE_PAGE_REQUEST_OR_ACTIVATION;
            UI.ButtonLiveRequestButton.Visible = !showStatus;
            UI.ButtonLiveActivation.Visible = true;
            UI.LabelLiveStatus.Visible = showStatus;
  
        }

        private void ShowLiveUpdatePage(API.Models.LiveManagerCompetition data)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoShowLiveUpdatePage(ShowLiveUpdatePage), new object[] { data });
                return;
            }
            try
            {
				_currentLivePage = LIVE_PAGE_UPDATE;
                UI.LabelLiveStatus.Visible = false;
                // Only the competition data and banner group boxes are made visible here; the
                // settings and documents group boxes keep their current visibility.
                UI.GroupBoxLiveCompetitionData.Visible = true;
                UI.GroupBoxLiveAdds.Visible = true;
                UI.ButtonLiveRequestButton.Visible = false;
                UI.ButtonLiveActivation.Visible = false;                

                UI.LabelLiveCompetitionDataName.Text = data.Name;
                UI.LabelLiveCompetitionDataLocation.Text = data.Location;
                // A null date shows as an empty label instead of throwing on .Value.
                UI.LabelLiveCompetitionDataDate.Text = data.CompetitionDate != null ? data.CompetitionDate.Value.ToShortDateString() : "";
                UI.LabelLiveCompetitionDataCourseCount.Text = data.CourseCount.ToString();
                UI.LabelLiveCompetitionDataCompetitorsCount.Text = data.CompetitorCount.ToString();
                UI.LabelLiveCompetitionDataCategoriesCount.Text = data.CategoryCount.ToString();
                UI.LabelLiveCompetitionDataLiveKey.Text = data.LiveId.ToString();
                // The date and time are joined as short date plus long time in the current
                // culture.
                UI.LabelLiveCompetitionDataUpdated.Text = data.LastUpdated != null ? data.LastUpdated.Value.ToShortDateString()+" "+data.LastUpdated.Value.ToLongTimeString() : "";

               
                bool mapExistsInServer = false;
                // The map counts as present when its server file name is non-empty. With a map,
                // adding is disabled while removing and updating its show time are enabled. The
                // show-time text box is written only in that case, so otherwise it keeps whatever
                // text it had.
                if (data.MapFileNameInServer == "" || data.MapFileNameInServer == null)
                {
                    UI.LabelLiveCompetitionSettingsMap.Text = UI.GetString("MAP_FILE_NOT_DEFINED.Text");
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
                    mapExistsInServer = true;                    
                }
                if (data.CoursesXmlFileNameInServer == "" || data.CoursesXmlFileNameInServer == null)
                {
                    UI.LabelLiveCompetitionSettingsCoursesFile.Text = UI.GetString("COURSES_FILE_NOT_DEFINED.Text");
                    // Courses can be added only once a map exists on the server. For example, with
                    // a map but no courses file, adding courses is enabled. With neither, adding
                    // the map is enabled and adding courses is disabled.
                    UI.ButtonLiveAddIofXml.Enabled = mapExistsInServer;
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
                // Clearing before the rebuild keeps repeated calls from duplicating rows. The
                // columns are caption, file name and description.
                UI.ListViewLiveDocuments.Items.Clear();
                if (data.Documents != null && data.Documents.Count > 0)
                {
                    foreach (API.Models.Document doc in data.Documents)
                    {
                        string[] str = new string[3];
                        str[0] = doc.Caption;
                        str[1] = doc.Filename;
                        str[2] = doc.Description;
                        UI.ListViewLiveDocuments.Items.Add(new ListViewItem(str));
                    }
                }
                // Column 0 holds the banner file name. The duplicate check in
                // buttonLiveAddBanner_Click and the removal in buttonLiveRemoveBanner_Click both
                // rely on that column.
                UI.ListViewLiveBanners.Items.Clear();
                if (data.Banners != null && data.Banners.Count > 0)
                {
                    foreach (API.Models.BannerInfo banner in data.Banners)
                    {
                        string[] str = new string[3];
                        str[0] = banner.FileName;
                        str[1] = banner.AltText;
                        str[2] = banner.TargetUrl;
                        UI.ListViewLiveBanners.Items.Add(new ListViewItem(str));
                    }
                }
                UI.TableLayoutPanelLiveBottomMost.RowStyles[1] = new RowStyle(SizeType.Absolute, 1);
            } 
            catch (Exception e)
            {
                ObriRio.UtilityClasses.ErrorHandler.ReportError(156, e);
                Log("ShowLiveUpdatePage", e);
            }
        }

        /// <summary>
        /// Marshals onto the UI thread like the other callbacks, so it can be called from service
        /// callbacks as well as from UI code.
        /// </summary>
        private void ShowRetryButton()
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoShowRetryButton(ShowRetryButton));
                return;
            }
            UI.ButtonLiveRetry.Visible = true;
        }

        #endregion

        #region Events

        public void listViewLiveDocuments_SelectedIndexChanged()
        {
            // The remove button is enabled only while at least one row is selected.
            if (UI.ListViewLiveDocuments.SelectedItems != null && UI.ListViewLiveDocuments.SelectedItems.Count > 0)
            {
                UI.ButtonLiveRemoveDocument.Enabled = true;
            }
            else
            {
                UI.ButtonLiveRemoveDocument.Enabled = false;
            }
        }

        public void listViewLiveBanners_SelectedIndexChanged()
        {
            if (UI.ListViewLiveBanners.SelectedItems != null && UI.ListViewLiveBanners.SelectedItems.Count > 0)
            {
                UI.ButtonLiveRemoveBanner.Enabled = true;
            }
            else
            {
                UI.ButtonLiveRemoveBanner.Enabled = false;
            }
        }

        public void buttonLiveRetry_Click()
        {
            try
            {
                // After a successful version check, only the competition fetch is retried, and
                // only when a positive live id is stored; otherwise nothing happens and the button
                // stays visible. Before that point the version check itself is repeated, and its
                // answer arrives again through IsValidVersionForLive.
                if (_versionCheckForLiveServiceDone)
                {
                    int liveId = UI.GetLiveId();
                    if (liveId > 0)
                    {
                        UI.ButtonLiveRetry.Visible = false;
                        UI.LabelLiveStatus.Text = UI.GetString("FETCHING_COMPETITION_DATA.Text");
                        _liveService.GetCompetitionOfLiveId(liveId, UI.LicenseHash);
                    }                    
                }
                else
                {                    
                    UI.ButtonLiveRetry.Visible = false;
                    UI.LabelLiveStatus.Text = UI.GetString("LIVE_VERSION_CHECK.Text");
                    _liveService.CheckVersion();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(143, ex);
                UI.LabelLiveStatus.Text = "Error State";
                UI.ButtonLiveRetry.Visible = true;
                Log("buttonLiveRetry_Click", ex);
            }
        }

        public void buttonLiveUpdateCompetitionData_Click()
        {
            try
            {
                // Sends the local competition database under the current key. On OK, the
                // competition data returned by the form refreshes the update page; a cancel or
                // null data leaves the page unchanged.
                LiveSenderForm liveSender = new LiveSenderForm(UI.LicenseHash, UI.GetLiveId(), LiveSenderForm.ActionType.SendCompetitionData, UI, UI.GetApiKey());
                UI.ChangeLanguage(liveSender);
                liveSender.CompetitionDb = UI.Db;
                if (liveSender.ShowDialog() == DialogResult.OK)
                {
                    API.Models.LiveManagerCompetition data = liveSender.CompetitionData;
                    if (data != null)
                    {
                        ShowLiveUpdatePage(data);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(160, e);
                UI.LabelLiveStatus.Text = "Error State";
                UI.ButtonLiveRetry.Visible = true;
                Log("buttonLiveUpdateCompetitionData_Click", e);
            }
        }

        public void buttonLiveIdChange_Click()
        {
            // The change goes ahead only after the user answers Yes, because the activation below
            // replaces the stored key.
            if (Utilities.MessageBox(UI.GetString("CONFIRM_CHANGE_LIVE_KEY.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            try
            {
                LiveActivationForm liveActivation = new LiveActivationForm(UI.LicenseHash, UI.GetApiKey(), UI);
                UI.LangHandler.ChangeLanguage(liveActivation, UI.LanguageCode);
                if (liveActivation.ShowDialog() == DialogResult.OK)
                {
                    API.Models.LiveManagerCompetition data = liveActivation.LiveData;
                    // A key the local database reports as already in use is rejected, and the
                    // stored key and the shown page stay unchanged.
                    if (UI.Db.IsLiveIdInUse(data.LiveId))
                    {
                        Utilities.OkMessageBox(UI.GetString("INVALID_LIVE_ID.Text"), MessageBoxIcon.Information);
                        return;
                    }
                    // The key is stored before the page is filled, so later GetLiveId calls by the
                    // sender forms use the new key.
                    UI.SetLiveId(data.LiveId);
                    ShowLiveUpdatePage(data);
                }
            }
            catch (Exception e)
            {
                ObriRio.UtilityClasses.ErrorHandler.ReportError(157, e);
                Log("buttonLiveIdChange_Click", e);
            }
        }

        public void buttonLiveRequestButton_Click()
        {
            try
            {
                LiveRequestForm requestForm = new LiveRequestForm(UI.Db.GetCompetition(), UI.Db.GetDayCount(),
                       UI, UI.LicenseHash, UI.UserRightsOwner, UI.GetApiKey(), UI);
                UI.LangHandler.ChangeLanguage(requestForm, UI.LanguageCode);
                // The dialog result is not inspected, so the tab's page does not change after a
                // request.
                requestForm.ShowDialog();
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(139, e);
                Log("bttonLiveRequestButton_Click", e);
            }
        }

        /// <summary>
        /// Same flow as buttonLiveIdChange_Click but without the confirmation, for when no key has
        /// been activated yet.
        /// </summary>
        public void buttonLiveActivation_Click()
        {
            try
            {
                LiveActivationForm liveActivation = new LiveActivationForm(UI.LicenseHash, UI.GetApiKey(), UI);

                UI.LangHandler.ChangeLanguage(liveActivation, UI.LanguageCode);
                if (liveActivation.ShowDialog() == DialogResult.OK)
                {
                    API.Models.LiveManagerCompetition data = liveActivation.LiveData;
                    if (UI.Db.IsLiveIdInUse(data.LiveId))
                    {
                        Utilities.OkMessageBox(UI.GetString("INVALID_LIVE_ID.Text"), MessageBoxIcon.Information);
                        return;
                    }
                    UI.SetLiveId(data.LiveId);
                    ShowLiveUpdatePage(data);
                }
            }
            catch (Exception e)
            {
                ObriRio.UtilityClasses.ErrorHandler.ReportError(142, e);
                Log("buttonLiveActivation_Click", e);
            }
        }

        public void buttonLiveAddMap_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveRemoveMap_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveAddIofXml_Click()
        {
            throw new Exception("no longer supported");
           
        }

        private void DoAddIofXml(bool fileOk)
        {
        }

        public void buttonLiveRemoveIofXml_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveAddDocument_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveRemoveDocument_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveCompetitionSettingsUpdateMapShowTime_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click()
        {
            throw new Exception("no longer supported");
        }

        public void buttonLiveAddBanner_Click()
        {
            try
            {
                LiveBannerForm liveBannerForm = new LiveBannerForm(UI);

                UI.ChangeLanguage(liveBannerForm);
                if (liveBannerForm.ShowDialog() == DialogResult.OK)
                {
                    // Duplicates are matched by file name only and without regard to case,
                    // comparing column 0 with the trimmed name of the chosen file. For example, an
                    // existing "Sponsor.PNG" blocks a newly chosen "img\sponsor.png".
                    for (int index = 0; index < UI.ListViewLiveBanners.Items.Count; index++)
                    {
                        string fileName = UI.ListViewLiveBanners.Items[index].Text;
                        if (fileName.ToLower() == Path.GetFileName(liveBannerForm.ImageFile).Trim().ToLower())
                        {
                            Utilities.OkMessageBox(string.Format(UI.GetString("FILE_IS_ALREADY_IN_LIST.Text"), fileName), MessageBoxIcon.Information);
                            return;
                        }
                    }
                    // Upload it
                    LiveSenderForm liveSender = new LiveSenderForm(UI.LicenseHash, UI.GetLiveId(), LiveSenderForm.ActionType.SendFile, UI, UI.GetApiKey());
                    UI.ChangeLanguage(liveSender);
                    liveSender.SendFilePath = liveBannerForm.ImageFile;
                    liveSender.FileDescription = liveBannerForm.ImageDescription;
                    // The order number places the new banner after the listed ones; with 3 banners
                    // listed, it gets 4.
                    liveSender.BannerOrderNo = UI.ListViewLiveBanners.Items.Count + 1;
                    liveSender.TargetLinkUrl = liveBannerForm.LinkAddress;                    
                    DialogResult result = liveSender.ShowDialog();
                    // OK appends the row locally without refetching. Abort reloads the whole
                    // competition from the service instead. Any other result leaves the list
                    // unchanged.
                    if (result == DialogResult.OK)
                    {
                        string[] str = new string[3];
                        str[0] = Path.GetFileName(liveBannerForm.ImageFile);
                        str[1] = liveBannerForm.ImageDescription;
                        str[2] = liveBannerForm.LinkAddress;
                        UI.ListViewLiveBanners.Items.Add(new ListViewItem(str));
                    } 
                    else if (result == DialogResult.Abort)
                    {
                        ReloadLiveCompetition();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(152, e);
                Log("buttonLiveAddBanner_Click", e);
            }
        }

        public void buttonLiveRemoveBanner_Click()
        {
            if (UI.ListViewLiveBanners.SelectedItems == null || UI.ListViewLiveBanners.SelectedItems.Count < 1)
            {
                return;
            }
            if (Utilities.MessageBox(UI.GetString("CONFIRM_LIVE_FILE_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            try
            {
                // Only the first selected row is sent for removal, even when several rows are
                // selected.
                ListViewItem item = UI.ListViewLiveBanners.SelectedItems[0];

                // Show it
                LiveSenderForm liveSender = new LiveSenderForm(UI.LicenseHash, UI.GetLiveId(), LiveSenderForm.ActionType.RemoveFile, UI, UI.GetApiKey());
                UI.ChangeLanguage(liveSender);
                // The file name in column 0 is what identifies the banner to the service.
                liveSender.RemoveFileName = item.SubItems[0].Text;                
                DialogResult result = liveSender.ShowDialog();
                if (result == DialogResult.OK)
                {
                    UI.ListViewLiveBanners.Items.Remove(item);
                }
                else if (result == DialogResult.Abort)
                {
                    ReloadLiveCompetition();
                }
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(151, e);
                Log("buttonLiveRemoveBanner_Click", e);
            }
        }

        #endregion

        #region ILiveObserver implementation

        /// <summary>
        /// Only Ok moves on to fetching data. NewVersionNeeded and InternalError leave a message
        /// with no retry button, and any other value changes nothing.
        /// </summary>
        public void IsValidVersionForLive(LiveService.VersionCheckResult checkResult)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoIsValidVersionForLive(IsValidVersionForLive), new object[] { checkResult });
                return;
            }
            if (checkResult == LiveService.VersionCheckResult.VALID)
            {
                VersionCheckDone();
            }
            else if (checkResult == LiveService.VersionCheckResult.UNVALID)
            {
                UI.LabelLiveStatus.Text = UI.GetString("LIVE_NEEDS_NEW_VERSION.Text");
            }
            else if (checkResult == LiveService.VersionCheckResult.ERROR)
            {
                UI.LabelLiveStatus.Text = UI.GetString("LIVE_VERSION_CHECK_FAILED.Text");
            }
        }

        /// <summary>
        /// The retry button appears only while no page is shown. When a page is displayed, the
        /// message simply shows above it.
        /// </summary>
        public void LiveConnectionTimedOut()
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoLiveConnectionTimedOut(LiveConnectionTimedOut));
                return;
            }
            UI.LabelLiveStatus.Visible = true;
            UI.LabelLiveStatus.Text = UI.GetString("CANNOT_CONNECT_TO_LIVE_SERVICE");
            // On an already displayed page, a timeout does not offer a retry button, because the
            // existing data stays usable.
            if (_currentLivePage == LIVE_PAGE_EMPTY)
            {
                ShowRetryButton();
            }
        }

        /// <summary>
        /// The stored key is unknown to the service. The id is placed into the message's {0}, so a
        /// key of 1234 shows in the text, and the activation page keeps that message visible.
        /// </summary>
        public void NoDataForGivenLiveId(int liveId)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoNoDataForGivenId(NoDataForGivenLiveId), new object[] { liveId });
                return;
            }
            UI.LabelLiveStatus.Text = string.Format(UI.GetString("LIVE_KEY_NOT_FOUND.Text"), liveId);
            ShowLiveRequestOrActivationPage(true);
        }

        /// <summary>
        /// Receives both the initial fetch from VersionCheckDone and later fetches from
        /// ReloadLiveCompetition and retries.
        /// </summary>
        public void LiveCompetitionReceived(API.Models.LiveManagerCompetition data)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoLiveCompetitionReceived(LiveCompetitionReceived), new object[] { data });
                return;
            }
            ShowLiveUpdatePage(data);
        }

        public void LiveServiceRequestSent()
        {
        }

        public void LiveServiceCommunicationError(string error, System.Exception e)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoLiveServiceCommunicationError(LiveServiceCommunicationError), new object[] { error, e });
                return;
            }
            // Errors ending in ".Text" are resource keys and get translated; any other string is
            // shown as it is.
            if (error.EndsWith(".Text"))
            {
                error = UI.GetString(error);
            }
            // The status and retry button are shown only before the version check has succeeded or
            // while no page is shown, so a displayed page is not hidden behind an error. The
            // exception is logged in either case.
            if(!_versionCheckForLiveServiceDone || (_currentLivePage == LIVE_PAGE_EMPTY))
            {
                UI.LabelLiveStatus.Text = UI.GetString("LIVE_CONNECTION_FAILED.Text") + error;
                ShowRetryButton(); 
            }
            if (e != null)
            {
                MainForm.Log("LiveTab::LiveServiceCommunicationError() " + e.Message);
            }
        }

        public void LiveFileSendProgressStep(int totalSteps)
        {
        }

        #endregion

        #region Delegate methods

        /// <summary>
        /// Delegate types whose signatures match the methods that re-invoke themselves through
        /// UI.Invoke.
        /// </summary>
        private delegate void DoIsValidVersionForLive(LiveService.VersionCheckResult checkResult);
        private delegate void DoLiveConnectionTimedOut();
        private delegate void DoNoDataForGivenId(int liveId);
        private delegate void DoLiveCompetitionReceived(API.Models.LiveManagerCompetition data);
        private delegate void DoLiveServiceCommunicationError(string error, System.Exception e);
        private delegate void DoShowLiveRequestOrActivationPage(bool showStatus);
        private delegate void DoShowLiveUpdatePage(API.Models.LiveManagerCompetition data);
        private delegate void DoShowRetryButton();
        #endregion

        /// <summary>
        /// Hides all group boxes and requests the competition again with the stored key.
        /// LiveCompetitionReceived then makes the data and banner boxes visible again through
        /// ShowLiveUpdatePage.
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
                UI.LabelLiveStatus.Text = UI.GetString("UPDATING_LIVE_COMPETITION_DATA.Text");
                _liveService.GetCompetitionOfLiveId(UI.GetLiveId(), UI.LicenseHash);
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(155, e);
                UI.LabelLiveStatus.Text = "Error Status";
                Log("ReloadLiveCompetition", e);
                ShowRetryButton();
            }
        }

        /// <summary>
        /// Returns the chosen date and time formatted with the fi-FI culture. It returns an empty
        /// string when the dialog is cancelled or throws, and errors are only logged, not reported.
        /// </summary>
        public string GetShowingTime(DateTime timeProposal)
        {
            string result = "";
            try
            {
                DateTimeSelectionForm fileTimeSelectionForm = new DateTimeSelectionForm(UI.GetString("NEW_TIME.Text"), UI.Db);
                UI.LangHandler.ChangeLanguage(fileTimeSelectionForm, UI.LanguageCode);
                fileTimeSelectionForm.SelectedDate = timeProposal;
                if (fileTimeSelectionForm.ShowDialog() == DialogResult.OK)
                {
                    result = fileTimeSelectionForm.SelectedDate.ToString(new CultureInfo("fi-FI"));
                }
            }
            catch (Exception e)
            {
                Log("GetShowingTime", e);
            }
            return result;
        }

        /// <summary>
        /// Runs two dialogs: first a time picker, then a sender form that pushes the new show time
        /// for the file. It returns the time in the current culture only when the sender returns
        /// OK. Cancel, an error or Abort (which also triggers a reload) yields an empty string.
        /// </summary>
        public string UpdateFileShowingTime(string fileName, DateTime timeProposal)
        {
            try
            {
                DateTimeSelectionForm fileTimeSelectionForm = new DateTimeSelectionForm(UI.GetString("NEW_TIME.Text"), UI.Db);
                UI.LangHandler.ChangeLanguage(fileTimeSelectionForm, UI.LanguageCode);
                fileTimeSelectionForm.SelectedDate = timeProposal;
                if (fileTimeSelectionForm.ShowDialog() == DialogResult.OK)
                {
                    // Show it
                    LiveSenderForm liveSender = new LiveSenderForm(UI.LicenseHash, UI.GetLiveId(), LiveSenderForm.ActionType.UpdateShowTime, UI, UI.GetApiKey());

                    UI.ChangeLanguage(liveSender);
                    liveSender.SendFilePath = fileName;
                    liveSender.FileShowTime = fileTimeSelectionForm.SelectedDate;
                    DialogResult result = liveSender.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        return fileTimeSelectionForm.SelectedDate.ToString();
                    }
                    else if (result == DialogResult.Abort)
                    {
                        ReloadLiveCompetition();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.ReportError(154, e);
                Log("UpdateFileShowingTime", e);
            }
            return "";
        }

        public DateTime GetLiveMapShowTime()
        {
            Competition competition = UI.Db.GetCompetition();
            // Combines the competition date with the hour, minute and second of its start time,
            // dropping fractions of a second.
            DateTime competitionBegins = new DateTime(competition.CompetitionDate.Year, competition.CompetitionDate.Month, competition.CompetitionDate.Day, competition.StartTime.Hours, competition.StartTime.Minutes, competition.StartTime.Seconds);
            // Two hours after the start. A start at 10:30:00 gives 12:30:00, and a start at
            // 23:00:00 rolls over to 01:00:00 the next day.
            DateTime showTime = competitionBegins.AddHours(2);
            return showTime;
        }

        /// <summary>
        /// Courses become visible at the same time as the map.
        /// </summary>
        public DateTime GetLiveCoursesShowTime()
        {
            return GetLiveMapShowTime();
        }

        /// <summary>
        /// Runs three modal dialogs in a chain: choose the map image, choose the course file, then
        /// preview both together with the image's DPI. Cancelling at either choice stops the chain.
        /// There is no try/catch here, so exceptions reach the caller.
        /// </summary>
        public void PreviewMap()
        {
            LiveMapImageForm browseMapImageForm = new LiveMapImageForm(this, UI, true);
            UI.ChangeLanguage(browseMapImageForm);
            if (browseMapImageForm.ShowDialog() == DialogResult.OK)
            {
                LiveCourseFileForm browseCourseFileForm = new LiveCourseFileForm(this, UI, true);
                UI.ChangeLanguage(browseCourseFileForm);
                if (browseCourseFileForm.ShowDialog() == DialogResult.OK)
                {
                    LiveMapPreviewForm previewMapForm = new LiveMapPreviewForm(browseMapImageForm.ImageFile, browseCourseFileForm.FileName, browseMapImageForm.ImageDpi, UI);
                    previewMapForm.ShowDialog();
                }
            }
        }

    }
}
