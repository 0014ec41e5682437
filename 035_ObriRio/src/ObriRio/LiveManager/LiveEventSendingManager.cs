/*
 * Queues live events and sends them to the results service one at a time from a one-second timer.
 * The event at the head of the queue stays there until the service reports success. Each tick
 * calls SendNextEvent, which does one of three things: waits out a resend delay, drops an event
 * already marked with an error, or hands the head event to the service and blocks further sends
 * until LiveEventSent or LiveEventSentFailed answers. All of this state is guarded by one static
 * lock, because timer ticks and service callbacks arrive on other threads. A critical error stops
 * the timer and empties the queue until RestartLiveService sends the competition again.
 */
using ObriRio.WpfControls.Localization;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;

namespace ObriRio.LiveManager
{
    public sealed class LiveEventSendingManager : ILiveEventObserver, IDisposable, WpfControls.Services.ILiveEventsService
    {
        public const Int32 SEND_TIMER = 1000;
        /// <summary>
        /// Counted in timer ticks, not clock time: after a failure SendNextEvent skips this many
        /// ticks, so with a 1000 ms interval the retry goes out on the sixth tick, about six
        /// seconds later.
        /// </summary>
        public const Int32 RESEND_DELAY_SECONDS = 5;

        /// <summary>
        /// Static, so every instance of this class shares one lock; it guards _events and the
        /// send-state fields against the timer thread and the service's worker threads.
        /// </summary>
        private static Object LockObject = new Object();
        /// <summary>
        /// First-in, first-out queue; the head stays here while it is being sent and is removed
        /// only by LiveEventSent or when it carries an EventError.
        /// </summary>
        private List<LiveEvent> _events;
        private LiveLogHandler _logHandler;
        private ILiveEventsSendingService _sendingService;
        private Timer _timer;
        /// <summary>
        /// Once set, AddNewEvent discards new events and SendNextEvent does nothing until
        /// RestartLiveService clears it.
        /// </summary>
        private Boolean _stoppedDueToCriticalError;
        private ILocalizationProvider _language;
        private UtilityClasses.ILanguageProvider _lang;
        private DataAccessLayer.CompetitionDatabase _db;
        /// <summary>
        /// True from handing an event to the service until a success or failure callback, so at
        /// most one send is in flight.
        /// </summary>
        private Boolean _eventIsBeingSent;
        private Int32 _resendTimeLeft;

        public LiveEventSendingManager(ILocalizationProvider language, UtilityClasses.ILanguageProvider lang, LiveLogHandler logHandler, DataAccessLayer.CompetitionDatabase db, String licenseHash, Int32 liveId, String apiKey)
        {
            _logHandler = logHandler;
            _db = db;
            _language = language;
            _lang = lang;
            // Passes this instance as the observer, so the service's worker threads call
            // LiveEventSent and LiveEventSentFailed back here.
            _sendingService = LiveService.CreateEventsSendingService(this, licenseHash, liveId, apiKey);
            _events = new List<LiveEvent>();

            StartSendTimer();
        }


        /// <summary>
        /// Leaves _timer null; the log handler's Clear also empties the UI list and switches off
        /// file logging.
        /// </summary>
        public void Dispose()
        {
            lock (LockObject)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Enabled = false;
                    _timer.Dispose();
                }

                _timer = null;
                _events.Clear();
                _logHandler.Clear();
            }
        }


        /// <summary>
        /// Returns false without queuing when CreateCompetitionData yields null; while stopped,
        /// AddNewEvent drops the event yet true is still returned, which is why RestartLiveService
        /// clears the stop flag first.
        /// </summary>
        public Boolean CreateCompetition()
        {
            var competitionData = LiveEvent.CreateCompetitionData(_db, _logHandler, _lang);

            if (competitionData == null)
            {
                return false;
            }

            AddNewEvent(competitionData);
            return true;
        }



        public void AddNewEvent(LiveEvent newEvent)
        {
            lock (LockObject)
            {
                if (_stoppedDueToCriticalError)
                {
                    return;
                }

                _events.Add(newEvent);
            }
        }

        private void SendNextEvent()
        {
            lock (LockObject)
            {
                // While a send is in flight the resend countdown does not advance either.
                if (_stoppedDueToCriticalError || _eventIsBeingSent)
                {
                    return;
                }

                // Example: a failure sets this to 5; ticks take it to 4, 3, 2, 1, 0 and return
                // each time, and the sixth tick falls through to send.
                if (_resendTimeLeft > 0)
                {
                    _resendTimeLeft--;

                    return;
                }

                var nextEvent = _events.FirstOrDefault();

                if (nextEvent == null)
                {
                    return;
                }

                // An event already marked with an error is removed unsent; only ECriticalError
                // stops the service, other errors are just shown and the next tick moves on.
                if (nextEvent.EventError != null)
                {
                    _events.Remove(nextEvent);

                    if (nextEvent.EventError.Value == LiveEvent.LiveEventError.ECriticalError)
                    {
                        _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(nextEvent.ToString(), WpfControls.Models.LiveUiEvent.ItemStatus.Error, _language));
                        StopDueToCriticalError();
                    }
                    else
                    {
                        _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(nextEvent.ToString(), WpfControls.Models.LiveUiEvent.ItemStatus.Error, _language));
                    }
                }
                else
                {
                    _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(nextEvent.ToString(), WpfControls.Models.LiveUiEvent.ItemStatus.Sending, _language));
                    _sendingService.SendLiveEvent(nextEvent);
                    // Setting the flag after the call is safe because the callback needs
                    // LockObject, which this tick still holds.
                    _eventIsBeingSent = true;
                }
            }
        }

        private void StartSendTimer()
        {
            _timer = new Timer();
            _timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            _timer.Interval = SEND_TIMER;
            _timer.Start();
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            SendNextEvent();
        }

        #region ILiveEventObserver

        /// <summary>
        /// A failed event stays at the head of the queue; the countdown set below makes the same
        /// event the next one retried.
        /// </summary>
        public void LiveEventSentFailed(LiveEvent liveEvent, Exception ex)
        {
            Log(MethodInfo.GetCurrentMethod(), ex);

            lock (LockObject)
            {
                _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(liveEvent.ToString(), WpfControls.Models.LiveUiEvent.ItemStatus.Failed, _language));

                _eventIsBeingSent = false;
                _resendTimeLeft = RESEND_DELAY_SECONDS;
            }
        }

        public void LiveEventSent(LiveEvent liveEvent)
        {
            lock (LockObject)
            {
                _eventIsBeingSent = false;

                // Reference comparison: a success reply for anything but the head event is treated
                // as critical and stops the service.
                if (_events.FirstOrDefault() == liveEvent)
                {
                    _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(liveEvent.ToString(), WpfControls.Models.LiveUiEvent.ItemStatus.Success, _language));

                    _events.Remove(liveEvent);
                }
                else
                {
                    var eventDescription = String.Format(_lang.GetString("TRY_RESTART_LIVE_SERVICE.Text"), "not expected event");

                    _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(eventDescription, WpfControls.Models.LiveUiEvent.ItemStatus.Error, _language));

                    StopDueToCriticalError();
                }
            }
        }


        #endregion

        /// <summary>
        /// Callers hold LockObject; events queued before the error are lost.
        /// </summary>
        private void StopDueToCriticalError()
        {
            _stoppedDueToCriticalError = true;
            _timer.Enabled = false;
            _timer.Stop();
            _events.Clear();
        }

        /// <summary>
        /// Items reach neither the UI list nor the log file until these callbacks are set.
        /// </summary>
        public void SetEvents(Action<WpfControls.Models.LiveUiEvent> addEvents, Action clearEvents)
        {
            _logHandler.SetEvents(addEvents, clearEvents);
        }

        /// <summary>
        /// Re-enables the timer only after the competition event is queued; if the competition data
        /// cannot be built, the failure is logged and the service stops again.
        /// </summary>
        public void RestartLiveService()
        {
            lock (LockObject)
            {
                _stoppedDueToCriticalError = false;
            }

            if (CreateCompetition())
            {
                lock (LockObject)
                {
                    _timer.Enabled = true;
                    _timer.Start();
                }
            }
            else
            {
                lock (LockObject)
                {
                    _logHandler.AddNewLogItem(new WpfControls.Models.LiveUiEvent(_lang.GetString("LIVE_COMPETITION_CREATE_FAILED.Text"), WpfControls.Models.LiveUiEvent.ItemStatus.Error, _language));

                    StopDueToCriticalError();
                }
            }
        }


        private void Log(MethodBase methodBase, Exception ex)
        {
            _logHandler.Log(methodBase, ex);
        }
    }

}
