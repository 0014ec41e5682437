using System;
using System.IO;
using System.Drawing;

namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Draws lines, rectangles and text.
    /// Single A4 page or portion of A4 page.
    /// </summary>
    public interface IPrintPrimitive {
        
        /// <summary>
        /// Calculate the height of the element.
        /// </summary>
        float CalculateHeight(PrintEngine engine, Graphics graphics);
        
        /// <summary>
        /// Draw the element.
        /// </summary>
        void Draw(PrintEngine engine, Graphics graphics, Rectangle elementBounds);
        
        /// <summary>
        /// To be printed to file and not to printer.
        /// </summary>
        void Print(StreamWriter sw);

        /// <summary>
        /// To be printed to console or other text ouput.
        /// </summary>
        void Print(out string str);
        
        /// <summary>
        /// Percent bounds of columns.
        /// </summary>
        void GetColumnPercentages(out int start, out int end);

        /// <summary>
        /// Returns true if to be highlighted and not printed on thermo printer.
        /// </summary>
        bool IsHighlightLine();
    }
}
