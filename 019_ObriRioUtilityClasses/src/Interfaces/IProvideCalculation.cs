using System;

namespace ObriRio.UtilityClasses.Interfaces
{
    /// <summary>
    /// Time rounding that the emit reader's parser needs from the calculation manager.
    /// Timing accuracy: 1000 = seconds, 100 = tenths and 10 = hundredths of a second.
    /// </summary>
    public interface IProvideCalculation
    {
        DateTime RoundTime(DateTime dt, int timingAccuracy);

        int GetTimeValue(TimeSpan time, int timingAccuracy);
    }
}
