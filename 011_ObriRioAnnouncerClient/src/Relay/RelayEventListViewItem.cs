/*
 * One relay leg finish or change-over event as a row of the relay events list view. The columns
 * follow the list: time point, category, team, change-over position, time and difference, runner,
 * leg position, time and difference, and status. A row saves itself with BinaryFormatter to
 * <EventTimeStamp>.fns in the results folder, and Load reads such a file back, so the events are
 * shown again at the next start. The event state marks a leg that was not OK, or a valid leg whose
 * team is no longer valid because of an earlier leg.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient.Relay
{
    [Serializable]
    public class RelayEventListViewItem : ListViewItem, ISerializable
    {
        /// <summary>
        /// Ok: the leg and the earlier legs are valid. LegNotOk: the leg runner's status is not OK.
        /// PreviousLegsNotOk: the leg is valid but an earlier leg made the team invalid.
        /// </summary>
        public enum EventState
        {
            Ok,
            LegNotOk,
            PreviousLegsNotOk
        }

        /// <summary>
        /// Subitem indices in the column order of the events list view. Index 0 is the item's own
        /// Text, which holds the time point.
        /// </summary>
        private const int COLUMN_CATEGORY = 1;
        private const int COLUMN_TEAM = 2;
        private const int COLUMN_POSITION = 3;
        private const int COLUMN_TIME = 4;
        private const int COLUMN_DIFFERENCE = 5;
        private const int COLUMN_PERSON = 6;
        private const int COLUMN_LEG_POSITION = 7;
        private const int COLUMN_LEG_TIME = 8;
        private const int COLUMN_LEG_DIFFERENCE = 9;
        private const int COLUMN_STATUS = 10;

        private string timePoint;
        private string category;
        private string team;
        private string person;
        private string legTime;
        private string legDifference;
        private string legPosition;
        private string time;
        private string difference;
        private string position;
        private string execution;
        private EventState state;
        private int checkingStatus;
        private int personId;
        private long eventTimeStamp;

        public int PersonId
        {
            get { return personId; }
        }

        public long EventTimeStamp
        {
            get { return eventTimeStamp; }
        }

        public RelayEventListViewItem(string timePoint, string category, string team, string person, string legTime, string legDifference, string legPosition, string time, string difference, string position, string execution, EventState state, int checkingStatus, int personId, long eventTimeStamp)
            : base(new string[] { "", "", "", "", "", "", "", "", "", "", "" })
        {
            this.timePoint = timePoint;
            this.category = category;
            this.team = team;
            this.person = person;
            this.legTime = legTime;
            this.legDifference = legDifference;
            this.legPosition = legPosition;
            this.time = time;
            this.difference = difference;
            this.position = position;
            this.execution = execution;
            this.state = state;
            this.checkingStatus = checkingStatus;
            this.personId = personId;
            this.eventTimeStamp = eventTimeStamp;

            FillColumns();
        }

        /// <summary>
        /// BinaryFormatter calls this when loading; the keys must match GetObjectData.
        /// </summary>
        protected RelayEventListViewItem(SerializationInfo info, StreamingContext context)
            : base(new string[] { "", "", "", "", "", "", "", "", "", "", "" })
        {
            if (info == null) throw new ArgumentNullException("info");

            timePoint = info.GetString("timePoint");
            category = info.GetString("category");
            team = info.GetString("team");
            person = info.GetString("person");
            legTime = info.GetString("legTime");
            legDifference = info.GetString("legDifference");
            legPosition = info.GetString("legPosition");
            time = info.GetString("time");
            difference = info.GetString("difference");
            position = info.GetString("position");
            execution = info.GetString("execution");
            state = (EventState)info.GetInt32("state");
            checkingStatus = info.GetInt32("checkingStatus");
            personId = info.GetInt32("personId");
            eventTimeStamp = info.GetInt64("eventTimeStamp");

            FillColumns();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            info.AddValue("timePoint", timePoint);
            info.AddValue("category", category);
            info.AddValue("team", team);
            info.AddValue("person", person);
            info.AddValue("legTime", legTime);
            info.AddValue("legDifference", legDifference);
            info.AddValue("legPosition", legPosition);
            info.AddValue("time", time);
            info.AddValue("difference", difference);
            info.AddValue("position", position);
            info.AddValue("execution", execution);
            info.AddValue("state", (int)state);
            info.AddValue("checkingStatus", checkingStatus);
            info.AddValue("personId", personId);
            info.AddValue("eventTimeStamp", eventTimeStamp);
        }

        /// <summary>
        /// Writes the row to folder\EventTimeStamp.fns, overwriting a file of the same name. On a
        /// failure the partly written file is deleted and the exception is swallowed.
        /// </summary>
        public void Save(string folder)
        {
            string filePath = Path.Combine(folder, eventTimeStamp + ".fns");
            Stream stream = null;
            try
            {
                stream = File.Open(filePath, FileMode.Create);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Serialize(stream, this);
                stream.Close();
            }
            catch
            {
                try
                {
                    if (stream != null) stream.Close();
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns null when the file cannot be opened or read.
        /// </summary>
        public static RelayEventListViewItem Load(string file)
        {
            Stream stream = null;
            try
            {
                stream = File.Open(file, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Binder = new EventBinder();
                var item = (RelayEventListViewItem)bFormatter.Deserialize(stream);
                stream.Close();
                return item;
            }
            catch
            {
                try
                {
                    if (stream != null) stream.Close();
                }
                catch
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Allows only this type and its field types to be read from an event file.
        /// </summary>
        private sealed class EventBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(RelayEventListViewItem).FullName) return typeof(RelayEventListViewItem);
                if (typeName == typeof(string).FullName) return typeof(string);
                if (typeName == typeof(int).FullName) return typeof(int);
                if (typeName == typeof(long).FullName) return typeof(long);
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }

        /// <summary>
        /// Fills the cells and marks the state: LegNotOk paints the leg columns and the status
        /// orange-red, PreviousLegsNotOk paints the change-over columns orange.
        /// </summary>
        private void FillColumns()
        {
            this.Text = timePoint;
            SubItems[COLUMN_CATEGORY].Text = category;
            SubItems[COLUMN_TEAM].Text = team;
            SubItems[COLUMN_POSITION].Text = position;
            SubItems[COLUMN_TIME].Text = time;
            SubItems[COLUMN_DIFFERENCE].Text = difference;
            SubItems[COLUMN_PERSON].Text = person;
            SubItems[COLUMN_LEG_POSITION].Text = legPosition;
            SubItems[COLUMN_LEG_TIME].Text = legTime;
            SubItems[COLUMN_LEG_DIFFERENCE].Text = legDifference;
            SubItems[COLUMN_STATUS].Text = execution;

            this.UseItemStyleForSubItems = false;

            if (state == EventState.LegNotOk)
            {
                SetColumnColors(new[] { COLUMN_LEG_POSITION, COLUMN_LEG_TIME, COLUMN_LEG_DIFFERENCE, COLUMN_STATUS }, Color.OrangeRed, Color.White);
            }
            else if (state == EventState.PreviousLegsNotOk)
            {
                SetColumnColors(new[] { COLUMN_POSITION, COLUMN_TIME, COLUMN_DIFFERENCE }, Color.Orange, Color.Black);
            }
        }

        private void SetColumnColors(int[] columns, Color backColor, Color textColor)
        {
            foreach (int column in columns)
            {
                SubItems[column].BackColor = backColor;
                SubItems[column].ForeColor = textColor;
            }
        }
    }
}
