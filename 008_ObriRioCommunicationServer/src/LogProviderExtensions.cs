/*
 * Writes an exception caught in a method to the log provider as one line: the method's class and
 * name followed by the exception message.
 */
using System;
using System.Reflection;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer
{
    public static class LogProviderExtensions
    {
        public static void Log(this ILogProvider log, MethodBase method, Exception error)
        {
            log.FireLog(method.DeclaringType.Name + "::" + method.Name + "() threw exception " + error.Message);
        }
    }
}
