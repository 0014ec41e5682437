/*
 * Hosts the list selection panel; Create builds the view model from the service, binds it, and
 * then translates the texts in the main grid with the given provider.
 */
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for ListSelectionView.xaml
    /// </summary>
    public partial class ListSelectionView : UserControl
    {
        public ListSelectionView()
        {
            InitializeComponent();
        }

        public void Create(IListSelectionService service, ILocalizationProvider provider)
        {
            var vm = new ListSelectionViewModel(service);
            this.DataContext = vm;

            Localizer.Localize(MainGrid, provider);
        }
    }
}
