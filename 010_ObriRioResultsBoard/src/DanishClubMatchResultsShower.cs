/*
 * Shows club match standings either alone on a 15-second refresh or woven into the course result
 * lists, with one standings display after each full pass over the courses. Both paths read the
 * matches through the visualizer's match handler from a new CompetitionDatabase for the server
 * address. When that read fails on the standings path, a notice goes on the board and the error is
 * logged. On the course path, the course list is printed without match data instead.
 */
using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;
using ObriRio.UtilityClasses;
using System.Windows.Forms;

namespace ObriRio.ResultsBoard
{
    internal class DanishClubMatchResultsShower : AbstractResultsShowerBase
    {
        public DanishClubMatchResultsShower(ResultsBoardSettings settings, IResultsVisualizer visualizer,
            int itemCount, ILogProvider logProvider) : base(settings, visualizer, itemCount, logProvider)
        {
        }

        /// <summary>
        /// The factory only builds this class when at least one club match flag is set, so with
        /// courses off the standings flag is the one that is set.
        /// </summary>
        public override void Run()
        {
            if (!settings.ShowDanishClubMatchCourses)
            {
                ShowClubMatchOnly();
                return;
            }
            
            ShowCourses();
        }

        /// <summary>
        /// Show the Danish Club Match results only!
        /// </summary>
        private void ShowClubMatchOnly()
        {
            while (true)
            {
                try
                {
                    ShowDanishClubMatchResults();
                    // This refresh interval ignores the showing-time settings.
                    System.Threading.Thread.Sleep(15000);
                }
                catch (System.Exception ex)
                {
                    // Read failures are handled inside ShowDanishClubMatchResults without
                    // throwing, so this catch only sees other errors and retries after 10 seconds.
                    Log("DanishClubMatchResultsShower::ShowClubMatchOnly()", ex);
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }
        /// <summary>
        /// Show the results for a course.
        /// </summary>
        /// <param name="courseId"></param>
        private void ShowCoursobriRio(int courseId)
        {
            // A non-empty return from ReadMatches means the read failed. The handler is then
            // dropped so the course still prints, just without match data.
            MatchHandler dcm = visualizer.GetMatchHandler();
            if (dcm.ReadMatches(new CompetitionDatabase(serverIpAddress), true) != "")
                dcm = null;

            string text = "";
            printHandler.PrintCoursobriRioToString(new CompetitionDatabase(serverIpAddress), competition, this.includeOutsiders,
                outsidersText, dcm, courseId, out text, null);
            
            visualizer.ShowResults(text);
        }

        /// <summary>
        /// Show danish club match results.
        /// </summary>
        private void ShowDanishClubMatchResults()
        {
            MatchHandler dcm = visualizer.GetMatchHandler();
            // Reads the matches afresh on every call, so the standings reflect the database at
            // display time.
            string msg = dcm.ReadMatches(new CompetitionDatabase(serverIpAddress), true);
            if (msg != "")
            {
                // The notice stays on the board until the next display; the read error text goes
                // only to the log.
                visualizer.ShowResults("Kan ikke udskrive match resultater. Der er muligvis ikke adgang til databasen. Prøv igen om lidt.");
                Log("DanishClubMatchResultsShower::ShowDanishClubMatchResults", new System.Exception(msg));
                return;
            }

            // Show them.
            string text = "";
            printHandler.PrintDanishClubResultsToString(dcm, competition, out text);
            visualizer.ShowResults(text);
        }

        /// <summary>
        /// Show results by courses.
        /// </summary>
        private void ShowCourses()
        {
            // With no courses this returns at once, so Run ends and no standings are shown either.
            if (itemCount < 1)
                return;

            int previousIndex = -1;
            int index = 0;
            while (true)
            {
                try
                {
                    Course course = visualizer.GetCourse(index);

                    if (course != null && Show(course.Name, 1))
                    {
                        ShowCoursobriRio(course.Id);
                        System.Threading.Thread.Sleep(CalculateShowingTime(0));

                        previousIndex = index;

                        // Next please!
                        index++;
                        if (index >= itemCount)
                        {
                            index = 0;
                            // Standings follow the last course of each pass and stay on screen as
                            // long as a course does.
                            if (settings.ShowDanishClubMatchResults)
                            {
                                ShowDanishClubMatchResults();
                                System.Threading.Thread.Sleep(CalculateShowingTime(0));
                            }
                        }
                    }
                    else
                    {
                        index++;
                        if (index >= itemCount)
                        {
                            index = 0;
                            if (settings.ShowDanishClubMatchResults)
                            {
                                // Wait as long as for a course.
                                ShowDanishClubMatchResults();
                                // previousShowingTime is zero until a course has been shown, so
                                // before that the standings get only the 100 ms wait further down.
                                System.Threading.Thread.Sleep(previousShowingTime);
                            }
                        }

                        // If the index is back at the last course shown, this wait comes on top of
                        // any standings wait above.
                        if (index == previousIndex)
                            System.Threading.Thread.Sleep(previousShowingTime);
                        else
                            System.Threading.Thread.Sleep(100);
                    }
                }
                catch (System.Exception ex)
                {
                    Log("DanishClubMatchResultsShower::ShowCourses()", ex);
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }
    }
}
