/*
 * Carries the message text that PunchCodesChecker hands to LogEvent handlers when an operation
 * fails.
 */
using System;

namespace ObriRio.PunchCodesChecker
{
	public class PunchesCheckerEventArgs : EventArgs
	{
		public Exception ex;
		public string errorText = "";
		public PunchesCheckerEventArgs()
		{
		}
		public PunchesCheckerEventArgs(string errorText)
		{
			this.errorText = errorText;
		}
	}
}
