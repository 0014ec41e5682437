/*
 * Handles the main window's menu commands and the lifecycle of an open competition database:
 * opening it, upgrading older revisions, binding the grids and tabs to it, and tearing it down
 * again. LoadRace is the central path. OpenCompetition and backup restore first set
 * currentDatabasePath and then call it, and on success SetCurrentDatabaseFirstRecent rewrites the
 * four-slot recent-files list kept in the "recentFiles" settings section. CloseCompetition, which
 * LoadRace calls first, clears grids, labels and tab flags so the next database starts from a
 * clean form. Backup and restore copy .edb files to and from the configured backup folder and can
 * replay a companion .log or .err file into the restored database.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using Day = ObriRio.DataAccessLayer.Day;
using ObriRio.UtilityClasses;
using ObriRio.ResultClient;
using ObriRio.SettingsHandler;
using ObriRio.LanguageHandling;
using ObriRio.UserRightsHandler;
using ObriRio.CommunicationServer;
using log4net;
using Microsoft.VisualBasic;
using ObriRio.PluginInterfaces;
using ObriRio.EmitReader;
using ObriRio.LiveManager;
using ObriRio.PrintingEngine;
using ObriRio.WpfControls.Localization;

namespace ObriRio.PreRaceClient
{
	#region MainForm

	public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ILocalizationProvider, IThreading		
	{
		#region ToolStripMenuItems
        /// <summary>
        /// Does nothing unless the current day already has results. The last constructor argument
        /// is true when IsValidSingleDayLicense returns false for the current rights level.
        /// </summary>
        private void toolStripMenuItemFinalCategory_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (db.CurrentDayHasResults() == false)
					return;
				FinalCategoryCreationForm frm = new FinalCategoryCreationForm(db, langHandler,languageCode, !UserRights.IsValidSingleDayLicense(userRightsLevel));
				langHandler.ChangeLanguage(frm, languageCode);
				frm.ShowDialog();
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(129, ex);
			}
		}
	
		private void toolStripMenuItemRunnerRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				RunnerRegisterForm frm = new RunnerRegisterForm(langHandler, languageCode, !UserRights.IsValidSingleDayLicense(userRightsLevel));
				langHandler.ChangeLanguage(frm, languageCode);
				frm.ShowDialog();
				// After the register dialog closes, the licence database is rebuilt. Club lists
				// are refreshed at once if the competitors tab is showing. If it is not showing,
				// updateClubs is set only when competitorTabEnteredFirstTime is false, meaning the
				// tab has already been visited.
				CreateLicenseDatabase();
				if (tabControlSettings.SelectedTab == tabPageCompetitors)
				{
					LoadClubsToFilter();
					competitorsGrid.UpdateClubs();
				}
				else if (competitorTabEnteredFirstTime == false)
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
				BackupSettingsForm frm = new BackupSettingsForm();
				langHandler.ChangeLanguage(frm, languageCode);
				// The backup folder shown on the competition tab is refreshed only when the dialog
				// ends with OK.
				if (frm.ShowDialog() == DialogResult.OK)
					competitionTab.UpdateBackupFolder();
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(131, ex);
			}
		}

		/// <summary>
		/// Lists the *.edb files in the backup folder for the user to pick from. If the folder is
		/// missing or holds no such file, the backup settings dialog is shown instead.
		/// </summary>
		private void toolStripMenuItemRestoreBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				string backupFolder = DatabaseBackupSettings.GetBackupFolder();
				// The separator is needed because every path below is built by plain string
				// concatenation, for example backupFolder + frm.SelectedItem.
				if (!backupFolder.EndsWith("\\"))
					backupFolder += "\\";
				if (Directory.Exists(backupFolder))
				{
					string[] backupFiles = Directory.GetFiles(backupFolder, "*.edb");
					if (backupFiles == null || backupFiles.Length < 1)
					{
						BackupSettingsForm frm = new BackupSettingsForm();
						langHandler.ChangeLanguage(frm, languageCode);
						if (frm.ShowDialog() == DialogResult.OK)
							competitionTab.UpdateBackupFolder();
					}
					else
					{
						List<string> fileNames = new List<string>();
						foreach (string fileName in backupFiles)
							fileNames.Add(Path.GetFileName(fileName));
						ListSelectionForm frm = new ListSelectionForm(fileNames.ToArray(), GetString("SELECT_RESTORE_FILE.Text"));
						langHandler.ChangeLanguage(frm, languageCode);
						if (frm.ShowDialog() == DialogResult.OK)
						{
							string sourceFile = backupFolder + frm.SelectedItem;
							FolderBrowserDialog dlg = new FolderBrowserDialog();
							dlg.Description = GetString("RESTORE_FOLDER.Text");
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								string destinationPath = dlg.SelectedPath;
								if (!destinationPath.EndsWith("\\"))
									destinationPath += "\\";
								// Companion files share the backup's base name. For
								// "race_backup.edb" the log is "race_backup.log", the error file
								// is "race_backup.err", and the restored database becomes
								// "race.edb" in the chosen folder. A name without "_backup.edb" is
								// copied under its own name.
								string backupLogFile = backupFolder + frm.SelectedItem.Replace(".edb", ".log");
								string backupErrFile = backupLogFile.Replace(".log", ".err");
								destinationPath += frm.SelectedItem.Replace("_backup.edb", ".edb");
								// An existing file at the destination is overwritten only after
								// the user answers Yes. No aborts the whole restore.
								if (File.Exists(destinationPath) && Utilities.MessageBox(string.Format(GetString("RESTORE_FILE_EXISTS.Text"), destinationPath), 
									MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
								{
									return;
								}
								File.Copy(sourceFile, destinationPath, true);
								// LoadRace opens whatever path this field holds, so it must be set
								// before the call. It is reset to empty when loading fails.
								currentDatabasePath = destinationPath;
								if (LoadRace())
									SetCurrentDatabaseFirstRecent();
								else
									currentDatabasePath = "";
								// A .log file next to the backup takes precedence. If only the
								// .err file exists, the user is told the backup had failed and
								// that file is replayed instead.
								if (File.Exists(backupLogFile))
									RestoreBackupLogEvents(backupLogFile);
								else if (File.Exists(backupErrFile))
								{
									Utilities.OkMessageBox(GetString("BACKUP_HAS_FAILED.Text"), MessageBoxIcon.Information);
									RestoreBackupLogEvents(backupErrFile);
								}
							}
						}
					}
				}
				else
				{
					BackupSettingsForm frm = new BackupSettingsForm();
					langHandler.ChangeLanguage(frm, languageCode);
					if (frm.ShowDialog() == DialogResult.OK)
						competitionTab.UpdateBackupFolder();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(133, ex);
			}
		}

		/// <summary>
		/// Progress window that exists only while RestoreBackupLogEvents runs. It is null at all
		/// other times, and the progress callback checks for that.
		/// </summary>

		/// <summary>
		/// Callback handed to executeBatchFile. Each call advances the bar by the step size set in
		/// RestoreBackupLogEvents, which is 1.
		/// </summary>
		private void eventExecuteBackupLogProgress()
		{
			if (backupLogProgressForm != null)
				backupLogProgressForm.stepProgress();
		}
		
		/// <summary>
		/// First counts the lines of the file to size the progress bar; for example, a 250-line
		/// file gives range 0 to 250 with step 1. A read error keeps the count reached so far. With
		/// a count of zero nothing is replayed, but index maintenance and the results-tab check
		/// still run.
		/// </summary>
		private void RestoreBackupLogEvents(string logFile)
		{
			int eventCount = 0;
			StreamReader sr = null;
			try
			{
				// Encoding.Default is the system ANSI code page on .NET Framework, so the file is
				// read in that encoding.
				sr = new StreamReader(logFile, System.Text.Encoding.Default);
				while (sr.ReadLine() != null)
					eventCount++;
				sr.Close();
			}
			catch
			{
				try
				{
					if (sr != null)
						sr.Close();
				}
				catch { }
			}
			try
			{
				if (eventCount > 0)
				{
					backupLogProgressForm = new LoadingForm();
					backupLogProgressForm.setCaption(GetString("READING_COMPETITION_EVENTS.Text"));
					backupLogProgressForm.setStep(1);
					if (eventCount > 0)
						backupLogProgressForm.setRange(0, eventCount);
					else
						backupLogProgressForm.setRange(0, 100);
					backupLogProgressForm.Show();
					db.executeBatchFile(logFile, true, new DataAccessLayer.Database.EventBatchExecutionProgress(eventExecuteBackupLogProgress));
				}
				// Runs after a replay and also when nothing was replayed. ShowOrHidobriRioTab
				// then adds or removes the results tab depending on whether the day now has
				// results.
				db.executeIndexMaintenance();
				ShowOrHidobriRioTab();
			}
			catch (Exception ex)
			{
				// On failure the progress form is closed and the field cleared before the error is
				// reported, so any later callback sees null.
				try
				{
					if (backupLogProgressForm != null)
						backupLogProgressForm.Close();
					backupLogProgressForm = null;
				}
				catch {	}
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
		/// Copies the open database into the backup folder under a time-stamped name. If the folder
		/// does not exist, the backup settings dialog is opened instead.
		/// </summary>
		private void toolStripMenuItemDoBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				string path = DatabaseBackupSettings.GetBackupFolder();
				if (Directory.Exists(path))
				{
					string backupPath = path;
					if (!backupPath.EndsWith("\\"))
						backupPath += "\\";
					backupPath += Path.GetFileNameWithoutExtension(currentDatabasePath);
					DateTime now = DateTime.Now;
					// Builds "_" + year + zero-padded month and day + "_" + hour + zero-padded
					// minute and second. The hour has no padding, so 9:05:07 gives the time part
					// "90507" while 19:05:07 gives "190507".
					backupPath += string.Format("_{0}{1:00}{2:00}_{3}{4:00}{5:00}.edb", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
					try
					{
						// Overwrites a file of the same name. A failed copy shows a message to the
						// user instead of going to the general error report.
						File.Copy(currentDatabasePath, backupPath, true);
					}
					catch
					{
						Utilities.OkMessageBox(GetString("CANNOT_WRITE_TO_BACKUP_FOLDER.Text"), MessageBoxIcon.Information);
					}
				}
				else
				{
					BackupSettingsForm frm = new BackupSettingsForm();
					langHandler.ChangeLanguage(frm, languageCode);
					if (frm.ShowDialog() == DialogResult.OK)
						competitionTab.UpdateBackupFolder();
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(132, ex);
			}
		}

		private void toolStripMenuItemInstallLicense_Click(object sender, System.EventArgs e)
		{
			// The title is cut at "  " + the current owner before installing, because the suffix
			// to remove is the owner value as it stands now. The title is then rebuilt with
			// userRightsOwner as it is after CheckLicense, and the prints tab and results control
			// receive that same value.
			string orgText = Text.Substring(0, Text.IndexOf("  " + userRightsOwner));
			if (new UserRights().installLicenseFile())
			{
				CheckLicense(true);
				Text = orgText + "  " + userRightsOwner;
				if (printsTab != null)
					printsTab.UpdateUserRightsOwner(userRightsOwner);
				if (ResultsControl != null)
					ResultsControl.UpdateUserRightsOwner(userRightsOwner);
				ReadLicenseHash();
			}
		}
		
		private void ToolStripMenuItemObriRioProHelpClick(object sender, EventArgs e)
		{
			DoShowHelp("");			
		}

		private void ToolStripMenuItemAboutClick(object sender, EventArgs e)
		{
			Utilities.OkMessageBox(Utilities.GetAboutBoxText(), MessageBoxIcon.Information);
		}

		/// <summary>
		/// Zips the log files found under the application's startup folder together with those from
		/// the Firebird installation folder into the chosen .zip file. The wait cursor is reset on
		/// both the success path and the error path.
		/// </summary>
		private void toolStripMenuItemCollectLogs_Click(object sender, System.EventArgs e)
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "Zip (*.zip)|*.zip";
				dlg.CheckPathExists = true;
				dlg.OverwritePrompt = true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;
					// The provider is created only to look up the database engine's installation
					// path.
					string dbInstallationFolder = new FireBirdProvider(null, null).GetInstallationPath();
					LogsCollector.CollectLogFiles(Application.StartupPath, dlg.FileName, dbInstallationFolder);
					Cursor = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				ErrorHandler.ReportError(163, ex);
			}
		}
		#endregion //ToolStripMenuItems

		/// <summary>
		/// In a multi-day competition the label shows the current day's count against the total,
		/// for example "120 / 340". A single-day competition shows only the total. On error the
		/// exception is logged and the label shows an error marker.
		/// </summary>
		public void UpdateCompetitors()
		{
			try
			{
				int allCompetitors = db.AllPersonCount();
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.PersonCountOfCurrentDay(), allCompetitors);
					labelCompetitors.Text = text;
				}
				else
					labelCompetitors.Text = allCompetitors.ToString();
			}
			catch (Exception ex)
			{
				Log("UpdateCompetitors", ex);
				labelCompetitors.Text = "#error#";
			}
		}

		/// <summary>
		/// Same pattern as UpdateCompetitors, applied to courses.
		/// </summary>
		public void UpdateCourses()
		{
			try
			{
				int allCourses = db.AllCourseCount();
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.CourseCountOfCurrentDay(), allCourses);
					labelTracks.Text = text;
				}
				else
					labelTracks.Text = allCourses.ToString();
			}
			catch (Exception ex)
			{
				Log("UpdateCourses", ex);
				labelTracks.Text = "#Error#";
			}
		}

		public void UpdateCategories()
		{
			try
			{
				// Counts distinct category names across the whole table. A category "H21" defined
				// on three days therefore adds 1 to the total.
				int allCategories = db.GetCountBySql("SELECT COUNT(distinct(NAME)) FROM CATEGORY");
				if (multiday)
				{
					string text = string.Format("{0} / {1}", db.CategoryCountOfCurrentDay(), allCategories);
					labelCategories.Text = text;
				}
				else
					labelCategories.Text = allCategories.ToString();
			}
			catch (Exception ex)
			{
				Log("UpdateCategories", ex);
				labelCategories.Text = "#Error#";
			}
		}

		/// <summary>
		/// The team labels are shown only when relay is true; LoadRace passes true for competition
		/// type 3. The labels are hidden otherwise and also on error.
		/// </summary>
		public void UpdateTeams(bool relay)
		{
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
		/// Opens the path in the first entry of Args. Does nothing when Args is null or empty, and
		/// closes any open connection first.
		/// </summary>
		public void OpenCompetition()
		{
			if (Args == null || Args.Length == 0)
				return;
			if (db != null)
				db.CloseConnection();
			currentDatabasePath = Args[0];
			if (LoadRace())
			{
				SetCurrentDatabaseFirstRecent();
			}
			else
				currentDatabasePath = "";
		}

		/// <summary>
		/// Returns false in four cases. The database revision is below 3, conversion fails, opening
		/// or reading throws, or GetCompetition returns null. In every case except the null
		/// competition, db is left null. On success the grids, labels, tabs and counters are all
		/// bound to the new database.
		/// </summary>
		private bool LoadRace()
		{
			Cursor = Cursors.WaitCursor;
			Competition competition = null;
			int dayCount;

			try
			{
				// CloseCompetition empties currentDatabasePath, so the path is saved beforehand
				// and restored after the call.
				string currentPath = currentDatabasePath;
				CloseCompetition();
				currentDatabasePath = currentPath;
				db = new CompetitionDatabase(currentDatabasePath);
				Log("Open " + currentDatabasePath);
				int databaseRevision = db.getDatabaseRevision();
				// Revision 2 is refused. Revision 10 is converted after informing the user.
				// Revision 14 or higher opens unchanged.
				if (databaseRevision < 14)
				{
					if (databaseRevision < 3)
					{
						Utilities.OkMessageBox(GetString("COMPETITION_IS_TOO_OLD.Text"), MessageBoxIcon.Warning);
						db = null;
						return false;
					}
					Utilities.OkMessageBox(GetString("COMPETITION_UPDATE_REQUIRED.Text"), MessageBoxIcon.Information);
					try
					{
						db.convertDatabaseToNewestRevision(databaseRevision);
					}
					catch (Exception ex)
					{
						ErrorHandler.Trace(ex);
						Cursor = Cursors.Default;
						db = null;
						Utilities.OkMessageBox(GetString("COMPETITION_DATABASE_CONVERSION_FAILED.Text"), MessageBoxIcon.Error);
						return false;
					}
				}

				competition = db.GetCompetition();
				
				Log("GetCompetition");
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
				Cursor = Cursors.Default;
				db = null;
				Utilities.OkMessageBox(GetString("COMPETITION_OPEN_FAILED.Text"), MessageBoxIcon.Error);
				return false;
			}
			if (competition == null)
			{
				Cursor = Cursors.Default;
				return false;
			}
			multiday = false;
			dayCount = db.GetDayCount();
			// A day count of 1 leaves the competition single-day. A count of 3 sets multiday and
			// fills the day combo with three days.
			if (dayCount > 1)
				multiday = true;
			EnableMultiday(dayCount);
			Log("EnableMultiday");
			SetCompetitionType(competition.CompetitionType);
			Log("SetCompetitionType");
			// The user is told about the repair only when RepairDatabase returns true.
			if (db.RepairDatabase())
				Utilities.OkMessageBox(GetString("DATABASE_REPAIRED.Text"), MessageBoxIcon.Information);
			
			// Reselects the category tab and resets the load and first-entry flags, so the course,
			// control-point, competitor and team tabs count as not yet loaded for the new
			// database.
			if (tabControlSettings.Enabled)
			{
				tabControlSettings.SelectedTab = tabPageCategory;
				controlPointsTabLoaded = false;
				courseTabLoaded = false;

				courseTabEnteredFirstTime = true;
				competitorTabEnteredFirstTime = true;
				TeamTabEnteredFirstTime = true;
			}

			// Race data stays disabled while the grids are bound. If binding fails, the method
			// returns false with the UI still disabled; it is enabled only after the competition
			// info is set.
			EnableRaceData(false, competition.CompetitionType);
			Log("EnableRaceData");
			try
			{
				categoryGrid.SetDatabase(db);
				controlAndPunchcodesGrid.SetDatabase(db);
				courseGrid.SetDatabase(db);
				controlpointsGrid.ClearGrid(false);
				controlpointsGrid.SetDatabase(db);
				competitorsGrid.SetDatabase(db);
				teamsGrid.SetDatabase(db);
				teamMembersGrid.SetDatabase(db);			
                categoryGrid.LoadGrid(true);
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				ErrorHandler.ReportError(5, ex);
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
			UpdateTeams(competition.CompetitionType == 3);
			Log("UpdateTeams");
			UpdateCompetitors();
			Log("UpdateCompetitors");
			ShowOrHidobriRioTab();
			Log("ShowOrHidobriRioTab");
			ShowOrHideLiveTab();
			Log("ShowOrHideLiveTab");
			categoryGrid.SelectFirst();
			// A failure here is ignored, and the competition still counts as loaded.
			try
			{
				db.RemoveWakeupSettings();
				Log("RemoveWakeupSettings");
			}
			catch { }
			Cursor = Cursors.Default;
			return true;
		}

		/// <summary>
		/// Fills the day combo only for multi-day competitions. The final-category menu item is
		/// enabled only when the competition is single-day.
		/// </summary>
		public void EnableMultiday(int dayCount)
		{
			if (multiday)
				LoadDayCombo(dayCount);
			toolStripMenuItemFinalCategory.Enabled = !multiday;
			controlpointsTab.SetMultiday(multiday);
			coursesTab.SetMultiday(multiday);
			competitorsTab.SetMultiday(multiday, dayCount);
		}

		/// <summary>
		/// Type 3 swaps the competitors tab for the teams tab at position 3, and any other type
		/// reverses the swap. Start-time planning is enabled only on the non-3 branch.
		/// </summary>
		public void SetCompetitionType(int competitionType)
		{
			if (competitionType == 3)
			{
				if (tabControlSettings.TabPages.Contains(tabPageCompetitors))
					tabControlSettings.TabPages.Remove(tabPageCompetitors);
				if (!tabControlSettings.TabPages.Contains(tabPageTeams))
					tabControlSettings.TabPages.Insert(3, tabPageTeams);
			}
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
		/// Adds one entry per day from 1 to dayCount and selects day 1. competitionLoading is set
		/// before SelectedIndex is assigned, which raises the combo's selection change, and it is
		/// not cleared here.
		/// </summary>
		public void LoadDayCombo(int dayCount)
		{
			competitionLoading = true;
			comboBoxCompetitionDay.Items.Clear();
			for (int day = 1; day <= dayCount; ++day)
				comboBoxCompetitionDay.Items.Add(Day.CreateDay(day, day, this));
			comboBoxCompetitionDay.Visible = true;
			comboBoxCompetitionDay.SelectedIndex = 0;
		}

		/// <summary>
		/// The results tab is inserted at index 6 when the live tab is present and appended
		/// otherwise. It is removed when the day has no results.
		/// </summary>
		public void ShowOrHidobriRioTab()
		{
			if (db.DayHasResults(null))
			{
				if (!tabControlSettings.TabPages.Contains(tabPagobriRio))
				{
					if (tabControlSettings.Contains(tabPageLive))
						tabControlSettings.TabPages.Insert(6, tabPagobriRio);
					else
						tabControlSettings.TabPages.Add(tabPagobriRio);
				}
			}
			else if (tabControlSettings.TabPages.Contains(tabPagobriRio))
					tabControlSettings.TabPages.Remove(tabPagobriRio);
		}
		/// <summary>
		/// The live tab is shown only for competition types 1 and 2. With no database open the type
		/// counts as 0, so the tab is removed.
		/// </summary>
		private void ShowOrHideLiveTab()
		{
			bool enableLive = false;
			int competitionType = db != null ? db.GetCompetition().CompetitionType : 0;

			if (competitionType == 1 || competitionType == 2 )
				enableLive = true;

			if (enableLive)
			{
				if (!tabControlSettings.TabPages.Contains(tabPageLive))
					tabControlSettings.TabPages.Add(tabPageLive);
			}
			else if (tabControlSettings.TabPages.Contains(tabPageLive))
				tabControlSettings.TabPages.Remove(tabPageLive);
		}

		/// <summary>
		/// The restore-backup menu item is enabled exactly when race data is disabled, so a restore
		/// is only offered while no competition is open. When enabling, type 2 turns off final
		/// categories, and type 3 also turns off start-time planning and the raffle.
		/// </summary>
		private void EnableRaceData(bool enable, int competitionType)
		{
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
			buttonRaffle.Enabled = enable;
			toolStripMenuItemCheckCompetition.Enabled = enable;
			toolStripMenuItemFinalCategory.Enabled = enable;
			toolStripMenuItemPlanStarttimes.Enabled = enable;
			pictureBoxCategoryHelp.Visible = enable;
			toolStripMenuItemDoBackup.Enabled = enable;
			toolStripMenuItemRestoreBackup.Enabled = !enable;
			comboBoxCompetitionDay.Enabled = enable;
			if(enable)
			{
				if (competitionType == 2)
					toolStripMenuItemFinalCategory.Enabled = false;
				else if (competitionType == 3)
				{
					toolStripMenuItemPlanStarttimes.Enabled = false;
					toolStripMenuItemFinalCategory.Enabled = false;
					toolStripMenuItemRaffle.Enabled = false;
					buttonRaffle.Enabled = false;
				}
			}
			else
			{
				labelTeams.Visible = false;
				labelFixedTeams.Visible = false;
			}
		}

		/// <summary>
		/// Empties every race label and turns the results client off. The day combo is reset to the
		/// single item Database.CurrentCompetitionDay and hidden.
		/// </summary>
		private void ClearRacedata()
		{
			labelRace.Text = "";
			labelDate.Text = "";
			labelOrganizer.Text = "";
			labelCompetitors.Text = "";
			labelTracks.Text = "";
			labelLocation.Text = "";
			labelCategories.Text = "";
			labelCompetitionFilePath.Text = "";
			labelTeams.Text = "";
			ResultsControl.TurnClientOff(true, true);
			comboBoxCompetitionDay.Items.Clear();
			comboBoxCompetitionDay.Items.Add(Database.CurrentCompetitionDay);
			comboBoxCompetitionDay.Visible = false;
		}

		/// <summary>
		/// A null argument makes the method reread the competition from db. It returns false only
		/// when that read throws, and in that case the labels are left unchanged.
		/// </summary>
		private bool SetCompetitionInfo(Competition competition)
		{
			if (competition == null)
			{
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
		/// Clears the grids and resets the same tab flags that CloseCompetition resets, without
		/// closing the database.
		/// </summary>
		private void ClearGrids()
		{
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
		/// Binds five grids to the db field. The control-points grid is cleared with
		/// ClearGrid(false) before it is rebound.
		/// </summary>
		private void SetGridDatabases(CompetitionDatabase db)
		{
			categoryGrid.SetDatabase(this.db);
			controlAndPunchcodesGrid.SetDatabase(this.db);
			courseGrid.SetDatabase(this.db);
			controlpointsGrid.ClearGrid(false);
			controlpointsGrid.SetDatabase(this.db);
			competitorsGrid.SetDatabase(this.db);
		}

		/// <summary>
		/// Does nothing when no database is open. Otherwise it clears grids, labels and flags,
		/// closes the connection, sets db to null, disables race data, and returns the selection to
		/// the category tab. The caller's cursor is restored at the end.
		/// </summary>
		private void CloseCompetition()
		{
			if (db == null)
				return;
			Cursor currentCursor = Cursor;
			Cursor = Cursors.WaitCursor;
			multiday = false;
			categoriesTab.Close();
			updatobriRioTabDay = true;
			updateCategories = true;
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
			if (db != null)
				db.CloseConnection();
			db = null;
			EnableRaceData(false, 0);
			printsTab.CloseCompetition();
			liveTab.CloseLiveTab();
			tabControlSettings.SelectedTab = tabPageCategory;
			_liveId = null;
			comboBoxCompetitionDay.Visible = false;
			Cursor = currentCursor;
		}
		#region FileEvents

		/// <summary>
		/// If constructing the dialog fails, the error is reported and nothing is shown. The labels
		/// are reloaded from the database only when the dialog returns OK and reports modified
		/// data.
		/// </summary>
		private void ButtonModifyClick(object sender, EventArgs e)
		{
			NewRaceForm frm = null;
			try
			{
				frm = new NewRaceForm(true, currentDatabasePath, langHandler, languageCode, userRightsLevel);
				langHandler.ChangeLanguage(frm, languageCode);
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(6, ex);
				return;
			}
			if (frm.ShowDialog() == DialogResult.OK && frm.DataWasModified)
				SetCompetitionInfo(null);
		}

		/// <summary>
		/// When present, the recent-files submenu sits at position 4 of the File menu with a
		/// separator at position 5. Removing at index 4 twice takes out both. The submenu's items
		/// are cleared in either case.
		/// </summary>
		private void RemoveRecentFiles()
		{
			// Check existance of the recent file list in the file menu
			if (toolStripMenuItemFile.DropDownItems[4] == toolStripMenuItemRecentFiles)
			{
				toolStripMenuItemFile.DropDownItems.RemoveAt(4);	// Line
				toolStripMenuItemFile.DropDownItems.RemoveAt(4);	// Recent file list
			}
			toolStripMenuItemRecentFiles.DropDownItems.Clear();
		}

		/// <summary>
		/// Reads recentFile1 to recentFile4 and stops at the first empty entry. The submenu and its
		/// separator are inserted only when recentFile1 has a value. Each item gets the first icon,
		/// if icons exist, and the shared click handler. On error the whole submenu is removed.
		/// </summary>
		private void LoadRecentFiles()
		{
			try
			{
				Section settings = new Settings().GetSection("recentFiles");
				RemoveRecentFiles();
								
				for(int entry = 1; entry < 5; entry ++)
				{
					// Read entry
					string entryName = string.Format("recentFile{0}", entry);
					string entryValue = settings.GetEntryValue(entryName, "");
					// test for end of recent entries
					if (entryValue == "")
						break;
					// add to menu
					if (entry == 1)
					{
						toolStripMenuItemFile.DropDownItems.Insert(4, toolStripMenuItemRecentFiles);
						ToolStripSeparator newsep = new ToolStripSeparator();
						toolStripMenuItemFile.DropDownItems.Insert(5, newsep);
					}
					ToolStripMenuItem menuItem = new ToolStripMenuItem();
					menuItem.Text = entryValue;
					if (icons != null)
						menuItem.Image = icons.Images[0];
					menuItem.Click += new EventHandler(MenuItemRecentfileClick);
					toolStripMenuItemRecentFiles.DropDownItems.Add(menuItem);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}
		}

		/// <summary>
		/// Shifts the entries after index up by one and blanks recentFile4, then rebuilds the menu.
		/// For index 1, slots 2 to 4 become item3, item4 and "". An index outside 0 to 3 changes
		/// nothing but still reloads the menu.
		/// </summary>
		private void RemoveRecentFile(int index)
		{
			try
			{
				Section settings = new Settings().GetSection("recentFiles");
				string item1 = settings.GetEntryValue("recentFile1", "");
				string item2 = settings.GetEntryValue("recentFile2", "");
				string item3 = settings.GetEntryValue("recentFile3", "");
				string item4 = settings.GetEntryValue("recentFile4", "");

				if (index == 0)	// Remove 1st item
				{
					settings.SetEntryValue("recentFile1", item2);
					settings.SetEntryValue("recentFile2", item3);
					settings.SetEntryValue("recentFile3", item4);
					settings.SetEntryValue("recentFile4", "");
				}
				else if (index == 1)
				{
					settings.SetEntryValue("recentFile2", item3);
					settings.SetEntryValue("recentFile3", item4);
					settings.SetEntryValue("recentFile4", "");
				}
				else if (index == 2)
				{
					settings.SetEntryValue("recentFile3", item4);
					settings.SetEntryValue("recentFile4", "");
				}
				else if (index == 3)
				{
					settings.SetEntryValue("recentFile4", "");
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
		/// Puts currentDatabasePath in slot 1 and shifts the others down, dropping slot 4. If the
		/// path was already listed, compared case-insensitively, its old copy is dropped instead.
		/// Starting from A, B, C, D: opening C gives C, A, B, D; opening E gives E, A, B, C;
		/// opening A leaves A, B, C, D.
		/// </summary>
		private void SetCurrentDatabaseFirstRecent()
		{
			try
			{
				Section settings = new Settings().GetSection("recentFiles");
				string item1 = settings.GetEntryValue("recentFile1", "");
				string item2 = settings.GetEntryValue("recentFile2", "");
				string item3 = settings.GetEntryValue("recentFile3", "");
				string item4 = settings.GetEntryValue("recentFile4", "");
				settings.SetEntryValue("recentFile1", currentDatabasePath);
				settings.SetEntryValue("recentFile2", item1);
				settings.SetEntryValue("recentFile3", item2);
				settings.SetEntryValue("recentFile4", item3);

				// remove if exists
				if (item1.ToLower() == currentDatabasePath.ToLower())
				{
					settings.SetEntryValue("recentFile2", item2);
					settings.SetEntryValue("recentFile3", item3);
					settings.SetEntryValue("recentFile4", item4);
				}
				else if (item2.ToLower() == currentDatabasePath.ToLower())
				{
					settings.SetEntryValue("recentFile2", item1);
					settings.SetEntryValue("recentFile3", item3);
					settings.SetEntryValue("recentFile4", item4);
				}
				else if (item3.ToLower() == currentDatabasePath.ToLower())
				{
					settings.SetEntryValue("recentFile2", item1);
					settings.SetEntryValue("recentFile3", item2);
					settings.SetEntryValue("recentFile4", item4);
				}
				else if (item4.ToLower() == currentDatabasePath.ToLower())
				{
					settings.SetEntryValue("recentFile2", item1);
					settings.SetEntryValue("recentFile3", item2);
					settings.SetEntryValue("recentFile4", item3);
				}
				LoadRecentFiles();
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
				RemoveRecentFiles();
			}
		}
		#endregion //FileEvents

		#region CategoryEvents

		/// <summary>
		/// The category buttons only forward to categoriesTab, which holds the logic.
		/// </summary>
		private void buttonCopyCategoriesToDays_Click(object sender, System.EventArgs e)
		{
			categoriesTab.CopySelectedToOtherDays();
		}
		
		private void ButtonAddCategoryClick(object sender, EventArgs e)
		{
			categoriesTab.AddCategory();
		}

		private void ButtonAddSubcategoryClick(object sender, EventArgs e)
		{
			categoriesTab.AddSubcategory();
		}

		private void ButtonRemoveCategoryClick(object sender, EventArgs e)
		{
			categoriesTab.RemoveCategory();
		}

		private void ButtonCategoryUpClick(object sender, EventArgs e)
		{
			categoriesTab.CategoryUp();
		}

		private void ButtonCategoryDownClick(object sender, EventArgs e)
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
		#endregion //CategoryEvents

		#region ControlPointsEvents

		/// <summary>
		/// The control-point buttons only forward to controlpointsTab.
		/// </summary>
		private void buttonCopyControlcodesToDays_Click(object sender, System.EventArgs e)
		{
			controlpointsTab.CopyControlpointsToDays();
		}

		private void ButtonRemoveControlCodeClick(object sender, EventArgs e)
		{
			controlpointsTab.RemoveControlcode();
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			controlpointsTab.Import();
		}
		#endregion ControlPointsEvents
	}
}
#endregion MainForm
