/*
 * Declares a callback that receives an exception together with reading event arguments.
 */
namespace ObriRio.PreRaceClient
{
    public delegate void OcadReadingProgress(System.Exception E, OcadReadingEventArgs e); 
}
