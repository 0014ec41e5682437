/*
 * Return codes of the file printers. The other file printers (SslPrinter, OGraphAppletPrinter,
 * Splitsbrowser) return 0 when the file was written, so PRINT_OK is 0.
 */
namespace ObriRio.PrintingEngine
{
    internal static class Errors
    {
        public const int PRINT_OK = 0;
    }
}
