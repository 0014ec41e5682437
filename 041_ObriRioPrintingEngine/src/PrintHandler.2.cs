/*
 * Builds print jobs for a competition by composing headers, start lists, result listings, receipts
 * and error notes as print objects queued on a shared PrintEngine, or as text lines written to a
 * file. The constructor loads a language table, tries to open a runner register database, and,
 * when a competition database is given, fills lookup tables of category names, fees, late fees and
 * subcategory names. Most report methods pass their arguments plus this handler to a separate
 * printer class, which calls back here for language strings, layouts, club names, status texts,
 * fees and file output. File text goes through PrintToFile, which can also copy every line into an
 * in-memory string. The string-returning Danish club and course variants rely on this: they set
 * the copy flag and clear the buffer before printing, then read the buffer afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using ObriRio.DataAccessLayer;
using System.Collections;
using ObriRio.DataAccessLayer.Sql;
using System.Collections.Specialized;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using System.Reflection;
using System.Windows.Forms;
using ObriRio.CommunicationClasses;
using System.IO;
using ObriRio.AreaMatch;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.CalculationManager.Team;
using ObriRio.CalculationManager.Relay;
using ObriRio.DanishClubMatch;

namespace ObriRio.PrintingEngine
{
	/// <summary>
	/// The handler to find and resolve printing orders.
	/// </summary>
	/// 
	public class PrintHandler : IPrintHandler
	{
		/// <summary>
		/// Shared print queue: every AddPrintObject and SetHeader call in this handler lands here,
		/// so objects from successive report calls accumulate in one queue in the order they are
		/// added.
		/// </summary>
		protected PrintEngine printEngine;
		/// <summary>
		/// Competition database used for all SQL counts, person and category queries; may be null
		/// at construction, in which case the lookup tables below stay unbuilt.
		/// </summary>
		protected CompetitionDatabase db;
		/// <summary>
		/// Category id as a string mapped to the category name, filled by Initialize;
		/// GetCategoryName looks it up with catId.ToString(), so keys must stay strings.
		/// </summary>
		protected OrderedDictionary categoryIds;
		/// <summary>
		/// Category id (boxed int, not string) mapped to the normal fee; CalculateFee unboxes the
		/// stored value as double.
		/// </summary>
		protected Hashtable categoryFees;
		/// <summary>
		/// Category id mapped to the late registration fee, keyed and unboxed the same way as
		/// categoryFees.
		/// </summary>
		protected Hashtable categoryLateFees;
		/// <summary>
		/// Subcategory id mapped to subcategory name across all categories, so subcategory ids must
		/// be unique over the whole competition or Initialize throws on Add.
		/// </summary>
		protected Hashtable subCategoryNames;
		/// <summary>
		/// Output medium; several print methods choose between the dot-matrix bold header, the HTML
		/// entrant-count line and plain headers by comparing against this value.
		/// </summary>
		protected PrintMedias printMedia;
        /// <summary>
        /// Base folder for the language string XML and the runner register database file opened in
        /// the constructor; also handed on to Splitsbrowser.
        /// </summary>
        protected string applicationStartupPath = "";
		/// <summary>
		/// Language code appended to layout set names in GetLayouts and passed to every language
		/// string lookup.
		/// </summary>
		protected string languageCode;
		protected LanguageHandler langHandler;
        /// <summary>
        /// Built lazily by InitializeCardCodeMap and left null until then; callers reading
        /// CardCodeMap before initialization get null.
        /// </summary>
        protected Hashtable cardCodeMap = null;
        /// <summary>
        /// Runner register database, or null when it could not be opened; null disables the
        /// register fallback in GetLongClubName and blocks non-split Splitsbrowser exports.
        /// </summary>
        protected RunnerRegisterDatabase licenseDb;
		/// <summary>
		/// Accumulates every line passed to PrintToFile while cloneFileToString is true; the
		/// string-returning print methods clear it before printing and hand it back afterwards.
		/// </summary>
		protected string fileClone = "";
        /// <summary>
        /// Short club name mapped to long club name; when non-null it is the only source
        /// GetLongClubName consults, even when a name is missing from it.
        /// </summary>
        protected Dictionary<string, string> clubs;
        /// <summary>
        /// Layout sets keyed by set name plus language code; each set maps an int key to an int
        /// array that the person printers receive whole.
        /// </summary>
        protected Dictionary<string, Dictionary<int, int[]>> printLayouts;
        /// <summary>
        /// The constructor always overwrites this initial value with its timingAccuracy argument.
        /// </summary>
        protected Competition.TimingAccuracy timingAccuracy = (Competition.TimingAccuracy)1000;
        /// <summary>
        /// When true, PrintToFile appends each produced line to fileClone as well as to the stream;
        /// only the two ...ToString methods in this class set it.
        /// </summary>
        protected bool cloneFileToString = false;

        /// <summary>
        /// Static and shared by every handler instance: any non-empty value replaces the
        /// competition-derived header text in both PrintHeader and FormatPrintHeader, while an
        /// empty string means build the header from competition data.
        /// </summary>
        public static string GLOBAL_PRINT_HEADER_TEXT = "";

		/// <summary>
		/// The printer to use
		/// </summary>
		public PrintMedias PrintMedia
		{
			get { return printMedia; }
			set { printMedia = value; }
		}

		/// <summary>
		/// Wires the handler to its engine, database and settings. The engine header is cleared
		/// first so a header left by an earlier handler on the same engine is not reused. Runner
		/// register failures are swallowed, and the category tables are only built when db is
		/// non-null.
		/// </summary>
		public PrintHandler(PrintEngine printEngine, CompetitionDatabase db, PrintMedias printMedia, 
            string languageCode, string applicationStartupPath, Dictionary<string, string> clubs, 
            Dictionary<string, Dictionary<int,int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy)
		{
			this.printEngine = printEngine;
			// Runs before anything else is stored, so the new handler always starts with an empty
			// page header on the shared engine.
			this.printEngine.ClearHeader();
			this.db = db;
			this.printMedia = printMedia;
			this.languageCode = languageCode;
            this.clubs = clubs;
            this.printLayouts = printLayouts;
            fileClone = "";
            this.applicationStartupPath = applicationStartupPath;
            this.timingAccuracy = timingAccuracy;
			// Language strings come from an XML file in the startup folder; the lookup in
			// GetString uses the "Stringtable" section of this file.
			langHandler = new LanguageHandler("", Assembly.GetExecutingAssembly(), applicationStartupPath + @"\printingengine_languagestrings.xml");
            // Any failure opening the register file, such as a missing file, leaves licenseDb null
            // instead of aborting construction, so the handler still works without a runner
            // register.
            try
            {
                this.licenseDb = new ObriRio.DataAccessLayer.RunnerRegisterDatabase(applicationStartupPath + @"\RUNNERREGISTER.EDB");
            }
            catch
            {
                this.licenseDb = null;
            }
			// Without a database there are no categories to load, so categoryIds, the fee tables
			// and the card code map all stay null; methods that read them then throw or, in
			// CalculateFee's case, return 0.0.
			if (db != null)
			{
				Initialize();
			}
		}

        /// <summary>
        /// Replacing the database here does not rerun Initialize, so the category, fee and
        /// subcategory tables keep the contents loaded from the database given to the constructor.
        /// </summary>
        public CompetitionDatabase Db
		{
			get { return db; }
			set { db = value; }
        }

        public RunnerRegisterDatabase LicenseDb
        {
            get { return licenseDb; }
        }

        public Dictionary<string, Dictionary<int, int[]>> PrintLayouts
		{
			get { return printLayouts; }
		}

		public string LanguageCode
		{
			get { return languageCode; }
        }

        public Hashtable CategoryFees
		{
			get { return categoryFees; }
        }

        public Hashtable CategoryLateFees
		{
			get { return categoryLateFees; }
        }

        public Hashtable CardCodeMap
        {
            get { return cardCodeMap; }
        }

        public Competition.TimingAccuracy TimingAccuracy
        {
            get { return timingAccuracy; }
        }


        #region IPrintHandler Members
        

		/// <summary>
		/// Returns the language string by the given name
		/// </summary>
		/// <param name="name">Name of the string to get</param>
		/// <returns></returns>
		public string GetString(string name)
		{
			// Every language string lives in the "Stringtable" section and is resolved for the
			// handler's language code, e.g. GetString("DNF.Text") returns the DNF title in that
			// language.
			return langHandler.GetLanguageString("Stringtable", name, languageCode);
		}

        /// <summary>
        /// Returns true when at least one competitor of the current competition day has a start
        /// time with a non-zero seconds part, so start lists only need a seconds column when some
        /// start is not on a whole minute.
        /// </summary>
        public bool PrintSeconds()
        {
            // SQL SUBSTRING is 1-based, so for an 8-character start time "10:15:30" characters 7
            // onward are "30", which casts to 30 and counts; "10:15:00" gives 0 and does not.
            // Times whose length is not 8 are ignored.
            int count = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE CHAR_LENGTH(STARTTIME) = 8 " +
                    "AND CAST(substring(STARTTIME FROM 7) AS INT) > 0 AND COMPETITION_ID = {0}", Database.CurrentCompetitionDay.CompetitionDay));
            if (count < 1)
                return false;
            return true;
        }


		/// <summary>
		/// Prints a line to a file and console
		/// </summary>
		/// <param name="file">The file to print to</param>
		/// <param name="line">The line to print</param>
		public string PrintToFile(StreamWriter file, string line)
		{
			// A line ending in ".." loses exactly one trailing dot, e.g. "Results.." becomes
			// "Results."; a line ending in "..." becomes "..".
			if (line.EndsWith(".."))
			{
				line = line.Substring(0, line.Length - 1);
			}

			// A null writer is allowed: the line is still returned and cloned, which lets callers
			// build output strings with an empty file path.
			if (file != null)
			{
				file.WriteLine(line);
			}
			// The returned text always carries the platform newline even though WriteLine already
			// added one to the file, so callers can concatenate return values into a complete
			// multi-line string.
			string lineOut = line + Utilities.NewLine();
			// With cloning on, the trimmed line plus newline is appended to fileClone, so the
			// clone matches the returned text line for line.
			if (cloneFileToString)
			{
				this.fileClone += lineOut;
			}
			return lineOut;
		}

        /// <summary>
        /// Gets the given print layouts
        /// </summary>
        /// <param name="name">Name of the set of the print layouts to retrieve</param>
        /// <returns>Dictionary that contains all the print layouts</returns>
        public Dictionary<int, int[]> GetLayouts(string name)
		{
			// The key is the set name with the language code added directly to its end, so
			// "ObriRio" with code "fi" looks up "ObriRiofi". A missing key throws
			// KeyNotFoundException; this method does not return null.
			Dictionary<int, int[]> layouts = printLayouts[name + languageCode];
			return layouts;
		}

		/// <summary>
		/// Sets the header to print
		/// </summary>
		/// <param name="header"></param>
		public void SetHeader(PrintElement header)
		{
			printEngine.SetHeader(header);
		}

        /// <summary>
        /// Adds the given print object to printing queue
        /// </summary>
        /// <param name="printObject"></param>
		public void AddPrintObject(IPrintable printObject)
		{
			printEngine.AddPrintObject(printObject);
		}

        /// <summary>
        /// Returns name of the category associated with the given category id
        /// </summary>
        /// <param name="catId">category id</param>
        /// <returns>Name of the category</returns>
		public string GetCategoryName(int catId, int subCatId)
		{
			// A subcategory id of zero or less means the plain category name is wanted; e.g. catId
			// 5 named "H21" gives "H21".
			if (subCatId <= 0)
			{
                // OrderedDictionary returns null for an unknown key, so an id that Initialize did
                // not load makes ToString throw a NullReferenceException.
                return categoryIds[catId.ToString()].ToString();
			}
			else
			{
                // A positive subcategory id joins both names with a hyphen: category "H21" and
                // subcategory "A" give "H21-A"; an unknown subcategory id throws the same way as
                // an unknown category.
                string name = String.Format("{0}-{1}", categoryIds[catId.ToString()].ToString(), subCategoryNames[subCatId].ToString());
				return name;
			}
		}

        /// <summary>
        /// Boolean value to indicate whether a given combined category has any competitors
        /// </summary>
        /// <param name="cat">Cat to check</param>
        /// <returns></returns>
        public bool CategoryHasCompetitors(CombinedCategory cat)
        {
            // IdsForSql is inserted into an IN list and no COMPETITION_ID filter is applied, so
            // competitors on any day count, unlike the Category overload below, which restricts to
            // the current day.
            string sql = String.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID IN ({0})", cat.IdsForSql);
            int count = db.GetCountBySql(sql);
            return count > 0;
        }
        #endregion

        /// <summary>
        /// Returns the inherent printobject that contains imageable data
        /// </summary>
        /// <param name="printObject">Printobject</param>
        /// <param name="index">index of the printObject to return from sorted printingqueue</param>
        public void GetPrintObject(ref IPrintable printObject, int index)
		{
			// Fills the caller's variable with the object at the given index of the engine's print
			// queue.
			printEngine.GetPrintObject(ref printObject, index);
		}

        /// <summary>
        /// Calculates the total fee according to categories and times
        /// </summary>
        /// <param name="p">Person to calculate the total fee</param>
        /// <returns></returns>
		public double CalculateFee(Person p)
		{
			// Fees are summed per competition day when the person has a day-to-category map,
			// otherwise a single fee is read; any lookup or cast failure makes the whole fee 0.0.
			double total = 0.0;
			try
			{
                // Without per-day categories the person's own category fee applies, and a late
                // registration replaces it with the late fee rather than adding to it.
                if (p.CategoriesOfDays == null)
                {
                    // The stored value is unboxed as double, so a missing category id (null) or a
                    // fee stored as another numeric type throws and ends in the catch returning
                    // 0.0.
                    total = (double)this.CategoryFees[p.CategoryId];
                    if (p.LateRegistered)
                    {
                        total = (double)this.CategoryLateFees[p.CategoryId];
                    }
                }
                else
                {
                    // Each day contributes the fee of that day's category, late or normal per
                    // IsLateForDay. Example: day 1 in a category with fee 10 on time, day 2 in a
                    // category with late fee 15 registered late, gives 10 + 15 = 25.
                    foreach (int day in p.CategoriesOfDays.Keys)
                    {
                        int catId = p.CategoriesOfDays[day];
                        if (p.IsLateForDay(day))
                        {
                            total += (double)this.CategoryLateFees[catId];
                        }
                        else
                        {
                            total += (double)this.CategoryFees[catId];
                        }
                    }
                }
            }
            catch
            {
                // A single failing day discards all days already summed and returns 0.0, not a
                // partial total.
                return 0.0;
			}

			return total;
        }

        /// <summary>
        /// Static helper giving the header text for one competition, or GLOBAL_PRINT_HEADER_TEXT
        /// when that is set; unlike PrintHeader it never merges several competition days.
        /// </summary>
        public static string FormatPrintHeader(Competition competition)
        {
            try
            {
                if (GLOBAL_PRINT_HEADER_TEXT == "")
                {
                    string compname = competition.Name;
                    string compdate = competition.CompetitionDate.ToShortDateString();
                    string compplace = competition.Place;
                    string comporg = competition.Organizer;
                    // The comma goes after the date and the place only when they are non-empty, so
                    // name "Cup", date text D, place "Town", organizer "Club" give "Cup D, Town,
                    // Club".
                    if (compdate != "")
                        compdate = compdate + ",";

                    if (compplace != "")
                        compplace = compplace + ",";

                    // Fields are always separated by single spaces, so an empty place yields two
                    // adjacent spaces, e.g. "Cup D,  Club".
                    string printHeaderText = String.Format("{0} {1} {2} {3}", compname, compdate, compplace, comporg);
                    return printHeaderText;
                }
                else
                {
                    return GLOBAL_PRINT_HEADER_TEXT;
                }
            }
            catch
            {
                // Any exception, such as a null competition, yields an empty header text instead
                // of propagating.
                return "";
            }
        }

        /// <summary>
		/// Prints a given header
		/// </summary>
		/// <param name="headerText2">Second text to print as header</param>
		/// <param name="allDays">Boolean to indicate whether all days should be printed</param>
		/// <param name="competition">Competition to print the header with</param>
		public void PrintHeader(string headerText2, bool allDays, Competition competition)
		{
			// Builds the page header and installs it on the engine: the left part holds
			// competition text, the right part the caller's second text.
			PrintElement header = new PrintElement(null);
			string headerText;
            // Only an empty global header makes the header depend on competition data; a non-empty
            // global text skips all database access here.
            if (GLOBAL_PRINT_HEADER_TEXT == "")
            {
                string compname = "";
                string compdate = "";
                string compplace = "";
                string comporg = "";
                // For all days the header shows only the fields shared by every competition day; a
                // field that differs on any day is blanked.
                if (allDays)
                {
                    // The first competition seeds all four fields, and later ones can only blank
                    // them. Example: two days with the same name, place and organizer but
                    // different dates leave the date empty, giving "Cup  Town, Club".
                    Competition[] comps = db.GetCompetitions();
                    bool isFirst = true;
                    foreach (Competition comp in comps)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                            compname = comp.Name;
                            compdate = comp.CompetitionDate.ToShortDateString();
                            compplace = comp.Place;
                            comporg = comp.Organizer;
                        }
                        else
                        {
                            // Once a field is blanked it stays blank, because later values are
                            // compared against the empty string and any non-empty value again
                            // differs.
                            if (comp.Name != compname)
                            {
                                compname = "";
                            }
                            if (comp.CompetitionDate.ToShortDateString() != compdate)
                            {
                                compdate = "";
                            }
                            if (comp.Place != compplace)
                            {
                                compplace = "";
                            }
                            if (comp.Organizer != comporg)
                            {
                                comporg = "";
                            }
                        }
                    }
                }
                else
                {
                    // The competition is loaded from the database only when none was passed; the
                    // four fields are filled only in that case.
                    if (competition == null)
                    {
                        competition = db.GetCompetition();
                        compname = competition.Name;
                        compdate = competition.CompetitionDate.ToShortDateString();
                        compplace = competition.Place;
                        comporg = competition.Organizer;
                    }
                }
                // Same comma rule as FormatPrintHeader: a blanked date or place gets no trailing
                // comma.
                if (compdate != "")
                    compdate = compdate + ",";

                if (compplace != "")
                    compplace = compplace + ",";

                // The four fields are joined with single spaces, so blanked fields leave runs of
                // spaces in the printed header.
                headerText = String.Format("{0} {1} {2} {3}", compname, compdate, compplace, comporg);
            }
            else
            {
                // The global header is used verbatim, with no comma handling.
                headerText = GLOBAL_PRINT_HEADER_TEXT;
            }
            // The competition text occupies the horizontal range 0 to 70 of the header line.
            header.AddText(headerText, 0, 70);
            // The second text is right-aligned in the range 70 to 100, next to the competition
            // text.
            header.AddText(headerText2, StringAlignment.Far, 70, 100);
			printEngine.SetHeader(header);
		}

        /// <summary>
        /// Initializes the card-code -map to retrieve info from card numbers
        /// </summary>
        public void InitializeCardCodeMap()
        {
            // Building happens at most once per handler; a second call, including the one from
            // Initialize, returns immediately and keeps the existing table.
            if (this.cardCodeMap != null)
                return;
            // Fills a fixed int-to-int table. Keys are all distinct, which matters because
            // Hashtable.Add throws ArgumentException on a repeated key, while several values occur
            // under two keys.
            this.cardCodeMap = new Hashtable();
            this.cardCodeMap.Add(276, 1);
            this.cardCodeMap.Add(275, 2);
            this.cardCodeMap.Add(274, 3);
            this.cardCodeMap.Add(273, 4);
            this.cardCodeMap.Add(272, 5);
            this.cardCodeMap.Add(271, 6);
            this.cardCodeMap.Add(270, 7);
            this.cardCodeMap.Add(269, 8);
            this.cardCodeMap.Add(268, 10);
            this.cardCodeMap.Add(267, 11);
            this.cardCodeMap.Add(266, 12);
            this.cardCodeMap.Add(265, 13);
            this.cardCodeMap.Add(264, 14);
            this.cardCodeMap.Add(263, 15);
            this.cardCodeMap.Add(262, 16);
            this.cardCodeMap.Add(261, 17);
            this.cardCodeMap.Add(260, 18);
            this.cardCodeMap.Add(259, 19);
            this.cardCodeMap.Add(258, 20);
            this.cardCodeMap.Add(257, 21);
            this.cardCodeMap.Add(256, 22);
            this.cardCodeMap.Add(255, 23);
            this.cardCodeMap.Add(254, 24);
            this.cardCodeMap.Add(253, 25);
            this.cardCodeMap.Add(252, 26);
            this.cardCodeMap.Add(251, 27);
            this.cardCodeMap.Add(250, 28);
            this.cardCodeMap.Add(249, 29);
            this.cardCodeMap.Add(248, 30);
            this.cardCodeMap.Add(247, 31);
            this.cardCodeMap.Add(246, 32);
            this.cardCodeMap.Add(245, 33);
            this.cardCodeMap.Add(244, 34);
            this.cardCodeMap.Add(243, 35);
            this.cardCodeMap.Add(242, 36);
            this.cardCodeMap.Add(241, 37);
            this.cardCodeMap.Add(240, 38);
            this.cardCodeMap.Add(239, 39);
            this.cardCodeMap.Add(238, 40);
            this.cardCodeMap.Add(237, 41);
            this.cardCodeMap.Add(236, 42);
            this.cardCodeMap.Add(235, 43);
            this.cardCodeMap.Add(234, 44);
            this.cardCodeMap.Add(233, 45);
            this.cardCodeMap.Add(232, 46);
            this.cardCodeMap.Add(231, 47);
            this.cardCodeMap.Add(230, 48);
            this.cardCodeMap.Add(229, 49);
            this.cardCodeMap.Add(228, 50);
            this.cardCodeMap.Add(227, 51);
            this.cardCodeMap.Add(226, 52);
            this.cardCodeMap.Add(225, 53);
            this.cardCodeMap.Add(224, 54);
            this.cardCodeMap.Add(223, 55);
            this.cardCodeMap.Add(222, 56);
            this.cardCodeMap.Add(221, 57);
            this.cardCodeMap.Add(220, 58);
            this.cardCodeMap.Add(219, 59);
            this.cardCodeMap.Add(218, 60);
            this.cardCodeMap.Add(217, 61);
            this.cardCodeMap.Add(216, 62);
            this.cardCodeMap.Add(215, 63);
            this.cardCodeMap.Add(214, 64);
            this.cardCodeMap.Add(213, 65);
            this.cardCodeMap.Add(212, 66);
            this.cardCodeMap.Add(211, 67);
            this.cardCodeMap.Add(210, 68);
            this.cardCodeMap.Add(209, 69);
            this.cardCodeMap.Add(208, 70);
            this.cardCodeMap.Add(207, 71);
            this.cardCodeMap.Add(206, 72);
            this.cardCodeMap.Add(205, 73);
            this.cardCodeMap.Add(204, 76);
            this.cardCodeMap.Add(203, 77);
            this.cardCodeMap.Add(202, 78);
            this.cardCodeMap.Add(201, 79);
            this.cardCodeMap.Add(200, 80);
            this.cardCodeMap.Add(197, 81);
            this.cardCodeMap.Add(196, 82);
            this.cardCodeMap.Add(195, 83);
            this.cardCodeMap.Add(194, 86);
            this.cardCodeMap.Add(193, 87);
            this.cardCodeMap.Add(192, 88);
            this.cardCodeMap.Add(191, 89);
            this.cardCodeMap.Add(190, 90);
            this.cardCodeMap.Add(188, 91);
            this.cardCodeMap.Add(187, 92);
            this.cardCodeMap.Add(185, 93);
            this.cardCodeMap.Add(184, 96);
            this.cardCodeMap.Add(183, 97);
            this.cardCodeMap.Add(182, 98);
            this.cardCodeMap.Add(181, 99);
            this.cardCodeMap.Add(180, 100);
            this.cardCodeMap.Add(179, 101);
            this.cardCodeMap.Add(178, 102);
            this.cardCodeMap.Add(177, 103);
            this.cardCodeMap.Add(176, 1);
            this.cardCodeMap.Add(175, 2);
            this.cardCodeMap.Add(174, 3);
            this.cardCodeMap.Add(173, 4);
            this.cardCodeMap.Add(172, 5);
            this.cardCodeMap.Add(171, 6);
            this.cardCodeMap.Add(170, 7);
            this.cardCodeMap.Add(169, 8);
            this.cardCodeMap.Add(168, 10);
            this.cardCodeMap.Add(167, 11);
            this.cardCodeMap.Add(166, 12);
            this.cardCodeMap.Add(165, 13);
            this.cardCodeMap.Add(164, 14);
            this.cardCodeMap.Add(163, 15);
            this.cardCodeMap.Add(162, 16);
            this.cardCodeMap.Add(161, 17);
            this.cardCodeMap.Add(160, 18);
            this.cardCodeMap.Add(159, 19);
            this.cardCodeMap.Add(158, 20);
            this.cardCodeMap.Add(157, 21);
            this.cardCodeMap.Add(156, 22);
            this.cardCodeMap.Add(155, 23);
            this.cardCodeMap.Add(154, 24);
            this.cardCodeMap.Add(153, 25);
            this.cardCodeMap.Add(152, 26);
            this.cardCodeMap.Add(151, 27);
            this.cardCodeMap.Add(150, 28);
            this.cardCodeMap.Add(149, 29);
            this.cardCodeMap.Add(148, 30);
            this.cardCodeMap.Add(147, 31);
            this.cardCodeMap.Add(146, 32);
            this.cardCodeMap.Add(145, 33);
            this.cardCodeMap.Add(144, 34);
            this.cardCodeMap.Add(143, 35);
            this.cardCodeMap.Add(142, 36);
            this.cardCodeMap.Add(141, 37);
            this.cardCodeMap.Add(140, 38);
            this.cardCodeMap.Add(139, 39);
            this.cardCodeMap.Add(138, 40);
            this.cardCodeMap.Add(137, 41);
            this.cardCodeMap.Add(136, 42);
            this.cardCodeMap.Add(135, 43);
            this.cardCodeMap.Add(134, 44);
            this.cardCodeMap.Add(133, 45);
            this.cardCodeMap.Add(132, 46);
            this.cardCodeMap.Add(131, 47);
            this.cardCodeMap.Add(130, 48);
            this.cardCodeMap.Add(129, 49);
            this.cardCodeMap.Add(128, 50);
            this.cardCodeMap.Add(127, 51);
            this.cardCodeMap.Add(126, 52);
            this.cardCodeMap.Add(125, 53);
            this.cardCodeMap.Add(124, 54);
            this.cardCodeMap.Add(123, 55);
            this.cardCodeMap.Add(122, 56);
            this.cardCodeMap.Add(121, 57);
            this.cardCodeMap.Add(120, 58);
            this.cardCodeMap.Add(119, 59);
            this.cardCodeMap.Add(118, 60);
            this.cardCodeMap.Add(117, 61);
            this.cardCodeMap.Add(116, 62);
            this.cardCodeMap.Add(115, 63);
            this.cardCodeMap.Add(114, 64);
            this.cardCodeMap.Add(113, 65);
            this.cardCodeMap.Add(112, 66);
            this.cardCodeMap.Add(111, 67);
            this.cardCodeMap.Add(110, 68);
            this.cardCodeMap.Add(109, 69);
            this.cardCodeMap.Add(108, 70);
            this.cardCodeMap.Add(107, 71);
            this.cardCodeMap.Add(106, 72);
            this.cardCodeMap.Add(105, 73);
            this.cardCodeMap.Add(104, 76);
            this.cardCodeMap.Add(103, 77);
            this.cardCodeMap.Add(102, 78);
            this.cardCodeMap.Add(101, 79);
            this.cardCodeMap.Add(100, 80);
            this.cardCodeMap.Add(97, 81);
            this.cardCodeMap.Add(96, 82);
            this.cardCodeMap.Add(95, 83);
            this.cardCodeMap.Add(94, 86);
            this.cardCodeMap.Add(93, 87);
            this.cardCodeMap.Add(92, 88);
            this.cardCodeMap.Add(91, 89);
            this.cardCodeMap.Add(90, 90);
            this.cardCodeMap.Add(88, 91);
            this.cardCodeMap.Add(87, 92);
            this.cardCodeMap.Add(85, 93);
            this.cardCodeMap.Add(84, 96);
            this.cardCodeMap.Add(83, 97);
            this.cardCodeMap.Add(82, 98);
            this.cardCodeMap.Add(81, 99);
            this.cardCodeMap.Add(80, 100);
            this.cardCodeMap.Add(79, 101);
            this.cardCodeMap.Add(78, 102);
            this.cardCodeMap.Add(77, 103);
            this.cardCodeMap.Add(76, 104);
            this.cardCodeMap.Add(75, 105);
            this.cardCodeMap.Add(74, 106);
            this.cardCodeMap.Add(73, 107);
            this.cardCodeMap.Add(72, 108);
            this.cardCodeMap.Add(71, 109);
            this.cardCodeMap.Add(70, 110);
            this.cardCodeMap.Add(69, 111);
            this.cardCodeMap.Add(67, 112);
            this.cardCodeMap.Add(65, 113);
            this.cardCodeMap.Add(64, 114);
            this.cardCodeMap.Add(63, 115);
            this.cardCodeMap.Add(62, 116);
            this.cardCodeMap.Add(61, 117);
            this.cardCodeMap.Add(60, 118);
            this.cardCodeMap.Add(59, 119);
            this.cardCodeMap.Add(58, 120);
            this.cardCodeMap.Add(57, 121);
            this.cardCodeMap.Add(56, 122);
            this.cardCodeMap.Add(55, 123);
            this.cardCodeMap.Add(54, 124);
            this.cardCodeMap.Add(53, 125);
            this.cardCodeMap.Add(52, 126);
            this.cardCodeMap.Add(51, 127);
            this.cardCodeMap.Add(50, 128);
            this.cardCodeMap.Add(49, 129);
            this.cardCodeMap.Add(48, 130);
            this.cardCodeMap.Add(47, 131);
            this.cardCodeMap.Add(46, 132);
            this.cardCodeMap.Add(45, 133);
            this.cardCodeMap.Add(44, 134);
            this.cardCodeMap.Add(43, 135);
            this.cardCodeMap.Add(42, 136);
            this.cardCodeMap.Add(41, 137);
            this.cardCodeMap.Add(40, 138);
            this.cardCodeMap.Add(39, 139);
            this.cardCodeMap.Add(38, 141);
            this.cardCodeMap.Add(37, 142);
            this.cardCodeMap.Add(36, 143);
            this.cardCodeMap.Add(35, 144);
            this.cardCodeMap.Add(34, 145);
            this.cardCodeMap.Add(33, 146);
            this.cardCodeMap.Add(32, 147);
            this.cardCodeMap.Add(31, 148);
        }

        /// <summary>
        /// Prints the category info
        /// </summary>
        /// <param name="allDays">Boolean to indicate whether all days are printed</param>
		public void PrintCategoryInfo(bool allDays, bool relay)
		{
            // Category info printing is carried out by InfoPrinter, which receives this handler
            // for strings, queue access and database access.
            InfoPrinter.PrintCategoryInfo(allDays, relay, this);
		}

        /// <summary>
        /// Prints the selected categories' emit cards
        /// </summary>
        /// <param name="cats"></param>
        /// <param name="localDb"></param>
        /// <param name="compDb"></param>
        public void PrintEmitSpikes(CategoryPrints[] cats, Dictionary<int, Category> localDb, CompetitionDatabase compDb)
        {
            // Emit spike printing uses both the caller's category dictionary and the given
            // competition database rather than this handler's own db.
            EmitPrinter.PrintEmitSpikes(cats, localDb, compDb, this);
        }

        /// <summary>
        /// Prints the emit check cards of the given categories
        /// </summary>
        /// <param name="cats">Categorys' emit cards to print</param>
        public void PrintCheckCardsOfCategories(Category[] cats)
		{
            EmitPrinter.PrintCheckCardsOfCategories(cats, this);
		}

        /// <summary>
        /// Prints the check card of the given category
        /// </summary>
        /// <param name="cat">Category whose check card to print</param>
        public void PrintCheckCard(Category cat)
		{
            EmitPrinter.PrintCheckCard(cat, this);
        }

        /// <summary>
        /// Prints the check card of the given course
        /// </summary>
        /// <param name="course">Course whose check card to print</param>
        public void PrintCheckCard(Course course)
        {
            EmitPrinter.PrintCheckCard(course, this);
        }

        /// <summary>
        /// Prints the check cards of the courses
        /// </summary>
        public void PrintCheckCardsOfCourses()
        {
            EmitPrinter.PrintCheckCardsOfCourses(this);
        }

        /// <summary>
        /// Boolean to indicate whether a given category has any competitors of the current day
        /// </summary>
        /// <param name="cat">Category to check</param>
        /// <returns></returns>
        public bool CategoryHasCompetitors(Category cat)
        {
            // Restricted to the current competition day, unlike the CombinedCategory overload,
            // which counts competitors on all days.
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
            int count = db.GetCountBySql(sql);
            return (count > 0);
        }

		/// <summary>
		/// Prints the starting list of the given course
		/// </summary>
		/// <param name="c">Course whose starting list to print</param>
		/// <param name="requiresNewPage">Boolean to indicate whether the print should start from a new page</param>
        /// <param name="competitionStartTime">Start time of the competition</param>
		public void PrintCourse(Course c, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, string section)
		{
            // Collects, without repeats, every competitor of the current day who runs the given
            // course, together with a category label per person id, then queues a course header
            // and one start list line per competitor sorted by start time.
            List<Person> leftPersons = new List<Person>();
            // Person id mapped to the category label printed on that person's line; the first
            // label recorded for an id wins.
            Dictionary<int, string> sPersons = new Dictionary<int, string>();
            // Candidate categories are those linked to the course in the database; competitors are
            // then filtered per subcategory below.
            Category[] cats = db.GetCategoriesOfCourse(c.Id);
            if (cats != null && cats.Length > 0)
            {
                foreach (Category cat in cats)
                {
                    // Categories with more than one subcategory are scanned per subcategory and
                    // labelled "Category-Subcategory"; others use the category name alone.
                    if (cat.SubCategories.Count > 1)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            // Only subcategories that include this course contribute competitors.
                            if (subCat.CourseIdList.Contains(c.Id))
                            {
                                // When the subcategory spreads over several courses, its
                                // competitors are fetched and then filtered by their own CourseId;
                                // with a single course all of them belong to this course.
                                if (subCat.CourseIdList.Count > 1)
                                {
                                    string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.SUBCATEGORYID = {0} AND " +
                                        "p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
                                        subCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
                                    Person[] persons = db.GetPersonsBySql(sql);
                                    if (persons != null && persons.Length > 0)
                                    {
                                        foreach (Person p in persons)
                                        {
                                            // A spread subcategory may put its runners on
                                            // different courses, so only persons whose CourseId
                                            // equals this course are kept.
                                            if (p.CourseId == c.Id)
                                            {
                                                // Contains relies on Person equality, so a person
                                                // reached through two categories or subcategories is
                                                // listed once.
                                                if (!leftPersons.Contains(p))
                                                {
                                                    leftPersons.Add(p);
                                                }
                                                // The label records the first category and
                                                // subcategory through which the person was found.
                                                if (!sPersons.ContainsKey(p.Id))
                                                {
                                                    sPersons.Add(p.Id, cat.Name + "-" + subCat.Name);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Single-course subcategory: the same query as above, but
                                    // every returned person is taken without a course check.
                                    string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.SUBCATEGORYID = {0} AND " +
                                        "p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}",
                                        subCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
                                    Person[] persons = db.GetPersonsBySql(sql);
                                    if (persons != null && persons.Length > 0)
                                    {
                                        foreach (Person p in persons)
                                        {
                                            if (!leftPersons.Contains(p))
                                            {
                                                leftPersons.Add(p);
                                            }
                                            if (!sPersons.ContainsKey(p.Id))
                                            {
                                                sPersons.Add(p.Id, cat.Name + "-" + subCat.Name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With at most one subcategory, the first entry of SubCategories is read,
                        // so the category must hold at least one subcategory or the indexer
                        // throws.
                        SubCategory subCat = cat.SubCategories.Values[0];
                        // Several courses in the only subcategory means competitors are filtered
                        // by CourseId, as in the spread-subcategory case.
                        if (subCat.CourseIdList.Count > 1)
                        {
                            // Competitors are read per category for the current day; the empty
                            // second argument is passed as given.
                            Person[] persons = db.GetPersonsOfCurrentDay(cat.Id, ""); 
                            if (persons != null && persons.Length > 0)
                            {
                                foreach (Person p in persons)
                                {
                                    if (p.CourseId == c.Id)
                                    {
                                        if (!leftPersons.Contains(p))
                                        {
                                            leftPersons.Add(p);
                                        }
                                        if (!sPersons.ContainsKey(p.Id))
                                        {
                                            sPersons.Add(p.Id, cat.Name);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Single course: every current-day competitor of the category belongs
                            // to this course and is taken.
                            Person[] persons = db.GetPersonsOfCurrentDay(cat.Id, "");
                            if (persons != null && persons.Length > 0)
                            {
                                foreach (Person p in persons)
                                {
                                    if (!leftPersons.Contains(p))
                                    {
                                        leftPersons.Add(p);
                                    }
                                    if (!sPersons.ContainsKey(p.Id))
                                    {
                                        sPersons.Add(p.Id, cat.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // printataan kilpailijat
            string courseName = c.Name;
            // Convert.ToInt32 rounds to the nearest integer, so a course of 4.25 km shows "Name
            // 4.25" plus the kilometre text, while 0.4 rounds to 0 and shows only the name.
            if (Convert.ToInt32(c.Length) > 0)
            {
                // The language string is concatenated into the format string itself, so it must
                // not contain brace characters or String.Format throws.
                courseName = String.Format("{0}   {1:0.00} " + GetString("KILOMETER.Text"), c.Name, c.Length);
            }
            // With competitors, the header form depends on the medium; with none, a plain header
            // is printed and no person lines follow.
            if (leftPersons.Count > 0)
            {
                printEngine.AddPrintObject(new EmptyPrintObject());
                // Dot-matrix output puts the entrant count into the bold header line itself, e.g.
                // "Course A   4.25 km     Entrants 12".
                if (printMedia == PrintMedias.EDotMatrix)
                {
                    printEngine.AddPrintObject(new BoldHeaderPrintObject(courseName +  "     " + GetString("ENTRANTS.Text") + " " +
                        leftPersons.Count.ToString(), true, section, printMedia, requiresNewPage));
                }
                else
                {
                    printEngine.AddPrintObject(new HeaderPrintObject(courseName, true, section, printMedia, requiresNewPage));
                }
                printEngine.AddPrintObject(new EmptyPrintObject());
                // HTML output adds a separate entrant-count line after the header; other media
                // such as EPrinter show no count.
                if (printMedia == PrintMedias.EHtml)
                {
                    printEngine.AddPrintObject(new DataPairPrintObject(GetString("ENTRANTS.Text") + " " +
                        leftPersons.Count.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
                }
            }
            else
            {
                // An empty course still gets its header between blank lines, so every course
                // appears in the list.
                printEngine.AddPrintObject(new EmptyPrintObject());
                printEngine.AddPrintObject(new HeaderPrintObject(courseName, true, section, printMedia, requiresNewPage));
                printEngine.AddPrintObject(new EmptyPrintObject());
            }
            if (leftPersons.Count > 0)
            {
                // Competitors are ordered by PersonTimeComparer relative to the competition start
                // time, with false as its second argument, the same comparer PrintByCategoryStart
                // uses with allDays.
                leftPersons.Sort(new PersonTimeComparer(competitionStartTime, false));
                foreach (Person p in leftPersons)
                {
                    string category = "";
                    // Every collected person has a label in practice, but a missing one prints an
                    // empty category.
                    if (sPersons.ContainsKey(p.Id))
                    {
                        category = sPersons[p.Id];
                    }
                    // Each line is printed with the start-list-by-starts layout, the loan letter
                    // text, the shared layout sets and the seconds flag; no per-person course name
                    // is passed.
                    printEngine.AddPrintObject(new PersonPrinter(p, category, PersonPrinter.PrintTypes.EStartListByStarts, printMedia, 0.0, GetString("LOAN_LETTER.Text"), printLayouts, languageCode, printSeconds, ""));
                }
            }
            // An end object closes this course's section in the queue.
            printEngine.AddPrintObject(new EndPrintObject(true, printMedia));
		}

		/// <summary>
		/// Prints the starting list of the given category
		/// </summary>
		/// <param name="catName">Name of the category</param>
		/// <param name="sql">SQL-prompt to get the category information</param>
		/// <param name="sorter">Sorter to sort the competitors</param>
		/// <param name="section">section to indicate which document to print competitors in</param>
		/// <param name="requiresNewPage">Boolean to indicate whether printing requires a new page</param>
        public void PrintCategory(string catName, string sql, IComparer<Person> sorter, string section, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount)
        {
            // Convenience overload with no preselected persons, so competitors are always read
            // from the database by the given SQL; its return value is discarded.
            PrintCategory(catName, sql, sorter, section, requiresNewPage, null, competitionStartTime, printSeconds, printMultiCourses, courses, allDays, categorysDays, dayCount);
        }

        /// <summary>
        /// Prints the starting list of the given category
        /// </summary>
        /// <param name="catName">Name of the category</param>
        /// <param name="sql">SQL-prompt to get the category information</param>
        /// <param name="sorter">Sorter to sort the competitors</param>
        /// <param name="section">section to indicate which document to print competitors in</param>
        /// <param name="requiresNewPage">Boolean to indicate whether printing requires a new page</param>
        public string PrintCategory(string catName, string sql, IComparer<Person> sorter, string section, bool requiresNewPage, List<Person> printPersons, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses, Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount)
		{
            // The course name is shown in the category header only when exactly one course is
            // given; it is taken from index 2 of that course's string array.
            string courseName = "";
            if (courses != null && courses.Count == 1)
            {
                foreach (string[] course in courses.Values)
                {
                    courseName = course[2];
                }
            }
            string printText = "";
            List<Person> personList = null;
            // A non-empty preselected list replaces the database query; an empty list falls back
            // to running the SQL.
            if (printPersons != null && printPersons.Count > 0)
            {
                personList = printPersons;
            }
            else
            {
                Person[] persons = null;
                // A null result from the query leaves personList null, which is then treated the
                // same as an empty category.
                persons = db.GetPersonsBySql(sql, allDays);
                if (persons != null)
                {
                    personList = new List<Person>(persons);
                }
            }
            HeaderPrintObject header = null;
			if (personList != null && personList.Count > 0)
			{
				printEngine.AddPrintObject(new EmptyPrintObject());
				// Dot-matrix gets one bold line with category, course and entrant count; other
				// media get category and course name, HTML adding a separate count line.
				if (printMedia == PrintMedias.EDotMatrix)
				{
					header = new BoldHeaderPrintObject(catName +  "     " + courseName + "     " + GetString("ENTRANTS.Text") + " " +
						personList.Count.ToString(), true, section, printMedia, requiresNewPage);
					printEngine.AddPrintObject(header);
				}
				else
				{
					// For non-dot-matrix media the header is category and course separated by one
					// space; with no single course this leaves a trailing space.
					header = new HeaderPrintObject(catName +  " " + courseName, true, section, printMedia, requiresNewPage);
					printEngine.AddPrintObject(header);
				}
				printEngine.AddPrintObject(new EmptyPrintObject());
				// Each object queued after the header raises the header's same-page count,
				// including the blank line, course legend lines and every person line.
				header.IncreaseSamePageCount();
				if (printMedia == PrintMedias.EHtml)
				{
					printEngine.AddPrintObject(new DataPairPrintObject(GetString("ENTRANTS.Text") + " " +
						personList.Count.ToString() + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
				}
			}
			else
			{
				printEngine.AddPrintObject(new EmptyPrintObject());
				// An empty category gets a header with the category name only, without the course
				// name.
				header = new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage);
				printEngine.AddPrintObject(header);
				printEngine.AddPrintObject(new EmptyPrintObject());
				header.IncreaseSamePageCount();
			}
            // With several courses, a legend line per course is printed, "code = COURSE2 name",
            // using indexes 0 and 1 of each course array, then a blank line.
            if (printMultiCourses && courses != null && courses.Count > 1)
            {
                foreach (string[] course in courses.Values)
                {
                    // Index 0 holds the short label that also appears on person lines, index 1 the
                    // course name shown after it.
                    printEngine.AddPrintObject(new DataPairPrintObject(course[0] + " = ", GetString("COURSE2.Text") +
                        " " + course[1], 10, 18, 1, true, printMedia));
                    header.IncreaseSamePageCount();
                }
                printEngine.AddPrintObject(new EmptyPrintObject(printMedia));
                header.IncreaseSamePageCount();
            }
			if (personList != null && personList.Count > 0)
			{
                // A null sorter keeps the order returned by the query or the caller's list.
                if (sorter != null)
                {
                    personList.Sort(sorter);
                }
                foreach (Person p in personList)
				{
					string courseNameForPerson = "";
                    // A person line gets its course label only when the legend was printed and the
                    // person's CourseId is one of the listed courses; otherwise the label is
                    // empty.
                    if (printMultiCourses && courses != null && courses.Count > 1 && p.CourseId > 0
                        && courses.ContainsKey(p.CourseId))
                    {
                        courseNameForPerson = courses[p.CourseId][0];
                    }
					PersonPrinter pp = new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByCategory, printMedia, 0.0, GetString("LOAN_LETTER.Text"), printLayouts, languageCode, printSeconds, courseNameForPerson);
                    // For all-days lists each person printer receives the day count and, when
                    // supplied, the per-day category map.
                    if (allDays)
                    {
                        if (categorysDays != null)
                        {
                            pp.CategorysDays = categorysDays;
                        }
                        pp.Days = dayCount;
                    }
					printEngine.AddPrintObject(pp);
					header.IncreaseSamePageCount();
				}
			}
			// The end object is queued even for empty categories, closing the section like
			// PrintCourse does.
			printEngine.AddPrintObject(new EndPrintObject(true, printMedia));
            // The returned text gathers the PrintText of every PersonPrinter currently in the
            // engine queue, including persons queued by earlier calls, not only this category.
            foreach (IPrintable obj in printEngine.PrintObjects)
            {
                // The exact type comparison leaves out objects of any class derived from
                // PersonPrinter and all header and blank objects.
                if (obj.GetType() == typeof(PersonPrinter))
                {
                    printText += obj.PrintText();
                }
            }
            return printText;
		}

		/// <summary>
		/// Prints the starting times of all competitors
		/// </summary>
		public void PrintAllCompetitors()
		{
			StartTimesPrinter.PrintAllCompetitors(this);
		}

        /// <summary>
        /// Prints the check list
        /// </summary>
        public void PrintCheckList()
        {
            CheckListPrinter.PrintCheckList(this);
        }

        /// <summary>
        /// Prints the start list by courses
        /// </summary>
        /// <param name="requireNewPage">Boolean to indicate whether printing of this report requires a new page</param>
        public void PrintStartListByCourses(bool requireNewPage)
		{
			StartTimesPrinter.PrintStartListByCourses(requireNewPage, this);
		}

		/// <summary>
		/// Boolean to indicate whether a given subcategory is from a subcategory or a normal category
		/// </summary>
		/// <param name="subCat">Subcategory to check</param>
		/// <returns>Boolean to indicate whether the subcategory is actually a category</returns>
		public bool IsSubcatCategory(SubCategory subCat)
		{
			// An empty subcategory name marks a subcategory that stands for the whole category;
			// any non-empty name, even whitespace, returns false.
			if (subCat.Name == "")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Prints the competitors in clubs
		/// </summary>
        /// <param name="requireNewPage">Print each on new pages boolean</param>
        /// <param name="sortType">Int to indicate on which order the results are to be sorted</param>
        /// <param name="allDays">Boolean to indicate whether all days should be printed</param>
		public void PrintByClubs(bool requireNewPage, bool loanCardHoldersOnly, int sortType, bool allDays)
		{
            // Start-time club listing for all competitors or loan card holders only; the final
            // false passed along is the relay flag.
            StartTimesPrinter.PrintByClubs(requireNewPage, loanCardHoldersOnly, sortType, this, allDays, false);
        }

        public void PrintByClubs(bool requireNewPage, int sortType, bool allDays)
        {
            // Overload printing every competitor, not only loan card holders.
            PrintByClubs(requireNewPage, false, sortType, allDays);
        }

        /// <summary>
        /// Prints the starting list by starting times
        /// </summary>
        /// <param name="requireNewPage">Boolean to indicate whether the printing requires new page in between categories</param>
        public string PrintStartlistByStartimes(bool requireNewPage, Category[] selectedCategories, CategoryPrints[] catsToPrint, TimeSpan competitionStartTime)
        {
            // The caller receives the text produced by StartTimesPrinter for the start-time
            // ordered list.
            return StartTimesPrinter.PrintStartlistByStartimes(requireNewPage, selectedCategories, catsToPrint, competitionStartTime, this);
        }

        /// <summary>
        /// Prints the start list by category
        /// </summary>
        /// <param name="parameters"></param>
        public void PrintStartListByCategory(PrintParameters parameters)
        {
            StartTimesPrinter.PrintStartListByCategory(parameters, this);
        }

		/// <summary>
		/// Prints the starting list by categories in categories' starting times
		/// </summary>
        /// <param name="requireNewPage">Boolean to indicate whether printing requires a new page in between categories</param>
        /// <param name="printMultiCourses">Boolean to indicate whether each competitor's course should also be printed</param>
        /// <param name="selectedCategories">Selected categories to print</param>
        public void PrintByCategoryStart(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays)
		{
            // The competition start time comes from the database, not from a parameter, and feeds
            // both the comparer and the printer.
            TimeSpan competitionStartTime = db.GetCompetition().StartTime;
            // Rows are ordered by competition day and start time in SQL, and the comparer then
            // orders persons by start time across days when allDays is set.
            StartTimesPrinter.DoCategoryPrint("pd.COMPETITION_ID, pd.STARTTIME ASC",
                new PersonTimeComparer(competitionStartTime, allDays), requireNewPage,
                printMultiCourses, selectedCategories, this, allDays, competitionStartTime);
        }

        /// <summary>
        /// Overload for prepared category prints and a given competition; returns the produced
        /// text.
        /// </summary>
        public string PrintByCategoryStart(CategoryPrints[] cps, Competition competition, bool requireNewPage)
        {
            return StartTimesPrinter.DoCategoryPrint(cps, competition, requireNewPage, this);
        }
        #region Results printing
        #region General
        /// <summary>
        /// Prints the card count
        /// </summary>
        /// <param name="allDays">Boolean to indicate whether all days should be printed</param>
		public void PrintCardCount(bool allDays)
		{
            // Card count printing for the current day or all days is carried out by InfoPrinter.
            InfoPrinter.PrintCardCount(allDays, this);
        }

        public void PrintCompetitorsByCategories(PrintParameters parameters)
        {
            EntreesPrinter.PrintCompetitorsByCategories(parameters, this);
        }

        public void PrintCompetitorsByClubs(PrintParameters parameters)
        {
            EntreesPrinter.PrintCompetitorsByClubs(parameters, this);
        }
        #endregion
        #region Relay summaries and teams
        /// <summary>
        /// Prints the summary by clubs
        /// </summary>
        /// <param name="allDays">Boolean to indicate whether the summary should be printed for all the days of the competition</param>
        /// <param name="relay">Boolean to indicate whether the summary should be printed for relay</param>
		public void PrintSummaryByClubs(bool allDays, bool relay)
		{
            InfoPrinter.PrintSummaryByClubs(allDays, relay, this);
		}
        /// <summary>
        /// Prints the loan card holders
        /// </summary>
        /// <param name="requireNewPage">Boolean to indicate whether the printing requires a new page * club</param>
        /// <param name="relay">Boolean to indicate whether the print is an relay print</param>
        public void PrintLoanCardHolders(bool requireNewPage, bool relay)
		{
            // Loan card holders are the club listing with loanCardHoldersOnly true, sort type 0
            // and allDays false; only the relay flag comes from the caller.
            StartTimesPrinter.PrintByClubs(requireNewPage, true, 0, this, false, relay);
		}
        #endregion
        #region End result printing
        /// <summary>
		/// Prints the results which have split point times from SI
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print</param>
		/// <param name="filePath">FilePath to save as</param>
		/// <param name="requireNewPage">Boolean to indicate whether a new page is required between categories</param>
		/// <param name="firstNameFirst">Boolean to indicate whether the first name should be printed first</param>
		/// <returns></returns>
		public int PrintSplitPointResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool requireNewPage, bool firstNameFirst, 
            bool longClubNames, out string fileOutput, bool includeOutsidersInResults, string outsidersText, int splitPointIndex)
		{
            // fileOutput is assigned first so the out parameter is set even if later steps throw.
            fileOutput = "";
            try
            {
                // An existing file is removed first because the stream below opens in Append mode;
                // a failed delete is ignored and new text is then appended to the old content.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
            }
            catch
            { 
            }
            FileStream fs = null;
			StreamWriter sw = null;
			try
			{
				// An empty path means nothing is written to disk: sw stays null, and PrintToFile
				// and PrintHtmlFileStart both accept a null writer.
				if (filePath != "")
				{
					// Other processes may read and write the file while it is open, because of
					// FileShare.ReadWrite.
					fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					// Text is encoded with the system default code page.
					sw = new StreamWriter(fs, System.Text.Encoding.Default);
				}
				// The HTML prolog and body start are written before any header or result text.
				if (printMedia == PrintMedias.EHtml)
				{
					PrintHandler.PrintHtmlFileStart(sw, GetString("SPLITTIMEPOINTS.Text"));
				}
				PrintElement header = new PrintElement(null);
				// The header joins name, short date, place and organizer with commas and ignores
				// GLOBAL_PRINT_HEADER_TEXT.
				string headerText = String.Format("{0} {1}, {2}, {3}", competition.Name, competition.CompetitionDate.ToShortDateString(),
					competition.Place, competition.Organizer);
				header.AddText(headerText, 0, 70);
                // KLO.Text is used as a format string whose {0} receives the current time in long
                // time format.
                string data = String.Format(GetString("KLO.Text"), System.DateTime.Now.ToLongTimeString());
				header.AddText(data, StringAlignment.Far, 70, 100);
				printEngine.SetHeader(header);
				if (printMedia == PrintMedias.EHtml)
				{
					// For HTML the competition header also appears in the file as a level-2
					// heading.
					PrintToFile(sw, "\r\n<h2>" + headerText + "</h2>\r\n");
				}

                int linkCount = 1;
                // A link line is written only for HTML with more than one category; its link
                // numbers start at 1 and follow the same order and filters as the section loop, so
                // each link points at the matching heading id.
                if (printMedia == PrintMedias.EHtml && catsToPrint.Length > 1)
                {
                    string catLinks = "";
                    foreach (CategoryPrints cp in catsToPrint)
                    {
                        List<string> splitStrings = cp.GetSplitPointsInOrder();
                        if (splitStrings != null && splitStrings.Count > 0)
                        {
                            // Split points are addressed 1-based, from 1 up to the number of split
                            // point names.
                            for (int i = 1; i <= splitStrings.Count; i++)
                            {
                                SplitPoint sp = cp.GetSplitPoint(i);
                                if (sp.PersonCount > 0)
                                {
                                    // A negative splitPointIndex selects every split point;
                                    // otherwise only the matching position in each category.
                                    // Example: splitPointIndex 2 prints only the second split
                                    // point of each category.
                                    if (splitPointIndex < 0 || splitPointIndex == i)
                                    {
                                        catLinks += " <a href=\"#" + linkCount.ToString() + "\">" + cp.Name + " - " + sp.Name + "</a> ";
                                        linkCount++;
                                    }
                                }
                            }
                        }
                    }
                    // The link line is written to the file but not added to fileOutput.
                    PrintToFile(sw, catLinks);
                }

                // Reset so the heading ids below start at 1 again and match the link numbers.
                linkCount = 1;
                foreach (CategoryPrints cp in catsToPrint)
                {
                    List<string> splitStrings = cp.GetSplitPointsInOrder();
                    if (splitStrings != null && splitStrings.Count > 0)
                    {
                        for (int i = 1; i <= splitStrings.Count; i++)
                        {
                            SplitPoint sp = cp.GetSplitPoint(i);
                            if (sp.PersonCount > 0)
                            {
                                if (splitPointIndex < 0 || splitPointIndex == i)
                                {
                                    printEngine.AddPrintObject(new EmptyPrintObject());
                                    // Each printed section starts with a blank line both in the
                                    // print queue and in the returned text.
                                    fileOutput += PrintToFile(sw, "");
                                    string titleLine = cp.Name + " - " + sp.Name;
                                    // In HTML the title becomes an h3 carrying the link number as
                                    // id, the results go inside a pre block, and the title is
                                    // added to fileOutput followed by two newlines; for other
                                    // media the title is not added to fileOutput.
                                    if (printMedia == PrintMedias.EHtml)
                                    {
                                        PrintToFile(sw, "<h3 id=\"" + linkCount.ToString() + "\">" + titleLine + "</h3>\r\n");
                                        PrintToFile(sw, "\r\n<pre>");
                                        fileOutput += titleLine + Utilities.NewLine() + Utilities.NewLine();
                                    }
                                    // The first printed section never forces a new page; later
                                    // ones follow requireNewPage.
                                    if (linkCount == 1)
                                    {
                                        printEngine.AddPrintObject(new HeaderPrintObject(titleLine, false, printMedia, false));
                                    }
                                    else
                                    {
                                        printEngine.AddPrintObject(new HeaderPrintObject(titleLine, false, printMedia, requireNewPage));
                                    }
                                    linkCount++;
                                    List<Person> persons = sp.GetPersons();
                                    // TimeComparer receives the negated include-outsiders flag.
                                    persons.Sort(new TimeComparer(!includeOutsidersInResults));
                                    // The persons are copied into an ArrayList because
                                    // DoResultsPrint takes that type.
                                    ArrayList persList = new ArrayList();
                                    foreach (Person p in persons)
                                    {
                                        persList.Add(p);
                                    }
                                    // place is passed by reference and restarts at 0 for every
                                    // split point, so each section has its own placing.
                                    int place = 0;
                                    // The "ObriRio" layout set is used and the bestCount argument
                                    // is -1; the printed result text is appended to fileOutput.
                                    fileOutput += ResultsPrinter.DoResultsPrint(persList, "", sw, -1, firstNameFirst, longClubNames, "ObriRio", 0, false, includeOutsidersInResults, outsidersText, null, ref place, null, this);
                                }
                            }
                        }
                    }
                }
				// The HTML end and the stream close happen only on success; close errors are
				// ignored.
				if (filePath != "")
				{
					if (printMedia == PrintMedias.EHtml)
					{
						PrintHandler.PrintHtmlFileEnd(sw);
					}
					try
					{
						sw.Close();
						fs.Close();
					}
					catch{}
				}
			}
            catch
            {
                // On any failure the partially written file is closed and deleted before the
                // exception is rethrown, so no half-finished file is left behind; a null writer
                // makes the close throw, which is caught.
                if (filePath != "")
                {
                    try
                    {
                        sw.Close();
                        fs.Close();
                    }
                    catch { }
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch { }
                }
                // The original exception reaches the caller after cleanup; the method never
                // returns a failure code.
                throw;
            }
			// Success is always reported as 0.
			return 0;
		}

        /// <summary>
        /// Prints the relay final results
        /// </summary>
        /// <param name="catsToPrint"></param>
        /// <param name="competition"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public int PrintRelayFinalResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool requireNewPage, 
            bool includeNotStarted, bool longClubNames, bool firstNameFirst, bool removeHtmlTags, out string fileOutput)
        {
            // The title is the localized FINAL_RESULTS text and the fifth argument is null; the
            // printer fills fileOutput for the caller.
            RelayFinalResultsPrinter.Print(catsToPrint, competition, this, GetString("FINAL_RESULTS.Text"),
                null, filePath, requireNewPage, includeNotStarted, longClubNames, firstNameFirst, removeHtmlTags, out fileOutput);
            // Always returns 0; any failure in the printer surfaces as an exception.
            return 0;
        }

        public int PrintRelayLegResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, string legs,
            bool requireNewPage, bool includeNotStarted, bool longClubNames, bool firstNameFirst, bool resultsByTeam, bool removeHtmlTags, out string fileOutput)
        {
            // The legs string is passed unchanged to the leg printer, along with the per-team
            // flag; always returns 0.
            RelayLegResultsPrinter.Print(catsToPrint, competition, this, resultsByTeam, 
                null, filePath, requireNewPage, includeNotStarted, longClubNames, firstNameFirst, removeHtmlTags, legs, out fileOutput);
            return 0;
        }

        /// <summary>
        /// Prints the time for the given relay leg
        /// </summary>
        /// <param name="person">Person in the leg</param>
        /// <param name="category">Category of the person</param>
        /// <param name="personIsInFirstLeg">Boolean to indicate whether the person is in the first leg</param>
        /// <param name="competition">Competition of the person to print the time to</param>
        public void PrintRelayLegTime(Person person, Category category, bool personIsInFirstLeg, Competition competition, out string result)
        {
            // The leg time text comes back through the out parameter result.
            RelayLegTimePrinter.PrintRelayLegTime(this, competition, person, category, personIsInFirstLeg, out result);
        }

        /// <summary>
        /// Prints the results of all finished competitors
        /// </summary>
        /// <param name="catsToPrint">Categories to print</param>
        /// <param name="competition">Competition to print the results of</param>
        /// <param name="filePath">FilePath to save to</param>
        public int PrintAllFinished(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, 
            bool firstNameFirst, bool longClubNames, bool includeDns, bool showReadyForAwards, out string fileOutput, bool includeOutsiders, 
            string outsidersText, Person highlightPerson, bool noStatusLine, bool timeToHtml, bool combined)
        {
            // All-finished listing: status filter -1 and unlimited count, the "ObriRio" layout
            // set, the highlighted person and the HTML time flag; fileOutput is returned to the
            // caller.
            return PrintResults(catsToPrint, competition, -1, -1, summary, filePath, GetString("FINISHED.Text"), false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", includeDns, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, highlightPerson, 
                noStatusLine, false, timeToHtml, combined);
        }

        /// <summary>
		/// Prints the final results of the competitors which have either success or time additionals
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the results of</param>
		/// <param name="filePath">FilePath to save to</param>
		public int PrintFinalResults(CategoryPrints[] catsToPrint, Competition competition, bool firstNameFirst, bool longClubNames, 
            string filePath, bool requireNewPage, bool includeDns, bool showReadyForAwards, bool onlyOutsiders, bool includeOutsiders, string outsidersText,
			bool excludeOutsidersCompletely, bool combined, bool summary)
		{
			string fileOutput;
			// Final results use the "EFinalResults" layout set and discard the produced text; no
			// highlighted person and no status line suppression.
			return PrintResults(catsToPrint, competition, -1,-1, summary, filePath, GetString("FINAL_RESULTS.Text"), false, requireNewPage, firstNameFirst, longClubNames,
				"EFinalResults", includeDns, showReadyForAwards, out fileOutput, false, onlyOutsiders, includeOutsiders, outsidersText, null, false, 
                excludeOutsidersCompletely, false, combined);
		}

		public int PrintTotalPlusFinalResults(CategoryPrints[] catsToPrint, Competition competition, bool firstNameFirst, bool longClubNames, 
            string filePath, bool requireNewPage, bool includeDns, bool showReadyForAwards, bool onlyOutsiders, bool includeOutsiders, string outsidersText,
			bool excludeOutsidersCompletely, bool combined, bool summary, string layoutNameStart)
		{
			string fileOutput;
            // Same as PrintFinalResults except that the caller chooses the layout set name.
            return PrintResults(catsToPrint, competition, -1, -1, summary, filePath, GetString("FINAL_RESULTS.Text"), false, requireNewPage, firstNameFirst, 
                longClubNames, layoutNameStart, includeDns, showReadyForAwards, out fileOutput, false, onlyOutsiders, includeOutsiders, outsidersText, null, false, 
                excludeOutsidersCompletely, false, combined);
		}

        /// <summary>
        /// Prints the area results
        /// </summary>
        /// <param name="catsToPrint"></param>
        /// <param name="competition"></param>
        /// <param name="firstNameFirst"></param>
        /// <param name="longClubNames"></param>
        /// <param name="filePath"></param>
        /// <param name="requireNewPage"></param>
        /// <param name="includeDns"></param>
        /// <param name="showReadyForAwards"></param>
        /// <param name="includeOutsiders"></param>
        /// <param name="outsidersText"></param>
        /// <returns></returns>
        public int PrintAreaResults(CategoryPrints[] catsToPrint, Competition competition, bool firstNameFirst, bool longClubNames, 
            string filePath, bool requireNewPage, bool includeDns, bool showReadyForAwards, bool includeOutsiders, string outsidersText)
        {
            string fileOutput;
            // Area results always use summary true and areaResults true with the "EFinalResults"
            // layout set, and switch off outsider-only and combined options.
            return PrintResults(catsToPrint, competition, -1, -1, true, filePath, GetString("FINAL_RESULTS.Text"), false, requireNewPage, firstNameFirst, 
                longClubNames, "EFinalResults", includeDns, showReadyForAwards, out fileOutput, true, false, includeOutsiders, outsidersText, null, 
                false, false, false, false);
        }

		/// <summary>
		/// Prints the results where successes are success and time
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">competition to print</param>
		/// <param name="filePath">Filepath to save to</param>
        public int PrintAllApproved(CategoryPrints[] catsToPrint, Competition competition, bool summary, 
            string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, 
            bool includeOutsiders, string outsidersText, bool combined)
        {
            string fileOutput;
            // Status filter 1 with the ACCEPTED title; DNS competitors are never included here.
            return PrintResults(catsToPrint, competition, -1, 1, summary, filePath, GetString("ACCEPTED.Text"), 
                false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, combined);
        }

        public int PrintBestApproved(CategoryPrints[] catsToPrint, Competition competition, int bestCount, bool summary, 
            string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, 
            bool includeOutsiders, string outsidersText, bool combined)
        {
            // A count of 0 becomes -1 so that zero means no limit; e.g. 3 prints the best three, 0
            // prints everyone.
            if (bestCount == 0)
            {
                bestCount = -1;
            }
            string fileOutput;
            return PrintResults(catsToPrint, competition, bestCount, -1, summary, filePath, 
                GetString("BEST.Text"), 
                false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, combined);
        }

		/// <summary>
		/// Prints the disqualified competitors
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the competitors of</param>
		/// <param name="filePath">FilePath to print to</param>
        /// <param name="requireNewPage">Boolean to indicate whether a new page should be started when printing a new category</param>
        /// <param name="firstNameFirst">Boolean to indicate whether the printing of the competitor's first name should precede that of the last name</param>
        /// <param name="longClubNames">Boolean to indicate whether the competitors' club's whole name should be printed</param>
        /// <param name="showReadyForAwards">Boolean to indicate whether the approval status should be shown</param>
        public int PrintDisqualified(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, 
            bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool noStatusLine)
		{
			string fileOutput;
            // Status filter 2 with the DISQUALIFIED title; noStatusLine comes from the caller.
            return PrintResults(catsToPrint, competition, -1, 2, summary, filePath, GetString("DISQUALIFIED.Text"), false, 
                requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		/// <summary>
		/// Prints the DNF competitors
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the results of</param>
		/// <param name="filePath">Filepath to save to</param>
        public int PrintDnf(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, 
            bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText,
            bool noStatusLine)
		{
			string fileOutput;
            // Status filter 3 with the DNF title.
            return PrintResults(catsToPrint, competition,  -1, 3, summary, filePath, GetString("DNF.Text"), false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		/// <summary>
		/// Prints the DNS competitors
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the results of</param>
		/// <param name="filePath">Filepath to save to</param>
        public int PrintDns(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, 
            bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText,
            bool noStatusLine)
		{
			string fileOutput;
            // Status filter 5 with the DNS title.
            return PrintResults(catsToPrint, competition, -1, 5, summary, filePath, GetString("DNS.Text"), false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		/// <summary>
		/// Prints the open competitors
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the results of</param>
		/// <param name="filePath">FilePath to save to</param>
		/// 
		public int PrintOpen(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, 
            bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText,
            bool noStatusLine)
		{
			string fileOutput;
            // Status filter 0 with the OPEN title.
            return PrintResults(catsToPrint, competition, -1, 0, summary, filePath,
                GetString("OPEN.Text"), 
                false, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		/// <summary>
		/// Prints the results that have been awarded
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">Competition to print the results of</param>
		/// <param name="filePath">FilePath to save to</param>
		public int PrintAwarded(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool requireNewPage, bool firstNameFirst, 
            bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText)
		{
			string fileOutput;
			// Status filter 1 as in PrintAllApproved, but with awardedOnly true, summary false and
			// the AWARDED title.
			return PrintResults(catsToPrint, competition, -1, 1, false, filePath, GetString("AWARDED.Text"), true, requireNewPage, firstNameFirst, 
                longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, false);
		}

        /// <summary>
        /// Prints the summary of results
        /// </summary>
        /// <param name="catsToPrint">categories to print</param>
        /// <param name="competition">Competition to print</param>
        /// <param name="filePath">FilePath to save to</param>
        /// <param name="includeOutsidersInResults">Boolean to indicate whether the outsiders should be included in the results</param>
        /// <returns></returns>
        public int PrintResultsSummary(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool includeOutsidersInResults)
        {
            // The summary printer receives the file path and outsider flag unchanged and its
            // return code is passed back.
            return ResultsSummaryPrinter.PrintResultsSummary(catsToPrint, competition, filePath, includeOutsidersInResults, this);
        }

        /// <summary>
        /// Prints the competition's results to SSL Open EntrySystem compatible format
        /// </summary>
        /// <param name="catsToPrint">Categories whose results to print</param>
        /// <param name="filePath">FilePath to save to</param>
        /// <param name="includeOutsiders">Boolean to indicate whether the outsider should be printed</param>
        /// <param name="onlyOutsiders">Boolean to indicate whether only outsiders should be printed</param>
        /// <param name="byCourses">boolean to indicate whether the course file should be printed</param>
        /// <returns></returns>
        public int PrintSslResults(CategoryPrints[] catsToPrint, string filePath, bool includeOutsiders, bool onlyOutsiders, bool byCourses)
        {
            // SSL export returns the printer's code; byCourses selects the course file variant.
            return SslPrinter.PrintSslResults(catsToPrint, filePath, includeOutsiders, onlyOutsiders, byCourses, this);
        }

        public int PrintRelayPressResults(
            CategoryPrints[] catsToPrint,
            int bestCount,
            bool printAll,
            bool firstNameFirst,
            bool longClubNames,
            Competition competition,
            string filePath)
        {
            // Relay press results; return code comes from the press printer.
            return RelayPressResultsPrinter.PrintPressResults(catsToPrint, bestCount, printAll, 
                firstNameFirst, longClubNames, competition, filePath, this);
        }

        public int PrintPressResults(
            CategoryPrints[] catsToPrint,
            int bestCount,
            bool printAll,
            bool printCompNo,
            bool printTotalTimes,
            bool firstNameFirst,
            bool longClubNames,
            bool summaryLine,
            string filePath,
            bool includeDns,
            bool includeOutsiders,
            bool onlyOutsiders,
            bool combined)
        {
            // Individual press results; every option is forwarded unchanged with this handler
            // last.
            return PressResultsPrinter.PrintPressResults(catsToPrint, bestCount, printAll, printCompNo, printTotalTimes, 
                firstNameFirst, longClubNames, summaryLine, filePath, includeDns, includeOutsiders, onlyOutsiders, combined, this);
        }

        public int PrintAwotCsv(CategoryPrints[] catsToPrint, string filePath,  bool includeOutsidersInResults)
        {
            // CSV export; return code from AwotCsvPrinter.
            return AwotCsvPrinter.PrintAwotCsv(catsToPrint, filePath, includeOutsidersInResults, this);
        }

		/// <summary>
		/// Prints the results using the given separation character
		/// </summary>
		/// <param name="catsToPrint">Categories whose results to print</param>
		/// <param name="separateChar">Character used to separate the fields</param>
		/// <param name="splitTimes">Boolean to indicate whether split times should be printed</param>
		/// <param name="firstNameFirst">Boolean to indicate whether firstname should be printed first</param>
		/// <param name="alphabetical">Boolean to indicate whether the competitors should be printed alphabetically or according to the best times</param>
		/// <returns></returns>
        public int PrintSeparateCharacterResults(CategoryPrints[] catsToPrint, string separateChar, bool splitTimes, 
            bool firstNameFirst, bool alphabetical, bool longClubNames, string filePath, bool includeOutsidersInResults)
        {
            // The separator string is forwarded unchanged, so any character or string can separate
            // the fields.
            return SeparatorCharResultsPrinter.PrintSeparateCharacterResults(catsToPrint, separateChar, splitTimes, firstNameFirst, 
                alphabetical, longClubNames, filePath,
                includeOutsidersInResults, this);
        }

		/// <summary>
		/// Prints the results including splittimes
		/// </summary>
		/// <param name="catsToPrint">Categories to print</param>
		/// <param name="competition">competition to print</param>
		/// <param name="bestCount">Number of best results to print. If 0, all are printed</param>
		/// <param name="printAll">Boolean to indicate whether all should be printed</param>
		/// <param name="firstNameFirst">Boolean to indicate whether the first name should be printed first</param>
		/// <param name="filePath">FilePath to print to</param>
		/// <param name="requireNewPage">Boolean to indicate whether a new page is required</param>
		/// <param name="includeDns">Boolean to indicate whether DNS competitors should be included in the printings</param>
		/// <returns>Error code</returns>
        public int PrintSplitTimes(CategoryPrints[] catsToPrint, Competition competition, int bestCount, bool printAll, 
            bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, bool includeDns,
			bool includeOutsidersInResults, bool colors, bool controlCodes, bool cumulativeTimes,
			IEnumerable<string> categoryNamesWhichBelongToGeneralClass = null, string generalCategoryName = "",
			IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually = null)
        {
            // The three optional arguments let callers group some category names under a general
            // class name and print others individually; all default to none.
            return SplitTimesPrinter.PrintSplitTimes(catsToPrint, competition, bestCount, printAll, firstNameFirst, longClubNames,
                filePath, requireNewPage, includeDns,
                includeOutsidersInResults, colors, controlCodes, cumulativeTimes, this, categoryNamesWhichBelongToGeneralClass,
				generalCategoryName, categoryNamesWhichAreToBePrintedIndividually);
        }

        /// <summary>
        /// Prints the golden compass team results
        /// </summary>
        /// <param name="catsToPrint"></param>
        /// <param name="filePath"></param>
        /// <param name="teamsFilePath"></param>
        /// <param name="competition"></param>
        /// <returns></returns>
        public int PrintGoldenCompassTeamResults(CategoryPrints[] catsToPrint, string filePath, string teamsFilePath, Competition competition)
        {
            // Team result printing never reports a code; 0 is always returned.
            GoldenCompassPrinter.Print(catsToPrint, this, filePath, teamsFilePath, competition);
            return 0;
        }

		public int PrintAreaMatch(AreaMatchManager results, string filePath, Competition competition, UtilityClasses.ILogProvider log)
		{
			string fileOutput;
			// The produced text is discarded and requireNewPage is always false here.
			AreaMatchPrinter.Print(results, competition, this, log, filePath, false, out fileOutput);
			return 0;
		}

        public int PrintMtbEnduroFinalResults(
			CategoryPrints[] catsToPrint, ILogProvider log, Competition competition,
			IEnumerable<string> categoryNamesWhichBelongToGeneralClass, string generalCategoryName,
			IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually,
			string title, string filePath, bool requireNewPage, bool removeHtmlTags)
        {
			string fileOutput;
			// Produced text is discarded; always returns 0.
			MTBEnduroFinalResultsPrinter.Print(catsToPrint, log, this, competition, categoryNamesWhichBelongToGeneralClass,
				generalCategoryName, categoryNamesWhichAreToBePrintedIndividually, title, filePath, requireNewPage,
				removeHtmlTags, out fileOutput);
            return 0;
        }

        /// <summary>
        /// Prints the danish club results
        /// </summary>
        /// <param name="matchHandler"></param>
        /// <param name="competition"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        public int PrintDanishClubResultsToString(MatchHandler matchHandler, Competition competition, out string results)
        {
            results = "";
			// Turning cloning on and clearing the buffer before printing makes fileClone hold
			// exactly the lines this run sends through PrintToFile.
			this.cloneFileToString = true;
			this.fileClone = "";
			// An empty path means no file is written, so the clone is the only output; course
			// points are printed and requireNewPage is false.
			int retVal = PrintDanishClubResults(matchHandler, competition, "", false, true);
			// The flag is left on after this call, so later PrintToFile calls on this handler keep
			// appending to fileClone until something clears it.
			results = fileClone;
            return retVal;
        }

		public int PrintDanishClubResults(DanishClubMatch.MatchHandler matchHandler, Competition competition, string filePath
			, bool requireNewPage)
		{
			// Overload that always prints course points.
			return PrintDanishClubResults(matchHandler, competition, filePath, requireNewPage, true);
		}

		public int PrintDanishClubResults(DanishClubMatch.MatchHandler matchHandler, Competition competition, string filePath
            , bool requireNewPage, bool printCoursePoints)
        {
            return DanishClubMatchPrinter.PrintDanishClubResults(matchHandler, competition, filePath, requireNewPage, printCoursePoints, this);
        }

        /// <summary>
        /// Prints the splittimes of course results
        /// </summary>
        /// <param name="dbCompetition"></param>
        /// <param name="competition"></param>
        /// <param name="bestCount"></param>
        /// <param name="printAll"></param>
        /// <param name="firstNameFirst"></param>
        /// <param name="filePath"></param>
        /// <param name="requireNewPage"></param>
        /// <param name="includeDns"></param>
        /// <param name="includeOutsidersInResults"></param>
        /// <param name="colors"></param>
        /// <param name="controlCodes"></param>
        /// <param name="cumulativeTimes"></param>
        /// <returns></returns>
        public int PrintCourseSplitTimes(CompetitionDatabase dbCompetition, Competition competition, int bestCount, bool printAll,
            bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, bool includeDns,
            bool includeOutsidersInResults, bool colors, bool controlCodes, bool cumulativeTimes)
        {
            // Course-based split times: one CategoryPrints per course of the current day, created
            // with the course id and 0 and filled by ReadByCourse.
            List<CategoryPrints> catsToPrint = new List<CategoryPrints>();
            Course[] coursesOfDay = dbCompetition.GetCoursesOfCurrentDay();
            if (coursesOfDay != null && coursesOfDay.Length > 0)
            {
                foreach (Course c in coursesOfDay)
                {
                    CategoryPrints cp = new CategoryPrints(c.Id, 0);
                    cp.ReadByCourse(dbCompetition);
                    catsToPrint.Add(cp);
                }
            }
            // With no courses on the current day nothing is printed and 0 is returned.
            if (catsToPrint.Count > 0)
            {
                // The general-class and individual-print lists are left empty.
                return PrintSplitTimes(catsToPrint.ToArray(), competition, bestCount, printAll, firstNameFirst, longClubNames,
                    filePath, requireNewPage, includeDns, includeOutsidersInResults, colors, controlCodes, cumulativeTimes, null, "", null);
            }
            return 0;
		}

		public int PrintCoursobriRioToString(CompetitionDatabase dbCompetition, Competition competition, 
			bool includeOutsidersInResults, string outsidersText, 
			DanishClubMatch.MatchHandler matchHandler, int courseId, out string results, CategoryPrints[] catsToPrint)
		{
			// Works like PrintDanishClubResultsToString: cloning on, buffer cleared, print without
			// a file, buffer returned.
			results = "";
			this.cloneFileToString = true;
			this.fileClone = "";
			// firstNameFirst false, longClubNames true, includeDns true, requireNewPage false and
			// an empty title are fixed here.
			int retVal = PrintCoursobriRio(dbCompetition, competition, false, true, "", false, true, 
				includeOutsidersInResults, outsidersText, "", matchHandler, courseId, catsToPrint);
			results = fileClone;
			return retVal;
		}

		public int PrintCoursobriRio(CompetitionDatabase dbCompetition, Competition competition, bool firstNameFirst, bool longClubNames,
			string filePath, bool requireNewPage, bool includeDns, 
			bool includeOutsidersInResults, string outsidersText, string title, DanishClubMatch.MatchHandler matchHandler,
			int courseId, CategoryPrints[] catsToPrint)
		{
            return CoursobriRioPrinter.PrintCoursobriRio(dbCompetition, competition, firstNameFirst, longClubNames, filePath, 
                requireNewPage, includeDns, includeOutsidersInResults, outsidersText, title, matchHandler, courseId, catsToPrint, this);
		}

        /// <summary>
        /// Prints the results in splits browser compatible format
        /// </summary>
        /// <param name="catsToPrint">Categories to print</param>
        /// <param name="filePath">FilePath to save to</param>
        /// <returns></returns>
        public int PrintSplitsbrowserCSV(CategoryPrints[] catsToPrint, string filePath, 
			bool includeOutsidersInResults, bool splits)
        {
			// Without split data the export needs a runner register with at least one person; if
			// none is loaded, a message is shown and 0 is returned without writing anything.
			if ((licenseDb == null || licenseDb.GetPersonsCount() < 1) && (!splits))
			{
				Utilities.OkMessageBox(GetString("RUNNER_REGISTER_NOT_LOADED.Text"), MessageBoxIcon.Information);
				return 0;
			}
			// The export uses a separate Splitsbrowser object built from this handler's engine,
			// database, medium, language, paths, clubs, layouts and timing accuracy.
			Splitsbrowser splitsB = new Splitsbrowser(printEngine, db, printMedia, languageCode, applicationStartupPath, 
                clubs, printLayouts, timingAccuracy);
			return splitsB.PrintSplitsbrowserCSV(catsToPrint, filePath, includeOutsidersInResults, splits);
        }

        public int PrintOGraphApplet(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults)
        {
            // Applet export forwards the categories, path and outsider flag.
            return OGraphAppletPrinter.PrintOGraphApplet(catsToPrint, filePath, includeOutsidersInResults, this);
        }

		public int PrintIofXmlResultsByCourses(CompetitionDatabase dbCompetition, Competition competition, string file, bool includeOutsiders, 
			bool includeDns)
		{
            // Builds one CategoryPrints per course of the current day, as PrintCourseSplitTimes
            // does, then writes them as results.
            List<CategoryPrints> catsToPrint = new List<CategoryPrints>();
            Course[] coursesOfDay = dbCompetition.GetCoursesOfCurrentDay();
            if (coursesOfDay != null && coursesOfDay.Length > 0)
            {
                foreach (Course c in coursesOfDay)
                {
                    CategoryPrints cp = new CategoryPrints(c.Id, 0);
                    cp.ReadByCourse(dbCompetition);
                    catsToPrint.Add(cp);
                }
            }
            // With no courses nothing is written and 0 is returned.
            if (catsToPrint.Count > 0)
            {
                return PrintIofXmlResults(catsToPrint.ToArray(), competition, file, includeOutsiders, includeDns);
            }
            return 0;
		}

		public int PrintIofXmlResults(CategoryPrints[] catsToPrint, Competition competition, string file, bool includeOutsiders, 
			bool includeDns)
		{
            // The IOF XML printer's return code is passed back.
            return IofXmlResultsPrinter.PrintIofXmlResults(catsToPrint, competition, file, includeOutsiders, includeDns, this);
        }

        #endregion

        #region Other

        public void PrintErrorMessage(string header, Exception e)
        {
            // Overload for full-page output: 40 rows of up to 100 characters.
            PrintErrorMessage(header, e, false);
        }

        public void PrintErrorMessage(string header, Exception e, bool receiptPrint)
        {
            // Rows are counted so the note stops at maxRows; the header and blank line count as
            // two rows.
            int printedRows = 0;
            int maxRows = 40;
            int maxCharcount = 100;
            // Receipt printing narrows the text to 24 characters per row and limits the note to 20
            // rows.
            if (receiptPrint)
            {
                maxRows = 20;
                maxCharcount = 24;
            }
            // Every element uses the EPrinter medium regardless of this handler's printMedia.
            printEngine.AddPrintObject(new HeaderPrintObject(header, false, 0, 100, PrintMedias.EPrinter));
            printEngine.AddPrintObject(new EmptyPrintObject());
            // The "Error" heading added below is not counted, so the page can hold one row more
            // than maxRows.
            printedRows += 2;
            if (e != null)
            {
                printEngine.AddPrintObject(new HeaderPrintObject("Error", false, 0, 100, PrintMedias.EPrinter));
                string err = e.Message;
                // Line breaks inside the message become spaces so each chunk stays one printed
                // row.
                err = err.Replace('\r', ' ');
                err = err.Replace('\n', ' ');
                // The message is cut into fixed-width chunks with no word wrapping: a
                // 250-character message at width 100 gives rows of 100, 100 and 50 characters.
                while (err.Length > 0)
                {
                    string printStr = "";
                    if (err.Length > maxCharcount)
                    {
                        printStr = err.Substring(0, maxCharcount);
                        err = err.Substring(maxCharcount);
                    }
                    else
                    {
                        printStr = err;
                        err = "";
                    }
                    printEngine.AddPrintObject(new HeaderPrintObject(printStr, false, 0, 100, PrintMedias.EPrinter));
                    printedRows += 1;
                    // Rows beyond the limit are dropped silently: on a receipt, two counted rows
                    // plus 18 chunks reach 20, so at most 18 × 24 = 432 characters of the message
                    // print.
                    if (printedRows >= maxRows)
                    {
                        return;
                    }
                }
            }
        }

        public void PrintCheckedPunches(List<string> checkedCodes, List<string> notCheckedCodes, List<string> problemCodes, 
            string checkedText, string notCheckedText, string problemText, Competition comp)
        {
            // Punch check listing is handled by CheckedPunchesPrinter with the three code lists
            // and their captions.
            CheckedPunchesPrinter.PrintCheckedPunches(checkedCodes, notCheckedCodes, problemCodes, checkedText, notCheckedText, problemText, comp, this);
        }

        public void PrintCompetitorData(Person competitor, string category, string course, Competition comp, RelayPerson relayPerson)
        {
            // The top line joins competition name, place and short date with spaces.
            string competition = String.Format("{0} {1} {2}", comp.Name, comp.Place, comp.CompetitionDate.ToShortDateString());
            printEngine.AddPrintObject(new HeaderPrintObject(competition, false, 0, 100, PrintMedias.EPrinter));
            printEngine.AddPrintObject(new EmptyPrintObject());
            if (relayPerson == null)
            {
                // A positive competitor number prefixes the name, e.g. "12 Jane Runner"; zero or
                // negative shows only the name, followed by a club line.
                if (competitor.CompNo > 0)
                {
                    printEngine.AddPrintObject(new HeaderPrintObject(competitor.CompNo.ToString() + " " + competitor.Name, false, 0, 100, PrintMedias.EPrinter));
                }
                else
                {
                    printEngine.AddPrintObject(new HeaderPrintObject(competitor.Name, false, 0, 100, PrintMedias.EPrinter));
                }
                printEngine.AddPrintObject(new HeaderPrintObject(competitor.Club, false, 0, 100, PrintMedias.EPrinter));
            }
            else
            {
                // For relay runners the team line replaces the club line, followed by the leg
                // number and the runner's name.
                string team = "";
                if (relayPerson.Team.CompNo > 0)
                {
                    team = relayPerson.Team.CompNo.ToString() + " ";
                }
                // Team text is built as optional number, club name, optional team number: CompNo
                // 12, club "OK", TeamNo 2 give "12 OK 2".
                team += relayPerson.Team.ClubName;
                if (relayPerson.Team.TeamNo > 0)
                {
                    team = team + " " + relayPerson.Team.TeamNo.ToString();
                }
                printEngine.AddPrintObject(new HeaderPrintObject(team, false, 0, 100, PrintMedias.EPrinter));
                printEngine.AddPrintObject(new HeaderPrintObject(GetString("LEG.Text") + " " + relayPerson.Leg.LegNo.ToString(), false, 0, 100, PrintMedias.EPrinter));
                printEngine.AddPrintObject(new HeaderPrintObject(competitor.Name, false, 0, 100, PrintMedias.EPrinter));
            }
            // Card number, category, course and start time follow in that order for both
            // individual and relay runners; the start time uses its default ToString form.
            printEngine.AddPrintObject(new HeaderPrintObject(competitor.CardNo.ToString(), false, 0, 100, PrintMedias.EPrinter));
            printEngine.AddPrintObject(new HeaderPrintObject(category, false, 0, 100, PrintMedias.EPrinter));
            printEngine.AddPrintObject(new HeaderPrintObject(course, false, 0, 100, PrintMedias.EPrinter));
            printEngine.AddPrintObject(new HeaderPrintObject(competitor.StartTime.ToString(), false, 0, 100, PrintMedias.EPrinter));
        }

        public int PrintReceipt(int cardNo, string personName, int resultTime, int penalty, int checkingStatus,
            int timingType, int compNo, string cat, TimeSpan? personStartTime, DateTime cardReadingTime,
            SortedList<int, Controlpoint> coursesControlpoints, Controlpoint[] allControlpoints, Results[] results, Dictionary<Controlpoint, bool> controlpointInfos)
        {
            // Receipt printing is carried out by ReceiptPrinter, whose return code is passed back.
            return ReceiptPrinter.PrintReceipt(cardNo, personName, resultTime, penalty, checkingStatus, timingType, compNo,
                cat, personStartTime, cardReadingTime,
            coursesControlpoints, allControlpoints, results, this, controlpointInfos);
        }

        public void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course, SortedList<int, Controlpoint> controlpoints, Competition comp,
            bool includeOutsidersInResults, Dictionary<Controlpoint, bool> controlpointInfos, RelayPerson relayPerson)
        {
            // Short overload: no category prints and no full control point list, with allData
            // true.
            PrintPunchData(competitor, results, timingType, category, course, controlpoints, comp, null, null, includeOutsidersInResults, true, controlpointInfos, relayPerson);
        }

        public void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course, SortedList<int, Controlpoint> controlpoints, 
            Competition comp, CategoryPrints cp, Controlpoint[] allControlpoints, bool includeOutsidersInResults, bool allData, Dictionary<Controlpoint, bool> controlpointInfos, RelayPerson relayPerson)
        {
            // All arguments are forwarded unchanged, with this handler passed for queue and string
            // access.
            PunchDataPrinter.PrintPunchData(competitor, results, timingType, category, course, controlpoints, comp, cp, 
                allControlpoints, includeOutsidersInResults, allData, this, controlpointInfos, relayPerson);
        }

		public void PrintBackupLabels(IList<BackupLabelContent> backupLabels, BackupLabelSettings settings,
			ObriRio.UtilityClasses.ILogProvider log)
		{
			// Backup labels are printed by BackupLabelPrinter with the given settings and log.
			BackupLabelPrinter.Print(backupLabels, settings, this, log);
		}

        #endregion
		#endregion

        public string GetLongClubName(string clubName, bool localDatabaseOnly)
        {
            // Long name enabled, limited to 30 characters.
            return GetLongClubName(clubName, true, 30, localDatabaseOnly);
        }


        public string GetLongClubName(string clubName, bool useLongName, int maxLength)
        {
            // Allows the runner register fallback when no clubs dictionary is set.
            return GetLongClubName(clubName, useLongName, maxLength, false);
        }

        /// <summary>
        /// Gets the long club name of the given club
        /// </summary>
        /// <param name="clubName">short name</param>
        /// <param name="useLongName">wether to use the long name, if not the function returns alway the short name</param>
        /// <param name="maxLength">Max length of the long name</param>
        /// <returns></returns>
        public string GetLongClubName(string clubName, bool useLongName, int maxLength, bool localDatabaseOnly)
        {
            try
            {
                // With long names off, the short name is returned, cut to maxLength; e.g. a
                // 35-character name with maxLength 30 keeps its first 30 characters.
                if (!useLongName)
                {
                    if (clubName.Length > maxLength)
                    {
                        return clubName.Substring(0, maxLength);
                    }
                    else
                    {
                        return clubName;
                    }
                }
                string longName;
                // A non-null clubs dictionary is the only source: a name missing from it falls
                // through to the short name, and the runner register is not consulted.
                if (clubs != null)
                {
                    // A found long name is cut to maxLength like the short name.
                    if (clubs.TryGetValue(clubName, out longName))
                    {
                        if (longName.Length > maxLength)
                        {
                            return longName.Substring(0, maxLength);
                        }
                        else
                        {
                            return longName;
                        }
                    }
                }
                else if (licenseDb != null && !localDatabaseOnly)
                {
                    // Only when no dictionary is set and the register is open and allowed, the
                    // first matching register club's full name is used, cut to maxLength.
                    RunnerRegisterClub[] licClubs = licenseDb.SearchClubs(clubName, false);
                    if (licClubs != null && licClubs.Length > 0)
                    {
                        string fullName = licClubs[0].FullName;
                        if (fullName.Length > maxLength)
                        {
                            return fullName.Substring(0, maxLength);
                        }
                        else
                        {
                            return fullName;
                        }
                    }
                }
                // Fallback when no long name was found: the short name, cut to maxLength.
                if (clubName.Length > maxLength)
                {
                    return clubName.Substring(0, maxLength);
                }
                else
                {
                    return clubName;
                }
            }
            catch
            {
                // Any exception, e.g. a null club name or a failing register search, returns the
                // name as given, not truncated.
                return clubName;
            }
        }

        public string GetPersonStatusText(Person p)
        {
            // Reads the person's checking status and outsider value.
            return GetPersonStatusText(p.CheckingStatus, p.Outsider);
        }

        /// <summary>
        /// Returns the show status for results
        /// </summary>
        /// <param name="checkingStatus">The checkingcode of the competitor</param>
        /// <param name="outsider">Whether the user is an outsider</param>
        /// <returns></returns>
        public string GetPersonStatusText(int checkingStatus, int outsider)
        {
            // Checked in order: disqualified, disqualification proposal, DNF, open, DNS; the first
            // match wins, so any of these statuses hides the outsider mark.
            if (checkingStatus == (int)Competition.CheckingStatus.Disqualified)
            {
                return GetString("DISQUALIFIED_SHORT2.Text");
            }
			else if (checkingStatus == (int)Competition.CheckingStatus.DisqualificationProposal)
			{
				return GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text");
			}
            else if (checkingStatus == (int)Competition.CheckingStatus.Dnf)
            {
                return GetString("DNF_SHORT2.Text");
            }
            else if (checkingStatus == (int)Competition.CheckingStatus.Open)
            {
                return GetString("OPEN_SHORT2.Text");
            }
            else if (checkingStatus == (int)Competition.CheckingStatus.Dns)
            {
                return GetString("DNS_SHORT.Text");
            }
            else if (outsider > 0)
            {
                // An outsider with none of the listed statuses shows "-", and everyone else gets
                // an empty string.
                return "-";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
		/// Prints the beginning of the html-file
		/// </summary>
		/// <param name="sw">Streamwriter to print the line to</param>
		/// <param name="title">Title of the html-page</param>
		public static void PrintHtmlFileStart(StreamWriter sw, string title)
		{
			// A null writer writes nothing, matching PrintToFile's handling of file-less runs.
			if (sw == null)
			{
				return;
			}
			// The XML declaration and the charset meta both declare iso-8859-1.
			sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n");
			sw.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n");
			sw.Write("<HTML xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fi\" lang=\"fi\">\r\n");
			// The title is inserted without HTML escaping, so characters such as < or & in it pass
			// into the markup as they are.
			sw.Write("\r\n<head>\r\n<title>" + title + "</title>\r\n");
            sw.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\" />\r\n");
            sw.Write("<meta name=\"author\" content=\"Example Software Ltd\" />\r\n");
            // The generator markup comes from Html.GetGenerator and is written as returned.
            sw.Write(Html.GetGenerator());
            // The document is left open after the body tag; PrintHtmlFileEnd must be written
            // afterwards to close it.
            sw.Write("</head>\r\n\r\n<body>\r\n");
		}

		/// <summary>
		/// Prints the end of the html-document
		/// </summary>
		/// <param name="sw">Streamwriter to print the line to</param>
		public static void PrintHtmlFileEnd(StreamWriter sw)
		{
			// Closes the body and html elements opened by PrintHtmlFileStart; unlike the start
			// method it does not check for a null writer.
			sw.Write("\r\n</body>\r\n\r\n</html>\r\n");
		}

        /// <summary>
        /// Prints the results depending on the parameters
        /// </summary>
        /// <param name="catsToPrint">Cats to print</param>
        /// <param name="competition">Competition to print the results of</param>
        /// <param name="bestCount">How many results to print. If -1 all are printed</param>
        /// <param name="print">-1 = all, 0 = open, 1 = awarded, 2 = disqualified, 3 = dnf, 4 = proposallist, 5 = dns, 6 = outsiders</param>
        /// <param name="filePath">FilePath to save to. if "" the results aren't saved</param>
        /// <param name="title">Title of the results</param>
        /// <param name="awardedOnly">Boolean to indicate whether the awarded and open competitors should be printed if all aren't printed</param>
        /// <param name="firstNameFirst">Boolean to indicate whether the competitors' firstname should</param>
        /// <returns>Error code</returns>
        private int PrintResults(CategoryPrints[] catsToPrint, Competition competition, int bestCount, int print, 
            bool summary, string filePath, string title, bool awardedOnly, 
            bool requireNewPage, bool firstNameFirst, bool longClubNames, string layoutNameStart, bool includeDns, 
            bool showReadyForAwards, out string fileOutput, bool areaResults, bool onlyOutsiders, 
            bool includeOutsidersInResults, string outsidersText, Person highlightPerson, bool noStatusLine, 
            bool excludeOutsidersCompletely, bool timeToHtmlPrint, bool combined)
        {
            // Single funnel for the status-specific wrappers above: every argument is forwarded
            // unchanged to ResultsPrinter with this handler appended, and its code is returned.
            return ResultsPrinter.PrintResults(catsToPrint, competition, bestCount, print, 
                summary, filePath, title, awardedOnly, 
                requireNewPage, firstNameFirst, longClubNames, layoutNameStart, includeDns, 
                showReadyForAwards, out fileOutput, areaResults, onlyOutsiders, 
                includeOutsidersInResults, outsidersText, highlightPerson, noStatusLine, 
                excludeOutsidersCompletely, timeToHtmlPrint, combined, this);
        }

        #region Private methods
        /// <summary>
		/// Initializes the categoryname-index table
		/// </summary>
		private void Initialize()
		{
			// The tables are created fresh on each call, so calling Initialize again rebuilds them
			// from the current database.
			categoryIds = new OrderedDictionary();
			categoryFees = new Hashtable();
			categoryLateFees = new Hashtable();
			subCategoryNames = new Hashtable();
            // The card code map is built before categories are read, so it exists even when the
            // database returns no categories.
            InitializeCardCodeMap();
            // A null category array leaves the four category tables empty and returns.
            Category[] cats = db.GetAllCategories();
			if (cats == null)
			{
				return;
			}
			foreach (Category cat in cats)
			{
				// OrderedDictionary.Add throws on a repeated id string, so each category id must
				// be unique.
				categoryIds.Add(cat.Id.ToString(), cat.Name);
				categoryFees.Add(cat.Id, cat.FeeAmount);
				categoryLateFees.Add(cat.Id, cat.LateFeeAmount);
				// Subcategories of every category go into one table keyed by subcategory id.
				if (cat.SubCategories.Count > 0)
				{
					foreach (KeyValuePair<int,SubCategory> subKP in cat.SubCategories)
					{
						// Hashtable.Add throws ArgumentException if two subcategories share an id,
						// even in different categories, which would abort construction.
						subCategoryNames.Add(subKP.Value.Id, subKP.Value.Name);
					}
				}
			}
        }

        /// <summary>
        /// Fetches the courses of the given start category which is part if a courses spread category
        /// </summary>
        /// <param name="startNumber">Start number whose categorys to fetch courses of</param>
        /// <returns></returns>
        public Dictionary<int, string> GetSpreadCoursesOfStart(int startNumber)
        {
            try
            {
                // Collects the courses of all spread subcategories of a start, labelled in
                // first-seen order as "[1] Name", "[2] Name", and so on.
                Dictionary<int, string> courses = new Dictionary<int, string>();
                // Categories are read for the given start number.
                Category[] cats = db.GetCategoriesOfStart(startNumber);
                // The label counter only advances when a course is added, so skipped duplicates
                // and missing courses leave no gaps.
                int count = 1;
                if (cats != null && cats.Length > 0)
                {
                    foreach (Category cat in cats)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            // Only subcategories with more than one course count as spread;
                            // single-course subcategories add nothing.
                            if (subCat.CourseIdList.Count > 1)
                            {
                                foreach (int courseId in subCat.CourseIdList)
                                {
                                    // A course shared by several subcategories keeps the label
                                    // from its first appearance.
                                    if (!courses.ContainsKey(courseId))
                                    {
                                        // Each course is read once by primary key; a null result
                                        // is skipped without using a number.
                                        Course c = db.GetCourseByPrimaryKey(courseId);
                                        if (c != null)
                                        {
                                            // Example: spread courses with ids 7 and 9 named "A"
                                            // and "B" give {7: "[1] A", 9: "[2] B"}.
                                            courses.Add(courseId, String.Format("[{0}] {1}", count, c.Name));
                                            count ++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return courses;
            }
            catch
            {
                // Any exception returns null rather than a partly filled dictionary, so callers
                // must handle null as well as empty.
                return null;
            }
        }
        #endregion
    }
}
