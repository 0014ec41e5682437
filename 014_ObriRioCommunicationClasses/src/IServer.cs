/*
 * Reports data statuses and returns ServerData for the requested FetchData items.
 */
namespace ObriRio.CommunicationClasses {
    public interface IServer {
        DataStatus[] GetDataStatus(int dataOfInterest);

        ServerData FetchData(FetchData[] types);
    }
}
