/*
 * Wraps a runner register database in Firebird, reached through dbConnectionString. It reads
 * persons and clubs through entity classes (DbPersonRReg, DbClubRReg, DbPluginInfoRReg), copies
 * their rows into RunnerRegisterPerson and RunnerRegisterClub objects, and adds, modifies and
 * deletes rows. Most read methods share one pattern: build an entity on the connection string,
 * load it, and on success walk the rows with a do/while loop over MoveNext; when the load reports
 * no success they return null rather than an empty collection. Schema upgrades run through
 * convertDatabaseToNewestRevision, which applies every step above the given revision in ascending
 * order, runs index maintenance, and then stamps revision 4.
 */
using System.Data;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using FirebirdSql.Data.FirebirdClient;
using MyGeneration.dOOdads;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
    public class RunnerRegisterDatabase : Database
    {
        #region EventHandling
        public delegate void EventOperationReady();
        #endregion

        /// <summary>
        /// Database info row, loaded only by the constructor and only when the database file
        /// exists; it stays null otherwise.
        /// </summary>
        private DbDatabaseInfoRReg info;

        public int Revision
        {
            get
            {
                // Stays 0 when info is null or reading REVISION throws, and passing 0 to
                // convertDatabaseToNewestRevision runs every upgrade step.
                int retVal = 0;
                if (info != null)
                {
                    try
                    {
                        retVal = info.REVISION;
                    }
                    catch
                    {
                    }
                }
                return retVal;
            }
        }


        /// <summary>
        /// The base constructor gets false as its second argument. Any exception while reading the
        /// info row is swallowed, which leaves info null and Revision at 0.
        /// </summary>
        public RunnerRegisterDatabase(string dbName)
            : base(dbName, false)
        {
            try
            {
                if (File.Exists(dbName))
                {
                    info = new DbDatabaseInfoRReg(dbConnectionString);
                    info.LoadAll();
                }
            }
            catch
            {
            }
        }

        public RunnerRegisterPluginInfo GetPluginInfo(string runnerRegisterName)
        {
            RunnerRegisterPluginInfo theInfo = null;
            DbPluginInfoRReg theDbInfo = new DbPluginInfoRReg(dbConnectionString);
            // A missing primary key gives a null result, not an empty info object.
            if (theDbInfo.LoadByPrimaryKey(runnerRegisterName))
            {
                theInfo = new RunnerRegisterPluginInfo(theDbInfo);
            }

            return theInfo;
        }

        public RunnerRegisterPluginInfo[] GetPluginInfos()
        {
            RunnerRegisterPluginInfo[] result = null;
            DbPluginInfoRReg dbinfo = new DbPluginInfoRReg(dbConnectionString);
            if (dbinfo.LoadAll())
            {
                // The array is sized from RowCount, and the do/while fills one entry per row
                // because a successful LoadAll already stands on the first row.
                result = new RunnerRegisterPluginInfo[dbinfo.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterPluginInfo(dbinfo);
                    j++;
                } while (dbinfo.MoveNext());
            }
            return result;
        }


        /// <summary>
        /// Get runner ranking points for the given persons
        /// </summary>
        /// <param name="persons"> persons whose licence numbers are looked up</param>
        /// <returns> dictionary with licence as key and ranking point as value</returns>
        public Dictionary<int, double> GetRankingPointsForPersons(IEnumerable<Person> persons)
        {
            // return data
            Dictionary<int, double> retVal = new Dictionary<int, double>();

            // query string to find licenses
            String licenseString = "";
            // Persons without a positive license are skipped, so they never appear in the result.
            // For licenses 12 and 34 the string becomes "12,34".
            foreach (var p in persons.Where(p => p.License > 0))
            {
                if (licenseString == "")
                {
                    licenseString += p.License;
                }
                else
                {
                    licenseString += "," + p.License;
                }
            }

            // An empty string means no person had a license, and no query is sent.
            if (licenseString != "")
            {
                //The Firebird driver cannot handle statements with more than 1500 parameters
                foreach (var licenseChunk in DatabaseExtensions.ToMaxFirebirdBatch(licenseString))
                {
                    // Each chunk becomes an IN list. The values come from integer licenses, so
                    // they are inlined as numbers.
                    string sql = string.Format("SELECT * FROM PERSON WHERE LICENSENO IN ({0})",
                        string.Join(",", licenseChunk));
                    RunnerRegisterPerson[] foundPersons = GetPersonsBySql(sql);

                    if (foundPersons != null)
                    {
                        foreach (RunnerRegisterPerson p in foundPersons)
                        {
                            // Add throws ArgumentException if the same LicenseNo is returned
                            // twice, whether in one chunk or across chunks.
                            retVal.Add(p.LicenseNo, p.RankingPoints);
                        }
                    }
                }
            }

            return retVal;
        }


        public String GetRankingpointsUpdateTimestamp()
        {
            String retVal = "";

            // An empty string is returned when no person has points, so there is no date for a
            // register without rankings.
            if (RankingPointsAvailable())
            {
                DbPluginInfoRReg dbinfo = new DbPluginInfoRReg(dbConnectionString);
                if (dbinfo.LoadAll())
                {
                    // Takes MODIFYDATE from the first plugin info row after LoadAll and formats it
                    // as a short date in the current culture.
                    retVal = dbinfo.MODIFYDATE.ToShortDateString();
                }
            }

            return retVal;
        }



        /// <summary>
        /// Get all persons invlolved in a category (personcount)
        /// </summary>
        /// <param name="categoryName">category name</param>
        /// <param name="neededPersons">Personlist</param>
        /// <returns>Dictionary of persons with LicenceNo as key</returns>
        public Dictionary<Int32, RunnerRegisterPerson> GetPersonsWithRankingsPointsToCategory(String categoryName, Person[] neededPersons)
        {
            // Stays null when the category and license query finds no rows.
            Dictionary<Int32, RunnerRegisterPerson> retVal = null;

            DbPersonRReg personsFromCategory = new DbPersonRReg(dbConnectionString);
            String licenses = "";

            foreach (Person p in neededPersons)
            {
                // Each license gets a trailing comma, so 12 and 34 give "12,34,". The next step
                // strips the last comma.
                licenses += (p.License + ",");
            }

            // With an empty neededPersons array, licenses is "" and Remove(-1, 1) throws
            // ArgumentOutOfRangeException.
            licenses = licenses.Remove(licenses.Length - 1, 1);

            if (personsFromCategory.LoadByCategoryAndLicense(categoryName, licenses))
            {
                retVal = new Dictionary<Int32, RunnerRegisterPerson>();

                do
                {
                    // The indexer is assigned rather than calling Add, so a later row with the
                    // same license replaces the earlier one instead of throwing.
                    retVal[personsFromCategory.LICENSENO] = new RunnerRegisterPerson(personsFromCategory);
                } while (personsFromCategory.MoveNext());
            }

            return retVal;
        }

        public bool Exists()
        {
            try
            {
                // Takes the connection string segment before the first ';' and drops its first
                // nine characters to leave a file path. Any exception, such as a segment shorter
                // than nine characters, falls through to false.
                return File.Exists(this.ConnectionString.Split(';')[0].Substring(9));
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Search for a person in the runnerregistry database
        /// </summary>
        /// <param name="licenseNo">Licenseno of person to find</param>
        /// <returns>Null if none or the person</returns>
        public RunnerRegisterPerson SearchPerson(Int32 licenseNo)
        {
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);

            // Filters on the license number alone. If several rows match, only the first loaded
            // row is turned into a person.
            person.Where.LICENSENO.Value = licenseNo;
            if (person.Query.Load())
            {
                return new RunnerRegisterPerson(person);
            }
            return null;
        }

        /// <summary>
        /// Search for persons with a given cardnumber in the runnerregistry database
        /// </summary>
        /// <param name="cardNo">Cardnumber of persons to find</param>
        /// <returns>Null if none or the persons with the given cardnumber</returns>
        public RunnerRegisterPerson[] SearchPersonByCard(Int32 cardNo)
        {
            RunnerRegisterPerson[] result = null;
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);

            person.Where.CARDNO.Value = cardNo;
            // All persons carrying the card are returned, so one card number can map to more than
            // one person.
            if (person.Query.Load())
            {
                result = new RunnerRegisterPerson[person.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterPerson(person);
                    j++;
                } while (person.MoveNext());
            }
            return result;
        }

        /// <summary>
        /// Search for persons in the runnerregistry database
        /// </summary>
        /// <param name="name">s</param>
        /// <returns>Null if none or the persons</returns>
        public RunnerRegisterPerson[] SearchPersons(string name, bool likeOperator)
        {
            RunnerRegisterPerson[] result = null;
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);

            // The name and the like flag go unchanged to the entity's own loader, which decides
            // how matching works.
            if (person.CustomLoad(name, likeOperator))
            {
                result = new RunnerRegisterPerson[person.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterPerson(person);
                    j++;
                } while (person.MoveNext());
            }
            return result;
        }

        public Dictionary<Int32, Boolean> GetPersonsLicenseKeyDictionary()
        {
            Dictionary<Int32, Boolean> result = null;

            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            if (person.LoadAll())
            {
                result = new Dictionary<Int32, Boolean>();
                do
                {
                    // Add throws if two person rows share a license number. The dictionary is used
                    // only as a set of keys, since every value is true.
                    result.Add(person.LICENSENO, true);
                } while (person.MoveNext());
            }

            return result;
        }


        public Dictionary<String, Boolean> GetPersonsNameAndClubKeyDictionary()
        {
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            return person.GetPersonNameAndClubKeyDictionary();
        }

        
        /// <summary>
        /// Seach for a club in the runnerregistry datbase
        /// </summary>
        /// <param name="acronym">Acronym of club to find</param>
        /// <returns>Null if none or the club/clubs</returns>
        public RunnerRegisterClub[] SearchClubs(string acronym, bool likeOperator)
        {
            RunnerRegisterClub[] result = null;
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            // Same row walk as the person searches; null when nothing matches.
            if (club.CustomLoad(acronym, likeOperator))
            {
                result = new RunnerRegisterClub[club.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterClub(club);
                    j++;
                } while (club.MoveNext());
            }
            return result;
        }
        
        /// <summary>
        /// Gets all persons from the runnerregistry database
        /// </summary>
        /// <returns>Null if none or the persons</returns>
        public RunnerRegisterPerson[] GetAllPersonsFromLDB()
        {
            RunnerRegisterPerson[] result = null;
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            if (person.LoadAll())
            {
                result = new RunnerRegisterPerson[person.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterPerson(person);
                    j++;
                } while (person.MoveNext());
            }
            return result;
        }

        public RunnerRegisterClub[] GetAllClubsFromLDB()
        {
            RunnerRegisterClub[] result = null;
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            // Rows come back ordered by acronym, and GetAllAreas relies on this method for its
            // club list.
            if (club.LoadAllClubsWithOrderByAcronym())
            {
                result = new RunnerRegisterClub[club.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterClub(club);
                    j++;
                } while (club.MoveNext());
            }
            return result;
        }

        public RunnerRegisterClub[] GetClubsBySql(String sql)
        {
            RunnerRegisterClub[] result = null;
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            // The SQL text is handed straight to CustomLoad.
            if (club.CustomLoad(sql))
            {
                result = new RunnerRegisterClub[club.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterClub(club);
                    j++;
                } while (club.MoveNext());
            }
            return result;
        }

        /// <summary>
        /// Inserts a new club into the runnerregistry database
        /// </summary>
        /// <param name="club">Club to save</param>
        public void AddNewClub(ref RunnerRegisterClub club)
        {
            DbClubRReg c = new DbClubRReg(this.dbConnectionString);
            // AddNew starts an empty row, SetDataFrom fills it from the club, and Save writes it.
            // This order is required so the row exists before data is copied into it.
            c.AddNew();
            c.SetDataFrom(club);
            c.Save();

            // The ID read from the entity after Save is written back through the ref parameter, so
            // the caller's object gets its key.
            club.Id = c.ID;
        }

        /// <summary>
        /// Inserts a new person into the runnerregistry database
        /// </summary>
        /// <param name="person">Person to save</param>
        public void AddNewPerson(ref RunnerRegisterPerson person)
        {
            DbPersonRReg p = new DbPersonRReg(this.dbConnectionString);
            p.AddNew();
            p.SetDataFrom(person);
            p.Save();

            // As with clubs, the saved row's ID is copied back into the caller's person.
            person.Id = p.ID;
        }

        /// <summary>
        /// Gets a some statistical information about the persons database
        /// </summary>
        /// <returns>Statistics info</returns>
        public Int32 GetLicenseFeeDatePaidCount()
        {
            DbPersonRReg p = new DbPersonRReg(this.dbConnectionString);
            return p.GetLicenseFeeDatePaidCount();
        }

        /// <summary>
        /// Executes a count query and returns the first value of the result
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int GetCountBySql(String sql)
        {
            int count = 0;

            // Uses its own connection, closed by the using block. Open sits outside the try, so a
            // failure to connect propagates to the caller.
            using (FbConnection myConnection = new FbConnection(this.ConnectionString))
            {
                myConnection.Open();

                try
                {
                    using (FbCommand myCommand = new FbCommand(sql, myConnection))
                    {
                        using (FbDataReader reader = myCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Only the first row is read; the break stops the loop after one
                                // value.
                                count = Utilities.GetDbInt(reader, "");
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Query errors are traced and swallowed, so the method returns 0 on failure.
                    ErrorHandler.Trace(ex);
                }
                myConnection.Close();
            }
            return count;
        }

        public bool RankingPointsAvailable()
        {
            // True when at least one PERSON row has POINTS above 0. A failing count query returns
            // 0, which also gives false.
            if (this.GetCountBySql("SELECT COUNT(*) FROM PERSON WHERE POINTS > 0") > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the persons returned by the given query
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public RunnerRegisterPerson[] GetPersonsBySql(String sql)
        {
            RunnerRegisterPerson[] result = null;
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            // Used by GetRankingPointsForPersons with a generated IN query. It returns null when
            // no rows load.
            if (person.CustomLoad(sql))
            {
                result = new RunnerRegisterPerson[person.RowCount];
                int j = 0;
                do
                {
                    result[j] = new RunnerRegisterPerson(person);
                    j++;
                } while (person.MoveNext());
            }
            return result;
        }

        /// <summary>
        /// Updates a club in the database
        /// </summary>
        /// <param name="club"></param>
        public void ModifyClub(RunnerRegisterClub club)
        {
            DbClubRReg c = new DbClubRReg(this.dbConnectionString);
            // Nothing happens when no row has the club's Id; the change is dropped without an
            // error.
            if (c.LoadByPrimaryKey(club.Id))
            {
                c.SetDataFrom(club);
                c.Save();
            }
        }

        /// <summary>
        /// Updates a person in the database
        /// </summary>
        /// <param name="person"></param>
        public void ModifyPerson(RunnerRegisterPerson person)
        {
            DbPersonRReg p = new DbPersonRReg(this.dbConnectionString);
            // Same rule as ModifyClub: an unknown person Id leaves the database unchanged.
            if (p.LoadByPrimaryKey(person.Id))
            {
                p.SetDataFrom(person);
                p.Save();
            }
        }

        /// <summary>
        /// Removes a club from the database
        /// </summary>
        /// <param name="primaryKey"></param>
        public void RemoveClub(int primaryKey)
        {
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            if (club.LoadByPrimaryKey(primaryKey))
            {
                // MarkAsDeleted only flags the loaded row; the delete reaches the database on
                // Save.
                club.MarkAsDeleted();
                club.Save();
            }
        }

        /// <summary>
        /// Removes a person from the database
        /// </summary>
        /// <param name="primaryKey"></param>
        public void RemovePerson(int primaryKey)
        {

            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            if (person.LoadByPrimaryKey(primaryKey))
            {
                person.MarkAsDeleted();
                person.Save();
            }
        }

        /// <summary>
        /// Gets the names (acronym) of all clubs in the database
        /// </summary>
        /// <returns></returns>
        public Dictionary<String, Boolean> GetAllClubNamesDictionary()
        {
            Dictionary<String, Boolean> result = null;
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            if (club.LoadAll())
            {
                result = new Dictionary<string, bool>();
                do
                {
                    // Empty acronyms and repeated acronyms are skipped, so each key is a distinct
                    // non-empty acronym.
                    if (club.ACRONYM != "" && !result.ContainsKey(club.ACRONYM))
                    {
                        result.Add(club.ACRONYM, true);
                    }
                } while (club.MoveNext()) ;
            }
            return result;
        }

        /// <summary>
        /// Get all Areas by clubnames
        /// </summary>
        /// <returns></returns>
        public Dictionary<String, System.Collections.Generic.List<String> > GetAllAreas()
        {
            // Null when the register has no clubs. Otherwise it maps each area to lower-cased club
            // names.
            Dictionary<String, System.Collections.Generic.List<String>> result = null;
            RunnerRegisterClub[] allClubs = GetAllClubsFromLDB();
            if (allClubs != null && allClubs.Length > 0)
            {
                result = new Dictionary<String, System.Collections.Generic.List<String>>();
                foreach (var club in allClubs)
                {
                    // Clubs with an empty Area are left out entirely.
                    if (club.Area.Length >= 1)
                    {
                        String clubName = club.Acronym.ToLower();
                        if (clubName.Length < 1)
                        {
                            // Falls back to the full name when the acronym is empty. Clubs "OLG"
                            // and one with no acronym named "Forest Runners", both in area
                            // "North", give North → ["olg", "forest runners"].
                            clubName = club.FullName.ToLower();
                        }
                        
                        if (result.ContainsKey(club.Area))
                        {
                            result[club.Area].Add(clubName);
                        }
                        else
                        {
                            System.Collections.Generic.List<String> list = new System.Collections.Generic.List<String>();
                            list.Add(clubName);
                            result.Add(club.Area, list);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get count of clubs in database
        /// </summary>
        /// <returns></returns>
        public int GetClubsCount()
        {
            DbClubRReg club = new DbClubRReg(this.dbConnectionString);
            return club.GetCount();
        }

        /// <summary>
        /// Gets the count of persons in the database
        /// </summary>
        /// <returns></returns>
        public int GetPersonsCount()
        {
            DbPersonRReg person = new DbPersonRReg(this.dbConnectionString);
            return person.GetCount();
        }

        public void convertDatabaseToNewestRevision(int databaseRevision)
        {
	        // Each check is independent, so a database at revision 2 runs only steps three and
	        // four. A database at 0 runs all four in order.
	        if (databaseRevision < 1) // create missing columns
            {
                doRevisionChangesBelowOne();
            }

            if (databaseRevision < 2) // create club identifier
            {
                doRevisionChangesBelowTwo();
            }


            if (databaseRevision < 3)
            {
                doRevisionChangesBelowThree();
            }

            if (databaseRevision < 4)
            {
                doRevisionChangesBelowFour();
            }

            //Maintenance for everyone
            executeIndexMaintenance();


            updateDatabaseRevision();
        }

        private void updateDatabaseRevision()
        {
            // Sets revision on every databaseinfo row to 4, the number of the highest upgrade
            // step, so the two must move together when a new step is added.
            FbCommand myCommand = new FbCommand("UPDATE databaseinfo SET revision = @revision");
            myCommand.Parameters.Add("@revision", 4);
            // The command gets its own connection, disposed by the using block once the update has
            // run.
            using (myCommand.Connection = new FbConnection(ConnectionString))
            {
                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
            }
        }

        private void doRevisionChangesBelowOne()
        {
            // The revision 1 script runs only when addTableField returns true for the new POINTS
            // column.
            if (addTableField("POINTS", "MODIFY_TIMESTAMP", "Timestamp"))
            {
                // Scripts are read from the dbscripts folder under the application's startup path,
                // so that folder must ship with the program.
                String fileName = Application.StartupPath + "\\dbscripts\\" + "runnerregister_rev_1.sql";
                executeBatchFile(fileName, true, null);
            }
        }
            
        private void doRevisionChangesBelowTwo()
        {
            // Same pattern as revision 1: the script depends on addTableField returning true for
            // CLUBID on CLUB.
            if (addTableField("CLUB", "CLUBID", "Integer"))
            {
                String fileName = Application.StartupPath + "\\dbscripts\\" + "runnerregister_rev_2.sql";
                executeBatchFile(fileName, true, null);
                
            }
        }

        private void doRevisionChangesBelowThree()
        {
            // Unlike the first two steps, the revision 3 and 4 scripts run without any column
            // check.
            String fileName = Application.StartupPath + "\\dbscripts\\" + "runnerregister_rev_3.sql";
            executeBatchFile(fileName, true, null);
        }

        private void doRevisionChangesBelowFour()
        {
            String fileName = Application.StartupPath + "\\dbscripts\\" + "runnerregister_rev_4.sql";
            executeBatchFile(fileName, true,null);
        }
}
}
