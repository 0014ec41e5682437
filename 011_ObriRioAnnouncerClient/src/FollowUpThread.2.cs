/*
 * Keeps an announcer display of one followed competitor up to date by polling every 500 ms.
 * Callers choose the person with FollowPerson and push refreshed category results with NewResults,
 * while Start runs as an endless loop that formats the current standing through a PrintHandler and
 * passes the text to the observer's ShowFollowUpResults. The followed person, that person's
 * category results, the first-leg flag and the update flag are shared state guarded by one lock.
 * In the normal branches, the loop releases that lock before calling the observer. Personal mode
 * renders the whole category list, and relay mode renders a single leg time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.LanguageHandler;

namespace ObriRio.AnnouncerClient
{
    public class FollowUpThread
    {
        /// <summary>
        /// EPersonal makes Start render the person's category result list; ERelay makes it render a
        /// relay leg time instead.
        /// </summary>
        public enum FollowUpTypes
        {
            EPersonal,
            ERelay
        }

        /// <summary>
        /// Guards followUpPerson, personsCp, resultsUpdated and followUpPersonIsInFirstLeg, which
        /// FollowPerson and NewResults write while Start's loop reads them.
        /// </summary>
        private object lockobject = new object();
        private IDataObserver observer;
        private PrintHandler ph;
        private Competition competition;
        private bool includeOutsiders;
        private string outsidersText;
        private Person followUpPerson;
        private Dictionary<int, Category> categories;
        private CategoryPrints personsCp;
        /// <summary>
        /// Set when new data arrives and cleared after a non-open person's list is shown, so a
        /// category whose entrants have all finished is redrawn only after a change.
        /// </summary>
        private bool resultsUpdated;
        private bool followUpPersonIsInFirstLeg;
        /// <summary>
        /// Shown instead of results when the person's category has a TimingMode other than 1.
        /// </summary>
        private string cannotFollowText = "";
        private FollowUpTypes followUpType = FollowUpTypes.EPersonal;

        /// <summary>
        /// The competition is read here for its timing accuracy, so it must not be null. The
        /// PrintHandler uses a direct printer engine with Preview media, and Start only takes
        /// formatted text from it through out parameters.
        /// </summary>
        public FollowUpThread(IDataObserver observer, Dictionary<int, Category> categories, string languageCode, string applicationStartupPath, Dictionary<string, string> clubs,
            Dictionary<string, Dictionary<int, int[]>> printLayouts, string licenseOwner, Competition competition, bool includeOutsiders, string outsidersText, string cannotFollowText, FollowUpTypes followUpType)
        {
            this.observer = observer;
            this.categories = categories;
            PrintEngine pe = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, licenseOwner, null);
            ph = new PrintHandler(pe, null, PrintMedias.Preview, languageCode, applicationStartupPath, clubs, printLayouts, competition.GetTimingAccuracy());
            this.competition = competition;
            this.includeOutsiders = includeOutsiders;
            this.outsidersText = outsidersText;
            this.cannotFollowText = cannotFollowText;
            this.followUpType = followUpType;
        }

        /// <summary>
        /// Replaces the followed person and that person's results, and sets resultsUpdated so the
        /// next poll redraws even if nothing else changed. Any exception is swallowed.
        /// </summary>
        public void FollowPerson(Person p, CategoryPrints personsCp, bool followUpPersonIsInFirstLeg)
        {
            Monitor.Enter(lockobject);

            try
            {
                this.followUpPerson = p;
                this.personsCp = personsCp;
                resultsUpdated = true;
                this.followUpPersonIsInFirstLeg = followUpPersonIsInFirstLeg;

                // A null person or null results stops following: all three fields are reset, so
                // Start's loop goes idle.
                if (p == null || personsCp == null)
                {
                    this.followUpPerson = null;
                    this.personsCp = null;
                    resultsUpdated = false;
                    // The display is cleared only after a 500 ms wait, the same interval as
                    // Start's polling, and the lock is held during the wait.
                    Thread.Sleep(500);
                    observer.ShowFollowUpResults("", 0, 0, false);
                }
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockobject);
            }
        }

        /// <summary>
        /// Adopts a refreshed category result set only when the followed person appears in it;
        /// otherwise the current personsCp stays. Exceptions, such as one from a null cp, are
        /// swallowed.
        /// </summary>
        public void NewResults(CategoryPrints cp)
        {
            Monitor.Enter(lockobject);

            try
            {
                // The field itself is the out argument, so it takes whatever instance Contains
                // writes, whichever value Contains returns.
                if (followUpPerson != null && cp.Contains(followUpPerson, out followUpPerson))
                {
                    this.personsCp = cp;
                    resultsUpdated = true;
                }
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(lockobject);
            }
        }

        /// <summary>
        /// Runs on the calling thread: each pass sleeps 500 ms, takes the lock and chooses one
        /// branch. It returns only when an exception escapes the per-pass handlers, such as a
        /// thread abort, which the runtime raises again at the end of each catch.
        /// </summary>
        public void Start()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(500);

                    string formattedresults;
                    CategoryPrints[] prints;

                    Monitor.Enter(lockobject);

                    // Records whether this pass still holds the lock, so the finally block exits
                    // it only when no branch has done so.
                    bool isLocked = true;

                    try
                    {
                        if (followUpPerson != null)
                        {
                            // A category id missing from the dictionary shows ERROR instead of
                            // results.
                            if (!categories.ContainsKey(followUpPerson.CategoryId))
                            {
                                Monitor.Exit(lockobject);
                                isLocked = false;
                                observer.ShowFollowUpResults("ERROR", 0, 0, false);
                            }
                            else if (categories[followUpPerson.CategoryId].TimingMode != 1)
                            {
                                Monitor.Exit(lockobject);
                                isLocked = false;
                                // A category whose TimingMode is not 1 is not rendered; the
                                // configured text is shown on every pass instead.
                                observer.ShowFollowUpResults(cannotFollowText, 0, 0, false);
                            }
                            else if (followUpType == FollowUpTypes.EPersonal)
                            {
                                // A person still in the Open list has no result yet. Their
                                // would-be time is inserted temporarily so the list shows where
                                // they would place now, and hasFinished is passed as false.
                                if (personsCp.Open.Contains(followUpPerson))
                                {
                                    TimeSpan now = DateTime.Now.TimeOfDay;
                                    // GetOpenPerson receives the competition start time and the
                                    // local clock's time of day and supplies the provisional
                                    // TimeWouldBe.
                                    OpenPerson openPerson = personsCp.GetOpenPerson(competition.StartTime, now, followUpPerson);
                                    prints = new CategoryPrints[1];
                                    followUpPerson.CheckingStatus = 1;
                                    followUpPerson.ResultTime = openPerson.TimeWouldBe;
                                    // AddTemp and RestoreTemp bracket the print, so the
                                    // provisional entry exists only while the text is formatted.
                                    // The lock is held throughout, so NewResults cannot run in
                                    // between.
                                    personsCp.AddTemp(followUpPerson);
                                    prints[0] = personsCp;
                                    // The followed person is passed so that the output can carry
                                    // the highlight tags ShowFormattedResults looks for.
                                    ph.PrintAllFinished(prints, competition, false, string.Empty, false, false, true, true, false, out formattedresults, includeOutsiders, outsidersText, followUpPerson, false, false, false);
                                    personsCp.RestoreTemp(followUpPerson);
                                    // The category name becomes the first line of the shown text.
                                    formattedresults = personsCp.Name + "\n" + formattedresults;
                                    Monitor.Exit(lockobject);
                                    isLocked = false;

                                    ShowFormattedResults(formattedresults, false);
                                }
                                else if (resultsUpdated || personsCp.FinishedCount != personsCp.TotalCount)
                                {
                                    // A person who is not in Open is redrawn on every pass while
                                    // the category still has unfinished entrants, or once after
                                    // fresh data, with hasFinished set to true.
                                    prints = new CategoryPrints[1];
                                    prints[0] = personsCp;
                                    ph.PrintAllFinished(prints, competition, false, string.Empty, false, false, true, true, false, out formattedresults, includeOutsiders, outsidersText, followUpPerson, false, false, false);
                                    formattedresults = personsCp.Name + "\n" + formattedresults;
                                    Monitor.Exit(lockobject);
                                    isLocked = false;

                                    ShowFormattedResults(formattedresults, true);

                                    resultsUpdated = false;
                                }
                                else
                                {
                                    // Nothing changed and the whole category has finished, so the
                                    // display is left as it is.
                                    Monitor.Exit(lockobject);
                                    isLocked = false;
                                }
                            }
                            else
                            {
                                string result;
                                // Relay mode formats the leg time from the person's category and
                                // leg flag on every pass, with no change check.
                                ph.PrintRelayLegTime(followUpPerson, categories[followUpPerson.CategoryId], followUpPersonIsInFirstLeg, competition, out result);
                                Monitor.Exit(lockobject);
                                observer.ShowFollowUpResults(result, 0, 0, false);
                            }
                        }
                        else
                        {
                            Monitor.Exit(lockobject);
                            isLocked = false;
                        }
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // Reporting the error is itself guarded, so a failing observer does not
                        // end the loop.
                        try
                        {
                            observer.ShowFollowUpResults("ERROR: " + ex.Message, 0, 0, false);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        // Covers exceptions thrown while the lock was held, so the next pass can
                        // take it again.
                        if (isLocked)
                        {
                            try
                            {
                                Monitor.Exit(lockobject);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                try
                {
                    // An exception here has already ended the loop; the observer gets one attempt
                    // to show it.
                    observer.ShowFollowUpResults("ERROR: " + ex.Message, 0, 0, false);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Turns highlight tags in the formatted text into a start index and length for the
        /// observer. Both numbers are measured in a copy with the newlines removed, while the text
        /// passed on keeps its newlines, has the opening tag replaced by '&gt;' and the closing tag
        /// removed. Example: 'ab&lt;highlight&gt;xyz&lt;/highlight&gt;' gives start 2 and length 16
        /// - 2 - 11 = 3, the length of 'xyz'.
        /// </summary>
        private void ShowFormattedResults(string formattedresults, bool hasFinished)
        {
            string temp = formattedresults.Replace("\n", "");

            int cutOffIndex = temp.IndexOf("<highlight>");
            int cutOffIndex2 = temp.IndexOf("</highlight>");

            if (cutOffIndex >= 0 && cutOffIndex2 >= 0 && cutOffIndex2 > cutOffIndex)
            {
                formattedresults = formattedresults.Replace("<highlight>", ">");
                formattedresults = formattedresults.Replace("</highlight>", "");
                int highlightLength = cutOffIndex2 - cutOffIndex - "<highlight>".Length;
                observer.ShowFollowUpResults(formattedresults, cutOffIndex, highlightLength, hasFinished);
            }
            else
            {
                // Without an opening tag followed by a closing tag, the text goes out unchanged
                // with an empty highlight.
                observer.ShowFollowUpResults(formattedresults, 0, 0, hasFinished);
            }
        }
    }
}
