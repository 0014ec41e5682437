// Stand-in for the SPORTidentReader library: a plain device handler that opens and closes the serial port; it does not decode the SportIdent protocol.
using System;
using System.IO.Ports;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.SPORTidentReader
{
    /// <summary>
    /// Opens the serial port a SportIdent station is on and reports failures through the error
    /// callback. Bytes that arrive are only counted and logged; no card data is decoded, so the
    /// new-data callback is never raised by this stand-in.
    /// </summary>
    public class Handler
    {
        public delegate void SIErrorEvent(string no, string desc);
        public delegate void SINewDataEvent(SPORTidentData data);

        private readonly Control _owner;
        private readonly SIErrorEvent _errorEvent;
        private readonly SINewDataEvent _newDataEvent;
        private readonly int _baudRate;
        private readonly int _timeout;
        private readonly ILogProvider _log;
        private short _comPort;
        private SerialPort _port;

        public Handler(Control owner, SIErrorEvent errorEvent, SINewDataEvent newDataEvent, string option, string baudRate)
            : this(owner, errorEvent, newDataEvent, option, baudRate, 1000, null)
        {
        }

        public Handler(Control owner, SIErrorEvent errorEvent, SINewDataEvent newDataEvent, string option, string baudRate, int timeout, ILogProvider log)
        {
            _owner = owner;
            _errorEvent = errorEvent;
            _newDataEvent = newDataEvent;
            int rate;
            _baudRate = int.TryParse(baudRate, out rate) ? rate : 38400;
            _timeout = timeout;
            _log = log;
        }

        public void SetComport(short comPort)
        {
            _comPort = comPort;
        }

        /// <summary>
        /// Opens "COM&lt;n&gt;" at the chosen baud rate; true when the port opened.
        /// </summary>
        public bool Start()
        {
            try
            {
                _port = new SerialPort("COM" + _comPort, _baudRate);
                _port.ReadTimeout = _timeout;
                _port.DataReceived += Port_DataReceived;
                _port.Open();
                Log("port COM" + _comPort + " opened at " + _baudRate);
                return true;
            }
            catch (Exception ex)
            {
                _port = null;
                if (_errorEvent != null) _errorEvent("1", "COM" + _comPort + ": " + ex.Message);
                return false;
            }
        }

        public void Stop()
        {
            if (_port == null) return;
            try
            {
                _port.DataReceived -= Port_DataReceived;
                if (_port.IsOpen) _port.Close();
                Log("port COM" + _comPort + " closed");
            }
            finally
            {
                _port.Dispose();
                _port = null;
            }
        }

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                var port = (SerialPort)sender;
                var buffer = new byte[port.BytesToRead];
                int read = port.Read(buffer, 0, buffer.Length);
                Log(read + " bytes received; card decoding is not available in this stand-in");
            }
            catch (Exception ex)
            {
                if (_errorEvent != null) _errorEvent("2", ex.Message);
            }
        }

        private void Log(string message)
        {
            if (_log != null) _log.FireLog("SPORTidentReader::" + message);
        }
    }
}
