namespace ObriRio.ResultClient {
	partial class ResultsControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObriRio.ResultClient.ResultsControl));
			this.rc_tabControlPrints = new System.Windows.Forms.TabControl();
			this.rc_tabPagePrints = new System.Windows.Forms.TabPage();
			this.rc_tableLayoutPanelManualMain = new System.Windows.Forms.TableLayoutPanel();
			this.rc_groupBoxManualCategories = new System.Windows.Forms.GroupBox();
			this.rc_tableLayoutPanelManualCategories = new System.Windows.Forms.TableLayoutPanel();
			this.rc_checkedListBoxManualCategories = new System.Windows.Forms.ListView();
			this.rc_columnHeaderCategory = new System.Windows.Forms.ColumnHeader();
			this.rc_columnHeaderTotal = new System.Windows.Forms.ColumnHeader();
			this.rc_columnHeaderFinished = new System.Windows.Forms.ColumnHeader();
			this.rc_columnHeaderPrinted = new System.Windows.Forms.ColumnHeader();
			this.rc_columnHeaderAwards = new System.Windows.Forms.ColumnHeader();
			this.rc_flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.rc_buttonManualSelectCategories = new System.Windows.Forms.Button();
			this.rc_buttonSelectRed = new System.Windows.Forms.Button();
			this.rc_buttonSelectUnprintedReady = new System.Windows.Forms.Button();
			this.rc_groupBoxManualPrints = new System.Windows.Forms.GroupBox();
			this.rc_flowLayoutPanelManualPrints = new System.Windows.Forms.FlowLayoutPanel();
			this.rc_labelManualPrint = new System.Windows.Forms.Label();
			this.rc_comboBoxManualPrints = new System.Windows.Forms.ComboBox();
			this.rc_radioButtonManualPrintPrinter = new System.Windows.Forms.RadioButton();
			this.rc_radioButtonManualPrintPreview = new System.Windows.Forms.RadioButton();
			this.rc_radioButtonManualPrintHtml = new System.Windows.Forms.RadioButton();
			this.rc_radioButtonManualPrintFile = new System.Windows.Forms.RadioButton();
			this.rc_buttonManualPrint = new System.Windows.Forms.Button();
			this.rc_checkBoxNewPage = new System.Windows.Forms.CheckBox();
			this.rc_checkBoxCombinedResults = new System.Windows.Forms.CheckBox();
			this.rc_buttonPrintSettings = new System.Windows.Forms.Button();
			this.rc_buttonOtherDayPrints = new System.Windows.Forms.Button();
			this.rc_pictureBoxHelp = new System.Windows.Forms.PictureBox();
			this.rc_flowLayoutPanelSettings = new System.Windows.Forms.FlowLayoutPanel();
			this.rc_tabPageAutoPrints = new System.Windows.Forms.TabPage();
			this.rc_tableLayoutPanelAutoMain = new System.Windows.Forms.TableLayoutPanel();
			this.rc_groupBoxAutoprintCategories = new System.Windows.Forms.GroupBox();
			this.rc_buttonAutoSelectAuto = new System.Windows.Forms.Button();
			this.rc_panelAutoPrintGrid = new System.Windows.Forms.Panel();
			this.rc_tableLayoutPanelCheckboxes = new System.Windows.Forms.TableLayoutPanel();
			this.rc_checkBoxAutoPrintsActive = new System.Windows.Forms.CheckBox();
			this.rc_checkBoxAutoOnlyHtml = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.rc_tabControlPrints.SuspendLayout();
			this.rc_tabPagePrints.SuspendLayout();
			this.rc_tableLayoutPanelManualMain.SuspendLayout();
			this.rc_groupBoxManualCategories.SuspendLayout();
			this.rc_tableLayoutPanelManualCategories.SuspendLayout();
			this.rc_flowLayoutPanelButtons.SuspendLayout();
			this.rc_groupBoxManualPrints.SuspendLayout();
			this.rc_flowLayoutPanelManualPrints.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rc_pictureBoxHelp)).BeginInit();
			this.rc_tabPageAutoPrints.SuspendLayout();
			this.rc_tableLayoutPanelAutoMain.SuspendLayout();
			this.rc_groupBoxAutoprintCategories.SuspendLayout();
			this.rc_tableLayoutPanelCheckboxes.SuspendLayout();
			this.SuspendLayout();
			// 
			// rc_tabControlPrints
			// 
			this.rc_tabControlPrints.Controls.Add(this.rc_tabPagePrints);
			this.rc_tabControlPrints.Controls.Add(this.rc_tabPageAutoPrints);
			resources.ApplyResources(this.rc_tabControlPrints, "rc_tabControlPrints");
			this.rc_tabControlPrints.Name = "rc_tabControlPrints";
			this.rc_tabControlPrints.SelectedIndex = 0;
			// 
			// rc_tabPagePrints
			// 
			this.rc_tabPagePrints.BackColor = System.Drawing.SystemColors.Control;
			this.rc_tabPagePrints.Controls.Add(this.rc_tableLayoutPanelManualMain);
			resources.ApplyResources(this.rc_tabPagePrints, "rc_tabPagePrints");
			this.rc_tabPagePrints.Name = "rc_tabPagePrints";
			// 
			// rc_tableLayoutPanelManualMain
			// 
			resources.ApplyResources(this.rc_tableLayoutPanelManualMain, "rc_tableLayoutPanelManualMain");
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_groupBoxManualCategories, 0, 0);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_groupBoxManualPrints, 1, 0);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_pictureBoxHelp, 2, 1);
			this.rc_tableLayoutPanelManualMain.Controls.Add(this.rc_flowLayoutPanelSettings, 2, 0);
			this.rc_tableLayoutPanelManualMain.Name = "rc_tableLayoutPanelManualMain";
			// 
			// rc_groupBoxManualCategories
			// 
			resources.ApplyResources(this.rc_groupBoxManualCategories, "rc_groupBoxManualCategories");
			this.rc_groupBoxManualCategories.Controls.Add(this.rc_tableLayoutPanelManualCategories);
			this.rc_groupBoxManualCategories.Name = "rc_groupBoxManualCategories";
			this.rc_tableLayoutPanelManualMain.SetRowSpan(this.rc_groupBoxManualCategories, 2);
			this.rc_groupBoxManualCategories.TabStop = false;
			// 
			// rc_tableLayoutPanelManualCategories
			// 
			resources.ApplyResources(this.rc_tableLayoutPanelManualCategories, "rc_tableLayoutPanelManualCategories");
			this.rc_tableLayoutPanelManualCategories.Controls.Add(this.rc_checkedListBoxManualCategories, 0, 0);
			this.rc_tableLayoutPanelManualCategories.Controls.Add(this.rc_flowLayoutPanelButtons, 0, 1);
			this.rc_tableLayoutPanelManualCategories.Name = "rc_tableLayoutPanelManualCategories";
			// 
			// rc_checkedListBoxManualCategories
			// 
			resources.ApplyResources(this.rc_checkedListBoxManualCategories, "rc_checkedListBoxManualCategories");
			this.rc_checkedListBoxManualCategories.CheckBoxes = true;
			this.rc_checkedListBoxManualCategories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.rc_columnHeaderCategory,
            this.rc_columnHeaderTotal,
            this.rc_columnHeaderFinished,
            this.rc_columnHeaderPrinted,
            this.rc_columnHeaderAwards});
			this.rc_checkedListBoxManualCategories.GridLines = true;
			this.rc_checkedListBoxManualCategories.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.rc_checkedListBoxManualCategories.MultiSelect = false;
			this.rc_checkedListBoxManualCategories.Name = "rc_checkedListBoxManualCategories";
			this.rc_checkedListBoxManualCategories.UseCompatibleStateImageBehavior = false;
			this.rc_checkedListBoxManualCategories.View = System.Windows.Forms.View.Details;
			// 
			// rc_columnHeaderCategory
			// 
			resources.ApplyResources(this.rc_columnHeaderCategory, "rc_columnHeaderCategory");
			// 
			// rc_columnHeaderTotal
			// 
			resources.ApplyResources(this.rc_columnHeaderTotal, "rc_columnHeaderTotal");
			// 
			// rc_columnHeaderFinished
			// 
			resources.ApplyResources(this.rc_columnHeaderFinished, "rc_columnHeaderFinished");
			// 
			// rc_columnHeaderPrinted
			// 
			resources.ApplyResources(this.rc_columnHeaderPrinted, "rc_columnHeaderPrinted");
			// 
			// rc_columnHeaderAwards
			// 
			resources.ApplyResources(this.rc_columnHeaderAwards, "rc_columnHeaderAwards");
			// 
			// rc_flowLayoutPanelButtons
			// 
			resources.ApplyResources(this.rc_flowLayoutPanelButtons, "rc_flowLayoutPanelButtons");
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonManualSelectCategories);
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonSelectRed);
			this.rc_flowLayoutPanelButtons.Controls.Add(this.rc_buttonSelectUnprintedReady);
			this.rc_flowLayoutPanelButtons.Name = "rc_flowLayoutPanelButtons";
			// 
			// rc_buttonManualSelectCategories
			// 
			resources.ApplyResources(this.rc_buttonManualSelectCategories, "rc_buttonManualSelectCategories");
			this.rc_buttonManualSelectCategories.MinimumSize = new System.Drawing.Size(190, 0);
			this.rc_buttonManualSelectCategories.Name = "rc_buttonManualSelectCategories";
			this.rc_buttonManualSelectCategories.UseVisualStyleBackColor = true;
			this.rc_buttonManualSelectCategories.Click += new System.EventHandler(this.buttonManualSelectCategories_Click);
			// 
			// rc_buttonSelectRed
			// 
			resources.ApplyResources(this.rc_buttonSelectRed, "rc_buttonSelectRed");
			this.rc_buttonSelectRed.MinimumSize = new System.Drawing.Size(190, 0);
			this.rc_buttonSelectRed.Name = "rc_buttonSelectRed";
			this.rc_buttonSelectRed.UseVisualStyleBackColor = true;
			this.rc_buttonSelectRed.Click += new System.EventHandler(this.rc_buttonSelectRed_Click);
			// 
			// rc_buttonSelectUnprintedReady
			// 
			resources.ApplyResources(this.rc_buttonSelectUnprintedReady, "rc_buttonSelectUnprintedReady");
			this.rc_buttonSelectUnprintedReady.MinimumSize = new System.Drawing.Size(250, 25);
			this.rc_buttonSelectUnprintedReady.Name = "rc_buttonSelectUnprintedReady";
			this.rc_buttonSelectUnprintedReady.UseVisualStyleBackColor = true;
			this.rc_buttonSelectUnprintedReady.Click += new System.EventHandler(this.rc_buttonSelectUnprintedReady_Click);
			// 
			// rc_groupBoxManualPrints
			// 
			resources.ApplyResources(this.rc_groupBoxManualPrints, "rc_groupBoxManualPrints");
			this.rc_groupBoxManualPrints.Controls.Add(this.rc_flowLayoutPanelManualPrints);
			this.rc_groupBoxManualPrints.Name = "rc_groupBoxManualPrints";
			this.rc_tableLayoutPanelManualMain.SetRowSpan(this.rc_groupBoxManualPrints, 2);
			this.rc_groupBoxManualPrints.TabStop = false;
			// 
			// rc_flowLayoutPanelManualPrints
			// 
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_labelManualPrint);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_comboBoxManualPrints);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintPrinter);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintPreview);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintHtml);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_radioButtonManualPrintFile);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonManualPrint);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_checkBoxNewPage);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_checkBoxCombinedResults);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonPrintSettings);
			this.rc_flowLayoutPanelManualPrints.Controls.Add(this.rc_buttonOtherDayPrints);
			resources.ApplyResources(this.rc_flowLayoutPanelManualPrints, "rc_flowLayoutPanelManualPrints");
			this.rc_flowLayoutPanelManualPrints.Name = "rc_flowLayoutPanelManualPrints";
			// 
			// rc_labelManualPrint
			// 
			resources.ApplyResources(this.rc_labelManualPrint, "rc_labelManualPrint");
			this.rc_labelManualPrint.MinimumSize = new System.Drawing.Size(150, 0);
			this.rc_labelManualPrint.Name = "rc_labelManualPrint";
			// 
			// rc_comboBoxManualPrints
			// 
			this.rc_comboBoxManualPrints.DropDownHeight = 395;
			this.rc_comboBoxManualPrints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rc_comboBoxManualPrints.DropDownWidth = 240;
			this.rc_comboBoxManualPrints.FormattingEnabled = true;
			resources.ApplyResources(this.rc_comboBoxManualPrints, "rc_comboBoxManualPrints");
			this.rc_comboBoxManualPrints.MinimumSize = new System.Drawing.Size(180, 0);
			this.rc_comboBoxManualPrints.Name = "rc_comboBoxManualPrints";
			this.rc_comboBoxManualPrints.SelectedIndexChanged += new System.EventHandler(this.comboBoxManualPrints_SelectedIndexChanged);
			// 
			// rc_radioButtonManualPrintPrinter
			// 
			resources.ApplyResources(this.rc_radioButtonManualPrintPrinter, "rc_radioButtonManualPrintPrinter");
			this.rc_radioButtonManualPrintPrinter.Checked = true;
			this.rc_radioButtonManualPrintPrinter.MinimumSize = new System.Drawing.Size(170, 0);
			this.rc_radioButtonManualPrintPrinter.Name = "rc_radioButtonManualPrintPrinter";
			this.rc_radioButtonManualPrintPrinter.TabStop = true;
			this.rc_radioButtonManualPrintPrinter.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintPrinter.CheckedChanged += new System.EventHandler(this.rc_radioButtonManualPrintPrinter_CheckedChanged);
			// 
			// rc_radioButtonManualPrintPreview
			// 
			resources.ApplyResources(this.rc_radioButtonManualPrintPreview, "rc_radioButtonManualPrintPreview");
			this.rc_radioButtonManualPrintPreview.MinimumSize = new System.Drawing.Size(170, 0);
			this.rc_radioButtonManualPrintPreview.Name = "rc_radioButtonManualPrintPreview";
			this.rc_radioButtonManualPrintPreview.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintPreview.CheckedChanged += new System.EventHandler(this.rc_radioButtonManualPrintPreview_CheckedChanged);
			// 
			// rc_radioButtonManualPrintHtml
			// 
			resources.ApplyResources(this.rc_radioButtonManualPrintHtml, "rc_radioButtonManualPrintHtml");
			this.rc_radioButtonManualPrintHtml.MinimumSize = new System.Drawing.Size(170, 0);
			this.rc_radioButtonManualPrintHtml.Name = "rc_radioButtonManualPrintHtml";
			this.rc_radioButtonManualPrintHtml.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintHtml.CheckedChanged += new System.EventHandler(this.rc_radioButtonManualPrintHtml_CheckedChanged);
			// 
			// rc_radioButtonManualPrintFile
			// 
			resources.ApplyResources(this.rc_radioButtonManualPrintFile, "rc_radioButtonManualPrintFile");
			this.rc_radioButtonManualPrintFile.MinimumSize = new System.Drawing.Size(170, 0);
			this.rc_radioButtonManualPrintFile.Name = "rc_radioButtonManualPrintFile";
			this.rc_radioButtonManualPrintFile.UseVisualStyleBackColor = true;
			this.rc_radioButtonManualPrintFile.CheckedChanged += new System.EventHandler(this.rc_radioButtonManualPrintFile_CheckedChanged);
			// 
			// rc_buttonManualPrint
			// 
			resources.ApplyResources(this.rc_buttonManualPrint, "rc_buttonManualPrint");
			this.rc_buttonManualPrint.Name = "rc_buttonManualPrint";
			this.rc_buttonManualPrint.UseVisualStyleBackColor = true;
			this.rc_buttonManualPrint.Click += new System.EventHandler(this.buttonManualPrint_Click);
			// 
			// rc_checkBoxNewPage
			// 
			resources.ApplyResources(this.rc_checkBoxNewPage, "rc_checkBoxNewPage");
			this.rc_checkBoxNewPage.Name = "rc_checkBoxNewPage";
			this.rc_checkBoxNewPage.UseVisualStyleBackColor = true;
			// 
			// rc_checkBoxCombinedResults
			// 
			resources.ApplyResources(this.rc_checkBoxCombinedResults, "rc_checkBoxCombinedResults");
			this.rc_checkBoxCombinedResults.MinimumSize = new System.Drawing.Size(188, 0);
			this.rc_checkBoxCombinedResults.Name = "rc_checkBoxCombinedResults";
			this.rc_checkBoxCombinedResults.UseVisualStyleBackColor = true;
			// 
			// rc_buttonPrintSettings
			// 
			resources.ApplyResources(this.rc_buttonPrintSettings, "rc_buttonPrintSettings");
			this.rc_buttonPrintSettings.Name = "rc_buttonPrintSettings";
			this.rc_buttonPrintSettings.UseVisualStyleBackColor = true;
			this.rc_buttonPrintSettings.Click += new System.EventHandler(this.buttonPrintSettings_Click);
			// 
			// rc_buttonOtherDayPrints
			// 
			resources.ApplyResources(this.rc_buttonOtherDayPrints, "rc_buttonOtherDayPrints");
			this.rc_buttonOtherDayPrints.Name = "rc_buttonOtherDayPrints";
			this.rc_buttonOtherDayPrints.UseVisualStyleBackColor = true;
			this.rc_buttonOtherDayPrints.Click += new System.EventHandler(this.rc_buttonOtherDayPrints_Click);
			// 
			// rc_pictureBoxHelp
			// 
			resources.ApplyResources(this.rc_pictureBoxHelp, "rc_pictureBoxHelp");
			this.rc_pictureBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rc_pictureBoxHelp.Name = "rc_pictureBoxHelp";
			this.rc_pictureBoxHelp.TabStop = false;
			this.toolTip.SetToolTip(this.rc_pictureBoxHelp, resources.GetString("rc_pictureBoxHelp.ToolTip"));
			this.rc_pictureBoxHelp.Click += new System.EventHandler(this.pictureBoxHelp_Click);
			// 
			// rc_flowLayoutPanelSettings
			// 
			resources.ApplyResources(this.rc_flowLayoutPanelSettings, "rc_flowLayoutPanelSettings");
			this.rc_flowLayoutPanelSettings.Name = "rc_flowLayoutPanelSettings";
			// 
			// rc_tabPageAutoPrints
			// 
			this.rc_tabPageAutoPrints.BackColor = System.Drawing.SystemColors.Control;
			this.rc_tabPageAutoPrints.Controls.Add(this.rc_tableLayoutPanelAutoMain);
			resources.ApplyResources(this.rc_tabPageAutoPrints, "rc_tabPageAutoPrints");
			this.rc_tabPageAutoPrints.Name = "rc_tabPageAutoPrints";
			// 
			// rc_tableLayoutPanelAutoMain
			// 
			resources.ApplyResources(this.rc_tableLayoutPanelAutoMain, "rc_tableLayoutPanelAutoMain");
			this.rc_tableLayoutPanelAutoMain.Controls.Add(this.rc_groupBoxAutoprintCategories, 0, 1);
			this.rc_tableLayoutPanelAutoMain.Controls.Add(this.rc_tableLayoutPanelCheckboxes, 0, 0);
			this.rc_tableLayoutPanelAutoMain.Name = "rc_tableLayoutPanelAutoMain";
			// 
			// rc_groupBoxAutoprintCategories
			// 
			resources.ApplyResources(this.rc_groupBoxAutoprintCategories, "rc_groupBoxAutoprintCategories");
			this.rc_groupBoxAutoprintCategories.Controls.Add(this.rc_buttonAutoSelectAuto);
			this.rc_groupBoxAutoprintCategories.Controls.Add(this.rc_panelAutoPrintGrid);
			this.rc_groupBoxAutoprintCategories.Name = "rc_groupBoxAutoprintCategories";
			this.rc_groupBoxAutoprintCategories.TabStop = false;
			// 
			// rc_buttonAutoSelectAuto
			// 
			resources.ApplyResources(this.rc_buttonAutoSelectAuto, "rc_buttonAutoSelectAuto");
			this.rc_buttonAutoSelectAuto.Name = "rc_buttonAutoSelectAuto";
			this.rc_buttonAutoSelectAuto.UseVisualStyleBackColor = true;
			this.rc_buttonAutoSelectAuto.Click += new System.EventHandler(this.rc_buttonAutoSelectAuto_Click);
			// 
			// rc_panelAutoPrintGrid
			// 
			resources.ApplyResources(this.rc_panelAutoPrintGrid, "rc_panelAutoPrintGrid");
			this.rc_panelAutoPrintGrid.Name = "rc_panelAutoPrintGrid";
			// 
			// rc_tableLayoutPanelCheckboxes
			// 
			resources.ApplyResources(this.rc_tableLayoutPanelCheckboxes, "rc_tableLayoutPanelCheckboxes");
			this.rc_tableLayoutPanelCheckboxes.Controls.Add(this.rc_checkBoxAutoPrintsActive, 0, 0);
			this.rc_tableLayoutPanelCheckboxes.Controls.Add(this.rc_checkBoxAutoOnlyHtml, 1, 0);
			this.rc_tableLayoutPanelCheckboxes.Name = "rc_tableLayoutPanelCheckboxes";
			// 
			// rc_checkBoxAutoPrintsActive
			// 
			resources.ApplyResources(this.rc_checkBoxAutoPrintsActive, "rc_checkBoxAutoPrintsActive");
			this.rc_checkBoxAutoPrintsActive.MinimumSize = new System.Drawing.Size(300, 0);
			this.rc_checkBoxAutoPrintsActive.Name = "rc_checkBoxAutoPrintsActive";
			this.rc_checkBoxAutoPrintsActive.UseVisualStyleBackColor = true;
			this.rc_checkBoxAutoPrintsActive.CheckedChanged += new System.EventHandler(this.rc_checkBoxAutoPrintsActive_CheckedChanged);
			// 
			// rc_checkBoxAutoOnlyHtml
			// 
			resources.ApplyResources(this.rc_checkBoxAutoOnlyHtml, "rc_checkBoxAutoOnlyHtml");
			this.rc_checkBoxAutoOnlyHtml.MinimumSize = new System.Drawing.Size(340, 0);
			this.rc_checkBoxAutoOnlyHtml.Name = "rc_checkBoxAutoOnlyHtml";
			this.rc_checkBoxAutoOnlyHtml.UseVisualStyleBackColor = true;
			this.rc_checkBoxAutoOnlyHtml.CheckedChanged += new System.EventHandler(this.rc_checkBoxAutoOnlyHtml_CheckedChanged);
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 10000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			// 
			// ResultsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rc_tabControlPrints);
			this.MinimumSize = new System.Drawing.Size(700, 307);
			this.Name = "ResultsControl";
			this.rc_tabControlPrints.ResumeLayout(false);
			this.rc_tabPagePrints.ResumeLayout(false);
			this.rc_tableLayoutPanelManualMain.ResumeLayout(false);
			this.rc_tableLayoutPanelManualMain.PerformLayout();
			this.rc_groupBoxManualCategories.ResumeLayout(false);
			this.rc_tableLayoutPanelManualCategories.ResumeLayout(false);
			this.rc_flowLayoutPanelButtons.ResumeLayout(false);
			this.rc_groupBoxManualPrints.ResumeLayout(false);
			this.rc_flowLayoutPanelManualPrints.ResumeLayout(false);
			this.rc_flowLayoutPanelManualPrints.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rc_pictureBoxHelp)).EndInit();
			this.rc_tabPageAutoPrints.ResumeLayout(false);
			this.rc_tableLayoutPanelAutoMain.ResumeLayout(false);
			this.rc_groupBoxAutoprintCategories.ResumeLayout(false);
			this.rc_tableLayoutPanelCheckboxes.ResumeLayout(false);
			this.rc_tableLayoutPanelCheckboxes.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabPage rc_tabPageAutoPrints;
		private System.Windows.Forms.TabPage rc_tabPagePrints;
		private System.Windows.Forms.TabControl rc_tabControlPrints;
		private System.Windows.Forms.TableLayoutPanel rc_tableLayoutPanelManualMain;
		private System.Windows.Forms.GroupBox rc_groupBoxManualCategories;
		private System.Windows.Forms.TableLayoutPanel rc_tableLayoutPanelManualCategories;
		private System.Windows.Forms.Button rc_buttonManualSelectCategories;
		private System.Windows.Forms.GroupBox rc_groupBoxManualPrints;
		private System.Windows.Forms.FlowLayoutPanel rc_flowLayoutPanelManualPrints;
		private System.Windows.Forms.Label rc_labelManualPrint;
		private System.Windows.Forms.ComboBox rc_comboBoxManualPrints;
		private System.Windows.Forms.RadioButton rc_radioButtonManualPrintPrinter;
		private System.Windows.Forms.RadioButton rc_radioButtonManualPrintPreview;
		private System.Windows.Forms.RadioButton rc_radioButtonManualPrintHtml;
		private System.Windows.Forms.RadioButton rc_radioButtonManualPrintFile;
		private System.Windows.Forms.Button rc_buttonManualPrint;
		private System.Windows.Forms.PictureBox rc_pictureBoxHelp;
		private System.Windows.Forms.Button rc_buttonPrintSettings;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.FlowLayoutPanel rc_flowLayoutPanelSettings;
		private System.Windows.Forms.CheckBox rc_checkBoxNewPage;
		private System.Windows.Forms.ListView rc_checkedListBoxManualCategories;
		private System.Windows.Forms.ColumnHeader rc_columnHeaderCategory;
		private System.Windows.Forms.ColumnHeader rc_columnHeaderTotal;
		private System.Windows.Forms.ColumnHeader rc_columnHeaderFinished;
		private System.Windows.Forms.ColumnHeader rc_columnHeaderPrinted;
		private System.Windows.Forms.FlowLayoutPanel rc_flowLayoutPanelButtons;
		private System.Windows.Forms.Button rc_buttonSelectRed;
		private System.Windows.Forms.Button rc_buttonSelectUnprintedReady;
		private System.Windows.Forms.TableLayoutPanel rc_tableLayoutPanelAutoMain;
		private System.Windows.Forms.CheckBox rc_checkBoxAutoPrintsActive;
		private System.Windows.Forms.GroupBox rc_groupBoxAutoprintCategories;
		private System.Windows.Forms.Panel rc_panelAutoPrintGrid;
		private System.Windows.Forms.Button rc_buttonAutoSelectAuto;
		private System.Windows.Forms.TableLayoutPanel rc_tableLayoutPanelCheckboxes;
		private System.Windows.Forms.CheckBox rc_checkBoxAutoOnlyHtml;
		private System.Windows.Forms.ColumnHeader rc_columnHeaderAwards;
		private System.Windows.Forms.CheckBox rc_checkBoxCombinedResults;
		private System.Windows.Forms.Button rc_buttonOtherDayPrints;
	}
}
