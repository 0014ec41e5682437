/*
 * Contract for handing a single live event over for sending.
 */
namespace ObriRio.LiveManager
{
    public interface ILiveEventsSendingService
    {
        void SendLiveEvent(LiveEvent liveEvent);
    }
}
