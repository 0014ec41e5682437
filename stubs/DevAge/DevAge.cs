// Stand-in for DevAge: drawing helpers and editor controls used by the SourceGrid stand-in (over WinForms).
using System;
using System.Drawing;

namespace DevAge.Drawing
{
    /// <summary>
    /// Drawing helpers and value editors for the grid code. GraphicsCache only holds the Graphics
    /// and clip rectangle it is given, and its Dispose is empty. ToStringFormat maps an alignment's
    /// flag bits to horizontal and vertical StringFormat alignment.
    /// </summary>
    public enum ContentAlignment
    {
        TopLeft = 1, TopCenter = 2, TopRight = 4,
        MiddleLeft = 16, MiddleCenter = 32, MiddleRight = 64,
        BottomLeft = 256, BottomCenter = 512, BottomRight = 1024
    }

    /// <summary>Wraps the Graphics a cell or grid paints on.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics, Rectangle clipRectangle)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
        }
        public Graphics Graphics { get; private set; }
        public Rectangle ClipRectangle { get; private set; }
        public SolidBrush BrushsCache(Color color) { return new SolidBrush(color); }
        public void Dispose() { }

        public static StringFormat ToStringFormat(ContentAlignment a)
        {
            StringFormat f = new StringFormat();
            int v = (int)a;
            f.Alignment = (v & (2 | 32 | 512)) != 0 ? StringAlignment.Center : (v & (4 | 64 | 1024)) != 0 ? StringAlignment.Far : StringAlignment.Near;
            f.LineAlignment = v < 16 ? StringAlignment.Near : v < 256 ? StringAlignment.Center : StringAlignment.Far;
            return f;
        }
    }
}

namespace DevAge.Drawing.VisualElements
{
    public interface IVisualElement { }
}

namespace DevAge.Drawing.Prototypes
{
    public interface IPrototype { }
}

namespace DevAge.Windows.Forms
{
    /// <summary>Text box that exposes its content converted to ValueType.</summary>
    public class DevAgeTextBox : System.Windows.Forms.TextBox
    {
        public Type ValueType { get; set; } = typeof(string);
        public object Value
        {
            get
            {
                if (ValueType == null || ValueType == typeof(string)) return Text;
                if (Text.Trim() == "") return null;
                return Convert.ChangeType(Text, ValueType);
            }
            set { Text = value == null ? "" : Convert.ToString(value); }
        }
    }

    public class DevAgeComboBox : System.Windows.Forms.ComboBox
    {
        public Type ValueType { get; set; } = typeof(string);
        public object Value
        {
            get { return SelectedItem ?? (object)Text; }
            set { SelectedItem = value; if (SelectedItem == null) Text = value == null ? "" : Convert.ToString(value); }
        }
    }
}
