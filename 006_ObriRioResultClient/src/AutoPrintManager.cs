/*
 * Builds the print jobs for automatic category printing and HTML export, then runs them on one
 * background AutoPrintThread that calls back into this object. CreateHandler reads from the
 * autoprints settings which layouts to print, and the constructor asks the category provider for
 * print settings for each layout. Every public entry point takes one lock object, so settings
 * reloads, Start and Stop from the UI do not interleave with a print in progress. The thread polls
 * GetLastFinishedPrintCountAndTime for each category and calls AutoPrint or AutoPrintHtml when a
 * category is due.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient
{
    class AutoPrintManager : IAutoDataProvider
    {
        /// <summary>
        /// Forwarded to the provider's count query; set from the final_results include_dns entry.
        /// </summary>
        private bool _includeDns;
        /// <summary>
        /// When true, AutoPrint prints nothing and only the HTML export runs.
        /// </summary>
        private bool _onlyHtml;
        private PrintObject _htmlAutoPrintObject;
        private ILogProvider _log;
        private IAutoPrintServiceProvider _catProvider;
        private Thread _autoPrintThread;
        /// <summary>
        /// Paper print jobs, one per layout; this list always holds exactly one EFinished entry,
        /// which GetLastFinishedPrintCountAndTime relies on.
        /// </summary>
        private List<PrintDocument> _printDocuments;
        private PrintSettings _htmlPrintSettings;
        /// <summary>
        /// Empty means no HTML export; AutoPrintHtml and ValidHtmlFile both test for it.
        /// </summary>
        private string _htmlFile = "";
        /// <summary>
        /// Single lock for all public entry points, shared between the UI thread and the print
        /// thread.
        /// </summary>
        private object LOCK = new object();

        /// <summary>
        /// Collects the layouts to print and the one used for HTML export, then builds the manager,
        /// which throws if a print document gets no settings.
        /// </summary>
        public static AutoPrintManager CreateHandler(ILogProvider logProvider, IAutoPrintServiceProvider catProvider, ObriRio.LanguageHandling.LanguageHandler langHandler, string languageCode, Dictionary<string, Dictionary<int, int[]>> printLayouts, int currentDay)
        {
            List<PrintObject> autoPrintObjects = new List<PrintObject>()
            {
                new PrintObject(ObriRio.ResultClient.PrintObject.Prints.EFinished, langHandler, languageCode, printLayouts),
            };

            PrintObject htmlAutoPrintObject = new PrintObject(ObriRio.ResultClient.PrintObject.Prints.EFinished, langHandler, languageCode, printLayouts);
            SettingsHandler.Section raceClientSettingsSection = SettingsHandler.Settings.CreateRaceClientSettings().GetSection("autoprints");

            if (currentDay > 1)
            {
                // Multi-day results are added only from day two on, and only if the
                // multiday_print_type entry contains that type's name; the default value names
                // only EFinished, so a missing entry adds nothing.
                if (raceClientSettingsSection.GetEntryValue("multiday_print_type", PrintObject.Prints.EFinished.ToString()).Contains(PrintObject.Prints.EMultiDayResults.ToString()))
                    autoPrintObjects.Add(new PrintObject(ObriRio.ResultClient.PrintObject.Prints.EMultiDayResults, langHandler, languageCode, printLayouts));
            }

            PrintObject.Prints htmlPrintType;
            // An unparsable html_print_type keeps the EFinished object created above.
            if (Enum.TryParse<PrintObject.Prints>(raceClientSettingsSection.GetEntryValue("html_print_type", PrintObject.Prints.EFinished.ToString()), out htmlPrintType))
                htmlAutoPrintObject = new PrintObject(htmlPrintType, langHandler, languageCode, printLayouts);

            return new AutoPrintManager(logProvider, catProvider, autoPrintObjects, htmlAutoPrintObject);
        }

        private AutoPrintManager(ILogProvider logProvider, IAutoPrintServiceProvider catProvider, List<PrintObject> autoPrintObjects, PrintObject htmlAutoPrintObject)
        {
            _log = logProvider;
            _catProvider = catProvider;
            _htmlAutoPrintObject = htmlAutoPrintObject;
            _printDocuments = new List<PrintDocument>();
            foreach (var printObject in autoPrintObjects)
            {
                _printDocuments.Add(new PrintDocument { PrintObject = printObject, PrintSettings = catProvider.ShowAndGetPrintSettings(printObject, true) });
            }
            _htmlPrintSettings = catProvider.ShowAndGetPrintSettings(htmlAutoPrintObject, true);

            // A missing settings object for any print document aborts construction instead of
            // leaving a job that cannot print.
            if (_printDocuments.Any(d => d.PrintSettings == null))
                throw new Exception("printing error: Could not read print settings");
            ReadSettings();
        }

        public void ReadSettings()
        {
            // The locals keep their defaults if reading fails, which turns off include_dns
            // counting and HTML export; they are written under the lock only at the end, so the
            // print thread sees both values change together.
            bool includeDns = false;
            string htmlFile = "";
            try
            {
                SettingsHandler.Settings settings = SettingsHandler.Settings.CreateRaceClientSettings();
                if (settings.GetSection("final_results").GetEntryValue("include_dns", "0") == "1")
                    includeDns = true;
                htmlFile = settings.GetSection("autoprints").GetEntryValue("html_file", "");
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
            if (_log == null)
                return;
            _log.FireLog("AutoPrintManager::"+method+" " + ex.Message);
        }

        public bool ValidHtmlFile()
        {
            Monitor.Enter(LOCK);
            try
            {
                if (_htmlFile == "")
                    return false;
                return true;
            }
            finally
            {
                Monitor.Exit(LOCK);
            }
        }

        public void Start(List<AutoPrintCategory> cats, bool onlyHtml)
        {
            Monitor.Enter(LOCK);
            try
            {
                // Only one print thread runs at a time; a second Start while one is running is
                // ignored, including its category list.
                if (_autoPrintThread != null)
                    return;

                _onlyHtml = onlyHtml;
                AutoPrintThread catPrintThread = new AutoPrintThread(cats, this, _log);
                _autoPrintThread = new Thread(new ThreadStart(catPrintThread.Start));
                // Background, so a running print thread does not keep the process alive on exit.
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
            // Waits at most five seconds for a print in progress to release the lock, and aborts
            // the thread even if the lock was not obtained.
            bool lockTaken = Monitor.TryEnter(LOCK, 5000);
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
                    finally
                    {
                        // Cleared in every case, so a later Start can create a new thread.
                        _autoPrintThread = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Stop()", ex);
            }
            finally
            {
                if (lockTaken) Monitor.Exit(LOCK);
            }
        }

        public bool GetLastFinishedPrintCountAndTime(int index, out int lastPrintedCount, out TimeSpan lastPrintedTime, out int currentFinishedCount)
        {
            // The out values are set before the lock, so every return path, the exception path
            // included, leaves them at zero unless the provider answered.
            lastPrintedCount = 0;
            lastPrintedTime = TimeSpan.FromTicks(0);
            currentFinishedCount = 0;
            Monitor.Enter(LOCK);
            try
            {
                // Counts are always queried with the EFinished layout, even when a multi-day
                // document is also printed.
                PrintObject printObject = _printDocuments.Single(d => d.PrintObject.Print == PrintObject.Prints.EFinished).PrintObject;
                AutoPrintServiceSettings settings = _catProvider.GetLastFinishedPrintCountAndTime(index, _includeDns, printObject.Print);
                if (settings == null)
                    return false;

                lastPrintedCount = settings.lastPrintedCount;
                lastPrintedTime = settings.lastPrintedTime;
                currentFinishedCount = settings.currentFinishedCount;
                // retval is the provider's own success flag; false makes the thread retry this
                // category.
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
                if (!this._onlyHtml)
                {
                    // Each layout is printed in turn, so from day two on a category can produce
                    // both finished and multi-day prints.
                    foreach (var printDocument in _printDocuments)
                    {
                        _catProvider.PrintCategory(index, false, "", printDocument.PrintSettings, printDocument.PrintObject, now, true);
                    }
                }
                return;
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
                // The HTML call passes index 0, true and the file name, where paper prints pass
                // the category index, false and an empty name.
                if (_htmlFile != "")
                    _catProvider.PrintCategory(0, true, _htmlFile, _htmlPrintSettings, _htmlAutoPrintObject, now, false);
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

        /// <summary>
        /// Pairs a layout with the print settings fetched for it at construction.
        /// </summary>
        private class PrintDocument
        {
            public PrintObject PrintObject { get; set; }
            public PrintSettings PrintSettings { get; set; }
        }
    }
}
