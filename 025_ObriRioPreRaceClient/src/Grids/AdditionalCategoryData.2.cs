/*
 * Holds extra category data: an age range, a sex code and a license category. The numeric setters
 * ignore out-of-range values.
 */
using ObriRio.DataAccessLayer;
using ObriRio.Generics;

namespace ObriRio.PreRaceClient.Grids
{
	public class AdditionalCategoryData
	{
		private int sex = 2;
		private string licenseCategory = "";
		private int maxAge;
		private int minAge;
		public int MaxAge
		{
			get { return maxAge; }
			// A value of 120 or more is dropped and the old value kept. Negative values are
			// accepted.
			set { if (value < 120) maxAge = value; }
		}
		public int MinAge
		{
			get { return minAge; }
			set { if (value < 120) minAge = value; }
		}
		public int Sex
		{
			get { return sex; }
			// Only 0, 1 or 2 is stored, and the default is 2.
			set { if (value >= 0 && value <= 2) sex = value;  }
		}
		public string LicenseCategory
		{
			get { return licenseCategory; }
			set { licenseCategory = value; }
		}
	}
	
}
