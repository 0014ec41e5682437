/*
 * Dialog that either creates a new competition database or edits the settings of the current one,
 * chosen by the modify flag. In create mode OK asks for a file name, copies a base database from
 * the application folder into it and adds one competition record per day. In modify mode the
 * stored competition fills the controls, and OK writes back only when a change handler has set
 * dataHasChanged. A license value of 0 unlocks every option; other values can disable the
 * multi-day and relay/group choices. DialogResult stays Cancel unless saving succeeds, and
 * DatabasePath then gives the file used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public class NewRaceForm : Form
    {
        /// <summary>
        /// True edits the competition in databasePath; false creates a new database file.
        /// </summary>
        private bool modify;
        /// <summary>
        /// Set by the change handlers and reset at the end of the constructor; in modify mode OK
        /// skips writing while it is false.
        /// </summary>
        private bool dataHasChanged;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// Zero is treated as unrestricted by every license check in this form.
        /// </summary>
        private int license;

        private IContainer components;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelLocation;
        private TextBox textBoxLocation;
        private Label labelDate;
        private DateTimePicker dateTimePickerDate;
        private Label labelOrganizer;
        private TextBox textBoxOrganizer;
        private Label labelStartTime;
        private MaskedTextBox maskedTextBoxStartTime;
        private Button buttonOK;
        private Button buttonCancel;
        private PictureBox pictureBoxNewCompetitionHelp;
        private SaveFileDialog saveFileDialogRace;
        private ToolTip toolTipNewCompetition;
        private Label labelDays;
        private NumericUpDown numericUpDownDays;
        private GroupBox groupBoxCompetitionType;
        private RadioButton radioButtonPersonal;
        private RadioButton radioButtonRelay;
        private Label labelCompetitionDay;
        private GroupBox groupBoxTimingAccuracy;
        private RadioButton radioButtonHundredOfASecond;
        private RadioButton radioButtonTenthOfASecond;
        private RadioButton radioButtonSecond;
        private RadioButton radioButtonGroupOrienteering;

        public bool DataWasModified
        {
            get { return dataHasChanged; }
        }

        public string DatabasePath
        {
            get { return databasePath; }
        }

        /// <summary>
        /// In create mode this is replaced by the file chosen in the save dialog, so the caller
        /// reads the new path through DatabasePath.
        /// </summary>
        private string databasePath = "";

        public NewRaceForm(bool modify, string databasePath, LanguageHandler langHandler, string languageCode, int license)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.modify = modify;
            this.databasePath = databasePath;
            this.license = license;
            // Controls must exist before LoadCompetition fills them or the license checks disable
            // them.
            InitializeComponent();
            if (modify)
            {
                LoadCompetition();
            }
            else
            {
                groupBoxCompetitionType.Visible = true;
                // A nonzero license without multi-day rights disables the day count, which keeps
                // it at 1.
                if (!UserRightsHandler.UserRights.IsValidMultidayLicense(this.license) && this.license != 0)
                {
                    labelDays.Enabled = false;
                    numericUpDownDays.Enabled = false;
                }
                // Without relay rights both relay and group orienteering are disabled, leaving
                // only the individual type.
                if (!UserRightsHandler.UserRights.IsValidRelayLicense(this.license) && this.license != 0)
                {
                    radioButtonRelay.Enabled = false;
                    radioButtonGroupOrienteering.Enabled = false;
                }
            }
            // Filling controls in InitializeComponent and LoadCompetition raises TextChanged and
            // ValueChanged, so the flag is cleared only after that.
            dataHasChanged = false;
            // Closing through the title bar or Escape then reports Cancel; only CloseOK sets OK.
            DialogResult = DialogResult.Cancel;
        }

        private void LoadCompetition()
        {
            CompetitionDatabase database = new CompetitionDatabase(databasePath);
            Competition competition = database.GetCompetition();
            textBoxName.Text = competition.Name;
            textBoxLocation.Text = competition.Place;
            textBoxOrganizer.Text = competition.Organizer;
            dateTimePickerDate.Text = competition.CompetitionDate.ToShortDateString();
            // Writes "HH:mm" with two-digit parts, e.g. 8 h 5 min becomes "08:05", matching the
            // Substring(0, 2) and Substring(3, 2) parsing used on save.
            maskedTextBoxStartTime.Text = string.Format("{0:00}:{1:00}", competition.StartTime.Hours, competition.StartTime.Minutes);

            // Any other stored value matches no case and leaves the default Second selection.
            switch (competition.GetTimingAccuracy())
            {
                case Competition.TimingAccuracy.TenthOfASecond:
                    radioButtonTenthOfASecond.Checked = true;
                    break;
                case Competition.TimingAccuracy.HundredOfASecond:
                    radioButtonHundredOfASecond.Checked = true;
                    break;
                case Competition.TimingAccuracy.Second:
                    radioButtonSecond.Checked = true;
                    break;
            }

            // Type 2 is what the create path stores for individual events with more than one day,
            // so only those show which day is being edited.
            if (competition.CompetitionType == 2)
            {
                labelCompetitionDay.Visible = true;
            }
            // Timing accuracy is locked once the current day has results, and always for type 3
            // (relay or group).
            if (database.DayHasResults(Database.CurrentCompetitionDay) || competition.CompetitionType == 3)
            {
                groupBoxTimingAccuracy.Enabled = false;
            }
        }

        private void ButtonOKClick(object sender, EventArgs e)
        {
            if (modify)
            {
                // Nothing edited: close with OK without touching the database.
                if (!dataHasChanged)
                {
                    CloseOK();
                    return;
                }
                if (!DataIsOK())
                {
                    return;
                }
                try
                {
                    CompetitionDatabase database = new CompetitionDatabase(databasePath);
                    Competition current = database.GetCompetition();
                    string name = textBoxName.Text;
                    string place = textBoxLocation.Text;
                    string organizer = textBoxOrganizer.Text;
                    DateTime date = dateTimePickerDate.Value;
                    int hours = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(0, 2));
                    int minutes = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(3, 2));
                    TimeSpan startTime = new TimeSpan(hours, minutes, 0);
                    Competition.TimingAccuracy accuracy = GetTimingAccuracy();
                    // Reuses LiveId, DayNumber and CompetitionType from the stored record, so
                    // editing never changes the type or day; the record id is the current
                    // competition day.
                    Competition modified = new Competition(Database.CurrentCompetitionDay.CompetitionDay, name, place, organizer, date, 14, startTime, "", current.LiveId, current.DayNumber, current.CompetitionType);
                    modified.SetTimingAccuracy(accuracy);
                    if (database != null && modified != null)
                    {
                        database.ModifyCompetition(modified);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the error is reported and the dialog stays open with its Cancel
                    // result.
                    ErrorHandler.ReportError(22, ex);
                    return;
                }
                CloseOK();
                return;
            }

            if (!DataIsOK())
            {
                return;
            }
            saveFileDialogRace.Filter = GetString("EDB_FILTER.Text");
            saveFileDialogRace.CheckPathExists = true;
            if (saveFileDialogRace.ShowDialog() == DialogResult.OK)
            {
                // The comparison ignores case, so the file passed in as databasePath cannot be
                // chosen as the new file under a differently cased name.
                if (string.Equals(databasePath.ToLower(), saveFileDialogRace.FileName.ToLower()))
                {
                    Utilities.OkMessageBox(GetString("CURRENT_COMPETITION2.Text"), MessageBoxIcon.Asterisk);
                    return;
                }
                databasePath = saveFileDialogRace.FileName;
                string baseDatabase = Application.StartupPath + "\\BaseDatabases\\COMPETITION.EDB";
                try
                {
                    // Each new database starts as a copy of the template in BaseDatabases,
                    // overwriting any existing file of that name.
                    System.IO.File.Copy(baseDatabase, databasePath, true);
                    Competition.TimingAccuracy accuracy = GetTimingAccuracy();
                    // One competition record per day, all sharing the entered name, place,
                    // organizer, start time and accuracy.
                    for (int day = 0; day < numericUpDownDays.Value; day++)
                    {
                        CompetitionDatabase database = new CompetitionDatabase(databasePath);
                        string name = textBoxName.Text;
                        string place = textBoxLocation.Text;
                        string organizer = textBoxOrganizer.Text;
                        DateTime date = dateTimePickerDate.Value;
                        // Day n is the picked date plus n days: three days from the 10th give the
                        // 10th, 11th and 12th.
                        if (day > 0)
                        {
                            date = date.AddDays(day);
                        }
                        int hours = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(0, 2));
                        int minutes = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(3, 2));
                        TimeSpan startTime = new TimeSpan(hours, minutes, 0);
                        // Type 3 for relay or group orienteering, 2 for a multi-day individual
                        // event, 1 for a single-day individual event; relay and group always have
                        // one day because leaving the individual option resets the count to 1.
                        int competitionType = 1;
                        if (radioButtonRelay.Checked || radioButtonGroupOrienteering.Checked)
                        {
                            competitionType = 3;
                        }
                        else if (numericUpDownDays.Value > 1)
                        {
                            competitionType = 2;
                        }
                        // New records get id 0 and LiveId 0, and DayNumber counts from 1.
                        Competition competition = new Competition(0, name, place, organizer, date, 14, startTime, "", 0, day + 1, competitionType);
                        competition.SetTimingAccuracy(accuracy);
                        if (radioButtonGroupOrienteering.Checked)
                        {
                            // Group orienteering is stored as type 3 with subtype 1, which is what
                            // tells it apart from relay.
                            competition.CompetitionSubType = 1;
                        }
                        database.AddCompetition(competition);
                    }
                }
                catch (Exception ex)
                {
                    ErrorHandler.ReportError(23, ex);
                    return;
                }
                CloseOK();
            }
        }

        private Competition.TimingAccuracy GetTimingAccuracy()
        {
            // Whole seconds unless the tenth or hundredth option is checked.
            Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.Second;
            if (radioButtonTenthOfASecond.Checked)
            {
                accuracy = Competition.TimingAccuracy.TenthOfASecond;
            }
            else if (radioButtonHundredOfASecond.Checked)
            {
                accuracy = Competition.TimingAccuracy.HundredOfASecond;
            }
            return accuracy;
        }

        private void CloseOK()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Checks location, name, date and start time in that order; the first failure shows its
        /// message and returns false, so the user sees one problem at a time.
        /// </summary>
        private bool DataIsOK()
        {
            if ("" == textBoxLocation.Text)
            {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_LOCATION.Text"), MessageBoxIcon.Exclamation);
                return false;
            }
            if ("" == textBoxName.Text)
            {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_NAME.Text"), MessageBoxIcon.Exclamation);
                return false;
            }
            if ("" == dateTimePickerDate.Text)
            {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_DATE.Text"), MessageBoxIcon.Exclamation);
                return false;
            }
            try
            {
                // A short or non-numeric text throws inside this block, e.g. "7:30" gives "7:" as
                // hours; that exception and the out-of-range case below share the same message.
                string text = maskedTextBoxStartTime.Text;
                int hours = Convert.ToInt32(text.Substring(0, 2));
                int minutes = Convert.ToInt32(text.Substring(3, 2));
                if (hours < 0 || hours > 23 || minutes < 0 || minutes > 59)
                {
                    // Thrown only so that "24:00" or "12:75" reach the same catch as unparsable
                    // text.
                    throw new Exception();
                }
            }
            catch
            {
                Utilities.OkMessageBox(GetString("STARTTIME_IS_INVALID.Text"), MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each edit handler only sets the flag that lets modify-mode OK skip an unchanged save.
        /// </summary>
        private void TextBoxNameTextChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void TextBoxLocationTextChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void DateTimePickerDateValueChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void TextBoxOrganizerTextChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void MaskedTextBoxStartTimeTextChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private string GetString(string name)
        {
            // Looks the key up in the "Stringtable" section for the dialog's language code.
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        private void PictureBoxNewCompetitionHelpClick(object sender, EventArgs e)
        {
            // The help topic depends on the mode; failures to open help are only traced, never
            // shown.
            try
            {
                if (modify)
                {
                    Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/competition/modify_competition.htm");
                }
                else
                {
                    Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/competition/new_competition.htm");
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        private void NewRaceFormActivated(object sender, EventArgs e)
        {
            // Titles are set on every activation rather than in the constructor; the day label
            // fills its format string with the current competition day number.
            if (modify)
            {
                this.Text = GetString("COMPETITION_MODIFY.Text");
                labelCompetitionDay.Text = string.Format(GetString("COMPETITION_DAY.Text"), Database.CurrentCompetitionDay.CompetitionDay);
                return;
            }
            this.Text = GetString("NEW_COMPETITION.Text");
        }

        /// <summary>
        /// Leaving the individual option resets the day count to 1 and disables it; returning
        /// re-enables it only when the license allows multiple days.
        /// </summary>
        private void radioButtonPersonal_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonPersonal.Checked)
            {
                if (UserRightsHandler.UserRights.IsValidMultidayLicense(license) || license == 0)
                {
                    numericUpDownDays.Enabled = true;
                    labelDays.Enabled = true;
                }
            }
            else
            {
                numericUpDownDays.Value = 1;
                numericUpDownDays.Enabled = false;
                labelDays.Enabled = false;
            }
        }

        /// <summary>
        /// Each timing accuracy change counts as an edit so modify-mode OK saves it.
        /// </summary>
        private void radioButtonSecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void radioButtonTenthOfASecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void radioButtonHundredOfASecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        /// <summary>
        /// Relay allows only whole seconds: the finer options are disabled and Second is checked,
        /// which also unchecks any finer choice; group orienteering has no such handler and keeps
        /// all three.
        /// </summary>
        private void radioButtonRelay_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonHundredOfASecond.Enabled = !radioButtonRelay.Checked;
            radioButtonTenthOfASecond.Enabled = !radioButtonRelay.Checked;
            if (radioButtonRelay.Checked)
            {
                radioButtonSecond.Checked = true;
            }
        }

        /// <summary>
        /// Releases the designer container, including the tooltip created with it.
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
        /// Builds the controls with culture-specific text and layout from resources, limits the day
        /// count to 1 through 9, starts with the individual type and whole-second accuracy checked,
        /// and wires each control event to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewRaceForm));
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.labelLocation = new Label();
            this.textBoxLocation = new TextBox();
            this.labelDate = new Label();
            this.dateTimePickerDate = new DateTimePicker();
            this.labelOrganizer = new Label();
            this.textBoxOrganizer = new TextBox();
            this.labelStartTime = new Label();
            this.maskedTextBoxStartTime = new MaskedTextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.pictureBoxNewCompetitionHelp = new PictureBox();
            this.saveFileDialogRace = new SaveFileDialog();
            this.toolTipNewCompetition = new ToolTip(this.components);
            this.labelDays = new Label();
            this.numericUpDownDays = new NumericUpDown();
            this.groupBoxCompetitionType = new GroupBox();
            this.radioButtonRelay = new RadioButton();
            this.radioButtonPersonal = new RadioButton();
            this.labelCompetitionDay = new Label();
            this.groupBoxTimingAccuracy = new GroupBox();
            this.radioButtonHundredOfASecond = new RadioButton();
            this.radioButtonTenthOfASecond = new RadioButton();
            this.radioButtonSecond = new RadioButton();
            this.radioButtonGroupOrienteering = new RadioButton();
            ((ISupportInitialize)this.pictureBoxNewCompetitionHelp).BeginInit();
            ((ISupportInitialize)this.numericUpDownDays).BeginInit();
            this.groupBoxCompetitionType.SuspendLayout();
            this.groupBoxTimingAccuracy.SuspendLayout();
            this.SuspendLayout();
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
            this.textBoxName.TextChanged += new EventHandler(this.TextBoxNameTextChanged);
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.UseCompatibleTextRendering = true;
            // 
            // textBoxLocation
            // 
            resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.TextChanged += new EventHandler(this.TextBoxLocationTextChanged);
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // dateTimePickerDate
            // 
            this.dateTimePickerDate.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(this.dateTimePickerDate, "dateTimePickerDate");
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            this.dateTimePickerDate.ValueChanged += new EventHandler(this.DateTimePickerDateValueChanged);
            // 
            // labelOrganizer
            // 
            resources.ApplyResources(this.labelOrganizer, "labelOrganizer");
            this.labelOrganizer.Name = "labelOrganizer";
            // 
            // textBoxOrganizer
            // 
            resources.ApplyResources(this.textBoxOrganizer, "textBoxOrganizer");
            this.textBoxOrganizer.Name = "textBoxOrganizer";
            this.textBoxOrganizer.TextChanged += new EventHandler(this.TextBoxOrganizerTextChanged);
            // 
            // labelStartTime
            // 
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.Name = "labelStartTime";
            // 
            // maskedTextBoxStartTime
            // 
            resources.ApplyResources(this.maskedTextBoxStartTime, "maskedTextBoxStartTime");
            this.maskedTextBoxStartTime.Name = "maskedTextBoxStartTime";
            this.maskedTextBoxStartTime.TextChanged += new EventHandler(this.MaskedTextBoxStartTimeTextChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseCompatibleTextRendering = true;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOKClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseCompatibleTextRendering = true;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
            // 
            // pictureBoxNewCompetitionHelp
            // 
            this.pictureBoxNewCompetitionHelp.Cursor = Cursors.Hand;
            resources.ApplyResources(this.pictureBoxNewCompetitionHelp, "pictureBoxNewCompetitionHelp");
            this.pictureBoxNewCompetitionHelp.Name = "pictureBoxNewCompetitionHelp";
            this.pictureBoxNewCompetitionHelp.TabStop = false;
            this.pictureBoxNewCompetitionHelp.Click += new EventHandler(this.PictureBoxNewCompetitionHelpClick);
            // 
            // labelDays
            // 
            resources.ApplyResources(this.labelDays, "labelDays");
            this.labelDays.Name = "labelDays";
            // 
            // numericUpDownDays
            // 
            resources.ApplyResources(this.numericUpDownDays, "numericUpDownDays");
            this.numericUpDownDays.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this.numericUpDownDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDays.Name = "numericUpDownDays";
            this.numericUpDownDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // groupBoxCompetitionType
            // 
            this.groupBoxCompetitionType.Controls.Add(this.radioButtonGroupOrienteering);
            this.groupBoxCompetitionType.Controls.Add(this.radioButtonRelay);
            this.groupBoxCompetitionType.Controls.Add(this.radioButtonPersonal);
            this.groupBoxCompetitionType.Controls.Add(this.labelDays);
            this.groupBoxCompetitionType.Controls.Add(this.numericUpDownDays);
            resources.ApplyResources(this.groupBoxCompetitionType, "groupBoxCompetitionType");
            this.groupBoxCompetitionType.Name = "groupBoxCompetitionType";
            this.groupBoxCompetitionType.TabStop = false;
            // 
            // radioButtonRelay
            // 
            resources.ApplyResources(this.radioButtonRelay, "radioButtonRelay");
            this.radioButtonRelay.Name = "radioButtonRelay";
            this.radioButtonRelay.UseVisualStyleBackColor = true;
            this.radioButtonRelay.CheckedChanged += new EventHandler(this.radioButtonRelay_CheckedChanged);
            // 
            // radioButtonPersonal
            // 
            resources.ApplyResources(this.radioButtonPersonal, "radioButtonPersonal");
            this.radioButtonPersonal.Checked = true;
            this.radioButtonPersonal.Name = "radioButtonPersonal";
            this.radioButtonPersonal.TabStop = true;
            this.radioButtonPersonal.UseVisualStyleBackColor = true;
            this.radioButtonPersonal.CheckedChanged += new EventHandler(this.radioButtonPersonal_CheckedChanged);
            // 
            // labelCompetitionDay
            // 
            resources.ApplyResources(this.labelCompetitionDay, "labelCompetitionDay");
            this.labelCompetitionDay.Name = "labelCompetitionDay";
            // 
            // groupBoxTimingAccuracy
            // 
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonHundredOfASecond);
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonTenthOfASecond);
            this.groupBoxTimingAccuracy.Controls.Add(this.radioButtonSecond);
            resources.ApplyResources(this.groupBoxTimingAccuracy, "groupBoxTimingAccuracy");
            this.groupBoxTimingAccuracy.Name = "groupBoxTimingAccuracy";
            this.groupBoxTimingAccuracy.TabStop = false;
            // 
            // radioButtonHundredOfASecond
            // 
            resources.ApplyResources(this.radioButtonHundredOfASecond, "radioButtonHundredOfASecond");
            this.radioButtonHundredOfASecond.Name = "radioButtonHundredOfASecond";
            this.radioButtonHundredOfASecond.UseVisualStyleBackColor = true;
            this.radioButtonHundredOfASecond.CheckedChanged += new EventHandler(this.radioButtonHundredOfASecond_CheckedChanged);
            // 
            // radioButtonTenthOfASecond
            // 
            resources.ApplyResources(this.radioButtonTenthOfASecond, "radioButtonTenthOfASecond");
            this.radioButtonTenthOfASecond.Name = "radioButtonTenthOfASecond";
            this.radioButtonTenthOfASecond.UseVisualStyleBackColor = true;
            this.radioButtonTenthOfASecond.CheckedChanged += new EventHandler(this.radioButtonTenthOfASecond_CheckedChanged);
            // 
            // radioButtonSecond
            // 
            resources.ApplyResources(this.radioButtonSecond, "radioButtonSecond");
            this.radioButtonSecond.Checked = true;
            this.radioButtonSecond.Name = "radioButtonSecond";
            this.radioButtonSecond.TabStop = true;
            this.radioButtonSecond.UseVisualStyleBackColor = true;
            this.radioButtonSecond.CheckedChanged += new EventHandler(this.radioButtonSecond_CheckedChanged);
            // 
            // radioButtonGroupOrienteering
            // 
            resources.ApplyResources(this.radioButtonGroupOrienteering, "radioButtonGroupOrienteering");
            this.radioButtonGroupOrienteering.Name = "radioButtonGroupOrienteering";
            this.radioButtonGroupOrienteering.TabStop = true;
            this.radioButtonGroupOrienteering.UseVisualStyleBackColor = true;
            // 
            // NewRaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTimingAccuracy);
            this.Controls.Add(this.labelCompetitionDay);
            this.Controls.Add(this.groupBoxCompetitionType);
            this.Controls.Add(this.pictureBoxNewCompetitionHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.maskedTextBoxStartTime);
            this.Controls.Add(this.labelStartTime);
            this.Controls.Add(this.textBoxOrganizer);
            this.Controls.Add(this.labelOrganizer);
            this.Controls.Add(this.dateTimePickerDate);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.textBoxLocation);
            this.Controls.Add(this.labelLocation);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRaceForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new EventHandler(this.NewRaceFormActivated);
            ((ISupportInitialize)this.pictureBoxNewCompetitionHelp).EndInit();
            ((ISupportInitialize)this.numericUpDownDays).EndInit();
            this.groupBoxCompetitionType.ResumeLayout(false);
            this.groupBoxCompetitionType.PerformLayout();
            this.groupBoxTimingAccuracy.ResumeLayout(false);
            this.groupBoxTimingAccuracy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
