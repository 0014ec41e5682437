/*
 * Printable that emits no text itself: Print wraps the dictionary stored at construction in a
 * PrintPrimitiveCheckCardCodes primitive and adds it to the element, whatever the media, and both
 * Print and PrintText return an empty string.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public class CheckCardNumbersPrintObject : IPrintable
    {
        private Dictionary<int, int> indexes;

        public CheckCardNumbersPrintObject(Dictionary<int, int> indexes)
        {
            this.indexes = indexes;
        }
        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            element.AddPrimitive(new PrintPrimitiveCheckCardCodes(indexes));
            return "";
        }

        #endregion
    }
}
