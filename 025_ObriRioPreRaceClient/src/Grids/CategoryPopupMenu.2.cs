/*
 * Right-clicking a cell of a CategoryGrid moves focus to that cell, then shows a context menu at
 * the mouse position. The menu is built once, in the constructor, from the given items.
 */
using System.Windows.Forms;
using SourceGrid;
using System.Drawing;

namespace ObriRio.PreRaceClient.Grids {
  #region CategoryPopupMenu

  /// <summary>
  /// Invokes a context menu
  /// </summary>
  public class CategoryPopupMenu : SourceGrid.Cells.Controllers.ControllerBase {
    private CategoryGrid grid = null;
    private ContextMenu menu = new ContextMenu();

    /// <summary>
    /// Creates a popup menu for a virtual grid
    /// </summary>
    public CategoryPopupMenu(CategoryGrid grid, MenuItem[] items) {
      this.grid = grid;

      // A null item array leaves the menu empty; it still opens on right-click.
      if (items != null) {
        foreach (MenuItem item in items) {
          menu.MenuItems.Add(item);
        }
      }
    }

    public override void OnMouseUp(SourceGrid.CellContext sender, MouseEventArgs e) {
      base.OnMouseUp(sender, e);

      if (e.Button == MouseButtons.Right) {
        // Focus moves before the menu opens, so the grid's selection is the clicked cell when a
        // menu item runs.
        grid.Selection.Focus(sender.Position, true);
        menu.Show(sender.Grid, new Point(e.X, e.Y));
      }
    }
  }

  #endregion
}
