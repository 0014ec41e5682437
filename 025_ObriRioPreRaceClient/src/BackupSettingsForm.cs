/*
 * Dialog for the database backup folder: shows the stored folder, lets the user browse for
 * another and stores it with DatabaseBackupSettings on OK. MainForm refreshes the competition
 * tab's backup folder after OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.SettingsHandler;

namespace ObriRio.PreRaceClient
{
    public class BackupSettingsForm : Form
    {
        private Label labelBackupFolder;
        private TextBox textBoxBackupFolder;
        private Button buttonBrowse;
        private Button buttonOK;
        private Button buttonCancel;

        public BackupSettingsForm()
        {
            InitializeComponent();
            // Whatever GetBackupFolder returns is shown as it is; until OK, the text box is the
            // only place the chosen folder lives.
            textBoxBackupFolder.Text = DatabaseBackupSettings.GetBackupFolder();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The browser starts at the current text only when that folder exists, so an empty
                // or missing path leaves the dialog's own start folder.
                if (Directory.Exists(textBoxBackupFolder.Text))
                    dlg.SelectedPath = textBoxBackupFolder.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxBackupFolder.Text = dlg.SelectedPath;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed, but the folder is not checked, so an empty or
            // missing path is stored as typed.
            DatabaseBackupSettings.SetBackupFolder(textBoxBackupFolder.Text.Trim());
            // Cancel closes through its button's DialogResult and stores nothing; OK alone stores
            // the folder.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            labelBackupFolder = new Label { Name = "labelBackupFolder", Text = "Backup folder", Location = new Point(12, 12), AutoSize = true };
            textBoxBackupFolder = new TextBox { Name = "textBoxBackupFolder", Location = new Point(12, 32), Width = 330 };
            buttonBrowse = new Button { Name = "buttonBrowse", Text = "...", Location = new Point(348, 30), Width = 30 };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(222, 68) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(303, 68), DialogResult = DialogResult.Cancel };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { labelBackupFolder, textBoxBackupFolder, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(390, 103);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "BackupSettingsForm";
            Text = "Backup settings";
        }
    }
}
