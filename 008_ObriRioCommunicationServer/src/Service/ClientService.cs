/*
 * Drives the traffic to one connected client. Start saves the client's reported data status and
 * the server's current snapshots, then runs ClientCommunicationThread. Every 100 ms that loop
 * compares the client's timestamps with the current data and calls the client's callback for each
 * subscribed kind it is behind on, pinging the client every 3000 ms. The Send* and
 * ClientsDataStatus methods only queue a task that swaps state under _lock, and the loop picks up
 * the change on its next pass. A failed callback reports the client name through clientCallFailed
 * and ends the loop; Stop and ClientDisconnected end it through cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.ComponentModel.Composition;
using ObriRio.CommunicationClasses.DataContract;
using ObriRio.CommunicationClasses;
using CompetitionStatus = ObriRio.CommunicationClasses.DataContract.CompetitionStatus;
using ObriRio.CommunicationServer.Service.Interface;
using ObriRio.UtilityClasses;

namespace ObriRio.CommunicationServer.Service
{
    /// <summary>
    /// NonShared gives each MEF request a new instance, so every connected client has its own
    /// worker and state.
    /// </summary>
    [Export(typeof(IClientService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClientService : IClientService
    {
        /// <summary>
        /// Milliseconds between pings; the loop adds 100 per pass, so a ping goes out on about
        /// every 30th pass.
        /// </summary>
        private const int PingInterval = 3000;

        /// <summary>
        /// Guards the snapshots and _clientsCurrentDataStatus between the worker and the tasks
        /// queued by the Send* methods.
        /// </summary>
        private object _lock = new object();

        private Client _client;
        private bool _started = false;
        private CancellationTokenSource _workerCancel;
        private Task _worker;

        private Results _currentResults;
        private CompetitionStatus _currentCompetitionStatus;
        private LocalDatabase _currentLocalDatabase;
        /// <summary>
        /// What this client is known to have: a timestamp per data kind and per result category,
        /// compared against the snapshots to decide what to send.
        /// </summary>
        private ClientDataStatus _clientsCurrentDataStatus;

        private ILogProvider _log;

        /// <summary>
        /// Invoked with the client name when a callback fails or the worker crashes;
        /// CommunicationServer binds it to OnClientCallFailed.
        /// </summary>
        private Action<string> _clientCallFailed;

        public void Start(Client client, CompetitionStatus currentStatus, LocalDatabase currentLocalDb, Results currentResults, Action<string> clientCallFailed, ILogProvider log)
        {
            if (_started)
            {
                throw new InvalidOperationException("Connection manager already started");
            }

            // save objects
            _client = client;
            // Starts from the status the client sent when connecting, so data it already has is
            // not sent again.
            _clientsCurrentDataStatus = client.DataStatus;
            _currentCompetitionStatus = currentStatus;
            _currentLocalDatabase = currentLocalDb;
            _currentResults = currentResults;
            _clientCallFailed = clientCallFailed;
            _log = log;

            // start thread for client communication
            _workerCancel = new CancellationTokenSource();
            CancellationToken ct = _workerCancel.Token;
            // The token is also given to StartNew, so a cancel before the task begins keeps it
            // from running at all.
            _worker = Task.Factory.StartNew(() => ClientCommunicationThread(ct), ct);
            _started = true;
        }

        /// <summary>
        /// Returns the worker so the caller can wait for it; the worker sees the cancel on its next
        /// pass, after at most one 100 ms sleep plus any callback in progress.
        /// </summary>
        public Task Stop()
        {
            _started = false;

            _workerCancel.Cancel();
            return _worker;
        }

        // this is called when our client disconnects, so don't call client back, jsut stop our thread
        public void ClientDisconnected()
        {
            // Cancellation is acted on only by the worker loop, which calls ServerStopped on the
            // callback before exiting; a failure there is logged and the loop still ends.
            _workerCancel.Cancel();
            _started = false;
        }

        // this thread will make our communication
        private void ClientCommunicationThread(CancellationToken ct)
        {
            try
            {
                int pingCounter = 0;
                // Each pass checks cancellation, pings when due, then sends local database,
                // competition status and results in that order, each under its own lock.
                while (true)
                {
                    // is this thread alive still?
                    if (ct.IsCancellationRequested)
                    {
                        try
                        {
                            _client.Callback.ServerStopped();
                            break;
                        }
                        catch (Exception error)
                        {
                            _log.FireLog(_client.ClientName + " ClientService::_client.Callback.ServerStopped threw exception " + error.Message);
                            break;
                        }
                    }

                    // pingCounter starts at 0, so the first ping comes after 30 passes, about 3 s
                    // plus the time spent in callbacks.
                    if (pingCounter >= PingInterval)
                    {
                        pingCounter = 0;

                        // ping it first
                        try
                        {
                            _client.Callback.Ping();
                        }
                        catch (Exception error)
                        {
                            _log.FireLog(_client.ClientName + " ClientService::_client.Callback.Ping threw exception " + error.Message);

                            // A failed ping reports the client and leaves the loop; the server
                            // then drops the client from its table.
                            _clientCallFailed(_client.ClientName);
                            break;
                        }
                    }

                    lock (_lock)
                    {
                        // DataTypes is a bit mask of subscribed kinds; a kind whose bit is clear
                        // is never sent.
                        if ((_client.DataTypes & (int)Client.DataType.LocalDatabase) > 0)
                        {
                            // Sends only when the client's copy is older. With
                            // LocalDatabaseTimeStamp 5 and Updated 7, the database goes out and
                            // the stamp becomes 7, so later passes send nothing until Updated
                            // grows.
                            if (_clientsCurrentDataStatus.LocalDatabaseTimeStamp < _currentLocalDatabase.Updated)
                            {
                                try
                                {
                                    _client.Callback.NewLocalDatabase(_currentLocalDatabase);
                                    // The stamp is advanced only after the call returns, so a
                                    // failed send is not marked as delivered.
                                    _clientsCurrentDataStatus.LocalDatabaseTimeStamp = _currentLocalDatabase.Updated;
                                    _log.FireLog(_client.ClientName + " : sending new local db " + _currentLocalDatabase.Updated);
                                }
                                catch (Exception error)
                                {
                                    _log.FireLog(_client.ClientName + " ClientService::_client.Callback.NewLocalDatabase threw exception " + error.Message);
                                    _clientCallFailed(_client.ClientName);
                                    // break inside the lock leaves the while loop; the lock is
                                    // released as the block exits.
                                    break;
                                }
                            }
                        }
                    }

                    lock (_lock)
                    {
                        if ((_client.DataTypes & (int)Client.DataType.CompetitionStatus) > 0)
                        {
                            if (_clientsCurrentDataStatus.CompetitionStatusTimeStamp < _currentCompetitionStatus.Updated)
                            {
                                try
                                {
                                    _client.Callback.NewCompetitionStatus(_currentCompetitionStatus);
                                    _clientsCurrentDataStatus.CompetitionStatusTimeStamp = _currentCompetitionStatus.Updated;
                                    _log.FireLog(_client.ClientName + " : sending new competition status " + _currentCompetitionStatus.Updated);
                                }
                                catch (Exception error)
                                {
                                    _log.FireLog(_client.ClientName + " ClientService::_client.Callback.NewCompetitionStatus threw exception " + error.Message);
                                    _clientCallFailed(_client.ClientName);
                                    break;
                                }
                            }
                        }
                    }

                    lock (_lock)
                    {
                        if ((_client.DataTypes & (int)Client.DataType.Results) > 0)
                        {
                            // send category-prints to client if differences
                            Results resultsToSend = new Results();
                            string sendlog = "";
                            // A category is sent when the client has no stamp for it or an older
                            // one. For example, current A:10 and B:4 against a client holding only
                            // A:8 sends both A (8<10) and B (absent), and sendlog reads A:10,B:4,.
                            foreach (KeyValuePair<string, CategoryPrints> prints in _currentResults.CategoryResults)
                            {
                                if (_clientsCurrentDataStatus.ResultsTimeStamps.ContainsKey(prints.Key))
                                {
                                    if (_clientsCurrentDataStatus.ResultsTimeStamps[prints.Key] < prints.Value.TimeStamp)
                                    {
                                        resultsToSend.CategoryResults.Add(prints.Key, prints.Value);
                                        sendlog += prints.Key + ":" + prints.Value.TimeStamp + ",";
                                    }
                                }
                                else
                                {
                                    resultsToSend.CategoryResults.Add(prints.Key, prints.Value);
                                    sendlog += prints.Key + ":" + prints.Value.TimeStamp + ",";
                                }
                            }

                            // Nothing is sent on a pass where every category is up to date.
                            if (resultsToSend.CategoryResults.Any())
                            {
                                try
                                {
                                    _client.Callback.NewResults(resultsToSend);
                                    _log.FireLog(_client.ClientName + " : sending new results " + sendlog);
                                    // Stamps are updated for every category sent, adding keys the
                                    // client did not have yet.
                                    foreach (KeyValuePair<string, CategoryPrints> prints in resultsToSend.CategoryResults)
                                    {
                                        if (_clientsCurrentDataStatus.ResultsTimeStamps.ContainsKey(prints.Key))
                                        {
                                            _clientsCurrentDataStatus.ResultsTimeStamps[prints.Key] = prints.Value.TimeStamp;
                                        }
                                        else
                                        {
                                            _clientsCurrentDataStatus.ResultsTimeStamps.Add(prints.Key, prints.Value.TimeStamp);
                                        }
                                    }
                                }
                                catch (Exception error)
                                {
                                    _log.FireLog(_client.ClientName + " ClientService::_client.Callback.NewResults threw exception " + error.Message);
                                    _clientCallFailed(_client.ClientName);
                                    break;
                                }
                            }
                        }
                    }

                    // don't end the universe
                    Thread.Sleep(100);
                    // Counts only the nominal sleep, so actual ping spacing grows by however long
                    // the sends took.
                    pingCounter += 100;
                }
            }
            catch (Exception error)
            {
                // Any unexpected exception in the loop also reports the client as failed, so the
                // server removes it.
                _log.FireLog(_client.ClientName + " ClientService just died because of " + error.Message);
                _clientCallFailed(_client.ClientName);
            }
        }

        public void SendNewCompetitionStatusToClient(CompetitionStatus status)
        {
            // Returns at once; the server calls this while holding its own lock, and this
            // instance's lock is taken later on the task.
            Task.Factory.StartNew(() => {
                lock (_lock)
                {
                    // A status replaces the current one only if strictly newer; an equal or older
                    // Updated is dropped.
                    if (status.Updated > _currentCompetitionStatus.Updated)
                    {
                        _currentCompetitionStatus = status;
                    }
                }
            });
        }

        public void SendNewLocalDatabaseToClient(LocalDatabase localDb)
        {
            Task.Factory.StartNew(() => {
                lock (_lock)
                {
                    if (localDb.Updated > _currentLocalDatabase.Updated)
                    {
                        _currentLocalDatabase = localDb;
                    }
                }
            });
        }

        public void SendNewResultsToClient(Results results)
        {
            Task.Factory.StartNew(() => {
                lock (_lock)
                {
                    foreach (CategoryPrints categoryPrints in results.CategoryResults.Values)
                    {
                        // Only categories already present are replaced, and only by a strictly
                        // newer TimeStamp.
                        if (_currentResults.CategoryResults.ContainsKey(categoryPrints.Name) &&
                            _currentResults.CategoryResults[categoryPrints.Name].TimeStamp < categoryPrints.TimeStamp)
                        {
                            _log.FireLog(_client.ClientName + " : SendNewResultsToClient " + categoryPrints.Name);
                            _currentResults.CategoryResults[categoryPrints.Name] = categoryPrints;
                        }
                    }
                }
            });
        }

        public void ClientsDataStatus(ClientDataStatus status)
        {
            Task.Factory.StartNew(() => {
                lock (_lock)
                {
                    // Replaces the known client state with the one reported in a ping when its
                    // Updated is larger. Because CommunicationServer stamps it with current ticks,
                    // a client reporting older data has that data sent again on later passes.
                    if (status.Updated > _clientsCurrentDataStatus.Updated)
                    {
                        _clientsCurrentDataStatus = status;
                    }
                }
            });
        }
    }
}
