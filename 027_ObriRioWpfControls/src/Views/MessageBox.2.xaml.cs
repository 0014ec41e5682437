/*
 * A WPF user control whose bindings get their view model only after SetServiceProvider supplies a
 * message box service; until then the view model field stays null.
 */
using System.Windows.Controls;

using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.WpfControls.Views
{
    public partial class MessageBox : UserControl
    {
        #region Class variables

        private MessageBoxViewModel _viewModel;

        #endregion

        #region Constructor

        public MessageBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public void SetServiceProvider(IMessageBoxService serviceProvider)
        {
            // Each call builds a new view model, replacing any earlier one as the data context.
            _viewModel = new MessageBoxViewModel(serviceProvider);
            DataContext = _viewModel;
        }

        #endregion
    }
}
