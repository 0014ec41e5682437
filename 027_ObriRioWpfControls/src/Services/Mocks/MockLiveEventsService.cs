/*
 * Pushes three sample live-sending events for the live events view.
 */
using System;
using System.Threading.Tasks;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockLiveEventsService : ILiveEventsService
    {
        /// <summary>
        /// Returns before the events are added: a background task calls addEvents for one
        /// description with Sending, Failed and Success in that order. clearEvents is never called,
        /// and the null localization provider leaves each event's StatusText null.
        /// </summary>
        public void SetEvents(Action<LiveUiEvent> addEvents, Action clearEvents)
        {
            Task.Factory.StartNew(() =>
                {
                    addEvents(new LiveUiEvent("Uusi tulos: Laine Ville", LiveUiEvent.ItemStatus.Sending, null));
                    addEvents(new LiveUiEvent("Uusi tulos: Laine Ville", LiveUiEvent.ItemStatus.Failed, null));
                    addEvents(new LiveUiEvent("Uusi tulos: Laine Ville", LiveUiEvent.ItemStatus.Success, null));
                });
        }

        public void RestartLiveService()
        {
            throw new NotImplementedException();
        }
    }
}
