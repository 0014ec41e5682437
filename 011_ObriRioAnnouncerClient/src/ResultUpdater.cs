/*
 * Renders the result list of one selected category for either the upper or the lower display
 * panel. ShowCategory picks the category, time point and course, and marks a re-render only when
 * one of them changes. NewResults swaps in a fresher snapshot of the same category by name. Start
 * checks every 500 ms, consumes the updated flag, and renders under the lock so the snapshot
 * cannot be replaced mid-print. The choice of rendering follows resultType and the time point. The
 * resulting text goes to ShowTopResults or ShowBottomResults, depending on upperResults.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
using ObriRio.DanishClubMatch;

namespace ObriRio.AnnouncerClient
{
    public class ResultUpdater
    {
        #region Types
        public enum ResultTypes
        {
            /// <summary>
            /// Fixed at construction; selects which rendering branch Start uses.
            /// </summary>
            EPersonal=0, ERelayTimeInChange=1, ERelayLegResults=2, ERelayFinalResults=3
        }
        #endregion

        private IDataObserver observer              = null;
        private readonly object lockobject          = new object();      
        private string resultsCategoryName          = "";
        /// <summary>
        /// Single-slot array, because the print calls take arrays of categories; the slot is null
        /// until a category is shown.
        /// </summary>
        private CategoryPrints[] resultsCategory = null;
        /// <summary>
        /// For personal results, a negative value gives combined multi-day results, 0 gives finish
        /// results, and a positive value gives that split point. For relay types, it is passed to
        /// the print call as a string.
        /// </summary>
        private int timePointToShow                 = 0;
        private int courseIdToShow                  = 0;
        private bool upperResults                   = true;
        /// <summary>
        /// Set by ShowCategory and NewResults, and consumed and cleared by Start under the lock.
        /// </summary>
        private bool updated                        = false;
        private PrintHandler ph                     = null;
        private Competition competition             = null;
        private bool includeOutsiders               = false;
        private string outsidersText                = "";
        /// <summary>
        /// Used only when printing course results, that is, at time point 0 with a positive course
        /// id.
        /// </summary>
        private CompetitionDatabase db;
        private ResultTypes resultType;

        public ResultUpdater(IDataObserver observer,
                             bool upperResults,
                             string languageCode,
                             string applicationStartupPath,
                             Dictionary<string, string> clubs,
                             Dictionary<string, Dictionary<int, int[]>> printLayouts,
                             string licenseOwner,
                             Competition competition,
                             bool includeOutsiders,
                             string outsidersText,
                             string serverIp,
                             ResultTypes resultType)
        {
            this.observer = observer;
            this.upperResults = upperResults;

            PrintEngine pe = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, licenseOwner, null);
            ph = new PrintHandler(pe, null, PrintMedias.EHtml, languageCode, applicationStartupPath, 
                                  clubs, printLayouts, competition.GetTimingAccuracy());
            this.competition = competition;
            this.includeOutsiders = includeOutsiders;
            this.outsidersText = outsidersText;
            resultsCategory = new CategoryPrints[1];
            resultsCategory[0] = null;
            db = new CompetitionDatabase(serverIp, false);
            this.resultType = resultType;
        }

        /// <summary>
        /// Categories are identified by Name. Selecting the same name, time point and course again
        /// changes nothing and triggers no render. Exceptions such as a null category are
        /// swallowed.
        /// </summary>
        public void ShowCategory(CommunicationClasses.CategoryPrints resultsCategory, int timePointToShow, int courseId)
        {
            Monitor.Enter(lockobject);
            try
            {
                if (resultsCategory.Name != resultsCategoryName ||
                    timePointToShow != this.timePointToShow || courseId != this.courseIdToShow)
                {
                    resultsCategoryName = resultsCategory.Name;
                    this.resultsCategory[0] = resultsCategory;
                    this.timePointToShow = timePointToShow;
                    this.courseIdToShow = courseId;
                    updated = true;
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
        /// Accepts only snapshots whose name matches the current selection; the time point and
        /// course stay as they are.
        /// </summary>
        public void NewResults(CategoryPrints cp)
        {
            Monitor.Enter(lockobject);
            try
            {
                if (cp.Name == resultsCategoryName)
                {
                    resultsCategory[0] = cp;
                    updated = true;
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

        public void Start()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(500);
                    Monitor.Enter(lockobject);
                    // The flag is read and cleared in one locked step, so a result arriving during
                    // the render sets it again and causes another render on the next pass.
                    bool wasUpdated = updated;
                    updated = false;
                    Monitor.Exit(lockobject);
                    if (wasUpdated)
                    {
                        string text = "";
                        if (resultType == ResultTypes.EPersonal)
                        {
                            if (timePointToShow < 0)
                            {
                                Monitor.Enter(lockobject);
                                try
                                {
                                    // Combines the selected category across days before printing
                                    // the finished list.
                                    var combined = ResultsCombiner.CombineCategories(resultsCategory, null, true, false);
                                    ph.PrintAllFinished(combined, competition, false, "", false, false, true, true, false, out text,
                                                        includeOutsiders, outsidersText, null, true, false, false);
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    Monitor.Exit(lockobject);
                                }
                            }
                            else if (timePointToShow == 0)
                            {
                                Monitor.Enter(lockobject);
                                try
                                {
                                    // A positive course id switches the print medium to String for
                                    // the course print, then back to Html. A failed course print
                                    // leaves the text empty.
                                    if (courseIdToShow > 0)
                                    {
                                        try
                                        {
                                            ph.PrintMedia = PrintMedias.EPrinter;
                                            ph.PrintCoursobriRioToString(db, competition, includeOutsiders, outsidersText,
                                                                          null, courseIdToShow, out text, resultsCategory);
                                            ph.PrintMedia = PrintMedias.EHtml;
                                        }
                                        catch
                                        {
                                            text = "";
                                        }
                                    }
                                    else
                                    {
                                        ph.PrintAllFinished(resultsCategory, competition, false, "", false, false, true, true, false, out text,
                                                            includeOutsiders, outsidersText, null, true, false, false);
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
                            else
                            {
                                Monitor.Enter(lockobject);
                                try
                                {
                                    // A positive time point prints the standings at that split
                                    // point.
                                    ph.PrintSplitPointResults(resultsCategory, competition, "", false, false, true, out text, includeOutsiders, outsidersText, 
                                                              timePointToShow);
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    Monitor.Exit(lockobject);
                                }                                
                            }
                        }
                        else if (resultType == ResultTypes.ERelayTimeInChange)
                        {
                            Monitor.Enter(lockobject);
                            try
                            {
                                // Same call as the leg results case below, except that the ninth
                                // argument is true here and false there.
                                ph.PrintRelayLegResults(resultsCategory, competition, "", timePointToShow.ToString(), false, false,
                                                true, false, true, true, out text);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                Monitor.Exit(lockobject);
                            }
                        }
                        else if (resultType == ResultTypes.ERelayLegResults)
                        {
                            Monitor.Enter(lockobject);
                            try
                            {
                                ph.PrintRelayLegResults(resultsCategory, competition, "", timePointToShow.ToString(), false, false, 
                                                true, false, false, true, out text);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                Monitor.Exit(lockobject);
                            }
                        }
                        else if (resultType == ResultTypes.ERelayFinalResults)
                        {
                            Monitor.Enter(lockobject);
                            try
                            {
                                // Prints the relay category's final team results.
                                ph.PrintRelayFinalResults(resultsCategory, competition, "", false, false, false, false, true, out text);
                            }
                            catch
                            {
                            }
                            finally
                            {                               
                                Monitor.Exit(lockobject);
                            }
                        }
                        
                        // The text is sent even if a render failed; it is then whatever the print
                        // call left, starting from empty.
                        if (upperResults)
                        {
                            observer.ShowTopResults(text, resultType);
                        }
                        else
                        {
                            observer.ShowBottomResults(text, resultType);
                        }
                    }                    
                }
            }
            catch(Exception)
            {
            }
        }
    }
}
