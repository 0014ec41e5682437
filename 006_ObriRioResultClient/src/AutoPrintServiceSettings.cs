/*
 * Holds one category's print state: success flag, last printed count and time, finishers.
 */
using System;

namespace ObriRio.ResultClient
{
    public class AutoPrintServiceSettings
    {
        public bool retval;
        public int lastPrintedCount;
        public TimeSpan lastPrintedTime = TimeSpan.FromTicks(0);
        public int currentFinishedCount;
    }
}
