/*
 * Imports competitor rows from a delimited text file into the competition database, and can also
 * export runner-register persons to a comma-separated file. readCompetitorsFromCSV first loads the
 * number of days, the categories, the courses and the existing persons into per-day lookup tables.
 * It then reads the file line by line: AddDataToLinePerson fills the shared linePerson field
 * column by column, and CreateLinePerson chooses DoAdd or DoUpdate by the import method. Each
 * outcome is counted and logged, and accepted persons collect in personsToBeAdded and
 * modifiedPersons until the whole file is read, when they are written in one batch.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using System.IO;
using System.Windows.Forms;
using System.Text;

using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Holds per-import state. The lookup dictionaries are only consistent after ReadCats,
    /// ReadCourses and ReadCompetitors have run, which readCompetitorsFromCSV does in that order
    /// before any line is checked.
    /// </summary>
    public class CompetitorsReader
    {

        /// <summary>
        /// Set only by the import constructor and null after the export constructor, so
        /// readCompetitorsFromCSV, SetError and every other method that calls db need the import
        /// constructor.
        /// </summary>
        private IDatabaseProvider db;

        /// <summary>
        /// Outcome of one input line, set by CreateLinePerson and its helpers and counted per kind
        /// in readCompetitorsFromCSV. Each helper starts from ELineIgnored before deciding.
        /// </summary>
        public enum LineStatus
        {
            ELineIgnored = 1,
            EPersonInLineNotAdded = 2,
            EPersonInLineAdded = 3,
            EPersonInLineNotUpdated = 4,
            EPersonInLineUpdated = 5
        }

        /// <summary>
        /// Gender texts written by WriteRunnerRegisterCompetitors for gender 1 and gender 2; any
        /// other gender leaves the last column empty.
        /// </summary>
        private string maleText = "";
        private string femaleText = "";

        private string filePath;

        /// <summary>
        /// Column separator passed to Utilities.Split; a comma unless the import constructor
        /// supplies another.
        /// </summary>
        private string delimiter = ",";
        /// <summary>
        /// Number of competition days, refreshed from the database at the start of
        /// readCompetitorsFromCSV. Day strings are validated against it, and the per-day lookups
        /// loop from 1 to this value.
        /// </summary>
        public int days = 1;

        /// <summary>
        /// Combined progress callbacks. The class calls r directly, so it is only non-null when a
        /// non-null delegate was passed to a constructor.
        /// </summary>
        private ReadingProgress r;



        /// <summary>
        /// When set, compCount starts at the database person count, and DoAdd refuses further
        /// additions once compCount reaches 30.
        /// </summary>
        private bool demo;
        private int compCount;

        private ObriRio.DataAccessLayer.RunnerRegisterDatabase rdb;

        /// <summary>
        /// Private event whose accessors store into r, so the constructors can subscribe with +=
        /// while the rest of the class invokes r directly.
        /// </summary>
        private event ReadingProgress progress
        {
            add { r = (ReadingProgress)Delegate.Combine(r, value); }
            remove { r = (ReadingProgress)Delegate.Remove(r, value); }
        }

        /// <summary>
        /// Persons accepted by DoAdd, written with AddPersons after the whole file is read. Later
        /// lines also search it for licenses and cards already taken in this run.
        /// </summary>
        public List<ImportPerson> personsToBeAdded;
        /// <summary>
        /// Existing persons changed by DoUpdate, saved with UpdatePersons after reading. Later
        /// lines also search it for taken licenses and cards.
        /// </summary>
        public List<ImportPerson> modifiedPersons;

        /// <summary>
        /// Categories grouped by their CompetitionId, which the lookups use as the day number, and
        /// then by lower-cased name. Used to resolve a line's category text case-insensitively.
        /// </summary>
        private Dictionary<int, Dictionary<string, Category>> cats;
        /// <summary>
        /// The same categories grouped by day and keyed by Id; handed to ImportPerson when existing
        /// persons are loaded.
        /// </summary>
        private Dictionary<int, Dictionary<int, Category>> catsById;
        /// <summary>
        /// Courses by day and lower-cased name; used to resolve a line's course text.
        /// </summary>
        private Dictionary<int, Dictionary<string, Course>> courses;
        /// <summary>
        /// Courses by day and Id; handed to ImportPerson when existing persons are loaded.
        /// </summary>
        private Dictionary<int, Dictionary<int, Course>> coursesById;
        /// <summary>
        /// Existing persons keyed by license number as text. The first person loaded with a given
        /// license keeps the key.
        /// </summary>
        private Dictionary<string, ImportPerson> licensePersons;
        /// <summary>
        /// Existing persons by card number, then by day, then a list of every holder of that card
        /// on that day. A list with more than one entry means the card is shared on that day.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<ImportPerson>>> cardPersons;
        /// <summary>
        /// Competition numbers in use, by number and then by day. DoAdd also reserves the numbers
        /// of newly added persons here, so later lines see them.
        /// </summary>
        private Dictionary<int, Dictionary<int, ImportPerson>> compNos;
        /// <summary>
        /// Every existing person once by Id, merged over all days; PersonExists scans its values by
        /// name and club.
        /// </summary>
        private Dictionary<int, ImportPerson> allPersons;

        /// <summary>
        /// Person being built from the current line. AddDataToLinePerson creates it at the first
        /// column, and readCompetitorsFromCSV resets it to null after each line so the next line
        /// starts fresh.
        /// </summary>
        public ImportPerson linePerson;

        /// <summary>
        /// Column definitions in file order. Column i of a line is stored only when itemList[i] is
        /// checked, and its Id names the field it fills.
        /// </summary>
        private List<ExportItem> itemList;

        /// <summary>
        /// Selects the branch in CreateLinePerson: replace-only, add-and-replace, or plain add for
        /// any other value.
        /// </summary>
        private CompetitorExportForm.ImportMethod importMethod;

        /// <summary>
        /// Encoding used to read the input file; the log is always written with Encoding.Default.
        /// </summary>
        private Encoding encoding = Encoding.Default;

        /// <summary>
        /// Constructor for exporting with WriteRunnerRegisterCompetitors. It sets no import
        /// database, delimiter, column list or import method.
        /// </summary>
        public CompetitorsReader(string filePath, ReadingProgress progress, RunnerRegisterDatabase db, string male, string female)
        {
            this.progress += progress;
            this.filePath = filePath;

            this.maleText = male;
            this.femaleText = female;

            this.rdb = db;

            this.personsToBeAdded = new List<ImportPerson>();
            this.modifiedPersons = new List<ImportPerson>();

            this.cats = new Dictionary<int, Dictionary<string, Category>>();
            this.catsById = new Dictionary<int, Dictionary<int, Category>>();
            this.courses = new Dictionary<int, Dictionary<string, Course>>();
            this.coursesById = new Dictionary<int, Dictionary<int, Course>>();
            this.licensePersons = new Dictionary<string, ImportPerson>();
            this.cardPersons = new Dictionary<int, Dictionary<int, List<ImportPerson>>>();
            this.compNos = new Dictionary<int, Dictionary<int, ImportPerson>>();
            this.allPersons = new Dictionary<int, ImportPerson>();
        }

        /// <summary>
        /// Constructor for importing. In demo mode the current person count is read here, so the
        /// demo limit counts existing persons as well as new ones.
        /// </summary>
        public CompetitorsReader(IDatabaseProvider db,
                              string filePath1,
                              ReadingProgress progress,
                              bool demo,
                              string delimiter,
                              List<ExportItem> itemList,
                              CompetitorExportForm.ImportMethod importMethod,
                              Encoding encoding)
        {
            this.encoding = encoding;
            this.db = db;
            this.itemList = itemList;
            this.delimiter = delimiter;
            this.filePath = filePath1;
            this.progress += progress;
            this.importMethod = importMethod;
            this.demo = demo;

            if (this.demo)
                compCount = db.GetAllPersonsCount();
            this.personsToBeAdded = new List<ImportPerson>();
            this.modifiedPersons = new List<ImportPerson>();

            this.cats = new Dictionary<int, Dictionary<string, Category>>();
            this.catsById = new Dictionary<int, Dictionary<int, Category>>();
            this.courses = new Dictionary<int, Dictionary<string, Course>>();
            this.coursesById = new Dictionary<int, Dictionary<int, Course>>();
            this.licensePersons = new Dictionary<string, ImportPerson>();
            this.cardPersons = new Dictionary<int, Dictionary<int, List<ImportPerson>>>();
            this.compNos = new Dictionary<int, Dictionary<int, ImportPerson>>();
            this.allPersons = new Dictionary<int, ImportPerson>();
        }

        /// <summary>
        /// Runs a whole import. The lookup tables are loaded first because every line check reads
        /// them. The log file is recreated on each run. If the log or the input cannot be opened,
        /// the exception is reported with ReadingEventArgs(86) and nothing is imported.
        /// </summary>
        public void readCompetitorsFromCSV()
        {
            // days must be set before ReadCompetitors, which loads persons for days 1 to days.
            days = db.GetDays();

            ReadCats();
            ReadCourses();
            ReadCompetitors();

            FileStream fsLog = null;
            StreamWriter swLog = null;
            FileStream fs = null;
            StreamReader sr = null;
            int lineNumber = 0;

            string lineNumbers = "";
            try
            {
                // Application.StartupPath is the folder of the running executable, so the log sits
                // next to it.
                string logFile = Application.StartupPath + "\\importlog.txt";

                // File.Delete does not throw when the file is missing, so a first run works. A
                // locked log file throws and goes to the catch below.
                File.Delete(logFile);
                fsLog = new FileStream(logFile, FileMode.Create, FileAccess.Write);
                swLog = new StreamWriter(fsLog, Encoding.Default);

                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                // A missing or unreadable input file throws here, and the log opened just before
                // is closed in the catch.
                sr = new StreamReader(fs, encoding);
            }
            catch (Exception x)
            {
                // Whatever was opened before the failure is closed, and errors while closing the
                // log are ignored, before the failure is reported.
                if (fs != null)
                    fs.Close();
                r(x, new ReadingEventArgs(86));
                if (swLog != null)
                {
                    try
                    {
                        swLog.Close();
                    }
                    catch { }
                }
                if (fsLog != null)
                {
                    try
                    {
                        fsLog.Close();
                    }
                    catch { }
                }
                return;
            }
            int lineOk = 0;
            int lineError = 0;
            int lineIgnored = 0;
            int lineUpdated = 0;
            int lineNotUpdated = 0;
            try
            {
                // Peek returns -1 at the end of the stream, so the loop reads until the file is
                // exhausted.
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // One progress tick per line, sent before the line is parsed.
                    r(null, new ReadingEventArgs());
                    lineNumber++;

                    string[] data;
                    try
                    {
                        // If a line has more columns than itemList, itemList[index] throws in
                        // AddDataToLinePerson, and the catch below counts the line as ignored.
                        data = (Utilities.Split(line, delimiter, true));


                        if (data != null)
                        {
                            int i = 0;

                            // i counts every column, checked or not, so each value lines up with
                            // its column definition.
                            foreach (string item in data)
                            {
                                AddDataToLinePerson(item, i);
   
                                i++;
                            }

                            string[] error;
                            LineStatus status;
                            // Chooses between add and update and fills error with messages for the
                            // log. Successful outcomes can also carry warnings.
                            CreateLinePerson(out error, out status);

                            // Ignored, not-added and not-updated lines are always logged and
                            // listed in lineNumbers. Added and updated lines are logged only when
                            // they carry warnings.
                            switch (status)
                            {
                                case LineStatus.ELineIgnored:
                                    lineIgnored++;
                                    lineNumbers += lineNumber.ToString() + ',';
                                    WriteLine(swLog, lineNumber, line, error);
                                    break;
                                case LineStatus.EPersonInLineNotAdded:
                                    lineError++;
                                    lineNumbers += lineNumber.ToString() + ',';

                                    WriteLine(swLog, lineNumber, line, error);
                                    break;
                                case LineStatus.EPersonInLineAdded:
                                    if (error != null)
                                    {
                                        WriteLine(swLog, lineNumber, line, error);
                                    }
                                    // compCount rises only for additions, which keeps the demo
                                    // limit check in DoAdd current within the run.
                                    compCount++;
                                    lineOk++;
                                    break;
                                case LineStatus.EPersonInLineUpdated:
                                    if (error != null)
                                    {
                                        WriteLine(swLog, lineNumber, line, error);
                                    }
                                    lineUpdated++;
                                    break;
                                case LineStatus.EPersonInLineNotUpdated:
                                    lineNotUpdated++;
                                    lineNumbers += lineNumber.ToString() + ',';

                                    WriteLine(swLog, lineNumber, line, error);
                                    break;
                            }

                            // Cleared so that the next line's first AddDataToLinePerson call
                            // creates a new person.
                            linePerson = null;
                        }
                    }
                    catch
                    {
                        // Any exception while a line is handled, such as a failed parse or an
                        // extra column, counts the line as ignored with the INVALID_ROW text. The
                        // import then continues with the next line.
                        linePerson = null;
                        lineIgnored++;
                        lineNumbers += lineNumber.ToString() + ',';
                        string[] error = new string[1];
                        error[0] = db.GetString("INVALID_ROW.Text");
                        WriteLine(swLog, lineNumber, line, error);
                    }
                }
                // The files are closed before the database writes, so the log is complete even if
                // saving fails.
                sr.Close();
                fs.Close();
                swLog.Close();
                fsLog.Close();

                bool any = false;

                // Updates are saved before additions. Nothing reaches the database until the whole
                // file has been read.
                if (modifiedPersons.Count > 0)
                {
                    db.UpdatePersons(modifiedPersons);
                    any = true;
                }

                if (personsToBeAdded.Count > 0)
                {
                    db.AddPersons(personsToBeAdded);
                    any = true;
                }
            // Index maintenance runs only when at least one batch was written.
            if(any)
                db.executeIndexMaintenance();
                // Final report with the added, not-added, ignored, updated and not-updated counts
                // and the failed line numbers.
                r(null, new ReadingEventArgs(lineOk, lineError, lineIgnored, lineUpdated, lineNotUpdated, lineNumbers));
            }
            catch (Exception x)
            {
                // A failure while reading or saving: every stream that was opened is closed,
                // ignoring errors while closing, and the exception is reported. Batches that were
                // not written yet are not saved.
                if (sr != null)
                {
                    try
                    {
                        sr.Close();
                    }
                    catch
                    {
                    }
                }
                if (swLog != null)
                {
                    try
                    {
                        swLog.Close();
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
                if (fsLog != null)
                {
                    try
                    {
                        fsLog.Close();
                    }
                    catch
                    {
                    }
                }
                r(x, new ReadingEventArgs(86));
            }
        }

        /// <summary>
        /// Exports every runner-register person as one comma-separated line: surname, first name,
        /// license, card, birth year, club acronym, club full name and gender text. The first
        /// report carries the person count, each written line sends a tick, and a report with -1 as
        /// the first count follows, also when there are no persons. Exceptions are reported with
        /// ReadingEventArgs(0).
        /// </summary>
        public void WriteRunnerRegisterCompetitors()
        {
            TextWriter sw = null;
            try
            {
                RunnerRegisterPerson[] persons = rdb.GetAllPersonsFromLDB();
                if (persons != null && persons.Length > 0)
                {
                    r(null, new ReadingEventArgs(persons.Length, 0, 0, 0, 0, ""));

                    // false overwrites any existing file. The file is only created when there is
                    // at least one person.
                    sw = new StreamWriter(filePath, false, System.Text.Encoding.Default);

                    foreach (RunnerRegisterPerson p in persons)
                    {
                        string a = "";
                        string an = "";
                        // Without a club both club columns stay empty but their commas remain, so
                        // every line keeps the same column count.
                        if (p.Club != null)
                        {
                            a = p.Club.Acronym;
                            an = p.Club.FullName;
                        }
                        // A person with no club and gender 2 gives
                        // surname,firstname,license,card,year,,, followed by femaleText. Gender 1
                        // appends maleText, and any other value appends nothing.
                        string br = p.Surname + "," + p.Firstname + "," + p.LicenseNo + "," + p.CardNo + "," + p.BirthYear + "," + a + "," + an + ",";
                        if (p.Gender == 1)
                        {
                            br += maleText;
                        }
                        else if (p.Gender == 2)
                        {
                            br += femaleText;
                        }
                        sw.WriteLine(br);
                        r(null, new ReadingEventArgs(0, 0, 0, 0, 0, ""));
                    }
                    sw.Close();
                }
                r(null, new ReadingEventArgs(-1, 0, 0, 0, 0, ""));

            }
            catch (Exception ex)
            {
                if (sw != null)
                    sw.Close();
                r(ex, new ReadingEventArgs(0));
            }
        }


        /// <summary>
        /// Decides how the current line is applied. Replace-only always updates. Add-and-replace
        /// updates when a positive license or card already belongs to an existing person, and adds
        /// otherwise. Any other import method always adds. Without a linePerson the status stays
        /// ELineIgnored.
        /// </summary>
        public void CreateLinePerson(out string[] error, out LineStatus status)
        {
            error = null;
            List<string> messages = new List<string>();
            status = LineStatus.ELineIgnored;


            if (linePerson == null)
            {
                return;
            }

            if (importMethod == CompetitorExportForm.ImportMethod.EReplaceOnly)
            {
                DoUpdate(out error, out status);
            }
            else if (importMethod == CompetitorExportForm.ImportMethod.EAddAndReplace)
            {
                int license = linePerson.License;
                int cardNo = linePerson.CardNo;

                // The license takes precedence: when it is positive, the card is never used to
                // find the person.
                if (license > 0)
                {

                    // Only database persons are searched here, not lines accepted earlier in this
                    // run. A repeated new license therefore goes to DoAdd, which rejects it as a
                    // duplicate.
                    ImportPerson lPerson = GetDatabasePersonsWithLicense(license.ToString());

                    if (lPerson == null)
                    {
                        DoAdd(out error, out status);
                    }
                    else
                    {
                        DoUpdate(out error, out status);
                    }
                }
                else if (cardNo > 0)
                {
                    bool foundButNotSamePersonForEveryDay;
                    // A card held by several persons on one day, or by different persons on
                    // different days, cannot identify one person.
                    ImportPerson cPerson = GetDatabasePersonWithCard(cardNo, out foundButNotSamePersonForEveryDay);

                    if (cPerson == null)
                    {
                        // Such a line is neither added nor updated.
                        if (foundButNotSamePersonForEveryDay)
                        {
                            return;
                        }
                        else
                        {
                            DoAdd(out error, out status);
                        }
                    }
                    else
                    {
                        DoUpdate(out error, out status);
                    }
                }
                else
                {
                    // With neither a license nor a card, the line can only be a new person.
                    DoAdd(out error, out status);
                }
            }
            else
            {
                DoAdd(out error, out status);
            }
        }




        /// <summary>
        /// Validates the current line as a new person and queues it in personsToBeAdded if it
        /// passes. Problems with days, category, license, name, a possible duplicate person, course
        /// or the demo limit reject the line. Problems with the card, the competition number or the
        /// data only add warnings, and the person is still added.
        /// </summary>
        private void DoAdd(out string[] error, out LineStatus status)
        {
            error = null;
            List<string> messages = new List<string>();


            status = LineStatus.ELineIgnored;

            // This local shadows the cats field; GetCategoriesByName still reads the field.
            Dictionary<int, Category> cats = new Dictionary<int, Category>();

            // CheckDays can rewrite linePerson.Days, so it runs before anything that reads the
            // days.
            if (!CheckDays(out error, out status, LineStatus.EPersonInLineNotAdded))
            {
                return;
            }

            bool foundForEveryDay = false;

            // For days "13" and category "M21", this returns entries for days 1 and 3 when both
            // days have a category of that name, ignoring case.
            cats = GetCategoriesByName(linePerson.Category, linePerson.Days, out foundForEveryDay);

            // No matching day at all marks the row as unusable, while a partial match marks the
            // person as not added.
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
            int cardNo = linePerson.CardNo;
            bool licenseAllowZero = false;

            // A positive license must be new both in the database and among the lines already
            // accepted in this run.
            if (license > 0)
            {

                bool lPerson1 = DatabasePersonsWithLicenseExists(license.ToString());
                bool nPerson1 = GetArrayPersonsWithLicense(license.ToString());

                if (lPerson1 || nPerson1)
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "LICENSE_NUMBER_ALREADY_EXISTS.Text");
                    return;
                }

            }
            else if (days > 1)
            {
                // Without a license in a multi-day competition, a duplicate can only be detected
                // by name and club, which is checked after CreateName below.
                licenseAllowZero = true;
            }



            // CreateName builds Name from the name columns and fails for an unusable name.
            // PersonExists needs Name, so this step comes first.
            if (!linePerson.CreateName())
            {
                SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "INVALID_NAME.Text");
                return;
            }


            if (licenseAllowZero)
            {
                // Compares the trimmed, lower-cased name and club with every existing person.
                // Lines added earlier in this run are not compared.
                bool personExist = PersonExists(linePerson);
                if (personExist)
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "CHECK_THAT_PERSON_DOESNT_ALREADY_EXIST.Text");
                    return;

                }

            }

            // A course is optional. When given, it must exist under that name on every day and fit
            // the category, as checked by GetCourseId.
            if (linePerson.Course != "")
            {
                Dictionary<int, int> courseIds;

                bool courseSuccess = GetCourseId(linePerson.Course, cats, linePerson.Days, out courseIds);

                if (courseSuccess)
                {
                    linePerson.SetCourses(courseIds);
                }
                else
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "INVALID_COURSE.Text");
                    return;
                }
            }

            // compCount includes existing persons and those added earlier in this run. With 30 in
            // total, the next addition is refused.
            if (demo)
            {
                if (compCount >= 30)
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotAdded, "DEMO_LIMIT_ACHIEVED.Text");
                    return;
                }
            }


            // A card that failed to parse becomes a loan card with card number 0, and the person
            // is still added.
            if (linePerson.CardFailure)
            {
                linePerson.CardNo = 0;
                linePerson.LoanCard = true;
                messages.Add(db.GetString("CARD_NUMBER_PROBLEM.Text"));
            }
            else if (cardNo <= 0)
            {
                // No card given, so a loan card is assigned.
                linePerson.CardNo = 0;
                linePerson.LoanCard = true;
                messages.Add(db.GetString("LOAN_CARD_ASSIGNED.Text"));

            }
            else
            {
                // Exclusion value 0 makes any holder count. If an existing person or an earlier
                // line uses the card on any of this person's days, the card is cleared, and
                // LoanCard is left unchanged.
                bool cPerson1 = DatabasePersonsWithCardExists(cardNo, linePerson.Days, 0);
                bool nPerson2 = GetArrayPersonsWithCard(cardNo, linePerson.Days);

                if (cPerson1 || nPerson2)
                {
                    linePerson.CardNo = 0;
                    messages.Add(db.GetString("CARD_WAS_ZEROED.Text"));

                }
            }

            // A competition number that is already taken is only reported, and the person keeps
            // the number. A free number is reserved on the person's days so that later lines see
            // it.
            if (linePerson.CompNo > 0)
            {
                Person foundPerson;
                if (CompNoExists(linePerson.CompNo, out foundPerson, linePerson.Days))
                {

                    // foundPerson is set whenever CompNoExists returns true.
                    messages.Add(String.Format(db.GetString("COMPNO_EXISTS.Text"), linePerson.CompNo, foundPerson.Name));
                }
                else
                {
                    AddCompno(linePerson.Days, linePerson.CompNo, linePerson);

                }
            }

            if (linePerson.DataFailure)
            {
                messages.Add(db.GetString("DATA_FAILURES_DETECTED.Text"));
            }

            // Warnings go to the log even though the line counts as added.
            if (messages.Count > 0)
            {
                error = messages.ToArray();
            }

            personsToBeAdded.Add(linePerson);
            status = LineStatus.EPersonInLineAdded;

        }

        /// <summary>
        /// Applies the current line to an existing person, found by license or, when there is none,
        /// by card. Only fields whose column is present on the line are copied, and changesDetected
        /// records whether any value differs. An unchanged person is not queued, and the line gets
        /// the CHANGES_NOT_IDENTIFIED message while its status stays ELineIgnored.
        /// </summary>
        private void DoUpdate(out string[] error, out LineStatus status)
        {
            error = null;
            List<string> messages = new List<string>();
            status = LineStatus.ELineIgnored;
            int license = linePerson.License;
            int cardNo = linePerson.CardNo;
            // p is the shared object from the lookup tables, so the edits below change it in place
            // and later lines see them.
            ImportPerson p = null;
            Dictionary<int, Category> cats = null;
            bool gotLicense = false;

            bool changesDetected = false;

            if (!CheckDays(out error, out status, LineStatus.EPersonInLineNotUpdated))
            {
                return;
            }

            // Updates refuse lines with data failures outright, while DoAdd only warns about them.
            if (linePerson.DataFailure)
            {
                SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "DATA_FAILURES_DETECTED.Text");
                return;
            }

            if (license > 0)
            {
                p = GetDatabasePersonsWithLicense(license.ToString());

                if (p == null)
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "CHECK_LICENSE_OR_CARD.Text");
                    return;
                }
                gotLicense = true;
            }
            else if (cardNo > 0)
            {
                // A card shared between persons gives no person and the not-updated error.
                bool cr;
                p = GetDatabasePersonWithCard(cardNo, out cr);
                if (p == null)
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

            // An empty category keeps the person's current categories, and those are also used for
            // the course check below.
            if (linePerson.Category == "")
            {
                cats = p.Categories;
                if (cats == null)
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

                // Each day character of linePerson.Days, already checked by CheckDays, is compared
                // with the person's category on that day.
                for (int i = 0; i < linePerson.Days.Length; i++)
                {
                    int day = Convert.ToInt32(linePerson.Days.Substring(i, 1));
                    if (p.Categories.ContainsKey(day))
                    {
                        // Names are compared case-sensitively here, while GetCategoriesByName
                        // matches ignoring case, so a difference only in case counts as a change.
                        if (p.Categories[day].Name != linePerson.Category)
                        {
                            // A category change is refused on a day where the person already has a
                            // result above zero. Otherwise SubCategoryId is reset and the new
                            // category is set.
                            if (p.Results[day] > 0)
                            {
                                SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "CANNOT_UPDATE_CATEGORY.Text");
                                return;
                            }
                            else
                            {
                                p.SubCategoryId = 0;
                                p.Categories[day] = cats[day];
                                changesDetected = true;
                            }
                        }
                    }
                    else
                    {
                        // A day for which the person had no category gains the new one.
                        p.Categories.Add(day, cats[day]);
                        changesDetected = true;
                    }
                }
            }

            // ContainsId tells whether the column was present on the line. The course is checked
            // against cats, which holds either the new categories or the person's current ones.
            if (linePerson.ContainsId("course"))
            {
                Dictionary<int, int> courseIds;

                bool courseSuccess = GetCourseId(linePerson.Course, cats, linePerson.Days, out courseIds);

                if (courseSuccess)
                {
                    foreach (int day in courseIds.Keys)
                    {
                        // A course id of 0 means the category's subcategory has a single course,
                        // so nothing is stored for that day.
                        if (courseIds[day] > 0)
                        {
                            if (p.Courses.ContainsKey(day))
                            {
                                if (p.Courses[day] != courseIds[day])
                                {
                                    p.Courses[day] = courseIds[day];
                                    changesDetected = true;
                                }
                            }
                            else
                            {
                                p.Courses.Add(day, courseIds[day]);
                                changesDetected = true;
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

            // Any of the three name columns rebuilds the whole name.
            if (linePerson.ContainsId("name") || linePerson.ContainsId("last_name") || linePerson.ContainsId("first_name"))
            {
                if (!linePerson.CreateName())
                {
                    SetError(ref error, ref status, LineStatus.EPersonInLineNotUpdated, "INVALID_NAME.Text");
                    return;
                }
                if (p.Name != linePerson.Name)
                    changesDetected = true;
                p.Name = linePerson.Name;
            }

            if (linePerson.ContainsId("byear"))
            {
                if (p.BirthYear != linePerson.BirthYear)
                    changesDetected = true;
                p.BirthYear = linePerson.BirthYear;
            }

            // Card changes are applied only when the person was found by license. When the person
            // was found by card, the card column is not applied.
            if (linePerson.ContainsId("card"))
            {
                if (gotLicense)
                {
                    // A new positive card must not be held on the same days by another database
                    // person or by a queued line. If it is, a warning is logged and the person's
                    // card is left unchanged.
                    if (linePerson.CardNo > 0)
                    {
                        if (p.CardNo != linePerson.CardNo)
                        {
                            bool cPerson1 = DatabasePersonsWithCardExists(cardNo, linePerson.Days, p.License);
                            bool nPerson2 = GetArrayPersonsWithCard(cardNo, linePerson.Days);

                            if (cPerson1 || nPerson2)
                            {
                                messages.Add(db.GetString("CARD_WAS_ZEROED.Text"));
                            }
                            else
                            {
                                if (p.CardNo != linePerson.CardNo)
                                    changesDetected = true;
                                p.CardNo = linePerson.CardNo;
                            }
                        }
                    }
                    else
                    {
                        // A zero or negative card is copied without checks.
                        if (p.CardNo != linePerson.CardNo)
                            changesDetected = true;
                        p.CardNo = linePerson.CardNo;
                    }
                }
            }

            if (linePerson.ContainsId("club"))
            {
                if (p.Club != linePerson.Club)
                    changesDetected = true;
                p.Club = linePerson.Club;
            }

            if (linePerson.ContainsId("compno"))
            {
                if (p.CompNo != linePerson.CompNo)
                    changesDetected = true;
                p.CompNo = linePerson.CompNo;
            }

            if (linePerson.ContainsId("late"))
            {
                if (p.LateRegistered != linePerson.LateRegistered)
                    changesDetected = true;
                p.LateRegistered = linePerson.LateRegistered;
            }

            if (linePerson.ContainsId("loancard"))
            {
                if (p.LoanCard != linePerson.LoanCard)
                    changesDetected = true;
                p.LoanCard = linePerson.LoanCard;
            }

            if (linePerson.ContainsId("outsider"))
            {
                if (p.Outsider != linePerson.Outsider)
                    changesDetected = true;
                p.Outsider = linePerson.Outsider;
            }

            if (linePerson.ContainsId("starttime"))
            {
                // Nullable start times differ when only one of them has a value or when both
                // values differ. Two empty times count as equal.
                TimeSpan? a = p.StartTime;
                TimeSpan? b = linePerson.StartTime;
                if ((a.HasValue != b.HasValue) || a.HasValue && a.GetValueOrDefault() != b.GetValueOrDefault())
                    changesDetected = true;
                p.StartTime = linePerson.StartTime;
            }

            if (linePerson.ContainsId("resulttime"))
            {
                if (p.ResultTime != linePerson.ResultTime)
                    changesDetected = true;
                p.ResultTime = linePerson.ResultTime;
            }

            // The difference is detected against Days, but the new value goes to ModifiedDays.
            if (linePerson.ContainsId("days"))
            {
                if (p.Days != linePerson.Days)
                    changesDetected = true;
                p.ModifiedDays = linePerson.Days;
            }

            Person foundPerson;

            // The competition-number warning applies only when the person ends up with a positive
            // number and the line carries the column. The warning does not stop the update.
            if (p.CompNo > 0)
            {
                if (linePerson.ContainsId("compno"))
                {
                    if (CompNoExists(linePerson.CompNo, out foundPerson, linePerson.Days))
                    {
                        messages.Add(String.Format(db.GetString("COMPNO_EXISTS.Text"), linePerson.CompNo, foundPerson.Name));
                    }
                }
            }

            if (changesDetected)
            {
                if (messages.Count > 0)
                {
                    error = messages.ToArray();
                }

                modifiedPersons.Add(p);
                status = LineStatus.EPersonInLineUpdated;
            }
            else
            {
                // Earlier warnings are dropped, and the line is logged with only the no-change
                // text.
                messages.Clear();
                messages.Add(db.GetString("CHANGES_NOT_IDENTIFIED.Text"));
                error = messages.ToArray();
            }


        }

        /// <summary>
        /// Validates linePerson.Days against the number of competition days and can rewrite it. The
        /// string may have at most days characters, each a digit from 1 to days in strictly
        /// increasing order. A 0 reached before any invalid character replaces the value with every
        /// day. With 3 days, "13" passes, "31" and "4" fail, and "0" becomes "123".
        /// </summary>
        public bool CheckDays(out string[] error, out LineStatus status, LineStatus failedStatus)
        {
            error = null;
            status = LineStatus.ELineIgnored;
            string tempDays = linePerson.Days.Trim();

            // The length is checked first, so with 3 days "1234" fails before its digits are read.
            if (tempDays.Length > days)
            {
                SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
                return false;
            }

            int lastNum = 0;

            for (int i = 0; i < tempDays.Length; i++)
            {
                string tempChar = tempDays.Substring(i, 1);
                int tempId;
                if (!int.TryParse(tempChar, out tempId))
                {
                    SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
                    return false;
                }

                if (tempId == 0)
                {
                    linePerson.Days = "";

                    for (int j = 1; j <= days; j++)
                    {
                        linePerson.Days += j.ToString();
                    }
                    return true;
                }
                else if (tempId < 1 || tempId > days)
                {
                    SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
                    return false;
                }
                else if (tempId <= lastNum)
                {
                    SetError(ref error, ref status, failedStatus, db.GetString("DAYS_DEFINED_WRONG.Text"));
                    return false;
                }
                lastNum = tempId;
            }

            return true;
        }

        /// <summary>
        /// Resolves courseName to a course per day and checks it against that day's category. The
        /// category must have a single subcategory whose course list contains the course. If the
        /// list holds courses 5 and 7 and the name resolves to 7, the day maps to 7. If the list
        /// holds only 7, the day maps to 0. cats needs an entry for every day in days, otherwise
        /// the indexer throws and the caller's line counts as ignored.
        /// </summary>
        private bool GetCourseId(string courseName, Dictionary<int, Category> cats, string days, out Dictionary<int, int> courseIds)
        {
            courseIds = new Dictionary<int, int>();
            bool foundForEveryDay;
            Dictionary<int, Course> c = GetCoursesByName(courseName, days, out foundForEveryDay);
            if (c.Count < 1 || !foundForEveryDay)
            {
                return false;
            }

            for (int i = 0; i < days.Length; i++)
            {
                int day = Convert.ToInt32(days.Substring(i, 1));
                Category cat = cats[day];
                if (!c.ContainsKey(day))
                {
                    return false;
                }
                Course co = c[day];
                if (cat.SubCategories.Count > 1)
                {
                    return false;
                }

                SubCategory sc = cat.SubCategories.Values[0];

                if (sc.CourseIdList.Contains(co.Id))
                {
                    if (sc.CourseIdList.Count > 1)
                    {
                        courseIds.Add(day, co.Id);
                    }
                    else
                    {
                        courseIds.Add(day, 0);
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores one trimmed column value under the field Id of its column definition. An
        /// unchecked column is skipped but still creates linePerson, so any line with at least one
        /// column produces a person.
        /// </summary>
        public void AddDataToLinePerson(string data, int index)
        {
            if (linePerson == null)
            {
                linePerson = new ImportPerson();
            }

            if (itemList[index].Checked)
                linePerson.AddData(itemList[index].Id, data.Trim());
        }

        /// <summary>
        /// Looks only at existing persons. The keys come from License.ToString() in
        /// ReadCompetitors.
        /// </summary>
        private ImportPerson GetDatabasePersonsWithLicense(string license)
        {
            if (licensePersons.ContainsKey(license.ToLower()))
            {
                return licensePersons[license.ToLower()];
            }
            return null;
        }

        private bool DatabasePersonsWithLicenseExists(string license)
        {
            if (licensePersons.ContainsKey(license.ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the one existing person who holds the card on every day the card is used. Days run
        /// from 1 to days. A day with two or more holders, or a holder who differs from an earlier
        /// day's, sets the flag and gives null. Days without the card are skipped, so a card used
        /// only on day 2 still returns its holder. A card unknown to the database gives null with
        /// the flag false.
        /// </summary>
        public ImportPerson GetDatabasePersonWithCard(int card, out bool foundButNotSamePersonForEveryDay)
        {
            ImportPerson p = null;
            foundButNotSamePersonForEveryDay = false;

            if (cardPersons.ContainsKey(card))
            {
                ImportPerson p2 = null;
                for (int j = 1; j <= days; j++)
                {
                    if (cardPersons[card].ContainsKey(j))
                    {
                        if (p2 == null)
                        {
                            if (cardPersons[card][j].Count > 1)
                            {
                                foundButNotSamePersonForEveryDay = true;
                                break;
                            }
                            else
                            {
                                p2 = cardPersons[card][j][0];
                            }
                        }
                        else if (cardPersons[card][j].Count > 1)
                        {
                            foundButNotSamePersonForEveryDay = true;
                            p2 = null;
                            break;
                        }
                        else if (cardPersons[card][j][0].Id != p2.Id)
                        {
                            foundButNotSamePersonForEveryDay = true;
                            p2 = null;
                            break;
                        }
                    }
                }
                p = p2;
            }

            return p;
        }

        /// <summary>
        /// True when an existing person holds the card on any of the given days. Non-digit
        /// characters in days are skipped, and with excludeLicense of 0 or less every holder
        /// counts.
        /// </summary>
        private bool DatabasePersonsWithCardExists(int card, string days, int excludeLicense)
        {
            if (!cardPersons.ContainsKey(card))
            {
                return false;
            }

            for (int i = 0; i < days.Length; i++)
            {
                int day;
                if (int.TryParse(days.Substring(i, 1), out day))
                {
                    if (cardPersons[card].ContainsKey(day))
                    {
                        if (excludeLicense > 0)
                        {
                            foreach (ImportPerson p in cardPersons[card][day])
                            {
                                // A holder whose license equals excludeLicense is the person being
                                // updated and does not count.
                                if (p.License != excludeLicense)
                                    return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the license text with every person accepted earlier in this run, both new and
        /// updated.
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
        /// Linear scan over all existing persons. The name and the club must both match, trimmed
        /// and ignoring case, so the same name in another club counts as a different person.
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
        /// Returns the first day in days on which compno is already used, together with its holder.
        /// days must hold only digits, because Convert.ToInt32 throws otherwise.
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
        /// Collects, for each day in days, the category with that name, ignoring case. The flag
        /// compares the number of matches with the string length. With days "12" and the category
        /// only on day 1, the result has one entry and the flag is false.
        /// </summary>
        private Dictionary<int, Category> GetCategoriesByName(string name, string days, out bool foundForEveryDay)
        {
            foundForEveryDay = false;

            Dictionary<int, Category> tempCats = new Dictionary<int, Category>();

            for (int i = 0; i < days.Length; i++)
            {
                int day;
                if (int.TryParse(days.Substring(i, 1), out day))
                {
                    if (cats.ContainsKey(day))
                    {
                        if (cats[day].ContainsKey(name.ToLower()))
                            tempCats.Add(day, cats[day][name.ToLower()]);
                    }
                }
            }

            if (tempCats.Count == days.Length)
            {
                foundForEveryDay = true;
            }
            return tempCats;
        }

        private Category GetCategoryById(int id, Day day)
        {
            Dictionary<int, Category> c = null;

            if (catsById.ContainsKey(day.CompetitionDay))
            {
                c = catsById[day.CompetitionDay];

                if (c.ContainsKey(id))
                {
                    return (Category)c[id];
                }
            }
            return null;

        }

        /// <summary>
        /// Course counterpart of GetCategoriesByName, with the same per-day matching and the same
        /// rule for the flag.
        /// </summary>
        private Dictionary<int, Course> GetCoursesByName(string name, string days, out bool foundForEveryDay)
        {
            foundForEveryDay = false;
            Dictionary<int, Course> tempCourses = new Dictionary<int, Course>();
            for (int i = 0; i < days.Length; i++)
            {
                int day;
                if (int.TryParse(days.Substring(i, 1), out day))
                {
                    if (courses.ContainsKey(day))
                    {
                        if (courses[day].ContainsKey(name.ToLower()))
                            tempCourses.Add(day, courses[day][name.ToLower()]);
                    }
                }

            }
            if (tempCourses.Count == days.Length)
            {
                foundForEveryDay = true;
            }
            return tempCourses;
        }

        /// <summary>
        /// True when a person accepted earlier in this run uses the card on any day in days. Days
        /// overlap when they share a character, so "13" and "23" share day 3.
        /// </summary>
        private bool GetArrayPersonsWithCard(int card, string days)
        {

            foreach (ImportPerson p in personsToBeAdded)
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

        private Encoding GetFileEncoding(string srcFile)
        {
            // *** Detect byte order mark if any - otherwise assume default
            Encoding enc = Encoding.Default;
            try
            {
                byte[] buffer = new byte[5];
                FileStream file = new FileStream(srcFile, FileMode.Open);
                file.Read(buffer, 0, 5);
                file.Close();
                if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
                    enc = Encoding.UTF8;
                else if (buffer[0] == 0xfe && buffer[1] == 0xff)
                    enc = Encoding.Unicode;
                else if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
                    enc = Encoding.UTF32;
                else if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
                    enc = Encoding.UTF7;

            }
            catch { }

            return enc;
        }

        /// <summary>
        /// Replaces error with one message looked up by its text key and sets the status. Any
        /// earlier messages in error are discarded.
        /// </summary>
        private void SetError(ref string[] error, ref LineStatus status, LineStatus stat, string text)
        {
            error = new string[1];
            error[0] = db.GetString(text);
            status = stat;
        }

        /// <summary>
        /// Loads all categories into cats and catsById, grouped by CompetitionId, which the rest of
        /// the class uses as the day number. Entries already in catsById are kept, and the first
        /// category with a given name or Id on a day wins.
        /// </summary>
        public void ReadCats()
        {
            Category[] allCats = db.GetAllCategories();
            cats.Clear();
            if (allCats != null && allCats.Length > 0)
            {
                foreach (Category c in allCats)
                {
                    if (cats.ContainsKey(c.CompetitionId))
                    {
                        if (!cats[c.CompetitionId].ContainsKey(c.Name.ToLower()))
                            cats[c.CompetitionId].Add(c.Name.ToLower(), c);
                    }
                    else
                    {
                        Dictionary<string, Category> temp = new Dictionary<string, Category>();
                        temp.Add(c.Name.ToLower(), c);
                        cats.Add(c.CompetitionId, temp);
                    }

                    if (catsById.ContainsKey(c.CompetitionId))
                    {
                        if (!catsById[c.CompetitionId].ContainsKey(c.Id))
                            catsById[c.CompetitionId].Add(c.Id, c);
                    }
                    else
                    {
                        Dictionary<int, Category> temp = new Dictionary<int, Category>();
                        temp.Add(c.Id, c);
                        catsById.Add(c.CompetitionId, temp);
                    }
                }
            }
        }


        /// <summary>
        /// Loads all courses into courses and coursesById the same way ReadCats loads categories.
        /// </summary>
        public void ReadCourses()
        {
            Course[] allCourses = db.GetAllCourses();
            courses.Clear();
            if (allCourses != null && allCourses.Length > 0)
            {
                foreach (Course c in allCourses)
                {
                    if (courses.ContainsKey(c.CompetitionId))
                    {
                        if (!courses[c.CompetitionId].ContainsKey(c.Name.ToLower()))
                            courses[c.CompetitionId].Add(c.Name.ToLower(), c);
                    }
                    else
                    {
                        Dictionary<string, Course> temp = new Dictionary<string, Course>();
                        temp.Add(c.Name.ToLower(), c);
                        courses.Add(c.CompetitionId, temp);
                    }

                    if (coursesById.ContainsKey(c.CompetitionId))
                    {
                        if (!coursesById[c.CompetitionId].ContainsKey(c.Id))
                            coursesById[c.CompetitionId].Add(c.Id, c);
                    }
                    else
                    {
                        Dictionary<int, Course> temp = new Dictionary<int, Course>();
                        temp.Add(c.Id, c);
                        coursesById.Add(c.CompetitionId, temp);
                    }
                }
            }
        }

        /// <summary>
        /// Loads existing persons for days 1 to days and merges them by Id. A person entered on
        /// several days becomes one ImportPerson, extended with AddDay for each further day. The
        /// same merged object goes into licensePersons, cardPersons and compNos, so a change made
        /// through any table reaches all of them. Only positive licenses, cards and competition
        /// numbers are indexed.
        /// </summary>
        public void ReadCompetitors()
        {
            cardPersons.Clear();
            licensePersons.Clear();
            compNos.Clear();
            allPersons.Clear();

            for (int i = 1; i <= days; i++)
            {
                // This local shadows the allPersons field, which is reached through this below.
                Person[] allPersons = db.GetAllPersons(i);

                if (allPersons != null)
                {
                    Dictionary<int, Category> tempCatsById = null;
                    // TryGetValue leaves null when the day has no categories or courses, and
                    // ImportPerson then receives null.
                    catsById.TryGetValue(i, out tempCatsById);
                    Dictionary<int, Course> tempCoursesById = null;
                    coursesById.TryGetValue(i, out tempCoursesById);

                    foreach (Person p in allPersons)
                    {
                        ImportPerson d = null;
                        if (this.allPersons.ContainsKey(p.Id))
                        {
                            d = this.allPersons[p.Id];
                            d.AddDay(i, p, tempCatsById, tempCoursesById);
                        }
                        else
                        {
                            d = ImportPerson.CreatePerson(p, i, tempCatsById, tempCoursesById);
                            this.allPersons.Add(d.Id, d);
                        }

                        if (p.License > 0)
                        {
                            // The first person loaded with a license keeps it. Later persons with
                            // the same license are not indexed.
                            if (!licensePersons.ContainsKey(p.License.ToString()))
                            {
                                licensePersons.Add(p.License.ToString(), d);
                            }
                        }
                        if (p.CardNo > 0)
                        {
                            if (cardPersons.ContainsKey(p.CardNo))
                            {
                                if (cardPersons[p.CardNo].ContainsKey(i))
                                {
                                    // Every holder of a card on a day is kept, so
                                    // GetDatabasePersonWithCard can detect shared cards.
                                    cardPersons[p.CardNo][i].Add(d);
                                }
                                else
                                {
                                    List<ImportPerson> tempPersons = new List<ImportPerson>();
                                    tempPersons.Add(d);
                                    cardPersons[p.CardNo].Add(i, tempPersons);
                                }
                            }
                            else
                            {
                                Dictionary<int, List<ImportPerson>> tempCard = new Dictionary<int, List<ImportPerson>>();
                                List<ImportPerson> tempPersons = new List<ImportPerson>();
                                tempPersons.Add(d);
                                tempCard.Add(i, tempPersons);
                                cardPersons.Add(p.CardNo, tempCard);
                            }
                        }
                        if (p.CompNo > 0)
                        {
                            if (compNos.ContainsKey(p.CompNo))
                            {
                                // The first holder of a competition number on a day is kept.
                                if (!compNos[p.CompNo].ContainsKey(i))
                                {
                                    compNos[p.CompNo].Add(i, d);
                                }
                            }
                            else
                            {
                                Dictionary<int, ImportPerson> temp = new Dictionary<int, ImportPerson>();
                                temp.Add(i, d);
                                compNos.Add(p.CompNo, temp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reserves compNo for p on each day in days that has no holder yet. Numbers of 0 or less
        /// are ignored.
        /// </summary>
        private void AddCompno(string days, int compNo, ImportPerson p)
        {
            if (compNo > 0)
            {
                for (int i = 0; i < days.Length; i++)
                {
                    int day = Convert.ToInt32(days.Substring(i, 1));
                    if (compNos.ContainsKey(compNo))
                    {
                        if (!compNos[compNo].ContainsKey(day))
                        {
                            compNos[compNo].Add(day, p);
                        }
                    }
                    else
                    {
                        Dictionary<int, ImportPerson> temp = new Dictionary<int, ImportPerson>();
                        temp.Add(day, p);
                        compNos.Add(compNo, temp);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a blank separator line, then the line number with the raw text, then one indented
        /// line per message. data must not be null.
        /// </summary>
        private void WriteLine(StreamWriter sw, int lineNumber, string line, string[] data)
        {
            sw.WriteLine("");
            sw.WriteLine(lineNumber.ToString() + ": " + line);
            foreach (string s in data)
            {
                sw.WriteLine(" - " + s);
            }
        }
    }
}
