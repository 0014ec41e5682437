using System;
using System.Linq;

namespace ObriRio.EmitReader
{
    /// <summary>
    /// This class is used to communicate when a card has been read.
    /// </summary>
    public class BadgeEventArgs : EventArgs
    {
        /// <summary>
        /// This is the string taken straight from the emit box.
        /// </summary>
        public string BadgeNumber { get; private set; }
        /// <summary>
        /// Formatted result line built by the parser.
        /// </summary>
        public string BadgeData { get; private set; }

        public BadgeEventArgs(string badgeData, string badgeNumber)
        {
            this.BadgeData = badgeData;
            this.BadgeNumber = badgeNumber;
        }
    }
}
