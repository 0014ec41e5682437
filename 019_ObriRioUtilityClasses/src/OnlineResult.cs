/*
 * Models one punch result and its split times as XML-serializable records and stores them as files
 * whose extension marks their stage: uml for unhandled, xml for ready for database import, wml for
 * handled. Each save serializes the object to a .tmp file and then renames it, and Deserialize
 * reads such a file back. Split data is exposed as parallel int arrays, and errors are tracked as
 * an integer code set from OnlineResultError.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// One split entry; its public fields and parameterless constructor are what XmlSerializer
    /// needs to round-trip it.
    /// </summary>
    public class SplitTime
    {
        [XmlElement("order")]
        public int order;

        [XmlElement("controlpointid")]
        public int controlpointId;

        [XmlElement("time")]
        public int time;

        public SplitTime()
        {
        }

        public SplitTime(int order, int controlpointId, int time)
        {
            this.order = order;
            this.controlpointId = controlpointId;
            this.time = time;
        }
    }
        
    [XmlRoot("OnlineResult")]
    public class OnlineResult
    {
        public const string UNHANDLED_FILE_FILEEXTENSION = "uml";
        public const string FILE_READY_TO_BE_WRITTEN_TO_DATABASE_FILEEXTENSION = "xml";
        public const string HANDLED_FILE_FILEEXTENSION = "wml";

        public const int OBJECT_STATUS_NOT_CONSTRUCTED = 0;
        public const int OBJECT_STATUS_NOT_WRITTEN_TO_DATABASE = 1;
        public const int OBJECT_STATUS_WRITTEN_TO_DATABASE = 2;

        /// <summary>
        /// Starts at OBJECT_STATUS_NOT_WRITTEN_TO_DATABASE (1), not at the zero "not constructed"
        /// value.
        /// </summary>
        [XmlElement("status")]
        public int status = OBJECT_STATUS_NOT_WRITTEN_TO_DATABASE;

        [XmlElement("name")]
        public string name = "";

        [XmlElement("resultName")]
        public string resultName = "";
                
        [XmlElement("personId")]
        public int personId;

        [XmlElement("cardNo")]
        public int cardNo;

        [XmlElement("badgeData")]
        public string badgeData = "";

        [XmlElement("resultType")]
        public int resultType; 

        [XmlElement("time")]
        public int time;

        [XmlElement("objectStatus")]
        public int objectStatus;

        [XmlElement("penalty")]
        public int penalty;

        [XmlElement("controlpointId")]
        public int controlpointId;

        [XmlElement("categoryid")]
        public int categoryId;

        [XmlElement("subcategoryid")]
        public int subcategoryId;

        /// <summary>
        /// This field, update_starttime and start_time start at -1 rather than 0 and keep that
        /// value unless set.
        /// </summary>
        [XmlElement("update_starttime_person_id")]
        public int updatePersonId = -1;

        [XmlElement("update_starttime")]
        public int updateStartTime = -1;

        /// <summary>
        /// Serialized as a splitTimes element holding splitTime items; every item must be a
        /// SplitTime, because the accessors below cast each one.
        /// </summary>
        [XmlArray("splitTimes")]
        [XmlArrayItem("splitTime", typeof(SplitTime))]
        public ArrayList splitTimes;

        [XmlElement("team")]
        public string team = "";

        [XmlElement("start_time")]
        public int startTime = -1;

        [XmlElement("errorCode")]
        public int errorCode;

        public enum OnlineResultError
        {
            NoError = 0,
            UnknownError = 1,
            NoCompetitiorFoundWithCardNumber = 2,
            NoStartTime = 3,
            ControlpointNotFound = 4,
            OnlinepointNotFound = 5,
            SplitPointPunchesAreNotCorrect = 6,
            NotSupported = 7
        }

        [XmlElement("leg")]
        public int leg;

        [XmlElement("relay_change")]
        public int relayChange;

        /// <summary>
        /// Neither the save folder nor the logger is serialized, so a deserialized instance has
        /// neither: it can only be saved through the overloads that take a path, and its save
        /// errors are not logged.
        /// </summary>
        [XmlIgnore]
        private string savePath;

        [XmlIgnore]
        private ILogProvider _log;

        [XmlElement("controlpoint")]
        public string controlpoint;

        [XmlElement("cardCanBeReadMultipleTimes")]
        public bool cardCanBeReadMultipleTimes;

        public OnlineResult()
        {
        }

        public OnlineResult(string badgeData, string savePath, bool finishLine, string controlpoint, bool cardCanBeReadMultipleTimes, ILogProvider log)
        {
            // A finish-line read gets result type 0; any other control point gets 1.
            this.resultType = 1;

            if (finishLine)
            {
                this.resultType = 0;
            }

            this.badgeData = badgeData;
            this.savePath = savePath;
            this.controlpoint = controlpoint;
            this.cardCanBeReadMultipleTimes = cardCanBeReadMultipleTimes;
            _log = log;
        }

        public void SaveAsUnhandledFile()
        {
            // Uses the folder given to the constructor and card number 0 in the file name.
            Save(savePath, UNHANDLED_FILE_FILEEXTENSION, 0, this.controlpoint);
        }

        public void SaveAsReadyForDatabase(string path, int cardNo, string controlpoint)
        {
            Save(path, FILE_READY_TO_BE_WRITTEN_TO_DATABASE_FILEEXTENSION, cardNo, controlpoint);
        }

        public void SaveAsHandledFile(string path, int cardNo, string controlpoint)
        {
            Save(path, HANDLED_FILE_FILEEXTENSION, cardNo, controlpoint);
        }

        private void Save(string path, string extension, int cardNo, string controlpoint)
        {
            try
            {
                DateTime now = DateTime.Now;

                // Adds the missing separator, so path C:\Online, card 12345 and control point F1
                // give C:\Online\12345_F1_<ticks>.tmp.
                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }

                // The current time's ticks keep repeated saves of the same card and control point
                // from sharing a name.
                string tempPath = string.Format("{0}{1}_{2}_{3}.{4}", path, cardNo, controlpoint, now.Ticks, "tmp");

                using (XmlTextWriter xr = new XmlTextWriter(tempPath, System.Text.Encoding.Default))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(OnlineResult));
                    xs.Serialize(xr, this);
                }

                // Writing under .tmp and renaming afterwards means a file with the final extension
                // appears only once it is fully written, e.g. ...12345_F1_<ticks>.xml for
                // SaveAsReadyForDatabase.
                string tempPathFile = tempPath.Replace(".tmp", "." + extension);
                
                System.IO.File.Move(tempPath, tempPathFile);
            }
            catch (Exception ex)
            {
                // Save failures are logged, not thrown, so callers get no signal that no file was
                // written.
                Log("Save() " + ex.Message);
            }
        }

        private void Log(string message)
        {
            if (_log != null)
            {
                _log.FireLog("OnlineResult::" + message);
            }
        }

        /// <summary>
        /// Returns the order of each split in list order, or null rather than an empty array when
        /// there are none; GetControlpoints and GetTimes follow the same rule, so the three arrays
        /// line up index by index.
        /// </summary>
        public int[] GetOrders()
        {
            ArrayList ar = new ArrayList();

            if (splitTimes != null)
            {
                foreach (SplitTime st in splitTimes)
                {
                    ar.Add(st.order);
                }
            }

            if (ar.Count > 0)
            {
                return (int[])ar.ToArray(typeof(int));
            }

            return null;
        }

        public int[] GetControlpoints()
        {
            ArrayList ar = new ArrayList();

            if (splitTimes != null)
            {
                foreach (SplitTime st in splitTimes)
                {
                    ar.Add(st.controlpointId);
                }
            }

            if (ar.Count > 0)
            {
                return (int[])ar.ToArray(typeof(int));
            }

            return null;
        }

        public int[] GetTimes()
        {
            ArrayList ar = new ArrayList();

            if (splitTimes != null)
            {
                foreach (SplitTime st in splitTimes)
                {
                    ar.Add(st.time);              
                }
            }

            if (ar.Count > 0)
            {
                return (int[])ar.ToArray(typeof(int));
            }

            return null;
        }

        public static OnlineResult Deserialize(string filePath)
        {            
            // Reads with the same system default encoding that Save writes with.
            using (StreamReader sr = new StreamReader(filePath, System.Text.Encoding.Default))
            {
                XmlSerializer xs = new XmlSerializer(typeof(OnlineResult));
                return (OnlineResult)xs.Deserialize(sr);
            }
        }

        public void SetErrorCode(OnlineResultError onlineResultError)
        {
            this.errorCode = (int)onlineResultError;
        }

        public bool HasErrors()
        {
            // Any positive code counts as an error; NoError is 0.
            return (this.errorCode > 0);
        }
    }
}
