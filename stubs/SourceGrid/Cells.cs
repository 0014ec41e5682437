// Stand-in for SourceGrid: cells, views (painting), controllers (events) and editors (in-place WinForms controls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;

namespace SourceGrid.Cells
{
    public interface ICell { object Value { get; set; } }

    /// <summary>A cell seen through its view, editor and controllers (what Grid[row, col] gives, cast).</summary>
    public interface ICellVirtual
    {
        Views.IView View { get; set; }
        Editors.EditorBase Editor { get; set; }
        void AddController(Controllers.IController controller);
        void RemoveController(Controllers.IController controller);
    }

    /// <summary>A grid cell: value, view, editor and the controllers that receive its events.</summary>
    public class Cell : ICell, ICellVirtual
    {
        private object value;
        public Cell() : this(null) { }
        public Cell(object value) { this.value = value; Controller = new Controllers.ControllerContainer(this); }
        public Cell(object value, Type type) : this(value) { if (type != null) Editor = Editors.Factory.Create(type); }
        public Cell(object value, Editors.EditorBase editor) : this(value) { Editor = editor; }

        public Grid Grid { get; private set; }
        internal RowInfo RowInfo;
        internal ColumnInfo ColumnInfo;
        internal void Bind(Grid grid, RowInfo row, ColumnInfo col) { Grid = grid; RowInfo = row; ColumnInfo = col; }
        internal void Unbind() { Grid = null; RowInfo = null; ColumnInfo = null; }
        public int Row { get { return RowInfo == null ? -1 : RowInfo.Index; } }
        public int Column { get { return ColumnInfo == null ? -1 : ColumnInfo.Index; } }
        public Range Range { get { return new Range(Row, Column, Row, Column + ColumnSpan - 1); } }

        public virtual object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                if (Grid != null)
                {
                    Grid.Invalidate();
                    Controller.OnValueChanged(new CellContext(Grid, new Position(Row, Column)), EventArgs.Empty);
                }
            }
        }
        public virtual string DisplayText
        {
            get
            {
                if (value == null) return "";
                if (value is DateTime && Editor is Editors.TimePicker) return ((DateTime)value).ToLongTimeString();
                return value.ToString();
            }
        }
        public override string ToString() { return DisplayText; }

        public Editors.EditorBase Editor { get; set; }
        private Views.IView view;
        public Views.IView View { get { return view ?? (view = DefaultView()); } set { view = value; } }
        protected virtual Views.IView DefaultView() { return Views.Cell.Default; }
        public Controllers.ControllerContainer Controller { get; }
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
        public string ToolTipText { get; set; }
        public object Tag { get; set; }

        public void AddController(Controllers.IController controller) { Controller.AddController(controller); }
        public void RemoveController(Controllers.IController controller) { Controller.RemoveController(controller); }
        public Controllers.IController FindController(Type type) { return Controller.FindController(type); }

        internal void RaiseFocusEntering(CellContext c, CancelEventArgs e) { Controller.OnFocusEntering(c, e); }
        internal void RaiseMouseDown(CellContext c, MouseEventArgs e) { Controller.OnMouseDown(c, e); }
        internal void RaiseMouseUp(CellContext c, MouseEventArgs e) { Controller.OnMouseUp(c, e); }
        internal void RaiseClick(CellContext c, EventArgs e) { Controller.OnClick(c, e); }
        internal void RaiseDoubleClick(CellContext c, EventArgs e) { Controller.OnDoubleClick(c, e); }
        internal void RaiseKeyDown(CellContext c, KeyEventArgs e) { Controller.OnKeyDown(c, e); }
        internal void RaiseKeyUp(CellContext c, KeyEventArgs e) { Controller.OnKeyUp(c, e); }
    }

    public class ColumnHeader : Cell
    {
        private bool ascending;
        public ColumnHeader() : this(null) { }
        public ColumnHeader(object caption) : base(caption) { }
        public bool AutomaticSortEnabled { get; set; } = true;
        public System.Collections.IComparer SortComparer { get; set; }
        protected override Views.IView DefaultView() { return Views.ColumnHeader.Default; }
        internal void ToggleSort(int col)
        {
            ascending = !ascending;
            Grid.SortRangeRows(new RangeFullGridNoFixedRows(), col, ascending, SortComparer);
        }
    }

    public class RowHeader : Cell
    {
        public RowHeader() : this(null) { }
        public RowHeader(object caption) : base(caption) { }
        protected override Views.IView DefaultView() { return Views.ColumnHeader.Default; }
    }

    public class Header : RowHeader
    {
        public Header() : this(null) { }
        public Header(object caption) : base(caption) { }
    }

    /// <summary>Cell holding a bool, toggled by a click or Space.</summary>
    public class CheckBox : Cell
    {
        public CheckBox() : this(null, false) { }
        public CheckBox(string caption, bool checkValue) : base(checkValue)
        {
            Caption = caption;
            Editor = new Editors.EditorBase(typeof(bool)) { EditableMode = EditableMode.None };
            AddController(new Controllers.CheckBoxToggle());
        }
        public string Caption { get; set; }
        public bool Checked { get { return Value is bool && (bool)Value; } set { Value = value; } }
        public override string DisplayText { get { return Caption ?? ""; } }
        protected override Views.IView DefaultView() { return Views.CheckBox.Default; }
    }

    public class Button : Cell
    {
        public Button() : this(null) { }
        public Button(object caption) : base(caption) { }
        protected override Views.IView DefaultView() { return Views.Button.Default; }
    }

    public class Link : Button
    {
        public Link(object caption) : base(caption) { }
    }
}

namespace SourceGrid.Cells.Views
{
    public interface IView
    {
        Font Font { get; }
        void DrawCell(GraphicsCache graphics, CellContext context, Rectangle area);
    }

    /// <summary>Paints background, border and text of a cell.</summary>
    public class Cell : IView
    {
        public static readonly Cell Default = new Cell();
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public bool WordWrap { get; set; }
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;
        public Padding Padding { get; set; } = new Padding(2);

        protected virtual void OnDrawBackground(GraphicsCache graphics, RectangleF area)
        {
            using (SolidBrush b = new SolidBrush(BackColor)) graphics.Graphics.FillRectangle(b, area);
        }

        protected virtual void OnDrawContent(GraphicsCache graphics, CellContext context, RectangleF area)
        {
            string text = context.Cell == null ? "" : context.Cell.DisplayText;
            if (string.IsNullOrEmpty(text)) return;
            Font font = Font ?? context.Grid.Font;
            RectangleF r = new RectangleF(area.X + Padding.Left, area.Y + Padding.Top, area.Width - Padding.Horizontal, area.Height - Padding.Vertical);
            using (StringFormat f = GraphicsCache.ToStringFormat(TextAlignment))
            using (SolidBrush b = new SolidBrush(ForeColor))
            {
                if (!WordWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
                f.Trimming = StringTrimming.EllipsisCharacter;
                graphics.Graphics.DrawString(text, font, b, r, f);
            }
        }

        protected virtual void OnDrawBorder(GraphicsCache graphics, RectangleF area)
        {
            // Borders are always light-gray right and bottom lines in this stub, whereas
            // SourceGrid's view paints them from its Border property.
            graphics.Graphics.DrawLine(Pens.LightGray, area.Right - 1, area.Top, area.Right - 1, area.Bottom - 1);
            graphics.Graphics.DrawLine(Pens.LightGray, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
        }

        public virtual void DrawCell(GraphicsCache graphics, CellContext context, Rectangle area)
        {
            OnDrawBackground(graphics, area);
            OnDrawContent(graphics, context, area);
            OnDrawBorder(graphics, area);
        }
    }

    public class ColumnHeader : Cell
    {
        public static new readonly ColumnHeader Default = new ColumnHeader();
        public ColumnHeader() { BackColor = SystemColors.Control; }
        protected override void OnDrawBorder(GraphicsCache graphics, RectangleF area)
        {
            ControlPaint.DrawBorder3D(graphics.Graphics, Rectangle.Round(area), Border3DStyle.RaisedInner);
        }
    }

    public class Header : ColumnHeader { }
    public class RowHeader : ColumnHeader { }

    public class Button : Cell
    {
        public static new readonly Button Default = new Button();
        public Button() { BackColor = SystemColors.Control; TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter; }
        public override void DrawCell(GraphicsCache graphics, CellContext context, Rectangle area)
        {
            OnDrawBackground(graphics, area);
            ControlPaint.DrawButton(graphics.Graphics, Rectangle.Inflate(area, -1, -1), ButtonState.Normal);
            OnDrawContent(graphics, context, area);
        }
    }

    public class CheckBox : Cell
    {
        public static new readonly CheckBox Default = new CheckBox();
        public DevAge.Drawing.ContentAlignment CheckBoxAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleCenter;
        public override void DrawCell(GraphicsCache graphics, CellContext context, Rectangle area)
        {
            OnDrawBackground(graphics, area);
            bool on = context.Cell is Cells.CheckBox && ((Cells.CheckBox)context.Cell).Checked;
            // The box is always centred and drawn at 13 pixels, and CheckBoxAlignment is never
            // read in this stub; in SourceGrid that property decides where the box goes.
            Rectangle box = new Rectangle(area.X + (area.Width - 13) / 2, area.Y + (area.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(graphics.Graphics, box, on ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            OnDrawBorder(graphics, area);
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    public interface IController
    {
        void OnFocusEntering(CellContext sender, CancelEventArgs e);
        void OnEditStarting(CellContext sender, CancelEventArgs e);
        void OnEditStarted(CellContext sender, EventArgs e);
        void OnEditEnded(CellContext sender, EventArgs e);
        void OnValueChanged(CellContext sender, EventArgs e);
        void OnKeyDown(CellContext sender, KeyEventArgs e);
        void OnKeyUp(CellContext sender, KeyEventArgs e);
        void OnMouseDown(CellContext sender, MouseEventArgs e);
        void OnMouseUp(CellContext sender, MouseEventArgs e);
        void OnClick(CellContext sender, EventArgs e);
        void OnDoubleClick(CellContext sender, EventArgs e);
    }

    /// <summary>Base controller: every hook does nothing, so derived controllers override only what they need.</summary>
    public class ControllerBase : IController
    {
        public virtual void OnFocusEntering(CellContext sender, CancelEventArgs e) { }
        public virtual void OnEditStarting(CellContext sender, CancelEventArgs e) { }
        public virtual void OnEditStarted(CellContext sender, EventArgs e) { }
        public virtual void OnEditEnded(CellContext sender, EventArgs e) { }
        public virtual void OnValueChanged(CellContext sender, EventArgs e) { }
        public virtual void OnKeyDown(CellContext sender, KeyEventArgs e) { }
        public virtual void OnKeyUp(CellContext sender, KeyEventArgs e) { }
        public virtual void OnMouseDown(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseUp(CellContext sender, MouseEventArgs e) { }
        public virtual void OnClick(CellContext sender, EventArgs e) { }
        public virtual void OnDoubleClick(CellContext sender, EventArgs e) { }
    }

    /// <summary>Controllers of one cell; forwards each event to all of them in order.</summary>
    public class ControllerContainer : ControllerBase
    {
        private readonly List<IController> list = new List<IController>();
        internal ControllerContainer(Cells.Cell owner) { }
        public void AddController(IController c) { if (c == null || list.Contains(c)) return; if (c is ToolTipText) list.RemoveAll(x => x is ToolTipText); list.Add(c); }
        public void RemoveController(IController c) { list.Remove(c); }
        public IController FindController(Type type) { return list.Find(x => type.IsInstanceOfType(x)); }
        public override void OnFocusEntering(CellContext s, CancelEventArgs e) { foreach (IController c in list.ToArray()) c.OnFocusEntering(s, e); }
        public override void OnEditStarting(CellContext s, CancelEventArgs e) { foreach (IController c in list.ToArray()) c.OnEditStarting(s, e); }
        public override void OnEditStarted(CellContext s, EventArgs e) { foreach (IController c in list.ToArray()) c.OnEditStarted(s, e); }
        public override void OnEditEnded(CellContext s, EventArgs e) { foreach (IController c in list.ToArray()) c.OnEditEnded(s, e); }
        public override void OnValueChanged(CellContext s, EventArgs e) { foreach (IController c in list.ToArray()) c.OnValueChanged(s, e); }
        public override void OnKeyDown(CellContext s, KeyEventArgs e) { foreach (IController c in list.ToArray()) c.OnKeyDown(s, e); }
        public override void OnKeyUp(CellContext s, KeyEventArgs e) { foreach (IController c in list.ToArray()) c.OnKeyUp(s, e); }
        public override void OnMouseDown(CellContext s, MouseEventArgs e) { foreach (IController c in list.ToArray()) c.OnMouseDown(s, e); }
        public override void OnMouseUp(CellContext s, MouseEventArgs e) { foreach (IController c in list.ToArray()) c.OnMouseUp(s, e); }
        public override void OnClick(CellContext s, EventArgs e) { foreach (IController c in list.ToArray()) c.OnClick(s, e); }
        public override void OnDoubleClick(CellContext s, EventArgs e) { foreach (IController c in list.ToArray()) c.OnDoubleClick(s, e); }
    }

    /// <summary>Raises Executed (sender = CellContext) when the cell is clicked or Space/Enter pressed.</summary>
    public class Button : ControllerBase
    {
        public event EventHandler Executed;
        protected virtual void OnExecuted(CellContext sender, EventArgs e) { Executed?.Invoke(sender, e); }
        public override void OnClick(CellContext sender, EventArgs e) { OnExecuted(sender, e); }
        public override void OnKeyDown(CellContext sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space) { OnExecuted(sender, EventArgs.Empty); e.Handled = true; }
        }
    }

    /// <summary>
    /// No hook is overridden, so this stub never shows a tooltip, whereas SourceGrid's controller
    /// shows the cell's ToolTipText while the mouse is over the cell.
    /// </summary>
    public class ToolTipText : ControllerBase
    {
        public string ToolTipTitle { get; set; }
        public ToolTipIcon ToolTipIcon { get; set; }
        public bool IsBalloon { get; set; }
    }

    internal class CheckBoxToggle : ControllerBase
    {
        public override void OnClick(CellContext sender, EventArgs e)
        {
            Cells.CheckBox cb = sender.Cell as Cells.CheckBox;
            if (cb != null && cb.Editor != null && cb.Editor.EnableEdit) cb.Checked = !cb.Checked;
        }
    }
}

namespace SourceGrid.Cells.Editors
{
    internal static class Factory
    {
        public static EditorBase Create(Type type)
        {
            if (type == typeof(bool)) return new EditorBase(type);
            if (type == typeof(DateTime)) return new DateTimePicker();
            return new TextBox(type);
        }
    }

    /// <summary>Editor without control (used by check boxes); the base of all editors.</summary>
    public class EditorBase
    {
        public EditorBase(Type valueType) { ValueType = valueType; }
        public Type ValueType { get; set; }
        public bool EnableEdit { get; set; } = true;
        public EditableMode EditableMode { get; set; } = EditableMode.Default;
        public bool AllowNull { get; set; } = true;
        public CellContext EditCellContext { get; protected set; }
        internal Position EditPosition { get { return IsEditing ? EditCellContext.Position : Position.Empty; } }
        public bool IsEditing { get; protected set; }

        public virtual object GetEditedValue() { return EditCellContext.Value; }
        protected virtual void SetEditValue(object value) { }
        protected virtual System.Windows.Forms.Control EditControl { get { return null; } }
        internal virtual void SendCharToEditor(char key) { }

        internal bool InternalStartEdit(CellContext context)
        {
            if (!EnableEdit || EditControl == null) return false;
            if (IsEditing) return true;
            Grid grid = context.Grid;
            if (!grid.EndEditInternal(false)) return false;
            if (grid.Selection.ActivePosition != context.Position && !grid.Selection.Focus(context.Position, true)) return false;
            CancelEventArgs ce = new CancelEventArgs();
            context.Cell.Controller.OnEditStarting(context, ce);
            if (ce.Cancel) return false;
            EditCellContext = context;
            IsEditing = true;
            grid.ActiveEditor = this;
            System.Windows.Forms.Control ctl = EditControl;
            SetEditValue(context.Value);
            if (ctl.Parent != grid) grid.Controls.Add(ctl);
            ctl.Bounds = grid.PositionToRectangle(context.Position);
            ctl.Visible = true;
            ctl.Focus();
            context.Cell.Controller.OnEditStarted(context, EventArgs.Empty);
            return true;
        }

        /// <summary>Ends the edit; unless cancelled the edited value is written to the cell.</summary>
        internal bool InternalEndEdit(bool cancel)
        {
            if (!IsEditing) return true;
            CellContext context = EditCellContext;
            Grid grid = context.Grid;
            if (!cancel)
            {
                try
                {
                    object v = GetEditedValue();
                    if (v != null && ValueType != null && ValueType != typeof(object) && !ValueType.IsInstanceOfType(v))
                        v = Convert.ChangeType(v, ValueType);
                    context.Value = v;
                }
                catch (Exception) { cancel = true; }
            }
            IsEditing = false;
            if (grid.ActiveEditor == this) grid.ActiveEditor = null;
            System.Windows.Forms.Control ctl = EditControl;
            bool hadFocus = ctl != null && ctl.ContainsFocus;
            if (ctl != null) ctl.Visible = false;
            if (hadFocus) grid.Focus();
            if (context.Cell != null) context.Cell.Controller.OnEditEnded(context, EventArgs.Empty);
            grid.Invalidate();
            return true;
        }
    }

    /// <summary>Editor hosting a WinForms control of type T over the cell while editing.</summary>
    public class EditorControlBase<T> : EditorBase where T : System.Windows.Forms.Control, new()
    {
        private T control;
        public EditorControlBase(Type valueType) : base(valueType) { }
        public T Control
        {
            get
            {
                if (control == null)
                {
                    control = new T { Visible = false };
                    control.KeyDown += ControlKeyDown;
                    control.KeyPress += (s, e) => OnKeyPress(e);
                    control.Leave += (s, e) => { if (IsEditing) InternalEndEdit(false); };
                }
                return control;
            }
        }
        protected override System.Windows.Forms.Control EditControl { get { return Control; } }
        protected virtual void OnKeyPress(KeyPressEventArgs e) { }

        private void ControlKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsEditing) return;
            CellContext ctx = EditCellContext;
            if (ctx.Cell != null) ctx.Cell.Controller.OnKeyDown(ctx, e);
            if (e.Handled || !IsEditing) return;
            if (e.KeyCode == Keys.Escape) { InternalEndEdit(true); e.Handled = true; }
            else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab || (IsNavigationKey(e.KeyCode)))
            {
                Grid grid = ctx.Grid;
                InternalEndEdit(false);
                grid.ProcessDefaultKey(e);
                e.Handled = true; e.SuppressKeyPress = true;
            }
        }
        protected virtual bool IsNavigationKey(Keys key) { return key == Keys.Up || key == Keys.Down; }
    }

    public class TextBox : EditorControlBase<DevAge.Windows.Forms.DevAgeTextBox>
    {
        public TextBox(Type type) : base(type) { Control.ValueType = type; Control.BorderStyle = System.Windows.Forms.BorderStyle.None; }
        public override object GetEditedValue() { return Control.Value; }
        protected override void SetEditValue(object value) { Control.Value = value; Control.SelectAll(); }
        internal override void SendCharToEditor(char key) { Control.Text = key.ToString(); Control.SelectionStart = 1; }
    }

    public class TextBoxNumeric : TextBox
    {
        public TextBoxNumeric(Type type) : base(type) { }
    }

    public class ComboBox : EditorControlBase<DevAge.Windows.Forms.DevAgeComboBox>
    {
        public ComboBox(Type type) : this(type, null, false) { }
        public ComboBox(Type type, System.Collections.ICollection standardValues, bool standardValuesExclusive) : base(type)
        {
            StandardValuesExclusive = standardValuesExclusive;
            Control.ValueType = type;
            if (standardValues != null) foreach (object o in standardValues) Control.Items.Add(o);
            Control.DropDownStyle = standardValuesExclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            EditableMode = EditableMode.Default;
        }
        public bool StandardValuesExclusive { get; set; }
        protected override bool IsNavigationKey(Keys key) { return false; }
        public override object GetEditedValue() { return Control.Value; }
        protected override void SetEditValue(object value)
        {
            Control.Value = value;
            if (StandardValuesExclusive && Control.SelectedIndex < 0 && Control.Items.Count > 0 && value != null)
                Control.SelectedIndex = Control.FindStringExact(value.ToString());
        }
    }

    public class DateTimePicker : EditorControlBase<System.Windows.Forms.DateTimePicker>
    {
        public DateTimePicker() : base(typeof(DateTime)) { }
        protected override bool IsNavigationKey(Keys key) { return false; }
        public override object GetEditedValue() { return Control.Value; }
        protected override void SetEditValue(object value) { if (value is DateTime) Control.Value = (DateTime)value; }
    }

    /// <summary>Time-of-day editor (DateTime value, time shown as hh:mm:ss).</summary>
    public class TimePicker : DateTimePicker
    {
        public TimePicker()
        {
            Control.Format = DateTimePickerFormat.Custom;
            Control.CustomFormat = "HH:mm:ss";
            Control.ShowUpDown = true;
        }
    }
}
