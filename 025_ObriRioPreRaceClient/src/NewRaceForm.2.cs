/*
 * Dialog that either edits the competition stored in the database at the given path or creates a
 * new competition database file from a bundled template. The constructor picks the mode: edit mode
 * fills the fields from the stored competition, and create mode shows the competition-type options
 * and disables multiday or relay choices the license does not allow. Field and radio-button
 * handlers set a shared changed flag, which the OK handler reads so it can skip saving untouched
 * edits. OK validates the input and saves. In create mode it writes one competition per day. It
 * then closes with DialogResult.OK, and every other way out leaves Cancel.
 */
using System;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.UserRightsHandler;

namespace ObriRio.PreRaceClient {
	public partial class NewRaceForm : Form {
		/// <summary>
		/// True when editing the competition in databasePath, false when creating a new database;
		/// fixed for the dialog's lifetime.
		/// </summary>
		private bool modify;
		/// <summary>
		/// In create mode this is replaced by the file chosen in the save dialog, so callers read
		/// DatabasePath after an OK result to find the new file.
		/// </summary>
		private string databasePath = "";
        /// <summary>
        /// Set by every field and accuracy handler, and cleared once at the end of the constructor.
        /// </summary>
        private bool dataHasChanged;
		private LanguageHandler langHandler;
		private string languageCode;
        private int license;

        /// <summary>
        /// Can be true even when the dialog was cancelled, since it only records that a field was
        /// touched.
        /// </summary>
        public bool DataWasModified
        {
            get { return dataHasChanged; }
        }

        public string DatabasePath
        {
            get { return databasePath; }
        }

		public NewRaceForm(bool modify, string databasePath, LanguageHandler langHandler, string languageCode, int license)
		{
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			this.modify = modify;
            this.databasePath = databasePath;
            this.license = license;

			InitializeComponent();
			
            if (modify) 
            {
                LoadCompetition();
			}
            else
            {
                groupBoxCompetitionType.Visible = true;

                // A license of 0 leaves the days and relay controls enabled, the same as a valid
                // multiday or relay license.
                if (!UserRights.IsValidMultidayLicense(this.license) && this.license != 0)
                {
                    labelDays.Enabled = false;
                    numericUpDownDays.Enabled = false;
                }
                if (!UserRights.IsValidRelayLicense(this.license) && this.license != 0)
                {
                    radioButtonRelay.Enabled = false;
                }
            }

			// Filling fields in LoadCompetition fires the TextChanged handlers, so the flag is
			// reset after loading. Without this, an untouched edit would still be saved.
			dataHasChanged = false;
			// Closing with the window's close button therefore reports Cancel; only CloseOK
			// switches it to OK.
			DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// Copies the stored competition into the controls. It then locks controls whose values
        /// should not change at this stage.
        /// </summary>
        private void LoadCompetition()
        {
            CompetitionDatabase rdb = new CompetitionDatabase(databasePath);

            Competition competition = rdb.GetCompetition();

            textBoxName.Text = competition.Name;
            textBoxLocation.Text = competition.Place;
            textBoxOrganizer.Text = competition.Organizer;
            dateTimePickerDate.Text = competition.CompetitionDate.ToShortDateString();
            // The start time is shown as two-digit hours and minutes, for example 9 h 5 min
            // becomes "09:05", which matches the positions parsed back on OK.
            maskedTextBoxStartTime.Text = String.Format("{0:00}:{1:00}", competition.StartTime.Hours, competition.StartTime.Minutes);

            Competition.TimingAccuracy accuracy = competition.GetTimingAccuracy();
            switch (accuracy)
            {
                case Competition.TimingAccuracy.Tenth:
                    radioButtonTenthOfASecond.Checked = true;
                    break;
                case Competition.TimingAccuracy.Hundredth:
                    radioButtonHundredOfASecond.Checked = true;
                    break;
                case Competition.TimingAccuracy.Second:
                    radioButtonSecond.Checked = true;
                    break;

            }

            // Type 2 is the value written for competitions created with more than one day, so only
            // those show the day label.
            if (competition.CompetitionType == 2)
            {
                labelCompetitionDay.Visible = true;
            }

            // Timing accuracy is locked once the current day has results, or for type 3, the value
            // written for relay competitions.
            if (rdb.DayHasResults(Database.CurrentCompetitionDay) || competition.CompetitionType == 3)
            {
                groupBoxTimingAccuracy.Enabled = false;
            }
        }

		private void ButtonOKClick(object sender, EventArgs e)
		{
			if(modify) {
                // An edit dialog closed without any change returns OK but writes nothing.
                if (!dataHasChanged)
                {
                    CloseOK();
                    return;
                }

				if(!DataIsOK())
					return;
				try {
                    CompetitionDatabase rdb = new CompetitionDatabase(databasePath);
                    Competition oldCompetition = rdb.GetCompetition();

                    string competitionName = textBoxName.Text;
                    string place = textBoxLocation.Text;
                    string organizer = textBoxOrganizer.Text;
                    DateTime competitionDate = dateTimePickerDate.Value;
                    int startTimeHours = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(0, 2));
                    int startTimeMinutes = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(3, 2));

                    TimeSpan startTime = new TimeSpan(startTimeHours, startTimeMinutes, 0);

                    Competition.TimingAccuracy accuracy = GetTimingAccuracy();

					// The stored day number and competition type are copied from the old record,
					// so editing cannot change them; the day id comes from the current competition
					// day.
					Competition newCompetition = new Competition(
                        Database.CurrentCompetitionDay.CompetitionDay,
                        competitionName, place, organizer, competitionDate,
                        14, startTime,
						"", 0,
                        oldCompetition.DayNumber, oldCompetition.CompetitionType);
                    newCompetition.SetTimingAccuracy(accuracy);

					if(rdb != null && newCompetition != null) {
                        rdb.ModifyCompetition(newCompetition);
					}
				}
				catch (Exception ex) {
					ErrorHandler.ReportError(22, ex);
					return;
				}

                CloseOK();
            }
			else {
				if(!DataIsOK())
					return;

				// Create mode. Validation runs before the save dialog, so the user is not asked
				// for a file when the fields are incomplete.
				saveFileDialogRace.Filter = GetString("EDB_FILTER.Text");
				saveFileDialogRace.CheckPathExists = true;

				if (saveFileDialogRace.ShowDialog() == DialogResult.OK)
				{
					// The comparison ignores case, so choosing the database currently in use under
					// any casing is refused instead of overwritten.
					if (String.Equals(databasePath.ToLower(), saveFileDialogRace.FileName.ToLower()))
					{
                        Utilities.OkMessageBox(GetString("CURRENT_COMPETITION2.Text"), MessageBoxIcon.Asterisk);
						return;
					}

					databasePath = saveFileDialogRace.FileName;

					string resultsPath = System.Windows.Forms.Application.StartupPath + @"\BaseDatabases\COMPETITION.EDB";

					try
					{
                        // The template is copied over any existing file at the chosen path,
                        // because overwrite is true.
                        System.IO.File.Copy(resultsPath, databasePath, true);
                        Competition.TimingAccuracy accuracy = GetTimingAccuracy();
                        // One competition is added per day. Day i+1 gets the picked date plus i
                        // days, so a 3-day event gets the date, date+1 and date+2 with day numbers
                        // 1, 2 and 3.
                        for (int i = 0; i < numericUpDownDays.Value; i++)
                        {
                            CompetitionDatabase rdb = new CompetitionDatabase(databasePath);

                            string competitionName = textBoxName.Text;
                            string place = textBoxLocation.Text;
                            string organizer = textBoxOrganizer.Text;
                            DateTime competitionDate = dateTimePickerDate.Value;

                            if (i > 0)
                            {
                                competitionDate = competitionDate.AddDays(i);
                            }

                            int startTimeHours = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(0, 2));
                            int startTimeMinutes = Convert.ToInt32(maskedTextBoxStartTime.Text.Substring(3, 2));

                            TimeSpan startTime = new TimeSpan(startTimeHours, startTimeMinutes, 0);

                            // Relay wins over the day count. The relay option also forces the day
                            // count back to 1 through radioButtonPersonal_CheckedChanged, so type
                            // 3 is always single-day.
                            int competitionType = 1;
                            if (radioButtonRelay.Checked)
                            {
                                competitionType = 3;
                            }
                            else if (numericUpDownDays.Value > 1)
                            {
                                competitionType = 2;
                            }

                            Competition competition = new Competition(
                                0,
                                competitionName, place, organizer, competitionDate,
                                14, startTime,
                                "", 0, i + 1, competitionType);

                            competition.SetTimingAccuracy(accuracy);

                            rdb.AddCompetition(competition);
                        }
					}
					catch (Exception ex)
					{
						ErrorHandler.ReportError(23, ex);
						return;
					}
					CloseOK();
				}
			}
		}

        /// <summary>
        /// Maps the radio buttons to an accuracy. Whole seconds is the fallback when neither tenth
        /// nor hundredth is checked.
        /// </summary>
        private Competition.TimingAccuracy GetTimingAccuracy()
        {
            Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.Second;
            if (radioButtonTenthOfASecond.Checked)
            {
                accuracy = Competition.TimingAccuracy.Tenth;
            }
            else if (radioButtonHundredOfASecond.Checked)
            {
                accuracy = Competition.TimingAccuracy.Hundredth;
            }

            return accuracy;
        }

		private void CloseOK()
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void ButtonCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Checks location, name, date and start time in that order. It shows a message for the
		/// first failure only and returns false.
		/// </summary>
		private bool DataIsOK()
		{
			if("" == textBoxLocation.Text) {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_LOCATION.Text"), MessageBoxIcon.Exclamation);
				return false;
			}

			if("" == textBoxName.Text) {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_NAME.Text"), MessageBoxIcon.Exclamation);
				return false;
			}

			if ("" == dateTimePickerDate.Text) {
                Utilities.OkMessageBox(GetString("FILL_COMPETITION_DATE.Text"), MessageBoxIcon.Exclamation);
				return false;
			}

			try {
				String startTime = maskedTextBoxStartTime.Text;
				// The start time is read as characters 0–1 for hours and 3–4 for minutes. Text too
				// short or not numeric throws, and so does an out-of-range value such as "24:00";
				// all of these land in the catch below.
				int startTimeHours = Convert.ToInt32(startTime.Substring(0, 2));
				int startTimeMinutes = Convert.ToInt32(startTime.Substring(3, 2));

				if (startTimeHours < 0 || startTimeHours > 23 || startTimeMinutes < 0 || startTimeMinutes > 59) { throw new Exception(); }
			}
			catch {
                Utilities.OkMessageBox(GetString("STARTTIME_IS_INVALID.Text"), MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}

		private void TextBoxNameTextChanged(object sender, EventArgs e)
		{
			dataHasChanged = true;
		}

		private void TextBoxLocationTextChanged(object sender, EventArgs e)
		{
			dataHasChanged = true;
		}

		private void DateTimePickerDateValueChanged(object sender, EventArgs e)
		{
			dataHasChanged = true;
		}

		private void TextBoxOrganizerTextChanged(object sender, EventArgs e)
		{
			dataHasChanged = true;
		}

		private void MaskedTextBoxStartTimeTextChanged(object sender, EventArgs e)
		{
			dataHasChanged = true;
		}

		private string GetString(string name)
		{
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

		/// <summary>
		/// Opens the help page for the current mode. A help failure is only traced, so the dialog
		/// stays usable.
		/// </summary>
		private void PictureBoxNewCompetitionHelpClick(object sender, EventArgs e)
		{
			try {
                if (modify)
                {
                    Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/competition/modify_competition.htm");
                }
                else
                {
                    Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/competition/new_competition.htm");
                }
			}
			catch (Exception ex) {
				ErrorHandler.Trace(ex);
			}
		}

		/// <summary>
		/// Runs on every activation, so the title and day label are reset each time the dialog
		/// regains focus.
		/// </summary>
		private void NewRaceFormActivated(object sender, EventArgs e)
		{
			if(modify) {
                Text = GetString("COMPETITION_MODIFY.Text");
                labelCompetitionDay.Text = String.Format(GetString("COMPETITION_DAY.Text"), Database.CurrentCompetitionDay.CompetitionDay);
			}
			else {
                Text = GetString("NEW_COMPETITION.Text");
			}
		}

        /// <summary>
        /// Leaving the personal option resets the days to 1 and disables the control. Returning to
        /// it re-enables the control only under a multiday license or license 0.
        /// </summary>
        private void radioButtonPersonal_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonPersonal.Checked)
            {
                if (UserRights.IsValidMultidayLicense(license) || license == 0)
                {
                    numericUpDownDays.Enabled = true;
                    labelDays.Enabled = true;
                }
            }
            else
            {
                numericUpDownDays.Value = 1;
                numericUpDownDays.Enabled = false;
                labelDays.Enabled = false;
            }
        }

        private void radioButtonSecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void radioButtonTenthOfASecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        private void radioButtonHundredOfASecond_CheckedChanged(object sender, EventArgs e)
        {
            dataHasChanged = true;
        }

        /// <summary>
        /// Relay limits timing to whole seconds by disabling the finer options. Checking the
        /// seconds button also marks the data as changed through its own handler.
        /// </summary>
        private void radioButtonRelay_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonHundredOfASecond.Enabled = !radioButtonRelay.Checked;
            radioButtonTenthOfASecond.Enabled = !radioButtonRelay.Checked;
            if (radioButtonRelay.Checked)
            {
                radioButtonSecond.Checked = true;
            }
        }
    }
}
