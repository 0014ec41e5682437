/*
 * Cycles endlessly through the courses, rendering each course that passes the base name filter to
 * text and holding it on screen for the fixed or minimum showing time.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultsBoard
{
    internal class CoursobriRioShower : AbstractResultsShowerBase
    {
        public CoursobriRioShower(ResultsBoardSettings settings, IResultsVisualizer visualizer,
            int itemCount, ILogProvider logProvider) : base(settings, visualizer, itemCount, logProvider)
        {
        }

        /// <summary>
        /// Show the results for a course.
        /// </summary>
        /// <param name="courseId"></param>
        private void ShowResults(int courseId)
        {
            // Creates a new CompetitionDatabase for the server address on each call and passes
            // null where the club match loop passes its match handler.
            string text = "";
            printHandler.PrintCoursobriRioToString(new CompetitionDatabase(serverIpAddress), competition, this.includeOutsiders, 
                outsidersText, null, courseId, out text, null);

            this.visualizer.ShowResults(text);
        }

        public override void Run()
        {
            if (itemCount < 1)
                return;

            int previousIndex = -1;
            int index = 0;
            while (true)
            {
                try
                {
                    Course course = visualizer.GetCourse(index);

                    // A count of 1 keeps the no-results rule from hiding courses.
                    // CalculateShowingTime(0) gives the fixed time or, in variable mode, the
                    // minimum time.
                    if (course != null && Show(course.Name, 1))
                    {
                        ShowResults(course.Id);
                        System.Threading.Thread.Sleep(CalculateShowingTime(0));

                        previousIndex = index;

                        // Next please!
                        index++;
                        if (index >= itemCount)
                            index = 0;
                    }
                    else
                    {
                        index++;
                        if (index >= itemCount)
                            index = 0;

                        // The skip pacing matches the category loop: a full wait when the index
                        // returns to the last course shown, otherwise 100 ms.
                        if (index == previousIndex)
                            System.Threading.Thread.Sleep(previousShowingTime);
                        else
                            System.Threading.Thread.Sleep(100);
                    }
                }
                catch (System.Exception ex)
                {
                    // The index is not advanced, so the same course is retried after 10 seconds.
                    Log("CoursobriRioShower::Run()", ex);
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }
    }
}
