/*
 * Queues live events and sends them to the live service one at a time, retrying on failure.
 * AddNewEvent stores an event. If nothing is in flight, SendNextEvent takes the next event, writes
 * a log entry, pushes the whole log as HTML to the outer observer, and hands the event to
 * LiveHandler. LiveHandler reports back on this instance through LiveEventSent or
 * LiveServiceCommunicationError. Success clears the in-flight event and moves on to the next one;
 * a failure arms a five-second timer that resends the same event. A critical-error event stops all
 * further sending, and one static lock shared by every instance guards the queue, the in-flight
 * event and the timer.
 */
using System;
using System.Threading;
using System.Timers;
using ObriRioLive.Web.LiveManagerClasses;

using ObriRio.DataAccessLayer;

namespace ObriRio.LiveManager
{
    /// <summary>
    /// Sending of live events
    /// </summary>
    public sealed class LiveEventSendingManager : ILiveObserver, IDisposable
    {
        //PUBLIC MEMBERS

        /// <summary>Default send retry timer</summary>
        public const int RESEND_TIMER = 5000; //five seconds

        //PRIVATE & PROTECTED MEMBERS
        private static Object lockObject = new Object();

        /// <summary>
        /// Collects the send log entries; its HTML rendering is what the outer observer receives
        /// after each change.
        /// </summary>
        private LiveEventSendLogHandler logHandler;
        /// <summary>
        /// The event handed to LiveHandler and not yet confirmed. Null means nothing is in flight,
        /// which is what lets AddNewEvent start a new send. A failed send leaves it set so the
        /// timer can resend it.
        /// </summary>
        private LiveEvent eventInSending;
        private EventCollectionHandler events;
        private LiveHandler liveHandler;
        /// <summary>
        /// The outer observer that receives the log as HTML; it is not the observer LiveHandler
        /// reports to.
        /// </summary>
        private ILiveObserver observer;
        private string licenseHash = "";
        private int liveId;
        /// <summary>
        /// Created on the first failed send, then reused; set back to null by Dispose.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Set only by a critical-error event and never cleared in this class, so from then on the
        /// instance queues and sends nothing.
        /// </summary>
        private bool stoppedDueToCriticalError;

        //construct
        public LiveEventSendingManager(ILiveObserver observer, string licenseHash, int liveId, string applicationStartupPath)
        {
            events = new EventCollectionHandler();
            logHandler = new LiveEventSendLogHandler(applicationStartupPath);
            this.observer = observer;
            // Passing this instance, not the outer observer, is what routes send results into
            // LiveEventSent and LiveServiceCommunicationError.
            liveHandler = new LiveHandler(this);
            this.licenseHash = licenseHash;
            this.liveId = liveId;
        }

        //interface to ObriRio_LiveManager
        public void Dispose()
        {

            // The lock is static, so Dispose waits for any send step in progress on any instance.
            Monitor.Enter(lockObject);

            try
            {
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Dispose();
                }

                // Nulled so that a later StartReSendTimer builds a new timer instead of reusing
                // the disposed one.
                timer = null;

                this.eventInSending = null;
                // Queued events and the in-flight event are dropped, not sent.
                this.events.Clear();

                // Stops the background send started by LiveHandler, if one is still running.
                liveHandler.CancelCurrentTask();

                logHandler.Dispose();

                observer.LiveSendingStatusChanged(logHandler.GetSendingLogAsHtml());
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        public void AddNewEvent(LiveEvent newEvent)
        {
            bool sendingAlready = false;

            Monitor.Enter(lockObject);

            try
            {
                // After a critical error, new events are discarded without being queued.
                if (this.stoppedDueToCriticalError)
                {
                    return;
                }

                //save new event to list
                events.AddNewEvent(newEvent);

                //if there is no currently on sending process some event, start the process
                if (this.eventInSending != null)
                {
                    // The decision is taken under the lock, but the send itself starts after the
                    // lock is released; SendNextEvent then takes the lock again.
                    sendingAlready = true;
                }

            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockObject);
            }

            if (!sendingAlready)
            {
                SendNextEvent(false);
            }
        }

        /// <summary>
        /// Every log item gets the same four fixed text arguments; only the event text, status and
        /// error text vary.
        /// </summary>
        private LiveEventSendLogItem GetLogItem(string eventInSending, LiveEventSendLogItem.ItemStatus itemStatus, string errorText)
        {
            return new LiveEventSendLogItem(eventInSending, itemStatus, errorText, "Lähetetään", "Uudelleen lähetetään", "Lähetetty", "Lähetys epäonnistui");
        }

        /// <summary>
        /// Called with false to take a fresh event from the queue, and with true from the retry
        /// timer to resend the event still held in eventInSending.
        /// </summary>
        private void SendNextEvent(bool resendCurrent)
        {
            Monitor.Enter(lockObject);

            try
            {
                //if sending has been cancelled
                if (this.stoppedDueToCriticalError)
                {
                    return;
                }

                //get first event from list
                if (!resendCurrent)
                {
                    // If the queue is empty this sets eventInSending to null, so nothing is sent
                    // and the next AddNewEvent starts sending again.
                    eventInSending = events.GetEventForSending();
                }

                //send event if it exists
                if (eventInSending != null)
                {
                    //update log
                    if (eventInSending.ErrorType == LiveEvent.LiveEventType.EError)
                    {
                        // An EError event is logged as an error report but is still sent like any
                        // other event.
                        logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.ErrorReport, eventInSending.ErrorString));
                    }
                    else if (eventInSending.ErrorType == LiveEvent.LiveEventType.ECriticalError)
                    {
                        // A critical-error event is logged but never sent or shown to the
                        // observer. The return leaves it in eventInSending, and the flag blocks
                        // every later send.
                        logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.ErrorReport, eventInSending.ErrorString));
                        //set flag true so next events wont get enabled
                        this.stoppedDueToCriticalError = true;
                        return;
                    }
                    else    
                    {
                        if (resendCurrent)
                        {
                            logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.Resending, ""));
                        }
                        else
                        {                        
                            logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.Sending, ""));
                        }
                    }

                    // The observer gets the whole log as HTML after each new entry, not only the
                    // latest item.
                    observer.LiveSendingStatusChanged(logHandler.GetSendingLogAsHtml());

                    //send event
                    liveHandler.SendLiveEvent(licenseHash, liveId, eventInSending);
                }
            }
            catch
            {

            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// Called only from LiveServiceCommunicationError, which already holds the lock.
        /// </summary>
        void StartReSendTimer()
        {
            if (timer == null)
            {
                timer = new System.Timers.Timer();
                timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                timer.Interval = RESEND_TIMER;
            }

            // Each failure arms one retry RESEND_TIMER (5000 ms) later; setting Enabled again
            // restarts the interval.
            timer.Enabled = true;
        }

        void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Disabled first so the timer fires once per failure; if the resend fails again, the
            // error callback re-enables it.
            timer.Enabled = false;
            // Elapsed runs on a thread-pool thread, so this relies on SendNextEvent taking the
            // lock itself.
            SendNextEvent(true);
        }

        //events handling

        public void LiveServiceCommunicationError(string error, Exception e)
        {
            Monitor.Enter(lockObject);

            try
            {
                //there was an error sending event, update log and try to re-send event
                logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.Failed, error));
                observer.LiveSendingStatusChanged(logHandler.GetSendingLogAsHtml());
                // The failed event stays in eventInSending, so the timer resends that same event
                // rather than the next one.
                StartReSendTimer();
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        public void LiveEventSent()
        { 
            Monitor.Enter(lockObject);

            try
            {
                // EError events get no success entry, so the error-report entry written when they
                // were sent stays as their only log line.
                if (eventInSending.ErrorType != LiveEvent.LiveEventType.EError)
                {
                    logHandler.AddNewLogItem(GetLogItem(eventInSending.ToString(), LiveEventSendLogItem.ItemStatus.Success, ""));
                    //update log
                    observer.LiveSendingStatusChanged(logHandler.GetSendingLogAsHtml());
                }
                // Cleared under the lock so that SendNextEvent, called after the lock is released,
                // pulls the next queued event.
                eventInSending = null; //sending ends
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockObject);
            }

            //send next event
            SendNextEvent(false);
        }


        //unnecessary events
        public void IsValidVersionForLive(bool valid)
        {
        }

        public void LiveConnectionTimedOut()
        {
        }

        public void NoDataForGivenLiveId(int liveId)
        {
        }

        public void LiveCompetitionReceived(LiveManagerCompetitionData data)
        {
        }

        public void LiveServiceRequestSent()
        {
        }

        public void LiveFileSendProgressStep(int totalSteps)
        {
        }

        /// <summary>
        /// Left empty because log changes go to the outer observer field, not through this
        /// instance's own callback.
        /// </summary>
        public void LiveSendingStatusChanged(string statusInHtml)
        {
        }
    }
}
