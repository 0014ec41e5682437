/*
 * Handles the main form's menu actions and the life of an open competition database. Opening a
 * file, from the command line or a restored backup, sets currentDatabasePath and calls LoadRace.
 * LoadRace checks and upgrades the database revision, hands the shared db to every grid and fills
 * the summary labels; on success the path moves to the top of a four-entry recent-files list kept
 * in the "recentFiles" settings section. Backup copies the current database into the folder named
 * in the "backup" settings section as name_backup.edb. Restore copies such a file back and replays
 * a matching .log or .err event file through the database, and CloseCompetition undoes LoadRace.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Timers;
using System.Media;
using System.Collections.Generic;
using SourceGrid2;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.CommunicationServer;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandler;
using ObriRio.LiveManager;
using ObriRio.PluginInterfaces;
using ObriRio.PluginManager;
using ObriRio.PrintingEngine;
using ObriRio.ResultClient;
using ObriRio.SettingsHandler;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using log4net;

namespace ObriRio.PreRaceClient
{
	public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider
	{
        /// <summary>
        /// Opens the final category creation dialog only when the current day already has results;
        /// otherwise the click does nothing. The last constructor argument is the negation of
        /// whether the rights level is a valid single-day license.
        /// </summary>
        private void toolStripMenuItemFinalCategory_Click(object sender, EventArgs e)
        {
            try
            {
                if (!db.CurrentDayHasResults())
                    return;

                FinalCategoryCreationForm form = new FinalCategoryCreationForm(db, langHandler, languageCode, !UserRights.IsValidSingleDayLicense(userRightsLevel));
                langHandler.ChangeLanguage(form, languageCode);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(129, ex);
            }
        }

		/// <summary>
		/// After the runner register dialog closes, the license database is rebuilt and clubs are
		/// refreshed.
		/// </summary>
		private void toolStripMenuItemRunnerRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
                RunnerRegisterForm form = new RunnerRegisterForm(langHandler, languageCode, !UserRights.IsValidSingleDayLicense(userRightsLevel));
				langHandler.ChangeLanguage(form, languageCode);
				form.ShowDialog();
                CreateLicenseDatabase();
                // When the competitors tab is showing, clubs are reloaded at once. If the tab was
                // entered before, its grid is already loaded and stale, so updateClubs defers the
                // refresh until it is shown again. If it was never entered, nothing is flagged.
                if (tabControlSettings.SelectedTab == tabPageCompetitors)
                {
                    LoadClubsToFilter();
                    competitorsGrid.UpdateClubs();
                }
                else if (!competitorTabEnteredFirstTime)
                    updateClubs = true;
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(130, ex);
			}
		}

		private void toolStripMenuItemBackupSettings_Click(object sender, System.EventArgs e)
		{
			try
			{
				BackupSettingsForm form = new BackupSettingsForm();
				langHandler.ChangeLanguage(form, languageCode);
				// Only an OK result makes the competition tab reread the backup folder and IP
				// data.
				if (form.ShowDialog() == DialogResult.OK)
					competitionTab.UpdateBackupFolderAndIpData();
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(131, ex);
			}
		}

		/// <summary>
		/// Restores a backup. The user picks a *.edb file from the configured backup folder and
		/// then a destination folder. The file is copied there and loaded as the current
		/// competition, and its saved event log is replayed. A missing folder, or one with no
		/// backups, opens the backup settings dialog instead.
		/// </summary>
		private void toolStripMenuItemRestoreBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				Settings settings = new Settings();
				Section section = settings.GetSection("backup");
				string backupFolder = section.GetEntryValue("folder", "");
				// The folder is later joined to bare file names by string concatenation, so it
				// must end in a separator.
				if (!backupFolder.EndsWith("\\"))
					backupFolder += "\\";

				if (Directory.Exists(backupFolder))
				{
					//Locate backup files
					string[] backups = Directory.GetFiles(backupFolder, "*.edb");
					if (backups == null || backups.Length < 1)
					{
						BackupSettingsForm form = new BackupSettingsForm();
						langHandler.ChangeLanguage(form, languageCode);
						if (form.ShowDialog() == DialogResult.OK)
							competitionTab.UpdateBackupFolderAndIpData();

						return;
					}

					List<string> backupNames = new List<string>();
					foreach (string backup in backups)
					{
						backupNames.Add(Path.GetFileName(backup));
					}

					// Only file names are listed; the chosen name is joined back onto backupFolder
					// below.
					ListSelectionForm listSelectionForm = new ListSelectionForm(backupNames.ToArray(), GetString("SELECT_RESTORE_FILE.Text"));
					langHandler.ChangeLanguage(listSelectionForm, languageCode);
					if (listSelectionForm.ShowDialog() == DialogResult.OK)
					{
						string restoreDatabase = backupFolder + listSelectionForm.SelectedItem;

						//Browse destination folder
						FolderBrowserDialog destinationDialog = new FolderBrowserDialog();
						destinationDialog.Description = GetString("RESTORE_FOLDER.Text");
						if (destinationDialog.ShowDialog() == DialogResult.OK)
						{
							string destination = destinationDialog.SelectedPath;
							if (!destination.EndsWith("\\"))
								destination += "\\";
							// For a chosen "race_backup.edb" this gives "race_backup.log" and
							// "race_backup.err" in the backup folder and "race.edb" in the
							// destination, so the restored file drops the _backup suffix.
							string logFile = backupFolder + listSelectionForm.SelectedItem.Replace(".edb",".log");
							string errorLog = logFile.Replace(".log", ".err");
							destination += listSelectionForm.SelectedItem.Replace("_backup.edb", ".edb");

							// An existing file at the destination is overwritten only if the user
							// answers Yes.
							if (File.Exists(destination))
							{
								string msg = string.Format(GetString("RESTORE_FILE_EXISTS.Text"), destination);
								if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
									return;
							}

							File.Copy(restoreDatabase, destination, true);
							// LoadRace opens whatever currentDatabasePath names, so it is set
							// before the call and reset to an empty path if loading fails.
							currentDatabasePath = destination;
							if (LoadRace())
							{
								//Place in recent files
								SetCurrentDatabaseFirstRecent();

								// A .log file is replayed when present. A .err file instead shows
								// a warning that the backup failed, and its events are still
								// replayed.
								if (File.Exists(logFile))
									RestoreBackupLogEvents(logFile);
								else if (File.Exists(errorLog))
								{
									Utilities.OkMessageBox(GetString("BACKUP_HAS_FAILED.Text"), MessageBoxIcon.Asterisk);
									RestoreBackupLogEvents(errorLog);
								}
							}
							else
								currentDatabasePath = "";
						}

					}
				}
				else
				{
					BackupSettingsForm form = new BackupSettingsForm();
					langHandler.ChangeLanguage(form, languageCode);
					if (form.ShowDialog() == DialogResult.OK)
						competitionTab.UpdateBackupFolderAndIpData();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(133, ex);
			}
		}

		/// <summary>
		/// Progress window shown while a backup log is replayed; it is non-null only inside
		/// RestoreBackupLogEvents and is closed and cleared on both exit paths.
		/// </summary>
		private LoadingForm backupLogProgressForm = null;
		/// <summary>
		/// Progress callback handed to executeBatchFile; the null check makes calls after the
		/// window is gone do nothing.
		/// </summary>
		private void eventExecuteBackupLogProgress()
		{
			if (backupLogProgressForm != null)
				backupLogProgressForm.stepProgress();
		}

		/// <summary>
		/// Works in two passes: it first counts the file's lines to size the progress bar, then
		/// lets the database replay the file. A read error during counting keeps the lines counted
		/// so far; a count of zero skips the replay, but index maintenance and the results tab
		/// check still run.
		/// </summary>
		private void RestoreBackupLogEvents(string logFile)
		{
			//Count numbeer of log entries
			int entryCount = 0;
			StreamReader fileReader = null;
			try
			{
				fileReader = new StreamReader(logFile, System.Text.Encoding.Default);
				while (fileReader.ReadLine() != null)
				{
					entryCount++;
				}
				fileReader.Close();
			}
			catch
			{
				try
				{
					if(fileReader != null)
						fileReader.Close();
				}
				catch{}
			}

			try
			{
				// A 250-line log gives a bar ranging from 0 to 250 with step 1, each callback
				// moving it one step.
				if (entryCount > 0)
				{
					backupLogProgressForm = new LoadingForm();
					backupLogProgressForm.setCaption(GetString("READING_COMPETITION_EVENTS.Text"));
					backupLogProgressForm.setStep(1);
					if (entryCount > 0)
						backupLogProgressForm.setRange(0, entryCount);
					else
						backupLogProgressForm.setRange(0, 100);
					backupLogProgressForm.Show();
					db.executeBatchFile(logFile, true, new CompetitionDatabase.EventBatchExecutionProgress(eventExecuteBackupLogProgress));
				}

				//Do index maintenance to cleanup indexes (may get corrupt if backup file was copied around)
				db.executeIndexMaintenance();

				//Check if results are present
				ShowOrHidobriRioTab();
			}
			catch (Exception ex)
			{
				// On any failure the progress window is closed before the error is reported, and
				// the method returns without running the closing block below.
				try
				{
					if (backupLogProgressForm != null)
						backupLogProgressForm.Close();
					backupLogProgressForm = null;
				}
				catch { }
				ErrorHandler.ReportError(133, ex);
				return;
			}

			try
			{
				if (backupLogProgressForm != null)
					backupLogProgressForm.Close();
				backupLogProgressForm = null;
			}
			catch { }
		}

		/// <summary>
		/// Does backup of current database
		/// </summary>
		private void toolStripMenuItemDoBackup_Click(object sender, System.EventArgs e)
		{
			// With folder "D:\Bak" and database "C:\Races\spring.edb", this writes
			// "D:\Bak\spring_backup.edb" and targets "D:\Bak\spring_backup.log". A folder that
			// does not exist, including an empty setting, opens the backup settings dialog
			// instead.
			try
			{
				Settings settings = new Settings();
				Section section = settings.GetSection("backup");
				string backupFolder = section.GetEntryValue("folder", "");
				if (Directory.Exists(backupFolder))
				{
					string backupFileName = backupFolder;
					if (!backupFileName.EndsWith("\\"))
						backupFileName += "\\";
					backupFileName += Path.GetFileNameWithoutExtension(currentDatabasePath);
					string logFile = backupFileName;
					backupFileName += "_backup.edb";
					logFile += "_backup.log";

					// A failed copy only shows a message; the log deletion below still runs.
					try
					{
						File.Copy(currentDatabasePath, backupFileName, true);
					}
					catch
					{
						Utilities.OkMessageBox(GetString("CANNOT_WRITE_TO_BACKUP_FOLDER.Text"), MessageBoxIcon.Asterisk);
					}

					//Delete log if present
					try
					{
						if (File.Exists(logFile))
							File.Delete(logFile);
					}
					catch
					{}
				}
				else
				{
					BackupSettingsForm form = new BackupSettingsForm();
					langHandler.ChangeLanguage(form, languageCode);
					if (form.ShowDialog() == DialogResult.OK)
						competitionTab.UpdateBackupFolderAndIpData();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(132, ex);
			}
		}

		private void toolStripMenuItemInstallLicense_Click(object sender, System.EventArgs e)
		{
			// The title without the "  owner" suffix is taken before installing, because
			// CheckLicense replaces userRightsOwner and the old value is needed to find the
			// suffix.
			string newNameWithoutOwner = this.Text.Substring(0, this.Text.IndexOf("  " + userRightsOwner)); 

			UserRights userRights = new UserRights();
			// Only a successful install updates the title, the owner shown on prints and results,
			// and the stored license hash.
			if (userRights.installLicenseFile())
			{
				CheckLicense(true);   // Setup userRighstOwner
				this.Text = newNameWithoutOwner + "  " + userRightsOwner;
				if(printsTab != null)
                    printsTab.UpdateUserRightsOwner(userRightsOwner);
                if (resultsControl != null)
                    resultsControl.UpdateUserRightsOwner(userRightsOwner);
				ReadLicenseHash();
			}
		}

		private void ToolStripMenuItemObriRioProHelpClick(object sender, System.EventArgs e)
		{
            DoShowHelp("");
		}

        private void ToolStripMenuItemAboutClick(object sender, EventArgs e)
        {
            string aboutMessage = Utilities.GetAboutBoxText();
            Utilities.OkMessageBox(aboutMessage, MessageBoxIcon.Asterisk);
        }

		/// <summary>
		/// Zips log files from the program's start folder and the Firebird installation folder into
		/// a user-chosen .zip; the wait cursor is reset on both success and failure.
		/// </summary>
		private void toolStripMenuItemCollectLogs_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = "Zip (*.zip)|*.zip";
				dialog.CheckPathExists = true;
				dialog.OverwritePrompt = true;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					this.Cursor = Cursors.WaitCursor;

					// The provider is built with null arguments only to ask for the installation
					// path.
					FireBirdProvider fb = new FireBirdProvider(null, null);
					string installPath = fb.GetInstallationPath();

					LogsCollector.CollectLogFiles(Application.StartupPath, dialog.FileName, installPath);
					this.Cursor = Cursors.Default;
				}
			}
			catch (Exception exc)
			{
				this.Cursor = Cursors.Default;
				ErrorHandler.ReportError(163, exc);
			}
		}

		#region Public

		/// <summary>
		/// A multiday competition shows "current day / all days", such as "120 / 340"; a single-day
		/// one shows only the total. Any database error puts an error marker in the label.
		/// </summary>
		public void UpdateCompetitors()
		{
			try
			{
				//All days
				int p = db.AllPersonCount();
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.PersonCountOfCurrentDay(), p);
					labelCompetitors.Text = text;
				}
				else
					labelCompetitors.Text = p.ToString();
			}
			catch (Exception ex)
			{
				Log("UpdateCompetitors", ex);
				labelCompetitors.Text = "#error#";
			}
		}

		/// <summary>
		/// Same display rule as UpdateCompetitors, applied to course counts.
		/// </summary>
		public void UpdateCourses()
		{
			try
			{
				//All days
				int allCourseCount = db.AllCourseCount();
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.CourseCountOfCurrentDay(), allCourseCount);
					labelTracks.Text = text;
				}
				else
					labelTracks.Text = allCourseCount.ToString();
			}
            catch (Exception ex)
			{
				Log("UpdateCourses", ex);
				labelTracks.Text = "#Error#";
			}
		}

		///<summary>
		///update count of categories
		///</summary>
		public void UpdateCategories()
		{
			try
			{
				// Counts distinct NAME values, so a category name carried by several rows is
				// counted once in the total.
				int count = db.GetCountBySql("SELECT COUNT(distinct(NAME)) FROM CATEGORY");
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.CategoryCountOfCurrentDay(), count);
					labelCategories.Text = text;
				}
				else
					labelCategories.Text = count.ToString();
			}
			catch (Exception ex)
			{
				Log("UpdateCategories", ex);
				labelCategories.Text = "#Error#";
			}
		}

		/// <summary>
		/// update count of teams
		/// </summary>
		public void UpdateTeams(bool relay)
		{
			// Team count and its caption are shown only for relay competitions; LoadRace passes
			// true for competition type 3. On error both labels are hidden.
			try
			{
				if (relay)
				{
					labelFixedTeams.Visible = true;
					labelTeams.Visible = true;
					labelTeams.Text = db.GetTeamCount().ToString();
				}
				else
				{
					labelFixedTeams.Visible = false;
					labelTeams.Visible = false;
				}
			}
			catch (Exception ex)
			{
				Log("UpdateTeams", ex);
				labelFixedTeams.Visible = false;
				labelTeams.Visible = false;
			}
		}

		/// <summary>
		/// Open a competition given on the command line
		/// </summary>
		public void OpenCompetition()
		{
			// Only the first command-line argument is used; an existing connection is closed
			// before the new file is loaded.
			if (Args == null || Args.Length == 0)
				return;

			if (db != null)
				db.CloseConnection();

			currentDatabasePath = Args[0];
			if (LoadRace())
			{
				//Place in recent files
				SetCurrentDatabaseFirstRecent();
			}
			else
				currentDatabasePath = "";
		}

		/// <summary>
		/// Loads a race from a database given in currency databasePath
		/// </summary>
		///  <returns>True if race it load otherwise false</returns>
		private bool LoadRace()
		{
			// Every failure path returns false, and callers then clear currentDatabasePath. The
			// order matters: revision check, competition record, day count, tab layout, repair,
			// grid binding, labels and counts.
			this.Cursor = Cursors.WaitCursor;

			db = new CompetitionDatabase(currentDatabasePath);
			Log("Open " + currentDatabasePath);

			//Check database version
			int dbRevision = db.getDatabaseRevision();
			// Revisions below 3 are rejected, revisions 3 to 13 are converted after a notice, and
			// 14 or higher are used as is. For example, revision 10 is converted.
			if (dbRevision < 14)
			{
				if (dbRevision < 3)
				{
					Utilities.OkMessageBox(GetString("COMPETITION_IS_TOO_OLD.Text"), MessageBoxIcon.Exclamation);
					db = null;
					return false;
				}

				//Convert it to newest version
				Utilities.OkMessageBox(GetString("COMPETITION_UPDATE_REQUIRED.Text"), MessageBoxIcon.Asterisk);
				try
				{
					db.convertDatabaseToNewestRevision(dbRevision);
				}
				catch (Exception ex)
				{
					ErrorHandler.Trace(ex);
					this.Cursor = Cursors.Default;
					db = null;
					Utilities.OkMessageBox(GetString("COMPETITION_DATABASE_CONVERSION_FAILED.Text"), MessageBoxIcon.Error);
					return false;
				}
			}

			Competition competition = null;
			try
			{
				competition = db.GetCompetition();
				Log("GetCompetition");
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                this.Cursor = Cursors.Default;
                db = null;
                
                Utilities.OkMessageBox(GetString("COMPETITION_OPEN_FAILED.Text"), MessageBoxIcon.Error);
                return false;
            }

			// Without a competition record nothing further is set up.
			if (competition == null)
			{
				this.Cursor = Cursors.Default;
				return false;
			}

			//Competition Days
			multiday = false;
			// Two or more days make the competition multiday, which loads the day combo and
			// switches the tabs to multiday mode.
			int dayCount = db.GetDayCount();
			if (dayCount > 1)
				multiday = true;
			EnableMultiday(dayCount);
			Log("EnableMultiday");

			SetCompetitionType(competition.CompetitionType);
			Log("SetCompetitionType");

			// A true result means repairs were made, so the user is told.
			if (db.RepairDatabase())
			{
				Utilities.OkMessageBox(GetString("DATABASE_REPAIRED.Text"), MessageBoxIcon.Asterisk);
			}

			//set up grids because of new database
			if (tabControlSettings.Enabled)
			{
				tabControlSettings.SelectedTab = tabPageCategory;
				controlPointsTabLoaded = false;
				courseTabLoaded = false;
				courseTabEnteredFirstTime = true;
				competitorTabEnteredFirstTime = true;
				TeamTabEnteredFirstTime = true;
			}

			// UI stays disabled while the grids are rebound to the new db, and is enabled again
			// once competition info is set.
			EnableRaceData(false, competition.CompetitionType);
			Log("EnableRaceData");

			try
			{
				categoryGrid.SetDatabase(db);
				controlAndPunchcodesGrid.SetDatabase(db);
				courseGrid.SetDatabase(db);
				// The control point grid is cleared first, with the same call SetGridDatabases
				// makes.
				controlpointsGrid.ClearGrid(false);
				controlpointsGrid.SetDatabase(db);
				competitorsGrid.SetDatabase(db);
				teamsGrid.SetDatabase(db);
				teamMembersGrid.SetDatabase(db);

				//Do not update database with CoursesFromCategories;
				categoryGrid.LoadGrid(true);
			}
			catch (Exception exception)
			{
				this.Cursor = Cursors.Default;
				ErrorHandler.ReportError(5, exception);
				return false;
			}

			SetCompetitionInfo(competition);
			Log("SetCompetitionInfo");

			EnableRaceData(true, competition.CompetitionType);
			Log("EnableRaceData");

			UpdateCourses();
			Log("UpdateCourses");
			UpdateCategories();
			Log("UpdateCategories");
			// Competition type 3 is the relay type, which is the only one that shows team counts.
			UpdateTeams(competition.CompetitionType == 3);
			Log("UpdateTeams");
			UpdateCompetitors();
			Log("UpdateCompetitors");
            ShowOrHidobriRioTab();
			Log("ShowOrHidobriRioTab");
			categoryGrid.SelectFirst();
			
			try
			{
				// Failures here are ignored, so they never stop a load that has otherwise
				// succeeded.
				db.RemoveWakeupSettings();
				Log("RemoveWakeupSettings");
			}
			catch { }

			this.Cursor = Cursors.Default;
			return true;
		}

		/// <summary>
		/// Enables, disables multiday stuff
		/// </summary>
		public void EnableMultiday(int dayCount)
		{
			// The day combo is filled only for multiday competitions; final categories are
			// disabled whenever there is more than one day.
			if (multiday)
				LoadDayCombo(dayCount);

			toolStripMenuItemFinalCategory.Enabled = !multiday;

			controlpointsTab.SetMultiday(multiday);
			coursesTab.SetMultiday(multiday);
			competitorsTab.SetMultiday(multiday, dayCount);
		}

		/// <summary>
		/// Enable,disable controls, checkboxes depending on competion type (race_type)
		/// </summary>
		/// <param name="competitionType"></param>
		public void SetCompetitionType(int competitionType)
		{
			//Competition type is team relay
			if (competitionType == 3)
			{
				//Move team here and remove competitor
				if (tabControlSettings.TabPages.Contains(tabPageCompetitors))
					tabControlSettings.TabPages.Remove(tabPageCompetitors);
				if (!tabControlSettings.TabPages.Contains(tabPageTeams))
					tabControlSettings.TabPages.Insert(3, tabPageTeams);
			}

			//Competition when it is not relay
			else
			{
				if (!tabControlSettings.TabPages.Contains(tabPageCompetitors))
					tabControlSettings.TabPages.Insert(3, tabPageCompetitors);
				if (tabControlSettings.TabPages.Contains(tabPageTeams))
					tabControlSettings.TabPages.Remove(tabPageTeams);
				toolStripMenuItemPlanStarttimes.Enabled = true;
			}

			categoriesTab.SetCompetitionType(competitionType);
			printsTab.SetCompetitionType(competitionType);
		}

		/// <summary>
		/// Loads day selection combobox with days of the competition
		/// </summary>
		public void LoadDayCombo(int dayCount)
		{
			// competitionLoading is set before the items change and is not cleared here. Days are
			// numbered from 1, so a dayCount of 3 adds days 1, 2 and 3 and selects day 1.
			competitionLoading = true;
			comboBoxCompetitionDay.Items.Clear();
			for (int i = 1; i <= dayCount; i++)
			{
				Day day = Day.CreateDay(i, i, this);
				comboBoxCompetitionDay.Items.Add(day);
			}

			comboBoxCompetitionDay.Visible = true;
			comboBoxCompetitionDay.SelectedIndex = 0;
		}

		/// <summary>
		/// Show results tab if if results are defined
		/// </summary>
		public void ShowOrHidobriRioTab()
		{
			// The results tab is appended at the end when results exist and removed otherwise.
			// This needs an open db, and the Contains checks make repeated calls harmless.
			if (db.DayHasResults(null))
			{
				if (!tabControlSettings.TabPages.Contains(tabPagobriRio))
					tabControlSettings.TabPages.Add(tabPagobriRio);
			}
			else
			{
				if (tabControlSettings.TabPages.Contains(tabPagobriRio))
					tabControlSettings.TabPages.Remove(tabPagobriRio);
			}
		}

		#endregion

		#region Private

		/// <summary>
		/// Enables/disables group boxes race and categories depending on open competition
		/// </summary>
		private void EnableRaceData(bool enable, int competitionType)
		{
			// Toggles every race-related control together. Restore backup is enabled only while no
			// competition is open, the opposite of all the rest.
			buttonModify.Visible = enable;
			labelFixedRace.Enabled = enable;
			labelFixedDate.Enabled = enable;
			labelFixedOrganizer.Enabled = enable;
			labelFixedCompetitors.Enabled = enable;
			labelFixedTracks.Enabled = enable;
			labelFixedLocation.Enabled = enable;
			labelFixedCategories.Enabled = enable;
			EnableRaceInfo(enable);

			tabControlSettings.Enabled = enable;
			categoryGrid.Enabled = enable;
			toolStripMenuItemRaffle.Enabled = enable;
			toolStripMenuItemCheckCompetition.Enabled = enable;
			toolStripMenuItemFinalCategory.Enabled = enable;
			toolStripMenuItemPlanStarttimes.Enabled = enable;
			pictureBoxCategoryHelp.Visible = enable;
			toolStripMenuItemDoBackup.Enabled = enable;
			toolStripMenuItemRestoreBackup.Enabled = !enable;
			comboBoxCompetitionDay.Enabled = enable;

			// On enable, type 2 turns off final categories, and type 3 also turns off start-time
			// planning and the raffle. On disable, the team labels are hidden.
			if (enable)
			{
				if (competitionType == 2)
					toolStripMenuItemFinalCategory.Enabled = false;
				else if (competitionType == 3)
				{
					toolStripMenuItemPlanStarttimes.Enabled = false;
					toolStripMenuItemFinalCategory.Enabled = false;
					toolStripMenuItemRaffle.Enabled = false;
				}
			}
			else
			{
				labelTeams.Visible = false;
				labelFixedTeams.Visible = false;
			}
		}

		/// <summary>
		/// Clears text in labels
		/// </summary>
		private void ClearRacedata()
		{
			// Besides clearing labels, this turns the results client off and leaves the day combo
			// hidden, holding only the database's current day.
			labelRace.Text = "";
			labelDate.Text = "";
			labelOrganizer.Text = "";
			labelCompetitors.Text = "";
			labelTracks.Text = "";
			labelLocation.Text = "";
			labelCategories.Text = "";
			labelCompetitionFilePath.Text = "";
			labelTeams.Text = "";

			resultsControl.TurnClientOff(true, true);

			comboBoxCompetitionDay.Items.Clear();
			comboBoxCompetitionDay.Items.Add(CompetitionDatabase.CurrentCompetitionDay);
			comboBoxCompetitionDay.Visible = false;
		}

		/// <summary>
		/// set competition info in status bar and tab page
		/// </summary>
		/// <param name="competition"></param>
		/// <returns></returns>
		private bool SetCompetitionInfo(Competition competition)
		{
			//possibly initially not to be sent
			if (competition == null)
			{
				// LoadRace passes the record it already read; ButtonModifyClick passes null so
				// edits are reread. False is returned only when that reread throws.
				try
				{
					competition = db.GetCompetition();
				}
				catch (Exception ex)
				{
					ErrorHandler.Trace(ex);
					return false;
				}
			}

			labelDate.Text = competition.CompetitionDate.ToShortDateString();
			labelOrganizer.Text = competition.Organizer;
			labelRace.Text = competition.Name;
			labelLocation.Text = competition.Place;
			labelCompetitionFilePath.Text = currentDatabasePath;

			return true;
		}

		/// <summary>
		/// clears grids because of new db
		/// </summary>
		private void ClearGrids()
		{
			// Clears the five main grids and resets the lazy-load flags so each tab reloads on its
			// next visit.
			categoryGrid.ClearGrid(true);
			courseGrid.ClearGrid(true);
			controlAndPunchcodesGrid.ClearGrid(true);
			controlpointsGrid.ClearGrid(true);
			competitorsGrid.ClearGrid(true);

			controlPointsTabLoaded = false;
			courseTabLoaded = false;
			courseTabEnteredFirstTime = true;
			competitorTabEnteredFirstTime = true;
			TeamTabEnteredFirstTime = true;
			controlAndPunchcodesGrid.ControlcodesModified = false;
		}

		/// <summary>
		/// sets up all databases 
		/// </summary>
		/// <param name="db"></param>
		private void SetGridDatabases(CompetitionDatabase db)
		{
			// Binds the category, control code, course, control point and competitor grids to the
			// form's current db, clearing the control point grid first as LoadRace does.
			categoryGrid.SetDatabase(this.db);
			controlAndPunchcodesGrid.SetDatabase(this.db);
			courseGrid.SetDatabase(this.db);
			controlpointsGrid.ClearGrid(false);
			controlpointsGrid.SetDatabase(this.db);
			competitorsGrid.SetDatabase(this.db);
		}

		/// <summary>
		/// Close database connection 
		/// </summary>
		private void CloseCompetition()
		{
			// Tears down in order: category creation and its temp tables are shut before the
			// connection is released, and the path is cleared first. Grids, labels and flags are
			// reset, db is closed and nulled, and the UI is disabled, which re-enables restore
			// backup.
			this.Cursor = Cursors.WaitCursor;

			multiday = false;		// Stop categoryGrid cell Changed for multidays competitions

			//Shutdown category creation, remove temp tables
			categoriesTab.Close();
			updatobriRioTabDay = true;
			updateCategories = true;

			//signal that no database should be accessed
			currentDatabasePath = "";

			courseGrid.ClearGrid(true);
			controlAndPunchcodesGrid.ClearGrid(true);
			controlpointsGrid.ClearGrid(true);
			competitorsGrid.ClearGrid(true);

			ClearRacedata();
			controlPointsTabLoaded = false;
			courseTabLoaded = false;
			courseTabEnteredFirstTime = true;
			competitorTabEnteredFirstTime = true;
			TeamTabEnteredFirstTime = true;
			controlAndPunchcodesGrid.ControlcodesModified = false;

			//Release database
			if (db != null)
				db.CloseConnection();
			db = null;

			EnableRaceData(false, 0);
			printsTab.CloseCompetition();
			liveTab.CloseLiveTab();

			tabControlSettings.SelectedTab = tabPageCategory;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// ButtonModifyClick: Shows the competition settings dialog and refreshes
		/// the competition info if data was modified
		/// </summary>
		private void ButtonModifyClick(object sender, System.EventArgs e)
		{
			NewRaceForm form = null;
			try
			{
				// Construction failures are reported and the dialog is not shown; labels refresh
				// only when the dialog returns OK and reports changed data.
				form = new NewRaceForm(true, currentDatabasePath, langHandler, languageCode, userRightsLevel);
				langHandler.ChangeLanguage(form, languageCode);
			}
            catch (Exception exception)
			{
				ErrorHandler.ReportError(6, exception);
				return;
			}

			if (form.ShowDialog() == DialogResult.OK)
			{
				if (form.DataWasModified)
					SetCompetitionInfo(null);
			}
		}

		#region Recent files

		/// <summary>
		/// Removes the recent files entry from the file menu and clears its items
		/// </summary>
		private void RemoveRecentFiles()
		{
			// The recent-files submenu sits at index 4 of the File menu with its separator at 5.
			// After the first RemoveAt(4) the separator shifts to index 4, so the same index
			// removes it too. This happens only when the submenu is present.
			if (toolStripMenuItemFile.DropDownItems[4] == toolStripMenuItemRecentFiles)
			{
				toolStripMenuItemFile.DropDownItems.RemoveAt(4);
				//Separator
				toolStripMenuItemFile.DropDownItems.RemoveAt(4);
			}
			toolStripMenuItemRecentFiles.DropDownItems.Clear();
		}

		/// <summary>
		/// Loads recent files from settings
		/// </summary>
		private void LoadRecentFiles()
		{
			try
			{
				Settings settings = new Settings();
				Section section = settings.GetSection("recentFiles");

				//Remove recent files if we fail
				RemoveRecentFiles();

				// Reads recentFile1 to recentFile4 and stops at the first empty entry, so entries
				// after a gap are not shown. The submenu and its separator are inserted only when
				// recentFile1 has a value.
				for (int i = 1; i < 5; i++)
				{
					string name = string.Format("recentFile{0}", i);
					string value = section.GetEntryValue(name, "");
					if (value == "")
						break;

					if (i == 1)
					{
						toolStripMenuItemFile.DropDownItems.Insert(4, toolStripMenuItemRecentFiles);
						ToolStripSeparator separator = new ToolStripSeparator();
						toolStripMenuItemFile.DropDownItems.Insert(5, separator);
					}
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Text = value;
					if(icons != null)
						item.Image = icons.Images[0];
					item.Click += new EventHandler(MenuItemRecentfileClick);
					toolStripMenuItemRecentFiles.DropDownItems.Add(item);
				}

			}
			catch(Exception ex)
			{
				ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}

		}

		/// <summary>
		/// Removes one of the recent files and updates menues
		/// </summary>
		/// <param name="index"></param>
		private void RemoveRecentFile(int index)
		{
			// Index is zero-based. Later entries shift up one place and recentFile4 is blanked;
			// for index 1 on A,B,C,D the result is A,C,D and an empty fourth entry. Other index
			// values change nothing, and the menu is rebuilt in every case.
			try
			{
				Settings settings = new Settings();
				Section section = settings.GetSection("recentFiles");

				string firstValue = section.GetEntryValue("recentFile1", "");
				string secondValue = section.GetEntryValue("recentFile2", "");
				string thirdValue = section.GetEntryValue("recentFile3", "");
				string fourthValue = section.GetEntryValue("recentFile4", "");
				if (index == 0)
				{
					section.SetEntryValue("recentFile1", secondValue);
					section.SetEntryValue("recentFile2", thirdValue);
					section.SetEntryValue("recentFile3", fourthValue);
					section.SetEntryValue("recentFile4", "");
				}
				else if (index == 1)
				{
					section.SetEntryValue("recentFile2", thirdValue);
					section.SetEntryValue("recentFile3", fourthValue);
					section.SetEntryValue("recentFile4", "");
				}
				else if (index == 2)
				{
					section.SetEntryValue("recentFile3", fourthValue);
					section.SetEntryValue("recentFile4", "");
				}
				else if (index == 3)
				{
					section.SetEntryValue("recentFile4", "");
				}

				LoadRecentFiles();
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}
		}

		/// <summary>
		/// Placed current database in the top of the recent files list
		/// </summary>
		private void SetCurrentDatabaseFirstRecent()
		{
			// The path is first written on top with the others pushed down, dropping the fourth.
			// If the path was already listed (ignoring case), slots 2 to 4 are rewritten so the
			// old copy disappears and the rest keep their order. A,B,C,D opening C becomes
			// C,A,B,D; opening a new E gives E,A,B,C.
			try
			{
				Settings settings = new Settings();
				Section section = settings.GetSection("recentFiles");
			
				string firstValue = section.GetEntryValue("recentFile1", "");
				string secondValue = section.GetEntryValue("recentFile2", "");
				string thirdValue = section.GetEntryValue("recentFile3", "");
				string fourthValue = section.GetEntryValue("recentFile4", "");
			
				section.SetEntryValue("recentFile1", currentDatabasePath);
				section.SetEntryValue("recentFile2", firstValue);
				section.SetEntryValue("recentFile3", secondValue);
				section.SetEntryValue("recentFile4", thirdValue);

				if (firstValue.ToLower() == currentDatabasePath.ToLower())
				{
					section.SetEntryValue("recentFile2", secondValue);
					section.SetEntryValue("recentFile3", thirdValue);
					section.SetEntryValue("recentFile4", fourthValue);
				}
				else if (secondValue.ToLower() == currentDatabasePath.ToLower())
				{
					section.SetEntryValue("recentFile2", firstValue);
					section.SetEntryValue("recentFile3", thirdValue);
					section.SetEntryValue("recentFile4", fourthValue);
				}
				else if (thirdValue.ToLower() == currentDatabasePath.ToLower())
				{
					section.SetEntryValue("recentFile2", firstValue);
					section.SetEntryValue("recentFile3", secondValue);
					section.SetEntryValue("recentFile4", fourthValue);
				}
				else if (fourthValue.ToLower() == currentDatabasePath.ToLower())
				{
					section.SetEntryValue("recentFile2", firstValue);
					section.SetEntryValue("recentFile3", secondValue);
					section.SetEntryValue("recentFile4", thirdValue);
				}

				LoadRecentFiles();
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}
		}
		#endregion

		#region Data in Categories
		/// <summary>
		/// Category buttons pass straight to the categories tab helper, which does the work against
		/// the open database.
		/// </summary>
		private void buttonCopyCategoriesToDays_Click(object sender, System.EventArgs e)
		{
			categoriesTab.CopySelectedToOtherDays();
		}

		private void ButtonAddCategoryClick(object sender, System.EventArgs e)
		{
			categoriesTab.AddCategory();
		}

		private void ButtonAddSubcategoryClick(object sender, System.EventArgs e)
		{
			categoriesTab.AddSubcategory();
		}

		private void ButtonRemoveCategoryClick(object sender, System.EventArgs e)
		{
			categoriesTab.RemoveCategory();
		}

		private void ButtonCategoryUpClick(object sender, System.EventArgs e)
		{
			categoriesTab.CategoryUp();
		}

		private void ButtonCategoryDownClick(object sender, System.EventArgs e)
		{
			categoriesTab.CategoryDown();
		}

		private void buttonModifyNumbers_Click(object sender, System.EventArgs e)
		{
		}

		private void ButtonImportCategoriesClick(object sender, System.EventArgs e)
		{
			categoriesTab.ImportCategories();
		}

		#endregion
		#region Control codes
		/// <summary>
		/// Control code buttons pass straight to the control points tab helper.
		/// </summary>
		private void buttonCopyControlcodesToDays_Click(object sender, System.EventArgs e)
		{
			controlpointsTab.CopyControlpointsToDays();
		}

		private void ButtonRemoveControlCodeClick(object sender, System.EventArgs e)
		{
			controlpointsTab.RemoveControlcode();
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			controlpointsTab.Import();
		}
		#endregion

		#region Data in Courses
		/// <summary>
		/// Course buttons pass straight to the courses tab helper.
		/// </summary>
		private void buttonCopyCourseToDays_Click(object sender, System.EventArgs e)
		{
			coursesTab.CopySelectedToOtherDays();
		}

		private void buttonImportCourses_Click(object sender, System.EventArgs e)
		{
			coursesTab.ImportCourses();
		}

		private void ButtonAddCourseClick(object sender, System.EventArgs e)
		{
			coursesTab.AddCourse();
		}

		private void ButtonRemoveCourseClick(object sender, System.EventArgs e)
		{
			coursesTab.RemoveCourse();
		}

		private void ButtonAddControlpointToCourseClick(object sender, System.EventArgs e)
		{
			coursesTab.AddControlpointToCourse();
		}

		#endregion

		#endregion

	}
}
