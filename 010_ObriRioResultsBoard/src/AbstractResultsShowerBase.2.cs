/*
 * Picks and prepares one of three result-board loops from the settings, then leaves the actual
 * cycling to the chosen subclass's Run. The Danish club match flags win over ShowResultsByCourses,
 * and categories are the fallback. The constructor stores the settings and parses the category
 * filter list. The factory then builds a print handler and fills the competition, outsiders and
 * server fields. Subclasses call Show to decide whether an item appears and CalculateShowingTime
 * to get how long to sleep. That duration is kept in previousShowingTime, so loops can reuse it
 * when they have nothing new to show.
 */
using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultsBoard
{
	// Base class for display the results, either for courses or for categories
	abstract class AbstractResultsShowerBase
	{
		#region Public static
		/// <summary>
		/// The constructor runs before this method assigns printHandler, competition,
		/// serverIpAddress and the outsiders fields, so constructors must not rely on them; only
		/// Run, called afterwards, may.
		/// </summary>
		public static AbstractResultsShowerBase CreatobriRioShower(ResultsBoardSettings settings, IResultsVisualizer visualizer,
			UtilityClasses.ILogProvider logProvider,
			string languageCode, string applicationStartupPath, Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]> > printLayouts, Competition.TimingAccuracy timingAccuracy, bool includeOutsiders, string outsidersText, Competition competition, string serverIpAddress)
		{
			AbstractResultsShowerBase ret = null;

			// courses first
			if (settings.ShowDanishClubMatchCourses || settings.ShowDanishClubMatchResults)
			{
				// The item count is read once here, so courses or categories added later are not
				// reached by the index loops.
				ret = new DanishClubMatchResultsShower(settings, visualizer, visualizer.GetCourseCount(), logProvider);
			}
			else if (settings.ShowResultsByCourses)
			{
				ret = new CoursobriRioShower(settings, visualizer, visualizer.GetCourseCount(), logProvider);
			}
			else // categories
			{
				ret = new CategoryResultsShower(settings, visualizer, visualizer.GetCategoryCount(), logProvider);
			}

			// The handler has no database and PrintMedias.None, and subclasses use it only to
			// render output strings.
			ret.CreatePrintHandler(languageCode, applicationStartupPath, clubs, printLayouts, timingAccuracy);
			ret.includeOutsiders = includeOutsiders;
			ret.outsidersText = outsidersText;
			ret.competition = competition;
			ret.serverIpAddress = serverIpAddress;

			return ret;
		}
		#endregion

		#region Constructors
		protected AbstractResultsShowerBase(ResultsBoardSettings settings, IResultsVisualizer visualizer, int itemCount, UtilityClasses.ILogProvider logProvider)
		{
			this.settings = settings;
			this.visualizer = visualizer;
			this.itemCount = itemCount;
			this.log = logProvider;
			// This runs inside the base constructor, so it depends on settings being assigned on
			// the line above.
			ReadListedCategories();
		}
		#endregion

		#region Private methods
		private void CreatePrintHandler(string languageCode, string applicationStartupPath, Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy)
		{
			var printEngine = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, "", log);
			printHandler = new PrintHandler(printEngine, (CompetitionDatabase)null,
				PrintMedias.None,
				languageCode, applicationStartupPath, clubs, printLayouts, timingAccuracy);
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Builds the filter list from a comma-separated setting, for example "M21,W21", which
		/// becomes "M21,W21," and then {"M21","W21",""}. Entries are not trimmed one by one. An
		/// empty setting leaves the list empty, which turns filtering off.
		/// </summary>
		protected void ReadListedCategories()
		{
			excludeIncludeCats = new List<string>();

			try
			{
				if (settings.CategoriesList.Trim().Length > 0)
				{
					string catList = settings.CategoriesList.Trim();

					if (!catList.EndsWith(","))
						catList += ",";

					string[] cats = catList.Split(',');
					if (cats != null && cats.Length > 0)
					{
						foreach (string s in cats)
						{
							excludeIncludeCats.Add(s);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// If parsing fails, clearing the list means no filter is applied rather than a
				// partial one.
				excludeIncludeCats.Clear();
				Log("AbstractResultsShowerBase::ReadListedCategories()", ex);
			}
		}

		/// <summary>
		/// Returns milliseconds from settings given in seconds. For example, with 12 competitors,
		/// VariableShowTime 2, MinimumShowTime 5 and MaximumShowTime 20, calcTime is 24, which is
		/// capped to 20000 ms.
		/// </summary>
		protected int CalculateShowingTime(int competitorCount)
		{
			if (settings.UseFixedShowingTime)
				previousShowingTime = settings.FixedShowTime * 1000;
			else
			{
				int calcTime = competitorCount * settings.VariableShowTime;
				if (calcTime > settings.MaximumShowTime)
					previousShowingTime = settings.MaximumShowTime * 1000;
				else if (calcTime < settings.MinimumShowTime)
					previousShowingTime = settings.MinimumShowTime * 1000;
				else
					previousShowingTime = calcTime * 1000;
			}

			return previousShowingTime;
		}
		/// <summary>
		/// A non-empty list acts as an include list when ShowCategories is true and as an exclude
		/// list otherwise. Items with no competitors are then hidden unless
		/// ShowCategoriesWithoutResults is set.
		/// </summary>
		protected bool Show(string name, int competitorCount)
		{
			// look for valid categories (or courses) first
			if (excludeIncludeCats.Count > 0)
			{
				if (settings.ShowCategories)
				{
					if (!excludeIncludeCats.Contains(name))
						return false;
				}
				else
				{
					if (excludeIncludeCats.Contains(name))
						return false;
				}
			}

			// show only if there're competitors
			// or if configured to show also categories without competitors
			if (competitorCount < 1 && !settings.ShowCategoriesWithoutResults)
				return false;

			return true;
		}
		protected void Log(string message, Exception ex)
		{
			// Only the exception message is logged, not its stack trace.
			log.FireLog(message + " " + ex.Message);
		}
		#endregion

		protected IResultsVisualizer visualizer;
		protected ResultsBoardSettings settings;
		/// <summary>
		/// This is never null after construction, because ReadListedCategories always assigns it
		/// first.
		/// </summary>
		private List<string> excludeIncludeCats;
		private UtilityClasses.ILogProvider log;
		// for calculating the displaying time
		protected int previousShowingTime;

		// number of categories or courses
		protected int itemCount;

		// decide if to include the "Outsiders" set
		protected bool includeOutsiders;
		protected string outsidersText;

		protected Competition competition;

		protected PrintHandler printHandler;

		protected string serverIpAddress;

		/// <summary>
		/// Both shown implementations block the calling thread in an endless loop and return only
		/// when there are no items to cycle.
		/// </summary>
		public abstract void Run();
	}
}
