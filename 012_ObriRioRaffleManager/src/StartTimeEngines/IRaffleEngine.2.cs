/*
 * Start-time raffle engine contract: one asynchronous run against a content provider.
 */
using System.Threading.Tasks;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public interface IRaffleEngine
    {
        Task StartAsync(IRaffleContentProvider contentProvider);
    }
}
