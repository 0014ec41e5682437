using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Windows.Forms;

using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.CommunicationServer;
using ObriRio.DanishClubMatch;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandler;
using ObriRio.Live;
using ObriRio.PluginInterfaces;
using ObriRio.PluginManager;
using ObriRio.PrintingEngine;
using ObriRio.RaffleManager;
using ObriRio.ResultClient;
using ObriRio.SettingsHandler;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WakeupServer;

namespace ObriRio.PreRaceClient
{
	public partial class MainForm : System.Windows.Forms.Form, IDatabaseProvider, ILanguageProvider, ILogProvider
	{
	    #region Course tab events
	    
	    /// <summary>
	    /// Event for the RemoveControlpointFromCourse button
	    /// </summary>
	    private void ButtonRemoveControlpointFromCourseClick(object sender, EventArgs e)
	    {
	        coursesTab.RemoveControlpointFromCourse();
	    }
	    
	    /// <summary>
	    /// Event for the ControlpointUp button
	    /// </summary>
	    private void ButtonControlpointUpClick(object sender, EventArgs e)
	    {
	        coursesTab.ControlpointUp();
	    }
	    
	    /// <summary>
	    /// Event for the ControlpointDown button
	    /// </summary>
	    private void ButtonControlpointDownClick(object sender, EventArgs e)
	    {
	        coursesTab.ControlpointDown();
	    }
	    
	    /// <summary>
	    /// Event for the AddCategoryToCourse button
	    /// </summary>
	    private void ButtonAddCategoryToCourseClick(object sender, EventArgs e)
	    {
	        coursesTab.AddCourseToCategory();
	    }
	    
	    /// <summary>
	    /// Event for the RemoveCategoryFromCourse button
	    /// </summary>
	    private void ButtonRemoveCategoryFromCourseClick(object sender, EventArgs e)
	    {
	        coursesTab.RemoveCategoryFromCourse();
	    }
	    
	    /// <summary>
	    /// Event for the RecalculatobriRio button
	    /// </summary>
	    private void buttonRecalculatobriRio_Click(object sender, EventArgs e)
	    {
	        coursesTab.RecalculatobriRio();
	    }
	    
	    /// <summary>
	    /// Event for the AddControlToAllCourses button
	    /// </summary>
	    private void buttonAddControlToAllCourses_Click(object sender, System.EventArgs e)
	    {
	        coursesTab.AddControlToAllCourses();
	    }
	    
	    /// <summary>
	    /// Event for the MeaningfulSplits button
	    /// </summary>
	    private void buttonMeaningfulSplits_Click(object sender, System.EventArgs e)
	    {
	        coursesTab.SetupMeaningfulSplits();
	    }
	    
	    /// <summary>
	    /// Event for the AddSplitPoints button
	    /// </summary>
	    private void buttonAddSplitPoints_Click(object sender, System.EventArgs e)
	    {
	        coursesTab.AddSplitPoints();
	    }
	    
	    /// <summary>
	    /// Event for the ControlcodeComboBox control
	    /// </summary>
	    private void ComboBoxControlcodeKeyDown(object sender, KeyEventArgs e)
		{
			// Return adds the typed control point and keeps focus in the combo, so several codes
			// can be entered in a row. Marking the key handled stops further default handling.
			if (e.KeyCode == Keys.Return) {
                coursesTab.AddControlpointToCourse();
                comboBoxControlcode.Focus();
                e.Handled = true;
			}
		}
		
		/// <summary>
	    /// Event for the CategoriesComboBox control
	    /// </summary>
		private void ComboBoxCategoriesKeyDown(object sender, KeyEventArgs e)
		{
			// Same as for control codes: Return adds the category and focus stays for the next
			// entry.
			if (e.KeyCode == Keys.Return) {
                coursesTab.AddCourseToCategory();
                comboBoxCategories.Focus();
                e.Handled = true;
			}
		}
		
	    /// <summary>
	    /// Event for the CategoriesListbox control
	    /// </summary>
		private void ListBoxCategoriesEnter(object sender, EventArgs e)
		{
            // White marks the focused list. Leaving it restores the shared unfocused colour.
            listBoxCategories.BackColor = Color.White;
		}
		/// <summary>
	    /// Event for the CategoriesListbox control
	    /// </summary>
		private void ListBoxCategoriesLeave(object sender, EventArgs e)
		{
            listBoxCategories.BackColor = Utilities.listboxUnfocusColor;
		}
		
		/// <summary>
		/// Adds the given category to the given course
		/// </summary>
		/// <param name="c"></param>
		/// <param name="cat"></param>
		public void AddCourseToCategory(Course c, Category cat)
		{
            coursesTab.AddCourseToCategory(c, cat);
		}

	    #endregion

	    #region Competitors tab events
	    /// <summary>
	    /// Loads the clubs to the club filter ListBox when competitors are loaded
	    /// </summary>
        public void LoadClubsToFilter()
        {
            competitorsTab.LoadClubsToFilter();
        }
        
	    /// <summary>
	    /// Event for the ShowAdditionalColumns check box
	    /// </summary>
		private void CheckBoxShowAdditionalColumnsCheckedChanged(object sender, EventArgs e)
		{
		    competitorsTab.ShowAdditionalColumns(checkBoxShowAdditionalColumns.Checked);
		}
	    /// <summary>
	    /// Event for the AddCompetitor button
	    /// </summary>
		private void ButtonAddCompetitorClick(object sender, EventArgs e)
		{
		    competitorsTab.AddCompetitor();
		}
	    /// <summary>
	    /// Event for the RemoveCompetitor button
	    /// </summary>
		private void ButtonRemoveCompetitorClick(object sender, EventArgs e)
		{
		    competitorsTab.RemoveCompetitor();
		}
	    /// <summary>
	    /// Event for the FilterCompetitors button
	    /// </summary>
		private void ButtonSetFiltersClick(object sender, EventArgs e)
		{
			competitorsTab.SetFilters();
		}
	    /// <summary>
	    /// Adds competitors marked as vacants for all courses in the list
	    /// </summary>
		private void buttonAddVacants_Click(object sender, System.EventArgs e)
		{
		    competitorsTab.AddVacants();
		}
	    /// <summary>
	    /// Removes competitors marked as vacants for all courses in the list
	    /// </summary>
		private void buttonRemoveVacants_Click(object sender, System.EventArgs e)
		{
		    competitorsTab.RemoveVacants();
		}
	    /// <summary>
	    /// Event for the ImportCompetitors button
	    /// </summary>
		private void ButtonImportCompetitorsClick(object sender, EventArgs e)
		{
		    competitorsTab.ImportCompetitors();
		}
	    /// <summary>
	    /// Event for the checkBoxAdvancedFast control
	    /// </summary>
		private void CheckBoxAdvancedFastCheckedChanged(object sender, EventArgs e)
		{
		    competitorsTab.CheckBoxAdvancedFastCheckedChanged();
		}
	    /// <summary>
	    /// Event for the checkBoxAdvanced control
	    /// </summary>
		private void CheckBoxAdvancedCheckedChanged(object sender, EventArgs e)
		{
		    competitorsTab.CheckBoxAdvancedCheckedChanged();
		}
	    /// <summary>
	    /// Event for the ExportCompetitors button
	    /// </summary>
		private void buttonExportCompetitors_Click(object sender, System.EventArgs e)
		{
		    competitorsTab.ExportCompetitors();
		}
	    /// <summary>
	    /// Event for the ComboBoxCategoryFilter control
	    /// </summary>
		private void ComboBoxCategoryFilterSelectedIndexChanged(object sender, EventArgs e)
		{
		}
	    /// <summary>
	    /// Event for the ComboBoxClubFilter control
	    /// </summary>
		private void ComboBoxClubFilterSelectedIndexChanged(object sender, EventArgs e)
		{
		}
	    /// <summary>
	    /// Event for the ComboBoxCategoryFilter control
	    /// </summary>
		private void ComboBoxCategoryFilterKeyUp(object sender, KeyEventArgs e)
		{
		}

		private void checkBoxMultidayFill_CheckedChanged(object sender, EventArgs e)
		{
			competitorsTab.checkBoxMultidayFill_CheckedChanged();
		}

        
	    #endregion

	    #region Teams tab events
	    /// <summary>
	    /// Event for the AddTeam button
	    /// </summary>
		private void buttonAddTeam_Click(object sender, System.EventArgs e)
		{
		    teamsTab.AddTeam();
		}
	    /// <summary>
	    /// Event for the RemoveTeam button
	    /// </summary>
		private void buttonRemoveTeam_Click(object sender, System.EventArgs e)
		{
		    teamsTab.RemoveTeam();
		}
	    /// <summary>
	    /// Event for the TeamMemberUp button
	    /// </summary>
		private void buttonTeamMemberUp_Click(object sender, EventArgs e)
		{
		    teamsTab.CurrentLegUp();
		}
	    /// <summary>
	    /// Event for the TeamMemberDown button
	    /// </summary>
		private void buttonTeamMemberDown_Click(object sender, System.EventArgs e)
		{
		    teamsTab.CurrentLegDown();
		}

	    /// <summary>
	    /// Event for the ImportTeams button
	    /// </summary>
		private void buttonImportTeams_Click(object sender, EventArgs e)
		{
		    teamsTab.ImportTeams();
		}

	    /// <summary>
	    /// Event for the ExportTeams button
	    /// </summary>
		private void buttonExportTeams_Click(object sender, System.EventArgs e)
		{
		    teamsTab.ExportCompetitors();
		}
		/// <summary>
	    /// Event for the FilterTeams button
	    /// </summary>
		private void buttonSetTeamFilters_Click(object sender, EventArgs e)
		{
			teamsTab.SetFilters();
		}
	    /// <summary>
	    /// Event for the SetTeamNumbers button
	    /// </summary>
		private void buttonSetTeamNumbers_Click(object sender, System.EventArgs e)
		{
		    teamsTab.SetTeamNumbers_ButtonPressed();
		}
		
		/// <summary>
		/// Sets the course distribution on the teams
		/// </summary>
		private void buttonCourseDistribution_Click(object sender, System.EventArgs e)
		{
		    teamsTab.SetCourseDistribution_ButtonPressed();
		}

	    /// <summary>
	    /// Event for the ClearRaceData button
	    /// </summary>
		private void buttonClearRaceData_Click(object sender, EventArgs e)
		{
		    teamsTab.ClearRaceData();
		}
	    #endregion

	    #region Print tab events
	    
	    /// <summary>
	    /// Event for the Font button
	    /// </summary>
		private void ButtonFontClick(object sender, EventArgs e)
		{
		    printsTab.ButtonFontClick();
		}
	    /// <summary>
	    /// Event for the print preview button
	    /// </summary>
		private void ButtonPrintPreviewClick(object sender, EventArgs e)
		{
		    printsTab.ButtonPrintPreviewClick();
		}
	    /// <summary>
	    /// Event for the page settings button
	    /// </summary>
		private void ButtonPageSettingsClick(object sender, EventArgs e)
		{
		    printsTab.ButtonPageSettingsClick();
		}
	    /// <summary>
	    /// Event for the ButtonPrintCompetitors button
	    /// </summary>
		private void ButtonPrintCompetitorsClick(object sender, EventArgs e)
		{
		    printsTab.ButtonPrintCompetitorsClick();
		}
	    /// <summary>
	    /// Event for the Html radio button
	    /// </summary>
		private void RadioButtonHtmlCheckedChanged(object sender, EventArgs e)
		{
		    printsTab.RadioButtonHtmlCheckedChanged();
		}
	    /// <summary>
	    /// Event for the Printer radio button
	    /// </summary>
		private void RadioButtonPrinterCheckedChanged(object sender, EventArgs e)
		{
		    printsTab.RadioButtonPrinterCheckedChanged();
		}
	    /// <summary>
	    /// Event for the checkBoxNewPage check box
	    /// </summary>
		private void checkBoxNewPage_CheckedChanged(object sender, EventArgs e)
		{
		    printsTab.CheckBoxNewPageCheckedChanged();
		}
	    /// <summary>
	    /// Event for the checkBoxOwnPrintTitle check box
	    /// </summary>
		private void checkBoxOwnPrintTitle_CheckedChanged(object sender, EventArgs e)
		{
		    printsTab.CheckBoxOwnPrintTitleCheckedChanged();
		}
		
	    /// <summary>
	    /// Event for the DaysCheckedChanged event
	    /// </summary>
		private void radioButtonAllDays_CheckedChanged(object sender, EventArgs e)
		{
            printsTab.DaysCheckedChanged();
		}
    
    #endregion

	    #region Competition tab events
	    /// <summary>
	    /// Event for the buttonStartCompetition event
	    /// </summary>
        private void buttonStartStopCompetition_Click(object sender, EventArgs e)
        {
            competitionTab.buttonStartStopCompetition_Click();
        }

	    /// <summary>
	    /// Event for the value changed event on numericUpDownCommPort1
	    /// </summary>
		private void numericUpDownCommPort1_ValueChanged(object sender, EventArgs e)
		{
		    competitionTab.numericUpDownCommPort1_ValueChanged();
		}

		/// <summary>
		/// Event for the send message button
		/// </summary>
		private void buttonLiveSendMessage_Click(object sender, EventArgs e)
		{
		    competitionTab.buttonLiveSendMessage_Click();
		}
        #endregion
        
       #region Live tab events
        
        /// <summary>
        /// Event for the selection change in the live documents list
        /// </summary>
        private void listViewLiveDocuments_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            liveTab.listViewLiveDocuments_SelectedIndexChanged();
        }
        
        /// <summary>
        /// Event for the selection change in the live banners list
        /// </summary>
        private void listViewLiveBanners_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            liveTab.listViewLiveBanners_SelectedIndexChanged();
        }
        
        /// <summary>
        /// Event for the LiveRetry button
        /// </summary>
		private void buttonLiveRetry_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRetry_Click();
		}
        
        
        /// <summary>
        /// Event for the LiveUpdateCompetitionData button
        /// </summary>
		private void buttonLiveUpdateCompetitionData_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveUpdateCompetitionData_Click();
		}
        
        /// <summary>
        /// Event for the LiveIdChange button
        /// </summary>
		private void buttonLiveIdChange_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveIdChange_Click();
		}
        
        /// <summary>
        /// Event for the LiveRequest button
        /// </summary>
		private void buttonLiveRequestButton_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRequestButton_Click();
		}
        
        /// <summary>
        /// Event for the LiveActivation button
        /// </summary>
		private void buttonLiveActivation_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveActivation_Click();
		}
        
        /// <summary>
        /// Event for the LiveAddMap button
        /// </summary>
		private void buttonLiveAddMap_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveAddMap_Click();
		}
        
        /// <summary>
        /// Event for the LiveRemoveMap button
        /// </summary>
		private void buttonLiveRemoveMap_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRemoveMap_Click();
		}
        
        /// <summary>
        /// Event for the LiveAddIofXml button
        /// </summary>
		private void buttonLiveAddIofXml_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveAddIofXml_Click();
		}
        
        /// <summary>
        /// Event for the LiveRemoveIofXml button
        /// </summary>
		private void buttonLiveRemoveIofXml_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRemoveIofXml_Click();
		}
        
        /// <summary>
        /// Event for the LiveAddDocument button
        /// </summary>
		private void buttonLiveAddDocument_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveAddDocument_Click();
		}
        
        /// <summary>
        /// Event for the LiveRemoveDocument button
        /// </summary>
		private void buttonLiveRemoveDocument_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRemoveDocument_Click();
		}
        
        /// <summary>
        /// Event for the LiveCompetitionSettingsUpdateMapShowTime button
        /// </summary>
		private void buttonLiveCompetitionSettingsUpdateMapShowTime_Click(object sender, System.EventArgs e)
		{
		    liveTab.buttonLiveCompetitionSettingsUpdateMapShowTime_Click();
		}
        
        /// <summary>
        /// Event for the LiveCompetitionSettingsUpdateCoursesShowTime button
        /// </summary>
		private void buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click(object sender, System.EventArgs e)
		{
		    liveTab.buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click();
		}
        
        /// <summary>
        /// Event for the LiveAddBanner button
        /// </summary>
		private void buttonLiveAddBanner_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveAddBanner_Click();
		}
        
        /// <summary>
        /// Event for the LiveRemoveBanner button
        /// </summary>
		private void buttonLiveRemoveBanner_Click(object sender, EventArgs e)
		{
		    liveTab.buttonLiveRemoveBanner_Click();
		}
        #endregion
		private void labelCompetitionFilePath_Click(object sender, EventArgs e)
		{
		}


	    /// <summary>
	    /// Sends a close request to the form
	    /// </summary>
		public void CloseAsync()
		{
			// Marshals the close onto the UI thread with BeginInvoke, so this can be called from
			// worker threads and returns without waiting for the form to close.
			BeginInvoke(new DoCloseNow(CloseNow));
		}

	    /// <summary>
	    /// Closes down the program if it needs forcefully to due to critical errors
	    /// </summary>
		private void CloseNow()
		{
			// Shows the critical error message before closing, so the user sees why the program
			// shuts down. Close still runs MainFormFormClosing, which can ask about a running
			// competition and unnamed rows.
			Utilities.OkMessageBox(this.GetString("CRITICAL_ERROR_PROGRAM_NEEDS_CLOSING.Text"), MessageBoxIcon.Error);
			Close();
		}

	    /// <summary>
	    /// Shows or hides the competition counts
	    /// </summary>
	    /// <param name="show"></param>
		public void ShowCompetitionNumbers(bool show)
		{
		    labelFixedCategories.Visible = show;
		    labelFixedCompetitors.Visible = show;
		    labelFixedTracks.Visible = show;
		    labelTracks.Visible = show;
		    labelCompetitors.Visible = show;
		    labelCategories.Visible = show;
		    // The counts are refreshed only when shown, so hidden labels keep their old values.
		    if (show) {
		        UpdateCompetitors();
		    }
		}
	    /// <summary>
	    /// Disables certain controls when a running competition is started
	    /// </summary>
	    /// <param name="enable"></param>
		public void EnableCompetition(bool enable)
		{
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
		    numericUpDownCommPort1.Enabled = enable;
		    checkBoxCompetitionLiveServiceActivated.Enabled = enable;
		    // The recent files item is only touched while it is still in the File menu.
		    if (toolStripMenuItemFile.DropDownItems.Contains(toolStripMenuItemRecentFiles)) {
				toolStripMenuItemRecentFiles.Enabled = enable;
			}
			// Special live settings
			if (enable) {
                textBoxLiveSendMessage.Enabled = false;
                buttonLiveSendMessage.Enabled = false;
			} else {
			    if (checkBoxCompetitionLiveServiceActivated.Checked) {
			        textBoxLiveSendMessage.Enabled = true;
                    buttonLiveSendMessage.Enabled = true;
			    }
			}
		}
	    
	    /// <summary>
	    /// Reads the license hash for the program
	    /// </summary>
		private void ReadLicenseHash()
		{
			UserRights u = new UserRights();
			licenseHash = u.GetLicenseHash();
		}

	    /// <summary>
	    /// Gets category names from the selection form
	    /// </summary>
		public Category[] GetCategoriesFromUser(bool allDays)
		{
			// Any error while loading or showing the selection returns null, the same as a
			// cancelled dialog, so callers cannot tell them apart.
			try {
				Category[] cats = null;
				if (allDays) {
					cats = db.GetAllCategories();
				} else {
					cats = db.GetCategoriesOfCurrentDay();
				}
				
				// Show select form
				CategorySelectionForm csf = new CategorySelectionForm(cats);
				// Change selectform language
				langHandler.ChangeLanguage(csf, languageCode);
				if (csf.ShowDialog() == DialogResult.OK) {
					return csf.SelectedCategories;
				} else {
					return null;
				}
			} catch (Exception exp) {
				ErrorHandler.Trace(exp);
				return null;
			}
		}
	    /// <summary>
	    /// Adds a club to the list of clubs
	    /// </summary>
		public void AddClub(string club)
		{
			// Blank or whitespace-only club names are ignored. A null club would throw here.
			if (club.Trim().Length < 1) {
				return;
			}
			competitorsTab.AddClub(club);
		}
	    /// <summary>
	    /// Updates the results grid if selected
	    /// </summary>
		public void UpdatobriRio()
		{
			// The results grid is refreshed only while its tab page is in the tab control.
			if (tabControlSettings.TabPages.Contains(tabPagobriRio)) {
				resultsControl.Refresh();
			}
		}
	    /// <summary>
	    /// Enables buttons for race info retrieval
	    /// </summary>
		private void EnableRaceInfo(bool enable)
		{
			// New and Open stay enabled whatever the flag. Only the Raffle and Examine buttons
			// follow it.
			buttonNew.Enabled = true;
			buttonOpen.Enabled = true;
			buttonRaffle.Enabled = enable;
			buttonExamine.Enabled = enable;
		}
		
	    /// <summary>
	    /// Checks the users license
	    /// </summary>
	    /// <param name="info">Show info message</param>
		private void CheckLicense(bool info)
		{
		    UserRights u = new UserRights();
		    string owner = "";
		    int ur = 0;
		    // When the rights check fails, the level falls back to 0 and the owner to "DEMO". The
		    // info message is shown only when asked for, so silent re-checks do not prompt.
		    if (u.CheckUserRights(out owner, out ur)) {
		        userRightsLevel = ur;
		        userRightsOwner = owner;
		    } else {
		    	// Show no license message
		    	if (info) {
		    		// The "2013" argument fills the placeholder in the localised LICENSE_NOT_VALID
		    		// text.
		    		string s = string.Format(GetString("LICENSE_NOT_VALID.Text"), "2013");
		    		Utilities.OkMessageBox(s, MessageBoxIcon.Information);
		    	}
		    	userRightsLevel = 0;
		    	userRightsOwner = "DEMO";
		    }
		}
	    /// <summary>
	    /// Gets the current filter for the clubs
	    /// </summary>
		public string GetCurrentClubFilter()
		{
			// Index 0 is taken as the "all clubs" entry, so it and no selection both give an empty
			// filter.
			if (comboBoxClubFilter.SelectedIndex > 0) {
				return comboBoxClubFilter.SelectedItem.ToString();
			} else {
				return "";
			}
		}

	    /// <summary>
	    /// Loads categories and courses for the emit start combo
	    /// </summary>
		private void LoadEmitCombos()
		{
			comboBoxEmitCourses.Items.Clear();
			if (this.db == null) {
				return;
			}
			// The "all categories" entry is always index 0 and selected first, so the Category
			// items start at index 1.
			comboBoxEmitCourses.Items.Add(GetString("ALL_CATEGORIES.Text"));
			comboBoxEmitCourses.SelectedIndex = 0;
			try {
				Category[] cats = db.GetCategoriesOfCurrentDay();
				if (cats != null) {
					foreach (Category c in cats) {
						comboBoxEmitCourses.Items.Add(c);
					}
				}
			} catch (Exception exp) {
			    ErrorHandler.Trace(exp);
				// On a load error the combo is rebuilt with only the "all" entry, rather than left
				// half filled.
				comboBoxEmitCourses.Items.Clear();
			    comboBoxEmitCourses.Items.Add(GetString("ALL_CATEGORIES.Text"));
				comboBoxEmitCourses.SelectedIndex = 0;
			}
			
				
			comboBoxEmitSpikes.Items.Clear();
			comboBoxEmitSpikes.Items.Add(GetString("ALL_COURSES.Text"));
			comboBoxEmitSpikes.SelectedIndex = 0;
			try {
				
				Course[] courses = db.GetCoursesOfCurrentDay();
				if (courses == null) {
					// A null course list returns early and leaves only the "all courses" entry.
					return;
				}
				foreach (Course c in courses) {
						comboBoxEmitSpikes.Items.Add(c);
				}
			} catch (Exception exp) {
			    ErrorHandler.Trace(exp);
				comboBoxEmitSpikes.Items.Clear();
			    comboBoxEmitSpikes.Items.Add(GetString("ALL_COURSES.Text"));
				comboBoxEmitSpikes.SelectedIndex = 0;
			}
		}
	    /// <summary>
	    /// Helper function to select a listbox item by its text
	    /// </summary>
		private void SelectValueFromListbox(ListBox listbox, string val)
		{
			for (int i = 0; i < listbox.Items.Count; i++) {
				// The match ignores case and selects the first match only. If nothing matches, the
				// selection is left unchanged.
				if (listbox.Items[i].ToString().ToLower() == val.ToLower()) {
					listbox.SelectedIndex = i;
					break;
				}
			}
		}
	    
	    
	    /// <summary>
	    /// Checks for empty rows in the grid and asks the user about removing them
	    /// </summary>
	    /// <returns>True if there was empty rows on the current grid</returns>
	    private bool CheckForEmptyGridRows()
	    {
	        // Check if there is empty category grid rows
            if (tabControlSettings.SelectedTab == tabPageCategory) {
                // On the category tab the check only runs while the tab page is enabled. The other
                // tabs are checked with no such condition.
                if (tabPageCategory.Enabled) {
                    if (categoryGrid.HasUnNamedCategories()) {
                        if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_CATEGORY6.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            return true;
                        } else {
                            if (!categoryGrid.RemoveUnnamedCategories()) {
                                ErrorHandler.ReportError(21);
                                return true;
                            }
                            UpdateCategories();
                        }
                    }
                }
            // Check if there is empty course grid rows
            } else if (tabControlSettings.SelectedTab == tabPageCourses) {
                if (courseGrid.HasUnNamedCourses()) {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COURSE2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return true;
                    } else {
                        // The flag is set before RemoveUnnamedCourses runs, so it stays set even
                        // when the removal fails and true is returned.
                        updateCategoryCourses = true;
                        if (!courseGrid.RemoveUnnamedCourses()) {
                            ErrorHandler.ReportError(36);
                            return true;
                        }
                        UpdateCourses();
                    }
                }
                // Check if there is empty competitor grid rows
            } else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
                if (competitorsGrid.HasUnNamedCompetitors()) {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return true;
                    } else {
                        // Like the course branch, the count flag is set before removal and is not
                        // reset on failure.
                        updateCompetitorsCount = true;
                        if (!competitorsGrid.RemoveUnnamedCompetitors()) {
                            ErrorHandler.ReportError(48);
                            return true;
                        }
                        competitorsTab.UpdateCompetitorCount();
                    }
                }
            }  else if (tabControlSettings.SelectedTab == tabPageTeams) {
                if (teamsGrid.HasUnNamedTeams()) {
                    if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_TEAMS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return true;
                    } else {
                    	UpdateTeamsCount = true;
                        if (!teamsGrid.RemoveUnnamedTeams()) {
                            // The teams branch reports the same error number, 48, as the
                            // competitors branch.
                            ErrorHandler.ReportError(48);
                            return true;
                        }
                        teamsTab.UpdateTeamCount();
                    }
                }
            }

	        // False is returned when there were no unnamed rows or they were removed, which lets
	        // the tab change go ahead.
	        return false;
	    }
	   private void CreateLicenseDatabase()
	   {
	       try {
	        	// The register database is copied from BaseDatabases only when it is missing, so
	        	// an existing copy and its data are kept.
	        	if (!File.Exists(Application.StartupPath + "\\RUNNERREGISTER.EDB")) {
	        	    File.Copy(Application.StartupPath + "\\BaseDatabases\\RUNNERREGISTER.EDB", Application.StartupPath + "\\RUNNERREGISTER.EDB");
	        	}
               runnerRegisterDb = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");
               // Files below revision 4 are converted in place before use.
               if (runnerRegisterDb.Revision < 4) {
                   // Convert to the newest database revision
                   runnerRegisterDb.convertDatabaseToNewestRevision(runnerRegisterDb.Revision);
               }
           } catch (Exception exp) {
               ErrorHandler.Trace(exp);
               // On any failure the grids get a null register database, so they must cope with
               // running without one.
               runnerRegisterDb = null;
           }
           competitorsGrid.SetLicenceDB(runnerRegisterDb);
           teamMembersGrid.SetLicenceDB(runnerRegisterDb);
           teamsGrid.SetLicenceDB(runnerRegisterDb);
	   }

	    #region Competitor tab functions
	    /// <summary>
	    /// Gets the current category id and club filters
	    /// </summary>
	    /// <param name="categoryId"></param>
	    /// <param name="club"></param>
	    public void GetCurrentCompetitorFilters(ref int categoryId, ref string club)
	    {
	        // The casts and ToString assume both filter combos have a selection and that the
	        // category combo holds Category objects. An empty selection throws.
	        categoryId = ((Category)comboBoxCategoryFilter.SelectedItem).Id;
	        club = comboBoxClubFilter.SelectedItem.ToString();
	    }
	    
	    /// <summary>
	    /// Gets the current check status on the show competition data check box
	    /// </summary>
	    public bool ShowCompetitionData()
	    {
	        return checkBoxShowAdditionalColumns.Checked;
	    }
	    #endregion
	    
	    /// <summary>
	    /// Creates a loading form
	    /// </summary>
	    /// <param name="loadingForm"></param>
	    /// <param name="caption">Loader Caption</param>
	    public void CreateLoadingForm(ref LoadingForm loadingForm, string caption)
	    {
	        loadingForm = LoadingForm.Create(caption, this.Location, this.Size, false);
	    }

	    
	    //***********************************************************************************
		//************************************ Events ***************************************
		//***********************************************************************************
	    #region pre tab events
		void comboBoxCompetitionDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The first SelectedIndexChanged after a competition starts loading is skipped and
			// clears the flag. Any later change reloads the day data.
			if (competitionLoading) {
				competitionLoading = false;
				return;
			}
			// The current day is set before the reloads below, so they read the newly selected
			// day.
			Database.CurrentCompetitionDay = (Day)comboBoxCompetitionDay.SelectedItem;
			this.Cursor = Cursors.WaitCursor;
			SetCompetitionInfo(null);
			UpdateCategories();
			UpdateCourses();
			UpdateCompetitors();
			// Update current grids
			if (tabControlSettings.SelectedTab == tabPageCategory) {
				controlPointsTabLoaded = false;
				courseTabLoaded = false;
				courseTabEnteredFirstTime = true;
				competitorTabEnteredFirstTime = true;
				updatobriRioTabDay = true;
				categoryGrid.LoadGrid(true);
				categoryGrid.SetFocus();
			} else if (tabControlSettings.SelectedTab == tabPageControlPoints) {
				updateCategories = true;
				courseTabLoaded = false;
				courseTabEnteredFirstTime = true;
				competitorTabEnteredFirstTime = true;
				updatobriRioTabDay = true;
				controlpointsTab.LoadControlPoints();
			} else if (tabControlSettings.SelectedTab == tabPageCourses) {
				controlPointsTabLoaded = false;
				updateCategories = true;
				competitorTabEnteredFirstTime = true;
				updatobriRioTabDay = true;
				coursesTab.DayChanged();
			} else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
				controlPointsTabLoaded = false;
				courseTabLoaded = false;
				courseTabEnteredFirstTime = true;
				updateCategories = true;
				updatobriRioTabDay = true;
				competitorsTab.DayChanged();
			} else if (tabControlSettings.SelectedTab == tabPagePrints || tabControlSettings.SelectedTab == tabPageCompetition) {
				updatobriRioTabDay = true;
                updateCategories = true;
                courseTabLoaded = false;
                controlPointsTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
			} else if (tabControlSettings.SelectedTab == tabPagobriRio) {
                updateCategories = true;
                controlPointsTabLoaded = false;
                courseTabLoaded = false;
                courseTabEnteredFirstTime = true;
                competitorTabEnteredFirstTime = true;
                // The results tab reloads at once and logs the message returned by DayChanged. It
                // sets no results-day flag because it is the tab being shown.
                Log(resultsControl.DayChanged());
            }
			this.Cursor = Cursors.Default;
		}

		void MainFormKeyUp(object sender, KeyEventArgs e)
		{
			// Reacts when the Ctrl or Alt key itself is released with that modifier still
			// reported. Focus then jumps from a grid to its add button so the keyboard can leave
			// the grid.
			if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu) {
				if (ModifierKeys == Keys.Alt || ModifierKeys == Keys.Control) {
					// Focus add category button
					if (tabControlSettings.Enabled && tabControlSettings.SelectedTab == tabPageCategory) {
						if (categoryGrid.ContainsFocus) {
							buttonAddCategory.Focus();
							e.Handled = true;
						}
					// Focus add course or add controlpoint buttons
					} else if (tabControlSettings.SelectedTab == tabPageCourses) {
						if (courseGrid.ContainsFocus) {
							// In the course grid, focus moves to the control point grid only if it
							// has rows. With zero rows it goes straight to the add course button.
							if (controlpointsGrid.RowCount() > 0) {
                                controlpointsGrid.SetFocus();
							} else {
								buttonAddCourse.Focus();
							}
							e.Handled = true;
						} else if (controlpointsGrid.ContainsFocus) {
							buttonAddCourse.Focus();
							e.Handled = true;
						}
					// Focus add competitor button
					} else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
						if (competitorsGrid.ContainsFocus) {
							buttonAddCompetitor.Focus();
							e.Handled = true;
						}
					// Focus add team button
					} else if (tabControlSettings.SelectedTab == tabPageTeams) {
						if (teamsGrid.ContainsFocus) {
							buttonAddTeam.Focus();
							e.Handled = true;
						}
					}
				}
			}
			if (e.KeyCode == Keys.F3) {
				// Add category and subcategory
				if (tabControlSettings.SelectedTab == tabPageCategory) {
					if (categoryGrid.Enabled) {
						e.Handled = true;
						// F3 alone adds a category. Ctrl+F3 adds a subcategory.
						if (ModifierKeys == Keys.Control) {
							categoriesTab.AddSubcategory();
						} else {
							categoriesTab.AddCategory();
						}
					}
				// Add course
				} else if (tabControlSettings.SelectedTab == tabPageCourses) {
					e.Handled = true;
					coursesTab.AddCourse();
				// Add competitor
				} else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
					e.Handled = true;
					competitorsTab.AddCompetitor();
				// Add teams
				} else if (tabControlSettings.SelectedTab == tabPageTeams) {
					e.Handled = true;
					teamsTab.AddTeam();
				}
			}
			if (e.KeyCode == Keys.F5) {
				// Remove category or subcategory
				if (tabControlSettings.SelectedTab == tabPageCategory) {
					if (categoryGrid.Enabled && categoryGrid.ContainsFocus) {
						e.Handled = true;
						categoriesTab.RemoveCategory();
						// Returning here stops the F5 handling after one removal, so only the grid
						// holding focus is affected.
						return;
					}
				// Remove control code	
				} else if (tabControlSettings.SelectedTab == tabPageControlPoints) {
					// Unlike the other F5 branches, this one does not set e.Handled.
					if (controlAndPunchcodesGrid.ContainsFocus) {
						controlpointsTab.RemoveControlcode();
						return;
					}
				// Remove course or controlpoint from course or category from course
				} else if (tabControlSettings.SelectedTab == tabPageCourses) {
					if (courseGrid.ContainsFocus) {
						e.Handled = true;
						coursesTab.RemoveCourse();
						return;
					} else if (controlpointsGrid.ContainsFocus) {
						e.Handled = true;
						coursesTab.RemoveControlpointFromCourse();
						return;
					} else if (listBoxCategories.ContainsFocus) {
						e.Handled = true;
						coursesTab.RemoveCategoryFromCourse();
						return;
					}
				// Remove competitor
				} else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
					if (competitorsGrid.ContainsFocus) {
						e.Handled = true;
						competitorsTab.RemoveCompetitor();
						return;
					}
				// Remove team
				} else if (tabControlSettings.SelectedTab == tabPageTeams) {
					if (teamsGrid.ContainsFocus) {
						e.Handled = true;
						teamsTab.RemoveTeam();
					}
				}
			}
		}

	    /// <summary>
	    /// Checks for empty rows in the grid before complete deselecting the grid
	    /// </summary>
        void TabControlSettingsDeselecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
		{
		    // Don't allow settings tabs during competition
		    if (competitionTab.CompetitionRunning) {
		        e.Cancel = true;
		        return;
		    }
            // CheckForEmptyGridRows returns true when the user says No or removal fails, which
            // cancels the tab change and keeps the user on the grid.
            e.Cancel = CheckForEmptyGridRows();
		}


		void MainFormFormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing checks the running competition first, then unnamed rows on the selected tab
			// only. Rows left unnamed on other tabs are not checked here.
			try {
				// Check if there is currently a competition running
				if (competitionTab.CompetitionRunning) {
					if (Utilities.MessageBox(GetString("CLOSE_WHILE_COMPETITION_RUNNING.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No) {
						e.Cancel = true;
						return;
					}
				    // The competition is stopped before the unnamed-row check. If the user then
				    // cancels closing at the unnamed-row prompt, the competition stays stopped.
				    competitionTab.DoStopCompetition(true);
				}
				// Check if there are rows without entries
				if (tabControlSettings.SelectedTab == tabPageCategory) {
                    if (categoryGrid.HasUnNamedCategories()) {
                        if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_CATEGORY6.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            e.Cancel = true;
                        } else {
                            // If removing the unnamed rows fails, the error is reported but
                            // closing is not cancelled. TabControlSettingsDeselecting instead
                            // returns true and keeps the tab.
                            if (!categoryGrid.RemoveUnnamedCategories()) {
                                ErrorHandler.ReportError(21);
                            }
                        }
                    }
                } else if (tabControlSettings.SelectedTab == tabPageCourses) {
                    if (courseGrid.HasUnNamedCourses()) {
                        if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COURSE2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            e.Cancel = true;
                        } else {
                            if (!courseGrid.RemoveUnnamedCourses()) {
                                ErrorHandler.ReportError(36);
                            }
                        }
                    }
                } else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
                    if (competitorsGrid.HasUnNamedCompetitors()) {
                        if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            e.Cancel = true;
                        } else {
                            if (!competitorsGrid.RemoveUnnamedCompetitors()) {
                                ErrorHandler.ReportError(48);
                            }
                        }
                    }
                } else if (tabControlSettings.SelectedTab == tabPageTeams) {
                    if (teamsGrid.HasUnNamedTeams()) {
                        if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_TEAMS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            e.Cancel = true;
                        } else {
                            if (!teamsGrid.RemoveUnnamedTeams()) {
                                ErrorHandler.ReportError(48);
                            }
                        }
                    }
                }
			} catch (Exception exp) {
				Log("MainFormFormClosing", exp);
			}
			// These log lines are written even when e.Cancel is set above, so "Program Closed" can
			// appear while the form stays open.
			Log("Program Closed");
			Log("---------------");
		}

		#endregion
	}
}
