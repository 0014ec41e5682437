/*
 * Declares an observer with one parameterless notification method.
 */
namespace ObriRio.PreRaceClient.Server
{
    public interface IBackupErrorObserver
    {
        void BackupBroken();
    }
}
