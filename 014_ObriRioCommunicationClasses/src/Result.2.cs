/*
 * Holds one competitor's result time, time behind the leader, numeric position and position text
 * as a serializable value. The constructor sets all four, and each property has a public setter,
 * so they can be changed afterwards.
 */
using System;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This class files results data from rplaces.
    /// </summary>
    [Serializable]
    public class Result {
        public Result(int time, int behind, int position, string positionText) {
            this.ResultTime = time;
            this.TimeBehindLeader = behind;
            this.Position = position;
            this.PositionText = positionText;
        }

        public int ResultTime { get;  set; }

        public int TimeBehindLeader { get; set; }

        public int Position { get; set; }

        public string PositionText { get;  set; }

    }
}
