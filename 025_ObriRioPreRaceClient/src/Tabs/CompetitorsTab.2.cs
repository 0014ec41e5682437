/*
 * Runs the competitors tab of the main form: it fills the category and club filter combo boxes,
 * reloads the competitors grid from the selected filters, and keeps the "grid / database" count
 * label current. Both filter lists are rebuilt by static helpers that always put a sentinel "all"
 * entry first and try to restore the previous selection, so any LoadGrid call has to come after
 * they run. On later visits to the tab, only the parts that other tabs flagged as modified are
 * refreshed. Vacant placeholder persons are added and removed through SQL on PERSON and
 * PERSON_DAY. Import runs a reader on a background thread whose progress callback is marshalled
 * back to the UI thread, while export writes one line per person.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;
using ObriRio.UserRightsHandler;
using ObriRio.DrameTra;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Tabs
{
	/// <summary>
	/// Holds no competitor data of its own; every action works on controls and the database owned
	/// by the main form, reached through UI.
	/// </summary>
	class CompetitorsTab : PreRaceClientTabBase
	{
		/// <summary>
		/// The owning main form, also exposed through the UI property; all grids, combo boxes and
		/// the database are read from it.
		/// </summary>
		private MainForm parent;

		/// <summary>
		/// Progress window for an import; it is created and shown before the reader thread starts,
		/// because onCompetitorsReadingProgress steps and closes it.
		/// </summary>
		private LoadingForm loadingForm;

		/// <summary>
		/// Sentinel category with Id -1, always the first item of the category combo; SetFilters
		/// recognises it by reference, and its -1 Id is what LoadGrid receives when it is selected.
		/// </summary>
		private Category allCategoriesFilter;

		/// <summary>
		/// Sentinel club with id -1, always kept as the first item of the club combo and selected
		/// whenever no earlier club can be restored.
		/// </summary>
		private RunnerRegisterClub allClubsFilter;

		/// <summary>
		/// Multiday mode and number of days, set only through SetMultiday; AddVacants, import and
		/// export read them.
		/// </summary>
		private bool multiday = false;
		private int dayCount = 1;

		public CompetitorsTab(MainForm parent)
			:base(parent)
		{
			this.parent = parent;

			// The sentinel is built for the current day and marked by Id -1, so selecting it
			// passes -1 as the category id.
			this.allCategoriesFilter = new Category(Database.CurrentCompetitionDay);
			this.allCategoriesFilter.Id = -1;
			this.allCategoriesFilter.Name = this.GetString("ALL_CATEGORIES.Text");
			
			this.UI.ComboBoxCategoryFilter.Items.Add(this.allCategoriesFilter);

			this.allClubsFilter = new RunnerRegisterClub(-1, this.GetString("ALL_CLUBS.Text"), "", "");
			this.UI.ComboBoxClubFilter.Items.Add(this.allClubsFilter);
			// Selecting the sentinel now means the first LoadClubsToFilter call sees it as the
			// previous selection and keeps it.
			this.UI.ComboBoxClubFilter.SelectedItem = this.allClubsFilter;
		}

		// convenience method
		private MainForm UI 
		{
			get{ return parent; }
		}

		/// <summary>
		/// Pushes multiday mode to the grid; the fill checkbox is visible and checked only in
		/// multiday mode, and the fill is applied at once with the same flag.
		/// </summary>
		public void SetMultiday(bool multiday, int dayCount)
		{
			this.multiday = multiday;
			this.dayCount = dayCount;
			this.UI.CompetitorsGrid.SetMultiday(multiday, dayCount);
			this.UI.CheckBoxMultidayFill.Visible = multiday;
			this.UI.CheckBoxMultidayFill.Checked = multiday;

			this.UI.CompetitorsGrid.MultiDayFill(multiday);
		}

		/// <summary>
		/// Reapplies the multiday fill with whatever the checkbox now shows.
		/// </summary>
		public void checkBoxMultidayFill_CheckedChanged()
		{
			this.UI.CompetitorsGrid.MultiDayFill(this.UI.CheckBoxMultidayFill.Checked);
		}

		/// <summary>
		/// The first entry to the tab applies stored settings, fills both filters and loads the
		/// grid. Every later entry only rebuilds what the category grid, course grid or club flag
		/// report as changed, and clears each flag once it is handled.
		/// </summary>
		public void TabSelecting(TabControlCancelEventArgs e)
		{
			if (this.UI.competitorTabEnteredFirstTime)
			{
				this.UI.Cursor = Cursors.WaitCursor;

				// load settings
				Settings settings = new Settings();
				Section section = settings.GetSection("CompetitorsGrid");
				// Both entries default to "0" when missing, so only a stored "1" turns a feature
				// on.
				string fast = section.GetEntryValue("fast", "0");
				string club = section.GetEntryValue("club", "0");

				if (fast == "1")
				{
					this.UI.CompetitorsGrid.TabSearch = true;
					this.UI.CompetitorsGrid.AddRowWithDownArrow = true;
					this.UI.CheckBoxAdvancedFast.Checked = true;
				}

				if (club == "1")
				{
					this.UI.CompetitorsGrid.UpdateClub = true;
					this.UI.CheckBoxAdvanced.Checked = true;
				}

                // The filters must be filled before LoadGrid, which reads the SelectedItem of both
                // combos.
                LoadCategoriesToFilter();

                LoadClubsToFilter();
				try
				{
					this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
						this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);
				}
				catch (Exception exc)
				{
					// The cursor is reset before the error is reported so the dialog is shown with
					// a normal cursor.
					this.UI.Cursor = Cursors.Default;
					ErrorHandler.ReportError(75, exc);
					this.Log("TabSelecting", exc);
				}

				this.UI.Cursor = Cursors.Default;

				this.UpdateCompetitorCount();

				// Clearing this flag keeps the next tab selection from rebuilding categories that
				// were just loaded.
				this.UI.CategoryGrid.DataModified = false;

			}
			else 
			{
				this.UI.Cursor = Cursors.WaitCursor;

				// Category edits on the category tab force both the filter list and the grid's
				// category choices to be rebuilt.
				if (this.UI.CategoryGrid.DataModified)
				{
					LoadCategoriesToFilter();
					this.UI.CompetitorsGrid.UpdateCategories();
					this.UI.CategoryGrid.DataModified = false;
				}

				if (this.UI.CourseGrid.CoursesModified)
				{
					this.UI.CompetitorsGrid.UpdateCourses();
					this.UI.CourseGrid.CoursesModified = false;
				}

				// The grid's clubs are refreshed before the club combo is rebuilt, and then the
				// main form's flag is cleared.
				if (UI.updateClubs)
				{
					this.UI.CompetitorsGrid.UpdateClubs();
                    LoadClubsToFilter();
					UI.updateClubs = false;
				}

				this.UI.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Categories and clubs depend on the current competition day, so both filters are rebuilt
		/// before the grid is reloaded for the new day.
		/// </summary>
		public void DayChanged()
		{
			this.UI.Cursor = Cursors.WaitCursor;

			LoadCategoriesToFilter();

			 LoadClubsToFilter();

			try
			{
					this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
						this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);
			}
			catch (Exception exc)
			{
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(75, exc);
				this.Log("DayChanged", exc);
			}

			this.UI.Cursor = Cursors.Default;

			UpdateCompetitorCount();
		}

        /// <summary>
        /// Rebuilds the category combo as [sentinel, categories of the current day] and chooses the
        /// selection. If the old item is still present, it is kept, except that the sentinel gives
        /// way to the first real category. If it is missing, the category is looked up again by
        /// name on the current day. Otherwise index 1 is chosen, or the sentinel when no categories
        /// exist. For example, with items [All, D10, H10] and "All" previously selected, D10 is
        /// chosen.
        /// </summary>
        public static void LoadCategoriesToFilter(ComboBox comboBoxCategoryFilter, CompetitionDatabase db, Category allCategoriesFilter)
        {
            // Read before Clear, which drops the selection.
            Category oldCategory = (Category)comboBoxCategoryFilter.SelectedItem;

            comboBoxCategoryFilter.Items.Clear();
            comboBoxCategoryFilter.Items.Add(allCategoriesFilter);

            // When db is null or returns no categories, only the sentinel remains and is selected.
            Category[] categories = null;
			if (db != null)
			{
				 categories = db.GetCategoriesOfCurrentDay();
			}
            if (categories != null)
            {
                foreach (Category cat in categories)
                {
                    comboBoxCategoryFilter.Items.Add(cat);
                }
            }
            try
            {
                if (oldCategory == null)
                {
                    if (comboBoxCategoryFilter.Items.Count > 1)
                    {
                        comboBoxCategoryFilter.SelectedIndex = 1;
                    }
                    else
                    {
                        comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
                    }
                }
                else
                {
                    // Contains depends on how Category compares items, so an equal category from
                    // the reload counts as still present.
                    if (comboBoxCategoryFilter.Items.Contains(oldCategory))
                    {
                        if (oldCategory == allCategoriesFilter && comboBoxCategoryFilter.Items.Count > 1)
                        {
                            comboBoxCategoryFilter.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBoxCategoryFilter.SelectedItem = oldCategory;
                        }
                    }
                    else
                    {
						// The reload may produce new Category objects, so a missing old selection
						// is looked up by name on the current day, and the result is selected only
						// if the combo holds it.
						if (db != null)
						{
							oldCategory = db.GetCategoryByNameOfCurrentDay(oldCategory.Name);
						}

						if (oldCategory == null)
                        {
                            if (comboBoxCategoryFilter.Items.Count > 1)
                            {
                                comboBoxCategoryFilter.SelectedIndex = 1;
                            }
                            else
                            {
                                comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
                            }
                        }
                        else if (comboBoxCategoryFilter.Items.Contains(oldCategory))
                        {
                            comboBoxCategoryFilter.SelectedItem = oldCategory;
                        }
                        else if (comboBoxCategoryFilter.Items.Count > 1)
                        {
                            comboBoxCategoryFilter.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure the fallback is the same as for a category that cannot be found:
                // the first real category, or the sentinel.
                ErrorHandler.Trace(e);
                // category has no longer any limit time, therefore it is not displayed
                if (comboBoxCategoryFilter.Items.Count > 1)
                {
                    comboBoxCategoryFilter.SelectedIndex = 1;
                }
                else
                {
                    comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
                }

            }
        }

        /// <summary>
        /// Instance form of the helper, bound to the main form's combo, database and this tab's
        /// sentinel.
        /// </summary>
        public void LoadCategoriesToFilter()
        {
            LoadCategoriesToFilter(this.UI.ComboBoxCategoryFilter, this.UI.Db, this.allCategoriesFilter);
        }

        /// <summary>
        /// Renames both sentinels in place to the current language and then rebuilds both combos so
        /// the new text is shown; for the club sentinel the Acronym is what gets changed.
        /// </summary>
        public void UpdateComboLanguages()
        {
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

        /// <summary>
        /// Rebuilds the club combo from two sources: club names in the competition database
        /// (wrapped as id -2 clubs) and clubs in the local runner register. With one source, its
        /// clubs follow the sentinel in source order. With both, blank names are dropped,
        /// duplicates are merged and the list is sorted. The previous selection is restored when
        /// still present, and the sentinel is chosen otherwise.
        /// </summary>
        public static void LoadClubsToFilter(ComboBox comboBoxClubFilter, CompetitionDatabase db, RunnerRegisterDatabase runnerRegisterDb, RunnerRegisterClub allClubsFilter)
        {
            // Read before Clear, since clearing the items loses the selection.
            RunnerRegisterClub oldClub = (RunnerRegisterClub)comboBoxClubFilter.SelectedItem;

			try
            {             
                // get clubs from the competition database and from the local runnerregister database
                String[] dbClubs = null;
				if (db != null)
				{
					dbClubs = db.GetAllDifferentClubs();
				}
                RunnerRegisterClub[] localClubs = null;
				if (runnerRegisterDb != null)
				{
						localClubs = runnerRegisterDb.GetAllClubsFromLDB();
				}

                // remove all items
                comboBoxClubFilter.Items.Clear();

                // case 1: no clubs found 
                if (localClubs == null && dbClubs == null)
			    {
					// only the "all clubs" entry is shown
					comboBoxClubFilter.Items.Add(allClubsFilter);
	                comboBoxClubFilter.SelectedItem = allClubsFilter;
				    return;
			    }
			
                List<RunnerRegisterClub> allClubs;
                if (localClubs == null)
                {
                    comboBoxClubFilter.Items.Add(allClubsFilter);
                    foreach (String clubName in dbClubs)
                    {
                        comboBoxClubFilter.Items.Add(new RunnerRegisterClub(-2, clubName, clubName, ""));
                    }
                }
                else if (dbClubs == null)
                {
                    comboBoxClubFilter.Items.Add(allClubsFilter);
                    comboBoxClubFilter.Items.AddRange(localClubs);
                }
                else
                {
                    allClubs = new List<RunnerRegisterClub>();
                    allClubs.AddRange(localClubs);
                    foreach (String clubName in dbClubs)
                    {
                        // Only the merged case skips empty or whitespace-only names; the
                        // competition-only case adds every name as given.
                        if ("" != clubName.Trim())
                        {
                            RunnerRegisterClub rrc = new RunnerRegisterClub(-2, clubName, clubName, "");
                            // Contains uses RunnerRegisterClub's comparison, so a competition club
                            // equal to a local club is not added twice.
                            if (!allClubs.Contains(rrc))
                            {
                                allClubs.Add(rrc);
                            }
                        }
                    }

                    // Sorting happens before the sentinel is added, so the sentinel stays at the
                    // top.
                    allClubs.Sort(new RunnerRegisterClubComparer());

                    comboBoxClubFilter.Items.Add(allClubsFilter);
                    comboBoxClubFilter.Items.AddRange(allClubs.ToArray());
                }

                try
                {
                    // View the last selected club by default
                    if (oldClub == null)
                    {
                        comboBoxClubFilter.SelectedItem = allClubsFilter;
                    }
                    else if (comboBoxClubFilter.Items.Contains(oldClub))
                    {
                        comboBoxClubFilter.SelectedItem = oldClub;
                    }
                    else
                    {
                        comboBoxClubFilter.SelectedItem = allClubsFilter;
                    }
                }
                catch (Exception e)
                {
                    // club not found anymore
                    ErrorHandler.Trace(e);
                    comboBoxClubFilter.SelectedItem = allClubsFilter;
                }
            }
            catch (Exception e1)
            {
                // Any failure while reading or filling leaves the combo with only the sentinel
                // selected, then reports the error.
                comboBoxClubFilter.Items.Clear();
				comboBoxClubFilter.Items.Add(allClubsFilter);
	            comboBoxClubFilter.SelectedItem = allClubsFilter;
                ErrorHandler.ReportError(47, e1);
            }
        }

        public void LoadClubsToFilter()
        {
            LoadClubsToFilter(this.UI.ComboBoxClubFilter, this.UI.Db, this.UI.RunnerRegisterDb, this.allClubsFilter);
        }

		/// <summary>
		/// Shows or hides the competition-specific grid columns.
		/// </summary>
		public void ShowAdditionalColumns(Boolean show)
		{
			this.UI.CompetitorsGrid.ShowCompetitionColumns(show);
			// always focus the competitors grid
			// because else the scroll wheel scrolls the tabs and not the grid
			this.UI.CompetitorsGrid.SetFocus();			
		}

		private void ButtonAddCompetitorClick(object sender, EventArgs e)
		{
			this.AddCompetitor();
		}

		private void ButtonRemoveCompetitorClick(object sender, EventArgs e)
		{
			this.RemoveCompetitor();
		}

		private void ButtonSetFiltersClick(object sender, EventArgs e)
		{
			this.SetFilters();
		}

		/// <summary>
		/// For each category of the current day, creates Vacant1..VacantN, where N is the
		/// category's VacantPlaceCount, skipping numbers that already exist in that category on
		/// this day. For example, a count of 3 with Vacant2 already present creates Vacant1 and
		/// Vacant3. A count of 0 creates none.
		/// </summary>
		public void AddVacants()
		{
			try
			{
				bool multidayVacants = false;
				// The question is asked only in multiday mode when the current day is not the last
				// one. Cancel aborts. No sets multidayVacants, so new vacants are also added to
				// the following days. Yes leaves them on the current day only.
				if (multiday && dayCount != Database.CurrentCompetitionDay.CompetitionDay)
				{
					DialogResult result = Utilities.MessageBox(this.GetString("ADD_VACANTS_TO_ALL_DAYS.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);			
					if (result == DialogResult.Cancel)
					{
						return;
					}

					if (result == DialogResult.No)
					{
						multidayVacants = true;
					}
				}

				// Returns before the wait cursor is set when the day has no categories.
				Category[] categories = this.UI.Db.GetCategoriesOfCurrentDay();
				if (categories == null)
				{
					return;
				}

				this.UI.Cursor = Cursors.WaitCursor;

				bool personsAdded = false;
			
				foreach (Category c in categories)
				{
					int count = c.VacantPlaceCount;
					for (int i = 1; i <= count; i++)
					{
						// does a vacant with this number already exist?
						String sql = String.Format(
							"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
							"FROM PERSON p, PERSON_DAY pd " + 
							" WHERE p.NAME = 'Vacant{0}' " +
							" AND pd.CATEGORYID = {1}" +
							" AND p.ID = pd.PERSON_ID" +
							" AND pd.COMPETITION_ID = {2}", i, c.Id, Database.CurrentCompetitionDay.CompetitionDay);

						Person[] persons = this.UI.Db.GetPersonsBySql(sql);
						if (persons == null || persons.Length < 1)
						{
							// create vacant
							Person p = new Person(Database.CurrentCompetitionDay);
							p.CategoryId = c.Id;
							p.Name = "Vacant" + i.ToString();
							// When the license check fails, the current day's persons are counted
							// again before each new vacant; at 30 or more, adding stops with a
							// message and the method returns.
							if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel))
							{
								Person[] personsList = this.UI.Db.GetAllPersonsOfCurrentDay();								
								if (personsList != null && personsList.Length >= 30)
								{
									this.UI.Cursor = Cursors.Default;
									Utilities.OkMessageBox(GetString("DEMO_LIMIT_ACHIEVED.Text"), MessageBoxIcon.Information);
									return;
								}
							}
							this.UI.Db.AddNewPerson(p);

							personsAdded = true;

							// The same Person object is reused for each later day, with its
							// CategoryId switched to that day's category of the same name; days
							// that have no such category are skipped.
							if (multidayVacants)
							{
								// create in next days
								for (int day = Database.CurrentCompetitionDay.CompetitionDay+1; day <= dayCount; day++)
								{
									Day d = new Day(day, day);
									Category cSubsequentDay = this.UI.Db.GetCategoryByNameOfDay(c.Name, d);
									// maybe day not found
									if (cSubsequentDay != null)
									{
										p.CategoryId = cSubsequentDay.Id;
										bool addedToDay;
										this.UI.Db.AddPersonToDay(d, p, out addedToDay, false);
									}
								}
							}
						}
					}
				}
				
				// The grid is reloaded, the count updated and the main form flagged only when at
				// least one vacant was created.
				if (personsAdded)
				{
					this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
						this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);

					UpdateCompetitorCount();

					this.UI.UpdateCompetitorsCount = true;
				}

				this.UI.Cursor = Cursors.Default;
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(127, e);
				this.Log("AddVacants", e);
			}
		}

		/// <summary>
		/// Removes persons of the current day whose name starts with "Vacant", except names that
		/// still contain a space after trimming. For example, "Vacant3" is removed but "Vacant
		/// Team" is kept. The grid is reloaded only if something was removed.
		/// </summary>
		public void RemoveVacants()
		{
			try
			{
				this.UI.Cursor = Cursors.WaitCursor;

				bool personsRemoved = false;

				String sql = String.Format(
					"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					"FROM PERSON p, PERSON_DAY pd " + 
					" WHERE p.NAME LIKE 'Vacant%' " +
					" AND pd.PERSON_ID = p.ID" +
					" AND pd.COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay);

				Person[] persons = this.UI.Db.GetPersonsBySql(sql);
				if (persons != null && persons.Length > 0)
				{
					foreach (Person p in persons)
					{
						// check the vacant name
						if (p.Name.Trim().Contains(" "))
						{
							// A space marks a name that is not a plain VacantN, so the person is
							// left alone.
							continue;
						}

						// remove the person
						this.UI.Db.RemovePerson(p.Id);
						personsRemoved = true;
					}
				}

				if (personsRemoved)
				{				
					this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
						this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);

					UpdateCompetitorCount();

					this.UI.UpdateCompetitorsCount = true;
				}	

				this.UI.Cursor = Cursors.Default;
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(127, e);
				this.Log("RemoveVacants", e);
			}
		}

		/// <summary>
		/// Asks for the import columns, then for the file, sizes the progress bar from the file's
		/// row count and starts the reader on a background thread. The method returns at once; all
		/// completion handling happens in onCompetitorsReadingProgress.
		/// </summary>
		public void ImportCompetitors()
		{
			try
			{
				CompetitorExportForm importForm = new CompetitorExportForm(UI.LangHandler, UI.LanguageCode, this.GetString("IMPORT_COLUMNS.Text"), false, this.multiday);
				this.UI.LangHandler.ChangeLanguage(importForm, this.UI.LanguageCode);			

				DialogResult result = importForm.ShowDialog();
				if (result == DialogResult.Cancel)
				{
					return;
				}

				// in demo version only first 30 competitors are imported
				bool allowOnly30 = false;
				// When the license check fails, the reader is told to stop after 30 competitors.
				if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel))
				{
					allowOnly30 = true;
				}

				OpenFileDialog o = new OpenFileDialog();
				o.Filter = "*.*|*.*";
				o.CheckFileExists = true;
				if (o.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				String file = o.FileName;

				// read number of lines
				// then show process bar
				int lineCount = Utilities.GetFileRowCount(file);

				this.UI.CreateLoadingForm(ref this.loadingForm, this.GetString("READING_FILE.Text"));
				// With a row count of zero, no range or step is set on the loading form.
				if (lineCount > 0)
				{
					loadingForm.setRange(0, lineCount);
					loadingForm.setStep(1);
				}

				CompetitorsReader r = new CompetitorsReader(UI, file, 
					new ReadingProgress(this.onCompetitorsReadingProgress), 
					allowOnly30, importForm.Delimiter, importForm.Items, importForm.Import, importForm.Encoding);
				((Control)this.loadingForm).Show();
				// Marking the thread as background keeps it from holding the process open once the
				// UI exits.
				Thread thread = new Thread(new ThreadStart(r.readCompetitorsFromCSV));
				thread.IsBackground = true;
				thread.Start();
			}
			catch (Exception e)
			{
				if (this.loadingForm != null)
				{
					((Form)this.loadingForm).Close();
				}
				ErrorHandler.ReportError(162, e);
				this.Log("ImportCompetitors", e);
			}
		}

		/// <summary>
		/// Asks for the export columns and a target file, then writes one formatted line per
		/// selected person with the chosen encoding. A closing message shows lines written against
		/// the total person count from AllPersonCount.
		/// </summary>
		public void ExportCompetitors()
		{
			System.IO.TextWriter writer = null;
			try
			{
				CompetitorExportForm e = new CompetitorExportForm(
					this.UI.LangHandler, 
					this.UI.LanguageCode, 
					this.GetString("EXPORT_COLUMNS.Text"), true, multiday);
				this.UI.LangHandler.ChangeLanguage(e, this.UI.LanguageCode);
				DialogResult dr = e.ShowDialog();
				if (dr == DialogResult.Cancel)
				{
					return;
				}

				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "CSV (*.txt)|*.txt|CSV (*.csv)|*.csv";
				if (dlg.ShowDialog() == DialogResult.Cancel)
				{
					return;
				}

				if (multiday)
				{
					Utilities.OkMessageBox(GetString("ONLY_ONE_DAY_WILL_BE_WRITTEN.Text"), MessageBoxIcon.Information);
				}
				
				int count = 0;
				int totalPersons = this.UI.Db.AllPersonCount();
				// only export selected day or all days
				Person[] persons = null;
				// AllDays exports every day's persons; otherwise only the current day is exported,
				// with the days column applied only in multiday mode when it is selected.
				if (e.AllDays)
				{
					persons = this.UI.Db.GetAllPersons(multiday);	
				}
				else
				{
					persons = this.UI.Db.GetAllPersonsOfCurrentDay(multiday && e.IsSelected("days"));		
				}

				if (persons != null)
				{
					this.UI.Cursor = Cursors.WaitCursor;
					writer = new System.IO.StreamWriter(dlg.FileName, false, e.Encoding);
								
					foreach (Person p in persons)
					{
						String line = "";
						try
						{
							Category category = UI.Db.GetCategoryByPrimayKey(p.CategoryId);
							// "???" is written when no course can be resolved. The order tried is:
							// the person's own course, then the only course of the person's
							// subcategory, then the only course of the category's single
							// subcategory.
							String courseName = "???";
							if (p.CourseId > 0)
							{
								Course course = this.UI.Db.GetCourseByPrimaryKey(p.CourseId);
								if (course != null) 
								{
									courseName = course.Name;
								}
							}
							else 
							{
								if (p.SubCategoryId > 0)
								{
									Course[] courses = this.UI.Db.GetCoursesOfSubcategory(p.SubCategoryId);
									if (courses != null && courses.Length == 1)
									{
										courseName = courses[0].Name;
									}
								}
								else
								{
									// try to get course of subcategory
									if (category.SubCategories.Count == 1)
									{
										Course[] courses = this.UI.Db.GetCoursesOfSubcategory(category.SubCategories.Values[0].Id);
										if (courses != null && courses.Length == 1)
										{
											courseName = courses[0].Name;
										}
									}
								}
							}
							line = e.FormatLine(p, category.Name, courseName);
						}
						catch {}
						writer.WriteLine(line);
						count++;
					}

					// The writer is closed here on success and in the catch block on failure.
					writer.Close();
					this.UI.Cursor = Cursors.Default;
				}

				// Shown even when no persons were returned, in which case the count is 0.
				Utilities.OkMessageBox(GetString("READY.Text") + "\n\n" + count.ToString() + " / " + totalPersons.ToString(), MessageBoxIcon.Information);

			}
			catch (Exception err)
			{
				if (writer != null)
				{
					try
					{
						writer.Close();
					}
					catch{}
				}

				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(124, err);
				this.Log("ExportCompetitors", err);
			}
		}

		/// <summary>
		/// Called from the reader thread; when off the UI thread it re-invokes itself synchronously
		/// through Invoke. Only a step event on a non-marquee form advances the bar and returns
		/// early. Any other event without an exception runs the completion branch, and an exception
		/// closes the dialog and reports the reader's error code.
		/// </summary>
		private void onCompetitorsReadingProgress(Exception exception, ReadingEventArgs args)
		{
			if (this.UI.InvokeRequired)
			{
				this.UI.Invoke(new ReadingProgress(this.onCompetitorsReadingProgress), exception, args);
				return;
			}

			if (exception == null)
			{
				if (args.isStepProgressEvent && !this.loadingForm.Marquee)
				{
					this.loadingForm.stepProgress();
					return;
				}
				else
				{
					try
					{
						// The grid is reloaded with the current filters; a failure here is only
						// traced, so the summary is still shown.
						this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
							this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);
					}
					catch (Exception e)
					{
						ErrorHandler.Trace(e);
					}

					this.loadingForm.CloseDialog();
					// The summary shows added, modified, the sum of not added and not modified,
					// and ignored line counts.
					String msg = String.Format(this.GetString("PERSONS_ADDED_COUNT.Text"), 
						args.addedCompetitorsCount, args.modifiedCompetitorsCount, 
						args.notAddedCompetitorsCount + args.notModifiedCompetitorsCount, args.ignoredLinesCount);

					if (args.skippedLines != "")
					{
						// skippedLines is non-empty here, so cutting off its last character cannot
						// go below length zero.
						msg += GetString("SKIPPED_ROWS.Text") + args.skippedLines.Substring(0, args.skippedLines.Length - 1);
					}
					
					// The import log is expected as importlog.txt in the application's startup
					// folder.
					String logFile = Application.StartupPath;
					if (!logFile.EndsWith("\\"))
					{
						logFile += "\\";
					}
					logFile += "importlog.txt";

					// The report is offered only when the reader flagged one and the log file
					// exists; Yes opens it with the shell's default program.
					if (args.containsReport && System.IO.File.Exists(logFile))
					{
						msg += "\n\n\n" + this.GetString("SHOW_REPORT.Text");
						if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
						    System.Diagnostics.Process.Start(logFile);
						}
					}
					else
					{
						Utilities.OkMessageBox(msg, MessageBoxIcon.Information);
					}
				}
			}
			else
			{
				this.loadingForm.CloseDialog();
				ErrorHandler.ReportError(args.errorCode, exception);
			}

			// Reached after completion or an error, never after an early-return step event: the
			// counts, the main form flag, the club filter and the grid's clubs are refreshed.
			this.UpdateCompetitorCount();

			this.UI.UpdateCompetitorsCount = true;

			this.LoadClubsToFilter();

			this.UI.CompetitorsGrid.ClubsUpdated();
		}

		/// <summary>
		/// Competitors without names must be removed before the grid is reloaded; answering No, or
		/// a failed removal, leaves the current grid as it is.
		/// </summary>
		public void SetFilters()
		{
			if (this.UI.CompetitorsGrid.HasUnNamedCompetitors())
			{
				// names are very important, we remove competitors without names
				// delete the competitor!
				// really delete?
				DialogResult result = Utilities.MessageBox(
					GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
				if (result == DialogResult.No)
				{
					return;
				}

				if (!this.UI.CompetitorsGrid.RemoveUnnamedCompetitors())
				{
					ErrorHandler.ReportError(48);
					return;
				}
			}

			try
			{
				this.UI.Cursor = Cursors.WaitCursor;

				// Only the "all categories" sentinel, matched by reference, triggers a count
				// first; above 100 persons the user must confirm. For example, 150 matching
				// persons asks for confirmation with 150 in the text.
				if (((Category)this.UI.ComboBoxCategoryFilter.SelectedItem) == this.allCategoriesFilter)
				{
					int pCount = this.UI.CompetitorsGrid.GetPersonCount(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
						this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);
						
					if (pCount > 100)
					{
						this.UI.Cursor = Cursors.Default;

						String confirm = String.Format(this.GetString("CONFIRM_FILTERS_SET.Text"), pCount);
						DialogResult result = Utilities.MessageBox(confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);			
						if (result == DialogResult.No)
						{
							return;
						}
						
						this.UI.Cursor = Cursors.WaitCursor;
					}
				}
				
				this.UI.CompetitorsGrid.LoadGrid(((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id,
					this.UI.ComboBoxClubFilter.SelectedItem.ToString(), this.UI.CheckBoxLoanCardFilter.Checked);

				this.UpdateCompetitorCount();

			}
			catch (Exception e)
			{
				// On failure the grid is cleared rather than left with stale rows.
				this.UI.CompetitorsGrid.ClearGrid();
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(70, e);	
				this.Log("SetFilters", e);
			}

			this.UI.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Applies fast entry mode, down-arrow adding rows plus tab search, to the grid and stores
		/// it as "fast" in the section TabSelecting reads.
		/// </summary>
		public void CheckBoxAdvancedFastCheckedChanged()
		{
			try
			{
				this.UI.Cursor = Cursors.WaitCursor;

				Settings settings = new Settings();
				Section section = settings.GetSection("CompetitorsGrid");

				if (this.UI.CheckBoxAdvancedFast.Checked)
				{
					this.UI.CompetitorsGrid.AddRowWithDownArrow = true;
					this.UI.CompetitorsGrid.TabSearch = true;
					section.SetEntryValue("fast", "1");
				}
				else
				{
					this.UI.CompetitorsGrid.AddRowWithDownArrow = false;
					this.UI.CompetitorsGrid.TabSearch = false;
					section.SetEntryValue("fast", "0");
				}
			}
			catch (Exception e)
			{
				this.Log("CheckBoxAdvancedFastCheckedChanged", e);
			}
			finally
			{
				this.UI.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Applies the grid's club-update option and stores it as "club" in the same settings
		/// section.
		/// </summary>
		public void CheckBoxAdvancedCheckedChanged()
		{
			try
			{
				this.UI.Cursor = Cursors.WaitCursor;

				Settings settings = new Settings();
				Section section = settings.GetSection("CompetitorsGrid");

                if (this.UI.CheckBoxAdvanced.Checked)
				{
					this.UI.CompetitorsGrid.UpdateClub = true;
					section.SetEntryValue("club", "1");
				}
				else
				{
					this.UI.CompetitorsGrid.UpdateClub = false;
					section.SetEntryValue("club", "0");
				}
			}
			catch (Exception e)
			{
				this.Log("CheckBoxAdvancedCheckedChanged", e);
			}
			finally
			{
				this.UI.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// When the license check fails, no competitor is added once the current day already has 30
		/// persons. The new row gets the selected category's id, which is -1 for the sentinel, and
		/// the club filter's text.
		/// </summary>
		public void AddCompetitor()
		{
			this.UI.Cursor = Cursors.WaitCursor;
			try
			{
				// in demo version only 30 competitors can be added
				if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel))
				{
					Person[] persons = this.UI.Db.GetAllPersonsOfCurrentDay();								
					if (persons != null && persons.Length >= 30)
					{
						this.UI.Cursor = Cursors.Default;
						Utilities.OkMessageBox(GetString("DEMO_LIMIT_ACHIEVED.Text"), MessageBoxIcon.Information);
						return;
					}
				}

				int categoryId = ((Category)this.UI.ComboBoxCategoryFilter.SelectedItem).Id;
		
				this.UI.CompetitorsGrid.AddCompetitor(categoryId, this.UI.ComboBoxClubFilter.SelectedItem.ToString());
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(46, e);
				this.Log("AddCompetitor", e);
			}

			this.UI.Cursor = Cursors.Default;
			this.UpdateCompetitorCount();
		}

		/// <summary>
		/// Asks for confirmation, then removes the grid's chosen competitor and refreshes the
		/// count.
		/// </summary>
		public void RemoveCompetitor()
		{
			// really delete?
			DialogResult result1 = Utilities.MessageBox(
				GetString("CONFIRM_PERSON_REMOVE.Text"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			if (result1 == DialogResult.No)
			{
				return;
			}

			this.UI.Cursor = Cursors.WaitCursor;
			
			try
			{
				this.UI.CompetitorsGrid.RemoveCompetitor();
			}
			catch (Exception e)
			{
				this.UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(49, e);	
				this.Log("RemoveCompetitor", e);
			}

            this.UI.Cursor = Cursors.Default;
			this.UpdateCompetitorCount();
		}

		/// <summary>
		/// Shows the grid row count against the database count, for example "12 / 240"; if either
		/// step throws, the label reads "error".
		/// </summary>
		public void UpdateCompetitorCount()
		{
			try
			{
				int grid = 0;
				int db = 0;
				this.UI.CompetitorsGrid.GetCompetitorCount(ref grid, ref db);
				this.UI.LabelTotalCompetitors.Text = String.Format("{0} / {1}", grid, db);
				this.UI.UpdateCompetitors();
			}
			catch (Exception e)
			{
				this.Log("UpdateCompetitorCount", e);
				this.UI.LabelTotalCompetitors.Text = "error";
			}
		}

		/// <summary>
		/// Adds a club to the filter without a database reload, and only if an equal club is not
		/// already present. The sentinel is taken out so it is not sorted with the clubs, then put
		/// back at the top. The earlier selection is restored, or the sentinel is chosen if setting
		/// it fails.
		/// </summary>
		public void AddClub(string club)
		{
			 // add new club to combobox items
			RunnerRegisterClub newClub = new RunnerRegisterClub(-2, club, club, "");
			if (!this.UI.ComboBoxClubFilter.Items.Contains(newClub))
			{
                RunnerRegisterClub oldClub = (RunnerRegisterClub)this.UI.ComboBoxClubFilter.SelectedItem;
				
				try
				{
					this.UI.ComboBoxClubFilter.Items.Remove(allClubsFilter);
					
					List<RunnerRegisterClub> clubs = new List<RunnerRegisterClub>();
					// Every remaining item is cast to RunnerRegisterClub, which holds because the
					// combo is only filled with clubs.
					foreach (RunnerRegisterClub rrc in this.UI.ComboBoxClubFilter.Items)
					{
						clubs.Add(rrc);
					}

					clubs.Add(newClub);
					clubs.Sort(new RunnerRegisterClubComparer());

					this.UI.ComboBoxClubFilter.Items.Clear();
					this.UI.ComboBoxClubFilter.Items.Add(this.allClubsFilter);
                    this.UI.ComboBoxClubFilter.Items.AddRange(clubs.ToArray());

					try
					{
						this.UI.ComboBoxClubFilter.SelectedItem = oldClub;
					}
					catch (Exception e)
					{
						ErrorHandler.Trace(e);
						// original selection got lost
						this.UI.ComboBoxClubFilter.SelectedItem = this.allClubsFilter;
					}
				}
				catch (Exception e1)
				{
					this.UI.ComboBoxClubFilter.Items.Clear();
					this.UI.ComboBoxClubFilter.Items.Add(this.allClubsFilter);
					this.UI.ComboBoxClubFilter.SelectedItem = this.allClubsFilter;

					// The caller's cursor is saved and restored around the error report so a wait
					// cursor set by the caller survives.
					Cursor cursor = this.UI.Cursor;
					this.UI.Cursor = Cursors.Default;
					ErrorHandler.ReportError(47, e1);
					this.Log("AddClub", e1);
					this.UI.Cursor = cursor;
				}
			}
		}

		/// <summary>
		/// Looks up localized text through the main form's language strings.
		/// </summary>
		private string GetString(string name)
		{
			return this.UI.GetString(name);
		}

	}
}
