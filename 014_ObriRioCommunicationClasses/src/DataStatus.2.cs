using System;
using System.Collections.Generic;

namespace ObriRio.CommunicationClasses {
    [Serializable()]
    public class DataStatus {
        /// <summary>
        /// Both keys equal "created", so entries written under either name share one slot in datas.
        /// </summary>
        [NonSerialized]
        public static string DATA_STATUS_COMPETITION_TIME_STAMP = "created"; // time stamp for the localdatabase.
        [NonSerialized]
        public static string DATA_STATUS_COMPETITION_STATUS_TIME_STAMP = "created"; // time stamp for the CompetitionStatus.

        // This solution enables future changes. New bits may be added w/o 
        // breaking working programware.
        public enum Types {
            ECompetition = 1 << 0,
            ECompetitionStatus = 1 << 1,
            ObriRio = 1 << 2
        };
        private Types type;
        /// <summary>
        /// Maps a key such as "created" to a timestamp for this kind of data.
        /// </summary>
        public Dictionary<string, long> datas;

        public Types Type {
            get {
                return type;
            }
            set {
                this.type = value;
            }
        }

        public DataStatus(Types type) {
            this.type = type;
            datas = new Dictionary<string, long>();
        }
    }
}
