/*
 * Printable objects render text, either inside a print element or standalone.
 */
namespace ObriRio.PrintingEngine
{
    public interface IPrintable
    {
        string Print(PrintElement element);
        string PrintText();
    }
}
