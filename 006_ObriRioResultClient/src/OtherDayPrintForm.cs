/*
 * Runs a modal dialog for printing results of an earlier competition day: the user picks a day, a
 * print object, a print method and a set of categories. Choices cascade through
 * SelectedIndexChanged events. The constructor fills the print list, and its default selection
 * loads the matching methods. The Shown event fills the day list, and its default selection loads
 * that day's categories. Only a valid Print click copies the choices into the public properties
 * and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using System.IO;
using ObriRio.LanguageHandling;
using Day = ObriRio.DataAccessLayer.Day;
using ObriRio.SettingsHandler;
namespace ObriRio.ResultClient
{
    public partial class OtherDayPrintForm : Form
    {
        #region -Members -
        /// <summary>
        /// Categories grouped by competition day number; LoadCategories looks them up with the
        /// selected Day's CompetitionDay.
        /// </summary>
        Dictionary<int, List<Category>> allCategories;
        List<PrintObject> supportedPrintObjects;
        ILanguageProvider language;
        ILogProvider log;
        /// <summary>
        /// Filled only by buttonPrint_Click; callers should read these properties only after
        /// ShowDialog returns OK.
        /// </summary>
        public List<Category> SelectedCategories { get; private set; }
        public Day SelectedDay { get; private set; }
        public PrintObject SelectedPrintObject { get; private set; }
        public PrintMethod SelectedPrintMethod { get; private set; }
        #endregion
        #region -Initialization-
        public OtherDayPrintForm(Dictionary<int, List<Category>> allCategories, List<PrintObject> supportedPrintObjects, ILanguageProvider language, ILogProvider log)
        {
            this.InitializeComponent();
            // Cancel is the default result, so closing through Cancel, the title bar or a failed
            // load reports Cancel; only buttonPrint_Click switches it to OK.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            // Initial
            this.allCategories = allCategories;
            this.supportedPrintObjects = supportedPrintObjects;
            this.language = language;
            this.log = log;
            SelectedCategories = new List<Category>();
            // Must come after language is assigned: selecting the first print object raises
            // comboBoxPrint_SelectedIndexChanged, and LoadMethods calls language.GetString.
            LoadPrints();
        }
        #endregion

        #region -Private Methods-
        private void Log(string message)
        {
            // A null log silently drops messages; every handler routes its exceptions here instead
            // of rethrowing.
            if (this.log != null)
                log.FireLog("OtherDayPrintForm::" + message);
        }
        #endregion

        #region -Control Events-
        private void buttonSelectUnselect_Click(object sender, EventArgs e)
        {
            try
            {
                // don't do anything if no categories exists
                if (this.checkedListBoxCategories.Items.Count <= 0)
                    return;

                // No selected categories - select all.. else inverse select
                bool selectAll = true;
                // Acts as a toggle: if any item is checked, all are unchecked; only when none are
                // checked are all checked. For example, 2 of 5 checked gives 0 of 5.
                if (this.checkedListBoxCategories.CheckedItems != null && this.checkedListBoxCategories.CheckedItems.Count > 0)
                    selectAll = false;
                
                for (int i = 0; i < this.checkedListBoxCategories.Items.Count; i++)
                {
                    this.checkedListBoxCategories.SetItemChecked(i, selectAll);
                }
            }
            catch (Exception ex)
            {Log("buttonSelectUnselect_Click() " + ex.Message);}
        }
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Clear any previous.. just in case :-)
                SelectedCategories.Clear();
                // don't do anything if no categories exists
                if (this.checkedListBoxCategories.Items.Count <= 0)
                    return;

                // No selected categories ? 
                if (this.checkedListBoxCategories.CheckedItems == null || this.checkedListBoxCategories.CheckedItems.Count < 1 ||
                    comboBoxDay.SelectedItem == null || comboBoxPrint.SelectedItem == null || this.comboBoxMethod.SelectedItem == null)
                    return;

                // Store selected items 
                for (int i = 0; i < this.checkedListBoxCategories.Items.Count; i++)
                {
                    // Reached only when at least one category is checked and all three combo boxes
                    // have a selection; otherwise the dialog stays open with an empty
                    // SelectedCategories, because it was cleared above.
                    if (this.checkedListBoxCategories.GetItemChecked(i))
                        SelectedCategories.Add(this.checkedListBoxCategories.Items[i] as Category);
                }
                SelectedPrintObject = comboBoxPrint.SelectedItem as PrintObject;
                SelectedDay = comboBoxDay.SelectedItem as Day;
                this.SelectedPrintMethod = this.comboBoxMethod.SelectedItem as PrintMethod;

                // Setting OK before Close makes ShowDialog return OK to the caller.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {Log("buttonPrint_Click() " + ex.Message);}
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void comboBoxDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every day change rebuilds the category list, so checks made for the previous day are
            // lost.
            LoadCategories();
        }
        #endregion

        #region -Load Values-
        private void LoadDays()
        {
            // Load available days
            comboBoxDay.Items.Clear();
            // Offers days 1 up to the day before the current competition day. For example, current
            // day 4 gives days 1, 2 and 3; current day 1 gives an empty list and no categories.
            for (int d = 1; d < Database.CurrentCompetitionDay.CompetitionDay; d++)
            {
                // Show only comp days - not approval day
                Day day = Day.CreateDay(d, d, this.language);
                comboBoxDay.Items.Add(day);
            }
            if (comboBoxDay.Items.Count > 0)
            {
                // Selecting the first day raises comboBoxDay_SelectedIndexChanged, which loads
                // that day's categories.
                comboBoxDay.SelectedIndex = 0;
            }
        }
        private void LoadPrints()
        {
            try
            {
                this.comboBoxPrint.Items.Clear();
                foreach (PrintObject printObject in this.supportedPrintObjects)
                {
                    this.comboBoxPrint.Items.Add(printObject);
                }
                if (this.comboBoxPrint.Items.Count > 0)
                {
                    // Selecting the first print object raises comboBoxPrint_SelectedIndexChanged,
                    // which fills the method list.
                    this.comboBoxPrint.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            { Log("LoadPrints() " + ex.Message); }
        }
        private void LoadCategories()
        {
            try
            {
                // Cleared before the checks, so a missing selection or a day with no entry in
                // allCategories leaves the list empty.
                this.checkedListBoxCategories.Items.Clear();
                if (this.comboBoxDay.SelectedItem == null)
                    return;
                Day day = this.comboBoxDay.SelectedItem as Day;
                if (!this.allCategories.ContainsKey(day.CompetitionDay))
                    return;
                List<Category> categories = this.allCategories[day.CompetitionDay];
                int index;
                foreach (Category category in categories)
                {
                    index = this.checkedListBoxCategories.Items.Add(category);
                    // Each category of the day starts checked, so Print works without further
                    // selection.
                    this.checkedListBoxCategories.SetItemChecked(index, true);
                }
            }
            catch (Exception ex)
            { Log("LoadCategories() " + ex.Message); }
        }
        #endregion

        private void OtherDayPrintForm_Shown(object sender, EventArgs e)
        {
            try 
            {
                // Days load on Shown rather than in the constructor; if loading throws, the form
                // logs the error and closes with the default Cancel result.
                LoadDays();
            }
            catch (Exception ex)
            {
                Log("OtherDayPrintForm_Shown() " + ex.Message);
                this.Close();
            }
        }

        private void comboBoxPrint_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadMethods();
        }
        private void LoadMethods()
        {
            try
            {
                this.comboBoxMethod.Items.Clear();
                if (this.comboBoxPrint.SelectedItem == null)
                    return;

                PrintObject pObject = this.comboBoxPrint.SelectedItem as PrintObject;
                // Methods are added in the fixed order Printer, Preview, HTML, File, and only
                // those the print object supports. Labels come from the language resources.
                if (pObject.SupportsPrintType(PrintTypeOptions.Printer))
                    this.comboBoxMethod.Items.Add(new PrintMethod(PrintTypeOptions.Printer, language.GetString("rc_radioButtonManualPrintPrinter.Text")));

                if (pObject.SupportsPrintType(PrintTypeOptions.Preview))
                    this.comboBoxMethod.Items.Add(new PrintMethod(PrintTypeOptions.Preview, language.GetString("rc_radioButtonManualPrintPreview.Text")));

                if (pObject.SupportsPrintType(PrintTypeOptions.HTML))
                    this.comboBoxMethod.Items.Add(new PrintMethod(PrintTypeOptions.HTML, language.GetString("rc_radioButtonManualPrintHtml.Text")));

                if (pObject.SupportsPrintType(PrintTypeOptions.File))
                    this.comboBoxMethod.Items.Add(new PrintMethod(PrintTypeOptions.File, language.GetString("rc_radioButtonManualPrintFile.Text")));

                // If the print object supports none of the four types, no method is selected and
                // buttonPrint_Click will refuse to close.
                if (this.comboBoxMethod.Items.Count > 0)
                {
                    this.comboBoxMethod.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            { Log("LoadMethods() " + ex.Message); }
        }
    }
}
