/*
 * Describes one entry in the live sending log: a description, a status and the local time it was
 * created, all fixed at construction. The status is turned into localized text once, in the
 * constructor, and ToString joins time, status text and description for display.
 */
using ObriRio.WpfControls.Localization;
using System;

namespace ObriRio.WpfControls.Models
{
    public class LiveUiEvent
    {
        public enum ItemStatus
        {
            Sending,        // Event is on sending state
            Failed,        // failed sending event
            Success,       // successfully sent event
            Error,          // error situation
            Stopped       // Stopped for critical error
        }

        private ILocalizationProvider _language;

        public string EventDescription { get; private set; }

        public ItemStatus Status { get; private set; }

        public string Created { get; private set; }

        public string StatusText { get; private set; }

        public LiveUiEvent(string eventDescription, ItemStatus status, ILocalizationProvider language)
        {
            EventDescription = eventDescription;
            Status = status;
            _language = language;
            // Captured once in the current culture's long time format, so the value does not
            // change when the event is shown later.
            Created = DateTime.Now.ToLongTimeString();
            ResolveStatusText();
        }

        /// <summary>
        /// Maps each status to its localization key; with a null provider it returns early and
        /// StatusText stays null.
        /// </summary>
        private void ResolveStatusText()
        {
            if (_language == null) return;

            switch (Status)
            {
                case ItemStatus.Sending:
                    StatusText = _language.GetLocalizedString("SENDING.Text");
                    break;
                case ItemStatus.Failed:
                    StatusText = _language.GetLocalizedString("SEND_FAILED.Text");
                    break;
                case ItemStatus.Success:
                    StatusText = _language.GetLocalizedString("SENT.Text");
                    break;
                case ItemStatus.Error:
                    StatusText = _language.GetLocalizedString("ERROR.Text");
                    break;
                case ItemStatus.Stopped:
                    StatusText = _language.GetLocalizedString("CRITICAL_ERROR.Text");
                    break;
            }
        }

        /// <summary>
        /// A null StatusText is formatted as an empty string, leaving two spaces between time and
        /// description.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Created, StatusText, EventDescription);
        }
    }
}
