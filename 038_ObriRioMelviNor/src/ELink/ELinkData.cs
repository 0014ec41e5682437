/*
 * Holds one punch parsed from ELink service text: card, punch code, time of day read, and recorded
 * timestamp.
 */
using System;

namespace ObriRio.MelviNor.ELink {
    public class ELinkData {
        public int Card { get; set; }

        public int PunchCode { get; set; }

        public TimeSpan CardReadTime { get; set; }

        public DateTime ResultRecordedTime { get; set; }
    }
}
