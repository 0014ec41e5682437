/*
 * Serializable holder of one competitor's data at a control: split and total times, their
 * positions and their differences to the best. Only the control code is fixed at construction, and
 * everything else is set afterwards through properties.
 */
using System;

namespace ObriRio.CommunicationClasses
{ 
    [Serializable]
    public class PersonSplitTimeData
    {
       
        private string controlCode = "";
        /// <summary>
        /// Times and positions stay 0 until they are set.
        /// </summary>
        private int splitTime;
        private int totalTime;
        private int splitPosition;
        private int totalPosition;
        /// <summary>
        /// Both differences start at -1, not 0, so an unset difference can be told apart from a
        /// zero gap to the best.
        /// </summary>
        private int splitDiffToBest = -1;
        private int totalDiffToBest = -1;

        public PersonSplitTimeData(string controlCode)
        {
            this.controlCode = controlCode;
        }

        public string ControlCode
        {
            get { return controlCode; }
        }


        public int SplitTime
        {
            get { return splitTime; }
            set { splitTime = value; }
        }

       
        public int TotalTime
        {
            get { return totalTime; }
            set { totalTime = value; }
        }

       
        public int SplitPosition
        {
            get { return splitPosition; }
            set { splitPosition = value; }
        }


        public int TotalPosition
        {
            get { return totalPosition; }
            set { totalPosition = value; }
        }

        public int SplitDiffToBest
        {
            get { return splitDiffToBest; }
            set { splitDiffToBest = value; }
        }


        public int TotalDiffToBest
        {
            get { return totalDiffToBest; }
            set { totalDiffToBest = value; }
        }


    }
}
