/*
 * Hosts the raffle form and hands user actions to a RaffleViewModel that is also its DataContext.
 * The constructor binds a view model over MockRaffleService so the control has data before a host
 * calls SetServiceProvider. SetServiceProvider then builds a fresh view model and rebinds, leaving
 * the earlier view model's state behind. Category updates and selection queries always go to
 * whichever view model is current.
 */
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Services.Mocks;
using ObriRio.WpfControls.ViewModels;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
  /// <summary>
  /// Interaction logic for RaffleControl.xaml
  /// </summary>
  public partial class RaffleControl : UserControl
  {
    private RaffleViewModel _viewModel;

    public RaffleControl()
    {
      InitializeComponent();
      _viewModel = new RaffleViewModel(new MockRaffleService());
      this.DataContext = _viewModel;
    }

    /// <summary>
    /// Sets the service provider to be used by the form class
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    public void SetServiceProvider(IRaffleService serviceProvider)
    {
      _viewModel = new RaffleViewModel(serviceProvider);
      this.DataContext = _viewModel;
    }

    /// <summary>
    /// Applies the language on the user control.
    /// </summary>
    /// <param name="provider">The language provider to be used.</param>
    public void ApplyLanguage(ILocalizationProvider provider)
    {
      Localizer.Localize(this.mainGrid, provider);
    }

    /// <summary>
    /// Update the list of categories
    /// </summary>
    public void UpdateCategories(IEnumerable<KeyValuePair<int, bool>> categoriesWithStartTimes)
    {
      _viewModel.UpdateCategories(categoriesWithStartTimes);
    }

    private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // In the XAML this handler is wired only to NoLangSupportAdd and NoLangSupportRemove, so the
      // button name decides the action. "NoLangSupportAdd" contains "Add" and moves the selected
      // competitors; the early return means "NoLangSupportRemove" is the only name that reaches
      // the second test.
      Button button = sender as Button;
      if (button.Name.Contains("Add"))
      {
        _viewModel.AddToHotGroupButtonClick(listViewCompetitors.SelectedItems);
        return;
      }
      if (button.Name.Contains("Remove"))
      {
        _viewModel.RemoveFromHotGroupButtonClick(listViewHotGroup.SelectedItems);
      }
    }

    public IEnumerable<DataAccessLayer.Category> GetSelectedCategories()
    {
      return _viewModel.GetSelectedCategories();
    }

    public IEnumerable<DataAccessLayer.Person> GetSelectedPersons()
    {
      return _viewModel.GetSelectedPersons();
    }
  }
}
