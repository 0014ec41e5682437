/*
 * Asks for an area match (region match) print: the areas file to read and which parts to print,
 * the competitors of each area, their points, and the area results. PrintObjectManager passes
 * Competitors, Points and Results to AreaMatchManager.Create and then reads FilePath.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient.Forms
{
	/// <summary>
	/// Competitors, Points, Results and FilePath hold the choices once the dialog closes with OK.
	/// </summary>
	public class AreaMatchForm : Form
	{
		private ILogProvider log;

		private Label labelFile;
		private TextBox textBoxFile;
		private Button buttonBrowse;
		private CheckBox checkBoxCompetitors;
		private CheckBox checkBoxPoints;
		private CheckBox checkBoxResults;
		private Button buttonOk;
		private Button buttonCancel;

		public AreaMatchForm(ILogProvider log)
		{
			this.log = log;
			InitializeComponent();
		}

		/// <summary>
		/// All three check boxes start checked in InitializeComponent, so a user who changes
		/// nothing asks for competitors, points and results together.
		/// </summary>
		public bool Competitors
		{
			get { return checkBoxCompetitors.Checked; }
		}

		public bool Points
		{
			get { return checkBoxPoints.Checked; }
		}

		public bool Results
		{
			get { return checkBoxResults.Checked; }
		}

		/// <summary>
		/// The areas file to read.
		/// </summary>
		public string FilePath
		{
			// Trimming keeps spaces typed around the path out of the File.Exists test; an empty
			// box gives an empty string, which File.Exists reports as missing.
			get { return textBoxFile.Text.Trim(); }
		}

		private void ButtonBrowseClick(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
				// Cancelling the file dialog leaves the text already in the box unchanged.
				if (dlg.ShowDialog(this) == DialogResult.OK)
					textBoxFile.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// An areas file that does not exist keeps the dialog open.
		/// </summary>
		private void ButtonOkClick(object sender, EventArgs e)
		{
			// Only OK runs this check; Cancel closes through buttonCancel's own DialogResult.
			if (!File.Exists(FilePath))
			{
				if (log != null)
					log.FireLog("AreaMatchForm: areas file not found: " + FilePath);
				MessageBox.Show(this, "File not found: " + FilePath, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// buttonOk has no DialogResult set, so only this assignment closes the dialog; the
			// early return above keeps it open.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.labelFile = new Label();
			this.textBoxFile = new TextBox();
			this.buttonBrowse = new Button();
			this.checkBoxCompetitors = new CheckBox();
			this.checkBoxPoints = new CheckBox();
			this.checkBoxResults = new CheckBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();

			this.labelFile.AutoSize = true;
			this.labelFile.Location = new Point(12, 15);
			this.labelFile.Name = "labelFile";
			this.labelFile.Text = "Areas file:";

			this.textBoxFile.Location = new Point(80, 12);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.Size = new Size(200, 20);

			this.buttonBrowse.Location = new Point(286, 10);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new Size(30, 23);
			this.buttonBrowse.Text = "...";
			this.buttonBrowse.Click += new EventHandler(this.ButtonBrowseClick);

			this.checkBoxCompetitors.AutoSize = true;
			this.checkBoxCompetitors.Checked = true;
			this.checkBoxCompetitors.Location = new Point(15, 45);
			this.checkBoxCompetitors.Name = "checkBoxCompetitors";
			this.checkBoxCompetitors.Text = "Competitors";

			this.checkBoxPoints.AutoSize = true;
			this.checkBoxPoints.Checked = true;
			this.checkBoxPoints.Location = new Point(15, 70);
			this.checkBoxPoints.Name = "checkBoxPoints";
			this.checkBoxPoints.Text = "Competitors' points";

			this.checkBoxResults.AutoSize = true;
			this.checkBoxResults.Checked = true;
			this.checkBoxResults.Location = new Point(15, 95);
			this.checkBoxResults.Name = "checkBoxResults";
			this.checkBoxResults.Text = "Results";

			this.buttonOk.Location = new Point(160, 130);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new EventHandler(this.ButtonOkClick);

			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(241, 130);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.Text = "Cancel";

			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(330, 165);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.checkBoxCompetitors);
			this.Controls.Add(this.checkBoxPoints);
			this.Controls.Add(this.checkBoxResults);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AreaMatchForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Area match";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
