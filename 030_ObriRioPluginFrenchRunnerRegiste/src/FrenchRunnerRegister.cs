/*
 * Runs one import for the host. start shows the selection dialog and brings the chosen file into
 * plugins\downloaded\french.csv, by download or by copy. For an address, the DownloadController
 * calls onDownloadCompleted when it finishes; for a local file, start copies the file and calls
 * onDownloadCompleted itself. onDownloadCompleted runs FileProcessor.threadFunc on a background
 * thread, which calls onProcessReady there. onProcessReady removes the downloaded files, then
 * shows the error or passes the result to the host's save callback. Each entry method sets
 * langHandler and languageCode before the later steps use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ObriRio.PluginInterfaces;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using System.Threading;
using ObriRio.LanguageHandling;

namespace ObriRio.PluginFrenchRunnerRegister
{
    public class FrenchRunnerRegister : IPluginRunnerRegister
    {
        /// <summary>
        /// onProcessReady invokes this callback, so the save step needs start to receive a non-null
        /// one; otherwise the failure is caught and shown there.
        /// </summary>
        private EventSaveRunnersToRegister eventSaveRunnersToRegister;
        private LanguageHandler langHandler;


        /// <summary>
        /// Starting text for the address box; the user may replace it.
        /// </summary>
        private string url = @"http://licences.ffco.asso.fr/licencesFFCO_HorsRaid.csv";
        private string fileForProcessing = "";
        private FileProcessor fileProcessor;
        private string languageCode;


        /// <summary>
        /// Creates the handler once, reading strings from
        /// plugins\plugin_runnerregister_langstrings.xml beside the application; every public entry
        /// calls this before using langHandler.
        /// </summary>
        private void CreateLanguageHandler()
        {
            if (this.langHandler == null)
            {
                this.langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + Path.DirectorySeparatorChar + "plugins" + Path.DirectorySeparatorChar +
                              "plugin_runnerregister_langstrings.xml");
            }
        }


        /// <summary>
        /// Falls back to the fixed English name when the lookup throws or returns blank text, and
        /// stores langCode for later messages.
        /// </summary>
        public string getRegisterName(string langCode)
        {
            this.CreateLanguageHandler();
            this.languageCode = langCode;
            string registerName = "";

            try
            {
                registerName = this.langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_FRENCH.Text", langCode);
            }
            catch { }

            if (registerName.Trim().Length < 1) registerName = "French Runner Register";

            return registerName;
        }



        /// <summary>
        /// Runners are matched by licence number, in line with the licence-keyed dictionary
        /// FileProcessor builds.
        /// </summary>
        public PersonUniqueKey getPersonUniqueKey()
        {
            this.CreateLanguageHandler();
            return PersonUniqueKey.licenseNumber; 
        }


        public void start(string languageCode, string existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegister)
        {
            try
            {
                this.CreateLanguageHandler();
                this.languageCode = languageCode;

                FileOrUrlSelectionForm fileOrUrlForm = new FileOrUrlSelectionForm(this.url);
                this.langHandler.ChangeLanguage(fileOrUrlForm, this.languageCode);
                // Cancel, which includes closing the window, ends the import before any file work
                // is done.
                if (fileOrUrlForm.ShowDialog() == DialogResult.Cancel) return;

                if (eventSaveRunnersToRegister != null)
                {
                    this.eventSaveRunnersToRegister = new EventSaveRunnersToRegister(eventSaveRunnersToRegister);
                }

                if (fileOrUrlForm.UseURL)
                {
                    DownloadController downloadController = new DownloadController(new EventFilesDownloaded(this.onDownloadCompleted));
                    if (!Directory.Exists(Application.StartupPath + @"\plugins\downloaded")) Directory.CreateDirectory(Application.StartupPath + @"\plugins\downloaded");

                    downloadController.CancelButtonText = this.langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", this.languageCode);
                    downloadController.CaptionText = this.langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", this.languageCode);
                    downloadController.addFileForDownload(fileOrUrlForm.FileOrUrl, Application.StartupPath + @"\plugins\downloaded\french.csv");

                    // The target path is set before downloadFiles, so onDownloadCompleted finds it
                    // when the controller reports completion.
                    fileForProcessing = Application.StartupPath + @"\plugins\downloaded\french.csv";
                    downloadController.downloadFiles();
                }
                else
                {
                    if (!Directory.Exists(Application.StartupPath + @"\plugins\downloaded")) Directory.CreateDirectory(Application.StartupPath + @"\plugins\downloaded");
                    this.fileForProcessing = Application.StartupPath + @"\plugins\downloaded\french.csv";
                    // Copying to the same fixed path makes both branches identical from here on,
                    // so onProcessReady deletes the copy and not the user's file. Overwriting lets
                    // a file left by an earlier run be replaced instead of failing the copy.
                    File.Copy(fileOrUrlForm.FileOrUrl, this.fileForProcessing, true);
                    // 0 is the only state onDownloadCompleted acts on, so the copied file goes
                    // straight to parsing.
                    this.onDownloadCompleted(0);
                }
            }
            catch (Exception excp)
            {
                // Failures in the dialog, folder creation, copy or download setup end up here.
                MessageBox.Show(this.langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode)
                              + "\n\nError: " + excp.Message);

                ErrorHandler.Trace(excp);
            }
        }


        private void onDownloadCompleted(int downloadState)
        {
            // Any other state ends the import here without a message.
            if (downloadState == 0)
            {
                this.fileProcessor = new FileProcessor(this.langHandler, this.languageCode, this.fileForProcessing, new FileProcessor.EventProcessReady(onProcessReady));
                Thread thr = new Thread(new ThreadStart(this.fileProcessor.threadFunc));
                // A background thread does not keep the process alive on exit, and start does not
                // wait for parsing to finish.
                thr.IsBackground = true;
                thr.Start();
            }
        }

        private void onProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons)
        {
            try
            {
                // Deletes each file in plugins\downloaded under the application base folder,
                // including the parsed french.csv; a file that cannot be deleted is left in place.
                foreach (string fileToDelete in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded"))
                {
                    try
                    {
                        File.Delete(fileToDelete);
                    }
                    catch
                    {
                    }
                }

                // ErrorMsg is set only when FileProcessor failed to read the file; rows skipped
                // one by one do not count as errors.
                if (this.fileProcessor.ErrorMsg != null)
                {
                    MessageBox.Show(fileProcessor.ErrorMsg);
                }
                else
                {
                    string registerName = this.langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_FRENCH.Text", this.languageCode);
                    DateTime creationDate = DateTime.Now;
                    // The creation date is day.month.year without zero padding, so day 5 of month
                    // 3 yields "5.3." followed by the year.
                    PluginRunnerRegisterInfo pRegisterInfo = new PluginRunnerRegisterInfo(registerName, string.Format("{0}.{1}.{2}", creationDate.Day, creationDate.Month, creationDate.Year), "");
                    // No categories are supplied, and the runners are passed as a new list copied
                    // from the dictionary values.
                    this.eventSaveRunnersToRegister(pRegisterInfo, new List<PluginRunnerRegisterCategory>(), clubs, new List<PluginRunnerRegisterPerson>(persons.Values));
                }
            }
            catch (Exception excp)
            {
                MessageBox.Show("Error: " + excp.Message);
            }
        }
    }
}
