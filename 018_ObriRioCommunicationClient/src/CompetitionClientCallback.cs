/*
 * Hands each server notification on to the injected server observer on a new task, so the callback
 * returns without waiting for the observer to finish, while Ping answers at once.
 */
namespace ObriRio.CommunicationClient
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using ObriRio.CommunicationClasses.DataContract;
    using ObriRio.CommunicationClasses.ServiceContract;
    using ObriRio.CommunicationClient.Interface;

    /// <summary>
    /// Exported to MEF as ICompetitionClientCallback; ConnectionManager takes it from the container
    /// as the callback object of every new channel context.
    /// </summary>
    [Export(typeof(ICompetitionClientCallback))]
    public class CompetitionClientCallback : ICompetitionClientCallback
    {
        private IServerObserver _observer;

        [ImportingConstructor]
        public CompetitionClientCallback(IServerObserver observer)
        {
            _observer = observer;
        }

        public void NewCompetitionStatus(CompetitionStatus status)
        {
            Task.Factory.StartNew(() =>
            {
                _observer.NewCompetitionStatus(status);
            });
        }

        public void NewLocalDatabase(LocalDatabase localDb)
        {
            Task.Factory.StartNew(() =>
            {
                _observer.NewLocalDatabase(localDb);
            });
        }

        public void NewResults(Results results)
        {
            Task.Factory.StartNew(() =>
            {
                _observer.NewResults(results);
            });
        }

        /// <summary>
        /// Answers true with no further check, so any ping that reaches this object reports the
        /// client as alive.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        public void ServerStopped()
        {
            Task.Factory.StartNew(() =>
            {
                _observer.ServerStopped();
            });
        }
    }
}
