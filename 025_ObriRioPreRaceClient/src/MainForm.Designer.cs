namespace ObriRio.PreRaceClient
{
    partial class MainForm
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

	    #region Windows Forms Designer generated code

        /// <summary>Required method for Designer support - do not edit
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewCompetition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpenCompetition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCloseCompetition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPlanStarttimes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRaffle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCheckCompetition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFinalCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInstallDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRunnerRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDoBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRestoreBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBackupSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInstallLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCollectLogs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemObriRioProHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxRaceInfo = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelCompetitionData = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelQuickButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonRaffle = new System.Windows.Forms.Button();
            this.buttonExamine = new System.Windows.Forms.Button();
            this.flowLayoutPanelCompetitionInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFixedRace = new System.Windows.Forms.Label();
            this.labelRace = new System.Windows.Forms.Label();
            this.labelFixedLocation = new System.Windows.Forms.Label();
            this.labelLocation = new System.Windows.Forms.Label();
            this.labelFixedDate = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelFixedOrganizer = new System.Windows.Forms.Label();
            this.labelOrganizer = new System.Windows.Forms.Label();
            this.buttonModify = new System.Windows.Forms.Button();
            this.comboBoxCompetitionDay = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanelCounts = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFixedTracks = new System.Windows.Forms.Label();
            this.labelTracks = new System.Windows.Forms.Label();
            this.labelFixedCompetitors = new System.Windows.Forms.Label();
            this.labelCompetitors = new System.Windows.Forms.Label();
            this.labelFixedCategories = new System.Windows.Forms.Label();
            this.labelCategories = new System.Windows.Forms.Label();
            this.labelFixedTeams = new System.Windows.Forms.Label();
            this.labelTeams = new System.Windows.Forms.Label();
            this.labelCompetitionFilePath = new System.Windows.Forms.Label();
            this.tabControlSettings = new System.Windows.Forms.TabControl();
            this.tabPageCategory = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelCategories = new System.Windows.Forms.TableLayoutPanel();
            this.panelCategoryGrid = new System.Windows.Forms.Panel();
            this.flowLayoutPanelCategoriesUpDown = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCategoryUp = new System.Windows.Forms.Button();
            this.buttonCategoryDown = new System.Windows.Forms.Button();
            this.buttonCopyCategoriesToDays = new System.Windows.Forms.Button();
            this.pictureBoxCategoryHelp = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanelCategoriesAddRemove = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddCategory = new System.Windows.Forms.Button();
            this.buttonAddSubcategory = new System.Windows.Forms.Button();
            this.buttonRemoveCategory = new System.Windows.Forms.Button();
            this.flowLayoutPanelLabels = new System.Windows.Forms.FlowLayoutPanel();
            this.labelF3 = new System.Windows.Forms.Label();
            this.labelCtrlF3 = new System.Windows.Forms.Label();
            this.labelF5 = new System.Windows.Forms.Label();
            this.flowLayoutPanelBigButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonImportCategories = new System.Windows.Forms.Button();
            this.groupBoxUnusedNumbers = new System.Windows.Forms.GroupBox();
            this.buttonModifyNumbers = new System.Windows.Forms.Button();
            this.textBoxUnusedNumbers = new System.Windows.Forms.TextBox();
            this.tabPageControlPoints = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelPunchcodesBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxControlpointsHelp = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelPunchCodes = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelPunchcodesRightMost = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCopyControlcodesToDays = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.tableLayoutPanelControlPunchGrid = new System.Windows.Forms.TableLayoutPanel();
            this.panelControlAndPunchcodesGrid = new System.Windows.Forms.Panel();
            this.flowLayoutPanelRemoveControlpointButton = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonRemoveControlCode = new System.Windows.Forms.Button();
            this.labelRemoveControlpointF5 = new System.Windows.Forms.Label();
            this.tabPageCourses = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelCoursesBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelCourses = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxCourses = new System.Windows.Forms.GroupBox();
            this.buttonCopyCourseToDays = new System.Windows.Forms.Button();
            this.labelCourseF5 = new System.Windows.Forms.Label();
            this.buttonRemoveCourse = new System.Windows.Forms.Button();
            this.labelCourseF3 = new System.Windows.Forms.Label();
            this.buttonAddCourse = new System.Windows.Forms.Button();
            this.panelCoursesGrid = new System.Windows.Forms.Panel();
            this.groupBoxCourseData = new System.Windows.Forms.GroupBox();
            this.groupBoxCategoriesOfCourses = new System.Windows.Forms.GroupBox();
            this.buttonRemoveCategoryFromCourse = new System.Windows.Forms.Button();
            this.buttonAddCategoryToCourse = new System.Windows.Forms.Button();
            this.comboBoxCategories = new System.Windows.Forms.ComboBox();
            this.listBoxCategories = new System.Windows.Forms.ListBox();
            this.groupBoxControlpointsOfCourses = new System.Windows.Forms.GroupBox();
            this.buttonMeaningfulSplits = new System.Windows.Forms.Button();
            this.buttonAddSplitPoints = new System.Windows.Forms.Button();
            this.buttonAddControlToAllCourses = new System.Windows.Forms.Button();
            this.comboBoxControlcode = new ObriRio.DrameTra.SortableComboBox();
            this.buttonRemoveControlpointFromCourse = new System.Windows.Forms.Button();
            this.buttonControlpointDown = new System.Windows.Forms.Button();
            this.buttonControlpointUp = new System.Windows.Forms.Button();
            this.buttonAddControlpointToCourse = new System.Windows.Forms.Button();
            this.panelControlpointsGrid = new System.Windows.Forms.Panel();
            this.tableLayoutPanelCoursesHelpIcon = new System.Windows.Forms.TableLayoutPanel();
            this.buttonImportCourses = new System.Windows.Forms.Button();
            this.buttonRecalculatobriRio = new System.Windows.Forms.Button();
            this.pictureBoxCoursesHelp = new System.Windows.Forms.PictureBox();
            this.tabPageCompetitors = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelCompetitorsMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelCompetitorsGrid = new System.Windows.Forms.Panel();
            this.tableLayoutPanelCompetitorsBottom = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelCompetitorsAddRemove = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddCompetitor = new System.Windows.Forms.Button();
            this.labelCompetitorF3 = new System.Windows.Forms.Label();
            this.buttonRemoveCompetitor = new System.Windows.Forms.Button();
            this.labelCompetitorF5 = new System.Windows.Forms.Label();
            this.pictureBoxCompetitorsHelp = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanelCompetitorsImportExportButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonImportCompetitors = new System.Windows.Forms.Button();
            this.buttonExportCompetitors = new System.Windows.Forms.Button();
            this.tableLayoutPanelCompetitorsAddRemoveVacants = new System.Windows.Forms.TableLayoutPanel();
            this.buttonAddVacants = new System.Windows.Forms.Button();
            this.buttonRemoveVacants = new System.Windows.Forms.Button();
            this.tableLayoutPanelCompetitorsAbove = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxAdvancedCompetitor = new System.Windows.Forms.GroupBox();
            this.checkBoxMultidayFill = new System.Windows.Forms.CheckBox();
            this.checkBoxAdvanced = new System.Windows.Forms.CheckBox();
            this.checkBoxAdvancedFast = new System.Windows.Forms.CheckBox();
            this.groupBoxFilters = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelCompetitorsFilter = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelCompetitorsCategoryFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.comboBoxCategoryFilter = new System.Windows.Forms.ComboBox();
            this.labelCategoryFilter = new System.Windows.Forms.Label();
            this.flowLayoutPanelCompetitorsClubFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.comboBoxClubFilter = new System.Windows.Forms.ComboBox();
            this.labelClubFilter = new System.Windows.Forms.Label();
            this.checkBoxShowAdditionalColumns = new System.Windows.Forms.CheckBox();
            this.groupBoxTotalCompetitors = new System.Windows.Forms.GroupBox();
            this.labelTotalCompetitors = new System.Windows.Forms.Label();
            this.buttonSetFilters = new System.Windows.Forms.Button();
            this.checkBoxLoanCardFilder = new System.Windows.Forms.CheckBox();
            this.tabPageTeams = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelTeamsBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxTeams = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelTeams = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxTeamInfo = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelTeamMembers = new System.Windows.Forms.TableLayoutPanel();
            this.panelTeamInfoGrid = new System.Windows.Forms.Panel();
            this.flowLayoutPanelTeamMemberButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonTeamMemberUp = new System.Windows.Forms.Button();
            this.buttonTeamMemberDown = new System.Windows.Forms.Button();
            this.panelTeamsGrid = new System.Windows.Forms.Panel();
            this.flowLayoutPanelTeamsButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddTeam = new System.Windows.Forms.Button();
            this.labelTeamF3 = new System.Windows.Forms.Label();
            this.buttonRemoveTeam = new System.Windows.Forms.Button();
            this.labelTeamF5 = new System.Windows.Forms.Label();
            this.groupBoxTeamFilter = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelTeamFilters = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelTeamFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTeamClub = new System.Windows.Forms.Label();
            this.comboBoxTeamClub = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanelTeamCategoryFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTeamCategory = new System.Windows.Forms.Label();
            this.comboBoxTeamCategory = new System.Windows.Forms.ComboBox();
            this.buttonSetTeamFilters = new System.Windows.Forms.Button();
            this.groupBoxTotalTeams = new System.Windows.Forms.GroupBox();
            this.labelTeamCount = new System.Windows.Forms.Label();
            this.flowLayoutPanelTeamImportButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonSetTeamNumbers = new System.Windows.Forms.Button();
            this.buttonCourseDistribution = new System.Windows.Forms.Button();
            this.buttonClearRaceData = new System.Windows.Forms.Button();
            this.pictureBoxTeamsHelp = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanelTeamsImportExport = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonExportTeams = new System.Windows.Forms.Button();
            this.buttonImportTeams = new System.Windows.Forms.Button();
            this.tabPagePrints = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelPrintsBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelPrints = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxPrints = new System.Windows.Forms.GroupBox();
            this.radioButtonPrintBackupCards = new System.Windows.Forms.RadioButton();
            this.radioButtonPrintCompetitionCheckList = new System.Windows.Forms.RadioButton();
            this.radioButtonPrintStartListByCourses = new System.Windows.Forms.RadioButton();
            this.radioButtonByStartNumber = new System.Windows.Forms.RadioButton();
            this.radioButtonCompetitorsByCategories = new System.Windows.Forms.RadioButton();
            this.radioButtonByClubsByCategory = new System.Windows.Forms.RadioButton();
            this.radioButtonByClubsByTimes = new System.Windows.Forms.RadioButton();
            this.radioButtonPrintLoanCardHolders = new System.Windows.Forms.RadioButton();
            this.radioButtonCompetitorsCountByClubs = new System.Windows.Forms.RadioButton();
            this.comboBoxEmitSpikes = new System.Windows.Forms.ComboBox();
            this.radioButtonEmitByCourse = new System.Windows.Forms.RadioButton();
            this.comboBoxEmitCourses = new System.Windows.Forms.ComboBox();
            this.radioButtonEmitCheckmarks = new System.Windows.Forms.RadioButton();
            this.radioButtonSummary = new System.Windows.Forms.RadioButton();
            this.radioButtonCardCount = new System.Windows.Forms.RadioButton();
            this.radioButtonCategoryInfo = new System.Windows.Forms.RadioButton();
            this.radioButtonByClubs = new System.Windows.Forms.RadioButton();
            this.radioButtonByCategoryNumber = new System.Windows.Forms.RadioButton();
            this.radioButtonByCategoryStart = new System.Windows.Forms.RadioButton();
            this.radioButtonByCategoriesAlphabetical = new System.Windows.Forms.RadioButton();
            this.radioButtonByStarttimes = new System.Windows.Forms.RadioButton();
            this.groupBoxPrintMethod = new System.Windows.Forms.GroupBox();
            this.radioButtonHtml = new System.Windows.Forms.RadioButton();
            this.radioButtonPrinter = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanelPrintButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonPrintPreview = new System.Windows.Forms.Button();
            this.buttonPageSettings = new System.Windows.Forms.Button();
            this.buttonFont = new System.Windows.Forms.Button();
            this.groupBoxOtherPrintSettings = new System.Windows.Forms.GroupBox();
            this.checkBoxOwnPrintTitle = new System.Windows.Forms.CheckBox();
            this.radioButtonAllDays = new System.Windows.Forms.RadioButton();
            this.radioButtonCurrentDay = new System.Windows.Forms.RadioButton();
            this.checkBoxNewPage = new System.Windows.Forms.CheckBox();
            this.pictureBoxPrintHelp = new System.Windows.Forms.PictureBox();
            this.tabPageCompetition = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelCompetitionBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.labelCompetitionStatus = new System.Windows.Forms.Label();
            this.groupBoxCommPorts = new System.Windows.Forms.GroupBox();
            this.textBoxCommPort2 = new System.Windows.Forms.TextBox();
            this.numericUpDownCommPort1 = new System.Windows.Forms.NumericUpDown();
            this.textBoxIP = new System.Windows.Forms.TextBox();
            this.groupBoxCompetitionLiveEvents = new System.Windows.Forms.GroupBox();
            this.groupBoxLiveEmpty = new System.Windows.Forms.GroupBox();
            this.textBoxLiveSendMessage = new System.Windows.Forms.TextBox();
            this.buttonLiveSendMessage = new System.Windows.Forms.Button();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.checkBoxCompetitionLiveServiceActivated = new System.Windows.Forms.CheckBox();
            this.labelCompetitionLiveTabNotActivated = new System.Windows.Forms.Label();
            this.pictureBoxCompetitionTabHelp = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelCompetitionTabStartStopButton = new System.Windows.Forms.TableLayoutPanel();
            this.buttonStartStopCompetition = new System.Windows.Forms.Button();
            this.flowLayoutPanelCompetitionTabBackupError = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxBackupError = new System.Windows.Forms.PictureBox();
            this.textBoxBackupError = new System.Windows.Forms.TextBox();
            this.tabPagobriRio = new System.Windows.Forms.TabPage();
            this.resultsControl = new ObriRio.ResultClient.ResultsControl();
            this.tabPageLive = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelLiveBottomMost = new System.Windows.Forms.TableLayoutPanel();
            this.buttonLiveRequestButton = new System.Windows.Forms.Button();
            this.labelLiveStatus = new System.Windows.Forms.Label();
            this.buttonLiveActivation = new System.Windows.Forms.Button();
            this.tableLayoutPanelLiveData = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxLiveCompetitionData = new System.Windows.Forms.GroupBox();
            this.buttonLiveIdChange = new System.Windows.Forms.Button();
            this.labelLiveCompetitionDataCategoriesCount = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataCategoriesHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataCompetitorsCount = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataCompetitorCountHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataCourseCount = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataCourseCountHeader = new System.Windows.Forms.Label();
            this.buttonLiveUpdateCompetitionData = new System.Windows.Forms.Button();
            this.labelLiveCompetitionDataUpdated = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataUpdatedHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataLiveKey = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataLiveKeyHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataDate = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataDateHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataLocation = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataLocationHeader = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataName = new System.Windows.Forms.Label();
            this.labelLiveCompetitionDataNameHeader = new System.Windows.Forms.Label();
            this.groupBoxLiveCompetitionSettings = new System.Windows.Forms.GroupBox();
            this.buttonLiveCompetitionSettingsUpdateCoursesShowTime = new System.Windows.Forms.Button();
            this.textBoxLiveCompetitionSettingsShowCourses = new System.Windows.Forms.TextBox();
            this.labelLiveCompetitionSettingsShowCourses = new System.Windows.Forms.Label();
            this.buttonLiveCompetitionSettingsUpdateMapShowTime = new System.Windows.Forms.Button();
            this.textBoxLiveCompetitionSettingsShowMap = new System.Windows.Forms.TextBox();
            this.labelLiveCompetitionSettingsShowMap = new System.Windows.Forms.Label();
            this.buttonLiveRemoveIofXml = new System.Windows.Forms.Button();
            this.buttonLiveAddIofXml = new System.Windows.Forms.Button();
            this.labelLiveCompetitionSettingsCoursesFile = new System.Windows.Forms.Label();
            this.labelLiveCompetitionSettingsCoursesFileHeader = new System.Windows.Forms.Label();
            this.buttonLiveRemoveMap = new System.Windows.Forms.Button();
            this.buttonLiveAddMap = new System.Windows.Forms.Button();
            this.labelLiveCompetitionSettingsMap = new System.Windows.Forms.Label();
            this.labelLiveCompetitionSettingsMapFileHeader = new System.Windows.Forms.Label();
            this.tableLayoutPanelLiveDocuments = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxLiveDocuments = new System.Windows.Forms.GroupBox();
            this.buttonLiveRemoveDocument = new System.Windows.Forms.Button();
            this.buttonLiveAddDocument = new System.Windows.Forms.Button();
            this.listViewLiveDocuments = new System.Windows.Forms.ListView();
            this.columnHeaderLiveDocumentName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLiveDocumentFile = new System.Windows.Forms.ColumnHeader();
            this.groupBoxLiveAdds = new System.Windows.Forms.GroupBox();
            this.listViewLiveBanners = new System.Windows.Forms.ListView();
            this.columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTargetLinkUrl = new System.Windows.Forms.ColumnHeader();
            this.buttonLiveRemoveBanner = new System.Windows.Forms.Button();
            this.buttonLiveAddBanner = new System.Windows.Forms.Button();
            this.buttonLiveRetry = new System.Windows.Forms.Button();
            this.openFileDialogRace = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogHtml = new System.Windows.Forms.SaveFileDialog();
            this.toolTipMainForm = new System.Windows.Forms.ToolTip(this.components);
            this.menuStripMain.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.groupBoxRaceInfo.SuspendLayout();
            this.tableLayoutPanelCompetitionData.SuspendLayout();
            this.flowLayoutPanelQuickButtons.SuspendLayout();
            this.flowLayoutPanelCompetitionInfo.SuspendLayout();
            this.flowLayoutPanelCounts.SuspendLayout();
            this.tabControlSettings.SuspendLayout();
            this.tabPageCategory.SuspendLayout();
            this.tableLayoutPanelCategories.SuspendLayout();
            this.flowLayoutPanelCategoriesUpDown.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCategoryHelp)).BeginInit();
            this.flowLayoutPanelCategoriesAddRemove.SuspendLayout();
            this.flowLayoutPanelLabels.SuspendLayout();
            this.flowLayoutPanelBigButtons.SuspendLayout();
            this.groupBoxUnusedNumbers.SuspendLayout();
            this.tabPageControlPoints.SuspendLayout();
            this.tableLayoutPanelPunchcodesBelowMost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxControlpointsHelp)).BeginInit();
            this.tableLayoutPanelPunchCodes.SuspendLayout();
            this.flowLayoutPanelPunchcodesRightMost.SuspendLayout();
            this.tableLayoutPanelControlPunchGrid.SuspendLayout();
            this.flowLayoutPanelRemoveControlpointButton.SuspendLayout();
            this.tabPageCourses.SuspendLayout();
            this.tableLayoutPanelCoursesBelowMost.SuspendLayout();
            this.tableLayoutPanelCourses.SuspendLayout();
            this.groupBoxCourses.SuspendLayout();
            this.groupBoxCourseData.SuspendLayout();
            this.groupBoxCategoriesOfCourses.SuspendLayout();
            this.groupBoxControlpointsOfCourses.SuspendLayout();
            this.tableLayoutPanelCoursesHelpIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCoursesHelp)).BeginInit();
            this.tabPageCompetitors.SuspendLayout();
            this.tableLayoutPanelCompetitorsMain.SuspendLayout();
            this.tableLayoutPanelCompetitorsBottom.SuspendLayout();
            this.flowLayoutPanelCompetitorsAddRemove.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompetitorsHelp)).BeginInit();
            this.flowLayoutPanelCompetitorsImportExportButtons.SuspendLayout();
            this.tableLayoutPanelCompetitorsAddRemoveVacants.SuspendLayout();
            this.tableLayoutPanelCompetitorsAbove.SuspendLayout();
            this.groupBoxAdvancedCompetitor.SuspendLayout();
            this.groupBoxFilters.SuspendLayout();
            this.tableLayoutPanelCompetitorsFilter.SuspendLayout();
            this.flowLayoutPanelCompetitorsCategoryFilter.SuspendLayout();
            this.flowLayoutPanelCompetitorsClubFilter.SuspendLayout();
            this.groupBoxTotalCompetitors.SuspendLayout();
            this.tabPageTeams.SuspendLayout();
            this.tableLayoutPanelTeamsBelowMost.SuspendLayout();
            this.groupBoxTeams.SuspendLayout();
            this.tableLayoutPanelTeams.SuspendLayout();
            this.groupBoxTeamInfo.SuspendLayout();
            this.tableLayoutPanelTeamMembers.SuspendLayout();
            this.flowLayoutPanelTeamMemberButtons.SuspendLayout();
            this.flowLayoutPanelTeamsButtons.SuspendLayout();
            this.groupBoxTeamFilter.SuspendLayout();
            this.tableLayoutPanelTeamFilters.SuspendLayout();
            this.flowLayoutPanelTeamFilter.SuspendLayout();
            this.flowLayoutPanelTeamCategoryFilter.SuspendLayout();
            this.groupBoxTotalTeams.SuspendLayout();
            this.flowLayoutPanelTeamImportButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamsHelp)).BeginInit();
            this.flowLayoutPanelTeamsImportExport.SuspendLayout();
            this.tabPagePrints.SuspendLayout();
            this.tableLayoutPanelPrintsBelowMost.SuspendLayout();
            this.tableLayoutPanelPrints.SuspendLayout();
            this.groupBoxPrints.SuspendLayout();
            this.groupBoxPrintMethod.SuspendLayout();
            this.flowLayoutPanelPrintButtons.SuspendLayout();
            this.groupBoxOtherPrintSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrintHelp)).BeginInit();
            this.tabPageCompetition.SuspendLayout();
            this.tableLayoutPanelCompetitionBelowMost.SuspendLayout();
            this.groupBoxCommPorts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCommPort1)).BeginInit();
            this.groupBoxCompetitionLiveEvents.SuspendLayout();
            this.groupBoxLiveEmpty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompetitionTabHelp)).BeginInit();
            this.tableLayoutPanelCompetitionTabStartStopButton.SuspendLayout();
            this.flowLayoutPanelCompetitionTabBackupError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackupError)).BeginInit();
            this.tabPagobriRio.SuspendLayout();
            this.tabPageLive.SuspendLayout();
            this.tableLayoutPanelLiveBottomMost.SuspendLayout();
            this.tableLayoutPanelLiveData.SuspendLayout();
            this.groupBoxLiveCompetitionData.SuspendLayout();
            this.groupBoxLiveCompetitionSettings.SuspendLayout();
            this.tableLayoutPanelLiveDocuments.SuspendLayout();
            this.groupBoxLiveDocuments.SuspendLayout();
            this.groupBoxLiveAdds.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemTools,
            this.toolStripMenuItemHelp});
            resources.ApplyResources(this.menuStripMain, "menuStripMain");
            this.menuStripMain.Name = "menuStripMain";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewCompetition,
            this.toolStripMenuItemOpenCompetition,
            this.toolStripMenuItemCloseCompetition,
            this.toolStripMenuItem1,
            this.toolStripMenuItemExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            resources.ApplyResources(this.toolStripMenuItemFile, "toolStripMenuItemFile");
            // 
            // toolStripMenuItemNewCompetition
            // 
            resources.ApplyResources(this.toolStripMenuItemNewCompetition, "toolStripMenuItemNewCompetition");
            this.toolStripMenuItemNewCompetition.Name = "toolStripMenuItemNewCompetition";
            this.toolStripMenuItemNewCompetition.Click += new System.EventHandler(this.ToolStripMenuItemNewCompetitionClick);
            // 
            // toolStripMenuItemOpenCompetition
            // 
            resources.ApplyResources(this.toolStripMenuItemOpenCompetition, "toolStripMenuItemOpenCompetition");
            this.toolStripMenuItemOpenCompetition.Name = "toolStripMenuItemOpenCompetition";
            this.toolStripMenuItemOpenCompetition.Click += new System.EventHandler(this.ToolStripMenuItemOpenCompetitionClick);
            // 
            // toolStripMenuItemCloseCompetition
            // 
            resources.ApplyResources(this.toolStripMenuItemCloseCompetition, "toolStripMenuItemCloseCompetition");
            this.toolStripMenuItemCloseCompetition.Name = "toolStripMenuItemCloseCompetition";
            this.toolStripMenuItemCloseCompetition.Click += new System.EventHandler(this.ToolStripMenuItemCloseCompetitionClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItemExit
            // 
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExitClick);
            // 
            // toolStripMenuItemTools
            // 
            this.toolStripMenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPlanStarttimes,
            this.toolStripMenuItemRaffle,
            this.toolStripMenuItemCheckCompetition,
            this.toolStripMenuItemFinalCategory,
            this.toolStripMenuItemInstallDatabase,
            this.toolStripMenuItemRunnerRegister,
            this.toolStripMenuItemBackup});
            this.toolStripMenuItemTools.Name = "toolStripMenuItemTools";
            resources.ApplyResources(this.toolStripMenuItemTools, "toolStripMenuItemTools");
            // 
            // toolStripMenuItemPlanStarttimes
            // 
            resources.ApplyResources(this.toolStripMenuItemPlanStarttimes, "toolStripMenuItemPlanStarttimes");
            this.toolStripMenuItemPlanStarttimes.Name = "toolStripMenuItemPlanStarttimes";
            this.toolStripMenuItemPlanStarttimes.Click += new System.EventHandler(this.toolStripMenuItemPlanStarttimes_Click);
            // 
            // toolStripMenuItemRaffle
            // 
            resources.ApplyResources(this.toolStripMenuItemRaffle, "toolStripMenuItemRaffle");
            this.toolStripMenuItemRaffle.Name = "toolStripMenuItemRaffle";
            this.toolStripMenuItemRaffle.Click += new System.EventHandler(this.ToolStripMenuItemRaffleClick);
            // 
            // toolStripMenuItemCheckCompetition
            // 
            resources.ApplyResources(this.toolStripMenuItemCheckCompetition, "toolStripMenuItemCheckCompetition");
            this.toolStripMenuItemCheckCompetition.Name = "toolStripMenuItemCheckCompetition";
            this.toolStripMenuItemCheckCompetition.Click += new System.EventHandler(this.ToolStripMenuItemCheckCompetitionClick);
            // 
            // toolStripMenuItemFinalCategory
            // 
            resources.ApplyResources(this.toolStripMenuItemFinalCategory, "toolStripMenuItemFinalCategory");
            this.toolStripMenuItemFinalCategory.Name = "toolStripMenuItemFinalCategory";
            this.toolStripMenuItemFinalCategory.Click += new System.EventHandler(this.toolStripMenuItemFinalCategory_Click);
            // 
            // toolStripMenuItemInstallDatabase
            // 
            resources.ApplyResources(this.toolStripMenuItemInstallDatabase, "toolStripMenuItemInstallDatabase");
            this.toolStripMenuItemInstallDatabase.Name = "toolStripMenuItemInstallDatabase";
            this.toolStripMenuItemInstallDatabase.Click += new System.EventHandler(this.toolStripMenuItemInstallDatabase_Click);
            // 
            // toolStripMenuItemRunnerRegister
            // 
            resources.ApplyResources(this.toolStripMenuItemRunnerRegister, "toolStripMenuItemRunnerRegister");
            this.toolStripMenuItemRunnerRegister.Name = "toolStripMenuItemRunnerRegister";
            this.toolStripMenuItemRunnerRegister.Click += new System.EventHandler(this.toolStripMenuItemRunnerRegister_Click);
            // 
            // toolStripMenuItemBackup
            // 
            this.toolStripMenuItemBackup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDoBackup,
            this.toolStripMenuItemRestoreBackup,
            this.toolStripMenuItemBackupSettings});
            resources.ApplyResources(this.toolStripMenuItemBackup, "toolStripMenuItemBackup");
            this.toolStripMenuItemBackup.Name = "toolStripMenuItemBackup";
            // 
            // toolStripMenuItemDoBackup
            // 
            resources.ApplyResources(this.toolStripMenuItemDoBackup, "toolStripMenuItemDoBackup");
            this.toolStripMenuItemDoBackup.Name = "toolStripMenuItemDoBackup";
            this.toolStripMenuItemDoBackup.Click += new System.EventHandler(this.toolStripMenuItemDoBackup_Click);
            // 
            // toolStripMenuItemRestoreBackup
            // 
            resources.ApplyResources(this.toolStripMenuItemRestoreBackup, "toolStripMenuItemRestoreBackup");
            this.toolStripMenuItemRestoreBackup.Name = "toolStripMenuItemRestoreBackup";
            this.toolStripMenuItemRestoreBackup.Click += new System.EventHandler(this.toolStripMenuItemRestoreBackup_Click);
            // 
            // toolStripMenuItemBackupSettings
            // 
            resources.ApplyResources(this.toolStripMenuItemBackupSettings, "toolStripMenuItemBackupSettings");
            this.toolStripMenuItemBackupSettings.Name = "toolStripMenuItemBackupSettings";
            this.toolStripMenuItemBackupSettings.Click += new System.EventHandler(this.toolStripMenuItemBackupSettings_Click);
            // 
            // toolStripMenuItemHelp
            // 
            this.toolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemInstallLicense,
            this.toolStripMenuItemCollectLogs,
            this.toolStripMenuItemObriRioProHelp,
            this.toolStripMenuItemAbout});
            this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
            resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
            // 
            // toolStripMenuItemInstallLicense
            // 
            resources.ApplyResources(this.toolStripMenuItemInstallLicense, "toolStripMenuItemInstallLicense");
            this.toolStripMenuItemInstallLicense.Name = "toolStripMenuItemInstallLicense";
            this.toolStripMenuItemInstallLicense.Click += new System.EventHandler(this.toolStripMenuItemInstallLicense_Click);
            // 
            // toolStripMenuItemCollectLogs
            // 
            resources.ApplyResources(this.toolStripMenuItemCollectLogs, "toolStripMenuItemCollectLogs");
            this.toolStripMenuItemCollectLogs.Name = "toolStripMenuItemCollectLogs";
            this.toolStripMenuItemCollectLogs.Click += new System.EventHandler(this.toolStripMenuItemCollectLogs_Click);
            // 
            // toolStripMenuItemObriRioProHelp
            // 
            resources.ApplyResources(this.toolStripMenuItemObriRioProHelp, "toolStripMenuItemObriRioProHelp");
            this.toolStripMenuItemObriRioProHelp.Name = "toolStripMenuItemObriRioProHelp";
            this.toolStripMenuItemObriRioProHelp.Click += new System.EventHandler(this.ToolStripMenuItemObriRioProHelpClick);
            // 
            // toolStripMenuItemAbout
            // 
            resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
            this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
            this.toolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAboutClick);
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxRaceInfo, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.tabControlSettings, 0, 1);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // groupBoxRaceInfo
            // 
            resources.ApplyResources(this.groupBoxRaceInfo, "groupBoxRaceInfo");
            this.groupBoxRaceInfo.Controls.Add(this.tableLayoutPanelCompetitionData);
            this.groupBoxRaceInfo.Name = "groupBoxRaceInfo";
            this.groupBoxRaceInfo.TabStop = false;
            // 
            // tableLayoutPanelCompetitionData
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitionData, "tableLayoutPanelCompetitionData");
            this.tableLayoutPanelCompetitionData.Controls.Add(this.flowLayoutPanelQuickButtons, 2, 0);
            this.tableLayoutPanelCompetitionData.Controls.Add(this.flowLayoutPanelCompetitionInfo, 0, 0);
            this.tableLayoutPanelCompetitionData.Controls.Add(this.flowLayoutPanelCounts, 1, 0);
            this.tableLayoutPanelCompetitionData.Name = "tableLayoutPanelCompetitionData";
            // 
            // flowLayoutPanelQuickButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelQuickButtons, "flowLayoutPanelQuickButtons");
            this.flowLayoutPanelQuickButtons.Controls.Add(this.buttonNew);
            this.flowLayoutPanelQuickButtons.Controls.Add(this.buttonOpen);
            this.flowLayoutPanelQuickButtons.Controls.Add(this.buttonRaffle);
            this.flowLayoutPanelQuickButtons.Controls.Add(this.buttonExamine);
            this.flowLayoutPanelQuickButtons.Name = "flowLayoutPanelQuickButtons";
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.ButtonNewClick);
            // 
            // buttonOpen
            // 
            resources.ApplyResources(this.buttonOpen, "buttonOpen");
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.ButtonOpenClick);
            // 
            // buttonRaffle
            // 
            resources.ApplyResources(this.buttonRaffle, "buttonRaffle");
            this.buttonRaffle.Name = "buttonRaffle";
            this.buttonRaffle.UseVisualStyleBackColor = true;
            this.buttonRaffle.Click += new System.EventHandler(this.ButtonRaffleClick);
            // 
            // buttonExamine
            // 
            resources.ApplyResources(this.buttonExamine, "buttonExamine");
            this.buttonExamine.Name = "buttonExamine";
            this.buttonExamine.UseVisualStyleBackColor = true;
            this.buttonExamine.Click += new System.EventHandler(this.ButtonExamineClick);
            // 
            // flowLayoutPanelCompetitionInfo
            // 
            resources.ApplyResources(this.flowLayoutPanelCompetitionInfo, "flowLayoutPanelCompetitionInfo");
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelFixedRace);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelRace);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelFixedLocation);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelLocation);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelFixedDate);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelDate);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelFixedOrganizer);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.labelOrganizer);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.buttonModify);
            this.flowLayoutPanelCompetitionInfo.Controls.Add(this.comboBoxCompetitionDay);
            this.flowLayoutPanelCompetitionInfo.Name = "flowLayoutPanelCompetitionInfo";
            // 
            // labelFixedRace
            // 
            resources.ApplyResources(this.labelFixedRace, "labelFixedRace");
            this.labelFixedRace.Name = "labelFixedRace";
            // 
            // labelRace
            // 
            resources.ApplyResources(this.labelRace, "labelRace");
            this.labelRace.Name = "labelRace";
            // 
            // labelFixedLocation
            // 
            resources.ApplyResources(this.labelFixedLocation, "labelFixedLocation");
            this.labelFixedLocation.Name = "labelFixedLocation";
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Name = "labelLocation";
            // 
            // labelFixedDate
            // 
            resources.ApplyResources(this.labelFixedDate, "labelFixedDate");
            this.labelFixedDate.Name = "labelFixedDate";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // labelFixedOrganizer
            // 
            resources.ApplyResources(this.labelFixedOrganizer, "labelFixedOrganizer");
            this.labelFixedOrganizer.Name = "labelFixedOrganizer";
            // 
            // labelOrganizer
            // 
            resources.ApplyResources(this.labelOrganizer, "labelOrganizer");
            this.labelOrganizer.Name = "labelOrganizer";
            // 
            // buttonModify
            // 
            resources.ApplyResources(this.buttonModify, "buttonModify");
            this.buttonModify.Name = "buttonModify";
            this.buttonModify.UseCompatibleTextRendering = true;
            this.buttonModify.UseVisualStyleBackColor = true;
            this.buttonModify.Click += new System.EventHandler(this.ButtonModifyClick);
            // 
            // comboBoxCompetitionDay
            // 
            this.comboBoxCompetitionDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCompetitionDay.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCompetitionDay, "comboBoxCompetitionDay");
            this.comboBoxCompetitionDay.Name = "comboBoxCompetitionDay";
            this.comboBoxCompetitionDay.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompetitionDay_SelectedIndexChanged);
            // 
            // flowLayoutPanelCounts
            // 
            resources.ApplyResources(this.flowLayoutPanelCounts, "flowLayoutPanelCounts");
            this.flowLayoutPanelCounts.Controls.Add(this.labelFixedTracks);
            this.flowLayoutPanelCounts.Controls.Add(this.labelTracks);
            this.flowLayoutPanelCounts.Controls.Add(this.labelFixedCompetitors);
            this.flowLayoutPanelCounts.Controls.Add(this.labelCompetitors);
            this.flowLayoutPanelCounts.Controls.Add(this.labelFixedCategories);
            this.flowLayoutPanelCounts.Controls.Add(this.labelCategories);
            this.flowLayoutPanelCounts.Controls.Add(this.labelFixedTeams);
            this.flowLayoutPanelCounts.Controls.Add(this.labelTeams);
            this.flowLayoutPanelCounts.Controls.Add(this.labelCompetitionFilePath);
            this.flowLayoutPanelCounts.Name = "flowLayoutPanelCounts";
            // 
            // labelFixedTracks
            // 
            resources.ApplyResources(this.labelFixedTracks, "labelFixedTracks");
            this.labelFixedTracks.Name = "labelFixedTracks";
            // 
            // labelTracks
            // 
            resources.ApplyResources(this.labelTracks, "labelTracks");
            this.labelTracks.Name = "labelTracks";
            // 
            // labelFixedCompetitors
            // 
            resources.ApplyResources(this.labelFixedCompetitors, "labelFixedCompetitors");
            this.labelFixedCompetitors.Name = "labelFixedCompetitors";
            // 
            // labelCompetitors
            // 
            resources.ApplyResources(this.labelCompetitors, "labelCompetitors");
            this.labelCompetitors.Name = "labelCompetitors";
            // 
            // labelFixedCategories
            // 
            resources.ApplyResources(this.labelFixedCategories, "labelFixedCategories");
            this.labelFixedCategories.Name = "labelFixedCategories";
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.Name = "labelCategories";
            // 
            // labelFixedTeams
            // 
            resources.ApplyResources(this.labelFixedTeams, "labelFixedTeams");
            this.labelFixedTeams.Name = "labelFixedTeams";
            // 
            // labelTeams
            // 
            resources.ApplyResources(this.labelTeams, "labelTeams");
            this.labelTeams.Name = "labelTeams";
            // 
            // labelCompetitionFilePath
            // 
            resources.ApplyResources(this.labelCompetitionFilePath, "labelCompetitionFilePath");
            this.labelCompetitionFilePath.Name = "labelCompetitionFilePath";
            this.labelCompetitionFilePath.Click += new System.EventHandler(this.labelCompetitionFilePath_Click);
            // 
            // tabControlSettings
            // 
            resources.ApplyResources(this.tabControlSettings, "tabControlSettings");
            this.tabControlSettings.Controls.Add(this.tabPageCategory);
            this.tabControlSettings.Controls.Add(this.tabPageControlPoints);
            this.tabControlSettings.Controls.Add(this.tabPageCourses);
            this.tabControlSettings.Controls.Add(this.tabPageCompetitors);
            this.tabControlSettings.Controls.Add(this.tabPageTeams);
            this.tabControlSettings.Controls.Add(this.tabPagePrints);
            this.tabControlSettings.Controls.Add(this.tabPageCompetition);
            this.tabControlSettings.Controls.Add(this.tabPagobriRio);
            this.tabControlSettings.Controls.Add(this.tabPageLive);
            this.tabControlSettings.Name = "tabControlSettings";
            this.tabControlSettings.SelectedIndex = 0;
            this.tabControlSettings.SelectedIndexChanged += new System.EventHandler(this.TabControlSettingsSelectedIndexChanged);
            this.tabControlSettings.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.TabControlSettingsSelecting);
            this.tabControlSettings.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.TabControlSettingsDeselecting);
            // 
            // tabPageCategory
            // 
            this.tabPageCategory.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCategory.Controls.Add(this.tableLayoutPanelCategories);
            resources.ApplyResources(this.tabPageCategory, "tabPageCategory");
            this.tabPageCategory.Name = "tabPageCategory";
            // 
            // tableLayoutPanelCategories
            // 
            resources.ApplyResources(this.tableLayoutPanelCategories, "tableLayoutPanelCategories");
            this.tableLayoutPanelCategories.Controls.Add(this.panelCategoryGrid, 0, 0);
            this.tableLayoutPanelCategories.Controls.Add(this.flowLayoutPanelCategoriesUpDown, 3, 0);
            this.tableLayoutPanelCategories.Controls.Add(this.pictureBoxCategoryHelp, 3, 1);
            this.tableLayoutPanelCategories.Controls.Add(this.flowLayoutPanelCategoriesAddRemove, 0, 1);
            this.tableLayoutPanelCategories.Controls.Add(this.flowLayoutPanelLabels, 1, 1);
            this.tableLayoutPanelCategories.Controls.Add(this.flowLayoutPanelBigButtons, 2, 1);
            this.tableLayoutPanelCategories.Name = "tableLayoutPanelCategories";
            // 
            // panelCategoryGrid
            // 
            resources.ApplyResources(this.panelCategoryGrid, "panelCategoryGrid");
            this.panelCategoryGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelCategories.SetColumnSpan(this.panelCategoryGrid, 3);
            this.panelCategoryGrid.Name = "panelCategoryGrid";
            // 
            // flowLayoutPanelCategoriesUpDown
            // 
            resources.ApplyResources(this.flowLayoutPanelCategoriesUpDown, "flowLayoutPanelCategoriesUpDown");
            this.flowLayoutPanelCategoriesUpDown.Controls.Add(this.buttonCategoryUp);
            this.flowLayoutPanelCategoriesUpDown.Controls.Add(this.buttonCategoryDown);
            this.flowLayoutPanelCategoriesUpDown.Controls.Add(this.buttonCopyCategoriesToDays);
            this.flowLayoutPanelCategoriesUpDown.Name = "flowLayoutPanelCategoriesUpDown";
            // 
            // buttonCategoryUp
            // 
            resources.ApplyResources(this.buttonCategoryUp, "buttonCategoryUp");
            this.buttonCategoryUp.Name = "buttonCategoryUp";
            this.buttonCategoryUp.UseVisualStyleBackColor = true;
            this.buttonCategoryUp.Click += new System.EventHandler(this.ButtonCategoryUpClick);
            // 
            // buttonCategoryDown
            // 
            resources.ApplyResources(this.buttonCategoryDown, "buttonCategoryDown");
            this.buttonCategoryDown.Name = "buttonCategoryDown";
            this.buttonCategoryDown.UseVisualStyleBackColor = true;
            this.buttonCategoryDown.Click += new System.EventHandler(this.ButtonCategoryDownClick);
            // 
            // buttonCopyCategoriesToDays
            // 
            resources.ApplyResources(this.buttonCopyCategoriesToDays, "buttonCopyCategoriesToDays");
            this.buttonCopyCategoriesToDays.Name = "buttonCopyCategoriesToDays";
            this.toolTipMainForm.SetToolTip(this.buttonCopyCategoriesToDays, resources.GetString("buttonCopyCategoriesToDays.ToolTip"));
            this.buttonCopyCategoriesToDays.UseVisualStyleBackColor = true;
            this.buttonCopyCategoriesToDays.Click += new System.EventHandler(this.buttonCopyCategoriesToDays_Click);
            // 
            // pictureBoxCategoryHelp
            // 
            resources.ApplyResources(this.pictureBoxCategoryHelp, "pictureBoxCategoryHelp");
            this.pictureBoxCategoryHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxCategoryHelp.Name = "pictureBoxCategoryHelp";
            this.pictureBoxCategoryHelp.TabStop = false;
            this.pictureBoxCategoryHelp.Click += new System.EventHandler(this.PictureBoxCategoryHelpClick);
            // 
            // flowLayoutPanelCategoriesAddRemove
            // 
            resources.ApplyResources(this.flowLayoutPanelCategoriesAddRemove, "flowLayoutPanelCategoriesAddRemove");
            this.flowLayoutPanelCategoriesAddRemove.Controls.Add(this.buttonAddCategory);
            this.flowLayoutPanelCategoriesAddRemove.Controls.Add(this.buttonAddSubcategory);
            this.flowLayoutPanelCategoriesAddRemove.Controls.Add(this.buttonRemoveCategory);
            this.flowLayoutPanelCategoriesAddRemove.Name = "flowLayoutPanelCategoriesAddRemove";
            // 
            // buttonAddCategory
            // 
            resources.ApplyResources(this.buttonAddCategory, "buttonAddCategory");
            this.buttonAddCategory.Name = "buttonAddCategory";
            this.buttonAddCategory.UseCompatibleTextRendering = true;
            this.buttonAddCategory.UseVisualStyleBackColor = true;
            this.buttonAddCategory.Click += new System.EventHandler(this.ButtonAddCategoryClick);
            // 
            // buttonAddSubcategory
            // 
            resources.ApplyResources(this.buttonAddSubcategory, "buttonAddSubcategory");
            this.buttonAddSubcategory.Name = "buttonAddSubcategory";
            this.buttonAddSubcategory.UseCompatibleTextRendering = true;
            this.buttonAddSubcategory.UseVisualStyleBackColor = true;
            this.buttonAddSubcategory.Click += new System.EventHandler(this.ButtonAddSubcategoryClick);
            // 
            // buttonRemoveCategory
            // 
            resources.ApplyResources(this.buttonRemoveCategory, "buttonRemoveCategory");
            this.buttonRemoveCategory.Name = "buttonRemoveCategory";
            this.buttonRemoveCategory.UseCompatibleTextRendering = true;
            this.buttonRemoveCategory.UseVisualStyleBackColor = true;
            this.buttonRemoveCategory.Click += new System.EventHandler(this.ButtonRemoveCategoryClick);
            // 
            // flowLayoutPanelLabels
            // 
            resources.ApplyResources(this.flowLayoutPanelLabels, "flowLayoutPanelLabels");
            this.flowLayoutPanelLabels.Controls.Add(this.labelF3);
            this.flowLayoutPanelLabels.Controls.Add(this.labelCtrlF3);
            this.flowLayoutPanelLabels.Controls.Add(this.labelF5);
            this.flowLayoutPanelLabels.Name = "flowLayoutPanelLabels";
            // 
            // labelF3
            // 
            resources.ApplyResources(this.labelF3, "labelF3");
            this.labelF3.Name = "labelF3";
            // 
            // labelCtrlF3
            // 
            resources.ApplyResources(this.labelCtrlF3, "labelCtrlF3");
            this.labelCtrlF3.Name = "labelCtrlF3";
            // 
            // labelF5
            // 
            resources.ApplyResources(this.labelF5, "labelF5");
            this.labelF5.Name = "labelF5";
            // 
            // flowLayoutPanelBigButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelBigButtons, "flowLayoutPanelBigButtons");
            this.flowLayoutPanelBigButtons.Controls.Add(this.buttonImportCategories);
            this.flowLayoutPanelBigButtons.Controls.Add(this.groupBoxUnusedNumbers);
            this.flowLayoutPanelBigButtons.Name = "flowLayoutPanelBigButtons";
            // 
            // buttonImportCategories
            // 
            resources.ApplyResources(this.buttonImportCategories, "buttonImportCategories");
            this.buttonImportCategories.Name = "buttonImportCategories";
            this.buttonImportCategories.UseCompatibleTextRendering = true;
            this.buttonImportCategories.UseVisualStyleBackColor = true;
            this.buttonImportCategories.Click += new System.EventHandler(this.ButtonImportCategoriesClick);
            // 
            // groupBoxUnusedNumbers
            // 
            this.groupBoxUnusedNumbers.Controls.Add(this.buttonModifyNumbers);
            this.groupBoxUnusedNumbers.Controls.Add(this.textBoxUnusedNumbers);
            resources.ApplyResources(this.groupBoxUnusedNumbers, "groupBoxUnusedNumbers");
            this.groupBoxUnusedNumbers.Name = "groupBoxUnusedNumbers";
            this.groupBoxUnusedNumbers.TabStop = false;
            // 
            // buttonModifyNumbers
            // 
            resources.ApplyResources(this.buttonModifyNumbers, "buttonModifyNumbers");
            this.buttonModifyNumbers.Name = "buttonModifyNumbers";
            this.buttonModifyNumbers.UseVisualStyleBackColor = true;
            this.buttonModifyNumbers.Click += new System.EventHandler(this.buttonModifyNumbers_Click);
            // 
            // textBoxUnusedNumbers
            // 
            resources.ApplyResources(this.textBoxUnusedNumbers, "textBoxUnusedNumbers");
            this.textBoxUnusedNumbers.Name = "textBoxUnusedNumbers";
            this.textBoxUnusedNumbers.ReadOnly = true;
            // 
            // tabPageControlPoints
            // 
            this.tabPageControlPoints.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageControlPoints.Controls.Add(this.tableLayoutPanelPunchcodesBelowMost);
            resources.ApplyResources(this.tabPageControlPoints, "tabPageControlPoints");
            this.tabPageControlPoints.Name = "tabPageControlPoints";
            // 
            // tableLayoutPanelPunchcodesBelowMost
            // 
            resources.ApplyResources(this.tableLayoutPanelPunchcodesBelowMost, "tableLayoutPanelPunchcodesBelowMost");
            this.tableLayoutPanelPunchcodesBelowMost.Controls.Add(this.pictureBoxControlpointsHelp, 0, 1);
            this.tableLayoutPanelPunchcodesBelowMost.Controls.Add(this.tableLayoutPanelPunchCodes, 0, 0);
            this.tableLayoutPanelPunchcodesBelowMost.Name = "tableLayoutPanelPunchcodesBelowMost";
            // 
            // pictureBoxControlpointsHelp
            // 
            resources.ApplyResources(this.pictureBoxControlpointsHelp, "pictureBoxControlpointsHelp");
            this.pictureBoxControlpointsHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxControlpointsHelp.Name = "pictureBoxControlpointsHelp";
            this.pictureBoxControlpointsHelp.TabStop = false;
            this.pictureBoxControlpointsHelp.Click += new System.EventHandler(this.PictureBoxControlpointsHelpClick);
            // 
            // tableLayoutPanelPunchCodes
            // 
            resources.ApplyResources(this.tableLayoutPanelPunchCodes, "tableLayoutPanelPunchCodes");
            this.tableLayoutPanelPunchCodes.Controls.Add(this.flowLayoutPanelPunchcodesRightMost, 1, 0);
            this.tableLayoutPanelPunchCodes.Controls.Add(this.tableLayoutPanelControlPunchGrid, 0, 0);
            this.tableLayoutPanelPunchCodes.Name = "tableLayoutPanelPunchCodes";
            // 
            // flowLayoutPanelPunchcodesRightMost
            // 
            resources.ApplyResources(this.flowLayoutPanelPunchcodesRightMost, "flowLayoutPanelPunchcodesRightMost");
            this.flowLayoutPanelPunchcodesRightMost.Controls.Add(this.buttonCopyControlcodesToDays);
            this.flowLayoutPanelPunchcodesRightMost.Controls.Add(this.buttonImport);
            this.flowLayoutPanelPunchcodesRightMost.Name = "flowLayoutPanelPunchcodesRightMost";
            // 
            // buttonCopyControlcodesToDays
            // 
            resources.ApplyResources(this.buttonCopyControlcodesToDays, "buttonCopyControlcodesToDays");
            this.buttonCopyControlcodesToDays.Name = "buttonCopyControlcodesToDays";
            this.toolTipMainForm.SetToolTip(this.buttonCopyControlcodesToDays, resources.GetString("buttonCopyControlcodesToDays.ToolTip"));
            this.buttonCopyControlcodesToDays.UseVisualStyleBackColor = true;
            this.buttonCopyControlcodesToDays.Click += new System.EventHandler(this.buttonCopyControlcodesToDays_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseCompatibleTextRendering = true;
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // tableLayoutPanelControlPunchGrid
            // 
            resources.ApplyResources(this.tableLayoutPanelControlPunchGrid, "tableLayoutPanelControlPunchGrid");
            this.tableLayoutPanelControlPunchGrid.Controls.Add(this.panelControlAndPunchcodesGrid, 0, 0);
            this.tableLayoutPanelControlPunchGrid.Controls.Add(this.flowLayoutPanelRemoveControlpointButton, 0, 1);
            this.tableLayoutPanelControlPunchGrid.Name = "tableLayoutPanelControlPunchGrid";
            // 
            // panelControlAndPunchcodesGrid
            // 
            resources.ApplyResources(this.panelControlAndPunchcodesGrid, "panelControlAndPunchcodesGrid");
            this.panelControlAndPunchcodesGrid.Name = "panelControlAndPunchcodesGrid";
            // 
            // flowLayoutPanelRemoveControlpointButton
            // 
            this.flowLayoutPanelRemoveControlpointButton.Controls.Add(this.buttonRemoveControlCode);
            this.flowLayoutPanelRemoveControlpointButton.Controls.Add(this.labelRemoveControlpointF5);
            resources.ApplyResources(this.flowLayoutPanelRemoveControlpointButton, "flowLayoutPanelRemoveControlpointButton");
            this.flowLayoutPanelRemoveControlpointButton.Name = "flowLayoutPanelRemoveControlpointButton";
            // 
            // buttonRemoveControlCode
            // 
            resources.ApplyResources(this.buttonRemoveControlCode, "buttonRemoveControlCode");
            this.buttonRemoveControlCode.Name = "buttonRemoveControlCode";
            this.buttonRemoveControlCode.UseVisualStyleBackColor = true;
            this.buttonRemoveControlCode.Click += new System.EventHandler(this.ButtonRemoveControlCodeClick);
            // 
            // labelRemoveControlpointF5
            // 
            resources.ApplyResources(this.labelRemoveControlpointF5, "labelRemoveControlpointF5");
            this.labelRemoveControlpointF5.Name = "labelRemoveControlpointF5";
            // 
            // tabPageCourses
            // 
            this.tabPageCourses.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCourses.Controls.Add(this.tableLayoutPanelCoursesBelowMost);
            resources.ApplyResources(this.tabPageCourses, "tabPageCourses");
            this.tabPageCourses.Name = "tabPageCourses";
            // 
            // tableLayoutPanelCoursesBelowMost
            // 
            resources.ApplyResources(this.tableLayoutPanelCoursesBelowMost, "tableLayoutPanelCoursesBelowMost");
            this.tableLayoutPanelCoursesBelowMost.Controls.Add(this.tableLayoutPanelCourses, 0, 0);
            this.tableLayoutPanelCoursesBelowMost.Controls.Add(this.tableLayoutPanelCoursesHelpIcon, 0, 1);
            this.tableLayoutPanelCoursesBelowMost.Name = "tableLayoutPanelCoursesBelowMost";
            // 
            // tableLayoutPanelCourses
            // 
            resources.ApplyResources(this.tableLayoutPanelCourses, "tableLayoutPanelCourses");
            this.tableLayoutPanelCourses.Controls.Add(this.groupBoxCourses, 0, 0);
            this.tableLayoutPanelCourses.Controls.Add(this.groupBoxCourseData, 1, 0);
            this.tableLayoutPanelCourses.Name = "tableLayoutPanelCourses";
            // 
            // groupBoxCourses
            // 
            resources.ApplyResources(this.groupBoxCourses, "groupBoxCourses");
            this.groupBoxCourses.Controls.Add(this.buttonCopyCourseToDays);
            this.groupBoxCourses.Controls.Add(this.labelCourseF5);
            this.groupBoxCourses.Controls.Add(this.buttonRemoveCourse);
            this.groupBoxCourses.Controls.Add(this.labelCourseF3);
            this.groupBoxCourses.Controls.Add(this.buttonAddCourse);
            this.groupBoxCourses.Controls.Add(this.panelCoursesGrid);
            this.groupBoxCourses.Name = "groupBoxCourses";
            this.groupBoxCourses.TabStop = false;
            // 
            // buttonCopyCourseToDays
            // 
            resources.ApplyResources(this.buttonCopyCourseToDays, "buttonCopyCourseToDays");
            this.buttonCopyCourseToDays.Name = "buttonCopyCourseToDays";
            this.toolTipMainForm.SetToolTip(this.buttonCopyCourseToDays, resources.GetString("buttonCopyCourseToDays.ToolTip"));
            this.buttonCopyCourseToDays.UseVisualStyleBackColor = true;
            this.buttonCopyCourseToDays.Click += new System.EventHandler(this.buttonCopyCourseToDays_Click);
            // 
            // labelCourseF5
            // 
            resources.ApplyResources(this.labelCourseF5, "labelCourseF5");
            this.labelCourseF5.Name = "labelCourseF5";
            // 
            // buttonRemoveCourse
            // 
            resources.ApplyResources(this.buttonRemoveCourse, "buttonRemoveCourse");
            this.buttonRemoveCourse.Name = "buttonRemoveCourse";
            this.buttonRemoveCourse.UseCompatibleTextRendering = true;
            this.buttonRemoveCourse.UseVisualStyleBackColor = true;
            this.buttonRemoveCourse.Click += new System.EventHandler(this.ButtonRemoveCourseClick);
            // 
            // labelCourseF3
            // 
            resources.ApplyResources(this.labelCourseF3, "labelCourseF3");
            this.labelCourseF3.Name = "labelCourseF3";
            // 
            // buttonAddCourse
            // 
            resources.ApplyResources(this.buttonAddCourse, "buttonAddCourse");
            this.buttonAddCourse.Name = "buttonAddCourse";
            this.buttonAddCourse.UseVisualStyleBackColor = true;
            this.buttonAddCourse.Click += new System.EventHandler(this.ButtonAddCourseClick);
            // 
            // panelCoursesGrid
            // 
            resources.ApplyResources(this.panelCoursesGrid, "panelCoursesGrid");
            this.panelCoursesGrid.Name = "panelCoursesGrid";
            // 
            // groupBoxCourseData
            // 
            resources.ApplyResources(this.groupBoxCourseData, "groupBoxCourseData");
            this.groupBoxCourseData.Controls.Add(this.groupBoxCategoriesOfCourses);
            this.groupBoxCourseData.Controls.Add(this.groupBoxControlpointsOfCourses);
            this.groupBoxCourseData.Name = "groupBoxCourseData";
            this.groupBoxCourseData.TabStop = false;
            // 
            // groupBoxCategoriesOfCourses
            // 
            this.groupBoxCategoriesOfCourses.Controls.Add(this.buttonRemoveCategoryFromCourse);
            this.groupBoxCategoriesOfCourses.Controls.Add(this.buttonAddCategoryToCourse);
            this.groupBoxCategoriesOfCourses.Controls.Add(this.comboBoxCategories);
            this.groupBoxCategoriesOfCourses.Controls.Add(this.listBoxCategories);
            resources.ApplyResources(this.groupBoxCategoriesOfCourses, "groupBoxCategoriesOfCourses");
            this.groupBoxCategoriesOfCourses.Name = "groupBoxCategoriesOfCourses";
            this.groupBoxCategoriesOfCourses.TabStop = false;
            // 
            // buttonRemoveCategoryFromCourse
            // 
            resources.ApplyResources(this.buttonRemoveCategoryFromCourse, "buttonRemoveCategoryFromCourse");
            this.buttonRemoveCategoryFromCourse.Name = "buttonRemoveCategoryFromCourse";
            this.buttonRemoveCategoryFromCourse.UseVisualStyleBackColor = true;
            this.buttonRemoveCategoryFromCourse.Click += new System.EventHandler(this.ButtonRemoveCategoryFromCourseClick);
            // 
            // buttonAddCategoryToCourse
            // 
            resources.ApplyResources(this.buttonAddCategoryToCourse, "buttonAddCategoryToCourse");
            this.buttonAddCategoryToCourse.Name = "buttonAddCategoryToCourse";
            this.buttonAddCategoryToCourse.UseVisualStyleBackColor = true;
            this.buttonAddCategoryToCourse.Click += new System.EventHandler(this.ButtonAddCategoryToCourseClick);
            // 
            // comboBoxCategories
            // 
            this.comboBoxCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategories, "comboBoxCategories");
            this.comboBoxCategories.Name = "comboBoxCategories";
            this.comboBoxCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxCategoriesKeyDown);
            // 
            // listBoxCategories
            // 
            this.listBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxCategories, "listBoxCategories");
            this.listBoxCategories.Name = "listBoxCategories";
            this.listBoxCategories.Enter += new System.EventHandler(this.ListBoxCategoriesEnter);
            this.listBoxCategories.Leave += new System.EventHandler(this.ListBoxCategoriesLeave);
            // 
            // groupBoxControlpointsOfCourses
            // 
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonMeaningfulSplits);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonAddSplitPoints);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonAddControlToAllCourses);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.comboBoxControlcode);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonRemoveControlpointFromCourse);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonControlpointDown);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonControlpointUp);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.buttonAddControlpointToCourse);
            this.groupBoxControlpointsOfCourses.Controls.Add(this.panelControlpointsGrid);
            resources.ApplyResources(this.groupBoxControlpointsOfCourses, "groupBoxControlpointsOfCourses");
            this.groupBoxControlpointsOfCourses.Name = "groupBoxControlpointsOfCourses";
            this.groupBoxControlpointsOfCourses.TabStop = false;
            this.groupBoxControlpointsOfCourses.UseCompatibleTextRendering = true;
            // 
            // buttonMeaningfulSplits
            // 
            resources.ApplyResources(this.buttonMeaningfulSplits, "buttonMeaningfulSplits");
            this.buttonMeaningfulSplits.Name = "buttonMeaningfulSplits";
            this.buttonMeaningfulSplits.UseVisualStyleBackColor = true;
            this.buttonMeaningfulSplits.Click += new System.EventHandler(this.buttonMeaningfulSplits_Click);
            // 
            // buttonAddSplitPoints
            // 
            resources.ApplyResources(this.buttonAddSplitPoints, "buttonAddSplitPoints");
            this.buttonAddSplitPoints.Name = "buttonAddSplitPoints";
            this.buttonAddSplitPoints.UseVisualStyleBackColor = true;
            this.buttonAddSplitPoints.Click += new System.EventHandler(this.buttonAddSplitPoints_Click);
            // 
            // buttonAddControlToAllCourses
            // 
            resources.ApplyResources(this.buttonAddControlToAllCourses, "buttonAddControlToAllCourses");
            this.buttonAddControlToAllCourses.Name = "buttonAddControlToAllCourses";
            this.buttonAddControlToAllCourses.UseVisualStyleBackColor = true;
            this.buttonAddControlToAllCourses.Click += new System.EventHandler(this.buttonAddControlToAllCourses_Click);
            // 
            // comboBoxControlcode
            // 
            this.comboBoxControlcode.CompareClass = null;
            this.comboBoxControlcode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControlcode.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxControlcode, "comboBoxControlcode");
            this.comboBoxControlcode.Name = "comboBoxControlcode";
            this.comboBoxControlcode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxControlcodeKeyDown);
            // 
            // buttonRemoveControlpointFromCourse
            // 
            resources.ApplyResources(this.buttonRemoveControlpointFromCourse, "buttonRemoveControlpointFromCourse");
            this.buttonRemoveControlpointFromCourse.Name = "buttonRemoveControlpointFromCourse";
            this.buttonRemoveControlpointFromCourse.UseVisualStyleBackColor = true;
            this.buttonRemoveControlpointFromCourse.Click += new System.EventHandler(this.ButtonRemoveControlpointFromCourseClick);
            // 
            // buttonControlpointDown
            // 
            resources.ApplyResources(this.buttonControlpointDown, "buttonControlpointDown");
            this.buttonControlpointDown.Name = "buttonControlpointDown";
            this.buttonControlpointDown.UseVisualStyleBackColor = true;
            this.buttonControlpointDown.Click += new System.EventHandler(this.ButtonControlpointDownClick);
            // 
            // buttonControlpointUp
            // 
            resources.ApplyResources(this.buttonControlpointUp, "buttonControlpointUp");
            this.buttonControlpointUp.Name = "buttonControlpointUp";
            this.buttonControlpointUp.UseVisualStyleBackColor = true;
            this.buttonControlpointUp.Click += new System.EventHandler(this.ButtonControlpointUpClick);
            // 
            // buttonAddControlpointToCourse
            // 
            resources.ApplyResources(this.buttonAddControlpointToCourse, "buttonAddControlpointToCourse");
            this.buttonAddControlpointToCourse.Name = "buttonAddControlpointToCourse";
            this.buttonAddControlpointToCourse.UseVisualStyleBackColor = true;
            this.buttonAddControlpointToCourse.Click += new System.EventHandler(this.ButtonAddControlpointToCourseClick);
            // 
            // panelControlpointsGrid
            // 
            resources.ApplyResources(this.panelControlpointsGrid, "panelControlpointsGrid");
            this.panelControlpointsGrid.Name = "panelControlpointsGrid";
            // 
            // tableLayoutPanelCoursesHelpIcon
            // 
            resources.ApplyResources(this.tableLayoutPanelCoursesHelpIcon, "tableLayoutPanelCoursesHelpIcon");
            this.tableLayoutPanelCoursesHelpIcon.Controls.Add(this.buttonImportCourses, 0, 0);
            this.tableLayoutPanelCoursesHelpIcon.Controls.Add(this.buttonRecalculatobriRio, 1, 0);
            this.tableLayoutPanelCoursesHelpIcon.Controls.Add(this.pictureBoxCoursesHelp, 2, 0);
            this.tableLayoutPanelCoursesHelpIcon.Name = "tableLayoutPanelCoursesHelpIcon";
            // 
            // buttonImportCourses
            // 
            resources.ApplyResources(this.buttonImportCourses, "buttonImportCourses");
            this.buttonImportCourses.Name = "buttonImportCourses";
            this.buttonImportCourses.UseVisualStyleBackColor = true;
            this.buttonImportCourses.Click += new System.EventHandler(this.buttonImportCourses_Click);
            // 
            // buttonRecalculatobriRio
            // 
            this.buttonRecalculatobriRio.BackColor = System.Drawing.Color.Red;
            this.buttonRecalculatobriRio.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.buttonRecalculatobriRio, "buttonRecalculatobriRio");
            this.buttonRecalculatobriRio.Name = "buttonRecalculatobriRio";
            this.buttonRecalculatobriRio.UseVisualStyleBackColor = false;
            this.buttonRecalculatobriRio.Click += new System.EventHandler(this.buttonRecalculatobriRio_Click);
            // 
            // pictureBoxCoursesHelp
            // 
            resources.ApplyResources(this.pictureBoxCoursesHelp, "pictureBoxCoursesHelp");
            this.pictureBoxCoursesHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxCoursesHelp.Name = "pictureBoxCoursesHelp";
            this.pictureBoxCoursesHelp.TabStop = false;
            this.pictureBoxCoursesHelp.Click += new System.EventHandler(this.PictureBoxCoursesHelpClick);
            // 
            // tabPageCompetitors
            // 
            this.tabPageCompetitors.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCompetitors.Controls.Add(this.tableLayoutPanelCompetitorsMain);
            resources.ApplyResources(this.tabPageCompetitors, "tabPageCompetitors");
            this.tabPageCompetitors.Name = "tabPageCompetitors";
            // 
            // tableLayoutPanelCompetitorsMain
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitorsMain, "tableLayoutPanelCompetitorsMain");
            this.tableLayoutPanelCompetitorsMain.Controls.Add(this.panelCompetitorsGrid, 0, 1);
            this.tableLayoutPanelCompetitorsMain.Controls.Add(this.tableLayoutPanelCompetitorsBottom, 0, 2);
            this.tableLayoutPanelCompetitorsMain.Controls.Add(this.tableLayoutPanelCompetitorsAbove, 0, 0);
            this.tableLayoutPanelCompetitorsMain.Name = "tableLayoutPanelCompetitorsMain";
            // 
            // panelCompetitorsGrid
            // 
            resources.ApplyResources(this.panelCompetitorsGrid, "panelCompetitorsGrid");
            this.panelCompetitorsGrid.Name = "panelCompetitorsGrid";
            // 
            // tableLayoutPanelCompetitorsBottom
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitorsBottom, "tableLayoutPanelCompetitorsBottom");
            this.tableLayoutPanelCompetitorsBottom.Controls.Add(this.flowLayoutPanelCompetitorsAddRemove, 0, 0);
            this.tableLayoutPanelCompetitorsBottom.Controls.Add(this.pictureBoxCompetitorsHelp, 2, 0);
            this.tableLayoutPanelCompetitorsBottom.Controls.Add(this.flowLayoutPanelCompetitorsImportExportButtons, 1, 0);
            this.tableLayoutPanelCompetitorsBottom.Name = "tableLayoutPanelCompetitorsBottom";
            // 
            // flowLayoutPanelCompetitorsAddRemove
            // 
            resources.ApplyResources(this.flowLayoutPanelCompetitorsAddRemove, "flowLayoutPanelCompetitorsAddRemove");
            this.flowLayoutPanelCompetitorsAddRemove.Controls.Add(this.buttonAddCompetitor);
            this.flowLayoutPanelCompetitorsAddRemove.Controls.Add(this.labelCompetitorF3);
            this.flowLayoutPanelCompetitorsAddRemove.Controls.Add(this.buttonRemoveCompetitor);
            this.flowLayoutPanelCompetitorsAddRemove.Controls.Add(this.labelCompetitorF5);
            this.flowLayoutPanelCompetitorsAddRemove.Name = "flowLayoutPanelCompetitorsAddRemove";
            // 
            // buttonAddCompetitor
            // 
            resources.ApplyResources(this.buttonAddCompetitor, "buttonAddCompetitor");
            this.buttonAddCompetitor.Name = "buttonAddCompetitor";
            this.buttonAddCompetitor.UseVisualStyleBackColor = true;
            this.buttonAddCompetitor.Click += new System.EventHandler(this.ButtonAddCompetitorClick);
            // 
            // labelCompetitorF3
            // 
            resources.ApplyResources(this.labelCompetitorF3, "labelCompetitorF3");
            this.labelCompetitorF3.Name = "labelCompetitorF3";
            // 
            // buttonRemoveCompetitor
            // 
            resources.ApplyResources(this.buttonRemoveCompetitor, "buttonRemoveCompetitor");
            this.buttonRemoveCompetitor.Name = "buttonRemoveCompetitor";
            this.buttonRemoveCompetitor.UseVisualStyleBackColor = true;
            this.buttonRemoveCompetitor.Click += new System.EventHandler(this.ButtonRemoveCompetitorClick);
            // 
            // labelCompetitorF5
            // 
            resources.ApplyResources(this.labelCompetitorF5, "labelCompetitorF5");
            this.labelCompetitorF5.Name = "labelCompetitorF5";
            // 
            // pictureBoxCompetitorsHelp
            // 
            resources.ApplyResources(this.pictureBoxCompetitorsHelp, "pictureBoxCompetitorsHelp");
            this.pictureBoxCompetitorsHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxCompetitorsHelp.Name = "pictureBoxCompetitorsHelp";
            this.pictureBoxCompetitorsHelp.TabStop = false;
            this.pictureBoxCompetitorsHelp.Click += new System.EventHandler(this.PictureBoxCompetitorsHelpClick);
            // 
            // flowLayoutPanelCompetitorsImportExportButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelCompetitorsImportExportButtons, "flowLayoutPanelCompetitorsImportExportButtons");
            this.flowLayoutPanelCompetitorsImportExportButtons.Controls.Add(this.buttonImportCompetitors);
            this.flowLayoutPanelCompetitorsImportExportButtons.Controls.Add(this.buttonExportCompetitors);
            this.flowLayoutPanelCompetitorsImportExportButtons.Controls.Add(this.tableLayoutPanelCompetitorsAddRemoveVacants);
            this.flowLayoutPanelCompetitorsImportExportButtons.Name = "flowLayoutPanelCompetitorsImportExportButtons";
            // 
            // buttonImportCompetitors
            // 
            resources.ApplyResources(this.buttonImportCompetitors, "buttonImportCompetitors");
            this.buttonImportCompetitors.Name = "buttonImportCompetitors";
            this.buttonImportCompetitors.UseVisualStyleBackColor = true;
            this.buttonImportCompetitors.Click += new System.EventHandler(this.ButtonImportCompetitorsClick);
            // 
            // buttonExportCompetitors
            // 
            resources.ApplyResources(this.buttonExportCompetitors, "buttonExportCompetitors");
            this.buttonExportCompetitors.Name = "buttonExportCompetitors";
            this.buttonExportCompetitors.UseVisualStyleBackColor = true;
            this.buttonExportCompetitors.Click += new System.EventHandler(this.buttonExportCompetitors_Click);
            // 
            // tableLayoutPanelCompetitorsAddRemoveVacants
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitorsAddRemoveVacants, "tableLayoutPanelCompetitorsAddRemoveVacants");
            this.tableLayoutPanelCompetitorsAddRemoveVacants.Controls.Add(this.buttonAddVacants, 0, 0);
            this.tableLayoutPanelCompetitorsAddRemoveVacants.Controls.Add(this.buttonRemoveVacants, 0, 1);
            this.tableLayoutPanelCompetitorsAddRemoveVacants.Name = "tableLayoutPanelCompetitorsAddRemoveVacants";
            // 
            // buttonAddVacants
            // 
            resources.ApplyResources(this.buttonAddVacants, "buttonAddVacants");
            this.buttonAddVacants.Name = "buttonAddVacants";
            this.buttonAddVacants.UseVisualStyleBackColor = true;
            this.buttonAddVacants.Click += new System.EventHandler(this.buttonAddVacants_Click);
            // 
            // buttonRemoveVacants
            // 
            resources.ApplyResources(this.buttonRemoveVacants, "buttonRemoveVacants");
            this.buttonRemoveVacants.Name = "buttonRemoveVacants";
            this.buttonRemoveVacants.UseVisualStyleBackColor = true;
            this.buttonRemoveVacants.Click += new System.EventHandler(this.buttonRemoveVacants_Click);
            // 
            // tableLayoutPanelCompetitorsAbove
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitorsAbove, "tableLayoutPanelCompetitorsAbove");
            this.tableLayoutPanelCompetitorsAbove.Controls.Add(this.groupBoxAdvancedCompetitor, 1, 0);
            this.tableLayoutPanelCompetitorsAbove.Controls.Add(this.groupBoxFilters, 0, 0);
            this.tableLayoutPanelCompetitorsAbove.Name = "tableLayoutPanelCompetitorsAbove";
            // 
            // groupBoxAdvancedCompetitor
            // 
            this.groupBoxAdvancedCompetitor.Controls.Add(this.checkBoxMultidayFill);
            this.groupBoxAdvancedCompetitor.Controls.Add(this.checkBoxAdvanced);
            this.groupBoxAdvancedCompetitor.Controls.Add(this.checkBoxAdvancedFast);
            resources.ApplyResources(this.groupBoxAdvancedCompetitor, "groupBoxAdvancedCompetitor");
            this.groupBoxAdvancedCompetitor.Name = "groupBoxAdvancedCompetitor";
            this.groupBoxAdvancedCompetitor.TabStop = false;
            // 
            // checkBoxMultidayFill
            // 
            resources.ApplyResources(this.checkBoxMultidayFill, "checkBoxMultidayFill");
            this.checkBoxMultidayFill.Name = "checkBoxMultidayFill";
            this.checkBoxMultidayFill.UseVisualStyleBackColor = true;
            this.checkBoxMultidayFill.CheckedChanged += new System.EventHandler(this.checkBoxMultidayFill_CheckedChanged);
            // 
            // checkBoxAdvanced
            // 
            resources.ApplyResources(this.checkBoxAdvanced, "checkBoxAdvanced");
            this.checkBoxAdvanced.Name = "checkBoxAdvanced";
            this.checkBoxAdvanced.UseVisualStyleBackColor = true;
            this.checkBoxAdvanced.CheckedChanged += new System.EventHandler(this.CheckBoxAdvancedCheckedChanged);
            // 
            // checkBoxAdvancedFast
            // 
            resources.ApplyResources(this.checkBoxAdvancedFast, "checkBoxAdvancedFast");
            this.checkBoxAdvancedFast.Name = "checkBoxAdvancedFast";
            this.checkBoxAdvancedFast.UseVisualStyleBackColor = true;
            this.checkBoxAdvancedFast.CheckedChanged += new System.EventHandler(this.CheckBoxAdvancedFastCheckedChanged);
            // 
            // groupBoxFilters
            // 
            this.groupBoxFilters.Controls.Add(this.tableLayoutPanelCompetitorsFilter);
            resources.ApplyResources(this.groupBoxFilters, "groupBoxFilters");
            this.groupBoxFilters.Name = "groupBoxFilters";
            this.groupBoxFilters.TabStop = false;
            // 
            // tableLayoutPanelCompetitorsFilter
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitorsFilter, "tableLayoutPanelCompetitorsFilter");
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.flowLayoutPanelCompetitorsCategoryFilter, 0, 0);
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.flowLayoutPanelCompetitorsClubFilter, 1, 0);
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.checkBoxShowAdditionalColumns, 5, 0);
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.groupBoxTotalCompetitors, 4, 0);
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.buttonSetFilters, 3, 0);
            this.tableLayoutPanelCompetitorsFilter.Controls.Add(this.checkBoxLoanCardFilder, 2, 0);
            this.tableLayoutPanelCompetitorsFilter.Name = "tableLayoutPanelCompetitorsFilter";
            // 
            // flowLayoutPanelCompetitorsCategoryFilter
            // 
            resources.ApplyResources(this.flowLayoutPanelCompetitorsCategoryFilter, "flowLayoutPanelCompetitorsCategoryFilter");
            this.flowLayoutPanelCompetitorsCategoryFilter.Controls.Add(this.comboBoxCategoryFilter);
            this.flowLayoutPanelCompetitorsCategoryFilter.Controls.Add(this.labelCategoryFilter);
            this.flowLayoutPanelCompetitorsCategoryFilter.Name = "flowLayoutPanelCompetitorsCategoryFilter";
            // 
            // comboBoxCategoryFilter
            // 
            this.comboBoxCategoryFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategoryFilter.DropDownWidth = 150;
            this.comboBoxCategoryFilter.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategoryFilter, "comboBoxCategoryFilter");
            this.comboBoxCategoryFilter.Name = "comboBoxCategoryFilter";
            this.comboBoxCategoryFilter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCategoryFilterSelectedIndexChanged);
            this.comboBoxCategoryFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ComboBoxCategoryFilterKeyUp);
            // 
            // labelCategoryFilter
            // 
            resources.ApplyResources(this.labelCategoryFilter, "labelCategoryFilter");
            this.labelCategoryFilter.Name = "labelCategoryFilter";
            // 
            // flowLayoutPanelCompetitorsClubFilter
            // 
            resources.ApplyResources(this.flowLayoutPanelCompetitorsClubFilter, "flowLayoutPanelCompetitorsClubFilter");
            this.flowLayoutPanelCompetitorsClubFilter.Controls.Add(this.comboBoxClubFilter);
            this.flowLayoutPanelCompetitorsClubFilter.Controls.Add(this.labelClubFilter);
            this.flowLayoutPanelCompetitorsClubFilter.Name = "flowLayoutPanelCompetitorsClubFilter";
            // 
            // comboBoxClubFilter
            // 
            this.comboBoxClubFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxClubFilter.DropDownWidth = 150;
            this.comboBoxClubFilter.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxClubFilter, "comboBoxClubFilter");
            this.comboBoxClubFilter.Name = "comboBoxClubFilter";
            this.comboBoxClubFilter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxClubFilterSelectedIndexChanged);
            // 
            // labelClubFilter
            // 
            resources.ApplyResources(this.labelClubFilter, "labelClubFilter");
            this.labelClubFilter.Name = "labelClubFilter";
            // 
            // checkBoxShowAdditionalColumns
            // 
            resources.ApplyResources(this.checkBoxShowAdditionalColumns, "checkBoxShowAdditionalColumns");
            this.checkBoxShowAdditionalColumns.Name = "checkBoxShowAdditionalColumns";
            this.checkBoxShowAdditionalColumns.UseVisualStyleBackColor = true;
            this.checkBoxShowAdditionalColumns.CheckedChanged += new System.EventHandler(this.CheckBoxShowAdditionalColumnsCheckedChanged);
            // 
            // groupBoxTotalCompetitors
            // 
            this.groupBoxTotalCompetitors.Controls.Add(this.labelTotalCompetitors);
            resources.ApplyResources(this.groupBoxTotalCompetitors, "groupBoxTotalCompetitors");
            this.groupBoxTotalCompetitors.Name = "groupBoxTotalCompetitors";
            this.groupBoxTotalCompetitors.TabStop = false;
            // 
            // labelTotalCompetitors
            // 
            resources.ApplyResources(this.labelTotalCompetitors, "labelTotalCompetitors");
            this.labelTotalCompetitors.Name = "labelTotalCompetitors";
            // 
            // buttonSetFilters
            // 
            resources.ApplyResources(this.buttonSetFilters, "buttonSetFilters");
            this.buttonSetFilters.Name = "buttonSetFilters";
            this.buttonSetFilters.UseVisualStyleBackColor = true;
            this.buttonSetFilters.Click += new System.EventHandler(this.ButtonSetFiltersClick);
            // 
            // checkBoxLoanCardFilder
            // 
            resources.ApplyResources(this.checkBoxLoanCardFilder, "checkBoxLoanCardFilder");
            this.checkBoxLoanCardFilder.Name = "checkBoxLoanCardFilder";
            this.toolTipMainForm.SetToolTip(this.checkBoxLoanCardFilder, resources.GetString("checkBoxLoanCardFilder.ToolTip"));
            this.checkBoxLoanCardFilder.UseVisualStyleBackColor = true;
            // 
            // tabPageTeams
            // 
            this.tabPageTeams.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageTeams.Controls.Add(this.tableLayoutPanelTeamsBelowMost);
            resources.ApplyResources(this.tabPageTeams, "tabPageTeams");
            this.tabPageTeams.Name = "tabPageTeams";
            // 
            // tableLayoutPanelTeamsBelowMost
            // 
            resources.ApplyResources(this.tableLayoutPanelTeamsBelowMost, "tableLayoutPanelTeamsBelowMost");
            this.tableLayoutPanelTeamsBelowMost.Controls.Add(this.groupBoxTeams, 0, 1);
            this.tableLayoutPanelTeamsBelowMost.Controls.Add(this.groupBoxTeamFilter, 0, 0);
            this.tableLayoutPanelTeamsBelowMost.Controls.Add(this.flowLayoutPanelTeamImportButtons, 1, 2);
            this.tableLayoutPanelTeamsBelowMost.Controls.Add(this.pictureBoxTeamsHelp, 2, 2);
            this.tableLayoutPanelTeamsBelowMost.Controls.Add(this.flowLayoutPanelTeamsImportExport, 0, 2);
            this.tableLayoutPanelTeamsBelowMost.Name = "tableLayoutPanelTeamsBelowMost";
            // 
            // groupBoxTeams
            // 
            resources.ApplyResources(this.groupBoxTeams, "groupBoxTeams");
            this.tableLayoutPanelTeamsBelowMost.SetColumnSpan(this.groupBoxTeams, 3);
            this.groupBoxTeams.Controls.Add(this.tableLayoutPanelTeams);
            this.groupBoxTeams.Name = "groupBoxTeams";
            this.groupBoxTeams.TabStop = false;
            // 
            // tableLayoutPanelTeams
            // 
            resources.ApplyResources(this.tableLayoutPanelTeams, "tableLayoutPanelTeams");
            this.tableLayoutPanelTeams.Controls.Add(this.groupBoxTeamInfo, 1, 0);
            this.tableLayoutPanelTeams.Controls.Add(this.panelTeamsGrid, 0, 0);
            this.tableLayoutPanelTeams.Controls.Add(this.flowLayoutPanelTeamsButtons, 0, 1);
            this.tableLayoutPanelTeams.Name = "tableLayoutPanelTeams";
            // 
            // groupBoxTeamInfo
            // 
            resources.ApplyResources(this.groupBoxTeamInfo, "groupBoxTeamInfo");
            this.groupBoxTeamInfo.Controls.Add(this.tableLayoutPanelTeamMembers);
            this.groupBoxTeamInfo.Name = "groupBoxTeamInfo";
            this.groupBoxTeamInfo.TabStop = false;
            // 
            // tableLayoutPanelTeamMembers
            // 
            resources.ApplyResources(this.tableLayoutPanelTeamMembers, "tableLayoutPanelTeamMembers");
            this.tableLayoutPanelTeamMembers.Controls.Add(this.panelTeamInfoGrid, 0, 0);
            this.tableLayoutPanelTeamMembers.Controls.Add(this.flowLayoutPanelTeamMemberButtons, 1, 0);
            this.tableLayoutPanelTeamMembers.Name = "tableLayoutPanelTeamMembers";
            // 
            // panelTeamInfoGrid
            // 
            resources.ApplyResources(this.panelTeamInfoGrid, "panelTeamInfoGrid");
            this.panelTeamInfoGrid.Name = "panelTeamInfoGrid";
            // 
            // flowLayoutPanelTeamMemberButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelTeamMemberButtons, "flowLayoutPanelTeamMemberButtons");
            this.flowLayoutPanelTeamMemberButtons.Controls.Add(this.buttonTeamMemberUp);
            this.flowLayoutPanelTeamMemberButtons.Controls.Add(this.buttonTeamMemberDown);
            this.flowLayoutPanelTeamMemberButtons.Name = "flowLayoutPanelTeamMemberButtons";
            // 
            // buttonTeamMemberUp
            // 
            resources.ApplyResources(this.buttonTeamMemberUp, "buttonTeamMemberUp");
            this.buttonTeamMemberUp.Name = "buttonTeamMemberUp";
            this.toolTipMainForm.SetToolTip(this.buttonTeamMemberUp, resources.GetString("buttonTeamMemberUp.ToolTip"));
            this.buttonTeamMemberUp.UseVisualStyleBackColor = true;
            this.buttonTeamMemberUp.Click += new System.EventHandler(this.buttonTeamMemberUp_Click);
            // 
            // buttonTeamMemberDown
            // 
            resources.ApplyResources(this.buttonTeamMemberDown, "buttonTeamMemberDown");
            this.buttonTeamMemberDown.Name = "buttonTeamMemberDown";
            this.toolTipMainForm.SetToolTip(this.buttonTeamMemberDown, resources.GetString("buttonTeamMemberDown.ToolTip"));
            this.buttonTeamMemberDown.UseVisualStyleBackColor = true;
            this.buttonTeamMemberDown.Click += new System.EventHandler(this.buttonTeamMemberDown_Click);
            // 
            // panelTeamsGrid
            // 
            resources.ApplyResources(this.panelTeamsGrid, "panelTeamsGrid");
            this.panelTeamsGrid.Name = "panelTeamsGrid";
            // 
            // flowLayoutPanelTeamsButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelTeamsButtons, "flowLayoutPanelTeamsButtons");
            this.flowLayoutPanelTeamsButtons.Controls.Add(this.buttonAddTeam);
            this.flowLayoutPanelTeamsButtons.Controls.Add(this.labelTeamF3);
            this.flowLayoutPanelTeamsButtons.Controls.Add(this.buttonRemoveTeam);
            this.flowLayoutPanelTeamsButtons.Controls.Add(this.labelTeamF5);
            this.flowLayoutPanelTeamsButtons.Name = "flowLayoutPanelTeamsButtons";
            // 
            // buttonAddTeam
            // 
            resources.ApplyResources(this.buttonAddTeam, "buttonAddTeam");
            this.buttonAddTeam.Name = "buttonAddTeam";
            this.buttonAddTeam.UseVisualStyleBackColor = true;
            this.buttonAddTeam.Click += new System.EventHandler(this.buttonAddTeam_Click);
            // 
            // labelTeamF3
            // 
            resources.ApplyResources(this.labelTeamF3, "labelTeamF3");
            this.flowLayoutPanelTeamsButtons.SetFlowBreak(this.labelTeamF3, true);
            this.labelTeamF3.Name = "labelTeamF3";
            // 
            // buttonRemoveTeam
            // 
            resources.ApplyResources(this.buttonRemoveTeam, "buttonRemoveTeam");
            this.buttonRemoveTeam.Name = "buttonRemoveTeam";
            this.buttonRemoveTeam.UseVisualStyleBackColor = true;
            this.buttonRemoveTeam.Click += new System.EventHandler(this.buttonRemoveTeam_Click);
            // 
            // labelTeamF5
            // 
            resources.ApplyResources(this.labelTeamF5, "labelTeamF5");
            this.labelTeamF5.Name = "labelTeamF5";
            // 
            // groupBoxTeamFilter
            // 
            resources.ApplyResources(this.groupBoxTeamFilter, "groupBoxTeamFilter");
            this.tableLayoutPanelTeamsBelowMost.SetColumnSpan(this.groupBoxTeamFilter, 3);
            this.groupBoxTeamFilter.Controls.Add(this.tableLayoutPanelTeamFilters);
            this.groupBoxTeamFilter.Name = "groupBoxTeamFilter";
            this.groupBoxTeamFilter.TabStop = false;
            // 
            // tableLayoutPanelTeamFilters
            // 
            resources.ApplyResources(this.tableLayoutPanelTeamFilters, "tableLayoutPanelTeamFilters");
            this.tableLayoutPanelTeamFilters.Controls.Add(this.flowLayoutPanelTeamFilter, 1, 0);
            this.tableLayoutPanelTeamFilters.Controls.Add(this.flowLayoutPanelTeamCategoryFilter, 0, 0);
            this.tableLayoutPanelTeamFilters.Controls.Add(this.buttonSetTeamFilters, 2, 0);
            this.tableLayoutPanelTeamFilters.Controls.Add(this.groupBoxTotalTeams, 3, 0);
            this.tableLayoutPanelTeamFilters.Name = "tableLayoutPanelTeamFilters";
            // 
            // flowLayoutPanelTeamFilter
            // 
            this.flowLayoutPanelTeamFilter.Controls.Add(this.labelTeamClub);
            this.flowLayoutPanelTeamFilter.Controls.Add(this.comboBoxTeamClub);
            resources.ApplyResources(this.flowLayoutPanelTeamFilter, "flowLayoutPanelTeamFilter");
            this.flowLayoutPanelTeamFilter.Name = "flowLayoutPanelTeamFilter";
            // 
            // labelTeamClub
            // 
            resources.ApplyResources(this.labelTeamClub, "labelTeamClub");
            this.labelTeamClub.Name = "labelTeamClub";
            // 
            // comboBoxTeamClub
            // 
            this.comboBoxTeamClub.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTeamClub.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTeamClub, "comboBoxTeamClub");
            this.comboBoxTeamClub.Name = "comboBoxTeamClub";
            // 
            // flowLayoutPanelTeamCategoryFilter
            // 
            this.flowLayoutPanelTeamCategoryFilter.Controls.Add(this.labelTeamCategory);
            this.flowLayoutPanelTeamCategoryFilter.Controls.Add(this.comboBoxTeamCategory);
            resources.ApplyResources(this.flowLayoutPanelTeamCategoryFilter, "flowLayoutPanelTeamCategoryFilter");
            this.flowLayoutPanelTeamCategoryFilter.Name = "flowLayoutPanelTeamCategoryFilter";
            // 
            // labelTeamCategory
            // 
            resources.ApplyResources(this.labelTeamCategory, "labelTeamCategory");
            this.labelTeamCategory.Name = "labelTeamCategory";
            // 
            // comboBoxTeamCategory
            // 
            this.comboBoxTeamCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTeamCategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTeamCategory, "comboBoxTeamCategory");
            this.comboBoxTeamCategory.Name = "comboBoxTeamCategory";
            // 
            // buttonSetTeamFilters
            // 
            resources.ApplyResources(this.buttonSetTeamFilters, "buttonSetTeamFilters");
            this.buttonSetTeamFilters.Name = "buttonSetTeamFilters";
            this.buttonSetTeamFilters.UseVisualStyleBackColor = true;
            this.buttonSetTeamFilters.Click += new System.EventHandler(this.buttonSetTeamFilters_Click);
            // 
            // groupBoxTotalTeams
            // 
            this.groupBoxTotalTeams.Controls.Add(this.labelTeamCount);
            resources.ApplyResources(this.groupBoxTotalTeams, "groupBoxTotalTeams");
            this.groupBoxTotalTeams.Name = "groupBoxTotalTeams";
            this.groupBoxTotalTeams.TabStop = false;
            // 
            // labelTeamCount
            // 
            resources.ApplyResources(this.labelTeamCount, "labelTeamCount");
            this.labelTeamCount.Name = "labelTeamCount";
            // 
            // flowLayoutPanelTeamImportButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelTeamImportButtons, "flowLayoutPanelTeamImportButtons");
            this.flowLayoutPanelTeamImportButtons.Controls.Add(this.buttonSetTeamNumbers);
            this.flowLayoutPanelTeamImportButtons.Controls.Add(this.buttonCourseDistribution);
            this.flowLayoutPanelTeamImportButtons.Controls.Add(this.buttonClearRaceData);
            this.flowLayoutPanelTeamImportButtons.Name = "flowLayoutPanelTeamImportButtons";
            // 
            // buttonSetTeamNumbers
            // 
            resources.ApplyResources(this.buttonSetTeamNumbers, "buttonSetTeamNumbers");
            this.buttonSetTeamNumbers.Name = "buttonSetTeamNumbers";
            this.buttonSetTeamNumbers.UseVisualStyleBackColor = true;
            this.buttonSetTeamNumbers.Click += new System.EventHandler(this.buttonSetTeamNumbers_Click);
            // 
            // buttonCourseDistribution
            // 
            resources.ApplyResources(this.buttonCourseDistribution, "buttonCourseDistribution");
            this.buttonCourseDistribution.Name = "buttonCourseDistribution";
            this.buttonCourseDistribution.UseVisualStyleBackColor = true;
            this.buttonCourseDistribution.Click += new System.EventHandler(this.buttonCourseDistribution_Click);
            // 
            // buttonClearRaceData
            // 
            resources.ApplyResources(this.buttonClearRaceData, "buttonClearRaceData");
            this.buttonClearRaceData.Name = "buttonClearRaceData";
            this.buttonClearRaceData.UseVisualStyleBackColor = true;
            this.buttonClearRaceData.Click += new System.EventHandler(this.buttonClearRaceData_Click);
            // 
            // pictureBoxTeamsHelp
            // 
            resources.ApplyResources(this.pictureBoxTeamsHelp, "pictureBoxTeamsHelp");
            this.pictureBoxTeamsHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxTeamsHelp.Name = "pictureBoxTeamsHelp";
            this.pictureBoxTeamsHelp.TabStop = false;
            this.pictureBoxTeamsHelp.Click += new System.EventHandler(this.pictureBoxTeamsHelp_Click);
            // 
            // flowLayoutPanelTeamsImportExport
            // 
            this.flowLayoutPanelTeamsImportExport.Controls.Add(this.buttonExportTeams);
            this.flowLayoutPanelTeamsImportExport.Controls.Add(this.buttonImportTeams);
            resources.ApplyResources(this.flowLayoutPanelTeamsImportExport, "flowLayoutPanelTeamsImportExport");
            this.flowLayoutPanelTeamsImportExport.Name = "flowLayoutPanelTeamsImportExport";
            // 
            // buttonExportTeams
            // 
            resources.ApplyResources(this.buttonExportTeams, "buttonExportTeams");
            this.buttonExportTeams.Name = "buttonExportTeams";
            this.buttonExportTeams.UseVisualStyleBackColor = true;
            this.buttonExportTeams.Click += new System.EventHandler(this.buttonExportTeams_Click);
            // 
            // buttonImportTeams
            // 
            resources.ApplyResources(this.buttonImportTeams, "buttonImportTeams");
            this.buttonImportTeams.Name = "buttonImportTeams";
            this.buttonImportTeams.UseVisualStyleBackColor = true;
            this.buttonImportTeams.Click += new System.EventHandler(this.buttonImportTeams_Click);
            // 
            // tabPagePrints
            // 
            this.tabPagePrints.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePrints.Controls.Add(this.tableLayoutPanelPrintsBelowMost);
            resources.ApplyResources(this.tabPagePrints, "tabPagePrints");
            this.tabPagePrints.Name = "tabPagePrints";
            // 
            // tableLayoutPanelPrintsBelowMost
            // 
            resources.ApplyResources(this.tableLayoutPanelPrintsBelowMost, "tableLayoutPanelPrintsBelowMost");
            this.tableLayoutPanelPrintsBelowMost.Controls.Add(this.tableLayoutPanelPrints, 0, 0);
            this.tableLayoutPanelPrintsBelowMost.Controls.Add(this.pictureBoxPrintHelp, 0, 1);
            this.tableLayoutPanelPrintsBelowMost.Name = "tableLayoutPanelPrintsBelowMost";
            // 
            // tableLayoutPanelPrints
            // 
            resources.ApplyResources(this.tableLayoutPanelPrints, "tableLayoutPanelPrints");
            this.tableLayoutPanelPrints.Controls.Add(this.groupBoxPrints, 0, 0);
            this.tableLayoutPanelPrints.Controls.Add(this.groupBoxPrintMethod, 1, 0);
            this.tableLayoutPanelPrints.Controls.Add(this.flowLayoutPanelPrintButtons, 2, 0);
            this.tableLayoutPanelPrints.Name = "tableLayoutPanelPrints";
            // 
            // groupBoxPrints
            // 
            this.groupBoxPrints.Controls.Add(this.radioButtonPrintBackupCards);
            this.groupBoxPrints.Controls.Add(this.radioButtonPrintCompetitionCheckList);
            this.groupBoxPrints.Controls.Add(this.radioButtonPrintStartListByCourses);
            this.groupBoxPrints.Controls.Add(this.radioButtonByStartNumber);
            this.groupBoxPrints.Controls.Add(this.radioButtonCompetitorsByCategories);
            this.groupBoxPrints.Controls.Add(this.radioButtonByClubsByCategory);
            this.groupBoxPrints.Controls.Add(this.radioButtonByClubsByTimes);
            this.groupBoxPrints.Controls.Add(this.radioButtonPrintLoanCardHolders);
            this.groupBoxPrints.Controls.Add(this.radioButtonCompetitorsCountByClubs);
            this.groupBoxPrints.Controls.Add(this.comboBoxEmitSpikes);
            this.groupBoxPrints.Controls.Add(this.radioButtonEmitByCourse);
            this.groupBoxPrints.Controls.Add(this.comboBoxEmitCourses);
            this.groupBoxPrints.Controls.Add(this.radioButtonEmitCheckmarks);
            this.groupBoxPrints.Controls.Add(this.radioButtonSummary);
            this.groupBoxPrints.Controls.Add(this.radioButtonCardCount);
            this.groupBoxPrints.Controls.Add(this.radioButtonCategoryInfo);
            this.groupBoxPrints.Controls.Add(this.radioButtonByClubs);
            this.groupBoxPrints.Controls.Add(this.radioButtonByCategoryNumber);
            this.groupBoxPrints.Controls.Add(this.radioButtonByCategoryStart);
            this.groupBoxPrints.Controls.Add(this.radioButtonByCategoriesAlphabetical);
            this.groupBoxPrints.Controls.Add(this.radioButtonByStarttimes);
            resources.ApplyResources(this.groupBoxPrints, "groupBoxPrints");
            this.groupBoxPrints.Name = "groupBoxPrints";
            this.groupBoxPrints.TabStop = false;
            // 
            // radioButtonPrintCompetitionCheckList
            // 
            resources.ApplyResources(this.radioButtonPrintCompetitionCheckList, "radioButtonPrintCompetitionCheckList");
            this.radioButtonPrintCompetitionCheckList.Name = "radioButtonPrintCompetitionCheckList";
            this.radioButtonPrintCompetitionCheckList.TabStop = true;
            this.radioButtonPrintCompetitionCheckList.UseVisualStyleBackColor = true;
            // 
            // radioButtonPrintStartListByCourses
            // 
            resources.ApplyResources(this.radioButtonPrintStartListByCourses, "radioButtonPrintStartListByCourses");
            this.radioButtonPrintStartListByCourses.Name = "radioButtonPrintStartListByCourses";
            this.radioButtonPrintStartListByCourses.TabStop = true;
            this.radioButtonPrintStartListByCourses.UseVisualStyleBackColor = true;
            // 
            // radioButtonByStartNumber
            // 
            resources.ApplyResources(this.radioButtonByStartNumber, "radioButtonByStartNumber");
            this.radioButtonByStartNumber.Name = "radioButtonByStartNumber";
            this.radioButtonByStartNumber.TabStop = true;
            this.radioButtonByStartNumber.UseVisualStyleBackColor = true;
            // 
            // radioButtonCompetitorsByCategories
            // 
            resources.ApplyResources(this.radioButtonCompetitorsByCategories, "radioButtonCompetitorsByCategories");
            this.radioButtonCompetitorsByCategories.Checked = true;
            this.radioButtonCompetitorsByCategories.Name = "radioButtonCompetitorsByCategories";
            this.radioButtonCompetitorsByCategories.TabStop = true;
            this.radioButtonCompetitorsByCategories.UseVisualStyleBackColor = true;
            // 
            // radioButtonByClubsByCategory
            // 
            resources.ApplyResources(this.radioButtonByClubsByCategory, "radioButtonByClubsByCategory");
            this.radioButtonByClubsByCategory.Name = "radioButtonByClubsByCategory";
            this.radioButtonByClubsByCategory.UseVisualStyleBackColor = true;
            // 
            // radioButtonByClubsByTimes
            // 
            resources.ApplyResources(this.radioButtonByClubsByTimes, "radioButtonByClubsByTimes");
            this.radioButtonByClubsByTimes.Name = "radioButtonByClubsByTimes";
            this.radioButtonByClubsByTimes.UseVisualStyleBackColor = true;
            // 
            // radioButtonPrintLoanCardHolders
            // 
            resources.ApplyResources(this.radioButtonPrintLoanCardHolders, "radioButtonPrintLoanCardHolders");
            this.radioButtonPrintLoanCardHolders.Name = "radioButtonPrintLoanCardHolders";
            this.radioButtonPrintLoanCardHolders.UseVisualStyleBackColor = true;
            // 
            // radioButtonCompetitorsCountByClubs
            // 
            resources.ApplyResources(this.radioButtonCompetitorsCountByClubs, "radioButtonCompetitorsCountByClubs");
            this.radioButtonCompetitorsCountByClubs.Name = "radioButtonCompetitorsCountByClubs";
            this.radioButtonCompetitorsCountByClubs.UseVisualStyleBackColor = true;
            // 
            // comboBoxEmitSpikes
            // 
            this.comboBoxEmitSpikes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEmitSpikes.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEmitSpikes, "comboBoxEmitSpikes");
            this.comboBoxEmitSpikes.Name = "comboBoxEmitSpikes";
            // 
            // radioButtonEmitByCourse
            // 
            resources.ApplyResources(this.radioButtonEmitByCourse, "radioButtonEmitByCourse");
            this.radioButtonEmitByCourse.Name = "radioButtonEmitByCourse";
            this.radioButtonEmitByCourse.UseVisualStyleBackColor = true;
            // 
            // comboBoxEmitCourses
            // 
            this.comboBoxEmitCourses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEmitCourses.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEmitCourses, "comboBoxEmitCourses");
            this.comboBoxEmitCourses.Name = "comboBoxEmitCourses";
            // 
            // radioButtonEmitCheckmarks
            // 
            resources.ApplyResources(this.radioButtonEmitCheckmarks, "radioButtonEmitCheckmarks");
            this.radioButtonEmitCheckmarks.Name = "radioButtonEmitCheckmarks";
            this.radioButtonEmitCheckmarks.UseVisualStyleBackColor = true;
            // 
            // radioButtonSummary
            // 
            resources.ApplyResources(this.radioButtonSummary, "radioButtonSummary");
            this.radioButtonSummary.Name = "radioButtonSummary";
            this.radioButtonSummary.UseVisualStyleBackColor = true;
            // 
            // radioButtonCardCount
            // 
            resources.ApplyResources(this.radioButtonCardCount, "radioButtonCardCount");
            this.radioButtonCardCount.Name = "radioButtonCardCount";
            this.radioButtonCardCount.UseVisualStyleBackColor = true;
            // 
            // radioButtonCategoryInfo
            // 
            resources.ApplyResources(this.radioButtonCategoryInfo, "radioButtonCategoryInfo");
            this.radioButtonCategoryInfo.Name = "radioButtonCategoryInfo";
            this.radioButtonCategoryInfo.UseVisualStyleBackColor = true;
            // 
            // radioButtonByClubs
            // 
            resources.ApplyResources(this.radioButtonByClubs, "radioButtonByClubs");
            this.radioButtonByClubs.Name = "radioButtonByClubs";
            this.radioButtonByClubs.UseVisualStyleBackColor = true;
            // 
            // radioButtonByCategoryNumber
            // 
            resources.ApplyResources(this.radioButtonByCategoryNumber, "radioButtonByCategoryNumber");
            this.radioButtonByCategoryNumber.Name = "radioButtonByCategoryNumber";
            this.radioButtonByCategoryNumber.UseVisualStyleBackColor = true;
            // 
            // radioButtonByCategoryStart
            // 
            resources.ApplyResources(this.radioButtonByCategoryStart, "radioButtonByCategoryStart");
            this.radioButtonByCategoryStart.Name = "radioButtonByCategoryStart";
            this.radioButtonByCategoryStart.UseVisualStyleBackColor = true;
            // 
            // radioButtonByCategoriesAlphabetical
            // 
            resources.ApplyResources(this.radioButtonByCategoriesAlphabetical, "radioButtonByCategoriesAlphabetical");
            this.radioButtonByCategoriesAlphabetical.Name = "radioButtonByCategoriesAlphabetical";
            this.radioButtonByCategoriesAlphabetical.UseVisualStyleBackColor = true;
            // 
            // radioButtonByStarttimes
            // 
            resources.ApplyResources(this.radioButtonByStarttimes, "radioButtonByStarttimes");
            this.radioButtonByStarttimes.Name = "radioButtonByStarttimes";
            this.radioButtonByStarttimes.UseVisualStyleBackColor = true;
            // 
            // groupBoxPrintMethod
            // 
            this.groupBoxPrintMethod.Controls.Add(this.radioButtonHtml);
            this.groupBoxPrintMethod.Controls.Add(this.radioButtonPrinter);
            resources.ApplyResources(this.groupBoxPrintMethod, "groupBoxPrintMethod");
            this.groupBoxPrintMethod.Name = "groupBoxPrintMethod";
            this.groupBoxPrintMethod.TabStop = false;
            // 
            // radioButtonHtml
            // 
            resources.ApplyResources(this.radioButtonHtml, "radioButtonHtml");
            this.radioButtonHtml.Name = "radioButtonHtml";
            this.radioButtonHtml.TabStop = true;
            this.radioButtonHtml.UseVisualStyleBackColor = true;
            this.radioButtonHtml.CheckedChanged += new System.EventHandler(this.RadioButtonHtmlCheckedChanged);
            // 
            // radioButtonPrinter
            // 
            resources.ApplyResources(this.radioButtonPrinter, "radioButtonPrinter");
            this.radioButtonPrinter.Checked = true;
            this.radioButtonPrinter.Name = "radioButtonPrinter";
            this.radioButtonPrinter.TabStop = true;
            this.radioButtonPrinter.UseVisualStyleBackColor = true;
            this.radioButtonPrinter.CheckedChanged += new System.EventHandler(this.RadioButtonPrinterCheckedChanged);
            // 
            // flowLayoutPanelPrintButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelPrintButtons, "flowLayoutPanelPrintButtons");
            this.flowLayoutPanelPrintButtons.Controls.Add(this.buttonPrint);
            this.flowLayoutPanelPrintButtons.Controls.Add(this.buttonPrintPreview);
            this.flowLayoutPanelPrintButtons.Controls.Add(this.buttonPageSettings);
            this.flowLayoutPanelPrintButtons.Controls.Add(this.buttonFont);
            this.flowLayoutPanelPrintButtons.Controls.Add(this.groupBoxOtherPrintSettings);
            this.flowLayoutPanelPrintButtons.Name = "flowLayoutPanelPrintButtons";
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.ButtonPrintCompetitorsClick);
            // 
            // buttonPrintPreview
            // 
            resources.ApplyResources(this.buttonPrintPreview, "buttonPrintPreview");
            this.buttonPrintPreview.Name = "buttonPrintPreview";
            this.buttonPrintPreview.UseVisualStyleBackColor = true;
            this.buttonPrintPreview.Click += new System.EventHandler(this.ButtonPrintPreviewClick);
            // 
            // buttonPageSettings
            // 
            resources.ApplyResources(this.buttonPageSettings, "buttonPageSettings");
            this.buttonPageSettings.Name = "buttonPageSettings";
            this.buttonPageSettings.UseVisualStyleBackColor = true;
            this.buttonPageSettings.Click += new System.EventHandler(this.ButtonPageSettingsClick);
            // 
            // buttonFont
            // 
            resources.ApplyResources(this.buttonFont, "buttonFont");
            this.buttonFont.Name = "buttonFont";
            this.buttonFont.UseVisualStyleBackColor = true;
            this.buttonFont.Click += new System.EventHandler(this.ButtonFontClick);
            // 
            // groupBoxOtherPrintSettings
            // 
            this.groupBoxOtherPrintSettings.Controls.Add(this.checkBoxOwnPrintTitle);
            this.groupBoxOtherPrintSettings.Controls.Add(this.radioButtonAllDays);
            this.groupBoxOtherPrintSettings.Controls.Add(this.radioButtonCurrentDay);
            this.groupBoxOtherPrintSettings.Controls.Add(this.checkBoxNewPage);
            resources.ApplyResources(this.groupBoxOtherPrintSettings, "groupBoxOtherPrintSettings");
            this.groupBoxOtherPrintSettings.Name = "groupBoxOtherPrintSettings";
            this.groupBoxOtherPrintSettings.TabStop = false;
            // 
            // checkBoxOwnPrintTitle
            // 
            resources.ApplyResources(this.checkBoxOwnPrintTitle, "checkBoxOwnPrintTitle");
            this.checkBoxOwnPrintTitle.Name = "checkBoxOwnPrintTitle";
            this.checkBoxOwnPrintTitle.UseVisualStyleBackColor = true;
            this.checkBoxOwnPrintTitle.CheckedChanged += new System.EventHandler(this.checkBoxOwnPrintTitle_CheckedChanged);
            // 
            // radioButtonAllDays
            // 
            resources.ApplyResources(this.radioButtonAllDays, "radioButtonAllDays");
            this.radioButtonAllDays.Name = "radioButtonAllDays";
            this.radioButtonAllDays.TabStop = true;
            this.radioButtonAllDays.UseVisualStyleBackColor = true;
            this.radioButtonAllDays.CheckedChanged += new System.EventHandler(this.radioButtonAllDays_CheckedChanged);
            // 
            // radioButtonCurrentDay
            // 
            resources.ApplyResources(this.radioButtonCurrentDay, "radioButtonCurrentDay");
            this.radioButtonCurrentDay.Checked = true;
            this.radioButtonCurrentDay.Name = "radioButtonCurrentDay";
            this.radioButtonCurrentDay.TabStop = true;
            this.radioButtonCurrentDay.UseVisualStyleBackColor = true;
            // 
            // checkBoxNewPage
            // 
            resources.ApplyResources(this.checkBoxNewPage, "checkBoxNewPage");
            this.checkBoxNewPage.Name = "checkBoxNewPage";
            this.checkBoxNewPage.UseVisualStyleBackColor = true;
            this.checkBoxNewPage.CheckedChanged += new System.EventHandler(this.checkBoxNewPage_CheckedChanged);
            // 
            // pictureBoxPrintHelp
            // 
            resources.ApplyResources(this.pictureBoxPrintHelp, "pictureBoxPrintHelp");
            this.pictureBoxPrintHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxPrintHelp.Name = "pictureBoxPrintHelp";
            this.pictureBoxPrintHelp.TabStop = false;
            this.pictureBoxPrintHelp.Click += new System.EventHandler(this.PictureBoxPrintHelpClick);
            // 
            // tabPageCompetition
            // 
            this.tabPageCompetition.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCompetition.Controls.Add(this.tableLayoutPanelCompetitionBelowMost);
            resources.ApplyResources(this.tabPageCompetition, "tabPageCompetition");
            this.tabPageCompetition.Name = "tabPageCompetition";
            // 
            // tableLayoutPanelCompetitionBelowMost
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitionBelowMost, "tableLayoutPanelCompetitionBelowMost");
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.labelCompetitionStatus, 0, 0);
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.groupBoxCommPorts, 0, 2);
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.textBoxIP, 0, 3);
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.groupBoxCompetitionLiveEvents, 0, 4);
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.pictureBoxCompetitionTabHelp, 1, 4);
            this.tableLayoutPanelCompetitionBelowMost.Controls.Add(this.tableLayoutPanelCompetitionTabStartStopButton, 0, 1);
            this.tableLayoutPanelCompetitionBelowMost.Name = "tableLayoutPanelCompetitionBelowMost";
            // 
            // labelCompetitionStatus
            // 
            resources.ApplyResources(this.labelCompetitionStatus, "labelCompetitionStatus");
            this.labelCompetitionStatus.Name = "labelCompetitionStatus";
            // 
            // groupBoxCommPorts
            // 
            this.groupBoxCommPorts.Controls.Add(this.textBoxCommPort2);
            this.groupBoxCommPorts.Controls.Add(this.numericUpDownCommPort1);
            resources.ApplyResources(this.groupBoxCommPorts, "groupBoxCommPorts");
            this.groupBoxCommPorts.Name = "groupBoxCommPorts";
            this.groupBoxCommPorts.TabStop = false;
            // 
            // textBoxCommPort2
            // 
            resources.ApplyResources(this.textBoxCommPort2, "textBoxCommPort2");
            this.textBoxCommPort2.Name = "textBoxCommPort2";
            this.textBoxCommPort2.ReadOnly = true;
            // 
            // numericUpDownCommPort1
            // 
            resources.ApplyResources(this.numericUpDownCommPort1, "numericUpDownCommPort1");
            this.numericUpDownCommPort1.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.numericUpDownCommPort1.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.numericUpDownCommPort1.Name = "numericUpDownCommPort1";
            this.numericUpDownCommPort1.Value = new decimal(new int[] {
            24242,
            0,
            0,
            0});
            this.numericUpDownCommPort1.ValueChanged += new System.EventHandler(this.numericUpDownCommPort1_ValueChanged);
            // 
            // textBoxIP
            // 
            resources.ApplyResources(this.textBoxIP, "textBoxIP");
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.ReadOnly = true;
            // 
            // groupBoxCompetitionLiveEvents
            // 
            this.groupBoxCompetitionLiveEvents.Controls.Add(this.groupBoxLiveEmpty);
            this.groupBoxCompetitionLiveEvents.Controls.Add(this.webBrowser1);
            this.groupBoxCompetitionLiveEvents.Controls.Add(this.checkBoxCompetitionLiveServiceActivated);
            this.groupBoxCompetitionLiveEvents.Controls.Add(this.labelCompetitionLiveTabNotActivated);
            resources.ApplyResources(this.groupBoxCompetitionLiveEvents, "groupBoxCompetitionLiveEvents");
            this.groupBoxCompetitionLiveEvents.Name = "groupBoxCompetitionLiveEvents";
            this.groupBoxCompetitionLiveEvents.TabStop = false;
            // 
            // groupBoxLiveEmpty
            // 
            this.groupBoxLiveEmpty.Controls.Add(this.textBoxLiveSendMessage);
            this.groupBoxLiveEmpty.Controls.Add(this.buttonLiveSendMessage);
            resources.ApplyResources(this.groupBoxLiveEmpty, "groupBoxLiveEmpty");
            this.groupBoxLiveEmpty.Name = "groupBoxLiveEmpty";
            this.groupBoxLiveEmpty.TabStop = false;
            // 
            // textBoxLiveSendMessage
            // 
            resources.ApplyResources(this.textBoxLiveSendMessage, "textBoxLiveSendMessage");
            this.textBoxLiveSendMessage.Name = "textBoxLiveSendMessage";
            // 
            // buttonLiveSendMessage
            // 
            resources.ApplyResources(this.buttonLiveSendMessage, "buttonLiveSendMessage");
            this.buttonLiveSendMessage.Name = "buttonLiveSendMessage";
            this.buttonLiveSendMessage.UseVisualStyleBackColor = true;
            this.buttonLiveSendMessage.Click += new System.EventHandler(this.buttonLiveSendMessage_Click);
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.Name = "webBrowser1";
            // 
            // checkBoxCompetitionLiveServiceActivated
            // 
            resources.ApplyResources(this.checkBoxCompetitionLiveServiceActivated, "checkBoxCompetitionLiveServiceActivated");
            this.checkBoxCompetitionLiveServiceActivated.Name = "checkBoxCompetitionLiveServiceActivated";
            this.checkBoxCompetitionLiveServiceActivated.UseVisualStyleBackColor = true;
            // 
            // labelCompetitionLiveTabNotActivated
            // 
            resources.ApplyResources(this.labelCompetitionLiveTabNotActivated, "labelCompetitionLiveTabNotActivated");
            this.labelCompetitionLiveTabNotActivated.Name = "labelCompetitionLiveTabNotActivated";
            // 
            // pictureBoxCompetitionTabHelp
            // 
            resources.ApplyResources(this.pictureBoxCompetitionTabHelp, "pictureBoxCompetitionTabHelp");
            this.pictureBoxCompetitionTabHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxCompetitionTabHelp.Name = "pictureBoxCompetitionTabHelp";
            this.pictureBoxCompetitionTabHelp.TabStop = false;
            this.pictureBoxCompetitionTabHelp.Click += new System.EventHandler(this.pictureBoxCompetitionTabHelp_Click);
            // 
            // tableLayoutPanelCompetitionTabStartStopButton
            // 
            resources.ApplyResources(this.tableLayoutPanelCompetitionTabStartStopButton, "tableLayoutPanelCompetitionTabStartStopButton");
            this.tableLayoutPanelCompetitionTabStartStopButton.Controls.Add(this.buttonStartStopCompetition, 1, 0);
            this.tableLayoutPanelCompetitionTabStartStopButton.Controls.Add(this.flowLayoutPanelCompetitionTabBackupError, 2, 0);
            this.tableLayoutPanelCompetitionTabStartStopButton.Name = "tableLayoutPanelCompetitionTabStartStopButton";
            // 
            // buttonStartStopCompetition
            // 
            resources.ApplyResources(this.buttonStartStopCompetition, "buttonStartStopCompetition");
            this.buttonStartStopCompetition.Name = "buttonStartStopCompetition";
            this.buttonStartStopCompetition.UseVisualStyleBackColor = true;
            this.buttonStartStopCompetition.Click += new System.EventHandler(this.buttonStartStopCompetition_Click);
            // 
            // flowLayoutPanelCompetitionTabBackupError
            // 
            this.flowLayoutPanelCompetitionTabBackupError.Controls.Add(this.pictureBoxBackupError);
            this.flowLayoutPanelCompetitionTabBackupError.Controls.Add(this.textBoxBackupError);
            resources.ApplyResources(this.flowLayoutPanelCompetitionTabBackupError, "flowLayoutPanelCompetitionTabBackupError");
            this.flowLayoutPanelCompetitionTabBackupError.Name = "flowLayoutPanelCompetitionTabBackupError";
            // 
            // pictureBoxBackupError
            // 
            resources.ApplyResources(this.pictureBoxBackupError, "pictureBoxBackupError");
            this.pictureBoxBackupError.Name = "pictureBoxBackupError";
            this.pictureBoxBackupError.TabStop = false;
            // 
            // textBoxBackupError
            // 
            resources.ApplyResources(this.textBoxBackupError, "textBoxBackupError");
            this.textBoxBackupError.Name = "textBoxBackupError";
            this.textBoxBackupError.ReadOnly = true;
            // 
            // tabPagobriRio
            // 
            this.tabPagobriRio.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagobriRio.Controls.Add(this.resultsControl);
            resources.ApplyResources(this.tabPagobriRio, "tabPagobriRio");
            this.tabPagobriRio.Name = "tabPagobriRio";
            // 
            // resultsControl
            // 
            this.resultsControl.AutoPrintEnabled = false;
            this.resultsControl.BackColor = System.Drawing.SystemColors.Control;
            this.resultsControl.BackGroundColor = System.Drawing.SystemColors.Control;
            this.resultsControl.BigSize = false;
            resources.ApplyResources(this.resultsControl, "resultsControl");
            this.resultsControl.HelpIcon = true;
            this.resultsControl.IncludeOutsidersInResults = false;
            this.resultsControl.Name = "resultsControl";
            this.resultsControl.TextColor = System.Drawing.Color.Black;
            // 
            // tabPageLive
            // 
            this.tabPageLive.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLive.Controls.Add(this.tableLayoutPanelLiveBottomMost);
            resources.ApplyResources(this.tabPageLive, "tabPageLive");
            this.tabPageLive.Name = "tabPageLive";
            // 
            // tableLayoutPanelLiveBottomMost
            // 
            resources.ApplyResources(this.tableLayoutPanelLiveBottomMost, "tableLayoutPanelLiveBottomMost");
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.buttonLiveRequestButton, 0, 1);
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.labelLiveStatus, 0, 0);
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.buttonLiveActivation, 1, 1);
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.tableLayoutPanelLiveData, 0, 2);
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.tableLayoutPanelLiveDocuments, 2, 2);
            this.tableLayoutPanelLiveBottomMost.Controls.Add(this.buttonLiveRetry, 3, 0);
            this.tableLayoutPanelLiveBottomMost.Name = "tableLayoutPanelLiveBottomMost";
            // 
            // buttonLiveRequestButton
            // 
            resources.ApplyResources(this.buttonLiveRequestButton, "buttonLiveRequestButton");
            this.buttonLiveRequestButton.Name = "buttonLiveRequestButton";
            this.buttonLiveRequestButton.UseVisualStyleBackColor = true;
            this.buttonLiveRequestButton.Click += new System.EventHandler(this.buttonLiveRequestButton_Click);
            // 
            // labelLiveStatus
            // 
            resources.ApplyResources(this.labelLiveStatus, "labelLiveStatus");
            this.labelLiveStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelLiveBottomMost.SetColumnSpan(this.labelLiveStatus, 3);
            this.labelLiveStatus.Name = "labelLiveStatus";
            // 
            // buttonLiveActivation
            // 
            resources.ApplyResources(this.buttonLiveActivation, "buttonLiveActivation");
            this.buttonLiveActivation.Name = "buttonLiveActivation";
            this.buttonLiveActivation.UseVisualStyleBackColor = true;
            this.buttonLiveActivation.Click += new System.EventHandler(this.buttonLiveActivation_Click);
            // 
            // tableLayoutPanelLiveData
            // 
            resources.ApplyResources(this.tableLayoutPanelLiveData, "tableLayoutPanelLiveData");
            this.tableLayoutPanelLiveBottomMost.SetColumnSpan(this.tableLayoutPanelLiveData, 2);
            this.tableLayoutPanelLiveData.Controls.Add(this.groupBoxLiveCompetitionData, 0, 0);
            this.tableLayoutPanelLiveData.Controls.Add(this.groupBoxLiveCompetitionSettings, 0, 1);
            this.tableLayoutPanelLiveData.Name = "tableLayoutPanelLiveData";
            // 
            // groupBoxLiveCompetitionData
            // 
            this.groupBoxLiveCompetitionData.Controls.Add(this.buttonLiveIdChange);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCategoriesCount);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCategoriesHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCompetitorsCount);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCompetitorCountHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCourseCount);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataCourseCountHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.buttonLiveUpdateCompetitionData);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataUpdated);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataUpdatedHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataLiveKey);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataLiveKeyHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataDate);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataDateHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataLocation);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataLocationHeader);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataName);
            this.groupBoxLiveCompetitionData.Controls.Add(this.labelLiveCompetitionDataNameHeader);
            resources.ApplyResources(this.groupBoxLiveCompetitionData, "groupBoxLiveCompetitionData");
            this.groupBoxLiveCompetitionData.Name = "groupBoxLiveCompetitionData";
            this.groupBoxLiveCompetitionData.TabStop = false;
            // 
            // buttonLiveIdChange
            // 
            resources.ApplyResources(this.buttonLiveIdChange, "buttonLiveIdChange");
            this.buttonLiveIdChange.Name = "buttonLiveIdChange";
            this.buttonLiveIdChange.UseVisualStyleBackColor = true;
            this.buttonLiveIdChange.Click += new System.EventHandler(this.buttonLiveIdChange_Click);
            // 
            // labelLiveCompetitionDataCategoriesCount
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCategoriesCount, "labelLiveCompetitionDataCategoriesCount");
            this.labelLiveCompetitionDataCategoriesCount.Name = "labelLiveCompetitionDataCategoriesCount";
            // 
            // labelLiveCompetitionDataCategoriesHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCategoriesHeader, "labelLiveCompetitionDataCategoriesHeader");
            this.labelLiveCompetitionDataCategoriesHeader.Name = "labelLiveCompetitionDataCategoriesHeader";
            // 
            // labelLiveCompetitionDataCompetitorsCount
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCompetitorsCount, "labelLiveCompetitionDataCompetitorsCount");
            this.labelLiveCompetitionDataCompetitorsCount.Name = "labelLiveCompetitionDataCompetitorsCount";
            // 
            // labelLiveCompetitionDataCompetitorCountHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCompetitorCountHeader, "labelLiveCompetitionDataCompetitorCountHeader");
            this.labelLiveCompetitionDataCompetitorCountHeader.Name = "labelLiveCompetitionDataCompetitorCountHeader";
            // 
            // labelLiveCompetitionDataCourseCount
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCourseCount, "labelLiveCompetitionDataCourseCount");
            this.labelLiveCompetitionDataCourseCount.Name = "labelLiveCompetitionDataCourseCount";
            // 
            // labelLiveCompetitionDataCourseCountHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataCourseCountHeader, "labelLiveCompetitionDataCourseCountHeader");
            this.labelLiveCompetitionDataCourseCountHeader.Name = "labelLiveCompetitionDataCourseCountHeader";
            // 
            // buttonLiveUpdateCompetitionData
            // 
            resources.ApplyResources(this.buttonLiveUpdateCompetitionData, "buttonLiveUpdateCompetitionData");
            this.buttonLiveUpdateCompetitionData.Name = "buttonLiveUpdateCompetitionData";
            this.buttonLiveUpdateCompetitionData.UseVisualStyleBackColor = true;
            this.buttonLiveUpdateCompetitionData.Click += new System.EventHandler(this.buttonLiveUpdateCompetitionData_Click);
            // 
            // labelLiveCompetitionDataUpdated
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataUpdated, "labelLiveCompetitionDataUpdated");
            this.labelLiveCompetitionDataUpdated.Name = "labelLiveCompetitionDataUpdated";
            // 
            // labelLiveCompetitionDataUpdatedHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataUpdatedHeader, "labelLiveCompetitionDataUpdatedHeader");
            this.labelLiveCompetitionDataUpdatedHeader.Name = "labelLiveCompetitionDataUpdatedHeader";
            // 
            // labelLiveCompetitionDataLiveKey
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataLiveKey, "labelLiveCompetitionDataLiveKey");
            this.labelLiveCompetitionDataLiveKey.Name = "labelLiveCompetitionDataLiveKey";
            // 
            // labelLiveCompetitionDataLiveKeyHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataLiveKeyHeader, "labelLiveCompetitionDataLiveKeyHeader");
            this.labelLiveCompetitionDataLiveKeyHeader.Name = "labelLiveCompetitionDataLiveKeyHeader";
            // 
            // labelLiveCompetitionDataDate
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataDate, "labelLiveCompetitionDataDate");
            this.labelLiveCompetitionDataDate.Name = "labelLiveCompetitionDataDate";
            // 
            // labelLiveCompetitionDataDateHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataDateHeader, "labelLiveCompetitionDataDateHeader");
            this.labelLiveCompetitionDataDateHeader.Name = "labelLiveCompetitionDataDateHeader";
            // 
            // labelLiveCompetitionDataLocation
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataLocation, "labelLiveCompetitionDataLocation");
            this.labelLiveCompetitionDataLocation.Name = "labelLiveCompetitionDataLocation";
            // 
            // labelLiveCompetitionDataLocationHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataLocationHeader, "labelLiveCompetitionDataLocationHeader");
            this.labelLiveCompetitionDataLocationHeader.Name = "labelLiveCompetitionDataLocationHeader";
            // 
            // labelLiveCompetitionDataName
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataName, "labelLiveCompetitionDataName");
            this.labelLiveCompetitionDataName.Name = "labelLiveCompetitionDataName";
            // 
            // labelLiveCompetitionDataNameHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionDataNameHeader, "labelLiveCompetitionDataNameHeader");
            this.labelLiveCompetitionDataNameHeader.Name = "labelLiveCompetitionDataNameHeader";
            // 
            // groupBoxLiveCompetitionSettings
            // 
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveCompetitionSettingsUpdateCoursesShowTime);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.textBoxLiveCompetitionSettingsShowCourses);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsShowCourses);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveCompetitionSettingsUpdateMapShowTime);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.textBoxLiveCompetitionSettingsShowMap);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsShowMap);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveRemoveIofXml);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveAddIofXml);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsCoursesFile);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsCoursesFileHeader);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveRemoveMap);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.buttonLiveAddMap);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsMap);
            this.groupBoxLiveCompetitionSettings.Controls.Add(this.labelLiveCompetitionSettingsMapFileHeader);
            resources.ApplyResources(this.groupBoxLiveCompetitionSettings, "groupBoxLiveCompetitionSettings");
            this.groupBoxLiveCompetitionSettings.Name = "groupBoxLiveCompetitionSettings";
            this.groupBoxLiveCompetitionSettings.TabStop = false;
            // 
            // buttonLiveCompetitionSettingsUpdateCoursesShowTime
            // 
            resources.ApplyResources(this.buttonLiveCompetitionSettingsUpdateCoursesShowTime, "buttonLiveCompetitionSettingsUpdateCoursesShowTime");
            this.buttonLiveCompetitionSettingsUpdateCoursesShowTime.Name = "buttonLiveCompetitionSettingsUpdateCoursesShowTime";
            this.buttonLiveCompetitionSettingsUpdateCoursesShowTime.UseVisualStyleBackColor = true;
            this.buttonLiveCompetitionSettingsUpdateCoursesShowTime.Click += new System.EventHandler(this.buttonLiveCompetitionSettingsUpdateCoursesShowTime_Click);
            // 
            // textBoxLiveCompetitionSettingsShowCourses
            // 
            resources.ApplyResources(this.textBoxLiveCompetitionSettingsShowCourses, "textBoxLiveCompetitionSettingsShowCourses");
            this.textBoxLiveCompetitionSettingsShowCourses.Name = "textBoxLiveCompetitionSettingsShowCourses";
            this.textBoxLiveCompetitionSettingsShowCourses.ReadOnly = true;
            this.textBoxLiveCompetitionSettingsShowCourses.TabStop = false;
            // 
            // labelLiveCompetitionSettingsShowCourses
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsShowCourses, "labelLiveCompetitionSettingsShowCourses");
            this.labelLiveCompetitionSettingsShowCourses.Name = "labelLiveCompetitionSettingsShowCourses";
            // 
            // buttonLiveCompetitionSettingsUpdateMapShowTime
            // 
            resources.ApplyResources(this.buttonLiveCompetitionSettingsUpdateMapShowTime, "buttonLiveCompetitionSettingsUpdateMapShowTime");
            this.buttonLiveCompetitionSettingsUpdateMapShowTime.Name = "buttonLiveCompetitionSettingsUpdateMapShowTime";
            this.buttonLiveCompetitionSettingsUpdateMapShowTime.UseVisualStyleBackColor = true;
            this.buttonLiveCompetitionSettingsUpdateMapShowTime.Click += new System.EventHandler(this.buttonLiveCompetitionSettingsUpdateMapShowTime_Click);
            // 
            // textBoxLiveCompetitionSettingsShowMap
            // 
            resources.ApplyResources(this.textBoxLiveCompetitionSettingsShowMap, "textBoxLiveCompetitionSettingsShowMap");
            this.textBoxLiveCompetitionSettingsShowMap.Name = "textBoxLiveCompetitionSettingsShowMap";
            this.textBoxLiveCompetitionSettingsShowMap.ReadOnly = true;
            this.textBoxLiveCompetitionSettingsShowMap.TabStop = false;
            // 
            // labelLiveCompetitionSettingsShowMap
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsShowMap, "labelLiveCompetitionSettingsShowMap");
            this.labelLiveCompetitionSettingsShowMap.Name = "labelLiveCompetitionSettingsShowMap";
            // 
            // buttonLiveRemoveIofXml
            // 
            resources.ApplyResources(this.buttonLiveRemoveIofXml, "buttonLiveRemoveIofXml");
            this.buttonLiveRemoveIofXml.Name = "buttonLiveRemoveIofXml";
            this.buttonLiveRemoveIofXml.UseVisualStyleBackColor = true;
            this.buttonLiveRemoveIofXml.Click += new System.EventHandler(this.buttonLiveRemoveIofXml_Click);
            // 
            // buttonLiveAddIofXml
            // 
            resources.ApplyResources(this.buttonLiveAddIofXml, "buttonLiveAddIofXml");
            this.buttonLiveAddIofXml.Name = "buttonLiveAddIofXml";
            this.buttonLiveAddIofXml.UseVisualStyleBackColor = true;
            this.buttonLiveAddIofXml.Click += new System.EventHandler(this.buttonLiveAddIofXml_Click);
            // 
            // labelLiveCompetitionSettingsCoursesFile
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsCoursesFile, "labelLiveCompetitionSettingsCoursesFile");
            this.labelLiveCompetitionSettingsCoursesFile.Name = "labelLiveCompetitionSettingsCoursesFile";
            // 
            // labelLiveCompetitionSettingsCoursesFileHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsCoursesFileHeader, "labelLiveCompetitionSettingsCoursesFileHeader");
            this.labelLiveCompetitionSettingsCoursesFileHeader.Name = "labelLiveCompetitionSettingsCoursesFileHeader";
            // 
            // buttonLiveRemoveMap
            // 
            resources.ApplyResources(this.buttonLiveRemoveMap, "buttonLiveRemoveMap");
            this.buttonLiveRemoveMap.Name = "buttonLiveRemoveMap";
            this.buttonLiveRemoveMap.UseVisualStyleBackColor = true;
            this.buttonLiveRemoveMap.Click += new System.EventHandler(this.buttonLiveRemoveMap_Click);
            // 
            // buttonLiveAddMap
            // 
            resources.ApplyResources(this.buttonLiveAddMap, "buttonLiveAddMap");
            this.buttonLiveAddMap.Name = "buttonLiveAddMap";
            this.buttonLiveAddMap.UseVisualStyleBackColor = true;
            this.buttonLiveAddMap.Click += new System.EventHandler(this.buttonLiveAddMap_Click);
            // 
            // labelLiveCompetitionSettingsMap
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsMap, "labelLiveCompetitionSettingsMap");
            this.labelLiveCompetitionSettingsMap.Name = "labelLiveCompetitionSettingsMap";
            // 
            // labelLiveCompetitionSettingsMapFileHeader
            // 
            resources.ApplyResources(this.labelLiveCompetitionSettingsMapFileHeader, "labelLiveCompetitionSettingsMapFileHeader");
            this.labelLiveCompetitionSettingsMapFileHeader.Name = "labelLiveCompetitionSettingsMapFileHeader";
            // 
            // tableLayoutPanelLiveDocuments
            // 
            resources.ApplyResources(this.tableLayoutPanelLiveDocuments, "tableLayoutPanelLiveDocuments");
            this.tableLayoutPanelLiveBottomMost.SetColumnSpan(this.tableLayoutPanelLiveDocuments, 2);
            this.tableLayoutPanelLiveDocuments.Controls.Add(this.groupBoxLiveDocuments, 0, 0);
            this.tableLayoutPanelLiveDocuments.Controls.Add(this.groupBoxLiveAdds, 0, 1);
            this.tableLayoutPanelLiveDocuments.Name = "tableLayoutPanelLiveDocuments";
            // 
            // groupBoxLiveDocuments
            // 
            this.groupBoxLiveDocuments.Controls.Add(this.buttonLiveRemoveDocument);
            this.groupBoxLiveDocuments.Controls.Add(this.buttonLiveAddDocument);
            this.groupBoxLiveDocuments.Controls.Add(this.listViewLiveDocuments);
            resources.ApplyResources(this.groupBoxLiveDocuments, "groupBoxLiveDocuments");
            this.groupBoxLiveDocuments.Name = "groupBoxLiveDocuments";
            this.groupBoxLiveDocuments.TabStop = false;
            // 
            // buttonLiveRemoveDocument
            // 
            resources.ApplyResources(this.buttonLiveRemoveDocument, "buttonLiveRemoveDocument");
            this.buttonLiveRemoveDocument.Name = "buttonLiveRemoveDocument";
            this.buttonLiveRemoveDocument.UseVisualStyleBackColor = true;
            this.buttonLiveRemoveDocument.Click += new System.EventHandler(this.buttonLiveRemoveDocument_Click);
            // 
            // buttonLiveAddDocument
            // 
            resources.ApplyResources(this.buttonLiveAddDocument, "buttonLiveAddDocument");
            this.buttonLiveAddDocument.Name = "buttonLiveAddDocument";
            this.buttonLiveAddDocument.UseVisualStyleBackColor = true;
            this.buttonLiveAddDocument.Click += new System.EventHandler(this.buttonLiveAddDocument_Click);
            // 
            // listViewLiveDocuments
            // 
            this.listViewLiveDocuments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLiveDocumentName,
            this.columnHeaderLiveDocumentFile});
            this.listViewLiveDocuments.FullRowSelect = true;
            this.listViewLiveDocuments.GridLines = true;
            this.listViewLiveDocuments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.listViewLiveDocuments, "listViewLiveDocuments");
            this.listViewLiveDocuments.MultiSelect = false;
            this.listViewLiveDocuments.Name = "listViewLiveDocuments";
            this.listViewLiveDocuments.UseCompatibleStateImageBehavior = false;
            this.listViewLiveDocuments.View = System.Windows.Forms.View.Details;
            this.listViewLiveDocuments.SelectedIndexChanged += new System.EventHandler(this.listViewLiveDocuments_SelectedIndexChanged);
            // 
            // columnHeaderLiveDocumentName
            // 
            resources.ApplyResources(this.columnHeaderLiveDocumentName, "columnHeaderLiveDocumentName");
            // 
            // columnHeaderLiveDocumentFile
            // 
            resources.ApplyResources(this.columnHeaderLiveDocumentFile, "columnHeaderLiveDocumentFile");
            // 
            // groupBoxLiveAdds
            // 
            this.groupBoxLiveAdds.Controls.Add(this.listViewLiveBanners);
            this.groupBoxLiveAdds.Controls.Add(this.buttonLiveRemoveBanner);
            this.groupBoxLiveAdds.Controls.Add(this.buttonLiveAddBanner);
            resources.ApplyResources(this.groupBoxLiveAdds, "groupBoxLiveAdds");
            this.groupBoxLiveAdds.Name = "groupBoxLiveAdds";
            this.groupBoxLiveAdds.TabStop = false;
            // 
            // listViewLiveBanners
            // 
            this.listViewLiveBanners.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFile,
            this.columnHeaderTargetLinkUrl});
            this.listViewLiveBanners.FullRowSelect = true;
            this.listViewLiveBanners.GridLines = true;
            this.listViewLiveBanners.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.listViewLiveBanners, "listViewLiveBanners");
            this.listViewLiveBanners.MultiSelect = false;
            this.listViewLiveBanners.Name = "listViewLiveBanners";
            this.listViewLiveBanners.UseCompatibleStateImageBehavior = false;
            this.listViewLiveBanners.View = System.Windows.Forms.View.Details;
            this.listViewLiveBanners.SelectedIndexChanged += new System.EventHandler(this.listViewLiveBanners_SelectedIndexChanged);
            // 
            // columnHeaderFile
            // 
            resources.ApplyResources(this.columnHeaderFile, "columnHeaderFile");
            // 
            // columnHeaderTargetLinkUrl
            // 
            resources.ApplyResources(this.columnHeaderTargetLinkUrl, "columnHeaderTargetLinkUrl");
            // 
            // buttonLiveRemoveBanner
            // 
            resources.ApplyResources(this.buttonLiveRemoveBanner, "buttonLiveRemoveBanner");
            this.buttonLiveRemoveBanner.Name = "buttonLiveRemoveBanner";
            this.buttonLiveRemoveBanner.UseVisualStyleBackColor = true;
            this.buttonLiveRemoveBanner.Click += new System.EventHandler(this.buttonLiveRemoveBanner_Click);
            // 
            // buttonLiveAddBanner
            // 
            resources.ApplyResources(this.buttonLiveAddBanner, "buttonLiveAddBanner");
            this.buttonLiveAddBanner.Name = "buttonLiveAddBanner";
            this.buttonLiveAddBanner.UseVisualStyleBackColor = true;
            this.buttonLiveAddBanner.Click += new System.EventHandler(this.buttonLiveAddBanner_Click);
            // 
            // buttonLiveRetry
            // 
            resources.ApplyResources(this.buttonLiveRetry, "buttonLiveRetry");
            this.buttonLiveRetry.Name = "buttonLiveRetry";
            this.buttonLiveRetry.UseVisualStyleBackColor = true;
            this.buttonLiveRetry.Click += new System.EventHandler(this.buttonLiveRetry_Click);
            // 
            // toolTipMainForm
            // 
            this.toolTipMainForm.AutoPopDelay = 10000;
            this.toolTipMainForm.InitialDelay = 500;
            this.toolTipMainForm.ReshowDelay = 100;
            // 
            // radioButtonPrintBackupCards
            // 
            resources.ApplyResources(this.radioButtonPrintBackupCards, "radioButtonPrintBackupCards");
            this.radioButtonPrintBackupCards.Name = "radioButtonPrintBackupCards";
            this.radioButtonPrintBackupCards.TabStop = true;
            this.radioButtonPrintBackupCards.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Controls.Add(this.menuStripMain);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainFormActivated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Shown += new System.EventHandler(this.MainFormShown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainFormKeyUp);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.groupBoxRaceInfo.ResumeLayout(false);
            this.tableLayoutPanelCompetitionData.ResumeLayout(false);
            this.flowLayoutPanelQuickButtons.ResumeLayout(false);
            this.flowLayoutPanelCompetitionInfo.ResumeLayout(false);
            this.flowLayoutPanelCompetitionInfo.PerformLayout();
            this.flowLayoutPanelCounts.ResumeLayout(false);
            this.flowLayoutPanelCounts.PerformLayout();
            this.tabControlSettings.ResumeLayout(false);
            this.tabPageCategory.ResumeLayout(false);
            this.tableLayoutPanelCategories.ResumeLayout(false);
            this.flowLayoutPanelCategoriesUpDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCategoryHelp)).EndInit();
            this.flowLayoutPanelCategoriesAddRemove.ResumeLayout(false);
            this.flowLayoutPanelLabels.ResumeLayout(false);
            this.flowLayoutPanelLabels.PerformLayout();
            this.flowLayoutPanelBigButtons.ResumeLayout(false);
            this.groupBoxUnusedNumbers.ResumeLayout(false);
            this.groupBoxUnusedNumbers.PerformLayout();
            this.tabPageControlPoints.ResumeLayout(false);
            this.tableLayoutPanelPunchcodesBelowMost.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxControlpointsHelp)).EndInit();
            this.tableLayoutPanelPunchCodes.ResumeLayout(false);
            this.flowLayoutPanelPunchcodesRightMost.ResumeLayout(false);
            this.tableLayoutPanelControlPunchGrid.ResumeLayout(false);
            this.flowLayoutPanelRemoveControlpointButton.ResumeLayout(false);
            this.flowLayoutPanelRemoveControlpointButton.PerformLayout();
            this.tabPageCourses.ResumeLayout(false);
            this.tableLayoutPanelCoursesBelowMost.ResumeLayout(false);
            this.tableLayoutPanelCourses.ResumeLayout(false);
            this.groupBoxCourses.ResumeLayout(false);
            this.groupBoxCourses.PerformLayout();
            this.groupBoxCourseData.ResumeLayout(false);
            this.groupBoxCategoriesOfCourses.ResumeLayout(false);
            this.groupBoxControlpointsOfCourses.ResumeLayout(false);
            this.tableLayoutPanelCoursesHelpIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCoursesHelp)).EndInit();
            this.tabPageCompetitors.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsMain.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsBottom.ResumeLayout(false);
            this.flowLayoutPanelCompetitorsAddRemove.ResumeLayout(false);
            this.flowLayoutPanelCompetitorsAddRemove.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompetitorsHelp)).EndInit();
            this.flowLayoutPanelCompetitorsImportExportButtons.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsAddRemoveVacants.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsAbove.ResumeLayout(false);
            this.groupBoxAdvancedCompetitor.ResumeLayout(false);
            this.groupBoxAdvancedCompetitor.PerformLayout();
            this.groupBoxFilters.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsFilter.ResumeLayout(false);
            this.tableLayoutPanelCompetitorsFilter.PerformLayout();
            this.flowLayoutPanelCompetitorsCategoryFilter.ResumeLayout(false);
            this.flowLayoutPanelCompetitorsCategoryFilter.PerformLayout();
            this.flowLayoutPanelCompetitorsClubFilter.ResumeLayout(false);
            this.flowLayoutPanelCompetitorsClubFilter.PerformLayout();
            this.groupBoxTotalCompetitors.ResumeLayout(false);
            this.groupBoxTotalCompetitors.PerformLayout();
            this.tabPageTeams.ResumeLayout(false);
            this.tableLayoutPanelTeamsBelowMost.ResumeLayout(false);
            this.groupBoxTeams.ResumeLayout(false);
            this.tableLayoutPanelTeams.ResumeLayout(false);
            this.groupBoxTeamInfo.ResumeLayout(false);
            this.tableLayoutPanelTeamMembers.ResumeLayout(false);
            this.flowLayoutPanelTeamMemberButtons.ResumeLayout(false);
            this.flowLayoutPanelTeamsButtons.ResumeLayout(false);
            this.flowLayoutPanelTeamsButtons.PerformLayout();
            this.groupBoxTeamFilter.ResumeLayout(false);
            this.tableLayoutPanelTeamFilters.ResumeLayout(false);
            this.flowLayoutPanelTeamFilter.ResumeLayout(false);
            this.flowLayoutPanelTeamFilter.PerformLayout();
            this.flowLayoutPanelTeamCategoryFilter.ResumeLayout(false);
            this.flowLayoutPanelTeamCategoryFilter.PerformLayout();
            this.groupBoxTotalTeams.ResumeLayout(false);
            this.groupBoxTotalTeams.PerformLayout();
            this.flowLayoutPanelTeamImportButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamsHelp)).EndInit();
            this.flowLayoutPanelTeamsImportExport.ResumeLayout(false);
            this.tabPagePrints.ResumeLayout(false);
            this.tableLayoutPanelPrintsBelowMost.ResumeLayout(false);
            this.tableLayoutPanelPrints.ResumeLayout(false);
            this.groupBoxPrints.ResumeLayout(false);
            this.groupBoxPrints.PerformLayout();
            this.groupBoxPrintMethod.ResumeLayout(false);
            this.groupBoxPrintMethod.PerformLayout();
            this.flowLayoutPanelPrintButtons.ResumeLayout(false);
            this.groupBoxOtherPrintSettings.ResumeLayout(false);
            this.groupBoxOtherPrintSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrintHelp)).EndInit();
            this.tabPageCompetition.ResumeLayout(false);
            this.tableLayoutPanelCompetitionBelowMost.ResumeLayout(false);
            this.tableLayoutPanelCompetitionBelowMost.PerformLayout();
            this.groupBoxCommPorts.ResumeLayout(false);
            this.groupBoxCommPorts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCommPort1)).EndInit();
            this.groupBoxCompetitionLiveEvents.ResumeLayout(false);
            this.groupBoxCompetitionLiveEvents.PerformLayout();
            this.groupBoxLiveEmpty.ResumeLayout(false);
            this.groupBoxLiveEmpty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCompetitionTabHelp)).EndInit();
            this.tableLayoutPanelCompetitionTabStartStopButton.ResumeLayout(false);
            this.flowLayoutPanelCompetitionTabBackupError.ResumeLayout(false);
            this.flowLayoutPanelCompetitionTabBackupError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackupError)).EndInit();
            this.tabPagobriRio.ResumeLayout(false);
            this.tabPageLive.ResumeLayout(false);
            this.tableLayoutPanelLiveBottomMost.ResumeLayout(false);
            this.tableLayoutPanelLiveBottomMost.PerformLayout();
            this.tableLayoutPanelLiveData.ResumeLayout(false);
            this.groupBoxLiveCompetitionData.ResumeLayout(false);
            this.groupBoxLiveCompetitionData.PerformLayout();
            this.groupBoxLiveCompetitionSettings.ResumeLayout(false);
            this.groupBoxLiveCompetitionSettings.PerformLayout();
            this.tableLayoutPanelLiveDocuments.ResumeLayout(false);
            this.groupBoxLiveDocuments.ResumeLayout(false);
            this.groupBoxLiveAdds.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
