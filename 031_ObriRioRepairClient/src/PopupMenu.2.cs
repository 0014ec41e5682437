/*
 * Shows a context menu over a grid cell when the right mouse button is released. The constructor
 * adds the given items to one ContextMenu. On each right release, the grid focus first moves to
 * the clicked cell, and then the menu opens at the pointer.
 */
using System.Windows.Forms;
using System.Drawing;
using SourceGrid.Cells.Controllers;

namespace ObriRio.RepairClient
{
    public class PopupMenu : ControllerBase
    {
        private RepairGridBase grid;
        private ContextMenu menu = new ContextMenu();

        public PopupMenu(RepairGridBase grid, RepairMenuItem[] items)
        {
            this.grid = grid;
            // A null items array leaves the menu empty, but it still opens on right-click.
            if (items != null)
            {
                foreach (RepairMenuItem item in items)
                {
                    this.menu.MenuItems.Add(item);
                }
            }
        }

        public override void OnMouseUp(SourceGrid.CellContext sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (e.Button == MouseButtons.Right)
            {
                grid.Selection.Focus(sender.Position, true);
                this.menu.Show(sender.Grid, new Point(e.X, e.Y));
            }
        }
    }
}
