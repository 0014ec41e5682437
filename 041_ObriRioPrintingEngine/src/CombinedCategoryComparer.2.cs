/*
 * Orders combined categories by checking days 1 to dayCount in turn and stopping at the first day
 * on which either one exists. If only one exists that day, it sorts first; if both do, that day's
 * category OrderNumber decides; if neither exists on any day, the result is 0.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class CombinedCategoryComparer: IComparer<CombinedCategory>
    {
        private int dayCount = 1;
        public CombinedCategoryComparer(int dayCount)
        {
            this.dayCount = dayCount;
        }
        public int Compare(CombinedCategory x, CombinedCategory y)
        {
            for (int i = 1; i <= dayCount; i++)
            {
                if (x.ExistsOnDay(i) && y.ExistsOnDay(i))
                {
                    // Categories is keyed by day number, so day i reads Categories[i].
                    return x.Categories[i].OrderNumber.CompareTo(y.Categories[i].OrderNumber);
                }
                else if (x.ExistsOnDay(i) && !y.ExistsOnDay(i))
                {
                    return -1;
                }
                else if (!x.ExistsOnDay(i) && y.ExistsOnDay(i))
                {
                    return 1;
                }
            }// end for each day

            //days are equal
            return 0;

        }
    }// end CombinedCategoryComparer

}
