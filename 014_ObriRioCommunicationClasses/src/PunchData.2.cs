using System;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object contains transfer data for punch points
    /// </summary>
    [Serializable]
    public class PunchData {
        private System.Collections.ArrayList punchCodes;
        private double length;
        private string controlCode = "";

        public System.Collections.ArrayList PunchCodes { get { return punchCodes; } }
        public double Length { get { return length; } }
        public string ControlCode { get { return controlCode; } }

        // This is meant for destination and start, to check if some data should be visible or not
        public bool IsMeaningful { get; private set; }

        public PunchData(System.Collections.ArrayList punchCodes, double length, string controlCode, bool isMeaningful) {
            this.punchCodes = punchCodes;
            this.length = length;
            this.controlCode = controlCode;
            this.IsMeaningful = isMeaningful;
        }
    }
}
