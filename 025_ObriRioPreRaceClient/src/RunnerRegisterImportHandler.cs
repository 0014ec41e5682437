/*
 * Imports a runner register from a plugin into the local register database in two stages.
 * getRegisterNames loads the plugins and maps each display name to its plugin key, and startPlugin
 * then starts the chosen plugin with savePersonsToRunnerRegisterDb as its callback. That callback
 * writes register info, clubs and persons as SQL lines into three files under plugins\downloaded
 * and counts the lines. A background thread then executes the files with a progress form, runs
 * index maintenance and deletes the files. The outcome goes to runnerRegisterPluginReady, which
 * shows a message and notifies the stored observer.
 */
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.PluginInterfaces;
using ObriRio.PluginManager;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient {

	/// <summary>
	/// One instance carries an import from start to finish: the plugin chosen in startPlugin, the
	/// observer and the row counts are kept in fields and read later by the callback and the save
	/// thread.
	/// </summary>
	internal class RunnerRegisterImportHandler
    {
        private RunnerRegisterDatabase runnerRegisterDatabase;
        /// <summary>
        /// Maps the localized register name shown to the user to the plugin controller's interface
        /// key; filled by getRegisterNames and read by getPluginInterface, so names must be fetched
        /// before a plugin can be started.
        /// </summary>
        private Dictionary<string, string> pluginInterfaces;
        private PluginController pluginController;
        private LoadingForm progressForm;
        private EventImportReady eventRunnerRegisterImportReady;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// Number of SQL lines written per file, keyed by file name; set by
        /// savePersonsToRunnerRegisterDb and used as progress ranges by saveThreadFunc, so both
        /// must use the same keys.
        /// </summary>
        private Dictionary<string, int> rowCounts = new Dictionary<string, int>();
        private ImportObserver importObserver;
        private IPluginRunnerRegister plugin;

        public RunnerRegisterImportHandler(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            runnerRegisterDatabase = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");
            pluginInterfaces = new Dictionary<string, string>();
            pluginController = new PluginController();
            eventRunnerRegisterImportReady = new EventImportReady(runnerRegisterPluginReady); 
        }

        private string GetString(string name)
        {
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        /// <summary>
        /// Returns true with the names of the loaded register plugins, or false with registers null
        /// or empty when no plugin loaded or none gave a name. Names are asked for in the current
        /// language code; if two plugins give the same name, the later key wins.
        /// </summary>
        public bool getRegisterNames(out string[] registers)
        {
            registers = null;
            try
            {
                // Load plugins
                string pluginsPath = AppDomain.CurrentDomain.BaseDirectory + "plugins";
                pluginController.LoadPlugins(pluginsPath, "IPluginRunnerRegister");

                // Fetch a list of what plugins was loaded
                SortedList<string, Type> list = pluginController.GetInterfaceList();
                if (list.Count > 0)
                {
                    // Sized to the number of plugins; a plugin whose interface is null or whose
                    // name repeats leaves a trailing null slot, which the filtering below removes.
                    registers = new string[list.Count];

                    // Run trough list and get names
                    foreach (KeyValuePair<string, Type> kvp in list)
                    {
                        IPluginRunnerRegister iface = pluginController.GetInterface(kvp.Key);
                        if (iface != null)
                        {
                            pluginInterfaces[iface.getRegisterName(languageCode)] = kvp.Key;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }

            bool returnVal = false;

            if (registers != null && pluginInterfaces.Keys.Count > 0)
            {
                // Example: three plugins where one interface is null give an array of three with
                // two names and one null slot; the loop keeps the two names and sets returnVal
                // true.
                pluginInterfaces.Keys.CopyTo(registers, 0);

                List<string> list = new List<string>();
                foreach (string register in registers)
                {
                    if (register != null)
                    {
                        returnVal = true;
                        list.Add(register);
                    }
                }
                registers = list.ToArray();
            }


            return returnVal;
        }

        /// <summary>
        /// Returns true when the name is in pluginInterfaces; an unknown name throws
        /// KeyNotFoundException in the lookup, which is traced and gives false with plugin null.
        /// </summary>
        private bool getPluginInterface(string name, out IPluginRunnerRegister plugin)
        {
            // Assume we didn't find.
            bool returnvalue = false;
            plugin = null;

            try
            {
                plugin = pluginController.GetInterface(pluginInterfaces[name]);
                returnvalue = true;
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }

            return returnvalue;
        }


        /// <summary>
        /// Starts the named plugin, passing it the modify date of the stored plugininfo row for
        /// this name, or an empty string if there is none; the plugin later hands its data to
        /// savePersonsToRunnerRegisterDb.
        /// </summary>
        public void startPlugin(string name, ImportObserver observer)
        {
            try
            {
                // Kept for runnerRegisterPluginReady, which notifies it after the save thread
                // finishes.
                importObserver = observer;

                if (getPluginInterface(name, out plugin))
                {
                    string registerDate = "";
                    RunnerRegisterPluginInfo registerPluginInfo = runnerRegisterDatabase.GetPluginInfo(name);
                    if (registerPluginInfo != null)
                    {
                        // ToShortDateString follows the current culture, so the date reaches the
                        // plugin in the user's short date format.
                        registerDate = registerPluginInfo.ModifyDate.ToShortDateString();
                    }
                    plugin.start(languageCode, registerDate, new EventSaveRunnersToRegister(savePersonsToRunnerRegisterDb));
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                Utilities.OkMessageBox(GetString("RUNNERREGISTER_IMPORT_FAILED.Text") + "\n\n" + "Error: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plugin callback: writes the three SQL files in turn, then leaves the database work to a
        /// background thread. The files and row counts must be complete before the thread starts,
        /// since the thread reads both.
        /// </summary>
        private void savePersonsToRunnerRegisterDb(PluginRunnerRegisterInfo registerInfo, List<PluginRunnerRegisterCategory> categories, List<PluginRunnerRegisterClub> clubs, List<PluginRunnerRegisterPerson> persons)
        {
            // Save registerinfo - locally
            writeRegisterInfoSql(registerInfo);

            // Save clubs - locally
            rowCounts["clubs.sql"] = writeClubSqlClauses(clubs);

            // Save persons - locally
            this.rowCounts["persons.sql"] = writePersonSqlClauses(persons);

            // Start save thread.
            Thread saveThread = new Thread(new ParameterizedThreadStart(this.saveThreadFunc));
            saveThread.IsBackground = true;
            saveThread.Start(this);
        }

        /// <summary>
        /// Writes one UPDATE if a plugininfo row with this plugin name exists, otherwise one
        /// INSERT, into dbinfo.sql; the StreamWriter replaces any earlier file of that name.
        /// </summary>
        private void writeRegisterInfoSql(PluginRunnerRegisterInfo pluginRegisterInfo)
        {
            // Internal sql command
            string sqlClause = "";

            // Save to disk directly on local harddrive then we wont fill up memory.
            if (runnerRegisterDatabase.GetPluginInfo(pluginRegisterInfo.name) != null)
            {
                sqlClause = String.Format("UPDATE plugininfo SET modifydate='{0}', infoText='{1}' WHERE name='{2}';", Utilities.FormatDatabaseString(Convert.ToString(pluginRegisterInfo.creationDate)), Utilities.FormatDatabaseString(pluginRegisterInfo.infoText), Utilities.FormatDatabaseString(pluginRegisterInfo.name));
            }
            else
            {
                sqlClause = String.Format("INSERT INTO plugininfo(name, modifydate, infoText) VALUES('{0}','{1}','{2}');", Utilities.FormatDatabaseString(pluginRegisterInfo.name), Utilities.FormatDatabaseString(Convert.ToString(pluginRegisterInfo.creationDate)), Utilities.FormatDatabaseString(pluginRegisterInfo.infoText));
            }

            // At last write the SQL clause
            using (TextWriter w = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\dbinfo.sql"))
            {
                w.WriteLine(sqlClause);
            }
        }

        /// <summary>
        /// Returns the number of lines written, one per club, which becomes the clubs progress
        /// range. Clubs are matched to existing rows by acronym only: a known acronym gives an
        /// UPDATE, an unknown one an INSERT.
        /// </summary>
        private int writeClubSqlClauses(List<PluginRunnerRegisterClub> clubs)
        {
            int returnvalue = 0;

            Dictionary<string, bool> allClubNames = runnerRegisterDatabase.GetAllClubNamesDictionary();

            // 'clubsql' file directly on local harddrive then we wont fill up memory.
            using (TextWriter w = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\clubs.sql"))
            {
                foreach (PluginRunnerRegisterClub club in clubs)
                {
                    string sqlClause = "";

                    // allClubNames is not updated in the loop, so an acronym that appears twice in
                    // the list and is not yet stored yields two INSERT lines.
                    if (allClubNames != null && allClubNames.ContainsKey(club.acronym))
                    {
                        // UPDATE OLD
                        sqlClause = String.Format("UPDATE club SET acronym='{0}', fullname='{1}', area='{2}', country='{3}', clubid={4} WHERE acronym='{5}';", Utilities.FormatDatabaseString(club.acronym), Utilities.FormatDatabaseString(club.fullname), Utilities.FormatDatabaseString(club.area), Utilities.FormatDatabaseString(club.country), club.clubId, Utilities.FormatDatabaseString(club.acronym));
                    }
                    else
                    {
                        // INSERT NEW
                        sqlClause = String.Format("INSERT INTO club(acronym,fullname,area,country,clubid) VALUES('{0}','{1}','{2}','{3}',{4});", Utilities.FormatDatabaseString(club.acronym), Utilities.FormatDatabaseString(club.fullname), Utilities.FormatDatabaseString(club.area), Utilities.FormatDatabaseString(club.country), club.clubId);
                    }

                    if (!sqlClause.Equals(""))
                    {
                        w.WriteLine(sqlClause);
                        returnvalue++;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Returns the number of person lines written. The plugin's key mode picks which
        /// existing-person dictionary is loaded; the other stays null, and with neither mode every
        /// person becomes an INSERT. Numbers are written unquoted, and ranking points use en-US
        /// formatting so 12.5 keeps its dot rather than a culture comma that would split the SQL
        /// value list.
        /// </summary>
        private int writePersonSqlClauses(List<PluginRunnerRegisterPerson> persons)
        {
            int returnvalue = 0;
            // Persons dictionary with license key
            Dictionary<int, bool> allPersonsLicenseKeys = null;
            Dictionary<string, bool> persDict = null;

            if (plugin.getPersonUniqueKey() == PersonUniqueKey.licenseNumber)
            {
                allPersonsLicenseKeys = runnerRegisterDatabase.GetPersonsLicenseKeyDictionary();
            }
            else if (plugin.getPersonUniqueKey() == PersonUniqueKey.surnameAndFirstnameAndClub)
            {
                persDict = runnerRegisterDatabase.GetPersonsNameAndClubKeyDictionary();
            }

            // Save to disk directly on local harddrive then we wont fill up memory.
            using (TextWriter w = new StreamWriter(Application.StartupPath + "\\plugins\\downloaded\\persons.sql"))
            {
                foreach (PluginRunnerRegisterPerson person in persons)
                {
                    // Fix license fee date.
                    string licenseFeeDate = "null";
                    // An empty fee date becomes an unquoted SQL null; otherwise the escaped text
                    // is quoted.
                    if (!person.licenseFeeDate.Equals(""))
                    {
                        licenseFeeDate = "'" + Utilities.FormatDatabaseString(person.licenseFeeDate) + "'";
                    }

                    // Fix club
                    string clubIdSelect = "null";
                    // The club id is resolved by the database when the line runs: by acronym if
                    // present, else by full name, else null. clubs.sql is executed before
                    // persons.sql, so clubs from the same import can be matched.
                    if (!person.clubAcronym.Equals(""))
                    {
                        clubIdSelect = String.Format("(SELECT id FROM club WHERE acronym = '{0}')", Utilities.FormatDatabaseString(person.clubAcronym));
                    }
                    else if (!person.clubFullname.Equals(""))
                    {
                        clubIdSelect = String.Format("(SELECT id FROM club WHERE fullname = '{0}')", Utilities.FormatDatabaseString(person.clubFullname));
                    }

                    // Write to file
                    string sqlClause = "";

                    // Create person dictionary key
                    string personDictKey = person.surname + " " + person.firstname + "|" + person.clubAcronym + "|" + person.clubFullname;

                    // Example key: surname "Berg", first name "Anna", acronym "OK" and an empty
                    // full name give "Berg Anna|OK|". Whichever dictionary finds the person, the
                    // UPDATE selects the row by license number.
                    if ((allPersonsLicenseKeys != null && allPersonsLicenseKeys.ContainsKey((person.licenseNumber))) || (persDict != null && persDict.ContainsKey(personDictKey)))
                    {
                        // UPDATE OLD
                        sqlClause = String.Format("UPDATE person SET surname='{0}', firstname='{1}', fullname='{2}', licenseno={3}, cardno={4}, birthyear={5}, gender={6}, license_feedate={7}, clubid={8}, points={9} WHERE licenseno={10};", Utilities.FormatDatabaseString(person.surname), Utilities.FormatDatabaseString(person.firstname), Utilities.FormatDatabaseString(person.surname) + " " + Utilities.FormatDatabaseString(person.firstname), person.licenseNumber, person.cardNumber, person.birthyear, person.gender, licenseFeeDate, clubIdSelect, person.rankingPoints.ToString(new System.Globalization.CultureInfo("en-US")), person.licenseNumber);
                    }
                    else
                    {
                        // INSERT NEW
                        sqlClause = String.Format("INSERT INTO person(surname,firstname,fullname,licenseno,cardno,birthyear,gender,license_feedate,clubid,points) VALUES('{0}','{1}','{2}',{3},{4},{5},{6},{7},{8},{9});", Utilities.FormatDatabaseString(person.surname), Utilities.FormatDatabaseString(person.firstname), Utilities.FormatDatabaseString(person.surname) + " " + Utilities.FormatDatabaseString(person.firstname), person.licenseNumber, person.cardNumber, person.birthyear, person.gender, licenseFeeDate, clubIdSelect, person.rankingPoints.ToString(new System.Globalization.CultureInfo("en-US")));
                    }

                    if (!sqlClause.Equals(""))
                    {
                        w.WriteLine(sqlClause);
                        returnvalue++;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Runs on the save thread; param is the handler that started it. Executes dbinfo.sql, then
        /// clubs.sql if it has lines, then persons.sql, then index maintenance, and reports 1
        /// through eventRunnerRegisterImportReady; an exception reports 0 with its message instead.
        /// The ready handler therefore runs on this thread, not the UI thread.
        /// </summary>
        public void saveThreadFunc(object param)
        {
            RunnerRegisterImportHandler importHandler = (RunnerRegisterImportHandler)param;

            if (importHandler.runnerRegisterDatabase != null)
            {
                try
                {
                    // Kept in a field so eventExecuteProgress can step it while the batch files
                    // run.
                    importHandler.progressForm = new LoadingForm();
                    importHandler.progressForm.setCaption(GetString("RUNNERREGISTER_SAVING_INFORMATION.Text"));
                    importHandler.progressForm.setStep(1);
                    importHandler.progressForm.Show();

                    // Save registerinfo
                    importHandler.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\dbinfo.sql", true, null);

                    // Save clubs
                    if (importHandler.rowCounts["clubs.sql"] > 0)
                    {
                        // The range equals the number of lines written to the file, and the bar
                        // restarts at zero for each file.
                        importHandler.progressForm.setRange(0, importHandler.rowCounts["clubs.sql"]);
                        importHandler.progressForm.setProgressBarValue(0);
                        importHandler.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\clubs.sql", true, this.eventExecuteProgress);
                    }
                    // Save persons
                    importHandler.progressForm.setRange(0, importHandler.rowCounts["persons.sql"]);
                    importHandler.progressForm.setProgressBarValue(0);
                    importHandler.runnerRegisterDatabase.executeBatchFile(Application.StartupPath + "\\plugins\\downloaded\\persons.sql", true, this.eventExecuteProgress);

                    // Optimize indexes
                    importHandler.runnerRegisterDatabase.executeIndexMaintenance();
                    
                    // Close progress form
                    importHandler.progressForm.Close();                   
                    
                    // Invoke eventhandler off save is done
                    importHandler.eventRunnerRegisterImportReady.Invoke(1, "");
                }
                catch (Exception ex)
                {
                    importHandler.eventRunnerRegisterImportReady.Invoke(0, ex.Message);
                    ErrorHandler.Trace(ex);
                }

                // Clean up temp files
                try
                {
                    // Runs after both success and failure and deletes every file in
                    // plugins\downloaded; a file that cannot be deleted is skipped, and a missing
                    // folder is ignored.
                    string pluginPath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded";

                    foreach (string file in Directory.GetFiles(pluginPath))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch 
                        {
                        }

                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Progress callback given to executeBatchFile for clubs and persons; advances the current
        /// progress form by one step and does nothing while none exists.
        /// </summary>
        private void eventExecuteProgress()
        {
            if (this.progressForm != null)
            {
                this.progressForm.stepProgress();
            }
        }

        /// <summary>
        /// Status 0 shows the failure with its error text. Status 1 replaces the database object
        /// with a new one on the same file, shows success and notifies the observer set in
        /// startPlugin. Other statuses do nothing.
        /// </summary>
        private void runnerRegisterPluginReady(int status, string error)
        {
            switch (status)
            {
                case 0:
                    Utilities.MessageBox(GetString("RUNNERREGISTER_IMPORT_FAILED.Text") + "\n\nError: " + error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    break;
                case 1:
                    runnerRegisterDatabase = new RunnerRegisterDatabase(Application.StartupPath + "\\RUNNERREGISTER.EDB");
                    Utilities.MessageBox(GetString("RUNNERREGISTER_IMPORT_SUCCESSFULL.Text"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    if (importObserver != null)
                    {
                        importObserver.RegisterImported();
                    }
                    break;
            }
        }

        public delegate void StepProgressForm();
        /// <summary>
        /// Status 1 means success with an empty error; 0 means failure with the exception message.
        /// </summary>
        public delegate void EventImportReady(int status, string error);
    }
}
