/*
 * Fills the inherited _COMPETITION columns from a Competition object, with the connection string
 * set once at construction; SetDataFrom only copies values and saves nothing itself.
 */
namespace ObriRio.DataAccessLayer {
   
	public class DbCompetition : _COMPETITION {
		public DbCompetition(string connectionString) {
			base.ConnectionString = connectionString;
		}

		public void SetDataFrom(Competition competition) {
			NAME                = competition.Name;
			PLACE               = competition.Place;
			ORGANIZER           = competition.Organizer;
			COMPETITION_DATE    = competition.CompetitionDate;
			// StartTime is stored as its ToString text rather than its own type.
			STARTTIME           = competition.StartTime.ToString();
			REVISION            = competition.Revision;
			SETTINGS            = competition.Settings;

            LIVE_ID             = competition.LiveId;

            DAYNUMBER           = competition.DayNumber;
            COMPETITION_TYPE    = competition.CompetitionType;
        }
	}
}
