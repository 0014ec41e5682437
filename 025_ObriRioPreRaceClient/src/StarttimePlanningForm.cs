/*
 * Fills a combo box with one entry per distinct start number from the current day's categories,
 * and passes the panels and that start list to a StarttimePlanningGrid and a RunnersPlanningGrid.
 * Selecting a start loads the planning grid and redraws it at the scale in seconds taken from the
 * numeric box. The runners grid is then redrawn from the planning grid on demand, or automatically
 * when the checkbox is set. Paired handlers keep the two grids' horizontal scrolling in step.
 * StartData compares starts by number, which the combo box uses to drop duplicates.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Grids;
using System.Drawing;
using ObriRio.SettingsHandler;

namespace ObriRio.PreRaceClient
{
	public class StarttimePlanningForm : System.Windows.Forms.Form
	{
		#region Fields
		private ObriRio.PreRaceClient.Grids.StarttimePlanningGrid grid;
		private ObriRio.PreRaceClient.Grids.RunnersPlanningGrid runnersGrid;
		private CompetitionDatabase db;
		private LanguageHandler langHandler;
		private string languageCode;
		private bool constructionFailed;
		#endregion
		#region Properties
		/// <summary>
		/// True only when the current day has no categories. The constructor then returns before
		/// filling the combo box or creating either grid.
		/// </summary>
		public bool ConstructionFailed
		{
			get
			{
				return constructionFailed;
			}
		}
		#endregion
		#region Constructor
		public StarttimePlanningForm(CompetitionDatabase database, LanguageHandler langHandler, string languageCode)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			
			db = database;
			if (db.GetCategoriesOfCurrentDay() == null)
			{
				constructionFailed = true;
				return;
			}
			
			// Fills the list without selecting an entry, because selecting fires
			// ComboBoxStartSelectedIndexChanged, which needs the grids that are created below.
			LoadStarts(false);
			// The combo box is Sorted, so this array follows the alphabetical order of the display
			// texts, not numeric order.
			StartData[] starts = new StartData[comboBoxStart.Items.Count];
			for (int i = 0; i < comboBoxStart.Items.Count; i++)
			{
				starts[i] = (StartData)comboBoxStart.Items[i];
			}
			
			grid = new ObriRio.PreRaceClient.Grids.StarttimePlanningGrid(panelGrid, this, database, starts);
			
			runnersGrid = new RunnersPlanningGrid(panelGridSametime, groupBoxRunnerCount);
			// Both grids exist now, so selecting the first start safely triggers LoadGrid and
			// DoRefresh. The list must hold at least one entry, or setting index 0 throws.
			comboBoxStart.SelectedIndex = 0;
			
			// Synchronize the runner grid and the main grid.
			grid.HScrollPositionChanged += new SourceGrid.ScrollPositionChangedEventHandler( (object s1, SourceGrid.ScrollPositionChangedEventArgs eScr) => { runnersGrid.CustomScrollPosition = new Point(grid.CustomScrollPosition.X, runnersGrid.CustomScrollPosition.Y); });
			// Each handler copies only the X offset and keeps the other grid's own vertical
			// position.
			runnersGrid.HScrollPositionChanged += new SourceGrid.ScrollPositionChangedEventHandler( (object s1, SourceGrid.ScrollPositionChangedEventArgs eScr) => { grid.CustomScrollPosition = new Point(runnersGrid.CustomScrollPosition.X, grid.CustomScrollPosition.Y); });
			
			// Set the checkbox to check or unchecked based on the value stored in the XML file.
			if (new Settings().GetSection("starttime_planning").GetEntryValue("autoupdate", "0") == "1")
			{
				// Setting Checked fires CheckedChanged, but loading is still true, so the value
				// read here is not written back.
				checkBoxUpdateRunnersGridAutomatically.Checked = true;
			}
			
			// Cleared only at the end. If construction failed, loading stays true and the resize
			// and checkbox handlers keep doing nothing.
			loading = false;
		}

		/// <summary>
		/// Used to avoid actions when loading the GUI, i.e. event handlers connected to actions that should not happen when loading GUI.
		/// </summary>
		private bool loading = true;
		#endregion

		#region Methods
		/// <summary>
		/// Empties the runners grid before loading the selected start's number into the planning
		/// grid.
		/// </summary>
		private void LoadGrid()
		{
			StartData sd = (StartData)comboBoxStart.SelectedItem;
			runnersGrid.Clear();

			grid.Load(sd.Start);
			grid.SetFocus();
		}
		
		/// <summary>
		/// Contains uses StartData.Equals, which compares numbers only. Two subcategories with
		/// start 1 therefore give one entry. If there are no categories, the existing list is left
		/// as it is.
		/// </summary>
		private void LoadStarts(bool setSelectedIndex)
		{
			Category[] categories = db.GetCategoriesOfCurrentDay();
			
			if (categories == null )
			{
				return;
			}
			
			comboBoxStart.Items.Clear();
			
			foreach (Category category in categories)
			{
				for (int j = 0; j < category.SubCategories.Count; j++)
				{
					// The localized text is a format string that ToString fills with the start
					// number.
					StartData startdata = new StartData(category.SubCategories.Values[j].StartNumber, GetString("START.Text"));
					if (!(comboBoxStart.Items.Contains(startdata)))
					{
						comboBoxStart.Items.Add(startdata);
					}
				}
			}
			if (setSelectedIndex)
			{
				comboBoxStart.SelectedIndex = 0;
			}
		}
		
		public void RefreshStarts()
		{
			LoadStarts(true);
		}
		
		public string GetString(string name)
		{
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}
		
		/// <summary>
		/// Each move is saved at once, so the new order is stored without a separate save step.
		/// </summary>
		private void MoveUp()
		{
			//Move:
			grid.SetFocus();
			grid.Up();
			grid.SaveCurrentStart();
		}
		
		private void MoveDown()
		{
			//Move:
			grid.SetFocus();
			grid.Down();
			grid.SaveCurrentStart();
		}

		public void DoRefresh()
		{
			DoRefresh(false);
		}

		/// <summary>
		/// Reads the scale, redraws the planning grid and shows the last start time it returns. It
		/// then either empties or redraws the runners grid, depending on the flag.
		/// </summary>
		public void DoRefresh(bool clearRunnersGrid)
		{
			this.Cursor = Cursors.WaitCursor;
			
			// Read out active scale:
			TimeSpan scale = new TimeSpan(0, 0, 0, Convert.ToInt16(numericUpDownScale.Value), 0);
			// Refresh first column of the planning grid:
			TimeSpan lastTime = grid.Draw(scale);
			// Update the textbox:
			if (lastTime.Ticks > 0)
			{
				// A zero or negative result leaves the previous text in place.
				textBoxLastStarttime.Text = lastTime.ToString();
			}

			if(clearRunnersGrid)
				runnersGrid.ClearGrid();
			else
				runnersGrid.Draw(grid);
			
			grid.SetFocus();
			
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Cancel returns false and leaves the runners grid untouched. OK clears the runners grid
		/// and returns true.
		/// </summary>
		public bool ReloadRequested()
		{
			if (Utilities.MessageBox(GetString("GRID_HAS_TO_BE_UPDATED.Text"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
				return false;

			runnersGrid.Clear();
			return true;
		}
		#endregion

		#region Event handlers
		#region Form events
		private void ButtonRefreshClick(object sender, System.EventArgs e)
		{
			DoRefresh();
		}

		void buttonRefreshRunnerGrid_Click(object sender, EventArgs e)
		{
			runnersGrid.Draw(grid);
		}

		void ComboBoxStartSelectedIndexChanged(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			
			LoadGrid();
			DoRefresh();
			
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// The new scale is applied only at the next DoRefresh, through the refresh button or F5.
		/// </summary>
		void NumericUpDownScaleValueChanged(object sender, System.EventArgs e)
		{
			grid.DisableArrows();
		}

		void ButtonUpClick(object sender, System.EventArgs e)
		{
			MoveUp();
		}

		void ButtonDownClick(object sender, System.EventArgs e)
		{
			MoveDown();
		}
		
		/// <summary>
		/// Redraws regardless of the auto-update checkbox.
		/// </summary>
		private void ForceRunnersGridUpdate()
		{
			runnersGrid.Draw(grid);
			grid.SetFocus();
		}
		
		/// <summary>
		/// With auto-update off, the runners grid is emptied rather than left showing counts from
		/// the previous order.
		/// </summary>
		public void UpdateRunnersGrid()
		{
			if(checkBoxUpdateRunnersGridAutomatically.Checked)
				runnersGrid.Draw(grid);
			else
				runnersGrid.ClearGrid();
			
			grid.SetFocus();
		}
		
		public void UpdateLastStarttime(TimeSpan time)
		{
			// Zero ticks still shows "00:00:00" here, while DoRefresh skips zero. Only negative
			// values blank the box.
			if(time.Ticks > -1)
				textBoxLastStarttime.Text = time.ToString();
			else
				textBoxLastStarttime.Text = "";
		}

		/// <summary>
		/// Offers the first subcategory's lowest competitor start number as the default, lets the
		/// user confirm the settings, and then computes the times. If anything throws, error 92 is
		/// reported and the grid is reloaded. If the reload also fails, the error is traced and the
		/// form closes.
		/// </summary>
		void ButtonCountClick(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			
			try
			{
				SubCategory subCategory = grid.GetFirstSubCategory();
				
				if (subCategory == null)
				{
					return;
				}
				int firstCompNo = subCategory.MinCompetitorStartNumber;
				StarttimeCalculationSettingsForm tc = new StarttimeCalculationSettingsForm(firstCompNo, langHandler, languageCode);
				
				// Translates the dialog before it is shown.
				langHandler.ChangeLanguage(tc, languageCode);
				
				// Restores the normal cursor while the modal dialog is open.
				Cursor = Cursors.Default;
				if (tc.ShowDialog() == DialogResult.OK)
				{
					Cursor = Cursors.WaitCursor;
					grid.CountStartTimes(tc.EmptyTimes, tc.FirstCompNo, tc.UseFirstCategoryInterval);
					
					// The computed times make the old runner counts outdated.
					runnersGrid.Clear();
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				ErrorHandler.ReportError(92, ex);
				try
				{
					LoadGrid();
				}
				catch(Exception ex_2)
				{
					ErrorHandler.Trace(ex_2);
					this.Close();
				}
			}
			Cursor = Cursors.Default;
		}

		private void ButtonExitClick(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion

		#region Misc event handlers
		private void PictureBoxHelpClick(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Utilities.HelpPath(languageCode), @"source/prerace_client/tools/Managing_starttimes.htm");
		}

		/// <summary>
		/// Runs once the form is visible. It selects the first row, draws at the current scale and
		/// then aligns the runners grid's scroll bar with the planning grid.
		/// </summary>
		void StarttimePlanningFormShown(object sender, EventArgs e)
		{
			grid.SelectFirst();
			DoRefresh();
			runnersGrid.UpdateScrollBar(grid);
		}
		
		// Force update of runner grid on CTRL + F5
		void StarttimePlanningFormKeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees F5 even when a grid has focus. ModifierKeys must
			// be Control alone, so Ctrl+Shift+F5 does a normal refresh.
			if (e.KeyCode == Keys.F5)
			{
				if(ModifierKeys == Keys.Control)
					ForceRunnersGridUpdate();
				else
					DoRefresh();

				// Marks the key as handled so the focused control does not act on it as well.
				e.Handled = true;
			}
		}
		
		/// <summary>
		/// Size changes can fire while the form is still being built, before the grid exists. The
		/// loading flag skips those.
		/// </summary>
		void StarttimePlanningForm_SizeChanged(object sender, EventArgs e)
		{
			if (loading)
				return;

			DoRefresh();
			runnersGrid.UpdateScrollBar(grid);
		}
		
		// We need to remember the state of the checkbox in the settings file.
		void checkBoxUpdateRunnersGridAutomatically_CheckedChanged(object sender, EventArgs e)
		{
			if (loading)
				return;

			// Writes "1" or "0", the values the constructor compares against, where "0" is the
			// default.
			Section settings = new Settings().GetSection("starttime_planning");
			
			if(checkBoxUpdateRunnersGridAutomatically.Checked)
			{
				settings.SetEntryValue("autoupdate", "1");
			}
			else
			{
				settings.SetEntryValue("autoupdate", "0");
			}
		}
		
		/// <summary>
		/// The sorted order is saved straight away, as with the up and down moves.
		/// </summary>
		void buttonSort_Click(object sender, EventArgs e)
		{
			grid.Sort();
			grid.SaveCurrentStart();
		}
		
		void checkBoxShowCourseNames_CheckedChanged(object sender, EventArgs e)
		{
			grid.ShowCourseNames(checkBoxShowCourseNames.Checked);
		}
		#endregion
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelBlue;
		private System.Windows.Forms.Label labelGreen;
		private System.Windows.Forms.Label labelRed;
		private System.Windows.Forms.ToolTip toolTipPlanning;
		private System.Windows.Forms.TextBox textBoxLastStarttime;
		private System.Windows.Forms.Label labelLastStarttime;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTime;
		private System.Windows.Forms.Label labelSeconds;
		private System.Windows.Forms.NumericUpDown numericUpDownScale;
		private System.Windows.Forms.Label labelScale;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelStep;
		private System.Windows.Forms.ComboBox comboBoxStart;
		private System.Windows.Forms.Button buttonCount;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.Panel panelGrid;
		private System.Windows.Forms.Panel panelGridSametime;
		private System.Windows.Forms.GroupBox groupBoxRunnerCount;
		private System.Windows.Forms.Label labelBlack;
		private System.Windows.Forms.GroupBox groupBoxExplanations;
		private System.Windows.Forms.PictureBox pictureBoxHelp;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.Button buttonRefreshRunnerGrid;
		private System.Windows.Forms.CheckBox checkBoxUpdateRunnersGridAutomatically;
		private System.Windows.Forms.Button buttonSort;
		private System.Windows.Forms.CheckBox checkBoxShowCourseNames;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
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
	}

	#region Class StartData
	/// <summary>
	/// Holds a start number and its display text.
	/// </summary>
	public class StartData
	{
		/// <summary>
		/// The number used for equality and inserted into the display text.
		/// </summary>
		private int start;
		/// <summary>
		/// A composite format string whose {0} receives the start number.
		/// </summary>
		private string startName;
		#region Properties
		public int Start {
			get {return start; }
		}
		#endregion
		#region Constructor
		public StartData(int start, string startName)
		{
			this.start = start;
			this.startName = startName;
		}
		#endregion
		#region Equals and == operator
		/// <summary>
		/// For example, the format "Start {0}" with 3 gives "Start 3". A format without {0} leaves
		/// the number out of the text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(startName, start);
		}

		/// <summary>
		/// Only the start number counts, and the display text is ignored. DBNull is never equal.
		/// </summary>
		public override bool Equals(object o)
		{
			if (DBNull.Value.Equals(o))
			{
				return false;
			}

			if (start == ((StartData)o).start)
			{
				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Equal starts built with the same format text hash alike, as in LoadStarts, where
			// every entry uses one text.
			return this.ToString().GetHashCode();              
		}

		/// <summary>
		/// Two nulls are equal, and one null is unequal. Otherwise the numbers are compared, as in
		/// Equals.
		/// </summary>
		public static bool operator == (StartData start1, StartData start2)
		{
			if (((object)start1 == null) && ((object)start2 != null))
			{
				return false;
			}

			if (((object)start1 != null) && ((object)start2 == null))
			{
				return false;
			}

			if (((object)start1 == null) && ((object)start2 == null))
			{
				return true;
			}

			if (object.Equals(start1.start, start2.start))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirrors operator ==: a single null is unequal, two nulls are equal, otherwise the
		/// numbers decide.
		/// </summary>
		public static bool operator != (StartData start1, StartData start2)
		{
			if (((object)start1 == null) && ((object)start2 != null))
			{
				return true;
			}

			if (((object)start1 != null) && ((object)start2 == null))
			{
				return true;
			}

			if (((object)start1 == null) && ((object)start2 == null))
			{
				return false;
			}

			if (start1.start != start2.start)
			{
				return true;
			}

			return false;
		}
		#endregion
	}
	#endregion
}
