/*
 * Holds the catalogue of result and start-list outputs, decides which ones to offer for an event,
 * and produces a chosen one. The static loaders walk the Prints values and filter them by event
 * type through GetPrintsDefaultSettings and by the saved settings section. They then put one
 * PrintObject per kept value into a combo box or checked list box, where each object shows the
 * localized name that Construct gave it. Construct also fixes a bitmask of supported media.
 * PrintYourself checks the requested medium against that mask, builds a PrintHandler on the
 * settings' print engine and calls the handler method for its kind, then DoPrint sends the
 * engine's content to the printer or preview. It returns 0 or a negative code and keeps exception
 * text in LastError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Drawing = System.Drawing;

using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;
using ObriRio.LanguageHandling;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultClient
{
  /// <summary>
  /// Each instance stands for one output kind. Only CategoryBasedPrint can change after
  /// construction, since it has a public setter.
  /// </summary>
  public class PrintObject
  {
    /// <summary>
    /// Construct sets this to false for outputs built per course or from match data, and to true
    /// for all others. No code in this class reads it.
    /// </summary>
    public Boolean CategoryBasedPrint { get; set; }

    /// <summary>
    /// When no list is passed, the loaders show these values in declaration order, because
    /// Enum.GetNames sorts by the implicit values. The member names are also the keys in the
    /// settings section, so renaming one loses its saved on/off state.
    /// </summary>
    public enum Prints
    {
      ERelayTimeInChange,
      ERelayLegTimes,
      EFinished, 
      ESuccess, 
      EBest, 
      EDSQ, 
      EDNF, 
      EDNS, 
      EOpen, 
      EAwarded,
      // Results
      EFinalResults,
      EMultiDayResults,
      EMultiDayAndFinalResults,
      EMultiDayAndFinalResultsSimple,
      ECoursobriRio,
      EOutsiderResults,
      EFinalResultsWithoutOutsiders,
      EAreaResults,
      EDanishClubMatchPoints,
      EDanishClubMatchCoursobriRio,
      EDanishClubMatchPointsLowDivision,
      EDanishClubMatchCoursobriRioLowDivision,
      EFrenchRanking,
      // Press results
      ESummary, 
      EPress, 
      EOutsidersPress, 
      // Split times
      ESplitTimes,
      ESplitTimesByCourses,
      // Other results
      ESplit,
      EAwotCsv, 
      ESSL,
      EOutsidersSSL,
      ESSLbyCourses,
      EIOF, 
      EIOF3,
      ECourseIofXml, 
      ECourseIofXml3, 
      EOGraphApplet,
      ESplitsbrowserCSV,
      EEntrants,
      EEmitSpikes,
      ETwoDaysFinalResults,
      EGoldenCompassTeamResults,
      EAreaMatchResults,
      EMTBEnduroFinalResults,
      EMTBEnduroTotalResults,
      EMTBEnduroSplitTimes,
      EStartListByStarts,
    }
    /// <summary>
    /// Fixed by the constructor. It selects the branch in Construct and in PrintYourself.
    /// </summary>
    public Prints Print { get { return print; } }
    /// <summary>
    /// Holds the text of the last exception caught in PrintYourself. Only that catch block writes
    /// it.
    /// </summary>
    public String LastError { get { return lastError; } }
    String lastError = "";
    /// <summary>
    /// Only EFinished returns true; every other kind returns false.
    /// </summary>
    public static bool MandatoryPrint(PrintObject.Prints print)
    {
      bool mandatory = false;
      if (print == PrintObject.Prints.EFinished)
        mandatory = true;
      return mandatory;
    }
    /// <summary>
    /// visible tells whether the kind is offered at all for this event type, and show is its
    /// default on/off state when nothing is saved. The caller receives them as runtimeAvailable and
    /// defaultVisible. Example: EDSQ in a relay event gives visible true and show false, so it is
    /// listed but off by default.
    /// </summary>
    private static void GetPrintsDefaultSettings(PrintObject.Prints print, bool multiday, bool relay, out bool visible, out bool show)
    {
      visible = true;
      show = true;
      // Both outputs start as true, so a kind without a case is offered and on by default in every
      // event type.
      switch (print)
      {
        // These kinds are offered in every event type and are on by default.
        case PrintObject.Prints.EOpen:
        case PrintObject.Prints.EFinalResults:
        case PrintObject.Prints.EPress:
        case PrintObject.Prints.ESplitTimesByCourses:
        case PrintObject.Prints.ECourseIofXml:
        case PrintObject.Prints.ECourseIofXml3:
        case PrintObject.Prints.EEmitSpikes:
          break;
        // These are offered in every event type but are off until the settings turn them on.
        case PrintObject.Prints.EDSQ:
        case PrintObject.Prints.EDNF:
        case PrintObject.Prints.EDNS:
          show = false;
          break;
        // These are hidden in relay events and on by default elsewhere. Example: EBest with relay
        // = true gives visible = false, so the loaders skip it unless it is in an explicit list.
        case PrintObject.Prints.EBest:
        case PrintObject.Prints.EFinished:
        case PrintObject.Prints.ESuccess:
        case PrintObject.Prints.EAwarded:
        case PrintObject.Prints.ESummary:
        case PrintObject.Prints.ECoursobriRio:
        case PrintObject.Prints.EOutsiderResults:
        case PrintObject.Prints.EFinalResultsWithoutOutsiders:
        case PrintObject.Prints.ESSL:
        case PrintObject.Prints.EOutsidersPress:
        case PrintObject.Prints.ESplitTimes:
        case PrintObject.Prints.ESplit:
        case PrintObject.Prints.EAwotCsv:
        case PrintObject.Prints.EIOF:
        case PrintObject.Prints.EIOF3:
        case PrintObject.Prints.EOGraphApplet:
        case PrintObject.Prints.ESplitsbrowserCSV:
        case PrintObject.Prints.EEntrants:
          visible = !relay;
          break;
        // These are hidden in relay events and off by default even where they are offered.
        case PrintObject.Prints.EStartListByStarts:
        case PrintObject.Prints.EAreaResults:
        case PrintObject.Prints.EDanishClubMatchPoints:
        case PrintObject.Prints.EDanishClubMatchCoursobriRio:
        case PrintObject.Prints.EDanishClubMatchPointsLowDivision:
        case PrintObject.Prints.EDanishClubMatchCoursobriRioLowDivision:
        case PrintObject.Prints.EFrenchRanking:
        case PrintObject.Prints.ESSLbyCourses:
        case PrintObject.Prints.EGoldenCompassTeamResults:
        case PrintObject.Prints.EAreaMatchResults:
          visible = !relay;
          show = false;
          break;
        // Only the multiday flag decides here, so these are offered in a multiday relay event but
        // not in a single-day one.
        case PrintObject.Prints.EMultiDayResults:
        case PrintObject.Prints.EMultiDayAndFinalResults:
          visible = multiday;
          break;
        case PrintObject.Prints.EMultiDayAndFinalResultsSimple:
          visible = multiday;
          show = false;
          break;
        case PrintObject.Prints.EMTBEnduroTotalResults:
          show = false;
          visible = multiday;
          break;
        // This is offered only when the event is neither multiday nor relay. Example: multiday =
        // false and relay = false gives visible = true and show = false.
        case PrintObject.Prints.ETwoDaysFinalResults:
          visible = !multiday && !relay;
          show = false;
          break;
        // These are the reverse of most kinds: they are offered only in relay events.
        case PrintObject.Prints.ERelayTimeInChange:
        case PrintObject.Prints.ERelayLegTimes:
          visible = relay;
          break;
        case PrintObject.Prints.EOutsidersSSL:
          show = false;
          visible = !relay;
          break;
        case PrintObject.Prints.EMTBEnduroFinalResults:
        case PrintObject.Prints.EMTBEnduroSplitTimes:
          show = false;
          visible = !relay;
          break;
      }
    }
    /// <summary>
    /// Assigns the language source and code first, because Construct calls GetString, which reads
    /// them. This overload leaves langHandler null.
    /// </summary>
    public PrintObject(PrintObject.Prints print, ILanguageProvider langProvider, String languageCode, Dictionary<string, Dictionary<int, int[]>> printLayouts)
    {
      this.printLayouts = printLayouts;
      this.langProvider = langProvider;
      this.languageCode = languageCode;
      this.print = print;
      Construct();
    }
    /// <summary>
    /// Same as the overload above, but with the handler as the language source. langProvider stays
    /// null, so GetString falls through to the handler and passes it the stored languageCode.
    /// </summary>
    public PrintObject(PrintObject.Prints print, LanguageHandler langHandler, String languageCode, Dictionary<string, Dictionary<int, int[]>> printLayouts)
    {
      this.printLayouts = printLayouts;
      this.langHandler = langHandler;
      this.languageCode = languageCode;
      this.print = print;
      Construct();
    }
    /// <summary>
    /// This is the display text returned by ToString. It stays "" when Construct has no case for
    /// the kind or no language source is set.
    /// </summary>
    private String name = "";
    private String languageCode = "";
    /// <summary>
    /// Bitmask of the PRINT_TYPE_* flags and PRINT_COMBINED that Construct sets. It is 0 until
    /// then, and SupportsPrintType tests it.
    /// </summary>
    private int printTypes = 0;
    private PrintObject.Prints print;

    private LanguageHandler langHandler = null;
    private ILanguageProvider langProvider = null;
    /// <summary>
    /// Not used here except to pass it on to each PrintHandler that InitializePrintHandler creates.
    /// </summary>
    private Dictionary<string, Dictionary<int, int[]>> printLayouts;

    /// <summary>
    /// Each flag is a separate bit so that they can be ORed into printTypes. PrintYourself and
    /// DoPrint compare settings.PrintType to single flags with ==, so a combined value matches none
    /// of their branches.
    /// </summary>
    public const int PRINT_TYPE_PRINTER = 0x1;
    public const int PRINT_TYPE_PREVIEW = 0x2;
    public const int PRINT_TYPE_HTML = 0x4;
    public const int PRINT_TYPE_FILE = 0x8;
    /// <summary>
    /// ALL is 0xF: the four media bits without PRINT_COMBINED.
    /// </summary>
    public const int PRINT_TYPE_ALL = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML | PRINT_TYPE_FILE;

    /// <summary>
    /// This bit is ORed into printTypes only for some result kinds.
    /// SupportsPrintType(PRINT_COMBINED) reports whether a kind carries it.
    /// </summary>
    public const int PRINT_COMBINED = 0x10;

    /// <summary>
    /// PrintYourself and DoPrint return 0 on success and one of these negative codes otherwise. -1
    /// means the dialog or preview was not accepted, -2 means an unsupported type or an exception,
    /// and -3 means no printer was available.
    /// </summary>
    public const int PRINT_YOURSELF_RETVAL_NOT_PRINTED = -1;
    public const int PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR = -2;
    public const int PRINT_YOURSELF_RETVAL_NO_PRINTER = -3;


    /// <summary>
    /// Clears the combo box first. It then receives only the kinds whose saved or default state is
    /// on. A non-empty printsToLoad replaces the enum list and forces each listed kind in.
    /// </summary>
    public static void LoadPrintsToCombo(ComboBox comboBox, Section settingsSection, 
      Boolean multiday, Boolean relay, ILanguageProvider langProvider, Dictionary<string, Dictionary<int, int[]>> printLayouts,
      IEnumerable<Prints> printsToLoad = null)
    {
      comboBox.Items.Clear();
      LoadPrintsToControl(comboBox, settingsSection, multiday, relay, langProvider, printLayouts, printsToLoad);
    }
    /// <summary>
    /// Clears the box first. It then receives every kind available for the event type, checked when
    /// its setting is on, so the user can toggle even the ones that are off.
    /// </summary>
    public static void LoadPrintsToCheckedListBox(CheckedListBox checkedListBox, Section settingsSection, 
      Boolean multiday, Boolean relay, ILanguageProvider langProvider, Dictionary<string, Dictionary<int, int[]>> printLayouts)
    {
      checkedListBox.Items.Clear();
      LoadPrintsToControl(checkedListBox, settingsSection, multiday, relay, langProvider, printLayouts);
    }
    /// <summary>
    /// Shared loader for both controls. Each kind passes two gates: availability for the event
    /// type, then the saved on/off value read with the enum name as key.
    /// </summary>
    private static void LoadPrintsToControl(Control control, Section settingsSection, Boolean multiday, Boolean relay, 
      ILanguageProvider langProvider, Dictionary<string, Dictionary<int, int[]>> printLayouts, IEnumerable<Prints> printsToLoad = null)
    {
      string[] printNames = Enum.GetNames(typeof(PrintObject.Prints));
      bool predefinedPrints = false;

      // A null or empty list falls back to all enum names, so passing an empty collection has the
      // same effect as passing none.
      if (printsToLoad != null && printsToLoad.Any())
      {
        // Converts the values to names so that both paths share the parse loop below. The caller's
        // order and any duplicates are kept.
        printNames = printsToLoad.Select(print => print.ToString()).ToArray();
        predefinedPrints = true;
      }
      
      for (int n = 0; n < printNames.Length; n++)
      {
        // The names come from GetNames or from ToString of real values, so Parse always finds a
        // member.
        PrintObject.Prints print = (PrintObject.Prints)Enum.Parse(typeof(PrintObject.Prints), printNames[n]);
        bool runtimeAvailable;
        bool defaultVisible;

        // The out parameters arrive in the order visible, show. Here the first means "offered for
        // this event type" and the second means "on by default".
        PrintObject.GetPrintsDefaultSettings(print, multiday, relay, out runtimeAvailable, out defaultVisible);
        // An explicit list skips the event-type filter, so even a relay-only kind is added in a
        // non-relay event.
        if (runtimeAvailable || predefinedPrints)
        {
          // This default is used only when the settings section has no entry for the kind's name.
          String defaultStr = "0";
          if (defaultVisible)
            defaultStr = "1";
          String visibleStr = settingsSection.GetEntryValue(print.ToString(), defaultStr);
          Boolean visible = false;
          // Only the exact string "1" counts as on. Any other stored value, such as "true", reads
          // as off unless the kind came from an explicit list.
          if (visibleStr == "1" || predefinedPrints)
            visible = true;

          // Each row gets its own object, using the provider's current language code, so its name
          // is localized when it is created.
          PrintObject printObject = new PrintObject(print, langProvider, langProvider.GetLanguageCode(), printLayouts);

          // The type check is exact, so a class derived from CheckedListBox or ComboBox, or any
          // other control, receives no items.
          if (control.GetType() == typeof(CheckedListBox))
          {
            ((CheckedListBox)control).Items.Add(printObject, visible);
          }
          else if (control.GetType() == typeof(ComboBox))
          {
            // Kinds that are off are left out of the combo box entirely. A combo index therefore
            // does not map to an enum position.
            if (visible)
            {
              ((ComboBox)control).Items.Add(printObject);
            }
          }
        }
      }
    }
    /// <summary>
    /// Sets the display name, the media mask and CategoryBasedPrint for the kind. A kind without a
    /// case keeps name "" and printTypes 0, so SupportsPrintType is false for every medium and
    /// PrintYourself returns -2.
    /// </summary>
    private void Construct()
    {
      // Resets to true before the switch, so only the cases that clear it produce false.
      CategoryBasedPrint = true;

      switch (print)
      {
        case Prints.EFinished:
          this.name = this.GetString("FINISHED.Text");
          // For EFinished the mask is 0x1 | 0x2 | 0x4 | 0x8 | 0x10 = 0x1F, which covers every
          // medium plus the combined option.
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE | PrintObject.PRINT_COMBINED;
          break;
        case Prints.ESuccess:
          this.name = this.GetString("ACCEPTED.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE | PrintObject.PRINT_COMBINED;
          break;
        case Prints.EBest:
          this.name = this.GetString("BEST.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE | PrintObject.PRINT_COMBINED;
          break;
        case Prints.EDSQ:
          this.name = this.GetString("DISQUALIFIED.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EDNF:
          this.name = this.GetString("DNF.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EDNS:
          this.name = this.GetString("DNS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EOpen:
          this.name = this.GetString("OPEN.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EAwarded:
          this.name = this.GetString("AWARDED.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.ESummary:
          this.name = this.GetString("SUMMARY.Text");
          // The summary has no HTML bit, so an HTML request for it returns -2.
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EPress:
          this.name = this.GetString("PRESS_RESULTS.Text");
          // Press results can only be written to a file.
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ESplitTimes:
          this.name = this.GetString("SPLIT_TIMES.Text");
          this.printTypes = PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ESplitTimesByCourses:
          this.name = this.GetString("SPLIT_TIMES_BY_COURSES.Text");
          this.printTypes = PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE;
          // This output is built from courses rather than the selected categories, so it is
          // flagged as not category based.
          CategoryBasedPrint = false;
          break;
        case Prints.ESplit:
          this.name = this.GetString("SEPARATE_CHAR.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EAwotCsv:
          // A fixed text that is not looked up, so this name is the same in every language.
          this.name = "AWOT CSV";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ESSL:
          this.name = "SSL";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EEntrants:
          this.name = this.GetString("STARTLIST.Text");
          // Printer and preview only. PrintYourself passes no file path to this output's handler
          // method.
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW;
          break;
        case Prints.EStartListByStarts:
          this.name = this.GetString("STARTLIST_BY_STARTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW;
          break;
        case Prints.EIOF:
          this.name = this.GetString("IOF_XML.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EIOF3:
          this.name = this.GetString("IOF_XML_3.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ECourseIofXml:
          this.name = this.GetString("IOF_XML_BY_COURSE.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          CategoryBasedPrint = false;
          break;
        case Prints.ECourseIofXml3:
          this.name = this.GetString("IOF_XML_BY_COURSE_3.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          CategoryBasedPrint = false;
          break;
        case Prints.EOGraphApplet:
          this.name = "OGraphApplet";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EFinalResults:
          this.name = this.GetString("FINAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE | PrintObject.PRINT_COMBINED;
          break;
        case Prints.EFinalResultsWithoutOutsiders:
          this.name = this.GetString("FINAL_RESULTS_WITHOUT_OUTSIDERS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE | PrintObject.PRINT_COMBINED;
          break;
        case Prints.EAreaResults:
          this.name = this.GetString("AREA_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EOutsiderResults:
          this.name = this.GetString("OUTSIDERS_FINAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EOutsidersPress:
          this.name = this.GetString("OUTSIDERS_PRESS_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EOutsidersSSL:
          this.name = this.GetString("OUTSIDERS_SSL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ESSLbyCourses:
          // A fixed literal that is shown as written in every language.
          this.name = "SSL-radoittain";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.ECoursobriRio:
          this.name = this.GetString("FINAL_RESULTS_BY_COURSE.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.EDanishClubMatchPoints:
          this.name = "Divisionsmatch resultat";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.EDanishClubMatchCoursobriRio:
          this.name = "Divisionsmatch bane resultater";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.EDanishClubMatchPointsLowDivision:
          this.name = "Divisionsmatch resultat (4. div)";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.EDanishClubMatchCoursobriRioLowDivision:
          this.name = "Divisionsmatch bane resultater (4. div)";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.ESplitsbrowserCSV:
          this.name = "Splitsbrowser CSV";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EFrenchRanking:
          this.name = "French ranking";
          this.printTypes = PrintObject.PRINT_TYPE_FILE;
          break;
        case Prints.EEmitSpikes:
          this.name = this.GetString("EMIT_SPIKES.Text");
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW;
          break;
        case Prints.ETwoDaysFinalResults:
          this.name = this.GetString("COMBINED_FINAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMultiDayResults:
          this.name = this.GetString("TOTAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMultiDayAndFinalResults:
          // The name is made of two translated entries joined with " + ".
          this.name = this.GetString("FINAL_RESULTS.Text") + " + " + this.GetString("TOTAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMultiDayAndFinalResultsSimple:
          // Adds a third translated entry so that this name differs from the one above.
          this.name = this.GetString("FINAL_RESULTS.Text") + " + " + this.GetString("TOTAL_RESULTS.Text") + " " + this.GetString("SIMPLE.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EGoldenCompassTeamResults:
          this.name = "Kultainen kompassi -joukkuetulokset";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.EAreaMatchResults:
          this.name = "Alueottelu";
          this.printTypes = PrintObject.PRINT_TYPE_PRINTER | PrintObject.PRINT_TYPE_PREVIEW | PrintObject.PRINT_TYPE_HTML;
          CategoryBasedPrint = false;
          break;
        case Prints.ERelayTimeInChange:
          this.name = this.GetString("SITUATION_IN_CHANGE_OVER.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.ERelayLegTimes:
          this.name = this.GetString("LEG_TIMES.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMTBEnduroFinalResults:
          this.name = this.GetString("MTB_ENDURO_FINAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMTBEnduroTotalResults:
          this.name = this.GetString("MTB_ENDURO_TOTAL_RESULTS.Text");
          this.printTypes = PrintObject.PRINT_TYPE_ALL;
          break;
        case Prints.EMTBEnduroSplitTimes:
          this.name = this.GetString("MTB_ENDURO_SPLIT_TIMES.Text");
          this.printTypes = PrintObject.PRINT_TYPE_HTML | PrintObject.PRINT_TYPE_FILE;
          break;
      }
    }
    /// <summary>
    /// Returns true when any bit of printType is set in the mask. Example: for EFinished, 0x1F
    /// &amp; 0x4 = 4, which gives true; for EPress, 0x8 &amp; 0x1 = 0, which gives false. Passing 0
    /// always gives false.
    /// </summary>
    public Boolean SupportsPrintType(Int32 printType)
    {
      if ((printTypes & printType) > 0)
        return true;
      return false;
    }
    /// <summary>
    /// ComboBox and CheckedListBox show an item's ToString when no display member is set, so this
    /// is the text the user sees.
    /// </summary>
    public override String ToString()
    {
      return this.name;
    }
    /// <summary>
    /// Checks the medium, resets the engine, builds a handler and calls the handler method for this
    /// kind. Most kinds then hand over to DoPrint for output. Returns 0 or one of the
    /// PRINT_YOURSELF_RETVAL codes.
    /// </summary>
    public Int32 PrintYourself(PrintSettings settings)
    {
      // This returns -2 without touching lastError, so LastError may still hold text from an
      // earlier failure.
      if (!SupportsPrintType(settings.PrintType))
      {
        return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR;
      }
      // Stays -1 only if the switch below has no case for the kind.
      Int32 printRetVal = PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;
      try
      {
        // Clears content left in the shared engine by a previous print. InitializePrintHandler
        // resets it again.
        settings.PrintEngine.Reset();
        String printFilePath = "";
        // Only file and HTML output get the path; printer and preview pass "" to the handler.
        if (settings.PrintType == PrintObject.PRINT_TYPE_FILE || settings.PrintType == PrintObject.PRINT_TYPE_HTML)
        {
          printFilePath = settings.FilePath;
        }
        // A new handler for each call, bound to the same engine that DoPrint later sends to the
        // printer or preview.
        PrintHandler ph = InitializePrintHandler(settings);
        if (ph == null)
          return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR;
        switch (print)
        {
          case Prints.EFinished:
            String messages = "";
            // The online-print flag is passed inverted. The messages string is filled by reference
            // but not read afterwards.
            ph.PrintAllFinished(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, false, false, 
                      settings.includeDns, settings.showReadyForAwards, out messages,  
                      settings.includeOutsiderInResults, settings.outsidersText, null, false, settings.TimeToHtmlPrint,
                      settings.combined);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ESuccess:
            ph.PrintAllApproved(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                       false, false, settings.showReadyForAwards, settings.includeOutsiderInResults, settings.outsidersText,
                      settings.combined);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EBest:
            ph.PrintBestApproved(settings.CatsToPrint, settings.Competition, settings.bestCount, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText,
                      settings.combined);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EDSQ:
            // The code treats CompetitionType 3 as relay here and in the next three cases, and
            // passes that as the last argument.
            bool relay = settings.Competition.CompetitionType == 3;
            ph.PrintDisqualified(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText, relay);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EDNF:
            bool relay2 = settings.Competition.CompetitionType == 3;
            ph.PrintDnf(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText, relay2);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EDNS:
            bool relay3 = settings.Competition.CompetitionType == 3;
            ph.PrintDns(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText, relay3);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EOpen:
            bool relay4 = settings.Competition.CompetitionType == 3;
            ph.PrintOpen(settings.CatsToPrint, settings.Competition, !settings.OnlinePrint, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText, relay4);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EAwarded:
            ph.PrintAwarded(settings.CatsToPrint, settings.Competition, printFilePath, settings.requireNewPage, 
                        false, false, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EFinalResults:
            // For CompetitionType 3 a separate relay method builds the final results; both
            // branches then share DoPrint.
            if (settings.Competition.CompetitionType == 3)
            {
              String msg = "";
              ph.PrintRelayFinalResults(settings.CatsToPrint, settings.Competition, printFilePath, settings.requireNewPage, settings.includeDns, 
                        settings.longClubNames, settings.firstNameFirst, false, out msg);
            }
            else
            {
              ph.PrintFinalResults(settings.CatsToPrint, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.showReadyForAwards, false, 
                        settings.includeOutsiderInResults, settings.outsidersText, false, settings.combined, true);
            }
            printRetVal = DoPrint(settings);
            break;
          case Prints.ERelayTimeInChange:
            String msg1 = "";
            // The two relay kinds share this method and differ only in the ninth argument: true
            // here, false for leg times.
            ph.PrintRelayLegResults(settings.CatsToPrint, settings.Competition, printFilePath, 
                        settings.legsToPrint, settings.requireNewPage, settings.includeDns, 
                        settings.longClubNames, settings.firstNameFirst, true, false,
                        out msg1);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ERelayLegTimes:
            String msg2 = "";
            ph.PrintRelayLegResults(settings.CatsToPrint, settings.Competition, printFilePath, 
                        settings.legsToPrint, settings.requireNewPage, settings.includeDns, 
                        settings.longClubNames, settings.firstNameFirst, false, false,
                        out msg2);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ETwoDaysFinalResults:
            // Same arguments as the non-relay EFinalResults branch, so for an individual event
            // both kinds give the same content.
            ph.PrintFinalResults(settings.CatsToPrint, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.showReadyForAwards, false, 
                        settings.includeOutsiderInResults, settings.outsidersText, 
                        false, settings.combined, true);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EMultiDayResults:
            string formId3;

            // The multiday kinds take a settings object from the factory keyed by the kind. The
            // form id returned in the out parameter is not used.
            ph.PrintResults(settings.CatsToPrint, settings.Competition, ResultsPrinterSettingsFactory.Create(PrintObject.Prints.EMultiDayResults, settings), out formId3);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EMultiDayAndFinalResults:
            string formId1;

            ph.PrintResults(settings.CatsToPrint, settings.Competition, ResultsPrinterSettingsFactory.Create(PrintObject.Prints.EMultiDayAndFinalResults, settings),  out formId1);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EMultiDayAndFinalResultsSimple:
            string formId2;

            ph.PrintResults(settings.CatsToPrint, settings.Competition, ResultsPrinterSettingsFactory.Create(PrintObject.Prints.EMultiDayAndFinalResultsSimple, settings),  out formId2);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EFinalResultsWithoutOutsiders:
            // Compared with EFinalResults, outsiders are forced off in the include argument and
            // the later flag is set to true.
            ph.PrintFinalResults(settings.CatsToPrint, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.showReadyForAwards, false,
                        false, settings.outsidersText,
                        true, settings.combined, true);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ECoursobriRio:
            ph.PrintCoursobriRio(settings.DB, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns,  settings.includeOutsiderInResults, settings.outsidersText, GetString("FINAL_RESULTS_BY_COURSE.Text"), null, 0, settings.CatsToPrint);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EOutsiderResults:
            // Passes true in the ninth argument and false for combined, unlike the normal final
            // results.
            ph.PrintFinalResults(settings.CatsToPrint, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.showReadyForAwards, true,
                        settings.includeOutsiderInResults, settings.outsidersText,
                        false, false, 
                        true);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EAreaResults:
            int result = ph.PrintAreaResults(settings.CatsToPrint, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.showReadyForAwards, 
                        settings.includeOutsiderInResults, settings.outsidersText);
            // A handler result of -100 shows an error box and returns 0, the same code as a
            // finished print, without calling DoPrint.
            if(result == -100)
            {
              Utilities.OkMessageBox(this.GetString("CANNOT_PRINT_AREA_RESULTS.Text"), MessageBoxIcon.Error);
              printRetVal = 0;
            }
            else
            {
              printRetVal = DoPrint(settings);
            }
            break;
          case Prints.ESummary:
            ph.PrintResultsSummary(settings.CatsToPrint, settings.Competition, printFilePath, settings.includeOutsiderInResults);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EPress:
            // CompetitionType 3 selects the relay press method, which takes no DNS, outsider or
            // summary options.
            if (settings.Competition.CompetitionType == 3)
            {
              ph.PrintRelayPressResults(settings.CatsToPrint, settings.bestCount, settings.printAll, 
                        settings.firstNameFirst, settings.longClubNames, 
                        settings.Competition, printFilePath);
              printRetVal = DoPrint(settings);
            }
            else
            {
              ph.PrintPressResults(settings.CatsToPrint, settings.bestCount, settings.printAll, 
                        settings.printCompNo, settings.printTotalTimes,
                        settings.firstNameFirst,
                        settings.longClubNames, settings.summaryLine, printFilePath,
                        settings.includeDns,
                        settings.includeOutsiderInResults, false, settings.totalResults);
              printRetVal = DoPrint(settings);
            }
            break;
          case Prints.EOutsidersPress:
            // Same call as the non-relay EPress branch except for the true flag before
            // totalResults.
            ph.PrintPressResults(settings.CatsToPrint, settings.bestCount, settings.printAll, 
                        settings.printCompNo, settings.printTotalTimes,
                        settings.firstNameFirst,
                        settings.longClubNames, settings.summaryLine, printFilePath,
                        settings.includeDns,
                        settings.includeOutsiderInResults, true, settings.totalResults);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ESplitTimes:
            // ESplitTimes and EMTBEnduroSplitTimes share this method and differ only in the last
            // flag: false here.
            ph.PrintSplitTimes(settings.CatsToPrint, settings.Competition, settings.bestCount, settings.printAll, 
                        settings.firstNameFirst, settings.longClubNames, 
                        printFilePath,settings.requireNewPage, 
                        settings.includeDns,settings.includeOutsiderInResults,
                        settings.colors, settings.controlCodes, settings.cumulativeTimes, false);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ESplitTimesByCourses:
            // Course-based output reads settings.DB instead of the selected categories.
            ph.PrintCourseSplitTimes(settings.DB, settings.Competition, 
                        settings.bestCount, settings.printAll, 
                        settings.firstNameFirst, settings.longClubNames, 
                        printFilePath, settings.requireNewPage, settings.includeDns,
                        settings.includeOutsiderInResults, settings.colors, settings.controlCodes, settings.cumulativeTimes);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ESplit:
            // Writes the results with settings.separateChar as the field separator, to the file
            // path.
            ph.PrintSeparateCharacterResults(settings.CatsToPrint, settings.separateChar, settings.splitTimes, 
                        settings.firstNameFirst, settings.alphabetical, settings.longClubNames, 
                        printFilePath, settings.includeOutsiderInResults);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EAwotCsv:
            ph.PrintAwotCsv(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults);
            printRetVal = DoPrint(settings);
            break;
          // ESplitsbrowserCSV and EFrenchRanking call the same method and differ only in the last
          // flag: true here, false below.
          case Prints.ESplitsbrowserCSV:
            ph.PrintSplitsbrowserCSV(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults, true);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EFrenchRanking:
            ph.PrintSplitsbrowserCSV(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults, false);
            printRetVal = DoPrint(settings);
            break;
          // The three SSL kinds share one method. The two trailing flags choose outsiders (true,
          // false) or by-course (false, true); plain SSL passes both false.
          case Prints.ESSL:
            ph.PrintSslResults(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults, false, false);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EOutsidersSSL:
            ph.PrintSslResults(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults, true, false);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ESSLbyCourses:
            ph.PrintSslResults(settings.CatsToPrint, printFilePath, settings.includeOutsiderInResults, false, true);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EEntrants:
            // No file path is passed, which matches the printer/preview-only mask set in
            // Construct.
            ph.PrintByCategoryStart(settings.CatsToPrint, settings.Competition, settings.requireNewPage);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EStartListByStarts:
            // Built with a null second argument and the competition start time, then handed to the
            // handler along with the database.
            var printParameters = 
              PrintParameters.CreateForPrintStartlistByStartimes(
                settings.requireNewPage,
                null,
                settings.Competition.StartTime,
                false);
            ph.PrintStartlistByStartimes(printParameters, settings.CatsToPrint, settings.DB);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EIOF:
            ph.PrintIofXmlResults(settings.CatsToPrint, settings.Competition, printFilePath, settings.includeOutsiderInResults, settings.includeDns);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EIOF3:
            ph.PrintIofXmlResults3(settings.CatsToPrint, settings.Competition, printFilePath, settings.includeOutsiderInResults, settings.includeDns);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ECourseIofXml:
            // The by-course IOF outputs take the database rather than CatsToPrint.
            ph.PrintIofXmlResultsByCourses(settings.DB, settings.Competition, printFilePath, settings.includeOutsiderInResults, settings.includeDns);
            printRetVal = DoPrint(settings);
            break;
          case Prints.ECourseIofXml3:
            ph.PrintIofXmlResultsByCourses3(settings.DB, settings.Competition, printFilePath, settings.includeOutsiderInResults, settings.includeDns);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EOGraphApplet:
            ph.PrintOGraphApplet(settings.CatsToPrint ,printFilePath, settings.includeOutsiderInResults);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EDanishClubMatchCoursobriRio:
          case Prints.EDanishClubMatchCoursobriRioLowDivision:
            // Without a match handler nothing is produced and 0 is returned. The break leaves the
            // switch and skips DoPrint.
            if (settings.matchHandler==null)
            {
              printRetVal = 0;
              break;
            }
            // A fixed title, the match handler and null categories replace the values used for
            // ECoursobriRio.
            ph.PrintCoursobriRio(settings.DB, settings.Competition, settings.firstNameFirst, settings.longClubNames, printFilePath, settings.requireNewPage, 
                        settings.includeDns, settings.includeOutsiderInResults, settings.outsidersText, "Bane Resultatliste", settings.matchHandler, 0, null);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EDanishClubMatchPoints:
          case Prints.EDanishClubMatchPointsLowDivision:
            if (settings.matchHandler==null)
            {
              printRetVal = 0;
              break;
            }
            ph.PrintDanishClubResults(settings.matchHandler, settings.Competition, printFilePath, settings.requireNewPage);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EEmitSpikes:
            // Takes both the selected categories and the full category list from the settings.
            ph.PrintEmitSpikes(settings.CatsToPrint, settings.Categories, settings.DB, false);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EGoldenCompassTeamResults:
            ph.PrintGoldenCompassTeamResults(settings.CatsToPrint, printFilePath, settings.FilePath2, settings.Competition);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EAreaMatchResults:
            // Uses the area match manager from the settings instead of CatsToPrint.
            ph.PrintAreaMatch(settings.areaMatchManager, printFilePath, settings.Competition, settings.LogProvider);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EMTBEnduroFinalResults:
          // Both MTB enduro kinds make the identical call, so they produce the same content.
          case Prints.EMTBEnduroTotalResults:
            ph.PrintMtbEnduroFinalResults(settings.CatsToPrint, settings.LogProvider, settings.Competition, "MTB Enduro Lopputulokset", printFilePath, settings.requireNewPage, false);
            printRetVal = DoPrint(settings);
            break;
          case Prints.EMTBEnduroSplitTimes:
            // The same split-time method as ESplitTimes, with the last flag set to true.
            ph.PrintSplitTimes(settings.CatsToPrint, settings.Competition, settings.bestCount, settings.printAll,
                        settings.firstNameFirst, settings.longClubNames,
                        printFilePath, settings.requireNewPage,
                        settings.includeDns, settings.includeOutsiderInResults,
                        settings.colors, settings.controlCodes, settings.cumulativeTimes, true);
            printRetVal = DoPrint(settings);
            break;
        }
      }
      catch (Exception ex)
      {
        // A message that starts with the prefix "ObriRioPro" is kept alone. Any other message
        // gets the stack trace appended.
        if (ex.Message.StartsWith("ObriRioPro"))
          lastError = ex.Message;
        else
          lastError = ex.Message + " " + ex.StackTrace;
        return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR;
      }
      return printRetVal;
    }
    /// <summary>
    /// Builds a handler bound to the settings' engine, clubs and timing accuracy, with HTML as the
    /// media for HTML requests.
    /// </summary>
    private PrintHandler InitializePrintHandler(PrintSettings settings)
    {
      settings.PrintEngine.Reset();
      // Every type except HTML leaves the media at the enum's zero value.
      PrintMedias printMedia = 0;
      if (settings.PrintType == PrintObject.PRINT_TYPE_HTML)
      {
        printMedia = PrintMedias.EHtml;
      }
      // settings.Competition must not be null here, because its timing accuracy is read when the
      // handler is built.
      return new PrintHandler(settings.PrintEngine, null, printMedia, languageCode, 
        settings.ApplicationStartupPath,
        settings.Clubs, printLayouts, settings.Competition.GetTimingAccuracy(), false);
    }
    /// <summary>
    /// Sends the engine's content to the printer or to the preview. For file and HTML types nothing
    /// is sent here and 0 is returned.
    /// </summary>
    private Int32 DoPrint(PrintSettings settings)
    {
      try
      {
        if (settings.PrintType == PrintObject.PRINT_TYPE_PRINTER)
        {
          // Direct print skips the dialog, so the result is 0 unless the engine throws. The engine
          // receives the inverse of requireNewPage.
          if (settings.directPrint)
          {
            settings.PrintEngine.DoPrint(!settings.requireNewPage);
          }
          else
          {
            // When ShowPrintDialog returns false, -1 is returned.
            if (!settings.PrintEngine.ShowPrintDialog(!settings.requireNewPage))
              return PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;
          }
        }
        else if (settings.PrintType == PrintObject.PRINT_TYPE_PREVIEW)
        {
          // When the preview returns false, -1 is returned instead of 0.
          if (!settings.PrintEngine.ShowPreview(!settings.requireNewPage))
            return PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;
        }
      }
      catch (System.Drawing.Printing.InvalidPrinterException)
      {
        return PRINT_YOURSELF_RETVAL_NO_PRINTER;
      }
      return 0;
    }
    /// <summary>
    /// Looks up the provider first, then the handler with the "Stringtable" section and the stored
    /// code. Returns "" when neither source is set, which leaves display names empty.
    /// </summary>
    private String GetString(String name)
    {
      if (langProvider != null)
      {
        return langProvider.GetString(name);
      }
      else if (langHandler != null)
      {
        return langHandler.GetLanguageString("Stringtable", name, languageCode);
      }
      else
      {
        return "";
      }
    }
  }
}
