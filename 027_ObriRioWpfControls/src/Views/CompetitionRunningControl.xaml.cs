/*
 * Hosts the competition-running indicator; Create builds its view model, binds it, and hands it
 * back so the caller can drive the display through ICompetitionRunningService.
 */
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for CompetitionRunningControl.xaml
  /// </summary>
  public partial class CompetitionRunningControl : UserControl
  {
    public CompetitionRunningControl()
    {
      InitializeComponent();
    }

    public ICompetitionRunningService Create()
    {
      var vm = new CompetitionRunningViewModel();
      this.DataContext = vm;
      return vm;
    }
  }
}
