/*
 * Reads and writes person, club and plugin info rows of a Firebird runner-register database,
 * answers ranking point queries, and upgrades the schema by revision. Each query method creates a
 * fresh Db*RReg object on the inherited connection string, loads rows, then walks them with a
 * do/while over MoveNext, copying the current row into a RunnerRegisterPerson, RunnerRegisterClub
 * or RunnerRegisterPluginInfo. Many of these return null rather than an empty collection when
 * nothing loads. The revision row is read once in the constructor. convertDatabaseToNewestRevision
 * runs the per-revision steps in ascending order, then index maintenance, then stores revision 4.
 */
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using FirebirdSql.Data.FirebirdClient; 
using System.Windows.Forms;

namespace ObriRio.DataAccessLayer{
	public class RunnerRegisterDatabase: Database
	{
		/// <summary>
		/// Revision metadata row; stays null when the file does not exist or loading it threw.
		/// </summary>
		private DbDatabaseInfoRReg info;
		public int Revision
		{
			get{
				// Yields 0 when info is null or reading REVISION throws, so a missing or
				// unreadable file reports revision 0. Passed to convertDatabaseToNewestRevision, 0
				// selects every upgrade step.
				int rev = 0;
				if(info!=null){
					try{
						rev = info.REVISION;
					}catch{}
				}
				return rev;
			}
		}
		
		public RunnerRegisterDatabase(String dbName): base(dbName,false){
			// Any exception while loading the revision info is swallowed, leaving info null
			// instead of failing construction.
			try{
				if(File.Exists(dbName)){
					info = new DbDatabaseInfoRReg(dbConnectionString);
					info.LoadAll();
				}
			}catch{}
		}			
		
		public RunnerRegisterPluginInfo GetPluginInfo(String runnerRegisterName)
		{			
			// Looks up one plugin info row keyed by the register name; null when no row matches.
			RunnerRegisterPluginInfo retVal=null;
			
			DbPluginInfoRReg myPluginInfo = new DbPluginInfoRReg(dbConnectionString);
			
			if(myPluginInfo.LoadByPrimaryKey(runnerRegisterName)){
				retVal = new RunnerRegisterPluginInfo(myPluginInfo);
			}
			
			return retVal;
		}
		
		public RunnerRegisterPluginInfo[] GetPluginInfos()
		{			
			RunnerRegisterPluginInfo[] retVal = null;
			
			DbPluginInfoRReg myPluginInfo = new DbPluginInfoRReg(dbConnectionString);
			
			if(myPluginInfo.LoadAll())
			{
				Int32 textCount = myPluginInfo.RowCount;
				// The array is sized from RowCount, and the do/while copies the current row before
				// advancing, so a successful load must leave the cursor on the first row.
				retVal = new RunnerRegisterPluginInfo[textCount];
				
				Int32 i=0;
				do
				{
					retVal[i++] = new RunnerRegisterPluginInfo(myPluginInfo);
				}while(myPluginInfo.MoveNext());			
			}
			
			return retVal;
		}
		
		/// <summary>
        /// Gets all given persons ranking points from db. If license is empty, point count is not given.
        /// </summary>
        /// <param name="persons">persons who's points are retrieved.</param>
        /// <returns>dictionary of personlicense vs. number of points</returns>
		public Dictionary<Int32,Double> GetRankingPointsForPersons(IEnumerable<Person> persons)
        {
        	Dictionary<Int32,Double> result = new Dictionary<Int32,Double>();
        	
        	String licenses = "";
        	
        	// Only positive licenses take part, e.g. licenses 12, 0 and 34 build "12,34".
        	foreach(Person p in persons.Where( p => p.License>0))
        	{
        		if(licenses == "")
        		{
        			licenses+=p.License;
        		}
        		else
        		{
        			licenses+=","+p.License;
        		}
        	}
        	
        	// With no positive license, no query is run and the empty dictionary is returned.
        	if(licenses == "")
        	{
        		return result;
        	}
        	
        	// Licenses are integers, so they are spliced directly into the IN list.
        	String sql = String.Format("SELECT * FROM PERSON WHERE LICENSENO IN ({0})",licenses);
        	
        	var persArr = GetPersonsBySql(sql);
        	
        	if(persArr != null)
        	{
        		foreach(RunnerRegisterPerson rrp in persArr)
        		{        		
        			// Persons with no matching row are simply absent from the result.
        			// Dictionary.Add throws if two rows share a LICENSENO.
        			result.Add(rrp.LicenseNo,rrp.RankingPoints);        		
        		}
        	}
        	
        	return result;
        }	
		
		/// <summary>
        /// Gets last time when ranking points were updated. If not available (or file doesn't exist), then result is empty.
        /// </summary>
        /// <returns>String version of ranking points update time. Currently time is DateTime.ToShortDateString(). Empty String if time not available.</returns>
		public String GetRankingpointsUpdateTimestamp()
		{
			String result = "";
			
			// The timestamp is given only when at least one person has points, and it comes from
			// MODIFYDATE of the row the plugin info loader is left on.
			if(RankingPointsAvailable()){				
				DbPluginInfoRReg pluginInfo = new DbPluginInfoRReg(this.dbConnectionString);
				
				if(pluginInfo.LoadAll())
				{
					result = pluginInfo.MODIFYDATE.ToShortDateString();
				}
			}
			return result;
		}
        /// <summary>
		/// Gets all persons with their ranking points to given category.
		/// </summary>
		/// <param name="categoryName">category which includes points</param>
		/// <param name="neededPersons">persons to be retrieved from runner's register</param>
		/// <returns>dictionary where key = lic, value = RunnerRegister.Person</returns>
		public Dictionary<Int32,RunnerRegisterPerson> GetPersonsWithRankingsPointsToCategory(String categoryName,Person[] neededPersons)
		{
			// Unlike GetRankingPointsForPersons, licenses of 0 are not filtered out. Persons 12
			// and 34 build "12,34," and the Remove below trims it to "12,34". neededPersons must
			// not be empty, since an empty str would make Remove start at index -1.
			Dictionary<Int32,RunnerRegisterPerson> retVal = null;
			
			DbPersonRReg persons = new DbPersonRReg(dbConnectionString);
			
			var str = "";
			foreach(Person pers in neededPersons)
			{
				str +=""+pers.License+",";
			}
			
			//pop last character
			str = str.Remove(str.Length-1,1);
			
			if(persons.LoadByCategoryAndLicense(categoryName,str))
			{
				retVal = new Dictionary<int, RunnerRegisterPerson>();
				
				do
				{
					// The indexer overwrites, so a repeated LICENSENO keeps the last row instead
					// of throwing.
					retVal[persons.LICENSENO] = new RunnerRegisterPerson(persons);					
				}while(persons.MoveNext());			
			}
			
			return retVal;
		}
		public RunnerRegisterPerson SearchPerson(Int32 licenseNo)
		{
			var person = new DbPersonRReg(base.dbConnectionString);
			// Filters on license number through the query object; the person is built from the
			// first loaded row, or null is returned when none match.
			person.Where.LICENSENO.Value = licenseNo;
			
			if(person.Query.Load())
			{
				return new RunnerRegisterPerson(person);
			}			
			
			return null;
		}
		
		public RunnerRegisterPerson[] SearchPersonByCard(Int32 cardNo)
		{
			RunnerRegisterPerson[] foundPersons = null;
			
			var persons = new DbPersonRReg(dbConnectionString);
			// A card number can belong to several persons, so every matching row is returned.
			persons.Where.CARDNO.Value = cardNo;
			
			if(persons.Query.Load())
			{
				Int32 rows = persons.RowCount;
				foundPersons = new RunnerRegisterPerson[rows];
				
				Int32 i=0;
				do
				{
					foundPersons[i++] = new RunnerRegisterPerson(persons);
				}while(persons.MoveNext());
			}			
			
			return foundPersons;
		}
		
		public RunnerRegisterPerson[] SearchPersons(String name,Boolean likeOperator)
		{
			RunnerRegisterPerson[] foundPersons = null;
			
			var persons = new DbPersonRReg(dbConnectionString);
			
			// How name and likeOperator are matched is decided by CustomLoad.
			if(persons.CustomLoad(name,likeOperator))
			{
				Int32 rows = persons.RowCount;
				foundPersons = new RunnerRegisterPerson[rows];
				
				Int32 i=0;
				do
				{
					foundPersons[i++] = new RunnerRegisterPerson(persons);
				}while(persons.MoveNext());
			}			
			
			return foundPersons;
		}
		
		public Dictionary<Int32,Boolean> GetPersonsLicenseKeyDictionary()
		{
			Dictionary<Int32,Boolean> persDict = null;
			
			var persons = new DbPersonRReg(dbConnectionString);
			
			if(persons.LoadAll())
			{
				// Used as a license set; every value is true. Add throws on a repeated license.
				persDict = new Dictionary<Int32, bool>();				
				
				do{					
					persDict.Add(persons.LICENSENO,true); 					
				}while(persons.MoveNext());
			}
			
			return persDict;
		}
		
		public Dictionary<String,Boolean> GetPersonsNameAndClubKeyDictionary()
		{
			var persons = new DbPersonRReg(dbConnectionString);
			return persons.GetPersonNameAndClubKeyDictionary();
		}
		
		public RunnerRegisterClub[] SearchClubs(String acronym,Boolean likeOperator)
		{
			RunnerRegisterClub[] foundClubs = null;
			
			var clubs = new DbClubRReg(dbConnectionString);
			
			// Matching on acronym and likeOperator is decided by CustomLoad; null when nothing
			// loads.
			if(clubs.CustomLoad(acronym,likeOperator))
			{
				Int32 rows = clubs.RowCount;
				foundClubs = new RunnerRegisterClub[rows];
				
				Int32 i=0;
				do
				{
					foundClubs[i++] = new RunnerRegisterClub(clubs);
				}while(clubs.MoveNext());
			}			
			
			return foundClubs;
		}
		
		public RunnerRegisterPerson[] GetAllPersonsFromLDB()
		{
			RunnerRegisterPerson[] allPersons = null;
			
			var persons = new DbPersonRReg(dbConnectionString);
			
			if(persons.LoadAll())
			{
				Int32 rows = persons.RowCount;
				allPersons = new RunnerRegisterPerson[rows];
				
				Int32 i=0;
				do
				{
					allPersons[i++] = new RunnerRegisterPerson(persons);
				}while(persons.MoveNext());
			}			
			
			return allPersons;
		}
		
		public RunnerRegisterClub[] GetAllClubsFromLDB()
		{
			RunnerRegisterClub[] allClubs = null;
			
			var clubs = new DbClubRReg(dbConnectionString);
			
			// The loader orders clubs by acronym, and GetAllAreas inherits this order for its name
			// lists.
			if(clubs.LoadAllClubsWithOrderByAcronym())
			{
				Int32 rows = clubs.RowCount;
				allClubs = new RunnerRegisterClub[rows];
				
				Int32 i=0;
				do
				{
					allClubs[i++] = new RunnerRegisterClub(clubs);
				}while(clubs.MoveNext());
			}			
			
			return allClubs;
		}
		
		public RunnerRegisterClub[] GetClubsBySql(String sql)
		{
			RunnerRegisterClub[] allClubs = null;
			
			DbClubRReg clubs = new DbClubRReg(dbConnectionString);
			
			// Runs caller-supplied SQL against the club table; the result must carry the club
			// columns for RunnerRegisterClub.
			if(clubs.CustomLoad(sql))
			{
				Int32 rows = clubs.RowCount;
				allClubs = new RunnerRegisterClub[rows];
				
				Int32 i=0;
				do
				{
					allClubs[i++] = new RunnerRegisterClub(clubs);
				}while(clubs.MoveNext());
			}			
			
			return allClubs;
		}		
		
		public void AddNewClub(ref RunnerRegisterClub club)
		{
			var clubDb = new DbClubRReg(dbConnectionString);
			// Order matters: AddNew opens a new row, SetDataFrom fills it, Save stores it, and
			// only then is ID read back so the caller's club gets the stored key through the ref
			// parameter.
			clubDb.AddNew();
			
			clubDb.SetDataFrom(club);
			
			clubDb.Save();
			
			club.Id = clubDb.ID;
		}
		
		public void AddNewPerson(ref RunnerRegisterPerson person)
		{
			var personDb = new DbPersonRReg(dbConnectionString);
			// Same steps as AddNewClub: the stored key is copied into person.Id after Save.
			personDb.AddNew();
			
			personDb.SetDataFrom(person);
			
			personDb.Save();
			
			person.Id = personDb.ID;
		}
		
		
		public Int32 GetLicenseFeeDatePaidCount()
		{
			var persons = new DbPersonRReg(dbConnectionString);
			return persons.GetLicenseFeeDatePaidCount();
		}
		
		/// <summary>
		/// Return count result of sql. Sql should be counting select query. Returns 0 if invalid sql or something failed.
		/// </summary>
		public Int32 GetCountBySql(String sql)
		{
			Int32 count = 0;
			
			// Open sits outside the try, so a connection failure propagates to the caller. Errors
			// from the command or reader are traced and leave count at 0.
			using (FbConnection myConnection = new FbConnection(this.ConnectionString))
			{
				myConnection.Open();
				
		    	try
		    	{
		    		using (FbCommand myCommand = new FbCommand(sql,myConnection))
		    		{
		    			using (FbDataReader reader = myCommand.ExecuteReader())
						{
				    		while (reader.Read())
				    		{
				    			// Only the first row is read; the break stops after it, matching a
				    			// single-value COUNT query.
				    			count = Utilities.GetDbInt(reader,"");
				    			break;
				    		}
						}
		    		}
		    	}
		    	catch(Exception ex)
		    	{
		    		ErrorHandler.Trace(ex);
		    	}
		    	
		    	myConnection.Close();
		    }
			
			return count;
		}
		
		public Boolean RankingPointsAvailable()
		{
			// False both when no person has POINTS > 0 and when the count query failed, since
			// GetCountBySql returns 0 then.
			Int32 rowcount = this.GetCountBySql("SELECT COUNT(*) FROM PERSON WHERE POINTS > 0");
			
			if(rowcount>0){
				return true;
			}else{
				return false;
			}
		}
		/// <summary>
		/// Return RunnerRegisterPerson array result of executing custom sql.
		/// </summary>
		public RunnerRegisterPerson[] GetPersonsBySql(String sql)
		{
			RunnerRegisterPerson[] foundPersons = null;
			
			var persons = new DbPersonRReg(dbConnectionString);
			
			// Used by GetRankingPointsForPersons with an IN query on LICENSENO; the SQL must
			// select PERSON columns for RunnerRegisterPerson.
			if(persons.CustomLoad(sql))
			{
				Int32 rows = persons.RowCount;
				foundPersons = new RunnerRegisterPerson[rows];
				
				Int32 i=0;
				do
				{
					foundPersons[i++] = new RunnerRegisterPerson(persons);
				}while(persons.MoveNext());
			}			
			
			return foundPersons;
		}
		
		public void ModifyClub(RunnerRegisterClub club)
		{
			var cl = new DbClubRReg(dbConnectionString);
			
			// Nothing happens when no row has club.Id, so a club not yet added is silently
			// ignored.
			if(cl.LoadByPrimaryKey(club.Id)){
				cl.SetDataFrom(club);
				cl.Save();
			}
		}
		
		public void ModifyPerson(RunnerRegisterPerson person)
		{
			var pers = new DbPersonRReg(dbConnectionString);
			
			// Like ModifyClub, an unknown person.Id leaves the database unchanged.
			if(pers.LoadByPrimaryKey(person.Id))
			{
				pers.SetDataFrom(person);
				pers.Save();
			}
		}
		
		public void RemoveClub(Int32 primaryKey)
		{
			var cl = new DbClubRReg(dbConnectionString);
			
			if(cl.LoadByPrimaryKey(primaryKey)){
				// Deletion is marked on the loaded row and written by Save; an unknown key does
				// nothing.
				cl.MarkAsDeleted();
				cl.Save();
			}
		}
		
		public void RemovePerson(Int32 primaryKey)
		{
			var pers = new DbPersonRReg(dbConnectionString);
			
			// Marks the loaded row deleted and writes it with Save; an unknown key does nothing.
			if(pers.LoadByPrimaryKey(primaryKey))
			{
				pers.MarkAsDeleted();
				pers.Save();
			}
		}			
		
		public Dictionary<String,Boolean> GetAllClubNamesDictionary()
		{
			Dictionary<String,Boolean> clubNames = null;
			
			var clubs = new DbClubRReg(dbConnectionString);
			
			if(clubs.LoadAll())
			{
				clubNames = new Dictionary<string, bool>();
				
				do{					
					//check for nonempty && nonduplicates
					if(clubs.ACRONYM!="" && !clubNames.ContainsKey(clubs.ACRONYM)){
						clubNames.Add(clubs.ACRONYM,true); 
					}
				}while(clubs.MoveNext());
			}
			
			return clubNames;
		}
		
		/// <summary>
		/// Get all possible areas from the clubdb. If an area has no names it will not be returned. The list of names are in lowercase!
		/// </summary>
		public Dictionary<String,List<String>> GetAllAreas()
		{
			Dictionary<String,List<String>> clubAreas = null;
			
			// Reuses the acronym-ordered club list, so each area's names follow acronym order.
			RunnerRegisterClub[] clubs = this.GetAllClubsFromLDB();
			
			if(clubs!=null && clubs.Length>0){
				
				clubAreas = new Dictionary<string, List<string>>();
				
				String clubName;
				
				foreach(RunnerRegisterClub club in clubs)
				{
					//should contain some area name
					if(club.Area.Length>=1)
					{
						// Example: Area "North" with acronym "" and full name "Oak Club" adds "oak
						// club" under key "North"; area keys keep their case.
						clubName = club.Acronym.ToLower();
						
						//if not contain acronym, lets use it's name
						if(clubName.Length < 1){
							clubName = club.FullName.ToLower();							
						}
						
						if(clubAreas.ContainsKey(club.Area))
						{
							clubAreas[club.Area].Add(clubName);
						}
						else
						{		
							List<String> clubz = new List<String>();
							clubz.Add(clubName);
							clubAreas.Add(club.Area,clubz);
						}
					}//if some area passed
				}
			}//Area exists
			
			return clubAreas;
		}		
		
		public Int32 GetClubsCount()
		{
			// Club count comes from the DbClubRReg object.
			DbClubRReg clubs = new DbClubRReg(dbConnectionString);
			
			return clubs.GetCount();
		}
		
		public Int32 GetPersonsCount()
		{
			// Person count comes from the DbPersonRReg object.
			DbPersonRReg pers = new DbPersonRReg(dbConnectionString);
			
			return pers.GetCount();
		}
		
		private void updateDatabaseRevision()
		{
			// The UPDATE has no WHERE, so every databaseinfo row gets the revision. The value 4
			// must match the highest step in convertDatabaseToNewestRevision.
			FbCommand command = new FbCommand("UPDATE databaseinfo SET revision = @revision");
			command.Parameters.Add("@revision",4);
			
			// The using disposes the connection assigned to the command after the update runs.
			using(FbConnection conn = command.Connection = new FbConnection(this.ConnectionString))
			{				
				command.Connection.Open();
				command.ExecuteNonQuery();
			}			
		}

		public delegate void EventOperationReady();
		//------------------DATABASE REVISION CHANGE HANDLING-----------
		public void convertDatabaseToNewestRevision(Int32 databaseRevision)
		{
			// The checks are separate ifs rather than else-ifs, so steps are cumulative: revision
			// 2 runs the third and fourth steps, revision 0 runs all four, in this order.
			if(databaseRevision<1)
			{
				doRevisionChangesBelowOne();
			}
			
			if(databaseRevision<2){
				doRevisionChangesBelowTwo();
			}
			
			if(databaseRevision<3){
				doRevisionChangesBelowThree();
			}
			
			if(databaseRevision<4){
				doRevisionChangesBelowFour();
			}
			
			//finalize changes -> re-organize indexes
			executeIndexMaintenance();
			
			//update database info - revision = newest one
			updateDatabaseRevision();
		}
		
		private void doRevisionChangesBelowOne()
		{
			// The script runs only when addTableField reports success. Scripts are read from the
			// dbscripts folder under the application startup path.
			if(this.addTableField("POINTS","MODIFY_TIMESTAMP","Timestamp"))
			{
				this.executeBatchFile(System.Windows.Forms.Application.StartupPath+"\\dbscripts\\runnerregister_rev_1.sql", true, null);
			}
		}
		
		private void doRevisionChangesBelowTwo()
		{
			// Adds the CLUBID column to CLUB and runs the revision 2 script only when that
			// succeeds.
			if(this.addTableField("CLUB","CLUBID","Integer"))
			{
				this.executeBatchFile(System.Windows.Forms.Application.StartupPath+"\\dbscripts\\runnerregister_rev_2.sql", true, null);
			}
		}
		
		private void doRevisionChangesBelowThree()
		{
			// Runs unconditionally, unlike the first two steps, which depend on a column being
			// added.
			this.executeBatchFile(System.Windows.Forms.Application.StartupPath+"\\dbscripts\\runnerregister_rev_3.sql", true, null);
		}
		
		private void doRevisionChangesBelowFour()
		{
			// Also unconditional; it must stay the last step before revision 4 is written.
			this.executeBatchFile(System.Windows.Forms.Application.StartupPath+"\\dbscripts\\runnerregister_rev_4.sql", true, null);
		}		

	}
}
