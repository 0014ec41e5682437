/*
 * One row of output made of primitives placed side by side by column percentages. Its row height
 * comes from the first primitive, and a grouping element has no height and draws nothing. The
 * engine builds one per printable object and calls Print, which passes the element to that object,
 * then asks for heights, a multi-row height for keeping blocks together, and Draw; HTML output
 * concatenates each primitive's text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ObriRio.PrintingEngine
{
    public class PrintElement
    {
        /// <summary>
        /// True once SetRows or IncreaseRows has raised the count above 1; DoPrintPage then keeps
        /// that many rows together on one page.
        /// </summary>
        public bool IsMultirowElement()
        {
            if (rows > 1)
            {
                return true;
            }

            return false;
        }

        public void SetRows(int count)
        {
            rows = count;
        }

        public void IncreaseRows()
        {
            rows++;
        }

        /// <summary>
        /// Makes DoPrintPage start a new page before this element, unless nothing has been placed
        /// on the current page yet.
        /// </summary>
        public bool RequiresNewPage { get; set; }
        public bool IsGrouppingElement { get; set; }

        /// <summary>
        /// True with no print object, as for the header and footer, or when the object's exact type
        /// is EmptyPrintObject, so a derived type does not count. DoPrintPage skips such elements
        /// at a page start and does not count them as content.
        /// </summary>
        public bool Empty
        {
            get
            {
                if (_printObject == null)
                {
                    return true;
                }
                if (_printObject.GetType() == typeof (EmptyPrintObject))
                {
                    return true;
                }
                return false;
            }
        }

        private int rows = 1;

        private readonly IPrintable _printObject;
        private readonly List<IPrintPrimitive> _printPrimitives = new List<IPrintPrimitive>();

        public PrintElement()
        {
        }

        public PrintElement(IPrintable printObject)
        {
            _printObject = printObject;
        }

        /// <summary>
        /// Lets the object fill this element; an element with no object keeps only the primitives
        /// added to it directly.
        /// </summary>
        public void Print()
        {
            if (_printObject != null)
            {
                _printObject.Print(this);
            }
        }

        /// <summary>
        /// Joins each primitive's text with one space after each, the last one included. Unlike
        /// ToString it also works for elements without an object, which is how the header reaches
        /// HTML.
        /// </summary>
        public string ForceToString()
        {
            var all = "";
            var buf = "";
            foreach (var printPrimitive in _printPrimitives)
            {
                printPrimitive.Print(out buf);
                all = all + buf + " ";
            }

            return (all);
        }

        public override string ToString()
        {
            if (_printObject == null)
            {
                return "";
            }

            var all = "";
            var buf = "";
            foreach (var printPrimitive in _printPrimitives)
            {
                printPrimitive.Print(out buf);
                all = all + buf + " ";
            }

            return (all);
        }

        public void AddText(string buf, StringAlignment align, int startPercentage, int endPercentage)
        {
            var text = new PrintPrimitiveText(buf, align, startPercentage, endPercentage);
            AddPrimitive(text);
        }

        public void AddText(string buf, StringAlignment align, int startPercentage, int endPercentage,
                            bool includeSpaces)
        {
            var text = new PrintPrimitiveText(buf, align, startPercentage, endPercentage);
            text.includeSpaces = includeSpaces;
            AddPrimitive(text);
        }

        public void AddText(string buf, StringAlignment align, int startPercentage, int endPercentage, bool bold,
                            bool highlight)
        {
            var text = new PrintPrimitiveText(buf, align, startPercentage, endPercentage);
            text.bold = bold;
            text.highlight = highlight;
            AddPrimitive(text);
        }

        public void AddText(string buf, int startPercentage, int endPercentage)
        {
            var text = new PrintPrimitiveText(buf, startPercentage, endPercentage);
            AddPrimitive(text);
        }

        public void AddText(string buf, int startPercentage, int endPercentage, bool bold)
        {
            var text = new PrintPrimitiveText(buf, startPercentage, endPercentage);
            text.bold = bold;
            AddPrimitive(text);
        }

        public void AddPrimitive(IPrintPrimitive primitive)
        {
            _printPrimitives.Add(primitive);
        }

        /// <summary>
        /// Rows times the first primitive's height, for example 3 rows of 18 give 54; like
        /// CalculateHeight it needs at least one primitive.
        /// </summary>
        public float CalculateMultiRowHeight(PrintEngine engine, Graphics graphics)
        {
            return _printPrimitives[0].CalculateHeight(engine, graphics)*rows;
        }

        /// <summary>
        /// Only the first primitive is measured; with no primitives the list index throws.
        /// </summary>
        public float CalculateHeight(PrintEngine engine, Graphics graphics)
        {
            if (IsGrouppingElement)
            {
                return 0;
            }

            return _printPrimitives[0].CalculateHeight(engine, graphics);
        }

        public void Draw(PrintEngine engine, float yPos, Graphics graphics, Rectangle pageBounds)
        {
            // Group elements are not meant to be drawn
            if (IsGrouppingElement)
            {
                return;
            }

            var height = CalculateHeight(engine, graphics);

            foreach (var primitive in _printPrimitives)
            {
                // If any primitive is highlighted, the whole row across the page width is shaded
                // light grey once, before any text, so the text is drawn on top.
                if (primitive.IsHighlightLine())
                {
                    var left = pageBounds.Left + (pageBounds.Right - pageBounds.Left)*0/100.0;
                    var width = pageBounds.Left + (pageBounds.Right - pageBounds.Left)*100/100.0 - left;
                    
                    var rect = new Rectangle((int) left, (int) yPos, (int) width, (int) height);

                    graphics.FillRectangle(new SolidBrush(Color.FromArgb(230, 230, 230)), rect);

                    break;
                }
            }

            foreach (var primitive in _printPrimitives)
            {
                // Draw printprimitive text to its bounded area
                int start;
                int end;
                primitive.GetColumnPercentages(out start, out end);

                // Spans narrower than 1 percent, or reversed, are not drawn. Example: page bounds
                // from 100 to 700 and a span of 40 to 60 give a cell that starts at 340 and is 120
                // wide.
                if (end - start >= 1)
                {
                    var left = pageBounds.Left + (pageBounds.Right - pageBounds.Left)*(start/100.0);
                    var width = pageBounds.Left + (pageBounds.Right - pageBounds.Left)*(end/100.0) - left;
                    var rect = new Rectangle((int) left, (int) yPos, (int) width, (int) height);
                    primitive.Draw(engine, graphics, rect);
                }
            }
        }

        /// <summary>
        /// Writes each primitive's text with nothing between them.
        /// </summary>
        public void Print(StreamWriter sw)
        {
            foreach (IPrintPrimitive primitive in _printPrimitives)
            {
                primitive.Print(sw);
            }
        }
    }
}
