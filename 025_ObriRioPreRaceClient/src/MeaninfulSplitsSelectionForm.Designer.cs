using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    partial class MeaninfulSplitsSelectionForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeaninfulSplitsSelectionForm));
            this.checkedListBoxSplits = new System.Windows.Forms.CheckedListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBoxSplits
            // 
            this.checkedListBoxSplits.CheckOnClick = true;
            this.checkedListBoxSplits.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxSplits, "checkedListBoxSplits");
            this.checkedListBoxSplits.Name = "checkedListBoxSplits";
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
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // MeaninfulSplitsSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkedListBoxSplits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeaninfulSplitsSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.CheckedListBox checkedListBoxSplits;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private Button buttonClear;

        class ControlpointWrapper
        {
            public Course.ControlpointInfo CPInfo { get; private set; }
            public string Name { get; private set; }

            private ControlpointWrapper() { }

            public static ControlpointWrapper Create( Course.ControlpointInfo cpInfo, string previousControlpoint )
            {
                return new ControlpointWrapper() { CPInfo = cpInfo, Name = previousControlpoint + " - " + cpInfo.Controlpoint.Controlcode };
            }

            public static ControlpointWrapper Create( Course.ControlpointInfo cpInfo )
            { 
                return new ControlpointWrapper() { CPInfo = cpInfo, Name = cpInfo.Controlpoint.Controlcode }; 
            }
            public override string ToString() { return Name; }
        }
    }
}
