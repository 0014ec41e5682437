/*
 * Builds a newline-separated list of "address : adapter description" lines for the IP-enabled
 * network adapters returned by a WMI query.
 */
using System;
using System.Text;
using System.Management;

namespace ObriRio.UtilityClasses
{
    public static class IpHandler
    {
        public static string GetMachineIpAddresses()
        {
            StringBuilder sb = new StringBuilder();

            // Any exception, including a failed WMI query, is swallowed, and the text built so far
            // is returned, which may be empty.
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");
                ManagementObjectCollection queryCollection = query.Get();

                foreach (var o in queryCollection)
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    
                    var m = (ManagementBaseObject)o;

                    string ip = ((string[])m["IPAddress"])[0];

                    if (ip.Contains("0.0.0.0") || ip.Contains("127.0.0.1"))
                    {
                        continue;
                    }

                    string name = (string)m["Description"];
                    sb.Append(ip + " : " + name);
                }                
            }
            catch (Exception)
            { }

            return sb.ToString();
        }
    }
}
