/*
 * Lets the user check classes in a list and then fill, export or clear the course id of each team
 * member in those classes. ExecuteDistribution takes one of three paths, chosen by radio button.
 * The first is a file importer that reports back through the ITeamImportObserver callbacks. The
 * second is an awaited variation-list import whose problems go to OcadImportFinished. The third is
 * a CourseDistributor that reports through the ICourseDistributorObserver callbacks. The
 * loadingForm field is shared: it is created before a path starts and closed and nulled by
 * whichever callback ends that path. Modifications records that stored data may have changed so
 * the owner can react after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    using CourseDistribution = Import;

    /// <summary>
    /// Acts as the observer for both distribution and team import, so the same instance receives
    /// progress, error and completion callbacks from either path.
    /// </summary>
    public class CourseDistributionForm : Form, ICourseDistributorObserver, CourseDistribution.ITeamImportObserver
    {
        /// <summary>
        /// Set to true after clearing, after distribution finishes, after an import that modified
        /// teams or raised an exception, and after a variation import without a file error; it is
        /// never reset to false.
        /// </summary>
        public bool Modifications { get; private set; }
        /// <summary>
        /// Filled by UI.CreateLoadingForm through a ref argument in ExecuteDistribution;
        /// CloseDialog callbacks set it to null, and SetProgress, Step and Steps dereference it
        /// without a null check.
        /// </summary>
        private LoadingForm loadingForm;
        private MainForm UI;

        private System.ComponentModel.IContainer components;
        private Button buttonExit;
        private CheckedListBox checkedListBoxCategories;
        private GroupBox groupBoxDistributionType;
        private RadioButton radioButtonVannes;
        private RadioButton radioButtonMotala;
        private RadioButton radioButtonImportFile;
        private GroupBox groupBoxCategories;
        private Button buttonExecute;
        private Button buttonSelectUnselect;
        private Button buttonExport;
        private Button buttonClear;
        private GroupBox groupBoxEncoding;
        private ComboBox comboBoxEncoding;
        private Label labelSeparator;
        private TextBox textBoxSeparator;
        private RadioButton radioButtonOcad;

        public CourseDistributionForm(MainForm parent)
        {
            // Controls must exist before LoadCategories and LoadEncodings fill them.
            InitializeComponent();
            UI = parent;
            LoadCategories();
            LoadEncodings();
        }

        
        #region LoadControls
        /// <summary>
        /// Adds the Category objects themselves, so GetCategories can cast checked items straight
        /// back; a null result from the database leaves the list empty.
        /// </summary>
        private void LoadCategories()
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

        private void LoadEncodings()
        {
            // The first entry is Encoding.Default; selecting index 0 below guarantees SelectedItem
            // is never null when ExecuteDistribution casts it to EncodingItem.
            comboBoxEncoding.Items.Add(new EncodingItem(UI.GetString("RECOMMENDED_DEFAULT.Text"), Encoding.Default));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF7", Encoding.UTF7));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF8", Encoding.UTF8));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF32", Encoding.UTF32));
            comboBoxEncoding.Items.Add(new EncodingItem("Ascii", Encoding.ASCII));
            comboBoxEncoding.Items.Add(new EncodingItem("Unicode", Encoding.Unicode));
            comboBoxEncoding.Items.Add(new EncodingItem("Big Endian Unicode", Encoding.BigEndianUnicode));

            comboBoxEncoding.SelectedIndex = 0;
        }
        #endregion

        #region Events
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
            ExecuteDistribution();
        }

        /// <summary>
        /// Toggles all check marks: if any item is checked, all are unchecked, otherwise all are
        /// checked. For example, with 2 of 5 checked, one click unchecks all 5 and a second click
        /// checks all 5.
        /// </summary>
        private void buttonSelectUnselect_Click(object sender, EventArgs e)
        {
            try
            {
                bool doInclude = true;

                if (checkedListBoxCategories.CheckedItems != null &&
                    checkedListBoxCategories.CheckedItems.Count > 0)
                {
                    doInclude = false;
                    // ClearSelected removes only the highlight, not check marks; the loop below
                    // does the unchecking.
                    checkedListBoxCategories.ClearSelected();
                }

                for (int i = 0; i < checkedListBoxCategories.Items.Count; i++)
                {
                    checkedListBoxCategories.SetItemChecked(i, doInclude);
                }
            }

            catch (Exception error)
            {
                Log("buttonSelectUnselect_Click", error);
            }
        }

        /// <summary>
        /// Writes one line per team: its competition number followed by each member's course name,
        /// comma separated, in the order GetPersonsOfTeam returns them. A member with course id 0
        /// gets an empty field, and an id not in the course table gets ERROR, so a team 12 with
        /// courses A and B and an unassigned third member becomes "12,A,B,".
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            try
            {
                var categories = GetCategories();

                // With no classes checked, the method returns without any message.
                if (categories.Count < 1)
                {
                    return;
                }

                var courses = UI.Db.GetAllCourses();

                if (courses == null)
                {
                    OkMessageBox(UI.GetString("NO_COURSES.Text"), MessageBoxIcon.Error);
                    return;
                }

                Cursor = Cursors.WaitCursor;

                // Maps course id to name; Dictionary.Add throws on a repeated id, which ends in
                // the outer catch.
                var courseDic = new Dictionary<int, string>();

                foreach (var c in courses)
                {
                    courseDic.Add(c.Id, c.Name);
                }

                string separator = ",";
                var list = new List<string>();
                                
                foreach (var c in categories)
                {
                    foreach (var t in UI.Db.GetTeams(c.Id, ""))
                    {
                        string teamInfo = t.CompNo.ToString();

                        foreach (var p in UI.Db.GetPersonsOfTeam(t.Id))
                        {
                            string courseName = "";

                            if (p.CourseId > 0)
                            {
                                if (courseDic.ContainsKey(p.CourseId))
                                {
                                    courseName = courseDic[p.CourseId];
                                }
                                else
                                {
                                    courseName = "ERROR";
                                }
                            }                            

                            teamInfo = teamInfo + separator + courseName;
                        }

                        list.Add(teamInfo);
                    }
                }

                if (list.Count > 0)
                {
                    Exception exception;
                    var csvWriter = CsvFileWriter.CreateWriter(list, Encoding.Default, "CSV (*.txt)|*.txt|CSV (*.csv)|*.csv");

                    // Only a successful write or a returned exception produces a message; a false
                    // result with no exception shows nothing.
                    if (csvWriter.Write(out exception))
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

            catch (Exception error)
            {
                OkMessageBox(UI.GetString("ERROR.Text") + ": " + error.Message, MessageBoxIcon.Error);
                Log("buttonExport_Click", error);
            }

            // Sits outside the try so the cursor is restored after both success and failure.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// After a Yes confirmation, sets CourseId to 0 for every member of every team in the
        /// checked classes that has a positive id. Only those changed persons are saved, in one
        /// ModifyPersons call.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            try
            {
                var categories = GetCategories();

                if (categories.Count < 1)
                {
                    return;
                }

                if (MessageBox(UI.GetString("CONFIRM_DISTRIBUTION_REMOVAL.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
                    == DialogResult.No)
                {
                    return;
                }

                Cursor = Cursors.WaitCursor;

                List<Person> list = new List<Person>();

                foreach (var c in categories)
                {
                    foreach (var t in UI.Db.GetTeams(c.Id, ""))
                    {
                        foreach (var p in UI.Db.GetPersonsOfTeam(t.Id))
                        {
                            if (p.CourseId > 0)
                            {
                                p.CourseId = 0;
                                list.Add(p);
                            }
                        }
                    }
                }

                // Modifications stays unchanged when nobody had a course assigned.
                if (list.Count > 0)
                {
                    UI.Db.ModifyPersons(list.ToArray());
                    Modifications = true;
                }

                Cursor = Cursors.Default;
                OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
            }

            catch (Exception exception)
            {
                Log("buttonClear_Click", exception);
            }
        }
        #endregion

        #region Course distribution
        /// <summary>
        /// Declared async void for the awaited variation import, so every exception must be caught
        /// here; nothing above can observe it.
        /// </summary>
        private async void ExecuteDistribution()
        {
            try
            {
                var categories = GetCategories();
                UI.CreateLoadingForm(ref loadingForm, UI.GetString("READING_FILE.Text"));

                if (radioButtonImportFile.Checked)
                {
                    CourseDistribution.ITeamImport distributor = CourseDistribution.TeamImporter.CreateImporter(
                        CourseDistribution.TeamImporter.ImportTypes.ECoursesImporter);

                    var settings = CourseDistribution.ImportSettings.CreateDefaultSettings();
                    settings.Encoding = ((EncodingItem)comboBoxEncoding.SelectedItem).Encoding;
                    settings.Delimiter = textBoxSeparator.Text;
                    settings.Categories = categories;

                    // Start returns true when the import has begun; ShowDialog then blocks until
                    // Finished or Error on this form calls CloseDialog. On false the loading form
                    // is dropped without being shown.
                    if (distributor.Start(this, settings, UI.Db, UI, 0, false))
                    {
                        loadingForm.ShowDialog(this);
                    }

                    else
                    {
                        loadingForm = null;
                    }
                }

                else if (radioButtonOcad.Checked)
                {
                    var fileDialog = new OpenFileDialog { Filter = "Ocad (*.txt) | *.txt" };

                    if (fileDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }

                    // Shown modelessly, because the await returns control to the message loop
                    // while the file is read and matched.
                    loadingForm.Show(this);
                    var problems = await OcadCourseVariations.VariationsImport.FromFile(fileDialog.FileName, 
                        categories, UI.Db, UI);

                    loadingForm.Close();

                    // Called after the loading form is closed so any message box is not hidden
                    // behind it.
                    OcadImportFinished(problems);
                }
                                
                else
                {
                    // Only the automatic methods require a checked class; both import paths pass
                    // the list even when it is empty.
                    if (categories.Count < 1)
                    {
                        return;
                    }

                    CourseDistributor distributor = null;

                    if (radioButtonMotala.Checked)
                    {
                        distributor = CourseDistributor.CreateDistributor(CourseDistributor.DistributeTypes.EMotala, UI);
                    }

                    else
                    {                        
                        distributor = CourseDistributor.CreateDistributor(CourseDistributor.DistributeTypes.EVannes, UI);
                    }
                    
                    // The distributor gets this form as its observer; the modal loading dialog
                    // below stays open until Finished or Error(string) closes it.
                    distributor.Execute(categories, UI.Db, this);
                    loadingForm.ShowDialog(this);                    
                }
            }                

            catch (Exception exception)
            {
                // The inner try swallows any failure while closing, so the original exception is
                // still logged and shown.
                try
                {
                    if (loadingForm != null)
                    {
                        loadingForm.CloseDialog();
                    }

                    loadingForm = null;
                }

                catch { }

                Log("ExecuteDistribution", exception);                
                OkMessageBox(UI.GetString("ERROR.Text") + ": " + exception.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns checked classes in list order, or an empty list when none are checked, never
        /// null.
        /// </summary>
        private List<Category> GetCategories()
        {
            var categories = new List<Category>();

            foreach (Category c in checkedListBoxCategories.CheckedItems)
            {
                categories.Add(c);
            }

            return categories;
        }

        /// <summary>
        /// The delegate lets Invoke rerun the same method on the form's thread; Invoke waits until
        /// the box is dismissed.
        /// </summary>
        private delegate void DoOkMessageBox(string message, MessageBoxIcon icon);

        private void OkMessageBox(string message, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                Invoke(new DoOkMessageBox(OkMessageBox), message, icon);
                return;
            }

            Utilities.OkMessageBox(message, icon);
        }

        private delegate DialogResult DoMessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon);

        /// <summary>
        /// The DialogResult from the marshalled call comes back as object from Invoke and is cast
        /// back.
        /// </summary>
        private DialogResult MessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new DoMessageBox(MessageBox), message, buttons, icon);
            }

            return Utilities.MessageBox(message, buttons, icon);
        }

        private delegate void DoHideLoadingForm(bool hide);

        /// <summary>
        /// Hides the loading form while a question is shown and shows it again modelessly
        /// afterwards, marshalled like the message boxes.
        /// </summary>
        private void HideLoadingForm(bool hide)
        {
            if (InvokeRequired)
            {
                Invoke(new DoHideLoadingForm(HideLoadingForm), hide);
                return;
            }

            if (hide)
            {
                loadingForm.Hide();
            }

            else
            {
                loadingForm.Show();
            }
        }
        #endregion

        #region ICourseDistributorObserver Implementation
        /// <summary>
        /// Sets a step size of 1 and a range of 0 to steps, so each Step call advances the bar by
        /// one; with steps = 40 the bar is full after 40 calls.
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
        /// Returning true tells the distributor to continue after the user answers Yes; on No the
        /// loading form is closed and nulled and false is returned.
        /// </summary>
        public bool Error(string message)
        {
            HideLoadingForm(true);

            string messageToDisplay = message + "\n\n" + UI.GetString("CONTINUE_EXECUTION.Text");

            if (MessageBox(messageToDisplay, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                HideLoadingForm(false);
                return true;
            }            

            loadingForm.CloseDialog();
            loadingForm = null;

            return false;
        }

        /// <summary>
        /// The Ready message appears only when the loading form still exists, so a run already
        /// ended by Error(string) shows no second message; Modifications is set either way.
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
        /// Uses the shared MainForm.random; Next includes min and excludes max, so Random(1, 4)
        /// returns 1, 2 or 3.
        /// </summary>
        public int Random(int min, int max)
        {
            return MainForm.random.Next(min, max); 
        }

        /// <summary>
        /// Resets the range like SetProgress but keeps the current caption.
        /// </summary>
        public void Steps(int stepCount)
        {
            loadingForm.setStep(1);
            loadingForm.setRange(0, stepCount);
        }
        #endregion

        #region ITeamImportObserver Implementation
        /// <summary>
        /// The modified and invalid team counts fill the localized status text, which a failed
        /// import replaces with the failure text. When the report has lines, the user is offered to
        /// open it. Modifications is set only when at least one team was modified.
        /// </summary>
        public void Finished(CourseDistribution.ImportReport report, bool success)
        {
            loadingForm.CloseDialog();
            loadingForm = null;

            string message = string.Format(UI.GetString("COURSE_DISTRIBUTION_STATUS.Text"), report.ModifiedTeams, report.InvalidTeams);

            if (!success)
            {
                message = UI.GetString("IMPORT_FAILED.Text");
            }

            if (report.ReportLines.Count > 0)
            {
                message = message + "\n\n" + UI.GetString("SHOW_REPORT.Text");

                if (MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    Utilities.WriteAndOpenReport(report.ReportLines);
                }
            }

            else
            {
                OkMessageBox(message, MessageBoxIcon.Information);
            }

            if (report.ModifiedTeams > 0)
            {
                Modifications = true;
            }
        }

        /// <summary>
        /// Sets Modifications even though the import failed.
        /// </summary>
        public void Error(Exception e)
        {
            loadingForm.CloseDialog();
            loadingForm = null;
            OkMessageBox(UI.GetString("IMPORT_FAILED.Text"), MessageBoxIcon.Information);
            Log("Error", e);
            Modifications = true;
        }

        /// <summary>
        /// Logs only the exception message, prefixed with the class and method name.
        /// </summary>
        public void Log(string method, Exception e)
        {
            UI.FireLog("CourseDistributionForm::" + method + " " + e.Message);
        }

        public string GetFileToProcess()
        {
            return "";
        }
        #endregion

        /// <summary>
        /// Both radio handlers recompute visibility from both buttons, since checking one raises
        /// CheckedChanged on the button being unchecked too; the separator applies only to file
        /// import.
        /// </summary>
        private void radioButtonImportFile_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxEncoding.Visible = radioButtonImportFile.Checked || radioButtonOcad.Checked;
            labelSeparator.Visible = radioButtonImportFile.Checked;
            textBoxSeparator.Visible = radioButtonImportFile.Checked;
        }

        private void radioButtonOcad_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxEncoding.Visible = radioButtonImportFile.Checked || radioButtonOcad.Checked;
        }

        /// <summary>
        /// The first FileError problem aborts with an error naming its line number and exception,
        /// and Modifications stays unchanged. Otherwise Modifications is set, and any remaining
        /// data problems are offered as a report alongside the Ready message.
        /// </summary>
        public void OcadImportFinished(System.Collections.Generic.IReadOnlyCollection<OcadCourseVariations.Problem> problems)
        {
            var fileProblem = problems.FirstOrDefault(p => p.ProblemType == OcadCourseVariations.Problem.Type.FileError);
            if (fileProblem == null)
            {
                Modifications = true;

                var okMessage = UI.GetString("READY.Text");

                if (problems.Any())
                {
                    okMessage = okMessage + "\n\n" + UI.GetString("DATA_FAILURES_DETECTED_SHOW_REPORT.Text");

                    if (MessageBox(okMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Utilities.WriteAndOpenReport(OcadCourseVariations.ErrorReport.Report(problems, UI));
                    }
                }
                else
                {
                    OkMessageBox(okMessage, MessageBoxIcon.Information);
                }

                return;
            }

            var errorMessage = string.Format(UI.GetString("UNKNOWN_ERROR.Text"), fileProblem.LineNumber);
            errorMessage = errorMessage + " " + fileProblem.Exception;
            OkMessageBox(errorMessage, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Disposes the designer component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources and wires the click and CheckedChanged handlers; the
        /// file import option starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CourseDistributionForm));
            buttonExit = new Button();
            checkedListBoxCategories = new CheckedListBox();
            groupBoxDistributionType = new GroupBox();
            radioButtonVannes = new RadioButton();
            radioButtonMotala = new RadioButton();
            radioButtonImportFile = new RadioButton();
            groupBoxCategories = new GroupBox();
            buttonSelectUnselect = new Button();
            buttonExecute = new Button();
            buttonExport = new Button();
            buttonClear = new Button();
            groupBoxEncoding = new GroupBox();
            comboBoxEncoding = new ComboBox();
            labelSeparator = new Label();
            textBoxSeparator = new TextBox();
            radioButtonOcad = new RadioButton();
            groupBoxDistributionType.SuspendLayout();
            groupBoxCategories.SuspendLayout();
            groupBoxEncoding.SuspendLayout();
            SuspendLayout();
            // 
            // buttonExit
            // 
            resources.ApplyResources(buttonExit, "buttonExit");
            buttonExit.Name = "buttonExit";
            buttonExit.UseVisualStyleBackColor = true;
            buttonExit.Click += new EventHandler(buttonCancel_Click);
            // 
            // checkedListBoxCategories
            // 
            checkedListBoxCategories.CheckOnClick = true;
            checkedListBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(checkedListBoxCategories, "checkedListBoxCategories");
            checkedListBoxCategories.Name = "checkedListBoxCategories";
            // 
            // groupBoxDistributionType
            // 
            groupBoxDistributionType.Controls.Add(radioButtonOcad);
            groupBoxDistributionType.Controls.Add(radioButtonVannes);
            groupBoxDistributionType.Controls.Add(radioButtonMotala);
            groupBoxDistributionType.Controls.Add(radioButtonImportFile);
            resources.ApplyResources(groupBoxDistributionType, "groupBoxDistributionType");
            groupBoxDistributionType.Name = "groupBoxDistributionType";
            groupBoxDistributionType.TabStop = false;
            // 
            // radioButtonVannes
            // 
            resources.ApplyResources(radioButtonVannes, "radioButtonVannes");
            radioButtonVannes.Name = "radioButtonVannes";
            radioButtonVannes.TabStop = true;
            radioButtonVannes.UseVisualStyleBackColor = true;
            // 
            // radioButtonMotala
            // 
            resources.ApplyResources(radioButtonMotala, "radioButtonMotala");
            radioButtonMotala.Name = "radioButtonMotala";
            radioButtonMotala.TabStop = true;
            radioButtonMotala.UseVisualStyleBackColor = true;
            // 
            // radioButtonImportFile
            // 
            resources.ApplyResources(radioButtonImportFile, "radioButtonImportFile");
            radioButtonImportFile.Checked = true;
            radioButtonImportFile.Name = "radioButtonImportFile";
            radioButtonImportFile.TabStop = true;
            radioButtonImportFile.UseVisualStyleBackColor = true;
            radioButtonImportFile.CheckedChanged += new EventHandler(radioButtonImportFile_CheckedChanged);
            // 
            // groupBoxCategories
            // 
            groupBoxCategories.Controls.Add(buttonSelectUnselect);
            groupBoxCategories.Controls.Add(checkedListBoxCategories);
            resources.ApplyResources(groupBoxCategories, "groupBoxCategories");
            groupBoxCategories.Name = "groupBoxCategories";
            groupBoxCategories.TabStop = false;
            // 
            // buttonSelectUnselect
            // 
            resources.ApplyResources(buttonSelectUnselect, "buttonSelectUnselect");
            buttonSelectUnselect.Name = "buttonSelectUnselect";
            buttonSelectUnselect.UseVisualStyleBackColor = true;
            buttonSelectUnselect.Click += new EventHandler(buttonSelectUnselect_Click);
            // 
            // buttonExecute
            // 
            resources.ApplyResources(buttonExecute, "buttonExecute");
            buttonExecute.Name = "buttonExecute";
            buttonExecute.UseVisualStyleBackColor = true;
            buttonExecute.Click += new EventHandler(buttonExecute_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(buttonExport, "buttonExport");
            buttonExport.Name = "buttonExport";
            buttonExport.UseVisualStyleBackColor = true;
            buttonExport.Click += new EventHandler(buttonExport_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(buttonClear, "buttonClear");
            buttonClear.Name = "buttonClear";
            buttonClear.UseVisualStyleBackColor = true;
            buttonClear.Click += new EventHandler(buttonClear_Click);
            // 
            // groupBoxEncoding
            // 
            groupBoxEncoding.Controls.Add(comboBoxEncoding);
            resources.ApplyResources(groupBoxEncoding, "groupBoxEncoding");
            groupBoxEncoding.Name = "groupBoxEncoding";
            groupBoxEncoding.TabStop = false;
            // 
            // comboBoxEncoding
            // 
            comboBoxEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxEncoding.FormattingEnabled = true;
            resources.ApplyResources(comboBoxEncoding, "comboBoxEncoding");
            comboBoxEncoding.Name = "comboBoxEncoding";
            // 
            // labelSeparator
            // 
            resources.ApplyResources(labelSeparator, "labelSeparator");
            labelSeparator.Name = "labelSeparator";
            // 
            // textBoxSeparator
            // 
            resources.ApplyResources(textBoxSeparator, "textBoxSeparator");
            textBoxSeparator.Name = "textBoxSeparator";
            // 
            // radioButtonOcad
            // 
            resources.ApplyResources(radioButtonOcad, "radioButtonOcad");
            radioButtonOcad.Name = "radioButtonOcad";
            radioButtonOcad.TabStop = true;
            radioButtonOcad.UseVisualStyleBackColor = true;
            radioButtonOcad.CheckedChanged += new EventHandler(radioButtonOcad_CheckedChanged);
            // 
            // CourseDistributionForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(textBoxSeparator);
            Controls.Add(labelSeparator);
            Controls.Add(groupBoxEncoding);
            Controls.Add(buttonClear);
            Controls.Add(buttonExport);
            Controls.Add(buttonExecute);
            Controls.Add(groupBoxCategories);
            Controls.Add(groupBoxDistributionType);
            Controls.Add(buttonExit);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CourseDistributionForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            groupBoxDistributionType.ResumeLayout(false);
            groupBoxDistributionType.PerformLayout();
            groupBoxCategories.ResumeLayout(false);
            groupBoxEncoding.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
