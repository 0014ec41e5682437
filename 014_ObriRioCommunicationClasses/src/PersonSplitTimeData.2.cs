using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;


namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This objects holds one split time data for a person in a category
    /// </summary>
    [Serializable]
    public class PersonSplitTimeData {
        // These are set from outside the class and thus integers
        private int splitTime, totalTime;
        private int splitPosition, totalPosition;
        private int splitDiffToBest=-1, totalDiffToBest=-1;

        // Control code the data is for
        private string controlCode = "";

        public PersonSplitTimeData(string controlCode) {
            this.controlCode = controlCode;
        }

        public string ControlCode { get { return this.controlCode; } }

        public int SplitTime { get { return this.splitTime; } set { this.splitTime = value; } }

        public int TotalTime { get { return this.totalTime; } set { this.totalTime = value; } }

        public int SplitPosition { get { return this.splitPosition; } set { this.splitPosition = value; } }

        public int TotalPosition { get { return this.totalPosition; } set { this.totalPosition = value; } }

        public int SplitDiffToBest { get { return this.splitDiffToBest; } set { this.splitDiffToBest = value; } }

        public int TotalDiffToBest { get { return this.totalDiffToBest; } set { this.totalDiffToBest = value; } }
    }

    /// <summary>
    /// This object can be passed from the server to the client.
    /// This is made into single object to the remoting is fast
    /// and the client got all necesary data in single call
    /// from the server.
    /// </summary>
    [Serializable]
    public class SplitTimes {
        public Dictionary<int,int> totalTimes;
        public Dictionary<int, int> splitTimes;

        public SplitTimes() {
            totalTimes = new Dictionary<int, int>();
            splitTimes = new Dictionary<int, int>();
        }
    }
}
