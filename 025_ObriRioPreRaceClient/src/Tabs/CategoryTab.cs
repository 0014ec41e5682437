/*
 * Drives the category tab of the main form. Each public method handles one user action: it shows
 * the needed dialogs and confirmations, then hands the actual change to the form's CategoryGrid. A
 * wait cursor is shown while the grid works, and failures go to ErrorHandler. The competition type
 * stored by SetCompetitionType decides which buttons are usable, whether a removal deals with
 * teams or with competitors, and which importer or exporter variant runs. After a change, the
 * form's UpdateCategories refreshes the rest of the UI, with UpdateCompetitors added for removals.
 * Import and export both start from one selection dialog that routes to the CSV or database-file
 * paths.
 */
namespace ObriRio.PreRaceClient.Tabs
{
    using ObriRio.DataAccessLayer;
    using ObriRio.PreRaceClient.Export;
    using ObriRio.PreRaceClient.Forms;
    using ObriRio.PreRaceClient.Import;
    using ObriRio.UtilityClasses;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Holds no category data itself; everything except the competition type lives in the main form
    /// and its grid.
    /// </summary>
    internal class CategoryTab
    {
        MainForm parent;
        /// <summary>
        /// Stays at 1 until SetCompetitionType is called, so removal, import and export behave as
        /// for type 1 before that call.
        /// </summary>
        int competitionType = 1;

        /// <summary>
        /// Hides the unused competition numbers group box; LoadUnusedNumbers later fills its text
        /// box but does not make it visible.
        /// </summary>
        public CategoryTab(MainForm parent)
        {
            this.parent = parent;
            UI.GroupBoxCompetitionNumbersNotInUse.Visible = false;
        }

        MainForm UI
        {
            get { return this.parent; }
        }

        public void Close()
        {
            // Empties the category grid so no rows are left once the tab is closed.
            UI.CategoryGrid.ClearGrid(true);
        }

        public void SetCompetitionType(int competitionType)
        {
            // The stored type is used again by removal, import and export. Subcategories can be
            // added only under type 1, and copying to other days is offered only under type 2. A
            // value outside 1 to 3 leaves both buttons as they were, but it is still stored and
            // passed on to the grid.
            this.competitionType = competitionType;
            switch (competitionType)
            {
                case 1:
                    UI.ButtonAddSubCategory.Enabled = true;
                    UI.ButtonCopyCategoriesToDays.Visible = false;
                    break;
                case 2:
                    UI.ButtonAddSubCategory.Enabled = false;
                    UI.ButtonCopyCategoriesToDays.Visible = true;
                    break;
                case 3:
                    UI.ButtonAddSubCategory.Enabled = false;
                    UI.ButtonCopyCategoriesToDays.Visible = false;
                    break;
            }
            UI.CategoryGrid.SetCompetitionType(competitionType);
        }

        public void AddCategory()
        {
            try
            {
                UI.CategoryGrid.Focus();
                UI.Cursor = Cursors.WaitCursor;
                UI.CategoryGrid.AddCategory();
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(7, ex);
            }
            // The category list is refreshed and focus returned to the grid even when the add
            // failed, after the error has been reported.
            UI.UpdateCategories();
            UI.CategoryGrid.SetFocus();
        }

        public void AddSubcategory()
        {
            try
            {
                // Does nothing while the button is disabled, which SetCompetitionType does for
                // types 2 and 3, so a call that does not come from the button still cannot add a
                // subcategory under those types.
                if (!UI.ButtonAddSubCategory.Enabled)
                {
                    return;
                }
                UI.Cursor = Cursors.WaitCursor;
                UI.CategoryGrid.AddSubcategory();
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(43, ex);
            }
            UI.CategoryGrid.SetFocus();
        }

        public void RemoveCategory()
        {
            // Focus goes back to the grid whether the removal was done, refused or cancelled.
            this.DoRemoveCategory();
            UI.CategoryGrid.SetFocus();
        }

        public void CategoryUp()
        {
            // Moves the selected category one place up; the cursor goes back to default on both
            // the success and the failure path.
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                UI.CategoryGrid.CurrentCategoryUp();
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(94, ex);
            }
            UI.Cursor = Cursors.Default;
        }

        public void CategoryDown()
        {
            // Mirrors CategoryUp in the other direction and reports failures under the same error
            // code.
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                UI.CategoryGrid.CurrentCategoryDown();
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(94, ex);
            }
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Removes the single selected category or subcategory. The user confirms the removal
        /// first, then confirms again if the row still holds competitors or teams, which are
        /// removed along with it. Any No answer ends the method before anything is changed.
        /// </summary>
        private void DoRemoveCategory()
        {
            if (UI.CategoryGrid.MultipleSelected())
            {
                // Removing several rows at once is refused with a message.
                Utilities.OkMessageBox(UI.GetString("SELECT_ONLY_ONE_CATEGORY.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            // The confirmation text is picked from four variants: plain, with course, and the
            // named forms of both. For example, a category named M21 that has a course gets the
            // fourth text formatted with M21.
            string strConfirm = UI.GetString("CONFIRMATION_REMOVE_CATEGORY.Text");

            bool hasCourse = UI.CategoryGrid.HasCurrentCategoryCourse();
            if (hasCourse)
            {
                strConfirm = UI.GetString("CONFIRMATION_REMOVE_CATEGORY2.Text");
            }

            string categoryName = "";
            // A false result means no current category name can be read, so nothing is removed.
            if (!UI.CategoryGrid.GetCurrentCategoryName(ref categoryName))
            {
                return;
            }
            // An empty name keeps the unnamed text chosen above.
            if (categoryName.CompareTo("") != 0)
            {
                strConfirm = string.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY3.Text"), categoryName);
                if (hasCourse)
                {
                    strConfirm = string.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY4.Text"), categoryName);
                }
            }

            if (Utilities.MessageBox(strConfirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // At most one of these ends up non-null: teams for a type 3 category row, persons
            // otherwise, so Remove always gets at least one null argument.
            Person[] persons = null;
            List<Team> teams = null;
            // A category row is checked for teams or competitors of the whole category. A
            // subcategory row is checked only for its own competitors, and its warning names the
            // main category instead.
            if (UI.CategoryGrid.IsCurrentRowCategoryRow())
            {
                if (competitionType == 3)
                {
                    teams = UI.CategoryGrid.HasCurrentCategoryTeams();
                    // Teams are tested by count, competitors by null.
                    if (teams.Count > 0)
                    {
                        if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CATEGORY9.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        // The flag is raised only after the user agrees to lose the teams, before
                        // the removal itself runs.
                        UI.TeamTabEnteredFirstTime = true;
                    }
                }
                else
                {
                    persons = UI.CategoryGrid.HasCurrentCategoryCompetitors();
                    if (persons != null)
                    {
                        if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CATEGORY7.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        // Set only when the category still had competitors and the user accepted
                        // removing them.
                        UI.competitorTabEnteredFirstTime = true;
                    }
                }
            }
            else
            {
                persons = UI.CategoryGrid.HasCurrentSubcategoryCompetitors();
                if (persons != null)
                {
                    // The warning for a subcategory names its main category, so categoryName is
                    // overwritten with that name here.
                    UI.CategoryGrid.GetMainCategoryName(ref categoryName);
                    string str = string.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY8.Text"), categoryName);
                    if (Utilities.MessageBox(str, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    UI.competitorTabEnteredFirstTime = true;
                }
            }
            try
            {
                UI.Cursor = Cursors.WaitCursor;
                UI.CategoryGrid.Remove(persons, teams);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(8, ex);
            }
            // Both refreshes run even when Remove threw, after the error has been reported.
            UI.UpdateCategories();
            UI.UpdateCompetitors();
        }

        /// <summary>
        /// Copies the selected categories to other days of the same competition and shows a ready
        /// message only when the copy completed.
        /// </summary>
        public void CopySelectedToOtherDays()
        {
            try
            {
                int[] competitionIds = null;
                int count = UI.Db.GetDayCount();
                // With a single day there is nothing to copy to, so the method returns silently
                // without the ready message.
                if (count < 2)
                {
                    return;
                }
                // With exactly two days the target is the other day, chosen without asking: on day
                // 2 the list becomes {1}, on day 1 it stays {2}.
                if (count == 2)
                {
                    competitionIds = new int[] { 2 };
                    if (Database.CurrentCompetitionDay.CompetitionDay == 2)
                    {
                        competitionIds[0] = 1;
                    }
                }
                else
                {
                    // Three or more days need a choice in DaySelectionForm; cancelling ends the
                    // method without a message.
                    DaySelectionForm f = new DaySelectionForm(count, UI);
                    UI.ChangeLanguage(f);
                    if (f.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                    competitionIds = f.CompetitionIds;
                }
                UI.Cursor = Cursors.WaitCursor;
                UI.CategoryGrid.CopySelectedToOtherDays(competitionIds);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(165, ex);
                // Returning here keeps the ready message from appearing after a failed copy.
                return;
            }
            Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
            UI.CategoryGrid.Focus();
        }

        /// <summary>
        /// Builds a comma-separated list from the numbers loaded from the application folder. For
        /// example, 4, 9 and 15 give "4, 9, 15". A null or empty result, or any exception, leaves
        /// the text box empty.
        /// </summary>
        public void LoadUnusedNumbers()
        {
            try
            {
                UI.TextBoxUnusedNumbers.Text = "";
                int[] numbers = UnusedCompetitionNumbers.LoadNumbers(Application.StartupPath);
                if (numbers == null || numbers.Length == 0)
                {
                    return;
                }
                bool first = true;
                // The first number is written without a separator; each later one is appended
                // after ", ".
                foreach (int number in numbers)
                {
                    if (first)
                    {
                        first = false;
                        UI.TextBoxUnusedNumbers.Text = number.ToString();
                    }
                    else
                    {
                        UI.TextBoxUnusedNumbers.Text += ", " + number.ToString();
                    }
                }

            }
            catch
            {
                UI.TextBoxUnusedNumbers.Text = "";
            }
        }

        /// <summary>
        /// Serves import and export alike. The selection dialog's choice is mapped to one of the
        /// methods below, with the CSV arguments given as (update, allDays). Closing the dialog
        /// with anything but OK does nothing.
        /// </summary>
        public void ImportCategories()
        {
            try
            {
                ImportExportSelectionForm f = new ImportExportSelectionForm(competitionType);
                UI.ChangeLanguage(f);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ImportFromEdb)
                    {
                        ImportCategoriesFromEdb();
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ImportFromCsv)
                    {
                        ImportCategoriesFromCSV(false, false);
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ImportFromCsvAndUpdate)
                    {
                        ImportCategoriesFromCSV(true, false);
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ImportFromCsvAllDays)
                    {
                        ImportCategoriesFromCSV(false, true);
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ImportFromCsvAllDaysAndUpdate)
                    {
                        ImportCategoriesFromCSV(true, true);
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ExportToCsv)
                    {
                        ExportCategoriesToCSV(false);
                    }
                    else if (f.ImportExportType == ImportExportSelectionForm.ImportExportTypes.ExportToCsvAllDays)
                    {
                        ExportCategoriesToCSV(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions not caught inside the chosen method end up here.
                ErrorHandler.ReportError(137, ex);
            }
        }

        /// <summary>
        /// Writes categories of the current day, or of all days when allDays is set, to a CSV file
        /// the user picks. A false result from the exporter is shown as an unknown error rather
        /// than thrown.
        /// </summary>
        private void ExportCategoriesToCSV(bool allDays)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = UI.GetString("CSV_FILTER.Text");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    UI.Cursor = Cursors.WaitCursor;
                    CategoriesExporter exporter = new CategoriesExporter(competitionType, UI.Db, UI, UI);
                    if (exporter.ExportCategoriesToCSV(dlg.FileName, allDays))
                    {
                        Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        Utilities.OkMessageBox(UI.GetString("UNKNOWN_ERROR2.Text"), MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(138, ex);
                UI.Cursor = Cursors.Default;
            }
            // Resets the cursor on every path, including a cancelled dialog.
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The update and allDays flags come straight from the selection dialog.
        /// </summary>
        private void ImportCategoriesFromCSV(bool update, bool allDays)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.CheckFileExists = true;
                dlg.Filter = UI.GetString("CSV_FILTER.Text");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    UI.Cursor = Cursors.WaitCursor;
                    CategoriesImporter importer = new CategoriesImporter(competitionType, UI.Db, UI, UI);
                    if (importer.ImportCategories(dlg.FileName, update, allDays, out int count, out string additionsString))
                    {
                        // On success the grid is reloaded from the database before the message
                        // reports the count of added categories and the importer's additions text.
                        UI.CategoryGrid.LoadGrid(true);
                        UI.UpdateCategories();
                        Utilities.OkMessageBox(string.Format(UI.GetString("CATEGORIES_ADDED_COUNT.Text"), count, additionsString), MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        Utilities.OkMessageBox(UI.GetString("UNKNOWN_ERROR2.Text"), MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(137, ex);
                UI.Cursor = Cursors.Default;
            }
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Copies categories from another competition database file into the current one. The
        /// current file itself, files that cannot be opened, files below revision 14 and multi-day
        /// files are all refused with a message, and no change is made.
        /// </summary>
        private void ImportCategoriesFromEdb()
        {
            // Open dialog
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = UI.GetString("EDB_FILTER.Text");
            dlg.CheckFileExists = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Paths are compared case-insensitively, so the current file picked with different
                // letter case is still recognised.
                if (dlg.FileName.ToLower() == UI.CurrentDatabasePath.ToLower())
                {
                    Utilities.OkMessageBox(UI.GetString("CURRENT_COMPETITION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                CompetitionDatabase database = null;

                // Any failure while opening or reading the file is traced and reported as the file
                // not being a competition database.
                try
                {
                    database = new CompetitionDatabase(dlg.FileName);
                    if (database.getDatabaseRevision() < 14)
                    {
                        Utilities.OkMessageBox(UI.GetString("TOO_OLD_VERSION.Text"), MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                    Utilities.OkMessageBox(UI.GetString("NOT_OBRIRIO_FILE.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                bool removeOldCategories = false;
                // The question is asked only when the grid already has rows. Cancel aborts, Yes
                // replaces the existing categories, and No adds the imported ones to them.
                if (UI.CategoryGrid.RowCount() > 0)
                {
                    // Ask if old categories should be removed.
                    DialogResult dr = Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CATEGORY5.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (dr == DialogResult.Yes)
                    {
                        removeOldCategories = true;
                    }
                }

                // The day count is checked after the removal question, so a multi-day file is
                // refused only once the user has answered; nothing has been removed by then.
                if (database.GetDayCount() > 1)
                {
                    Utilities.OkMessageBox(UI.GetString("CANNOT_IMPORT_CATEGORIES_FROM_MULTIDAY_COMPETITION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                // do the import
                UI.Cursor = Cursors.WaitCursor;
                try
                {
                    UI.CategoryGrid.LoadCategoriesFromOtherDatabase(database, removeOldCategories);
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(9, ex);
                }
                finally
                {
                    UI.Cursor = Cursors.Default;
                    // The category list is refreshed whether the import succeeded or failed.
                    UI.UpdateCategories();
                }
            }
        }
    }
}
