/*
 * Shows live-service messages in the UI and appends them to a log4net file under a LiveService
 * folder below the startup path. The logger is static and shared by all instances. PrepareLogging
 * configures it once; Clear sets it to null, so a later construction configures it again. UI
 * callbacks come from SetEvents. Calls that _threading reports as needing InvokeRequired are
 * re-posted through its Invoke and return, so the bodies run only where InvokeRequired is false.
 */
using ObriRio.WpfControls.Models;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace ObriRio.LiveManager
{
    public class LiveLogHandler : UtilityClasses.ILogProvider
    {
        /// <summary>
        /// Null means file logging is off; FireLog then writes nothing.
        /// </summary>
        public static ILog Logger;
        public static Object LogLockObject = new Object();
        private UtilityClasses.IThreading _threading;
        private Action<LiveUiEvent> _addEvents;
        private Action _clearEvents;

        public LiveLogHandler(String applicationStartupPath, UtilityClasses.IThreading threading)
        {
            _threading = threading;
            PrepareLogging(applicationStartupPath);
        }

        /// <summary>
        /// Precondition: SetEvents has supplied _clearEvents; exceptions from that callback reach
        /// the caller.
        /// </summary>
        public void Clear()
        {
            if (_threading.InvokeRequired)
            {
                _threading.Invoke(new Action(Clear));
                return;
            }

            Logger = null;
            _clearEvents.Invoke();
        }

        public static void PrepareLogging(String applicationStartupPath)
        {
            try
            {
                // Already configured; the path argument is then ignored.
                if (Logger != null)
                {
                    return;
                }

                if (!applicationStartupPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    applicationStartupPath += Path.DirectorySeparatorChar;
                }

                applicationStartupPath = applicationStartupPath + "LiveService" + Path.DirectorySeparatorChar;

                if (!Directory.Exists(applicationStartupPath))
                {
                    Directory.CreateDirectory(applicationStartupPath);
                }

                Logger = LogManager.GetLogger("ObriRioLive");
                FileAppender fileAppender = new FileAppender();
                fileAppender.AppendToFile = true;
                fileAppender.Encoding = Encoding.Default;
                DateTime n = DateTime.Now;
                var versionPostFix = "4.9.2.2025";
                // Year, then two-digit month and day, then the suffix: month 3, day 7 of year Y
                // gives Y0307_ObriRioLive_…; the name is fixed at configuration, so a session
                // across midnight keeps its first file.
                String file = String.Format("\\log\\{2}{1:00}{0:00}_ObriRioLive_{3}.log", n.Day, n.Month, n.Year, versionPostFix);
                fileAppender.File = applicationStartupPath + file;
                fileAppender.Layout = new PatternLayout("%date %message%newline");
                fileAppender.ActivateOptions();
                BasicConfigurator.Configure(fileAppender);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The UI callback runs before the file write inside one catch-all, so if _addEvents is
        /// unset or throws, the item is written nowhere.
        /// </summary>
        public void AddNewLogItem(LiveUiEvent newLogItem)
        {
            try
            {
                if (_threading.InvokeRequired)
                {
                    _threading.Invoke(new Action<LiveUiEvent>(AddNewLogItem), newLogItem);
                    return;
                }

                _addEvents.Invoke(newLogItem);
                FireLog(newLogItem.ToString());
            }
            catch { }
        }

        public void FireLog(String description)
        {
            lock (LogLockObject)
            {
                if (Logger != null)
                {
                    Logger.Info(description);
                }
            }
        }

        /// <summary>
        /// Example: message "timeout" from LiveEventSentFailed in LiveEventSendingManager writes
        /// "LiveEventSendingManager::LiveEventSentFailed() : timeout".
        /// </summary>
        public void Log(MethodBase method, Exception ex)
        {
            if (ex == null)
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
                return;
            }

            FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
        }

        public void SetEvents(Action<LiveUiEvent> addEvents, Action clearEvents)
        {
            _addEvents = addEvents;
            _clearEvents = clearEvents;
        }
    }
}
