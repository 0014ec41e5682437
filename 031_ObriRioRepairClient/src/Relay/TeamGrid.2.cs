/*
 * Shows a relay team's members in a grid with one row per person and eight columns: leg, course,
 * name, card, start time, status, result and penalty. Load fills the rows from a list of Person
 * objects, looks course names up in the competition data given to the constructor, makes every
 * cell read-only and records whether any person has a penalty. AutoSizeCells then shows or hides
 * the penalty column from that flag and widens narrow columns. UpdateLanguage rewrites the header
 * texts in row 0 and resizes the columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient.Relay
{
    public class TeamGrid : RepairGridBase
    {
        /// <summary>
        /// These indexes follow the order of the AddColumn calls in InitializeColumns, and
        /// UpdateColumns uses the same positions as literal numbers, so all three must change
        /// together.
        /// </summary>
        private const int COLUMN_LEG = 0, COLUMN_COURSE = 1, COLUMN_NAME = 2, COLUMN_CARD = 3,
            COLUMN_STARTTIME = 4, COLUMN_STATUS = 5, COLUMN_RESULT = 6, COLUMN_PENALTY = 7;

        private LocalCompetitionData localDb = null;

        public TeamGrid(Panel locationPanel, Control parentControl, ILanguageProvider langProvider, ILogProvider log, LocalCompetitionData localDb)
            : base(locationPanel, parentControl, langProvider, log)
        {
            this.localDb = localDb;
            // The constructor reads localDb at once, so a null competition object throws here. The
            // later course lookups in Load use the same object.
            this.timingAccuracy = localDb.timingAccuracy;
            // The leg value is the row index, so sorting would break the link between a row's
            // position and its leg number.
            this.AllowSort = false;
        }

        protected override void InitializeColumns()
        {
            this.AddColumn(GetString("LEG.Text"), typeof(int));
            this.AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_CARD.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_START_TIME.Text"), typeof(DrameTra.LongTimeSpan));
            this.AddColumn(GetString("COLUMN_STATUS.Text"), typeof(string));
            this.AddColumn(GetString("COLUMN_RESULT.Text"), typeof(TimeSpan));
            this.AddColumn(GetString("COLUMN_PENALTY.Text"), typeof(string));
        }

        protected override void SetCellValueBoundaries(int row, int col)
        {
        }

        protected override void UpdateLanguage()
        {
            UpdateColumns();
            SetTooltipTexts();
            this.AutoSizeCells();
        }

        private void SetTooltipTexts()
        {
        }

        private void UpdateColumns()
        {
            // Row 0 holds the header texts. AutoSizeCells rewrites the penalty header again
            // depending on showPenaltyColumn.
            this[0, 0].Value = GetString("LEG.Text");
            this[0, 1].Value = GetString("COLUMN_COURSE.Text");
            this[0, 2].Value = GetString("COLUMN_NAME.Text");
            this[0, 3].Value = GetString("COLUMN_CARD.Text");
            this[0, 4].Value = GetString("COLUMN_START_TIME.Text");
            this[0, 5].Value = GetString("COLUMN_STATUS.Text");
            this[0, 6].Value = GetString("COLUMN_RESULT.Text");
            this[0, 7].Value = GetString("COLUMN_PENALTY.Text");

            this.AutoSizeCells();
        }

        public override void AutoSizeCells()
        {
            base.AutoSizeCells();

            // showPenaltyColumn is set by Load. When it is false, the column gets a blank header
            // and zero width, which hides it without removing it, so the column indexes stay
            // valid.
            if (showPenaltyColumn == true)
            {
                this[0, COLUMN_PENALTY].Value = GetString("COLUMN_PENALTY.Text");
                this.Columns[COLUMN_PENALTY].Width = 65;
            }
            else
            {
                this[0, COLUMN_PENALTY].Value = "";
                this.Columns[COLUMN_PENALTY].Width = 0;
            }
            
            // These minimums are applied after the base autosizing. For example, a measured width
            // of 60 becomes 80, while 95 stays unchanged.
            if (this.Columns[COLUMN_RESULT].Width < 80)
            {
                this.Columns[COLUMN_RESULT].Width = 80;
            }

            if (this.Columns[COLUMN_STATUS].Width < 80)
            {
                this.Columns[COLUMN_STATUS].Width = 80;
            }
            
            if (this.Columns[COLUMN_STARTTIME].Width < 80)
            {
                this.Columns[COLUMN_STARTTIME].Width = 80;
            }

            if (this.Columns[COLUMN_CARD].Width < 80)
            {
                this.Columns[COLUMN_CARD].Width = 80;
            }
        }

        public void Load(List<Person> persons)
        {
            // The flag is reset before the loop and becomes true as soon as any person has a
            // positive PenaltyCount.
            this.showPenaltyColumn = false;

            foreach (Person person in persons)
            {
                int row = this.AddRow();
                // The leg shown is the index returned by AddRow. Load never clears existing rows,
                // so calling it again continues the numbering from the current row count.
                this[row, COLUMN_LEG].Value = row;
                this[row, COLUMN_LEG].Editor.EnableEdit = false;

                this[row, COLUMN_COURSE].Value = "";
                // A CourseId of zero or less, or one missing from localDb.courses, leaves the
                // course cell empty.
                if (person.CourseId > 0)
                {
                    Course course = null;
                    if (localDb.courses.TryGetValue(person.CourseId, out course) == true)
                    {
                        this[row, COLUMN_COURSE].Value = course.Name;
                    }
                }
                this[row, COLUMN_COURSE].Editor.EnableEdit = false;

                this[row, COLUMN_NAME].Value = person.Name;
                this[row, COLUMN_NAME].Editor.EnableEdit = false;

                this[row, COLUMN_CARD].Value = person.CardNo.ToString();
                if(person.LoanCard == true)
                {
                    // For a loan card, a localized label is appended after a space, giving text
                    // like the card number followed by that label.
                    this[row, COLUMN_CARD].Value = this[row, COLUMN_CARD].Value + " " + GetString("COLUMN_LOAN_CARD.Text");
                }
                this[row, COLUMN_CARD].Editor.EnableEdit = false;

                this.SetValue(row, COLUMN_STARTTIME, person.StartTime);
                this[row, 4].Editor.EnableEdit = false;

                int time = 0;
                // A zero or negative ResultTime is passed to SetValueToResultCol as 0.
                if (person.ResultTime > 0)
                {
                    time = person.ResultTime;
                }
                this.SetValueToResultCol(row, COLUMN_RESULT, time);
                this[row, COLUMN_RESULT].Editor.EnableEdit = false;

                if (person.PenaltyCount > 0)
                {
                    this[row, COLUMN_PENALTY].Value = Utilities.GetTimeFromSecondsWithColonDelimiter(person.PenaltyCount, false, false);
                    this.showPenaltyColumn = true;
                }
                else
                {
                    this[row, COLUMN_PENALTY].Value = "";
                }
                this[row, COLUMN_PENALTY].Editor.EnableEdit = false;

                this[row, COLUMN_STATUS].Value = GetStatusTextFromStatus(person.CheckingStatus, false, false);
                this[row, COLUMN_STATUS].Editor.EnableEdit = false;
            }

            // Resizing runs after the whole list is loaded, so the penalty column is shown if at
            // least one row has a penalty.
            this.AutoSizeCells();
        }
    }
}
