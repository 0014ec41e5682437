/*
 * A modal dialog that gathers options for importing teams: one of two file formats, a field
 * delimiter, a text encoding, a first-name-first flag and a late-registration flag. The
 * constructor fills the encoding list and restores earlier choices from the "TeamImport" settings
 * section. Pressing OK with a non-blank delimiter builds ImportSettings and ImportType, writes the
 * choices back to that section and closes with DialogResult.OK. Callers should read ImportSettings
 * and ImportType only after an OK result, because cancelling leaves them unset. The encoding
 * choice is not stored, so the list starts at its first entry each time.
 */
namespace ObriRio.PreRaceClient.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Text;
    using ObriRio.PreRaceClient.Import;
    using ObriRio.SettingsHandler;
    using ObriRio.UtilityClasses;

    public class TeamImportSettingsForm : Form
    {
        #region Private

        #region Constants

        private const string SETTINGS_TEAM_IMPORT_SECTION = "TeamImport";
        private const string SETTINGS_TEAM_IMPORT_IMPORT_TYPE = "ImportType";
        private const string SETTINGS_TEAM_IMPORT_DELIMITER = "Delimiter";
        private const string SETTINGS_TEAM_IMPORT_FIRST_NAME_FIRST = "FirstNameFirst";
        
        #endregion

        private ILanguageProvider _language;
        private ILogProvider _log;

        #endregion

        public TeamImportSettingsForm(ILanguageProvider language, ILogProvider log)
        {
            InitializeComponent();
            // This checkbox is created outside InitializeComponent, so it is placed and added
            // here, 6 pixels below the first-name box. This must run after InitializeComponent,
            // which applies that box's position from resources.
            checkBoxSetAsLateRegistered.Location = new System.Drawing.Point(checkBoxFirstNameFirst.Left, checkBoxFirstNameFirst.Bottom + 6);
            Controls.Add(checkBoxSetAsLateRegistered);
            _language = language;
            _log = log;
            // Preset to Cancel, so closing the dialog any way other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
            // LoadEncodings reads _language, so it must run after _language is assigned above.
            LoadEncodings();
            LoadSettings();
        }

        #region Properties

        /// <summary>
        /// Stays null until OK is accepted.
        /// </summary>
        public ImportSettings ImportSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// True when the "set as late registered" box was ticked; the importer then flags the
        /// teams it adds as late registered.
        /// </summary>
        public bool SetNewTeamsAsLateRegistered
        {
            get { return checkBoxSetAsLateRegistered.Checked; }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the control already exists
        /// when the constructor positions it.
        /// </summary>
        private CheckBox checkBoxSetAsLateRegistered = new CheckBox { Name = "checkBoxSetAsLateRegistered", Text = "Set new teams as late registered", AutoSize = true };

        public TeamImporter.ImportTypes ImportType
        {
            get;
            private set;
        }

        #endregion

        #region LoadSettings, SaveSettings

        private void LoadSettings()
        {
            try
            {
                Settings settings = new Settings();
                Section section = settings.GetSection(SETTINGS_TEAM_IMPORT_SECTION);

                // A missing entry yields "0", which selects the first format. Any other stored
                // value selects the second format.
                string importType = section.GetEntryValue(SETTINGS_TEAM_IMPORT_IMPORT_TYPE, "0");
                if (importType == "0")
                {
                    this.radioButtonPirila.Checked = true;
                    this.radioButtonETiming.Checked = false;
                }
                else
                {
                    this.radioButtonPirila.Checked = false;
                    this.radioButtonETiming.Checked = true;
                }

                // Falls back to a comma when no delimiter has been stored.
                this.textBoxDelimiter.Text = section.GetEntryValue(SETTINGS_TEAM_IMPORT_DELIMITER, ",");

                string firstNameFirst = section.GetEntryValue(SETTINGS_TEAM_IMPORT_FIRST_NAME_FIRST, "0");
                // The box is only ever ticked here. When the entry is "0", it keeps the state set
                // by InitializeComponent.
                if (firstNameFirst != "0")
                {
                    this.checkBoxFirstNameFirst.Checked = true;
                }

            }
            catch (Exception error)
            {
                // On failure, the controls keep whatever the designer or earlier steps had set,
                // and the dialog still opens.
                Log("LoadSettings", error);
            }
        }

        private void SaveSettings()
        {
            try
            {
                Settings settings = new Settings();
                Section section = settings.GetSection(SETTINGS_TEAM_IMPORT_SECTION);

                // Uses the same "0"/"1" coding for the format that LoadSettings reads back.
                if (radioButtonPirila.Checked)
                {
                    section.SetEntryValue(SETTINGS_TEAM_IMPORT_IMPORT_TYPE, "0");
                }
                else
                {
                    section.SetEntryValue(SETTINGS_TEAM_IMPORT_IMPORT_TYPE, "1");
                }

                section.SetEntryValue(SETTINGS_TEAM_IMPORT_DELIMITER, this.textBoxDelimiter.Text);

                if (checkBoxFirstNameFirst.Checked)
                {
                    section.SetEntryValue(SETTINGS_TEAM_IMPORT_FIRST_NAME_FIRST, "1");
                }
                else
                {
                    section.SetEntryValue(SETTINGS_TEAM_IMPORT_FIRST_NAME_FIRST, "0");
                }
            }
            catch (Exception error)
            {
                Log("SaveSettings", error);
            }
        }

        #endregion Region

        #region Log

        private void Log(string method, Exception ex)
        {
            // With no log provider, errors are silently dropped.
            if(_log != null)
            {
                _log.FireLog("TeamImportSettingsFrom::" + method + "() : " + ex.Message);
            }
        }

        #endregion

        #region Click handlers

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With a blank or whitespace delimiter, OK does nothing: the dialog stays open, no
            // message is shown, and nothing is saved.
            if (string.IsNullOrWhiteSpace(this.textBoxDelimiter.Text))
            {
                return;
            }

            // Starts from defaults, so any setting not exposed here keeps its default value.
            ImportSettings = ImportSettings.CreateDefaultSettings();
            ImportSettings.Delimiter = this.textBoxDelimiter.Text;
            ImportSettings.FirstNameFirst = this.checkBoxFirstNameFirst.Checked;
            EncodingItem item = this.comboBoxEncoding.SelectedItem as EncodingItem;
            // The list uses DropDownList style and LoadEncodings selects index 0, so an item is
            // normally present. If none is selected, the default encoding is kept.
            if (item != null)
            {
                ImportSettings.Encoding = item.Encoding;
            }

            if (radioButtonPirila.Checked)
            {
                ImportType = TeamImporter.ImportTypes.EPirilaFormat;
            }
            else
            {
                ImportType = TeamImporter.ImportTypes.EETimingFormat;
            }

            // Settings are saved before closing, so the next dialog opens with these choices.
            SaveSettings();
            
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion Region

        #region LoadEncodings

        private void LoadEncodings()
        {
            // The first entry uses a localized label and the system default encoding. It is the
            // entry preselected below.
            this.comboBoxEncoding.Items.Add(new EncodingItem(_language.GetString("RECOMMENDED_DEFAULT.Text"), Encoding.Default));
            this.comboBoxEncoding.Items.Add(new EncodingItem("UTF7", Encoding.UTF7));
            this.comboBoxEncoding.Items.Add(new EncodingItem("UTF8", Encoding.UTF8));
            this.comboBoxEncoding.Items.Add(new EncodingItem("UTF32", Encoding.UTF32));
            this.comboBoxEncoding.Items.Add(new EncodingItem("Ascii", Encoding.ASCII));
            this.comboBoxEncoding.Items.Add(new EncodingItem("Unicode", Encoding.Unicode));
            this.comboBoxEncoding.Items.Add(new EncodingItem("Big Endian Unicode", Encoding.BigEndianUnicode));

            this.comboBoxEncoding.SelectedIndex = 0;
        }

        #endregion LoadEncodings

        private void radioButtonETiming_CheckedChanged(object sender, EventArgs e)
        {
            // The first-name-first option is shown only while the second format is selected.
            this.checkBoxFirstNameFirst.Visible = radioButtonETiming.Checked;
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponents

        private IContainer components;
        private RadioButton radioButtonPirila;
        private RadioButton radioButtonETiming;
        private GroupBox groupBoxImportFormat;
        private Label labelSeparator;
        private TextBox textBoxDelimiter;
        private Button buttonOK;
        private Button buttonCancel;
        private GroupBox groupBoxEncoding;
        private ComboBox comboBoxEncoding;
        private CheckBox checkBoxFirstNameFirst;

        /// <summary>
        /// Text, sizes and positions come from the form's resources through ApplyResources.
        /// checkBoxSetAsLateRegistered is not created here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(typeof(TeamImportSettingsForm));
            this.radioButtonPirila = new System.Windows.Forms.RadioButton();
            this.radioButtonETiming = new System.Windows.Forms.RadioButton();
            this.groupBoxImportFormat = new System.Windows.Forms.GroupBox();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.textBoxDelimiter = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxEncoding = new System.Windows.Forms.GroupBox();
            this.comboBoxEncoding = new System.Windows.Forms.ComboBox();
            this.checkBoxFirstNameFirst = new System.Windows.Forms.CheckBox();
            this.groupBoxImportFormat.SuspendLayout();
            this.groupBoxEncoding.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonPirila
            // 
            resources.ApplyResources(this.radioButtonPirila, "radioButtonPirila");
            this.radioButtonPirila.Checked = true;
            this.radioButtonPirila.Name = "radioButtonPirila";
            this.radioButtonPirila.TabStop = true;
            this.radioButtonPirila.UseVisualStyleBackColor = true;
            // 
            // radioButtonETiming
            // 
            resources.ApplyResources(this.radioButtonETiming, "radioButtonETiming");
            this.radioButtonETiming.Name = "radioButtonETiming";
            this.radioButtonETiming.UseVisualStyleBackColor = true;
            this.radioButtonETiming.CheckedChanged += new System.EventHandler(this.radioButtonETiming_CheckedChanged);
            // 
            // groupBoxImportFormat
            // 
            this.groupBoxImportFormat.Controls.Add(this.radioButtonPirila);
            this.groupBoxImportFormat.Controls.Add(this.radioButtonETiming);
            resources.ApplyResources(this.groupBoxImportFormat, "groupBoxImportFormat");
            this.groupBoxImportFormat.Name = "groupBoxImportFormat";
            this.groupBoxImportFormat.TabStop = false;
            // 
            // labelSeparator
            // 
            resources.ApplyResources(this.labelSeparator, "labelSeparator");
            this.labelSeparator.Name = "labelSeparator";
            // 
            // textBoxDelimiter
            // 
            resources.ApplyResources(this.textBoxDelimiter, "textBoxDelimiter");
            this.textBoxDelimiter.Name = "textBoxDelimiter";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxEncoding
            // 
            this.groupBoxEncoding.Controls.Add(this.comboBoxEncoding);
            resources.ApplyResources(this.groupBoxEncoding, "groupBoxEncoding");
            this.groupBoxEncoding.Name = "groupBoxEncoding";
            this.groupBoxEncoding.TabStop = false;
            // 
            // comboBoxEncoding
            // 
            this.comboBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoding.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEncoding, "comboBoxEncoding");
            this.comboBoxEncoding.Name = "comboBoxEncoding";
            // 
            // checkBoxFirstNameFirst
            // 
            resources.ApplyResources(this.checkBoxFirstNameFirst, "checkBoxFirstNameFirst");
            this.checkBoxFirstNameFirst.Name = "checkBoxFirstNameFirst";
            this.checkBoxFirstNameFirst.UseVisualStyleBackColor = true;
            // 
            // TeamImportSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxFirstNameFirst);
            this.Controls.Add(this.groupBoxEncoding);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxDelimiter);
            this.Controls.Add(this.labelSeparator);
            this.Controls.Add(this.groupBoxImportFormat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeamImportSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxImportFormat.ResumeLayout(false);
            this.groupBoxImportFormat.PerformLayout();
            this.groupBoxEncoding.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
