/*
 * Drives the settings tab control of the main form: before a tab opens it refreshes only the data
 * its dirty flags mark as stale, and after the switch it places keyboard focus. It also starts a
 * background database backup at each quarter hour, looks up translated strings, and rebuilds the
 * language menu and user interface when the language changes. It opens help pages with an English
 * fallback. Its data methods move calls made from other threads onto the UI thread with Invoke
 * before reaching db.
 */
namespace ObriRio.PreRaceClient
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;
	using ObriRio.DataAccessLayer;
	using System.Resources;
	using ObriRio.UtilityClasses;
	using ObriRio.PreRaceClient.Tabs;
	using ObriRio.LanguageHandling;
	using ObriRio.ResultClient;
	using ObriRio.CommunicationClasses;
	using ObriRio.UserRightsHandler;
	using PreRaceClient.Grids;
	using System.Threading;

	public partial class MainForm : System.Windows.Forms.Form, IDatabaseProvider, ObriRio.UtilityClasses.ILanguageProvider, ObriRio.UtilityClasses.ILogProvider
	{
		/// <summary>
		/// Runs before the selected tab changes, so setting e.Cancel keeps the current tab. Tabs
		/// without a branch, and tabLive, switch with no extra work.
		/// </summary>
		private void TabControlSettingsSelecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e) {

			if (e.TabPage == tabPageCategory) {
				this.Cursor = Cursors.WaitCursor;
				// A full reload covers every column, so all four flags are cleared and no partial
				// refresh repeats the work on the next visit.
				if (updateCategories) {
					updateCategories = false;
					updateCompetitorsCount = false;
					UpdateTeamsCount = false;
					updateCategoryCourses = false;
					categoryGrid.LoadGrid(false);
				} else if ((updateCompetitorsCount || UpdateTeamsCount) && updateCategoryCourses) {
					updateCompetitorsCount = false;
					updateCategoryCourses = false;
					UpdateTeamsCount = false;
					categoryGrid.UpdateCoursesAndCompetitorsOrTeamsColumns();   
				} else if (updateCategoryCourses) {
					updateCategoryCourses = false;
					categoryGrid.UpdateCoursesColumn();
				} else if (updateCompetitorsCount || UpdateTeamsCount) {
					updateCompetitorsCount = false;
					UpdateTeamsCount = false;
					categoryGrid.UpdateCompetitorsOrTeamsColumn();
				}
				
				this.Cursor = Cursors.Default;
				return;
			} else if (e.TabPage == tabPageControlPoints) {
				// The flag is set even when loading fails and the switch is cancelled, so a later
				// selection does not call LoadControlPoints again.
				if (!controlPointsTabLoaded) {
					this.Cursor = Cursors.WaitCursor;
					if (!controlpointsTab.LoadControlPoints()) {
						e.Cancel = true;
					}
					controlPointsTabLoaded = true;
					this.Cursor = Cursors.Default;
				}
				return;
			} else if (e.TabPage == tabPageCourses) {
				this.Cursor = Cursors.WaitCursor;
				coursesTab.TabSelecting(e);
				this.Cursor = Cursors.Default;
				return;
			} else if (e.TabPage == this.tabPageCompetitors) {
				competitorsTab.TabSelecting(e);
				return;
            } else if (e.TabPage == this.tabPageTeams) {
                teamsTab.TabSelecting(e);
                return;
			} else if (e.TabPage == tabPagePrints) {
				// The emit combos are rebuilt when either one is empty or when the course or
				// category grid has flagged changes. The flags are cleared after the reload so the
				// next visit skips it.
				if (comboBoxEmitCourses.Items.Count == 0 || comboBoxEmitSpikes.Items.Count == 0 || courseGrid.CoursesModifiedForPrints || categoryGrid.dataModifiedForPrints) {
					this.Cursor = Cursors.WaitCursor;
					LoadEmitCombos();
					courseGrid.CoursesModifiedForPrints = false;
					categoryGrid.dataModifiedForPrints = false;
					this.Cursor = Cursors.Default;
				}
				return;
			} else if (e.TabPage == tabPageCompetition) {
				competitionTab.UpdateBackupFolderAndIpData();
				return;
			} else if (e.TabPage == this.tabPagobriRio) {
				bool compForEmit = false;
				// The results client needs to know whether the competition is of the ForEmit type.
				if (this.db.GetCompetition().CompetitionType == (int)CompetitionTypes.ForEmit) {
					compForEmit = true;
				}
				string ret = resultsControl.TurnClientOn(db, Application.StartupPath, userRightsOwner, printsTab.PrintLayouts, db.GetDayCount(), compForEmit);
				// TurnClientOn signals success with an empty string; any other text is shown as a
				// stop message.
				if (ret != "") {
					Utilities.OkMessageBox(ret, MessageBoxIcon.Stop);
				}

				// A pending day change is passed to the results control once, and the text it
				// returns is logged.
				if (updatobriRioTabDay) {
					updatobriRioTabDay = false;
					Log(resultsControl.DayChanged());
				}
			}
			
		}
		/// <summary>
		/// Fires after the switch. On the first visit to the course, competitor and team tabs the
		/// first row is selected; after that an empty grid sends focus to a button or filter combo
		/// so the keyboard still lands on a usable control.
		/// </summary>
		private void TabControlSettingsSelectedIndexChanged(object sender, System.EventArgs e) {
			
			if (tabControlSettings.SelectedTab == tabPageCategory && categoryGrid.Enabled) {
				
				if (categoryGrid.RowCount() > 0) {
					categoryGrid.SetFocus();
				} else {
					this.buttonAddCourse.Focus();
				}
				
			} else if (tabControlSettings.SelectedTab == tabPageControlPoints) {
				
				controlAndPunchcodesGrid.Focus();
				
			} else if (tabControlSettings.SelectedTab == tabPageCourses) {
				if (courseTabEnteredFirstTime) {
					courseGrid.SelectFirst();
					courseTabEnteredFirstTime = false;
				} else if (courseGrid.RowCount() > 0) {
					courseGrid.SetFocus();
				} else {
					this.buttonAddCourse.Focus();
				}
				
			} else if (tabControlSettings.SelectedTab == tabPageCompetitors) {
				// SelectFirst runs even on an empty grid; only then does focus move to the
				// category filter.
				if (this.competitorTabEnteredFirstTime) {
					competitorsGrid.SelectFirst();

					if (competitorsGrid.RowCount() < 1) {
						this.comboBoxCategoryFilter.Focus();
					}
					competitorTabEnteredFirstTime = false;
				} else if (competitorsGrid.RowCount() > 0) {
					competitorsGrid.SetFocus();
				} else {
					this.comboBoxCategoryFilter.Focus();
				}
				
            } else if (tabControlSettings.SelectedTab == tabPageTeams) {
                 if (this.TeamTabEnteredFirstTime) {
                    teamsGrid.SelectFirst();

                    if (teamsGrid.RowCount() < 1) {
                        this.comboBoxTeamCategory.Focus();
                    }
                    TeamTabEnteredFirstTime = false;
                } else if (teamsGrid.RowCount() > 0) {
                    teamsGrid.SetFocus();
                } else {
                    this.comboBoxTeamCategory.Focus();
                }
				
            } else if (tabControlSettings.SelectedTab == tabPagePrints) {
				
				buttonPrint.Focus();			
				
			} else if (tabControlSettings.SelectedTab == tabPageCompetition) {
				competitionTab.CompetitionTabActivated();
			} else if(tabControlSettings.SelectedTab == tabPageLive) {
				liveTab.LiveTabActivated();
			}
		}
		
		
		private void MainFormActivated(object sender, System.EventArgs e) {
			// Checked on every activation, so a close requested during startup takes effect as
			// soon as the form becomes active.
			if (closeProgramImmediately) {
				this.Close();
				return;
			}
		}
		void MainFormShown(object sender, System.EventArgs e)
		{
			// Licenses that are not valid single-day licenses get the demo notice each time the
			// form is shown.
			if (!UserRights.IsValidSingleDayLicense(userRightsLevel)) {
				Utilities.OkMessageBox(GetString("DEMO_VERSION.Text"), MessageBoxIcon.Information);
			}

			EnableRaceData(false, 0);
			
			Utilities.KillOnlineReaderProcesses();
		}
		
		private void TimerTick(object sender, System.EventArgs args) {
			// Any exception is swallowed so a failed backup cannot stop the timer or reach the UI.
			try {
				DateTime currentTime = System.DateTime.Now;
				
				// Backups run only in minutes 0, 15, 30 and 45. For example a tick at 14:30:05 has
				// Minute 30 and starts a backup, while 14:31 does nothing. Every tick inside such
				// a minute starts another thread.
				if (currentTime.Minute == 0 || currentTime.Minute == 15 || currentTime.Minute == 30 || currentTime.Minute == 45) {
					if (db != null) {
						// Example: a startup path of C:\App becomes C:\App\timed_backups\.
						string backupDirectory = Application.StartupPath;
						// to make sure path goes into client folder
						if (!backupDirectory.EndsWith("\\")) {
							backupDirectory += "\\";
						}
						backupDirectory += "timed_backups\\";
						
						
						Backupper backupper = new Backupper(backupDirectory, this.currentDatabasePath, currentTime.Minute);
						Thread backupThread = new Thread(new ThreadStart(backupper.Backup));
						// As a background thread it does not keep the process alive after the form
						// closes, and the UI is not blocked while the file is copied.
						backupThread.IsBackground = true;
						backupThread.Start();
					}
				}				
			} catch { }
		}
		
		private delegate string DoGetString(string name);
		/// <summary>
		/// Calls from worker threads are run on the UI thread through Invoke. An empty lookup
		/// result returns the key itself, so a missing "FOO.Text" shows as "FOO.Text" rather than
		/// blank.
		/// </summary>
		public string GetString(string name) {
			if (this.InvokeRequired) {
				return this.Invoke(new DoGetString(this.GetString), new object[] {name}).ToString();
			} else {
				string txt = langHandler.GetLanguageString("Stringtable", name, this.languageCode);
				
				if (txt == "") {
					txt = name;
				}
				
				return txt;
			}
		}
		
		private delegate string DoGetFormString(string formName, string name);
		/// <summary>
		/// Same as GetString, but it looks the name up in the given form's section instead of
		/// Stringtable.
		/// </summary>
		public string GetFormString(string formName, string name) {
			if (this.InvokeRequired) {
				return this.Invoke(new DoGetFormString(this.GetFormString), new object[] {formName, name}).ToString();
			} else {
				string txt = langHandler.GetLanguageString(formName, name, this.languageCode);
				
				if (txt == "") {
					txt = name;
				}
				
				return txt;
			}
		}
		
		public string GetLanguageCode() {
			return languageCode;
		}
		
		public void ChangeLanguage(Form form) {			
			langHandler.ChangeLanguage(form, this.languageCode);
		}
		
		/// <summary>
		/// Adds one menu item per available translation, with the long name as its text and the
		/// abbreviation in Tag; the current language is checked. A null table adds nothing, and a
		/// failure on one item is traced and skipped.
		/// </summary>
		private void LoadAvailableTranslationsToMenu() {
			if (langHandler != null) {
				Hashtable allTranslations =	langHandler.GetAvailableTranslations();
				
				if (allTranslations == null) {
					return;
				}
				
				foreach (DictionaryEntry de in allTranslations) {
					string langAbbr = (string)de.Key;
					string longName = (string)de.Value;
					try {
						ToolStripMenuItem menuItem = new ToolStripMenuItem();
						menuItem.Text = longName;
						menuItem.Tag = langAbbr;
						if (langAbbr == this.languageCode) {
							menuItem.Checked = true;
						}
						menuItem.Click += this.MenuItemLanguageClick;
						this.toolStripMenuItemLanguages.DropDownItems.Add(menuItem);
					} catch (Exception ex) {
						ErrorHandler.Trace(ex);
					}
				}
			}
		}

		private delegate bool DoChangeUiLanguage(string languageCode);
		/// <summary>
		/// Returns false when translation fails, leaving the grids and results control unchanged
		/// and restoring the cursor. On success each grid is told the new language, and the results
		/// control gets a new handler that reads raceclient_languagestrings.xml from the startup
		/// folder.
		/// </summary>
		private bool ChangeUiLanguage(string languageCode) {
			if (langHandler != null) {
				try {
					this.Cursor = Cursors.WaitCursor;
					langHandler.ChangeLanguage(this, languageCode);
					UpdateComboLanguages();
				} catch (Exception ex) {
					this.Cursor = Cursors.Default;
					ErrorHandler.ReportError((int)ERROR_POINTS.CHANGE_UI_LANGUAGE, ex);
					return false;
				}
				
				controlpointsGrid.LanguageChanged(this.languageCode);
				categoryGrid.LanguageChanged(this.languageCode);
				courseGrid.LanguageChanged(this.languageCode);
				competitorsGrid.LanguageChanged(this.languageCode);
				controlAndPunchcodesGrid.LanguageChanged(this.languageCode);
				teamMembersGrid.LanguageChanged(this.languageCode);
                teamsGrid.LanguageChanged(this.languageCode);

				this.resultsControl.SetLanguage(new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + "\\raceclient_languagestrings.xml"), this.languageCode);
				// The owner from user rights is appended to the translated title.
				this.Text = this.Text + "  " + userRightsOwner;
				this.Cursor = Cursors.Default;
			}
			
			// These menu captions and the competition tab data are refreshed even when langHandler
			// is null.
			toolStripMenuItemRecentFiles.Text = GetString("MENUITEM_RECENT_FILES.Text");
			toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
			competitionTab.UpdateBackupFolderAndIpData();
			return true;
		}
		
		private void UpdateComboLanguages() {
			// Errors are logged and not rethrown, so a failed combo refresh does not abort the
			// language change.
			try {				
				competitorsTab.UpdateComboLanguages();
                teamsTab.UpdateComboLanguages();
                LoadEmitCombos();							
			} catch (Exception ex) {
				Log("UpdateComboLanguages", ex);
			}
		}
		
		
		public string HelpPath() {
			return Utilities.HelpPath(this.languageCode);
		}
		
		/// <summary>
		/// Tries the help file for the current language first. If that throws and the language is
		/// not English, the English help is tried and its own failure is ignored; the first
		/// exception is always traced.
		/// </summary>
		private void DoShowHelp(string source) {
			try {
				Help.ShowHelp(this, HelpPath(), source);
			} catch (Exception ex) {
				if (this.languageCode != "en") {
					try {
						Help.ShowHelp(this, Utilities.HelpPath("en"), source);
					} catch {
					}
				}
				ErrorHandler.Trace(ex);
			}
		}

		void PictureBoxCategoryHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/category_tab/managing_categories.htm");
		}
		
		void PictureBoxControlpointsHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/controlpoints_tab/managing_controlpoints.htm");
		}
		
		void PictureBoxCoursesHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/courses_tab/managing_courses.htm");
		}
		
		void PictureBoxCompetitorsHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/competitors_tab/managing_competitors.htm");
		}
        
        void pictureBoxTeamsHelp_Click(object sender, EventArgs e) {
            DoShowHelp("source/prerace_client/teams_tab/managing_competitors.htm");
        }

		void PictureBoxPrintHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/prints_tab/managing_prints.htm");
		}
		
		void pictureBoxCompetitionTabHelp_Click(object sender, EventArgs e)
		{
			DoShowHelp("source/prerace_client/competition_tab/managing_competition.htm");
		}
		
		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the designer components; the base class is always
			// disposed.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Runs the index maintenance on the UI thread, invoking itself there when called from
		/// another thread.
		/// </summary>
		public void executeIndexMaintenance() {
			if (this.InvokeRequired) {
				this.Invoke(new doExecuteIndexMaintenance(this.executeIndexMaintenance));
			} else {
				db.executeIndexMaintenance();
			}
		}
		
		private delegate Course[] DoGetAllCourses();
		/// <summary>
		/// This and the following data methods follow the same pattern: off the UI thread the call
		/// re-enters itself through Invoke, and its result is cast back to the expected type.
		/// </summary>
		public Course[] GetAllCourses() {
			if (this.InvokeRequired) {
				return (Course[])this.Invoke(new DoGetAllCourses(this.GetAllCourses));
			} else {
				return this.db.GetAllCourses();
			}
		}
		
			
		private delegate Category[] DoGetAllCategories();
		public Category[] GetAllCategories() {
			if (this.InvokeRequired) {
				return (Category[])this.Invoke(new DoGetAllCategories(this.GetAllCategories));
			} else {
				return this.db.GetAllCategories();
			}
		}
		
		private delegate Person[] DoGetAllPersons(int competitionId);
		public Person[] GetAllPersons(int competitionId) {
			if (this.InvokeRequired) {
				return (Person[])this.Invoke(new DoGetAllPersons(this.GetAllPersons), new object[] {competitionId});
			} else {
				// competitionId is an int, so formatting it into the SQL yields only digits. Each
				// row joins one PERSON_DAY to its PERSON and renames the person's ROWVERSION to
				// PERSONROWVERSION.
				return this.db.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID", competitionId));
			}
		}
		
		private delegate void DoAddPersons(List<ImportPerson> persons);
		public void AddPersons(List<ImportPerson> persons) {
			if (this.InvokeRequired) {
				this.Invoke(new DoAddPersons(this.AddPersons), new object[] {persons});
			} else {
				// The ImportPerson items are copied into a List of Person for AddNewPersons; for
				// AddRange to accept them, ImportPerson must derive from Person.
				List<Person> newPeople = new List<Person>();
				newPeople.AddRange(persons);
				this.db.AddNewPersons(newPeople);
			}
		}
		
		private delegate void DoUpdatePersons(List<ImportPerson> persons);
		public void UpdatePersons(List<ImportPerson> persons) {
			if (this.InvokeRequired) {
				this.Invoke(new DoUpdatePersons(this.UpdatePersons), new object[] {persons});
			} else {
				// ModifyPersons takes a non-generic ArrayList, so the import list is copied into
				// one.
				ArrayList peopleToUpdate = new ArrayList();
				peopleToUpdate.AddRange(persons);
				this.db.ModifyPersons(peopleToUpdate);
			}
		}
		
		private delegate int DoGetDays();
		public int GetDays() {
			if (this.InvokeRequired) {
				return (int)this.Invoke(new DoGetDays(this.GetDays));
			} else {
				return this.db.GetDayCount();
			}
		}
		
		private delegate int DoGetAllPersonsCount();
		public int GetAllPersonsCount() {
			if (this.InvokeRequired) {
				return (int)this.Invoke(new DoGetAllPersonsCount(this.GetAllPersonsCount));
			} else {
				return this.db.AllPersonCount();
			}
		}
	}
}
