/*
 * Delegate for reader errors; the event object carries the number and description.
 */
namespace AxZalriVia
{
    public delegate void __ZalriVia_ErrorEventHandler(object sender, __ZalriVia_ErrorEvent e);
}
