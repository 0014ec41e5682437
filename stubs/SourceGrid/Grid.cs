// Stand-in for SourceGrid: a WinForms grid control that stores, paints, selects and edits cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid.Cells;
using ColumnHeader = SourceGrid.Cells.ColumnHeader;
using CheckBox = SourceGrid.Cells.CheckBox;
using Controllers = SourceGrid.Cells.Controllers;

// An empty namespace is not written to the assembly, so each holds a marker type that callers' using directives resolve.
namespace SourceGrid2 { internal static class NamespaceMarker { } }
namespace SourceGrid.Conditions { internal static class NamespaceMarker { } }
namespace SourceGrid.Cells.Models { internal static class NamespaceMarker { } }
namespace SourceGrid.Cells.DataModels { internal static class NamespaceMarker { } }
namespace SourceGrid.Selection { internal static class NamespaceMarker { } }

namespace SourceGrid
{
    public enum GridSelectionMode { Cell, Row, Column }
    /// <summary>Focus behaviour flags; any value other than None also draws the focus rectangle.</summary>
    [Flags]
    public enum FocusStyle { None = 0, FocusRectangle = 1, FocusFirstCellOnEnter = 2, RemoveSelectionOnLeave = 4 }
    [Flags]
    public enum EditableMode { None = 0, Focus = 1, DoubleClick = 2, SingleClick = 4, F2Key = 8, AnyKey = 16, Default = DoubleClick | F2Key | AnyKey }

    public struct Position
    {
        public static readonly Position Empty = new Position(-1, -1);
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
        public static bool operator ==(Position a, Position b) { return a.Row == b.Row && a.Column == b.Column; }
        public static bool operator !=(Position a, Position b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Position && (Position)obj == this; }
        public override int GetHashCode() { return Row * 7919 + Column; }
        public override string ToString() { return Row + ";" + Column; }
    }

    public struct Range
    {
        public static readonly Range Empty = new Range(Position.Empty, Position.Empty);
        public Range(Position start, Position end) { Start = start; End = end; }
        public Range(Position p) : this(p, p) { }
        public Range(int startRow, int startCol, int endRow, int endCol) : this(new Position(startRow, startCol), new Position(endRow, endCol)) { }
        public Position Start { get; }
        public Position End { get; }
        public bool IsEmpty() { return Start == Position.Empty; }
        public bool Contains(Position p) { return p.Row >= Start.Row && p.Row <= End.Row && p.Column >= Start.Column && p.Column <= End.Column; }
    }

    /// <summary>The selected ranges of a grid, as returned by Selection.GetSelectionRegion().</summary>
    public class RangeRegion : IEnumerable<Range>
    {
        private readonly List<Range> ranges;
        public RangeRegion(IEnumerable<Range> ranges) { this.ranges = new List<Range>(ranges); }
        /// <summary>Indexes of the rows the ranges cover, each once and in ascending order.</summary>
        public int[] GetRowsIndex()
        {
            SortedSet<int> rows = new SortedSet<int>();
            foreach (Range r in ranges) for (int i = r.Start.Row; i <= r.End.Row; i++) if (i >= 0) rows.Add(i);
            return new List<int>(rows).ToArray();
        }
        public Range[] GetRanges() { return ranges.ToArray(); }
        public static implicit operator Range[](RangeRegion region) { return region.GetRanges(); }
        public IEnumerator<Range> GetEnumerator() { return ranges.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return ranges.GetEnumerator(); }
    }

    public interface IRangeLoader { Range GetRange(Grid grid); }
    public class RangeFullGridNoFixedRows : IRangeLoader
    {
        public Range GetRange(Grid grid) { return new Range(grid.FixedRows, 0, grid.RowsCount - 1, grid.ColumnsCount - 1); }
    }

    public class ScrollPositionChangedEventArgs : EventArgs
    {
        public ScrollPositionChangedEventArgs(int newValue, int oldValue) { NewValue = newValue; OldValue = oldValue; }
        public int NewValue { get; }
        public int OldValue { get; }
    }
    public delegate void ScrollPositionChangedEventHandler(object sender, ScrollPositionChangedEventArgs e);

    public class SortRangeRowsEventArgs : EventArgs
    {
        public SortRangeRowsEventArgs(Range range, int keyColumn, bool ascending, IComparer comparer)
        { Range = range; KeyColumn = keyColumn; Ascending = ascending; CellComparer = comparer; }
        public Range Range { get; }
        public int KeyColumn { get; }
        public bool Ascending { get; }
        public IComparer CellComparer { get; }
    }

    /// <summary>The cell at a position together with its grid; what controllers receive.</summary>
    public struct CellContext
    {
        public CellContext(Grid grid, Position position) { Grid = grid; Position = position; }
        public Grid Grid { get; }
        public Position Position { get; }
        public Cell Cell { get { return Grid[Position.Row, Position.Column]; } }
        public object Value { get { return Cell == null ? null : Cell.Value; } set { if (Cell != null) Cell.Value = value; } }
        public string DisplayText { get { return Cell == null ? "" : Cell.DisplayText; } }
        public bool IsEditing() { return Cell != null && Cell.Editor != null && Cell.Editor.IsEditing && Cell.Editor.EditPosition == Position; }
        public bool StartEdit() { return Cell != null && Cell.Editor != null && Cell.Editor.InternalStartEdit(this); }
        /// <summary>Ends the current edit; cancel true drops the edited text.</summary>
        public bool EndEdit(bool cancel) { return Cell == null || Cell.Editor == null || Cell.Editor.InternalEndEdit(cancel); }
    }

    public class RowInfo
    {
        internal RowInfo(Grid grid) { Grid = grid; }
        public Grid Grid { get; }
        public int Index { get { return Grid.Rows.IndexOf(this); } }
        public int Height { get; set; } = 20;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        internal List<Cell> Cells = new List<Cell>();
    }

    public class ColumnInfo
    {
        internal ColumnInfo(Grid grid) { Grid = grid; }
        public Grid Grid { get; }
        public int Index { get { return Grid.Columns.IndexOf(this); } }
        public int Width { get; set; } = 80;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
    }

    public class RowInfoCollection : IEnumerable<RowInfo>
    {
        private readonly Grid grid;
        internal readonly List<RowInfo> list = new List<RowInfo>();
        internal RowInfoCollection(Grid grid) { this.grid = grid; }
        public int Count { get { return list.Count; } }
        public RowInfo this[int index] { get { return list[index]; } }
        public int IndexOf(RowInfo row) { return list.IndexOf(row); }
        public void Insert(int index)
        {
            RowInfo r = new RowInfo(grid);
            for (int c = 0; c < grid.ColumnsCount; c++) r.Cells.Add(null);
            list.Insert(index, r);
            grid.StructureChanged();
        }
        public void InsertRange(int index, int count) { for (int i = 0; i < count; i++) Insert(index + i); }
        public void Remove(int index) { RemoveRange(index, 1); }
        public void RemoveRange(int index, int count)
        {
            grid.CancelEdit();
            list.RemoveRange(index, count);
            grid.StructureChanged();
        }
        public void SetCount(int count)
        {
            while (list.Count < count) Insert(list.Count);
            if (list.Count > count) RemoveRange(count, list.Count - count);
        }
        public void Clear() { RemoveRange(0, list.Count); }
        /// <summary>
        /// The body is empty in this stub, so the row's height stays as it was, unlike SourceGrid,
        /// which measures the row's cells and sets its height to fit them.
        /// </summary>
        public void AutoSizeRow(int row) { }
        public void SetHeight(int row, int height) { list[row].Height = height; grid.StructureChanged(); }
        /// <summary>Exchanges two rows with their cells; the selection is left to the caller.</summary>
        public void Swap(int rowIndex1, int rowIndex2)
        {
            grid.CancelEdit();
            RowInfo r = list[rowIndex1];
            list[rowIndex1] = list[rowIndex2];
            list[rowIndex2] = r;
            grid.StructureChanged();
        }
        public IEnumerator<RowInfo> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class ColumnInfoCollection : IEnumerable<ColumnInfo>
    {
        private readonly Grid grid;
        internal readonly List<ColumnInfo> list = new List<ColumnInfo>();
        internal ColumnInfoCollection(Grid grid) { this.grid = grid; }
        public int Count { get { return list.Count; } }
        public Grid.GridColumn this[int index] { get { return (Grid.GridColumn)list[index]; } }
        public int IndexOf(ColumnInfo col) { return list.IndexOf(col); }
        public void Insert(int index)
        {
            list.Insert(index, new Grid.GridColumn(grid));
            foreach (RowInfo r in grid.Rows.list) r.Cells.Insert(index, null);
            grid.StructureChanged();
        }
        public void Remove(int index) { RemoveRange(index, 1); }
        public void RemoveRange(int index, int count)
        {
            grid.CancelEdit();
            list.RemoveRange(index, count);
            foreach (RowInfo r in grid.Rows.list) r.Cells.RemoveRange(index, count);
            grid.StructureChanged();
        }
        public void SetCount(int count)
        {
            while (list.Count < count) Insert(list.Count);
            if (list.Count > count) RemoveRange(count, list.Count - count);
        }
        public void InsertRange(int index, int count) { for (int i = 0; i < count; i++) Insert(index + i); }
        public void Clear() { RemoveRange(0, list.Count); }
        public void AutoSizeColumn(int col) { grid.AutoSizeColumn(col); }
        public void SetWidth(int col, int width) { list[col].Width = width; grid.StructureChanged(); }
        public void AutoSize(bool useRowHeight) { for (int i = 0; i < Count; i++) grid.AutoSizeColumn(i); }
        public IEnumerator<ColumnInfo> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>Active cell, selected rows/cells and their colours.</summary>
    public class SelectionBase
    {
        private readonly Grid grid;
        internal SelectionBase(Grid grid) { this.grid = grid; }
        public Position ActivePosition { get; private set; } = Position.Empty;
        public Color FocusBackColor { get; set; } = Color.FromArgb(60, Color.LightBlue);
        public Color BackColor { get; set; } = Color.FromArgb(50, Color.Blue);
        public bool EnableMultiSelection { get; set; } = true;
        public FocusStyle FocusStyle { get; set; } = FocusStyle.FocusRectangle;
        public event EventHandler SelectionChanged;
        public event EventHandler FocusRowEntered;
        internal readonly List<Range> ranges = new List<Range>();

        public bool Focus(Position pos, bool resetSelection)
        {
            if (pos != Position.Empty)
            {
                if (pos.Row < 0 || pos.Row >= grid.RowsCount || pos.Column < 0 || pos.Column >= grid.ColumnsCount)
                    return false;
                Cell cell = grid[pos.Row, pos.Column];
                if (cell != null)
                {
                    CancelEventArgs ce = new CancelEventArgs();
                    cell.RaiseFocusEntering(new CellContext(grid, pos), ce);
                    if (ce.Cancel) return false;
                }
            }
            if (!grid.EndEditInternal(false)) return false;
            int oldRow = ActivePosition.Row;
            ActivePosition = pos;
            if (resetSelection || !EnableMultiSelection) ranges.Clear();
            if (pos != Position.Empty)
            {
                ranges.Add(grid.SelectionMode == GridSelectionMode.Row ? new Range(pos.Row, 0, pos.Row, grid.ColumnsCount - 1)
                    : grid.SelectionMode == GridSelectionMode.Column ? new Range(0, pos.Column, grid.RowsCount - 1, pos.Column) : new Range(pos));
                grid.ShowCell(pos);
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            if (pos.Row != oldRow) FocusRowEntered?.Invoke(this, EventArgs.Empty);
            grid.Invalidate();
            return true;
        }
        public void ResetSelection(bool maintainFocus) { ranges.Clear(); if (!maintainFocus) ActivePosition = Position.Empty; SelectionChanged?.Invoke(this, EventArgs.Empty); grid.Invalidate(); }
        public void SelectRow(int row, bool select)
        {
            Range r = new Range(row, 0, row, grid.ColumnsCount - 1);
            if (select) ranges.Add(r); else ranges.RemoveAll(x => x.Start.Row == row);
            SelectionChanged?.Invoke(this, EventArgs.Empty); grid.Invalidate();
        }
        public void SelectCell(Position p, bool select)
        {
            if (select) ranges.Add(new Range(p)); else ranges.RemoveAll(x => x.Contains(p));
            SelectionChanged?.Invoke(this, EventArgs.Empty); grid.Invalidate();
        }
        public bool IsSelectedRow(int row) { return ranges.Exists(x => row >= x.Start.Row && row <= x.End.Row); }
        public bool IsSelectedCell(Position p) { return ranges.Exists(x => x.Contains(p)); }
        public bool IsEmpty() { return ranges.Count == 0; }
        public int[] GetSelectionRows()
        {
            SortedSet<int> rows = new SortedSet<int>();
            foreach (Range r in ranges) for (int i = r.Start.Row; i <= r.End.Row; i++) if (i >= 0 && i < grid.RowsCount) rows.Add(i);
            return new List<int>(rows).ToArray();
        }
        public RangeRegion GetSelectionRegion() { return new RangeRegion(ranges); }
    }

    /// <summary>
    /// Grid control: Rows x Columns of cells painted by their views, a fixed header area, row or cell
    /// selection, in-place editors hosted as child controls and controllers called on cell events.
    /// </summary>
    public class Grid : UserControl
    {
        private readonly ToolTip toolTip = new ToolTip();
        private Position toolTipPos = Position.Empty;
        private int fixedRows, fixedColumns;

        public Grid()
        {
            Rows = new RowInfoCollection(this);
            Columns = new ColumnInfoCollection(this);
            Selection = new SelectionBase(this);
            DoubleBuffered = true;
            AutoScroll = true;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.Selectable, true);
        }

        public RowInfoCollection Rows { get; }
        public ColumnInfoCollection Columns { get; }
        public SelectionBase Selection { get; }
        public GridSelectionMode SelectionMode { get; set; } = GridSelectionMode.Cell;
        public int RowsCount { get { return Rows.Count; } set { Rows.SetCount(value); } }
        public int ColumnsCount { get { return Columns.Count; } set { Columns.SetCount(value); } }
        public int FixedRows { get { return fixedRows; } set { fixedRows = value; Invalidate(); } }
        public int FixedColumns { get { return fixedColumns; } set { fixedColumns = value; Invalidate(); } }
        public bool EnableSort { get; set; } = true;

        public event ScrollPositionChangedEventHandler HScrollPositionChanged;
        public event ScrollPositionChangedEventHandler VScrollPositionChanged;

        /// <summary>Scroll offset in pixels (positive values).</summary>
        public Point CustomScrollPosition
        {
            get { return new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y); }
            set
            {
                Point old = CustomScrollPosition;
                AutoScrollPosition = value;
                if (old.X != CustomScrollPosition.X) HScrollPositionChanged?.Invoke(this, new ScrollPositionChangedEventArgs(CustomScrollPosition.X, old.X));
                if (old.Y != CustomScrollPosition.Y) VScrollPositionChanged?.Invoke(this, new ScrollPositionChangedEventArgs(CustomScrollPosition.Y, old.Y));
                Invalidate();
            }
        }

        /// <summary>A column of this grid, as returned by Columns[index].</summary>
        public class GridColumn : ColumnInfo
        {
            internal GridColumn(Grid grid) : base(grid) { }
        }

        /// <summary>FocusFirstCellOnEnter: entering the grid with no active cell focuses the first body cell.</summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if ((Selection.FocusStyle & FocusStyle.FocusFirstCellOnEnter) != 0 && Selection.ActivePosition == Position.Empty
                && RowsCount > FixedRows && ColumnsCount > FixedColumns)
                Selection.Focus(new Position(FixedRows, FixedColumns), true);
        }

        /// <summary>RemoveSelectionOnLeave: leaving the grid clears the selection and the active cell.</summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if ((Selection.FocusStyle & FocusStyle.RemoveSelectionOnLeave) != 0)
                Selection.ResetSelection(false);
        }

        /// <summary>True while the horizontal scroll bar is shown.</summary>
        public bool HScrollBarVisible { get { return HorizontalScroll.Visible; } }

        /// <summary>True while the vertical scroll bar is shown.</summary>
        public bool VScrollBarVisible { get { return VerticalScroll.Visible; } }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll) HScrollPositionChanged?.Invoke(this, new ScrollPositionChangedEventArgs(se.NewValue, se.OldValue));
            else VScrollPositionChanged?.Invoke(this, new ScrollPositionChangedEventArgs(se.NewValue, se.OldValue));
            CancelEdit();
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Invalidate(); }

        public Cell this[int row, int column]
        {
            get
            {
                if (row < 0 || row >= Rows.Count || column < 0 || column >= Columns.Count) return null;
                return Rows[row].Cells[column];
            }
            set
            {
                Cell old = Rows[row].Cells[column];
                if (old != null) old.Unbind();
                Rows[row].Cells[column] = value;
                if (value != null) value.Bind(this, Rows[row], Columns[column]);
                Invalidate();
            }
        }

        public Cell GetCell(Position p) { return this[p.Row, p.Column]; }
        public void SetCell(int row, int column, Cell cell) { this[row, column] = cell; }

        public void Redim(int rows, int cols) { ColumnsCount = cols; RowsCount = rows; }

        internal void StructureChanged()
        {
            int w = 0, h = 0;
            foreach (ColumnInfo c in Columns.list) if (c.Visible) w += c.Width;
            foreach (RowInfo r in Rows.list) if (r.Visible) h += r.Height;
            AutoScrollMinSize = new Size(w, h);
            if (Selection != null && Selection.ActivePosition != Position.Empty &&
                (Selection.ActivePosition.Row >= RowsCount || Selection.ActivePosition.Column >= ColumnsCount))
                Selection.ResetSelection(false);
            Invalidate();
        }

        public virtual void AutoSizeCells() { AutoSizeCells(new Range(0, 0, RowsCount - 1, ColumnsCount - 1)); }
        /// <summary>
        /// This stub only widens columns: each column in the range is sized through AutoSizeColumn,
        /// and row heights stay as they are. SourceGrid's AutoSizeCells sizes both the columns and
        /// the rows of the range.
        /// </summary>
        public virtual void AutoSizeCells(Range range)
        {
            for (int c = Math.Max(0, range.Start.Column); c <= range.End.Column && c < ColumnsCount; c++) AutoSizeColumn(c);
        }

        internal void AutoSizeColumn(int col)
        {
            using (Graphics g = CreateGraphics())
            {
                int w = 20;
                for (int r = 0; r < RowsCount; r++)
                {
                    Cell cell = this[r, col];
                    if (cell == null || cell.ColumnSpan > 1) continue;
                    w = Math.Max(w, (int)g.MeasureString(cell.DisplayText, cell.View.Font ?? Font).Width + 12);
                }
                Columns[col].Width = w;
            }
            StructureChanged();
        }

        // ---- geometry
        public Rectangle PositionToRectangle(Position p)
        {
            int x = 0, y = 0;
            for (int c = 0; c < p.Column; c++) if (Columns[c].Visible) x += Columns[c].Width;
            for (int r = 0; r < p.Row; r++) if (Rows[r].Visible) y += Rows[r].Height;
            if (p.Row >= FixedRows) y += AutoScrollPosition.Y;
            if (p.Column >= FixedColumns) x += AutoScrollPosition.X;
            int w = 0;
            Cell cell = this[p.Row, p.Column];
            int span = cell == null ? 1 : Math.Max(1, cell.ColumnSpan);
            for (int c = p.Column; c < Math.Min(ColumnsCount, p.Column + span); c++) if (Columns[c].Visible) w += Columns[c].Width;
            // The height is always that of the single row p.Row. Only ColumnSpan widens the
            // rectangle here, so a cell spanning several rows is not drawn or hit-tested across
            // them, unlike SourceGrid, which applies row spans as well.
            return new Rectangle(x, y, w, Rows[p.Row].Visible ? Rows[p.Row].Height : 0);
        }

        public Position PositionAtPoint(Point pt)
        {
            int row = -1, col = -1, y = 0, x = 0;
            for (int r = 0; r < RowsCount; r++)
            {
                if (!Rows[r].Visible) continue;
                int top = y + (r >= FixedRows ? AutoScrollPosition.Y : 0);
                if (pt.Y >= top && pt.Y < top + Rows[r].Height && (r < FixedRows || top >= FixedHeight() || pt.Y >= FixedHeight())) { row = r; break; }
                y += Rows[r].Height;
            }
            for (int c = 0; c < ColumnsCount; c++)
            {
                if (!Columns[c].Visible) continue;
                int left = x + (c >= FixedColumns ? AutoScrollPosition.X : 0);
                if (pt.X >= left && pt.X < left + Columns[c].Width) { col = c; break; }
                x += Columns[c].Width;
            }
            if (row < 0 || col < 0) return Position.Empty;
            // a spanning cell owns the columns it covers
            for (int c = col; c >= 0; c--) { Cell cell = this[row, c]; if (cell != null) { if (c + cell.ColumnSpan > col) col = c; break; } }
            return new Position(row, col);
        }

        private int FixedHeight() { int h = 0; for (int r = 0; r < FixedRows && r < RowsCount; r++) if (Rows[r].Visible) h += Rows[r].Height; return h; }

        public void ShowCell(Position p)
        {
            if (p.Row < FixedRows) return;
            Rectangle rc = PositionToRectangle(p);
            int fh = FixedHeight();
            Point s = CustomScrollPosition;
            if (rc.Top < fh) s.Y -= fh - rc.Top;
            else if (rc.Bottom > ClientSize.Height) s.Y += rc.Bottom - ClientSize.Height;
            if (s != CustomScrollPosition) CustomScrollPosition = s;
        }

        /// <summary>ignorePartial true leaves a cell that is already partly in view where it is.</summary>
        public void ShowCell(Position p, bool ignorePartial)
        {
            if (ignorePartial && p.Row >= 0 && p.Row < RowsCount)
            {
                Rectangle rc = PositionToRectangle(p);
                if (rc.Bottom > FixedHeight() && rc.Top < ClientSize.Height) return;
            }
            ShowCell(p);
        }

        // ---- painting
        protected virtual void OnDrawBackground(DevAge.Drawing.GraphicsCache graphics, RectangleF area) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (DevAge.Drawing.GraphicsCache gc = new DevAge.Drawing.GraphicsCache(e.Graphics, e.ClipRectangle))
            {
                OnDrawBackground(gc, ClientRectangle);
                int fh = FixedHeight();
                // body first, then fixed rows on top so they stay in place while scrolling
                for (int pass = 0; pass < 2; pass++)
                {
                    for (int r = pass == 0 ? FixedRows : 0; r < (pass == 0 ? RowsCount : Math.Min(FixedRows, RowsCount)); r++)
                    {
                        if (!Rows[r].Visible) continue;
                        for (int c = 0; c < ColumnsCount; c++)
                        {
                            Cell cell = this[r, c];
                            if (cell == null || !Columns[c].Visible) continue;
                            Position p = new Position(r, c);
                            Rectangle rc = PositionToRectangle(p);
                            if (rc.Bottom < 0 || rc.Top > ClientSize.Height || rc.Right < 0 || rc.Left > ClientSize.Width) continue;
                            if (pass == 0 && rc.Bottom <= fh) continue;
                            e.Graphics.SetClip(pass == 0 ? Rectangle.FromLTRB(rc.Left, Math.Max(rc.Top, fh), rc.Right, rc.Bottom) : rc);
                            cell.View.DrawCell(gc, new CellContext(this, p), rc);
                            if (Selection.IsSelectedCell(p))
                                using (SolidBrush b = new SolidBrush(p.Row == Selection.ActivePosition.Row ? Selection.FocusBackColor : Selection.BackColor))
                                    e.Graphics.FillRectangle(b, rc);
                            if (p == Selection.ActivePosition && Selection.FocusStyle != FocusStyle.None)
                                e.Graphics.DrawRectangle(Pens.Black, rc.X, rc.Y, rc.Width - 2, rc.Height - 2);
                            e.Graphics.ResetClip();
                        }
                    }
                }
            }
        }

        // ---- mouse / keyboard
        private CellContext ContextAt(Position p) { return new CellContext(this, p); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Position p = PositionAtPoint(e.Location);
            if (p == Position.Empty) return;
            Cell cell = this[p.Row, p.Column];
            if (e.Button == MouseButtons.Left || Selection.ActivePosition != p)
            {
                if (p.Row >= FixedRows)
                {
                    if (EnableMultiSelectionClick(p)) { }
                    else Selection.Focus(p, true);
                }
            }
            if (cell != null) cell.RaiseMouseDown(ContextAt(p), e);
        }

        private bool EnableMultiSelectionClick(Position p)
        {
            if (!Selection.EnableMultiSelection || (ModifierKeys & Keys.Control) == 0) return false;
            if (SelectionMode == GridSelectionMode.Row) Selection.SelectRow(p.Row, !Selection.IsSelectedRow(p.Row));
            else Selection.SelectCell(p, !Selection.IsSelectedCell(p));
            return true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Position p = PositionAtPoint(e.Location);
            Cell cell = p == Position.Empty ? null : this[p.Row, p.Column];
            if (cell == null) return;
            cell.RaiseMouseUp(ContextAt(p), e);
            if (e.Button == MouseButtons.Left)
            {
                cell.RaiseClick(ContextAt(p), EventArgs.Empty);
                if (p.Row < FixedRows && cell is ColumnHeader && ((ColumnHeader)cell).AutomaticSortEnabled && EnableSort)
                    ((ColumnHeader)cell).ToggleSort(p.Column);
                else if (cell.Editor != null && (cell.Editor.EditableMode & EditableMode.SingleClick) != 0 && p == Selection.ActivePosition)
                    ContextAt(p).StartEdit();
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Position p = PositionAtPoint(e.Location);
            Cell cell = p == Position.Empty ? null : this[p.Row, p.Column];
            if (cell == null) return;
            cell.RaiseDoubleClick(ContextAt(p), EventArgs.Empty);
            if (cell.Editor != null && (cell.Editor.EditableMode & EditableMode.DoubleClick) != 0) ContextAt(p).StartEdit();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Position p = PositionAtPoint(e.Location);
            if (p == toolTipPos) return;
            toolTipPos = p;
            Cell cell = p == Position.Empty ? null : this[p.Row, p.Column];
            string text = cell == null ? null : cell.ToolTipText;
            Controllers.ToolTipText tt = cell == null ? null : cell.FindController(typeof(Controllers.ToolTipText)) as Controllers.ToolTipText;
            if (tt != null) { toolTip.ToolTipTitle = tt.ToolTipTitle ?? ""; toolTip.ToolTipIcon = tt.ToolTipIcon; toolTip.IsBalloon = tt.IsBalloon; }
            toolTip.SetToolTip(this, string.IsNullOrEmpty(text) ? null : text);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Tab: case Keys.Return: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            Position p = Selection.ActivePosition;
            Cell cell = p == Position.Empty ? null : this[p.Row, p.Column];
            if (cell != null) { cell.RaiseKeyDown(ContextAt(p), e); if (e.Handled) return; }
            ProcessDefaultKey(e);
        }

        /// <summary>Default navigation; also used by editors for keys they do not consume.</summary>
        internal void ProcessDefaultKey(KeyEventArgs e)
        {
            Position p = Selection.ActivePosition;
            if (p == Position.Empty) { if (RowsCount > FixedRows && ColumnsCount > 0) Selection.Focus(new Position(FixedRows, 0), true); return; }
            Cell cell = this[p.Row, p.Column];
            switch (e.KeyCode)
            {
                case Keys.Up: Move(p, -1, 0); e.Handled = true; break;
                case Keys.Down: Move(p, 1, 0); e.Handled = true; break;
                case Keys.Left: Move(p, 0, -1); e.Handled = true; break;
                case Keys.Right: Move(p, 0, 1); e.Handled = true; break;
                case Keys.Tab: Move(p, 0, e.Shift ? -1 : 1); e.Handled = true; break;
                case Keys.Return: if (EndEditInternal(false)) Move(p, 1, 0); e.Handled = true; break;
                case Keys.Escape: CancelEdit(); e.Handled = true; break;
                case Keys.F2:
                    if (cell != null && cell.Editor != null && (cell.Editor.EditableMode & EditableMode.F2Key) != 0) ContextAt(p).StartEdit();
                    e.Handled = true; break;
                case Keys.Space:
                    if (cell is CheckBox && cell.Editor != null && cell.Editor.EnableEdit) { ((CheckBox)cell).Checked = !((CheckBox)cell).Checked; e.Handled = true; }
                    break;
            }
        }

        private void Move(Position p, int dr, int dc)
        {
            int r = p.Row, c = p.Column;
            do { r += dr; c += dc; }
            while (r >= FixedRows && r < RowsCount && c >= 0 && c < ColumnsCount && (!Rows[r].Visible || !Columns[c].Visible || this[r, c] == null));
            if (r >= FixedRows && r < RowsCount && c >= 0 && c < ColumnsCount) Selection.Focus(new Position(r, c), true);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Position p = Selection.ActivePosition;
            Cell cell = p == Position.Empty ? null : this[p.Row, p.Column];
            if (e.Handled || cell == null || cell.Editor == null || char.IsControl(e.KeyChar) || e.KeyChar == ' ') return;
            if ((cell.Editor.EditableMode & EditableMode.AnyKey) != 0 && ContextAt(p).StartEdit())
            {
                cell.Editor.SendCharToEditor(e.KeyChar);
                e.Handled = true;
            }
        }

        // ---- editing
        internal Cells.Editors.EditorBase ActiveEditor;
        internal bool EndEditInternal(bool cancel) { return ActiveEditor == null || ActiveEditor.InternalEndEdit(cancel); }
        internal void CancelEdit() { if (ActiveEditor != null) ActiveEditor.InternalEndEdit(true); }
        public bool IsEditing() { return ActiveEditor != null; }

        // ---- sorting
        public void SortRangeRows(IRangeLoader loader, int keyColumn, bool ascending, IComparer cellComparer)
        {
            SortRangeRows(loader.GetRange(this), keyColumn, ascending, cellComparer);
        }

        public void SortRangeRows(Range range, int keyColumn, bool ascending, IComparer cellComparer)
        {
            if (range.End.Row < range.Start.Row) return;
            CancelEdit();
            SortRangeRowsEventArgs args = new SortRangeRowsEventArgs(range, keyColumn, ascending, cellComparer);
            OnSortingRangeRows(args);
            List<RowInfo> part = Rows.list.GetRange(range.Start.Row, range.End.Row - range.Start.Row + 1);
            IComparer cmp = cellComparer ?? new DefaultCellComparer();
            List<KeyValuePair<int, RowInfo>> keyed = new List<KeyValuePair<int, RowInfo>>();
            for (int i = 0; i < part.Count; i++) keyed.Add(new KeyValuePair<int, RowInfo>(i, part[i]));
            keyed.Sort((a, b) =>
            {
                int v = cmp.Compare(a.Value.Cells[keyColumn], b.Value.Cells[keyColumn]);
                if (!ascending) v = -v;
                return v != 0 ? v : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < keyed.Count; i++) Rows.list[range.Start.Row + i] = keyed[i].Value;
            Selection.ResetSelection(false);
            OnSortedRangeRows(args);
            Invalidate();
        }

        protected virtual void OnSortingRangeRows(SortRangeRowsEventArgs e) { }
        protected virtual void OnSortedRangeRows(SortRangeRowsEventArgs e) { }

        private class DefaultCellComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                object a = (x as Cell)?.Value, b = (y as Cell)?.Value;
                if (a == null) return b == null ? 0 : -1;
                if (b == null) return 1;
                if (a is IComparable && a.GetType() == b.GetType()) return ((IComparable)a).CompareTo(b);
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
