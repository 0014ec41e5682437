/*
 * Orders combined categories by the first day, from 1 to dayCount, on which either of them exists.
 * If both exist on that day, that day's category order numbers decide; if only one does, it comes
 * first.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class CombinedCategoryComparer : IComparer<CombinedCategory>
    {
        private int dayCount = 1;

        public CombinedCategoryComparer(int dayCount)
        {
            this.dayCount = dayCount;
        }

        public int Compare(CombinedCategory x, CombinedCategory y)
        {
            // Example: x on day 1 and y only from day 2 puts x first; if neither exists on any
            // counted day, or dayCount is below 1, they compare equal.
            for (int i = 1; i <= dayCount; i++)
            {
                if (x.ExistsOnDay(i) && y.ExistsOnDay(i))
                {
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
            }
            return 0;
        }
    }
}
