/*
 * Shows one relay team in a fixed dialog where it can be edited and saved back to the competition
 * database. The constructor fills the controls from the given RelayPerson and hands its team
 * members to a TeamGrid hosted in panelGrid. Save runs a chain: CheckData validates the inputs
 * into a new Team, GetMessages compares it with the loaded team to build wakeup messages, and
 * DoSave confirms with the user and sends both through CompetitionDatabase. ModifiedContent tells
 * the caller whether a save went through.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.RepairClient.Relay
{
    public partial class TeamForm : Form
    {
        private TeamGrid grid;
        private RelayPerson relayPerson;
        private LocalCompetitionData localDb;
        private ILanguageProvider langProvider;
        private ILogProvider log;
        private CompetitionDatabase db;

        /// <summary>
        /// The controls must exist before LoadForm writes to them, and the grid is built last so it
        /// can place itself in panelGrid; the database object is created from databaseAddress and
        /// kept for the duplicate checks and the save.
        /// </summary>
        public TeamForm(RelayPerson relayPerson, LocalCompetitionData localDb, ILanguageProvider langProvider, ILogProvider log, string databaseAddress)
        {
            InitializeComponent();

            this.relayPerson = relayPerson;
            this.localDb = localDb;
            this.langProvider = langProvider;
            this.log = log;
            db = new CompetitionDatabase(databaseAddress, false);

            LoadForm();

            grid = new TeamGrid(panelGrid, this, langProvider, log, localDb);
            grid.Load(relayPerson.TeamPersons);
        }

        private void LoadForm()
        {
            // Selects the status first so the combo box always holds the six entries before any
            // other field is filled.
            LoadAndSelectStatuses(relayPerson.Team.CheckingStatus);

            if (relayPerson.Category != null)
            {
                this.labelCategory.Text = relayPerson.Category.Name;
            }

            this.textBoxName.Text = relayPerson.Team.ClubName;
            this.textBoxTeam.Text = relayPerson.Team.TeamNo.ToString();
            this.textBoxCompNo.Text = relayPerson.Team.CompNo.ToString();

            // The mask is set before Text so the formatted time is placed into the mask that
            // matches localDb.timingAccuracy.
            maskedTextBoxResult.Mask = Utilities.GetTimeMask((int)localDb.timingAccuracy);

            string time = Utilities.GetTime(relayPerson.Team.ResultTime, (int)localDb.timingAccuracy, true);

            if (time[1] != '\0')
            {
                time = "0" + time;
            }

            maskedTextBoxResult.Text = time;

            // The late box is ticked if at least one team member is late registered; the loop
            // stops at the first one found.
            foreach (Person person in relayPerson.TeamPersons)
            {
                if (person.LateRegistered)
                {
                    this.checkBoxLate.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Items are added in display order, which differs from the status codes, so the switch
        /// maps each code to its index, e.g. code 4 goes to index 1 and code 0 to index 5. An
        /// unknown code leaves nothing selected; CheckData then fails when it reads SelectedItem.
        /// </summary>
        private void LoadAndSelectStatuses(int status)
        {
            this.comboBoxStatus.Items.Add(new StatusWrapper(1, GetString("STATUS_ACCEPTED.Text")));
            this.comboBoxStatus.Items.Add(new StatusWrapper(4, GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text")));
            this.comboBoxStatus.Items.Add(new StatusWrapper(2, GetString("STATUS_DISQUALIFIED.Text")));
            this.comboBoxStatus.Items.Add(new StatusWrapper(3, GetString("STATUS_DNF.Text")));
            this.comboBoxStatus.Items.Add(new StatusWrapper(5, GetString("STATUS_DNS.Text")));
            this.comboBoxStatus.Items.Add(new StatusWrapper(0, GetString("STATUS_OPEN.Text")));

            switch (status)
            {
                case 1:
                    this.comboBoxStatus.SelectedIndex = 0;
                    break;

                case 4:
                    this.comboBoxStatus.SelectedIndex = 1;
                    break;

                case 2:
                    this.comboBoxStatus.SelectedIndex = 2;
                    break;
                case 3:
                    this.comboBoxStatus.SelectedIndex = 3;
                    break;
                case 5:
                    this.comboBoxStatus.SelectedIndex = 4;
                    break;
                case 0:
                    this.comboBoxStatus.SelectedIndex = 5;
                    break;
                default:
                    break;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            DoSave();
        }

        private string GetString(string name)
        {
            return this.langProvider.GetString(name);
        }
        
        #region EventHandler

        private void textBoxTeam_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set to true only after a save that reached the database and was accepted; stays false if
        /// the dialog is closed any other way.
        /// </summary>
        public bool ModifiedContent { get; private set; }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region SAVE

        /// <summary>
        /// A failed check shows COULD_NOT_SAVE_TEAM, valid input with no differences returns
        /// silently, and a No at the confirmation also returns without saving.
        /// </summary>
        private void DoSave()
        {
            bool changes;
            Team team;
            List<WakeupMessage> wakeupMessages;

            if (CheckData(out team, out wakeupMessages, out changes))
            {
                if (!changes)
                {
                    return;
                }

                if (Utilities.MessageBox(GetString("CONFIRM_SAVE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                bool connection;

                // A true result with connection false is reported as no connection; a true result
                // with a connection marks the content modified and closes the form; a false result
                // shows DATA_HAS_BEEN_MODIFIED and keeps the form open.
                if(this.db.DoRepairClientModifyTeam(team, wakeupMessages, out connection))
                {
                    if (!connection)
                    {
                        Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Asterisk);

                        return;
                    }

                    this.ModifiedContent = true;
                    Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Asterisk);
                    this.Close();
                }
                else
                {
                    Utilities.OkMessageBox(GetString("DATA_HAS_BEEN_MODIFIED.Text"), MessageBoxIcon.Asterisk);
                }

                return;
            }
           
            Utilities.OkMessageBox(GetString("COULD_NOT_SAVE_TEAM.Text"), MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Builds the edited team from a new Team made from the loaded one, so fields left
        /// untouched keep their loaded values. Any failed rule returns false; an exception, such as
        /// Convert.ToInt32 on a number above 2147483647, is logged and also returns false.
        /// </summary>
        private bool CheckData(out Team team, out List<WakeupMessage> messages, out bool changes)
        {
            changes = false;

            team = new Team(relayPerson.Team);
            messages = new List<WakeupMessage>();

            try
            {
                //Team name
                if (textBoxName.Text.Trim() == "")
                {
                    return false;
                }

                team.ClubName = textBoxName.Text.Trim();

                //CompNo

                int compNo;

                // An empty competition number keeps the loaded one. Only a positive number is
                // looked up; if FindTeam reports it for the current team's Id the save is refused,
                // while 0 or a negative value is stored without the lookup.
                if (textBoxCompNo.Text.Trim() != "")
                {
                    compNo = Convert.ToInt32(textBoxCompNo.Text.Trim());

                    if (compNo > 0 && this.db.FindTeam(compNo, this.relayPerson.Team.Id))
                    {
                        return false;
                    }

                    team.CompNo = compNo;
                }

                //Team No
                //check for duplicates 
                int teamNo = 0;

                // An empty team number becomes 0 and is still passed to the duplicate lookup
                // together with the category, the trimmed club name and the current team's Id.
                if (textBoxTeam.Text.Trim() != "")
                {
                    teamNo = Convert.ToInt32(textBoxTeam.Text.Trim());
                }

                if (this.db.FindTeam(relayPerson.Team.CategoryId, team.ClubName, teamNo, this.relayPerson.Team.Id))
                {
                    return false;
                }

                team.TeamNo = teamNo;

                //Time
                TimeSpan time;

                // The masked text is parsed at the local timing accuracy; text that does not parse
                // refuses the save rather than storing a time.
                if (Utilities.GetTime(maskedTextBoxResult.Text.Trim(), (int)localDb.timingAccuracy, out time))
                {
                    team.ResultTime = CalculationsHandler.GetTime(time, localDb.timingAccuracy);
                }
                else
                {
                    return false;
                }

                //Status
                team.CheckingStatus = ((StatusWrapper)this.comboBoxStatus.SelectedItem).Status;

                //Messages
                changes = GetMessages(relayPerson.Team, team, out messages);

                return true;
            }
            catch (Exception e)
            {
                log.FireLog("CheckData()" + e.Message);

                return false;
            }
        }

        /// <summary>
        /// Produces up to two messages: a new-result message when the time or status differs, and a
        /// modify message when club name, competition number, country or team number differs. The
        /// return value is true when at least one was made, and DoSave uses it to skip saving when
        /// nothing changed; e.g. a status change alone yields one message and true.
        /// </summary>
        private bool GetMessages(Team original, Team modified, out List<WakeupMessage> messages)
        {
            messages = new List<WakeupMessage>();

            if (original.ResultTime != modified.ResultTime || original.CheckingStatus != modified.CheckingStatus)
            {
                string message = WakeUpMessagesHelper.FormatNewTeamResultMessage(original.CategoryId, original.Id,
                                        modified.ResultTime, modified.CheckingStatus);

                WakeupMessage wake = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_TEAM_RESULT, message);

                messages.Add(wake);
            }

            if (original.ClubName != modified.ClubName || original.CompNo != modified.CompNo ||
                original.Country != modified.Country || original.TeamNo != modified.TeamNo)
            {
                string message = WakeUpMessagesHelper.FormatTeamModifyMessage(modified.Id, modified.CategoryId, modified.CompNo, modified.TeamNo, modified.ClubName, modified.Country);

                WakeupMessage wake = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_TEAM_MODIFY, message);

                messages.Add(wake);
            }

            return messages.Count > 0;
        }
        #endregion
    }
}
