using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object can be passed through remoting to
    /// inform that a new result is ready
    /// </summary>
    [Serializable]
    public class NewResultEventWrapper
    {
        // What person's result this is
        private int personId;

        // Person that has finished
        private Person person;

        // The time when event was created
        private long timeStamp;

        public int PersonId { get { return this.personId; } }

        public Person Person {
            get {
                return this.person;
            }
        }

        public long TimeStamp { get { return this.timeStamp; } }

        /// <summary>
        /// Create a message informing that this person has finnished (results are available)
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="personId"></param>
        public NewResultEventWrapper(long timeStamp, int personId) {
            this.timeStamp = timeStamp;
            this.personId = personId;
        }

        public NewResultEventWrapper(long timeStamp, Person person) {
            this.timeStamp = timeStamp;
            this.person = person;
        }
    }
}
