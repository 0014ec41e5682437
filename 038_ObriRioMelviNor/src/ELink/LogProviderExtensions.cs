/*
 * Lets the ELink reader log a failed method through any ILogProvider: the method's class and name,
 * and the exception message when there is one.
 */
using System;
using System.Reflection;
using ObriRio.UtilityClasses;

namespace ObriRio.MelviNor.ELink {
    public static class LogProviderExtensions {
        public static void Log(this ILogProvider log, MethodBase method, Exception ex) {
            if (ex == null)
                log.FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            else
                log.FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }
    }
}
