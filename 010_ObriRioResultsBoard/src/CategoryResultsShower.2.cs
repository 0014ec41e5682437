/*
 * Cycles endlessly through the category indexes, wrapping back to zero at itemCount. Each category
 * that passes Show is rendered by the print handler into a string and passed to the visualizer.
 * The thread then sleeps for the computed showing time. Categories that are skipped cost only a
 * short pause, unless the scan is back at the last shown category.
 */
using System;

using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultsBoard
{
	class CategoryResultsShower : AbstractResultsShowerBase
	{
		#region Constructors
		public CategoryResultsShower(ResultsBoardSettings settings, IResultsVisualizer visualizer, int itemCount, UtilityClasses.ILogProvider logProvider) :
			base(settings, visualizer, itemCount, logProvider)
		{
		}
		#endregion

		#region Private methods
		/// <summary>
		/// A null category clears the board with an empty string. Otherwise the category is wrapped
		/// in a one-element array, with noOpenRes set only when it has no open entries.
		/// </summary>
		private void ShowResults(CategoryPrints cp)
		{
			if (cp == null)
			{
				visualizer.ShowResults("");
				return;
			}

			CategoryPrints[] categoryPrints = new CategoryPrints[1];

			bool noOpenRes = true;
			
			if (cp.OpenCount > 0)
				noOpenRes = false;

			categoryPrints[0] = cp;
			string output = "";
			printHandler.PrintAllFinished(categoryPrints, competition, noOpenRes, "", false, false,
				settings.ShowLongClubNames,
				true, true, out output, includeOutsiders, outsidersText,
				(Person)null, false, false, false);
			visualizer.ShowResults(output);
		}
		#endregion

		#region Abstract/Base implementations
		public override void Run()
		{
			if (itemCount < 1)
				return;

			int previousCategoryIdx = -1;
			int currentCategoryIdx = 0;
			// This stays true until something is shown, so a first full pass with nothing visible
			// blanks the board once.
			bool firstLap = true;
			while (true)
			{
				try
				{
					CategoryPrints cp = visualizer.GetCategoryPrints(currentCategoryIdx);
					// A missing category counts as zero finished competitors.
					int count = cp != null ? cp.FinishedCount : 0;

					// test first if show don't show or if show categories without finished competitors
					if (cp != null && Show(cp.Name, count))
					{
						firstLap = false;
						ShowResults(cp);
						System.Threading.Thread.Sleep(CalculateShowingTime(count));
						previousCategoryIdx = currentCategoryIdx;
						currentCategoryIdx++;
						if (currentCategoryIdx >= itemCount)
							currentCategoryIdx = 0;
					}
					else
					{
						currentCategoryIdx++;
						if (currentCategoryIdx >= itemCount)
						{
							if (firstLap)
							{
								ShowResults(null); // enable empty results shown
								firstLap = false;
							}

							currentCategoryIdx = 0;
						}

						// Wrapping back to the last shown index means it is the only visible
						// category, so the loop waits a full showing time instead of polling every
						// 100 ms.
						if (currentCategoryIdx == previousCategoryIdx)
						{
							System.Threading.Thread.Sleep(previousShowingTime);
						}
						else
						{
							System.Threading.Thread.Sleep(100);
						}
					}
				}
				catch (Exception ex)
				{
					Log("CategoryResultsShower::Run()", ex);
					// After an error the index is unchanged, so the same category is retried after
					// 10 seconds.
					System.Threading.Thread.Sleep(10000);
				}
			} // while(true)
		}
		#endregion
	}
}
