/*
 * XML-serializable record of one card read or result, written to disk with XmlSerializer. Save
 * serializes the object to a file named from the current tick count with a .tmp extension, then
 * renames it to the requested extension. The parameterless Save uses ".uml", so the file appears
 * under its final name only after it has been written. splitTimes holds SplitTime items, and
 * GetOrders, GetControlpoints and GetTimes copy their fields into arrays that keep the list's
 * order.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;


namespace ObriRio.UtilityClasses
{
    [XmlRoot("OnlineResult")]
    public class OnlineResult
    {
        public const int OBJECT_STATUS_NOT_CONSTRUCTED = 0;
        public const int OBJECT_STATUS_NOT_WRITTEN_TO_DATABASE = 1;
        public const int OBJECT_STATUS_WRITTEN_TO_DATABASE = 2;

		public const int ERROR_UNKNOWN_CARD = 1;
		public const int ERROR_CANNOT_CALCULATE_RESULTS = 2;
		public const int ERROR_NO_RESULT_TIME = 3;
        
        [XmlElement("personId")]
        public int personId = 0;
        
        [XmlElement("status")]
        public int status = OBJECT_STATUS_NOT_WRITTEN_TO_DATABASE;
        
        [XmlElement("cardNo")]
        public int cardNo = 0;
        
        [XmlElement("name")]
        public string name = "";
        
        [XmlElement("resultType")]
        public int resultType = 0;
        
        [XmlElement("time")]
        public int time = 0;
        
        [XmlElement("resultName")]
        public string resultName = "";
        
        [XmlElement("objectStatus")]
        public int objectStatus = 0;

		[XmlElement("badgeData")]
		public string badgeData = "";

		[XmlElement("penalty")]
		public int penalty = 0;

		[XmlElement("controlpointId")]
		public int controlpointId = 0;

        [XmlElement("categoryid")]
        public int categoryId;

		[XmlElement("subcategoryid")]
		public int subcategoryId;
		
        /// <summary>
        /// -1 stays in these fields when nothing assigns them, unlike the 0 default of the other
        /// numbers.
        /// </summary>
        [XmlElement("update_starttime_person_id")]
        public int updatePersonId = -1;
		
        [XmlElement("update_starttime")]
        public int updateStartTime = -1;

        /// <summary>
        /// The serializer writes each item as a splitTime element and accepts only SplitTime items
        /// in this list.
        /// </summary>
        [XmlArray("splitTimes")]
        [XmlArrayItem("splitTime", typeof(SplitTime))]
		public ArrayList splitTimes;
        
        [XmlElement("unknownCard")]
        public int unknownCard = 0;

        [XmlElement("team")]
        public string team = "";

        [XmlElement("leg")]
        public int leg = 0;

        [XmlElement("relay_change")]
        public int relayChange = 0;

        [XmlElement("start_time")]
        public int startTime = -1;

        /// <summary>
        /// Set only by the three-argument constructor, so an instance made by the parameterless
        /// constructor or by deserialization has a null save path, and Save() then throws on
        /// path.EndsWith.
        /// </summary>
        [XmlIgnore]
        private string savePath;

        /// <summary>
        /// Required by XmlSerializer, which creates instances through a public parameterless
        /// constructor.
        /// </summary>
        public OnlineResult()
        {}

        /// <summary>
        /// resultType is 0 when finishLine is true and 1 otherwise.
        /// </summary>
        public OnlineResult(string badgeData, string savePath, bool finishLine)
		{
			resultType = 1;
			if (finishLine)
                resultType = 0;

			this.badgeData = badgeData;
			this.savePath = savePath;
        }

		public void Save()
		{
            Save(this.savePath, "uml");
		}

        public void Save(string path, string extension)
        {

            DateTime myDate = DateTime.Now;
            if (!path.EndsWith(@"\")) path += @"\";
            // Example: ticks T and extension "uml" give <path>\T.tmp, which is renamed to
            // <path>\T.uml; a trailing backslash is added to path first.
            string fil = String.Format(@"{0}{1}.{2}", path, myDate.Ticks.ToString(), "tmp");

            XmlSerializer serializer = new XmlSerializer(typeof(OnlineResult));
            XmlTextWriter writer = new XmlTextWriter(fil, Encoding.Default);
            serializer.Serialize(writer, this);
            writer.Close();

            string destination = fil.Replace(".tmp", "." + extension);
            System.IO.File.Move(fil, destination);
        }

        /// <summary>
        /// Returns the order of each split in list order, or null rather than an empty array when
        /// splitTimes is null or empty; each item is cast to SplitTime.
        /// </summary>
        public int[] GetOrders()
        {
            ArrayList list = new ArrayList();
            if (this.splitTimes != null)
            {
                foreach (SplitTime result in this.splitTimes)
                {
                    list.Add(result.order);
                }
            }

            if (list.Count > 0)
                return (int[])list.ToArray(typeof(int));
            return null;
        }

        /// <summary>
        /// Same as GetOrders but for controlpointId; the three arrays line up by index.
        /// </summary>
        public int[] GetControlpoints()
        {
            ArrayList list = new ArrayList();
            if (this.splitTimes != null)
            {
                foreach (SplitTime result in this.splitTimes)
                {
                    list.Add(result.controlpointId);
                }
            }

            if (list.Count > 0)
                return (int[])list.ToArray(typeof(int));
            return null;
        }
        /// <summary>
        /// Same as GetOrders but for time.
        /// </summary>
        public int[] GetTimes()
        {
            ArrayList list = new ArrayList();
            if (this.splitTimes != null)
            {
                foreach (SplitTime result in this.splitTimes)
                {
                    list.Add(result.time);
                }
            }

            if (list.Count > 0)
                return (int[])list.ToArray(typeof(int));
            return null;
        }
    }
}
