/*
 * Extends NewResultsWrapper with one split for one person: its order, time and control id. The
 * person is the single entry of the base person list. Equality is inherited, so splits compare by
 * category and subcategory only.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewSplitTimeWrapper : NewResultsWrapper
    {
        private int splitOrder = -1;
        private int time = -1;
        public int controlpointId = -1;
        public int SplitOrder
        {
            get { return splitOrder; }
        }
        public int Time
        {
            get { return time; }
        }
        /// <summary>
        /// Returns the first listed person, or -1 if the list has been emptied through Persons.
        /// </summary>
        public int PersonId
        {
            get
            {
                if (Persons.Count>0)
                {
                    return Persons[0];
                }
                return -1;
            }
        }
        public int ControlpointId
        {
            get { return controlpointId; }
        }

        public NewSplitTimeWrapper(int categoryId, int subCategoryId, int personId, int splitOrder, int time, int controlpointId)
            : base(categoryId, subCategoryId, personId)
        {
            this.splitOrder = splitOrder;
            this.time = time;
            this.controlpointId = controlpointId;
        }
    }
}
