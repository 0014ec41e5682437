/*
 * Lets the user pick categories and then import course assignments from a file, compute them with
 * a Motala or Vannes distributor, export each team's courses to a delimited file, or clear the
 * assignments. Import and distribution share one flow: ExecuteDistribution creates the progress
 * dialog, starts the worker with this form as its observer, and shows the dialog modally. The
 * observer callbacks then advance, hide or close that dialog and null the shared loadingForm
 * field. Message helpers use Invoke when InvokeRequired is true, so callbacks can run off the UI
 * thread, and Modifications tells the caller afterwards that person data may have changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;

using log4net;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Import;

namespace ObriRio.PreRaceClient
{
    public partial class CourseDistributionForm :
        Form,
        ICourseDistributorObserver,
        ITeamImportObserver
    {
        /// <summary>
        /// Progress dialog shared by ExecuteDistribution and the observer callbacks; it is filled
        /// through UI.CreateLoadingForm's ref parameter and set back to null whenever it is closed.
        /// </summary>
        LoadingForm loadingForm;
        MainForm UI;
        /// <summary>
        /// Set to true by clearing, distributing, importing with modified teams or an import error;
        /// nothing in this form sets it back to false.
        /// </summary>
        public bool Modifications
        {
            get;
            private set;
        }

        public CourseDistributionForm(MainForm parent)
        {
            InitializeComponent();
            UI = parent;
            LoadCategories();
            LoadEncodings();
        }

        //----- Preperations -----
        void LoadCategories()
        {
            Category[] categories = UI.Db.GetAllCategories();
            if (categories != null)
            {
                foreach (Category c in categories)
                {
                    checkedListBoxCategories.Items.Add(c);
                }
            }
        }

        void LoadEncodings()
        {
            // The Encoding.Default entry is added first, and SelectedIndex 0 preselects it, so the
            // cast of SelectedItem in ExecuteDistribution always finds an EncodingItem.
            comboBoxEncoding.Items.Add(new EncodingItem(UI.GetString("RECOMMENDED_DEFAULT.Text"), Encoding.Default));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF7", Encoding.UTF7));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF8", Encoding.UTF8));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF32", Encoding.UTF32));
            comboBoxEncoding.Items.Add(new EncodingItem("Ascii", Encoding.ASCII));
            comboBoxEncoding.Items.Add(new EncodingItem("Unicode", Encoding.Unicode));
            comboBoxEncoding.Items.Add(new EncodingItem("Big Endian Unicode", Encoding.BigEndianUnicode));
            comboBoxEncoding.SelectedIndex = 0;
        }
        
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
            ExecuteDistribution();           
        }

        private void buttonSelectUnselect_Click(object sender, EventArgs e)
        {
            try
            {
                // Allt omarkeras om en eller flera markeringar är lysande, annars allt markeras.
                bool setAll = true;
                // ClearSelected only removes highlighting, not check marks; the loop does the
                // unchecking. With 2 of 5 categories checked, all 5 end up unchecked; with none
                // checked, all 5 become checked.
                if (checkedListBoxCategories.CheckedItems != null && checkedListBoxCategories.CheckedItems.Count > 0)
                {
                    setAll = false;
                    checkedListBoxCategories.ClearSelected();
                }
                for (int i = 0; i < checkedListBoxCategories.Items.Count; i++)
                {
                    checkedListBoxCategories.SetItemChecked(i, setAll);
                }
            }
            catch (Exception ex)
            {
                Log("buttonSelectUnselect_Click", ex);
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                // With no categories checked, the method returns without any message.
                List<Category> selectedCategories = GetCategories();
                if (selectedCategories.Count < 1)
                {
                    return;
                }
                Course[] courses = UI.Db.GetAllCourses();
                // Only a null result is treated as having no courses; an empty array continues and
                // marks every assigned course as "ERROR".
                if (courses == null)
                {
                    OkMessageBox(UI.GetString("NO_COURSES.Text"), MessageBoxIcon.Error);
                    return;
                }
                Cursor = Cursors.WaitCursor;
                // Maps course Id to Name; Dictionary.Add throws on a duplicate Id, and the outer
                // catch reports that as an error.
                Dictionary<int, string> courseMappings = new Dictionary<int, string>();
                foreach (Course course in courses)
                {
                    courseMappings.Add(course.Id, course.Name);
                }

                const string DELIMITER = ",";
                List<string> export = new List<string>();
                foreach (Category c in selectedCategories)
                {
                    List<Team> teams = UI.Db.GetTeams(c.Id, "");
                    foreach (Team t in teams)
                    {
                        // Each line is the team's competition number followed by one field per
                        // person, in the order GetPersonsOfTeam returns them. Example: team 12
                        // with persons on course 3 named "A", on no course, and on unknown course
                        // 9 gives "12,A,,ERROR".
                        string line = t.CompNo.ToString();
                        List<Person> persons = UI.Db.GetPersonsOfTeam(t.Id);
                        foreach (Person p in persons)
                        {
                            string exportedCourseName = "";
                            // A CourseId of 0 or less counts as unassigned and leaves the field
                            // empty.
                            if (p.CourseId > 0)
                            {
                                if (courseMappings.ContainsKey(p.CourseId))
                                {
                                    exportedCourseName = courseMappings[p.CourseId];
                                }
                                else
                                {
                                    exportedCourseName = "ERROR";
                                }
                            }
                            line += DELIMITER + exportedCourseName;
                        }
                        // A team with no persons still gets a line holding only its number.
                        export.Add(line);
                    }
                }

                if (export.Count > 0)
                {
                    // The export always uses Encoding.Default and a comma, whatever is chosen in
                    // the encoding box and separator field.
                    CsvFileWriter writer = CsvFileWriter.CreateWriter(
                        export,
                        Encoding.Default,
                        "CSV (*.txt)|*.txt|CSV (*.csv)|*.csv");
                    Exception exception;
                    // When Write returns false with a null exception, no message is shown.
                    if (writer.Write(out exception))
                    {
                        OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
                    }
                    else if (exception != null)
                    {
                        OkMessageBox(UI.GetString("ERROR.Text") + ": " + exception.Message, MessageBoxIcon.Error);
                        Log("CsvFileWriter in buttonExport_Click", exception);
                    }
                }
                else
                {
                    OkMessageBox(UI.GetString("NOTHING_TO_EXPORT.Text"), MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                OkMessageBox(UI.GetString("ERROR.Text") + ": " + ex.Message, MessageBoxIcon.Error);
                Log("buttonExport_Click", ex);
            }
            // Resetting the cursor after the catch covers both success and failure; the early
            // returns happen before the wait cursor is set.
            Cursor = Cursors.Default;
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            try
            {
                List<Category> selectedCategories = GetCategories();
                if (selectedCategories.Count < 1)
                {
                    return;
                }
                
                // The user must confirm; answering No leaves every assignment as it was.
                if (MessageBox(UI.GetString("CONFIRM_DISTRIBUTION_REMOVAL.Text"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                Cursor = Cursors.WaitCursor;

                List<Person> modifiedPersons = new List<Person>();
                foreach (Category c in selectedCategories)
                {
                    List<Team> teams = UI.Db.GetTeams(c.Id, "");
                    foreach (Team t in teams)
                    {
                        List<Person> persons = UI.Db.GetPersonsOfTeam(t.Id);
                        foreach (Person p in persons)
                        {
                            // Only persons who actually have a course are collected, so
                            // ModifyPersons gets only changed rows.
                            if (p.CourseId > 0)
                            {
                                p.CourseId = 0;
                                modifiedPersons.Add(p);
                            }
                        }
                    }
                }
                // When nothing was assigned, no database write happens and Modifications stays
                // unchanged, but READY is still shown.
                if (modifiedPersons.Count > 0)
                {
                    UI.Db.ModifyPersons(modifiedPersons.ToArray());
                    Modifications = true;
                }

                Cursor = Cursors.Default;
                OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Unlike the export, failures here are only logged and no message box is shown.
                Log("buttonClear_Click", ex);
            }
        }

        void ExecuteDistribution()
        {
            try
            {
                List<Category> selectedCategories = GetCategories();
                // The dialog is created before any work starts, because the observer callbacks
                // write progress into loadingForm.
                UI.CreateLoadingForm(ref loadingForm, UI.GetString("READING_FILE.Text"));
                // The import path does not require a checked category; the possibly empty list is
                // passed on in the settings.
                if (radioButtonImportFile.Checked)
                {
                    // Import
                    ITeamImport importer = TeamImporter.CreateImporter(TeamImporter.ImportTypes.ECoursesImporter);
                    ImportSettings settings = ImportSettings.CreateDefaultSettings();
                    settings.Encoding = ((EncodingItem)comboBoxEncoding.SelectedItem).Encoding;
                    settings.Delimiter = textBoxSeparator.Text;
                    settings.Categories = selectedCategories;
                    // When Start returns true, ShowDialog blocks here until a callback closes the
                    // dialog through CloseDialog.
                    if (importer.Start(this, settings, UI.Db, UI, 0))
                    {
                        loadingForm.ShowDialog(this);
                    }
                    else
                    {
                        // Start returned false, so the dialog is dropped without ever being shown.
                        loadingForm = null;
                    }
                }
                else
                {
                    // Beräkna
                    if (selectedCategories.Count < 1)
                    {
                        return;
                    }
                    CourseDistributor distributor = null;
                    // Motala is used only when its radio button is checked; otherwise Vannes.
                    if (radioButtonMotala.Checked)
                    {
                        distributor = CourseDistributor.CreateDistributor(CourseDistributor.DistributeTypes.EMotala, UI);
                    }
                    else
                    {
                        distributor = CourseDistributor.CreateDistributor(CourseDistributor.DistributeTypes.EVannes, UI);
                    }
                    // The distributor gets this form as observer; the ShowDialog after it returns
                    // once Finished or Error(string) closes the dialog.
                    distributor.Execute(selectedCategories, UI.Db, this);
                    loadingForm.ShowDialog(this);
                }
            }
            catch (Exception e)
            {
                // Errors while closing the dialog are swallowed so the original exception is still
                // logged and shown.
                try
                {
                    if (loadingForm != null)
                        loadingForm.CloseDialog();

                    loadingForm = null;
                }
                catch
                {
                }
                Log("ExecuteDistribution", e);
                OkMessageBox(UI.GetString("ERROR.Text") + ": " + e.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the checked categories in CheckedItems order, or an empty list when none is
        /// checked.
        /// </summary>
        List<Category> GetCategories()
        {
            // Hämta valda kategorier
            List<Category> selected = new List<Category>();
            foreach (Category ctg in checkedListBoxCategories.CheckedItems)
            {
                selected.Add(ctg);
            }
            return selected;
        }

        delegate void DoOkMessageBox(string message, MessageBoxIcon icon);
        /// <summary>
        /// Called off the UI thread, it calls itself again through Invoke, which waits until the
        /// box is dismissed.
        /// </summary>
        void OkMessageBox(string message, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                Invoke(new DoOkMessageBox(OkMessageBox), new object[] { message, icon });
            }
            else
            {
                Utilities.OkMessageBox(message, icon);
            }
        }
        delegate DialogResult DoMessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// The answer comes back through Invoke as an object and is cast to DialogResult.
        /// </summary>
        DialogResult MessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new DoMessageBox(MessageBox), new object[] { message, buttons, icon });
            }
            else
            {
                return Utilities.MessageBox(message, buttons, icon);
            }
        }

        delegate void DoHideLoadingForm(bool hide);
        /// <summary>
        /// Hiding the progress dialog keeps the question asked by Error(string) from sitting behind
        /// it; false shows it again.
        /// </summary>
        void HideLoadingForm(bool hide)
        {
            if (InvokeRequired)
            {
                Invoke(new DoHideLoadingForm(HideLoadingForm), new object[] { hide });
            }
            else
            {
                if (hide)
                {
                    loadingForm.Hide();
                }
                else
                {
                    loadingForm.Show();
                }
            }
        }

        /// <summary>
        /// Sets the caption, a step size of 1 and a range of 0 to steps; for example, steps = 40
        /// gives 40 Step calls to fill the bar.
        /// </summary>
        public void SetProgress(string header, int steps)
        {
            loadingForm.setCaption(header);
            loadingForm.setStep(1);
            loadingForm.setRange(0, steps);
        }

        public void Step()
        {
            loadingForm.stepProgress();
        }


        /// <summary>
        /// Returns true to keep going. On No, the dialog is closed and loadingForm nulled, so a
        /// later Finished() skips the READY message.
        /// </summary>
        public bool Error(string message)
        {
            HideLoadingForm(true);
            string msg = message + "\n\n" + UI.GetString("CONTINUE_EXECUTION.Text");
            bool resume = false;
            if (MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                HideLoadingForm(false);
                resume = true;
            }
            else
            {
                loadingForm.CloseDialog();
                loadingForm = null;
            }
            return resume;
        }


        /// <summary>
        /// Modifications is set even when the dialog is already gone, for example after the user
        /// stopped at an Error prompt.
        /// </summary>
        public void Finished()
        {
            if (loadingForm != null)
            {
                loadingForm.CloseDialog();
                loadingForm = null;
                OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
            }
            Modifications = true;
        }

        /// <summary>
        /// Uses the shared MainForm.random instance; Next(min, max) never returns max.
        /// </summary>
        public int Random(int min, int max)
        {
            return MainForm.random.Next(min, max);
        }

        /// <summary>
        /// Same as SetProgress but keeps the current caption.
        /// </summary>
        public void Steps(int stepCount)
        {
            loadingForm.setStep(1);
            loadingForm.setRange(0, stepCount);
        }

        /// <summary>
        /// The status text is built from the modified and invalid team counts, for example 5 and 2.
        /// It is replaced by the failure text when success is false. Report lines switch to a
        /// Yes/No prompt that can open the report.
        /// </summary>
        public void Finished(ImportReport report, bool success)
        {
            loadingForm.CloseDialog();
            loadingForm = null;
            string text = string.Format(UI.GetString("COURSE_DISTRIBUTION_STATUS.Text"), report.ModifiedTeams, report.InvalidTeams);
            if (!success)
            {
                text = UI.GetString("IMPORT_FAILED.Text");
            }
            if (report.ReportLines.Count > 0)
            {
                text += "\n\n" + UI.GetString("SHOW_REPORT.Text");
                if (MessageBox(text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Utilities.WriteAndOpenReport(report.ReportLines);
                }
            }
            else
            {
                OkMessageBox(text, MessageBoxIcon.Information);
            }
            // Modifications is set only when at least one team was modified.
            if (report.ModifiedTeams > 0)
            {
                Modifications = true;
            }
        }

        /// <summary>
        /// Closes the dialog, reports failure, logs, and sets Modifications to true whatever data
        /// the import wrote.
        /// </summary>
        public void Error(Exception e)
        {
            loadingForm.CloseDialog();
            loadingForm = null;
            OkMessageBox(UI.GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Information);
            Log("Error", e);
            Modifications = true;
        }

        public void Log(string method, Exception e)
        {
            // Log messages are prefixed with the class and method name, so the source can be told
            // apart in the main log.
            UI.FireLog("CourseDistributionForm::" + method + " " + e.Message);
        }

        public string GetFileToProcess()
        {
            // Always returns an empty string.
            return "";
        }

        private void radioButtonImportFile_CheckedChanged(object sender, EventArgs e)
        {
            // The encoding and separator are read only on the import path, so they are shown only
            // while that radio button is checked.
            groupBoxEncoding.Visible =
            labelSeparator.Visible =
            textBoxSeparator.Visible = radioButtonImportFile.Checked;
        }
    }
}
