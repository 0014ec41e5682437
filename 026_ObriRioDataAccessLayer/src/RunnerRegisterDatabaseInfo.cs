/*
 * Wraps the revision number read from a runner register info row.
 */
namespace ObriRio.DataAccessLayer
{
    /*
     * This is a help class for format2 runner register
     * */
    [System.Serializable]
    public class RunnerRegisterDatabaseInfo
    {
        #region Private Fields

        private int revision;

        #endregion

        #region Properties

        public int Revision
        {
            get { return revision; }
            set { revision = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only the REVISION column is copied; the class holds no other state.
        /// </summary>
        public RunnerRegisterDatabaseInfo(DbDatabaseInfoRReg dbInfo)
        {
            Revision = dbInfo.REVISION;
        }

        #endregion
    }
}
