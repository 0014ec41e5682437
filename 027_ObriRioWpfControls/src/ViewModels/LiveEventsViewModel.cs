/*
 * Shows a rolling list of the latest live-service events. The service is given the AddEvent and
 * ClearEvents delegates and pushes events through them. LiveServiceStopped is derived from whether
 * any listed event has the Stopped status, and the restart command clears the list and asks the
 * service to restart. The parameterless constructor wires a mock service for the designer.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using ObriRio.UtilityClasses;
    using ObriRio.WpfControls.Commands;
    using ObriRio.WpfControls.Models;
    using ObriRio.WpfControls.Services;
    using ObriRio.WpfControls.Services.Mocks;
    using SimpleMvvmToolkit;

    public class LiveEventsViewModel : ViewModelBase<LiveEventsViewModel>
    {
        /// <summary>
        /// The cap on the list; the oldest event is dropped to make room.
        /// </summary>
        private const int MaxEvents = 100;

        private ILiveEventsService _service;

        private bool _liveServiceStopped;

        public ObservableCollection<LiveUiEvent> Events { get; private set; }

        public ICommand RestartLiveServiceCommand { get; private set; }

        public bool LiveServiceStopped
        {
            get
            {
                return this._liveServiceStopped;
            }

            set
            {
                this._liveServiceStopped = value;
                this.NotifyPropertyChanged(mv => mv.LiveServiceStopped);
            }
        }

        public LiveEventsViewModel()
        {
            this.Events = new ObservableCollection<LiveUiEvent>();
            MockLiveEventsService mock = new MockLiveEventsService();
            // The mock is only wired to the delegates and is not stored in _service.
            mock.SetEvents(this.AddEvent, this.ClearEvents);
        }

        public LiveEventsViewModel(ILiveEventsService service)
        {
            this._service = service;
            this.Events = new ObservableCollection<LiveUiEvent>();
            // With a null service nothing is wired; SetService can provide one later, and
            // RestartLiveService needs _service to be set.
            if (service != null)
            {
                service.SetEvents(this.AddEvent, this.ClearEvents);
            }

            this.RestartLiveServiceCommand = new RelayCommand(this.RestartLiveService);
        }

        public void SetService(ILiveEventsService service)
        {
            this._service = service;
            service.SetEvents(this.AddEvent, this.ClearEvents);
        }

        private void AddEvent(LiveUiEvent liveEvent)
        {
            // For example, with 100 events listed, event 101 removes index 0 and then is appended,
            // so the count stays at 100.
            if (this.Events.Count >= MaxEvents)
            {
                this.Events.RemoveAt(0);
            }

            this.Events.Add(liveEvent);
            // Recomputed from the whole list on each add, so once the Stopped event has been
            // trimmed off, the flag becomes false with the next add.
            this.LiveServiceStopped = this.Events.Any(e => e.Status == LiveUiEvent.ItemStatus.Stopped);
        }

        private void ClearEvents()
        {
            this.Events.Clear();
            this.LiveServiceStopped = false;
        }

        private void RestartLiveService()
        {
            // The list is cleared before the restart call, and the flag is reset only after the
            // call returns.
            this.Events.Clear();
            this._service.RestartLiveService();
            this.LiveServiceStopped = false;
        }
    }
}
