/*
 * Orders NewResultEventWrapper items by ascending TimeStamp, so a list sorted with it runs from
 * the earliest event to the latest.
 */
using System;
using System.Collections.Generic;
using ObriRio.CommunicationClasses;

namespace ObriRio.AnnouncerClient
{
    public class NewResultEventWrapperSorter : IComparer<NewResultEventWrapper>
    {
        public NewResultEventWrapperSorter()
        {
        }

        public int Compare(NewResultEventWrapper x, NewResultEventWrapper y)
        {
            // sorts by timestamp
            return x.TimeStamp.CompareTo(y.TimeStamp);
        }
    }
}
