/*
 * Declares the event handler signature that carries TeamEventArgs.
 */
namespace ObriRio.PreRaceClient.Grids
{
    public delegate void TeamChangedEventHandler(object sender, TeamEventArgs e); 
}
