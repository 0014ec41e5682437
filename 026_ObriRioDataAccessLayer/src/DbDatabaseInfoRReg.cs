/*
 * Binds the _DATABASEINFO_RUNNERREGISTER entity to the database named by the given connection
 * string and adds nothing else.
 */
using FirebirdSql.Data.FirebirdClient;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbDatabaseInfoRReg : _DATABASEINFO_RUNNERREGISTER
    {
        #region Constructors

        public DbDatabaseInfoRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion
    }
}
