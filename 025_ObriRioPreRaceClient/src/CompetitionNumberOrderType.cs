/*
 * Lists the orders in which competition numbers can be assigned, with fixed integer values.
 */
namespace ObriRio.PreRaceClient
{
    public enum CompetitionNumberOrderType : int
    {
        startOrder = 0,
        clubOrder = 1,
        alphabeticalOrder = 2,
        keepPreviousDays = 3  // Keep previous day assigned compNo:s
    }
}
