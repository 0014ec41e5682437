/*
 * Converts the port text to an integer and passes all three arguments to MessageSender.wakeUp.
 */
using RGiesecke.DllExport;
using System;
using System.Runtime.InteropServices;

namespace WakeupUdf
{
    static class UnmanagedExports
    {
        [DllExport("wakeup", CallingConvention.Cdecl)]
        private static Int32 wakeUp(String ipAddress, String port, String message)
        {
            return WakeupUdf.MessageSender.wakeUp(ipAddress, System.Convert.ToInt32(port), message);
        }
    }
}
