/*
 * Printers use this contract to reach competition data, text lookups, layouts and fee tables, and
 * to send output. SetHeader and AddPrintObject build the printed pages, while PrintToFile writes
 * text lines to a stream. GoldenCompassPrinter relies only on PrintMedia, GetString, SetHeader,
 * AddPrintObject and PrintToFile.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.IO;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
    public interface IPrintHandler
    {
        CompetitionDatabase Db { get; set; }
        RunnerRegisterDatabase LicenseDb { get; }
        PrintMedias PrintMedia { get; }
        /// <summary>
        /// Layouts are keyed first by name, then by an integer that maps to an integer array;
        /// GetLayouts returns one dictionary of the inner shape.
        /// </summary>
        Dictionary<string, Dictionary<int, int[]>> PrintLayouts { get; }
        string LanguageCode { get; }
        System.Collections.Hashtable CategoryFees { get; }
        System.Collections.Hashtable CategoryLateFees { get; }
        System.Collections.Hashtable CardCodeMap { get; }
        Competition.TimingAccuracy TimingAccuracy { get; }

        string GetPersonStatusText(Person p);
        string GetPersonStatusText(int checkingStatus, int outsider);
        string GetLongClubName(string clubName, bool localDatabaseOnly);
        /// <summary>
        /// GoldenCompassPrinter uses the returned text as a format string, so the entry it asks for
        /// must hold a {0} placeholder.
        /// </summary>
        string GetString(string name);
        bool PrintSeconds();
        Dictionary<int, int[]> GetLayouts(string name);
        void SetHeader(PrintElement header);
        void AddPrintObject(IPrintable printObject);
        string GetCategoryName(int catId, int subCatId);
        bool CategoryHasCompetitors(CombinedCategory cat);
        bool CategoryHasCompetitors(Category cat);
        void GetPrintObject(ref IPrintable printObject, int index);
        /// <summary>
        /// GoldenCompassPrinter calls this with a null writer when it is given an empty file path.
        /// </summary>
        string PrintToFile(StreamWriter sw, string line);
        void InitializeCardCodeMap();
        void PrintCourse(Course c, bool requiresNewPage, TimeSpan competitionStartTime, 
            bool printSeconds, string section);
        Dictionary<int, string> GetSpreadCoursesOfStart(int startNumber);
        bool IsSubcatCategory(SubCategory subCat);
        double CalculateFee(Person p);
        void PrintHeader(string headerText2, bool allDays, Competition competition);
        string GetLongClubName(string clubName, bool useLongName, int maxLength);
        /// <summary>
        /// The two PrintCategory overloads differ only in the printPersons list and in returning a
        /// string.
        /// </summary>
        string PrintCategory(string catName, string sql, IComparer<Person> sorter, string section,
            bool requiresNewPage, List<Person> printPersons, TimeSpan competitionStartTime, bool printSeconds,
            bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, 
            int dayCount);
        void PrintCategory(string catName, string sql, IComparer<Person> sorter, string section,
            bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds,
            bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, 
            int dayCount);
    }
}
