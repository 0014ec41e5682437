/*
 * Binds the _PLUGININFO_RUNNERREGISTER entity to the database named by the given connection string
 * and adds nothing else.
 */
using FirebirdSql.Data.FirebirdClient;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbPluginInfoRReg : _PLUGININFO_RUNNERREGISTER
    {
        #region Constructors

        public DbPluginInfoRReg(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion
    }
}
