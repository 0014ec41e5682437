/*
 * Maps a team onto a _TEAM row: competition number, team number, club name, country, checking
 * status, result time and category. It also loads teams from SQL supplied by the caller.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbTeam : _TEAM
    {
        #region Constructors

        public DbTeam(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(Team team)
        {
            this.COMPNO         = team.CompNo;
            this.TEAMNO         = team.TeamNo;
            this.CLUBNAME       = team.ClubName;
            this.COUNTRY        = team.Country;
            this.CHECKINGSTATUS = team.CheckingStatus;
            this.RESULTTIME     = team.ResultTime;
            this.CATEGORY_ID    = team.CategoryId;
        }

        /// <summary>
        /// The SQL text runs as given, with no parameters added.
        /// </summary>
        public bool CustomLoad(string sql)
        {
            return LoadFromRawSql(sql);
        }

        #endregion
    }
}
