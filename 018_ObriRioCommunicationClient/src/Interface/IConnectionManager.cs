/*
 * Declares the contracts around the connection manager. IConnectionObserver is implemented by the
 * application: it gets connection changes, rejection reasons, the stop notice and server data, and
 * it supplies the data status sent with each ping. IConnectionManager starts and stops the
 * connection, and IServerObserver receives the server notifications forwarded from the callback
 * object.
 */
namespace ObriRio.CommunicationClient.Interface
{
    using System;
    using System.Net;
    using System.Threading.Tasks;

    using ObriRio.CommunicationClasses.DataContract;
    using ObriRio.CommunicationClasses.ServiceContract;
    using ObriRio.UtilityClasses;

    public interface IConnectionObserver
    {
        void ConnectionChanged(bool connected);

        void ClientWithSameNameAlreadyConnected();

        void InvalidVersion();

        void ServerWasStopped();

        void NewCompetitionStatus(CompetitionStatus status);

        void NewLocalDatabase(LocalDatabase localDb);

        void NewResults(Results results);

        /// <summary>
        /// Gets the status it returned last time and returns the one to send with the next ping.
        /// </summary>
        ClientDataStatus GetDataStatus(ClientDataStatus currentDataStatus);
    }

    public interface IConnectionManager
    {
        bool Running { get; }

        void Start(Client client, IPAddress serverAddress, int port, IConnectionObserver observer, ILogProvider log);

        Task StopAsync(Action finishedCallback);
    }

    public interface IServerObserver
    {
        void ServerStopped();

        void NewCompetitionStatus(CompetitionStatus status);

        void NewLocalDatabase(LocalDatabase localDb);

        void NewResults(Results results);
    }
}
