/*
 * Creates an empty competition database file on the database server and runs
 * dbscripts/competition_create.sql on it (tables, generators and the entity procedures). The server
 * name comes from the "DatabaseServer" application setting, localhost when not set.
 */
using System;
using System.Configuration;
using System.IO;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
    public static class CompetitionDatabaseCreator
    {
        public static string DatabaseServer
        {
            get { return ConfigurationManager.AppSettings["DatabaseServer"] ?? "localhost"; }
        }

        public static string BuildConnectionString(string databaseFile, string password)
        {
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder();
            builder.DataSource = DatabaseServer;
            builder.Database = databaseFile;
            builder.UserID = "SYSDBA";
            builder.Password = password;
            builder.Dialect = 3;
            builder.Charset = "ISO8859_1";
            return builder.ToString();
        }

        /// <summary>
        /// Creates the file and its schema and returns a CompetitionDatabase bound to it.
        /// </summary>
        public static CompetitionDatabase Create(string databaseFile, string password)
        {
            string connectionString = BuildConnectionString(databaseFile, password);
            FbConnection.CreateDatabase(connectionString, 4096, true, false);
            CompetitionDatabase db = new CompetitionDatabase();
            db.ConnectionString = connectionString;
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dbscripts", "competition_create.sql");
            db.executeBatchFile(script, true, null);
            return db;
        }
    }
}
