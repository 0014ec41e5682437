/*
 * Declares a callback that is given error text and returns a boolean decision.
 */
namespace ObriRio.PreRaceClient
{
    public interface ITeamCompNoRafflerObserver
    {
        bool Continue(string errors);
    }
}
