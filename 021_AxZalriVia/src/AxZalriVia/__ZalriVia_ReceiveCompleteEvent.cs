/*
 * Holds the command string from a finished card read; handlers may replace it.
 */
namespace AxZalriVia
{
    public class __ZalriVia_ReceiveCompleteEvent
    {

        public __ZalriVia_ReceiveCompleteEvent(string command)
        {
            this.command = command;
        }

        public string command;
    }
}
