/*
 * Returns three sample categories for the list selection view.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockListSelectionService : IListSelectionService
    {
        /// <summary>
        /// Lazy iterator; all three categories share one Day instance, and each enumeration creates
        /// new Day and Category objects.
        /// </summary>
        public IEnumerable<object> GetObjectsForSelection()
        {
            var day = new Day(1,1);
            yield return new Category(day){Name="H21"};
            yield return new Category(day){Name="D21"};
            yield return new Category(day){Name="H35"};
        }

        public void OkClicked(List<object> selectedObjects)
        {
            throw new System.NotImplementedException();
        }

        public void CancelClicked()
        {
            throw new System.NotImplementedException();
        }
    }
}
