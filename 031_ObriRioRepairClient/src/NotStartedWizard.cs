/*
 * Lets staff collect competitors of the current competition day into a list by card number or bib
 * number, then mark them all as not started in one database call. DoSearchAndAdd queries by
 * whichever box is filled and appends one list item per matching person, and Remove drops the
 * selected item. Save and close builds a new-result wakeup message for each queued person and sets
 * its checking status. It asks for confirmation when any of them already has a result, then passes
 * the persons, keyed by Id, together with the messages to DoRepairClientModify. The form closes
 * only when the list is empty or that call succeeds with a connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient
{
	public partial class NotStartedWizard : System.Windows.Forms.Form {
		private CompetitionDatabase db;
		/// <summary>
		/// This may be null, in which case GetString returns empty strings for every prompt.
		/// </summary>
		private LanguageHandling.LanguageHandler langHandler;
		private string languageCode;

		public NotStartedWizard(CompetitionDatabase db, LanguageHandling.LanguageHandler langHandler, string languageCode) {
			
			this.InitializeComponent();
			
			this.db = db;
			this.langHandler = langHandler;
			this.languageCode = languageCode;
		}

		private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e) {
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e) {
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		void ButtonSearchAndAddClick(object sender, EventArgs e)
		{
			DoSearchAndAdd();
		}

		private void buttonSaveAndClose_Click(object sender, System.EventArgs e) {
			try {
				if (listBoxNotStarted.Items.Count > 0) {
					bool hasResults = false;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					List<WakeupMessage> wakeupMessages = new List<WakeupMessage>();
					Dictionary<int, PersonWrapper> personsById = new Dictionary<int, PersonWrapper>();
					foreach (NotStartedPerson item in this.listBoxNotStarted.Items) {
						string message = WakeUpMessagesHelper.FormatNewResultMessage(item.CategoryId, item.SubCategoryId, item.Id, -1, -1, -1, -1, -1, -1);
						WakeupMessage wum = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, message);
						wakeupMessages.Add(wum);
						item.CheckingStatus = 5;	// Mark for deletion.
						PersonWrapper pp = new PersonWrapper(item.Person, null);
						// A person queued twice makes Add throw on the repeated Id; the catch then
						// reports it and nothing is saved.
						personsById.Add(item.Id, pp);
						// A positive ResultTime means the person already has a result, which
						// triggers the confirmation below.
						if (item.Person.ResultTime > 0) {
							hasResults = true;
						}
					}
					// Answering No leaves the list as it is, so staff can remove entries and save
					// again.
					if (hasResults && Utilities.MessageBox(GetString("CONFIRM_NOT_STARTED_SET.Text"),
					                                       MessageBoxButtons.YesNo,
					                                       MessageBoxIcon.Question) == DialogResult.No) {
						this.Cursor = System.Windows.Forms.Cursors.Default;
						return;
					}
					bool connection;
					// A false return means the rows were changed by another client since they were
					// read, while a true return with connection false means the database could not
					// be reached. In both cases the form stays open with the list intact.
					bool dataOk = db.DoRepairClientModify(personsById, wakeupMessages, out connection);
					if (dataOk) {
						if (connection == false) {
							this.Cursor = System.Windows.Forms.Cursors.Default;
							Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Asterisk);
							return;
						} else {
							this.Cursor = System.Windows.Forms.Cursors.Default;
						}
					} else {
						this.Cursor = System.Windows.Forms.Cursors.Default;
						Utilities.OkMessageBox(GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Asterisk);
						return;
					}
				}
				this.Cursor = System.Windows.Forms.Cursors.Default;
				Close();
			} catch (Exception ex) {
				this.Cursor = System.Windows.Forms.Cursors.Default;
				ErrorHandler.ReportError(128, ex);
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e) {
			DoRemove();
		}

		private void DoRemove() {
			// Does nothing when no item is selected.
			if (listBoxNotStarted.SelectedIndex < 0) {
				return;
			}
			int index = listBoxNotStarted.SelectedIndex;
			listBoxNotStarted.Items.RemoveAt(index);
		}

		private void textBoxCard_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter) {
				DoSearchAndAdd();
				e.Handled = true;
				return;
			}
			// Any key other than Enter in one box clears the other box, so only one search
			// criterion is active at a time.
			if (this.textBoxCompNo.Text != null) {
				this.textBoxCompNo.Text = "";
			}
		}

		private void textBoxCompNo_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter) {
				DoSearchAndAdd();
				e.Handled = true;
				return;
			}
			if (this.textBoxCard.Text != null) {
				this.textBoxCard.Text = "";
			}
		}

		private void listBoxNotStarted_KeyDown(object sender, KeyEventArgs e) {
		}
		
		private void DoSearchAndAdd()
		{
			string sql = "";
			long number;
			// The card box takes precedence when both boxes hold text, and text that does not
			// parse as a long leaves sql empty, so nothing is searched.
			if (this.textBoxCard.Text.Length > 0) {
				if (long.TryParse(this.textBoxCard.Text, out number)) {
					sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CARDNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
					                    number, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
				}
			} else if (this.textBoxCompNo.Text.Length > 0) {
				if (long.TryParse(this.textBoxCompNo.Text, out number)) {
					sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
					                    number, ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay);
				}
			}
			// Both boxes are cleared before the query runs, whether or not a search follows.
			this.textBoxCard.Text = "";
			this.textBoxCompNo.Text = "";
			if (sql != "") {
				try {
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					Person[] persons = this.db.GetPersonsBySql(sql);
					if (persons != null && persons.Length > 0) {
						foreach (Person person in persons) {
							// A missing category gives null here, and NotStartedPerson then shows
							// the person without a category name.
							Category category = this.db.GetCategoryByPrimayKey(person.CategoryId);
							int index = this.listBoxNotStarted.Items.Add(new NotStartedPerson(person, category, GetString("PERSON_HAS_RESULTS.Text")));
							// Each added person becomes the selection, so after several matches
							// the last one is selected and Remove acts on it.
							this.listBoxNotStarted.SelectedIndex = index;
						}
					} else {
						this.Cursor = System.Windows.Forms.Cursors.Default;
						ObriRio.UtilityClasses.Utilities.OkMessageBox(GetString("NOT_FOUND.Text"), MessageBoxIcon.Information);
					}
					this.Cursor = System.Windows.Forms.Cursors.Default;
				} catch {
					// Any exception from the query or the category lookup shows a generic search
					// error, and no further persons are added.
					this.Cursor = System.Windows.Forms.Cursors.Default;
					ObriRio.UtilityClasses.Utilities.OkMessageBox(GetString("ERROR_IN_SEARCH.Text"), MessageBoxIcon.Information);
				}
			}
		}
		
		private string GetString(string name)
		{
			if (this.langHandler == null) {
				return "";
			} else {
				return this.langHandler.GetLanguageString("Stringtable", name, this.languageCode);
			}
		}

		/// <summary>
		/// Closes without writing anything, so the queued persons are discarded.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e) {
			Close();
		}
	}
}
