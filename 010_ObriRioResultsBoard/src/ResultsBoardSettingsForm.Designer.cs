using System;

namespace ObriRio.ResultsBoard
{
    partial class ResultsBoardSettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsBoardSettingsForm));
            this.radioButtonCategoryShowingTime = new System.Windows.Forms.RadioButton();
            this.numericUpDownShowTime = new System.Windows.Forms.NumericUpDown();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.radioButtonCategoryShowTimeVariable = new System.Windows.Forms.RadioButton();
            this.numericUpDownShowTimeVariable = new System.Windows.Forms.NumericUpDown();
            this.labelSecondsPerCompetitor = new System.Windows.Forms.Label();
            this.numericUpDownShowTimeMax = new System.Windows.Forms.NumericUpDown();
            this.labelMaximumTime = new System.Windows.Forms.Label();
            this.groupBoxEmpty = new System.Windows.Forms.GroupBox();
            this.checkBoxShowDanishClubMatchCourses = new System.Windows.Forms.CheckBox();
            this.checkBoxShowDanishClubMatch = new System.Windows.Forms.CheckBox();
            this.checkBoxShowResultsByCourses = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCategoriesWithNoResults = new System.Windows.Forms.CheckBox();
            this.labelMinimumTime = new System.Windows.Forms.Label();
            this.numericUpDownShowTimeMin = new System.Windows.Forms.NumericUpDown();
            this.groupBoxEmpty2 = new System.Windows.Forms.GroupBox();
            this.textBoxCategories = new System.Windows.Forms.TextBox();
            this.labelListHint = new System.Windows.Forms.Label();
            this.radioButtonDontShowCategories = new System.Windows.Forms.RadioButton();
            this.radioButtonShowCategories = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxShowLongClubNames = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeVariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeMax)).BeginInit();
            this.groupBoxEmpty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeMin)).BeginInit();
            this.groupBoxEmpty2.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonCategoryShowingTime
            // 
            resources.ApplyResources(this.radioButtonCategoryShowingTime, "radioButtonCategoryShowingTime");
            this.radioButtonCategoryShowingTime.MinimumSize = new System.Drawing.Size(300, 20);
            this.radioButtonCategoryShowingTime.Name = "radioButtonCategoryShowingTime";
            this.radioButtonCategoryShowingTime.TabStop = true;
            this.radioButtonCategoryShowingTime.UseVisualStyleBackColor = true;
            // 
            // numericUpDownShowTime
            // 
            resources.ApplyResources(this.numericUpDownShowTime, "numericUpDownShowTime");
            this.numericUpDownShowTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownShowTime.Name = "numericUpDownShowTime";
            this.numericUpDownShowTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelSeconds
            // 
            resources.ApplyResources(this.labelSeconds, "labelSeconds");
            this.labelSeconds.MinimumSize = new System.Drawing.Size(300, 20);
            this.labelSeconds.Name = "labelSeconds";
            // 
            // radioButtonCategoryShowTimeVariable
            // 
            resources.ApplyResources(this.radioButtonCategoryShowTimeVariable, "radioButtonCategoryShowTimeVariable");
            this.radioButtonCategoryShowTimeVariable.MinimumSize = new System.Drawing.Size(450, 20);
            this.radioButtonCategoryShowTimeVariable.Name = "radioButtonCategoryShowTimeVariable";
            this.radioButtonCategoryShowTimeVariable.TabStop = true;
            this.radioButtonCategoryShowTimeVariable.UseVisualStyleBackColor = true;
            // 
            // numericUpDownShowTimeVariable
            // 
            resources.ApplyResources(this.numericUpDownShowTimeVariable, "numericUpDownShowTimeVariable");
            this.numericUpDownShowTimeVariable.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownShowTimeVariable.Name = "numericUpDownShowTimeVariable";
            this.numericUpDownShowTimeVariable.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelSecondsPerCompetitor
            // 
            resources.ApplyResources(this.labelSecondsPerCompetitor, "labelSecondsPerCompetitor");
            this.labelSecondsPerCompetitor.MinimumSize = new System.Drawing.Size(400, 20);
            this.labelSecondsPerCompetitor.Name = "labelSecondsPerCompetitor";
            // 
            // numericUpDownShowTimeMax
            // 
            resources.ApplyResources(this.numericUpDownShowTimeMax, "numericUpDownShowTimeMax");
            this.numericUpDownShowTimeMax.Name = "numericUpDownShowTimeMax";
            // 
            // labelMaximumTime
            // 
            resources.ApplyResources(this.labelMaximumTime, "labelMaximumTime");
            this.labelMaximumTime.MinimumSize = new System.Drawing.Size(400, 20);
            this.labelMaximumTime.Name = "labelMaximumTime";
            // 
            // groupBoxEmpty
            // 
            this.groupBoxEmpty.Controls.Add(this.checkBoxShowLongClubNames);
            this.groupBoxEmpty.Controls.Add(this.checkBoxShowDanishClubMatchCourses);
            this.groupBoxEmpty.Controls.Add(this.checkBoxShowDanishClubMatch);
            this.groupBoxEmpty.Controls.Add(this.checkBoxShowResultsByCourses);
            this.groupBoxEmpty.Controls.Add(this.checkBoxShowCategoriesWithNoResults);
            this.groupBoxEmpty.Controls.Add(this.labelMinimumTime);
            this.groupBoxEmpty.Controls.Add(this.numericUpDownShowTimeMin);
            this.groupBoxEmpty.Controls.Add(this.radioButtonCategoryShowTimeVariable);
            this.groupBoxEmpty.Controls.Add(this.labelMaximumTime);
            this.groupBoxEmpty.Controls.Add(this.radioButtonCategoryShowingTime);
            this.groupBoxEmpty.Controls.Add(this.numericUpDownShowTimeMax);
            this.groupBoxEmpty.Controls.Add(this.numericUpDownShowTime);
            this.groupBoxEmpty.Controls.Add(this.labelSecondsPerCompetitor);
            this.groupBoxEmpty.Controls.Add(this.labelSeconds);
            this.groupBoxEmpty.Controls.Add(this.numericUpDownShowTimeVariable);
            resources.ApplyResources(this.groupBoxEmpty, "groupBoxEmpty");
            this.groupBoxEmpty.Name = "groupBoxEmpty";
            this.groupBoxEmpty.TabStop = false;
            // 
            // checkBoxShowDanishClubMatchCourses
            // 
            resources.ApplyResources(this.checkBoxShowDanishClubMatchCourses, "checkBoxShowDanishClubMatchCourses");
            this.checkBoxShowDanishClubMatchCourses.MinimumSize = new System.Drawing.Size(300, 20);
            this.checkBoxShowDanishClubMatchCourses.Name = "checkBoxShowDanishClubMatchCourses";
            this.checkBoxShowDanishClubMatchCourses.UseVisualStyleBackColor = true;
            this.checkBoxShowDanishClubMatchCourses.CheckedChanged += new System.EventHandler(this.checkBoxShowDanishClubMatchCourses_CheckedChanged);
            // 
            // checkBoxShowDanishClubMatch
            // 
            resources.ApplyResources(this.checkBoxShowDanishClubMatch, "checkBoxShowDanishClubMatch");
            this.checkBoxShowDanishClubMatch.MinimumSize = new System.Drawing.Size(300, 20);
            this.checkBoxShowDanishClubMatch.Name = "checkBoxShowDanishClubMatch";
            this.checkBoxShowDanishClubMatch.UseVisualStyleBackColor = true;
            this.checkBoxShowDanishClubMatch.CheckedChanged += new System.EventHandler(this.checkBoxShowDanishClubMatch_CheckedChanged);
            // 
            // checkBoxShowResultsByCourses
            // 
            resources.ApplyResources(this.checkBoxShowResultsByCourses, "checkBoxShowResultsByCourses");
            this.checkBoxShowResultsByCourses.MinimumSize = new System.Drawing.Size(500, 20);
            this.checkBoxShowResultsByCourses.Name = "checkBoxShowResultsByCourses";
            this.checkBoxShowResultsByCourses.UseVisualStyleBackColor = true;
            this.checkBoxShowResultsByCourses.CheckedChanged += new System.EventHandler(this.checkBoxShowResultsByCourses_CheckedChanged);
            // 
            // checkBoxShowCategoriesWithNoResults
            // 
            resources.ApplyResources(this.checkBoxShowCategoriesWithNoResults, "checkBoxShowCategoriesWithNoResults");
            this.checkBoxShowCategoriesWithNoResults.MinimumSize = new System.Drawing.Size(500, 20);
            this.checkBoxShowCategoriesWithNoResults.Name = "checkBoxShowCategoriesWithNoResults";
            this.checkBoxShowCategoriesWithNoResults.UseVisualStyleBackColor = true;
            // 
            // labelMinimumTime
            // 
            resources.ApplyResources(this.labelMinimumTime, "labelMinimumTime");
            this.labelMinimumTime.MinimumSize = new System.Drawing.Size(400, 20);
            this.labelMinimumTime.Name = "labelMinimumTime";
            // 
            // numericUpDownShowTimeMin
            // 
            resources.ApplyResources(this.numericUpDownShowTimeMin, "numericUpDownShowTimeMin");
            this.numericUpDownShowTimeMin.Name = "numericUpDownShowTimeMin";
            // 
            // groupBoxEmpty2
            // 
            this.groupBoxEmpty2.Controls.Add(this.textBoxCategories);
            this.groupBoxEmpty2.Controls.Add(this.labelListHint);
            this.groupBoxEmpty2.Controls.Add(this.radioButtonDontShowCategories);
            this.groupBoxEmpty2.Controls.Add(this.radioButtonShowCategories);
            resources.ApplyResources(this.groupBoxEmpty2, "groupBoxEmpty2");
            this.groupBoxEmpty2.Name = "groupBoxEmpty2";
            this.groupBoxEmpty2.TabStop = false;
            // 
            // textBoxCategories
            // 
            resources.ApplyResources(this.textBoxCategories, "textBoxCategories");
            this.textBoxCategories.Name = "textBoxCategories";
            // 
            // labelListHint
            // 
            resources.ApplyResources(this.labelListHint, "labelListHint");
            this.labelListHint.MinimumSize = new System.Drawing.Size(500, 20);
            this.labelListHint.Name = "labelListHint";
            // 
            // radioButtonDontShowCategories
            // 
            resources.ApplyResources(this.radioButtonDontShowCategories, "radioButtonDontShowCategories");
            this.radioButtonDontShowCategories.MinimumSize = new System.Drawing.Size(400, 20);
            this.radioButtonDontShowCategories.Name = "radioButtonDontShowCategories";
            this.radioButtonDontShowCategories.TabStop = true;
            this.radioButtonDontShowCategories.UseVisualStyleBackColor = true;
            // 
            // radioButtonShowCategories
            // 
            resources.ApplyResources(this.radioButtonShowCategories, "radioButtonShowCategories");
            this.radioButtonShowCategories.MinimumSize = new System.Drawing.Size(400, 20);
            this.radioButtonShowCategories.Name = "radioButtonShowCategories";
            this.radioButtonShowCategories.TabStop = true;
            this.radioButtonShowCategories.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // checkBoxShowLongClubNames
            // 
            resources.ApplyResources(this.checkBoxShowLongClubNames, "checkBoxShowLongClubNames");
            this.checkBoxShowLongClubNames.MinimumSize = new System.Drawing.Size(500, 20);
            this.checkBoxShowLongClubNames.Name = "checkBoxShowLongClubNames";
            this.checkBoxShowLongClubNames.UseVisualStyleBackColor = true;
            // 
            // ResultsBoardSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxEmpty2);
            this.Controls.Add(this.groupBoxEmpty);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResultsBoardSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.ResultsBoardSettingsForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeVariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeMax)).EndInit();
            this.groupBoxEmpty.ResumeLayout(false);
            this.groupBoxEmpty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownShowTimeMin)).EndInit();
            this.groupBoxEmpty2.ResumeLayout(false);
            this.groupBoxEmpty2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonCategoryShowingTime;
        private System.Windows.Forms.NumericUpDown numericUpDownShowTime;
        private System.Windows.Forms.Label labelSeconds;
        private System.Windows.Forms.RadioButton radioButtonCategoryShowTimeVariable;
        private System.Windows.Forms.NumericUpDown numericUpDownShowTimeVariable;
        private System.Windows.Forms.Label labelSecondsPerCompetitor;
        private System.Windows.Forms.NumericUpDown numericUpDownShowTimeMax;
        private System.Windows.Forms.Label labelMaximumTime;
        private System.Windows.Forms.GroupBox groupBoxEmpty;
        private System.Windows.Forms.GroupBox groupBoxEmpty2;
        private System.Windows.Forms.Label labelListHint;
        private System.Windows.Forms.TextBox textBoxCategories;
        private System.Windows.Forms.RadioButton radioButtonDontShowCategories;
        private System.Windows.Forms.RadioButton radioButtonShowCategories;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelMinimumTime;
        private System.Windows.Forms.NumericUpDown numericUpDownShowTimeMin;
        private System.Windows.Forms.CheckBox checkBoxShowCategoriesWithNoResults;
        private System.Windows.Forms.CheckBox checkBoxShowResultsByCourses;
        private System.Windows.Forms.CheckBox checkBoxShowDanishClubMatch;
        private System.Windows.Forms.CheckBox checkBoxShowDanishClubMatchCourses;
        private System.Windows.Forms.CheckBox checkBoxShowLongClubNames;
    }
}
