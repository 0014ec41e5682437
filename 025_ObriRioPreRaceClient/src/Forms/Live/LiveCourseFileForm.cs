/*
 * Dialog for choosing the live course file (IOF XML). LiveTab.PreviewMap reads FileName after
 * OK; OK needs an existing file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Tabs;

namespace ObriRio.PreRaceClient.Forms.Live
{
    public class LiveCourseFileForm : Form
    {
        private readonly LiveTab _liveTab;
        private readonly ILanguageProvider _language;
        private readonly bool _preview;
        private Label labelCourseFile;
        private TextBox textBoxCourseFile;
        private Button buttonBrowse;
        private Button buttonOK;
        private Button buttonCancel;

        /// <param name="preview">True when the file is chosen only for the map preview.</param>
        public LiveCourseFileForm(LiveTab liveTab, ILanguageProvider language, bool preview)
        {
            _liveTab = liveTab;
            _language = language;
            _preview = preview;
            InitializeComponent();
        }

        /// <summary>
        /// Trimmed on each read, so the path passed to File.Exists and to the caller has no
        /// surrounding spaces.
        /// </summary>
        public string FileName { get { return textBoxCourseFile.Text.Trim(); } }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "IOF XML|*.xml|*.*|*.*";
                // The text box changes only when the user confirms the file dialog; a path typed
                // by hand stays after a cancel.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    textBoxCourseFile.Text = dlg.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty or missing path fails File.Exists, so OK then does nothing and shows no
            // message; Enter goes through the same check. The content is not checked as IOF XML
            // here.
            if (!File.Exists(FileName))
                return;
            // OK is reported only through this assignment, since buttonOK has no DialogResult set.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            labelCourseFile = new Label { Name = "labelCourseFile", Text = "Course file (IOF XML)", Location = new Point(12, 12), AutoSize = true };
            textBoxCourseFile = new TextBox { Name = "textBoxCourseFile", Location = new Point(12, 30), Width = 330 };
            buttonBrowse = new Button { Name = "buttonBrowse", Text = "...", Location = new Point(348, 28), Width = 30 };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(222, 66) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(303, 66), DialogResult = DialogResult.Cancel };
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { labelCourseFile, textBoxCourseFile, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(390, 101);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "LiveCourseFileForm";
            Text = "Course file";
        }
    }
}
