/*
 * Automatic printing of finished-result lists, run on a background thread. CreateHandler builds
 * two print objects, one for normal output and one for HTML output, and reads the HTML print type
 * from the "autoprints" section of the client settings file. The private constructor then asks the
 * service provider for print settings and reads the options from the same file. Start creates the
 * thread once and hands it the manager itself; Stop aborts the thread. Every method that the
 * thread or the user interface can call takes LOCK, so the options and the provider calls never
 * run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultClient
{
    /// <summary>
    /// Operations that AutoPrintManager exposes to the object it passes to the auto-print thread.
    /// </summary>
    internal interface IAutoDataProvider
    {
        void AutoPrint(int index, TimeSpan now);
        void AutoPrintHtml(TimeSpan now);
        bool GetLastFinishedPrintCountAndTime(int index, out int lastPrintedCount,
                out TimeSpan lastPrintedTime, out int currentFinishedCount);    
    }

    internal class AutoPrintManager : IAutoDataProvider
    {
        /// <summary>
        /// The only way to build a manager, because the constructor is private.
        /// </summary>
        public static AutoPrintManager CreateHandler(ILogProvider logProvider,
            IAutoPrintServiceProvider catProvider,
            LanguageHandler langHandler, string languageCode, Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            PrintObject normalPrint = new PrintObject(PrintObject.Prints.EFinished,
                langHandler, languageCode, printLayouts);

            PrintObject htmlPrint = new PrintObject(PrintObject.Prints.EFinished,
                langHandler, languageCode, printLayouts);

            // The HTML print type comes from the settings file. The default is EFinished, so a
            // missing entry gives the same type as the normal print.
            Settings settings = new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
            Section section = settings.GetSection("autoprints");
            string htmlPrintType = section.GetEntryValue("html_print_type", PrintObject.Prints.EFinished.ToString());
            PrintObject.Prints printType;
            // If the entry does not parse as a Prints member, the EFinished HTML object created
            // above is kept.
            if (Enum.TryParse(htmlPrintType, out printType))
            {
                htmlPrint = new PrintObject(printType, langHandler, languageCode, printLayouts);
            }

            return new AutoPrintManager(logProvider, catProvider, normalPrint, htmlPrint);
        }

        private bool _includeDns;
        private string _htmlFile = "";
        private bool _onlyHtml;

        private PrintObject _htmlAutoPrintObject;
        
        /// <summary>
        /// Guards _includeDns, _htmlFile, _onlyHtml and the thread field, and makes every provider
        /// call happen one at a time.
        /// </summary>
        private object LOCK = new object();

        private ILogProvider _log;
        private IAutoPrintServiceProvider _catProvider;
        private Thread _autoPrintThread;
        
        private PrintObject _autoPrintObject;
        private PrintSettings _printSettings;
        private PrintSettings _htmlPrintSettings;

       
        private AutoPrintManager(ILogProvider logProvider, IAutoPrintServiceProvider catProvider,
            PrintObject autoPrintObject, PrintObject htmlAutoPrintObject)            
        {
            _log = logProvider;
            _catProvider = catProvider;
            _autoPrintObject = autoPrintObject;
            _htmlAutoPrintObject = htmlAutoPrintObject;
            // The provider is asked for settings for both objects. Only the normal settings are
            // checked, and a null value stops construction with an exception.
            _printSettings = catProvider.ShowAndGetPrintSettings(autoPrintObject, true);
            _htmlPrintSettings = catProvider.ShowAndGetPrintSettings(htmlAutoPrintObject, true);
            
            if (_printSettings == null)
            {
                throw new Exception("printing error: Could not read print settings");
            }

            ReadSettings();
        }

        /// <summary>
        /// Can be called again later to reload the options. If reading fails, the message is logged
        /// and the defaults are kept: DNS excluded and no HTML file. Both values are stored under
        /// the lock so that readers see them as a pair.
        /// </summary>
        public void ReadSettings()
        {
            bool includeDns = false;
            string htmlFile = "";

            try
            {
                Settings settings = new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
                Section section = settings.GetSection("final_results");
                string val = section.GetEntryValue("include_dns", "0");
                // Only the exact text "1" turns DNS inclusion on; any other value leaves it off.
                if (val == "1")
                {
                    includeDns = true;
                }

                section = settings.GetSection("autoprints");
                htmlFile = section.GetEntryValue("html_file", "");
            }
            catch (Exception ex)
            {
                Log("ReadSettings()", ex);
            }

            Monitor.Enter(LOCK);
            _includeDns = includeDns;
            _htmlFile = htmlFile;
            Monitor.Exit(LOCK);
        }

        private void Log(string method, Exception ex)
        {
            if (_log != null)
            {
                _log.FireLog("AutoPrintManager::" + method + " " + ex.Message);
            }
        }

        /// <summary>
        /// True when a non-empty HTML file path was read from the settings.
        /// </summary>
        public bool ValidHtmlFile()
        {
            Monitor.Enter(LOCK);
            try
            {
                if (_htmlFile == "")
                {
                    return false;
                }
                return true;
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
        }

        /// <summary>
        /// Does nothing if a thread already exists, and in that case the onlyHtml flag is left
        /// unchanged. A background thread does not keep the process alive on exit.
        /// </summary>
        public void Start(List<AutoPrintCategory> cats, bool onlyHtml)
        {
            Monitor.Enter(LOCK);
            try
            {
                if (_autoPrintThread != null)
                {
                    return;
                }

                _onlyHtml = onlyHtml;
                
                AutoPrintThread apt = new AutoPrintThread(cats, this, _log);
                
                _autoPrintThread = new Thread(new ThreadStart(apt.Start));
                _autoPrintThread.IsBackground = true;
                _autoPrintThread.Start();
            }
            catch (Exception ex)
            {
                Log("Start()", ex);
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
        }

        public void Stop()
        {
            // Waits at most five seconds for the lock. After that it aborts the thread anyway and
            // releases the lock only if it was taken.
            bool shouldExit = Monitor.TryEnter(LOCK, 5000);

            try
            {
                if (_autoPrintThread != null)
                {
                    try
                    {
                        _autoPrintThread.Abort();
                    }
                    catch
                    { 
                    }
                    // Clearing the field lets a later Start create a new thread.
                    _autoPrintThread = null;
                }
            }
            catch (Exception ex)
            {
                Log("Stop()", ex);
            }
            finally
            {
                if (shouldExit)
                {
                    Monitor.Exit(LOCK);
                }
            }
        }

        /// <summary>
        /// The out values are zeroed first, so a null answer or an exception returns false with all
        /// three values at zero. Otherwise the provider's values and its own result are passed
        /// through, using the DNS option that is current at the time of the call.
        /// </summary>
        public bool GetLastFinishedPrintCountAndTime(int index, out int lastPrintedCount, 
                out TimeSpan lastPrintedTime, out int currentFinishedCount)
        {
            lastPrintedCount = 0;
            lastPrintedTime = TimeSpan.FromTicks(0);
            currentFinishedCount = 0;

            Monitor.Enter(LOCK);
            try
            {
                AutoPrintServiceSettings settings = _catProvider.GetLastFinishedPrintCountAndTime(index, _includeDns, _autoPrintObject.Print);

                if (settings == null)
                {
                    return false;
                }

                lastPrintedCount = settings.lastPrintedCount;
                lastPrintedTime = settings.lastPrintedTime;
                currentFinishedCount = settings.currentFinishedCount;

                return settings.retval;
            }
            catch (Exception ex) 
            {
                Log("GetLastFinishedPrintCountAndTime()", ex);
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
            return false;
        }

        public void AutoPrint(int index, TimeSpan now)
        {
            Monitor.Enter(LOCK);
            try
            {
                // In HTML-only mode the paper print is skipped. The call prints the given category
                // index with updateList set to true.
                if (!_onlyHtml)
                {
                    _catProvider.PrintCategory(index, false, "", _printSettings, _autoPrintObject, now, true);
                }
            }
            catch (Exception ex)
            {
                Log("AutoPrint()", ex);
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
        }

        public void AutoPrintHtml(TimeSpan now)
        {
            Monitor.Enter(LOCK);
            try
            {
                // Skipped when no HTML file is configured. The file is written with category index
                // 0 and updateList set to false.
                if (_htmlFile != "")
                {
                    _catProvider.PrintCategory(0, true, _htmlFile, _htmlPrintSettings, _htmlAutoPrintObject, now, false);
                }
            }
            catch (Exception ex)
            {
                Log("AutoPrintHtml()", ex);
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
        }
    }
}
