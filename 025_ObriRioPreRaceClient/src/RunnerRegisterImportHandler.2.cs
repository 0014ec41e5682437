/*
 * Imports runner register data supplied by plugins into the local runner register database.
 * getRegisterNames loads the plugins from the plugins folder and maps each one's localized
 * register name to its interface key. startPlugin then resolves one plugin and gives it a save
 * callback. When the plugin calls back with register info, clubs and persons, each set is written
 * as UPDATE or INSERT statements into files under plugins\downloaded, choosing by keys already in
 * the database. A background thread then runs those files as batches behind a progress form,
 * reports the outcome through eventRunnerRegisterImportReady and empties the downloaded folder.
 * getRegisterNames must run before startPlugin, because startPlugin looks the name up in the map
 * it fills.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.PluginManager;
using System.Windows.Forms;
using ObriRio.PluginInterfaces;
using System.Threading;
using System.IO;
using System.Globalization;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;

namespace ObriRio.PreRaceClient
{
    class RunnerRegisterImportHandler
    {
        private RunnerRegisterDatabase runnerRegisterDatabase;
        /// <summary>
        /// Maps the name a plugin returns from getRegisterName to the key used by
        /// pluginController.GetInterface; entries are only ever added or overwritten, never
        /// removed.
        /// </summary>
        private Dictionary<string, string> pluginInterfaces;
        private PluginController pluginController;
        private LoadingForm progressForm;
        /// <summary>
        /// Completion callback bound in the constructor to runnerRegisterPluginReady; status 1
        /// means the batches ran, 0 means an exception occurred and the string carries its message.
        /// </summary>
        private EventImportReady eventRunnerRegisterImportReady;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// Number of statements written to "clubs.sql" and "persons.sql"; saveThreadFunc reads both
        /// keys to size the progress bar, so they must be set before the save thread starts.
        /// </summary>
        private Dictionary<string, int> rowCounts = new Dictionary<string, int>();
        private ImportObserver importObserver;
        /// <summary>
        /// Set by startPlugin and read by writePersonSqlClauses through getPersonUniqueKey, so the
        /// save callback relies on startPlugin having resolved a plugin first.
        /// </summary>
        private IPluginRunnerRegister plugin;

        public delegate void EventImportReady(int status, string error);
        public delegate void StepProgressForm();

        public RunnerRegisterImportHandler(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;

            // Replaced by a new instance for the same file after a successful import, in
            // runnerRegisterPluginReady.
            runnerRegisterDatabase = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");

            pluginInterfaces = new Dictionary<string, string>();
            pluginController = new PluginController();

            eventRunnerRegisterImportReady = new RunnerRegisterImportHandler.EventImportReady(runnerRegisterPluginReady);
        }

        private string GetString(string name)
        {
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        /// <summary>
        /// Returns true only when at least one non-null register name was collected; registers
        /// stays null if no plugin was found or loading threw before the array was allocated.
        /// </summary>
        public bool getRegisterNames(out string[] registers)
        {
            registers = null;

            try
            {
                string pluginPath = AppDomain.CurrentDomain.BaseDirectory + "plugins";
                pluginController.LoadPlugins(pluginPath, "IPluginRunnerRegister");
                SortedList<string, Type> pluginFileNames = pluginController.GetInterfaceList();

                // The array is sized by the plugin count, which can exceed the number of names
                // stored, because a null interface adds no entry and equal names overwrite one
                // entry.
                if (pluginFileNames.Count > 0)
                {
                    registers = new string[pluginFileNames.Count];

                    foreach (KeyValuePair<string, Type> str in pluginFileNames)
                    {
                        IPluginRunnerRegister plugin = pluginController.GetInterface(str.Key);

                        if (plugin != null)
                        {
                            // Store plugin interface name for further use
                            pluginInterfaces[plugin.getRegisterName(languageCode)] = str.Key;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }

            bool result = false;

            if ((registers != null) && (pluginInterfaces.Keys.Count > 0))
            {
                // CopyTo fills the leading slots; with 3 plugin files but 2 distinct names, the
                // last slot stays null and is dropped by the loop below.
                pluginInterfaces.Keys.CopyTo(registers, 0);

                List<string> tempList = new List<string>();

                foreach (string name in registers)
                {
                    if (name != null)
                    {
                        result = true;
                        tempList.Add(name);
                    }
                }

                registers = tempList.ToArray();
            }

            return result;
        }

        /// <summary>
        /// The result only shows whether the lookup threw; an unknown name throws
        /// KeyNotFoundException from the dictionary indexer, which is traced, leaving plugin null
        /// and returning false.
        /// </summary>
        private bool getPluginInterface(string name, out IPluginRunnerRegister plugin)
        {
            bool result = false;
            plugin = null;

            try
            {
                plugin = pluginController.GetInterface(pluginInterfaces[name]);
                result = true;
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }

            return result;
        }

        /// <summary>
        /// Stores the observer, resolves the plugin into the plugin field and starts it with the
        /// date of its last stored import; any exception is traced and shown to the user in a
        /// message box.
        /// </summary>
        public void startPlugin(string name, ImportObserver observer)
        {
            try
            {
                importObserver = observer;

                if (getPluginInterface(name, out plugin))
                {

                    // Get Info Text From db
                    string infoText = "";
                    // Looked up by the display name; when no record exists, infoText stays empty.
                    // Otherwise it holds ModifyDate as a short date in the current culture.
                    RunnerRegisterPluginInfo pluginInfo = runnerRegisterDatabase.GetPluginInfo(name);
                    if (pluginInfo != null)
                        infoText = pluginInfo.ModifyDate.ToShortDateString();

                    plugin.start(languageCode, infoText, new EventSaveRunnersToRegister(this.savePersonsToRunnerRegisterDb));
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                Utilities.OkMessageBox(GetString("RUNNERREGISTER_IMPORT_FAILED.Text") + "\n\nError: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called by the plugin with the downloaded data. The three files and row counts are
        /// written synchronously on the calling thread, and only then does the database work move
        /// to a background thread.
        /// </summary>
        private void savePersonsToRunnerRegisterDb(PluginRunnerRegisterInfo registerInfo, List<PluginRunnerRegisterCategory> categories, List<PluginRunnerRegisterClub> clubs, List<PluginRunnerRegisterPerson> persons)
        {
            writeRegisterInfoSql(registerInfo);
            rowCounts["clubs.sql"] = writeClubSqlClauses(clubs);
            rowCounts["persons.sql"] = writePersonSqlClauses(persons);

            Thread saveThread;
            ParameterizedThreadStart ts = new ParameterizedThreadStart(this.saveThreadFunc);
            saveThread = new Thread(ts);
            // A background thread does not keep the process alive if the application exits while
            // the batches run.
            saveThread.IsBackground = true;
            // The handler passes itself as the thread parameter, and saveThreadFunc casts it back.
            saveThread.Start(this);
        }

        /// <summary>
        /// Writes exactly one statement into dbinfo.sql, overwriting the file: an UPDATE when a
        /// plugininfo row with this name already exists, otherwise an INSERT.
        /// </summary>
        private void writeRegisterInfoSql(PluginRunnerRegisterInfo pluginRegisterInfo)
        {
            string sqlClause = "";

            // Check if dbinfo exists
            RunnerRegisterPluginInfo info = runnerRegisterDatabase.GetPluginInfo(pluginRegisterInfo.name);

            if (info != null) // Exists UPDATE
            {
                sqlClause = String.Format("UPDATE plugininfo SET modifydate='{0}', infoText='{1}' WHERE name='{2}';", pluginRegisterInfo.creationDate, Utilities.FormatDatabaseString(pluginRegisterInfo.infoText), Utilities.FormatDatabaseString(pluginRegisterInfo.name));
            }
            else // Return insert update
            {
                sqlClause = String.Format("INSERT INTO plugininfo(name, modifydate, infoText) VALUES('{0}','{1}','{2}');", Utilities.FormatDatabaseString(pluginRegisterInfo.name), pluginRegisterInfo.creationDate, Utilities.FormatDatabaseString(pluginRegisterInfo.infoText));
            }

            using (TextWriter stringWriter = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\dbinfo.sql"))
            {
                stringWriter.WriteLine(sqlClause);
            }
        }

        /// <summary>
        /// Clubs are keyed by acronym: with "A" already stored and the plugin sending "A" and "B",
        /// the file gets one UPDATE and one INSERT and 2 is returned. The dictionary is not updated
        /// while writing, so two new clubs with the same acronym both become INSERTs.
        /// </summary>
        private int writeClubSqlClauses(List<PluginRunnerRegisterClub> clubs)
        {
            int rows = 0;

            // Allocate memory
            Dictionary<string, bool> dicClubs = runnerRegisterDatabase.GetAllClubNamesDictionary();

            using (TextWriter stringWriter = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\clubs.sql"))
            {
                string sqlClause;
                foreach (PluginRunnerRegisterClub pluginClub in clubs)
                {
                    sqlClause = "";
                    // When the dictionary could not be loaded, every club is written as an INSERT.
                    if ((dicClubs != null) && (dicClubs.ContainsKey(pluginClub.acronym)))
                    {
                        sqlClause = String.Format("UPDATE club SET acronym='{0}', fullname='{1}', area='{2}', country='{3}', clubid={4} WHERE acronym='{5}';",
                            Utilities.FormatDatabaseString(pluginClub.acronym), Utilities.FormatDatabaseString(pluginClub.fullname), Utilities.FormatDatabaseString(pluginClub.area), Utilities.FormatDatabaseString(pluginClub.country), 
                            pluginClub.clubId, Utilities.FormatDatabaseString(pluginClub.acronym));
                    }
                    else
                    {
                        sqlClause = String.Format("INSERT INTO club(acronym,fullname,area,country,clubid) VALUES('{0}','{1}','{2}','{3}',{4});",
                            Utilities.FormatDatabaseString(pluginClub.acronym), Utilities.FormatDatabaseString(pluginClub.fullname), Utilities.FormatDatabaseString(pluginClub.area), Utilities.FormatDatabaseString(pluginClub.country), pluginClub.clubId);
                    }

                    // Both branches above produce a non-empty statement, so rows ends equal to the
                    // number of clubs.
                    if (!sqlClause.Equals(""))
                    {
                        stringWriter.WriteLine(sqlClause);
                        rows++;
                    }
                }
            }

            return rows;
        }
        
        /// <summary>
        /// Person matching follows the plugin's unique key: the license number, or the text
        /// "surname firstname|acronym|fullname". If the plugin reports neither key kind, both
        /// dictionaries stay null and every person is written as an INSERT.
        /// </summary>
        private int writePersonSqlClauses(List<PluginRunnerRegisterPerson> persons)
        {
            int rows = 0;

            Dictionary<int, bool> dicLicenseKey = null;
            Dictionary<string, bool> dicNameAndClubKey = null;

            // Allocate memory
            if (plugin.getPersonUniqueKey() == PersonUniqueKey.LicenseKey)
            {
                dicLicenseKey = runnerRegisterDatabase.GetPersonsLicenseKeyDictionary();
            }
            else if (plugin.getPersonUniqueKey() == PersonUniqueKey.NameAndClubKey)
            {
                dicNameAndClubKey = runnerRegisterDatabase.GetPersonsNameAndClubKeyDictionary();
            }

            using (TextWriter stringWriter = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\persons.sql"))
            {
                string licenseFeeDate, clubIdString, sqlClause, personSearchKey;
                foreach (PluginRunnerRegisterPerson pluginPerson in persons)
                {
                    // An empty fee date becomes the SQL literal null; any other value is escaped
                    // and quoted.
                    licenseFeeDate = "null";
                    if (!pluginPerson.licenseFeeDate.Equals(""))
                    {
                        licenseFeeDate = "'" + Utilities.FormatDatabaseString(pluginPerson.licenseFeeDate) + "'";
                    }

                    // The club is resolved by a subquery when the batch runs, by acronym first,
                    // then by full name, else null. Because clubs.sql runs before persons.sql,
                    // clubs inserted by the same import are found.
                    clubIdString = "null";
                    if (!pluginPerson.clubAcronym.Equals(""))
                    {
                        clubIdString = String.Format("(SELECT id FROM club WHERE acronym = '{0}')", Utilities.FormatDatabaseString(pluginPerson.clubAcronym));
                    }
                    else if (!pluginPerson.clubFullname.Equals(""))
                    {
                        clubIdString = String.Format("(SELECT id FROM club WHERE fullname = '{0}')", Utilities.FormatDatabaseString(pluginPerson.clubFullname));
                    }

                    sqlClause = "";
                    // Built in the same shape as the name-and-club dictionary keys; surname "A",
                    // firstname "B", acronym "C" and empty full name give "A B|C|".
                    personSearchKey = pluginPerson.surname + " " + pluginPerson.firstname + "|" + pluginPerson.clubAcronym + "|" + pluginPerson.clubFullname;
                    // A person counts as existing if either dictionary holds the corresponding
                    // key; only the dictionary loaded for the plugin's key kind is non-null.
                    if (((dicLicenseKey != null) && (dicLicenseKey.ContainsKey(pluginPerson.licenseNumber))) ||
                        ((dicNameAndClubKey != null) && (dicNameAndClubKey.ContainsKey(personSearchKey))))
                    {
                        // Ranking points are formatted with en-US so the decimal separator is a
                        // period whatever the user's locale.
                        sqlClause = String.Format("UPDATE person SET surname='{0}', firstname='{1}', fullname='{2}', licenseno={3}, cardno={4}, birthyear={5}, gender={6}, license_feedate={7}, clubid={8}, points={9} WHERE licenseno={10};",
                            Utilities.FormatDatabaseString(pluginPerson.surname), Utilities.FormatDatabaseString(pluginPerson.firstname), Utilities.FormatDatabaseString(pluginPerson.surname) + " " + Utilities.FormatDatabaseString(pluginPerson.firstname),
                            pluginPerson.licenseNumber, pluginPerson.cardNumber, pluginPerson.birthyear, pluginPerson.gender, licenseFeeDate, clubIdString, pluginPerson.rankingPoints.ToString(new CultureInfo("en-US")), 
                            pluginPerson.licenseNumber);
                    }
                    else
                    {
                        sqlClause = String.Format("INSERT INTO person(surname,firstname,fullname,licenseno,cardno,birthyear,gender,license_feedate,clubid,points) VALUES('{0}','{1}','{2}',{3},{4},{5},{6},{7},{8},{9});",
                            Utilities.FormatDatabaseString(pluginPerson.surname), Utilities.FormatDatabaseString(pluginPerson.firstname), Utilities.FormatDatabaseString(pluginPerson.surname) + " " + Utilities.FormatDatabaseString(pluginPerson.firstname),
                            pluginPerson.licenseNumber, pluginPerson.cardNumber, pluginPerson.birthyear, pluginPerson.gender, licenseFeeDate, clubIdString, pluginPerson.rankingPoints.ToString(new CultureInfo("en-US")));
                    }

                    if (!sqlClause.Equals(""))
                    {
                        stringWriter.WriteLine(sqlClause);
                        rows++;
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Runs on the save thread: dbinfo.sql, then clubs.sql, then persons.sql, then index
        /// maintenance, each batch stepping the progress form through eventExecuteProgress. The
        /// ready callback fires with 1 on success or 0 with the exception message, and the
        /// downloaded folder is emptied in either case.
        /// </summary>
        public void saveThreadFunc(object param)
        {
            RunnerRegisterImportHandler thisObj = (RunnerRegisterImportHandler)param;

            if (thisObj.runnerRegisterDatabase != null)
            {
                try
                {
                    thisObj.progressForm = new LoadingForm();
                    thisObj.progressForm.setCaption(GetString("RUNNERREGISTER_SAVING_INFORMATION.Text"));
                    thisObj.progressForm.setStep(1);
                    thisObj.progressForm.Show();

                    // RunnerRegisterPluginInfo
                    thisObj.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\dbinfo.sql", true, null);

                    // Clubs
                    if (thisObj.rowCounts["clubs.sql"] > 0)
                    {
                        thisObj.progressForm.setRange(0, thisObj.rowCounts["clubs.sql"]);
                        thisObj.progressForm.setProgressBarValue(0);
                        thisObj.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\clubs.sql", true, new Database.EventBatchExecutionProgress(this.eventExecuteProgress));
                    }

                    // Persons
                    thisObj.progressForm.setRange(0, thisObj.rowCounts["persons.sql"]);
                    thisObj.progressForm.setProgressBarValue(0);
                    thisObj.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\persons.sql", true, new Database.EventBatchExecutionProgress(this.eventExecuteProgress));

                    // Index maintenance runs once, after all three batches.
                    thisObj.runnerRegisterDatabase.executeIndexMaintenance();
                    thisObj.progressForm.Close();

                    // Call register ready
                    thisObj.eventRunnerRegisterImportReady(1, "");
                }
                catch (Exception e)
                {
                    thisObj.eventRunnerRegisterImportReady(0, e.Message);
                    ErrorHandler.Trace(e);
                }

                try
                {
                    // Clean plugins directory
                    string sFolderPath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded";
                    // Every file in the folder is deleted, not only the three written by this
                    // import.
                    string[] saFiles = System.IO.Directory.GetFiles(sFolderPath);
                    foreach (string sFile in saFiles)
                    {
                        try
                        {
                            System.IO.File.Delete(sFile);
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Called by executeBatchFile as statements run; does nothing when no progress form exists.
        /// </summary>
        private void eventExecuteProgress()
        {
            if (progressForm != null)
            {
                this.progressForm.stepProgress();
            }
        }

        /// <summary>
        /// Status 0 shows the failure text with the error; status 1 reopens the database, shows the
        /// success text and notifies the observer. Any other status is ignored.
        /// </summary>
        private void runnerRegisterPluginReady(int status, string error)
        {
            switch (status)
            {
                case 0: // Plugin failed
                    {
                        Utilities.MessageBox(
                            GetString("RUNNERREGISTER_IMPORT_FAILED.Text") + "\n\nError: " + error,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    break;

                case 1: // Plugin ready
                    {
                        // A new database instance for the same file replaces the old one before
                        // the observer is told the register was imported.
                        runnerRegisterDatabase = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");
                        Utilities.MessageBox(GetString("RUNNERREGISTER_IMPORT_SUCCESSFULL.Text"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                        if (importObserver != null)
                        {
                            // importObserver is the one passed to the latest startPlugin call; it
                            // is skipped when null.
                            importObserver.RegisterImported();
                        }
                    }
                    break;
            }
        }
    }
}
