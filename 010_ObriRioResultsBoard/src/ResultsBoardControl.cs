/*
 * Hosts the results board: a large read-only box showing per-class result pages and a smaller box
 * listing the most recent finishers. TurnClientOn binds the control to a competition database.
 * GetInterestingResults compares server timestamps with the held CategoryPrints to decide which
 * classes to fetch, and NewResults stores whatever arrives. A class seen for the first time
 * restarts a background ResultsShowerThread, which is built from the stored settings and the
 * competition data; for a class already held, its new finishers go to the finish box instead.
 * Shared state is guarded by the static THREAD_LOCK, and text-box writes are marshalled to the UI
 * thread with Invoke.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using System.Drawing;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.DanishClubMatch;
using ObriRio.LanguageHandling;

namespace ObriRio.ResultsBoard
{
    public partial class ResultsBoardControl : UserControl, IResultsVisualizer, ILanguageProvider, ILogProvider
    {
        /// <summary>
        /// Static, so every instance of the control shares this one lock; it guards categories,
        /// shownCompetitors, localDb, competition and the shower thread reference, and is taken
        /// both by data-update calls and by UI-side calls such as ShowResults.
        /// </summary>
        public static object THREAD_LOCK = new object();
        /// <summary>
        /// Serializes raising LogEvent and RequestForFullScreen, so their handlers are not run by
        /// two threads at the same time.
        /// </summary>
        public static object EVENT_LOCK = new object();
        /// <summary>
        /// Taken by GetLanguageCode and GetString around reads of the language fields.
        /// </summary>
        public static object LANGUAGE_LOCK = new object();

        /// <summary>
        /// The localDb.competitionType value that TurnClientOn refuses; every other competition
        /// type is accepted.
        /// </summary>
        private const int COMPETITION_TYPE_RELAY = 3;

        /*****************************************************
         * Arguments
         ******************************************************/
        public class ResultsBoardEventArgs : EventArgs
        {
            public Exception ex;       // Optional exception
            /// <summary>
            /// Carries the text sent with LogEvent; FireLog fills it through the one-argument
            /// constructor, while the full-screen request leaves it empty.
            /// </summary>
            public string errorText = "";
            public ResultsBoardEventArgs()
            {
            }
            public ResultsBoardEventArgs(string errorText)
            {
                this.errorText = errorText;
            }
        };

        /*****************************************************
         * Delegates
         ******************************************************/
        public delegate void ResultsBoardEventHandler(object sender, ResultsBoardEventArgs e);

        /// <summary>
        /// Used with Control.Invoke so ClearUI, ShowResults and ShowNewResult can call themselves
        /// again on the UI thread when reached from another thread.
        /// </summary>
        private delegate void DoClearUI();
        private delegate void DoShowResults(string results);
        private delegate void DoShowNewResult(string line);

        /*****************************************************
         * Event-handling properties
         *****************************************************/
        public event ResultsBoardEventHandler RequestForFullScreen;
        /// <summary>
        /// Receives every FireLog message. FireLog raises it without a null check, so with no
        /// handler attached the resulting exception goes to ErrorHandler.Trace rather than into a
        /// log entry.
        /// </summary>
        public event ResultsBoardEventHandler LogEvent;

        /// <summary>
        /// Passed to each new ResultsShowerThread and to ResultFormatter for finish lines; the
        /// shower thread only sees a change when it is next started.
        /// </summary>
        public bool IncludeOutsidersInResults { get; set; }

        public string IncludeOutsidersText { get; set; }

        private LanguageHandler langHandler;
        private string languageCode;

        /// <summary>
        /// Per class, the ids of finishers already written to the finish box; ShowNewResults uses
        /// it so each finisher is listed once. Created in TurnClientOn and set to null in
        /// TurnClientOff.
        /// </summary>
        private Dictionary<CategoryPrints, List<int>> shownCompetitors;

        /// <summary>
        /// SystemColors.Control is treated as the default background, for which UpdateBackColor
        /// keeps both text boxes white.
        /// </summary>
        private System.Drawing.Color backColor = SystemColors.Control;
        private System.Drawing.Color textColor = Color.Black;

        public bool IsRunning { get; set; }

        /// <summary>
        /// Result sets received so far, in arrival order; GetCategoryPrints indexes into this list.
        /// </summary>
        private List<CategoryPrints> categories;
        private Thread resultsShowerThread;
        private Competition competition;

        private LocalCompetitionData localDb;
        /// <summary>
        /// Copied from the settings each time the shower thread starts, so finish lines use the
        /// same club-name style as the pages.
        /// </summary>
        private bool longClubNames = false;
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;
        private string applicationStartupPath;

        private string serverIpAddress = "";

        public ResultsBoardControl()
        {
            InitializeComponent();
        }

        public Color BackGroundColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                UpdateBackColor();
            }
        }

        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                UpdateTextColor();
            }
        }

        /// <summary>
        /// Example: with SystemColors.Control the control takes that color but both text boxes
        /// become White; with Color.Navy the control and both boxes become Navy.
        /// </summary>
        private void UpdateBackColor()
        {
            BackColor = backColor;
            if (backColor == SystemColors.Control)
            {
                this.rb_textBoxFinish.BackColor = Color.White;
                this.rb_textBoxResults.BackColor = Color.White;
            } else
            {
                this.rb_textBoxFinish.BackColor = backColor;
                this.rb_textBoxResults.BackColor = backColor;
            }
        }

        private void UpdateTextColor()
        {
            this.rb_textBoxFinish.ForeColor = textColor;
            this.rb_textBoxResults.ForeColor = textColor;
        }

        /// <summary>
        /// Binds the control to a competition and sets IsRunning, but doesn't start the shower
        /// thread; that first happens when NewResults receives an unknown class or the settings
        /// dialog is confirmed. Returns "" on success, otherwise text to show the user: the relay
        /// notice or the exception message.
        /// </summary>
        public string TurnClientOn(LocalCompetitionData localDb, string applicationStartupPath, string serverIpAddress,
                        Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    // Relay competitions are rejected before any field is assigned, so this return
                    // leaves the previous binding untouched.
                    if (localDb.competitionType == COMPETITION_TYPE_RELAY)
                    {
                        return "Tulostaulu ei valitettavasti tue vielä Viesti-kilpailuja.\r\n"
                                + "Results Board doesn't yet support Relay competitions.";
                    }

                    this.localDb = localDb;
                    this.printLayouts = printLayouts;
                    this.applicationStartupPath = applicationStartupPath;
                    this.serverIpAddress = serverIpAddress;
                    competition = Competition.GetCompetition(this.localDb);

                    // The class list is rebuilt only when none exists or its length differs from
                    // the database's class count; with equal counts the held CategoryPrints and
                    // shown ids are kept.
                    if (categories == null || categories.Count != localDb.categories.Count)
                    {
                        categories = new List<CategoryPrints>();
                        shownCompetitors = new Dictionary<CategoryPrints, List<int>>();
                    }
                    IsRunning = true;
                    return "";
                } catch (Exception ex)
                {
                    // On failure every binding is cleared; IsRunning is not changed in this path.
                    categories = null;
                    shownCompetitors = null;
                    this.localDb = null;
                    competition = null;
                    this.applicationStartupPath = "";
                    this.printLayouts = null;
                    FireLog("TurnClientOn() " + ex.Message);
                    return ex.Message;
                }
            }
        }

        /// <summary>
        /// True only when a database is already bound and IsDifferentCompetition reports the new
        /// one as a different competition; a first bind or an exception gives false.
        /// </summary>
        private bool NeedFullRestart(LocalCompetitionData localDb)
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    if (this.localDb != null && this.localDb.IsDifferentCompetition(localDb))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    FireLog("NeedFullRestart() : " + ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Ignored while the control is off. A different competition leads to TurnClientOff then
        /// TurnClientOn, so the thread and class lists start fresh; otherwise only the localDb
        /// reference is swapped, keeping the received classes and the running shower.
        /// </summary>
        public void UpdateLocalDatabase(LocalCompetitionData localDb)
        {
            if (!IsRunning)
            {
                return;
            }

            if (NeedFullRestart(localDb))
            {
                // The server address is copied under the lock before TurnClientOff runs and then
                // handed to TurnClientOn.
                string ipAddr = "";
                lock (THREAD_LOCK)
                {
                    ipAddr = serverIpAddress;
                }
                TurnClientOff();
                TurnClientOn(localDb, applicationStartupPath, ipAddr, printLayouts);
            } else
            {
                lock (THREAD_LOCK)
                {
                    this.localDb = localDb;
                }
            }
        }

        /// <summary>
        /// Monitor.Enter comes before the try, so the finally only exits a lock that was actually
        /// taken. IsRunning is cleared first, so later UpdateLocalDatabase and NewResults calls
        /// return early.
        /// </summary>
        public void TurnClientOff()
        {
            Monitor.Enter(THREAD_LOCK);
            IsRunning = false;
            try
            {
                if (resultsShowerThread != null)
                {
                    try
                    {
                        // Any exception from Abort is discarded so the remaining cleanup still
                        // runs.
                        resultsShowerThread.Abort();
                    } catch
                    {
                    }
                    resultsShowerThread = null;
                }
                categories = null;
                shownCompetitors = null;
                localDb = null;
                competition = null;
                applicationStartupPath = "";
                printLayouts = null;
                ClearUI();
            }
            catch (Exception ex)
            {
                FireLog("TurnClientOff() " + ex.Message);
            }
            finally
            {
                Monitor.Exit(THREAD_LOCK);
            }
        }

        /// <summary>
        /// Returns the classes to request from the server, or null when there is nothing to fetch;
        /// it never returns an empty array. Example: server {A:10, B:5, C:7}, held A at timestamp 8
        /// and B at 5; A is outdated (10 &gt; 8), B is current, C is unknown, giving [A, C].
        /// </summary>
        public FetchData[] GetInterestingResults(Dictionary<string, long> serverData)
        {
            if (serverData == null || serverData.Count < 1)
            {
                return null;
            }
            // Working copy: matched names are removed from it so that only classes unknown locally
            // remain, and the caller's dictionary is left unchanged.
            var serverCategories = new Dictionary<string, long>(serverData);
            var wantedData = new List<FetchData>();
            Monitor.Enter(THREAD_LOCK);
            try
            {
                if (categories != null)
                {
                    foreach (CategoryPrints cp in categories)
                    {
                        long serverTimeStamp;
                        if (serverCategories.TryGetValue(cp.Name, out serverTimeStamp))
                        {
                            // Found a category with the same name
                            serverCategories.Remove(cp.Name);
                            // Only a strictly newer server timestamp counts; an equal timestamp
                            // means the held copy is current.
                            if (serverTimeStamp > cp.TimeStamp)
                            {
                                wantedData.Add(new FetchData(DataStatus.Types.ObriRio, cp.Name));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog("GetInterestingResults() " + ex.Message);
            }
            finally
            {
                Monitor.Exit(THREAD_LOCK);
            }

            // Collect all categories not yet known locally to the wanted data list
            foreach (string name in serverCategories.Keys)
            {
                wantedData.Add(new FetchData(DataStatus.Types.ObriRio, name));
            }

            if (wantedData.Count > 0)
            {
                return wantedData.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Merges fetched classes into the held list. A known class is replaced and its new
        /// finishers go to the finish box. An unknown class is appended with its current finishers
        /// marked as already shown, so they don't flood the finish box, and the shower thread is
        /// restarted once after the loop.
        /// </summary>
        public void NewResults(List<CategoryPrints> results)
        {
            if (!IsRunning)
            {
                return;
            }
            Monitor.Enter(THREAD_LOCK);
            try
            {
                bool fullRestart = false;
                if (results != null && categories != null)
                {
                    foreach (CategoryPrints cp in results)
                    {
                        // Update categories
                        int ix = categories.IndexOf(cp);
                        // IndexOf relies on CategoryPrints' own equality and shownCompetitors
                        // looks classes up by the same key, so both must agree on what makes two
                        // result sets the same class.
                        if (ix >= 0)
                        {
                            categories[ix] = cp;
                            ShowNewResults(cp);
                        } else
                        {
                            fullRestart = true;
                            categories.Add(cp);
                            List<int> finishedIds = cp.GetFinishedIds();
                            // A new class with no finishers gets no entry; ShowNewResults then
                            // compares its persons against an empty list on the next update.
                            if (finishedIds != null && finishedIds.Count > 0)
                            {
                                if (shownCompetitors.ContainsKey(cp))
                                {
                                    shownCompetitors[cp] = finishedIds;
                                } else
                                {
                                    shownCompetitors.Add(cp, finishedIds);
                                }
                            }
                        }
                    }
                }

                if (fullRestart)
                {
                    StartResultsShowerThread();
                }
            } catch (Exception ex)
            {
                FireLog("NewResults() " + ex.Message);
            }
            finally
            {
                Monitor.Exit(THREAD_LOCK);
            }
        }

        /// <summary>
        /// The modal dialog runs while THREAD_LOCK is held, so NewResults and the other locked
        /// methods wait until it closes. On OK a running board restarts its shower thread, which
        /// rereads the saved settings.
        /// </summary>
        private void rb_buttonSettings_Click(object sender, EventArgs e)
        {
            Monitor.Enter(THREAD_LOCK);
            try
            {
                ResultsBoardSettingsForm rbSetForm = new ResultsBoardSettingsForm(langHandler, languageCode);
                langHandler.ChangeLanguage(rbSetForm, languageCode);
                if (rbSetForm.ShowDialog() == DialogResult.OK)
                {
                    if (IsRunning)
                    {
                        StartResultsShowerThread();
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog("rb_buttonSettings_Click() " + ex.Message);
            }
            finally
            {
                Monitor.Exit(THREAD_LOCK);
            }

        }

        #region Switch between form and fullscreen

        private void rb_buttonMaximize_Click(object sender, EventArgs e)
        {
            FireFullScreenEvent();
        }

        #endregion

        #region Localization (ILanguageProvider)

        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            if (this.languageCode != languageCode)
            {
                this.languageCode = languageCode;
                // Put all language specific operations here.
                SetLanguage();
            } else
            {
                // Put all language specific operations here.
                SetLanguage();
            }
        }

        private void SetLanguage()
        {
        }

        public string GetLanguageCode()
        {
            lock (LANGUAGE_LOCK)
            {
                return languageCode;
            }
        }

        /// <summary>
        /// Looks the name up in the "Stringtable" group for the current language; returns "" when
        /// no handler is set or the lookup throws.
        /// </summary>
        public string GetString(string name)
        {
            Monitor.Enter(LANGUAGE_LOCK);
            try
            {
                if (langHandler == null)
                {
                    return "";
                }
                return langHandler.GetLanguageString("Stringtable", name, languageCode);
            } catch (Exception ex)
            {
                FireLog("GetString() " + ex.Message);
            }
            finally
            {
                Monitor.Exit(LANGUAGE_LOCK);
            }
            return "";
        }

        public string GetFormString(string formName, string name)
        {
            // Not supported in ResultsBoard
            throw new NotSupportedException();
        }

        public void ChangeLanguage(System.Windows.Forms.Form dlg)
        {
            if (langHandler == null)
            {
                return;
            }
            langHandler.ChangeLanguage(dlg, languageCode);
        }

        #endregion

        #region ILogProvider members
        /// <summary>
        /// Prefixes the text with the class name; for example FireLog("GetCourse() x") sends
        /// "ResultsBoardControl::GetCourse() x". Handler exceptions are traced, so logging never
        /// throws back into the caller.
        /// </summary>
        public void FireLog(string description)
        {
            ResultsBoardEventArgs arg = new ResultsBoardEventArgs("ResultsBoardControl::" + description);
            Monitor.Enter(EVENT_LOCK);
            try
            {
                LogEvent(this, arg);
            } catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(EVENT_LOCK);
            }
        }

        /// <summary>
        /// Builds "Type::Method()" from reflection, adding " : " and the exception message when one
        /// is given; FireLog then puts its own prefix in front.
        /// </summary>
        public void Log(MethodBase method, Exception ex)
        {
            if (ex == null)
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "()");
            }
            else
            {
                FireLog(method.ReflectedType.Name + "::" + method.Name + "() : " + ex.Message);
            }
        }

        #endregion

        #region FireFullScreenEvent

        /// <summary>
        /// Any exception from the handler call, including the one raised when nothing is attached,
        /// goes to ErrorHandler.Trace.
        /// </summary>
        private void FireFullScreenEvent()
        {
            Monitor.Enter(EVENT_LOCK);
            try
            {
                RequestForFullScreen(this, new ResultsBoardEventArgs());
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                Monitor.Exit(EVENT_LOCK);
            }
        }
        #endregion

        #region Refresh Results

        private void ClearUI()
        {
            // See http://msdn.microsoft.com/en-us/library/ms171728.aspx
            if (this.InvokeRequired)
            {
                this.Invoke(new DoClearUI(ClearUI));
                return;
            }

            rb_textBoxFinish.Text = "";
            rb_textBoxResults.Text = "";
        }

        /// <summary>
        /// Callers hold THREAD_LOCK. Any live shower is aborted and the boxes are cleared before a
        /// new one starts, so each control runs at most one ResultsShowerThread. localDb must be
        /// bound, since its clubs and timing accuracy are read here.
        /// </summary>
        private void StartResultsShowerThread()
        {
            if (resultsShowerThread != null && resultsShowerThread.IsAlive)
            {
                resultsShowerThread.Abort();
                resultsShowerThread = null;
                ClearUI();
            }

            // Settings are reread from the settings file on every start, which is how changes made
            // in the settings dialog reach the board.
            ResultsBoardSettings settings = ResultsBoardSettings.CreateSettings();
            // Danish club match options only stay on under language code "da"; under any other
            // code they are switched off and saved back, so the stored settings change too.
            if (languageCode != "da")
            {
                if (settings.ShowDanishClubMatchResults || settings.ShowDanishClubMatchCourses)
                {
                    settings.ShowDanishClubMatchResults = false;
                    settings.ShowDanishClubMatchCourses = false;
                    settings.Save();
                }
            }

            longClubNames = settings.ShowLongClubNames;
            ResultsShowerThread shower = new ResultsShowerThread(settings, this, this, languageCode,
                                                        applicationStartupPath, localDb.runnerRegisterClubs, printLayouts,
                                                        localDb.timingAccuracy,
                                                        IncludeOutsidersInResults, IncludeOutsidersText, competition,
                                                        serverIpAddress);
            resultsShowerThread = new Thread(shower.Start);
            // A background thread, so it doesn't keep the process alive once the foreground
            // threads end.
            resultsShowerThread.IsBackground = true;
            resultsShowerThread.Start();

        }

        /// <summary>
        /// Called from NewResults under THREAD_LOCK. Persons not in the class's shown-id list
        /// become finish lines, and then the list is replaced with the class's current finished
        /// ids. A failure on one line is logged and the remaining lines still go out.
        /// </summary>
        private void ShowNewResults(CategoryPrints cp)
        {
            try
            {
                Person[] persons = null;
                if (shownCompetitors.ContainsKey(cp))
                {
                    persons = cp.GetPersonsNotInList(shownCompetitors[cp]);
                } else
                {
                    List<int> emptyList = new List<int>();
                    persons = cp.GetPersonsNotInList(emptyList);
                }

                if (persons != null)
                {
                    foreach (Person p in persons)
                    {
                        try
                        {
                            string line = ResultFormatter.FormatNewResultLine(cp, p, IncludeOutsidersInResults,
                                                                              this, longClubNames,
                                                                              localDb.timingAccuracy);
                            ShowNewResult(line);
                        } catch (Exception ex)
                        {
                            FireLog("ShowNewResults line error() " + ex.Message);
                        }
                    }
                    // Updated only when GetPersonsNotInList returned an array; a null result
                    // leaves the shown list as it was.
                    if (shownCompetitors.ContainsKey(cp))
                    {
                        shownCompetitors[cp] = cp.GetFinishedIds();
                    } else
                    {
                        shownCompetitors.Add(cp, cp.GetFinishedIds());
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog("ShowNewResults() " + ex.Message);
            }
        }

        /// <summary>
        /// Prepends the new line and keeps at most five older lines, so the box shows up to six.
        /// Example: with seven lines shown, the new line plus the five newest old ones remain and
        /// the two oldest drop off.
        /// </summary>
        private void ShowNewResult(string line)
        {
            // See http://msdn.microsoft.com/en-us/library/ms171728.aspx
            if (this.InvokeRequired)
            {
                this.Invoke(new DoShowNewResult(ShowNewResult), new Object[] { line });
                return;
            }

            try
            {
                string newLine = Utilities.NewLine();
                // RemoveEmptyEntries drops the empty piece after the trailing newline that ends
                // each line.
                string[] oldLines = rb_textBoxFinish.Text.Split(new string[] { newLine },
                                                        StringSplitOptions.RemoveEmptyEntries);
                rb_textBoxFinish.Text = line + newLine;
                if (oldLines != null)
                {
                    for (int i = 0; i < oldLines.Length; i++)
                    {
                        rb_textBoxFinish.Text += oldLines[i] + newLine;
                        // i == 4 is the fifth old line kept; breaking here caps the history.
                        if (i == 4)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireLog("ShowNewResult() " + ex.Message);
            }
        }

        /// <summary>
        /// An empty string shows the localized waiting text instead of a blank box.
        /// </summary>
        public void ShowResults(string results)
        {
            // See http://msdn.microsoft.com/en-us/library/ms171728.aspx
            if (this.InvokeRequired)
            {
                this.Invoke(new DoShowResults(ShowResults), new Object[] { results });
                return;
            }

            lock (THREAD_LOCK)
            {
                try
                {
                    if (results == "")
                    {
                        rb_textBoxResults.Text = GetString("WAITING_FOR_RESULTS.Text");
                    }
                    else
                    {
                        rb_textBoxResults.Text = results;
                    }
                }
                catch (Exception ex)
                {
                    FireLog("ShowResults() " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds a new MatchHandler from the current database on each call; returns null if
        /// construction throws.
        /// </summary>
        public MatchHandler GetMatchHandler()
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    return new MatchHandler(localDb);
                }
                catch (Exception ex)
                {
                    FireLog("GetMatchHandler() " + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// When categories is null, for example after TurnClientOff, the access throws, the catch
        /// logs it and 0 is returned.
        /// </summary>
        public int GetCategoryCount()
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    return categories.Count;
                }
                catch (Exception ex)
                {
                    FireLog("GetCategoryCount() " + ex.Message);
                }
            }
            return 0;
        }

        public int GetCourseCount()
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    return localDb.courses.Count;
                } catch (Exception ex)
                {
                    FireLog("GetCourseCount() " + ex.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// A missing list or an out-of-range index gives null without any log entry.
        /// </summary>
        public CategoryPrints GetCategoryPrints(int index)
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    if (categories != null && index >= 0 && index < categories.Count)
                    {
                        return categories[index];
                    }
                }
                catch (Exception ex)
                {
                    FireLog("GetCategoryPrints() " + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// The index follows the enumeration order of localDb.courses.Values, and ElementAt walks
        /// from the start on every call.
        /// </summary>
        public Course GetCourse(int index)
        {
            lock (THREAD_LOCK)
            {
                try
                {
                    if (localDb != null && index >= 0 && index < this.localDb.courses.Count)
                    {
                        return localDb.courses.Values.ElementAt(index);
                    }
                }
                catch (Exception ex)
                {
                    FireLog("GetCourse() " + ex.Message);
                }
            }
            return null;
        }

        #endregion

    }
}
