/*
 * Delegate for a finished card read; the event object carries the command string.
 */
namespace AxZalriVia
{
    public delegate void __ZalriVia_ReceiveCompleteEventHandler(object sender, __ZalriVia_ReceiveCompleteEvent e);
}
