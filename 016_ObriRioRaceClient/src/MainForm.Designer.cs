namespace ObriRio.RaceClient
{
	partial class MainForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemConnectToCompetition = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCloseCompetition = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrograms = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemTestDatabaseAccess = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemLock = new System.Windows.Forms.ToolStripMenuItem();
			this.avustusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCollectLogFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBoxCompetitionData = new System.Windows.Forms.GroupBox();
			this.labelCompetitionDay = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.labelConnection = new System.Windows.Forms.Label();
			this.labelConnectionHeader = new System.Windows.Forms.Label();
			this.labelDisqSuccestion = new System.Windows.Forms.Label();
			this.labelDisqSuccestionHeader = new System.Windows.Forms.Label();
			this.labelOpen = new System.Windows.Forms.Label();
			this.labelOpenHeader = new System.Windows.Forms.Label();
			this.labelNotStarted = new System.Windows.Forms.Label();
			this.labelNotStartedHeader = new System.Windows.Forms.Label();
			this.labelOrganizer = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.labelDnf = new System.Windows.Forms.Label();
			this.labelDnfHeader = new System.Windows.Forms.Label();
			this.labelResults = new System.Windows.Forms.Label();
			this.labelResultsHeader = new System.Windows.Forms.Label();
			this.labelCompetitors = new System.Windows.Forms.Label();
			this.labelCompetitorsHeader = new System.Windows.Forms.Label();
			this.labelLocation = new System.Windows.Forms.Label();
			this.labelLocationHeader = new System.Windows.Forms.Label();
			this.labelOrganizerHeader = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelDateHeader = new System.Windows.Forms.Label();
			this.labelCompetition = new System.Windows.Forms.Label();
			this.labelCompetitionHeader = new System.Windows.Forms.Label();
			this.labelDisq = new System.Windows.Forms.Label();
			this.labelDisqHeader = new System.Windows.Forms.Label();
			this.tabControlMain = new System.Windows.Forms.TabControl();
			this.tabPageFinish = new System.Windows.Forms.TabPage();
			this.cardReaderControl = new global::ObriRio.FinishClient.CardReaderControl();
			this.tabPageRepair = new System.Windows.Forms.TabPage();
			this.repairControl = new global::ObriRio.RepairClient.RepairControl();
			this.tabPageRelayRepair = new System.Windows.Forms.TabPage();
			this.relayRepairControl = new global::ObriRio.RepairClient.Relay.RelayRepairControl();
			this.tabPagobriRio = new System.Windows.Forms.TabPage();
			this.resultsControl = new global::ObriRio.ResultClient.ResultsControl();
			this.tabPageAnnouncer = new System.Windows.Forms.TabPage();
			this.announcerControl = new global::ObriRio.AnnouncerClient.AnnouncerControl();
			this.tabPageAnnouncerRelay = new System.Windows.Forms.TabPage();
			this.relayAnnouncerControl = new global::ObriRio.AnnouncerClient.Relay.RelayAnnouncerControl();
			this.tabPageSplits = new System.Windows.Forms.TabPage();
			this.splitTimesControl1 = new global::ObriRio.SplitTimesClient.SplitTimesControl();
			this.tabPagePunchCodesChecker = new System.Windows.Forms.TabPage();
			this.punchCodesChecker = new global::ObriRio.PunchCodesChecker.PunchCodesChecker();
			this.tabPageOnline = new System.Windows.Forms.TabPage();
			this.onlineReader1 = new global::ObriRio.OnlineClient.OnlineReader();
			this.tabPagobriRioBoard = new System.Windows.Forms.TabPage();
			this.resultsBoardControl = new global::ObriRio.ResultsBoard.ResultsBoardControl();
			this.tableLayoutPanelMain.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.groupBoxCompetitionData.SuspendLayout();
			this.tabControlMain.SuspendLayout();
			this.tabPageFinish.SuspendLayout();
			this.tabPageRepair.SuspendLayout();
			this.tabPageRelayRepair.SuspendLayout();
			this.tabPagobriRio.SuspendLayout();
			this.tabPageAnnouncer.SuspendLayout();
			this.tabPageAnnouncerRelay.SuspendLayout();
			this.tabPageSplits.SuspendLayout();
			this.tabPagePunchCodesChecker.SuspendLayout();
			this.tabPageOnline.SuspendLayout();
			this.tabPagobriRioBoard.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.menuStrip, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.groupBoxCompetitionData, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.tabControlMain, 0, 2);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			// 
			// menuStrip
			// 
			resources.ApplyResources(this.menuStrip, "menuStrip");
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemFile,
			this.toolStripMenuItemTools,
			this.avustusToolStripMenuItem});
			this.menuStrip.Name = "menuStrip";
			// 
			// toolStripMenuItemFile
			// 
			this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemConnectToCompetition,
			this.toolStripMenuItemCloseCompetition,
			this.toolStripMenuItem1,
			this.toolStripMenuItemExit});
			this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
			resources.ApplyResources(this.toolStripMenuItemFile, "toolStripMenuItemFile");
			// 
			// toolStripMenuItemConnectToCompetition
			// 
			resources.ApplyResources(this.toolStripMenuItemConnectToCompetition, "toolStripMenuItemConnectToCompetition");
			this.toolStripMenuItemConnectToCompetition.Name = "toolStripMenuItemConnectToCompetition";
			this.toolStripMenuItemConnectToCompetition.Click += new System.EventHandler(this.ToolStripMenuItemConnectToCompetitionClick);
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
			this.toolStripMenuItemSettings,
			this.toolStripMenuItemPrograms,
			this.ToolStripMenuItemTestDatabaseAccess,
			this.toolStripMenuItemLock});
			this.toolStripMenuItemTools.Name = "toolStripMenuItemTools";
			resources.ApplyResources(this.toolStripMenuItemTools, "toolStripMenuItemTools");
			// 
			// toolStripMenuItemSettings
			// 
			resources.ApplyResources(this.toolStripMenuItemSettings, "toolStripMenuItemSettings");
			this.toolStripMenuItemSettings.Name = "toolStripMenuItemSettings";
			this.toolStripMenuItemSettings.Click += new System.EventHandler(this.ToolStripMenuItemSettingsClick);
			// 
			// toolStripMenuItemPrograms
			// 
			resources.ApplyResources(this.toolStripMenuItemPrograms, "toolStripMenuItemPrograms");
			this.toolStripMenuItemPrograms.Name = "toolStripMenuItemPrograms";
			this.toolStripMenuItemPrograms.Click += new System.EventHandler(this.ToolStripMenuItemProgramsClick);
			// 
			// ToolStripMenuItemTestDatabaseAccess
			// 
			resources.ApplyResources(this.ToolStripMenuItemTestDatabaseAccess, "ToolStripMenuItemTestDatabaseAccess");
			this.ToolStripMenuItemTestDatabaseAccess.Name = "ToolStripMenuItemTestDatabaseAccess";
			this.ToolStripMenuItemTestDatabaseAccess.Click += new System.EventHandler(this.ToolStripMenuItemTestDatabaseAccess_Click);
			// 
			// toolStripMenuItemLock
			// 
			resources.ApplyResources(this.toolStripMenuItemLock, "toolStripMenuItemLock");
			this.toolStripMenuItemLock.Name = "toolStripMenuItemLock";
			this.toolStripMenuItemLock.Click += new System.EventHandler(this.toolStripMenuItemLock_Click);
			// 
			// avustusToolStripMenuItem
			// 
			this.avustusToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemCollectLogFiles,
			this.toolStripMenuItemHelp,
			this.toolStripMenuItemAbout});
			this.avustusToolStripMenuItem.Name = "avustusToolStripMenuItem";
			resources.ApplyResources(this.avustusToolStripMenuItem, "avustusToolStripMenuItem");
			// 
			// toolStripMenuItemCollectLogFiles
			// 
			resources.ApplyResources(this.toolStripMenuItemCollectLogFiles, "toolStripMenuItemCollectLogFiles");
			this.toolStripMenuItemCollectLogFiles.Name = "toolStripMenuItemCollectLogFiles";
			this.toolStripMenuItemCollectLogFiles.Click += new System.EventHandler(this.toolStripMenuItemCollectLogFiles_Click);
			// 
			// toolStripMenuItemHelp
			// 
			resources.ApplyResources(this.toolStripMenuItemHelp, "toolStripMenuItemHelp");
			this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
			this.toolStripMenuItemHelp.Click += new System.EventHandler(this.ToolStripMenuItemHelpClick);
			// 
			// toolStripMenuItemAbout
			// 
			resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
			this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
			this.toolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAboutClick);
			// 
			// groupBoxCompetitionData
			// 
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitionDay);
			this.groupBoxCompetitionData.Controls.Add(this.labelTime);
			this.groupBoxCompetitionData.Controls.Add(this.labelConnection);
			this.groupBoxCompetitionData.Controls.Add(this.labelConnectionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqSuccestion);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqSuccestionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOpen);
			this.groupBoxCompetitionData.Controls.Add(this.labelOpenHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelNotStarted);
			this.groupBoxCompetitionData.Controls.Add(this.labelNotStartedHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOrganizer);
			this.groupBoxCompetitionData.Controls.Add(this.labelStatus);
			this.groupBoxCompetitionData.Controls.Add(this.labelDnf);
			this.groupBoxCompetitionData.Controls.Add(this.labelDnfHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelResults);
			this.groupBoxCompetitionData.Controls.Add(this.labelResultsHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitors);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitorsHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelLocation);
			this.groupBoxCompetitionData.Controls.Add(this.labelLocationHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelOrganizerHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDate);
			this.groupBoxCompetitionData.Controls.Add(this.labelDateHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetition);
			this.groupBoxCompetitionData.Controls.Add(this.labelCompetitionHeader);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisq);
			this.groupBoxCompetitionData.Controls.Add(this.labelDisqHeader);
			resources.ApplyResources(this.groupBoxCompetitionData, "groupBoxCompetitionData");
			this.groupBoxCompetitionData.ForeColor = System.Drawing.Color.Black;
			this.groupBoxCompetitionData.Name = "groupBoxCompetitionData";
			this.groupBoxCompetitionData.TabStop = false;
			// 
			// labelCompetitionDay
			// 
			resources.ApplyResources(this.labelCompetitionDay, "labelCompetitionDay");
			this.labelCompetitionDay.MinimumSize = new System.Drawing.Size(300, 0);
			this.labelCompetitionDay.Name = "labelCompetitionDay";
			// 
			// labelTime
			// 
			resources.ApplyResources(this.labelTime, "labelTime");
			this.labelTime.Name = "labelTime";
			// 
			// labelConnection
			// 
			this.labelConnection.BackColor = System.Drawing.Color.Red;
			this.labelConnection.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.labelConnection, "labelConnection");
			this.labelConnection.MinimumSize = new System.Drawing.Size(53, 0);
			this.labelConnection.Name = "labelConnection";
			// 
			// labelConnectionHeader
			// 
			resources.ApplyResources(this.labelConnectionHeader, "labelConnectionHeader");
			this.labelConnectionHeader.Name = "labelConnectionHeader";
			// 
			// labelDisqSuccestion
			// 
			resources.ApplyResources(this.labelDisqSuccestion, "labelDisqSuccestion");
			this.labelDisqSuccestion.Name = "labelDisqSuccestion";
			// 
			// labelDisqSuccestionHeader
			// 
			resources.ApplyResources(this.labelDisqSuccestionHeader, "labelDisqSuccestionHeader");
			this.labelDisqSuccestionHeader.Name = "labelDisqSuccestionHeader";
			// 
			// labelOpen
			// 
			resources.ApplyResources(this.labelOpen, "labelOpen");
			this.labelOpen.Name = "labelOpen";
			// 
			// labelOpenHeader
			// 
			resources.ApplyResources(this.labelOpenHeader, "labelOpenHeader");
			this.labelOpenHeader.Name = "labelOpenHeader";
			// 
			// labelNotStarted
			// 
			resources.ApplyResources(this.labelNotStarted, "labelNotStarted");
			this.labelNotStarted.Name = "labelNotStarted";
			// 
			// labelNotStartedHeader
			// 
			resources.ApplyResources(this.labelNotStartedHeader, "labelNotStartedHeader");
			this.labelNotStartedHeader.Name = "labelNotStartedHeader";
			// 
			// labelOrganizer
			// 
			resources.ApplyResources(this.labelOrganizer, "labelOrganizer");
			this.labelOrganizer.Name = "labelOrganizer";
			// 
			// labelStatus
			// 
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelStatus.Name = "labelStatus";
			// 
			// labelDnf
			// 
			resources.ApplyResources(this.labelDnf, "labelDnf");
			this.labelDnf.Name = "labelDnf";
			// 
			// labelDnfHeader
			// 
			resources.ApplyResources(this.labelDnfHeader, "labelDnfHeader");
			this.labelDnfHeader.Name = "labelDnfHeader";
			// 
			// labelResults
			// 
			resources.ApplyResources(this.labelResults, "labelResults");
			this.labelResults.Name = "labelResults";
			// 
			// labelResultsHeader
			// 
			resources.ApplyResources(this.labelResultsHeader, "labelResultsHeader");
			this.labelResultsHeader.Name = "labelResultsHeader";
			// 
			// labelCompetitors
			// 
			resources.ApplyResources(this.labelCompetitors, "labelCompetitors");
			this.labelCompetitors.Name = "labelCompetitors";
			// 
			// labelCompetitorsHeader
			// 
			resources.ApplyResources(this.labelCompetitorsHeader, "labelCompetitorsHeader");
			this.labelCompetitorsHeader.Name = "labelCompetitorsHeader";
			// 
			// labelLocation
			// 
			resources.ApplyResources(this.labelLocation, "labelLocation");
			this.labelLocation.Name = "labelLocation";
			// 
			// labelLocationHeader
			// 
			resources.ApplyResources(this.labelLocationHeader, "labelLocationHeader");
			this.labelLocationHeader.Name = "labelLocationHeader";
			// 
			// labelOrganizerHeader
			// 
			resources.ApplyResources(this.labelOrganizerHeader, "labelOrganizerHeader");
			this.labelOrganizerHeader.Name = "labelOrganizerHeader";
			// 
			// labelDate
			// 
			resources.ApplyResources(this.labelDate, "labelDate");
			this.labelDate.Name = "labelDate";
			// 
			// labelDateHeader
			// 
			resources.ApplyResources(this.labelDateHeader, "labelDateHeader");
			this.labelDateHeader.Name = "labelDateHeader";
			// 
			// labelCompetition
			// 
			resources.ApplyResources(this.labelCompetition, "labelCompetition");
			this.labelCompetition.Name = "labelCompetition";
			// 
			// labelCompetitionHeader
			// 
			resources.ApplyResources(this.labelCompetitionHeader, "labelCompetitionHeader");
			this.labelCompetitionHeader.Name = "labelCompetitionHeader";
			// 
			// labelDisq
			// 
			resources.ApplyResources(this.labelDisq, "labelDisq");
			this.labelDisq.Name = "labelDisq";
			// 
			// labelDisqHeader
			// 
			resources.ApplyResources(this.labelDisqHeader, "labelDisqHeader");
			this.labelDisqHeader.Name = "labelDisqHeader";
			// 
			// tabControlMain
			// 
			resources.ApplyResources(this.tabControlMain, "tabControlMain");
			this.tabControlMain.Controls.Add(this.tabPageFinish);
			this.tabControlMain.Controls.Add(this.tabPageRepair);
			this.tabControlMain.Controls.Add(this.tabPageRelayRepair);
			this.tabControlMain.Controls.Add(this.tabPagobriRio);
			this.tabControlMain.Controls.Add(this.tabPageAnnouncer);
			this.tabControlMain.Controls.Add(this.tabPageAnnouncerRelay);
			this.tabControlMain.Controls.Add(this.tabPageSplits);
			this.tabControlMain.Controls.Add(this.tabPagePunchCodesChecker);
			this.tabControlMain.Controls.Add(this.tabPageOnline);
			this.tabControlMain.Controls.Add(this.tabPagobriRioBoard);
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlMain_Deselecting);
			this.tabControlMain.TabIndexChanged += new System.EventHandler(this.TabControlMainTabIndexChanged);
			// 
			// tabPageFinish
			// 
			this.tabPageFinish.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageFinish.Controls.Add(this.cardReaderControl);
			resources.ApplyResources(this.tabPageFinish, "tabPageFinish");
			this.tabPageFinish.Name = "tabPageFinish";
			// 
			// cardReaderControl
			// 
			this.cardReaderControl.AutomaticCardReading = global::ObriRio.FinishClient.CardReaderControl.EAutomaticCardReading.NoAutomaticCardReading;
			this.cardReaderControl.BackColor = System.Drawing.SystemColors.Control;
			this.cardReaderControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.cardReaderControl.BadgeType = global::ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.cardReaderControl.ComPort = ((short)(0));
			resources.ApplyResources(this.cardReaderControl, "cardReaderControl");
			this.cardReaderControl.Emit = true;
			this.cardReaderControl.FailureSoundWavFile = "";
			this.cardReaderControl.IncludeOutsidersInResults = false;
			this.cardReaderControl.LogFileBackupPath = "";
			this.cardReaderControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.cardReaderControl.Name = "cardReaderControl";
			this.cardReaderControl.OnlineFinishLine = false;
			this.cardReaderControl.PrintErrorsToPaper = false;
			this.cardReaderControl.QueryExplanation = global::ObriRio.FinishClient.CardReaderControl.EQueryExplanation.Always;
			this.cardReaderControl.ReceiptRowHeight = 14;
			this.cardReaderControl.ReceiptWakeUp = false;
			this.cardReaderControl.SuccessSoundWavFile = "";
			this.cardReaderControl.TextColor = System.Drawing.Color.Black;
			this.cardReaderControl.CardReadEvent += new global::ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlCardReadEvent);
			this.cardReaderControl.LogEvent += new global::ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlLogEvent);
			this.cardReaderControl.NoConnectionEvent += new global::ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlNoConnectionEvent);
			this.cardReaderControl.CardWrittenToDatabase += new global::ObriRio.FinishClient.CardReaderEventHandler(this.CardReaderControlCardWrittenToDatabase);
			this.cardReaderControl.ShutDownRequestEvent += new global::ObriRio.FinishClient.CardReaderEventHandler(this.cardReaderControl_ShutDownRequestEvent);
			// 
			// tabPageRepair
			// 
			this.tabPageRepair.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageRepair.Controls.Add(this.repairControl);
			resources.ApplyResources(this.tabPageRepair, "tabPageRepair");
			this.tabPageRepair.Name = "tabPageRepair";
			// 
			// repairControl
			// 
			this.repairControl.BackColor = System.Drawing.SystemColors.Control;
			this.repairControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.repairControl.BadgeType = global::ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.repairControl.ComPort = ((short)(1));
			resources.ApplyResources(this.repairControl, "repairControl");
			this.repairControl.Emit = true;
			this.repairControl.IncludeOutsidersInResults = false;
			this.repairControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.repairControl.Name = "repairControl";
			this.repairControl.ReadCards = false;
			this.repairControl.TextColor = System.Drawing.Color.Black;
			this.repairControl.LogEvent += new global::ObriRio.RepairClient.RepairEventHandler(this.repairControl_LogEvent);
			// 
			// tabPageRelayRepair
			// 
			this.tabPageRelayRepair.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageRelayRepair.Controls.Add(this.relayRepairControl);
			resources.ApplyResources(this.tabPageRelayRepair, "tabPageRelayRepair");
			this.tabPageRelayRepair.Name = "tabPageRelayRepair";
			// 
			// relayRepairControl
			// 
			this.relayRepairControl.BackColor = System.Drawing.SystemColors.Control;
			this.relayRepairControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.relayRepairControl.BadgeType = global::ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.relayRepairControl.ComPort = ((short)(0));
			resources.ApplyResources(this.relayRepairControl, "relayRepairControl");
			this.relayRepairControl.Emit = false;
			this.relayRepairControl.IncludeOutsidersInResults = false;
			this.relayRepairControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.relayRepairControl.Name = "relayRepairControl";
			this.relayRepairControl.ReadCards = false;
			this.relayRepairControl.TextColor = System.Drawing.Color.Black;
			this.relayRepairControl.LogEvent += new global::ObriRio.RepairClient.RepairEventHandler(this.relayRepairControl_LogEvent);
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
			this.resultsControl.AutoPrintEnabled = true;
			this.resultsControl.BackColor = System.Drawing.SystemColors.Control;
			this.resultsControl.BackGroundColor = System.Drawing.SystemColors.Control;
			this.resultsControl.BigSize = true;
			resources.ApplyResources(this.resultsControl, "resultsControl");
			this.resultsControl.HelpIcon = false;
			this.resultsControl.IncludeOutsidersInResults = false;
			this.resultsControl.MinimumSize = new System.Drawing.Size(700, 300);
			this.resultsControl.Name = "resultsControl";
			this.resultsControl.TextColor = System.Drawing.Color.Black;
			this.resultsControl.LogEvent += new global::ObriRio.ResultClient.ResultsEventHandler(this.resultsControl_LogEvent);
			// 
			// tabPageAnnouncer
			// 
			this.tabPageAnnouncer.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageAnnouncer.Controls.Add(this.announcerControl);
			resources.ApplyResources(this.tabPageAnnouncer, "tabPageAnnouncer");
			this.tabPageAnnouncer.Name = "tabPageAnnouncer";
			// 
			// announcerControl
			// 
			this.announcerControl.BackColor = System.Drawing.SystemColors.Control;
			this.announcerControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.announcerControl, "announcerControl");
			this.announcerControl.ForeColor = System.Drawing.Color.Black;
			this.announcerControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.announcerControl.Name = "announcerControl";
			this.announcerControl.TextColor = System.Drawing.Color.Black;
			this.announcerControl.LogEvent += new global::ObriRio.AnnouncerClient.AnnouncerEventHandler(this.announcerControl_LogEvent);
			this.announcerControl.RequestForFullScreen += new global::ObriRio.AnnouncerClient.AnnouncerEventHandler(this.announcerControl_RequestForFullScreen);
			// 
			// tabPageAnnouncerRelay
			// 
			this.tabPageAnnouncerRelay.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageAnnouncerRelay.Controls.Add(this.relayAnnouncerControl);
			resources.ApplyResources(this.tabPageAnnouncerRelay, "tabPageAnnouncerRelay");
			this.tabPageAnnouncerRelay.Name = "tabPageAnnouncerRelay";
			// 
			// relayAnnouncerControl
			// 
			this.relayAnnouncerControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.relayAnnouncerControl, "relayAnnouncerControl");
			this.relayAnnouncerControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.relayAnnouncerControl.Name = "relayAnnouncerControl";
			this.relayAnnouncerControl.TextColor = System.Drawing.Color.Black;
			this.relayAnnouncerControl.RequestForFullScreen += new global::ObriRio.AnnouncerClient.AnnouncerEventHandler(this.relayAnnouncerControl_RequestForFullScreen);
			// 
			// tabPageSplits
			// 
			this.tabPageSplits.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageSplits.Controls.Add(this.splitTimesControl1);
			resources.ApplyResources(this.tabPageSplits, "tabPageSplits");
			this.tabPageSplits.Name = "tabPageSplits";
			// 
			// splitTimesControl1
			// 
			this.splitTimesControl1.BackColor = System.Drawing.SystemColors.Control;
			this.splitTimesControl1.BackGroundColor = System.Drawing.SystemColors.Control;
			this.splitTimesControl1.BadgeType = global::ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.splitTimesControl1.ComPort = ((short)(0));
			resources.ApplyResources(this.splitTimesControl1, "splitTimesControl1");
			this.splitTimesControl1.Emit = true;
			this.splitTimesControl1.ForeColor = System.Drawing.Color.Black;
			this.splitTimesControl1.IncludeOutsidersInResults = false;
			this.splitTimesControl1.Name = "splitTimesControl1";
			this.splitTimesControl1.PrintErrorsToPaper = false;
			this.splitTimesControl1.TextColor = System.Drawing.Color.Black;
			this.splitTimesControl1.LogEvent += new global::ObriRio.SplitTimesClient.SplitTimesEventHandler(this.splitTimesControl1_LogEvent);
			// 
			// tabPagePunchCodesChecker
			// 
			this.tabPagePunchCodesChecker.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagePunchCodesChecker.Controls.Add(this.punchCodesChecker);
			resources.ApplyResources(this.tabPagePunchCodesChecker, "tabPagePunchCodesChecker");
			this.tabPagePunchCodesChecker.Name = "tabPagePunchCodesChecker";
			// 
			// punchCodesChecker
			// 
			this.punchCodesChecker.BackColor = System.Drawing.SystemColors.Control;
			this.punchCodesChecker.BackGroundColor = System.Drawing.SystemColors.Control;
			this.punchCodesChecker.BadgeType = global::ObriRio.EmitReader.EmitControl.BadgeTypes.Emit;
			this.punchCodesChecker.ComPort = ((short)(0));
			resources.ApplyResources(this.punchCodesChecker, "punchCodesChecker");
			this.punchCodesChecker.Emit = true;
			this.punchCodesChecker.MinimumSize = new System.Drawing.Size(700, 307);
			this.punchCodesChecker.Name = "punchCodesChecker";
			this.punchCodesChecker.TextColor = System.Drawing.Color.Black;
			this.punchCodesChecker.LogEvent += new global::ObriRio.PunchCodesChecker.PunchesCheckerEventHandler(this.punchCodesChecker_LogEvent);
			// 
			// tabPageOnline
			// 
			this.tabPageOnline.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageOnline.Controls.Add(this.onlineReader1);
			resources.ApplyResources(this.tabPageOnline, "tabPageOnline");
			this.tabPageOnline.Name = "tabPageOnline";
			// 
			// onlineReader1
			// 
			this.onlineReader1.BackColor = System.Drawing.SystemColors.Control;
			this.onlineReader1.BackGroundColor = System.Drawing.SystemColors.Control;
			this.onlineReader1.BadgeType = global::ObriRio.MelviNor.Settings.BadgeTypes.Emit;
			resources.ApplyResources(this.onlineReader1, "onlineReader1");
			this.onlineReader1.ForeColor = System.Drawing.Color.Black;
			this.onlineReader1.MinimumSize = new System.Drawing.Size(700, 307);
			this.onlineReader1.Name = "onlineReader1";
			this.onlineReader1.TextColor = System.Drawing.Color.Black;
			this.onlineReader1.LogEvent += new global::ObriRio.OnlineClient.OnlineEventHandler(this.onlineReader1_LogEvent);
			// 
			// tabPagobriRioBoard
			// 
			this.tabPagobriRioBoard.BackColor = System.Drawing.SystemColors.Control;
			this.tabPagobriRioBoard.Controls.Add(this.resultsBoardControl);
			resources.ApplyResources(this.tabPagobriRioBoard, "tabPagobriRioBoard");
			this.tabPagobriRioBoard.Name = "tabPagobriRioBoard";
			// 
			// resultsBoardControl
			// 
			this.resultsBoardControl.BackColor = System.Drawing.SystemColors.Control;
			this.resultsBoardControl.BackGroundColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.resultsBoardControl, "resultsBoardControl");
			this.resultsBoardControl.IncludeOutsidersInResults = false;
			this.resultsBoardControl.IncludeOutsidersText = null;
			this.resultsBoardControl.IsRunning = false;
			this.resultsBoardControl.MinimumSize = new System.Drawing.Size(700, 307);
			this.resultsBoardControl.Name = "resultsBoardControl";
			this.resultsBoardControl.TextColor = System.Drawing.Color.Black;
			this.resultsBoardControl.RequestForFullScreen += new global::ObriRio.ResultsBoard.ResultsBoardControl.ResultsBoardEventHandler(this.resultsBoardControl_RequestForFullScreen);
			this.resultsBoardControl.LogEvent += new global::ObriRio.ResultsBoard.ResultsBoardControl.ResultsBoardEventHandler(this.resultsBoardControl_LogEvent);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
			this.Shown += new System.EventHandler(this.MainFormShown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainFormKeyUp);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.groupBoxCompetitionData.ResumeLayout(false);
			this.groupBoxCompetitionData.PerformLayout();
			this.tabControlMain.ResumeLayout(false);
			this.tabPageFinish.ResumeLayout(false);
			this.tabPageRepair.ResumeLayout(false);
			this.tabPageRelayRepair.ResumeLayout(false);
			this.tabPagobriRio.ResumeLayout(false);
			this.tabPageAnnouncer.ResumeLayout(false);
			this.tabPageAnnouncerRelay.ResumeLayout(false);
			this.tabPageSplits.ResumeLayout(false);
			this.tabPagePunchCodesChecker.ResumeLayout(false);
			this.tabPageOnline.ResumeLayout(false);
			this.tabPagobriRioBoard.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCloseCompetition;
		private System.Windows.Forms.Label labelConnectionHeader;
		private System.Windows.Forms.Label labelConnection;
		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelDisqSuccestionHeader;
		private System.Windows.Forms.Label labelDisqSuccestion;
		private System.Windows.Forms.Label labelNotStartedHeader;
		private System.Windows.Forms.Label labelNotStarted;
		private System.Windows.Forms.Label labelOpenHeader;
		private System.Windows.Forms.Label labelOpen;
		private System.Windows.Forms.Label labelDisq;
		private System.Windows.Forms.Label labelDisqHeader;
		private System.Windows.Forms.Label labelDnf;
		private System.Windows.Forms.Label labelDnfHeader;
		private System.Windows.Forms.Label labelResults;
		private System.Windows.Forms.Label labelResultsHeader;
		private System.Windows.Forms.Label labelOrganizer;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem avustusToolStripMenuItem;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelCompetitorsHeader;
		private System.Windows.Forms.Label labelCompetitors;
		private System.Windows.Forms.Label labelCompetitionHeader;
		private System.Windows.Forms.Label labelCompetition;
		private System.Windows.Forms.Label labelDateHeader;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.Label labelOrganizerHeader;
		private System.Windows.Forms.Label labelLocationHeader;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrograms;
		private System.Windows.Forms.TabPage tabPageAnnouncer;
		private System.Windows.Forms.TabPage tabPagobriRio;
		private System.Windows.Forms.TabPage tabPageRelayRepair;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnectToCompetition;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSettings;
		private global::ObriRio.FinishClient.CardReaderControl cardReaderControl;
		private System.Windows.Forms.GroupBox groupBoxCompetitionData;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTools;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.TabPage tabPageRepair;
		private System.Windows.Forms.TabPage tabPageFinish;
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private global::ObriRio.ResultClient.ResultsControl resultsControl;
		private global::ObriRio.RepairClient.RepairControl repairControl;
		private System.Windows.Forms.TabPage tabPageSplits;
		private global::ObriRio.SplitTimesClient.SplitTimesControl splitTimesControl1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemTestDatabaseAccess;
		private System.Windows.Forms.TabPage tabPagePunchCodesChecker;
		private global::ObriRio.PunchCodesChecker.PunchCodesChecker punchCodesChecker;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLock;
		private System.Windows.Forms.TabPage tabPageOnline;
		private global::ObriRio.OnlineClient.OnlineReader onlineReader1;
		private global::ObriRio.AnnouncerClient.AnnouncerControl announcerControl;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCollectLogFiles;
		private System.Windows.Forms.TabPage tabPagobriRioBoard;
		private global::ObriRio.ResultsBoard.ResultsBoardControl resultsBoardControl;
		private System.Windows.Forms.Label labelCompetitionDay;
		private global::ObriRio.RepairClient.Relay.RelayRepairControl relayRepairControl;
		private System.Windows.Forms.TabPage tabPageAnnouncerRelay;
		private global::ObriRio.AnnouncerClient.Relay.RelayAnnouncerControl relayAnnouncerControl;
	}
}
