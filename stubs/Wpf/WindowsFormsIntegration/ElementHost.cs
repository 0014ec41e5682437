// Stand-in for WPF's ElementHost, loaded only under Mono, which has no WPF: a Windows Forms control
// that holds a WPF element. There is no WPF renderer, so the area stays empty.
using System.Reflection;
using System.Windows;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
    }
}
