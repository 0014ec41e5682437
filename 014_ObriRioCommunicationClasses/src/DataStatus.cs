/*
 * Pairs a data kind with a dictionary of named long values. The two static key strings are
 * identical text.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class DataStatus
    {
        [NonSerialized]
        public static string DATA_STATUS_COMPETITION_TIME_STAMP = "created";
        [NonSerialized]
        public static string DATA_STATUS_COMPETITION_STATUS_TIME_STAMP = "created";


        /// <summary>
        /// Values are powers of two, so they can be combined as bits, e.g. 1 | 4 = 5.
        /// </summary>
        public enum Types  { ECompetition = 1, ECompetitionStatus = 2, ObriRio = 4 };
        private Types type;
        
        /// <summary>
        /// Created empty in the constructor and filled by callers.
        /// </summary>
        public Dictionary<string, long> datas;


        public Types Type
        {
            get { return type; }
            set { type = value; }
        }


        public DataStatus(Types type)
        {
            this.type = type;
            datas = new Dictionary<string, long>();
        }
    }
}
