/*
 * Runs the course-editing tab of a MainForm. Its public methods call the course, control-point and
 * category grids on the form and write changes through UI.Db. Most of them reset the wait cursor
 * and report their own errors rather than throw. When an edit touches a course that has results,
 * the course id goes into modifiedCourses and the recalculate button is shown. RecalculatobriRio
 * later gives that list to a ResultsRecalculator on a background thread, which reports back
 * through the IResultsRecalculatorObserver members. Course import also runs on a background thread
 * and reports back through onOcadReadingProgress; both jobs share the single loadingForm field,
 * and onOcadReadingProgress, CanSave, Done and Error move themselves onto the UI thread with
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Grids;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using ObriRio.DanishClubMatch;
using System.Data;


namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Courses tab
    /// </summary>
    public class CoursesTab : PreRaceClientTabBase, IResultsRecalculatorObserver
    {
        /// <summary>
        /// These delegate types match CanSave, Done and Error, so each of those methods can pass
        /// itself to UI.Invoke and run again on the UI thread when called from the recalculation
        /// thread.
        /// </summary>
        private delegate bool DoCanSave(string report);
        private delegate void DoDone(bool changesMade);
        private delegate void DoError(string errorMessage, bool saveError);
        /// <summary>
        /// This is the owning form; the rest of the class reaches it through the UI property, which
        /// returns it.
        /// </summary>
        private MainForm parent;
        /// <summary>
        /// Holds ids of courses that have results and whose definition changed since the last
        /// recalculation; null or empty means nothing is pending. The Contains checks in
        /// ShowRecalculateButton keep duplicates out, and the list is passed to
        /// ResultsRecalculator.
        /// </summary>
        private List<int> modifiedCourses;
        /// <summary>
        /// A single progress window shared by course import and result recalculation. The callbacks
        /// close it and set it back to null, and CanSave opens a new one when saving goes ahead.
        /// </summary>
        private LoadingForm loadingForm;

        public CoursesTab(MainForm parent) : base(parent)
        {
            this.parent = parent;
        }

        private MainForm UI
        {
            get { return parent; }
        }

        /// <summary>
        /// The first time the tab is selected, courses are loaded. If that fails, the error is
        /// reported, e.Cancel keeps the previous tab and courseTabLoaded stays false, so the next
        /// selection tries again. Later selections take at most one else-if branch, and changed
        /// control codes win: if categories also changed, their refresh waits for a following
        /// selection.
        /// </summary>
        public void TabSelecting(TabControlCancelEventArgs e)
        {
            if (!UI.courseTabLoaded)
            {
                try
                {
                    UI.CourseGrid.LoadCourses();
                }
                catch (Exception ex)
                {
                    ErrorHandler.ReportError(29, ex);
                    Log("TabSelecting", ex);
                    e.Cancel = true;
                    return;
                }
                // The flag is set only after the courses have loaded, and control codes and the
                // category lists follow because both depend on the filled grid.
                UI.courseTabLoaded = true;
                LoadControlCodes();
                LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
            }
                // 30.8.2013 Add new control must be done before dto doing anything in controlpoints tab
            else if (UI.ControlAndPunchcodesGrid.ControlcodesModified)
            {
                // Control codes were changed elsewhere, so the control point grid is refreshed,
                // the flag is cleared so this runs once per change, and the control code combo box
                // is rebuilt.
                UI.ControlpointsGrid.UpdateControlpoints();
                UI.ControlAndPunchcodesGrid.ControlcodesModified = false;
                LoadControlCodes();
            }
            else if (UI.CategoryGrid.DataModifiedForCourses)
            {//Category ja subcategory names may have been changed
                // The lists are rebuilt for the current course before the flag is cleared.
                LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
                UI.CategoryGrid.DataModifiedForCourses = false;
            }
        }

        /// <summary>
        /// The copy-to-days button is visible only when the caller passes true.
        /// </summary>
        public void SetMultiday(bool multiday)
        {
            UI.ButtonCopyCourseToDays.Visible = multiday;
        }

        /// <summary>
        /// Reloads the courses tab content for the changed competition day.
        /// </summary>
        public void DayChanged()
        {
            // Every grid and list holds data of the previous day, so all are emptied first. If
            // loading courses then fails, the method returns and leaves them empty.
            UI.CourseGrid.ClearGrid();
            UI.ControlpointsGrid.ClearGrid();
            UI.ListBoxCategories.Items.Clear();
            UI.ComboBoxCategories.Items.Clear();

            try
            {
                UI.CourseGrid.LoadCourses();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(29, ex);
                Log("DayChanged", ex);
                return;
            }
            // Unlike TabSelecting, this also reloads the control point grid for the selected
            // course, because that grid was cleared above.
            UI.courseTabLoaded = true;
            LoadControlCodes();
            LoadCoursesCategories(UI.CourseGrid.GetCurrentCourseId());
            UI.ControlpointsGrid.Load(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// 15.9.2010 Copy selected course to all or some other days of multiday competition.
        /// </summary>
        public void CopySelectedToOtherDays()
        {
            try
            {
                int[] days = null;
                int dayCount = UI.Db.GetDayCount();
                // A competition of one day has no other day to copy to, so the method returns
                // without a message.
                if (dayCount < 2) return;

                // With exactly two days the target is the other day, chosen without asking: from
                // day 2 it is [1], from day 1 it is [2]. With three or more days the user picks
                // the days in DaySelectionForm, and Cancel stops before anything is copied.
                if (dayCount == 2)
                {
                    days = new int[1];
                    days[0] = 2;
                    if (Database.CurrentCompetitionDay.CompetitionDay == 2) days[0] = 1;
                }
                else
                {
                    DaySelectionForm dsf = new DaySelectionForm(dayCount, UI);
                    UI.ChangeLanguage(dsf);
                    if (dsf.ShowDialog() == DialogResult.Cancel) return;
                    days = dsf.CompetitionIds;
                }

                UI.Cursor = Cursors.WaitCursor;
                // The ready message appears only when the grid reports that the copy worked. The
                // cursor is reset in both outcomes.
                if (UI.CourseGrid.CopySelectedToOtherDays(days))
                {
                    UI.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
                }
                UI.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(167, ex);
                Log("CopySelectedToOtherDays", ex);
                return;
            }
            // Reached only after a copy attempt that did not throw; the early returns above and
            // the catch skip it.
            UI.CourseGrid.Focus();
        }

        public void ImportCourses()
        {
            OpenFileDialog fdlg = new OpenFileDialog();
            // The filter offers IOF XML and CSV files, and the chosen file goes to OcadReader
            // whichever type it is.
            fdlg.Filter = "IOF-xml (*.xml)|*.xml|CSV (*.csv)|*.csv";
            fdlg.CheckFileExists = true;
            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                string fileName = fdlg.FileName;
                loadingForm = null;

                try
                {
                    // This value is passed to OcadReader, and it becomes true only when the user
                    // answers Yes to the replace question.
                    bool removeConrols = false;
                    // The day's existing courses are read only to decide whether the replace
                    // question is needed.
                    Course[] courses = UI.Db.GetCoursesOfCurrentDay();
                    // The question is asked only when the day already has courses and none of them
                    // have results. When any course has results, the import goes ahead without
                    // asking and with removeConrols false. Cancel stops the import; No imports
                    // with removeConrols false.
                    if (courses != null && courses.Length > 0 
                        && !CoursesHavobriRio())
                    {
                        DialogResult dr = Utilities.MessageBox(
                            GetString("REPLACE_COURSES.Text"),
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dr == DialogResult.Cancel) return;
                        if (dr == DialogResult.Yes) removeConrols = true;
                    }

                    // The reader gets the progress form, the database and the
                    // onOcadReadingProgress delegate. That callback handles the reloading and
                    // closes the form once reading ends.
                    UI.CreateLoadingForm(ref loadingForm, GetString("READING_FILE.Text"));
                    OcadReader ocr = new OcadReader(loadingForm, UI.Db, fileName,
                        removeConrols, new OcadReadingProgress(onOcadReadingProgress), UI);
                    loadingForm.Show();
                    Thread th = new Thread(new ThreadStart(ocr.Read));
                    // A background thread does not keep the process alive, so closing the
                    // application during an import does not wait for it.
                    th.IsBackground = true;
                    th.Start();
                }
                catch (Exception ex)
                {
                    // Errors while setting up the import are only logged, not shown. The progress
                    // form is closed if it had already been created.
                    Log("ImportCourses", ex);
                    if (loadingForm != null)
                        loadingForm.Close();
                }
            }
        }

        public void ControlpointUp()
        {
            // Whether or not the move worked, ShowRecalculateButton then records the course if it
            // has results, because its control order may have changed.
            UI.Cursor = Cursors.WaitCursor;
            try {
                UI.ControlpointsGrid.CurrentUp();
            } catch (Exception exc) {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(39, exc);
                Log("ControlpointUp", exc);
            }
            UI.Cursor = Cursors.Default;
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// Works like ControlpointUp in the other direction and reports under the same error code,
        /// 39.
        /// </summary>
        public void ControlpointDown()
        {
            UI.Cursor = Cursors.WaitCursor;
            try {
                UI.ControlpointsGrid.CurrentDown();
            } catch (Exception exc) {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(39, exc);
                Log("ControlpointDown", exc);
            }
            UI.Cursor = Cursors.Default;
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
        }

        /// <summary>
        /// Remove controlpoint(<see cref="Controlpoint" />) from course(<see cref="Course" />).
        /// 17.05.2008
        /// </summary>
        public void RemoveControlpointFromCourse()
        {
            // When the grid has no control points there is nothing to remove, so no confirmation
            // is shown.
            if (!UI.ControlpointsGrid.HasControlpoints()) return;

            if (Utilities.MessageBox(
                GetString("CONFIRMATION_REMOVE_CONTROLPOINT.Text"), 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) 
                return;

            try
            {
                UI.ControlpointsGrid.RemoveControlpoint();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(38, exc);
                Log("RemoveControlpointFromCourse", exc);
            }
            // Called even when removal failed; it only records the course if that course has
            // results.
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
            UI.ControlpointsGrid.SetFocus();
        }

        /// <summary>
        /// Remove course from database. Category-course links need to be removed first.
        /// We have to load all categories of course -> all subcategories -> categoriehol links the course.
        /// Then we have to remove all subcategory ids from category. 
        /// Next remove course
        /// Last update categories.
        /// </summary>
        public void RemoveCourse()
        {         
            // A value below 1 means no course is selected; the user is told, and nothing is asked
            // or removed.
            int currentCourseId = UI.CourseGrid.GetCurrentCourseId();
            if (currentCourseId < 1)
            {
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            // A course with results gets a stronger warning. In both cases No cancels before
            // anything changes.
            if (CourseHasResults(currentCourseId))
            {
                if (Utilities.MessageBox(
                    GetString("REMOVE_COURSE_WITH_RESULTS_CONFIRMATION.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                    return;
            }
            else
            {
                if (Utilities.MessageBox(
                    GetString("CONFIRMATION_REMOVE_COURSE.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // Before the course is removed, persons of the current day in its categories are
                // detached. Example: categories 3 and 7 give idlist "3,7,", trimmed to "3,7" for
                // the IN clause. The query then returns every current-day person in category 3 or
                // 7 whose subcategory or course is set, not only those on this course.
                Category[] categories = UI.Db.GetCategoriesOfCourse(currentCourseId);
                if (categories != null) // If there are no categories, there cannot be any subcategories.
                {
                    string idlist = "";
                    foreach (Category c in categories)
                    {
                        idlist += c.Id.ToString() + ",";
                    }
                    idlist = idlist.Remove(idlist.Length - 1);

                    string sql = string.Format(@"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CATEGORYID IN({0}) AND (pd.SUBCATEGORYID <> 0 OR pd.COURSEID <> 0) AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", idlist, Database.CurrentCompetitionDay.CompetitionDay);

                    Person[] persons = UI.Db.GetPersonsBySql(sql);
                    if (persons != null)
                    {
                        // No here stops the whole removal, leaving persons and the course
                        // unchanged. Otherwise CourseId and SubCategoryId are zeroed for every
                        // returned person and saved in one call. The team tab is flagged along
                        // with the competitor tab.
                        if (Utilities.MessageBox(GetString("COURSE_REMOVE_WILL_EMPTY_COMPETITION_DATA.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            UI.Cursor = Cursors.Default;
                            return;// Asked not to remove since it would empty competition data.
                        }
                        foreach (Person p in persons)
                        {
                            p.CourseId = 0;
                            p.SubCategoryId = 0;
                        }
                        UI.Db.ModifyPersons(persons);//Update persons.
                        UI.competitorTabEnteredFirstTime = true;//14.11.2013 Fixes a problem that Competitor tab StartNumber list was not refreshed whne course was removed.
                        UI.TeamTabEnteredFirstTime = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure while detaching persons ends the method here, before the course itself
                // is removed.
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(76, ex);
                Log("RemoveCourse", ex);
                return;
            }

            try
            {
                // The grid removes the current course, and the three flags mark course data as
                // changed for other parts of the form. parent.UpdateCourses runs even if the
                // removal threw.
                UI.CourseGrid.RemoveCourse();
                UI.CourseGrid.CoursesModified = true;
                UI.CourseGrid.CoursesModifiedForPrints = true;
                UI.updateCategoryCourses = true;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(37, exc);
                Log("RemoveCourse", exc);
            }
            parent.UpdateCourses();
            UI.Cursor = Cursors.Default;
            UI.CourseGrid.SetFocus();
        }

        public void HideRecalculateButton()
        {
            // Drops the pending list instead of emptying it, so the next ShowRecalculateButton
            // starts a new one.
            modifiedCourses = null;
            UI.ButtonRecalculatobriRio.Visible = false;
        }

        public void AddCourse()
        {
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // A failure is reported, yet UpdateCourses below still runs so the form follows
                // whatever state the grid reached.
                UI.CourseGrid.AddCourse();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(30, exc);
                Log("AddCourse", exc);
            }
            UI.UpdateCourses();
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// If the selected course in course grid is changed.
        /// 18.05.2008
        /// </summary>
        /// <param name="sender">Source</param>
        /// <param name="e">The event</param>
        public void OnCourseChanged(object sender, CourseEventArgs e)
        {
            // When the control points of the newly selected course fail to load, the control code
            // combo is emptied and the method returns. The category lists then still show the
            // previous course.
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                UI.ControlpointsGrid.Load(e.CourseId);
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(31, exc);
                Log("OnCourseChanged", exc);
                UI.ComboBoxControlCode.Items.Clear();
                return;
            }
            LoadCoursesCategories(e.CourseId);
            UI.CourseGrid.SetFocus();
            UI.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Load categories and subcategories for course, loads list of categories/subcategories 
        /// that the course hosts, and combobox which holds all categories/subcatogories that
        /// the course does not host
        /// </summary>
        public void LoadCoursesCategories(int courseId)
        {
            // Both lists are rebuilt from scratch; courseId -1 leaves them empty.
            UI.ListBoxCategories.Items.Clear();
            UI.ComboBoxCategories.Items.Clear();
            if (courseId == -1) return;

            try
            {
                Category[] categories = UI.Db.GetCategoriesOfCurrentDay();
                if (categories == null) return;//Htere are no categories in database
                //Iterate trouch categories and their subcategories
                foreach (Category cat in categories)
                {
                    foreach (KeyValuePair<int, SubCategory> kvp in cat.SubCategories)
                    {
                        SubCategory subcategory = kvp.Value;
                        SubCategoryWrapper wrp = new SubCategoryWrapper(
                            cat.Id, subcategory.Id,
                            cat.Name, subcategory.Name);
                        UI.ComboBoxCategories.Items.Add(wrp);
                        if (subcategory.CourseIdList.IndexOf(courseId) >= 0)
                        {//This subcategory has the selected course
                            if (!UI.ListBoxCategories.Items.Contains(wrp))
                            {//The course is not yet added to list box of course categories
                                UI.ListBoxCategories.Items.Add(wrp);
                                UI.ComboBoxCategories.Items.Remove(wrp);
                            }
                            else if (UI.ComboBoxCategories.Items.Contains(wrp))
                                UI.ComboBoxCategories.Items.Remove(wrp);
                        }
                    }
                }
                // Selecting the first linked entry gives the remove action a default target.
                if (UI.ListBoxCategories.Items.Count > 0) UI.ListBoxCategories.SelectedIndex = 0;
            }
            catch (Exception exc)
            {
                // On failure both lists are emptied so they never show a partly built state.
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(40, exc);
                Log("LoadCoursesCategories", exc);
                UI.ListBoxCategories.Items.Clear();
                UI.ComboBoxCategories.Items.Clear();
            }
        }

        public void SetupMeaningfulSplits()
        {
            try
            {
                // The dialog opens only when a course is selected (id above 0). Any exception here
                // is logged but not shown to the user.
                int cid = UI.CourseGrid.GetCurrentCourseId();
                if (cid > 0)
                {
                    Course crs = UI.Db.GetCourseByPrimaryKey(cid);
                    MeaninfulSplitsSelectionForm apssf = new MeaninfulSplitsSelectionForm(
                        crs, UI.Db, UI, UI);
                    UI.ChangeLanguage(apssf);
                    apssf.UpdateHeader();
                    apssf.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                Log("SetupMeaningfulSplits", exc);
            }
        }

        /// <summary>
        /// Load all available control codes.<seealso cref="Controlpoint" />
        /// 06.04.2008
        /// 18.05.2008
        /// 30.10.2008 Changed for new database engine
        /// </summary>
        public void LoadControlCodes()
        {
            try
            {
                // The combo is cleared first so a reload never duplicates entries. A null result
                // from the database leaves it empty.
                UI.ComboBoxControlCode.Items.Clear();
                Controlpoint[] cpoints = UI.Db.GetAllControlpointsOfCurrentDay();
                if (cpoints == null) return;//Control codes not found
                for (int i = 0; i < cpoints.Length; i++)
                    UI.ComboBoxControlCode.Items.Add(cpoints[i]);
                // Sorting happens once, after all items are added.
                UI.ComboBoxControlCode.DoSort();
            }
            catch (Exception exc)
            {
                UI.ComboBoxControlCode.Items.Clear();   
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(33, exc);
                Log("LoadControlCodes", exc);
            }
        }

        /// <summary>
        /// Add controlpoint to selected course button push.
        /// 19.05.2008
        /// </summary>
        public void AddControlpointToCourse()
        {
            // Nothing is added without a selected control code. The current course must also have
            // a name, and the user is told when it is missing.
            if (UI.ComboBoxControlCode.SelectedItem == null) return;
            
            if (!UI.CourseGrid.HasCurrentCourseName()) 
            {
                Utilities.OkMessageBox(GetString("ADD_NAME_TO_COURSE.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                UI.Cursor = Cursors.WaitCursor;
                UI.ControlpointsGrid.AddControlpoint(
                    (Controlpoint)UI.ComboBoxControlCode.SelectedItem);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(32, exc);
                Log("AddControlpointToCourse", exc);
            }
            // Runs even when adding failed; it records the course only if it has results.
            ShowRecalculateButton(UI.CourseGrid.GetCurrentCourseId());
            UI.ComboBoxControlCode.Focus();
        }

        /// <summary>
        /// Add selected course in selected category
        /// Links course to the selected category. If many subcategories, links course to first subcategory
        /// 03.06.2008
        /// </summary>
        public void AddCourseToCategory(Course c, Category cat)
        {
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // Only the first entry of SubCategories.Values gets the link. The category is
                // saved before the wrapper moves from the combo box to the list box, so a failed
                // save leaves both lists unchanged.
                SubCategory subcat = cat.SubCategories.Values[0];
                SubCategoryWrapper wrapper = new SubCategoryWrapper(
                    cat.Id, subcat.Id,
                    cat.Name, subcat.Name);
                subcat.AddCourseId(c.Id);
                UI.Db.ModifyCategory(cat);
                UI.ComboBoxCategories.Items.Remove(wrapper);
                UI.ListBoxCategories.Items.Add(wrapper);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception Exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(44, Exc);
                Log("AddCourseToCategory", Exc);
            }
            // The flag is set on both outcomes.
            UI.CourseGrid.CoursesModified = true;
        }

        public void AddSplitPoints()
        {
            try
            {
                SplitTimeSetForm pssf =
                    new SplitTimeSetForm(UI.Db, UI.LangHandler, UI.LanguageCode);
                UI.LangHandler.ChangeLanguage(pssf, UI.LanguageCode);
                pssf.ShowDialog();
                // Once the dialog closes, the control point grid reloads so it shows any
                // split-point changes.
                UI.ControlpointsGrid.Reload();
            }
            catch (Exception exc)
            {
                ErrorHandler.ReportError(158, exc);
                Log("AddSplitPoints", exc);
            }
        }

        /// <summary>
        /// Add selected course in selected category
        /// 03.06.2008
        /// </summary>
        public void AddCourseToCategory()
        {
            // This needs a category entry picked in the combo box and a selected course. The
            // course check resets the wait cursor set just before it.
            if (UI.ComboBoxCategories.SelectedIndex == -1) return;
            UI.Cursor = Cursors.WaitCursor;
            int courseId = UI.CourseGrid.GetCurrentCourseId();
            if (courseId < 1)
            {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                SubCategoryWrapper wrapper =
                    (SubCategoryWrapper)UI.ComboBoxCategories.SelectedItem;

                //Get category and subcategory
                Category cat = UI.Db.GetCategoryByPrimayKey(wrapper.CategoryId);
                //Add course to IdList, if it is null, create new array
                cat.SubCategories[wrapper.SubCategoryId].AddCourseId(courseId);
                // Saving comes before the wrapper moves between the lists, so if the save throws,
                // the lists keep showing the stored links.
                UI.Db.ModifyCategory(cat);
                UI.ComboBoxCategories.Items.Remove(wrapper);
                UI.ListBoxCategories.Items.Add(wrapper);
                UI.updateCategoryCourses = true;
                // For a category with results, this records every course of every one of its
                // subcategories, not only the current course.
                ShowRecalculateButton(cat);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(44, exc);
                Log("AddCourseToCategory", exc);
            }
            UI.CourseGrid.CoursesModified = true;
            UI.ComboBoxCategories.Focus();
        }

        /// <summary>
        /// Remove selected category from selected course
        /// (Category has subcategories. Category-course links are implemented with subcategories)
        /// Somehow I count for this the subcategory is here,
        /// because the subcategory are totally hidden, at least now, and thiss is simpler now
        /// (need to change if visible SUBcategories are needed)
        /// 03.06.2008
        /// </summary>
        public void RemoveCategoryFromCourse()
        {
            // This needs a selected linked entry and a selected course. The confirmation text is
            // formatted with the course name and the wrapper, through its ToString.
            if (UI.ListBoxCategories.SelectedIndex < 0) return;
            int courseId = UI.CourseGrid.GetCurrentCourseId();
            if (courseId < 1)
            {
                Utilities.OkMessageBox(GetString("SELECT_COURSE_FIRST.Text"), MessageBoxIcon.Asterisk);
                return;
            }
            SubCategoryWrapper wrapper = (SubCategoryWrapper)UI.ListBoxCategories.SelectedItem;
            string courseName = UI.CourseGrid.GetCurrentCourseName();

            if (Utilities.MessageBox(
                String.Format(
                    GetString("CONFIRM_REMOVE_COURSE_FROM_CATEGORY.Text"),
                    courseName, wrapper), MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                return;

            UI.Cursor = Cursors.WaitCursor;
            try
            {
                // This is the same detach step as in RemoveCourse. Persons of the current day in
                // any category of the course with a subcategory or course set are collected, and
                // No stops the whole action. The query covers every category of the course, not
                // only the one being unlinked.
                Category[] categories = UI.Db.GetCategoriesOfCourse(courseId);
                if (categories != null) // If there are no categories, there cannot be any subcategories.
                {
                    string idlist = "";
                    foreach (Category c in categories)
                    {
                        idlist += c.Id.ToString() + ",";
                    }
                    idlist = idlist.Remove(idlist.Length - 1);

                    string sql = string.Format(@"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CATEGORYID IN({0}) AND (pd.SUBCATEGORYID <> 0 OR pd.COURSEID <> 0) AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}", idlist, Database.CurrentCompetitionDay.CompetitionDay);

                    Person[] persons = UI.Db.GetPersonsBySql(sql);
                    if (persons != null)
                    {
                        if (Utilities.MessageBox(GetString("COURSE_REMOVE_WILL_EMPTY_COMPETITION_DATA.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            UI.Cursor = Cursors.Default;
                            return;// Asked not to remove since it would empty competition data.
                        }
                        foreach (Person p in persons)
                        {
                            p.CourseId = 0;
                            p.SubCategoryId = 0;
                        }
                        UI.Db.ModifyPersons(persons);//Update persons.
                        UI.competitorTabEnteredFirstTime = true;//14.11.2013 Fixes a problem that Competitor tab StartNumber list was not refreshed whne course was removed.
                    }
                }
                // Set once the detach step has finished. The unlink below has its own try, so its
                // failure is reported as error 45 and does not undo the detach.
                UI.updateCategoryCourses = true;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(77, exc);
                Log("RemoveCategoryFromCourse", exc);
                return;
            }

            try
            {
                //Get category and subcategory
                Category cat = UI.Db.GetCategoryByPrimayKey(wrapper.CategoryId);
                //Remove course from IdList
                cat.SubCategories[wrapper.SubCategoryId].RemoveCourseId(courseId);
                // The course id is removed from the subcategory and saved, and the wrapper returns
                // to the combo box. The recalculation check then runs for the whole category.
                UI.Db.ModifyCategory(cat);
                UI.ListBoxCategories.Items.Remove(wrapper);
                UI.ComboBoxCategories.Items.Add(wrapper);
                ShowRecalculateButton(cat);
                UI.Cursor = Cursors.Default;
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(45, exc);
                Log("RemoveCategoryFromCourse", exc);
            }
            UI.CourseGrid.CoursesModified = true;
            UI.ListBoxCategories.Focus();
        }

        /// <summary>
        /// After confirmation, the selected control is appended to courses of the current day. A
        /// course with no control points gets it added first. Any course whose last control point
        /// compares unequal (!=) to the selected one then gets it appended. A failure on one course
        /// is only logged, so the remaining courses are still processed.
        /// </summary>
        public void AddControlToAllCourses()
        {
            if (UI.ComboBoxControlCode.SelectedIndex < 0) return;
            if (Utilities.MessageBox(string.Format(
                GetString("SET_FINISH_CODE.Text"), UI.ComboBoxControlCode.Text),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            UI.Cursor = Cursors.WaitCursor;
            try
            {
                Course[] cs = UI.Db.GetCoursesOfCurrentDay();
                if (cs != null && cs.Length > 0)
                {
                    Controlpoint cp = (Controlpoint)UI.ComboBoxControlCode.SelectedItem;
                    foreach (Course c in cs)
                    {
                        try
                        {
                            if (c.ControlPoints.Count < 1)
                            {
                                c.AddControlpoint(cp);
                                UI.Db.ModifyCourse(c);
                            }
                            if (c.ControlPoints.Values[c.ControlPoints.Count - 1] != cp)
                            {//Course exists and does finish with a different control
                                c.AddControlpoint(cp);
                                UI.Db.ModifyCourse(c);
                            }
                        }
                        catch(Exception exc)
                        {
                            //The error is not reported to user
                            Log("AddControlToAllCourses", exc);
                        }
                    }
                    try
                    {
                        // The grid reloads so the current course shows the new control. If that
                        // fails, the combo box is cleared and the method returns before the
                        // recalculation check.
                        UI.ControlpointsGrid.Load(UI.CourseGrid.GetCurrentCourseId());
                    }
                    catch (Exception exc)
                    {
                        UI.Cursor = Cursors.Default;
                        ErrorHandler.ReportError(31, exc);
                        Log("AddControlToAllCourses", exc);
                        UI.ComboBoxControlCode.Items.Clear();
                        return;
                    }
                    UI.CourseGrid.SetFocus();
                }
                UI.Cursor = Cursors.Default;
                // Every course of the day is checked, since the control may have been added to any
                // of them.
                ShowRecalculateButton();
            }
            catch (Exception exc)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(134, exc);
                Log("AddControlToAllCourses", exc);
                return;
            }
        }

        public void RecalculatobriRio()
        {
    
            // Recalculation runs on a background thread for the courses in modifiedCourses, using
            // the competition's timing accuracy. This instance is the observer, so progress and
            // the outcome come back through the methods at the end of the class.
            try
            {
                Competition comp = UI.Db.GetCompetition();
                // The field is passed by ref so CreateLoadingForm can store the form there, and
                // the observer callbacks later close that same form.
                UI.CreateLoadingForm(ref loadingForm, GetString("READING_PERSONS.Text"));
                ResultsRecalculator rr = new ResultsRecalculator(
                    UI.Db, modifiedCourses, this, comp.GetTimingAccuracy());
                loadingForm.Show();
                Thread th = new Thread(new ThreadStart(rr.Start));
                th.IsBackground = true;
                th.Start();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(161, ex);
                Log("RecalculatobriRio", ex);
                if (loadingForm != null)
                    loadingForm.Close();
            }
        }

        //Ocad Reader loading event
        private void onOcadReadingProgress(Exception E, OcadReadingEventArgs e)
        {
            // When called off the UI thread, the call is sent to the UI thread with the same
            // arguments and this invocation returns. E carries a failure and e carries the counts.
            if (UI.InvokeRequired)
            {
                UI.Invoke(new OcadReadingProgress(onOcadReadingProgress), E, e);
                return;
            }

            if (E == null)
            {
                try
                {
                    // A failure while reloading is only traced, so the summary message is still
                    // built and shown.
                    UI.CourseGrid.LoadCourses();
                    LoadControlCodes();
                    UI.CourseGrid.SelectFirst();
                    UI.CourseGrid.ForceUpdateControlpoints();
                }
                catch (Exception X)
                {
                    ErrorHandler.Trace(X);
                }
                loadingForm.CloseDialog();

                // Example: 5 courses added, 1 not added, 12 control points added and 2 categories
                // added. That fills the ADDED_COURSES text with 5, 1 and 12, then appends
                // ADDED_CATEGORIES with 2 and the could-not-add and added-controlpoints notes. The
                // category grid reloads only when categories were added.
                string msg = String.Format(GetString("ADDED_COURSES.Text"),e.coursesAdded, e.coursesNotAdded, 
                    e.controlpointsAdded);
                if (e.categoriesAdded > 0) {
                    string catmsg = String.Format(GetString("ADDED_CATEGORIES.Text"), e.categoriesAdded);
                    msg += catmsg;
                    UI.CategoryGrid.LoadGrid(true);
                }
                if (e.coursesNotAdded > 0)
                    msg += GetString("COULD_NOT_ADD_COURSES_INFO.Text");
                if (e.controlpointsAdded > 0)
                    msg += GetString("ADDED_CONTROLPOINTS_INFO.Text");
                if (e.controlsMissingInCourses) 
                    msg += GetString("FINISHPOINT_WAS_NOT_ADDED.Text");
                if (e.zeroValuePunchCodesAdded)
                    msg += GetString("CHECK_PUNCH_CODES.Text");

                //Do course information message
                Utilities.OkMessageBox(msg, MessageBoxIcon.Asterisk);
            }
            else
            {//Errors happend
                loadingForm.CloseDialog();
                // The exception message "Invalid Version" gets its own localized text; any other
                // error goes to the error handler with code 123.
                if (E.Message == "Invalid Version")
                {
                    Utilities.OkMessageBox(GetString("IOF_XML_VERSION_CHECK.Text"), MessageBoxIcon.Asterisk);
                }
                else
                {
                    ErrorHandler.ReportError(123, E);
                }
            }

            // Runs after success and failure alike, so the form's course and category views are
            // refreshed and flagged for whatever the import left in the database.
            UI.UpdateCategories();
            UI.UpdateCourses();
            UI.controlPointsTabLoaded = false;
            UI.CourseGrid.CoursesModified = true;
            UI.CourseGrid.CoursesModifiedForPrints = true;
            UI.updateCategoryCourses = true;
        }

        /// <summary>
        /// 10.02.2011 Tell if any courses of current day have results.
        /// </summary>
        /// <returns>True If any course has results when false.</returns>
        private bool CoursesHavobriRio()
        {
            //no results if no resultstab
            if (!UI.TabControlSettings.Contains(UI.TabPagobriRio))
                return false;

            // The loop stops at the first course for which CourseHasResults is true. A null course
            // array counts as no results.
            Course[] courses = UI.Db.GetCoursesOfCurrentDay();
            if (courses != null)
            {
                foreach (Course c in courses)
                {
                    if(CourseHasResults(c.Id))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 10.02.2011 Check if a course has resuts in any subcategory.
        /// </summary>
        /// <param name="courseId">Course to check for.</param>
        /// <returns>If course has results returns true otherwise false.</returns>
        private bool CourseHasResults(int courseId)
        {
            // Ids below 1 mean no course, and without the results tab nothing is looked up.
            if (courseId < 1 || !UI.TabControlSettings.Contains(UI.TabPagobriRio))
                return false;

            Category[] categories = UI.Db.GetCategoriesOfCourse(courseId);
            if (categories != null)
            {
                foreach (Category c in categories)
                {
                    // A category with more than one subcategory is checked subcategory by
                    // subcategory; otherwise the category-level check is used. Example: category 2
                    // with subcategories 20 and 21 calls SubCategoryHasResults(20) and then (21).
                    // A category 4 with one subcategory calls CategoryHasResults(4).
                    if (c.SubCategories.Count > 1)
                    {//Check all subcategories
                        foreach (SubCategory sc in c.SubCategories.Values)
                        {
                            if (UI.Db.SubCategoryHasResults(sc.Id))
                                return true;
                        }
                    }
                    else
                    {//Check only category
                        if (UI.Db.CategoryHasResults(c.Id))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Once the category has results, every course of every subcategory of cat is recorded, and
        /// the button is shown as soon as one new id is added.
        /// </summary>
        private void ShowRecalculateButton(Category cat)
        {
            try
            {
                if (UI.Db.GetCompetition().CompetitionType == 3)//3 = entry_only
                    return;//No need for recalculation button in entry only competition

                if (UI.Db.CategoryHasResults(cat.Id))
                {
                    foreach (SubCategory scat in cat.SubCategories.Values)
                    {
                        Course[] courses = UI.Db.GetCoursesOfSubcategory(scat.Id);
                        if (courses != null)
                        {
                            foreach (Course c in courses)
                            {
                                // The list is created on first use, and ids already in it are
                                // skipped. Example: with the list holding [4] and a subcategory
                                // with courses 4 and 9, it becomes [4, 9].
                                if(modifiedCourses == null)
                                {
                                    modifiedCourses = new List<int>();
                                    modifiedCourses.Add(c.Id);
                                    UI.ButtonRecalculatobriRio.Visible = true;
                                }
                                else if(!modifiedCourses.Contains(c.Id))
                                {
                                    modifiedCourses.Add(c.Id);
                                    UI.ButtonRecalculatobriRio.Visible = true;
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception exc)
            {
                // Any failure is logged, all pending ids are dropped and the button is hidden. The
                // inner try swallows a second failure, for example when the list is still null.
                Log("ShowRecalculateButton", exc);
                try
                {
                    modifiedCourses.Clear();
                    UI.ButtonRecalculatobriRio.Visible = false;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Works like the category version but for one course, and is gated by CourseHasResults.
        /// </summary>
        private void ShowRecalculateButton(int courseId)
        {
            try
            {
                if (UI.Db.GetCompetition().CompetitionType == 3)//3 = entry_only
                    return;//No need for recalculation button in entry only competition

                if (CourseHasResults(courseId))
                {
                    if (modifiedCourses == null)
                    {
                        modifiedCourses = new List<int>();
                        modifiedCourses.Add(courseId);                        
                    }
                    else if(!modifiedCourses.Contains(courseId))
                        modifiedCourses.Add(courseId);
                    // The button is set visible on every call where the course has results, even
                    // when the id was already in the list.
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
                catch
                { }
            }
        }

        //24.8.2014
        private void ShowRecalculateButton()
        {
            try
            {
                if (!UI.TabControlSettings.Contains(UI.TabPagobriRio)) return;//There is no results tab, courses cannot have results

                // Runs the single-course check for each course of the day, so every course with
                // results joins modifiedCourses.
                Course[] courses = UI.Db.GetCoursesOfCurrentDay();
                if (courses != null)
                {
                    foreach (Course c in courses)
                    {
                        ShowRecalculateButton(c.Id);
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
                catch
                { }
            }
        }

        private string GetString(string name)
        {
            // A shorthand for the form's localized string lookup, used for all message texts in
            // this class.
            return UI.GetString(name);
        }

        /// <summary>
        /// 12.3.2013 Opens a text file with notepad with given report as content.
        /// </summary>
        /// <param name="report">Report string.</param>
        private void ShowReport(string report)
        {
            try
            {
                // The report is written to report.txt in the application's startup folder, and any
                // earlier content is overwritten. A separator is added only when StartupPath lacks
                // one. On .NET Framework, Encoding.Default is the system's ANSI code page.
                string fileName = Application.StartupPath;
                if (!fileName.EndsWith("\\"))
                    fileName += "\\";
                fileName += "report.txt";

                StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
                sw.Write(report);
                sw.Close();

                // Errors are only logged, so a failed report never interrupts the caller.
                Utilities.OpenFile(fileName);
            }
            catch (Exception exc)
            {
                Log("ShowReport", exc);
            }
        }

        #region IResultsRecalculatorObserver Members

        public void Progress(int count, string message)
        {
            // Starts a recalculation phase: the bar range becomes 0 to count with step 1, the
            // value resets to 0 and the caption shows message. It calls loadingForm directly,
            // without UI.Invoke.
            loadingForm.setRange(0, count);
            loadingForm.setStep(1);
            loadingForm.setProgressBarValue(0);
            loadingForm.setCaption(message);
        }

        public void Step()
        {
            // Advances the bar by one step of the range set in Progress.
            loadingForm.stepProgress();
        }

        /// <param name="report">Report of changes</param>
        /// <returns>true if changes made</returns>
        public bool CanSave(string report)
        {
            if (UI.InvokeRequired)
            {
                // Control.Invoke waits, so the recalculation thread blocks until the user answers
                // and then gets CanSave's bool back.
                return (bool)UI.Invoke(new DoCanSave(CanSave), report);
            }
            // The progress form closes and the report opens before the question. Yes opens a new
            // progress form with an empty caption for the save phase and returns true; No returns
            // false.
            loadingForm.CloseDialog();
            loadingForm = null;
            ShowReport(report);

            if(Utilities.MessageBox(GetString("CHECK_CHANGES.Text"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                UI.CreateLoadingForm(ref loadingForm, "");
                loadingForm.Show();
                return true;
            }
            else return false;
        }

        /// <param name="changesMade">if changes were made to database</param>
        public void Done(bool changesMade)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoDone(Done), changesMade);
                return;
            }
            // One of two messages is shown. Either way the pending list is emptied and the button
            // hidden, so a run that changed nothing also clears the pending courses.
            loadingForm.CloseDialog();
            loadingForm = null;
            if (changesMade)
            {
                Utilities.OkMessageBox(GetString("READY.Text"),
                    MessageBoxIcon.Asterisk);
            }
            else
            {
                Utilities.OkMessageBox(GetString("FINISHED_WITHOUT_CHANGES.Text"),
                    MessageBoxIcon.Asterisk);
            }

            modifiedCourses.Clear();
            UI.ButtonRecalculatobriRio.Visible = false;
        }

        public void Error(string errorMessage, bool saveError)
        {
            if (UI.InvokeRequired)
            {
                UI.Invoke(new DoError(Error), errorMessage, saveError);
                return;
            }
            loadingForm.CloseDialog();
            loadingForm = null;

            // For a save error, the text goes to the report file and the box shows a fixed
            // message. Other errors show their own text in the box.
            if (saveError)
            {
                ShowReport(errorMessage);
                Utilities.OkMessageBox(GetString("ERRORS_IN_SAVE.Text"), MessageBoxIcon.Hand);
            }
            else
            {
                Utilities.OkMessageBox(errorMessage, MessageBoxIcon.Hand);
            }
        }

        /// <param name="name">Language item name</param>
        /// <returns>Localized string</returns>
        public string GetLanguageString(string name)
        {
            // Gives the recalculator the same localized strings through GetString.
            return GetString(name);
        }

        #endregion
    }
}
