/*
 * Sends the current time over a chosen COM port and reports the result in StatusMessage. Each send
 * starts a five-second timer. Whichever comes first, the service callback or the timer, stops the
 * timer and clears Sending; the timer path also tells the service that the wait timed out. The
 * timer belongs to this view model and is released by Dispose.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Timers;
    using System.Windows.Input;
    using ObriRio.UtilityClasses;
    using ObriRio.WpfControls.Commands;
    using ObriRio.WpfControls.Localization;
    using ObriRio.WpfControls.Services;
    using SimpleMvvmToolkit;

    public class ObriRioMicroViewModel : ViewModelBase<ObriRioMicroViewModel>, IDisposable
    {
        private IObriRioMicroService _service;

        private ILocalizationProvider _language;

        private Timer _timer;

        private ComPort _selectedComPort;

        private string _statusMessage;

        private bool _sending;

        public ComPort SelectedComPort
        {
            get
            {
                return this._selectedComPort;
            }

            set
            {
                this._selectedComPort = value;
                this.NotifyPropertyChanged(mv => mv.SelectedComPort);
            }
        }

        public string StatusMessage
        {
            get
            {
                return this._statusMessage;
            }

            set
            {
                this._statusMessage = value;
                this.NotifyPropertyChanged(mv => mv.StatusMessage);
            }
        }

        public bool Sending
        {
            get
            {
                return this._sending;
            }

            set
            {
                this._sending = value;
                this.NotifyPropertyChanged(mv => mv.Sending);
            }
        }

        public List<ComPort> ComPorts { get; private set; }

        public ICommand SendCurrentTimeCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public ObriRioMicroViewModel(IObriRioMicroService service, ILocalizationProvider language)
        {
            this._service = service;
            this._language = language;
            // The interval is 5000 ms; because System.Timers.Timer repeats by default, both
            // handlers stop it explicitly.
            this._timer = new Timer(5000);
            this._timer.Elapsed += this.OnWaitTimerElapsed;
            // The port list is copied once at construction; ports that appear later are not shown.
            this.ComPorts = new List<ComPort>(this._service.GetComPorts());

            this.SendCurrentTimeCommand = new RelayCommand(this.SendCurrentTime);
            this.CloseCommand = new RelayCommand(this.Close);

            // First throws InvalidOperationException when the service returns no ports, so
            // construction needs at least one port.
            this.SelectedComPort = this.ComPorts.First();
        }

        private void SendCurrentTime()
        {
            this.StatusMessage = "Lähetetään kellonaikaa...";
            this.Sending = true;
            // The timer starts after the asynchronous call is issued, so the five seconds count
            // from the request.
            this._service.SendCurrentTimeAsync(this.SelectedComPort, this.SendCurrentTimeCallback);
            this.StartWaiting();
        }

        private void Close()
        {
            this._service.CloseButtonPressed();
        }

        private void StartWaiting()
        {
            this._timer.Start();
        }

        private void OnWaitTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first makes the timeout fire only once per send.
            this._timer.Stop();
            // Tells the service to stop waiting for the device.
            this._service.Timeout();
            this.Sending = false;
            this.StatusMessage = "Lähetys epäonnistui. Tarkista COM-portti.";
        }

        private void SendCurrentTimeCallback(bool? success, string message)
        {
            // Stopping the timer here keeps a later timeout from overwriting this result.
            this._timer.Stop();
            this.Sending = false;
            // true shows a fixed success text; false or null shows the message that the service
            // supplied.
            if (success.HasValue && success.Value)
            {
                this.StatusMessage = "Lähetys onnistui. Odotetaan vastausta.";
            }
            else if (success.HasValue)
            {
                this.StatusMessage = message;
            }
            else
            {
                this.StatusMessage = message;
            }
        }

        public void Dispose()
        {
            // After Dispose, _timer is null, so the view model must not send again, because
            // StartWaiting uses it.
            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
        }
    }
}
