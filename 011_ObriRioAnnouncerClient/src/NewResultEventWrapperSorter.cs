/*
 * Orders NewResultEventWrapper instances by ascending TimeStamp, so earlier results come first.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.AnnouncerClient
{
    public class NewResultEventWrapperSorter : IComparer<CommunicationClasses.NewResultEventWrapper>
    {
        /// <summary>
        /// Implements IComparer
        /// </summary>
        public int Compare(CommunicationClasses.NewResultEventWrapper x, CommunicationClasses.NewResultEventWrapper y)
        {
            return x.TimeStamp.CompareTo(y.TimeStamp);
        }
    }
}
