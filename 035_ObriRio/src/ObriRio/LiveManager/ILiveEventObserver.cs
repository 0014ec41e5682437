/*
 * Receives each live event's outcome; a failure's exception may be null.
 */
using System;

namespace ObriRio.LiveManager
{
	public interface ILiveEventObserver
    {
        void LiveEventSent(LiveEvent liveEvent);
        void LiveEventSentFailed(LiveEvent liveEvent, Exception ex);
    }
}
