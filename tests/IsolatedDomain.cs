using System;

// Test helper: creates T in a fresh application domain on the runner's folder and test config, hands it
// to body, and unloads the domain. Under Mono, net.tcp channels leave a completed TransactionScope on
// the threads they use, and app settings read empty in the runner's domain once System.Web has run
// there; a test's own domain keeps both away from the other tests.
internal static class IsolatedDomain
{
    public static string Run<T>(Func<T, string> body) where T : MarshalByRefObject
    {
        var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
        AppDomain domain = AppDomain.CreateDomain(typeof(T).Name, null, setup);
        try
        {
            return body((T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName));
        }
        finally { AppDomain.Unload(domain); }
    }
}
