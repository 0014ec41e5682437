/*
 * Starts and stops the "competition running" display.
 */
namespace ObriRio.WpfControls.Services
{
    public interface ICompetitionRunningService
    {
        void Start();
        void Stop();
    }
}
