/*
 * Declares the delegate signature for repair events, carrying RepairEventArgs.
 */
namespace ObriRio.RepairClient
{
    public delegate void RepairEventHandler(object sender, RepairEventArgs e);
}
