/*
 * Serializable pair of int-keyed dictionaries for total and split times, both created empty so
 * callers can add entries directly.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class SplitTimes
    {
        public Dictionary<int, int> totalTimes;
        public Dictionary<int, int> splitTimes;

        public SplitTimes()
        {
            totalTimes = new Dictionary<int, int>();
            splitTimes = new Dictionary<int, int>();
        }
    }
}
