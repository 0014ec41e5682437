/*
 * Acts as the shared context and front door for printing and export. The constructor loads the
 * translated strings and tries to open the runner register. When a competition database is given,
 * it also caches category names, fees, sub-category names and one of two card code tables. Most
 * public Print methods pass their arguments, plus this handler, to a static printer class. Those
 * printers call back into GetString, GetLayouts, GetLongClubName, AddPrintObject and PrintToFile.
 * Output becomes print objects queued in the PrintEngine, and file output goes through
 * PrintToFile, which the ToString variants also use to collect the text in memory. The category
 * caches are filled only from the constructor, so categories changed afterwards are not seen by
 * GetCategoryName or CalculateFee.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;

using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Relay;
using ObriRio.CalculationManager.Individual;
using ObriRio.CalculationManager;
using ObriRio.AreaMatch;
using ObriRio.DanishClubMatch;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine {
	/// <summary>
	/// Holds per-run printing state (language, media, layouts, club names, timing accuracy) that
	/// the static printer classes read back through this instance, so one handler serves one
	/// language and one output medium at a time.
	/// </summary>
	public class PrintHandler : IPrintHandler {

		/// <summary>
		/// Engine that collects print objects and the page header; the methods here add objects to
		/// it, and PrintHeader and the split-point print replace its header.
		/// </summary>
		protected PrintEngine printEngine;
		/// <summary>
		/// May be null at construction; Initialize is then skipped, so categoryIds, the fee tables
		/// and cardCodeMap stay null until something else fills them.
		/// </summary>
		protected CompetitionDatabase db;
		/// <summary>
		/// Category id as a string mapped to the category name, in the order GetAllCategories
		/// returned them; GetCategoryName looks up with catId.ToString(), so the key must be the
		/// string form, not the int.
		/// </summary>
		protected OrderedDictionary categoryIds;
		/// <summary>
		/// Category id (int) mapped to the boxed FeeAmount value; CalculateFee unboxes it as
		/// double, so the stored value must be a double for the cast to succeed.
		/// </summary>
		protected Hashtable categoryFees;
		/// <summary>
		/// Same keys as categoryFees, holding LateFeeAmount; CalculateFee uses it instead of the
		/// normal fee for late entries.
		/// </summary>
		protected Hashtable categoryLateFees;
		/// <summary>
		/// Sub-category id mapped to its name, used by GetCategoryName to build "Category-Sub"
		/// labels.
		/// </summary>
		protected Hashtable subCategoryNames;
		/// <summary>
		/// Output medium; several branches below choose between printer headers and HTML markup
		/// from this value, and it can be changed between prints through PrintMedia.
		/// </summary>
		protected PrintMedias printMedia;
		protected string languageCode;
		protected LanguageHandler langHandler;
		/// <summary>
		/// Int-to-int lookup built by InitializeCardCodeMap; which of the two tables it holds
		/// depends on the mirror flag passed at construction or to a later InitializeCardCodeMap
		/// call.
		/// </summary>
		protected Hashtable cardCodeMap;

		/// <summary>
		/// Stays null when the register file cannot be opened; GetLongClubName and
		/// PrintSplitsbrowserCSV test for null before using it.
		/// </summary>
		protected RunnerRegisterDatabase licenseDb;
		protected string applicationStartupPath = "";
		/// <summary>
		/// Short club name mapped to long name; when this dictionary is non-null it is the only
		/// long-name source in GetLongClubName, and the runner register is not consulted.
		/// </summary>
		protected Dictionary<string, string> clubs;
		/// <summary>
		/// Outer key is a layout name followed by the language code (see GetLayouts); the inner
		/// dictionaries are handed to PersonPrinter and the printers unchanged.
		/// </summary>
		protected Dictionary<string, Dictionary<int, int[]>> printLayouts;


		/// <summary>
		/// Accumulates every line PrintToFile returns while cloneFileToString is true; the ToString
		/// methods clear it before printing and read it afterwards.
		/// </summary>
		protected string fileClone = "";
		/// <summary>
		/// Once a ToString method sets this to true, nothing here sets it back, so later
		/// PrintToFile calls on the same handler keep appending to fileClone.
		/// </summary>
		protected bool cloneFileToString = false;

		/// <summary>
		/// Default used until the constructor overwrites it; the value is passed on to
		/// Splitsbrowser and exposed to the printers through TimingAccuracy.
		/// </summary>
		protected Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.Second;

		/// <summary>
		/// Static, so it is shared by every handler and survives new instances. When non-empty it
		/// replaces the computed competition line in FormatPrintHeader and PrintHeader, but
		/// PrintSplitPointResults builds its own header and ignores it.
		/// </summary>
		public static string GLOBAL_PRINT_HEADER_TEXT = "";

		#region public members

		public PrintMedias PrintMedia { get { return printMedia; } set { printMedia = value; } }

		/// <summary>
		/// The engine header is cleared before anything else, so a reused engine does not keep an
		/// earlier header. The mirror flag only matters when db is non-null, because it is consumed
		/// by Initialize.
		/// </summary>
		public PrintHandler(PrintEngine printEngine, CompetitionDatabase db, PrintMedias printMedia, string languageCode, string applicationStartupPath, 
			Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]>> printLayouts, Competition.TimingAccuracy timingAccuracy,
			bool mirrorImageCardCodeMap = false) {
			
			this.printEngine = printEngine;
			this.printEngine.ClearHeader();
			this.db = db;
			this.printMedia = printMedia;
			this.languageCode = languageCode;
			this.clubs = clubs;
			this.printLayouts = printLayouts;
			this.applicationStartupPath = applicationStartupPath;
			this.timingAccuracy = timingAccuracy;
			// Strings come from an XML file in the startup folder; GetString then looks them up in
			// the "Stringtable" section for languageCode.
			this.langHandler = new LanguageHandler("", Assembly.GetExecutingAssembly(), applicationStartupPath + "\\printingengine_languagestrings.xml");

			// Any failure opening the register is swallowed and leaves licenseDb null, so printing
			// still works without the register; only the long club names and the Splitsbrowser
			// export lose data.
			try {						
				licenseDb = new RunnerRegisterDatabase(applicationStartupPath + "\\RUNNERREGISTER.EDB");
			} catch {
				licenseDb = null;
			}

			// Initialize queries the database, so without one the category caches and the card
			// code map are not built here.
			if (db != null) {
                Initialize(mirrorImageCardCodeMap);
			}
		}

		public CompetitionDatabase Db { get { return db; } set { db = value; } }
		public RunnerRegisterDatabase LicenseDb { get { return licenseDb; } }
		public Dictionary<string, Dictionary<int, int[]>> PrintLayouts { get { return printLayouts; } }
		public string LanguageCode { get { return languageCode; } }
		public Hashtable CategoryFees { get { return categoryFees; } }
		public Hashtable CategoryLateFees { get { return categoryLateFees; } }
		public Hashtable CardCodeMap { get { return cardCodeMap; } }

		public Competition.TimingAccuracy TimingAccuracy { get { return timingAccuracy; } }

		/// <summary>
		/// Every translated text in this class and in the printers passes through here; the keys
		/// follow the "NAME.Text" pattern used throughout.
		/// </summary>
		public string GetString(string name) { return langHandler.GetLanguageString("Stringtable", name, languageCode); }

		/// <summary>
		/// Counts the current day's PERSON_DAY rows whose STARTTIME is 8 characters long and whose
		/// last two characters, read from position 7, cast to a number above zero. One such row is
		/// enough to return true; when there are none, start times can be printed without the
		/// seconds part.
		/// </summary>
		public bool PrintSeconds() {
			if (db.GetCountBySql("SELECT COUNT(*) FROM PERSON_DAY WHERE CHAR_LENGTH(STARTTIME) = 8 AND CAST(substring(STARTTIME FROM 7) AS INT) > 0 AND COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay) < 1) {
				return false;
			}
			return true;
		}

        /// <summary>
        /// Returns the line with a newline even when file is null, so callers can build their
        /// fileOutput strings without writing a file. The same text is copied into fileClone when
        /// cloning is on.
        /// </summary>
        public string PrintToFile(StreamWriter file, string line) {
			// Only one character is removed, so "Name..." becomes "Name.." and a line ending in
			// exactly ".." keeps one dot.
			if (line.EndsWith("..")) // Tekstin perässä turhat "."
				line = line.Substring(0, line.Length - 1);
			if (file != null) {
				file.WriteLine(line);
			}
			string toStringLine = line + Utilities.NewLine();
			if (cloneFileToString) {
				fileClone += toStringLine;
			}
			return toStringLine;
		}

        /// <summary>
        /// Example: name "ObriRio" with languageCode appended forms the key; a layout missing for
        /// the current language throws KeyNotFoundException instead of falling back.
        /// </summary>
        public Dictionary<int, int[]> GetLayouts(string name) { return printLayouts[name + languageCode]; }

		public void SetHeader(PrintElement header) { printEngine.SetHeader(header); }
		public void AddPrintObject(IPrintable printObject) { printEngine.AddPrintObject(printObject); }

		/// <summary>
		/// Example: category 5 named "H21" with sub-category 9 named "A" gives "H21-A"; subCatId 0
		/// or less gives just "H21". Both lookups need the caches from Initialize, and an unknown
		/// id throws on ToString of a null entry.
		/// </summary>
		public string GetCategoryName(int catId, int subCatId) {
			if (subCatId > 0) {
				return string.Format("{0}-{1}", categoryIds[catId.ToString()].ToString(), subCategoryNames[subCatId].ToString());
			}
			return categoryIds[catId.ToString()].ToString();
		}

		/// <summary>
		/// Unlike the Category overload further down, this count has no COMPETITION_ID filter, so
		/// entries on any day make it true. IdsForSql is placed directly inside the IN list.
		/// </summary>
		public bool CategoryHasCompetitors(CombinedCategory cat) {
			string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID IN ({0})", cat.IdsForSql);			
			return (db.GetCountBySql(sql) > 0);
		}

		/// <summary>
		/// Passed by ref so the engine can hand back the object at index.
		/// </summary>
		public void GetPrintObject(ref IPrintable printObject, int index) {
			printEngine.GetPrintObject(ref printObject, index);
		}

		/// <summary>
		/// Without per-day categories the fee is the category fee, replaced (not added to) by the
		/// late fee when the person registered late. With per-day categories each day adds either
		/// its late fee or its normal fee. Example: day 1 fee 10, day 2 late fee 15 for a late day
		/// 2 gives 25. Any missing category, null cache or failed unboxing lands in the catch and
		/// yields 0 instead of an exception.
		/// </summary>
		public double CalculateFee(Person p) {
			double fee = 0;
			try {
				if (p.CategoriesOfDays == null) {
					fee = (double)CategoryFees[p.CategoryId];
					if (p.LateRegistered) {
						fee = (double)CategoryLateFees[p.CategoryId];
					}
				} else {
					// Each day is priced by that day's category, so a person who changes category
					// between days pays each day's own fee.
					foreach (int day in p.CategoriesOfDays.Keys) {
						int categoryId = p.CategoriesOfDays[day];
						if (p.IsLateForDay(day)) {
							fee += (double)CategoryLateFees[categoryId];
						} else {
							fee += (double)CategoryFees[categoryId];
						}
					}
				}
			} catch {
				return 0;
			}
			return fee;
		}

		/// <summary>
		/// Static counterpart of PrintHeader for a single competition, returning the text instead
		/// of setting the engine header; any exception, such as a null competition, yields an empty
		/// string.
		/// </summary>
		public static string FormatPrintHeader(Competition competition) {
			try {
				if (GLOBAL_PRINT_HEADER_TEXT == "") {
					string competitonName = competition.Name;
					string competitionDate = competition.CompetitionDate.ToShortDateString();
					string competitionPlace = competition.Place;
					string competitionOrganizer = competition.Organizer;

					// Commas go only after non-empty parts; with an empty place the result still
					// has the date comma, followed by two spaces before the organizer, because the
					// format string keeps its separators.
					if (competitionDate != "") {
						competitionDate = competitionDate + ",";
					}
					if (competitionPlace != "") {
						competitionPlace = competitionPlace + ",";
					}
					return string.Format("{0} {1} {2} {3}", competitonName, competitionDate, competitionPlace, competitionOrganizer);
				}
				return GLOBAL_PRINT_HEADER_TEXT;
			} catch {
				return "";
			}
		}

		/// <summary>
		/// Builds a two-part header: the competition line on the left and headerText2 aligned far
		/// on the right. Then it replaces the engine header, so the call must come before the
		/// objects that should carry it are printed.
		/// </summary>
		public void PrintHeader(string headerText2, bool allDays, Competition competition) {
			PrintElement e = new PrintElement();
			string headerText1;
			if (GLOBAL_PRINT_HEADER_TEXT == "") {
				string competitonName = "";
				string competitionDate = "";
				string competitionPlace = "";
				string competitionOrganizer = "";
				// Across several days a field is kept only if every competition has the same
				// value; one differing day blanks it. Example: same name on two days but different
				// places gives name, date and organizer with an empty place.
				if (allDays) {
					Competition[] comps = db.GetCompetitions();
					bool first = true;
					foreach (Competition comp in comps) {
						if (first) {
							first = false;
							competitonName = comp.Name;
							competitionDate = comp.CompetitionDate.ToShortDateString();
							competitionPlace = comp.Place;
							competitionOrganizer = comp.Organizer;
						} else {
							// A field once blanked stays blank, because later days are compared
							// against the empty string.
							if (comp.Name != competitonName) {
								competitonName = "";
							}
							if (comp.CompetitionDate.ToShortDateString() != competitionDate) {
								competitionDate = "";
							}
							if (comp.Place != competitionPlace) {
								competitionPlace = "";
							}
							if (comp.Organizer != competitionOrganizer) {
								competitionOrganizer = "";
							}
						}
					}
				} else {
					// A null competition means the database's current competition, so callers
					// printing a single day may pass null.
					if (competition == null) {
						competition = db.GetCompetition();
					}
					competitonName = competition.Name;
					competitionDate = competition.CompetitionDate.ToShortDateString();
					competitionPlace = competition.Place;
					competitionOrganizer = competition.Organizer;
				}

				if (competitionDate != "") {
					competitionDate = competitionDate + ",";
				}
				if (competitionPlace != "") {
					competitionPlace = competitionPlace + ",";
				}
				headerText1 = string.Format("{0} {1} {2} {3}", competitonName, competitionDate, competitionPlace, competitionOrganizer);
			} else {
				headerText1 = GLOBAL_PRINT_HEADER_TEXT;
			}			
			// The two AddText calls split the header with the same 0/70 and Far 70/100 arguments
			// that PrintSplitPointResults uses, so both headers line up.
			e.AddText(headerText1, 0, 70);
			e.AddText(headerText2, StringAlignment.Far, 70, 100);
			printEngine.SetHeader(e);
		}

		/// <summary>
		/// Alternative table used when mirrorImage is true. It has the same keys as the other
		/// table, 276 down to 177 and 176 down to 31 with the same gaps, but assigns different
		/// values. Hashtable.Add throws on a repeated key, so any edit must keep the keys unique.
		/// Lookups of absent keys through the Hashtable indexer return null.
		/// </summary>
		private void InitializeMirrorImageCardCodeMap() {
			cardCodeMap = new Hashtable();
			cardCodeMap.Add(276, 8);
			cardCodeMap.Add(275, 7);
			cardCodeMap.Add(274, 6);
			cardCodeMap.Add(273, 5);
			cardCodeMap.Add(272, 4);
			cardCodeMap.Add(271, 3);
			cardCodeMap.Add(270, 2);
			cardCodeMap.Add(269, 1);
			cardCodeMap.Add(268, 19);
			cardCodeMap.Add(267, 18);
			cardCodeMap.Add(266, 17);
			cardCodeMap.Add(265, 16);
			cardCodeMap.Add(264, 15);
			cardCodeMap.Add(263, 14);
			cardCodeMap.Add(262, 13);
			cardCodeMap.Add(261, 12);
			cardCodeMap.Add(260, 11);
			cardCodeMap.Add(259, 10);
			cardCodeMap.Add(258, 29);
			cardCodeMap.Add(257, 28);
			cardCodeMap.Add(256, 27);
			cardCodeMap.Add(255, 26);
			cardCodeMap.Add(254, 25);
			cardCodeMap.Add(253, 24);
			cardCodeMap.Add(252, 23);
			cardCodeMap.Add(251, 22);
			cardCodeMap.Add(250, 21);
			cardCodeMap.Add(249, 20);
			cardCodeMap.Add(248, 39);
			cardCodeMap.Add(247, 38);
			cardCodeMap.Add(246, 37);
			cardCodeMap.Add(245, 36);
			cardCodeMap.Add(244, 35);
			cardCodeMap.Add(243, 34);
			cardCodeMap.Add(242, 33);
			cardCodeMap.Add(241, 32);
			cardCodeMap.Add(240, 31);
			cardCodeMap.Add(239, 30);
			cardCodeMap.Add(238, 49);
			cardCodeMap.Add(237, 48);
			cardCodeMap.Add(236, 47);
			cardCodeMap.Add(235, 46);
			cardCodeMap.Add(234, 45);
			cardCodeMap.Add(233, 44);
			cardCodeMap.Add(232, 43);
			cardCodeMap.Add(231, 42);
			cardCodeMap.Add(230, 41);
			cardCodeMap.Add(229, 40);
			cardCodeMap.Add(228, 59);
			cardCodeMap.Add(227, 58);
			cardCodeMap.Add(226, 57);
			cardCodeMap.Add(225, 56);
			cardCodeMap.Add(224, 55);
			cardCodeMap.Add(223, 54);
			cardCodeMap.Add(222, 53);
			cardCodeMap.Add(221, 52);
			cardCodeMap.Add(220, 51);
			cardCodeMap.Add(219, 50);
			cardCodeMap.Add(218, 69);
			cardCodeMap.Add(217, 68);
			cardCodeMap.Add(216, 67);
			cardCodeMap.Add(215, 66);
			cardCodeMap.Add(214, 65);
			cardCodeMap.Add(213, 64);
			cardCodeMap.Add(212, 63);
			cardCodeMap.Add(211, 62);
			cardCodeMap.Add(210, 61);
			cardCodeMap.Add(209, 60);
			cardCodeMap.Add(208, 79);
			cardCodeMap.Add(207, 78);
			cardCodeMap.Add(206, 77);
			cardCodeMap.Add(205, 76);
			cardCodeMap.Add(204, 73);
			cardCodeMap.Add(203, 72);
			cardCodeMap.Add(202, 71);
			cardCodeMap.Add(201, 70);
			cardCodeMap.Add(200, 89);
			cardCodeMap.Add(197, 88);
			cardCodeMap.Add(196, 87);
			cardCodeMap.Add(195, 86);
			cardCodeMap.Add(194, 83);
			cardCodeMap.Add(193, 82);
			cardCodeMap.Add(192, 81);
			cardCodeMap.Add(191, 80);
			cardCodeMap.Add(190, 99);
			cardCodeMap.Add(188, 98);
			cardCodeMap.Add(187, 97);
			cardCodeMap.Add(185, 96);
			cardCodeMap.Add(184, 93);
			cardCodeMap.Add(183, 92);
			cardCodeMap.Add(182, 91);
			cardCodeMap.Add(181, 90);
			cardCodeMap.Add(180, 106);
			cardCodeMap.Add(179, 107);
			cardCodeMap.Add(178, 108);
			cardCodeMap.Add(177, 109);
			cardCodeMap.Add(176, 8);
			cardCodeMap.Add(175, 7);
			cardCodeMap.Add(174, 6);
			cardCodeMap.Add(173, 5);
			cardCodeMap.Add(172, 4);
			cardCodeMap.Add(171, 3);
			cardCodeMap.Add(170, 2);
			cardCodeMap.Add(169, 1);
			cardCodeMap.Add(168, 19);
			cardCodeMap.Add(167, 18);
			cardCodeMap.Add(166, 17);
			cardCodeMap.Add(165, 16);
			cardCodeMap.Add(164, 15);
			cardCodeMap.Add(163, 14);
			cardCodeMap.Add(162, 13);
			cardCodeMap.Add(161, 12);
			cardCodeMap.Add(160, 11);
			cardCodeMap.Add(159, 10);
			cardCodeMap.Add(158, 29);
			cardCodeMap.Add(157, 28);
			cardCodeMap.Add(156, 27);
			cardCodeMap.Add(155, 26);
			cardCodeMap.Add(154, 25);
			cardCodeMap.Add(153, 24);
			cardCodeMap.Add(152, 23);
			cardCodeMap.Add(151, 22);
			cardCodeMap.Add(150, 21);
			cardCodeMap.Add(149, 20);
			cardCodeMap.Add(148, 39);
			cardCodeMap.Add(147, 38);
			cardCodeMap.Add(146, 37);
			cardCodeMap.Add(145, 36);
			cardCodeMap.Add(144, 35);
			cardCodeMap.Add(143, 34);
			cardCodeMap.Add(142, 33);
			cardCodeMap.Add(141, 32);
			cardCodeMap.Add(140, 31);
			cardCodeMap.Add(139, 30);
			cardCodeMap.Add(138, 49);
			cardCodeMap.Add(137, 48);
			cardCodeMap.Add(136, 47);
			cardCodeMap.Add(135, 46);
			cardCodeMap.Add(134, 45);
			cardCodeMap.Add(133, 44);
			cardCodeMap.Add(132, 43);
			cardCodeMap.Add(131, 42);
			cardCodeMap.Add(130, 41);
			cardCodeMap.Add(129, 40);
			cardCodeMap.Add(128, 59);
			cardCodeMap.Add(127, 58);
			cardCodeMap.Add(126, 57);
			cardCodeMap.Add(125, 56);
			cardCodeMap.Add(124, 55);
			cardCodeMap.Add(123, 54);
			cardCodeMap.Add(122, 53);
			cardCodeMap.Add(121, 52);
			cardCodeMap.Add(120, 51);
			cardCodeMap.Add(119, 50);
			cardCodeMap.Add(118, 69);
			cardCodeMap.Add(117, 68);
			cardCodeMap.Add(116, 67);
			cardCodeMap.Add(115, 66);
			cardCodeMap.Add(114, 65);
			cardCodeMap.Add(113, 64);
			cardCodeMap.Add(112, 63);
			cardCodeMap.Add(111, 62);
			cardCodeMap.Add(110, 61);
			cardCodeMap.Add(109, 60);
			cardCodeMap.Add(108, 79);
			cardCodeMap.Add(107, 78);
			cardCodeMap.Add(106, 77);
			cardCodeMap.Add(105, 76);
			cardCodeMap.Add(104, 73);
			cardCodeMap.Add(103, 72);
			cardCodeMap.Add(102, 71);
			cardCodeMap.Add(101, 70);
			cardCodeMap.Add(100, 89);
			cardCodeMap.Add(97, 88);
			cardCodeMap.Add(96, 87);
			cardCodeMap.Add(95, 86);
			cardCodeMap.Add(94, 83);
			cardCodeMap.Add(93, 82);
			cardCodeMap.Add(92, 81);
			cardCodeMap.Add(91, 80);
			cardCodeMap.Add(90, 99);
			cardCodeMap.Add(88, 98);
			cardCodeMap.Add(87, 97);
			cardCodeMap.Add(85, 96);
			cardCodeMap.Add(84, 93);
			cardCodeMap.Add(83, 92);
			cardCodeMap.Add(82, 91);
			cardCodeMap.Add(81, 90);
			cardCodeMap.Add(80, 109);
			cardCodeMap.Add(79, 108);
			cardCodeMap.Add(78, 107);
			cardCodeMap.Add(77, 106);
			cardCodeMap.Add(76, 105);
			cardCodeMap.Add(75, 104);
			cardCodeMap.Add(74, 103);
			cardCodeMap.Add(73, 102);
			cardCodeMap.Add(72, 101);
			cardCodeMap.Add(71, 100);
			cardCodeMap.Add(70, 119);
			cardCodeMap.Add(69, 118);
			cardCodeMap.Add(67, 117);
			cardCodeMap.Add(65, 116);
			cardCodeMap.Add(64, 115);
			cardCodeMap.Add(63, 114);
			cardCodeMap.Add(62, 113);
			cardCodeMap.Add(61, 112);
			cardCodeMap.Add(60, 111);
			cardCodeMap.Add(59, 110);
			cardCodeMap.Add(58, 129);
			cardCodeMap.Add(57, 128);
			cardCodeMap.Add(56, 127);
			cardCodeMap.Add(55, 126);
			cardCodeMap.Add(54, 125);
			cardCodeMap.Add(53, 124);
			cardCodeMap.Add(52, 123);
			cardCodeMap.Add(51, 122);
			cardCodeMap.Add(50, 121);
			cardCodeMap.Add(49, 120);
			cardCodeMap.Add(48, 139);
			cardCodeMap.Add(47, 138);
			cardCodeMap.Add(46, 137);
			cardCodeMap.Add(45, 136);
			cardCodeMap.Add(44, 135);
			cardCodeMap.Add(43, 134);
			cardCodeMap.Add(42, 133);
			cardCodeMap.Add(41, 132);
			cardCodeMap.Add(40, 131);
			cardCodeMap.Add(39, 130);
			cardCodeMap.Add(38, 148);
			cardCodeMap.Add(37, 147);
			cardCodeMap.Add(36, 146);
			cardCodeMap.Add(35, 145);
			cardCodeMap.Add(34, 144);
			cardCodeMap.Add(33, 143);
			cardCodeMap.Add(32, 142);
			cardCodeMap.Add(31, 141);
		}

		/// <summary>
		/// Replaces the whole map, so it can be called after construction to switch tables; the
		/// early return keeps the two tables from being merged.
		/// </summary>
		public void InitializeCardCodeMap(bool mirrorImage) {
			if (mirrorImage) {
				InitializeMirrorImageCardCodeMap();
				return;
			}
			// In this table each key from 276 down to 177 gets the same value as the key 100
			// lower; for example 276 and 176 both give 1, and 177 and 77 both give 103.
			cardCodeMap = new Hashtable();
			cardCodeMap.Add(276, 1);
			cardCodeMap.Add(275, 2);
			cardCodeMap.Add(274, 3);
			cardCodeMap.Add(273, 4);
			cardCodeMap.Add(272, 5);
			cardCodeMap.Add(271, 6);
			cardCodeMap.Add(270, 7);
			cardCodeMap.Add(269, 8);
			cardCodeMap.Add(268, 10);
			cardCodeMap.Add(267, 11);
			cardCodeMap.Add(266, 12);
			cardCodeMap.Add(265, 13);
			cardCodeMap.Add(264, 14);
			cardCodeMap.Add(263, 15);
			cardCodeMap.Add(262, 16);
			cardCodeMap.Add(261, 17);
			cardCodeMap.Add(260, 18);
			cardCodeMap.Add(259, 19);
			cardCodeMap.Add(258, 20);
			cardCodeMap.Add(257, 21);
			cardCodeMap.Add(256, 22);
			cardCodeMap.Add(255, 23);
			cardCodeMap.Add(254, 24);
			cardCodeMap.Add(253, 25);
			cardCodeMap.Add(252, 26);
			cardCodeMap.Add(251, 27);
			cardCodeMap.Add(250, 28);
			cardCodeMap.Add(249, 29);
			cardCodeMap.Add(248, 30);
			cardCodeMap.Add(247, 31);
			cardCodeMap.Add(246, 32);
			cardCodeMap.Add(245, 33);
			cardCodeMap.Add(244, 34);
			cardCodeMap.Add(243, 35);
			cardCodeMap.Add(242, 36);
			cardCodeMap.Add(241, 37);
			cardCodeMap.Add(240, 38);
			cardCodeMap.Add(239, 39);
			cardCodeMap.Add(238, 40);
			cardCodeMap.Add(237, 41);
			cardCodeMap.Add(236, 42);
			cardCodeMap.Add(235, 43);
			cardCodeMap.Add(234, 44);
			cardCodeMap.Add(233, 45);
			cardCodeMap.Add(232, 46);
			cardCodeMap.Add(231, 47);
			cardCodeMap.Add(230, 48);
			cardCodeMap.Add(229, 49);
			cardCodeMap.Add(228, 50);
			cardCodeMap.Add(227, 51);
			cardCodeMap.Add(226, 52);
			cardCodeMap.Add(225, 53);
			cardCodeMap.Add(224, 54);
			cardCodeMap.Add(223, 55);
			cardCodeMap.Add(222, 56);
			cardCodeMap.Add(221, 57);
			cardCodeMap.Add(220, 58);
			cardCodeMap.Add(219, 59);
			cardCodeMap.Add(218, 60);
			cardCodeMap.Add(217, 61);
			cardCodeMap.Add(216, 62);
			cardCodeMap.Add(215, 63);
			cardCodeMap.Add(214, 64);
			cardCodeMap.Add(213, 65);
			cardCodeMap.Add(212, 66);
			cardCodeMap.Add(211, 67);
			cardCodeMap.Add(210, 68);
			cardCodeMap.Add(209, 69);
			cardCodeMap.Add(208, 70);
			cardCodeMap.Add(207, 71);
			cardCodeMap.Add(206, 72);
			cardCodeMap.Add(205, 73);
			cardCodeMap.Add(204, 76);
			cardCodeMap.Add(203, 77);
			cardCodeMap.Add(202, 78);
			cardCodeMap.Add(201, 79);
			cardCodeMap.Add(200, 80);
			cardCodeMap.Add(197, 81);
			cardCodeMap.Add(196, 82);
			cardCodeMap.Add(195, 83);
			cardCodeMap.Add(194, 86);
			cardCodeMap.Add(193, 87);
			cardCodeMap.Add(192, 88);
			cardCodeMap.Add(191, 89);
			cardCodeMap.Add(190, 90);
			cardCodeMap.Add(188, 91);
			cardCodeMap.Add(187, 92);
			cardCodeMap.Add(185, 93);
			cardCodeMap.Add(184, 96);
			cardCodeMap.Add(183, 97);
			cardCodeMap.Add(182, 98);
			cardCodeMap.Add(181, 99);
			cardCodeMap.Add(180, 100);
			cardCodeMap.Add(179, 101);
			cardCodeMap.Add(178, 102);
			cardCodeMap.Add(177, 103);
			cardCodeMap.Add(176, 1);
			cardCodeMap.Add(175, 2);
			cardCodeMap.Add(174, 3);
			cardCodeMap.Add(173, 4);
			cardCodeMap.Add(172, 5);
			cardCodeMap.Add(171, 6);
			cardCodeMap.Add(170, 7);
			cardCodeMap.Add(169, 8);
			cardCodeMap.Add(168, 10);
			cardCodeMap.Add(167, 11);
			cardCodeMap.Add(166, 12);
			cardCodeMap.Add(165, 13);
			cardCodeMap.Add(164, 14);
			cardCodeMap.Add(163, 15);
			cardCodeMap.Add(162, 16);
			cardCodeMap.Add(161, 17);
			cardCodeMap.Add(160, 18);
			cardCodeMap.Add(159, 19);
			cardCodeMap.Add(158, 20);
			cardCodeMap.Add(157, 21);
			cardCodeMap.Add(156, 22);
			cardCodeMap.Add(155, 23);
			cardCodeMap.Add(154, 24);
			cardCodeMap.Add(153, 25);
			cardCodeMap.Add(152, 26);
			cardCodeMap.Add(151, 27);
			cardCodeMap.Add(150, 28);
			cardCodeMap.Add(149, 29);
			cardCodeMap.Add(148, 30);
			cardCodeMap.Add(147, 31);
			cardCodeMap.Add(146, 32);
			cardCodeMap.Add(145, 33);
			cardCodeMap.Add(144, 34);
			cardCodeMap.Add(143, 35);
			cardCodeMap.Add(142, 36);
			cardCodeMap.Add(141, 37);
			cardCodeMap.Add(140, 38);
			cardCodeMap.Add(139, 39);
			cardCodeMap.Add(138, 40);
			cardCodeMap.Add(137, 41);
			cardCodeMap.Add(136, 42);
			cardCodeMap.Add(135, 43);
			cardCodeMap.Add(134, 44);
			cardCodeMap.Add(133, 45);
			cardCodeMap.Add(132, 46);
			cardCodeMap.Add(131, 47);
			cardCodeMap.Add(130, 48);
			cardCodeMap.Add(129, 49);
			cardCodeMap.Add(128, 50);
			cardCodeMap.Add(127, 51);
			cardCodeMap.Add(126, 52);
			cardCodeMap.Add(125, 53);
			cardCodeMap.Add(124, 54);
			cardCodeMap.Add(123, 55);
			cardCodeMap.Add(122, 56);
			cardCodeMap.Add(121, 57);
			cardCodeMap.Add(120, 58);
			cardCodeMap.Add(119, 59);
			cardCodeMap.Add(118, 60);
			cardCodeMap.Add(117, 61);
			cardCodeMap.Add(116, 62);
			cardCodeMap.Add(115, 63);
			cardCodeMap.Add(114, 64);
			cardCodeMap.Add(113, 65);
			cardCodeMap.Add(112, 66);
			cardCodeMap.Add(111, 67);
			cardCodeMap.Add(110, 68);
			cardCodeMap.Add(109, 69);
			cardCodeMap.Add(108, 70);
			cardCodeMap.Add(107, 71);
			cardCodeMap.Add(106, 72);
			cardCodeMap.Add(105, 73);
			cardCodeMap.Add(104, 76);
			cardCodeMap.Add(103, 77);
			cardCodeMap.Add(102, 78);
			cardCodeMap.Add(101, 79);
			cardCodeMap.Add(100, 80);
			cardCodeMap.Add(97, 81);
			cardCodeMap.Add(96, 82);
			cardCodeMap.Add(95, 83);
			cardCodeMap.Add(94, 86);
			cardCodeMap.Add(93, 87);
			cardCodeMap.Add(92, 88);
			cardCodeMap.Add(91, 89);
			cardCodeMap.Add(90, 90);
			cardCodeMap.Add(88, 91);
			cardCodeMap.Add(87, 92);
			cardCodeMap.Add(85, 93);
			cardCodeMap.Add(84, 96);
			cardCodeMap.Add(83, 97);
			cardCodeMap.Add(82, 98);
			cardCodeMap.Add(81, 99);
			cardCodeMap.Add(80, 100);
			cardCodeMap.Add(79, 101);
			cardCodeMap.Add(78, 102);
			cardCodeMap.Add(77, 103);
			cardCodeMap.Add(76, 104);
			cardCodeMap.Add(75, 105);
			cardCodeMap.Add(74, 106);
			cardCodeMap.Add(73, 107);
			cardCodeMap.Add(72, 108);
			cardCodeMap.Add(71, 109);
			cardCodeMap.Add(70, 110);
			cardCodeMap.Add(69, 111);
			cardCodeMap.Add(67, 112);
			cardCodeMap.Add(65, 113);
			cardCodeMap.Add(64, 114);
			cardCodeMap.Add(63, 115);
			cardCodeMap.Add(62, 116);
			cardCodeMap.Add(61, 117);
			cardCodeMap.Add(60, 118);
			cardCodeMap.Add(59, 119);
			cardCodeMap.Add(58, 120);
			cardCodeMap.Add(57, 121);
			cardCodeMap.Add(56, 122);
			cardCodeMap.Add(55, 123);
			cardCodeMap.Add(54, 124);
			cardCodeMap.Add(53, 125);
			cardCodeMap.Add(52, 126);
			cardCodeMap.Add(51, 127);
			cardCodeMap.Add(50, 128);
			cardCodeMap.Add(49, 129);
			cardCodeMap.Add(48, 130);
			cardCodeMap.Add(47, 131);
			cardCodeMap.Add(46, 132);
			cardCodeMap.Add(45, 133);
			cardCodeMap.Add(44, 134);
			cardCodeMap.Add(43, 135);
			cardCodeMap.Add(42, 136);
			cardCodeMap.Add(41, 137);
			cardCodeMap.Add(40, 138);
			cardCodeMap.Add(39, 139);
			cardCodeMap.Add(38, 141);
			cardCodeMap.Add(37, 142);
			cardCodeMap.Add(36, 143);
			cardCodeMap.Add(35, 144);
			cardCodeMap.Add(34, 145);
			cardCodeMap.Add(33, 146);
			cardCodeMap.Add(32, 147);
			cardCodeMap.Add(31, 148);
		}


		/// <summary>
		/// The methods from here on pass their arguments through and add this handler, so the
		/// static printers can read strings, layouts, caches and the engine from it.
		/// </summary>
		public void PrintCategoryInfo(bool allDays, bool relay) {
			InfoPrinter.PrintCategoryInfo(allDays, relay, this);
		}

		/// <summary>
		/// The mirror flag is passed on separately, so EmitPrinter can act on it independently of
		/// the table already held in cardCodeMap.
		/// </summary>
		public void PrintEmitSpikes(CategoryPrints[] cats, Dictionary<int, Category> localDb, CompetitionDatabase compDb, bool mirrorImageCardCodeMap) {
			EmitPrinter.PrintEmitSpikes(cats, localDb, compDb, this, mirrorImageCardCodeMap);			
		}

		public void PrintCheckCardsOfCategories(Category[] cats) {
			EmitPrinter.PrintCheckCardsOfCategories(cats, this);
		}

		public void PrintCheckCard(Category cat, Results[] results) {
			EmitPrinter.PrintCheckCard(cat, this, results);
		}
		public void PrintCheckCard(Course course, Results[] results) {
			EmitPrinter.PrintCheckCard(course, this, results);
		}

		public void PrintCheckCardsOfCourses() {
			EmitPrinter.PrintCheckCardsOfCourses(this);
		}

		public void PrintAllCompetitors() {
			StartTimesPrinter.PrintAllCompetitors(this);
		}

		public void PrintCheckList() {
			CheckListPrinter.PrintCheckList(this);
		}

		public void PrintStartListByCourses(bool requireNewPage) {
			StartTimesPrinter.PrintStartListByCourses(requireNewPage, this);
		}

		/// <summary>
		/// loanCardHoldersOnly false and the trailing relay flag false give the normal club list;
		/// PrintLoanCardHolders reuses the same printer with the opposite flag.
		/// </summary>
		public void PrintByClubs(bool requireNewPage, bool loanCardHoldersOnly, int sortType, bool allDays) {
			StartTimesPrinter.PrintByClubs(requireNewPage, loanCardHoldersOnly, sortType, this, allDays, false);
		}

		/// <summary>
		/// Convenience overload that prints all competitors, not only loan card holders.
		/// </summary>
		public void PrintByClubs(bool requireNewPage, int sortType, bool allDays) {
			PrintByClubs(requireNewPage, false, sortType, allDays);
		}

		/// <summary>
		/// A handler built without a database can receive one here; the category caches are still
		/// not built, because Initialize runs only from the constructor.
		/// </summary>
		public string PrintStartlistByStartimes(PrintParameters parameters, CategoryPrints[] catsToPrint, CompetitionDatabase db = null) {
			if (this.db == null) {
				this.db = db;
			}
			return StartTimesPrinter.PrintStartlistByStartimes(parameters, catsToPrint, this);
		}

		public void PrintStartListByCategory(PrintParameters parameters) {
			StartTimesPrinter.PrintStartListByCategory(parameters, this);
		}

		/// <summary>
		/// Rows are fetched in day and start time order, then re-sorted with PersonTimeComparer
		/// relative to the competition start time, so the comparer decides the final order. A
		/// database is required here.
		/// </summary>
		public void PrintByCategoryStart(bool requireNewPage, bool printMultiCourses, Category[] selectedCategories, bool allDays) {
			TimeSpan competitionStartTime = db.GetCompetition().StartTime;
			StartTimesPrinter.DoCategoryPrint("pd.COMPETITION_ID, pd.STARTTIME ASC", new PersonTimeComparer(competitionStartTime, allDays), requireNewPage, printMultiCourses,
				selectedCategories, this, allDays, competitionStartTime);
		}

		public string PrintByCategoryStart(CategoryPrints[] cps, Competition competition, bool requireNewPage) {
			return StartTimesPrinter.DoCategoryPrint(cps, competition, requireNewPage, this);			
		}

		public void PrintCardCount(bool allDays) {
			InfoPrinter.PrintCardCount(allDays, this);
		}

		public void PrintCompetitorsByCategories(PrintParameters parameters) {
			EntreesPrinter.PrintCompetitorsByCategories(parameters, this);
		}

		public void PrintCompetitorsByClubs(PrintParameters parameters) {
			EntreesPrinter.PrintCompetitorsByClubs(parameters, this);
		}

		public void PrintSummaryByClubs(bool allDays, bool relay) {
			InfoPrinter.PrintSummaryByClubs(allDays, relay, this);			
		}

		/// <summary>
		/// Sort type 0 and allDays false are fixed here; only the page-break and relay choices come
		/// from the caller.
		/// </summary>
		public void PrintLoanCardHolders(bool requireNewPage, bool relay) {
			StartTimesPrinter.PrintByClubs(requireNewPage, true, 0, this, false, relay);
		}

		/// <summary>
		/// Prints one block per split point that has persons, for each category in turn. When
		/// filePath is non-empty the old file is deleted and text is written through PrintToFile;
		/// fileOutput collects the same text. A negative splitPointIndex prints every split point,
		/// otherwise only the one with that 1-based index. The return value is 0 whenever no
		/// exception is thrown.
		/// </summary>
		public int PrintSplitPointResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, out string fileOutput, bool includeOutsidersInResults, string outsidersText, int splitPointIndex) {
			fileOutput = "";
			try {
				// Deleting first matters because the stream below opens in Append mode; a failed
				// delete is ignored, and new text would then be added after the old content.
				if (File.Exists(filePath)) {
					File.Delete(filePath);
				}
			} catch { }
			FileStream fs = null;
			StreamWriter file = null;
			try {
				if (filePath != "") {
					// Shared read/write access lets other processes read the file while it is
					// being written.
					fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					file = new StreamWriter(fs, Encoding.Default);
				}

				if (this.printMedia == PrintMedias.EHtml) {
					PrintHtmlFileStart(file, GetString("SPLITTIMEPOINTS.Text"));
				}

				PrintElement e = new PrintElement();
				string competitonName = competition.Name;
				string competitionDate = competition.CompetitionDate.ToShortDateString();
				string competitionPlace = competition.Place;
				string competitionOrganizer = competition.Organizer;

				string headerText1 = string.Format("{0} {1}, {2}, {3}", competitonName, competitionDate, competitionPlace, competitionOrganizer);
				e.AddText(headerText1, 0, 70);
				string headerText2 = string.Format(GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
				e.AddText(headerText2, StringAlignment.Far, 70, 100);
				printEngine.SetHeader(e);

				if (this.printMedia == PrintMedias.EHtml) {
					PrintToFile(file, "\r\n<h2>" + headerText1 + "</h2>\r\n");
				}

				int splitPointCount = 1;

				// The anchor index is written only for HTML with more than one category. It uses
				// the same filters as the print loop below, so link N points to the Nth printed
				// block.
				if (this.printMedia == PrintMedias.EHtml && catsToPrint.Length > 1) {
					string idlist = "";
					foreach (CategoryPrints cp in catsToPrint) {
						List<string> splitPointIds = cp.GetSplitPointsInOrder();
						if (splitPointIds != null && splitPointIds.Count > 0) {
							for (int i = 1; i <= splitPointIds.Count; i++) {
								SplitPoint sp = cp.GetSplitPoint(i);
								if (sp.PersonCount > 0) {
									if (splitPointIndex < 0 || splitPointIndex == i) {
										// Example: two categories with one populated split point
										// each produce links "#1" and "#2", matching the h3 ids 1
										// and 2 written below.
										idlist = idlist + " <a href=\"#" + splitPointCount + "\">" + cp.Name + " - " + sp.Name + "</a> ";
										splitPointCount++;
									}
								}
							}
						}
					}
					PrintToFile(file, idlist);
				}

				// Reset so the heading ids in the second pass count from 1 again and match the
				// anchors.
				splitPointCount = 1;

				foreach (CategoryPrints cp in catsToPrint) {
					List<string> splitPointIds = cp.GetSplitPointsInOrder();
					if (splitPointIds != null && splitPointIds.Count > 0) {
						for (int i = 1; i <= splitPointIds.Count; i++) {
							SplitPoint sp = cp.GetSplitPoint(i);
							if (sp.PersonCount > 0) {
								if (splitPointIndex < 0 || splitPointIndex == i) {
									// Print catName
									printEngine.AddPrintObject(new EmptyPrintObject());
									fileOutput = fileOutput + PrintToFile(file, "");
									string catName = cp.Name + " - " + sp.Name;
									if (this.printMedia == PrintMedias.EHtml) {
										PrintToFile(file, "<h3 id=\"" + splitPointCount + "\">" + catName + "</h3>\r\n");
										PrintToFile(file, "\r\n<pre>");
										fileOutput = fileOutput + catName + Utilities.NewLine() + Utilities.NewLine();
									}

									// The first block never forces a page break, so the output
									// does not start with an empty page; later blocks follow
									// requireNewPage.
									if (splitPointCount == 1) {
										printEngine.AddPrintObject(new HeaderPrintObject(catName, false, this.printMedia, false));
									} else {
										printEngine.AddPrintObject(new HeaderPrintObject(catName, false, this.printMedia, requireNewPage));
									}

									splitPointCount++;
									// Get results for category
									List<Person> categoryResults = sp.GetPersons();
									// The comparer gets the negated flag, so outsiders are treated
									// differently in sorting only when they are not included in
									// the results.
									categoryResults.Sort(new TimeComparer(!includeOutsidersInResults));
									// Copied into an ArrayList because DoResultsPrint takes one;
									// the order from the sort above is kept.
									ArrayList results = new ArrayList();

									foreach (Person person in categoryResults) {
										results.Add(person);
									}
									int topPlaces = 0;
									// Print results
									ResultsPrinterSettings printSettings = new ResultsPrinterSettings {
										FirstNameFirst = firstNameFirst,
										LongClubNames = longClubNames,
										LayoutNameStart = "ObriRio",
										IncludeOutsidersInResults = includeOutsidersInResults,
										OutsidersText = outsidersText };
									// topPlaces is local and its updated value is not used after
									// the call.
									fileOutput = fileOutput + ResultsPrinter.DoResultsPrint(results, "", 0, printSettings, file, this, null, ref topPlaces);
								}
							}
						}
					}
				}

				// The HTML end is written before the streams are closed; when filePath is empty no
				// stream was opened and nothing is closed.
				if (filePath != "") {
					if (this.printMedia == PrintMedias.EHtml) {
						PrintHtmlFileEnd(file);
					}
					try {
						file.Close();
						fs.Close();
					} catch { }
				}
			} catch {
				if (filePath != "") {
					try {
						file.Close();
						fs.Close();
					} catch { }
					try {
						File.Delete(filePath);
					} catch { }
				}
				throw;
			}
			return 0;
		}

		/// <summary>
		/// Both relay methods return 0 and ignore any count the printer might produce; fileOutput
		/// comes from the printer.
		/// </summary>
		public int PrintRelayFinalResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool requireNewPage, bool includeNotStarted, bool longClubNames, bool firstNameFirst, bool removeHtmlTags, out string fileOutput) {
			RelayFinalResultsPrinter.Print(catsToPrint, competition, this, GetString("FINAL_RESULTS.Text"), null, filePath, requireNewPage, includeNotStarted, longClubNames, firstNameFirst, removeHtmlTags, out fileOutput);
			return 0;
		}

		public int PrintRelayLegResults(CategoryPrints[] catsToPrint, Competition competition, string filePath, string legs, bool requireNewPage, bool includeNotStarted, bool longClubNames, bool firstNameFirst, bool resultsByTeam, bool removeHtmlTags, out string fileOutput) {
			RelayLegResultsPrinter.Print(catsToPrint, competition, this, resultsByTeam, null, filePath, requireNewPage, includeNotStarted, longClubNames, firstNameFirst, removeHtmlTags, legs, out fileOutput);
			return 0;
		}

		public void PrintRelayLegTime(Person person, Category category, bool personIsInFirstLeg, Competition competition, out string result) {
			RelayLegTimePrinter.PrintRelayLegTime(this, competition, person, category, personIsInFirstLeg, out result);
		}

		/// <summary>
		/// The -1 in the print slot, unlike the status codes used by the wrappers below, selects
		/// finishers; highlightPerson and timeToHtml are passed only by this wrapper.
		/// </summary>
		public int PrintAllFinished(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath,
				bool requireNewPage, bool firstNameFirst, bool longClubNames, bool includeDns, bool showReadyForAwards, out string fileOutput, bool includeOutsiders, string outsidersText, Person highlightPerson, bool noStatusLine, bool timeToHtml, bool combined) {
			
			return this.PrintResults(catsToPrint, competition, -1, -1, summary,
				filePath, GetString("FINISHED.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", includeDns, showReadyForAwards, out fileOutput, false, false,
				includeOutsiders, outsidersText, highlightPerson, noStatusLine, false, timeToHtml, combined);
        }

        /// <summary>
        /// Same path as the other result lists but with the "EFinalResults" layout prefix and the
        /// outsider controls exposed; fileOutput is produced and discarded.
        /// </summary>
        public int PrintFinalResults(CategoryPrints[] catsToPrint, Competition competition, bool firstNameFirst, bool longClubNames,
            string filePath, bool requireNewPage, bool includeDns, bool showReadyForAwards, bool onlyOutsiders, bool includeOutsiders, string outsidersText, bool excludeOutsidersCompletely, bool combined, bool summary) {
            
            string fileOutput = "";
            return this.PrintResults(catsToPrint, competition, -1, -1, summary, filePath,
                 GetString("FINAL_RESULTS.Text"), false, requireNewPage, firstNameFirst, longClubNames, "EFinalResults", includeDns, showReadyForAwards, out fileOutput, false, onlyOutsiders,
                 includeOutsiders, outsidersText, null, false, excludeOutsidersCompletely, false, combined);
        }

        /// <summary>
        /// Fixed to summary and areaResults true, with no combined or outsider-only output.
        /// </summary>
        public int PrintAreaResults(CategoryPrints[] catsToPrint, Competition competition, bool firstNameFirst, bool longClubNames,
            string filePath, bool requireNewPage, bool includeDns, bool showReadyForAwards, bool includeOutsiders, string outsidersText) {
            string fileOutput = "";
            return this.PrintResults(catsToPrint, competition, -1, -1, true, filePath,
                 GetString("FINAL_RESULTS.Text"), false, requireNewPage, firstNameFirst, longClubNames, "EFinalResults", includeDns, showReadyForAwards, out fileOutput, true, false,
                 includeOutsiders, outsidersText, null, false, false, false, false);
        }

		/// <summary>
		/// The value in the print slot matches the checkingStatus codes read by
		/// GetPersonStatusText: 1 here, 2 disqualified, 3 DNF, 5 DNS and 0 open in the wrappers
		/// below.
		/// </summary>
		public int PrintAllApproved(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool combined) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 1, summary, filePath,
				GetString("ACCEPTED.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, combined);
        }

		public int PrintBestApproved(CategoryPrints[] catsToPrint, Competition competition, int bestCount, bool summary, string filePath,
				bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool combined) {
			// 0 is turned into the same -1 the other wrappers pass in this position, so "best 0"
			// prints the full list.
			if (bestCount == 0) {
				bestCount = -1;
			}
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, bestCount, -1, summary, filePath,
				GetString("BEST.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, combined);
		}

		public int PrintDisqualified(CategoryPrints[] catsToPrint, Competition competition, bool summary,
				string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool noStatusLine) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 2, summary,
				filePath, GetString("DISQUALIFIED.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		public int PrintDnf(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool noStatusLine) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 3, summary, filePath,
				GetString("DNF.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		public int PrintDns(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath, bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool noStatusLine) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 5, summary, filePath,
				GetString("DNS.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		public int PrintOpen(CategoryPrints[] catsToPrint, Competition competition, bool summary, string filePath,
				bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText, bool noStatusLine) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 0, summary, filePath,
				GetString("OPEN.Text"), false, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, noStatusLine, false, false, false);
		}

		/// <summary>
		/// Status 1 with awardedOnly true and summary fixed to false.
		/// </summary>
		public int PrintAwarded(CategoryPrints[] catsToPrint, Competition competition, string filePath,
				bool requireNewPage, bool firstNameFirst, bool longClubNames, bool showReadyForAwards, bool includeOutsiders, string outsidersText) {
			string fileOutput = "";
			return this.PrintResults(catsToPrint, competition, -1, 1, false, filePath,
				GetString("AWARDED.Text"), true, requireNewPage, firstNameFirst, longClubNames, "ObriRio", false, showReadyForAwards, out fileOutput, false, false, includeOutsiders, outsidersText, null, false, false, false, false);
		}

		public int PrintResultsSummary(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool includeOutsidersInResults) {
			return ResultsSummaryPrinter.PrintResultsSummary(catsToPrint, competition, filePath, includeOutsidersInResults, this);
		}

		public int PrintSslResults(CategoryPrints[] catsToPrint, string filePath, bool includeOutsiders, bool onlyOutsiders, bool byCourses) {
			return SslPrinter.PrintSslResults(catsToPrint, filePath, includeOutsiders, onlyOutsiders, byCourses, this);
		}

		public int PrintRelayPressResults(CategoryPrints[] catsToPrint, int bestCount, bool printAll, bool firstNameFirst, bool longClubNames, Competition competition, string filePath) {
			return RelayPressResultsPrinter.PrintPressResults(catsToPrint, bestCount, printAll, firstNameFirst, longClubNames, competition, filePath, this);
		}

		public int PrintPressResults(CategoryPrints[] catsToPrint, int bestCount, bool printAll, bool printCompNo, bool printTotalTimes, bool firstNameFirst, bool longClubNames, bool summaryLine, string filePath, bool includeDns, bool includeOutsiders, bool onlyOutsiders, bool combined) {
			return PressResultsPrinter.PrintPressResults(catsToPrint, bestCount, printAll, printCompNo, printTotalTimes, firstNameFirst, longClubNames, summaryLine, filePath, includeDns, includeOutsiders, onlyOutsiders, combined, this);
		}

		public int PrintAwotCsv(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults) {
			return AwotCsvPrinter.PrintAwotCsv(catsToPrint, filePath, includeOutsidersInResults, this);
		}

		public int PrintSeparateCharacterResults(CategoryPrints[] catsToPrint, string separateChar, bool splitTimes, bool firstNameFirst, bool alphabetical, bool longClubNames, string filePath, bool includeOutsidersInResults) {
			return SeparatorCharResultsPrinter.PrintSeparateCharacterResults(catsToPrint, separateChar, splitTimes, firstNameFirst, alphabetical, longClubNames, filePath, includeOutsidersInResults, this);
		}

		public int PrintSplitTimes(CategoryPrints[] catsToPrint, Competition competition, int bestCount, bool printAll, bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, bool includeDns, bool includeOutsidersInResults, bool colors, bool controlCodes, bool cumulativeTimes, bool mtbEnduroPrint=false) {
			return SplitTimesPrinter.PrintSplitTimes(catsToPrint, competition, bestCount, printAll, firstNameFirst, longClubNames, filePath, requireNewPage, includeDns, includeOutsidersInResults, colors, controlCodes, cumulativeTimes, this, mtbEnduroPrint);
		}

		public int PrintGoldenCompassTeamResults(CategoryPrints[] catsToPrint, string filePath, string teamsFilePath, Competition competition) {
			GoldenCompassPrinter.Print(catsToPrint, this, filePath, teamsFilePath, competition);
			return 0;
		}

		public int PrintAreaMatch(AreaMatchManager results, string filePath, Competition competition, ILogProvider log) {
			string fileOutput;
			AreaMatchPrinter.Print(results, competition, this, log, filePath, false, out fileOutput);
			return 0;
		}

		public int PrintMtbEnduroFinalResults(CategoryPrints[] catsToPrint, ILogProvider log, Competition competition, string title, string filePath, bool requireNewPage, bool removeHtmlTags) {
			string fileOutput;
			MTBEnduroFinalResultsPrinter.Print(catsToPrint, log, this, competition, title, filePath, requireNewPage, removeHtmlTags, out fileOutput);
			return 0;
		}

		/// <summary>
		/// Clears the buffer, enables cloning, prints with an empty file path so no file is
		/// written, then returns the lines that passed through PrintToFile during the call.
		/// </summary>
		public int PrintDanishClubResultsToString(MatchHandler matchHandler, Competition competition, out string results) {
			results = "";
			cloneFileToString = true;
			fileClone = "";
			int retVal = PrintDanishClubResults(matchHandler, competition, "", false, true);
			results = fileClone;
			return retVal;
		}

		public int PrintDanishClubResults(MatchHandler matchHandler, Competition competition, string filePath, bool requireNewPage) {
			return this.PrintDanishClubResults(matchHandler, competition, filePath, requireNewPage, true);
		}

		public int PrintDanishClubResults(MatchHandler matchHandler, Competition competition, string filePath, bool requireNewPage, bool printCoursePoints) {
			return DanishClubMatchPrinter.PrintDanishClubResults(matchHandler, competition, filePath, requireNewPage, printCoursePoints, this);
		}

		/// <summary>
		/// Turns each course of the current day into a CategoryPrints (sub-category 0) filled by
		/// course, so split times can be printed per course with the category printer. With no
		/// courses it returns 0 without printing.
		/// </summary>
		public int PrintCourseSplitTimes(CompetitionDatabase dbCompetition, Competition competition, int bestCount, bool printAll, bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage, bool includeDns, bool includeOutsidersInResults, bool colors, bool controlCodes, bool cumulativeTimes) {
			List<CategoryPrints> catsToPrint = new List<CategoryPrints>();
			Course[] courses = dbCompetition.GetCoursesOfCurrentDay();
			if (courses != null && courses.Length > 0) {
				foreach (Course course in courses) {
					CategoryPrints catPrint = new CategoryPrints(course.Id, 0);
					catPrint.ReadByCourse(dbCompetition);
					catsToPrint.Add(catPrint);
				}
			}
			if (catsToPrint.Count > 0) {
				return PrintSplitTimes(catsToPrint.ToArray(), competition, bestCount, printAll, firstNameFirst, longClubNames,
					filePath, requireNewPage, includeDns, includeOutsidersInResults, colors, controlCodes, cumulativeTimes, false);
			}
			return 0;
		}

		/// <summary>
		/// Uses fixed settings: firstNameFirst false, long club names, no page breaks, DNS included
		/// and an empty title. The result is whatever PrintToFile collected into fileClone.
		/// </summary>
		public int PrintCoursobriRioToString(CompetitionDatabase dbCompetition, Competition competition, bool includeOutsidersInResults, string outsidersText,
				MatchHandler matchHandler, int courseId, out string results, CategoryPrints[] catsToPrint) {
			results = "";
			cloneFileToString = true;
			fileClone = "";
			int retVal = PrintCoursobriRio(dbCompetition, competition, false, true, "", false, true,
				includeOutsidersInResults, outsidersText, "", matchHandler, courseId, catsToPrint);
			results = fileClone;
			return retVal;
		}


		public int PrintCoursobriRio(CompetitionDatabase dbCompetition, Competition competition, bool firstNameFirst, bool longClubNames, string filePath,
				bool requireNewPage, bool includeDns, bool includeOutsidersInResults, string outsidersText, string title, MatchHandler matchHandler, int courseId, CategoryPrints[] catsToPrint) {
			return CoursobriRioPrinter.PrintCoursobriRio(dbCompetition, competition, firstNameFirst, longClubNames, filePath,
				requireNewPage, includeDns, includeOutsidersInResults, outsidersText, title, matchHandler, courseId, catsToPrint, this);
		}

		/// <summary>
		/// Without a loaded runner register, only the non-splits export is refused with a message;
		/// the splits export continues either way. A separate Splitsbrowser handler is created with
		/// this handler's settings and engine.
		/// </summary>
		public int PrintSplitsbrowserCSV(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults, bool splits) {
			if (licenseDb == null || licenseDb.GetPersonsCount() < 1) {
				if (!splits) {
					Utilities.OkMessageBox(GetString("RUNNER_REGISTER_NOT_LOADED.Text"), MessageBoxIcon.Asterisk);
					return 0;
				}
			}
			var splitsBrowser = new Splitsbrowser(printEngine, db, printMedia, languageCode, applicationStartupPath, clubs, printLayouts, timingAccuracy);
			return splitsBrowser.PrintSplitsbrowserCSV(catsToPrint, filePath, includeOutsidersInResults, splits);
		}

		public int PrintOGraphApplet(CategoryPrints[] catsToPrint, string filePath, bool includeOutsidersInResults) {
			return OGraphAppletPrinter.PrintOGraphApplet(catsToPrint, filePath, includeOutsidersInResults, this);
		}

		/// <summary>
		/// Despite the names, this method goes to IofXmlResultsPrinter.PrintIofXmlResults2, and
		/// PrintIofXmlResults3 goes to PrintIofXmlResults.
		/// </summary>
		public int PrintIofXmlResultsByCourses(CompetitionDatabase dbCompetition, Competition competition, string file,
				bool includeOutsiders, bool includeDns) {
			return DoPrintIofXmlResultsByCourses(dbCompetition, competition, file, includeOutsiders, includeDns, false);
		}

		public int PrintIofXmlResultsByCourses3(CompetitionDatabase dbCompetition, Competition competition, string file, bool includeOutsiders, bool includeDns) {
			return DoPrintIofXmlResultsByCourses(dbCompetition, competition, file, includeOutsiders, includeDns, true);
		}

		/// <summary>
		/// Builds one CategoryPrints per course of the current day, as PrintCourseSplitTimes does,
		/// then chooses the writer by isNewVersion; with no courses nothing is written and 0 is
		/// returned.
		/// </summary>
		private int DoPrintIofXmlResultsByCourses(CompetitionDatabase dbCompetition, Competition competition, string file,
				bool includeOutsiders, bool includeDns, bool isNewVersion = false) {
			List<CategoryPrints> catsToPrint = new List<CategoryPrints>();
			Course[] courses = dbCompetition.GetCoursesOfCurrentDay();
			if (courses != null && courses.Length > 0) {
				foreach (Course course in courses) {
					CategoryPrints catPrint = new CategoryPrints(course.Id, 0);
					catPrint.ReadByCourse(dbCompetition);
					catsToPrint.Add(catPrint);
				}
			}
			if (catsToPrint.Count > 0) {
				if (isNewVersion) {
					return PrintIofXmlResults3(catsToPrint.ToArray(), competition, file, includeOutsiders, includeDns);
				}
				return PrintIofXmlResults(catsToPrint.ToArray(), competition, file, includeOutsiders, includeDns);
			}
			return 0;
		}

		public int PrintIofXmlResults(CategoryPrints[] catsToPrint, Competition competition, string file,
				bool includeOutsiders, bool includeDns) {
			return IofXmlResultsPrinter.PrintIofXmlResults2(catsToPrint, competition, file, includeOutsiders, includeDns, this);
		}

		public int PrintIofXmlResults3(CategoryPrints[] catsToPrint, Competition competition, string file, bool includeOutsiders, bool includeDns) {
			return IofXmlResultsPrinter.PrintIofXmlResults(catsToPrint, competition, file, includeOutsiders, includeDns, this);
		}

		public void PrintErrorMessage(string header, Exception e) {
			PrintErrorMessage(header, e, false);
		}

		/// <summary>
		/// Receipt printing narrows the output to 24-character lines and 20 rows instead of 100 and
		/// 40. The message is cut into fixed-width pieces after line breaks become spaces. Example:
		/// a 50-character message on a receipt prints pieces of 24, 24 and 2 characters.
		/// </summary>
		public void PrintErrorMessage(string header, Exception e, bool receiptPrint) {
			int maxRows = 40;
			int maxLength = 100;
			if (receiptPrint) {
				maxRows = 20;
				maxLength = 24;
			}
			int row = 0;

			printEngine.AddPrintObject(new HeaderPrintObject(header, false, 0, 100, PrintMedias.EPrinter));
			printEngine.AddPrintObject(new EmptyPrintObject());
			// The title and blank line count as two rows; the "Error" label added below is not
			// counted.
			row = row + 2;

			if (e != null) {
				printEngine.AddPrintObject(new HeaderPrintObject("Error", false, 0, 100, PrintMedias.EPrinter));
				string s = e.Message;
				s = s.Replace("\r", " ");
				s = s.Replace("\n", " ");
				while (s.Length > 0) {
					string line = "";
					if (s.Length > maxLength) {
						line = s.Substring(0, maxLength);
						s = s.Substring(maxLength);
					} else {
						line = s;
						s = "";
					}
					printEngine.AddPrintObject(new HeaderPrintObject(line, false, 0, 100, PrintMedias.EPrinter));
					row++;
					// Printing stops silently at the row limit; with receipt settings at most 18
					// message pieces appear, because the count starts at 2.
					if (row >= maxRows) {
						return;
					}
				}
			}
		}

        public void PrintCheckedPunches(List<string> checkedCodes, List<string> notCheckedCodes, List<string> problemCodes, string checkedText, string notCheckedText, string problemText, Competition comp) {
			CheckedPunchesPrinter.PrintCheckedPunches(checkedCodes, notCheckedCodes, problemCodes, checkedText, notCheckedText, problemText, comp, this);
        }

		/// <summary>
		/// Builds a slip of header lines: competition, then competitor or relay team, card,
		/// category, course and start time, all forced to printer media regardless of printMedia.
		/// </summary>
		public void PrintCompetitorData(Person competitor, string category, string course, Competition comp, RelayPerson relayPerson) {
			string compName = string.Format("{0} {1} {2}", comp.Name, comp.Place, comp.CompetitionDate.ToShortDateString());
			printEngine.AddPrintObject(new HeaderPrintObject(compName, false, 0, 100, PrintMedias.EPrinter));
			printEngine.AddPrintObject(new EmptyPrintObject());

			if (relayPerson == null) {
				// The competition number prefixes the name only when it is positive, so 0 means no
				// number.
				if (competitor.CompNo > 0) {
					printEngine.AddPrintObject(new HeaderPrintObject(competitor.CompNo.ToString() + " " + competitor.Name, false, 0, 100, PrintMedias.EPrinter));
				} else {
					printEngine.AddPrintObject(new HeaderPrintObject(competitor.Name, false, 0, 100, PrintMedias.EPrinter));
				}
				printEngine.AddPrintObject(new HeaderPrintObject(competitor.Club, false, 0, 100, PrintMedias.EPrinter));
			} else {
				string str=String.Empty;
				// Example: team number 12, club "OK", team 2 gives "12 OK 2"; a zero number or
				// team number is left out.
				if (relayPerson.Team.CompNo > 0) {
					str = relayPerson.Team.CompNo.ToString() + " ";
				}
				str += relayPerson.Team.ClubName;
				if (relayPerson.Team.TeamNo > 0) {
					str = str + " " + relayPerson.Team.TeamNo.ToString();
				}

				printEngine.AddPrintObject(new HeaderPrintObject(str, false, 0, 100, PrintMedias.EPrinter));
				printEngine.AddPrintObject(new HeaderPrintObject(GetString("LEG.Text") + " " + relayPerson.Leg.LegNo.ToString(),
					false, 0, 100, PrintMedias.EPrinter));
				printEngine.AddPrintObject(new HeaderPrintObject(competitor.Name, false, 0, 100, PrintMedias.EPrinter));
			}

			printEngine.AddPrintObject(new HeaderPrintObject(competitor.CardNo.ToString(), false, 0, 100, PrintMedias.EPrinter));
			printEngine.AddPrintObject(new HeaderPrintObject(category, false, 0, 100, PrintMedias.EPrinter));
			printEngine.AddPrintObject(new HeaderPrintObject(course, false, 0, 100, PrintMedias.EPrinter));
			printEngine.AddPrintObject(new HeaderPrintObject(competitor.StartTime.ToString(), false, 0, 100, PrintMedias.EPrinter));
		}

		/// <summary>
		/// The receipt printer receives this handler for strings and layouts; its return value is
		/// passed back unchanged.
		/// </summary>
		public int PrintReceipt(int cardNo, string personName, int resultTime, int penalty, int checkingStatus, int timingType,
			int compNo, string cat, TimeSpan? personStartTime, DateTime cardReadingTime,
			SortedList<int, Controlpoint> coursesControlpoints, Controlpoint[] allControlpoints, Results[] results,
			Dictionary<Controlpoint, bool> controlpointInfos) {

			return ReceiptPrinter.PrintReceipt(cardNo, personName, resultTime, penalty,
				checkingStatus, timingType, compNo, cat, personStartTime, cardReadingTime,
				coursesControlpoints, allControlpoints, results, this, controlpointInfos);
		}

		public void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course, 
			SortedList<int, Controlpoint> controlpoints, Competition comp, bool includeOutsidersInResults, Dictionary<Controlpoint, bool> controlpointInfos, 
			RelayPerson relayPerson) {

			// Short form without a CategoryPrints or the full control list, with allData set to
			// true.
			PrintPunchData(competitor, results, timingType, category, course, controlpoints, comp, null, null, includeOutsidersInResults, true, controlpointInfos, relayPerson);
		}

		public void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course,
			SortedList<int, Controlpoint> controlpoints, Competition comp, CategoryPrints cp, Controlpoint[] allControlpoints,
			bool includeOutsidersInResults, bool allData, Dictionary<Controlpoint, bool> controlpointInfos, RelayPerson relayPerson) {
			PunchDataPrinter.PrintPunchData(competitor, results, timingType, category, course, 
				controlpoints, comp, cp, allControlpoints, includeOutsidersInResults, allData, this, controlpointInfos, relayPerson);
		}

		public void PrintBackupLabels(IList<BackupLabelContent> backupLabels, BackupLabelSettings settings, ILogProvider log) {
			BackupLabelPrinter.Print(backupLabels, settings, this, log);
		}

		/// <summary>
		/// Defaults to the long name, capped at 30 characters.
		/// </summary>
		public string GetLongClubName(string clubName, bool localDatabaseOnly) {
			return GetLongClubName(clubName, true, 30, localDatabaseOnly);
		}

		public string GetLongClubName(string clubName, bool useLongName, int maxLength) {
			return GetLongClubName(clubName, useLongName, maxLength, false);
		}

		/// <summary>
		/// Lookup order: when clubs is non-null only that dictionary is used; otherwise the runner
		/// register is searched, unless localDatabaseOnly is set, and the first match's FullName is
		/// taken. Every result is cut to maxLength. Example: maxLength 10 and long name
		/// "Orienteering Club North" return "Orienteer" plus the next character, i.e. the first 10
		/// characters.
		/// </summary>
		public string GetLongClubName(string clubName, bool useLongName, int maxLength, bool localDatabaseOnly) {
			try {
				if (useLongName == false) {
					if (clubName.Length > maxLength) {
						return clubName.Substring(0, maxLength);
					}
					return clubName;
				} else {
					if (clubs != null) {
						string clubLongName;
						if (clubs.TryGetValue(clubName, out clubLongName)) {
							if (clubLongName.Length > maxLength) {
								return clubLongName.Substring(0, maxLength);
							} else {
								return clubLongName;
							}
						}
					} else {
						// localDatabaseOnly skips only this register search; it has no effect when
						// clubs is set.
						if (licenseDb != null && !localDatabaseOnly) {
							RunnerRegisterClub[] registerClubs = licenseDb.SearchClubs(clubName, false);
							if (registerClubs != null && registerClubs.Length > 0) {
								string clubLongName = registerClubs[0].FullName;
								if (clubLongName.Length > maxLength) {
									return clubLongName.Substring(0, maxLength);
								} else {
									return clubLongName;
								}
							}
						}
					}
					if (clubName.Length > maxLength) { // jos ei mitään löytynyt, niin palautetaan lyhytnimi
						return clubName.Substring(0, maxLength);
					}
					return clubName;
				}
			} catch {
				return clubName;
			}
		}

		public string GetPersonStatusText(Person p) {
			return GetPersonStatusText(p.CheckingStatus, p.Outsider);
		}

		/// <summary>
		/// Status codes 2, 4, 3, 0 and 5 each get their own short text and take precedence over
		/// outsider marking. Only when none of them matches does an outsider get "-"; otherwise the
		/// text is empty.
		/// </summary>
		public string GetPersonStatusText(int checkingStatus, int outsider) {
			if (checkingStatus == 2) {
				return GetString("DISQUALIFIED_SHORT2.Text");
			} else if (checkingStatus == 4) {
				return GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text");
			} else if (checkingStatus == 3) {
				return GetString("DNF_SHORT2.Text");
			} else if (checkingStatus == 0) {
				return GetString("OPEN_SHORT2.Text");
			} else if (checkingStatus == 5) {
				return GetString("DNS_SHORT.Text");
			} else if (outsider > 0) {
				return "-";
			} else {
				return "";
			}
		}

		#endregion

		#region static public members

		/// <summary>
		/// A null writer is a no-op, so callers printing without a file can call it freely. A
		/// non-blank template from HtmlTemplate replaces the whole built-in head.
		/// </summary>
		public static void PrintHtmlFileStart(StreamWriter sw, string title) {
			if (sw == null) {
				return;
			}
			string htmlTemplateStart = HtmlTemplate.Start();
			if (string.IsNullOrWhiteSpace(htmlTemplateStart)) {
				// The built-in head declares iso-8859-1 and XHTML 1.0 Transitional; text written
				// later should match that encoding.
				sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n");
				sw.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n");
				sw.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fi\" lang=\"fi\">\r\n");
				sw.Write("\r\n<head>\r\n<title>" + title + "</title>\r\n");
				sw.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\" />\r\n");
				sw.Write("<meta name=\"author\" content=\"Example Software Ltd\" />\r\n");
				sw.Write(Html.GetGenerator());
				sw.Write("</head>\r\n\r\n<body>\r\n");
			} else {
				sw.Write(htmlTemplateStart);
			}
		}

		/// <summary>
		/// Mirrors PrintHtmlFileStart: a non-blank template end replaces the built-in closing tags.
		/// </summary>
		public static void PrintHtmlFileEnd(StreamWriter sw) {
			string htmlTemplateEnd = HtmlTemplate.End();
			if (string.IsNullOrWhiteSpace(htmlTemplateEnd)) {
				sw.Write("\r\n</body>\r\n\r\n</html>\r\n");
			} else {
				sw.Write(htmlTemplateEnd);
			}
		}


		#endregion


		#region private functions

		/// <summary>
		/// All options are positional, many of them bools in a row, so the public wrappers above
		/// depend on this exact order; a swapped argument changes output without a compile error.
		/// </summary>
		private int PrintResults(CategoryPrints[] catsToPrint, Competition competition, int bestCount, int print, bool summary,
			string filePath, string title, bool awardedOnly, bool requireNewPage, bool firstNameFirst, bool longClubNames, string layoutNameStart, bool includeDns,
			bool showReadyForAwards, out string fileOutput, bool areaResults, bool onlyOutsiders, bool includeOutsidersInResults, string outsidersText, Person highlightPerson,
			bool noStatusLine, bool excludeOutsidersCompletely, bool timeToHtmlPrint, bool combined) {

			return ResultsPrinter.PrintResults(catsToPrint, competition, bestCount, print, summary, filePath, title, awardedOnly, requireNewPage, firstNameFirst, longClubNames,
				 layoutNameStart, includeDns, showReadyForAwards, out fileOutput, areaResults, onlyOutsiders,
				 includeOutsidersInResults, outsidersText, highlightPerson, noStatusLine, excludeOutsidersCompletely, timeToHtmlPrint, combined, this);
		}

		/// <summary>
		/// Settings-object form used by callers that build ResultsPrinterSettings instead of
		/// passing positional flags.
		/// </summary>
		public int PrintResults(CategoryPrints[] catsToPrint, Competition competition, ResultsPrinterSettings printSettings, out string fileOutput) {
			return ResultsPrinter.PrintResults(catsToPrint, competition, printSettings, this, out fileOutput);
		}

		#endregion


		#region private methods


        /// <summary>
        /// Builds the card code map before reading categories, so the map exists even when
        /// GetAllCategories returns null. OrderedDictionary.Add and Hashtable.Add throw on
        /// duplicate keys, so a repeated category or sub-category id aborts the constructor.
        /// </summary>
        private void Initialize(bool mirrorImageCardCodeMap) {
			categoryIds = new OrderedDictionary();
			categoryFees = new Hashtable();
			categoryLateFees = new Hashtable();
			subCategoryNames = new Hashtable();
			InitializeCardCodeMap(mirrorImageCardCodeMap);
			Category[] cats = db.GetAllCategories();
			if (cats == null) {
				return;
			}
			foreach (Category cat in cats) {
				categoryIds.Add(cat.Id.ToString(), cat.Name);
				categoryFees.Add(cat.Id, cat.FeeAmount);
				categoryLateFees.Add(cat.Id, cat.LateFeeAmount);
				if (cat.SubCategories.Count > 0) {
					foreach (KeyValuePair<int, SubCategory> pair in cat.SubCategories) {
						subCategoryNames.Add(pair.Value.Id, pair.Value.Name);
					}
				}
			}
		}

		/// <summary>
		/// Collects the courses of sub-categories that spread over more than one course, across all
		/// categories of the given start, and numbers them in order of first appearance. Example:
		/// sub-categories with courses [5,7] and [7,9] give 5 "[1] …", 7 "[2] …", 9 "[3] …". A
		/// course not found in the database is skipped without using a number. Any exception
		/// returns null rather than a partial dictionary.
		/// </summary>
		public Dictionary<int, string> GetSpreadCoursesOfStart(int startNumber) {
			try {
				Dictionary<int, string> spreadCoursesOfStart = new Dictionary<int, string>();
				Category[] cats = db.GetCategoriesOfStart(startNumber);
				int spreadCount = 1;
				if (cats != null && cats.Length > 0) {
					foreach (Category cat in cats) {
						foreach (SubCategory subCat in cat.SubCategories.Values) {
							if (subCat.CourseIdList.Count > 1) {
								foreach (int courseId in subCat.CourseIdList) {
									if (!spreadCoursesOfStart.ContainsKey(courseId)) {
										Course course = db.GetCourseByPrimaryKey(courseId);
										if (course != null) {
											spreadCoursesOfStart.Add(courseId, string.Format("[{0}] {1}", spreadCount, course.Name));
											spreadCount++;
										}
									}
								}
							}
						}
					}
				}

				return spreadCoursesOfStart;

			} catch {
				return null;
			}
		}

		/// <summary>
		/// Counts only the current competition day, unlike the CombinedCategory overload above.
		/// </summary>
		public bool CategoryHasCompetitors(Category cat) {
            string sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}", cat.Id, Database.CurrentCompetitionDay.CompetitionDay);
			return (db.GetCountBySql(sql) > 0);
		}

		/// <summary>
		/// Gathers everyone running course c from the categories that use it, labels each with
		/// "Category-Sub" or just the category name, sorts them by start time and prints one
		/// start-list block.
		/// </summary>
		public void PrintCourse(Course c, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, string section) {
            List<Person> printPersons = new List<Person>();
            Dictionary<int, string> personSubCategory = new Dictionary<int, string>();
            Category[] cats = db.GetCategoriesOfCourse(c.Id);
            if (cats != null && cats.Length > 0) {
                foreach (Category cat in cats) {
                    // Three cases: several sub-categories are queried one by one; a single
                    // sub-category spread over several courses is filtered by each person's
                    // CourseId; any other category contributes all its persons for the day.
                    if (cat.SubCategories.Count > 1) {
                        foreach (SubCategory subCat in cat.SubCategories.Values) {                            
                            if (subCat.CourseIdList.Contains(c.Id)) {
                                // A sub-category spread over several courses includes people on
                                // other courses, so only rows whose CourseId equals c.Id are kept.
                                if (subCat.CourseIdList.Count > 1) { // Hajautetuilla luokilla "oikeaa kurssia" varten tarkistetaan pd.COURSE_ID
                                    string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                        "FROM PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} " +
                                        "ORDER BY {2}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
                                    Person[] competitors = db.GetPersonsBySql(sql);
                                    if (competitors != null && competitors.Length > 0) {
                                        foreach (Person p in competitors) {
                                            if (p.CourseId == c.Id) {
                                                if (!printPersons.Contains(p)) {
                                                    printPersons.Add(p);
                                                }
                                                // The first label recorded for a person is kept;
                                                // later categories do not overwrite it.
                                                if (!personSubCategory.ContainsKey(p.Id)) {
                                                    personSubCategory.Add(p.Id, cat.Name + "-" + subCat.Name);
                                                }
                                            }
                                        }
                                    }
                                } else {
                                    string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME " +
                                        "FROM PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} " +
                                        "ORDER BY {2}", subCat.Id, Database.CurrentCompetitionDay.CompetitionDay, "LOWER(p.NAME) ASC");
                                    Person[] competitors = db.GetPersonsBySql(sql);

                                    if (competitors != null && competitors.Length > 0) {
                                        foreach (Person p in competitors) {
                                            if (!printPersons.Contains(p)) {
                                                printPersons.Add(p);
                                            }
                                            if (!personSubCategory.ContainsKey(p.Id)) {
                                                personSubCategory.Add(p.Id, cat.Name + "-" + subCat.Name);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    } else if (cat.SubCategories.Values[0].CourseIdList.Count > 1) {
                        Person[] competitors = db.GetPersonsOfCurrentDay(cat.Id, "");
                        if (competitors != null && competitors.Length > 0) {
                            foreach (Person p in competitors) {
                                if (p.CourseId == c.Id) {
                                    if (!printPersons.Contains(p)) {
                                        printPersons.Add(p);
                                    }
                                    if (!personSubCategory.ContainsKey(p.Id)) {
                                        personSubCategory.Add(p.Id, cat.Name);
                                    }
                                }
                            }
                        }
                    } else {
                        Person[] competitors = db.GetPersonsOfCurrentDay(cat.Id, "");
                        if (competitors != null && competitors.Length > 0) {
                            foreach (Person p in competitors) {
                                if (!printPersons.Contains(p)) {
                                    printPersons.Add(p);
                                }
                                if (!personSubCategory.ContainsKey(p.Id)) {
                                    personSubCategory.Add(p.Id, cat.Name);
                                }
                            }
                        }
                    }
                }
            }
            string courseString = c.Name;
            // Only a length that converts to a positive integer adds the distance; the {1:0.00}
            // format prints 5.2 as 5.20.
            if (Convert.ToInt32(c.Length) > 0) {
                courseString = string.Format("{0}   {1:0.00} " + GetString("KILOMETER.Text"), c.Name, c.Length);
            }

            {
                if (printPersons.Count > 0) {
                    printEngine.AddPrintObject(new EmptyPrintObject());
                    // Printer output puts the entrant count in a bold header, HTML prints it as a
                    // separate line, and other media get the plain header only.
                    if (printMedia == PrintMedias.EPrinter) {
                        printEngine.AddPrintObject(new BoldHeaderPrintObject(courseString +
                        "     " + GetString("ENTRANTS.Text") + " " + printPersons.Count, true, section, printMedia, requiresNewPage));
                    } else {
                        printEngine.AddPrintObject(new HeaderPrintObject(courseString, true, section, printMedia, requiresNewPage));
                    }
                    printEngine.AddPrintObject(new EmptyPrintObject());
                    if (printMedia == PrintMedias.EHtml) {
                        printEngine.AddPrintObject(new DataPairPrintObject(GetString("ENTRANTS.Text") + " " + printPersons.Count + Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
                    }

                } else {
                    printEngine.AddPrintObject(new EmptyPrintObject());
                    printEngine.AddPrintObject(new HeaderPrintObject(courseString, true, section, printMedia, requiresNewPage));
                    printEngine.AddPrintObject(new EmptyPrintObject());
                }

                if (printPersons.Count > 0) {
                    // PersonTimeComparer with allDays false orders rows by the current day's start
                    // times relative to competitionStartTime.
                    printPersons.Sort(new PersonTimeComparer(competitionStartTime, false));
                    foreach (Person p in printPersons) {
                        string subCat = "";
                        if (personSubCategory.ContainsKey(p.Id)) {
                            subCat = personSubCategory[p.Id];
                        }
                        printEngine.AddPrintObject(new PersonPrinter(p, subCat, PersonPrinter.PrintTypes.EStartListByStarts,
                            printMedia, 0, GetString("LOAN_LETTER.Text"), printLayouts, languageCode, printSeconds, ""));
                    }
                }

                printEngine.AddPrintObject(new EndPrintObject(true, printMedia));
            }
		}

		/// <summary>
		/// Overload for callers that supply only SQL; it passes a null person list, so the rows are
		/// always read with the query.
		/// </summary>
		public void PrintCategory(string catName, string sql, IComparer<Person> sorter,
				string section, bool requiresNewPage, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses,
				Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount, bool multipleStarts) {

			PrintCategory(catName, sql, sorter, section, requiresNewPage, null, competitionStartTime, printSeconds, printMultiCourses, 
				courses, allDays, categorysDays, dayCount, multipleStarts);
		}

		/// <summary>
		/// Prints one category block and returns the text of PersonPrinter objects. A non-empty
		/// printPersons list is used as given; otherwise the rows come from sql, read for all days
		/// when allDays is set.
		/// </summary>
		public string PrintCategory(string catName, string sql, IComparer<Person> sorter,
				string section, bool requiresNewPage, List<Person> printPersons, TimeSpan competitionStartTime, bool printSeconds, bool printMultiCourses,
				Dictionary<int, string[]> courses, bool allDays, Dictionary<int, Category> categorysDays, int dayCount, bool multipleStarts) {
			string separateInfo = "";
			string courseString = "";
			string startNumberInfo = "";


			// The start number is shown only when the current day has an entry in categorysDays
			// and that category has exactly one sub-category.
			if (multipleStarts) {
				int day = Database.CurrentCompetitionDay.CompetitionDay;
				if (categorysDays.ContainsKey(day)) {
					Category cat = categorysDays[day];
					if (cat.SubCategories.Count == 1) {
						SubCategory subCat = cat.SubCategories.Values.Single();
						startNumberInfo = GetString("START3.Text") + " " + subCat.StartNumber;
					}
				}
			}

			// Each entry is read by position: [0] is a short label, [1] the course shown next to
			// it, [2] the course text in the header and [3], when present, the control count. The
			// loop keeps the values of the last entry.
			if (courses != null) {
				foreach (string[] course in courses.Values) {
					courseString = course[2];
					if (course.Length >= 4) {
						separateInfo = GetString("CONTROL_COUNT2.Text") + " " + course[3];
					}
				}
			}

			string returnString = "";
			List<Person> persons = null;
			if (printPersons != null && printPersons.Count > 0) {
				persons = printPersons;
			} else {
				Person[] competitors = null;
				competitors = db.GetPersonsBySql(sql, allDays);
				if (competitors != null) {
					persons = new List<Person>(competitors);
				}
			}

			HeaderPrintObject prevHeader = null;
			if (persons != null && persons.Count > 0) {
				printEngine.AddPrintObject(new EmptyPrintObject());
				if (printMedia == PrintMedias.EPrinter) {
					prevHeader = new BoldHeaderPrintObject(catName + "  " + courseString + "   " + GetString("ENTRANTS.Text") +
						" " + persons.Count + "   " + separateInfo + "   " + startNumberInfo,
						true, section, printMedia, requiresNewPage);
					printEngine.AddPrintObject(prevHeader);
				} else {
					prevHeader = new HeaderPrintObject(catName + " " + courseString, true, section, printMedia, requiresNewPage);
					printEngine.AddPrintObject(prevHeader);
				}

				printEngine.AddPrintObject(new EmptyPrintObject());
				// Each row added after a header calls IncreaseSamePageCount on it, including the
				// blank line, the course legend and each person.
				prevHeader.IncreaseSamePageCount();
				if (printMedia == PrintMedias.EHtml) {
					printEngine.AddPrintObject(new DataPairPrintObject(GetString("ENTRANTS.Text") + " " + persons.Count + "   " + separateInfo +
						Utilities.NewLine(), "", 10, 90, 1, true, printMedia));
				}
			} else {
				printEngine.AddPrintObject(new EmptyPrintObject());
				prevHeader = new HeaderPrintObject(catName, true, section, printMedia, requiresNewPage);
				printEngine.AddPrintObject(prevHeader);
				printEngine.AddPrintObject(new EmptyPrintObject());
				prevHeader.IncreaseSamePageCount();
			}

			// The course legend and the per-person course labels appear only when more than one
			// course is listed, so a single-course category prints as a plain list.
			if (printMultiCourses) {
				if (courses != null && courses.Count > 1) {
					foreach (string[] course in courses.Values) {
						printEngine.AddPrintObject(new DataPairPrintObject(course[0] + " = ", GetString("COURSE2.Text") + " " + course[1],
							10, 18, 1, true, printMedia));
						prevHeader.IncreaseSamePageCount();
					}
					printEngine.AddPrintObject(new EmptyPrintObject(printMedia));
					prevHeader.IncreaseSamePageCount();
				}
			}

			if (persons != null && persons.Count > 0) {
				if (sorter != null) {
					persons.Sort(sorter);
				}
				foreach (Person p in persons) {
					string splitString = "";
					if (printMultiCourses) {
						if (courses != null && courses.Count > 1) {
							// A person with no course (CourseId 0) or a course missing from the
							// dictionary gets an empty label.
							if (p.CourseId > 0) {
								if (courses.ContainsKey(p.CourseId)) {
									splitString = courses[p.CourseId][0];
								}
							}
						}
					}
					PersonPrinter pp = new PersonPrinter(p, catName, PersonPrinter.PrintTypes.EStartListByCategory,
						printMedia, 0, GetString("LOAN_LETTER.Text"), printLayouts, languageCode, printSeconds, splitString);
					// Multi-day output hands each PersonPrinter the per-day categories and the day
					// count.
					if (allDays) {
						if (categorysDays != null) {
							pp.CategorysDays = categorysDays;
						}
						pp.Days = dayCount;
					}
					printEngine.AddPrintObject(pp);
					prevHeader.IncreaseSamePageCount();
				}
			}
			printEngine.AddPrintObject(new EndPrintObject(true, printMedia));

			// Walks every object the engine holds, not only those added here, and matches the
			// exact PersonPrinter type, so subclasses are skipped.
			foreach (IPrintable ip in printEngine.PrintObjects) {
				if (ip.GetType() == typeof(PersonPrinter)) {
					returnString += ip.PrintText();
				}
			}

			return returnString;

		}

		/// <summary>
		/// Returns true only for an empty sub-category name.
		/// </summary>
		public bool IsSubcatCategory(SubCategory subCat) {
			if (subCat.Name == "") {
				return true;
			}
			return false;
		}


		#endregion	
	}
}
