/*
 * Turns one live event into a REST call to the results service and reports the outcome to an
 * observer. SendLiveEvent picks a private sender by the event's type. Each sender casts the
 * event's model to the type it expects, builds a JSON request through the Rest helpers and runs it
 * through ExecuteRequest, which reports success only on HTTP 200. Exceptions, including a failed
 * cast, are caught and passed to the observer, while a non-200 reply is reported with a null
 * exception. When the base class's debug mode is on, ExecuteDebugMode replaces the request with a
 * delay and a simulated outcome.
 */
using ObriRioLive.API.Models;
using RestSharp;
using System;
using System.Net;
using System.Threading;

namespace ObriRio.LiveManager.ServerCommunication
{
    /// <summary>
    /// Class for sending live updates
    /// </summary>
    public class LiveEventsSender : CommunicationBase
    {
        private readonly ILiveEventObserver _observer;
        /// <summary>
        /// Not readonly because ExecuteDebugMode can replace it with a critical-error event, which
        /// then stays in place for any later call on this instance.
        /// </summary>
        private LiveEvent _liveEvent;
        private readonly string _apiKey;

        public LiveEventsSender(string md5, int liveId, LiveEvent liveEvent, string apiKey, ILiveEventObserver observer) : base(liveId, md5)
        {
            _liveEvent = liveEvent;
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        /// <summary>
        /// Live update sending method
        /// </summary>
        public void SendLiveEvent()
        {
            // Event types not listed here fall through: nothing is sent and the observer gets no
            // callback at all.
            switch (_liveEvent.EventType)
            {
                case LiveEvent.LiveEventType.ECompetitionData:
                    SendCompetitionData();
                    break;
                case LiveEvent.LiveEventType.ENewResult:
                    SendNewResult();
                    break;
                case LiveEvent.LiveEventType.ENewSplitTime:
                    SendNewSplitTime();
                    break;
                case LiveEvent.LiveEventType.ECompetitionsStartTimesChange:
                    SendCompetitionsStartTimeChange();
                    break;
                case LiveEvent.LiveEventType.EPersonsModify:
                    SendPersonModify();
                    break;
                case LiveEvent.LiveEventType.EPersonAdd:
                    SendNewPerson();
                    break;
                case LiveEvent.LiveEventType.ECategoryOrCourseChange:
                    SendCatOrCourseChange();
                    break;
                case LiveEvent.LiveEventType.EMessage:
                    SendMessage();
                    break;
            }
        }

        private void SendCompetitionData()
        {
            try
            {
                if (ExecuteDebugMode())
                {
                    return;
                }
                // The cast throws InvalidCastException if ModelClass is not a
                // LiveManagerCompetition, and the catch below reports that as a failed send.
                var data = (LiveManagerCompetition)_liveEvent.ModelClass;
                // The checksum travels inside the body because this route has no {md5} segment;
                // this writes into the event's own model object.
                data.Md5Checksum = Md5;
                // Resolves to PUT competitions/managerclass.
                RestRequest request = PutRequest("managerclass", data);
                ExecuteRequest<LiveManagerCompetition>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendNewResult()
        {
            try
            {
                // Passing true makes debug runs alternate, so every second call throws a simulated
                // timeout that the catch reports as a failure.
                if (ExecuteDebugMode(true))
                {
                    return;
                }
                // The route becomes competitions/{md5}/persons/results, with the checksum filled
                // in as a URL segment.
                RestRequest request = PutRequestWithMd5("persons/results", (Person)_liveEvent.ModelClass);
                ExecuteRequest<Person>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendNewSplitTime()
        {
            try
            {
                if (ExecuteDebugMode())
                {
                    return;
                }
                RestRequest request = PutRequestWithMd5("persons/trackingpointresults", (LiveManagerTrackingPointResult)_liveEvent.ModelClass);
                ExecuteRequest<LiveManagerTrackingPointResult>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendCompetitionsStartTimeChange()
        {
            try
            {
                if (ExecuteDebugMode())
                {
                    return;
                }
                RestRequest request = PutRequestWithMd5("starttimes", (LiveManagerStartTimeChange)_liveEvent.ModelClass);
                ExecuteRequest<LiveManagerStartTimeChange>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendPersonModify()
        {
            try
            {
                // criticalError makes a debug run report a critical-error event instead of this
                // one.
                if (ExecuteDebugMode(false, true))
                {
                    return;
                }
                RestRequest request = PutRequestWithMd5("persons", (LiveManagerPerson)_liveEvent.ModelClass);
                ExecuteRequest<LiveManagerPerson>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendNewPerson()
        {
            try
            {
                if (ExecuteDebugMode(false, true))
                {
                    return;
                }
                
                // Adding a competitor uses POST on the same persons route that edits use with PUT.
                RestRequest request = PostRequestWithMd5("persons", (LiveManagerPerson)_liveEvent.ModelClass);
                ExecuteRequest<LiveManagerPerson>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }            
        }

        private void SendCatOrCourseChange()
        {
            try
            {
                if (ExecuteDebugMode())
                {
                    return;
                }
                var request = PutRequestWithMd5("persons/categorycourse", (LiveManagerCategoryOrCourseChange) _liveEvent.ModelClass);
                ExecuteRequest<LiveManagerCategoryOrCourseChange>(request);
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        private void SendMessage()
        {
            try
            {
                if (ExecuteDebugMode())
                {
                    return;
                }
                // No request is built for messages; outside debug mode this path calls
                // LiveEventSent for the current event without contacting the service.
                bool ok = true;
                if (ok)
                {
                    _observer.LiveEventSent(_liveEvent);
                }
                else
                {
                    _observer.LiveEventSentFailed(_liveEvent, null);
                }
            }
            catch (Exception ex)
            {
                _observer.LiveEventSentFailed(_liveEvent, ex);
            }
        }

        /// <summary>
        /// A new client is created for each call. Only 200 OK counts as success, so a 201 or 204
        /// reply is reported as a failure with a null exception. The deserialized body is not used.
        /// A failed connection comes back from RestSharp as status 0 and is reported the same way.
        /// </summary>
        private void ExecuteRequest<T>(RestRequest request) where T : IModelClass, new()
        {
            IRestResponse response = Rest.Client().Execute<T>(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                _observer.LiveEventSent(_liveEvent);
                return;
            }
            _observer.LiveEventSentFailed(_liveEvent, null);
        }

        private RestRequest PutRequest(string route, object body)
        {
            return Request(route, body, Method.PUT);
        }

        private RestRequest PutRequestWithMd5(string route, object body)
        {
            return RequestWithMd5(route, body, Method.PUT);
        }

        private RestRequest PostRequestWithMd5(string route, object body)
        {
            return RequestWithMd5(route, body, Method.POST);
        }

        /// <summary>
        /// Example: route "persons" becomes resource "competitions/{md5}/persons". The UrlSegment
        /// parameter replaces {md5} with Md5 when the request is built.
        /// </summary>
        private RestRequest RequestWithMd5(string route, object body, Method method)
        {
            RestRequest request = Request("{md5}/" + route, body, method);
            request.AddParameter("md5", Md5, ParameterType.UrlSegment);
            return request;
        }
        private RestRequest Request(string route, object body, Method method)
        {
            // Every route gets the competitions/ prefix here. Rest.Request sets JSON format and
            // the API key header before the body is added.
            return Rest.WithBody(Rest.Request("competitions/" + route, method, _apiKey), body);
        }

        /// <summary>
        /// Returns true when debug mode handled the call and the caller must skip the real request,
        /// and false when debug mode is off.
        /// </summary>
        private bool ExecuteDebugMode(bool throwException = false, bool criticalError = false)
        {
            if (!DebugMode) { return false; }
            if (throwException)
            {
                // ThrowException flips on each call made with throwException, so such calls
                // alternate between throwing and succeeding.
                ThrowException = !ThrowException;
                if (ThrowException)
                {
                    Thread.Sleep(DebugDelay);
                    // Thrown after the delay so the simulated timeout also costs DebugDelay; the
                    // caller's catch turns it into LiveEventSentFailed.
                    throw new Exception("Timeout");
                }
            }
            if (DebugMode)
            {
                Thread.Sleep(DebugDelay);
                if (criticalError)
                {
                    // Replaces the field, so the observer receives this new event rather than the
                    // one passed to the constructor.
                    _liveEvent = LiveEvent.CreateCriticalError(LiveEvent.LiveEventType.ENewResult, "tosi paha errori", null);
                }
                // Debug runs report success even though no request is made.
                _observer.LiveEventSent(_liveEvent);
                return true;
            }
            return false;
        }
    }
}
