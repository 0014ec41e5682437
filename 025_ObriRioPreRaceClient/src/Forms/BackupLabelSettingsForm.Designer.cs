using ObriRio.PreRaceClient.Engines;
using ObriRio.PrintingEngine;

namespace ObriRio.PreRaceClient.Forms
{
  public partial class BackupLabelSettingsForm
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupBoxOrderBy;
    private System.Windows.Forms.RadioButton radioButtonOrderByStartAndStartTime;
    private System.Windows.Forms.RadioButton radioButtonOrderByStartTime;
    private System.Windows.Forms.RadioButton radioButtonOrderByClubs;
    private System.Windows.Forms.CheckBox checkBoxPrintStartTime;
    private System.Windows.Forms.CheckBox checkBoxPrintCourses;
    private System.Windows.Forms.CheckBox checkBoxPrintCompetitionNumbers;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.TextBox textBoxInstructions;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupLabelSettingsForm));
      this.groupBoxOrderBy = new System.Windows.Forms.GroupBox();
      this.radioButtonOrderByStartAndStartTime = new System.Windows.Forms.RadioButton();
      this.radioButtonOrderByStartTime = new System.Windows.Forms.RadioButton();
      this.radioButtonOrderByClubs = new System.Windows.Forms.RadioButton();
      this.checkBoxPrintStartTime = new System.Windows.Forms.CheckBox();
      this.checkBoxPrintCourses = new System.Windows.Forms.CheckBox();
      this.checkBoxPrintCompetitionNumbers = new System.Windows.Forms.CheckBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.textBoxInstructions = new System.Windows.Forms.TextBox();
      this.groupBoxOrderBy.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxOrderBy
      // 
      this.groupBoxOrderBy.Controls.Add(this.radioButtonOrderByStartAndStartTime);
      this.groupBoxOrderBy.Controls.Add(this.radioButtonOrderByStartTime);
      this.groupBoxOrderBy.Controls.Add(this.radioButtonOrderByClubs);
      resources.ApplyResources(this.groupBoxOrderBy, "groupBoxOrderBy");
      this.groupBoxOrderBy.Name = "groupBoxOrderBy";
      this.groupBoxOrderBy.TabStop = false;
      // 
      // radioButtonOrderByStartAndStartTime
      // 
      resources.ApplyResources(this.radioButtonOrderByStartAndStartTime, "radioButtonOrderByStartAndStartTime");
      this.radioButtonOrderByStartAndStartTime.Name = "radioButtonOrderByStartAndStartTime";
      this.radioButtonOrderByStartAndStartTime.UseVisualStyleBackColor = true;
      // 
      // radioButtonOrderByStartTime
      // 
      resources.ApplyResources(this.radioButtonOrderByStartTime, "radioButtonOrderByStartTime");
      this.radioButtonOrderByStartTime.Name = "radioButtonOrderByStartTime";
      this.radioButtonOrderByStartTime.UseVisualStyleBackColor = true;
      // 
      // radioButtonOrderByClubs
      // 
      resources.ApplyResources(this.radioButtonOrderByClubs, "radioButtonOrderByClubs");
      this.radioButtonOrderByClubs.Checked = true;
      this.radioButtonOrderByClubs.Name = "radioButtonOrderByClubs";
      this.radioButtonOrderByClubs.TabStop = true;
      this.radioButtonOrderByClubs.UseVisualStyleBackColor = true;
      // 
      // checkBoxPrintStartTime
      // 
      resources.ApplyResources(this.checkBoxPrintStartTime, "checkBoxPrintStartTime");
      this.checkBoxPrintStartTime.Name = "checkBoxPrintStartTime";
      this.checkBoxPrintStartTime.UseVisualStyleBackColor = true;
      // 
      // checkBoxPrintCourses
      // 
      resources.ApplyResources(this.checkBoxPrintCourses, "checkBoxPrintCourses");
      this.checkBoxPrintCourses.Name = "checkBoxPrintCourses";
      this.checkBoxPrintCourses.UseVisualStyleBackColor = true;
      // 
      // checkBoxPrintCompetitionNumbers
      // 
      resources.ApplyResources(this.checkBoxPrintCompetitionNumbers, "checkBoxPrintCompetitionNumbers");
      this.checkBoxPrintCompetitionNumbers.Name = "checkBoxPrintCompetitionNumbers";
      this.checkBoxPrintCompetitionNumbers.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // textBoxInstructions
      // 
      this.textBoxInstructions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.textBoxInstructions, "textBoxInstructions");
      this.textBoxInstructions.Name = "textBoxInstructions";
      this.textBoxInstructions.ReadOnly = true;
      // 
      // BackupLabelSettingsForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBoxInstructions);
      this.Controls.Add(this.buttonOk);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.checkBoxPrintCompetitionNumbers);
      this.Controls.Add(this.checkBoxPrintCourses);
      this.Controls.Add(this.checkBoxPrintStartTime);
      this.Controls.Add(this.groupBoxOrderBy);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BackupLabelSettingsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.groupBoxOrderBy.ResumeLayout(false);
      this.groupBoxOrderBy.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
