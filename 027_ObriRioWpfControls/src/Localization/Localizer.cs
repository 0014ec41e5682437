/*
 * Sets the texts of the named elements under a root element from a localization provider. The
 * element's name is the key; an empty or missing text leaves the element unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Localization
{
    public static class Localizer
    {
        /// <summary>
        /// Walks the logical tree depth-first, setting the root's own text before visiting its
        /// children. An element without a Name is not changed, but its children are still visited.
        /// </summary>
        public static void Localize(DependencyObject root, ILocalizationProvider provider)
        {
            if (root == null || provider == null)
                return;

            FrameworkElement element = root as FrameworkElement;
            if (element != null && !string.IsNullOrEmpty(element.Name))
            {
                string text = provider.GetLocalizedControlString(element.Name);
                if (!string.IsNullOrEmpty(text))
                    SetText(element, text);
            }

            // Only the logical tree is walked, so parts created by control templates are not
            // reached. GetChildren can also yield plain objects such as strings, which the
            // DependencyObject test skips.
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DependencyObject dependencyChild = child as DependencyObject;
                if (dependencyChild != null)
                    Localize(dependencyChild, provider);
            }
        }

        private static void SetText(FrameworkElement element, string text)
        {
            // HeaderedContentControl is also a ContentControl, so it is tested first and gets its
            // Header set instead of its Content. Content that holds a UIElement, such as a panel,
            // is left in place, and element types not listed here are ignored.
            if (element is TextBlock)
                ((TextBlock)element).Text = text;
            else if (element is HeaderedContentControl)
                ((HeaderedContentControl)element).Header = text;
            else if (element is HeaderedItemsControl)
                ((HeaderedItemsControl)element).Header = text;
            else if (element is ContentControl && !(((ContentControl)element).Content is UIElement))
                ((ContentControl)element).Content = text;
        }
    }
}
