/*
 * Draws context menu entries itself in a given font, with an optional image in a left column and
 * the text 25 pixels in.
 */
namespace ObriRio.RepairClient
{
  using System.Drawing;
  using System.Windows.Forms;

  public class RepairMenuItem : System.Windows.Forms.MenuItem
  {
    private Font font;
    private Image image;

    public int ExtraData { get; set; }

    public int Row { get; set; }

    public RepairMenuItem(string text, Font font, Image image)
      : base(text)
    {
      this.image = image;
      this.font = font;
      base.OwnerDraw = true;
    }

    public RepairMenuItem(string text, Font font)
      : base(text)
    {
      this.font = font;
      base.OwnerDraw = true;
    }

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
      base.OnMeasureItem(e);
      // Height is the text height plus 5 and width the text width plus 30, which leaves room for
      // the image column left of the text.
      e.ItemHeight = (int)e.Graphics.MeasureString(this.Text, this.font).Height + 5;
      e.ItemWidth = (int)e.Graphics.MeasureString(this.Text, this.font).Width + 30;
    }

    protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
    {
      base.OnDrawItem(e);
      Color color = Color.Black;
      // A selected item draws its text in the system highlight-text colour over the background
      // from DrawBackground; other items draw it in black.
      if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
      {
        color = SystemColors.HighlightText;
      }

      e.DrawBackground();
      if (this.image != null)
      {
        // The image is drawn at its own size, 3 pixels in from the left and 2 pixels down from the
        // top.
        e.Graphics.DrawImage(this.image, e.Bounds.Left + 3, e.Bounds.Top + 2);
      }

      e.Graphics.DrawString(this.Text, this.font, new SolidBrush(color), e.Bounds.Left + 25, e.Bounds.Top + 3);
    }
  }
}
