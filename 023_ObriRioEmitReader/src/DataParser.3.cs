using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.EmitReader
{
    /// <summary>
    /// A class to handle the byte reading and analysing for an attached emit box.
    /// All that the user needs to do to use this class is inform it of the arrival of each new byte.
    /// It will do the rest.
    /// </summary>
    public abstract class DataParser
    {
        /// <summary>
        /// This event is raised when a badge has been read. 
        /// </summary>
        private event BadgeReadEventHandler _badgeRead;
        /// <summary>
        /// Static, so every parser instance shares this one lock around its own byte buffer.
        /// </summary>
        private static object lockObject = new Object();
        private List<byte> _bytes;
        protected int _timingAccuracy = 1000;
        protected bool _readCardNumberOnly;
        private ObriRio.UtilityClasses.ILogProvider _log;

        public abstract void Start();

        public enum ParserTypes
        {
            Emit,
            Emitag
        }

        /// <summary>
        /// Creates the parser for the given reader type and wires the handler, timing accuracy,
        /// card-number-only flag and log before the parser thread starts.
        /// </summary>
        public static DataParser CreateParser(DataParser.ParserTypes parserType,
            BadgeReadEventHandler badgeReadEventHander, int timingAccuracy, bool readCardNumberOnly, ObriRio.UtilityClasses.ILogProvider log)
        {
            DataParser parser = null;

            switch (parserType)
            {
                case ParserTypes.Emit:
                    parser = new EmitParser();
                    break;
                case ParserTypes.Emitag:
                    parser = new EmitagParser();
                    break;
            }

            // parser stays null for a value outside the two enum members, so this line throws
            // NullReferenceException for such input.
            parser._badgeRead += badgeReadEventHander;
			parser._timingAccuracy = timingAccuracy;
            parser._readCardNumberOnly = readCardNumberOnly;
            parser._log = log;

            return parser;
        }

        protected DataParser()
        {
            _bytes = new List<byte>();
        }

        /// <summary>
        /// This is used to inform the fluent parser of a new byte. It will put it in a queue.
        /// </summary>
        /// <param name="buffer">the new byte to process</param>
        public void AddBytes(byte[] buffer)
        {
            // Called from the serial port event thread while Start drains the buffer on the parser
            // thread; both sides take the same lock.
            lock (lockObject)
            {
                try
                {
                    _bytes.AddRange(buffer);
                }
                catch
                {
                }
            }
        }

        protected void SendData(string content, int card)
        {
            // Throws if no handler was attached, since the event is invoked without a null check.
            _badgeRead(this, new BadgeEventArgs(content, card.ToString()));
        }

        /// <summary>
        /// Moves the _bytes to the given list.
        /// </summary>
        /// <returns>True if there were bytes in the original list</returns>
        protected bool AddBytesAndClear(List<byte> bytes)
        {
            bool result = false;
            lock (lockObject)
            {
                try
                {
                    // The result only says whether new bytes arrived; the caller's list may still
                    // hold leftover bytes either way.
                    if (_bytes.Count > 0)
                    {
                        result = true;
                    }
                    // Append, then clear, under one lock so no byte that arrives between the two
                    // steps is lost.
                    bytes.AddRange(_bytes);
                    _bytes.Clear();
                }
                catch
                {
                }
            }
            return result;
        }

        private string GetCardReadTime(DateTime readTime)
        {
            // The read time is rounded to the timing accuracy before formatting, so the date and
            // time of day come from the rounded value.
            DateTime time = ObriRio.CalculationManager.CalculationsHandler.Round(readTime, _timingAccuracy);

            // The same day.month.year hh:mm:ss.fff stamp is written twice as two quoted fields,
            // for example ,"5.6.2023 09:04:07.120","5.6.2023 09:04:07.120".
            string timestring = string.Format(",\"{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}\",\"{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}\""
                , time.Day, time.Month, time.Year, time.Hour, time.Minute, time.Second, time.Millisecond);

            return timestring;
        }

        /// <summary>
        /// Layout: "type","0","0","card as six digits",stamp,stamp,card,week,year, then the punch
        /// pairs; for example card 1234 gives "000001234" zero-padded to "001234".
        /// </summary>
        protected string FormatEmitLine(DateTime readTime, int card, int prdWeek, int prdYear, string punches, string type)
        {
            string timestring = GetCardReadTime(readTime);

            string notused = string.Format("\"{0}\",\"0\",\"0\"", type);
            notused += string.Format(",\"{0:000000}\"", card);

            notused += timestring;

            string fill = "," + card;
            notused += fill;

            // Week and year are each padded to four digits, so week 23 becomes 0023.
            notused += string.Format(",{0:0000}", prdWeek);
            notused += string.Format(",{0:0000}", prdYear);

            notused += punches;

            return notused;
        }

        protected void Log(string message)
        {
            try
            {
                // Logging is optional, and any failure in the provider is swallowed so parsing
                // goes on.
                if (_log != null)
                {
                    _log.FireLog(message);
                }
            }
            catch
            {
                //try not to blow chunks
            }
        }

        protected void Log(string parser, string method, Exception e, List<byte> bytes)
        {
            string byteString = "";

            if (bytes.Any())
            {
                // Bytes are written as space-separated hex, for example 5C 5B 5A.
                byteString = BitConverter.ToString(bytes.ToArray()).Replace("-", " ");
            }

            Log(parser + "::" + method + "() Exception: " + e.Message + " Bytes: " + byteString);
        }

        protected void Log(string parser, string method, string message, byte[] bytes)
        {
            string byteString = "";

            if (bytes != null && bytes.Any())
            {
                byteString = BitConverter.ToString(bytes).Replace("-", " ");
            }

            Log(parser + "::" + method + "() : " + message + " Bytes: " + byteString);
        }
    }
}
