/*
 * Serializable notice that a competitor reached a split point, identified by person id and split
 * order and optionally carrying the Person and time point name. Only TimeStamp can be set after
 * construction.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class SplitWrapper
    {
        public int PersonId { get; private set; }
        public int SplitPointOrder { get; private set; }
        public Person Competitor { get; private set; }
        public string TimePointName { get; private set; }

 
        public long TimeStamp { get; set; }

        public SplitWrapper(int personId, int splitPointOrder)
        {
            PersonId = personId;
            SplitPointOrder = splitPointOrder;
        }

        public SplitWrapper(Person p, int splitPointOrder, string timePointName)
        {
            Competitor = p;
            // PersonId is read from p, so p must not be null.
            PersonId = p.Id;
            SplitPointOrder = splitPointOrder;
            TimePointName = timePointName;
        }
 
    }
}
