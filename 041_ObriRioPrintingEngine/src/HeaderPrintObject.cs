/*
 * Starts a printed section with a heading. Print first passes samePageRows to the element's
 * SetRows; the value starts at 1 and grows only through IncreaseSamePageCount. For printer media
 * it then sets the page-break flag and adds the header between start and end (20 and 100 by
 * default) with the bold flag. For HTML it emits an h2, with an id when section is not empty,
 * followed by an opening <pre> or <table> that EndPrintObject is expected to close.
 */
using System;
using System.Net;
using ObriRio.PrintingEngine;

namespace ObriRio.PrintingEngine
{
    public class HeaderPrintObject : IPrintable
    {
        /// <summary>
        /// Protected so BoldHeaderPrintObject can turn it on; it only affects printer output.
        /// </summary>
        protected Boolean bold = false;
        private String header;
        private Boolean preTag = false;
        private int start = 20;
        private int end = 100;
        private PrintMedias media = 0;
        /// <summary>
        /// Read at each Print call, so increases made after Print take effect only on a later
        /// Print.
        /// </summary>
        private int samePageRows = 1;
        private string section = "";
        /// <summary>
        /// Protected so the BoldHeaderPrintObject constructor can set it when the base constructor
        /// it calls has no such parameter; used only for printer media.
        /// </summary>
        protected Boolean requiresNewPage = false;

        public HeaderPrintObject(String buf, Boolean preTag, PrintMedias media)
        {
            header = buf;
            this.preTag = preTag;
            this.media = media;
        }

        public HeaderPrintObject(String buf, Boolean preTag, string section, PrintMedias media, Boolean requiresNewPage)
        {
            header = buf;
            this.media = media;
            this.section = section;
            this.preTag = preTag;
            this.requiresNewPage = requiresNewPage;
        }

        public HeaderPrintObject(String buf, Boolean preTag, PrintMedias media, Boolean requiresNewPage)
        {
            header = buf;
            this.media = media;
            this.preTag = preTag;
            this.requiresNewPage = requiresNewPage;
        }

        public HeaderPrintObject(String buf, Boolean preTag, int start, int end, PrintMedias media)
        {
            header = buf;
            this.preTag = preTag;
            this.start = start;
            this.end = end;
            this.media = media;
        }

        // remember to change the original element before increasing
        public void IncreaseSamePageCount()
        {
            samePageRows++;
        }

        // remember to change the original element before increasing
        public void IncreaseSamePageCount(int count)
        {
            samePageRows += count;
        }
        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            element.SetRows(samePageRows);
            switch (media)
            {
                case PrintMedias.EPrinter:
                    element.RequiresNewPage = requiresNewPage;
                    element.AddText(header, start, end, bold);
                    break;
                case PrintMedias.EHtml:
                    // Both the section id and the header text are HTML-encoded; only the form
                    // without an id is preceded by a line break.
                    if (section == "")
                        element.AddText("\r\n<h2>" + WebUtility.HtmlEncode(header) + "</h2>\r\n", 0, 100);
                    else
                        element.AddText("<h2 id=\""+WebUtility.HtmlEncode(section)+"\">" + WebUtility.HtmlEncode(header) + "</h2>\r\n", 0, 100);
                    if (preTag)
                    {
                        element.AddText("\r\n<pre>", 0, 100);
                    }else
                        element.AddText("\r\n<table>\r\n",0, 100);
                    break;
            }
            return "";
        }

        #endregion
    }
}
