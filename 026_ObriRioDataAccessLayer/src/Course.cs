/*
 * Represents a course as a name, length, climb and an ordered SortedList of ControlpointInfo
 * entries. Each entry wraps a Controlpoint with its split length and its online and meaningful
 * flags. The DbCourse constructor fills that list with one SQL query that returns a row per punch
 * code, and folds the rows that share an order number into one Controlpoint. The editing methods
 * treat the list keys as positions: AddControlpoint appends at Count + 1,
 * RemoveControlpointFromList renumbers from 1, and ControlpointUp and ControlpointDown swap
 * neighbours by index. ControlPoints and SplitLengths are built fresh from the list on every read.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using ObriRio.UtilityClasses;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Course object.
    /// </summary>
    [Serializable]
    public class Course
    {
        /// <summary>
        /// Default 0; only the DbCourse constructor and the Id setter change it, and equality
        /// compares this value.
        /// </summary>
        private int id;
        private String name = "";
        private double length;
        private int climbAmount;
        /// <summary>
        /// The key is the control's position on the course; the value keeps the Controlpoint
        /// together with its per-course data.
        /// </summary>
        private SortedList<int, ControlpointInfo> controlpointInfos;

        /// <summary>
        /// Class for holding Controlpoint infos.
        /// </summary>
        [Serializable]
        public class ControlpointInfo
        {
            private Controlpoint controlpoint;
            private double splitLength;
            private int isOnlinepoint;
            private String onlinepointName = "";
            /// <summary>
            /// Defaults to 1 for the parameterless constructor, the same value that
            /// AddControlpoint(Controlpoint) passes.
            /// </summary>
            private int isMeaningful = 1;

            /// <summary>
            /// Default constructor.
            /// </summary>
            public ControlpointInfo()
            {

            }

            /// <summary>
            /// ControlpointInfo constructor typically used for copying ControlpointInfo.
            /// </summary>
            /// <param name="cp">Controlpoint object.</param>
            /// <param name="splitLength">Splitlength from previous Controlpoint.</param>
            /// <param name="isOnlinepoint">1 if Onlinepoint and sends events.</param>
            /// <param name="onlinepointName">Name shown at OnlinobriRio</param>
            /// <param name="isMeaningful">1 if Controlpoint is meaning full One point Orienteering Courses.</param>
            public ControlpointInfo(Controlpoint cp, double splitLength, int isOnlinepoint, String onlinepointName, int isMeaningful)
            {
                // Makes the same assignments as the other five-argument constructor. The two
                // differ only in whether the online flag or the name comes third, so the argument
                // types choose between them.
                this.Controlpoint = cp;
                this.SplitLength = splitLength;
                this.IsOnlinepoint = isOnlinepoint;
                this.OnlinepointName = onlinepointName;
                this.IsMeaningful = isMeaningful;
            }

            /// <summary>
            /// ControlpointInfo constructor for database read.
            /// </summary>
            /// <param name="cp">Controlpoint object.</param>
            /// <param name="splitLength">Splitlength from previous Controlpoint.</param>
            /// <param name="onlinepointName">Name shown at OnlinobriRio</param>
            /// <param name="isOnlinepoint">1 if Onlinepoint and sends events.</param>
            /// <param name="isMeaningful">1 if Controlpoint is meaning full One point Orienteering Courses.</param>
            public ControlpointInfo(Controlpoint cp, double splitLength, String onlinepointName, int isOnlinepoint, int isMeaningful)
            {
                this.Controlpoint = cp;
                this.SplitLength = splitLength;
                this.IsOnlinepoint = isOnlinepoint;
                this.OnlinepointName = onlinepointName;
                this.IsMeaningful = isMeaningful;
            }

            public Controlpoint Controlpoint
            {
                get { return controlpoint; }
                set { controlpoint = value; }
            }

            public double SplitLength
            {
                get { return splitLength; }
                set { splitLength = value; }
            }

            /// <summary>
            /// Returns 1 if Controlpoint is onlinepoint and other zero.
            /// </summary>
            public int IsOnlinepoint
            {
                get { return isOnlinepoint; }
                set { isOnlinepoint = value; }
            }

            /// <summary>
            /// Name of Controlpoint in OnlinobriRio Service.
            /// </summary>
            public String OnlinepointName
            {
                get { return onlinepointName; }
                set { onlinepointName = value; }
            }

            /// <summary>
            /// Returns 1 if Controlpoint is meaningful and other zero.
            /// </summary>
            public int IsMeaningful
            {
                get { return isMeaningful; }
                set { isMeaningful = value; }
            }
        }

        #region Constructors
        public Course(String name, double length, int climbAmount, int competitionId)
        {
            controlpointInfos = new SortedList<int, ControlpointInfo>();
            this.Name = name;
            this.Length = length;
            this.climbAmount = climbAmount;
            this.CompetitionId = competitionId;
        }

        /// <summary>
        /// Takes CompetitionId from the day's number and leaves name, length and climb at their
        /// defaults.
        /// </summary>
        public Course(Day day)
        {
            controlpointInfos = new SortedList<int, ControlpointInfo>();
            this.CompetitionId = day.CompetitionDay;
        }

        /// <summary>
        /// Copies the plain fields only: the copy has id 0 and no controls.
        /// </summary>
        public Course(Course course)
        {
            controlpointInfos = new SortedList<int, ControlpointInfo>();
            this.Name = course.Name;
            this.Length = course.Length;
            this.ClimbAmount = course.ClimbAmount;
            this.CompetitionId = course.CompetitionId;
        }

        public Course(DbCourse dbCourse)
        {
            this.Id = dbCourse.ID;
            this.Name = dbCourse.NAME;
            this.Length = dbCourse.COURSE_LENGTH;
            this.climbAmount = dbCourse.CLIMBAMOUNT;
            this.CompetitionId = dbCourse.COMPETITION_ID;

            controlpointInfos = new SortedList<int, ControlpointInfo>();

            // Built with the competition id as both day id and day number; every Controlpoint
            // created below receives this same Day.
            Day day = new Day(dbCourse.COMPETITION_ID, dbCourse.COMPETITION_ID);

            // The join through PUNCHCODE returns one row per punch code. A control with two punch
            // codes therefore appears twice with the same ORDERNUMBER, and a control with no
            // PUNCHCODE row does not appear at all. The rows come sorted by ORDERNUMBER, which the
            // grouping loop below relies on.
            using (FbCommand cmd = new FbCommand("select " + 
                    "COURSE_CONTROLPOINT.ORDERNUMBER, " + 
                    "CONTROLPOINT.ID, " + 
                    "CONTROLPOINT.CONTROLCODE, " + 
                    "PUNCHCODE.PUNCHCODE, " + 
                    "COURSE_CONTROLPOINT.SPLITLENGTH, " + 
                    "COURSE_CONTROLPOINT.ISONLINEPOINT, " + 
                    "COURSE_CONTROLPOINT.ONLINEPOINT_NAME, " + 
                    "COURSE_CONTROLPOINT.ISMEANINGFUL" + 
                " from " + 
                    "CONTROLPOINT, " + 
                    "COURSE_CONTROLPOINT, " + 
                    "PUNCHCODE" + 
                " where " + 
                    "COURSE_CONTROLPOINT.courseid = @COURSEID and "+ 
                    "COURSE_CONTROLPOINT.CONTROLPOINTID = CONTROLPOINT.ID and " + 
                    "PUNCHCODE.CONTROLPOINTID = CONTROLPOINT.ID" +
                " order by " + 
                    "COURSE_CONTROLPOINT.ORDERNUMBER asc"))
            using (FbConnection conn = new FbConnection(dbCourse.ConnectionString))
            {
                conn.Open();
                cmd.Connection = conn;
                // The course id is bound as a parameter instead of being written into the SQL
                // text.
                cmd.Parameters.Add("@COURSEID", FbDbType.Integer).Value = dbCourse.ID;

                using (FbDataReader dr = cmd.ExecuteReader())
                {
                    // -1 marks that no row has been read yet.
                    int previousRowOrdernumber = -1;
                    Controlpoint cp = new Controlpoint(day);
                    Course.ControlpointInfo cpInfo = null;
                    while(dr.Read())
                    {
                        int ordernumber = Utilities.GetDbInt(dr, "ORDERNUMBER");
                        // A new order number closes the previous group: its last ControlpointInfo
                        // is stored under the previous order number and a fresh Controlpoint is
                        // started. Example: rows (order 1, code 31), (1, 131), (2, 32) give key 1
                        // with punch codes 31 and 131, and key 2 with 32.
                        if (cpInfo != null && previousRowOrdernumber != -1 && ordernumber != previousRowOrdernumber)
                        {
                            controlpointInfos.Add(previousRowOrdernumber, cpInfo);
                            cp = new Controlpoint(day);
                        }
                        int controlpointId = Utilities.GetDbInt(dr, "ID");
                        String controlCode = Utilities.GetDbString(dr, "CONTROLCODE");
                        int punchcode = Utilities.GetDbInt(dr, "PUNCHCODE");
                        double splitLength = Utilities.GetDbDouble(dr, "SPLITLENGTH");
                        int isOnlinepoint = Utilities.GetDbInt(dr, "ISONLINEPOINT");
                        String onlinepointName = Utilities.GetDbString(dr, "ONLINEPOINT_NAME");
                        int isMeaningful = Utilities.GetDbInt(dr, "ISMEANINGFUL");

                        // Rows of one group reuse the same cp, so each row adds its punch code, as
                        // text, to that control. cpInfo is rebuilt on every row around that cp, so
                        // the split length and flags come from the group's last row.
                        cp.Id = controlpointId;
                        cp.Controlcode = controlCode;
                        cp.AddPunchCode(punchcode.ToString());
                        cpInfo = new Course.ControlpointInfo(cp, splitLength, onlinepointName, isOnlinepoint, isMeaningful);
                        previousRowOrdernumber = ordernumber;
                    }

                    // Stores the final group, which has no following row to close it; an empty
                    // result adds nothing.
                    if (previousRowOrdernumber != -1 && cpInfo != null && cpInfo.Controlpoint != null)
                    {
                        controlpointInfos.Add(previousRowOrdernumber, cpInfo);
                    }
                }
                conn.Close();
            }
        }
        #endregion Constructors

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Return a list of controlpoints belonging to this object.
        /// </summary>
        public SortedList<int, Controlpoint> ControlPoints
        {
            // Returns a new list on each read, so adding to or removing from it leaves the course
            // unchanged. The Controlpoint objects in it are the same ones the course holds.
            get
            {
                SortedList<int, Controlpoint> cps = new SortedList<int, Controlpoint>();
                foreach(KeyValuePair<int, ControlpointInfo> pair in controlpointInfos)
                {
                    cps.Add(pair.Key, pair.Value.Controlpoint);
                }
                return cps;
            }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        public int ClimbAmount
        {
            get { return climbAmount; }
            set { climbAmount = value; }
        }

        public int CompetitionId
        {
            get;
            set;
        }

        /// <summary>
        /// Returns SplitLengths of controlpoints.
        /// </summary>
        public SortedList<int, double> SplitLengths
        {
            // Uses the same keys as ControlpointInfos, with each entry's split length as the
            // value; this is also a fresh copy on each read.
            get
            {
                SortedList<int, double> splits = new SortedList<int, double>();
                foreach (KeyValuePair<int, ControlpointInfo> pair in controlpointInfos)
                {
                    splits.Add(pair.Key, pair.Value.SplitLength);
                }
                return splits;
            }
        }

        public SortedList<int, ControlpointInfo> ControlpointInfos
        {
            // Returns the live list. RemoveControlpointFromList swaps in a new list object, so a
            // reference kept from before a removal no longer follows the course.
            get { return controlpointInfos; }
        }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Gives every control of this course with the given id a new copy of the punch codes
        /// (called by the pre-race client when a control point's punch codes change).
        /// </summary>
        public void UpdatePunchCodes(int controlpointId, List<int> newPunchCodes)
        {
            // Checks every entry, not just the first, so a control used twice on the course gets
            // both entries updated. Entries with a null Controlpoint are skipped.
            foreach (ControlpointInfo info in controlpointInfos.Values)
            {
                if (info.Controlpoint != null && info.Controlpoint.Id == controlpointId)
                {
                    info.Controlpoint.Punchcodes = new ArrayList(newPunchCodes);
                }
            }
        }

        public void AddControlpoint(Controlpoint cp)
        {
            // Appends with split length 0, no online point, an empty online name and meaningful
            // set to 1.
            AddControlpoint(cp, 0d, 0, "", 1);
        }

        public void AddControlpoint(Controlpoint cp, double splitLength, int isOnlinepoint, String onlinepointName, int isMeaningful)
        {
            // A null control is ignored.
            if (cp != null)
            {
                ControlpointInfo cpInfo = new ControlpointInfo(cp, splitLength, onlinepointName, isOnlinepoint, isMeaningful);
                // The next key is Count + 1, so with keys 1..3 the new entry gets 4. If the keys
                // are not the run 1..Count, for example after a load with gaps in ORDERNUMBER,
                // that key can already exist and SortedList.Add throws ArgumentException.
                controlpointInfos.Add(controlpointInfos.Count + 1, cpInfo);
            }
        }

        public void RemoveControlpointFromList(int controlOrdernumber)
        {
            // controlOrdernumber is a zero-based position, and the keys are read as 1..Count. With
            // keys 1..4 and controlOrdernumber 1, key 2 is skipped and the rest are renumbered 1,
            // 2, 3. A position outside the list removes nothing but still renumbers. The indexer
            // throws KeyNotFoundException if any key in 1..Count is missing.
            int o = 1;
            SortedList<int, ControlpointInfo> newCpInfos = new SortedList<int, ControlpointInfo>();
            for (int i = 1; i < controlpointInfos.Count + 1; i++)
            {
                if (i != controlOrdernumber + 1)
                {
                    ControlpointInfo cpInfo = controlpointInfos[i];
                    newCpInfos[o] = cpInfo;
                    o++;
                }
            }
            // Replaces the list object instead of editing it, so earlier references taken from
            // ControlpointInfos stay on the old list.
            controlpointInfos = newCpInfos;
        }

        public void ControlpointUp(int controlOrdernumber)
        {
            //get addresses of controlpoints in list
            int switchKey1 = controlpointInfos.Keys[controlOrdernumber-1];
            // controlOrdernumber is a zero-based index and must be at least 1 and below Count, or
            // the Keys indexer throws ArgumentOutOfRangeException. The entries at indexes n - 1
            // and n trade places while the keys stay where they are: with keys 1, 2, 3 and n = 2,
            // the entries at keys 2 and 3 swap.
            ControlpointInfo value1 = controlpointInfos.Values[controlOrdernumber-1];
            int switchKey2 = controlpointInfos.Keys[controlOrdernumber];
            ControlpointInfo value2 = controlpointInfos.Values[controlOrdernumber];

            //switch the positions
            controlpointInfos.Remove(switchKey2);
            // Each key is removed and then set again, so the key set is unchanged; the net effect
            // is that key2 now holds value1 and key1 holds value2.
            controlpointInfos[switchKey2] = value1;
            controlpointInfos.Remove(switchKey1);
            controlpointInfos[switchKey1] = value2;
        }

        public void ControlpointDown(int controlOrdernumber)
        {
            //get addresses of controlpoints in list
            int switchKey1 = controlpointInfos.Keys[controlOrdernumber + 1];
            // Works like ControlpointUp one step later: indexes n and n + 1 swap, so n must be
            // from 0 to Count - 2. With keys 1, 2, 3 and n = 0, the entries at keys 1 and 2 swap.
            ControlpointInfo value1 = controlpointInfos.Values[controlOrdernumber + 1];
            int switchKey2 = controlpointInfos.Keys[controlOrdernumber];
            ControlpointInfo value2 = controlpointInfos.Values[controlOrdernumber];

            //switch the positions
            controlpointInfos.Remove(switchKey2);
            controlpointInfos[switchKey2] = value1;
            controlpointInfos.Remove(switchKey1);
            controlpointInfos[switchKey1] = value2;
        }
        #endregion public methods

        #region Overidden methods
        public override String ToString()
        {
            return Name;
        }

        public override bool Equals(object o)
        {
            if (DBNull.Value.Equals(o))
                return false;
            // DBNull.Value gives false; every other argument is cast to Course and compared on id
            // alone.
            if (this.id == ((Course)o).id)
                return true;
            else
                return false;
        }

        public override int GetHashCode()
        {
            // The hash follows Name through ToString, so renaming a course changes its hash.
            return this.ToString().GetHashCode();
        }

        public static bool operator ==(Course course1, Course course2)
        {
            // Object casts keep these null checks from calling this operator again. Two nulls are
            // equal and one null is not; otherwise the ids decide.
            if ((object)course1 == null && (object)course2 != null)
            {
                return false;
            }
            if ((object)course1 != null && (object)course2 == null)
            {
                return false;
            }
            if ((object)course1 == null && (object)course2 == null)
            {
                return true;
            }

            if (Object.Equals(course1.id, course2.id))
                return true;
            else
                return false;
        }

        public static bool operator !=(Course course1, Course course2)
        {
            // Mirror of ==: the same null handling, then true when the ids differ.
            if ((object)course1 == null && (object)course2 != null)
            {
                return true;
            }
            if ((object)course1 != null && (object)course2 == null)
            {
                return true;
            }
            if ((object)course1 == null && (object)course2 == null)
            {
                return false;
            }

            if (course1.id != course2.id)
                return true;
            else
                return false;
        }
        #endregion
    }
}
