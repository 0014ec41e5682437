/*
 * Hosts the announcer split-times panel: the XAML layout loads on construction, and its bindings
 * only get data once CreateControl supplies a view model.
 */
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using System.Windows.Controls;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for AnnouncerSplitTimesControl.xaml
    /// </summary>
    public partial class AnnouncerSplitTimesControl : UserControl
    {
        public AnnouncerSplitTimesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No localization step runs here, and calling it again swaps in a fresh view model.
        /// </summary>
        public void CreateControl(IAnnouncerSplitTimesService service, ILogProvider logger)
        {
            AnnouncerSplitTimesViewModel vm = new AnnouncerSplitTimesViewModel(service, logger);
            DataContext = vm;
        }
    }
}
