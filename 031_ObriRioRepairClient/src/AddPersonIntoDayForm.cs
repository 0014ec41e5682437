/*
 * Enters an already registered competitor into further competition days, one day at a time, from
 * the current day up to the last day. CreateForm builds the form, which fills in the person's
 * details and lists the days the person is not yet in. Picking a day loads that day's categories,
 * preselecting the person's own category by case-insensitive name, and picking a category loads
 * its courses. Add validates the inputs, stops if PersonFormCommonMethods.ValuesExists returns
 * true for the card and competitor numbers, then writes a modified copy of the person to the
 * database for the selected day. After a successful add that day is removed from the list, and the
 * form closes once no days remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.RepairClient
{
    public partial class AddPersonIntoDayForm : Form
    {
        private Person p;
        private CompetitionDatabase db;
        private LocalCompetitionData localDb;
        private string personsCategoryName;
        private ILanguageProvider langProvider;
        /// <summary>
        /// Categories keyed by competition day number; LoadCategories looks the selected day's
        /// number up here.
        /// </summary>
        private Dictionary<int, List<Category>> categories;
        /// <summary>
        /// Looked up by course id in LoadCourses.
        /// </summary>
        private Dictionary<int, List<Course>> catsCourses;
        /// <summary>
        /// Becomes true after an add that succeeded with a database connection, so the caller can
        /// tell whether anything changed; it is not reset by later failures.
        /// </summary>
        public bool Added { get; private set; }
        private ILogProvider log;
        /// <summary>
        /// Highest day number offered; the day list runs from the current day up to and including
        /// this value.
        /// </summary>
        private int dayCount=1;
        public static AddPersonIntoDayForm CreateForm(CompetitionDatabase db, LocalCompetitionData localDb, Person p, string personsCategoryName, Dictionary<int, List<Category>> categories, Dictionary<int, List<Course>> catsCourses,
            int dayCount,
            ILanguageProvider langProvider, ILogProvider log)
        {
            AddPersonIntoDayForm f = new AddPersonIntoDayForm(db, p, personsCategoryName, categories,catsCourses, dayCount, langProvider, log);
            // The language is applied only after the constructor has run LoadForm, so texts set
            // there can be overridden by the translation.
            langProvider.ChangeLanguage(f);
            // localDb is set only after construction, so nothing reached from the constructor
            // (LoadForm, the day and category change handlers) may use it; only the button
            // handlers do.
            f.localDb = localDb;
            return f;
        }
        private AddPersonIntoDayForm(CompetitionDatabase db, Person p, string personsCategoryName, Dictionary<int, List<Category>> categories, Dictionary<int, List<Course>> catsCourses,
            int dayCount,
            ILanguageProvider langProvider, ILogProvider log)
        {
            InitializeComponent();
            this.db = db;
            this.p = p;
            this.dayCount = dayCount;
            this.langProvider = langProvider;
            this.categories = categories;
            this.catsCourses = catsCourses;
            this.log = log;
            // Normalised once so LoadCategories can match category names ignoring case and
            // surrounding spaces.
            this.personsCategoryName = personsCategoryName.Trim().ToLower();
            // LoadForm can throw "Invalid Person" when no day is left to offer; that exception
            // escapes the constructor and CreateForm, and no form is returned.
            LoadForm();
            Added = false;
        }

        // Load form and data at start
        private void LoadForm()
        {
            labelPersonInfo.Text = p.ToString();
            textBoxCard.Text = p.CardNo.ToString();
            checkBoxLoanCard.Checked = p.HasLoancardInAnyDay();
            dateTimePickerStartTime.Value = new DateTime(2000, 1, 1);

            LoadCompetitionDays();
        }

        // Load competition days after database is opened
        private void LoadCompetitionDays()
        {
            comboBoxCompetitionDay.Items.Clear();

            // Example: with current day 2 and dayCount 4, days 2, 3 and 4 are considered.
            for(int i=Database.CurrentCompetitionDay.CompetitionDay;i<=dayCount;i++)
            {
                // Skips any day whose number appears in the text form of the person's Days value.
                if (p.Days.ToString().Contains(i.ToString()))
                    continue;
                comboBoxCompetitionDay.Items.Add(Day.CreateDay(i,i, langProvider));
            }
            // Selecting index 0 raises SelectedIndexChanged, which in turn loads the categories
            // and courses for that day.
            if (comboBoxCompetitionDay.Items.Count > 0)
                comboBoxCompetitionDay.SelectedIndex = 0;
            else
                throw new Exception("Invalid Person");
            
        }

        // Load categories for given day
        private void LoadCategories(Day day)
        {
            try
            {
                // Stays 0 when the person's category name is not found, so the first category is
                // selected instead.
                int personsCategoryIndex = 0;

                comboBoxCategory.Items.Clear();

                if (categories.ContainsKey(day.CompetitionDay))
                {
                    foreach (Category category in categories[day.CompetitionDay])
                    {
                        int index=comboBoxCategory.Items.Add(category);

                        if (category.Name.Trim().ToLower() == personsCategoryName)
                            personsCategoryIndex = index;
                    }
                }
                else
                    throw new Exception("Category for day not found");

                // Raises comboBoxCategory_SelectedIndexChanged, which loads the courses; with an
                // empty category list this assignment throws, and the catch logs the error and
                // closes the form.
                comboBoxCategory.SelectedIndex = personsCategoryIndex;
            }
            catch (Exception error)
            {
                Log("LoadCategories()", error);
                Close();
            }
        }

        // Load courses for selected category
        private void LoadCourses()
        {
            try
            {
                // A null selection, for example while the list is being cleared, leaves the course
                // list unchanged.
                if(comboBoxCategory.SelectedItem==null) return;
                comboBoxCourse.Items.Clear();
                Category selectedCategory = (Category)comboBoxCategory.SelectedItem;

                // Courses are listed only when the first subcategory has more than one course id;
                // otherwise the course label and box are hidden, and CheckValues then skips the
                // course check.
                if (selectedCategory.SubCategories.Values[0].CourseIdList.Count>1)//sometimes there is no courses
                {
                    foreach (int courseId in selectedCategory.SubCategories[0].CourseIdList)
                    {
                        // A single missing course id aborts the whole load; the catch then logs
                        // the error and closes the form.
                        if (catsCourses.ContainsKey(courseId))
                            comboBoxCourse.Items.Add(catsCourses[courseId]);
                        else
                            throw new Exception("Course not found");
                    }
                    comboBoxCourse.SelectedIndex = 0;
                }
                else
                {
                    labelCourse.Visible = false;
                    comboBoxCourse.Visible = false;
                }
            }
            catch (Exception error)
            {
                Log("LoadCourses()", error);
                Close();
            }
        }

        // Button close form click
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

       
        // Get person values
        private Person GetPerson()
        {
            // Starts from the Person(p) constructor so the fields not set below come from the
            // original person.
            Person person = new Person(p);
            person.CategoryId = ((Category)comboBoxCategory.SelectedItem).Id;

            // An empty card or competitor number box gives 0; CheckValues has already rejected an
            // empty or non-positive card number before this point.
            person.CardNo = 0;
            if (textBoxCard.Text.Trim().Length > 0)
                person.CardNo = Convert.ToInt32(textBoxCard.Text);

            person.CompNo = 0;
            if (textBoxCompNo.Text.Trim().Length > 0)
                person.CompNo = Convert.ToInt32(textBoxCompNo.Text);

            person.LoanCard = checkBoxLoanCard.Checked;

            person.LateRegistered = checkBoxLateEntrant.Checked;

            if (checkBoxOutsider.Checked)
                person.Outsider = 1;
            else
                person.Outsider = 0;

            // The checking status, result time and checking description are reset, so the new day
            // starts without any result.
            person.CheckingStatus = 0;
            person.ResultTime = 0;
            person.CheckingDescription = "";
            
            return person;
        }

        // Button add person click
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Checks run in a fixed order: local validation first, then the existence check,
                // which needs the database, and only then the write.
                if (!CheckValues())
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("DATA_MISSING.Text"), MessageBoxIcon.Information);                    
                    return;
                }

                // Whatever ValuesExists reports to the user happens inside
                // PersonFormCommonMethods; this handler only restores the cursor and stops.
                if (this.ValuesExists())
                {
                    this.Cursor = Cursors.Default;
                    return;
                }

                Person person = GetPerson();
                // Add person into database and Confirm in database
                bool conectedToDatabase;
                if (db.AddPersonToDay((Day)comboBoxCompetitionDay.SelectedItem, person, out conectedToDatabase, true))
                {

                    // A true return without a connection still counts as not added: Added stays
                    // false and the day stays in the list.
                    if (conectedToDatabase==false)
                    {
                        this.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        try
                        {
                            // An empty competitor number box makes Convert.ToInt32 throw; the
                            // empty catch then skips the bookkeeping, so only positive numbers are
                            // recorded.
                            int compNo = Convert.ToInt32(textBoxCompNo.Text.Trim());
                            if (compNo > 0)
                            {
                                int catId = ((Category)comboBoxCategory.SelectedItem).Id;
                                // Keeps the per-category number list in local data current without
                                // duplicates. Example: adding number 12 to category 3 appends 12
                                // to the existing list for 3, or creates the list [12].
                                if (localDb.competitionNumbersPerCategory.ContainsKey(catId))
                                {
                                    if (!localDb.competitionNumbersPerCategory[catId].Contains(compNo))
                                        localDb.competitionNumbersPerCategory[catId].Add(compNo);
                                }
                                else
                                {
                                    List<int> cn = new List<int>();
                                    cn.Add(compNo);
                                    localDb.competitionNumbersPerCategory.Add(catId, cn);
                                }
                            }
                        }
                        catch { }

                        this.Cursor = Cursors.Default;
                        Added = true;
                        // Removes the day just used so the person cannot be added to it twice, and
                        // moves on to the next day.
                        LoadOrCloseForm();
                    }
                }
                else 
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("ADDITION_FAILED.Text"), MessageBoxIcon.Error);
                }

            }
            catch (Exception error)
            {
                this.Cursor = Cursors.Default;
                Log("buttonAdd_Click()", error);
                Utilities.OkMessageBox(error.Message, MessageBoxIcon.Error);
            }
            // Also restores the cursor on every path that reaches the end of the method.
            this.Cursor = Cursors.Default;
        }

        private bool ValuesExists()
        {
            
            int cardNo = 0;
            if (textBoxCard.Text.Trim().Length > 0)
                cardNo = Convert.ToInt32(textBoxCard.Text);

            int compNo =0;
            if (textBoxCompNo.Text.Trim().Length > 0)
                compNo = Convert.ToInt32(textBoxCompNo.Text);

            // Parses the two numbers the same way GetPerson does, so the check sees the values
            // that will be written.
            return PersonFormCommonMethods.ValuesExists(db, langProvider, 0, cardNo, compNo, (Day)this.comboBoxCompetitionDay.SelectedItem);
        }

        // Load Competition Day CombobBox or Close form if it is empty
        private void LoadOrCloseForm()
        {
            try
            {
                int selectedIndex = comboBoxCompetitionDay.SelectedIndex;

                // Selection is reset afterwards, and the null check in
                // comboBoxCompetitionDay_SelectedIndexChanged covers the moments when no item is
                // selected.
                comboBoxCompetitionDay.Items.RemoveAt(selectedIndex);

                if (comboBoxCompetitionDay.Items.Count > 0)
                    comboBoxCompetitionDay.SelectedIndex = 0;
                else
                    Close();
            }
            catch (Exception error)
            {
                Log("LoadOrCloseForm()", error);
                Close();
            }
        }

        // Button Calculate CompNo click
        private void buttonCalculateCompNo_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Falls back to category id 0 when no category is selected.
            int catId = 0;
            if (this.comboBoxCategory.SelectedIndex >= 0)
            {
                Category cat = (Category)this.comboBoxCategory.SelectedItem;
                catId = cat.Id;
            }

            int newCompNo = PersonFormCommonMethods.CalculateFreeCompNo(this.localDb, catId, log);
            // A result of 0 or less leaves the box as it is; filling the box raises TextChanged,
            // which disables this button.
            if (newCompNo > 0)
                this.textBoxCompNo.Text = newCompNo.ToString();

            this.Cursor = Cursors.Default;
        }
        //Card Number Validaion
        private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }
        //Comp No Validation
        private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void comboBoxCompetitionDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(comboBoxCompetitionDay.SelectedItem==null) return;
            Day day = (Day)comboBoxCompetitionDay.SelectedItem;
            LoadCategories(day);
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadCourses();
        }

        private void textBoxCompNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The calculate button is enabled only while the competitor number box is blank,
                // so a typed or calculated number cannot be overwritten by it.
                if (textBoxCompNo.Text.Trim() == "")
                {
                    buttonCalculateCompNo.Enabled = true;
                }
                else
                {
                    buttonCalculateCompNo.Enabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Stops at the first failing field and marks only that label red; the competitor number is
        /// optional. Example: card text "0" or "abc" turns labelCard red and returns false.
        /// </summary>
        private bool CheckValues()
        {
            // Clears the red marks left by an earlier failed check before the new pass.
            SetAllLabelsBlack();
            if(comboBoxCompetitionDay.SelectedIndex<0)
            {
                labelCompetitionDay.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            if(comboBoxCategory.SelectedIndex<0)
            {
                labelCategory.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            try
            {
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
            if(comboBoxCourse.Visible && comboBoxCourse.SelectedIndex<0)
            {
                labelCourse.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            
            return true;
        }
        private void SetAllLabelsBlack()
        {
            labelCategory.ForeColor = System.Drawing.Color.Black;
            labelCard.ForeColor = System.Drawing.Color.Black;
            labelCompNo.ForeColor = System.Drawing.Color.Black;
            labelCourse.ForeColor = System.Drawing.Color.Black;
            labelStartTime.ForeColor = System.Drawing.Color.Black;
        }

        private void Log(string function, Exception e)
        {
            // Does nothing without a log provider; each message is prefixed with the class and
            // function names.
            if (log != null)
            {
                if (e != null)
                    log.FireLog("AddPersonIntoDayForm::" + function + " " + e.Message);
                else
                    log.FireLog("AddPersonIntoDayForm::" + function);
            }
        }
    }
}
