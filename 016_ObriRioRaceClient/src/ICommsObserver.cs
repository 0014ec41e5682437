/*
 * CommunicationHandler reports logs, connection and race state, and server data through these
 * members.
 */
using ObriRio.CommunicationClasses;

namespace ObriRio.RaceClient
{
    public interface ICommsObserver
    {
        void Log(string error);

        void Connection(bool connected);
        bool NewServerData(ServerData data);
        FetchData[] TypesToFetch(DataStatus[] status);
        void RaceStarted(bool started);
        void NewDatabaseReady();
    }
}
