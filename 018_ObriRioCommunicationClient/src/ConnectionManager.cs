/*
 * Keeps a duplex WCF connection to the competition server on a background loop and forwards the
 * server's data to an application observer. Start stores the client, address, port, observer and
 * log and launches Communicator. Every three seconds that loop either pings the server with the
 * current data status or, while disconnected, builds a new proxy and calls Connect. The class is
 * also exported as IServerObserver, so server callbacks reach the connection observer through it,
 * always under the shared lock. StopAsync cancels the loop, aborts the channel context and waits
 * for the loop to end.
 */
namespace ObriRio.CommunicationClient
{
    using System;
    using System.ComponentModel.Composition;
    using System.Net;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;

    using ObriRio.CommunicationClasses;
    using CompetitionStatus = ObriRio.CommunicationClasses.DataContract.CompetitionStatus;
    using ObriRio.CommunicationClasses.DataContract;
    using ObriRio.CommunicationClasses.ServiceContract;
    using ObriRio.CommunicationClient.Interface;
    using ObriRio.UtilityClasses;

    [Export(typeof(IConnectionManager))]
    [Export(typeof(IServerObserver))]
    public class ConnectionManager : IConnectionManager, IServerObserver
    {
        /// <summary>
        /// Milliseconds between actions; the loop sleeps in 100 ms steps and adds 100 to its
        /// counter each time, so an action runs every 3000 / 100 = 30 passes.
        /// </summary>
        private const int ActionInterval = 3000;
        private IConnectionObserver _observer;
        private ICompetitionService _serverProxy;
        private InstanceContext _service;
        private bool _started;
        /// <summary>
        /// True only after Connect returned ConnectedOk; CleanupConnection clears it, which sends
        /// the loop back to connect attempts.
        /// </summary>
        private bool _connected;
        private ILogProvider _log;
        private Task _worker;
        private CancellationTokenSource _workerCancel;
        private Client _client;
        private IPAddress _serverAddress;
        private int _port;
        /// <summary>
        /// The last status the observer returned; it is handed back to GetDataStatus on each ping
        /// so the observer can build the next status from it.
        /// </summary>
        private ClientDataStatus _currentDataStatus;
        /// <summary>
        /// Guards the channel context and every call into the connection observer, so calls from
        /// the worker loop and from server callbacks never overlap.
        /// </summary>
        private object _lock = new object();

        public ConnectionManager()
        {
        }

        public bool Running
        {
            get
            {
                return _started;
            }
        }

        /// <summary>
        /// Returns false and builds nothing once cancellation has been requested; because StopAsync
        /// aborts the context under the same lock, a reconnect can't create a new context after
        /// that abort.
        /// </summary>
        private bool PrepareServerProxy()
        {
            lock (_lock)
            {
                if (_workerCancel.Token.IsCancellationRequested)
                {
                    return false;
                }
                _service = new InstanceContext(MEFContainer.GetInstance<ICompetitionClientCallback>());
                _service.Faulted += ServiceFaulted;

                var channelFactory = new DuplexChannelFactory<ICompetitionService>(
                    _service,
                    CommunicationSettings.Binding, CommunicationSettings.GetEndpointAddress(_serverAddress, _port));

                // Raises the serializer's object-graph item limit on every contract operation, so
                // large databases or result sets aren't rejected for their item count.
                foreach (var op in channelFactory.Endpoint.Contract.Operations)
                {
                    var dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>()
                        as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }

                _serverProxy = channelFactory.CreateChannel();
                return true;
            }
        }

        public void Start(Client client, IPAddress serverAddress, int port, IConnectionObserver observer, ILogProvider log)
        {
            if (_started)
            {
                throw new InvalidOperationException("Connection manager already started");
            }
            _client = client;
            _serverAddress = serverAddress;
            _port = port;
            _observer = observer;
            _log = log;

            _workerCancel = new CancellationTokenSource();
            // The token only keeps the task from starting if it is already cancelled; the loop
            // itself polls the token to stop.
            _worker = Task.Factory.StartNew(Communicator, _workerCancel.Token);

            _started = true;
        }

        public Task StopAsync(Action finishedCallback)
        {
            // Runs on its own task because it blocks on the worker; finishedCallback runs even
            // when the manager was never started.
            return Task.Factory.StartNew(() =>
            {
                if (_started)
                {
                    _workerCancel.Cancel();
                    lock (_lock)
                    {
                        AbortService();
                    }
                    // Blocks until the loop notices the cancellation, which it checks at the start
                    // of each 100 ms pass.
                    _worker.Wait();
                    // The observer is told the connection is down after every stop, whatever the
                    // loop's state was.
                    _observer.ConnectionChanged(false);
                    _started = false;
                }
                finishedCallback();
            });
        }

        /// <summary>
        /// Drops the channel context and tells the observer twice, first that the connection is
        /// down, then that the server stopped; the lock keeps both notices together.
        /// </summary>
        public void ServerStopped()
        {
            lock (_lock)
            {
                AbortService();
                _observer.ConnectionChanged(false);
                _observer.ServerWasStopped();
            }
            _log.FireLog("Server stopped");
        }

        /// <summary>
        /// Each forwarding method takes the lock so data updates never interleave with connection
        /// notices to the observer.
        /// </summary>
        public void NewCompetitionStatus(CompetitionStatus status)
        {
            lock (_lock)
            {
                _observer.NewCompetitionStatus(status);
            }
        }

        public void NewLocalDatabase(LocalDatabase localDb)
        {
            lock (_lock)
            {
                _observer.NewLocalDatabase(localDb);
            }
        }

        public void NewResults(Results results)
        {
            lock (_lock)
            {
                _observer.NewResults(results);
            }
        }

        private void Communicator()
        {
            try
            {
                // Starting at the interval makes the first connect attempt happen on the first
                // pass instead of after three seconds.
                int intervalCounter = ActionInterval;

                while (true)
                {
                    // Cancellation is checked first on each pass: the loop sends Disconnect if a
                    // proxy exists, cleans up and exits; if Disconnect throws, it logs and exits.
                    if (_workerCancel.Token.IsCancellationRequested)
                    {
                        try
                        {
                            // Send disconnect.
                            if (_serverProxy != null)
                            {
                                _serverProxy.Disconnect(GetClientName());
                            }
                            CleanupConnection();
                            break;
                        }
                        catch (Exception ex)
                        {
                            _log.FireLog("ConnectionManager::Communicator(): ServerProxy.Disconnect threw exception " + ex.Message);
                            break;
                        }
                    }

                    if (_connected)
                    {
                        if (intervalCounter >= ConnectionManager.ActionInterval)
                        {
                            try
                            {
                                // Send ping.
                                string clientName;
                                ClientDataStatus status;
                                // Reads the name and asks the observer for the current data status
                                // under the lock.
                                GetClientNameAndStatus(out clientName, out status);
                                // A false reply or an exception counts as a lost connection: the
                                // observer is told and the connection is cleaned up, so later
                                // passes take the connect branch.
                                if (!_serverProxy.Ping(clientName, status))
                                {
                                    _log.FireLog("Server ping returned false.");
                                    ConnectionChanged(false);
                                    CleanupConnection();
                                }
                            }
                            catch (Exception ex)
                            {
                                _log.FireLog("Server ping failed : " + ex.Message);
                                ConnectionChanged(false);
                                CleanupConnection();
                            }
                            // Reset after every ping, failed or not, so a reconnect after a
                            // failure waits a full interval: 30 more passes of 100 ms.
                            intervalCounter = 0;
                        }
                    }
                    else
                    {
                        if (intervalCounter >= ActionInterval)
                        {
                            try
                            {
                                // Try to connect.
                                if (PrepareServerProxy())
                                {
                                    var connectResult = _serverProxy.Connect(_client);
                                    if (connectResult == ClientConnectionResult.ConnectionSucceeded)
                                    {
                                        _log.FireLog("Client connected : " + GetClientName());
                                        _connected = true;
                                        ConnectionChanged(true);
                                    }
                                    else if (connectResult == ClientConnectionResult.ClientWithSameNameAlreadyConnected)
                                    {
                                        _log.FireLog("Client connection exists already for client " + GetClientName());
                                        lock (_lock)
                                        {
                                            _observer.ClientWithSameNameAlreadyConnected();
                                        }
                                        CleanupConnection();
                                    }
                                    else
                                    {
                                        _log.FireLog("Client has invalid version " + GetClientName());
                                        lock (_lock)
                                        {
                                            _observer.InvalidVersion();
                                        }
                                        CleanupConnection();
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                CleanupConnection();
                            }
                            intervalCounter = 0;
                        }
                    }

                    Thread.Sleep(100);
                    intervalCounter += 100;
                }
            }
            catch (Exception ex)
            {
                _log.FireLog("ConnectionManager::Communicator() just died due to " + ex.Message);
                CleanupConnection();
            }
        }

        /// <summary>
        /// Callers hold the lock; the handler is detached before the abort and the field cleared,
        /// so a second call does nothing.
        /// </summary>
        private void AbortService()
        {
            if (_service != null)
            {
                _service.Faulted -= ServiceFaulted;
                _service.Abort();
                _service = null;
            }
        }

        /// <summary>
        /// Only the context abort takes the lock; the proxy is simply dropped, and the next connect
        /// attempt creates a new one.
        /// </summary>
        private void CleanupConnection()
        {
            try
            {
                lock (_lock)
                {
                    AbortService();
                }
                _serverProxy = null;
                _connected = false;
            }
            catch (Exception ex)
            {
                _log.FireLog("ConnectionManager::CleanupConnection() failed because " + ex.Message);
            }
        }

        private void ConnectionChanged(bool connected)
        {
            lock (_lock)
            {
                _observer.ConnectionChanged(connected);
            }
        }

        private void GetClientNameAndStatus(out string clientName, out ClientDataStatus status)
        {
            lock (_lock)
            {
                clientName = _client.ClientName;
                _currentDataStatus = _observer.GetDataStatus(_currentDataStatus);
                status = _currentDataStatus;
            }
        }

        private string GetClientName()
        {
            lock (_lock)
            {
                return _client.ClientName;
            }
        }

        /// <summary>
        /// Only logs; losing the connection is detected by the loop's ping, not by this event.
        /// </summary>
        private void ServiceFaulted(object sender, EventArgs e)
        {
            _log.FireLog("ServiceFaulted");
        }
    }
}
