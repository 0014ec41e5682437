/*
 * A dialog for planning start times one start at a time. The constructor fills the start combo box
 * from the current day's categories. It then builds a main planning grid and a runners grid, links
 * their horizontal scrolling and restores the auto-update setting. Choosing a start loads it into
 * the main grid and redraws both grids; a refresh redraws using the step from the numeric control.
 * Move, sort and count actions change the grid, and move and sort save the current start right
 * away. The loading flag holds back the size and checkbox handlers until the constructor ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Grids;
using SourceGrid;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Main form window for planning starttimes
    /// </summary>
    public class StarttimePlanningForm : System.Windows.Forms.Form
    {
        #region Windows Forms Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelBlue;
        private System.Windows.Forms.Label labelGreen;
        private System.Windows.Forms.Label labelRed;
        private System.Windows.Forms.ToolTip toolTipPlanning;
        private TextBox textBoxLastStarttime;
        private Label labelLastStarttime;
        private FlowLayoutPanel flowLayoutPanelTime;
        private Label labelSeconds;
        private NumericUpDown numericUpDownScale;
        private Label labelScale;
        private FlowLayoutPanel flowLayoutPanelStep;
        private ComboBox comboBoxStart;
        private Button buttonCount;
        private Button buttonDown;
        private Button buttonUp;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonRefresh;
        private Panel panelGrid;
        private Panel panelGridSametime;
        private GroupBox groupBoxRunnerCount;
        private Label labelBlack;
        private GroupBox groupBoxExplanations;
        private PictureBox pictureBoxHelp;
        private Button buttonExit;
        private TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Stays true until the last line of the constructor. While it is true, SizeChanged does
        /// not redraw grids that do not exist yet, and CheckedChanged does not write back the
        /// setting the constructor is restoring.
        /// </summary>
        private bool loading = true;
        private Button buttonRefreshRunnerGrid;
        private CheckBox checkBoxUpdateRunnersGridAutomatically;
        private Button buttonSort;
        private CheckBox checkBoxShowCourseNames;
        /// <summary>
        /// Main planning grid for the selected start; the runners grid is always drawn from this
        /// one.
        /// </summary>
        private StarttimePlanningGrid grid;
        private RunnersPlanningGrid runnersGrid;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose call, not from finalization.
            if (disposing)
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Initializes component such as label, textbox, buttons and so on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StarttimePlanningForm));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonExit = new System.Windows.Forms.Button();
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonSort = new System.Windows.Forms.Button();
            this.buttonCount = new System.Windows.Forms.Button();
            this.checkBoxShowCourseNames = new System.Windows.Forms.CheckBox();
            this.comboBoxStart = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanelStep = new System.Windows.Forms.FlowLayoutPanel();
            this.labelScale = new System.Windows.Forms.Label();
            this.numericUpDownScale = new System.Windows.Forms.NumericUpDown();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.flowLayoutPanelTime = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLastStarttime = new System.Windows.Forms.Label();
            this.textBoxLastStarttime = new System.Windows.Forms.TextBox();
            this.groupBoxRunnerCount = new System.Windows.Forms.GroupBox();
            this.buttonRefreshRunnerGrid = new System.Windows.Forms.Button();
            this.panelGridSametime = new System.Windows.Forms.Panel();
            this.checkBoxUpdateRunnersGridAutomatically = new System.Windows.Forms.CheckBox();
            this.groupBoxExplanations = new System.Windows.Forms.GroupBox();
            this.labelBlue = new System.Windows.Forms.Label();
            this.labelGreen = new System.Windows.Forms.Label();
            this.labelRed = new System.Windows.Forms.Label();
            this.labelBlack = new System.Windows.Forms.Label();
            this.toolTipPlanning = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.flowLayoutPanelStep.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScale)).BeginInit();
            this.flowLayoutPanelTime.SuspendLayout();
            this.groupBoxRunnerCount.SuspendLayout();
            this.groupBoxExplanations.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.buttonExit, 3, 3);
            this.tableLayoutPanel.Controls.Add(this.pictureBoxHelp, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.panelGrid, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonRefresh, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelButtons, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.comboBoxStart, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelStep, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelTime, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.groupBoxRunnerCount, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.groupBoxExplanations, 1, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.ButtonExitClick);
            // 
            // pictureBoxHelp
            // 
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Click += new System.EventHandler(this.PictureBoxHelpClick);
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.tableLayoutPanel.SetColumnSpan(this.panelGrid, 3);
            this.panelGrid.Name = "panelGrid";
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Controls.Add(this.buttonUp);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonDown);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonSort);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCount);
            this.flowLayoutPanelButtons.Controls.Add(this.checkBoxShowCourseNames);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.ButtonUpClick);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.ButtonDownClick);
            // 
            // buttonSort
            // 
            resources.ApplyResources(this.buttonSort, "buttonSort");
            this.buttonSort.Name = "buttonSort";
            this.buttonSort.UseVisualStyleBackColor = true;
            this.buttonSort.Click += new System.EventHandler(this.buttonSort_Click);
            // 
            // buttonCount
            // 
            resources.ApplyResources(this.buttonCount, "buttonCount");
            this.buttonCount.Name = "buttonCount";
            this.buttonCount.UseVisualStyleBackColor = true;
            this.buttonCount.Click += new System.EventHandler(this.ButtonCountClick);
            // 
            // checkBoxShowCourseNames
            // 
            resources.ApplyResources(this.checkBoxShowCourseNames, "checkBoxShowCourseNames");
            this.checkBoxShowCourseNames.MaximumSize = new System.Drawing.Size(25, 24);
            this.checkBoxShowCourseNames.MinimumSize = new System.Drawing.Size(25, 24);
            this.checkBoxShowCourseNames.Name = "checkBoxShowCourseNames";
            this.checkBoxShowCourseNames.UseVisualStyleBackColor = true;
            this.checkBoxShowCourseNames.CheckedChanged += new System.EventHandler(this.checkBoxShowCourseNames_CheckedChanged);
            // 
            // comboBoxStart
            // 
            resources.ApplyResources(this.comboBoxStart, "comboBoxStart");
            this.comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStart.FormattingEnabled = true;
            this.comboBoxStart.Name = "comboBoxStart";
            this.comboBoxStart.Sorted = true;
            this.comboBoxStart.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStartSelectedIndexChanged);
            // 
            // flowLayoutPanelStep
            // 
            resources.ApplyResources(this.flowLayoutPanelStep, "flowLayoutPanelStep");
            this.flowLayoutPanelStep.Controls.Add(this.labelScale);
            this.flowLayoutPanelStep.Controls.Add(this.numericUpDownScale);
            this.flowLayoutPanelStep.Controls.Add(this.labelSeconds);
            this.flowLayoutPanelStep.Name = "flowLayoutPanelStep";
            // 
            // labelScale
            // 
            resources.ApplyResources(this.labelScale, "labelScale");
            this.labelScale.Name = "labelScale";
            // 
            // numericUpDownScale
            // 
            this.numericUpDownScale.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            resources.ApplyResources(this.numericUpDownScale, "numericUpDownScale");
            this.numericUpDownScale.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.numericUpDownScale.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownScale.Name = "numericUpDownScale";
            this.numericUpDownScale.ReadOnly = true;
            this.numericUpDownScale.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownScale.ValueChanged += new System.EventHandler(this.NumericUpDownScaleValueChanged);
            // 
            // labelSeconds
            // 
            resources.ApplyResources(this.labelSeconds, "labelSeconds");
            this.labelSeconds.Name = "labelSeconds";
            // 
            // flowLayoutPanelTime
            // 
            resources.ApplyResources(this.flowLayoutPanelTime, "flowLayoutPanelTime");
            this.flowLayoutPanelTime.Controls.Add(this.labelLastStarttime);
            this.flowLayoutPanelTime.Controls.Add(this.textBoxLastStarttime);
            this.flowLayoutPanelTime.Name = "flowLayoutPanelTime";
            // 
            // labelLastStarttime
            // 
            resources.ApplyResources(this.labelLastStarttime, "labelLastStarttime");
            this.labelLastStarttime.Name = "labelLastStarttime";
            // 
            // textBoxLastStarttime
            // 
            resources.ApplyResources(this.textBoxLastStarttime, "textBoxLastStarttime");
            this.textBoxLastStarttime.Name = "textBoxLastStarttime";
            this.textBoxLastStarttime.ReadOnly = true;
            // 
            // groupBoxRunnerCount
            // 
            this.tableLayoutPanel.SetColumnSpan(this.groupBoxRunnerCount, 2);
            this.groupBoxRunnerCount.Controls.Add(this.buttonRefreshRunnerGrid);
            this.groupBoxRunnerCount.Controls.Add(this.panelGridSametime);
            this.groupBoxRunnerCount.Controls.Add(this.checkBoxUpdateRunnersGridAutomatically);
            resources.ApplyResources(this.groupBoxRunnerCount, "groupBoxRunnerCount");
            this.groupBoxRunnerCount.Name = "groupBoxRunnerCount";
            this.groupBoxRunnerCount.TabStop = false;
            // 
            // buttonRefreshRunnerGrid
            // 
            resources.ApplyResources(this.buttonRefreshRunnerGrid, "buttonRefreshRunnerGrid");
            this.buttonRefreshRunnerGrid.Name = "buttonRefreshRunnerGrid";
            this.buttonRefreshRunnerGrid.UseVisualStyleBackColor = true;
            this.buttonRefreshRunnerGrid.Click += new System.EventHandler(this.buttonRefreshRunnerGrid_Click);
            // 
            // panelGridSametime
            // 
            resources.ApplyResources(this.panelGridSametime, "panelGridSametime");
            this.panelGridSametime.Name = "panelGridSametime";
            // 
            // checkBoxUpdateRunnersGridAutomatically
            // 
            resources.ApplyResources(this.checkBoxUpdateRunnersGridAutomatically, "checkBoxUpdateRunnersGridAutomatically");
            this.checkBoxUpdateRunnersGridAutomatically.MaximumSize = new System.Drawing.Size(0, 17);
            this.checkBoxUpdateRunnersGridAutomatically.Name = "checkBoxUpdateRunnersGridAutomatically";
            this.checkBoxUpdateRunnersGridAutomatically.UseVisualStyleBackColor = true;
            this.checkBoxUpdateRunnersGridAutomatically.CheckedChanged += new System.EventHandler(this.checkBoxUpdateRunnersGridAutomatically_CheckedChanged);
            // 
            // groupBoxExplanations
            // 
            this.groupBoxExplanations.Controls.Add(this.labelBlue);
            this.groupBoxExplanations.Controls.Add(this.labelGreen);
            this.groupBoxExplanations.Controls.Add(this.labelRed);
            this.groupBoxExplanations.Controls.Add(this.labelBlack);
            resources.ApplyResources(this.groupBoxExplanations, "groupBoxExplanations");
            this.groupBoxExplanations.Name = "groupBoxExplanations";
            this.groupBoxExplanations.TabStop = false;
            // 
            // labelBlue
            // 
            resources.ApplyResources(this.labelBlue, "labelBlue");
            this.labelBlue.ForeColor = System.Drawing.Color.Blue;
            this.labelBlue.Name = "labelBlue";
            // 
            // labelGreen
            // 
            resources.ApplyResources(this.labelGreen, "labelGreen");
            this.labelGreen.ForeColor = System.Drawing.Color.Gold;
            this.labelGreen.Name = "labelGreen";
            // 
            // labelRed
            // 
            resources.ApplyResources(this.labelRed, "labelRed");
            this.labelRed.ForeColor = System.Drawing.Color.Red;
            this.labelRed.Name = "labelRed";
            // 
            // labelBlack
            // 
            resources.ApplyResources(this.labelBlack, "labelBlack");
            this.labelBlack.Name = "labelBlack";
            // 
            // StarttimePlanningForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "StarttimePlanningForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeChanged += new System.EventHandler(this.StarttimePlanningForm_SizeChanged);
            this.Shown += new System.EventHandler(this.StarttimePlanningFormShown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.StarttimePlanningFormKeyUp);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.flowLayoutPanelStep.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScale)).EndInit();
            this.flowLayoutPanelTime.ResumeLayout(false);
            this.flowLayoutPanelTime.PerformLayout();
            this.groupBoxRunnerCount.ResumeLayout(false);
            this.groupBoxRunnerCount.PerformLayout();
            this.groupBoxExplanations.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private CompetitionDatabase db;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// Set when the current day has no categories; construction then stops before either grid
        /// is created, so callers should read ConstructionFailed before showing the form.
        /// </summary>
        private bool constructionFailed;

        /// <summary>
        /// Default constructor which initializes the form window.
        /// </summary>
        public StarttimePlanningForm(CompetitionDatabase database, LanguageHandler langHandler, string languageCode)
        {
            InitializeComponent();
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            db = database;

            // A null result ends construction here, so grid, runnersGrid and the combo selection
            // stay unset.
            Category[] cats = db.GetCategoriesOfCurrentDay();
            if (cats == null)
            {
                constructionFailed = true;
                return;
            }

            //  fill in starts
            LoadStarts(false);
            // get it as an array of StartData
            var startsArray = new StartData[comboBoxStart.Items.Count];
            // LoadStarts(false) fills the combo without selecting, because selecting fires
            // SelectedIndexChanged, which needs grid. The items are copied in the combo's order,
            // which is sorted because Sorted is true.
            for (int i = 0; i < comboBoxStart.Items.Count; i++)
            {
                startsArray[i] = (StartData)comboBoxStart.Items[i];
            }

            grid = new StarttimePlanningGrid(panelGrid, this, database, startsArray);
            runnersGrid = new RunnersPlanningGrid(panelGridSametime, groupBoxRunnerCount);

            // Now that both grids exist, selecting the first start fires
            // ComboBoxStartSelectedIndexChanged, which loads and draws it.
            comboBoxStart.SelectedIndex = 0;

            // Each grid copies the other's horizontal offset and keeps its own vertical one, so
            // columns stay aligned while each scrolls vertically on its own.
            grid.HScrollPositionChanged += (s1, eScr) =>
            {
                runnersGrid.CustomScrollPosition = new Point(grid.CustomScrollPosition.X, runnersGrid.CustomScrollPosition.Y);
            };
            runnersGrid.HScrollPositionChanged += (s1, eScr) =>
            {
                grid.CustomScrollPosition = new Point(runnersGrid.CustomScrollPosition.X, grid.CustomScrollPosition.Y);
            };


            SettingsHandler.Settings sett = new SettingsHandler.Settings();
            SettingsHandler.Section sect = sett.GetSection("starttime_planning");
            // Only the exact value "1" checks the box; a missing entry defaults to "0". Because
            // loading is still true, the CheckedChanged handler does not save this back.
            var autoUpdate = sect.GetEntryValue("autoupdate", "0");
            if (autoUpdate == "1")
            {
                this.checkBoxUpdateRunnersGridAutomatically.Checked = true;
            }

            loading = false;
        }

        private void LoadGrid()
        {
            // Needs a selected StartData. The runners grid is cleared before the new start loads
            // so it never shows the previous start's data.
            StartData start = (StartData)comboBoxStart.SelectedItem;
            runnersGrid.Clear();
            grid.Load(start.Start);
            grid.SetFocus();
        }

        /// <summary>
        /// Fills the combobox with the starts used by the
        /// categories of the current day
        /// </summary>
        private void LoadStarts(bool setSelectedIndex)
        {
            Category[] cats = db.GetCategoriesOfCurrentDay();
            if (cats == null)
            {
                // With no categories, the combo keeps its existing items and selection.
                return;
            }

            // Every subcategory adds its start, so several subcategories can share one start
            // number. Items.Contains compares by Equals, which skips such repeats.
            comboBoxStart.Items.Clear();
            foreach (Category cat in cats)
            {
                for (int i = 0; i < cat.SubCategories.Count; i++)
                {
                    SubCategory subCat = cat.SubCategories.Values[i];
                    StartData data = new StartData(subCat.StartNumber, GetString("START.Text"));
                    if (!comboBoxStart.Items.Contains(data))
                    {
                        comboBoxStart.Items.Add(data);
                    }
                }
            }

            if (setSelectedIndex)
            {
                // After Items.Clear the index is -1, so setting 0 always raises
                // SelectedIndexChanged and reloads the grid for the first start.
                comboBoxStart.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Updates the combobox by refeshing it
        /// Typically called from the StarttimesForm when runners 
        /// have been registered in a new category.
        /// </summary>
        public void RefreshStarts()
        {
            // Rebuilds the start list and selects the first start, which reloads and redraws the
            // grid.
            LoadStarts(true);
        }

        /// <summary>
        /// Returns the specified name and if not is found 
        /// returns the default name
        /// </summary>
        public string GetString(string name)
        {
            // Looks the name up in the "Stringtable" section for the language code the form was
            // built with.
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        private void MoveUp()
        {
            // Focus goes to the grid before the move, and the move is saved straight away, so each
            // click is kept.
            grid.SetFocus();
            grid.Up();
            // We also need to save the current start as moving up is a change
            grid.SaveCurrentStart();
        }

        private void MoveDown()
        {
            grid.SetFocus();
            grid.Down();
            // We also need to save the current start as moving down is a change
            grid.SaveCurrentStart();
        }

        /// <summary>
        /// Updates the grids and und counts all the starttimes
        /// </summary>
        public void DoRefresh() => DoRefresh(false);
        /// <summary>
        /// Updates the grids and und counts all the starttimes
        /// with the posibility to clear the runners grid.
        /// </summary>
        /// <param name="clearRunnersGrid"></param>
        public void DoRefresh(bool clearRunnersGrid)
        {
            // The numeric control gives the step in seconds within 5 to 360, so Convert.ToInt16
            // cannot overflow; for example, 60 gives a step of 00:01:00. grid.Draw returns the
            // last start time. A zero result leaves the text box with its previous text.
            Cursor = Cursors.WaitCursor;
            TimeSpan step = new TimeSpan(0, 0, 0, Convert.ToInt16(numericUpDownScale.Value));
            TimeSpan last = grid.Draw(step);
            if (last.Ticks > 0)
            {
                textBoxLastStarttime.Text = last.ToString();
            }

            // Passing true empties the runners grid instead of redrawing it from the main grid.
            if (clearRunnersGrid)
            {
                runnersGrid.ClearGrid();
            }
            else
            {
                runnersGrid.Draw(grid);
            }
            grid.SetFocus();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Tells the sameTimePlanningForm if the user wants the planning form
        /// to clear its content or not.
        /// </summary>
        /// <returns>True if the user pressed accepted.</returns>
        public bool ReloadRequested()
        {
            // Something has changed, ask about changing
            if (Utilities.MessageBox(GetString("GRID_HAS_TO_BE_UPDATED.Text"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                return false;
            // On OK the runners grid is cleared and true is returned; on Cancel nothing changes
            // and false is returned.
            runnersGrid.Clear();
            return true;
        }

        #region Events
        private void ButtonRefreshClick(object sender, EventArgs e)
        {
            DoRefresh();
        }

        private void buttonRefreshRunnerGrid_Click(object sender, EventArgs e)
        {
            // Force runner grid update
            runnersGrid.Draw(grid);
        }

        /// <summary>
        /// We have selected a new start
        /// </summary>
        private void ComboBoxStartSelectedIndexChanged(object sender, EventArgs e)
        {
            // Load then redraw, so the new start is drawn with the current step.
            this.Cursor = Cursors.WaitCursor;
            LoadGrid();
            DoRefresh();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// We have changed the step increment, 
        /// we do not want to be able to use the arrows anymore
        /// as they will not produce starttimes that is 
        /// consistent with the step scale chosen
        /// </summary>
        private void NumericUpDownScaleValueChanged(object sender, EventArgs e)
        {
            // Changing the step disables the grid's arrows, because moves made with the old step
            // would not match the new scale.
            grid.DisableArrows();
        }

        private void ButtonUpClick(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void ButtonDownClick(object sender, EventArgs e)
        {
            MoveDown();
        }
        #endregion

        /// <summary>
        /// Used by Ctrl+F5; it ignores the auto-update checkbox.
        /// </summary>
        private void ForceRunnersGridUpdate()
        {
            // Forced update
            runnersGrid.Draw(grid);
            grid.SetFocus();
        }

        /// <summary>
        /// Do an update of the runners grid.
        /// </summary>
        public void UpdateRunnersGrid()
        {
            // When unchecked, the runners grid is cleared instead of being left stale after a
            // change in the main grid.
            if (checkBoxUpdateRunnersGridAutomatically.Checked)
            {
                // Automatic update
                runnersGrid.Draw(grid);
            }
            else
            {
                runnersGrid.ClearGrid();
            }
            grid.SetFocus();
        }

        /// <summary>
        /// We change the textinformation about the 
        /// last starttime available on the grid by the user.
        /// </summary>
        public void UpdateLastStarttime(TimeSpan time)
        {
            // Zero or positive times are shown, including 00:00:00, and negative times blank the
            // box. DoRefresh, by contrast, skips a zero result.
            if (time.Ticks > -1)
            {
                textBoxLastStarttime.Text = time.ToString();
            }
            else
            {
                textBoxLastStarttime.Text = "";
            }
        }

        private void ButtonCountClick(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The first subcategory's lowest competitor start number seeds the settings
                // dialog; with no subcategory nothing is counted.
                SubCategory subCat = grid.GetFirstSubCategory();
                if (subCat == null)
                {
                    return;
                }

                StarttimeCalculationSettingsForm starttimeForm = new StarttimeCalculationSettingsForm(subCat.MinCompetitorStartNumber, langHandler, languageCode);
                langHandler.ChangeLanguage(starttimeForm, languageCode); 
                // Normal cursor while the modal dialog is open, and wait cursor again only if the
                // user accepts.
                this.Cursor = Cursors.Default;
                if (starttimeForm.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Counts start times with the dialog's empty-slot, first-number and interval
                    // options, then clears the runners grid, which no longer matches.
                    grid.CountStartTimes(starttimeForm.EmptyTimes, starttimeForm.FirstCompNo, starttimeForm.UseFirstCategoryInterval);
                    runnersGrid.Clear();                    
                }
            }
            catch (Exception er)
            {
                Cursor = Cursors.Default;
                // Reports the error under code 92, then tries to reload the current start; if that
                // fails too, the error is traced and the form closes.
                ErrorHandler.ReportError(92, er);
                try
                {
                    LoadGrid();
                }
                catch (Exception err)
                {
                    ErrorHandler.Trace(err);
                    this.Close();
                }
            }
            Cursor = Cursors.Default;
        }

        private void ButtonExitClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PictureBoxHelpClick(object sender, EventArgs e)
        {
            // Opens the start-time management topic in the help file for the form's language.
            Help.ShowHelp(this, Utilities.HelpPath(this.languageCode),
                          @"source/prerace_client/tools/Managing_starttimes.htm");
        }

        private void StarttimePlanningFormShown(object sender, EventArgs e)
        {
            // Selects the first row and redraws, then matches the runners grid's scroll bar to the
            // drawn main grid; this order lets the scroll bar use the drawn sizes.
            grid.SelectFirst();
            DoRefresh();
            runnersGrid.UpdateScrollBar(grid);
        }

        private void StarttimePlanningFormKeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see F5 even when a child control has focus. Control alone
            // with F5 redraws only the runners grid. Any other modifier mix, such as Ctrl+Shift,
            // does a full refresh.
            if (e.KeyCode == Keys.F5)
            {
                if (ModifierKeys == Keys.Control)
                {
                    ForceRunnersGridUpdate();
                }
                else
                {
                    DoRefresh();
                }
                e.Handled = true;
            }
        }

        private void StarttimePlanningForm_SizeChanged(object sender, EventArgs e)
        {
            // Resizes that happen while the form is being built are ignored, since the grids may
            // not exist yet.
            if (loading)
            {
                return;
            }
            DoRefresh();
            runnersGrid.UpdateScrollBar(grid);
        }

        private void checkBoxUpdateRunnersGridAutomatically_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
            {
                return;
            }
            // Saves the checkbox as "1" or "0" under the same section and key the constructor
            // reads.
            SettingsHandler.Settings sett = new SettingsHandler.Settings();
            SettingsHandler.Section sect = sett.GetSection("starttime_planning");
            if (checkBoxUpdateRunnersGridAutomatically.Checked)
            {
                sect.SetEntryValue("autoupdate", "1");
            }
            else
            {
                sect.SetEntryValue("autoupdate", "0");
            }
        }

        private void buttonSort_Click(object sender, EventArgs e)
        {
            // Sorting changes the start, so it is saved right away, just like a move.
            this.grid.Sort();
            this.grid.SaveCurrentStart();
        }

        private void checkBoxShowCourseNames_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the checkbox state to the grid, which decides how course names are shown.
            this.grid.ShowCourseNames(checkBoxShowCourseNames.Checked);
        }

        /// <summary>
        /// True when the constructor stopped early because the current day has no categories.
        /// </summary>
        public bool ConstructionFailed => constructionFailed;
    }
}
