/*
 * Shows relay team members one per row and collects officials' edits on a working copy of each
 * person, while the loaded person stays unchanged for comparison. LoadGrid fills the rows and
 * stores two RelayPerson objects in the Tags of the first two cells of each row: the loaded one,
 * and one made by RelayPerson.CreateEmpty. OnCellValueChanged and the SetNew... overrides write to
 * that copy. The GetNew... and IsNewStatusOk overrides report how the copy differs from the loaded
 * person. Printing, finish-time entry and database access go through the owning
 * RelayRepairControl, and moving a runner to another leg writes to the database and then empties
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SourceGrid;
using ObriRio.UtilityClasses;
using SourceGrid.Cells.Editors;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using SourceGrid.Cells.Controllers;
using ObriRio.DrameTra;

namespace ObriRio.RepairClient.Relay
{
    public class RelayRepairGrid : RepairGridBase
    {
        /// <summary>
        /// The data column indexes are the same as COLUMN_CATEGORY and COLUMN_COURSE. The people
        /// are kept in cell Tags rather than Values, so those two cells can show category and
        /// course text and carry the data at the same time.
        /// </summary>
        private const int DATA_COLUMN_ORIGINAL_CONTENT = 0;
        private const int DATA_COLUMN_MODIFIED_CONTENT = 1;

        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_COURSE = 1;
        private const int COLUMN_COMPNO = 2;
        private const int COLUMN_CLUB = 3;
        private const int COLUMN_LEG = 4;
        private const int COLUMN_NAME = 5;
        private const int COLUMN_CARD = 6;
        private const int COLUMN_LOANCARD = 7;
        private const int COLUMN_LICENSENO = 8;
        private const int COLUMN_STARTTIME = 9;
        private const int COLUMN_RESULT = 10;
        private const int COLUMN_PENALTY = 11;
        private const int COLUMN_STATUS = 12;
        private const int COLUMN_EXPLANATION = 13;
        private const int COLUMN_COUNT = 14;

        /// <summary>
        /// Owning control that handles printing, finish-time entry and database access for this
        /// grid.
        /// </summary>
        private RelayRepairControl parent;


        public RelayRepairGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, RelayRepairControl parent, ILogProvider log)
            : base(locationPanel, parentControl, langProvider, log)
        {
            this.parent = parent;
            // Copies the panel's anchoring so the grid resizes the same way as the panel it is
            // placed in.
            Anchor = locationPanel.Anchor;
        }

        /// <summary>
        /// The columns are added in the order of the COLUMN_ constants, and every other method uses
        /// those constants as indexes. Moving a call here without changing the constants would put
        /// values under the wrong headers.
        /// </summary>
        protected override void InitializeColumns()
        {
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COMPETITION_NUMBER.Text"), typeof(int));
            AddColumn(GetString("TEAM.Text"), typeof(string));
            AddColumn(GetString("LEG.Text"), typeof(int));
            AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(int));
            AddColumn(GetString("COLUMN_LOAN_CARD.Text"), typeof(bool));
            AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
            AddColumn(GetString("COLUMN_RESULT.Text"), typeof(TimeSpan));
            AddColumn(GetString("COLUMN_PENALTY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_STATUS.Text"), typeof(ObriRioGrid.ComboStandard));
            AddColumn(GetString("COLUMN_EXPLANATION.Text"), typeof(string));
            AllowSort = true;
            SetTooltipTexts();
        }

        /// <summary>
        /// Only the three free-text columns get a length limit, for example at most 50 characters
        /// for a name. The cast assumes these cells use a SourceGrid TextBox editor.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            switch (col)
            {
                case COLUMN_NAME:
                    (((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control as TextBoxBase).MaxLength = 50;
                    break;

                case COLUMN_CLUB:
                    (((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control as TextBoxBase).MaxLength = 30;
                    break;
                case COLUMN_EXPLANATION:
                    (((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control as TextBoxBase).MaxLength = 100;
                    break;
            }
        }

        /// <summary>
        /// Called after a language change: header texts are rewritten first, then columns are
        /// resized to fit the new texts.
        /// </summary>
        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            AutoSizeCells();
        }

        private void SetTooltipTexts()
        {

        }

        /// <summary>
        /// Row 0 is the header row, so these assignments replace the column captions in place.
        /// </summary>
        private void UpdateColumns()
        {
            this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
            this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
            this[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPETITION_NUMBER.Text");
            this[0, COLUMN_CLUB].Value = GetString("COLUMN_CLUB.Text");
            this[0, COLUMN_LEG].Value = GetString("LEG.Text");
            this[0, COLUMN_NAME].Value = GetString("COLUMN_NAME.Text");
            this[0, COLUMN_CARD].Value = GetString("COLUMN_CARD.Text");
            this[0, COLUMN_LOANCARD].Value = GetString("COLUMN_LOAN_CARD.Text");
            this[0, COLUMN_LICENSENO].Value = GetString("COLUMN_LICENSE.Text");
            this[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
            this[0, COLUMN_RESULT].Value = GetString("COLUMN_RESULT.Text");
            this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
            this[0, COLUMN_STATUS].Value = GetString("COLUMN_STATUS.Text");
            this[0, COLUMN_EXPLANATION].Value = GetString("COLUMN_EXPLANATION.Text");

            AutoSizeCells();
        }

        /// <summary>
        /// Maps the base class's column kinds to this grid's indexes.
        /// </summary>
        protected override int GetColumn(RepairGridBase.ColumnTypes col)
        {
            switch (col)
            {
                case ColumnTypes.Card:
                    return COLUMN_CARD;

                case ColumnTypes.Category:
                    return COLUMN_CATEGORY;

                case ColumnTypes.Club:
                    return COLUMN_CLUB;

                case ColumnTypes.CompNo:
                    return COLUMN_COMPNO;

                case ColumnTypes.Count:
                    return COLUMN_COUNT;

                case ColumnTypes.Explanation:
                    return COLUMN_EXPLANATION;

                case ColumnTypes.License:
                    return COLUMN_LICENSENO;

                case ColumnTypes.Loan:
                    return COLUMN_LOANCARD;

                case ColumnTypes.Name:
                    return COLUMN_NAME;

                // Outside has no column of its own and is mapped to the competition-number column.
                case ColumnTypes.Outside:
                    return COLUMN_COMPNO;

                case ColumnTypes.Penalty:
                    return COLUMN_PENALTY;

                case ColumnTypes.Result:
                    return COLUMN_RESULT;

                case ColumnTypes.Starttime:
                    return COLUMN_STARTTIME;

                case ColumnTypes.Status:
                    return COLUMN_STATUS;
            }
            // Reached for any column kind not handled above.
            return -1;
        }



        /// <summary>
        /// Works in this order: base auto-size, then minimum widths, then 10 extra pixels on every
        /// column, then fixed widths for the penalty and course columns. Example: a name column
        /// auto-sized to 120 is raised to 155 and padded to 165. The penalty and course widths are
        /// set last, so a hidden column stays at 0 instead of getting padding.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            if (Columns[COLUMN_NAME].Width < 155)
            {
                Columns[COLUMN_NAME].Width = 155;
            }

            if (Columns[COLUMN_STATUS].Width < 110)
            {
                Columns[COLUMN_STATUS].Width = 110;
            }

            if (Columns[COLUMN_EXPLANATION].Width < 100)
            {
                Columns[COLUMN_EXPLANATION].Width = 100;
            }

            //sätt alla columnstorlekar 10 bredare för att det blir mera luft runt texterna
            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                var col = Columns[i];
                col.Width += 10;
            }

            // Both flags are set by LoadGrid, so calling this before loading leaves these columns
            // as the last load left them.
            if (showPenaltyColumn)
            {
                this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
                Columns[COLUMN_PENALTY].Width = 65;
            }
            else
            {
                this[0, COLUMN_PENALTY].Value = "";
                // A width of 0 together with an empty caption hides the column while keeping its
                // index, so the COLUMN_ constants stay valid.
                Columns[COLUMN_PENALTY].Width = 0;
            }
            
            if (showCourseColumn)
            {
                this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
                Columns[COLUMN_COURSE].Width = 75;
            }
            else
            {
                this[0, COLUMN_COURSE].Value = "";
                Columns[COLUMN_COURSE].Width = 0;
            }
            
        }

        public void LoadGrid(List<RelayPerson> content, LocalCompetitionData localDb)
        {
            // Both flags start false and are raised only when at least one loaded row needs the
            // column.
            ClearGrid();
            // Stored so that result edits in OnCellValueChanged are parsed with the competition's
            // timing accuracy.
            timingAccuracy = localDb.timingAccuracy;
            showPenaltyColumn = false;
            showCourseColumn = false;

            foreach (var aPerson in content)
            {
                int newRow = AddRow();
                // The loaded person; GetCategory, GetCourse, GetControlpoints and
                // GetRelayPerson(int) read from this one.
                this[newRow, DATA_COLUMN_ORIGINAL_CONTENT].Tag = aPerson;
                // The working copy that edits and the SetNew... methods change.
                this[newRow, DATA_COLUMN_MODIFIED_CONTENT].Tag = RelayPerson.CreateEmpty(aPerson.Person);

                Category category;

                // An unknown category shows "?" and leaves category null, so that row gets no
                // penalty menus.
                if (localDb.categories.TryGetValue(aPerson.Person.CategoryId, out category))
                {
                    this[newRow, COLUMN_CATEGORY].Value = category.Name;
                }
                else
                {
                    this[newRow, COLUMN_CATEGORY].Value = "?";
                    category = null;
                }
                this[newRow, COLUMN_CATEGORY].Editor.EnableEdit = false;

                // The course column is shown if at least one row has a course id above 0 that is
                // found in localDb. Every course cell is read-only.
                if (aPerson.Person.CourseId > 0)
                {
                    Course course;
                    if (localDb.courses.TryGetValue(aPerson.Person.CourseId, out course))
                    {
                        this[newRow, COLUMN_COURSE].Value = course.Name;
                        this[newRow, COLUMN_COURSE].Editor.EnableEdit = false;
                        showCourseColumn = true;
                    }
                    else
                    {
                        this[newRow, COLUMN_COURSE].Value = "";
                        this[newRow, COLUMN_COURSE].Editor.EnableEdit = false;
                    }
            
                }
                else
                {
                    this[newRow, COLUMN_COURSE].Value = "";
                    this[newRow, COLUMN_COURSE].Editor.EnableEdit = false;
                }

                this[newRow, COLUMN_COMPNO].Value = aPerson.Team.CompNo;
                this[newRow, COLUMN_COMPNO].Editor.EnableEdit = false;
                this[newRow, COLUMN_CLUB].Value = aPerson.Team.ClubName;
                this[newRow, COLUMN_CLUB].Editor.EnableEdit = false;

                if (aPerson.Team.TeamNo > 0)
                {
                    // The team number is appended only when it is above 0. Then the team's status
                    // text is added in brackets, giving "Club 2 - (status)" for team number 2 and
                    // "Club - (status)" for team number 0.
                    this[newRow, COLUMN_CLUB].Value = this[newRow, COLUMN_CLUB].Value?.ToString() + " " + aPerson.Team.TeamNo.ToString();
                }
                this[newRow, COLUMN_CLUB].Value = this[newRow, COLUMN_CLUB].Value?.ToString() + string.Format(" - ({0})", GetStatusTextFromStatus(aPerson.Team.CheckingStatus, false, true));

                this[newRow, COLUMN_LEG].Value = aPerson.Leg.LegNo;
                this[newRow, COLUMN_LEG].Editor.EnableEdit = false;
                this[newRow, COLUMN_NAME].Value = aPerson.Person.Name;
                this[newRow, COLUMN_CARD].Value = aPerson.Person.CardNo;
                this[newRow, COLUMN_LOANCARD].Value = aPerson.Person.LoanCard;
                this[newRow, COLUMN_LICENSENO].Value = aPerson.Person.License;

                SetValue(newRow, COLUMN_STARTTIME, aPerson.Person.StartTime);

                // A result time of zero or below is shown as 0.
                int result = 0;
                if (aPerson.Person.ResultTime > 0)
                {
                    result = aPerson.Person.ResultTime;
                }
                SetValueToResultCol(newRow, COLUMN_RESULT, result);

                // A row with a penalty shows it as time text and gets the penalty menu. A row
                // without one gets only the increase menu, and only if its category has a penalty.
                if (aPerson.Person.PenaltyCount > 0)
                {
                    this[newRow, COLUMN_PENALTY].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(aPerson.Person.PenaltyCount, false, false);
                    AddPenaltyPopUpMenu(newRow, COLUMN_PENALTY);
                    showPenaltyColumn = true;
                }
                else
                {
                    if (category != null && category.Penalty > 0)
                    {
                        AddIncreasePenaltyPopUpMenu(newRow, COLUMN_PENALTY);
                    }
                    this[newRow, COLUMN_PENALTY].Value = "";
                }

                // The penalty cell cannot be typed into; penalties change only through the pop-up
                // menus.
                this[newRow, COLUMN_PENALTY].Editor.EnableEdit = false;

                this[newRow, COLUMN_STATUS].Value = GetStatusTextFromStatus(aPerson.Person.CheckingStatus, false, false);
                this[newRow, COLUMN_EXPLANATION].Value = aPerson.Person.CheckingDescription;

                // Must come after the Tags are set, because AddLegChangeMenuItems reads category
                // and leg from them.
                AddPopUpMenu(newRow, category != null && category.Penalty > 0);
            }

            // Sizing is done once at the end, after the two show flags reflect all rows.
            AutoSizeCells();
        }

        /// <summary>
        /// Validates an edited cell and copies the value into the working copy. Returns false and
        /// leaves the copy unchanged when the value is not accepted. A failed cast, such as a
        /// non-int value in the card column, is caught, logged and also returns false.
        /// </summary>
        protected override bool OnCellValueChanged(int row, int col)
        {
            try
            {
                var person = GetPerson(row, false);

                switch (col)
                {
                    //namn
                    case COLUMN_NAME:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        string name = this[row, col].Value.ToString();
                        // An empty name is not accepted, so a person cannot be left without a
                        // name.
                        if (name.Length <= 0)
                        {
                            return false;
                        }
                        person.Name = name;
                        break;

                    //licensenumret
                    case COLUMN_LICENSENO:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        int license = (int)this[row, col].Value;
                        // A licence number must be positive, while a card number of 0 is accepted
                        // below.
                        if (license <= 0)
                        {
                            return false;
                        }
                        person.License = license;
                        break;

                    //kortnummer
                    case COLUMN_CARD:

                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        int card = (int)this[row, col].Value;
                        if (card < 0)
                        {
                            return false;
                        }
                        person.CardNo = card;
                        break;

                    //lånbricka
                    case COLUMN_LOANCARD:

                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        bool loan = (bool)this[row, col].Value;
                        person.LoanCard = loan;
                        break;

                    //starttid
                    case COLUMN_STARTTIME:
                        // A blank start time clears the start time to null instead of being
                        // rejected.
                        if ((this[row, col].Value == null) || string.IsNullOrWhiteSpace(this[row, col].Value.ToString()))
                        {
                            person.StartTime = null;
                        }
                        else
                        {
                            TimeSpan starttimeTime = new TimeSpan();
                            // Text that GetTimeFromShortString cannot parse is not accepted, and
                            // the stored start time stays as it was.
                            if (Utilities.GetTimeFromShortString(this[row, col].Value.ToString(), true, out starttimeTime))
                            {
                                person.StartTime = starttimeTime;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        break;

                    //resultat
                    case COLUMN_RESULT:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        int newResult;
                        // Parsed with the accuracy taken from localDb in LoadGrid.
                        if (!CalculationsHandler.ParseResultValue(this[row, col].Value.ToString(), out newResult, timingAccuracy))
                        {
                            return false;
                        }
                        person.ResultTime = newResult;
                        break;

                    //status
                    case COLUMN_STATUS:
                        if (this[row, col].Value == null)
                        {
                            return false;
                        }
                        string newStatus = this[row, col].Value.ToString();
                        // A negative number means the text matched no known status.
                        int statusNumber = GetStatusNumberFromText(newStatus);
                        if (statusNumber < 0)
                        {
                            return false;
                        }
                        // Writes the standard text for the status back into the cell, so the
                        // displayed text always matches the stored number.
                        this[row, col].Value = GetStatusTextFromStatus(statusNumber, false, false);

                        // Runs only when the status actually changes to 0 and the person has a
                        // result. The user is asked first.
                        if (person.CheckingStatus != statusNumber && statusNumber == 0 && person.ResultTime > 0)
                        {
                            //ta bort resultaten ifall markerat felaktig ...
                            if (!QueryAndClearResults(person, row, COLUMN_RESULT, COLUMN_PENALTY))
                            {
                                // If the user declines, the edit is not accepted, so the status
                                // stays as it was along with the results.
                                return false;
                            }
                        }
                                                
                        // Stored only after any clearing of results has succeeded.
                        person.CheckingStatus = statusNumber;
                        break;

                    //anmärkning
                    case COLUMN_EXPLANATION:
                        // A null remark is stored as an empty string.
                        string remark = "";
                        if (this[row, col].Value != null)
                        {
                            remark = this[row, col].Value.ToString();
                        }
                        person.CheckingDescription = remark;
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                Log("OnCellValueChanged", e);
                return false;
            }
        }

        /// <summary>
        /// Returnerar de personliga uppgifterna på raden som användaren har markerad
        /// </summary>
        public RelayPerson GetRelayPerson()
        {
            // When there is exactly one data row (header plus one), it is returned without any
            // selection. Otherwise a row at or below 1 must be active.
            int row = 1;

            if (Rows.Count != 2)
            {
                if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1)  //kolla att någon rad är markerad
                {
                    return null;
                }
                row = Selection.ActivePosition.Row;
            }
            // Returns the loaded person, not the working copy.
            return GetRelayPerson(row);
        }

        /// <summary>
        /// original selects the Tag in column 0 (loaded person); otherwise the Tag in column 1
        /// (working copy) is returned.
        /// </summary>
        private RelayPerson GetRelayPerson(int row, bool original)
        {
            if (original)
            {
                return (RelayPerson)this[row, DATA_COLUMN_ORIGINAL_CONTENT].Tag;
            }
            else
            {
                return (RelayPerson)this[row, DATA_COLUMN_MODIFIED_CONTENT].Tag;
            }
        }
        
          /// <summary>
        /// Returnerar kategorin på raden som användaren har markerad
        /// </summary>
        public Category GetCategory()
        {
            // Unlike GetRelayPerson(), there is no single-row shortcut, so a row must be selected.
            if (Selection.ActivePosition == Position.Empty || Selection.ActivePosition.Row < 1)  //kolla att någon rad är markerad
            {
                return null;
            }
            int row = Selection.ActivePosition.Row;
            return GetCategory(row);
        }

        public override Person GetPerson(int row, bool original)
        {
            var relayPerson = GetRelayPerson(row, original);
            return relayPerson.Person;
        }

        public override Category GetCategory(int row)
        {
            // Category, course and control points are read from the loaded person, because edits
            // in this grid do not change them.
            var relayPerson = GetRelayPerson(row, true);
            return relayPerson.Category;
        }

        protected override Course GetCourse(int row)
        {
            var relayPerson = GetRelayPerson(row, true);
            return relayPerson.Course;
        }

        public override SortedList<int, Controlpoint> GetControlpoints(int row)
        {
            var relayPerson = GetRelayPerson(row, true);
            if (relayPerson.Course != null)
            {
                return relayPerson.Course.ControlPoints;
            }
            // Null when the loaded person has no course.
            return null;
        }

        protected override RelayPerson GetRelayPerson(int row)
        {
             return GetRelayPerson(row, true);
        }

        public override Results[] GetResults(int row, bool newResults)
        {
            // newResults true returns the working copy's punches, set by SetNewResults and cleared
            // by ClearNewResults. False returns the loaded punches.
            var relayPerson = GetRelayPerson(row, !newResults);
            return relayPerson.Results;
        }

        public override int GetRowsCount()
        {
            // The count includes the header row in row 0.
            return Rows.Count;
        }

        public override int GetCurrentPenalty(int row)
        {
            // Current penalty means the working copy's penalty.
            return GetPerson(row, false).PenaltyCount;
        }

        protected override void SetCurrentPenalty(int row, int penalty)
        {
            GetPerson(row, false).PenaltyCount = penalty;
        }

        protected override bool GetNewPenalty(int row, out int penalty)
        {
            penalty = 0;
            var oldPerson = GetPerson(row, false);
            // Reports a penalty only when the copy differs from the loaded value and is above 0.
            // Example: loaded 0 and copy 2 gives true with 2, but lowering the copy back to 0
            // gives false.
            if (GetPerson(row, true).PenaltyCount != oldPerson.PenaltyCount && oldPerson.PenaltyCount > 0)
            {
                penalty = oldPerson.PenaltyCount;
                return true;
            }
            return false;
        }

        public override void SetNewPenalty(int row, int penalty)
        {
            GetPerson(row, false).PenaltyCount = penalty;
        }

        public override void SetNewResults(int row, List<Results> results)
        {
            var person = GetRelayPerson(row, false);
            person.Results = results.ToArray();
        }

        public override void SetNewStatus(int row, bool statusOk)
        {
            // true sets status 1. false puts back the loaded status instead of choosing another
            // one.
            if (statusOk)
            {
                GetPerson(row, false).CheckingStatus = 1;
            }
            else
            {
                GetPerson(row, false).CheckingStatus = GetPerson(row, true).CheckingStatus;
            }
        }

        public override void SetNewResultTime(int row, int time)
        {
            GetPerson(row, false).ResultTime = time;
        }

        public override void SetCardReadingTime(int row, DateTime time)
        {
            GetPerson(row, false).CardReadingTime = time;
        }

        public override void ClearNewResults()
        {
            // Starts at 1 to skip the header. Only result time, status, penalty and punches are
            // reset, so edited names, cards and other fields stay in the copy.
            for (int i = 1; i < Rows.Count; i++)
            {
                Person oldPerson = GetPerson(i, true);
                Person newPerson = GetPerson(i, false);
                newPerson.ResultTime = oldPerson.ResultTime;
                newPerson.CheckingStatus = oldPerson.CheckingStatus;
                newPerson.PenaltyCount = oldPerson.PenaltyCount;
                GetRelayPerson(i, false).Results = null;
            }
        }

        protected override bool GetNewResultTime(int row, out int newResult)
        {
            newResult = 0;
            var newperson = GetPerson(row, false);
            // Reports the copy's result whenever it differs from the loaded one, including a
            // change to 0.
            if (GetPerson(row, true).ResultTime != newperson.ResultTime)
            {
                newResult = newperson.ResultTime;
                return true;
            }
            return false;
        }

        protected override bool IsNewStatusOk(int row)
        {
            var newperson = GetPerson(row, false);
            // True only when the copy has status 1 and the loaded person had a different status.
            if (newperson.CheckingStatus == 1 && newperson.CheckingStatus != GetPerson(row, true).CheckingStatus)
            {
                return true;
            }
            return false;
        }

        protected override void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson)
        {
            parent.PrintCompetitorDetails(person, category, course, relayPerson);
        }

        protected override void PrintEmitSpikes(int courseId, Person person)
        {
            // Course-based print: category is passed as null.
            parent.PrintEmitSpikes(courseId, null, person);
        }

        protected override void PrintEmitSpikes(Category cat, Person person)
        {
            // Category-based print: the course id is passed as 0.
            parent.PrintEmitSpikes(0, cat, person);
        }

        protected override void PrintSplitTimes()
        {
            parent.PrintSplitTimes();
        }

        protected override bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            return parent.GetFinishTime(out enteredTime, out checkingStatus, out db);
        }

        /// <summary>
        /// Builds one pop-up menu per row and attaches it to that row's cells. The add-penalty item
        /// is included only when the caller says the category has penalties.
        /// </summary>
        private void AddPopUpMenu(int row, bool penalty)
        {
            List<RepairMenuItem> popUpItems = new List<RepairMenuItem>();

            RepairMenuItem popupItemPrintPunches = new RepairMenuItem(GetString("PRINT_PUNCHES.Text"), Font);
            popupItemPrintPunches.Click += MenuItemPrintPuncesClick;
            popUpItems.Add(popupItemPrintPunches);

            RepairMenuItem popupItemPrintSplitTimes = new RepairMenuItem(GetString("PRINT_SPLITS.Text"), Font);
            popupItemPrintSplitTimes.Click += MenuItemPrintSplitTimesClick;
            popUpItems.Add(popupItemPrintSplitTimes);
            
            RepairMenuItem popupItemPrintCompetitorDetails = new RepairMenuItem(GetString("PRINT_COMPETITOR_DETAILS.Text"), Font);
            popupItemPrintCompetitorDetails.Click += MenuItemPrintCompetitorDetailsClick;
            popUpItems.Add(popupItemPrintCompetitorDetails);

            RepairMenuItem popupItemPrintEmitSpikes = new RepairMenuItem(GetString("PRINT_PERSONS_EMIT_SPIKES.Text"), Font);
            popupItemPrintEmitSpikes.Click += MenuItemPrintEmitSpikes;
            popUpItems.Add(popupItemPrintEmitSpikes);

            RepairMenuItem popupItemEnterFinishTime = new RepairMenuItem(GetString("ENTER_FINISH_TIME.Text"), Font);
            popupItemEnterFinishTime.Click += MenuItemEnterFinishTimeClick;
            popUpItems.Add(popupItemEnterFinishTime);

            AddLegChangeMenuItems(popUpItems, row);

            if (penalty)
            {
                RepairMenuItem popupItemIncreasePenalty = new RepairMenuItem(GetString("ADD_PENALTY.Text"), Font);
                popupItemIncreasePenalty.Click += MenuItemIncreasePenaltyClick;
                popUpItems.Add(popupItemIncreasePenalty);
            }

            PopupMenu popup = new PopupMenu(this, popUpItems.ToArray());
            for (int i = 0; i < COLUMN_COUNT; i++)
            {
                // The penalty cell is skipped, so it keeps only the penalty menu that LoadGrid may
                // have attached.
                if (i != COLUMN_PENALTY)
                {
                    this[row, i].AddController(popup);
                }
            }
        }

        private void AddLegChangeMenuItems(List<RepairMenuItem> popUpItems, int row)
        {
            // Reads the row's Tags, so it needs the row already filled by LoadGrid.
            var category = GetCategory(row);
            var person = GetRelayPerson(row);
            // A leg submenu is added only for categories with more than one leg. It has one item
            // per other leg: with 3 legs and the runner on leg 2, the items are Leg 1 and Leg 3.
            if (category.RelayLegAmount > 1)
            {
                var changeToLegChild = new RepairMenuItem(GetString("MOVE_TO_LEG.Text"), Font);

                for (int i = 1; i <= category.RelayLegAmount; i++)
                {
                    if (person.Leg.LegNo != i)
                    {
                        RepairMenuItem mi = new RepairMenuItem(GetString("LEG.Text") + " " + i.ToString(), Font);
                        // The target leg and the row are stored on the item, because the click
                        // handler gets only the item as sender.
                        mi.ExtraData = i;
                        mi.Row = row;
                        mi.Click += MenuItemMoveToLegClick;

                        changeToLegChild.MenuItems.Add(mi);
                    }
                }

                popUpItems.Add(changeToLegChild);
            }
        }


        /// <summary>
        /// Swaps the clicked runner with the team member on the chosen leg in the database, after
        /// the user confirms.
        /// </summary>
        private void MenuItemMoveToLegClick(object sender, EventArgs e)
        {
            var clickedMenuItem = sender as RepairMenuItem;
            var personData = GetRelayPerson(clickedMenuItem.Row);
            int moveLeg = clickedMenuItem.ExtraData;
            // Nothing to do when the target is the runner's current leg.
            if (moveLeg == personData.Leg.LegNo)
            {
                return;
            }
            if (Utilities.MessageBox(string.Format(GetString("CONFIRM_LEG_MOVE.Text"), personData.Leg.LegNo, moveLeg), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
            {
                return;
            }
            Category category = GetCategory(clickedMenuItem.Row);
            var db = parent.GetDatabase();
            List<Leg> legsInTeam = db.GetLegsOfTeam(personData.Team.Id);
            // Single throws if the team does not have exactly one leg with that number, and
            // nothing here catches it.
            int moveLegId = legsInTeam.Single(l => l.LegNo == moveLeg).Id;
            var sql = string.Format("SELECT * FROM LEG_PERSON WHERE PERSON_ID IN ({0})", string.Join(",", personData.TeamPersons.Select(p => p.Id)));
            // Keeps only the leg-person links of the runner's current leg and the target leg, so
            // the two links to swap come first in the list.
            var plWrappers = db.GetLegPersonsBySql(sql).Where(p => p.LegId == personData.Leg.Id || p.LegId == moveLegId).Select(p => new LegPersonWrapper(p, 0)).ToList();
            //switch half of personID's
            int leg0personId = plWrappers[0].PersonId;
            // The swap needs at least two links. Which link comes first does not matter, because
            // each takes the other's person.
            int leg1personId = plWrappers[1].PersonId;
            plWrappers[0].PersonId = leg1personId;
            // Each link keeps the course of the person it held before, so the course stays with
            // the leg while the runners change places.
            plWrappers[0].NewCourseId = personData.TeamPersons.Single(p => p.Id == leg0personId).CourseId;
            
            plWrappers[1].PersonId = leg0personId;
            plWrappers[1].NewCourseId = personData.TeamPersons.Single(p => p.Id == leg1personId).CourseId;
            
            // The message names the clicked person and the other person of the swap, taken from
            // whichever of the two swapped ids is not the clicked one.
            var wakeUpMsgList = new List<WakeupMessage>() { WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_LEG_SWITCH,
                                                       WakeUpMessagesHelper.FormatLegSwitch(category.Id, personData.Person.Id, personData.Leg.LegNo,
                                                                                            (leg0personId == personData.Person.Id ? leg1personId : leg0personId), moveLeg)) };
            // true means the change was accepted; wasConnectedToDatabase false then brings up a
            // no-connection notice. false means another client changed the data first.
            if (db.DoRepairClientModifyLegs(plWrappers, wakeUpMsgList, out bool wasConnectedToDatabase))
            {
                if (!wasConnectedToDatabase)
                {
                    Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                }
            }
            else
            {
                Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
            }
            // The grid is emptied whatever the outcome, so the rows have to be loaded again to
            // show current data.
            ClearGrid();
        }

        private void MenuItemPrintPuncesClick(object sender, EventArgs e)
        {
            // Printing is left to the owning control.
            parent.PrintPunches();
        }
    }
}
