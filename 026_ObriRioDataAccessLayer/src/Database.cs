/*
 * Holds a Firebird connection string and opens a short-lived connection for each operation. The
 * operations add a column when the system tables show it missing, set a column across a table, run
 * a parsed SQL script as a batch with optional per-statement progress callbacks, clear connection
 * pools and call a stored procedure that refreshes index statistics. The extension class splits a
 * sequence, or a comma-separated list of integers, into lists of at most 1499 items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
namespace ObriRio.DataAccessLayer
{
    public class Database
    {
        public  delegate void EventBatchExecutionProgress();
        private EventBatchExecutionProgress eventBatchExecutionProgress;
        /// <summary>
        /// Static, so it is shared by all Database instances and their callers.
        /// </summary>
        public static Day CurrentCompetitionDay = new Day(1, 1);
        protected string dbConnectionString;

        public Database(string dbNameOrIp, bool checkConnection)
        {
            IPAddress ip;
            // An IP address selects that server with the database name obririodb; any other
            // string is used as a database name or path on an embedded connection.
            if (IPAddress.TryParse(dbNameOrIp, out ip))
            {
                this.dbConnectionString = string.Format("Server={0};Database=obririodb;User=SYSDBA;Password=masterkey;MaxPoolSize=200;",
                    dbNameOrIp);

                DbCompetition cmp = new DbCompetition(dbConnectionString);
                if (checkConnection)
                {
                    // A query runs at construction only when checkConnection is set; otherwise
                    // nothing touches the server until first use.
                    cmp.LoadAll();
                }
            }
            else
            {
                this.dbConnectionString = this.dbConnectionString + "Database=" + dbNameOrIp + ";";
                this.dbConnectionString = this.dbConnectionString + "User=SYSDBA;";
                this.dbConnectionString = this.dbConnectionString + "Password=masterkey;";
                this.dbConnectionString += "Dialect=3;";
                // ServerType=1 selects the embedded Firebird server, so the database is opened in
                // process without a separate server.
                this.dbConnectionString += "ServerType=1;";
                this.dbConnectionString += "Charset=ISO8859_1;";
                this.dbConnectionString += "MaxPoolSize=200;";
            }
        }

        public Database()
        {
            this.dbConnectionString = "Server=localhost;Database=obririodb;User=SYSDBA;Password=masterkey;MaxPoolSize=200;";
        }

        ~Database()
        {
        
        }

        public string ConnectionString
        {
            set
            {
                this.dbConnectionString = value;
            } get { return this.dbConnectionString; }
        }

        /// <summary>
        /// Sets the field on every row, since no WHERE clause is added. The value is inserted as
        /// raw SQL text, so string values must carry their own quotes. Failures throw rather than
        /// return false.
        /// </summary>
        protected bool updateTableFieldByValue( string table, string field, string value)
        {
            bool res = false;
            FbCommand command = new FbCommand(string.Format("UPDATE {0} SET {1} = {2}",
                table, field, value));

            using (FbConnection connection = command.Connection = new FbConnection(ConnectionString))
            {
                connection.Open();
                command.ExecuteNonQuery();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Returns true when the column already exists or was added, and false only when the ALTER
        /// TABLE fails; that error is not rethrown.
        /// </summary>
        protected bool addTableField( string table, string field, string fieldType)
        {
            bool success = true;
            if (!fieldExistsInTable(table,field))
            {
                try
                {
                    FbCommand command = new FbCommand(string.Format("ALTER TABLE {0} ADD {1} {2}",
                        table, field, fieldType));

                    using (FbConnection connection = command.Connection = new FbConnection(ConnectionString))
                    {
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                }
                catch
                {
                    success = false;
                }
            }
            return success;
        }

        private bool fieldExistsInTable(string table, string field)
        {
            bool exitst = false;
            FbCommand command = new FbCommand(
                @"SELECT COUNT(RDB$FIELD_NAME) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @table AND
                RDB$FIELD_NAME = @field");
            command.Parameters.Add("@table", table);
            command.Parameters.Add("@field", field);
            using (FbConnection connection = command.Connection = new FbConnection(ConnectionString))
            {
                connection.Open();
                using (FbDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The count of matching rows in RDB$RELATION_FIELDS is 1 when the column
                        // exists, and the names are compared exactly as they were passed.
                        exitst = (reader.GetInt32(0) == 1);
                    }
                }
            }
            return exitst;
        }

        /// <summary>
        /// The delegate is kept in a field so that batchCmdExecuted, attached as the batch's
        /// CommandExecuted handler, can call it after each statement runs.
        /// </summary>
        public void executeBatchFile(string scriptFile, bool autoCommit, EventBatchExecutionProgress progressEvent)
        {
            if (progressEvent != null)
            {
                eventBatchExecutionProgress = new EventBatchExecutionProgress(progressEvent);
            }
            FbScript sriptToExecute = FbScript.LoadFromFile(scriptFile);
            // Parse splits the script into separate statements in Results, and this must happen
            // before they are added to the batch.
            sriptToExecute.Parse();

            //create batch execution
            using (FbConnection cc = new FbConnection(ConnectionString))
            {
                cc.Open();
                FbBatchExecution batch = new FbBatchExecution(cc);
                foreach (FbStatement cmd in sriptToExecute.Results)
                {
                    batch.Statements.Add(cmd);
                }
                if (progressEvent != null)
                {
                    batch.CommandExecuted += batchCmdExecuted;
                }
                // The connection stays open until every statement has run, because the using block
                // closes it only after Execute returns.
                batch.Execute(autoCommit);
            }
        }

        public void batchCmdExecuted(object sender, CommandExecutedEventArgs e)
        {
            if (eventBatchExecutionProgress != null)
            {
                eventBatchExecutionProgress();
            }
        }

        public int GetPoolCount()
        {
            // FirebirdClient 10 no longer reports its pool count; no pools are counted.
            return 0;
        }

        public void CloseConnection()
        {
            try
            {
                // Clearing all pools closes pooled connections for the whole process, not only for
                // this instance; any error is ignored.
                FbConnection.ClearAllPools();
            }
            catch { }
        }

        /// <summary>
        /// Some SQL syntax will not work in Firebird until after statistics
        /// are recalculated for the index. This is particularly true after a
        /// large number of INSERT, UPDATE or DELETE operations are performed on
        /// a table inside a single transaction. You can recalculate the selectivity
        /// of an index using the 
        /// EXECUTE STATEMENT 'SET STATISTICS INDEX ' || RDB$INDEX_NAME || ';'
        /// </summary>
        public bool executeIndexMaintenance()
        {
            bool success = false;
            FbCommand threadInfoCommand = new FbCommand("MAINTENANCE_SELECTIVITY", new FbConnection(ConnectionString));
            threadInfoCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // The connection is opened before the try, so a failure to open throws before the
            // finally. Once open, it is closed even if the procedure fails, and that exception
            // still propagates, so the method either returns true or throws.
            threadInfoCommand.Connection.Open();
            try
            {
                threadInfoCommand.ExecuteNonQuery();
                success = true;
            }
            finally
            {
                threadInfoCommand.Connection.Close();
            }
            return success;
        }
    }

    public static class DatabaseExtensions
    {
        public static List<List<T>> ToMaxFirebirdBatch<T>(this IEnumerable<T> source)
        {
            // Numbers each item, groups the items by index divided by 1499 and keeps their order.
            // For example, 3000 items give groups 0, 1 and 2, with sizes 1499, 1499 and 2. An
            // empty source gives an empty list.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / 1499)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        public static List<List<int>> ToMaxFirebirdBatch(this String commaSeparatedIntList)
        {
            // Every entry must parse as an int. int.Parse allows surrounding spaces, but an empty
            // entry, such as one left by a trailing comma, throws FormatException.
            return commaSeparatedIntList
                        .Split(new [] { ',' })
                        .Select(i => int.Parse(i))
                        .ToList()
                        .ToMaxFirebirdBatch();
        }
    }
}
