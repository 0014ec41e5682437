/*
 * Carries one card read to the host: the result line, the card number as text, and either a
 * control point or two checksum-failure flags, depending on which constructor built it.
 */
using System;

namespace ObriRio.EmitReader
{
    public class BadgeEventArgs : EventArgs
    {
        public string BadgeNumber { get; private set; }

        public string BadgeData { get; private set; }

        public string ControlPoint { get; private set; }

        public bool InvalidCardNumberCheckSum { get; private set; }

        public bool InvalidCardDataCheckSum { get; private set; }

        public BadgeEventArgs(string badgeData, string badgeNumber, string controlPoint = null)
        {            
            BadgeData = badgeData;
            BadgeNumber = badgeNumber;
            ControlPoint = controlPoint;
        }

        /// <summary>
        /// Leaves ControlPoint null, while the first constructor leaves both flags at their default
        /// of false.
        /// </summary>
        public BadgeEventArgs(string badgeData, string badgeNumber, bool invalidCardNumberCheckSum, bool invalidCardDataCheckSum)
        {
            BadgeData = badgeData;
            BadgeNumber = badgeNumber;
            InvalidCardNumberCheckSum = invalidCardNumberCheckSum;
            InvalidCardDataCheckSum = invalidCardDataCheckSum;
        }


    }
}
