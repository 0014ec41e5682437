/*
 * Fills a _RESULTS row from a Results object: person, order number, punch code, punch time, fixed
 * time and competition, for the database set at construction.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbResults : _RESULTS
    {
        #region Constructors

        public DbResults(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only assigns fields and runs no query itself.
        /// </summary>
        public void SetDataFrom(Results results)
        {
            this.PERSONID       = results.PersonId;
            this.ORDERNUMBER    = results.Ordernumber;
            this.PUNCHCODE      = results.PunchCode;
            this.PUNCHTIME      = results.PunchTime;
            this.FIXEDTIME      = results.FixedTime;
            this.COMPETITION_ID = results.CompetitionId;
        }

        #endregion
    }
}
