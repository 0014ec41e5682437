/*
 * Runs a ConnectionHandler on a background thread and forwards the callbacks it receives to an
 * ICommsObserver. Start polls until a callback moves threadStatus out of ENotConfirmed, and only
 * EStarted counts as success. Stop and ConnectionFinished reset the state so Start can run again.
 * Repeated identical errors are logged only once.
 */
using System;
using ObriRio.CommunicationClasses;
using ObriRio.ClientConnectionHandler;
using System.Threading;

namespace ObriRio.RaceClient
{
    public class CommunicationHandler : ICommunicationObserver
    {
        /// <summary>
        /// Static, so it is shared by every instance; StartupError and ConnectionStatus hold it
        /// while they update previousError and call the observer.
        /// </summary>
        public static Object commonLockObject = new object();
        /// <summary>
        /// Start waits on this value, which stays ENotConfirmed until the first StartupError or
        /// ConnectionStatus callback.
        /// </summary>
        private enum ThreadStatus
        {
            ENotConfirmed,
            EError,
            EStarted
        }
        private ThreadStatus threadStatus = ThreadStatus.ENotConfirmed;
        private Thread commsThread;
        private ICommsObserver commsObserver;
        public bool Running
        {
            get
            {
                return running;
            }
        }

        private bool running = false;

        /// <summary>
        /// The last error passed to Log, used to skip logging the same text twice in a row.
        /// </summary>
        string previousError = "";

        public CommunicationHandler(ICommsObserver observer)
        {
            this.commsObserver = observer;
        }

        /// <summary>
        /// Returns false at once if a thread already exists or the handler cannot be built;
        /// otherwise it waits in 1000 ms steps for up to 10000 ms.
        /// </summary>
        public bool Start(ConnectionSettings settings, int dataOfInterest, string applicationStartupPath)
        {
            if (commsThread != null)
            {
                return false;
            }
            // Start the background thread
            ConnectionHandler handler = null;

            try
            {
                handler = new ConnectionHandler(this, settings, dataOfInterest, applicationStartupPath);
                commsThread = new Thread(new ThreadStart(handler.Start));
                commsThread.IsBackground = true;
            }
            catch (System.Exception ex)
            {
                UtilityClasses.ErrorHandler.ReportError(118, ex);
                return false;
            }
            int timeCounter = 0;
            commsThread.Start();
            // For example, a callback arriving after 3.5 s is seen on the fourth wake-up, so Start
            // returns after about 4 s.
            while (threadStatus == ThreadStatus.ENotConfirmed)
            {
                Thread.Sleep(1000);
                timeCounter += 1000;
                if (timeCounter >= 10000)
                {
                    if (!commsThread.IsAlive)
                    {
                    }
                    else
                    {
                        commsThread.Abort();
                        commsThread = null;
                    }
                    break;
                }
            }
            // EError also ends the wait but returns false and keeps commsThread set, so a later
            // Start returns false until Stop clears it.
            if (threadStatus == ThreadStatus.EStarted)
            {
                running = true;
                commsObserver.RaceStarted(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception from the abort is traced, and the state is reset afterwards regardless.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (commsThread != null)
                {
                    if (commsThread.IsAlive)
                    {
                        commsThread.Abort();
                    }
                    commsThread = null;
                }
            }
            catch (System.Exception ex)
            {
                UtilityClasses.ErrorHandler.Trace( ex);
            }
            running = false;
            commsThread = null;
            threadStatus = ThreadStatus.ENotConfirmed;
            commsObserver.RaceStarted(false);
        }

        /// <summary>
        /// Sets EError, which ends Start's wait with false; exceptions from the observer are
        /// swallowed.
        /// </summary>
        public void StartupError(String error)
        {
            threadStatus = ThreadStatus.EError;
            lock (CommunicationHandler.commonLockObject)
            {
                try
                {
                    if (previousError != error)
                    {
                        commsObserver.Log(error);
                        previousError = error;
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// The first callback confirms the start. Only a lost connection logs its error, but the
        /// connection state is always forwarded.
        /// </summary>
        public void ConnectionStatus(bool connection, string error)
        {
            if (threadStatus == ThreadStatus.ENotConfirmed)
            {
                threadStatus = ThreadStatus.EStarted;
            }
            lock (CommunicationHandler.commonLockObject)
            {
                try
                {
                    if (!connection && (previousError != error))
                    {
                        commsObserver.Log("ConnectionStatus: " + error);
                        previousError = error;
                    }

                    commsObserver.Connection(connection);
                }
                catch { }
            }
        }
        public FetchData[] TypesToFetch(DataStatus[] status)
        {
            return commsObserver.TypesToFetch(status);
        }

        public bool NewServerData(ServerData data)
        {
            return commsObserver.NewServerData(data);
        }

        /// <summary>
        /// Resets the same state as Stop, but aborts nothing.
        /// </summary>
        public void ConnectionFinished()
        {
            running = false;
            commsThread = null;
            threadStatus = ThreadStatus.ENotConfirmed;
            commsObserver.RaceStarted(true);
            commsObserver.NewDatabaseReady();
        }
    }
}
