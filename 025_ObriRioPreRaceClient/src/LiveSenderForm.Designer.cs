namespace ObriRio.PreRaceClient
{
    partial class LiveSenderForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveSenderForm));
            this.labelSending = new System.Windows.Forms.Label();
            this.progressBarSending = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelSending
            // 
            resources.ApplyResources(this.labelSending, "labelSending");
            this.labelSending.MinimumSize = new System.Drawing.Size(400, 0);
            this.labelSending.Name = "labelSending";
            // 
            // progressBarSending
            // 
            resources.ApplyResources(this.progressBarSending, "progressBarSending");
            this.progressBarSending.Name = "progressBarSending";
            this.progressBarSending.Step = 1;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // LiveSenderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarSending);
            this.Controls.Add(this.labelSending);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LiveSenderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.LiveSenderForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelSending;
        private System.Windows.Forms.ProgressBar progressBarSending;
        private System.Windows.Forms.Button buttonCancel;
        private ObriRio.LiveManager.LiveHandler liveHandler;
    }
}
