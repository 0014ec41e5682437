/*
 * Supplies the objects of the list selection view and takes the user's choice.
 */
using System.Collections.Generic;

namespace ObriRio.WpfControls.Services
{
    public interface IListSelectionService
    {
        IEnumerable<object> GetObjectsForSelection();
        void OkClicked(List<object> selectedObjects);
        void CancelClicked();
    }
}
