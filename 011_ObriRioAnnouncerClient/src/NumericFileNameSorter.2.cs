/*
 * Compares file paths by their names without extension, read as 64-bit integers. Numeric names are
 * ordered from highest to lowest, and every non-numeric name sorts ahead of all numeric ones.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.AnnouncerClient
{
    public class NumericFileNameSorter : IComparer<String>
    {
        public NumericFileNameSorter()
        {
        }

        public int Compare(String filePath1, String filePath2)
        {
            // Directory and extension are dropped, so "a/7.txt" and "b/7.dat" both parse as 7 and
            // compare equal.
            String fileName1 = System.IO.Path.GetFileNameWithoutExtension(filePath1);
            String fileName2 = System.IO.Path.GetFileNameWithoutExtension(filePath2);

            long longFileName1;
            long longFileName2;

            // sorts by file name, higher numbers first

            if (Int64.TryParse(fileName1, out longFileName1))
            {
                if (Int64.TryParse(fileName2, out longFileName2))
                {
                    // This gives descending order: for names 12 and 9, 12 > 9 returns -1, so 12
                    // sorts ahead of 9.
                    if (longFileName1 < longFileName2)
                    {
                        return 1;
                    }
                    else if (longFileName1 > longFileName2)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 1; // file1 is number, file2 not. Number goes after.
                }
            }
            else
            {
                if (Int64.TryParse(fileName2, out longFileName2))
                {
                    return -1; // file2 is number, file1 not. Number goes after.
                }
                else
                {
                    // Two non-numeric names compare equal, so their relative order is left to the
                    // sorting algorithm.
                    return 0;
                }
            }
        }
    }
}
