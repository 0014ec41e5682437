/*
 * Imports the Belgian runner register for the plugin host by downloading two Access databases into
 * plugins\downloaded, reading them on a background thread and merging them into one set of runners
 * and clubs. FrsoRegister drives the flow: start queues the downloads and remembers both local
 * paths, onDownloadCompleted launches a FileProcessor thread, and onProcessReady deletes the
 * downloaded files and then either shows an error or calls the stored save callback. FileProcessor
 * owns the parsed clubs list and persons dictionary, and it reports back through the
 * EventProcessReady delegate whether reading succeeded or failed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.PluginInterfaces;
using System.Data.OleDb;

namespace ObriRio.PluginFrsoRunnerRegister
{
    public class FrsoRegister : IPluginRunnerRegister
    {
        /// <summary>
        /// Sources of the two databases; start queues them in this order, and each is saved under a
        /// fixed local file name.
        /// </summary>
        private string url = @"http://www.frso.be/downloads/FRSO_VVO.MDB";
        private string url2 = @"http://www.orientatie.org/docs/sporttechnischeinfo/vvo_frso.mdb";

        /// <summary>
        /// Local paths in the order they are read; FileProcessor receives this same list, and that
        /// order decides which record is kept for a license found in both files.
        /// </summary>
        private List<string> filesForProcessing = new List<string>();
        private EventSaveRunnersToRegister eventSaveRunnersToRegister = null;

        private LanguageHandler langHandler = null;
        private FileProcessor fileProcessor = null;
        private string languageCode = null;

        /// <summary>
        /// Builds the handler only once, on first use; each public entry point calls this before
        /// langHandler is used.
        /// </summary>
        private void CreateLanguageHandler()
        {
            if (langHandler == null)
            {
                langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + Path.DirectorySeparatorChar + "plugins" + Path.DirectorySeparatorChar + "plugin_runnerregister_langstrings.xml");
            }
        }

        /// <summary>
        /// Returns the localized register name and stores langCode for later lookups. A lookup that
        /// throws or yields only whitespace falls back to the fixed English name.
        /// </summary>
        public string getRegisterName(string langCode)
        {
            CreateLanguageHandler();

            languageCode = langCode;
            string registerName = "";
            try
            {
                registerName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_BELGIAN.Text", langCode);
            }
            catch
            {
            }
            if (registerName.Trim().Length < 1)
            {
                registerName = "Belgian Runner Register (FRSO & VVO)";
            }
            return registerName;
        }

        public PersonUniqueKey getPersonUniqueKey()
        {
            CreateLanguageHandler();

            return PersonUniqueKey.UsesBelgiumPid;
        }

        /// <summary>
        /// Starts the import by storing the callback, making sure the download folder exists,
        /// queuing both files and starting the download; the import continues in
        /// onDownloadCompleted. Errors raised here are shown to the user and traced, not rethrown.
        /// </summary>
        public void start(string languageCode, string existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegister)
        {
            try
            {
                CreateLanguageHandler();

                this.languageCode = languageCode;

                if (eventSaveRunnersToRegister != null)
                {
                    this.eventSaveRunnersToRegister = new EventSaveRunnersToRegister(eventSaveRunnersToRegister);
                }

                DownloadController download = new DownloadController(onDownloadCompleted);
                if (!Directory.Exists(Application.StartupPath + @"\plugins\downloaded"))
                {
                    Directory.CreateDirectory(Application.StartupPath + @"\plugins\downloaded");
                }
                download.CancelButtonText = langHandler.GetLanguageString ("Stringtable", "CANCEL_BUTTON.Text", this.languageCode);
                download.CaptionText      = langHandler.GetLanguageString ("Stringtable", "LOADING_WAIT.Text",   this.languageCode);
                download.addFileForDownload(url,  Application.StartupPath + @"\plugins\downloaded\FRSO_VVO.MDB");
                download.addFileForDownload(url2, Application.StartupPath + @"\plugins\downloaded\vvo_frso.mdb");
                // These paths must match the download targets above, since FileProcessor opens the
                // files by these names.
                filesForProcessing.Add(Application.StartupPath + @"\plugins\downloaded\FRSO_VVO.MDB");
                filesForProcessing.Add(Application.StartupPath + @"\plugins\downloaded\vvo_frso.mdb");
                download.downloadFiles();
            }
            catch (Exception e)
            {
                string message = langHandler.GetLanguageString ("Stringtable", "IMPORT_FAILED.Text", this.languageCode);
                MessageBox.Show(message + "\n\nError: " + e.Message);
                ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Only state 0 starts processing; any other state ends the import here without a message.
        /// Reading runs on a background thread so the caller is not blocked, and the thread does
        /// not keep the process alive.
        /// </summary>
        private void onDownloadCompleted(int downloadState)
        {
            try
            {
                if (downloadState == 0)
                {
                    fileProcessor = new FileProcessor(langHandler, languageCode, filesForProcessing, onProcessReady);
                    System.Threading.Thread threadRecieve = new System.Threading.Thread(fileProcessor.threadFunc);
                    threadRecieve.IsBackground = true;
                    threadRecieve.Start();
                }
            }
            catch (Exception e)
            {
                string message = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode);
                MessageBox.Show(message + "\n\nError: " + e.Message);
                ErrorHandler.Trace(e);
            }
        }

        /// <summary>
        /// Called from the processing thread on both success and failure. The downloaded files are
        /// removed first in both cases, and each delete ignores its own failure.
        /// </summary>
        private void onProcessReady(List <PluginRunnerRegisterClub>clubs, Dictionary<string, PluginRunnerRegisterPerson>persons)
        {
            try
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory + "plugins" + @"\downloaded";
                string[] files = Directory.GetFiles(folder);
                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
                // A set ErrorMsg means reading failed part way, so the partly filled lists are not
                // saved.
                if (fileProcessor.ErrorMsg != null)
                {
                    MessageBox.Show(fileProcessor.ErrorMsg);
                }
                else
                {
                    string registerName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_BELGIAN.Text", languageCode);
                    DateTime now = DateTime.Now;
                    // The creation date is built as day.month.year without zero padding, so day 5
                    // of month 3 gives 5.3. followed by the four-digit year.
                    PluginRunnerRegisterInfo info = new PluginRunnerRegisterInfo(registerName, String.Format("{0}.{1}.{2}", now.Day, now.Month, now.Year), "");
                    // No categories are supplied, and the persons are passed as a new list built
                    // from the dictionary's values.
                    eventSaveRunnersToRegister(info, new List<PluginRunnerRegisterCategory>(), clubs, new List<PluginRunnerRegisterPerson>(persons.Values));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Reads the downloaded databases row by row into the clubs list and the persons dictionary,
    /// then passes both to the EventProcessReady callback.
    /// </summary>
    class FileProcessor
    {
        /// <summary>
        /// Zero-based column positions in the query result. Both files share this layout except for
        /// the card and area columns, which differ by file.
        /// </summary>
        private const int COLUMN_LICENSE = 0;
        private const int COLUMN_SURNAME = 2;
        private const int COLUMN_FIRSTNAME = 3;
        private const int COLUMN_CLUBNAME = 4;
        private const int COLUMN_BIRTHYEAR = 5;
        private const int COLUMN_GENDER = 6;
        private const int COLUMN_FRSO_EMIT_CARD = 10;
        private const int COLUMN_VVO_EMIT_CARD = 11;
        private const int COLUMN_FRSO_AREA = 12;
        private const int COLUMN_VVO_AREA = 13;

        private string languageCode;
        private LanguageHandler langHandler;
        private List<string> filesForProcessing;
        private string errorMsg = null;
        public string ErrorMsg
        {
            get { return errorMsg; }
        }
        private EventProcessReady eventReady = null;
        private List<PluginRunnerRegisterClub> clubs = new List<PluginRunnerRegisterClub>();
        private Dictionary<string, PluginRunnerRegisterPerson> persons = new Dictionary<string, PluginRunnerRegisterPerson>();

        public FileProcessor(LanguageHandler langHandler, string languageCode, List<string> filesForProcessing, EventProcessReady eventProcessReady)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.filesForProcessing = filesForProcessing;
            eventReady = eventProcessReady;
        }

        /// <summary>
        /// Thread entry point. On any exception, ErrorMsg is set to the localized failure text
        /// before the callback runs, so the receiver can tell failure from success; the callback
        /// runs on this thread in both cases.
        /// </summary>
        public void threadFunc()
        {
            try
            {
                readFile();
                eventReady(clubs, persons);
            }
            catch (Exception)
            {
                errorMsg = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode);
                eventReady(clubs, persons);
            }
        }

        public delegate void EventProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons);

        /// <summary>
        /// Opens each file through the Jet OLE DB provider and reads every row of a stored query:
        /// updateVVO for a path ending in vvo_frso.mdb (case-insensitive), otherwise updateFRSO. An
        /// exception stops the loop at the failing file and is rethrown after the connection is
        /// closed.
        /// </summary>
        public void readFile()
        {
            foreach (string file in filesForProcessing)
            {
                string query       = "updateFRSO";
                bool   isFrsoFile  = true;

                if (file.ToLower().EndsWith("vvo_frso.mdb"))
                {
                    query      = "updateVVO";
                    isFrsoFile = false;
                }

                OleDbConnection oleDbConnection = new OleDbConnection("provider = microsoft.jet.oledb.4.0;data source = " + file + ";");
                OleDbCommand cmdRead = new OleDbCommand("SELECT * FROM " + query, oleDbConnection);
                try
                {
                    oleDbConnection.Open();
                    OleDbDataReader reader = cmdRead.ExecuteReader();

                    while (reader.Read())
                    {
                        // Rows whose license does not parse to a positive number are skipped; for
                        // example, an empty cell gives 0.
                        int license = GetLicense(reader.GetValue(COLUMN_LICENSE).ToString().Trim());
                        if (license > 0)
                        {
                            string club = GetName(reader.GetValue(COLUMN_CLUBNAME).ToString().Trim());
                            string region = GetName(reader.GetValue(COLUMN_FRSO_AREA).ToString().Trim());
                            int emitCardNo = GetCardNo(reader.GetValue(COLUMN_FRSO_EMIT_CARD).ToString().Trim());
                            // The second file holds its card and area in other columns, so these
                            // values replace the ones read from the first file's columns.
                            if (!isFrsoFile)
                            {
                                region    = reader.GetValue(COLUMN_VVO_AREA).ToString().Trim();
                                emitCardNo = GetCardNo(reader.GetValue(COLUMN_VVO_EMIT_CARD).ToString().Trim());
                            }
                            PluginRunnerRegisterPerson runner = new PluginRunnerRegisterPerson(license,
                                GetName(reader.GetValue(COLUMN_SURNAME).ToString().Trim()),
                                GetName(reader.GetValue(COLUMN_FIRSTNAME).ToString().Trim()),
                                club,
                                GetBirthyear(reader.GetValue(COLUMN_BIRTHYEAR).ToString().Trim()),
                                GetGender(reader.GetValue(COLUMN_GENDER).ToString().Trim()),
                                "",
                                emitCardNo,
                                club,
                                0);

                            // The first row seen for a license is kept and later duplicates are
                            // dropped, so a runner in the first file keeps that record even if the
                            // second file also lists them.
                            if (!persons.ContainsKey(license.ToString()))
                            {
                                persons.Add(license.ToString(), runner);
                            }
                            // Clubs are identified by name only. A blank club name adds no club,
                            // and List.Contains uses the club type's equality to skip repeats.
                            if (club.Length > 0)
                            {
                                PluginRunnerRegisterClub readClub = new PluginRunnerRegisterClub(club, club, region, "Bel", -1);
                                if (!clubs.Contains(readClub))
                                {
                                    clubs.Add(readClub);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    try
                    {
                        oleDbConnection.Close();
                    }
                    catch
                    {
                    }
                    throw;
                }
                try
                {
                    oleDbConnection.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Removes double quotes only; all other characters, including inner spaces, are kept.
        /// </summary>
        private string GetName(string data)
        {
            return data.Replace("\"", "");
        }

        /// <summary>
        /// Removes every hyphen and parses what remains, so "12-345" gives 12345 and "-7" gives 7.
        /// Text that does not parse, including an empty string, gives 0.
        /// </summary>
        private int GetLicense(string license)
        {
            try
            {
                string hyphen = license.Replace("-", "");
                return Convert.ToInt32(hyphen);
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when the text is not a whole number, including an empty cell.
        /// </summary>
        private int GetBirthyear(string by)
        {
            try
            {
                return Convert.ToInt32(by);
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// The comparison ignores case: "d" gives 2, "h" gives 1, and anything else gives 0.
        /// </summary>
        private int GetGender(string gender)
        {
            try
            {
                if (gender.ToLower().Equals("d"))
                {
                    return 2;
                }
                if (gender.ToLower().Equals("h"))
                {
                    return 1;
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when the card cell is empty or not a whole number.
        /// </summary>
        private int GetCardNo(string cardNo)
        {
            try
            {
                return Convert.ToInt32(cardNo);
            }
            catch
            {
            }
            return 0;
        }
    }
}
