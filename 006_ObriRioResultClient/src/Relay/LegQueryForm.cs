/*
 * Asks which relay legs to print for a relay start list or leg times print, and how names and
 * clubs are shown. Legs is the text the relay printers parse: "0" means all legs with results,
 * one number a single leg, and a comma list several legs.
 * PrintObjectManager cancels the print when Legs is empty or the dialog is not closed with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient.Relay
{
	/// <summary>
	/// Legs, LongClubNames and FirstNameFirst hold the choices once the dialog closes with OK.
	/// </summary>
	public class LegQueryForm : Form
	{
		private Label labelLegs;
		private TextBox textBoxLegs;
		private CheckBox checkBoxLongClubNames;
		private CheckBox checkBoxFirstNameFirst;
		private Button buttonOk;
		private Button buttonCancel;

		public LegQueryForm(ILanguageProvider language)
		{
			// The caller translates the form with language.ChangeLanguage after construction.
			InitializeComponent();
		}

		/// <summary>
		/// Legs to print as entered, without spaces: "0" for all legs, "2" for one leg, "1,3" for several.
		/// </summary>
		public string Legs
		{
			get { return textBoxLegs.Text.Replace(" ", ""); }
		}

		public bool LongClubNames
		{
			get { return checkBoxLongClubNames.Checked; }
		}

		public bool FirstNameFirst
		{
			get { return checkBoxFirstNameFirst.Checked; }
		}

		private void InitializeComponent()
		{
			this.labelLegs = new Label();
			this.textBoxLegs = new TextBox();
			this.checkBoxLongClubNames = new CheckBox();
			this.checkBoxFirstNameFirst = new CheckBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();

			this.labelLegs.AutoSize = true;
			this.labelLegs.Location = new Point(12, 15);
			this.labelLegs.Name = "labelLegs";
			this.labelLegs.Text = "Legs (0 = all, e.g. 1,3):";

			this.textBoxLegs.Location = new Point(160, 12);
			this.textBoxLegs.Name = "textBoxLegs";
			this.textBoxLegs.Size = new Size(120, 20);
			this.textBoxLegs.Text = "0";

			this.checkBoxLongClubNames.AutoSize = true;
			this.checkBoxLongClubNames.Location = new Point(15, 45);
			this.checkBoxLongClubNames.Name = "checkBoxLongClubNames";
			this.checkBoxLongClubNames.Text = "Long club names";

			this.checkBoxFirstNameFirst.AutoSize = true;
			this.checkBoxFirstNameFirst.Checked = true;
			this.checkBoxFirstNameFirst.Location = new Point(15, 70);
			this.checkBoxFirstNameFirst.Name = "checkBoxFirstNameFirst";
			this.checkBoxFirstNameFirst.Text = "First name first";

			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(124, 105);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.Text = "OK";

			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(205, 105);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.Text = "Cancel";

			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(294, 140);
			this.Controls.Add(this.labelLegs);
			this.Controls.Add(this.textBoxLegs);
			this.Controls.Add(this.checkBoxLongClubNames);
			this.Controls.Add(this.checkBoxFirstNameFirst);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LegQueryForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Legs";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
