/*
 * Binds the _WAKEUPSETTING entity to the database named by the connection string given at
 * construction.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbWakeupSetting : _WAKEUPSETTING
    {
        #region Constructors

        public DbWakeupSetting(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion
    }
}
