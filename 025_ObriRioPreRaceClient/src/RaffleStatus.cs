/*
 * Enumerates the status kinds passed with raffle status requests, with fixed integer values.
 */
namespace ObriRio.PreRaceClient
{
    public enum RaffleStatus : int
    {
        stop = 0,
        error = 1,
        exclamation = 2,
        information = 3,
        hide = 4,
        unhide = 5,
        exception = 6
    }
}
