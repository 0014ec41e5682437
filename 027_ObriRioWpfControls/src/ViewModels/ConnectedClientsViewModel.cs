/*
 * Keeps the observable list of connected client machines that the view binds to. Connect,
 * disconnect and clear notifications can arrive on any thread; each is re-run on the UI thread
 * through IThreading before the collection is touched, and the changes are also serialized by a
 * private lock.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ObriRio.CommunicationClasses.DataContract;
    using ObriRio.CommunicationClasses.Interface;
    using ObriRio.UtilityClasses;
    using SimpleMvvmToolkit;

    /// <summary>
    /// View model class that shows the clients that are connected to the server.
    /// </summary>
    public class ConnectedClientsViewModel : ViewModelBase<ConnectedClientsViewModel>, IClientConnectionObserver
    {
        private IThreading _threading;

        /// <summary>
        /// Gets the collection of clients that are connected to the server.
        /// </summary>
        public ObservableCollection<Client> Clients { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ConnectedClientsViewModel class.
        /// This constructor is needed for the UI designer.
        /// </summary>
        public ConnectedClientsViewModel()
        {
            // The designer path leaves _threading null, so only the design-time rows are usable
            // here.
            this.Clients = new ObservableCollection<Client>();
            this.LoadDesignTimeData();
        }

        /// <summary>
        /// Initializes a new instance of the ConnectedClientsViewModel class.
        /// </summary>
        /// <param name="threading">Used to call methods on the UI thead.</param>
        public ConnectedClientsViewModel(IThreading threading)
        {
            this._threading = threading;
            this.Clients = new ObservableCollection<Client>();
        }

        /// <summary>
        /// Guards Clients in all three methods that change it.
        /// </summary>
        private object _lock = new object();

        public void ClientConnected(Client client)
        {
            if (this._threading.InvokeRequired)
            {
                this._threading.Invoke(new System.Action<Client>(this.ClientConnected), client);
                return;
            }

            lock (this._lock)
            {
                // There is no duplicate check, so a client that connects twice is listed twice.
                this.Clients.Add(client);
            }
        }

        public void ClientDisconnected(string clientName)
        {
            if (this._threading.InvokeRequired)
            {
                this._threading.Invoke(new System.Action<string>(this.ClientDisconnected), clientName);
                return;
            }

            lock (this._lock)
            {
                // No matching name leaves the list unchanged; two entries with the same name make
                // SingleOrDefault throw InvalidOperationException.
                Client client = this.Clients.SingleOrDefault(c => c.ClientName == clientName);
                if (client != null)
                {
                    this.Clients.Remove(client);
                }
            }
        }

        public void Clear()
        {
            if (this._threading.InvokeRequired)
            {
                // Same marshalling as the other two methods, using the parameterless action.
                this._threading.Invoke(new System.Action(this.Clear));
                return;
            }

            lock (this._lock)
            {
                this.Clients.Clear();
            }
        }

        /// <summary>
        /// Loads data into view model to make designer view show data.
        /// </summary>
        private void LoadDesignTimeData()
        {
            this.Clients.Add(new Client() { ClientName = "Testitietsa", ClientVersion = "4.9.2.2025", IpAddress = "203.0.113.110", ClientServices = "Maali" });
            this.Clients.Add(new Client() { ClientName = "Testitietsa 2", ClientVersion = "lkj", IpAddress = "203.0.113.110", ClientServices = "Korjailu, Tulokset" });
        }
    }
}
