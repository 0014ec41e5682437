/*
 * What the competition server's owner can tell the competition server view.
 */
namespace ObriRio.WpfControls.Services
{
    public interface ICompetitionServerUIService
    {
        void UpdateBackupFolder();
        void SetLiveStatus(bool liveAvailable, bool liveActivated);
        void ShowErrorMessage(string errorMessage);
        void Clear();
        void ProgramShuttingDown();
    }
}
