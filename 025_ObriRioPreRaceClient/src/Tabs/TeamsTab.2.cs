/*
 * Connects the main form's relay-team filters, team grid, member grid and buttons to competition
 * database operations. The constructor adds sentinel "all" filter entries with Id -1. TabSelecting
 * does a full load while the form's first-entry flag is set, and otherwise refreshes only the
 * parts other tabs flagged as modified. Most changing actions end by reloading the team grid
 * through the current filter selection and refreshing the count label. Team import reports
 * progress through the observer callbacks Steps, Step, Finished and Error, which drive the loading
 * form that ImportTeams creates.
 */
namespace ObriRio.PreRaceClient.Tabs
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using ObriRio.DataAccessLayer;
	using ObriRio.PreRaceClient.Export;
	using ObriRio.PreRaceClient.Forms;
    using ObriRio.PreRaceClient.Grids;
	using ObriRio.PreRaceClient.Import;
	using ObriRio.UserRightsHandler;
	using ObriRio.UtilityClasses;

	internal class TeamsTab : PreRaceClientTabBase, ITeamImportObserver, ITeamCompNoRafflerObserver
	{
        /// <summary>
        /// Without a valid relay license, AddTeam refuses once the database holds this many teams,
        /// and ImportTeams passes this value as the importer's seed instead of 0.
        /// </summary>
        private const int DEMO_TEAM_COUNT = 10;
		private MainForm parent;
		/// <summary>
		/// Sentinel entry with Id -1. SetFilters compares the selected item to it by reference to
		/// detect the "all categories" choice.
		/// </summary>
		private Category allCategoriesFilter;
		private RunnerRegisterClub allClubsFilter;
		/// <summary>
		/// Created in ImportTeams and used by Steps and Step; Finished and Error close it and set
		/// it to null, so those callbacks rely on a preceding successful import start.
		/// </summary>
		private LoadingForm loadingForm;
        
		public TeamsTab(MainForm parent) : base(parent)
		{
			this.parent = parent;

			// While this flag is true, TabSelecting does the full first load instead of the
			// incremental refresh.
			this.parent.TeamTabEnteredFirstTime = true;

			// Before first load of teams
			this.allCategoriesFilter = new Category(Database.CurrentCompetitionDay);
			// The -1 Id is what the category filter value becomes when "all" is selected, and it
			// is passed on as such to the grid loads.
			this.allCategoriesFilter.Id = -1;
			this.allCategoriesFilter.Name = this.GetString("ALL_CATEGORIES.Text");
			this.UI.ComboBoxCategoryFilter.Items.Add(this.allCategoriesFilter);

			// Club sentinel with id -1 and a localized name; it is selected by default so the club
			// filter starts at "all".
			this.allClubsFilter = new RunnerRegisterClub(-1, this.GetString("ALL_CLUBS.Text"), "", "");
			this.UI.ComboBoxClubFilter.Items.Add(this.allClubsFilter);
			this.UI.ComboBoxClubFilter.SelectedItem = this.allClubsFilter;
		}

		private MainForm UI
		{
			get { return this.parent; }
		}

		public void AddTeam()
		{
			this.UI.Cursor = Cursors.WaitCursor;

			try
			{
                // The license check comes first; e.g. with no relay license and 10 teams stored,
                // the limit message is shown and no team is added.
                if (!UserRights.IsValidRelayLicense(UI.UserRightsLevel))
                {
                    int teamCount = UI.Db.GetTeamCount();
                    if (teamCount >= DEMO_TEAM_COUNT)
                    {
                        string message = string.Format(this.GetString("RELAY_DEMO_LIMIT.Text"), DEMO_TEAM_COUNT);
                        Utilities.OkMessageBox(message, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

				// The new team takes its category id and club text from the team filter combos, so
				// with "all" selected the category id passed is -1.
				int categoryId = ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id;
                this.UI.TeamsGrid.AddNewTeam(categoryId, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;

				ErrorHandler.ReportError(46, e);
				this.Log("AddTeam", e);
			}

			this.UI.Cursor = Cursors.Default;

			// The count label is refreshed whether or not the add succeeded.
			this.UpdateTeamCount();
		}

		public void RemoveTeam()
		{
			if (Utilities.MessageBox(this.GetString("CONFIRM_TEAM_REMOVAL.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			this.UI.Cursor = Cursors.WaitCursor;

			try
			{
				this.UI.TeamsGrid.RemoveTeam();
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;

				ErrorHandler.ReportError(49, e);
				this.Log("RemoveTeam", e);
			}

			this.UI.Cursor = Cursors.Default;

			this.UpdateTeamCount();
		}

		public void ClearRaceData()
		{
			if (Utilities.MessageBox(this.GetString("CONFIRM_ALL_RAFFLES_CLEAR.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
			{
				return;
			}

			// Yes keeps removeCourses true, No clears race data but keeps course assignments, and
			// Cancel aborts before anything is changed.
			DialogResult result = Utilities.MessageBox(this.GetString("CONFIRM_DISTRIBUTION_REMOVAL2.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (result == DialogResult.Cancel)
			{
				return;
			}

			bool removeCourses = true;
			if (result == DialogResult.No)
			{
				removeCourses = false;
			}

			this.UI.Cursor = Cursors.WaitCursor;

			// onlyResults is false here, so competition numbers, start times and subcategories are
			// cleared as well as results.
			RemoveAllCompetitionData(this.UI.Db, this.UI, this.UI, removeCourses, false);

			this.Reload();
			this.UI.ShowOrHidobriRioTab();

			this.UI.Cursor = Cursors.Default;

			Utilities.OkMessageBox(this.GetString("READY.Text"), MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Static and parameterised with database, language and log providers so it can run without
		/// a tab instance. Exceptions are only logged when log is non-null; no error dialog is
		/// shown for them.
		/// </summary>
		public static void RemoveAllCompetitionData(CompetitionDatabase db, ILanguageProvider lang, ILogProvider log, bool removeCourses, bool onlyResults)
		{
			try
			{
				Category[] categories = db.GetCategoriesOfCurrentDay();
				if (categories != null && categories.Length > 0)
				{
					bool resultWarningShown = false;
					// The results warning is asked at most once: the first category with results
					// triggers it, and answering No returns before any person, team or category is
					// modified.
					foreach (Category category in categories)
					{
						if (db.CategoryHasResults(category.Id))
						{
							if (!resultWarningShown)
							{
								if (Utilities.MessageBox(lang.GetString("CATEGORY_HAS_RESULTS_CONFIRM_CLEAR3.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
								{
									return;
								}
								resultWarningShown = true;
							}
						}
					}
				}

				Person[] persons = db.GetAllPersonsOfCurrentDay();
				// A null person list ends the method here, leaving team and category statuses
				// untouched.
				if (persons == null)
				{
					return;
				}

				foreach (Person person in persons)
				{
					// With onlyResults set, the draw data (number, start time, subcategory,
					// course) is kept and only checking and result fields are reset.
					if (!onlyResults)
					{
						person.CompNo = 0;
						person.StartTime = null;
						person.SubCategoryId = 0;
						if (removeCourses)
						{
							person.CourseId = 0;
						}
					}
					person.CheckingDescription = "";
					person.CheckingStatus = 0;
					person.ResultTime = 0;
					person.PenaltyCount = 0;
					person.CardReadingTime = DateTime.MinValue;
					// Failures removing one person's results or split times are swallowed so the
					// loop continues with the remaining persons.
					try
					{
						db.RemovePersonResults(person.Id);
					}
					catch
					{
					}

					try
					{
						db.RemovePersonSplitTimes(person.Id);
					}
					catch
					{
					}
				}

				// All modified persons are saved in one call; if it reports failure, teams and
				// categories are not reset.
				if (!db.ModifyPersons(persons))
				{
					Utilities.OkMessageBox(lang.GetString("RAFFLE_CLEAR_FAILED.Text"), MessageBoxIcon.Error);
					return;
				}

				List<Team> teams = db.GetTeams(0, "");
				// Each team is saved individually after its result time and checking status are
				// zeroed.
				foreach (Team team in teams)
				{
					team.ResultTime = 0;
					team.CheckingStatus = 0;
					db.ModifyTeam(team);
				}

				if (categories != null)
				{
					foreach (Category cat in categories)
					{
						cat.Status = 0;
					}
					// Category statuses are reset to 0 and saved together.
					db.ModifyCategories(categories);
				}
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.FireLog("TeamsTab::RemoveAllCompetitionData() " + ex.Message);
				}
			}
		}

		public void TabSelecting(TabControlCancelEventArgs e)
		{
			if (this.UI.TeamTabEnteredFirstTime)
			{
				// First entry: both filter lists are filled before their selections are read for
				// the initial grid load.
				this.UI.Cursor = Cursors.WaitCursor;

				this.LoadCategoriesToFilter();
				this.LoadClubsToFilter();

				try
				{
					this.UI.TeamMembersGrid.ClearMembers();

					int categoryId = ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id;
					this.UI.TeamsGrid.LoadGrid(categoryId, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
				}
				catch (Exception ex)
				{
					this.UI.Cursor = Cursors.Default;

					ErrorHandler.ReportError(75, ex);
					this.Log("TabSelecting", ex);
				}

				this.UI.Cursor = Cursors.Default;

				this.UpdateTeamCount();
				// The category filter was just rebuilt, so any pending category change flag is
				// cleared to avoid a redundant refresh on the next entry.
				this.UI.CategoryGrid.DataModified = false;

				return;
			}

			this.UI.Cursor = Cursors.WaitCursor;

			// Later entries only refresh what another tab flagged, and each flag is reset after
			// its refresh.
			if (this.UI.CategoryGrid.DataModified)
			{
				this.LoadCategoriesToFilter();
				this.UI.TeamsGrid.UpdateCategories();
				this.UI.CategoryGrid.DataModified = false;
			}

            if (this.UI.CourseGrid.CoursesModified)
            {
                this.UI.TeamMembersGrid.UpdateCourses();
                this.UI.CourseGrid.CoursesModified = false;
            }

			if (this.UI.updateClubs)
			{
				this.UI.TeamsGrid.UpdateClubs();
				this.LoadClubsToFilter();
				this.UI.updateClubs = false;
			}

			this.UI.Cursor = Cursors.Default;
		}

		public void SetTeamNumbers_ButtonPressed()
		{
			TeamCompNoRaffleForm form = new TeamCompNoRaffleForm();
			this.UI.ChangeLanguage(form);
			if (form.ShowDialog() == DialogResult.OK)
			{
				// The raffler type comes from the dialog; Execute receives this tab as observer,
				// which can be asked through Continue whether to proceed, and the grid reloads
				// only when Execute returns true.
				TeamCompNoRaffler raffler = TeamCompNoRaffler.CreateRaffler(form.RaffleType, this.UI.Db, this.UI);

				this.UI.Cursor = Cursors.WaitCursor;
				if (raffler.Execute(this))
				{
					this.Reload();
				}
				this.UI.Cursor = Cursors.Default;
			}
		}

		public void SetCourseDistribution_ButtonPressed()
		{
			CourseDistributionForm form = new CourseDistributionForm(this.UI);
			this.UI.ChangeLanguage(form);
			form.ShowDialog();
			// Reloads only when the distribution dialog reports changes.
			if (form.Modifications)
			{
				this.Reload();
			}
		}

		public void OnTeamChanged(object sender, TeamEventArgs e)
		{
			// Shows the selected team's members; courses are refreshed only when the event
			// requests it.
			this.UI.TeamMembersGrid.Load(e.Team);

            if (e.UpdateCourses)
            {
                this.UI.TeamMembersGrid.UpdateCourses();
            }
		}

		public void UpdateTeamCount()
		{
			try
			{
				int counter = 0;
				int counter2 = 0;
				// Both counters are filled by the grid through ref parameters and shown as "first
				// / second".
				this.UI.TeamsGrid.GetTeamCount(ref counter, ref counter2);

				this.UI.LabelTeamCount.Text = string.Format("{0} / {1}", counter, counter2);

				this.UI.UpdateCompetitors();
				this.UI.UpdateTeams(true);
			}
			catch (Exception ex)
			{
				this.Log("UpdateTeamCount", ex);
				// On failure the total competitors label shows "error".
				this.UI.LabelTotalCompetitors.Text = "error";
			}
		}

		private void LoadCategoriesToFilter()
		{
			CompetitorsTab.LoadCategoriesToFilter(this.UI.ComboBoxTeamCategoryFilter, this.UI.Db, this.allCategoriesFilter);
		}

		private void LoadClubsToFilter()
		{
			CompetitorsTab.LoadClubsToFilter(this.UI.ComboBoxTeamClubFilter, this.UI.Db, this.UI.RunnerRegisterDb, this.allClubsFilter);
		}

		public void SetFilters()
		{
			// Unnamed teams must be removed before the grid reloads; answering No leaves them and
			// cancels the filter change.
			if (this.UI.TeamsGrid.HasUnNamedTeams())
			{
				if (Utilities.MessageBox(this.GetString("CONFIRMATION_REMOVE_TEAMS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				if(!this.UI.TeamsGrid.RemoveUnnamedTeams())
				{
					ErrorHandler.ReportError(48);
					return;
				}
			}

			try
			{
				this.UI.Cursor = Cursors.WaitCursor;

				// The large-load confirmation applies only to the "all categories" choice: e.g.
				// 101 matching teams prompts, 100 loads directly.
				if ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem == this.allCategoriesFilter)
				{
					int count = this.UI.TeamsGrid.GetTeamCount(((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
					if (count > 100)
					{
						// The wait cursor is dropped while the question is shown and restored if
						// the user continues.
						this.UI.Cursor = Cursors.Default;

						string message = string.Format(this.GetString("CONFIRM_FILTERS_SET.Text"), count);
						if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							return;
						}

						this.UI.Cursor = Cursors.WaitCursor;
					}
				}

				this.UI.TeamsGrid.LoadGrid(((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
				this.UpdateTeamCount();
			}
			catch (Exception e)
			{
				this.UI.CompetitorsGrid.ClearGrid();
				this.UI.Cursor = Cursors.Default;

				ErrorHandler.ReportError(70, e);
			}

			this.UI.Cursor = Cursors.Default;
		}

		public void CurrentLegUp()
		{
			this.UI.TeamMembersGrid.CurrentLegUp();
		}

		public void CurrentLegDown()
		{
			this.UI.TeamMembersGrid.CurrentLegDown();
		}

		public void ExportCompetitors()
		{
			this.UI.Cursor = Cursors.WaitCursor;
			Exception err;
			bool success = RelayCompetitorsExporter.ExportToFile(this.UI.Db, out err);
			if (success)
			{
				this.UI.Cursor = Cursors.Default;
				Utilities.OkMessageBox(this.GetString("READY.Text"), MessageBoxIcon.Asterisk);
			}
			else
			{
				this.UI.Cursor = Cursors.Default;
				// A failure without an exception shows no message.
				if (err != null)
				{
					Utilities.OkMessageBox(this.GetString("EXPORT_FAILED.Text"), MessageBoxIcon.Asterisk);
					this.Log("ExportCompetitors", err);
				}
			}
		}

		public void ImportTeams()
        {
            try
            {
                int seed = 0;
                // Licensed users import with seed 0, unlicensed ones with DEMO_TEAM_COUNT.
                if (!UserRights.IsValidRelayLicense(UI.UserRightsLevel))
                {
                    seed = DEMO_TEAM_COUNT;
                }

                TeamImportSettingsForm form = new TeamImportSettingsForm(UI, UI);
                UI.ChangeLanguage(form);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                ITeamImport importer = TeamImporter.CreateImporter(form.ImportType);

                UI.CreateLoadingForm(ref this.loadingForm, GetString("READING_FILE.Text"));
                // The loading form is shown modally only when Start succeeds; the import then
                // closes it through Finished or Error. Otherwise the reference is dropped unshown.
                if (importer.Start(this, form.ImportSettings, UI.Db, UI, seed))
                {
                    ((Form)this.loadingForm).ShowDialog(UI);
                }
                else
                {
                    this.loadingForm = null;
                }
            }
			catch (Exception ex)
			{
				Utilities.OkMessageBox(this.GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Error);
				this.Log("ImportTeams", ex);
			}
		}

		private delegate void DoReload();
		private void Reload()
		{
			// Import callbacks can call this off the UI thread; Invoke re-runs it synchronously on
			// the UI thread before any control is touched.
			if (this.UI.InvokeRequired)
			{
				this.UI.Invoke(new DoReload(this.Reload));
				return;
			}

			try
			{
				int categoryId = ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id;
				this.UI.TeamsGrid.LoadGrid(categoryId, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
				this.UpdateTeamCount();
			}
			catch (Exception e)
			{
				this.Log("Reload", e);
			}
		}

		private string GetString(string name)
		{
			return this.UI.GetString(name);
		}

		public void Steps(int stepCount)
		{
			this.loadingForm.setStep(1);
			// Progress advances by 1 per Step over the range 0 to stepCount.
			this.loadingForm.setRange(0, stepCount);
		}

		public void Step()
		{
			this.loadingForm.stepProgress();
		}

		public void Finished(ImportReport report, bool success)
		{
			// The loading dialog is closed before any result message so the message box is not
			// hidden behind it.
			this.loadingForm.CloseDialog();
			this.loadingForm = null;

			string message = string.Format(this.GetString("TEAM_IMPORT_STATUS.Text"), report.AddedTeams, report.NotAddedTeams, report.InvalidTeams);
			if (!success)
			{
				// On failure the counts message is replaced by the generic failure text.
				message = this.UI.GetString("IMPORT_FAILED.Text");
			}

			// When the report has lines, the user is asked whether to open it; otherwise only the
			// summary is shown.
			if (report.ReportLines.Count > 0)
			{
				message = message + "\n\n";
				message = message + this.UI.GetString("SHOW_REPORT.Text");
				if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					Utilities.WriteAndOpenReport(report.ReportLines);
				}
			}
			else
			{
				Utilities.OkMessageBox(message, MessageBoxIcon.Asterisk);
			}
			this.Reload();
		}

		/// <summary>
		/// Same cleanup as Finished: closes and clears the loading form, then reloads the grid so
		/// partially imported teams are shown.
		/// </summary>
		public void Error(Exception e)
		{
			this.loadingForm.CloseDialog();
			this.loadingForm = null;
			Utilities.OkMessageBox(this.UI.GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Asterisk);

			this.Log("Error", e);

			this.Reload();
		}

		public string GetFileToProcess()
		{
			return "";
		}

		public bool Continue(string errors)
		{
			string message = "";
			// The errors follow the question after two new lines; only Yes returns true.
			message = this.GetString("ADD_COMPETITION_NUMBERS.Text") + Utilities.NewLine(2);
			message += errors;

			if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				return true;
			}

			return false;
		}

		internal void UpdateComboLanguages()
		{
			// The sentinel objects are renamed in place (category Name, club Acronym) and the
			// filter lists reloaded so the combos show the new language.
			if (this.allCategoriesFilter != null)
			{
				this.allCategoriesFilter.Name = this.GetString("ALL_CATEGORIES.Text");
			}
			if (this.allClubsFilter != null)
			{
				this.allClubsFilter.Acronym = this.GetString("ALL_CLUBS.Text");
			}

			this.LoadCategoriesToFilter();
			this.LoadClubsToFilter();
		}
	}
}
