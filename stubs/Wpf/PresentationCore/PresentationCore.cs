// Stand-in for WPF's PresentationCore, loaded only under Mono, which has no WPF: the element base
// and the event types that ObriRio.WpfControls uses. Nothing is drawn and no input arrives, so the
// events are only stored.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("4.0.0.0")]
[assembly: InternalsVisibleTo("PresentationFramework")]

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object Source { get; set; }
        public bool Handled { get; set; }
    }

    public class UIElement : Media.Visual
    {
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event Input.MouseButtonEventHandler MouseLeftButtonUp;
        public event Input.KeyEventHandler PreviewKeyDown;
        public event Input.KeyEventHandler PreviewKeyUp;

        /// <summary>Nothing is shown, so no element can take the keyboard focus.</summary>
        public bool Focus()
        {
            return false;
        }
    }
}

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject
    {
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    public sealed class ScaleTransform : DependencyObject
    {
    }

    public sealed class TranslateTransform : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; private set; }
    }
}

namespace System.Windows.Input
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public static class CommandManager
    {
        /// <summary>WPF raises this when input may have changed what commands can run; no input arrives here.</summary>
        public static event EventHandler RequerySuggested;
    }
}
