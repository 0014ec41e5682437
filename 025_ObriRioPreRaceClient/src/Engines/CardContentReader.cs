/*
 * Reads timing chips from a serial reader chosen in a settings dialog: a SPORTident station
 * through Handler, or an Emit reader through EmitControl. Read shows the dialog and starts the
 * chosen reader. Card data then arrives asynchronously through siNewData or CardRead, and each
 * chip that parses into a BadgeContent is passed to the observer. Stop shuts down the reader, and
 * exceptions inside the callbacks are logged instead of thrown.
 */
using System;
using System.Reflection;
using DevAge.Drawing;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;
using SPORTidentReader;

namespace ObriRio.PreRaceClient.Engines
{
    public class CardContentReader
    {
        private ICardContentReaderObserver _observer;
        ILanguageProvider _language;
        ILogProvider _log;

        private Handler _siHandler;
        private EmitControl _emitReader;

        public CardContentReader(ICardContentReaderObserver observer, ILanguageProvider language, ILogProvider log)
        {
            _observer = observer;
            _language = language;
            _log = log;
        }

        /// <summary>
        /// The Emit reader is checked first; the SPORTident handler is stopped only when no Emit
        /// reader exists.
        /// </summary>
        public void Stop()
        {
            if (_emitReader != null)
            {
                _emitReader.Stop();
                // Clears the listener so CardRead is no longer attached to the stopped reader
                // before the reference is dropped.
                _emitReader.CardReadEventListener = null;
                _emitReader = null;
            }
            else if (_siHandler != null)
            {
                _siHandler.Stop();
                _siHandler = null;
            }
        }

        /// <summary>
        /// Outcomes: a dismissed dialog gives cancelled=true and success=true; a reader that fails
        /// to start, or any exception, gives success=false.
        /// </summary>
        public void Read(out bool cancelled, out bool success)
        {
            success = true;
            cancelled = false;

            try
            {
                var form = new Forms.CardReaderSettingsForm();
                _language.ChangeLanguage(form);
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (form.SportIdent)
                    {
                        // An existing SPORTident handler is kept as it is: new port and baud
                        // settings are not applied, Start is not called again, and success stays
                        // true.
                        if (_siHandler == null)
                        {
                            // siError and siNewData are registered here as the handler's error and
                            // data callbacks.
                            _siHandler = new Handler(_observer.ParentForm, siError, siNewData, string.Empty, form.SportIdentBaudRate.ToString(), 1000, _log);
                            _siHandler.SetComport((int)form.ComPort.Port);
                            if (_siHandler.Start() == false)
                            {
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        // Unlike the SPORTident path, an existing Emit reader is reconfigured with
                        // the dialog's badge type and port and started again on every call.
                        if (_emitReader == null)
                        {
                            _emitReader = new EmitControl();
                        }

                        _emitReader.BadgeType = form.EmitBadgeType;
                        _emitReader.PortNumber = form.ComPort.Port;
                        _emitReader.CardReadEventListener = CardRead;
                        _emitReader.Mode = EmitControl.ReadModes.FullContent;
                        if (_emitReader.Start(new CalculationManager.CalculationsHandler()) == false)
                        {
                            success = false;
                        }
                    }
                }
                else
                {
                    cancelled = true;
                }
            }
            catch (Exception ex)
            {
                Log(MethodBase.GetCurrentMethod(), ex);
                success = false;
            }
        }

        private void CardRead(object sender, EmitControl.CardEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }

                var badge = new BadgeContent(_log);
                // Only the card number is parsed from Emit badge data; badges that fail to parse
                // are dropped without notice.
                var isParseOk = badge.CreateWithCardNumber(e.BadgeData);

                if (isParseOk)
                {
                    _observer.NewBadgeContentReceived(badge);
                }
            }
            catch (Exception ex)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void siError(string no, string desc)
        {
            // The error number and description are joined with no separator, so "12" and "timeout"
            // become "12timeout".
            Log(System.Reflection.MethodBase.GetCurrentMethod(), new Exception(no + desc));
        }

        private void siNewData(SPORTidentReader.SPORTidentData siData)
        {
            try
            {
                if (siData == null) return;

                var badge = new EmitReader.BadgeContent(_log);
                // The SPORTident data is converted to an Emit-format block so the same
                // BadgeContent parser serves both readers.
                var isParseOk = badge.CreateWithBadgeContent(siData.getDataAsEmitBlock());

                if (isParseOk == true)
                {
                    _observer.NewBadgeContentReceived(badge);
                }
            }
            catch(Exception ex)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void Log(MethodBase method, Exception ex)
        {
            // Logging is skipped when no log provider was given.
            if (_log != null)
            {
                _log.Log(method, ex);
            }
        }
    }
}
