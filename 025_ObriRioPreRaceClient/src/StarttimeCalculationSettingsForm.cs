/*
 * Dialog for StarttimePlanningForm's start time calculation: empty start slots between
 * categories, the first competition number (preset from the caller) and whether the first
 * category's interval is used. The values are read after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.LanguageHandling;

namespace ObriRio.PreRaceClient
{
    public class StarttimeCalculationSettingsForm : Form
    {
        private Label labelEmptyTimes;
        private NumericUpDown numericUpDownEmptyTimes;
        private Label labelFirstCompNo;
        private NumericUpDown numericUpDownFirstCompNo;
        private CheckBox checkBoxUseFirstCategoryInterval;
        private Button buttonOK;
        private Button buttonCancel;

        public StarttimeCalculationSettingsForm(int firstCompNo, LanguageHandler langHandler, string languageCode)
        {
            InitializeComponent();
            // Assigning a Value outside Minimum..Maximum throws ArgumentOutOfRangeException, so
            // the caller's number is clamped into 0 to 1000000 first; for example, -5 becomes 0
            // and 2000000 becomes 1000000.
            numericUpDownFirstCompNo.Value = Math.Max(numericUpDownFirstCompNo.Minimum, Math.Min(numericUpDownFirstCompNo.Maximum, firstCompNo));
        }

        /// <summary>Empty start times left between categories.</summary>
        public int EmptyTimes
        {
            // The control shows no decimal places and runs from 0 to 1000, so the int cast loses
            // nothing.
            get { return (int)numericUpDownEmptyTimes.Value; }
        }

        /// <summary>Competition number given to the first starter.</summary>
        public int FirstCompNo
        {
            get { return (int)numericUpDownFirstCompNo.Value; }
        }

        public bool UseFirstCategoryInterval
        {
            get { return checkBoxUseFirstCategoryInterval.Checked; }
        }

        /// <summary>
        /// OK and Cancel carry a DialogResult, so either button closes the dialog shown with
        /// ShowDialog with that result. Enter and Escape reach the same buttons through
        /// AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            labelEmptyTimes = new Label { Name = "labelEmptyTimes", Text = "Empty start times between categories", Location = new Point(12, 14), AutoSize = true };
            numericUpDownEmptyTimes = new NumericUpDown { Name = "numericUpDownEmptyTimes", Location = new Point(240, 12), Width = 80, Minimum = 0, Maximum = 1000 };
            labelFirstCompNo = new Label { Name = "labelFirstCompNo", Text = "First competition number", Location = new Point(12, 42), AutoSize = true };
            numericUpDownFirstCompNo = new NumericUpDown { Name = "numericUpDownFirstCompNo", Location = new Point(240, 40), Width = 80, Minimum = 0, Maximum = 1000000 };
            checkBoxUseFirstCategoryInterval = new CheckBox { Name = "checkBoxUseFirstCategoryInterval", Text = "Use the first category's interval", Location = new Point(12, 70), AutoSize = true };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(164, 104), DialogResult = DialogResult.OK };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(245, 104), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { labelEmptyTimes, numericUpDownEmptyTimes, labelFirstCompNo, numericUpDownFirstCompNo, checkBoxUseFirstCategoryInterval, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(332, 139);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "StarttimeCalculationSettingsForm";
            Text = "Start time calculation";
        }
    }
}
