/*
 * Entry point: parses the command-line arguments into Settings, sets up a log file named after the
 * com port or ELink serial, and runs the reader form until it closes. Bad arguments are logged to
 * a com-port-0 log and end the process without showing the form. Any other exception is logged and
 * swallowed.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System;
using System.Windows.Forms;
using ObriRio.UtilityClasses;


namespace ObriRio.MelviNor {
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                var form = new OnlineReaderForm();
                var settings = Settings.CreateSettingsFromCommandLineArgs(args);
                if (settings == null) {
                    OnlineReaderForm.PrepareLogging(0, "");
                    OnlineReaderForm.WriteLog("Could not read settings: " + string.Join(",", args));
                    return;
                }
                form.Settings = settings;
                OnlineReaderForm.PrepareLogging(settings.ComPort, settings.ELinkSerialNumber);
                if (string.IsNullOrWhiteSpace(settings.ELinkSerialNumber)) {
                    OnlineReaderForm.WriteLog("Run Online Form at Com = " + settings.ComPort);
                } else {
                    OnlineReaderForm.WriteLog("Run Online Form for elink = " + settings.ELinkSerialNumber);
                }
                Application.Run(form);
            } catch (Exception e) {
                // The nested try keeps a logging failure from escaping Main.
                try {
                    OnlineReaderForm.WriteLog(e.Message);
                } catch {
                }
            }
        }


    }
}
