/*
 * Declares the delegate signature that punch-checker event handlers must match.
 */
namespace ObriRio.PunchCodesChecker
{
    public delegate void PunchesCheckerEventHandler(object sender, PunchesCheckerEventArgs e);
}
