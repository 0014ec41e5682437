/*
 * Declares the event handler signature that carries CourseEventArgs.
 */
namespace ObriRio.PreRaceClient.Grids
{
    public delegate void CourseChangedEventHandler(object sender, CourseEventArgs e); 
}
