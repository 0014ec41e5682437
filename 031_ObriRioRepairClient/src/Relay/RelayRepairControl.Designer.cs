namespace ObriRio.RepairClient.Relay
{
    partial class RelayRepairControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelayRepairControl));
            this.rpc_tableLayoutPanelRelayMain = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_groupBoxRelaySearch = new System.Windows.Forms.GroupBox();
            this.rpc_buttonRelayClear = new System.Windows.Forms.Button();
            this.rpc_buttonRelaySearch = new System.Windows.Forms.Button();
            this.rpc_checkedListBoxRelayStatus = new System.Windows.Forms.CheckedListBox();
            this.rpc_checkBoxRelayLoan = new System.Windows.Forms.CheckBox();
            this.rpc_checkBoxRelayPenalty = new System.Windows.Forms.CheckBox();
            this.rpc_textBoxRelayName = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayName = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayCardNo = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayCardNo = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayLeg = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayLeg = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayTeam = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayTeam = new System.Windows.Forms.Label();
            this.rpc_textBoxRelayCompNo = new System.Windows.Forms.TextBox();
            this.rpc_labelRelayCompNo = new System.Windows.Forms.Label();
            this.rpc_comboBoxRelayCategory = new System.Windows.Forms.ComboBox();
            this.rpc_labelRelayCategory = new System.Windows.Forms.Label();
            this.rpc_tableLayoutPanelRelayButtons = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_buttonRelayShowResults = new System.Windows.Forms.Button();
            this.rpc_buttonRelayTeamInfo = new System.Windows.Forms.Button();
            this.rpc_buttonRelayCloseChange = new System.Windows.Forms.Button();
            this.rpc_flowLayoutPanelRelayFunction = new System.Windows.Forms.FlowLayoutPanel();
            this.rpc_comboBoxRelayFunction = new System.Windows.Forms.ComboBox();
            this.rpc_buttonRelayExecute = new System.Windows.Forms.Button();
            this.rpc_buttonRelaySave = new System.Windows.Forms.Button();
            this.rpc_tableLayoutRelayPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_panelRelayGrid = new System.Windows.Forms.Panel();
            this.rpc_checkBoxRelayNoPunchData = new System.Windows.Forms.CheckBox();
            this.rpc_tableLayoutPanelRelayMain.SuspendLayout();
            this.rpc_groupBoxRelaySearch.SuspendLayout();
            this.rpc_tableLayoutPanelRelayButtons.SuspendLayout();
            this.rpc_flowLayoutPanelRelayFunction.SuspendLayout();
            this.rpc_tableLayoutRelayPanelGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // rpc_tableLayoutPanelRelayMain
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelRelayMain, "rpc_tableLayoutPanelRelayMain");
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_groupBoxRelaySearch, 0, 0);
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_tableLayoutPanelRelayButtons, 0, 2);
            this.rpc_tableLayoutPanelRelayMain.Controls.Add(this.rpc_tableLayoutRelayPanelGrid, 0, 1);
            this.rpc_tableLayoutPanelRelayMain.Name = "rpc_tableLayoutPanelRelayMain";
            // 
            // rpc_groupBoxRelaySearch
            // 
            resources.ApplyResources(this.rpc_groupBoxRelaySearch, "rpc_groupBoxRelaySearch");
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkedListBoxRelayStatus);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayNoPunchData);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_buttonRelayClear);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_buttonRelaySearch);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayLoan);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_checkBoxRelayPenalty);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayName);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayName);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayCardNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCardNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayLeg);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayLeg);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayTeam);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayTeam);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_textBoxRelayCompNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCompNo);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_comboBoxRelayCategory);
            this.rpc_groupBoxRelaySearch.Controls.Add(this.rpc_labelRelayCategory);
            this.rpc_groupBoxRelaySearch.Name = "rpc_groupBoxRelaySearch";
            this.rpc_groupBoxRelaySearch.TabStop = false;
            // 
            // rpc_buttonRelayClear
            // 
            resources.ApplyResources(this.rpc_buttonRelayClear, "rpc_buttonRelayClear");
            this.rpc_buttonRelayClear.Name = "rpc_buttonRelayClear";
            this.rpc_buttonRelayClear.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayClear.Click += new System.EventHandler(this.rpc_buttonRelayClear_Click);
            // 
            // rpc_buttonRelaySearch
            // 
            resources.ApplyResources(this.rpc_buttonRelaySearch, "rpc_buttonRelaySearch");
            this.rpc_buttonRelaySearch.Name = "rpc_buttonRelaySearch";
            this.rpc_buttonRelaySearch.UseVisualStyleBackColor = true;
            this.rpc_buttonRelaySearch.Click += new System.EventHandler(this.rpc_buttonRelaySearch_Click);
            // 
            // rpc_checkedListBoxRelayStatus
            // 
            this.rpc_checkedListBoxRelayStatus.CheckOnClick = true;
            this.rpc_checkedListBoxRelayStatus.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_checkedListBoxRelayStatus, "rpc_checkedListBoxRelayStatus");
            this.rpc_checkedListBoxRelayStatus.Name = "rpc_checkedListBoxRelayStatus";
            // 
            // rpc_checkBoxRelayLoan
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayLoan, "rpc_checkBoxRelayLoan");
            this.rpc_checkBoxRelayLoan.Name = "rpc_checkBoxRelayLoan";
            this.rpc_checkBoxRelayLoan.UseVisualStyleBackColor = true;
            this.rpc_checkBoxRelayLoan.CheckedChanged += new System.EventHandler(this.rpc_checkBoxRelayLoan_CheckedChanged);
            this.rpc_checkBoxRelayLoan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxRelayLoan_KeyDown);
            // 
            // rpc_checkBoxRelayPenalty
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayPenalty, "rpc_checkBoxRelayPenalty");
            this.rpc_checkBoxRelayPenalty.Name = "rpc_checkBoxRelayPenalty";
            this.rpc_checkBoxRelayPenalty.UseVisualStyleBackColor = true;
            this.rpc_checkBoxRelayPenalty.CheckedChanged += new System.EventHandler(this.rpc_checkBoxRelayPenalty_CheckedChanged);
            this.rpc_checkBoxRelayPenalty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxRelayPenalty_KeyDown);
            // 
            // rpc_textBoxRelayName
            // 
            resources.ApplyResources(this.rpc_textBoxRelayName, "rpc_textBoxRelayName");
            this.rpc_textBoxRelayName.Name = "rpc_textBoxRelayName";
            this.rpc_textBoxRelayName.Enter += new System.EventHandler(this.rpc_textBoxRelayName_Enter);
            this.rpc_textBoxRelayName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayName_KeyDown);
            this.rpc_textBoxRelayName.Leave += new System.EventHandler(this.rpc_textBoxRelayName_Leave);
            // 
            // rpc_labelRelayName
            // 
            resources.ApplyResources(this.rpc_labelRelayName, "rpc_labelRelayName");
            this.rpc_labelRelayName.Name = "rpc_labelRelayName";
            // 
            // rpc_textBoxRelayCardNo
            // 
            resources.ApplyResources(this.rpc_textBoxRelayCardNo, "rpc_textBoxRelayCardNo");
            this.rpc_textBoxRelayCardNo.Name = "rpc_textBoxRelayCardNo";
            this.rpc_textBoxRelayCardNo.Enter += new System.EventHandler(this.rpc_textBoxRelayCardNo_Enter);
            this.rpc_textBoxRelayCardNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayCardNo_KeyDown);
            this.rpc_textBoxRelayCardNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayCardNo_KeyPress);
            this.rpc_textBoxRelayCardNo.Leave += new System.EventHandler(this.rpc_textBoxRelayCardNo_Leave);
            // 
            // rpc_labelRelayCardNo
            // 
            resources.ApplyResources(this.rpc_labelRelayCardNo, "rpc_labelRelayCardNo");
            this.rpc_labelRelayCardNo.Name = "rpc_labelRelayCardNo";
            // 
            // rpc_textBoxRelayLeg
            // 
            resources.ApplyResources(this.rpc_textBoxRelayLeg, "rpc_textBoxRelayLeg");
            this.rpc_textBoxRelayLeg.Name = "rpc_textBoxRelayLeg";
            this.rpc_textBoxRelayLeg.Enter += new System.EventHandler(this.rpc_textBoxRelayLeg_Enter);
            this.rpc_textBoxRelayLeg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayLeg_KeyDown);
            this.rpc_textBoxRelayLeg.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayLeg_KeyPress);
            this.rpc_textBoxRelayLeg.Leave += new System.EventHandler(this.rpc_textBoxRelayLeg_Leave);
            // 
            // rpc_labelRelayLeg
            // 
            resources.ApplyResources(this.rpc_labelRelayLeg, "rpc_labelRelayLeg");
            this.rpc_labelRelayLeg.Name = "rpc_labelRelayLeg";
            // 
            // rpc_textBoxRelayTeam
            // 
            resources.ApplyResources(this.rpc_textBoxRelayTeam, "rpc_textBoxRelayTeam");
            this.rpc_textBoxRelayTeam.Name = "rpc_textBoxRelayTeam";
            this.rpc_textBoxRelayTeam.Enter += new System.EventHandler(this.rpd_textBoxRelayTeam_Enter);
            this.rpc_textBoxRelayTeam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpd_textBoxRelayTeam_KeyDown);
            this.rpc_textBoxRelayTeam.Leave += new System.EventHandler(this.rpd_textBoxRelayTeam_Leave);
            // 
            // rpc_labelRelayTeam
            // 
            resources.ApplyResources(this.rpc_labelRelayTeam, "rpc_labelRelayTeam");
            this.rpc_labelRelayTeam.Name = "rpc_labelRelayTeam";
            // 
            // rpc_textBoxRelayCompNo
            // 
            resources.ApplyResources(this.rpc_textBoxRelayCompNo, "rpc_textBoxRelayCompNo");
            this.rpc_textBoxRelayCompNo.Name = "rpc_textBoxRelayCompNo";
            this.rpc_textBoxRelayCompNo.Enter += new System.EventHandler(this.rpc_textBoxRelayCompNo_Enter);
            this.rpc_textBoxRelayCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxRelayCompNo_KeyDown);
            this.rpc_textBoxRelayCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxRelayCompNo_KeyPress);
            this.rpc_textBoxRelayCompNo.Leave += new System.EventHandler(this.rpc_textBoxRelayCompNo_Leave);
            // 
            // rpc_labelRelayCompNo
            // 
            resources.ApplyResources(this.rpc_labelRelayCompNo, "rpc_labelRelayCompNo");
            this.rpc_labelRelayCompNo.Name = "rpc_labelRelayCompNo";
            // 
            // rpc_comboBoxRelayCategory
            // 
            this.rpc_comboBoxRelayCategory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.rpc_comboBoxRelayCategory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.rpc_comboBoxRelayCategory.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxRelayCategory, "rpc_comboBoxRelayCategory");
            this.rpc_comboBoxRelayCategory.Name = "rpc_comboBoxRelayCategory";
            this.rpc_comboBoxRelayCategory.TextChanged += new System.EventHandler(this.rpc_comboBoxRelayCategory_TextChanged);
            this.rpc_comboBoxRelayCategory.Enter += new System.EventHandler(this.rpc_comboBoxRelayCategory_Enter);
            this.rpc_comboBoxRelayCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_comboBoxRelayCategory_KeyDown);
            this.rpc_comboBoxRelayCategory.Leave += new System.EventHandler(this.rpc_comboBoxRelayCategory_Leave);
            // 
            // rpc_labelRelayCategory
            // 
            resources.ApplyResources(this.rpc_labelRelayCategory, "rpc_labelRelayCategory");
            this.rpc_labelRelayCategory.Name = "rpc_labelRelayCategory";
            // 
            // rpc_tableLayoutPanelRelayButtons
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelRelayButtons, "rpc_tableLayoutPanelRelayButtons");
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayShowResults, 0, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayTeamInfo, 1, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelayCloseChange, 2, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_flowLayoutPanelRelayFunction, 3, 0);
            this.rpc_tableLayoutPanelRelayButtons.Controls.Add(this.rpc_buttonRelaySave, 4, 0);
            this.rpc_tableLayoutPanelRelayButtons.Name = "rpc_tableLayoutPanelRelayButtons";
            // 
            // rpc_buttonRelayShowResults
            // 
            resources.ApplyResources(this.rpc_buttonRelayShowResults, "rpc_buttonRelayShowResults");
            this.rpc_buttonRelayShowResults.Name = "rpc_buttonRelayShowResults";
            this.rpc_buttonRelayShowResults.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayShowResults.Click += new System.EventHandler(this.rpc_buttonRelayShowResults_Click);
            // 
            // rpc_buttonRelayTeamInfo
            // 
            resources.ApplyResources(this.rpc_buttonRelayTeamInfo, "rpc_buttonRelayTeamInfo");
            this.rpc_buttonRelayTeamInfo.Name = "rpc_buttonRelayTeamInfo";
            this.rpc_buttonRelayTeamInfo.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayTeamInfo.Click += new System.EventHandler(this.rpc_buttonRelayTeamInfo_Click);
            // 
            // rpc_buttonRelayCloseChange
            // 
            resources.ApplyResources(this.rpc_buttonRelayCloseChange, "rpc_buttonRelayCloseChange");
            this.rpc_buttonRelayCloseChange.Name = "rpc_buttonRelayCloseChange";
            this.rpc_buttonRelayCloseChange.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayCloseChange.Click += new System.EventHandler(this.rpc_buttonRelayCloseChange_Click);
            // 
            // rpc_flowLayoutPanelRelayFunction
            // 
            this.rpc_flowLayoutPanelRelayFunction.Controls.Add(this.rpc_comboBoxRelayFunction);
            this.rpc_flowLayoutPanelRelayFunction.Controls.Add(this.rpc_buttonRelayExecute);
            resources.ApplyResources(this.rpc_flowLayoutPanelRelayFunction, "rpc_flowLayoutPanelRelayFunction");
            this.rpc_flowLayoutPanelRelayFunction.Name = "rpc_flowLayoutPanelRelayFunction";
            // 
            // rpc_comboBoxRelayFunction
            // 
            this.rpc_comboBoxRelayFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rpc_comboBoxRelayFunction.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxRelayFunction, "rpc_comboBoxRelayFunction");
            this.rpc_comboBoxRelayFunction.Name = "rpc_comboBoxRelayFunction";
            // 
            // rpc_buttonRelayExecute
            // 
            resources.ApplyResources(this.rpc_buttonRelayExecute, "rpc_buttonRelayExecute");
            this.rpc_buttonRelayExecute.Name = "rpc_buttonRelayExecute";
            this.rpc_buttonRelayExecute.UseVisualStyleBackColor = true;
            this.rpc_buttonRelayExecute.Click += new System.EventHandler(this.rpc_buttonRelayExecute_Click);
            // 
            // rpc_buttonRelaySave
            // 
            this.rpc_buttonRelaySave.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.rpc_buttonRelaySave, "rpc_buttonRelaySave");
            this.rpc_buttonRelaySave.ForeColor = System.Drawing.Color.White;
            this.rpc_buttonRelaySave.Name = "rpc_buttonRelaySave";
            this.rpc_buttonRelaySave.UseVisualStyleBackColor = false;
            this.rpc_buttonRelaySave.Click += new System.EventHandler(this.rpc_buttonRelaySave_Click);
            // 
            // rpc_tableLayoutRelayPanelGrid
            // 
            resources.ApplyResources(this.rpc_tableLayoutRelayPanelGrid, "rpc_tableLayoutRelayPanelGrid");
            this.rpc_tableLayoutRelayPanelGrid.Controls.Add(this.rpc_panelRelayGrid, 0, 0);
            this.rpc_tableLayoutRelayPanelGrid.Name = "rpc_tableLayoutRelayPanelGrid";
            // 
            // rpc_panelRelayGrid
            // 
            resources.ApplyResources(this.rpc_panelRelayGrid, "rpc_panelRelayGrid");
            this.rpc_panelRelayGrid.Name = "rpc_panelRelayGrid";
            // 
            // rpc_checkBoxRelayNoPunchData
            // 
            resources.ApplyResources(this.rpc_checkBoxRelayNoPunchData, "rpc_checkBoxRelayNoPunchData");
            this.rpc_checkBoxRelayNoPunchData.Name = "rpc_checkBoxRelayNoPunchData";
            this.rpc_checkBoxRelayNoPunchData.UseVisualStyleBackColor = true;
            // 
            // RelayRepairControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rpc_tableLayoutPanelRelayMain);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "RelayRepairControl";
            this.rpc_tableLayoutPanelRelayMain.ResumeLayout(false);
            this.rpc_groupBoxRelaySearch.ResumeLayout(false);
            this.rpc_groupBoxRelaySearch.PerformLayout();
            this.rpc_tableLayoutPanelRelayButtons.ResumeLayout(false);
            this.rpc_flowLayoutPanelRelayFunction.ResumeLayout(false);
            this.rpc_tableLayoutRelayPanelGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelRelayMain;
        private System.Windows.Forms.GroupBox rpc_groupBoxRelaySearch;
        private System.Windows.Forms.Label rpc_labelRelayCategory;
        private System.Windows.Forms.ComboBox rpc_comboBoxRelayCategory;
        private System.Windows.Forms.Label rpc_labelRelayCompNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayCompNo;
        private System.Windows.Forms.Label rpc_labelRelayTeam;
        private System.Windows.Forms.TextBox rpc_textBoxRelayTeam;
        private System.Windows.Forms.Label rpc_labelRelayLeg;
        private System.Windows.Forms.TextBox rpc_textBoxRelayLeg;
        private System.Windows.Forms.Label rpc_labelRelayCardNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayCardNo;
        private System.Windows.Forms.TextBox rpc_textBoxRelayName;
        private System.Windows.Forms.Label rpc_labelRelayName;
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayPenalty;
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayLoan;
        private System.Windows.Forms.CheckedListBox rpc_checkedListBoxRelayStatus;
        private System.Windows.Forms.Button rpc_buttonRelaySearch;
        private System.Windows.Forms.Button rpc_buttonRelayClear;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelRelayButtons;
        private System.Windows.Forms.Button rpc_buttonRelayShowResults;
        private System.Windows.Forms.Button rpc_buttonRelayTeamInfo;
        private System.Windows.Forms.Button rpc_buttonRelayCloseChange;
        private System.Windows.Forms.FlowLayoutPanel rpc_flowLayoutPanelRelayFunction;
        private System.Windows.Forms.ComboBox rpc_comboBoxRelayFunction;
        private System.Windows.Forms.Button rpc_buttonRelayExecute;
        private System.Windows.Forms.Button rpc_buttonRelaySave;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutRelayPanelGrid;
        private System.Windows.Forms.Panel rpc_panelRelayGrid;
        private System.Windows.Forms.CheckBox rpc_checkBoxRelayNoPunchData;
    }
}
