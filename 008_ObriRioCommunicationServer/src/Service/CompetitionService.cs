/*
 * WCF endpoint for remote clients: one instance is created per session, its import is filled from
 * the MEF container, and each operation forwards to IConnectionService.
 */
using ObriRio.CommunicationClasses.ServiceContract;
using System.ComponentModel.Composition;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationServer.Service.Interface;
using System.ServiceModel;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class CompetitionService : ICompetitionService
    {
        [Import]
        private IConnectionService _connectionService;

        /// <summary>
        /// Valid only during an operation, since OperationContext.Current belongs to the current
        /// call; Connect reads it and stores the channel on the Client.
        /// </summary>
        private ICompetitionClientCallback Callback
        {
            get
            {
                return OperationContext.Current.GetCallbackChannel<ICompetitionClientCallback>();
            }
        }

        public CompetitionService()
        {
            MEFContainer.SatisfyImportsOnce(this);
        }

        public ClientConnectionResult Connect(Client client)
        {
            // The channel is attached before forwarding because the client's worker later calls
            // back through client.Callback.
            client.Callback = Callback;
            return _connectionService.ClientConnectionRequest(client);
        }

        public void Disconnect(string clientName)
        {
            _connectionService.ClientDisconnected(clientName);
        }

        /// <summary>
        /// Returns false for a name that is not registered.
        /// </summary>
        public bool Ping(string clientName, ClientDataStatus dataStatus)
        {
            return _connectionService.ClientProvidedDataStatus(clientName, dataStatus);
        }
    }
}
