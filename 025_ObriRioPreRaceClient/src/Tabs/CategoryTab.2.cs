/*
 * Drives the category tab of the main form: it enables buttons per competition type and delegates
 * adding, removing, reordering, copying, importing and exporting categories to the form's category
 * grid. Each action sets a wait cursor, calls the grid, restores the cursor and reports any
 * exception through ErrorHandler with an action-specific code. It then refreshes the grid or the
 * form's category and competitor views as needed. SetCompetitionType stores the type that
 * DoRemoveCategory later uses to choose between removing teams or persons. Imports go through a
 * selection dialog that picks the CSV or database-file path, and unused competition numbers are
 * read from an XML file in the program's startup folder.
 */
using System;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Tabs
{

    /// <summary>
    /// Handles category tab in main form.
    /// </summary>
    internal class CategoryTab
    {
        /// <summary>
        /// These values match the competition type numbers passed to SetCompetitionType. The field
        /// below defaults to 1, a normal competition, until that method is called.
        /// </summary>
        private const int NormalCompetition = 1;
        private const int MultidayCompetition = 2;
        private const int RelayCompetition = 3;

        private MainForm parent;
        private int competitionType = 1;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="parent">MainForm object reference</param> 
        public CategoryTab(MainForm parent)
        {
            this.parent = parent;
            // The unused-numbers group box starts hidden, and nothing in this class shows it
            // again.
            UI.GroupBoxCompetitionNumbersNotInUse.Visible = false;
        }

        /// <summary>
        /// Short alias for the parent form, used by all members.
        /// </summary>
        private MainForm UI
        {
            get { return parent; }
        }

        /// <summary>
        /// Clears and updates category view.
        /// </summary>
        public void Close()
        {
            UI.CategoryGrid.ClearGrid(true);
        }

        /// <summary>
        /// Sets the type for competition (CompetitionDatabase.CompetitionType). It is used when user
        /// tries to add a new class.
        /// </summary>
        /// <param name="competitionType">competition type</param> 
        public void SetCompetitionType(int competitionType)
        {
            this.competitionType = competitionType;
            // Subcategories can be added only in normal competitions, and copying to other days is
            // offered only in multiday ones. An unknown type leaves both buttons as they are but
            // is still passed to the grid.
            switch (competitionType)
            {
                case NormalCompetition:
                    UI.ButtonAddSubCategory.Enabled = true;
                    UI.ButtonCopyCategoriesToDays.Visible = false;
                    break;
                case MultidayCompetition:
                    UI.ButtonAddSubCategory.Enabled = false;
                    UI.ButtonCopyCategoriesToDays.Visible = true;
                    break;
                case RelayCompetition:
                    UI.ButtonAddSubCategory.Enabled = false;
                    UI.ButtonCopyCategoriesToDays.Visible = false;
                    break;
                default:
                    break;
            }
            UI.CategoryGrid.SetCompetitionType(competitionType);
        }
        /// <summary>
        /// Adds a new category.
        /// </summary>
        public void AddCategory()
        {
            try
            {
                // Focus moves to the grid before the new row is added.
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

            // The category lists are refreshed and focus is restored even when adding failed.
            UI.UpdateCategories();
            UI.CategoryGrid.SetFocus();
        }
        /// <summary>
        /// Adds a new subcategory.
        /// </summary>
        public void AddSubcategory()
        {
            try
            {
                // The button state set in SetCompetitionType also blocks callers other than the
                // button itself. This early return leaves without restoring grid focus.
                if (!UI.ButtonAddSubCategory.Enabled)
                    return;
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
        /// <summary>
        /// Removes current selected category.
        /// </summary>
        public void RemoveCategory()
        {
            DoRemoveCategory();
            UI.CategoryGrid.SetFocus();
        }
        /// <summary>
        /// Moves the current category up.
        /// </summary>
        public void CategoryUp()
        {
            // The cursor is reset in the catch and again after it, so it never stays a wait
            // cursor. Moving up and moving down share error code 94.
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
        /// <summary>
        /// Moves the current category down.
        /// </summary>
        public void CategoryDown()
        {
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
        /// Asks for confirmation, works out which dependent data to remove, then removes the
        /// current grid row and refreshes the form. Removal is refused when more than one row is
        /// selected.
        /// </summary>
        private void DoRemoveCategory()
        {
            if (UI.CategoryGrid.MultipleSelected())
            {
                Utilities.OkMessageBox(UI.GetString("SELECT_ONLY_ONE_CATEGORY.Text"), MessageBoxIcon.Asterisk);
                return;
            }
            // The confirmation text has four forms: without or with courses, and each of those
            // with the category name inserted when the name is not empty.
            string removeTxt = UI.GetString("CONFIRMATION_REMOVE_CATEGORY.Text");
            bool hasCourses = UI.CategoryGrid.HasCurrentCategoryCourse();
            if (hasCourses)
                removeTxt = UI.GetString("CONFIRMATION_REMOVE_CATEGORY2.Text");

            string name = "";
            // If the current name cannot be read, nothing is removed and no message is shown.
            if (!UI.CategoryGrid.GetCurrentCategoryName(ref name))
                return;
            if (name.CompareTo("") != 0)
            {
                removeTxt = String.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY3.Text"), name);
                if (hasCourses)
                    removeTxt = String.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY4.Text"), name);
            }

            if (Utilities.MessageBox(removeTxt,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            Person[] persons = null;
            System.Collections.Generic.List<Team> teams = null;
            // Category rows in relay competitions collect teams, and those in other competitions
            // collect persons; subcategory rows collect persons. A second confirmation is asked
            // only when such dependents exist, and answering No cancels the whole removal.
            if (UI.CategoryGrid.IsCurrentRowCategoryRow())
            {
                if (competitionType == RelayCompetition)
                {
                    // teams is a list here even when empty, while persons stays null.
                    teams = UI.CategoryGrid.HasCurrentCategoryTeams();
				    if (teams.Count > 0) {
						if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CATEGORY9.Text"), 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						    return;
					    UI.TeamTabEnteredFirstTime = true;
                    }
				}
				else
				{
					persons = UI.CategoryGrid.HasCurrentCategoryCompetitors();
				    if (persons != null) {					
						if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CATEGORY7.Text"), 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						    return;
						UI.competitorTabEnteredFirstTime = true;
					}
				}
            }
            else
            {
                persons = UI.CategoryGrid.HasCurrentSubcategoryCompetitors();
                if (persons != null)
                {
                    // name is replaced by the parent category's name for the subcategory warning.
                    UI.CategoryGrid.GetMainCategoryName(ref name);
                    string txt = String.Format(UI.GetString("CONFIRMATION_REMOVE_CATEGORY8.Text"), name);
					if (Utilities.MessageBox(txt,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                    UI.competitorTabEnteredFirstTime = true;
                }
            }

            try
            {
                UI.Cursor = Cursors.WaitCursor;
                // persons and teams are never both non-null, so Remove gets whichever one the
                // branch above filled.
                UI.CategoryGrid.Remove(persons, teams);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(8, ex);
            }

            // Both views are refreshed even when removal failed.
            UI.UpdateCategories();
            UI.UpdateCompetitors();
        }
        
        /// <summary>
        /// Copies selected categories to other competition days.
        /// </summary>
        public void CopySelectedToOtherDays()
        {
            try
            {
                int[] competitionIds = null;
                // With fewer than two days there is no other day, and nothing happens.
                int competitionDayCount = UI.Db.GetDayCount();
                if (competitionDayCount < 2)
                    return;
                // With two days the target is the other day: current day 2 gives {1}, and day 1
                // gives {2}. With more days the user picks the targets in DaySelectionForm, and
                // Cancel stops the copy.
                if (competitionDayCount == 2)
                {
                    competitionIds = new int[1];
                    competitionIds[0] = 2;
                    if (Database.CurrentCompetitionDay.CompetitionDay == 2)
                        competitionIds[0]=1;
                }
                else
                {
                    DaySelectionForm daySelectionForm = new DaySelectionForm(competitionDayCount, UI);
                    UI.ChangeLanguage(daySelectionForm);
                    if (daySelectionForm.ShowDialog() == DialogResult.Cancel)
                        return;
                    competitionIds = daySelectionForm.CompetitionIds;
                }
                UI.Cursor = Cursors.WaitCursor;
                UI.CategoryGrid.CopySelectedToOtherDays(competitionIds);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(165, ex);
                // After an error, the READY message and grid focus are skipped.
                return;
            }
            Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
            UI.CategoryGrid.Focus();
        }
        /// <summary>
        /// Loads unused competition numbers.
        /// </summary>
        public void LoadUnusedNumbers()
        {
            try
            {
                // The text box is cleared first, so a missing file, an empty list or any failure
                // leaves it empty.
                UI.TextBoxUnusedNumbers.Text = "";
                int[] numbers = PreRaceClient.UnusedCompetitionNumbers.LoadNumbers
                    (Application.StartupPath);
                if (numbers != null && numbers.Length > 0)
                {
                    bool first = true;
                    // Numbers are joined with ", ", so 3, 8 and 12 give "3, 8, 12".
                    foreach (int id in numbers)
                    {
                        if (first)
                        {
                            first = false;
                            UI.TextBoxUnusedNumbers.Text = id.ToString();
                        }
                        else
                            UI.TextBoxUnusedNumbers.Text += ", " + id.ToString();
                    }
                }
            }
            catch
            {
                UI.TextBoxUnusedNumbers.Text = "";
            }
        }
        /// <summary>
        /// Runs ImportExportSelectionForm for importing/exporting categories.
        /// </summary>
        public void ImportCategories()
        {
            try
            {
                ImportExportSelectionForm f = new ImportExportSelectionForm();
                UI.ChangeLanguage(f);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // 0 imports from a competition database file, 1 rewrites categories from CSV,
                    // 2 updates them from CSV and 3 exports to CSV; any other value does nothing.
                    if (f.ImportExportType == 0)
                        this.ImportCategoriesFromEdb();
                    else if (f.ImportExportType == 1)
                        this.ImportCategoriesFromCSV(false);
                    else if (f.ImportExportType == 2)
                        this.ImportCategoriesFromCSV(true);
                    else if (f.ImportExportType == 3)
                        this.ExportCategoriesToCSV();
                }
            }

            catch (Exception ex)
            {
                ErrorHandler.ReportError(137, ex);
            }
        }
        /// <summary>
        /// Exports categories to CSV file.
        /// </summary>
        private void ExportCategoriesToCSV()
		{
			System.IO.StreamWriter sw = null;
			try
			{
				SaveFileDialog sf = new SaveFileDialog();
				sf.Filter = UI.GetString("CSV_FILTER.Text");

				if (sf.ShowDialog() == DialogResult.OK)
				{
					UI.Cursor = Cursors.WaitCursor;
					// The file is overwritten using the system default encoding, the same encoding
					// the CSV import reads with.
					sw = new System.IO.StreamWriter(sf.FileName, false, System.Text.Encoding.Default);
					UI.CategoryGrid.ExportCategories(sw);
					Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(138, ex);
				UI.Cursor = Cursors.Default;
			}
			// The writer is closed after the READY message, both on success and after an error.
			if (sw != null)
			{
				try { sw.Close(); }
				catch {}
			}

			UI.Cursor = Cursors.Default;
		}
        /// <summary>
        /// Import categories from given csv-file, empty file or runs update as wanted
        /// </summary>
        /// <param name="update">true to update otherwise rewrite</param>
		private void ImportCategoriesFromCSV(bool update)
		{
			System.IO.StreamReader sr = null;
			try
			{
				OpenFileDialog of = new OpenFileDialog();
				of.CheckFileExists = true;
				of.Filter = UI.GetString("CSV_FILTER.Text");

				if (of.ShowDialog() == DialogResult.OK)
				{
					UI.Cursor = Cursors.WaitCursor;
					sr = new System.IO.StreamReader(of.FileName, System.Text.Encoding.Default);
					int nbr = 0;
					string info = "";
					// ReadCategories reports how many categories were added plus extra info, which
					// fill the message shown after the grid and category lists are reloaded.
					UI.CategoryGrid.ReadCategories(sr, out nbr, out info, update);
					UI.CategoryGrid.LoadGrid(true);
					UI.UpdateCategories();
					string msg = string.Format(UI.GetString("CATEGORIES_ADDED_COUNT.Text"), nbr, info);
					Utilities.OkMessageBox(msg, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError(137, ex);
				UI.Cursor = Cursors.Default;
			}
			if (sr != null)
			{
				try { sr.Close(); }
				catch {}
			}

			UI.Cursor = Cursors.Default;
		}
        /// <summary>
        /// import categories from edb file
        /// </summary>
        private void ImportCategoriesFromEdb()
        {
            OpenFileDialog of = new OpenFileDialog();
            of.Filter = UI.GetString("EDB_FILTER.Text");
            of.CheckFileExists = true;
            if (of.ShowDialog() == DialogResult.OK)
            {
                // Importing from the competition file that is already open is refused, and the
                // paths are compared case-insensitively.
                if (of.FileName.ToLower() == UI.CurrentDatabasePath.ToLower())
                {
                    Utilities.OkMessageBox(UI.GetString("CURRENT_COMPETITION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }
                CompetitionDatabase db = null;
                try
				{
					db = new CompetitionDatabase(of.FileName);
				    // Files below database revision 14 are rejected; any error while opening is
				    // reported as not a ObriRio file.
				    if (db.getDatabaseRevision() < 14) {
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
                bool deleteAll = false;
                // The user is asked whether to delete existing categories first only when the grid
                // already has rows: Yes deletes them, No keeps them and Cancel stops.
                if (UI.CategoryGrid.RowCount() > 0)
                {
                    DialogResult deleteCurrent = Utilities.MessageBox(UI.GetString
                        ("CONFIRMATION_REMOVE_CATEGORY5.Text"), MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
                    if (deleteCurrent == DialogResult.Cancel)
                        return;
                    else if (deleteCurrent == DialogResult.Yes)
                        deleteAll = true;
                }
                // Multiday source files are rejected only after that question has been answered.
                if (db.GetDayCount() > 1)
                {
                    Utilities.OkMessageBox(UI.GetString("CANNOT_IMPORT_CATEGORIES_FROM_MULTIDAY_COMPETITION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }
                UI.Cursor = Cursors.WaitCursor;
                try
                {
                    UI.CategoryGrid.LoadCategoriesFromOtherDatabase(db, deleteAll);
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(9, ex);
                }
                finally
                {
                    // finally restores the cursor and refreshes the categories whether or not
                    // loading succeeded.
                    UI.Cursor = Cursors.Default;
                    UI.UpdateCategories();
                }
            }
        }
        
    }
}
