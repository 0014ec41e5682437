/*
 * Imports a national orienteering register as a chain of downloads, each finishing in a callback
 * that starts the next. The chain runs date stamp, category list, one ranking file per category,
 * then the club, licence and chip-card lists. The first callback stops the chain when the stored
 * register date is not older than the downloaded one. The category list, held in a field, is
 * shared with ProcessFiles, which parses the files on a background thread and hands back clubs and
 * persons keyed by licence number. onProcessReady then deletes every downloaded file and either
 * shows the error or passes everything to the host's save callback.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.PluginInterfaces;
using System.Threading;
using System.Text;
using System.Reflection;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using System.Globalization;

namespace ObriRio.PluginRunnerRegisterSSL
{
    /// <summary>
    /// Implements the host's runner-register plugin contract; the host calls start once per import
    /// and gets results only through the save callback passed to it.
    /// </summary>
    [Serializable]
    public class SslRunnerRegister:IPluginRunnerRegister
    {
        /// <summary>
        /// Created lazily by CreateLanguageHandler, so every entry point calls that first before
        /// looking up strings.
        /// </summary>
        private LanguageHandler langHandler = null;

        private String languageCode;

        private String registerName;

        private EventSaveRunnersToRegister eventSaveRunnersToRegister;

        private ProcessFiles processFile;

        /// <summary>
        /// The host's stored register date as given to start; an empty string means there is no
        /// earlier import.
        /// </summary>
        private String existingDbCreationDate;
        /// <summary>
        /// Ends up as the downloaded register date in short date form, or today's date if it could
        /// not be read, and is reported to the host as the register version.
        /// </summary>
        private String newSslRegisterDate;
        
        /// <summary>
        /// Filled from the category list; the same list drives which ranking files are fetched and
        /// parsed, and is passed to the host on save.
        /// </summary>
        private List<PluginRunnerRegisterCategory> categories = new List<PluginRunnerRegisterCategory>();

        /// <summary>
        /// Sources for the date stamp, category list, clubs, licences and chip cards; urlBase is
        /// joined with a category name plus ".txt" to form each ranking file's address.
        /// </summary>
        private String urlDate = "http://kisaweb.ssl.fi/base/ranki/pvm.txt";
        private String urlCategories = "http://kisaweb.ssl.fi/base/ranki/sarjat.txt";
        private String urlClub = "http://kisaweb.ssl.fi/base/report/seurat2.txt";
        private String urlLicense = "http://kisaweb.ssl.fi/lisenssi/lisenssi.txt";
        private String urlEmit = "http://kisaweb.ssl.fi/lisenssi/emit.txt";
        private String urlBase = "http://kisaweb.ssl.fi/base/ranki/";

        /// <summary>
        /// Reset at each start and set when the ranking-file batch reports Failed; the import still
        /// goes on without ranking points.
        /// </summary>
        private bool rankingFailed;

        /// <summary>
        /// Reads the language strings from an XML file in the plugins folder under the
        /// application's startup path; the null check keeps one handler for the object's lifetime.
        /// </summary>
        private void CreateLanguageHandler()
        {
            if (langHandler == null)
            {
                langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath +
                    Path.DirectorySeparatorChar + "plugins" + Path.DirectorySeparatorChar + "plugin_runnerregister_langstrings.xml");
            }
        }

        string IPluginRunnerRegister.getRegisterName(String langCode)
        {
            // Lookup errors are swallowed so a missing or broken language file still yields a
            // name.
            CreateLanguageHandler();
            String registerNameTmp = "";
            try
            {
                registerNameTmp = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_SSL.Text", langCode);
            }
            catch (Exception e)
            {
            }
            // A blank or whitespace-only lookup result falls back to the hard-coded name, so the
            // host never gets an empty register name.
            if (registerNameTmp.Trim().Length < 1)
            {
                registerNameTmp = "SSL henkilörekisteri (online ranki)";
            }
            return registerNameTmp;
        }

        PersonUniqueKey IPluginRunnerRegister.getPersonUniqueKey()
        {
            //Kerrotaan että rekisterin avaimena toimii lisenssinumero
            CreateLanguageHandler();
            // Matches ProcessFiles, which keys persons by licence number, so the host merges
            // runners on that key.
            return PersonUniqueKey.licenseNumber;
        }

        /// <summary>
        /// Only sets state and requests the date file; the rest of the import happens in download
        /// callbacks, so this returns before any data is parsed.
        /// </summary>
        void IPluginRunnerRegister.start(String languageCode, String existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegister)
        {
            this.rankingFailed = false;
            CreateLanguageHandler();
            this.languageCode = languageCode;
            registerName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_SSL.Text", this.languageCode);
            this.existingDbCreationDate = existingDbCreationDate;
            newSslRegisterDate = "";
            // With a null callback the field keeps its earlier value.
            if (eventSaveRunnersToRegister != null)
            {
                this.eventSaveRunnersToRegister = new EventSaveRunnersToRegister(eventSaveRunnersToRegister);
            }
            try
            {
                DownloadController dc = new DownloadController(onDownloadCompletedDate);
                // The downloaded folder must exist before the controller writes files into it.
                if (!Directory.Exists(Application.StartupPath + "\\plugins\\downloaded"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\plugins\\downloaded");
                }
                dc.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", this.languageCode);
                dc.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", this.languageCode);
                dc.addFileForDownload(urlDate, Application.StartupPath + "\\plugins\\downloaded\\pvm.txt");
                dc.downloadFiles();
            }
            catch (Exception e)
            {
                // Only errors raised while setting up the first download land here; later failures
                // are reported by the callbacks.
                MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode));
                ObriRio.UtilityClasses.ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Decides whether a new import is needed by comparing the downloaded date stamp with the
        /// date the host already has.
        /// </summary>
        private void onDownloadCompletedDate(int downloadState)
        {
            if (downloadState == (int)DownloadController.DOWNLOADSTATES.Completed)
            {
                DateTime registerVersionLast = DateTime.MinValue;
                // With no stored date the baseline stays DateTime.MinValue, so any downloaded date
                // counts as newer.
                if (existingDbCreationDate.Length > 0)
                {
                    registerVersionLast = Utilities.DateTimeParse(existingDbCreationDate);
                }
                // Defaults to now, so an empty or unparsable date file still looks newer than any
                // earlier date and the import proceeds.
                DateTime registerVersionNew = DateTime.Now;
                using (TextReader rdr = new StreamReader(Application.StartupPath + "\\plugins\\downloaded\\pvm.txt"))
                {
                    newSslRegisterDate = rdr.ReadToEnd();
                    if (!newSslRegisterDate.Equals(""))
                    {
                        try
                        {
                            // Parse errors are swallowed and the current time is kept.
                            registerVersionNew = Utilities.DateTimeParse(newSslRegisterDate);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Only the short date form is kept, e.g. a stamp parsed as a given day at
                    // 14:30 is stored as just that day in the current culture's format.
                    newSslRegisterDate = registerVersionNew.ToShortDateString();
                }
                // A strictly newer date triggers the category download; an equal or older one only
                // shows the already-latest message and ends the chain.
                if (registerVersionLast.Equals("") || registerVersionNew > registerVersionLast)
                {
                    DownloadController dc = new DownloadController(onDownloadCategoriesCompleted);
                    if (!Directory.Exists(Application.StartupPath + "\\plugins\\downloaded"))
                    {
                        Directory.CreateDirectory(Application.StartupPath + "\\plugins\\downloaded");
                    }
                    dc.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", languageCode);
                    dc.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", languageCode);
                    dc.addFileForDownload(urlCategories, Application.StartupPath + "\\plugins\\downloaded\\sarjat.txt");
                    dc.downloadFiles();
                }
                else
                {
                    MessageBox.Show(langHandler.GetLanguageString("Stringtable", "ALREADY_LATEST_VERSION.Text", languageCode));
                }
            }
        }

        /// <summary>
        /// Builds the category list and queues one ranking file per category in a single download
        /// batch.
        /// </summary>
        private void onDownloadCategoriesCompleted(int downloadResult)
        {
            if (downloadResult == (int)DownloadController.DOWNLOADSTATES.Completed)
            {
                using (TextReader rdr = new StreamReader(Application.StartupPath + "\\plugins\\downloaded\\sarjat.txt"))
                {
                    String record = null;
                    while ((record = rdr.ReadLine()) != null)
                    {
                        // Each line must split on single spaces into exactly two parts; the first
                        // is the category name and the second is ignored, so any other shape of
                        // line is skipped.
                        String[] categoryDateParts = record.Split(' ');
                        if (categoryDateParts.Length == 2)
                        {
                            String categoryName = categoryDateParts[0];
                            // The first character of the name gives the gender and the rest the
                            // age bounds; a one-letter name gives an empty suffix and falls to the
                            // switch defaults.
                            PluginRunnerRegisterCategory newCategory = new PluginRunnerRegisterCategory(categoryName, Utilities.genderAsInt(categoryName[0]),
                                categoryAgeMin(categoryName), categoryAgeMax(categoryName));
                            categories.Add(newCategory);
                        }
                    }
                }

                DownloadController dc = new DownloadController(onDownloadCategoryFilesCompleted);
                foreach (PluginRunnerRegisterCategory category in categories)
                {
                    // Names with characters not allowed in file names are not downloaded;
                    // processRankingFiles applies the same check, so such categories never get
                    // ranking points.
                    if (category.name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                    {
                        dc.addFileForDownload(urlBase + category.name + ".txt", Application.StartupPath + "\\plugins\\downloaded\\" + category.name + ".txt");
                    }
                }
                dc.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", languageCode);
                dc.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", languageCode);
                dc.downloadFiles();
            }
        }

        /// <summary>
        /// Maps the text after the first character to a minimum age; for example "H45" gives 45,
        /// while "D16" through "D21" and unknown suffixes give 0.
        /// </summary>
        private int categoryAgeMin(String category)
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
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps the same suffix to a maximum age: the 16, 18 and 20 suffixes return their own
        /// number, for example "D18" gives 18, and every other suffix returns 0.
        /// </summary>
        private int categoryAgeMax(String category)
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
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only a cancel stops the chain here; a failed ranking batch sets the flag and the club,
        /// licence and chip-card downloads still run.
        /// </summary>
        private void onDownloadCategoryFilesCompleted(int downloadState)
        {
            if (downloadState == (int)DownloadController.DOWNLOADSTATES.Cancelled)
            {
                MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_CANCELLED.Text", languageCode));
            }
            else
            {
                if (downloadState == (int)DownloadController.DOWNLOADSTATES.Failed)
                {
                    rankingFailed = true;
                }
                DownloadController dc = new DownloadController(onDownloadCompleted);
                dc.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", languageCode);
                dc.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", languageCode);
                dc.addFileForDownload(urlClub, Application.StartupPath + "\\plugins\\downloaded\\seurat.txt");
                dc.addFileForDownload(urlLicense, Application.StartupPath + "\\plugins\\downloaded\\lisenssi.txt");
                dc.addFileForDownload(urlEmit, Application.StartupPath + "\\plugins\\downloaded\\emit.txt");
                dc.downloadFiles();
            }
        }

        /// <summary>
        /// Starts parsing only when the last batch completed; states other than Completed, Failed
        /// or Cancelled are ignored.
        /// </summary>
        private void onDownloadCompleted(int downloadState)
        {
            switch (downloadState)
            {
                case (int)DownloadController.DOWNLOADSTATES.Completed:
                    // The chip-card file is not listed because ProcessFiles reads it as part of
                    // the licence step.
                    List<String> files = new List<String>();
                    files.Add("seurat.txt");
                    files.Add("lisenssi.txt");
                    processFile = new ObriRio.PluginRunnerRegisterSSL.ProcessFiles(langHandler, languageCode, categories, files, onProcessReady);
                    // A background thread does not keep the process alive; onProcessReady is
                    // called on this thread, not on the UI thread.
                    Thread parsingThread = new Thread(processFile.threadFunc);
                    parsingThread.IsBackground = true;
                    parsingThread.Start();
                    break;
                case (int)DownloadController.DOWNLOADSTATES.Failed:
                    MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode));
                    break;
                case (int)DownloadController.DOWNLOADSTATES.Cancelled:
                    MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_CANCELLED.Text", languageCode));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on the parsing thread once parsing ends, whether it succeeded or not.
        /// </summary>
        private void onProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<String, PluginRunnerRegisterPerson> persons)
        {
            //Poistetaan tallennetut tiedostot
            foreach (String fileName in Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded"))
            {
                File.Delete(fileName);
            }
            // A non-null message means threadFunc caught an exception; the partial clubs and
            // persons are then dropped rather than saved.
            if (processFile.ErrorMsg != null)
            {
                MessageBox.Show(processFile.ErrorMsg);
            }
            else
            {
                // The third argument is left empty here.
                PluginRunnerRegisterInfo info = new PluginRunnerRegisterInfo(registerName, newSslRegisterDate, "");
                eventSaveRunnersToRegister(info, categories, clubs, new List<PluginRunnerRegisterPerson>(persons.Values));
            }
        }
    }

    /// <summary>
    /// Parses the downloaded club, licence, chip-card and ranking files into club and person
    /// collections, then reports them through a single callback.
    /// </summary>
    public class ProcessFiles
    {
        private String languageCode;

        private LanguageHandler langHandler;

        private List<String> filesForProcessing;

        /// <summary>
        /// Set only when parsing throws; the owner reads it after the callback to tell success from
        /// failure.
        /// </summary>
        private String errorMsg;

        public String ErrorMsg
        {
            get { return errorMsg; }
        }

        private List<PluginRunnerRegisterClub> clubs = new List<PluginRunnerRegisterClub>();

        /// <summary>
        /// Keyed by the licence number's integer form as a string, so "007" and "7" map to the same
        /// person.
        /// </summary>
        private Dictionary<String, PluginRunnerRegisterPerson> persons = new Dictionary<String, PluginRunnerRegisterPerson>();

        /// <summary>
        /// The owner's category list itself, used to find the ranking files.
        /// </summary>
        private List<PluginRunnerRegisterCategory> categories;

        public delegate void EventProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<String, PluginRunnerRegisterPerson> persons);

        private EventProcessReady eventReady;

        public ProcessFiles(LanguageHandler langHandler, String languageCode, List<PluginRunnerRegisterCategory> categories,
            List<String> filesForProcessing, EventProcessReady eventProcessReady)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.categories = categories;
            this.filesForProcessing = filesForProcessing;
            this.eventReady = new EventProcessReady(eventProcessReady);
        }

        /// <summary>
        /// Thread entry point; the callback runs in both branches so the owner always gets a reply,
        /// with ErrorMsg set first when parsing fails.
        /// </summary>
        public void threadFunc()
        {
            try
            {
                parsePersons(this);
                eventReady(clubs, persons);
            }
            catch (Exception e)
            {
                errorMsg = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode);
                ObriRio.UtilityClasses.ErrorHandler.Trace(e);
                eventReady(clubs, persons);
            }
        }

        /// <summary>
        /// Handles only the two known file names, in list order; any other name is skipped.
        /// </summary>
        private void parsePersons(ProcessFiles classInfo)
        {
            foreach (String fileName in classInfo.filesForProcessing)
            {
                switch (fileName)
                {
                    case "seurat.txt":
                        processClubs(System.AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + fileName);
                        break;
                    case "lisenssi.txt":
                        String filePathLicense = System.AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + fileName;
                        String filePathEmit = System.AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\emit.txt";
                        processPersons(filePathLicense, filePathEmit);
                        break;
                }
            }
        }

        /// <summary>
        /// Lines that are blank or start with '&lt;' are skipped; each other line gives one club
        /// with country "Fin".
        /// </summary>
        private void processClubs(String filePath)
        {
            List<String> clubCodes = new List<String>();
            using (TextReader rdr = new StreamReader(filePath, Encoding.Default))
            {
                String record = null;
                while ((record = rdr.ReadLine()) != null)
                {
                    record = record.Trim();
                    if (!record.Equals("") && record[0] != '<')
                    {
                        // Splits on single spaces: part 0 is the code, part 2 the short name and
                        // parts 3 onward are rejoined as the name, e.g. "A B C D E" gives code A,
                        // short name C, name "D E"; part 1 is not used.
                        String[] recordParts = record.Split(' ');
                        String code = "";
                        String shortName = "";
                        String name = "";
                        // A line with fewer than three parts still yields a club with an empty
                        // code and names.
                        if (recordParts.Length >= 3)
                        {
                            //koodi lyhenne numero    nimi
                            code = recordParts[0];
                            shortName = recordParts[2];
                            for (int i = 3; i < recordParts.Length; i++)
                            {
                                name += recordParts[i] + " ";
                            }
                            name = name.TrimEnd(' ');
                        }
                        // The first line for a code wins; later lines with the same code are
                        // dropped.
                        if (!clubCodes.Contains(code))
                        {
                            PluginRunnerRegisterClub tmp = new PluginRunnerRegisterClub(code, name, shortName, "Fin");
                            clubs.Add(tmp);
                            clubCodes.Add(code);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: the licence file creates persons, the chip-card file adds card numbers or
        /// new persons, and ranking files only update persons already present.
        /// </summary>
        private void processPersons(String filePathLicense, String filePathEmit)
        {
            processLicenseFile(filePathLicense, persons);
            processEmitFile(filePathEmit, persons);
            processRankingFiles(persons);
        }

        private static void processLicenseFile(String filePathLicense, Dictionary<String, PluginRunnerRegisterPerson> persons)
        {
            using (TextReader rdr = new StreamReader(filePathLicense, Encoding.Default))
            {
                String record = null;
                while ((record = rdr.ReadLine()) != null)
                {
                    record = record.Trim();
                    if (!record.Equals(""))
                    {
                        // Only lines with exactly nine comma-separated fields are used; fields 4
                        // and 7 are not read.
                        String[] recordParts = record.Split(',');
                        //lisenssinumero,sukunimi,etunimet,seurakoodi,seura,syntymä,sukupuoli,maa,sarja
                        if (recordParts.Length == 9)
                        {
                            // Any bad field, such as a non-numeric licence or an empty gender
                            // field, throws and drops just that line.
                            try
                            {
                                int licenseNo = Convert.ToInt32(recordParts[0]);
                                String lastName = recordParts[1];
                                String firstName = recordParts[2];
                                String clubCode = recordParts[3];
                                int yearOfBirth = -1;
                                if (recordParts[5] != "")
                                {
                                    yearOfBirth = Convert.ToInt32(recordParts[5]);
                                    // Two-digit years are widened with a cutoff at 20: "05"
                                    // becomes 2005, "19" becomes 2019 and "20" becomes 1920; an
                                    // empty field stays -1.
                                    if (yearOfBirth < 20)
                                    {
                                        yearOfBirth += 2000;
                                    }
                                    else
                                    {
                                        yearOfBirth += 1900;
                                    }
                                }
                                int gender = Utilities.genderAsInt(recordParts[6][0]);
                                String category = recordParts[8];
                                PluginRunnerRegisterPerson tmp = new PluginRunnerRegisterPerson(licenseNo, lastName, firstName, clubCode,
                                    yearOfBirth, gender, category, 0, "", 0);
                                // Add throws on a duplicate licence, so the first line for a
                                // licence wins and later ones are dropped by the catch.
                                persons.Add(licenseNo.ToString(), tmp);
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects exactly eight comma-separated fields with the licence number in field 4 and the
        /// card number in field 5; field 3 is not read.
        /// </summary>
        private static void processEmitFile(String filePathEmit, Dictionary<String, PluginRunnerRegisterPerson> persons)
        {
            using (TextReader rdr = new StreamReader(filePathEmit, Encoding.Default))
            {
                String record = null;
                while ((record = rdr.ReadLine()) != null)
                {
                    record = record.Trim();
                    if (!record.Equals(""))
                    {
                        String[] recordParts = record.Split(',');
                        //sukunimi,etunimet,seurakoodi,?,lisenssinumero,korttinumero,syntymä,sukupuoli
                        if (recordParts.Length == 8)
                        {
                            try
                            {
                                String lastName = recordParts[0];
                                String firstName = recordParts[1];
                                String clubCode = recordParts[2];
                                // A non-numeric licence or card number throws and skips the line.
                                int licenseNo = Convert.ToInt32(recordParts[4]);
                                int cardNo = Convert.ToInt32(recordParts[5]);
                                int yearOfBirth = -1;
                                if (recordParts[6] != "")
                                {
                                    yearOfBirth = Convert.ToInt32(recordParts[6]);
                                    if (yearOfBirth < 20)
                                    {
                                        yearOfBirth += 2000;
                                    }
                                    else
                                    {
                                        yearOfBirth += 1900;
                                    }
                                }
                                int gender = Utilities.genderAsInt(recordParts[7][0]);
                                PluginRunnerRegisterPerson person;
                                // For a known licence only the card number changes and the line's
                                // other fields are ignored; a later line for the same licence
                                // overwrites the card number.
                                if (persons.TryGetValue(licenseNo.ToString(), out person))
                                {
                                    person.cardNumber = cardNo;
                                }
                                else
                                {
                                    // Persons found only here get an empty category and zero
                                    // ranking points.
                                    person = new PluginRunnerRegisterPerson(licenseNo, lastName, firstName, clubCode, yearOfBirth,
                                        gender, "", cardNo, "", 0);
                                    persons.Add(licenseNo.ToString(), person);
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads each category's downloaded ranking file and sets points for persons already known;
        /// licences not in the dictionary are ignored.
        /// </summary>
        private void processRankingFiles(Dictionary<String, PluginRunnerRegisterPerson> persons)
        {
            foreach (PluginRunnerRegisterCategory category in categories)
            {
                String fileName = System.AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded\\" + category.name + ".txt";
                // A file that did not download is simply skipped, so a failed ranking batch leaves
                // those persons at zero points.
                if (category.name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(fileName))
                {
                    using (TextReader rdr = new StreamReader(fileName, Encoding.Default))
                    {
                        String record = null;
                        int recordCount = 0;
                        while ((record = rdr.ReadLine()) != null)
                        {
                            // The count starts at 1 on the first line, which holds headers and is
                            // skipped even when it is not blank.
                            recordCount++;
                            record = record.Trim();
                            //ensimmäinen rivi sisältää otsakkeet
                            if (!record.Equals("") && recordCount > 1)
                            {
                                String[] recordParts = record.Split(',');
                                //2016                1   0.354686298
                                //Vuosi,Kuukausi,Sijoitus,Suorituksia,Asiakasnumero,Nimi,Seura,Luokka,Alkupvm,Loppupvm,Fina_piste,Urheiluliitto_piste,Joukkuepiste,- koulupiste,Yhteispiste,Pikakoodi
                                //0     1        2        3           4             5    6     7       8      9      10         11                12          13        14         15

                                if (recordParts.Length == 16)
                                {
                                    try
                                    {
                                        int licenseNo = Convert.ToInt32(recordParts[4]);
                                        // Invariant culture makes "." the decimal separator
                                        // whatever the machine's locale, so "0.354686298" parses
                                        // as about 0.355.
                                        double rankingPoints = Convert.ToDouble(recordParts[15], CultureInfo.InvariantCulture.NumberFormat);
                                        PluginRunnerRegisterPerson person;
                                        // A licence listed in several category files keeps the
                                        // value from the last category in list order.
                                        if (persons.TryGetValue(licenseNo.ToString(), out person))
                                        {
                                            person.rankingPoints = rankingPoints;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
