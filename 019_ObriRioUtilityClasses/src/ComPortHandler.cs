/*
 * Lists the serial ports of this machine for the reader settings: each port name (e.g. "COM3")
 * with the number at its end as the port.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace ObriRio.UtilityClasses
{
    public static class ComPortHandler
    {
        public static List<ComPort> LoadComPorts()
        {
            List<ComPort> ports = new List<ComPort>();
            foreach (string name in SerialPort.GetPortNames())
            {
                Match number = Regex.Match(name, @"\d+$");
                short port;
                if (number.Success && short.TryParse(number.Value, out port))
                {
                    ports.Add(new ComPort { Port = port, FriendlyName = name, ShortName = name });
                }
            }
            return ports;
        }
    }
}
