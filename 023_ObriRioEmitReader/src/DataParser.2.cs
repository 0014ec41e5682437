/*
 * Declares the callback signatures that parsers use to report reads and errors.
 */
namespace ObriRio.EmitReader
{
    public delegate void BadgeReadEventHandler(object sender, BadgeEventArgs e);
    public delegate void ReadErrorEventHandler(object sender, ReadErrorEventArgs e);
}
