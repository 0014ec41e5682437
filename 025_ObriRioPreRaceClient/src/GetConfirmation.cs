/*
 * Declares a callback that receives a text and returns nothing.
 */
namespace ObriRio.PreRaceClient
{
    public delegate void GetConfirmation(string text);
}
