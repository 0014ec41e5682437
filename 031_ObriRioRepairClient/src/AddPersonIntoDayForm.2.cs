using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient
{
    /// <summary>
    /// Class providing a UI for adding a person to some competition day
    /// </summary>
    public partial class AddPersonIntoDayForm : Form
	{
		private Person p;
        private CompetitionDatabase db;
        private LocalCompetitionData localDb;
        private string personsCategoryName;
        private ILanguageProvider langProvider;
        private Dictionary<int, List<Category>> categories;
        private Dictionary<int, List<Course>> catsCourses;
        private ILogProvider log;

        /// <summary>
        /// Constructor providing an instance of the class
        /// </summary>
        /// <param name="db">the database object</param>
        /// <param name="localDb">the localDb object</param>
        /// <param name="p">the person to edit</param>
        /// <param name="personsCategoryName">the person's category name</param>
        /// <param name="categories">the list of categories</param>
        /// <param name="catsCourses">the list of courses</param>
        /// <param name="dayCount">the number of days</param>
        /// <param name="langProvider">the language provider object</param>
        /// <param name="log">the ILogProvider object</param>
        /// <returns>a new instance of AddPersonIntoDayForm</returns>
        public static AddPersonIntoDayForm CreateForm(CompetitionDatabase db, LocalCompetitionData localDb,
            Person p, string personsCategoryName, Dictionary<int, List<Category>> categories,
            Dictionary<int, List<Course>> catsCourses, int dayCount,
            ILanguageProvider langProvider, ILogProvider log)
        {
            AddPersonIntoDayForm f = new AddPersonIntoDayForm(db, p, personsCategoryName, categories, catsCourses,
                        dayCount, langProvider, log);
            langProvider.ChangeLanguage(f);
            // localDb is set only after the constructor has run, so nothing reached from the
            // constructor (LoadForm and the selection events it triggers) may use it. It is first
            // read when the bib button is pressed or after a successful save.
            f.localDb = localDb;
            return f;
        }

        /// <summary>
        /// Did the addition succeed
        /// </summary>
        public bool Added { get; private set; }

        private int dayCount = 1;
        /// <summary>
        /// Private class constructor
        /// </summary>
        /// <param name="db"></param>
        /// <param name="p"> The person to add </param>
        /// <param name="personsCategoryName"></param>
        /// <param name="dayCount"></param>
        private AddPersonIntoDayForm(CompetitionDatabase db, Person p,
            string personsCategoryName, Dictionary<int, List<Category>> categories,
            Dictionary<int, List<Course>> catsCourses, int dayCount, 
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
            // Normalised once so that LoadCategories can compare names regardless of case and
            // surrounding spaces. A null category name throws here.
            this.personsCategoryName = personsCategoryName.Trim().ToLower();
            LoadForm();
            Added = false;
		}


        /// <summary>
        /// Load the form
        /// </summary>
		private void LoadForm()
		{
			labelPersonInfo.Text = p.ToString();
			textBoxCard.Text = p.CardNo.ToString();
            checkBoxLoanCard.Checked = p.HasLoancardInAnyDay();
            // The picker shows only the time, so the date part is a fixed base date and only
            // midnight matters.
            dateTimePickerStartTime.Value = new DateTime(2000, 1, 1, 0, 0, 0);
            LoadCompetitionDays();
        }

        /// <summary>
        /// Load competition days, those to which participant hasn't been added to yet, into day combo box
        /// </summary>
        private void LoadCompetitionDays()
        {
            comboBoxCompetitionDay.Items.Clear();
            // Days run from the current competition day up to dayCount inclusive; days already
            // listed in p.Days are skipped.
            for (int k = Database.CurrentCompetitionDay.CompetitionDay; k <= dayCount; k++)
            {
                if (!p.Days.ToString().Contains(k.ToString()))
                {
                    comboBoxCompetitionDay.Items.Add(Day.CreateDay(k, k, langProvider));
                }
            }
            if (comboBoxCompetitionDay.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which loads the categories for
                // that day and, through them, the courses. This chain therefore already runs
                // inside the constructor.
                comboBoxCompetitionDay.SelectedIndex = 0;
            }
            else
            {
                // When no day from the current one up to dayCount is left for the person, the
                // constructor, and so CreateForm, throws instead of returning a form.
                throw new Exception("Invalid Person");
            }
        }

        /// <summary>
        /// Load categories to category combo box. Categories are loaded according to a competition day
        /// </summary>
        /// <param name="day">day</param>
        private void LoadCategories(Day day)
        {
            try
            {
                int index = 0;
                comboBoxCategory.Items.Clear();
                if (categories.ContainsKey(day.CompetitionDay))
                {
                    int temp;
                    foreach (Category category in categories[day.CompetitionDay])
                    {
                        temp = comboBoxCategory.Items.Add(category);
                        if (category.Name.Trim().ToLower() == personsCategoryName)
                        {
                            index = temp;
                        }
                    }
                }
                else
                {
                    throw new Exception("Category for day not found");
                }
                // The match loop keeps the last category whose trimmed, lower-cased name equals
                // the person's, and falls back to 0 when none matches. An empty list for the day
                // makes this assignment throw, and the form is logged and closed.
                comboBoxCategory.SelectedIndex = index;
            }
            catch (Exception ex)
            {
                Log("LoadCategories()", ex);
                this.Close();
            }
        }

        /// <summary>
        /// Loads the courses
        /// </summary>
        private void LoadCourses()
        {
            try
            {
                // Returns while no category is selected, as can happen while the list is being
                // rebuilt.
                if (comboBoxCategory.SelectedItem == null)
                    return;

                comboBoxCourse.Items.Clear();

                Category category = (Category)comboBoxCategory.SelectedItem;
                // The course choice is shown only when the first subcategory has more than one
                // course. CheckValues tests the course only while the box is visible, so
                // single-course categories need no selection.
                if(category.SubCategories.Values[0].CourseIdList.Count > 1)
                {                
                    labelCourse.Visible = true;
                    comboBoxCourse.Visible = true;
                    foreach (int courseID in category.SubCategories[0].CourseIdList)
                    {
                        if (catsCourses.ContainsKey(courseID))
                        {
                            comboBoxCourse.Items.Add(catsCourses[courseID]);
                        }
                        else
                        {
                            // A single missing course aborts the whole load; the error is logged
                            // and the form closes.
                            throw new Exception("Course not found");
                        }
                    }
                    comboBoxCourse.SelectedIndex = 0;
                }
                else
                {
                    labelCourse.Visible = false;
                    comboBoxCourse.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log("LoadCourses()", ex);
                this.Close();
            }
        }

        /// <summary>
        /// Just close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

        /// <summary>
        /// Retreive a person from the form
        /// </summary>
        /// <returns></returns>
		private Person GetPerson()
		{
            // The new day's entry starts from p. The day-specific fields below are then
            // overwritten, and the result fields are cleared so the day starts unchecked and with
            // no time.
            Person person = new Person(p);
            person.CategoryId = ((Category)comboBoxCategory.SelectedItem).Id;
			person.CardNo = 0;
			if (textBoxCard.Text.Trim().Length > 0)
			{
				// Digits-only input can still exceed int. For example "99999999999" throws an
				// OverflowException, which buttonAdd_Click catches and shows as a message.
				person.CardNo = Convert.ToInt32(textBoxCard.Text);
			}
            // 0 stands for no bib number. The bib is optional and is never validated by
            // CheckValues.
            person.CompNo = 0;
			if (textBoxCompNo.Text.Trim().Length > 0)
			{
				person.CompNo = Convert.ToInt32(textBoxCompNo.Text);
			}
            person.LoanCard = checkBoxLoanCard.Checked;
            person.LateRegistered = checkBoxLateEntrant.Checked;
            if (checkBoxOutsider.Checked)
            {
                person.Outsider = 1;
            }
            else
            {
                person.Outsider = 0;
            }
            person.CheckingStatus = 0;
            person.ResultTime = 0;
            person.CheckingDescription = "";
            return person;
        }

        /// <summary>
        /// Add person to day in database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdd_Click(object sender, EventArgs e)
		{
            try
            {
                Cursor = Cursors.WaitCursor;
                if (!CheckValues())
                {
                    Cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("DATA_MISSING.Text"), MessageBoxIcon.Asterisk);
                    return;
                }
                // Runs after CheckValues, so the card number is already known to be a valid number
                // of at least 1. A card or bib number that is already taken on the selected day
                // stops the addition here without a message from this method.
                if (ValuesExists())
                {
                    Cursor = Cursors.Default;
                    return;
                }
                // The person is built only after both checks have passed, so GetPerson can rely on
                // a selected category.
                Person person = GetPerson();
                bool connectionFail;
                if (db.AddPersonToDay((Day)comboBoxCompetitionDay.SelectedItem, person, out connectionFail, true))
                {
                    if (!connectionFail)
                    {
                        Cursor = Cursors.Default;
                        Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Error);
                    }
                    else
                    {
                        try
                        {
                            // An empty bib box makes this conversion throw, and the empty catch
                            // skips the cache update. The addition still counts as done and the
                            // form moves to the next day.
                            int compno = Convert.ToInt32(textBoxCompNo.Text.Trim());
                            if (compno > 0)
                            {
                                int catid = ((Category)comboBoxCategory.SelectedItem).Id;
                                // Stores the bib in the per-category list of localDb, the same
                                // object CalculateFreeCompNo receives, without adding duplicates.
                                if (localDb.competitionNumbersPerCategory.ContainsKey(catid))
                                {
                                    if (!localDb.competitionNumbersPerCategory[catid].Contains(compno))
                                    {
                                        localDb.competitionNumbersPerCategory[catid].Add(compno);
                                    }
                                }
                                else
                                {
                                    List<int> l = new List<int>();
                                    l.Add(compno);
                                    localDb.competitionNumbersPerCategory.Add(catid, l);
                                }
                            }
                        }
                        catch { }
                        Cursor = Cursors.Default;
                        // Added stays true even if later days are added or the form is then
                        // closed.
                        Added = true;
                        LoadOrCloseForm();
                    }
                }
                else
                {
                    Cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("ADDITION_FAILED.Text"), MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                Log("buttonAdd_Click()", ex);
                Utilities.OkMessageBox(ex.Message, MessageBoxIcon.Error);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Does the person already exists in competition according to card number or startinformation
        /// </summary>
        /// <returns></returns>
        private bool ValuesExists()
        {
            int cardNo = 0;
            if (textBoxCard.Text.Trim().Length > 0)
            {
                cardNo = Convert.ToInt32(textBoxCard.Text);
            }
            int compno = 0;
            if (textBoxCompNo.Text.Trim().Length > 0)
            {
                compno = Convert.ToInt32(textBoxCompNo.Text);
            }
            return PersonFormCommonMethods.ValuesExists(db, langProvider, 0, cardNo, compno,
                (Day)comboBoxCompetitionDay.SelectedItem);
        }

        /// <summary>
        /// Remove the day just added to, select the next one or close the form when none is left
        /// </summary>
        private void LoadOrCloseForm()
        {
            try
            {
                int index = comboBoxCompetitionDay.SelectedIndex;
                // Only the day just used is removed. Card, bib and the check boxes keep their
                // values for the next day, and selecting index 0 reloads its categories and
                // courses.
                comboBoxCompetitionDay.Items.RemoveAt(index); // Remove day where person just added to
                if (comboBoxCompetitionDay.Items.Count > 0)
                {
                    comboBoxCompetitionDay.SelectedIndex = 0;
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log("LoadOrCloseForm()", ex);
                this.Close();
            }
        }

        /// <summary>
        /// Calculate a competition number automatically
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCalculateCompNo_Click(object sender, EventArgs e)
		{
            Cursor = Cursors.WaitCursor;
			// 0 is passed when no category is selected.
			int catid = 0;
            if (comboBoxCategory.SelectedIndex >= 0)
            {
				catid = ((Category)comboBoxCategory.SelectedItem).Id;
            }
            int compNo = PersonFormCommonMethods.CalculateFreeCompNo(localDb, catid, log);
            // The box is filled only with a positive result; anything else leaves it unchanged.
            if (compNo > 0)
            {
                textBoxCompNo.Text = compNo.ToString();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Check that a char pressed is a number
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Check that a char pressed is a number
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
		{
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Specify the categories and courses according to the selected competition day.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxCompetitionDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxCompetitionDay.SelectedItem == null)
                return;

            Day day = (Day)comboBoxCompetitionDay.SelectedItem;
            LoadCategories(day);
        }

        /// <summary>
        /// Load the courses upon category change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadCourses();
        }

        /// <summary>
        /// Enable the calculate button only when the competition number is empty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxCompNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The suggestion button is enabled only while the box is empty, so a suggested
                // number never overwrites one that was typed.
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
        /// Check that all the necessary values have been filled.
        /// </summary>
        /// <returns></returns>
        private bool CheckValues()
        {
            SetAllLabelsBlack();
            // Checks run in this order and stop at the first failure, so at most one label turns
            // red.
            if (comboBoxCompetitionDay.SelectedIndex < 0)
            {
                labelCompetitionDay.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            if (comboBoxCategory.SelectedIndex < 0)
            {
                labelCategory.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            try
            {
                // The card is mandatory: an empty box throws and "0" fails the range check, and
                // both mark the card label.
                int card = Convert.ToInt32(textBoxCard.Text.Trim());
                if (card < 1)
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
            if (comboBoxCourse.Visible && comboBoxCourse.SelectedIndex < 0)
            {
                labelCourse.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the mandatory labels black
        /// </summary>
        private void SetAllLabelsBlack()
        {
            labelCategory.ForeColor = System.Drawing.Color.Black;
            labelCard.ForeColor = System.Drawing.Color.Black;
            labelCompNo.ForeColor = System.Drawing.Color.Black;
            labelCourse.ForeColor = System.Drawing.Color.Black;
            labelStartTime.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Log the messages
        /// </summary>
        /// <param name="function"> function that logs the message </param>
        /// <param name="e"> message to log </param>
        private void Log(string function, Exception e)
        {
            // A null log is allowed, and messages are then dropped.
            if (log != null)
            {
                if (e != null)
                {
                    log.FireLog("AddPersonIntoDayForm::" + function + " " + e.Message);
                }
                else
                {
                    log.FireLog("AddPersonIntoDayForm::" + function);
                }
            }
        }
	}
}
