/*
 * Backs a yes/no message window. The service provides the header, report and query texts once, at
 * construction, and the two click methods send the chosen DialogResults value back to the same
 * service.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using ObriRio.WpfControls.Services;
    using SimpleMvvmToolkit;

    /// <summary>
    /// View model for static message window.
    /// </summary>
    public class MessageBoxViewModel : ViewModelBase<MessageBoxViewModel>
    {
        /// <summary>
        /// Dialog results for button checks.
        /// </summary>
        public enum DialogResults
        {
            /// <summary>
            /// Sent by YesButtonClick; ENo is sent by NoButtonClick.
            /// </summary>
            EYes,
            ENo,
        }

        /// <summary>
        /// Message source.
        /// </summary>
        private IMessageBoxService _service;

        /// <summary>
        /// The report text.
        /// </summary>
        private string _reportText;

        /// <summary>
        /// The header text.
        /// </summary>
        private string _headerText;

        /// <summary>
        /// The query text.
        /// </summary>
        private string _queryText;

        /// <summary>
        /// Initializes a new instance of the MessageBoxViewModel class.
        /// </summary>
        /// <param name="service">Windows message service</param>
        public MessageBoxViewModel(IMessageBoxService service)
        {
            // The same service both provides the content and receives the button result.
            this._service = service;
            string header, report, query;
            // The content is read only here; later changes in the service appear only if these
            // properties are set again.
            this._service.GetContent(out header, out report, out query);
            this.HeaderText = header;
            this.ReportText = report;
            this.QueryText = query;
        }

        /// <summary>
        /// The setter raises a change notification, so replacing the text after construction also
        /// updates the window.
        /// </summary>
        public string ReportText
        {
            get
            {
                return this._reportText;
            }

            set
            {
                this._reportText = value;
                this.NotifyPropertyChanged(mv => mv.ReportText);
            }
        }

        public string HeaderText
        {
            get
            {
                return this._headerText;
            }

            set
            {
                this._headerText = value;
                this.NotifyPropertyChanged(mv => mv.HeaderText);
            }
        }

        public string QueryText
        {
            get
            {
                return this._queryText;
            }

            set
            {
                this._queryText = value;
                this.NotifyPropertyChanged(mv => mv.QueryText);
            }
        }

        /// <summary>
        /// Tells the message service that yes button is pressed on dialog.
        /// </summary>
        public void YesButtonClick()
        {
            this._service.DialogButtonPressed(DialogResults.EYes);
        }

        /// <summary>
        /// Tells the message service that no button is pressed on dialog.
        /// </summary>
        public void NoButtonClick()
        {
            // The window itself is not closed here; the choice is only passed to the service.
            this._service.DialogButtonPressed(DialogResults.ENo);
        }
    }
}
