/*
 * Callbacks for client connections: connect passes the whole Client, disconnect only its name, and
 * Clear takes no argument.
 */
using ObriRio.CommunicationClasses.DataContract;

namespace ObriRio.CommunicationClasses.Interface
{
    public interface IClientConnectionObserver
    {
        void ClientConnected(Client client);
        void ClientDisconnected(string clientName);
        void Clear();
    }
}
