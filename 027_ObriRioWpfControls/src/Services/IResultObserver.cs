/*
 * Receives followed competitors' results for the persons follower view.
 */
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface IResultObserver
    {
        void NewResult(FollowUpResult result);
        void RemoveAllResults();
    }
}
