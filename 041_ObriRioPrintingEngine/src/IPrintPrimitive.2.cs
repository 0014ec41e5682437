/*
 * A layout primitive is measured and drawn with GDI+ through a PrintEngine, or written out as text
 * to a stream or string.
 */
using System.Drawing;
using System.IO;

namespace ObriRio.PrintingEngine
{
    public interface IPrintPrimitive
    {
        float CalculateHeight(PrintEngine engine, Graphics graphics);
        void Draw(PrintEngine engine, Graphics graphics, Rectangle elementBounds);
        void Print(StreamWriter sw);
        void Print(out string str);
        void GetColumnPercentages(out int start, out int end);
        bool IsHighlightLine();
    }
}
