using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    /// <summary>
    /// Class that creates backups from entries in the transaction table in the database etc.
    /// </summary>
    public class BackupManager
    {
        #region NonPublic

        private string backupLogFile;
        private ILogProvider log;
        private BackupLogWriter blw;

        private IBackupErrorObserver errorObserver;

        /// <summary>
        /// Once set, it stays true for this instance. DatabaseUpdated then writes nothing further
        /// to the backup log.
        /// </summary>
        private bool failed = false;

        #endregion

        #region public methods

        /// <summary>
        /// Sets the transaction table and injected logger
        /// </summary>
        /// <param name="backupLogFile">path to the backup file to write to</param>
        /// <param name="log">injected object for logging any exceptions and whatever else might be needed</param>
        public BackupManager(string backupLogFile, ILogProvider log, IBackupErrorObserver errorObserver)
        {
            this.backupLogFile = backupLogFile;
            this.log = log;
            this.errorObserver = errorObserver;
        }

        /// <summary>
        /// Reset backup transaction table to clear changes due to database loading at startup.<br />
        /// Changes done because of initial loading of database to be avoided!
        /// </summary>
        /// <param name="db">the database the transaction table is to be cleared in</param>
        public void ResetTransactionTable(CompetitionDatabase db)
        {
            try
            {
                db.ResetBackupTransactionTable();
            }
            catch (Exception e)
            {
                Log("ResetTransactionTable", e);

                //only make backup fail if things are actually to be stored in backup
                if (backupLogFile != null && backupLogFile != "")
                {
                    errorObserver.BackupBroken();
                    failed = true;
                }
            }
        }

        /// <summary>
        /// Invoke when database has been updated to write database update events to log file
        /// </summary>
        public void DatabaseUpdated(CompetitionDatabase db)
        {
            if (backupLogFile == null || backupLogFile == "")
                return;

            // The writer is created on first use, only when a backup file is set.
            if (blw == null)
                blw = new BackupLogWriter(backupLogFile, log);
            
            try
            {
                if (!failed)
                {                    
                    List<Transaction> transactions = db.GetTransactions();

                    foreach (Transaction transaction in transactions)
                    {
                        // Transactions are marked as logged only after every one is written. A
                        // write failure leaves them all unmarked and stops later writes.
                        if (!(blw.Write(transaction.Sql)))
                        {
                            failed = true;
                            throw new Exception("blw.Write returned false");
                        }                        
                    }

                    db.SetTransactionsLogged(transactions);
                }
            }
            catch (Exception e)
            {
                Log("DatabaseUpdated", e);
                
                // Any exception reports a broken backup, even if failed was not set.
                errorObserver.BackupBroken();
            }
        }

        #endregion

        #region private methods

        private void Log(string message, Exception ex)
        {
            if (log != null)
                log.FireLog("BackupManager::" + message + "() " + ex.Message);
        }

        #endregion

    }
}
