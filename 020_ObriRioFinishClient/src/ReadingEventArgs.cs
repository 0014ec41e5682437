/*
 * Event data for card reading: an event kind, the competitor it concerns if any, and an error
 * message. The constructor that takes only a string always marks the event as EError and leaves
 * the competitor null; the other two take the kind from the caller.
 */
using System;

namespace ObriRio.FinishClient
{

	public class ReadingEventArgs : EventArgs 
	{
		public enum EventType
		{
			EStatusProposal, // Status tarkastettava
			EError, // Virhe
			EInformation, // Tieto
			ECancel, // Keskeytystilanne
			ECardReaderNotFound
		}


		private EventType eventType;
		private CompetitorInfo competitor;

        public EventType Event
        {
            get
            {
                return eventType;
            }
        }

        public CompetitorInfo Competitor
		{
			get 
			{
				return competitor;
			}
		}
 
        public string ErrorMessage
		{
			get 
			{
				return errorMessage;
			}
		}


		/// <summary>
		/// Starts as an empty string, so ErrorMessage is not null unless a constructor is given
		/// null.
		/// </summary>
		private string errorMessage="";


        #region Overloaded constructors

        public ReadingEventArgs(CompetitorInfo competitor, EventType type)
        {
            this.competitor = competitor;
            this.eventType = type;
        }

        public ReadingEventArgs(string errorMessage)
        {
            this.errorMessage = errorMessage;
            this.eventType = EventType.EError;
        }

        public ReadingEventArgs(CompetitorInfo competitor, EventType type, string errorMessage)
        {
            this.errorMessage = errorMessage;
            this.eventType = type;
            this.competitor = competitor;
        }
        #endregion
    }
}
