/*
 * Carries one card reading outcome to the card read observer: an event type plus either a
 * competitor result or a message.
 */
using System;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;

namespace ObriRio.FinishClient
{
	public class ReadingEventArgs : EventArgs
	{
		public enum EventType
		{
			EStatusProposal,
			EError,
			EInformation,
			ECancel,
            ECardReaderNotFound
		};

		private ReadingEventArgs.EventType eventType;
		private CompetitorInfo competitor;

		public ReadingEventArgs.EventType Event
		{
			get{return eventType;}
		}
		public CompetitorInfo Competitor
		{
			get{return competitor;}
		}
		public string ErrorMessage
		{
			get{return errorMessage;}
		}

		private string errorMessage = "";


		public ReadingEventArgs(CompetitorInfo competitor, ReadingEventArgs.EventType type)
		{
			this.competitor = competitor;
			eventType = type;
		}


		/// <summary>
		/// A message-only constructor always produces an EError event with no competitor.
		/// </summary>
		public ReadingEventArgs(string errorMessage)
		{
			this.errorMessage = errorMessage;
			eventType = EventType.EError;
		}

		/// <summary>
		/// Used for information, cancel and reader-not-found events, where the competitor may be
		/// null.
		/// </summary>
		public ReadingEventArgs(CompetitorInfo competitor, ReadingEventArgs.EventType type, string errorMessage)
		{
			this.errorMessage = errorMessage;
			eventType = type;
			this.competitor = competitor;
		}
	}
}
