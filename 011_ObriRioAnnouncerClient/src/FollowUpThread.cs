/*
 * Tracks one selected competitor on a background loop and sends the observer a text view of where
 * they stand. FollowPerson sets or clears the target. NewResults swaps in a fresher category
 * snapshot whenever it contains that person. Start wakes every 200 ms and builds the text under
 * the lock. In personal mode, a runner still out on the course is temporarily entered as a
 * finisher with a projected time, so the list shows where they would place now. In relay mode, the
 * leg time view is printed instead. Text reaches the observer only when it differs from the last
 * text sent.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;

namespace ObriRio.AnnouncerClient
{
    public class FollowUpThread
    {
        #region FollowType enumerator

        public enum FollowUpTypes
        {
            EPersonal=0,
            ERelay=1
        }
        #endregion

        #region Private Vars

        private IDataObserver _observer = null;

        private readonly object _lockobject = new object();

        private PrintHandler _ph;

        private Competition _competition;

        private string _cannotFollowText  = "";

        private bool _includeOutsiders;

        private string _outsidersText;

        /// <summary>
        /// The target and its snapshot are read and written only under _lockobject, shared between
        /// the caller's thread and the Start loop.
        /// </summary>
        private Person _followUpPerson        = null;
        private CategoryPrints _personsCp     = null;
        /// <summary>
        /// Set when a new snapshot or target arrives; cleared once the finished-runner list has
        /// been rendered.
        /// </summary>
        private bool _resultsUpdated          = false;

        private Dictionary<int, Category> _categories = null;

        /// <summary>
        /// Passed to the relay leg time print so it knows whether the runner is on the first leg.
        /// </summary>
        private bool _followUpPersonIsInFirstLeg = false;
        private FollowUpTypes _followUpType = FollowUpTypes.EPersonal;

        private ILogProvider _log = null;

        /// <summary>
        /// Set when the target is cleared, so the next pass sends an empty text once to blank the
        /// display.
        /// </summary>
        private bool _doCleanup = false;

        #endregion

        #region Public methods

        public FollowUpThread(IDataObserver observer,
                              Dictionary<int, Category> categories,
                              string languageCode,
                              string applicationStartupPath,
                              Dictionary<string, string> clubs,
                              Dictionary<string, Dictionary<int, int[]>> printLayouts,
                              string licenseOwner,
                              Competition competition,
                              bool includeOutsiders,
                              string outsidersText,
                              string cannotFollowText,
                              FollowUpTypes followUpType,
                              ILogProvider log)
        {
            _observer = observer;
            _categories = categories;
            PrintEngine pe = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, licenseOwner, log);
            _ph = new PrintHandler(pe, null, PrintMedias.EHtml, languageCode, applicationStartupPath, 
                                   clubs, printLayouts, competition.GetTimingAccuracy());
            _competition = competition;
            _includeOutsiders = includeOutsiders;
            _outsidersText = outsidersText;
            _cannotFollowText = cannotFollowText;
            _followUpType = followUpType;
            _log = log;
        }

        /// <summary>
        /// Sets the target and forces a re-render. If either the person or the snapshot is null,
        /// the target is cleared completely and a one-time cleanup is scheduled instead.
        /// </summary>
        public void FollowPerson(Person p, CategoryPrints personsCp, bool followUpPersonIsInFirstLeg)
        {
            lock (_lockobject)
            {
                if (p == null)
                {
                    Log("FollowPerson null");
                }
                else
                {
                    Log("FollowPerson "+p.Name);
                }
                _followUpPerson = p;
                _personsCp = personsCp;
                _resultsUpdated = true;
                _followUpPersonIsInFirstLeg = followUpPersonIsInFirstLeg;
                if (p == null || personsCp == null)
                {
                    _followUpPerson = null;
                    _personsCp = null;
                    _resultsUpdated = false;
                    _doCleanup = true;
                }
            }
        }

        /// <summary>
        /// Only snapshots containing the followed person are accepted; others are ignored. The
        /// field is passed by ref, so Contains may replace _followUpPerson with the snapshot's
        /// instance. Exceptions are swallowed.
        /// </summary>
        public void NewResults(CategoryPrints cp)
        {
            try
            {
                lock (_lockobject)
                {
                    if (_followUpPerson != null)
                    {
                        Person updatedPerson;
                        if (cp.Contains(_followUpPerson, out updatedPerson))
                        {
                            _followUpPerson = updatedPerson;
                            _personsCp = cp;
                            _resultsUpdated = true;
                            Log("NewResults");
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Endless render loop for a dedicated thread. old holds the last text sent. count produces
        /// a liveness log line every 300 passes, which is about 60 seconds at 200 ms each.
        /// </summary>
        public void Start()
        {
            try
            {
                var count = 0;
                string old = "";
                string printText = "";
                int highlightPos = 0;
                int highlightLength = 0;
                bool highlightResult = false;
                bool updated = false;
                while (true)
                {
                    //Sleep for .2 seconds
                    Thread.Sleep(200);

                    count++;
                    if (count >= 300)
                    {
                        count = 0;
                        Log("FollowUpThread still alive");
                    }

                    lock (_lockobject)
                    {
                        // Reset on every pass so that no text or highlight from a previous pass is
                        // sent again.
                        printText = "";
                        highlightPos = 0;
                        highlightLength = 0;
                        highlightResult = false;
                        updated = false;
                        if (_followUpPerson != null)
                        {
                            if (_followUpType == FollowUpTypes.EPersonal)
                            {
                            // An unknown category gives "ERROR", and a category not in Timing mode
                            // gives the cannot-follow text; both checks repeat in the relay
                            // branch.
                            if (!_categories.ContainsKey(_followUpPerson.CategoryId))
                            {
                                printText = "ERROR";
                                updated = true;
                            }
                            else if (_categories[_followUpPerson.CategoryId].TimingMode != Category.TIMING_TYPE_ZERO_BEFORE_START_TIME_FROM_COMPUTER)
                            {
                                printText = _cannotFollowText;
                                updated = true;
                            }
                            else
                            {
                                // A runner still in Open is re-rendered on every pass, because the
                                // projected time moves with the clock.
                                if (_personsCp.Open.Contains(_followUpPerson))
                                {
                                    var ts = DateTime.Now.TimeOfDay;
                                    var op = _personsCp.GetOpenPerson(_competition.StartTime, ts, _followUpPerson);
                                    var text = "";

                                    var list = new CategoryPrints[1];
                                    // The person's status and result time are overwritten with the
                                    // projection, added to the snapshot through AddTemp for the
                                    // print, and then removed again through RestoreTemp.
                                    _followUpPerson.CheckingStatus = (int)PersonRaceStatus.OK;
                                    _followUpPerson.ResultTime = op.TimeWouldBe;
                                    _personsCp.AddTemp(_followUpPerson);
                                    list[0] = _personsCp;

                                    _ph.PrintAllFinished(list, _competition, false, "", false, false, true, true, false, 
                                                         out text, _includeOutsiders, _outsidersText, _followUpPerson, 
                                                         false, false, false);

                                    _personsCp.RestoreTemp(_followUpPerson);

                                    // The highlight offset is measured in the text with newlines
                                    // removed. The opening marker becomes ">" and the closing
                                    // marker is dropped. For example, with t =
                                    // "Cat<highlight>Ann</highlight>", position is 3, position2 is
                                    // 17, and the length is 17 - 3 - 11 = 3. highlightResult stays
                                    // false on this running-runner path.
                                    text = _personsCp.Name + "\n" + text;
                                    var t = text.Replace("\n", "");
                                    var position = t.IndexOf("<highlight>");
                                    var position2 = t.IndexOf("</highlight>");
                                    if (position >= 0 && position2 >= 0 && position2 > position)
                                    {
                                        text = text.Replace("<highlight>", ">");
                                        text = text.Replace("</highlight>", "");
                                        printText = text;
                                        highlightPos = position;
                                        highlightLength = position2 - position - "<highlight>".Length;
                                        updated = true;
                                    }
                                    else
                                    {
                                        printText = text;
                                        updated = true;
                                    }

                                }
                                else
                                {
                                    // For a runner no longer in Open, the list is rebuilt only
                                    // after new data arrives, or while some runners in the
                                    // category have not finished.
                                    if (_resultsUpdated || _personsCp.FinishedCount != _personsCp.TotalCount)
                                    {
                                        var text = "";
                                        var list = new CategoryPrints[1];
                                        list[0] = _personsCp;

                                        _ph.PrintAllFinished(list, _competition, false, "", false, false, true, true, false, 
                                                             out text, _includeOutsiders, _outsidersText,
                                                             _followUpPerson, false, false, false);

                                        text = _personsCp.Name + "\n" + text;
                                        var t = text.Replace("\n", "");
                                        var position = t.IndexOf("<highlight>");
                                        var position2 = t.IndexOf("</highlight>");
                                        // Same marker handling as the running-runner case, but
                                        // highlightResult is set so the observer treats this as a
                                        // final result.
                                        if (position >= 0 && position2 >= 0 && position2 > position)
                                        {
                                            text = text.Replace("<highlight>", ">");
                                            text = text.Replace("</highlight>", "");
                                            printText = text;
                                            highlightPos = position;
                                            highlightLength = position2 - position - "<highlight>".Length;
                                            highlightResult = true;
                                            updated = true;
                                        }
                                        else
                                        {
                                            printText = text;
                                            highlightResult = true;
                                            updated = true;
                                        }

                                        _resultsUpdated = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!_categories.ContainsKey(_followUpPerson.CategoryId))
                            {
                                printText = "ERROR";
                                updated = true;
                            }
                            else if (_categories[_followUpPerson.CategoryId].TimingMode != Category.TIMING_TYPE_ZERO_BEFORE_START_TIME_FROM_COMPUTER)
                            {
                                printText = _cannotFollowText;
                                updated = true;
                            }
                            else
                            {
                                // Relay mode renders the leg time view on every pass; unchanged
                                // text is filtered out later by the comparison with old.
                                string text = "";
                                _ph.PrintRelayLegTime(_followUpPerson, _categories[_followUpPerson.CategoryId], _followUpPersonIsInFirstLeg, _competition, out text);
                                printText = text;
                                updated = true;
                            }
                        }
                    } else if (_doCleanup)
                        {
                            // printText is still empty here, so an empty text goes to the observer
                            // once, unless the last text sent was already empty.
                            updated = true;
                            _doCleanup = false;
                        }
                    }

                    if (updated)
                    {
                        updated = false;
                        // Identical renders are suppressed, so the 200 ms loop does not refresh
                        // the display with the same content.
                        if (old != printText)
                        {
                            _observer.ShowFollowUpResults(printText, highlightPos, highlightLength, highlightResult);
                            old = printText;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                try
                {
                    // Any exception escaping the loop ends the thread; only its message is logged.
                    Log(e.Message);
                }
                catch
                {
                }
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Does nothing without a log provider; messages are prefixed with the class name.
        /// </summary>
        private void Log(string message)
        {
            if (_log != null)
            {
                _log.FireLog("FollowUpThread() : "+message);
            }
        }

        #endregion
    }
}
