/*
 * Header print object that renders its text in bold. Each constructor forwards to the matching
 * HeaderPrintObject constructor and then sets the inherited protected bold flag.
 * HeaderPrintObject.Print passes that flag to AddText only for printer media, so HTML output is
 * the same as for a plain header.
 */
using System;

namespace ObriRio.PrintingEngine
{
    public class BoldHeaderPrintObject : HeaderPrintObject
    {
        public BoldHeaderPrintObject(String buf, Boolean preTag, int start, int end, PrintMedias media)
            : base(buf, preTag, start, end, media)
        {
            bold = true;
        }
        public BoldHeaderPrintObject(String buf, Boolean preTag, string section, PrintMedias media, Boolean requiresNewPage)
            : base(buf, preTag, section, media, requiresNewPage)
        {
            bold = true;
        }
        public BoldHeaderPrintObject(String buf, Boolean preTag, PrintMedias media, Boolean requiresNewPage)
            : base(buf, preTag, media, requiresNewPage)
        {
            bold = true;
        }
        public BoldHeaderPrintObject(String buf, Boolean preTag, PrintMedias media)
            : base(buf, preTag, media)
        {
            bold = true;
        }
        public BoldHeaderPrintObject(String buf, Boolean preTag, int start, int end, PrintMedias media, Boolean requiresNewPage)
            : base(buf, preTag, start, end, media)
        {
            bold = true;
            // The base constructor that takes start and end has no page-break parameter, so the
            // flag is assigned to the inherited protected field after the base constructor has
            // run.
            this.requiresNewPage = requiresNewPage;
        }
    }
}
