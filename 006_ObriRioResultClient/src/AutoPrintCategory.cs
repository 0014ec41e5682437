/*
 * Holds one category's auto-print rule (grid-derived index, minute interval, finisher step) plus
 * the last printed count and time that the print thread updates in place.
 */
using System;

namespace ObriRio.ResultClient
{
    public class AutoPrintCategory
    {
        public AutoPrintCategory(int index, int autoTime, int autoAmount)
        {
            Index = index;
            AutoTime = autoTime;
            AutoAmount = autoAmount;
            _lastPrintedCount = 0;
            _lastPrintedTime = TimeSpan.FromTicks(0);
        }
        public int Index { get; private set; }
        public int AutoTime { get; private set; }
        public int AutoAmount { get; private set; }
        public int _lastPrintedCount;
        public TimeSpan _lastPrintedTime;
    }
}
