/*
 * Defines a list entry that displays its text and carries an integer status, and event arguments
 * that carry an exception and an error message.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.RepairClient
{
    public class SearchListBoxItem
    {
        private int status;
        public int Status
        {
            get { return status; }
        }
        private string text = "";
        public SearchListBoxItem(string text, int status)
        {
            this.text = text;
            this.status = status;
        }

        /// <summary>
        /// A list control shows this text for the entry, while Status stays available to code that
        /// reads the item back.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }

    public class RepairEventArgs : EventArgs
    {
        public Exception ex = null;
        public string errorText = "";

        public RepairEventArgs()
        {
            
        }
        public RepairEventArgs(string errorText)
        {
            this.errorText = errorText;
        }
    }
}
