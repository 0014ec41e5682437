/*
 * Closes a section opened by HeaderPrintObject. For HTML it emits </pre> or </table>, depending on
 * preTag; for printer media it adds an empty-line primitive; other media add nothing.
 */
using System;

namespace ObriRio.PrintingEngine
{
    public class EndPrintObject : IPrintable
    {
        PrintMedias media;
        bool preTag;
        public EndPrintObject(bool preTag, PrintMedias media)
        {
            this.media = media;
            // preTag must match the value given to the opening header, or the closing tag will not
            // match the opened <pre> or <table>.
            this.preTag = preTag;
        }

        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            switch (media)
            {
                case PrintMedias.EHtml:
                    if (preTag)
                    {
                        element.AddText("</pre>\r\n", 0, 100);
                    }
                    else
                    {
                        element.AddText("\r\n</table>\r\n", 0, 100);
                    }
                    break;
                case PrintMedias.EPrinter:
                    element.AddPrimitive(new PrintPrimitiveEmptyLine());
                    break;
            }
            return "";
        }

        #endregion
    }
}
