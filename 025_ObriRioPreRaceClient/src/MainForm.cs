/*
 * Declares the main window's state: the competition and runner-register database references, the
 * language handler, the grid and tab objects for each work area, and the Windows Forms controls
 * placed on the window. Get-only properties expose selected controls, grids, tabs and values to
 * other classes, which can then read and change those objects but cannot replace the references
 * held here. Public bool fields and properties carry flags such as which tabs have loaded, whether
 * counts or categories need updating, and whether a competition is loading or multiday. These
 * flags keep their declared defaults until some code assigns them. Because the form implements the
 * database, language, log, localization and threading interfaces, it can be passed wherever one of
 * those interfaces is expected.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

using log4net;

using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.LiveManager;
using ObriRio.PrintingEngine;
using ObriRio.ResultClient;
using ObriRio.SettingsHandler;
using ObriRio.UserRightsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Views;

using FirebirdSql.Data.FirebirdClient;

using log4net.Core;

using Microsoft.VisualBasic.ApplicationServices;

using ObriRio.PreRaceClient.Grids;
using ObriRio.PreRaceClient.Tabs;


namespace ObriRio.PreRaceClient {
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ObriRio.WpfControls.Localization.ILocalizationProvider, IThreading {
        /// <summary>
        /// Static, so one Random is shared by every MainForm instance. It has no initialiser, so it
        /// is null until some code assigns it, and any call on it before then throws
        /// NullReferenceException.
        /// </summary>
        public static Random random;
        /// <summary>
        /// Public field that starts false. Outside code writes it directly, with no property in
        /// between that could react to the change.
        /// </summary>
        public bool closeProgramImmediately;
        /// <summary>
        /// None of the grid fields below has an initialiser, so each is null until assigned. The
        /// read-only properties further down return whatever the field holds at the moment of the
        /// call, null included.
        /// </summary>
        private CategoryGrid categoryGrid;
        private CourseGrid courseGrid;
        private ControlpointsGrid controlpointsGrid;
        private CompetitorsGrid competitorsGrid;
        private ControlAndPunchcodesGrid controlAndPunchcodesGrid;
        private TeamsGrid teamsGrid;
        private TeamMembersGrid teamMembersGrid;
        /// <summary>
        /// Like the other control fields, these two menu items start null, and no property is
        /// declared for them, so only this class reaches them.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItemRecentFiles;
        private ToolStripMenuItem toolStripMenuItemLanguages;
        /// <summary>
        /// Auto-property with no initialiser, so it starts false. Its competitor counterpart,
        /// CompetitorTabEnteredFirstTime, wraps a named field instead.
        /// </summary>
        public bool TeamTabEnteredFirstTime { get; set; }

        /// <summary>
        /// Private and reached from outside only through the get-only Db property. Other classes
        /// can therefore use the database but cannot swap it. It is null until assigned.
        /// </summary>
        private CompetitionDatabase db;
        /// <summary>
        /// One declaration creates three public bool fields, all false at start. Any code holding
        /// the form can write them, and nothing here records or reacts to a change.
        /// </summary>
        public bool controlPointsTabLoaded = false,
                    courseTabLoaded = false,
                    updateClubs = false;
        /// <summary>
        /// Public field that is also returned by the get-only RunnerRegisterDb property. Callers
        /// can replace it through the field even though the property alone gives read access.
        /// </summary>
        public RunnerRegisterDatabase runnerRegisterDb;

        /// <summary>
        /// The backing field starts true, so a read of UpdateCompetitorsCount made before anything
        /// sets it returns true. The property only reads and writes this field, with no side
        /// effects.
        /// </summary>
        private bool updateCompetitorsCount = true;
        public bool UpdateCompetitorsCount { get => updateCompetitorsCount; set => updateCompetitorsCount = value; }
        /// <summary>
        /// Auto-property defaulting to false, so unlike UpdateCompetitorsCount it starts unset.
        /// </summary>
        public bool UpdateTeamsCount { get; set; }
        /// <summary>
        /// Both of these flags start true. Like the other public flags, they give no notification
        /// when they change.
        /// </summary>
        public bool updateCategoryCourses = true;
        public bool updateCategories = true;
        /// <summary>
        /// Two public fields declared together, both false at start.
        /// </summary>
        public bool competitionLoading = false,
                    multiday = false;
        /// <summary>
        /// Public flag that starts false. Its name is used as written.
        /// </summary>
        public bool updatobriRioTabDay = false;

        /// <summary>
        /// Reached through the get-only LangHandler, so outside classes can call the handler but
        /// only this class can replace it. It is null until assigned.
        /// </summary>
        private LanguageHandler langHandler;
        public LanguageHandler LangHandler { get { return this.langHandler; } }
        /// <summary>
        /// Same pattern as langHandler: LanguageCode exposes the value for reading, and only this
        /// class writes it.
        /// </summary>
        private string languageCode;
        public string LanguageCode { get { return this.languageCode; } }
        /// <summary>
        /// No property exposes this image list, so it is reachable only inside this class.
        /// </summary>
        private ImageList icons;
        /// <summary>
        /// Read from outside through UserRightsLevel only. The int default of 0 holds until this
        /// class sets it.
        /// </summary>
        private int userRightsLevel;

        /// <summary>
        /// Private constants, fixed at compile time and visible only inside this class.
        /// </summary>
        private const int RECENT_FILES_MENU_POSITION = 4;
        private const int LANGUAGES_MENU_POSITION = 7;

        /// <summary>
        /// Expression-bodied getters with no setters: each read returns the field's current value,
        /// and callers cannot change the rights level or owner through them.
        /// </summary>
        public int UserRightsLevel { get => userRightsLevel; }
        public string UserRightsOwner { get => userRightsOwner; }
        /// <summary>
        /// Public array field with no initialiser, so it is null until assigned. Callers can
        /// replace the array and can also change its elements.
        /// </summary>
        public string[] Args;

        /// <summary>
        /// The type is written with its namespace even though ObriRio.DataAccessLayer is imported,
        /// and it names the same CompetitionDatabase type as the db field.
        /// </summary>
        public ObriRio.DataAccessLayer.CompetitionDatabase Db { get => db; }
        public ObriRio.DataAccessLayer.RunnerRegisterDatabase RunnerRegisterDb { get => runnerRegisterDb; }
        /// <summary>
        /// Exposes the settings tab control and one tab page. The =&gt; form reads the field again
        /// on every call, so a reassigned field is reflected at once.
        /// </summary>
        public TabControl TabControlSettings => tabControlSettings;
        public TabPage TabPagobriRio => tabPagobriRio;

        /// <summary>
        /// Private LoadingForm reference with no accessor, null until assigned.
        /// </summary>
        private LoadingForm backupLogProgressForm;
        /// <summary>
        /// Written with its namespace because System.Threading is imported as well, and both
        /// namespaces define a Timer, so the short name would be ambiguous. A Windows Forms timer
        /// raises Tick on the UI thread, so its handlers can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Get-only, so the license hash can be read through this property but not set through it.
        /// </summary>
        public string LicenseHash => licenseHash;

        /// <summary>
        /// These three tab objects are exposed read-only. No accessor is declared here for the
        /// category, controlpoints, competitors, teams or competition tab fields.
        /// </summary>
        public LiveTab LiveTab => liveTab;
        public PrintsTab PrintsTab => printsTab;
        public CoursesTab CoursesTab => coursesTab;

        #region CategoryTab start *********************************************************************************
        /// <summary>
        /// Private, with no property, unlike LiveTab, PrintsTab and CoursesTab.
        /// </summary>
        private CategoryTab categoriesTab;
        #endregion CategoryTab end *********************************************************************************
        #region CoursesTab start *********************************************************************************
        /// <summary>
        /// Returns the resultsControl field declared near the end of the field list.
        /// </summary>
        public ResultsControl ResultsControl => resultsControl;

        /// <summary>
        /// Unlike most accessors here, this one has a setter, and it writes the
        /// competitorTabEnteredFirstTime field with no checks.
        /// </summary>
        public bool CompetitorTabEnteredFirstTime { get => competitorTabEnteredFirstTime; set => competitorTabEnteredFirstTime = value; }
        /// <summary>
        /// Get-only, so other classes can read the current path but cannot set it through this
        /// property.
        /// </summary>
        public string CurrentDatabasePath => currentDatabasePath;
        /// <summary>
        /// Several of these property names differ from the fields they return.
        /// GroupBoxCompetitionNumbersNotInUse returns groupBoxUnusedNumbers, and
        /// ButtonCopyControlpointsToDays returns buttonCopyControlcodesToDays, so follow the
        /// property body when searching for the control.
        /// </summary>
        public CategoryGrid CategoryGrid => categoryGrid;
        public TextBox TextBoxUnusedNumbers => textBoxUnusedNumbers;
        public Button ButtonAddSubCategory => buttonAddSubcategory;
        public Button ButtonCopyCategoriesToDays => buttonCopyCategoriesToDays;
        public GroupBox GroupBoxCompetitionNumbersNotInUse => groupBoxUnusedNumbers;
        public Button ButtonCopyControlpointsToDays => buttonCopyControlcodesToDays;

        /// <summary>
        /// Returns the controlAndPunchcodesGrid field, which stays null until assigned, like the
        /// other grids.
        /// </summary>
        public ControlAndPunchcodesGrid ControlAndPunchcodesGrid => controlAndPunchcodesGrid;
        public Button ButtonCopyCourseToDays => buttonCopyCourseToDays;

        /// <summary>
        /// controlpointsTab has no accessor, while coursesTab is exposed through CoursesTab above.
        /// </summary>
        private ControlpointsTab controlpointsTab;
        private CoursesTab coursesTab;
        #endregion
        #region CompetitorsTab start *********************************************************************************
        /// <summary>
        /// Private tab objects. Of these, only printsTab and liveTab are exposed, through PrintsTab
        /// and LiveTab.
        /// </summary>
        private CompetitorsTab competitorsTab;
        private TeamsTab teamsTab;
        private PrintsTab printsTab;
        private CompetitionTab competitionTab;
        private LiveTab liveTab;
        /// <summary>
        /// Returns buttonRecalculatobriRio, and the name is used as written.
        /// </summary>
        public Button ButtonRecalculatobriRio => buttonRecalculatobriRio;

        #endregion CompetitorsTab end *********************************************************************************
        /// <summary>
        /// Nullable int that starts null, meaning no value has been set. Reading Value while
        /// HasValue is false throws InvalidOperationException, so callers must check first.
        /// </summary>
        private int? _liveId = null;
        /// <summary>
        /// Private flag that starts false and has no accessor.
        /// </summary>
        private bool applicationClosing = false;

        /// <summary>
        /// The short name DrameTra resolves through the enclosing ObriRio namespace, so
        /// this is the SortableComboBox type from ObriRio.DrameTra.
        /// </summary>
        public DrameTra.SortableComboBox ComboBoxControlCode => comboBoxControlcode;
        public ListBox ListBoxCategories => listBoxCategories;
        public CourseGrid CourseGrid => courseGrid;
        public ControlpointsGrid ControlpointsGrid => controlpointsGrid;
        public ComboBox ComboBoxCategories => comboBoxCategories;
        /// <summary>
        /// These accessors hand out the competitor-area label, filter combo boxes and option check
        /// boxes, so other classes can read and change their state directly.
        /// </summary>
        public Label LabelTotalCompetitors => labelTotalCompetitors;
        public ComboBox ComboBoxCategoryFilter => comboBoxCategoryFilter;
        public ComboBox ComboBoxClubFilter => comboBoxClubFilter;
        public CheckBox CheckBoxAdvanced => checkBoxAdvanced;
        public CheckBox CheckBoxAdvancedFast => checkBoxAdvancedFast;
        /// <summary>
        /// CheckBoxLoanCardFilter returns the field checkBoxLoanCardFilder, whose name is used as
        /// written.
        /// </summary>
        public CheckBox CheckBoxLoanCardFilter => checkBoxLoanCardFilder;
        public CheckBox CheckBoxShowAdditionalColumns => checkBoxShowAdditionalColumns;
        public CheckBox CheckBoxMultidayFill => checkBoxMultidayFill;
        /// <summary>
        /// Grid accessors return the current grid fields, which are null until assigned.
        /// </summary>
        public CompetitorsGrid CompetitorsGrid => competitorsGrid;
        public TeamMembersGrid TeamMembersGrid => teamMembersGrid;
        public TeamsGrid TeamsGrid => teamsGrid;

        /// <summary>
        /// The property name adds "Filter", but it returns comboBoxTeamCategory.
        /// ComboBoxTeamClubFilter below likewise returns comboBoxTeamClub.
        /// </summary>
        public ComboBox ComboBoxTeamCategoryFilter => comboBoxTeamCategory;

        public ComboBox ComboBoxTeamClubFilter => comboBoxTeamClub;

        public Label LabelTeamCount => labelTeamCount;


        /// <summary>
        /// Only some of the print radio buttons have accessors. Others, such as
        /// radioButtonByStarttimes and radioButtonSummary, stay private to this class.
        /// </summary>
        public RadioButton RadioButtonHtml => radioButtonHtml;

        public RadioButton RadioButtonEmitCheckmarks => radioButtonEmitCheckmarks;
        public RadioButton RadioButtonEmitByCourse => radioButtonEmitByCourse;

        public RadioButton RadioButtonCompetitorsByCategories => radioButtonCompetitorsByCategories;

        public RadioButton RadioButtonByCategoriesAlphabetical => radioButtonByCategoriesAlphabetical;

        public RadioButton RadioButtonByCategoryNumber => radioButtonByCategoryNumber;
        public RadioButton RadioButtonByCategoryStart => radioButtonByCategoryStart;

        public RadioButton RadioButtonByClubs => radioButtonByClubs;

        /// <summary>
        /// IContainer extends IDisposable. This field is null until assigned.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Main menu and its items. None of them has an accessor, so menu changes from outside must
        /// go through this class.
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
        /// <summary>
        /// Returned through TabControlSettings. The tab pages below, except tabPagobriRio, have no
        /// accessor.
        /// </summary>
        private TabControl tabControlSettings;
        private TabPage tabPageCategory;
        private TabPage tabPageControlPoints;
        private TabPage tabPageCourses;
        private TabPage tabPageCompetitors;
        private TabPage tabPagePrints;
        /// <summary>
        /// Layout containers and buttons for the category area. buttonAddSubcategory and
        /// buttonCopyCategoriesToDays are the ones exposed through properties.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelCategories;
        private System.Windows.Forms.Panel panelCategoryGrid;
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
        /// File dialog fields, private and without accessors.
        /// </summary>
        private OpenFileDialog openFileDialogRace;
        private SaveFileDialog saveFileDialogHtml;
        private System.Windows.Forms.ToolTip toolTipMainForm;
        /// <summary>
        /// Controls for the competition summary area: quick-action buttons and paired fixed and
        /// value labels for race, location, date, organizer and counts.
        /// </summary>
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
        /// <summary>
        /// Competitor area layout. Of these controls, the total label, the filter combo boxes and
        /// the advanced and additional-column check boxes are exposed through properties above.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelCompetitorsMain;
        private System.Windows.Forms.Panel panelCompetitorsGrid;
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
        /// <summary>
        /// Print area controls. The radio buttons listed here choose print content and output
        /// method, and several have no accessor.
        /// </summary>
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
        /// <summary>
        /// Punch-code area layout and import button, all private.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelPunchcodesBelowMost;
        private PictureBox pictureBoxControlpointsHelp;
        private TableLayoutPanel tableLayoutPanelPunchCodes;
        private FlowLayoutPanel flowLayoutPanelPunchcodesRightMost;
        private Button buttonImport;
        /// <summary>
        /// Course area controls. listBoxCategories and comboBoxCategories are exposed, while the
        /// course add, remove and move buttons are not.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelCoursesBelowMost;
        private PictureBox pictureBoxCoursesHelp;
        private TableLayoutPanel tableLayoutPanelCourses;
        private GroupBox groupBoxCourses;
        private System.Windows.Forms.Panel panelCoursesGrid;
        private Button buttonAddCourse;
        private Label labelCourseF3;
        private Button buttonRemoveCourse;
        private Label labelCourseF5;
        private GroupBox groupBoxCourseData;
        private GroupBox groupBoxControlpointsOfCourses;
        private System.Windows.Forms.Panel panelControlpointsGrid;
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
        /// Returned by TabPagobriRio, and the name is used as written.
        /// </summary>
        private TabPage tabPagobriRio;
        private ToolStripMenuItem toolStripMenuItemFinalCategory;
        /// <summary>
        /// Declared as SortableComboBox rather than ComboBox, and exposed through
        /// ComboBoxControlCode with that same type.
        /// </summary>
        private DrameTra.SortableComboBox comboBoxControlcode;
        private System.Windows.Forms.Panel panelControlAndPunchcodesGrid;
        private Button buttonRemoveControlCode;
        private TableLayoutPanel tableLayoutPanelControlPunchGrid;
        private FlowLayoutPanel flowLayoutPanelRemoveControlpointButton;
        private Label labelRemoveControlpointF5;
        private ToolStripMenuItem toolStripMenuItemPlanStarttimes;
        private ToolStripMenuItem toolStripMenuItemInstallLicense;
        private CheckBox checkBoxNewPage;
        /// <summary>
        /// Field name used as written, and exposed through CheckBoxLoanCardFilter.
        /// </summary>
        private CheckBox checkBoxLoanCardFilder;
        private RadioButton radioButtonPrintLoanCardHolders;
        private TableLayoutPanel tableLayoutPanelCoursesHelpIcon;
        private Button buttonImportCourses;
        private TabPage tabPageCompetition;
        private TableLayoutPanel tableLayoutPanelCompetitionBelowMost;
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
        /// <summary>
        /// groupBoxUnusedNumbers and textBoxUnusedNumbers are exposed through
        /// GroupBoxCompetitionNumbersNotInUse and TextBoxUnusedNumbers.
        /// </summary>
        private GroupBox groupBoxUnusedNumbers;
        private Button buttonModifyNumbers;
        private TextBox textBoxUnusedNumbers;
        private RadioButton radioButtonByStartNumber;
        private RadioButton radioButtonPrintStartListByCourses;
        /// <summary>
        /// Backup menu items, private and without accessors.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItemBackup;
        private ToolStripMenuItem toolStripMenuItemDoBackup;
        private ToolStripMenuItem toolStripMenuItemRestoreBackup;
        private ToolStripMenuItem toolStripMenuItemBackupSettings;
        /// <summary>
        /// Live tab controls: status, activation and retry buttons, competition data labels, and
        /// map, course file, document and banner controls. None of them has a property here.
        /// </summary>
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
        /// <summary>
        /// A list view with two column headers, for live document names and files.
        /// </summary>
        private System.Windows.Forms.ListView listViewLiveDocuments;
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
        private Button buttonAddSplitPoints;
        private GroupBox groupBoxLiveAdds;
        private Button buttonLiveAddBanner;
        private Button buttonLiveRemoveBanner;
        private Button buttonRecalculatobriRio;
        private RadioButton radioButtonPrintCompetitionCheckList;
        private ToolStripMenuItem toolStripMenuItemCollectLogs;
        /// <summary>
        /// Day selector and copy-to-days buttons. Two of the copy buttons are exposed through
        /// ButtonCopyCategoriesToDays, ButtonCopyControlpointsToDays and ButtonCopyCourseToDays.
        /// </summary>
        private ComboBox comboBoxCompetitionDay;
        private Button buttonCopyCategoriesToDays;
        private Button buttonCopyControlcodesToDays;
        private Button buttonCopyCourseToDays;
        private RadioButton radioButtonCurrentDay;
        private RadioButton radioButtonAllDays;
        private GroupBox groupBoxOtherPrintSettings;
        private CheckBox checkBoxMultidayFill;
        private CheckBox checkBoxOwnPrintTitle;
        /// <summary>
        /// Teams tab controls. labelTeamCount and the team filter combo boxes are exposed, while
        /// the team buttons are private.
        /// </summary>
        private TabPage tabPageTeams;
        private Label labelFixedTeams;
        private Label labelTeams;
        private TableLayoutPanel tableLayoutPanelTeamsBelowMost;
        private GroupBox groupBoxTeams;
        private TableLayoutPanel tableLayoutPanelTeams;
        private GroupBox groupBoxTeamInfo;
        private System.Windows.Forms.Panel panelTeamsGrid;
        private GroupBox groupBoxTeamFilter;
        private FlowLayoutPanel flowLayoutPanelTeamsButtons;
        private Button buttonAddTeam;
        private Button buttonRemoveTeam;
        private System.Windows.Forms.Panel panelTeamInfoGrid;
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
        /// <summary>
        /// A list view whose three column headers are declared separately, one here and two below.
        /// </summary>
        private System.Windows.Forms.ListView listViewLiveBanners;
        private ColumnHeader liveAdBannerColumnHeaderFile;
        private ColumnHeader liveAdBannerColumnHeaderTargetLinkUrl;
        private Label labelTeamCount;
        private Button buttonSetTeamNumbers;
        private Button buttonCourseDistribution;
        private Button buttonMeaningfulSplits;
        private Button buttonClearRaceData;
        private FlowLayoutPanel flowLayoutPanelTeamsImportExport;
        private Button buttonExportTeams;
        private RadioButton radioButtonPrintBackupCards;
        private Button buttonMapPreview;
        private GroupBox groupBoxLiveCompetitionsWebAddress;
        private Button buttonLiveSendCompetitionsWebPageAddress;
        /// <summary>
        /// The name is used as written. The field is private and has no accessor.
        /// </summary>
        private TextBox textBox1;
        private CheckBox checkBoxUseCardReader;
        private GroupBox groupBoxAdvancedTeams;
        private CheckBox checkBoxReadCardsTeam;
        /// <summary>
        /// Returned by the ResultsControl property.
        /// </summary>
        private ResultsControl resultsControl;
        private ColumnHeader liveAdBannerColumnHeaderAltText;
        /// <summary>
        /// ElementHost is the Windows Forms control that can hold a WPF element inside a Windows
        /// Forms window.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHostCompetitionServer;
        /// <summary>
        /// A view type from the WPF views namespace. A WPF view needs a host such as an ElementHost
        /// to appear on a Windows Forms window.
        /// </summary>
        private CompetitionServerView competitionServerView;
        private ToolStripMenuItem toolStripMenuItemTestCardReader;
        /// <summary>
        /// Private button with no accessor, the last field declared in this class body.
        /// </summary>
        private Button buttonCopyControlcodesToClipboard;
    }
}
