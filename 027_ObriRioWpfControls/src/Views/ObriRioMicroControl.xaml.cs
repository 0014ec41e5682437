/*
 * Hosts a micro results panel that owns its view model's lifetime: CreateControl builds and binds
 * the view model and translates the grid, and Dispose releases that view model.
 */
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for ObriRioMicroControl.xaml
  /// </summary>
  public partial class ObriRioMicroControl : UserControl, IDisposable
  {
    public ObriRioMicroControl()
    {
      InitializeComponent();
    }

    public void CreateControl(IObriRioMicroService service, ILocalizationProvider provider)
    {
      ObriRioMicroViewModel vm = new ObriRioMicroViewModel(service, provider);
      DataContext = vm;

      Localizer.Localize(MainGrid, provider);
    }

    /// <summary>
    /// Does nothing if CreateControl never ran or DataContext holds another type, and DataContext
    /// is not cleared afterwards.
    /// </summary>
    public void Dispose()
    {
      // Get the view model if there is one
      var vm = this.DataContext as ObriRioMicroViewModel;
      if (vm != null)
      {
        vm.Dispose();
      }
    }
  }
}
