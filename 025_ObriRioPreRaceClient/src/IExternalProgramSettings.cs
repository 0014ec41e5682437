/*
 * Declares competition-number ordering options and a single-method observer interface.
 */
namespace ObriRio.PreRaceClient
{
    public enum CompetitionNumberOrderType { startOrder, clubOrder, alphabeticalOrder, keepPreviousDays, raffle}

    interface ImportObserver
    {
        void RegisterImported();
    }
}
