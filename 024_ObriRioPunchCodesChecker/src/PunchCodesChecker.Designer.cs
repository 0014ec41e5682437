namespace ObriRio.PunchCodesChecker
{
    partial class PunchCodesChecker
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PunchCodesChecker));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pcc_panelGrid = new System.Windows.Forms.Panel();
            this.pcc_buttonPrint = new System.Windows.Forms.Button();
            this.pcc_buttonClear = new System.Windows.Forms.Button();
            this.pcc_labelStatus = new System.Windows.Forms.Label();
            this.pcc_buttonTest = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pcc_panelGrid
            // 
            resources.ApplyResources(this.pcc_panelGrid, "pcc_panelGrid");
            this.pcc_panelGrid.Name = "pcc_panelGrid";
            // 
            // pcc_buttonPrint
            // 
            resources.ApplyResources(this.pcc_buttonPrint, "pcc_buttonPrint");
            this.pcc_buttonPrint.Name = "pcc_buttonPrint";
            this.pcc_buttonPrint.UseVisualStyleBackColor = true;
            this.pcc_buttonPrint.Click += new System.EventHandler(this.pcc_buttonPrint_Click);
            // 
            // pcc_buttonClear
            // 
            resources.ApplyResources(this.pcc_buttonClear, "pcc_buttonClear");
            this.pcc_buttonClear.Name = "pcc_buttonClear";
            this.pcc_buttonClear.UseVisualStyleBackColor = true;
            this.pcc_buttonClear.Click += new System.EventHandler(this.pcc_buttonClear_Click);
            // 
            // pcc_labelStatus
            // 
            resources.ApplyResources(this.pcc_labelStatus, "pcc_labelStatus");
            this.pcc_labelStatus.MinimumSize = new System.Drawing.Size(270, 0);
            this.pcc_labelStatus.Name = "pcc_labelStatus";
            // 
            // pcc_buttonTest
            // 
            resources.ApplyResources(this.pcc_buttonTest, "pcc_buttonTest");
            this.pcc_buttonTest.Name = "pcc_buttonTest";
            this.pcc_buttonTest.UseVisualStyleBackColor = true;
            this.pcc_buttonTest.Click += new System.EventHandler(this.pcc_buttonTest_Click);
            // 
            // PunchCodesChecker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pcc_buttonTest);
            this.Controls.Add(this.pcc_labelStatus);
            this.Controls.Add(this.pcc_buttonClear);
            this.Controls.Add(this.pcc_buttonPrint);
            this.Controls.Add(this.pcc_panelGrid);
            this.MinimumSize = new System.Drawing.Size(700, 307);
            this.Name = "PunchCodesChecker";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pcc_panelGrid;
        private System.Windows.Forms.Button pcc_buttonPrint;
        private System.Windows.Forms.Button pcc_buttonClear;
        private System.Windows.Forms.Label pcc_labelStatus;
        private System.Windows.Forms.Button pcc_buttonTest;

    }
}
