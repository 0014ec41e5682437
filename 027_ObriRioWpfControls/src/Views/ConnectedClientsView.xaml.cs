/*
 * Hosts the connected-clients list; Create builds a view model with the threading helper, binds
 * it, and returns it to the caller as an IClientConnectionObserver.
 */
using ObriRio.CommunicationClasses.Interface;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for ConnectedClientsView.xaml
  /// </summary>
  public partial class ConnectedClientsView : UserControl
  {
    public ConnectedClientsView()
    {
      InitializeComponent();
    }

    public IClientConnectionObserver Create(IThreading threading)
    {
      var vm = new ConnectedClientsViewModel(threading);
      DataContext = vm;
      return vm;
    }
  }
}
