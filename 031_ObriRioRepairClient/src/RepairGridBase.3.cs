/*
 * Base class for a grid where competitors' results are repaired. Subclasses supply each row's
 * people, results, category, course and column indices through the abstract members. This class
 * handles status and penalty editing, change detection and saving. Edits are written to the person
 * returned by GetPerson(row, false), and PersonModified compares that object with the one returned
 * for true. Save checks and collects every changed row, then hands the rows and their wakeup
 * messages to DoModify in one call. ReadLog, RecalculatobriRio and finish-time entry are refused
 * while unsaved edits exist. Data rows start at index 1, and row 0 is never read as a competitor.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandler;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using ObriRio.DrameTra;
using ObriRio.CalculationManager;
#endregion

namespace ObriRio.RepairClient {

    public abstract class RepairGridBase : ObriRioGrid, ResultsManager.IContentProvider  {

        /// <summary>
        /// Logical columns; subclasses turn them into grid indices through GetColumn. The index
        /// returned for Count sizes the per-column modify-status arrays, so every other mapped
        /// index must be smaller than it.
        /// </summary>
        public enum ColumnTypes {
            Category,
            CompNo,
            License,
            Card,
            Name,
            Loan,
            Outside,
            Club,
            Starttime,
            Result,
            Penalty,
            Status,
            Explanation,
            Count 
        }

        /// <summary>
        /// Tracks whether the penalty column is shown; the penalty methods set it to true when any
        /// row holds a penalty and back to false when none does, and QueryAndClearResults only
        /// writes the penalty cell while it is true.
        /// </summary>
        protected bool showPenaltyColumn;
       protected bool showCourseColumn;

      /// <summary>
      /// Created in the constructor with this grid as its content provider; ReadLog and
      /// RecalculatobriRio delegate to it.
      /// </summary>
      protected ResultsManager resultsManager;

        /// <summary>
        /// Decides how result cells are formatted in SetValueToResultCol and how penalty seconds
        /// are scaled into result units in ChangePenalty and RemovePenaltyFromRow.
        /// </summary>
        protected Competition.TimingAccuracy timingAccuracy=Competition.TimingAccuracy.Seconds;



        /// <summary>
        /// Row-based data contract for subclasses: row is a grid row index from 1 upward,
        /// GetPerson(row, false) returns the object edits are written to, and GetPerson(row, true)
        /// returns the object it is compared against.
        /// </summary>
        public abstract Results[] GetResults(int row, bool newResults);
        public abstract Person GetPerson(int row, bool original);      
        public abstract Category GetCategory(int row);
        public abstract SortedList<int, Controlpoint> GetControlpoints(int row);      
        public abstract int GetRowsCount();      
        public abstract int GetCurrentPenalty(int row);      
        public abstract void SetNewResults(int row, List<Results> results);
        public abstract void SetNewStatus(int row, bool statusOk);
        public abstract void SetNewPenalty(int row, int penalty);
        public abstract void SetNewResultTime(int row, int time);
        public abstract void ClearNewResults();
        public abstract void SetCardReadingTime(int row, DateTime time);

        /// <summary>
        /// Hooks used only by this class: GetNewResultTime and GetNewPenalty report through their
        /// bool return whether a value exists, and the Print members receive data the base has
        /// already gathered.
        /// </summary>
        protected abstract RelayPerson GetRelayPerson(int row);
        protected abstract Course GetCourse(int row);
        protected abstract int GetColumn(ColumnTypes col);
        protected abstract bool GetNewResultTime(int row, out int newResult);
        protected abstract bool IsNewStatusOk(int row);
        protected abstract bool GetNewPenalty(int row, out int penalty);
        protected abstract void SetCurrentPenalty(int row, int penalty);
        protected abstract void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson);
        protected abstract void PrintEmitSpikes(int courseId);
        protected abstract void PrintEmitSpikes(Category cat);
        protected abstract void PrintSplitTimes();

        /// <summary>
        /// Returns false when no finish time is to be used; on true it supplies the entered clock
        /// time, the checking status to store and the database the save goes to.
        /// </summary>
        protected abstract bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db);


        /// <summary>
        /// The base grid gets no database here; Save and DoModify take one per call. The grid
        /// copies the panel's anchoring.
        /// </summary>
        public RepairGridBase(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, ILogProvider log):base(locationPanel,parentControl,(CompetitionDatabase)null,langProvider,log) {            
          Anchor=locationPanel.Anchor;
          resultsManager=new ResultsManager(this, langProvider, log);
        }


        /// <summary>
        /// Only the status column gets a combo list, in the order 1, 4, 2, 3, 5, 0, with each entry
        /// carrying its quick-key prefix; every other column returns null.
        /// </summary>
        protected override object[] GetComboValues(int row, int col) {
          if(col==GetColumn(ColumnTypes.Status)) {
            return new string[] {GetStatusTextFromStatus(1, true, false), 
              GetStatusTextFromStatus(4, true, false),
              GetStatusTextFromStatus(2, true, false),
              GetStatusTextFromStatus(3, true, false), 
              GetStatusTextFromStatus(5, true, false), 
              GetStatusTextFromStatus(0, true, false)};
          }
          return null;
        }

        /// <summary>
        /// With seconds accuracy the value is stored as a TimeSpan, so 125 shows as 00:02:05. With
        /// any other accuracy it is stored as text formatted by Utilities.GetTime using the
        /// accuracy's integer value.
        /// </summary>
        protected void SetValueToResultCol(int row, int col, int resultTime) {
          if (timingAccuracy==Competition.TimingAccuracy.Seconds) {
            TimeSpan span=TimeSpan.FromSeconds(resultTime);
            SetValue(row, col, span);
          } else {
            this[row,col].Value=Utilities.GetTime(resultTime, (int)timingAccuracy, true);
          }
        }
        
        /// <summary>
        /// Asks whether to remove the result. Cancel returns false so the caller aborts. Yes zeroes
        /// the result time, the penalty count and the visible cells. No returns true and leaves
        /// everything as it was.
        /// </summary>
        protected bool QueryAndClearResults(Person p, int row, int resultsCol, int penaltyCol) {
          DialogResult result=Utilities.MessageBox(GetString("REMOVE_RESULT_QUERY.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          if(result==DialogResult.Cancel) {
            return false;
          } else if(result==DialogResult.Yes) {
            p.ResultTime=0;
            p.PenaltyCount=0;
            SetValueToResultCol(row, resultsCol, 0);
            if(showPenaltyColumn) {
              this[row, penaltyCol].Value=Utilities.GetTimeFromSecondsWithColonDelimiter(0,false, false); 
            }
          }
          return true;
        }


        /// <summary>
        /// Attaches the three-item remove, add and decrease penalty menu to one cell; each call
        /// adds another controller to that cell.
        /// </summary>
        protected void AddPenaltyPopUpMenu(int row, int col) {      
          RepairMenuItem[] menuItems=new RepairMenuItem[3];
          menuItems[0]=new RepairMenuItem(GetString("REMOVE_PENALTY.Text"), Font);
          menuItems[0].Click+=new EventHandler(MenuItemRemovePenaltyClick);
          menuItems[1]=new RepairMenuItem(GetString("ADD_PENALTY.Text"), Font);
          menuItems[1].Click+=new EventHandler(MenuItemIncreasePenaltyClick);
          menuItems[2]=new RepairMenuItem(GetString("DECREASE_PENALTY.Text"), Font);
          menuItems[2].Click+=new EventHandler(MenuItemDecreasePenaltyClick);
          PopupMenu popupCtrl=new PopupMenu(this, menuItems);
          this[row,col].AddController(popupCtrl);
        }

        /// <summary>
        /// Attaches a menu that can only add a penalty, used when the row has none left to remove
        /// or decrease.
        /// </summary>
        protected void AddIncreasePenaltyPopUpMenu(int row, int col) {      
          RepairMenuItem[] menuItems=new RepairMenuItem[1];
          menuItems[0]=new RepairMenuItem(GetString("ADD_PENALTY.Text"), Font);
          menuItems[0].Click+=new EventHandler(MenuItemIncreasePenaltyClick);
          PopupMenu popupCtrl=new PopupMenu(this, menuItems);
          this[row,col].AddController(popupCtrl);
        }
        /// <summary>
        /// Removes only the selected row's penalty.
        /// </summary>
        private  void MenuItemRemovePenaltyClick(object sender, EventArgs e) {
          RemovePenalty(false);
        }
        protected void MenuItemIncreasePenaltyClick(object sender, EventArgs e) {
          ChangePenalty(true);        
        }

        private void MenuItemDecreasePenaltyClick(object sender, EventArgs e) {
          ChangePenalty(false);        
        }

        /// <summary>
        /// Maps a checking status number to its localized text. For status 1, 4 and 0 the short and
        /// long forms use the same text key; for 2, 3 and 5 they differ. The optional prefix names
        /// the F key whose handler sets that status. Any other number gives "Error".
        /// </summary>
        public string GetStatusTextFromStatus(int status, bool addQuickAccessButtonText, bool shortStatusText) {
          string statusText="";
          switch(status) {
            case 1:
              if(addQuickAccessButtonText) {
                statusText+="(F3)  ";
              }
              if(shortStatusText) {
                statusText+=GetString("STATUS_ACCEPTED.Text");
              } else {                
                statusText+=GetString("STATUS_ACCEPTED.Text");
              }
              break;
            case 4:
              if(addQuickAccessButtonText) {
                statusText+="(F7)  ";
              }
              if(shortStatusText) {
                statusText+=GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text");
              } else {
                statusText+=GetString("STATUS_DISQUALIFICATION_PROPOSAL.Text");
              }
              break;
            case 2: 
              if(addQuickAccessButtonText) {
                statusText+="(F4)  ";
              }
              if(shortStatusText) {                
                statusText+=GetString("STATUS_DISQUALIFIED2.Text");                
              } else {
                statusText+=GetString("STATUS_DISQUALIFIED.Text");
              }
              break;
            case 3: 
              if(addQuickAccessButtonText) {
                statusText+="(F5)  ";
              }
              if(shortStatusText) {                
                statusText+=GetString("STATUS_DNF2.Text");
              } else { 
                statusText+=GetString("STATUS_DNF.Text");
              }
              break;
            case 5:
              if(addQuickAccessButtonText) {
                statusText+="(F6)  ";
              }
              if(shortStatusText) {
                statusText+=GetString("STATUS_DNS2.Text");
              } else {
                statusText+=GetString("STATUS_DNS.Text");
              }
              break;
            case 0:
              if(addQuickAccessButtonText) {
                statusText+="(F8)  ";
              }
              if(shortStatusText) {
                statusText+=GetString("STATUS_OPEN.Text");
              } else {
                statusText+=GetString("STATUS_OPEN.Text");
              }
              break;  
            default:
              return "Error";
          }
          return statusText;
        }

        /// <summary>
        /// Reverse of GetStatusTextFromStatus, but only for the prefixed long form shown in the
        /// combo list; any other text, including the unprefixed text SetStatus writes, gives -1.
        /// </summary>
        protected int GetStatusNumberFromText(string status) {
          if(status==GetStatusTextFromStatus(1, true, false)) {
            return 1;
          } else if(status==GetStatusTextFromStatus(4, true, false)) {
            return 4;
          } else if(status==GetStatusTextFromStatus(2, true, false)) {
            return 2;
          } else if(status==GetStatusTextFromStatus(3, true, false)) {
            return 3;
          } else if(status==GetStatusTextFromStatus(5, true, false)) {
            return 5;
          } else if(status==GetStatusTextFromStatus(0, true, false)) {
            return 0;
          } else {
            return -1;
          }
        }

        /// <summary>
        /// Returns an empty string on success or when nothing changed, otherwise a user-facing
        /// message. The first row that fails a check stops the whole save, so either every changed
        /// row is sent in one DoModify call or none is.
        /// </summary>
        public string Save(CompetitionDatabase db) {
          try {
            Dictionary<int, PersonWrapper> modifyPersons=new Dictionary<int, PersonWrapper>();
            List<WakeupMessage> wakeupMessages=new List<WakeupMessage>();
            int prevCardNo=0;
            for(int row=1; row<Rows.Count; row++) {
              int[] columnModifyStatus;
              if(PersonModified(row, out columnModifyStatus)) {
                Person p=GetPerson(row, false);
                Person original=GetPerson(row, true);
                // Compares the card number only with the previous changed row, and a card number
                // of 0 is never flagged.
                if(prevCardNo!=0 && prevCardNo==p.CardNo) {
                  return GetString("DO_NOT_ENTER_SAME_CARD_NUMBERS.Text");
                }
                prevCardNo=p.CardNo;
                string errorMsg=CheckPerson(p, db, columnModifyStatus);
                if(errorMsg!="") {
                  return errorMsg;
                }
                Results[] results=GetResults(row, true);
                // Dictionary.Add throws if two rows share a person Id; the catch below turns that
                // into an "Error:" message.
                modifyPersons.Add(p.Id, new PersonWrapper(p, results));      
                // The stored card number is passed as the old number so the modify message carries
                // both old and new.
                AddMessages(wakeupMessages, original.CardNo, p, columnModifyStatus);
              }
            }
            // With no changed rows the database is never touched.
            if(modifyPersons.Count < 1) {
              return "";
            }
            DoModify(modifyPersons, wakeupMessages, db);
          } catch (Exception e) {
            Log("Save", e);
            return "Error: "+e.Message;
          }
          return "";
        }

        /// <summary>
        /// Sends all changed persons and messages in one call. When the call returns true the grid
        /// is cleared and the penalty column hidden. When it returns false the grid keeps its edits
        /// and the user is told another client already changed the data.
        /// </summary>
        protected void DoModify(Dictionary<int, PersonWrapper> persons, List<WakeupMessage> messages, CompetitionDatabase db) {
          bool noConnectionToDatabase;
          if(db.DoRepairClientModify(persons, messages, out noConnectionToDatabase)) {
            if(!noConnectionToDatabase) {            
              Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Asterisk);
            }    
             ClearGrid();
               showPenaltyColumn=false;
               AutoSizeCells();
          } else {
            Utilities.OkMessageBox(GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Asterisk);
          }
        }

        /// <summary>
        /// For each of competition number, license and card that changed, queries the current
        /// competition day for a different person holding the same value. A non-null array is
        /// treated as a clash, and the first match's name goes into the message.
        /// </summary>
        private string CheckPerson (Person p, CompetitionDatabase db, int[] modifiedColumns) {
          try {
            if(modifiedColumns[(int)GetColumn(ColumnTypes.CompNo)]>0) {
              string loadSQL=string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                  " WHERE p.ID <> {0} AND pd.COMPNO = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", 
                  p.Id, p.CompNo, Database.CurrentCompetitionDay.CompetitionDay);
              Person[] persons=db.GetPersonsBySql(loadSQL);
              if(persons!=null){
                Person person=persons[0];
                return string.Format(GetString("COMPETITION_NUMBER_CANNOT_BE_UPDATED.Text"),p.Name, p.CompNo, person.Name);
              }
            }
            if(modifiedColumns[(int)GetColumn(ColumnTypes.License)]>0) {
              string loadSQL=string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                  " WHERE p.ID <> {0} AND p.LICENSE = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", 
                  p.Id, p.License, Database.CurrentCompetitionDay.CompetitionDay);
              Person[] persons=db.GetPersonsBySql(loadSQL);
              if(persons!=null){
                Person person=persons[0];
                return string.Format(GetString("LICENSE_NUMBER_CANNOT_BE_UPDATED.Text"),p.Name, p.License, person.Name);
              }
            }
            if(modifiedColumns[(int)GetColumn(ColumnTypes.Card)]>0) {
              string loadSQL=string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                  " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ", 
                  p.Id, p.CardNo, Database.CurrentCompetitionDay.CompetitionDay);
              Person[] persons=db.GetPersonsBySql(loadSQL);
              if(persons!=null){
                Person person=persons[0];
                return string.Format(GetString("CARD_CANNOT_BE_UPDATED.Text"),p.Name, p.CardNo, person.Name);
              }
            }
          } catch {
            return GetString("NO_CONNECTION_TO_DATABASE.Text");
          }
          return "";
        }



         /// <summary>
         /// Fills a per-column array with 1 where the two person objects differ. Name and club are
         /// compared case-insensitively, so a change only in letter case is not counted.
         /// </summary>
         protected bool PersonModified(int row, out int[] columnModifyStatus) {
          bool modified=false;
          columnModifyStatus=new int[GetColumn(ColumnTypes.Count)];
          try {
            Person p=GetPerson(row, true);
            Person original=GetPerson(row, false);
            if(p.CompNo!=original.CompNo) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.CompNo)]=1;
              modified=true;
            }
            if(p.Name.ToLower()!=original.Name.ToLower()) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Name)]=1;
              modified=true;
            }
            if(p.License!=original.License) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.License)]=1;
              modified=true;
            }
            if(p.CardNo!=original.CardNo) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Card)]=1;
              modified=true;
            }
            if(p.LoanCard!=original.LoanCard) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Loan)]=1;
              modified=true;
            }
            if(p.Outsider!=original.Outsider) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Outside)]=1;
              modified=true;
            }
            if(p.Club.ToLower()!=original.Club.ToLower()) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Club)]=1;
              modified=true;
            }
            if(p.StartTime!=original.StartTime) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Starttime)]=1;
              modified=true;
            }  
            if(p.ResultTime!=original.ResultTime) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Result)]=1;
              modified=true;
            }  
            if(p.PenaltyCount!=original.PenaltyCount) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Penalty)]=1;
              modified=true;
            }  
            if(p.CheckingStatus!=original.CheckingStatus) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Status)]=1;
              modified=true;
            }  
            if(p.CheckingDescription!=original.CheckingDescription) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Explanation)]=1;
              modified=true;
            }   
            // Any pending new results count as a change and are recorded under the Category
            // column, which AddMessages later reads as a result change.
            if(GetResults(row, true)!=null) {
              columnModifyStatus[(int)GetColumn(ColumnTypes.Category)]=1;
              modified=true;
            }      
          } catch(Exception e) {
            Log("PersonModified", e);
            return true;
          }
          return modified;
        }


        /// <summary>
        /// Adds at most two messages for one person. A person-modify message is added when an
        /// identity column changed; club and explanation are not among them. A new-result message
        /// is added when result, penalty, status or pending results changed.
        /// </summary>
        public void AddMessages(List<WakeupMessage> messages, int oldCardNo, Person p, int[] modifiedColumns) {
          if(modifiedColumns[(int)GetColumn(ColumnTypes.CompNo)]>0 ||  modifiedColumns[(int)GetColumn(ColumnTypes.Name)]>0 || 
              modifiedColumns[(int)GetColumn(ColumnTypes.Loan)]>0 || modifiedColumns[(int)GetColumn(ColumnTypes.Outside)]>0 ||
              modifiedColumns[(int)GetColumn(ColumnTypes.License)]>0 || modifiedColumns[(int)GetColumn(ColumnTypes.Card)]>0 ||
              modifiedColumns[(int)GetColumn(ColumnTypes.Starttime)]>0) {
            int loan=0;
            if(p.LoanCard) {
              loan=1;
            }
            // A missing start time is sent as -1; otherwise it is sent as whole seconds, so
            // 10:30:00 becomes 37800.
            int startTime=-1;
            if(p.StartTime!=null) {
              startTime=Convert.ToInt32(p.StartTime.Value.TotalSeconds);
            }
            string messageString=WakeUpMessagesHelper.FormatPersonModifyMessage(p.Id, oldCardNo, p.CardNo, loan, p.Outsider, 
                p.CompNo, p.License, p.Name, p.Club, startTime);
            WakeupMessage message=WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY, messageString);
            messages.Add(message);
          }
          // The -1 arguments are fixed for this message; only category, subcategory and person Id
          // vary.
          if(modifiedColumns[(int)GetColumn(ColumnTypes.Result)]>0 ||  modifiedColumns[(int)GetColumn(ColumnTypes.Penalty)]>0 || 
             modifiedColumns[(int)GetColumn(ColumnTypes.Status)]>0 || modifiedColumns[(int)GetColumn(ColumnTypes.Category)]>0) {            
            string messageString=WakeUpMessagesHelper.FormatNewResultMessage(p.CategoryId, p.SubCategoryId, p.Id, -1, -1, -1);
            WakeupMessage message=WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, messageString);
            messages.Add(message);
          }
        }

        

        /// <summary>
        /// Keyboard handlers whose keys match the prefixes in GetStatusTextFromStatus: F3 sets 1,
        /// F4 sets 2, F5 sets 3, F6 sets 5, F7 sets 4 and F8 sets 0.
        /// </summary>
        public void F3() {
          SetStatus(1);
        }
        public void F4() {
          SetStatus(2);
        }
        public void F5() {
          SetStatus(3);
        }
        public void F6() {
          SetStatus(5);
        }
        public void F7() {
          SetStatus(4);
        }
        public void F8() {
          SetStatus(0);
        }

        /// <summary>
        /// Changes the selected row's status on the edited person and in the status cell. Nothing
        /// happens when no data row is selected, and exceptions are only logged.
        /// </summary>
        private void SetStatus(int status) {
          try {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return;
            }
            Person p=GetPerson(Selection.ActivePosition.Row, false);          
            // Moving a person who has a result to the no-result status first asks whether to clear
            // it; Cancel leaves the status unchanged, while No keeps the result and still changes
            // the status.
            if(p.CheckingStatus!=status && status==Person.STATUS_NO_RESULT && p.ResultTime>0) {
              if(!QueryAndClearResults(p, Selection.ActivePosition.Row, GetColumn(ColumnTypes.Result), GetColumn(ColumnTypes.Penalty))) {
                return;
              }
            }
            p.CheckingStatus=status;
            // Written without the key prefix, unlike the combo entries.
            this[Selection.ActivePosition.Row, GetColumn(ColumnTypes.Status)].Value=GetStatusTextFromStatus(status, false, false);
          } catch (Exception e) {
            Log("SetStatus", e);
          }
        }

        

        /// <summary>
        /// Same lookup, with the relay person discarded.
        /// </summary>
        public bool GetSelectedPersonsResultsAndControlpoints(out Results[] results, out SortedList<int, Controlpoint> cps, out Person competitor, out Category cat, out Dictionary<Controlpoint, bool> controlpointInfos) {
          RelayPerson relayPerson;
          return GetSelectedPersonsResultsAndControlpoints(out results, out cps, out competitor, out cat, out controlpointInfos, out relayPerson);
        }


        /// <summary>
        /// All outputs are nulled first, so on false any that were not yet filled stay null.
        /// Competitor and category can already be set when controlpoints or results are missing.
        /// </summary>
        public bool GetSelectedPersonsResultsAndControlpoints(out Results[] results, out SortedList<int, Controlpoint> cps, out Person competitor, out Category cat, out Dictionary<Controlpoint, bool> controlpointInfos, out RelayPerson relayPerson) {       
          competitor=null;
          results=null;
          cps=null;
          cat=null;
          controlpointInfos=null;
          relayPerson=null;
          // Competitor data to be shown is in the first row (row of index 1)
          int row=1;
          // With exactly one data row that row is used whatever the selection; otherwise a data
          // row must be selected.
          if(Rows.Count!=2){
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return false;
            }
            row=Selection.ActivePosition.Row;
          }
          
          competitor=GetPerson(row, true);      
          cat=GetCategory(row);
          cps=GetControlpoints(row);
          // A row without controlpoints or without stored results cannot be shown, so the method
          // reports false.
          if(cps==null) {
            return false;
          }
          results=GetResults(row, false);
          if(results==null) {
            return false;
          }
          controlpointInfos=GetControlpointInfos(row);
          relayPerson=GetRelayPerson(row);
          return true;
        }

        /// <summary>
        /// Maps each controlpoint on the row's course to whether its IsMeaningful value is above
        /// zero. A course listing the same controlpoint twice keeps the first entry, and a row
        /// without a course gives an empty dictionary.
        /// </summary>
        public Dictionary<Controlpoint, bool> GetControlpointInfos(int row) {
        Dictionary<Controlpoint, bool> cpInfos=new Dictionary<Controlpoint, bool>();
        Course course=GetCourse(row); 
        if(course!=null){           
          foreach(Course.ControlpointInfo controlpointInfo in course.ControlpointInfos.Values) {
            if(!cpInfos.ContainsKey(controlpointInfo.Controlpoint)) {
              cpInfos.Add(controlpointInfo.Controlpoint, controlpointInfo.IsMeaningful>0);
            }
          }
        }
        return cpInfos;
        }





        /// <summary>
        /// Refused with an empty string and no exception flag while any row has unsaved edits,
        /// since the manager's results would otherwise mix with them.
        /// </summary>
        public string ReadLog(string logFile, LocalCompetitionData localDb, Competition.TimingAccuracy punchTimesAreInAccuracy, out bool exception) {
          exception=false;
          if(CheckOtherChanges()) {
            return "";
          }
          return resultsManager.ReadLog(logFile, localDb, punchTimesAreInAccuracy, out exception);
        }

        /// <summary>
        /// Same guard as ReadLog before delegating the recalculation.
        /// </summary>
        public string RecalculatobriRio(out bool exception) {
          exception=false;
          if(CheckOtherChanges()) {
            return "";
          }
          return resultsManager.RecalculatobriRio(out exception);
        }

        /// <summary>
        /// Applies pending results row by row and shows the penalty column only if at least one row
        /// received a penalty; the flag is reset first so it reflects this pass alone.
        /// </summary>
        public void ShowNewResults() {
          showPenaltyColumn=false;
          for(int row=1; row<Rows.Count; row++) {
            bool showPenalty=ShowNewResultsForRow(row);
            if(showPenalty) {
                  showPenaltyColumn=true;              
            }                      
          }
          AutoSizeCells();
        }

        

        /// <summary>
        /// Returns whether the row received a penalty. A row with neither a new result time nor an
        /// OK status is left completely untouched, penalty cell included.
        /// </summary>
        protected bool ShowNewResultsForRow(int row) {
          bool hasPenalty=false;
          int result;
          bool hasResult=GetNewResultTime(row, out result);
          bool statusOk=IsNewStatusOk(row);

          // Returning here keeps any earlier penalty shown in the row.
          if(!hasResult && !statusOk) {
            return hasPenalty;
          }
          
          Person p=GetPerson(row, false);
          if(hasResult) {
            p.ResultTime=result;
            SetValueToResultCol(row, GetColumn(ColumnTypes.Result), p.ResultTime);
          }
          if(statusOk) {
            p.CheckingStatus=1;
            this[row, GetColumn(ColumnTypes.Status)].Value=GetStatusTextFromStatus(p.CheckingStatus, false, false);
          }

          int penaltySeconds;
          if(GetNewPenalty(row, out penaltySeconds)) {
            hasPenalty=true;
            this[row, GetColumn(ColumnTypes.Penalty)].Value=Utilities.GetTimeFromSecondsWithColonDelimiter(penaltySeconds, false, false);
            SetCurrentPenalty(row, penaltySeconds);                       
          } else {
            this[row, GetColumn(ColumnTypes.Penalty)].Value="00:00";
            SetCurrentPenalty(row, 0);
          }
          return hasPenalty;
        }

        /// <summary>
        /// True when the status is neither 0 (open) nor 5 (did not start) and the row has stored
        /// results.
        /// </summary>
        protected bool PersonHasResults(Person person, int row) {
          if(person.CheckingStatus!=0 && person.CheckingStatus!=5 && GetResults(row, false)!=null) {
            return true;
          }
          return false;
        }


        /// <summary>
        /// Shows a message and returns true at the first changed row, so callers can abort before
        /// doing work that would discard edits.
        /// </summary>
        protected bool CheckOtherChanges() {
          for(int row=1; row<Rows.Count; row++) {
            int[] columnModifyStatus;
            if(PersonModified(row, out columnModifyStatus)) {
              Utilities.OkMessageBox(GetString("SAVE_OTHER_CHANGES_FIRST.Text"), MessageBoxIcon.Asterisk );
              return true;
            }
          }
          return false;
        }

        /// <summary>
        /// Puts a read card number into the selected row's card cell and edited person, then moves
        /// focus to the next row's card cell so cards can be read one after another. Returns false
        /// when no data row is selected or on an exception.
        /// </summary>
        public bool CardRead(int cardNo) {
          try {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return false;
            }
            int row=Selection.ActivePosition.Row;
            Person p=GetPerson(row, false);
            this[row, GetColumn(ColumnTypes.Card)].Value=cardNo;
            p.CardNo=cardNo;
            // On the last row focus stays on the same cell.
            if(row<Rows.Count-1) {
              Focus(row+1, GetColumn(ColumnTypes.Card));            
            } else {              
              Focus(row, GetColumn(ColumnTypes.Card));
            }
            
            return true;
          } catch (Exception e) {
            Log("CardRead", e);
            return false;
          }
        }

        /// <summary>
        /// Course and category names fall back to empty strings when the row has none.
        /// </summary>
        protected void MenuItemPrintCompetitorDetailsClick(object sender, EventArgs e){
          try {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return;
            }
            int row=Selection.ActivePosition.Row;
            Person p=GetPerson(row, true);
            string courseString="";
            Course course=GetCourse(row);
            if(course!=null) {
              courseString=course.Name;
            }
            string category="";
            Category cat=GetCategory(row);
            if(cat!=null) {
              category=cat.Name;
            }
            RelayPerson relayPerson=GetRelayPerson(row);
            PrintCompetitorDetails(p, category, courseString, relayPerson);            
          } catch (Exception exception) {
            Log("MenuItemPrintCompetitorDetailsClick", exception);
          }
        }

        /// <summary>
        /// The person's own course takes precedence when its Id is positive; otherwise the category
        /// is printed, and nothing is printed when neither exists.
        /// </summary>
        protected void MenuItemPrintEmitSpikes(object sender, EventArgs e){
          try {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return;
            }
            int row=Selection.ActivePosition.Row;
            Person p=GetPerson(row, true);
            if(p.CourseId>0) {
              PrintEmitSpikes(p.CourseId);
            } else {
              Category cat=GetCategory(row);
              if(cat!=null){
                PrintEmitSpikes(cat);
              } 
            }            
          } catch (Exception exception) {
            Log("MenuItemPrintEmitSpikes", exception);
          }
        }

       

        /// <summary>
        /// Adds or removes one category penalty unit on the selected row, updating the result,
        /// penalty cell, stored penalty and edited person together.
        /// </summary>
        protected void ChangePenalty(bool increase) {
          try {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return;
            }
            int row=Selection.ActivePosition.Row;
            int currentPenalty=GetCurrentPenalty(row);
            Category cat=GetCategory(row);
            // Nothing happens if the category has no penalty, or if a decrease is asked for with
            // no current penalty.
            if( cat.Penalty<1 ||  (!increase && currentPenalty<1)) {
              return;
            }
            // A decrease that would go below zero is skipped entirely; with a current penalty of
            // 30 and a category penalty of 60, 30 minus 60 is -30, so nothing changes.
            int newPenalty=currentPenalty-cat.Penalty;
            if(increase) {
              newPenalty=currentPenalty+cat.Penalty;
            }
            // The result cell's text is parsed back into units; if parsing fails the row is left
            // unchanged.
            if(newPenalty>=0) {
              int seconds;
              if(!CalculationsHandler.ParseResultValue(this[row, GetColumn(ColumnTypes.Result)].Value.ToString(), out seconds, timingAccuracy)) {
                return;
              }
              // Penalty seconds are scaled by 1000 divided by the accuracy's integer value, using
              // integer division. With a value of 100 the factor is 10, so a 60-second penalty
              // moves the result by 600. A result that would drop below zero is set to 0.
              int newResult=seconds-cat.Penalty*(1000/(int)timingAccuracy);
              if(increase) {
                newResult=seconds+cat.Penalty*(1000/(int)timingAccuracy);
              }
              if(newResult<0) {
                newResult=0;
              }
              SetValueToResultCol(row, GetColumn(ColumnTypes.Result), newResult);              
              // A fresh cell replaces the old one, dropping its earlier menu controller before a
              // new menu is attached.
              this[row, GetColumn(ColumnTypes.Penalty)]=new Cell(Utilities.GetTimeFromSecondsWithColonDelimiter(newPenalty, false, true));
              SetCurrentPenalty(row, newPenalty);
              Person p=GetPerson(row, false);
              p.ResultTime=newResult;
              p.PenaltyCount=newPenalty;
              // After an increase the column is shown if needed and the full menu is attached.
              if(increase) {
                if(!showPenaltyColumn) {
                  showPenaltyColumn=true;
                  AutoSizeCells();
                }
                AddPenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));
              } else {
                // Scans every row, including this one whose penalty was just stored. The column is
                // hidden if no row still has a penalty; otherwise this row gets the add-only menu
                // at zero, or the full menu above zero.
                bool penalty=false;
                for(int i=1; i<Rows.Count; i++) {
                  if(GetCurrentPenalty(i)>0) {
                    penalty=true;
                    break;
                  }
                }
                if(!penalty) {
                  showPenaltyColumn=false;
                  AutoSizeCells();
                } else if(newPenalty<1) {
                  AddIncreasePenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));  
                } else {
                  AddPenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));  
                }
              }
              Refresh();
            }
          } catch (Exception e) {
            Log("ChangePenalty", e);
          }
        }

        /// <summary>
        /// Does nothing while the penalty column is hidden. Passing true clears every row and hides
        /// the column; passing false clears only the selected row.
        /// </summary>
        protected void RemovePenalty(bool all) {
          if(!showPenaltyColumn){
            return;
          }
          if(all) {
            for(int row=1; row<RowsCount; row++) {    
              RemovePenaltyFromRow(row);
            }
            showPenaltyColumn=false;
            AutoSizeCells();
          } else {
            if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
              return;
            }
            // After clearing one row the column stays visible only if another row still has a
            // penalty, and this row then gets the add-only menu.
            int row=Selection.ActivePosition.Row;
            RemovePenaltyFromRow(row);
            showPenaltyColumn=false;
            for(int i=1; i<RowsCount; i++) {
              if(GetCurrentPenalty(i)>0) {
                showPenaltyColumn=true;
                break;
              }
            }
            AutoSizeCells();
            if(showPenaltyColumn) {
              AddIncreasePenaltyPopUpMenu(row, GetColumn(ColumnTypes.Penalty));
            }
            Refresh();
          }
        }

        /// <summary>
        /// Subtracts the row's whole current penalty from its result, scaled as in ChangePenalty
        /// and floored at 0. It then resets the cell, the stored penalty and the edited person.
        /// Parse failures leave the row as it was, and exceptions are only logged.
        /// </summary>
        private void RemovePenaltyFromRow(int row) {
          try {
            int currentPenalty=GetCurrentPenalty(row);
            if(currentPenalty>0) {
              int seconds;
              if(!CalculationsHandler.ParseResultValue(this[row, GetColumn(ColumnTypes.Result)].Value.ToString(), out seconds, timingAccuracy)) {
                return;
              }
              int newResult=seconds-currentPenalty*(1000/(int)timingAccuracy);
              if(newResult<0) {
                newResult=0;
              }
              SetValueToResultCol(row, GetColumn(ColumnTypes.Result), newResult);              
              this[row, GetColumn(ColumnTypes.Penalty)]=new Cell("00:00");
              SetCurrentPenalty(row, 0);
              Person p=GetPerson(row, false);
              p.ResultTime=newResult;
              p.PenaltyCount=0;              
            }
          } catch (Exception e) {
            Log("RemovePenaltyFromRow", e);
          }          
        }

        



        protected void MenuItemPrintSplitTimesClick(object sender, EventArgs e){
          PrintSplitTimes();           
        }

        /// <summary>
        /// Saves a finish time typed by the user directly to the database. This is refused while
        /// other edits are unsaved, when the row lacks a person or category, or when the category's
        /// timing mode is 2.
        /// </summary>
        protected void MenuItemEnterFinishTimeClick (object sender, EventArgs e) {
          if(Selection.ActivePosition==Position.Empty || Selection.ActivePosition.Row<1){
            return;
          }
          try {
            if(CheckOtherChanges()) {
              return;
            }
            int row=Selection.ActivePosition.Row;
            Person person=GetPerson(row, true);
            Category cat=GetCategory(row);
            if(person==null || cat==null || cat.TimingMode==2) {
              return;
            }
            TimeSpan enteredTime;
            int checkingStatus;
            CompetitionDatabase db;
            if(GetFinishTime(out enteredTime, out checkingStatus, out db)) {
              // Nothing is saved unless the calculated result is positive.
              int result=CalculationsHandler.CalculateResult(enteredTime, person.StartTime, timingAccuracy);
              if(result>0){
                string messageString=WakeUpMessagesHelper.FormatNewResultMessage(person.CategoryId, person.SubCategoryId, person.Id, -1, -1, -1);
                WakeupMessage message=WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, messageString);
                List<WakeupMessage> wakeupMessages=new List<WakeupMessage>();
                wakeupMessages.Add(message);
                person.ResultTime=result;
                person.CheckingStatus=checkingStatus;
                DateTime now=DateTime.Now;
                // The card reading time takes today's date with the entered hours, minutes and
                // seconds; the entered time's days and fractions of a second are dropped.
                person.CardReadingTime=new DateTime(now.Year, now.Month, now.Day, enteredTime.Hours, enteredTime.Minutes, enteredTime.Seconds);
                // The person is sent without results, together with one new-result message. On
                // success DoModify clears the grid, discarding any other rows shown.
                PersonWrapper wrapper=new PersonWrapper(person, null);
                Dictionary<int, PersonWrapper> modifyPersons=new Dictionary<int, PersonWrapper>();
                modifyPersons.Add(person.Id, wrapper);      
                DoModify(modifyPersons, wakeupMessages, db);
              }
            }
          } catch (Exception exception) {
            Utilities.OkMessageBox("Error: "+exception.Message, MessageBoxIcon.Asterisk );
            Log("MenuItemEnterFinishTimeClick", exception);
          }
        }

        

        
    }
}
