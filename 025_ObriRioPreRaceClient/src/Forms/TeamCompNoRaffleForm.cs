/*
 * Dialog that chooses how team competition numbers are given; after OK, RaffleType holds the
 * chosen TeamCompNoRaffler.RaffleTypes value. Used by TeamsTab.SetTeamNumbers_ButtonPressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Forms
{
    public class TeamCompNoRaffleForm : Form
    {
        private RadioButton radioButtonClubsInAlphabeticalOrder;
        private RadioButton radioButtonRandomButKeepTeamOrder;
        private RadioButton radioButtonAscendingNumbers;
        private Button buttonOK;
        private Button buttonCancel;

        public TeamCompNoRaffleForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The radio buttons share one container, so only one is checked at a time. The
        /// alphabetical option, checked by default, is also the fallback whenever neither of the
        /// other two is checked.
        /// </summary>
        public TeamCompNoRaffler.RaffleTypes RaffleType
        {
            get
            {
                if (radioButtonRandomButKeepTeamOrder.Checked)
                    return TeamCompNoRaffler.RaffleTypes.ERandomButKeepTeamOrderWithinCategory;
                if (radioButtonAscendingNumbers.Checked)
                    return TeamCompNoRaffler.RaffleTypes.EJustAddAscendingNumbersToAllTeams;
                return TeamCompNoRaffler.RaffleTypes.EClubsInAlphabeticalOrderWithinCategory;
            }
        }

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult values with no validation,
        /// since one option is always checked.
        /// </summary>
        private void InitializeComponent()
        {
            radioButtonClubsInAlphabeticalOrder = new RadioButton { Name = "radioButtonClubsInAlphabeticalOrder", Text = "Clubs in alphabetical order within category", Location = new Point(12, 12), AutoSize = true, Checked = true };
            radioButtonRandomButKeepTeamOrder = new RadioButton { Name = "radioButtonRandomButKeepTeamOrder", Text = "Random, but keep team order within category", Location = new Point(12, 38), AutoSize = true };
            radioButtonAscendingNumbers = new RadioButton { Name = "radioButtonAscendingNumbers", Text = "Ascending numbers to all teams", Location = new Point(12, 64), AutoSize = true };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(166, 100), DialogResult = DialogResult.OK };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(247, 100), DialogResult = DialogResult.Cancel };
            Controls.Add(radioButtonClubsInAlphabeticalOrder);
            Controls.Add(radioButtonRandomButKeepTeamOrder);
            Controls.Add(radioButtonAscendingNumbers);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(334, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "TeamCompNoRaffleForm";
            Text = "Team numbers";
        }
    }
}
