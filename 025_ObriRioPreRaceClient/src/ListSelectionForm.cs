/*
 * Modal picker. The constructor shows the prompt and fills the list. OK with a selection stores
 * that item's text in SelectedItem and closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves SelectedItem as the empty string.
 */
using System;
using System.Windows.Forms;


namespace ObriRio.PreRaceClient
{
    public partial class ListSelectionForm : Form
    {
        public String SelectedItem { get { return selectedItem; } }
        private String selectedItem = "";

        public ListSelectionForm(String[] items, String text)
        {
            InitializeComponent();
            labelText.Text = text;
            listBoxItems.Items.AddRange(items);            
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // With no item selected, OK does nothing and the dialog stays open.
            if (listBoxItems.SelectedIndex < 0)
            {
                return;
            }
            selectedItem = listBoxItems.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
