/*
 * Declares an internal callback with no arguments and no result.
 */
namespace ObriRio.PreRaceClient.Import
{
    internal interface ImportObserver
    {
        void RegisterImported();
    }
}
