/*
 * Prints two strings side by side as a pair of columns. For printer media both strings go straight
 * to the element as positioned text. For HTML they are encoded and written either as preformatted
 * text ending in a newline, or as one table row that may carry an empty spanning cell before or
 * after the pair. Which path is taken depends on the media and pre flag fixed by the constructor.
 */
using System;
using ObriRio.UtilityClasses;
using System.Drawing;
using System.Net;

namespace ObriRio.PrintingEngine
{
    public class DataPairPrintObject : IPrintable
    {
        private string data1;
        private string data2;
        private int start1;
        private int start2;
        /// <summary>
        /// The sign of colSpan picks where the empty spanning cell goes: -2 emits &lt;td
        /// colspan="2"&gt;&lt;/td&gt; before the pair, 2 emits it after, and 0 emits none.
        /// </summary>
        private int colSpan;
        /// <summary>
        /// Only the third constructor sets pre; otherwise it stays false and HTML output is built
        /// as a table row.
        /// </summary>
        private bool pre;
        /// <summary>
        /// Left at the enum default, StringAlignment.Near, unless the second constructor is used,
        /// so only that constructor can produce right-aligned HTML cells.
        /// </summary>
        StringAlignment alignment;
        PrintMedias media;
        public DataPairPrintObject(string buf1, string buf2, int buf1Start, int buf2Start, int colSpan, PrintMedias media)
        {
            data1 = buf1;
            data2 = buf2;
            start1 = buf1Start;
            start2 = buf2Start;
            this.colSpan = colSpan;
            this.media = media;
        }

        /// <summary>
        /// Lets you set the stringalignment for printing the strings in both cells, eg. Right or left alignment
        /// </summary>
        public DataPairPrintObject(string buf1, string buf2, StringAlignment alignmentForBoth, int buf1Start, int buf2Start, int colSpan, PrintMedias media)
        {
            data1 = buf1;
            data2 = buf2;
            start1 = buf1Start;
            start2 = buf2Start;
            alignment = alignmentForBoth;
            this.colSpan = colSpan;
            this.media = media;
        }

        public DataPairPrintObject(string buf1, string buf2, int buf1Start, int buf2Start, int colSpan, bool pre, PrintMedias media)
        {
            data1 = buf1;
            data2 = buf2;
            start1 = buf1Start;
            start2 = buf2Start;
            this.colSpan = colSpan;
            this.media = media;
            this.pre = pre;
        }

        #region IPrintable Members

        public String PrintText()
        {
            return "";
        }

        public String Print(PrintElement element)
        {
            // Media other than EPrinter and EHtml add nothing to the element.
            switch (media)
            {
                case PrintMedias.EPrinter:
                    // The second column starts where the first ends: with start1 10 and start2 50
                    // the texts occupy 10–50 and 50–100. Printer text is not HTML-encoded.
                    element.AddText(data1, alignment, start1, start2);
                    element.AddText(data2, alignment, start2, 100);
                    break;
                case PrintMedias.EHtml:
                    if (pre)
                    {
                        element.AddText(WebUtility.HtmlEncode(data1), alignment, start1, start2);
                        element.AddText(WebUtility.HtmlEncode(data2), alignment, start2, 100);
                        // The newline at position 100–100 ends the preformatted line so the next
                        // pair starts on its own line.
                        element.AddText(Utilities.NewLine(), 100, 100);
                    }
                    else
                    {
                        element.AddText("<tr>\r\n", 0, 100);
                        if (colSpan < 0)
                        {
                            element.AddText(@"<td colspan=""" + (-colSpan) + @""">" + @"</td>", 0, 100);
                            AddText(element);
                        }
                        else if (colSpan > 0)
                        {
                            AddText(element);
                            element.AddText(@"<td colspan=""" + colSpan + @""">" + @"</td>", 0, 100);
                        }
                        else
                        {
                            AddText(element);
                        }
                        element.AddText("\r\n</tr>", 0, 100);
                    }
                    break;
            }
            return "";
        }

        #endregion

        private void AddText(PrintElement element)
        {
            // Only Far adds the aright class; Near and Center both produce plain cells.
            if (alignment == StringAlignment.Far)
            {
                element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(data1) + "</td>", start1, start2);
                element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(data2) + "</td>", start2, 100);
            }
            else
            {
                element.AddText("<td>" + WebUtility.HtmlEncode(data1) + "</td>", start1, start2);
                element.AddText("<td>" + WebUtility.HtmlEncode(data2) + "</td>", start2, 100);
            }
        }
    }
}
