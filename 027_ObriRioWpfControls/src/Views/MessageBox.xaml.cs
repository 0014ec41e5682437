/*
 * Uses a MessageBoxViewModel as its data context; the view has no data context of its own until
 * SetServiceProvider runs.
 */
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBox : UserControl
    {
        MessageBoxViewModel _viewModel;

        public MessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new view model and replaces the previous one.
        /// </summary>
        public void SetServiceProvider(IMessageBoxService serviceProvider)
        {
            _viewModel = new MessageBoxViewModel(serviceProvider);
            this.DataContext = _viewModel;
        }
    }
}
