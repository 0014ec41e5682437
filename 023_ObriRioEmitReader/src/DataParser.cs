/*
 * Base for the protocol parsers. CreateParser builds a concrete parser and wires in its events and
 * settings. A reader thread pushes raw bytes in with AddBytes, and the subclass's Start loop pulls
 * them out with AddBytesAndClear, decodes card reads and reports them through SendData or
 * SendError. The lock guards only the pending byte list. FormatEmitLine gives the parsers a common
 * quoted result-line layout, with the read time rounded by the calculation provider.
 */
using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.EmitReader
{
    // To be overriden

    /// <summary>
    /// Base class for all data parsers
    /// </summary>
    public abstract class DataParser
    {
        #region ParserTypes enum
        /// <summary>
        /// List of available parser types
        /// </summary>
        public enum ParserTypes
        {
            /// <summary>
            /// EMIT protocol is a two way communincation with XOR cypher and checksum.
            /// The proces is triggered by EMIT logo
            /// </summary>
            Emit,

            /// <summary>
            /// EMITAG protocol is one way communincation through '&lt;stx&gt;&lt;etx&gt;' and '&lt;cr&gt;&lt;lf&gt;' pairs.
            /// Each card read is a new line.
            /// </summary>
            Emitag,

            /// <summary>
            /// Protocol for ObriRio Micro device.
            /// </summary>
            ObriRioMicro
        }  
        #endregion

        #region Callback definitions
        /// <summary>
        /// Private events raised only through SendData and SendError, which both invoke them
        /// without a null check, so CreateParser must receive non-null handlers.
        /// </summary>
        private event BadgeReadEventHandler _badgeRead;
        private event ReadErrorEventHandler _readError;
        #endregion

        #region Class properties
        /// <summary>
        /// Static, so this one lock is shared by every parser instance, not only the one owning
        /// _bytes.
        /// </summary>
        private static object lockObject = new object();

        protected UtilityClasses.Interfaces.IProvideCalculation CalculationProvider;
        protected int _timingAccuracy = 1000;
        /// <summary>
        /// Pending bytes written by AddBytes and drained by AddBytesAndClear; access it only while
        /// holding lockObject.
        /// </summary>
        private List<byte> _bytes;
        protected bool _readCardNumberOnly;
        #endregion

        #region Logger
        protected ILogProvider Logger;
        #endregion

        #region Constructor
        protected DataParser()
        {
            _bytes = new List<byte>();
        } 
        #endregion

        #region Parser factory
        /// <summary>
        /// Picks the concrete class from parserType, with useNewEmitParser choosing between the two
        /// Emit implementations, then injects handlers, accuracy, card-only mode, logger and
        /// calculation provider. An enum value outside the three cases throws ArgumentException.
        /// The parser is returned unstarted, and the caller must run Start, which in EmitParser and
        /// EmitagParser loops forever.
        /// </summary>
        public static DataParser CreateParser(ParserTypes parserType,
            BadgeReadEventHandler badgeReadEventHander,
            ReadErrorEventHandler badgeReadErrorEventHandler,
            int timingAccuracy,
            bool readCardNumberOnly,
            UtilityClasses.ILogProvider log,
            UtilityClasses.Interfaces.IProvideCalculation calculationProvider,
            bool useNewEmitParser)
        {
            DataParser parser = null;
                                    
            switch (parserType)
            { 
                case ParserTypes.Emit:
                    if (useNewEmitParser) parser = new EmitReader.NewEmitParser();
                    else
                        parser = new EmitParser();
                    break;

                case ParserTypes.Emitag:
                    parser = new EmitagParser();
                      break;

                case ParserTypes.ObriRioMicro:
                    parser = new ObriRioMicro.ObriRioMicroParser();
                     break;

                default:
                    throw new ArgumentException("Unknown parser type " + parserType.ToString());                    
            }

            parser._badgeRead += badgeReadEventHander;
            parser._readError += badgeReadErrorEventHandler;
            parser._timingAccuracy = timingAccuracy;
            parser._readCardNumberOnly = readCardNumberOnly;
            parser.Logger = log;
            parser.CalculationProvider = calculationProvider;

            return parser;
        }  
        #endregion

        #region AddBytes
        /// <summary>
        /// Producer side: appends one chunk received from the device. Exceptions are swallowed, so
        /// a failed append silently loses that chunk.
        /// </summary>
        public void AddBytes(byte[] buffer)
        {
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
        #endregion

        #region SendData
        protected void SendData(string content, int card, string controlPoint = null)
        {
            _badgeRead(this, new BadgeEventArgs(content, card.ToString(), controlPoint));
        }

        protected void SendDataWithError(string content, int card, bool invalidCardNumberCheckSum, bool invalidCardDataCheckSum)
        {
            _badgeRead(this, new BadgeEventArgs(content, card.ToString(),invalidCardNumberCheckSum,invalidCardDataCheckSum));
        
        }
        #endregion

        #region SendError
        protected void SendError(Exception ex)
        {
             _readError(this, new ReadErrorEventArgs() { Exception = ex });
        }

        protected void SendError(string error)
        {
            _readError(this, new ReadErrorEventArgs() { ErrorMessage = error });
        } 
        #endregion

        #region AddBytesAndClear
        /// <summary>
        /// Consumer side: appends all pending bytes to the caller's list and empties the shared
        /// list in one locked step, so no chunk is seen twice or lost between the copy and the
        /// clear. Returns true only when at least one new byte was pending.
        /// </summary>
        protected bool AddBytesAndClear(List<byte> bytes)
        {
            bool morebytes = false;

             lock (lockObject)
            {
                try
                {
                    if (_bytes.Count > 0)
                    {
                        morebytes = true;
                    }

                    bytes.AddRange(_bytes);
                    _bytes.Clear(); 
                }
                catch
                { 
                }
             }
             return morebytes;
        } 
        #endregion

        // Common parser functionality

        #region GetCardReadTime
        private string GetCardReadTime(DateTime readTime)
        {
            // Rounds first, then writes the same timestamp twice, each quoted and led by a comma.
            // Day and month are unpadded while time parts are padded, so a rounded time of
            // 9:07:03.250 prints as 09:07:03.250.
            DateTime rounded = CalculationProvider.RoundTime(readTime, _timingAccuracy);
            string result = string.Format(",\"{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}\",\"{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}\"",
                    rounded.Day,
                    rounded.Month,
                    rounded.Year,
                    rounded.Hour,
                    rounded.Minute,
                    rounded.Second,
                    rounded.Millisecond);
            return result;
        } 
        #endregion

        #region FormatEmitLine
        /// <summary>
        /// Lays out the type, two literal zeros, the card padded to six digits, the two read-time
        /// copies, the bare card, week and year padded to four digits, then the caller's punch text
        /// unchanged. For type X, card 1234, week 7 and year 3 the line starts "X","0","0","001234"
        /// and after the times continues ,1234,0007,0003.
        /// </summary>
        protected string FormatEmitLine(DateTime readTime, int card, int prdWeek, int prdYear, string punches, string type)
        {
            string cardreadtime = GetCardReadTime(readTime);

            string message = string.Format("\"{0}\",\"0\",\"0\"", type);

            message += string.Format(",\"{0:000000}\"", card); //$data

            message += cardreadtime; // $cardreadtime

             message += "," + card.ToString(); // $data

            message += string.Format(",{0:0000}", prdWeek); // day$
            message += string.Format(",{0:0000}", prdYear); //year$

             message += punches; // $disps
  
            return message;
        } 
        #endregion

        #region Log
        /// <summary>
        /// Does nothing when no logger is set and swallows exceptions from the logger, so logging
        /// never interrupts a parsing loop.
        /// </summary>
        protected void Log(string message)
        {
            try
            {
                if (Logger != null)
                {
                    Logger.FireLog(message);
                }
            }
            catch { }
        }

        protected void Log(string parser, string method, System.Exception e, List<byte> bytes)
        {
            string byteString = "";
            // Bytes are dumped as space-separated hex pairs, so 0x0A 0xFF gives "0A FF"; an empty
            // list gives an empty dump.
            if (bytes.Any())
                byteString = BitConverter.ToString(bytes.ToArray()).Replace("-", " ");
                Log(parser + "::" + method + "() Exception: " + e.Message + " Bytes: " + byteString);
        }

        protected void Log(string parser, string method, string message, byte[] bytes)
        {
            string byteString = "";
            if (bytes != null && bytes.Any())
                byteString = BitConverter.ToString(bytes).Replace("-", " "); 
            
            Log(parser + "::" + method + "() : " + message + " Bytes: " + byteString);
        }  
        #endregion

        /// <summary>
        /// Runs the parser's read loop; in EmitParser and EmitagParser it never returns, so it
        /// needs its own thread.
        /// </summary>
        public abstract void Start();

    }
}
