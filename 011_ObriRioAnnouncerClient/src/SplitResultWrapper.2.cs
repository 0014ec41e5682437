/*
 * Represents one split-time result as a seven-column list view row and stores each newly built row
 * on disk. The public constructor fills the columns, applies podium colours and serializes the row
 * with BinaryFormatter into a .spt file named by tick count. Load reads such a file back through
 * the ISerializable constructor and then sets the caller's default colours. GetObjectData and the
 * protected constructor must use the same keys. Colours are not stored in the file, so they come
 * from the constructor arguments or from the arguments given to Load.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;

namespace ObriRio.AnnouncerClient
{
    /// <summary>
    /// Convenience class for showing split results.
    /// </summary>
    [Serializable]
    class SplitResultWrapper : ListViewItem, ISerializable
    {
        /// <summary>
        /// Sub-item indexes of the six text columns; index 0 is the item's own Text, which holds
        /// the position, shown as '3.' or '-'.
        /// </summary>
        private const int COLUMN_TIMEPOINT = 1;
        private const int COLUMN_CATEGORY = 2;
        private const int COLUMN_NAME = 3;
        private const int COLUMN_CLUB = 4;
        private const int COLUMN_TIME = 5;
        private const int COLUMN_DIFFERENCE = 6;

        /// <summary>
        /// Values kept next to the sub-item texts so they can be serialized and exposed through the
        /// read-only properties.
        /// </summary>
        private int position;
        private int personId;
        private int splitPointOrder;
        private string category;
        private string name;
        private string club;
        private string time;
        private string difference;
        private string timePoint;
        private int cardNo;

        public int PersonPosition
        {
            get { return position; }
        }

        public int PersonId
        {
            get { return personId; }
        }

        public int SplitPointOrder
        {
            get { return splitPointOrder; }
        }

        public string Category
        {
            get { return category; }
        }

        public int CardNo
        {
            get { return cardNo; }
        }

        public string TimePoint
        {
            get { return timePoint; }
        }

        /// <summary>
        /// Colours that UpdateColors and Unhighlight reset the row to. A SystemColors.Control
        /// background is never adopted; White is used in its place.
        /// </summary>
        private Color defaultBackColor = Color.White;
        private Color defaultTextColor = Color.Black;

        /// <summary>
        /// Constructs the SplitResultWrapper and saves it to the given path.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="category">Name of category.</param>
        /// <param name="name">Person name.</param>
        /// <param name="club">Club name.</param>
        /// <param name="time">Time at the time point.</param>
        /// <param name="difference">Difference text.</param>
        /// <param name="savePath">Path for saving object.</param>
        /// <param name="timePoint">Control point name (time point).</param>
        /// <param name="personId">Person id.</param>
        /// <param name="splitPointOrder">Order of the split point (time point).</param>
        /// <param name="personCardNo">Card number of the person.</param>
        /// <param name="backColor">Background color of user interface control.</param>
        /// <param name="textColor">Text color of user interface control.</param>
        public SplitResultWrapper(int position, string category, string name, string club, string time, string difference, string timePoint, string savePath, 
            int personId, int splitPointOrder, int personCardNo, Color backColor, Color textColor) : base(new string[]{"", "", "", "", "", "", ""})
        {
            this.position = position;

            // A position of 0 or below has no rank and shows '-'; position 3 shows '3.'.
            if (position > 0)
            {
                this.Text = position.ToString() + ".";
            }
            else
            {
                this.Text = "-";
            }

            this.timePoint = timePoint;
            SubItems[COLUMN_TIMEPOINT].Text = timePoint;

            this.category = category;
            SubItems[COLUMN_CATEGORY].Text = category;

            this.name = name;
            SubItems[COLUMN_NAME].Text = name;

            this.club = club;
            SubItems[COLUMN_CLUB].Text = club;

            this.time = time;
            SubItems[COLUMN_TIME].Text = time;

            this.difference = difference;
            SubItems[COLUMN_DIFFERENCE].Text = difference;

            this.personId = personId;
            this.splitPointOrder = splitPointOrder;

            cardNo = personCardNo;

            // A SystemColors.Control background keeps the White default, the same rule Load
            // applies.
            if (backColor != SystemColors.Control)
            {
                defaultBackColor = backColor;
            }

            defaultTextColor = textColor;

            // Without this, WinForms draws every sub-item in the item's own colours and ignores
            // the per-column colours set by UpdateColors.
            UseItemStyleForSubItems = false;

            UpdateColors();

            // The file goes into savePath, with a backslash added when the path lacks one, and is
            // named by the current DateTime tick count plus '.spt'.
            string path = savePath;

            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            path += DateTime.Now.Ticks.ToString() + ".spt";

            // Sleeping after the name is taken puts consecutive constructions on one thread at
            // least 50 ms apart, so their tick-based names differ.
            System.Threading.Thread.Sleep(50);

            // Save swallows every failure, so the row is still created when the file cannot be
            // written.
            Save(path);
        }

        /// <summary>
        /// Creates a new instance of the SplitResultWrapper.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SplitResultWrapper(SerializationInfo info, StreamingContext context)
            : base(new string[] { "", "", "", "", "", "", "" })
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // BinaryFormatter calls this constructor from Load; each key must match one written by
            // GetObjectData, or the read throws and Load deletes the file.
            position = info.GetInt32("position");
            category = info.GetString("category");
            name = info.GetString("name");
            club = info.GetString("club");
            time = info.GetString("time");
            difference = info.GetString("difference");
            timePoint = info.GetString("timepoint");

            // The stored data holds no colours, so only the per-column styling switch is restored
            // here.
            UseItemStyleForSubItems = false;

            if (position > 0)
            {
                this.Text = position.ToString() + ".";
            }
            else
            {
                this.Text = "-";
            }

            personId = info.GetInt32("personid");
            splitPointOrder = info.GetInt32("splitpointorder");

            try
            {
                // GetObjectData writes ten values; data holding nine has no cardno, so cardNo
                // keeps 0, and any read error is ignored.
                if (info.MemberCount > 9)
                {
                    // Compatibility with older versions.
                    cardNo = info.GetInt32("cardno");
                }
            }
            catch
            { }


            SubItems[COLUMN_CATEGORY].Text = category;
            SubItems[COLUMN_NAME].Text = name;
            SubItems[COLUMN_CLUB].Text = club;
            SubItems[COLUMN_TIME].Text = time;
            SubItems[COLUMN_DIFFERENCE].Text = difference;
            SubItems[COLUMN_TIMEPOINT].Text = timePoint;
        }

        /// <summary>
        /// Resets every column to the defaults and then colours the top three ranks. Position 1
        /// gets a LimeGreen row with white text in the position column and black text elsewhere,
        /// while positions 2 and 3 get a Yellow row with black text. Every other position,
        /// including 0 or below, keeps the defaults.
        /// </summary>
        private void UpdateColors()
        {
            SetColorsForColumns(defaultBackColor, defaultTextColor);

            if (position == 1)
            {
                BackColor = Color.LimeGreen;
                ForeColor = Color.White;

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

                SubItems[COLUMN_TIMEPOINT].BackColor = Color.LimeGreen;
                SubItems[COLUMN_TIMEPOINT].ForeColor = Color.Black;
            }
            else if (position == 2 || position == 3)
            {
                BackColor = Color.Yellow;
                ForeColor = Color.Black;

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

                SubItems[COLUMN_TIMEPOINT].BackColor = Color.Yellow;
                SubItems[COLUMN_TIMEPOINT].ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Applies one colour pair to the position column and to all six sub-item columns.
        /// </summary>
        private void SetColorsForColumns(Color backColor, Color textColor)
        {
            BackColor = backColor;
            ForeColor = textColor;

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

            SubItems[COLUMN_TIMEPOINT].BackColor = backColor;
            SubItems[COLUMN_TIMEPOINT].ForeColor = textColor;
        }

        /// <summary>
        /// Sets the colors of all columns back to the default colors.
        /// </summary>
        public void Unhighlight()
        {
            // Every column goes back to the default pair, so ranks 1 to 3 lose their podium
            // colours as well.
            BackColor = defaultBackColor;
            ForeColor = defaultTextColor;

            SubItems[COLUMN_TIMEPOINT].BackColor = defaultBackColor;
            SubItems[COLUMN_TIMEPOINT].ForeColor = defaultTextColor;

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
        }
        
        #region ISerializable Members

        /// <summary>
        /// Writes the ten stored values under the keys that the protected constructor reads.
        /// Colours are left out, which is why Load takes them as arguments.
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
            info.AddValue("timepoint", timePoint);
            info.AddValue("personid", personId);
            info.AddValue("splitpointorder", splitPointOrder);
            info.AddValue("cardno", cardNo);
        }
        #endregion

        /// <summary>
        /// Serializes this row to the path and replaces any existing file there. An empty path
        /// writes nothing.
        /// </summary>
        private void Save(string filePath)
        {
            if (filePath == "")
            {
                return;
            }

            System.IO.Stream stream = null;

            try
            {
                stream = System.IO.File.Open(filePath, System.IO.FileMode.Create);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch
            {
                // On any failure the stream is closed and the partial file is deleted, and errors
                // from the cleanup are swallowed too, so the caller sees no exception.
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }

                    System.IO.File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads a row written by the constructor and sets its default colours, with a
        /// SystemColors.Control background replaced by White.
        /// </summary>
        public static SplitResultWrapper Load(string file, Color backColor, Color textColor)
        {
            System.IO.Stream stream = null;

            try
            {
                stream = System.IO.File.Open(file, System.IO.FileMode.Open);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                SplitResultWrapper l = (SplitResultWrapper)formatter.Deserialize(stream);
                stream.Close();

                l.defaultBackColor = backColor;
                l.defaultTextColor = textColor;

                if (backColor == SystemColors.Control)
                {
                    l.defaultBackColor = Color.White;
                }

                return l;
            }
            catch
            {
                // Any failure, including a file that holds another type and fails the cast,
                // deletes the file and returns null, so callers must check for null.
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }

                    System.IO.File.Delete(file);

                }
                catch
                {

                }
                return null;
            }
        }
    }
}
