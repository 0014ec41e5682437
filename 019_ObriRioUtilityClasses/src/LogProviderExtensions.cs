/*
 * Lets any part log a failed method through any ILogProvider: the method's class and name,
 * and the exception message when there is one.
 */
using System;
using System.Reflection;

namespace ObriRio.UtilityClasses {
    public static class LogProviderExtensions {
        public static void Log(this ILogProvider log, MethodBase method, Exception ex) {
            if (ex == null)
                log.FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            else
                log.FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }
    }
}
