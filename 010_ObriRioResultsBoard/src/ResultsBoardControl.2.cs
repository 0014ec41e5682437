/*
 * Shows live competition results: the control keeps the CategoryPrints it has received, tells the
 * caller which categories to fetch by comparing timestamps, and pushes each newly finished
 * competitor into a short finish list. A background ResultsShowerThread, started once new
 * categories arrive, fills the main results box through ShowResults. TurnClientOn must run first
 * to supply the competition data, NewResults then feeds categories in, and TurnClientOff(false)
 * stops the thread and clears all state. Shared state is guarded by the static THREAD_LOCK, event
 * raising by EVENT_LOCK and language lookups by LANGUAGE_LOCK. Writes to the text boxes from other
 * threads are marshalled to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
using ObriRio.LanguageHandling;
using ObriRio.DanishClubMatch;

namespace ObriRio.ResultsBoard
{
    public partial class ResultsBoardControl : UserControl, IResultsVisualizer, ILanguageProvider, ILogProvider
    {
        #region EventHandling
        /// <summary>
        /// Static, so one lock is shared by every instance of the control; it guards categories,
        /// shownCompetitors, localDb and the shower thread.
        /// </summary>
        public static Object THREAD_LOCK = new Object();
        /// <summary>
        /// Taken only while raising LogEvent or RequestForFullScreen, so handlers of the two events
        /// never run at the same time.
        /// </summary>
        public static Object EVENT_LOCK = new Object();
        /// <summary>
        /// Taken by GetLanguageCode and GetString around reads of languageCode and the handler.
        /// </summary>
        public static Object LANGUAGE_LOCK = new Object();
        /// <summary>
        /// Event data for both events; errorText starts empty, so the parameterless constructor
        /// gives an empty message, as used by the full-screen request.
        /// </summary>
        public class ResultsBoardEventArgs : EventArgs
        {
            public string errorText = "";
            public Exception ex = null;
            
            public ResultsBoardEventArgs()
            {

            }

            public ResultsBoardEventArgs(string errorText)
            {
                this.errorText = errorText;
            }
        }

        public delegate void ResultsBoardEventHandler(object sender, ResultsBoardEventArgs e);
        private event ResultsBoardEventHandler RequestForFullScreenEvent;
        /// <summary>
        /// Subscriptions go to a private backing event, so only FireFullScreenEvent raises it.
        /// </summary>
        public event ResultsBoardEventHandler RequestForFullScreen
        {
            add { RequestForFullScreenEvent += value; }
            remove { RequestForFullScreenEvent -= value; }
        }
        private event ResultsBoardEventHandler LogEventEvent;
        /// <summary>
        /// Receives every message passed to FireLog, each prefixed with the class name.
        /// </summary>
        public event ResultsBoardEventHandler LogEvent
        {
            add { LogEventEvent += value; }
            remove { LogEventEvent -= value; }
        }

        #endregion

        #region DefaultValue
        /// <summary>
        /// Read when a shower thread is created and for each new finish line, so the thread sees a
        /// change only after it is restarted.
        /// </summary>
        public bool IncludeOutsidersInResults{get;set;}
        public string IncludeOutsidersText { get; set; }
        /// <summary>
        /// Set by TurnClientOn and TurnClientOff; when false, NewResults returns at once and the
        /// settings dialog does not restart the thread.
        /// </summary>
        public bool IsRunning { get; set; }
        #endregion
        private LanguageHandler langHandler = null;
        private string languageCode = null;
        /// <summary>
        /// Category to ids already printed in the finish box; lookups depend on CategoryPrints
        /// equality, because a newly received object replaces the stored one.
        /// </summary>
        private Dictionary<CategoryPrints, List<int>> shownCompetitors = null;
        /// <summary>
        /// Categories received so far, in arrival order; GetCategoryPrints indexes into this list.
        /// </summary>
        private List<CategoryPrints> categories = null;
        /// <summary>
        /// Current background shower, or null when none has been started or it was stopped.
        /// </summary>
        private System.Threading.Thread resultsShowerThread = null;
        private Competition competition = null;
        private LocalCompetitionData localDb = null;
        /// <summary>
        /// Copied from the settings each time the thread starts and used when formatting finish
        /// lines.
        /// </summary>
        private bool longClubNames = false;
        private Dictionary<string, Dictionary<int, int[]>> printLayouts = null;
        private string applicationStartupPath = null;
        /// <summary>
        /// SystemColors.Control is the default and is treated by UpdateBackColor as having no
        /// custom colour.
        /// </summary>
        private System.Drawing.Color backColor = System.Drawing.SystemColors.Control;
        private System.Drawing.Color textColor = System.Drawing.Color.Black;
        
        private string serverIpAddress = "";
        public ResultsBoardControl()
        {
            InitializeComponent();
        }

        public System.Drawing.Color BackGroundColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                UpdateBackColor();
            }
        }
        public System.Drawing.Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                UpdateTextColor();
            }
        }
        /// <summary>
        /// With the default Control colour both read-only boxes are set to white; any other colour
        /// is copied to both boxes and the control.
        /// </summary>
        private void UpdateBackColor()
        {
            this.BackColor = backColor;
            if (backColor == SystemColors.Control)
            {
                this.rb_textBoxFinish.BackColor = System.Drawing.Color.White;
                this.rb_textBoxResults.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.rb_textBoxFinish.BackColor = this.BackColor;
                this.rb_textBoxResults.BackColor = this.BackColor;
            }
        }

        private void UpdateTextColor()
        {
            this.rb_textBoxFinish.ForeColor = this.textColor;
            this.rb_textBoxResults.ForeColor = this.textColor;
        }

        /// <summary>
        /// Returns an empty string on success or a message on failure; it stores the data but does
        /// not start the thread, which NewResults starts when the first new category arrives.
        /// </summary>
        public string TurnClientOn(LocalCompetitionData localDb, string applicationStartupPath, string serverIpAddress, Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    // Relay competitions are refused before any field is changed.
                    if (localDb.competitionType == CompetitionType.Relay)
                        return "Tulostaulu ei valitettavasti tue vielä Viesti-kilpailuja.\r\nResults Board doesn't yet support Relay competitions.";
                    this.localDb = localDb;
                    this.printLayouts = printLayouts;
                    this.applicationStartupPath = applicationStartupPath;
                    this.serverIpAddress = serverIpAddress;
                    competition = Competition.GetCompetition(this.localDb);
                    // Received categories survive a reconnect only when their count matches: 12
                    // kept and 12 in localDb keeps them and their timestamps, so
                    // GetInterestingResults can skip up-to-date ones; 13 starts empty lists.
                    if (categories == null || categories.Count != localDb.categories.Count)
                    {
                        categories = new List<CategoryPrints>();
                        shownCompetitors = new Dictionary<CategoryPrints, List<int>>();
                    }
                    IsRunning = true;
                    return "";
                }
                catch (Exception e)
                {
                    // On failure every stored field is cleared, but IsRunning keeps its previous
                    // value.
                    categories = null;
                    shownCompetitors = null;
                    this.localDb = null;
                    competition = null;
                    this.applicationStartupPath = "";
                    this.printLayouts = null;

                    FireLog("TurnClientOn() " + e.Message);
                    return e.Message;
                }
            }
        }
        /// <summary>
        /// IsRunning becomes false in every case; with localDbUpdate true nothing else is touched,
        /// so the thread and received data stay for a following TurnClientOn.
        /// </summary>
        public void TurnClientOff(bool localDbUpdate)
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                IsRunning = false;
                try
                {
                    if (!localDbUpdate)
                    {
                        if (resultsShowerThread != null)
                        {
                            try
                            {
                                // Exceptions from aborting are swallowed so the rest of the state
                                // is still cleared.
                                resultsShowerThread.Abort();
                            }
                            catch { }
                            resultsShowerThread = null;
                        }
                        categories = null;
                        shownCompetitors = null;
                        this.localDb = null;
                        competition = null;
                        applicationStartupPath = "";
                        printLayouts = null;
                        ClearUI();
                    }
                }
                catch (Exception e) 
                {
                	FireLog("TurnClientOff() "+e.Message);
                }
            }
        }

        /// <summary>
        /// serverData maps category names to server timestamps; the result lists names to fetch in
        /// full, or null when nothing is needed.
        /// </summary>
        public FetchData[] GetInterestingResults(Dictionary<string, long> serverData)
        {
            if (serverData == null || serverData.Count < 1)
                return null;

            // Working on a copy lets known names be removed without changing the caller's
            // dictionary.
            Dictionary<string, long> clientData = new Dictionary<string, long>(serverData);
            List<FetchData> requestForResult = new List<FetchData>();
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    if (categories != null)
                    {
                        long timeStamp = 0;
                        foreach (CategoryPrints c in categories)
                        {
                            if (clientData.TryGetValue(c.Name, out timeStamp))
                            {
                                clientData.Remove(c.Name);
                                // Example: server {A:5, B:9, C:1}, client A at 5 and B at 7 gives
                                // B (9 > 7); A is current and is skipped.
                                if (timeStamp > c.TimeStamp)
                                {
                                    requestForResult.Add(new FetchData(DataStatus.Types.RESULTS_FULL, c.Name));
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                	FireLog("GetInterestingResults() "+e.Message);
                }
            }
            // Names left here were never received, such as C in the example, so they are requested
            // too; with no categories at all every name is requested.
            foreach (string categoryName in clientData.Keys)
            {
                requestForResult.Add(new FetchData(DataStatus.Types.RESULTS_FULL, categoryName));
            }
            
            if (requestForResult.Count > 0)
                return requestForResult.ToArray();
            else
                return null;
        }

        /// <summary>
        /// Known categories are replaced and their new finishers printed; unknown ones are added
        /// and the shower thread is restarted once after the whole batch.
        /// </summary>
        public void NewResults(List<CategoryPrints> results)
        {
            if (!IsRunning)
                return;
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    bool newCategory = false;
                    if (results != null && categories != null)
                    {
                        int index;
                        List<int> idList;
                        foreach (CategoryPrints cp in results)
                        {
                            // IndexOf relies on CategoryPrints equality to match a freshly
                            // received object to the stored one.
                            index = this.categories.IndexOf(cp);
                            if (index >= 0)
                            {
                                this.categories[index] = cp;
                                ShowNewResults(cp);
                            }
                            else
                            {
                                newCategory = true;
                                this.categories.Add(cp);

                                // Marking current finishers as shown keeps everyone already
                                // finished when a category first arrives out of the finish box.
                                idList = cp.GetFinishedIds();
                                if (idList != null && idList.Count > 0)
                                {
                                    if (shownCompetitors.ContainsKey(cp))
                                        shownCompetitors[cp] = idList;
                                    else
                                        shownCompetitors.Add(cp, idList);
                                }
                            }
                        }
                    }
                    if (newCategory)
                        StartResultsShowerThread();
                }
                catch (Exception e)
                {
                	FireLog("NewResults() "+e.Message);
                }
            }
        }

        /// <summary>
        /// The dialog is modal and opened while THREAD_LOCK is held, so other threads needing that
        /// lock wait until it closes; on OK while running the thread restarts and reads the saved
        /// settings.
        /// </summary>
        private void rb_buttonSettings_Click(object sender, EventArgs e)
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    ResultsBoardSettingsForm rbsf = new ResultsBoardSettingsForm(this.langHandler, this.languageCode);
                    // A null handler throws here, and the exception is logged.
                    langHandler.ChangeLanguage(rbsf, languageCode);
                    DialogResult result = rbsf.ShowDialog();
                    if (result == DialogResult.OK && IsRunning)
                    {
                        StartResultsShowerThread();
                    }
                }
                catch (Exception ex)
                {
                	FireLog("rb_buttonSettings_Click() "+ex.Message);
                }
            }
        }

        private void rb_buttonMaximize_Click(object sender, EventArgs e)
        {
            FireFullScreenEvent();
        }

        /// <summary>
        /// The handler is replaced on every call, and the code is stored in both branches.
        /// </summary>
        public void SetLanguage(LanguageHandler langHandler, string languageCode)
        {
            this.langHandler = langHandler;
            if (((this.languageCode != null) && (this.languageCode != languageCode)) ||
                ((this.languageCode == null) && (languageCode != null)))
            {
                // Uusi kieli, joten nyt pitää mennä rajapinnan läpi
                this.languageCode = languageCode;
                SetLanguage();
            }
            else
            {
                this.languageCode = languageCode;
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
        /// Looks names up in the "Stringtable" section; returns an empty string when there is no
        /// handler or the lookup throws, the latter being logged.
        /// </summary>
        public string GetString(string name)
        {
            lock (LANGUAGE_LOCK)
            {
                try
                {
                    if (langHandler == null)
                        return "";
                    return langHandler.GetLanguageString("Stringtable", name, languageCode);
                }
                catch (Exception e)
                {
                    FireLog("GetString() " + e.Message);
                }
                return "";
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public string GetFormString(string formName, string name)
        {
            // Not supported in ResultsBoard
            throw new NotSupportedException();
        }

        /// <summary>
        /// Does nothing until SetLanguage has supplied a handler.
        /// </summary>
        public void ChangeLanguage(Form dlg)
        {
            if (langHandler == null)
                return;
            langHandler.ChangeLanguage(dlg, languageCode);
        }

        /// <summary>
        /// Exceptions raised while calling handlers, including when none is attached, go to
        /// ErrorHandler.Trace and do not reach the caller.
        /// </summary>
        public void FireLog(string description)
        {
            ResultsBoardEventArgs ea = new ResultsBoardEventArgs("ResultsBoardControl::" + description);
            lock (ResultsBoardControl.EVENT_LOCK)
            {
                try
                {
                    LogEventEvent(this, ea);
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }

        /// <summary>
        /// Raised by the maximize button; as in FireLog, a missing subscriber ends in
        /// ErrorHandler.Trace.
        /// </summary>
        private void FireFullScreenEvent()
        {
            lock (ResultsBoardControl.EVENT_LOCK)
            {
                try
                {
                    RequestForFullScreenEvent(this, new ResultsBoardEventArgs());
                }
                catch (Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has emptied both boxes.
        /// </summary>
        private void ClearUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoClearUI(ClearUI), new object[] { });
            }
            else
            {
                this.rb_textBoxFinish.Text = "";
                this.rb_textBoxResults.Text = "";
            }
        }

        /// <summary>
        /// Callers hold THREAD_LOCK; a live thread is aborted and the boxes cleared before a new
        /// thread is built from freshly loaded settings.
        /// </summary>
        private void StartResultsShowerThread()
        {
            if (resultsShowerThread != null && resultsShowerThread.IsAlive)
            {
                resultsShowerThread.Abort();
                resultsShowerThread = null;
                ClearUI();
            }

            ResultsBoardSettings rbs = ResultsBoardSettings.CreateSettings();
            // Outside Danish the Danish club match options are switched off, and saved only if one
            // of them was on.
            if (languageCode != "da")
            {
                if (rbs.ShowDanishClubMatchResults || rbs.ShowDanishClubMatchCourses)
                {
                    rbs.ShowDanishClubMatchResults = false;
                    rbs.ShowDanishClubMatchCourses = false;
                    rbs.Save();
                }
            }
            longClubNames = rbs.ShowLongClubNames;
            // Reads localDb fields, so TurnClientOn must have stored the data first.
            ResultsShowerThread rst = new ResultsShowerThread(rbs, this, this, languageCode, applicationStartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.timingAccuracy, IncludeOutsidersInResults, IncludeOutsidersText, competition, serverIpAddress);
            resultsShowerThread = new System.Threading.Thread(new System.Threading.ThreadStart(rst.Start));
            // A background thread does not keep the process alive when the application exits.
            this.resultsShowerThread.IsBackground = true;
            resultsShowerThread.Start();
        }

        /// <summary>
        /// Prints each person not yet in the shown list, then replaces that list with the current
        /// finished ids; one bad line is logged and the rest continue.
        /// </summary>
        private void ShowNewResults(CategoryPrints cp)
        {
            try
            {
                Person[] allPrints = null;
                if (shownCompetitors.ContainsKey(cp))
                    allPrints = cp.GetPersonsNotInList(shownCompetitors[cp]);
                else
                    allPrints = cp.GetPersonsNotInList(new List<int>());

                // With a null result the shown list is left as it was.
                if (allPrints != null)
                {
                    string toBeShown = "";
                    foreach (Person p in allPrints)
                    {
                        try
                        {
                            toBeShown = ResultFormatter.FormatNewResultLine(cp, p, IncludeOutsidersInResults, this, longClubNames, localDb.timingAccuracy);
                            ShowNewResult(toBeShown);
                        }
                        catch (Exception e)
                        {
                        	FireLog("ShowNewResults line error() "+e.Message);
                        }
                    }
                    if (shownCompetitors.ContainsKey(cp))
                        shownCompetitors[cp] = cp.GetFinishedIds();
                    else
                        shownCompetitors.Add(cp, cp.GetFinishedIds());
                }
            }
            catch (Exception e)
            {
            	FireLog("ShowNewResults() "+e.Message);            	
            }
        }

        /// <summary>
        /// Puts the new line on top followed by at most five earlier lines: with L1 to L6 shown,
        /// adding N leaves N and L1 to L5.
        /// </summary>
        private void ShowNewResult(string line)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoShowNewResult(ShowNewResult), new object[] { line });
            }
            else
            {
                try
                {
                    string newLine = Utilities.NewLine();
                    string t = this.rb_textBoxFinish.Text;
                    // Empty entries are dropped, so the trailing newline adds no blank line.
                    string[] lines = t.Split(new string[] { newLine }, StringSplitOptions.RemoveEmptyEntries);
                    this.rb_textBoxFinish.Text = line + newLine;
                    if (lines != null)
                    {
                        for (int i = 0; i < lines.Length; i++)
                        {
                            this.rb_textBoxFinish.Text += lines[i] + newLine;
                            if (i == 4)
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                	FireLog("ShowNewResult() "+e.Message);
                }
            }
        }

        private delegate void DoShowNewResult(string line);

        /// <summary>
        /// Called through Invoke when on another thread; takes THREAD_LOCK on the UI thread before
        /// writing.
        /// </summary>
        public void ShowResults(string results)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoShowResults(ShowResults), new object[]{results});
            }
            else
            {
                lock (ResultsBoardControl.THREAD_LOCK)
                {
                    try
                    {
                        // An empty string shows the localized waiting text instead of a blank box.
                        if (results == "")
                            this.rb_textBoxResults.Text = GetString("WAITING_FOR_RESULTS.Text");
                        else
                            this.rb_textBoxResults.Text = results;
                    }
                    catch (Exception e)
                    {
                    	FireLog("ShowResults() "+e.Message);
                    }
                }
            }
        }
        private delegate void DoClearUI();
        private delegate void DoShowResults(string results);

        /// <summary>
        /// Builds a new MatchHandler from localDb on each call; returns null when construction
        /// throws.
        /// </summary>
        public MatchHandler GetMatchHandler()
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    return new MatchHandler(localDb);
                }
                catch (Exception e)
                {
                	FireLog("GetMatchHandler() "+e.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// With no categories the access throws, which is logged, and 0 is returned.
        /// </summary>
        public int GetCategoryCount()
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    return categories.Count;
                }
                catch (Exception e)
                {
                	FireLog("GetCourseCount() "+e.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// With no localDb the access throws, which is logged, and 0 is returned.
        /// </summary>
        public int GetCourseCount()
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    return localDb.courses.Count;
                }
                catch (Exception e)
                {
                	FireLog("GetCourseCount() "+e.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an index outside the list or when no categories exist.
        /// </summary>
        public CategoryPrints GetCategoryPrints(int index)
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    if (categories != null && index >= 0 && index < categories.Count)
                        return categories[index];
                }
                catch (Exception e)
                {
                	FireLog("GetCategoryPrints() "+e.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// The index counts positions in the Values enumeration of courses, walked by ElementAt,
        /// not keys.
        /// </summary>
        public Course GetCourse(int index)
        {
            lock (ResultsBoardControl.THREAD_LOCK)
            {
                try
                {
                    if (localDb != null && index >= 0 && index < localDb.courses.Count)
                        return localDb.courses.Values.ElementAt(index);
                }
                catch (Exception e)
                {
                	FireLog("GetCourse() "+e.Message);
                }
            }
            return null;
        }
    }
}
