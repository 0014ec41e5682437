/*
 * Lets the user choose how backup labels are sorted and which fields are printed, and remembers
 * the choices in the BackupLabels settings section. The constructor loads the stored values into
 * the controls. OK copies the controls into Settings and SortType, saves them and closes with
 * DialogResult.OK, while Cancel or closing the window leaves DialogResult.Cancel.
 */
using System;
using ObriRio.SettingsHandler;
using ObriRio.PreRaceClient.Engines;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Forms
{
  public partial class BackupLabelSettingsForm : System.Windows.Forms.Form
  {
    #region Settings

    /// <summary>
    /// Stored values are strings: the sort type is 0, 1 or 2, and each flag is 1 or 0.
    /// </summary>
    private const string SETTINGS_BACKUP_SECTION = "BackupLabels";
    private const string SETTINGS_BACKUP_SECTION_SORT_TYPE = "SortType";
    private const string SETTINGS_BACKUP_SECTION_PRINT_STARTTIMES = "PrintStartTimes";
    private const string SETTINGS_BACKUP_SECTION_PRINT_COMPNOS = "PrintCompNos";
    private const string SETTINGS_BACKUP_SECTION_PRINT_COURSES = "PrintCourses";

    #endregion Settings


    /// <summary>
    /// Filled from the controls only in the OK handler, so callers should read these only when the
    /// dialog result is OK.
    /// </summary>
    public BackupLabelSettings Settings { get; private set; }
    public BackupLabelPrinterContentProvider.SortTypes SortType { get; private set; }


    public BackupLabelSettingsForm(bool isRelay, ILanguageProvider language)
    {
      InitializeComponent();

      // Preset so that any close other than OK reports Cancel.
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Settings = new BackupLabelSettings() { IsRelay = isRelay };

      LoadSettings();

      this.textBoxInstructions.Text = language.GetString("EMIT_BACKUP_CARD_PRINT_INSTRUCTIONS.Text");
    }

    /// <summary>
    /// Sort type 0 selects start and start time, 1 selects start time, and anything else selects
    /// clubs (the default is 2). An exception stops loading at that point and is swallowed, so the
    /// remaining controls keep their designer defaults: clubs selected and all boxes unchecked.
    /// </summary>
    private void LoadSettings()
    {
      try
      {
        Section section = new Settings().GetSection(SETTINGS_BACKUP_SECTION);

        string sortType = section.GetEntryValue(SETTINGS_BACKUP_SECTION_SORT_TYPE, @"2");
        if (sortType == "0")
          radioButtonOrderByStartAndStartTime.Checked = true;
        else if (sortType == "1")
          radioButtonOrderByStartTime.Checked = true;
        else
          radioButtonOrderByClubs.Checked = true;

        if (section.GetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_STARTTIMES, @"0") == "1")
          checkBoxPrintStartTime.Checked = true;

        if (section.GetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_COMPNOS, @"0") == "1")
          checkBoxPrintCompetitionNumbers.Checked = true;

        if (section.GetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_COURSES, @"0") == "1")
          checkBoxPrintCourses.Checked = true;
      }
      catch { }
    }

    private void SaveSettings()
    {
      try
      {
        Section section = new Settings().GetSection(SETTINGS_BACKUP_SECTION);

        // Starts at 0 and is overridden by whichever later radio button is checked, mirroring the
        // codes LoadSettings reads.
        string sortType = "0";
        if (radioButtonOrderByStartTime.Checked)
          sortType = "1";
        if (radioButtonOrderByClubs.Checked)
          sortType = "2";
        section.SetEntryValue(SETTINGS_BACKUP_SECTION_SORT_TYPE, sortType);

        section.SetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_STARTTIMES, checkBoxPrintStartTime.Checked ? "1" : "0");
        section.SetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_COMPNOS, checkBoxPrintCompetitionNumbers.Checked ? "1" : "0");
        section.SetEntryValue(SETTINGS_BACKUP_SECTION_PRINT_COURSES, checkBoxPrintCourses.Checked ? "1" : "0");
      }
      catch { }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }


    private void buttonOk_Click(object sender, EventArgs e)
    {
      // DialogResult is set before Close so the caller sees OK.
      this.DialogResult = System.Windows.Forms.DialogResult.OK;

      this.Settings.PrintCompetitionNumbers = checkBoxPrintCompetitionNumbers.Checked;
      this.Settings.PrintCourse = checkBoxPrintCourses.Checked;
      this.Settings.PrintStartTime = checkBoxPrintStartTime.Checked;

      if (radioButtonOrderByClubs.Checked)
        SortType = BackupLabelPrinterContentProvider.SortTypes.Club;
      else if (radioButtonOrderByStartTime.Checked)
        SortType = BackupLabelPrinterContentProvider.SortTypes.StartTime;
      else
        SortType = BackupLabelPrinterContentProvider.SortTypes.StartAndStartTime;

      SaveSettings();

      this.Close();
    }
  }
}
