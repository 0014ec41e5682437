/*
 * Shows a context menu when a cell of the competitor grid is released with the right mouse button.
 * The menu items are supplied once, at construction, and stay in one ContextMenu that is reused
 * for every click. Before the menu opens, the grid's focus moves to the clicked cell, so the
 * focused cell is the one under the pointer when the menu opens.
 */
using SourceGrid.Cells.Controllers;
using System.Windows.Forms;
using System.Drawing;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Class for observing for mouse clicks and then showing context menu on the document.
    /// </summary>
	public class CompetitorPopupMenu : ControllerBase
	{
        /// <summary>
        /// Reference to the grid where observers are used.
        /// </summary>
        private CompetitorsGrid grid;
        /// <summary>
        /// Context menu instance.
        /// </summary>
        private ContextMenu menu = new System.Windows.Forms.ContextMenu();

        /// <summary>
        /// A null items array is allowed and leaves the menu without items; otherwise the items are
        /// added in array order.
        /// </summary>
        public CompetitorPopupMenu(CompetitorsGrid grid, System.Windows.Forms.MenuItem[] items)
		{
            this.grid = grid;
            if (items != null)
            {
                foreach (MenuItem item in items)
                {
                    menu.MenuItems.Add(item);
                }
            }
        }

        public override void OnMouseUp(SourceGrid.CellContext sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The base handler runs first for every button; only a right-button release goes on to
            // open the menu.
            base.OnMouseUp(sender, e);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Focus moves to the clicked position before the menu opens, so the grid's current
                // cell matches the row that was right-clicked.
                grid.Selection.Focus(sender.Position, true);
                // The mouse coordinates are passed as a point relative to the grid control, so the
                // menu opens at the pointer.
                this.menu.Show(sender.Grid, new Point(e.X, e.Y));
            }
        }
        
    }
}
