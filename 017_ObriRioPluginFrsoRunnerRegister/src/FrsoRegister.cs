/*
 * Implements the runner-register plugin by downloading two database files, parsing them on a
 * background thread with FileProcessor, and passing the resulting clubs and persons to the host's
 * save callback. start queues both downloads and records their local paths in filesForProcessing.
 * DownloadController then calls onDownloadCompleted, which starts the worker thread only on state
 * 0. FileProcessor calls onProcessReady, which deletes the downloaded files and then shows the
 * error or saves the register. Each public entry point builds langHandler lazily, so any of them
 * can be called first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using ObriRio.LanguageHandling;
using ObriRio.PluginInterfaces;
using ObriRio.UtilityClasses;
using System.IO;
using System.Threading;

namespace ObriRio.PluginFrsoRunnerRegister
{
  public class FrsoRegister : IPluginRunnerRegister
  {
    private string url = "http://www.frso.be/downloads/FRSO_VVO.MDB";
    private string url2 = "http://www.orientatie.org/docs/sporttechnischeinfo/vvo_frso.mdb";

    private EventSaveRunnersToRegister eventSaveRunnersToRegister;

    private LanguageHandler langHandler;
    private FileProcessor fileProcessor;
    private string languageCode;

    /// <summary>
    /// Filled in download order, so FileProcessor reads FRSO_VVO.MDB first and its record wins when
    /// both files contain the same license.
    /// </summary>
    private List<string> filesForProcessing = new List<string>();
    
    /// <summary>
    /// Only the first call creates the handler; its strings come from
    /// plugin_runnerregister_langstrings.xml in the plugins folder.
    /// </summary>
    private void CreateLanguageHandler()
    {
      if (langHandler == null)
        langHandler = new LanguageHandler("ObriRio", Assembly.GetExecutingAssembly(), Application.StartupPath + Path.DirectorySeparatorChar + "plugins" + Path.DirectorySeparatorChar + "plugin_runnerregister_langstrings.xml");
    }

    public string getRegisterName(string langCode)
    {
      CreateLanguageHandler();
      
      languageCode = langCode;
      string name = "";
      try
      {
        name = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_BELGIAN.Text", langCode);
      }
      catch { }

      // Falls back to the built-in English name when the lookup throws or returns blank text.
      if (name.Trim().Length < 1)
        name = "Belgian Runner Register (FRSO & VVO)";

      return name;
    }

    public PersonUniqueKey getPersonUniqueKey()
    {
      CreateLanguageHandler();

      // Matches FileProcessor, which keys persons by license number.
      return PersonUniqueKey.licenseNumber;
    }

    public void start(string languageCode, string existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegister)
    {
      try
      {
        CreateLanguageHandler();

        this.languageCode = languageCode;
        // A null callback leaves the field unassigned.
        if (eventSaveRunnersToRegister != null)
          this.eventSaveRunnersToRegister = new EventSaveRunnersToRegister(eventSaveRunnersToRegister);

        DownloadController downloadController = new DownloadController(new EventFilesDownloaded(onDownloadCompleted));
        // The folder is created before any download is written into it.
        if (!Directory.Exists(Application.StartupPath + "\\plugins\\downloaded"))
          Directory.CreateDirectory(Application.StartupPath + "\\plugins\\downloaded");

        downloadController.CancelButtonText = langHandler.GetLanguageString("Stringtable", "CANCEL_BUTTON.Text", this.languageCode);

        downloadController.CaptionText = langHandler.GetLanguageString("Stringtable", "LOADING_WAIT.Text", this.languageCode);
        downloadController.addFileForDownload(url, Application.StartupPath + "\\plugins\\downloaded\\FRSO_VVO.MDB");
        downloadController.addFileForDownload(url2, Application.StartupPath + "\\plugins\\downloaded\\vvo_frso.mdb");

        filesForProcessing.Add(Application.StartupPath + "\\plugins\\downloaded\\FRSO_VVO.MDB");
        filesForProcessing.Add(Application.StartupPath + "\\plugins\\downloaded\\vvo_frso.mdb");
        
        downloadController.downloadFiles();
      }
      catch (Exception ex)
      {
        MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode) + "\n\n" + "Error: " + ex.Message);
        ErrorHandler.Trace(ex);
      }
    }

    /// <summary>
    /// Only state 0 starts processing; any other state ends the import with no message.
    /// </summary>
    private void onDownloadCompleted(int downloadState)
    {
      try
      {
        if (downloadState == 0)
        {
          fileProcessor = new FileProcessor(langHandler, languageCode, filesForProcessing, onProcessReady);

          Thread t = new Thread(fileProcessor.threadFunc);
          // A background thread does not keep the process alive if the application exits during
          // parsing.
          t.IsBackground = true;
          t.Start();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode) + "\n\n" + "Error: " + ex.Message);
        ErrorHandler.Trace(ex);
      }
    }

    private void onProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons)
    {
      try
      {
        //clean plugin dir
        foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "plugins\\downloaded"))
        {
          try
          {
            File.Delete(file);
          }
          catch { }
        }


        if (fileProcessor.ErrorMsg != null)
          MessageBox.Show(fileProcessor.ErrorMsg);
        else
        {
          string registerName = langHandler.GetLanguageString("Stringtable", "REGISTER_NAME_BELGIAN.Text", languageCode);

          DateTime dt = DateTime.Now;
          // The date is day.month.year without zero padding, so day 5 of month 3 gives "5.3."
          // followed by the year.
          PluginRunnerRegisterInfo register = new PluginRunnerRegisterInfo(registerName, string.Format("{0}.{1}.{2}", dt.Day, dt.Month, dt.Year), "");
          // No categories are supplied; persons are copied from the dictionary values into a new
          // list.
          eventSaveRunnersToRegister(register, new List<PluginRunnerRegisterCategory>(), clubs, new List<PluginRunnerRegisterPerson>(persons.Values));
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error: " + ex.Message);
      }
    }
  }
}
