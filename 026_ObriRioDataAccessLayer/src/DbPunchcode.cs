/*
 * Binds the _PUNCHCODE entity to a database through the connection string given at construction.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbPunchcode : _PUNCHCODE
    {
        #region Constructors

        public DbPunchcode(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion
    }
}
