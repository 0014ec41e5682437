/*
 * Contract for the per-client sender that CommunicationServer creates for each connected client;
 * Start comes first, and Stop returns the worker task to wait on.
 */
using System;
using System.Threading.Tasks;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer.Service.Interface
{
    public interface IClientService
    {
        void Start(Client client, CompetitionStatus currentStatus, LocalDatabase currentLocalDb, Results currentResults, Action<string> clientCallFailed, ILogProvider log);
        void ClientDisconnected();
        Task Stop();
        void SendNewCompetitionStatusToClient(CompetitionStatus status);
        void SendNewLocalDatabaseToClient(LocalDatabase localDb);
        void SendNewResultsToClient(Results results);
        void ClientsDataStatus(ClientDataStatus dataStatus);
    }
}
