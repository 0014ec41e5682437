/*
 * Holds one entry of a log of live events sent to the server and renders it as a line of text. The
 * constructor stores the message, its status, an error text and four caller-supplied status
 * labels, and stamps the local creation time. ToString wraps the line in HTML font tags coloured
 * by status, while ToStringWithError returns plain text and appends the error text for failed and
 * error-report entries. Both build the line as time, status label, then message.
 */
using System;
namespace ObriRio.LiveManager
{
    /// <summary>
    /// Class for a henadling a sended live event to the live server
    /// </summary>
    internal class LiveEventSendLogItem
    {
        // Statuses of sended item
        public enum ItemStatus
        {
            Failed,
            Success,
            Sending,
            Resending,
            ErrorReport
        }

        private DateTime  created;
        private readonly string SENDING = " Sending: ";
        private readonly string RESENDING = " Re-sending: ";
        private readonly string SENT = " Sent: ";
        private readonly string SENT_FAILED = " Sending failed: ";
        private ItemStatus  status = ItemStatus.Sending;
        private string text = "";
        private string errorText = "";

        /// <summary>
        /// Constructor of sent log item
        /// </summary>
        public LiveEventSendLogItem(string text, ItemStatus status, string errorText, string sendingText, string reSendingText, string sentText, string sentFailedText)
        {
            // Each label is padded to " label: " so it sits between the time and the text; for
            // example, sentText "Sent" gives " Sent: ". These assignments replace the field
            // initializers.
            SENDING = " " + sendingText + ": ";
            RESENDING = " " + reSendingText + ": ";
            SENT = " " + sentText + ": ";
            SENT_FAILED = " " + sentFailedText + ": ";

            this.text = text;
            this.errorText = errorText;
            this.status = status;
            // Local time; both formatters print it with ToLongTimeString, so the date is dropped.
            this.created = DateTime.Now;
        }

        /// <summary>
        /// Prepared status text of is it was sent or not
        /// </summary>
        public override string ToString()
        {

            // Stays empty only if status holds a value outside the enum.
            string ret =""; 

            // Format text and add status tag
            switch (status)
            {
                case ItemStatus.Sending : 
                   // Sending and resending are black, success green, failed and error report red;
                   // the text is inserted without HTML escaping.
                   ret = "<font color=black><b>" + created.ToLongTimeString() + SENDING + text + "</b></font>";
                   break;

                case ItemStatus.Resending:
                   ret = "<font color=black><b>" + created.ToLongTimeString() + RESENDING + text + "</b></font>";
                   break;

                case ItemStatus.Success:
                   ret = "<font color=green><b>" + created.ToLongTimeString() + SENT + text + "</b></font>";
                   break;
     
                case ItemStatus.Failed:
                   ret = "<font color=red><b>" + created.ToLongTimeString() + SENT_FAILED + text + "</b></font>";
                   break;

                case ItemStatus.ErrorReport:
                   // Error reports take no status label, only a single space between time and
                   // text.
                   ret = "<font color=red><b>" + created.ToLongTimeString() + " " + text + "</b></font>";
                   break;
            }

            return ret;
        }

        public string ToStringWithError()
        {

            string ret = "";
            // Format text and add status tag
            switch (status)
            {
                case ItemStatus.Sending:
                    ret = created.ToLongTimeString() + SENDING + text;
                    break;

                case ItemStatus.Resending:
                    ret = created.ToLongTimeString() + RESENDING + text;
                    break;

                case ItemStatus.Success:
                    ret =created.ToLongTimeString() + SENT + text;
                    break;

                case ItemStatus.Failed:
                    // Only Failed and ErrorReport carry errorText, joined by one space even when
                    // it is empty.
                    ret = created.ToLongTimeString() + SENT_FAILED + text + " " + errorText;
                    break;

                case ItemStatus.ErrorReport:
                    ret =  created.ToLongTimeString() + " " + text + " " +  errorText;
                    break;
            }

            return ret;
        }

    }// end class

}// end namespace
