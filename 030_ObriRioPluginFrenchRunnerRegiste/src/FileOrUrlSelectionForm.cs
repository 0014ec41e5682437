/*
 * Lets the user choose between a web address and a local CSV file, and checks the choice before
 * closing with OK. The constructor fills the address box. Entering a text box or picking a file
 * with Browse checks the matching radio button, so the radio button decides which box OK reads. OK
 * sets UseURL and FileOrUrl, but the dialog closes only when the chosen entry passes its checks;
 * otherwise it stays open with no message. Callers read the two properties after ShowDialog
 * returns OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace ObriRio.PluginFrenchRunnerRegister
{
    public class FileOrUrlSelectionForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private RadioButton radioButtonUrl;
        private TextBox textBoxUrl;
        private RadioButton radioButtonFile;
        private TextBox textBoxFile;
        private Button buttonBrowse;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>
        /// Only the OK handler writes these two fields, so until then UseURL reports true and
        /// FileOrUrl is empty.
        /// </summary>
        private bool useUrl = true;
        private string fileOrUrl = "";

        public bool UseURL
        {
            get { return useUrl; }
        }

        public string FileOrUrl
        {
            get { return fileOrUrl; }
        }

        /// <summary>
        /// url is only the starting text of the address box, and the user may edit it before
        /// pressing OK.
        /// </summary>
        public FileOrUrlSelectionForm(string url)
        {
            this.InitializeComponent();
            this.textBoxUrl.Text = url;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "CSV (*.csv)|*.csv";
            openFileDialog.CheckFileExists = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Picking a file also switches the choice to the file option, so OK reads the file
                // box.
                this.radioButtonFile.Checked = true;
                this.textBoxFile.Text = openFileDialog.FileName;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.radioButtonFile.Checked == true)
                {
                    this.useUrl = false;
                    this.fileOrUrl = this.textBoxFile.Text;

                    // A local path passes only when the file exists and its name ends in .csv in
                    // any letter case, so runners.CSV is accepted and runners.txt keeps the dialog
                    // open.
                    if (!File.Exists(this.fileOrUrl) || !this.fileOrUrl.ToLower().EndsWith(".csv"))
                    {
                        return;
                    }
                }
                else
                {
                    this.useUrl = true;
                    this.fileOrUrl = this.textBoxUrl.Text;

                    // An address passes when it is not empty, contains "http" in any case and
                    // contains a dot, so text with no dot fails.
                    if (this.fileOrUrl.Length <= 0 || !this.fileOrUrl.ToLower().Contains("http") || !this.fileOrUrl.Contains("."))
                    {
                        return;
                    }
                }

                // Setting DialogResult before Close makes ShowDialog return OK to the caller.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Focusing a text box selects its radio button, so OK reads whichever box the user entered
        /// last.
        /// </summary>
        private void textBoxUrl_Enter(object sender, EventArgs e)
        {
            this.radioButtonUrl.Checked = true;
        }

        private void textBoxFile_Enter(object sender, EventArgs e)
        {
            this.radioButtonFile.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies localized layout and text from the form's resources; the
        /// address option starts checked, matching useUrl's default.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileOrUrlSelectionForm));
            this.radioButtonUrl = new RadioButton();
            this.textBoxUrl = new TextBox();
            this.radioButtonFile = new RadioButton();
            this.textBoxFile = new TextBox();
            this.buttonBrowse = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // radioButtonUrl
            // 
            resources.ApplyResources(this.radioButtonUrl, "radioButtonUrl");
            this.radioButtonUrl.Checked = true;
            this.radioButtonUrl.MinimumSize = new System.Drawing.Size(60, 0);
            this.radioButtonUrl.Name = "radioButtonUrl";
            this.radioButtonUrl.TabStop = true;
            this.radioButtonUrl.UseVisualStyleBackColor = true;
            // 
            // textBoxUrl
            // 
            resources.ApplyResources(this.textBoxUrl, "textBoxUrl");
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.Enter += new EventHandler(this.textBoxUrl_Enter);
            // 
            // radioButtonFile
            // 
            resources.ApplyResources(this.radioButtonFile, "radioButtonFile");
            this.radioButtonFile.MinimumSize = new System.Drawing.Size(60, 0);
            this.radioButtonFile.Name = "radioButtonFile";
            this.radioButtonFile.UseVisualStyleBackColor = true;
            // 
            // textBoxFile
            // 
            resources.ApplyResources(this.textBoxFile, "textBoxFile");
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Enter += new EventHandler(this.textBoxFile_Enter);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FileOrUrlSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.radioButtonFile);
            this.Controls.Add(this.textBoxUrl);
            this.Controls.Add(this.radioButtonUrl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileOrUrlSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
