/*
 * Hosts the card reader punches panel: the XAML loads on construction, and CreateControl later
 * binds it to a view model built from the service, logger and localization provider.
 */
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for CardReaderPunchesView.xaml
  /// </summary>
  public partial class CardReaderPunchesView : UserControl
  {
    public CardReaderPunchesView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The layout texts are not translated here; the provider goes only to the view model.
    /// </summary>
    public void CreateControl(ICardReaderPunchesService service, ILogProvider logger, ILocalizationProvider provider)
    {
      this.DataContext = new CardReaderPunchesViewModel(service, logger, provider);
    }
  }
}
