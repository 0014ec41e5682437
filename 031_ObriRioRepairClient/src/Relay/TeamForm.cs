/*
 * Edits one relay team. The constructor loads the team's status, category, name, numbers, result
 * time and late flag into the controls. For one competition subtype it also lists missing punches,
 * and it fills a TeamGrid with the members. On save, CheckData validates the fields and builds an
 * edited Team, and GetMessages adds wake-up messages. DoSave then asks for confirmation and writes
 * both with db.DoRepairClientModifyTeam. ModifiedContent turns true only after a write that
 * reports a server connection, so the opener can tell whether anything was stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Linq;
using System.Windows.Forms;

using ObriRio.RepairClient.Relay;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using SPORTidentReader;
using ObriRio.DrameTra;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
using ObriRio.CalculationManager;

namespace ObriRio.RepairClient.Relay
{
    public partial class TeamForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read by the opener after the dialog closes. It stays false on a close without saving, on
        /// a save with no changes and on a write that reports no server connection.
        /// </summary>
        public bool ModifiedContent { get; private set; }

        private TeamGrid grid;
        /// <summary>
        /// Supplies the team, its members, category and course. Its Team is the unedited original
        /// that GetMessages compares the edited copy against.
        /// </summary>
        private RelayPerson relayPerson;
        /// <summary>
        /// Supplies the timing accuracy, the competition subtype and the course table; this form
        /// only reads from it.
        /// </summary>
        private LocalCompetitionData localDb;
        private ILanguageProvider langProvider;
        private ILogProvider log;
        /// <summary>
        /// The form's own database object, built from databaseAddress. It serves the duplicate
        /// checks in CheckData, the punch lookup and the final write.
        /// </summary>
        private CompetitionDatabase db;
        /// <summary>
        /// The controls are filled by LoadForm first, including the database read for missing
        /// punches. Then the grid is created on panelGrid and loaded with the members in list
        /// order, which the grid shows as legs.
        /// </summary>
        public TeamForm(RelayPerson relayPerson, LocalCompetitionData localDb, ILanguageProvider langProvider, ILogProvider log, string databaseAddress)
        {
            InitializeComponent();

            this.relayPerson = relayPerson;
            this.localDb = localDb;
            this.langProvider = langProvider;
            this.log = log;

            this.db = new CompetitionDatabase(databaseAddress, false);

            LoadForm();

            grid = new TeamGrid(panelGrid, this, langProvider, log, localDb);
            grid.Load(relayPerson.TeamPersons);
        }

        private void LoadForm()
        {
            LoadAndSelectStatuses(relayPerson.Team.CheckingStatus);
          
            if (relayPerson.Category != null) 
            {
                labelCategory.Text = relayPerson.Category.Name;
            }
            textBoxName.Text = relayPerson.Team.ClubName;
            textBoxTeam.Text = relayPerson.Team.TeamNo.ToString();
            textBoxCompNo.Text = relayPerson.Team.CompNo.ToString();
            // The mask is set before Text is assigned below, so the formatted time is applied
            // under the mask for the competition's timing accuracy.
            maskedTextBoxResult.Mask = Utilities.GetTimeMask((int)localDb.timingAccuracy);

            // The stored team result is formatted with the same accuracy that CheckData later uses
            // to parse the box back.
            string time = Utilities.GetTime(relayPerson.Team.ResultTime, (int)localDb.timingAccuracy, true);
            if (time[1] != '\0') time = "0" + time;
            maskedTextBoxResult.Text = time; 

            // The box is checked if at least one member is late-registered; the loop stops at the
            // first one found.
            foreach (Person person in relayPerson.TeamPersons)
            {
                if (person.LateRegistered)
                {
                    checkBoxLate.Checked = true;
                    break;
                }
            }

            LoadingMissingPunchesForPartio();
        }

        /// <summary>
        /// Runs only when competitionSubType is 1; for other values the group box keeps its
        /// designer settings. It builds one line per member who misses meaningful controls and one
        /// line per member with no results. A last line lists the course controls no member
        /// punched. Example: with controls 31, 32 and 33, where member A punched 31 and B punched
        /// 32, the team line reads "33 ".
        /// </summary>
        private void LoadingMissingPunchesForPartio()
        {

            if (localDb.competitionSubType == 1)
            {
                // Fetches every member's punches in one call, keyed by person id. Member ids 12,
                // 15 and 20 give "12,15,20".
                string personIds = string.Join(",", relayPerson.TeamPersons.Select(p => p.Id));
                Dictionary<int, List<Results>> personsAndResults = db.GetResultsOfPersons(personIds);

                Course course = relayPerson.Course;

                List<string> usedControlCodes = new List<string>();

                StringBuilder personsWhoHasPunchesMissing = new StringBuilder();

                foreach (Person person in relayPerson.TeamPersons)
                {
                    // Members absent from the returned dictionary get the fixed no-results line
                    // instead of a list of controls.
                    if (personsAndResults.ContainsKey(person.Id))
                    {
                        foreach (Results result in personsAndResults[person.Id])
                        {
                            // Each punch maps to the first course control point whose punch codes
                            // include it, and that control code is added once to the team-wide
                            // set. Punches that match no control point are ignored.
                            Controlpoint controlPoints = course.ControlPoints.Values
                                .FirstOrDefault(c => c.Punchcodes.Contains(result.PunchCode));

                            if (controlPoints != null && !usedControlCodes.Contains(controlPoints.Controlcode))
                            {
                                usedControlCodes.Add(controlPoints.Controlcode);
                            }
                        }

                        string personMissingPunches = "";
                        // Per member, only control points with IsMeaningful above zero count. A
                        // control is missing when none of the member's punch codes appears among
                        // its punch codes.
                        foreach (Course.ControlpointInfo courseControlpointInfo in course.ControlpointInfos.Values)
                        {
                            if (courseControlpointInfo.IsMeaningful > 0)
                            {
                                bool foundPunch = false;
                                foreach (Results result in personsAndResults[person.Id])
                                {
                                    if (courseControlpointInfo.Controlpoint.Punchcodes.Contains(result.PunchCode))
                                    {
                                        foundPunch = true;
                                        break;
                                    }
                                }

                                if (!foundPunch)
                                {
                                    // Codes are joined with trailing spaces, so a member line
                                    // reads like "Name: 31 33 ".
                                    personMissingPunches += courseControlpointInfo.Controlpoint.Controlcode + " ";
                                }
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(personMissingPunches))
                        {
                            personsWhoHasPunchesMissing.AppendLine($"{person.Name}: {personMissingPunches}");
                        }
                    }
                    else
                    {
                        personsWhoHasPunchesMissing.AppendLine($"{person.Name}: tuloksia ei löytynyt");
                    }
                }

                string missingControlsForTeam = "";
                // The team-wide pass runs over course.ControlPoints, not the meaningful-only
                // ControlpointInfos used per member. So every control point that no member punched
                // is listed here.
                foreach (KeyValuePair<int, Controlpoint> controlPoints in course.ControlPoints)
                {
                    if (!usedControlCodes.Contains(controlPoints.Value.Controlcode))
                    {
                        missingControlsForTeam += controlPoints.Value.Controlcode + " ";
                    }
                }

                if (!string.IsNullOrWhiteSpace(missingControlsForTeam))
                {
                    // The team line is prefixed with relayPerson.Team's string form only when
                    // member lines come before it; otherwise the codes stand alone.
                    if(personsWhoHasPunchesMissing.Length > 0)
                    {
                        personsWhoHasPunchesMissing.AppendLine($"{relayPerson.Team}: {missingControlsForTeam}");
                    }
                    else
                    {
                        personsWhoHasPunchesMissing.AppendLine($"{missingControlsForTeam}");
                    }
                }

                string missingPunchText = personsWhoHasPunchesMissing.ToString();
                // The group box is made visible only when some text was built.
                if (!string.IsNullOrWhiteSpace(missingPunchText))
                {
                    groupBoxMissingControls.Visible = true;
                    textBoxMissingPunches.Text = missingPunchText;
                }
            }
        }

        /// <summary>
        /// Adds the six statuses in a display order that differs from their numeric codes. The
        /// switch maps each code to the index where it was added: code 4 is item 1 and code 0 is
        /// item 5. Any code outside 0 to 5 leaves no item selected. CheckData saves the selected
        /// item's Status, not its index.
        /// </summary>
        private void LoadAndSelectStatuses(int status)
        {
            comboBoxStatus.Items.Add(new StatusWrapper(1, GetString("STATUS_ACCEPTED.Text")));
            comboBoxStatus.Items.Add(new StatusWrapper(4, GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text")));
            comboBoxStatus.Items.Add(new StatusWrapper(2, GetString("STATUS_DISQUALIFIED.Text")));
            comboBoxStatus.Items.Add(new StatusWrapper(3, GetString("STATUS_DNF.Text")));
            comboBoxStatus.Items.Add(new StatusWrapper(5, GetString("STATUS_DNS.Text")));
            comboBoxStatus.Items.Add(new StatusWrapper(0, GetString("STATUS_OPEN.Text")));

            switch (status)
            {
                case 1:
                    comboBoxStatus.SelectedIndex = 0;
                    break;
                case 4:
                    comboBoxStatus.SelectedIndex = 1;
                    break;
                case 2:
                    comboBoxStatus.SelectedIndex = 2;
                    break;
                case 3:
                    comboBoxStatus.SelectedIndex = 3;
                    break;
                case 5:
                    comboBoxStatus.SelectedIndex = 4;
                    break;
                case 0:
                    comboBoxStatus.SelectedIndex = 5;
                    break;
            }
        }

        #region Events

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            DoSave();
        }

        #endregion

        #region Private help methods

        private string GetString(string name)
        {
            return langProvider.GetString(name);
        }

        #endregion

        /// <summary>
        /// Keystrokes are filtered by Utilities.AllowOnlyNumbersInTextBox. Text that still fails to
        /// parse makes Convert.ToInt32 in CheckData throw; that is caught there and reported as a
        /// failed save.
        /// </summary>
        private void textBoxTeam_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Same keystroke filter as the team number box; the value is parsed in CheckData.
        /// </summary>
        private void textBoxCompNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        /// <summary>
        /// Invalid data shows COULD_NOT_SAVE_TEAM. Valid but unchanged data, or a No to the
        /// confirmation, returns silently with the dialog still open. A write that returns false
        /// shows DATA_HAS_BEEN_MODIFIED and keeps the dialog open for another try.
        /// </summary>
        private void DoSave()
        {
            bool changes;
            Team team;
            List<WakeupMessage> messages;
            if (CheckData(out team, out messages, out changes))
            {
                if (!changes)
                {
                    return;
                }

                if (Utilities.MessageBox(GetString("CONFIRM_SAVE.Text"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                bool serverConnection;
                // Even when the write returns true, a missing server connection is reported and
                // the dialog stays open without setting ModifiedContent.
                if (db.DoRepairClientModifyTeam(team, messages, out serverConnection))
                {
                    if (!serverConnection)
                    {
                        Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);                   
                        return;
                    }

                    // Set before Close so the opener can read it once the dialog is gone.
                    this.ModifiedContent = true;

                    Utilities.OkMessageBox(GetString("READY.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                    Close();
                }
                else
                {
                    Utilities.OkMessageBox(GetString("DATA_HAS_BEEN_MODIFIED.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                Utilities.OkMessageBox(GetString("COULD_NOT_SAVE_TEAM.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Returns false in five cases, with changes left false: an empty name; a competition
        /// number above zero already held by another team; a team number already used in the
        /// category under the same name; an unparsable result time; or any exception, which is
        /// logged. On true, team holds the edited values and changes tells whether GetMessages
        /// produced a message.
        /// </summary>
        private bool CheckData(out Team team, out List<WakeupMessage> messages, out bool changes)
        {
            changes = false;

            // Edits go to a new Team built from the original, because GetMessages compares the two
            // afterwards.
            team = new Team(relayPerson.Team);
            messages = new List<WakeupMessage>();

            try
            {
                //Name
                if (textBoxName.Text.Trim() == "")
                {
                    return false;
                }
                team.ClubName = textBoxName.Text.Trim();

                if (textBoxCompNo.Text.Trim() != "")
                {
                    // Convert.ToInt32 throws on text that is not a whole number in Int32 range,
                    // such as "99999999999". The catch below turns that into false.
                    int compNo = Convert.ToInt32(textBoxCompNo.Text.Trim());

                    // Zero means no competition number, so the duplicate check is skipped for it.
                    // The team's own id is passed so the team does not clash with itself.
                    if (compNo > 0)
                    {
                        if (db.FindTeam(compNo, relayPerson.Team.Id))
                        {
                            return false;
                        }
                    }

                    team.CompNo = compNo;
                }
                else
                {
                    team.CompNo = 0;
                }

                //Team
                int teamNo = 0;
                // An empty team number becomes 0, and that 0 still goes through the duplicate
                // check below.
                if (textBoxTeam.Text.Trim() != "")
                {
                    teamNo = Convert.ToInt32(textBoxTeam.Text.Trim());
                }
                // Uniqueness holds per category and club name, leaving out this team's own id. Any
                // match blocks the save.
                if (db.FindTeam(relayPerson.Team.CategoryId, team.ClubName, teamNo, relayPerson.Team.Id) != null)
                {
                    return false;
                }
                team.TeamNo = teamNo;

                //Result
                TimeSpan resultTime;
                // Parses the masked text with the competition's timing accuracy.
                // CalculationsHandler.GetTime then turns the TimeSpan into the stored result form.
                if (Utilities.GetTime(maskedTextBoxResult.Text.Trim(), (int)localDb.timingAccuracy, out resultTime))
                {
                    team.ResultTime = CalculationsHandler.GetTime(resultTime, localDb.timingAccuracy);
                }
                else
                {
                    return false;
                }

                //Status
                team.CheckingStatus = ((StatusWrapper)comboBoxStatus.SelectedItem).Status;

                // Changes are judged only by the messages, so an edit to a field that GetMessages
                // does not compare does not count as a change.
                changes = GetMessages(relayPerson.Team, team, out messages);

                return true;
            }
            catch (Exception ex)
            {
                // Only failures that throw are logged here; the other false returns above leave no
                // log entry.
                log.FireLog("CheckData()" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds at most two messages. A new-team-result message is added when the result time or
        /// status differs; it carries the original category and id with the modified result and
        /// status. A team-modify message is added when the club name, competition number, country
        /// or team number differs. Example: changing only the status from 0 to 1 yields one result
        /// message and returns true.
        /// </summary>
        private bool GetMessages(Team original, Team modified, out List<WakeupMessage> messages)
        {
            messages = new List<WakeupMessage>();     
            
            if(original.ResultTime != modified.ResultTime || original.CheckingStatus != modified.CheckingStatus)
            {
                string msg = WakeUpMessagesHelper.FormatNewTeamResultMessage(original.CategoryId, original.Id, modified.ResultTime, modified.CheckingStatus);
                WakeupMessage wum = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_TEAM_RESULT, msg);
                messages.Add(wum);
            }

            if (original.ClubName != modified.ClubName || original.CompNo != modified.CompNo || original.Country != modified.Country || original.TeamNo != modified.TeamNo)
            {
                string msg = WakeUpMessagesHelper.FormatTeamModifyMessage(modified.Id, modified.CategoryId, modified.CompNo, modified.TeamNo, modified.ClubName, modified.Country);
                WakeupMessage wum = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_TEAM_MODIFY, msg);
                messages.Add(wum);
            }

            return messages.Count > 0;
        }
    }

    /// <summary>
    /// Pairs a status code with its localized text. ToString returns the text, which the ComboBox
    /// displays, while CheckData reads Status from the selected item.
    /// </summary>
    class StatusWrapper
    {
        public int Status { get; set; }
        public string Description { get; set; }

        public StatusWrapper(int status, string description)
        {
            Status = status;
            Description = description;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
