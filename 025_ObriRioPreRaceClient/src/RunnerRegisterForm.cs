/*
 * A dialog for maintaining the local runner register database: it imports registers through
 * plugins, searches and edits persons and clubs in two grids, and exports the register to a file.
 * Each query opens a new RunnerRegisterDatabase on the same file in the startup folder, so every
 * part of the form sees the current file, including after it is replaced by "clear register".
 * Imports and exports can report back from other threads. Those callbacks are marshalled onto the
 * form's thread with Invoke before any control is touched. The form's Load handler fills the
 * plugin list, the imported-register list and the export methods, in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using System.IO;
namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Implements ImportObserver so the import handler can call RegisterImported on this form when
    /// a plugin finishes, which refreshes the list of imported registers.
    /// </summary>
    public class RunnerRegisterForm : Form, ImportObserver
    {
        /// <summary>
        /// Delegate whose signature matches LoadImportedRegisters, so that method can re-invoke
        /// itself on the UI thread through Control.Invoke.
        /// </summary>
        public delegate void DoLoadImportedRegisters();

        /// <summary>
        /// Created in the constructor with the same language handler and code as the form; it lists
        /// the import plugins and starts the one chosen in the combo box.
        /// </summary>
        private RunnerRegisterImportHandler importHandler;
        private LanguageHandler langHandler;
        /// <summary>
        /// Language code passed to every string lookup and to both grids, so they use the same
        /// language as the form.
        /// </summary>
        private string languageCode;
        private ObriRio.PreRaceClient.Grids.RunnerRegisterClubsGrid gridClubs;
        private ObriRio.PreRaceClient.Grids.RunnerRegisterPersonsGrid gridPersons;
        /// <summary>
        /// Set by buttonExport_Click before the export thread starts and then used by
        /// onRunnersWritingProgress to show progress, close the dialog and report errors, so both
        /// methods share this one instance.
        /// </summary>
        private LoadingForm loadingForm;
        /// <summary>
        /// Starts as true but is always overwritten by the constructor argument; while true, the
        /// export button only shows a message.
        /// </summary>
        private bool demoVersion = true;

        private System.ComponentModel.IContainer components;
        private Panel panelGrid;
        private GroupBox groupBoxSearch;
        private TextBox textBoxName;
        private GroupBox groupBoxImport;
        private Button buttonImport;
        private Label labelRegister;
        private ComboBox comboBoxRegisterToImport;
        private Label labelLicenseNo;
        private Button buttonSearch;
        private TextBox textBoxLicenseNo;
        private TextBox textBoxCardNo;
        private Label labelClub;
        private Button buttonExit;
        private Button buttonClearRegister;
        private TabControl tabControlMain;
        private TabPage tabPageImportExport;
        private TabPage tabPagePersons;
        private TabPage tabPageClubs;
        private TextBox textBoxImportedRegisters;
        private Label labelImportedRegisters;
        private PictureBox pictureBoxHelp;
        private GroupBox groupBoxPersons;
        private Label labelCardno;
        private Label labelName;
        private Label labelArea;
        private Button buttonAddPerson;
        private Button buttonRemovePersons;
        private TextBox textBoxArea;
        private TextBox textBoxClub;
        private GroupBox groupBoxClubsGrid;
        private Panel panelClubsGrid;
        private GroupBox groupBoxClubs;
        private Button buttonAddClub;
        private Button buttonRemoveClubs;
        private TextBox textBoxClubClub;
        private Label labelClubClub;
        private Label labelClubCountry;
        private TextBox textBoxClubArea;
        private Label labelClubArea;
        private TextBox textBoxClubCountry;
        private Button buttonClubSearch;
        private Label labelClubsCount;
        private Label labelPersonsCount;
        private GroupBox groupBoxExport;
        private ComboBox comboBoxMethod;
        private Label labelMethod;
        private Button buttonBrowse;
        private Label labelFile;
        private TextBox textBoxExportFile;
        private Button buttonExport;

        /// <summary>
        /// Konstruktøren
        /// </summary>
        public RunnerRegisterForm(LanguageHandler langHandler, string languageCode, bool demoVersion)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;

            // The handler gets the language settings before InitializeComponent runs, so the
            // plugin names are ready when the Load event fills the combo box.
            importHandler = new RunnerRegisterImportHandler(langHandler, languageCode);

            this.demoVersion = demoVersion;

            // Designer setup must run first: the grid constructors below need panelGrid,
            // panelClubsGrid and their group boxes to exist already.
            InitializeComponent();

            CenterToParent();

            //Init grid
            gridPersons = new ObriRio.PreRaceClient.Grids.RunnerRegisterPersonsGrid(panelGrid, groupBoxPersons, GetRunnerRegisterPath(), langHandler, "Stringtable", this.languageCode);
            // Both grids point at the same database file as the rest of the form, so edits made in
            // a grid show up in the counts and searches here.
            gridClubs = new ObriRio.PreRaceClient.Grids.RunnerRegisterClubsGrid(panelClubsGrid, groupBoxClubsGrid, GetRunnerRegisterPath(), langHandler, "Stringtable", this.languageCode);
        }



        private void RunnerRegisterForm_Load(object sender, EventArgs e)
        {
            //Load alle importscripts
            LoadRunnerRegisterPlugins();

            //Load importerede stævnelicenser
            LoadImportedRegisters();

            LoadExportMethods();
        }



        #region ImportObserver Members

        /// <summary>
        /// Kaldes af RunnerRegisterImportHandleren. Det er observerhendelsen for
        /// RunnerRegisterPluginerne.
        /// </summary>
        public void RegisterImported()
        {
            // May be called from the plugin's thread; LoadImportedRegisters handles the switch to
            // the UI thread itself.
            LoadImportedRegisters();
        }

        #endregion


        #region eventhandlers

        /// <summary>
        /// Eventhandler for knappen til at importere et nyt stævne i programmet
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            //Hvis brugeren har valgt et plugin (importformat) fra ComboBoxen
            //så importeres stævnelicensen
            if (comboBoxRegisterToImport.Text.Equals("") == false)
            {
                // Passes this form as the observer, so the plugin calls RegisterImported when it
                // is done. An empty selection, which happens when no plugin was found, starts
                // nothing.
                importHandler.startPlugin(comboBoxRegisterToImport.Text, this);
            }
        }
        #endregion

        #region eventhandler methods
        /// <summary>
        /// Hvert plugin til import af løberdatabase vises i en combobox
        /// </summary>
        private void LoadRunnerRegisterPlugins()
        {
            string[] names;

            // getRegisterNames reports success through its return value; on false, names is
            // ignored and the combo box stays empty.
            if (importHandler.getRegisterNames(out names))
            {
                comboBoxRegisterToImport.Items.AddRange(names);
            }

            // Selects the first plugin so Import works without the user picking one; with no
            // plugins, the index stays unset and the text stays empty.
            if (comboBoxRegisterToImport.Items.Count > 0)
            {
                comboBoxRegisterToImport.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Henter de registre som er importeret til systemet, 
        /// og viser disse i tekstboksen.
        /// </summary>
        public void LoadImportedRegisters()
        {
            // Called from the Load handler on the UI thread and through RegisterImported possibly
            // from another thread. In the second case the call is re-run on the form's thread with
            // Invoke (which blocks until it finishes), and this call returns at once.
            if (this.InvokeRequired)
            {
                this.Invoke(new DoLoadImportedRegisters(LoadImportedRegisters));
                return;
            }

            try
            {
                // Cleared before the database is read, so if opening or reading throws, the empty
                // catch leaves an empty list rather than stale entries.
                textBoxImportedRegisters.Text = "";
                RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                RunnerRegisterPluginInfo[] pluginInfos = database.GetPluginInfos();
                // A null or empty result leaves the text box empty; each plugin that has imported
                // data adds one line.
                if (pluginInfos != null && pluginInfos.Length > 0)
                {
                    foreach (RunnerRegisterPluginInfo info in pluginInfos)
                    {
                        // One line per imported register, e.g. a plugin named "X" modified on a
                        // given day shows as "X (short date)" followed by a line break.
                        textBoxImportedRegisters.Text += info.Name + " (" + info.ModifyDate.ToShortDateString() + ")" + Utilities.NewLine();
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Lokation af 'runnerregister_Client' database.
        /// </summary>
        /// <returns></returns>
        private string GetRunnerRegisterPath()
        {
            // The working register database sits next to the executable; every search, count,
            // import list and export opens this same file.
            return System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "RUNNERREGISTER.EDB";
        }
        private string GetString(string name)
        {
            // All user-facing text comes from the "Stringtable" table in the form's language; keys
            // end in ".Text".
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }
        #endregion




        private void buttonClearRegister_Click(object sender, EventArgs e)
        {
            //Throw warning to user
            if (Utilities.MessageBox(GetString("RUNNERREGISTER_PREVIOUS_REGISTER_EMPTY_QUESTION.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //Close all database connections
                try
                {
                    // Firebird keeps pooled connections open, which can hold the database file;
                    // releasing every pool before the copy lets File.Copy overwrite it. A failure
                    // here is ignored and the copy is still tried.
                    FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
                }
                catch
                {
                }

                //Copy file
                try
                {
                    // Replaces the working database with the base copy from the BaseDatabases
                    // folder (overwrite is true), which empties the register. The UI is only reset
                    // if the copy succeeds; if it throws, nothing below runs and no message is
                    // shown.
                    File.Copy(Application.StartupPath + @"\BaseDatabases\RUNNERREGISTER.EDB", Application.StartupPath + @"\RUNNERREGISTER.EDB", true);
                    textBoxImportedRegisters.Text = "";
                    Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Asterisk);

                    //Refresh grids
                    gridClubs.ClearGrid();
                    gridPersons.ClearGrid();
                    CalculateClubs();
                    CalculatePersons();

                }
                catch { }
            }
        }


        private void buttonExit_Click(object sender, EventArgs e)
        {
            base.Dispose();
            this.Close();
        }

        private void pictureBoxHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the help topic for this dialog in the help file for the current language;
                // failures are only traced, and the user sees nothing.
                Help.ShowHelp(this, Utilities.HelpPath(languageCode), @"source/prerace_client/tools/using_license_database.htm");
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Builds one SQL query from the first filled search box, in this order of priority: name,
        /// card number, licence number, then club or area. The key-down handlers clear the other
        /// boxes, so usually only one is filled. Any exception is swallowed, but the finally block
        /// still updates the persons count and restores the cursor.
        /// </summary>
        private void DoPersonSearch()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Stays empty when a number box holds text that does not parse, which skips the
                // query at the end and leaves the grid as it was.
                string sql = "";
                //SØG EFTER PERSON DERES NAVN
                if (textBoxName.Text != "" && textBoxName.Text.Length > 1)
                {
                    // A name needs at least two characters (checked before trimming). It is
                    // lower-cased and matched anywhere in FULLNAME, e.g. "an" finds every name
                    // containing "an".
                    sql = "SELECT * FROM PERSON WHERE LOWER(FULLNAME) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxName.Text.Trim().ToLower()) + "%' ORDER BY SURNAME, FIRSTNAME";
                }
                    //ELLER EFTER PERSON DERES CARDNO
                else if (textBoxCardNo.Text != "")
                {
                    long cardNo;
                    // TryParse keeps the number search to whole numbers; for text such as "12a",
                    // no query is built.
                    if (long.TryParse(textBoxCardNo.Text.Trim(), out cardNo))
                    {
                        sql = "SELECT * FROM PERSON WHERE CARDNO = " + cardNo.ToString() + " ORDER BY SURNAME, FIRSTNAME";
                    }
                }
                //ELLER EFTER PERSON DERES LICENSENO
                else if (textBoxLicenseNo.Text != "")
                {
                    long licenseNo;
                    if (long.TryParse(textBoxLicenseNo.Text.Trim(), out licenseNo))
                    {
                        sql = "SELECT * FROM PERSON WHERE LICENSENO = " + licenseNo.ToString() + " ORDER BY SURNAME, FIRSTNAME";
                    }
                }
                //ELLER EFTER PERSONER I EN KLUB
                else if ((textBoxClub.Text != "" && textBoxClub.Text.Length > 1) ||
                         (textBoxArea.Text != "" && textBoxArea.Text.Length > 1))
                {
                    // The club box wins over the area box when both are filled. Either text is
                    // matched against clubs first, and the matching club ids then select the
                    // persons.
                    if (textBoxClub.Text != "")
                    {
                        sql = "SELECT * FROM CLUB WHERE LOWER(ACRONYM) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClub.Text.Trim().ToLower()) + "%' OR LOWER(FULLNAME) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClub.Text.Trim().ToLower()) + "%' ORDER BY ACRONYM, FULLNAME"; ;
                    }
                    else
                    {
                        sql = "SELECT * FROM CLUB WHERE LOWER(AREA) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxArea.Text.Trim().ToLower()) + "%' ORDER BY ACRONYM, FULLNAME"; ;
                    }

                    RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                    RunnerRegisterClub[] clubs = database.GetClubsBySql(sql);
                    if (clubs != null)
                    {
                        // More than 30 matching clubs shows a too-many-results message instead of
                        // building the person query.
                        if (clubs.Length > 30)
                        {
                            Cursor = Cursors.Default;
                            Utilities.OkMessageBox(GetString("TOO_MANY_RESULTS.Text"), MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            // Joins the club ids into a comma-separated list, e.g. clubs 4, 9 and
                            // 12 give "4,9,12" for the IN clause below.
                            string sqlInClause = "";

                            foreach (RunnerRegisterClub club in clubs)
                            {
                                if (sqlInClause != "")
                                {
                                    sqlInClause += ",";
                                }
                                sqlInClause += club.Id.ToString();
                            }

                            sql = "SELECT * FROM PERSON WHERE CLUBID IN (" + sqlInClause + ") ORDER BY SURNAME, FIRSTNAME";
                        }
                    }
                }
                else
                {
                    // With no usable search text, the grid is emptied; the return still passes
                    // through finally, so the count label is updated.
                    gridPersons.ClearGrid();

                    return;
                }


                if (sql != "")
                {
                    RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                    RunnerRegisterPerson[] persons = database.GetPersonsBySql(sql);
                    if (persons != null)
                    {
                        // Person results are capped at 500: a larger result shows a message and
                        // leaves the grid as it was; otherwise the grid is replaced with the
                        // matches.
                        if (persons.Length > 500)
                        {
                            Cursor = Cursors.Default;
                            Utilities.OkMessageBox(GetString("TOO_MANY_RESULTS.Text"), MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            gridPersons.ShowPersons(persons);
                        }
                    }
                    else
                    {
                        gridPersons.ClearGrid();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every exit path, including the early return and swallowed errors, so the
                // count label and cursor are always reset.
                CalculatePersons();
                Cursor = Cursors.Default;
            }
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            DoPersonSearch();
        }

        private void buttonAddPerson_Click(object sender, EventArgs e)
        {
            gridPersons.AddNewPerson();
        }

        private void buttonRemovePersons_Click(object sender, EventArgs e)
        {
            if (Utilities.MessageBox(GetString("CONFIRM_RUNNERREGISTER_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            gridPersons.RemoveSelectedPersons();
        }

        private void textBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key pressed in this box clears the other four search boxes, so DoPersonSearch's
            // priority order sees only this box. The same pattern is repeated in the other search
            // boxes' handlers.
            textBoxCardNo.Text = "";
            textBoxLicenseNo.Text = "";
            textBoxClub.Text = "";
            textBoxArea.Text = "";

            // Return starts the search, and focus is put back on this box so the user can refine
            // the text and search again.
            if (e.KeyCode == Keys.Return)
            {
                DoPersonSearch();
                textBoxName.Focus();
            }
        }

        private void textBoxCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxName.Text = "";
            textBoxLicenseNo.Text = "";
            textBoxClub.Text = "";
            textBoxArea.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoPersonSearch();
                textBoxCardNo.Focus();
            }
        }

        private void textBoxLicenseNo_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxCardNo.Text = "";
            textBoxName.Text = "";
            textBoxClub.Text = "";
            textBoxArea.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoPersonSearch();
                textBoxLicenseNo.Focus();
            }
        }

        private void textBoxClub_KeyDown_1(object sender, KeyEventArgs e)
        {
            textBoxCardNo.Text = "";
            textBoxLicenseNo.Text = "";
            textBoxName.Text = "";
            textBoxArea.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoPersonSearch();
                textBoxClub.Focus();
            }
        }

        private void textBoxArea_KeyDown_1(object sender, KeyEventArgs e)
        {
            textBoxCardNo.Text = "";
            textBoxLicenseNo.Text = "";
            textBoxClub.Text = "";
            textBoxName.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoPersonSearch();
                textBoxArea.Focus();
            }
        }

        private void textBoxCardNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both number boxes filter key presses through the same utility; the parse in
            // DoPersonSearch still checks the text before it is used.
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxLicenseNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Beregn label for personer
        /// </summary>
        public void CalculatePersons()
        {
            try
            {
                RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                int personsCount = database.GetPersonsCount();
                // Shows "shown / total": the grid's row count minus one, then the total in the
                // database. For example, 11 grid rows and 250 persons give "10 / 250". If the
                // database cannot be read, the label is blanked.
                labelPersonsCount.Text = (gridPersons.Rows.Count - 1).ToString() + " / " + personsCount.ToString();
            }
            catch
            {
                labelPersonsCount.Text = "";
            }
        }

        private void textBoxClubClub_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing in one club search box clears the other two, so DoClubSearch uses only this
            // one.
            textBoxClubArea.Text = "";
            textBoxClubCountry.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoClubSearch();
                textBoxClubClub.Focus();
            }
        }

        private void textBoxClubArea_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxClubClub.Text = "";
            textBoxClubCountry.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoClubSearch();
                textBoxClubArea.Focus();
            }
        }

        private void textBoxClubCountry_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxClubArea.Text = "";
            textBoxClubClub.Text = "";

            if (e.KeyCode == Keys.Return)
            {
                DoClubSearch();
                textBoxClubCountry.Focus();
            }
        }

        private void buttonClubSearch_Click(object sender, EventArgs e)
        {
            DoClubSearch();
        }

        private void buttonAddClub_Click(object sender, EventArgs e)
        {
            gridClubs.AddNewClub();
        }

        private void buttonRemoveClubs_Click(object sender, EventArgs e)
        {
            // Removal only goes ahead after the user confirms; No returns without touching the
            // grid.
            if (Utilities.MessageBox(GetString("CONFIRM_RUNNERREGISTER_REMOVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            gridClubs.RemoveSelectedClubs();
        }

        /// <summary>
        /// Club search follows the same pattern as DoPersonSearch, with priority name/acronym, then
        /// area, then country. Each text needs at least two characters and is matched anywhere,
        /// ignoring case.
        /// </summary>
        private void DoClubSearch()
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                string sql = "";
                //SØG EFTER KLUBBENS NAVN
                if (textBoxClubClub.Text != "" && textBoxClubClub.Text.Length > 1)
                {
                    // The same lower-cased, trimmed text is tested against both the acronym and
                    // the full name, so a match on either includes the club.
                    sql = "SELECT * FROM CLUB WHERE LOWER(ACRONYM) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClubClub.Text.Trim().ToLower()) + "%' OR LOWER(FULLNAME) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClubClub.Text.Trim().ToLower()) + "%' ORDER BY ACRONYM, FULLNAME";
                }
                //ELLER EFTER KLUBBENS OMRÅDE
                else if (textBoxClubArea.Text != "" && textBoxClubArea.Text.Length > 1)
                {
                    sql = "SELECT * FROM CLUB WHERE LOWER(AREA) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClubArea.Text.Trim().ToLower()) + "%' ORDER BY ACRONYM, FULLNAME";
                }
                //ELLER EFTER KLUBBENS LAND
                else if (textBoxClubCountry.Text != "" && textBoxClubCountry.Text.Length > 1)
                {
                    sql = "SELECT * FROM CLUB WHERE LOWER(COUNTRY) LIKE '%" + ObriRio.UtilityClasses.Utilities.FormatDatabaseString(textBoxClubCountry.Text.Trim().ToLower()) + "%' ORDER BY ACRONYM, FULLNAME";
                }
                else
                {
                    // With every box empty or too short, the grid is emptied and the club count is
                    // refreshed in finally.
                    gridClubs.ClearGrid();
                    return;
                }


                if (sql != "")
                {
                    RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                    RunnerRegisterClub[] clubs = database.GetClubsBySql(sql);
                    if (clubs != null)
                    {
                        // Club results are capped at 500; a larger result leaves the grid
                        // unchanged and shows a message.
                        if (clubs.Length > 500)
                        {
                            Cursor = Cursors.Default;
                            Utilities.OkMessageBox(GetString("TOO_MANY_RESULTS.Text"), MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            gridClubs.ShowClubs(clubs);
                        }
                    }
                    else
                    {
                        gridClubs.ClearGrid();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                CalculateClubs();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Beregn label for klubber
        /// </summary>
        public void CalculateClubs()
        {
            try
            {
                RunnerRegisterDatabase database = new RunnerRegisterDatabase(GetRunnerRegisterPath());
                int personsCount = database.GetClubsCount();
                // Same "shown / total" format as CalculatePersons, using the club grid's row count
                // minus one and the club total from the database.
                labelClubsCount.Text = (gridClubs.Rows.Count - 1).ToString() + " / " + personsCount.ToString();
            }
            catch
            {
                labelClubsCount.Text = "";
            }
        }

        private void tabControlMain_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            // Before leaving a grid tab, rows left blank are removed from that grid.
            if (e.TabPage == tabPagePersons)
            {
                this.gridPersons.RemoveEmptyRows();
            }
            else if (e.TabPage == tabPageClubs)
            {
                this.gridClubs.RemoveEmptyRows();
            }
        }

        private void tabControlMain_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == tabPageClubs)
            {
                CalculateClubs();
            }
            else if (e.TabPage == tabPagePersons)
            {
                // On entering the persons tab, the grid reloads its club data, which may have
                // changed on the clubs tab, and starts empty until a new search.
                this.gridPersons.LoadClubs();
                this.gridPersons.ClearGrid();
                CalculatePersons();
            }
        }

        private void LoadExportMethods()
        {
            // CSV is the only export method; its localized text is also the value compared in
            // buttonExport_Click.
            comboBoxMethod.Items.Clear();
            comboBoxMethod.Items.Add(GetString("CSV_METHOD.Text"));
            comboBoxMethod.SelectedIndex = 0;
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Nothing happens without a selected method; the demo check comes next and blocks the
            // export before any file is touched.
            if (comboBoxMethod.SelectedIndex < 0)
            {
                return;
            }

            if (demoVersion)
            {
                Utilities.OkMessageBox(GetString("UNAVAILABLE_IN_DEMO_VERSION.Text"), MessageBoxIcon.Asterisk);
                return;
            }

            // The method is identified by comparing its displayed text with the same localized
            // string used to fill the combo box.
            if (comboBoxMethod.Items[comboBoxMethod.SelectedIndex].ToString() == GetString("CSV_METHOD.Text"))
            {
                try
                {
                    // An empty or blank file path returns quietly, before the progress dialog is
                    // created.
                    if (textBoxExportFile.Text.Trim() == "")
                    {
                        return;
                    }

                    // The progress dialog starts as a marquee while the register is read;
                    // onRunnersWritingProgress later switches it to a counted bar.
                    loadingForm = new LoadingForm();
                    loadingForm.setCaption(GetString("READING_RUNNER_REGISTER.Text"));
                    loadingForm.setMarquee();
                    loadingForm.setStep(1);

                    //Set the loadingform in the middle of the current application
                    int formCenter_x = this.Location.X + Convert.ToInt32(this.Size.Width / 2d);
                    // Centres the dialog over this form. For example, a form at (100, 50) sized
                    // 600×400 has its centre at (400, 250); a 200×100 dialog is then placed at
                    // (300, 200).
                    int formCenter_y = this.Location.Y + Convert.ToInt32(this.Size.Height / 2d);
                    int x = formCenter_x - Convert.ToInt32(loadingForm.Size.Width / 2d);
                    int y = formCenter_y - Convert.ToInt32(loadingForm.Size.Height / 2d);

                    loadingForm.Location = new System.Drawing.Point(x, y);

                    // The reader writes to the chosen file from this form's database and reports
                    // through onRunnersWritingProgress. The localized words for male and female
                    // are passed in for the output.
                    CompetitorsReader reader = new CompetitorsReader(textBoxExportFile.Text, new ReadingProgress(onRunnersWritingProgress), new RunnerRegisterDatabase(GetRunnerRegisterPath()), GetString("MALE.Text"), GetString("FEMALE.Text"));

                    // The export runs on a background thread, so the form stays responsive and the
                    // thread does not keep the process alive after the application exits.
                    System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(reader.WriteRunnerRegisterCompetitors));
                    thread.IsBackground = true;

                    // The dialog is assigned and shown before the thread starts, so the first
                    // progress callback always finds loadingForm set.
                    loadingForm.Show();
                    thread.Start();
                }
                catch (Exception ex)
                {
                    if (loadingForm != null)
                    {
                        loadingForm.Close();
                    }
                    // Only errors raised while setting up the export are caught here; errors on
                    // the export thread arrive through the callback instead.
                    Utilities.OkMessageBox(GetString("ERROR.Text") + Utilities.NewLine() + ex.Message, MessageBoxIcon.Error);
                }
            }
        }

        private void onRunnersWritingProgress(Exception E, ReadingEventArgs e)
        {
            // Called from the export thread: the call is re-run on the UI thread with the same two
            // arguments and this call returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new ReadingProgress(onRunnersWritingProgress), new object[] { E, e });
                return;
            }

            // A non-null exception ends the export: the progress dialog is closed and the message
            // is shown to the user.
            if (E != null)
            {
                loadingForm.Close();
                Utilities.OkMessageBox(GetString("ERROR.Text") + Utilities.NewLine() + E.Message, MessageBoxIcon.Error);
            }
            else
            {
                // The count doubles as a signal: 0 advances the bar by one step, -1 means the
                // export finished, and any other value is the total to be written.
                if (e.addedCompetitorsCount == 0)
                {
                    loadingForm.stepProgress();
                }
                else if (e.addedCompetitorsCount == -1)
                {
                    loadingForm.Close();
                    Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Asterisk);
                }
                else
                {
                    // A positive count switches the dialog to the writing phase. For example, 120
                    // sets the bar's range to 0–120, starting at 0.
                    loadingForm.setCaption(GetString("WRITING_RUNNER_REGISTER.Text"));
                    loadingForm.setRange(0, e.addedCompetitorsCount);
                    loadingForm.setProgressBarValue(0);
                }
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Create a new save file dialog
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            // Sets the current file name filter string, which determines 
            // the choices that appear in the "Save as file type" or 
            // "Files of type" box in the dialog box.
            saveFileDialog1.Filter = "*.*|*.*";

            // Show save file dialog box
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only the chosen path is stored; the file is not created until an export runs.
                textBoxExportFile.Text = saveFileDialog1.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is released only when disposing
            // explicitly, and the base form is always disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup: each control gets its text, size and position from the form's
        /// localized resources and its event handlers wired. Layout is suspended until every
        /// control is added, then resumed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunnerRegisterForm));
            this.panelGrid = new Panel();
            this.groupBoxSearch = new GroupBox();
            this.textBoxArea = new TextBox();
            this.textBoxClub = new TextBox();
            this.labelArea = new Label();
            this.labelClub = new Label();
            this.buttonSearch = new Button();
            this.textBoxLicenseNo = new TextBox();
            this.textBoxCardNo = new TextBox();
            this.labelLicenseNo = new Label();
            this.labelCardno = new Label();
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.groupBoxImport = new GroupBox();
            this.textBoxImportedRegisters = new TextBox();
            this.labelImportedRegisters = new Label();
            this.buttonImport = new Button();
            this.labelRegister = new Label();
            this.comboBoxRegisterToImport = new ComboBox();
            this.buttonExit = new Button();
            this.buttonClearRegister = new Button();
            this.tabControlMain = new TabControl();
            this.tabPageImportExport = new TabPage();
            this.groupBoxExport = new GroupBox();
            this.buttonExport = new Button();
            this.comboBoxMethod = new ComboBox();
            this.labelMethod = new Label();
            this.buttonBrowse = new Button();
            this.labelFile = new Label();
            this.textBoxExportFile = new TextBox();
            this.tabPagePersons = new TabPage();
            this.groupBoxPersons = new GroupBox();
            this.labelPersonsCount = new Label();
            this.buttonRemovePersons = new Button();
            this.buttonAddPerson = new Button();
            this.tabPageClubs = new TabPage();
            this.groupBoxClubsGrid = new GroupBox();
            this.labelClubsCount = new Label();
            this.buttonRemoveClubs = new Button();
            this.buttonAddClub = new Button();
            this.panelClubsGrid = new Panel();
            this.groupBoxClubs = new GroupBox();
            this.buttonClubSearch = new Button();
            this.textBoxClubCountry = new TextBox();
            this.labelClubCountry = new Label();
            this.textBoxClubArea = new TextBox();
            this.labelClubArea = new Label();
            this.textBoxClubClub = new TextBox();
            this.labelClubClub = new Label();
            this.pictureBoxHelp = new PictureBox();
            this.groupBoxSearch.SuspendLayout();
            this.groupBoxImport.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageImportExport.SuspendLayout();
            this.groupBoxExport.SuspendLayout();
            this.tabPagePersons.SuspendLayout();
            this.groupBoxPersons.SuspendLayout();
            this.tabPageClubs.SuspendLayout();
            this.groupBoxClubsGrid.SuspendLayout();
            this.groupBoxClubs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // groupBoxSearch
            // 
            resources.ApplyResources(this.groupBoxSearch, "groupBoxSearch");
            this.groupBoxSearch.Controls.Add(this.textBoxArea);
            this.groupBoxSearch.Controls.Add(this.textBoxClub);
            this.groupBoxSearch.Controls.Add(this.labelArea);
            this.groupBoxSearch.Controls.Add(this.labelClub);
            this.groupBoxSearch.Controls.Add(this.buttonSearch);
            this.groupBoxSearch.Controls.Add(this.textBoxLicenseNo);
            this.groupBoxSearch.Controls.Add(this.textBoxCardNo);
            this.groupBoxSearch.Controls.Add(this.labelLicenseNo);
            this.groupBoxSearch.Controls.Add(this.labelCardno);
            this.groupBoxSearch.Controls.Add(this.labelName);
            this.groupBoxSearch.Controls.Add(this.textBoxName);
            this.groupBoxSearch.Name = "groupBoxSearch";
            this.groupBoxSearch.TabStop = false;
            // 
            // textBoxArea
            // 
            resources.ApplyResources(this.textBoxArea, "textBoxArea");
            this.textBoxArea.Name = "textBoxArea";
            this.textBoxArea.KeyDown += new KeyEventHandler(this.textBoxArea_KeyDown_1);
            // 
            // textBoxClub
            // 
            resources.ApplyResources(this.textBoxClub, "textBoxClub");
            this.textBoxClub.Name = "textBoxClub";
            this.textBoxClub.KeyDown += new KeyEventHandler(this.textBoxClub_KeyDown_1);
            // 
            // labelArea
            // 
            resources.ApplyResources(this.labelArea, "labelArea");
            this.labelArea.Name = "labelArea";
            // 
            // labelClub
            // 
            resources.ApplyResources(this.labelClub, "labelClub");
            this.labelClub.Name = "labelClub";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            // 
            // textBoxLicenseNo
            // 
            resources.ApplyResources(this.textBoxLicenseNo, "textBoxLicenseNo");
            this.textBoxLicenseNo.Name = "textBoxLicenseNo";
            this.textBoxLicenseNo.KeyDown += new KeyEventHandler(this.textBoxLicenseNo_KeyDown);
            this.textBoxLicenseNo.KeyPress += new KeyPressEventHandler(this.textBoxLicenseNo_KeyPress);
            // 
            // textBoxCardNo
            // 
            resources.ApplyResources(this.textBoxCardNo, "textBoxCardNo");
            this.textBoxCardNo.Name = "textBoxCardNo";
            this.textBoxCardNo.KeyDown += new KeyEventHandler(this.textBoxCardNo_KeyDown);
            this.textBoxCardNo.KeyPress += new KeyPressEventHandler(this.textBoxCardNo_KeyPress);
            // 
            // labelLicenseNo
            // 
            resources.ApplyResources(this.labelLicenseNo, "labelLicenseNo");
            this.labelLicenseNo.Name = "labelLicenseNo";
            // 
            // labelCardno
            // 
            resources.ApplyResources(this.labelCardno, "labelCardno");
            this.labelCardno.Name = "labelCardno";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.KeyDown += new KeyEventHandler(this.textBoxName_KeyDown);
            // 
            // groupBoxImport
            // 
            resources.ApplyResources(this.groupBoxImport, "groupBoxImport");
            this.groupBoxImport.Controls.Add(this.textBoxImportedRegisters);
            this.groupBoxImport.Controls.Add(this.labelImportedRegisters);
            this.groupBoxImport.Controls.Add(this.buttonImport);
            this.groupBoxImport.Controls.Add(this.labelRegister);
            this.groupBoxImport.Controls.Add(this.comboBoxRegisterToImport);
            this.groupBoxImport.Name = "groupBoxImport";
            this.groupBoxImport.TabStop = false;
            // 
            // textBoxImportedRegisters
            // 
            resources.ApplyResources(this.textBoxImportedRegisters, "textBoxImportedRegisters");
            this.textBoxImportedRegisters.Name = "textBoxImportedRegisters";
            this.textBoxImportedRegisters.ReadOnly = true;
            // 
            // labelImportedRegisters
            // 
            resources.ApplyResources(this.labelImportedRegisters, "labelImportedRegisters");
            this.labelImportedRegisters.Name = "labelImportedRegisters";
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new EventHandler(this.buttonImport_Click);
            // 
            // labelRegister
            // 
            resources.ApplyResources(this.labelRegister, "labelRegister");
            this.labelRegister.Name = "labelRegister";
            // 
            // comboBoxRegisterToImport
            // 
            this.comboBoxRegisterToImport.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRegisterToImport.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxRegisterToImport, "comboBoxRegisterToImport");
            this.comboBoxRegisterToImport.Name = "comboBoxRegisterToImport";
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new EventHandler(this.buttonExit_Click);
            // 
            // buttonClearRegister
            // 
            resources.ApplyResources(this.buttonClearRegister, "buttonClearRegister");
            this.buttonClearRegister.Name = "buttonClearRegister";
            this.buttonClearRegister.UseVisualStyleBackColor = true;
            this.buttonClearRegister.Click += new EventHandler(this.buttonClearRegister_Click);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageImportExport);
            this.tabControlMain.Controls.Add(this.tabPagePersons);
            this.tabControlMain.Controls.Add(this.tabPageClubs);
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Selected += new TabControlEventHandler(this.tabControlMain_Selected);
            this.tabControlMain.Deselecting += new TabControlCancelEventHandler(this.tabControlMain_Deselecting);
            // 
            // tabPageImportExport
            // 
            this.tabPageImportExport.BackColor = SystemColors.Control;
            this.tabPageImportExport.Controls.Add(this.groupBoxExport);
            this.tabPageImportExport.Controls.Add(this.groupBoxImport);
            resources.ApplyResources(this.tabPageImportExport, "tabPageImportExport");
            this.tabPageImportExport.Name = "tabPageImportExport";
            // 
            // groupBoxExport
            // 
            this.groupBoxExport.Controls.Add(this.buttonExport);
            this.groupBoxExport.Controls.Add(this.comboBoxMethod);
            this.groupBoxExport.Controls.Add(this.labelMethod);
            this.groupBoxExport.Controls.Add(this.buttonBrowse);
            this.groupBoxExport.Controls.Add(this.labelFile);
            this.groupBoxExport.Controls.Add(this.textBoxExportFile);
            resources.ApplyResources(this.groupBoxExport, "groupBoxExport");
            this.groupBoxExport.Name = "groupBoxExport";
            this.groupBoxExport.TabStop = false;
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new EventHandler(this.buttonExport_Click);
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMethod.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMethod, "comboBoxMethod");
            this.comboBoxMethod.Name = "comboBoxMethod";
            // 
            // labelMethod
            // 
            resources.ApplyResources(this.labelMethod, "labelMethod");
            this.labelMethod.Name = "labelMethod";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // textBoxExportFile
            // 
            resources.ApplyResources(this.textBoxExportFile, "textBoxExportFile");
            this.textBoxExportFile.Name = "textBoxExportFile";
            // 
            // tabPagePersons
            // 
            this.tabPagePersons.BackColor = SystemColors.Control;
            this.tabPagePersons.Controls.Add(this.groupBoxPersons);
            this.tabPagePersons.Controls.Add(this.groupBoxSearch);
            resources.ApplyResources(this.tabPagePersons, "tabPagePersons");
            this.tabPagePersons.Name = "tabPagePersons";
            // 
            // groupBoxPersons
            // 
            this.groupBoxPersons.Controls.Add(this.labelPersonsCount);
            this.groupBoxPersons.Controls.Add(this.buttonRemovePersons);
            this.groupBoxPersons.Controls.Add(this.buttonAddPerson);
            this.groupBoxPersons.Controls.Add(this.panelGrid);
            resources.ApplyResources(this.groupBoxPersons, "groupBoxPersons");
            this.groupBoxPersons.Name = "groupBoxPersons";
            this.groupBoxPersons.TabStop = false;
            // 
            // labelPersonsCount
            // 
            resources.ApplyResources(this.labelPersonsCount, "labelPersonsCount");
            this.labelPersonsCount.Name = "labelPersonsCount";
            // 
            // buttonRemovePersons
            // 
            resources.ApplyResources(this.buttonRemovePersons, "buttonRemovePersons");
            this.buttonRemovePersons.Name = "buttonRemovePersons";
            this.buttonRemovePersons.UseVisualStyleBackColor = true;
            this.buttonRemovePersons.Click += new EventHandler(this.buttonRemovePersons_Click);
            // 
            // buttonAddPerson
            // 
            resources.ApplyResources(this.buttonAddPerson, "buttonAddPerson");
            this.buttonAddPerson.Name = "buttonAddPerson";
            this.buttonAddPerson.UseVisualStyleBackColor = true;
            this.buttonAddPerson.Click += new EventHandler(this.buttonAddPerson_Click);
            // 
            // tabPageClubs
            // 
            this.tabPageClubs.BackColor = SystemColors.Control;
            this.tabPageClubs.Controls.Add(this.groupBoxClubsGrid);
            this.tabPageClubs.Controls.Add(this.groupBoxClubs);
            resources.ApplyResources(this.tabPageClubs, "tabPageClubs");
            this.tabPageClubs.Name = "tabPageClubs";
            // 
            // groupBoxClubsGrid
            // 
            this.groupBoxClubsGrid.Controls.Add(this.labelClubsCount);
            this.groupBoxClubsGrid.Controls.Add(this.buttonRemoveClubs);
            this.groupBoxClubsGrid.Controls.Add(this.buttonAddClub);
            this.groupBoxClubsGrid.Controls.Add(this.panelClubsGrid);
            resources.ApplyResources(this.groupBoxClubsGrid, "groupBoxClubsGrid");
            this.groupBoxClubsGrid.Name = "groupBoxClubsGrid";
            this.groupBoxClubsGrid.TabStop = false;
            // 
            // labelClubsCount
            // 
            resources.ApplyResources(this.labelClubsCount, "labelClubsCount");
            this.labelClubsCount.Name = "labelClubsCount";
            // 
            // buttonRemoveClubs
            // 
            resources.ApplyResources(this.buttonRemoveClubs, "buttonRemoveClubs");
            this.buttonRemoveClubs.Name = "buttonRemoveClubs";
            this.buttonRemoveClubs.UseVisualStyleBackColor = true;
            this.buttonRemoveClubs.Click += new EventHandler(this.buttonRemoveClubs_Click);
            // 
            // buttonAddClub
            // 
            resources.ApplyResources(this.buttonAddClub, "buttonAddClub");
            this.buttonAddClub.Name = "buttonAddClub";
            this.buttonAddClub.UseVisualStyleBackColor = true;
            this.buttonAddClub.Click += new EventHandler(this.buttonAddClub_Click);
            // 
            // panelClubsGrid
            // 
            resources.ApplyResources(this.panelClubsGrid, "panelClubsGrid");
            this.panelClubsGrid.Name = "panelClubsGrid";
            // 
            // groupBoxClubs
            // 
            this.groupBoxClubs.Controls.Add(this.buttonClubSearch);
            this.groupBoxClubs.Controls.Add(this.textBoxClubCountry);
            this.groupBoxClubs.Controls.Add(this.labelClubCountry);
            this.groupBoxClubs.Controls.Add(this.textBoxClubArea);
            this.groupBoxClubs.Controls.Add(this.labelClubArea);
            this.groupBoxClubs.Controls.Add(this.textBoxClubClub);
            this.groupBoxClubs.Controls.Add(this.labelClubClub);
            resources.ApplyResources(this.groupBoxClubs, "groupBoxClubs");
            this.groupBoxClubs.Name = "groupBoxClubs";
            this.groupBoxClubs.TabStop = false;
            // 
            // buttonClubSearch
            // 
            resources.ApplyResources(this.buttonClubSearch, "buttonClubSearch");
            this.buttonClubSearch.Name = "buttonClubSearch";
            this.buttonClubSearch.UseVisualStyleBackColor = true;
            this.buttonClubSearch.Click += new EventHandler(this.buttonClubSearch_Click);
            // 
            // textBoxClubCountry
            // 
            resources.ApplyResources(this.textBoxClubCountry, "textBoxClubCountry");
            this.textBoxClubCountry.Name = "textBoxClubCountry";
            this.textBoxClubCountry.KeyDown += new KeyEventHandler(this.textBoxClubCountry_KeyDown);
            // 
            // labelClubCountry
            // 
            resources.ApplyResources(this.labelClubCountry, "labelClubCountry");
            this.labelClubCountry.Name = "labelClubCountry";
            // 
            // textBoxClubArea
            // 
            resources.ApplyResources(this.textBoxClubArea, "textBoxClubArea");
            this.textBoxClubArea.Name = "textBoxClubArea";
            this.textBoxClubArea.KeyDown += new KeyEventHandler(this.textBoxClubArea_KeyDown);
            // 
            // labelClubArea
            // 
            resources.ApplyResources(this.labelClubArea, "labelClubArea");
            this.labelClubArea.Name = "labelClubArea";
            // 
            // textBoxClubClub
            // 
            resources.ApplyResources(this.textBoxClubClub, "textBoxClubClub");
            this.textBoxClubClub.Name = "textBoxClubClub";
            this.textBoxClubClub.KeyDown += new KeyEventHandler(this.textBoxClubClub_KeyDown);
            // 
            // labelClubClub
            // 
            resources.ApplyResources(this.labelClubClub, "labelClubClub");
            this.labelClubClub.Name = "labelClubClub";
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Cursor = Cursors.Hand;
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Click += new EventHandler(this.pictureBoxHelp_Click);
            // 
            // RunnerRegisterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.buttonClearRegister);
            this.Controls.Add(this.buttonExit);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RunnerRegisterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.RunnerRegisterForm_Load);
            this.groupBoxSearch.ResumeLayout(false);
            this.groupBoxSearch.PerformLayout();
            this.groupBoxImport.ResumeLayout(false);
            this.groupBoxImport.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tabPageImportExport.ResumeLayout(false);
            this.groupBoxExport.ResumeLayout(false);
            this.groupBoxExport.PerformLayout();
            this.tabPagePersons.ResumeLayout(false);
            this.groupBoxPersons.ResumeLayout(false);
            this.groupBoxPersons.PerformLayout();
            this.tabPageClubs.ResumeLayout(false);
            this.groupBoxClubsGrid.ResumeLayout(false);
            this.groupBoxClubsGrid.PerformLayout();
            this.groupBoxClubs.ResumeLayout(false);
            this.groupBoxClubs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
