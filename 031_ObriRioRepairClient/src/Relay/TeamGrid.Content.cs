// RepairGridBase callbacks for the read-only TeamGrid: rows show the members given to Load, nothing is edited or printed here.
using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient.Relay
{
    public partial class TeamGrid
    {
        /// <summary>
        /// The members given to Load; row 1 is the first member (row 0 is the header).
        /// </summary>
        private List<Person> loadedPersons = new List<Person>();

        protected override int GetColumn(RepairGridBase.ColumnTypes col)
        {
            switch (col)
            {
                case ColumnTypes.Card:
                    return COLUMN_CARD;
                case ColumnTypes.Name:
                    return COLUMN_NAME;
                case ColumnTypes.Starttime:
                    return COLUMN_STARTTIME;
                case ColumnTypes.Status:
                    return COLUMN_STATUS;
                case ColumnTypes.Result:
                    return COLUMN_RESULT;
                case ColumnTypes.Penalty:
                    return COLUMN_PENALTY;
                case ColumnTypes.Count:
                    return COLUMN_PENALTY + 1;
            }
            // This grid has no column of that kind.
            return -1;
        }

        public override Person GetPerson(int row, bool original)
        {
            // Read-only grid: the loaded member is both the original and the working copy.
            if (row < 1 || row > loadedPersons.Count) return null;
            return loadedPersons[row - 1];
        }

        public override Category GetCategory(int row)
        {
            Person person = GetPerson(row, true);
            Category category = null;
            if (person != null) localDb.categories.TryGetValue(person.CategoryId, out category);
            return category;
        }

        protected override Course GetCourse(int row)
        {
            Person person = GetPerson(row, true);
            Course course = null;
            if (person != null && person.CourseId > 0) localDb.courses.TryGetValue(person.CourseId, out course);
            return course;
        }

        public override SortedList<int, Controlpoint> GetControlpoints(int row)
        {
            Course course = GetCourse(row);
            return course != null ? course.ControlPoints : null;
        }

        protected override RelayPerson GetRelayPerson(int row)
        {
            return null;
        }

        public override Results[] GetResults(int row, bool newResults)
        {
            return null;
        }

        public override int GetRowsCount()
        {
            // The count includes the header row in row 0.
            return Rows.Count;
        }

        public override int GetCurrentPenalty(int row)
        {
            Person person = GetPerson(row, true);
            return person != null ? person.PenaltyCount : 0;
        }

        // Nothing is edited in this grid, so the Set* callbacks change nothing and no new values exist.
        protected override void SetCurrentPenalty(int row, int penalty) { }
        public override void SetNewPenalty(int row, int penalty) { }
        public override void SetNewResults(int row, List<Results> results) { }
        public override void SetNewStatus(int row, bool statusOk) { }
        public override void SetNewResultTime(int row, int time) { }
        public override void SetCardReadingTime(int row, DateTime time) { }
        public override void ClearNewResults() { }

        protected override bool GetNewPenalty(int row, out int penalty)
        {
            penalty = 0;
            return false;
        }

        protected override bool GetNewResultTime(int row, out int newResult)
        {
            newResult = 0;
            return false;
        }

        protected override bool IsNewStatusOk(int row)
        {
            return false;
        }

        // The team form offers no printing.
        protected override void PrintCompetitorDetails(Person person, string category, string course, RelayPerson relayPerson) { }
        protected override void PrintEmitSpikes(int courseId, Person person) { }
        protected override void PrintEmitSpikes(Category cat, Person person) { }
        protected override void PrintSplitTimes() { }

        protected override bool GetFinishTime(out TimeSpan enteredTime, out int checkingStatus, out CompetitionDatabase db)
        {
            enteredTime = TimeSpan.Zero;
            checkingStatus = 0;
            db = null;
            return false;
        }
    }
}
