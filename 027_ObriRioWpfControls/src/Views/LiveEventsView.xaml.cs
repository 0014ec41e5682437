/*
 * Hosts the live events list and keeps its view model in a field so a service can be attached
 * after creation; Localize re-translates the grid whenever the language changes.
 */
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for LiveEventsView.xaml
  /// </summary>
  public partial class LiveEventsView : UserControl
  {
    private LiveEventsViewModel _vm;
    public LiveEventsView()
    {
      InitializeComponent();
    }

    public void Create(ILiveEventsService service, ILocalizationProvider provider)
    {
      _vm = new LiveEventsViewModel(service);
      DataContext = _vm;

      Localizer.Localize(MainGrid, provider);
    }

    /// <summary>
    /// Create must run first: until then _vm is null and this call throws.
    /// </summary>
    public void SetService(ILiveEventsService service)
    {
      _vm.SetService(service);
    }

    public void Localize(ILocalizationProvider provider)
    {
      Localizer.Localize(MainGrid, provider);
    }
  }
}
