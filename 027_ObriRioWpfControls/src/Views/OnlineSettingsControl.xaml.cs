/*
 * Builds an OnlineSettingsViewModel from the service and the localization provider, sets it as the
 * data context, then passes MainGrid and the provider to Localizer.Localize.
 */
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for OnlineSettingsControl.xaml
    /// </summary>
    public partial class OnlineSettingsControl : UserControl
    {
        public OnlineSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the panel shows anything bound; each call replaces the data context with
        /// a new view model.
        /// </summary>
        public void Create(IOnlineSettingsService service, ILocalizationProvider provider)
        {
            OnlineSettingsViewModel viewModel = new OnlineSettingsViewModel(service, provider);
            this.DataContext = viewModel;

            Localizer.Localize(this.MainGrid, provider);
        }
    }
}
