/*
 * This is the main pre-race window's event handling and its services to other windows. On close,
 * it either defers the close until a running competition has stopped, or asks whether to drop
 * unnamed rows in the grid tab that is open. Tab handlers load or refresh the target tab while the
 * tab is being selected, driven by dirty flags set elsewhere, and move focus once the switch is
 * done. Translation lookups fall back to the key itself. Most public data accessors move to the UI
 * thread with Invoke before using db. A timer tick starts a background backup thread in minutes 0,
 * 15, 30 and 45.
 */
using ObriRio.CommunicationClasses;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.LiveManager;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls;
using ObriRio.WpfControls.Localization;
using log4net;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Grids;
using ObriRio.PreRaceClient.Tabs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using ObriRio.SettingsHandler;
using System.Threading;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ILocalizationProvider, IThreading
    {
        /// <summary>
        /// Makes sure that everything is OK before closing the app.
        /// Stop any running timer and ask for confirmations if anyting is
        /// unsaved, e.t.c.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // Once applicationClosing has been set further down, any later closing request skips
            // every prompt and the closing log lines, and this handler does not cancel it.
            if (applicationClosing)
            {
                return;
            }

            try
            {

                // A running competition must be stopped first. The user confirms, the stop starts
                // with CloseAppCallback, the form is disabled and this close is cancelled, while
                // applicationClosing lets a later close through unchecked. Execution still falls
                // through to the unnamed-row checks below.
                if (competitionTab.CompetitionRunning)
                {
                    if (UtilityClasses.Utilities.MessageBox(GetString("CLOSE_WHILE_COMPETITION_RUNNING.Text"), MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Asterisk) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                    Cursor = Cursors.WaitCursor;
                    competitionTab.DoStopCompetition(CloseAppCallback);
                    this.Enabled = false;
                    applicationClosing = true;
                    e.Cancel = true;
                }

                // Only the selected tab is checked for unnamed rows, and each branch follows the
                // same pattern. Answering No cancels the close. Answering Yes removes the unnamed
                // rows, reports an error code if removal fails, and lets the close go on.
                if (tabControlSettings.SelectedTab == tabPageCategory)
                {
                    if (categoryGrid.HasUnNamedCategories())
                    {
                        if (UtilityClasses.Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_CATEGORY6.Text"), MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        else if (!categoryGrid.RemoveUnnamedCategories())
                        {
                            ErrorHandler.ReportError(21);
                        }
                    }
                }
                else if (tabControlSettings.SelectedTab == tabPageCourses)
                {
                    if (courseGrid.HasUnNamedCourses())
                    {
                        if (UtilityClasses.Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COURSE2.Text"), MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        else if (!courseGrid.RemoveUnnamedCourses())
                        {
                            ErrorHandler.ReportError(36);
                        }
                    }
                }
                else if (tabControlSettings.SelectedTab == tabPageCompetitors)
                {
                    if (competitorsGrid.HasUnNamedCompetitors())
                    {
                        if (UtilityClasses.Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"), MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        else if (!competitorsGrid.RemoveUnnamedCompetitors())
                        {
                            ErrorHandler.ReportError(48);
                        }
                    }
                } else if (tabControlSettings.SelectedTab == tabPageTeams) {
                    if (teamsGrid.HasUnNamedTeams())
                    {
                        if (UtilityClasses.Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_TEAMS.Text"), MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                        else if (!teamsGrid.RemoveUnnamedTeams())
                        {
                            ErrorHandler.ReportError(48);
                        }
                    }
                }
            } catch (Exception ex) {
                Log("MainFormFormClosing", ex);
            }
            // These lines are written whenever the handler gets past both early returns, even when
            // a No answer has set e.Cancel.
            Log("Program Closed");
            Log("---------------");
        }

        private void TabControlSettingsSelecting(object sender, TabControlCancelEventArgs e)
        {
            // Selecting runs before the switch, so setting e.Cancel keeps the current tab. On the
            // category tab the dirty flags decide how much is reloaded. updateCategories forces a
            // full LoadGrid and clears all four flags. Otherwise a competitor or team count change
            // refreshes that column, plus the courses column if updateCategoryCourses is also set,
            // and a courses-only change refreshes just that column. For example, with
            // updateCompetitorsCount and updateCategoryCourses both true,
            // UpdateCoursesAndCompetitorsOrTeamsColumns runs and both flags are cleared.
            if (e.TabPage == tabPageCategory)
            {
                Cursor = Cursors.WaitCursor;
                if (updateCategories)
                {
                    updateCategories = false;
                    updateCompetitorsCount = false;
                    UpdateTeamsCount = false;
                    updateCategoryCourses = false;
                    categoryGrid.LoadGrid(false);
                } else if (updateCompetitorsCount || UpdateTeamsCount)
                {
                    if (updateCategoryCourses)
                    {
                        updateCompetitorsCount = false;
                        updateCategoryCourses = false;
                        UpdateTeamsCount = false;
                        categoryGrid.UpdateCoursesAndCompetitorsOrTeamsColumns();
                    }
                    else
                    {
                        updateCompetitorsCount = false;
                        UpdateTeamsCount = false;
                        categoryGrid.UpdateCompetitorsOrTeamsColumn();
                    }
                }
                else if (updateCategoryCourses)
                {
                    updateCategoryCourses = false;
                    categoryGrid.UpdateCoursesColumn();
                }
                Cursor = Cursors.Default;
            }
            else if (e.TabPage == tabPageControlPoints)
            {
                // Control points load only once. controlPointsTabLoaded is set even when
                // LoadControlPoints fails and the switch is cancelled, so a later selection does
                // not try the load again.
                if (!controlPointsTabLoaded)
                {
                    Cursor = Cursors.WaitCursor;
                    if (!controlpointsTab.LoadControlPoints())
                    {
                        e.Cancel = true;
                    }
                    controlPointsTabLoaded = true;
                    Cursor = Cursors.Default;
                }
            }
            else if (e.TabPage == tabPageCourses)
            {
                Cursor = Cursors.WaitCursor;
                coursesTab.TabSelecting(e);
                Cursor = Cursors.Default;
            }
            else if (e.TabPage == tabPageCompetitors)
            {
                competitorsTab.TabSelecting(e);
            }
            else if (e.TabPage == tabPageTeams)
            {
                teamsTab.TabSelecting(e);
            } else if (e.TabPage == tabPagePrints) {
                // The emit combos are rebuilt when either one is empty or when the course or
                // category grid has flagged changes that matter for prints. Both flags are cleared
                // afterwards, so the next visit with no new changes skips the reload.
                if ((comboBoxEmitCourses.Items.Count == 0) || (comboBoxEmitSpikes.Items.Count == 0) ||
                    (courseGrid.CoursesModifiedForPrints) || categoryGrid.dataModifiedForPrints) {
                    Cursor = Cursors.WaitCursor;
                    LoadEmitCombos();
                    courseGrid.CoursesModifiedForPrints = false;
                    categoryGrid.dataModifiedForPrints = false;
                    Cursor = Cursors.Default;
                }
            } else if (e.TabPage == tabPageCompetition) {
                competitionTab.UpdateBackupFolder();
            } else if (e.TabPage == tabPagobriRio) {
                // Competition type 3 is passed to the results client as the relay flag; any other
                // type gives false.
                bool relay = false;
                if (db.GetCompetition().CompetitionType == 3) {
                    relay = true;
                }
                string errorMessage = ResultsControl.TurnClientOn(db, Application.StartupPath, userRightsOwner, printsTab.PrintLayouts, db.GetDayCount(), relay);
                // TurnClientOn signals success with an empty string. Any other text is shown as an
                // error, but the tab switch still goes ahead.
                if (errorMessage != "") {
                    UtilityClasses.Utilities.OkMessageBox(errorMessage, MessageBoxIcon.Error);
                }
                // updatobriRioTabDay is cleared here, so DayChanged runs once for each pending
                // day change, and the text it returns is logged.
                if (updatobriRioTabDay) {
                    updatobriRioTabDay = false;
                    Log(ResultsControl.DayChanged());
                }
            }
        }

        private void TabControlSettingsSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged fires after the switch, so focus is set here rather than in the
            // Selecting handler. On the category tab the grid gets focus when it has rows,
            // otherwise buttonAddCourse does.
            if ((tabControlSettings.SelectedTab == tabPageCategory) && categoryGrid.Enabled)
            {
                if (categoryGrid.RowCount() > 0)
                {
                    categoryGrid.SetFocus();
                }
                else
                {
                    buttonAddCourse.Focus();
                }
            }
            else if (tabControlSettings.SelectedTab == tabPageControlPoints)
            {
                controlAndPunchcodesGrid.Focus();
            }
            else if (tabControlSettings.SelectedTab == tabPageCourses)
            {
                // On the first visit the first course row is selected and the flag is cleared.
                // Later visits only focus the grid, or the add button when there are no courses.
                if (courseTabEnteredFirstTime)
                {
                    courseGrid.SelectFirst();
                    courseTabEnteredFirstTime = false;
                }
                else
                {
                    if (courseGrid.RowCount() > 0)
                    {
                        courseGrid.SetFocus();
                    }
                    else
                    {
                        buttonAddCourse.Focus();
                    }
                }
            }
            else if (tabControlSettings.SelectedTab == tabPageCompetitors)
            {
                // On the first visit the first competitor is selected. With no rows, the category
                // filter combo gets focus instead. Later visits follow the same empty or non-empty
                // rule without reselecting.
                if (competitorTabEnteredFirstTime)
                {
                    competitorsGrid.SelectFirst();
                    if (competitorsGrid.RowCount() < 1)
                    {
                        comboBoxCategoryFilter.Focus();
                    }
                    competitorTabEnteredFirstTime = false;
                }
                else
                {
                    if (competitorsGrid.RowCount() > 0)
                    {
                        competitorsGrid.SetFocus();
                    }
                    else
                    {
                        comboBoxCategoryFilter.Focus();
                    }
                }
            }
            else if (tabControlSettings.SelectedTab == tabPageTeams)
            {
                // Teams mirror the competitors tab, with the team category combo as the fallback
                // focus target.
                if (TeamTabEnteredFirstTime)
                {
                    teamsGrid.SelectFirst();
                    if (teamsGrid.RowCount() < 1)
                    {
                        comboBoxTeamCategory.Focus();
                    }
                    TeamTabEnteredFirstTime = false;
                }
                else
                {
                    if (teamsGrid.RowCount() > 0)
                    {
                        teamsGrid.SetFocus();
                    }
                    else
                    {
                        comboBoxTeamCategory.Focus();
                    }
                }
            }
            else if (tabControlSettings.SelectedTab == tabPagePrints)
            {
                buttonPrint.Focus();
            } else if (tabControlSettings.SelectedTab == tabPageCompetition) {
                // The competition and live tabs are told they were activated on every switch to
                // them, not only the first.
                competitionTab.CompetitionTabActivated();
            } else if (tabControlSettings.SelectedTab == tabPageLive) {
                liveTab.LiveTabActivated();
            }
        }

        private void MainFormActivated(object sender, EventArgs e)
        {
            // The close started here still passes through MainFormFormClosing with all its checks.
            if (closeProgramImmediately)
            {
                Close();
            }
        }

        /// <summary>
        /// Open any file selected in the startup dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFormShown(object sender, EventArgs e)
        {
            // Rights levels that are not a valid single-day licence get a demo notice when the
            // window is first shown. EnableRaceData is then called with false and 0 on every
            // start.
            if (!UserRights.IsValidSingleDayLicense(userRightsLevel))
            {
                UtilityClasses.Utilities.OkMessageBox(GetString("DEMO_VERSION.Text"), MessageBoxIcon.Information);
            }
            EnableRaceData(false, 0);
        }

        /// <summary>
        /// Starts a timed backup of the database at every quarter hour.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void TimerTick(object sender, EventArgs args)
        {
            // The check uses only the wall-clock minute, so every tick that falls inside minute 0,
            // 15, 30 or 45 starts a backup.
            try {
                // Run backup every 15 minutes
                DateTime dt = DateTime.Now;
                if ((dt.Minute == 0) || (dt.Minute == 15) || (dt.Minute == 30) || (dt.Minute == 45)) {
                    if (db != null) {
                        // The backup folder is timed_backups under the startup path, and a
                        // backslash is added only when missing. For example, C:\App becomes
                        // C:\App\timed_backups\ and C:\App\ gives the same result.
                        string backupDirName = Application.StartupPath;
                        if (!backupDirName.EndsWith(@"\")) {
                            backupDirName += @"\";
                        }
                        backupDirName += @"timed_backups\";
                        // Backupper gets the folder, currentDatabasePath and the matched minute.
                        // Backup runs on a background thread, so the UI is not blocked and the
                        // thread does not keep the process alive at exit. The empty catch covers
                        // only building the path and starting the thread, not what Backup throws
                        // on the other thread.
                        ThreadStart ts = new Backupper(backupDirName, currentDatabasePath, dt.Minute).Backup;
                        new Thread(ts) { IsBackground = true }.Start();
                    }
                }
            } catch {
                // Don't do anything, some IO-Exception might occur, 
                // but don't show it for the user..
            }
        }

        /// <summary>
        /// Get a translation string, given its name.
        /// </summary>
        /// <param name="name">Name of the string.</param>
        /// <returns>The translation. If not found return the name parameter.</returns>
        public string GetString(string name)
        {
            // A call from another thread is moved to the UI thread by Invoke and re-enters
            // GetString there. Invoke returns an object, which is turned back into a string with
            // ToString.
            if (InvokeRequired)
            {
                return Invoke(new DoGetString(GetString), new object[] { name }).ToString();
            }
            string s = langHandler.GetLanguageString("Stringtable", name, languageCode);
            // An empty lookup result falls back to the key. A missing entry such as
            // DEMO_VERSION.Text is therefore shown as that literal text rather than as nothing.
            if (s == "")
            {
                s = name;
            }
            return s;
        }

        /// <summary>
        /// Get a translation string, given its name.
        /// </summary>
        /// <param name="name">Name of the string.</param>
        /// <returns>The translation. If not found return the name parameter.</returns>
        public string GetFormString(string formName, string name)
        {
            if (InvokeRequired)
            {
                return Invoke(new DoGetFormString(GetFormString), new object[] { formName, name }).ToString();
            }
            // This uses the same thread handling and fallback as GetString, but looks the name up
            // in the given form's section instead of Stringtable.
            string s = langHandler.GetLanguageString(formName, name, languageCode);
            if (s == "")
            {
                s = name;
            }
            return s;
        }

        /// <summary>
        /// Get the current language code.
        /// </summary>
        /// <returns>The language code.</returns>
        public string GetLanguageCode()
        {
            return languageCode;
        }

        /// <summary>
        /// Update a form with text conforming to the current language.
        /// </summary>
        /// <param name="form">The form where the controls are.</param>
        public void ChangeLanguage(Form form)
        {
            langHandler.ChangeLanguage(form, languageCode);
        }

        /// <summary>
        /// Loads any translations available into the Language menu.
        /// </summary>
        private void LoadAvailableTranslationsToMenu()
        {
            if (langHandler != null)
            {
                // Each entry maps a language code (key) to its display name (value). A null table
                // leaves the Language menu unchanged.
                Hashtable availableLanguages = langHandler.GetAvailableTranslations();
                if (availableLanguages == null)
                {
                    return;
                }
                foreach (DictionaryEntry entry in availableLanguages)
                {
                    string code = (string)entry.Key;
                    string translationName = (string)entry.Value;
                    try
                    {
                        ToolStripMenuItem menuItem = new ToolStripMenuItem();
                        menuItem.Text = translationName;
                        // The code is stored in Tag for MenuItemLanguageClick, and only the item
                        // matching the current languageCode is checked.
                        menuItem.Tag = code;
                        if (code == languageCode)
                        {
                            menuItem.Checked = true;
                        }
                        menuItem.Click += MenuItemLanguageClick;

                        toolStripMenuItemLanguages.DropDownItems.Add(menuItem);
                    } catch (Exception exception)
                    {
                        // An item that fails to build is traced and skipped, and the remaining
                        // languages are still added.
                        ErrorHandler.Trace(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Change ui language.
        /// </summary>
        /// <param name="languageCode">Language code.</param>
        /// <returns></returns>
        private bool ChangeUiLanguage(string languageCode)
        {
            // The parameter is what langHandler applies to this form, while the grids and results
            // control below are given the field this.languageCode. Without a langHandler, only the
            // menu captions, banner headers, backup folder and live tab visibility are refreshed.
            if (langHandler != null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    langHandler.ChangeLanguage(this, languageCode);
                    UpdateComboLanguages();
                }
                catch (Exception exception)
                {
                    // If the language cannot be applied, the cursor is reset, an error is reported
                    // and false is returned before any grid is touched.
                    Cursor = Cursors.Default;
                    ErrorHandler.ReportError(71, exception);
                    return false;
                }
                controlpointsGrid.LanguageChanged(this.languageCode);
                categoryGrid.LanguageChanged(this.languageCode);
                courseGrid.LanguageChanged(this.languageCode);
                competitorsGrid.LanguageChanged(this.languageCode);
                controlAndPunchcodesGrid.LanguageChanged(this.languageCode);
                teamMembersGrid.LanguageChanged(this.languageCode);
                teamsGrid.LanguageChanged(this.languageCode);
                competitionServerView.ApplyLanguage(this);
                // The results control gets a new LanguageHandler built from
                // raceclient_languagestrings.xml in the startup folder on each language change.
                ResultsControl.SetLanguage(new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + @"\raceclient_languagestrings.xml"), this.languageCode);
                // userRightsOwner is appended to the caption after langHandler has set it.
                Text = Text + "  " + userRightsOwner;
                Cursor = Cursors.Default;
            }
            toolStripMenuItemRecentFiles.Text = GetString("MENUITEM_RECENT_FILES.Text");
            toolStripMenuItemLanguages.Text = GetString("MENUITEM_LANGUAGES.Text");
            // Each live banner column header is translated using the column's Name as the string
            // key.
            for (int x = 0; x < listViewLiveBanners.Columns.Count; x++) {
                listViewLiveBanners.Columns[x].Text = GetString(listViewLiveBanners.Columns[x].Name);
            }
            competitionTab.UpdateBackupFolder();
            ShowOrHideLiveTab();
            return true;
        }

        /// <summary>
        /// Update the content of combo boxes after change of language.
        /// </summary>
        private void UpdateComboLanguages()
        {
            // A failure in one refresh is logged and skips the remaining refreshes, but the
            // language change that called this still completes.
            try {
                competitorsTab.UpdateComboLanguages();
                teamsTab.UpdateComboLanguages();
                LoadEmitCombos();
            } catch (Exception exception) {
                Log("UpdateComboLanguages", exception);
            }
        }

        /// <summary>
        /// Get a translation string for a named control.
        /// </summary>
        /// <param name="controlName">Name of control.</param>
        /// <returns>The translated string. If not found, return controlName parameter.</returns>
        public string GetLocalizedControlString(string controlName)
        {
            // Control names are looked up in the MainForm section with a .Text suffix. A control
            // named buttonPrint, for example, uses the key buttonPrint.Text.
            return GetFormString("MainForm", controlName + ".Text");
        }

        /// <summary>
        /// Gets a localized string.
        /// </summary>
        /// <param name="stringIdentifier">The name of the string to get.</param>
        /// <returns>The localized string.</returns>
        public string GetLocalizedString(string stringIdentifier)
        {
            return GetString(stringIdentifier);
        }

        public string HelpPath() {
            return UtilityClasses.Utilities.HelpPath(languageCode);
        }

        /// <summary>
        /// Show the offline client help.
        /// </summary>
        /// <param name="source">What page to show.</param>
        private void DoShowHelp(string source)
        {
            // If help in the current language cannot be opened, non-English codes get one retry
            // with the English help file. A failure of that retry is ignored, and the first
            // exception is traced in either case.
            try
            {
                Help.ShowHelp(this, HelpPath(), source);
            }
            catch (Exception e)
            {
                if (languageCode != "en")
                {
                    try
                    {
                        Help.ShowHelp(this, UtilityClasses.Utilities.HelpPath("en"), source);
                    }
                    catch
                    {
                    }
                }
                ErrorHandler.Trace(e);
            }
        }

        private void PictureBoxCategoryHelpClick(object sender, EventArgs e)
        {
            // Each help handler passes a page path that is resolved inside the help file chosen by
            // HelpPath for the current language.
            DoShowHelp("source/prerace_client/category_tab/managing_categories.htm");
        }

        private void PictureBoxControlpointsHelpClick(object sender, EventArgs e)
        {
            DoShowHelp("source/prerace_client/controlpoints_tab/managing_controlpoints.htm");
        }

        private void PictureBoxCoursesHelpClick(object sender, EventArgs e)
        {
            DoShowHelp("source/prerace_client/courses_tab/managing_courses.htm");
        }

        private void PictureBoxCompetitorsHelpClick(object sender, EventArgs e)
        {
            DoShowHelp("source/prerace_client/competitors_tab/managing_competitors.htm");
        }

        private void PictureBoxPrintHelpClick(object sender, EventArgs e)
        {
            DoShowHelp("source/prerace_client/prints_tab/managing_prints.htm");
        }

        private void pictureBoxTeamsHelp_Click(object sender, EventArgs e)
        {
            DoShowHelp("source/prerace_client/teams_tab/managing_competitors.htm");
        }

        private void pictureBoxCompetitionTabHelp_Click(object sender, EventArgs e) {
            DoShowHelp("source/prerace_client/competition_tab/managing_competition.htm");
        }

        /// <summary>
        /// Executes Index maintenance on the database.
        /// </summary>
        public void executeIndexMaintenance()
        {
            // This and the marshalled accessors below call themselves again through Invoke when
            // reached from another thread, so their db calls run on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new doExecuteIndexMaintenance(executeIndexMaintenance));
                return;
            }
            db.executeIndexMaintenance();
        }

        public Course[] GetAllCourses()
        {
            if (InvokeRequired)
            {
                return (Course[])Invoke(new DoGetAllCourses(GetAllCourses));
            }
            return db.GetAllCourses();
        }

        public Category[] GetAllCategories()
        {
            if (InvokeRequired)
            {
                return (Category[])Invoke(new DoGetAllCategories(GetAllCategories));
            }
            return db.GetAllCategories();
        }

        /// <summary>
        /// Get all persons for a certain competition
        /// </summary>
        /// <param name="competitionId"></param>
        /// <returns></returns>

        public Person[] GetAllPersons(int competitionId)
        {
            if (InvokeRequired)
            {
                return (Person[])Invoke(new DoGetAllPersons(GetAllPersons), new object[] { competitionId });
            }
            else
            {
                // competitionId is formatted straight into the SQL text, which joins PERSON_DAY
                // rows for that competition to their PERSON rows. The person's ROWVERSION is
                // returned under the alias PERSONROWVERSION.
                return db.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID", competitionId));
            }
        }

        public void AddPersons(List<ImportPerson> persons)
        {
            if (InvokeRequired)
            {
                Invoke(new DoAddPersons(AddPersons), new object[] { persons });
                return;
            }
            // The ImportPerson items are copied into a List<Person> for AddNewPersons. AddRange
            // accepts them because ImportPerson converts to Person.
            List<Person> ps = new List<Person>();
            ps.AddRange(persons);
            db.AddNewPersons(ps);
        }

        public void UpdatePersons(List<ImportPerson> persons)
        {
            if (InvokeRequired)
            {
                Invoke(new DoUpdatePersons(UpdatePersons), new object[] { persons });
                return;
            }
            // ModifyPersons takes a non-generic ArrayList, so the same items are copied into one.
            ArrayList a = new ArrayList();
            a.AddRange(persons);
            db.ModifyPersons(a);
        }

        public int GetDays()
        {
            if (InvokeRequired)
            {
                return (int)Invoke(new DoGetDays(GetDays));
            }
            return db.GetDayCount();
        }

        /// <summary>
        /// Get all persons in the competition regardless of competitionday.
        /// </summary>
        /// <returns></returns>
        public int GetAllPersonsCount()
        {
            if (InvokeRequired)
            {
                return (int)Invoke(new DoGetAllPersonsCount(GetAllPersonsCount));
            }
            return db.AllPersonCount();
        }

        /// <summary>
        /// Unlike the accessors above, these two call db directly without Invoke, on whatever
        /// thread calls them.
        /// </summary>
        public Controlpoint GetControlpoint(String controlCode)
        {
            return db.GetControlpoint(controlCode);
        }

        public void AddControlpoint(Controlpoint controlpoint)
        {
            db.AddControlpoint(controlpoint);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when disposing is true, while base.Dispose
            // runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
