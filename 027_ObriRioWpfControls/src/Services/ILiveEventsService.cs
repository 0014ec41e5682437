/*
 * Feeds live-sending events to the live events view and restarts the live service on request.
 */
using System;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface ILiveEventsService
    {
        void SetEvents(Action<LiveUiEvent> addEvents, Action clearEvents);
        void RestartLiveService();
    }
}
