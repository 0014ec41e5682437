/*
 * Compares file paths by their names without extension, read as long integers. Numeric names sort
 * in descending order; for example, "12.xml" comes before "5.xml", because comparing 5 with 12
 * returns 1. Any non-numeric name sorts before every numeric name, and two non-numeric names
 * compare as equal.
 */
using System.Collections.Generic;
using System.IO;

namespace ObriRio.AnnouncerClient
{
    public class NumericFileNameSorter : IComparer<string>
    {
        public int Compare(string filePath1, string filePath2)
        {
            string fn1 = Path.GetFileNameWithoutExtension(filePath1);
            string fn2 = Path.GetFileNameWithoutExtension(filePath2);

            long l1;
            long l2;
            if (long.TryParse(fn1, out l1))
            {
                if (long.TryParse(fn2, out l2))
                {
                    if (l1 < l2)
                    {
                        return 1;
                    }
                    else if (l1 > l2)
                    {
                        return -1;
                    }
                    return 0;
                }
                // Only the first name is numeric, so the first path is placed after the second.
                return 1;  
            }
            else if (long.TryParse(fn2, out l2))
            {
                return -1;
            }
            return 0;
        }
    }
}
