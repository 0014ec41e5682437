/*
 * Collects one competitor's details, checks them and inserts the person into the competition
 * database for the current competition day. The constructor fills the club and category lists from
 * localDb, preselects the first category and sets the start time to the current minute. Choosing a
 * category rebuilds the sub-category and course lists from that category's CategoryComboWrapper.
 * The add button runs CheckValues, then ValuesExists, GetPerson and the database insert. After a
 * connected insert it records the bib in localDb's per-category lists, adds a new club to the
 * dropdown and clears the entry fields.
 */
using System;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Collections.Generic;
using ObriRio.LanguageHandling;
using System.Linq;

namespace ObriRio.RepairClient
{
    public partial class AddCompetitorForm : Form, ILanguageProvider
    {
        /// <summary>
        /// Read to fill the club, category and course lists, checked for the demo flag, and written
        /// after a connected insert through its per-category bib lists.
        /// </summary>
        private LocalCompetitionData localDb;
        /// <summary>
        /// A new CompetitionDatabase is built from this address for each duplicate check and each
        /// insert.
        /// </summary>
        private string databaseAddress;
        private LanguageHandling.LanguageHandler langHandler;
        private string languageCode = null;
        /// <summary>
        /// May be null; both logging paths check for null before writing.
        /// </summary>
        private ILogProvider log;

        /// <summary>
        /// The dependencies are stored before LoadForm runs, because LoadForm reads localDb and may
        /// log.
        /// </summary>
        public AddCompetitorForm(LocalCompetitionData localDb, string databaseAddress,
                                        LanguageHandling.LanguageHandler langHandler, string languageCode, ILogProvider log)
        {
            InitializeComponent();
            this.localDb = localDb;
            this.databaseAddress = databaseAddress;
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.log = log;

            LoadForm();
        }

        /// <summary>
        /// Runs three separate try blocks, so a failure while loading clubs still lets categories
        /// and the start time load.
        /// </summary>
        private void LoadForm()
        {
            try
            {
                // Merges the keys of runnerRegisterClubs with competitionClubs; Distinct and
                // OrderBy then remove duplicates and sort, so a club found in both sources appears
                // once.
                List<string> clubs = new List<string>();
                foreach (var item in localDb.runnerRegisterClubs.Keys)
                    clubs.Add(item);
                foreach (var item in localDb.competitionClubs)
                    clubs.Add(item);

                foreach (string club in clubs.Distinct().OrderBy(club => club))
                    comboBoxClub.Items.Add(club);
            }
            catch (Exception ex)
            {
                Log($"LoadForm", ex);
            }
                    

            try
            {
                // Each wrapper works out its sub-category and course lists once, here, when it is
                // constructed.
                foreach (var category in localDb.categories.Values)
                    comboBoxCategory.Items.Add(new CategoryComboWrapper(category, localDb));
            }
            catch(Exception ex)
            {
                Log($"LoadForm2", ex);
            }

            try
            {
                // Setting SelectedIndex fires comboBoxCategory_SelectedIndexChanged, which fills
                // the sub-category and course lists for the first category. The guard avoids an
                // out-of-range index when there are no categories.
                if (comboBoxCategory.Items.Count > 0)
                {
                    comboBoxCategory.SelectedIndex = 0;
                }

                // Seconds are dropped, so 14:37:52 becomes 14:37:00; GetPerson later keeps only
                // the time of day.
                DateTime now = DateTime.Now;
                DateTime date = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
                dateTimePickerStartTime.Value = date;
            }
            catch (Exception ex)
            {
                Log($"LoadForm3", ex);
            }

        }

        /// <summary>
        /// When called from a thread other than the UI thread, the call is re-sent through Invoke,
        /// because controls may only be changed on the thread that created them.
        /// </summary>
        public void SetCard(int cardNo)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(SetCard), cardNo);
                return;
            }

            textBoxCard.Text = cardNo.ToString();
        }

        /// <summary>
        /// Writes only the exception message, prefixed with the class and method: Log("LoadForm2",
        /// ex) writes "AddCompetitorForm::LoadForm2() : " followed by the message.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            if (log != null) log.FireLog("AddCompetitorForm::" + method + "() : " + ex.Message);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            //CHECK THAT THE INSERTED VALUES EXISTS.
            //IF THEY DON'T, SHOW ERROR MESSAGE AND RETURN.
            //IF THEY DO EXIST, CALL THE MOST INNER FUNCTION.
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // CheckValues colours the first failing label red; nothing is sent to the
                // database.
                if (!CheckValues())
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("DATA_MISSING.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                // A true result means a licence, card or bib clash for the current competition
                // day, and the handler stops without adding.
                if (ValuesExists())
                {
                    this.Cursor = Cursors.Default;
                    return;
                }

                // Any exception from here on reaches the outer catch, which logs it and shows its
                // message in a box.
                Person person = GetPerson();

                bool connection;
                CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
                // The return value reports whether the add succeeded, and the out parameter
                // reports whether the database could be reached. Both are needed before the form
                // is cleared.
                if (db.DoRepairClientAdd(person, out connection))
                {
                    //demo ppl< 30 allow
                    if (localDb.demo && db.PersonCountOfCurrentDay() > 30)
                        throw new Exception("DEMO VERSION");

                    // Without a connection the entered data stays on the form, so staff can retry.
                    if (!connection)
                    {
                        this.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Hand);
                    }
                    else
                    {
                        try
                        {
                            // Empty bib text makes Convert throw, and the empty catch absorbs it.
                            // Bib and club bookkeeping are then skipped, but the form is still
                            // cleared.
                            int compNo = Convert.ToInt32(textBoxCompNo.Text.Trim());
                            if (compNo > 0)
                            {
                                int categoryId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;
                                // Keeps each category's bib list free of duplicates and creates
                                // the list on first use. For example, category 3 holding [101,
                                // 102] with bib 105 becomes [101, 102, 105], while bib 102 leaves
                                // it unchanged.
                                if (localDb.competitionNumbersPerCategory.ContainsKey(categoryId))
                                {
                                    if (!localDb.competitionNumbersPerCategory[categoryId].Contains(compNo))
                                        localDb.competitionNumbersPerCategory[categoryId].Add(compNo);
                                }
                                else
                                {
                                    List<int> competitionNumbers = new List<int>();
                                    competitionNumbers.Add(compNo);
                                    localDb.competitionNumbersPerCategory.Add(categoryId, competitionNumbers);
                                }
                            }

                            // A club typed in that is not yet listed is added, so autocomplete
                            // offers it for the next entry.
                            string club = comboBoxClub.Text.Trim();
                            if (!string.IsNullOrWhiteSpace(club)
                                && !comboBoxClub.Items.Contains(club))
                                    comboBoxClub.Items.Add(club);
                        }
                        catch
                        { }

                        ClearForm(); //ATTENTION!! CLEARFORM IF SUCCEED - OTW LEAVE DATA ON FORM
                        this.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("ADDITION_FAILED.Text"), MessageBoxIcon.Hand);
                }
            }
            catch (Exception ee)
            {
                this.Cursor = Cursors.Default;
                if (log != null) log.FireLog("AddCompetitorForm::buttonAdd_Click() " + ee.Message);
                Utilities.OkMessageBox(ee.Message, MessageBoxIcon.Hand);
            }

            // Resets the cursor on every path, including after the early returns and the catch.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Empty fields count as 0. An empty card, for example, is passed as card 0 to the shared
        /// duplicate check.
        /// </summary>
        private bool ValuesExists()
        {
            int license = 0;
            if (textBoxLicense.Text.Trim().Length > 0)
                license = Convert.ToInt32(textBoxLicense.Text);
            int card = 0;
            if (textBoxCard.Text.Trim().Length > 0)
                card = Convert.ToInt32(textBoxCard.Text);
            int compNo = 0;
            if (textBoxCompNo.Text.Trim().Length > 0)
                compNo = Convert.ToInt32(textBoxCompNo.Text);

            bool ret = PersonFormCommonMethods.ValuesExists(new CompetitionDatabase(databaseAddress), this,
                license, card, compNo, Database.CurrentCompetitionDay);
            return ret;
        }

        /// <summary>
        /// Expects CheckValues to have passed, so a category is selected and the card text parses.
        /// Empty licence, club and birth year fields leave those Person values unset, and an empty
        /// bib becomes 0 through TryParse.
        /// </summary>
        private Person GetPerson()
        {
            //CREATE A NEW Person-OBJECT. READ THE VALUES (FROM FORM) TO IT.
            //THE Person IS ADDED TO THE DATABASE AS CURRENTRACE
            Person person = new Person((Database.CurrentCompetitionDay));
            person.CategoryId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;
            if (textBoxLicense.Text.Trim().Length > 0) person.License = Convert.ToInt32(textBoxLicense.Text.Trim());
            person.CardNo = Convert.ToInt32(textBoxCard.Text.Trim());
            person.LateRegistered = checkBoxLate.Checked;
            person.LoanCard = checkBoxLoanCard.Checked;

            if (checkBoxOutsider.Checked) person.Outsider = 1;
            else person.Outsider = 0;

            person.Name = textBoxName.Text.Trim();
            if (comboBoxClub.Text.Trim().Length > 0)
                person.Club = comboBoxClub.Text.Trim();
            if (textBoxBirthYear.Text.Trim().Length > 0) 
                person.BirthYear = Convert.ToInt32(textBoxBirthYear.Text.Trim());
            int compNo = 0;
            int.TryParse(textBoxCompNo.Text.Trim(), out compNo);
            person.CompNo = compNo;
            person.StartTime = dateTimePickerStartTime.Value.TimeOfDay;

            // -1 stands for no sub-category or course. It is kept when the category offered no
            // list and the combo was disabled.
            person.SubCategoryId = -1;
            if (comboBoxSubCategory.Enabled)
                person.SubCategoryId = ((SubCatComboWrapper)comboBoxSubCategory.SelectedItem).id;
            person.CourseId = -1;
            if (comboBoxCourse.Enabled)
                person.CourseId = ((CourseComboWrapper)comboBoxCourse.SelectedItem).id;

            return person;
        }

        /// <summary>
        /// Category, sub-category, course, start time and the late and outsider boxes are kept, so
        /// consecutive entries for the same class need fewer changes.
        /// </summary>
        private void ClearForm()
        {
            textBoxLicense.Text = "";
            textBoxCard.Text = "";
            checkBoxLoanCard.Checked = false;
            textBoxName.Text = "";
            textBoxBirthYear.Text = "";
            textBoxCompNo.Text = "";
            comboBoxClub.Text = "";
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AddCompetitorForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The same digit-only key filter is attached to the licence, card, birth year and bib
        /// boxes.
        /// </summary>
        private void textBoxLicense_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxBirthYear_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// A null array from the wrapper disables both the combo and its label. GetPerson then
        /// stores -1 for that field.
        /// </summary>
        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            SubCatComboWrapper[] subCats = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).SubCategories();

            comboBoxSubCategory.Items.Clear();

            if (subCats == null)
            {
                comboBoxSubCategory.Enabled = false;
                labelSubCategory.Enabled = false;
            }
            else
            {
                comboBoxSubCategory.Enabled = true;
                labelSubCategory.Enabled = true;
                comboBoxSubCategory.Items.AddRange(subCats);
            }

            CourseComboWrapper[] courses = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).Courses();

            comboBoxCourse.Items.Clear();

            if (courses == null)
            {
                comboBoxCourse.Enabled = false;
                labelCourse.Enabled = false;
            }
            else
            {
                comboBoxCourse.Enabled = true;
                labelCourse.Enabled = true;
                comboBoxCourse.Items.AddRange(courses);
            }
        }

        /// <summary>
        /// Stops at the first failure, checking category, then card, then name, so only one label
        /// is red at a time. Colours are reset first so that an earlier marking does not stay.
        /// </summary>
        private bool CheckValues()
        {
            SetAllLabelsBlack();

            if (comboBoxCategory.SelectedIndex < 0)
            {
                labelCategory.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            try
            {
                // The card must parse and be at least 1: "0" fails here, and empty, non-numeric or
                // over-large text fails in the catch.
                if (Convert.ToInt32(textBoxCard.Text.Trim()) < 1)
                {
                    labelCard.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            }
            catch
            {
                labelCard.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            if (textBoxName.Text.Trim().Length < 1)
            {
                labelName.ForeColor = System.Drawing.Color.Red;
                return false;
            }

            return true;
        }

        private void SetAllLabelsBlack()
        {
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
        /// An empty field or "0" skips the check. Otherwise the year is checked against the
        /// selected category, and exceptions such as no category being selected are ignored.
        /// </summary>
        private void textBoxBirthYear_Leave(object sender, EventArgs e)
        {
            if (textBoxBirthYear.Text.Trim().Length < 1 || textBoxBirthYear.Text.Trim() == "0")
            {
                return;
            }

            try
            {
                int birthYear = Convert.ToInt32(textBoxBirthYear.Text.Trim());
                Category category = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat;

                PersonFormCommonMethods.CheckBirthYear(birthYear, category, this);
            }
            catch { }
        }


        /// <summary>
        /// Returns the code given at construction, which is also used for every GetString lookup.
        /// </summary>
        public string GetLanguageCode()
        {
            return languageCode;
        }

        public void ChangeLanguage(Form form)
        {
        }

        /// <summary>
        /// Returns an empty string when no handler was given; otherwise looks the name up in the
        /// "Stringtable" set for the current language code.
        /// </summary>
        public string GetString(string name)
        {
            if (langHandler == null) return "";
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public string GetFormString(string formName, string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses category id 0 when no category is selected, and fills the bib box only when the
        /// returned number is above 0.
        /// </summary>
        private void buttonFreeCompno_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // A) USE CATEGORY COMPNO POOL
            int catId = 0;
            if (comboBoxCategory.SelectedIndex >= 0)
                catId = ((CategoryComboWrapper)comboBoxCategory.SelectedItem).cat.Id;

            int freeCompNo = PersonFormCommonMethods.CalculateFreeCompNo(localDb, catId, log);
            if (freeCompNo > 0)
                textBoxCompNo.Text = freeCompNo.ToString();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The free-bib button is enabled only while the bib box is empty, so a typed or suggested
        /// number disables it.
        /// </summary>
        private void textBoxCompNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (textBoxCompNo.Text.Trim() == "")
                    buttonFreeCompno.Enabled = true;
                else
                    buttonFreeCompno.Enabled = false;
            }
            catch { }
        }
    }

    #region wrapper classes

    /// <summary>
    /// The combo shows the name through ToString, and GetPerson reads id from the selected item.
    /// </summary>
    public class CourseComboWrapper
    {
        public int id;
        private string name = "";

        public CourseComboWrapper(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// As with courses, the combo displays the name and GetPerson reads id.
    /// </summary>
    public class SubCatComboWrapper
    {
        public int id;
        private string name = "";

        public SubCatComboWrapper(int id, string name)
        {
            this.name = name;
            this.id = id;
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    /// <summary>
    /// Sub-category and course arrays are built once in the constructor and stay null when there is
    /// nothing to choose. The form treats null as a reason to disable the matching combo.
    /// </summary>
    public class CategoryComboWrapper
    {
        private SubCatComboWrapper[] subCats;
        private CourseComboWrapper[] courses;
        public Category cat;
        private string name = "";

        public CategoryComboWrapper(Category cat, LocalCompetitionData lcd)
        {
            this.cat = cat;
            this.name = cat.Name;
            // With more than one sub-category, every sub-category is listed. The course array is
            // reassigned for each sub-category that yields courses, so the last such sub-category
            // wins. For example, A with courses 1 and 2 followed by B with courses 3 and 4 leaves
            // courses 3 and 4.
            if (cat.SubCategories.Count > 1)
            {
                subCats = new SubCatComboWrapper[cat.SubCategories.Count];

                for (int i = 0; i < cat.SubCategories.Count; i++)
                {
                    SubCategory subCat = (SubCategory)cat.SubCategories.Values[i];

                    subCats[i] = new SubCatComboWrapper(subCat.Id, subCat.Name);

                    System.Collections.ArrayList courseList = subCat.CourseIdList;
                    // A course list is offered only for more than one course id. A single course
                    // leaves the array null and the combo disabled.
                    if (courseList.Count > 1)
                    {
                        List<CourseComboWrapper> crs = new List<CourseComboWrapper>();
                        foreach (int courseId in courseList)
                        {
                            // Course ids not found in lcd.courses are skipped. If none are found,
                            // the array is left as it was.
                            if (lcd.courses.TryGetValue(courseId, out Course c))
                            {
                                CourseComboWrapper courseCombo = new CourseComboWrapper(courseId, c.Name);
                                crs.Add(courseCombo);
                            }
                        }
                        if (crs.Count > 0)
                            courses = crs.ToArray();
                    }
                }
            }
            else
            {
                // With one sub-category, no sub-category list is built, and courses come only from
                // that sub-category's id list.
                System.Collections.ArrayList courseList = cat.SubCategories.Values[0].CourseIdList;
                if (courseList.Count > 1)
                {
                    List<CourseComboWrapper> crs = new List<CourseComboWrapper>();
                    foreach (int courseId in courseList)
                    {
                        if (lcd.courses.TryGetValue(courseId, out Course c))
                        {
                            CourseComboWrapper courseCombo = new CourseComboWrapper(courseId, c.Name);
                            crs.Add(courseCombo);
                        }
                    }
                    if (crs.Count > 0)
                        courses = crs.ToArray();
                }
            }
        }

        public SubCatComboWrapper[] SubCategories()
        {
            return this.subCats;
        }

        public CourseComboWrapper[] Courses()
        {
            return this.courses;
        }

        public override string ToString()
        {
            return this.name;
        }
    }
    #endregion
}
