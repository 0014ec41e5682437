/*
 * Represents one split time as a seven-column list view row, colors it by position, and writes it
 * to a .spt file with BinaryFormatter as soon as it is built. The public constructor fills the
 * fields and cells, paints the row and saves it. Load reads such a file back through the protected
 * serialization constructor, which rebuilds the cells from the keys GetObjectData wrote, and then
 * applies the caller's default colors. Unhighlight later returns a row to those defaults. The key
 * names in GetObjectData and the deserialization constructor must stay in step, or files lose
 * values or fail to load.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient
{
    [Serializable]
    class SplitResultWrapper : ListViewItem, ISerializable
    {
        /// <summary>
        /// Place at this split: values of zero or less show as "-" and get no highlight, 1 is
        /// green, and 2 and 3 are yellow.
        /// </summary>
        private int position;

        public int PersonPosition
        {
            get { return position; }
        }

        private int personId;

        public int PersonId
        {
            get { return personId; }
        }

        private int splitPointOrder;

        public int SplitPointOrder
        {
            get { return splitPointOrder; }
        }

        private string category;

        public string Category
        {
            get { return category; }
        }
        
        /// <summary>
        /// Set from the constructor argument or from the file; files without this key get the load
        /// time in ticks instead.
        /// </summary>
        public long EventTimeStamp
        {
            get;
            set;
        }
        
        /// <summary>
        /// Sub-item indexes. Index 0 is the item's own Text, which holds the position, so each row
        /// has seven cells, matching the seven empty strings passed to the base constructor.
        /// </summary>
        const int COLUMN_TIMEPOINT = 1;
        const int COLUMN_CATEGORY = 2;
        const int COLUMN_NAME = 3;
        const int COLUMN_CLUB = 4;
        const int COLUMN_TIME = 5;
        const int COLUMN_DIFFERENCE = 6;        
        private string name;
        private string club;
        private string time;
        private string difference;
        private string timePoint;
        private int cardNo;

        public int CardNo
        {
            get { return cardNo; }
        }

        public string TimePoint
        {
            get { return timePoint; }
        }
        /// <summary>
        /// Colors restored by Unhighlight and used under rows without a podium place; they stay
        /// White and Black unless the constructor or Load replaces them.
        /// </summary>
        private Color defaultBackColor = System.Drawing.Color.White;
        private Color defaultTextColor = Color.Black;

        public SplitResultWrapper(int position, string category, string name, string club, string time, string difference, string timePoint, 
                                    string savePath, int personId, int splitPointOrder, int personCardNo, long eventTimeStamp, Color backColor, Color textColor)
            : base(new[] { "", "", "", "", "", "", "" })
        {
            this.position = position;

            // For example, position 3 shows "3.", while 0 or -1 shows "-".
            if (position > 0)
                this.Text = position.ToString() + ".";
            else
                this.Text = "-";            

            this.timePoint = timePoint;
            this.SubItems[COLUMN_TIMEPOINT].Text = timePoint;

            this.category = category;
            this.SubItems[COLUMN_CATEGORY].Text = category;

            this.name = name;
            this.SubItems[COLUMN_NAME].Text = name;

            this.club = club;
            this.SubItems[COLUMN_CLUB].Text = club;

            this.time = time;
            this.SubItems[COLUMN_TIME].Text = time;

            this.difference = difference;
            this.SubItems[COLUMN_DIFFERENCE].Text = difference;

            this.personId = personId;
            this.splitPointOrder = splitPointOrder;
            this.cardNo = personCardNo;

            // SystemColors.Control counts as no choice, so the row keeps White instead of the grey
            // control color; the text color is always taken as given.
            if (backColor != SystemColors.Control)
				defaultBackColor = backColor;

			defaultTextColor = textColor;
            this.EventTimeStamp = eventTimeStamp;
            
            // Without this, the ListView draws every cell in the item's colors, and the per-column
            // colors set by UpdateColors would not show.
            UseItemStyleForSubItems = false;
            UpdateColors();

            // savePath must not be null, because EndsWith is called on it; "splits" becomes
            // "splits\" followed by the current tick count and ".spt".
            string path = savePath;

            if (!path.EndsWith("\\"))
                path += "\\";

            path += DateTime.Now.Ticks.ToString() + ".spt";
            // Add wait to make sure all timestamps are unique (but not the same within in the same request)
            Thread.Sleep(50);


            // The row is written to disk on every construction; Save swallows its own failures, so
            // the constructor still completes when writing fails.
            this.Save(path);
        }

        /// <summary>
        /// Called by BinaryFormatter during Load. Field initializers still run here, so colors
        /// start as White and Black, and UpdateColors is not called.
        /// </summary>
        protected SplitResultWrapper(SerializationInfo info, StreamingContext context)
            : base(new[] { "", "", "", "", "", "", "" })
        {
            if (info == null)
                throw new ArgumentNullException("info");

            this.position = info.GetInt32("position");

            this.category = info.GetString("category");
            this.name = info.GetString("name");
            this.club = info.GetString("club");
            this.time = info.GetString("time");
            this.difference = info.GetString("difference");
            this.timePoint = info.GetString("timepoint");            

            this.UseItemStyleForSubItems = false;

            if (position > 0)
                this.Text = position.ToString() + ".";
            else
                this.Text = "-";

            this.personId = info.GetInt32("personid");
            this.splitPointOrder = info.GetInt32("splitpointorder");
            try
            {
                // GetObjectData writes eleven values, and the first nine keys are always read
                // above, so a count above nine means cardno may be present. With exactly nine,
                // cardNo stays 0, and a missing key is ignored by the empty catch.
                if (info.MemberCount > 9)
                    this.cardNo = info.GetInt32("cardno");
            }
            catch
            {
            }
            try
            {
                // A missing or unreadable timestamp falls back to the load time rather than
                // failing the whole file.
                this.EventTimeStamp = (long)info.GetValue("eventTimeStamp", typeof(long));
            }
            catch
            {
                this.EventTimeStamp = DateTime.Now.Ticks;
            }            

            this.SubItems[COLUMN_CATEGORY].Text = category;
            this.SubItems[COLUMN_NAME].Text = name;
            this.SubItems[COLUMN_CLUB].Text = club;
            this.SubItems[COLUMN_TIME].Text = time;
            this.SubItems[COLUMN_DIFFERENCE].Text = difference;
            this.SubItems[COLUMN_TIMEPOINT].Text = timePoint;
        }

        /// <summary>
        /// Paints the defaults on every column first and then overrides them for podium places, so
        /// positions other than 1 to 3 keep the defaults.
        /// </summary>
        private void UpdateColors()
        {
            this.SetColorsForColumns(defaultBackColor, defaultTextColor);
            if (this.position == 1)
            {                
                // The item's own colors cover the position column, so place 1 gets white text
                // there while the other columns get black.
                BackColor = Color.LimeGreen;
                ForeColor = Color.White;
                //Update the sub-items of the current item.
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
            else if (this.position == 2 || this.position == 3)
            {
                BackColor = Color.Yellow;
                ForeColor = Color.Black;
                //Update the sub-items of the current item.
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
        /// Sets all seven columns: the item colors cover the position column, and each sub-item
        /// covers one of the rest.
        /// </summary>
        private void SetColorsForColumns(Color backColor, Color textColor)
        {
            BackColor = backColor;
            ForeColor = textColor;
            //Update the sub-items of the current item.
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
        /// Gives the same result as SetColorsForColumns with the default colors, removing any
        /// podium colors.
        /// </summary>
        public void Unhighlight()
        {
            this.BackColor = defaultBackColor;
            this.ForeColor = defaultTextColor;

            this.SubItems[COLUMN_TIMEPOINT].BackColor = defaultBackColor;
            this.SubItems[COLUMN_TIMEPOINT].ForeColor = defaultTextColor;

            this.SubItems[COLUMN_CATEGORY].BackColor = defaultBackColor;
            this.SubItems[COLUMN_CATEGORY].ForeColor = defaultTextColor;

            this.SubItems[COLUMN_CLUB].BackColor = defaultBackColor;
            this.SubItems[COLUMN_CLUB].ForeColor = defaultTextColor;

            this.SubItems[COLUMN_DIFFERENCE].BackColor = defaultBackColor;
            this.SubItems[COLUMN_DIFFERENCE].ForeColor = defaultTextColor;

            this.SubItems[COLUMN_NAME].BackColor = defaultBackColor;
            this.SubItems[COLUMN_NAME].ForeColor = defaultTextColor;

            this.SubItems[COLUMN_TIME].BackColor = defaultBackColor;
            this.SubItems[COLUMN_TIME].ForeColor = defaultTextColor;
        }

        #region ISerializable implementation
        //Sammensæt items
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // These key names must match those read in the deserialization constructor; renaming
            // one makes existing files lose that value or fail to load.
            info.AddValue("position", position);            
            info.AddValue("category", this.category);
            info.AddValue("name", this.name);
            info.AddValue("club", this.club);
            info.AddValue("time", this.time);
            info.AddValue("difference", this.difference);
            info.AddValue("timepoint", this.timePoint);            
            info.AddValue("personid", this.personId);
            info.AddValue("splitpointorder", this.splitPointOrder);
            info.AddValue("cardno", this.cardNo);
            info.AddValue("eventTimeStamp", this.EventTimeStamp);            
        }

        #endregion

        /// <summary>
        /// Limits deserialization to this one type, matched by its full name; any other type
        /// throws, and Load catches that.
        /// </summary>
        private sealed class SplitResultBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(SplitResultWrapper).FullName)
                    return typeof(SplitResultWrapper);
                throw new SerializationException("Unexpected type in split result file: " + typeName);
            }
        }

        private void Save(string filePath)
        {
            // The constructor always builds a non-empty path, so this branch is not reached from
            // it.
            if (filePath == "")
                return;
            Stream stream = null;
            try
            {
                // FileMode.Create overwrites an existing file with the same name.
                stream = File.Open(filePath, FileMode.Create);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bformatter.Serialize(stream, this);
                stream.Close();
			}
			catch {
                // On any failure the file is closed and deleted, so no partly written .spt
                // remains; errors from this cleanup are ignored.
                try
                {
                    if (stream!=null)
                        stream.Close();
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
		}

        /// <summary>
        /// Returns null instead of throwing, so callers must check the result.
        /// </summary>
        public static SplitResultWrapper Load(string file, Color backColor, Color textColor)
        {
            Stream stream = null;
            try
            {
                stream = File.Open(file, FileMode.Open);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bformatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();                
                bformatter.Binder = new SplitResultBinder();
                SplitResultWrapper sw = (SplitResultWrapper)bformatter.Deserialize(stream);
                stream.Close();
                // Colors come from the caller, not the file. Control again maps to White, while
                // the text color is used as passed.
                sw.defaultBackColor = backColor;
                sw.defaultTextColor = textColor;
                if (backColor == SystemColors.Control)
                    sw.defaultBackColor = Color.White;
                return sw;
            }
            catch
            {
                // A file that cannot be read or is rejected is deleted, so later loads do not try
                // it again.
                try
                {
                    if (stream != null)
                        stream.Close();
                    File.Delete(file);
                }
                catch
                {
                }
                return null;
            }
        }
    }
}
