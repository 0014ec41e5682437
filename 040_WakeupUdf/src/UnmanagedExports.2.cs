/*
 * Exposes MessageSender.wakeUp to native callers as the cdecl export "wakeup", taking the port as
 * text.
 */
using System;
using System.Runtime.InteropServices;
using RGiesecke.DllExport;

namespace WakeupUdf
{
  internal static class UnmanagedExports
  {
    [DllExport("wakeup", CallingConvention.Cdecl)]
    private static int wakeUp(string ipAddress, string port, string message)
    {
      return MessageSender.wakeUp(ipAddress, Convert.ToInt32(port), message);
    }
  }
}
