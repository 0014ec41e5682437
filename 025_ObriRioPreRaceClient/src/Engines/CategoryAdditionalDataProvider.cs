/*
 * Copies age limits, gender and license category name onto a category from CategoryGrid's shared
 * additionalCategoryData table, keyed by the category name in upper case. The category is left
 * unchanged when the table is null or has no entry for that key.
 */
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Engines.Interfaces;
using ObriRio.PreRaceClient.Grids;

namespace ObriRio.PreRaceClient.Engines
{
    public class CategoryAdditionalDataProvider : ICategoryAdditionalDataProvider
    {
        public void SetCategoryAdditionalData(Category category)
        {
            if ((CategoryGrid.additionalCategoryData != null) && (CategoryGrid.additionalCategoryData.ContainsKey(category.Name.ToUpper())))
            {
                var additionalData = (AdditionalCategoryData)CategoryGrid.additionalCategoryData[category.Name.ToUpper()];

                category.AgeMax = additionalData.MaxAge;
                category.AgeMin = additionalData.MinAge;
                category.Gender = additionalData.Sex;
                category.CorrespondingLicregName = additionalData.LicenseCategory;
            }
        }
    }
}
