/*
 * Loads a delimited competitor file row by row, turning each row into a new entrant or a change to
 * a person already in the database, and can also write the runner register out as a
 * comma-separated file. readCompetitorsFromCSV first fills in-memory lookups of categories,
 * courses and existing persons by day, license, card and competition number. Then, for each row,
 * it fills linePerson field by field and hands it to CreateLinePerson, which routes it to DoAdd or
 * DoUpdate. Those checks read and extend the shared lookups and the two pending lists, so later
 * rows see rows accepted earlier. The pending lists reach the database only after the whole file
 * is read, and the progress event receives per-line ticks, errors and the final tallies.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
	/// <summary>
	/// One instance serves one job. The constructor taking a RunnerRegisterDatabase prepares an
	/// export through WriteRunnerRegisterCompetitors; the constructor taking an IDatabaseProvider
	/// prepares an import. The fields belonging to the other job stay unset.
	/// </summary>
	public class CompetitorsReader
	{
		/// <summary>
		/// Import-side database, used for lookups, localized message texts and the final writes;
		/// the export constructor leaves it null.
		/// </summary>
		private IDatabaseProvider db;
		private string filePath;
		/// <summary>
		/// In demo mode compCount starts at the database's person count and grows by one per added
		/// row; DoAdd refuses rows once it reaches 30.
		/// </summary>
		private bool demo;
		private int compCount;
		
		/// <summary>
		/// Register source, read only by WriteRunnerRegisterCompetitors.
		/// </summary>
		private RunnerRegisterDatabase rdb;
		
		/// <summary>
		/// Persons accepted by DoAdd, written in one AddPersons call after the file is read; later
		/// rows also search it for duplicate licenses and cards.
		/// </summary>
		public List<ImportPerson> personsToBeAdded;
		/// <summary>
		/// Existing persons changed by DoUpdate. These are the cached ImportPerson objects from
		/// allPersons, edited in place and saved with UpdatePersons at the end.
		/// </summary>
		public List<ImportPerson> modifiedPersons;
		
		/// <summary>
		/// Categories per day number (the category's CompetitionId), then by trimmed lower-case
		/// name; catsById holds the same objects by id and feeds ReadCompetitors.
		/// </summary>
		private Dictionary<int, Dictionary<string, Category>> cats;
		private Dictionary<int, Dictionary<int, Category>> catsById;
		/// <summary>
		/// Courses per day, by lower-case name (not trimmed) and by id, filled the same way as the
		/// category maps.
		/// </summary>
		private Dictionary<int, Dictionary<string, Course>> courses;
		private Dictionary<int, Dictionary<int, Course>> coursesById;
		/// <summary>
		/// Existing persons by license number text; when several persons share a license, the first
		/// one read keeps the key.
		/// </summary>
		private Dictionary<string, ImportPerson> licensePersons;
		/// <summary>
		/// Card number, then day, then every person using that card on that day; it is a list
		/// because one card can be held by several persons on the same day.
		/// </summary>
		private Dictionary<int, Dictionary<int, List<ImportPerson>>> cardPersons;
		/// <summary>
		/// Competition number, then day, then the first person holding that number on that day;
		/// DoAdd also records free numbers of accepted rows here.
		/// </summary>
		private Dictionary<int, Dictionary<int, ImportPerson>> compNos;
		/// <summary>
		/// Every existing person by id, merged across days, so a person entered on several days is
		/// a single ImportPerson.
		/// </summary>
		private Dictionary<int, ImportPerson> allPersons;
		
		/// <summary>
		/// Row being assembled: the first AddDataToLinePerson call of a row creates it, and it is
		/// reset to null after the row is handled.
		/// </summary>
		public ImportPerson linePerson;
		
		/// <summary>
		/// Gender texts written by the register export for gender codes 1 and 2.
		/// </summary>
		private String maleText = "";
		private String femaleText = "";
		private String delimiter = ",";
		/// <summary>
		/// Number of competition days. db.GetDays() replaces it at the start of an import, and it
		/// bounds every day digit and day loop.
		/// </summary>
		public int days = 1;

		/// <summary>
		/// Column layout of the input: field n of a row maps to itemList[n], and only checked items
		/// are stored.
		/// </summary>
		private List<ExportItem> itemList;
		
		private CompetitorExportForm.ImportMethod importMethod;
		
		/// <summary>
		/// Encoding of the input file; the log is always written with Encoding.Default.
		/// </summary>
		private Encoding encoding = Encoding.Default;

		/// <summary>
		/// Outcome of one row, which readCompetitorsFromCSV uses to pick the counter and to decide
		/// whether the row goes to the failed list.
		/// </summary>
		public enum LineStatus
		{
			ELineIgnored=1,
			EPersonInLineNotAdded,
			EPersonInLineAdded,
			EPersonInLineNotUpdated,
			EPersonInLineUpdated
		}
		
		/// <summary>
		/// Called once per row with empty args, with an exception on failure, and once at the end
		/// with the counts.
		/// </summary>
		private event ReadingProgress progress;
		/// <summary>
		/// When set, every person added by the import is flagged LateRegistered just before
		/// AddPersons; updated persons are not touched.
		/// </summary>
		private bool _setAsLateEntrant;

		/// <summary>
		/// Export constructor: it needs only the register source, the output path and the gender
		/// texts.
		/// </summary>
		public CompetitorsReader(string filePath, ReadingProgress progress, RunnerRegisterDatabase db, string male, string female)
		{
			this.progress+=progress;
			this.filePath = filePath;
			maleText = male;
			femaleText = female;
			this.rdb = db;

			personsToBeAdded = new List<ImportPerson>();
			modifiedPersons = new List<ImportPerson>();

			cats = new Dictionary<int, Dictionary<string, Category>>();
			catsById = new Dictionary<int, Dictionary<int, Category>>();
			courses = new Dictionary<int, Dictionary<string, Course>>();
			coursesById = new Dictionary<int, Dictionary<int, Course>>();
			licensePersons = new Dictionary<string, ImportPerson>();
			cardPersons = new Dictionary<int, Dictionary<int, List<ImportPerson>>>();
			compNos = new Dictionary<int, Dictionary<int, ImportPerson>>();
			allPersons = new Dictionary<int, ImportPerson>();
		}
		
		/// <summary>
		/// Import constructor. In demo mode it reads the current person count, so the 30-person
		/// demo limit includes people already in the database.
		/// </summary>
		public CompetitorsReader(IDatabaseProvider db, string filePath1, ReadingProgress progress, bool demo, string delimiter, List<ExportItem> itemList, CompetitorExportForm.ImportMethod importMethod, Encoding encoding, bool setAsLateEntrant)
		{
			this.encoding = encoding;
			this.db = db;
			this.itemList = itemList;

			this.delimiter = delimiter;
			this.filePath = filePath1;
			this.progress += progress;
			this.importMethod = importMethod;
			
			this.demo = demo;
			if(this.demo)
			{
                compCount = db.GetAllPersonsCount();
			}

			personsToBeAdded = new List<ImportPerson>();
			modifiedPersons = new List<ImportPerson>();

			cats = new Dictionary<int, Dictionary<string, Category>>();
			catsById = new Dictionary<int, Dictionary<int, Category>>();
			courses = new Dictionary<int, Dictionary<string, Course>>();
			coursesById = new Dictionary<int, Dictionary<int, Course>>();
			licensePersons = new Dictionary<string, ImportPerson>();
			cardPersons = new Dictionary<int, Dictionary<int, List<ImportPerson>>>();
			compNos = new Dictionary<int, Dictionary<int, ImportPerson>>();
			allPersons = new Dictionary<int, ImportPerson>();
			this._setAsLateEntrant = setAsLateEntrant;
		}
		
		/// <summary>
		/// Runs the whole import. The lookups must be read before any row, because DoAdd and
		/// DoUpdate resolve categories, courses and existing persons only from these maps; database
		/// writes happen only after every row has been checked.
		/// </summary>
		public void readCompetitorsFromCSV()
		{
            
            // The day count must be set before ReadCompetitors, which loops over days 1..days.
            days = db.GetDays();

			// Replace-only imports in a multi-day event load just the current competition day, so
			// rows naming other days cannot find their categories, courses or persons.
			bool readCurrentDayOnly = importMethod == CompetitorExportForm.ImportMethod.EReplaceOnly && days > 1;
			ReadCats(readCurrentDayOnly);
			ReadCourses(readCurrentDayOnly);
			ReadCompetitors(readCurrentDayOnly);

			FileStream fs = null;
			System.IO.StreamWriter sw = null;
			FileStream fs2 = null;
			System.IO.StreamReader sr = null;
			int lineNumb = 0;
			string failedList = "";

			string[] error;

			int countAdded = 0, countNotAdded = 0, countInvalid = 0, countUpdated = 0, countNotUpdated = 0;

			try
			{
				// The log is recreated on every import; File.Delete does not throw when the file
				// is absent.
				string logPath = Application.StartupPath + "\\importlog.txt";
				File.Delete(logPath);
				fs = new FileStream(logPath, FileMode.Create, FileAccess.Write);
				sw = new System.IO.StreamWriter(fs, Encoding.Default);

				fs2 = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				sr = new System.IO.StreamReader(fs2, this.encoding);

			}
			catch(Exception exp)
			{
				if(fs2!= null)
				{
					fs2.Close();
				}
				// When opening fails, the error goes to progress and the method returns without
				// touching the database.
				progress(exp, new ReadingEventArgs(86));
				if(sw != null)
				{
					try
					{
						sw.Close();
					}
					catch
					{
					}
				}
				if(fs != null)
				{
					try
					{
						fs.Close();
					}
					catch
					{
					}
				}
				return;
			}

			try
			{
				// Peek returns -1 at end of stream, so reading stops after the last line,
				// including a last line without a line break.
				while (sr.Peek() >= 0)
				{
					string line = sr.ReadLine();
					// One tick per physical line, sent before the row is parsed.
					progress(null, new ReadingEventArgs());
					lineNumb++;
					try
					{
						// If Split returns null, the line is skipped without being counted or
						// logged.
						string[] data = Utilities.Split(line, delimiter, true);

						if(data != null)
						{
							int indexCount = 0;

							// Each field goes to the column at the same position. A row with more
							// fields than itemList has columns throws, and the catch below records
							// it as an invalid row.
							foreach(string d in data)
							{
								AddDataToLinePerson(d, indexCount);
								indexCount++;
							}

							CreateLinePerson(out error, out LineStatus status);

							switch(status)
							{
								case LineStatus.ELineIgnored:
									countInvalid++;
									failedList += lineNumb.ToString() + ",";
									WriteLine(sw, lineNumb, line, error);
									break;
								case LineStatus.EPersonInLineNotAdded:
									countNotAdded++;
									failedList += lineNumb.ToString() + ",";
									WriteLine(sw, lineNumb, line, error);
									break;
								case LineStatus.EPersonInLineAdded:
									if (error != null)
                                        WriteLine(sw, lineNumb, line, error);
									// compCount includes this row, so the demo limit also applies
									// to rows later in the same file.
									compCount++;
									countAdded++;
									break;
								case LineStatus.EPersonInLineUpdated:
									if (error != null)
										WriteLine(sw, lineNumb, line, error);
									countUpdated++;
									break;
								case LineStatus.EPersonInLineNotUpdated:
									countNotUpdated++;
									failedList += lineNumb.ToString() + ",";
                                    WriteLine(sw, lineNumb, line, error);
                                    break;
							}
							// Cleared so the next row starts with a fresh ImportPerson instead of
							// adding fields onto this one.
							linePerson = null;
						}
					}
					catch
					{
						// Any exception while building or checking a row rejects only that row as
						// invalid; the next line is still read.
						linePerson = null;
						countInvalid++;
						failedList += lineNumb.ToString() + ",";
						error = new string[]{db.GetString("INVALID_ROW.Text")};
						WriteLine(sw, lineNumb, line, error);
					}
				}

				// The files are closed before the database writes, so the log is complete even if
				// a write below fails.
				sr.Close();
				fs2.Close();

				sw.Close();
				fs.Close();

				bool indexesNeedInspection = false;
				// Updates are saved before additions, and index maintenance runs once afterwards
				// if either list was written.
				if (modifiedPersons.Count > 0)
				{
					db.UpdatePersons(modifiedPersons);
					indexesNeedInspection = true;
				}

				if (personsToBeAdded.Count > 0)
				{
					if (_setAsLateEntrant)
						personsToBeAdded.ForEach(p => p.LateRegistered = true);

					db.AddPersons(personsToBeAdded);
					indexesNeedInspection = true;
				}

				if (indexesNeedInspection)
				{
					db.executeIndexMaintenance();
				}

				// Final report with the five counters and the failed-line list.
				progress(null, new ReadingEventArgs(countAdded, countNotAdded, countInvalid, countUpdated, countNotUpdated, failedList));

				
			}
			catch(Exception exp)
			{
				// A failure after opening, including during the database writes, closes whatever
				// is open, ignores errors from closing, and reports the exception.
				if(sr != null)
				{
					try
					{
						sr.Close();
					}
					catch
					{
					}
				}
				
				if (sw != null)
				{
					try
					{
						sw.Close();
					}
					catch
					{
					}
				}

				if (fs2 != null)
				{
					try
					{
						fs2.Close();
					}
					catch
					{
					}
				}
				if (fs != null)
				{
					try
					{
						fs.Close();
					}
					catch
					{
					}
				}
				
				progress(exp, new ReadingEventArgs(86));
				
			}
		}

		/// <summary>
		/// Writes one line per register person in a fixed order: surname, first name, license,
		/// card, birth year, club acronym, club full name, gender text. Fields are always separated
		/// by commas, whatever delimiter was configured. A person without a club gets two empty
		/// club fields, and a gender other than 1 or 2 leaves the last field empty.
		/// </summary>
		public void WriteRunnerRegisterCompetitors()
		{
			TextWriter sw = null;

			try
			{
                RunnerRegisterPerson[] persons = rdb.GetAllPersonsFromLDB();
				if (persons != null && persons.Length > 0)
				{
					// The first progress call carries the total count; each later call with zeros
					// marks one written person.
					progress(null, new ReadingEventArgs(persons.Length, 0, 0, 0, 0, ""));
					sw = new StreamWriter(filePath, false, Encoding.Default);

					foreach (RunnerRegisterPerson person in persons)
					{
						string clubAcr = "";
						string clubName = "";
						if(person.Club != null)
						{
							clubAcr = person.Club.Acronym;
							clubName = person.Club.FullName;
						}
						
						string line = person.Surname + ",";
						line += person.Firstname + ",";
						line += person.LicenseNo + ",";
						line += person.CardNo + ",";
						line += person.BirthYear + ",";
						line += clubAcr + ",";
						line += clubName + ",";
						if (person.Gender == 1)
							line += maleText;
						else if (person.Gender == 2)
							line += femaleText;
						sw.WriteLine(line);

						progress(null, new ReadingEventArgs(0, 0, 0, 0, 0, ""));
					}
					sw.Close();
				}

				// -1 signals completion. It is also sent when the register is empty, in which case
				// no file is written.
				progress(null, new ReadingEventArgs(-1, 0, 0, 0, 0, ""));


			}
			catch(Exception exp)
			{
				if(sw != null)
				{
					sw.Close();
				}
				// On failure the partial file is closed and the exception is reported.
				progress(exp, new ReadingEventArgs(0));
			}
		}
		
		
		/// <summary>
		/// Chooses between adding and updating. Replace-only always updates; add-and-replace
		/// matches by license first, and by card only when the license is zero or less; any other
		/// method always adds. A row whose card is shared by different persons across days, or by
		/// several persons on one day, is neither added nor updated and keeps ELineIgnored.
		/// </summary>
		public void CreateLinePerson(out string[] error, out LineStatus status)
		{
			error = null;
			status = LineStatus.ELineIgnored;

			List<string> errors = new List<string>();
			
			// A line that yielded no fields has no linePerson and is ignored.
			if(linePerson == null)
				return;

			if(importMethod == CompetitorExportForm.ImportMethod.EReplaceOnly)
			{
				DoUpdate(out error, out status);
				return;
			}
			else if (importMethod == CompetitorExportForm.ImportMethod.EAddAndReplace)
			{
				int license = linePerson.License;
				int card = linePerson.CardNo;
				if (license > 0)
				{
					// A license such as 1234 that exists among the loaded persons sends the row to
					// DoUpdate; an unknown license is treated as a new entrant.
					if (GetDatabasePersonsWithLicense(license.ToString()) == null)
					{
						DoAdd(out error, out status);
					}
					else
					{
						DoUpdate(out error, out status);
					}
				}
				else if (card > 0)
				{
					bool foundButNotSamePersonForEveryDay;
					// The card counts as a match only when the same person holds it on every day
					// it is used. If no existing person uses the card, the row is added.
					if (GetDatabasePersonWithCard(card, out foundButNotSamePersonForEveryDay) == null)
					{
						if (!foundButNotSamePersonForEveryDay)
							DoAdd(out error, out status);
					}
					else
					{
						DoUpdate(out error, out status);
					}
				}
				else
				{
					DoAdd(out error, out status);
				}
			}
			else
			{
				DoAdd(out error, out status);
			}


		}

		/// <summary>
		/// Validates the row as a new entrant in a fixed order and stops at the first hard failure.
		/// Card, competition-number and data problems are only warnings: they are collected in
		/// errors and returned with the Added status.
		/// </summary>
		private void DoAdd(out string[] error, out LineStatus status)
		{
			error = null;
			status = LineStatus.ELineIgnored;

			List<string> errors = new List<string>();
			
			Dictionary<int, Category> cats = new Dictionary<int, Category>();

			// CheckDays may rewrite linePerson.Days (0 means every day), so it must run before any
			// day-based lookup.
			if(!CheckDays(out error, out status, LineStatus.EPersonInLineNotAdded))
			{
				return;
			}
			
			bool foundForEveryDay;
			// The category must exist under the same name on every day of the row. No match at all
			// marks the row invalid; missing days mark it not added.
			cats = GetCategoriesByName(linePerson.Category, linePerson.Days, out foundForEveryDay);
			if (cats.Count < 1)
			{
				SetError(ref error, ref status, LineStatus.ELineIgnored, "INVALID_ROW2.Text");
				return;
			}
			if (!foundForEveryDay)
			{
				SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "CANNOT_FIND_CATEGORY_FROM_ALL_DAYS.Text");
				return;
			}
			linePerson.SetCategories(cats);

			int license = linePerson.License;
			int card = linePerson.CardNo;

			bool zeroCount = false;
			
			// Licenses must be unique among existing persons and among rows already accepted or
			// updated in this file.
			if(license > 0)
			{
				bool dbLic = DatabasePersonsWithLicenseExists(license.ToString());
				bool arrLic = GetArrayPersonsWithLicense(license.ToString());
				if (dbLic || arrLic)
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "LICENSE_NUMBER_ALREADY_EXISTS.Text");
					return;
				}
			}
			else if(this.days > 1)
			{
				// Without a license in a multi-day event, the row is checked below for an existing
				// person with the same name and club; single-day events skip that check.
				zeroCount = true;
			}

			// The name must be built before the name and club comparison below.
			if(!linePerson.CreateName())
			{
				SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "INVALID_NAME.Text");
				return;
			}

			if(zeroCount)
			{
				if(PersonExists(linePerson))
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "CHECK_THAT_PERSON_DOESNT_ALREADY_EXIST.Text");
					return;
				}
			}
			
			// Courses

			if(linePerson.Course != "")
			{
                // A course is optional for new entrants. When given, it must resolve on every day
                // and fit the chosen categories, as GetCourseId checks.
                Dictionary<int, int> courseIds;
                if (GetCourseId(linePerson.Course, cats, linePerson.Days, out courseIds))
				{
					linePerson.SetCourses(courseIds);
				}
				else
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "INVALID_COURSE.Text");
					return;
				}
			}

			// The demo check comes after the other validation, so rows that would fail anyway are
			// reported with their own reason.
			if(demo)
			{
				if(compCount >= 30)
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "DEMO_LIMIT_ACHIEVED.Text");
					return;
				}
			}

			// A card problem flagged on the row and a missing card both leave the entrant with no
			// card and a loan card. A card already used on any of the row's days, in the database
			// or by an earlier row, is dropped, but no loan card is set.
			if(linePerson.CardFailure)
			{
				linePerson.CardNo = 0;
				linePerson.LoanCard = true;
				errors.Add(db.GetString("CARD_NUMBER_PROBLEM.Text"));
			}
			else
			{
				if(card <= 0)
				{
					linePerson.CardNo = 0;
					linePerson.LoanCard = true;
					errors.Add(db.GetString("LOAN_CARD_ASSIGNED.Text"));
				}
				else
				{
					bool dbCard = DatabasePersonsWithCardExists(card, linePerson.Days, 0);
					bool arrCard = GetArrayPersonsWithCard(card, linePerson.Days);
					if (dbCard || arrCard)
					{
						linePerson.CardNo = 0;
						errors.Add(db.GetString("CARD_WAS_ZEROED.Text"));
					}
				}
			}			

			// A taken competition number is only a warning, and the person is still added with
			// that number. A free number is recorded, so a later row using the same number on the
			// same day gets the warning.
			if(linePerson.CompNo > 0)
			{
				Person p;
				
				if (CompNoExists(linePerson.CompNo, out p, linePerson.Days))
				{
					errors.Add(string.Format(db.GetString("COMPNO_EXISTS.Text"), linePerson.CompNo, p.Name));
				}
				else
				{
					AddCompno(linePerson.Days, linePerson.CompNo, linePerson);
				}
			}

			if(linePerson.DataFailure)
			{
				errors.Add(db.GetString("DATA_FAILURES_DETECTED.Text"));
			}


			if (errors.Count > 0)
			{
				error = errors.ToArray();
			}
			
			// The person is added regardless of warnings; error stays null when there were none.
			personsToBeAdded.Add(linePerson);
			status = LineStatus.EPersonInLineAdded;
		}
        

        /// <summary>
        /// Applies the row to an existing person, found by license, or by card when the license is
        /// not positive. Only columns present in the row (ContainsId) are compared and copied, and
        /// changed records whether anything differs. Unlike in DoAdd, a data failure blocks the
        /// update.
        /// </summary>
        private void DoUpdate(out string[] error, out LineStatus status)
		{
			List<string> errors = new List<string>();
			
			// Finding out if old person
			
			int license = linePerson.License;
			int card = linePerson.CardNo;
			ImportPerson old = null;

			Dictionary<int, Category> cats = null;

			bool isLicense = false;
			bool changed = false;

			// CheckDays leaves status as ELineIgnored, and it stays so unless a later step sets
			// it; this is the status of the no-change case at the end.
			if(!CheckDays(out error, out status, LineStatus.EPersonInLineNotUpdated))
			{
				return;
			}

			if(linePerson.DataFailure)
			{
				SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "DATA_FAILURES_DETECTED.Text");
				return;
			}

			// Matching uses only the lookups loaded at the start, so a row cannot update a person
			// added earlier in the same file.
			if(license > 0)
			{
				old = GetDatabasePersonsWithLicense(license.ToString());
				if(old == null)
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "CHECK_LICENSE_OR_CARD.Text");
					return;
				}
				isLicense = true;
			}
			else if(card > 0)
			{
				bool foundButNotSamePersonForEveryDay;
				// Card matching succeeds only when one person holds the card on every day it is
				// used.
				old = GetDatabasePersonWithCard(card, out foundButNotSamePersonForEveryDay);
				if(old == null)
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "CHECK_LICENSE_OR_CARD.Text");
					return;
				}
			}
			else
			{
				SetError(ref error, ref status, LineStatus.ELineIgnored, "COULD_NOT_FIND_LICENSE_OR_CARD_NUMBER.Text");
				return;
			}

			// Comparing

			// CATEGORY
			if(linePerson.Category == "")
			{
				// An empty category keeps the person's current categories, which the course check
				// below then uses.
				cats = old.Categories;
				if(cats == null)
				{
					SetError(ref error, ref status, LineStatus.ELineIgnored, "INVALID_ROW2.Text");
					return;
				}
			}
			else
			{
				bool foundForEveryDay;
				cats = GetCategoriesByName(linePerson.Category, linePerson.Days, out foundForEveryDay);
				if (cats.Count < 1)
				{
					SetError(ref error, ref status, LineStatus.ELineIgnored, "INVALID_ROW2.Text");
					return;
				}
				if (!foundForEveryDay)
				{
					SetError(ref error, ref status, LineStatus.ELineIgnored, "CANNOT_FIND_CATEGORY_FROM_ALL_DAYS.Text");
					return;
				}

				// For each day of the row, a different category replaces the old one only if the
				// person has no result that day (Results[day] is 0 or less), and the subcategory
				// id is reset. A day without a category gets the new one.
				for (int i = 0; i < linePerson.Days.Length; i++)
				{
					int day = Convert.ToInt32(linePerson.Days.Substring(i, 1));
					if(old.Categories.ContainsKey(day))
					{
						if (old.Categories[day].Name != linePerson.Category)
						{
							if (old.Results[day] > 0)
							{
								SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "CANNOT_UPDATE_CATEGORY.Text");
								return;
							}
							else
							{
								old.SubCategoryId = 0;
								old.Categories[day] = cats[day];
								changed = true;
							}
						}
					}
					else
					{
						old.Categories.Add(day, cats[day]);
						changed = true;
					}
				}
			}

			// COURSE
			if (linePerson.ContainsId("course"))
			{
				// A course id of 0 means the subcategory has a single course, so such days leave
				// the stored course untouched.
				Dictionary<int, int> courseIds;
				if (GetCourseId(linePerson.Course, cats, linePerson.Days, out courseIds))
				{
					foreach (int day in courseIds.Keys)
					{
						if (courseIds[day] > 0)
						{
							if (old.Courses.ContainsKey(day))
							{
								if (old.Courses[day] != courseIds[day])
								{
									old.Courses[day] = courseIds[day];
									changed = true;
								}
							}
							else
							{
								old.Courses.Add(day, courseIds[day]);
								changed = true;
							}
						}
					}
				}
				else
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "INVALID_COURSE.Text");
					return;
				}
			}

			// NAME
			if (linePerson.ContainsId("name") || linePerson.ContainsId("last_name") || linePerson.ContainsId("first_name"))
			{
				// CreateName rebuilds the name from the name columns before it is compared.
				if (!linePerson.CreateName())
				{
					SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "INVALID_NAME.Text");
					return;
				}

				if (((Person)old).Name != ((Person)linePerson).Name) changed = true;
				((Person)old).Name = ((Person)linePerson).Name;
			}

			// BIRTHYEAR
			if (linePerson.ContainsId("byear"))
			{

				if (((Person)old).BirthYear != ((Person)linePerson).BirthYear) changed = true;
				((Person)old).BirthYear = ((Person)linePerson).BirthYear;
			}

			// CARD
			if(linePerson.ContainsId("card") & isLicense)
			{
				// Card changes apply only when the person was found by license. A new non-zero
				// card is refused with a warning if a person with another license, or a pending
				// row, uses it on these days. A zero or unchanged card is copied directly, so a 0
				// clears the card.
				if (((Person)linePerson).CardNo > 0 && ((Person)old).CardNo != ((Person)linePerson).CardNo)
				{
					bool dbCard = DatabasePersonsWithCardExists(card, linePerson.Days, old.License);
					bool arrCard = GetArrayPersonsWithCard(card, linePerson.Days);
					if (dbCard || arrCard)
					{
						errors.Add(db.GetString("CARD_WAS_ZEROED.Text"));
					}
					else
					{
						if (((Person)old).CardNo != ((Person)linePerson).CardNo) changed = true;
						((Person)old).CardNo = ((Person)linePerson).CardNo;
					}
				}
				else
				{
					if (((Person)old).CardNo != ((Person)linePerson).CardNo) changed = true;
					((Person)old).CardNo = ((Person)linePerson).CardNo;
				}
			}

			// CLUB
			if(linePerson.ContainsId("club"))
			{
				if (((Person)old).Club != ((Person)linePerson).Club) changed = true;
				((Person)old).Club = ((Person)linePerson).Club;
			}

			// COMPNO
			if(linePerson.ContainsId("compno"))
			{
				if (((Person)old).CompNo != ((Person)linePerson).CompNo) changed = true;
				((Person)old).CompNo = ((Person)linePerson).CompNo;
			}

			// LATE REGISTERED
			if(linePerson.ContainsId("late"))
			{
				if (((Person)old).LateRegistered != ((Person)linePerson).LateRegistered) changed = true;
				((Person)old).LateRegistered = ((Person)linePerson).LateRegistered;
			}

			// LOAN CARD
			if(linePerson.ContainsId("loancard"))
			{
				if (((Person)old).LoanCard != ((Person)linePerson).LoanCard) changed = true;
				((Person)old).LoanCard = ((Person)linePerson).LoanCard;
			}

			// OUTSIDER
			if(linePerson.ContainsId("outsider"))
			{
				if (((Person)old).Outsider != ((Person)linePerson).Outsider) changed = true;
				((Person)old).Outsider = ((Person)linePerson).Outsider;
			}

			// STARTTIME
			if(linePerson.ContainsId("starttime"))
			{
				if (((Person)old).StartTime != ((Person)linePerson).StartTime) changed = true;
				((Person)old).StartTime = ((Person)linePerson).StartTime;
			}

			// RESULTTIME
			if(linePerson.ContainsId("resulttime"))
			{
				if (((Person)old).ResultTime != ((Person)linePerson).ResultTime) changed = true;
				((Person)old).ResultTime = ((Person)linePerson).ResultTime;
			}

			// DAYS
			if(linePerson.ContainsId("days"))
			{
				// The change test compares Days, but the new value goes to ModifiedDays, which
				// leaves Days as loaded.
				if (((Person)old).Days != ((Person)linePerson).Days) changed = true;
				((Person)old).ModifiedDays = ((Person)linePerson).Days;
			}


			// After the copy above, old.CompNo holds the new number. A number already held on any
			// of the row's days adds a warning, but the update still goes through.
			if(((Person)old).CompNo > 0 && linePerson.ContainsId("compno"))
			{
				Person p;
				if (CompNoExists(((Person)linePerson).CompNo, out p, ((Person)linePerson).Days))
				{
					errors.Add(string.Format(db.GetString("COMPNO_EXISTS.Text"), ((Person)linePerson).CompNo, p.Name));
				}
			}
			// Unchanged rows get only the no-change message and keep ELineIgnored, so they count
			// as invalid in the tallies.
			if(changed)
			{
				if(errors.Count > 0)
				{
					error = errors.ToArray();
				}
				modifiedPersons.Add(old);
				status = LineStatus.EPersonInLineUpdated;
			}
			else
			{
				errors.Clear();
				errors.Add(db.GetString("CHANGES_NOT_IDENTIFIED.Text"));
				error = errors.ToArray();
			}
			
		}

		
		/// <summary>
		/// Validates linePerson.Days as single digits, each between 1 and days and strictly
		/// ascending. With days = 3, "13" passes, while "31" and "113" fail and "1234" fails on
		/// length. A 0 is reached only after the digits before it have passed, and it replaces the
		/// value with every day, "123". An empty value passes unchanged.
		/// </summary>
		public bool CheckDays(out string[] error, out LineStatus status, LineStatus failedStatus)
		{
			error = null;
			status = LineStatus.ELineIgnored;

			// The trimmed copy is only checked; linePerson.Days keeps its original text unless a 0
			// rewrites it.
			string days = linePerson.Days.Trim();
			

			if(days.Length > this.days)
			{
				SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
				return false;
			}

			int count = 0;
			for(int i=0; i<days.Length; i++)
			{
				int thisDay;
				if(!int.TryParse(days.Substring(i, 1), out thisDay))
				{
					SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
					return false;
				}
				
				if((thisDay == 0))
				{
					linePerson.Days = "";
					for(int n = 1; n <= this.days; n++)
					{
						linePerson.Days += n.ToString();
					}
					return true;
				}

				if(thisDay < 1 || thisDay > this.days)
				{
					SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
					return false;
				}

				if(thisDay <= count)
				{
					SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
					return false;
				}
				count = thisDay;
			}
			return true;
		}

        /// <summary>
        /// Resolves a course name to per-day ids that must agree with the categories. For each day,
        /// the category must have one subcategory whose course list contains the course. The id is
        /// stored when that list has several courses, and 0 when it is the only one; any failing
        /// day makes the result false.
        /// </summary>
        private bool GetCourseId(string courseName, Dictionary<int, Category> cats, string days, out Dictionary<int, int> courseIds)
        {

            courseIds = new Dictionary<int, int>();
            bool foundForEveryDay;
            Dictionary<int, Course> courses = GetCoursesByName(courseName, days, out foundForEveryDay);
            if (courses.Count < 1 || !foundForEveryDay)
                return false;

            for (int i = 0; i < days.Length; i++)
            {
                int day = Convert.ToInt32(days.Substring(i, 1));
                Category cat = cats[day];

                if (!courses.ContainsKey(day))
                    return false;

                Course course = courses[day];

                // A category split into several subcategories cannot take a course from the file.
                if (cat.SubCategories.Count > 1)
                    return false;

                SubCategory sCat = cat.SubCategories.Values[0];
                if (sCat.CourseIdList.Contains(course.Id))
                {
                    if (sCat.CourseIdList.Count > 1)
                        courseIds.Add(day, course.Id);
                    else
                        courseIds.Add(day, 0);
                }
                else
                    return false;
            }
            return true;
        }
		
		/// <summary>
		/// Fields of unchecked columns are dropped; values are trimmed before being stored under
		/// the column's Id.
		/// </summary>
		public void AddDataToLinePerson(string data, int index)
		{
			if(linePerson == null)
			{
				linePerson = new ImportPerson();
			}
			
			if(itemList[index].Checked)
			{
				linePerson.AddData(itemList[index].Id, data.Trim());
			}
		}
		
		
		

		/// <summary>
		/// Looks up existing persons only; rows pending in this import are not in licensePersons.
		/// </summary>
		private ImportPerson GetDatabasePersonsWithLicense(string license)
		{
			if(licensePersons.ContainsKey(license.ToLower()))
			{
				return licensePersons[license.ToLower()];
			}
			else
			{
				return null;
			}
		}

        private bool DatabasePersonsWithLicenseExists(string license)
        {
            if (licensePersons.ContainsKey(license.ToLower()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Walks days 1..days for the card. The first day with entries fixes the person, and
        /// several holders on that day end the search. Every later day with entries must list only
        /// that same person, and days without the card are skipped. Example: A on day 1 and B on
        /// day 2 gives null with the flag set; A on days 1 and 3 only gives A.
        /// </summary>
        public ImportPerson GetDatabasePersonWithCard(int card, out bool foundButNotSamePersonForEveryDay)
		{
            ImportPerson ret = null;
            foundButNotSamePersonForEveryDay = false; 
            if (cardPersons.ContainsKey(card))
            {
                ImportPerson p = null;
                for (int i = 1; i <= days; i++)
                {
                    if (cardPersons[card].ContainsKey(i))
                    {
                        if (p == null)
                        {
                            // First day
                            if (cardPersons[card][i].Count > 1)
                            {
                                // There are more than one runners with the same cardnumber on the same day, 
                                // so the days cannot be the same.
                                foundButNotSamePersonForEveryDay = true;
                                break;
                            }
                            else
                            {
                                p = cardPersons[card][i][0];
                            }
                        }
                        else
                        {
                            // Not on the first day
                            if ((cardPersons[card][i].Count > 1) || (cardPersons[card][i][0].Id != p.Id))
                            {
                                foundButNotSamePersonForEveryDay = true;
                                p = null;
                                break;
                            }
                        }
                    }
                }
                ret = p;
            }
			return ret;
		}

        /// <summary>
        /// True when any existing person holds the card on one of the given days. With
        /// excludeLicense above 0, holders with that license are ignored, so a person keeping their
        /// own card is not reported. Non-digit day characters are skipped.
        /// </summary>
        private bool DatabasePersonsWithCardExists(int card, string days, int excludeLicense)
		{
			if(cardPersons.ContainsKey(card))
			{
				for(int i=0; i<days.Length; i++)
				{

					int day;
					if (int.TryParse(days.Substring(i, 1), out day))
					{
                        if (cardPersons[card].ContainsKey(day))
						{
							if(excludeLicense > 0)
							{
                                foreach (ImportPerson p in cardPersons[card][day])
								{
									if(p.License != excludeLicense)
									{
										return true;
									}
								}
							}
							else
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the license text against rows already accepted or modified in this import.
		/// </summary>
		private bool GetArrayPersonsWithLicense(string license)
		{
			foreach (ImportPerson p in personsToBeAdded)
			{
				if (p.License.ToString().ToLower() == license.ToLower())
				{
					return true;
				}
			}

			foreach (ImportPerson p in modifiedPersons)
			{
				if (p.License.ToString().ToLower() == license.ToLower())
				{
					return true;
				}
			}

			return false;
		}


        /// <summary>
        /// Matches by trimmed, case-insensitive name and club among existing persons only, not
        /// among rows pending in this file.
        /// </summary>
        private bool PersonExists(ImportPerson person)
        {
            foreach (ImportPerson p in allPersons.Values)
            {
                if (p.Name.Trim().ToLower() == person.Name.Trim().ToLower() && p.Club.Trim().ToLower() == person.Club.Trim().ToLower())
                {
                    return true;
                }

            }

            return false;
        }



        /// <summary>
        /// Returns the first holder found on any of the given days, checking days in the order of
        /// the days string.
        /// </summary>
        private bool CompNoExists(int compno, out Person person, string days)
        {
            person = null;
            if (compNos.ContainsKey(compno))
            {
                for (int i = 0; i < days.Length; i++)
                {
                    int day = Convert.ToInt32(days.Substring(i, 1));

                    if (compNos[compno].ContainsKey(day))
                    {
                        person = compNos[compno][day];
                        return true;
                    }
                }
            }

            return false;
		}

		/// <summary>
		/// Collects the category with this name for each day digit; foundForEveryDay is set only
		/// when every character produced a match. Empty days give an empty result with the flag
		/// set, which callers reject through the count check.
		/// </summary>
		private Dictionary<int, Category> GetCategoriesByName(string name, string days, out bool foundForEveryDay)
		{
			foundForEveryDay = false;
			Dictionary<int, Category> ret = new Dictionary<int, Category>();
			for (int i = 0; i < days.Length; i++)
			{
				int day;
				if (int.TryParse(days.Substring(i, 1), out day))
					if (cats.ContainsKey(day))
                        if (cats[day].ContainsKey(name.Trim().ToLower()))
                            ret.Add(day, cats[day][name.Trim().ToLower()]);
			}
			if (ret.Count == days.Length)
				foundForEveryDay = true;
			return ret;
		}

        /// <summary>
        /// Same per-day lookup for courses, but the name is only lowercased, matching the untrimmed
        /// keys built by ReadCourses.
        /// </summary>
        private Dictionary<int, Course> GetCoursesByName(string name, string days, out bool foundForEveryDay)
        {
            foundForEveryDay = false;
            Dictionary<int, Course> ret = new Dictionary<int, Course>();
            for (int i = 0; i < days.Length; i++)
            {
                int day;
                if (int.TryParse(days.Substring(i, 1), out day))
                    if (courses.ContainsKey(day))
                        if (courses[day].ContainsKey(name.ToLower()))
                            ret.Add(day, courses[day][name.ToLower()]);
            }
            if (ret.Count == days.Length)
                foundForEveryDay = true;
            return ret;
        }

		/// <summary>
		/// A pending row conflicts when it has the same card and its days string contains any of
		/// the given day digits; for example, card 500 on "13" conflicts with a check for "3".
		/// </summary>
		private bool GetArrayPersonsWithCard(int card, string days)
		{
			foreach(ImportPerson p in personsToBeAdded)
			{
				if(p.CardNo == card)
				{
					for(int i=0; i<days.Length; i++)
					{
						if(p.Days.Contains(days.Substring(i, 1)))
						{
							return true;
						}
					}
				}
			}

			foreach (ImportPerson p in modifiedPersons)
			{
				if (p.CardNo == card)
				{
					for (int i = 0; i < days.Length; i++)
					{
						if (p.Days.Contains(days.Substring(i, 1)))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Compares the first bytes of the file with byte-order-mark patterns and returns the
		/// matching encoding. Without a recognised mark, or if the file cannot be read, it returns
		/// Encoding.Default.
		/// </summary>
		private Encoding GetFileEncoding(string srcFile)
		{
			Encoding ret = Encoding.Default;
			try
			{
				Byte[] buffer = new Byte[5];

				FileStream file = new FileStream(srcFile, FileMode.Open); 
				file.Read(buffer, 0, 5);
				file.Close();

				if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
				{
					ret = Encoding.UTF8;
				}
				else if(buffer[0] == 0xfe && buffer[1] == 0xff)
				{
					ret = Encoding.Unicode;
				}
				else if(buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
				{
					ret = Encoding.UTF32;
				}
				else if(buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
				{
					ret = Encoding.UTF7;
				}
			}
			catch
			{
			}

			return ret;
		}

        /// <summary>
        /// The text is a resource key resolved through db.GetString; the error always holds a
        /// single message.
        /// </summary>
        private void SetError(ref string[] error, ref LineStatus status, LineStatus stat, string text)
		{
			error = new string[]{db.GetString(text)};
			status = stat;
		}

        /// <summary>
        /// Rebuilds the category maps from the database, optionally for the current competition day
        /// only. When two categories share a name on one day, the first one keeps the name key.
        /// </summary>
        public void ReadCats(bool readCurrentDayOnly = false)
        {
            Category[] persCats = db.GetAllCategories();
            cats.Clear();
            if (persCats != null && persCats.Length > 0)
            {
                IEnumerable<Category> cs;
                if (!readCurrentDayOnly)
                    cs = persCats;
                else
                    cs = persCats.Where<Category>(c => c.CompetitionId == Database.CurrentCompetitionDay.CompetitionDay);

                foreach (Category cat in cs)
                {
                    if (cats.ContainsKey(cat.CompetitionId))
                    {
                        if (!cats[cat.CompetitionId].ContainsKey(cat.Name.Trim().ToLower()))
                        {
                            cats[cat.CompetitionId].Add(cat.Name.Trim().ToLower(), cat);
                        }
                    }
                    else
                    {
                        Dictionary<string, Category> tmpCats = new Dictionary<string, Category>();
                        tmpCats.Add(cat.Name.Trim().ToLower(), cat);
                        cats.Add(cat.CompetitionId, tmpCats);
                    }

                    if (catsById.ContainsKey(cat.CompetitionId))
                    {
                        if (!catsById[cat.CompetitionId].ContainsKey(cat.Id))
                        {
                            catsById[cat.CompetitionId].Add(cat.Id, cat);
                        }
                    }
                    else
                    {
                        Dictionary<int, Category> tmpCats = new Dictionary<int, Category>();
                        tmpCats.Add(cat.Id, cat);
                        catsById.Add(cat.CompetitionId, tmpCats);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the course maps the same way as ReadCats; names are lowercased but not trimmed.
        /// </summary>
        public void ReadCourses(bool readCurrentDayOnly = false)
        {
            Course[] persCourses = db.GetAllCourses();
            courses.Clear();
            if (persCourses != null && persCourses.Length > 0)
            {
                IEnumerable<Course> c;
                if (!readCurrentDayOnly)
                    c = persCourses;
                else
                    c = persCourses.Where<Course>(crs => crs.CompetitionId == Database.CurrentCompetitionDay.CompetitionDay);
                foreach (Course course in c)
                {
                    if (courses.ContainsKey(course.CompetitionId))
                    {
                        if (!courses[course.CompetitionId].ContainsKey(course.Name.ToLower()))
                        {
                            courses[course.CompetitionId].Add(course.Name.ToLower(), course);
                        }
                    }
                    else
                    {
                        Dictionary<string, Course> tmpCourses = new Dictionary<string, Course>();
                        tmpCourses.Add(course.Name.ToLower(), course);
                        courses.Add(course.CompetitionId, tmpCourses);
                    }

                    if (coursesById.ContainsKey(course.CompetitionId))
                    {
                        if (!coursesById[course.CompetitionId].ContainsKey(course.Id))
                        {
                            coursesById[course.CompetitionId].Add(course.Id, course);
                        }
                    }
                    else
                    {
                        Dictionary<int, Course> tmpCourses = new Dictionary<int, Course>();
                        tmpCourses.Add(course.Id, course);
                        coursesById.Add(course.CompetitionId, tmpCourses);
                    }
                }
            }
        }

        /// <summary>
        /// Loads existing persons day by day and builds allPersons, licensePersons, cardPersons and
        /// compNos. ReadCats and ReadCourses must run first, since each person's categories and
        /// courses for a day are resolved from catsById and coursesById.
        /// </summary>
        public void ReadCompetitors(bool readCurrentDayOnly = false)
        {
            cardPersons.Clear();
            licensePersons.Clear();
            compNos.Clear();
            allPersons.Clear();
            int begin = 1;
            int end = days;

            if (readCurrentDayOnly)
            {
                begin = Database.CurrentCompetitionDay.CompetitionDay;
                end = Database.CurrentCompetitionDay.CompetitionDay;
            }

            for (int i = begin; i <= end; i++)
            {
                Person[] persons = db.GetAllPersons(i);
                if (persons != null)
                {
                    Dictionary<int, Category> cats = null;
                    catsById.TryGetValue(i, out cats);

                    Dictionary<int, Course> courses = null;
                    coursesById.TryGetValue(i, out courses);

                    foreach (Person p in persons)
                    {
                        ImportPerson pers = null;
                        // A person entered on several days arrives once per day with the same id.
                        // Later days are merged into the first ImportPerson, so all the maps below
                        // point at one shared object.
                        if (allPersons.ContainsKey(p.Id))
                        {
                            pers = allPersons[p.Id];
                            pers.AddDay(i, p, cats, courses);
                        }
                        else
                        {
                            pers = ImportPerson.CreatePerson(p, i, cats, courses);
                            allPersons.Add(pers.Id, pers);
                        }

                        if (p.License > 0)
                        {
                            if (!licensePersons.ContainsKey(p.License.ToString()))
                            {
                                licensePersons.Add(p.License.ToString(), pers);
                            }
                        }

                        if (p.CardNo > 0)
                        {
                            if (cardPersons.ContainsKey(p.CardNo))
                            {
                                if (cardPersons[p.CardNo].ContainsKey(i))
                                {
                                    cardPersons[p.CardNo][i].Add(pers);
                                }
                                else
                                {
                                    List<ImportPerson> list = new List<ImportPerson>();
                                    list.Add(pers);
                                    cardPersons[p.CardNo].Add(i, list);
                                }

                            }
                            else
                            {
                                Dictionary<int, List<ImportPerson>> tmpPersons = new Dictionary<int, List<ImportPerson>>();
                                List<ImportPerson> list = new List<ImportPerson>();
                                list.Add(pers);
                                tmpPersons.Add(i, list);
                                cardPersons.Add(p.CardNo, tmpPersons);
                            }
                        }

                        if (p.CompNo > 0)
                        {
                            if (compNos.ContainsKey(p.CompNo))
                            {
                                if (!compNos[p.CompNo].ContainsKey(i))
                                {
                                    compNos[p.CompNo].Add(i, pers);
                                }
                            }
                            else
                            {
                                Dictionary<int, ImportPerson> tmpComps = new Dictionary<int, ImportPerson>();
                                tmpComps.Add(i, pers);
                                compNos.Add(p.CompNo, tmpComps);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Records a competition number for each day of the new entrant, keeping any holder already
		/// recorded for a day.
		/// </summary>
		private void AddCompno(string days, int compNo, ImportPerson p)
		{
			if(compNo > 0)
			{
				for(int i=0; i<days.Length; i++)
				{
					int day = Convert.ToInt32(days.Substring(i, 1));

					if(compNos.ContainsKey(compNo))
					{
						if(!compNos[compNo].ContainsKey(day))
						{
							compNos[compNo].Add(day, p);
						}
					}
					else
					{
						Dictionary<int, ImportPerson> tmpComps = new Dictionary<int, ImportPerson>();
						tmpComps.Add(day, p);
						compNos.Add(compNo, tmpComps);
					}
				}
			}
		}

		/// <summary>
		/// Writes one log entry: a blank line, the line number with the raw row, then one indented
		/// line per message.
		/// </summary>
		private void WriteLine(StreamWriter sw, int lineNumber, string line, string[] data)
		{
			sw.WriteLine("");
			sw.WriteLine(lineNumber.ToString() + ": " + line);
			foreach (string d in data)
			{
				sw.WriteLine(" - " + d);
			}
		}
	}
}
