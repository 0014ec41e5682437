/*
 * Declares the callbacks DataHandler depends on: a test-read flag, test and new-result
 * notifications, card-to-person lookup, plus an OnlineEventArgs-based event delegate.
 */
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;

namespace ObriRio.OnlineClient
{
    public interface INewOnlineResultObserver
    {
        bool TestRead { get; }
        void TestCard(OnlineResult result);
        void NewResult(OnlineResult result);
        void UpdateResult(OnlineResult result);
        PersonContent GetPersonContentByCard(int cardNo);
    }

    public delegate void OnlineEventHandler(object sender, OnlineEventArgs e);
}
