/*
 * Assembles the competition server panel from three child controls and one view model. Create
 * first initializes the running indicator, client list and live events children, passes the first
 * two results into the server view model, binds and prepares it, and translates the grid. The live
 * events service arrives later through CreateLiveService, and ApplyLanguage re-translates both
 * this grid and the live events child.
 */
using ObriRio.CommunicationClasses.Interface;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for CompetitionServerView.xaml
  /// </summary>
  public partial class CompetitionServerView : UserControl
  {
    public CompetitionServerView()
    {
      InitializeComponent();
    }

    public ICompetitionServerUIService Create(ICompetitionServerService serverService, ILocalizationProvider localizationProvider, IThreading threading)
    {
      ICompetitionRunningService competitionRunningService = competitionRunningControl.Create();
      IClientConnectionObserver connectionObserver = connectedClientsControl.Create(threading);
      // The live events child starts with no service; CreateLiveService supplies it afterwards.
      liveEventsControl.Create(null, localizationProvider);
      var vm = new CompetitionServerViewModel(serverService, competitionRunningService, connectionObserver, localizationProvider, threading);
      DataContext = vm;
      vm.PrepareView();
      Localizer.Localize(MainGrid, localizationProvider);
      return vm;
    }

    public void CreateLiveService(ILiveEventsService liveService, ILocalizationProvider localizationProvider)
    {
      liveEventsControl.SetService(liveService);
    }

    public void ApplyLanguage(ILocalizationProvider provider)
    {
      Localizer.Localize(MainGrid, provider);
      liveEventsControl.Localize(provider);
    }
  }
}
