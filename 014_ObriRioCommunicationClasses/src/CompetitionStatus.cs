/*
 * Serializable snapshot of a competition's result counts, stamped when constructed with the local
 * time packed as a yyyyMMddHHmmss number and exposed through Created.
 */
using System;

namespace ObriRio.CommunicationClasses {
    [Serializable()]
    public class CompetitionStatus {
        private long timeStamp;
        public int results; // number of results connected to the competition
        public int dnf;
        public int disq;
        public int notStarted;
        public int open;

        public int disqSuggestion;

        public long Created {
            get {
                return timeStamp;
            }
        }

        public CompetitionStatus() {
            DateTime now = DateTime.Now;
            // Each part after the year is zero-padded to two digits, so month 3 becomes 03 and the
            // digits sort in time order when read as a long.
            string time = String.Format(@"{0}{1:00}{2:00}{3:00}{4:00}{5:00}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            timeStamp = Convert.ToInt64(time);
        }
    }
}
