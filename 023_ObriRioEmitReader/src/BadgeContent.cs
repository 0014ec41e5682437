/*
 * Holds a card number taken either from a plain numeric string or from a comma-separated result
 * line. Failure is reported through a boolean return and an optional logger rather than by
 * throwing. PunchTimes starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.EmitReader
{
    public class BadgeContent
    {
        private const int FIELD_MESSAGE_TYPE = 0;
        private const int FIELD_CARD_NO = 3;
        private const int FIELD_CARD_READ_TIME = 5;
        private const int FIELD_FIRST_RESULT = 9;
        private ObriRio.UtilityClasses.ILogProvider _log;

        public int CardNumber { get; private set; }

        public List<Tuple<string, string>> PunchTimes { get; private set; }

        public BadgeContent(ObriRio.UtilityClasses.ILogProvider log)
        {
            _log = log;
            PunchTimes= new List<Tuple<string, string>>();
        }

        public bool CreateWithCardNumber(string cardNumber)
        {
            try
            {
                CardNumber = Convert.ToInt32(cardNumber);
                return true; 
            }
            catch
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod()?.ToString() + " " + cardNumber);
                return false;
            }
        }

        /// <summary>
        /// Strips every double quote, splits on commas and reads field index 3, so a line beginning
        /// "X","0","0","001234" becomes X,0,0,001234 and gives card 1234. A line with fewer than
        /// four fields, or a non-numeric field there, is caught and logged, and the method returns
        /// false.
        /// </summary>
        public bool CreateWithBadgeContent(string badgeData)
        {
            try
            {
                string str = badgeData.Replace("\"", "");
                string[] arr = str.Split(',');

                CardNumber = Convert.ToInt32(arr[FIELD_CARD_NO]);

                return true;
            }
            catch
            { 
                Log(badgeData);
                return false;
            
            }
                
        }

        private void Log(string message)
        {
            if (_log != null)
                _log.FireLog("BadgeContent error : " + message);
        }

    }
}
