/*
 * Maps a leg onto a _LEG row, taking its leg number and team id, and loads legs from SQL passed in
 * by the caller.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbLeg : _LEG
    {
        #region Constructors

        public DbLeg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(Leg leg)
        {
            this.LEGNO          = leg.LegNo;
            this.TEAM_ID        = leg.TeamId;
        }

        /// <summary>
        /// Runs the SQL text unchanged.
        /// </summary>
        public bool CustomLoad(string sql)
        {
            return LoadFromRawSql(sql);
        }

        #endregion
    }
}
