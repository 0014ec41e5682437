/*
 * Draws a punch-card style grid of 15 rows by 10 circles inside a fixed 130 by 252 box at the
 * element's top-left corner. Cells are numbered row times 10 plus column; a circle appears where
 * the index is requested, and an X replaces it where that index is also listed as missing. It
 * reports zero height, claims the left half of the columns and writes nothing to text or HTML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public class PrintPrimitiveCheckCard : IPrintPrimitive
    {
        private readonly IList<int> _printIndexes;
        private readonly IList<int> _missingPrintIndexes;

        /// <summary>
        /// Both collections are copied, so later changes by the caller do not affect drawing.
        /// </summary>
        public PrintPrimitiveCheckCard(IReadOnlyCollection<int> printIndexes, IReadOnlyCollection<int> missingPrintIndexes)
        {
            _printIndexes = new List<int>(printIndexes);
            _missingPrintIndexes = new List<int>(missingPrintIndexes);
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
            using (Pen pen = new Pen(Color.Black, 1))
            {
                using (var brush = new SolidBrush(Color.Black))
                {
                    var width = 130;
                    var height = 252;

                    graphics.DrawLine(pen,
                                      elementBounds.Left,
                                      elementBounds.Top,
                                      elementBounds.Left + width,
                                      elementBounds.Top); // Top line
                    graphics.DrawLine(pen,
                                      elementBounds.Left,
                                      elementBounds.Top,
                                      elementBounds.Left,
                                      elementBounds.Top + height);
                    graphics.DrawLine(pen,
                                      elementBounds.Left + width,
                                      elementBounds.Top,
                                      elementBounds.Left + width,
                                      elementBounds.Top + height);
                    graphics.DrawLine(pen,
                                      elementBounds.Left,
                                      elementBounds.Top + height,
                                      elementBounds.Left + width,
                                      elementBounds.Top + height); // Last line

                    // start_y is advanced before each row, so the first row sits 15.5 + 11.8 =
                    // 27.3 units below the top; rows are 11.8 apart and columns 11.7 apart,
                    // starting 7 in from the left.
                    float start_x = elementBounds.Left;
                    float start_y = elementBounds.Top + 15.5f;
                    float elipseWidth = 10.2f;
                    float elipseHeight = 10.2f;
                    int index = 0;

                    for (int row = 0; row < 15; row++)
                    {
                        start_y += elipseHeight + (1.6f);
                        start_x = elementBounds.Left + 7;
                        for (int col = 0; col < 10; col++)
                        {
                            // Cells 0 and 9 are always marked even if not requested. Example:
                            // index 12 is row 1, column 2, drawn at x = left + 7 + 2 x 11.7 = left
                            // + 30.4 and y = top + 39.1. A missing index that is neither requested
                            // nor 0 or 9 draws nothing.
                            if (_printIndexes.Contains(index) || index == 0 || index == 9)
                            {
                                // Draw missing check card values with X.
                                if (_missingPrintIndexes.Contains(index))
                                {
                                    graphics.DrawString("X",
                                                        SystemFonts.DefaultFont,
                                                        brush,
                                                        start_x,
                                                        start_y);
                                }
                                else
                                {
                                    graphics.DrawEllipse(pen, start_x, start_y, elipseWidth, elipseHeight);
                                }
                            }

                            start_x += elipseWidth + (1.5f);
                            index++;
                        }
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

        /// <summary>
        /// Claims only the left half of the page width; the box itself is drawn at a fixed size.
        /// </summary>
        public void GetColumnPercentages(out int start, out int end)
        {
            start = 0;
            end = 50;
        }
    }
}
