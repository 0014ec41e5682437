/*
 * Shows a relay team's members in a read-only SourceGrid table built on RepairGridBase, one row
 * per member in list order. InitializeColumns creates eight columns in the order the COLUMN_
 * constants index. Load fills each row and turns editing off for every cell it writes. The penalty
 * column appears only when some member has a penalty: Load sets showPenaltyColumn, and
 * AutoSizeCells then widens or hides that column.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using SourceGrid;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.EmitReader;
using SPORTidentReader;
using ObriRio.CalculationManager;
using ObriRio.DrameTra;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;

using Grid = SourceGrid.Grid;

namespace ObriRio.RepairClient.Relay
{
    public partial class TeamGrid : RepairGridBase
    {
        /// <summary>
        /// Column indexes. They must match the AddColumn order in InitializeColumns and the header
        /// texts that UpdateColumns writes to row 0.
        /// </summary>
        private const int COLUMN_LEG = 0;
        private const int COLUMN_COURSE = 1;
        private const int COLUMN_NAME = 2;
        private const int COLUMN_CARD = 3;
        private const int COLUMN_STARTTIME = 4;
        private const int COLUMN_STATUS = 5;
        private const int COLUMN_RESULT = 6;
        private const int COLUMN_PENALTY = 7;

        private LocalCompetitionData localDb;

        public TeamGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, ILogProvider log, LocalCompetitionData localDb)
            : base(locationPanel, parentControl, langProvider, log)
        {
            this.localDb = localDb;
            // Taken from localDb so the grid uses the competition's timing accuracy. Sorting is
            // off because Load uses the row index as the leg number.
            this.timingAccuracy = localDb.timingAccuracy;
            //Don't allow sort.
            this.AllowSort = false;
        }

        #region Initialization Methods
        protected override void InitializeColumns()
        {
            AddColumn(GetString("LEG.Text"), typeof(int));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(string));
            AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(LongTimeSpan));
            AddColumn(GetString("COLUMN_STATUS.Text"), typeof(string));
            AddColumn(GetString("COLUMN_RESULT.Text"), typeof(TimeSpan));
            AddColumn(GetString("COLUMN_PENALTY.Text"), typeof(string));
            
        }

        /// <summary>
        /// Nothing to limit, since every cell Load fills has editing turned off.
        /// </summary>
        protected override void SetCellValueBoundaries(int row, int col)
        {
            //nothing
        }
        #endregion

        #region Language
        /// <summary>
        /// Rewrites the header texts and resizes. The same resource keys as InitializeColumns keep
        /// headers and columns in step.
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

        private void UpdateColumns()
        {
            this[0, COLUMN_LEG].Value = GetString("LEG.Text");
            this[0, COLUMN_COURSE].Value = GetString("COLUMN_COURSE.Text");
            this[0, COLUMN_NAME].Value = GetString("COLUMN_NAME.Text");
            this[0, COLUMN_CARD].Value = GetString("COLUMN_CARD.Text");
            this[0, COLUMN_STARTTIME].Value = GetString("COLUMN_START_TIME.Text");
            this[0, COLUMN_STATUS].Value = GetString("COLUMN_STATUS.Text");
            this[0, COLUMN_RESULT].Value = GetString("COLUMN_RESULT.Text");
            this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");

            AutoSizeCells();
        }

        /// <summary>
        /// Runs the base sizing first, then overrides it. The penalty column gets width 65 with its
        /// header, or width 0 with a blank header, which hides it. The result, status, start time
        /// and card columns get at least 80: a card column sized to 60 becomes 80, while one at 95
        /// stays.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
            if (showPenaltyColumn)
            {             
                this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
                Columns[COLUMN_PENALTY].Width = 65;
            }
            else
            {
                this[0, COLUMN_PENALTY].Value = "";
                Columns[COLUMN_PENALTY].Width = 0;
            }

            if (Columns[COLUMN_RESULT].Width < 80) Columns[COLUMN_RESULT].Width = 80;
            if (Columns[COLUMN_STATUS].Width < 80) Columns[COLUMN_STATUS].Width = 80;
            if (Columns[COLUMN_STARTTIME].Width < 80) Columns[COLUMN_STARTTIME].Width = 80;
            if (Columns[COLUMN_CARD].Width < 80) Columns[COLUMN_CARD].Width = 80;
        }
        #endregion

        public void Load(List<Person> persons)
        {
            // Reset first so the flag reflects only this member list; AutoSizeCells at the end
            // reads it.
            showPenaltyColumn = false;
            loadedPersons = persons;
            foreach (Person person in persons)
            {
                int row = AddRow();
                // The row index serves as the leg number. With the header in row 0, the first
                // member shows as leg 1.
                this[row, COLUMN_LEG].Value = row;
                this[row, COLUMN_LEG].Editor.EnableEdit = false;

                this[row, COLUMN_COURSE].Value = "";
                // The course cell stays empty when CourseId is 0 or less or is not found in
                // localDb.courses.
                if (person.CourseId > 0)
                {
                    Course course = null;
                    if(localDb.courses.TryGetValue(person.CourseId, out course))
                    {
                        this[row, COLUMN_COURSE].Value = course.Name;
                    }
                    
                }
                this[row, COLUMN_COURSE].Editor.EnableEdit = false;

                this[row, COLUMN_NAME].Value = person.Name;
                this[row, COLUMN_NAME].Editor.EnableEdit = false;

                this[row, COLUMN_CARD].Value = person.CardNo.ToString();
                if (person.LoanCard)
                {
                    // A loan card gets a localized suffix after the card number.
                    this[row, COLUMN_CARD].Value = this[row, COLUMN_CARD].Value + " " + GetString("COLUMN_LOAN_CARD.Text");
                }
                this[row, COLUMN_CARD].Editor.EnableEdit = false;

                SetValue(row, COLUMN_STARTTIME, person.StartTime);
                this[row, COLUMN_STARTTIME].Editor.EnableEdit = false;

                int time = 0;
                // A result of 0 or less is written as 0.
                if (person.ResultTime > 0)
                {
                    time = person.ResultTime;
                }
                SetValueToResultCol(row, COLUMN_RESULT, time);
                this[row, COLUMN_RESULT].Editor.EnableEdit = false;

                // Any member with a penalty above zero turns the penalty column on for the whole
                // grid.
                if (person.PenaltyCount > 0)
                {                   
                    this[row, COLUMN_PENALTY].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(person.PenaltyCount, false, false);
                    showPenaltyColumn = true;
                }
                else
                {
                    this[row, COLUMN_PENALTY].Value = "";
                }
                this[row, COLUMN_PENALTY].Editor.EnableEdit = false;

                this[row, COLUMN_STATUS].Value = GetStatusTextFromStatus(person.CheckingStatus, false, false);
                this[row, COLUMN_STATUS].Editor.EnableEdit = false;
            }

            AutoSizeCells();
        }
    }
}
