/*
 * Finds the first CategoryPrints in the list whose Name equals the given name, scanning in list
 * order.
 */
using System.Collections.Generic;
using ObriRio.CommunicationClasses;

namespace ObriRio.AnnouncerClient
{
    class AnnouncerControlCommon
    {
        public static CategoryPrints GetCategoryPrintByName(string name, List<CategoryPrints> results)
        {
            if(results != null)
            {
                foreach (CategoryPrints c in results)
                {
                    if (c.Name == name)
                    {
                        return c;
                    }
                }
            }
            // A null list and a list with no matching name both give null, so callers must check
            // the result.
            return null;
        }
    }
}
