/*
 * Code-behind for the raffle user control: it owns a RaffleViewModel, sets it as the DataContext
 * so the XAML bindings work, and forwards button clicks and outside calls to it. The constructor
 * starts with a mock service. A hosting form can call SetServiceProvider to swap in another
 * service. Every public method works on whichever view model the _viewModel field currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Services.Mocks;
using ObriRio.DataAccessLayer;

namespace ObriRio.WpfControls.Views
{
    public partial class RaffleControl : UserControl
    {

        #region Attributes

        // A reference to the ViewModel.
        private RaffleViewModel _viewModel;
        #endregion

        public RaffleControl()
        {
            InitializeComponent();
            // The mock service gives the control a working view model until SetServiceProvider
            // replaces it.
            _viewModel = new RaffleViewModel(new MockRaffleService());
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// Part of the constructor.
        ///     - this is called in the form that displays this control in order to inject a service provider into the view model
        /// </summary>
        /// <param name="serviceProvider"></param>
        public void SetServiceProvider(IRaffleService serviceProvider)
        {
            // This builds a new view model instead of changing the old one, so any selections or
            // hot group held by the previous view model are lost. DataContext must be reset so the
            // bindings follow the new instance.
            _viewModel = new RaffleViewModel(serviceProvider);
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// Sets the current language in this control to <paramref name="provider"/>.
        /// </summary>
        /// <param name="provider">A provider that can in a certain language retrieve the texts needed.</param>
        /// <seealso cref="SwedishLocalizationProvider"/>
        /// <seealso cref="EnglishLocalizationProvider"/>
        public void ApplyLanguage(ILocalizationProvider provider)
        {
            Localizer.Localize(this.mainGrid, provider);
        }

        /// <summary>
        /// Triggered when the Add and Remove buttons are clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button senderButton = sender as Button;
            // The button is chosen by a substring of its Name, and "Add" is tested first. A name
            // containing both words adds; a name containing neither does nothing.
            if (senderButton.Name.Contains("Add")) 
                _viewModel.AddToHotGroupButtonClick(this.listViewCompetitors.SelectedItems);
            else if (senderButton.Name.Contains("Remove"))
                _viewModel.RemoveFromHotGroupButtonClick(this.listViewHotGroup.SelectedItems);
        }

        /// <summary>
        /// Finds all the categories which are checked and returns them as a list
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Category> GetSelectedCategories()
        {
            return _viewModel.GetSelectedCategories();
        }
        /// <summary>
        /// Gets all person that are checked, order depends on current order option.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Person> GetSelectedPersons()
        {
            return _viewModel.GetSelectedPersons();
        }
        public void UpdateCategories(IEnumerable<KeyValuePair<int, bool>> categoriesWithStartTimes)
        {
            // The pairs are passed unchanged to the current view model, so after
            // SetServiceProvider they reach the replacement.
            _viewModel.UpdateCategories(categoriesWithStartTimes);
        }
    }
}
