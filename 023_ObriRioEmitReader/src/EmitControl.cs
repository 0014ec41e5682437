/*
 * Drives a card reader on a serial port and turns parser results into events for the host. Start
 * builds a DataParser for the chosen badge type and mode and runs its loop on a background thread.
 * It then opens the port with settings for that badge type, and the port's DataReceived handler
 * feeds incoming bytes to the parser. The parser calls back BadgeRead or BadgeReadError. BadgeRead
 * drops repeated reads, appends the line to the card log (copied to a backup path) and raises
 * CardReadEventListener with data shaped by Mode. Stop closes the port and aborts the parser
 * thread.
 */
using ObriRio.UtilityClasses;
using System;
using System.IO.Ports;
using System.Threading;

namespace ObriRio.EmitReader
{
    public class EmitControl
    {
        /// <summary>
        /// Carries either a badge read or, through the one-argument constructor, only a reply line.
        /// In the reply case the badge properties are left null and the flags false.
        /// </summary>
        public class CardEventArgs : EventArgs
        {
            public string BadgeData { get; private set; }
            public string CardOriginalContent { get; private set; }
            public string Controlpoint { get; private set; }
            public string ReplyMessage { get; private set; }

            public bool InvalidCardNumberCheckSum { get; private set; }

            public bool InvalidCardDataCheckSum { get; private set; }

            public CardEventArgs(string badgeData, string originalContent, string controlPoint = null)
            {
                this.BadgeData = badgeData;
                this.CardOriginalContent = originalContent;
                this.Controlpoint = controlPoint;
            }

            public CardEventArgs(string badgeData, string originalContent, string controlPoint, bool invalidCardNumberCheckSum, bool invalidCardDataCheckSum)
            {
                this.BadgeData = badgeData;
                this.CardOriginalContent = originalContent;
                this.Controlpoint = controlPoint;
                this.InvalidCardNumberCheckSum = invalidCardNumberCheckSum;
                this.InvalidCardDataCheckSum = invalidCardDataCheckSum;
            }

            public CardEventArgs(string replyMessage)
            {
                ReplyMessage = replyMessage;
            }
        }

        public enum BadgeTypes
        {
            Emit,
            Emitag,
            EmitagOnline,
            ObriRioMicro
        }

        public delegate void CardReadErrorEventHandler(object sender, ReadErrorEventArgs e);

        public delegate void CardReadEventHandler(object sender, CardEventArgs e);

        /// <summary>
        /// BadgeNumberOnly and FullContentWithBadgeNumberOnly make the parser decode only the card
        /// number. Debug replaces real reads with test cards taken from files.
        /// </summary>
        public enum ReadModes
        {
            FullContent = 1,
            BadgeNumberOnly = 2,
            FullContentWithBadgeNumberOnly = 3,
            Debug = 4,
        }

        private readonly SerialPort _serialport;
        private DataParser _dataParser;
        private Thread _parserThread;
        /// <summary>
        /// Badge number and control point of the last accepted read, which BadgeRead uses to drop
        /// repeats. Stop resets the number to empty.
        /// </summary>
        private string _previousCardNumber;
        private string _previousControlPoint;
        /// <summary>
        /// Set only by SendCurrentTimeToObriRioMicro. While it is true, incoming data is read as
        /// text lines and raised as replies instead of reaching the parser.
        /// </summary>
        private bool _obririoMicroReply;
        private const int BAUDRATE_EMIT = 9600;
        private const int BAUDRATE_EMITAG = 115200;
        private const int BAUDRATE_EMICRO = 38400;
        private const int DATABITS = 8;
        /// <summary>
        /// Serializes card-log writes, which can come both from the parser thread and from callers
        /// of WriteDataToLog.
        /// </summary>
        private object logLock = new object();

        public EmitControl()
        {
            BadgeType = BadgeTypes.Emit;
            _serialport = new SerialPort();
            _parserThread = null;
            _dataParser = null;
            _serialport.DataReceived +=
                new SerialDataReceivedEventHandler(port_DataReceived);
        }

        private void Log(string msg)
        {
            // Messages are dropped when no LogProvider is set.
            if (LogProvider != null)
            {
                LogProvider.FireLog("SerialDataReader::" + msg);
            }
        }

        /// <summary>
        /// Builds the port name, so 3 gives COM3.
        /// </summary>
        public short PortNumber { get; set; }

        public int TimingAccuracy { get; set; }

        public string CardLogFilePath { get; set; }

        public string CardLogFileBackupPath { get; set; }

        public ReadModes Mode { get; set; }

        public BadgeTypes BadgeType { get; set; }

        public bool UseNewEmitParser { get; set; }

        public CardReadEventHandler CardReadEventListener { get; set; }

        public CardReadErrorEventHandler CardReadErrorEventListener { get; set; }

        public ILogProvider LogProvider { get; set; }

        public bool SendCurrentTimeToObriRioMicro()
        {
            _obririoMicroReply = true;
            // Reply mode is switched on before the port opens, so any answer is read by line.
            // OpenComPort closes an already open port without reopening it.
            var ret = OpenComPort();
            if (ret == false) return false;

            try
            {
                var dt = DateTime.Now;
                // The command is T followed by the local time as a four-digit year and two-digit
                // month, day, hour, minute and second. WriteLine adds the port's newline.
                string timeStr = string.Format("T{0}{1:00}{2:00}{3:00}{4:00}{5:00}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
                _serialport.WriteLine(timeStr);
            }
            catch (Exception ex)
            {
                Log("EmitControl::SendCurrentTimeToObriRioMicro() : " + ex.Message);
                ret = false;
                Stop();
            }

            return ret;
        }

        public bool Start(ObriRio.UtilityClasses.Interfaces.IProvideCalculation calculationProvider)
        {
            bool ret = false;

            // The parser is created first so that port_DataReceived has somewhere to put bytes
            // once the port opens. Any failure undoes both steps through Stop.
            ret = StartDataParser(calculationProvider);
            if (ret)
            {
                ret = OpenComPort();
            }

            if (!ret)
            {
                Stop();
            }

            return ret;
        }

        public void Stop()
        {
            _previousCardNumber = "";

            if (_serialport.IsOpen)
            {
                _serialport.Close();
            }

            if (_parserThread != null)
            {
                // The parser loops shown here never end by themselves, so Abort is what stops
                // them.
                _parserThread.Abort();
                _parserThread = null;
            }

            _dataParser = null;
        }

        public void SetClock()
        {
            DateTime currentTime = DateTime.Now;

            // The clock command is /SC, then local HH:mm:ss, then CRLF. It goes through hex and
            // back to bytes so that SendDataToPort can write it one byte at a time.
            string timeToSend = string.Format("/SC{0:HH:mm:ss}\r\n", currentTime);
            var timeHexConversion = ConvertStringToHex(timeToSend);
            SendDataToPort(timeHexConversion);
        }

        public void WriteDataToLog(string[] emitFields)
        {
            // Each field gets a trailing comma, so a and b give a,b, before the line goes to the
            // card log.
            string fieldsToLog = "";
            foreach (var emitField in emitFields)
            {
                fieldsToLog += emitField + ",";
            }

            WriteBadgeDataToLog(fieldsToLog);
        }

        private void SetOperationModeZero()
        {
            string operationModeToSend = "/PP0\r\n";
            var operationModeHexConversion = ConvertStringToHex(operationModeToSend);
            SendDataToPort(operationModeHexConversion);
        }

        private void SetEcuStickCodeTo250()
        {
            string stickCodeToSend = "/CD250\r\n";
            var stickCodeToSendHexConversion = ConvertStringToHex(stickCodeToSend);
            SendDataToPort(stickCodeToSendHexConversion);
        }

        private string ConvertStringToHex(string input)
        {
            string output = "";
            foreach (char asciiToConvert in input)
            {
                // Each character becomes two uppercase hex digits, so /P becomes 2F50.
                output += String.Format("{0:X2}", Convert.ToUInt32(asciiToConvert));
            }

            return output;
        }

        #region Port interface functions

        /// <summary>
        /// If the port is open, this only closes it and returns true. Otherwise it applies settings
        /// by badge type: Emit uses 9600 baud with two stop bits, both Emitag kinds 115200 and
        /// ObriRioMicro 38400 with one stop bit. All use 8 data bits and no parity. It then opens
        /// COM plus PortNumber, and on an error it logs and returns false.
        /// </summary>
        private bool OpenComPort()
        {
            bool ret = true;

            try
            {
                if (_serialport.IsOpen)
                {
                    _serialport.Close();
                }
                else
                {
                    if (BadgeType == BadgeTypes.Emit)
                    {
                        _serialport.BaudRate = BAUDRATE_EMIT;
                        _serialport.DataBits = DATABITS;
                        _serialport.StopBits = StopBits.Two;
                        _serialport.Parity = Parity.None;
                    }
                    else if (BadgeType == BadgeTypes.Emitag || BadgeType == BadgeTypes.EmitagOnline)
                    {
                        _serialport.BaudRate = BAUDRATE_EMITAG;
                        _serialport.DataBits = DATABITS;
                        _serialport.StopBits = StopBits.One;
                        _serialport.Parity = Parity.None;
                    }
                    else if (BadgeType == BadgeTypes.ObriRioMicro)
                    {
                        _serialport.BaudRate = BAUDRATE_EMICRO;
                        _serialport.DataBits = DATABITS;
                        _serialport.StopBits = StopBits.One;
                        _serialport.Parity = Parity.None;
                    }

                    _serialport.PortName = "COM" + PortNumber.ToString();
                    _serialport.Open();

                    if (BadgeType == BadgeTypes.Emitag || BadgeType == BadgeTypes.EmitagOnline)
                    {
                        // Emitag readers are then set to operation mode 0 and given the clock.
                        // Plain Emitag also gets stick code 250.
                        SetOperationModeZero();

                        // Pause to give the hardware a chance to be ready for the next part
                        Thread.Sleep(100);

                        SetClock();

                        if (BadgeType == BadgeTypes.Emitag)
                        {
                            SetEcuStickCodeTo250();
                        }
                    }

                }
            }
            catch (Exception e)
            {
                ret = false;
                Log("OpenComPort " + e.Message);
            }

            return ret;
        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the port's event thread, and data arriving after Close is ignored.
            if (!_serialport.IsOpen) return;

            if (_obririoMicroReply)
            {
                // !!!! Note : ReadLine() waits for end of line ("\n") or TimeOut, so keep it for specified return messages only !!!!
                var msg = _serialport.ReadLine();
                // CardReadEventListener must be set, since it is invoked here without a null
                // check. The line becomes ReplyMessage.
                CardReadEventListener.Invoke(this, new CardEventArgs(msg));
            }
            else
            {
                var bytes = _serialport.BytesToRead;
                var buffer = new byte[bytes];

                // Reads everything buffered and hands it to the parser. Bytes that arrive while
                // there is no parser are discarded.
                _serialport.Read(buffer, 0, bytes);

                if (_dataParser != null)
                {
                    _dataParser.AddBytes(buffer);
                }
            }
        }
        #endregion

        #region Data event hooks

        private void BadgeReadError(object sender, ReadErrorEventArgs e)
        {
            // Errors are dropped when no listener is attached.
            if (CardReadErrorEventListener == null) return;

            CardReadErrorEventListener.Invoke(this, e);
        }

        private void BadgeRead(object sender, BadgeEventArgs e)
        {
            // An Emit read is dropped when its number repeats the last accepted one. A
            // ObriRioMicro read is dropped only when both number and control point repeat. Emitag
            // kinds are not filtered here, and dropped reads are not logged.
            if (BadgeType == BadgeTypes.Emit && _previousCardNumber == e.BadgeNumber) return;
            if (BadgeType == BadgeTypes.ObriRioMicro && _previousCardNumber == e.BadgeNumber && e.ControlPoint == _previousControlPoint) return;

            // The card log gets the parser's BadgeData in every Mode.
            WriteBadgeDataToLog(e.BadgeData);

            switch (Mode)
            {
                case ReadModes.BadgeNumberOnly:
                    CardReadEventListener.Invoke(this, new CardEventArgs(e.BadgeNumber, "", e.ControlPoint, e.InvalidCardNumberCheckSum, e.InvalidCardDataCheckSum));
                    break;
                case ReadModes.FullContent:
                case ReadModes.FullContentWithBadgeNumberOnly:
                    CardReadEventListener.Invoke(this, new CardEventArgs(e.BadgeData, e.BadgeData, e.ControlPoint, e.InvalidCardNumberCheckSum, e.InvalidCardDataCheckSum));
                    break;
                case ReadModes.Debug:
                    // Debug mode ignores the real read and instead raises a test card from the log
                    // files, if one is returned.
                    var testCard = Utilities.ReadTestCard("cardreadtimes.log", "usedcardreadtimes.log", CardLogFilePath);
                    if (testCard != "")
                    {
                        CardReadEventListener.Invoke(this, new CardEventArgs(testCard, testCard));
                    }
                    break;
            }


            // Stored after dispatch, in Debug mode too, so the next read is compared with this
            // one.
            _previousCardNumber = e.BadgeNumber;
            _previousControlPoint = e.ControlPoint;
        }

        #endregion

        #region Misc Private Methods

        private void WriteBadgeDataToLog(string data)
        {
            try
            {
                lock (logLock)
                {
                    // With no log path, nothing is written and no backup is made.
                    if (!String.IsNullOrWhiteSpace(CardLogFilePath))
                    {
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(CardLogFilePath, true, System.Text.Encoding.Default))
                        {
                            file.WriteLine(data);
                        }
                        // The whole log is copied over the backup after every written line.
                        BackupCardLog();
                    }
                }
            }
            catch (Exception e)
            {
                Log("WriteBadgeDataToLog " + e.Message);
            }
        }

        private void BackupCardLog()
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(CardLogFileBackupPath))
                {
                    // Backup failures are ignored so they don't turn a successful log write into
                    // an error.
                    System.IO.File.Copy(CardLogFilePath, CardLogFileBackupPath, true);
                }
            }
            catch
            {
            }
        }

        private bool StartDataParser(ObriRio.UtilityClasses.Interfaces.IProvideCalculation calculationProvider)
        {
            bool ret = true;

            try
            {
                var parserType = DataParser.ParserTypes.Emit;
                // Both Emitag kinds share the Emitag parser, and Emit keeps the default.
                if (BadgeType == BadgeTypes.Emitag || BadgeType == BadgeTypes.EmitagOnline)
                {
                    parserType = DataParser.ParserTypes.Emitag;
                }
                else if (BadgeType == BadgeTypes.ObriRioMicro)
                {
                    parserType = DataParser.ParserTypes.ObriRioMicro;
                }

                var readCardNumberOnly = Mode == ReadModes.FullContentWithBadgeNumberOnly || Mode == ReadModes.BadgeNumberOnly;

                // BadgeRead and BadgeReadError are the callbacks through which the parser reports
                // results.
                _dataParser = DataParser.CreateParser(parserType, BadgeRead, BadgeReadError, TimingAccuracy, readCardNumberOnly, LogProvider, calculationProvider, UseNewEmitParser);

                // A background thread doesn't keep the process alive on exit.
                _parserThread = new Thread(_dataParser.Start)
                {
                    IsBackground = true
                };
                _parserThread.Start();
            }
            catch (Exception e)
            {
                ret = false;
                _dataParser = null;
                _parserThread = null;
                Log("StartDataParser: " + e.Message);
            }

            return ret;
        }

        private void SendDataToPort(string dataToSend)
        {
            try
            {
                var dataToSendHexBytes = HexStringToByteArray(dataToSend);

                // Bytes are written one at a time with 5 ms between them. Write errors are logged,
                // not thrown.
                for (int i = 0; i < dataToSendHexBytes.Length; i++)
                {
                    var b = new byte[1];
                    b[0] = dataToSendHexBytes[i];
                    _serialport.Write(b, 0, 1);
                    Thread.Sleep(5);
                }
            }
            catch (Exception e)
            {
                Log("SendDataToPort: " + e.Message);
            }
        }

        private byte[] HexStringToByteArray(string s)
        {
            // Spaces are removed and each pair of hex digits becomes a byte, so 2F53 gives 0x2F,
            // 0x53. An odd length makes the last Substring throw, which SendDataToPort catches.
            s = s.Replace(" ", "");

            var data = new byte[s.Length / 2];

            for (int index = 0; index < s.Length; index += 2)
                data[index / 2] = Convert.ToByte(s.Substring(index, 2), 16);

            return data;
        }

        #endregion
    }
}
