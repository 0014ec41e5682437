/*
 * Maps a wake-up message, with its server id, type, text and status, onto a _WAKEUPMESSAGE row for
 * the database set at construction.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbWakeupMessage : _WAKEUPMESSAGE
    {
        #region Constructors

        public DbWakeupMessage(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(WakeupMessage message)
        {
            this.SERVERID       = message.ServerId;
            this.WAKEUPTYPE     = message.WakeupType;
            // The text comes from WakeupMessageString.
            this.WAKEUPMESSAGE  = message.WakeupMessageString;
            this.STATUS         = message.Status;
        }

        #endregion
    }
}
