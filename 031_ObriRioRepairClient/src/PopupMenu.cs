/*
 * Gives cells of the repair grid a right-click context menu. It is a SourceGrid controller built
 * from the grid and a set of owner-drawn items, and it opens the menu at the mouse position when
 * the right button is released.
 */
namespace ObriRio.RepairClient
{
  using System.Windows.Forms;
  using SourceGrid.Cells.Controllers;

  public class PopupMenu : ControllerBase
  {
    private RepairGridBase grid;
    private System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();

    public PopupMenu(RepairGridBase grid, RepairMenuItem[] items)
    {
      this.grid = grid;
      if (items != null)
      {
        foreach (System.Windows.Forms.MenuItem item in items)
        {
          this.menu.MenuItems.Add(item);
        }
      }
    }

    public override void OnMouseUp(SourceGrid.CellContext sender, System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseUp(sender, e);
      if (e.Button == System.Windows.Forms.MouseButtons.Right)
      {
        // The clicked cell is focused, with the previous selection reset, before the menu opens.
        this.grid.Selection.Focus(sender.Position, true);
        this.menu.Show(sender.Grid, new System.Drawing.Point(e.X, e.Y));
      }
    }
  }
}
