/*
 * Dialog that picks two different card numbers to swap. The constructor fills both boxes with the
 * positive card numbers from local data, but typing is also allowed, restricted to digits. OK
 * accepts only two positive, distinct integers, stores them in Card1 and Card2 and closes with
 * DialogResult.OK; any other input leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient
{
    public partial class CardSwitchForm : Form
    {
        public int Card1 { get; set; }
        public int Card2 { get; set; }

        public CardSwitchForm(LocalCompetitionData localDb)
        {
            InitializeComponent();
            // Set first so that closing by Cancel or the window button reports Cancel.
            DialogResult = DialogResult.Cancel;
            // With no local data both lists stay empty, but numbers can still be typed.
            if (localDb != null)
            {
                var cards = from c in localDb.GetAllCards() where c > 0 select c;
                comboBoxCards1.Items.AddRange(cards.Cast<object>().ToArray());
                comboBoxCards2.Items.AddRange(cards.Cast<object>().ToArray());
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            int card1, card2;
            // Typed values are accepted even when they are not in the list. Example: entering 5
            // and 5 fails the distinctness test below, and nothing happens.
            if (!string.IsNullOrWhiteSpace(comboBoxCards1.Text) && !string.IsNullOrWhiteSpace(comboBoxCards2.Text) && int.TryParse(comboBoxCards1.Text, out card1) && int.TryParse(comboBoxCards2.Text, out card2))
            {
                if (card1 > 0 && card2 > 0 && card1 != card2)
                {
                    Card1 = card1;
                    Card2 = card2;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void comboBoxCards1_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void comboBoxCards2_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }
    }
}
