/*
 * Empty 1-by-1 pixel WinForms user control with zero margin.
 */
using System.Windows.Forms;

namespace SPORTidentReader
{
	public partial class WpfIntegrationFormControl : UserControl
	{
		public WpfIntegrationFormControl()
		{
			this.InitializeComponent();
		}
	}
}
