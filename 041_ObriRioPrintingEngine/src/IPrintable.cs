using System.Drawing.Printing;


namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Interface for printable components
    /// </summary>
    public interface IPrintable {
        /// <summary>
        /// Reformat the string to fit into the given element. 
        /// These strings are pre-formatted as pure text and will not work with Draw-function
        /// for HTML printing.
        /// Printing HTML is done using the PrintText that contains the <HTML>..</HTML>.
        /// </summary>
        /// <param name="element">
        /// Element, header, footer, table header, row etc.
        ///  Used in Print(out string str)).
        /// </param>
        string Print(PrintElement element);
        
        /// <summary>
        /// Used for HTML printing.
        /// </summary>
        string PrintText();
    }
}
