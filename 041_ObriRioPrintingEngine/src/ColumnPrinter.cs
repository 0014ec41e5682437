/*
 * Holds one cell of text with its horizontal extent and alignment and writes it into a
 * PrintElement. For printer output the text goes between the start and end percentages, aligned
 * and optionally bold or highlighted. For HTML output it becomes a table cell spanning colSpan
 * columns or, when pre is set, the raw text across the full width.
 */
namespace ObriRio.PrintingEngine
{
    using ObriRio.DataAccessLayer;
    using System.Windows.Forms;
    using System.Drawing;
    public class ColumnPrinter : IPrintable
    {
        private int colSpan;
        private int startPercentage;
        private int endPercentage;
        private string text;
        private StringAlignment align;

        private PrintMedias printMedia;

        /// <summary>
        /// Public flags that callers set before Print. bold and highlight affect only printer
        /// output, and pre affects only HTML output.
        /// </summary>
        public bool bold = false;
        public bool highlight = false;
        public bool pre = false;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public PrintMedias PrintMedia
        {
            get { return printMedia; }
        }

        public ColumnPrinter(string text, int startPercentage, int endPercentage, int colSpan, StringAlignment align, PrintMedias printMedia)
        {
           
            this.text = text;
            this.startPercentage = startPercentage;
            this.endPercentage = endPercentage;
            this.colSpan = colSpan;
            this.align = align;
            this.printMedia = printMedia;
        }

        public string PrintText()
        {
            return "";
        }

        /// <summary>
        /// Returns the raw text without any layout, unlike Print(element), which always returns an
        /// empty string.
        /// </summary>
        public string Print()
        {
            return text;
        }

        public string Print(PrintElement element)
        {
            switch (this.printMedia)
            {
                case PrintMedias.EPrinter:
                    element.AddText(text, align, startPercentage, endPercentage, bold, highlight);
                    break;
                case PrintMedias.EHtml:
                    if (this.pre)
                    {
                        element.AddText(this.text, 0, 100);
                    }
                    else
                    {
                        // StringAlignment.Far maps to the "aright" class and any other alignment
                        // to a plain cell. The text is inserted without HTML encoding, so it may
                        // carry markup.
                        if (this.align == StringAlignment.Far) // right
                        {
                            element.AddText(string.Format("<td colspan=\"{0}\" class=\"aright\">", this.colSpan) + text + "</td>", 0, 100);
                        }
                        else// left
                        {
                            element.AddText(string.Format("<td colspan=\"{0}\">", this.colSpan) + text + "</td>", 0, 100);
                        }
                    }
                    break;
            }

            return "";
        }

    }
}
