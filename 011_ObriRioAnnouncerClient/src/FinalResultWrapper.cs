/*
 * Represents one finished result as a list-view row that also saves itself to disk. The
 * constructor fills the position text and six subitem columns, showing each primary value with an
 * optional secondary one in parentheses. It then colors the row by position and status and
 * serializes it into a tick-named .fns file under the save path. Load reads such a file back
 * through a binder that accepts only this type, string, int and long, and the serialization
 * constructor rebuilds the columns, giving defaults to fields the file lacks. Unhighlight restores
 * a row's default colors.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient
{
    [Serializable]
    public class FinalResultWrapper : ListViewItem, ISerializable
    {
        /// <summary>
        /// These are subitem indices. Index 0 is the item's own Text, which holds the position, so
        /// the seven empty strings passed to the base constructor create exactly slots 0 to 6.
        /// </summary>
        private const int COLUMN_CATEGORY = 1;
        private const int COLUMN_NAME = 2;
        private const int COLUMN_CLUB = 3;
        private const int COLUMN_TIME = 4;
        private const int COLUMN_DIFFERENCE = 5;
        private const int COLUMN_EXECUTION = 6;

        private int position;
        private int secondaryPosition;
        private string secondaryTime;
        private string secondaryDifference;

        private string category;
        private string name;
        private string club;
        private string time;
        private string difference;
        private string execution;
        
        private int personId;
        private int checkingStatus;

        /// <summary>
        /// A tick value supplied by the caller and kept through save and load. Files without it get
        /// the load time instead.
        /// </summary>
        private long eventTimeStamp;

        public int PersonPosition
        {
            get { return position; }
        }

        public string Category
        {
            get { return category; }
        }

        public int PersonId
        {
            get { return personId; }
        }

        public long EventTimeStamp
        {
            get { return eventTimeStamp; }
        }

        /// <summary>
        /// These are the colors Unhighlight returns to. A SystemColors.Control background is
        /// replaced by white, both in the constructor and in Load.
        /// </summary>
        private Color defaultBackColor = Color.White;
        private Color defaultTextColor = Color.Black;

        public FinalResultWrapper(int position, int secondaryPosition, string category, string name, string club, string time, string secondaryTime, string difference, string secondaryDifference, string execution, string savePath, int personId, int checkingStatus, long eventTimeStamp, Color backColor, Color textColor)
            : base(new string[] { "", "", "", "", "", "", "" })
        {
            
            this.position = position;
            this.secondaryPosition = secondaryPosition;
            this.Text = GetPosition();

            this.category = category;
            SubItems[COLUMN_CATEGORY].Text = category;

            this.name = name;
            SubItems[COLUMN_NAME].Text = name;

            this.club = club;
            SubItems[COLUMN_CLUB].Text = club;

            this.time = time;
            this.secondaryTime = secondaryTime;
            SubItems[COLUMN_TIME].Text = GetTime();

            this.difference = difference;
            this.secondaryDifference = secondaryDifference;
            SubItems[COLUMN_DIFFERENCE].Text = GetDifference();

            this.execution = execution;
            SubItems[COLUMN_EXECUTION].Text = execution;

            this.personId = personId;
            this.eventTimeStamp = eventTimeStamp;

            this.checkingStatus = checkingStatus;

            if (backColor != SystemColors.Control) defaultBackColor = backColor;
            defaultTextColor = textColor;

            // Must stay off, or the list view paints every subitem with the row's colors and
            // ignores the per-column colors set below.
            this.UseItemStyleForSubItems = false;

            UpdateColors();

            // Applied after UpdateColors, which leaves the execution column untouched for any
            // status other than 1, so this marker survives both the podium colors and Unhighlight.
            if (this.checkingStatus != 1)
            {
                SubItems[COLUMN_EXECUTION].BackColor = Color.OrangeRed;
                SubItems[COLUMN_EXECUTION].ForeColor = Color.White;
            }

            // An empty save path gives a bare file name, which File.Open resolves against the
            // working directory. A non-empty path gets a trailing backslash if it lacks one,
            // followed by the current tick count and .fns.
            var fullFilename = savePath;
            if (fullFilename != "" && !fullFilename.EndsWith("\\")) fullFilename += "\\";
            fullFilename += DateTime.Now.Ticks.ToString() + ".fns";

            // The file name is fixed before this 50 ms pause, so a second wrapper built right
            // after on the same thread reads a later tick count and gets a different file. The
            // pause blocks the calling thread.
            Thread.Sleep(50);
            Save(fullFilename);
        }

        /// <summary>
        /// BinaryFormatter calls this when loading, and its keys must match the ones written in
        /// GetObjectData.
        /// </summary>
        protected FinalResultWrapper(SerializationInfo info, StreamingContext context)
            : base(new string[] { "", "", "", "", "", "", "" })
        {
            if (info == null) throw new ArgumentNullException("info");

            position = info.GetInt32("position");


            category = info.GetString("category");
            name = info.GetString("name");
            club = info.GetString("club");
            time = info.GetString("time");
            difference = info.GetString("difference");
            execution = info.GetString("execution");
            this.UseItemStyleForSubItems = false;

            personId = info.GetInt32("personid");
            checkingStatus = info.GetInt32("checkingstatus");

            // Files written without the timestamp and secondary fields make these getters throw.
            // Each field is read in its own try so a missing one falls back by itself: the
            // timestamp to the load time, the secondary position to 0 and the texts to empty.
            try
            {
                eventTimeStamp = (long)info.GetValue("eventTimeStamp", typeof(long));
            }
            catch
            {
                eventTimeStamp = DateTime.Now.Ticks;
            }

            try
            {
                secondaryPosition = info.GetInt32("secondaryPosition");
            }
            catch
            {
                secondaryPosition = 0;
            }

            try
            {
                secondaryTime = info.GetString("secondaryTime");
            }
            catch
            {
                secondaryTime = "";
            }

            try
            {
                secondaryDifference = info.GetString("secondaryDifference");
            }
            catch
            {
                secondaryDifference = "";
            }
            

            this.Text = GetPosition();

            SubItems[COLUMN_CATEGORY].Text = category;
            SubItems[COLUMN_NAME].Text = name;
            SubItems[COLUMN_CLUB].Text = club;
            SubItems[COLUMN_TIME].Text = GetTime();
            SubItems[COLUMN_DIFFERENCE].Text = GetDifference();
            SubItems[COLUMN_EXECUTION].Text = execution;

            if (checkingStatus != 1)
            {
                SubItems[COLUMN_EXECUTION].BackColor = Color.OrangeRed;
                SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// These key names, including the lower-case personid and checkingstatus, are the file
        /// format. Renaming one breaks reading existing files, because only the timestamp and
        /// secondary keys have fallbacks.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("position", position);

            info.AddValue("category", category);
            info.AddValue("name", name);
            info.AddValue("club", club);
            info.AddValue("time", time);
            info.AddValue("difference", difference);
            info.AddValue("execution", execution);

            info.AddValue("personid", personId);
            info.AddValue("checkingstatus", checkingStatus);
            info.AddValue("eventTimeStamp", eventTimeStamp);

            info.AddValue("secondaryPosition", secondaryPosition);
            info.AddValue("secondaryTime", secondaryTime);
            info.AddValue("secondaryDifference", secondaryDifference);
        }

        /// <summary>
        /// On any failure, the stream is closed and the partial file deleted, and every exception
        /// is swallowed, so the constructor never sees a failed save. An empty path skips saving,
        /// but the constructor never passes one.
        /// </summary>
        private void Save(string filePath)
        {
            if (filePath == "") return;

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
        /// Returns null when the file cannot be opened or read, and in that case also deletes the
        /// file. A damaged or foreign file in the folder is therefore removed on the first load
        /// attempt.
        /// </summary>
        public static FinalResultWrapper Load(string file, Color backColor, Color textColor)
        {
            Stream stream = null;

            try
            {
                stream = File.Open(@file, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                // The binder limits which types the stream may name. Any other type throws, and
                // the catch below handles it.
                bFormatter.Binder = new ResultBinder();

                var wrapper = (FinalResultWrapper)bFormatter.Deserialize(stream);
                stream.Close();

                wrapper.defaultBackColor = backColor;
                wrapper.defaultTextColor = textColor;
                if (backColor == SystemColors.Control) wrapper.defaultBackColor = Color.White;

                return wrapper;
            }
            catch
            {
                try
                {
                    if (stream != null) stream.Close();
                    File.Delete(file);
                }
                catch
                {

                }

                return null;
            }
        }

        /// <summary>
        /// Ignores the assembly name, so only the type's full name decides whether a type is
        /// accepted.
        /// </summary>
        private sealed class ResultBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(FinalResultWrapper).FullName) return typeof(FinalResultWrapper);
                if (typeName == typeof(string).FullName) return typeof(string);
                if (typeName == typeof(int).FullName) return typeof(int);
                if (typeName == typeof(long).FullName) return typeof(long);
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }

        /// <summary>
        /// A position of 0 or less shows as '---'. For example, 3 and 5 give '3. / (5.)', 3 and 0
        /// give '3.', 0 and 2 give '--- / (2.)', and 0 and 0 give '---'.
        /// </summary>
        private string GetPosition()
        {
            if(position > 0)
            {
                if (secondaryPosition > 0) return string.Format("{0}. / ({1}.)", position, secondaryPosition);
                return position.ToString() + ".";
            }
            else
            {
                if (secondaryPosition > 0) return string.Format("--- / ({0}.)", secondaryPosition);
                return "---";
            }
        }

        private string GetTime()
        {
            return GetText(time, secondaryTime);
        }

        private string GetDifference()
        {
            return GetText(difference, secondaryDifference);
        }

        /// <summary>
        /// An empty primary shows as '---', and a non-empty secondary is added in parentheses. For
        /// example, 'x' and 'y' give 'x / (y)', and '' and 'y' give '--- / (y)'.
        /// </summary>
        private string GetText(string primary, string secondary)
        {
            if (primary == "")
            {
                if (secondary == "") return "---";
                return string.Format("--- / ({0})", secondary);
            }
            else
            {
                if (secondary == "") return primary;
                return string.Format("{0} / ({1})", primary, secondary);
            }
        }

        /// <summary>
        /// Sets the row and five data columns. The execution column changes only for status 1, so
        /// the red marker stays otherwise.
        /// </summary>
        private void SetColorsForColumns(Color backColor, Color textColor)
        {
            this.BackColor = backColor;
            this.ForeColor = textColor;
            SubItems[COLUMN_CATEGORY].BackColor = backColor;
            SubItems[COLUMN_CATEGORY].ForeColor = textColor;
            SubItems[COLUMN_CLUB].BackColor = backColor;
            SubItems[COLUMN_CLUB].ForeColor = textColor;
            SubItems[COLUMN_DIFFERENCE].BackColor = backColor;
            SubItems[COLUMN_DIFFERENCE].ForeColor = textColor;
            SubItems[COLUMN_NAME].BackColor = backColor;
            SubItems[COLUMN_NAME].ForeColor = textColor;
            SubItems[COLUMN_TIME].BackColor = backColor;
            SubItems[COLUMN_TIME].ForeColor = textColor;

            if (checkingStatus == 1)
            {
                SubItems[COLUMN_EXECUTION].BackColor = backColor;
                SubItems[COLUMN_EXECUTION].ForeColor = textColor;
            }
        }

        /// <summary>
        /// Applies the defaults first, then paints position 1 lime green and positions 2 and 3
        /// yellow. On the green row, the position text is white and the other columns are black.
        /// </summary>
        private void UpdateColors()
        {
            SetColorsForColumns(defaultBackColor, defaultTextColor);

            if (this.position == 1)
            {
                this.BackColor = Color.LimeGreen;
                this.ForeColor = Color.White;
                SubItems[COLUMN_CATEGORY].BackColor = Color.LimeGreen;
                SubItems[COLUMN_CATEGORY].ForeColor = Color.Black;
                SubItems[COLUMN_CLUB].BackColor = Color.LimeGreen;
                SubItems[COLUMN_CLUB].ForeColor = Color.Black;
                SubItems[COLUMN_DIFFERENCE].BackColor = Color.LimeGreen;
                SubItems[COLUMN_DIFFERENCE].ForeColor = Color.Black;
                SubItems[COLUMN_NAME].BackColor = Color.LimeGreen;
                SubItems[COLUMN_NAME].ForeColor = Color.Black;
                SubItems[COLUMN_TIME].BackColor = Color.LimeGreen;
                SubItems[COLUMN_TIME].ForeColor = Color.Black;

                if (checkingStatus == 1)
                {
                    SubItems[COLUMN_EXECUTION].BackColor = Color.LimeGreen;
                    SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
                }
            }
            else if (this.position == 2 || this.position == 3)
            {
                this.BackColor = Color.Yellow;
                this.ForeColor = Color.Black;
                SubItems[COLUMN_CATEGORY].BackColor = Color.Yellow;
                SubItems[COLUMN_CATEGORY].ForeColor = Color.Black;
                SubItems[COLUMN_CLUB].BackColor = Color.Yellow;
                SubItems[COLUMN_CLUB].ForeColor = Color.Black;
                SubItems[COLUMN_DIFFERENCE].BackColor = Color.Yellow;
                SubItems[COLUMN_DIFFERENCE].ForeColor = Color.Black;
                SubItems[COLUMN_NAME].BackColor = Color.Yellow;
                SubItems[COLUMN_NAME].ForeColor = Color.Black;
                SubItems[COLUMN_TIME].BackColor = Color.Yellow;
                SubItems[COLUMN_TIME].ForeColor = Color.Black;

                if (checkingStatus == 1)
                {
                    SubItems[COLUMN_EXECUTION].BackColor = Color.Yellow;
                    SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Covers the same columns as SetColorsForColumns using the stored defaults. This removes
        /// the podium colors, while the execution marker for a status other than 1 stays.
        /// </summary>
        public void Unhighlight()
        {
            this.BackColor = defaultBackColor;
            this.ForeColor = defaultTextColor;
            SubItems[COLUMN_CATEGORY].BackColor = defaultBackColor;
            SubItems[COLUMN_CATEGORY].ForeColor = defaultTextColor;
            SubItems[COLUMN_CLUB].BackColor = defaultBackColor;
            SubItems[COLUMN_CLUB].ForeColor = defaultTextColor;
            SubItems[COLUMN_DIFFERENCE].BackColor = defaultBackColor;
            SubItems[COLUMN_DIFFERENCE].ForeColor = defaultTextColor;
            SubItems[COLUMN_NAME].BackColor = defaultBackColor;
            SubItems[COLUMN_NAME].ForeColor = defaultTextColor;
            SubItems[COLUMN_TIME].BackColor = defaultBackColor;
            SubItems[COLUMN_TIME].ForeColor = defaultTextColor;

            if (checkingStatus == 1)
            {
                SubItems[COLUMN_EXECUTION].BackColor = defaultBackColor;
                SubItems[COLUMN_EXECUTION].ForeColor = defaultTextColor;
            }
        }
    }
}
