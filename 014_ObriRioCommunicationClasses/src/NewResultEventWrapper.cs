/*
 * Serializable notice of a new result that carries a time stamp and either a person id or a whole
 * Person. Whichever constructor is used, the other member keeps its default of 0 or null.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class NewResultEventWrapper
    {
        public int PersonId { get; private set; }
        public long TimeStamp { get; private set; }
        public Person Person { get; private set; }


        public NewResultEventWrapper(long timeStamp, int personId)
        {
            TimeStamp = timeStamp;
            PersonId = personId;
        }


        public NewResultEventWrapper(long timeStamp, Person person)
        {
            TimeStamp = timeStamp;
            Person = person;
        }
    }
}
