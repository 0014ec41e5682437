/*
 * Takes up one line of the engine's font and, when asked, draws a horizontal rule through the
 * middle of its cell; it writes nothing to text or HTML.
 */
using System;
using System.Drawing;
using System.IO;

namespace ObriRio.PrintingEngine
{
    public class PrintPrimitiveEmptyLine : IPrintPrimitive
    {
        private bool drawLine;

        public PrintPrimitiveEmptyLine()
        {
        }

        public PrintPrimitiveEmptyLine(bool drawLine)
        {
            this.drawLine = drawLine;
        }

        public bool IsHighlightLine()
        {
            return false;
        }

        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            // Uses the engine's current font, so changing the font also changes the spacing of
            // blank lines.
            return engine.PrintFont.GetHeight(graphics);
        }

        public void Draw(PrintEngine engine, Graphics graphics, Rectangle elementBounds)
        {
            // The rule sits at half the cell height, rounded: for a height of 19 it is 10 below
            // the top, since 9.5 rounds to the even 10.
            if (drawLine)
            {
                graphics.DrawLine(new Pen(engine.PrintBrush),
                                  elementBounds.Left,
                                  elementBounds.Top + Convert.ToInt32(elementBounds.Height/2.0),
                                  elementBounds.Right,
                                  elementBounds.Top + Convert.ToInt32(elementBounds.Height/2.0));
            }
        }

        public void Print(StreamWriter sw)
        {
        }

        public void Print(out string str)
        {
            str = "";
        }

        public void GetColumnPercentages(out int start, out int end)
        {
            start = 0;
            end = 100;
        }
    }
}
