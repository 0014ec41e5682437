/*
 * A menu item that draws itself in a given font, with an optional image in a left margin. Because
 * OwnerDraw is true, Windows Forms calls OnMeasureItem to size the item and OnDrawItem to paint
 * it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ObriRio.RepairClient
{
    public class RepairMenuItem : MenuItem
    {
        private Font font = null;
        private Image image = null;
        public RepairMenuItem(string text, Font font, Image image)
            : base(text)
        {
            this.image = image;
            this.font = font;
            this.OwnerDraw = true;
        }

        public RepairMenuItem(string text, Font font)
            : base(text)
        {
            this.font = font;
            this.OwnerDraw = true;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            // The measured text size gets 5 pixels of extra height and 30 of extra width, which
            // covers the 25-pixel text offset used in OnDrawItem.
            e.ItemHeight = (int)e.Graphics.MeasureString(this.Text, this.font).Height + 5;
            e.ItemWidth = (int)e.Graphics.MeasureString(this.Text, this.font).Width + 30;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            Color color = Color.Black;

            // A selected item draws its text in the system highlight-text color over the
            // background from DrawBackground; any other item draws it in black.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                color = SystemColors.HighlightText;
            }

            e.DrawBackground();

            if (this.image != null)
            {
                e.Graphics.DrawImage(this.image, e.Bounds.Left + 3, e.Bounds.Top + 2);
            }

            e.Graphics.DrawString(this.Text, this.font, new SolidBrush(color), e.Bounds.Left + 25,
                e.Bounds.Top + 3);
        }
    }
    
}
