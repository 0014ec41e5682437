/*
 * Declares a callback that receives a RaffleStatus value and an accompanying text.
 */
namespace ObriRio.PreRaceClient
{
    public delegate void RaffleStatusRequest(RaffleStatus status, string text);
}
