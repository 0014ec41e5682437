/*
 * Cycles endlessly through the category result lists. It renders each list that passes the base
 * filter to text through the print handler and holds it on screen for a time based on the list's
 * finished count.
 */
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultsBoard
{
    internal class CategoryResultsShower : AbstractResultsShowerBase
    {
        public CategoryResultsShower(ResultsBoardSettings settings, IResultsVisualizer visualizer, int itemCount, ILogProvider logProvider)
            : base(settings, visualizer, itemCount, logProvider)
        {            
        }

        /// <summary>
        /// A null argument blanks the board. A category with runners still out (OpenCount above
        /// zero) is printed as not all finished. The single category is wrapped in an array because
        /// the print call takes several.
        /// </summary>
        private void ShowResults(CategoryPrints cp)
        {
            if (cp == null)
            {
                visualizer.ShowResults("");
                return;
            }

            CategoryPrints[] cps = new CategoryPrints[1];
            bool allFinished = true;
            if (cp.OpenCount > 0)
                allFinished = false;
            cps[0] = cp;

            string text = "";
            printHandler.PrintAllFinished(cps, competition, allFinished, "", false, false,
                settings.ShowLongClubNames, true, true, out text, includeOutsiders, outsidersText, null, false, false, false);
            visualizer.ShowResults(text);
        }

        /// <summary>
        /// Returns at once when there are no categories; otherwise it never returns and blocks its
        /// calling thread.
        /// </summary>
        public override void Run()
        {
            if (itemCount < 1)
                return;

            int previousIndex = -1;
            int index = 0;
            // True until some category has been shown, so a board with nothing to show is blanked
            // once, after the first full pass.
            bool first = true;
            while (true)
            {
                try
                {
                    CategoryPrints cp = visualizer.GetCategoryPrints(index);
                    // The finished count serves both as the filter's competitor count and as the
                    // basis of the showing time.
                    int finishedCount = cp.FinishedCount;
                    if (cp != null && Show(cp.Name, finishedCount))
                    {
                        first = false;
                        ShowResults(cp);
                        System.Threading.Thread.Sleep(CalculateShowingTime(finishedCount));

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
                        {
                            if (first)
                            {
                                ShowResults(null);
                                first = false;
                            }
                            index = 0;
                        }
                            
                        // If the skip brings the index back to the last category shown, the full
                        // previous time is waited before that category is shown again. Other skips
                        // wait only 100 ms, so a run of hidden categories passes quickly.
                        if (index == previousIndex)
                            System.Threading.Thread.Sleep(previousShowingTime);
                        else
                            System.Threading.Thread.Sleep(100);
                    }
                }
                catch (System.Exception ex)
                {
                    // The index only advances after a list has been shown, so after a failure the
                    // same category is tried again 10 seconds later.
                    Log("CategoryResultsShower::Run()", ex);
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }
    }
}
