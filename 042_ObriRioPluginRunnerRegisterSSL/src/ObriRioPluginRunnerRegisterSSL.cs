/*
 * Imports a runner register into the host program by chaining downloads: a date file, a category
 * list, one ranking file per category, and then the club, license and emit files. Each download's
 * completion callback starts the next download. SslRunnerRegister holds the state shared across
 * that chain, such as the language, both dates, the categories and the host's save callback.
 * ProcessFiles parses the downloaded files on a background thread into clubs and into persons
 * keyed by license number, then hands them back through onProcessReady. Persons are created from
 * the license file, gain card numbers from the emit file and gain ranking points from the category
 * files. Apart from the ranking step, a nonzero download state ends the chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using System.Threading;
using System.Globalization;

using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.PluginInterfaces;

namespace ObriRio.PluginRunnerRegisterSSL
{
    /// <summary>
    /// The interface methods are implemented explicitly, so callers reach them only through
    /// IPluginRunnerRegister, and the fields carry state from start through the later download
    /// callbacks.
    /// </summary>
    [Serializable]
    public class SslRunnerRegister : IPluginRunnerRegister
    {

        /// <summary>
        /// Created lazily by CreateLanguageHandler; methods that read localized strings either call
        /// it first or run after start has done so.
        /// </summary>
        private LanguageHandler langHandler = null;
        private string languageCode;
        private string registerName;
        
        /// <summary>
        /// Filled by onDownloadCategoriesCompleted and never cleared, so calling start again on the
        /// same instance appends to the categories from the earlier run.
        /// </summary>
        private List<PluginRunnerRegisterCategory> categories = new List<PluginRunnerRegisterCategory>();
        /// <summary>
        /// Set in start only when the caller passes a non-null handler; if null is passed, the
        /// value from an earlier start is kept. onProcessReady invokes it with the final result.
        /// </summary>
        private EventSaveRunnersToRegister eventSaveRunnersToRegister;

        /// <summary>
        /// Kept so that onProcessReady can read ErrorMsg from the same instance that produced the
        /// clubs and persons.
        /// </summary>
        private ProcessFiles processFile;
        /// <summary>
        /// The host's stored date text; onDownloadCompletedDate compares it with the downloaded
        /// date to decide whether to import.
        /// </summary>
        private string existingDbCreationDate;
        /// <summary>
        /// Reset in start, then set by onDownloadCompletedDate to a short date string, which is
        /// later stored in the register info.
        /// </summary>
        private string newSslRegisterDate;
        /// <summary>
        /// Reset in start and set to true when the batch of ranking files reports state 1.
        /// </summary>
        private bool rankingFailed;

        /// <summary>
        /// Remote sources for each stage of the chain; the local copies go under plugins\downloaded
        /// beside the executable.
        /// </summary>
        private string urlDate = "http://kisaweb.ssl.fi/base/ranki/pvm.txt";
        private string urlCategories = "http://kisaweb.ssl.fi/base/ranki/sarjat.txt";
        private string urlClub = "http://kisaweb.ssl.fi/base/report/seurat2.txt";
        private string urlLicense = "http://kisaweb.ssl.fi/lisenssi/lisenssi.txt";
        private string urlEmit = "http://kisaweb.ssl.fi/lisenssi/emit.txt";
        /// <summary>
        /// Ranking files are fetched from this prefix plus the category name, e.g. category "H21"
        /// downloads urlBase + "H21.txt".
        /// </summary>
        private string urlBase = "http://kisaweb.ssl.fi/base/ranki/";


        /// <summary>
        /// Builds the handler once, from the executing assembly and the strings XML in the plugins
        /// folder; later calls reuse it.
        /// </summary>
        private void CreateLanguageHandler()
        {
            if (langHandler == null)
            {
                langHandler = new LanguageHandler("ObriRio",
                    Assembly.GetExecutingAssembly(),
                    Application.StartupPath + Path.DirectorySeparatorChar + "plugins" + Path.DirectorySeparatorChar + 
                        "plugin_runnerregister_langstrings.xml");
            }
        }

        /// <summary>
        /// Any exception from the lookup is swallowed, and an empty result falls back to the
        /// built-in name.
        /// </summary>
        string IPluginRunnerRegister.getRegisterName(string langCode)
        {
            CreateLanguageHandler();
            string registerDefaultName = "";

            try
            {
                registerDefaultName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_SSL.Text", langCode);
            }
            catch
            { }

            // Trimming first means a string of only whitespace also counts as missing.
            if (registerDefaultName.Trim().Length < 1)
                registerDefaultName = "SSL henkilörekisteri (online ranki)";

            return registerDefaultName;
        }


        /// <summary>
        /// Tells the host to match persons by card number, the value that processEmitFile fills in.
        /// </summary>
        PersonUniqueKey IPluginRunnerRegister.getPersonUniqueKey()
        {
            CreateLanguageHandler();
            return PersonUniqueKey.CardNumber;
        }

        /// <summary>
        /// Only starts the first download and returns; the rest of the import runs in the
        /// DownloadController completion callbacks.
        /// </summary>
        void IPluginRunnerRegister.start(string languageCode, string existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegister)
        {
            // Reset so that a ranking failure from an earlier run does not carry over.
            rankingFailed = false;
            CreateLanguageHandler();
            this.languageCode = languageCode;
            // Unlike getRegisterName, this lookup has no fallback; its result is the name saved
            // with the register info at the end.
            registerName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_SSL.Text", this.languageCode);

            this.existingDbCreationDate = existingDbCreationDate;
            newSslRegisterDate = "";
            if (eventSaveRunnersToRegister != null)
                this.eventSaveRunnersToRegister = new EventSaveRunnersToRegister(
                    eventSaveRunnersToRegister.Invoke);

            try
            {
                // Load date
                DownloadController downloader = new DownloadController(
                    new EventFilesDownloaded(onDownloadCompletedDate));

                // The folder must exist before the controller writes pvm.txt into it.
                if (!Directory.Exists(Application.StartupPath + "\\plugins\\downloaded"))
                    Directory.CreateDirectory(Application.StartupPath + "\\plugins\\downloaded");

                
                downloader.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", this.languageCode);
                downloader.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", this.languageCode);
                downloader.addFileForDownload(
                    urlDate, Application.StartupPath + "\\plugins\\downloaded\\pvm.txt");

                // Completion arrives in onDownloadCompletedDate with a state code: 0 continues,
                // and any other value stops there.
                downloader.downloadFiles();
            }
            catch (Exception ex)
            {
                // An exception while setting up the first download shows the import-failed message
                // and traces it; no later step runs.
                string sMessage = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode);
                MessageBox.Show(sMessage);
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Decides whether the remote register is newer than the host's copy, and if so starts the
        /// category-list download.
        /// </summary>
        private void onDownloadCompletedDate(int downloadState)
        {
            // Cancelled or failed download
            if (downloadState != 0)
                return;

            // MinValue is kept when the host has no date, so any remote date counts as newer.
            DateTime date = DateTime.MinValue;
            // DateTime.Parse uses the current culture; a host date it cannot parse throws out of
            // this callback.
            if (existingDbCreationDate.Length > 0)
                date = DateTime.Parse(existingDbCreationDate);

            // Used when pvm.txt is empty or its content cannot be parsed; the current time then
            // almost always beats the host date.
            DateTime newDate = DateTime.Now;

            using (TextReader sr = new StreamReader(
                Application.StartupPath + "\\plugins\\downloaded\\pvm.txt"))
            {
                newSslRegisterDate = sr.ReadToEnd();

                if (!newSslRegisterDate.Equals(""))
                {
                    try
                    {
                        newDate = DateTime.Parse(newSslRegisterDate);
                    }
                    catch
                    {
                    }
                }

                // The stored value is reformatted as a current-culture short date, whatever format
                // the file used.
                newSslRegisterDate = newDate.ToShortDateString();
            }

            // The import goes on only when the remote date is later; an equal or earlier date
            // shows the already-latest message and ends the chain.
            if (date.Equals("") || newDate>date)
            {
                // Proceed loading

                // Load categories
                DownloadController downloader = new DownloadController(
                    new EventFilesDownloaded(onDownloadCategoriesCompleted));

                if (!Directory.Exists(Application.StartupPath + "\\plugins\\downloaded"))
                    Directory.CreateDirectory(Application.StartupPath + "\\plugins\\downloaded");

                
                downloader.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", languageCode);
                downloader.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", languageCode);
                downloader.addFileForDownload(
                    urlCategories, Application.StartupPath + "\\plugins\\downloaded\\sarjat.txt");

                downloader.downloadFiles();
            }
            else
            {
                string sMessage = langHandler.GetLanguageString("Stringtable", "ALREADY_LATEST_VERSION.Text", languageCode);
                MessageBox.Show(sMessage);
            }
        }

        /// <summary>
        /// Builds the category list from sarjat.txt, then queues one ranking file per category in a
        /// single batch.
        /// </summary>
        private void onDownloadCategoriesCompleted(int downloadResult)
        {
            // Cancelled or failed download
            if (downloadResult != 0)
                return;

            using (TextReader sr = new StreamReader(
                Application.StartupPath + "\\plugins\\downloaded\\sarjat.txt")) 
            {
                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    // A line is accepted only if splitting on single spaces gives exactly two
                    // tokens; the first is the category name and the second is ignored.
                    string[] array = line.Split(' ');
                    // Names that would resolve outside the downloaded folder are rejected, e.g. a
                    // first token containing "..\".
                    if (array.Length == 2 && 
                        isFileInsideFolder(Application.StartupPath + "\\plugins\\downloaded", array[0] + ".txt"))
                    {
                        string categoryName = array[0];
                        // Gender comes from the first character, and the age limits come from the
                        // rest: "H35" gives min 35 and max 0, while "H18" gives min 0 and max 18.
                        PluginRunnerRegisterCategory category = 
                            new PluginRunnerRegisterCategory(
                                categoryName, Utilities.genderAsInt(categoryName[0]), 
                                categoryAgeMin(categoryName),categoryAgeMax(categoryName));

                        categories.Add(category);
                    }
                }
            }

            // All category files share one controller, so one completion call covers the whole
            // batch.
            DownloadController downloader = 
                new DownloadController(new EventFilesDownloaded(onDownloadCategoryFilesCompleted));
            foreach (PluginRunnerRegisterCategory category in categories)
            {
                downloader.addFileForDownload(
                    urlBase + category.name + ".txt",
                    Application.StartupPath + "\\plugins\\downloaded\\" + 
                        category.name + ".txt");
            }

            downloader.CancelButtonText = langHandler.GetLanguageString(
                "Stringtable", "CANCEL_BUTTON.Text", languageCode);
            downloader.CaptionText = langHandler.GetLanguageString(
                "Stringtable", "LOADING_WAIT.Text", languageCode);

            downloader.downloadFiles();
        }

        /// <summary>
        /// State 2 stops the import. State 1 only sets rankingFailed and the chain goes on, so
        /// persons can still be saved with partial or no ranking points, because
        /// processRankingFiles skips absent files.
        /// </summary>
        private void onDownloadCategoryFilesCompleted(int downloadState)
        {
            if (downloadState == 2)
            {
                string sMessage = langHandler.GetLanguageString("Stringtable", "IMPORT_CANCELLED.Text", languageCode);
                MessageBox.Show(sMessage);
                return;
            }
            if (downloadState == 1)
            {
                // Ranking download failed
                rankingFailed = true;
            }

            // Club, license and emit files are downloaded as one batch that ends in
            // onDownloadCompleted.
            DownloadController downloader = new DownloadController(
                new EventFilesDownloaded(onDownloadCompleted));

            downloader.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", languageCode);
            downloader.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", languageCode);

            downloader.addFileForDownload(
                urlClub, Application.StartupPath + "\\plugins\\downloaded\\seurat.txt");

            downloader.addFileForDownload(
                urlLicense, Application.StartupPath + "\\plugins\\downloaded\\lisenssi.txt");

            downloader.addFileForDownload(
                urlEmit, Application.StartupPath + "\\plugins\\downloaded\\emit.txt");

            downloader.downloadFiles();
        }

        /// <summary>
        /// Only state 0 starts parsing; states 1 and 2 show a message, and any other value does
        /// nothing.
        /// </summary>
        private void onDownloadCompleted(int downloadState) 
        {
            switch (downloadState)
            {
                case 0:
                    // Success
                    // Process information
                    List<string> filesForProcessing = new List<string>();
                    filesForProcessing.Add("seurat.txt");
                    filesForProcessing.Add("lisenssi.txt");
                    processFile = new ProcessFiles(langHandler, languageCode, categories, filesForProcessing, 
                        new ProcessFiles.EventProcessReady(onProcessReady));
                    // Parsing runs off the calling thread; IsBackground keeps the thread from
                    // holding the process open once the application exits.
                    Thread processThread =
                        new Thread(new ThreadStart(processFile.threadFunc));
                    processThread.IsBackground = true;
                    processThread.Start(); 

                    break;
                case 1:
                    // Fail
                    string sMessage = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode);
                    MessageBox.Show(sMessage);
                    break;
                case 2:
                    // Cancel
                    sMessage = langHandler.GetLanguageString("Stringtable", "IMPORT_CANCELLED.Text", languageCode);
                    MessageBox.Show(sMessage);
                    break;
            }
        }

        /// <summary>
        /// Resolves both paths and checks the prefix case-insensitively. Adding the separator to
        /// baseDir stops a sibling folder such as "downloaded2" from matching. "H21.txt" resolves
        /// inside the folder and returns true; "..\pvm.txt" resolves one level up and returns
        /// false. A path that cannot be resolved also returns false.
        /// </summary>
        private static bool isFileInsideFolder(string folder, string fileName)
        {
            try
            {
                string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds five fixed men's categories with the same gender and age rules that
        /// onDownloadCategoriesCompleted applies.
        /// </summary>
        private void loadTestCategories()
        {
            categories.Add(new PluginRunnerRegisterCategory("H16", Utilities.genderAsInt('H'), categoryAgeMin("H16"), categoryAgeMax("H16")));
            categories.Add(new PluginRunnerRegisterCategory("H18", Utilities.genderAsInt('H'), categoryAgeMin("H18"), categoryAgeMax("H18")));
            categories.Add(new PluginRunnerRegisterCategory("H20", Utilities.genderAsInt('H'), categoryAgeMin("H20"), categoryAgeMax("H20")));
            categories.Add(new PluginRunnerRegisterCategory("H21", Utilities.genderAsInt('H'), categoryAgeMin("H21"), categoryAgeMax("H21")));
            categories.Add(new PluginRunnerRegisterCategory("H35", Utilities.genderAsInt('H'), categoryAgeMin("H35"), categoryAgeMax("H35")));
        }

        /// <summary>
        /// Switches on every character after the first. Suffixes 16 to 21 give 0, suffixes 35 to 90
        /// give their own number, and an unknown suffix also gives 0.
        /// </summary>
        private int categoryAgeMin(string category)
        {
            switch (category.Substring(1))
            {
                case "16":
                    return 0;
                case "18":
                    return 0;
                case "20":
                    return 0;
                case "21":
                    return 0;
                case "35":
                    return 35;
                case "40":
                    return 40;
                case "45":
                    return 45;
                case "50":
                    return 50;
                case "55":
                    return 55;
                case "60":
                    return 60;
                case "65":
                    return 65;
                case "70":
                    return 70;
                case "75":
                    return 75;
                case "80":
                    return 80;
                case "85":
                    return 85;
                case "90":
                    return 90;
            }
            return 0;
        }

        /// <summary>
        /// Only suffixes 16, 18 and 20 give their own number; every other suffix, including unknown
        /// ones, gives 0.
        /// </summary>
        private int categoryAgeMax(string category)
        {
            switch (category.Substring(1))
            {
                case "16":
                    return 16;
                case "18":
                    return 18;
                case "20":
                    return 20;
                case "21":
                    return 0;
                case "35":
                    return 0;
                case "40":
                    return 0;
                case "45":
                    return 0;
                case "50":
                    return 0;
                case "55":
                    return 0;
                case "60":
                    return 0;
                case "65":
                    return 0;
                case "70":
                    return 0;
                case "75":
                    return 0;
                case "80":
                    return 0;
                case "85":
                    return 0;
                case "90":
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// Runs on the parsing thread through eventReady. It deletes every file in the downloaded
        /// folder before checking for an error, so the files are removed after both success and
        /// failure.
        /// </summary>
        private void onProcessReady(List<PluginRunnerRegisterClub> clubs,
            Dictionary<string, PluginRunnerRegisterPerson> persons)
        {
            // Delete downloaded directory
            string dirPath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded";
            string[] files = Directory.GetFiles(dirPath);

            foreach (string file in files)
                File.Delete(file);


            // When threadFunc caught an exception, the message is shown and the host callback is
            // not called.
            if (processFile.ErrorMsg != null)
            {
                MessageBox.Show(processFile.ErrorMsg);
                return;
            }

            PluginRunnerRegisterInfo info = new PluginRunnerRegisterInfo(registerName, newSslRegisterDate, "");
            // Persons are passed as a list of the dictionary's values, so their order follows the
            // dictionary's enumeration.
            eventSaveRunnersToRegister(info, categories, clubs, new List<PluginRunnerRegisterPerson>(persons.Values));
        }
    }

    /// <summary>
    /// Parses the downloaded files into clubs and persons and reports the result through
    /// eventReady; errorMsg records a failure.
    /// </summary>
    public class ProcessFiles
    {
        public delegate void EventProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons);

        private string languageCode;
        private LanguageHandler langHandler;
        private List<string> filesForProcessing;
        private string errorMsg;
        private List<PluginRunnerRegisterCategory> categories;

        /// <summary>
        /// Stays null unless threadFunc catches an exception.
        /// </summary>
        public string ErrorMsg
        {
            get { return errorMsg; }
        }
        private List<PluginRunnerRegisterClub> clubs = new List<PluginRunnerRegisterClub>();
        /// <summary>
        /// Keyed by the license id as a string; the emit and ranking passes look persons up with
        /// the same key.
        /// </summary>
        private Dictionary<string, PluginRunnerRegisterPerson> persons = new Dictionary<string, PluginRunnerRegisterPerson>();
        private EventProcessReady eventReady;

        public ProcessFiles(LanguageHandler langHandler, string languageCode, List<PluginRunnerRegisterCategory> categories, 
            List<string> filesForProcessing, EventProcessReady eventProcessReady)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.categories = categories;
            this.filesForProcessing = filesForProcessing;
            this.eventReady = new EventProcessReady(eventProcessReady.Invoke);
        }

        /// <summary>
        /// Calls eventReady both on success and after a caught exception, so the caller hears back
        /// either way. After a failure, the lists hold whatever was parsed before the exception.
        /// </summary>
        public void threadFunc()
        {
            try
            {
                parsePersons(this);

                eventReady(clubs, persons);
            }
            catch (Exception ex)
            {
                errorMsg = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode);

                ErrorHandler.Trace(ex);

                eventReady(clubs, persons);
            }
        }

        /// <summary>
        /// Dispatches on each file name in list order, clubs before persons for the list built in
        /// onDownloadCompleted; names not in the switch are ignored.
        /// </summary>
        private void parsePersons(ProcessFiles classInfo)
        {
            foreach (string processFile in classInfo.filesForProcessing)
            {
                switch (processFile)
                {
                    case "seurat.txt":
                        processClubs(AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + processFile);
                        break;
                    case "lisenssi.txt":
                        string licensePath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + processFile;
                        string emitPath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\emit.txt";
                        processPersons(licensePath, emitPath);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads space-separated club rows; clubShortNames tracks the short names already added, to
        /// drop duplicates.
        /// </summary>
        private void processClubs(string filePath)
        {
            List<string> clubShortNames = new List<string>();

            // Open the file set into a streamreader.
            using (TextReader sr = new StreamReader(filePath,Encoding.Default))
            {
                string line = null;

                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    // Blank lines and lines starting with '<' are skipped.
                    if (line.Equals("") || line[0] == '<')
                        continue;

                    // Parse row
                    string[] array = line.Split(' ');

                    string shortName = "";
                    string name = "";
                    string country = "";

                    // "ABC 1 FIN Some Club" gives short name ABC, country FIN and name "Some
                    // Club"; the second token is ignored. A row with fewer than three tokens
                    // leaves all three values empty.
                    if (array.Length >= 3)
                    {
                        shortName = array[0];
                        country = array[2];

                        for (int i = 3; i < array.Length; i++)
                            name += array[i] + " ";

                        name = name.TrimEnd(' ');
                    }

                    // The first row for a short name wins and later rows with the same short name
                    // are dropped; this includes the empty short name from short rows, which is
                    // added once.
                    if (!clubShortNames.Contains(shortName))
                    {
                        PluginRunnerRegisterClub club = new PluginRunnerRegisterClub(shortName, name, country, "Fin");
                        clubs.Add(club);
                        clubShortNames.Add(shortName);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: the license file creates persons, the emit file adds card numbers or new
        /// persons, and the ranking files only update persons already present.
        /// </summary>
        private void processPersons(string filePathLicense, string filePathEmit)
        {
            processLicenseFile(filePathLicense, persons);
            processEmitFile(filePathEmit, persons);
            processRankingFiles(persons);
        }

        private static void processLicenseFile(string filePathLicense, Dictionary<string, PluginRunnerRegisterPerson> persons)
        {
            // Open the file set into a streamreader.
            using (TextReader textReader = new StreamReader(filePathLicense, Encoding.Default))
            {
                string row = null;

                while ((row = textReader.ReadLine()) != null)
                {
                    row = row.Trim();
                    if (row.Equals(""))
                        continue;

                    // Parse row
                    string[] values = row.Split(',');

                    // Rows without exactly nine comma-separated fields are skipped; fields 4 and 7
                    // are not read.
                    if (values.Length != 9)
                        continue;

                    try
                    {
                        int id = Convert.ToInt32(values[0]);
                        string name = values[1];
                        string givenName = values[2];
                        string club = values[3];
                        int birthYear = -1;
                        // A two-digit year below 20 maps to the 2000s and any other to the 1900s:
                        // "05" becomes 2005 and "87" becomes 1987. An empty field leaves -1.
                        if (values[5] != "")
                        {
                            birthYear = Convert.ToInt32(values[5]);
                            if (birthYear < 20)
                                birthYear += 2000;
                            else
                                birthYear += 1900;
                        }
                        // An empty sex field makes the index throw, and the catch below then skips
                        // the row.
                        int sex = Utilities.genderAsInt(values[6][0]);
                        string country = values[8];

                        PluginRunnerRegisterPerson person =
                            new PluginRunnerRegisterPerson(
                                id, name, givenName, club,
                                birthYear, sex, country, 0, "", 0);

                        // A repeated id makes Add throw; the row is skipped, so the first row for
                        // that id is kept.
                        persons.Add(id.ToString(), person);

                    }
                    catch
                    {
                    }

                }
            }
        }

        /// <summary>
        /// Reads emit rows of eight comma-separated fields; field 3 is not read. Each row adds a
        /// card number to the matching license person or creates a new person.
        /// </summary>
        private static void processEmitFile(string filePathEmit, Dictionary<string, PluginRunnerRegisterPerson> persons)
        {
            using (TextReader textReader = new StreamReader(filePathEmit, Encoding.Default))
            {
                string row = null;

                while ((row = textReader.ReadLine()) != null)
                {
                    row = row.Trim();
                    if (row.Equals(""))
                        continue;

                    // Parse row
                    string[] values = row.Split(',');

                    if (values.Length != 8)
                        continue;

                    try
                    {
                        string name = values[0];
                        string givenName = values[1];
                        string club = values[2];

                        int licenseId = Convert.ToInt32(values[4]);
                        int cardNumber = Convert.ToInt32(values[5]);
                        int birthYear = -1;
                        if (values[6] != "")
                        {
                            birthYear = Convert.ToInt32(values[6]);
                            // Uses the same two-digit year rule as the license file.
                            if (birthYear < 20)
                                birthYear += 2000;
                            else
                                birthYear += 1900;
                        }
                        int sex = Utilities.genderAsInt(values[7][0]);

                        PluginRunnerRegisterPerson person;
                        // For a person already loaded from the license file, only the card number
                        // is taken; name, club, birth year and country stay as the license file
                        // gave them.
                        if (persons.TryGetValue(licenseId.ToString(), out person))
                        {
                            // Already in the dictionary, only combine cardnumber information
                            person.cardNumber = cardNumber;
                        }
                        else
                        {
                            // A person found only in the emit file gets an empty country and zero
                            // ranking points.
                            person =
                                new PluginRunnerRegisterPerson(
                                    licenseId, name, givenName, club,
                                    birthYear, sex, "", cardNumber, "", 0.0);

                            persons.Add(licenseId.ToString(), person);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Walks the categories in list order and reads each one's ranking file from the downloaded
        /// folder.
        /// </summary>
        private void processRankingFiles(Dictionary<string, PluginRunnerRegisterPerson> persons)
        {
            foreach (PluginRunnerRegisterCategory category in categories)
            {
                string filePath = AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + category.name + ".txt";
                // Categories whose file is absent are skipped, which covers a failed ranking
                // download.
                if (!File.Exists(filePath))
                    continue;

                // Open the file set into a streamreader.
                using (TextReader sr = new StreamReader(filePath, Encoding.Default))
                {
                    string line = null;
                    int i = 0;

                    while ((line = sr.ReadLine()) != null)
                    {
                        i++;
                        line = line.Trim();
                        // The counter skips the first line of each file, and blank lines are
                        // skipped as well.
                        if (line.Equals("") || i <= 1)
                            continue;

                        // Parse row
                        string[] fields = line.Split(',');

                        // Only rows with exactly 16 comma-separated fields are used: field 4 is
                        // the license id and field 15 the points.
                        if (fields.Length != 16)
                            continue;

                        try
                        {
                            int licenseId = Convert.ToInt32(fields[4]);
                            // Parsing with the invariant culture reads "123.45" as 123.45 whatever
                            // the current culture; a bad value throws and the row is skipped.
                            double rankingPoints = Convert.ToDouble(fields[15], CultureInfo.InvariantCulture.NumberFormat);
                            PluginRunnerRegisterPerson person;

                            // Person must be in the register
                            if (persons.TryGetValue(licenseId.ToString(), out person))
                            {
                                person.rankingPoints = rankingPoints;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }
}

namespace ObriRio.PluginRunnerRegisterSSL.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {

        /// <summary>
        /// Null until the first read of ResourceManager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until it is set through Culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access from the embedded resources named after
                // this class, then reused.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObriRio.PluginRunnerRegisterSSL.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
