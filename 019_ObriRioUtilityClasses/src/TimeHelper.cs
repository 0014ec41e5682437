using System;
using System.Globalization;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Patterns for reading times of day as text, and turning times into text and back. Times are
    /// written with the current culture's time separator, as Utilities does.
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// DateTime pattern of a time of day: "HHmmss" for an empty separator, else the hours,
        /// minutes and seconds joined by the separator, such as "HH.mm.ss".
        /// </summary>
        public static string GetDateTimePattern(string separator)
        {
            if (String.IsNullOrEmpty(separator))
                return "HHmmss";
            return "HH'" + separator + "'mm'" + separator + "'ss";
        }

        /// <summary>
        /// Exact TimeSpan pattern for hours, minutes and seconds with the current time separator.
        /// </summary>
        public static string GetCurrentTimeSpanPattern()
        {
            string del = Utilities.GetTimeDelimiter();
            return "hh'" + del + "'mm'" + del + "'ss";
        }

        public static string TimeToString(TimeSpan time)
        {
            string del = Utilities.GetTimeDelimiter();
            return String.Format("{0:00}{3}{1:00}{3}{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds, del);
        }

        /// <summary>
        /// The time read from the text, or null when it can't be read.
        /// </summary>
        public static TimeSpan? ToTimeOrNull(string text)
        {
            TimeSpan time;
            if (text != null && Utilities.TimeSpanTryParse(text.Trim(), out time))
                return time;
            return null;
        }
    }
}
