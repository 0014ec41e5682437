using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;


namespace ObriRio.RepairClient.Relay
{
    partial class CloseChangeForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox checkedListBoxCategories;
        private System.Windows.Forms.Button buttonCheckUncheck;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.Label labelClosingTime;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxClosingTime;
        private System.Windows.Forms.Label labelMassStart;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxMassStart;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.Button buttonClose;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloseChangeForm));
            this.checkedListBoxCategories = new System.Windows.Forms.CheckedListBox();
            this.buttonCheckUncheck = new System.Windows.Forms.Button();
            this.labelCategories = new System.Windows.Forms.Label();
            this.labelClosingTime = new System.Windows.Forms.Label();
            this.maskedTextBoxClosingTime = new System.Windows.Forms.MaskedTextBox();
            this.labelMassStart = new System.Windows.Forms.Label();
            this.maskedTextBoxMassStart = new System.Windows.Forms.MaskedTextBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBoxCategories
            // 
            this.checkedListBoxCategories.CheckOnClick = true;
            this.checkedListBoxCategories.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxCategories, "checkedListBoxCategories");
            this.checkedListBoxCategories.Name = "checkedListBoxCategories";
            // 
            // buttonCheckUncheck
            // 
            resources.ApplyResources(this.buttonCheckUncheck, "buttonCheckUncheck");
            this.buttonCheckUncheck.Name = "buttonCheckUncheck";
            this.buttonCheckUncheck.UseVisualStyleBackColor = true;
            this.buttonCheckUncheck.Click += new System.EventHandler(this.buttonCheckUncheck_Click);
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.Name = "labelCategories";
            // 
            // labelClosingTime
            // 
            resources.ApplyResources(this.labelClosingTime, "labelClosingTime");
            this.labelClosingTime.Name = "labelClosingTime";
            // 
            // maskedTextBoxClosingTime
            // 
            resources.ApplyResources(this.maskedTextBoxClosingTime, "maskedTextBoxClosingTime");
            this.maskedTextBoxClosingTime.Name = "maskedTextBoxClosingTime";
            // 
            // labelMassStart
            // 
            resources.ApplyResources(this.labelMassStart, "labelMassStart");
            this.labelMassStart.Name = "labelMassStart";
            // 
            // maskedTextBoxMassStart
            // 
            resources.ApplyResources(this.maskedTextBoxMassStart, "maskedTextBoxMassStart");
            this.maskedTextBoxMassStart.Name = "maskedTextBoxMassStart";
            // 
            // buttonSet
            // 
            resources.ApplyResources(this.buttonSet, "buttonSet");
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.UseVisualStyleBackColor = true;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // CloseChangeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.maskedTextBoxMassStart);
            this.Controls.Add(this.labelMassStart);
            this.Controls.Add(this.maskedTextBoxClosingTime);
            this.Controls.Add(this.labelClosingTime);
            this.Controls.Add(this.labelCategories);
            this.Controls.Add(this.buttonCheckUncheck);
            this.Controls.Add(this.checkedListBoxCategories);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CloseChangeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
