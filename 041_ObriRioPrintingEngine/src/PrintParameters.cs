/*
 * Holds the read-only options for one print run of result or start lists, filled in only by the
 * static factory methods since the constructor and every setter are private. Each factory sets
 * just the properties its list kind uses and leaves the rest at false, null or a zero TimeSpan.
 * The category start-list factories share a private base that fixes name ordering, which each
 * variant keeps or replaces and may supplement with a sorter.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;

namespace ObriRio.PrintingEngine
{
    public sealed class PrintParameters
    {
        /// <summary>
        /// SQL ordering text; it stays null except from the category start-list factories.
        /// </summary>
        public string OrderBySql { get; private set; }

        public bool RequireNewPage { get; private set; }

        public bool AllDays { get; private set; }

        public bool Relay { get; private set; }

        public bool PrintRelayPersons { get; private set; }

        public bool PrintMultiCourses { get; private set; }

        /// <summary>
        /// The caller's array is stored as is, not copied. The by-club factories leave it null.
        /// </summary>
        public Category[] SelectedCategories { get; private set; }

        public TimeSpan CompetitionStartTime { get; private set; }

        public TeamSorter TeamSorter { get; private set; }

        /// <summary>
        /// Set only for competitor start lists in competition-number order; every other factory
        /// leaves it null.
        /// </summary>
        public IComparer<Person> PersonSorter { get; private set; }

        private PrintParameters()
        {
        }

		/// <summary>
		/// No ordering text or sorter is set for these lists.
		/// </summary>
		public static PrintParameters CreateForPrintCompetitorsByCategories(bool requireNewPage, bool allDays, Category[] allCategories)
		{
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = false;
			printParameters.SelectedCategories = allCategories;
			printParameters.AllDays = allDays;
			printParameters.RequireNewPage = requireNewPage;

            return printParameters;
		}

		public static PrintParameters CreateForPrintTeamsByCategories(bool requireNewPage, bool printRelayPersons, Category[] allCategories)
		{
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = true;
			printParameters.SelectedCategories = allCategories;
			printParameters.PrintRelayPersons = printRelayPersons;
			printParameters.RequireNewPage = requireNewPage;

            return printParameters;
		}

		/// <summary>
		/// No categories are set, so SelectedCategories stays null.
		/// </summary>
		public static PrintParameters CreateForPrintCompetitorsByClubs(bool requireNewPage, bool allDays)
		{
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = false;
			printParameters.AllDays = allDays;
			printParameters.RequireNewPage = requireNewPage;

			return printParameters;
		}

		public static PrintParameters CreateForPrintTeamsByClubs(bool requireNewPage, bool printRelayPersons)
		{
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = true;
			printParameters.PrintRelayPersons = printRelayPersons;
			printParameters.RequireNewPage = requireNewPage;

            return printParameters;
		}

        /// <summary>
        /// Base for the category start-list factories: lower-cased name in ascending order is the
        /// default that each public variant starts from.
        /// </summary>
        private static PrintParameters CreateForPrintStartListByCategory(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
		{
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = false;
			printParameters.RequireNewPage = requireNewPage;
			printParameters.SelectedCategories = selectedCategories;
            printParameters.PrintMultiCourses = printMultiCourses;
			printParameters.AllDays = allDays;
			printParameters.OrderBySql = "LOWER(p.NAME) ASC";
			printParameters.CompetitionStartTime = competitionStartTime;
            
            return printParameters;
		}

        public static PrintParameters CreateForPrintStartListByCategoryAlphabetical(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
		{
			PrintParameters printParameters = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, allDays, competitionStartTime);
			// This repeats the base value, so this variant differs from the base only in being
			// public.
			printParameters.OrderBySql = "LOWER(p.NAME) ASC";
            
            return printParameters;
		}

		public static PrintParameters CreateForPrintTeamStartListByCategoryAlphabetical(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool printLegs, TimeSpan competitionStartTime)
		{
			// allDays is forced to false for team lists. The base name ordering stays in
			// OrderBySql alongside the alphabetical TeamSorter.
			PrintParameters printParameters = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, false, competitionStartTime);
			printParameters.PrintRelayPersons = printLegs;
			printParameters.Relay = true;
			printParameters.TeamSorter = TeamSorter.CreateAlphabeticalSorter();
            
			return printParameters;
		}

		public static PrintParameters CreateForPrintStartListByCategoryCompetitionNumberOrder(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
		{
			PrintParameters printParameters = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, allDays, competitionStartTime);
			// Replaces the name ordering with competition id, then competitor number; the comparer
			// also receives allDays.
			printParameters.OrderBySql = "pd.COMPETITION_ID, pd.COMPNO ASC";
			printParameters.PersonSorter = new PersonCompNoComparer(allDays);
            
			return printParameters;
		}

		public static PrintParameters CreateForPrintTeamStartListByCategoryCompetitionNumberOrder(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool printLegs, TimeSpan competitionStartTime)
		{
			// Like the alphabetical team variant but with a competition-number TeamSorter;
			// OrderBySql keeps the base name ordering.
			PrintParameters printParameters = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, false, competitionStartTime);
			printParameters.PrintRelayPersons = printLegs;
			printParameters.Relay = true;
			printParameters.TeamSorter = TeamSorter.CreateCompetitionNumberSorter();
            
			return printParameters;
		}

        /// <summary>
        /// Relay comes from the caller here, while PrintRelayPersons stays false and no ordering
        /// text or sorter is set.
        /// </summary>
        public static PrintParameters CreateForPrintStartlistByStartimes(bool requireNewPage, Category[] selectedCategories, TimeSpan competitionStartTime, bool relay)
        {
			PrintParameters printParameters = new PrintParameters();
			printParameters.Relay = relay;
			printParameters.SelectedCategories = selectedCategories;
			printParameters.RequireNewPage = requireNewPage;
            printParameters.CompetitionStartTime = competitionStartTime;

            return printParameters;
        }
    }
}
