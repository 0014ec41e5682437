/*
 * Output target; EHtml makes printers wrap their file output in HTML markup.
 */
namespace ObriRio.PrintingEngine
{
    public enum PrintMedias { EPrinter, EHtml };
}
