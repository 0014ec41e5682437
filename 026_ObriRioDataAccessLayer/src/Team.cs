/*
 * Holds a team row: competition and team numbers, club name, country, checking status, result
 * time, category id and row version. It can be made empty, copied, or read from a DbTeam row; the
 * empty and row constructors start ClubName and Country as non-null strings. Equality and both
 * operators compare Id only, while the hash comes from the display text built from club name and
 * team number.
 */
using System;

namespace ObriRio.DataAccessLayer
{
	[Serializable]
	public class Team
	{
        #region Properties

        public int Id { get; set; }

        public int CompNo { get; set; }

        public int TeamNo { get; set; }

        public string ClubName { get; set; }

        public string Country { get; set; }

        public int CheckingStatus { get; set; }

        public int ResultTime { get; set; }

        public int CategoryId { get; set; }

        public DateTime RowVersion { get; set; }

        #endregion

        #region Constructors

        public static Team CreateEmptyTeam()
        {
            // Same as new Team(), so the strings start as "".
            return new Team();
        }

        public Team(Team team)
        {
            // This constructor does not run Team(), so a null ClubName or Country in the source
            // stays null here.
            CopyTeam(team);
        }

        public Team()
        {
            Country = "";
            ClubName = "";
        }

        public Team(DbTeam dbTeam)
        {
            Id = dbTeam.ID;
            CompNo = dbTeam.COMPNO;
            TeamNo = dbTeam.TEAMNO;

            // Null columns become "", so a team read from the database starts with non-null
            // strings.
            ClubName = "";
            if (dbTeam.CLUBNAME != null)
            {
                ClubName = dbTeam.CLUBNAME;
            }

            Country = "";
            if (dbTeam.COUNTRY != null)
            {
                Country = dbTeam.COUNTRY;
            }

            CheckingStatus = dbTeam.CHECKINGSTATUS;
            ResultTime = dbTeam.RESULTTIME;
            CategoryId = dbTeam.CATEGORY_ID;
            RowVersion = dbTeam.ROWVERSION;
        }

        #endregion

        public override string ToString()
    	{
    	    // Example: club "Lions" with TeamNo 2 gives "Lions 2"; a TeamNo of 0 or less gives
    	    // just the club name.
    	    if (TeamNo > 0) { return ClubName + " " + TeamNo; }
    	    return ClubName;
    	}

        #region Copy

        protected void CopyTeam(Team team)
        {
            Id = team.Id;
            CompNo = team.CompNo;
            TeamNo = team.TeamNo;

            // Null source strings are skipped, leaving whatever the target already held.
            if (team.ClubName != null) { ClubName = team.ClubName; }
            if (team.Country != null) { Country = team.Country; }

            CheckingStatus = team.CheckingStatus;
            ResultTime = team.ResultTime;
            CategoryId = team.CategoryId;

            RowVersion = team.RowVersion;
        }
        #endregion

        #region Equals

        public override bool Equals(object o)
        {
            // When reading from LocalDB, Columns with DBNull would be set as 'null' so we get an Exception when comparing
            if (o == null || System.DBNull.Value.Equals(o)) { return false; }

            // Only Id counts, and o must be a Team or the cast throws.
            if (this.Id == ((Team)o).Id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses the club name and team number, not Id, so changing either changes the hash.
            return ToString().GetHashCode();
        }

        public static bool operator ==(Team team1, Team team2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)team1 == null && (object)team2 != null) { return false; }
            if ((object)team1 != null && (object)team2 == null) { return false; }
            if ((object)team1 == null && (object)team2 == null) { return true; }

            // With both non-null, equal Ids decide regardless of the other fields.
            if (Object.Equals(team1.Id, team2.Id))
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(Team team1, Team team2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)team1 == null && (object)team2 != null) { return true; }
            if ((object)team1 != null && (object)team2 == null) { return true; }
            if ((object)team1 == null && (object)team2 == null) { return false; }

            // Team is different, if pri ids are different
            if (team1.Id != team2.Id)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
