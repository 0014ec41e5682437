/*
 * Asks where the teams of a Golden Compass team results print come from: either the runners' clubs
 * are the teams, or a team file is read (one line per team: team name followed by competitor
 * numbers, comma separated, see GoldenCompass.TeamsReader). PrintObjectManager keeps FilePath
 * as the print's second file only when FromFile is set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient.Forms
{
	/// <summary>
	/// FromFile and FilePath hold the choice once the dialog closes with OK.
	/// </summary>
	public class GoldenCompassForm : Form
	{
		private ILogProvider log;

		private RadioButton radioButtonClubs;
		private RadioButton radioButtonFile;
		private TextBox textBoxFile;
		private Button buttonBrowse;
		private Button buttonOk;
		private Button buttonCancel;

		public GoldenCompassForm(ILogProvider log)
		{
			this.log = log;
			InitializeComponent();
		}

		/// <summary>
		/// True when the teams are read from the file in FilePath instead of using clubs.
		/// </summary>
		public bool FromFile
		{
			get { return radioButtonFile.Checked; }
		}

		public string FilePath
		{
			get { return textBoxFile.Text.Trim(); }
		}

		private void RadioButtonFileCheckedChanged(object sender, EventArgs e)
		{
			textBoxFile.Enabled = radioButtonFile.Checked;
			buttonBrowse.Enabled = radioButtonFile.Checked;
		}

		private void ButtonBrowseClick(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
					textBoxFile.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// A team file that does not exist keeps the dialog open.
		/// </summary>
		private void ButtonOkClick(object sender, EventArgs e)
		{
			if (FromFile && !File.Exists(FilePath))
			{
				if (log != null)
					log.FireLog("GoldenCompassForm: team file not found: " + FilePath);
				MessageBox.Show(this, "File not found: " + FilePath, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.radioButtonClubs = new RadioButton();
			this.radioButtonFile = new RadioButton();
			this.textBoxFile = new TextBox();
			this.buttonBrowse = new Button();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();

			this.radioButtonClubs.AutoSize = true;
			this.radioButtonClubs.Checked = true;
			this.radioButtonClubs.Location = new Point(12, 12);
			this.radioButtonClubs.Name = "radioButtonClubs";
			this.radioButtonClubs.Text = "Clubs are the teams";

			this.radioButtonFile.AutoSize = true;
			this.radioButtonFile.Location = new Point(12, 37);
			this.radioButtonFile.Name = "radioButtonFile";
			this.radioButtonFile.Text = "Teams from file";
			this.radioButtonFile.CheckedChanged += new EventHandler(this.RadioButtonFileCheckedChanged);

			this.textBoxFile.Enabled = false;
			this.textBoxFile.Location = new Point(30, 62);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.Size = new Size(250, 20);

			this.buttonBrowse.Enabled = false;
			this.buttonBrowse.Location = new Point(286, 60);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new Size(30, 23);
			this.buttonBrowse.Text = "...";
			this.buttonBrowse.Click += new EventHandler(this.ButtonBrowseClick);

			this.buttonOk.Location = new Point(160, 100);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.ButtonOkClick);

			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(241, 100);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.Text = "Cancel";

			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(330, 135);
			this.Controls.Add(this.radioButtonClubs);
			this.Controls.Add(this.radioButtonFile);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GoldenCompassForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Golden Compass";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
