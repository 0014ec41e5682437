/*
 * Supplies a message box's header, report and query text, and receives the button the user
 * pressed.
 */
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.WpfControls.Services
{
    public interface IMessageBoxService
    {
        void GetContent(out string header, out string report, out string query);
        void DialogButtonPressed(MessageBoxViewModel.DialogResults result);
    }
}
