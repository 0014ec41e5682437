/*
 * Serializable result line for one competitor: result time, time behind the leader, numeric
 * position and its display text, all given at construction and settable afterwards.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class Result
    {
        public Result(int time, int behind, int position, string positionText)
        {
            ResultTime = time;
            TimeBehindLeader = behind;
            Position = position;
            PositionText = positionText;
        }

        public int ResultTime { get; set; }
        public int TimeBehindLeader { get; set; }
        public int Position { get; set; }
        public string PositionText { get; set; }
    }
}
