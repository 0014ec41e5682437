/*
 * Serializable holder for a list of punch codes with a length, a control code and a flag, all
 * given at construction. Only the punch list can be replaced afterwards.
 */
using System;
using System.Collections;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class PunchData
    {
        private ArrayList punchCodes;
        private double length;
        private string controlCode = "";


        public ArrayList PunchCodes
        {
            // The ArrayList reference is handed out as stored, so changes made through it are seen
            // by every holder of the same list.
            get { return punchCodes; }
            set { punchCodes = value; }
        }


        public double Length
        {
            get { return length; }
        }

 
        public string ControlCode
        {
            get { return controlCode; }
        }

        public bool IsMeaningful { get; private set; }

        public PunchData(ArrayList punchCodes, double length, string controlCode, bool isMeaningful)
        {
            this.punchCodes = punchCodes;
            this.length = length;
            this.controlCode = controlCode;
            IsMeaningful = isMeaningful;
        }
    }
}
