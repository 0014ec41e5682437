/*
 * Dialog for adding a live banner: the image file (browsed), a description and a link address.
 * LiveTab reads ImageFile, ImageDescription and LinkAddress after OK; OK needs an existing file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Forms.Live
{
    public class LiveBannerForm : Form
    {
        private readonly ILanguageProvider _language;
        private Label labelImageFile;
        private TextBox textBoxImageFile;
        private Button buttonBrowse;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private Label labelLinkAddress;
        private TextBox textBoxLinkAddress;
        private Button buttonOK;
        private Button buttonCancel;

        public LiveBannerForm(ILanguageProvider language)
        {
            _language = language;
            InitializeComponent();
        }

        /// <summary>
        /// Each of the three values is trimmed on every read, so spaces typed or pasted around the
        /// text never reach the caller.
        /// </summary>
        public string ImageFile { get { return textBoxImageFile.Text.Trim(); } }
        public string ImageDescription { get { return textBoxDescription.Text.Trim(); } }
        public string LinkAddress { get { return textBoxLinkAddress.Text.Trim(); } }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp|*.*|*.*";
                // The chosen path replaces the box's text only when the user confirms; cancelling
                // the file dialog keeps whatever path was typed.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxImageFile.Text = dlg.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A blank or non-existent path leaves the dialog open with no message. AcceptButton is
            // this button, so Enter runs the same check. Description and link address are not
            // checked.
            if (!File.Exists(ImageFile))
                return;
            // Setting DialogResult here is what tells the caller the dialog ended with OK, because
            // buttonOK has no DialogResult of its own.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            labelImageFile = new Label { Name = "labelImageFile", Text = "Image file", Location = new Point(12, 12), AutoSize = true };
            textBoxImageFile = new TextBox { Name = "textBoxImageFile", Location = new Point(12, 30), Width = 330 };
            buttonBrowse = new Button { Name = "buttonBrowse", Text = "...", Location = new Point(348, 28), Width = 30 };
            labelDescription = new Label { Name = "labelDescription", Text = "Description", Location = new Point(12, 60), AutoSize = true };
            textBoxDescription = new TextBox { Name = "textBoxDescription", Location = new Point(12, 78), Width = 366 };
            labelLinkAddress = new Label { Name = "labelLinkAddress", Text = "Link address", Location = new Point(12, 108), AutoSize = true };
            textBoxLinkAddress = new TextBox { Name = "textBoxLinkAddress", Location = new Point(12, 126), Width = 366 };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(222, 164) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(303, 164), DialogResult = DialogResult.Cancel };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { labelImageFile, textBoxImageFile, buttonBrowse, labelDescription, textBoxDescription, labelLinkAddress, textBoxLinkAddress, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(390, 199);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "LiveBannerForm";
            Text = "Banner";
        }
    }
}
