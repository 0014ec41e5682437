/*
 * Hosts a WPF control that lists serial ports and sends the current time to a timing device, and
 * acts as that control's device service and text provider. SendCurrentTimeAsync opens an
 * EmitControl on a background task and sends the time. Whichever comes first of a failed send, the
 * device's reply or Timeout then stops and clears that control under a shared lock. Results reach
 * the stored callback on the UI thread: false with a failure message if sending fails, null with
 * the device's new time when a reply arrives.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.EmitReader;
using System.Threading.Tasks;
using System.Threading;
using ObriRio.WpfControls;
using ObriRio.WpfControls.Views;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Localization;

namespace ObriRio.RaceClient.Forms
{
    public partial class ObriRioMicroForm : Form, IObriRioMicroService, ILocalizationProvider
    {
        /// <summary>
        /// Each SendCurrentTimeAsync call replaces this, so replies go to the most recent caller.
        /// </summary>
        private Action<bool?, string> _replyCallback;

        private UtilityClasses.ILanguageProvider _language;

        /// <summary>
        /// Guards _emitControl, which the background task, Timeout and the reply handler all stop
        /// and set to null; whichever runs later finds null and does nothing.
        /// </summary>
        private object _lockObject = new object();

        public ObriRioMicroForm(UtilityClasses.ILanguageProvider language)
        {
            InitializeComponent();
            _language = language;
            // Passes this form for both arguments, since it implements both interfaces the control
            // calls back through.
            obriRioMicroControl1.CreateControl(this, this);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            obriRioMicroControl1.Dispose();
            base.OnClosing(e);
        }

        public string GetLocalizedControlString(string controlName)
        {
            // Keys are scoped to this form, e.g. controlName "SendButton" looks up
            // "SendButton.Text".
            return _language.GetFormString("ObriRioMicroForm", controlName + ".Text");
        }

        public string GetLocalizedString(string stringIdentifier)
        {
            return _language.GetString(stringIdentifier);
        }

        public void CloseButtonPressed()
        {
            Close();
        }

        public IEnumerable<ComPort> GetComPorts()
        {
            return ComPortHandler.LoadComPorts();
        }

        EmitControl _emitControl;

        public void SendCurrentTimeAsync(ComPort comPort, Action<bool?, string> replyCallback)
        {
            _replyCallback = replyCallback;

            // Runs off the UI thread, so every result goes back through Invoke.
            Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    lock (_lockObject)
                    {
                        _emitControl = new EmitReader.EmitControl
                        {
                            PortNumber = comPort.Port,
                        };
                        _emitControl.CardReadEventListener = new EmitReader.EmitControl.CardReadEventHandler(OnReplyReceived);
                        // On success the control stays open to receive the reply event; on failure
                        // it is closed at once.
                        if (!_emitControl.SendCurrentTimeToObriRioMicro())
                        {
                            _emitControl.Stop();
                            _emitControl = null;
                            Invoke(new Action<bool?, string>(_replyCallback), false, "Lähetys epäonnistui. Tarkista COM portti.");
                        }
                    }
                });
        }

        public void Timeout()
        {
            lock (_lockObject)
            {
                // Null means a reply or failed send already stopped the control, so repeated calls
                // are harmless.
                if (_emitControl != null)
                {
                    _emitControl.Stop();
                    _emitControl = null;
                }
            }
        }

        private void OnReplyReceived(object sender, EmitControl.CardEventArgs e)
        {
            lock (_lockObject)
            {
                if (_emitControl != null)
                {
                    _emitControl.Stop();
                    _emitControl = null;
                }
            }

            if (_replyCallback != null)
            {
                string message = "Laitteen uusi aika on " + e.ReplyMessage;
                // Null as the first argument marks a received reply, as opposed to false for a
                // failed send.
                Invoke(new Action<bool?, string>(_replyCallback), null, message);
            }
        }
    }
}
