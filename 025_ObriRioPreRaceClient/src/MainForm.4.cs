/*
 * Part of the main window class. It forwards events from the designer-built buttons, checkboxes,
 * combo boxes and keys to per-tab helper objects: categories, control points, courses,
 * competitors, teams, prints, live, competition and results. It also offers methods those helpers
 * call back into for dialogs, filters, license data and the live id. Shared state lives in fields
 * of the form: the open database, the cached live id, the license rights and API key, and a set of
 * per-tab load flags. Changing the competition day reloads the visible tab at once and resets the
 * load flags of the others. Leaving a tab is refused while a competition runs or while the user
 * keeps unnamed grid rows.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using Day = ObriRio.DataAccessLayer.Day;
using ObriRio.UtilityClasses;
using ObriRio.DanishClubMatch;
using System.Security.Cryptography;
using log4net;

namespace ObriRio.PreRaceClient
{
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ObriRio.WpfControls.Localization.ILocalizationProvider, IThreading
    {
        #region CategoriesTab

        private void buttonCopyControlcodesToClipboard_Click(object sender, EventArgs e)
        {
            controlpointsTab.CopyControlpointsToClipboard();
        }

        private void buttonCopyCourseToDays_Click(object sender, EventArgs e)
        {
            coursesTab.CopySelectedToOtherDays();
        }

        private void buttonImportCourses_Click(object sender, EventArgs e)
        {
            coursesTab.ImportCourses();
        }

        #region CoursesTab Buttons

        private void ButtonAddCourseClick(object sender, EventArgs e)
        {
            coursesTab.AddCourse();
        }

        private void ButtonRemoveCourseClick(object sender, EventArgs e)
        {
            coursesTab.RemoveCourse();
        }

        private void ButtonAddControlpointToCourseClick(object sender, EventArgs e)
        {
            coursesTab.AddControlpointToCourse();
        }

        private void ButtonRemoveControlpointFromCourseClick(object sender, EventArgs e)
        {
            coursesTab.RemoveControlpointFromCourse();
        }

        private void ButtonControlpointUpClick(object sender, EventArgs e)
        {
            coursesTab.ControlpointUp();
        }

        private void ButtonControlpointDownClick(object sender, EventArgs e)
        {
            coursesTab.ControlpointDown();
        }

        private void ButtonAddCategoryToCourseClick(object sender, EventArgs e)
        {
            coursesTab.AddCourseToCategory();
        }

        private void ButtonRemoveCategoryFromCourseClick(object sender, EventArgs e)
        {
            coursesTab.RemoveCategoryFromCourse();
        }

        private void buttonRecalculatobriRio_Click(object sender, EventArgs e)
        {
            coursesTab.RecalculatobriRio();
        }

        private void buttonAddControlToAllCourses_Click(object sender, EventArgs e)
        {
            coursesTab.AddControlToAllCourses();
        }

        private void buttonMeaningfulSplits_Click(object sender, EventArgs e)
        {
            coursesTab.SetupMeaningfulSplits();
        }

        private void buttonAddSplitPoints_Click(object sender, EventArgs e)
        {
            coursesTab.AddSplitPoints();
        }

        /// <summary>
        /// Lets the user type or pick a control code and press Enter to append it to the selected
        /// course, without reaching for the add button.
        /// </summary>
        private void ComboBoxControlcodeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Focus goes back to the combo box after adding, so several codes can be entered
                // in a row. Handled stops the Enter key from being processed further by the form.
                coursesTab.AddControlpointToCourse();
                comboBoxControlcode.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same Enter-to-add pattern as the control code combo, here linking the picked category to
        /// the selected course.
        /// </summary>
        private void ComboBoxCategoriesKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                coursesTab.AddCourseToCategory();
                comboBoxCategories.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The list turns white while it has focus and takes the shared unfocused colour when focus
        /// leaves. This shows which list the course tab keyboard actions act on.
        /// </summary>
        private void ListBoxCategoriesEnter(object sender, EventArgs e)
        {
            listBoxCategories.BackColor = Color.White;
        }

        private void ListBoxCategoriesLeave(object sender, EventArgs e)
        {
            listBoxCategories.BackColor = Utilities.listboxUnfocusColor;
        }

        /// <summary>
        /// Public entry point so other code can link a course and a category through the form,
        /// without holding a reference to the courses tab helper.
        /// </summary>
        public void AddCourseToCategory(Course c, Category cat)
        {
            coursesTab.AddCourseToCategory(c, cat);
        }

        #endregion

        #endregion

        #region CompetitorsTab

        /// <summary>
        /// Rebuilds the club filter choices on the competitors tab, for example after clubs are
        /// added or imported.
        /// </summary>
        public void LoadClubsToFilter()
        {
            competitorsTab.LoadClubsToFilter();
        }

        /// <summary>
        /// Checked changed event for showcompetitiondata checkbox, enables/disables additional columns
        /// </summary>
        private void CheckBoxShowAdditionalColumnsCheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state is passed straight through, so checking shows the extra
            // competitor columns and unchecking hides them.
            competitorsTab.ShowAdditionalColumns(checkBoxShowAdditionalColumns.Checked);
        }

        #region CompetitorsTab Buttons

        private void ButtonAddCompetitorClick(object sender, EventArgs e)
        {
            competitorsTab.AddCompetitor();
        }

        private void ButtonRemoveCompetitorClick(object sender, EventArgs e)
        {
            competitorsTab.RemoveCompetitor();
        }

        private void ButtonSetFiltersClick(object sender, EventArgs e)
        {
            competitorsTab.SetFilters();
        }

        private void buttonAddVacants_Click(object sender, EventArgs e)
        {
            competitorsTab.AddVacants();
        }

        private void buttonRemoveVacants_Click(object sender, EventArgs e)
        {
            competitorsTab.RemoveVacants();
        }

        private void ButtonImportCompetitorsClick(object sender, EventArgs e)
        {
            competitorsTab.ImportCompetitors();
        }

        private void CheckBoxAdvancedFastCheckedChanged(object sender, EventArgs e)
        {
            competitorsTab.CheckBoxAdvancedFastCheckedChanged();
        }

        private void CheckBoxAdvancedCheckedChanged(object sender, EventArgs e)
        {
            competitorsTab.CheckBoxAdvancedCheckedChanged();
        }

        private void buttonExportCompetitors_Click(object sender, EventArgs e)
        {
            competitorsTab.ExportCompetitors();
        }

        #endregion

        #region CompetitorsTab Combobox Events

        private void ComboBoxCategoryFilterSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ComboBoxClubFilterSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ComboBoxCategoryFilterKeyUp(object sender, KeyEventArgs e)
        {
        }


        #endregion

        #endregion

        private void checkBoxMultidayFill_CheckedChanged(object sender, EventArgs e)
        {
            competitorsTab.checkBoxMultidayFill_CheckedChanged();
        }

        /// <summary>
        /// Turns off card reading on both the teams and competitors tabs. The two
        /// ReadCardsWithReader(false) calls are made explicitly. Setting Checked to a value it
        /// already has raises no CheckedChanged, so without them a reader started some other way
        /// would keep running.
        /// </summary>
        internal void StopCardReading()
        {
            checkBoxReadCardsTeam.Checked = false;
            checkBoxUseCardReader.Checked = false;
            teamsTab.ReadCardsWithReader(false);
            competitorsTab.ReadCardsWithReader(false);
        }

        private void checkBoxUseCardReader_CheckedChanged(object sender, EventArgs e)
        {
            // ReadCardsWithReader returns false when the reader could not be switched as asked.
            // Trace: the user checks the box, ReadCardsWithReader(true) returns false, and the box
            // is unchecked. That raises CheckedChanged again with Checked false, and the && guard
            // keeps this second pass from unchecking again.
            if (!competitorsTab.ReadCardsWithReader(checkBoxUseCardReader.Checked) && checkBoxUseCardReader.Checked)
            {
                // Puts the checkbox back in line with the real reader state after a failed start.
                checkBoxUseCardReader.Checked = false;
            }
        }

        #region TeamsTab

        #region TeamsTab Buttons

        private void buttonAddTeam_Click(object sender, EventArgs e)
        {
            teamsTab.AddTeam();
        }

        private void buttonRemoveTeam_Click(object sender, EventArgs e)
        {
            teamsTab.RemoveTeam();
        }

        private void buttonTeamMemberUp_Click(object sender, EventArgs e)
        {
            teamsTab.CurrentLegUp();
        }

        private void buttonTeamMemberDown_Click(object sender, EventArgs e)
        {
            teamsTab.CurrentLegDown();
        }

        private void buttonImportTeams_Click(object sender, EventArgs e)
        {
            teamsTab.ImportTeams();
        }

        private void buttonExportTeams_Click(object sender, EventArgs e)
        {
            teamsTab.ExportCompetitors();
        }

        private void buttonSetTeamFilters_Click(object sender, EventArgs e)
        {
            teamsTab.SetFilters();
        }

        private void buttonSetTeamNumbers_Click(object sender, EventArgs e)
        {
            teamsTab.SetTeamNumbers_ButtonPressed();
        }

        private void buttonCourseDistribution_Click(object sender, System.EventArgs e)
        {
            teamsTab.SetCourseDistribution_ButtonPressed();
        }


        private void buttonClearRaceData_Click( object sender, EventArgs e )
        {
            teamsTab.ClearRaceData();
        }

        #endregion TeamsTab Buttons

        private void checkBoxReadCardsTeam_CheckedChanged(object sender, EventArgs e)
        {
            // Same failed-start rollback as the competitors tab card reader checkbox, here for
            // reading cards into teams.
            if (!teamsTab.ReadCardsWithReader(checkBoxReadCardsTeam.Checked) && checkBoxReadCardsTeam.Checked)
            {
                checkBoxReadCardsTeam.Checked = false;
            }
        }

        #endregion
               
        #region PrintsTab


        private void ButtonFontClick(object sender, EventArgs e)
        {
            printsTab.ButtonFontClick();
        }

        private void ButtonPrintPreviewClick(object sender, EventArgs e)
        {
            printsTab.ButtonPrintPreviewClick();
        }

        private void ButtonPageSettingsClick(object sender, EventArgs e)
        {
            printsTab.ButtonPageSettingsClick();
        }

        private void ButtonPrintCompetitorsClick(object sender, EventArgs e)
        {
            printsTab.ButtonPrintCompetitorsClick();
        }

        private void RadioButtonHtmlCheckedChanged(object sender, EventArgs e)
        {
            printsTab.RadioButtonHtmlCheckedChanged();
        }

        private void RadioButtonPrinterCheckedChanged(object sender, EventArgs e)
        {
            printsTab.RadioButtonPrinterCheckedChanged();
        }

        private void checkBoxNewPage_CheckedChanged(object sender, EventArgs e)
        {
            printsTab.CheckBoxNewPageCheckedChanged();
        }

        private void checkBoxOwnPrintTitle_CheckedChanged(object sender, EventArgs e)
        {
            printsTab.CheckBoxOwnPrintTitleCheckedChanged();
        }

        private void radioButtonAllDays_CheckedChanged(object sender, EventArgs e)
        {
            printsTab.DaysCheckedChanged();
        }

        #endregion

        #region LiveTab

        private void listViewLiveDocuments_SelectedIndexChanged(object sender, EventArgs e)
        {
            liveTab.listViewLiveDocuments_SelectedIndexChanged();
        }

        private void listViewLiveBanners_SelectedIndexChanged(object sender, EventArgs e)
        {
            liveTab.listViewLiveBanners_SelectedIndexChanged();
        }

        private void buttonLiveRetry_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRetry_Click();
        }

        private void buttonLiveUpdateCompetitionData_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveUpdateCompetitionData_Click();
        }

        private void buttonLiveIdChange_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveIdChange_Click();
        }

        private void buttonLiveRequestButton_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRequestButton_Click();
        }

        private void buttonLiveActivation_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveActivation_Click();
        }

        private void buttonLiveAddMap_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveAddMap_Click();
        }

        private void buttonLiveRemoveMap_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRemoveMap_Click();
        }

        private void buttonLiveAddIofXml_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveAddIofXml_Click();
        }

        private void buttonLiveRemoveIofXml_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRemoveIofXml_Click();
        }

        private void buttonLiveAddDocument_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveAddDocument_Click();
        }

        private void buttonLiveRemoveDocument_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRemoveDocument_Click();
        }

        private void buttonLiveCompetitionSettingsUpdateMapShowTime_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveCompetitionSettingsUpdateMapShowTime_Click();
        }

        private void buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click();
        }

        private void buttonLiveAddBanner_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveAddBanner_Click();
        }

        private void buttonLiveRemoveBanner_Click(object sender, EventArgs e)
        {
            liveTab.buttonLiveRemoveBanner_Click();
        }

        private void buttonMapPreview_Click(object sender, EventArgs e)
        {
            liveTab.PreviewMap();
        }

        private void buttonLiveSendCompetitionsWebPageAddress_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-reads the live id from the database unconditionally, replacing whatever GetLiveId has
        /// cached.
        /// </summary>
        public void UpdateLiveId()
        {
            _liveId = Db.GetLiveId();
        }

        public string GetApiKey()
        {
            return apiKey; 
        }

        /// <summary>
        /// Lazily caches the live id. The first call reads it from the database, and later calls
        /// return the cached value until UpdateLiveId or SetLiveId changes it.
        /// </summary>
        public int GetLiveId()
        {
            if (_liveId.HasValue)
            {
                return _liveId.Value;
            }

            // The database result is stored before .Value is read, so the next call takes the
            // cached branch.
            _liveId = Db.GetLiveId();

            return _liveId.Value;
        }

        /// <summary>
        /// Writes the id to the database first and only then updates the cache. If the database
        /// call throws, the cached value stays as it was.
        /// </summary>
        public void SetLiveId(int id)
        {
            Db.SetLiveId(id);
            _liveId = id;
        }

        #endregion

        /// <summary>
        /// Asynchronous close
        /// </summary>
        public void CloseAsync()
        {
            // BeginInvoke queues CloseNow on the form's UI thread and returns at once, so this can
            // be called from a thread other than the UI thread.
            BeginInvoke(new DoCloseNow(CloseNow));
        }

        /// <summary>
        /// Close the program now (by using asyncClose)
        /// </summary>
        private void CloseNow()
        {
            // Shows the critical error message before closing, so the user learns why the program
            // ends.
            Utilities.OkMessageBox(GetString("CRITICAL_ERROR_PROGRAM_NEEDS_CLOSING.Text"), MessageBoxIcon.Error);
            Close();
        }

        /// <summary>
        /// Sets if the numbers are visible or not
        /// </summary>
        /// <param name="show"></param>
        public void ShowCompetitionNumbers(bool show)
        {
            // All six count labels, fixed captions and values alike, follow the same visibility
            // flag.
            labelFixedCategories.Visible = show;
            labelFixedCompetitors.Visible = show;
            labelFixedTracks.Visible = show;
            labelTracks.Visible = show;
            labelCompetitors.Visible = show;
            labelCategories.Visible = show;
            // Counts are refreshed only when the labels become visible; hiding them does no
            // database work.
            if (show)
                UpdateCompetitors();
        }

        /// <summary>
        /// Enables or disables the competition.
        /// </summary>
        /// <param name="enable">Flag telling if enable or not</param>
        public void EnableCompetition(bool enable)
        {            
            // Toggles the buttons and menu items that open, create, modify or close a competition,
            // plus the day selector.
            buttonModify.Enabled = enable;
            buttonNew.Enabled = enable;
            buttonOpen.Enabled = enable;
            buttonRaffle.Enabled = enable;
            buttonExamine.Enabled = enable;
            toolStripMenuItemHelp.Enabled = enable;
            toolStripMenuItemTools.Enabled = enable;
            toolStripMenuItemNewCompetition.Enabled = enable;
            toolStripMenuItemOpenCompetition.Enabled = enable;
            toolStripMenuItemCloseCompetition.Enabled = enable;
            comboBoxCompetitionDay.Enabled = enable;
            // The recent files item is only touched while it is actually in the File menu's
            // drop-down.
            if (toolStripMenuItemFile.DropDownItems.Contains(toolStripMenuItemRecentFiles))
                toolStripMenuItemRecentFiles.Enabled = enable;
        }

        /// <summary>
        /// Reads license number. Just for hashing for now
        /// </summary>
        private void ReadLicenseHash()
        {
            // Stores the license hash in the licenseHash field; no validity check is done here,
            // unlike CheckLicense.
            ObriRio.UserRightsHandler.UserRights ur = new ObriRio.UserRightsHandler.UserRights();
            licenseHash = ur.GetLicenseHash();
        }

        #region IPreraceClient Members

        public DialogResult QueryForMirrorImageCheckCardsPrint()
        {
            // Three-way question with the second button (No) as default, so pressing Enter does
            // not confirm. The caller receives Yes, No or Cancel as chosen.
            DialogResult dr = Utilities.MessageBox(GetString("CONFIRM_MIRROR_IMAGE_EMIT_SPIKES_PRINT.Text"), MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button2, MessageBoxIcon.Question);
            return dr;
        }

        /// <summary>
        /// Gets categories from the user
        /// </summary>
        /// <returns>The selected categories, null if the user cancels</returns>
        public Category[] GetCategoriesFromUser(bool allDays)
        {
            // Any exception while loading categories or showing the dialog is traced and treated
            // like a cancel, so callers only need to handle null.
            try
            {
                Category[] cats = null;

                // allDays picks every category of the competition; otherwise only the categories
                // of the current day are offered.
                if (allDays)
                    cats = db.GetAllCategories();
                else
                    cats = db.GetCategoriesOfCurrentDay();

                CategorySelectionForm csf = new CategorySelectionForm(cats);
                // The dialog is translated to the current language before it is shown.
                langHandler.ChangeLanguage(csf, languageCode);

                if (csf.ShowDialog() == DialogResult.OK)
                    return csf.SelectedCategories;
                // Returned when the dialog ends with anything other than OK.
                return null;
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                return null;
            }

        }
        #endregion

        /// <summary>
        /// Adds a club to the comboboxes.
        /// </summary>
        /// <param name="club">Club to add</param>
        public void AddClub(string club)
        {
            // Empty or whitespace-only club names are ignored, so they never reach the club lists.
            if (club.Trim().Length < 1)
                return;

            competitorsTab.AddClub(club);
        }

        /// <summary>
        /// Updates the data in the results controls.
        /// </summary>
        public void UpdatobriRio()
        {
            // The results tab page can be absent from the tab control; the results control is only
            // refreshed while its page is present.
            if (tabControlSettings.TabPages.Contains(tabPagobriRio))
                ResultsControl.Refresh();
        }

        /// <summary>
        /// Enables raceinformation controls
        /// </summary>
        /// <param name="enable">Flag that tells if controls should be enabled.</param>
        private void EnableRaceInfo(bool enable)
        {
            // New and Open stay enabled regardless of the flag, so a competition can always be
            // created or opened; only Raffle and Examine follow enable.
            buttonNew.Enabled = true;
            buttonOpen.Enabled = true;
            buttonRaffle.Enabled = enable;
            buttonExamine.Enabled = enable;
        }

        /// <summary>
        /// Checks for a valid license
        /// </summary>
        /// <param name="info">Flag if feedback should be given</param>
        private void CheckLicense(bool info)
        {
            // Asks the rights handler for owner, rights level and API key. On success all three
            // are copied into the form's fields; on failure the form falls back to demo values.
            ObriRio.UserRightsHandler.UserRights ur = new ObriRio.UserRightsHandler.UserRights();
            string owner = "";
            int rights = 0;
            string apiKey = "";
            // The local apiKey shadows the field, so the field is assigned through this.apiKey.
            if (ur.CheckUserRights(ref owner, ref rights, ref apiKey))
            {
                userRightsLevel = rights;
                userRightsOwner = owner;
                this.apiKey = apiKey;
                return;
            }

            // info controls only the message box; the fallback to demo rights happens either way.
            if (info)
                Utilities.OkMessageBox(String.Format(GetString("LICENSE_NOT_VALID.Text"), Utilities.GetCompetitionClientVersion()), MessageBoxIcon.Information);

            // Failure state: rights level 0, owner "DEMO" and an empty API key, which the live tab
            // then receives through GetApiKey.
            userRightsLevel = 0;
            userRightsOwner = "DEMO";
            this.apiKey = "";
        }

        /// <summary>
        /// Gets the current clubfilter
        /// </summary>
        /// <returns>current clubfilter</returns>
        public string GetCurrentClubFilter()
        {
            // Index 0 is excluded along with -1 (nothing selected), so both give an empty filter.
            // Example: with items [all, ClubA, ClubB] and ClubA selected, index 1 returns "ClubA".
            if (comboBoxClubFilter.SelectedIndex > 0)
                return comboBoxClubFilter.SelectedItem.ToString();

            return "";
        }

        /// <summary>
        /// Loads the 2 comboboxes in the dataspikes groupbox. Together with contents depending on selected competition
        /// </summary>
        private void LoadEmitCombos()
        {
            //create the emit categories combobox            
            comboBoxEmitCourses.Items.Clear();
            // Without an open database the categories combo stays empty and the courses combo is
            // left untouched.
            if (db == null)
                return;
            // The "all" entry is always at index 0 and preselected; real categories follow from
            // index 1.
            comboBoxEmitCourses.Items.Add(GetString("ALL_CATEGORIES.Text"));
            comboBoxEmitCourses.SelectedIndex = 0;
            try
            {                
                // Only categories of the current day are listed, so this must be called again
                // after the day changes.
                Category[] cats = db.GetCategoriesOfCurrentDay();
                if (cats != null)
                {
                    foreach (Category cat in cats)
                        comboBoxEmitCourses.Items.Add(cat);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                // On error the combo is reset to just the "all" entry, so a partly filled list is
                // never shown.
                comboBoxEmitCourses.Items.Clear();
                comboBoxEmitCourses.Items.Add(GetString("ALL_CATEGORIES.Text"));
                comboBoxEmitCourses.SelectedIndex = 0;
            }

            //create the emit courses combobox
            comboBoxEmitSpikes.Items.Clear();
            // Same layout for courses: the "all courses" entry at index 0 and preselected, the
            // day's courses after it.
            comboBoxEmitSpikes.Items.Add(GetString("ALL_COURSES.Text"));
            comboBoxEmitSpikes.SelectedIndex = 0;
            try
            {                
                Course[] allCourses = db.GetCoursesOfCurrentDay();
                // No courses leaves only the "all courses" entry; the method ends here because
                // nothing follows.
                if (allCourses == null)
                    return;
                foreach (Course course in allCourses)
                    comboBoxEmitSpikes.Items.Add(course);                               
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
                // On error the combo is reset to just the "all courses" entry.
                comboBoxEmitSpikes.Items.Clear();
                comboBoxEmitSpikes.Items.Add(GetString("ALL_COURSES.Text"));
                comboBoxEmitSpikes.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets the selected value from a listbox using a string (only for setting a default value).
        /// </summary>
        /// <param name="listbox">Listbox to search in.</param>
        /// <param name="val">String to find as selected value.</param>
        private void SelectValueFromListbox(ListBox listbox, string val)
        {
            // Selects the first item whose text matches val ignoring case. If nothing matches, the
            // current selection is left as it was.
            for (int i = 0; i < listbox.Items.Count; i++)
            {
                // Both sides are lower-cased, so "Elite" matches an item shown as "ELITE".
                if (listbox.Items[i].ToString().ToLower() == val.ToLower())
                {
                    listbox.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Checks if the dataview has a nonempty row at the end and ask to remove it.
        /// </summary>
        /// <returns>True if the user does not want to remove the row, otherwise false</returns>
        private bool CheckForEmptyGridRows()
        {
            // Called when leaving a tab; a true result cancels the switch. Only the tab being left
            // is checked, and removal failures also return true, so the user stays on the tab.
            if (tabControlSettings.SelectedTab == tabPageCategory)
            {
                if (tabPageCategory.Enabled && categoryGrid.HasUnNamedCategories())
                {
                    // Answering No keeps the unnamed categories and keeps the user on the tab, so
                    // they can name them.
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_CATEGORY6.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return true;

                    // The error is reported and the tab switch is blocked when removal fails.
                    if (!categoryGrid.RemoveUnnamedCategories())
                    {
                        ErrorHandler.ReportError(21);
                        return true;
                    }

                    UpdateCategories();
                }
            }
            else if (tabControlSettings.SelectedTab == tabPageCourses)
            {
                // Unlike the category branch, this does not check whether the tab page is enabled.
                if (courseGrid.HasUnNamedCourses())
                {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COURSE2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return true;

                    //remove course and update headers in categories tab
                    updateCategoryCourses = true;
                    // updateCategoryCourses is set before removal is tried, so it stays set even
                    // if RemoveUnnamedCourses fails.
                    if (!courseGrid.RemoveUnnamedCourses())
                    {
                        ErrorHandler.ReportError(36);
                        return true;
                    }

                    UpdateCourses();
                }

            }
            else if (tabControlSettings.SelectedTab == tabPageCompetitors)
            {
                if (competitorsGrid.HasUnNamedCompetitors())
                {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return true;

                    // Marks the competitor count for refresh before removal, the same order as the
                    // course branch.
                    updateCompetitorsCount = true;
                    if (!competitorsGrid.RemoveUnnamedCompetitors())
                    {
                        ErrorHandler.ReportError(48);
                        return true;
                    }
                    competitorsTab.UpdateCompetitorCount();
                }
            }
            else if (tabControlSettings.SelectedTab == tabPageTeams)
            {
                if (teamsGrid.HasUnNamedTeams())
                {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_TEAMS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return true;

                    // Same flow as competitors: confirm, flag the team count, remove, then update
                    // the team count.
                    UpdateTeamsCount = true;
                    if (!teamsGrid.RemoveUnnamedTeams())
                    {
                        ErrorHandler.ReportError(48);
                        return true;
                    }
                    teamsTab.UpdateTeamCount();
                }
            }

            // Reached when the current tab has no unnamed rows, when the user confirmed and
            // removal succeeded, or when the tab is not one of the four checked ones.
            return false;
        }

        /// <summary>
        /// Creates the license database and all needed refernces to it
        /// </summary>
        private void CreateLicenseDatabase()
        {
            try
            {
                // The runner register lives next to the executable. When missing, a fresh copy is
                // taken from the template in the BaseDatabases folder.
                if (!File.Exists(Application.StartupPath + "\\RUNNERREGISTER.EDB"))
                {
                    File.Copy(Application.StartupPath + "\\BaseDatabases\\RUNNERREGISTER.EDB", Application.StartupPath + "\\RUNNERREGISTER.EDB");
                }
                runnerRegisterDb = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");
                
                // Databases older than revision 4 are upgraded in place, starting from their
                // current revision.
                if (runnerRegisterDb.Revision < 4)
                    runnerRegisterDb.convertDatabaseToNewestRevision(runnerRegisterDb.Revision);

            }
            catch (Exception e)
            {
                // Any failure, whether a missing template, a failed copy or a failed open or
                // upgrade, leaves the register as null.
                ErrorHandler.Trace(e);
                runnerRegisterDb = null;
            }
            // Runs after the try/catch, so the three grids always receive the register, or null
            // when it could not be opened.
            competitorsGrid.SetLicenceDB(runnerRegisterDb);
            teamMembersGrid.SetLicenceDB(runnerRegisterDb);
            teamsGrid.SetLicenceDB(runnerRegisterDb);
        }

        /// <summary>
        /// Get the current fitlers of the competitors grid. 
        /// </summary>
        /// <param name="categoryId">The Id of the category you want to filter on.</param>
        /// <param name="club">The clubname you want to filter on.</param>
        public void GetCurrentCompetitorFilters(ref int categoryId, ref string club)
        {
            // Assumes both filter combos have a selection and that the category item is a
            // Category. Unlike GetCurrentClubFilter, the club value is the text of whatever item
            // is selected, the first entry included.
            categoryId = ((Category)comboBoxCategoryFilter.SelectedItem).Id;
            club = comboBoxClubFilter.SelectedItem.ToString();
        }

        /// <summary>
        /// Gets the current setting of the displaying of additional columns in competitor grid.
        /// </summary>
        /// <returns>Current display state of checkbox</returns>
        public bool ShowCompetitionData()
        {
            return checkBoxShowAdditionalColumns.Checked;
        }

        /// <summary>
        /// Creates Loadingform with size and point equal to mainform but not topmost (Otherwise mouse click and key press causes problems with Maxform method)
        /// </summary>
        /// <param name="loadingForm">The loadingform</param>
        /// <param name="caption">The text in the loadingform</param>
        public void CreateLoadingForm(ref LoadingForm loadingForm, string caption)
        {
            // The ref argument is replaced by a new form placed at the main form's location and
            // size; any form passed in is not closed here.
            loadingForm = LoadingForm.Create(caption, this.Location, this.Size, false);
        }

        #region Eventhandlers

        /// <summary>
        /// Handles selected index change of competition day
        /// </summary>
        private void comboBoxCompetitionDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Eventhandling doesn't work if competition day only has one day, hence the switch
            if (competitionLoading)
            {
                // The first selection change during competition loading is swallowed and the flag
                // cleared. Only the next change runs the reload.
                competitionLoading = false;
                return;
            }

            // The chosen day becomes the database's current day, which the day-based loads below
            // read.
            Database.CurrentCompetitionDay = (Day)comboBoxCompetitionDay.SelectedItem;
            // The wait cursor covers the category, course and competitor reloads and the
            // tab-specific reload below.
            Cursor = Cursors.WaitCursor;
            SetCompetitionInfo(null);

            //update all tabs
            UpdateCategories();
            UpdateCourses();
            UpdateCompetitors();
            // The live tab is told about the change and whether it is the visible tab.
            liveTab.DayChanged(tabControlSettings.SelectedTab == tabPageLive);

            if (tabControlSettings.SelectedTab == tabPageCategory)
            {
                // Pattern for every branch: the visible tab reloads now and the other tabs' flags
                // are reset. Example: on the categories tab, the category grid reloads at once
                // while control points, courses, competitors and the results day are marked.
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
                updatobriRioTabDay = true;

                //update categorygrid
                categoryGrid.LoadGrid(true);
                categoryGrid.SetFocus();

            }
            else if (tabControlSettings.SelectedTab == tabPageControlPoints)
            {
                updateCategories = true;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
                updatobriRioTabDay = true;

                //update controlpointgrid
                controlpointsTab.LoadControlPoints();
            }
            else if (tabControlSettings.SelectedTab == tabPageCourses)
            {
                // On the courses tab, courseTabLoaded is not reset because coursesTab.DayChanged
                // reloads that tab directly.
                controlPointsTabLoaded = false;
                updateCategories = true;
                competitorTabEnteredFirstTime = true;
                updatobriRioTabDay = true;


                //update course grid
                coursesTab.DayChanged();
            }
            else if (tabControlSettings.SelectedTab == tabPageCompetitors)
            {
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                updateCategories = true;
                updatobriRioTabDay = true;
                competitorsTab.DayChanged();
            }
            else if (tabControlSettings.SelectedTab == tabPagePrints || tabControlSettings.SelectedTab == tabPageCompetition)
            {
                // Prints and competition share one branch; the competition tab is additionally
                // told it has been activated.
                updatobriRioTabDay = true;
                updateCategories = true;
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;

                if (tabControlSettings.SelectedTab == tabPageCompetition)
                    competitionTab.CompetitionTabActivated();
            }
            else if (tabControlSettings.SelectedTab == tabPagobriRio)
            {
                updateCategories = true;
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
                // The results control returns a log entry for its day change, which is written to
                // the form's log.
                Log(ResultsControl.DayChanged());
            }
            else if (tabControlSettings.SelectedTab == tabPageLive)
            {
                updateCategories = true;
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
            }

            // Restores the normal cursor after the reloads.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Keypress events. Used to shift focus to the buttons and let f3 and f5 act as hotkeys for common buttons on the competitiondatagrid.
        /// </summary>
        /// <param name="sender">Reference to the mainform</param>
        private void MainFormKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Ctrl or Alt (Menu) moves focus from a grid to the tab's add button. It
            // fires only when ModifierKeys is exactly Alt or exactly Control at that moment.
            if (e.KeyCode == Keys.ControlKey ||
                e.KeyCode == Keys.Menu)
            {
                //shift focus to buttons
                if (Control.ModifierKeys == Keys.Alt ||
                    Control.ModifierKeys == Keys.Control)
                {
                    // Only the categories branch also requires the tab control to be enabled.
                    if (tabControlSettings.Enabled && tabControlSettings.SelectedTab == tabPageCategory)
                    {
                        if (categoryGrid.ContainsFocus)
                        {
                            buttonAddCategory.Focus();
                            e.Handled = true;
                        }
                    }
                    else if (tabControlSettings.SelectedTab == tabPageCourses)
                    {
                        if (courseGrid.ContainsFocus)
                        {
                            // On the courses tab, focus steps from the course grid to the control
                            // point grid when it has rows, and otherwise to the add course button.
                            // From the control point grid it goes to the add button.
                            if (controlpointsGrid.RowCount() > 0)
                                controlpointsGrid.SetFocus();
                            else
                                buttonAddCourse.Focus();
                            e.Handled = true;
                        }
                        else if (controlpointsGrid.ContainsFocus)
                        {
                            buttonAddCourse.Focus();
                            e.Handled = true;
                        }
                    }
                    else if (tabControlSettings.SelectedTab == tabPageCompetitors)
                    {
                        if (competitorsGrid.ContainsFocus)
                        {
                            buttonAddCompetitor.Focus();
                            e.Handled = true;
                        }
                    }
                    else if (tabControlSettings.SelectedTab == tabPageTeams)
                    {
                        if (teamsGrid.ContainsFocus)
                        {
                            buttonAddTeam.Focus();
                            e.Handled = true;
                        }
                    }
                }
            }

            // F3 adds an item on the current tab and marks the key handled, except when the
            // category grid is disabled.
            if (e.KeyCode == Keys.F3)
            {
                if (tabControlSettings.SelectedTab == tabPageCategory)
                {
                    if (!categoryGrid.Enabled)
                        return;
                    e.Handled = true;

                    // Ctrl+F3 on the categories tab adds a subcategory instead of a top-level
                    // category.
                    if (Control.ModifierKeys == Keys.Control)
                        categoriesTab.AddSubcategory();
                    else
                        categoriesTab.AddCategory();
                }
                else if (tabControlSettings.SelectedTab == tabPageCourses)
                {
                    e.Handled = true;
                    coursesTab.AddCourse();
                }
                else if (tabControlSettings.SelectedTab == tabPageCompetitors)
                {
                    e.Handled = true;
                    competitorsTab.AddCompetitor();
                }
                else if (tabControlSettings.SelectedTab == tabPageTeams)
                {
                    e.Handled = true;
                    teamsTab.AddTeam();
                }
            }

            // F5 removes from whichever grid or list has focus on the current tab; without a
            // focused grid it does nothing.
            if (e.KeyCode == Keys.F5)
            {
                if (tabControlSettings.SelectedTab == tabPageCategory)
                {
                    if (!categoryGrid.Enabled)
                        return;

                    if (categoryGrid.ContainsFocus)
                    {
                        e.Handled = true;
                        categoriesTab.RemoveCategory();
                    }
                }
                else if (tabControlSettings.SelectedTab == tabPageControlPoints)
                {
                    // The control points tab removes the code but does not mark the key as
                    // handled, unlike the other tabs.
                    if (controlAndPunchcodesGrid.ContainsFocus)
                        controlpointsTab.RemoveControlcode();
                }
                else if (tabControlSettings.SelectedTab == tabPageCourses)
                {
                    if (courseGrid.ContainsFocus)
                    {
                        e.Handled = true;
                        coursesTab.RemoveCourse();
                    }
                    else if (controlpointsGrid.ContainsFocus)
                    {
                        e.Handled = true;
                        coursesTab.RemoveControlpointFromCourse();
                    }
                    else if (listBoxCategories.ContainsFocus)
                    {
                        e.Handled = true;
                        coursesTab.RemoveCategoryFromCourse();
                    }
                }
                else if (tabControlSettings.SelectedTab == tabPageCompetitors)
                {
                    if (competitorsGrid.ContainsFocus)
                    {
                        e.Handled = true;
                        competitorsTab.RemoveCompetitor();
                    }
                }
                else if (tabControlSettings.SelectedTab == tabPageTeams)
                {
                    if (teamsGrid.ContainsFocus)
                    {
                        e.Handled = true;
                        teamsTab.RemoveTeam();
                    }
                }
            }
        }

        /// <summary>
        /// Switches tabpages or not
        /// </summary>
        private void TabControlSettingsDeselecting(object sender, TabControlCancelEventArgs e)
        {
            // While a competition is running, every tab switch is refused before any grid check is
            // made.
            if (competitionTab.CompetitionRunning)
            {
                e.Cancel = true;
                return;
            }
            // Otherwise the switch is cancelled when CheckForEmptyGridRows returns true, that is
            // when unnamed rows stay or their removal failed.
            e.Cancel = CheckForEmptyGridRows();
        }

        /// <summary>
        /// Queues a close action on GUI
        /// </summary>
        private void CloseAppCallback()
        {
            // When called from another thread, the call is sent to the UI thread with the blocking
            // Invoke and the method runs again there. There InvokeRequired is false, and it closes
            // without the error message CloseNow shows.
            if (InvokeRequired)
            {
                Invoke(new Action(CloseAppCallback));
                return;
            }

            Close();
        }
        #endregion

    }

}
