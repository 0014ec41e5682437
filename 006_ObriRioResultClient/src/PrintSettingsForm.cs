/*
 * Shows a tabbed dialog that reads print options from named sections of the race client settings,
 * lets the user edit them, and writes them back when OK or Enter is used. The constructor stores
 * the caller's PrintEngine, PrintSettings, day count, relay flag and requested tab, removes the
 * tabs the caller disallows, and fills the HTML print-type combo. The Shown handler then creates
 * one Settings instance, runs every Load method on it and selects the requested tab. DoOk applies
 * any chosen font and page setup to the PrintEngine and runs every Save method on a new Settings
 * instance. Those Save methods copy values into the PrintSettings only for the section whose tab
 * was requested. Entries are stored as strings: check boxes as "1" or "0", radio groups as "0",
 * "1" or "2", and print types by their enum names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ObriRio.PrintingEngine;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient
{
    /// <summary>
    /// User interface for different print settings
    /// </summary>
    public class PrintSettingsForm : Form
    {
        /// <summary>
        /// Indicates that General tab is selected when the form is shown
        /// </summary>
        public const int GENERAL_TAB = 1;

        /// <summary>
        /// Indicates that Split Times tab is selected when the form is shown
        /// </summary>
        public const int SPLIT_TIMES_TAB = 2;

        /// <summary>
        /// Indicates that Press Shortform tab is selected when the form is shown
        /// </summary>
        public const int PRESS_TAB = 3;

        /// <summary>
        /// Indicates that Separate character tab is selected when the form is shown
        /// </summary>
        public const int SEPARATE_CHAR_TAB = 4;

        /// <summary>
        /// Indicates that Automatic prints tab is selected when the form is shown
        /// </summary>
        public const int AUTO_TAB = 5;

        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION = "print_settings_split";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_TYPE = "type";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES = "long_club_names";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST = "first_name_first";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_BEST_COUNT = "best_count";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_COLORS = "colors";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_CONTROL_CODES = "control_codes";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME = "cumulative_time";

        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION = "print_settings_separate";
        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION_CHAR = "separate_char";
        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS = "long_club_names";
        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST = "first_name_first";
        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES = "splittimes";
        /// <summary>
        /// Id for the separate char section in the settings file
        /// </summary>
        public const string SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL = "alphabetical";

        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION = "print_settings_press";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_TYPE = "type";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_BEST_COUNT = "best_count";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_TOTAL_TIMES = "total_times";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_COMPNO = "compno";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES = "long_club_names";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST = "first_name_first";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_SUMMARY_LINE = "summary_line";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_PRESS_SECTION_COMBINED = "combined_results";

        /// <summary>
        /// Id for the print best section in the settings file
        /// </summary>
        public const string SETTINGS_BEST_SECTION = "print_settings_best";
        /// <summary>
        /// Id for the print best section in the settings file
        /// </summary>
        public const string SETTINGS_BEST_SECTION_AMOUNT = "amount";

        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION = "final_results";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_FIRST_NAME_FIRST = "first_name_first";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_LONG_CLUB_NAMES = "long_club_names";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS = "include_dns";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS = "print_ready_for_awards";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS = "includeOutsiders";
        /// <summary>
        /// Id for the final results section in the settings file
        /// </summary>
        public const string SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT = "outsidersText";


        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION = "autoprints";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL = "print_disq_proposal";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION_PRINT_HTML = "print_html";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION_HTML_FILE = "html_file";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE = "html_print_type";
        /// <summary>
        /// Id for the print settings section in the settings file
        /// </summary>
        public const string SETTINGS_AUTO_SECTION_MULTIDAY_PRINT_TYPE = "multiday_print_type";

        /// <summary>
        /// Id for the active prints section in the settings file
        /// </summary>
        public const string SETTINGS_ACTIVE_PRINTS_SECTION = "active_prints";

        /// <summary>
        /// Provides the current print font and page settings that the dialogs start from, and
        /// receives the new ones in DoOk.
        /// </summary>
        private PrintEngine printEngine;
        /// <summary>
        /// Settings of the current print job, which may be null; when null, every Save method only
        /// writes to the settings sections. When not null, only the fields of the section named by
        /// showTab are changed.
        /// </summary>
        private PrintSettings printSettings;

        /// <summary>
        /// Layout table passed unchanged to PrintObject when the combo box, the automatic print
        /// list and the PrintObject items are built; this form never reads it itself.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;
        /// <summary>
        /// Holds one of the *_TAB constants, not a page index, since the pages are added in the
        /// order General, Prints, Auto, Split Times, Press, Separate char. The Shown handler maps
        /// the constant to a page object, and each Save method compares it with its own constant
        /// before touching printSettings.
        /// </summary>
        private int showTab = GENERAL_TAB;
        /// <summary>
        /// Number of race days. Above 1, the combined-results box is shown, the automatic print
        /// list is filled and saved, and the active prints list is loaded with its multiday flag
        /// set.
        /// </summary>
        private int dayCount = 1;
        /// <summary>
        /// Font picked in the font dialog. It is held here until DoOk, so Cancel discards it; null
        /// means the engine font is left alone.
        /// </summary>
        private Font selectedFont;
        /// <summary>
        /// Page setup accepted in the page dialog. Like selectedFont, it is applied only in DoOk,
        /// and null means no change.
        /// </summary>
        private PageSettings pageSettings;
        /// <summary>
        /// When true, the Shown handler uses a larger bold tab font and hides the outsiders
        /// controls.
        /// </summary>
        private bool bigSize;
        /// <summary>
        /// Relay mode hides controls on the General, Press and Auto tabs and removes the Separate
        /// char tab; see the Load methods.
        /// </summary>
        private bool relay;
        /// <summary>
        /// Supplies display strings and the language code for PrintObject items, and the hint text
        /// shown by CheckFileType.
        /// </summary>
        private ILanguageProvider langProvider;
        private bool allowActivePrintsChange;
        /// <summary>
        /// Set by the active prints ItemCheck handler whenever a change is accepted.
        /// SaveActivePrints writes nothing while it is false, and callers can read it after the
        /// dialog closes.
        /// </summary>
        public bool ActivePrintsChanged { get; private set; } 

        private IContainer components;
        private TabControl tabControlMain;
        private TabPage tabPageGeneral;
        private TabPage tabPageSplitTimes;
        private Button buttonOk;
        private Button buttonCancel;
        private Button buttonFontSettings;
        private Button buttonPageSettings;
        private CheckBox checkBoxLongClubNames;
        private CheckBox checkBoxFirstNameFirst;
        private RadioButton radioButtonAll;
        private GroupBox groupBoxPrints;
        private RadioButton radioButtonBest;
        private RadioButton radioButtonOkStatus;
        /// <summary>
        /// Best count for split time prints. The KeyPress filter keeps typed input to digits; the
        /// value is used as a number only when radioButtonBest is selected, but it is saved as
        /// best_count whatever the selection.
        /// </summary>
        private TextBox textBoxBestCount;
        private TabPage tabPagePress;
        private TabPage tabPageSeparateChar;
        private TabPage tabPageAuto;
        /// <summary>
        /// Delimiter for the delimited text export. It is saved exactly as typed, with no length
        /// check.
        /// </summary>
        private TextBox textBoxSeparateChar;
        private Label labelSeparateChar;
        private CheckBox checkBoxSeparateFirstNameFirst;
        private CheckBox checkBoxSeparateLongClubnames;
        private CheckBox checkBoxAlphabetical;
        private CheckBox checkBoxSeparateSplittimes;
        private CheckBox checkBoxPressTotalTimes;
        private GroupBox groupBoxPressPrint;
        /// <summary>
        /// Best count for the press short form. It follows the same rules as textBoxBestCount, but
        /// is used when radioButtonPressBest is selected.
        /// </summary>
        private TextBox textBoxPressBest;
        private RadioButton radioButtonPressBest;
        private RadioButton radioButtonPressPrintAll;
        private CheckBox checkBoxPressFirstNameFirst;
        private CheckBox checkBoxPressLongClubnames;
        private CheckBox checkBoxPressCompNo;
        private CheckBox checkBoxPressSummaryLine;
        private RadioButton radioButtonPressOk;
        private GroupBox groupBoxPrintSettings;
        private GroupBox groupBoxFinalResults;
        private CheckBox checkBoxFinalResultsLongClubNames;
        private CheckBox checkBoxFinalResultsFirstNameFirst;
        private CheckBox checkBoxIncludeDNS;
        private CheckBox checkBoxPrintReadyForAwards;
        private CheckBox checkBoxAutoPrintHtml;
        private Button buttonAutoBrowse;
        private TextBox textBoxAutoprintHtml;
        private CheckBox checkBoxAutoPrintDisqProposal;
        private SaveFileDialog saveFileDialog1;
        private TextBox textBoxOutsidersText;
        private CheckBox checkBoxIncludeOutsiders;
        private CheckBox checkBoxSplitColors;
        private CheckBox checkBoxSplitControlCodes;
        /// <summary>
        /// Visible only when dayCount is above 1 and the race is not a relay. It is saved as "1"
        /// only when the day count is also above 1.
        /// </summary>
        private CheckBox checkBoxPressCombinedResults;
        private TabPage tabPagePrints;
        private Label labelActivePrints;
        /// <summary>
        /// Items are PrintObject instances. CheckOnClick is on, and the ItemCheck handler refuses
        /// to uncheck mandatory prints.
        /// </summary>
        private CheckedListBox checkedListBoxActivePrints;
        private CheckBox checkBoxSplitCumulativeTimes;
        /// <summary>
        /// Drop-down list style, so only items added by LoadPrintTypes can be chosen. Its selection
        /// is stored by enum name and compared with the file extension in CheckFileType.
        /// </summary>
        private ComboBox comboBoxAutoprintHtmlType;
        private GroupBox groupBoxAutoPrints;
        /// <summary>
        /// Filled only for multiday races: EFinished at index 0, which is kept checked, and
        /// EMultiDayResults at index 1.
        /// </summary>
        private CheckedListBox checkedListBoxAutomaticPrints;

        /// <summary>
        /// Control values are loaded in the Shown handler, not here. The only settings read during
        /// construction is the active prints section that LoadPrintTypes passes to PrintObject.
        /// </summary>
        public PrintSettingsForm(PrintEngine printEngine, int visibleTab, PrintSettings ps, bool bigSize, bool showAutoTab, int dayCount, bool relay, ILanguageProvider langProvider, bool allowActivePrintsChange, Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            
            // Controls must exist before the tab removals, the visibility change and the combo
            // fill below.
            InitializeComponent();
            this.printEngine = printEngine;
            showTab = visibleTab;
            // Preset to Cancel; only DoOk assigns OK, so the other close paths in this form keep
            // this value.
            DialogResult = DialogResult.Cancel;
            printSettings = ps;
            this.bigSize = bigSize;
            if (!showAutoTab)
            {
                // Removing the page hides it, but its controls remain as fields, so
                // LoadAutoSettings and SaveAutoSettings still run against them.
                tabControlMain.TabPages.Remove(tabPageAuto);
            }
            if (!allowActivePrintsChange)
            {
                tabControlMain.TabPages.Remove(tabPagePrints);
            }
            this.dayCount = dayCount;
            this.relay = relay;
            // Combined results apply only to multiday races. LoadPressSettings hides the box again
            // in relay mode.
            checkBoxPressCombinedResults.Visible = dayCount > 1;
            this.langProvider = langProvider;
            this.printLayouts = printLayouts;

            // Must run before the form is shown, because LoadAutoSettings selects the stored print
            // type among the items added here.
            LoadPrintTypes();
            
        }

        /// <summary>
        /// Fills comboBoxAutoprintHtmlType with PrintObject items built from the six supported
        /// prints. It passes the active prints section read from a fresh Settings instance, so
        /// which items appear is decided by PrintObject.LoadPrintsToCombo.
        /// </summary>
        private void LoadPrintTypes()
        {
            PrintObject.LoadPrintsToCombo(comboBoxAutoprintHtmlType, GetActivePrintsSection(), false, false, langProvider, printLayouts,
                GetSupportedPrintsForAutomaticHtmlPrint());
        }

        /// <summary>
        /// Yields the prints offered for automatic file output, one at a time as enumerated.
        /// CheckFileType pairs EFinished and ECoursobriRio with .html and the four IOF and XML
        /// prints with .xml.
        /// </summary>
        private IEnumerable<PrintObject.Prints> GetSupportedPrintsForAutomaticHtmlPrint()
        {
            yield return PrintObject.Prints.EFinished;
            yield return PrintObject.Prints.ECoursobriRio;
            yield return PrintObject.Prints.EIOF;
            yield return PrintObject.Prints.EIOF3;
            yield return PrintObject.Prints.ECourseIofXml;
            yield return PrintObject.Prints.ECourseIofXml3;
        }

        /// <summary>
        /// Creates and populates the settings file
        /// </summary>
        /// <returns>A ready to use Settings instance</returns>
        private static Settings GetSettings()
        {
            // Each call creates a new Settings instance. Within one load or save pass, the methods
            // share a single instance because it is passed to them as a parameter.
            Settings settings = Settings.CreateRaceClientSettings();
            return settings;
        }

        /// <summary>
        /// Get active prints section
        /// </summary>
        /// <returns>Active print section</returns>
        public static Section GetActivePrintsSection()
        {
            // Static, so other code can read the active prints section without a form instance. It
            // builds its own Settings object on every call.
            return GetSettings().GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
        }

        /// <summary>
        /// Loads active prints section
        /// </summary>
        /// <param name="settings"></param>
        private void LoadActivePrints(Settings settings)
        {
            // The same section key is written back by SaveActivePrints, one entry per print enum
            // name.
            Section section = settings.GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
            // PrintObject fills the list and sets its check states from the section, receiving
            // dayCount > 1 and the relay flag. The ItemCheck handler is already attached by
            // InitializeComponent, so any check change made while filling also passes through it.
            PrintObject.LoadPrintsToCheckedListBox(checkedListBoxActivePrints, section, dayCount > 1, relay, langProvider, null);
        }

        /// <summary>
        /// Restores the automatic print options. A stored value other than "1" leaves a check box
        /// in its initial state.
        /// </summary>
        private void LoadAutoSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_AUTO_SECTION);

            // Missing entries default to "0", so both automatic outputs start disabled on a new
            // settings file.
            string pDisqProp = section.GetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "0");
            if (pDisqProp == "1")
            {
                checkBoxAutoPrintDisqProposal.Checked = true;
            }

            string pHtml = section.GetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "0");
            if (pHtml == "1")
            {
                checkBoxAutoPrintHtml.Checked = true;
            }

            // The path is shown as stored, even when the HTML flag is off. SaveAutoSettings clears
            // it when output stays off.
            string autoHtml = section.GetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, "");
            textBoxAutoprintHtml.Text = autoHtml;

            // The type is stored as the enum name, for example "EFinished", and compared with each
            // combo item's Print.ToString(). A missing entry defaults to EFinished.
            string autoHtmlType = section.GetEntryValue(SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE, PrintObject.Prints.EFinished.ToString());
            
            foreach (PrintObject po in comboBoxAutoprintHtmlType.Items)
            {
                if (po.Print.ToString() == autoHtmlType)
                {
                    // Setting SelectedItem raises SelectedIndexChanged, which runs CheckFileType.
                    // Because the path was loaded just above, a mismatched extension shows its
                    // hint as the dialog opens.
                    comboBoxAutoprintHtmlType.SelectedItem = po;
                    break;
                }
            }

            // Reached when nothing matched, for example when the stored type is not among the
            // combo items; the first item is used instead.
            if (comboBoxAutoprintHtmlType.SelectedIndex < 0)
            {
                comboBoxAutoprintHtmlType.SelectedIndex = 0;
            }

            //Multiday prints
            if (dayCount > 1)
            {
                // Stored as a "|"-separated list such as "EFinished|EMultiDayResults", and only
                // the presence of the multiday name is tested. A missing entry defaults to
                // "EFinished", which gives false.
                bool autoMulti =
                    section.GetEntryValue(
                        SETTINGS_AUTO_SECTION_MULTIDAY_PRINT_TYPE,
                        PrintObject.Prints.EFinished.ToString())
                        .Contains(PrintObject.Prints.EMultiDayResults.ToString());

                // The group is made visible only here, for multiday races.
                groupBoxAutoPrints.Visible = true;

                PrintObject p1 = new PrintObject(PrintObject.Prints.EFinished, langProvider, langProvider.GetLanguageCode(), printLayouts);
                PrintObject p2 = new PrintObject(PrintObject.Prints.EMultiDayResults, langProvider, langProvider.GetLanguageCode(), printLayouts);
                
                // Index 0 must stay EFinished and index 1 EMultiDayResults, because the ItemCheck
                // handler locks index 0 and SaveAutoSettings reads index 1.
                checkedListBoxAutomaticPrints.Items.Add(p1, true);
                checkedListBoxAutomaticPrints.Items.Add(p2, autoMulti);
            }
            if (relay)
            {
                // Unchecked before hiding, so SaveAutoSettings stores print_html "0" and an empty
                // file path for relay races.
                checkBoxAutoPrintHtml.Checked = false;
                checkBoxAutoPrintHtml.Visible = false;
                textBoxAutoprintHtml.Visible = false;
                buttonAutoBrowse.Visible = false;
                comboBoxAutoprintHtmlType.Visible = false;
            }
        }

        /// <summary>
        /// Restores the General tab's final results options. Here first_name_first defaults to off,
        /// unlike the split, press and separate sections, and print_ready_for_awards defaults to
        /// on.
        /// </summary>
        private void LoadFinalResultsSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_FINAL_RESULTS_SECTION);

            // The split constants hold the same key strings as the final results ones. The entries
            // read are therefore this section's first_name_first and long_club_names.
            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "0") == "1")
            {
                checkBoxFinalResultsFirstNameFirst.Checked = true;
            }
            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0") == "1")
            {
                checkBoxFinalResultsLongClubNames.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "0") == "1")
            {
                checkBoxIncludeDNS.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "1") == "1")
            {
                checkBoxPrintReadyForAwards.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "0") == "1")
            {
                checkBoxIncludeOutsiders.Checked = true;
            }

            // Free text with an empty default. It is loaded even when bigSize or relay mode hides
            // the box.
            string outsidersText = section.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT, "");
            textBoxOutsidersText.Text = outsidersText;

            // Relay mode hides the award and outsiders controls, but their values are still loaded
            // here and saved by SaveFinalResultsSettings.
            if (relay)
            {
                checkBoxPrintReadyForAwards.Visible = false;
                checkBoxIncludeOutsiders.Visible = false;
                textBoxOutsidersText.Visible = false;
                // In relay mode the label is replaced with a fixed string, in place of the
                // resource text.
                checkBoxFinalResultsLongClubNames.Text = "Pitkät seuranimet";
            }
        }

        /// <summary>
        /// Reads type "0" as All, "1" as OK status only and any other value as Best.
        /// SaveSplitSettings writes "2" for Best, and the Shown handler focuses the count box for
        /// "2".
        /// </summary>
        private void LoadSplitSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_SPLIT_SECTION);
            string type = section.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
            if (type == "0")
            {
                radioButtonAll.Checked = true;
            }
            else if(type == "1")
            {
                radioButtonOkStatus.Checked = true;
            }
            else
            {
                radioButtonBest.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0") == "1")
            {
                checkBoxLongClubNames.Checked = true;
            }

            // First name first, colors and cumulative times default to on; long club names and
            // control codes default to off.
            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "1") == "1")
            {
                checkBoxFirstNameFirst.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "1") == "1")
            {
                checkBoxSplitColors.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "0") == "1")
            {
                checkBoxSplitControlCodes.Checked = true;
            }
            if (section.GetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "1") == "1")
            {
                checkBoxSplitCumulativeTimes.Checked = true;
            }

            // The default best count is 10, and the stored text is shown without parsing.
            string bestCount = section.GetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, "10");
            textBoxBestCount.Text = bestCount;
        }

        /// <summary>
        /// Press type codes differ from the split codes: "1" is Best and any other non-zero value
        /// is OK status. This matches SavePressSettings, which writes "2" for OK, and the press
        /// focus rule in the Shown handler.
        /// </summary>
        private void LoadPressSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_PRESS_SECTION);

            // SETTINGS_SPLIT_SECTION_TYPE and _BEST_COUNT hold the same key strings as the press
            // constants, so these read this section's type and best_count.
            string type = section.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
            if (type == "0")
            {
                radioButtonPressPrintAll.Checked = true;
            }
            else if (type == "1")
            {
                radioButtonPressBest.Checked = true;
            }
            else
            {
                radioButtonPressOk.Checked = true;
            }

            string bestCount = section.GetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, "10");
            textBoxPressBest.Text = bestCount;

            // Total times and first name first default to on; company number, long club names,
            // summary line and combined results default to off.
            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "1") == "1")
            {
                checkBoxPressTotalTimes.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "0") == "1")
            {
                checkBoxPressCompNo.Checked = true;
            }
            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "0") == "1")
            {
                checkBoxPressLongClubnames.Checked = true;
            }
            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "1") == "1")
            {
                checkBoxPressFirstNameFirst.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "0") == "1")
            {
                checkBoxPressSummaryLine.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "0") == "1")
            {
                checkBoxPressCombinedResults.Checked = true;
            }

            // Relay hides four options, but their check states are still loaded here and written
            // by SavePressSettings.
            if (relay)
            {
                checkBoxPressTotalTimes.Visible = false;
                checkBoxPressCompNo.Visible = false;
                checkBoxPressSummaryLine.Visible = false;
                checkBoxPressCombinedResults.Visible = false;
            }
        }

        /// <summary>
        /// For relay races the tab is removed before anything is read, so its controls keep their
        /// designer values.
        /// </summary>
        private void LoadSeparateCharSettings(Settings settings)
        {
            if(relay)
            {
                tabControlMain.TabPages.Remove(tabPageSeparateChar);
                return;
            }
            Section section = settings.GetSection(SETTINGS_SEPARATE_CHAR_SECTION);

            // The default delimiter is a semicolon; the text is used as stored.
            string separateChar = section.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_CHAR, ";");
            textBoxSeparateChar.Text = separateChar;

            if (section.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS, "0") == "1")
            {
                checkBoxSeparateLongClubnames.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST, "1") == "1")
            {
                checkBoxSeparateFirstNameFirst.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "0") == "1")
            {
                checkBoxSeparateSplittimes.Checked = true;
            }

            if (section.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "0") == "1")
            {
                checkBoxAlphabetical.Checked = true;
            }
        }

        /// <summary>
        /// Writes one entry per list item, keyed by the print's enum name, with "1" if checked and
        /// "0" otherwise. Nothing is written when the user changed nothing.
        /// </summary>
        private void SaveActivePrints(Settings settings)
        {
            if (!ActivePrintsChanged)
            {
                return;
            }
            Section section = settings.GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
            for(int i=0; i < checkedListBoxActivePrints.Items.Count; i++)
            {
                bool b = checkedListBoxActivePrints.GetItemChecked(i);
                // The cast relies on every item being a PrintObject, as LoadPrintsToCheckedListBox
                // adds them.
                PrintObject po = (PrintObject)checkedListBoxActivePrints.Items[i];
                if (b)
                {
                    section.SetEntryValue(po.Print.ToString(), "1");
                }
                else
                {
                    section.SetEntryValue(po.Print.ToString(), "0");
                }
            }
        }

        /// <summary>
        /// Writes the Auto tab options even when that tab was removed, because its controls still
        /// hold the loaded values.
        /// </summary>
        private void SaveAutoSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_AUTO_SECTION);

            if (checkBoxAutoPrintDisqProposal.Checked)
            {
                section.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "0");
            }
            string s = textBoxAutoprintHtml.Text;
            
            // Both a path and the checked box are required. For example, a checked box with an
            // empty path stores print_html "0" and html_file "", so the path is dropped whenever
            // output is off.
            if (s.Length > 0 && checkBoxAutoPrintHtml.Checked)
            {
                section.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, s);
                section.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, "");
                section.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "0");
            }
            
            // Falls back to EFinished when no combo item is selected.
            string tx = PrintObject.Prints.EFinished.ToString();
            PrintObject po = comboBoxAutoprintHtmlType.SelectedItem as PrintObject;
            if (po != null)
            {
                tx = po.Print.ToString();
            }
            section.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE, tx);

            //Multiday prints
            if (dayCount > 1)
            {
                // EFinished is always first; a checked index 1 appends "|EMultiDayResults", giving
                // "EFinished|EMultiDayResults". For single-day races the entry is not written, so
                // any earlier value stays.
                string mps = PrintObject.Prints.EFinished.ToString();
                if (checkedListBoxAutomaticPrints.CheckedIndices.Contains(1))
                {
                    mps += String.Format("|{0}", PrintObject.Prints.EMultiDayResults);
                }

                section.SetEntryValue(SETTINGS_AUTO_SECTION_MULTIDAY_PRINT_TYPE, mps);
            }
        }

        /// <summary>
        /// Writes every final results option to the section. It copies them into printSettings only
        /// when the dialog was opened on the General tab.
        /// </summary>
        private void SaveFinalResultsSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_FINAL_RESULTS_SECTION);

            if (checkBoxFinalResultsLongClubNames.Checked)
            {
                // The print job update depends on the tab the caller requested, not on the tab
                // visible when OK is pressed.
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.longClubNames = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "1");
            }
            else
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.longClubNames = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0");
            }
            if (checkBoxFinalResultsFirstNameFirst.Checked)
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.firstNameFirst = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "1");
            }
            else
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.firstNameFirst = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "0");
            }

            if (checkBoxIncludeDNS.Checked)
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.includeDns = true;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "1");
            }
            else
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.includeDns = false;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "0");
            }

            if (checkBoxPrintReadyForAwards.Checked)
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.showReadyForAwards = true;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "1");
            }
            else
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.showReadyForAwards = false;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "0");
            }

            if (checkBoxIncludeOutsiders.Checked)
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.includeOutsiderInResults = true;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "1");
            }
            else
            {
                if (printSettings != null && showTab == GENERAL_TAB)
                {
                    printSettings.includeOutsiderInResults = false;
                }
                section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "0");
            }

            // Saved as typed, including when empty, and copied to the print job under the same
            // General tab condition.
            string outsiderText = textBoxOutsidersText.Text;
            if (printSettings != null && showTab == GENERAL_TAB)
            {
                printSettings.outsidersText = outsiderText;
            }
            section.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT, outsiderText);
        }

        /// <summary>
        /// Follows the same pattern for the delimited export; printSettings is changed only when
        /// showTab is SEPARATE_CHAR_TAB.
        /// </summary>
        private void SaveSeparateCharSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_SEPARATE_CHAR_SECTION);

            // Stored verbatim, so an empty box stores an empty delimiter.
            section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_CHAR, textBoxSeparateChar.Text);
            if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
            {
                printSettings.separateChar = textBoxSeparateChar.Text;
            }

            if (checkBoxSeparateLongClubnames.Checked)
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.longClubNames = true;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS, "1");
            }
            else
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.longClubNames = false;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS, "0");
            }
            if (checkBoxSeparateFirstNameFirst.Checked)
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.firstNameFirst = true;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST, "1");
            }
            else
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.firstNameFirst = false;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST, "0");
            }

            if (checkBoxSeparateSplittimes.Checked)
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.splitTimes = true;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "1");
            }
            else
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.splitTimes = false;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "0");
            }

            if (checkBoxAlphabetical.Checked)
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.alphabetical = true;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "1");
            }
            else
            {
                if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
                {
                    printSettings.alphabetical = false;
                }
                section.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "0");
            }
        }

        /// <summary>
        /// Press codes: "0" all, "1" best, "2" OK status. For example, opening on PRESS_TAB with
        /// Best selected and "15" typed gives printAll false, bestCount 15 and type "1".
        /// </summary>
        private void SavePressSettings(Settings settings)
        {
            Section section = settings.GetSection(SETTINGS_PRESS_SECTION);

            if (radioButtonPressPrintAll.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printAll = true;
                    printSettings.bestCount = 0;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
            }
            else if (radioButtonPressBest.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printAll = false;
                    // An empty box leaves bestCount at its previous value. Typed text is limited
                    // to digits by the KeyPress filter before Convert.ToInt32 reads it.
                    if (textBoxPressBest.Text.Length > 0)
                    {
                        printSettings.bestCount = Convert.ToInt32(textBoxPressBest.Text);
                    }
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printAll = false;
                    printSettings.bestCount = 0;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "2");
            }
            // The count text is stored for every selection, so it reappears the next time the
            // dialog opens.
            section.SetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, textBoxPressBest.Text);

            if (checkBoxPressTotalTimes.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printTotalTimes = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printTotalTimes = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "0");
            }
            if (checkBoxPressCompNo.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printCompNo = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.printCompNo = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "0");
            }
            if (checkBoxPressLongClubnames.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.longClubNames = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.longClubNames = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "0");
            }
            if (checkBoxPressFirstNameFirst.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.firstNameFirst = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.firstNameFirst = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "0");
            }

            if (checkBoxPressSummaryLine.Checked)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.summaryLine = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.summaryLine = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "0");
            }

            // Saved as "1" only for multiday races, whatever the box holds, because for a single
            // day the box is hidden yet may have been loaded as checked.
            if (checkBoxPressCombinedResults.Checked && dayCount > 1)
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.totalResults = true;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "1");
            }
            else
            {
                if (printSettings != null && showTab == PRESS_TAB)
                {
                    printSettings.totalResults = false;
                }
                section.SetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "0");
            }
        }

        /// <summary>
        /// Saves the settings about multiple splittimes prints to the settings object
        /// </summary>
        /// <param name="settings"></param>
        private void SaveSplitSettings(Settings settings)
        {
            // Split codes: "0" all, "1" OK status, "2" best. For example, opening on
            // SPLIT_TIMES_TAB with Best and "8" gives printAll false, bestCount 8 and type "2".
            Section section = settings.GetSection(SETTINGS_SPLIT_SECTION);

            // The chain has no final else, so if no radio button is checked, no type entry is
            // written and printSettings keeps its printAll and bestCount.
            if (radioButtonAll.Checked)
            {   if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.printAll = true;
                    printSettings.bestCount = 0;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
            }
            else if (radioButtonOkStatus.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.printAll = false;
                    printSettings.bestCount = 0;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "1");
            }
            else if (radioButtonBest.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.printAll = false;
                    // An empty box leaves bestCount as it was; printAll is still set to false.
                    if (textBoxBestCount.Text.Length > 0)
                    {
                        printSettings.bestCount = Convert.ToInt32(textBoxBestCount.Text);
                    }
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "2");
            }
            if (checkBoxLongClubNames.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.longClubNames = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "1");
            }
            else
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.longClubNames = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0");
            }
            if (checkBoxFirstNameFirst.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.firstNameFirst = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "1");
            }
            else
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.firstNameFirst = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "0");
            }

            if (checkBoxSplitColors.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.colors = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "1");
            }
            else
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.colors = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "0");
            }

            if (checkBoxSplitControlCodes.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.controlCodes = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "1");
            }
            else
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.controlCodes = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "0");
            }

            if (checkBoxSplitCumulativeTimes.Checked)
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.cumulativeTimes = true;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "1");
            }
            else
            {
                if (printSettings != null && showTab == SPLIT_TIMES_TAB)
                {
                    printSettings.cumulativeTimes = false;
                }
                section.SetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "0");
            }
            // Stored for every selection, like the press count.
            section.SetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, textBoxBestCount.Text);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The OK button and the Enter key share DoOk, so both save identically.
            DoOk();
        }

        /// <summary>
        /// Nothing is saved, and the pending font and page choices are dropped with the form.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Loading happens here, after construction, with one Settings instance shared by all Load
        /// calls. LoadSeparateCharSettings may remove its page before the selection below.
        /// </summary>
        private void PrintSettingsForm_Shown(object sender, EventArgs e)
        {
            if (bigSize)
            {
                // Sets a 9.75 point bold font in the tab control's current family; the child
                // controls take it unless their own font is set.
                Font ft = new Font(tabControlMain.Font.FontFamily, 9.75f, FontStyle.Bold);
                tabControlMain.Font = ft;

                // Only hidden; their values are still loaded and saved.
                checkBoxIncludeOutsiders.Visible = false;
                textBoxOutsidersText.Visible = false;
            }

            Settings settings = GetSettings();
            LoadSplitSettings(settings);
            LoadSeparateCharSettings(settings);
            LoadPressSettings(settings);
            LoadFinalResultsSettings(settings);
            LoadAutoSettings(settings);
            LoadActivePrints(settings);

            // GENERAL_TAB and unknown values keep the page that is selected once the removals are
            // done.
            switch (showTab)
            {
                case SPLIT_TIMES_TAB:
                    tabControlMain.SelectedTab = tabPageSplitTimes;
                    Section section = settings.GetSection(SETTINGS_SPLIT_SECTION);
                    string type = section.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
                    // Type "2" means Best for the split section, so the count box gets focus with
                    // its text selected for typing over.
                    if (type == "2")
                    {
                        textBoxBestCount.Focus();
                        textBoxBestCount.SelectAll();
                    }
                    break;
                case PRESS_TAB:
                    tabControlMain.SelectedTab = tabPagePress;
                    Section pressSection = settings.GetSection(SETTINGS_PRESS_SECTION);
                    string pressType = pressSection.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
                    // The press section uses "1" for Best, so the same focus applies to its count
                    // box.
                    if (pressType == "1")
                    {
                        textBoxPressBest.Focus();
                        textBoxPressBest.SelectAll();
                    }
                    break;
                case SEPARATE_CHAR_TAB:
                    tabControlMain.SelectedTab = tabPageSeparateChar;
                    break;
                case AUTO_TAB:
                    tabControlMain.SelectedTab = tabPageAuto;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the page setup dialog on the engine's current page settings and keeps the result
        /// only on OK. The result is applied later, in DoOk.
        /// </summary>
        private void buttonPageSettings_Click(object sender, EventArgs e)
        {
            PageSetupDialog pageDialog = new PageSetupDialog();
            // Lets the dialog convert margins to and from millimetres on metric systems.
            pageDialog.EnableMetric = true;
            pageDialog.PageSettings = printEngine.PageSetting;
            DialogResult result = pageDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                pageSettings = pageDialog.PageSettings;
            }            
        }

        /// <summary>
        /// On OK the chosen font is held in selectedFont until DoOk. An exception from the dialog
        /// is passed to ErrorHandler.ReportError and leaves the earlier choice unchanged.
        /// </summary>
        private void buttonFontSettings_Click(object sender, EventArgs e)
        {
            try
            {
                FontDialog fontDialog = new FontDialog();
                fontDialog.Font = printEngine.PrintFont;
                DialogResult result = fontDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    selectedFont = fontDialog.Font;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(53, ex);
            }
        }

        /// <summary>
        /// Allows only numbers on the best count textbox
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event args</param>
        private void textBoxBestCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxPressBest_KeyPress(Object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void PrintSettingsForm_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Applies the font and page setup to the engine first, then writes all sections to one new
        /// Settings instance. The four section savers share printSettings fields such as
        /// longClubNames and firstNameFirst, but each writes them only under its own tab constant,
        /// so at most one of them changes the print job.
        /// </summary>
        private void DoOk()
        {
            if (selectedFont != null)
            {
                printEngine.SetFont(selectedFont);
            }
            if (pageSettings != null)
            {
                printEngine.SetPageSettings(pageSettings);
            }
            // Equivalent to GetSettings: a fresh instance, not the one used while loading.
            Settings settings = Settings.CreateRaceClientSettings();
            SaveSplitSettings(settings);
            SaveSeparateCharSettings(settings);
            SavePressSettings(settings);
            SaveFinalResultsSettings(settings);
            SaveAutoSettings(settings);
            SaveActivePrints(settings);
            // Set before Close, so the caller sees OK after the dialog closes.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// KeyPreview is on, so Enter pressed in any control, including the text boxes, saves and
        /// closes the dialog.
        /// </summary>
        private void PrintSettingsForm_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                DoOk();
            }

            if (e.KeyCode == Keys.Escape)
            {
                // Closes without saving. DialogResult is not set here, so it keeps its current
                // value, which the constructor preset to Cancel.
                Close();
            }
        }

        private void textBoxAutoTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxAutoAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxSlideShowInterval_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Puts the chosen path in the text box and checks it against the selected print type; a
        /// cancelled dialog leaves the text as it was. A local dialog is created on each click.
        /// </summary>
        private void buttonAutoBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // Two filter entries, HTML (*.htm) and XML (*.xml).
            saveFileDialog1.Filter = "HTML|*.htm|XML|*.xml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxAutoprintHtml.Text = saveFileDialog1.FileName;
                CheckFileType();
            }
        }

        /// <summary>
        /// Only shows a hint; it never changes the path or the selection. For example,
        /// "results.xml" with EFinished selected suggests .html, and "results.htm" with EIOF3
        /// suggests .xml.
        /// </summary>
        private void CheckFileType()
        {
            string name = textBoxAutoprintHtml.Text;
            
            if (!string.IsNullOrWhiteSpace(name))
            {
                // The suffix is compared without a dot and ignoring case, so "a.XML" matches, and
                // so does a name merely ending in "xml".
                if (name.EndsWith("xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    PrintObject po = comboBoxAutoprintHtmlType.SelectedItem as PrintObject;
                    if (po != null && (po.Print == PrintObject.Prints.EFinished || po.Print == PrintObject.Prints.ECoursobriRio))
                    {
                        Utilities.OkMessageBox(string.Format(langProvider.GetString("SUGGESTED_FILE_TYPE_IS.Text"), ".html"), MessageBoxIcon.Information);    
                    }
                } else if (name.EndsWith("html", StringComparison.InvariantCultureIgnoreCase) ||
                           name.EndsWith("htm", StringComparison.InvariantCultureIgnoreCase))
                {
                    PrintObject po = comboBoxAutoprintHtmlType.SelectedItem as PrintObject;
                    if (po != null && (po.Print == PrintObject.Prints.ECourseIofXml ||
                                       po.Print == PrintObject.Prints.ECourseIofXml3 ||
                                       po.Print == PrintObject.Prints.EIOF3 ||
                                       po.Print == PrintObject.Prints.EIOF))
                    {
                        Utilities.OkMessageBox(string.Format(langProvider.GetString("SUGGESTED_FILE_TYPE_IS.Text"), ".xml"), MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Raised before the check state changes. Setting NewValue back to Checked cancels the
        /// unchecking of a mandatory print without marking the list as changed; any other change,
        /// including a new check, sets ActivePrintsChanged.
        /// </summary>
        private void checkedListBoxActivePrints_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Unchecked && 
                PrintObject.MandatoryPrint(((PrintObject) checkedListBoxActivePrints.Items[e.Index]).Print))
            {
                e.NewValue = CheckState.Checked;
            }
            else
            {
                ActivePrintsChanged = true;
            }
        }

        /// <summary>
        /// Checks the file extension again whenever the print type changes, including the selection
        /// made while loading.
        /// </summary>
        private void comboBoxAutoprintHtmlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFileType();
        }

        /// <summary>
        /// Keeps EFinished at index 0 checked at all times, so the saved multiday entry always
        /// starts with it.
        /// </summary>
        private void checkedListBoxAutomaticPrints_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.Index == 0 && e.NewValue == CheckState.Unchecked)
            {
                e.NewValue = CheckState.Checked;
            }
        }

        /// <summary>
        /// Releases the designer container, if one was created, before the base form cleans up its
        /// controls.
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
        /// Creates and nests the controls, takes text, sizes and positions from the form's
        /// resources, and attaches the event handlers. KeyPreview lets the form's KeyDown see keys
        /// before the focused control. The pages are added in the order General, Prints, Auto,
        /// Split Times, Press, Separate char.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintSettingsForm));
            tabControlMain = new TabControl();
            tabPageGeneral = new TabPage();
            textBoxOutsidersText = new TextBox();
            checkBoxIncludeOutsiders = new CheckBox();
            checkBoxPrintReadyForAwards = new CheckBox();
            checkBoxIncludeDNS = new CheckBox();
            groupBoxPrintSettings = new GroupBox();
            buttonPageSettings = new Button();
            buttonFontSettings = new Button();
            groupBoxFinalResults = new GroupBox();
            checkBoxFinalResultsLongClubNames = new CheckBox();
            checkBoxFinalResultsFirstNameFirst = new CheckBox();
            tabPagePrints = new TabPage();
            labelActivePrints = new Label();
            checkedListBoxActivePrints = new CheckedListBox();
            tabPageAuto = new TabPage();
            comboBoxAutoprintHtmlType = new ComboBox();
            buttonAutoBrowse = new Button();
            textBoxAutoprintHtml = new TextBox();
            checkBoxAutoPrintHtml = new CheckBox();
            checkBoxAutoPrintDisqProposal = new CheckBox();
            tabPageSplitTimes = new TabPage();
            checkBoxSplitCumulativeTimes = new CheckBox();
            checkBoxSplitControlCodes = new CheckBox();
            checkBoxSplitColors = new CheckBox();
            groupBoxPrints = new GroupBox();
            textBoxBestCount = new TextBox();
            radioButtonBest = new RadioButton();
            radioButtonOkStatus = new RadioButton();
            radioButtonAll = new RadioButton();
            checkBoxFirstNameFirst = new CheckBox();
            checkBoxLongClubNames = new CheckBox();
            tabPagePress = new TabPage();
            checkBoxPressCombinedResults = new CheckBox();
            checkBoxPressSummaryLine = new CheckBox();
            checkBoxPressFirstNameFirst = new CheckBox();
            checkBoxPressLongClubnames = new CheckBox();
            checkBoxPressCompNo = new CheckBox();
            checkBoxPressTotalTimes = new CheckBox();
            groupBoxPressPrint = new GroupBox();
            radioButtonPressOk = new RadioButton();
            textBoxPressBest = new TextBox();
            radioButtonPressBest = new RadioButton();
            radioButtonPressPrintAll = new RadioButton();
            tabPageSeparateChar = new TabPage();
            checkBoxAlphabetical = new CheckBox();
            checkBoxSeparateSplittimes = new CheckBox();
            checkBoxSeparateLongClubnames = new CheckBox();
            textBoxSeparateChar = new TextBox();
            labelSeparateChar = new Label();
            checkBoxSeparateFirstNameFirst = new CheckBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            saveFileDialog1 = new SaveFileDialog();
            groupBoxAutoPrints = new GroupBox();
            checkedListBoxAutomaticPrints = new CheckedListBox();
            tabControlMain.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            groupBoxPrintSettings.SuspendLayout();
            groupBoxFinalResults.SuspendLayout();
            tabPagePrints.SuspendLayout();
            tabPageAuto.SuspendLayout();
            tabPageSplitTimes.SuspendLayout();
            groupBoxPrints.SuspendLayout();
            tabPagePress.SuspendLayout();
            groupBoxPressPrint.SuspendLayout();
            tabPageSeparateChar.SuspendLayout();
            groupBoxAutoPrints.SuspendLayout();
            SuspendLayout();
            // 
            // tabControlMain
            // 
            tabControlMain.Controls.Add(tabPageGeneral);
            tabControlMain.Controls.Add(tabPagePrints);
            tabControlMain.Controls.Add(tabPageAuto);
            tabControlMain.Controls.Add(tabPageSplitTimes);
            tabControlMain.Controls.Add(tabPagePress);
            tabControlMain.Controls.Add(tabPageSeparateChar);
            resources.ApplyResources(tabControlMain, "tabControlMain");
            tabControlMain.Name = "tabControlMain";
            tabControlMain.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            tabPageGeneral.BackColor = SystemColors.Control;
            tabPageGeneral.Controls.Add(textBoxOutsidersText);
            tabPageGeneral.Controls.Add(checkBoxIncludeOutsiders);
            tabPageGeneral.Controls.Add(checkBoxPrintReadyForAwards);
            tabPageGeneral.Controls.Add(checkBoxIncludeDNS);
            tabPageGeneral.Controls.Add(groupBoxPrintSettings);
            tabPageGeneral.Controls.Add(groupBoxFinalResults);
            resources.ApplyResources(tabPageGeneral, "tabPageGeneral");
            tabPageGeneral.Name = "tabPageGeneral";
            // 
            // textBoxOutsidersText
            // 
            resources.ApplyResources(textBoxOutsidersText, "textBoxOutsidersText");
            textBoxOutsidersText.Name = "textBoxOutsidersText";
            // 
            // checkBoxIncludeOutsiders
            // 
            resources.ApplyResources(checkBoxIncludeOutsiders, "checkBoxIncludeOutsiders");
            checkBoxIncludeOutsiders.Name = "checkBoxIncludeOutsiders";
            checkBoxIncludeOutsiders.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrintReadyForAwards
            // 
            resources.ApplyResources(checkBoxPrintReadyForAwards, "checkBoxPrintReadyForAwards");
            checkBoxPrintReadyForAwards.Name = "checkBoxPrintReadyForAwards";
            checkBoxPrintReadyForAwards.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeDNS
            // 
            resources.ApplyResources(checkBoxIncludeDNS, "checkBoxIncludeDNS");
            checkBoxIncludeDNS.Name = "checkBoxIncludeDNS";
            checkBoxIncludeDNS.UseVisualStyleBackColor = true;
            // 
            // groupBoxPrintSettings
            // 
            groupBoxPrintSettings.Controls.Add(buttonPageSettings);
            groupBoxPrintSettings.Controls.Add(buttonFontSettings);
            resources.ApplyResources(groupBoxPrintSettings, "groupBoxPrintSettings");
            groupBoxPrintSettings.Name = "groupBoxPrintSettings";
            groupBoxPrintSettings.TabStop = false;
            // 
            // buttonPageSettings
            // 
            resources.ApplyResources(buttonPageSettings, "buttonPageSettings");
            buttonPageSettings.Name = "buttonPageSettings";
            buttonPageSettings.UseVisualStyleBackColor = true;
            buttonPageSettings.Click += new EventHandler(buttonPageSettings_Click);
            // 
            // buttonFontSettings
            // 
            resources.ApplyResources(buttonFontSettings, "buttonFontSettings");
            buttonFontSettings.Name = "buttonFontSettings";
            buttonFontSettings.UseVisualStyleBackColor = true;
            buttonFontSettings.Click += new EventHandler(buttonFontSettings_Click);
            // 
            // groupBoxFinalResults
            // 
            groupBoxFinalResults.Controls.Add(checkBoxFinalResultsLongClubNames);
            groupBoxFinalResults.Controls.Add(checkBoxFinalResultsFirstNameFirst);
            resources.ApplyResources(groupBoxFinalResults, "groupBoxFinalResults");
            groupBoxFinalResults.Name = "groupBoxFinalResults";
            groupBoxFinalResults.TabStop = false;
            // 
            // checkBoxFinalResultsLongClubNames
            // 
            resources.ApplyResources(checkBoxFinalResultsLongClubNames, "checkBoxFinalResultsLongClubNames");
            checkBoxFinalResultsLongClubNames.Name = "checkBoxFinalResultsLongClubNames";
            checkBoxFinalResultsLongClubNames.UseVisualStyleBackColor = true;
            // 
            // checkBoxFinalResultsFirstNameFirst
            // 
            resources.ApplyResources(checkBoxFinalResultsFirstNameFirst, "checkBoxFinalResultsFirstNameFirst");
            checkBoxFinalResultsFirstNameFirst.Name = "checkBoxFinalResultsFirstNameFirst";
            checkBoxFinalResultsFirstNameFirst.UseVisualStyleBackColor = true;
            // 
            // tabPagePrints
            // 
            tabPagePrints.BackColor = SystemColors.Control;
            tabPagePrints.Controls.Add(labelActivePrints);
            tabPagePrints.Controls.Add(checkedListBoxActivePrints);
            resources.ApplyResources(tabPagePrints, "tabPagePrints");
            tabPagePrints.Name = "tabPagePrints";
            // 
            // labelActivePrints
            // 
            resources.ApplyResources(labelActivePrints, "labelActivePrints");
            labelActivePrints.Name = "labelActivePrints";
            // 
            // checkedListBoxActivePrints
            // 
            checkedListBoxActivePrints.CheckOnClick = true;
            checkedListBoxActivePrints.FormattingEnabled = true;
            resources.ApplyResources(checkedListBoxActivePrints, "checkedListBoxActivePrints");
            checkedListBoxActivePrints.Name = "checkedListBoxActivePrints";
            checkedListBoxActivePrints.ItemCheck += new ItemCheckEventHandler(checkedListBoxActivePrints_ItemCheck);
            // 
            // tabPageAuto
            // 
            tabPageAuto.BackColor = SystemColors.Control;
            tabPageAuto.Controls.Add(groupBoxAutoPrints);
            tabPageAuto.Controls.Add(comboBoxAutoprintHtmlType);
            tabPageAuto.Controls.Add(buttonAutoBrowse);
            tabPageAuto.Controls.Add(textBoxAutoprintHtml);
            tabPageAuto.Controls.Add(checkBoxAutoPrintHtml);
            tabPageAuto.Controls.Add(checkBoxAutoPrintDisqProposal);
            resources.ApplyResources(tabPageAuto, "tabPageAuto");
            tabPageAuto.Name = "tabPageAuto";
            // 
            // comboBoxAutoprintHtmlType
            // 
            comboBoxAutoprintHtmlType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAutoprintHtmlType.FormattingEnabled = true;
            resources.ApplyResources(comboBoxAutoprintHtmlType, "comboBoxAutoprintHtmlType");
            comboBoxAutoprintHtmlType.Name = "comboBoxAutoprintHtmlType";
            comboBoxAutoprintHtmlType.SelectedIndexChanged += new EventHandler(comboBoxAutoprintHtmlType_SelectedIndexChanged);
            // 
            // buttonAutoBrowse
            // 
            resources.ApplyResources(buttonAutoBrowse, "buttonAutoBrowse");
            buttonAutoBrowse.Name = "buttonAutoBrowse";
            buttonAutoBrowse.UseVisualStyleBackColor = true;
            buttonAutoBrowse.Click += new EventHandler(buttonAutoBrowse_Click);
            // 
            // textBoxAutoprintHtml
            // 
            resources.ApplyResources(textBoxAutoprintHtml, "textBoxAutoprintHtml");
            textBoxAutoprintHtml.Name = "textBoxAutoprintHtml";
            // 
            // checkBoxAutoPrintHtml
            // 
            resources.ApplyResources(checkBoxAutoPrintHtml, "checkBoxAutoPrintHtml");
            checkBoxAutoPrintHtml.Name = "checkBoxAutoPrintHtml";
            checkBoxAutoPrintHtml.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoPrintDisqProposal
            // 
            resources.ApplyResources(checkBoxAutoPrintDisqProposal, "checkBoxAutoPrintDisqProposal");
            checkBoxAutoPrintDisqProposal.Name = "checkBoxAutoPrintDisqProposal";
            checkBoxAutoPrintDisqProposal.UseVisualStyleBackColor = true;
            // 
            // tabPageSplitTimes
            // 
            tabPageSplitTimes.BackColor = SystemColors.Control;
            tabPageSplitTimes.Controls.Add(checkBoxSplitCumulativeTimes);
            tabPageSplitTimes.Controls.Add(checkBoxSplitControlCodes);
            tabPageSplitTimes.Controls.Add(checkBoxSplitColors);
            tabPageSplitTimes.Controls.Add(groupBoxPrints);
            tabPageSplitTimes.Controls.Add(checkBoxFirstNameFirst);
            tabPageSplitTimes.Controls.Add(checkBoxLongClubNames);
            resources.ApplyResources(tabPageSplitTimes, "tabPageSplitTimes");
            tabPageSplitTimes.Name = "tabPageSplitTimes";
            // 
            // checkBoxSplitCumulativeTimes
            // 
            resources.ApplyResources(checkBoxSplitCumulativeTimes, "checkBoxSplitCumulativeTimes");
            checkBoxSplitCumulativeTimes.Name = "checkBoxSplitCumulativeTimes";
            checkBoxSplitCumulativeTimes.UseVisualStyleBackColor = true;
            // 
            // checkBoxSplitControlCodes
            // 
            resources.ApplyResources(checkBoxSplitControlCodes, "checkBoxSplitControlCodes");
            checkBoxSplitControlCodes.Name = "checkBoxSplitControlCodes";
            checkBoxSplitControlCodes.UseVisualStyleBackColor = true;
            // 
            // checkBoxSplitColors
            // 
            resources.ApplyResources(checkBoxSplitColors, "checkBoxSplitColors");
            checkBoxSplitColors.Name = "checkBoxSplitColors";
            checkBoxSplitColors.UseVisualStyleBackColor = true;
            // 
            // groupBoxPrints
            // 
            groupBoxPrints.Controls.Add(textBoxBestCount);
            groupBoxPrints.Controls.Add(radioButtonBest);
            groupBoxPrints.Controls.Add(radioButtonOkStatus);
            groupBoxPrints.Controls.Add(radioButtonAll);
            resources.ApplyResources(groupBoxPrints, "groupBoxPrints");
            groupBoxPrints.Name = "groupBoxPrints";
            groupBoxPrints.TabStop = false;
            // 
            // textBoxBestCount
            // 
            resources.ApplyResources(textBoxBestCount, "textBoxBestCount");
            textBoxBestCount.Name = "textBoxBestCount";
            textBoxBestCount.KeyPress += new KeyPressEventHandler(textBoxBestCount_KeyPress);
            // 
            // radioButtonBest
            // 
            resources.ApplyResources(radioButtonBest, "radioButtonBest");
            radioButtonBest.Name = "radioButtonBest";
            radioButtonBest.TabStop = true;
            radioButtonBest.UseVisualStyleBackColor = true;
            // 
            // radioButtonOkStatus
            // 
            resources.ApplyResources(radioButtonOkStatus, "radioButtonOkStatus");
            radioButtonOkStatus.Name = "radioButtonOkStatus";
            radioButtonOkStatus.TabStop = true;
            radioButtonOkStatus.UseVisualStyleBackColor = true;
            // 
            // radioButtonAll
            // 
            resources.ApplyResources(radioButtonAll, "radioButtonAll");
            radioButtonAll.Name = "radioButtonAll";
            radioButtonAll.TabStop = true;
            radioButtonAll.UseVisualStyleBackColor = true;
            // 
            // checkBoxFirstNameFirst
            // 
            resources.ApplyResources(checkBoxFirstNameFirst, "checkBoxFirstNameFirst");
            checkBoxFirstNameFirst.Name = "checkBoxFirstNameFirst";
            checkBoxFirstNameFirst.UseVisualStyleBackColor = true;
            // 
            // checkBoxLongClubNames
            // 
            resources.ApplyResources(checkBoxLongClubNames, "checkBoxLongClubNames");
            checkBoxLongClubNames.Name = "checkBoxLongClubNames";
            checkBoxLongClubNames.UseVisualStyleBackColor = true;
            // 
            // tabPagePress
            // 
            tabPagePress.BackColor = SystemColors.Control;
            tabPagePress.Controls.Add(checkBoxPressCombinedResults);
            tabPagePress.Controls.Add(checkBoxPressSummaryLine);
            tabPagePress.Controls.Add(checkBoxPressFirstNameFirst);
            tabPagePress.Controls.Add(checkBoxPressLongClubnames);
            tabPagePress.Controls.Add(checkBoxPressCompNo);
            tabPagePress.Controls.Add(checkBoxPressTotalTimes);
            tabPagePress.Controls.Add(groupBoxPressPrint);
            resources.ApplyResources(tabPagePress, "tabPagePress");
            tabPagePress.Name = "tabPagePress";
            // 
            // checkBoxPressCombinedResults
            // 
            resources.ApplyResources(checkBoxPressCombinedResults, "checkBoxPressCombinedResults");
            checkBoxPressCombinedResults.Name = "checkBoxPressCombinedResults";
            checkBoxPressCombinedResults.UseVisualStyleBackColor = true;
            // 
            // checkBoxPressSummaryLine
            // 
            resources.ApplyResources(checkBoxPressSummaryLine, "checkBoxPressSummaryLine");
            checkBoxPressSummaryLine.Name = "checkBoxPressSummaryLine";
            checkBoxPressSummaryLine.UseVisualStyleBackColor = true;
            // 
            // checkBoxPressFirstNameFirst
            // 
            resources.ApplyResources(checkBoxPressFirstNameFirst, "checkBoxPressFirstNameFirst");
            checkBoxPressFirstNameFirst.Name = "checkBoxPressFirstNameFirst";
            checkBoxPressFirstNameFirst.UseVisualStyleBackColor = true;
            // 
            // checkBoxPressLongClubnames
            // 
            resources.ApplyResources(checkBoxPressLongClubnames, "checkBoxPressLongClubnames");
            checkBoxPressLongClubnames.Name = "checkBoxPressLongClubnames";
            checkBoxPressLongClubnames.UseVisualStyleBackColor = true;
            // 
            // checkBoxPressCompNo
            // 
            resources.ApplyResources(checkBoxPressCompNo, "checkBoxPressCompNo");
            checkBoxPressCompNo.Name = "checkBoxPressCompNo";
            checkBoxPressCompNo.UseVisualStyleBackColor = true;
            // 
            // checkBoxPressTotalTimes
            // 
            resources.ApplyResources(checkBoxPressTotalTimes, "checkBoxPressTotalTimes");
            checkBoxPressTotalTimes.Name = "checkBoxPressTotalTimes";
            checkBoxPressTotalTimes.UseVisualStyleBackColor = true;
            // 
            // groupBoxPressPrint
            // 
            groupBoxPressPrint.Controls.Add(radioButtonPressOk);
            groupBoxPressPrint.Controls.Add(textBoxPressBest);
            groupBoxPressPrint.Controls.Add(radioButtonPressBest);
            groupBoxPressPrint.Controls.Add(radioButtonPressPrintAll);
            resources.ApplyResources(groupBoxPressPrint, "groupBoxPressPrint");
            groupBoxPressPrint.Name = "groupBoxPressPrint";
            groupBoxPressPrint.TabStop = false;
            // 
            // radioButtonPressOk
            // 
            resources.ApplyResources(radioButtonPressOk, "radioButtonPressOk");
            radioButtonPressOk.Name = "radioButtonPressOk";
            radioButtonPressOk.TabStop = true;
            radioButtonPressOk.UseVisualStyleBackColor = true;
            // 
            // textBoxPressBest
            // 
            resources.ApplyResources(textBoxPressBest, "textBoxPressBest");
            textBoxPressBest.Name = "textBoxPressBest";
            textBoxPressBest.KeyPress += new KeyPressEventHandler(textBoxPressBest_KeyPress);
            // 
            // radioButtonPressBest
            // 
            resources.ApplyResources(radioButtonPressBest, "radioButtonPressBest");
            radioButtonPressBest.Name = "radioButtonPressBest";
            radioButtonPressBest.TabStop = true;
            radioButtonPressBest.UseVisualStyleBackColor = true;
            // 
            // radioButtonPressPrintAll
            // 
            resources.ApplyResources(radioButtonPressPrintAll, "radioButtonPressPrintAll");
            radioButtonPressPrintAll.Name = "radioButtonPressPrintAll";
            radioButtonPressPrintAll.TabStop = true;
            radioButtonPressPrintAll.UseVisualStyleBackColor = true;
            // 
            // tabPageSeparateChar
            // 
            tabPageSeparateChar.BackColor = SystemColors.Control;
            tabPageSeparateChar.Controls.Add(checkBoxAlphabetical);
            tabPageSeparateChar.Controls.Add(checkBoxSeparateSplittimes);
            tabPageSeparateChar.Controls.Add(checkBoxSeparateLongClubnames);
            tabPageSeparateChar.Controls.Add(textBoxSeparateChar);
            tabPageSeparateChar.Controls.Add(labelSeparateChar);
            tabPageSeparateChar.Controls.Add(checkBoxSeparateFirstNameFirst);
            resources.ApplyResources(tabPageSeparateChar, "tabPageSeparateChar");
            tabPageSeparateChar.Name = "tabPageSeparateChar";
            // 
            // checkBoxAlphabetical
            // 
            resources.ApplyResources(checkBoxAlphabetical, "checkBoxAlphabetical");
            checkBoxAlphabetical.Name = "checkBoxAlphabetical";
            checkBoxAlphabetical.UseVisualStyleBackColor = true;
            // 
            // checkBoxSeparateSplittimes
            // 
            resources.ApplyResources(checkBoxSeparateSplittimes, "checkBoxSeparateSplittimes");
            checkBoxSeparateSplittimes.Name = "checkBoxSeparateSplittimes";
            checkBoxSeparateSplittimes.UseVisualStyleBackColor = true;
            // 
            // checkBoxSeparateLongClubnames
            // 
            resources.ApplyResources(checkBoxSeparateLongClubnames, "checkBoxSeparateLongClubnames");
            checkBoxSeparateLongClubnames.Name = "checkBoxSeparateLongClubnames";
            checkBoxSeparateLongClubnames.UseVisualStyleBackColor = true;
            // 
            // textBoxSeparateChar
            // 
            resources.ApplyResources(textBoxSeparateChar, "textBoxSeparateChar");
            textBoxSeparateChar.Name = "textBoxSeparateChar";
            // 
            // labelSeparateChar
            // 
            resources.ApplyResources(labelSeparateChar, "labelSeparateChar");
            labelSeparateChar.Name = "labelSeparateChar";
            // 
            // checkBoxSeparateFirstNameFirst
            // 
            resources.ApplyResources(checkBoxSeparateFirstNameFirst, "checkBoxSeparateFirstNameFirst");
            checkBoxSeparateFirstNameFirst.Name = "checkBoxSeparateFirstNameFirst";
            checkBoxSeparateFirstNameFirst.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // groupBoxAutoPrints
            // 
            groupBoxAutoPrints.Controls.Add(checkedListBoxAutomaticPrints);
            resources.ApplyResources(groupBoxAutoPrints, "groupBoxAutoPrints");
            groupBoxAutoPrints.Name = "groupBoxAutoPrints";
            groupBoxAutoPrints.TabStop = false;
            // 
            // checkedListBoxAutomaticPrints
            // 
            checkedListBoxAutomaticPrints.CheckOnClick = true;
            checkedListBoxAutomaticPrints.FormattingEnabled = true;
            resources.ApplyResources(checkedListBoxAutomaticPrints, "checkedListBoxAutomaticPrints");
            checkedListBoxAutomaticPrints.Name = "checkedListBoxAutomaticPrints";
            checkedListBoxAutomaticPrints.ItemCheck += new ItemCheckEventHandler(checkedListBoxAutomaticPrints_ItemCheck);
            // 
            // PrintSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(tabControlMain);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PrintSettingsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Shown += new EventHandler(PrintSettingsForm_Shown);
            KeyDown += new KeyEventHandler(PrintSettingsForm_KeyDown);
            KeyUp += new KeyEventHandler(PrintSettingsForm_KeyUp);
            tabControlMain.ResumeLayout(false);
            tabPageGeneral.ResumeLayout(false);
            tabPageGeneral.PerformLayout();
            groupBoxPrintSettings.ResumeLayout(false);
            groupBoxFinalResults.ResumeLayout(false);
            groupBoxFinalResults.PerformLayout();
            tabPagePrints.ResumeLayout(false);
            tabPagePrints.PerformLayout();
            tabPageAuto.ResumeLayout(false);
            tabPageAuto.PerformLayout();
            tabPageSplitTimes.ResumeLayout(false);
            tabPageSplitTimes.PerformLayout();
            groupBoxPrints.ResumeLayout(false);
            groupBoxPrints.PerformLayout();
            tabPagePress.ResumeLayout(false);
            tabPagePress.PerformLayout();
            groupBoxPressPrint.ResumeLayout(false);
            groupBoxPressPrint.PerformLayout();
            tabPageSeparateChar.ResumeLayout(false);
            tabPageSeparateChar.PerformLayout();
            groupBoxAutoPrints.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
