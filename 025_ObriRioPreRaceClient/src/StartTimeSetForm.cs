/*
 * Shows a modal dialog that collects the lowest competitor number, the first start time and the
 * start interval, and exposes them as read-only properties. The dialog result starts as Cancel and
 * only a fully parsed OK switches it to OK, so callers should read the properties only after
 * ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public partial class StartTimeSetForm : System.Windows.Forms.Form
    {
        private int minCompNo;
        private TimeSpan firstStart;
        private TimeSpan interval;

        public int MinCompNo
        {
            get { return minCompNo; }
        }

        public TimeSpan FirstStart
        {
            get { return firstStart; }
        }

        public TimeSpan Interval
        {
            get { return interval; }
        }

        public StartTimeSetForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Closing by the window button or buttonCancel leaves this Cancel; only buttonOk_Click
            // changes it.
            DialogResult = DialogResult.Cancel;
        }
        private void textBoxMinCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failed parse or exception returns without closing, so the form stays open
                // for correction and the result stays Cancel; the fields may already hold partly
                // updated values.
                if (!int.TryParse(textBoxMinCompNo.Text, out minCompNo)) return;
                if (!Utilities.TimeSpanTryParse(maskedTextBoxFirstStart.Text, out firstStart)) return;
                if (!Utilities.TimeSpanTryParse(maskedTextBoxInterval.Text, out interval)) return;
            }
            catch
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
