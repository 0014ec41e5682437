/*
 * Printable that passes two index lists to a PrintPrimitiveCheckCard primitive. The constructor
 * stores both list references as given, Print adds a new primitive to the element on every call
 * regardless of media, and both Print and PrintText return an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public class CheckCardPrintObject : IPrintable
    {
        List<int> printIndexes;
        List<int> missingPrintIndexes;
        public CheckCardPrintObject(List<int> indexes, List<int> missingIndexes)
        {
            printIndexes = indexes;
            missingPrintIndexes = missingIndexes;
        }
        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            element.AddPrimitive(new PrintPrimitiveCheckCard(printIndexes, missingPrintIndexes));
            return "";
        }

        #endregion
    }
}
