/*
 * Wraps a Person as a list-box item for the not-started wizard, exposing its ids and passing
 * CheckingStatus writes straight through to the Person that gets saved. ToString builds the
 * visible line from start time, category name, name, license, club and, when a result exists, the
 * has-results text.
 */
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient
{
	/// <summary>
	/// List item for a person that is marked as not started.
	/// </summary>
	internal class NotStartedPerson {
		private Person p;
		private string hasResultsText;
		private string category = "";

		public Person Person {
			get { return p; }
		}

		public int Id {
			get { return p.Id; }
		}

		public int CategoryId {
			get { return p.CategoryId; }
		}

		public int SubCategoryId {
			get { return p.SubCategoryId; }
		}

		public int CheckingStatus {
			get { return p.CheckingStatus; }
			set { p.CheckingStatus = value; }
		}

		public NotStartedPerson(Person p, Category category, string hasResultsText) {
			this.p = p;
			if (category != null) {
				this.category = category.Name;
			}
			this.hasResultsText = hasResultsText;
		}

		public override string ToString() {
			if (p == null) {
				return "NULL ERROR";
			}
			string text = Utilities.GetTimeFromTimeSpan(p.StartTime, true);
			if (category.Length > 0) {
				text = text + "  " + category;
			}
			text = text + "  " + p.Name;
			// The license and category are left out when zero or empty, but the club part is
			// always present.
			if (p.License > 0) {
				text = text + "  " + p.License.ToString();
			}
			text = text + "  (" + p.Club + ")";
			if (p.ResultTime > 0) {
				text = text + " " + hasResultsText;
			}
			return text;
		}
	}
}
