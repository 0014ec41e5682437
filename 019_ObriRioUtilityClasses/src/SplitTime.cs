/*
 * Holds one split, its order, control point id and time, serialized as the elements order,
 * controlpointid and time inside OnlineResult's splitTimes.
 */
namespace ObriRio.UtilityClasses
{
    public class SplitTime
    {
        [System.Xml.Serialization.XmlElement("order")]
        public int order;
        
        [System.Xml.Serialization.XmlElement("controlpointid")]
        public int controlpointId;
        
        [System.Xml.Serialization.XmlElement("time")]
        public int time;
        
        /// <summary>
        /// Needed by XmlSerializer to create items while reading splitTimes.
        /// </summary>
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
}
