/*
 * Event data for a card reader error, with an optional exception and text that defaults to empty.
 */
using System;

namespace ObriRio.FinishClient
{
	public class CardReaderEventArgs : EventArgs
	{
		public Exception ex;
		public string errorText = "";

		public CardReaderEventArgs()
		{
		}

		public CardReaderEventArgs(string errorText)
		{
			this.errorText = errorText;
		}
	}
}
