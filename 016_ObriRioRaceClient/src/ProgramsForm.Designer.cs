using System;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;

namespace ObriRio.RaceClient
{
	
	 public class ProgramsForm : System.Windows.Forms.Form
	{
		#region Windows Forms Designer generated code

		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObriRio.RaceClient.ProgramsForm));
			this.checkBoxCardReader = new System.Windows.Forms.CheckBox();
			this.checkBoxRepair = new System.Windows.Forms.CheckBox();
			this.checkBoxResults = new System.Windows.Forms.CheckBox();
			this.checkBoxAnnouncer = new System.Windows.Forms.CheckBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxSplitTimes = new System.Windows.Forms.CheckBox();
			this.checkBoxPunchCodesChecker = new System.Windows.Forms.CheckBox();
			this.checkBoxOnline = new System.Windows.Forms.CheckBox();
			this.textBoxFinishExplanation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxRepairExplanation = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxResultsExplanation = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxAnnouncerExplanation = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxSplittimesExplanation = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxPunchesExplanation = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxOnlineExplanation = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxResultsBoardExplanation = new System.Windows.Forms.TextBox();
			this.checkBoxResultsBoard = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBoxCardReader
			// 
			resources.ApplyResources(this.checkBoxCardReader, "checkBoxCardReader");
			this.checkBoxCardReader.Name = "checkBoxCardReader";
			this.checkBoxCardReader.UseVisualStyleBackColor = true;
			this.checkBoxCardReader.CheckedChanged += new System.EventHandler(this.CheckBoxCardReaderCheckedChanged);
			// 
			// checkBoxRepair
			// 
			resources.ApplyResources(this.checkBoxRepair, "checkBoxRepair");
			this.checkBoxRepair.Name = "checkBoxRepair";
			this.checkBoxRepair.UseVisualStyleBackColor = true;
			this.checkBoxRepair.CheckedChanged += new System.EventHandler(this.CheckBoxRepairCheckedChanged);
			// 
			// checkBoxResults
			// 
			resources.ApplyResources(this.checkBoxResults, "checkBoxResults");
			this.checkBoxResults.Name = "checkBoxResults";
			this.checkBoxResults.UseVisualStyleBackColor = true;
			this.checkBoxResults.CheckedChanged += new System.EventHandler(this.CheckBoxResultsCheckedChanged);
			// 
			// checkBoxAnnouncer
			// 
			resources.ApplyResources(this.checkBoxAnnouncer, "checkBoxAnnouncer");
			this.checkBoxAnnouncer.Name = "checkBoxAnnouncer";
			this.checkBoxAnnouncer.UseVisualStyleBackColor = true;
			this.checkBoxAnnouncer.CheckedChanged += new System.EventHandler(this.CheckBoxAnnouncerCheckedChanged);
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.ButtonOkClick);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
			// 
			// checkBoxSplitTimes
			// 
			resources.ApplyResources(this.checkBoxSplitTimes, "checkBoxSplitTimes");
			this.checkBoxSplitTimes.Name = "checkBoxSplitTimes";
			this.checkBoxSplitTimes.UseVisualStyleBackColor = true;
			this.checkBoxSplitTimes.CheckedChanged += new System.EventHandler(this.checkBoxSplitTimes_CheckedChanged);
			// 
			// checkBoxPunchCodesChecker
			// 
			resources.ApplyResources(this.checkBoxPunchCodesChecker, "checkBoxPunchCodesChecker");
			this.checkBoxPunchCodesChecker.Name = "checkBoxPunchCodesChecker";
			this.checkBoxPunchCodesChecker.UseVisualStyleBackColor = true;
			this.checkBoxPunchCodesChecker.CheckedChanged += new System.EventHandler(this.checkBoxPunchCodesChecker_CheckedChanged);
			// 
			// checkBoxOnline
			// 
			resources.ApplyResources(this.checkBoxOnline, "checkBoxOnline");
			this.checkBoxOnline.Name = "checkBoxOnline";
			this.checkBoxOnline.UseVisualStyleBackColor = true;
			this.checkBoxOnline.CheckedChanged += new System.EventHandler(this.checkBoxOnline_CheckedChanged);
			// 
			// textBoxFinishExplanation
			// 
			this.textBoxFinishExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxFinishExplanation, "textBoxFinishExplanation");
			this.textBoxFinishExplanation.Name = "textBoxFinishExplanation";
			this.textBoxFinishExplanation.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxRepairExplanation
			// 
			this.textBoxRepairExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxRepairExplanation, "textBoxRepairExplanation");
			this.textBoxRepairExplanation.Name = "textBoxRepairExplanation";
			this.textBoxRepairExplanation.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxResultsExplanation
			// 
			this.textBoxResultsExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxResultsExplanation, "textBoxResultsExplanation");
			this.textBoxResultsExplanation.Name = "textBoxResultsExplanation";
			this.textBoxResultsExplanation.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxAnnouncerExplanation
			// 
			this.textBoxAnnouncerExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxAnnouncerExplanation, "textBoxAnnouncerExplanation");
			this.textBoxAnnouncerExplanation.Name = "textBoxAnnouncerExplanation";
			this.textBoxAnnouncerExplanation.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// textBoxSplittimesExplanation
			// 
			this.textBoxSplittimesExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxSplittimesExplanation, "textBoxSplittimesExplanation");
			this.textBoxSplittimesExplanation.Name = "textBoxSplittimesExplanation";
			this.textBoxSplittimesExplanation.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBoxPunchesExplanation
			// 
			this.textBoxPunchesExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxPunchesExplanation, "textBoxPunchesExplanation");
			this.textBoxPunchesExplanation.Name = "textBoxPunchesExplanation";
			this.textBoxPunchesExplanation.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// textBoxOnlineExplanation
			// 
			this.textBoxOnlineExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxOnlineExplanation, "textBoxOnlineExplanation");
			this.textBoxOnlineExplanation.Name = "textBoxOnlineExplanation";
			this.textBoxOnlineExplanation.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// textBoxResultsBoardExplanation
			// 
			this.textBoxResultsBoardExplanation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBoxResultsBoardExplanation, "textBoxResultsBoardExplanation");
			this.textBoxResultsBoardExplanation.Name = "textBoxResultsBoardExplanation";
			this.textBoxResultsBoardExplanation.ReadOnly = true;
			// 
			// checkBoxResultsBoard
			// 
			resources.ApplyResources(this.checkBoxResultsBoard, "checkBoxResultsBoard");
			this.checkBoxResultsBoard.Name = "checkBoxResultsBoard";
			this.checkBoxResultsBoard.UseVisualStyleBackColor = true;
			this.checkBoxResultsBoard.CheckedChanged += new System.EventHandler(this.checkBoxResultsBoard_CheckedChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxResultsBoardExplanation);
			this.Controls.Add(this.checkBoxResultsBoard);
			this.Controls.Add(this.textBoxOnlineExplanation);
			this.Controls.Add(this.checkBoxOnline);
			this.Controls.Add(this.textBoxPunchesExplanation);
			this.Controls.Add(this.checkBoxPunchCodesChecker);
			this.Controls.Add(this.textBoxSplittimesExplanation);
			this.Controls.Add(this.checkBoxSplitTimes);
			this.Controls.Add(this.textBoxAnnouncerExplanation);
			this.Controls.Add(this.checkBoxAnnouncer);
			this.Controls.Add(this.textBoxResultsExplanation);
			this.Controls.Add(this.checkBoxResults);
			this.Controls.Add(this.textBoxRepairExplanation);
			this.Controls.Add(this.checkBoxRepair);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxFinishExplanation);
			this.Controls.Add(this.checkBoxCardReader);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgramsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new global::System.EventHandler(this.ProgramsFormShown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		private string languageCode;
		private LanguageHandler langHandler;
		private System.Windows.Forms.CheckBox checkBoxCardReader;
		private System.Windows.Forms.CheckBox checkBoxRepair;
		private System.Windows.Forms.CheckBox checkBoxResults;
		private System.Windows.Forms.CheckBox checkBoxAnnouncer;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxSplitTimes;
		private System.Windows.Forms.CheckBox checkBoxPunchCodesChecker;
		private System.Windows.Forms.CheckBox checkBoxOnline;
		private System.Windows.Forms.TextBox textBoxFinishExplanation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRepairExplanation;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxResultsExplanation;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxAnnouncerExplanation;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxSplittimesExplanation;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxPunchesExplanation;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxOnlineExplanation;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxResultsBoardExplanation;
		private System.Windows.Forms.CheckBox checkBoxResultsBoard;
		
		public ProgramsForm(LanguageHandler langHandler, string languageCode)
		{
			InitializeComponent();
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			LoadExplanations();
		}
		
		private void LoadExplanations()
		{
			this.textBoxFinishExplanation.Text = GetString("FINISH_CLIENT_EXPLANATION.Text");
			this.textBoxRepairExplanation.Text = GetString("REPAIR_CLIENT_EXPLANATION.Text");
			this.textBoxResultsExplanation.Text = GetString("RESULTS_CLIENT_EXPLANATION.Text");
			this.textBoxAnnouncerExplanation.Text = GetString("ANNOUNCER_CLIENT_EXPLANATION.Text");
			this.textBoxSplittimesExplanation.Text = GetString("SPLITTIMES_CLIENT_EXPLANATION.Text");
			this.textBoxPunchesExplanation.Text = GetString("PUNCH_CODES_CLIENT_EXPLANATION.Text");
			this.textBoxOnlineExplanation.Text = GetString("ONLINE_CLIENT_EXPLANATION.Text");
			this.textBoxResultsBoardExplanation.Text = GetString("RESULTSBOARD_EXPLANATION.Text");
		}
		
		void ButtonOkClick(object sender, EventArgs e)
		{
			if (checkBoxAnnouncer.Checked || checkBoxCardReader.Checked || checkBoxRepair.Checked || checkBoxResults.Checked
			    || checkBoxSplitTimes.Checked || checkBoxPunchCodesChecker.Checked || checkBoxOnline.Checked || checkBoxResultsBoard.Checked) {
				Save();
				this.DialogResult = DialogResult.OK;
				Close();
			}
			else
				Utilities.OkMessageBox(GetString("SELECT_ATLEAST_ONE_PROGRAM.Text"), MessageBoxIcon.Asterisk);
		}
		
		void ButtonCancelClick(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
		
		private void Save()
		{
			try {
				int tabs = 0;
				if (checkBoxCardReader.Checked)
					tabs += 1;
				if (checkBoxRepair.Checked)
					tabs += 2;
				if (checkBoxResults.Checked)
					tabs += 8;
				if (checkBoxAnnouncer.Checked)
					tabs += 16;
				if (checkBoxSplitTimes.Checked)
					tabs += 32;
				if (checkBoxPunchCodesChecker.Checked)
					tabs += 64;
				if (checkBoxOnline.Checked)
					tabs += 128;
				if (checkBoxResultsBoard.Checked)
					tabs += 256;
				
				ObriRio.SettingsHandler.Settings settings = SettingsForm.GetSettings();
				Section section = settings.GetSection("tabs");
				section.SetEntryValue("visibleTabs", tabs.ToString());
			}
			catch (Exception ex) {
				ErrorHandler.ReportError(110, ex);
			}
		}

		private void LoadDialog()
		{
			try {
				ObriRio.SettingsHandler.Settings settings = SettingsForm.GetSettings();
				Section section = settings.GetSection("tabs");
				
				string visibleTabs = section.GetEntryValue("visibleTabs", "");
				if (visibleTabs == "") {
					this.buttonCancel.Enabled = false;
				}
				else {
					int tabs = Convert.ToInt32(visibleTabs);
					checkBoxCardReader.Checked  		= ((tabs & 1) > 0);
					checkBoxRepair.Checked      		= ((tabs & 2) > 0);
					checkBoxResults.Checked     		= ((tabs & 8) > 0);
					checkBoxAnnouncer.Checked   		= ((tabs & 16) > 0);
					checkBoxSplitTimes.Checked  		= ((tabs & 32) > 0);
					checkBoxPunchCodesChecker.Checked   = ((tabs & 64) > 0);
					checkBoxOnline.Checked				= ((tabs & 128) > 0);
					checkBoxResultsBoard.Checked		= ((tabs & 256) > 0);
				}
			}
			catch (Exception ex) {
				ErrorHandler.ReportError(110, ex);
			}			
		}
		
		void ProgramsFormShown(object sender, EventArgs e)
		{
			LoadDialog();
		}
		
		void CheckBoxCardReaderCheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxCardReader.Checked) {
				this.checkBoxSplitTimes.Checked = false;
				this.checkBoxPunchCodesChecker.Checked = false;
			}
		}
		
		void CheckBoxRepairCheckedChanged(object sender, EventArgs e)
		{
		}
		
		void CheckBoxResultsCheckedChanged(object sender, EventArgs e)
		{
		}
		
		void CheckBoxAnnouncerCheckedChanged(object sender, EventArgs e)
		{
		}
		
		void checkBoxSplitTimes_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxSplitTimes.Checked) {
				this.checkBoxCardReader.Checked = false;
				this.checkBoxPunchCodesChecker.Checked = false;
			}
		}
		
		void checkBoxPunchCodesChecker_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxPunchCodesChecker.Checked) {
				this.checkBoxCardReader.Checked = false;
				this.checkBoxSplitTimes.Checked = false;
			}
		}
		
		void checkBoxOnline_CheckedChanged(object sender, EventArgs e)
		{
		}
		
		void checkBoxResultsBoard_CheckedChanged(object sender, EventArgs e)
		{
		}
		
		private string GetString(string name)
		{
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

	}
}
