/*
 * Declares what printing code can ask of a print handler. It exposes the competition data and
 * runner register, the output medium, layouts, language, fee tables, card-code map and timing
 * accuracy. It also declares the operations that lay out headers, categories and courses,
 * translate text and write lines to a file. Print objects are added one at a time and read back by
 * index through a ref parameter. Fees are available per category through two Hashtables and per
 * person through CalculateFee.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;

namespace ObriRio.PrintingEngine {
    /// <summary>
    /// Db is the only property with a setter, so the competition data can be replaced on a handler
    /// while every other property is read-only. GetPersonStatusText, GetLongClubName,
    /// CategoryHasCompetitors and PrintCategory each have two overloads. The second GetLongClubName
    /// overload takes a maximum length, and the two CategoryHasCompetitors overloads accept either
    /// a combined or a plain category. The fee and card-code tables are untyped Hashtables, so
    /// callers must cast both keys and values.
    /// </summary>
    public interface IPrintHandler {

        /// <summary>
        /// Contains all data for the competition,
        /// all runners, competitors, categories, clubs, courses etc..
        /// </summary>
        CompetitionDatabase Db { get; set; }

        /// <summary>
        /// Information about clubs and competitors outside of the local competition database.
        /// </summary>
        RunnerRegisterDatabase LicenseDb { get; }
        
        /// <summary>
        /// Ouput medie type, for instance printer or HTML.
        /// </summary>
        PrintMedias PrintMedia { get; }

        /// <summary>
        /// Print layout.
        /// </summary>
        Dictionary<string, Dictionary<int, int[]>> PrintLayouts { get; }

        /// <summary>
        /// Language ISO code, 2 chars.
        /// </summary>
        string LanguageCode { get; }

        /// <summary>
        /// Entry fees, key=category id, value=Price.
        /// </summary>
        Hashtable CategoryFees { get; }
        /// <summary>
        /// Late entry fee, key=category id, value=Price.
        /// </summary>
        Hashtable CategoryLateFees { get; }

        /// <summary>
        /// Map from the original card codes to the printed card codes.
        /// This is only necessary if the printing is printed mirrored for the
        /// thermal printer.
        /// On standard printing they are equal.
        /// </summary>
        Hashtable CardCodeMap { get; }

        /// <summary>
        /// Accuracy of timing.
        /// </summary>
        TimingAccuracy TimingAccuracy { get; }

        /// <summary>
        /// Returns the competitor status as localized text.
        /// </summary>
        /// <param name="p">
        ///The Person
        ///</param>
        string GetPersonStatusText(Person p);

        /// <summary>
        /// Returns the competitor status as localized text.
        /// </summary>
        string GetPersonStatusText(int checkingStatus, int outsider);

        /// <summary>
        /// The club name from either the licence database or the local competition database depending on config and if the club is registered at SOFT.
        /// </summary>
        string GetLongClubName(string clubName, bool localDatabaseOnly);

        /// <summary>
        /// Returns a localized string
        /// </summary>
        string GetString(string name);

        /// <summary>
        /// True if time should be printed with seconds.
        /// </summary>
        bool PrintSeconds();

        /// <summary>
        /// Printing settings.
        /// Lookup what all the numbers means in the database Settings table... Not that well documented yet...
        /// </summary>
        Dictionary<int, int[]> GetLayouts(string name);

        /// <summary>
        /// Set the header.
        /// /// </summary>
        /// <param name="header">
        /// PrintElement is a string to be printed on the header position to the current A4 page.
        ///</param>
        void SetHeader(PrintElement header);

        /// <summary>
        /// Add a printable object to print.
        /// </summary>
        void AddPrintObject(IPrintable printObject);

        /// <summary>
        /// The name of the category.
        /// </summary>
        string GetCategoryName(int catId, int subCatId);

        /// <summary>
        /// True if the category has competitors.
        /// </summary>
        bool CategoryHasCompetitors(CombinedCategory cat);

        /// <summary>
        /// True if the category has competitors.
        /// </summary>
        bool CategoryHasCompetitors(Category cat);

        /// <summary>
        /// The print object on current position to be printed.
        /// </summary>
        void GetPrintObject(ref IPrintable printObject, int index);

        /// <summary>
        /// Print a line to a file.
        /// </summary>
        string PrintToFile(StreamWriter sw, string line);

        /// <summary>
        /// Map from the original card codes to the printed card codes.
        /// This is only necessary if the printing is printed mirrored for the
        /// thermal printer.
        /// </summary>
        /// <param name="mirrorImage">
        /// True if the printing should be the mirrored image after transformation.
        ///</param>
        void InitializeCardCodeMap(bool mirrorImage);

        /// <summary>
        /// Print the course on the current position on A4 page.
        /// </summary>
        /// <param name="c">
        /// Course to print
        ///</param>
        /// <param name="requiresNewPage">
        /// True if to use a new page.
        /// And this is used to avoid an empty sheet when printing for the first time.
        ///</param>
        /// <param name="competitionStartTime">
        /// Time of start of all competition.
        ///</param>
        /// <param name="printSeconds">
        /// True to print the seconds.
        ///</param>
        /// <param name="section">
        /// Section name for the competition courses to be printed.
        ///</param>
        void PrintCourse(Course c, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, string section);

        /// <summary>
        /// Given a startnumber it returns information about what spread courses a runner with that start number should run.
        /// </summary>
        /// <returns>
        /// Returns a hashtable with course number as key and course index to run for.
        /// </returns>
        Dictionary<int, string> GetSpreadCoursesOfStart(int startNumber);

        /// <summary>
        /// True if the sub category is an main category, 
        /// it has the same name and gender and if there are no sub categories.
        /// </summary>
        bool IsSubcatCategory(SubCategory subCat);

        /// <summary>
        /// Entry fee for the person competitor.
        /// </summary>
        Double CalculateFee(Person p);

        /// <summary>
        /// Print lines that headers a document with title, clock in upper right corner.
        /// </summary>
        /// <param name="headerText2">
        /// Text to be printed as 2 line of top header.
        ///</param>
        /// <param name="allDays">
        /// True if competition has more then one competition day.
        ///</param>
        /// <param name="competition">
        /// The competition.
        ///</param>
        void PrintHeader(string headerText2, bool allDays, Competition competition);

        /// <summary>
        /// The club name of the license database or the local competition database depending on config and if the club is registered at SOFT.
        /// </summary>
        /// <param name="clubName">
        /// The clubs name.
        ///</param>
        /// <param name="useLongName">
        /// Used for complex clubnames in credit card collecting.
        ///</param>
        string GetLongClubName(string clubName, bool useLongName, int maxLength);

        /// <summary>
        /// Generic print function for what ever medie.
        /// sql -> value=imgCounter.
        /// Return what columns are printed as percentages to decide
        /// the threshold for when to use a new page.
        /// </summary>
        string PrintCategory(string catName, string sql, IComparer<Person> sorter, string section, bool requiresNewPage, List<Person> printPersons, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount, bool multipleStarts);

        /// <summary>
        /// This overload takes the same parameters as the string-returning PrintCategory except the
        /// list of persons. The caller therefore supplies no persons, and no column percentages are
        /// returned for deciding page breaks.
        /// </summary>
        void PrintCategory(string catName, string sql, IComparer<Person> sorter, string section, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount, bool multipleStarts);
    }
}
