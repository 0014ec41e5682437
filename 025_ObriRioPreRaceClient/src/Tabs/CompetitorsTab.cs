/*
 * Manages the competitor list in the main form's grid, together with its category and club filter
 * comboboxes. On the first entry to the tab it restores grid preferences from the
 * "CompetitorsGrid" settings section, fills both filters and loads the grid. On later entries it
 * refreshes only the categories, courses or clubs that other tabs flagged as changed. Most actions
 * reload the grid with three values: the selected category id, the club filter text and the
 * loan-card checkbox. They then refresh the "selected / all" label. Import reads its file on a
 * background thread, and card-reader content arrives from the reader; both are brought back onto
 * the UI thread before they touch the grid.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using Day = ObriRio.DataAccessLayer.Day;
using ObriRio.UserRightsHandler;
using ObriRio.SettingsHandler;
using ObriRio.EmitReader;
using ObriRio.PreRaceClient.Engines;

namespace ObriRio.PreRaceClient.Tabs {

	/// <summary>
	/// Passes itself to the CardContentReader as the observer, so card content read by the reader
	/// comes back through NewBadgeContentReceived.
	/// </summary>
	internal class CompetitorsTab : PreRaceClientTabBase, ICardContentReaderObserver {
		private MainForm parent = null;
		private LoadingForm loadingForm = null;
		/// <summary>
		/// Sentinel "all categories" entry with Id -1. It is always the first filter item, and it
		/// is identified by reference in SetFilters and LoadCategoriesToFilter.
		/// </summary>
		private Category allCategoriesFilter = null;
		/// <summary>
		/// Sentinel "all clubs" entry with Id -1. Clubs that come only from competition data are
		/// built with Id -2 instead.
		/// </summary>
		private RunnerRegisterClub allClubsFilter = null;
		private bool multiday = false;

		private CardContentReader _cardReader;
		/// <summary>
		/// Number of competition days. AddVacants compares it with the current day to decide
		/// whether any later days exist.
		/// </summary>
		private int dayCount = 1;


		public CompetitorsTab(MainForm parent) : base(parent) {
			this.parent = parent;
			// Both sentinels are added before any database data, so the reload methods can rely on
			// finding them in the comboboxes.
			allCategoriesFilter = new Category(Database.CurrentCompetitionDay);
			allCategoriesFilter.Id = -1;
			allCategoriesFilter.Name = GetString("ALL_CATEGORIES.Text");
			UI.ComboBoxCategoryFilter.Items.Add(allCategoriesFilter);
			allClubsFilter = new RunnerRegisterClub(-1, GetString("ALL_CLUBS.Text"), "", "");
			UI.ComboBoxClubFilter.Items.Add(allClubsFilter);
			UI.ComboBoxClubFilter.SelectedItem = allClubsFilter;
			// The card reader is created once here; ReadCardsWithReader only starts and stops it.
			_cardReader = new CardContentReader(this, this.UI, UI);
		}

		/// <summary>
		/// Alias for the owning main form; every control and database access goes through it.
		/// </summary>
		private MainForm UI => parent;

		public void SetMultiday(bool multiday, int dayCount) {
			this.multiday = multiday;
			this.dayCount = dayCount;
			UI.CompetitorsGrid.SetMultiday(multiday, dayCount);
			// The fill checkbox is shown only in a multiday competition and starts checked there,
			// and the grid's fill mode follows it.
			UI.CheckBoxMultidayFill.Visible = multiday;
			UI.CheckBoxMultidayFill.Checked = multiday;
			UI.CompetitorsGrid.MultiDayFill(multiday);
		}

		public void checkBoxMultidayFill_CheckedChanged() {
			UI.CompetitorsGrid.MultiDayFill(UI.CheckBoxMultidayFill.Checked);
		}

		public void TabSelecting(TabControlCancelEventArgs e) {
			// On first entry, preferences are stored as the strings "1" and "0", with "0" as the
			// default. The two CheckedChanged methods further down write them.
			if (UI.competitorTabEnteredFirstTime) {
				UI.Cursor = Cursors.WaitCursor;
				Section settings = (new Settings()).GetSection("CompetitorsGrid");
				string fast = settings.GetEntryValue("fast", "0");
				string club = settings.GetEntryValue("club", "0");
				if (fast == "1") {
					UI.CompetitorsGrid.TabSearch = true;
					UI.CompetitorsGrid.AddRowWithDownArrow = true;
					UI.CheckBoxAdvancedFast.Checked = true;
				}
				if (club == "1") {
					UI.CompetitorsGrid.UpdateClub = true;
					UI.CheckBoxAdvanced.Checked = true;
				}
				// Both filters must be filled before LoadGrid, because LoadGrid reads their
				// selected items. LoadCategoriesToFilter always leaves a selection, so the cast to
				// Category has an item to work on.
				LoadCategoriesToFilter();
				LoadClubsToFilter();
				try {
					UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
				} catch (Exception ex) {
					UI.Cursor = Cursors.Default;
					ErrorHandler.ReportError(75, ex);
					Log("TabSelecting", ex);
				}
				UI.Cursor = Cursors.Default;
				UpdateCompetitorCount();
				// The category filter was just read from the database, so a pending category
				// change from the category tab is already covered.
				UI.CategoryGrid.DataModified = false;
			} else {
				UI.Cursor = Cursors.WaitCursor;
				// Each flag set by another tab is cleared once it has been handled, so the next
				// tab switch skips that refresh.
				if (UI.CategoryGrid.DataModified) {
					LoadCategoriesToFilter();
					UI.CompetitorsGrid.UpdateCategories();
					UI.CategoryGrid.DataModified = false;
				}
				if (UI.CourseGrid.CoursesModified) {
					UI.CompetitorsGrid.UpdateCourses();
					UI.CourseGrid.CoursesModified = false;
				}
				if (UI.updateClubs) {
					UI.CompetitorsGrid.UpdateClubs();
					LoadClubsToFilter();
					UI.updateClubs = false;
				}
				UI.Cursor = Cursors.Default;
			}
		}

		public void DayChanged() {
			// Repeats the first-entry load for the newly selected day without reading the saved
			// preferences again.
			UI.Cursor = Cursors.WaitCursor;
			LoadCategoriesToFilter();
			LoadClubsToFilter();
			try {
				UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
			} catch (Exception ex) {
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(75, ex);
				Log("DayChanged", ex);
			}
			UI.Cursor = Cursors.Default;
			UpdateCompetitorCount();
		}

		/** 
		 * <summary>Loads categories to mainforms filter combobox.</summary>
		 */
		public static void LoadCategoriesToFilter(ComboBox comboBoxCategoryFilter, CompetitionDatabase db, Category allCategoriesFilter) {
			// The selection is captured before Items.Clear wipes it. The rule applied below is to
			// keep the previous category when it is still listed, and otherwise to pick index 1,
			// the first real category. The sentinel is selected only when there are no real
			// categories.
			Category currentSelection = (Category)comboBoxCategoryFilter.SelectedItem;
			comboBoxCategoryFilter.Items.Clear();
			comboBoxCategoryFilter.Items.Add(allCategoriesFilter);
			Category[] loadData = null;
			if (db != null) {
				loadData = db.GetCategoriesOfCurrentDay();
			}
			if (loadData != null) {
				foreach (Category category in loadData) {
					comboBoxCategoryFilter.Items.Add(category);
				}
			}
			try {
				if (currentSelection == null) {
					// A count above 1 means at least one real category follows the sentinel at
					// index 0.
					if (comboBoxCategoryFilter.Items.Count > 1) {
						comboBoxCategoryFilter.SelectedIndex = 1;
					} else {
						comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
					}
				} else if (comboBoxCategoryFilter.Items.Contains(currentSelection)) {
					// The sentinel is never kept while real categories exist. For example, items
					// [All, A, B] with All selected end with A selected.
					if ((currentSelection == allCategoriesFilter) && (comboBoxCategoryFilter.Items.Count > 1)) {
						comboBoxCategoryFilter.SelectedIndex = 1;
					} else {
						comboBoxCategoryFilter.SelectedItem = currentSelection;
					}
				} else {
					// The old object was not found among the reloaded items, so the same name is
					// looked up again for the current day. The result is used only if the combobox
					// reports that it contains it.
					if (db != null) {
						currentSelection = db.GetCategoryByNameOfCurrentDay(currentSelection.Name);
					}
					if (currentSelection == null) {
						if (comboBoxCategoryFilter.Items.Count > 1) {
							comboBoxCategoryFilter.SelectedIndex = 1;
						} else {
							comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
						}
					} else if (comboBoxCategoryFilter.Items.Contains(currentSelection)) {
						comboBoxCategoryFilter.SelectedItem = currentSelection;
					} else {
						if (comboBoxCategoryFilter.Items.Count > 1) {
							comboBoxCategoryFilter.SelectedIndex = 1;
						} else {
							comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
						}
					}
				}
			} catch (Exception ex) {
				// Any failure while selecting falls back to the same rule of index 1, or the
				// sentinel when the list is empty.
				ErrorHandler.Trace(ex);
				if (comboBoxCategoryFilter.Items.Count > 1) {
					comboBoxCategoryFilter.SelectedIndex = 1;
				} else {
					comboBoxCategoryFilter.SelectedItem = allCategoriesFilter;
				}
			}
		}

		public void LoadCategoriesToFilter() {
			LoadCategoriesToFilter(UI.ComboBoxCategoryFilter, UI.Db, allCategoriesFilter);
		} 

		public void UpdateComboLanguages() {
			// The sentinels are renamed in place and both lists are rebuilt, so the comboboxes
			// show the text for the new language.
			if (allCategoriesFilter != null) {
				allCategoriesFilter.Name = GetString("ALL_CATEGORIES.Text");
			}
			if (allClubsFilter != null) {
				allClubsFilter.Acronym = GetString("ALL_CLUBS.Text");
			}
			LoadCategoriesToFilter();
			LoadClubsToFilter();
		}

		public static void LoadClubsToFilter(ComboBox comboBoxClubFilter, CompetitionDatabase db, RunnerRegisterDatabase runnerRegisterDb, RunnerRegisterClub allClubsFilter) {
			// Merges club names from the competition database, which are plain strings, with club
			// objects from the runner register. Either source may be null, which gives four cases.
			RunnerRegisterClub currentSelection = (RunnerRegisterClub)comboBoxClubFilter.SelectedItem;
			try {
				string[] loadDataFromDb = null;
				if (db != null) {
					loadDataFromDb = db.GetAllDifferentClubs();
				}
				RunnerRegisterClub[] loadDataFromLdb = null;
				if (runnerRegisterDb != null) {
					loadDataFromLdb = runnerRegisterDb.GetAllClubsFromLDB();
				}
				comboBoxClubFilter.Items.Clear();
				// With neither source, only the sentinel is left and it is selected.
				if (loadDataFromLdb == null && loadDataFromDb == null) {
					comboBoxClubFilter.Items.Add(allClubsFilter);
					comboBoxClubFilter.SelectedItem = allClubsFilter;
					return;
				} else if (loadDataFromLdb == null) {
					comboBoxClubFilter.Items.Add(allClubsFilter);
					// With only competition data, every name is added in database order, blank
					// names included, without sorting.
					foreach (String loadDataItem in loadDataFromDb) {
						comboBoxClubFilter.Items.Add(new RunnerRegisterClub(-2, loadDataItem, loadDataItem, ""));
					}
				} else if (loadDataFromDb == null) {
					comboBoxClubFilter.Items.Add(allClubsFilter);
					// With only register data, the clubs are added in the order the register
					// returned them.
					comboBoxClubFilter.Items.AddRange(loadDataFromLdb);
				} else {
					// With both sources, the register clubs come first. A competition name is
					// added only if it is not blank and List.Contains finds no equal club. For
					// example, register [X] with names ["X", "Y", " "] skips " ", adds "Y", and
					// adds "X" only when no equal club is found. The whole list is then sorted.
					List<RunnerRegisterClub> clubs = new List<RunnerRegisterClub>();
					clubs.AddRange(loadDataFromLdb);
					foreach (String loadDataItem in loadDataFromDb) {
						if ("" != loadDataItem.Trim()) {
							RunnerRegisterClub ldbClub = new RunnerRegisterClub(-2, loadDataItem, loadDataItem, "");
							if (!clubs.Contains(ldbClub)) {
								clubs.Add(ldbClub);
							}
						}
					}
					clubs.Sort(new RunnerRegisterClubComparer());
					comboBoxClubFilter.Items.Add(allClubsFilter);
					comboBoxClubFilter.Items.AddRange(clubs.ToArray());
				}
				try {
					// Unlike the category filter, the default here is the sentinel: a previous
					// club is kept only if the new list still contains it.
					if (currentSelection == null) {
						comboBoxClubFilter.SelectedItem = allClubsFilter;
					} else if (comboBoxClubFilter.Items.Contains(currentSelection)) {
						comboBoxClubFilter.SelectedItem = currentSelection;
					} else {
						comboBoxClubFilter.SelectedItem = allClubsFilter;
					}
				} catch (Exception ex) {
					ErrorHandler.Trace(ex);
					comboBoxClubFilter.SelectedItem = allClubsFilter;
				}
			} catch (Exception ex) {
				// On any failure the combobox is reduced to the selected sentinel, so callers that
				// read SelectedItem.ToString() still find an item.
				comboBoxClubFilter.Items.Clear();
				comboBoxClubFilter.Items.Add(allClubsFilter);
				comboBoxClubFilter.SelectedItem = allClubsFilter;
				ErrorHandler.ReportError(47, ex);
			}
		} 

		public void LoadClubsToFilter() {
			LoadClubsToFilter(UI.ComboBoxClubFilter, UI.Db, UI.RunnerRegisterDb, allClubsFilter);
		}

		public void ShowAdditionalColumns(bool show) {
			this.UI.CompetitorsGrid.ShowCompetitionColumns(show);
			// Focus is returned to the grid after its columns change.
			this.UI.CompetitorsGrid.SetFocus();
		}

		private void ButtonAddCompetitorClick(object sender, EventArgs e) {
			AddCompetitor();
		}

		private void ButtonRemoveCompetitorClick(object sender, EventArgs e) {
			RemoveCompetitor();
		}

		private void ButtonSetFiltersClick(object sender, EventArgs e) {
			SetFilters();
		}

		public void AddVacants() {
			// For each category with n vacant places, makes sure persons named Vacant1 to Vacantn
			// exist for that category on the current day. Numbers that already exist are skipped.
			// For example, with 3 places and Vacant1 and Vacant2 present, only Vacant3 is created.
			try {
				bool addVacantsToAlsoLaterDays = false;
				// The question is asked only in a multiday competition when the current day is not
				// the last one. Cancel leaves the method, and a No answer sets the flag that also
				// adds each new vacant to the later days.
				if (multiday && dayCount != Database.CurrentCompetitionDay.CompetitionDay) {
					System.Windows.Forms.DialogResult result = Utilities.MessageBox(GetString("ADD_VACANTS_TO_ALL_DAYS.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result == DialogResult.Cancel) {
						return;
					} else if (result == DialogResult.No) {
						addVacantsToAlsoLaterDays = true;
					}
				}
				Category[] categories = UI.Db.GetCategoriesOfCurrentDay();
				if (categories != null) {
					UI.Cursor = Cursors.WaitCursor;
					bool addedNewDummies = false;
					foreach (Category category in categories) {
						int vacants = category.VacantPlaceCount;
						if (vacants > 0) {
							for (int i = 1; i <= vacants; i++) {
								// Matches the exact name 'Vacant{i}' in this category and day.
								// COMPETITION_ID is compared with the day number.
								string Sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
									"FROM PERSON p, PERSON_DAY pd  WHERE p.NAME = 'Vacant{0}' AND pd.CATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}",
										i, category.Id, Database.CurrentCompetitionDay.CompetitionDay);
								Person[] persons = UI.Db.GetPersonsBySql(Sql);
								if (persons == null || persons.Length < 1) {
									Person vacant = new Person(Database.CurrentCompetitionDay);
									vacant.CategoryId = category.Id;
									vacant.Name = "Vacant" + i;
									// Without a valid single-day license, no vacant is created
									// once the current day has 30 or more persons. Vacants already
									// added in this run stay in the database.
									if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel)) {
										Person[] allPersons = UI.Db.GetAllPersonsOfCurrentDay();
										if (allPersons != null && allPersons.Length >= 30) {
											UI.Cursor = Cursors.Default;
											Utilities.OkMessageBox(GetString("DEMO_LIMIT_ACHIEVED.Text"), MessageBoxIcon.Information);
											return;
										}
									}
									UI.Db.AddNewPerson(vacant);
									addedNewDummies = true;
									if (addVacantsToAlsoLaterDays) {
										// Copies the vacant to every following day. For example,
										// on day 2 of 4 it goes to days 3 and 4. On each day the
										// category is found by name, and a day without a category
										// of that name is skipped. The same Person object is
										// reused with its CategoryId changed for each day.
										for (int day = Database.CurrentCompetitionDay.CompetitionDay + 1; day <= dayCount; day++) {
											Day lcd = new Day(day, day);
											bool lep = false;
											Category vacantCategory = UI.Db.GetCategoryByNameOfDay(category.Name, lcd);
											if (vacantCategory != null) {
												vacant.CategoryId = vacantCategory.Id;
												UI.Db.AddPersonToDay(lcd, vacant, out lep, false);
											}
										}
									}
								}
							}
						}
					}
					// The grid and the counters are reloaded only when at least one vacant was
					// created.
					if (addedNewDummies) {
						UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
						UpdateCompetitorCount();
						UI.UpdateCompetitorsCount = true;
					}
					UI.Cursor = Cursors.Default;
				}
			} catch (Exception ex) {
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(127, ex);
				Log("AddVacants", ex);
			}
		}

		public void RemoveVacants() {
			try {
				UI.Cursor = Cursors.WaitCursor;
				bool changes = false;
				// Selects every person on the current day whose name starts with "Vacant", in all
				// categories.
				string Sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					"FROM PERSON p, PERSON_DAY pd  WHERE p.NAME LIKE 'Vacant%' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {0}",
						Database.CurrentCompetitionDay.CompetitionDay);
				Person[] persons = UI.Db.GetPersonsBySql(Sql);
				if (persons != null && persons.Length != 0) {
					foreach (Person person in persons) {
						// Only names with no inner space are removed. For example, "Vacant3" is
						// removed while "Vacant Entry" is kept.
						if (!person.Name.Trim().Contains(" ")) {
							UI.Db.RemovePerson(person.Id);
							changes = true;
						}
					}
				}
				if (changes) {
					UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
					UpdateCompetitorCount();
					UI.UpdateCompetitorsCount = true;
				}
				UI.Cursor = Cursors.Default;
			} catch (Exception ex) {
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(127, ex);
				Log("RemoveVacants", ex);
			}
		}

		public void ImportCompetitors() {
			try {
				CompetitorExportForm compImport = new CompetitorExportForm(UI.LangHandler, UI.LanguageCode, GetString("IMPORT_COLUMNS.Text"), false, multiday, UI.RunnerRegisterDb);
				UI.LangHandler.ChangeLanguage(compImport, UI.LanguageCode);
				if (compImport.ShowDialog() == DialogResult.Cancel) {
					return;
				}
				bool license = false;
				// The license flag is true when the single-day license check fails, and it is
				// passed to the reader.
				if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel)) {
					license = true;
				}
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = "*.*|*.*";
				openFileDialog.CheckFileExists = true;
				if (openFileDialog.ShowDialog() != DialogResult.OK) {
					return;
				}

				string inputFile = openFileDialog.FileName;
				// The progress bar gets a range only when the row count is positive; otherwise the
				// loading form keeps its own settings.
				int numberOfInputRows = Utilities.GetFileRowCount(inputFile);

				UI.CreateLoadingForm(ref loadingForm, GetString("READING_FILE.Text"));
				if (numberOfInputRows > 0) {
					loadingForm.setRange(0, numberOfInputRows);
					loadingForm.setStep(1);
				}

				CompetitorsReader creader = new CompetitorsReader(UI, inputFile, new ReadingProgress(onCompetitorsReadingProgress),
					license, compImport.Delimiter, compImport.Items, compImport.Import, compImport.Encoding, compImport.SetImportedAsLateEntrant);

				loadingForm.Show();

				// Reading runs on a background thread so the form stays responsive. IsBackground
				// lets the application exit while the thread is still running. This method returns
				// at once, and the results are handled in onCompetitorsReadingProgress.
				Thread ctr = new Thread(new ThreadStart(creader.readCompetitorsFromCSV));
				ctr.IsBackground = true;
				ctr.Start();
			} catch (Exception ex) {
				if (loadingForm != null) {
					loadingForm.Close();
				}
				ErrorHandler.ReportError(162, ex);
				Log("ImportCompetitors", ex);
			}
		}

		public void ExportCompetitors() {
			TextWriter streamFile = null;
			try {
				CompetitorExportForm compExport = new CompetitorExportForm(UI.LangHandler, UI.LanguageCode, GetString("EXPORT_COLUMNS.Text"), true, multiday, UI.RunnerRegisterDb);
				UI.LangHandler.ChangeLanguage(compExport, UI.LanguageCode);
				if (compExport.ShowDialog() == DialogResult.Cancel) {
					return;
				}

				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "CSV (*.txt)|*.txt|CSV (*.csv)|*.csv";
				if (saveFileDialog.ShowDialog() == DialogResult.Cancel) {
					return;
				}
				if (multiday) {
					Utilities.OkMessageBox(GetString("ONLY_ONE_DAY_WILL_BE_WRITTEN.Text"), MessageBoxIcon.Information);
				}
				int result = 0;
				// The total counts every person, so the final message reads written / total. For
				// example, exporting one day of a larger competition might show "12 / 15".
				int total = UI.Db.AllPersonCount();
				Person[] persons = null;
				// The export dialog chooses between persons of all days and persons of the current
				// day. For the current day, a multiday competition also passes whether the "days"
				// column was selected.
				if (compExport.AllDays) {
					persons = UI.Db.GetAllPersons(multiday);
				} else {
					persons = UI.Db.GetAllPersonsOfCurrentDay(multiday && compExport.IsSelected("days"));
				}
				if (persons != null) {
					UI.Cursor = Cursors.WaitCursor;
					streamFile = new StreamWriter(saveFileDialog.FileName, false, compExport.Encoding);
					foreach (Person person in persons) {
						string line = "";
						try {
							Category cat = UI.Db.GetCategoryByPrimayKey(person.CategoryId);
							// The course name stays "???" unless one of these resolves it: the
							// person's own course, then a subcategory with exactly one course,
							// then the category's only subcategory when that has exactly one
							// course.
							string course = "???";
							if (person.CourseId > 0) {
								Course c = UI.Db.GetCourseByPrimaryKey(person.CourseId);
								if (c != null) {
									course = c.Name;
								}
							} else if (person.SubCategoryId > 0) {
								Course[] sc = UI.Db.GetCoursesOfSubcategory(person.SubCategoryId);
								if (sc != null && sc.Length == 1) {
									course = sc[0].Name;
								}
							} else if (cat.SubCategories.Count == 1) {
								Course[] sc = UI.Db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
								if (sc != null && sc.Length == 1) {
									course = sc[0].Name;
								}
							}
							line = compExport.FormatLine(person, cat.Name, course);
						} catch { }
						streamFile.WriteLine(line);
						result++;
					}
					streamFile.Close();
					UI.Cursor = Cursors.Default;
				}
				Utilities.OkMessageBox(GetString("READY.Text") + "\n\n" + result.ToString() + " / " + total.ToString(), MessageBoxIcon.Information);
			} catch (Exception ex) {
				if (streamFile != null) {
					try {
						streamFile.Close();
					} catch { }
				}
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(124, ex);
				Log("ExportCompetitors", ex);
			}
		}


		private void onCompetitorsReadingProgress(Exception exception, ReadingEventArgs args) {
			// The reader thread calls this method. Invoke runs it again on the UI thread and waits
			// for it, so the code below only ever touches controls from the UI thread.
			if (UI.InvokeRequired) {
				UI.Invoke(new ReadingProgress(onCompetitorsReadingProgress), exception, args);
				return;
			}
			if (exception == null) {
				// Only a step event with a form not in marquee mode returns early after advancing
				// the bar. Every other successful event is handled as the end of the import.
				if (args.isStepProgressEvent) {
					if (!loadingForm.Marquee) {
						loadingForm.stepProgress();
						return;
					}
				}
				try {
					UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
				} catch (Exception ex) {
					ErrorHandler.Trace(ex);
					string errorMessage = ex.Message;

				}
				loadingForm.CloseDialog();
				// The summary adds the not-added and not-modified counts together into a single
				// figure.
				string message = String.Format(GetString("PERSONS_ADDED_COUNT.Text"), args.addedCompetitorsCount, args.modifiedCompetitorsCount, args.notAddedCompetitorsCount + args.notModifiedCompetitorsCount, args.ignoredLinesCount);
				if (args.skippedLines != "") {
					// The list of skipped lines has its final character dropped before it is
					// appended.
					message += GetString("SKIPPED_ROWS.Text") + args.skippedLines.Substring(0, (args.skippedLines.Length - 1));
				}
				// The report is expected as importlog.txt in the application's startup folder. It
				// is offered only when the reader flagged a report and the file exists.
				// Process.Start opens it with the program associated with its file type.
				string logPath = System.Windows.Forms.Application.StartupPath;
				if (!logPath.EndsWith(@"\")) {
					logPath += @"\";
				}
				logPath += "importlog.txt";
				if (args.containsReport && File.Exists(logPath)) {
					message += "\n\n\n" + GetString("SHOW_REPORT.Text");
					if (Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						Process.Start(logPath);
					}
				} else {
					Utilities.OkMessageBox(message, MessageBoxIcon.Information);
				}
			} else {
				loadingForm.CloseDialog();
				ErrorHandler.ReportError(args.errorCode, exception);
			}

			// These run after both success and failure, because an import can add persons and new
			// club names.
			UpdateCompetitorCount();
			UI.UpdateCompetitorsCount = true;
			LoadClubsToFilter();

			UI.CompetitorsGrid.ClubsUpdated();
		}

		public void SetFilters() {
			// Unnamed rows must be removed before the grid is reloaded. If the user declines, or
			// removal fails, the filters are not applied.
			if (UI.CompetitorsGrid.HasUnNamedCompetitors()) {
				if (Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COMPETITOR.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
					return;
				}
				if (!UI.CompetitorsGrid.RemoveUnnamedCompetitors()) {
					ErrorHandler.ReportError(48);
					return;
				}
			}

			try {
				UI.Cursor = Cursors.WaitCursor;
				// The size check applies only to the "all categories" filter. If more than 100
				// persons would be loaded, the user is asked first.
				if (((Category)UI.ComboBoxCategoryFilter.SelectedItem) == allCategoriesFilter) {
					int count = UI.CompetitorsGrid.GetPersonCount(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id,
						UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
					if (count > 100) {
						UI.Cursor = Cursors.Default;
						if (Utilities.MessageBox(String.Format(GetString("CONFIRM_FILTERS_SET.Text"), count), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
							return;
						}
						UI.Cursor = Cursors.WaitCursor;
					}
				}
				UI.CompetitorsGrid.LoadGrid(((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id, UI.ComboBoxClubFilter.SelectedItem.ToString(), UI.CheckBoxLoanCardFilter.Checked);
				UpdateCompetitorCount();
			} catch (Exception ex) {
				// On failure the grid is cleared rather than left showing the rows of the previous
				// filter.
				UI.CompetitorsGrid.ClearGrid();
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(70, ex);
				Log("SetFilters", ex);
			}
			UI.Cursor = Cursors.Default;
		}

		public void CheckBoxAdvancedFastCheckedChanged() {
			try {
				UI.Cursor = Cursors.WaitCursor;
				Section settings = (new Settings()).GetSection("CompetitorsGrid");
				// The grid behaviour and the stored preference change together, and TabSelecting
				// reads that preference on the next start.
				if (UI.CheckBoxAdvancedFast.Checked) {
					UI.CompetitorsGrid.AddRowWithDownArrow = true;
					UI.CompetitorsGrid.TabSearch = true;
					settings.SetEntryValue("fast", "1");
				} else {
					UI.CompetitorsGrid.AddRowWithDownArrow = false;
					UI.CompetitorsGrid.TabSearch = false;
					settings.SetEntryValue("fast", "0");
				}
			} catch (Exception ex) {
				Log("CheckBoxAdvancedFastCheckedChanged", ex);
			} finally {
				UI.Cursor = Cursors.Default;
			}
		}

		public void CheckBoxAdvancedCheckedChanged() {
			try {
				UI.Cursor = Cursors.WaitCursor;
				Section settings = (new Settings()).GetSection("CompetitorsGrid");
				// UpdateClub on the grid and the "club" entry change together; TabSelecting reads
				// the entry again on the next start.
				if (UI.CheckBoxAdvanced.Checked) {
					UI.CompetitorsGrid.UpdateClub = true;
					settings.SetEntryValue("club", "1");
				} else {
					UI.CompetitorsGrid.UpdateClub = false;
					settings.SetEntryValue("club", "0");
				}
				return;
			} catch (Exception ex) {
				Log("CheckBoxAdvancedCheckedChanged", ex);
			} finally {
				UI.Cursor = Cursors.Default;
			}
		}


		public void AddCompetitor() {
			UI.Cursor = Cursors.WaitCursor;
			try {
				// Applies the same 30-person limit for the current day as AddVacants.
				if (!UserRights.IsValidSingleDayLicense(UI.UserRightsLevel)) {
					Person[] allPersons = UI.Db.GetAllPersonsOfCurrentDay();
					if (allPersons != null && allPersons.Length >= 30) {
						UI.Cursor = Cursors.Default;
						Utilities.OkMessageBox(GetString("DEMO_LIMIT_ACHIEVED.Text"), MessageBoxIcon.Information);
						return;
					}
				}

				// The new competitor gets the filter's category id, which is -1 when the sentinel
				// is selected, and the club filter's display text.
				int categoryId = ((Category)UI.ComboBoxCategoryFilter.SelectedItem).Id;

				UI.CompetitorsGrid.AddCompetitor(categoryId, UI.ComboBoxClubFilter.SelectedItem.ToString());
			} catch (Exception ex) {
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(46, ex);
				Log("AddCompetitor", ex);
			}
			UI.Cursor = Cursors.Default;
			UpdateCompetitorCount();
		}

		public void RemoveCompetitor() {
			// Nothing is removed unless the user confirms.
			if (Utilities.MessageBox(GetString("CONFIRM_PERSON_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
				return;
			}
			UI.Cursor = Cursors.WaitCursor;
			try {
				UI.CompetitorsGrid.RemoveCompetitor();
			} catch (Exception ex) {
				UI.Cursor = Cursors.Default;
				ErrorHandler.ReportError(49, ex);
				Log("RemoveCompetitor", ex);
			}
			UI.Cursor = Cursors.Default;
			UpdateCompetitorCount();
		}

		public void UpdateCompetitorCount() {
			try {
				int selected = 0;
				int all = 0;
				// The grid fills both counts, and the label shows them as, for example, "25 /
				// 140". On failure the label shows "error".
				UI.CompetitorsGrid.GetCompetitorCount(ref selected, ref all);
				UI.LabelTotalCompetitors.Text = String.Format("{0} / {1}", selected, all);
				UI.UpdateCompetitors();
			} catch (Exception ex) {
				Log("UpdateCompetitorCount", ex);
				UI.LabelTotalCompetitors.Text = "error";
			}
		}

		/// <summary>
		/// This method is called by the CompetitorsGrid. If new club is added,
		/// the club is added to the dropdown of club filter.
		/// </summary>
		public void AddClub(string club) {
			// Builds a club with Id -2 for the new name. It is added only if the combobox reports
			// that it does not already contain it.
			RunnerRegisterClub newClub = new RunnerRegisterClub(-2, club, club, "");
			if (!UI.ComboBoxClubFilter.Items.Contains(newClub)) {
				RunnerRegisterClub currentSelection = (RunnerRegisterClub)UI.ComboBoxClubFilter.SelectedItem;
				try {
					// The sentinel is taken out so that only real clubs are sorted. It is then put
					// back at the front and the earlier selection is restored.
					UI.ComboBoxClubFilter.Items.Remove(allClubsFilter);
					List<RunnerRegisterClub> clubs = new List<RunnerRegisterClub>();
					foreach (RunnerRegisterClub item in UI.ComboBoxClubFilter.Items) {
						clubs.Add(item);
					}
					clubs.Add(newClub);
					clubs.Sort(new RunnerRegisterClubComparer());
					UI.ComboBoxClubFilter.Items.Clear();
					UI.ComboBoxClubFilter.Items.Add(allClubsFilter);
					UI.ComboBoxClubFilter.Items.AddRange(clubs.ToArray());

					try {
						UI.ComboBoxClubFilter.SelectedItem = currentSelection;
					} catch (Exception ex) {
						ErrorHandler.Trace(ex);
						UI.ComboBoxClubFilter.SelectedItem = allClubsFilter;
					}

				} catch (Exception ex) {
					// On failure the list falls back to the sentinel alone, as LoadClubsToFilter
					// does.
					UI.ComboBoxClubFilter.Items.Clear();
					UI.ComboBoxClubFilter.Items.Add(allClubsFilter);
					UI.ComboBoxClubFilter.SelectedItem = allClubsFilter;
					// The cursor is set to the default for the error dialog, and the caller's
					// cursor is restored afterwards.
					Cursor prevCursor = UI.Cursor;
					UI.Cursor = Cursors.Default;
					ErrorHandler.ReportError(47, ex);
					Log("AddClub", ex);
					UI.Cursor = prevCursor;
				}
			}
		}

		private string GetString(string name) {
			return UI.GetString(name);
		}

		/// <summary>
		/// Returns false when the user cancels starting the reader or when it fails to start; the
		/// second case shows a message. Stopping the reader always returns true.
		/// </summary>
		internal bool ReadCardsWithReader(bool read) {
			if (read) {
				_cardReader.Read(out bool cancel, out bool success);
				if (cancel) {
					return false;
				}

				if (!success) {
					Utilities.OkMessageBox(UI.GetString("COULD_NOT_START_CARD_READER.Text"), MessageBoxIcon.Information);
					return false;
				}
			} else {
				_cardReader.Stop();
			}
			return true;
		}

		public Form ParentForm => this.UI;

		/// <summary>
		/// Delegate used to re-run NewBadgeContentReceived on the UI thread.
		/// </summary>
		private delegate void DoNewBadgeContentReceived(BadgeContent content);
		public void NewBadgeContentReceived(BadgeContent content) {
			// Null content is ignored. Otherwise the call is moved to the UI thread, and the card
			// number is passed to the grid.
			if (content == null) {
				return;
			}
			if (UI.InvokeRequired) {
				UI.Invoke(new DoNewBadgeContentReceived(NewBadgeContentReceived), content);
				return;
			}

			UI.CompetitorsGrid.SetCardNumber(content.CardNumber); 
		} 
	} 
} 
