/*
 * Runs the relay teams tab of the main form. Button actions show confirmations, pass the work to
 * the teams grid and team members grid on the MainForm, and then refresh the team count. Each
 * filter combo holds an "all" entry with Id -1. Grid loads take the selected category id and the
 * selected club's text. Team import, number raffling and card reading report back through observer
 * callbacks. Import progress goes to a LoadingForm that ImportTeams creates and the import
 * callbacks close. Callbacks that can arrive off the UI thread use Invoke before touching the
 * grids. The static RemoveAllCompetitionData resets the current day's race data and needs only a
 * database, a language provider and a log.
 */
using System;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Forms;
using ObriRio.PreRaceClient.Import;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Engines;
using ObriRio.EmitReader;
using ObriRio.PreRaceClient.Export;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Implements the import, raffle and card reader observer interfaces so those engines call back
    /// into this instance.
    /// </summary>
    internal class TeamsTab : PreRaceClientTabBase, ITeamImportObserver, ITeamCompNoRafflerObserver, ICardContentReaderObserver
    {
        /// <summary>
        /// The main form owns every grid, combo and label used here; all access goes through the UI
        /// property.
        /// </summary>
        private MainForm parent;

        /// <summary>
        /// Without a valid relay license, AddTeam stops adding once the database holds this many
        /// teams, and ImportTeams passes this value to the importer as its cap.
        /// </summary>
        private const int DEMO_TEAM_COUNT = 10;

        /// <summary>
        /// SetFilters asks before loading more than this many teams with the all-categories entry
        /// selected.
        /// </summary>
        private const int WARN_GRID_ITEM_COUNT = 100;

        /// <summary>
        /// Sentinel "all" entries with Id -1. SetFilters compares the selected category with
        /// allCategoriesFilter by reference.
        /// </summary>
        private Category allCategoriesFilter;
        private RunnerRegisterClub allClubsFilter;

        /// <summary>
        /// Set by ImportTeams and set back to null by Finished or Error; Steps and Step use it
        /// without a null check.
        /// </summary>
        private LoadingForm loadingForm;

        #region Init

        public TeamsTab(MainForm parent) 
            : base(parent)
        {
            this.parent = parent;

            // The flag makes the next TabSelecting do the full load of filters and grid.
            this.parent.TeamTabEnteredFirstTime = true;
            this.allCategoriesFilter = new Category(Database.CurrentCompetitionDay);
            this.allCategoriesFilter.Id = -1;
            this.allCategoriesFilter.Name = GetString("ALL_CATEGORIES.Text");
            this.UI.ComboBoxCategoryFilter.Items.Add(this.allCategoriesFilter);
            this.allClubsFilter = new RunnerRegisterClub(-1, GetString("ALL_CLUBS.Text"), "", "");
            this.UI.ComboBoxClubFilter.Items.Add(this.allClubsFilter);
            this.UI.ComboBoxClubFilter.SelectedItem = this.allClubsFilter;

            // The reader reports card contents back to this tab through NewBadgeContentReceived.
            _cardReader = new CardContentReader(this, UI, UI);
        }

        private MainForm UI
        {
            get { return this.parent; }
        }

        #endregion

        #region Actions

        public void AddTeam()
        {
            this.UI.Cursor = Cursors.WaitCursor;
            
            try
            {
                // Unlicensed use is capped by the database team count. With 9 teams one more can
                // be added; with 10 the message is shown and nothing is added.
                if (!UserRights.IsValidRelayLicense(UI.UserRightsLevel) && 
                    this.UI.Db.GetTeamCount() >= DEMO_TEAM_COUNT)
                {
                    
                    Utilities.OkMessageBox(String.Format(GetString("RELAY_DEMO_LIMIT.Text"), DEMO_TEAM_COUNT),
                        MessageBoxIcon.Asterisk);
                    return;
                }

                // The new team gets the category and club selected in the team filters; the
                // category id is -1 when the "all" entry is selected.
                int categoryId = ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id;

                this.UI.TeamsGrid.AddNewTeam(categoryId, this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
            }
            catch (Exception ex)
            {
                // Errors are reported and logged, not rethrown, and the team count is still
                // refreshed below.
                this.UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(46, ex);

                this.Log("AddTeam", ex);
            }
            this.UI.Cursor = Cursors.Default;

            // Refreshes the count label and the main form's competitor and team totals.
            this.UpdateTeamCount();
        }

        public void RemoveTeam()
        {
            // Answering No leaves the grid untouched; otherwise the grid removes the team it has
            // selected.
            if (Utilities.MessageBox(GetString("CONFIRM_TEAM_REMOVAL.Text"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            this.UI.Cursor = Cursors.WaitCursor;

            try
            {
                this.UI.TeamsGrid.RemoveTeam();
            }
            catch (Exception ex)
            {
                this.UI.Cursor = Cursors.Default;
                
                ErrorHandler.ReportError(49, ex);

                this.Log("RemoveTeam", ex);
            }

            this.UI.Cursor = Cursors.Default;

            this.UpdateTeamCount();
        }

        public void ClearRaceData()
        {
            // Asks two questions. The first confirms clearing the data. On the second, Yes also
            // clears course assignments, No keeps them and Cancel stops before any change.
            if (Utilities.MessageBox(GetString("CONFIRM_ALL_RAFFLES_CLEAR.Text"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }

            DialogResult res = Utilities.MessageBox(GetString("CONFIRM_DISTRIBUTION_REMOVAL2.Text"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (res == DialogResult.Cancel)
            {
                return;
            }
            bool removeCoures = true;
            if (res == DialogResult.No)
            {
                removeCoures = false;
            }

            this.UI.Cursor = Cursors.WaitCursor;

            // onlyResults is false, so competitor numbers, start times and subcategories are
            // cleared as well as results.
            TeamsTab.RemoveAllCompetitionData(this.UI.Db, this.UI, this.UI, removeCoures, false);

            this.Reload();
            this.UI.ShowOrHidobriRioTab();
            this.UI.Cursor = Cursors.Default;

            Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// For each person of the current day, clears checking data, result time, penalties and
        /// card data, and deletes the stored result and split rows. Unless onlyResults is set, it
        /// also clears CompNo, StartTime and SubCategoryId, and CourseId when removeCourses is set.
        /// It then saves all persons in one call, zeroes team results and statuses, and resets
        /// category statuses. Any exception ends the routine and is only written to log, which may
        /// be null.
        /// </summary>
        public static void RemoveAllCompetitionData(CompetitionDatabase db, ILanguageProvider lang,
            ILogProvider log, bool removeCourses, bool onlyResults)
        {
            try
            {
                Category[] categories = db.GetCategoriesOfCurrentDay();
                if (categories != null && categories.Length > 0)
                {
                    // The question is asked at most once, even when several categories have
                    // results. Answering No returns before anything is changed.
                    bool warned = false;
                    foreach (Category category in categories)
                    {
                        if (db.CategoryHasResults(category.Id))
                        {
                            if (!warned && Utilities.MessageBox(lang.GetString("CATEGORY_HAS_RESULTS_CONFIRM_CLEAR3.Text"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                            {
                                return;
                            }
                            warned = true;
                        }
                    }
                }

                Person[] persons = db.GetAllPersonsOfCurrentDay();

                // With no persons, the routine returns without touching teams or categories.
                if (persons == null)
                {
                    return;
                }

                foreach (Person person in persons)
                {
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
                    person.OriginalCardContent = "";

                    // A failed delete for one person is ignored so the loop carries on with the
                    // rest.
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
                
                // If saving the persons fails, a message is shown and teams and categories are
                // left as they were.
                if (!db.ModifyPersons(persons))
                {
                    Utilities.OkMessageBox(lang.GetString("RAFFLE_CLEAR_FAILED.Text"), MessageBoxIcon.Error);
                    return;
                }

                var teams = db.GetTeams(0, "");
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
                    // Category status changes are saved in a single call after the loop.
                    db.ModifyCategories(categories);
                }
            }
            catch (Exception e)
            {
                // No message box is shown here; the failure only reaches the log.
                if (log != null)
                {
                    log.FireLog("TeamsTab::RemoveAllCompetitionData() " + e.Message);
                }
            }
        }

        public void TabSelecting(TabControlCancelEventArgs e)
        {
            // The full path loads both filter lists and the grid. The other path refreshes only
            // what other tabs have flagged as modified.
            if (UI.TeamTabEnteredFirstTime)
            {
                UI.Cursor = Cursors.WaitCursor;

                this.LoadCategoriesToFilter();
                this.LoadClubsToFilter();
                try
                {
                    this.UI.TeamMembersGrid.ClearMembers();
                    this.UI.TeamsGrid.LoadGrid(((Category)UI.ComboBoxTeamCategoryFilter.SelectedItem).Id,
                        this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;

                    ErrorHandler.ReportError(75, ex);

                    Log("TabSelecting", ex);
                }

                UI.Cursor = Cursors.Default;

                this.UpdateTeamCount();
                
                // The full load has already read the current categories, so the flag from the
                // category grid is cleared.
                UI.CategoryGrid.DataModified = false;
            }
            else
            {
                this.UI.Cursor = Cursors.WaitCursor;
                if (UI.CategoryGrid.DataModified)
                {
                    // Each modified flag is cleared after the refresh it triggers, so the next
                    // entry skips that work.
                    this.LoadCategoriesToFilter();
                    this.UI.TeamsGrid.UpdateCategories();
                    UI.CategoryGrid.DataModified = false;
                }

                if (UI.CourseGrid.CoursesModified)
                {
                    UI.TeamMembersGrid.UpdateCourses();
                    UI.CourseGrid.CoursesModified = false;
                }

                if (this.UI.updateClubs)
                {
                    this.UI.TeamsGrid.UpdateClubs();
                    this.LoadClubsToFilter();
                    this.UI.updateClubs = false;
                }
                this.UI.Cursor = Cursors.Default;
            }
        }

        public void SetTeamNumbers_ButtonPressed()
        {
            // The dialog chooses the raffle type. The raffler built for it reports progress to
            // this tab. The grid is reloaded only when Execute returns true.
            TeamCompNoRaffleForm form = new TeamCompNoRaffleForm();
            UI.ChangeLanguage(form);
            if (form.ShowDialog() == DialogResult.OK)
            {
                TeamCompNoRaffler raffler = TeamCompNoRaffler.CreateRaffler(form.RaffleType, UI.Db, this.UI);
                UI.Cursor = Cursors.WaitCursor;
                if (raffler.Execute(this))
                {
                    this.Reload();
                }
                UI.Cursor = Cursors.Default;
            }
        }

        public void SetCourseDistribution_ButtonPressed()
        {
            CourseDistributionForm form = new CourseDistributionForm(UI);
            UI.ChangeLanguage(form);
            form.ShowDialog();

            // Reloads only when the dialog reports changes.
            if (form.Modifications)
            {
                Reload();
            }
        }

        public void OnTeamChanged(object sender, Grids.TeamEventArgs e)
        {
            // Shows the members of the team that changed. Courses are refreshed only when the
            // event asks for it.
            UI.TeamMembersGrid.Load(e.Team);
            if (e.UpdateCourses)
            {
                UI.TeamMembersGrid.UpdateCourses();
            }
        }


        public void UpdateTeamCount()
        {
            try
            {
                int unnamed = 0;
                int all = 0;
                // The grid fills both counts. With 3 unnamed teams out of 25, the label reads "3 /
                // 25".
                this.UI.TeamsGrid.GetTeamCount(ref unnamed, ref all);

                this.UI.LabelTeamCount.Text = String.Format("{0} / {1}", unnamed, all);

                this.UI.UpdateCompetitors();
                this.UI.UpdateTeams(true);
            }
            catch (Exception ex)
            {
                this.Log("UpdateTeamCount", ex);
                // On failure the competitor total label shows "error" and the exception is logged.
                this.UI.LabelTotalCompetitors.Text = "error";
            }
        }


        private void LoadCategoriesToFilter()
        {
            // Shares the loading code of the competitors tab and passes the "all" entry so it
            // stays selectable.
            CompetitorsTab.LoadCategoriesToFilter(this.UI.ComboBoxTeamCategoryFilter, this.UI.Db, this.allCategoriesFilter);
        }

        private void LoadClubsToFilter()
        {
            CompetitorsTab.LoadClubsToFilter(this.UI.ComboBoxTeamClubFilter, this.UI.Db, this.UI.RunnerRegisterDb,
                this.allClubsFilter);
        }


        public void SetFilters()
        {
            // Unnamed teams are removed before a reload. Answering No keeps the current grid and
            // filters. If removal fails, the error is reported and the filter is not applied.
            if (this.UI.TeamsGrid.HasUnNamedTeams())
            {
                if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_TEAMS.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                if (!this.UI.TeamsGrid.RemoveUnnamedTeams())
                {
                    ErrorHandler.ReportError(48);
                    return;
                }
            }

            try
            {
                this.UI.Cursor = Cursors.WaitCursor;

                // The size warning applies only to the all-categories entry. With 150 matching
                // teams the user is asked; with 100 the grid loads at once.
                if ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem == this.allCategoriesFilter)
                {
                    int teamCount = this.UI.TeamsGrid.GetTeamCount(
                        ((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id,
                        this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());

                    if (teamCount > WARN_GRID_ITEM_COUNT)
                    {
                        // The normal cursor is shown while the question is open and the wait
                        // cursor returns after Yes.
                        this.UI.Cursor = Cursors.Default;
                        if (Utilities.MessageBox(String.Format(GetString("CONFIRM_FILTERS_SET.Text"), teamCount),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        this.UI.Cursor = Cursors.WaitCursor;
                    }
                }

                this.UI.TeamsGrid.LoadGrid(((Category)this.UI.ComboBoxTeamCategoryFilter.SelectedItem).Id,
                    this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString());
                this.UpdateTeamCount();
            }
            catch (Exception ex)
            {
                this.UI.CompetitorsGrid.ClearGrid();

                this.UI.Cursor = Cursors.Default;

                ErrorHandler.ReportError(70, ex);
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
            Exception ex;
            // On success the "ready" message is shown. A failure with an exception shows a message
            // and logs it; a failure without an exception shows nothing.
            if (RelayCompetitorsExporter.ExportToFile(this.UI.Db, out ex))
            {
                this.UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Asterisk);
            }
            else
            {
                this.UI.Cursor = Cursors.Default;
                if (ex != null)
                {
                    Utilities.OkMessageBox(GetString("EXPORT_FAILED.Text"), MessageBoxIcon.Asterisk);

                    this.Log("ExportCompetitors", ex);
                }
            }
        }

        public void ImportTeams()
        {
            try
            {
                // Stays 0 with a valid relay license and is otherwise the demo team cap.
                int demoMax = 0;
                if (!UserRights.IsValidRelayLicense(UI.UserRightsLevel))
                {
                    demoMax = DEMO_TEAM_COUNT;
                }

                TeamImportSettingsForm form = new TeamImportSettingsForm(UI, UI);
                UI.ChangeLanguage(form);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                ITeamImport importer = TeamImporter.CreateImporter(form.ImportType);
                // The main form creates the loading form through the ref argument before the
                // import starts, so the progress callbacks have a target.
                UI.CreateLoadingForm(ref loadingForm, GetString("READING_FILE.Text"));

                // When Start succeeds, the loading form is shown modally until Finished or Error
                // closes it. When Start fails, the form is dropped without being shown.
                if (importer.Start(this, form.ImportSettings, UI.Db, UI, demoMax, form.SetNewTeamsAsLateRegistered))
                {
                    this.loadingForm.ShowDialog(UI);
                }
                else
                {
                    this.loadingForm = null;
                }
            }
            catch (Exception ex)
            {
                Utilities.OkMessageBox(GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Error);
                this.Log("ImportTeams", ex);
            }
        }

        /// <summary>
        /// Used by Reload to re-run itself on the UI thread.
        /// </summary>
        delegate void DoReload();

        private void Reload()
        {
            // Import callbacks can call this from another thread, so the reload is sent to the UI
            // thread first.
            if (this.UI.InvokeRequired)
            {
                this.UI.Invoke(new DoReload(this.Reload));
                return;
            }

            try
            { 
                // Reloads with the current filter selection; errors are only logged.
                this.UI.TeamsGrid.LoadGrid(((Category)UI.ComboBoxTeamCategoryFilter.SelectedItem).Id,
                        this.UI.ComboBoxTeamClubFilter.SelectedItem.ToString()); 
                this.UpdateTeamCount();
            }
            catch (Exception ex)
            {
                this.Log("Reload", ex);
            }
        }

        private string GetString(string name)
        {
            return this.UI.GetString(name);
        }

        #endregion
        
        #region ITeamsImportObserver

        public void Steps(int stepCount)
        {
            // Resets the progress bar to step 1 over the range 0 to stepCount.
            this.loadingForm.setStep(1);
            this.loadingForm.setRange(0, stepCount);
        }

        public void Step()
        {
            this.loadingForm.stepProgress();
        }

        public void Finished(Import.ImportReport report, bool success)
        {
            this.loadingForm.CloseDialog();
            this.loadingForm = null;

            // The summary lists added, not-added and invalid teams. On failure it is replaced by
            // the failure text, and any report offer is still added to it.
            string message = String.Format(GetString("TEAM_IMPORT_STATUS.Text"), report.AddedTeams, report.NotAddedTeams, report.InvalidTeams);

            if (!success)
            {
                message = UI.GetString("IMPORT_FAILED.Text");
            }

            // When the import wrote report lines, the message becomes a question. Yes writes the
            // report and opens it.
            if (report.ReportLines.Count > 0)
            {
                message += "\n\n" + UI.GetString("SHOW_REPORT.Text");
                if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Utilities.WriteAndOpenReport(report.ReportLines);
                }

            }
            else
            {
                Utilities.OkMessageBox(message, MessageBoxIcon.Asterisk);
            }

            // The grid is reloaded whatever the outcome.
            Reload();
        }

        public void Error(Exception e)
        {
            // Closes the progress dialog, tells the user the import failed, logs the exception and
            // reloads the grid.
            this.loadingForm.CloseDialog();
            this.loadingForm = null;

            Utilities.OkMessageBox(UI.GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Asterisk);
            this.Log("Error", e);

            this.Reload();
        }

        public string GetFileToProcess()
        {
            return "";
        }

        public bool Continue(string errors)
        {
            // The error text is shown under the question; only Yes continues.
            if (Utilities.MessageBox(GetString("ADD_COMPETITION_NUMBERS.Text") +
                    Utilities.NewLine(2) + errors, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    return true;
                }

            return false;
        }
        #endregion

        public System.Windows.Forms.Form ParentForm
        {
            get { return this.UI; }
        }

        internal void UpdateComboLanguages()
        {
            // Re-translates the "all" entries and then reloads both filter lists so the combos
            // show the new text.
            if (this.allCategoriesFilter != null)
            {
                this.allCategoriesFilter.Name = GetString("ALL_CATEGORIES.Text");
            }

            if (this.allClubsFilter != null)
            {
                this.allClubsFilter.Acronym = GetString("ALL_CLUBS.Text");
            }

            this.LoadCategoriesToFilter();
            this.LoadClubsToFilter();
        }

        #region Card Reading

        private CardContentReader _cardReader;

        /// <summary>
        /// True starts the reader and false stops it. Returns false without a message while a
        /// firmware update is in progress, and with a message when the reader did not start.
        /// </summary>
        internal bool ReadCardsWithReader(bool read)
        {
            if (read)
            {
                bool isFirmwareUpdateInProgress;
                bool started;
                this._cardReader.Read(out isFirmwareUpdateInProgress, out started);
                if (isFirmwareUpdateInProgress)
                {
                    return false;
                }
                if (!started)
                {
                    Utilities.OkMessageBox(this.UI.GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                this._cardReader.Stop();
            }
            return true;
        }

        #endregion 

        #region ICardContentReaderObserver

        public void NewBadgeContentReceived(BadgeContent content)
        {
            // Null content is ignored. Other content is sent to the UI thread if needed, and its
            // card number goes to the team members grid.
            if (content == null)
            {
                return;
            }

            if (this.UI.InvokeRequired)
            {
                this.UI.Invoke(new DoNewBadgeContentReceived(this.NewBadgeContentReceived), content);
                return;
            }
            this.UI.TeamMembersGrid.SetCardNumber(content.CardNumber);
        }

        #endregion

        /// <summary>
        /// Used to re-run NewBadgeContentReceived on the UI thread.
        /// </summary>
        delegate void DoNewBadgeContentReceived(BadgeContent content);
    }
}
