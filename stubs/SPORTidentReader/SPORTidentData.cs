// Stand-in for the SPORTidentReader library: one card reading (card number and times as text).
using System;
using ObriRio.UtilityClasses;

namespace ObriRio.SPORTidentReader
{
    public class SPORTidentData
    {
        public string cardNumber = string.Empty;
        public string startTime = string.Empty;
        public DateTime readTime = DateTime.Now;

        /// <summary>
        /// The reading as one Emit-format line (card number and read time, no punches), so it can
        /// go through the same path as Emit readings.
        /// </summary>
        public string getDataAsEmitBlock()
        {
            return Utilities.FormatEmitLine(readTime, Convert.ToInt32(cardNumber.Trim()), "", "C");
        }

        public override string ToString()
        {
            return "card " + cardNumber + " start " + startTime + " read " + readTime.ToString("HH:mm:ss.fff");
        }
    }
}
