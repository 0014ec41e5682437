/*
 * Draws a fixed grid of check codes: a 270 by 385 box placed 270 units below the element's top,
 * holding 15 rows of 10 cells spaced 25 units apart. It reports a height of zero, so an element
 * led by it takes no vertical space, and it writes nothing to text or HTML.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ObriRio.PrintingEngine
{
    public class PrintPrimitiveCheckCardCodes : IPrintPrimitive
    {
        /// <summary>
        /// Maps a cell index (row times 10 plus column, 0 to 149) to the code printed in that cell;
        /// cells without a key stay blank.
        /// </summary>
        private readonly Dictionary<int, int> printCodes;

        public PrintPrimitiveCheckCardCodes(Dictionary<int, int> printCodes)
        {
            this.printCodes = printCodes;
        }

        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            return 0;
        }

        public bool IsHighlightLine()
        {
            return false;
        }

        public void Draw(PrintEngine engine, Graphics graphics, Rectangle elementBounds)
        {
            // Draw check card.

            var leftMargin = 20;
            // Codes start 20 units in from the element's left edge, while the box lines start at
            // the edge itself.
            var checkRect = new Rectangle(elementBounds.X + leftMargin, elementBounds.Y + 270, elementBounds.Width - leftMargin, elementBounds.Height);

            using (var pen = new Pen(Color.Black, 1))
            {
                using (var font = new Font("Arial", 12))
                {
                    int width = 250;
                    int height = 385;

                    graphics.DrawLine(pen, checkRect.Left - leftMargin, checkRect.Top, checkRect.Left + width, checkRect.Top); // Top line
                    graphics.DrawLine(pen, checkRect.Left - leftMargin, checkRect.Top, checkRect.Left - leftMargin, checkRect.Top + height);
                    graphics.DrawLine(pen, checkRect.Left + width, checkRect.Top, checkRect.Left + width, checkRect.Top + height);
                    graphics.DrawLine(pen, checkRect.Left - leftMargin, checkRect.Top + height, checkRect.Left + width, checkRect.Top + height); // Last line

                    var f = new StringFormat();
                    f.Alignment = StringAlignment.Center;

                    // Print codes.
                    int x = checkRect.Left;
                    int y = checkRect.Top;
                    int i = 0;
                    for (int row = 0; row < 15; row++)
                    {
                        for (int col = 0; col < 10; col++)
                        {
                            // Cells 0 and 9 always show 0, whatever the dictionary holds. Other
                            // cells, for example index 23 (row 2, column 3), are drawn 75 across
                            // and 50 down from the grid origin, centred on that point.
                            if (i == 0 || i == 9)
                            {
                                graphics.DrawString("0", font, engine.PrintBrush, x, y, f);
                            }
                            else if (printCodes.ContainsKey(i))
                            {
                                graphics.DrawString(printCodes[i].ToString(), font, engine.PrintBrush, x, y, f);
                            }

                            x += 25;
                            i++;
                        }

                        y += 25;
                        x = checkRect.Left;
                    }
                }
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
