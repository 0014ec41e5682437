/*
 * Declares an observer that supplies a parent Windows Forms form and accepts received BadgeContent
 * values.
 */
using ObriRio.EmitReader;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient.Engines
{
    public interface ICardContentReaderObserver
    {
        Form ParentForm { get; }
        void NewBadgeContentReceived(BadgeContent content);
    }
}
