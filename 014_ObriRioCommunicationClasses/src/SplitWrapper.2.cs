using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object ties a person and split time to the same object.
    /// It can be delivered to GUI for processing
    /// </summary>
    [Serializable]
    public class SplitWrapper
    {
        // Person that has finished
        private int personId;

        // 1 For first split point, 2 for second and so on
        private int splitPointOrder;
        private Person p;
        private string timePointName;

        public int PersonId { get { return this.personId; } }

        public int SplitPointOrder { 
            get { 
                return this.splitPointOrder; 
            } 
        }

        public Person Competitor
        {
            get { return this.p; }
        }

        public string TimePointName { get { return this.timePointName; } }

        /// <summary>
        /// Create a new split wrapper
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="splitPointOrder"></param>
        public SplitWrapper(int personId, int splitPointOrder) {
            this.personId = personId;
            this.splitPointOrder = splitPointOrder;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p"></param>
        /// <param name="splitPointOrder"></param>
        /// <param name="timePointName"></param>
        public SplitWrapper(Person p, int splitPointOrder, string timePointName) {
            this.p = p;
            this.personId = p.Id;
            this.splitPointOrder = splitPointOrder;
            this.timePointName = timePointName;
        }
    }
}
