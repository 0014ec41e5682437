/*
 * Declares a hook that fills extra fields on a category before it is stored.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Engines.Interfaces
{
    public interface ICategoryAdditionalDataProvider
    {
        void SetCategoryAdditionalData(Category category);
    }
}
