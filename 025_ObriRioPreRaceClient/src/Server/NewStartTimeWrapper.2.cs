/*
 * Carries a person's new start time, converting whole seconds to a TimeSpan so 3600 becomes one
 * hour, together with the SaveToDatabase flag.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewStartTimeWrapper
    {
        public int PersonId { get; private set; }
        public TimeSpan StartTime { get; private set; }
        public bool SaveToDatabase { get; private set; }

        public NewStartTimeWrapper(int personId, int startTime, bool saveToDatabase)
        {
            this.PersonId = personId;
            this.StartTime = TimeSpan.FromSeconds(startTime);
            this.SaveToDatabase = saveToDatabase;
        }
    }
}
