/*
 * Runs the Danish club match board in one of two modes. One mode redraws only the club match
 * results every 15 seconds. The other cycles through the courses as the category board does, and
 * shows the club match results after each full pass when ShowDanishClubMatchResults is set. Each
 * course print and each match print reads the matches through a new CompetitionDatabase built from
 * serverIpAddress.
 */
using System;

using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;
using ObriRio.PrintingEngine;
using System.Threading;

namespace ObriRio.ResultsBoard
{
	class DanishClubMatchResultsShower : AbstractResultsShowerBase
	{
		#region Constructors
		public DanishClubMatchResultsShower(ResultsBoardSettings settings, IResultsVisualizer visualizer, int itemCount, UtilityClasses.ILogProvider logProvider) :
			base(settings, visualizer, itemCount, logProvider)
		{
		}
		#endregion

		public override void Run()
		{
			if (settings.ShowDanishClubMatchCourses)
			{
				ShowCourses();
			}
			else
			{	// only danish club match
				ShowClubMatchOnly();
			}
		}

		private void ShowClubMatchOnly()
		{
			while (true)
			{
				try
				{
					ShowDanishClubMatchResults();

					Thread.Sleep(15000);
				}
				catch (Exception ex)
				{
					Log("DanishClubMatchResultsShower::ShowClubMatchOnly()", ex);
					Thread.Sleep(10000);
				}
			}
		}

		private void ShowCoursobriRio(int courseId)
		{
			var matchHandler = visualizer.GetMatchHandler();
			// A non-empty returned string means the read failed. The course is then printed with a
			// null match handler rather than with stale match data.
			var ex = matchHandler.ReadMatches(new CompetitionDatabase(serverIpAddress), true);
			if (ex != "")
				matchHandler = null;

			string output = "";
			printHandler.PrintCoursobriRioToString(new CompetitionDatabase(serverIpAddress), competition, includeOutsiders, outsidersText, matchHandler, courseId, out output, (CategoryPrints[])null);
			visualizer.ShowResults(output);
		}

		private void ShowDanishClubMatchResults()
		{
			var matchHandler = visualizer.GetMatchHandler();
			var ex = matchHandler.ReadMatches(new CompetitionDatabase(serverIpAddress), true);
			// On failure, a fixed Danish notice replaces the board and the error text is logged as
			// an exception.
			if (ex != "")
			{
				visualizer.ShowResults("Kan ikke udskrive match resultater. Der er muligvis ikke adgang til databasen. Prøv igen om lidt.");
				Log("DanishClubMatchResultsShower::ShowDanishClubMatchResults", new Exception(ex));
				return;
			}
			string output = "";
			printHandler.PrintDanishClubResultsToString(matchHandler, competition, out output);
			visualizer.ShowResults(output);
		}

		private void ShowCourses()
		{
			if (itemCount < 1)
				return;

			int previousCourseIdx = -1;
			int currentCourseIdx = 0;
			while (true)
			{
				try
				{
					Course course = visualizer.GetCourse(currentCourseIdx);
					// Passing 1 as the count stops the no-results check from ever hiding a course,
					// so only the name list filters courses.
					if (course != null && Show(course.Name, 1))
					{
						ShowCoursobriRio(course.Id);

						// With a count of 0, variable mode gives a calcTime of 0, which a positive
						// MinimumShowTime raises to that minimum.
						Thread.Sleep(CalculateShowingTime(0));
						previousCourseIdx = currentCourseIdx;
						currentCourseIdx++;
						if (currentCourseIdx >= itemCount)
						{
							currentCourseIdx = 0;
							// The match results appear once per wrap, between the last course and
							// the first one.
							if (settings.ShowDanishClubMatchResults)
							{
								ShowDanishClubMatchResults();
								Thread.Sleep(CalculateShowingTime(0));
							}
						}
					}
					else
					{
						currentCourseIdx++;
						if (currentCourseIdx >= itemCount)
						{
							currentCourseIdx = 0;
							if (settings.ShowDanishClubMatchResults)
							{
								ShowDanishClubMatchResults();
								// Nothing was computed in this branch, so the last course's
								// showing time is reused.
								Thread.Sleep(previousShowingTime);
							}
						}

						if (currentCourseIdx == previousCourseIdx)
						{
							Thread.Sleep(previousShowingTime);
						}
						else
						{
							Thread.Sleep(100);
						}
					}
				}
				catch (Exception ex)
				{
					Log("DanishClubMatchResultsShower::ShowCourses()", ex);
					// After an error the course index is unchanged, so the same course is retried
					// after 10 seconds.
					Thread.Sleep(10000);
				}
			} // while (true)
		}
	}
}
