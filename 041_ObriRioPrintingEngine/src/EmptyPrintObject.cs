/*
 * Printable for a blank line. HTML media gets a bare newline; every other media gets an empty-line
 * primitive carrying the drawLine flag.
 */
using System;
using ObriRio.PrintingEngine;

namespace ObriRio.PrintingEngine
{
    public class EmptyPrintObject : IPrintable
    {
        private bool drawLine;

        private PrintMedias printMedia;

        public EmptyPrintObject(PrintMedias printMedia)
        {
            this.printMedia = printMedia;
        }

        public EmptyPrintObject() { }

        public EmptyPrintObject(bool drawLine)
        {
            this.drawLine = drawLine;
        }
        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            // drawLine is set only by the bool constructor, which leaves printMedia unset, so an
            // object built with EHtml never draws a line.
            if(printMedia == PrintMedias.EHtml)
            {
                element.AddText("\n", 0, 100);
            }else
                element.AddPrimitive(new PrintPrimitiveEmptyLine(drawLine));
            return "";
        }

        #endregion
    }
}
