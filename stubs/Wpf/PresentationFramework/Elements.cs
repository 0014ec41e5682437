// Stand-in for WPF's PresentationFramework, loaded only under Mono, which has no WPF: the element
// and control types that ObriRio.WpfControls uses, holding their values and their logical children.
// Nothing is laid out or drawn, and there is no binding engine.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Data;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        internal readonly List<object> logicalChildren = new List<object>();

        public event RoutedEventHandler Loaded;

        public string Name { get; set; }
        public object DataContext { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;

        /// <summary>Nothing is laid out here, so an element has no rendered width.</summary>
        public double ActualWidth
        {
            get { return 0; }
        }

        /// <summary>There is no binding engine, so no property has a binding.</summary>
        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return null;
        }
    }

    public static class LogicalTreeHelper
    {
        public static IEnumerable GetChildren(DependencyObject current)
        {
            FrameworkElement element = current as FrameworkElement;
            return element != null ? element.logicalChildren : new List<object>();
        }
    }
}

namespace System.Windows.Data
{
    public abstract class BindingExpressionBase
    {
        /// <summary>
        /// Empty in this stub, unlike WPF, which writes the target's current value back to the
        /// bound source.
        /// </summary>
        public void UpdateSource()
        {
        }
    }

    public sealed class BindingExpression : BindingExpressionBase
    {
    }

    public static class BindingOperations
    {
        public static BindingExpression GetBindingExpression(DependencyObject target, DependencyProperty dp)
        {
            // Always null in this stub, unlike WPF, which returns the expression when the property
            // is bound.
            return null;
        }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    public class Control : FrameworkElement { }
    public class ContentControl : Control { public object Content { get; set; } }
    public class UserControl : ContentControl { }
    public class HeaderedContentControl : ContentControl { public object Header { get; set; } }
    public class GroupBox : HeaderedContentControl { }
    public class TabItem : HeaderedContentControl { }
    public class ItemsControl : Control { }
    public class HeaderedItemsControl : ItemsControl { public object Header { get; set; } }
    public class ListBox : ItemsControl { public IList SelectedItems { get; } = new ArrayList(); }
    public class ListView : ListBox { }
    public class Panel : FrameworkElement { }
    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class Canvas : Panel { }
    public class TextBlock : FrameworkElement { public string Text { get; set; } }
    public class Image : FrameworkElement { public ImageSource Source { get; set; } }
    public class Button : ButtonBase { }
    public class CheckBox : ToggleButton { }
    public class RadioButton : ToggleButton { }

    public class TextBox : TextBoxBase
    {
        /// <summary>
        /// Text is not stored through TextProperty here, unlike WPF, where it is.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox));

        public string Text { get; set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl { public event RoutedEventHandler Click; }
    public class ToggleButton : ButtonBase { }
    public class Popup : FrameworkElement { public event EventHandler Opened; }

    public class TextBoxBase : Control
    {
        /// <summary>
        /// Does nothing here, unlike WPF, which selects all the box's text.
        /// </summary>
        public void SelectAll()
        {
        }
    }
}
