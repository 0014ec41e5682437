/*
 * Shows the print options of the result client as a tabbed dialog and keeps them in the
 * RaceClient.exe.xml settings file next to the executable. The constructor takes the print engine,
 * the caller's PrintSettings and flags such as relay, day count and which tabs may appear, removes
 * the tabs that are not wanted, and fills the automatic HTML print type combo. When the form is
 * shown, the Load methods copy each settings section into its controls and the tab the caller
 * asked for is selected. On OK, DoOk applies any chosen font and page setup to the print engine
 * and runs the Save methods. They write every section back and copy only the options of the tab
 * the form was opened on into PrintSettings.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObriRio.PrintingEngine;
using ObriRio.SettingsHandler;
using System.Drawing.Printing;
using System.Drawing;
using ObriRio.UtilityClasses;
#endregion

namespace ObriRio.ResultClient
{
public class PrintSettingsForm : Form
{
	#region variables
	/// <summary>
	/// Tab identifiers passed in as visibleTab; they pick the tab selected in Shown and gate which
	/// Save method also copies its values into printSettings, so at most one tab's options reach
	/// that object per OK.
	/// </summary>
	public const int GENERAL_TAB = 1;
	public const int SPLIT_TIMES_TAB = 2;
	public const int PRESS_TAB = 3;
	public const int SEPARATE_CHAR_TAB = 4;
	public const int AUTO_TAB = 5;
	
	/// <summary>
	/// Section and key names in the settings file; values are stored as strings, with flags as "1"
	/// or "0", and the same key name (for example long_club_names) appears in several sections
	/// without clashing because each lives in its own section.
	/// </summary>
	public const string SETTINGS_SPLIT_SECTION = "print_settings_split";
	public const string SETTINGS_SPLIT_SECTION_TYPE = "type";
	public const string SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES = "long_club_names";
	public const string SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST = "first_name_first";
	public const string SETTINGS_SPLIT_SECTION_BEST_COUNT = "best_count";
	public const string SETTINGS_SPLIT_SECTION_COLORS = "colors";
	public const string SETTINGS_SPLIT_SECTION_CONTROL_CODES = "control_codes";
	public const string SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME = "cumulative_time";
	
	public const string SETTINGS_SEPARATE_CHAR_SECTION = "print_settings_separate";
	public const string SETTINGS_SEPARATE_CHAR_SECTION_CHAR = "separate_char";
	public const string SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS = "long_club_names";
	public const string SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST = "first_name_first";
	public const string SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES = "splittimes";
	public const string SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL = "alphabetical";

	public const string SETTINGS_PRESS_SECTION = "print_settings_press";
	public const string SETTINGS_PRESS_SECTION_TYPE = "type";
	public const string SETTINGS_PRESS_SECTION_BEST_COUNT = "best_count";
	public const string SETTINGS_PRESS_SECTION_TOTAL_TIMES = "total_times";
	public const string SETTINGS_PRESS_SECTION_COMPNO = "compno";
	public const string SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES = "long_club_names";
	public const string SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST = "first_name_first";
	public const string SETTINGS_PRESS_SECTION_SUMMARY_LINE = "summary_line";
	public const string SETTINGS_PRESS_SECTION_COMBINED = "combined_results";

	/// <summary>
	/// These two names are not read or written by any method in this class.
	/// </summary>
	public const string SETTINGS_BEST_SECTION = "print_settings_best";
	public const string SETTINGS_BEST_SECTION_AMOUNT = "amount";

	public const string SETTINGS_FINAL_RESULTS_SECTION = "final_results";
	public const string SETTINGS_FINAL_RESULTS_SECTION_FIRST_NAME_FIRST = "first_name_first";
	public const string SETTINGS_FINAL_RESULTS_SECTION_LONG_CLUB_NAMES = "long_club_names";
	public const string SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS = "include_dns";
	public const string SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS = "print_ready_for_awards";
	public const string SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS = "includeOutsiders";
	public const string SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT = "outsidersText";

	/// <summary>
	/// Automatic print options; the HTML file path is kept only while HTML printing is switched on,
	/// see SaveAutoSettings.
	/// </summary>
	public const string SETTINGS_AUTO_SECTION = "autoprints";
	public const string SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL = "print_disq_proposal";
	public const string SETTINGS_AUTO_SECTION_PRINT_HTML = "print_html";
	public const string SETTINGS_AUTO_SECTION_HTML_FILE = "html_file";
	public const string SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE = "html_print_type";

	/// <summary>
	/// Holds one entry per print, keyed by the print enum name, with "1" for active and "0" for
	/// inactive.
	/// </summary>
	public const string SETTINGS_ACTIVE_PRINTS_SECTION = "active_prints";

	ObriRio.PrintingEngine.PrintEngine printEngine;
	private PrintSettings printSettings;
	/// <summary>
	/// Set once from the constructor's visibleTab and never changed, so the mirroring into
	/// printSettings follows the tab the form was opened on, not the tab the user last viewed.
	/// </summary>
	int showTab = GENERAL_TAB;
	/// <summary>
	/// Only passed through to PrintObject.LoadPrintsToCombo when the HTML print type combo is
	/// filled.
	/// </summary>
	private Dictionary<string, Dictionary<int, int[]>> printLayouts;
	/// <summary>
	/// Null until the user confirms the font dialog; DoOk applies it to the print engine only when
	/// set, so Cancel discards the choice.
	/// </summary>
	private Font selectedFont;
	/// <summary>
	/// Null until the page setup dialog returns OK; like selectedFont it reaches the print engine
	/// only through DoOk.
	/// </summary>
	private PageSettings pageSettings;
	/// <summary>
	/// When true, Shown enlarges the tab font and hides the outsiders controls.
	/// </summary>
	private bool bigSize;
	/// <summary>
	/// Relay mode hides options on several tabs and removes the separate-character tab while
	/// loading.
	/// </summary>
	private bool relay;
	private ILanguageProvider langProvider;
	/// <summary>
	/// A value above 1 shows the combined results option and lets it be stored as "1".
	/// </summary>
	int dayCount = 1;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.TabControl tabControlMain;
	private System.Windows.Forms.TabPage tabPageGeneral;
	private System.Windows.Forms.TabPage tabPageSplitTimes;
	private System.Windows.Forms.Button buttonOk;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.Button buttonFontSettings;
	private System.Windows.Forms.Button buttonPageSettings;
	private System.Windows.Forms.CheckBox checkBoxLongClubNames;
	private System.Windows.Forms.CheckBox checkBoxFirstNameFirst;
	private System.Windows.Forms.RadioButton radioButtonAll;
	private System.Windows.Forms.GroupBox groupBoxPrints;
	private System.Windows.Forms.RadioButton radioButtonBest;
	private System.Windows.Forms.RadioButton radioButtonOkStatus;
	private System.Windows.Forms.TextBox textBoxBestCount;
	private System.Windows.Forms.TabPage tabPagePress;
	private System.Windows.Forms.TabPage tabPageSeparateChar;
	private System.Windows.Forms.TabPage tabPageAuto;
	private System.Windows.Forms.TextBox textBoxSeparateChar;
	private System.Windows.Forms.Label labelSeparateChar;
	private System.Windows.Forms.CheckBox checkBoxSeparateFirstNameFirst;
	private System.Windows.Forms.CheckBox checkBoxSeparateLongClubnames;
	private System.Windows.Forms.CheckBox checkBoxAlphabetical;
	private System.Windows.Forms.CheckBox checkBoxSeparateSplittimes;
	private System.Windows.Forms.CheckBox checkBoxPressTotalTimes;
	private System.Windows.Forms.GroupBox groupBoxPressPrint;
	private System.Windows.Forms.TextBox textBoxPressBest;
	private System.Windows.Forms.RadioButton radioButtonPressBest;
	private System.Windows.Forms.RadioButton radioButtonPressPrintAll;
	private System.Windows.Forms.CheckBox checkBoxPressFirstNameFirst;
	private System.Windows.Forms.CheckBox checkBoxPressLongClubnames;
	private System.Windows.Forms.CheckBox checkBoxPressCompNo;
	private System.Windows.Forms.CheckBox checkBoxPressSummaryLine;
	private System.Windows.Forms.RadioButton radioButtonPressOk;
	private System.Windows.Forms.GroupBox groupBoxPrintSettings;
	private System.Windows.Forms.GroupBox groupBoxFinalResults;
	private System.Windows.Forms.CheckBox checkBoxFinalResultsLongClubNames;
	private System.Windows.Forms.CheckBox checkBoxFinalResultsFirstNameFirst;
	private System.Windows.Forms.CheckBox checkBoxIncludeDNS;
	private System.Windows.Forms.CheckBox checkBoxPrintReadyForAwards;
	private System.Windows.Forms.CheckBox checkBoxAutoPrintHtml;
	private System.Windows.Forms.Button buttonAutoBrowse;
	private System.Windows.Forms.TextBox textBoxAutoprintHtml;
	private System.Windows.Forms.CheckBox checkBoxAutoPrintDisqProposal;
	private System.Windows.Forms.SaveFileDialog saveFileDialog1;
	private System.Windows.Forms.TextBox textBoxOutsidersText;
	private System.Windows.Forms.CheckBox checkBoxIncludeOutsiders;
	private CheckBox checkBoxSplitColors;
	private CheckBox checkBoxSplitControlCodes;
	private CheckBox checkBoxPressCombinedResults;
	private TabPage tabPagePrints;
	private Label labelActivePrints;
	private CheckedListBox checkedListBoxActivePrints;
	private CheckBox checkBoxSplitCumulativeTimes;
	private ComboBox comboBoxAutoprintHtmlType;
	/// <summary>
	/// Set by the active prints ItemCheck handler; SaveActivePrints writes nothing while it is
	/// false, and callers can read it after the dialog closes.
	/// </summary>
	public bool ActivePrintsChanged { get; private set; }
    #endregion
    #region Constructor
    /// <summary>
    /// Controls exist after InitializeComponent, so tab removal and visibility changes here take
    /// effect before Shown loads any values.
    /// </summary>
    public PrintSettingsForm(ObriRio.PrintingEngine.PrintEngine printEngine, int visibleTab, 
		PrintSettings ps, bool bigSize, bool showAutoTab, int dayCount, bool relay, ILanguageProvider langProvider, bool allowActivePrintsChange, Dictionary<string, Dictionary<int, int[]>> printLayouts)
    {
		InitializeComponent();
		this.printEngine = printEngine;
		showTab = visibleTab;
		// Defaults the result to Cancel so that any close other than through DoOk reports Cancel
		// to the caller.
		DialogResult = DialogResult.Cancel;
		printSettings = ps;
		this.bigSize = bigSize;
		if (!showAutoTab)
			tabControlMain.TabPages.Remove(tabPageAuto);
		if(!allowActivePrintsChange)
            tabControlMain.TabPages.Remove(tabPagePrints);
		this.dayCount = dayCount;
		this.relay = relay;
		// LoadPressSettings may hide this checkbox again in relay mode after Shown.
		checkBoxPressCombinedResults.Visible = dayCount > 1;
		this.langProvider = langProvider;
		this.printLayouts = printLayouts;
		// Must run after langProvider and printLayouts are assigned, because it passes both on,
		// and before Shown, whose LoadAutoSettings searches the combo items for the stored print
		// type.
		LoadPrintTypes();
    }

	void LoadPrintTypes()
	{
		// Reads the active prints section fresh from the settings file and limits the combo to the
		// prints yielded by GetSupportedPrintsForAutomaticHtmlPrint.
		PrintObject.LoadPrintsToCombo(comboBoxAutoprintHtmlType, GetActivePrintsSection(), false, false, langProvider, printLayouts, GetSupportedPrintsForAutomaticHtmlPrint());
	}

	/// <summary>
	/// Lazily yields the two print kinds offered for automatic HTML output; adding a yield here
	/// adds a choice to the combo.
	/// </summary>
	private IEnumerable<PrintObject.Prints> GetSupportedPrintsForAutomaticHtmlPrint()
	{
		yield return PrintObject.Prints.EFinished;
		yield return PrintObject.Prints.ECoursobriRio;
	}

	/// <summary>
	/// Builds a new Settings object on each call, always on the same file path in the application's
	/// startup folder; DoOk builds its own object on that path the same way.
	/// </summary>
	static Settings GetSettings()
	{
		return new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
	}

	/// <summary>
	/// Static so other code can read the active prints section without creating this form.
	/// </summary>
	public static Section GetActivePrintsSection()
    {
        Settings settings = GetSettings();
        return settings.GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
    }

	void LoadActivePrints(Settings settings)
	{
		Section activePrintsSection = settings.GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
		// Fills the checked list from the section, passing whether the competition has more than
		// one day, the relay flag and the language provider.
		PrintObject.LoadPrintsToCheckedListBox(checkedListBoxActivePrints, activePrintsSection, dayCount > 1, relay, langProvider, null);
	}

	void LoadAutoSettings(Settings settings)
	{
		Section autoSection = settings.GetSection(SETTINGS_AUTO_SECTION);
		
		// Every loader only ever sets Checked to true; a stored "0" or an absent key leaves the
		// checkbox in its designer state.
		string printDisqProposal = autoSection.GetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "0");
		if(printDisqProposal == "1")
			checkBoxAutoPrintDisqProposal.Checked = true;
		
		string printHtml = autoSection.GetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "0");
		if (printHtml == "1")
			checkBoxAutoPrintHtml.Checked = true;
		
		string htmlFile = autoSection.GetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, "");
		textBoxAutoprintHtml.Text = htmlFile;
		
		// Falls back to the finished print name when the key is missing, and matches by comparing
		// each combo item's print enum name with the stored text.
		string htmlPrintType = autoSection.GetEntryValue(SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE, PrintObject.Prints.EFinished.ToString());
		
		foreach(PrintObject printObject in comboBoxAutoprintHtmlType.Items)
		{
			if(printObject.Print.ToString() == htmlPrintType)
			{
				comboBoxAutoprintHtmlType.SelectedItem = printObject;
				break;
			}
				
		}
		// If the stored name matched no item, for example a print that is no longer active, the
		// first item is selected instead.
		if(comboBoxAutoprintHtmlType.SelectedIndex < 0)
			comboBoxAutoprintHtmlType.SelectedIndex = 0;

		// Forcing the HTML checkbox off here means SaveAutoSettings stores an empty file and "0"
		// for relay competitions, whatever the file held.
		if (relay)
		{
			checkBoxAutoPrintHtml.Checked = false;
			checkBoxAutoPrintHtml.Visible = false;
			textBoxAutoprintHtml.Visible = false;
			buttonAutoBrowse.Visible = false;
			comboBoxAutoprintHtmlType.Visible = false;
		}
	}

	void LoadFinalResultsSettings(Settings settings)
	{
		Section finalSection = settings.GetSection(SETTINGS_FINAL_RESULTS_SECTION);
		// These literal keys equal the values of the section's FIRST_NAME_FIRST and
		// LONG_CLUB_NAMES constants.
		string firstNameFirst = finalSection.GetEntryValue("first_name_first", "0");
		if (firstNameFirst == "1")
			checkBoxFinalResultsFirstNameFirst.Checked = true;
		string longClubNames = finalSection.GetEntryValue("long_club_names", "0");
		if (longClubNames == "1")
			checkBoxFinalResultsLongClubNames.Checked = true;
		string includeDns = finalSection.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "0");
		if (includeDns == "1")
			checkBoxIncludeDNS.Checked = true;
		// Unlike the other final-results flags, this one defaults to "1", so a missing key shows
		// the box checked.
		string printReadyForAwards = finalSection.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "1");
		if (printReadyForAwards == "1")
			checkBoxPrintReadyForAwards.Checked = true;
		string includeOutsiders = finalSection.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "0");
		if (includeOutsiders == "1")
			checkBoxIncludeOutsiders.Checked = true;
		string outsidersText = finalSection.GetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT, "");
		textBoxOutsidersText.Text = outsidersText;

		// Relay competitions hide the awards and outsiders options and put a fixed literal text on
		// the long club names checkbox.
		if (relay)
		{
			checkBoxPrintReadyForAwards.Visible = false;
			checkBoxIncludeOutsiders.Visible = false;
			textBoxOutsidersText.Visible = false;
			// The assigned text replaces the resource text set in InitializeComponent.
			checkBoxFinalResultsLongClubNames.Text = "Pitkät seuranimet";
		}
	}
	void LoadSplitSettings(Settings settings)
	{
		Section splitSection = settings.GetSection(SETTINGS_SPLIT_SECTION);
		// Split print type codes: "0" selects all, "1" selects OK status and any other value,
		// including "2", selects the best count option; SaveSplitSettings writes the same codes
		// back.
		string type = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
		if (type == "0")
		{
			radioButtonAll.Checked = true;
		}
		else if (type == "1")
		{
			radioButtonOkStatus.Checked = true;
		}
		else
		{
			radioButtonBest.Checked = true;
		}
		string longClubNames = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0");
		if (longClubNames == "1")
		{
			checkBoxLongClubNames.Checked = true;
		}
		// First name first, colors and cumulative times default to "1" in this section, the other
		// flags to "0".
		string firstNameFirst = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "1");
		if (firstNameFirst == "1")
		{
			checkBoxFirstNameFirst.Checked = true;
		}
		string colors = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "1");
		if (colors == "1")
		{
			checkBoxSplitColors.Checked = true;
		}
		string controlCodes = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "0");
		if (controlCodes == "1")
		{
			checkBoxSplitControlCodes.Checked = true;
		}
		string cumulativeTimes = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "1");
		if (cumulativeTimes == "1")
		{
			checkBoxSplitCumulativeTimes.Checked = true;
		}
		// Copied as text without parsing; a missing key shows 10.
		string bestCount = splitSection.GetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, "10");
		textBoxBestCount.Text = bestCount;
	}
	void LoadPressSettings(Settings settings)
	{
		Section pressSection = settings.GetSection(SETTINGS_PRESS_SECTION);
		// Press codes differ from the split codes: "0" is all, "1" is the best count and any other
		// value selects OK status, which SavePressSettings writes as "2".
		string type = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_TYPE, "0");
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
		string bestCount = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_BEST_COUNT, "10");
		textBoxPressBest.Text = bestCount;
		string totalTime = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "1");
		if (totalTime == "1")
		{
			checkBoxPressTotalTimes.Checked = true;
		}
		string compNo = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "0");
		if (compNo == "1")
		{
			checkBoxPressCompNo.Checked = true;
		}
		string pressLongClubNames = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "0");
		if (pressLongClubNames == "1")
		{
			checkBoxPressLongClubnames.Checked = true;
		}
		string pressFirstNameFirst = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "1");
		if (pressFirstNameFirst == "1")
		{
			checkBoxPressFirstNameFirst.Checked = true;
		}
		string summaryLine = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "0");
		if (summaryLine == "1")
		{
			checkBoxPressSummaryLine.Checked = true;
		}
		string combined = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "0");
		if (combined == "1")
		{
			checkBoxPressCombinedResults.Checked = true;
		}
		// Relay competitions hide the total time, competition number, summary line and combined
		// result options; their saved values still follow the checkboxes' state.
		if (relay)
		{
			checkBoxPressTotalTimes.Visible = false;
			checkBoxPressCompNo.Visible = false;
			checkBoxPressSummaryLine.Visible = false;
			checkBoxPressCombinedResults.Visible = false;
		}
	}

	void LoadSeparateCharSettings(Settings settings)
	{
		// The tab is removed and nothing is loaded, so its controls keep their designer state;
		// DoOk still calls SaveSeparateCharSettings, which writes whatever those controls hold.
		if (relay)
		{
			tabControlMain.TabPages.Remove(tabPageSeparateChar);
			return;
		}
		Section separateCharSection = settings.GetSection(SETTINGS_SEPARATE_CHAR_SECTION);
		// A missing key shows a semicolon as the separator.
		string sepChar = separateCharSection.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_CHAR, ";");
		textBoxSeparateChar.Text = sepChar;
		string separateLongClubNames = separateCharSection.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_LONG_CLUBS, "0");
		if (separateLongClubNames == "1")
		{
			checkBoxSeparateLongClubnames.Checked = true;
		}
		string separateFirstNameFirst = separateCharSection.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_FIRST_NAME_FIRST, "1");
		if (separateFirstNameFirst == "1")
		{
			checkBoxSeparateFirstNameFirst.Checked = true;
		}
		string splitTimes = separateCharSection.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "0");
		if (splitTimes == "1")
		{
			checkBoxSeparateSplittimes.Checked = true;
		}
		string alphabetical = separateCharSection.GetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "0");
		if (alphabetical == "1")
		{
			checkBoxAlphabetical.Checked = true;
		}

	}

	void SaveActivePrints(Settings settings)
	{
        // Leaves the section untouched when the user toggled nothing, which keeps entries for
        // prints that the list did not show.
        if (!ActivePrintsChanged)
            return;
        
        Section section = settings.GetSection(SETTINGS_ACTIVE_PRINTS_SECTION);
		// Walks every list item, each expected to be a PrintObject, and writes its enum name with
		// "1" when checked or "0" when not.
		for(int i = 0; i < checkedListBoxActivePrints.Items.Count; i++)
		{
			bool isActive = checkedListBoxActivePrints.GetItemChecked(i);
			PrintObject printObject = (PrintObject) checkedListBoxActivePrints.Items[i];
			if(isActive)
			{
				section.SetEntryValue(printObject.Print.ToString(), "1");
			}
			else
			{
				section.SetEntryValue(printObject.Print.ToString(), "0");
			}
		}
	}

	void SaveAutoSettings(Settings settings)
	{
		Section autoSection = settings.GetSection(SETTINGS_AUTO_SECTION);
		if (checkBoxAutoPrintDisqProposal.Checked)
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "1");
		else
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_DISQ_PROPOSAL, "0");
		
		string htmlFile = textBoxAutoprintHtml.Text;
		// The path is kept only when HTML printing is checked and the text box is non-empty; for
		// example, checked with an empty path stores an empty file and "0", so HTML printing ends
		// up off.
		if (htmlFile.Length > 0 && checkBoxAutoPrintHtml.Checked)
		{
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, htmlFile);
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "1");
		}
		else
		{
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_FILE, "");
			autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_PRINT_HTML, "0");
		}
		
		// Falls back to the finished print when the combo has no selection.
		string printType = PrintObject.Prints.EFinished.ToString();
		PrintObject selectedPrintObject = comboBoxAutoprintHtmlType.SelectedItem as PrintObject;
		if (selectedPrintObject != null)
			printType = selectedPrintObject.Print.ToString();
		autoSection.SetEntryValue(SETTINGS_AUTO_SECTION_HTML_PRINT_TYPE, printType);
	}

	void SaveFinalResultsSettings(Settings settings)
	{
		Section finalSection = settings.GetSection(SETTINGS_FINAL_RESULTS_SECTION);
		if (checkBoxFinalResultsLongClubNames.Checked)
		{
			// The file entry is always written, but printSettings is updated only when it was
			// supplied and the form was opened on the general tab.
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.longClubNames = true;
			finalSection.SetEntryValue("long_club_names", "1");
		}
		else
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.longClubNames = false;
			finalSection.SetEntryValue("long_club_names", "0");
		}
		if (checkBoxFinalResultsFirstNameFirst.Checked)
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.firstNameFirst = true;
			finalSection.SetEntryValue("first_name_first", "1");
		}
		else
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.firstNameFirst = false;
			finalSection.SetEntryValue("first_name_first", "0");
		}
		if (checkBoxIncludeDNS.Checked)
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.includeDns = true;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "1");
		}
		else
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.includeDns = false;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_DNS, "0");
		}

		if (checkBoxPrintReadyForAwards.Checked)
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.showReadyForAwards = true;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "1");
		}
		else
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.showReadyForAwards = false;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_PRINT_READY_FOR_AWARDS, "0");
		}

		if (checkBoxIncludeOutsiders.Checked)
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.includeOutsiderInResults = true;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "1");
		}
		else
		{
			if (printSettings != null && showTab == GENERAL_TAB)
				printSettings.includeOutsiderInResults = false;
			finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_INCLUDE_OUTSIDERS, "0");
		}

		// Stored exactly as typed, including an empty string.
		string outsidersText = textBoxOutsidersText.Text;
		if (printSettings != null && showTab == GENERAL_TAB)
			printSettings.outsidersText = outsidersText;
		finalSection.SetEntryValue(SETTINGS_FINAL_RESULTS_SECTION_OUTSIDERS_TEXT, outsidersText);
	}

	void SaveSeparateCharSettings(Settings settings)
	{
		Section fileSepCharSection = settings.GetSection(SETTINGS_SEPARATE_CHAR_SECTION);
		// The separator text is stored and mirrored as typed, with no check on its length.
		fileSepCharSection.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_CHAR, textBoxSeparateChar.Text);
		if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
			printSettings.separateChar = textBoxSeparateChar.Text;
		if (checkBoxSeparateLongClubnames.Checked)
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.longClubNames = true;
			fileSepCharSection.SetEntryValue("long_club_names", "1");
		}
		else
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.longClubNames = false;
			fileSepCharSection.SetEntryValue("long_club_names", "0");
		}
		if (checkBoxSeparateFirstNameFirst.Checked)
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.firstNameFirst = true;
			fileSepCharSection.SetEntryValue("first_name_first", "1");
		}
		else
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.firstNameFirst = false;
			fileSepCharSection.SetEntryValue("first_name_first", "0");
		}
		if (checkBoxSeparateSplittimes.Checked)
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.splitTimes = true;
			fileSepCharSection.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "1");
		}
		else
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.splitTimes = false;
			fileSepCharSection.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_SPLIT_TIMES, "0");
		}
		if (checkBoxAlphabetical.Checked)
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.alphabetical = true;
			fileSepCharSection.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "1");
		}
		else
		{
			if (printSettings != null && showTab == SEPARATE_CHAR_TAB)
				printSettings.alphabetical = false;
			fileSepCharSection.SetEntryValue(SETTINGS_SEPARATE_CHAR_SECTION_ALPHABETICAL, "0");
		}
	}
	void SavePressSettings(Settings settings)
	{
		Section pressSection = settings.GetSection(SETTINGS_PRESS_SECTION);
		// Choosing all or OK status sets bestCount to 0 in printSettings, while the best option
		// parses the text box only when it is non-empty, so an empty box keeps the previous
		// bestCount.
		if (radioButtonPressPrintAll.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
			{
				printSettings.printAll = true;
				printSettings.bestCount = 0;
			}
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_TYPE, "0");
		}
		else if (radioButtonPressBest.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
			{
				printSettings.printAll = false;
				if (textBoxPressBest.Text.Length > 0)
					printSettings.bestCount = Convert.ToInt32(textBoxPressBest.Text);
			}
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_TYPE, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
			{
				printSettings.printAll = false;
				printSettings.bestCount = 0;
			}
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_TYPE, "2");
		}
		// The best count text is stored whichever option is chosen, so it reappears the next time
		// the dialog opens.
		pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_BEST_COUNT, textBoxPressBest.Text);
		if (checkBoxPressTotalTimes.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.printTotalTimes = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.printTotalTimes = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_TOTAL_TIMES, "0");
		}
		if (checkBoxPressCompNo.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.printCompNo = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.printCompNo = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_COMPNO, "0");
		}
		if (checkBoxPressLongClubnames.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.longClubNames = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.longClubNames = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_LONG_CLUB_NAMES, "0");
		}
		if (checkBoxPressFirstNameFirst.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.firstNameFirst = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.firstNameFirst = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_FIRST_NAME_FIRST, "0");
		}
		if (checkBoxPressSummaryLine.Checked)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.summaryLine = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.summaryLine = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_SUMMARY_LINE, "0");
		}

		// Stored as "1" only for multi-day competitions; with dayCount 1 a value of "1" read from
		// the file is saved back as "0".
		if (checkBoxPressCombinedResults.Checked && dayCount > 1)
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.totalResults = true;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "1");
		}
		else
		{
			if (printSettings != null && showTab == PRESS_TAB)
				printSettings.totalResults = false;
			pressSection.SetEntryValue(SETTINGS_PRESS_SECTION_COMBINED, "0");
		}
	}
	void SaveSplitSettings(Settings settings)
	{
		Section splitTimesSection = settings.GetSection(SETTINGS_SPLIT_SECTION);
		// Writes code "0", "1" or "2" to match LoadSplitSettings; if none of the three buttons is
		// checked, the type entry and printSettings are left unchanged.
		if (radioButtonAll.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
			{
				printSettings.printAll = true;
				printSettings.bestCount = 0;
			}
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
		}
		else if (radioButtonOkStatus.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
			{
				printSettings.printAll = false;
				printSettings.bestCount = 0;
			}
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "1");
		}
		else if (radioButtonBest.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
			{
				printSettings.printAll = false;
				if (textBoxBestCount.Text.Length > 0)
					printSettings.bestCount = Convert.ToInt32(textBoxBestCount.Text);
			}
			// The same code "2" that Shown checks when it decides whether to focus the best count
			// box.
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "2");
		}
		if (checkBoxLongClubNames.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.longClubNames = true;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "1");
		}
		else
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.longClubNames = false;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_LONG_CLUB_NAMES, "0");
		}
		if (checkBoxFirstNameFirst.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.firstNameFirst = true;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "1");
		}
		else
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.firstNameFirst = false;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_FIRST_NAME_FIRST, "0");
		}
		if (checkBoxSplitColors.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.colors = true;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "1");
		}
		else
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.colors = false;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_COLORS, "0");
		}

		if (checkBoxSplitControlCodes.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.controlCodes = true;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "1");
		}
		else
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.controlCodes = false;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_CONTROL_CODES, "0");
		}

		if (checkBoxSplitCumulativeTimes.Checked)
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.cumulativeTimes = true;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "1");
		}
		else
		{
			if (printSettings != null && showTab == SPLIT_TIMES_TAB)
				printSettings.cumulativeTimes = false;
			splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_CUMULATIVE_TIME, "0");
		}


		// Stored as text whichever print type is chosen.
		splitTimesSection.SetEntryValue(SETTINGS_SPLIT_SECTION_BEST_COUNT, textBoxBestCount.Text);
	}

    #endregion
    #region Event handlers
    private void buttonOk_Click(object sender, System.EventArgs e)
    {
		DoOk();  
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
		// DialogResult is already Cancel from the constructor; it is set again explicitly before
		// closing.
		DialogResult = DialogResult.Cancel;
        Close();
    }

    private void PrintSettingsForm_Shown(object sender, System.EventArgs e)
    {
		// The larger bold font is set on the tab control, and its child controls pick it up where
		// they have no font of their own; the outsiders controls are hidden in this mode.
		if (bigSize)
		{
            Font origFont = tabControlMain.Font;
            Font newFont = new Font(origFont.FontFamily, 9.75f, FontStyle.Bold);
			tabControlMain.Font = newFont;
			checkBoxIncludeOutsiders.Visible = false;
			textBoxOutsidersText.Visible = false;
		}

		
		// Loading happens on Shown rather than in the constructor, so every load reflects the file
		// as it is when the dialog appears.
		Settings settings = GetSettings();
		
		LoadSplitSettings(settings);
		// Must run before the switch below, because in relay mode it removes the
		// separate-character tab.
		LoadSeparateCharSettings(settings);
		LoadPressSettings(settings);
		LoadFinalResultsSettings(settings);
		LoadAutoSettings(settings);
		// Runs last, so the active prints list reflects the file as read in this Shown call.
		LoadActivePrints(settings);

		// For the split tab a stored type of "2", and for the press tab a type of "1", puts the
		// caret in the best count box with its text selected, since both codes mean the best count
		// option.
		switch (showTab)
		{
			case GENERAL_TAB:
				break;
			case SPLIT_TIMES_TAB:
				tabControlMain.SelectedTab = tabPageSplitTimes;
				Section splitTimesSection = settings.GetSection(SETTINGS_SPLIT_SECTION);
				string type = splitTimesSection.GetEntryValue(SETTINGS_SPLIT_SECTION_TYPE, "0");
				if (type == "2")
				{
					textBoxBestCount.Focus();
					textBoxBestCount.SelectAll();
				}
				break;
			case PRESS_TAB:
				tabControlMain.SelectedTab = tabPagePress;
				Section pressSection = settings.GetSection(SETTINGS_PRESS_SECTION);
				string pressType = pressSection.GetEntryValue(SETTINGS_PRESS_SECTION_TYPE, "0");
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
		}
    }

    /// <summary>
    /// The dialog starts from the engine's current page settings and uses metric units; the
    /// confirmed result is only held until DoOk.
    /// </summary>
    private void buttonPageSettings_Click(object sender, System.EventArgs e)
    {
		PageSetupDialog setupDialog = new PageSetupDialog();
		setupDialog.EnableMetric = true;
		setupDialog.PageSettings = printEngine.PageSetting;
		if (setupDialog.ShowDialog() == DialogResult.OK)
			pageSettings = setupDialog.PageSettings;
    }

    /// <summary>
    /// The dialog starts from the engine's current print font; any exception from it is passed to
    /// ErrorHandler.ReportError instead of reaching the caller.
    /// </summary>
    private void buttonFontSettings_Click(object sender, System.EventArgs e)
    {
        try
        {
            FontDialog fontDialog = new FontDialog();
			fontDialog.Font = printEngine.PrintFont;
			if (fontDialog.ShowDialog() == DialogResult.OK)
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
	/// Best count entry is filtered per key press through Utilities.AllowOnlyNumbersInTextBox.
	/// </summary>
	private void textBoxBestCount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		Utilities.AllowOnlyNumbersInTextBox(e);
	}
	/// <summary>
	/// The press best count box uses the same key filter.
	/// </summary>
	private void textBoxPressBest_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		Utilities.AllowOnlyNumbersInTextBox(e);
	}

	private void PrintSettingsForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
	{
	}
	/// <summary>
	/// Shared by the OK button and the Return key.
	/// </summary>
	void DoOk()
	{
		// Font and page changes reach the print engine only here, before any settings are written.
		if (selectedFont != null)
			printEngine.SetFont(selectedFont);
		if (pageSettings != null)
			printEngine.SetPageSettings(pageSettings);

		// The same path GetSettings uses; each Save method below writes its own section, so their
		// order does not matter, and the showTab gates ensure only one tab's values reach
		// printSettings.
		Settings settings = new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
		SaveSplitSettings(settings);
		SaveSeparateCharSettings(settings);
		SavePressSettings(settings);
		SaveFinalResultsSettings(settings);
		SaveAutoSettings(settings);
		SaveActivePrints(settings);

		DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
	/// KeyPreview is enabled in InitializeComponent, so these keys reach the form even when a child
	/// control has focus; Return accepts and Escape closes with the default Cancel result.
	/// </summary>
	private void PrintSettingsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.KeyCode == System.Windows.Forms.Keys.Return)
		{
			DoOk();
		}
		if (e.KeyCode == System.Windows.Forms.Keys.Escape)
		{
			Close();
		}
	}

	private void textBoxAutoTime_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		Utilities.AllowOnlyNumbersInTextBox(e);
	}

	private void textBoxAutoAmount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		Utilities.AllowOnlyNumbersInTextBox(e);
	}

	private void textBoxSlideShowInterval_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		Utilities.AllowOnlyNumbersInTextBox(e);
	}

	/// <summary>
	/// Only the text box changes; the HTML checkbox must also be checked for SaveAutoSettings to
	/// keep the chosen path.
	/// </summary>
	private void buttonAutoBrowse_Click(object sender, System.EventArgs e)
	{
		SaveFileDialog sfd = new SaveFileDialog();
		// The filter offers only .htm files.
		sfd.Filter = "HTML|*.htm";
		if (sfd.ShowDialog() == DialogResult.OK)
		{
			textBoxAutoprintHtml.Text = sfd.FileName;
		}
	}

    /// <summary>
    /// ItemCheck fires before the check state changes, so setting NewValue back to Checked stops a
    /// mandatory print from being switched off; for example, unticking a mandatory print leaves it
    /// ticked, and the early return keeps ActivePrintsChanged unchanged because nothing changed.
    /// </summary>
    private void checkedListBoxActivePrints_ItemCheck(object sender, ItemCheckEventArgs e)
    {
		 if (e.NewValue == CheckState.Unchecked)
		 {
		 	PrintObject printObject = (PrintObject) checkedListBoxActivePrints.Items[e.Index];
		 	if (PrintObject.MandatoryPrint(printObject.Print))
		 	{
		 		e.NewValue = CheckState.Checked;
                return;
		 	}
		 }
        // Any other check or uncheck marks the list as changed so that SaveActivePrints writes it.
        ActivePrintsChanged = true;
    }
	#endregion
	/// <summary>
	/// Disposes the components container when present, then lets the base form release its
	/// controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
    #region Windows component designer
    /// <summary>
    /// Builds the controls, applies their text and layout from the form's resources, adds the tab
    /// pages in the order general, prints, auto, split times, press and separate character, wires
    /// the event handlers and turns on KeyPreview for the form's key handling.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintSettingsForm));
        this.tabControlMain = new System.Windows.Forms.TabControl();
        this.tabPageGeneral = new System.Windows.Forms.TabPage();
        this.textBoxOutsidersText = new System.Windows.Forms.TextBox();
        this.checkBoxIncludeOutsiders = new System.Windows.Forms.CheckBox();
        this.checkBoxPrintReadyForAwards = new System.Windows.Forms.CheckBox();
        this.checkBoxIncludeDNS = new System.Windows.Forms.CheckBox();
        this.groupBoxPrintSettings = new System.Windows.Forms.GroupBox();
        this.buttonPageSettings = new System.Windows.Forms.Button();
        this.buttonFontSettings = new System.Windows.Forms.Button();
        this.groupBoxFinalResults = new System.Windows.Forms.GroupBox();
        this.checkBoxFinalResultsLongClubNames = new System.Windows.Forms.CheckBox();
        this.checkBoxFinalResultsFirstNameFirst = new System.Windows.Forms.CheckBox();
        this.tabPagePrints = new System.Windows.Forms.TabPage();
        this.labelActivePrints = new System.Windows.Forms.Label();
        this.checkedListBoxActivePrints = new System.Windows.Forms.CheckedListBox();
        this.tabPageAuto = new System.Windows.Forms.TabPage();
        this.buttonAutoBrowse = new System.Windows.Forms.Button();
        this.textBoxAutoprintHtml = new System.Windows.Forms.TextBox();
        this.checkBoxAutoPrintHtml = new System.Windows.Forms.CheckBox();
        this.checkBoxAutoPrintDisqProposal = new System.Windows.Forms.CheckBox();
        this.tabPageSplitTimes = new System.Windows.Forms.TabPage();
        this.checkBoxSplitCumulativeTimes = new System.Windows.Forms.CheckBox();
        this.checkBoxSplitControlCodes = new System.Windows.Forms.CheckBox();
        this.checkBoxSplitColors = new System.Windows.Forms.CheckBox();
        this.groupBoxPrints = new System.Windows.Forms.GroupBox();
        this.textBoxBestCount = new System.Windows.Forms.TextBox();
        this.radioButtonBest = new System.Windows.Forms.RadioButton();
        this.radioButtonOkStatus = new System.Windows.Forms.RadioButton();
        this.radioButtonAll = new System.Windows.Forms.RadioButton();
        this.checkBoxFirstNameFirst = new System.Windows.Forms.CheckBox();
        this.checkBoxLongClubNames = new System.Windows.Forms.CheckBox();
        this.tabPagePress = new System.Windows.Forms.TabPage();
        this.checkBoxPressCombinedResults = new System.Windows.Forms.CheckBox();
        this.checkBoxPressSummaryLine = new System.Windows.Forms.CheckBox();
        this.checkBoxPressFirstNameFirst = new System.Windows.Forms.CheckBox();
        this.checkBoxPressLongClubnames = new System.Windows.Forms.CheckBox();
        this.checkBoxPressCompNo = new System.Windows.Forms.CheckBox();
        this.checkBoxPressTotalTimes = new System.Windows.Forms.CheckBox();
        this.groupBoxPressPrint = new System.Windows.Forms.GroupBox();
        this.radioButtonPressOk = new System.Windows.Forms.RadioButton();
        this.textBoxPressBest = new System.Windows.Forms.TextBox();
        this.radioButtonPressBest = new System.Windows.Forms.RadioButton();
        this.radioButtonPressPrintAll = new System.Windows.Forms.RadioButton();
        this.tabPageSeparateChar = new System.Windows.Forms.TabPage();
        this.checkBoxAlphabetical = new System.Windows.Forms.CheckBox();
        this.checkBoxSeparateSplittimes = new System.Windows.Forms.CheckBox();
        this.checkBoxSeparateLongClubnames = new System.Windows.Forms.CheckBox();
        this.textBoxSeparateChar = new System.Windows.Forms.TextBox();
        this.labelSeparateChar = new System.Windows.Forms.Label();
        this.checkBoxSeparateFirstNameFirst = new System.Windows.Forms.CheckBox();
        this.buttonOk = new System.Windows.Forms.Button();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
        this.comboBoxAutoprintHtmlType = new System.Windows.Forms.ComboBox();
        this.tabControlMain.SuspendLayout();
        this.tabPageGeneral.SuspendLayout();
        this.groupBoxPrintSettings.SuspendLayout();
        this.groupBoxFinalResults.SuspendLayout();
        this.tabPagePrints.SuspendLayout();
        this.tabPageAuto.SuspendLayout();
        this.tabPageSplitTimes.SuspendLayout();
        this.groupBoxPrints.SuspendLayout();
        this.tabPagePress.SuspendLayout();
        this.groupBoxPressPrint.SuspendLayout();
        this.tabPageSeparateChar.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControlMain
        // 
        this.tabControlMain.Controls.Add(this.tabPageGeneral);
        this.tabControlMain.Controls.Add(this.tabPagePrints);
        this.tabControlMain.Controls.Add(this.tabPageAuto);
        this.tabControlMain.Controls.Add(this.tabPageSplitTimes);
        this.tabControlMain.Controls.Add(this.tabPagePress);
        this.tabControlMain.Controls.Add(this.tabPageSeparateChar);
        resources.ApplyResources(this.tabControlMain, "tabControlMain");
        this.tabControlMain.Name = "tabControlMain";
        this.tabControlMain.SelectedIndex = 0;
        // 
        // tabPageGeneral
        // 
        this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageGeneral.Controls.Add(this.textBoxOutsidersText);
        this.tabPageGeneral.Controls.Add(this.checkBoxIncludeOutsiders);
        this.tabPageGeneral.Controls.Add(this.checkBoxPrintReadyForAwards);
        this.tabPageGeneral.Controls.Add(this.checkBoxIncludeDNS);
        this.tabPageGeneral.Controls.Add(this.groupBoxPrintSettings);
        this.tabPageGeneral.Controls.Add(this.groupBoxFinalResults);
        resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
        this.tabPageGeneral.Name = "tabPageGeneral";
        // 
        // textBoxOutsidersText
        // 
        resources.ApplyResources(this.textBoxOutsidersText, "textBoxOutsidersText");
        this.textBoxOutsidersText.Name = "textBoxOutsidersText";
        // 
        // checkBoxIncludeOutsiders
        // 
        resources.ApplyResources(this.checkBoxIncludeOutsiders, "checkBoxIncludeOutsiders");
        this.checkBoxIncludeOutsiders.Name = "checkBoxIncludeOutsiders";
        this.checkBoxIncludeOutsiders.UseVisualStyleBackColor = true;
        // 
        // checkBoxPrintReadyForAwards
        // 
        resources.ApplyResources(this.checkBoxPrintReadyForAwards, "checkBoxPrintReadyForAwards");
        this.checkBoxPrintReadyForAwards.Name = "checkBoxPrintReadyForAwards";
        this.checkBoxPrintReadyForAwards.UseVisualStyleBackColor = true;
        // 
        // checkBoxIncludeDNS
        // 
        resources.ApplyResources(this.checkBoxIncludeDNS, "checkBoxIncludeDNS");
        this.checkBoxIncludeDNS.Name = "checkBoxIncludeDNS";
        this.checkBoxIncludeDNS.UseVisualStyleBackColor = true;
        // 
        // groupBoxPrintSettings
        // 
        this.groupBoxPrintSettings.Controls.Add(this.buttonPageSettings);
        this.groupBoxPrintSettings.Controls.Add(this.buttonFontSettings);
        resources.ApplyResources(this.groupBoxPrintSettings, "groupBoxPrintSettings");
        this.groupBoxPrintSettings.Name = "groupBoxPrintSettings";
        this.groupBoxPrintSettings.TabStop = false;
        // 
        // buttonPageSettings
        // 
        resources.ApplyResources(this.buttonPageSettings, "buttonPageSettings");
        this.buttonPageSettings.Name = "buttonPageSettings";
        this.buttonPageSettings.UseVisualStyleBackColor = true;
        this.buttonPageSettings.Click += new System.EventHandler(this.buttonPageSettings_Click);
        // 
        // buttonFontSettings
        // 
        resources.ApplyResources(this.buttonFontSettings, "buttonFontSettings");
        this.buttonFontSettings.Name = "buttonFontSettings";
        this.buttonFontSettings.UseVisualStyleBackColor = true;
        this.buttonFontSettings.Click += new System.EventHandler(this.buttonFontSettings_Click);
        // 
        // groupBoxFinalResults
        // 
        this.groupBoxFinalResults.Controls.Add(this.checkBoxFinalResultsLongClubNames);
        this.groupBoxFinalResults.Controls.Add(this.checkBoxFinalResultsFirstNameFirst);
        resources.ApplyResources(this.groupBoxFinalResults, "groupBoxFinalResults");
        this.groupBoxFinalResults.Name = "groupBoxFinalResults";
        this.groupBoxFinalResults.TabStop = false;
        // 
        // checkBoxFinalResultsLongClubNames
        // 
        resources.ApplyResources(this.checkBoxFinalResultsLongClubNames, "checkBoxFinalResultsLongClubNames");
        this.checkBoxFinalResultsLongClubNames.Name = "checkBoxFinalResultsLongClubNames";
        this.checkBoxFinalResultsLongClubNames.UseVisualStyleBackColor = true;
        // 
        // checkBoxFinalResultsFirstNameFirst
        // 
        resources.ApplyResources(this.checkBoxFinalResultsFirstNameFirst, "checkBoxFinalResultsFirstNameFirst");
        this.checkBoxFinalResultsFirstNameFirst.Name = "checkBoxFinalResultsFirstNameFirst";
        this.checkBoxFinalResultsFirstNameFirst.UseVisualStyleBackColor = true;
        // 
        // tabPagePrints
        // 
        this.tabPagePrints.BackColor = System.Drawing.SystemColors.Control;
        this.tabPagePrints.Controls.Add(this.labelActivePrints);
        this.tabPagePrints.Controls.Add(this.checkedListBoxActivePrints);
        resources.ApplyResources(this.tabPagePrints, "tabPagePrints");
        this.tabPagePrints.Name = "tabPagePrints";
        // 
        // labelActivePrints
        // 
        resources.ApplyResources(this.labelActivePrints, "labelActivePrints");
        this.labelActivePrints.Name = "labelActivePrints";
        // 
        // checkedListBoxActivePrints
        // 
        this.checkedListBoxActivePrints.CheckOnClick = true;
        this.checkedListBoxActivePrints.FormattingEnabled = true;
        resources.ApplyResources(this.checkedListBoxActivePrints, "checkedListBoxActivePrints");
        this.checkedListBoxActivePrints.Name = "checkedListBoxActivePrints";
        this.checkedListBoxActivePrints.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxActivePrints_ItemCheck);
        // 
        // tabPageAuto
        // 
        this.tabPageAuto.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageAuto.Controls.Add(this.comboBoxAutoprintHtmlType);
        this.tabPageAuto.Controls.Add(this.buttonAutoBrowse);
        this.tabPageAuto.Controls.Add(this.textBoxAutoprintHtml);
        this.tabPageAuto.Controls.Add(this.checkBoxAutoPrintHtml);
        this.tabPageAuto.Controls.Add(this.checkBoxAutoPrintDisqProposal);
        resources.ApplyResources(this.tabPageAuto, "tabPageAuto");
        this.tabPageAuto.Name = "tabPageAuto";
        // 
        // buttonAutoBrowse
        // 
        resources.ApplyResources(this.buttonAutoBrowse, "buttonAutoBrowse");
        this.buttonAutoBrowse.Name = "buttonAutoBrowse";
        this.buttonAutoBrowse.UseVisualStyleBackColor = true;
        this.buttonAutoBrowse.Click += new System.EventHandler(this.buttonAutoBrowse_Click);
        // 
        // textBoxAutoprintHtml
        // 
        resources.ApplyResources(this.textBoxAutoprintHtml, "textBoxAutoprintHtml");
        this.textBoxAutoprintHtml.Name = "textBoxAutoprintHtml";
        // 
        // checkBoxAutoPrintHtml
        // 
        resources.ApplyResources(this.checkBoxAutoPrintHtml, "checkBoxAutoPrintHtml");
        this.checkBoxAutoPrintHtml.Name = "checkBoxAutoPrintHtml";
        this.checkBoxAutoPrintHtml.UseVisualStyleBackColor = true;
        // 
        // checkBoxAutoPrintDisqProposal
        // 
        resources.ApplyResources(this.checkBoxAutoPrintDisqProposal, "checkBoxAutoPrintDisqProposal");
        this.checkBoxAutoPrintDisqProposal.Name = "checkBoxAutoPrintDisqProposal";
        this.checkBoxAutoPrintDisqProposal.UseVisualStyleBackColor = true;
        // 
        // tabPageSplitTimes
        // 
        this.tabPageSplitTimes.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageSplitTimes.Controls.Add(this.checkBoxSplitCumulativeTimes);
        this.tabPageSplitTimes.Controls.Add(this.checkBoxSplitControlCodes);
        this.tabPageSplitTimes.Controls.Add(this.checkBoxSplitColors);
        this.tabPageSplitTimes.Controls.Add(this.groupBoxPrints);
        this.tabPageSplitTimes.Controls.Add(this.checkBoxFirstNameFirst);
        this.tabPageSplitTimes.Controls.Add(this.checkBoxLongClubNames);
        resources.ApplyResources(this.tabPageSplitTimes, "tabPageSplitTimes");
        this.tabPageSplitTimes.Name = "tabPageSplitTimes";
        // 
        // checkBoxSplitCumulativeTimes
        // 
        resources.ApplyResources(this.checkBoxSplitCumulativeTimes, "checkBoxSplitCumulativeTimes");
        this.checkBoxSplitCumulativeTimes.Name = "checkBoxSplitCumulativeTimes";
        this.checkBoxSplitCumulativeTimes.UseVisualStyleBackColor = true;
        // 
        // checkBoxSplitControlCodes
        // 
        resources.ApplyResources(this.checkBoxSplitControlCodes, "checkBoxSplitControlCodes");
        this.checkBoxSplitControlCodes.Name = "checkBoxSplitControlCodes";
        this.checkBoxSplitControlCodes.UseVisualStyleBackColor = true;
        // 
        // checkBoxSplitColors
        // 
        resources.ApplyResources(this.checkBoxSplitColors, "checkBoxSplitColors");
        this.checkBoxSplitColors.Name = "checkBoxSplitColors";
        this.checkBoxSplitColors.UseVisualStyleBackColor = true;
        // 
        // groupBoxPrints
        // 
        this.groupBoxPrints.Controls.Add(this.textBoxBestCount);
        this.groupBoxPrints.Controls.Add(this.radioButtonBest);
        this.groupBoxPrints.Controls.Add(this.radioButtonOkStatus);
        this.groupBoxPrints.Controls.Add(this.radioButtonAll);
        resources.ApplyResources(this.groupBoxPrints, "groupBoxPrints");
        this.groupBoxPrints.Name = "groupBoxPrints";
        this.groupBoxPrints.TabStop = false;
        // 
        // textBoxBestCount
        // 
        resources.ApplyResources(this.textBoxBestCount, "textBoxBestCount");
        this.textBoxBestCount.Name = "textBoxBestCount";
        this.textBoxBestCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxBestCount_KeyPress);
        // 
        // radioButtonBest
        // 
        resources.ApplyResources(this.radioButtonBest, "radioButtonBest");
        this.radioButtonBest.Name = "radioButtonBest";
        this.radioButtonBest.TabStop = true;
        this.radioButtonBest.UseVisualStyleBackColor = true;
        // 
        // radioButtonOkStatus
        // 
        resources.ApplyResources(this.radioButtonOkStatus, "radioButtonOkStatus");
        this.radioButtonOkStatus.Name = "radioButtonOkStatus";
        this.radioButtonOkStatus.TabStop = true;
        this.radioButtonOkStatus.UseVisualStyleBackColor = true;
        // 
        // radioButtonAll
        // 
        resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
        this.radioButtonAll.Name = "radioButtonAll";
        this.radioButtonAll.TabStop = true;
        this.radioButtonAll.UseVisualStyleBackColor = true;
        // 
        // checkBoxFirstNameFirst
        // 
        resources.ApplyResources(this.checkBoxFirstNameFirst, "checkBoxFirstNameFirst");
        this.checkBoxFirstNameFirst.Name = "checkBoxFirstNameFirst";
        this.checkBoxFirstNameFirst.UseVisualStyleBackColor = true;
        // 
        // checkBoxLongClubNames
        // 
        resources.ApplyResources(this.checkBoxLongClubNames, "checkBoxLongClubNames");
        this.checkBoxLongClubNames.Name = "checkBoxLongClubNames";
        this.checkBoxLongClubNames.UseVisualStyleBackColor = true;
        // 
        // tabPagePress
        // 
        this.tabPagePress.BackColor = System.Drawing.SystemColors.Control;
        this.tabPagePress.Controls.Add(this.checkBoxPressCombinedResults);
        this.tabPagePress.Controls.Add(this.checkBoxPressSummaryLine);
        this.tabPagePress.Controls.Add(this.checkBoxPressFirstNameFirst);
        this.tabPagePress.Controls.Add(this.checkBoxPressLongClubnames);
        this.tabPagePress.Controls.Add(this.checkBoxPressCompNo);
        this.tabPagePress.Controls.Add(this.checkBoxPressTotalTimes);
        this.tabPagePress.Controls.Add(this.groupBoxPressPrint);
        resources.ApplyResources(this.tabPagePress, "tabPagePress");
        this.tabPagePress.Name = "tabPagePress";
        // 
        // checkBoxPressCombinedResults
        // 
        resources.ApplyResources(this.checkBoxPressCombinedResults, "checkBoxPressCombinedResults");
        this.checkBoxPressCombinedResults.Name = "checkBoxPressCombinedResults";
        this.checkBoxPressCombinedResults.UseVisualStyleBackColor = true;
        // 
        // checkBoxPressSummaryLine
        // 
        resources.ApplyResources(this.checkBoxPressSummaryLine, "checkBoxPressSummaryLine");
        this.checkBoxPressSummaryLine.Name = "checkBoxPressSummaryLine";
        this.checkBoxPressSummaryLine.UseVisualStyleBackColor = true;
        // 
        // checkBoxPressFirstNameFirst
        // 
        resources.ApplyResources(this.checkBoxPressFirstNameFirst, "checkBoxPressFirstNameFirst");
        this.checkBoxPressFirstNameFirst.Name = "checkBoxPressFirstNameFirst";
        this.checkBoxPressFirstNameFirst.UseVisualStyleBackColor = true;
        // 
        // checkBoxPressLongClubnames
        // 
        resources.ApplyResources(this.checkBoxPressLongClubnames, "checkBoxPressLongClubnames");
        this.checkBoxPressLongClubnames.Name = "checkBoxPressLongClubnames";
        this.checkBoxPressLongClubnames.UseVisualStyleBackColor = true;
        // 
        // checkBoxPressCompNo
        // 
        resources.ApplyResources(this.checkBoxPressCompNo, "checkBoxPressCompNo");
        this.checkBoxPressCompNo.Name = "checkBoxPressCompNo";
        this.checkBoxPressCompNo.UseVisualStyleBackColor = true;
        // 
        // checkBoxPressTotalTimes
        // 
        resources.ApplyResources(this.checkBoxPressTotalTimes, "checkBoxPressTotalTimes");
        this.checkBoxPressTotalTimes.Name = "checkBoxPressTotalTimes";
        this.checkBoxPressTotalTimes.UseVisualStyleBackColor = true;
        // 
        // groupBoxPressPrint
        // 
        this.groupBoxPressPrint.Controls.Add(this.radioButtonPressOk);
        this.groupBoxPressPrint.Controls.Add(this.textBoxPressBest);
        this.groupBoxPressPrint.Controls.Add(this.radioButtonPressBest);
        this.groupBoxPressPrint.Controls.Add(this.radioButtonPressPrintAll);
        resources.ApplyResources(this.groupBoxPressPrint, "groupBoxPressPrint");
        this.groupBoxPressPrint.Name = "groupBoxPressPrint";
        this.groupBoxPressPrint.TabStop = false;
        // 
        // radioButtonPressOk
        // 
        resources.ApplyResources(this.radioButtonPressOk, "radioButtonPressOk");
        this.radioButtonPressOk.Name = "radioButtonPressOk";
        this.radioButtonPressOk.TabStop = true;
        this.radioButtonPressOk.UseVisualStyleBackColor = true;
        // 
        // textBoxPressBest
        // 
        resources.ApplyResources(this.textBoxPressBest, "textBoxPressBest");
        this.textBoxPressBest.Name = "textBoxPressBest";
        this.textBoxPressBest.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPressBest_KeyPress);
        // 
        // radioButtonPressBest
        // 
        resources.ApplyResources(this.radioButtonPressBest, "radioButtonPressBest");
        this.radioButtonPressBest.Name = "radioButtonPressBest";
        this.radioButtonPressBest.TabStop = true;
        this.radioButtonPressBest.UseVisualStyleBackColor = true;
        // 
        // radioButtonPressPrintAll
        // 
        resources.ApplyResources(this.radioButtonPressPrintAll, "radioButtonPressPrintAll");
        this.radioButtonPressPrintAll.Name = "radioButtonPressPrintAll";
        this.radioButtonPressPrintAll.TabStop = true;
        this.radioButtonPressPrintAll.UseVisualStyleBackColor = true;
        // 
        // tabPageSeparateChar
        // 
        this.tabPageSeparateChar.BackColor = System.Drawing.SystemColors.Control;
        this.tabPageSeparateChar.Controls.Add(this.checkBoxAlphabetical);
        this.tabPageSeparateChar.Controls.Add(this.checkBoxSeparateSplittimes);
        this.tabPageSeparateChar.Controls.Add(this.checkBoxSeparateLongClubnames);
        this.tabPageSeparateChar.Controls.Add(this.textBoxSeparateChar);
        this.tabPageSeparateChar.Controls.Add(this.labelSeparateChar);
        this.tabPageSeparateChar.Controls.Add(this.checkBoxSeparateFirstNameFirst);
        resources.ApplyResources(this.tabPageSeparateChar, "tabPageSeparateChar");
        this.tabPageSeparateChar.Name = "tabPageSeparateChar";
        // 
        // checkBoxAlphabetical
        // 
        resources.ApplyResources(this.checkBoxAlphabetical, "checkBoxAlphabetical");
        this.checkBoxAlphabetical.Name = "checkBoxAlphabetical";
        this.checkBoxAlphabetical.UseVisualStyleBackColor = true;
        // 
        // checkBoxSeparateSplittimes
        // 
        resources.ApplyResources(this.checkBoxSeparateSplittimes, "checkBoxSeparateSplittimes");
        this.checkBoxSeparateSplittimes.Name = "checkBoxSeparateSplittimes";
        this.checkBoxSeparateSplittimes.UseVisualStyleBackColor = true;
        // 
        // checkBoxSeparateLongClubnames
        // 
        resources.ApplyResources(this.checkBoxSeparateLongClubnames, "checkBoxSeparateLongClubnames");
        this.checkBoxSeparateLongClubnames.Name = "checkBoxSeparateLongClubnames";
        this.checkBoxSeparateLongClubnames.UseVisualStyleBackColor = true;
        // 
        // textBoxSeparateChar
        // 
        resources.ApplyResources(this.textBoxSeparateChar, "textBoxSeparateChar");
        this.textBoxSeparateChar.Name = "textBoxSeparateChar";
        // 
        // labelSeparateChar
        // 
        resources.ApplyResources(this.labelSeparateChar, "labelSeparateChar");
        this.labelSeparateChar.Name = "labelSeparateChar";
        // 
        // checkBoxSeparateFirstNameFirst
        // 
        resources.ApplyResources(this.checkBoxSeparateFirstNameFirst, "checkBoxSeparateFirstNameFirst");
        this.checkBoxSeparateFirstNameFirst.Name = "checkBoxSeparateFirstNameFirst";
        this.checkBoxSeparateFirstNameFirst.UseVisualStyleBackColor = true;
        // 
        // buttonOk
        // 
        resources.ApplyResources(this.buttonOk, "buttonOk");
        this.buttonOk.Name = "buttonOk";
        this.buttonOk.UseVisualStyleBackColor = true;
        this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // comboBoxAutoprintHtmlType
        // 
        this.comboBoxAutoprintHtmlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxAutoprintHtmlType.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxAutoprintHtmlType, "comboBoxAutoprintHtmlType");
        this.comboBoxAutoprintHtmlType.Name = "comboBoxAutoprintHtmlType";
        // 
        // PrintSettingsForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.tabControlMain);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "PrintSettingsForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.Shown += new System.EventHandler(this.PrintSettingsForm_Shown);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintSettingsForm_KeyDown);
        this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PrintSettingsForm_KeyUp);
        this.tabControlMain.ResumeLayout(false);
        this.tabPageGeneral.ResumeLayout(false);
        this.tabPageGeneral.PerformLayout();
        this.groupBoxPrintSettings.ResumeLayout(false);
        this.groupBoxFinalResults.ResumeLayout(false);
        this.groupBoxFinalResults.PerformLayout();
        this.tabPagePrints.ResumeLayout(false);
        this.tabPagePrints.PerformLayout();
        this.tabPageAuto.ResumeLayout(false);
        this.tabPageAuto.PerformLayout();
        this.tabPageSplitTimes.ResumeLayout(false);
        this.tabPageSplitTimes.PerformLayout();
        this.groupBoxPrints.ResumeLayout(false);
        this.groupBoxPrints.PerformLayout();
        this.tabPagePress.ResumeLayout(false);
        this.tabPagePress.PerformLayout();
        this.groupBoxPressPrint.ResumeLayout(false);
        this.groupBoxPressPrint.PerformLayout();
        this.tabPageSeparateChar.ResumeLayout(false);
        this.tabPageSeparateChar.PerformLayout();
        this.ResumeLayout(false);
    }
	#endregion
}
}
