/*
 * Small list helpers; Swap exchanges two items of a list in place (used for relay leg switches).
 */
using System.Collections.Generic;

namespace ObriRio.UtilityClasses
{
    public static class StringUtilities
    {
        public static void Swap<T>(IList<T> list, int index1, int index2)
        {
            T item = list[index1];
            list[index1] = list[index2];
            list[index2] = item;
        }
    }
}
