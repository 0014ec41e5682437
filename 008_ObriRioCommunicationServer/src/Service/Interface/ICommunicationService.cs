/*
 * Control contract for the communication server: set the log provider, start hosting with the
 * initial data, push updates, then stop.
 */
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationClasses.Interface;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer.Service.Interface
{
    public interface ICommunicationService
    {
        bool Start(int port, CompetitionStatus status, LocalDatabase localDb, Results results, IClientConnectionObserver observer);
        void Stop();

        void NewCompetitionStatus(CompetitionStatus status);
        void NewLocalDatabase(LocalDatabase localDb);
        void NewResults(Results results);

        void SetLogProvider(ILogProvider log);
    }
}
