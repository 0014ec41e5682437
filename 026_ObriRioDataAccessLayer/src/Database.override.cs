using System;
using System.Data;
namespace ObriRio.DataAccessLayer
{
    public class Database
    {
        private EventBatchExecutionProgress eventBatchExecutionProgress;

        // Connection string for Firebird databases
        protected string dbConnectionString;

        /// <summary>
        /// Creates a Database Access Layer object and, optionaly, checks if the connection is
        /// possible
        /// </summary>
        /// <remarks>
        /// Checking for a connection leaves a journal entry, wich can be the reason why the 
        /// database cannot be deleted because of connections in use.
        /// Usualy it will be safe to have the check off, as the main purpose is to create the
        /// Database object.
        /// </remarks>
        /// <param name="dbNameOrIp">Database name or IP-Address</param>
        /// <param name="checkConnection">If the connection parameters shall be checked</param>
        public Database(string dbNameOrIp, bool checkConnection)
        {
            // Check if the given parameter is an IP address, any other value is taken as 
            // database name.
            System.Net.IPAddress ip;
            // TryParse also accepts bare numbers such as "5", so such input takes the server path
            // and not the local file path.
            if (System.Net.IPAddress.TryParse(dbNameOrIp, out ip))
            {
                // The connection string fitting for firebird,
                // Server is a name or IP and Database is a file name
                dbConnectionString = String.Format("Server={0};Database=obririodb;User=SYSDBA;Password=masterkey;MaxPoolSize=200;", dbNameOrIp);
                // Create an empty competition for a connection check
                DbCompetition dbComp = new DbCompetition(dbConnectionString);
                if (checkConnection)
                {
                    dbComp.LoadAll();
                }
            }
            else
            {
                // The field is still null here, and C# string concatenation treats null as empty,
                // so the connection string begins with "Database=". On this path checkConnection
                // has no effect.
                dbConnectionString += "Database=" + dbNameOrIp + ";";
                dbConnectionString += "User=SYSDBA;";
                dbConnectionString += "Password=masterkey;";
                dbConnectionString += "Dialect=3;";
                dbConnectionString += "ServerType=1;";
                dbConnectionString += "Charset=ISO8859_1;";
                dbConnectionString += "MaxPoolSize=200;";
            };
        }
        /// <summary>
        /// Creates a Database Access Layer object with default parameters
        /// </summary>
        /// <remarks>Parameters set:
        /// User=SYSDBA, Password=masterkey, Database=obririodb;
        /// Server=localhost, MaxPoolSize=200</remarks>
        public Database()
        {
            // The connection string fitting for firebird, 
            // Server=IP-Adress; Database=obririodb
            dbConnectionString = "Server=localhost;Database=obririodb;User=SYSDBA;Password=masterkey;MaxPoolSize=200;";
        }

        ~Database()
        {
        }
        /// <summary>
        /// The connection string to the database
        /// </summary>
        public string ConnectionString
        {
            get { return dbConnectionString; }
            set { dbConnectionString = value; }
        }

        protected bool updateTableFieldByValue(string table, string field, string value)
        {
            bool result = false;
            // The value is pasted into the SQL as raw text, so a string value must bring its own
            // quotes. With no WHERE clause, every row of the table is set. The method either
            // returns true or throws.
            FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(String.Format("UPDATE {0} SET {1} = {2}", table, field, value));
            using (cmd.Connection = new FirebirdSql.Data.FirebirdClient.FbConnection(ConnectionString))
            {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                result = true;
            };
            return result;
        }

        /// <summary>
        /// Adds a field to a database table
        /// </summary>
        /// <remarks> The field will not be added when the field already exists in the table</remarks>
        /// <param name="table">Table to add the field to</param>
        /// <param name="field">Fieldname to add to the table</param>
        /// <param name="fieldType">Datatype of the field to add</param>
        /// <returns>True if the field has been added successfully, false otherwise</returns>
        protected bool addTableField(string table, string field, string fieldType)
        {
            bool result = true;
            // An existing field also yields true. Any failure of the ALTER, including a failed
            // connection, is swallowed and reported only as false.
            if (!fieldExistsInTable(table, field))
            {
                try
                {
                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(String.Format("ALTER TABLE {0} ADD {1} {2}", table, field, fieldType));
                    using (cmd.Connection = new FirebirdSql.Data.FirebirdClient.FbConnection(ConnectionString))
                    {
                        cmd.Connection.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
                catch
                {
                    result = false;
                }
            };
            return result;
        }
        /// <summary>
        /// Checks for the existance of a field in a table
        /// </summary>
        /// <param name="table">Table to check for the field</param>
        /// <param name="field">Fieldname to search for in the table</param>
        /// <returns>True if the field exists in the table, false otherwise</returns>
        private bool fieldExistsInTable(string table, string field)
        {
            bool result = false;
            // Firebird keeps unquoted identifiers upper-case in RDB$RELATION_FIELDS. A lower-case
            // table or field name therefore counts 0, and addTableField then tries the ALTER TABLE
            // anyway.
            FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand("SELECT COUNT(RDB$FIELD_NAME) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @table AND RDB$FIELD_NAME = @field");
            cmd.Parameters.Add("@table", table);
            cmd.Parameters.Add("@field", field);
            using (cmd.Connection = new FirebirdSql.Data.FirebirdClient.FbConnection(ConnectionString))
            {
                cmd.Connection.Open();
                FirebirdSql.Data.FirebirdClient.FbDataReader reader = cmd.ExecuteReader();
                using (reader)
                {
                    // This should be always the case
                    if (reader.Read())
                    {
                        // The count is 1 only when the field exists. A missing row keeps the
                        // default of false.
                        result = (reader.GetInt32(0) == 1); // 1: exists, 0: not exists, which will be the default
                    }
                }
            };
            return result;
        }
        /// <summary>
        /// Executes a database batch file
        /// </summary>
        /// <remarks>Used on database updates for example. The progress parameter is optional.</remarks>
        /// <param name="scriptFile">Path to the script file</param>
        /// <param name="autoCommit">If the statements shall be committed automatically</param>
        /// <param name="progressEvent">Handler called after each executed statement (can be null).</param>
        public void executeBatchFile(string scriptFile, bool autoCommit, EventBatchExecutionProgress progressEvent)
        {
            if (progressEvent != null)
            {
                // The handler is kept in a field because batchCmdExecuted has no other way to
                // reach it.
                eventBatchExecutionProgress = new EventBatchExecutionProgress(progressEvent);
            }
            // Using the Firebird ADO.Net classes
            FirebirdSql.Data.Isql.FbScript script = FirebirdSql.Data.Isql.FbScript.LoadFromFile(scriptFile);

            // The script is split into separate statements here. Results stays empty until this
            // has run.
            script.Parse();

            using (FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(ConnectionString))
            {
                con.Open();
                FirebirdSql.Data.Isql.FbBatchExecution fbe = new FirebirdSql.Data.Isql.FbBatchExecution(con);
                foreach (string sqlStatement in script.Results)
                {
                    fbe.SqlStatements.Add(sqlStatement);
                }
                // The event has been set, so sign the executed command
                if (progressEvent != null)
                {
                    // The handler is attached only for this call, so it fires once for each
                    // statement the batch runs.
                    fbe.CommandExecuted += new FirebirdSql.Data.Isql.CommandExecutedEventHandler(batchCmdExecuted);
                };
                // Any statement error propagates out. The using block still closes the connection.
                fbe.Execute(autoCommit);
            }
        }

        public void batchCmdExecuted(object sender, FirebirdSql.Data.Isql.CommandExecutedEventArgs e)
        {
            // The event has been set, so sign the executed command
            if (eventBatchExecutionProgress != null)
            {
                eventBatchExecutionProgress();
            }
        }

        public int GetPoolCount()
        {
            // This counts the pools for the whole process and is not limited to this connection
            // string.
            return FirebirdSql.Data.FirebirdClient.FbConnection.ConnectionPoolsCount;
        }

        public void CloseConnection()
        {
            try
            {
                // This clears the pools of every connection string in the process, not only this
                // object's. Errors are ignored.
                FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
            }
            catch
            { }
        }
        public bool executeIndexMaintenance()
        {
            bool result = false;
            FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand("MAINTENANCE_SELECTIVITY", new FirebirdSql.Data.FirebirdClient.FbConnection(ConnectionString));
            cmd.CommandType = CommandType.StoredProcedure;
            // Open runs before the try. If it fails, there is nothing to close and the exception
            // propagates.
            cmd.Connection.Open();
            try
            {
                // The method returns true when the procedure ran. Any error is thrown, not turned
                // into false.
                cmd.ExecuteNonQuery();
                result = true;
            }
            finally
            {
                cmd.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// The current day in a competition
        /// </summary>
        /// <remarks>
        /// The variables is static to have the same value through the whole application
        /// when the value has changed everything will be updated
        /// </remarks>
        public static Day CurrentCompetitionDay = new Day(1, 1);

        /// <summary>
        /// The handler receives no arguments, so it learns neither the statement nor a count.
        /// </summary>
        public delegate void EventBatchExecutionProgress();
	
    }
}
