/*
 * User-facing callbacks for errors, continue-despite-errors decisions and completion.
 */
namespace ObriRio.RaffleManager.CompNumberEngines
{
    public interface ICompNoUiProvider
    {
        void Error(System.Exception ex);

        bool ContinueEvenWithErrors(string foundErrors);

        void Complete();
    }
}
