/*
 * Declares a callback receiving an exception along with reading event arguments.
 */
namespace ObriRio.PreRaceClient
{
    public delegate void ReadingProgress(System.Exception E, ReadingEventArgs e);
}
