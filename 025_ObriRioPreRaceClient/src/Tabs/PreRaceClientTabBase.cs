/*
 * Base class for pre-race client tabs. It gives each tab a Log method that writes through the
 * ILogProvider passed to the constructor, prefixed with the tab's runtime class and the method
 * name.
 */
using ObriRio.UtilityClasses;
using System;

namespace ObriRio.PreRaceClient.Tabs
{
    public class PreRaceClientTabBase
    {
        protected PreRaceClientTabBase(ILogProvider log)
        {
            this.log = log;
        }
        private ILogProvider log;

        #region  Logging
        public virtual void Log(string method, Exception e)
        {
            Type type = this.GetType();
            if (log != null)
            {
                // A call from LiveTab produces text such as
                // "ObriRio.PreRaceClient.Tabs.LiveTab::ReloadLiveCompetition() : message".
                string message = type.ToString() + "::" + method + "() ";
                if (e != null)
                {
                    message += ": " + e.Message;
                }
                log.FireLog(message);
            }
            else
            {
                ErrorHandler.Trace(type.ToString() + " ILogProvider null");
            }
        }

        #endregion
    }
}
