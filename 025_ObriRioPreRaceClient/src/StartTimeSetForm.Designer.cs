namespace ObriRio.PreRaceClient
{
    partial class StartTimeSetForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartTimeSetForm));
            this.labelMinCompNo = new System.Windows.Forms.Label();
            this.textBoxMinCompNo = new System.Windows.Forms.TextBox();
            this.labelFirstStart = new System.Windows.Forms.Label();
            this.maskedTextBoxFirstStart = new System.Windows.Forms.MaskedTextBox();
            this.labelInterval = new System.Windows.Forms.Label();
            this.maskedTextBoxInterval = new System.Windows.Forms.MaskedTextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMinCompNo
            // 
            resources.ApplyResources(this.labelMinCompNo, "labelMinCompNo");
            this.labelMinCompNo.MinimumSize = new System.Drawing.Size(100, 0);
            this.labelMinCompNo.Name = "labelMinCompNo";
            // 
            // textBoxMinCompNo
            // 
            resources.ApplyResources(this.textBoxMinCompNo, "textBoxMinCompNo");
            this.textBoxMinCompNo.Name = "textBoxMinCompNo";
            this.textBoxMinCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMinCompNo_KeyPress);
            // 
            // labelFirstStart
            // 
            resources.ApplyResources(this.labelFirstStart, "labelFirstStart");
            this.labelFirstStart.MinimumSize = new System.Drawing.Size(100, 0);
            this.labelFirstStart.Name = "labelFirstStart";
            // 
            // maskedTextBoxFirstStart
            // 
            resources.ApplyResources(this.maskedTextBoxFirstStart, "maskedTextBoxFirstStart");
            this.maskedTextBoxFirstStart.Name = "maskedTextBoxFirstStart";
            // 
            // labelInterval
            // 
            resources.ApplyResources(this.labelInterval, "labelInterval");
            this.labelInterval.MinimumSize = new System.Drawing.Size(100, 0);
            this.labelInterval.Name = "labelInterval";
            // 
            // maskedTextBoxInterval
            // 
            resources.ApplyResources(this.maskedTextBoxInterval, "maskedTextBoxInterval");
            this.maskedTextBoxInterval.Name = "maskedTextBoxInterval";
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
            // StartTimeSetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.maskedTextBoxInterval);
            this.Controls.Add(this.labelInterval);
            this.Controls.Add(this.maskedTextBoxFirstStart);
            this.Controls.Add(this.labelFirstStart);
            this.Controls.Add(this.textBoxMinCompNo);
            this.Controls.Add(this.labelMinCompNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StartTimeSetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelMinCompNo;
        private System.Windows.Forms.TextBox textBoxMinCompNo;
        private System.Windows.Forms.Label labelFirstStart;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxFirstStart;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxInterval;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
    }
}
