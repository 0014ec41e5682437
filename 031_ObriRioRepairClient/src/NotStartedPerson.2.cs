/*
 * Wraps a Person with its category name and a results marker, passing through its ids and writable
 * checking status, and builds a one-line display string.
 */
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient
{
	class NotStartedPerson
	{
		Person p;
		string hasResultsText;
		public Person Person { get { return p; } }
		public int Id { get { return p.Id; } }
		public int CategoryId { get { return p.CategoryId; } }
		public int SubCategoryId { get { return p.SubCategoryId; } }
		/// <summary>
		/// The setter writes through to the wrapped Person.
		/// </summary>
		public int CheckingStatus { get { return p.CheckingStatus; } set { p.CheckingStatus = value; } }
		string category = "";
		/// <summary>
		/// A null category leaves the name empty, so ToString omits it.
		/// </summary>
		public NotStartedPerson(Person p, Category category, string hasResultsText)
		{
			this.p = p;
			if (category != null)
				this.category = category.Name;
			this.hasResultsText = hasResultsText;
		}
		public override string ToString()
		{
			if (p == null)
				return "NULL ERROR";
			string v = Utilities.GetTimeFromTimeSpan(p.StartTime, true);
			if (category.Length > 0)
				v += "  " + category;
			v += "  " + p.Name;
			if (p.License > 0)
				v += "  " + p.License.ToString();
			v += "  (" + p.Club + ")";
			// The marker is appended only when ResultTime is positive.
			if (p.ResultTime > 0)
				v += " " + hasResultsText;
			return v;
		}
	}
}
