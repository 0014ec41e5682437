/*
 * Shows a dialog that collects one competitor's data, checks it, and inserts it into the
 * competition database through CompetitionDatabase.DoRepairClientAdd. The constructor fills the
 * club, category and start-time controls from the in-memory LocalCompetitionData. Each category
 * change refills the subcategory and course lists, and GetPerson later reads those lists. After a
 * successful add, a chosen competition number is recorded in localDb's per-category list of used
 * numbers, a newly typed club joins the club list, and the entry fields are cleared for the next
 * competitor. The form also acts as its own ILanguageProvider, so message texts come from the
 * language handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;

namespace ObriRio.RepairClient {
    public partial class AddCompetitorForm : Form, ILanguageProvider {
        /// <summary>
        /// A new CompetitionDatabase is created from this address for every duplicate check and
        /// every add; no connection is kept between clicks.
        /// </summary>
        private string databaseAddress;
        /// <summary>
        /// In-memory competition data shared with the caller; this form reads clubs and categories
        /// from it and writes new numbers into competitionNumbersPerCategory.
        /// </summary>
        private LocalCompetitionData localDb;
        private LanguageHandler langHandler;
        private string languageCode;
        private ILogProvider log;

        public AddCompetitorForm(LocalCompetitionData localDb, string databaseAddress, LanguageHandler langHandler, string languageCode, ILogProvider log) {
            InitializeComponent();
            this.localDb = localDb;
            this.databaseAddress = databaseAddress;
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.log = log;
            // Runs after the fields are assigned because LoadForm reads localDb, and after
            // InitializeComponent because it fills the controls.
            LoadForm();
        }

        #region .:: Methods ::.
        private void LoadForm() {
            // Union drops clubs that appear in both sources, so each club is listed once and then
            // sorted alphabetically.
            IEnumerable<string> clubs = localDb.runnerRegisterClubs.Keys.Union(localDb.competitionClubs);
            foreach (string club in clubs.OrderBy((club) => { return club; })) {
                comboBoxClub.Items.Add(club);
            }

            foreach (Category cat in localDb.categories.Values) {
                comboBoxCategory.Items.Add(new CategoryComboWrapper(cat, localDb));
            }

            if (comboBoxCategory.Items.Count > 0) {
                // Setting the index raises comboBoxCategory_SelectedIndexChanged, which fills the
                // subcategory and course lists; with no categories nothing is selected and
                // CheckValues refuses every add.
                comboBoxCategory.SelectedIndex = 0;
            }

            DateTime now = DateTime.Now;
            // Seconds are dropped so the up-down picker starts on a whole minute, e.g. 14:37:52
            // becomes 14:37:00.
            DateTime onlyMinutes = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            dateTimePickerStartTime.Value = onlyMinutes;
        }

        /// <summary>
        /// Add competitor to CompetitionDatabase
        /// </summary>
        private void buttonAdd_Click(Object sender, EventArgs e) {
            try {
                Cursor = Cursors.WaitCursor;

                // Order matters: required fields are checked first, then duplicates in the
                // database, and only then is the Person built, since GetPerson relies on the
                // checks having passed.
                if (!CheckValues()) {
                    Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("DATA_MISSING.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                // A true result ends the click without a message from this method.
                if (ValuesExists()) {
                    Cursor = Cursors.Default;
                    return;
                }

                Person per = GetPerson();

                bool appOk;
                CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                // Three outcomes: a false return shows the addition-failed message; a true return
                // with appOk false shows the no-connection message; both true continues with the
                // local bookkeeping.
                if (db.DoRepairClientAdd(per, out appOk)) {
                    // In demo mode this check runs after the add, and the exception is shown and
                    // logged by the outer catch.
                    if (localDb.demo && db.PersonCountOfCurrentDay() > 30)
                        throw new Exception("DEMO VERSION");

                    if (!appOk) {
                        Cursor = Cursors.Default;
                        Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                    } else {
                        // Save freely chosen competition number to the memory database
                        try {
                            // Blank or non-numeric text throws here and control goes to the empty
                            // catch below, skipping the rest of this block.
                            int freelyChosenCompNo = Convert.ToInt32(textBoxCompNo.Text.Trim());
                            if (freelyChosenCompNo > 0) {
                                int catId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;
                                // The first number for a category creates its list; later numbers
                                // are appended only if not already present.
                                if (localDb.competitionNumbersPerCategory.ContainsKey(catId)) {
                                    List<int> usedCompNos = localDb.competitionNumbersPerCategory[catId];
                                    if (!usedCompNos.Contains(freelyChosenCompNo))
                                        usedCompNos.Add(freelyChosenCompNo);
                                } else {
                                    List<int> compNos = new List<int>();
                                    compNos.Add(freelyChosenCompNo);
                                    localDb.competitionNumbersPerCategory.Add(catId, compNos);
                                }
                            }

                            string club = comboBoxClub.Text.Trim();
                            // A club typed freely becomes selectable for the following entries.
                            if (!comboBoxClub.Items.Contains(club)) {
                                comboBoxClub.Items.Add(club);
                            }
                        } catch {
                            // do nothing
                        }

                        // Category, subcategory, course, start time and the late and outsider
                        // flags are kept, so consecutive entries for the same category need less
                        // input.
                        ClearForm();
                        Cursor = Cursors.Default;
                    }
                } else {
                    Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("ADDITION_FAILED.Text"), MessageBoxIcon.Error);
                }
            } catch (Exception ex) {
                Cursor = Cursors.Default;
                if (log != null) log.FireLog("AddCompetitorForm::buttonAdd_Click() " + ex.Message);
                Utilities.OkMessageBox(ex.Message, MessageBoxIcon.Error);
            }

            // Resets the cursor on every path, including the early returns.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Blank license, card or number fields are passed as 0, together with the current
        /// competition day; a true result means the add must stop.
        /// </summary>
        private bool ValuesExists() {
            int license = 0;
            if (textBoxLicense.Text.Trim().Length > 0) {
                license = Convert.ToInt32(textBoxLicense.Text);
            }

            int card = 0;
            if (textBoxCard.Text.Trim().Length > 0) {
                card = Convert.ToInt32(textBoxCard.Text);
            }

            int compno = 0;
            if (textBoxCompNo.Text.Trim().Length > 0) {
                compno = Convert.ToInt32(textBoxCompNo.Text);
            }

            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
            return PersonFormCommonMethods.ValuesExists(db, this, license, card, compno, Database.CurrentCompetitionDay);
        }

        /// <summary>
        /// Expects CheckValues to have passed, so a category is selected and the card text parses.
        /// A blank license, club or birth year leaves the Person default for that field.
        /// </summary>
        private Person GetPerson() {
            Person per = new Person(Database.CurrentCompetitionDay);
            per.CategoryId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;

            if (textBoxLicense.Text.Trim().Length > 0) {
                per.License = Convert.ToInt32(textBoxLicense.Text.Trim());
            }
            per.CardNo = Convert.ToInt32(textBoxCard.Text.Trim());
            per.LateRegistered = checkBoxLate.Checked;
            per.LoanCard = checkBoxLoanCard.Checked;
            if (checkBoxOutsider.Checked) {
                per.Outsider = 1;
            } else {
                per.Outsider = 0;
            }
            per.Name = textBoxName.Text.Trim();

            if (comboBoxClub.Text.Trim().Length > 0) {
                per.Club = comboBoxClub.Text.Trim();
            }

            if (textBoxBirthYear.Text.Trim().Length > 0) {
                per.BirthYear = Convert.ToInt32(textBoxBirthYear.Text.Trim());
            }

            int freeCompNo = 0;
            // TryParse leaves 0 when the field is blank.
            Int32.TryParse(textBoxCompNo.Text.Trim(), out freeCompNo);
            per.CompNo = freeCompNo;
            per.StartTime = dateTimePickerStartTime.Value.TimeOfDay;

            // -1 is stored when the combo is disabled, which happens when the category returned no
            // subcategories; the course below works the same way.
            per.SubCategoryId = -1;
            if (comboBoxSubCategory.Enabled) {
                per.SubCategoryId = ((SubCatComboWrapper)comboBoxSubCategory.SelectedItem).id;
            }

            per.CourseId = -1;
            if (comboBoxCourse.Enabled) {
                per.CourseId = ((CourseComboWrapper)comboBoxCourse.SelectedItem).id;
            }

            return per;
        }

        /// <summary>
        /// Clear the Form;
        /// </summary>
        private void ClearForm() {
            textBoxLicense.Text = "";
            textBoxCard.Text = "";
            checkBoxLoanCard.Checked = false;
            textBoxName.Text = "";
            textBoxBirthYear.Text = "";
            textBoxCompNo.Text = "";
            comboBoxClub.Text = "";
        }

        /// <summary>
        /// Just exit!
        /// </summary>
        private void buttonExit_Click(object sender, EventArgs e) {
            Close();
        }

        private void AddCompetitorForm_Load(object sender, EventArgs e) {

        }

        private void textBoxLicense_KeyPress(object sender, KeyPressEventArgs e) {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e) {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxBirthYear_KeyPress(object sender, KeyPressEventArgs e) {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e) {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// A null array from SubCategories() or Courses() disables the combo and its label;
        /// GetPerson uses that Enabled state to choose between the selected id and -1.
        /// </summary>
        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e) {
            // Read All SubCategories
            SubCatComboWrapper[] subCats = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).SubCategories();
            comboBoxSubCategory.Items.Clear();
            if (subCats == null) {
                comboBoxSubCategory.Enabled = false;
                labelSubCategory.Enabled = false;
            } else {
                comboBoxSubCategory.Enabled = true;
                labelSubCategory.Enabled = true;
                comboBoxSubCategory.Items.AddRange(subCats);
            }

            // Read All Courses
            CourseComboWrapper[] courses = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).Courses();
            comboBoxCourse.Items.Clear();
            if (courses == null) {
                comboBoxCourse.Enabled = false;
                labelCourse.Enabled = false;
            } else {
                comboBoxCourse.Enabled = true;
                labelCourse.Enabled = true;
                comboBoxCourse.Items.AddRange(courses);
            }
        }

        /// <summary>
        /// Checks category, card and name in that order and stops at the first failure, marking
        /// only that label red; e.g. a card of "0" or "abc" turns labelCard red and returns false.
        /// </summary>
        private bool CheckValues() {
            // Clears red marks left by an earlier failed attempt before checking again.
            SetAllLabelsBlack();

            if (comboBoxCategory.SelectedIndex < 0) {
                labelCategory.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            try {
                int card = Convert.ToInt32(textBoxCard.Text.Trim());
                if (card < 1) {
                    labelCard.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            } catch {
                labelCard.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            if (textBoxName.Text.Trim().Length < 1) {
                labelName.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            return true;
        }

        private void SetAllLabelsBlack() {
            labelCategory.ForeColor = System.Drawing.Color.Black;
            labelBirthYear.ForeColor = System.Drawing.Color.Black;
            labelCard.ForeColor = System.Drawing.Color.Black;
            labelClub.ForeColor = System.Drawing.Color.Black;
            labelCompNo.ForeColor = System.Drawing.Color.Black;
            labelCourse.ForeColor = System.Drawing.Color.Black;
            labelLicense.ForeColor = System.Drawing.Color.Black;
            labelName.ForeColor = System.Drawing.Color.Black;
            labelStartTime.ForeColor = System.Drawing.Color.Black;
            labelSubCategory.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Blank and "0" are skipped. Any exception, such as no category being selected or a number
        /// too large for Int32, is swallowed, so this check never blocks leaving the field.
        /// </summary>
        private void textBoxBirthYear_Leave(object sender, EventArgs e) {
            if (textBoxBirthYear.Text.Trim().Length < 1 || textBoxBirthYear.Text.Trim() == "0")
                return;

            try {
                Category cat = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat;
                // The form is passed as the language provider for any message CheckBirthYear
                // shows.
                PersonFormCommonMethods.CheckBirthYear(Convert.ToInt32(textBoxBirthYear.Text.Trim()), cat, this);
            } catch {
            }
        }

        public string GetLanguageCode() {
            return languageCode;
        }

        public void ChangeLanguage(Form form) {
        }

        /// <summary>
        /// Returns an empty string when no language handler was given; otherwise the text is looked
        /// up in the "Stringtable" set for this form's language code.
        /// </summary>
        public string GetString(string name) {
            if (langHandler == null)
                return "";

            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        /// <summary>
        /// This form provides only Stringtable texts; a caller asking for form-specific strings
        /// gets NotSupportedException.
        /// </summary>
        public string GetFormString(string formName, string name) {
            throw new NotSupportedException();
        }
        #endregion

        private void buttonFreeCompno_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor; // Can take long time..
            // Category id 0 is passed when no category is selected.
            int selectedCategoryId = 0;
            if (comboBoxCategory.SelectedIndex >= 0)
                selectedCategoryId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;

            int freeCompNo = PersonFormCommonMethods.CalculateFreeCompNo(localDb, selectedCategoryId, log);
            // The field is filled only with a positive result; otherwise it is left unchanged.
            if (freeCompNo > 0) {
                textBoxCompNo.Text = freeCompNo.ToString();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The free-number button is enabled only while the number field is blank, so a number
        /// already in the field is not replaced; ClearForm enables it again.
        /// </summary>
        private void textBoxCompNo_TextChanged(object sender, EventArgs e) {
            try {
                if (textBoxCompNo.Text.Trim() == "")
                    buttonFreeCompno.Enabled = true;
                else
                    buttonFreeCompno.Enabled = false;
            } catch {
                // ignore
            }
        }
    }
}
