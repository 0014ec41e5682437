using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient
{
    partial class AnnouncerControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnouncerControl));
            this.ac_tabControlMain = new TabControl();
            this.ac_tabPageStatus = new TabPage();
            this.ac_buttonClearEvents = new Button();
            this.ac_checkBoxFullScreen = new CheckBox();
            this.ac_splitContainerStatusMain = new SplitContainer();
            this.ac_splitContainerStatusResults = new SplitContainer();
            this.ac_listViewStatusFinishLine = new ListView();
            this.ac_columnHeaderFinishPosition = new ColumnHeader();
            this.ac_columnHeaderFinishCategory = new ColumnHeader();
            this.ac_columnHeaderFinishName = new ColumnHeader();
            this.ac_columnHeaderFinishClub = new ColumnHeader();
            this.ac_columnHeaderFinishTime = new ColumnHeader();
            this.ac_columnHeaderFinishDifference = new ColumnHeader();
            this.ac_columnHeaderFinishExecution = new ColumnHeader();
            this.ac_labelStatusFinishLine = new Label();
            this.ac_listViewStatusSplitTimes = new ListView();
            this.ac_columnHeaderPosition = new ColumnHeader();
            this.ac_columnHeaderTimePoint = new ColumnHeader();
            this.ac_columnHeaderCategory = new ColumnHeader();
            this.ac_columnHeaderName = new ColumnHeader();
            this.ac_columnHeaderClub = new ColumnHeader();
            this.ac_columnHeaderTime = new ColumnHeader();
            this.ac_columnHeaderDifference = new ColumnHeader();
            this.ac_contextMenuStrip = new ContextMenuStrip(components);
            this.ac_toolStripMenuItemFollow = new ToolStripMenuItem();
            this.ac_labelStatusSplitTimes = new Label();
            this.ac_textBoxStartingCompetitors = new TextBox();
            this.ac_labelStartingCompetitors = new Label();
            this.ac_tabPagobriRio = new TabPage();
            this.ac_splitContainerResults = new SplitContainer();
            this.ac_comboBoxCourse1 = new ComboBox();
            this.ac_labelCourse1 = new Label();
            this.ac_textBoxResults1 = new TextBox();
            this.ac_comboBoxResultsTimepoint1 = new ComboBox();
            this.ac_labelResultsTimepoint1 = new Label();
            this.ac_comboBoxResultsCategory1 = new ComboBox();
            this.ac_labelResultsCategory1 = new Label();
            this.ac_comboBoxCourse2 = new ComboBox();
            this.ac_labelCourse2 = new Label();
            this.ac_textBoxResults2 = new TextBox();
            this.ac_comboBoxResultsTimepoint2 = new ComboBox();
            this.ac_labelResultsTimepoint2 = new Label();
            this.ac_comboBoxResultsCategory2 = new ComboBox();
            this.ac_labelResultsCategory2 = new Label();
            this.ac_tabPageFollowUp = new TabPage();
            this.ac_comboBoxCategories = new ComboBox();
            this.ac_labelCategory = new Label();
            this.ac_richTextBoxFollow = new RichTextBox();
            this.ac_checkBoxFollow = new CheckBox();
            this.ac_listBoxCompetitors = new ListBox();
            this.ac_buttonSearch = new Button();
            this.ac_textBoxCompetitorName = new TextBox();
            this.ac_labelName = new Label();
            this.ac_textBoxCompNo = new TextBox();
            this.ac_labelCompNo = new Label();
            this.ac_tabPageMultiFollowUp = new TabPage();
            this.elementHostPersonsFollowUp = new System.Windows.Forms.Integration.ElementHost();
            this.personsFollowerControl = new WpfControls.Views.PersonsFollowerControl();
            this.ac_tabPageStartList = new TabPage();
            this.ac_textBoxStartlist = new TextBox();
            this.ac_comboBoxStartlist = new ComboBox();
            this.ac_labelStartlist = new Label();
            this.ac_tabPageSummary = new TabPage();
            this.ac_listViewSummary = new ListView();
            this.ac_columnHeaderSummaryCategory = new ColumnHeader();
            this.ac_columnHeaderSummaryTotal = new ColumnHeader();
            this.ac_columnHeaderSummaryFinished = new ColumnHeader();
            this.ac_columnHeaderSummaryAwards = new ColumnHeader();
            this.ac_buttonSplitFilter = new Button();
            this.ac_tabControlMain.SuspendLayout();
            this.ac_tabPageStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusMain)).BeginInit();
            this.ac_splitContainerStatusMain.Panel1.SuspendLayout();
            this.ac_splitContainerStatusMain.Panel2.SuspendLayout();
            this.ac_splitContainerStatusMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusResults)).BeginInit();
            this.ac_splitContainerStatusResults.Panel1.SuspendLayout();
            this.ac_splitContainerStatusResults.Panel2.SuspendLayout();
            this.ac_splitContainerStatusResults.SuspendLayout();
            this.ac_contextMenuStrip.SuspendLayout();
            this.ac_tabPagobriRio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerResults)).BeginInit();
            this.ac_splitContainerResults.Panel1.SuspendLayout();
            this.ac_splitContainerResults.Panel2.SuspendLayout();
            this.ac_splitContainerResults.SuspendLayout();
            this.ac_tabPageFollowUp.SuspendLayout();
            this.ac_tabPageMultiFollowUp.SuspendLayout();
            this.ac_tabPageStartList.SuspendLayout();
            this.ac_tabPageSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // ac_tabControlMain
            // 
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageStatus);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPagobriRio);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageFollowUp);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageMultiFollowUp);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageStartList);
            this.ac_tabControlMain.Controls.Add(this.ac_tabPageSummary);
            this.ac_tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.ac_tabControlMain.Name = "ac_tabControlMain";
            this.ac_tabControlMain.SelectedIndex = 0;
            this.ac_tabControlMain.Size = new System.Drawing.Size(700, 507);
            this.ac_tabControlMain.TabIndex = 0;
            // 
            // ac_tabPageStatus
            // 
            this.ac_tabPageStatus.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageStatus.Controls.Add(this.ac_buttonClearEvents);
            this.ac_tabPageStatus.Controls.Add(this.ac_checkBoxFullScreen);
            this.ac_tabPageStatus.Controls.Add(this.ac_splitContainerStatusMain);
            this.ac_tabPageStatus.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageStatus.Name = "ac_tabPageStatus";
            this.ac_tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageStatus.Size = new System.Drawing.Size(692, 478);
            this.ac_tabPageStatus.TabIndex = 0;
            this.ac_tabPageStatus.Text = "Tapahtumat";
            // 
            // ac_buttonClearEvents
            // 
            this.ac_buttonClearEvents.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ac_buttonClearEvents.Location = new System.Drawing.Point(485, 446);
            this.ac_buttonClearEvents.Name = "ac_buttonClearEvents";
            this.ac_buttonClearEvents.Size = new System.Drawing.Size(199, 26);
            this.ac_buttonClearEvents.TabIndex = 2;
            this.ac_buttonClearEvents.Text = "Tyhjennä tapahtumat";
            this.ac_buttonClearEvents.UseVisualStyleBackColor = true;
            this.ac_buttonClearEvents.Click += new System.EventHandler(this.ac_buttonClearEvents_Click);
            // 
            // ac_checkBoxFullScreen
            // 
            this.ac_checkBoxFullScreen.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.ac_checkBoxFullScreen.AutoSize = true;
            this.ac_checkBoxFullScreen.Location = new System.Drawing.Point(3, 455);
            this.ac_checkBoxFullScreen.MinimumSize = new System.Drawing.Size(400, 0);
            this.ac_checkBoxFullScreen.Name = "ac_checkBoxFullScreen";
            this.ac_checkBoxFullScreen.Size = new System.Drawing.Size(400, 20);
            this.ac_checkBoxFullScreen.TabIndex = 1;
            this.ac_checkBoxFullScreen.Text = "Koko ikkunan tila käyttöön";
            this.ac_checkBoxFullScreen.UseVisualStyleBackColor = true;
            this.ac_checkBoxFullScreen.CheckedChanged += new System.EventHandler(this.ac_checkBoxFullScreen_CheckedChanged);
            // 
            // ac_splitContainerStatusMain
            // 
            this.ac_splitContainerStatusMain.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_splitContainerStatusMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerStatusMain.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerStatusMain.Name = "ac_splitContainerStatusMain";
            this.ac_splitContainerStatusMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerStatusMain.Panel1
            // 
            this.ac_splitContainerStatusMain.Panel1.Controls.Add(this.ac_splitContainerStatusResults);
            this.ac_splitContainerStatusMain.Panel1MinSize = 1;
            // 
            // ac_splitContainerStatusMain.Panel2
            // 
            this.ac_splitContainerStatusMain.Panel2.Controls.Add(this.ac_textBoxStartingCompetitors);
            this.ac_splitContainerStatusMain.Panel2.Controls.Add(this.ac_labelStartingCompetitors);
            this.ac_splitContainerStatusMain.Panel2MinSize = 1;
            this.ac_splitContainerStatusMain.Size = new System.Drawing.Size(686, 437);
            this.ac_splitContainerStatusMain.SplitterDistance = 283;
            this.ac_splitContainerStatusMain.TabIndex = 0;
            // 
            // ac_splitContainerStatusResults
            // 
            this.ac_splitContainerStatusResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerStatusResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerStatusResults.Location = new System.Drawing.Point(0, 0);
            this.ac_splitContainerStatusResults.Name = "ac_splitContainerStatusResults";
            this.ac_splitContainerStatusResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerStatusResults.Panel1
            // 
            this.ac_splitContainerStatusResults.Panel1.Controls.Add(this.ac_listViewStatusFinishLine);
            this.ac_splitContainerStatusResults.Panel1.Controls.Add(this.ac_labelStatusFinishLine);
            this.ac_splitContainerStatusResults.Panel1MinSize = 1;
            // 
            // ac_splitContainerStatusResults.Panel2
            // 
            this.ac_splitContainerStatusResults.Panel2.Controls.Add(this.ac_buttonSplitFilter);
            this.ac_splitContainerStatusResults.Panel2.Controls.Add(this.ac_listViewStatusSplitTimes);
            this.ac_splitContainerStatusResults.Panel2.Controls.Add(this.ac_labelStatusSplitTimes);
            this.ac_splitContainerStatusResults.Panel2MinSize = 1;
            this.ac_splitContainerStatusResults.Size = new System.Drawing.Size(686, 283);
            this.ac_splitContainerStatusResults.SplitterDistance = 141;
            this.ac_splitContainerStatusResults.TabIndex = 0;
            // 
            // ac_listViewStatusFinishLine
            // 
            this.ac_listViewStatusFinishLine.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_listViewStatusFinishLine.Columns.AddRange(new ColumnHeader[] {
            this.ac_columnHeaderFinishPosition,
            this.ac_columnHeaderFinishCategory,
            this.ac_columnHeaderFinishName,
            this.ac_columnHeaderFinishClub,
            this.ac_columnHeaderFinishTime,
            this.ac_columnHeaderFinishDifference,
            this.ac_columnHeaderFinishExecution});
            this.ac_listViewStatusFinishLine.FullRowSelect = true;
            this.ac_listViewStatusFinishLine.GridLines = true;
            this.ac_listViewStatusFinishLine.Location = new System.Drawing.Point(6, 19);
            this.ac_listViewStatusFinishLine.MultiSelect = false;
            this.ac_listViewStatusFinishLine.Name = "ac_listViewStatusFinishLine";
            this.ac_listViewStatusFinishLine.Size = new System.Drawing.Size(673, 115);
            this.ac_listViewStatusFinishLine.TabIndex = 1;
            this.ac_listViewStatusFinishLine.UseCompatibleStateImageBehavior = false;
            this.ac_listViewStatusFinishLine.View = System.Windows.Forms.View.Details;
            this.ac_listViewStatusFinishLine.DoubleClick += new System.EventHandler(this.ac_listViewStatusFinishLine_DoubleClick);
            // 
            // ac_columnHeaderFinishPosition
            // 
            this.ac_columnHeaderFinishPosition.Text = "Sijoitus";
            this.ac_columnHeaderFinishPosition.Width = 80;
            // 
            // ac_columnHeaderFinishCategory
            // 
            this.ac_columnHeaderFinishCategory.Text = "Sarja";
            this.ac_columnHeaderFinishCategory.Width = 100;
            // 
            // ac_columnHeaderFinishName
            // 
            this.ac_columnHeaderFinishName.Text = "Nimi";
            this.ac_columnHeaderFinishName.Width = 225;
            // 
            // ac_columnHeaderFinishClub
            // 
            this.ac_columnHeaderFinishClub.Text = "Seura";
            this.ac_columnHeaderFinishClub.Width = 125;
            // 
            // ac_columnHeaderFinishTime
            // 
            this.ac_columnHeaderFinishTime.Text = "Aika";
            this.ac_columnHeaderFinishTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderFinishTime.Width = 140;
            // 
            // ac_columnHeaderFinishDifference
            // 
            this.ac_columnHeaderFinishDifference.Text = "Ero kärkeen";
            this.ac_columnHeaderFinishDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderFinishDifference.Width = 140;
            // 
            // ac_columnHeaderFinishExecution
            // 
            this.ac_columnHeaderFinishExecution.Text = "Suoritus";
            this.ac_columnHeaderFinishExecution.Width = 100;
            // 
            // ac_labelStatusFinishLine
            // 
            this.ac_labelStatusFinishLine.AutoSize = true;
            this.ac_labelStatusFinishLine.Location = new System.Drawing.Point(3, 0);
            this.ac_labelStatusFinishLine.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelStatusFinishLine.Name = "ac_labelStatusFinishLine";
            this.ac_labelStatusFinishLine.Size = new System.Drawing.Size(200, 16);
            this.ac_labelStatusFinishLine.TabIndex = 0;
            this.ac_labelStatusFinishLine.Text = "Maali:";
            // 
            // ac_listViewStatusSplitTimes
            // 
            this.ac_listViewStatusSplitTimes.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_listViewStatusSplitTimes.Columns.AddRange(new ColumnHeader[] {
            this.ac_columnHeaderPosition,
            this.ac_columnHeaderTimePoint,
            this.ac_columnHeaderCategory,
            this.ac_columnHeaderName,
            this.ac_columnHeaderClub,
            this.ac_columnHeaderTime,
            this.ac_columnHeaderDifference});
            this.ac_listViewStatusSplitTimes.ContextMenuStrip = this.ac_contextMenuStrip;
            this.ac_listViewStatusSplitTimes.FullRowSelect = true;
            this.ac_listViewStatusSplitTimes.GridLines = true;
            this.ac_listViewStatusSplitTimes.Location = new System.Drawing.Point(6, 30);
            this.ac_listViewStatusSplitTimes.MultiSelect = false;
            this.ac_listViewStatusSplitTimes.Name = "ac_listViewStatusSplitTimes";
            this.ac_listViewStatusSplitTimes.Size = new System.Drawing.Size(673, 112);
            this.ac_listViewStatusSplitTimes.TabIndex = 1;
            this.ac_listViewStatusSplitTimes.UseCompatibleStateImageBehavior = false;
            this.ac_listViewStatusSplitTimes.View = System.Windows.Forms.View.Details;
            this.ac_listViewStatusSplitTimes.DoubleClick += new System.EventHandler(this.ac_listViewStatusSplitTimes_DoubleClick);
            // 
            // ac_columnHeaderPosition
            // 
            this.ac_columnHeaderPosition.Text = "Sijoitus";
            this.ac_columnHeaderPosition.Width = 90;
            // 
            // ac_columnHeaderTimePoint
            // 
            this.ac_columnHeaderTimePoint.Text = "Aikapiste";
            this.ac_columnHeaderTimePoint.Width = 80;
            // 
            // ac_columnHeaderCategory
            // 
            this.ac_columnHeaderCategory.Text = "Sarja";
            this.ac_columnHeaderCategory.Width = 90;
            // 
            // ac_columnHeaderName
            // 
            this.ac_columnHeaderName.Text = "Nimi";
            this.ac_columnHeaderName.Width = 205;
            // 
            // ac_columnHeaderClub
            // 
            this.ac_columnHeaderClub.Text = "Seura";
            this.ac_columnHeaderClub.Width = 105;
            // 
            // ac_columnHeaderTime
            // 
            this.ac_columnHeaderTime.Text = "Aika";
            this.ac_columnHeaderTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderTime.Width = 90;
            // 
            // ac_columnHeaderDifference
            // 
            this.ac_columnHeaderDifference.Text = "Ero kärkeen";
            this.ac_columnHeaderDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ac_columnHeaderDifference.Width = 100;
            // 
            // ac_contextMenuStrip
            // 
            this.ac_contextMenuStrip.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.ac_toolStripMenuItemFollow});
            this.ac_contextMenuStrip.Name = "ac_contextMenuStrip";
            this.ac_contextMenuStrip.ShowImageMargin = false;
            this.ac_contextMenuStrip.Size = new System.Drawing.Size(98, 26);
            // 
            // ac_toolStripMenuItemFollow
            // 
            this.ac_toolStripMenuItemFollow.Name = "ac_toolStripMenuItemFollow";
            this.ac_toolStripMenuItemFollow.Size = new System.Drawing.Size(97, 22);
            this.ac_toolStripMenuItemFollow.Text = "Seuraa";
            this.ac_toolStripMenuItemFollow.Click += new System.EventHandler(this.ac_toolStripMenuItemFollow_Click);
            // 
            // ac_labelStatusSplitTimes
            // 
            this.ac_labelStatusSplitTimes.AutoSize = true;
            this.ac_labelStatusSplitTimes.Location = new System.Drawing.Point(3, 8);
            this.ac_labelStatusSplitTimes.MinimumSize = new System.Drawing.Size(250, 0);
            this.ac_labelStatusSplitTimes.Name = "ac_labelStatusSplitTimes";
            this.ac_labelStatusSplitTimes.Size = new System.Drawing.Size(250, 16);
            this.ac_labelStatusSplitTimes.TabIndex = 0;
            this.ac_labelStatusSplitTimes.Text = "Väliajat:";
            // 
            // ac_textBoxStartingCompetitors
            // 
            this.ac_textBoxStartingCompetitors.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_textBoxStartingCompetitors.BackColor = System.Drawing.Color.White;
            this.ac_textBoxStartingCompetitors.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxStartingCompetitors.Location = new System.Drawing.Point(3, 19);
            this.ac_textBoxStartingCompetitors.Multiline = true;
            this.ac_textBoxStartingCompetitors.Name = "ac_textBoxStartingCompetitors";
            this.ac_textBoxStartingCompetitors.ReadOnly = true;
            this.ac_textBoxStartingCompetitors.Size = new System.Drawing.Size(676, 124);
            this.ac_textBoxStartingCompetitors.TabIndex = 1;
            this.ac_textBoxStartingCompetitors.WordWrap = false;
            // 
            // ac_labelStartingCompetitors
            // 
            this.ac_labelStartingCompetitors.AutoSize = true;
            this.ac_labelStartingCompetitors.Location = new System.Drawing.Point(3, 0);
            this.ac_labelStartingCompetitors.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelStartingCompetitors.Name = "ac_labelStartingCompetitors";
            this.ac_labelStartingCompetitors.Size = new System.Drawing.Size(200, 16);
            this.ac_labelStartingCompetitors.TabIndex = 0;
            this.ac_labelStartingCompetitors.Text = "Lähdössä:";
            // 
            // ac_tabPagobriRio
            // 
            this.ac_tabPagobriRio.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPagobriRio.Controls.Add(this.ac_splitContainerResults);
            this.ac_tabPagobriRio.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPagobriRio.Name = "ac_tabPagobriRio";
            this.ac_tabPagobriRio.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPagobriRio.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPagobriRio.TabIndex = 1;
            this.ac_tabPagobriRio.Text = "Tulokset";
            // 
            // ac_splitContainerResults
            // 
            this.ac_splitContainerResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ac_splitContainerResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ac_splitContainerResults.Location = new System.Drawing.Point(3, 3);
            this.ac_splitContainerResults.Name = "ac_splitContainerResults";
            this.ac_splitContainerResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // ac_splitContainerResults.Panel1
            // 
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxCourse1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelCourse1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_textBoxResults1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxResultsTimepoint1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelResultsTimepoint1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_comboBoxResultsCategory1);
            this.ac_splitContainerResults.Panel1.Controls.Add(this.ac_labelResultsCategory1);
            // 
            // ac_splitContainerResults.Panel2
            // 
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxCourse2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelCourse2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_textBoxResults2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxResultsTimepoint2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelResultsTimepoint2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_comboBoxResultsCategory2);
            this.ac_splitContainerResults.Panel2.Controls.Add(this.ac_labelResultsCategory2);
            this.ac_splitContainerResults.Size = new System.Drawing.Size(686, 272);
            this.ac_splitContainerResults.SplitterDistance = 132;
            this.ac_splitContainerResults.TabIndex = 0;
            // 
            // ac_comboBoxCourse1
            // 
            this.ac_comboBoxCourse1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxCourse1.FormattingEnabled = true;
            this.ac_comboBoxCourse1.Location = new System.Drawing.Point(543, 0);
            this.ac_comboBoxCourse1.Name = "ac_comboBoxCourse1";
            this.ac_comboBoxCourse1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxCourse1.TabIndex = 6;
            this.ac_comboBoxCourse1.Visible = false;
            this.ac_comboBoxCourse1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCourse1_SelectedIndexChanged);
            // 
            // ac_labelCourse1
            // 
            this.ac_labelCourse1.AutoSize = true;
            this.ac_labelCourse1.Location = new System.Drawing.Point(447, 3);
            this.ac_labelCourse1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelCourse1.Name = "ac_labelCourse1";
            this.ac_labelCourse1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelCourse1.TabIndex = 5;
            this.ac_labelCourse1.Text = "Rata:";
            this.ac_labelCourse1.Visible = false;
            // 
            // ac_textBoxResults1
            // 
            this.ac_textBoxResults1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_textBoxResults1.BackColor = System.Drawing.Color.White;
            this.ac_textBoxResults1.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxResults1.Location = new System.Drawing.Point(3, 30);
            this.ac_textBoxResults1.Multiline = true;
            this.ac_textBoxResults1.Name = "ac_textBoxResults1";
            this.ac_textBoxResults1.ReadOnly = true;
            this.ac_textBoxResults1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxResults1.Size = new System.Drawing.Size(676, 95);
            this.ac_textBoxResults1.TabIndex = 4;
            this.ac_textBoxResults1.WordWrap = false;
            // 
            // ac_comboBoxResultsTimepoint1
            // 
            this.ac_comboBoxResultsTimepoint1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsTimepoint1.FormattingEnabled = true;
            this.ac_comboBoxResultsTimepoint1.Location = new System.Drawing.Point(320, 0);
            this.ac_comboBoxResultsTimepoint1.Name = "ac_comboBoxResultsTimepoint1";
            this.ac_comboBoxResultsTimepoint1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsTimepoint1.TabIndex = 3;
            this.ac_comboBoxResultsTimepoint1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsTimepoint1_SelectedIndexChanged);
            // 
            // ac_labelResultsTimepoint1
            // 
            this.ac_labelResultsTimepoint1.AutoSize = true;
            this.ac_labelResultsTimepoint1.Location = new System.Drawing.Point(224, 3);
            this.ac_labelResultsTimepoint1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsTimepoint1.Name = "ac_labelResultsTimepoint1";
            this.ac_labelResultsTimepoint1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsTimepoint1.TabIndex = 2;
            this.ac_labelResultsTimepoint1.Text = "Aikapiste:";
            // 
            // ac_comboBoxResultsCategory1
            // 
            this.ac_comboBoxResultsCategory1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsCategory1.FormattingEnabled = true;
            this.ac_comboBoxResultsCategory1.Location = new System.Drawing.Point(98, 0);
            this.ac_comboBoxResultsCategory1.Name = "ac_comboBoxResultsCategory1";
            this.ac_comboBoxResultsCategory1.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsCategory1.TabIndex = 1;
            this.ac_comboBoxResultsCategory1.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsCategory1_SelectedIndexChanged);
            // 
            // ac_labelResultsCategory1
            // 
            this.ac_labelResultsCategory1.AutoSize = true;
            this.ac_labelResultsCategory1.Location = new System.Drawing.Point(3, 3);
            this.ac_labelResultsCategory1.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsCategory1.Name = "ac_labelResultsCategory1";
            this.ac_labelResultsCategory1.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsCategory1.TabIndex = 0;
            this.ac_labelResultsCategory1.Text = "Sarja:";
            // 
            // ac_comboBoxCourse2
            // 
            this.ac_comboBoxCourse2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxCourse2.FormattingEnabled = true;
            this.ac_comboBoxCourse2.Location = new System.Drawing.Point(543, 0);
            this.ac_comboBoxCourse2.Name = "ac_comboBoxCourse2";
            this.ac_comboBoxCourse2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxCourse2.TabIndex = 6;
            this.ac_comboBoxCourse2.Visible = false;
            this.ac_comboBoxCourse2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCourse2_SelectedIndexChanged);
            // 
            // ac_labelCourse2
            // 
            this.ac_labelCourse2.AutoSize = true;
            this.ac_labelCourse2.Location = new System.Drawing.Point(447, 3);
            this.ac_labelCourse2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelCourse2.Name = "ac_labelCourse2";
            this.ac_labelCourse2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelCourse2.TabIndex = 5;
            this.ac_labelCourse2.Text = "Rata:";
            this.ac_labelCourse2.Visible = false;
            // 
            // ac_textBoxResults2
            // 
            this.ac_textBoxResults2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_textBoxResults2.BackColor = System.Drawing.Color.White;
            this.ac_textBoxResults2.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxResults2.Location = new System.Drawing.Point(3, 30);
            this.ac_textBoxResults2.Multiline = true;
            this.ac_textBoxResults2.Name = "ac_textBoxResults2";
            this.ac_textBoxResults2.ReadOnly = true;
            this.ac_textBoxResults2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxResults2.Size = new System.Drawing.Size(678, 99);
            this.ac_textBoxResults2.TabIndex = 4;
            this.ac_textBoxResults2.WordWrap = false;
            // 
            // ac_comboBoxResultsTimepoint2
            // 
            this.ac_comboBoxResultsTimepoint2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsTimepoint2.FormattingEnabled = true;
            this.ac_comboBoxResultsTimepoint2.Location = new System.Drawing.Point(320, 0);
            this.ac_comboBoxResultsTimepoint2.Name = "ac_comboBoxResultsTimepoint2";
            this.ac_comboBoxResultsTimepoint2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsTimepoint2.TabIndex = 3;
            this.ac_comboBoxResultsTimepoint2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsTimepoint2_SelectedIndexChanged);
            // 
            // ac_labelResultsTimepoint2
            // 
            this.ac_labelResultsTimepoint2.AutoSize = true;
            this.ac_labelResultsTimepoint2.Location = new System.Drawing.Point(224, 3);
            this.ac_labelResultsTimepoint2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsTimepoint2.Name = "ac_labelResultsTimepoint2";
            this.ac_labelResultsTimepoint2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsTimepoint2.TabIndex = 2;
            this.ac_labelResultsTimepoint2.Text = "Aikapiste:";
            // 
            // ac_comboBoxResultsCategory2
            // 
            this.ac_comboBoxResultsCategory2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxResultsCategory2.FormattingEnabled = true;
            this.ac_comboBoxResultsCategory2.Location = new System.Drawing.Point(98, 0);
            this.ac_comboBoxResultsCategory2.Name = "ac_comboBoxResultsCategory2";
            this.ac_comboBoxResultsCategory2.Size = new System.Drawing.Size(121, 24);
            this.ac_comboBoxResultsCategory2.TabIndex = 1;
            this.ac_comboBoxResultsCategory2.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxResultsCategory2_SelectedIndexChanged);
            // 
            // ac_labelResultsCategory2
            // 
            this.ac_labelResultsCategory2.AutoSize = true;
            this.ac_labelResultsCategory2.Location = new System.Drawing.Point(3, 3);
            this.ac_labelResultsCategory2.MinimumSize = new System.Drawing.Size(90, 0);
            this.ac_labelResultsCategory2.Name = "ac_labelResultsCategory2";
            this.ac_labelResultsCategory2.Size = new System.Drawing.Size(90, 16);
            this.ac_labelResultsCategory2.TabIndex = 0;
            this.ac_labelResultsCategory2.Text = "Sarja:";
            // 
            // ac_tabPageFollowUp
            // 
            this.ac_tabPageFollowUp.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageFollowUp.Controls.Add(this.ac_comboBoxCategories);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelCategory);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_richTextBoxFollow);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_checkBoxFollow);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_listBoxCompetitors);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_buttonSearch);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_textBoxCompetitorName);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelName);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_textBoxCompNo);
            this.ac_tabPageFollowUp.Controls.Add(this.ac_labelCompNo);
            this.ac_tabPageFollowUp.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageFollowUp.Name = "ac_tabPageFollowUp";
            this.ac_tabPageFollowUp.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageFollowUp.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageFollowUp.TabIndex = 2;
            this.ac_tabPageFollowUp.Text = "Seuranta";
            // 
            // ac_comboBoxCategories
            // 
            this.ac_comboBoxCategories.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.ac_comboBoxCategories.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.ac_comboBoxCategories.FormattingEnabled = true;
            this.ac_comboBoxCategories.Location = new System.Drawing.Point(9, 22);
            this.ac_comboBoxCategories.Name = "ac_comboBoxCategories";
            this.ac_comboBoxCategories.Size = new System.Drawing.Size(94, 24);
            this.ac_comboBoxCategories.TabIndex = 1;
            this.ac_comboBoxCategories.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxCategories_SelectedIndexChanged);
            this.ac_comboBoxCategories.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ac_comboBoxCategories_KeyDown);
            // 
            // ac_labelCategory
            // 
            this.ac_labelCategory.AutoSize = true;
            this.ac_labelCategory.Location = new System.Drawing.Point(6, 3);
            this.ac_labelCategory.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelCategory.Name = "ac_labelCategory";
            this.ac_labelCategory.Size = new System.Drawing.Size(200, 16);
            this.ac_labelCategory.TabIndex = 0;
            this.ac_labelCategory.Text = "Sarja:";
            // 
            // ac_richTextBoxFollow
            // 
            this.ac_richTextBoxFollow.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_richTextBoxFollow.BackColor = System.Drawing.Color.White;
            this.ac_richTextBoxFollow.Cursor = System.Windows.Forms.Cursors.Default;
            this.ac_richTextBoxFollow.DetectUrls = false;
            this.ac_richTextBoxFollow.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_richTextBoxFollow.Location = new System.Drawing.Point(9, 170);
            this.ac_richTextBoxFollow.Name = "ac_richTextBoxFollow";
            this.ac_richTextBoxFollow.ReadOnly = true;
            this.ac_richTextBoxFollow.Size = new System.Drawing.Size(677, 102);
            this.ac_richTextBoxFollow.TabIndex = 9;
            this.ac_richTextBoxFollow.Text = "";
            this.ac_richTextBoxFollow.WordWrap = false;
            // 
            // ac_checkBoxFollow
            // 
            this.ac_checkBoxFollow.AutoSize = true;
            this.ac_checkBoxFollow.Location = new System.Drawing.Point(278, 143);
            this.ac_checkBoxFollow.MinimumSize = new System.Drawing.Size(400, 0);
            this.ac_checkBoxFollow.Name = "ac_checkBoxFollow";
            this.ac_checkBoxFollow.Size = new System.Drawing.Size(400, 20);
            this.ac_checkBoxFollow.TabIndex = 8;
            this.ac_checkBoxFollow.Text = "Seuraa valittua kilpailijaa";
            this.ac_checkBoxFollow.UseVisualStyleBackColor = true;
            this.ac_checkBoxFollow.CheckedChanged += new System.EventHandler(this.ac_checkBoxFollow_CheckedChanged);
            // 
            // ac_listBoxCompetitors
            // 
            this.ac_listBoxCompetitors.FormattingEnabled = true;
            this.ac_listBoxCompetitors.ItemHeight = 16;
            this.ac_listBoxCompetitors.Location = new System.Drawing.Point(278, 6);
            this.ac_listBoxCompetitors.Name = "ac_listBoxCompetitors";
            this.ac_listBoxCompetitors.Size = new System.Drawing.Size(367, 132);
            this.ac_listBoxCompetitors.TabIndex = 7;
            // 
            // ac_buttonSearch
            // 
            this.ac_buttonSearch.Location = new System.Drawing.Point(75, 140);
            this.ac_buttonSearch.Name = "ac_buttonSearch";
            this.ac_buttonSearch.Size = new System.Drawing.Size(97, 25);
            this.ac_buttonSearch.TabIndex = 6;
            this.ac_buttonSearch.Text = "Etsi";
            this.ac_buttonSearch.UseVisualStyleBackColor = true;
            this.ac_buttonSearch.Click += new System.EventHandler(this.ac_buttonSearch_Click);
            // 
            // ac_textBoxCompetitorName
            // 
            this.ac_textBoxCompetitorName.Location = new System.Drawing.Point(9, 112);
            this.ac_textBoxCompetitorName.Name = "ac_textBoxCompetitorName";
            this.ac_textBoxCompetitorName.Size = new System.Drawing.Size(241, 22);
            this.ac_textBoxCompetitorName.TabIndex = 5;
            this.ac_textBoxCompetitorName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ac_textBoxCompetitorName_KeyPress);
            this.ac_textBoxCompetitorName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ac_textBoxCompetitorName_KeyUp);
            // 
            // ac_labelName
            // 
            this.ac_labelName.AutoSize = true;
            this.ac_labelName.Location = new System.Drawing.Point(6, 94);
            this.ac_labelName.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelName.Name = "ac_labelName";
            this.ac_labelName.Size = new System.Drawing.Size(200, 16);
            this.ac_labelName.TabIndex = 4;
            this.ac_labelName.Text = "Nimi:";
            // 
            // ac_textBoxCompNo
            // 
            this.ac_textBoxCompNo.Location = new System.Drawing.Point(9, 68);
            this.ac_textBoxCompNo.Name = "ac_textBoxCompNo";
            this.ac_textBoxCompNo.Size = new System.Drawing.Size(94, 22);
            this.ac_textBoxCompNo.TabIndex = 3;
            this.ac_textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ac_textBoxCompNo_KeyPress);
            this.ac_textBoxCompNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ac_textBoxCompNo_KeyUp);
            // 
            // ac_labelCompNo
            // 
            this.ac_labelCompNo.AutoSize = true;
            this.ac_labelCompNo.Location = new System.Drawing.Point(6, 50);
            this.ac_labelCompNo.MinimumSize = new System.Drawing.Size(200, 0);
            this.ac_labelCompNo.Name = "ac_labelCompNo";
            this.ac_labelCompNo.Size = new System.Drawing.Size(200, 16);
            this.ac_labelCompNo.TabIndex = 2;
            this.ac_labelCompNo.Text = "Kilp.no:";
            // 
            // ac_tabPageMultiFollowUp
            // 
            this.ac_tabPageMultiFollowUp.Controls.Add(this.elementHostPersonsFollowUp);
            this.ac_tabPageMultiFollowUp.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageMultiFollowUp.Name = "ac_tabPageMultiFollowUp";
            this.ac_tabPageMultiFollowUp.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageMultiFollowUp.TabIndex = 5;
            this.ac_tabPageMultiFollowUp.Text = "Moniseuranta";
            this.ac_tabPageMultiFollowUp.UseVisualStyleBackColor = true;
            // 
            // elementHostPersonsFollowUp
            // 
            this.elementHostPersonsFollowUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHostPersonsFollowUp.Location = new System.Drawing.Point(0, 0);
            this.elementHostPersonsFollowUp.Name = "elementHostPersonsFollowUp";
            this.elementHostPersonsFollowUp.Size = new System.Drawing.Size(692, 278);
            this.elementHostPersonsFollowUp.TabIndex = 0;
            this.elementHostPersonsFollowUp.Text = "elementHostPersonsFollowUp";
            this.elementHostPersonsFollowUp.Child = this.personsFollowerControl;
            // 
            // ac_tabPageStartList
            // 
            this.ac_tabPageStartList.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageStartList.Controls.Add(this.ac_textBoxStartlist);
            this.ac_tabPageStartList.Controls.Add(this.ac_comboBoxStartlist);
            this.ac_tabPageStartList.Controls.Add(this.ac_labelStartlist);
            this.ac_tabPageStartList.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageStartList.Name = "ac_tabPageStartList";
            this.ac_tabPageStartList.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageStartList.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageStartList.TabIndex = 3;
            this.ac_tabPageStartList.Text = "Lähtölista";
            // 
            // ac_textBoxStartlist
            // 
            this.ac_textBoxStartlist.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ac_textBoxStartlist.BackColor = System.Drawing.Color.White;
            this.ac_textBoxStartlist.Font = new System.Drawing.Font("DejaVu LGC Sans Mono", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ac_textBoxStartlist.Location = new System.Drawing.Point(6, 30);
            this.ac_textBoxStartlist.Multiline = true;
            this.ac_textBoxStartlist.Name = "ac_textBoxStartlist";
            this.ac_textBoxStartlist.ReadOnly = true;
            this.ac_textBoxStartlist.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ac_textBoxStartlist.Size = new System.Drawing.Size(680, 242);
            this.ac_textBoxStartlist.TabIndex = 2;
            this.ac_textBoxStartlist.WordWrap = false;
            // 
            // ac_comboBoxStartlist
            // 
            this.ac_comboBoxStartlist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ac_comboBoxStartlist.FormattingEnabled = true;
            this.ac_comboBoxStartlist.Location = new System.Drawing.Point(112, 0);
            this.ac_comboBoxStartlist.Name = "ac_comboBoxStartlist";
            this.ac_comboBoxStartlist.Size = new System.Drawing.Size(206, 24);
            this.ac_comboBoxStartlist.TabIndex = 1;
            this.ac_comboBoxStartlist.SelectedIndexChanged += new System.EventHandler(this.ac_comboBoxStartlist_SelectedIndexChanged);
            // 
            // ac_labelStartlist
            // 
            this.ac_labelStartlist.AutoSize = true;
            this.ac_labelStartlist.Location = new System.Drawing.Point(6, 3);
            this.ac_labelStartlist.MinimumSize = new System.Drawing.Size(100, 0);
            this.ac_labelStartlist.Name = "ac_labelStartlist";
            this.ac_labelStartlist.Size = new System.Drawing.Size(100, 16);
            this.ac_labelStartlist.TabIndex = 0;
            this.ac_labelStartlist.Text = "Lähtölista:";
            // 
            // ac_tabPageSummary
            // 
            this.ac_tabPageSummary.BackColor = System.Drawing.SystemColors.Control;
            this.ac_tabPageSummary.Controls.Add(this.ac_listViewSummary);
            this.ac_tabPageSummary.Location = new System.Drawing.Point(4, 25);
            this.ac_tabPageSummary.Name = "ac_tabPageSummary";
            this.ac_tabPageSummary.Padding = new System.Windows.Forms.Padding(3);
            this.ac_tabPageSummary.Size = new System.Drawing.Size(692, 278);
            this.ac_tabPageSummary.TabIndex = 4;
            this.ac_tabPageSummary.Text = "Yhteenveto";
            // 
            // ac_listViewSummary
            // 
            this.ac_listViewSummary.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left)));
            this.ac_listViewSummary.Columns.AddRange(new ColumnHeader[] {
            this.ac_columnHeaderSummaryCategory,
            this.ac_columnHeaderSummaryTotal,
            this.ac_columnHeaderSummaryFinished,
            this.ac_columnHeaderSummaryAwards});
            this.ac_listViewSummary.FullRowSelect = true;
            this.ac_listViewSummary.GridLines = true;
            this.ac_listViewSummary.Location = new System.Drawing.Point(6, 6);
            this.ac_listViewSummary.Name = "ac_listViewSummary";
            this.ac_listViewSummary.Size = new System.Drawing.Size(497, 266);
            this.ac_listViewSummary.TabIndex = 0;
            this.ac_listViewSummary.UseCompatibleStateImageBehavior = false;
            this.ac_listViewSummary.View = System.Windows.Forms.View.Details;
            this.ac_listViewSummary.DoubleClick += new System.EventHandler(this.ac_listViewSummary_DoubleClick);
            // 
            // ac_columnHeaderSummaryCategory
            // 
            this.ac_columnHeaderSummaryCategory.Text = "Sarja";
            this.ac_columnHeaderSummaryCategory.Width = 120;
            // 
            // ac_columnHeaderSummaryTotal
            // 
            this.ac_columnHeaderSummaryTotal.Text = "Kilpailijoita";
            this.ac_columnHeaderSummaryTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryTotal.Width = 120;
            // 
            // ac_columnHeaderSummaryFinished
            // 
            this.ac_columnHeaderSummaryFinished.Text = "Maalissa";
            this.ac_columnHeaderSummaryFinished.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryFinished.Width = 120;
            // 
            // ac_columnHeaderSummaryAwards
            // 
            this.ac_columnHeaderSummaryAwards.Text = "Palkinnot";
            this.ac_columnHeaderSummaryAwards.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ac_columnHeaderSummaryAwards.Width = 100;
            // 
            // ac_buttonSplitFilter
            // 
            this.ac_buttonSplitFilter.Image = ((System.Drawing.Image)(resources.GetObject("ac_buttonSplitFilter.Image")));
            this.ac_buttonSplitFilter.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.ac_buttonSplitFilter.Location = new System.Drawing.Point(259, 5);
            this.ac_buttonSplitFilter.Name = "ac_buttonSplitFilter";
            this.ac_buttonSplitFilter.Size = new System.Drawing.Size(250, 23);
            this.ac_buttonSplitFilter.TabIndex = 2;
            this.ac_buttonSplitFilter.Text = "Väliaikapisteiden suodatus";
            this.ac_buttonSplitFilter.UseVisualStyleBackColor = true;
            this.ac_buttonSplitFilter.Click += new System.EventHandler(this.ac_buttonSplitFilter_Click);
            // 
            // AnnouncerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ac_tabControlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "AnnouncerControl";
            this.Size = new System.Drawing.Size(700, 507);
            this.ac_tabControlMain.ResumeLayout(false);
            this.ac_tabPageStatus.ResumeLayout(false);
            this.ac_tabPageStatus.PerformLayout();
            this.ac_splitContainerStatusMain.Panel1.ResumeLayout(false);
            this.ac_splitContainerStatusMain.Panel2.ResumeLayout(false);
            this.ac_splitContainerStatusMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusMain)).EndInit();
            this.ac_splitContainerStatusMain.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel1.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel1.PerformLayout();
            this.ac_splitContainerStatusResults.Panel2.ResumeLayout(false);
            this.ac_splitContainerStatusResults.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerStatusResults)).EndInit();
            this.ac_splitContainerStatusResults.ResumeLayout(false);
            this.ac_contextMenuStrip.ResumeLayout(false);
            this.ac_tabPagobriRio.ResumeLayout(false);
            this.ac_splitContainerResults.Panel1.ResumeLayout(false);
            this.ac_splitContainerResults.Panel1.PerformLayout();
            this.ac_splitContainerResults.Panel2.ResumeLayout(false);
            this.ac_splitContainerResults.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ac_splitContainerResults)).EndInit();
            this.ac_splitContainerResults.ResumeLayout(false);
            this.ac_tabPageFollowUp.ResumeLayout(false);
            this.ac_tabPageFollowUp.PerformLayout();
            this.ac_tabPageMultiFollowUp.ResumeLayout(false);
            this.ac_tabPageStartList.ResumeLayout(false);
            this.ac_tabPageStartList.PerformLayout();
            this.ac_tabPageSummary.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TabControl ac_tabControlMain;
        private TabPage ac_tabPageStatus;
        private TabPage ac_tabPagobriRio;
        private TabPage ac_tabPageFollowUp;
        private SplitContainer ac_splitContainerStatusMain;
        private SplitContainer ac_splitContainerStatusResults;
        private TextBox ac_textBoxStartingCompetitors;
        private Label ac_labelStartingCompetitors;
        private ListView ac_listViewStatusSplitTimes;
        private Label ac_labelStatusSplitTimes;
        private ColumnHeader ac_columnHeaderPosition;
        private ColumnHeader ac_columnHeaderCategory;
        private ColumnHeader ac_columnHeaderName;
        private ColumnHeader ac_columnHeaderClub;
        private ColumnHeader ac_columnHeaderTime;
        private ColumnHeader ac_columnHeaderDifference;
        private ColumnHeader ac_columnHeaderTimePoint;
        private ListView ac_listViewStatusFinishLine;
        private Label ac_labelStatusFinishLine;
        private ColumnHeader ac_columnHeaderFinishPosition;
        private ColumnHeader ac_columnHeaderFinishCategory;
        private ColumnHeader ac_columnHeaderFinishName;
        private ColumnHeader ac_columnHeaderFinishClub;
        private ColumnHeader ac_columnHeaderFinishTime;
        private ColumnHeader ac_columnHeaderFinishDifference;
        private SplitContainer ac_splitContainerResults;
        private ComboBox ac_comboBoxResultsCategory1;
        private Label ac_labelResultsCategory1;
        private ComboBox ac_comboBoxResultsTimepoint1;
        private Label ac_labelResultsTimepoint1;
        private TextBox ac_textBoxResults1;
        private ComboBox ac_comboBoxResultsCategory2;
        private Label ac_labelResultsCategory2;
        private TextBox ac_textBoxResults2;
        private ComboBox ac_comboBoxResultsTimepoint2;
        private Label ac_labelResultsTimepoint2;
        private TabPage ac_tabPageStartList;
        private ComboBox ac_comboBoxStartlist;
        private Label ac_labelStartlist;
        private TextBox ac_textBoxStartlist;
        private CheckBox ac_checkBoxFullScreen;
        private ColumnHeader ac_columnHeaderFinishExecution;
        private TabPage ac_tabPageSummary;
        private ListView ac_listViewSummary;
        private ColumnHeader ac_columnHeaderSummaryCategory;
        private ColumnHeader ac_columnHeaderSummaryTotal;
        private ColumnHeader ac_columnHeaderSummaryFinished;
        private Button ac_buttonClearEvents;
        private Label ac_labelCompNo;
        private TextBox ac_textBoxCompetitorName;
        private Label ac_labelName;
        private TextBox ac_textBoxCompNo;
        private ContextMenuStrip ac_contextMenuStrip;
        private ToolStripMenuItem ac_toolStripMenuItemFollow;
        private CheckBox ac_checkBoxFollow;
        private ListBox ac_listBoxCompetitors;
        private Button ac_buttonSearch;
        private RichTextBox ac_richTextBoxFollow;
        private ComboBox ac_comboBoxCategories;
        private Label ac_labelCategory;
        private ColumnHeader ac_columnHeaderSummaryAwards;
        private ComboBox ac_comboBoxCourse1;
        private Label ac_labelCourse1;
        private ComboBox ac_comboBoxCourse2;
        private Label ac_labelCourse2;
        private TabPage ac_tabPageMultiFollowUp;
        private System.Windows.Forms.Integration.ElementHost elementHostPersonsFollowUp;
        private WpfControls.Views.PersonsFollowerControl personsFollowerControl;
        private Button ac_buttonSplitFilter;
    }
}
