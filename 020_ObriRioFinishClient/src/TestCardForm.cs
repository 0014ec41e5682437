/*
 * Dialog for entering card data by hand: it shows the given text for editing. Read stores the
 * edited text in CardData and closes with OK, while Cancel closes without changing CardData.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.FinishClient
{
    public partial class TestCardForm : Form
    {
        public string CardData { get; set; }

        public TestCardForm(string badgeData)
        {
            InitializeComponent();
            this.textBoxCardData.Text = badgeData;
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            this.CardData = this.textBoxCardData.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
