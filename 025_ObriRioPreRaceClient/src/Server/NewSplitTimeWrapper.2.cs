/*
 * Extends the result wrapper with one split's order and time, both -1 until the constructor sets
 * them. PersonId returns the first entry of Persons, or -1 if the list is empty. Equality is
 * inherited, so split order and time take no part in it.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class NewSplitTimeWrapper : NewResultsWrapper
    {
        private int splitOrder=-1, time=-1;

        public int SplitOrder
        {
            get
            {
                return this.splitOrder;
            }
        }

        public int Time
        {
            get
            {
                return this.time;
            }
        }
        
        public int PersonId
        {
            get
            {
                if (this.Persons.Count > 0)
                {
                    return this.Persons[0];
                }
                return -1;
            }
        }

        public NewSplitTimeWrapper(int categoryId, int subCategoryId, int personId, int splitOrder, int time)
            : base(categoryId, subCategoryId, personId)
        {
            this.splitOrder = splitOrder;
            this.time = time;
        }

    }
}
