/*
 * Provides an abstract Windows Forms grid where officials correct competitors' results, and leaves
 * row data, column layout and printing to subclasses through abstract callbacks. Edits come from
 * shortcut keys, card reads, penalty popup menus and a finish-time dialog, and each one updates
 * both the grid cell and the row's editable Person. Save compares the editable Person with the
 * original for every row and checks changed numbers against the database. Only if every changed
 * row passes does it hand all of them, with their wakeup messages, to DoModify in one database
 * call. Reading punch logs, recalculation and finish-time entry are refused while unsaved edits
 * exist, because each of them runs CheckOtherChanges first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection.Emit;
using System.Windows.Forms;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.EmitReader;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.PrintingEngine;
using SPORTidentReader;
using ObriRio.UtilityClasses;
using static ObriRio.RepairClient.ResultsManager;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Models;
using Timer = System.Windows.Forms.Timer;
using System.Linq;
using System.Xml.XPath;
using SortedList = System.Collections.Generic.SortedList<int,ObriRio.DataAccessLayer.Controlpoint>;

namespace ObriRio.RepairClient
{
	/// <summary>
	/// Passes itself as the IContentProvider of the ResultsManager it creates, and depends on
	/// subclasses for all row data and column mapping.
	/// </summary>
	public abstract class RepairGridBase : ObriRioGrid, IContentProvider
	{
		/// <summary>
		/// Logical columns. Subclasses map each one to a real grid column through GetColumn, and
		/// the index of Count sizes the per-column modification arrays that PersonModified builds.
		/// </summary>
		public enum ColumnTypes
		{
			Category = 0,
			CompNo = 1,
			License = 2,
			Card = 3,
			Name = 4,
			Loan = 5,
			Outside = 6,
			Club = 7,
			Starttime = 8,
			Result = 9,
			Penalty = 10,
			Status = 11,
			Explanation = 12,
			Count = 13
		}
		
		#region Callbacks to RepairForm
		//abstract methods to be implemented by sub classes.
		//These methods are used from the RepairGridBase to actually get the information from the Client Controller/model, 
		//"real" data sources, ... It is better than having reference or knowledge of the underline object types
		//Using these method also allows us to have some level of abstraction
		//==============================================================

		/// <summary>
		/// Get the results from a selected row in the grid (or potential new results)
		/// </summary>
		/// <param name="row"></param>
		/// <param name="newResults">If true, give potential new results; if false, give old results</param>
		/// <returns></returns>
		public abstract Results[] GetResults(int row, bool newResults);
		/// <summary>
		/// With original true this gives the row's Person as loaded. With false it gives the Person
		/// that grid edits are written to, which Save treats as the new state and compares against
		/// the original.
		/// </summary>
		public abstract Person GetPerson(int row, bool original);
		public abstract Category GetCategory(int row);
		
		/// <summary>
		/// A null return makes GetSelectedPersonsResultsAndControlpoints report failure.
		/// </summary>
		public abstract SortedList GetControlpoints(int row);
		public abstract int GetRowsCount();
		/// <summary>
		/// The penalty currently shown for a row. ChangePenalty and RemovePenalty read it, write it
		/// back through SetCurrentPenalty, and scan every row with it to decide whether the penalty
		/// column stays visible.
		/// </summary>
		public abstract int GetCurrentPenalty(int row);
		public abstract void SetNewResults(int row, List<Results> results);
		public abstract void SetNewStatus(int row, bool statusOk);
		public abstract void SetNewPenalty(int row, int penalty);
		public abstract void SetNewResultTime(int row, int time);
		public abstract void ClearNewResults();
		
		public abstract void SetCardReadingTime(int row, DateTime time);
		#endregion

		/// <summary>
		/// Starts at whole seconds. It decides whether result cells hold a TimeSpan or formatted
		/// text, and it scales penalty seconds into result units.
		/// </summary>
		protected Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.Second;
		/// <summary>
		/// True while at least one row shows a penalty. It is recomputed after penalty changes and
		/// new results, and AutoSizeCells follows whenever it changes.
		/// </summary>
		protected bool showPenaltyColumn;
		protected bool showCourseColumn;

		/// <summary>
		/// ReadLog and RecalculatobriRio delegate their work to this manager.
		/// </summary>
		protected ResultsManager resultsManager;

		protected abstract RelayPerson GetRelayPerson(int row);
		
		protected abstract Course GetCourse(int row);

		protected abstract int GetColumn(ColumnTypes col);
		
		/// <summary>
		/// Each of these reports whether a recalculated value exists for the row, and
		/// ShowNewResultsForRow applies only the values that exist.
		/// </summary>
		protected abstract bool GetNewResultTime(int row, out int newResult);
		protected abstract bool IsNewStatusOk(int row);
		protected abstract bool GetNewPenalty(int row, out int penalty);

		protected abstract void SetCurrentPenalty(int row, int penalty);

		protected abstract void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson);

		protected abstract void PrintEmitSpikes(int courseId, Person person);
		protected abstract void PrintEmitSpikes(Category cat, Person person);

		protected abstract void PrintSplitTimes();

		/// <summary>
		/// A true return supplies the entered finish time, the checking status to store and the
		/// database to write through.
		/// </summary>
		protected abstract bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db);
		
		public RepairGridBase(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, ILogProvider log)
			: base(locationPanel, parentControl, null, langProvider, log)
		{
			// Copies the anchoring of locationPanel so the grid resizes the same way the panel
			// does.
			this.Anchor = locationPanel.Anchor;
			// Created with this grid as its content provider.
			resultsManager = new ResultsManager(this, langProvider, log);
		}

		/// <summary>
		/// Overide from ObriRioGrid
		/// Constuct all the combobox with Status info
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		protected override object[] GetComboValues(int row, int col)
		{
			// Only the status column has a dropdown. Its entries carry the shortcut-key prefix and
			// are listed in the order accepted, proposed disqualification, disqualified, DNF, DNS,
			// open; every other column returns null.
			if(col == GetColumn(ColumnTypes.Status))
			{
				object[] lst = new string[] {
				                 	GetStatusTextFromStatus(1, true, false),
				                 	GetStatusTextFromStatus(4, true, false),
				                 	GetStatusTextFromStatus(2, true, false),
				                 	GetStatusTextFromStatus(3, true, false), 
				                 	GetStatusTextFromStatus(5, true, false),
				                 	GetStatusTextFromStatus(0, true, false)};
				
				return lst;
			}			
			return null;
		}
		
		protected void SetValueToResultCol(int row, int col, int resultTime)
		{
			// At second accuracy the seconds become a TimeSpan passed to SetValue. Finer
			// accuracies store the text from Utilities.GetTime instead, so the type of the cell's
			// value depends on timingAccuracy.
			if (timingAccuracy==Competition.TimingAccuracy.Second)
			{
				TimeSpan value = TimeSpan.FromSeconds(resultTime);
				SetValue(row, col, value);
			}
			else this[row, col].Value = Utilities.GetTime(resultTime, (int)timingAccuracy, true);
		}


		/// <summary>
		/// Returns false only when the user cancels, and the caller must then abandon its change.
		/// </summary>
		protected bool QueryAndClearResults(Person p, int row, int resultsCol, int penaltyCol)
		{
			//ask if we really want to remove the results
			DialogResult r = Utilities.MessageBox(GetString("REMOVE_RESULT_QUERY.Text"),
			                                      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			// Cancel aborts. No keeps the results but still returns true, so the caller goes
			// ahead. Only Yes zeroes the result time and penalty count on both the Person and the
			// cells.
			if (r == DialogResult.Cancel)
			{
				return false;			//User pressed Cancel
			}
			else if (r== DialogResult.Yes)
			{
				//will remove results
				p.ResultTime = 0;
				p.PenaltyCount = 0;

				SetValueToResultCol(row, resultsCol, 0);
				if (showPenaltyColumn)
				{
					// The penalty cell is touched only while the penalty column is shown.
					this[row, penaltyCol].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(0, false, false);
				}
			}//if (r== DialogResult.Yes)
			return true;
		}
		
		
		#region Popup menys for result column
		
		/// <summary>
		/// Attaches the remove, add and decrease menu. Each handler acts on the currently selected
		/// cell, not on the row passed in here.
		/// </summary>
		protected void AddPenaltyPopUpMenu(int row, int col)
		{
			RepairMenuItem[] menuItems = new RepairMenuItem[3];
			menuItems[0] = new RepairMenuItem(GetString("REMOVE_PENALTY.Text"), this.Font);
			menuItems[0].Click += MenuItemRemovePenaltyClick;
			menuItems[1] = new RepairMenuItem(GetString("ADD_PENALTY.Text"), this.Font);
			menuItems[1].Click += MenuItemIncreasePenaltyClick;
			menuItems[2] = new RepairMenuItem(GetString("DECREASE_PENALTY.Text"), this.Font);
			menuItems[2].Click += MenuItemDecreasePenaltyClick;
			
			PopupMenu popupMenu = new PopupMenu(this, menuItems);
			this[row, col].AddController(popupMenu);
		}
		/// <summary>
		/// Add popup menu for increasing the penalty as only available action.
		/// This is used when a "no subtractions" situation is detected.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		protected void AddIncreasePenaltyPopUpMenu(int row, int col)
		{
			// Only the add item is offered; it still goes through ChangePenalty(true).
			RepairMenuItem[] menuItems = new RepairMenuItem[1];

			menuItems[0] = new RepairMenuItem(GetString("ADD_PENALTY.Text"), this.Font);
			menuItems[0].Click += MenuItemIncreasePenaltyClick;

			PopupMenu popupMenu = new PopupMenu(this, menuItems);
			this[row, col].AddController(popupMenu);
		}
		/// <summary>
		/// Passes false, so only the selected row loses its penalty.
		/// </summary>
		private void MenuItemRemovePenaltyClick(object sender, EventArgs e)
		{
			RemovePenalty(false);
		}

		protected void MenuItemIncreasePenaltyClick(object sender, EventArgs e)
		{
			ChangePenalty(true);
		}
		private void MenuItemDecreasePenaltyClick(object sender, EventArgs e)
		{
			ChangePenalty(false);
		}
		#endregion
		
		#region Status
		/// <summary>
		/// Format the text to be shown for the column "Status"
		/// </summary>
		/// <param name="status"></param>
		/// <param name="addQuickAccessButtonText"></param>
		/// <param name="shortStatusText"></param>
		/// <returns></returns>
		public string GetStatusTextFromStatus(int status, bool addQuickAccessButtonText, bool shortStatusText)
		{
			string statusText = "";
			// The codes follow the shortcut keys below: 0 open, 1 accepted, 2 disqualified, 3 DNF,
			// 4 proposed disqualification, 5 DNS. For example, (2, true, false) gives "(F4)  "
			// followed by the localized disqualified text. shortStatusText switches to different
			// text keys only for codes 2, 3 and 5.
			switch (status)
			{
				case 1:
					if (addQuickAccessButtonText) { statusText += "(F3)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_ACCEPTED.Text"); }
					else { statusText += GetString("STATUS_ACCEPTED.Text"); }
					break;
				case 4: //Proposed disqualification 
					if (addQuickAccessButtonText) { statusText += "(F7)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text"); }
					else { statusText += GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text"); }
					break;
				case 2:
					if (addQuickAccessButtonText) { statusText += "(F4)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_DISQUALIFIED2.Text"); }
					else { statusText += GetString("STATUS_DISQUALIFIED.Text"); }
					break;
				case 3:
					if (addQuickAccessButtonText) { statusText += "(F5)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_DNF2.Text"); }
					else { statusText += GetString("STATUS_DNF.Text"); }
					break;
				case 5:
					if (addQuickAccessButtonText) { statusText += "(F6)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_DNS2.Text"); }
					else { statusText += GetString("STATUS_DNS.Text"); }
					break;
				case 0:
					if (addQuickAccessButtonText) { statusText += "(F8)  "; }
					if (shortStatusText) { statusText += GetString("STATUS_OPEN.Text"); }
					else { statusText += GetString("STATUS_OPEN.Text"); }
					break;
				// Unknown codes return the literal "Error" instead of throwing.
				default:
					return "Error";
			}
			return statusText;
		}

		/// <summary>
		/// Translate the DATA from the column "status" into a human readable status flag
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		protected int GetStatusNumberFromText(string status)
		{
			// Compares against the prefixed long texts used by GetComboValues, so only values
			// picked from that dropdown map back to a code; any other string gives -1.
			if(status == GetStatusTextFromStatus(1, true, false))
				return 1;
			else if(status == GetStatusTextFromStatus(4, true, false))
				return 4;
			else if(status == GetStatusTextFromStatus(2, true, false))
				return 2;
			else if(status == GetStatusTextFromStatus(3, true, false))
				return 3;
			else if(status == GetStatusTextFromStatus(5, true, false))
				return 5;
			else if(status == GetStatusTextFromStatus(0, true, false))
				return 0;
			else
				return -1;
		}

		#endregion

		#region Save
		/// <summary>
		/// Called from RepairClient to save the file and write to the database.
		/// </summary>
		/// <param name="db"></param>
		/// <param name="confirmCardWillBeZeroed">Asked when a card number is already used by another competitor</param>
		/// <returns></returns>
		public string Save(CompetitionDatabase db, Func<bool> confirmCardWillBeZeroed)
		{
			// Returns an empty string when the save succeeded, nothing had changed, or the user
			// declined a card confirmation; any other return value is a message to show.
			try
			{
				Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();
				List<WakeupMessage> messages = new List<WakeupMessage>();
				int lastCardNo = 0;
				//first loop trough all gird and do all checking. If this loop is ok, then call DoModify which does the updates
				for(int row = 1; row < Rows.Count; row++)
				{
					// Row 0 is the header. All rows are checked before anything is written, so the
					// first failing row aborts the whole save and nothing reaches the database.
					int[] modifiedColumns;
					if (PersonModified(row, out modifiedColumns))
					{
						Person personNew = GetPerson(row, false);
						Person personOld = GetPerson(row, true);

						//Check that no two patricipants have the same card
						if (lastCardNo!=0 && lastCardNo==personNew.CardNo)
						{
							return GetString("DO_NOT_ENTER_SAME_CARD_NUMBERS.Text");
						}
						// Remembers this row's card for the comparison with the next changed row;
						// card 0 is never reported as a duplicate.
						lastCardNo = personNew.CardNo;

						//Do checking of the person
						string str = CheckPerson(personNew, db, modifiedColumns, confirmCardWillBeZeroed);
						// "CANCEL" is CheckPerson's marker for a declined confirmation, and it
						// ends the save without a message.
						if (str=="CANCEL") return "";
						if (str!="") return str;

						Results[] results = GetResults(row, true);
						// Keyed by person id. A second row with the same id makes Add throw, and
						// the catch below turns that into an "Error: " message.
						persons.Add(personNew.Id, new PersonWrapper(personNew, results));
						// The old card number is passed so the person-modify message carries both
						// the old and the new card.
						AddMessages(messages, personOld.CardNo, personNew, modifiedColumns);
					}
				}//for(int row=1; ...
				if (persons.Count < 1)
				{
					return "";
				}
				// One call writes every collected person together with the messages for other
				// workstations.
				DoModify(persons, messages, db);
			}
			catch (Exception exp)
			{
				// Any exception, including one from the abstract callbacks, is logged and returned
				// as text instead of being rethrown.
				Log("Save", exp);
				return ("Error: " + exp.Message);
			}
			return "";
		}
		
		protected void DoModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, CompetitionDatabase db)
		{
			bool updateOk;
			// A false return means another client changed the data first, and the grid is kept. A
			// true return with updateOk false warns about the connection but still clears the
			// grid.
			if (db.DoRepairClientModify(persons, messages, out updateOk))
			{
				if (!updateOk)
				{
					Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Asterisk);
				}

				//Remove all rows from the grid
				ClearGrid();
				showPenaltyColumn = false;
				AutoSizeCells();
			}
			else
			{
				Utilities.OkMessageBox(GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), 
				                       MessageBoxIcon.Asterisk);
			}
		}
		/// <summary>
		/// Check the participant has changed data is ok
		/// </summary>
		/// <param name="p"></param>
		/// <param name="db"></param>
		/// <param name="modifiedColumns">Determine what field was modified - to provide better feedback.</param>
		/// <param name="confirmCardWillBeZeroed"></param>
		/// <returns></returns>
		private string CheckPerson(Person p, CompetitionDatabase db, int[] modifiedColumns, Func<bool> confirmCardWillBeZeroed)
		{
			try
			{
				//Check that compno does not exist
				if (modifiedColumns[GetColumn(ColumnTypes.CompNo)] > 0)
				{
					// Each check runs only when PersonModified flagged that column. This query
					// looks for a different person id holding the same competition number on the
					// current competition day, and a hit is reported with both names.
					string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, " +
					                           "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					                           "FROM PERSON p, PERSON_DAY pd  WHERE p.ID <> {0} AND pd.COMPNO = {1} " +
					                           "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", p.Id, p.CompNo,
					                           Database.CurrentCompetitionDay.CompetitionDay);
					Person[] persons = db.GetPersonsBySql(sql);
					if (persons!=null)
					{
						Person p2 = persons[0];
						return string.Format(GetString("COMPETITION_NUMBER_CANNOT_BE_UPDATED.Text"), p.Name, p.CompNo, p2.Name);
					}
				}
				//check if licence is used
				if (modifiedColumns[GetColumn(ColumnTypes.License)] > 0)
				{
					// The license is converted to invariant text and parsed as a long, so the
					// query receives a plain integer literal.
					long licenseNo = long.Parse(Convert.ToString(p.License, CultureInfo.InvariantCulture),
					                            NumberStyles.Integer, CultureInfo.InvariantCulture);
					string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, " +
					                           "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					                           "FROM PERSON p, PERSON_DAY pd  WHERE p.ID <> {0} AND p.LICENSE = {1} " +
					                           "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", p.Id,
					                           licenseNo.ToString(CultureInfo.InvariantCulture),
					                           Database.CurrentCompetitionDay.CompetitionDay);
					Person[] persons = db.GetPersonsBySql(sql);
					if (persons!=null)
					{
						Person p2 = persons[0];
						return string.Format(GetString("LICENSE_NUMBER_CANNOT_BE_UPDATED.Text"), p.Name, p.License, p2.Name);
					}
				}
				//check if CardNo is used
				if (modifiedColumns[GetColumn(ColumnTypes.Card)] > 0 && p.CardNo!=0)
				{
					// Reached only for a changed, non-zero card. A card held by another person is
					// not an error: the user is asked to confirm, and with a null callback the
					// save simply continues.
					string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, " +
					                           "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
					                           "FROM PERSON p, PERSON_DAY pd  WHERE p.ID <> {0} AND pd.CARDNO = {1} " +
					                           "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", p.Id, p.CardNo,
					                           Database.CurrentCompetitionDay.CompetitionDay);
					Person[] persons = db.GetPersonsBySql(sql);
					if (persons!=null)
					{
						if (confirmCardWillBeZeroed != null && !confirmCardWillBeZeroed())
						{
							return "CANCEL";
						}
					}
				}
			}
			catch
			{
				// Every exception in these checks, from the database or from parsing, is reported
				// as a lost connection.
				return GetString("NO_CONNECTION_TO_DATABASE.Text");
			}
			return "";
		}
		/// <summary>
		/// Check if the person has been modified.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="columnModifyStatus"></param>
		/// <returns></returns>
		protected bool PersonModified(int row, out int[] columnModifyStatus)
		{
			//columnModifyStatus: 0=nothing done, 1=modified, 2=added, 3=deleted
			bool modified = false;
			// Indexed by mapped column; this method only ever stores 1, meaning changed.
			columnModifyStatus = new int[GetColumn(ColumnTypes.Count)];
			try
			{
				Person personNew = GetPerson(row, true);
				Person personOld = GetPerson(row, false);
				// Every field is compared even after the first difference is found, so the array
				// is complete for CheckPerson and AddMessages.
				if (personNew.CompNo != personOld.CompNo)
				{
					columnModifyStatus[GetColumn(ColumnTypes.CompNo)] = 1;
					modified = true;
				}
				if (personNew.Name!= personOld.Name)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Name)] = 1;
					modified = true;
				}
				if (personNew.License!=personOld.License)
				{
					columnModifyStatus[GetColumn(ColumnTypes.License)] = 1;
					modified = true;
				}
				if (personNew.CardNo!=personOld.CardNo)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Card)] = 1;
					modified = true;
				}
				if (personNew.LoanCard!=personOld.LoanCard)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Loan)] = 1;
					modified = true;
				}
				if (personNew.Outsider!=personOld.Outsider)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Outside)] = 1;
					modified = true;
				}
				if (personNew.Club!=personOld.Club)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Club)] = 1;
					modified = true;
				}
				if (personNew.StartTime!=personOld.StartTime)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Starttime)] = 1;
					modified = true;
				}
				if (personNew.ResultTime!=personOld.ResultTime)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Result)] = 1;
					modified = true;
				}
				if (personNew.PenaltyCount!=personOld.PenaltyCount)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Penalty)] = 1;
					modified = true;
				}
				if (personNew.CheckingStatus!=personOld.CheckingStatus)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Status)] = 1;
					modified = true;
				}
				if (personNew.CheckingDescription!=personOld.CheckingDescription)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Explanation)] = 1;
					modified = true;
				}
				// Pending recalculated results mark the Category column, which AddMessages turns
				// into a new-result message.
				if (GetResults(row, true)!=null)
				{
					columnModifyStatus[GetColumn(ColumnTypes.Category)] = 1;
					modified = true;
				}
			}
			catch (Exception exp)
			{
				Log("PersonModified", exp);
				// On error the row counts as modified, so Save still processes it and
				// CheckOtherChanges blocks log reading.
				return true;
			}
			return modified;
		}

		/// <summary>
		/// Messages to prompt a refresche at other clients
		/// </summary>
		/// <param name="messages"></param>
		/// <param name="oldCardNo"></param>
		/// <param name="p"></param>
		/// <param name="modifiedColumns"></param>
		public void AddMessages(List<WakeupMessage> messages, int oldCardNo, Person p, int[] modifiedColumns)
		{
			// Identity, card or start-time changes produce a person-modify message that carries
			// the old and new card numbers.
			if (modifiedColumns[GetColumn(ColumnTypes.CompNo)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Name)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Loan)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Outside)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.License)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Card)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Starttime)] > 0)
			{
				// The loan flag is sent as 0 or 1.
				int loan = 0;
				if (p.LoanCard) loan = 1;
				// -1 means no start time; otherwise the value is whole seconds, so 10:30:00
				// becomes 37800.
				int startime = -1;
				if (p.StartTime.HasValue)
				{
					startime = Convert.ToInt32(p.StartTime.Value.TotalSeconds);
				}
				string parameter = WakeUpMessagesHelper.FormatPersonModifyMessage(p.Id, oldCardNo, p.CardNo, loan,
				                                                p.Outsider, p.CompNo, p.License, p.Name, p.Club, 
				                                                startime);
				WakeupMessage msg = WakeupMessage.CreateMessage(
					WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY, parameter);
				messages.Add(msg);
			}
			// Result, penalty, status or pending-result changes produce a new-result message for
			// the person's category and subcategory. A single row can add both kinds of message.
			if (modifiedColumns[GetColumn(ColumnTypes.Result)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Penalty)] > 0 
			    || modifiedColumns[GetColumn(ColumnTypes.Status)] > 0
			    || modifiedColumns[GetColumn(ColumnTypes.Category)] > 0)
			{
				string parameter = WakeUpMessagesHelper.FormatNewResultMessage(p.CategoryId, p.SubCategoryId,
				                                               p.Id, -1, -1, -1, -1, -1, -1);
				WakeupMessage msg = WakeupMessage.CreateMessage(
					WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, parameter);
				messages.Add(msg);
			}
		}
		#endregion
		
		#region Shortcut keys
		/// <summary>
		/// F3 to F8 set the selected row to status codes 1, 2, 3, 5, 4 and 0 in that order.
		/// </summary>
		public void F3()
		{
			//Accept
			SetStatus(1);
		}
		public void F4()
		{
			//Disqualify
			SetStatus(2);
		}
		public void F5()
		{
			//DNF
			SetStatus(3);
		}

		public void F6()
		{
			//DNS
			SetStatus(5);
		}
		public void F7()
		{
			//Propose disqualification
			SetStatus(4);
		}
		public void F8()
		{
			//Reopen for changes)
			SetStatus(0);
		}

		#endregion //Shortcut keys
		
		/// <summary>
		/// Writes the status both to the editable Person and to the status cell of the selected
		/// row.
		/// </summary>
		private void SetStatus(int status)
		{
			try
			{
				// Does nothing unless a data row is selected.
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return;
				
				Person p = GetPerson(Selection.ActivePosition.Row, false);
				// Reopening (status 0) a competitor who has a result first asks whether to clear
				// it. Cancel leaves the status unchanged, and No reopens the competitor but keeps
				// the result.
				if (p.CheckingStatus!=status && status == 0 && p.ResultTime>0)
				{
					//Remove existing results
					if (!QueryAndClearResults(p, Selection.ActivePosition.Row, GetColumn(ColumnTypes.Result), GetColumn(ColumnTypes.Penalty))) return;
				}
				p.CheckingStatus = status;
				// The cell receives the long text without the shortcut prefix, unlike the dropdown
				// entries.
				this[Selection.ActivePosition.Row, GetColumn(ColumnTypes.Status)].Value = GetStatusTextFromStatus(status, false, false);
			}
			catch (Exception exp)
			{
				Log("SetStatus", exp);
			}
		}
		
		/// <summary>
		/// Return results and all controlpoints for the selected person (active position of the Grid).
		/// </summary>
		/// <param name="results"></param>
		/// <param name="cps"></param>
		/// <param name="competitor"></param>
		/// <param name="cat"></param>
		/// <returns></returns>
		public bool GetSelectedPersonsResultsAndControlpoints(out Results[] results, out  SortedList cps, out Person competitor, out Category cat, out Dictionary<Controlpoint, bool> controlpointInfos)
		{
			// Calls the fuller overload and discards its relay person.
			return GetSelectedPersonsResultsAndControlpoints(out results, out cps, out competitor, out cat,out controlpointInfos, out _ );
        }

		public bool GetSelectedPersonsResultsAndControlpoints(out Results[] results, out SortedList cps, out Person competitor, out Category cat, out Dictionary<Controlpoint, bool> controlpointInfos, out RelayPerson relayPerson)
		{
			competitor = null;
			results = null;
			cps = null;
			cat = null;
			controlpointInfos = null;
			relayPerson = null; 

			// With exactly one data row (header plus one) that row is used even when nothing is
			// selected.
			int curRow = 1;
			if (Rows.Count != 2)
			{
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return false;
				curRow = Selection.ActivePosition.Row;
			}

			// Uses the original Person and the old results, not the edited values.
			competitor = GetPerson(curRow, true);
			cat = GetCategory(curRow);
			cps = GetControlpoints(curRow);
			// On a false return some out values may already be set, so callers must check the
			// return value before using any of them.
			if (cps==null) return false;
			results = GetResults(curRow, false);
			if (results==null) return false;
			controlpointInfos = GetControlpointInfos(curRow);
			relayPerson = GetRelayPerson(curRow);
			return true;
		}

		public Dictionary<Controlpoint, bool> GetControlpointInfos(int row)
		{
			// Keyed by controlpoint. The first info seen for a controlpoint wins, and a positive
			// IsMeaningful becomes true.
			Dictionary<Controlpoint, bool> cpInfos = new Dictionary<Controlpoint, bool>();
			Course course = GetCourse(row);
			//Course can be null if new (ForeignClubDefault
			if (course!=null)
			{
				// A null course leaves the dictionary empty.
				foreach (var info in course.ControlpointInfos.Values)
				{
					if (!cpInfos.ContainsKey(info.Controlpoint))
					{
                        cpInfos.Add(info.Controlpoint, (info.IsMeaningful > 0));
                    }
                }
            }
            return cpInfos;
		}

		/// <summary>
		/// Read from a Sport-log and look for new results
		/// </summary>
		/// <param name="logFile"></param>
		/// <param name="punchTimesAreInAccuracy"></param>
		/// <param name="exception"></param>
		/// <returns></returns>
		public string ReadLog(string logFile, LocalCompetitionData localDb, Competition.TimingAccuracy punchTimesAreInAccuracy, out bool exception)
		{
			exception = false;
			// Unsaved edits block the read: the user is told to save first, and an empty string
			// comes back with exception false.
			if (CheckOtherChanges()) return "";
			return resultsManager.ReadLog(logFile, localDb, punchTimesAreInAccuracy, out exception);
		}

		/// <summary>
		/// Recalculate results based on punch and controlpoints (ResultsRowVersion attribute where not sett this is a new punch)
		/// </summary>
		/// <param name="exception"></param>
		/// <returns></returns>
		public string RecalculatobriRio(out bool exception)
		{
			// Like ReadLog, this refuses with an empty string while other edits are unsaved.
			exception = false;
			// only if no changes to other participants is modified the recalculation can be done
			if ( CheckOtherChanges()) return "";
			return resultsManager.RecalculatobriRio(out exception);
		}


		public void  ShowNewResults()
		{
            // The column is shown only if some row receives a penalty. For example, rows whose new
            // penalties are none and 120 leave it shown.
            showPenaltyColumn = false;
            for (int row = 1; row < Rows.Count; row++)
            {
                if (ShowNewResultsForRow(row))
                {
					showPenaltyColumn = true;
				}
            }
            AutoSizeCells();
        }

		/// <summary>
		/// Checks if the status was changed within attempted manual changes of the cell-data or PopupMenu.
		/// If the status-text changed, the reference of the person object must be set
		/// to avoid discarding the status change by the calculation manager
		/// otherwise competitor might not be discarded even if penalties are higher than competitor finished. 
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected bool ShowNewResultsForRow(int row)
		{
			// This local flag covers only this row and shadows the field; ShowNewResults sets the
			// field from the return value.
			bool showPenaltyColumn = false;
			int newResult;
			bool resultUpdated = GetNewResultTime(row, out newResult);
			bool newStatusOk = IsNewStatusOk(row);

			// Rows with neither a new time nor a newly OK status are left untouched, including
			// their penalty.
			if (resultUpdated || newStatusOk)
			{
				Person p = GetPerson(row, false);
						
				if (resultUpdated)
				{
					p.ResultTime = newResult;
					SetValueToResultCol(row, GetColumn(ColumnTypes.Result), p.ResultTime);
				}
				if(newStatusOk)
				{
					// A newly OK status always sets code 1, accepted.
					p.CheckingStatus = 1;
					this[row, GetColumn(ColumnTypes.Status)].Value = GetStatusTextFromStatus(p.CheckingStatus, false, false);
				}

				int penalty;
				// Without a new penalty the cell and the stored penalty are reset to zero, so an
				// old penalty does not survive recalculation.
				if (GetNewPenalty(row, out penalty))
				{
	                showPenaltyColumn = true;
	                this[row, GetColumn(ColumnTypes.Penalty)].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(penalty, false, false);
	                SetCurrentPenalty(row, penalty);
	            }
	            else
	            {
	                this[row, GetColumn(ColumnTypes.Penalty)].Value = "00:00";
	                SetCurrentPenalty(row, 0);
	            }
			}//if (resultUpdated || newStatusOk)

			return showPenaltyColumn;
		}
		protected bool PersonHasResults(Person person, int row)
		{
			// Open (0) and DNS (5) competitors count as having no results even if old results
			// exist.
			if (person.CheckingStatus!=0 && person.CheckingStatus!=5 && GetResults(row, false)!=null )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Check that there are no other changes except from the once in results from sport-log.
		/// Otherwise the new results from the sport-log are not shown.
		/// </summary>
		/// <returns> True: other changes are made so sport-log cannot be red</returns>
		protected bool CheckOtherChanges()
		{
			// Stops at the first modified row and shows the save-first message only once.
			for (int row = 1; row < Rows.Count; row++)
			{
				int[] modifiedColumns;
				if (PersonModified(row, out modifiedColumns))
				{
					Utilities.OkMessageBox(GetString("SAVE_OTHER_CHANGES_FIRST.Text"), MessageBoxIcon.Asterisk);
					return true;
				}
			}
			return false;
		}
		#region Card Reader
		/// <summary>
		/// Set the selected cell to have the value and move to next row
		/// </summary>
		/// <param name="cardNo"></param>
		/// <returns></returns>
		public bool CardRead(int cardNo)
		{
			try
			{
				if (Selection.ActivePosition == Position.Empty 
				    || Selection.ActivePosition.Row < 1) return false;
				
				//fign out position where to put card no
				int selectedrow = Selection.ActivePosition.Row;

				Person p = GetPerson(selectedrow, false);
				// Writes both the cell and the editable Person, so Save sees the new card.
				this[selectedrow, GetColumn(ColumnTypes.Card)].Value = cardNo;
				p.CardNo = cardNo;

				//Go to next row
				if (selectedrow < Rows.Count - 1)
				{
					// Moves focus to the card cell of the next row so consecutive reads fill
					// consecutive rows; on the last row focus stays where it is.
					Focus(selectedrow + 1, GetColumn(ColumnTypes.Card));
				}
				else
				{
					Focus(selectedrow, GetColumn(ColumnTypes.Card));
				}
				return true;
			}
			catch (Exception exp)
			{
				Log("CardRead", exp);
				return false;
			}
		}
		#endregion
		#region Popup
		protected void MenuItemPrintCompetitorDetailsClick(object sender, EventArgs e)
		{
			try
			{
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return;

				int row = Selection.ActivePosition.Row;

				Person person = GetPerson(row, true);
				
				// A missing course or category is printed as an empty string.
				string course = "";
				Course c = GetCourse(row);
				if (c != null)
				{
					course = c.Name;
				}
				string cat = "";
				Category category = GetCategory(row);
				if (category != null)
				{
					cat = category.Name;
				}

				RelayPerson relayPerson = GetRelayPerson(row);
				PrintCompetitorDetails(person, cat, course, relayPerson);
			}
			catch (Exception exp){ Log("MenuItemPrintCompetitorDetailsClick", exp);}
		}

		protected void MenuItemPrintEmitSpikes(object sender, EventArgs e)
		{
			try
			{
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return;

				int row = Selection.ActivePosition.Row;

				Person person = GetPerson(row, true);
				
				// A course on the person takes precedence. Otherwise the category overload is
				// used, and without a category nothing is printed.
				if (person.CourseId > 0 )
				{
					PrintEmitSpikes(person.CourseId, person);
				}
				else
				{
					Category category = GetCategory(row);
					if (category != null)
					{
						PrintEmitSpikes(category, person);
					}
				}
			}
			catch (Exception exp){ Log("MenuItemPrintEmitSpikes", exp);}
		}



		/// <summary>
		/// Works on the selected row and keeps the result cell, the penalty cell, the stored
		/// penalty and the editable Person in step.
		/// </summary>
		protected void ChangePenalty(bool increase)
		{
			try
			{
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return;
				
				int row = Selection.ActivePosition.Row;
				int penalty = GetCurrentPenalty(row);
				
				Category category = GetCategory(row);
				// Does nothing when the category has no penalty unit, or when decreasing a row
				// whose penalty is already zero.
				if (category.Penalty < 1 || (!increase && penalty < 1)) return;
				
				// The penalty moves by one category unit per click. For example, current 60 with a
				// unit of 60 gives 120 on increase and 0 on decrease.
				int newPenalty = penalty - category.Penalty;
				if (increase) newPenalty = penalty + category.Penalty;

				//Need to make sure the different flags are update...
				if (newPenalty>=0)
				{
					//Update the Result
					int result;
					
					// The result is parsed back from the cell's text, so a value the parser
					// rejects leaves the row unchanged.
					if (!CalculationsHandler.ParseResultValue(this[row, GetColumn(ColumnTypes.Result)].Value.ToString(), out result, timingAccuracy)) return;
					// Penalty seconds are scaled by 1000 / (int)timingAccuracy into result units.
					// For example, a unit of 60 with a factor of 1 moves the result by 60;
					// negative results are clamped to zero.
					int newresult = result - category.Penalty * (1000 / (int)timingAccuracy);
					if (increase) newresult = result + category.Penalty * (1000 / (int)timingAccuracy);
					if (newresult < 0) newresult = 0;

					SetValueToResultCol(row, GetColumn(ColumnTypes.Result), newresult);
					
					// Replacing the cell with a new Cell drops its popup controller, which is why
					// a matching menu is attached again below.
					this[row, GetColumn(ColumnTypes.Penalty)] =
						new Cell(Utilities.GetTimeFromSecondsWithColonDelimiter(newPenalty, false, true));
					this.SetCurrentPenalty(row, newPenalty);
                    // The editable Person is updated as well so that Save detects the change.
                    Person p = GetPerson(row, false);
                    p.ResultTime = newresult;
                    p.PenaltyCount = newPenalty;

					if (increase)
					{
						if (!showPenaltyColumn)
						{
							//Need to refresh grid
							showPenaltyColumn = true;
							AutoSizeCells();
						}
						AddPenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));
					}
					else
					{
						// After a decrease the column stays only while some row still has a
						// penalty; if this row has reached zero it gets the increase-only menu.
						bool someCompWithPenalty = false;
						for (int row2 = 1; row2 < Rows.Count; row2++)
						{
							if (GetCurrentPenalty(row2) > 0)
							{
								someCompWithPenalty = true;
								break;
							}
						}
						if (!someCompWithPenalty)
						{
							//explicit need to refresh grid
							showPenaltyColumn = false;
							AutoSizeCells();
						}
						else
						{
							// need direct addition - popup shown not refreshed
							if (newPenalty<1)
								AddIncreasePenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));
							else
								AddPenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));
						}
					}//if (!increase)
					this.Refresh();
				}
			}
			catch (Exception exp)
			{ Log("ChangePenalty", exp); }
		}

		/// <summary>
		/// Remove penalty from all or selected competitor n case of inserting a wrong penalty
		/// </summary>
		protected void RemovePenalty(bool all)
		{
			// With the column hidden there is no penalty to remove.
			if (!this.showPenaltyColumn) return;

			if (all)
			{
				// Removing from all rows hides the column regardless of the outcome for each row.
				for (int row = 1; row < RowsCount; row++)
				{
					RemovePenaltyFromRow(row);
				}
				//explicit need to refresh grid
				showPenaltyColumn = false;
				AutoSizeCells();
				
			}
			else
			{
				if (Selection.ActivePosition == Position.Empty
				    || Selection.ActivePosition.Row < 1) return;
				int row = Selection.ActivePosition.Row;
				RemovePenaltyFromRow(row);
				
				// After a single removal the column stays if any other row still has a penalty,
				// and this row then gets the increase-only menu because its own penalty is now
				// zero.
				showPenaltyColumn = false;
				for (int row2 = 1; row2 < RowsCount; row2++)
				{
					if (GetCurrentPenalty(row2) > 0)
					{
						showPenaltyColumn = true;
						break;
					}
				}
				//explicit need to refresh grid
				AutoSizeCells();
				if (showPenaltyColumn)
					AddIncreasePenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));

				this.Refresh();
			}
		}
		
		/// <summary>
		/// Helper function
		/// </summary>
		/// <param name="row"></param>
		private void RemovePenaltyFromRow(int row)
		{
			// Rows without a penalty, and rows whose result text does not parse, are left
			// unchanged.
			try
			{
				int penalty = GetCurrentPenalty(row);
				if (penalty > 0)
				{
					int organizersResultTime;
					if (!CalculationsHandler.ParseResultValue(this[row, GetColumn(ColumnTypes.Result)].Value.ToString(), out organizersResultTime, timingAccuracy)) return;
					// Subtracts the whole penalty in result units. For example, result 3660 with
					// penalty 60 and a factor of 1 gives 3600; negative results are clamped to
					// zero.
					int competitorsResultTime = organizersResultTime - penalty * (1000 / (int)timingAccuracy);
					if (competitorsResultTime < 0) competitorsResultTime = 0;
					
					SetValueToResultCol(row, GetColumn(ColumnTypes.Result), competitorsResultTime);
					
					// A fresh zero cell replaces the penalty cell and drops its menu.
					this[row, GetColumn(ColumnTypes.Penalty)] = new Cell("00:00");
					this.SetCurrentPenalty(row, 0);

                    Person p = GetPerson(row, false);
                    p.ResultTime = competitorsResultTime;
                    p.PenaltyCount = 0;
                }

			}
			catch (Exception exp)
			{ Log("RemovePenaltyFromRow", exp); }
		}
		#endregion

		protected void MenuItemPrintSplitTimesClick(object sender, EventArgs e)
		{
			PrintSplitTimes();
		}

		protected void MenuItemEnterFinishTimeClick(object sender, EventArgs e)
		{
			// Without a selected data row the menu item does nothing.
			if (Selection.ActivePosition == Position.Empty
			    || Selection.ActivePosition.Row < 1) return;

			try
			{
				//This menu item don't make sense if we have other changes...
				if (CheckOtherChanges()) return;
				
				//Find out competitor
				int row = Selection.ActivePosition.Row;
				Person p = GetPerson(row, true);
				Category category = GetCategory(row);
				
				// Relay categories (timing mode 2) and rows without a person or category are
				// ignored.
				if (p == null || category == null || category.TimingMode==2) // relay
					return;
				
				TimeSpan otime;
				int checkingStatus;
				CompetitionDatabase db;
				if (GetFinishTime(out otime, out checkingStatus, out db))
				{
					// The new result is calculated from the entered time and the person's start
					// time, and only a positive result is saved.
					int newResult = CalculationsHandler.CalculateResult(otime, p.StartTime, timingAccuracy);
					if (newResult > 0)
					{
						//Create the messages
						string parameter = WakeUpMessagesHelper.FormatNewResultMessage(p.CategoryId, p.SubCategoryId,
						                                               p.Id, -1, -1, -1, -1, -1, -1);

						WakeupMessage msg = WakeupMessage.CreateMessage(
							WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, parameter);
						List<WakeupMessage> messages = new List<WakeupMessage>();
						messages.Add(msg);

						p.ResultTime = newResult;
						p.CheckingStatus = checkingStatus;

						DateTime dNow = DateTime.Now;
						// The card reading time combines today's date with the entered time of
						// day.
						p.CardReadingTime = new DateTime(dNow.Year, dNow.Month,
						                                 dNow.Day, otime.Hours, otime.Minutes, otime.Seconds);

						// No results are passed, only the updated person, and it is written at
						// once through DoModify, which clears the grid on success.
						PersonWrapper pw = new PersonWrapper(p, null);
						
						Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();
						persons.Add(p.Id, pw);
						
						DoModify(persons, messages, db);
					}
				}
			}
			catch (Exception exp)
			{
				// Errors are both shown to the user and logged.
				Utilities.OkMessageBox("Error: " + exp.Message, MessageBoxIcon.Asterisk);
				Log("MenuItemEnterFinishTimeClick", exp);
			}
		}

		internal bool HasCompetitorsWithoutStartTime()
		{
			//Check starttime...
			int rows = GetRowsCount();
			// Uses the subclass's row count and skips rows whose Person is null; the first person
			// without a start time ends the scan with true.
			for (int row = 1; row < rows; row++)
			{
				Person p = GetPerson(row, false);
				if (p != null)
				{
					if (p.StartTime.HasValue == false)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
