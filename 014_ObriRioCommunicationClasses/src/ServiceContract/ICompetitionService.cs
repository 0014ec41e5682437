/*
 * Session-based WCF service that clients call with this callback contract. Connect must come first
 * and opens the session, Ping may follow any number of times with the client's data status, and
 * one-way Disconnect ends the session.
 */
using System.ServiceModel;
using ObriRio.CommunicationClasses.DataContract;



namespace ObriRio.CommunicationClasses.ServiceContract
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ICompetitionClientCallback), Namespace = "http://pelrilin.obririopro")]
    public interface ICompetitionService
    {
        [OperationContract(IsOneWay = false, IsInitiating = true, IsTerminating = false)]
        ClientConnectionResult Connect(Client client);

        [OperationContract(IsOneWay = true, IsInitiating = false, IsTerminating = true)]
        void Disconnect(string clientName);

        [OperationContract(IsOneWay = false, IsInitiating = false, IsTerminating = false)]
        bool Ping(string clientName, ClientDataStatus dataStatus);


    }
}
