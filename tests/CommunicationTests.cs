/*
 * Starts the program's communication server and client in one process over loopback. It checks
 * that a status handed to the server reaches the client's observer. The observers turn callbacks
 * on other threads into events that the test thread waits on. Each wait has a time limit, so a
 * missing callback fails the test instead of hanging it. The exchange runs inside an isolated
 * domain through Run, which reports any failure as exception text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationClasses.Interface;
using ObriRio.CommunicationClient.Interface;
using ObriRio.CommunicationServer.Service.Interface;
using ObriRio.UtilityClasses;
using Xunit;

namespace ObriRio.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Discards all log output; the services only need a provider to call.
        /// </summary>
        private class TestLog : ILogProvider
        {
            public void FireLog(string description) { }
            public void Log(System.Reflection.MethodBase method, Exception ex) { }
        }

        private class ServerObserver : IClientConnectionObserver
        {
            public readonly ManualResetEvent Connected = new ManualResetEvent(false);
            public void ClientConnected(Client client) { Connected.Set(); }
            public void ClientDisconnected(string clientName) { }
            public void Clear() { }
        }

        private class ClientObserver : IConnectionObserver
        {
            public readonly ManualResetEvent StatusReceived = new ManualResetEvent(false);
            /// <summary>
            /// Volatile because the client's callback thread writes it while the test thread reads
            /// it.
            /// </summary>
            public volatile bool Connected;
            public CompetitionStatus Status;
            public void ConnectionChanged(bool connected) { if (connected) Connected = true; }
            public void ClientWithSameNameAlreadyConnected() { }
            public void InvalidVersion() { }
            public void ServerWasStopped() { }
            public void NewCompetitionStatus(CompetitionStatus status) { Status = status; StatusReceived.Set(); }
            public void NewLocalDatabase(LocalDatabase localDb) { }
            public void NewResults(Results results) { }
            /// <summary>
            /// Hands back the client's own data status, or a new one when none is set.
            /// </summary>
            public ClientDataStatus GetDataStatus(ClientDataStatus currentDataStatus) { return currentDataStatus ?? new ClientDataStatus(); }
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick a free loopback port, which is read and
        /// then released so the server can take it.
        /// </summary>
        private static int FreeLoopbackPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // The server host and the client of the program talk over loopback: the client connects,
        // the server accepts it and sends its competition status through the callback channel.
        // Mono's net.tcp channels leave a completed TransactionScope on the threads that open and
        // serve them, which would break later Firebird connections of other tests (pool threads
        // included), so the exchange runs in its own application domain.
        [Fact]
        public void ClientConnectsToServerOnLoopbackAndReceivesCompetitionStatus()
        {
            // Run returns an empty string on success, so any failure appears as the exception text
            // in the assertion message.
            Assert.Equal("", IsolatedDomain.Run<Run>(run => run.ConnectAndReceiveStatus()));
        }

        /// <summary>
        /// Deriving from MarshalByRefObject lets the test's domain call this object through a proxy
        /// across the domain boundary.
        /// </summary>
        public class Run : MarshalByRefObject
        {
            public string ConnectAndReceiveStatus()
            {
                try { new CommunicationTests().ConnectAndReceiveStatus(); return ""; }
                catch (Exception ex) { return ex.ToString(); }
            }
        }

        private void ConnectAndReceiveStatus()
        {
            int port = FreeLoopbackPort();
            TestLog log = new TestLog();
            ICommunicationService server = MEFContainer.GetInstance<ICommunicationService>();
            server.SetLogProvider(log);
            ServerObserver serverObserver = new ServerObserver();
            // 17 and 2 are the values the client must later receive.
            Assert.True(server.Start(port, new CompetitionStatus { Results = 17, Dnf = 2 }, new LocalDatabase(), new Results(), serverObserver));
            IConnectionManager connection = MEFContainer.GetInstance<IConnectionManager>();
            ClientObserver clientObserver = new ClientObserver();
            try
            {
                Client client = new Client
                {
                    ClientName = "test-client",
                    ClientVersion = "4.9.2.2025",
                    DataTypes = (int)Client.DataType.CompetitionStatus,
                    DataStatus = new ClientDataStatus()
                };
                connection.Start(client, IPAddress.Loopback, port, clientObserver, log);

                // The server's connection event is awaited first, then the status the client
                // receives.
                Assert.True(serverObserver.Connected.WaitOne(20000), "server did not see the client");
                Assert.True(clientObserver.StatusReceived.WaitOne(20000), "client got no competition status");
                Assert.True(clientObserver.Connected);
                Assert.Equal(17, clientObserver.Status.Results);
                Assert.Equal(2, clientObserver.Status.Dnf);
            }
            finally
            {
                // The client is stopped and given up to 15 seconds before the server stops,
                // whether or not the assertions passed.
                connection.StopAsync(() => { }).Wait(15000);
                server.Stop();
            }
        }
    }
}
