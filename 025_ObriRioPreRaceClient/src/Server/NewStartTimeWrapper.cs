/*
 * Carries a start time in seconds, a new card and a database-save flag for one person. Negative
 * seconds become TimeSpan.MinValue, meaning no change, and 45000 becomes 12:30:00. A negative
 * NewCard leaves the card unchanged.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewStartTimeWrapper
    {
        public int PersonId { get; private set; }
        public TimeSpan StartTime { get; private set; }
        public int NewCard { get; private set; }
        public bool SaveToDatabase { get; private set; }

        public NewStartTimeWrapper(int personId, int startTime, int newCard, bool saveToDatabase)
        {
            PersonId = personId;
            StartTime = startTime >= 0 ? TimeSpan.FromSeconds(startTime) : TimeSpan.MinValue;
            NewCard = newCard;
            this.SaveToDatabase = saveToDatabase;
        }
    }
}
