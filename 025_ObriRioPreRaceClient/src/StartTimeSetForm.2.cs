/*
 * Modal dialog that collects a minimum competition number, a first start time and an interval. The
 * caller reads them through the read-only properties once DialogResult is OK.
 */
using System;
using System.Windows.Forms;

using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public partial class StartTimeSetForm : Form
    {
        int minCompNo;
        TimeSpan firstStart;
        TimeSpan interval;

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
            InitializeComponent();
            // Starting at Cancel means closing by any way other than a successful OK reports
            // Cancel.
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
                // If any value fails to parse, the form stays open with no message, and fields
                // parsed earlier keep their new values.
                if (!Int32.TryParse(textBoxMinCompNo.Text, out minCompNo))
                    return;                
                if(!TimeSpan.TryParse(maskedTextBoxFirstStart.Text, out firstStart))
                    return;                
                if(!TimeSpan.TryParse(maskedTextBoxInterval.Text, out interval))
                    return;                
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
