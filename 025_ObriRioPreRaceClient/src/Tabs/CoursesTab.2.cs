/*
 * Runs the courses tab of the PreRace client. It loads courses, controlpoints, control codes and
 * category links into the main form's grids and lists, and turns button actions into database
 * changes through UI.Db. The first time the tab is selected it loads everything; after that it
 * reloads only the parts that other tabs have flagged as modified. Edits that can affect existing
 * results record the touched course ids in modifiedCourses and show the recalculate button, and
 * RecalculatobriRio hands that list to a ResultsRecalculator on a background thread, which reports
 * back through the IResultsRecalculatorObserver methods. Course import also runs on a background
 * thread with an OcadReader and reports back through onOcadReadingProgress, and both background
 * jobs share the loadingForm field, which their callbacks close and reset on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Grids;
using ObriRio.UtilityClasses;
using SourceGrid;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Tab holding all functionality for courses and the controlpoints in the PreRace Client.
    /// </summary>
    public class CoursesTab : PreRaceClientTabBase, IResultsRecalculatorObserver
    {
        /// <summary>
        /// The main form that owns every grid, list and flag this tab reads or writes; all access
        /// goes through the UI property.
        /// </summary>
        private MainForm parent;
        /// <summary>
        /// Ids of courses whose changes may need results recalculated. It stays null until the
        /// first id is added, holds no duplicates, is emptied by Done, is set back to null by
        /// HideRecalculateButton, and is passed as is to ResultsRecalculator.
        /// </summary>
        private List<int> modifiedCourses;
        /// <summary>
        /// Signatures matching Done, CanSave and Error, so those callbacks can re-invoke themselves
        /// on the UI thread through UI.Invoke when the recalculator calls them from its worker
        /// thread.
        /// </summary>
        private delegate void DoDone(bool changesMade);
        private delegate bool DoCanSave(string report);
        private delegate void DoError(string errorMessage, bool saveError);
        /// <summary>
        /// Progress dialog shared by course import and results recalculation. UI.CreateLoadingForm
        /// fills it by ref, and the completion callbacks close it and, for recalculation, set it
        /// back to null.
        /// </summary>
        private LoadingForm loadingForm = null;

        public CoursesTab(MainForm parent)
            : base(parent)
        {
            this.parent = parent;
        }

        /// <summary>UI Accessor </summary>
        private MainForm UI
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Eventhandler for TabControl.TabSelecting
        /// </summary>
        /// <param name="e"></param>
        public void TabSelecting(TabControlCancelEventArgs e)
        {
            // The first selection loads the whole tab, and courseTabLoaded gates this so later
            // selections take the cheaper refresh paths below.
            if (!UI.courseTabLoaded)
            {
                try
                {
                    UI.CourseGrid.LoadCourses();
                }
                catch (Exception exc)
                {
                    ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_COURSES, exc);
                    Log("TabSelecting", exc);
                    // Cancelling keeps the user on the previous tab. The loaded flag stays false,
                    // so the next selection tries the full load again.
                    e.Cancel = true;
                    return;
                }
                // The flag is set only after the courses loaded, because control codes and
                // categories depend on the current course chosen by that load.
                UI.courseTabLoaded = true;
                LoadControlCodes();
                LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
                return;
            }

            // Only one refresh runs per selection because each branch returns. Changed control
            // codes take priority over changed categories, so a pending category change waits for
            // a later selection.
            if (UI.ControlAndPunchcodesGrid.ControlcodesModified)
            {
                UI.ControlpointsGrid.UpdateControlpoints();
                // The flag is cleared after the refresh so the next selection does not repeat it.
                UI.ControlAndPunchcodesGrid.ControlcodesModified = false;
                LoadControlCodes();
                return;
            }

            if (UI.CategoryGrid.DataModifiedForCourses)
            {
                LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
                // Cleared after reloading so categories are not rebuilt again on the next
                // selection.
                UI.CategoryGrid.DataModifiedForCourses = false;
                return;
            }
        }

        /// <summary>
        /// Sets whether or not known multiday competition.
        /// </summary>
        /// <param name="multiday"></param>
        public void SetMultiday(bool multiday)
        {
            // The copy-to-days button is only useful when the competition has more than one day.
            UI.ButtonCopyCourseToDays.Visible = multiday;
        }

        /// <summary>
        /// Handle change of day.
        /// </summary>
        public void DayChanged()
        {
            // Everything from the previous day is cleared first, so if the new load fails the tab
            // shows empty lists rather than stale data from another day.
            UI.CourseGrid.ClearGrid();
            UI.ControlpointsGrid.ClearGrid();
            UI.ListBoxCategories.Items.Clear();
            UI.ComboBoxCategories.Items.Clear();
            try
            {
                UI.CourseGrid.LoadCourses();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_COURSES, exc);
                Log("DayChanged", exc);
                return;
            }
            UI.courseTabLoaded = true;
            LoadControlCodes();
            LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
            // Unlike the first-time load in TabSelecting, this also fills the controlpoints grid
            // for whichever course is current after the reload.
            UI.ControlpointsGrid.Load(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// Copies selected course to other competition day(s)
        /// </summary>
        public void CopySelectedToOtherDays()
        {
            try
            {
                int[] daysToCopyTo = null;
                // With fewer than two days there is nothing to copy to, so the method returns
                // without feedback.
                int days = UI.Db.GetDayCount();
                if (days < 2)
                {
                    return;
                }
                else if (days == 2)
                {
                    // With exactly two days the target is the other day, and no dialog is shown.
                    // For example, on day 1 the target becomes {2}; on day 2 it becomes {1}.
                    daysToCopyTo = new int[1];
                    daysToCopyTo[0] = 2;
                    if (Database.CurrentCompetitionDay.CompetitionDay == 2)
                    {
                        daysToCopyTo[0] = 1;
                    }
                }
                else
                {
                    // With three or more days the user picks the targets in a dialog; Cancel
                    // aborts before anything is copied.
                    DaySelectionForm form = new DaySelectionForm(days, UI);
                    UI.ChangeLanguage(form);
                    if (form.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                    daysToCopyTo = form.CompetitionIds;
                }

                UI.Cursor = Cursors.WaitCursor;
                // The ready message appears only when the grid reports success. The cursor is
                // reset first so it is back to normal while the message box is open.
                if (UI.CourseGrid.CopySelectedToOtherDays(daysToCopyTo))
                {
                    UI.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
                }
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                // On failure the cursor is reset, the error is reported and logged, and focus is
                // not returned to the course grid.
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_COPY_COURSES, exc);
                Log("CopySelectedToOtherDays", exc);
                return;
            }
            UI.CourseGrid.Focus();
        }

        /// <summary>
        /// Imports courses from ocad files.
        /// </summary>
        public void ImportCourses()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The dialog offers two file kinds, IOF-xml and CSV, and CheckFileExists rejects names
            // that do not exist.
            dlg.Filter = "IOF-xml (*.xml)|*.xml|CSV (*.csv)|*.csv";
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string fileName = dlg.FileName;
                loadingForm = null;

                try
                {
                    // Existing courses are kept by default. The replace question is asked only
                    // when the day already has courses and none of them has results; once results
                    // exist, imported courses are added without replacing. Yes replaces, No keeps
                    // the existing courses and still imports, and Cancel stops the import.
                    bool replaceCourses = false;

                    Course[] courses = UI.Db.GetCoursesOfCurrentDay();
                    if (courses != null && courses.Length > 0)
                    {
                        if (!CoursesHavobriRio())
                        {
                            DialogResult result = Utilities.MessageBox(GetString("REPLACE_COURSES.Text"),
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (result == DialogResult.Cancel)
                            {
                                return;
                            }
                            else if (result == DialogResult.Yes)
                            {
                                replaceCourses = true;
                            }
                        }
                    }

                    // The loading form must exist before the reader is built, because the reader
                    // receives it together with the progress callback.
                    UI.CreateLoadingForm(ref loadingForm, GetString("READING_FILE.Text"));
                    OcadReader reader = new OcadReader(loadingForm, UI.Db, fileName, replaceCourses,
                        new OcadReadingProgress(onOcadReadingProgress), UI);
                    loadingForm.Show();
                    // Reading runs on a background thread so the form stays responsive;
                    // IsBackground keeps the thread from holding the process open on exit.
                    // Completion or failure arrives later through onOcadReadingProgress.
                    Thread thread = new Thread(reader.Read);
                    thread.IsBackground = true;
                    thread.Start();
                }
                catch (Exception exc)
                {
                    // Errors while preparing the import are only logged, not shown. The loading
                    // form is closed if it was already created.
                    Log("ImportCourses", exc);

                    if (loadingForm != null)
                    {
                        loadingForm.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Moves a contolpoint up in the course.
        /// </summary>
        public void ControlpointUp()
        {
            // The cursor is reset in both the failure path and afterwards, so it never stays a
            // wait cursor.
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                UI.ControlpointsGrid.CurrentUp();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_MOVE_CONTROLPOINT, exc);
                Log("ControlpointUp", exc);
            }
            UI.Cursor = Cursors.Default;
            // The recalculate check runs even if the move failed; it only looks at whether the
            // current course has results.
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// Moves a contolpoint down in the course.
        /// </summary>
        public void ControlpointDown()
        {
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                UI.ControlpointsGrid.CurrentDown();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_MOVE_CONTROLPOINT, exc);
                Log("ControlpointDown", exc);
            }
            UI.Cursor = Cursors.Default;
            // Same flow as ControlpointUp, moving the current controlpoint the other way.
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// Removes a contolpoint from the course.
        /// </summary>
        public void RemoveControlpointFromCourse()
        {
            // With an empty grid there is nothing to remove, so the user is not asked to confirm.
            if (!UI.ControlpointsGrid.HasControlpoints())
            {
                return;
            }

            DialogResult result = Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_CONTROLPOINT.Text"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }

            try
            {
                // After a failure the recalculate check and the focus change still run.
                UI.ControlpointsGrid.RemoveControlpoint();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(Messageno.COULD_NOT_REMOVE_CONTROLPOINT_FROM_COURSE, exc);
                Log("RemoveControlpointFromCourse", exc);
            }
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
            UI.ControlpointsGrid.SetFocus();
        }

        /// <summary>
        /// Removes the displayes course.
        /// </summary>
        public void RemoveCourse()
        {
            // Ids below 1 are treated as no course selected.
            int courseId = UI.CourseGrid.GetCurrentCourseId();
            if (courseId < 1)
            {
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Information);
                return;
            }

            // Courses with results get a stronger confirmation text, but either answer works the
            // same way: No aborts, Yes goes on.
            if (CourseHasResults(courseId))
            {
                DialogResult result = Utilities.MessageBox(GetString("REMOVE_COURSE_WITH_RESULTS_CONFIRMATION.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (result == DialogResult.No)
                {
                    return;
                }
            }
            else
            {
                DialogResult result = Utilities.MessageBox(GetString("CONFIRMATION_REMOVE_COURSE.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    return;
                }
            }

            UI.Cursor = Cursors.WaitCursor;

            //remove persons from removed course
            try
            {
                // The category ids become a comma-separated list for the SQL IN clause. For
                // example, categories 3 and 7 first give "3,7," and removing the last character
                // gives "3,7".
                Category[] categories = UI.Db.GetCategoriesOfCourse(courseId);
                if (categories != null)
                {
                    string categoryIds = "";
                    foreach (Category cat in categories)
                    {
                        categoryIds += cat.Id + ",";
                    }
                    categoryIds = categoryIds.Remove(categoryIds.Length - 1);

                    // Selects the current day's person entries in those categories that still have
                    // a subcategory or a course assigned, joined with their person data.
                    string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                         " WHERE pd.CATEGORYID IN({0}) AND (pd.SUBCATEGORYID <> 0 OR pd.COURSEID <> 0) AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                         categoryIds, Database.CurrentCompetitionDay.CompetitionDay);
                    Person[] persons = UI.Db.GetPersonsBySql(sql);
                    // When competitors are affected the user is asked again, and No aborts before
                    // any data has changed.
                    if (persons != null)
                    {
                        DialogResult result = Utilities.MessageBox(GetString("COURSE_REMOVE_WILL_EMPTY_COMPETITION_DATA.Text"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.No)
                        {
                            UI.Cursor = Cursors.Default;
                            return;
                        }

                        // Each affected competitor loses both course and subcategory, and all of
                        // them are saved in one ModifyPersons call.
                        for (int i = 0; i < persons.Length; i++)
                        {
                            persons[i].CourseId = 0;
                            persons[i].SubCategoryId = 0;
                        }

                        UI.Db.ModifyPersons(persons);
                        
                        // These flags make the competitor and team tabs reload on their next
                        // entry, since their data just changed.
                        UI.competitorTabEnteredFirstTime = true;
                        UI.TeamTabEnteredFirstTime = true;
                    }
                }
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_EMPTY_EXISTING_COMPETITION_DATA, exc);
                Log("RemoveCourse", exc);
                // If clearing competitors fails, the course itself is not removed.
                return;
            }

            try
            {
                UI.CourseGrid.RemoveCourse();
                // The flags tell other parts of the form (course data, prints, category courses)
                // that the course list changed.
                UI.CourseGrid.CoursesModified = true;
                UI.CourseGrid.CoursesModifiedForPrints = true;
                UI.updateCategoryCourses = true;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_REMOVE_COURSE, exc);
                Log("RemoveCourse", exc);
            }
            // The course list is refreshed even when removal failed, so other views match what the
            // database actually holds.
            parent.UpdateCourses();
            UI.Cursor = Cursors.Default;
            UI.CourseGrid.SetFocus();
        }

        /// <summary>
        /// Hides the button for recalculation of results destinations.
        /// </summary>
        public void HideRecalculateButton()
        {
            // The list is dropped entirely rather than emptied; the next ShowRecalculateButton
            // call creates a new one.
            modifiedCourses = null;
            UI.ButtonRecalculatobriRio.Visible = false;
        }

        /// <summary>
        /// Adds a course to the database.
        /// </summary>
        public void AddCourse()
        {
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // UpdateCourses below runs whether or not adding succeeded.
                UI.CourseGrid.AddCourse();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_ADD_COURSE, exc);
                Log("AddCourse", exc);
            }
            UI.UpdateCourses();
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Eventhandler for courseGrid.OnCourseChanged.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnCourseChanged(Object sender, CourseEventArgs e)
        {

            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // A failed controlpoint load also empties the control code box and skips loading
                // categories, leaving the cursor reset and focus unchanged.
                UI.ControlpointsGrid.Load(e.CourseId);
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_CONTROLPOINTS, exc);
                Log("OnCourseChanged", exc);
                UI.ComboBoxControlCode.Items.Clear();
                return;
            }
            LoadCoursesCategories(e.CourseId);
            UI.CourseGrid.SetFocus();
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Loads categories attached to the selected course.
        /// </summary>
        /// <param name="courseId"></param>
        public void LoadCoursesCategories(int courseId)
        {
            // The list box ends up with the subcategories that use this course, and the combo box
            // with the rest, ready to be added. A course id of -1 leaves both empty.
            UI.ListBoxCategories.Items.Clear();
            UI.ComboBoxCategories.Items.Clear();
            if (courseId == -1)
            {
                return;
            }

            try
            {
                Category[] categories = UI.Db.GetCategoriesOfCurrentDay();
                if (categories == null)
                {
                    return;
                }

                // Each subcategory's wrapper goes into the combo box first and moves to the list
                // box when its CourseIdList contains the course. For example, with course 5, a
                // subcategory listing 5 appears in the list box, and one listing only 8 stays in
                // the combo box.
                foreach (Category cat in categories)
                {
                    // get all subsections
                    foreach (KeyValuePair<int, SubCategory> pair in cat.SubCategories)
                    {
                        SubCategory sub = pair.Value;
                        SubCategoryWrapper subCategoryWrapper = new SubCategoryWrapper(cat.Id, sub.Id, cat.Name,
                            sub.Name);
                        UI.ComboBoxCategories.Items.Add(subCategoryWrapper);
                        if (sub.CourseIdList.IndexOf(courseId) >= 0)
                        {
                            if (!UI.ListBoxCategories.Items.Contains(subCategoryWrapper))
                            {
                                UI.ListBoxCategories.Items.Add(subCategoryWrapper);
                                UI.ComboBoxCategories.Items.Remove(subCategoryWrapper);
                            }
                            else
                            {
                                // When an equal wrapper is already in the list box, the new one is
                                // only taken out of the combo box, so neither control ends up with
                                // the entry in both places.
                                if (UI.ComboBoxCategories.Items.Contains(subCategoryWrapper))
                                {
                                    UI.ComboBoxCategories.Items.Remove(subCategoryWrapper);
                                }
                            }
                        }
                    }
                }

                if (UI.ListBoxCategories.Items.Count > 0)
                {
                    // Selecting the first linked subcategory gives RemoveCategoryFromCourse a
                    // default target.
                    UI.ListBoxCategories.SelectedIndex = 0;
                }
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_CATEGORIES_OF_COURSE, exc);
                Log("LoadCoursesCategories", exc);
                // Both controls are emptied on failure, so a half-built state is never shown.
                UI.ListBoxCategories.Items.Clear();
                UI.ComboBoxCategories.Items.Clear();
            }
        }

        /// <summary>
        /// Loads dialog for setting up meaningful splits x-fold.
        /// </summary>
        public void SetupMeaningfulSplits()
        {
            try
            {
                int courseId = UI.CourseGrid.GetCurrentCourseId();
                // Nothing happens without a selected course, and any exception is only logged.
                if (courseId > 0)
                {
                    Course course = UI.Db.GetCourseByPrimaryKey(courseId);
                    MeaninfulSplitsSelectionForm form = new MeaninfulSplitsSelectionForm(course, UI.Db,
                        UI, UI);
                    UI.ChangeLanguage(form);
                    form.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                Log("SetupMeaningfulSplits", exc);
            }
        }

        /// <summary>
        /// Loads all controlcodes into the controlcode-box
        /// </summary>
        public void LoadControlCodes()
        {
            try
            {
                // The box is cleared first so repeated loads do not duplicate entries, and it is
                // sorted once after all controls are added.
                UI.ComboBoxControlCode.Items.Clear();
                Controlpoint[] controls = UI.Db.GetAllControlpointsOfCurrentDay();
                if (controls == null)
                {
                    return;
                }
                for (int i = 0; i < controls.Length; i++)
                {
                    UI.ComboBoxControlCode.Items.Add(controls[i]);
                }
                UI.ComboBoxControlCode.DoSort();
            }
            catch (Exception exc)
            {
                UI.ComboBoxControlCode.Items.Clear();
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_CONTROLCODES, exc);
                Log("LoadControlCodes", exc);
            }
        }

        /// <summary>
        /// Adds the selected controlpoint to the selected course.
        /// </summary>
        public void AddControlpointToCourse()
        {
            // A control must be chosen, and the current course must have a name, before anything
            // is added.
            if (UI.ComboBoxControlCode.SelectedItem == null)
            {
                return;
            }
            if (!UI.CourseGrid.HasCurrentCourseName())
            {
                Utilities.OkMessageBox(GetString("ADD_NAME_TO_COURSE.Text"), MessageBoxIcon.Information);
                return;
            }
            try
            {
                UI.Cursor = Cursors.WaitCursor;
                // The cast holds because LoadControlCodes fills this box with Controlpoint
                // objects.
                UI.ControlpointsGrid.AddControlpoint((Controlpoint)UI.ComboBoxControlCode.SelectedItem);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_ADD_CONTROLPOINT_TO_COURSE, exc);
                Log("AddControlpointToCourse", exc);
            }
            // Runs whether or not adding succeeded, then returns focus to the control box so the
            // next control can be picked.
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
            UI.ComboBoxControlCode.Focus();
        }

        /// <summary>
        /// Adds a course to a category.
        /// </summary>
        /// <param name="course"></param>
        /// <param name="category"></param>
        public void AddCourseToCategory(Course course, Category category)
        {
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // This overload always links the course to the first subcategory of the category.
                // The wrapper moves from the combo box to the list box, and CoursesModified is set
                // even if the save failed.
                SubCategory sub = category.SubCategories.Values[0];
                SubCategoryWrapper subCategoryWrapper = new SubCategoryWrapper(category.Id, sub.Id, category.Name,
                    sub.Name);
                // The course id is added to the subcategory in memory, and then the whole category
                // is written back.
                sub.AddCourseId(course.Id);
                UI.Db.ModifyCategory(category);
                UI.ComboBoxCategories.Items.Remove(subCategoryWrapper);
                UI.ListBoxCategories.Items.Add(subCategoryWrapper);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_ADD_COURSE_TO_CATEGORY, exc);
                Log("AddCourseToCategory", exc);
            }
            UI.CourseGrid.CoursesModified = true;
        }

        /// <summary>
        /// Loads a dialog for adding split points.
        /// </summary>
        public void AddSplitPoints()
        {
            try
            {
                SplitTimeSetForm form = new SplitTimeSetForm(UI.Db, UI.LangHandler, UI.LanguageCode);
                UI.LangHandler.ChangeLanguage(form, UI.LanguageCode);
                form.ShowDialog();
                // The controlpoints grid is reloaded after the dialog closes, whatever result it
                // returned.
                UI.ControlpointsGrid.Reload();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(Messageno.COULD_NOT_CREATE_SPLITPOINTS, exc);
                Log("AddSplitPoints", exc);
            }
        }

        /// <summary>
        /// Adds the selected course to the selected category.
        /// </summary>
        public void AddCourseToCategory()
        {
            // This overload needs both a combo selection and a current course; with no course
            // selected the cursor is reset and the user is told to select one.
            if (UI.ComboBoxCategories.SelectedIndex == -1)
            {
                return;
            }

            UI.Cursor = Cursors.WaitCursor;

            int courseId = UI.CourseGrid.GetCurrentCourseId();
            if (courseId < 1)
            {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Information);
                return;
            }

            try
            {
                SubCategoryWrapper subCategoryWrapper = (SubCategoryWrapper)UI.ComboBoxCategories.SelectedItem;
                // The category is re-read from the database by the wrapper's id, and the
                // subcategory is looked up by its key, so the change is applied to the stored
                // category before saving.
                Category category = UI.Db.GetCategoryByPrimayKey(subCategoryWrapper.CategoryId);
                SubCategory sub = category.SubCategories[subCategoryWrapper.SubCategoryId];
                sub.AddCourseId(courseId);
                UI.Db.ModifyCategory(category);
                UI.ComboBoxCategories.Items.Remove(subCategoryWrapper);
                UI.ListBoxCategories.Items.Add(subCategoryWrapper);
                UI.updateCategoryCourses = true;
                // Marks every course of this category for recalculation if the category already
                // has results.
                ShowRecalculateButton(category);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_ADD_COURSE_TO_CATEGORY, exc);
                Log("AddCourseToCategory", exc);
            }

            UI.CourseGrid.CoursesModified = true;
            UI.ComboBoxCategories.Focus();
        }

        /// <summary>
        /// Removes the selected category from the selected course.
        /// </summary>
        public void RemoveCategoryFromCourse()
        {
            // Needs a selected linked subcategory and a current course before asking for
            // confirmation.
            if (UI.ListBoxCategories.SelectedIndex < 0)
            {
                return;
            }

            int courseId = UI.CourseGrid.GetCurrentCourseId();
            if (courseId < 1)
            {
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Information);
                return;
            }

            SubCategoryWrapper subCategoryWrapper = (SubCategoryWrapper)UI.ListBoxCategories.SelectedItem;
            string courseName = UI.CourseGrid.GetCurrentCourseName();
            // The confirmation text is formatted with the course name and the wrapper's display
            // text.
            string text = String.Format(GetString("CONFIRM_REMOVE_COURSE_FROM_CATEGORY.Text"), courseName,
                subCategoryWrapper.ToString());
            DialogResult result = Utilities.MessageBox(text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }
            UI.Cursor = Cursors.WaitCursor;

            //remove persons from removed course
            try
            {
                // Same competitor clearing as in RemoveCourse. The query covers every category
                // linked to the course, not only the selected one, and only the competitor tab is
                // flagged for reload.
                Category[] categories = UI.Db.GetCategoriesOfCourse(courseId);
                if (categories != null)
                {
                    string categoryIds = "";
                    foreach (Category cat in categories)
                    {
                        categoryIds += cat.Id + ",";
                    }
                    categoryIds = categoryIds.Remove(categoryIds.Length - 1);

                    string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.CATEGORYID IN({0}) AND (pd.SUBCATEGORYID <> 0 OR pd.COURSEID <> 0) AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}",
                                        categoryIds, Database.CurrentCompetitionDay.CompetitionDay);
                    Person[] persons = UI.Db.GetPersonsBySql(sql);
                    if (persons != null)
                    {
                        DialogResult result2 = Utilities.MessageBox(GetString("COURSE_REMOVE_WILL_EMPTY_COMPETITION_DATA.Text"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result2 == DialogResult.No)
                        {
                            UI.Cursor = Cursors.Default;
                            return;
                        }
                        for (int i = 0; i < persons.Length; i++)
                        {
                            persons[i].CourseId = 0;
                            persons[i].SubCategoryId = 0;
                        }
                        UI.Db.ModifyPersons(persons);

                        UI.competitorTabEnteredFirstTime = true;
                    }
                }
                // Set even when no competitors were affected, because the category-course links
                // are about to change.
                UI.updateCategoryCourses = true;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_EMPTY_COMPETITION_DATA_OF_CATEGORY, exc);
                Log("RemoveCategoryFromCourse", exc);
                // If clearing competitors fails, the subcategory stays linked to the course.
                return;
            }


            try
            {
                // The subcategory drops the course id and the category is saved; the wrapper then
                // moves back to the combo box so it can be added again.
                Category category = UI.Db.GetCategoryByPrimayKey(subCategoryWrapper.CategoryId);
                SubCategory sub = category.SubCategories[subCategoryWrapper.SubCategoryId];
                sub.RemoveCourseId(courseId);
                UI.Db.ModifyCategory(category);
                UI.ListBoxCategories.Items.Remove(subCategoryWrapper);
                UI.ComboBoxCategories.Items.Add(subCategoryWrapper);
                ShowRecalculateButton(category);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_REMOVE_COURSE_FROM_CATEGORY, exc);
                Log("RemoveCategoryFromCourse", exc);
            }

            UI.CourseGrid.CoursesModified = true;
            UI.ListBoxCategories.Focus();
        }

        /// <summary>
        /// Adds the finish controlpoint to all courses in the competition (if they don't already have it).
        /// </summary>
        public void AddControlToAllCourses()
        {
            // Appends the selected control, whatever it is, as the last control of the day's
            // courses after the user confirms.
            if (UI.ComboBoxControlCode.SelectedIndex < 0)
            {
                return;
            }

            string text = string.Format(GetString("SET_FINISH_CODE.Text"), UI.ComboBoxControlCode.Text);

            DialogResult result = Utilities.MessageBox(text, MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }

            UI.Cursor = Cursors.WaitCursor;
            try
            {
                Course[] courses = UI.Db.GetCoursesOfCurrentDay();
                if (courses != null && courses.Length > 0)
                {
                    Controlpoint control = (Controlpoint)UI.ComboBoxControlCode.SelectedItem;

                    // add control to courses without controls
                    foreach (Course course in courses)
                    {
                        // Each course has its own try block, so a failure is logged and the
                        // remaining courses are still processed.
                        try
                        {
                            // A course with no controls first gets the control added and saved.
                            if (course.ControlPoints.Count < 1)
                            {
                                course.AddControlpoint(control);
                                UI.Db.ModifyCourse(course);
                            }
                            // The last entry of ControlPoints is compared with the selected
                            // control, and the control is appended again only when they differ;
                            // courses that already end with it are left alone.
                            if (course.ControlPoints.Values[course.ControlPoints.Count - 1] != control)
                            {
                                course.AddControlpoint(control);
                                UI.Db.ModifyCourse(course);
                            }
                        }
                        catch (Exception exc)
                        {
                            Log("AddControlToAllCourses", exc);
                        }
                    }

                    try
                    {
                        // Only the current course's grid is reloaded. A failure there returns
                        // early, so the recalculate check below is skipped.
                        UI.ControlpointsGrid.Load(UI.CourseGrid.GetCurrentCourseId());
                    }
                    catch (Exception exc)
                    {
                        UI.Cursor = Cursors.Default;
                        ErrorHandler.ReportError(Messageno.COULD_NOT_LOAD_CONTROLPOINTS, exc);
                        Log("AddControlToAllCourses", exc);
                        UI.ComboBoxControlCode.Items.Clear();
                        return;
                    }
                    UI.CourseGrid.SetFocus();
                }
                UI.Cursor = Cursors.Default;
                // Checks every course of the day, since any of them may have been changed.
                ShowRecalculateButton();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(Messageno.COULD_NOT_EDIT_COURSE, exc);
                Log("AddControlToAllCourses", exc);
            }
        }

        /// <summary>
        /// Recalculates the results in all modified courses.
        /// </summary>
        public void RecalculatobriRio()
        {
            try
            {
                // The recalculator gets the database, the collected course ids, this tab as its
                // observer and the competition's timing accuracy. It then calls Progress, Step,
                // CanSave, Done or Error from its worker thread.
                Competition competition = UI.Db.GetCompetition();
                UI.CreateLoadingForm(ref loadingForm, GetString("READING_PERSONS.Text"));
                var resultsRecalculator = new ResultsRecalculator(UI.Db, modifiedCourses, this, competition.GetTimingAccuracy());
                loadingForm.Show();
                Thread thread = new Thread(resultsRecalculator.Start);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(Messageno.COULD_NOT_RECALCULATE_RESULTS, exc);
                Log("RecalculatobriRio", exc);
                if (loadingForm != null)
                {
                    loadingForm.Close();
                }
            }
        }

        /// <summary>
        /// Callback from course import.
        /// </summary>
        /// <param name="E"></param>
        /// <param name="e"></param>
        private void onOcadReadingProgress(Exception E, OcadReadingEventArgs e)
        {
            // Called from the reader's thread, this re-invokes itself synchronously on the UI
            // thread and returns. E is null on success and holds the failure otherwise.
            if (UI.InvokeRequired)
            {
                UI.Invoke(new OcadReadingProgress(onOcadReadingProgress), new object[] { E, e });
                return;
            }

            if (E == null)
            {
                try
                {
                    // Refresh failures are only traced, so the summary below is still shown.
                    UI.CourseGrid.LoadCourses();
                    LoadControlCodes();
                    UI.CourseGrid.SelectFirst();
                    UI.CourseGrid.ForceUpdateControlpoints();
                }
                catch (Exception exc)
                {
                    ErrorHandler.Trace(exc);
                }

                // The summary starts from added courses, courses not added and controlpoints
                // added, and extra sentences are appended for each nonzero count or flag.
                loadingForm.CloseDialog();
                // All done
                string textMsg =
                    String.Format(GetString("ADDED_COURSES.Text"), e.coursesAdded,
                        e.coursesNotAdded, e.controlpointsAdded);

                if (e.categoriesAdded > 0)
                {
                    string catMsg = String.Format(GetString("ADDED_CATEGORIES.Text"), e.categoriesAdded);
                    textMsg += catMsg;
                    // Newly created categories are reloaded into the category grid.
                    UI.CategoryGrid.LoadGrid(true);
                }

                if (e.coursesNotAdded > 0)
                {
                    textMsg += GetString("COULD_NOT_ADD_COURSES_INFO.Text");
                }
                if (e.controlpointsAdded > 0)
                {
                    textMsg += GetString("ADDED_CONTROLPOINTS_INFO.Text");
                }
                if (e.controlsMissingInCourses)
                {
                    textMsg += GetString("FINISHPOINT_WAS_NOT_ADDED.Text");
                }
                Utilities.OkMessageBox(textMsg, MessageBoxIcon.Information);
            }
            else
            {
                loadingForm.CloseDialog();
                // An error has occured
                ErrorHandler.ReportError(Messageno.COULD_NOT_IMPORT_COURSES, E);
            }

            // These run after both success and failure, so every dependent view and tab is told to
            // reload whatever the import may have changed.
            UI.UpdateCategories();
            UI.UpdateCourses();
            UI.controlPointsTabLoaded = false;
            UI.CourseGrid.CoursesModified = true;
            UI.CourseGrid.CoursesModifiedForPrints = true;
            UI.updateCategoryCourses = true;
        }

        /// <summary>
        /// Returns false when TabPagobriRio is not among the settings tabs. Otherwise it returns
        /// true at the first course of the day that has results.
        /// </summary>
        private bool CoursesHavobriRio()
        {
            if (UI.TabControlSettings.Contains(UI.TabPagobriRio) == false)
            {
                return false;
            }

            Course[] courses = UI.Db.GetCoursesOfCurrentDay();
            if (courses != null)
            {
                foreach (Course course in courses)
                {
                    if (CourseHasResults(course.Id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if course contains results
        /// </summary>
        /// <param name="courseId"></param>
        /// <returns></returns>
        private bool CourseHasResults(int courseId)
        {
            // Uses the same tab gate, and ids below 1 also count as having no results.
            if (UI.TabControlSettings.Contains(UI.TabPagobriRio) == false || courseId < 1)
            {
                return false;
            }

            Category[] categories = UI.Db.GetCategoriesOfCourse(courseId);
            if (categories != null)
            {
                foreach (Category category in categories)
                {
                    // A category with several subcategories is checked subcategory by subcategory,
                    // and with one subcategory or none the whole category is checked. For example,
                    // a category with subcategories 4 and 9 returns true if either has results.
                    if (category.SubCategories.Count > 1)
                    {
                        //check if each subcategorie has results
                        foreach (SubCategory sub in category.SubCategories.Values)
                        {
                            if (UI.Db.SubCategoryHasResults(sub.Id))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (UI.Db.CategoryHasResults(category.Id))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Shows recalculate-button if the category has results.
        /// </summary>
        /// <param name="cat"></param>
        private void ShowRecalculateButton(Category cat)
        {
            // Relay competitions are skipped. Otherwise, if the category has results, every course
            // of each subcategory is added once to modifiedCourses, and the button is shown when
            // an id is new.
            try
            {
                Competition competition = UI.Db.GetCompetition();
                if (competition.CompetitionType == CompetitionType.RELAY)
                {
                    return; // no recalculation for relay
                }

                if (UI.Db.CategoryHasResults(cat.Id))
                {
                    foreach (SubCategory sub in cat.SubCategories.Values)
                    {
                        Course[] courses = UI.Db.GetCoursesOfSubcategory(sub.Id);
                        if (courses != null)
                        {
                            foreach (Course course in courses)
                            {
                                if (modifiedCourses == null)
                                {
                                    modifiedCourses = new List<int>();
                                    modifiedCourses.Add(course.Id);
                                    UI.ButtonRecalculatobriRio.Visible = true;
                                }
                                else if (!modifiedCourses.Contains(course.Id))
                                {
                                    modifiedCourses.Add(course.Id);
                                    UI.ButtonRecalculatobriRio.Visible = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log("ShowRecalculateButton", exc);
                // On failure the list is emptied and the button hidden. Any exception from this
                // cleanup, including when modifiedCourses is still null, is swallowed.
                try
                {
                    modifiedCourses.Clear();
                    UI.ButtonRecalculatobriRio.Visible = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds a single course when CourseHasResults is true. The button is shown even if the id
        /// was already listed.
        /// </summary>
        private void ShowRecalculateButton(int courseId)
        {
            try
            {
                Competition competition = UI.Db.GetCompetition();
                if (competition.CompetitionType == CompetitionType.RELAY)
                {
                    return; // no recalculation for relay
                }

                if (CourseHasResults(courseId))
                {
                    if (modifiedCourses == null)
                    {
                        modifiedCourses = new List<int>();
                        modifiedCourses.Add(courseId);
                    }
                    else if (!modifiedCourses.Contains(courseId))
                    {
                        modifiedCourses.Add(courseId);
                    }
                    UI.ButtonRecalculatobriRio.Visible = true;
                }
            }
            catch (Exception exc)
            {
                Log("ShowRecalculateButton", exc);
                try
                {
                    modifiedCourses.Clear();
                    UI.ButtonRecalculatobriRio.Visible = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// Applies the per-course check to every course of the day, after the same settings-tab
        /// gate CourseHasResults uses.
        /// </summary>
        private void ShowRecalculateButton()
        {
            try
            {
                if (UI.TabControlSettings.Contains(UI.TabPagobriRio) == false)
                {
                    return;
                }

                Course[] courses = UI.Db.GetCoursesOfCurrentDay();
                if (courses != null)
                {
                    foreach (Course course in courses)
                    {
                        ShowRecalculateButton(course.Id);
                    }
                }
            }
            catch (Exception exc)
            {
                Log("ShowRecalculateButton", exc);
                try
                {
                    modifiedCourses.Clear();
                    UI.ButtonRecalculatobriRio.Visible = false;
                }
                catch { }
            }
        }

        /// <summary>
        /// Looks up a localized text by resource name through the main form.
        /// </summary>
        private string GetString(string name)
        {
            return UI.GetString(name);
        }

        /// <summary>
        /// Opens report-file.
        /// </summary>
        /// <param name="report"></param>
        private void ShowReport(string report)
        {
            try
            {
                // The report always goes to report.txt in the application startup folder,
                // overwritten on each call and written with the system default encoding, and is
                // then opened.
                string fileName = Application.StartupPath;
                if (!fileName.EndsWith("\\"))
                {
                    fileName += "\\";
                }
                fileName += "report.txt";

                TextWriter writer = new StreamWriter(fileName, false, Encoding.Default);
                writer.Write(report);
                writer.Close();
                Utilities.OpenFile(fileName);
            }
            catch (Exception exc)
            {
                Log("ShowReport", exc);
            }
        }

        /* Implementation IResultsRecalculatorObserver */
        public void Progress(int count, string message)
        {
            // Resets the bar to the range 0 to count with step 1, so count calls to Step fill it.
            loadingForm.setRange(0, count);
            loadingForm.setStep(1);
            loadingForm.setProgressBarValue(0);
            loadingForm.setCaption(message);
        }

        public void Step()
        {
            loadingForm.stepProgress();
        }

        public bool CanSave(string report)
        {
            // The worker needs an answer, so the call is marshalled synchronously and the bool is
            // returned to it.
            if (UI.InvokeRequired)
            {
                return (bool)UI.Invoke(new DoCanSave(CanSave), new object[] { report });
            }

            // The progress form is closed so the report and question are not hidden behind it.
            loadingForm.CloseDialog();
            loadingForm = null;

            ShowReport(report);
            DialogResult result = Utilities.MessageBox(GetString("CHECK_CHANGES.Text"), MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // On Yes a fresh loading form is created, so later Progress, Step and Done calls
                // have a form to work with.
                UI.CreateLoadingForm(ref loadingForm, "");
                loadingForm.Show();
                return true;
            }
            return false;
        }

        public void Done(bool changesMade)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoDone(Done), new object[] { changesMade });
                return;
            }

            // Closes and drops the loading form, tells the user whether anything changed, then
            // empties the course list and hides the button, since the recalculation has been
            // handled.
            loadingForm.CloseDialog();
            loadingForm = null;
            if (changesMade)
            {
                Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Information);
            }
            else
            {
                Utilities.OkMessageBox(GetString("FINISHED_WITHOUT_CHANGES.Text"), MessageBoxIcon.Information);
            }

            modifiedCourses.Clear();
            UI.ButtonRecalculatobriRio.Visible = false;
        }

        public void Error(string errorMessage, bool saveError)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoError(Error), new object[] { errorMessage, saveError });
                return;
            }

            // With saveError the message goes to the report file and a generic text is shown;
            // otherwise the message itself is shown. The course list and button are left as they
            // are.
            loadingForm.CloseDialog();
            loadingForm = null;
            if (saveError)
            {
                // log to file
                ShowReport(errorMessage);
                Utilities.OkMessageBox(GetString("ERRORS_IN_SAVE.Text"), MessageBoxIcon.Stop);
            }
            else
            {
                Utilities.OkMessageBox(errorMessage, MessageBoxIcon.Stop);
            }
        }
        
        /// <summary>
        /// Exposes the same localized lookup publicly.
        /// </summary>
        public string GetLanguageString(string name)
        {
            return GetString(name);
        }
    }
}
