using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.Ports;

namespace ObriRio.EmitReader
{
    public delegate void BadgeReadEventHandler(object sender, BadgeEventArgs e);

    /// <summary>
    /// Handles the interfacing with the emit box.
    /// </summary>
    public class EmitControl
    {
        /// <summary>
        /// This event happens when a card has been read
        /// </summary>
        public delegate void CardReadEventHandler(object sender, CardEventArgs e);

        /// <summary>
        /// Picks both the parser type and the serial port settings.
        /// </summary>
        public enum BadgeTypes { Emit, Emitag }; ///enumerator for the different badge emitreader types
        const int BAUDRATE_EMIT = 9600;
        const int BAUDRATE_EMITAG = 115200;
        const int DATABITS = 8;
        private readonly object logLock = new object();
        private SerialPort _serialport;
        private DataParser _dataParser;
        private Thread _parserThread;
        private string _previousCardNumber;

        /// <summary>
        /// BadgeNumberOnly and FullContentWithBadgeNumberOnly also make the parser read only card
        /// numbers.
        /// </summary>
        public enum ReadModes
        {
            FullContent = 1,
            BadgeNumberOnly = 2,
            FullContentWithBadgeNumberOnly = 3,
            Debug=4
        }

        public class CardEventArgs : EventArgs
        {
            /// <summary>
            /// This is the string taken straight from the emit box.
            /// </summary>
            public string BadgeData { get; private set; }
            public string CardOriginalContent { get; private set; }

            public CardEventArgs(string badgeData, string originalContent)
            {
                this.BadgeData = badgeData;
                this.CardOriginalContent = originalContent;
            }
        }


        public EmitControl()
        {
            BadgeType = BadgeTypes.Emit;
            _serialport = new SerialPort();
            _parserThread = null;
            _dataParser = null;
            _serialport.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
        }

        private void Log(string msg)
        {
            if (LogProvider != null)
            {
                LogProvider.FireLog("SerialDataReader::" + msg);
            }
        }

        /// <summary>
        /// Gets or sets the com port the device is attached to.
        /// </summary>
        public short PortNumber { get; set; }

        /// <summary>
        /// gets or sets the timing accuracy for the time record.
        /// </summary>
        public int TimingAccuracy { get; set; }

        public string CardLogFilePath { get; set; }

        public string CardLogFileBackupPath { get; set; }

        public ReadModes Mode { get; set; }

        public BadgeTypes BadgeType { get; set; }

        public CardReadEventHandler CardReadEventListener { get; set; }

        public ObriRio.UtilityClasses.ILogProvider LogProvider { get; set; }

        /// <summary>
        /// Starts the reading of the specified com port by creating a parser of the specified type then trying to open the port.
        /// </summary>
        /// <returns>True if and only if the function was successfull in creating the parser and opening the com port</returns>
        public bool Start()
        {
            bool ret = false;

            ret = StartDataParser();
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

        /// <summary>
        /// Stops the reading of the specified com port and kills the parser.
        /// </summary>
        public void Stop()
        {
            // Clearing this lets the next session accept the same card again.
            _previousCardNumber = "";
            if (_serialport.IsOpen)
            {
                _serialport.Close();
            }
            if (_parserThread != null)
            {
                // Thread.Abort is used because the parser loop never ends by itself.
                _parserThread.Abort();
                _parserThread = null;
            }
            _dataParser = null;
        }

        /// <summary>
        /// Sets the time on the emit box.
        /// </summary>
        public void SetClock()
        {
            DateTime timeNow = System.DateTime.Now;
            // The reader command is sent as text, converted to hex and then back to bytes.
            string address = string.Format("/SC{0:HH:mm:ss}\r\n", timeNow);
            string hexString = ConvertStringToHex(address);
            SendDataToPort(hexString);
        }

        /// <summary>
        /// Only For bugtesting
        /// </summary>
        public void WriteDataToLog(string[] emitFields)
        {
            string data = "";
            foreach (string emitField in emitFields)
                data = data + emitField + ",";

            WriteBadgeDataToLog(data);
        }

        private void SetOperationModeZero()
        {
            //Stop auto transfer
            string ss = ConvertStringToHex("/PP0\r\n");
            SendDataToPort(ss);
        }

        private string ConvertStringToHex(string input)
        {
            string hexOutput = "";
            char ch;
            foreach (char t in input)
            {
                ch = t;
                hexOutput += String.Format("{0:X2}", (System.UInt32)System.Convert.ToUInt32(ch));
            }

            return hexOutput;
        }


        /// <summary>
        /// Attempts to open the configured com port for the emit device.
        /// </summary>
        /// <returns>True if and only if the port is successfully opened</returns>
        private bool OpenComPort()
        {
            bool result = true;

            try
            {
                // A port that is already open is only closed here; this still returns true.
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
                    else if (BadgeType == BadgeTypes.Emitag)
                    {
                        _serialport.BaudRate = BAUDRATE_EMITAG;
                        _serialport.DataBits = DATABITS;
                        _serialport.StopBits = StopBits.One;
                        _serialport.Parity = Parity.None;
                    }

                    _serialport.PortName = "COM"+PortNumber;
                    _serialport.Open();

                    // Emitag readers get auto transfer stopped and then the clock set, with a
                    // pause between the two commands.
                    if (BadgeType == BadgeTypes.Emitag)
                    {
                        SetOperationModeZero();
                        System.Threading.Thread.Sleep(100);
                        SetClock();
                    }
                }
            }
            catch (Exception e)
            {
                result = false;
                Log("OpenComPort " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// This is fired when the port recieves data. It will read data in a loop until all the data has been read and then pass
        /// this to the parser.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The event can still fire during Close; reads are skipped then.
            if (!_serialport.IsOpen)
            {
                return;
            }

            int bytes = _serialport.BytesToRead;
            byte[] buffer = new byte[bytes];
            _serialport.Read(buffer, 0, bytes);
            if (_dataParser != null)
            {
                _dataParser.AddBytes(buffer);
            }
        }

        private void BadgeRead(object sender, BadgeEventArgs e)
        {
            // Repeat reads of the same card are dropped for Emit but always passed through for
            // Emitag.
            if (_previousCardNumber != e.BadgeNumber || (this.BadgeType == BadgeTypes.Emitag))
            {
                switch (Mode)
                {
                    case ReadModes.BadgeNumberOnly:
                        // The listener is invoked without a null check, so it must be set before
                        // cards arrive.
                        CardReadEventListener(this, new CardEventArgs(e.BadgeNumber, ""));
                        break;

                    case ReadModes.FullContent:
                    case ReadModes.FullContentWithBadgeNumberOnly:
                        CardReadEventListener(this, new CardEventArgs(e.BadgeData,e.BadgeData));
                        break;

                    case ReadModes.Debug:    
                            string card = UtilityClasses.Utilities.ReadTestCard("cardreadtimes.log", "usedcardreadtimes.log", CardLogFilePath);
                            if (card != "")
                                CardReadEventListener(this, new CardEventArgs(card, card));
                        break;
                }

                // Logged in every mode, even in Debug, where the listener gets test data instead.
                WriteBadgeDataToLog(e.BadgeData);

                // implemented to only allow one false control punch from
                // emit per ringing of finish
                _previousCardNumber = e.BadgeNumber;
            }
        }

        private void WriteBadgeDataToLog(string data)
        {
            try
            {
                // The lock serialises appends and backup copies between callers.
                lock (logLock)
                {
                    if (!string.IsNullOrWhiteSpace(CardLogFilePath))
                    {
                        using (StreamWriter sw = new StreamWriter(CardLogFilePath, true, Encoding.Default))
                        {
                            sw.WriteLine(data);
                        }

                        // The backup is a full copy of the log after every line.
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
                if (!string.IsNullOrWhiteSpace(CardLogFileBackupPath))
                {
                    File.Copy(CardLogFilePath, CardLogFileBackupPath, true);
                }
            }
            catch
            {
                // Nothing to log if this happens. Actually better 
                // it doesn't happen, which will only be the case
                // during debugging...
            }
        }

        /// <summary>
        /// Tries to create the emit parser based on the user settings.
        /// </summary>
        /// <returns>True if and only if the parser is successfully created</returns>
        private bool StartDataParser()
        {
            bool result = true;
            try
            {
                DataParser.ParserTypes parserType = DataParser.ParserTypes.Emit;
                if (this.BadgeType == BadgeTypes.Emitag)
                {
                    parserType = DataParser.ParserTypes.Emitag;
                }

                // Use hands-free card readout when no student name is required
                bool readCardNumberOnly = (Mode == ReadModes.FullContentWithBadgeNumberOnly || Mode == ReadModes.BadgeNumberOnly);
                // Parser created without the port, so it only receives bytes after OpenComPort
                // succeeds.
                _dataParser = DataParser.CreateParser(parserType, new BadgeReadEventHandler(this.BadgeRead), this.TimingAccuracy, readCardNumberOnly, LogProvider);
                _parserThread = new Thread(_dataParser.Start);
                _parserThread.IsBackground = true;
                _parserThread.Start();
            }
            catch (Exception e)
            {
                result = false;
                _dataParser = null;
                _parserThread = null;
                Log("StartDataParser: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Sends the specified data to the emit box
        /// </summary>
        /// <param name="dataToSend">the hex data to send</param>
        private void SendDataToPort(string dataToSend)
        {
            try
            {
                byte[] bytesToSend = HexStringToByteArray(dataToSend);

                for (int i = 0; i < bytesToSend.Length; i++)
                {
                    // One byte at a time with a 5 ms gap between bytes.
                    _serialport.Write(bytesToSend, i, 1);
                    Thread.Sleep(5);
                }
            }
            catch (Exception e)
            {
                Log("SendDataToPort: " + e.Message);
            }
        }

        /// <summary>
        /// Converts the hex string into a byte array.
        /// </summary>
        /// <param name="s">The hex string ie "44 45 46" converts to {0x44, 0x45, 0x46}</param>
        /// <returns>The byte array in the order of the given string</returns>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            // An odd trailing digit makes Substring throw, and that is logged by the caller.
            int length = s.Length / 2;
            byte[] buffer = new byte[length];
            for (int i = 0; i < s.Length; i += 2)
            {
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return buffer;
        }
    }
}
