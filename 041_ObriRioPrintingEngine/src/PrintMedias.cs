/*
 * Selects the output medium: a printer or HTML.
 */
namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Out put medie type.
    /// </summary>
    public enum PrintMedias {
        EPrinter, EHtml
    }
}
