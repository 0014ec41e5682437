/*
 * Declares the contracts the pre-race client codes against. IDatabaseProvider covers categories,
 * courses, persons, strings and index maintenance. Observer interfaces for course distribution,
 * results recalculation and team import offer callbacks for progress, steps, errors and
 * completion. Several observer members also return values, such as a bool answer, a random number
 * or a file name, so an observer gives input as well as receiving reports.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    public interface IDatabaseProvider
    {
        void executeIndexMaintenance();
        Category[] GetAllCategories();
        Course[] GetAllCourses();
        Person[] GetAllPersons(int competitionId);
        void AddPersons(List<ImportPerson> persons);
        void UpdatePersons(List<ImportPerson> persons);

        string GetString(string name);

        int GetDays();

        int GetAllPersonsCount();
    }

    public interface ICourseDistributorObserver
    {
        void SetProgress(string header, int steps);
        void Step();
        bool Error(string message);
        void Finished();
        /// <summary>
        /// Random numbers are requested from the observer, so its implementer decides how they are
        /// generated.
        /// </summary>
        int Random(int min, int max);
    }

    public interface IResultsRecalculatorObserver
    {
        void Progress(int count, string message);
        void Step();
        void Done(bool changesMade);
        /// <summary>
        /// Takes a report text and returns a bool answer.
        /// </summary>
        bool CanSave(string report);
        void Error(string errorMessage, bool saveError);

        string GetLanguageString(string name);
    }

    namespace Grids
    {
        public delegate void CourseChangedEventHandler(object sender, CourseEventArgs e);
        public delegate void TeamChangedEventHandler(object sender, TeamEventArgs e);
    }

    namespace Import
    {
        public interface ITeamImport
        {
            bool Start(ITeamImportObserver observer, ImportSettings settings, CompetitionDatabase db, ObriRio.UtilityClasses.ILanguageProvider language, int demoTeamCount, bool setNewTeamsAsLateEntrant);
        }

        public interface ITeamImportObserver
        {
            void Steps(int stepCount);
            void Step();
            void Finished(ImportReport report, bool success);
            void Error(Exception e);
            void Log(string method, Exception e);

            /// <summary>
            /// The file to process comes from the observer, not from a Start parameter.
            /// </summary>
            string GetFileToProcess();
        }
    }

    namespace Server
    {
        public interface IBackupErrorObserver
        {
            void BackupBroken();
        }
    }

}
