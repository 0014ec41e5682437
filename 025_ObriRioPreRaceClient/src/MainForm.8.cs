/*
 * Holds the main window's state and hands it out to the rest of the program: grid and tab helper
 * objects, the open competition database, language and user-rights values, a set of public flags,
 * and every control the designer places on the form. Most members are exposed through read-only
 * properties, so tab classes and dialogs can reach the form's grids, combo boxes and buttons
 * without those fields being public, while the caller still can't swap the object itself. The
 * properties hand back the field as it stands, so any reference field reads as null until the form
 * assigns it. ShowBackupError is the only method; it shows or hides the backup-error panel on the
 * competition tab. The using aliases pin Button, CheckBox, ColumnHeader, ComboBox and Timer to
 * their Windows Forms types; without them, Timer would be ambiguous between System.Threading and
 * System.Windows.Forms, and the other short names could clash with same-named types from the other
 * imported namespaces.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using ObriRio.CommunicationClasses;
using ObriRio.CommunicationClasses.Live;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.PreRaceClient.Dialogs;
using ObriRio.PreRaceClient.Dialogs.Runner_Register;
using ObriRio.PreRaceClient.Grids;
using ObriRio.PreRaceClient.Resources;
using ObriRio.PreRaceClient.Tabs;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Providers;
using ObriRio.SettingsHandling;
using SourceGrid.Cells;
using ObriRio.DanishClubMatch.ServerCommunication;
using ObriRio.ResultClient.CompetitionResults;
using ObriRio.UserRightsHandling;
using ObriRio.HardwareIdentification;
using System.Net.Sockets;
using ObriRio.LoggingHandler;
using ObriRio.PreRaceClient.Resources.EmemoryStickHandling;
using ObriRio.LanguageHandling;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ColumnHeader = System.Windows.Forms.ColumnHeader;
using ComboBox = System.Windows.Forms.ComboBox;
using Timer = System.Windows.Forms.Timer;


namespace ObriRio.PreRaceClient
{
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider
    {
        /// <summary>
        /// Menu positions kept as constants; a const is compiled into every place that uses it, so
        /// if items are added to or removed from the menu ahead of this position, the value must be
        /// changed by hand.
        /// </summary>
        private const int RECENT_FILES_MENU_POSITION = 4;
        private const int LANGUAGES_MENU_POSITION = 7;
        /// <summary>
        /// One shared static instance for the whole program. On .NET Framework, Random objects
        /// created in quick succession can get the same time-based seed and produce identical
        /// sequences, which a single instance avoids. Random is not thread-safe, so calls from more
        /// than one thread need their own locking.
        /// </summary>
        public static Random random = new Random();
        /// <summary>
        /// A plain public field with no change notification; whoever reads it only sees the value
        /// at the moment it checks.
        /// </summary>
        public bool closeProgramImmediately;

        /// <summary>
        /// These first four grids are declared with their full namespace even though the Grids
        /// namespace is already imported; both forms name the same types. Each grid is handed out
        /// read-only by a property further down.
        /// </summary>
        private ObriRio.PreRaceClient.Grids.CategoryGrid categoryGrid;
        private ObriRio.PreRaceClient.Grids.CourseGrid courseGrid;
        private ObriRio.PreRaceClient.Grids.ControlpointsGrid controlpointsGrid;
        private ObriRio.PreRaceClient.Grids.CompetitorsGrid competitorsGrid;
        private ControlAndPunchcodesGrid controlAndPunchcodesGrid;
        private TeamsGrid teamsGrid;
        private TeamMembersGrid teamMembersGrid;
        private ToolStripMenuItem toolStripMenuItemRecentFiles;
        private ToolStripMenuItem toolStripMenuItemLanguages;

        /// <summary>
        /// The competition database currently in use; other code reaches it read-only through Db,
        /// so only the form can replace it.
        /// </summary>
        private CompetitionDatabase db;
        /// <summary>
        /// These public flags are plain fields with no locking or notification. Any code holding
        /// the form can set them, and a reader sees only the value at the time it looks.
        /// </summary>
        public bool controlPointsTabLoaded = false;
        public bool courseTabLoaded = false;
        public bool updateClubs = false;
        /// <summary>
        /// Unlike the public flags around it, this one is private and can only be reached through
        /// UpdateCompetitorsCount, whose get and set pass the value through unchanged.
        /// </summary>
        private bool updateCompetitorsCount;
        public bool updateCategoryCourses = false;
        public bool updateCategories = false;
        public bool updatobriRioTabDay = false;
        public bool competitionLoading = false;
        public bool multiday = false;
        /// <summary>
        /// Reached through LangHandler; LanguageCode below exposes languageCode in the same
        /// read-only way.
        /// </summary>
        private LanguageHandler langHandler;
        private string languageCode;
        private ImageList icons;
        /// <summary>
        /// Public and also exposed through RunnerRegisterDb, so other code can read it either way,
        /// but it can only be replaced through this field.
        /// </summary>
        public RunnerRegisterDatabase runnerRegisterDb;
        /// <summary>
        /// Stored as an int and exposed read-only through UserRightsLevel, so other code can check
        /// the level but not change it.
        /// </summary>
        private int userRightsLevel;
        /// <summary>
        /// Starts as null, not as an empty array, so code that reads it must check for null before
        /// using its length or items.
        /// </summary>
        public string[] Args = null;

        private LoadingForm backupLogProgressForm;

        /// <summary>
        /// Resolves to System.Windows.Forms.Timer through the alias at the top; that timer raises
        /// Tick on the UI thread, so its handler can touch controls directly.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Tab helper objects, one per tab page; LiveTab, PrintsTab and CoursesTab are exposed
        /// below, and the remaining tabs can only be reached from inside the form.
        /// </summary>
        private CategoryTab categoriesTab;
        private ControlpointsTab controlpointsTab;
        private CoursesTab coursesTab;
        private CompetitorsTab competitorsTab;
        private TeamsTab teamsTab;
        private PrintsTab printsTab;
        private CompetitionTab competitionTab;
        private LiveTab liveTab;

        /// <summary>
        /// The designer's standard container for components that need disposing together with the
        /// form.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Everything from here down to the last field is a designer-created control. Renaming any
        /// of these fields means changing the designer code that creates and lays them out, and
        /// also any property below that returns it.
        /// </summary>
        private MenuStrip menuStripMain;
        private ToolStripMenuItem toolStripMenuItemFile;
        private ToolStripMenuItem toolStripMenuItemNewCompetition;
        private ToolStripMenuItem toolStripMenuItemOpenCompetition;
        private ToolStripMenuItem toolStripMenuItemCloseCompetition;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemExit;
        private ToolStripMenuItem toolStripMenuItemTools;
        private ToolStripMenuItem toolStripMenuItemRaffle;
        private ToolStripMenuItem toolStripMenuItemCheckCompetition;
        private ToolStripMenuItem toolStripMenuItemHelp;
        private ToolStripMenuItem toolStripMenuItemObriRioProHelp;
        private ToolStripMenuItem toolStripMenuItemAbout;
        private TableLayoutPanel tableLayoutPanelMain;
        private GroupBox groupBoxRaceInfo;
        private TabControl tabControlSettings;
        private TabPage tabPageCategory;
        private TabPage tabPageControlPoints;
        private TabPage tabPageCourses;
        private TabPage tabPageCompetitors;
        private TabPage tabPagePrints;
        private TableLayoutPanel tableLayoutPanelCategories;
        private Panel panelCategoryGrid;
        private FlowLayoutPanel flowLayoutPanelCategoriesUpDown;
        private Button buttonCategoryUp;
        private Button buttonCategoryDown;
        private PictureBox pictureBoxCategoryHelp;
        private FlowLayoutPanel flowLayoutPanelCategoriesAddRemove;
        private Button buttonAddCategory;
        private Button buttonAddSubcategory;
        private Button buttonRemoveCategory;
        private FlowLayoutPanel flowLayoutPanelLabels;
        private Label labelF3;
        private Label labelCtrlF3;
        private Label labelF5;
        private FlowLayoutPanel flowLayoutPanelBigButtons;
        private Button buttonImportCategories;
        /// <summary>
        /// File dialogs are kept as fields, so the same instance and its settings are used every
        /// time it is opened.
        /// </summary>
        private OpenFileDialog openFileDialogRace;
        private SaveFileDialog saveFileDialogHtml;
        /// <summary>
        /// One ToolTip component serves the whole form; each control's text is assigned on this
        /// instance rather than on the control.
        /// </summary>
        private ToolTip toolTipMainForm;
        private TableLayoutPanel tableLayoutPanelCompetitionData;
        private FlowLayoutPanel flowLayoutPanelQuickButtons;
        private Button buttonNew;
        private Button buttonOpen;
        private Button buttonRaffle;
        private Button buttonExamine;
        private FlowLayoutPanel flowLayoutPanelCompetitionInfo;
        private Label labelFixedRace;
        private Label labelRace;
        private Label labelFixedLocation;
        private Label labelLocation;
        private Label labelFixedDate;
        private Label labelDate;
        private Label labelFixedOrganizer;
        private Label labelOrganizer;
        private Button buttonModify;
        private FlowLayoutPanel flowLayoutPanelCounts;
        private Label labelFixedTracks;
        private Label labelTracks;
        private Label labelFixedCompetitors;
        private Label labelCompetitors;
        private Label labelFixedCategories;
        private Label labelCategories;
        private TableLayoutPanel tableLayoutPanelCompetitorsMain;
        private Panel panelCompetitorsGrid;
        private TableLayoutPanel tableLayoutPanelCompetitorsBottom;
        private FlowLayoutPanel flowLayoutPanelCompetitorsAddRemove;
        private Button buttonAddCompetitor;
        private Label labelCompetitorF3;
        private Button buttonRemoveCompetitor;
        private Label labelCompetitorF5;
        private Button buttonImportCompetitors;
        private PictureBox pictureBoxCompetitorsHelp;
        private TableLayoutPanel tableLayoutPanelCompetitorsAbove;
        private GroupBox groupBoxAdvancedCompetitor;
        private CheckBox checkBoxAdvanced;
        private CheckBox checkBoxAdvancedFast;
        private GroupBox groupBoxFilters;
        private TableLayoutPanel tableLayoutPanelCompetitorsFilter;
        private Button buttonSetFilters;
        private GroupBox groupBoxTotalCompetitors;
        private Label labelTotalCompetitors;
        private CheckBox checkBoxShowAdditionalColumns;
        private FlowLayoutPanel flowLayoutPanelCompetitorsCategoryFilter;
        private ComboBox comboBoxCategoryFilter;
        private Label labelCategoryFilter;
        private FlowLayoutPanel flowLayoutPanelCompetitorsClubFilter;
        private ComboBox comboBoxClubFilter;
        private Label labelClubFilter;
        private TableLayoutPanel tableLayoutPanelPrints;
        private GroupBox groupBoxPrints;
        private GroupBox groupBoxPrintMethod;
        private FlowLayoutPanel flowLayoutPanelPrintButtons;
        private Button buttonPrint;
        private Button buttonPrintPreview;
        private Button buttonPageSettings;
        private Button buttonFont;
        private TableLayoutPanel tableLayoutPanelPrintsBelowMost;
        private PictureBox pictureBoxPrintHelp;
        private RadioButton radioButtonByStarttimes;
        private RadioButton radioButtonByCategoriesAlphabetical;
        private RadioButton radioButtonPrinter;
        private RadioButton radioButtonHtml;
        private RadioButton radioButtonByCategoryStart;
        private RadioButton radioButtonByCategoryNumber;
        private RadioButton radioButtonByClubs;
        private RadioButton radioButtonCategoryInfo;
        private RadioButton radioButtonCardCount;
        private RadioButton radioButtonEmitCheckmarks;
        private RadioButton radioButtonSummary;
        private RadioButton radioButtonCompetitorsCountByClubs;
        private ComboBox comboBoxEmitCourses;
        private ComboBox comboBoxEmitSpikes;
        private RadioButton radioButtonEmitByCourse;
        private TableLayoutPanel tableLayoutPanelPunchcodesBelowMost;
        private PictureBox pictureBoxControlpointsHelp;
        private TableLayoutPanel tableLayoutPanelPunchCodes;
        private FlowLayoutPanel flowLayoutPanelPunchcodesRightMost;
        private Button buttonImport;
        private TableLayoutPanel tableLayoutPanelCoursesBelowMost;
        private PictureBox pictureBoxCoursesHelp;
        private TableLayoutPanel tableLayoutPanelCourses;
        private GroupBox groupBoxCourses;
        private Panel panelCoursesGrid;
        private Button buttonAddCourse;
        private Label labelCourseF3;
        private Button buttonRemoveCourse;
        private Label labelCourseF5;
        private GroupBox groupBoxCourseData;
        private GroupBox groupBoxControlpointsOfCourses;
        private Panel panelControlpointsGrid;
        private Button buttonAddControlpointToCourse;
        private Button buttonControlpointUp;
        private Button buttonControlpointDown;
        private Button buttonRemoveControlpointFromCourse;
        private GroupBox groupBoxCategoriesOfCourses;
        private ListBox listBoxCategories;
        private ComboBox comboBoxCategories;
        private Button buttonAddCategoryToCourse;
        private Button buttonRemoveCategoryFromCourse;
        /// <summary>
        /// Kept with this exact spelling because the TabPagobriRio property and the code that uses
        /// it refer to it by this name.
        /// </summary>
        private TabPage tabPagobriRio;
        private ToolStripMenuItem toolStripMenuItemFinalCategory;
        /// <summary>
        /// Declared as SortableComboBox, not as a plain ComboBox, and exposed with that type
        /// through ComboBoxControlCode, so callers get access to that class's own members.
        /// </summary>
        private SortableComboBox comboBoxControlcode;
        private Panel panelControlAndPunchcodesGrid;
        private Button buttonRemoveControlCode;
        private TableLayoutPanel tableLayoutPanelControlPunchGrid;
        private FlowLayoutPanel flowLayoutPanelRemoveControlpointButton;
        private Label labelRemoveControlpointF5;
        private ToolStripMenuItem toolStripMenuItemPlanStarttimes;
        private ToolStripMenuItem toolStripMenuItemInstallLicense;
        private CheckBox checkBoxNewPage;
        /// <summary>
        /// Exposed as CheckBoxLoanCardFilter; the property name and the field name are spelled
        /// differently, so a search for one will not find the other.
        /// </summary>
        private CheckBox checkBoxLoanCardFilder;
        private RadioButton radioButtonPrintLoanCardHolders;
        private TableLayoutPanel tableLayoutPanelCoursesHelpIcon;
        private Button buttonImportCourses;
        private TabPage tabPageCompetition;
        private TableLayoutPanel tableLayoutPanelCompetitionBelowMost;
        private Label labelCompetitionStatus;
        private Button buttonStartStopCompetition;
        private GroupBox groupBoxCommPorts;
        /// <summary>
        /// The first port is entered in a NumericUpDown, which only accepts numbers within its
        /// range, while the second is a TextBox that accepts any text.
        /// </summary>
        private NumericUpDown numericUpDownCommPort1;
        private TextBox textBoxCommPort2;
        private PictureBox pictureBoxCompetitionTabHelp;
        private RadioButton radioButtonByClubsByTimes;
        private RadioButton radioButtonCompetitorsByCategories;
        private RadioButton radioButtonByClubsByCategory;
        private FlowLayoutPanel flowLayoutPanelCompetitorsImportExportButtons;
        private Button buttonExportCompetitors;
        private Label labelCompetitionFilePath;
        private Button buttonAddControlToAllCourses;
        private TableLayoutPanel tableLayoutPanelCompetitorsAddRemoveVacants;
        private Button buttonAddVacants;
        private Button buttonRemoveVacants;
        private ToolStripMenuItem toolStripMenuItemRunnerRegister;
        private GroupBox groupBoxUnusedNumbers;
        private Button buttonModifyNumbers;
        private TextBox textBoxUnusedNumbers;
        private RadioButton radioButtonByStartNumber;
        private RadioButton radioButtonPrintStartListByCourses;
        private ToolStripMenuItem toolStripMenuItemBackup;
        private ToolStripMenuItem toolStripMenuItemDoBackup;
        private ToolStripMenuItem toolStripMenuItemRestoreBackup;
        private ToolStripMenuItem toolStripMenuItemBackupSettings;
        private TextBox textBoxIP;
        private TabPage tabPageLive;
        private Label labelLiveStatus;
        private Button buttonLiveRequestButton;
        private Button buttonLiveActivation;
        private TableLayoutPanel tableLayoutPanelLiveBottomMost;
        private Button buttonLiveRetry;
        private TableLayoutPanel tableLayoutPanelLiveData;
        private GroupBox groupBoxLiveCompetitionData;
        private Label labelLiveCompetitionDataName;
        private Label labelLiveCompetitionDataNameHeader;
        private Label labelLiveCompetitionDataDateHeader;
        private Label labelLiveCompetitionDataLocation;
        private Label labelLiveCompetitionDataLocationHeader;
        private Label labelLiveCompetitionDataDate;
        private Label labelLiveCompetitionDataLiveKeyHeader;
        private Label labelLiveCompetitionDataLiveKey;
        private Label labelLiveCompetitionDataUpdated;
        private Label labelLiveCompetitionDataUpdatedHeader;
        private Button buttonLiveUpdateCompetitionData;
        private Label labelLiveCompetitionDataCourseCount;
        private Label labelLiveCompetitionDataCourseCountHeader;
        private Label labelLiveCompetitionDataCategoriesHeader;
        private Label labelLiveCompetitionDataCompetitorsCount;
        private Label labelLiveCompetitionDataCompetitorCountHeader;
        private Label labelLiveCompetitionDataCategoriesCount;
        private GroupBox groupBoxLiveCompetitionSettings;
        private Label labelLiveCompetitionSettingsMap;
        private Label labelLiveCompetitionSettingsMapFileHeader;
        private Button buttonLiveAddMap;
        private Button buttonLiveRemoveMap;
        private Label labelLiveCompetitionSettingsCoursesFile;
        private Label labelLiveCompetitionSettingsCoursesFileHeader;
        private Button buttonLiveRemoveIofXml;
        private Button buttonLiveAddIofXml;
        private ToolStripMenuItem toolStripMenuItemInstallDatabase;
        private TableLayoutPanel tableLayoutPanelLiveDocuments;
        private GroupBox groupBoxLiveDocuments;
        private ListView listViewLiveDocuments;
        private Button buttonLiveAddDocument;
        private ColumnHeader columnHeaderLiveDocumentName;
        private ColumnHeader columnHeaderLiveDocumentFile;
        private Button buttonLiveRemoveDocument;
        private Label labelLiveCompetitionSettingsShowMap;
        private Label labelLiveCompetitionSettingsShowCourses;
        private Button buttonLiveCompetitionSettingsUpdateMapShowTime;
        private TextBox textBoxLiveCompetitionSettingsShowMap;
        private Button buttonLiveCompetitionSettingsUpdateCoursesShowTime;
        private TextBox textBoxLiveCompetitionSettingsShowCourses;
        private Button buttonLiveIdChange;
        private GroupBox groupBoxCompetitionLiveEvents;
        private Label labelCompetitionLiveTabNotActivated;
        private CheckBox checkBoxCompetitionLiveServiceActivated;
        /// <summary>
        /// Exposed as WebBrowser1, so other classes can drive this browser control directly.
        /// </summary>
        private WebBrowser webBrowser1;
        private Button buttonAddSplitPoints;
        private GroupBox groupBoxLiveAdds;
        private Button buttonLiveAddBanner;
        private Button buttonLiveRemoveBanner;
        private Button buttonRecalculatobriRio;
        private RadioButton radioButtonPrintCompetitionCheckList;
        private ToolStripMenuItem toolStripMenuItemCollectLogs;
        private Button buttonLiveSendMessage;
        private TextBox textBoxLiveSendMessage;
        private GroupBox groupBoxLiveEmpty;
        private ComboBox comboBoxCompetitionDay;
        private Button buttonCopyCategoriesToDays;
        private Button buttonCopyControlcodesToDays;
        private Button buttonCopyCourseToDays;
        private RadioButton radioButtonCurrentDay;
        private RadioButton radioButtonAllDays;
        private GroupBox groupBoxOtherPrintSettings;
        private CheckBox checkBoxMultidayFill;
        private CheckBox checkBoxOwnPrintTitle;
        private TabPage tabPageTeams;
        private Label labelFixedTeams;
        private Label labelTeams;
        private TableLayoutPanel tableLayoutPanelTeamsBelowMost;
        private GroupBox groupBoxTeams;
        private TableLayoutPanel tableLayoutPanelTeams;
        private GroupBox groupBoxTeamInfo;
        private Panel panelTeamsGrid;
        private GroupBox groupBoxTeamFilter;
        private FlowLayoutPanel flowLayoutPanelTeamsButtons;
        private Button buttonAddTeam;
        private Button buttonRemoveTeam;
        private Panel panelTeamInfoGrid;
        private TableLayoutPanel tableLayoutPanelTeamMembers;
        private FlowLayoutPanel flowLayoutPanelTeamMemberButtons;
        private Button buttonTeamMemberUp;
        private Button buttonTeamMemberDown;
        private FlowLayoutPanel flowLayoutPanelTeamImportButtons;
        private Button buttonImportTeams;
        private TableLayoutPanel tableLayoutPanelTeamFilters;
        private FlowLayoutPanel flowLayoutPanelTeamFilter;
        private FlowLayoutPanel flowLayoutPanelTeamCategoryFilter;
        private Label labelTeamCategory;
        private ComboBox comboBoxTeamCategory;
        private Label labelTeamClub;
        private ComboBox comboBoxTeamClub;
        private Button buttonSetTeamFilters;
        private GroupBox groupBoxTotalTeams;
        private PictureBox pictureBoxTeamsHelp;
        private Label labelTeamF3;
        private Label labelTeamF5;
        private ListView listViewLiveBanners;
        private ColumnHeader columnHeaderFile;
        private ColumnHeader columnHeaderTargetLinkUrl;
        private Label labelTeamCount;
        private Button buttonSetTeamNumbers;
        private Button buttonCourseDistribution;
        private Button buttonMeaningfulSplits;
        private Button buttonClearRaceData;
        /// <summary>
        /// ResultClient is a relative namespace name; from inside ObriRio.PreRaceClient it resolves
        /// to ObriRio.ResultClient.
        /// </summary>
        private ResultClient.ResultsControl resultsControl;
        private TableLayoutPanel tableLayoutPanelCompetitionTabStartStopButton;
        private FlowLayoutPanel flowLayoutPanelCompetitionTabBackupError;
        private PictureBox pictureBoxBackupError;
        private TextBox textBoxBackupError;
        private FlowLayoutPanel flowLayoutPanelTeamsImportExport;
        private Button buttonExportTeams;
        private RadioButton radioButtonPrintBackupCards;

        #region Properties

        /// <summary>
        /// Auto-property with no backing field of its own here, so it starts as false.
        /// </summary>
        public bool TeamTabEnteredFirstTime { get; set; }

        /// <summary>
        /// Expression-bodied getter over db; there is no setter, so callers get the database but
        /// can't replace it.
        /// </summary>
        public ObriRio.DataAccessLayer.CompetitionDatabase Db => db;
        public RunnerRegisterDatabase RunnerRegisterDb => runnerRegisterDb;

        public int UserRightsLevel => userRightsLevel;

        /// <summary>
        /// Read-only; other code can see the owner but has no way to set it through the form.
        /// </summary>
        public string UserRightsOwner => userRightsOwner;

        /// <summary>
        /// Accessors add no logic, so reading or writing the property is the same as touching
        /// updateCompetitorsCount directly.
        /// </summary>
        public bool UpdateCompetitorsCount
        {
            get { return updateCompetitorsCount; }
            set { updateCompetitorsCount = value; }
        }

        /// <summary>
        /// Unlike UpdateCompetitorsCount, this flag has no named field; it is an auto-property and
        /// starts as false.
        /// </summary>
        public bool UpdateTeamsCount { get; set; }

        public LanguageHandler LangHandler => langHandler;

        public string LanguageCode => languageCode;

        public TabControl TabControlSettings => tabControlSettings;

        /// <summary>
        /// Returns the field whose spelling is explained above; the property name copies it.
        /// </summary>
        public TabPage TabPagobriRio => tabPagobriRio;

        /// <summary>
        /// Only a getter is shown, so the license hash can be read through the form but not
        /// assigned from outside.
        /// </summary>
        public string LicenseHash => licenseHash;

        public WebBrowser WebBrowser1 => webBrowser1;

        public LiveTab LiveTab => liveTab;

        public PrintsTab PrintsTab => printsTab;

        public CoursesTab CoursesTab => coursesTab;

        public ResultClient.ResultsControl ResultsControl => resultsControl;

        /// <summary>
        /// Passes competitorTabEnteredFirstTime through unchanged in both directions; it is the
        /// read-write counterpart of TeamTabEnteredFirstTime, which has no named field.
        /// </summary>
        public bool CompetitorTabEnteredFirstTime
        {
            get { return competitorTabEnteredFirstTime; }
            set { competitorTabEnteredFirstTime = value; }
        }

        /// <summary>
        /// Read-only view of the current database path; changing it has to happen inside the form.
        /// </summary>
        public string CurrentDatabasePath => currentDatabasePath;

        public CategoryGrid CategoryGrid => categoryGrid;

        public TextBox TextBoxUnusedNumbers => textBoxUnusedNumbers;

        /// <summary>
        /// The property writes SubCategory with a capital C while the field uses Subcategory; both
        /// refer to the same button.
        /// </summary>
        public Button ButtonAddSubCategory => buttonAddSubcategory;

        public Button ButtonCopyCategoriesToDays => buttonCopyCategoriesToDays;

        /// <summary>
        /// The property name and the field name differ: GroupBoxCompetitionNumbersNotInUse returns
        /// groupBoxUnusedNumbers.
        /// </summary>
        public GroupBox GroupBoxCompetitionNumbersNotInUse => groupBoxUnusedNumbers;

        /// <summary>
        /// Again the names differ: the property says Controlpoints while the field says
        /// Controlcodes, but both refer to the same button.
        /// </summary>
        public Button ButtonCopyControlpointsToDays => buttonCopyControlcodesToDays;

        public ControlAndPunchcodesGrid ControlAndPunchcodesGrid => controlAndPunchcodesGrid;

        public Button ButtonCopyCourseToDays => buttonCopyCourseToDays;

        public Button ButtonRecalculatobriRio => buttonRecalculatobriRio;

        public SortableComboBox ComboBoxControlCode => comboBoxControlcode;

        public ListBox ListBoxCategories => listBoxCategories;

        public CourseGrid CourseGrid => courseGrid;

        public ControlpointsGrid ControlpointsGrid => controlpointsGrid;

        public ComboBox ComboBoxCategories => comboBoxCategories;

        /// <summary>
        /// With show true, the panel is made visible and its text is fetched again from the
        /// language strings on every call, so a language change is picked up the next time the
        /// error is shown. With show false, only the panel is hidden and the old text stays in the
        /// TextBox. Example: ShowBackupError(true) then ShowBackupError(false) leaves the
        /// translated message in textBoxBackupError, just not visible.
        /// </summary>
        public void ShowBackupError(bool show)
        {
            if (show)
            {
                flowLayoutPanelCompetitionTabBackupError.Visible = true;
                textBoxBackupError.Text = GetString("ERROR_IN_BACKUP.Text");
            }
            else
                flowLayoutPanelCompetitionTabBackupError.Visible = false;
        }

        /// <summary>
        /// From here on, most of the read-only properties hand out controls of the competitors,
        /// teams and prints tabs, so the tab classes can read and change their state.
        /// </summary>
        public Label LabelTotalCompetitors => labelTotalCompetitors;

        public ComboBox ComboBoxCategoryFilter => comboBoxCategoryFilter;

        public ComboBox ComboBoxClubFilter => comboBoxClubFilter;

        public CheckBox CheckBoxAdvanced => checkBoxAdvanced;

        public CheckBox CheckBoxAdvancedFast => checkBoxAdvancedFast;

        /// <summary>
        /// Returns checkBoxLoanCardFilder; the property spells Filter while the field spells
        /// Filder.
        /// </summary>
        public CheckBox CheckBoxLoanCardFilter => checkBoxLoanCardFilder;

        public CheckBox CheckBoxShowAdditionalColumns => checkBoxShowAdditionalColumns;

        public CheckBox CheckBoxMultidayFill => checkBoxMultidayFill;

        /// <summary>
        /// The competitors, team members and teams grids are exposed together for the tab classes
        /// that fill and query them.
        /// </summary>
        public CompetitorsGrid CompetitorsGrid => competitorsGrid;
        public TeamMembersGrid TeamMembersGrid => teamMembersGrid;
        public TeamsGrid TeamsGrid => teamsGrid;

        /// <summary>
        /// The team filter combo boxes are reached under names that add Filter, while the fields
        /// are just comboBoxTeamCategory and comboBoxTeamClub.
        /// </summary>
        public ComboBox ComboBoxTeamCategoryFilter => comboBoxTeamCategory;

        public ComboBox ComboBoxTeamClubFilter => comboBoxTeamClub;

        public Label LabelTeamCount => labelTeamCount;

        /// <summary>
        /// The print option radio buttons exposed here let other classes read which option is
        /// checked without reaching into the form's private fields.
        /// </summary>
        public RadioButton RadioButtonHtml => radioButtonHtml;

        public RadioButton RadioButtonEmitCheckmarks => radioButtonEmitCheckmarks;

        public RadioButton RadioButtonEmitByCourse => radioButtonEmitByCourse;

        public RadioButton RadioButtonCompetitorsByCategories => radioButtonCompetitorsByCategories;

        #endregion
    }
}
