/*
 * One piece of text placed within a span of the page width given as start and end percentages. Its
 * height is one line of the engine's font, bold when bold is set, and the page-number token is
 * replaced just before drawing; the text and HTML outputs give the raw text.
 */
using System.Drawing;
using System.IO;

namespace ObriRio.PrintingEngine
{
    public class PrintPrimitiveText : IPrintPrimitive
    {
        /// <summary>
        /// These fields are set after construction by PrintElement's AddText overloads; highlight
        /// makes the element shade its whole row.
        /// </summary>
        public bool highlight;
        public bool bold;
        public bool includeSpaces;

        private readonly int endPercentage;

        private readonly StringAlignment alignment;

        private readonly int startPercentage;

        private readonly string text;

        public PrintPrimitiveText(string buf, int startPercentage, int endPercentage)
        {
            text = buf;
            alignment = StringAlignment.Near;
            this.startPercentage = startPercentage;
            this.endPercentage = endPercentage;
        }

        public PrintPrimitiveText(string buf, StringAlignment alignment, int startPercentage, int endPercentage)
        {
            text = buf;
            this.alignment = alignment;
            this.startPercentage = startPercentage;
            this.endPercentage = endPercentage;
        }

        public bool IsHighlightLine()
        {
            return highlight;
        }

        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            if (bold)
            {
                var font = new Font(engine.PrintFont.FontFamily, engine.PrintFont.Size, FontStyle.Bold);
                return font.GetHeight(graphics);
            }

            return engine.PrintFont.GetHeight(graphics);
        }

        public void Draw(PrintEngine engine, Graphics graphics, Rectangle elementBounds)
        {
            var format = new StringFormat();
            // Counts trailing spaces when aligning, so centred or right-aligned text keeps its
            // padding.
            if (includeSpaces)
            {
                format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
            }

            format.Alignment = alignment;
            var use_font = engine.PrintFont;

            if (bold)
            {
                use_font = new Font(engine.PrintFont.FontFamily, engine.PrintFont.Size, FontStyle.Bold);
            }

            // Text wraps inside the cell rectangle, and anything that falls outside it is cut off.
            graphics.DrawString(engine.ReplaceTokens(text), use_font, engine.PrintBrush, elementBounds, format);
        }

        public void Print(StreamWriter sw)
        {
            // Written as is, so a page-number token stays unreplaced in HTML.
            sw.Write(text);
        }

        public void Print(out string str)
        {
            str = text;
        }

        public void GetColumnPercentages(out int start, out int end)
        {
            start = startPercentage;
            end = endPercentage;
        }
    }
}
