/*
 * Event arguments for result-view events, carrying an error text, a full-screen flag or an
 * exception.
 */
using System;

namespace ObriRio.ResultClient
{
	public delegate void ResultsEventHandler(object sender, ResultsEventArgs e);
	/// <summary>
	/// Each constructor sets one field and leaves the others at their defaults, with the error text
	/// empty and full screen off.
	/// </summary>
	public class ResultsEventArgs : EventArgs
	{
		public string errorText = "";
        public bool fullScreen = false;
        public Exception ex;

        public ResultsEventArgs() { }
        public ResultsEventArgs(string errorText)
        {
            this.errorText = errorText;
        }
        public ResultsEventArgs(bool fullScreen)
        {
            this.fullScreen = fullScreen;
        }
	}
}
