/*
 * Dialog where the operator types an explanation. The OK button or the Enter key stores the text
 * in explanation and closes the dialog with DialogResult.OK. Colours set through BaseColor and
 * TextColor are applied when the dialog is shown; the button keeps system colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObriRio.FinishClient
{
	public partial class ExplanationForm : Form
	{
		public Color BaseColor { get { return backColor; } set { backColor = value; } }
		public Color TextColor { get { return textColor; } set { textColor = value; } }
		
		/// <summary>
		/// Changed only on confirmation, so it holds the previous value if the dialog closes
		/// another way.
		/// </summary>
		public String explanation = "";

        private Color backColor = SystemColors.Control;
        private Color textColor = Color.Black;
		public ExplanationForm()
		{
			InitializeComponent();
		}
		void ButtonOKClick(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			explanation = textBoxExplanation.Text;
			this.Close();
		}

		void TextBoxExplanationKeyUp(object sender, KeyEventArgs e)
		{
		}
		
		/// <summary>
		/// Colours are applied on Shown, so values set after construction still take effect.
		/// </summary>
		void ExplanationFormShown(object sender, EventArgs e)
		{
			this.BackColor = backColor;
			textBoxExplanation.BackColor = backColor;
			textBoxExplanation.ForeColor = textColor;
			
			this.ForeColor = textColor;
			buttonOK.BackColor = SystemColors.Control;
			buttonOK.ForeColor = Color.Black;
		}
		
		void textBoxExplanation_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter) {
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				explanation = textBoxExplanation.Text;
				this.Close();
			}
		}
	}
}
