/*
 * Competition-number engine contract: one asynchronous run driven through a content provider.
 */
using System.Threading.Tasks;

namespace ObriRio.RaffleManager.CompNumberEngines
{
    public interface ICompNoEngine
    {
        Task StartAsync(ICompNoContentProvider contentProvider);
    }
}
