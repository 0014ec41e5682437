namespace ObriRio.RepairClient
{
    partial class RepairControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepairControl));
            this.rpc_tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_groupBoxSearch = new System.Windows.Forms.GroupBox();
            this.rpc_checkedListBoxStatus = new System.Windows.Forms.CheckedListBox();
            this.rpc_checkBoxNoPunchData = new System.Windows.Forms.CheckBox();
            this.rpc_textBoxClub = new System.Windows.Forms.TextBox();
            this.rpc_buttonSearchFromAllDays = new System.Windows.Forms.Button();
            this.rpc_labelClub = new System.Windows.Forms.Label();
            this.rpc_checkBoxLoan = new System.Windows.Forms.CheckBox();
            this.rpc_checkBoxPenalty = new System.Windows.Forms.CheckBox();
            this.rpc_comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.rpc_buttonClear = new System.Windows.Forms.Button();
            this.rpc_labelCategory = new System.Windows.Forms.Label();
            this.rpc_buttonSearch = new System.Windows.Forms.Button();
            this.rpc_labelName = new System.Windows.Forms.Label();
            this.rpc_textBoxName = new System.Windows.Forms.TextBox();
            this.rpc_labelCardNo = new System.Windows.Forms.Label();
            this.rpc_textBoxCardNo = new System.Windows.Forms.TextBox();
            this.rpc_labelCompNo = new System.Windows.Forms.Label();
            this.rpc_textBoxCompNo = new System.Windows.Forms.TextBox();
            this.rpc_tableLayoutPanelGrid = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_panelGrid = new System.Windows.Forms.Panel();
            this.rpc_tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.rpc_buttonCalculate = new System.Windows.Forms.Button();
            this.rpc_buttonAddCompetitors = new System.Windows.Forms.Button();
            this.rpc_buttonSave = new System.Windows.Forms.Button();
            this.rpc_buttonShowResults = new System.Windows.Forms.Button();
            this.rpc_flowLayoutPanelFunction = new System.Windows.Forms.FlowLayoutPanel();
            this.rpc_comboBoxFunction = new System.Windows.Forms.ComboBox();
            this.rpc_buttonExecute = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.rpc_tableLayoutPanelMain.SuspendLayout();
            this.rpc_groupBoxSearch.SuspendLayout();
            this.rpc_tableLayoutPanelGrid.SuspendLayout();
            this.rpc_tableLayoutPanelButtons.SuspendLayout();
            this.rpc_flowLayoutPanelFunction.SuspendLayout();
            this.SuspendLayout();
            // 
            // rpc_tableLayoutPanelMain
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelMain, "rpc_tableLayoutPanelMain");
            this.rpc_tableLayoutPanelMain.Controls.Add(this.rpc_groupBoxSearch, 0, 0);
            this.rpc_tableLayoutPanelMain.Controls.Add(this.rpc_tableLayoutPanelGrid, 0, 1);
            this.rpc_tableLayoutPanelMain.Controls.Add(this.rpc_tableLayoutPanelButtons, 0, 2);
            this.rpc_tableLayoutPanelMain.Name = "rpc_tableLayoutPanelMain";
            // 
            // rpc_groupBoxSearch
            // 
            resources.ApplyResources(this.rpc_groupBoxSearch, "rpc_groupBoxSearch");
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_checkedListBoxStatus);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_checkBoxNoPunchData);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_textBoxClub);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_buttonSearchFromAllDays);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_labelClub);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_checkBoxLoan);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_checkBoxPenalty);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_comboBoxCategory);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_buttonClear);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_labelCategory);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_buttonSearch);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_labelName);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_textBoxName);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_labelCardNo);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_textBoxCardNo);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_labelCompNo);
            this.rpc_groupBoxSearch.Controls.Add(this.rpc_textBoxCompNo);
            this.rpc_groupBoxSearch.Name = "rpc_groupBoxSearch";
            this.rpc_groupBoxSearch.TabStop = false;
            // 
            // rpc_checkedListBoxStatus
            // 
            this.rpc_checkedListBoxStatus.CheckOnClick = true;
            this.rpc_checkedListBoxStatus.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_checkedListBoxStatus, "rpc_checkedListBoxStatus");
            this.rpc_checkedListBoxStatus.Name = "rpc_checkedListBoxStatus";
            this.rpc_checkedListBoxStatus.Enter += new System.EventHandler(this.rpc_checkedListBoxStatus_Enter);
            this.rpc_checkedListBoxStatus.Leave += new System.EventHandler(this.rpc_checkedListBoxStatus_Leave);
            // 
            // rpc_checkBoxNoPunchData
            // 
            resources.ApplyResources(this.rpc_checkBoxNoPunchData, "rpc_checkBoxNoPunchData");
            this.rpc_checkBoxNoPunchData.Name = "rpc_checkBoxNoPunchData";
            this.rpc_checkBoxNoPunchData.UseVisualStyleBackColor = true;
            // 
            // rpc_textBoxClub
            // 
            resources.ApplyResources(this.rpc_textBoxClub, "rpc_textBoxClub");
            this.rpc_textBoxClub.Name = "rpc_textBoxClub";
            this.rpc_textBoxClub.Enter += new System.EventHandler(this.rpc_textBoxClub_Enter);
            this.rpc_textBoxClub.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxClub_KeyDown);
            this.rpc_textBoxClub.Leave += new System.EventHandler(this.rpc_textBoxClub_Leave);
            // 
            // rpc_buttonSearchFromAllDays
            // 
            resources.ApplyResources(this.rpc_buttonSearchFromAllDays, "rpc_buttonSearchFromAllDays");
            this.rpc_buttonSearchFromAllDays.Name = "rpc_buttonSearchFromAllDays";
            this.rpc_buttonSearchFromAllDays.UseVisualStyleBackColor = true;
            this.rpc_buttonSearchFromAllDays.Click += new System.EventHandler(this.rpc_buttonSearchFromAllDays_Click);
            // 
            // rpc_labelClub
            // 
            resources.ApplyResources(this.rpc_labelClub, "rpc_labelClub");
            this.rpc_labelClub.Name = "rpc_labelClub";
            // 
            // rpc_checkBoxLoan
            // 
            resources.ApplyResources(this.rpc_checkBoxLoan, "rpc_checkBoxLoan");
            this.rpc_checkBoxLoan.Name = "rpc_checkBoxLoan";
            this.rpc_checkBoxLoan.UseVisualStyleBackColor = true;
            this.rpc_checkBoxLoan.CheckedChanged += new System.EventHandler(this.rpc_checkBoxLoan_CheckedChanged);
            this.rpc_checkBoxLoan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxLoan_KeyDown);
            // 
            // rpc_checkBoxPenalty
            // 
            resources.ApplyResources(this.rpc_checkBoxPenalty, "rpc_checkBoxPenalty");
            this.rpc_checkBoxPenalty.Name = "rpc_checkBoxPenalty";
            this.rpc_checkBoxPenalty.UseVisualStyleBackColor = true;
            this.rpc_checkBoxPenalty.CheckedChanged += new System.EventHandler(this.rpc_checkBoxPenalty_CheckedChanged);
            this.rpc_checkBoxPenalty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_checkBoxPenalty_KeyDown);
            // 
            // rpc_comboBoxCategory
            // 
            this.rpc_comboBoxCategory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.rpc_comboBoxCategory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.rpc_comboBoxCategory.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxCategory, "rpc_comboBoxCategory");
            this.rpc_comboBoxCategory.Name = "rpc_comboBoxCategory";
            this.rpc_comboBoxCategory.TextUpdate += new System.EventHandler(this.rpc_comboBoxCategory_TextUpdate);
            this.rpc_comboBoxCategory.TextChanged += new System.EventHandler(this.rpc_comboBoxCategory_TextChanged);
            this.rpc_comboBoxCategory.Enter += new System.EventHandler(this.rpc_textBoxCategory_Enter);
            this.rpc_comboBoxCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxCategory_KeyDown);
            this.rpc_comboBoxCategory.Leave += new System.EventHandler(this.rpc_textBoxCategory_Leave);
            // 
            // rpc_buttonClear
            // 
            resources.ApplyResources(this.rpc_buttonClear, "rpc_buttonClear");
            this.rpc_buttonClear.Name = "rpc_buttonClear";
            this.rpc_buttonClear.UseVisualStyleBackColor = true;
            this.rpc_buttonClear.Click += new System.EventHandler(this.rpc_buttonClear_Click);
            // 
            // rpc_labelCategory
            // 
            resources.ApplyResources(this.rpc_labelCategory, "rpc_labelCategory");
            this.rpc_labelCategory.Name = "rpc_labelCategory";
            // 
            // rpc_buttonSearch
            // 
            resources.ApplyResources(this.rpc_buttonSearch, "rpc_buttonSearch");
            this.rpc_buttonSearch.Name = "rpc_buttonSearch";
            this.rpc_buttonSearch.UseVisualStyleBackColor = true;
            this.rpc_buttonSearch.Click += new System.EventHandler(this.rpc_buttonSearch_Click);
            // 
            // rpc_labelName
            // 
            resources.ApplyResources(this.rpc_labelName, "rpc_labelName");
            this.rpc_labelName.Name = "rpc_labelName";
            // 
            // rpc_textBoxName
            // 
            resources.ApplyResources(this.rpc_textBoxName, "rpc_textBoxName");
            this.rpc_textBoxName.Name = "rpc_textBoxName";
            this.rpc_textBoxName.Enter += new System.EventHandler(this.rpc_textBoxName_Enter);
            this.rpc_textBoxName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxName_KeyDown);
            this.rpc_textBoxName.Leave += new System.EventHandler(this.rpc_textBoxName_Leave);
            // 
            // rpc_labelCardNo
            // 
            resources.ApplyResources(this.rpc_labelCardNo, "rpc_labelCardNo");
            this.rpc_labelCardNo.Name = "rpc_labelCardNo";
            // 
            // rpc_textBoxCardNo
            // 
            resources.ApplyResources(this.rpc_textBoxCardNo, "rpc_textBoxCardNo");
            this.rpc_textBoxCardNo.Name = "rpc_textBoxCardNo";
            this.rpc_textBoxCardNo.Enter += new System.EventHandler(this.rpc_textBoxCardNo_Enter);
            this.rpc_textBoxCardNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxCardNo_KeyDown);
            this.rpc_textBoxCardNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxCardNo_KeyPress);
            this.rpc_textBoxCardNo.Leave += new System.EventHandler(this.rpc_textBoxCardNo_Leave);
            // 
            // rpc_labelCompNo
            // 
            resources.ApplyResources(this.rpc_labelCompNo, "rpc_labelCompNo");
            this.rpc_labelCompNo.Name = "rpc_labelCompNo";
            // 
            // rpc_textBoxCompNo
            // 
            resources.ApplyResources(this.rpc_textBoxCompNo, "rpc_textBoxCompNo");
            this.rpc_textBoxCompNo.Name = "rpc_textBoxCompNo";
            this.rpc_textBoxCompNo.Enter += new System.EventHandler(this.rpc_textBoxCompNo_Enter);
            this.rpc_textBoxCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rpc_textBoxCompNo_KeyDown);
            this.rpc_textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rpc_textBoxCompNo_KeyPress);
            this.rpc_textBoxCompNo.Leave += new System.EventHandler(this.rpc_textBoxCompNo_Leave);
            // 
            // rpc_tableLayoutPanelGrid
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelGrid, "rpc_tableLayoutPanelGrid");
            this.rpc_tableLayoutPanelGrid.Controls.Add(this.rpc_panelGrid, 0, 0);
            this.rpc_tableLayoutPanelGrid.Name = "rpc_tableLayoutPanelGrid";
            // 
            // rpc_panelGrid
            // 
            resources.ApplyResources(this.rpc_panelGrid, "rpc_panelGrid");
            this.rpc_panelGrid.Name = "rpc_panelGrid";
            // 
            // rpc_tableLayoutPanelButtons
            // 
            resources.ApplyResources(this.rpc_tableLayoutPanelButtons, "rpc_tableLayoutPanelButtons");
            this.rpc_tableLayoutPanelButtons.Controls.Add(this.rpc_buttonCalculate, 2, 0);
            this.rpc_tableLayoutPanelButtons.Controls.Add(this.rpc_buttonAddCompetitors, 1, 0);
            this.rpc_tableLayoutPanelButtons.Controls.Add(this.rpc_buttonSave, 4, 0);
            this.rpc_tableLayoutPanelButtons.Controls.Add(this.rpc_buttonShowResults, 0, 0);
            this.rpc_tableLayoutPanelButtons.Controls.Add(this.rpc_flowLayoutPanelFunction, 3, 0);
            this.rpc_tableLayoutPanelButtons.Name = "rpc_tableLayoutPanelButtons";
            // 
            // rpc_buttonCalculate
            // 
            resources.ApplyResources(this.rpc_buttonCalculate, "rpc_buttonCalculate");
            this.rpc_buttonCalculate.Name = "rpc_buttonCalculate";
            this.rpc_buttonCalculate.UseVisualStyleBackColor = true;
            this.rpc_buttonCalculate.Click += new System.EventHandler(this.rpc_buttonCalculate_Click);
            // 
            // rpc_buttonAddCompetitors
            // 
            resources.ApplyResources(this.rpc_buttonAddCompetitors, "rpc_buttonAddCompetitors");
            this.rpc_buttonAddCompetitors.Name = "rpc_buttonAddCompetitors";
            this.rpc_buttonAddCompetitors.UseVisualStyleBackColor = true;
            this.rpc_buttonAddCompetitors.Click += new System.EventHandler(this.rpc_buttonAddCompetitors_Click);
            // 
            // rpc_buttonSave
            // 
            this.rpc_buttonSave.BackColor = System.Drawing.Color.Red;
            this.rpc_buttonSave.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.rpc_buttonSave.FlatAppearance.BorderSize = 3;
            this.rpc_buttonSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.rpc_buttonSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.rpc_buttonSave, "rpc_buttonSave");
            this.rpc_buttonSave.ForeColor = System.Drawing.Color.White;
            this.rpc_buttonSave.Name = "rpc_buttonSave";
            this.toolTip.SetToolTip(this.rpc_buttonSave, resources.GetString("rpc_buttonSave.ToolTip"));
            this.rpc_buttonSave.UseVisualStyleBackColor = false;
            this.rpc_buttonSave.Click += new System.EventHandler(this.rpc_buttonSave_Click);
            // 
            // rpc_buttonShowResults
            // 
            resources.ApplyResources(this.rpc_buttonShowResults, "rpc_buttonShowResults");
            this.rpc_buttonShowResults.Name = "rpc_buttonShowResults";
            this.rpc_buttonShowResults.UseVisualStyleBackColor = true;
            this.rpc_buttonShowResults.Click += new System.EventHandler(this.rpc_buttonShowResults_Click);
            // 
            // rpc_flowLayoutPanelFunction
            // 
            this.rpc_flowLayoutPanelFunction.Controls.Add(this.rpc_comboBoxFunction);
            this.rpc_flowLayoutPanelFunction.Controls.Add(this.rpc_buttonExecute);
            resources.ApplyResources(this.rpc_flowLayoutPanelFunction, "rpc_flowLayoutPanelFunction");
            this.rpc_flowLayoutPanelFunction.Name = "rpc_flowLayoutPanelFunction";
            // 
            // rpc_comboBoxFunction
            // 
            this.rpc_comboBoxFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rpc_comboBoxFunction.DropDownWidth = 400;
            this.rpc_comboBoxFunction.FormattingEnabled = true;
            resources.ApplyResources(this.rpc_comboBoxFunction, "rpc_comboBoxFunction");
            this.rpc_comboBoxFunction.Name = "rpc_comboBoxFunction";
            // 
            // rpc_buttonExecute
            // 
            resources.ApplyResources(this.rpc_buttonExecute, "rpc_buttonExecute");
            this.rpc_buttonExecute.Name = "rpc_buttonExecute";
            this.rpc_buttonExecute.UseVisualStyleBackColor = true;
            this.rpc_buttonExecute.Click += new System.EventHandler(this.rpc_buttonExecute_Click);
            // 
            // RepairControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rpc_tableLayoutPanelMain);
            this.Name = "RepairControl";
            this.rpc_tableLayoutPanelMain.ResumeLayout(false);
            this.rpc_groupBoxSearch.ResumeLayout(false);
            this.rpc_groupBoxSearch.PerformLayout();
            this.rpc_tableLayoutPanelGrid.ResumeLayout(false);
            this.rpc_tableLayoutPanelButtons.ResumeLayout(false);
            this.rpc_flowLayoutPanelFunction.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelMain;
        private System.Windows.Forms.GroupBox rpc_groupBoxSearch;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelGrid;
        private System.Windows.Forms.Panel rpc_panelGrid;
        private System.Windows.Forms.Label rpc_labelCompNo;
        private System.Windows.Forms.TextBox rpc_textBoxCompNo;
        private System.Windows.Forms.TextBox rpc_textBoxCardNo;
        private System.Windows.Forms.Label rpc_labelCardNo;
        private System.Windows.Forms.Label rpc_labelName;
        private System.Windows.Forms.TextBox rpc_textBoxName;
        private System.Windows.Forms.CheckedListBox rpc_checkedListBoxStatus;
        private System.Windows.Forms.Button rpc_buttonSearch;
        private System.Windows.Forms.Button rpc_buttonCalculate;
        private System.Windows.Forms.Button rpc_buttonShowResults;
        private System.Windows.Forms.Button rpc_buttonSave;
        private System.Windows.Forms.Label rpc_labelCategory;
        private System.Windows.Forms.Button rpc_buttonClear;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button rpc_buttonAddCompetitors;
        private System.Windows.Forms.ComboBox rpc_comboBoxCategory;
        private System.Windows.Forms.TableLayoutPanel rpc_tableLayoutPanelButtons;
        private System.Windows.Forms.FlowLayoutPanel rpc_flowLayoutPanelFunction;
        private System.Windows.Forms.ComboBox rpc_comboBoxFunction;
        private System.Windows.Forms.Button rpc_buttonExecute;
        private System.Windows.Forms.CheckBox rpc_checkBoxPenalty;
        private System.Windows.Forms.CheckBox rpc_checkBoxLoan;
        private System.Windows.Forms.Label rpc_labelClub;
        private System.Windows.Forms.TextBox rpc_textBoxClub;
        private System.Windows.Forms.Button rpc_buttonSearchFromAllDays;
        private System.Windows.Forms.CheckBox rpc_checkBoxNoPunchData;
    }
}
