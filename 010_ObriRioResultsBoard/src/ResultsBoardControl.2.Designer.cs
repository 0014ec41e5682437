namespace ObriRio.ResultsBoard
{
    partial class ResultsBoardControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsBoardControl));
            this.rb_tableLayoutPanelBelowMost = new System.Windows.Forms.TableLayoutPanel();
            this.rb_textBoxResults = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb_buttonMaximize = new System.Windows.Forms.Button();
            this.rb_buttonSettings = new System.Windows.Forms.Button();
            this.rb_textBoxFinish = new System.Windows.Forms.TextBox();
            this.rb_tableLayoutPanelBelowMost.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rb_tableLayoutPanelBelowMost
            // 
            resources.ApplyResources(this.rb_tableLayoutPanelBelowMost, "rb_tableLayoutPanelBelowMost");
            this.rb_tableLayoutPanelBelowMost.Controls.Add(this.rb_textBoxResults, 0, 0);
            this.rb_tableLayoutPanelBelowMost.Controls.Add(this.panel1, 0, 1);
            this.rb_tableLayoutPanelBelowMost.Name = "rb_tableLayoutPanelBelowMost";
            // 
            // rb_textBoxResults
            // 
            this.rb_textBoxResults.BackColor = System.Drawing.Color.White;
            this.rb_textBoxResults.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.rb_textBoxResults, "rb_textBoxResults");
            this.rb_textBoxResults.Name = "rb_textBoxResults";
            this.rb_textBoxResults.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rb_buttonMaximize);
            this.panel1.Controls.Add(this.rb_buttonSettings);
            this.panel1.Controls.Add(this.rb_textBoxFinish);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rb_buttonMaximize
            // 
            resources.ApplyResources(this.rb_buttonMaximize, "rb_buttonMaximize");
            this.rb_buttonMaximize.Name = "rb_buttonMaximize";
            this.rb_buttonMaximize.UseVisualStyleBackColor = true;
            this.rb_buttonMaximize.Click += new System.EventHandler(this.rb_buttonMaximize_Click);
            // 
            // rb_buttonSettings
            // 
            resources.ApplyResources(this.rb_buttonSettings, "rb_buttonSettings");
            this.rb_buttonSettings.Name = "rb_buttonSettings";
            this.rb_buttonSettings.UseVisualStyleBackColor = true;
            this.rb_buttonSettings.Click += new System.EventHandler(this.rb_buttonSettings_Click);
            // 
            // rb_textBoxFinish
            // 
            resources.ApplyResources(this.rb_textBoxFinish, "rb_textBoxFinish");
            this.rb_textBoxFinish.BackColor = System.Drawing.Color.White;
            this.rb_textBoxFinish.Cursor = System.Windows.Forms.Cursors.Default;
            this.rb_textBoxFinish.Name = "rb_textBoxFinish";
            this.rb_textBoxFinish.ReadOnly = true;
            // 
            // ResultsBoardControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rb_tableLayoutPanelBelowMost);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "ResultsBoardControl";
            this.rb_tableLayoutPanelBelowMost.ResumeLayout(false);
            this.rb_tableLayoutPanelBelowMost.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel rb_tableLayoutPanelBelowMost;
        private System.Windows.Forms.TextBox rb_textBoxResults;
        private System.Windows.Forms.TextBox rb_textBoxFinish;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button rb_buttonSettings;
        private System.Windows.Forms.Button rb_buttonMaximize;
    }
}
