/*
 * Runs the server side of the competition link. It hosts a WCF endpoint on a port, keeps one
 * IClientService per connected client name in _clients, and passes each new competition status,
 * local database or results update to every registered client. Connect, disconnect and ping calls
 * from the hosted service arrive through the IConnectionService methods. These check the client
 * table under _lock, then do the registration or removal on a pool task so the WCF caller is not
 * held up. Every client registered is seeded with the status, database and results saved by Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using ObriRio.CommunicationServer.Service;
using ObriRio.CommunicationClasses;
using CompetitionStatus = ObriRio.CommunicationClasses.DataContract.CompetitionStatus;
using ObriRio.CommunicationClasses.Interface;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationServer.Service.Interface;
using System.ServiceModel;
using System.ServiceModel.Description;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer
{
    /// <summary>
    /// Exported under both interfaces: ICommunicationService carries start, stop and data updates,
    /// and IConnectionService carries the per-client requests that CompetitionService forwards.
    /// </summary>
    [Export(typeof(IConnectionService))]
    [Export(typeof(ICommunicationService))]
    public class CommunicationServer : ICommunicationService, IConnectionService
    {
        /// <summary>
        /// Keyed by ClientName, which ClientConnectionRequest keeps unique; every access happens
        /// under _lock except the final Clear in Stop.
        /// </summary>
        private Dictionary<string, IClientService> _clients = new Dictionary<string, IClientService>();

        /// <summary>
        /// Guards _clients and the three data snapshots; Stop waits for client tasks without
        /// holding it.
        /// </summary>
        private object _lock = new object();

        private IClientConnectionObserver _observer;

        /// <summary>
        /// Set from StartWcfHosting's result, so a failed start leaves it false and Start may be
        /// called again.
        /// </summary>
        private bool _started = false;

        private ServiceHost _serviceHost;

        /// <summary>
        /// Latest data snapshots; each new ClientService is started with these, and the New*
        /// methods replace or merge them.
        /// </summary>
        private CompetitionStatus _competitionStatus;
        private LocalDatabase _localDb;
        /// <summary>
        /// The same Results instance is passed to every ClientService.Start, and NewResults edits
        /// its dictionary in place rather than replacing it.
        /// </summary>
        private Results _results;

        private ILogProvider _log;

        /// <summary>
        /// Must be called before Start, Stop or any client request, since those log through _log
        /// without a null check.
        /// </summary>
        public void SetLogProvider(ILogProvider log)
        {
            _log = log;
        }

        // start communication service
        public bool Start(int port, CompetitionStatus status, LocalDatabase localDb, Results results, IClientConnectionObserver observer)
        {
            // A second Start without an intervening Stop throws.
            if (_started)
            {
                throw new InvalidOperationException("Connection manager already started");
            }

            _competitionStatus = status;
            _localDb = localDb;
            _results = results;

            _observer = observer;

            _started = StartWcfHosting(port);

            return _started;
        }

        // stop communication service
        public void Stop()
        {
            List<Task> allTasks = new List<Task>();

            _log.FireLog("Stopping CommunicationServer");

            // tell all clients's tasks to finish
            lock (_lock)
            {
                _log.FireLog("Collect clients");
                foreach (KeyValuePair<string, IClientService> client in _clients)
                {
                    allTasks.Add(client.Value.Stop());
                }
            }

            // wait for all clients's tasks to finish
            _log.FireLog("Waiting Tasks to Finish");
            // Client tasks are collected under the lock but awaited outside it: a worker whose
            // callback fails calls OnClientCallFailed, which takes _lock, so waiting while holding
            // it could block that worker indefinitely.
            Task.WaitAll(allTasks.ToArray());

            // stop wcf server
            _log.FireLog("Stopping WCF");
            // Hosting is closed only after all client workers have ended.
            StopWcfHosting();

            // clear clients
            _started = false;
            _log.FireLog("Clear clients");
            _clients.Clear();
        }

        // from "outside" with the proper locks
        public void NewCompetitionStatus(CompetitionStatus status)
        {
            // Returns at once; the update runs on a pool task, and any exception from it,
            // including one from a client, is only logged.
            Task.Factory.StartNew(() => {
                try
                {
                    lock (_lock)
                    {
                        // Stored so that clients connecting later start with this status; each
                        // existing ClientService decides for itself whether the status is newer.
                        _competitionStatus = status;
                        foreach (KeyValuePair<string, IClientService> client in _clients)
                        {
                            client.Value.SendNewCompetitionStatusToClient(status);
                        }
                    }
                }
                catch (Exception err)
                {
                    _log.FireLog("CommunicationServer::NewCompetitionStatus task exception: " + err.Message);
                }
            });
        }

        // from "outside" with the proper locks
        public void NewLocalDatabase(LocalDatabase localDb)
        {
            Task.Factory.StartNew(() => {
                try
                {
                    lock (_lock)
                    {
                        _localDb = localDb;
                        foreach (KeyValuePair<string, IClientService> client in _clients)
                        {
                            client.Value.SendNewLocalDatabaseToClient(localDb);
                        }
                    }
                }
                catch (Exception err)
                {
                    _log.FireLog("CommunicationServer::NewLocalDatabase task exception: " + err.Message);
                }
            });
        }

        // from "outside" with the proper locks
        public void NewResults(Results results)
        {
            // Same task-and-log pattern as NewCompetitionStatus.
            Task.Factory.StartNew(() => {
                try
                {
                    lock (_lock)
                    {
                        // update new results
                        foreach (CategoryPrints categoryPrints in results.CategoryResults.Values)
                        {
                            // Only categories already in _results are replaced, and a category
                            // first appearing in an update is ignored. For example, with _results
                            // holding A and B, an update with B and C replaces B and drops C.
                            if (_results.CategoryResults.ContainsKey(categoryPrints.Name))
                            {
                                _results.CategoryResults[categoryPrints.Name] = categoryPrints;
                            }
                        }

                        // send to all
                        foreach (KeyValuePair<string, IClientService> client in _clients)
                        {
                            // The whole update goes to each client, including any category skipped
                            // above; ClientService applies its own newer-timestamp check.
                            client.Value.SendNewResultsToClient(results);
                        }
                    }
                }
                catch (Exception err)
                {
                    _log.FireLog("CommunicationServer::NewResults task exception: " + err.Message);
                }
            });
        }

        public ClientConnectionResult ClientConnectionRequest(Client client)
        {
            _log.FireLog("ClientConnectionRequest: " + client.ClientName);

            try
            {
                // Rejects a client whose ClientVersion differs from the single accepted string or
                // whose name is empty or whitespace; no ClientService is created for it.
                if (client.ClientVersion != "4.9.2.2025" ||
                    String.IsNullOrWhiteSpace(client.ClientName))
                {
                    _log.FireLog("ClientConnectionRequest: ClientHasInvalidVersion");
                    return ClientConnectionResult.ClientHasInvalidVersion;
                }

                lock (_lock)
                {
                    // Duplicate names are refused here, so the Add below normally finds the key
                    // free. If two requests with one name pass this check together, the second Add
                    // throws, and that is only logged inside the task.
                    if (_clients.ContainsKey(client.ClientName))
                    {
                        _log.FireLog("ClientConnectionRequest: ClientWithSameNameAlreadyConnected");
                        return ClientConnectionResult.ClientWithSameNameAlreadyConnected;
                    }
                }

                // make connection establishment on a thread to not block the caller
                Task.Factory.StartNew(() => {
                    try
                    {
                        // A new IClientService from the MEF container; its worker's failure
                        // callback is bound to OnClientCallFailed.
                        IClientService clientService = MEFContainer.GetInstance<IClientService>();

                        lock (_lock)
                        {
                            // The worker is started, registered and announced in one locked step,
                            // so an update from the New* methods sees either no entry or a started
                            // one.
                            clientService.Start(client, _competitionStatus, _localDb, _results, OnClientCallFailed, _log);
                            _clients.Add(client.ClientName, clientService);

                            _observer.ClientConnected(client);
                        }
                    }
                    catch (Exception error)
                    {
                        _log.FireLog("CommunicationServer::ClientConnectionRequest task exception: " + error.Message);
                    }
                });

                // Returned before the task runs, so success means only that the request passed the
                // checks; a failure inside the task is logged but not reported to the client.
                return ClientConnectionResult.ConnectionSucceeded;
            }
            catch (Exception error)
            {
                _log.Log(System.Reflection.MethodInfo.GetCurrentMethod(), error);
                throw;
            }
        }

        public void ClientDisconnected(string clientName)
        {
            _log.FireLog("ClientDisconnected: " + clientName);
            try
            {
                lock (_lock)
                {
                    // Unknown names return quietly, so repeated Disconnect calls have no effect.
                    if (!_clients.ContainsKey(clientName))
                    {
                        return;
                    }
                }

                Task.Factory.StartNew(() => {
                    try
                    {
                        lock (_lock)
                        {
                            // The key is read again without a recheck; if OnClientCallFailed
                            // removed it in between, the lookup throws and the exception is only
                            // logged.
                            _clients[clientName].ClientDisconnected();
                            _clients.Remove(clientName);

                            _observer.ClientDisconnected(clientName);
                        }
                    }
                    catch (Exception err)
                    {
                        _log.FireLog("CommunicationServer::ClientDisconnected task exception: " + err.Message);
                    }

                });

            }
            catch (Exception error)
            {
                _log.Log(System.Reflection.MethodInfo.GetCurrentMethod(), error);
                throw;
            }
        }

        /// <summary>
        /// Returns true when the name is registered at the time of the call; the status itself is
        /// applied later on a task.
        /// </summary>
        public bool ClientProvidedDataStatus(string clientName, ClientDataStatus status)
        {
            try
            {
                lock (_lock)
                {
                    if (!_clients.ContainsKey(clientName))
                    {
                        return false;
                    }
                }

                Task.Factory.StartNew(() => {
                    try
                    {
                        lock (_lock)
                        {
                            // Stamped with server time so that ClientService.ClientsDataStatus,
                            // which keeps a status only if its Updated is larger, accepts the
                            // latest ping over earlier ones.
                            status.Updated = DateTime.UtcNow.Ticks;
                            _clients[clientName].ClientsDataStatus(status);
                        }
                    }
                    catch (Exception err)
                    {
                        _log.FireLog("CommunicationServer::ClientProvidedDataStatus task exception: " + err.Message);
                    }

                });

                return true;
            }
            catch (Exception error)
            {
                _log.Log(System.Reflection.MethodInfo.GetCurrentMethod(), error);
                throw;
            }
        }

        private bool StartWcfHosting(int port)
        {
            try
            {
                // Each session gets its own CompetitionService instance, which reaches back here
                // through IConnectionService.
                _serviceHost = new ServiceHost(typeof(CompetitionService));

                _serviceHost.AddServiceEndpoint(typeof(CommunicationClasses.ServiceContract.ICompetitionService),
                    CommunicationSettings.Binding, CommunicationSettings.GetBaseAddress(port));

                // Endpoints[0] is the endpoint added just above, the only one on this host.
                foreach (OperationDescription op in _serviceHost.Description.Endpoints[0].Contract.Operations)
                {
                    DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                    as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        // Lifts the serializer's item limit so that large databases or result sets
                        // are not rejected by the default cap.
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }

                _serviceHost.Open();

                return true;
            }
            catch (Exception error)
            {
                // Any failure is logged and reported as false, which Start returns.
                _log.Log(System.Reflection.MethodInfo.GetCurrentMethod(), error);
                return false;
            }
        }

        private void StopWcfHosting()
        {
            _serviceHost.Close();
            _log.FireLog("WCF Hosting Stopped");
        }

        /// <summary>
        /// Called on a ClientService worker thread after a callback to that client failed. The
        /// worker has already left its loop, so unlike ClientDisconnected this only removes the
        /// entry and notifies the observer. Exceptions are logged, not rethrown, because the caller
        /// is the worker itself.
        /// </summary>
        public void OnClientCallFailed(string clientName)
        {
            _log.FireLog("ClientCallFailed: " + clientName);
            try
            {
                lock (_lock)
                {
                    if (!_clients.ContainsKey(clientName))
                    {
                        return;
                    }
                }

                Task.Factory.StartNew(() => {
                    try
                    {
                        lock (_lock)
                        {
                            _clients.Remove(clientName);

                            _observer.ClientDisconnected(clientName);
                        }
                    }
                    catch (Exception err)
                    {
                        _log.FireLog("CommunicationServer::OnClientCallFailed task exception: " + err.Message);
                    }

                });
            }
            catch (Exception error)
            {
                _log.Log(System.Reflection.MethodInfo.GetCurrentMethod(), error);
            }
        }
    }
}
