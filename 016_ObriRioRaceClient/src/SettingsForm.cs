/*
 * Shows the RaceClient settings dialog: it reads each settings section from RaceClient.exe.xml in
 * the startup folder into its controls, and writes the sections back when OK is pressed. On the
 * Shown event, LoadSettings runs a fixed chain of Load* methods under the loading flag. The chain
 * starts with the tab bit mask, because later loaders and savers skip tab pages that are not
 * present. Control handlers set one dirty flag per section, and SaveSettings calls one Save*
 * method per section, which returns early unless its flag is set. COM selectors list COM1 to
 * COM128 and label detected ports with a WMI friendly name; online devices are kept as "<device
 * text> COM<n>" list items and parsed back into numbered device and com entries on save.
 */
namespace ObriRio.RaceClient
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO.Ports;
    using System.Management;
    using ObriRio.LanguageHandling;
    using ObriRio.PrintingEngine;
    using ObriRio.SettingsHandler;
    using ObriRio.UtilityClasses;
    using ObriRio.WpfControls.Localization;
    /// <summary>
    /// Settings for RaceClient
    /// </summary>
    public class SettingsForm : Form, ILocalizationProvider
    {
        /// <summary>
        /// Maps a port name such as "COM3" to the full WMI device name it was parsed from; filled
        /// once in the constructor and read when the COM combo boxes are built.
        /// </summary>
        private Dictionary<string, string> comPortFriendlyNames;
        /// <summary>
        /// True only while LoadSettings runs, so handlers that check it don't treat values put into
        /// controls from the settings file as user edits.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Per-section dirty flags: control handlers set them, and the matching Save* method writes
        /// nothing for a section whose flag is false. They are also exposed read-only through
        /// properties near the end of the class.
        /// </summary>
        private bool onlineChanged;
        private bool colorChanged;
        /// <summary>
        /// Also gates SaveReceiptPrinterSettings, because the receipt printer controls set this
        /// same flag.
        /// </summary>
        private bool cardReaderChanged;
        /// <summary>
        /// Flipped rather than set by the split-time check box handler, so an even number of
        /// toggles leaves it false.
        /// </summary>
        private bool splitTimesChanged;
        /// <summary>
        /// Covers the card reader port, the reader type and the SportIdent baud rate, which
        /// Save250ReaderSettings writes together.
        /// </summary>
        private bool comChanged;
        private bool outsidersChanged;
        private Color defaultText = Color.Black;
        private Color defaultBack = SystemColors.Control;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// Log of the main form, passed by the three-argument constructor.
        /// </summary>
        private ILogProvider log;
        /// <summary>
        /// Designer component container, disposed in Dispose when it exists.
        /// </summary>
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOk;
        private RadioButton radioButtonAlways;
        private RadioButton radioButtonNever;
        private RadioButton radioButtonNotWithOk;
        private GroupBox groupBoxQuery;
        private Button buttonBackColor;
        private GroupBox groupBoxBackColor;
        private Button buttonRestoreColors;
        private ColorDialog colorDialog;
        private TabPage tabPageFinishClient;
        private Button buttonTextColor;
        private GroupBox groupBoxTextColor;
        private TabPage tabPageGeneral;
        private TabControl tabControlSettings;
        private CheckBox checkBoxAutoCardRead;
        private ComboBox comboBoxCom;
        private GroupBox groupBoxCom;
        private ComboBox comboBoxCom2;
        private TabPage tabPageSplitTimes;
        private CheckBox checkBoxPrintErrorsToPaper;
        private CheckBox checkBoxCardReaderSplitErrorsToPaper;
        private TextBox textBoxCardLogBackupFolder;
        private Button buttonCardBackupFolderBrowse;
        private Label labelCardLogBackupFolder;
        private TabPage tabPageOnline;
        private GroupBox groupBoxDeviceAndCom;
        private Button buttonAddDevice;
        private ComboBox comboBoxOnlineCom;
        private ComboBox comboBoxOnlineDevice;
        private GroupBox groupBoxOnlineDevices;
        private Button buttonButtonRemoveOnlineDevice;
        private ListBox listBoxOnlineDevices;
        private CheckBox checkBoxDontReadTime;
        private CheckBox checkBoxIncludeOutsidersInResults;
        private TextBox textBoxOutsidersText;
        private RadioButton radioButtonSportIdent;
        private RadioButton radioButtonEmit;
        private GroupBox groupBoxSoundsFinishclient;
        private RadioButton radioButtonSoundFinishclientCustom;
        private RadioButton radioButtonSoundsFinishclientUseDefault;
        private Label labelSoundsFinishclientFailure;
        private Button buttonSoundsFinishclientSuccessBrowse;
        private TextBox textBoxSoundsFinishclientSuccess;
        private Label labelSoundsFinishclientSuccess;
        private Button buttonSoundsFinishclientFailureBrowse;
        private TextBox textBoxSoundsFinishclientFailure;
        private Button buttonRestoreSounds;
        private TabPage tabPageReceiptPrinter;
        private NumericUpDown numericUpDownRowHeight;
        private Button buttonLongTestPrint;
        private Button buttonShortTestPrint;
        private CheckBox checkBoxReceiptPrinterWakeup;
        private Label labelReceiptPrinterRowHeight;
        private TextBox textBoxHeader;
        private CheckBox checkBoxOwnHeader;
        private CheckBox checkBoxAcceptAutomaticallyPenaltyCards;
        private TabPage tabPageRepair;
        private CheckBox checkBoxReadCards;
        private RadioButton radioButtonEmiTag;
        private Label labelReceiptPrinterWakeup;
        private NumericUpDown numericUpDownReceiptPrinterWakeup;
        private RadioButton radioButtonOnlineReadWholeCardContent;
        private RadioButton radioButtonOnlineReadOnlyCardNumber;
        private ComboBox comboBoxSportIdentBaudRate;
        private GroupBox groupBoxOnlineEmitSettings;
        private TextBox textBoxOnlineLimitations;

        /// <summary>
        /// </summary>
        /// <param name="langHandler">Language handler</param>
        /// <param name="languageCode">Language code</param>
        public SettingsForm(LanguageHandler langHandler, string languageCode)
        {
            // Builds the controls first; every line below touches controls that exist only after
            // this call.
            this.InitializeComponent();
            // Friendly names are read before any combo box is filled, because Load250Settings and
            // LoadOnlineSettings look ports up in this dictionary.
            this.LoadComPortFriendlyNames();
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            // The two baud-rate items are added in code. Index 1 (38400) is the default and index
            // 0 is 4800, the same index mapping Load250Settings and Save250ReaderSettings use.
            this.comboBoxSportIdentBaudRate.Items.Clear();
            this.comboBoxSportIdentBaudRate.Items.Add("Baud Rate: 4800");
            this.comboBoxSportIdentBaudRate.Items.Add("Baud Rate: 38400");
            this.comboBoxSportIdentBaudRate.SelectedIndex = 1;
        }

        /// <param name="log">Log of the main form</param>
        public SettingsForm(LanguageHandler langHandler, string languageCode, ILogProvider log)
            : this(langHandler, languageCode)
        {
            // The chained two-argument constructor has already built the controls and read the
            // friendly names before the log is stored.
            this.log = log;
        }

        /// <summary>
        /// Control texts of this form, e.g. controlName "buttonOk" looks up "buttonOk.Text" in the
        /// SettingsForm group.
        /// </summary>
        public string GetLocalizedControlString(string controlName)
        {
            // Without a language handler every lookup yields an empty string rather than throwing.
            if (this.langHandler == null)
            {
                return "";
            }
            // The language code is the one given to the constructor, so all control texts follow
            // that language for the life of the form.
            return this.langHandler.GetLanguageString("SettingsForm", controlName + ".Text", this.languageCode);
        }

        /// <summary>
        /// General strings come from the Stringtable group through GetString, while control texts
        /// come from the SettingsForm group.
        /// </summary>
        public string GetLocalizedString(string stringIdentifier)
        {
            return this.GetString(stringIdentifier);
        }

        /// <summary>
        /// Tries to load some friendly names for COM-ports
        /// Based e.g. on https://blogs.msdn.microsoft.com/oncoding/2007/01/10/a-free-serial-port-class-that-raises-events-and-more/ (using System.Management)
        /// but more simple fetch only Name (not PNPDeviceID and Description)
        /// </summary>
        private void LoadComPortFriendlyNames()
        {
            // Any exception in the query or the parsing is swallowed; entries added before the
            // failure stay in the dictionary.
            try
            {
                // Created before the WMI query, so the dictionary exists, possibly empty, even
                // when the query fails; the port list builders call ContainsKey on it.
                this.comPortFriendlyNames = new Dictionary<string, string>();
                ManagementObjectCollection coll;
                // Queries every Plug and Play entity through WMI and keeps only those of one
                // device class.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
                coll = searcher.Get();
                foreach (ManagementObject ob in coll)
                {
                    // Only entities whose ClassGUID equals this fixed GUID string are taken; the
                    // comparison is an exact, case-sensitive string match including the braces.
                    if (ob["ClassGUID"].ToString() == "{4D36E978-E325-11CE-BFC1-08002BE10318}")
                    {
                        string s = ob["Name"].ToString();
                        // The port name is the last space-separated word of the device name with
                        // spaces and parentheses removed. For example, a Name of "USB Serial Port
                        // (COM3)" gives " (COM3)" and then "COM3".
                        int ind = s.LastIndexOf(" ");
                        string comPart = s.Substring(ind);
                        comPart = comPart.Replace(" ", "");
                        comPart = comPart.Replace("(", "");
                        comPart = comPart.Replace(")", "");
                        // Dictionary.Add throws on a repeated port name; that ends the loop
                        // through the catch below and leaves the remaining devices unnamed.
                        this.comPortFriendlyNames.Add(comPart, s);
                    }
                }
            }
            catch
            {
                // Just eat possible expception, failing to read friendly names is not so bad ...
            }
        }

        /// <summary>
        /// Gets string from database
        /// </summary>
        /// <param name="name">Name of the string</param>
        /// <returns>Database content</returns>
        private string GetString(string name)
        {
            // Same null guard as the localization methods: with no handler the result is an empty
            // string.
            if (this.langHandler == null)
            {
                return "";
            }
            // Reads from the Stringtable group, which holds message and list texts such as
            // FINISH.Text, SPLITTIME.Text and COM_PORT_ALREADY_IN_LIST.Text.
            return this.langHandler.GetLanguageString("Stringtable", name, this.languageCode);
        }

        /// <summary>
        /// Loads tab pages
        /// </summary>
        private void LoadTabPages()
        {
            try
            {
                // A fresh Settings object is built from the XML file on every call; see
                // GetSettings.
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("tabs");
                // visibleTabs holds a decimal integer that ShowTabs treats as a bit mask.
                string s = section.GetEntryValue("visibleTabs", "");
                // An empty value is treated as an error: error 111 is reported and the form is
                // closed instead of showing tabs.
                if (s == "")
                {
                    ErrorHandler.ReportError(111);
                    this.Close();
                }
                else
                {
                    // A non-numeric value makes Convert.ToInt32 throw, which lands in the catch
                    // below with the same error code.
                    int tabsToShow = Convert.ToInt32(s);
                    this.ShowTabs(tabsToShow);
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(111, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads colors
        /// </summary>
        private void LoadColorSettings()
        {
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("colors");
                // A stored background of 0 stands for the default control color; any other value
                // is an ARGB integer, which matches what SaveColorSettings writes.
                int c = Convert.ToInt32(section.GetEntryValue("background", "0"));
                Color col;
                if (c == 0)
                {
                    this.buttonBackColor.BackColor = SystemColors.Control;
                }
                else
                {
                    col = Color.FromArgb(c);
                    this.buttonBackColor.BackColor = col;
                }
                // When the entry is missing, the text color defaults to black's ARGB value, so the
                // swatch starts black.
                c = Convert.ToInt32(section.GetEntryValue("text", Color.Black.ToArgb().ToString()));
                Color col2 = Color.FromArgb(c);
                // The chosen colors are kept only as the back colors of the two swatch buttons;
                // SaveColorSettings reads them from there.
                this.buttonTextColor.BackColor = col2;
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(113, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads 250-reader settings
        /// </summary>
        private void Load250Settings()
        {
            try
            {
                List<string> l = new List<string>();
                // Normalizes each detected port name to "COM" plus the digits found from index 3
                // on. For example, "COM12" stays "COM12", and any non-digit characters after the
                // prefix are dropped.
                string[] ports = SerialPort.GetPortNames();
                foreach (string p in ports)
                {
                    string str = "COM";
                    for (int u = 3; u < p.Length; u++)
                    {
                        if (char.IsDigit(p[u]))
                        {
                            str = str + p[u];
                        }
                    }
                    l.Add(str);
                }
                this.comboBoxCom2.Items.Clear();
                // The combo box always gets exactly 128 items, COM1 to COM128, so an item's index
                // is its port number minus one; ports above 128 are never listed.
                for (int i = 1; i < 129; i++)
                {
                    string k = "COM" + i.ToString();
                    // Detected ports get a suffix, which is the WMI friendly name when known and "
                    // [Device]" otherwise. For example, the item becomes "COM3 USB Serial Port
                    // (COM3)".
                    if (l.Contains(k))
                    {
                        // Name it as actually seen to be connected based on https://blogs.msdn.microsoft.com/oncoding/2007/01/10/a-free-serial-port-class-that-raises-events-and-more/
                        if (comPortFriendlyNames.ContainsKey(k))
                        {
                            k = k + " " + comPortFriendlyNames[k];
                        }
                        else
                        {
                            k += " [Device]";
                        }
                    }
                    comboBoxCom2.Items.Add(k);
                }
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("cardreader");
                // The port is stored one-based and defaults to 1 (COM1).
                int ind = Convert.ToInt32(section.GetEntryValue("port", "1"));
                // emit selects the reader type: "0" is SportIdent, "2" is EmiTag, and any other
                // value, including the default "1", is Emit.
                string s = section.GetEntryValue("emit", "1");
                if (s == "0")
                {
                    this.radioButtonEmit.Checked = false;
                    this.radioButtonEmiTag.Checked = false;
                    this.radioButtonSportIdent.Checked = true;
                    // Only the SportIdent type uses the baud-rate box, so it is enabled only in
                    // this branch; during loading the radio button handler returns early and does
                    // not do this.
                    this.comboBoxSportIdentBaudRate.Enabled = true;
                    string si = section.GetEntryValue("siBaudRate", "38400");
                    // Any stored rate other than "38400" selects index 0 (4800).
                    if (si == "38400")
                    {
                        comboBoxSportIdentBaudRate.SelectedIndex = 1;
                    } else
                    {
                        comboBoxSportIdentBaudRate.SelectedIndex = 0;
                    }
                }
                else if (s == "2")
                {
                    this.radioButtonEmit.Checked = false;
                    this.radioButtonEmiTag.Checked = true;
                    this.radioButtonSportIdent.Checked = false;
                    this.comboBoxSportIdentBaudRate.Enabled = false;
                } else
                {
                    this.radioButtonEmit.Checked = true;
                    this.radioButtonEmiTag.Checked = false;
                    this.radioButtonSportIdent.Checked = false;
                    this.comboBoxSportIdentBaudRate.Enabled = false;
                }
                // Converts the one-based port back to an index, so a stored port of 5 selects
                // index 4 (COM5). A port outside 1 to 128 makes this assignment throw, which
                // reports error 114 and closes the form.
                this.comboBoxCom2.SelectedIndex = ind - 1;
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads split time settings
        /// </summary>
        private void LoadSplitsSettings()
        {
            // Skipped when ShowTabs left out the split-times tab, which is why LoadTabPages has to
            // run first.
            if (!this.tabControlSettings.TabPages.Contains(this.tabPageSplitTimes))
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("splittimes");
                // Any positive number counts as on.
                int i32 = Convert.ToInt32(section.GetEntryValue("printErrorsToPaper", "0"));
                if (i32 > 0)
                {
                    this.checkBoxPrintErrorsToPaper.Checked = true;
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        private void LoadOutsidersSettings()
        {
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("final_results");
                // Only the exact string "1" turns outsiders on; any other value leaves the box
                // unchecked.
                string s = section.GetEntryValue("includeOutsiders", "0");
                if (s == "1")
                {
                    this.checkBoxIncludeOutsidersInResults.Checked = true;
                }
                else
                {
                    this.checkBoxIncludeOutsidersInResults.Checked = false;
                }
                // The outsiders text is loaded whether or not outsiders are included.
                string t = section.GetEntryValue("outsidersText", "");
                this.textBoxOutsidersText.Text = t;
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        private void LoadGeneralSettings()
        {
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("general");
                // Only the exact string "1" turns the own header on; the header text is loaded in
                // either case.
                string s = section.GetEntryValue("useOwnHeader", "0");
                if (s == "1")
                {
                    this.checkBoxOwnHeader.Checked = true;
                }
                else
                {
                    this.checkBoxOwnHeader.Checked = false;
                }
                string t = section.GetEntryValue("headerText", "");
                this.textBoxHeader.Text = t;
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads card reader settings
        /// </summary>
        private void LoadCardReaderSettings()
        {
            // Nothing is loaded when the finish-client tab is hidden; the controls then keep their
            // designer defaults, and SaveCardReaderSettings skips the section as well.
            if (!this.tabControlSettings.TabPages.Contains(this.tabPageFinishClient))
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("cardreader");
                // queryExplanation maps 1 to Always, 2 (the default) to Never and 3 to NotWithOk;
                // any other number leaves the designer default, Always, checked.
                int i32 = Convert.ToInt32(section.GetEntryValue("queryExplanation", 2.ToString()));
                switch (i32)
                {
                    case 1:
                        this.radioButtonAlways.Checked = true;
                        break;
                    case 2:
                        this.radioButtonNever.Checked = true;
                        break;
                    case 3:
                        this.radioButtonNotWithOk.Checked = true;
                        break;
                }
                // A positive onlineInUse checks the DontReadTime box; SaveCardReaderSettings
                // writes the same box back to onlineInUse as 1 or 0.
                int i = Convert.ToInt32(section.GetEntryValue("onlineInUse", "0"));
                if (i > 0)
                {
                    this.checkBoxDontReadTime.Checked = true;
                }
                else
                {
                    this.checkBoxDontReadTime.Checked = false;
                }
                // autoAccept defaults to 1, so a missing entry turns automatic acceptance on.
                int ind = Convert.ToInt32(section.GetEntryValue("autoAccept", "1"));
                if (ind > 0)
                {
                    this.checkBoxAutoCardRead.Checked = true;
                }
                // The penalty-card option depends on automatic acceptance: it is enabled and read
                // from autoAcceptPenalty only when autoAccept is positive.
                if (ind > 0)
                {
                    this.checkBoxAcceptAutomaticallyPenaltyCards.Enabled = true;
                    int j = Convert.ToInt32(section.GetEntryValue("autoAcceptPenalty", "0"));
                    if (j > 0)
                    {
                        this.checkBoxAcceptAutomaticallyPenaltyCards.Checked = true;
                    }
                }
                int k = Convert.ToInt32(section.GetEntryValue("errorsToPaper", "0"));
                if (k > 0)
                {
                    this.checkBoxCardReaderSplitErrorsToPaper.Checked = true;
                }
                string s = section.GetEntryValue("readCardsLogBackupFolder", "");
                this.textBoxCardLogBackupFolder.Text = s;
                // A beeperSounds value greater than 0 selects the default sounds; 0 or a missing
                // entry selects custom files.
                int l = Convert.ToInt32(section.GetEntryValue("beeperSounds", "0"));
                if (l > 0)
                {
                    this.radioButtonSoundsFinishclientUseDefault.Checked = true;
                }
                else
                {
                    this.radioButtonSoundFinishclientCustom.Checked = true;
                }
                // Missing sound paths fall back to Success.wav and Failure.wav in the
                // application's startup folder.
                string def = GetDefaultSuccessSound();
                string s1 = section.GetEntryValue("successWav", def);
                this.textBoxSoundsFinishclientSuccess.Text = s1;
                def = GetDefaultFailureSound();
                s1 = section.GetEntryValue("failureWav", def);
                this.textBoxSoundsFinishclientFailure.Text = s1;
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads repair settings
        /// </summary>
        private void LoadRepairSettings()
        {
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("repair");
                // A positive readCards checks the box; otherwise it keeps its designer state.
                int i32 = Convert.ToInt32(section.GetEntryValue("readCards", "0"));
                if (i32 > 0)
                {
                    this.checkBoxReadCards.Checked = true;
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads online settings
        /// </summary>
        private void LoadOnlineSettings()
        {
            try
            {
                // Item 0 is the finish device and item 1 the split-time device. Both texts are
                // localized, and buttonAddDevice_Click copies the shown text into the device list.
                this.comboBoxOnlineDevice.Items.Clear();
                this.comboBoxOnlineDevice.Items.Add(this.GetString("FINISH.Text"));
                this.comboBoxOnlineDevice.Items.Add(this.GetString("SPLITTIME.Text"));
                this.comboBoxOnlineDevice.SelectedIndex = 0;
                List<string> l = new List<string>();
                // Uses the same port normalization and 128-item list as Load250Settings, here for
                // the online device COM selector.
                string[] ports = SerialPort.GetPortNames();
                foreach (string p in ports)
                {
                    string str = "COM";
                    for (int u = 3; u < p.Length; u++)
                    {
                        if (char.IsDigit(p[u]))
                        {
                            str = str + p[u];
                        }
                    }
                    l.Add(str);
                }
                this.comboBoxOnlineCom.Items.Clear();
                for (int i = 1; i < 129; i++)
                {
                    string k = "COM" + i.ToString();
                    if (l.Contains(k))
                    {
                        // Name it as actually seen to be connected based on https://blogs.msdn.microsoft.com/oncoding/2007/01/10/a-free-serial-port-class-that-raises-events-and-more/
                        if (comPortFriendlyNames.ContainsKey(k))
                        {
                            k = k + " " + comPortFriendlyNames[k];
                        }
                        else
                        {
                            k += " [Device]";
                        }
                    }
                    comboBoxOnlineCom.Items.Add(k);
                }
                // COM1 is preselected for adding; the device list itself is filled from the
                // settings below.
                this.comboBoxOnlineCom.SelectedIndex = 0;
                this.listBoxOnlineDevices.Items.Clear();
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("online");
                // Devices are stored as numbered pairs: device0/com0, device1/com1 and so on.
                // Reading stops at the first pair with an empty device or com value, and after
                // 1000 pairs at most.
                for (int ind = 0; ind < 1000; ind++)
                {
                    string s1 = section.GetEntryValue("device" + ind.ToString());
                    if (s1 == "")
                    {
                        break;
                    }
                    string s2 = section.GetEntryValue("com" + ind.ToString());
                    if (s2 == "")
                    {
                        break;
                    }
                    // A device value of "1" shows as the finish text and any other value as the
                    // split-time text. For example, device0 = "1" and com0 = "3" gives the item
                    // "<FINISH text> COM3".
                    if (s1 == 1.ToString())
                    {
                        this.listBoxOnlineDevices.Items.Add(this.GetString("FINISH.Text") + " COM" + s2);
                    }
                    else
                    {
                        this.listBoxOnlineDevices.Items.Add(this.GetString("SPLITTIME.Text") + " COM" + s2);
                    }
                }
                // A readTimeOnly of "1" selects reading only the card number and shows the
                // limitations text; any other value selects reading the whole card and hides it.
                string s = section.GetEntryValue("readTimeOnly", "0");
                if (s == "1")
                {
                    this.radioButtonOnlineReadOnlyCardNumber.Checked = true;
                    this.radioButtonOnlineReadWholeCardContent.Checked = false;
                    this.textBoxOnlineLimitations.Visible = true;
                }
                else
                {
                    this.radioButtonOnlineReadOnlyCardNumber.Checked = false;
                    this.radioButtonOnlineReadWholeCardContent.Checked = true;
                    this.textBoxOnlineLimitations.Visible = false;
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }
        /// <summary>
        /// Loads receipt printer settings
        /// </summary>
        private void LoadReceiptPrinterSettings()
        {
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("receipt_printer");
                // Row height defaults to 14. Convert.ToDecimal uses the current culture, and a
                // value outside the control's range (minimum 1) throws into the catch below.
                string rh = section.GetEntryValue("row_height", "14");
                this.numericUpDownRowHeight.Value = Convert.ToDecimal(rh);
                string s = section.GetEntryValue("wakeup", "0");
                if (s == "1")
                {
                    this.checkBoxReceiptPrinterWakeup.Checked = true;
                }
                else
                {
                    this.checkBoxReceiptPrinterWakeup.Checked = false;
                }
                // wakeup_time defaults to 1; the control accepts 1 to 60, and a value outside that
                // range throws into the catch.
                string w = section.GetEntryValue("wakeup_time", "1");
                this.numericUpDownReceiptPrinterWakeup.Value = Convert.ToDecimal(w);
                // Called explicitly because CheckedChanged does not fire when the loaded value
                // equals the current one, and the visibility of the wake-up controls must still
                // match the box.
                this.ShowReceiptWakeUpTime();
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(114, exp);
                this.Close();
            }
        }

        /// <summary>
        /// Loads settings
        /// </summary>
        private void LoadSettings()
        {
            // Set to true so that handlers which check it ignore the control changes the loaders
            // make.
            this.loading = true;
            // Tab pages are set up first because LoadCardReaderSettings and LoadSplitsSettings
            // check which tab pages exist.
            this.LoadTabPages();
            this.LoadColorSettings();
            this.Load250Settings();
            this.LoadCardReaderSettings();
            this.LoadRepairSettings();
            this.LoadSplitsSettings();
            this.LoadOnlineSettings();
            this.LoadOutsidersSettings();
            this.LoadGeneralSettings();
            this.LoadReceiptPrinterSettings();
            // Cleared after the last loader; each loader wraps its reads in its own try/catch.
            this.loading = false;
        }

        /// <summary>
        /// Called when add device is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void buttonAddDevice_Click(object sender, EventArgs e)
        {
            // Does nothing unless both a device type and a port are selected.
            if (this.comboBoxOnlineDevice.SelectedIndex < 0 || 
                this.comboBoxOnlineCom.SelectedIndex < 0)
            {
                return;
            }
            int ind = this.comboBoxOnlineCom.SelectedIndex;
            string s = this.comboBoxOnlineCom.Items[ind].ToString();
            // Drops the friendly-name suffix so that only the port name remains; for example,
            // "COM3 USB Serial Port (COM3)" becomes "COM3".
            if (s.Contains(" "))
            {
                int i = s.IndexOf(" ");
                s = s.Substring(0, i);
            }
            // A port may appear only once in the list, whatever the device type; the check matches
            // the end of each item, which is its port name.
            for (int i = 0; i < this.listBoxOnlineDevices.Items.Count; i++)
            {
                if (this.listBoxOnlineDevices.Items[i].ToString().EndsWith(s))
                {
                    string m = string.Format(this.GetString("COM_PORT_ALREADY_IN_LIST.Text"), s);
                    Utilities.OkMessageBox(m, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            int dind = this.comboBoxOnlineDevice.SelectedIndex;
            string d = this.comboBoxOnlineDevice.Items[dind].ToString();
            // Items have the form "<device text> COM<n>", which is the format SaveOnlineSettings
            // splits at the last space.
            this.listBoxOnlineDevices.Items.Add(d + " " + s);
            this.onlineChanged = true;
        }

        /// <summary>
        /// Called when remove device is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void buttonButtonRemoveOnlineDevice_Click(object sender, EventArgs e)
        {
            // Nothing happens when no list item is selected.
            if (this.listBoxOnlineDevices.SelectedIndex < 0)
            {
                return;
            }
            int ind = this.listBoxOnlineDevices.SelectedIndex;
            this.listBoxOnlineDevices.Items.RemoveAt(ind);
            // Marks the online section for saving; the whole device list is rewritten on OK.
            this.onlineChanged = true;
        }

        /// <summary>
        /// Button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ButtonTextColorClick(object sender, System.EventArgs e)
        {
            // The dialog opens on the current swatch color, and the flag is set only if the user
            // accepts a different color.
            this.colorDialog.Color = this.buttonTextColor.BackColor;
            if (this.colorDialog.ShowDialog() == DialogResult.OK)
            {
                if (this.buttonTextColor.BackColor != this.colorDialog.Color)
                {
                    this.buttonTextColor.BackColor = this.colorDialog.Color;
                    this.colorChanged = true;
                }
            }
        }

        /// <summary>
        /// Button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ButtonBackColorClick(object sender, System.EventArgs e)
        {
            // Same flow as the text color: the flag is set only when an accepted color differs
            // from the current swatch.
            this.colorDialog.Color = this.buttonBackColor.BackColor;
            if (this.colorDialog.ShowDialog() == DialogResult.OK)
            {
                if (this.buttonBackColor.BackColor != this.colorDialog.Color)
                {
                    this.buttonBackColor.BackColor = this.colorDialog.Color;
                    this.colorChanged = true;
                }
            }
        }

        /// <summary>
        /// Button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ButtonOkClick(object sender, System.EventArgs e)
        {
            // The wait cursor covers the save, and Close then ends the dialog with OK so the
            // caller can read the Changed properties.
            this.Cursor = Cursors.WaitCursor;
            this.SaveSettings();
            this.Cursor = Cursors.Default;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ButtonCancelClick(object sender, System.EventArgs e)
        {
            // Nothing is saved on cancel; the edits existed only in the controls.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ButtonRestoreColorsClick(object sender, System.EventArgs e)
        {
            // Restores black text and the default control background, marking colors changed only
            // when a swatch actually differs.
            if (this.buttonTextColor.BackColor != Color.Black)
            {
                this.buttonTextColor.BackColor = Color.Black;
                this.colorChanged = true;
            }
            if (this.buttonBackColor.BackColor != SystemColors.Control)
            {
                this.buttonBackColor.BackColor = SystemColors.Control;
                this.colorChanged = true;
            }
          }

        /// <summary>
        /// Card reader log backup browse button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void buttonCardBackupFolderBrowse_Click(object sender, EventArgs e)
        {
            // Only an accepted dialog replaces the folder; the TextChanged handler then marks the
            // card reader section changed.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxCardLogBackupFolder.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Saves color settings
        /// </summary>
        private void SaveColorSettings()
        {
            if (!this.colorChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("colors");
                // A background that is a system color, such as the control color set by Restore,
                // is stored as 0, which LoadColorSettings maps back to the control color. Other
                // colors are stored as signed ARGB integers.
                int c = this.buttonBackColor.BackColor.ToArgb();
                if (this.buttonBackColor.BackColor.IsSystemColor)
                {
                    c = 0;
                }
                section.SetEntryValue("background", c.ToString());
                c = this.buttonTextColor.BackColor.ToArgb();
                section.SetEntryValue("text", c.ToString());
            }
            catch (Exception exp)
            {
                // Save errors are only reported; the form still closes with OK.
                ErrorHandler.ReportError(116, exp);
            }
        }

        /// <summary>
        /// Saves split time settings
        /// </summary>
        private void SaveSplitTimesSettings()
        {
            // Needs both the flag and the split-times tab; when the tab is hidden nothing is
            // written, even if the flag is set.
            if (!this.splitTimesChanged || !this.tabControlSettings.TabPages.Contains(this.tabPageSplitTimes))
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("splittimes");
                if (this.checkBoxPrintErrorsToPaper.Checked)
                {
                    section.SetEntryValue("printErrorsToPaper", 1.ToString());
                }
                else
                {
                    section.SetEntryValue("printErrorsToPaper", 0.ToString());
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves 250-reader settings
        /// </summary>
        private void Save250ReaderSettings()
        {
            if (!this.comChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("cardreader");
                // Stored one-based, so index 0 (COM1) is saved as 1.
                int c = this.comboBoxCom2.SelectedIndex + 1;
                section.SetEntryValue("port", c.ToString());
                // Reader type codes are 0 for SportIdent, 2 for EmiTag and 1 for Emit, the inverse
                // of Load250Settings.
                if (this.radioButtonSportIdent.Checked)
                {
                    section.SetEntryValue("emit", 0.ToString());
                }
                else if (this.radioButtonEmiTag.Checked)
                {
                    section.SetEntryValue("emit", 2.ToString());
                }
                else
                {
                    section.SetEntryValue("emit", 1.ToString());
                }
                // The baud rate is written whatever the reader type: index 1 stores "38400" and
                // index 0 stores "4800".
                if (comboBoxSportIdentBaudRate.SelectedIndex == 1)
                {
                    section.SetEntryValue("siBaudRate", "38400");
                } else
                {
                    section.SetEntryValue("siBaudRate", "4800");
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves repair settings
        /// </summary>
        private void SaveRepairSettings()
        {
            // RepairChanged is set by the read-cards check box handler.
            if (!this.RepairChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("repair");
                if (this.checkBoxReadCards.Checked)
                {
                    section.SetEntryValue("readCards", "1");
                }
                else
                {
                    section.SetEntryValue("readCards", "0");
                }
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves outsider settings
        /// </summary>
        private void SaveOutsidersSettings()
        {
            if (!this.outsidersChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("final_results");
                if (this.checkBoxIncludeOutsidersInResults.Checked)
                {
                    section.SetEntryValue("includeOutsiders", "1");
                }
                else
                {
                    section.SetEntryValue("includeOutsiders", "0");
                }
                // The outsiders text is saved even when outsiders are not included, so it survives
                // turning the option off and on again.
                section.SetEntryValue("outsidersText", this.textBoxOutsidersText.Text);
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        private void SaveGeneralSettings()
        {
            if (!this.GeneralChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("general");
                if (this.checkBoxOwnHeader.Checked)
                {
                    section.SetEntryValue("useOwnHeader", "1");
                    // Besides saving, the header goes into the static print header at once, so
                    // prints in this session use it without a reload; turning the option off
                    // clears it.
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = this.textBoxHeader.Text;
                }
                else
                {
                    section.SetEntryValue("useOwnHeader", "0");
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = "";
                }
                // headerText is kept whatever useOwnHeader is.
                section.SetEntryValue("headerText", this.textBoxHeader.Text);
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves card reader settings
        /// </summary>
        private void SaveCardReaderSettings()
        {
            // Needs both the flag and the finish-client tab, mirroring the check in
            // LoadCardReaderSettings.
            if (!this.cardReaderChanged || !this.tabControlSettings.TabPages.Contains(this.tabPageFinishClient))
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("cardreader");
                if (this.checkBoxDontReadTime.Checked)
                {
                    section.SetEntryValue("onlineInUse", 1.ToString());
                }
                else
                {
                    section.SetEntryValue("onlineInUse", 0.ToString());
                }
                // If none of the query radio buttons is checked, queryExplanation keeps its stored
                // value.
                if (this.radioButtonAlways.Checked)
                {
                    section.SetEntryValue("queryExplanation", 1.ToString());
                }
                else if (this.radioButtonNever.Checked)
                {
                    section.SetEntryValue("queryExplanation", 2.ToString());
                }
                else if (this.radioButtonNotWithOk.Checked)
                {
                    section.SetEntryValue("queryExplanation", 3.ToString());
                }
                if (this.checkBoxAutoCardRead.Checked)
                {
                    section.SetEntryValue("autoAccept", 1.ToString());
                }
                else
                {
                    section.SetEntryValue("autoAccept", 0.ToString());
                }
                if (this.checkBoxCardReaderSplitErrorsToPaper.Checked)
                {
                    section.SetEntryValue("errorsToPaper", 1.ToString());
                }
                else
                {
                    section.SetEntryValue("errorsToPaper", 0.ToString());
                }
                section.SetEntryValue("readCardsLogBackupFolder", this.textBoxCardLogBackupFolder.Text);
                // Penalty cards are saved as auto-accepted only when automatic acceptance is also
                // on, so the pair can't be stored as penalty on with auto off.
                if (this.checkBoxAutoCardRead.Checked && this.checkBoxAcceptAutomaticallyPenaltyCards.Checked)
                {
                    section.SetEntryValue("autoAcceptPenalty", 1.ToString());
                }
                else
                {
                    section.SetEntryValue("autoAcceptPenalty", 0.ToString());
                }
                // beeperSounds is 1 for the default sounds and 0 for custom files; both paths are
                // saved either way.
                int sounds = 1;
                if (this.radioButtonSoundFinishclientCustom.Checked)
                {
                    sounds = 0;
                }
                section.SetEntryValue("beeperSounds", sounds.ToString());
                string s1 = this.textBoxSoundsFinishclientSuccess.Text;
                section.SetEntryValue("successWav", s1);
                s1 = this.textBoxSoundsFinishclientFailure.Text;
                section.SetEntryValue("failureWav", s1);
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves online settings
        /// </summary>
        private void SaveOnlineSettings()
        {
            if (!this.onlineChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("online");
                // First deletes the existing numbered pairs up to the first gap, then writes the
                // current list from index 0. This way a list that shrank does not leave its old
                // tail entries behind.
                for (int j = 0; j < 1000; j++)
                {
                    // Both entries of a pair are removed before the break, so a pair with only one
                    // value is cleaned up too.
                    bool brk = false;
                    string s1 = section.GetEntryValue("device" + j.ToString());
                    if (s1 == "")
                    {
                        brk = true;
                    }
                    else
                    {
                        section.RemoveEntry("device" + j.ToString());
                    }
                    string s2 = section.GetEntryValue("com" + j.ToString());
                    if (s2 == "")
                    {
                        brk = true;
                    }
                    else
                    {
                        section.RemoveEntry("com" + j.ToString());
                    }
                    if (brk)
                    {
                        break;
                    }
                }
                for (int i = 0; i < this.listBoxOnlineDevices.Items.Count; i++)
                {
                    string t = this.listBoxOnlineDevices.Items[i].ToString();
                    // Splits at the last space, so device texts containing spaces still parse. For
                    // example, "<FINISH text> COM3" gives the device part, which is compared to
                    // the localized finish text for code 1 and otherwise gets code 2, and " COM3",
                    // whose Substring(4) yields "3".
                    int ind = t.LastIndexOf(" ");
                    string tt = t.Substring(0, ind);
                    if (tt == this.GetString("FINISH.Text"))
                    {
                        section.SetEntryValue("device" + i.ToString(), 1.ToString());
                    }
                    else
                    {
                        section.SetEntryValue("device" + i.ToString(), 2.ToString());
                    }
                    string s2 = t.Substring(ind);
                    string s3 = s2.Substring(4);
                    section.SetEntryValue("com" + i.ToString(), s3);
                }
                string readTimeOnly = "0";
                // Only card-number-only mode stores "1"; the whole-card mode stores "0".
                if (this.radioButtonOnlineReadOnlyCardNumber.Checked)
                {
                    readTimeOnly = "1";
                }
                section.SetEntryValue("readTimeOnly", readTimeOnly);
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves receipt printer settings
        /// </summary>
        private void SaveReceiptPrinterSettings()
        {
            // Gated on cardReaderChanged, the flag that the receipt printer controls set.
            if (!this.cardReaderChanged)
            {
                return;
            }
            try
            {
                ObriRio.SettingsHandler.Settings settings = GetSettings();
                Section section = settings.GetSection("receipt_printer");
                // Decimal values are stored with ToString, so the format follows the current
                // culture, as Convert.ToDecimal does when loading.
                section.SetEntryValue("row_height", this.numericUpDownRowHeight.Value.ToString());
                if (this.checkBoxReceiptPrinterWakeup.Checked)
                {
                    section.SetEntryValue("wakeup", "1");
                }
                else
                {
                    section.SetEntryValue("wakeup", "0");
                }
                section.SetEntryValue("wakeup_time", this.numericUpDownReceiptPrinterWakeup.Value.ToString());
            }
            catch (Exception exp)
            {
                ErrorHandler.ReportError(117, exp);
            }
        }

        /// <summary>
        /// Saves settings
        /// </summary>
        private void SaveSettings()
        {
            // Sections are saved one after another, each with its own Settings object from
            // GetSettings. Each section catches its own exceptions and reports error 116 (colors)
            // or 117 (the others).
            this.SaveColorSettings();
            this.SaveCardReaderSettings();
            this.SaveSplitTimesSettings();
            this.Save250ReaderSettings();
            this.SaveRepairSettings();
            this.SaveOnlineSettings();
            this.SaveOutsidersSettings();
            this.SaveGeneralSettings();
            this.SaveReceiptPrinterSettings();
        }

        /// <summary>
        /// Checked changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void checkBoxDontReadTime_CheckedChanged(object sender, System.EventArgs e)
        {
            // Ignored during loading, so only user edits mark the card reader section.
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        private void comboBoxCom2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            // Any change of the card reader port counts; the value itself is read again on save.
            this.comChanged = true;
        }

        /// <summary>
        /// COM-port combo box selection changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void ComboBoxComSelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void RadioButtonAlwaysCheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void RadioButtonNeverCheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void RadioButtonNotWithOkCheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void checkBoxAutoCardRead_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            // Turning automatic acceptance off also clears and disables the penalty option;
            // turning it on only re-enables it and leaves it unchecked.
            if (this.checkBoxAutoCardRead.Checked)
            {
                this.checkBoxAcceptAutomaticallyPenaltyCards.Enabled = true;
            }
            else
            {
                this.checkBoxAcceptAutomaticallyPenaltyCards.Checked = false;
                this.checkBoxAcceptAutomaticallyPenaltyCards.Enabled = false;
            }
            this.cardReaderChanged = true;
        }

        private void checkBoxAcceptAutomaticallyPenaltyCards_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void checkBoxCardReaderSplitErrorsToPaper_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Text changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void textBoxCardLogBackupFolder_TextChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Checked change event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void checkBoxPrintErrorsToPaper_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            // Toggles instead of setting, so checking and then unchecking again leaves the section
            // unsaved and the stored value unchanged.
            this.splitTimesChanged = !this.splitTimesChanged;
        }

        private void checkBoxIncludeOutsidersInResults_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.outsidersChanged = true;
        }

        private void textBoxOutsidersText_TextChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.outsidersChanged = true;
        }

        private void radioButtonEmit_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            // A change of reader type counts as a COM change, because port, type and baud rate are
            // saved together.
            this.comChanged = true;
        }

        private void radioButtonSportIdent_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.comChanged = true;
            // The baud-rate box follows this radio button. The event fires on both checking and
            // unchecking, so switching to another reader disables the box.
            this.comboBoxSportIdentBaudRate.Enabled = this.radioButtonSportIdent.Checked;
        }

        private void radioButtonEmiTag_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            this.comChanged = true;
        }

        /// <summary>
        /// Shown event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void SettingsFormShown(object sender, System.EventArgs e)
        {
            // Loading happens when the form is first shown, not in the constructor, with a wait
            // cursor while the settings file is read.
            this.Cursor = Cursors.WaitCursor;
            this.LoadSettings();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows tab pages
        /// </summary>
        /// <param name="tabsToShow">Bits for tabs to be shown</param>
        private void ShowTabs(int tabsToShow)
        {
            // All pages are removed and the general page is always added first; other pages follow
            // by bit: 1 adds finish client and receipt printer, 2 repair, 32 split times, 128
            // online. For example, 33 = 1 + 32 gives general, finish client, receipt printer and
            // split times; other bits have no effect here.
            this.tabControlSettings.TabPages.Clear();
            this.tabControlSettings.TabPages.Add(this.tabPageGeneral);
            if ((tabsToShow & 1) > 0)
            {
                this.tabControlSettings.TabPages.Add(this.tabPageFinishClient);
                this.tabControlSettings.TabPages.Add(this.tabPageReceiptPrinter);
            }
            if ((tabsToShow & 2) > 0)
            {
                this.tabControlSettings.TabPages.Add(this.tabPageRepair);
            }
            if ((tabsToShow & 32) > 0)
            {
                this.tabControlSettings.TabPages.Add(this.tabPageSplitTimes);
            }
            if ((tabsToShow & 128) > 0)
            {
                this.tabControlSettings.TabPages.Add(this.tabPageOnline);
            }
        }

        /// <summary>
        /// Gets settings
        /// </summary>
        /// <returns>Settings</returns>
        public static ObriRio.SettingsHandler.Settings GetSettings()
        {
            // Builds a new Settings object for RaceClient.exe.xml in the startup folder on each
            // call, so every load and save method works on its own instance.
            return new ObriRio.SettingsHandler.Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
        }

        /// <summary>
        /// Shows receipt wake up time
        /// </summary>
        private void ShowReceiptWakeUpTime()
        {
            // The wake-up time and its label are visible only while wake-up is checked.
            bool b = this.checkBoxReceiptPrinterWakeup.Checked;
            this.numericUpDownReceiptPrinterWakeup.Visible = b;
            this.labelReceiptPrinterWakeup.Visible = b;
        }

        private void ShowSoundElements()
        {
            // The path fields, their labels and the browse and restore buttons are usable only
            // while custom sounds are selected.
            bool b = this.radioButtonSoundFinishclientCustom.Checked;
            this.textBoxSoundsFinishclientFailure.Enabled = b;
            this.textBoxSoundsFinishclientSuccess.Enabled = b;
            this.labelSoundsFinishclientFailure.Enabled = b;
            this.labelSoundsFinishclientSuccess.Enabled = b;
            this.buttonSoundsFinishclientFailureBrowse.Enabled = b;
            this.buttonSoundsFinishclientSuccessBrowse.Enabled = b;
            this.buttonRestoreSounds.Enabled = b;
        }

        private string GetDefaultSuccessSound()
        {
            string s = Application.StartupPath;
            // A backslash is added only when the startup path lacks one, so the file name is
            // joined with exactly one separator.
            if (!s.EndsWith("\\"))
            {
                s = s + "\\";
            }
            s = s + "Success.wav";
            return s;
        }

        /// <summary>
        /// Default receipt font as a FontConverter string: 8-point Courier New, the font the
        /// receipt printer engine uses when none is given.
        /// </summary>
        public static string GetDefaultReceiptFont()
        {
            return new FontConverter().ConvertToString(new Font("Courier New", 8));
        }

        private string GetDefaultFailureSound()
        {
            // Same path joining as GetDefaultSuccessSound, for Failure.wav.
            string s = Application.StartupPath;
            if (!s.EndsWith("\\"))
            {
                s = s + "\\";
            }
            s = s + "Failure.wav";
            return s;
        }

        private string BrowseSound()
        {
            // Returns an empty string when the dialog is cancelled, so the browse handlers then
            // clear the path field.
            string s = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "WAV (*.wav)|*.wav";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                s = dlg.FileName;               
            }
            return s;
        }

        private void radioButtonSoundsFinishclientUseDefault_CheckedChanged(object sender, System.EventArgs e)
        {
            // Does not check loading, so the sound controls are enabled or disabled to match the
            // loaded choice; the card reader flag is also set at that time.
            this.ShowSoundElements();
            this.cardReaderChanged = true;
        }

        private void radioButtonSoundFinishclientCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons fire on a switch, so ShowSoundElements runs twice with the same
            // result.
            this.ShowSoundElements();
            this.cardReaderChanged = true;
        }

        private void buttonSoundsFinishclientSuccessBrowse_Click(object sender, System.EventArgs e)
        {
            // Marks the section changed even when the dialog is cancelled and the field is
            // cleared.
            this.textBoxSoundsFinishclientSuccess.Text = this.BrowseSound();
            this.cardReaderChanged = true;
        }

        private void buttonSoundsFinishclientFailureBrowse_Click(object sender, System.EventArgs e)
        {
            this.textBoxSoundsFinishclientFailure.Text = this.BrowseSound();
            this.cardReaderChanged = true;
        }

        private void buttonRestoreSounds_Click(object sender, System.EventArgs e)
        {
            // Resets both paths to the files in the startup folder; the default or custom choice
            // is left as it is.
            this.textBoxSoundsFinishclientFailure.Text = this.GetDefaultFailureSound();
            this.textBoxSoundsFinishclientSuccess.Text = this.GetDefaultSuccessSound();
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Clicked check in test button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void buttonShortTestPrint_Click(object sender, EventArgs e)
        {
            // Use smaller font (8) than normal (default) 10
            ReceiptTestPrinter printer = new ReceiptTestPrinter((Single)this.numericUpDownRowHeight.Value, 8, this.checkBoxReceiptPrinterWakeup.Checked, this.languageCode);
            // Uses the current control values, not the saved ones, so a row height or wake-up
            // setting can be tried before OK.
            printer.PrintOK(Application.StartupPath);
        }

        /// <summary>
        /// Clicked 'test clear' button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void buttonLongTestPrint_Click(object sender, EventArgs e)
        {
            // Use smaller font (8) than normal (default) 10
            ReceiptTestPrinter printer = new ReceiptTestPrinter((Single)this.numericUpDownRowHeight.Value, 8, this.checkBoxReceiptPrinterWakeup.Checked, this.languageCode);
            // Same unsaved values as the short test, printing the long variant instead.
            printer.PrintLongMissingAndExtra(Application.StartupPath);
        }

        /// <summary>
        /// Receipt printer row height changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void numericUpDownRowHeight_ValueChanged(object sender, EventArgs e)
        {
            // Receipt printer edits share the card reader flag, which also gates
            // SaveReceiptPrinterSettings.
            this.cardReaderChanged = true;
        }

        /// <summary>
        /// Receipt printer wake up check box event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event parameters</param>
        private void checkBoxReceiptPrinterWakeup_CheckedChanged(object sender, EventArgs e)
        {
            this.cardReaderChanged = true;
            // Marks the section and shows or hides the wake-up time to match the box.
            this.ShowReceiptWakeUpTime();
        }

        private void comboBoxOnlineCom_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Set by the header check box and header text handlers; SaveGeneralSettings writes nothing
        /// while it is false.
        /// </summary>
        public bool GeneralChanged { get; private set; }

        /// <summary>
        /// Read-only views of the dirty flags, so the caller can see after the dialog closes which
        /// sections were edited.
        /// </summary>
        public bool OnlineChanged
        {
            get { return this.onlineChanged; }
        }

        public bool ColorChanged
        {
            get { return this.colorChanged; }
        }

        public bool CardReaderChanged
        {
            get { return this.cardReaderChanged; }
        }

        public bool SplitTimesChanged
        {
            get { return this.splitTimesChanged; }
        }

        public bool ComChanged
        {
            get { return this.comChanged; }
        }

        public bool OutsidersChanged
        {
            get { return this.outsidersChanged; }
        }

        /// <summary>
        /// Set by the read-cards check box handler; SaveRepairSettings writes nothing while it is
        /// false.
        /// </summary>
        public bool RepairChanged { get; private set; }

        private void checkBoxOwnHeader_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the flag on every change of the box, including the one made by
            // LoadGeneralSettings.
            this.GeneralChanged = true;
        }

        private void textBoxHeader_TextChanged(object sender, EventArgs e)
        {
            this.GeneralChanged = true;
        }

        private void checkBoxReadCards_CheckedChanged(object sender, EventArgs e)
        {
            this.RepairChanged = true;
        }

        private void numericUpDownReceiptPrinterWakeup_ValueChanged(object sender, EventArgs e)
        {
            // Wake-up time edits share the card reader flag as well.
            this.cardReaderChanged = true;
        }

        private void radioButtonOnlineReadWholeCardContent_CheckedChanged(object sender, EventArgs e)
        {
            this.onlineChanged = true;
            // The two online read-mode buttons form one group, so this fires whenever the mode
            // switches; the limitations text is shown only for card-number-only mode.
            this.textBoxOnlineLimitations.Visible = this.radioButtonOnlineReadOnlyCardNumber.Checked;
        }

        private void radioButtonOnlineReadOnlyCardNumber_CheckedChanged(object sender, EventArgs e)
        {
            // Only marks the section; visibility is handled by the whole-card handler, which fires
            // on the same switch.
            this.onlineChanged = true;
        }

        private void comboBoxSportIdentBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                return;
            }
            // A rate change counts as a COM change and is saved by Save250ReaderSettings.
            this.comChanged = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call, when disposing
            // is true.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies the localized layout from the form's resources and wires
        /// the handlers. All six tab pages are added here, and ShowTabs later replaces that set.
        /// Shown is hooked to SettingsFormShown, which starts loading.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsForm));
            this.tabControlSettings = new TabControl();
            this.tabPageGeneral = new TabPage();
            this.textBoxHeader = new TextBox();
            this.checkBoxOwnHeader = new CheckBox();
            this.textBoxOutsidersText = new TextBox();
            this.checkBoxIncludeOutsidersInResults = new CheckBox();
            this.groupBoxCom = new GroupBox();
            this.comboBoxSportIdentBaudRate = new ComboBox();
            this.radioButtonEmiTag = new RadioButton();
            this.radioButtonSportIdent = new RadioButton();
            this.radioButtonEmit = new RadioButton();
            this.comboBoxCom2 = new ComboBox();
            this.buttonRestoreColors = new Button();
            this.groupBoxBackColor = new GroupBox();
            this.buttonBackColor = new Button();
            this.groupBoxTextColor = new GroupBox();
            this.buttonTextColor = new Button();
            this.tabPageFinishClient = new TabPage();
            this.checkBoxAcceptAutomaticallyPenaltyCards = new CheckBox();
            this.groupBoxSoundsFinishclient = new GroupBox();
            this.buttonRestoreSounds = new Button();
            this.buttonSoundsFinishclientFailureBrowse = new Button();
            this.textBoxSoundsFinishclientFailure = new TextBox();
            this.labelSoundsFinishclientFailure = new Label();
            this.buttonSoundsFinishclientSuccessBrowse = new Button();
            this.textBoxSoundsFinishclientSuccess = new TextBox();
            this.labelSoundsFinishclientSuccess = new Label();
            this.radioButtonSoundFinishclientCustom = new RadioButton();
            this.radioButtonSoundsFinishclientUseDefault = new RadioButton();
            this.checkBoxDontReadTime = new CheckBox();
            this.labelCardLogBackupFolder = new Label();
            this.buttonCardBackupFolderBrowse = new Button();
            this.textBoxCardLogBackupFolder = new TextBox();
            this.checkBoxCardReaderSplitErrorsToPaper = new CheckBox();
            this.checkBoxAutoCardRead = new CheckBox();
            this.groupBoxQuery = new GroupBox();
            this.radioButtonNotWithOk = new RadioButton();
            this.radioButtonNever = new RadioButton();
            this.radioButtonAlways = new RadioButton();
            this.tabPageReceiptPrinter = new TabPage();
            this.labelReceiptPrinterWakeup = new Label();
            this.numericUpDownReceiptPrinterWakeup = new NumericUpDown();
            this.buttonLongTestPrint = new Button();
            this.buttonShortTestPrint = new Button();
            this.checkBoxReceiptPrinterWakeup = new CheckBox();
            this.labelReceiptPrinterRowHeight = new Label();
            this.numericUpDownRowHeight = new NumericUpDown();
            this.tabPageRepair = new TabPage();
            this.checkBoxReadCards = new CheckBox();
            this.tabPageSplitTimes = new TabPage();
            this.checkBoxPrintErrorsToPaper = new CheckBox();
            this.tabPageOnline = new TabPage();
            this.radioButtonOnlineReadWholeCardContent = new RadioButton();
            this.radioButtonOnlineReadOnlyCardNumber = new RadioButton();
            this.groupBoxOnlineDevices = new GroupBox();
            this.buttonButtonRemoveOnlineDevice = new Button();
            this.listBoxOnlineDevices = new ListBox();
            this.groupBoxDeviceAndCom = new GroupBox();
            this.buttonAddDevice = new Button();
            this.comboBoxOnlineCom = new ComboBox();
            this.comboBoxOnlineDevice = new ComboBox();
            this.colorDialog = new ColorDialog();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.comboBoxCom = new ComboBox();
            this.groupBoxOnlineEmitSettings = new GroupBox();
            this.textBoxOnlineLimitations = new TextBox();
            this.tabControlSettings.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxCom.SuspendLayout();
            this.groupBoxBackColor.SuspendLayout();
            this.groupBoxTextColor.SuspendLayout();
            this.tabPageFinishClient.SuspendLayout();
            this.groupBoxSoundsFinishclient.SuspendLayout();
            this.groupBoxQuery.SuspendLayout();
            this.tabPageReceiptPrinter.SuspendLayout();
            ((ISupportInitialize)this.numericUpDownReceiptPrinterWakeup).BeginInit();
            ((ISupportInitialize)this.numericUpDownRowHeight).BeginInit();
            this.tabPageRepair.SuspendLayout();
            this.tabPageSplitTimes.SuspendLayout();
            this.tabPageOnline.SuspendLayout();
            this.groupBoxOnlineDevices.SuspendLayout();
            this.groupBoxDeviceAndCom.SuspendLayout();
            this.groupBoxOnlineEmitSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlSettings
            // 
            this.tabControlSettings.Controls.Add(this.tabPageGeneral);
            this.tabControlSettings.Controls.Add(this.tabPageFinishClient);
            this.tabControlSettings.Controls.Add(this.tabPageReceiptPrinter);
            this.tabControlSettings.Controls.Add(this.tabPageRepair);
            this.tabControlSettings.Controls.Add(this.tabPageSplitTimes);
            this.tabControlSettings.Controls.Add(this.tabPageOnline);
            resources.ApplyResources(this.tabControlSettings, "tabControlSettings");
            this.tabControlSettings.Name = "tabControlSettings";
            this.tabControlSettings.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.BackColor = SystemColors.Control;
            this.tabPageGeneral.Controls.Add(this.textBoxHeader);
            this.tabPageGeneral.Controls.Add(this.checkBoxOwnHeader);
            this.tabPageGeneral.Controls.Add(this.textBoxOutsidersText);
            this.tabPageGeneral.Controls.Add(this.checkBoxIncludeOutsidersInResults);
            this.tabPageGeneral.Controls.Add(this.groupBoxCom);
            this.tabPageGeneral.Controls.Add(this.buttonRestoreColors);
            this.tabPageGeneral.Controls.Add(this.groupBoxBackColor);
            this.tabPageGeneral.Controls.Add(this.groupBoxTextColor);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            // 
            // textBoxHeader
            // 
            resources.ApplyResources(this.textBoxHeader, "textBoxHeader");
            this.textBoxHeader.Name = "textBoxHeader";
            this.textBoxHeader.TextChanged += new EventHandler(this.textBoxHeader_TextChanged);
            // 
            // checkBoxOwnHeader
            // 
            resources.ApplyResources(this.checkBoxOwnHeader, "checkBoxOwnHeader");
            this.checkBoxOwnHeader.Name = "checkBoxOwnHeader";
            this.checkBoxOwnHeader.UseVisualStyleBackColor = true;
            this.checkBoxOwnHeader.CheckedChanged += new EventHandler(this.checkBoxOwnHeader_CheckedChanged);
            // 
            // textBoxOutsidersText
            // 
            resources.ApplyResources(this.textBoxOutsidersText, "textBoxOutsidersText");
            this.textBoxOutsidersText.Name = "textBoxOutsidersText";
            this.textBoxOutsidersText.TextChanged += new EventHandler(this.textBoxOutsidersText_TextChanged);
            // 
            // checkBoxIncludeOutsidersInResults
            // 
            resources.ApplyResources(this.checkBoxIncludeOutsidersInResults, "checkBoxIncludeOutsidersInResults");
            this.checkBoxIncludeOutsidersInResults.Name = "checkBoxIncludeOutsidersInResults";
            this.checkBoxIncludeOutsidersInResults.UseVisualStyleBackColor = true;
            this.checkBoxIncludeOutsidersInResults.CheckedChanged += new EventHandler(this.checkBoxIncludeOutsidersInResults_CheckedChanged);
            // 
            // groupBoxCom
            // 
            this.groupBoxCom.Controls.Add(this.comboBoxSportIdentBaudRate);
            this.groupBoxCom.Controls.Add(this.radioButtonEmiTag);
            this.groupBoxCom.Controls.Add(this.radioButtonSportIdent);
            this.groupBoxCom.Controls.Add(this.radioButtonEmit);
            this.groupBoxCom.Controls.Add(this.comboBoxCom2);
            resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
            this.groupBoxCom.Name = "groupBoxCom";
            this.groupBoxCom.TabStop = false;
            // 
            // comboBoxSportIdentBaudRate
            // 
            this.comboBoxSportIdentBaudRate.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSportIdentBaudRate, "comboBoxSportIdentBaudRate");
            this.comboBoxSportIdentBaudRate.FormattingEnabled = true;
            this.comboBoxSportIdentBaudRate.Name = "comboBoxSportIdentBaudRate";
            this.comboBoxSportIdentBaudRate.SelectedIndexChanged += new EventHandler(this.comboBoxSportIdentBaudRate_SelectedIndexChanged);
            // 
            // radioButtonEmiTag
            // 
            resources.ApplyResources(this.radioButtonEmiTag, "radioButtonEmiTag");
            this.radioButtonEmiTag.Name = "radioButtonEmiTag";
            this.radioButtonEmiTag.TabStop = true;
            this.radioButtonEmiTag.UseVisualStyleBackColor = true;
            this.radioButtonEmiTag.CheckedChanged += new EventHandler(this.radioButtonEmiTag_CheckedChanged);
            // 
            // radioButtonSportIdent
            // 
            resources.ApplyResources(this.radioButtonSportIdent, "radioButtonSportIdent");
            this.radioButtonSportIdent.Name = "radioButtonSportIdent";
            this.radioButtonSportIdent.TabStop = true;
            this.radioButtonSportIdent.UseVisualStyleBackColor = true;
            this.radioButtonSportIdent.CheckedChanged += new EventHandler(this.radioButtonSportIdent_CheckedChanged);
            // 
            // radioButtonEmit
            // 
            resources.ApplyResources(this.radioButtonEmit, "radioButtonEmit");
            this.radioButtonEmit.Name = "radioButtonEmit";
            this.radioButtonEmit.TabStop = true;
            this.radioButtonEmit.UseVisualStyleBackColor = true;
            this.radioButtonEmit.CheckedChanged += new EventHandler(this.radioButtonEmit_CheckedChanged);
            // 
            // comboBoxCom2
            // 
            this.comboBoxCom2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCom2.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCom2, "comboBoxCom2");
            this.comboBoxCom2.Name = "comboBoxCom2";
            this.comboBoxCom2.SelectedIndexChanged += new EventHandler(this.comboBoxCom2_SelectedIndexChanged);
            // 
            // buttonRestoreColors
            // 
            resources.ApplyResources(this.buttonRestoreColors, "buttonRestoreColors");
            this.buttonRestoreColors.Name = "buttonRestoreColors";
            this.buttonRestoreColors.UseVisualStyleBackColor = true;
            this.buttonRestoreColors.Click += new EventHandler(this.ButtonRestoreColorsClick);
            // 
            // groupBoxBackColor
            // 
            this.groupBoxBackColor.Controls.Add(this.buttonBackColor);
            resources.ApplyResources(this.groupBoxBackColor, "groupBoxBackColor");
            this.groupBoxBackColor.Name = "groupBoxBackColor";
            this.groupBoxBackColor.TabStop = false;
            // 
            // buttonBackColor
            // 
            this.buttonBackColor.BackColor = SystemColors.Control;
            resources.ApplyResources(this.buttonBackColor, "buttonBackColor");
            this.buttonBackColor.Name = "buttonBackColor";
            this.buttonBackColor.UseVisualStyleBackColor = false;
            this.buttonBackColor.Click += new EventHandler(this.ButtonBackColorClick);
            // 
            // groupBoxTextColor
            // 
            this.groupBoxTextColor.Controls.Add(this.buttonTextColor);
            resources.ApplyResources(this.groupBoxTextColor, "groupBoxTextColor");
            this.groupBoxTextColor.Name = "groupBoxTextColor";
            this.groupBoxTextColor.TabStop = false;
            // 
            // buttonTextColor
            // 
            this.buttonTextColor.BackColor = Color.Black;
            resources.ApplyResources(this.buttonTextColor, "buttonTextColor");
            this.buttonTextColor.Name = "buttonTextColor";
            this.buttonTextColor.UseVisualStyleBackColor = false;
            this.buttonTextColor.Click += new EventHandler(this.ButtonTextColorClick);
            // 
            // tabPageFinishClient
            // 
            this.tabPageFinishClient.BackColor = SystemColors.Control;
            this.tabPageFinishClient.Controls.Add(this.checkBoxAcceptAutomaticallyPenaltyCards);
            this.tabPageFinishClient.Controls.Add(this.groupBoxSoundsFinishclient);
            this.tabPageFinishClient.Controls.Add(this.checkBoxDontReadTime);
            this.tabPageFinishClient.Controls.Add(this.labelCardLogBackupFolder);
            this.tabPageFinishClient.Controls.Add(this.buttonCardBackupFolderBrowse);
            this.tabPageFinishClient.Controls.Add(this.textBoxCardLogBackupFolder);
            this.tabPageFinishClient.Controls.Add(this.checkBoxCardReaderSplitErrorsToPaper);
            this.tabPageFinishClient.Controls.Add(this.checkBoxAutoCardRead);
            this.tabPageFinishClient.Controls.Add(this.groupBoxQuery);
            resources.ApplyResources(this.tabPageFinishClient, "tabPageFinishClient");
            this.tabPageFinishClient.Name = "tabPageFinishClient";
            // 
            // checkBoxAcceptAutomaticallyPenaltyCards
            // 
            resources.ApplyResources(this.checkBoxAcceptAutomaticallyPenaltyCards, "checkBoxAcceptAutomaticallyPenaltyCards");
            this.checkBoxAcceptAutomaticallyPenaltyCards.Name = "checkBoxAcceptAutomaticallyPenaltyCards";
            this.checkBoxAcceptAutomaticallyPenaltyCards.UseVisualStyleBackColor = true;
            this.checkBoxAcceptAutomaticallyPenaltyCards.CheckedChanged += new EventHandler(this.checkBoxAcceptAutomaticallyPenaltyCards_CheckedChanged);
            // 
            // groupBoxSoundsFinishclient
            // 
            this.groupBoxSoundsFinishclient.Controls.Add(this.buttonRestoreSounds);
            this.groupBoxSoundsFinishclient.Controls.Add(this.buttonSoundsFinishclientFailureBrowse);
            this.groupBoxSoundsFinishclient.Controls.Add(this.textBoxSoundsFinishclientFailure);
            this.groupBoxSoundsFinishclient.Controls.Add(this.labelSoundsFinishclientFailure);
            this.groupBoxSoundsFinishclient.Controls.Add(this.buttonSoundsFinishclientSuccessBrowse);
            this.groupBoxSoundsFinishclient.Controls.Add(this.textBoxSoundsFinishclientSuccess);
            this.groupBoxSoundsFinishclient.Controls.Add(this.labelSoundsFinishclientSuccess);
            this.groupBoxSoundsFinishclient.Controls.Add(this.radioButtonSoundFinishclientCustom);
            this.groupBoxSoundsFinishclient.Controls.Add(this.radioButtonSoundsFinishclientUseDefault);
            resources.ApplyResources(this.groupBoxSoundsFinishclient, "groupBoxSoundsFinishclient");
            this.groupBoxSoundsFinishclient.Name = "groupBoxSoundsFinishclient";
            this.groupBoxSoundsFinishclient.TabStop = false;
            // 
            // buttonRestoreSounds
            // 
            resources.ApplyResources(this.buttonRestoreSounds, "buttonRestoreSounds");
            this.buttonRestoreSounds.Name = "buttonRestoreSounds";
            this.buttonRestoreSounds.UseVisualStyleBackColor = true;
            this.buttonRestoreSounds.Click += new EventHandler(this.buttonRestoreSounds_Click);
            // 
            // buttonSoundsFinishclientFailureBrowse
            // 
            resources.ApplyResources(this.buttonSoundsFinishclientFailureBrowse, "buttonSoundsFinishclientFailureBrowse");
            this.buttonSoundsFinishclientFailureBrowse.Name = "buttonSoundsFinishclientFailureBrowse";
            this.buttonSoundsFinishclientFailureBrowse.UseVisualStyleBackColor = true;
            this.buttonSoundsFinishclientFailureBrowse.Click += new EventHandler(this.buttonSoundsFinishclientFailureBrowse_Click);
            // 
            // textBoxSoundsFinishclientFailure
            // 
            resources.ApplyResources(this.textBoxSoundsFinishclientFailure, "textBoxSoundsFinishclientFailure");
            this.textBoxSoundsFinishclientFailure.Name = "textBoxSoundsFinishclientFailure";
            this.textBoxSoundsFinishclientFailure.ReadOnly = true;
            // 
            // labelSoundsFinishclientFailure
            // 
            resources.ApplyResources(this.labelSoundsFinishclientFailure, "labelSoundsFinishclientFailure");
            this.labelSoundsFinishclientFailure.Name = "labelSoundsFinishclientFailure";
            // 
            // buttonSoundsFinishclientSuccessBrowse
            // 
            resources.ApplyResources(this.buttonSoundsFinishclientSuccessBrowse, "buttonSoundsFinishclientSuccessBrowse");
            this.buttonSoundsFinishclientSuccessBrowse.Name = "buttonSoundsFinishclientSuccessBrowse";
            this.buttonSoundsFinishclientSuccessBrowse.UseVisualStyleBackColor = true;
            this.buttonSoundsFinishclientSuccessBrowse.Click += new EventHandler(this.buttonSoundsFinishclientSuccessBrowse_Click);
            // 
            // textBoxSoundsFinishclientSuccess
            // 
            resources.ApplyResources(this.textBoxSoundsFinishclientSuccess, "textBoxSoundsFinishclientSuccess");
            this.textBoxSoundsFinishclientSuccess.Name = "textBoxSoundsFinishclientSuccess";
            this.textBoxSoundsFinishclientSuccess.ReadOnly = true;
            // 
            // labelSoundsFinishclientSuccess
            // 
            resources.ApplyResources(this.labelSoundsFinishclientSuccess, "labelSoundsFinishclientSuccess");
            this.labelSoundsFinishclientSuccess.Name = "labelSoundsFinishclientSuccess";
            // 
            // radioButtonSoundFinishclientCustom
            // 
            resources.ApplyResources(this.radioButtonSoundFinishclientCustom, "radioButtonSoundFinishclientCustom");
            this.radioButtonSoundFinishclientCustom.Name = "radioButtonSoundFinishclientCustom";
            this.radioButtonSoundFinishclientCustom.TabStop = true;
            this.radioButtonSoundFinishclientCustom.UseVisualStyleBackColor = true;
            this.radioButtonSoundFinishclientCustom.CheckedChanged += new EventHandler(this.radioButtonSoundFinishclientCustom_CheckedChanged);
            // 
            // radioButtonSoundsFinishclientUseDefault
            // 
            resources.ApplyResources(this.radioButtonSoundsFinishclientUseDefault, "radioButtonSoundsFinishclientUseDefault");
            this.radioButtonSoundsFinishclientUseDefault.Name = "radioButtonSoundsFinishclientUseDefault";
            this.radioButtonSoundsFinishclientUseDefault.TabStop = true;
            this.radioButtonSoundsFinishclientUseDefault.UseVisualStyleBackColor = true;
            this.radioButtonSoundsFinishclientUseDefault.CheckedChanged += new EventHandler(this.radioButtonSoundsFinishclientUseDefault_CheckedChanged);
            // 
            // checkBoxDontReadTime
            // 
            resources.ApplyResources(this.checkBoxDontReadTime, "checkBoxDontReadTime");
            this.checkBoxDontReadTime.Name = "checkBoxDontReadTime";
            this.checkBoxDontReadTime.UseVisualStyleBackColor = true;
            this.checkBoxDontReadTime.CheckedChanged += new EventHandler(this.checkBoxDontReadTime_CheckedChanged);
            // 
            // labelCardLogBackupFolder
            // 
            resources.ApplyResources(this.labelCardLogBackupFolder, "labelCardLogBackupFolder");
            this.labelCardLogBackupFolder.Name = "labelCardLogBackupFolder";
            // 
            // buttonCardBackupFolderBrowse
            // 
            resources.ApplyResources(this.buttonCardBackupFolderBrowse, "buttonCardBackupFolderBrowse");
            this.buttonCardBackupFolderBrowse.Name = "buttonCardBackupFolderBrowse";
            this.buttonCardBackupFolderBrowse.UseVisualStyleBackColor = true;
            this.buttonCardBackupFolderBrowse.Click += new EventHandler(this.buttonCardBackupFolderBrowse_Click);
            // 
            // textBoxCardLogBackupFolder
            // 
            resources.ApplyResources(this.textBoxCardLogBackupFolder, "textBoxCardLogBackupFolder");
            this.textBoxCardLogBackupFolder.Name = "textBoxCardLogBackupFolder";
            this.textBoxCardLogBackupFolder.TextChanged += new EventHandler(this.textBoxCardLogBackupFolder_TextChanged);
            // 
            // checkBoxCardReaderSplitErrorsToPaper
            // 
            resources.ApplyResources(this.checkBoxCardReaderSplitErrorsToPaper, "checkBoxCardReaderSplitErrorsToPaper");
            this.checkBoxCardReaderSplitErrorsToPaper.Name = "checkBoxCardReaderSplitErrorsToPaper";
            this.checkBoxCardReaderSplitErrorsToPaper.UseVisualStyleBackColor = true;
            this.checkBoxCardReaderSplitErrorsToPaper.CheckedChanged += new EventHandler(this.checkBoxCardReaderSplitErrorsToPaper_CheckedChanged);
            // 
            // checkBoxAutoCardRead
            // 
            resources.ApplyResources(this.checkBoxAutoCardRead, "checkBoxAutoCardRead");
            this.checkBoxAutoCardRead.Name = "checkBoxAutoCardRead";
            this.checkBoxAutoCardRead.UseVisualStyleBackColor = true;
            this.checkBoxAutoCardRead.CheckedChanged += new EventHandler(this.checkBoxAutoCardRead_CheckedChanged);
            // 
            // groupBoxQuery
            // 
            this.groupBoxQuery.Controls.Add(this.radioButtonNotWithOk);
            this.groupBoxQuery.Controls.Add(this.radioButtonNever);
            this.groupBoxQuery.Controls.Add(this.radioButtonAlways);
            resources.ApplyResources(this.groupBoxQuery, "groupBoxQuery");
            this.groupBoxQuery.Name = "groupBoxQuery";
            this.groupBoxQuery.TabStop = false;
            // 
            // radioButtonNotWithOk
            // 
            resources.ApplyResources(this.radioButtonNotWithOk, "radioButtonNotWithOk");
            this.radioButtonNotWithOk.Name = "radioButtonNotWithOk";
            this.radioButtonNotWithOk.UseVisualStyleBackColor = true;
            this.radioButtonNotWithOk.CheckedChanged += new EventHandler(this.RadioButtonNotWithOkCheckedChanged);
            // 
            // radioButtonNever
            // 
            resources.ApplyResources(this.radioButtonNever, "radioButtonNever");
            this.radioButtonNever.Name = "radioButtonNever";
            this.radioButtonNever.UseVisualStyleBackColor = true;
            this.radioButtonNever.CheckedChanged += new EventHandler(this.RadioButtonNeverCheckedChanged);
            // 
            // radioButtonAlways
            // 
            this.radioButtonAlways.Checked = true;
            resources.ApplyResources(this.radioButtonAlways, "radioButtonAlways");
            this.radioButtonAlways.Name = "radioButtonAlways";
            this.radioButtonAlways.TabStop = true;
            this.radioButtonAlways.UseVisualStyleBackColor = true;
            this.radioButtonAlways.CheckedChanged += new EventHandler(this.RadioButtonAlwaysCheckedChanged);
            // 
            // tabPageReceiptPrinter
            // 
            this.tabPageReceiptPrinter.BackColor = SystemColors.Control;
            this.tabPageReceiptPrinter.Controls.Add(this.labelReceiptPrinterWakeup);
            this.tabPageReceiptPrinter.Controls.Add(this.numericUpDownReceiptPrinterWakeup);
            this.tabPageReceiptPrinter.Controls.Add(this.buttonLongTestPrint);
            this.tabPageReceiptPrinter.Controls.Add(this.buttonShortTestPrint);
            this.tabPageReceiptPrinter.Controls.Add(this.checkBoxReceiptPrinterWakeup);
            this.tabPageReceiptPrinter.Controls.Add(this.labelReceiptPrinterRowHeight);
            this.tabPageReceiptPrinter.Controls.Add(this.numericUpDownRowHeight);
            resources.ApplyResources(this.tabPageReceiptPrinter, "tabPageReceiptPrinter");
            this.tabPageReceiptPrinter.Name = "tabPageReceiptPrinter";
            // 
            // labelReceiptPrinterWakeup
            // 
            resources.ApplyResources(this.labelReceiptPrinterWakeup, "labelReceiptPrinterWakeup");
            this.labelReceiptPrinterWakeup.Name = "labelReceiptPrinterWakeup";
            // 
            // numericUpDownReceiptPrinterWakeup
            // 
            resources.ApplyResources(this.numericUpDownReceiptPrinterWakeup, "numericUpDownReceiptPrinterWakeup");
            this.numericUpDownReceiptPrinterWakeup.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDownReceiptPrinterWakeup.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownReceiptPrinterWakeup.Name = "numericUpDownReceiptPrinterWakeup";
            this.numericUpDownReceiptPrinterWakeup.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownReceiptPrinterWakeup.ValueChanged += new EventHandler(this.numericUpDownReceiptPrinterWakeup_ValueChanged);
            // 
            // buttonLongTestPrint
            // 
            resources.ApplyResources(this.buttonLongTestPrint, "buttonLongTestPrint");
            this.buttonLongTestPrint.Name = "buttonLongTestPrint";
            this.buttonLongTestPrint.UseVisualStyleBackColor = true;
            this.buttonLongTestPrint.Click += new EventHandler(this.buttonLongTestPrint_Click);
            // 
            // buttonShortTestPrint
            // 
            resources.ApplyResources(this.buttonShortTestPrint, "buttonShortTestPrint");
            this.buttonShortTestPrint.Name = "buttonShortTestPrint";
            this.buttonShortTestPrint.UseVisualStyleBackColor = true;
            this.buttonShortTestPrint.Click += new EventHandler(this.buttonShortTestPrint_Click);
            // 
            // checkBoxReceiptPrinterWakeup
            // 
            resources.ApplyResources(this.checkBoxReceiptPrinterWakeup, "checkBoxReceiptPrinterWakeup");
            this.checkBoxReceiptPrinterWakeup.Name = "checkBoxReceiptPrinterWakeup";
            this.checkBoxReceiptPrinterWakeup.UseVisualStyleBackColor = true;
            this.checkBoxReceiptPrinterWakeup.CheckedChanged += new EventHandler(this.checkBoxReceiptPrinterWakeup_CheckedChanged);
            // 
            // labelReceiptPrinterRowHeight
            // 
            resources.ApplyResources(this.labelReceiptPrinterRowHeight, "labelReceiptPrinterRowHeight");
            this.labelReceiptPrinterRowHeight.Name = "labelReceiptPrinterRowHeight";
            // 
            // numericUpDownRowHeight
            // 
            resources.ApplyResources(this.numericUpDownRowHeight, "numericUpDownRowHeight");
            this.numericUpDownRowHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownRowHeight.Name = "numericUpDownRowHeight";
            this.numericUpDownRowHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownRowHeight.ValueChanged += new EventHandler(this.numericUpDownRowHeight_ValueChanged);
            // 
            // tabPageRepair
            // 
            this.tabPageRepair.BackColor = SystemColors.Control;
            this.tabPageRepair.Controls.Add(this.checkBoxReadCards);
            resources.ApplyResources(this.tabPageRepair, "tabPageRepair");
            this.tabPageRepair.Name = "tabPageRepair";
            // 
            // checkBoxReadCards
            // 
            resources.ApplyResources(this.checkBoxReadCards, "checkBoxReadCards");
            this.checkBoxReadCards.Name = "checkBoxReadCards";
            this.checkBoxReadCards.UseVisualStyleBackColor = true;
            this.checkBoxReadCards.CheckedChanged += new EventHandler(this.checkBoxReadCards_CheckedChanged);
            // 
            // tabPageSplitTimes
            // 
            this.tabPageSplitTimes.BackColor = SystemColors.Control;
            this.tabPageSplitTimes.Controls.Add(this.checkBoxPrintErrorsToPaper);
            resources.ApplyResources(this.tabPageSplitTimes, "tabPageSplitTimes");
            this.tabPageSplitTimes.Name = "tabPageSplitTimes";
            // 
            // checkBoxPrintErrorsToPaper
            // 
            resources.ApplyResources(this.checkBoxPrintErrorsToPaper, "checkBoxPrintErrorsToPaper");
            this.checkBoxPrintErrorsToPaper.Name = "checkBoxPrintErrorsToPaper";
            this.checkBoxPrintErrorsToPaper.UseVisualStyleBackColor = true;
            this.checkBoxPrintErrorsToPaper.CheckedChanged += new EventHandler(this.checkBoxPrintErrorsToPaper_CheckedChanged);
            // 
            // tabPageOnline
            // 
            this.tabPageOnline.BackColor = SystemColors.Control;
            this.tabPageOnline.Controls.Add(this.groupBoxOnlineEmitSettings);
            this.tabPageOnline.Controls.Add(this.groupBoxOnlineDevices);
            this.tabPageOnline.Controls.Add(this.groupBoxDeviceAndCom);
            resources.ApplyResources(this.tabPageOnline, "tabPageOnline");
            this.tabPageOnline.Name = "tabPageOnline";
            // 
            // radioButtonOnlineReadWholeCardContent
            // 
            resources.ApplyResources(this.radioButtonOnlineReadWholeCardContent, "radioButtonOnlineReadWholeCardContent");
            this.radioButtonOnlineReadWholeCardContent.Name = "radioButtonOnlineReadWholeCardContent";
            this.radioButtonOnlineReadWholeCardContent.UseVisualStyleBackColor = true;
            this.radioButtonOnlineReadWholeCardContent.CheckedChanged += new EventHandler(this.radioButtonOnlineReadWholeCardContent_CheckedChanged);
            // 
            // radioButtonOnlineReadOnlyCardNumber
            // 
            resources.ApplyResources(this.radioButtonOnlineReadOnlyCardNumber, "radioButtonOnlineReadOnlyCardNumber");
            this.radioButtonOnlineReadOnlyCardNumber.Checked = true;
            this.radioButtonOnlineReadOnlyCardNumber.Name = "radioButtonOnlineReadOnlyCardNumber";
            this.radioButtonOnlineReadOnlyCardNumber.TabStop = true;
            this.radioButtonOnlineReadOnlyCardNumber.UseVisualStyleBackColor = true;
            this.radioButtonOnlineReadOnlyCardNumber.CheckedChanged += new EventHandler(this.radioButtonOnlineReadOnlyCardNumber_CheckedChanged);
            // 
            // groupBoxOnlineDevices
            // 
            this.groupBoxOnlineDevices.Controls.Add(this.buttonButtonRemoveOnlineDevice);
            this.groupBoxOnlineDevices.Controls.Add(this.listBoxOnlineDevices);
            resources.ApplyResources(this.groupBoxOnlineDevices, "groupBoxOnlineDevices");
            this.groupBoxOnlineDevices.Name = "groupBoxOnlineDevices";
            this.groupBoxOnlineDevices.TabStop = false;
            // 
            // buttonButtonRemoveOnlineDevice
            // 
            resources.ApplyResources(this.buttonButtonRemoveOnlineDevice, "buttonButtonRemoveOnlineDevice");
            this.buttonButtonRemoveOnlineDevice.Name = "buttonButtonRemoveOnlineDevice";
            this.buttonButtonRemoveOnlineDevice.UseVisualStyleBackColor = true;
            this.buttonButtonRemoveOnlineDevice.Click += new EventHandler(this.buttonButtonRemoveOnlineDevice_Click);
            // 
            // listBoxOnlineDevices
            // 
            this.listBoxOnlineDevices.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxOnlineDevices, "listBoxOnlineDevices");
            this.listBoxOnlineDevices.Name = "listBoxOnlineDevices";
            // 
            // groupBoxDeviceAndCom
            // 
            this.groupBoxDeviceAndCom.Controls.Add(this.buttonAddDevice);
            this.groupBoxDeviceAndCom.Controls.Add(this.comboBoxOnlineCom);
            this.groupBoxDeviceAndCom.Controls.Add(this.comboBoxOnlineDevice);
            resources.ApplyResources(this.groupBoxDeviceAndCom, "groupBoxDeviceAndCom");
            this.groupBoxDeviceAndCom.Name = "groupBoxDeviceAndCom";
            this.groupBoxDeviceAndCom.TabStop = false;
            // 
            // buttonAddDevice
            // 
            resources.ApplyResources(this.buttonAddDevice, "buttonAddDevice");
            this.buttonAddDevice.Name = "buttonAddDevice";
            this.buttonAddDevice.UseVisualStyleBackColor = true;
            this.buttonAddDevice.Click += new EventHandler(this.buttonAddDevice_Click);
            // 
            // comboBoxOnlineCom
            // 
            this.comboBoxOnlineCom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxOnlineCom.DropDownWidth = 300;
            this.comboBoxOnlineCom.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOnlineCom, "comboBoxOnlineCom");
            this.comboBoxOnlineCom.Name = "comboBoxOnlineCom";
            this.comboBoxOnlineCom.SelectedIndexChanged += new EventHandler(this.comboBoxOnlineCom_SelectedIndexChanged);
            // 
            // comboBoxOnlineDevice
            // 
            this.comboBoxOnlineDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxOnlineDevice.DropDownWidth = 100;
            this.comboBoxOnlineDevice.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOnlineDevice, "comboBoxOnlineDevice");
            this.comboBoxOnlineDevice.Name = "comboBoxOnlineDevice";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.ButtonOkClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancelClick);
            // 
            // comboBoxCom
            // 
            this.comboBoxCom.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCom.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCom, "comboBoxCom");
            this.comboBoxCom.Name = "comboBoxCom";
            // 
            // groupBoxOnlineEmitSettings
            // 
            this.groupBoxOnlineEmitSettings.Controls.Add(this.textBoxOnlineLimitations);
            this.groupBoxOnlineEmitSettings.Controls.Add(this.radioButtonOnlineReadOnlyCardNumber);
            this.groupBoxOnlineEmitSettings.Controls.Add(this.radioButtonOnlineReadWholeCardContent);
            resources.ApplyResources(this.groupBoxOnlineEmitSettings, "groupBoxOnlineEmitSettings");
            this.groupBoxOnlineEmitSettings.Name = "groupBoxOnlineEmitSettings";
            this.groupBoxOnlineEmitSettings.TabStop = false;
            // 
            // textBoxOnlineLimitations
            // 
            this.textBoxOnlineLimitations.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.textBoxOnlineLimitations, "textBoxOnlineLimitations");
            this.textBoxOnlineLimitations.Name = "textBoxOnlineLimitations";
            this.textBoxOnlineLimitations.ReadOnly = true;
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.tabControlSettings);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.SettingsFormShown);
            this.tabControlSettings.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.groupBoxCom.ResumeLayout(false);
            this.groupBoxCom.PerformLayout();
            this.groupBoxBackColor.ResumeLayout(false);
            this.groupBoxTextColor.ResumeLayout(false);
            this.tabPageFinishClient.ResumeLayout(false);
            this.tabPageFinishClient.PerformLayout();
            this.groupBoxSoundsFinishclient.ResumeLayout(false);
            this.groupBoxSoundsFinishclient.PerformLayout();
            this.groupBoxQuery.ResumeLayout(false);
            this.tabPageReceiptPrinter.ResumeLayout(false);
            this.tabPageReceiptPrinter.PerformLayout();
            ((ISupportInitialize)this.numericUpDownReceiptPrinterWakeup).EndInit();
            ((ISupportInitialize)this.numericUpDownRowHeight).EndInit();
            this.tabPageRepair.ResumeLayout(false);
            this.tabPageRepair.PerformLayout();
            this.tabPageSplitTimes.ResumeLayout(false);
            this.tabPageSplitTimes.PerformLayout();
            this.tabPageOnline.ResumeLayout(false);
            this.groupBoxOnlineDevices.ResumeLayout(false);
            this.groupBoxDeviceAndCom.ResumeLayout(false);
            this.groupBoxOnlineEmitSettings.ResumeLayout(false);
            this.groupBoxOnlineEmitSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
