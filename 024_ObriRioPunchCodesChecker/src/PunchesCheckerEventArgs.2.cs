/*
 * Event data that carries an error message and an exception, both as public fields that handlers
 * read directly.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.PunchCodesChecker
{
    #region PunchesCheckerEventArgs

    public class PunchesCheckerEventArgs : EventArgs
    {
        public Exception ex;
        /// <summary>
        /// Starts as an empty string, so an instance from the parameterless constructor still has
        /// non-null text.
        /// </summary>
        public string errorText = "";

        public PunchesCheckerEventArgs()
        {
        }
        public PunchesCheckerEventArgs(string errorText)
        {
            this.errorText = errorText;
        }
    }

    #endregion

}
