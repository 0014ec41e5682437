/*
 * Holds extra limits for a category, namely age bounds, a sex code and a license category; setters
 * keep the old value when given one out of range.
 */
using System.Windows.Forms;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
	public class AdditionalCategoryData
	{
        private int maxAge;
        public int MaxAge 
        {
			get 
			{
				return maxAge;
			}
			set 
			{
				// Ages of 120 or above are ignored; negative values are kept.
				if (value < 120)
					maxAge = value;
			}
		}

        private int minAge;
        public int MinAge 
        {
			get 
			{
				return minAge;
			}
			set 
			{
				if (value < 120)
					minAge = value;
			}
		}

        /// <summary>
        /// Starts at 2 and accepts only 0, 1 or 2, so setting 3 leaves it unchanged.
        /// </summary>
        private int sex = 2;
        public int Sex 
        {
			get 
			{
				return sex;
			}
			set 
			{
				if (value >= 0 && value <= 2)
					sex = value;
			}
		} 

        private string licenseCategory = "";
        public string LicenseCategory 
        {
			get 
			{
				return licenseCategory;
			}
			set 
			{
				licenseCategory = value;
			}
		} 
	}
}
