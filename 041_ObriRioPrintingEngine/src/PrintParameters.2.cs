/*
 * Bundles the options for competitor, team and start-list prints into one object that only its
 * static factories can build, since the constructor and every setter are private. Each factory
 * sets just the fields its print uses and leaves the rest at their defaults: null, false or
 * TimeSpan.Zero. The start-list factories build on one private base that sets name ordering, and
 * each variant then changes the ordering, switches to relay mode or attaches a sorter.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.PrintingEngine
{
    public sealed class PrintParameters
    {
        private PrintParameters() { }

        /// <summary>
        /// An SQL ORDER BY fragment set only by the start-list factories; every other print sees
        /// null.
        /// </summary>
        public string OrderBySql { get; private set; }

        public bool RequireNewPage { get; private set; }

        public bool  AllDays { get; private set; }

        public bool Relay { get; private set; }

        public bool PrintRelayPersons { get; private set; }

        public bool PrintMultiCourses { get; private set; }

        /// <summary>
        /// The club factories leave this null.
        /// </summary>
        public Category[] SelectedCategories { get; private set; }

        public TimeSpan CompetitionStartTime { get; private set; }

        /// <summary>
        /// TeamSorter and PersonSorter are set only by the matching start-list variants; every
        /// other factory leaves them null.
        /// </summary>
        public TeamSorter TeamSorter { get; private set; }

        public IComparer<Person> PersonSorter { get; private set; }

        public static PrintParameters CreateForPrintCompetitorsByCategories(bool requireNewPage, bool allDays, Category[] allCategories)
        {
            return new PrintParameters
            {
                Relay = false,
                SelectedCategories = allCategories,
                AllDays = allDays,
                RequireNewPage = requireNewPage,
            };
        }

        public static PrintParameters CreateForPrintTeamsByCategories(bool requireNewPage, bool printRelayPersons, Category[] allCategories)
        {
            return new PrintParameters
            {
                Relay = true,
                SelectedCategories = allCategories,
                PrintRelayPersons = printRelayPersons,
                RequireNewPage = requireNewPage,
            };
        }

        /// <summary>
        /// No categories are selected here, so SelectedCategories stays null.
        /// </summary>
        public static PrintParameters CreateForPrintCompetitorsByClubs(bool requireNewPage, bool allDays)
        {
            return new PrintParameters
            {
                Relay = false,
                AllDays = allDays,
                RequireNewPage = requireNewPage,
            };
        }

        public static PrintParameters CreateForPrintTeamsByClubs(bool requireNewPage, bool printRelayPersons)
        {
            return new PrintParameters
            {
                Relay = true,
                PrintRelayPersons = printRelayPersons,
                RequireNewPage = requireNewPage,
            };
        }
        

        /// <summary>
        /// Shared base for the start lists: it sorts names case-insensitively through LOWER and
        /// copies in the given options.
        /// </summary>
        private static PrintParameters CreateForPrintStartListByCategory(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
        {
            return new PrintParameters
            {
                Relay = false,
                RequireNewPage = requireNewPage,
                SelectedCategories = selectedCategories,
                PrintMultiCourses = printMultiCourses,
                AllDays = allDays,
                OrderBySql = "LOWER(p.NAME) ASC",
                CompetitionStartTime = competitionStartTime,
            };
        }

        public static PrintParameters CreateForPrintStartListByCategoryAlphabetical(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
        {
            PrintParameters pp = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, allDays, competitionStartTime);
            // Reassigns the same name ordering that the base factory already set.
            pp.OrderBySql = "LOWER(p.NAME) ASC";
            return pp;
        }

        public static PrintParameters CreateForPrintTeamStartListByCategoryAlphabetical(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool printLegs, TimeSpan competitionStartTime)
        {
            // Team start lists pass allDays as false, so AllDays is always false for them. Relay
            // is then set to true after the base set it to false.
            PrintParameters pp = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, false, competitionStartTime);
            pp.PrintRelayPersons = printLegs;
            pp.Relay = true;
            pp.TeamSorter = TeamSorter.CreateAlphabeticalSorter();
            return pp;
        }

        public static PrintParameters CreateForPrintStartListByCategoryCompetitionNumberOrder(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays, TimeSpan competitionStartTime)
        {
            PrintParameters pp = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, allDays, competitionStartTime);
            // Orders by competition id, then by competition number, and adds a matching in-memory
            // comparer that receives allDays.
            pp.OrderBySql = "pd.COMPETITION_ID, pd.COMPNO ASC";
            pp.PersonSorter = new PersonCompNoComparer(allDays);
            return pp;
        }

        public static PrintParameters CreateForPrintTeamStartListByCategoryCompetitionNumberOrder(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool printLegs, TimeSpan competitionStartTime)
        {
            PrintParameters pp = CreateForPrintStartListByCategory(requireNewPage, printMultiCourses, selectedCategories, false, competitionStartTime);
            pp.PrintRelayPersons = printLegs;
            pp.Relay = true;
            // The team variant keeps the base name ordering in OrderBySql and sorts teams by
            // competition number through TeamSorter.
            pp.TeamSorter = TeamSorter.CreateCompetitionNumberSorter();
            return pp;
        }
    }
}
