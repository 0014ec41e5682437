/*
 * Builds a fixed dialog that either lists a given set of persons in a grid or, when no persons are
 * passed, shows search fields instead. CreateForm is the entry point: it loads language strings,
 * constructs the form (which reads every category and course from the database), stores the
 * persons, day count, callback and log in fields, then picks the mode. When the form is shown, the
 * grid is filled with the persons. The add button asks the grid to run the add, using the callback
 * and the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.DrameTra {
    public class FoundPersonsForm : Form {
        /// <summary>
        /// Stays 1 only until CreateForm overwrites it with the database's day count.
        /// </summary>
        private int dayCount = 1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager( typeof( FoundPersonsForm ) );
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

            resources.ApplyResources( this.panelGrid, "panelGrid" );
            this.panelGrid.Name = "panelGrid";

            resources.ApplyResources( this.buttonClose, "buttonClose" );
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler( this.buttonClose_Click );

            resources.ApplyResources( this.buttonAddToDay, "buttonAddToDay" );
            this.buttonAddToDay.Name = "buttonAddToDay";
            this.buttonAddToDay.UseVisualStyleBackColor = true;
            this.buttonAddToDay.Click += new System.EventHandler( this.buttonAddToDay_Click );

            this.groupBoxSearchParams.Controls.Add( this.buttonSearch );
            this.groupBoxSearchParams.Controls.Add( this.labelCard );
            this.groupBoxSearchParams.Controls.Add( this.labelName );
            this.groupBoxSearchParams.Controls.Add( this.textBoxCard );
            this.groupBoxSearchParams.Controls.Add( this.textBox1 );
            resources.ApplyResources( this.groupBoxSearchParams, "groupBoxSearchParams" );
            this.groupBoxSearchParams.Name = "groupBoxSearchParams";
            this.groupBoxSearchParams.TabStop = false;

            resources.ApplyResources( this.textBox1, "textBox1" );
            this.textBox1.Name = "textBox1";

            resources.ApplyResources( this.textBoxCard, "textBoxCard" );
            this.textBoxCard.Name = "textBoxCard";

            resources.ApplyResources( this.labelName, "labelName" );
            this.labelName.MinimumSize = new System.Drawing.Size( 200, 0 );
            this.labelName.Name = "labelName";

            resources.ApplyResources( this.labelCard, "labelCard" );
            this.labelCard.Name = "labelCard";

            resources.ApplyResources( this.buttonSearch, "buttonSearch" );
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;

            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.groupBoxSearchParams );
            this.Controls.Add( this.buttonAddToDay );
            this.Controls.Add( this.buttonClose );
            this.Controls.Add( this.panelGrid );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FoundPersonsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler( this.FoundPersonsForm_Shown );
            this.groupBoxSearchParams.ResumeLayout( false );
            this.groupBoxSearchParams.PerformLayout();
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Private, so forms are made only through CreateForm. Categories and courses are read once
        /// here and handed to the grid when the form is shown.
        /// </summary>
        private FoundPersonsForm( LanguageHandler langHandler, string languageCode, CompetitionDatabase db ) {
            InitializeComponent();
            grid = new FoundPersonsGrid( panelGrid, this, langHandler, "Stringtable", languageCode, log );
            this.db = db;
            allCategories = db.GetAllCategories();
            allCourses = db.GetAllCourses();
        }

        /// <summary>
        /// Passes null persons, callback and log, so a form made this way always opens in search
        /// mode.
        /// </summary>
        public static FoundPersonsForm CreateForm( string languageCode, CompetitionDatabase db ) {
            return CreateForm( languageCode, db, null, null, null );
        }

        public static FoundPersonsForm CreateForm( string languageCode, CompetitionDatabase db, Person[] persons, AddPersonToDays addToDaysCallback, ILogProvider log ) {
            LanguageHandler langHandler = new LanguageHandling.LanguageHandler( "ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + "\\common_languagestrings.xml" );
            FoundPersonsForm form = new FoundPersonsForm( langHandler, languageCode, db );
            form._langCode = languageCode;
            form._langHandler = langHandler;
            form.persons = persons;
            form.dayCount = db.GetDayCount();
            form.addToDaysCallback = addToDaysCallback;
            form.log = log;
            // SetMode runs after ChangeLanguage, so in search mode the title it writes is the last
            // value set on Text.
            langHandler.ChangeLanguage( form, languageCode );
            if ( persons == null )
                form.SetMode( true );
            else
                form.SetMode( false );
            return form;
        }

        /// <summary>
        /// Only true changes anything: a localized title, a visible search group and a hidden add
        /// button. With false, the layout stays as loaded from resources.
        /// </summary>
        private void SetMode( bool searchMode ) {
            if ( searchMode ) {
                this.Text = _langHandler.GetLanguageString( "Stringtable", "SEARCH_COMPETITORS.Text", _langCode );
                groupBoxSearchParams.Visible = true;
                buttonAddToDay.Visible = false;
            }
        }

        private void buttonClose_Click( object sender, EventArgs e ) {
            this.Close();
        }

        private void buttonAddToDay_Click( object sender, EventArgs e ) {
            try {
                grid.ExecuteAddPersonIntoDay( addToDaysCallback, db );
            } catch ( Exception ex ) {
                // With no log set, the exception is dropped silently and the dialog stays open.
                if ( log != null ) log.FireLog( "FoundPersonsForm::buttonAddToDay_Click() " + ex.Message );
            }
        }

        private void FoundPersonsForm_Shown( object sender, EventArgs e ) {
            // In search mode persons is null, so nothing is loaded into the grid here.
            if ( persons != null ) {
                try {
                    grid.ShowPersons( persons, allCategories, allCourses, dayCount );
                } catch ( Exception ex ) {
                    if ( log != null ) log.FireLog( "FoundPersonsForm::FoundPersonsForm_Shown() " + ex.Message );
                }
            }
        }

        public delegate bool AddPersonToDays( Person p, string personsCategoryName, Dictionary<int, List<Category>> categories, Dictionary<int, List<Course>> catsCourses, int dayCount );

        private System.ComponentModel.IContainer components;
        private Panel panelGrid;
        private Button buttonClose;
        private Button buttonAddToDay;

        private GroupBox groupBoxSearchParams;
        private TextBox textBox1;
        private TextBox textBoxCard;
        private Label labelCard;
        private Label labelName;
        private Button buttonSearch;

        private FoundPersonsGrid grid;

        private Person[] persons;
        private Category[] allCategories;
        private Course[] allCourses;
        private CompetitionDatabase db;

        /// <summary>
        /// Both stay null when the form comes from the two-argument CreateForm.
        /// </summary>
        AddPersonToDays addToDaysCallback;
        ILogProvider log;

        private LanguageHandler _langHandler;
        private string _langCode;
    }
}
