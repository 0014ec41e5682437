/*
 * Callbacks for startup errors, connection state, choosing what to fetch from statuses, received
 * server data and completion.
 */
namespace ObriRio.CommunicationClasses {
    public interface ICommunicationObserver {
        void StartupError(string error);
        void ConnectionStatus(bool connection, string error);
        FetchData[] TypesToFetch(DataStatus[] status);
        bool NewServerData(ServerData data);
        void ConnectionFinished();
    }
}
