/*
 * Chooses the result-board loop that matches the settings and holds what all three loops share:
 * the category filter, the showing-time rule and a print handler that renders lists to text for
 * the screen. CreatobriRioShower runs the subclass constructor, which parses the filter list. It
 * then creates the print handler and fills the outsider, competition and server fields, so Run
 * should only be called on the object it returns. Each Run loop asks Show whether an item passes
 * the filter and asks CalculateShowingTime how long to sleep. CalculateShowingTime also stores its
 * value in previousShowingTime, which the loops reuse when they skip items.
 */
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;

namespace ObriRio.ResultsBoard
{
    abstract internal class AbstractResultsShowerBase
    {
        public abstract void Run();

        /// <summary>
        /// Club match mode wins when either of its two flags is set, even if results by courses is
        /// also chosen. Only the category loop is sized by the category count; the other two are
        /// sized by the course count.
        /// </summary>
        public static AbstractResultsShowerBase CreatobriRioShower(ResultsBoardSettings settings, IResultsVisualizer visualizer,
            ILogProvider logProvider, string languageCode, string applicationStartupPath, Dictionary<string, string> clubs,
            Dictionary<string, Dictionary<int, int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy, bool includeOutsiders,
            string outsidersText, Competition competition, string serverIpAddress)
        {
            AbstractResultsShowerBase resultsShower = null;
            if (settings.ShowDanishClubMatchCourses || settings.ShowDanishClubMatchResults)
            {
                resultsShower = new DanishClubMatchResultsShower(settings,
                    visualizer, visualizer.GetCourseCount(), logProvider);
            }
            else if (settings.ShowResultsByCourses)
            {
                resultsShower = new CoursobriRioShower(settings,
                    visualizer, visualizer.GetCourseCount(), logProvider);
            }
            else
            {
                resultsShower = new CategoryResultsShower(settings,
                    visualizer, visualizer.GetCategoryCount(), logProvider);
            }

            // These fields are set after the constructor has run, so no constructor may rely on
            // them.
            resultsShower.CreatePrintHandler(languageCode, applicationStartupPath, clubs, printLayouts,
                timingAccuracy);
            resultsShower.includeOutsiders = includeOutsiders;
            resultsShower.outsidersText = outsidersText;
            resultsShower.competition = competition;
            resultsShower.serverIpAddress = serverIpAddress;
                
            return resultsShower;
        }


        protected AbstractResultsShowerBase(ResultsBoardSettings settings, IResultsVisualizer visualizer,
            int itemCount, ILogProvider logProvider)
        {
            this.settings = settings;
            this.visualizer = visualizer;
            this.itemCount = itemCount;

            this.log = logProvider;

            this.ReadListedCategories();
        }

        private void CreatePrintHandler(string languageCode, string applicationStartupPath, Dictionary<string, string> clubs,
            Dictionary<string, Dictionary<int, int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy)
        {
            // The handler gets no database and renders to the screen medium. The course loops hand
            // their own CompetitionDatabase to each print call.
            PrintEngine engine = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, "", this.log);
            this.printHandler = new PrintHandler(engine, (CompetitionDatabase)null, PrintMedias.EPrinter, languageCode, applicationStartupPath,
                clubs, printLayouts, timingAccuracy, false);
        }

        /// <summary>
        /// Fills the include or exclude list from the comma-separated setting. A trailing comma is
        /// added before the split, so "H21,D21" becomes "H21,D21," and splits into "H21", "D21" and
        /// an empty last entry. Entries are not trimmed, so a space after a comma stays part of the
        /// next name. A null setting throws on Trim and, like any other failure, leaves the list
        /// empty, which turns filtering off.
        /// </summary>
        protected void ReadListedCategories()
        {
            this.excludeIncludeCats = new List<string>();

            try
            {
                if (settings.CategoriesList.Trim().Length > 0)
                {
                    string toRead = settings.CategoriesList.Trim();
                    if (!toRead.EndsWith(","))
                        toRead = toRead + ",";
                    string[] categories = toRead.Split(new char[] { ',' });
                    if (categories != null && categories.Length > 0)
                    {
                        foreach (string cat in categories)
                            this.excludeIncludeCats.Add(cat);
                    }
                }
            }
            catch (Exception ex)
            {
                this.excludeIncludeCats.Clear();
                Log("AbstractResultsShowerBase::ReadListedCategories()", ex);
            }
        }
        /// <summary>
        /// Returns milliseconds, while every setting it reads is in seconds, and the limits are
        /// checked before the conversion. For example, in variable mode 12 competitors at 2 s each
        /// give 24 s, which becomes 24000 ms with limits of 10 and 60. With 40 competitors the 80 s
        /// are cut to 60000 ms. The course loops pass 0, so in variable mode they get the minimum
        /// time whenever it is above zero.
        /// </summary>
        protected int CalculateShowingTime(int competitorCount)
        {
            if (settings.UseFixedShowingTime)
            {
                // The time specified in the settings.
                previousShowingTime = settings.FixedShowTime * 1000;
            }
            else
            {
                // The time depends on the number of competitors in a category.
                int showingTime = competitorCount * settings.VariableShowTime;

                // If calculated time is greater than the maximun time.
                if (showingTime > settings.MaximumShowTime)
                {
                    // Set it to the maximum time.
                    previousShowingTime = settings.MaximumShowTime * 1000;
                }
                else if (showingTime < settings.MinimumShowTime)
                {
                    // If calculated time is less than the minimum time.set it to the minimum time.
                    previousShowingTime = settings.MinimumShowTime * 1000;
                }
                else
                {
                    // Use the calculated time.
                    previousShowingTime = (showingTime * 1000);
                }
            }

            // The stored value lets a loop wait the same time again when a skip brings it back to
            // the item it showed last.
            return previousShowingTime;
        }

        /// <summary>
        /// An empty list lets every name through. Otherwise ShowCategories makes it an include
        /// list, and ShowCategories being off makes it an exclude list. Names must match exactly,
        /// including case.
        /// </summary>
        protected bool Show(string name, int competitorCount)
        {
            if (excludeIncludeCats.Count > 0)
            {
                if (settings.ShowCategories) // Show only the listed categories.
                {
                    if (!excludeIncludeCats.Contains(name))
                        return false;
                }
                else // Show all, but the listed categories.
                {
                    if (excludeIncludeCats.Contains(name))
                        return false;
                }
            }

            // Not ok categories does not have competitor count.
            if (competitorCount < 1 && !settings.ShowCategoriesWithoutResults)
                return false;

            return true;
        }

        protected void Log(string message, Exception ex)
        {
            // Only the caller text and the exception message are logged, without the stack trace.
            log.FireLog(message + " " + ex.Message);
        }

        protected IResultsVisualizer visualizer;
        protected ResultsBoardSettings settings;

        /// <summary>
        /// Empty when no filter is set or when reading the filter failed.
        /// </summary>
        private List<string> excludeIncludeCats;

        private ILogProvider log;

        /// <summary>
        /// Stays zero until CalculateShowingTime first runs.
        /// </summary>
        protected int previousShowingTime;
        protected int itemCount;

        protected bool includeOutsiders;
        protected string outsidersText;
        protected Competition competition;
        protected PrintHandler printHandler;
        protected string serverIpAddress;
    }
}
