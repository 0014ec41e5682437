/*
 * Lets the user pick competitors to follow by competition number, category name or competitor
 * name, and lists their results. Create builds a PersonsFollowerViewModel and sets it as the data
 * context. The key, mouse and popup handlers forward Enter presses and list selections to that
 * view model, and do nothing until Create has run. ApplyLanguage localizes the named elements
 * separately.
 */
using ObriRio.WpfControls.Helpers;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for PersonsFollowerControl.xaml
    /// </summary>
    public partial class PersonsFollowerControl : UserControl
    {
        public PersonsFollowerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The returned IResultObserver is the view model itself, so results the caller sends to it
        /// reach the object the bindings read.
        /// </summary>
        public IResultObserver Create(IFollowUpResultsService service)
        {
            PersonsFollowerViewModel viewModel = new PersonsFollowerViewModel(service);
            this.DataContext = viewModel;

            return viewModel;
        }

        public void ApplyLanguage(ILocalizationProvider provider)
        {
            Localizer.Localize(this.MainGrid, provider);
        }

        /// <summary>
        /// On Enter, the typed text is pushed to its binding first so the view model reads the
        /// current value; then the method that matches the box runs.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && sender is TextBox)
            {
                TextBox txtBox = sender as TextBox;
                PersonsFollowerViewModel viewModel = this.DataContext as PersonsFollowerViewModel;
                if (viewModel != null)
                {
                    // TextBox.Text bindings update their source on lost focus by default, and
                    // focus has not left the box when Enter is pressed.
                    var binding = BindingOperations.GetBindingExpression(txtBox, TextBox.TextProperty);
                    if (binding != null)
                    {
                        binding.UpdateSource();
                    }

                    if (CompetitorNameTextBox == txtBox)
                    {
                        viewModel.CompetitorNameEntered();
                    }
                    else if (CategoryNameTextBox == txtBox)
                    {
                        viewModel.CategoryNameEntered();
                    }
                    else
                    {
                        // The competition-number box has no name, so any other TextBox using this
                        // handler ends up here.
                        viewModel.CompNoEntered();
                    }

                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Enter in the popup list and a left click on it both call FollowUpPersonSelected; other
        /// keys are left unhandled.
        /// </summary>
        private void ListBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                PersonsFollowerViewModel viewModel = this.DataContext as PersonsFollowerViewModel;
                if (viewModel != null)
                {
                    viewModel.FollowUpPersonSelected();
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PersonsFollowerViewModel viewModel = this.DataContext as PersonsFollowerViewModel;
            if (viewModel != null)
            {
                viewModel.FollowUpPersonSelected();
            }
        }

        /// <summary>
        /// Moving focus into the list when the popup opens lets the arrow keys and Enter act on the
        /// suggestions at once.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
        {
            this.PopUpListBox.Focus();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // SelectAll is queued from a worker task through SmartDispatcher instead of being
                // called inside GotFocus, so it runs after the focus event has finished.
                Task.Factory.StartNew(() =>
                {
                    SmartDispatcher.BeginInvoke(new Action(() =>
                    {
                        tb.SelectAll();
                    }));
                });
            }
        }
    }
}
