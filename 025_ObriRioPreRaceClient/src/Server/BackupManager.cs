/*
 * Copies database transactions to a backup log file. After each update, DatabaseUpdated reads the
 * pending transactions and writes each statement's SQL through a BackupLogWriter that is created
 * on first use. It then marks the transactions as logged in the database. A null or empty file
 * path turns copying off. A failed write, or a failed reset of the transaction table while a file
 * is configured, sets the failed flag, which stops further copying by this instance.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    public class BackupManager
    {
        private string backupLogFile;

        private ILogProvider log;
        private BackupLogWriter blw;
        private IBackupErrorObserver errorObserver;
        
        /// <summary>
        /// Set on a failed write or reset; no member here clears it.
        /// </summary>
        private bool failed;
        public BackupManager(string backupLogFile, ILogProvider log, IBackupErrorObserver errorObserver)
        {
            this.backupLogFile = backupLogFile;
            this.log = log;
            this.errorObserver = errorObserver;
        }

        public void ResetTransactionTable(CompetitionDatabase db)
        {
            try
            {
                db.ResetBackupTransactionTable();
            }
            catch (Exception e)
            {
                Log("ResetTransactionTable", e);
                // The observer is told only when a backup file is configured.
                if (backupLogFile != null && backupLogFile != "")
                {
                    errorObserver.BackupBroken();
                    this.failed = true;
                }
            }
        }

        public void DatabaseUpdated(CompetitionDatabase db)
        {
            if (backupLogFile == null || backupLogFile == "")
            {
                return;
            }

            if (blw == null)
            {
                blw = new BackupLogWriter(backupLogFile, log);
            }

            try
            {
                // All writes happen before SetTransactionsLogged. If the third of five writes
                // fails, the first two are in the file, none are marked logged, and failed is set.
                if (!failed)
                {
                    List<Transaction> ts = db.GetTransactions();
                    
                    foreach (Transaction t in ts)
                    {
                        if (!blw.Write(t.Sql))
                        {
                            failed = true;
                            throw new Exception("blw.Write returned false");
                        }
                    }

                    string sql = db.SetTransactionsLogged(ts);

                    // Logs the transaction count and the SQL returned by SetTransactionsLogged.
                    Log("Backup transactions count : " + ts.Count.ToString() + " SQL: " + sql , null);
                }
            }
            catch (Exception e)
            {
                Log("DatabaseUpdated", e);

                errorObserver.BackupBroken();
            }
        }

        private void Log(string message, Exception ex)
        {
            if (this.log != null)
            {
                if (ex == null)
                {
                    this.log.FireLog("BackupManager::" + message);
                }
                else
                {
                    this.log.FireLog("BackupManager::" + message + "() " + ex.Message);
                }
            }

        }
    }
}
