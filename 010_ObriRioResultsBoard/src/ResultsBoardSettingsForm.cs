/*
 * A settings dialog for the results board. The constructor fills the controls from a
 * ResultsBoardSettings instance while the loading flag is set, so the CheckedChanged handlers skip
 * their work. The Shown event then applies the enable and disable rules once. The "results by
 * courses" box and the two Danish club match boxes turn off the variable-time options and switch
 * the category wording to course wording. The club match box without its courses companion also
 * turns off the fixed-time options and the list group. OK copies the controls back into the
 * settings and saves them; Cancel closes with the preset Cancel result.
 */
using System;
using System.Windows.Forms;
using ObriRio.LanguageHandling;

namespace ObriRio.ResultsBoard
{
    public partial class ResultsBoardSettingsForm : Form
    {
        /// <summary>
        /// Kept from LoadSettings so SaveSettings writes the user's choices back into the same
        /// instance it was loaded from.
        /// </summary>
        private ResultsBoardSettings settings;
        private LanguageHandler langHandler;
        private string langCode;

        public ResultsBoardSettingsForm(LanguageHandler langHandler, string langCode)
        {
            InitializeComponent();
            this.langHandler = langHandler;
            this.langCode = langCode;

            // Preset so that any close other than OK, including the title bar close box, reports
            // Cancel to the caller.
            DialogResult = DialogResult.Cancel;
            // While true, the CheckedChanged handlers return at once, so filling the check boxes
            // in LoadSettings does not enable or disable controls halfway through loading.
            loading = true;
            LoadSettings();
            loading = false;
        }

        private void LoadSettings()
        {
            settings = ResultsBoardSettings.CreateSettings();

            radioButtonCategoryShowingTime.Checked = settings.UseFixedShowingTime;
            radioButtonCategoryShowTimeVariable.Checked = !settings.UseFixedShowingTime;

            // Setting Value throws ArgumentOutOfRangeException when the stored number lies outside
            // the control's Minimum and Maximum; both of these controls have Minimum 1.
            numericUpDownShowTime.Value = settings.FixedShowTime;
            numericUpDownShowTimeVariable.Value = settings.VariableShowTime;

            numericUpDownShowTimeMin.Value = settings.MinimumShowTime;
            numericUpDownShowTimeMax.Value = settings.MaximumShowTime;

            checkBoxShowCategoriesWithNoResults.Checked = settings.ShowCategoriesWithoutResults;

            radioButtonShowCategories.Checked = settings.ShowCategories;
            radioButtonDontShowCategories.Checked = !settings.ShowCategories;

            textBoxCategories.Text = settings.CategoriesList;

            checkBoxShowResultsByCourses.Checked = settings.ShowResultsByCourses;
            checkBoxShowLongClubNames.Checked = settings.ShowLongClubNames;
            // For any other language code the stored club match flags are cleared and saved
            // straight away, so the change persists even if the dialog is then cancelled.
            if (langCode == "da") {
                checkBoxShowDanishClubMatch.Visible = true;
                checkBoxShowDanishClubMatchCourses.Visible = true;
            } else {
                //At the moment it's not possible to create the Danish Club Match results using any language
                //than Danish as the required result lists (1 and 2) will be empty.
                if (settings.ShowDanishClubMatchResults || settings.ShowDanishClubMatchCourses) {
                    settings.ShowDanishClubMatchResults = false;
                    settings.ShowDanishClubMatchCourses = false;
                    settings.Save();
                }
            }
            checkBoxShowDanishClubMatch.Checked = settings.ShowDanishClubMatchResults;
            checkBoxShowDanishClubMatchCourses.Checked = settings.ShowDanishClubMatchCourses;
            
            return;
        }
         
        private void SaveSettings()
        {
            // Save values from form to settings
            settings.UseFixedShowingTime = radioButtonCategoryShowingTime.Checked;
            // Convert.ToInt32 on a decimal rounds to the nearest integer, with halves going to the
            // even neighbour.
            settings.FixedShowTime = Convert.ToInt32(numericUpDownShowTime.Value);
            settings.VariableShowTime = Convert.ToInt32(numericUpDownShowTimeVariable.Value);

            settings.MinimumShowTime = Convert.ToInt32(numericUpDownShowTimeMin.Value);
            settings.MaximumShowTime = Convert.ToInt32(numericUpDownShowTimeMax.Value);

            settings.ShowCategoriesWithoutResults = checkBoxShowCategoriesWithNoResults.Checked;
            settings.ShowCategories = radioButtonShowCategories.Checked;
            settings.CategoriesList = textBoxCategories.Text;
            settings.ShowResultsByCourses = checkBoxShowResultsByCourses.Checked;
            settings.ShowDanishClubMatchResults = checkBoxShowDanishClubMatch.Checked;
            settings.ShowDanishClubMatchCourses = checkBoxShowDanishClubMatchCourses.Checked;
            settings.ShowLongClubNames = checkBoxShowLongClubNames.Checked;

            // Save settings to file
            settings.Save();
        }

        /// <summary>
        /// A checked "by courses" box disables variable time, which also forces the fixed-time
        /// radio button on.
        /// </summary>
        private void SetShowByCourses()
        {
            EnableVariableTime(!checkBoxShowResultsByCourses.Checked);
        }

        /// <summary>
        /// Cases: club match with courses keeps fixed time enabled; club match alone disables fixed
        /// time and the list group too; courses alone behaves like the first case. When neither box
        /// is checked, the defaults come back only if "by courses" is unchecked. Setting its
        /// Checked to false can raise its own handler, which turns variable time back on, so the
        /// EnableVariableTime(false) call has to come after it.
        /// </summary>
        private void SetDanishClubMatch()
        {
            if (checkBoxShowDanishClubMatch.Checked) {
                if (checkBoxShowDanishClubMatchCourses.Checked) {
                    checkBoxShowResultsByCourses.Checked = false;
                    checkBoxShowResultsByCourses.Enabled = false;
                    EnableVariableTime(false);
                    EnableFixedTime(true);
                } else {
                    checkBoxShowResultsByCourses.Checked = false;
                    checkBoxShowResultsByCourses.Enabled = false;
                    EnableVariableTime(false);
                    EnableFixedTime(false);
                }
                return;
            } 
            if (checkBoxShowDanishClubMatchCourses.Checked) {
                checkBoxShowResultsByCourses.Checked = false;
                checkBoxShowResultsByCourses.Enabled = false;
                EnableVariableTime(false);
                EnableFixedTime(true);
                return;
            }

            //Nothing Checked - back to normal
            if (!checkBoxShowResultsByCourses.Checked) {
                checkBoxShowResultsByCourses.Enabled = true;
                EnableVariableTime(true);
                EnableFixedTime(true);
            }
            return;
        }

        /// <summary>
        /// Also toggles the whole category list group, not just the fixed-time row.
        /// </summary>
        private void EnableFixedTime(bool enable)
        {
            radioButtonCategoryShowingTime.Enabled = enable;
            numericUpDownShowTime.Enabled = enable;
            labelSeconds.Enabled = enable;
            groupBoxEmpty2.Enabled = enable;      
        }

        /// <summary>
        /// Disabling forces the fixed-time radio button on, because its variable-time partner
        /// becomes unusable. It also relabels the list controls as course lists and clears the
        /// "categories with no results" box.
        /// </summary>
        private void EnableVariableTime(bool enable)
        {
            if (enable == true) {
                radioButtonCategoryShowingTime.Text = this.GetString("SHOW_CATEGORY_ALWAYS_FOR.Text");
                radioButtonShowCategories.Text = this.GetString("SHOW_ONLY_LISTED_CATEGORIES.Text");
                radioButtonDontShowCategories.Text = this.GetString("DONT_SHOW_LISTED_CATEGORIES.Text");
                labelListHint.Text = this.GetString("LIST_HERE_CATEGORIES.Text");             
            } else {
                radioButtonCategoryShowingTime.Checked = true;
                radioButtonCategoryShowingTime.Text = this.GetString("SHOW_COURSE_ALWAYS_FOR.Text");
                radioButtonShowCategories.Text = this.GetString("SHOW_ONLY_LISTED_COURSES.Text");
                radioButtonDontShowCategories.Text = this.GetString("DONT_SHOW_LISTED_COURSES.Text");
                labelListHint.Text = this.GetString("LIST_HERE_COURSES.Text");      
            }
            radioButtonCategoryShowTimeVariable.Enabled = enable;
            numericUpDownShowTimeMax.Enabled = enable;
            numericUpDownShowTimeMin.Enabled = enable;
            numericUpDownShowTimeVariable.Enabled = enable;
            labelMaximumTime.Enabled = enable;
            labelMinimumTime.Enabled = enable;
            labelSecondsPerCompetitor.Enabled = enable;
            checkBoxShowCategoriesWithNoResults.Enabled = enable;
            if (!enable) {
                checkBoxShowCategoriesWithNoResults.Checked = false;
            }
        }

        #region EventHandlers

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Settings are saved before DialogResult becomes OK, so a caller that sees OK can reload
        /// the settings and get the new values.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Set only around LoadSettings in the constructor.
        /// </summary>
        private bool loading;
        private void checkBoxShowResultsByCourses_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) {
                return;
            }
            SetShowByCourses();
        }

        private void checkBoxShowDanishClubMatch_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) {
                return;
            }
            SetDanishClubMatch();
        }

        private void checkBoxShowDanishClubMatchCourses_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) {
                return;
            }
            SetDanishClubMatch();
        }

        /// <summary>
        /// Runs after construction, when loading is false. SetDanishClubMatch runs second, so its
        /// club match rules override what SetShowByCourses set.
        /// </summary>
        private void ResultsBoardSettingsForm_Shown(object sender, EventArgs e)
        {
            SetShowByCourses();
            SetDanishClubMatch();
        }
        /// <summary>
        /// Looks the name up in the "Stringtable" table for the form's language code. With no
        /// handler it returns an empty string, so relabelled controls show blank text.
        /// </summary>
        public string GetString(string name)
        {
            if (langHandler == null) {
                return "";
            }
            return langHandler.GetLanguageString("Stringtable", name, this.langCode);
        }
        #endregion

       

    }
}
