/*
 * Shows persons from the competition database in a grid and lets staff add the selected person to
 * further competition days through a callback from the calling form. CreateForm is the only way to
 * build the form: it makes a language handler, runs the private constructor, stores the persons,
 * day count, callback and log, applies the language and picks the mode. The grid is filled on
 * Shown, and the add-to-day button hands the callback and database to the grid. Exceptions from
 * either step are caught here and written to the log when one is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DrameTra {
    public class FoundPersonsForm : Form {

        /// <summary>
        /// The person, the text before the first " ; " in their category cell, categories grouped
        /// by competition id, courses per category id and the last day number are passed in.
        /// Returning true makes the grid reload that person from the database and redraw the row.
        /// </summary>
        public delegate bool AddPersonToDays(Person p, string personsCategoryName, Dictionary<int, List<Category>> categories, Dictionary<int, List<Course>> catsCourses, int dayCount);
        private FoundPersonsGrid grid;
        private Person[] persons = null;
        private Category[] allCategories = null;
        private Course[] allCourses = null;
        private CompetitionDatabase db = null;
        /// <summary>
        /// Null when the form is built through the two-argument CreateForm.
        /// </summary>
        private AddPersonToDays addToDaysCallback = null;
        private ILogProvider log;

        /// <summary>
        /// Replaced in CreateForm by db.GetDayCount() and handed to the grid as the last day that
        /// CanAddToDays checks.
        /// </summary>
        private int dayCount = 1;

        private IContainer components = null;
        private Panel panelGrid;
        private Button buttonClose;
        private Button buttonAddToDay;
        private GroupBox groupBoxSearchParams;
        private Button buttonSearch;
        private Label labelCard;
        private Label labelName;
        private TextBox textBoxCard;
        private TextBox textBox1;

        #region form language handling

        private LanguageHandling.LanguageHandler _langHandler;
        private string _langCode;

        /// <summary>
        /// Creates a FoundPersonsForm in search mode.
        /// </summary>
        /// <param name="languageCode">The language to show this form in. (ISO 639-1)</param>
        /// <param name="db">The instance of the current ObriRio Database</param>
        /// <returns>The instance of DrameTra.FoundPersonsForm</returns>
        public static FoundPersonsForm CreateForm(String languageCode, CompetitionDatabase db) {
            return CreateForm(languageCode, db, null, null, null);
        }
        /// <summary>
        /// Creates a FoundPersonsForm. Without persons the form is shown in search mode, otherwise it lists the given persons.
        /// </summary>
        /// <param name="languageCode">The language to show this form in. (ISO 639-1)</param>
        /// <param name="db">The instance of the current ObriRio Database</param>
        /// <param name="persons">A number of persons that shall be inserted into the grid. </param>
        /// <param name="addToDaysCallback">A DrameTra.FoundPersonsForm.AddPersonToDays for the FoundPersonsForm to tell the calling form that the competitor should be added to some day(s).</param>
        /// <param name="log">The log provider, may be null.</param>
        /// <returns>The instance of DrameTra.FoundPersonsForm</returns>
        public static FoundPersonsForm CreateForm(String languageCode, CompetitionDatabase db, Person[] persons, AddPersonToDays addToDaysCallback, ILogProvider log) {
            // Strings are resolved with the executing assembly and the common_languagestrings.xml
            // file in the application start folder.
            LanguageHandling.LanguageHandler langHandler = new LanguageHandling.LanguageHandler("ObriRio",
                                                       System.Reflection.Assembly.GetExecutingAssembly(),
                                                       Application.StartupPath + "\\common_languagestrings.xml");

            // These fields are set only after the private constructor has returned, so the
            // constructor itself sees just the handler, language code and database.
            FoundPersonsForm SF = new FoundPersonsForm(langHandler, languageCode, db);
            SF._langCode = languageCode;
            SF._langHandler = langHandler;
            SF.persons = persons;
            SF.dayCount = db.GetDayCount();
            SF.addToDaysCallback = addToDaysCallback;
            SF.log = log;

            // SetMode runs after this, so in search mode its title is the last one assigned to
            // Text.
            langHandler.ChangeLanguage(SF, languageCode);

            // A null persons array means search mode: the search box is shown and the add-to-day
            // button is hidden.
            if (persons == null){
                SF.SetMode(true);
            }else{
                SF.SetMode(false);
            }
            return SF;
        }
        #endregion

        /// <summary>
        /// Categories and courses are read once here, and the grid later builds its lookup tables
        /// from them in ShowPersons.
        /// </summary>
        private FoundPersonsForm(LanguageHandling.LanguageHandler langHandler, String languageCode, CompetitionDatabase db) {
            InitializeComponent();
            this.grid = new DrameTra.FoundPersonsGrid(this.panelGrid, this, langHandler, "Stringtable", languageCode, this.log);
            this.db = db;
            this.allCategories = db.GetAllCategories();
            this.allCourses = db.GetAllCourses();
        }

        #region ObriRioControls.SearchForm.mode

        private void SetMode(bool searchMode) {
            if (searchMode) {
                this.Text = _langHandler.GetLanguageString("Stringtable", "SEARCH_COMPETITORS.Text", _langCode);
                this.groupBoxSearchParams.Visible = true;
                this.buttonAddToDay.Visible = false;
            }
        }
        #endregion

        private void buttonClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Any exception from the grid or the callback stops here; it is only recorded when a log
        /// provider was given.
        /// </summary>
        private void buttonAddToDay_Click(object sender, EventArgs e) {
            try {
                this.grid.ExecuteAddPersonIntoDay(this.addToDaysCallback, this.db);
            } catch (Exception err) {
                if (this.log != null) {
                    this.log.FireLog("FoundPersonsForm::buttonAddToDay_Click() " + err.Message);
                }
            }
        }

        /// <summary>
        /// Rows are added only once the form is on screen and only when a persons array was
        /// supplied.
        /// </summary>
        private void FoundPersonsForm_Shown(object sender, EventArgs e) {
            if (this.persons != null) {
                try {
                    this.grid.ShowPersons(this.persons, this.allCategories, this.allCourses, this.dayCount);
                } catch(Exception err) {
                    if (this.log != null) {
                        this.log.FireLog("FoundPersonsForm::FoundPersonsForm_Shown() " + err.Message);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FoundPersonsForm));
            this.panelGrid = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonAddToDay = new System.Windows.Forms.Button();
            this.groupBoxSearchParams = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBoxCard = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelCard = new System.Windows.Forms.Label();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.groupBoxSearchParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonAddToDay
            // 
            resources.ApplyResources(this.buttonAddToDay, "buttonAddToDay");
            this.buttonAddToDay.Name = "buttonAddToDay";
            this.buttonAddToDay.UseVisualStyleBackColor = true;
            this.buttonAddToDay.Click += new System.EventHandler(this.buttonAddToDay_Click);
            // 
            // groupBoxSearchParams
            // 
            this.groupBoxSearchParams.Controls.Add(this.buttonSearch);
            this.groupBoxSearchParams.Controls.Add(this.labelCard);
            this.groupBoxSearchParams.Controls.Add(this.labelName);
            this.groupBoxSearchParams.Controls.Add(this.textBoxCard);
            this.groupBoxSearchParams.Controls.Add(this.textBox1);
            resources.ApplyResources(this.groupBoxSearchParams, "groupBoxSearchParams");
            this.groupBoxSearchParams.Name = "groupBoxSearchParams";
            this.groupBoxSearchParams.TabStop = false;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // textBoxCard
            // 
            resources.ApplyResources(this.textBoxCard, "textBoxCard");
            this.textBoxCard.Name = "textBoxCard";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.MinimumSize = new System.Drawing.Size(200, 0);
            this.labelName.Name = "labelName";
            // 
            // labelCard
            // 
            resources.ApplyResources(this.labelCard, "labelCard");
            this.labelCard.Name = "labelCard";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            // 
            // FoundPersonsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxSearchParams);
            this.Controls.Add(this.buttonAddToDay);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.panelGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FoundPersonsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FoundPersonsForm_Shown);
            this.groupBoxSearchParams.ResumeLayout(false);
            this.groupBoxSearchParams.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
