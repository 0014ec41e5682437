/*
 * Requests that CommunicationServer receives from the hosted CompetitionService on behalf of
 * remote clients.
 */
using ObriRio.CommunicationClasses.DataContract;

namespace ObriRio.CommunicationServer.Service.Interface
{
    public interface IConnectionService
    {
        ClientConnectionResult ClientConnectionRequest(Client client);
        void ClientDisconnected(string clientName);
        bool ClientProvidedDataStatus(string clientName, ClientDataStatus status);
    }
}
