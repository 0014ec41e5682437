/*
 * Describes each result print or export a user can pick, decides which of them a list control
 * offers, and runs the chosen one. The static loaders walk the Prints values and ask
 * GetPrintsDefaultSettings whether each fits a multi-day or relay competition. They read the
 * stored on/off choice from a settings section and fill a ComboBox or CheckedListBox with new
 * PrintObject instances, whose ToString gives the label shown. Construct gives every instance its
 * label and a bit mask of allowed output kinds. PrintYourself checks that mask against
 * PrintSettings.PrintType, builds a PrintHandler, calls the handler method for the print and
 * passes the result to DoPrint, returning 0 or a negative code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.PrintingEngine;
using ObriRio.DataAccessLayer;
using System.Drawing.Printing;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using System.Linq;

namespace ObriRio.ResultClient
{
    /// <summary>
    /// Holds one print kind with its label, its allowed output mask and the language source used to
    /// build the label. Print, the mask and the label are fixed once a constructor finishes, while
    /// CategoryBasedPrint can still be changed through its public setter.
    /// </summary>
    public class PrintObject
    {
        /// <summary>
        /// Only EFinished is reported as mandatory; every other Prints value returns false.
        /// </summary>
        public static bool MandatoryPrint(PrintObject.Prints print)
        {
            bool mandatory = false;

            if ( print == Prints.EFinished )
            {
                mandatory = true;
            }

            return mandatory;
        }

        /// <summary>
        /// Each member's name is also the key under which LoadPrintsToControl reads the stored
        /// on/off setting, and Enum.GetNames returns members in value order. Renaming a member
        /// therefore changes its settings key, and reordering members changes both the order in
        /// which the loaders list them and their implicit numeric values.
        /// </summary>
        public enum Prints
        {
            ERelayTimeInChange, // Vaihtotilanne
            ERelayLegTimes,   // Osuusajat
            EFinished,
            ESuccess,
            EBest,
            EDSQ,
            EDNF,
            EDNS,
            EOpen,
            EAwarded,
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
            ESummary,
            EPress,
            EOutsidersPress,
            ESplitTimes,
            ESplitTimesByCourses,
            ESplit,
            EAwotCsv,
            ESSL,
            EOutsidersSSL,
            ESSLbyCourses,
            EIOF,
            ECourseIofXml,
            EOGraphApplet,
            ESplitsbrowserCSV,
            EEntrants,
            EEmitSpikes,
            ETwoDaysFinalResults,
            EGoldenCompassTeamResults,
            EAreaMatchResults,
            EMTBEnduroFinalResults,
            EMTBEnduroTotalResults,
            EMTBEnduroSplitTimes
        };

        /// <summary>
        /// Decides, for one print and the current competition kind, whether it belongs in the list
        /// at all (visible) and whether it starts switched on when the settings hold no entry for
        /// it (show). Both start true. Example: ETwoDaysFinalResults with multiday false and relay
        /// false gives visible true and show false, so it is listed but unchecked until the user
        /// turns it on.
        /// </summary>
        private static void GetPrintsDefaultSettings(Prints print, bool multiday, bool relay, out bool visible, out bool show)
        {
            visible = true;
            show = true;

            // Most prints set visible to !relay, so a relay competition hides them;
            // ERelayTimeInChange and ERelayLegTimes do the opposite and appear only when relay is
            // true.
            switch (print)
            {
                case Prints.EFinished:
                    visible = !relay;
                    break;
                case Prints.ESuccess:
                    visible = !relay;
                    break;
                case Prints.EBest:
                    visible = !relay;
                    break;
                case Prints.EDSQ:
                    show = false;
                    break;
                case Prints.EDNF:
                    show = false;
                    break;
                case Prints.ESummary:
                    visible = !relay;
                    break;
                case Prints.EAwarded:
                    visible = !relay;
                    break;
                case Prints.ECoursobriRio:
                    visible = !relay;
                    break;
                case Prints.EOutsiderResults:
                    visible = !relay;
                    break;
                case Prints.EFinalResultsWithoutOutsiders:
                    visible = !relay;
                    break;
                case Prints.ESSL:
                    visible = !relay;
                    break;
                case Prints.EOutsidersPress:
                    visible = !relay;
                    break;
                case Prints.EDNS:
                    show = false;
                    break;
                // The multi-day prints depend only on multiday, so they stay listed in a relay
                // competition as long as multiday is also true.
                case Prints.EMultiDayResults:
                    visible = multiday;
                    break;
                case Prints.EMultiDayAndFinalResults:
                    visible = multiday;
                    break;
                case Prints.EMultiDayAndFinalResultsSimple:
                    visible = multiday;
                    show = false;
                    break;       
                case Prints.EAreaResults:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.ESplitTimes:
                    visible = !relay;
                    break;
                case Prints.EDanishClubMatchPoints:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.EDanishClubMatchCoursobriRio:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.EDanishClubMatchPointsLowDivision:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.EDanishClubMatchCoursobriRioLowDivision:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.EFrenchRanking:
                    visible = !relay;
                    show = false;
                    break;
                // Needs both flags false: with multiday true or relay true this print is hidden.
                case Prints.ETwoDaysFinalResults:
                    visible = !multiday && !relay;
                    show = false;
                    break;
                case Prints.EGoldenCompassTeamResults:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.EAreaMatchResults:
                    visible = !relay;
                    show = false;
                    break;
                case Prints.ERelayTimeInChange:
                    visible = relay;
                    break;
                case Prints.ERelayLegTimes:
                    visible = relay;
                    break;
                case Prints.EAwotCsv:
                    visible = !relay;
                    break;
                case Prints.ESplit:
                    visible = !relay;
                    break;
                case Prints.EOutsidersSSL:
                    show = false;
                    visible = !relay;
                    break;
                case Prints.ESSLbyCourses:
                    show = false;
                    visible = !relay;
                    break;
                case Prints.EIOF:
                    visible = !relay;
                    break;
                case Prints.EOGraphApplet:
                    visible = !relay;
                    break;
                case Prints.ESplitsbrowserCSV:
                    visible = !relay;
                    break;
                case Prints.EEntrants:
                    visible = !relay;
                    break;
                case Prints.EMTBEnduroFinalResults:
                    show = false;
                    visible = !relay;
                    break;
                // Unlike the other two enduro prints, this one follows the multiday flag rather
                // than the relay flag.
                case Prints.EMTBEnduroTotalResults:
                    show = false;
                    visible = multiday;
                    break;
                case Prints.EMTBEnduroSplitTimes:
                    show = false;
                    visible = !relay;
                    break;
                // These six keep both defaults of true, so they are listed for every competition
                // and switched on unless the settings say otherwise.
                case Prints.EOpen:
                case Prints.EFinalResults:
                case Prints.EPress:
                case Prints.ESplitTimesByCourses:
                case Prints.ECourseIofXml:
                case Prints.EEmitSpikes:
                    break;
            }
        }

        // Ei karsita kk:n perusteella ellei aseteta tätä falseksi. 
        // Jos true niin kategorian perusteella.
        public bool CategoryBasedPrint { get; set; }

        /// <summary>
        /// Bit mask of the PRINT_TYPE_ flags this print accepts, plus PRINT_COMBINED where set.
        /// Construct fills it and only SupportsPrintType reads it; for a value with no case in
        /// Construct it stays 0, which makes every SupportsPrintType call false.
        /// </summary>
        private int printTypes;
        public Prints Print { get { return print; } }
        private Prints print;
        /// <summary>
        /// Written only by the catch block of PrintYourself. Nothing resets it, so it keeps the
        /// text of the most recent failure even after later calls succeed.
        /// </summary>
        private string lastError = "";
        public string LastError { get { return lastError; } }
        /// <summary>
        /// Only one of the two language sources is set, depending on which constructor ran;
        /// GetString tries langProvider first and falls back to langHandler.
        /// </summary>
        private LanguageHandling.LanguageHandler langHandler = null;
        private UtilityClasses.ILanguageProvider langProvider;
        /// <summary>
        /// Output kinds are single bits so they can be combined in a mask. PRINT_TYPE_ALL is
        /// 1|2|4|8 = 15, and PRINT_COMBINED is the next bit, 16, kept outside ALL so that ALL |
        /// COMBINED = 31 marks the prints that also accept the combined flag.
        /// </summary>
        public const int PRINT_TYPE_PRINTER = 1;
        public const int PRINT_TYPE_PREVIEW = 2;
        public const int PRINT_TYPE_HTML = 4;
        public const int PRINT_TYPE_FILE = 8;
        public const int PRINT_TYPE_ALL = 15;
        public const int PRINT_COMBINED = 16;

        /// <summary>
        /// Negative codes returned by PrintYourself, while 0 means the print went through.
        /// NOT_PRINTED comes from a print dialog or preview call that returned false. NO_PRINTER
        /// comes from an InvalidPrinterException in DoPrint, and UNDEFINED_ERROR from an
        /// unsupported output kind or any other exception.
        /// </summary>
        public const int PRINT_YOURSELF_RETVAL_NOT_PRINTED = -1;
        public const int PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR = -2;
        public const int PRINT_YOURSELF_RETVAL_NO_PRINTER = -3;

        /// <summary>
        /// Label returned by ToString; Construct sets it from the string table or from a fixed
        /// literal.
        /// </summary>
        private string name = "";
        /// <summary>
        /// Used for langHandler lookups in GetString and passed to every PrintHandler that
        /// InitializePrintHandler builds.
        /// </summary>
        private string languageCode = "";
        /// <summary>
        /// Layout table passed unchanged to each PrintHandler this object creates; this class never
        /// reads its entries itself.
        /// </summary>
        Dictionary<string, Dictionary<int, int[]>> printLayouts;


        /// <summary>
        /// The language source and code must be assigned before Construct runs, because Construct
        /// builds the label through GetString; calling Construct earlier would leave every
        /// translated label empty.
        /// </summary>
        public PrintObject(Prints print, ObriRio.UtilityClasses.ILanguageProvider langProvider, string languageCode,
            Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            this.printLayouts = printLayouts;
            this.langProvider = langProvider;
            this.languageCode = languageCode;
            this.print = print;
            Construct();
        }

        /// <summary>
        /// Same as the other constructor but with a LanguageHandler, so labels are looked up in its
        /// Stringtable section under the given language code.
        /// </summary>
        public PrintObject(Prints print, ObriRio.LanguageHandling.LanguageHandler langHandler, string languageCode,
            Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            this.printLayouts = printLayouts;
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.print = print;
            Construct();
        }

        /// <summary>
        /// Clears the combo box, then adds only prints that are both listed and switched on,
        /// because LoadPrintsToControl skips unchecked entries for a ComboBox. A non-empty
        /// printsToLoad limits the list to those values and adds each of them whatever the
        /// competition kind or stored setting.
        /// </summary>
        public static void LoadPrintsToCombo(
            ComboBox comboBox, 
            ObriRio.SettingsHandler.Section settingsSection, 
            bool multiday, 
            bool relay,
            ObriRio.UtilityClasses.ILanguageProvider langProvider, 
            Dictionary<string, Dictionary<int, int[]>> printLayouts,
            IEnumerable<PrintObject.Prints> printsToLoad = null)
        {            
            comboBox.Items.Clear();
            PrintObject.LoadPrintsToControl(comboBox, settingsSection, multiday, relay, langProvider, printLayouts, printsToLoad );
        }

        /// <summary>
        /// Clears the list and adds every print listed for this competition kind, checked or
        /// unchecked according to the settings. It passes no printsToLoad, so the whole Prints enum
        /// is always walked.
        /// </summary>
        public static void LoadPrintsToCheckedListBox(
            CheckedListBox checkedListBox,
            ObriRio.SettingsHandler.Section settingsSection,
            bool multiday,
            bool relay,
            ObriRio.UtilityClasses.ILanguageProvider langProvider,
            Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            checkedListBox.Items.Clear();
            PrintObject.LoadPrintsToControl(checkedListBox, settingsSection, multiday, relay, langProvider, printLayouts );
        }

        private static void LoadPrintsToControl(
            Control control,
            ObriRio.SettingsHandler.Section settingsSection,
            bool multiday, 
            bool relay,
            ObriRio.UtilityClasses.ILanguageProvider langProvider,
            Dictionary<string, Dictionary<int, int[]>> printLayouts,
            IEnumerable<PrintObject.Prints> printsToLoad = null)
        {
            // Names come back in value order, so by default the list follows the enum's
            // declaration order.
            string[] allPrints = Enum.GetNames(typeof(PrintObject.Prints));
            bool onlyWantedToBeLoaded = false;

            // A null or empty printsToLoad falls back to all names. A non-empty one replaces the
            // list, keeping its own order and any duplicates, and sets onlyWantedToBeLoaded, which
            // below overrides both the visible test and the stored setting.
            if (printsToLoad != null && printsToLoad.Any())
            {
                allPrints = printsToLoad.Select(print => print.ToString()).ToArray();
                onlyWantedToBeLoaded = true;
            }

            for (int i = 0; i < allPrints.Length; i++)
            {
                // Turns each name back into its Prints value for the default and settings lookups.
                PrintObject.Prints print = (PrintObject.Prints)Enum.Parse(typeof(PrintObject.Prints), allPrints[i]);

                bool visible;
                bool show;

                PrintObject.GetPrintsDefaultSettings(print, multiday, relay, out visible, out show);

                if (visible || onlyWantedToBeLoaded)
                {
                    // The default for the settings lookup encodes show as "1" or "0", so a missing
                    // entry follows GetPrintsDefaultSettings while a stored entry takes
                    // precedence.
                    string valueTrue = "0";
                    if (show)
                    {
                        valueTrue = "1";
                    }

                    // The key is the enum member name. Only the exact text "1" counts as on; any
                    // other stored value, "true" for instance, reads as off.
                    string xshow = settingsSection.GetEntryValue(print.ToString(), valueTrue);

                    bool show2 = false;

                    // With onlyWantedToBeLoaded the entry is turned on even when the setting reads
                    // "0", so every requested print reaches a combo box.
                    if (xshow == "1" || onlyWantedToBeLoaded)
                        show2 = true;

                    // A new PrintObject per entry, labelled in the provider's current language;
                    // the list control displays it through ToString.
                    PrintObject newComboBox = new PrintObject(print, langProvider, langProvider.GetLanguageCode(), printLayouts);

                    // Exact type comparison, so a control whose type derives from CheckedListBox
                    // or ComboBox matches neither branch and receives no items. A CheckedListBox
                    // gets every listed print with its checked state, while a ComboBox gets only
                    // those that are on.
                    if (control.GetType() == typeof(CheckedListBox))
                    {
                        ((CheckedListBox)control).Items.Add(newComboBox, show2);
                    }
                    else if (control.GetType() == typeof(ComboBox))
                    {

                        if (show2)
                            ((ComboBox)control).Items.Add(newComboBox);
                    }
                }
            }
        }

        /// <summary>
        /// Resets CategoryBasedPrint to true, then sets the label and output mask for the current
        /// print. The course-based and match prints below set CategoryBasedPrint back to false.
        /// Every Prints value has a case here; a value added without one would keep an empty label
        /// and a mask of 0.
        /// </summary>
        private void Construct()
        {
            CategoryBasedPrint = true;

            switch (this.print)
            {
                case Prints.EFinished:
                    name = GetString("FINISHED.Text");
                    // ALL | COMBINED gives 31, so this print accepts each output kind and the
                    // combined flag.
                    printTypes = PRINT_TYPE_ALL | PRINT_COMBINED;
                    break;
                case Prints.ESuccess:
                    name = GetString("ACCEPTED.Text");
                    printTypes = PRINT_TYPE_ALL | PRINT_COMBINED;
                    break;
                case Prints.EBest:
                    name = GetString("BEST.Text");
                    printTypes = PRINT_TYPE_ALL | PRINT_COMBINED;
                    break;
                case Prints.EDSQ:
                    name = GetString("DISQUALIFIED.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EDNF:
                    name = GetString("DNF.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EDNS:
                    name = GetString("DNS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EOpen:
                    name = GetString("OPEN.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EAwarded:
                    name = GetString("AWARDED.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.ESummary:
                    name = GetString("SUMMARY.Text");
                    // 1 | 2 | 8 = 11: printer, preview and file but not HTML, so
                    // SupportsPrintType(PRINT_TYPE_HTML) returns false for this print.
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_FILE;
                    break;
                case Prints.EPress:
                    name = GetString("PRESS_RESULTS.Text");
                    // File output only; PrintYourself then passes settings.FilePath to the handler
                    // as the target.
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.ESplitTimes:
                    name = GetString("SPLIT_TIMES.Text");
                    // HTML and file only, so the split time prints can never go to a printer or
                    // preview.
                    printTypes = PRINT_TYPE_HTML | PRINT_TYPE_FILE;
                    break;
                case Prints.ESplitTimesByCourses:
                    name = GetString("SPLIT_TIMES_BY_COURSES.Text");
                    printTypes = PRINT_TYPE_HTML | PRINT_TYPE_FILE;
                    CategoryBasedPrint = false;
                    break;
                case Prints.ESplit:
                    name = GetString("SEPARATE_CHAR.Text");
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EAwotCsv:
                    name = "AWOT CSV";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.ESSL:
                    name = "SSL";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EEntrants:
                    name = GetString("STARTLIST.Text");
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW;
                    break;
                case Prints.EIOF:
                    name = GetString("IOF_XML.Text");
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.ECourseIofXml:
                    name = GetString("IOF_XML_BY_COURSE.Text");
                    printTypes = PRINT_TYPE_FILE;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EOGraphApplet:
                    name = "OGraphApplet";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EFinalResults:
                    name = GetString("FINAL_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL | PRINT_COMBINED;
                    break;
                case Prints.EFinalResultsWithoutOutsiders:
                    name = GetString("FINAL_RESULTS_WITHOUT_OUTSIDERS.Text");
                    printTypes = PRINT_TYPE_ALL | PRINT_COMBINED;
                    break;
                case Prints.EAreaResults:
                    name = GetString("AREA_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EOutsiderResults:
                    name = GetString("OUTSIDERS_FINAL_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EOutsidersPress:
                    name = GetString("OUTSIDERS_PRESS_RESULTS.Text");
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EOutsidersSSL:
                    name = GetString("OUTSIDERS_SSL_RESULTS.Text");
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.ESSLbyCourses:
                    name = "SSL-radoittain";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.ECoursobriRio:
                    name = GetString("FINAL_RESULTS_BY_COURSE.Text");
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EDanishClubMatchPoints:
                    name = "Divisionsmatch resultat";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EDanishClubMatchCoursobriRio:
                    name = "Divisionsmatch bane resultater";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EDanishClubMatchPointsLowDivision:
                    name = "Divisionsmatch resultat (4. div)";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EDanishClubMatchCoursobriRioLowDivision:
                    name = "Divisionsmatch bane resultater (4. div)";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.ESplitsbrowserCSV:
                    name = "Splitsbrowser CSV";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EFrenchRanking:
                    name = "French ranking";
                    printTypes = PRINT_TYPE_FILE;
                    break;
                case Prints.EEmitSpikes:
                    name = GetString("EMIT_SPIKES.Text");
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW;
                    break;
                case Prints.ETwoDaysFinalResults:
                    name = GetString("COMBINED_FINAL_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMultiDayResults:
                    name = GetString("TOTAL_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMultiDayAndFinalResults:
                    // Label made of two string table lookups joined with " + ", so it follows the
                    // current language like the single-key labels.
                    name = GetString("FINAL_RESULTS.Text") + " + " + GetString("TOTAL_RESULTS.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMultiDayAndFinalResultsSimple:
                    name = GetString("FINAL_RESULTS.Text") + " + " + GetString("TOTAL_RESULTS.Text") + " " + GetString("SIMPLE.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EGoldenCompassTeamResults:
                    name = "Kultainen kompassi -joukkuetulokset";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.EAreaMatchResults:
                    name = "Alueottelu";
                    printTypes = PRINT_TYPE_PRINTER | PRINT_TYPE_PREVIEW | PRINT_TYPE_HTML;
                    CategoryBasedPrint = false;
                    break;
                case Prints.ERelayTimeInChange:
                    name = GetString("SITUATION_IN_CHANGE_OVER.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.ERelayLegTimes:
                    name = GetString("LEG_TIMES.Text");
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMTBEnduroFinalResults:
                    name = "MTB Enduro Lopputulokset";
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMTBEnduroTotalResults:
                    name = "MTB Enduro Yhteistulokset";
                    printTypes = PRINT_TYPE_ALL;
                    break;
                case Prints.EMTBEnduroSplitTimes:
                    name = "MTB Enduro Väliajat";
                    printTypes = PRINT_TYPE_HTML | PRINT_TYPE_FILE;
                    break;
            }
        }

        /// <summary>
        /// True when any bit of printType is also in the mask. Example: ESummary has mask 11;
        /// PRINT_TYPE_FILE gives 11 &amp; 8 = 8, true, and PRINT_TYPE_HTML gives 11 &amp; 4 = 0,
        /// false. An argument with several bits, such as PRINT_TYPE_ALL, passes if at least one of
        /// them is allowed, and 0 always fails.
        /// </summary>
        public bool SupportsPrintType(int printType)
        {
            if ((printTypes & printType) > 0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// ComboBox and CheckedListBox display items through ToString, so this label is what the
        /// user sees.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Produces the output for this print and returns 0 or one of the PRINT_YOURSELF_RETVAL
        /// codes. settings.PrintType should be a single PRINT_TYPE_ value: the file target and the
        /// DoPrint branch are chosen by equality, so a multi-bit value passes the support check but
        /// neither writes to FilePath nor opens a printer or preview.
        /// </summary>
        public int PrintYourself(PrintSettings settings)
        {           
            // Checked before any engine call, so an unsupported output kind changes nothing and
            // leaves LastError as it was.
            if ( !this.SupportsPrintType(settings.PrintType) )
                return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR;

            // Each switch case overwrites this, either with DoPrint's result or, for the club
            // match cases, with 0.
            int success = PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;

            try
            {
                settings.PrintEngine.Reset();
                string printFileFull = "";

                // Only file and HTML output get a path. For printer and preview the handlers
                // receive an empty file name, and DoPrint then drives the printer or preview
                // through settings.PrintEngine.
                if (settings.PrintType == PrintObject.PRINT_TYPE_FILE ||
                    settings.PrintType == PrintObject.PRINT_TYPE_HTML)
                {
                    printFileFull = settings.FilePath;
                }

                // A new handler is built on every call and bound to settings.PrintEngine, which it
                // resets again.
                PrintHandler printHandler =
                this.InitializePrintHandler(settings);

                if (printHandler == null)
                    return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR;

                string pages;
                bool hidden, hidden2, hidden3, hidden4;
                string rname;
                string divisions, divLegOne;
                
                // Each case calls the PrintHandler method for this print and then DoPrint. Many
                // boolean arguments are passed by position, so their meaning depends on each
                // handler's parameter order; check the handler signature, not a neighbouring case,
                // when changing one.
                switch (this.print)
                {
                    case Prints.EFinished:
                        pages = "";
                        printHandler.PrintAllFinished(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            out pages,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            null,
                            false,
                            settings.TimeToHtmlPrint,
                            settings.combined);
                        success = DoPrint(settings);
                        break;

                    case Prints.ESuccess:

                        printHandler.PrintAllApproved(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            settings.combined);
                        success = DoPrint(settings);
                        break;

                    case Prints.EBest:
                        printHandler.PrintBestApproved(
                            settings.CatsToPrint,
                            settings.Competition,
                            settings.bestCount,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            settings.combined);
                        success = DoPrint(settings);
                        break;

                    case Prints.EDSQ:
                        // CompetitionType 3 is the same test that selects the relay methods for
                        // final and press results; here it only feeds the last argument of
                        // PrintDisqualified. The DNF, DNS and open cases repeat this with their
                        // own variables.
                        hidden = (settings.Competition.CompetitionType == 3);                        
                        printHandler.PrintDisqualified(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            hidden);
                        success = DoPrint(settings);
                        break;

                    case Prints.EDNF:
                        hidden2 = (settings.Competition.CompetitionType == 3);
                        printHandler.PrintDnf(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            hidden2);
                        success = DoPrint(settings);
                        break;

                    case Prints.EDNS:
                        hidden3 = (settings.Competition.CompetitionType == 3);
                        printHandler.PrintDns(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            hidden3);
                        success = DoPrint(settings);
                        break;

                    case Prints.EOpen:
                        hidden4 = (settings.Competition.CompetitionType == 3);
                        printHandler.PrintOpen(
                            settings.CatsToPrint,
                            settings.Competition,
                            !settings.OnlinePrint,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            hidden4);
                        success = DoPrint(settings);
                        break;

                    case Prints.EAwarded:
                        printHandler.PrintAwarded(
                            settings.CatsToPrint,
                            settings.Competition,
                            printFileFull,
                            settings.requireNewPage,
                            false,
                            false,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText);
                        success = DoPrint(settings);
                        break;

                    case Prints.EFinalResults:
                        // CompetitionType 3 switches to PrintRelayFinalResults, which takes the
                        // name options in the opposite order from PrintFinalResults: longClubNames
                        // before firstNameFirst.
                        if (settings.Competition.CompetitionType == 3)
                        {
                            rname = "";
                            printHandler.PrintRelayFinalResults(
                                settings.CatsToPrint,
                                settings.Competition,
                                printFileFull,
                                settings.requireNewPage,
                                settings.includeDns,
                                settings.longClubNames,
                                settings.firstNameFirst,
                                false,
                                out rname);
                        }
                        else
                        {
                            // The trailing true here is the argument that EMultiDayResults passes
                            // as false.
                            printHandler.PrintFinalResults(
                                settings.CatsToPrint,
                                settings.Competition,
                                settings.firstNameFirst,
                                settings.longClubNames,
                                printFileFull,
                                settings.requireNewPage,
                                settings.includeDns,
                                settings.showReadyForAwards,
                                false,
                                settings.includeOutsiderInResults,
                                settings.outsidersText,
                                false,
                                settings.combined,
                                true);  
                        }                  
                        success = DoPrint(settings);
                        break;
                    
                   // Both relay prints use PrintRelayLegResults; the ninth argument, true here and
                   // false for ERelayLegTimes, is the only difference between the two calls.
                   case Prints.ERelayTimeInChange:
                        divisions = "";
                        printHandler.PrintRelayLegResults(
                            settings.CatsToPrint,
                            settings.Competition,
                            printFileFull,
                            settings.legsToPrint,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.longClubNames,
                            settings.firstNameFirst,
                            true,
                            false,
                            out divisions );
                        success = DoPrint(settings);
                        break;

                    case Prints.ERelayLegTimes:
                        divLegOne = "";
                        printHandler.PrintRelayLegResults(
                            settings.CatsToPrint,
                            settings.Competition,
                            printFileFull,
                            settings.legsToPrint,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.longClubNames,
                            settings.firstNameFirst,
                            false,
                            false,
                            out divLegOne);
                        success = DoPrint(settings);
                        break;

                    // Same call as the non-relay branch of EFinalResults, but with no
                    // CompetitionType test, so a relay competition also goes through
                    // PrintFinalResults.
                    case Prints.ETwoDaysFinalResults:
                        printHandler.PrintFinalResults(
                           settings.CatsToPrint,
                           settings.Competition,
                           settings.firstNameFirst,
                           settings.longClubNames,
                           printFileFull,
                           settings.requireNewPage,
                           settings.includeDns,
                           settings.showReadyForAwards,
                           false,
                           settings.includeOutsiderInResults,
                           settings.outsidersText,
                           false,
                           settings.combined,
                           true);
                        success = DoPrint(settings);
                        break;

                    // Same arguments as ETwoDaysFinalResults except the last, false here and true
                    // there.
                    case Prints.EMultiDayResults:
                        printHandler.PrintFinalResults(
                            settings.CatsToPrint,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            false,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            false,
                            settings.combined, false);
                        success = DoPrint(settings);
                        break;

                    // The two multi-day-and-final prints make identical calls except for the
                    // trailing string passed to the handler.
                    case Prints.EMultiDayAndFinalResults:
                        printHandler.PrintTotalPlusFinalResults(
                            settings.CatsToPrint,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            false,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            false,
                            settings.combined,
                            false,
                            "ECombinedPlusFinalResults");
                        success = DoPrint(settings);
                        break;

                    case Prints.EMultiDayAndFinalResultsSimple:
                        printHandler.PrintTotalPlusFinalResults(
                            settings.CatsToPrint,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            false,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            false,
                            settings.combined,
                            false,
                            "ECombinedPlusFinalResultsSimple");
                        success = DoPrint(settings);
                        break;


                    // Compared with EFinalResults, the outsider inclusion slot is forced to false
                    // and the slot after outsidersText is true, whatever the settings say.
                    case Prints.EFinalResultsWithoutOutsiders:
                        printHandler.PrintFinalResults(
                           settings.CatsToPrint,
                           settings.Competition,
                           settings.firstNameFirst,
                           settings.longClubNames,
                           printFileFull,
                           settings.requireNewPage,
                           settings.includeDns,
                           settings.showReadyForAwards,
                           false,
                           false,
                           settings.outsidersText,
                           true,
                           settings.combined, true);

                        success = DoPrint(settings);
                        break;

                    // Passes both the database and the category list. The null slot is where the
                    // club match cases pass settings.matchHandler, and those cases pass null in
                    // the final slot that this case fills with CatsToPrint.
                    case Prints.ECoursobriRio:
                        printHandler.PrintCoursobriRio(settings.DB,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            GetString("FINAL_RESULTS_BY_COURSE.Text"),
                            null,
                            0,
                            settings.CatsToPrint);
                        success = DoPrint(settings);
                        break;

                    // Sets the ninth argument to true and passes false where the other
                    // final-result calls pass settings.combined, so the combined setting has no
                    // effect on this print.
                    case Prints.EOutsiderResults:
                        printHandler.PrintFinalResults(settings.CatsToPrint,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            true,
                            settings.includeOutsiderInResults,
                            settings.outsidersText,
                            false,
                            false,
                            true);
                        success = DoPrint(settings);
                        break;

                    case Prints.EAreaResults:
                        printHandler.PrintAreaResults(settings.CatsToPrint,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.showReadyForAwards,
                            settings.includeOutsiderInResults,
                            settings.outsidersText );
                        success = DoPrint(settings);
                        break;

                    case Prints.ESummary:
                        printHandler.PrintResultsSummary( settings.CatsToPrint, 
                                                                      settings.Competition, 
                                                                      printFileFull,
                                                                      settings.includeOutsiderInResults);
                        success = DoPrint(settings);
                        break;

                    // CompetitionType 3 selects PrintRelayPressResults, which takes a shorter
                    // argument list with the competition placed after the name options.
                    case Prints.EPress:
                        if (settings.Competition.CompetitionType == 3)
                        {
                            printHandler.PrintRelayPressResults(settings.CatsToPrint,
                                                                settings.bestCount,
                                                                settings.printAll,
                                                                settings.firstNameFirst,
                                                                settings.longClubNames,
                                                                settings.Competition,
                                                                printFileFull);
                            success = DoPrint(settings);
                        }
                        else
                        {
                            printHandler.PrintPressResults(settings.CatsToPrint,
                                                            settings.bestCount,
                                                            settings.printAll,
                                                            settings.printCompNo,
                                                            settings.printTotalTimes,
                                                            settings.firstNameFirst,
                                                            settings.longClubNames,
                                                            settings.summaryLine,
                                                            printFileFull,
                                                            settings.includeDns,
                                                            settings.includeOutsiderInResults,
                                                            false, settings.totalResults);
                            success = DoPrint(settings);
                        }
                        break;

                    // Same as the non-relay EPress call except the twelfth argument, true here,
                    // and without the relay test, so a relay competition still goes through
                    // PrintPressResults.
                    case Prints.EOutsidersPress:
                        printHandler.PrintPressResults(settings.CatsToPrint,
                                                        settings.bestCount,
                                                        settings.printAll,
                                                        settings.printCompNo,
                                                        settings.printTotalTimes,
                                                        settings.firstNameFirst,
                                                        settings.longClubNames,
                                                        settings.summaryLine,
                                                        printFileFull,
                                                        settings.includeDns,
                                                        settings.includeOutsiderInResults,
                                                        true, settings.totalResults);
                        success = DoPrint(settings);
                        break;

                    case Prints.ESplitTimes:
                        printHandler.PrintSplitTimes(settings.CatsToPrint,
                                                    settings.Competition,
                                                    settings.bestCount,
                                                    settings.printAll,
                                                    settings.firstNameFirst,
                                                    settings.longClubNames,
                                                    printFileFull,
                                                    settings.requireNewPage,
                                                    settings.includeDns,
                                                    settings.includeOutsiderInResults,
                                                    settings.colors,
                                                    settings.controlCodes,
                                                    settings.cumulativeTimes);
                        success = DoPrint(settings);
                        break;

                    // Takes settings.DB where ESplitTimes takes the category list, in line with
                    // CategoryBasedPrint being false for this print; the other arguments match
                    // ESplitTimes.
                    case Prints.ESplitTimesByCourses:
                        printHandler.PrintCourseSplitTimes(settings.DB,
                                                    settings.Competition,
                                                    settings.bestCount,
                                                    settings.printAll,
                                                    settings.firstNameFirst,
                                                    settings.longClubNames,
                                                    printFileFull,
                                                    settings.requireNewPage,
                                                    settings.includeDns,
                                                    settings.includeOutsiderInResults,
                                                    settings.colors,
                                                    settings.controlCodes,
                                                    settings.cumulativeTimes);
                        success = DoPrint(settings);
                        break;

                    case Prints.ESplit:
                        printHandler.PrintSeparateCharacterResults(settings.CatsToPrint,
                                                                    settings.separateChar,
                                                                    settings.splitTimes,
                                                                    settings.firstNameFirst,
                                                                    settings.alphabetical,
                                                                    settings.longClubNames,
                                                                    printFileFull,
                                                                    settings.includeOutsiderInResults);
                        success = DoPrint(settings);
                        break;

                    case Prints.EAwotCsv:
                        printHandler.PrintAwotCsv(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults);
                        success = DoPrint(settings);
                        break;
                    // Splitsbrowser CSV and French ranking share one handler method and differ
                    // only in the final flag, true for Splitsbrowser.
                    case Prints.ESplitsbrowserCSV:
                        printHandler.PrintSplitsbrowserCSV(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults, true);
                        success = DoPrint(settings);
                        break;
                    case Prints.EFrenchRanking:
                        printHandler.PrintSplitsbrowserCSV(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults, false);
                        success = DoPrint(settings);
                        break;

                    // The three SSL prints share PrintSslResults; the two trailing flags are
                    // false/false here, true/false for outsiders and false/true for by courses.
                    case Prints.ESSL:
                        printHandler.PrintSslResults(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults, false, false);
                        success = DoPrint(settings);
                        break;

                    case Prints.EOutsidersSSL:
                        printHandler.PrintSslResults(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults, true, false);
                        success = DoPrint(settings);
                        break;

                    case Prints.ESSLbyCourses:
                        printHandler.PrintSslResults(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults, false, true);
                        success = DoPrint(settings);
                        break;

                    case Prints.EEntrants:
                        // The start list takes no file path, and its mask of 1 | 2 = 3 allows it
                        // only for printer and preview.
                        printHandler.PrintByCategoryStart(settings.CatsToPrint, settings.Competition, settings.requireNewPage);
                        success = DoPrint(settings);
                        break;

                    case Prints.EIOF:
                        printHandler.PrintIofXmlResults(settings.CatsToPrint, settings.Competition, printFileFull,
                                                        settings.includeOutsiderInResults, settings.includeDns);
                        success = DoPrint(settings);
                        break;

                    // Takes settings.DB where EIOF takes the category list, in line with
                    // CategoryBasedPrint being false for this print.
                    case Prints.ECourseIofXml:
                        printHandler.PrintIofXmlResultsByCourses(   settings.DB,
                                                                    settings.Competition, 
                                                                    printFileFull,
                                                                    settings.includeOutsiderInResults, 
                                                                    settings.includeDns);
                        success = DoPrint(settings);
                        break;

                    case Prints.EOGraphApplet:
                        printHandler.PrintOGraphApplet(settings.CatsToPrint, printFileFull, settings.includeOutsiderInResults);
                        success = DoPrint(settings);
                        break;

                    case Prints.EDanishClubMatchCoursobriRio:
                    case Prints.EDanishClubMatchCoursobriRioLowDivision:
                        // With no match handler nothing is produced and the result is 0, the same
                        // code DoPrint returns after a completed print.
                        if (settings.matchHandler == null)
                        {
                            success = 0;
                            break;
                        }
                        // The normal and low-division variants make this same call with the same
                        // title text; only their labels from Construct differ.
                        printHandler.PrintCoursobriRio(settings.DB,
                            settings.Competition,
                            settings.firstNameFirst,
                            settings.longClubNames,
                            printFileFull,
                            settings.requireNewPage,
                            settings.includeDns,
                            settings.includeOutsiderInResults,
                            settings.outsidersText, 
                            "Bane Resultatliste",
                            settings.matchHandler,
                            0, null);
                        success = DoPrint(settings);
                        break;

                    case Prints.EDanishClubMatchPoints:
                    case Prints.EDanishClubMatchPointsLowDivision:
                        if (settings.matchHandler == null)
                        { success = 0; break; }
                        printHandler.PrintDanishClubResults(settings.matchHandler, settings.Competition, printFileFull,
                                                            settings.requireNewPage);
                        success = DoPrint(settings);

                        break;

                    case Prints.EEmitSpikes:
                        // Passes the database and the category collection instead of a file path;
                        // its mask of 3 limits it to printer and preview.
                        printHandler.PrintEmitSpikes(settings.CatsToPrint, settings.Categories, settings.DB);
                        success = DoPrint(settings);
                        break;

                    

                    case Prints.EGoldenCompassTeamResults:
                        // Two paths are passed: printFileFull, empty unless PrintType is file or
                        // HTML, and settings.FilePath2, passed as given.
                        printHandler.PrintGoldenCompassTeamResults(
                            settings.CatsToPrint,
                            printFileFull,
                            settings.FilePath2,
                            settings.Competition);
                        success = DoPrint(settings);
                        break;

                    case Prints.EAreaMatchResults:
                        // Uses settings.areaMatchManager and the log provider instead of the
                        // category list.
                        printHandler.PrintAreaMatch(
                            settings.areaMatchManager,
                            printFileFull,
                            settings.Competition,
                            settings.LogProvider);
                        success = DoPrint(settings);
                        break;

                    // Final and total enduro results share this case and run the identical call
                    // below.
                    case Prints.EMTBEnduroFinalResults:
                    case Prints.EMTBEnduroTotalResults:

                        // Yleinen
                        List<string> overallList = new List<string>();
                        // The same two category lists are built again in the enduro split times
                        // case below, so a change to these names must be made in both places.
                        overallList.Add("Yleinen");
                        overallList.Add("Naiset");
                        overallList.Add("M40");
                        overallList.Add("Hardtail");
                        overallList.Add("Nuoret");
                        string overallCatToSort = "Yleinen";

                        // Osuuskilpailu
                        List<string> relayList = new List<string>();
                        relayList.Add("Naiset");
                        relayList.Add("Nuoret");
                        relayList.Add("M40");
                        relayList.Add("Hardtail");
                        relayList.Add("Juniorit");
                        relayList.Add("Harraste");

                        // The title is a fixed literal equal to the EMTBEnduroFinalResults label
                        // and is passed for both enduro result prints.
                        printHandler.PrintMtbEnduroFinalResults(settings.CatsToPrint,
                            settings.LogProvider,
                            settings.Competition,
                            overallList,
                            overallCatToSort,
                            relayList,
                            "MTB Enduro Lopputulokset",
                            printFileFull, settings.requireNewPage, false);

                        success = DoPrint(settings);
                        break;

                    case Prints.EMTBEnduroSplitTimes:

                        // Yleinen
                        List<string> enduroOverallList = new List<string>();
                        enduroOverallList.Add("Yleinen");
                        enduroOverallList.Add("Naiset");
                        enduroOverallList.Add("M40");
                        enduroOverallList.Add("Hardtail");
                        enduroOverallList.Add("Nuoret");
                        string enduroOverallCatToSort = "Yleinen";

                        // Osuuskilpailu
                        List<string> enduroRelayList = new List<string>();
                        enduroRelayList.Add("Naiset");
                        enduroRelayList.Add("Nuoret");
                        enduroRelayList.Add("M40");
                        enduroRelayList.Add("Hardtail");
                        enduroRelayList.Add("Juniorit");
                        enduroRelayList.Add("Harraste");

                        // This PrintSplitTimes call takes the ESplitTimes arguments followed by
                        // the two enduro lists and the sort name.
                        printHandler.PrintSplitTimes(settings.CatsToPrint,
                                             settings.Competition,
                                             settings.bestCount,
                                             settings.printAll,
                                             settings.firstNameFirst,
                                             settings.longClubNames,
                                             printFileFull,
                                             settings.requireNewPage,
                                             settings.includeDns,
                                             settings.includeOutsiderInResults,
                                             settings.colors,
                                             settings.controlCodes,
                                             settings.cumulativeTimes,
                                             enduroOverallList,
                                             enduroOverallCatToSort,
                                             enduroRelayList);
                        success = DoPrint(settings);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions whose message starts with "ObriRioPro" are raised on purpose, and
                // their message alone is kept for the user. Any other exception also keeps its
                // stack trace in LastError.
                if (ex.Message.StartsWith("ObriRioPro"))
                {
                    this.lastError = ex.Message;
                }
                else // "ObriRioPro" -alkuiset virheet ovat suunniteltuja.
                {
                    this.lastError = ex.Message + " " + ex.StackTrace;
                }

                // Any exception from the handler, from InitializePrintHandler or from DoPrint ends
                // here as -2, with LastError as the only detail; an InvalidPrinterException raised
                // inside DoPrint is caught there and returns -3 instead.
                return PrintObject.PRINT_YOURSELF_RETVAL_UNDEFINED_ERROR; 
            }

            return success;
        }

        /// <summary>
        /// Resets the engine and wraps it in a new PrintHandler with this object's language code
        /// and layouts. settings.Competition must not be null, since its timing accuracy is read
        /// here; a null raises an exception that PrintYourself turns into -2.
        /// </summary>
        private PrintHandler InitializePrintHandler(PrintSettings settings)
        {
            settings.PrintEngine.Reset();

            // The media stays 0 for every output kind except exactly PRINT_TYPE_HTML, file output
            // included.
            PrintMedias printMedia = 0;

            if (settings.PrintType == PrintObject.PRINT_TYPE_HTML)
            {
                printMedia = PrintMedias.PrintMediaHTML;
            }

            PrintHandler printHandler =
                    new PrintHandler(
                    settings.PrintEngine, null,
                    printMedia,
                    languageCode,
                    settings.ApplicationStartupPath,
                    settings.Clubs,
                    printLayouts,
                    settings.Competition.GetTimingAccuracy());

            return printHandler;         
        }

        /// <summary>
        /// Finishes output already prepared by a handler call. Printer output goes straight to the
        /// engine when directPrint is set and through a print dialog otherwise, preview opens the
        /// engine's preview, and both receive !requireNewPage. File and HTML need nothing more here
        /// and reach the final return of 0.
        /// </summary>
        private int DoPrint(PrintSettings settings)
        {            
            try
            {
                if (settings.PrintType == PrintObject.PRINT_TYPE_PRINTER )
                {
                    if (settings.directPrint)
                        settings.PrintEngine.DoPrint(!settings.requireNewPage);
                    else
                    {
                        // A false result from the dialog is reported as -1, nothing printed.
                        if (!settings.PrintEngine.ShowPrintDialog(!settings.requireNewPage))
                            return PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;
                    }
                }
                else if (settings.PrintType == PrintObject.PRINT_TYPE_PREVIEW)
                {
                    if (!settings.PrintEngine.ShowPreview(!settings.requireNewPage))
                        return PrintObject.PRINT_YOURSELF_RETVAL_NOT_PRINTED;
                }
            }
            catch (InvalidPrinterException)
            {
                // Only this exception type is mapped here; any other exception goes up to the
                // catch in PrintYourself.
                return PrintObject.PRINT_YOURSELF_RETVAL_NO_PRINTER;
            }
            
            return 0; // OK
        }        

        /// <summary>
        /// Looks up a label key in langProvider first, then in langHandler's Stringtable section
        /// under this object's language code, and returns an empty string when neither source is
        /// set.
        /// </summary>
        private string GetString( string name)
        {
            if (langProvider != null)
                return langProvider.GetString(name);
            else if (langHandler == null)
                return "";
            else
                return langHandler.GetLanguageString("Stringtable", name, this.languageCode);
        }
    }
}
