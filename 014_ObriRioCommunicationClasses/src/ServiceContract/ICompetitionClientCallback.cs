/*
 * Server-to-client WCF callback contract. Status, database, results and stop notices are one-way
 * sends, while Ping waits for the client's bool reply.
 */
using System.ServiceModel;
using ObriRio.CommunicationClasses.DataContract;

namespace ObriRio.CommunicationClasses.ServiceContract
{
    public interface ICompetitionClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void NewCompetitionStatus(DataContract.CompetitionStatus status);

        [OperationContract(IsOneWay = true)]
        void NewLocalDatabase(LocalDatabase localDb);

        [OperationContract(IsOneWay = true)]
        void NewResults(Results results);

        [OperationContract(IsOneWay = false)]
        bool Ping();

        [OperationContract(IsOneWay = true)]
        void ServerStopped();

    }
}
