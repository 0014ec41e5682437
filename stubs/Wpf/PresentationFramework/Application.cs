// Stand-in for WPF's Application, loaded only under Mono, which has no WPF. LoadComponent builds a
// view's named elements from the XAML text that ObriRio.WpfControls carries as a resource (the
// compiled BAML is not read): each element becomes an object of the stand-in type of that name, is
// stored in the view's field of the same x:Name, takes its plain string values, and joins its
// parent's logical children. Bindings, styles and event attributes are left out.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] ElementNamespaces = { "System.Windows.Controls.", "System.Windows.Controls.Primitives.", "System.Windows.Media.", "System.Windows." };

        /// <summary>The WPF application of the process; a Windows Forms program hosting WPF views has none.</summary>
        public static Application Current { get; private set; }

        public Application()
        {
            Current = this;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            path = path.Substring(path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase) + ";component/".Length);
            Assembly assembly = component.GetType().Assembly;
            string resource = assembly.GetManifestResourceNames()
                .FirstOrDefault(name => string.Equals(name.Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
                throw new IOException("Cannot locate resource '" + path + "'.");
            XmlDocument document = new XmlDocument();
            using (Stream stream = assembly.GetManifestResourceStream(resource))
                document.Load(stream);
            Fill(component, document.DocumentElement, component);
        }

        private static void Fill(object component, XmlElement element, object target)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (attribute.LocalName == "Name" && (attribute.NamespaceURI == XamlNamespace || attribute.NamespaceURI == ""))
                {
                    if (target is FrameworkElement)
                        ((FrameworkElement)target).Name = attribute.Value;
                    FieldInfo field = component.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field != null && field.FieldType.IsInstanceOfType(target))
                        field.SetValue(component, target);
                }
                else if (attribute.NamespaceURI == "" && !attribute.Value.StartsWith("{"))
                {
                    PropertyInfo property = target.GetType().GetProperty(attribute.LocalName);
                    if (property != null && property.CanWrite && (property.PropertyType == typeof(string) || property.PropertyType == typeof(object)))
                        property.SetValue(target, attribute.Value, null);
                }
            }
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if (child.LocalName.Contains("."))
                {
                    // A property element (Grid.RowDefinitions, Canvas.RenderTransform): its named
                    // objects are made, but they are no logical children.
                    foreach (XmlElement value in child.ChildNodes.OfType<XmlElement>())
                        Fill(component, value, Create(value, component));
                    continue;
                }
                object item = Create(child, component);
                Fill(component, child, item);
                if (target is FrameworkElement)
                    ((FrameworkElement)target).logicalChildren.Add(item);
                if (target is ContentControl)
                    ((ContentControl)target).Content = item;
            }
        }

        private static object Create(XmlElement element, object component)
        {
            Type type = null;
            if (element.NamespaceURI.StartsWith("clr-namespace:"))
            {
                string[] parts = element.NamespaceURI.Substring("clr-namespace:".Length).Split(';');
                Assembly assembly = parts.Length > 1 ? Assembly.Load(parts[1].Substring("assembly=".Length)) : component.GetType().Assembly;
                type = assembly.GetType(parts[0] + "." + element.LocalName);
            }
            else
            {
                foreach (string prefix in ElementNamespaces)
                    type = type ?? typeof(Application).Assembly.GetType(prefix + element.LocalName) ?? typeof(UIElement).Assembly.GetType(prefix + element.LocalName);
            }
            // Element types no view code uses (DataGrid, DockPanel, RowDefinition ...) stay plain elements.
            return type != null ? Activator.CreateInstance(type) : new FrameworkElement();
        }
    }
}
