/*
 * Cycles through the visualizer's courses, rendering each eligible course's results into a text
 * document and handing it to the visualizer, then pausing for the showing time. The inherited Show
 * check decides which courses are eligible. A course that is skipped costs a short pause, or a
 * longer one when the loop has wrapped back to the course shown last. Exceptions are logged and
 * followed by a ten-second pause, so the loop never ends on an error.
 */
using System.Threading;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;

namespace ObriRio.ResultsBoard
{
    class CoursobriRioShower : AbstractResultsShowerBase
    {
        public CoursobriRioShower(ResultsBoardSettings settings, IResultsVisualizer visualizer, int itemCount, ILogProvider logProvider) :
            base(settings, visualizer, itemCount, logProvider)
        {
        }

        private void ShowResults(int courseId)
        {
            string doc = "";

            printHandler.PrintCoursobriRioToString(new CompetitionDatabase(serverIpAddress),
                competition, includeOutsiders, outsidersText, null, courseId, out doc);
            visualizer.ShowResults(doc);
        }

        public override void Run()
        {
            // With no items there is nothing to cycle through, so Run returns at once instead of
            // looping forever.
            if (itemCount < 1)
                return;

            // The value -1 can never equal a real index, so the long wait below cannot happen
            // before a course has been shown.
            int prevShowing = -1;
            int currentItemId = 0;

            while (true)
            {
                try
                {
                    Course course = visualizer.GetCourse(currentItemId);

                    if (course != null && Show(course.Name, 1))
                    {
                        ShowResults(course.Id);
                        Thread.Sleep(CalculateShowingTime(0));
                        prevShowing = currentItemId;

                        currentItemId++;

                        if (currentItemId >= itemCount)
                        {
                            currentItemId = 0;
                        }
                    }
                    else
                    {
                        currentItemId++;

                        if (currentItemId >= itemCount)
                        {
                            currentItemId = 0;
                        }

                        // Reaching the last shown course again means every course in between was
                        // skipped. For example, with three courses, course 0 is shown and courses
                        // 1 and 2 are skipped, so the index wraps to 0 and the loop waits
                        // previousShowingTime before retrying.
                        if (currentItemId == prevShowing)
                        {
                            Thread.Sleep(previousShowingTime);
                        }
                        else
                            Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    Log("CoursobriRioShower::Run()", ex);
                    // This wait stops a persistent failure from flooding the log.
                    Thread.Sleep(10000);
                }
            }
        }
    }
}
