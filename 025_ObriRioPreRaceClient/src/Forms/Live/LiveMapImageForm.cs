/*
 * Dialog for choosing the live map image and its resolution (DPI, preset from the image file).
 * LiveTab.PreviewMap reads ImageFile and ImageDpi after OK; OK needs an existing file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Tabs;

namespace ObriRio.PreRaceClient.Forms.Live
{
    public class LiveMapImageForm : Form
    {
        private readonly LiveTab _liveTab;
        private readonly ILanguageProvider _language;
        private readonly bool _preview;
        private Label labelImageFile;
        private TextBox textBoxImageFile;
        private Button buttonBrowse;
        private Label labelDpi;
        private NumericUpDown numericUpDownDpi;
        private Button buttonOK;
        private Button buttonCancel;

        /// <param name="preview">True when the map is chosen only for the preview.</param>
        public LiveMapImageForm(LiveTab liveTab, ILanguageProvider language, bool preview)
        {
            _liveTab = liveTab;
            _language = language;
            _preview = preview;
            InitializeComponent();
        }

        public string ImageFile { get { return textBoxImageFile.Text.Trim(); } }
        /// <summary>
        /// The control's decimal value is cast to int; it always lies within the 1 to 10000 range
        /// set in InitializeComponent.
        /// </summary>
        public int ImageDpi { get { return (int)numericUpDownDpi.Value; } }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp;*.tif;*.tiff|*.*|*.*";
                // On cancel both the path and the DPI keep their previous values.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                textBoxImageFile.Text = dlg.FileName;
                // If the file cannot be opened as an image, the exception is swallowed: the path
                // stays in the box, the DPI keeps its last value, and OK still accepts the file.
                try
                {
                    // The horizontal resolution is rounded and clamped to the control's range
                    // before assigning, because a Value outside Minimum and Maximum throws.
                    // Example: 299.7 dpi gives 300, and 0 gives 1.
                    using (Image image = Image.FromFile(dlg.FileName))
                        numericUpDownDpi.Value = Math.Max(numericUpDownDpi.Minimum, Math.Min(numericUpDownDpi.Maximum, (decimal)Math.Round(image.HorizontalResolution)));
                }
                catch (Exception) { }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the path is checked; the DPI is always valid because the control enforces its
            // range.
            if (!File.Exists(ImageFile))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            labelImageFile = new Label { Name = "labelImageFile", Text = "Map image", Location = new Point(12, 12), AutoSize = true };
            textBoxImageFile = new TextBox { Name = "textBoxImageFile", Location = new Point(12, 30), Width = 330 };
            buttonBrowse = new Button { Name = "buttonBrowse", Text = "...", Location = new Point(348, 28), Width = 30 };
            labelDpi = new Label { Name = "labelDpi", Text = "DPI", Location = new Point(12, 62), AutoSize = true };
            numericUpDownDpi = new NumericUpDown { Name = "numericUpDownDpi", Location = new Point(60, 60), Width = 80, Minimum = 1, Maximum = 10000, Value = 300 };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(222, 96) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(303, 96), DialogResult = DialogResult.Cancel };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { labelImageFile, textBoxImageFile, buttonBrowse, labelDpi, numericUpDownDpi, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(390, 131);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "LiveMapImageForm";
            Text = "Map image";
        }
    }
}
