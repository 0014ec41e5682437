/*
 * Context-menu controller for CategoryGrid cells. The given menu items are gathered into one
 * ContextMenu, and when the right mouse button is released over a cell, that cell is focused and
 * the menu is shown at the pointer.
 */
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Grids
{
    public class CategoryPopupMenu: SourceGrid.Cells.Controllers.ControllerBase
    {
        private System.Windows.Forms.ContextMenu menu = new ContextMenu();
        private  CategoryGrid grid;
        public CategoryPopupMenu(CategoryGrid grid, MenuItem[] items)
        {
            this.grid = grid;

            if (items != null)
            {
                foreach (MenuItem item in items)
                    menu.MenuItems.Add(item);
            }
        }

        #region Events
        public override void OnMouseUp(SourceGrid.CellContext sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (e.Button == MouseButtons.Right)
            {
                // The cell is focused before the menu opens, so the grid's selection is on the
                // cell the menu was opened from.
                grid.Selection.Focus(sender.Position, true);
                menu.Show(sender.Grid, new System.Drawing.Point(e.X, e.Y));
            }
        }
        #endregion
    }
}
